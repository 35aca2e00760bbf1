namespace DalleRa.Tools
{
    /// <summary>
    /// Zeichnet ein Text-Feld, gewöhnlich einzeilig
    /// </summary>
    partial class NewTextBox
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.TB = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // TB
            // 
            this.TB.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TB.Location = new System.Drawing.Point(18, 17);
            this.TB.Name = "TB";
            this.TB.Size = new System.Drawing.Size(100, 13);
            this.TB.TabIndex = 0;
            // 
            // NewTextBox
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.TB);
            this.Name = "NewTextBox";
            this.Size = new System.Drawing.Size(158, 48);
            this.FontChanged += new System.EventHandler(this.NewTextBox_FontChanged);
            this.SizeChanged += new System.EventHandler(this.NewTextBox_SizeChanged);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public System.Windows.Forms.TextBox TB;
    }
}
