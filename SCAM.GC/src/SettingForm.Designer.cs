namespace SCAM.GC
{
    partial class SettingForm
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
            this.MainPG = new System.Windows.Forms.PropertyGrid();
            this.OK = new System.Windows.Forms.Button();
            this.MainPanel = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.AntiOverlap = new System.Windows.Forms.TextBox();
            this.SafeMargin = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.MainPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // MainPG
            // 
            this.MainPG.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.MainPG.Location = new System.Drawing.Point(254, 9);
            this.MainPG.Margin = new System.Windows.Forms.Padding(8, 0, 0, 8);
            this.MainPG.Name = "MainPG";
            this.MainPG.Size = new System.Drawing.Size(401, 395);
            this.MainPG.TabIndex = 0;
            this.MainPG.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.MainPG_PropertyValueChanged);
            // 
            // OK
            // 
            this.OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.OK.Location = new System.Drawing.Point(535, 412);
            this.OK.Margin = new System.Windows.Forms.Padding(0);
            this.OK.Name = "OK";
            this.OK.Size = new System.Drawing.Size(120, 40);
            this.OK.TabIndex = 20;
            this.OK.Text = "OK";
            this.OK.UseVisualStyleBackColor = true;
            this.OK.Click += new System.EventHandler(this.OK_Click);
            // 
            // MainPanel
            // 
            this.MainPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.MainPanel.BackColor = System.Drawing.Color.White;
            this.MainPanel.BackgroundImage = global::SCAM.GC.Properties.Resources.GC51;
            this.MainPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.MainPanel.Controls.Add(this.label2);
            this.MainPanel.Controls.Add(this.AntiOverlap);
            this.MainPanel.Controls.Add(this.SafeMargin);
            this.MainPanel.Controls.Add(this.label1);
            this.MainPanel.Location = new System.Drawing.Point(9, 9);
            this.MainPanel.Margin = new System.Windows.Forms.Padding(0);
            this.MainPanel.Name = "MainPanel";
            this.MainPanel.Size = new System.Drawing.Size(237, 443);
            this.MainPanel.TabIndex = 10;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(111)))), ((int)(((byte)(170)))), ((int)(((byte)(226)))));
            this.label2.Location = new System.Drawing.Point(77, 269);
            this.label2.Margin = new System.Windows.Forms.Padding(4);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(129, 20);
            this.label2.TabIndex = 13;
            this.label2.Text = "Safe Margin (mm)";
            // 
            // AntiOverlap
            // 
            this.AntiOverlap.Location = new System.Drawing.Point(137, 98);
            this.AntiOverlap.Margin = new System.Windows.Forms.Padding(4);
            this.AntiOverlap.Name = "AntiOverlap";
            this.AntiOverlap.Size = new System.Drawing.Size(76, 27);
            this.AntiOverlap.TabIndex = 12;
            this.AntiOverlap.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.AntiOverlap_KeyPress);
            this.AntiOverlap.Validating += new System.ComponentModel.CancelEventHandler(this.AntiOverlap_Validating);
            // 
            // SafeMargin
            // 
            this.SafeMargin.Location = new System.Drawing.Point(110, 295);
            this.SafeMargin.Margin = new System.Windows.Forms.Padding(4);
            this.SafeMargin.Name = "SafeMargin";
            this.SafeMargin.Size = new System.Drawing.Size(76, 27);
            this.SafeMargin.TabIndex = 14;
            this.SafeMargin.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.SafeMargin_KeyPress);
            this.SafeMargin.Validating += new System.ComponentModel.CancelEventHandler(this.SafeMargin_Validating);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(204)))), ((int)(((byte)(253)))));
            this.label1.Location = new System.Drawing.Point(101, 70);
            this.label1.Margin = new System.Windows.Forms.Padding(4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(132, 20);
            this.label1.TabIndex = 11;
            this.label1.Text = "Anti Overlap (mm)";
            // 
            // SettingForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(664, 461);
            this.Controls.Add(this.OK);
            this.Controls.Add(this.MainPG);
            this.Controls.Add(this.MainPanel);
            this.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(680, 700);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(680, 460);
            this.Name = "SettingForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Setting Form";
            this.Load += new System.EventHandler(this.SettingForm_Load);
            this.MainPanel.ResumeLayout(false);
            this.MainPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox SafeMargin;
        private System.Windows.Forms.TextBox AntiOverlap;
        private System.Windows.Forms.Panel MainPanel;
        private System.Windows.Forms.PropertyGrid MainPG;
        private System.Windows.Forms.Button OK;
    }
}
