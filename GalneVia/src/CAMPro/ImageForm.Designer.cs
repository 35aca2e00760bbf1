namespace CAMPro
{
    partial class ImageForm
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
            this.OK = new System.Windows.Forms.Button();
            this.Cancel = new System.Windows.Forms.Button();
            this.WidthL = new System.Windows.Forms.Label();
            this.WidthT = new System.Windows.Forms.TextBox();
            this.HeightT = new System.Windows.Forms.TextBox();
            this.HeightL = new System.Windows.Forms.Label();
            this.Chain = new System.Windows.Forms.CheckBox();
            this.StepL = new System.Windows.Forms.Label();
            this.StepT = new System.Windows.Forms.TextBox();
            this.VelocityL = new System.Windows.Forms.Label();
            this.VelocityT = new System.Windows.Forms.TextBox();
            this.OptimumVelocity = new System.Windows.Forms.Button();
            this.DarkBackground = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // OK
            // 
            this.OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.OK.Location = new System.Drawing.Point(199, 277);
            this.OK.Margin = new System.Windows.Forms.Padding(0);
            this.OK.Name = "OK";
            this.OK.Size = new System.Drawing.Size(96, 32);
            this.OK.TabIndex = 0;
            this.OK.Text = "OK";
            this.OK.UseVisualStyleBackColor = true;
            this.OK.Click += new System.EventHandler(this.OK_Click);
            // 
            // Cancel
            // 
            this.Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.Cancel.Location = new System.Drawing.Point(9, 277);
            this.Cancel.Margin = new System.Windows.Forms.Padding(0);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new System.Drawing.Size(96, 32);
            this.Cancel.TabIndex = 1;
            this.Cancel.Text = "Cancel";
            this.Cancel.UseVisualStyleBackColor = true;
            this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // WidthL
            // 
            this.WidthL.AutoSize = true;
            this.WidthL.Location = new System.Drawing.Point(9, 20);
            this.WidthL.Margin = new System.Windows.Forms.Padding(0, 8, 8, 8);
            this.WidthL.Name = "WidthL";
            this.WidthL.Size = new System.Drawing.Size(74, 14);
            this.WidthL.TabIndex = 2;
            this.WidthL.Text = "Width (mm)";
            // 
            // WidthT
            // 
            this.WidthT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.WidthT.Location = new System.Drawing.Point(199, 17);
            this.WidthT.Margin = new System.Windows.Forms.Padding(0, 8, 0, 8);
            this.WidthT.Name = "WidthT";
            this.WidthT.Size = new System.Drawing.Size(96, 22);
            this.WidthT.TabIndex = 3;
            this.WidthT.TextChanged += new System.EventHandler(this.WidthT_TextChanged);
            this.WidthT.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.WidthT_KeyPress);
            this.WidthT.Validating += new System.ComponentModel.CancelEventHandler(this.WidthT_Validating);
            // 
            // HeightT
            // 
            this.HeightT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.HeightT.Location = new System.Drawing.Point(199, 47);
            this.HeightT.Margin = new System.Windows.Forms.Padding(0, 0, 8, 8);
            this.HeightT.Name = "HeightT";
            this.HeightT.Size = new System.Drawing.Size(96, 22);
            this.HeightT.TabIndex = 5;
            this.HeightT.TextChanged += new System.EventHandler(this.HeightT_TextChanged);
            this.HeightT.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.HeightT_KeyPress);
            this.HeightT.Validating += new System.ComponentModel.CancelEventHandler(this.HeightT_Validating);
            // 
            // HeightL
            // 
            this.HeightL.AutoSize = true;
            this.HeightL.Location = new System.Drawing.Point(9, 50);
            this.HeightL.Margin = new System.Windows.Forms.Padding(8);
            this.HeightL.Name = "HeightL";
            this.HeightL.Size = new System.Drawing.Size(77, 14);
            this.HeightL.TabIndex = 4;
            this.HeightL.Text = "Height (mm)";
            // 
            // Chain
            // 
            this.Chain.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Chain.AutoSize = true;
            this.Chain.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.Chain.Checked = true;
            this.Chain.CheckState = System.Windows.Forms.CheckState.Checked;
            this.Chain.Location = new System.Drawing.Point(131, 35);
            this.Chain.Margin = new System.Windows.Forms.Padding(0);
            this.Chain.Name = "Chain";
            this.Chain.Size = new System.Drawing.Size(55, 18);
            this.Chain.TabIndex = 6;
            this.Chain.Text = "Chain";
            this.Chain.UseVisualStyleBackColor = true;
            this.Chain.CheckedChanged += new System.EventHandler(this.Chain_CheckedChanged);
            // 
            // StepL
            // 
            this.StepL.AutoSize = true;
            this.StepL.Location = new System.Drawing.Point(9, 88);
            this.StepL.Margin = new System.Windows.Forms.Padding(8);
            this.StepL.Name = "StepL";
            this.StepL.Size = new System.Drawing.Size(67, 14);
            this.StepL.TabIndex = 10;
            this.StepL.Text = "Step (mm)";
            // 
            // StepT
            // 
            this.StepT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.StepT.Location = new System.Drawing.Point(199, 85);
            this.StepT.Margin = new System.Windows.Forms.Padding(0, 8, 8, 8);
            this.StepT.Name = "StepT";
            this.StepT.Size = new System.Drawing.Size(96, 22);
            this.StepT.TabIndex = 11;
            this.StepT.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.StepT_KeyPress);
            this.StepT.Validating += new System.ComponentModel.CancelEventHandler(this.StepT_Validating);
            // 
            // VelocityL
            // 
            this.VelocityL.AutoSize = true;
            this.VelocityL.Location = new System.Drawing.Point(9, 118);
            this.VelocityL.Margin = new System.Windows.Forms.Padding(8);
            this.VelocityL.Name = "VelocityL";
            this.VelocityL.Size = new System.Drawing.Size(94, 14);
            this.VelocityL.TabIndex = 14;
            this.VelocityL.Text = "Velocity (mm/s)";
            // 
            // VelocityT
            // 
            this.VelocityT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.VelocityT.Location = new System.Drawing.Point(199, 115);
            this.VelocityT.Margin = new System.Windows.Forms.Padding(0, 0, 8, 8);
            this.VelocityT.Name = "VelocityT";
            this.VelocityT.Size = new System.Drawing.Size(96, 22);
            this.VelocityT.TabIndex = 15;
            this.VelocityT.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.VelocityT_KeyPress);
            this.VelocityT.Validating += new System.ComponentModel.CancelEventHandler(this.VelocityT_Validating);
            // 
            // OptimumVelocity
            // 
            this.OptimumVelocity.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.OptimumVelocity.Location = new System.Drawing.Point(155, 194);
            this.OptimumVelocity.Margin = new System.Windows.Forms.Padding(0);
            this.OptimumVelocity.Name = "OptimumVelocity";
            this.OptimumVelocity.Size = new System.Drawing.Size(140, 32);
            this.OptimumVelocity.TabIndex = 16;
            this.OptimumVelocity.Text = "Optimum Velocity";
            this.OptimumVelocity.UseVisualStyleBackColor = true;
            this.OptimumVelocity.Click += new System.EventHandler(this.OptimumVelocity_Click);
            // 
            // DarkBackground
            // 
            this.DarkBackground.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.DarkBackground.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.DarkBackground.Location = new System.Drawing.Point(9, 153);
            this.DarkBackground.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.DarkBackground.Name = "DarkBackground";
            this.DarkBackground.Size = new System.Drawing.Size(286, 18);
            this.DarkBackground.TabIndex = 17;
            this.DarkBackground.Text = "Dark Background";
            this.DarkBackground.UseVisualStyleBackColor = true;
            // 
            // ImageForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(304, 318);
            this.Controls.Add(this.DarkBackground);
            this.Controls.Add(this.OptimumVelocity);
            this.Controls.Add(this.VelocityL);
            this.Controls.Add(this.VelocityT);
            this.Controls.Add(this.Chain);
            this.Controls.Add(this.HeightL);
            this.Controls.Add(this.HeightT);
            this.Controls.Add(this.StepL);
            this.Controls.Add(this.WidthT);
            this.Controls.Add(this.WidthL);
            this.Controls.Add(this.StepT);
            this.Controls.Add(this.Cancel);
            this.Controls.Add(this.OK);
            this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImageForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ImageForm";
            this.Load += new System.EventHandler(this.ImageForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button OK;
        private System.Windows.Forms.Button Cancel;
        private System.Windows.Forms.Label WidthL;
        private System.Windows.Forms.TextBox WidthT;
        private System.Windows.Forms.TextBox HeightT;
        private System.Windows.Forms.Label HeightL;
        private System.Windows.Forms.CheckBox Chain;
        private System.Windows.Forms.Label StepL;
        private System.Windows.Forms.TextBox StepT;
        private System.Windows.Forms.Label VelocityL;
        internal System.Windows.Forms.TextBox VelocityT;
        private System.Windows.Forms.Button OptimumVelocity;
        private System.Windows.Forms.CheckBox DarkBackground;
    }
}
