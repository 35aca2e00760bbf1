/*
 * Builds a read-only text report about the controller's main tool path and, for router or cutter
 * setups, a price estimate. The constructor takes the driver, its MainPath and the interface from
 * the static controller. Load restores the saved window bounds, and InitDisplay decides whether
 * the price controls are shown. A change of the price basis, Enter in the unit price box or its
 * validation reruns Calculate, which clears the rich text box and rewrites the whole report
 * through the AddText helpers. Closing saves the bounds, price basis and unit price to the
 * registry for the next opening.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using JalreRio;
using DalleRa;
using MelneNex;

namespace GalneVia
{
    public class ReportForm : Form
    {
        private Font ReportBoldFont;
        private Font ReportFont;
        private Driver RadPC;
        private Interface RadTI;
        /// <summary>
        /// Read once in the constructor, so Calculate reports the path object that was current when
        /// the form was created.
        /// </summary>
        private ToolPath TP;

        private System.ComponentModel.IContainer components;
        private ComboBox BOP;
        private Button OK;
        private TextBox UP;
        private Label BOPL;
        private Label UPL;
        private RichTextBox RT;
        private MelneNex.Controls.Network Network;

        /// <summary>
        /// Numbers in the report print with one decimal place unless a line picks its own format.
        /// </summary>
        private static string Format = "0.0";
        private static string Line = "=============================";

        public ReportForm()
        {
            InitializeComponent();
            
            ReportFont = Font;
            // Bold variant of the form font, used for headings and for the label half of each
            // key/value line.
            ReportBoldFont = new Font(Font, FontStyle.Bold);

            RadPC = GalneVia.Controller.StaticController.RadPC;
            TP = RadPC.MainPath;

            RadTI = GalneVia.Controller.StaticController.RadTI;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.BOP = new System.Windows.Forms.ComboBox();
            this.OK = new System.Windows.Forms.Button();
            this.UP = new System.Windows.Forms.TextBox();
            this.BOPL = new System.Windows.Forms.Label();
            this.UPL = new System.Windows.Forms.Label();
            this.RT = new System.Windows.Forms.RichTextBox();
            this.Network = new MelneNex.Controls.Network();
            this.SuspendLayout();
            // 
            // BOP
            // 
            this.BOP.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.BOP.FormattingEnabled = true;
            this.BOP.Location = new System.Drawing.Point(16, 30);
            this.BOP.Margin = new System.Windows.Forms.Padding(0, 0, 8, 8);
            this.BOP.Name = "BOP";
            this.BOP.Size = new System.Drawing.Size(300, 44);
            this.BOP.TabIndex = 1;
            this.BOP.SelectedIndexChanged += new System.EventHandler(this.BOP_SelectedIndexChanged);
            // 
            // OK
            // 
            this.OK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.OK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.OK.Location = new System.Drawing.Point(377, 434);
            this.OK.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.OK.Name = "OK";
            this.OK.Size = new System.Drawing.Size(96, 32);
            this.OK.TabIndex = 10;
            this.OK.Text = "OK";
            this.OK.UseVisualStyleBackColor = true;
            this.OK.Click += new System.EventHandler(this.OK_Click);
            // 
            // UP
            // 
            this.UP.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.UP.Location = new System.Drawing.Point(324, 30);
            this.UP.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.UP.Name = "UP";
            this.UP.Size = new System.Drawing.Size(149, 44);
            this.UP.TabIndex = 3;
            this.UP.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.UP_KeyPress);
            this.UP.Validated += new System.EventHandler(this.UP_Validated);
            // 
            // BOPL
            // 
            this.BOPL.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.BOPL.Location = new System.Drawing.Point(15, 9);
            this.BOPL.Margin = new System.Windows.Forms.Padding(0);
            this.BOPL.Name = "BOPL";
            this.BOPL.Size = new System.Drawing.Size(292, 21);
            this.BOPL.TabIndex = 0;
            this.BOPL.Text = "Base of Price";
            // 
            // UPL
            // 
            this.UPL.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.UPL.Location = new System.Drawing.Point(323, 9);
            this.UPL.Margin = new System.Windows.Forms.Padding(0);
            this.UPL.Name = "UPL";
            this.UPL.Size = new System.Drawing.Size(152, 21);
            this.UPL.TabIndex = 2;
            this.UPL.Text = "Unit Price";
            // 
            // RT
            // 
            this.RT.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.RT.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.RT.Location = new System.Drawing.Point(13, 64);
            this.RT.Margin = new System.Windows.Forms.Padding(0);
            this.RT.Name = "RT";
            this.RT.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.ForcedVertical;
            this.RT.ShortcutsEnabled = false;
            this.RT.ShowSelectionMargin = true;
            this.RT.Size = new System.Drawing.Size(460, 359);
            this.RT.TabIndex = 4;
            this.RT.Text = "";
            // 
            // Network
            // 
            this.Network.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.Network.Location = new System.Drawing.Point(13, 433);
            this.Network.Margin = new System.Windows.Forms.Padding(0);
            this.Network.MaximumSize = new System.Drawing.Size(72, 33);
            this.Network.MinimumSize = new System.Drawing.Size(72, 33);
            this.Network.Name = "Network";
            this.Network.Size = new System.Drawing.Size(72, 33);
            this.Network.TabIndex = 11;
            // 
            // ReportForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.OK;
            this.ClientSize = new System.Drawing.Size(482, 475);
            this.Controls.Add(this.Network);
            this.Controls.Add(this.RT);
            this.Controls.Add(this.UPL);
            this.Controls.Add(this.BOPL);
            this.Controls.Add(this.UP);
            this.Controls.Add(this.OK);
            this.Controls.Add(this.BOP);
            this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(500, 400);
            this.Name = "ReportForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Report";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ReportForm_FormClosing);
            this.Load += new System.EventHandler(this.ReportForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private void ReportForm_Load(object sender, EventArgs e)
        {
            // Restores the last saved size and position, or 100,100 at 500 by 500 when none is
            // stored.
            Bounds = Registry.GetRec(RadTI.FormsReg, "ReportBounds", new Rectangle(100, 100, 500, 500));

            RT.BulletIndent = 4;

            InitDisplay();
        }

        private void Add1Line()
        { RT.AppendText("\n"); }

        private void Add2Line()
        { RT.AppendText("\n\n"); }

        private void AddText(string Text, bool Bold)
        {
            // The font set here is the one the appended text takes, so each call controls the
            // style of its own line.
            RT.SelectionFont = Bold ? ReportBoldFont : ReportFont;
            RT.AppendText(Text + "\n");
        }

        /// <summary>
        /// Writes one line as a bold label and colon followed by the value in the regular font.
        /// </summary>
        private void AddText(string Text1, string Text2)
        {
            RT.SelectionFont = ReportBoldFont;
            RT.AppendText(Text1 + " : ");

            RT.SelectionFont = ReportFont;
            RT.AppendText(Text2 + "\n");
        }

        private void ReportForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Bounds are stored only in the normal window state, so a maximized or minimized size
            // never replaces the saved one.
            if (WindowState == FormWindowState.Normal) Registry.SetRec(RadTI.FormsReg, "ReportBounds", Bounds);

            // Saved even when the price controls were hidden and the index is -1; InitDisplay
            // clamps that back to 0 on the next load.
            Registry.SetInt(RadTI.FormsReg, "BaseOfPrice", BOP.SelectedIndex);
            Registry.SetFloat(RadTI.FormsReg, "UnitPrice", Function.GetFloat(UP.Text));
        }

        #region   === EventHandler ===

        /// <summary>
        /// Leaving the unit price box after an edit recalculates, as does Enter in UP_KeyPress.
        /// </summary>
        private void UP_Validated(object sender, EventArgs e)
        { Calculate(); }

        private void BOP_SelectedIndexChanged(object sender, EventArgs e)
        { Calculate(); }

        private void UP_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Enter) Calculate();
        }

        /// <summary>
        /// OK is also the CancelButton with a Cancel result, so Escape closes the report the same
        /// way.
        /// </summary>
        private void OK_Click(object sender, EventArgs e)
        { Close(); }

        #endregion

        /// <summary>
        /// Both overloads format with Format and Registry.Culture, unlike the plain
        /// ToString(Format) calls, which use the current culture.
        /// </summary>
        private string ToStr(float Value)
        { return Value.ToString(Format, Registry.Culture); }
        private string ToStr(double Value)
        { return Value.ToString(Format, Registry.Culture); }

        private void InitDisplay()
        {
            // Pricing applies only to router and cutter types. For other types the price controls
            // are hidden, the report box grows up to the label's top to use their space, and the
            // report is made at once (no price selection will make it).
            if (Controller.Types.Contains("router") || Controller.Types.Contains("cutter"))
            {
                BOP.Items.Add("Every Milimeter");
                BOP.Items.Add("Every Centimeter");
                BOP.Items.Add("Every Meter");
                BOP.Items.Add("Every Second");
                BOP.Items.Add("Every Minute");
                BOP.Items.Add("Every Hour");

                // The unit price must be in the box before SelectedIndex is set, because that
                // assignment raises SelectedIndexChanged and Calculate reads UP.Text.
                UP.Text = ToStr(Registry.GetFloat(RadTI.FormsReg, "UnitPrice", 0));
                    
                // The saved basis is clamped into 0..5 with 2 (meter) as default, so a stored -1
                // becomes 0 and 9 becomes 5. The list starts with no selection, so this assignment
                // always triggers the first Calculate.
                BOP.SelectedIndex = Math.Max(0, Math.Min(BOP.Items.Count - 1, Registry.GetInt(RadTI.FormsReg, "BaseOfPrice", 2)));
            }
            else
            {
                BOP.Visible = UP.Visible = BOPL.Visible = UPL.Visible = false;
                // Keeps the bottom edge fixed: with RT at top 64 and height 359 (bottom 423) and
                // BOPL at top 9, the new height is 414.
                RT.SetBounds(RT.Left, BOPL.Top, RT.Width, RT.Bottom - BOPL.Top);
                Calculate();
            }
        }

        private void Calculate()
        {
            RT.SuspendLayout();
            // The report is rebuilt from scratch on every call, so repeated recalculations never
            // accumulate text.
            RT.Clear();

            CalculateBase();

            // Router takes precedence: when both router and cutter appear in Types, only the
            // router section is written.
            if (Controller.Types.Contains("router"))
                CalculateRouter(Controller.Types.Contains("toolchanger"));
            else if (Controller.Types.Contains("cutter"))
                CalculateCutter();

            RT.ResumeLayout();
        }

        /// <summary>
        /// Lists each axis twice, Dimention under the all-moves heading and WorkDimention under the
        /// work-moves heading, followed by the total and work path lengths labelled in millimetres.
        /// </summary>
        private void CalculateBase()
        {
            Add1Line();
            AddText("Total Dimension (G0,G1,G2,G3)", true);
            AddText(Line, false);
            for (int i = 0; i < TP.AxisCount; i++)
            {
                Axis A = TP.Axes[i];
                AddText("Length of " + A.Name, ToStr(TP.Dimention[i]) + " " + A.Unit);
            }

            Add2Line();
            AddText("Work Dimension (G1,G2,G3)", true);
            AddText(Line, false);
            for (int i = 0; i < TP.AxisCount; i++)
            {
                Axis A = TP.Axes[i];
                AddText("Length of " + A.Name, ToStr(TP.WorkDimention[i]) + " " + A.Unit);
            }

            Add2Line();
            AddText("ToolPath", true);
            AddText(Line, false);
            AddText("Total Length", ToStr(TP.TotalLength) + "mm");
            AddText("Work Length", ToStr(TP.WorkLength) + "mm");
            Add2Line();
        }

        private void CalculateRouter(bool ToolChanger)
        {
            if (ToolChanger)
            {
                int ToolCount = 0;
                System.Text.StringBuilder UsedTools = new System.Text.StringBuilder();

                // Each true flag adds one tool, e.g. flags at 3 and 5 build ",T03,T05", which
                // Substring(1) below turns into "T03,T05".
                for (int i = 0; i < RadTI.UsedTools.Length; i++)
                    if (RadTI.UsedTools[i]) { ToolCount++; UsedTools.Append(",T" + i.ToString("00")); }

                // With no flagged tool the report still gives a count of one, naming T01.
                if (ToolCount == 0) { ToolCount = 1; UsedTools.Append(" , T01"); }

                AddText("ToolChanger", true);
                AddText(Line, false);
                AddText("Used Tools Count", ToolCount.ToString());
                AddText("Used Tools", UsedTools.ToString().Substring(1));
                Add2Line();
            }

            // The price basis index picks the unit: 0 to 2 scale WorkLength from millimetres to
            // mm, cm or m, and 3 to 5 scale AccurateEstimateTime from seconds to s, min or h.
            // Example: WorkLength 12500, index 2 and price 2 print "12.5m × 2.0" and 25.0. An
            // index outside 0..5 prints no price section.
            double U = Function.GetDbl(UP.Text);

            switch (BOP.SelectedIndex)
            {
                case 0:
                    AddText("Total Price", true);
                    AddText(Line, false);
                    AddText(TP.WorkLength.ToString(Format) + "mm × " + ToStr(U), ToStr(TP.WorkLength * U));
                    Add2Line();
                    break;
                case 1:
                    AddText("Total Price", true);
                    AddText(Line, false);
                    AddText((TP.WorkLength * 0.1).ToString(Format) + "cm × " + ToStr(U), ToStr(TP.WorkLength * U * 0.1));
                    Add2Line();
                    break;
                case 2:
                    AddText("Total Price", true);
                    AddText(Line, false);
                    AddText((TP.WorkLength * 0.001).ToString(Format) + "m × " + ToStr(U), ToStr(TP.WorkLength * U * 0.001));
                    Add2Line();
                    break;
                case 3:
                    AddText("Total Price", true);
                    AddText(Line, false);
                    AddText(TP.AccurateEstimateTime.ToString("0") + " Second × " + ToStr(U), ToStr(TP.AccurateEstimateTime * U));
                    Add2Line();
                    break;
                case 4:
                    AddText("Total Price", true);
                    AddText(Line, false);
                    AddText((TP.AccurateEstimateTime / 60).ToString("0.0") + " Minute × " + ToStr(U), ToStr(TP.AccurateEstimateTime * U / 60));
                    Add2Line();
                    break;
                case 5:
                    AddText("Total Price", true);
                    AddText(Line, false);
                    AddText((TP.AccurateEstimateTime / 3600).ToString("0.0") + " Hour × " + ToStr(U), ToStr(TP.AccurateEstimateTime * U / 3600));
                    Add2Line();
                    break;
            }
        }

        private void CalculateCutter()
        {
            // Same six price bases as CalculateRouter, but without a tool changer section and with
            // every number formatted in the current culture rather than Registry.Culture.
            double U = Function.GetDbl(UP.Text);

            switch (BOP.SelectedIndex)
            {
                case 0:
                    AddText("Total Price", true);
                    AddText(Line, false);
                    AddText(TP.WorkLength.ToString(Format) + "mm × " + U.ToString(Format), (TP.WorkLength * U).ToString(Format));
                    Add2Line();
                    break;
                case 1:
                    AddText("Total Price", true);
                    AddText(Line, false);
                    AddText((TP.WorkLength * 0.1).ToString(Format) + "cm × " + U.ToString(Format), (TP.WorkLength * U * 0.1).ToString(Format));
                    Add2Line();
                    break;
                case 2:
                    AddText("Total Price", true);
                    AddText(Line, false);
                    AddText((TP.WorkLength * 0.001).ToString(Format) + "m × " + U.ToString(Format), (TP.WorkLength * U * 0.001).ToString(Format));
                    Add2Line();
                    break;
                case 3:
                    AddText("Total Price", true);
                    AddText(Line, false);
                    AddText(TP.AccurateEstimateTime.ToString("0") + " Second × " + U.ToString(Format), (TP.AccurateEstimateTime * U).ToString(Format));
                    Add2Line();
                    break;
                case 4:
                    AddText("Total Price", true);
                    AddText(Line, false);
                    AddText((TP.AccurateEstimateTime / 60).ToString("0.0") + " Minute × " + U.ToString(Format), (TP.AccurateEstimateTime * U / 60).ToString(Format));
                    Add2Line();
                    break;
                case 5:
                    AddText("Total Price", true);
                    AddText(Line, false);
                    AddText((TP.AccurateEstimateTime / 3600).ToString("0.0") + " Hour × " + U.ToString(Format), (TP.AccurateEstimateTime * U / 3600).ToString(Format));
                    Add2Line();
                    break;
            }
        }
    }
}
