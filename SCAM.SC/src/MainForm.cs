/*
 * Turns panel inputs into saw paths for five shape kinds (quadrilateral, ellipse, regular polygon,
 * arc sector, cutting grid), previews them and exports them as G-code. Every input change ends in
 * RebuiltShape, which runs the Draw method of the selected shape; that method clears ShapeParts
 * and refills it with typed parts. PB_Paint then fits those parts into the picture box, and
 * TBExport_Click walks the Work parts once per depth pass. Export gets a C-axis angle for each
 * point from GetC/FinalC, which share the last angle in C0, and shifts X/Y by GetTL using OR/OA
 * from InitOffset. Settings come from application settings and a registry key and are saved again
 * when the form closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using MelneNex;
using MelneNex.Controls;
using SCAM.SC.Properties;

namespace SCAM.SC {
    public partial class MainForm : Form {
        #region Data Types

        /// <summary>
        /// One drawable piece of the current shape. ListType decides how PB_Paint draws it and
        /// whether export cuts it. A nonzero ArrowCount both sets the number of direction arrows
        /// and includes the part in the preview bounds. Points is stored as given, so one array can
        /// back several parts, as DrawPolygon does with its outline.
        /// </summary>
        private class ShapePart {
            public ListTypes ListType;
            public Int32 ArrowCount;
            public Color Color;
            public PointF[] Points;

            public ShapePart ( PointF[] Points, Color Color, ListTypes ListType, Int32 ArrowCount = 0 ) {
                this.Points = Points;
                this.Color = Color;
                this.ArrowCount = ArrowCount;
                this.ListType = ListType;
            }
        }

        private struct PointFF {
            public PointF S;
            public PointF E;

            public PointFF ( PointF S, PointF E ) {
                this.S = S;
                this.E = E;
            }
        }

        /// <summary>
        /// The values are signs multiplied into angle steps: CW (-1) walks angles downward and CCW
        /// (+1) upward. In DrawNet the direction instead chooses whether the vertical or the
        /// horizontal cuts come first.
        /// </summary>
        private enum Direct {
            CW = -1,
            CCW = 1
        }

        /// <summary>
        /// The ordinals index ShapeButton and ShapePanel and must match the toolbar button Tags
        /// (Quadrilateral 0, Circle 1, Polygon 2, Arc 3, Net 4). Reordering the members breaks
        /// SelectShape and Shape_CheckedChanged.
        /// </summary>
        private enum Shapes {
            Quadrilateral,
            Circle,
            Polygon,
            Arc,
            Net
        }

        /// <summary>
        /// Positive values are tool moves and negative values are preview annotations. PB_Paint
        /// switches on the type, and None has no case there, so it is never drawn.
        /// </summary>
        private enum ListTypes {
            None,


        //  Draw Work
            Traverse = 1,
            /// <summary>
            /// Only parts of this type are turned into G-code by TBExport_Click. Traverse parts
            /// appear only in the preview.
            /// </summary>
            Work = 2,


        //  Draw Extra
            Size = -1,
            Joint = -2,
            Origin = -3,

        //  Draw Back
            Background = -10
        }
        #endregion

        #region Global Variables

        /// <summary>
        /// Pixel margin around the preview. PB_Paint subtracts 40, twice this margin, from the
        /// client size.
        /// </summary>
        private const int Space = 20;

        /// <summary>
        /// Changed only by Rotation_CheckedChanged. The Draw methods multiply its integer value
        /// into their angle steps.
        /// </summary>
        private Direct Direction = Direct.CCW;

        private const double D2R = Math.PI / 180.0;
        private const double R2D = 180.0 / Math.PI;

        /// <summary>
        /// Each Draw method rebuilds this list in full. Order matters: PB_Paint draws in list
        /// order, so the background part is added first, and export cuts Work parts in list order.
        /// </summary>
        private List<ShapePart> ShapeParts = new List<ShapePart>();

        private Color BorderColor = Color.Red;
        private Color NormalColor = Color.White;
        private Color TraverseColor = Color.Magenta;
        private Color RadiusColor = Color.Yellow;
        private Color OriginColor = Color.Red;
        private Color JointColor = Color.Lime;
        private Color SideColor = Color.DeepSkyBlue;
        private Color ArcColor = Color.DeepSkyBlue;
        private Color LegColor = Color.Cyan;


        /// <summary>
        /// Registry key for offsets, C-axis limits, spindle codes, Z-up height and saw thickness.
        /// It is opened or created in the constructor.
        /// </summary>
        private RegistryKey SC;

        /// <summary>
        /// Pen shared by every Size part. PB_Paint changes its color and width for each part. Arrow
        /// caps sit on both ends, and the 0.4 scale keeps them smaller than the default anchor.
        /// </summary>
        private Pen SizePen = new Pen ( Color.Black, 1.0F );
        private Color Background = Color.FromArgb ( 35, 40, 45 );
        private StringFormat SFM = new StringFormat ( StringFormatFlags.NoWrap );
        private Shapes SelectedShape;
        private ToolStripButton[] ShapeButton;
        private Panel[] ShapePanel;
        /// <summary>
        /// Corner of the shape's bounding box that becomes the origin. The radio button Tags give 0
        /// left-down, 1 left-up, 2 right-up and 3 right-down. Every Draw method maps these values
        /// to the same four Min/Max combinations.
        /// </summary>
        private int StartPoint;
        /// <summary>
        /// Tool offset read from the registry. InitOffset converts it to the polar form OR/OA,
        /// which GetTL uses.
        /// </summary>
        private float OffsetX, OffsetY;
        private double OR, OA;
        /// <summary>
        /// Legal is set when the constructor receives a RegistryKey. Legal4, Legal5 and Simulation
        /// are derived from Tag in MainForm_Load. Export is enabled only when one of these three is
        /// true. DontSave makes export return the program through Tag instead of writing a file.
        /// </summary>
        private bool Legal, Legal4, Legal5, Simulation, DontSave;
        private SC.Properties.Settings Setting;
        /// <summary>
        /// Last C angle returned by FinalC. It is shared state: each new angle is unwrapped against
        /// it, so points must be processed in path order.
        /// </summary>
        private double C0;
        public String SpindleOn = "M3";
        public String SpindleOff = "M5";
        public Single ZUp = 20;
        private String Title = "Brineto SimpleCAM - Stone Cutter";
        /// <summary>
        /// C-axis travel limits in degrees. When a computed angle passes one of them, export
        /// unwinds it by 360 with a retract, rotate and re-plunge.
        /// </summary>
        private Single CMaxCourse = 270;
        private Single CMinCourse = -270;
        #endregion

        /// <summary>
        /// Object, when it is a RegistryKey, becomes the parent of the settings key and marks the
        /// form as Legal. Any other value falls back to a key under the current user.
        /// </summary>
        public MainForm ( Object Object ) {
            InitializeComponent ();
        //  Registry
            if ( Object != null && Object.GetType () == typeof ( RegistryKey ) ) {
                SC = ( ( RegistryKey ) Object ).CreateSubKey ( "SimpleCAM" );
                Legal = true;
            }
            else {
                SC = Microsoft.Win32.Registry.CurrentUser.CreateSubKey ( "Software\\SimpleCAM" );
            }
        //  Local Setting
            Setting = SCAM.SC.Properties.Settings.Default;
        //  Format
            SFM.Alignment = StringAlignment.Center;
            SFM.LineAlignment = StringAlignment.Center;
        //  Shape Button
            ShapeButton = new ToolStripButton[] { TBQuadrilateral, TBCircle, TBPolygonal, TBArc, TBNet };
            ShapePanel = new Panel[] { PanelQuadrilateral, PanelCircle, PanelPolygonal, PanelArc, PanelNet};
            foreach ( ToolStripButton TSB in ShapeButton ) {
                // CheckOnClick lets a click toggle Checked, which raises Shape_CheckedChanged.
                TSB.CheckOnClick = true;
            }
            MainToolBar.Font = Font;

            SizePen.EndCap = SizePen.StartCap = LineCap.ArrowAnchor;
            // Shrinks the arrow caps of the size markers relative to the pen width.
            SizePen.ScaleTransform ( 0.4F, 0.4F );
        //  Load Settings
            LoadLocalSetting ();
            LoadRegSetting ();
            // The form always starts on the Net panel, whatever shape was used last. Only input
            // values are restored.
            SelectShape ( Shapes.Net );
        }

        #region Event's

        private void MainForm_Load ( Object sender, EventArgs e ) {
            // Tag must be null or a string at this point. A leading "$" is stripped and sets
            // DontSave, so a later export returns its G-code in Tag instead of asking for a file.
            if ( Legal && ( string ) Tag != null && ( ( string ) Tag ).StartsWith ( "$" ) ) {
                Tag = ( ( string ) Tag ).Substring (1);
                DontSave = true;
            }
            // The caller's Tag is compared exactly, spaces included, with fixed strings to choose
            // 4-axis, 5-axis or simulation mode. All three modes require Legal.
            Legal4 = Legal && ( string ) Tag != null && ( string ) Tag == " 0072727802 ";
            Legal5 = Legal && ( string ) Tag != null && ( string ) Tag == " 2087272700 ";
            Simulation = Legal && ( string ) Tag != null && ( string ) Tag == " Simulation ";
            if ( Legal4 ) {
                Text = Title + " ( 4-AXis Activated )";
            }
            if ( Legal5 ) {
                Text = Title + " ( 5-AXis Activated )";
            }
            // The bevel angle can be edited only in 5-axis mode.
            IBevelAngle.Enabled = Legal5;
        //  Load Settings
            LoadRegSetting ();
            RebuiltShape ();
            InitOffset ();
            Tag = null;
        }

        /// <summary>
        /// Each value is read with the default passed as the last argument.
        /// </summary>
        private void LoadRegSetting () {
            OffsetX = Function.GetFloat ( SC, "X-Offset", 0.0F );
            OffsetY = Function.GetFloat ( SC, "Y-Offset", 0.0F );
            CMaxCourse = Function.GetFloat ( SC, "C-MaxCourse", 270.0F );
            CMinCourse = Function.GetFloat ( SC, "C-MinCourse", -270.0F );
            // Saw thickness is clamped to 0..10, the range of its input control, before it is
            // assigned.
            ISawThickness.Value = Math.Min ( 10, Math.Max ( 0, Function.GetFloat ( SC, "SawThickness", 3.0F ) ) );
            SpindleOn = Function.GetStr ( SC, "Spindle-On M-Code", "M3" );
            SpindleOff = Function.GetStr ( SC, "Spindle-Off M-Code", "M5" );
            ZUp = Function.GetFloat ( SC, "Z-Up", 20 );
        }

        /// <summary>
        /// Only the saw thickness is written back. The other registry values are read-only in this
        /// form.
        /// </summary>
        private void SaveRegSetting () {
            SC.SetValue ( "SawThickness", ISawThickness.Value );
        }

        private void LoadLocalSetting () {
            Bounds = new Rectangle ( Setting.MainFormLocation, Setting.MainFormSize );
            WindowState = Setting.MainFormMaximized ? FormWindowState.Maximized : FormWindowState.Normal;
            if ( Setting.CW ) {
                CWButton.Checked = true;
            }
            else {
                CCWButton.Checked = true;
            }
            // StartPoint 1..3 select the matching corner button. 0 and any other value fall back
            // to LeftDown.
            if ( Setting.StartPoint == 1 ) {
                LeftUp.Checked = true;
            }
            else if ( Setting.StartPoint == 2 ) {
                RightUp.Checked = true;
            }
            else if ( Setting.StartPoint == 3 ) {
                RightDown.Checked = true;
            }
            else {
                LeftDown.Checked = true;
            }
            IQuadrilateralTrapezius.Checked = Setting.QTrapezius;
            IQuadrilateralSLength.Value = Setting.QSideLength;
            IQuadrilateralBLength.Value = Setting.QBaseLength;
            IQuadrilateralAngle.Value = Setting.QSideAngle;
            IQuadrilateralRotation.Value = Setting.QRotation;
            IPolygonalSideCount.Value = Setting.PSideCount;
            IPolygonalRadius.Value = Setting.PRadius;
            IPolygonalRotatıon.Value = Setting.PRotation;
            ICircleCircl.Checked = Setting.ECircle;
            ICircleHRadius.Value = Setting.EHRadius;
            ICircleVRadius.Value = Setting.EVRadius;
            ICircleVRotation.Value = Setting.ERotation;
            IArcBigRadius.Value = Setting.ABigRadius;
            IArcSmallRadius.Value = Setting.ASmallRadius;
            IArcArcSize.Value = Setting.AArcSize;
            IArcSliceCount.Value = Setting.ASliceCount;
            IArcRotation.Value = Setting.ARotation;
            // NX holds alternating length and count items separated by commas, as SaveSetting
            // writes them. Each pair becomes one grid row, so the list must have an even number of
            // items.
            if ( Setting.NX.Length > 0 ) {
                String[] NX = Setting.NX.Split ( ',' );
                for ( Int32 i = 0; i < NX.Length; i += 2 ) {
                    INetX.Rows.Add ( NX[i], NX[i+1] );
                }
            }
            if ( Setting.NY.Length > 0 ) {
                String[] NY = Setting.NY.Split ( ',' );
                for ( Int32 i = 0; i < NY.Length; i += 2 ) {
                    INetY.Rows.Add ( NY [i], NY [i + 1] );
                }
            }
            INetStartLength.Value = Setting.NStartLength;
            ICVelocity.Value = Setting.CVelocity;
            IGDVelocity.Value = Setting.GDVelocity;
            IDepth.Value = Setting.Depth;
            IDepthStep.Value = Setting.DepthStep;
            IBevelAngle.Value = Setting.BevelAngle;
        }

        private void SaveSetting () {
            // The assignment inside the condition stores the maximized flag. Location and size are
            // saved only for a normal window, so the last normal bounds survive a maximized
            // session.
            if ( !( Setting.MainFormMaximized = WindowState == FormWindowState.Maximized ) ) {
                Setting.MainFormLocation = Location;
                Setting.MainFormSize = Size;
            }
        //  Shape Setting
            Setting.CW = CWButton.Checked;
            if ( LeftUp.Checked ) {
                Setting.StartPoint = 1; 
            }
            else if ( RightUp.Checked ) {
                Setting.StartPoint = 2; 
            }
            else if ( RightDown.Checked ) {
                Setting.StartPoint = 3; 
            }
            else {
                Setting.StartPoint = 0; 
            }
            Setting.QTrapezius = IQuadrilateralTrapezius.Checked;
            Setting.QSideLength = IQuadrilateralSLength.Value;
            Setting.QBaseLength = IQuadrilateralBLength.Value;
            Setting.QSideAngle = IQuadrilateralAngle.Value;
            Setting.QRotation = IQuadrilateralRotation.Value;
            Setting.PRadius = IPolygonalRadius.Value;
            // The side count is stored as an integer; the control's precision of 0 makes the cast
            // lossless.
            Setting.PSideCount = ( Int32 ) IPolygonalSideCount.Value;
            Setting.PRotation = IPolygonalRotatıon.Value;
            Setting.ECircle = ICircleCircl.Checked;
            Setting.EHRadius = ICircleHRadius.Value;
            Setting.EVRadius = ICircleVRadius.Value;
            Setting.ERotation = ICircleVRotation.Value;
            Setting.ABigRadius = IArcBigRadius.Value;
            Setting.ASmallRadius = IArcSmallRadius.Value;
            Setting.AArcSize = IArcArcSize.Value;
            Setting.ASliceCount = ( Int32 ) IArcSliceCount.Value;
            Setting.ARotation = IArcRotation.Value;
            if ( INetX.Rows.Count > 0 ) {
                String Temp = "";
                // Rows.Count - 1 skips the grid's trailing new-row placeholder. Empty cells are
                // written as empty items, so the list stays in pairs.
                for ( Int32 i = 0; i < INetX.Rows.Count - 1; i++ ) {
                    Temp += "," + ( INetX.Rows[i].Cells[0].Value != null ? INetX.Rows[i].Cells[0].Value.ToString () : "" );
                    Temp += "," + ( INetX.Rows [i].Cells [1].Value != null ? INetX.Rows [i].Cells [1].Value.ToString () : "" );
                }
                // Drops the leading comma. When only the placeholder row exists, the stored list
                // is empty.
                Setting.NX = Temp.Length > 0 ? Temp.Substring ( 1 ) : "";
            }
            if ( INetY.Rows.Count > 0 ) {
                String Temp = "";
                for ( Int32 i = 0; i < INetY.Rows.Count - 1; i++ ) {
                    Temp += "," + ( INetY.Rows [i].Cells [0].Value != null ? INetY.Rows [i].Cells [0].Value.ToString () : "" );
                    Temp += "," + ( INetY.Rows [i].Cells [1].Value != null ? INetY.Rows [i].Cells [1].Value.ToString () : "" );
                }
                Setting.NY = Temp.Length > 0 ? Temp.Substring ( 1 ) : "";
            }
            Setting.NStartLength = INetStartLength.Value;
            Setting.CVelocity = ICVelocity.Value;
            Setting.GDVelocity = IGDVelocity.Value;
            Setting.Depth = IDepth.Value;
            Setting.DepthStep = IDepthStep.Value;
            Setting.BevelAngle = IBevelAngle.Value;
            Setting.Save ();
        }

        /// <summary>
        /// Fits the parts into the picture box with 20 px margins and flips Y so up is positive.
        /// Example: with a W×H area of 800×600 and a 400×100 shape, 800×100 is not greater than
        /// 600×400, so the width limits the view. Scale is 800/400 = 2, and the shape is centred
        /// vertically: 20 + 600 − 0.5×(600 − 200) = 420.
        /// </summary>
        private void PB_Paint ( Object sender, PaintEventArgs e ) {
            Graphics G = e.Graphics;
            Int32 W = PB.ClientSize.Width - 40;
            Int32 H = PB.ClientSize.Height - 40;
        //  Calculate Boundary
            PointF Min = new PointF ( Single.MaxValue, Single.MaxValue );
            PointF Max = new PointF ( Single.MinValue, Single.MinValue );
            foreach ( ShapePart Part in ShapeParts ) {
                if ( Part.ArrowCount != 0 ) {
                    GetMinMax ( Part.Points, ref Min, ref Max );
                }
            }
            SizeF Size = new SizeF ( Max.X - Min.X, Max.Y - Min.Y );
            // If no part has arrows, Min stays above Max and nothing is drawn; the size label
            // keeps its old text.
            if ( Min.X > Max.X || Min.Y > Max.Y ) {
                return;
            }
            Single Scale;
            // Compares the aspect ratios by cross-multiplying, which avoids dividing by a zero
            // width or height.
            if ( W * Size.Height > H * Size.Width ) {
                Scale = H / Size.Height;
                G.TranslateTransform ( Space + 0.5F * ( W - Size.Width * Scale ), Space + H );
                G.ScaleTransform ( Scale, -Scale );
            }
            else {
                Scale = W / Size.Width;
                G.TranslateTransform ( Space, Space + H - 0.5F * ( H - Size.Height * Scale ) );
                G.ScaleTransform ( Scale, -Scale );
            }
            // After scaling, Min is shifted onto the margin corner. From here on, coordinates are
            // in millimetres.
            G.TranslateTransform ( -Min.X, -Min.Y );
            Single Width = 3.0F / Scale;
            G.DrawRectangle ( new Pen ( Color.FromArgb ( 200, BorderColor ), 0.0F ), Min.X, Min.Y, Size.Width, Size.Height );
            TBSizeT.Text = Size.Width.ToString ( "0.0 mm" ) + " × " + Size.Height.ToString ( "0.0 mm" );
            Single Size2 =20.0F / Scale;
            Pen Pen2 = new Pen ( BorderColor, Width );
            // Red cross and circle at world (0,0). Each Draw method puts the chosen start corner
            // there.
            G.DrawLine ( Pen2, 0, -Size2, 0, Size2 );
            G.DrawLine ( Pen2, -Size2, 0, Size2, 0 );
            G.SmoothingMode = SmoothingMode.AntiAlias;
            G.DrawEllipse ( Pen2, -0.5F * Size2, -0.5F * Size2, Size2, Size2 );
        //  Draw Shape
            foreach ( ShapePart Part in ShapeParts ) {
                switch ( Part.ListType ) {
                    case ListTypes.Background:
                        G.FillPolygon ( new Pen ( Part.Color ).Brush ,Part.Points);
                        break;
                //  Traverse, Work
                    case ListTypes.Traverse:
                    case ListTypes.Work:
                        // A Traverse or Work part with ArrowCount 0 is not drawn at all.
                        if ( Part.ArrowCount > 0 ) {
                            Pen Pen = new Pen ( Part.Color, Width ) {
                                StartCap = LineCap.Round,
                                EndCap = LineCap.Round,
                                LineJoin = LineJoin.Round
                            };
                            G.DrawLines ( Pen, Part.Points );
                            Pen Pen1 = new Pen ( Part.Color, 0.0F ) { EndCap = LineCap.ArrowAnchor };
                            Pen1.ScaleTransform ( 0.25F, 0.25F );
                            // S is the number of segments per arrow, and J offsets arrows by half
                            // of that. Example: 201 points with 4 arrows gives S = 50 and J = 25,
                            // so arrows sit on segments 25, 75, 125 and 175.
                            Single S = ( Part.Points.Length - 1.0F ) / Part.ArrowCount;
                            Int32 J = ( Int32 ) ( 0.5F * S );
                            for ( Int32 I = 0; I < Part.ArrowCount; I++ ) {
                                Int32 K = ( Int32 ) ( I * S ) + J;
                                PointF Start = Part.Points[K];
                                PointF End = Part.Points[K + 1];
                                Start = new PointF ( 0.5F * ( End.X + Start.X ), 0.5F * ( End.Y + Start.Y ) );
                                Single DX = ( End.X - Start.X );
                                Single DY = ( End.Y - Start.Y );
                                // Length includes Scale, so the arrow shaft is one pixel long from
                                // the segment midpoint. The visible mark is the scaled arrow cap.
                                Single Length = ( Single ) Math.Sqrt ( DX * DX + DY * DY ) * Scale;
                                End = new PointF ( Start.X + DX / Length, Start.Y + DY / Length );
                                G.DrawLine (Pen1, Start, End);
                            }
                        }
                        break;
                //  Joint
                    case ListTypes.Joint:
                    //  Circle
                        Pen CirclePen = new Pen ( Part.Color, Width * 0.6F );
                        // Starting at 1 skips the first point. For a closed ring whose last point
                        // repeats the first, each vertex gets exactly one circle.
                        for ( Int32 i = 1; i < Part.Points.Length; i++ ) {
                            PointF P = Part.Points[i];
                            G.DrawEllipse ( CirclePen, P.X - 0.5F * Size2, P.Y - 0.5F * Size2, Size2, Size2 );
                        }
                        break;
                //  Line
                    case ListTypes.Size:
                        SizePen.Color = Part.Color;
                        SizePen.Width = Width;
                        G.DrawLines ( SizePen, Part.Points );
                        break;
                //  Point
                    case ListTypes.Origin:
                        PointF A = Part.Points[0];
                        G.DrawEllipse ( new Pen ( Part.Color, 0.0F), A.X - 0.25F * Size2, A.Y - 0.25F * Size2, 0.5F * Size2, 0.5F * Size2 );
                        break;
                }
            }
        }

        /// <summary>
        /// Only widens Min/Max and never resets them, so several calls add up, as in DrawArc. Count
        /// limits the scan to the first points; DrawQuadrilateral passes 4 to leave out its marker
        /// points.
        /// </summary>
        private void GetMinMax ( PointF [ ] Points, ref PointF Min, ref PointF Max, Int32 Count = -1 ) {
            if ( Count < 0 ) {
                Count = Points.Length;
            }
            for ( Int32 i = 0; i < Count; i++ ) {
                PointF P = Points[i];
                if ( P.X > Max.X ) {
                    Max.X = P.X;
                }
                if ( P.Y > Max.Y ) {
                    Max.Y = P.Y;
                }
                if ( P.X < Min.X ) {
                    Min.X = P.X;
                }
                if ( P.Y < Min.Y ) {
                    Min.Y = P.Y;
                }
            }
        }

        private void Shape_CheckedChanged ( Object sender, EventArgs e ) {
            ToolStripButton TS = ( ToolStripButton ) sender;
            // SelectShape unchecks the other buttons, and that raises this handler for them with
            // Checked false. The check skips those calls.
            if ( TS.Checked ) {
                SelectShape ( ( Shapes ) Convert.ToInt32 ( TS.Tag ) );
                RebuiltShape ();
            }
        }

        /// <summary>
        /// Shows only the chosen panel and checks only its button. For Net, the direction buttons
        /// are relabelled because DrawNet uses Direction to choose which cut family runs first: CW
        /// gives vertical cuts first.
        /// </summary>
        private void SelectShape ( Shapes Shape ) {
            SelectedShape = Shape;
            ShapePanel [ ( Int32 ) Shape ].Visible = true;
            for ( Int32 i = 0; i < ShapePanel.Length; i++ ) {
                ShapePanel [ i ].Visible = i == ( Int32 ) Shape;
                ShapeButton [ i ].Checked = i == ( Int32 ) Shape;
            }
            if ( Shape == Shapes.Net ) {
                CWButton.Image = Resources.VH;
                CWButton.Text = "V → H";
                CCWButton.Image = Resources.HV;
                CCWButton.Text = "H → V";
            }
            else {
                CWButton.Image = Resources.CW;
                CWButton.Text = "CW";
                CCWButton.Image = Resources.CCW;
                CCWButton.Text = "CCW";
            }
        }

        private void PB_SizeChanged ( Object sender, EventArgs e ) {
            PB.Invalidate ();
        }

        /// <summary>
        /// The Tag string of each radio button holds its corner index.
        /// </summary>
        private void StatPoint_CheckedChanged ( Object sender, EventArgs e ) {
            RadioButton Button = ( RadioButton ) sender;
            if ( Button.Checked ) {
                StartPoint = Convert.ToInt32( Button.Tag );
                RebuiltShape ();
            }
        }

        private void Parameter_ValueChanged ( Single Value ) {
            RebuiltShape ();
        }

        private void IPolygonalRadius_ValueChanged ( Single Value ) {
            CalculatePolygonalSide ();
            RebuiltShape ();
        }

        private void IPolygonalSizeSize_ValueChanged ( Single Value ) {
            CalculatePolygonalRadius ();
            RebuiltShape ();
        }

        /// <summary>
        /// Circumradius from side length: R = s / (2·sin(π/n)). For a hexagon with s = 50, sin 30°
        /// = 0.5, so R = 50.
        /// </summary>
        private void CalculatePolygonalRadius () {
            IPolygonalRadius.Enabled = false;
            IPolygonalRadius.Value = Convert.ToSingle(IPolygonalSideLength.Value / ( 2 * Math.Sin ( Math.PI / IPolygonalSideCount.Value ) ));
            IPolygonalRadius.Enabled = true;
        }

        /// <summary>
        /// Side length from circumradius: s = 2R·sin(π/n). For n = 6 and R = 50, s = 50.
        /// </summary>
        private void CalculatePolygonalSide () {
            IPolygonalSideLength.Enabled = false;
            IPolygonalSideLength.Value = Convert.ToSingle(2 * IPolygonalRadius.Value * Math.Sin ( Math.PI / IPolygonalSideCount.Value ));
            IPolygonalSideLength.Enabled = true;
        }

        /// <summary>
        /// A local Space of 14 shadows the field. The rectangle's corners line up with the four
        /// corner radio buttons, and the caption is centred by SFM.
        /// </summary>
        private void IStartPoint_Paint ( Object sender, PaintEventArgs e ) {
            Int32 Space = 14;
            Rectangle Rect = Rectangle.FromLTRB ( Space, Space, IStartPoint.ClientSize.Width - Space - 1, IStartPoint.ClientSize.Height - Space - 1 );
            e.Graphics.DrawRectangle ( new Pen ( BorderColor, 0.0F ), Rect );
            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            e.Graphics.DrawString ( "Start Point", Font, SystemBrushes.ControlText, new RectangleF ( Rect.Left, Rect.Top, Rect.Width, Rect.Height ), SFM );
        }

        /// <summary>
        /// A new side count resets rotation, because its allowed range depends on the count. The
        /// radius is recomputed from the side length, which stays fixed.
        /// </summary>
        private void IPolygonalSide_ValueChanged ( Single Value ) {
            IPolygonalRotatıon.Value = 0;
            CalculatePolygonalRadius ();
            RebuiltShape ();
        }

        #endregion

        #region Draw Shape

        /// <summary>
        /// DrawNet can leave ShapeParts empty. In that case export stays disabled even in a
        /// licensed mode.
        /// </summary>
        private void RebuiltShape () {
            switch ( SelectedShape ) {
                case Shapes.Quadrilateral:
                    DrawQuadrilateral ();
                    break;
                case Shapes.Circle:
                    DrawCircle ();
                    break;
                case Shapes.Polygon:
                    DrawPolygon ();
                    break;
                case Shapes.Arc:
                    DrawArc ();
                    break;
                case Shapes.Net:
                    DrawNet ();
                    break;
            }
            TBExport.Enabled = ( Legal4 || Legal5 || Simulation ) && ShapeParts.Count > 0;
            PB.Invalidate ();
        }

        /// <summary>
        /// Ellipse path of 200 steps of 1.8°. The signed step sets the winding, and each radius
        /// grows by half the saw thickness so the kerf lies outside the outline.
        /// </summary>
        private void DrawCircle () {
            Single TH = ISawThickness.Value * 0.5F;
            Single RX = ICircleHRadius.Value + TH;
            Single RY = ICircleVRadius.Value + TH;
            // RA and RZ are the cosine and sine of the negated angle. The formula below therefore
            // rotates each point counterclockwise by the rotation value.
            Double RA = Convert.ToSingle ( Math.Cos ( -ICircleVRotation.Value * D2R ) );
            Double RZ = Convert.ToSingle ( Math.Sin ( -ICircleVRotation.Value * D2R ) );
            ShapeParts.Clear ();
            PointF[] Points = new PointF[ 200 + 1  ];
            Double A = ( Int32 ) Direction * D2R * 1.8;
            for ( Int32 i = 0; i <= 200; i++ ) {
                Double Angle = i * A;
                Double XX = RX * Math.Cos ( Angle );
                Double YY = RY * Math.Sin ( Angle );
                Points[i] = new PointF( Convert.ToSingle ( XX * RA + YY * RZ ), Convert.ToSingle ( YY * RA - XX * RZ ) );
            }
            PointF Min = new PointF ( Single.MaxValue, Single.MaxValue );
            PointF Max = new PointF ( Single.MinValue, Single.MinValue );
            GetMinMax ( Points, ref Min, ref Max );
            PointF Temp;
            switch ( StartPoint ) {
                case 1:
                    Temp = new PointF ( Min.X, Max.Y );
                    break;
                case 2:
                    Temp = Max;
                    break;
                case 3:
                    Temp = new PointF ( Max.X, Min.Y );
                    break;
                default:
                    Temp = Min;
                    break;
            }
            // Shifts the points so the chosen corner of their bounding box becomes the origin.
            for ( Int32 i = 0; i <= 200; i++ ) {
                PointF P = Points[i];
                P.X -= Temp.X;
                P.Y -= Temp.Y;
                Points[i] = P;
            }
            // Temp becomes the ellipse centre in the new coordinates. P0 and P1 are the ends of
            // the horizontal and vertical semi-axes, used for the radius markers.
            Temp = new PointF ( -Temp.X, -Temp.Y );
            PointF P0 = Points[0], P1 = Points [ 50 ];
            Double Length = Double.MaxValue;
            Int32 J = 0;
            // Only indices 0, 50, 100 and 150 can be the start: the four semi-axis ends. The one
            // nearest the origin wins, and with `<=` the later index wins a tie.
            for ( Int32 i = 0; i < 200; i += 50 ) {
                PointF P = Points[i];
                Double Temp1 = P.X * P.X + P.Y * P.Y;
                if ( Temp1 <= Length ) {
                    Length = Temp1;
                    J = i;
                }
            }
            PointF[] Points1 = new PointF [ 200 + 1 ];
            // Re-sequences the loop to begin at the chosen point and repeats that point at the end
            // to close it.
            for ( Int32 i = 0; i < 200; i++ ) {
                Points1[i] = Points[(i + J )%200];
            }
            Points1[200] = Points1[0];
            ShapeParts.Add ( new ShapePart ( Points1, Background, ListTypes.Background ) );
            ShapeParts.Add ( new ShapePart ( new PointF [ ] { Temp }, OriginColor, ListTypes.Origin ) );
            ShapeParts.Add ( new ShapePart ( new PointF[] { Temp, P0 }, RadiusColor, ListTypes.Size ) );
            ShapeParts.Add ( new ShapePart ( new PointF[] { Temp, P1 }, RadiusColor, ListTypes.Size ) );
        //  Entry Length
            if ( ICircleVEntry.Value > 0 ) {
                // The vector from quarter point 50 to quarter point 150 of the re-sequenced loop
                // is parallel to the chord between them. On a circle this is the tangent at the
                // start, pointing against the direction of travel. The entry point therefore lies
                // behind the start, so the saw runs into the loop tangentially.
                PointF V = new PointF ( Points1[150].X - Points1[50].X, Points1[150].Y - Points1[50].Y );
                Single V0 = GetLength ( V );
                // Guards against division by zero for a degenerate ellipse.
                if ( V0 == 0 ) {
                    V0 = 1;
                }
                V = new PointF ( Points1 [ 0 ].X + ICircleVEntry.Value * V.X / V0, Points1 [ 0 ].Y + ICircleVEntry.Value * V.Y / V0 );
                ShapeParts.Add ( new ShapePart ( new PointF [ ] { new PointF ( 0, ( Single ) 0 ), V }, TraverseColor, ListTypes.Traverse, 1 ) );
                ShapeParts.Add ( new ShapePart ( new PointF [ ] { V, Points1 [ 0 ] }, NormalColor, ListTypes.Work, 1 ) );
            }
            else {
                ShapeParts.Add ( new ShapePart ( new PointF[] { new PointF (0,0), Points1[0] }, TraverseColor, ListTypes.Traverse, 1 ) );
            }
            // The full loop is one Work part, so export cuts it as a single multi-point path with
            // continuous C angles.
            ShapeParts.Add ( new ShapePart ( Points1, NormalColor, ListTypes.Work, 4 ) );
        }

        private Single GetLength ( PointF P ) {
            return Convert.ToSingle ( Math.Sqrt ( P.X * P.X + P.Y * P.Y ) );
        }

        private Single GetLength ( PointF P1, PointF P2 ) {
            P1.X -= P2.X;
            P1.Y -= P2.Y;
            return Convert.ToSingle ( Math.Sqrt ( P1.X * P1.X + P1.Y * P1.Y ) );
        }

        /// <summary>
        /// Grows the circumradius by TH / cos(180°/S), which moves every side outward by TH.
        /// Example: a hexagon with TH = 1.5 gives R + 1.5/0.866 ≈ R + 1.73.
        /// </summary>
        private void DrawPolygon () {
        //  Calculate Angle
            Single TH = ISawThickness.Value * 0.5F;
            Int32 S = ( Int32 ) IPolygonalSideCount.Value;
            Single R = IPolygonalRadius.Value;
            R += Convert.ToSingle ( TH / Math.Sin ( ( 90 - 180.0 / S ) * D2R ) );
            // Rotating a regular polygon by 360/S gives the same shape, so ±180/S covers every
            // distinct orientation.
            IPolygonalRotatıon.Maximum = Convert.ToSingle ( ( 180.0 / S ) );
            IPolygonalRotatıon.Minimum = -IPolygonalRotatıon.Maximum;
            Double D = 2 * ( Int32 ) Direction * Math.PI / S;
            // At rotation 0, the first vertex is at −90° + 180/S. This makes the bottom edge
            // horizontal.
            Double B = Math.PI / S - Math.PI / 2 + IPolygonalRotatıon.Value * D2R;
            PointF[] Points = new PointF[S + 1];
            for ( Int32 i = 0; i <= S; i++ ) {
                Double Angle = B + i * D;
                Points[i] = new PointF ( Convert.ToSingle ( R * Math.Cos ( Angle ) ), Convert.ToSingle ( R * Math.Sin ( Angle ) ) );
            }
            PointF Min = new PointF ( Single.MaxValue, Single.MaxValue );
            PointF Max = new PointF ( Single.MinValue, Single.MinValue );
            GetMinMax ( Points, ref Min, ref Max );
            PointF Temp;
            switch ( StartPoint ) {
                case 1:
                    Temp = new PointF ( Min.X, Max.Y );
                    break;
                case 2:
                    Temp = Max;
                    break;
                case 3:
                    Temp = new PointF ( Max.X, Min.Y );
                    break;
                default:
                    Temp = Min;
                    break;
            }
            Double MLL = Double.MaxValue;
            Int32 J = 0;
            // Shifts the points to the start corner and finds the vertex nearest the origin; with
            // `<=` the later index wins a tie. J may be S, the repeated first vertex, and the
            // modulo below wraps it.
            for ( Int32 i = 0; i <= S; i++ ) {
                PointF P = Points[i];
                P.X -= Temp.X;
                P.Y -= Temp.Y;
                Points[i] = P;
                Double Temp1 =P.X* P.X + P.Y * P.Y;
                if ( Temp1 <= MLL ) {
                    MLL = Temp1;
                    J = i;
                }
            }
            PointF[] Points1 = new PointF[S + 1];
            for ( Int32 i = 0; i < S; i++ ) {
                Points1[i] = Points[( i + J ) % S];
            }
            Points1[S] = Points1[0];
            // P0 and P1 bound the side halfway round the loop from the start. P2 points from that
            // side's midpoint toward the centre and is scaled to 0.08·R. The side marker is moved
            // that far inward so it is drawn inside the edge.
            PointF P0 = Points1[( S / 2 )], P1 = Points1[1 + ( S / 2 )], P2 = new PointF ( -Temp.X - 0.5F * ( P0.X + P1.X ), -Temp.Y - 0.5F * ( P0.Y + P1.Y ) );
            Single Ratio = 0.08F * R / (Single)Math.Sqrt ( P2.X * P2.X + P2.Y * P2.Y );
            P2 = new PointF ( P2.X * Ratio,P2.Y * Ratio );
            P0 = new PointF ( P0.X + P2.X, P0.Y + P2.Y );
            P1 = new PointF ( P1.X + P2.X, P1.Y + P2.Y );
            ShapeParts.Clear ();
            ShapeParts.Add ( new ShapePart ( Points1, Background, ListTypes.Background ) );
            ShapeParts.Add ( new ShapePart ( Points1, JointColor, ListTypes.Joint ) );
            ShapeParts.Add ( new ShapePart ( new PointF [ ] { new PointF ( -Temp.X, -Temp.Y ) }, OriginColor, ListTypes.Origin ) );
            ShapeParts.Add ( new ShapePart ( new PointF[] { new PointF ( -Temp.X, -Temp.Y ), Points1 [ 0 ] }, RadiusColor, ListTypes.Size ) );
            ShapeParts.Add ( new ShapePart ( new PointF[] { P0, P1 }, SideColor, ListTypes.Size ) );
            ShapeParts.Add ( new ShapePart ( new PointF [ ] { new PointF ( 0, ( Single ) 0 ), Points1 [ 0 ] }, TraverseColor, ListTypes.Traverse, 1 ) );
            // Each side is a separate two-point Work part, so export cuts every side as a straight
            // line with its own fixed C angle.
            for ( Int32 i = 0; i < Points1.Length - 1; i++ ) {
                ShapeParts.Add ( new ShapePart ( new PointF[] { Points1[i], Points1[i + 1] }, NormalColor, ListTypes.Work, 1 ) );
            }
        }

        /// <summary>
        /// Switching directions raises this handler for both radio buttons, so the shape rebuilds
        /// twice with the same result.
        /// </summary>
        private void Rotation_CheckedChanged ( Object sender, EventArgs e ) {
            Direction = CWButton.Checked ? Direct.CW : Direct.CCW;
            RebuiltShape ();
        }

        /// <summary>
        /// Sector between two radii. The larger radius is always the outer one, and the outer arc
        /// moves out by TH. The inner arc moves in by TH only when it is larger than TH, so an
        /// inner radius of 0 stays a full sector to the centre.
        /// </summary>
        private void DrawArc () {
        //  Calculate Angle
            Single TH = ISawThickness.Value * 0.5F;
            Single RS = IArcSmallRadius.Value;
            Single RP = IArcBigRadius.Value;
            if ( RP < RS ) {
                Single Temp = RP;
                RP = RS;
                RS = Temp;
            }
            RP += TH;
            if ( RS > TH ) {
                RS -= TH;
            }
            Int32 S = ( Int32 ) IArcSliceCount.Value;
            Single AA = IArcArcSize.Value;
            Double RA = ( Int32 ) Direction * AA * D2R;
            // RB starts the arc so that its midpoint, RB + RA/2, lies at 90° before the rotation
            // is added.
            Double RB = ( Math.PI - RA ) / 2 + IArcRotation.Value * D2R;
            // Sets the number of segments so each spans at most 1.8°. Example: 180° gives 100
            // segments, 5° gives 3.
            Int32 C1 = ( Int32 ) Math.Ceiling ( AA / 1.8 );
            Double D = RA/C1;
            PointF[] Points = new PointF[C1 + 1];
            PointF[] Points1 = new PointF[C1 + 1];
            PointF[] Points2 = new PointF[C1 + 1];
            // Guide arc at 85% of the inner radius, drawn only as an annotation.
            Single RE = RS*0.85F;
            Single XX; Single YY;
            for ( Int32 i = 0; i <= C1; i++ ) {
                Double Temp = RB + i * D; 
                XX = Convert.ToSingle( Math.Cos ( Temp ));
                YY = Convert.ToSingle( Math.Sin ( Temp ));
                Points[i] = new PointF ( RP * XX, RP * YY );
                Points1[i] = new PointF ( RS * XX, RS * YY );
                Points2[i] = new PointF ( RE * XX, RE * YY );
            }
            // Point five steps before the end of the outer arc; the outer radius marker ends
            // there.
            Double Temp1 = RB + D * ( C1 - 5 );
            PointF P0 = new PointF ( ( Single ) ( RP * Math.Cos ( Temp1 ) ), ( Single ) ( RP * Math.Sin ( Temp1 ) ) ), Min = new PointF ( Single.MaxValue, Single.MaxValue );
            PointF Max = new PointF ( Single.MinValue, Single.MinValue );
            // Bounds come from the outer and inner arcs only, so the annotations do not move the
            // start corner.
            GetMinMax ( Points, ref Min, ref Max );
            GetMinMax ( Points1, ref Min, ref Max );
            PointF Temp2;
            switch ( StartPoint ) {
                case 1:
                    Temp2 = new PointF ( Min.X, Max.Y );
                    break;
                case 2:
                    Temp2 = Max;
                    break;
                case 3:
                    Temp2 = new PointF ( Max.X, Min.Y );
                    break;
                default:
                    Temp2 = Min;
                    break;
            }
            P0 = new PointF(P0.X - Temp2.X, P0.Y - Temp2.Y);
            for ( Int32 i = 0; i <= C1; i++ ) {
                PointF P = Points[i];
                P.X -= Temp2.X;
                P.Y -= Temp2.Y;
                Points[i] = P;
                P = Points1[i];
                P.X -= Temp2.X;
                P.Y -= Temp2.Y;
                Points1[i] = P;
                P = Points2[i];
                P.X -= Temp2.X;
                P.Y -= Temp2.Y;
                Points2[i] = P;
            }
            // Re-uses D for the slice cuts: S+1 radial lines at equal angles, each stored as an
            // inner and an outer end.
            D = RA / S;
            PointF[,] Points0 = new PointF [ S + 1,2 ];
            for ( Int32 i = 0; i <= S; i++ ) {
                Double Temp = RB + i * D;
                Single X0 = Convert.ToSingle ( Math.Cos ( Temp ) );
                Single Y0 = Convert.ToSingle ( Math.Sin ( Temp ) );
                Points0 [ i,0 ] = new PointF ( RS * X0 - Temp2.X, RS * Y0 - Temp2.Y );
                Points0 [ i, 1 ] = new PointF( RP * X0 - Temp2.X, RP * Y0 - Temp2.Y);
            }
        //  Draw Data
            ShapeParts.Clear ();
            Int32 Arrows = Math.Max ( 2, S );
            Temp2 = new PointF ( -Temp2.X, -Temp2.Y );
            // Background ring: the outer arc forward, then the inner arc reversed, then closed on
            // its first point.
            PointF[] Outer = new PointF[Points1.Length*2+1];
            Array.Copy ( Points, Outer, Points1.Length );
            PointF[] Outer2 = ( PointF[])Points1.Clone();
            Array.Reverse ( Outer2 );
            Array.Copy ( Outer2, 0, Outer, Outer2.Length, Outer2.Length );
            Outer [ Outer.Length - 1 ] = Outer [ 0 ];
            ShapeParts.Add ( new ShapePart ( Outer, Background, ListTypes.Background ) );
            ShapeParts.Add ( new ShapePart ( new PointF[] { Temp2 }, OriginColor, ListTypes.Origin ) );
            ShapeParts.Add ( new ShapePart ( new PointF[] { Temp2, P0 }, RadiusColor, ListTypes.Size ) );
            ShapeParts.Add ( new ShapePart ( new PointF[] { Temp2, Points1 [ Points1.Length - 1 ] }, RadiusColor, ListTypes.Size ) );
            ShapeParts.Add ( new ShapePart ( Points2, ArcColor, ListTypes.Size ) );
            ShapeParts.Add ( new ShapePart ( new PointF [ ] { new PointF ( 0, ( Single ) 0 ), Points0[0,1] }, TraverseColor, ListTypes.Traverse, 1 ) );
            if ( RP > RS ) {
                // For a half disc with no inner radius, the first and last radial lines are
                // collinear and together form the diameter. The last cut is redirected to end at
                // the first line's outer point, and the first line is skipped, so the diameter is
                // cut once.
                if ( AA == 180 & RS == 0 ) {
                    Points0 [ S, 0 ] = Points0[0,1];
                    for ( Int32 i = 1; i <= S; i++ ) {
                        ShapeParts.Add ( new ShapePart ( new PointF [ ] { Points0 [ i,1 ]}, JointColor, ListTypes.Joint ) );
                        ShapeParts.Add ( new ShapePart ( new PointF [ ] { Points0 [ i,1 ], Points0 [ i, 0 ] }, NormalColor, ListTypes.Work, 1 ) );
                    }
                }
                else {
                    // Every radial cut runs from outer to inner, with a joint marker at each outer
                    // end after the first.
                    for ( Int32 i = 0; i <= S; i++ ) {
                        if ( i > 0 ) {
                            ShapeParts.Add ( new ShapePart ( new PointF [ ] { Points0 [ i ,1]}, JointColor, ListTypes.Joint ) );
                        }
                        ShapeParts.Add ( new ShapePart ( new PointF [ ] { Points0 [ i, 1 ], Points0 [ i, 0 ] }, NormalColor, ListTypes.Work, 1 ) );
                    }
                }
                // An inner arc of radius 0 has no length, so it is not cut.
                if ( RS != 0 ) {
                    ShapeParts.Add ( new ShapePart ( Points1, NormalColor, ListTypes.Work, Arrows ) );
                }
                ShapeParts.Add ( new ShapePart ( Points, NormalColor, ListTypes.Work, Arrows ) );
            }
            else {
                // Reached only when both radii are equal and the saw thickness is 0; then only the
                // arc is cut.
                ShapeParts.Add ( new ShapePart ( Points, NormalColor, ListTypes.Work, Arrows ) );
            }

        }

        private void IArcBigRadius_ValueChanged ( Single Value ) {
            RebuiltShape ();
        }

        private void IArcSmallRadius_ValueChanged ( Single Value ) {
            RebuiltShape ();
        }

        /// <summary>
        /// In circle mode, either radius field sets both to the same value.
        /// </summary>
        private void ICircleVRadius_ValueChanged ( Single Value ) {
            if ( ICircleCircl.Checked ) {
                ICircleHRadius.Value = ICircleVRadius.Value = Value;
            }
            RebuiltShape ();
        }

        /// <summary>
        /// Grid of straight cuts. Each valid row of a table adds N cut positions, each one length
        /// plus saw thickness beyond the last. A count of 0 instead moves the running position to
        /// that length and drops the cut at 0. Example with a thickness of 3: rows (100,2) and
        /// (50,1) give positions 0, 103, 206 and 259.
        /// </summary>
        private void DrawNet () {
            Single H = ISawThickness.Value;
            Single L = INetStartLength.Value;
            Single A = 0, B = 0;
            ShapeParts.Clear ();
            // Each grid needs at least one data row besides the new-row placeholder.
            if ( INetX.Rows.Count < 2 || INetY.Rows.Count < 2 ) {
                return;
            }
            Single X = 0;
            List<Single> Xs = new List<Single>() {0 };
            foreach ( DataGridViewRow Row in INetX.Rows ) {
                Object O = Row.Cells [ 1 ].Value;
                Int32 N1;
                // Rows with a missing, non-integer or negative count, or a length that is not
                // positive, are ignored.
                if ( O != null && Int32.TryParse ( O.ToString (), out N1 ) &&  N1 >= 0) {
                    O = Row.Cells [ 0 ].Value;
                    Single              M;
                    if ( O != null && Single.TryParse ( O.ToString (), out M ) &&  M > 0) {
                        if ( N1 == 0 ) {
                            X = M;
                            Xs.Clear ();
                        }
                        else {
                            for ( Int32 i = 0; i < N1; i++ ) {
                                X += M + H;
                                Xs.Add ( X );
                            }
                        }
                    }
                }
            }
            Single Y = 0;
            List<Single> Ys = new List<Single>() { 0 };
            foreach ( DataGridViewRow Row in INetY.Rows ) {
                Object O = Row.Cells [ 1 ].Value;
                Int32 N1;
                if ( O != null && Int32.TryParse ( O.ToString (), out N1 ) &&  N1 >= 0) {
                    O = Row.Cells [ 0 ].Value;
                    Single              M;
                    if ( O != null && Single.TryParse ( O.ToString (), out M ) &&  M > 0) {
                        if ( N1 == 0 ) {
                            Y = M;
                            Ys.Clear ();
                        }
                        else {
                            for ( Int32 i = 0; i < N1; i++ ) {
                                Y += M + H;
                                Ys.Add ( Y );
                            }
                        }
                    }
                }
            }
            // `&&` binds tighter than `||`. The method stops when either extent is 0, or when both
            // tables give fewer than two positions.
            if ( X == 0 || Y == 0 || Xs.Count < 2 && Ys.Count < 2 ) {
                return;
            }
            Single[] XA = Xs.ToArray (), YA = Ys.ToArray ();
            // Reversing and mirroring measures rows from the far edge, so the first table row
            // becomes the top band. Example: positions 0, 103 and 159 with Y = 159 become 0, 56
            // and 159.
            Array.Reverse ( YA );
            for ( Int32 i = 0; i < YA.Length; i++ ) {
                YA[i] = Y - YA[i];
            }
            Single T, T1, T2;
            // For each start corner: the background plate spreads away from the corner into the
            // matching quadrant, and two size markers sit at a quarter of the first cell.
            switch ( StartPoint ) {
                case 1:
                    T = XA.Length > 1 ? XA [ 1 ] : X;
                    ShapeParts.Add ( new ShapePart ( new PointF [ ] { new PointF ( 0, 0 ), new PointF ( 0, -Y ), new PointF ( X, -Y ), new PointF ( X, 0 ), new PointF ( 0, 0 ) }, Background, ListTypes.Background ) );
                    T1 = YA.Length > 1 ? YA [ YA.Length - 2 ] - Y : -Y;
                    ShapeParts.Add ( new ShapePart ( new PointF [ ] { new PointF ( 0,0.25F * T1 ), new PointF ( T, 0.25F * T1 ) }, RadiusColor, ListTypes.Size ) );
                    ShapeParts.Add ( new ShapePart ( new PointF [ ] { new PointF ( 0.25F * T, 0 ), new PointF ( 0.25F * T, T1 ) }, SideColor, ListTypes.Size ) );
                    break;
                case 2:
                    ShapeParts.Add ( new ShapePart ( new PointF [ ] { new PointF ( 0, 0 ), new PointF ( 0, -Y ), new PointF ( -X, -Y ), new PointF ( -X, 0 ), new PointF ( 0, 0 ) }, Background, ListTypes.Background ) );
                    T1 = YA.Length > 1 ? YA [ YA.Length - 2 ] - Y : -Y;
                    T2 = XA.Length > 1 ? XA [ XA.Length - 2 ] - X : -X;
                    ShapeParts.Add ( new ShapePart ( new PointF [ ] { new PointF ( 0, 0.25F * T1 ), new PointF ( T2, 0.25F * T1 ) }, RadiusColor, ListTypes.Size ) );
                    ShapeParts.Add ( new ShapePart ( new PointF [ ] { new PointF ( 0.25F * T2, 0 ), new PointF ( 0.25F * T2, T1 ) }, SideColor, ListTypes.Size ) );
                    break;
                case 3:
                    T = YA.Length > 1 ? YA [ 1 ] : Y;
                    ShapeParts.Add ( new ShapePart ( new PointF [ ] { new PointF ( 0, 0 ), new PointF ( 0, Y ), new PointF ( -X, Y ), new PointF ( -X, 0 ), new PointF ( 0, 0 ) }, Background, ListTypes.Background ) );
                    T2 = XA.Length > 1 ? XA [ XA.Length - 2 ] - X : -X;
                    ShapeParts.Add ( new ShapePart ( new PointF [ ] { new PointF ( 0, 0.25F * T ), new PointF ( T2, 0.25F * T ) }, RadiusColor, ListTypes.Size ) );
                    ShapeParts.Add ( new ShapePart ( new PointF [ ] { new PointF ( 0.25F * T2, 0 ), new PointF ( 0.25F * T2, T ) }, SideColor, ListTypes.Size ) );
                    break;
                default:
                    T = XA.Length > 1 ? XA [ 1 ] : X;
                    T1 = YA.Length > 1 ? YA [ 1 ] : Y;
                    ShapeParts.Add ( new ShapePart ( new PointF [ ] { new PointF ( 0, 0 ), new PointF ( 0, Y ), new PointF ( X, Y ), new PointF ( X, 0 ), new PointF ( 0, 0 ) }, Background, ListTypes.Background ) );
                    ShapeParts.Add ( new ShapePart ( new PointF [ ] { new PointF ( 0, 0.25F * T1 ), new PointF ( T, 0.25F * T1 ) }, RadiusColor, ListTypes.Size ) );
                    ShapeParts.Add ( new ShapePart ( new PointF [ ] { new PointF ( 0.25F * T, 0 ), new PointF ( 0.25F * T, T1 ) }, SideColor, ListTypes.Size ) );
                    break;
            }
            // CW runs the cuts parallel to Y first and then those parallel to X. Each cut starts L
            // outside the near edge (A) and ends at the far edge (B). A traverse joins the end of
            // one cut to the start of the next.
            if ( Direction == Direct.CW ) {
                B = StartPoint == 0 || StartPoint == 3 ? Y :  -Y;
                A = StartPoint == 0 || StartPoint == 3 ? -L : L;
                // For the right-hand corners, the reversed positions minus X count from 0 toward
                // −X, so the cuts start at the corner at the origin. Example: 259, 206, 103 and 0
                // become 0, −53, −156 and −259.
                if ( StartPoint == 2 || StartPoint == 3 ) {
                    Array.Reverse ( XA );
                    T = -X;
                }
                else {
                    T = 0;
                }
                PointF P0 = new PointF (0,0);
                for ( Int32 i = 0; i < Xs.Count; i++ ) {
                    Single T3 = T + XA[i];
                    PointF P1 = new PointF ( T3, B );
                    PointF P2 = new PointF ( T3, A );
                    ShapeParts.Add ( new ShapePart ( new PointF [ ] { P0, P2 }, TraverseColor, ListTypes.Traverse, 1 ) );
                    ShapeParts.Add ( new ShapePart ( new PointF [ ] { P2, P1 }, NormalColor, ListTypes.Work, 1 ) );
                    P0 = P1;
                }
                // Second family: cuts parallel to X across width X, each with the same lead-in
                // length.
                T = StartPoint == 0 || StartPoint == 1 ? X : -X;
                A = StartPoint == 0 || StartPoint == 1 ? -L : L;
                // For the upper corners the rows are reversed and shifted by −Y, so the cuts run
                // downward from the origin.
                if ( StartPoint == 1 || StartPoint == 2 ) {
                    Array.Reverse ( YA );
                    B = -Y;
                }
                else {
                    B = 0;
                }
                for ( Int32 i = 0; i < Ys.Count; i++ ) {
                    Single T3 = B + YA[i];
                    PointF P1 = new PointF ( T, T3 );
                    PointF P2 = new PointF ( A, T3 );
                    ShapeParts.Add ( new ShapePart ( new PointF [ ] { P0, P2 }, TraverseColor, ListTypes.Traverse, 1 ) );
                    ShapeParts.Add ( new ShapePart ( new PointF [ ] { P2, P1 }, NormalColor, ListTypes.Work, 1 ) );
                    P0 = P1;
                }
            }
            else {
                // CCW does the same two families in the opposite order: cuts parallel to X first.
                PointF P0 = new PointF (0,0);
                T = StartPoint == 0 || StartPoint == 1 ? X : -X;
                A = StartPoint == 0 || StartPoint == 1 ? -L : L;
                if ( StartPoint == 1 || StartPoint == 2 ) {
                    Array.Reverse ( YA );
                    B = -Y;
                }
                else {
                    B = 0;
                }
                for ( Int32 i = 0; i < Ys.Count; i++ ) {
                    Single T3 = B + YA[i];
                    PointF P1 = new PointF ( T, T3 );
                    PointF P2 = new PointF ( A, T3 );
                    ShapeParts.Add ( new ShapePart ( new PointF [ ] { P0, P2 }, TraverseColor, ListTypes.Traverse, 1 ) );
                    ShapeParts.Add ( new ShapePart ( new PointF [ ] { P2, P1 }, NormalColor, ListTypes.Work, 1 ) );
                    P0 = P1;
                }
                B = StartPoint == 0 || StartPoint == 3 ? Y :  -Y;
                A = StartPoint == 0 || StartPoint == 3 ? -L : L;
                if ( StartPoint == 2 || StartPoint == 3 ) {
                    Array.Reverse ( XA );
                    T = -X;
                }
                else {
                    T = 0;
                }
                for ( Int32 i = 0; i < Xs.Count; i++ ) {
                    Single T3 = T + XA[i];
                    PointF P1 = new PointF ( T3, B );
                    PointF P2 = new PointF ( T3, A );
                    ShapeParts.Add ( new ShapePart ( new PointF [ ] { P0, P2 }, TraverseColor, ListTypes.Traverse, 1 ) );
                    ShapeParts.Add ( new ShapePart ( new PointF [ ] { P2, P1 }, NormalColor, ListTypes.Work, 1 ) );
                    P0 = P1;
                }
            }
        }

        private void INet_CellValidated ( object sender, DataGridViewCellEventArgs e ) {
            RebuiltShape ();
        }

        /// <summary>
        /// Base L0 runs along X from the origin, and the first side, of length LS, leaves at the
        /// side angle. With Trapezius checked the second side mirrors the first; otherwise it is
        /// parallel to it. Points 0–3 are the kerf-offset corners and points 4–9 are marker ends.
        /// Example: 90°, TH = 1.5, base 500 and side 200 give corners (−1.5,−1.5), (−1.5,201.5),
        /// (501.5,201.5) and (501.5,−1.5).
        /// </summary>
        private void DrawQuadrilateral () {
        //  Calculate Angle
            Single TH = ISawThickness.Value * 0.5F;
            ShapeParts.Clear ();
            Single L0 = IQuadrilateralBLength.Value, LS = IQuadrilateralSLength.Value;
            Double RA = IQuadrilateralAngle.Value * D2R, RB = IQuadrilateralRotation.Value * D2R;
            Single L1 = Math.Min ( LS, L0 );
            PointF[] Points = new PointF[10];
            // Corner offsets for an outward kerf: DD at a corner of the side angle, CC at one of
            // its supplement; each corner is its point plus its offset. At 90 degrees DD and CC
            // both equal TH.
            Single HA = Convert.ToSingle(Math.Tan(RA/2)), DD = Convert.ToSingle ( TH / HA ), CC = Convert.ToSingle ( TH * HA );
            Single XX, RC = Convert.ToSingle ( L0 ), LX = Convert.ToSingle ( LS * Math.Cos ( RA ) );
            Points[0] = new PointF ( -DD, -TH );
            Points [ 1 ] = new PointF ( LX - CC, Convert.ToSingle ( LS * Math.Sin ( RA ) + TH ) );
            // A trapezoid's top right corner moves back by LX and a parallelogram's moves forward
            // by LX. Each corner takes the offset that matches its own angle.
            Points[2] = new PointF ( IQuadrilateralTrapezius.Checked ? RC - LX + CC : RC + LX + DD, Points[1].Y );
            Points[3] = new PointF ( RC + ( IQuadrilateralTrapezius.Checked ? DD : CC ), -TH );
            // Marker offsets scale with the shorter of side and base. The base and side markers
            // sit 15% of that value inside the shape.
            XX = 0.15F * L1;
            Points[4] = new PointF ( 0, XX );
            Points[5] = new PointF ( Points[3].X, Points[3].Y + XX );

            Points[6] = new PointF ( XX, 0 );
            Points [ 7 ] = new PointF ( Points [ 1 ].X + XX, Points [ 1 ].Y );
            // The leg marker goes at least 45% of that length from the origin, and never left of
            // the top left corner.
            XX = Math.Max ( 0.45F * L1, Points[1].X + 0.45F * L1 );
            Points[8] = new PointF ( XX, 0 );
            Points[9] = new PointF ( XX, Points[1].Y );
       
        //  Calculate Rotation
            Single SA = Convert.ToSingle(Math.Cos(RB)), SB = Convert.ToSingle ( -Math.Sin ( RB ) );
            // The rotation about the origin is applied to every point, the kerf corners with it.
            for ( Int32 i = 0; i < 10; i++ ) {
                PointF P = Points[i];
                Points[i] = new PointF ( P.X * SA + P.Y * SB, P.Y * SA - P.X * SB );
            }
            PointF Min = new PointF ( Single.MaxValue, Single.MaxValue );
            PointF Max = new PointF ( Single.MinValue, Single.MinValue );
            // Only the four corners set the bounds, so the markers never move the start corner.
            GetMinMax ( Points, ref Min, ref Max, 4 );
            PointF P0;
            switch ( StartPoint ) {
                case 1:
                    P0 = new PointF ( Min.X, Max.Y );
                    break;
                case 2:
                    P0 = Max;
                    break;
                case 3:
                    P0 = new PointF ( Max.X, Min.Y );
                    break;
                default:
                    P0 = Min;
                    break;
            }
            for ( Int32 i = 0; i < 10; i++ ) {
                PointF P = Points[i];
                P.X -= P0.X;
                P.Y -= P0.Y;
                Points[i] = P;
            }
        //  Close To Start
            Single MM = Single.MaxValue;
            Int32 J1 = 0;
            // The corner nearest the origin becomes the start, and a tie goes to the later corner.
            // The corners run 0 to 3 clockwise, for example bottom left, top left, top right,
            // bottom right in a rectangle.
            for ( Int32 i = 0; i < 4; i++ ) {
                PointF P = Points[i];
                Single Temp1 = Convert.ToSingle( P.X * P.X + P.Y * P.Y );
                if ( Temp1 <= MM ) {
                    MM = Temp1;
                    J1= i;
                }
            }
            PointF[] Points1 = new PointF [ 5 ];
            for ( Int32 i = 0; i < 4; i++ ) {
                Points1 [ i ] = Points[( i + J1 ) % 4];
            }
            Points1[4] = Points1[0];
        //  Direction
            if ( Direction == Direct.CCW ) {
                Array.Reverse ( Points1 );
            }
        //  Circle
            PointF[] Points2 = new PointF[11];
            CC = 0.3F * L1;
            HA = Convert.ToSingle ( RA * 0.1 );
            P0 = Points[0];
            for ( Int32 i = 0; i <= 10; i++ ) {
                Points2 [ i ] = new PointF ( Convert.ToSingle ( P0.X + CC * Math.Cos ( HA * i + RB ) ), Convert.ToSingle ( P0.Y + CC * Math.Sin ( HA * i + RB ) ) );
            }
        //  Draw Data
            ShapeParts.Add ( new ShapePart ( Points1, Background, ListTypes.Background ) );
            ShapeParts.Add ( new ShapePart ( Points2, JointColor, ListTypes.Size ) );
            ShapeParts.Add ( new ShapePart ( new PointF [ ] { Points [ 4 ], Points [ 5 ] }, RadiusColor, ListTypes.Size ) );
            ShapeParts.Add ( new ShapePart ( new PointF [ ] { Points [ 6 ], Points [ 7 ] }, SideColor, ListTypes.Size ) );
            ShapeParts.Add ( new ShapePart ( new PointF [ ] { Points [ 8 ], Points [ 9 ] }, LegColor, ListTypes.Size ) );
            ShapeParts.Add ( new ShapePart ( new PointF [ ] { new PointF ( 0, ( Single ) 0 ), Points1[0] }, TraverseColor, ListTypes.Traverse, 1 ) );
            for ( Int32 i = 0; i < Points1.Length - 1; i++ ) {
                ShapeParts.Add ( new ShapePart ( new PointF[] { Points1[i], Points1[i + 1] }, NormalColor, ListTypes.Work, 1 ) );
            }
        }

        private PointF MPoint ( PointF P0, PointF P ) {
            return new PointF ( 0.5F * ( P0.X + P.X ), 0.5F * ( P0.Y + P.Y ) );
        }

        private void IQuadrilateralTrapezius_CheckedChanged ( Object sender, EventArgs e ) {
            RebuiltShape ();
        }

        /// <summary>
        /// Leg length (the height) is side × sin(angle). Example: 200 at 30° gives 100. The Enabled
        /// bracket mirrors the polygon fields.
        /// </summary>
        private void IQuadrilateral_ValueChanged ( Single Value ) {
            IQuadrilateralLLength.Enabled = false;
            IQuadrilateralLLength.Value = Convert.ToSingle(IQuadrilateralSLength.Value * Math.Sin ( IQuadrilateralAngle.Value * D2R ));
            IQuadrilateralLLength.Enabled = true;
            RebuiltShape ();
        }

        /// <summary>
        /// Works the other way: side = leg / sin(angle). A leg of 100 at 30° gives a side of 200.
        /// Focus then goes back to the leg field.
        /// </summary>
        private void IQuadrilateralLength_ValueChanged ( Single Value ) {
            IQuadrilateralSLength.Value = Convert.ToSingle(IQuadrilateralLLength.Value / Math.Sin ( IQuadrilateralAngle.Value * D2R ));
            IQuadrilateralLLength.Focus ();
        }
        #endregion

        private void TBExport_Click ( Object sender, EventArgs e ) {
            // In simulation or DontSave mode no file dialog is shown. Otherwise cancelling the
            // dialog aborts the export.
            if ( !Simulation && !DontSave && SaveFile.ShowDialog () != DialogResult.OK ) {
                return;
            }
            // Feeds are converted from mm/s to mm/min. Example: 10 mm/s gives "F600.0".
            String F = "F"+ToString(ICVelocity.Value * 60), F1 = "F"+ToString(IGDVelocity.Value * 60);
            StringBuilder SB = new StringBuilder ();
            SB.AppendLine ( "G90" );
            SB.AppendLine ( "G0A0C0Z" + ToString(ZUp) );
            // Depth and step are negated so Z goes down. The pass count rounds up, and Math.Max
            // stops the last pass at full depth. Example: depth 25 with step 10 gives passes at
            // −10, −20 and −25. A depth of 0 gives no passes, only the header and footer.
            Single DD = -IDepth.Value,DS = IDepthStep.Value == 0 ? DD : -IDepthStep.Value;
            Int32 FC = ( Int32 ) Math.Ceiling ( DD / DS );
            Boolean Begin = true;
            for ( Int32 i = 0; i < FC; i++ ) {
                Single Z = Math.Max(i*DS + DS, DD);
                foreach ( ShapePart Part in ShapeParts ) {
                    if ( Part.ListType == ListTypes.Work ) {
                        // A part counts as closed only if its first and last points are exactly
                        // equal, as the Draw methods build them.
                        Boolean Closed = Part.Points[0] == Part.Points[Part.Points.Length - 1];
                        if ( Part.Points.Length > 2 ) {
                            // For a closed path the start angle uses the second-last point as the
                            // incoming direction. For an open path P0 equals D0, so GetC falls
                            // back to the first segment's direction.
                            PointF P0 = Part.Points[Closed? Part.Points.Length - 2 : 0], D0 = Part.Points[0];
                            Double C = GetC ( P0, D0, Part.Points[1], true );
                            Single DX, DY, DZ;
                            GetTL ( 0, C, out DX, out DY, out DZ, false );
                            // The positioning move is emitted for open paths and for the first
                            // part. A later closed part gets only the C rotation below.
                            if ( !Closed || Begin ) {
                                SB.AppendLine ( "G0X" + ToString ( D0.X + DX ) + "Y" + ToString ( D0.Y + DY ) +"C" + ToString ( C ) );
                            }
                            if ( Begin ) {
                                Begin = false;
                                SB.AppendLine(SpindleOn);
                            }
                            if ( Closed && !Begin ) {
                                SB.AppendLine ( "G0C" + ToString ( C ) );
                            }
                            // Moves to Z0 at cutting feed, then plunges to the pass depth at the
                            // Z-down feed.
                            SB.AppendLine ( "G1Z0" + F );
                            SB.AppendLine ( "G1Z" + ToString ( Z ) + F1 );
                            for ( Int32 j = 0; j < Part.Points.Length; j++ ) {
                                // P1 is the point after D0. At the end of a closed path it wraps
                                // to index 1 so the final angle follows the loop. At the end of an
                                // open path it repeats the point, so GetC uses the last segment's
                                // direction.
                                PointF P1 = Part.Points[j == Part.Points.Length - 1 ? Closed? 1 : j : j + 1];
                                C = GetC ( P0, D0, P1, false );
                                GetTL ( 0, C, out DX, out DY, out DZ, false );
                                // Past a C limit, the angle is unwound by 360 and stored in C0 so
                                // later angles continue from the new value. The head retracts,
                                // rotates and plunges again before cutting on.
                                if ( C > CMaxCourse ) {
                                    C -= 360;
                                    C0 = C;
                                    SB.AppendLine ( "G0Z" + ToString ( ZUp ) );
                                    SB.AppendLine ( "G0C" + ToString ( C ) );
                                    SB.AppendLine ( "G1Z" + ToString ( Z ) + F1 );
                                }
                                if ( C < CMinCourse ) {
                                    C += 360;
                                    C0 = C;
                                    SB.AppendLine ( "G0Z" + ToString ( ZUp ) );
                                    SB.AppendLine ( "G0C" + ToString ( C ) );
                                    SB.AppendLine ( "G1Z" + ToString ( Z ) + F1 );
                                }
                                SB.AppendLine ( "G1X" + ToString(D0.X + DX) + "Y" + ToString(D0.Y + DY) +"C"+ToString(C) +F );
                                P0 = D0;
                                D0 = P1;
                            }
                            SB.AppendLine("G0Z" + ToString(ZUp));
                        }
                        else {
                            // Straight two-point cuts: the C angle comes from the segment
                            // direction alone, with Begin true, so no continuity with the previous
                            // part is applied.
                            if ( Begin ) {
                                Begin = false;
                                SB.AppendLine(SpindleOn);
                            }
                            PointF P0 = Part.Points[0], P1 = Part.Points [ 1 ];
                            Double C = GetC ( P0, P1, true );
                            Single DX, DY, DZ;
                            GetTL ( 0, C, out DX, out DY, out DZ, false );
                            SB.AppendLine ( "G0X" + ToString ( P0.X + DX ) + "Y" + ToString ( P0.Y + DY ) + "C" + ToString ( C ) );
                            SB.AppendLine("G1Z0" + F);
                            SB.AppendLine("G1Z" + ToString(Z) + F1);
                            SB.AppendLine("G1X" + ToString(P1.X + DX) + "Y" + ToString(P1.Y + DY) + F);
                            SB.AppendLine("G0Z" + ToString(ZUp));
                        }
                    }
                }
            }
            SB.AppendLine("G0Z"+ToString(ZUp));
            SB.AppendLine(SpindleOff);
            SB.AppendLine("M30");
            if ( !Simulation & !DontSave ) {
                File.WriteAllText ( SaveFile.FileName, SB.ToString () );
            }
            // In simulation or DontSave mode the caller reads the G-code itself from Tag;
            // otherwise Tag holds the file path.
            Tag = Simulation | DontSave ? SB.ToString () : SaveFile.FileName;
            DialogResult = DialogResult.OK;
            Hide ();
        }

        /// <summary>
        /// At least one decimal and up to four. Example: 600 gives "600.0" and 1.23456 gives
        /// "1.2346". The current culture supplies the decimal separator.
        /// </summary>
        private String ToString ( Single Value ) {
            return Value.ToString ( "0.0###" );
        }

        private String ToString ( Double Value ) {
            return Value.ToString ( "0.0###" );
        }

        /// <summary>
        /// Points count as equal when their squared distance is below 0.0001, that is, closer than
        /// 0.01 units.
        /// </summary>
        private Boolean Equal ( PointF P1, PointF P2 ) {
            P1 = new PointF ( P1.X - P2.X, P1.Y - P2.Y );
            return P1.X * P1.X + P1.Y * P1.Y < 0.0001F;
        }

        /// <summary>
        /// Returns the offset vector rotated by C minus the unrotated offset, so at C = 0 the
        /// correction is zero. Example: offset (10,0) at C = 90 gives DX = −10 and DY = 10. A and
        /// First are not read, and DZ is always 0.
        /// </summary>
        private void GetTL ( Single A, Double C, out Single DX, out Single DY, out Single DZ, Boolean First = false ) {
            Double Angle = C * D2R +OA;
            DX = Convert.ToSingle(-OR * Math.Cos (Angle) - OffsetX );
            DY = Convert.ToSingle(-OR * Math.Sin (Angle) -OffsetY );
            DZ = 0;
        }


        /// <summary>
        /// C follows the sum of the incoming and outgoing unit directions, the mean tangent at P.
        /// Example: in along +X and out along +Y give 45°. A repeated point at either end falls
        /// back to the direction of a single segment.
        /// </summary>
        private Double GetC ( PointF P0, PointF P, PointF P1, Boolean Begin ) {
            if ( P0 == P ) {
                return GetC ( P, P1, Begin );
            }
            else if ( P == P1 ) {
                return GetC ( P0, P, Begin );
            }
            PointF P2 = new PointF ( P0.X - P.X, P0.Y - P.Y );
            Double L0 = Math.Sqrt ( P2.X * P2.X + P2.Y * P2.Y );
            P0 = new PointF(Convert.ToSingle(P2.X / L0), Convert.ToSingle(P2.Y / L0));
            P2 = new PointF ( P1.X - P.X, P1.Y - P.Y );
            L0 = Math.Sqrt ( P2.X * P2.X + P2.Y * P2.Y );
            P1 = new PointF(Convert.ToSingle(P2.X / L0), Convert.ToSingle(P2.Y / L0));
            return FinalC (Math.Atan2(P1.Y - P0.Y, P1.X - P0.X) * R2D, Begin );
        }

        /// <summary>
        /// Segment direction in degrees, from −180 to 180 before unwrapping.
        /// </summary>
        private Double GetC ( PointF P, PointF P1, Boolean Begin ) {
            return FinalC ( Math.Atan2 ( P1.Y - P.Y, P1.X - P.X ) * R2D, Begin );
        }

        /// <summary>
        /// With Begin false, a jump of more than 180° from the previous angle is folded by 360
        /// toward it. Example: C0 = 170 and a new −175 become 185. Every result is stored in C0.
        /// </summary>
        private Double FinalC ( Double C, Boolean Begin ) {
            if ( !Begin && Math.Abs ( C - C0 ) > 180 ) {
                Double Temp = C - C0;
                if ( Temp + 360 < 180 ) {
                    C += 360;
                }
                else if ( Temp - 360 < 180 ) {
                    C -= 360;
                }
            }
            return C0 = C;
        }

        /// <summary>
        /// Polar form of the negated offset. This must run after the offsets are loaded, as
        /// MainForm_Load does.
        /// </summary>
        private void InitOffset () {
            OR = Math.Sqrt ( OffsetX * OffsetX + OffsetY * OffsetY );
            OA = Math.Atan2 ( -OffsetY, -OffsetX );
        }

        private void INetRT_CheckedChanged ( Boolean Checked ) {
            RebuiltShape ();
        }

        private void IQuadrilateralTrapezius_CheckedChanged ( Boolean Checked ) {
            RebuiltShape ();
        }

        /// <summary>
        /// Circle mode copies the horizontal radius to the vertical one, zeroes the rotation and
        /// locks both fields. Clearing it only unlocks them again.
        /// </summary>
        private void ICircleCircl_CheckedChanged ( Boolean Checked ) {
            if ( ICircleCircl.Checked ) {
                ICircleVRadius.Value = ICircleHRadius.Value;
                ICircleVRadius.Enabled = ICircleVRotation.Enabled = false;
                ICircleVRotation.Value = 0;
            }
            else {
                ICircleVRadius.Enabled = ICircleVRotation.Enabled = true;
            }
        }

        /// <summary>
        /// Saves the saw thickness to the registry, then the window state and every shape input to
        /// the application settings.
        /// </summary>
        private void MainForm_FormClosing ( Object sender, FormClosingEventArgs e ) {
            SaveRegSetting ();
            SaveSetting ();
        }
    }
}
