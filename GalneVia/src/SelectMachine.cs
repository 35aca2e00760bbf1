/*
 * Finds the enabled machine profiles under MainForm.Brineto and puts the chosen one into
 * MainForm.Machine. The constructor does all the work: with no enabled profile it opens
 * MachinesForm and restarts the application on OK; with exactly one it sets Machine directly; with
 * several it builds one button per profile whose Tag holds the profile key. Opacity stays 0 unless
 * buttons were built, and Load closes the form when it is still 0. A button click stores its key
 * and sets DialogResult, which ends the modal dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace GalneVia
{
    public partial class SelectMachine : Form
    {
        public SelectMachine()
        {
            InitializeComponent();

            // R ends up as the last enabled profile, which is the one used when Count is 1.
            RegistryKey R = null;
            int Count = 0;
            string[] Sub = MainForm.Brineto.GetSubKeyNames();
            if (Sub.Length > 0)
            {
                for (int i = 0; i < Sub.Length; i++)
                {
                    RegistryKey R1 = MainForm.Brineto.CreateSubKey(Sub[i]);
                    if (GetBool(R1, "Enabled", false))
                    {
                        R = R1;
                        Count++;
                    }
                }
                if (Count == 0)
                {
                    MachineNotFound();
                    return;
                }
                // Machine is set without raising Opacity, so Load closes the dialog before it
                // appears.
                if (Count == 1)
                {
                    MainForm.Machine = R;
                    return;
                }
                // Buttons are 56 high and 448 wide with an 8-pixel margin, so row n starts at 8 +
                // n*64: the third button sits at y = 136.
                int BH = 56;
                int W = 8 * BH;
                int EW = 8;
                Count = 0;
                for (int i = 0; i < Sub.Length; i++)
                {
                    string S = Sub[i];
                    R = MainForm.Brineto.CreateSubKey(S);
                    if (GetBool(R, "Enabled", false))
                    {
                        System.Windows.Forms.Button b = new System.Windows.Forms.Button();
                        b.Text = GetStr(R, "Text", S);
                        TTip.SetToolTip(b, S + " ( " + GetStr(R, "Machine", S) + " )");
                        // When two profiles share a caption, both buttons get a suffix: the
                        // earlier one gets the last segment of its key path, and the new one gets
                        // its subkey name.
                        for (int j = 0; j < this.Controls.Count; j++)
                        {
                            System.Windows.Forms.Button o = (System.Windows.Forms.Button)this.Controls[j];
                            if (o.Text == b.Text)
                            {
                                string FN = o.Tag.ToString();
                                o.Text = o.Text + " (" + FN.Substring(FN.LastIndexOf(@"\") + 1) + ")";
                                b.Text = b.Text + " (" + S + ")";
                            }
                        }
                        b.Location = new Point(EW, EW + Count * (BH + EW));
                        b.Size = new Size(W, BH);
                        Count++;
                        b.Tag = R;
                        b.Click += new System.EventHandler(nB_Click);
                        this.Controls.Add(b);
                    }
                }
                // DP is the size of the border and title bar, added so the client area fits the
                // buttons; the height is capped at the screen's working area, and AutoScroll lets
                // longer lists scroll.
                Point DP = new Point(Width - ClientSize.Width, Height - ClientSize.Height);
                Size = new Size(W + 2 * EW + DP.X, Math.Min((Count * (BH + EW)) + EW + DP.Y, Screen.PrimaryScreen.WorkingArea.Height));
                Opacity = 100;
            }
            else
            {
                MachineNotFound();
            }
        }
        private void nB_Click(object sender, EventArgs e)
        {
            MainForm.Machine = (RegistryKey)((System.Windows.Forms.Button)sender).Tag;
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Restarts only when MachinesForm returns OK; otherwise Machine stays null, this dialog
        /// closes from Load, and MainForm ends its thread.
        /// </summary>
        void MachineNotFound()
        {
            MessageBox.Show(DalleRa.Interface.MSG("Active Machine Not Found."), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            MelneNex.MachinesForm M = new MelneNex.MachinesForm(MainForm.Brineto);
            if (M.ShowDialog() == DialogResult.OK)
            {
                Application.Restart();
            }
        }

        private void SelectMachineForm_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Character 27 is Escape.
            if ((int)e.KeyChar == 27)
                this.Close();
        }
        /// <summary>
        /// Any value whose text contains "true" or "1" counts as true, so "True", "1" and "10" all
        /// do; a null value returns Default.
        /// </summary>
        public bool GetBool(Microsoft.Win32.RegistryKey Registry, string Key, bool Default)
        {
            // Recorded as read, so Clean up keeps it.
            DalleRa.Registry.GetRange(Registry, Key, "[boolean]");
            object Obj = Registry.GetValue(Key, Default);
            if (Obj == null)
            {
                return Default;
            }
            string T = Obj.ToString().ToLower();
            if (T.Contains("true") || (T.Contains("1")))
            {
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// The value must be a string; any other registry type makes the cast throw.
        /// </summary>
        public string GetStr(Microsoft.Win32.RegistryKey Registry, string Key, string Default)
        {
            return (string)(Registry.GetValue(Key, Default));
        }
        private void SelectMachine_Load(object sender, EventArgs e)
        {
            // Opacity still 0 means the constructor built no buttons, so the dialog closes before
            // it is shown.
            if (Opacity == 0)
                this.Close();
            Text = DalleRa.Interface.MSG(Text);
            this.Icon = MainForm.Static.Icon;
        }

        private void SelectMachine_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Shift && e.Alt && e.Control)
            {
                // A key-up with Ctrl+Shift+Alt opens the profile editor and restarts the
                // application whatever the editor returns.
                new MelneNex.MachinesForm(MainForm.Brineto).ShowDialog();
                Application.Restart();
            }
            else
            {
                if (e.KeyCode == Keys.Escape)
                {
                    Close();
                }
            }
        }
    }
    partial class SelectMachine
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
            this.components = new System.ComponentModel.Container();
            this.TTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // SelectMachine
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(394, 138);
            this.Font = new System.Drawing.Font("Courier New", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectMachine";
            this.Opacity = 0D;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Select Interface";
            this.Load += new System.EventHandler(this.SelectMachine_Load);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.SelectMachineForm_KeyPress);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.SelectMachine_KeyUp);
            this.ResumeLayout(false);

        }
        #endregion

        private ToolTip TTip;

    }
}
