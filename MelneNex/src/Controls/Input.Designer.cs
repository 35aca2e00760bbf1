namespace MelneNex.Controls
{
    partial class Input
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label ValueLabel;
        private System.Windows.Forms.TextBox ValueText;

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
            this.ValueLabel = new System.Windows.Forms.Label();
            this.ValueText = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // ValueLabel
            // 
            this.ValueLabel.AutoEllipsis = true;
            this.ValueLabel.Location = new System.Drawing.Point(0, 0);
            this.ValueLabel.Margin = new System.Windows.Forms.Padding(0);
            this.ValueLabel.Name = "ValueLabel";
            this.ValueLabel.Size = new System.Drawing.Size(171, 20);
            this.ValueLabel.TabIndex = 0;
            this.ValueLabel.Text = "ValueLabel";
            this.ValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ValueLabel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ValueLabel_MouseClick);
            // 
            // ValueText
            // 
            this.ValueText.Location = new System.Drawing.Point(132, 0);
            this.ValueText.Margin = new System.Windows.Forms.Padding(0);
            this.ValueText.Name = "ValueText";
            this.ValueText.Size = new System.Drawing.Size(103, 20);
            this.ValueText.TabIndex = 1;
            this.ValueText.TextChanged += new System.EventHandler(this.ValueText_TextChanged);
            this.ValueText.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ValueText_KeyPress);
            this.ValueText.Validating += new System.ComponentModel.CancelEventHandler(this.ValueText_Validating);
            // 
            // Input
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.ValueText);
            this.Controls.Add(this.ValueLabel);
            this.Margin = new System.Windows.Forms.Padding(8);
            this.Name = "Input";
            this.Size = new System.Drawing.Size(235, 21);
            this.FontChanged += new System.EventHandler(this.Input_FontChanged);
            this.RightToLeftChanged += new System.EventHandler(this.Input_RightToLeftChanged);
            this.SizeChanged += new System.EventHandler(this.Input_SizeChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
