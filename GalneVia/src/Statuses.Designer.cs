namespace GalneVia
{
    public partial class Statuses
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.OutPort4 = new MelneNex.Controls.SignalArray();
            this.OutPort3 = new MelneNex.Controls.SignalArray();
            this.OutPort2 = new MelneNex.Controls.SignalArray();
            this.OutPort1 = new MelneNex.Controls.SignalArray();
            this.InPort4 = new MelneNex.Controls.SignalArray();
            this.InPort3 = new MelneNex.Controls.SignalArray();
            this.InPort2 = new MelneNex.Controls.SignalArray();
            this.InPort1 = new MelneNex.Controls.SignalArray();
            this.Control2 = new MelneNex.Controls.SignalArray();
            this.Control1 = new MelneNex.Controls.SignalArray();
            this.PLimit = new MelneNex.Controls.SignalArray();
            this.Run = new MelneNex.Controls.SignalArray();
            this.Jog = new MelneNex.Controls.SignalArray();
            this.NLimit = new MelneNex.Controls.SignalArray();
            this.Ready = new MelneNex.Controls.SignalArray();
            this.Enable = new MelneNex.Controls.SignalArray();
            this.Analog = new System.Windows.Forms.GroupBox();
            this.AN2 = new System.Windows.Forms.ProgressBar();
            this.AL2 = new System.Windows.Forms.Label();
            this.AN1 = new System.Windows.Forms.ProgressBar();
            this.AL1 = new System.Windows.Forms.Label();
            this.Analog.SuspendLayout();
            this.SuspendLayout();
            // 
            // OutPort4
            // 
            this.OutPort4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.OutPort4.Location = new System.Drawing.Point(1174, 8);
            this.OutPort4.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.OutPort4.Name = "OutPort4";
            this.OutPort4.Padding = new System.Windows.Forms.Padding(0);
            this.OutPort4.SignalColor = MelneNex.Controls.SignalArray.SignalColors.Red;
            this.OutPort4.Size = new System.Drawing.Size(64, 280);
            this.OutPort4.TabIndex = 8;
            this.OutPort4.TabStop = false;
            this.OutPort4.Text = "OutPort";
            this.OutPort4.UseSmallImage = false;
            this.OutPort4.Value = ((uint)(0u));
            // 
            // OutPort3
            // 
            this.OutPort3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.OutPort3.Location = new System.Drawing.Point(1106, 8);
            this.OutPort3.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.OutPort3.Name = "OutPort3";
            this.OutPort3.Padding = new System.Windows.Forms.Padding(0);
            this.OutPort3.SignalColor = MelneNex.Controls.SignalArray.SignalColors.Red;
            this.OutPort3.Size = new System.Drawing.Size(64, 280);
            this.OutPort3.TabIndex = 8;
            this.OutPort3.TabStop = false;
            this.OutPort3.Text = "OutPort";
            this.OutPort3.UseSmallImage = false;
            this.OutPort3.Value = ((uint)(0u));
            // 
            // OutPort2
            // 
            this.OutPort2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.OutPort2.Location = new System.Drawing.Point(1038, 8);
            this.OutPort2.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.OutPort2.Name = "OutPort2";
            this.OutPort2.Padding = new System.Windows.Forms.Padding(0);
            this.OutPort2.SignalColor = MelneNex.Controls.SignalArray.SignalColors.Red;
            this.OutPort2.Size = new System.Drawing.Size(64, 280);
            this.OutPort2.TabIndex = 8;
            this.OutPort2.TabStop = false;
            this.OutPort2.Text = "OutPort";
            this.OutPort2.UseSmallImage = false;
            this.OutPort2.Value = ((uint)(0u));
            // 
            // OutPort1
            // 
            this.OutPort1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.OutPort1.Location = new System.Drawing.Point(970, 8);
            this.OutPort1.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.OutPort1.Name = "OutPort1";
            this.OutPort1.Padding = new System.Windows.Forms.Padding(0);
            this.OutPort1.SignalColor = MelneNex.Controls.SignalArray.SignalColors.Red;
            this.OutPort1.Size = new System.Drawing.Size(64, 280);
            this.OutPort1.TabIndex = 7;
            this.OutPort1.TabStop = false;
            this.OutPort1.Text = "OutPort";
            this.OutPort1.UseSmallImage = false;
            this.OutPort1.Value = ((uint)(0u));
            // 
            // InPort4
            // 
            this.InPort4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.InPort4.Location = new System.Drawing.Point(902, 8);
            this.InPort4.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.InPort4.Name = "InPort4";
            this.InPort4.Padding = new System.Windows.Forms.Padding(0);
            this.InPort4.SignalColor = MelneNex.Controls.SignalArray.SignalColors.Red;
            this.InPort4.Size = new System.Drawing.Size(64, 280);
            this.InPort4.TabIndex = 6;
            this.InPort4.TabStop = false;
            this.InPort4.Text = "InPort";
            this.InPort4.UseSmallImage = false;
            this.InPort4.Value = ((uint)(0u));
            // 
            // InPort3
            // 
            this.InPort3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.InPort3.Location = new System.Drawing.Point(834, 8);
            this.InPort3.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.InPort3.Name = "InPort3";
            this.InPort3.Padding = new System.Windows.Forms.Padding(0);
            this.InPort3.SignalColor = MelneNex.Controls.SignalArray.SignalColors.Red;
            this.InPort3.Size = new System.Drawing.Size(64, 280);
            this.InPort3.TabIndex = 6;
            this.InPort3.TabStop = false;
            this.InPort3.Text = "InPort";
            this.InPort3.UseSmallImage = false;
            this.InPort3.Value = ((uint)(0u));
            // 
            // InPort2
            // 
            this.InPort2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.InPort2.Location = new System.Drawing.Point(766, 8);
            this.InPort2.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.InPort2.Name = "InPort2";
            this.InPort2.Padding = new System.Windows.Forms.Padding(0);
            this.InPort2.SignalColor = MelneNex.Controls.SignalArray.SignalColors.Red;
            this.InPort2.Size = new System.Drawing.Size(64, 280);
            this.InPort2.TabIndex = 6;
            this.InPort2.TabStop = false;
            this.InPort2.Text = "InPort";
            this.InPort2.UseSmallImage = false;
            this.InPort2.Value = ((uint)(0u));
            // 
            // InPort1
            // 
            this.InPort1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.InPort1.Location = new System.Drawing.Point(698, 8);
            this.InPort1.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.InPort1.Name = "InPort1";
            this.InPort1.Padding = new System.Windows.Forms.Padding(0);
            this.InPort1.SignalColor = MelneNex.Controls.SignalArray.SignalColors.Red;
            this.InPort1.Size = new System.Drawing.Size(64, 280);
            this.InPort1.TabIndex = 5;
            this.InPort1.TabStop = false;
            this.InPort1.Text = "InPort";
            this.InPort1.UseSmallImage = false;
            this.InPort1.Value = ((uint)(0u));
            // 
            // Control2
            // 
            this.Control2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.Control2.Location = new System.Drawing.Point(250, 8);
            this.Control2.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.Control2.Name = "Control2";
            this.Control2.Padding = new System.Windows.Forms.Padding(0);
            this.Control2.SignalColor = MelneNex.Controls.SignalArray.SignalColors.Red;
            this.Control2.Size = new System.Drawing.Size(104, 280);
            this.Control2.TabIndex = 4;
            this.Control2.TabStop = false;
            this.Control2.Text = "Control";
            this.Control2.UseSmallImage = false;
            this.Control2.Value = ((uint)(0u));
            // 
            // Control1
            // 
            this.Control1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.Control1.Location = new System.Drawing.Point(142, 8);
            this.Control1.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.Control1.Name = "Control1";
            this.Control1.Padding = new System.Windows.Forms.Padding(0);
            this.Control1.SignalColor = MelneNex.Controls.SignalArray.SignalColors.Red;
            this.Control1.Size = new System.Drawing.Size(104, 280);
            this.Control1.TabIndex = 3;
            this.Control1.TabStop = false;
            this.Control1.Text = "Control";
            this.Control1.UseSmallImage = false;
            this.Control1.Value = ((uint)(0u));
            // 
            // PLimit
            // 
            this.PLimit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.PLimit.Location = new System.Drawing.Point(562, 8);
            this.PLimit.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.PLimit.Name = "PLimit";
            this.PLimit.Padding = new System.Windows.Forms.Padding(0);
            this.PLimit.SignalColor = MelneNex.Controls.SignalArray.SignalColors.Yellow;
            this.PLimit.Size = new System.Drawing.Size(64, 280);
            this.PLimit.TabIndex = 2;
            this.PLimit.TabStop = false;
            this.PLimit.Text = "P Limit";
            this.PLimit.UseSmallImage = false;
            this.PLimit.Value = ((uint)(0u));
            // 
            // Run
            // 
            this.Run.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.Run.Location = new System.Drawing.Point(358, 8);
            this.Run.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.Run.Name = "Run";
            this.Run.Padding = new System.Windows.Forms.Padding(0);
            this.Run.SignalColor = MelneNex.Controls.SignalArray.SignalColors.Red;
            this.Run.Size = new System.Drawing.Size(64, 280);
            this.Run.TabIndex = 2;
            this.Run.TabStop = false;
            this.Run.Text = "Run";
            this.Run.UseSmallImage = false;
            this.Run.Value = ((uint)(0u));
            // 
            // Jog
            // 
            this.Jog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.Jog.Location = new System.Drawing.Point(426, 8);
            this.Jog.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.Jog.Name = "Jog";
            this.Jog.Padding = new System.Windows.Forms.Padding(0);
            this.Jog.SignalColor = MelneNex.Controls.SignalArray.SignalColors.Red;
            this.Jog.Size = new System.Drawing.Size(64, 280);
            this.Jog.TabIndex = 2;
            this.Jog.TabStop = false;
            this.Jog.Text = "Jog";
            this.Jog.UseSmallImage = false;
            this.Jog.Value = ((uint)(0u));
            // 
            // NLimit
            // 
            this.NLimit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.NLimit.Location = new System.Drawing.Point(494, 8);
            this.NLimit.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.NLimit.Name = "NLimit";
            this.NLimit.Padding = new System.Windows.Forms.Padding(0);
            this.NLimit.SignalColor = MelneNex.Controls.SignalArray.SignalColors.Yellow;
            this.NLimit.Size = new System.Drawing.Size(64, 280);
            this.NLimit.TabIndex = 2;
            this.NLimit.TabStop = false;
            this.NLimit.Text = "N Limit";
            this.NLimit.UseSmallImage = false;
            this.NLimit.Value = ((uint)(0u));
            // 
            // Ready
            // 
            this.Ready.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.Ready.Location = new System.Drawing.Point(75, 8);
            this.Ready.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.Ready.Name = "Ready";
            this.Ready.Padding = new System.Windows.Forms.Padding(0);
            this.Ready.SignalColor = MelneNex.Controls.SignalArray.SignalColors.Red;
            this.Ready.Size = new System.Drawing.Size(63, 280);
            this.Ready.TabIndex = 1;
            this.Ready.TabStop = false;
            this.Ready.Text = "Ready";
            this.Ready.UseSmallImage = false;
            this.Ready.Value = ((uint)(0u));
            // 
            // Enable
            // 
            this.Enable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.Enable.Location = new System.Drawing.Point(7, 8);
            this.Enable.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.Enable.Name = "Enable";
            this.Enable.Padding = new System.Windows.Forms.Padding(0);
            this.Enable.SignalColor = MelneNex.Controls.SignalArray.SignalColors.Red;
            this.Enable.Size = new System.Drawing.Size(64, 280);
            this.Enable.TabIndex = 0;
            this.Enable.TabStop = false;
            this.Enable.Text = "Enabled";
            this.Enable.UseSmallImage = false;
            this.Enable.Value = ((uint)(0u));
            // 
            // Analog
            // 
            this.Analog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.Analog.Controls.Add(this.AN2);
            this.Analog.Controls.Add(this.AL2);
            this.Analog.Controls.Add(this.AN1);
            this.Analog.Controls.Add(this.AL1);
            this.Analog.Location = new System.Drawing.Point(630, 8);
            this.Analog.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.Analog.Name = "Analog";
            this.Analog.Size = new System.Drawing.Size(64, 280);
            this.Analog.TabIndex = 9;
            this.Analog.TabStop = false;
            this.Analog.Text = "Analog";
            // 
            // AN2
            // 
            this.AN2.Location = new System.Drawing.Point(7, 175);
            this.AN2.Margin = new System.Windows.Forms.Padding(4, 4, 4, 0);
            this.AN2.Name = "AN2";
            this.AN2.Size = new System.Drawing.Size(50, 21);
            this.AN2.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.AN2.TabIndex = 3;
            // 
            // AL2
            // 
            this.AL2.Location = new System.Drawing.Point(7, 200);
            this.AL2.Margin = new System.Windows.Forms.Padding(4, 4, 4, 8);
            this.AL2.Name = "AL2";
            this.AL2.Size = new System.Drawing.Size(50, 16);
            this.AL2.TabIndex = 2;
            this.AL2.Text = "A2";
            this.AL2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // AN1
            // 
            this.AN1.Location = new System.Drawing.Point(7, 232);
            this.AN1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 0);
            this.AN1.Name = "AN1";
            this.AN1.Size = new System.Drawing.Size(50, 21);
            this.AN1.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.AN1.TabIndex = 1;
            // 
            // AL1
            // 
            this.AL1.Location = new System.Drawing.Point(7, 257);
            this.AL1.Margin = new System.Windows.Forms.Padding(4);
            this.AL1.Name = "AL1";
            this.AL1.Size = new System.Drawing.Size(50, 16);
            this.AL1.TabIndex = 0;
            this.AL1.Text = "A1";
            this.AL1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Statuses
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.AutoScrollMargin = new System.Drawing.Size(8, 0);
            this.ClientSize = new System.Drawing.Size(1252, 303);
            this.Controls.Add(this.Analog);
            this.Controls.Add(this.OutPort4);
            this.Controls.Add(this.OutPort3);
            this.Controls.Add(this.OutPort2);
            this.Controls.Add(this.OutPort1);
            this.Controls.Add(this.InPort4);
            this.Controls.Add(this.InPort3);
            this.Controls.Add(this.InPort2);
            this.Controls.Add(this.InPort1);
            this.Controls.Add(this.Control2);
            this.Controls.Add(this.Control1);
            this.Controls.Add(this.PLimit);
            this.Controls.Add(this.Run);
            this.Controls.Add(this.Jog);
            this.Controls.Add(this.NLimit);
            this.Controls.Add(this.Ready);
            this.Controls.Add(this.Enable);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximumSize = new System.Drawing.Size(1270, 350);
            this.MinimumSize = new System.Drawing.Size(92, 344);
            this.Name = "Statuses";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Tag = "";
            this.Text = "Controller Statuses";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Statuses_FormClosing);
            this.Load += new System.EventHandler(this.OutPorts_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Statuses_KeyDown);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Statuses_KeyPress);
            this.Analog.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private JalreRio.Driver RadPC;
        private MelneNex.Controls.SignalArray Enable;
        private MelneNex.Controls.SignalArray Ready;
        private MelneNex.Controls.SignalArray NLimit;
        private MelneNex.Controls.SignalArray PLimit;
        private MelneNex.Controls.SignalArray Run;
        private MelneNex.Controls.SignalArray Jog;
        private MelneNex.Controls.SignalArray Control1;
        private MelneNex.Controls.SignalArray Control2;
        private MelneNex.Controls.SignalArray InPort1;
        private MelneNex.Controls.SignalArray InPort2;
        private MelneNex.Controls.SignalArray InPort3;
        private MelneNex.Controls.SignalArray InPort4;
        private MelneNex.Controls.SignalArray OutPort1;
        private MelneNex.Controls.SignalArray OutPort2;
        private MelneNex.Controls.SignalArray OutPort3;
        private MelneNex.Controls.SignalArray OutPort4;
        private System.Windows.Forms.GroupBox Analog;
        private System.Windows.Forms.ProgressBar AN2;
        private System.Windows.Forms.Label AL2;
        private System.Windows.Forms.ProgressBar AN1;
        private System.Windows.Forms.Label AL1;
    }
}
