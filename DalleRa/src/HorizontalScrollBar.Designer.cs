namespace DalleRa
{
    partial class HorizontalScrollBar
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.Slider = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// Slider
			// 
			this.Slider.Location = new System.Drawing.Point(0, 0);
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
			// HorizontalScrollBar
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.Slider);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "HorizontalScrollBar";
			this.Size = new System.Drawing.Size(248, 62);
			this.SizeChanged += new System.EventHandler(this.HorizontalScrollBar_SizeChanged);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.HorizontalScrollBar_MouseDown);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.HorizontalScrollBar_MouseUp);
			this.ResumeLayout(false);

        }

        #endregion

		public System.Windows.Forms.Button Slider;
    }
}
