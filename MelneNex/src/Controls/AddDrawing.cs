/*
 * A dialog that previews a drawing in a picture box next to a column of parameter inputs created
 * at runtime through the AddParameter overloads. Each input's change handler clears the shared
 * Drawing, raises SomethingChanged with the drawing, a name-to-control map and the sending control
 * so a subscriber can refill the drawing, and then invalidates the picture box. The Paint handler
 * fits the points of Drawing.Objects into the box and draws every layer on top of one another.
 * AddParameter calls must come before the form loads, because Load stacks every control whose Tag
 * is null from top to bottom. Add raises SomethingChanged a last time with a null drawing before
 * closing with DialogResult.OK, and the window bounds are kept in a static field and reused by the
 * next instance.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;
namespace MelneNex.Controls
{
    public partial class AddDrawing : Form
    {
        /// <summary>
        /// Filled by SomethingChanged subscribers after each Clear and read only by
        /// MainPictureBox_Paint.
        /// </summary>
        public DrawingClass Drawing = new DrawingClass();

        /// <summary>
        /// Static, so the bounds saved in FormClosing are shared by every instance and restored in
        /// the next Load; Empty means no instance has closed yet.
        /// </summary>
        public static Rectangle MyBounds = Rectangle.Empty;

        /// <summary>
        /// Parameter has the implicit value 0, between Cancel (-1) and Ok (+1).
        /// </summary>
        public enum FeedbackFlag
        {
            Parameter,
            Ok = +1,
            Cancel = -1
        }
        /// <summary>
        /// Sender is null for the call made during Load, and Drawing is null for the final call
        /// made by Add_Click, so handlers must accept both.
        /// </summary>
        public delegate void SomethingChangedEvent(DrawingClass Drawing, Dictionary<string, Control> Controls, Control Sender);
        public event SomethingChangedEvent SomethingChanged = null;


        /// <summary>
        /// One drawable item: a polyline, a polygon, a set of junction centres or arc parameters,
        /// depending on which DrawingClass member holds it.
        /// </summary>
        public class DrawingObject
        {
            public PointF[] Points;
            public Color Color;
            /// <summary>
            /// Any nonzero value makes Paint draw the polyline with the gold slot pen, ignoring
            /// Color.
            /// </summary>
            public float SlotDepth;
            public float BevelAngle;
            public bool Outer;

            public DrawingObject(PointF[] Points, Color Color)
            {
                this.Points = Points;
                this.Color = Color;
            }

            public DrawingObject(PointF[] Points, Color Color, float BevelAngle, float SlotDepth)
            {
                this.Points = Points;
                this.Color = Color;
                this.BevelAngle = BevelAngle;
                this.SlotDepth = SlotDepth;
            }

            public DrawingObject(PointF[] Points, Color Color, float BevelAngle, float SlotDepth, bool Outer)
            {
                this.Points = Points;
                this.Color = Color;
                this.BevelAngle = BevelAngle;
                this.SlotDepth = SlotDepth;
                this.Outer = Outer;
            }
        }

        /// <summary>
        /// Groups the preview layers; Paint draws them as dashes, fill, junctions, arc, objects and
        /// then arrows, so later layers cover earlier ones.
        /// </summary>
        public class DrawingClass
        {
            public List<DrawingObject> Objects = new List<DrawingObject>();
            public List<DrawingObject> Arrows = new List<DrawingObject>();
            public List<DrawingObject> Dashes = new List<DrawingObject>();
            public DrawingObject FillRegion;
            public DrawingObject Junctions;
            public DrawingObject Arc;
            public bool PreCut;

            public DrawingClass()
            {
            }

            /// <summary>
            /// Junctions, Arc and PreCut are not reset here, so they remain from one refresh to the
            /// next unless the subscriber replaces them.
            /// </summary>
            public void Clear()
            {
                Objects.Clear();
                Arrows.Clear();
                Dashes.Clear();
                FillRegion = null;
            }
        }

        /// <summary>
        /// Pens are created once here; Paint rescales their widths or transforms on every repaint
        /// to match the current zoom.
        /// </summary>
        public AddDrawing(string Title, Font Font, Color PictureBackColor)
        {
            InitializeComponent();
            Text = Title;
            this.Font = Font;

            MainPictureBox.BackColor = PictureBackColor;
            MPen = new Pen(Color.Black, 2) { LineJoin = LineJoin.Round };
            MPenSlot = new Pen(Color.Gold, 2) { LineJoin = LineJoin.Round };
            APen = new Pen(Color.Black, 3) { LineJoin = LineJoin.Round };
            APen.StartCap = APen.EndCap = LineCap.ArrowAnchor;
            APen.ScaleTransform(0.4F, 0.4F);
            ArcPen = new Pen(Color.Black, 3) { LineJoin = LineJoin.Round };
            ArcPen.StartCap = ArcPen.EndCap = LineCap.ArrowAnchor;
            ArcPen.ScaleTransform(0.4F, 0.4F);
            ArcPen2 = new Pen(Color.Black, 3);
            ArcPen2.ScaleTransform(0.4F, 0.4F);
            // Width 0 makes GDI+ draw a one-pixel line whatever the graphics transform.
            DPen = new Pen(Color.Silver, 0) { DashStyle = DashStyle.Dash };
        }
        /// <summary>
        /// Tab index for the next added parameter, so tab order follows the order of AddParameter
        /// calls.
        /// </summary>
        private int TIndex;
        private Pen MPen, MPenSlot, APen, DPen, ArcPen, ArcPen2;
        /// <summary>
        /// Lays out the parameter controls, then produces the first preview.
        /// </summary>
        private void AddDrawing_Load(object sender, EventArgs e)
        {
            if (MyBounds != Rectangle.Empty) Bounds = MyBounds;
            int Top = 10;
            // Only controls with a null Tag are placed; designer controls keep the "@" tag.
            // ListLeft is skipped because it takes the same Top as ListRight, beside it. Each
            // control sits 8 px below the one before it.
            foreach (Control C in Controls)
                if (C.Tag == null && C.Name != "ListLeft")
                {
                    C.Top = Top;
                    if (C.Name == "ListRight") Controls["ListLeft"].Top = Top;
                    Top += C.Height + 8;
                }
            // If the stacked controls run past the buttons, the form grows by the overflow;
            // otherwise a grid that is the last control in the collection is stretched to end 8 px
            // above Cancel.
            if (Top > Cancel.Top) Height += (Top - Cancel.Top);
            else
            {
                if (Controls[Controls.Count - 1] == ListMC) ListMC.Height = Cancel.Top - ListMC.Top - 8;
                if (Controls[Controls.Count - 1] == ListRight) ListLeft.Height = ListRight.Height = Cancel.Top - ListRight.Top - 8;
            }
            // Bottom anchoring is added only after the heights are set, so the grids then grow
            // with the form.
            ListMC.Anchor |= AnchorStyles.Bottom;
            ListLeft.Anchor |= AnchorStyles.Bottom;
            ListRight.Anchor |= AnchorStyles.Bottom;
            Drawing.Clear();
            SomethingChanged?.Invoke(Drawing, GetControls(), null);
            MainPictureBox.Invalidate();
            // Selecting each parameter control in collection order leaves focus on the last one.
            foreach (Control C in Controls)
                if (C.Tag == null) C.Select();
        }
        /// <summary>
        /// Shows the designer grid ListMC, with one text column per HeaderName entry. HeaderText
        /// and BackColor need at least as many entries.
        /// </summary>
        public Control AddParameter(string[] HeaderName, string[] HeaderText, Color[] BackColor)
        {
            var C = ListMC;
            // With the designer layout the grid starts at 297 + 8 = 305 and is 615 - 297 - 8 = 310
            // wide, which matches its designer size.
            C.SetBounds(MainPictureBox.Right + 8, 8, Cancel.Right - MainPictureBox.Right - 8, C.Height);
            C.TabIndex = TIndex++;
            // Edits, user deletions and added rows, including pasted ones, all lead to
            // C_CellValueChanged and so to a redraw.
            C.CellValueChanged += C_CellValueChanged;
            C.UserDeletedRow += C_UserDeletedRow;
            C.RowsAdded += C_RowsAdded;
            C.Visible = true;
            // A null Tag is what makes Load place this grid and GetControls report it.
            C.Tag = null;
            for(int i=0;i< HeaderName.Length; i++)
            {
                DataGridViewColumn Column = new DataGridViewTextBoxColumn();
                Column.Name = HeaderName[i];
                Column.HeaderText = HeaderText[i];
                Column.SortMode = DataGridViewColumnSortMode.NotSortable;
                Column.DefaultCellStyle.BackColor = BackColor[i];
                Column.FillWeight = 50;
                Column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                C.Columns.Add(Column);
            }
            Controls.Add(C);
            return C;
        }
        /// <summary>
        /// Shows ListLeft and ListRight side by side with equal widths and returns both.
        /// </summary>
        public Control[] AddParameter(string[] LeftHeaderName, string[] LeftHeaderText, Color LeftBackColor, string[] RightHeaderName, string[] RightHeaderText, Color RightBackColor)
        {
            // With the designer layout: (615 - 297 - 16) / 2 = 151, so the left grid is at 305 and
            // the right grid at 297 + 151 + 16 = 464.
            int ColumWidth = (Cancel.Right - MainPictureBox.Right - 16) / 2;
            // Two left headers give two text columns weighted 60/40. Any other count gives a check
            // box first column and weights 25/50/25, which allows at most three columns. The right
            // grid follows the same choice, so its header count must fit it.
            bool ValWithBox = LeftHeaderName.Length == 2;
            int[] ColWidth = ValWithBox ? new int[] { 60, 40 } : new int[] { 25, 50, 25 };
            Control[] C = new Control[]
            {
                ListLeft,
                ListRight
            };
            DataGridView L = ListLeft as DataGridView;
            L.RowHeadersWidth = ValWithBox ? 24 : 16;
            L.SetBounds(MainPictureBox.Right + 8, 8, ColumWidth, L.Height);
            L.TabIndex = TIndex++;
            // Check box clicks are committed at once (see C_CellContentClick), so ticking a box
            // redraws immediately.
            L.CellContentClick += C_CellContentClick;
            L.CellValueChanged += C_CellValueChanged;
            L.UserDeletedRow += C_UserDeletedRow;
            L.RowsAdded += C_RowsAdded;
            L.Visible = true;
            L.Tag = null;
            for (int i = 0; i < LeftHeaderName.Length; i++)
            {
                DataGridViewColumn Column;
                if (ValWithBox) Column = new DataGridViewTextBoxColumn();
                else if (i == 0) Column = new DataGridViewCheckBoxColumn();
                else Column = new DataGridViewTextBoxColumn();
                Column.Name = LeftHeaderName[i];
                Column.HeaderText = LeftHeaderText[i];
                Column.SortMode = DataGridViewColumnSortMode.NotSortable;
                Column.DefaultCellStyle.BackColor = LeftBackColor;
                Column.FillWeight = ColWidth[i];
                Column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                L.Columns.Add(Column);
            }
            Controls.Add(L);
            L = ListRight as DataGridView;
            C[1] = L;
            L.RowHeadersWidth = ValWithBox ? 24 : 16;
            L.SetBounds(MainPictureBox.Right + ColumWidth + 16, 8, ColumWidth, L.Height);
            L.TabIndex = TIndex++;
            L.CellContentClick += C_CellContentClick;
            L.CellValueChanged += C_CellValueChanged;
            L.UserDeletedRow += C_UserDeletedRow;
            L.RowsAdded += C_RowsAdded;
            L.Visible = true;
            L.Tag = null;
            for (int i = 0; i < RightHeaderName.Length; i++)
            {
                DataGridViewColumn Column;
                if (ValWithBox) Column = new DataGridViewTextBoxColumn();
                else if (i == 0) Column = new DataGridViewCheckBoxColumn();
                else Column = new DataGridViewTextBoxColumn();
                Column.Name = RightHeaderName[i];
                Column.HeaderText = RightHeaderText[i];
                Column.SortMode = DataGridViewColumnSortMode.NotSortable;
                Column.DefaultCellStyle.BackColor = RightBackColor;
                Column.FillWeight = ColWidth[i];
                Column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                L.Columns.Add(Column);
            }
            Controls.Add(L);
            return C;
        }
        /// <summary>
        /// A DataGridView check box cell normally keeps its value uncommitted until the cell is
        /// left; committing here raises CellValueChanged on every click.
        /// </summary>
        void C_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView C = sender as DataGridView;
            C.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }
        /// <summary>
        /// Forwards with null event args; C_CellValueChanged uses only the sender.
        /// </summary>
        void C_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            C_CellValueChanged(sender, null);
        }
        void C_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
        {
            C_CellValueChanged(sender, null);
        }

        /// <summary>
        /// Shared refresh for all grids: clear, let the subscriber rebuild the drawing, then
        /// repaint.
        /// </summary>
        void C_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            Drawing.Clear();
            SomethingChanged?.Invoke(Drawing, GetControls(), sender==null ? null:sender as Control);
            MainPictureBox.Invalidate();
        }
        /// <summary>
        /// Adds a read-only InputCombo filled from List, showing Default, with a 112 px value box
        /// spanning the parameter column.
        /// </summary>
        public Control AddParameter(string Name, string Text, string[] List, string Default, Font Font)
        {
            InputCombo ComboLabel = new InputCombo();
            ComboLabel.ValueCombo.Font = Font;
            ComboLabel.BoxWidth = 112;
            ComboLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            ComboLabel.Name = Name;
            ComboLabel.LabelText = Text;
            ComboLabel.SetBounds(MainPictureBox.Right + 8, 8, Cancel.Right - MainPictureBox.Right - 8, ComboLabel.Height);
            ComboLabel.TabIndex = TIndex++;
            ComboLabel.ReadOnly = true;
            ComboLabel.FillList(List);
            ComboLabel.Text = Default;
            ComboLabel.ValueChanged += ComboLabel_ValueChanged;
            Controls.Add(ComboLabel);
            return ComboLabel;
        }
        void ComboLabel_ValueChanged(string Value, object sender)
        {
            Drawing.Clear();
            SomethingChanged?.Invoke(Drawing, GetControls(), (Control)sender);
            MainPictureBox.Invalidate();
        }

        private void LabelCombo_TextChanged(object sender, EventArgs e)
        {
            Drawing.Clear();
            SomethingChanged?.Invoke(Drawing, GetControls(), (Control)sender);
            MainPictureBox.Invalidate();
        }
        /// <summary>
        /// Adds a check box parameter whose NewCheckedChanged event triggers the usual clear,
        /// notify and repaint sequence.
        /// </summary>
        public Control AddParameter(string Name, string Text, bool Default)
        {
            BrinetoCheckBox CheckBox = new BrinetoCheckBox() { Anchor = AnchorStyles.Top | AnchorStyles.Right, Name = Name, Title = Text, Checked = Default };
            CheckBox.SetBounds(MainPictureBox.Right + 8, 8, Cancel.Right - MainPictureBox.Right - 8, CheckBox.Height);
            CheckBox.TabIndex = TIndex++;
            CheckBox.NewCheckedChanged += C_CheckedChanged;
            Controls.Add(CheckBox);
            return CheckBox;
        }
        void C_CheckedChanged(BrinetoCheckBox Sender, bool Checked)
        {
            Drawing.Clear();
            SomethingChanged?.Invoke(Drawing, GetControls(), Sender);
            MainPictureBox.Invalidate();
        }

        /// <summary>
        /// Adds a numeric input limited to Min..Max with the given Step and Precision; Enter moves
        /// to the next control.
        /// </summary>
        public Control AddParameter(string Name, string Text, float Min, float Max, float Step, int Precision, float Default, Color BackColor)
        {
            var C = new InputWUD();
            C.GoNextControlByEnter = true;
            C.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            C.Direct = true;
            C.Name = Name;
            C.Title = Text;
            C.Minimum = Min;
            C.Maximum = Max;
            C.Step = Step;
            C.Precision = Precision;
            C.Value = Default;
            C.TextBackColor = BackColor;
            C.TextWidth = 112;
            C.SetBounds(MainPictureBox.Right + 8, 8, Cancel.Right - MainPictureBox.Right - 8, C.Height);
            C.TabIndex = TIndex++;
            C.NewValueChanged += C_NewValueChanged;
            Controls.Add(C);
            return C;
        }

        void C_NewValueChanged(InputWUD Sender, float Value)
        {
            Drawing.Clear();
            SomethingChanged?.Invoke(Drawing, GetControls(), Sender);
            MainPictureBox.Invalidate();
        }
        /// <summary>
        /// Maps Name to control for every parameter control, meaning those with a null Tag;
        /// subscribers look up parameters by the names passed to AddParameter.
        /// </summary>
        Dictionary<string, Control> GetControls()
        {
            Dictionary<string, Control> Return = new Dictionary<string, Control>();
            // The first three entries of the collection are never included.
            for (int i = 3; i < Controls.Count; i++)
            {
                Control C = Controls[i];
                if (C.Tag == null) {
                    // Dictionary.Add throws ArgumentException if two included controls share a
                    // Name, so parameter names must be unique.
                    Return.Add(C.Name, C);
                }
            }
            return Return;
        }

        /// <summary>
        /// Returns 0 for null or for text that Single.TryParse, using the current culture, cannot
        /// read, because TryParse sets V to 0 on failure.
        /// </summary>
        float GetFloat(object Object)
        {
            float V = 0;
            if (Object != null) Single.TryParse(Object.ToString(), out V);
            return V;
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// A null Drawing tells the subscriber this is the final call, made before the dialog
        /// closes with OK.
        /// </summary>
        private void Add_Click(object sender, EventArgs e)
        {
            SomethingChanged?.Invoke(null, GetControls(), null);
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Fits the bounding box of Drawing.Objects into the picture box with a 10 px margin, keeps
        /// the aspect ratio, and flips y so it points up.
        /// </summary>
        private void MainPictureBox_Paint(object sender, PaintEventArgs e)
        {
            // Only Objects set the bounds; dashes, arrows, fill, junctions and the arc are drawn
            // in the same frame but may fall outside the box.
            if (Drawing.Objects.Count == 0) return; 
            float xMax = Single.MinValue, 
                  yMax = Single.MinValue, 
                  xMin = Single.MaxValue, 
                  yMin = Single.MaxValue;
            foreach (DrawingObject DO in Drawing.Objects)
                foreach (PointF P in DO.Points)
                {
                    if (P.X > xMax) xMax = P.X;
                    if (P.X < xMin) xMin = P.X;
                    if (P.Y > yMax) yMax = P.Y;
                    if (P.Y < yMin) yMin = P.Y;
                }
            // A single point gives zero extent in both directions, and the scale would divide by
            // zero.
            if (xMin == xMax && yMin == yMax) return; // Ignore infinitely narrow object

            Graphics G = e.Graphics;
            Size S = MainPictureBox.ClientSize;
            // Moves the origin to the box centre before the margin is subtracted, so the 20 px cut
            // is split equally, 10 px on each side.
            G.TranslateTransform(S.Width / 2, S.Height / 2);
            S.Width -= 20;
            S.Height -= 20;
            // Uses the axis that limits the fit. Example: data 100 x 50 in a 268 x 223 box gives
            // 100*223 = 22300 >= 50*268 = 13400, so the scale is 268/100 = 2.68 and the height
            // becomes 134, which fits. A zero extent on one axis picks the other axis.
            float Sclx = (xMax - xMin) * S.Height >= (yMax - yMin) * S.Width ? S.Width / (xMax - xMin) : S.Height / (yMax - yMin); 
            // A negative y scale makes y increase upward on screen.
            G.ScaleTransform(Sclx, -Sclx);
            // Applied after the scale, in data units, so the centre of the data lands on the box
            // centre.
            G.TranslateTransform(-(xMax + xMin) / 2, -(yMax + yMin) / 2);
            G.SmoothingMode = SmoothingMode.AntiAlias;
            // From here Sclx is data units per pixel, used to keep stroke widths and markers at
            // fixed screen sizes at any zoom.
            Sclx = 1 / Sclx;
            MPen.ResetTransform();
            MPen.ScaleTransform(Sclx, Sclx);
            MPenSlot.ResetTransform();
            MPenSlot.ScaleTransform(Sclx, Sclx);
            APen.Width = ArcPen.Width = ArcPen2.Width = (2.6F) * Sclx;
            // Dash polylines are drawn first, so all later layers cover them.
            foreach (DrawingObject D in Drawing.Dashes)
            {
                DPen.Color = D.Color;
                G.DrawLines(DPen, D.Points);
            }
            if (Drawing.FillRegion != null)
            {
                // FillRegion.Points are filled as one polygon in its Color, drawn over the dashes
                // and under the lines.
                G.FillPolygon(new SolidBrush(Drawing.FillRegion.Color), Drawing.FillRegion.Points);
            }
            if (Drawing.Junctions != null)
            {
                // 8 px in data units, so each junction circle has an 8 px screen radius at any
                // zoom.
                float J = 8F * Sclx;
                Pen JunctionPen = new Pen(Drawing.Junctions.Color, 0);
                foreach (PointF P in Drawing.Junctions.Points)
                {
                    G.DrawEllipse(JunctionPen, P.X - J, P.Y - J, 2 * J, 2 * J);
                }
            }
            if (Drawing.Arc != null)
            {
                DrawingObject D = Drawing.Arc;
                if (D.Points.Length == 3)
                {
                    ArcPen.Color = ArcPen2.Color = D.Color;
                    // Points[0] is the ellipse centre, Points[1] holds the x and y radii, and
                    // Points[2] holds the start angle (X) and sweep (Y) in degrees, as DrawArc
                    // expects.
                    PointF Zero = D.Points[0],
                        Radius = D.Points[1],
                        OpRad = D.Points[2];
                    // Skipped when the sweep is 0 or when the centre and radius points are equal.
                    if (Zero != Radius && OpRad.Y != 0)
                    {
                        G.DrawArc(ArcPen, Zero.X - Radius.X, Zero.Y - Radius.Y, 2 * Radius.X, 2 * Radius.Y, OpRad.X, OpRad.Y);
                        // For a start angle of 0, a reference line is drawn from the centre along
                        // +x, twice the x radius long.
                        if (OpRad.X == 0)
                        {
                            G.DrawLine(ArcPen2, Zero.X, Zero.Y, Zero.X + 2 * Radius.X, Zero.Y);
                        }
                    }
                }
            }
            // DrawLines needs at least two points, so shorter objects are removed from
            // Drawing.Objects itself. Walking backward keeps RemoveAt from skipping entries, and
            // these points still counted in the bounds above.
            for (int i = Drawing.Objects.Count - 1; i >= 0; i--)
                if (Drawing.Objects[i].Points.Length < 2) Drawing.Objects.RemoveAt(i);
            foreach (DrawingObject D in Drawing.Objects)
            {
                // Zero SlotDepth uses the object's own colour; any other value uses the gold slot
                // pen.
                if (D.SlotDepth == 0)
                {
                    MPen.Color = D.Color;
                    G.DrawLines(MPen, D.Points);
                }
                else
                {
                    G.DrawLines(MPenSlot, D.Points);
                }
            }
            // Arrows come last, with arrowheads at both ends, so they sit on top of everything.
            foreach (DrawingObject D in Drawing.Arrows)
            {
                APen.Color = D.Color;
                G.DrawLines(APen, D.Points);
            }
        }

        private void MainPictureBox_SizeChanged(object sender, EventArgs e)
        {
            MainPictureBox.Invalidate();
        }

        /// <summary>
        /// Saved for the next instance's Load via the static MyBounds.
        /// </summary>
        private void AddDrawing_FormClosing(object sender, FormClosingEventArgs e)
        {
            MyBounds = Bounds;
        }
        /// <summary>
        /// Per-grid copy buffers holding the cell values of each copied row; they last for this
        /// form's lifetime and feed Ctrl+V.
        /// </summary>
        object[][] ListMCCopy;
        object[][] LeftListMCCopy;
        object[][] RightListMCCopy;
        /// <summary>
        /// Ctrl+C (without Shift or Alt) copies the selected rows' values, and Ctrl+V inserts them
        /// at the current row. Both need at least one selected row.
        /// </summary>
        private void ListMC_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && !e.Shift && !e.Alt)
                if (ListMC.SelectedRows.Count > 0)
                    switch (e.KeyCode)
                    {
                        case Keys.C:
                            ListMCCopy = new object[ListMC.SelectedRows.Count][];
                            for (int i = 0; i < ListMCCopy.Length; i++)
                            {
                                DataGridViewRow Row = ListMC.SelectedRows[i];
                                object[] Values = new object[Row.Cells.Count];
                                for (int j = 0; j < Values.Length; j++) Values[j] = Row.Cells[j].Value;
                                ListMCCopy[i] = Values;
                            }
                            break;
                        case Keys.V:
                            // Inserting the buffer from last to first at the same index keeps
                            // buffer order: for [A, B] at row k, B goes in first and A then goes
                            // above it, giving A, B. Each insert raises RowsAdded and a redraw.
                            if (ListMCCopy != null)
                                for (int i = 0; i < ListMCCopy.Length; i++) ListMC.Rows.Insert(ListMC.CurrentRow.Index, ListMCCopy[ListMCCopy.Length - i - 1]);
                            break;
                    }
        }

        /// <summary>
        /// Same copy and paste as ListMC_KeyDown, with ListLeft and its own buffer.
        /// </summary>
        private void ListLeft_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && !e.Shift && !e.Alt)
                if (ListLeft.SelectedRows.Count > 0)
                    switch (e.KeyCode)
                    {
                        case Keys.C:
                            LeftListMCCopy = new object[ListLeft.SelectedRows.Count][];
                            for (int i = 0; i < LeftListMCCopy.Length; i++)
                            {
                                DataGridViewRow Row = ListLeft.SelectedRows[i];
                                object[] Values = new object[Row.Cells.Count];
                                for (int j = 0; j < Values.Length; j++) Values[j] = Row.Cells[j].Value;
                                LeftListMCCopy[i] = Values;
                            }
                            break;
                        case Keys.V:
                            if (LeftListMCCopy != null)
                                for (int i = 0; i < LeftListMCCopy.Length; i++) ListLeft.Rows.Insert(ListLeft.CurrentRow.Index, LeftListMCCopy[LeftListMCCopy.Length - i - 1]);
                            break;
                    }
        }

        /// <summary>
        /// Same copy and paste as ListMC_KeyDown, with ListRight and its own buffer.
        /// </summary>
        private void ListRight_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && !e.Shift && !e.Alt)
                if (ListRight.SelectedRows.Count > 0)
                    switch (e.KeyCode)
                    {
                        case Keys.C:
                            RightListMCCopy = new object[ListRight.SelectedRows.Count][];
                            for (int i = 0; i < RightListMCCopy.Length; i++)
                            {
                                DataGridViewRow Row = ListRight.SelectedRows[i];
                                object[] Values = new object[Row.Cells.Count];
                                for (int j = 0; j < Values.Length; j++) Values[j] = Row.Cells[j].Value;
                                RightListMCCopy[i] = Values;
                            }
                            break;
                        case Keys.V:
                            if (RightListMCCopy != null)
                                for (int i = 0; i < RightListMCCopy.Length; i++) ListRight.Rows.Insert(ListRight.CurrentRow.Index, RightListMCCopy[RightListMCCopy.Length - i - 1]);
                            break;
                    }
        }
    }
}
