/*
 * Draws the point runs of one entry of a shared path list, chosen by Index, over a table mapped to
 * world units. InitBackground renders slower-changing layers into the control's BackgroundImage:
 * table outline, optional picture, division lines, and either this entry faded when the view is
 * disabled or the other enabled entries when MultiLayer is set. Paint draws this entry on top, and
 * when the shared Running index equals Index it adds an X, Y, Z readout and a rotated cross at the
 * position given to SetLocation. Path, Running, Flat, MultiLayer, PolygonalSides and the
 * background picture are static, so every instance reads the same values.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace MelneNex.Controls
{
    public class LinesView : UserControl
    {
        /// <summary>
        /// When true, an enabled view's background also shows every other enabled entry of Path.
        /// </summary>
        public static bool MultiLayer = false;
        /// <summary>
        /// Enabled only controls whether other views draw this entry in MultiLayer mode; ThreeD
        /// makes every drawing loop skip the first, third, fifth run and keep the second, fourth
        /// and so on.
        /// </summary>
        public struct Paths
        {
            public bool Enabled;
            public Point3[][] Path;
            public bool ThreeD;

            public Paths(bool Enabled, Point3[][] Path, bool ThreeD)
            {
                this.Enabled = Enabled;
                this.Path = Path;
                this.ThreeD = ThreeD;
            }
        }
        /// <summary>
        /// Shared by all views; the one whose Index equals it shows the readout, the running pen
        /// and the pointer.
        /// </summary>
        public static int Running = -1;
        /// <summary>
        /// Above 2, the non-flat table gets PolygonalSides - 1 horizontal lines at steps of 360 /
        /// PolygonalSides.
        /// </summary>
        public static int PolygonalSides = 0;

        public Point3[][] BasePath;
        public const int Space = 8;
        private float LX, LY, LZ, LC;

        private Pen Border2Pen;
        public static Paths[] Path;

        /// <summary>
        /// Entry of Path shown here; the default lies past the end of any shorter list, so nothing
        /// is drawn until it is set.
        /// </summary>
        public int Index = 1000000;

        public SizeF TableSize { get; set; }

        public LinesView() {

            // Widths below a pixel are drawn one pixel wide by GDI+, which keeps these lines thin
            // once the Graphics is scaled to table units.
            BorderPen   = new Pen(Color.Red,                              0.000001F);
            Border2Pen  = new Pen(Color.FromArgb(128,BorderPen.Color),    0.000001F);
            WorkPen     = new Pen(Color.FromArgb(200, Color.DarkGoldenrod  ),0.000001F);
            ActivePen   = new Pen(Color.White,                            0.000001F);
            DisabledPen = new Pen(Color.FromArgb( 32,ActivePen.Color  ),  0.000001F);
            RunningPen  = new Pen(Color.LimeGreen,                        0.000001F);
            TextBrush   = new Pen(ForeColor,                              0.000001F).Brush;
            PointerPen  = new Pen(Color.Yellow,                           0.000001F);
            BackPen     = new Pen(Color.White,                            0.000001F);

            InitializeComponent();
            ShowMore = 1.15f;
            TableSize = new SizeF(20, 360);
        }
        public float ShowMore { get; set; }
        public static bool Flat { get; set; }
        /// <summary>
        /// Paint never calls this, so the background changes only when it runs; the early returns
        /// leave the previous bitmap in place.
        /// </summary>
        public void InitBackground ( ) {

            if (TableSize.Width <= 0) return;
            Size Size = ClientSize;
            if(Size.Width == 0 || Size.Height == 0)return;
            if(ParentForm == null)return;
            if(ParentForm.WindowState == FormWindowState.Minimized)return;

            if(BackgroundImage == null
            || BackgroundImage.Size != Size 
            ) BackgroundImage = new Bitmap(Size.Width, Size.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            Graphics g = Graphics.FromImage(BackgroundImage);
            g.Clear(BackColor);

            // Pixels per table unit, leaving 16 pixels in total for margins; Y is negative so
            // table Y grows upward. Example: client width 114 and table width 20 give X = 4.9.
            float        
                X = (Size.Width-16)/TableSize.Width,
                Y = (16-Size.Height)/(Flat? TableSize.Height:TableSize.Height*ShowMore);
            if(Flat){
                g.TranslateTransform(Size.Width>>1,Size.Height>>1);
                // Flat mode centers the origin and uses the smaller scale magnitude on both axes,
                // so the table keeps its shape.
                X = Math.Min(X, -Y);
                // X and Y are then reused as table units per pixel, for pen scaling and for the
                // quarter-pixel stubs below.
                g.ScaleTransform(X, -X); X = 1.0f/X; Y = -X;

                if(BackgroundEnabled && Background != null){
                    g.DrawImage(Background,-TableSize.Width*0.5f,
                                         -TableSize.Height*0.5f,
                                         TableSize.Width,
                                         TableSize.Height);
                }
                g.DrawRectangle(BorderPen,-TableSize.Width/2,
                                        -TableSize.Height/2,
                                         TableSize.Width,
                                         TableSize.Height);
            }else{
                // Non-flat mode puts the origin Space pixels above the bottom center, so the table
                // spans -Width/2..Width/2 across and 0..Height upward.
                g.TranslateTransform(Size.Width>>1,Size.Height-Space);
                g.ScaleTransform(X, Y); X = 1.0f/X; Y = 1.0f/Y;
                if(BackgroundEnabled && Background != null){
                    g.DrawImage(Background,-TableSize.Width*0.5f,0.0f,
                                         TableSize.Width,
                                         TableSize.Height);
                }
                float WidthDiv2 = TableSize.Width * 0.5f;

                g.DrawRectangle(BorderPen,-WidthDiv2,0,
                                          TableSize.Width,
                                          TableSize.Height
                );
                if(PolygonalSides > 2) {
                    // Example: 6 sides give a step of 60 and lines at 60, 120, 180, 240 and 300.
                    float step = 360.0f / PolygonalSides;
                    for(int v = 1; v < PolygonalSides; v++) {
                        float Y2 = v*step;
                        g.DrawLine(BorderPen, -WidthDiv2, Y2, WidthDiv2, Y2);
                    }
                }
            }
            if(Path != null) {
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                // A disabled view draws its own entry here, faded, because Paint returns early for
                // disabled views.
                if(Enabled == false ){
                    if(Index < Path.Length ) {
                        Paths PathI = Path[Index];
                        if(PathI.Path != null) {
                            // A width of 2 times the inverse scale gives a round-capped stroke
                            // about 2 pixels wide, used for runs of one or two points.
                            Pen P = new Pen(DisabledPen.Color,2.0f);
                            P.ScaleTransform(X,Y);
                            P.StartCap = P.EndCap = System.Drawing.Drawing2D.LineCap.Round;
                            bool b = PathI.ThreeD;
                            int j = 0;
                            foreach(Point3[] p in PathI.Path) {
                                // j is counted before the test, so the 1st, 3rd, 5th run are
                                // skipped.
                                if(b) if(++j % 2 != 0) continue;

                                if(p.Length > 2) {
                                    PointF[] pp = new PointF[p.Length];
                                    for(int j1 = 0; j1 < p.Length; j1++) pp[j1] = p[j1].ToPointF();
                                    g.DrawLines(DisabledPen, pp);
                                }else if(p.Length == 2) {
                                    PointF a = p[0].ToPointF();
                                    PointF b1 = p[1].ToPointF();
                                    // Coincident endpoints are stretched a quarter pixel to the
                                    // right so the round caps still show a dot; a one-point run
                                    // gets the same stub.
                                    if(a == b1)
                                        b1 = new PointF(a.X + 0.25f * X, a.Y);
                                    g.DrawLine(P, a,b1);
                                }else{
                                    PointF a = p[0].ToPointF();
                                    g.DrawLine(P, a, new PointF(a.X + 0.25f * X, a.Y));
                                }
                            }
                        }
                    }
                }else if(MultiLayer){
                    for(int i = 0; i < Path.Length; i++) {
                        // The own entry is left to Paint so it can use the active or running pen.
                        if(i != Index) {
                            Paths PathI = Path[i];
                            if(PathI.Enabled && PathI.Path != null) {
                                Pen P = new Pen(WorkPen.Color,2.0f);
                                P.ScaleTransform(X,Y);
                                P.StartCap = P.EndCap = System.Drawing.Drawing2D.LineCap.Round;
                                bool b = PathI.ThreeD;
                                int j = 0;
                                foreach(Point3[] p in PathI.Path) {
                                    if(b) if(++j % 2 != 0) continue;

                                    if(p.Length > 2) {
                                        PointF[] pp = new PointF[p.Length];
                                        for(int j1 = 0; j1 < p.Length; j1++) pp[j1] = p[j1].ToPointF();
                                        g.DrawLines(WorkPen, pp);
                                    }else if(p.Length == 2) {
                                        PointF a = p[0].ToPointF();
                                        PointF b1 = p[1].ToPointF();
                                        if(a == b1)
                                            b1 = new PointF(a.X + 0.25f * X, a.Y);
                                        g.DrawLine(P, a,b1);
                                    }else{
                                        PointF a = p[0].ToPointF();
                                        g.DrawLine(P, a, new PointF(a.X + 0.25f * X, a.Y));
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        public Pen BackPen { get; set; }

        public static Image Background { get; set; }
        public static bool BackgroundEnabled { get; set; }
        private void LinesView_Paint(object sender, PaintEventArgs e) {
            if(!Enabled || TableSize.Width <= 0) return;
            Graphics G = e.Graphics;
            if(Running == Index) {
                // Drawn before the transform, so in pixels, at Space, 4·Space and 7·Space from the
                // top. The sign is written by hand and the magnitude formatted: LX -3.5 prints
                // X-003.50, 3.5 prints X 003.50.
                G.DrawString((LX >= 0) ? LX.ToString("X 000.00") : (-LX).ToString("X-000.00"), Font, TextBrush, Space,          Space );
                G.DrawString((LY >= 0) ? LY.ToString("Y 000.00") : (-LY).ToString("Y-000.00"), Font, TextBrush, Space, Space<<2 );
                G.DrawString((LZ >= 0) ? LZ.ToString("Z 000.00") : (-LZ).ToString("Z-000.00"), Font, TextBrush, Space,(Space<<3)-Space );
            }

            Size Size = ClientSize;
            // Same mapping as InitBackground, so this entry lines up with the background layers.
            float
                X = (Size.Width-16)/TableSize.Width,
                Y = (16-Size.Height)/(Flat? TableSize.Height:TableSize.Height*ShowMore) ;
            if(Flat){
                G.TranslateTransform(Size.Width>>1,Size.Height>>1);
                X = Math.Min(X, -Y);
                G.ScaleTransform(X,-X ); X = 1.0f/X; Y = -X;
            }else{
                G.TranslateTransform(Size.Width>>1,Size.Height-Space);
                G.ScaleTransform(X,Y ); X = 1.0f/X; Y = 1.0f/Y;
            }

            G.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            if(Path != null) {
                if(Index < Path.Length ) {
                    Paths PathI = Path[Index];
                    if(PathI.Path != null) {
                        // P strokes runs of one or two points and B, a hairline, longer runs; both
                        // take the running color when this view is running.
                        Pen P = new Pen(Running == Index?RunningPen.Color:ActivePen.Color,2.0f)
                        , B = Running == Index?RunningPen:ActivePen;
                        P.ScaleTransform(X,Y);
                        P.StartCap = P.EndCap = System.Drawing.Drawing2D.LineCap.Round;
                        int j = 0;
                        bool b = PathI.ThreeD;
                        foreach(Point3[] p in PathI.Path) {
                            if(b) if(++j % 2 != 0) continue;

                            if(p.Length > 2) {
                                PointF[] pp = new PointF[p.Length];
                                for(int j1 = 0; j1 < p.Length; j1++)pp[j1] = p[j1].ToPointF();
                                G.DrawLines(B,pp);
                            }else if(p.Length == 2) {
                                PointF a = p[0].ToPointF();
                                PointF b1 = p[1].ToPointF();
                                if(a == b1)
                                    b1 = new PointF(a.X + 0.25f * X, a.Y);
                                G.DrawLine(P, a,b1);
                            }else{
                                PointF a = p[0].ToPointF();
                                G.DrawLine(P, a, new PointF(a.X + 0.25f * X, a.Y));
                            }
                        }
                    }
                }
            }

            // The cross sits at LX, LY with one unit spanning Space pixels, turned by -LC degrees:
            // 16 pixels across and 32 along its rotated vertical.
            if(Running < 1000000 && Running == Index) {
                G.TranslateTransform(LX,LY);
                G.ScaleTransform(Space*X,Space*Y);
                G.RotateTransform(-LC);
                G.DrawLine(PointerPen,-1,0,1,0);
                G.DrawLine(PointerPen,0,-2,0,2);
            }

        }

        public Pen BorderPen { get; set; }
        public Pen WorkPen { get; set; }
        public Pen ActivePen { get; set; }
        public Pen RunningPen { get; set; }
        public Pen DisabledPen { get; set; }
        public Pen PointerPen { get; set; }

        /// <summary>
        /// Only stores the position; it shows on the next repaint, which this method does not
        /// request.
        /// </summary>
        public void SetLocation(float X, float Y, float Z) {
            LX = X;
            LY = Y;
            LZ = Z;
        }
        public void SetLocation(float X,float Y,float Z,float C) {
            LX = X;
            LY = Y;
            LZ = Z;
            LC = C;
        }

        /// <summary>
        /// Disabling saves the back color, grays it and fades border and work pens to alpha 90;
        /// enabling restores both. The bitmap shows the new pens only after InitBackground runs
        /// again.
        /// </summary>
        private void LinesView_EnabledChanged(object sender,EventArgs e
        ) {
            if(Enabled){
                BackColor   = myBackColor;
                BorderPen   = new Pen(Color.FromArgb(255, BorderPen.Color),BorderPen.Width);
                WorkPen     = new Pen(Color.FromArgb(255, WorkPen.Color  ),0.0f );
            }else{
                myBackColor = BackColor;
                BackColor   = SystemColors.GrayText;
                BorderPen   = new Pen(Color.FromArgb( 90, BorderPen.Color),BorderPen.Width);
                WorkPen     = new Pen(Color.FromArgb( 90, WorkPen.Color  ),0.0f );
            }
        }
        Color myBackColor = Color.White;
        Brush TextBrush = Brushes.Black;

        private void LinesView_ForeColorChanged(object sender,EventArgs e) {
            // Keeps the readout color following ForeColor after construction.
            TextBrush = new Pen(ForeColor, 0.0f).Brush;
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if(disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.SuspendLayout();
            this.AutoScaleMode = AutoScaleMode.None;
            this.DoubleBuffered = true;
            this.Font = new Font("Courier New", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new Padding(0);
            this.Name = "LinesView";
            this.Size = new Size(98, 93);
            this.EnabledChanged += new EventHandler(this.LinesView_EnabledChanged);
            this.ForeColorChanged += new EventHandler(this.LinesView_ForeColorChanged);
            this.Paint += new PaintEventHandler(this.LinesView_Paint);
            this.ResumeLayout(false);
        }
    }
}
