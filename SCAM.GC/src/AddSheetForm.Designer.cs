namespace SCAM.GC
{
    partial class AddSheetForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.Preview = new System.Windows.Forms.PictureBox();
            this.Add = new System.Windows.Forms.Button();
            this.Cancel = new System.Windows.Forms.Button();
            this.SPanel = new System.Windows.Forms.Panel();
            this.SStock = new MelneNex.Controls.InputWUD();
            this.SPressure = new MelneNex.Controls.InputWUD();
            this.SMarginB = new MelneNex.Controls.InputWUD();
            this.SMarginT = new MelneNex.Controls.InputWUD();
            this.SMarginR = new MelneNex.Controls.InputWUD();
            this.SCount = new MelneNex.Controls.InputWUD();
            this.SDescriptionL = new System.Windows.Forms.Label();
            this.SDescription = new System.Windows.Forms.TextBox();
            this.SWidth = new MelneNex.Controls.InputWUD();
            this.SMarginL = new MelneNex.Controls.InputWUD();
            this.SHeight = new MelneNex.Controls.InputWUD();
            ((System.ComponentModel.ISupportInitialize)(this.Preview)).BeginInit();
            this.SPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // Preview
            // 
            this.Preview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Preview.Location = new System.Drawing.Point(9, 9);
            this.Preview.Margin = new System.Windows.Forms.Padding(0, 0, 8, 0);
            this.Preview.Name = "Preview";
            this.Preview.Size = new System.Drawing.Size(360, 363);
            this.Preview.TabIndex = 2;
            this.Preview.TabStop = false;
            this.Preview.Paint += new System.Windows.Forms.PaintEventHandler(this.Preview_Paint);
            // 
            // Add
            // 
            this.Add.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.Add.Location = new System.Drawing.Point(415, 340);
            this.Add.Margin = new System.Windows.Forms.Padding(0, 0, 8, 0);
            this.Add.Name = "Add";
            this.Add.Size = new System.Drawing.Size(96, 32);
            this.Add.TabIndex = 100;
            this.Add.Text = "Add";
            this.Add.UseVisualStyleBackColor = true;
            this.Add.Click += new System.EventHandler(this.Add_Click);
            // 
            // Cancel
            // 
            this.Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel.Location = new System.Drawing.Point(519, 340);
            this.Cancel.Margin = new System.Windows.Forms.Padding(0);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new System.Drawing.Size(96, 32);
            this.Cancel.TabIndex = 110;
            this.Cancel.Text = "Cancel";
            this.Cancel.UseVisualStyleBackColor = true;
            this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // SPanel
            // 
            this.SPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.SPanel.Controls.Add(this.SStock);
            this.SPanel.Controls.Add(this.SPressure);
            this.SPanel.Controls.Add(this.SMarginB);
            this.SPanel.Controls.Add(this.SMarginT);
            this.SPanel.Controls.Add(this.SMarginR);
            this.SPanel.Controls.Add(this.SCount);
            this.SPanel.Controls.Add(this.SDescriptionL);
            this.SPanel.Controls.Add(this.SDescription);
            this.SPanel.Controls.Add(this.SWidth);
            this.SPanel.Controls.Add(this.SMarginL);
            this.SPanel.Controls.Add(this.SHeight);
            this.SPanel.Location = new System.Drawing.Point(377, 9);
            this.SPanel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.SPanel.Name = "SPanel";
            this.SPanel.Size = new System.Drawing.Size(238, 328);
            this.SPanel.TabIndex = 20;
            // 
            // SStock
            // 
            this.SStock.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.SStock.Direct = true;
            this.SStock.GoNextControlByEnter = true;
            this.SStock.Location = new System.Drawing.Point(0, 132);
            this.SStock.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.SStock.Maximum = 15F;
            this.SStock.Minimum = 0F;
            this.SStock.Name = "SStock";
            this.SStock.Nullable = false;
            this.SStock.Precision = 0;
            this.SStock.RaiseEventEverytime = true;
            this.SStock.Size = new System.Drawing.Size(238, 25);
            this.SStock.Step = 1F;
            this.SStock.TabIndex = 31;
            this.SStock.TextBackColor = System.Drawing.SystemColors.Window;
            this.SStock.TextWidth = 110;
            this.SStock.Title = "Stock Number";
            this.SStock.UDEnabled = true;
            this.SStock.Value = 0F;
            // 
            // SPressure
            // 
            this.SPressure.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.SPressure.Direct = true;
            this.SPressure.GoNextControlByEnter = true;
            this.SPressure.Location = new System.Drawing.Point(0, 99);
            this.SPressure.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.SPressure.Maximum = 100F;
            this.SPressure.Minimum = 0F;
            this.SPressure.Name = "SPressure";
            this.SPressure.Nullable = false;
            this.SPressure.Precision = 0;
            this.SPressure.RaiseEventEverytime = true;
            this.SPressure.Size = new System.Drawing.Size(238, 25);
            this.SPressure.Step = 1F;
            this.SPressure.TabIndex = 24;
            this.SPressure.TextBackColor = System.Drawing.SystemColors.Window;
            this.SPressure.TextWidth = 110;
            this.SPressure.Title = "Pressure (%)";
            this.SPressure.UDEnabled = true;
            this.SPressure.Value = 100F;
            // 
            // SMarginB
            // 
            this.SMarginB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.SMarginB.Direct = true;
            this.SMarginB.GoNextControlByEnter = true;
            this.SMarginB.Location = new System.Drawing.Point(0, 264);
            this.SMarginB.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.SMarginB.Maximum = 100F;
            this.SMarginB.Minimum = 0F;
            this.SMarginB.Name = "SMarginB";
            this.SMarginB.Nullable = false;
            this.SMarginB.Precision = 1;
            this.SMarginB.RaiseEventEverytime = true;
            this.SMarginB.Size = new System.Drawing.Size(238, 25);
            this.SMarginB.Step = 1F;
            this.SMarginB.TabIndex = 28;
            this.SMarginB.TextBackColor = System.Drawing.SystemColors.Window;
            this.SMarginB.TextWidth = 110;
            this.SMarginB.Title = "Trim Bottom (mm)";
            this.SMarginB.UDEnabled = true;
            this.SMarginB.Value = 0F;
            this.SMarginB.ValueChanged += new MelneNex.Controls.InputWUD.ValueChangedEvent(this.General_ValueChanged);
            // 
            // SMarginT
            // 
            this.SMarginT.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.SMarginT.Direct = true;
            this.SMarginT.GoNextControlByEnter = true;
            this.SMarginT.Location = new System.Drawing.Point(0, 231);
            this.SMarginT.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.SMarginT.Maximum = 100F;
            this.SMarginT.Minimum = 0F;
            this.SMarginT.Name = "SMarginT";
            this.SMarginT.Nullable = false;
            this.SMarginT.Precision = 1;
            this.SMarginT.RaiseEventEverytime = true;
            this.SMarginT.Size = new System.Drawing.Size(238, 25);
            this.SMarginT.Step = 1F;
            this.SMarginT.TabIndex = 27;
            this.SMarginT.TextBackColor = System.Drawing.SystemColors.Window;
            this.SMarginT.TextWidth = 110;
            this.SMarginT.Title = "Trim Top (mm)";
            this.SMarginT.UDEnabled = true;
            this.SMarginT.Value = 0F;
            this.SMarginT.ValueChanged += new MelneNex.Controls.InputWUD.ValueChangedEvent(this.General_ValueChanged);
            // 
            // SMarginR
            // 
            this.SMarginR.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.SMarginR.Direct = true;
            this.SMarginR.GoNextControlByEnter = true;
            this.SMarginR.Location = new System.Drawing.Point(0, 198);
            this.SMarginR.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.SMarginR.Maximum = 100F;
            this.SMarginR.Minimum = 0F;
            this.SMarginR.Name = "SMarginR";
            this.SMarginR.Nullable = false;
            this.SMarginR.Precision = 1;
            this.SMarginR.RaiseEventEverytime = true;
            this.SMarginR.Size = new System.Drawing.Size(238, 25);
            this.SMarginR.Step = 1F;
            this.SMarginR.TabIndex = 26;
            this.SMarginR.TextBackColor = System.Drawing.SystemColors.Window;
            this.SMarginR.TextWidth = 110;
            this.SMarginR.Title = "Trim Right (mm)";
            this.SMarginR.UDEnabled = true;
            this.SMarginR.Value = 0F;
            this.SMarginR.ValueChanged += new MelneNex.Controls.InputWUD.ValueChangedEvent(this.General_ValueChanged);
            // 
            // SCount
            // 
            this.SCount.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.SCount.Direct = true;
            this.SCount.GoNextControlByEnter = true;
            this.SCount.Location = new System.Drawing.Point(0, 66);
            this.SCount.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.SCount.Maximum = 10000F;
            this.SCount.Minimum = 1F;
            this.SCount.Name = "SCount";
            this.SCount.Nullable = false;
            this.SCount.Precision = 0;
            this.SCount.RaiseEventEverytime = true;
            this.SCount.Size = new System.Drawing.Size(238, 25);
            this.SCount.Step = 1F;
            this.SCount.TabIndex = 23;
            this.SCount.TextBackColor = System.Drawing.SystemColors.Window;
            this.SCount.TextWidth = 110;
            this.SCount.Title = "Count";
            this.SCount.UDEnabled = true;
            this.SCount.Value = 1F;
            // 
            // SDescriptionL
            // 
            this.SDescriptionL.AutoSize = true;
            this.SDescriptionL.Location = new System.Drawing.Point(0, 300);
            this.SDescriptionL.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.SDescriptionL.Name = "SDescriptionL";
            this.SDescriptionL.Size = new System.Drawing.Size(78, 19);
            this.SDescriptionL.TabIndex = 29;
            this.SDescriptionL.Text = "Description";
            // 
            // SDescription
            // 
            this.SDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.SDescription.Location = new System.Drawing.Point(88, 297);
            this.SDescription.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.SDescription.Name = "SDescription";
            this.SDescription.Size = new System.Drawing.Size(150, 25);
            this.SDescription.TabIndex = 30;
            this.SDescription.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.SDiscription_KeyPress);
            // 
            // SWidth
            // 
            this.SWidth.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.SWidth.Direct = true;
            this.SWidth.GoNextControlByEnter = true;
            this.SWidth.Location = new System.Drawing.Point(0, 0);
            this.SWidth.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.SWidth.Maximum = 6000F;
            this.SWidth.Minimum = 10F;
            this.SWidth.Name = "SWidth";
            this.SWidth.Nullable = false;
            this.SWidth.Precision = 1;
            this.SWidth.RaiseEventEverytime = true;
            this.SWidth.Size = new System.Drawing.Size(238, 25);
            this.SWidth.Step = 1F;
            this.SWidth.TabIndex = 21;
            this.SWidth.Tag = "F";
            this.SWidth.TextBackColor = System.Drawing.SystemColors.Window;
            this.SWidth.TextWidth = 110;
            this.SWidth.Title = "Length (mm)";
            this.SWidth.UDEnabled = true;
            this.SWidth.Value = 100F;
            this.SWidth.ValueChanged += new MelneNex.Controls.InputWUD.ValueChangedEvent(this.General_ValueChanged);
            // 
            // SMarginL
            // 
            this.SMarginL.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.SMarginL.Direct = true;
            this.SMarginL.GoNextControlByEnter = true;
            this.SMarginL.Location = new System.Drawing.Point(0, 165);
            this.SMarginL.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.SMarginL.Maximum = 100F;
            this.SMarginL.Minimum = 0F;
            this.SMarginL.Name = "SMarginL";
            this.SMarginL.Nullable = false;
            this.SMarginL.Precision = 1;
            this.SMarginL.RaiseEventEverytime = true;
            this.SMarginL.Size = new System.Drawing.Size(238, 25);
            this.SMarginL.Step = 1F;
            this.SMarginL.TabIndex = 25;
            this.SMarginL.TextBackColor = System.Drawing.SystemColors.Window;
            this.SMarginL.TextWidth = 110;
            this.SMarginL.Title = "Trim Left (mm)";
            this.SMarginL.UDEnabled = true;
            this.SMarginL.Value = 0F;
            this.SMarginL.ValueChanged += new MelneNex.Controls.InputWUD.ValueChangedEvent(this.General_ValueChanged);
            // 
            // SHeight
            // 
            this.SHeight.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.SHeight.Direct = true;
            this.SHeight.GoNextControlByEnter = true;
            this.SHeight.Location = new System.Drawing.Point(0, 33);
            this.SHeight.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.SHeight.Maximum = 6000F;
            this.SHeight.Minimum = 10F;
            this.SHeight.Name = "SHeight";
            this.SHeight.Nullable = false;
            this.SHeight.Precision = 1;
            this.SHeight.RaiseEventEverytime = true;
            this.SHeight.Size = new System.Drawing.Size(238, 25);
            this.SHeight.Step = 1F;
            this.SHeight.TabIndex = 22;
            this.SHeight.TextBackColor = System.Drawing.SystemColors.Window;
            this.SHeight.TextWidth = 110;
            this.SHeight.Title = "Width (mm)";
            this.SHeight.UDEnabled = true;
            this.SHeight.Value = 100F;
            this.SHeight.ValueChanged += new MelneNex.Controls.InputWUD.ValueChangedEvent(this.General_ValueChanged);
            // 
            // AddSheetForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.Cancel;
            this.ClientSize = new System.Drawing.Size(624, 381);
            this.Controls.Add(this.Cancel);
            this.Controls.Add(this.Add);
            this.Controls.Add(this.Preview);
            this.Controls.Add(this.SPanel);
            this.Font = new System.Drawing.Font("Segoe UI", 9.9F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddSheetForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add Sheet";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AddShapeForm_FormClosing);
            this.Load += new System.EventHandler(this.AddPartForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.Preview)).EndInit();
            this.SPanel.ResumeLayout(false);
            this.SPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.PictureBox Preview;
        private System.Windows.Forms.Button Add;
        private System.Windows.Forms.Button Cancel;
        private System.Windows.Forms.Panel SPanel;
        private MelneNex.Controls.InputWUD SMarginL;
        private MelneNex.Controls.InputWUD SHeight;
        private MelneNex.Controls.InputWUD SWidth;
        private System.Windows.Forms.Label SDescriptionL;
        private System.Windows.Forms.TextBox SDescription;
        private MelneNex.Controls.InputWUD SCount;
        private MelneNex.Controls.InputWUD SMarginB;
        private MelneNex.Controls.InputWUD SMarginT;
        private MelneNex.Controls.InputWUD SMarginR;
        private MelneNex.Controls.InputWUD SPressure;
        private MelneNex.Controls.InputWUD SStock;
    }
}
