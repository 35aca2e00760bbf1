/*
 * Shows the blocks of the main tool path as a scrolling list of text rows beside a button used as
 * a slider, and keeps one zero-based selection, myValue, in step across the list, the slider
 * position and the events raised to the host. Every user-driven change (dragging or clicking the
 * slider, clicking or holding on a row, the wheel or the keys) goes through Value, which clamps
 * and then sets BlockNumber to scroll, move the slider and raise BlockChanged. SizeChanged builds
 * the row rectangles and text origins that BlockNumber and Paint index by row, so it must run
 * before Initialize, which loads the path and selects the first block. Paint colours each row by
 * whether the path has already passed it and by its Interrupt value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DalleRa
{
    public class GCodeBox : UserControl
    {
        /// <summary>
        /// Centres the slider's number on the point it is drawn at, after Slider_Paint has moved
        /// the origin to the slider's centre.
        /// </summary>
        StringFormat SF = new StringFormat(StringFormatFlags.NoClip);
        /// <summary>
        /// Mouse Y within the slider at the press, the reference point for drag offsets.
        /// </summary>
        private int YYY;
        /// <summary>
        /// Zero-based index of the selected block; BlockNumber exposes it one-based.
        /// </summary>
        private int myValue;
        /// <summary>
        /// Slider pixels per block, so the slider's Top is myValue times this step.
        /// </summary>
        private float myMoveStep;
        private int myBlockCount;
        /// <summary>
        /// Set by any drag with the left button, so that Slider_MouseUp does not also treat the
        /// press as a click step.
        /// </summary>
        private bool MouseMoved;
        /// <summary>
        /// Auto-repeat while a mouse button is held on the list: the first tick comes after 500 ms,
        /// then one every 100 ms.
        /// </summary>
        private System.Windows.Forms.Timer RTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// True once a tick has fired during the current press, so GCodeBox_MouseUp skips its
        /// single step.
        /// </summary>
        private bool RTimerActivate;
        private int RTimerDirection;
        /// <summary>
        /// Index of the last visible row; the arrays built in SizeChanged hold Lines + 1 entries.
        /// </summary>
        private int Lines;
        /// <summary>
        /// Zero-based block under the mouse at the press, or -1 when the press was not on a row.
        /// </summary>
        private int InLine = -1;
        /// <summary>
        /// Index of the last row to draw, or -1 when nothing is to be drawn.
        /// </summary>
        private int ListCount = -1;
        /// <summary>
        /// Zero-based block shown in row 0; row t shows block TopIndex + t, which Paint reads from
        /// Blocks[TopIndex + t + 1].
        /// </summary>
        private int TopIndex;
        private JalreRio.ToolPath AP;
        private List<JalreRio.ToolPath.Blocks> Blocks;
        private bool VisualStyle;
        /// <summary>
        /// Blocks the handling in GCodeBox_MouseUp after a double-click, or once a press has
        /// already been handled.
        /// </summary>
        private bool DontDoMouseUp;
        private System.ComponentModel.IContainer components;
        public Button Slider;

        public delegate void BlockChangedEvent(int Block);
        public delegate void GetInformationEvent(int Block);
        public delegate void RunFromHereEvent(int Block);
        public delegate void SliderSizeChangedEvent();
        public event RunFromHereEvent RunFromHere;
        public event BlockChangedEvent BlockChanged;
        public event GetInformationEvent GetInformation;
        public event SliderSizeChangedEvent SliderSizeChanged;

        Brush HighlightBrush = SystemBrushes.Highlight;
        Brush LowlightBrush = SystemBrushes.ControlDark;

        Brush WorkBrush = SystemBrushes.ControlText;
        Brush DWorkBrush = SystemBrushes.ControlText;
        Brush TraverseBrush = Brushes.HotPink;
        Brush DTraverseBrush = Brushes.HotPink;
        Brush ErrorBrush = Brushes.Gray;
        Brush DErrorBrush = Brushes.Gray;
        Brush DoneBrush = Brushes.LimeGreen;
        Brush DDoneBrush = Brushes.LimeGreen;

        Color NewBackColor = Color.Silver;
        Color BorderColor = Color.White;

        Brush SliderBrush = Brushes.Black;
        Brush DSliderBrush = Brushes.Gray;

        /// <summary>
        /// Fill for the selected row in the plain style while the slider has focus; the getter
        /// recovers the colour by wrapping the brush in a pen.
        /// </summary>
        public Color HighlightColor
        {
            get
            {
                Pen P = new Pen(HighlightBrush);
                return P.Color;
            }
            set
            {
                HighlightBrush = new Pen(value).Brush;
                int Delta = (value.R + value.G + value.B) / 3;
            }
        }

        /// <summary>
        /// Fill for the selected row in the plain style while the slider lacks focus.
        /// </summary>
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

        public Color DoneColor
        {
            get
            {
                return new Pen(DoneBrush).Color;
            }
            set
            {
                // Each status colour also keeps a second brush with alpha Interface.DisabledAlfa,
                // which Paint uses while the slider is disabled.
                DDoneBrush = new Pen(Color.FromArgb(Interface.DisabledAlfa, value)).Brush;
                DoneBrush = new Pen(value).Brush;
            }
        }

        public Color WorkColor
        {
            get
            {
                return new Pen(WorkBrush).Color;
            }
            set
            {
                DWorkBrush = new Pen(Color.FromArgb(Interface.DisabledAlfa, value)).Brush;
                WorkBrush = new Pen(value).Brush;
            }
        }

        public Color TraverseColor
        {
            get
            {
                return new Pen(TraverseBrush).Color;
            }
            set
            {
                DTraverseBrush = new Pen(Color.FromArgb(Interface.DisabledAlfa, value)).Brush;
                TraverseBrush = new Pen(value).Brush;
            }
        }

        public Color ErrorColor
        {
            get
            {
                return new Pen(ErrorBrush).Color;
            }
            set
            {
                DErrorBrush = new Pen(Color.FromArgb(Interface.DisabledAlfa, value)).Brush;
                ErrorBrush = new Pen(value).Brush;
            }
        }

        int CornerRadius = 10;
        Pen BorderPen = Pens.White;
        Pen BorderDPen = Pens.White;
        /// <summary>
        /// Faint separator that the plain style draws between the text column and the slider
        /// column.
        /// </summary>
        Pen SLine = new Pen(Color.FromArgb(32, 0, 0, 0));
        public int[] BlocksAttrib { get; set; }

        /// <summary>
        /// Loads Interface.RadPC.MainPath and resets the view to the first block; Rec must already
        /// exist from SizeChanged, because the BlockNumber assignment indexes it.
        /// </summary>
        public void Initialize()
        {
            TopIndex = 0;
            myValue = 0;
            AP = Interface.RadPC.MainPath;
            Blocks = AP.BlockArray;
            myBlockCount = AP.BlockCount;
            // With no blocks, a ListCount of -1 makes Paint draw no rows and SetInformationEvent
            // raise nothing, and a step of 1 keeps the slider at the top.
            if (AP.BlockCount == 0)
            {
                myMoveStep = 1;
                ListCount = -1;
            }
            else
            {
                // Slider travel is the client height less one scaled block height, spread over the
                // blocks so that the last value puts the slider at the bottom; e.g. 217.5 pixels
                // of travel over 100 blocks gives about 2.2 pixels per block.
                myMoveStep = (this.ClientRectangle.Height - Interface.ScaleFactor * Interface.BlockHeight + Interface.Space - 0.5F) / myBlockCount;
                // Rows 0 to ListCount are drawn, so a short program shows all of its blocks and a
                // long one fills all Lines + 1 rows.
                ListCount = Math.Min(Lines, myBlockCount);
            }
            BlockNumber = 1;
        }

        public GCodeBox()
        {
            // A factor of 1 makes each row one scaled block high; SizeChanged divides by this
            // value.
            LineFactor = 1;
            InitializeComponent();
            RTimer.Tick += new EventHandler(RTimer_Tick);
            RTimer.Interval = 500;
            // Painting happens only in the paint handler and is double-buffered, so the list does
            // not flicker while auto-repeat steps through it.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.Selectable, true);
            this.MouseWheel += new MouseEventHandler(GCodeBox_MouseWheel);
            SF.Alignment = StringAlignment.Center;
            SF.LineAlignment = StringAlignment.Center;


        }

        /// <summary>
        /// Switches to the rounded-outline style; call it before the control loads and is sized,
        /// since GCodeBox_Load hooks Slider_Paint and SizeChanged builds the outline paths only
        /// when VisualStyle is set.
        /// </summary>
        public void SetColors(Color BackColor, Color BorderColor, int CornerRadius)
        {
            VisualStyle = true;
            NewBackColor = BackColor;
            this.BorderColor = BorderColor;
            BorderPen = new Pen(BorderColor, 1);
            // The disabled outline blends the background and border colours.
            BorderDPen = new Pen(MelneNex.Function.GetAverageColor(BackColor, BorderColor), 1);
            this.CornerRadius = CornerRadius;
            SliderBrush = new Pen(this.ForeColor).Brush;
            DSliderBrush = new Pen(Color.FromArgb(Interface.DisabledAlfa, ForeColor)).Brush;
        }

        /// <summary>
        /// Draws the one-based number of the selected block, centred on the slider.
        /// </summary>
        private void Slider_Paint(object sender, PaintEventArgs e)
        {
            // With fewer than two blocks there is nothing to choose, so no number is shown.
            if (myBlockCount < 2)
                return;
            string S = (myValue + 1).ToString();
            float W = e.Graphics.MeasureString(S, Slider.Font).Width;
            float W2 = Slider.Width - 16;
            e.Graphics.TranslateTransform(Slider.Width * 0.5f, Slider.Height * 0.5f);
            // Text that is too wide is squeezed horizontally only; e.g. a 77 pixel slider leaves
            // 61 pixels, so 80 pixel text is scaled by 0.7625.
            if (W > W2)
                e.Graphics.ScaleTransform(W2 / W, 1F);
            if (this.Enabled)
            {
                e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                e.Graphics.TextContrast = 0;
                e.Graphics.DrawString(S, Slider.Font, SliderBrush, 0, 0, SF);
            }
            else
            {
                e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                e.Graphics.DrawString(S, Slider.Font, DSliderBrush, 0, 0, SF);
            }
        }

        /// <summary>
        /// After the first 500 ms delay the timer repeats every 100 ms; a press on a row steps one
        /// block toward it, and a press outside the rows pages by Lines.
        /// </summary>
        void RTimer_Tick(object sender, EventArgs e)
        {
            RTimer.Interval = 100;
            RTimerActivate = true;
            if (InLine != -1)
                Value += RTimerDirection;
            else
                Value += RTimerDirection * Lines;
        }

        public float LineFactor { get; set; }

        private GraphicsPath HighLightGP;
        /// <summary>
        /// Recomputes how many rows fit, and the per-row rectangle and text origin that Paint and
        /// BlockNumber index by row.
        /// </summary>
        private void GCodeBox_SizeChanged(object sender, EventArgs e)
        {
            if (VisualStyle)
            {
                HighLightGP = new GraphicsPath();
                int BWidth = Convert.ToInt32(Interface.ScaleFactor * Interface.BlockWidth) - Interface.Space;
                int BHeight = Convert.ToInt32(Interface.ScaleFactor * Interface.BlockHeight) - Interface.Space;
                // E.g. a 278 pixel control with 30 pixel blocks and a factor of 1 gives 278 / 30 =
                // 9.27, converted to 9, so rows 0 to 9, each 27.8 pixels high.
                Lines = Convert.ToInt32(this.Height / (LineFactor * BHeight));
                // ListCount can only shrink here, so enlarging the control shows no more rows
                // until Initialize runs again.
                ListCount = Math.Min(ListCount, Lines);
                // The slider keeps its Top and is pinned to the right edge, one scaled block wide
                // and high.
                Slider.SetBounds(this.Width - BWidth, Slider.Top, BWidth, BHeight);
                // Row text is clipped to the area left of the slider column.
                ClipRec = new Rectangle(0, 0, this.Width - BWidth, this.Height);
                int L1 = Lines + 1;
                P = new Point[L1];
                Rec = new Rectangle[L1];
                GRec = new GraphicsPath[L1];
                float LineHeight = ((float)this.Height / (float)L1);
                float StringY = LineHeight;
                SizeF SS = this.CreateGraphics().MeasureString("0", this.Font);
                // Offset that centres one line of text vertically in a row, plus one pixel.
                float Delta = (StringY - SS.Height) * 0.5F + 1;
                for (int t = 0; t <= Lines; t++)
                {
                    GRec[t] = new GraphicsPath();
                    // Rounded outline for row t, used as the selection frame in this style.
                    SetRec(GRec[t], new Rectangle(1, Convert.ToInt32(t * LineHeight), Slider.Left - 1, Convert.ToInt32(LineHeight)));
                    Rec[t] = new Rectangle(1, Convert.ToInt32(t * LineHeight), Slider.Left - 1, Convert.ToInt32(LineHeight));
                    P[t] = new Point(Interface.Space, Convert.ToInt32(Delta + LineHeight * t));
                }
                LR = new Rectangle(0, 0, Slider.Left, this.Height - 1);
                // Raised only in the rounded style, after the slider has been resized.
                SliderSizeChanged?.Invoke();
            }
            else
            {
                int BWidth = Convert.ToInt32(Interface.ScaleFactor * Interface.BlockWidth) - Interface.Space;
                int BHeight = Convert.ToInt32(Interface.ScaleFactor * Interface.BlockHeight) - Interface.Space;
                Lines = Convert.ToInt32(this.Height / (LineFactor * BHeight));
                ListCount = Math.Min(ListCount, Lines);
                Slider.SetBounds(this.Width - BWidth, Slider.Top, BWidth, BHeight);
                ClipRec = new Rectangle(0, 0, this.Width - BWidth, this.Height);
                int L1 = Lines + 1;
                P = new Point[L1];
                Rec = new Rectangle[L1];
                GRec = new GraphicsPath[L1];
                float LineHeight = ((float)this.Height / (float)L1);
                float StringY = LineHeight;
                SizeF SS = this.CreateGraphics().MeasureString("0", this.Font);
                float Delta = (StringY - SS.Height) * 0.5F + 1;
                for (int t = 0; t <= Lines; t++)
                {
                    Rec[t] = new Rectangle(1, Convert.ToInt32(t * LineHeight), Slider.Left - 1, Convert.ToInt32(LineHeight));
                    P[t] = new Point(Interface.Space, Convert.ToInt32(Delta + LineHeight * t));
                }
                LR = new Rectangle(0, 0, Slider.Left, this.Height - 1);
            }
        }

        /// <summary>
        /// Traces a closed rounded rectangle clockwise from the top edge, with quarter arcs of
        /// radius CornerRadius in 2R-square boxes at each corner; width and height are reduced by
        /// one so the outline stays inside the rectangle's pixels.
        /// </summary>
        private void SetRec(GraphicsPath GP, Rectangle Rec)
        {
            int R = CornerRadius;
            int D = 2 * R;
            int W = Rec.Width - 1;
            int H = Rec.Height - 1;
            GP.AddLine(Rec.Left + R, Rec.Top, Rec.Left + W - R, Rec.Top);
            GP.AddArc(Rec.Left + W - D, Rec.Top, D, D, 270, 90);
            GP.AddLine(Rec.Left + W, Rec.Top + R, Rec.Left + W, Rec.Top + H - R);
            GP.AddArc(Rec.Left + W - D, Rec.Top + H - D, D, D, 0, 90);
            GP.AddLine(Rec.Left + W - R, Rec.Top + H, Rec.Left + R, Rec.Top + H);
            GP.AddArc(Rec.Left, Rec.Top + H - D, D, D, 90, 90);
            GP.AddLine(Rec.Left, Rec.Top + H - R, Rec.Left, Rec.Top + R);
            GP.AddArc(Rec.Left, Rec.Top, D, D, 180, 90);
        }

        private Point[] P;
        private Rectangle[] Rec;
        private GraphicsPath[] GRec;
        private Rectangle Highlight;
        private GraphicsPath GHighlight;
        private Rectangle LR;
        private Rectangle ClipRec;

        /// <summary>
        /// Records the grab point and treats each press as a click until the mouse moves.
        /// </summary>
        private void Slider_MouseDown(object sender, MouseEventArgs e)
        {
            YYY = e.Y;
            MouseMoved = false;
        }

        private void Slider_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && myBlockCount > 0)
            {
                MouseMoved = true;
                // e.Y is relative to the slider, which moves with the value, so the offset from
                // the grab point converts to whole blocks; e.g. 7 pixels down at 2.2 pixels per
                // block truncates 3.18 to 3.
                Value = myValue + Convert.ToInt32(Math.Truncate((e.Y - YYY) / myMoveStep));
            }
        }

        /// <summary>
        /// Central setter for every user-driven change: it clamps to 0..myBlockCount, and only a
        /// real change moves the selection and raises GetInformation.
        /// </summary>
        int Value
        {
            get
            {
                return myValue;
            }
            set
            {
                if (value > myBlockCount)
                    value = myBlockCount;
                if (value < 0)
                    value = 0;
                if (value != myValue)
                {
                    BlockNumber = value + 1;
                    SetInformationEvent();
                }
            }
        }

        /// <summary>
        /// One-based public selection; setting it stores the zero-based index, scrolls just enough
        /// to keep it visible, moves the slider, repaints and raises BlockChanged even when the
        /// value is unchanged.
        /// </summary>
        public int BlockNumber
        {
            get
            {
                return myValue + 1;
            }
            set
            {
                value--;
                myValue = value;

                if (value > TopIndex + Lines)
                    TopIndex = value - Lines;
                else
                    if (value < TopIndex)
                        TopIndex = value;

                // The selection frame is the row rectangle or path at the selection's offset from
                // the top row.
                Highlight = Rec[value - TopIndex];
                GHighlight = GRec[value - TopIndex];

                Slider.Top = Convert.ToInt32(value * myMoveStep);
                this.Invalidate();
                BlockChanged?.Invoke(myValue + 1);
            }
        }

        /// <summary>
        /// A click without a drag steps one block when it lands more than a quarter of the slider's
        /// height from its middle; e.g. for a 62 pixel slider, Y below 16 steps up and Y above 46
        /// steps down.
        /// </summary>
        private void Slider_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && !MouseMoved)
            {
                int H2 = e.Y - Slider.ClientRectangle.Height / 2;
                if (Math.Abs(H2) > Slider.ClientRectangle.Height / 4)
                    Value = myValue + Math.Sign(H2);
            }
        }

        /// <summary>
        /// Completes a press begun in GCodeBox_MouseDown; the timer is stopped first so that no
        /// tick follows the release.
        /// </summary>
        private void GCodeBox_MouseUp(object sender, MouseEventArgs e)
        {
            RTimer.Stop();

            if (Interface.StaticInterface.EditMode)
                return;

            if (DontDoMouseUp)
                return;

            // If auto-repeat never fired, a left click selects the pressed row, or pages by Lines
            // toward the press when it missed every row.
            if (!RTimerActivate && e.Button == MouseButtons.Left)
            {
                RTimerActivate = false;
                if (InLine != -1)
                {
                    Value = InLine;
                    // In the text column the host is told again, even when Value did not change.
                    if (e.X < Rec[0].Right)
                        SetInformationEvent();
                    return;
                }
                else
                    Value += GetDirection(e.Y) * Lines;
            }
            else if (e.Button == MouseButtons.Right && InLine != -1)
            {
                // A right click on a row while the machine is not running selects it and shows
                // that block's trimmed text.
                if ((Interface.RadPC.Status.Control & JalreRio.Driver.Controls.Running) == 0)
                {
                    Value = InLine;
                    if (Blocks != null)
                    {
                        string StrX = Blocks[BlockNumber].Text.Trim();
                        if (StrX.Length > 0)
                            System.Windows.Forms.MessageBox.Show(StrX, "GCode");
                    }
                    return;
                }
            }
            // Reset so that a later release without a fresh press does nothing.
            InLine = -1;
            DontDoMouseUp = true;
        }

        /// <summary>
        /// Ignored in edit mode; a double left click in the text column raises RunFromHere for the
        /// selected block, a single left press starts auto-repeat and records the row and
        /// direction, and a right press only records the row.
        /// </summary>
        private void GCodeBox_MouseDown(object sender, MouseEventArgs e)
        {
            if (Interface.StaticInterface.EditMode)
                return;

            DontDoMouseUp = false;
            InLine = -1;
            if (e.Button == MouseButtons.Left)
            {
                if (e.Clicks > 1)
                {
                    // ListCount of 0 or more means the program has blocks.
                    if (ListCount >= 0)
                        if (e.X < Rec[0].Right)
                            if (RunFromHere != null)
                            {
                                RunFromHere.Invoke(myValue + 1);
                                this.Invalidate();
                            }
                    DontDoMouseUp = true;
                    return;
                }
                RTimerActivate = false;
                RTimer.Interval = 500;
                RTimer.Start();
                for (int t = 0; t <= Lines; t++)
                {
                    if (e.X >= Rec[t].Left && e.X <= Rec[t].Right && e.Y >= Rec[t].Top && e.Y <= Rec[t].Bottom)
                    {
                        InLine = TopIndex + t;
                        {
                            // Repeat moves toward the pressed block; pressing the selected block
                            // scrolls up in the top row and down in the bottom row, and otherwise
                            // leaves the selection where it is.
                            RTimerDirection = Math.Sign(InLine - Value);
                            if (RTimerDirection == 0)
                            {
                                if (t == 0)
                                    RTimerDirection = -1;
                                if (t == Lines)
                                    RTimerDirection = 1;
                            }
                        }
                        return;
                    }
                }
                // Off the rows, which end at the slider's left edge, the direction is taken
                // relative to the slider.
                RTimerDirection = GetDirection(e.Y);
                return;
            }
            else
                if (e.Button == MouseButtons.Right)
            {
                for (int t = 0; t <= Lines; t++)
                {
                    if (e.X >= Rec[t].Left && e.X <= Rec[t].Right && e.Y >= Rec[t].Top && e.Y <= Rec[t].Bottom)
                    {
                        InLine = TopIndex + t;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Returns 1 below the slider's lower edge, -1 above its top, and 0 on the slider.
        /// </summary>
        private int GetDirection(int Y)
        {
            if (Y > Slider.Top + Interface.BlockHeight - Interface.Space)
                return 1;
            else if (Y < Slider.Top)
                return -1;
            else
                return 0;
        }

        /// <summary>
        /// Slider focus changes repaint the list, since the plain style fills the selection
        /// according to focus; Slider_Paint is hooked only if SetColors ran first.
        /// </summary>
        private void GCodeBox_Load(object sender, EventArgs e)
        {
            Slider.GotFocus += new EventHandler(GCodeBox_GotFocus);
            Slider.LostFocus += new EventHandler(GCodeBox_LostFocus);
            if (VisualStyle)
                Slider.Paint += new PaintEventHandler(Slider_Paint);
        }

        private void GCodeBox_LostFocus(object sender, EventArgs e)
        {
            this.Invalidate();

        }

        private void GCodeBox_GotFocus(object sender, EventArgs e)
        {
            this.Invalidate();
        }

        private void GCodeBox_MouseWheel(object sender, MouseEventArgs e)
        {
            // A wheel turn away from the user (positive Delta) goes one block back, whatever the
            // notch size.
            Value = Value - Math.Sign(e.Delta);
        }

        /// <summary>
        /// Draws rows 0 to ListCount: blocks before AP.BlockNumber in the done colour, others in
        /// the work colour when Interrupt is above zero, else in the traverse colour.
        /// </summary>
        private void GCodeBox_Paint(object sender, PaintEventArgs e)
        {
            if (VisualStyle)
            {
                if (Slider.Enabled)
                {
                    e.Graphics.SetClip(ClipRec);
                    // Row t shows block number t + TopIndex + 1, which is also its index in Blocks
                    // and its label when ShowLineNumber is set.
                    for (int t = 0; t <= ListCount; t++)
                    {
                        int X = t + TopIndex + 1;
                        JalreRio.ToolPath.Blocks D = Blocks[X];
                        string TT = D.Text;
                        Brush tp;
                        if (AP.BlockNumber > X)
                            tp = DoneBrush;
                        else
                            if (D.Interrupt > 0)
                            tp = WorkBrush;
                        else
                            tp = TraverseBrush;
                        e.Graphics.DrawString(ShowLineNumber ? X.ToString() + " : " + TT : TT, this.Font, tp, P[t]);
                    }

                    e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                    e.Graphics.DrawPath(BorderPen, GHighlight);
                }
                else
                {
                    // A disabled slider uses the translucent status brushes and the blended border
                    // pen.
                    e.Graphics.SetClip(ClipRec);
                    for (int t = 0; t <= ListCount; t++)
                    {
                        int X = t + TopIndex + 1;
                        JalreRio.ToolPath.Blocks D = Blocks[X];
                        string TT = D.Text;
                        Brush tp;
                        if (AP.BlockNumber > X)
                            tp = DDoneBrush;
                        else
                            if (D.Interrupt > 0)
                            tp = DWorkBrush;
                        else
                            tp = DTraverseBrush;
                        e.Graphics.DrawString(ShowLineNumber ? X.ToString() + " : " + TT : TT, this.Font, tp, P[t]);
                    }

                    e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                    e.Graphics.DrawPath(BorderDPen, GHighlight);
                }
            }
            else
            {
                // Plain style: the selection is filled before the text, brighter while the slider
                // has focus, and the separator is drawn before clipping hides the slider column.
                e.Graphics.FillRectangle(Slider.Focused ? HighlightBrush : LowlightBrush, Highlight);
                e.Graphics.DrawLine(SLine, ClipRec.Width, 0, ClipRec.Width, ClipRec.Height);
                e.Graphics.SetClip(ClipRec);
                for (int t = 0; t <= ListCount; t++)
                {
                    int X = t + TopIndex + 1;
                    JalreRio.ToolPath.Blocks D = Blocks[X];
                    string TT = D.Text;
                    Brush tp;
                    if (AP.BlockNumber > X)
                        tp = DoneBrush;
                    else
                        if (D.Interrupt > 0)
                        tp = WorkBrush;
                    else
                        tp = TraverseBrush;
                    e.Graphics.DrawString(ShowLineNumber ? X.ToString() + " : " + TT : TT, this.Font, tp, P[t]);
                }
            }
        }

        /// <summary>
        /// Oemplus steps back like Up and OemMinus forward like Down; PageUp and PageDown move by
        /// Lines; Home and End go to the clamped limits.
        /// </summary>
        private void Slider_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyData)
            {
                case Keys.Up:
                case Keys.Oemplus:
                    Value = Value - 1;
                    break;

                case Keys.Down:
                case Keys.OemMinus:
                    Value = Value + 1;
                    break;

                case Keys.PageUp:
                    Value = Value - Lines;
                    break;

                case Keys.PageDown:
                    Value = Value + Lines;
                    break;

                case Keys.Home:
                    Value = 0;
                    break;

                case Keys.End:
                    Value = myBlockCount;
                    break;
            }
        }

        /// <summary>
        /// Entering or hovering over the control or its slider all end here, which reports the
        /// current block.
        /// </summary>
        private void GCodeBox_Enter(object sender, EventArgs e)
        {
            SetInformationEvent();
        }

        private void SetInformationEvent()
        {
            // Raised only when the Running bit is clear and the program is not empty.
            if ((Interface.RadPC.Status.Control & JalreRio.Driver.Controls.Running) == 0)
                if (ListCount >= 0)
                    if (GetInformation != null)
                        GetInformation.Invoke(myValue + 1);
        }

        /// <summary>
        /// Prefixes each row with its block number and " : ".
        /// </summary>
        public bool ShowLineNumber
        { get; set; }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the slider and wires its mouse, key and focus handlers; MouseEnter goes to the
        /// same handler as Enter.
        /// </summary>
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
            this.Slider.Enter += new System.EventHandler(this.GCodeBox_Enter);
            this.Slider.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Slider_KeyDown);
            this.Slider.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Slider_MouseDown);
            this.Slider.MouseEnter += new System.EventHandler(this.GCodeBox_Enter);
            this.Slider.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Slider_MouseMove);
            this.Slider.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Slider_MouseUp);
            // 
            // GCodeBox
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.Slider);
            this.DoubleBuffered = true;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "GCodeBox";
            this.Size = new System.Drawing.Size(409, 278);
            this.Load += new System.EventHandler(this.GCodeBox_Load);
            this.SizeChanged += new System.EventHandler(this.GCodeBox_SizeChanged);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.GCodeBox_Paint);
            this.Enter += new System.EventHandler(this.GCodeBox_Enter);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GCodeBox_MouseDown);
            this.MouseEnter += new System.EventHandler(this.GCodeBox_Enter);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.GCodeBox_MouseUp);
            this.ResumeLayout(false);
        }
    }
}
