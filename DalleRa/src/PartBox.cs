/*
 * Shows a scrollable list of parts, held in Part[0..PartCount], as text rows beside a Slider
 * button that acts both as scroll thumb and as selection cursor. Callers fill Part, set PartCount
 * and then call Initialize; the per-row rectangles it relies on come from the resize handler.
 * Mouse, wheel and keyboard input, as well as GetNextPart, all change the selection through the
 * private Value setter. That setter clamps the index, copies it to PartIndex, scrolls TopIndex,
 * moves the highlight and slider and repaints. GetNextPart also counts finished items per part and
 * moves on to the next part that is not yet finished.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using System.ComponentModel;

namespace DalleRa
{
    public class PartBox : UserControl
    {

        #region "Declares"

        /// <summary>Declares a structure for each part.</summary>
        public struct Parts
        {
            public int Start;
            public int Length;
            public int Count;
            public SizeF Size;
            /// <summary>
            /// Items of this part finished so far; GetNextPart increments it and compares it with
            /// Count.
            /// </summary>
            public int Done;
            public bool E_Option;
            public float Thickness;

            public Parts(int Start, int Length, int Count, bool E_Option, SizeF Size, float Thickness)
            {
                this.Start = Start;
                this.Length = Length;
                this.Count = Count;
                this.Done = 0;
                this.E_Option = E_Option;
                this.Size = Size;
                this.Thickness = Thickness;
            }
        }

        /// <summary>Part array, zero based.</summary>
        public Parts[] Part = new Parts[100];

        /// <summary>Index that shows in which line mouse led up a click.</summary>
        private int InLine = -1;

        /// <summary>Plain text #1.</summary>
        private string S1 = "";

        /// <summary>Plain text #2.</summary>
        private string S2 = "";

        /// <summary>Plain text #3.</summary>
        private string S3 = "";

        /// <summary>Plain text #4.</summary>
        private string S4 = "";

        /// <summary>Plain text #5.</summary>
        private string S5 = "";

        /// <summary>Plain text #6.</summary>
        private string S6 = "";

        /// <summary>Part text.</summary>
        private string PartT = "";

        /// <summary>Specified text "of".</summary>
        private string OfT = "";

        /// <summary>The number of lines in the visible list.</summary>
        private int ListCount = -1;

        /// <summary>The brush to highlight the Slider.</summary>
        private Brush HighlightBrush = SystemBrushes.Highlight;

        /// <summary>The brush to lowlight the Slider.</summary>
        private Brush LowlightBrush = SystemBrushes.ControlDark;

        /// <summary>The pen to make common separetor symmetrical around zero.</summary>
        private Pen SLine = new Pen(Color.FromArgb(32, 0, 0, 0));

        /// <summary>The event for parts clicked.</summary>
        public delegate void PartChangedEvent(int Part);

        /// <summary>Occurs when a part line is double-clicked.</summary>
        public event PartChangedEvent PartChanged;

        #endregion

        #region "Self"

        /// <summary>
        /// PartCount -1 marks an empty list until parts are added.
        /// </summary>
        public PartBox()
        {
            PartCount = -1;
            LineFactor = 1f;
            PartIndex = 1;
            InitializeComponent();
            // Double buffering with all painting in WM_PAINT avoids flicker when Refresh is called
            // on every selection change.
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.Selectable, true);
            MouseWheel += PartBox_MouseWheel;
        }

        #endregion

        #region "Properties"

        /// <summary>The color of the slider.</summary>
        public Color HighlightColor
        {
            get
            {
                // The colour is recovered by wrapping the stored brush in a pen.
                Pen P = new Pen(HighlightBrush);
                return P.Color;
            }
            set
            {
                HighlightBrush = new Pen(value).Brush;
            }
        }

        /// <summary>The color of the box's shade.</summary>
        public Color LowlightColor
        {
            get
            {
                Pen P = new Pen(LowlightBrush);
                return P.Color;
            }
            set
            {
                LowlightBrush = new Pen(value).Brush;
            }
        }

        /// <summary>The number of parts -1.</summary>
        public int PartCount
        {
            get;
            set;
        }

        /// <summary>The total sum of counts.</summary>
        public int PartTotalCount
        {
            get;
            internal set;
        }

        /// <summary>The index of current part (zero based).</summary>
        public int PartIndex
        {
            get;
            set;
        }

        /// <summary>Gets the current part.</summary>
        /// <returns>Returns the structure of the current part.</returns>
        public Parts GetCurrentPart()
        {
            return Part[PartIndex];
        }

        /// <summary>The number of the items done already.</summary>
        public int PartDoneCount
        {
            get;
            private set;
        }

        /// <summary>The structure of the next part.</summary>
        public Parts GetNextPart()
        {
            // Example: Counts [2,1,3], Done [1,0,0], PartIndex 0: Done[0] becomes 2, which is not
            // below 2, so the loop moves to part 1, where 0 < 1, selects it and returns it.
            Part[PartIndex].Done++;
            // The total is rebuilt from all parts rather than incremented.
            PartDoneCount = 0;
            for (int I = 0; I <= PartCount; I++)
            {
                PartDoneCount += Part[I].Done;
            }

            if (Part[PartIndex].Done < Part[PartIndex].Count)
            {
                Refresh();
                return Part[PartIndex];
            }
            else
            {
                // Only parts after the current one are searched; earlier parts are not revisited.
                while (PartIndex < PartCount)
                {
                    PartIndex++;
                    if (Part[PartIndex].Done < Part[PartIndex].Count)  // If the next part, though already zero based, is not done then...
                    {
                        // Value compares against myValue, not PartIndex, so this still moves the
                        // highlight and slider even though PartIndex was already advanced.
                        Value = PartIndex;
                        return Part[PartIndex];
                    }
                }
                // No unfinished part remains; PartIndex stays at the last part and a default Parts
                // with Count 0 is returned.
                Refresh();
                return new Parts();
            }
        }

        #endregion

        #region "Public Functions"

        /// <summary>Clears all the parts in the list and initializes the frame.</summary>
        public void ClearParts()
        {
            // Only entries up to the old PartCount are reset, and TopIndex and the selection are
            // left for Initialize.
            for (int I = 0; I <= PartCount; I++)
            {
                Part[I] = new Parts();
            }
            PartCount = -1;
            ListCount = -1;
            PartDoneCount = 0;
            PartTotalCount = 0;
        }

        /// <summary>Calculates the geometry of the set of parts and adjusts the slider.</summary>
        public void Initialize()
        {
            TopIndex = 0;
            // Setting -1 makes the Value = 0 below pass the change check, so the selection,
            // highlight and slider are always reset.
            myValue = -1;
            PartTotalCount = 0;
            if (Part != null)
            {
                for (int I = 0; I <= PartCount; I++)
                {
                    PartTotalCount += Part[I].Count;
                }
            }
            if (PartCount < 0)
            {
                myMoveStep = 1f;
                ListCount = -1;
            }
            else
            {
                // Pixels of slider travel per part. Example: height 278, ScaleFactor 1,
                // BlockHeight 62, Space 4 and 10 parts give 220 / 10 = 22, so the last part puts
                // the slider at 198.
                myMoveStep = (ClientRectangle.Height - Interface.ScaleFactor * Interface.BlockHeight + Interface.Space) / (PartCount + 1);
                // Paint draws rows 0..ListCount inclusive, so this keeps it within the Lines + 1
                // row rectangles.
                ListCount = System.Math.Min(Lines, PartCount);
            }
            // Needs R to exist, so the resize handler must already have run; with no parts the
            // setter clamps the value to 0.
            Value = 0;
        }

        /// <summary>Gets the report of list in the form of a point with X-axis is number of done and Y-axis shows the total parts.</summary>
        public Point GetReport()
        {
            int Sum = 0;
            for (int I = 0; I <= PartCount; I++) Sum += Part[I].Done;
            // X is the number of finished items plus one, the ordinal of the item in progress.
            return new Point(Sum + 1, PartTotalCount);
        }

        /// <summary>Gets the report of list in the text.</summary>
        public string GetReportText()
        {
            // Index and count are shown 1-based.
            return PartT + (PartIndex + 1) + " " + OfT + (PartCount + 1);
        }

        /// <summary>Magnifies the space between lines.</summary>
        public float LineFactor
        {
            get;
            set;
        }

        #endregion

        #region "Events"

        private void PartBox_SizeChanged(object sender, EventArgs e)
        {
            // The slider takes one scaled block, less the spacing, in each direction.
            int W = Convert.ToInt32(Interface.ScaleFactor * Interface.BlockWidth) - Interface.Space;
            int H = Convert.ToInt32(Interface.ScaleFactor * Interface.BlockHeight) - Interface.Space;
            // Example: Height 278, H 58 and LineFactor 1 give 4.79, which Convert rounds to 5
            // rows.
            Lines = Convert.ToInt32(Height / (LineFactor * H));
            // The slider keeps its vertical position and only its width, height and left edge
            // change.
            Slider.SetBounds(Width - W, Slider.Top, W, H);

            // Text area to the left of the slider column; Paint clips to it and draws the
            // separator at its right edge.
            ClipRec = new Rectangle(0, 0, Width - W, Height);

            // The +1 is for the last bit that crosses the bottom line to show there are more lines below.
            int Lines1 = Lines + 1;
            P = new Point[Lines1];
            R = new Rectangle[Lines1];

            // Row pitch splits the height over Lines + 1 rows, 46.3 pixels in the example above.
            float Ls = Height / (float)Lines1;

            // Calculate middle position.
            CreateGraphics();
            // Offset that centres a line of text vertically in a row, plus one pixel.
            float Y = (Ls - CreateGraphics().MeasureString("0", Font).Height) * 0.5f + 1f;

            for (int I = 0; I <= Lines; I++)
            {
                // Row rectangles reach exactly to the slider's left edge, so any press in the text
                // area hits a row.
                R[I] = new Rectangle(1, Convert.ToInt32(I * Ls), Slider.Left - 1, Convert.ToInt32(Ls));
                P[I] = new Point(Interface.Space, Convert.ToInt32((Y + Ls * I)));
            }
            LR = new Rectangle(0, 0, Slider.Left, Height - 1);
        }

        private void Slider_MouseDown(object sender, MouseEventArgs e)
        {
            YYY = e.Y;
            MouseMoved = false;
        }

        private void Slider_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (PartCount > 0)
                {
                    MouseMoved = true;
                    // YYY is relative to the slider, which moves with Value, so the offset is
                    // measured from the grab point. Example: step 22 and a 50-pixel drag give
                    // Truncate(2.27) = 2 parts; drags under one step change nothing.
                    Value += Convert.ToInt32(System.Math.Truncate((e.Y - YYY) / myMoveStep));
                }
            }
        }

        /// <summary>
        /// Only path that changes the selection; every caller relies on its clamping and redraw.
        /// </summary>
        private int Value
        {
            set

            {
                // With PartCount -1 the first clamp gives -1 and the second raises it to 0.
                if (value > PartCount) value = PartCount;
                if (value < 0) value = 0;
                if (value != myValue)
                {
                    PartIndex = value;
                    myValue = value;
                    if (value > TopIndex + Lines) TopIndex = value - Lines;
                    else if (value < TopIndex) TopIndex = value;
                    Highlight = R[value - TopIndex];
                    // The slider's position tracks the index and not the scroll offset.
                    Slider.Top = Convert.ToInt32(value * myMoveStep);
                    Refresh();
                }
            }
            get
            {
                return myValue;
            }
        }
        /// <summary>
        /// Press position inside the slider, used as the drag origin.
        /// </summary>
        int YYY;
        /// <summary>
        /// Last applied selection; -1 right after Initialize.
        /// </summary>
        int myValue;
        float myMoveStep;
        /// <summary>
        /// Tells a click apart from a drag on the slider.
        /// </summary>
        bool MouseMoved;
        /// <summary>
        /// R and P hold Lines + 1 entries.
        /// </summary>
        int Lines = 0;        // Visible Lines
        int TopIndex = 0;     // Top of visible lines
        /// <summary>
        /// Text origin of each visible row.
        /// </summary>
        Point[] P;
        /// <summary>
        /// Hit and highlight rectangle of each visible row.
        /// </summary>
        Rectangle[] R;
        Rectangle Highlight;
        Rectangle LR;
        Rectangle ClipRec;
        public int TotalCount;
        private void Slider_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (!MouseMoved)
                {
                    // Offset of the click from the slider's middle.
                    int Y = e.Y - Slider.ClientRectangle.Height / 2;
                    // Clicks in the middle half do nothing. Example: slider height 62 gives a
                    // threshold of 15, so a click at y 50 (offset 19) moves one part down.
                    if (System.Math.Abs(Y) > Slider.ClientRectangle.Height / 4)
                    {
                        Value += System.Math.Sign(Y);
                    }
                }
            }
        }

        bool DontDoMouseUp;
        private void PartBox_MouseUp(object sender, MouseEventArgs e)
        {
            // Ignores a release that arrives without a fresh press on the control.
            if (DontDoMouseUp) return;
            if (e.Button == MouseButtons.Left)
            {
                // The press landed on a row, so that row is selected. InLine may exceed PartCount
                // and is then clamped by Value.
                if (InLine != -1)
                {
                    Value = InLine;
                    return;
                }
                // Presses outside the rows can only land in the slider column above or below the
                // thumb, and page by Lines in that direction.
                Value += GetDirection(e.Y) * Lines;
            }
            InLine = -1;
            DontDoMouseUp = true;
        }

        private void PartBox_MouseDown(object sender, MouseEventArgs e)
        {
            DontDoMouseUp = false;
            InLine = -1;
            if (e.Button == MouseButtons.Left)
            {
                // Scans the row rectangles, including the partial bottom row.
                for (int I = 0; I <= Lines; I++)
                {
                    if ((e.X >= R[I].Left) & (e.X <= R[I].Right) & (e.Y >= R[I].Top) & (e.Y <= R[I].Bottom))
                    {
                        InLine = TopIndex + I;
                        if (PartChanged != null)
                        {
                            // By the second click, the first click's release has already selected
                            // this row, so myValue is the clicked part.
                            if (e.Clicks > 1)   // double click
                            {
                                // The event is raised only when bit 8 of that status value is
                                // clear.
                                if ((ushort)((int)Interface.RadPC.Status.Control & 8) == 0)
                                {
                                    // The part is reported 1-based.
                                    PartChanged(myValue + 1);
                                }
                            }
                        }
                        return;
                    }
                }
            }
        }

        private int GetDirection(int Y)
        {
            // Below the slider's bottom edge pages down, above its top pages up, and level with it
            // does nothing.
            if ((Y > Slider.Top + Interface.BlockHeight - Interface.Space)) return 1;
            else if ((Y < Slider.Top)) return -1;
            else return 0;
        }

        private void PartBox_Load(object sender, EventArgs e)
        {
            // Labels are fetched once when the control loads and reused in every paint.
            S1 = Interface.MSG("Count") + " ";
            S2 = Interface.MSG("Done") + " ";
            S3 = Interface.MSG("Size") + " ";
            S4 = Interface.MSG("E-Option Enabled");
            S5 = Interface.MSG("E-Option Disabled");
            S6 = Interface.MSG("Thickness") + " ";
            PartT = Interface.MSG("Part") + " ";
            OfT = Interface.MSG("Of") + " ";
            // Focus changes on the slider repaint the list so the highlight switches between the
            // two brushes.
            Slider.GotFocus += PartBox_GotFocus;
            Slider.LostFocus += PartBox_LostFocus;
        }

        private void PartBox_LostFocus(object sender, EventArgs e)
        {
            Refresh();
        }

        private void PartBox_GotFocus(object sender, EventArgs e)
        {
            Refresh();
        }

        private void PartBox_MouseWheel(object sender, MouseEventArgs e)
        {
            // One step per wheel event: scrolling up (positive delta) moves up the list.
            Value += System.Math.Sign(-e.Delta);
        }

        private void PartBox_Paint(object sender, PaintEventArgs e)
        {
            // Draw Highlight
            e.Graphics.FillRectangle(Slider.Focused ? HighlightBrush : LowlightBrush, Highlight);
            // Separator between the text area and the slider column.
            e.Graphics.DrawLine(SLine, ClipRec.Width, 0, ClipRec.Width, ClipRec.Height);
            //** Textual data in lines.
            e.Graphics.SetClip(ClipRec);
            Brush B = new Pen(ForeColor).Brush;
            // Rows start at TopIndex and stop at whichever is smaller, the last part or the last
            // visible row.
            for (int I = 0; I <= System.Math.Min(ListCount, Lines); I++)
            {
                float Y = P[I].Y;
                float X = P[I].X;
                e.Graphics.DrawString((I + TopIndex + 1).ToString(), Font, B, X, Y);
                var R = Part[I + TopIndex];
                // Columns sit at fixed pixel offsets from the row origin and may be clipped by
                // ClipRec on narrow controls.
                e.Graphics.DrawString(S1 + R.Count, Font, B, X + 32, Y);
                e.Graphics.DrawString(S2 + R.Done, Font, B, X + 160, Y);
                e.Graphics.DrawString(S3 + R.Size.Width + "*" + R.Size.Height, Font, B, X + 288, Y);
                e.Graphics.DrawString(S6 + R.Thickness, Font, B, X + 480, Y);
                e.Graphics.DrawString(R.E_Option ? S4 : S5, Font, B, X + 600, Y);
            }
        }

        private void Slider_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyData)
            {
                case Keys.Up:
                // Plus moves up and minus moves down, matching the arrow keys; the setter clamps
                // every key's result.
                case Keys.Oemplus:
                    Value -= 1;
                    break;
                case Keys.Down:
                case Keys.OemMinus:
                    Value += 1;
                    break;
                // Page keys move by one screenful of rows.
                case Keys.PageUp:
                    Value -= Lines;
                    break;
                case Keys.PageDown:
                    Value += Lines;
                    break;
                case Keys.Home:
                    Value = 0;
                    break;
                case Keys.End:
                    Value = PartCount;
                    break;
            }
        }

        private void PartBox_Enter(object sender, EventArgs e)
        {
            // Focus is passed to the slider because it receives the key events.
            Slider.Focus();
            Refresh();
        }

        private void PartBox_Leave(object sender, EventArgs e)
        {
            Refresh();
        }

        #endregion

        #region "Designer"

        /// <summary>
        /// Disposes the designer container only on an explicit Dispose, then lets the base class
        /// dispose the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (null != components))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.Slider = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // Slider
            // 
            this.Slider.Location = new System.Drawing.Point(332, 0);
            this.Slider.Margin = new System.Windows.Forms.Padding(0);
            this.Slider.Name = "Slider";
            this.Slider.Size = new System.Drawing.Size(77, 62);
            this.Slider.TabIndex = 0;
            this.Slider.UseVisualStyleBackColor = true;
            this.Slider.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Slider_KeyDown);
            this.Slider.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Slider_MouseDown);
            this.Slider.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Slider_MouseMove);
            this.Slider.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Slider_MouseUp);
            // 
            // PartBox
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.Slider);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "PartBox";
            this.Size = new System.Drawing.Size(409, 278);
            this.Load += new System.EventHandler(this.PartBox_Load);
            this.SizeChanged += new System.EventHandler(this.PartBox_SizeChanged);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.PartBox_Paint);
            this.Enter += new System.EventHandler(this.PartBox_Enter);
            this.Leave += new System.EventHandler(this.PartBox_Leave);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PartBox_MouseDown);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PartBox_MouseUp);
            this.ResumeLayout(false);

        }

        private IContainer components;
        public Button Slider;

        #endregion
    }
}
