/*
 * Dialog for entering the size, margin, count and description of one part: a generated circle,
 * ellipse, rectangle, regular polygon or arc, or an imported DXF outline, shown in a live scaled
 * preview. The constructor shows the single input panel for the chosen kind. Load fills every
 * field from the application settings, converted to the display unit, and FormClosing writes them
 * back. Each size change invalidates the preview, whose paint handler calls SetShapes with its
 * Graphics. Pressing Add calls SetShapes with null instead, which writes the normalised outline,
 * cut segments, size, count, margin and description into the public static fields that the main
 * window reads after the dialog closes. For a DXF part, ShapePP and ShapeSize must already hold
 * the imported outline before the dialog loads.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using MelneNex.Controls;

namespace SCAM.GC
{
    /// <summary>
    /// Modal dialog built around one part kind fixed at construction; the same instance both
    /// previews and exports that kind, and the user cannot switch kinds while it is open.
    /// </summary>
    public class AddPartForm : Form
    {
        /// <summary>
        /// Pixel inset around the preview drawing.
        /// </summary>
        private const int Space = 8;
        /// <summary>
        /// Part kind chosen by the caller. It selects the visible panel in the constructor and the
        /// branch SetShapes runs, and it is passed on to MainForm.AddShape when Enter adds a part.
        /// </summary>
        private MainForm.PartType Shape;
        /// <summary>
        /// Outline of the last exported part, one array per figure, scaled to a unit box. For a DXF
        /// part it also holds the imported outline on entry. Static, so it outlives the dialog.
        /// </summary>
        public static PointF[][] ShapePP;
        /// <summary>
        /// Cut segments of the last exported part, one array per segment, scaled like ShapePP.
        /// </summary>
        public static PointF[][] ShapeSPP;
        /// <summary>
        /// Size of the exported part in display units; for a DXF part also the imported size on
        /// entry.
        /// </summary>
        public static SizeF ShapeSize = SizeF.Empty;
        /// <summary>
        /// Count taken from the visible panel's count field on export; it stays at its previous
        /// value until the first export.
        /// </summary>
        public static int   ShapeCount = 0;
        /// <summary>
        /// Margin of the exported part in display units, not normalised like the point arrays.
        /// </summary>
        public static float ShapeMargin = 0;
        /// <summary>
        /// Text of the visible panel's description box at export; null until a part has been
        /// exported.
        /// </summary>
        public static string ShapeDescription = null;

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The inputs are grouped by panel: each panel holds a size input or two, a margin, a count
        /// and a description box, and the polygon and arc panels add a side count or arc angle.
        /// Only the inputs tagged "F" receive focus after an Enter add.
        /// </summary>
        private InputWUD CDiameter;
        private Panel CPanel;
        private PictureBox Preview;
        private InputWUD CMargin;
        private Button Add;
        private Button Cancel;
        private Panel EPanel;
        private InputWUD EMargin;
        /// <summary>
        /// Despite the names, the Width inputs are titled "Length" and the Height inputs "Width" on
        /// screen; in the geometry, Width is always the x extent and Height the y extent.
        /// </summary>
        private InputWUD EHeight;
        private InputWUD EWidth;
        private Panel RPanel;
        private InputWUD RWidth;
        private InputWUD RMargin;
        private InputWUD RHeight;
        private Label CDiscriptionL;
        private TextBox CDiscription;
        private Label EDiscriptionL;
        private TextBox EDiscription;
        private Label RDiscriptionL;
        private TextBox RDiscription;
        private InputWUD CCount;
        private InputWUD ECount;
        private InputWUD RCount;
        private Panel PPanel;
        private InputWUD PCount;
        private InputWUD PSideCount;
        private Label PDescriptionL;
        private TextBox PDescription;
        private InputWUD PRadius;
        private InputWUD PMargin;
        private InputWUD PSideLength;
        private Panel DXFPanel;
        private InputWUD DXFCount;
        private Label label1;
        private TextBox DXFDescription;
        private InputWUD DXFWidth;
        private InputWUD DXFMargin;
        private InputWUD DXFHeight;
        private CheckBox DXFScale;
        private Panel APanel;
        private InputWUD AArc;
        private InputWUD ACount;
        private Label ADescriptionL;
        private TextBox ADescription;
        private InputWUD ARadiusBig;
        private InputWUD AMargin;
        private InputWUD ARadiusSmall;

        /// <summary>
        /// Shared default settings object; Load reads its properties and FormClosing overwrites
        /// them, so the dialog and later instances see the same values.
        /// </summary>
        private SCAM.GC.Properties.Settings Setting = SCAM.GC.Properties.Settings.Default;
        /// <summary>
        /// Imported DXF outline and its size, kept from loading so later exports do not replace them.
        /// </summary>
        private PointF[][] DXFSourcePP;
        private SizeF DXFSourceSize;

        /// <summary>
        /// Shows only the input panel for the given shape; all panels share one location.
        /// </summary>
        public AddPartForm(MainForm.PartType Shape)
        {
            this.Shape = Shape;
            this.InitializeComponent();
            // If Shape matches no case, SS stays empty, no panel becomes visible and the title is
            // just "Add ".
            string SS = "";
            switch (Shape)
            {
                case MainForm.PartType.Ellipse: 
                    this.EPanel.Visible = true;
                    SS = "Ellipse";
                    break;
                case MainForm.PartType.Circle: 
                    this.CPanel.Visible = true;
                    SS = "Circle";
                    break;
                case MainForm.PartType.Rectangle: 
                    this.RPanel.Visible = true;
                    SS = "Rectangle";
                    break;
                case MainForm.PartType.Polygon:
                    this.PPanel.Visible = true;
                    SS = "Polygon";
                    break;
                case MainForm.PartType.Arc:
                    this.APanel.Visible = true;
                    SS = "Arc";
                    break;
                case MainForm.PartType.DXF:
                    this.DXFPanel.Visible = true;
                    SS = "DXF";
                    break;
            }
            // The title set here replaces the "Add Part" text assigned in InitializeComponent,
            // which has already run.
            this.Text = "Add " + SS;

            // Size inputs take a tint of the matching arrow pen so each field pairs with its
            // arrow; the polygon radius uses the width colour and the side length the height
            // colour.
            Color WC = MainForm.ShiftColor(MainForm.WidthPen.Color, 150);
            Color HC = MainForm.ShiftColor(MainForm.HeightPen.Color, 150);
            // A chained assignment runs right to left, so all four width-side inputs receive the
            // same WC colour.
            this.CDiameter.TextBackColor = this.PRadius.TextBackColor = this.EWidth.TextBackColor = this.RWidth.TextBackColor = WC;
            this.PSideLength.TextBackColor = this.EHeight.TextBackColor = this.RHeight.TextBackColor = HC;

        }

        /// <summary>
        /// Runs once, after the constructor and before the dialog is first shown. The minimums set
        /// here replace the designer's 0, and the DXF source outline is captured here, before any
        /// export can overwrite ShapePP.
        /// </summary>
        private void AddPartForm_Load(object sender, EventArgs e)
        {
            // Factor from stored millimetres to the displayed unit; FormClosing uses its inverse,
            // 10 or 1.
            float F;
            // Settings hold millimetres; with Unit 1 they are shown in centimetres, e.g. a stored
            // 250 appears as 25.
            if (Setting.Unit == 1)
            {
                F = 0.1F;
                this.CDiameter.Title = "Diameter (cm)";
                this.CMargin.Title = "Margin (cm)";
                this.RWidth.Title = "Length (cm)";
                this.RHeight.Title = "Width (cm)";
                this.RMargin.Title = "Margin (cm)";
                this.EWidth.Title = "Length (cm)";
                this.EHeight.Title = "Width (cm)";
                this.EMargin.Title = "Margin (cm)";
                this.PRadius.Title = "Radius (cm)";
                this.PSideLength.Title = "Side Length (cm)";
                this.DXFWidth.Title = "Length (cm)";
                this.DXFHeight.Title = "Width (cm)";
                this.DXFMargin.Title = "Margin (cm)";
                this.ARadiusBig.Title = "Radius (cm)";
                this.ARadiusSmall.Title = "Radius (cm)";
                this.AMargin.Title = "Margin (cm)";
            }
            else
            {
                F = 1F;
                this.CDiameter.Title = "Diameter (mm)";
                this.CMargin.Title = "Margin (mm)";
                this.RWidth.Title = "Length (mm)";
                this.RHeight.Title = "Width (mm)";
                this.RMargin.Title = "Margin (mm)";
                this.EWidth.Title = "Length (mm)";
                this.EHeight.Title = "Width (mm)";
                this.EMargin.Title = "Margin (mm)";
                this.PRadius.Title = "Radius (mm)";
                this.PSideLength.Title = "Side Length (mm)";
                this.DXFWidth.Title = "Length (mm)";
                this.DXFHeight.Title = "Width (mm)";
                this.DXFMargin.Title = "Margin (mm)";
                this.ARadiusBig.Title = "Radius (mm)";
                this.ARadiusSmall.Title = "Radius (mm)";
                this.AMargin.Title = "Margin (mm)";
            }
            this.CDiameter.Value = Setting.CDiameter * F;
            this.CDiameter.Minimum = Setting.MinPartSize * F;
            this.CMargin.Value = Setting.CMargin * F;
            this.CCount.Value = Setting.CCount;
            this.RWidth.Value = Setting.RWidth * F;
            this.RWidth.Minimum = Setting.MinPartSize * F;
            this.RHeight.Value = Setting.RHeight * F;
            this.RHeight.Minimum = Setting.MinPartSize * F;
            this.RMargin.Value = Setting.RMargin * F;
            this.RCount.Value = Setting.RCount;
            this.EWidth.Value = Setting.EWidth * F;
            this.EWidth.Minimum = Setting.MinPartSize * F;
            this.EHeight.Value = Setting.EHeight * F;
            this.EHeight.Minimum = Setting.MinPartSize * F;
            this.EMargin.Value = Setting.EMargin * F;
            this.ECount.Value = Setting.ECount;
            this.PRadius.Value = Setting.PRadius * F;
            // Half the minimum part size, because the polygon's size is twice its radius; a
            // minimum part size of 20 gives a minimum radius of 10.
            this.PRadius.Minimum = Setting.MinPartSize * 0.5F * F;
            this.PSideLength.Minimum = Setting.MinPartSize * F;
            // The side length is not stored; it is derived here from the loaded radius.
            this.PRadius_ValueChanged(this.PRadius.Value);
            this.PSideCount.Value = Setting.PSideCount;
            this.PCount.Value = Setting.PCount;
            // PMargin and the arc fields are loaded and saved without unit conversion.
            this.PMargin.Value = Setting.PMargin;
            // The imported part's size comes from ShapeSize, not from settings, and is not saved
            // on closing.
            this.DXFSourcePP = ShapePP;
            this.DXFSourceSize = ShapeSize;
            // The imported size goes through the same factor F as the stored values, so with Unit
            // 1 a ShapeSize width of 250 is shown as 25.
            this.DXFWidth.Value = ShapeSize.Width * F;
            this.DXFWidth.Minimum = Setting.MinPartSize * F;
            this.DXFHeight.Value = ShapeSize.Height * F;
            this.DXFHeight.Minimum = Setting.MinPartSize * F;
            this.DXFMargin.Value = Setting.DXFMargin * F;
            this.DXFCount.Value = Setting.DXFCount;
            // The checkbox state is loaded and saved here only; SetShapes does not read it.
            this.DXFScale.Checked = Setting.DXFScale;
            this.ARadiusBig.Value = Setting.ARadiusBig;
            this.ARadiusSmall.Value = Setting.ARadiusSmall;
            this.AArc.Value = Setting.AArc;
            this.ACount.Value = Setting.ACount;
        }

        /// <summary>
        /// Saves every panel's fields, not only the visible one, so unused panels write back the
        /// values Load gave them.
        /// </summary>
        private void AddShapeForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Converts displayed centimetres back to millimetres. This runs on every close, Cancel
            // included, so entered values are remembered either way.
            float F = (Setting.Unit == 1) ? 10 : 1;
            Setting.CDiameter = this.CDiameter.Value * F;
            Setting.CMargin = this.CMargin.Value * F;
            // Convert.ToInt32 on a float rounds to the nearest whole number instead of truncating;
            // count inputs have precision 0, so the value is already whole.
            Setting.CCount = System.Convert.ToInt32(this.CCount.Value);
            Setting.RWidth = this.RWidth.Value * F;
            Setting.RHeight = this.RHeight.Value * F;
            Setting.RMargin = this.RMargin.Value * F;
            Setting.RCount = System.Convert.ToInt32(this.RCount.Value);
            Setting.EWidth = this.EWidth.Value * F;
            Setting.EHeight = this.EHeight.Value * F;
            Setting.EMargin = this.EMargin.Value * F;
            Setting.ECount = System.Convert.ToInt32(this.ECount.Value);
            Setting.PSideCount = System.Convert.ToInt32(this.PSideCount.Value);
            Setting.PRadius = this.PRadius.Value * F;
            Setting.PMargin = this.PMargin.Value;
            Setting.PCount = System.Convert.ToInt32(this.PCount.Value);
            Setting.DXFCount = System.Convert.ToInt32(this.DXFCount.Value);
            Setting.DXFMargin = this.DXFMargin.Value * F;
            Setting.DXFScale = this.DXFScale.Checked;
            Setting.ARadiusBig = this.ARadiusBig.Value;
            Setting.ARadiusSmall = this.ARadiusSmall.Value;
            Setting.AArc = this.AArc.Value;
            Setting.ACount = System.Convert.ToInt32(this.ACount.Value);
        }

        /// <summary>
        /// The border is drawn in untransformed pixel coordinates and must come before SetShapes,
        /// because SetShapes translates and scales the same Graphics.
        /// </summary>
        private void Preview_Paint(object sender, PaintEventArgs e)
        {
            // Width and height are reduced by 1 so the right and bottom border lines fall inside
            // the client area.
            e.Graphics.DrawRectangle(MainForm.BorderPen, 0, 0, this.Preview.ClientSize.Width - 1, this.Preview.ClientSize.Height - 1);
            SetShapes(e.Graphics);
        }

        private void Add_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Setting DialogResult closes the modal dialog; FormClosing then still saves all field
        /// values to settings.
        /// </summary>
        private void Cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// A dimension arrow in the preview; its pen width is overwritten on every paint.
        /// </summary>
        struct Arrow
        {
            /// <summary>
            /// End points are in part (world) coordinates, centred on the origin, and are mapped to
            /// pixels by the transform set in SetShapes.
            /// </summary>
            public PointF P1;
            public PointF P2;
            /// <summary>
            /// Reference to one of MainForm's shared pens, so the width set on it during painting
            /// changes that shared pen object.
            /// </summary>
            public Pen P;
            public Arrow(PointF P1, PointF P2, Pen P)
            {
                this.P1 = P1;
                this.P2 = P2;
                this.P = P;
            }
        }

        /// <summary>
        /// Any size change repaints the preview.
        /// </summary>
        private void General_ValueChanged(float Value)
        {
            // The value argument is ignored; Invalidate only queues a repaint, whose Preview_Paint
            // handler rebuilds the part through SetShapes.
            this.Preview.Invalidate();
        }

        /// <summary>
        /// Flattens the path into polylines scaled to a unit box and appends one array per figure
        /// to SP. Flatten changes the path in place, so callers pass a clone. A path with fewer
        /// than two points adds nothing.
        /// </summary>
        private void GetPoints(GraphicsPath GP, SizeF Size, List<PointF[]> SP, bool Closed)
        {
            if (GP.PointCount < 2) return;
            // Divides x by Size.Width and y by Size.Height, so a 200 x 100 part centred on the
            // origin maps into -0.5..0.5 on both axes. A zero width or height gives infinite
            // coordinates.
            Matrix M = new Matrix(1 / Size.Width, 0F, 0F, 1 / Size.Height, 0F, 0F);
            // The flatness tolerance is applied in the scaled units, so it is a fraction of the
            // part size rather than a length.
            GP.Flatten(M, 5E-5F);
            // CPA collects finished figures; CP holds the points of the figure being read.
            List<PointF[]> CPA = new List<PointF[]>();
            List<PointF> CP = new List<PointF>();
            // PathPoints and PathTypes are parallel arrays of equal length, so index B pairs each
            // point with its type byte.
            PointF[] PA = GP.PathPoints;
            byte[] BA = GP.PathTypes;
            // After flattening only start, line and line-with-close points are expected; any other
            // type byte is skipped.
            for (int B = 0; B < BA.Length; B++)
            {
                switch (BA[B])
                {
                    // A plain line point extends the current figure.
                    case (byte)PathPointType.Line:
                        CP.Add(PA[B]);
                        break;
                    // A start point begins a new figure; clearing CP drops the points of a
                    // preceding figure that never closed, so only the last open figure reaches the
                    // check after the loop.
                    case (byte)PathPointType.Start:
                        CP.Clear();
                        CP.Add(PA[B]);
                        break;
                    case (byte)PathPointType.Line + (byte)PathPointType.CloseSubpath:
                        CP.Add(PA[B]);
                        // With Closed, the first point is repeated at the end: a flattened square
                        // of 4 corners becomes 5 points that end where they began.
                        if (Closed) CP.Add(CP[0]);
                        CPA.Add(CP.ToArray());
                        CP.Clear();
                        break;
                }
            }
            // A last figure that never closes, such as the arc outline built from lines and arcs,
            // is still kept.
            if (CP.Count > 0) CPA.Add(CP.ToArray());
            // Appends rather than replaces, so repeated calls on one list gather one array per
            // segment in call order.
            SP.AddRange(CPA.ToArray());
        }

        /// <summary>
        /// Builds the current part in world units centred on the origin. With a Graphics it paints
        /// the preview; with null it stores the part in the static Shape fields instead and draws
        /// nothing.
        /// </summary>
        private void SetShapes(Graphics G)
        {
            // Working values: _PC count, _SD description, _W and _H part size, _M margin, _S
            // normalising size, _GP the full outline, _SGP a scratch path for one cut segment,
            // _ALA the dimension arrows and _R the arc centre marker.
            int             _PC = 1;
            string          _SD = null;
            float           _W = 0.0f, _H = 0.0f, _M = 0.0f;
            double          _A;
            float           _K;
            float           _U, _V, _B, _1, _L;
            RectangleF      _R = RectangleF.Empty;
            SizeF           _S = SizeF.Empty;
            List<PointF[]>  _SP = new List<PointF[]>();
            GraphicsPath    _GP = new GraphicsPath(FillMode.Alternate);
            // Holds one cut segment at a time; it is reset after each GetPoints call, so every
            // call yields exactly one segment array.
            GraphicsPath    _SGP = new GraphicsPath(FillMode.Alternate);
            List<Arrow>     _ALA = new List<Arrow>();
            List<String>    _STR = new List<String>();
            List<RectangleF>  _RF = new List<RectangleF>();

            // Every case builds _GP centred on the origin with +y up. For an unlisted kind, _GP
            // stays empty and _W and _H stay 0.
            switch (this.Shape)
            {
                case MainForm.PartType.DXF:
                    _W = this.DXFWidth.Value;
                    _H = this.DXFHeight.Value;
                    _M = this.DXFMargin.Value;
                    _S = new SizeF(_W, _H);
                    foreach (PointF[] a in DXFSourcePP)
                    {
                        // Each imported polyline becomes its own closed figure, so the outline is
                        // filled and outlined even if its last point does not repeat the first.
                        _GP.AddLines(a);
                        _GP.CloseFigure();
                    }
                    // Stretches the imported outline from its imported size to the entered length
                    // and width. ShapePP must be non-null and ShapeSize non-zero before the dialog
                    // is used for a DXF part; both are kept when the dialog loads.
                    _GP.Transform(new Matrix(_W / DXFSourceSize.Width, 0, 0, _H / DXFSourceSize.Height, 0, 0));
                    if (G == null)
                    {
                        // The imported outline is exported as open cut segments; ShapePP is then
                        // replaced by the normalised result at the end of this method.
                        GetPoints((GraphicsPath)_GP.Clone(), _S, _SP, false);
                        // Count and description are read only in export mode; the preview never
                        // needs them.
                        _PC = System.Convert.ToInt32(this.DXFCount.Value);
                        _SD = this.DXFDescription.Text;
                    }
                    break;
                case MainForm.PartType.Arc:
                    // For arcs, _W and _H are not read from inputs but derived below from the
                    // radii and the arc angle.
                    _M = this.AMargin.Value;

                    // _K is the big radius, _L the small radius and _1 the arc angle in degrees,
                    // limited to 1..360 by the arc input.
                    _K = this.ARadiusBig.Value;
                    _L = this.ARadiusSmall.Value;
                    _1 = this.AArc.Value;
                    // A full 360° becomes a disc, or a ring when the small radius is set; with
                    // FillMode.Alternate the inner circle is filled as a hole.
                    if (_1 == 360F)
                    {
                        // A full circle is centred on the origin, so its size is the big diameter
                        // on both axes and no vertical offset _B is needed.
                        _W = _H = 2F * _K;
                        _B = 0F;
                        if (_L == 0F)
                        {
                            _GP.AddEllipse(-_K, -_K, 2F * _K, 2F * _K);
                        }
                        else
                        {
                            _GP.AddEllipse(-_K, -_K, 2F * _K, 2F * _K);
                            _GP.AddEllipse(-_L, -_L, 2F * _L, 2F * _L);
                        }
                    }
                    else
                    {
                        // Multiplies degrees by π/360, giving half the arc angle in radians: 100°
                        // gives 0.873 rad, sin 0.766, cos 0.643.
                        _A = _1 * 0.0087266462599716477;
                        _U = System.Convert.ToSingle(System.Math.Sin(_A));
                        _V = System.Convert.ToSingle(System.Math.Cos(_A));
                        // The arc is symmetric about the +y axis. Below 180° the width is the
                        // chord between the two ends; from 180° on the full diameter is crossed.
                        // Example: big radius 100 and arc 100° give a width of 153.2.
                        _W = (_1 >= 180) ? 2F * _K : 2F * _K * _U;
                        // Below 180° the lowest points are the inner ends, or the centre when the
                        // small radius is 0; from 180° on they are the outer arc's ends. Example:
                        // radii 100 and 50, arc 100°: height 100 - 50 * 0.643 = 67.9.
                        _H = (_1 >= 180) ? _K - _K * _V : _K - _L * _V;
                        // Puts the top of the big arc (centre + K) at +H/2, so the bounding box is
                        // centred on the origin; both branches give the same value. Example above:
                        // 33.9 - 100 = -66.1.
                        _B = (_1 >= 180) ? 0.5F * _H - _K : 0.5F * _H - _K;
                        // With no small radius the shape is a sector whose two straight edges meet
                        // at the arc centre (0, _B).
                        if (_L == 0F)
                        {
                            // With big radius 100, no small radius and arc 100°, the height is 100
                            // and _B is -50, so this edge runs from (0, -50) to (76.6, 14.3).
                            _GP.AddLine(0F, _B, _K * _U, _B + _K * _V);
                            // Start angle 90 - arc/2 with a sweep of arc centres the outer arc on
                            // +y, ending at (±K*sin, B + K*cos), where the two lines meet it.
                            _GP.AddArc(-_K, _B - _K, 2F * _K, 2F * _K, 90F - _1 / 2.0F, _1);
                            _GP.AddLine(-_K * _U, _B + _K * _V, 0, _B);
                        }
                        else
                        {
                            // With a small radius the shape is a ring sector, traced from the
                            // inner right end out to the outer arc, across it, and back in on the
                            // left.
                            _GP.AddLine(_L * _U, _B + _L * _V, _K * _U, _B + _K * _V);
                            _GP.AddArc(-_K, _B - _K, 2F * _K, 2F * _K, 90F - _1 / 2.0F, _1);
                            _GP.AddLine(-_K * _U, _B + _K * _V, -_L * _U, _B + _L * _V);
                            // The inner arc is swept backwards, from the left end to the right
                            // end, so the four pieces form one continuous boundary.
                            _GP.AddArc(-_L, _B - _L, 2F * _L, 2F * _L, 90F + _1 / 2.0F, -_1);
                        }
                    }
                    // π/720 turns degrees into a quarter of the arc in radians, so each radius
                    // arrow points halfway between the axis and one end.
                    _A = _1 * 0.0043633231299858238;
                    _U = System.Convert.ToSingle(System.Math.Sin(_A));
                    _V = System.Convert.ToSingle(System.Math.Cos(_A));
                    // For arc 100°, the quarter angle is 25°, so with big radius 100 this arrow
                    // runs from the centre to (42.3, _B + 90.6).
                    _ALA.Add(new Arrow(new PointF(0, _B), new PointF(_K * _U, _B + _K * _V), MainForm.Radius1Pen));
                    if (_L > 0F)
                    {
                        // The small-radius arrow uses the mirrored angle on the left so it does
                        // not overlap the big-radius arrow on the right.
                        _ALA.Add(new Arrow(new PointF(0, _B), new PointF(-_L * _U, _B + _L * _V), MainForm.Radius2Pen));
                    }
                    // _V is reused here as the half-size of the centre marker, 5% of the big
                    // radius.
                    _V = (float)0.05 * _K;
                    // The marker square is centred on the arc centre (0, _B); for a full circle _B
                    // is 0, so it sits at the origin.
                    _R = new RectangleF(-_V, _B - _V, 2*_V, 2*_V);
                   
                    // The recomputation of _W, _H and _B below yields the same values, so every
                    // cut segment shares this normalising size with the outline.
                    _S = new SizeF(_W, _H);

                    // In export mode the arc is rebuilt as separate cut segments in _SGP, while
                    // _GP keeps the closed outline built above.
                    if (G == null)
                    {
                        if (_1 == 360F)
                        {
                            _W = _H = 2F * _K;
                            _B = 0F;

                            // A full disc is cut as four quarter arcs starting at the +x axis, the
                            // same split the circle case uses.
                            _SGP.AddArc(-_K, -_K, 2 * _K, 2 * _K, 0, 90);
                            GetPoints((GraphicsPath)_SGP.Clone(), _S, _SP, false);
                            _SGP.Reset();
                            _SGP.AddArc(-_K, -_K, 2 * _K, 2 * _K, 90, 90);
                            GetPoints((GraphicsPath)_SGP.Clone(), _S, _SP, false);
                            _SGP.Reset();
                            _SGP.AddArc(-_K, -_K, 2 * _K, 2 * _K, 180, 90);
                            GetPoints((GraphicsPath)_SGP.Clone(), _S, _SP, false);
                            _SGP.Reset();
                            _SGP.AddArc(-_K, -_K, 2 * _K, 2 * _K, 270, 90);
                            GetPoints((GraphicsPath)_SGP.Clone(), _S, _SP, false);
                            _SGP.Reset();
                            if (_L != 0F)
                            {
                                // A ring also cuts its inner circle as four quarter arcs, giving
                                // eight segments in all.
                                _SGP.AddArc(-_L, -_L, 2F * _L, 2F * _L, 0, 90);
                                GetPoints((GraphicsPath)_SGP.Clone(), _S, _SP, false);
                                _SGP.Reset();
                                _SGP.AddArc(-_L, -_L, 2F * _L, 2F * _L, 90, 90);
                                GetPoints((GraphicsPath)_SGP.Clone(), _S, _SP, false);
                                _SGP.Reset();
                                _SGP.AddArc(-_L, -_L, 2F * _L, 2F * _L, 180, 90);
                                GetPoints((GraphicsPath)_SGP.Clone(), _S, _SP, false);
                                _SGP.Reset();
                                _SGP.AddArc(-_L, -_L, 2F * _L, 2F * _L, 270, 90);
                                GetPoints((GraphicsPath)_SGP.Clone(), _S, _SP, false);
                            }
                        }
                        else
                        {
                            _A = _1 * 0.0087266462599716477;
                             _U = System.Convert.ToSingle(System.Math.Sin(_A));
                             _V = System.Convert.ToSingle(System.Math.Cos(_A));
                            _W = (_1 >= 180) ? 2F * _K : 2F * _K * _U;
                            _H = (_1 >= 180) ? _K - _K * _V : _K - _L * _V;
                            _B = (_1 >= 180) ? 0.5F * _H - _K : 0.5F * _H - _K;
                            if (_L == 0F)
                            {
                                // A sector is cut as three segments in outline order: right edge,
                                // outer arc, left edge.
                                _SGP.AddLine(0F, _B, _K * _U, _B + _K * _V);
                                GetPoints((GraphicsPath)_SGP.Clone(), _S, _SP, false);
                                _SGP.Reset();
                                _SGP.AddArc(-_K, _B - _K, 2F * _K, 2F * _K, 90F - _1 / 2.0F, _1);
                                GetPoints((GraphicsPath)_SGP.Clone(), _S, _SP, false);
                                _SGP.Reset();
                                _SGP.AddLine(-_K * _U, _B + _K * _V, 0, _B);
                                GetPoints((GraphicsPath)_SGP.Clone(), _S, _SP, false);
                            }
                            else
                            {
                                // A ring sector is cut as four segments in outline order: right
                                // edge, outer arc, left edge and the backward inner arc.
                                _SGP.AddLine(_L * _U, _B + _L * _V, _K * _U, _B + _K * _V);
                                GetPoints((GraphicsPath)_SGP.Clone(), _S, _SP, false);
                                _SGP.Reset();
                                _SGP.AddArc(-_K, _B - _K, 2F * _K, 2F * _K, 90F - _1 / 2.0F, _1);
                                GetPoints((GraphicsPath)_SGP.Clone(), _S, _SP, false);
                                _SGP.Reset();
                                _SGP.AddLine(-_K * _U, _B + _K * _V, -_L * _U, _B + _L * _V);
                                GetPoints((GraphicsPath)_SGP.Clone(), _S, _SP, false);
                                _SGP.Reset();
                                _SGP.AddArc(-_L, _B - _L, 2F * _L, 2F * _L, 90F + _1 / 2.0F, -_1);
                                GetPoints((GraphicsPath)_SGP.Clone(), _S, _SP, false);
                            }
                        }
                        // Count and description come from the arc panel.
                        _PC = System.Convert.ToInt32(this.ACount.Value);
                        _SD = this.ADescription.Text;
                    }
                    break;
                case MainForm.PartType.Ellipse:
                    _W = this.EWidth.Value;
                    _H = this.EHeight.Value;
                    _M = this.EMargin.Value;
                    // _EE is the ellipse's bounding rectangle centred on the origin; it is reused
                    // for the outline.
                    RectangleF _EE = new RectangleF(-0.5F * _W, -0.5F * _H, _W, _H);
                    _GP.AddEllipse(_EE);
                    // The width arrow spans the full x extent along the x axis; the height arrow
                    // spans the full y extent along the y axis.
                    _ALA.Add(new Arrow(new PointF(-0.5F * _W, 0), new PointF(0.5F * _W, 0), MainForm.WidthPen));
                    _ALA.Add(new Arrow(new PointF(0, -0.5F * _H), new PointF(0, 0.5F * _H), MainForm.HeightPen));
                    
                    _S = new SizeF(_W, _H);
                    if (G == null)
                    {
                        _STR.Add("salam");
                        _RF.Add(_EE);
                        // The ellipse is cut as four quarter arcs from the +x axis, four segments
                        // in all.
                        _SGP.AddArc(-0.5F * _W, -0.5F * _H, _W, _H, 0, 90);
                        GetPoints((GraphicsPath)_SGP.Clone(), _S, _SP, false);
                        _SGP.Reset();
                        _SGP.AddArc(-0.5F * _W, -0.5F * _H, _W, _H, 90, 90);
                        GetPoints((GraphicsPath)_SGP.Clone(), _S, _SP, false);
                        _SGP.Reset();
                        _SGP.AddArc(-0.5F * _W, -0.5F * _H, _W, _H, 180, 90);
                        GetPoints((GraphicsPath)_SGP.Clone(), _S, _SP, false);
                        _SGP.Reset();
                        _SGP.AddArc(-0.5F * _W, -0.5F * _H, _W, _H, 270, 90);
                        GetPoints((GraphicsPath)_SGP.Clone(), _S, _SP, false);
                        _PC = System.Convert.ToInt32(this.ECount.Value);
                        _SD = this.EDiscription.Text;
                    }
                    break;
                case MainForm.PartType.Circle:
                    // A circle has one size input, used as both width and height, so the
                    // normalising box is square.
                    _W = _H = this.CDiameter.Value;
                    _M = this.CMargin.Value;
                    _GP.AddEllipse(-0.5F * _W, -0.5F * _H, _W, _H);
                    // Only one arrow, because a circle has a single dimension.
                    _ALA.Add(new Arrow(new PointF(-0.5F * _W, 0), new PointF(0.5F * _W, 0), MainForm.WidthPen));
                    _S = new SizeF(_W, _H);
                    if (G == null)
                    {
                        // Each quarter arc is a separate cut segment, so a circle yields four
                        // arrays.
                        _SGP.AddArc(-0.5F * _W, -0.5F * _H, _W, _H, 0, 90);
                        GetPoints((GraphicsPath)_SGP.Clone(), _S, _SP, false);
                        _SGP.Reset();
                        _SGP.AddArc(-0.5F * _W, -0.5F * _H, _W, _H, 90, 90);
                        GetPoints((GraphicsPath)_SGP.Clone(), _S, _SP, false);
                        _SGP.Reset();
                        _SGP.AddArc(-0.5F * _W, -0.5F * _H, _W, _H, 180, 90);
                        GetPoints((GraphicsPath)_SGP.Clone(), _S, _SP, false);
                        _SGP.Reset();
                        _SGP.AddArc(-0.5F * _W, -0.5F * _H, _W, _H, 270, 90);
                        GetPoints((GraphicsPath)_SGP.Clone(), _S, _SP, false);
                        _PC = System.Convert.ToInt32(this.CCount.Value);
                        _SD = this.CDiscription.Text;
                    }
                    break;
                case MainForm.PartType.Rectangle:
                    _W = this.RWidth.Value;
                    _H = this.RHeight.Value;
                    _M = this.RMargin.Value;
                    // The rectangle is centred on the origin like every other shape.
                    _GP.AddRectangle(new RectangleF(-0.5F * _W, -0.5F * _H, _W, _H));
                    // The width arrow sits a quarter of the height below the centre, and the
                    // height arrow a quarter of the width left of it, so the two do not cross at
                    // the middle.
                    _ALA.Add(new Arrow(new PointF(-0.5F * _W, -0.25F * _H), new PointF(0.5F * _W, -0.25F * _H), MainForm.WidthPen));
                    _ALA.Add(new Arrow(new PointF(-0.25F * _W, -0.5F * _H), new PointF(-0.25F * _W, 0.5F * _H), MainForm.HeightPen));
                    _S = new SizeF(_W, _H);

                    if (G == null)
                    {
                        // With a zero margin no edge segments are produced for a rectangle.
                        if (_M > 0)
                        {
                            // The edges are emitted left, top, right, bottom, each starting where
                            // the previous one ended, which runs clockwise with +y up.
                            _SGP.AddLine(-0.5F * _W, -0.5F * _H, -0.5F * _W, 0.5F * _H);
                            GetPoints((GraphicsPath)_SGP.Clone(), _S, _SP, false);
                            _SGP.Reset();
                            _SGP.AddLine(-0.5F * _W, 0.5F * _H, 0.5F * _W, 0.5F * _H);
                            GetPoints((GraphicsPath)_SGP.Clone(), _S, _SP, false);
                            _SGP.Reset();
                            _SGP.AddLine(0.5F * _W, 0.5F * _H, 0.5F * _W, -0.5F * _H);
                            GetPoints((GraphicsPath)_SGP.Clone(), _S, _SP, false);
                            _SGP.Reset();
                            _SGP.AddLine(0.5F * _W, -0.5F * _H, -0.5F * _W, -0.5F * _H);
                            GetPoints((GraphicsPath)_SGP.Clone(), _S, _SP, false);
                        }
                        // The count and description are set even when the margin is 0 and no edge
                        // segments were added.
                        _PC = System.Convert.ToInt32(this.RCount.Value);
                        _SD = this.RDiscription.Text;
                    }
                    break;
                case MainForm.PartType.Polygon:
                    // The control limits the side count to 3..8; at least 3 keeps P[I1 + 1] inside
                    // the array.
                    PointF[] P = new PointF[System.Convert.ToInt32(this.PSideCount.Value)];
                    // Bounds start at the opposite extremes so the first vertex sets all four.
                    float MaxX = float.MinValue, MinX = float.MaxValue, MaxY = float.MinValue, MinY = float.MaxValue;
                    for (int I = 0; I < P.Length; I++)
                    {
                        _A = ((2 * Math.PI * I) / P.Length);
                        _U = System.Convert.ToSingle(this.PRadius.Value * Math.Cos(_A));
                        _V = System.Convert.ToSingle(this.PRadius.Value * Math.Sin(_A));
                        P[I] = new PointF(_U, _V);
                        if (_U > MaxX) MaxX = _U;
                        if (_U < MinX) MinX = _U;
                        if (_V > MaxY) MaxY = _V;
                        if (_V < MinY) MinY = _V;
                    }
                    // Offset that moves the bounding box centre to the origin. Even side counts
                    // need none; a pentagon of radius 100 spans x -80.9..100, so it shifts by
                    // -9.55.
                    SizeF S = new SizeF(-0.5F * (MaxX + MinX), -0.5F * (MaxY + MinY));
                    // For a hexagon of radius 100 this gives a width of 200 and a height of 173.2.
                    _W = MaxX - MinX;
                    _H = MaxY - MinY;
                    _S = new SizeF(_W, _H);
                    // Applies the centring offset S to every vertex, so the polygon's bounding box
                    // is centred on the origin.
                    for (int I = 0; I < P.Length; I++)
                    {
                        P[I] = PointF.Add(P[I], S);
                    }
                    _GP.AddPolygon(P);
                    // The polygon margin is used as entered.
                    _M = this.PMargin.Value;
                    // I1 is n / 2 rounded down: a hexagon uses vertices 3 and 4, the edge from
                    // (-100, 0) to (-50, -86.6) at radius 100; a pentagon uses vertices 2 and 3.
                    int I1 = P.Length >> 1;
                    PointF PC = P[I1];
                    PointF PCP = P[I1 + 1];
                    // Moves the side-length arrow toward the origin by 5% of the two vertices'
                    // sum, so it sits just inside that edge.
                    SizeF LS = new SizeF(0.05F * (PC.X + PCP.X), 0.05F * (PC.Y + PCP.Y));
                    _ALA.Add(new Arrow(PointF.Subtract(PC, LS), PointF.Subtract(PCP, LS), MainForm.HeightPen));
                    // This arrow runs from the shifted circle centre to the first vertex, showing
                    // the radius.
                    _ALA.Add(new Arrow(new PointF(S.Width, S.Height), P[0], MainForm.WidthPen));
                    if (G == null)
                    {
                        // Starting from the last vertex makes the closing edge the first segment,
                        // giving exactly one segment per side.
                        PointF P1 = P[P.Length - 1];
                        // Each pass adds one edge to the scratch path, exports it and moves on to
                        // the next vertex.
                        for (int I = 0; I < P.Length; I++)
                        {
                            PointF P2 = P[I];
                            _SGP.AddLine(P1, P2);
                            GetPoints((GraphicsPath)_SGP.Clone(), _S, _SP, false);
                            _SGP.Reset();
                            P1 = P2;
                        }
                        // Count and description come from the polygon panel.
                        _PC = System.Convert.ToInt32(this.PCount.Value);
                        _SD = this.PDescription.Text;
                    }
                    break;
            }
            // Export mode: the outline and segments go to the static fields, normalised by the
            // part size, and the method returns before drawing.
            if (G == null)
            {
                // The outline is exported closed, each figure ending on its first point, unlike
                // the open cut segments.
                List<PointF[]> _PP = new List<PointF[]>();
                // The outline is normalised by the part size; for a DXF part this is the entered
                // size, not the imported one.
                GetPoints((GraphicsPath)_GP.Clone(), new SizeF(_W, _H), _PP, true);
                ShapePP = _PP.ToArray();
                // Segments are listed in the order they were added in the shape's branch.
                ShapeSPP = _SP.ToArray();
                // Size, count, margin and description are stored in display units as entered, not
                // normalised.
                ShapeSize = new SizeF(_W, _H);
                ShapeCount = _PC;
                ShapeMargin = _M;
                ShapeDescription = _SD;
                return;
            }
            if (_GP != null)
            {
                // Drawing area inset by Space pixels on every side, with the origin moved to its
                // centre.
                int W = Preview.ClientSize.Width - 2 * Space;
                // With the designer's 360 x 303 preview, the drawing area is 344 x 287 pixels.
                int H = Preview.ClientSize.Height - 2 * Space;
                // Moves the origin to the centre of the inset area, which is where the part is
                // centred.
                G.TranslateTransform(Space + 0.5F * W, Space + 0.5F * H);
                // The glass rectangle includes the margin on each side of the part.
                float WW = _W + 2 * _M;
                // Height of the glass rectangle; a 100-high part with margin 5 gives 110.
                float HH = _H + 2 * _M;
                // Cross-multiplying compares aspect ratios and picks the tighter axis. Example:
                // area 344 x 287 and part 200 x 100: 200 * 287 > 100 * 344, so scale = 344 / 200 =
                // 1.72.
                float Scale = (WW * H > HH * W) ? W / WW : H / HH;
                // The negative y scale makes +y point up, as the geometry above assumes.
                G.ScaleTransform(Scale, -Scale);

                // The glass rectangle is filled and outlined first, so the part is drawn on top of
                // it.
                G.FillRectangle(MainForm.GlassBrush, -0.5F * WW, -0.5F * HH, WW, HH);
                G.DrawRectangle(MainForm.CutLinePen, -0.5F * WW, -0.5F * HH, WW, HH);

                // Smoothing is switched on only after the glass rectangle, so the part, marker and
                // arrows are antialiased.
                G.SmoothingMode = SmoothingMode.HighQuality;
                // The part is filled, then outlined with the cut line pen; FillMode.Alternate
                // leaves the inner ring circle unfilled.
                G.FillPath(MainForm.PartBrush, _GP);
                G.DrawPath(MainForm.CutLinePen, _GP);
                // _R is only set for arcs and marks the centre.
                if (_R != RectangleF.Empty) G.DrawEllipse(Pens.Black, _R);
                // A pen width of 2/Scale in world units is 2 pixels on screen at any zoom.
                Scale = 2 / Scale;
                // Arrows are drawn last, above the part. The width set on each shared pen stays on
                // it after painting.
                foreach (Arrow A in _ALA)
                {
                    A.P.Width = Scale;
                    G.DrawLine(A.P, A.P1, A.P2);
                }
            }
        }

        /// <summary>
        /// Handles changes to the polygon radius and is also called directly from Load and
        /// PSideCount_ValueChanged with the current radius.
        /// </summary>
        private void PRadius_ValueChanged(float Value)
        {
            // The side of a regular n-gon with circumradius R is 2R * sin(π/n): R 100 gives 100
            // with 6 sides and 141.42 with 4.
            this.PSideLength.Value = System.Convert.ToSingle(2F * Value * Math.Sin(System.Math.PI / this.PSideCount.Value));
            // The argument is ignored; this call only repaints the preview.
            this.General_ValueChanged(0);
        }

        /// <summary>
        /// Handles changes to the side length typed by the user and keeps the radius matched to it.
        /// </summary>
        private void PSide_ValueChanged(float Value)
        {
            // Inverse of the side-length formula: the radius is side / (2 * sin(π/n)).
            this.PRadius.Value = System.Convert.ToSingle(Value / (2 * Math.Sin(System.Math.PI / this.PSideCount.Value)));
            this.General_ValueChanged(0);
        }
        /// <summary>
        /// Any side count change also repaints, because PRadius_ValueChanged ends with a preview
        /// invalidation.
        /// </summary>
        private void PSideCount_ValueChanged(float Value)
        {
            // The side length depends on the side count, so it is recomputed from the unchanged
            // radius.
            this.PRadius_ValueChanged(this.PRadius.Value);
        }

        /// <summary>
        /// Wired to each panel's description box; key presses other than Enter pass through
        /// unchanged.
        /// </summary>
        private void Discription_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter in a description box moves focus to Add; the release of the same key then
            // reaches Add_KeyUp, which adds the part.
            if (e.KeyChar == (char)13)
            {
                this.Add.Focus();
            }
        }

        /// <summary>
        /// Only a mouse click closes the dialog with OK; Enter on the button is handled separately
        /// in Add_KeyUp.
        /// </summary>
        private void Add_MouseClick(object sender, MouseEventArgs e)
        {
            // A mouse click stores the part and closes with OK; the results stay in the static
            // Shape fields after the dialog closes.
            SetShapes(null);
            // Setting DialogResult closes the modal dialog; FormClosing then saves all field
            // values to settings.
            DialogResult = DialogResult.OK;
        }

        private void Add_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter adds the part to the main window directly and keeps the dialog open for the
            // next part.
            if (e.KeyCode == Keys.Return)
            {
                // SetShapes runs first so the static fields hold this part when AddShape is
                // called.
                SetShapes(null);
                MainForm.Static.AddShape(this.Shape);
                // Searches two levels, the form's controls and their children, which is where each
                // panel's inputs sit.
                foreach (Control C in this.Controls)
                {
                    foreach (Control _C in C.Controls)
                    {
                        // Children of hidden panels report Visible as false, so only the shown
                        // panel's input tagged "F" gets focus.
                        if (_C.Visible && _C.Visible && _C.Tag != null && _C.Tag.ToString() == "F")
                        {
                            _C.Focus();
                            // Break only ends the inner loop; the outer loop goes on through the
                            // remaining controls, but hidden panels' inputs fail the Visible test.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Disposes the component container when one exists, then lets the base Form release its
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out every control. All six panels share location (377, 9) and size 238
        /// x 263 and start hidden; the constructor shows one. Size, margin and angle inputs repaint
        /// the preview on change, while the polygon radius, side length and side count inputs
        /// recompute each other.
        /// </summary>
        private void InitializeComponent()
        {
            this.CDiameter = new InputWUD();
            this.CPanel = new Panel();
            this.CCount = new InputWUD();
            this.CDiscriptionL = new Label();
            this.CDiscription = new TextBox();
            this.CMargin = new InputWUD();
            this.Add = new Button();
            this.Cancel = new Button();
            this.EPanel = new Panel();
            this.ECount = new InputWUD();
            this.EDiscriptionL = new Label();
            this.EDiscription = new TextBox();
            this.EWidth = new InputWUD();
            this.EMargin = new InputWUD();
            this.EHeight = new InputWUD();
            this.RPanel = new Panel();
            this.RCount = new InputWUD();
            this.RDiscriptionL = new Label();
            this.RDiscription = new TextBox();
            this.RWidth = new InputWUD();
            this.RMargin = new InputWUD();
            this.RHeight = new InputWUD();
            this.PPanel = new Panel();
            this.PCount = new InputWUD();
            this.PSideCount = new InputWUD();
            this.PDescriptionL = new Label();
            this.PDescription = new TextBox();
            this.PRadius = new InputWUD();
            this.PMargin = new InputWUD();
            this.PSideLength = new InputWUD();
            this.DXFPanel = new Panel();
            this.DXFScale = new CheckBox();
            this.DXFCount = new InputWUD();
            this.label1 = new Label();
            this.DXFDescription = new TextBox();
            this.DXFWidth = new InputWUD();
            this.DXFMargin = new InputWUD();
            this.DXFHeight = new InputWUD();
            this.APanel = new Panel();
            this.AArc = new InputWUD();
            this.ACount = new InputWUD();
            this.ADescriptionL = new Label();
            this.ADescription = new TextBox();
            this.ARadiusBig = new InputWUD();
            this.AMargin = new InputWUD();
            this.ARadiusSmall = new InputWUD();
            this.Preview = new PictureBox();
            this.CPanel.SuspendLayout();
            this.EPanel.SuspendLayout();
            this.RPanel.SuspendLayout();
            this.PPanel.SuspendLayout();
            this.DXFPanel.SuspendLayout();
            this.APanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Preview)).BeginInit();
            this.SuspendLayout();
            // 
            // CDiameter
            // 
            this.CDiameter.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.CDiameter.Direct = true;
            this.CDiameter.GoNextControlByEnter = true;
            this.CDiameter.Location = new Point(0, 0);
            this.CDiameter.Margin = new Padding(0, 0, 0, 8);
            this.CDiameter.Maximum = 6000F;
            this.CDiameter.Minimum = 0F;
            this.CDiameter.Name = "CDiameter";
            this.CDiameter.Nullable = false;
            this.CDiameter.Precision = 1;
            this.CDiameter.RaiseEventEverytime = true;
            this.CDiameter.Size = new Size(238, 25);
            this.CDiameter.Step = 1F;
            this.CDiameter.TabIndex = 11;
            this.CDiameter.Tag = "F";
            this.CDiameter.TextBackColor = SystemColors.Window;
            this.CDiameter.TextWidth = 110;
            this.CDiameter.Title = "Diameter (mm)";
            this.CDiameter.UDEnabled = true;
            this.CDiameter.Value = 100F;
            this.CDiameter.ValueChanged += new InputWUD.ValueChangedEvent(this.General_ValueChanged);
            // 
            // CPanel
            // 
            this.CPanel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.CPanel.Controls.Add(this.CCount);
            this.CPanel.Controls.Add(this.CDiscriptionL);
            this.CPanel.Controls.Add(this.CDiscription);
            this.CPanel.Controls.Add(this.CMargin);
            this.CPanel.Controls.Add(this.CDiameter);
            this.CPanel.Location = new Point(377, 9);
            this.CPanel.Margin = new Padding(0, 0, 0, 8);
            this.CPanel.Name = "CPanel";
            this.CPanel.Size = new Size(238, 263);
            this.CPanel.TabIndex = 10;
            this.CPanel.Tag = "";
            this.CPanel.Visible = false;
            // 
            // CCount
            // 
            this.CCount.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.CCount.Direct = true;
            this.CCount.GoNextControlByEnter = true;
            this.CCount.Location = new Point(0, 33);
            this.CCount.Margin = new Padding(0, 0, 0, 8);
            this.CCount.Maximum = 10000F;
            this.CCount.Minimum = 1F;
            this.CCount.Name = "CCount";
            this.CCount.Nullable = false;
            this.CCount.Precision = 0;
            this.CCount.RaiseEventEverytime = true;
            this.CCount.Size = new Size(238, 25);
            this.CCount.Step = 1F;
            this.CCount.TabIndex = 12;
            this.CCount.Tag = "";
            this.CCount.TextBackColor = SystemColors.Window;
            this.CCount.TextWidth = 110;
            this.CCount.Title = "Count";
            this.CCount.UDEnabled = true;
            this.CCount.Value = 1F;
            // 
            // CDiscriptionL
            // 
            this.CDiscriptionL.AutoSize = true;
            this.CDiscriptionL.Location = new Point(0, 102);
            this.CDiscriptionL.Margin = new Padding(0, 0, 0, 4);
            this.CDiscriptionL.Name = "CDiscriptionL";
            this.CDiscriptionL.Size = new Size(78, 19);
            this.CDiscriptionL.TabIndex = 1000;
            this.CDiscriptionL.Tag = "";
            this.CDiscriptionL.Text = "Description";
            // 
            // CDiscription
            // 
            this.CDiscription.Location = new Point(88, 99);
            this.CDiscription.Margin = new Padding(0, 0, 0, 4);
            this.CDiscription.Name = "CDiscription";
            this.CDiscription.Size = new Size(150, 25);
            this.CDiscription.TabIndex = 15;
            this.CDiscription.Tag = "";
            this.CDiscription.KeyPress += new KeyPressEventHandler(this.Discription_KeyPress);
            // 
            // CMargin
            // 
            this.CMargin.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.CMargin.Direct = true;
            this.CMargin.GoNextControlByEnter = true;
            this.CMargin.Location = new Point(0, 66);
            this.CMargin.Margin = new Padding(0, 0, 0, 8);
            this.CMargin.Maximum = 100F;
            this.CMargin.Minimum = 0F;
            this.CMargin.Name = "CMargin";
            this.CMargin.Nullable = false;
            this.CMargin.Precision = 1;
            this.CMargin.RaiseEventEverytime = true;
            this.CMargin.Size = new Size(238, 25);
            this.CMargin.Step = 1F;
            this.CMargin.TabIndex = 13;
            this.CMargin.Tag = "";
            this.CMargin.TextBackColor = SystemColors.Window;
            this.CMargin.TextWidth = 110;
            this.CMargin.Title = "Margin (mm)";
            this.CMargin.UDEnabled = true;
            this.CMargin.Value = 0F;
            this.CMargin.ValueChanged += new InputWUD.ValueChangedEvent(this.General_ValueChanged);
            // 
            // Add
            // 
            this.Add.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.Add.Location = new Point(415, 280);
            this.Add.Margin = new Padding(0, 0, 8, 0);
            this.Add.Name = "Add";
            this.Add.Size = new Size(96, 32);
            this.Add.TabIndex = 100;
            this.Add.Tag = "";
            this.Add.Text = "Add";
            this.Add.UseVisualStyleBackColor = true;
            this.Add.KeyUp += new KeyEventHandler(this.Add_KeyUp);
            this.Add.MouseClick += new MouseEventHandler(this.Add_MouseClick);
            // 
            // Cancel
            // 
            this.Cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.Cancel.DialogResult = DialogResult.Cancel;
            this.Cancel.Location = new Point(519, 280);
            this.Cancel.Margin = new Padding(0);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new Size(96, 32);
            this.Cancel.TabIndex = 110;
            this.Cancel.Text = "Cancel";
            this.Cancel.UseVisualStyleBackColor = true;
            this.Cancel.Click += new EventHandler(this.Cancel_Click);
            // 
            // EPanel
            // 
            this.EPanel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.EPanel.Controls.Add(this.ECount);
            this.EPanel.Controls.Add(this.EDiscriptionL);
            this.EPanel.Controls.Add(this.EDiscription);
            this.EPanel.Controls.Add(this.EWidth);
            this.EPanel.Controls.Add(this.EMargin);
            this.EPanel.Controls.Add(this.EHeight);
            this.EPanel.Location = new Point(377, 9);
            this.EPanel.Margin = new Padding(0, 0, 0, 8);
            this.EPanel.Name = "EPanel";
            this.EPanel.Size = new Size(238, 263);
            this.EPanel.TabIndex = 20;
            this.EPanel.Tag = "";
            this.EPanel.Visible = false;
            // 
            // ECount
            // 
            this.ECount.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ECount.Direct = true;
            this.ECount.GoNextControlByEnter = true;
            this.ECount.Location = new Point(0, 66);
            this.ECount.Margin = new Padding(0, 0, 0, 8);
            this.ECount.Maximum = 10000F;
            this.ECount.Minimum = 1F;
            this.ECount.Name = "ECount";
            this.ECount.Nullable = false;
            this.ECount.Precision = 0;
            this.ECount.RaiseEventEverytime = true;
            this.ECount.Size = new Size(238, 25);
            this.ECount.Step = 1F;
            this.ECount.TabIndex = 23;
            this.ECount.Tag = "";
            this.ECount.TextBackColor = SystemColors.Window;
            this.ECount.TextWidth = 110;
            this.ECount.Title = "Count";
            this.ECount.UDEnabled = true;
            this.ECount.Value = 1F;
            // 
            // EDiscriptionL
            // 
            this.EDiscriptionL.AutoSize = true;
            this.EDiscriptionL.Location = new Point(0, 135);
            this.EDiscriptionL.Margin = new Padding(0, 0, 0, 4);
            this.EDiscriptionL.Name = "EDiscriptionL";
            this.EDiscriptionL.Size = new Size(78, 19);
            this.EDiscriptionL.TabIndex = 1000;
            this.EDiscriptionL.Tag = "";
            this.EDiscriptionL.Text = "Description";
            // 
            // EDiscription
            // 
            this.EDiscription.Location = new Point(88, 132);
            this.EDiscription.Margin = new Padding(0, 0, 0, 4);
            this.EDiscription.Name = "EDiscription";
            this.EDiscription.Size = new Size(150, 25);
            this.EDiscription.TabIndex = 26;
            this.EDiscription.Tag = "";
            this.EDiscription.KeyPress += new KeyPressEventHandler(this.Discription_KeyPress);
            // 
            // EWidth
            // 
            this.EWidth.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.EWidth.Direct = true;
            this.EWidth.GoNextControlByEnter = true;
            this.EWidth.Location = new Point(0, 0);
            this.EWidth.Margin = new Padding(0, 0, 0, 8);
            this.EWidth.Maximum = 6000F;
            this.EWidth.Minimum = 0F;
            this.EWidth.Name = "EWidth";
            this.EWidth.Nullable = false;
            this.EWidth.Precision = 1;
            this.EWidth.RaiseEventEverytime = true;
            this.EWidth.Size = new Size(238, 25);
            this.EWidth.Step = 1F;
            this.EWidth.TabIndex = 21;
            this.EWidth.Tag = "F";
            this.EWidth.TextBackColor = SystemColors.Window;
            this.EWidth.TextWidth = 110;
            this.EWidth.Title = "Length (mm)";
            this.EWidth.UDEnabled = true;
            this.EWidth.Value = 100F;
            this.EWidth.ValueChanged += new InputWUD.ValueChangedEvent(this.General_ValueChanged);
            // 
            // EMargin
            // 
            this.EMargin.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.EMargin.Direct = true;
            this.EMargin.GoNextControlByEnter = true;
            this.EMargin.Location = new Point(0, 99);
            this.EMargin.Margin = new Padding(0, 0, 0, 8);
            this.EMargin.Maximum = 100F;
            this.EMargin.Minimum = 0F;
            this.EMargin.Name = "EMargin";
            this.EMargin.Nullable = false;
            this.EMargin.Precision = 1;
            this.EMargin.RaiseEventEverytime = true;
            this.EMargin.Size = new Size(238, 25);
            this.EMargin.Step = 1F;
            this.EMargin.TabIndex = 24;
            this.EMargin.Tag = "";
            this.EMargin.TextBackColor = SystemColors.Window;
            this.EMargin.TextWidth = 110;
            this.EMargin.Title = "Margin (mm)";
            this.EMargin.UDEnabled = true;
            this.EMargin.Value = 0F;
            this.EMargin.ValueChanged += new InputWUD.ValueChangedEvent(this.General_ValueChanged);
            // 
            // EHeight
            // 
            this.EHeight.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.EHeight.Direct = true;
            this.EHeight.GoNextControlByEnter = true;
            this.EHeight.Location = new Point(0, 33);
            this.EHeight.Margin = new Padding(0, 0, 0, 8);
            this.EHeight.Maximum = 6000F;
            this.EHeight.Minimum = 0F;
            this.EHeight.Name = "EHeight";
            this.EHeight.Nullable = false;
            this.EHeight.Precision = 1;
            this.EHeight.RaiseEventEverytime = true;
            this.EHeight.Size = new Size(238, 25);
            this.EHeight.Step = 1F;
            this.EHeight.TabIndex = 22;
            this.EHeight.Tag = "";
            this.EHeight.TextBackColor = SystemColors.Window;
            this.EHeight.TextWidth = 110;
            this.EHeight.Title = "Width (mm)";
            this.EHeight.UDEnabled = true;
            this.EHeight.Value = 100F;
            this.EHeight.ValueChanged += new InputWUD.ValueChangedEvent(this.General_ValueChanged);
            // 
            // RPanel
            // 
            this.RPanel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.RPanel.Controls.Add(this.RCount);
            this.RPanel.Controls.Add(this.RDiscriptionL);
            this.RPanel.Controls.Add(this.RDiscription);
            this.RPanel.Controls.Add(this.RWidth);
            this.RPanel.Controls.Add(this.RMargin);
            this.RPanel.Controls.Add(this.RHeight);
            this.RPanel.Location = new Point(377, 9);
            this.RPanel.Margin = new Padding(0, 0, 0, 8);
            this.RPanel.Name = "RPanel";
            this.RPanel.Size = new Size(238, 263);
            this.RPanel.TabIndex = 30;
            this.RPanel.Tag = "";
            this.RPanel.Visible = false;
            // 
            // RCount
            // 
            this.RCount.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.RCount.Direct = true;
            this.RCount.GoNextControlByEnter = true;
            this.RCount.Location = new Point(0, 66);
            this.RCount.Margin = new Padding(0, 0, 0, 8);
            this.RCount.Maximum = 10000F;
            this.RCount.Minimum = 1F;
            this.RCount.Name = "RCount";
            this.RCount.Nullable = false;
            this.RCount.Precision = 0;
            this.RCount.RaiseEventEverytime = true;
            this.RCount.Size = new Size(238, 25);
            this.RCount.Step = 1F;
            this.RCount.TabIndex = 33;
            this.RCount.Tag = "";
            this.RCount.TextBackColor = SystemColors.Window;
            this.RCount.TextWidth = 110;
            this.RCount.Title = "Count";
            this.RCount.UDEnabled = true;
            this.RCount.Value = 1F;
            // 
            // RDiscriptionL
            // 
            this.RDiscriptionL.AutoSize = true;
            this.RDiscriptionL.Location = new Point(0, 135);
            this.RDiscriptionL.Margin = new Padding(0, 0, 0, 4);
            this.RDiscriptionL.Name = "RDiscriptionL";
            this.RDiscriptionL.Size = new Size(78, 19);
            this.RDiscriptionL.TabIndex = 1000;
            this.RDiscriptionL.Tag = "";
            this.RDiscriptionL.Text = "Description";
            // 
            // RDiscription
            // 
            this.RDiscription.Location = new Point(88, 132);
            this.RDiscription.Margin = new Padding(0, 0, 0, 4);
            this.RDiscription.Name = "RDiscription";
            this.RDiscription.Size = new Size(150, 25);
            this.RDiscription.TabIndex = 36;
            this.RDiscription.Tag = "";
            this.RDiscription.KeyPress += new KeyPressEventHandler(this.Discription_KeyPress);
            // 
            // RWidth
            // 
            this.RWidth.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.RWidth.Direct = true;
            this.RWidth.GoNextControlByEnter = true;
            this.RWidth.Location = new Point(0, 0);
            this.RWidth.Margin = new Padding(0, 0, 0, 8);
            this.RWidth.Maximum = 6000F;
            this.RWidth.Minimum = 0F;
            this.RWidth.Name = "RWidth";
            this.RWidth.Nullable = false;
            this.RWidth.Precision = 1;
            this.RWidth.RaiseEventEverytime = true;
            this.RWidth.Size = new Size(238, 25);
            this.RWidth.Step = 1F;
            this.RWidth.TabIndex = 31;
            this.RWidth.Tag = "F";
            this.RWidth.TextBackColor = SystemColors.Window;
            this.RWidth.TextWidth = 110;
            this.RWidth.Title = "Length (mm)";
            this.RWidth.UDEnabled = true;
            this.RWidth.Value = 100F;
            this.RWidth.ValueChanged += new InputWUD.ValueChangedEvent(this.General_ValueChanged);
            // 
            // RMargin
            // 
            this.RMargin.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.RMargin.Direct = true;
            this.RMargin.GoNextControlByEnter = true;
            this.RMargin.Location = new Point(0, 99);
            this.RMargin.Margin = new Padding(0, 0, 0, 8);
            this.RMargin.Maximum = 100F;
            this.RMargin.Minimum = 0F;
            this.RMargin.Name = "RMargin";
            this.RMargin.Nullable = false;
            this.RMargin.Precision = 1;
            this.RMargin.RaiseEventEverytime = true;
            this.RMargin.Size = new Size(238, 25);
            this.RMargin.Step = 1F;
            this.RMargin.TabIndex = 34;
            this.RMargin.Tag = "";
            this.RMargin.TextBackColor = SystemColors.Window;
            this.RMargin.TextWidth = 110;
            this.RMargin.Title = "Margin (mm)";
            this.RMargin.UDEnabled = true;
            this.RMargin.Value = 0F;
            this.RMargin.ValueChanged += new InputWUD.ValueChangedEvent(this.General_ValueChanged);
            // 
            // RHeight
            // 
            this.RHeight.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.RHeight.Direct = true;
            this.RHeight.GoNextControlByEnter = true;
            this.RHeight.Location = new Point(0, 33);
            this.RHeight.Margin = new Padding(0, 0, 0, 8);
            this.RHeight.Maximum = 6000F;
            this.RHeight.Minimum = 0F;
            this.RHeight.Name = "RHeight";
            this.RHeight.Nullable = false;
            this.RHeight.Precision = 1;
            this.RHeight.RaiseEventEverytime = true;
            this.RHeight.Size = new Size(238, 25);
            this.RHeight.Step = 1F;
            this.RHeight.TabIndex = 32;
            this.RHeight.Tag = "";
            this.RHeight.TextBackColor = SystemColors.Window;
            this.RHeight.TextWidth = 110;
            this.RHeight.Title = "Width (mm)";
            this.RHeight.UDEnabled = true;
            this.RHeight.Value = 100F;
            this.RHeight.ValueChanged += new InputWUD.ValueChangedEvent(this.General_ValueChanged);
            // 
            // PPanel
            // 
            this.PPanel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.PPanel.Controls.Add(this.PCount);
            this.PPanel.Controls.Add(this.PSideCount);
            this.PPanel.Controls.Add(this.PDescriptionL);
            this.PPanel.Controls.Add(this.PDescription);
            this.PPanel.Controls.Add(this.PRadius);
            this.PPanel.Controls.Add(this.PMargin);
            this.PPanel.Controls.Add(this.PSideLength);
            this.PPanel.Location = new Point(377, 9);
            this.PPanel.Margin = new Padding(0, 0, 0, 8);
            this.PPanel.Name = "PPanel";
            this.PPanel.Size = new Size(238, 263);
            this.PPanel.TabIndex = 37;
            this.PPanel.Tag = "";
            this.PPanel.Visible = false;
            // 
            // PCount
            // 
            this.PCount.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.PCount.Direct = true;
            this.PCount.GoNextControlByEnter = true;
            this.PCount.Location = new Point(0, 99);
            this.PCount.Margin = new Padding(0, 0, 0, 8);
            this.PCount.Maximum = 10000F;
            this.PCount.Minimum = 1F;
            this.PCount.Name = "PCount";
            this.PCount.Nullable = false;
            this.PCount.Precision = 0;
            this.PCount.RaiseEventEverytime = true;
            this.PCount.Size = new Size(238, 25);
            this.PCount.Step = 1F;
            this.PCount.TabIndex = 37;
            this.PCount.Tag = "";
            this.PCount.TextBackColor = SystemColors.Window;
            this.PCount.TextWidth = 110;
            this.PCount.Title = "Count";
            this.PCount.UDEnabled = true;
            this.PCount.Value = 1F;
            // 
            // PSideCount
            // 
            this.PSideCount.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.PSideCount.Direct = true;
            this.PSideCount.GoNextControlByEnter = true;
            this.PSideCount.Location = new Point(0, 66);
            this.PSideCount.Margin = new Padding(0, 0, 0, 8);
            this.PSideCount.Maximum = 8F;
            this.PSideCount.Minimum = 3F;
            this.PSideCount.Name = "PSideCount";
            this.PSideCount.Nullable = false;
            this.PSideCount.Precision = 0;
            this.PSideCount.RaiseEventEverytime = true;
            this.PSideCount.Size = new Size(238, 25);
            this.PSideCount.Step = 1F;
            this.PSideCount.TabIndex = 33;
            this.PSideCount.Tag = "";
            this.PSideCount.TextBackColor = SystemColors.Window;
            this.PSideCount.TextWidth = 110;
            this.PSideCount.Title = "Side Count";
            this.PSideCount.UDEnabled = true;
            this.PSideCount.Value = 6F;
            this.PSideCount.ValueChanged += new InputWUD.ValueChangedEvent(this.PSideCount_ValueChanged);
            // 
            // PDescriptionL
            // 
            this.PDescriptionL.AutoSize = true;
            this.PDescriptionL.Location = new Point(0, 168);
            this.PDescriptionL.Margin = new Padding(0, 0, 0, 4);
            this.PDescriptionL.Name = "PDescriptionL";
            this.PDescriptionL.Size = new Size(78, 19);
            this.PDescriptionL.TabIndex = 1000;
            this.PDescriptionL.Tag = "";
            this.PDescriptionL.Text = "Description";
            // 
            // PDescription
            // 
            this.PDescription.Location = new Point(88, 165);
            this.PDescription.Margin = new Padding(0, 0, 0, 4);
            this.PDescription.Name = "PDescription";
            this.PDescription.Size = new Size(150, 25);
            this.PDescription.TabIndex = 36;
            this.PDescription.Tag = "";
            this.PDescription.KeyPress += new KeyPressEventHandler(this.Discription_KeyPress);
            // 
            // PRadius
            // 
            this.PRadius.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.PRadius.Direct = true;
            this.PRadius.GoNextControlByEnter = true;
            this.PRadius.Location = new Point(0, 0);
            this.PRadius.Margin = new Padding(0, 0, 0, 8);
            this.PRadius.Maximum = 6000F;
            this.PRadius.Minimum = 0F;
            this.PRadius.Name = "PRadius";
            this.PRadius.Nullable = false;
            this.PRadius.Precision = 2;
            this.PRadius.RaiseEventEverytime = true;
            this.PRadius.Size = new Size(238, 25);
            this.PRadius.Step = 1F;
            this.PRadius.TabIndex = 31;
            this.PRadius.Tag = "F";
            this.PRadius.TextBackColor = SystemColors.Window;
            this.PRadius.TextWidth = 110;
            this.PRadius.Title = "Radius (mm)";
            this.PRadius.UDEnabled = true;
            this.PRadius.Value = 100F;
            this.PRadius.ValueChanged += new InputWUD.ValueChangedEvent(this.PRadius_ValueChanged);
            // 
            // PMargin
            // 
            this.PMargin.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.PMargin.Direct = true;
            this.PMargin.GoNextControlByEnter = true;
            this.PMargin.Location = new Point(0, 132);
            this.PMargin.Margin = new Padding(0, 0, 0, 8);
            this.PMargin.Maximum = 100F;
            this.PMargin.Minimum = 0F;
            this.PMargin.Name = "PMargin";
            this.PMargin.Nullable = false;
            this.PMargin.Precision = 1;
            this.PMargin.RaiseEventEverytime = true;
            this.PMargin.Size = new Size(238, 25);
            this.PMargin.Step = 1F;
            this.PMargin.TabIndex = 34;
            this.PMargin.Tag = "";
            this.PMargin.TextBackColor = SystemColors.Window;
            this.PMargin.TextWidth = 110;
            this.PMargin.Title = "Margin (mm)";
            this.PMargin.UDEnabled = true;
            this.PMargin.Value = 0F;
            this.PMargin.ValueChanged += new InputWUD.ValueChangedEvent(this.General_ValueChanged);
            // 
            // PSideLength
            // 
            this.PSideLength.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.PSideLength.Direct = true;
            this.PSideLength.GoNextControlByEnter = true;
            this.PSideLength.Location = new Point(0, 33);
            this.PSideLength.Margin = new Padding(0, 0, 0, 8);
            this.PSideLength.Maximum = 6000F;
            this.PSideLength.Minimum = 0F;
            this.PSideLength.Name = "PSideLength";
            this.PSideLength.Nullable = false;
            this.PSideLength.Precision = 2;
            this.PSideLength.RaiseEventEverytime = true;
            this.PSideLength.Size = new Size(238, 25);
            this.PSideLength.Step = 1F;
            this.PSideLength.TabIndex = 32;
            this.PSideLength.Tag = "";
            this.PSideLength.TextBackColor = SystemColors.Window;
            this.PSideLength.TextWidth = 110;
            this.PSideLength.Title = "Side Length (mm)";
            this.PSideLength.UDEnabled = true;
            this.PSideLength.Value = 100F;
            this.PSideLength.ValueChanged += new InputWUD.ValueChangedEvent(this.PSide_ValueChanged);
            // 
            // DXFPanel
            // 
            this.DXFPanel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.DXFPanel.Controls.Add(this.DXFScale);
            this.DXFPanel.Controls.Add(this.DXFCount);
            this.DXFPanel.Controls.Add(this.label1);
            this.DXFPanel.Controls.Add(this.DXFDescription);
            this.DXFPanel.Controls.Add(this.DXFWidth);
            this.DXFPanel.Controls.Add(this.DXFMargin);
            this.DXFPanel.Controls.Add(this.DXFHeight);
            this.DXFPanel.Location = new Point(377, 9);
            this.DXFPanel.Margin = new Padding(0, 0, 0, 8);
            this.DXFPanel.Name = "DXFPanel";
            this.DXFPanel.Size = new Size(238, 263);
            this.DXFPanel.TabIndex = 37;
            this.DXFPanel.Tag = "";
            this.DXFPanel.Visible = false;
            // 
            // DXFScale
            // 
            this.DXFScale.Location = new Point(0, 132);
            this.DXFScale.Margin = new Padding(0, 0, 0, 8);
            this.DXFScale.Name = "DXFScale";
            this.DXFScale.RightToLeft = RightToLeft.Yes;
            this.DXFScale.Size = new Size(238, 25);
            this.DXFScale.TabIndex = 37;
            this.DXFScale.Tag = "";
            this.DXFScale.Text = "Scale Dimention";
            this.DXFScale.TextAlign = ContentAlignment.MiddleRight;
            this.DXFScale.UseVisualStyleBackColor = true;
            // 
            // DXFCount
            // 
            this.DXFCount.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.DXFCount.Direct = true;
            this.DXFCount.GoNextControlByEnter = true;
            this.DXFCount.Location = new Point(0, 66);
            this.DXFCount.Margin = new Padding(0, 0, 0, 8);
            this.DXFCount.Maximum = 10000F;
            this.DXFCount.Minimum = 1F;
            this.DXFCount.Name = "DXFCount";
            this.DXFCount.Nullable = false;
            this.DXFCount.Precision = 0;
            this.DXFCount.RaiseEventEverytime = true;
            this.DXFCount.Size = new Size(238, 25);
            this.DXFCount.Step = 1F;
            this.DXFCount.TabIndex = 33;
            this.DXFCount.Tag = "";
            this.DXFCount.TextBackColor = SystemColors.Window;
            this.DXFCount.TextWidth = 110;
            this.DXFCount.Title = "Count";
            this.DXFCount.UDEnabled = true;
            this.DXFCount.Value = 1F;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(0, 164);
            this.label1.Margin = new Padding(0, 0, 0, 4);
            this.label1.Name = "label1";
            this.label1.Size = new Size(78, 19);
            this.label1.TabIndex = 1000;
            this.label1.Tag = "";
            this.label1.Text = "Description";
            // 
            // DXFDescription
            // 
            this.DXFDescription.Location = new Point(88, 161);
            this.DXFDescription.Margin = new Padding(0, 0, 0, 4);
            this.DXFDescription.Name = "DXFDescription";
            this.DXFDescription.Size = new Size(150, 25);
            this.DXFDescription.TabIndex = 36;
            this.DXFDescription.Tag = "";
            this.DXFDescription.KeyPress += new KeyPressEventHandler(this.Discription_KeyPress);
            // 
            // DXFWidth
            // 
            this.DXFWidth.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.DXFWidth.Direct = true;
            this.DXFWidth.GoNextControlByEnter = true;
            this.DXFWidth.Location = new Point(0, 0);
            this.DXFWidth.Margin = new Padding(0, 0, 0, 8);
            this.DXFWidth.Maximum = 6000F;
            this.DXFWidth.Minimum = 0F;
            this.DXFWidth.Name = "DXFWidth";
            this.DXFWidth.Nullable = false;
            this.DXFWidth.Precision = 2;
            this.DXFWidth.RaiseEventEverytime = true;
            this.DXFWidth.Size = new Size(238, 25);
            this.DXFWidth.Step = 1F;
            this.DXFWidth.TabIndex = 31;
            this.DXFWidth.Tag = "F";
            this.DXFWidth.TextBackColor = SystemColors.Window;
            this.DXFWidth.TextWidth = 110;
            this.DXFWidth.Title = "Length (mm)";
            this.DXFWidth.UDEnabled = true;
            this.DXFWidth.Value = 100F;
            this.DXFWidth.ValueChanged += new InputWUD.ValueChangedEvent(this.General_ValueChanged);
            // 
            // DXFMargin
            // 
            this.DXFMargin.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.DXFMargin.Direct = true;
            this.DXFMargin.GoNextControlByEnter = true;
            this.DXFMargin.Location = new Point(0, 99);
            this.DXFMargin.Margin = new Padding(0, 0, 0, 8);
            this.DXFMargin.Maximum = 100F;
            this.DXFMargin.Minimum = 0F;
            this.DXFMargin.Name = "DXFMargin";
            this.DXFMargin.Nullable = false;
            this.DXFMargin.Precision = 1;
            this.DXFMargin.RaiseEventEverytime = true;
            this.DXFMargin.Size = new Size(238, 25);
            this.DXFMargin.Step = 1F;
            this.DXFMargin.TabIndex = 34;
            this.DXFMargin.Tag = "";
            this.DXFMargin.TextBackColor = SystemColors.Window;
            this.DXFMargin.TextWidth = 110;
            this.DXFMargin.Title = "Margin (mm)";
            this.DXFMargin.UDEnabled = true;
            this.DXFMargin.Value = 0F;
            this.DXFMargin.ValueChanged += new InputWUD.ValueChangedEvent(this.General_ValueChanged);
            // 
            // DXFHeight
            // 
            this.DXFHeight.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.DXFHeight.Direct = true;
            this.DXFHeight.GoNextControlByEnter = true;
            this.DXFHeight.Location = new Point(0, 33);
            this.DXFHeight.Margin = new Padding(0, 0, 0, 8);
            this.DXFHeight.Maximum = 6000F;
            this.DXFHeight.Minimum = 0F;
            this.DXFHeight.Name = "DXFHeight";
            this.DXFHeight.Nullable = false;
            this.DXFHeight.Precision = 2;
            this.DXFHeight.RaiseEventEverytime = true;
            this.DXFHeight.Size = new Size(238, 25);
            this.DXFHeight.Step = 1F;
            this.DXFHeight.TabIndex = 32;
            this.DXFHeight.Tag = "";
            this.DXFHeight.TextBackColor = SystemColors.Window;
            this.DXFHeight.TextWidth = 110;
            this.DXFHeight.Title = "Width (mm)";
            this.DXFHeight.UDEnabled = true;
            this.DXFHeight.Value = 100F;
            this.DXFHeight.ValueChanged += new InputWUD.ValueChangedEvent(this.General_ValueChanged);
            // 
            // APanel
            // 
            this.APanel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.APanel.Controls.Add(this.AArc);
            this.APanel.Controls.Add(this.ACount);
            this.APanel.Controls.Add(this.ADescriptionL);
            this.APanel.Controls.Add(this.ADescription);
            this.APanel.Controls.Add(this.ARadiusBig);
            this.APanel.Controls.Add(this.AMargin);
            this.APanel.Controls.Add(this.ARadiusSmall);
            this.APanel.Location = new Point(377, 9);
            this.APanel.Margin = new Padding(0, 0, 0, 8);
            this.APanel.Name = "APanel";
            this.APanel.Size = new Size(238, 263);
            this.APanel.TabIndex = 38;
            this.APanel.Tag = "";
            this.APanel.Visible = false;
            // 
            // AArc
            // 
            this.AArc.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.AArc.Direct = true;
            this.AArc.GoNextControlByEnter = true;
            this.AArc.Location = new Point(0, 66);
            this.AArc.Margin = new Padding(0, 0, 0, 8);
            this.AArc.Maximum = 360F;
            this.AArc.Minimum = 1F;
            this.AArc.Name = "AArc";
            this.AArc.Nullable = false;
            this.AArc.Precision = 1;
            this.AArc.RaiseEventEverytime = true;
            this.AArc.Size = new Size(238, 25);
            this.AArc.Step = 5F;
            this.AArc.TabIndex = 2;
            this.AArc.Tag = "";
            this.AArc.TextBackColor = SystemColors.Window;
            this.AArc.TextWidth = 110;
            this.AArc.Title = "Arc (°)";
            this.AArc.UDEnabled = true;
            this.AArc.Value = 100F;
            this.AArc.ValueChanged += new InputWUD.ValueChangedEvent(this.General_ValueChanged);
            // 
            // ACount
            // 
            this.ACount.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ACount.Direct = true;
            this.ACount.GoNextControlByEnter = true;
            this.ACount.Location = new Point(0, 99);
            this.ACount.Margin = new Padding(0, 0, 0, 8);
            this.ACount.Maximum = 10000F;
            this.ACount.Minimum = 1F;
            this.ACount.Name = "ACount";
            this.ACount.Nullable = false;
            this.ACount.Precision = 0;
            this.ACount.RaiseEventEverytime = true;
            this.ACount.Size = new Size(238, 25);
            this.ACount.Step = 1F;
            this.ACount.TabIndex = 4;
            this.ACount.Tag = "";
            this.ACount.TextBackColor = SystemColors.Window;
            this.ACount.TextWidth = 110;
            this.ACount.Title = "Count";
            this.ACount.UDEnabled = true;
            this.ACount.Value = 1F;
            // 
            // ADescriptionL
            // 
            this.ADescriptionL.AutoSize = true;
            this.ADescriptionL.Location = new Point(0, 168);
            this.ADescriptionL.Margin = new Padding(0, 0, 0, 4);
            this.ADescriptionL.Name = "ADescriptionL";
            this.ADescriptionL.Size = new Size(78, 19);
            this.ADescriptionL.TabIndex = 1000;
            this.ADescriptionL.Tag = "";
            this.ADescriptionL.Text = "Description";
            // 
            // ADescription
            // 
            this.ADescription.Location = new Point(88, 165);
            this.ADescription.Margin = new Padding(0, 0, 0, 4);
            this.ADescription.Name = "ADescription";
            this.ADescription.Size = new Size(150, 25);
            this.ADescription.TabIndex = 6;
            this.ADescription.Tag = "";
            this.ADescription.KeyPress += new KeyPressEventHandler(this.Discription_KeyPress);
            // 
            // ARadiusBig
            // 
            this.ARadiusBig.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ARadiusBig.Direct = true;
            this.ARadiusBig.GoNextControlByEnter = true;
            this.ARadiusBig.Location = new Point(0, 0);
            this.ARadiusBig.Margin = new Padding(0, 0, 0, 8);
            this.ARadiusBig.Maximum = 3000F;
            this.ARadiusBig.Minimum = 0F;
            this.ARadiusBig.Name = "ARadiusBig";
            this.ARadiusBig.Nullable = false;
            this.ARadiusBig.Precision = 2;
            this.ARadiusBig.RaiseEventEverytime = true;
            this.ARadiusBig.Size = new Size(238, 25);
            this.ARadiusBig.Step = 1F;
            this.ARadiusBig.TabIndex = 0;
            this.ARadiusBig.Tag = "F";
            this.ARadiusBig.TextBackColor = SystemColors.Window;
            this.ARadiusBig.TextWidth = 110;
            this.ARadiusBig.Title = "Big Radius (mm)";
            this.ARadiusBig.UDEnabled = true;
            this.ARadiusBig.Value = 100F;
            this.ARadiusBig.ValueChanged += new InputWUD.ValueChangedEvent(this.General_ValueChanged);
            // 
            // AMargin
            // 
            this.AMargin.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.AMargin.Direct = true;
            this.AMargin.GoNextControlByEnter = true;
            this.AMargin.Location = new Point(0, 132);
            this.AMargin.Margin = new Padding(0, 0, 0, 8);
            this.AMargin.Maximum = 100F;
            this.AMargin.Minimum = 0F;
            this.AMargin.Name = "AMargin";
            this.AMargin.Nullable = false;
            this.AMargin.Precision = 1;
            this.AMargin.RaiseEventEverytime = true;
            this.AMargin.Size = new Size(238, 25);
            this.AMargin.Step = 1F;
            this.AMargin.TabIndex = 5;
            this.AMargin.Tag = "";
            this.AMargin.TextBackColor = SystemColors.Window;
            this.AMargin.TextWidth = 110;
            this.AMargin.Title = "Margin (mm)";
            this.AMargin.UDEnabled = true;
            this.AMargin.Value = 0F;
            this.AMargin.ValueChanged += new InputWUD.ValueChangedEvent(this.General_ValueChanged);
            // 
            // ARadiusSmall
            // 
            this.ARadiusSmall.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ARadiusSmall.Direct = true;
            this.ARadiusSmall.GoNextControlByEnter = true;
            this.ARadiusSmall.Location = new Point(0, 33);
            this.ARadiusSmall.Margin = new Padding(0, 0, 0, 8);
            this.ARadiusSmall.Maximum = 3000F;
            this.ARadiusSmall.Minimum = 0F;
            this.ARadiusSmall.Name = "ARadiusSmall";
            this.ARadiusSmall.Nullable = false;
            this.ARadiusSmall.Precision = 2;
            this.ARadiusSmall.RaiseEventEverytime = true;
            this.ARadiusSmall.Size = new Size(238, 25);
            this.ARadiusSmall.Step = 1F;
            this.ARadiusSmall.TabIndex = 1;
            this.ARadiusSmall.Tag = "";
            this.ARadiusSmall.TextBackColor = SystemColors.Window;
            this.ARadiusSmall.TextWidth = 110;
            this.ARadiusSmall.Title = "Small Radius (mm)";
            this.ARadiusSmall.UDEnabled = true;
            this.ARadiusSmall.Value = 100F;
            this.ARadiusSmall.ValueChanged += new InputWUD.ValueChangedEvent(this.General_ValueChanged);
            // 
            // Preview
            // 
            this.Preview.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.Preview.Location = new Point(9, 9);
            this.Preview.Margin = new Padding(0, 0, 8, 0);
            this.Preview.Name = "Preview";
            this.Preview.Size = new Size(360, 303);
            this.Preview.TabIndex = 2;
            this.Preview.TabStop = false;
            this.Preview.Tag = "";
            this.Preview.Paint += new PaintEventHandler(this.Preview_Paint);
            // 
            // AddPartForm
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.CancelButton = this.Cancel;
            this.ClientSize = new Size(624, 321);
            this.Controls.Add(this.Cancel);
            this.Controls.Add(this.Add);
            this.Controls.Add(this.Preview);
            this.Controls.Add(this.RPanel);
            this.Controls.Add(this.EPanel);
            this.Controls.Add(this.CPanel);
            this.Controls.Add(this.PPanel);
            this.Controls.Add(this.DXFPanel);
            this.Controls.Add(this.APanel);
            this.Font = new Font("Segoe UI", 9.9F);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Margin = new Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddPartForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Add Part";
            this.FormClosing += new FormClosingEventHandler(this.AddShapeForm_FormClosing);
            this.Load += new EventHandler(this.AddPartForm_Load);
            this.CPanel.ResumeLayout(false);
            this.CPanel.PerformLayout();
            this.EPanel.ResumeLayout(false);
            this.EPanel.PerformLayout();
            this.RPanel.ResumeLayout(false);
            this.RPanel.PerformLayout();
            this.PPanel.ResumeLayout(false);
            this.PPanel.PerformLayout();
            this.DXFPanel.ResumeLayout(false);
            this.DXFPanel.PerformLayout();
            this.APanel.ResumeLayout(false);
            this.APanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Preview)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
