/*
 * Prompts for one code string and returns it through the static TextToFind. Load reads grid
 * metrics from Interface, places the controls on a 3-by-3 cell grid via SetObjects, prefills the
 * last accepted text, then makes the hidden form visible. Only OK writes the text back.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;
using DalleRa;

namespace GalneVia
{
    public class FindCodeForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Shared by every instance: written only on OK and used to prefill the box the next time
        /// the form opens.
        /// </summary>
        public static string TextToFind = "";

        float Space;
        /// <summary>
        /// Width and height of one grid cell in pixels (block size times ScaleFactor), set in Load
        /// before any layout call.
        /// </summary>
        float BW;
        float BH;
        float ScaleFactor;
        /// <summary>
        /// Preferred height of the text box, taken in SetDisplay; GetTRec needs it, so SetDisplay
        /// must run before SetBound places TextT.
        /// </summary>
        int PH;
        private System.ComponentModel.IContainer components;
        private Button OK;
        private Button Cancel;
        private Label TextL;
        private TextBox TextT;

        public FindCodeForm()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.OK = new System.Windows.Forms.Button();
            this.Cancel = new System.Windows.Forms.Button();
            this.TextL = new System.Windows.Forms.Label();
            this.TextT = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // OK
            // 
            this.OK.Enabled = false;
            this.OK.Location = new System.Drawing.Point(15, 148);
            this.OK.Name = "OK";
            this.OK.Size = new System.Drawing.Size(62, 50);
            this.OK.TabIndex = 2;
            this.OK.Text = "OK";
            this.OK.UseVisualStyleBackColor = true;
            this.OK.Click += new System.EventHandler(this.OK_Click);
            // 
            // Cancel
            // 
            this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel.Location = new System.Drawing.Point(210, 148);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new System.Drawing.Size(62, 50);
            this.Cancel.TabIndex = 3;
            this.Cancel.Text = "Cancel";
            this.Cancel.UseVisualStyleBackColor = true;
            this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // TextL
            // 
            this.TextL.Location = new System.Drawing.Point(12, 12);
            this.TextL.Name = "TextL";
            this.TextL.Size = new System.Drawing.Size(172, 20);
            this.TextL.TabIndex = 1;
            this.TextL.Text = "Enter Code to Find";
            this.TextL.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // TextT
            // 
            this.TextT.Location = new System.Drawing.Point(190, 12);
            this.TextT.Name = "TextT";
            this.TextT.Size = new System.Drawing.Size(82, 20);
            this.TextT.TabIndex = 0;
            this.TextT.Visible = false;
            this.TextT.TextChanged += new System.EventHandler(this.BlockNumber_TextChanged);
            // 
            // FindCodeForm
            // 
            this.AcceptButton = this.OK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.Cancel;
            this.ClientSize = new System.Drawing.Size(284, 213);
            this.Controls.Add(this.TextL);
            this.Controls.Add(this.TextT);
            this.Controls.Add(this.Cancel);
            this.Controls.Add(this.OK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FindCodeForm";
            this.Opacity = 0D;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Find Code";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.BlockNumberForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private void BlockNumberForm_Load(object sender, EventArgs e)
        {
            Text = Interface.DIS(Text);
            OK.Text = Interface.DIS(OK.Text);
            Cancel.Text = Interface.DIS(Cancel.Text);
            TextL.Text = Interface.DIS(TextL.Text);

            ScaleFactor = Interface.ScaleFactor;
            Space = Interface.Space;

            BW = Interface.BlockWidth * ScaleFactor;
            BH = Interface.BlockHeight * ScaleFactor;

            Font = Interface.Platform.Font;

            SetObjects();

            // Assigning the text fires TextChanged, so OK starts enabled when a previous code is
            // prefilled.
            TextT.Text = TextToFind.ToString();

            Opacity = 100;
        }

        /// <summary>
        /// Spans W cells minus one Space gap, e.g. BW 60, Space 4 and W 2 give 116 pixels.
        /// </summary>
        Size GetSize(float W, float H)
        { return new Size(Convert.ToInt32(W * BW - Space), Convert.ToInt32(H * BH - Space)); }

        /// <summary>
        /// Cell L starts after a 2*Space margin, e.g. Space 4, BW 60 and L 3 give 8 + 120 = 128.
        /// </summary>
        Point GetLocation(float L, float T)
        { return new Point(Convert.ToInt32(2 * Space + (L - 1) * BW), Convert.ToInt32(2 * Space + (T - 1) * BH)); }

        Rectangle GetTRec(float L, float T, float W, float H, int PH)
        {
            Point P = GetLocation(L, T);
            Size S = GetSize(W, H);

            // Centres a PH-high strip vertically in the cell: a 56-pixel cell with PH 20 puts it
            // 18 pixels down.
            return new Rectangle(P.X, P.Y + (S.Height - PH) / 2, S.Width, PH);
        }

        Rectangle GetRec(float L, float T, float W, float H)
        { return new Rectangle(GetLocation(L, T), GetSize(W, H)); }
         
        private void OK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            
            TextToFind = TextT.Text;

            Close();
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        double GetDouble(string Text)
        {
            double Num;
            double.TryParse(Text.Replace(",", "."), System.Globalization.NumberStyles.Float, Registry.Culture, out Num);
            return Num;
        }

        string SetInt(int V)
        { return V.ToString(Registry.Culture.NumberFormat); }

        void SetDisplay(float Width, float Height)
        {
            Size S = GetSize(Width, Height);
            // Adds 4*Space so the 2*Space left and top margin from GetLocation is repeated on the
            // right and bottom.
            ClientSize = new Size(S.Width + Convert.ToInt32(4 * Space), S.Height + Convert.ToInt32(4 * Space));

            PH = TextT.PreferredHeight;
        }

        void SetBound(object O, float Left, float Top, float Width, float Height)
        {
            Control C = (Control)O;

            if (C.GetType() == typeof(TextBox))
                C.Bounds = GetTRec(Left, Top, Width, Height, PH);
            else
            {
                C.Text = Interface.MSG(C.Text);
                C.Bounds = GetRec(Left, Top, Width, Height);
            }

            // This is what reveals TextT, which the designer leaves hidden.
            C.Visible = true;
        }

        void SetObjects()
        {
            SetDisplay(3, 3);

            SetBound(TextL, 1f, 1f, 2.0f, 1f);
            SetBound(TextT, 3f, 1f, 1.0f, 1f);

            SetBound(OK, 1f, 3f, 1f, 1f);
            SetBound(Cancel, 3f, 3f, 1f, 1f);

            // Matches the label's top and height to the text box so both sit on one line.
            TextL.SetBounds(TextL.Left, TextT.Top, TextL.Width, TextT.Height);
        }

        void BlockNumber_TextChanged(object sender, EventArgs e)
        { OK.Enabled = TextT.Text.Length > 0; }
    }
}
