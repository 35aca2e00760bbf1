/*
 * Lets the user pick one enabled machine from the subkeys of a registry key and publishes the
 * choice through the static Machine, MachineName and MachineText fields. The constructor decides
 * everything: with no enabled key it reports the error and offers MachinesForm, with exactly one
 * it fills the statics itself and leaves the form invisible so Load closes it, and with several it
 * shows one button per key whose click fills the statics. Ctrl+Shift+Alt on key release opens
 * MachinesForm and restarts the application.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Drawing;

namespace MelneNex.Controls
{
    public partial class SelectMachine0: Form
    {
        public static RegistryKey Machine;
        public static string MachineName;
        public static string MachineText;
        private readonly RegistryKey BaseRegister;

        Dictionary<string, RegistryKey> Machines = new Dictionary<string, RegistryKey>();

        public SelectMachine0(RegistryKey BaseRegister)
        {
            this.BaseRegister = BaseRegister;

            this.InitializeComponent();

            RegistryKey MachineReg = null;
            int MachineCount = 0;

            string[] Subkeys = BaseRegister.GetSubKeyNames();
            if (Subkeys.Length == 0) 
                MachineNotFound();
            else
            {
                for (int i = 0; i < Subkeys.Length; i++)
                {
                    RegistryKey MR = BaseRegister.CreateSubKey(Subkeys[i]);
                    // A key counts as a machine only if its Enabled value reads as true;
                    // MachineReg ends on the last enabled key, which matters only when exactly one
                    // is found.
                    if (GetBool(MR, "Enabled", false))
                    {
                        MachineReg = MR;
                        MachineCount++;
                    }
                }

                if (MachineCount == 0)
                    MachineNotFound();
                else if (MachineCount == 1)
                { 
                    SelectMachine0.Machine = MachineReg;
                    int j = Machine.Name.LastIndexOf("\\");
                    // The subkey name is the part of the full key path after the last backslash.
                    MachineName = Machine.Name.Substring(j + 1);
                    MachineText = Machine.GetValue("Text", MachineName).ToString();
                }
                else
                {
                    const int h = 56;
                    const int W = 8 * h;
                    const int D = 8;
                    // Reused as the button index so each button lands below the previous one.
                    MachineCount = 0;
                    for (int i = 0; i < Subkeys.Length; i++)
                    {
                        MachineReg = BaseRegister.CreateSubKey(Subkeys[i]);
                        if (GetBool(MachineReg, "Enabled", false))
                        {
                            Button B = new Button();
                            B.Text = GetStr(MachineReg, "Text", Subkeys[i]);
                            // When an earlier button has the same caption, both get their subkey
                            // name appended, e.g. keys A and B both titled Line become Line (A)
                            // and Line (B). The cast holds because only these buttons are added to
                            // the form.
                            for (int j = 0; j < this.Controls.Count; j++)
                            {
                                Button T = (Button)this.Controls[j];
                                if (T.Text == B.Text)
                                {
                                    string S = ((RegistryKey)T.Tag).ToString();
                                    T.Text = T.Text + " (" + S.Substring(S.LastIndexOf("\\") + 1) + ")";
                                    B.Text = B.Text + " (" + Subkeys[i] + ")";
                                }
                            }
                            // Button i sits at y = 8 + i * 64 and is 448 by 56 pixels.
                            B.Location = new Point(D, D + MachineCount * (h + D));
                            B.Size = new Size(W, h);
                            MachineCount++;
                            B.Tag = MachineReg;
                            B.Click += new EventHandler(nB_Click);
                            this.Controls.Add(B);
                        }
                    }

                    Point DW = new Point(Width - ClientRectangle.Width, Height - ClientRectangle.Height);
                    // DW is the border and title size, so the client area fits the buttons; height
                    // is capped at the screen's working area and AutoScroll handles the rest, e.g.
                    // three buttons need 200 pixels of client height.
                    Size = new Size(W + 2 * D + DW.X, Math.Min(MachineCount * (h + D) + D + DW.Y, Screen.PrimaryScreen.WorkingArea.Height));
                    Opacity = 100.0;
                }
            }
        }
        private void nB_Click(object sender, EventArgs e)
        {
            SelectMachine0.Machine = (RegistryKey)((Button)sender).Tag;
            int i = Machine.Name.LastIndexOf("\\");
            MachineName = Machine.Name.Substring(i + 1);
            MachineText = Machine.GetValue("Text", MachineName).ToString();
            DialogResult = DialogResult.OK;
        }
        private void MachineNotFound()
        {
            MessageBox.Show(Translate("Active Machine Not Found."), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            MachinesForm F = new MachinesForm(BaseRegister);
            if (F.ShowDialog() == DialogResult.OK)
                Application.Restart();
        }
        private void SelectMachineForm_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)27)
                Close();
        }
        public bool GetBool(RegistryKey Registry, string Key, bool Default)
        {
            object O = Registry.GetValue(Key, Default);
            if (O == null)
                return Default;
            string s = O.ToString().ToLower();
            // Any text containing true or 1 counts as true, e.g. 10 gives true and 0 gives false.
            if (s.Contains("true") || s.Contains("1"))
                return true;
            else
                return false;
        }
        public string GetStr(RegistryKey Registry, string Key, string Default)
        {
            // Assumes a string value; another registry type makes the cast throw.
            return (string)Registry.GetValue(Key, Default);
        }

        private void SelectMachine_Load(object sender, EventArgs e)
        {
            // Opacity still 0 means no button list was built, so the form closes at once.
            if(Opacity == 0.0)
                Close();
            Text = Translate(Text);
        }

        private void SelectMachine_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Shift && e.Alt && e.Control)
            {
                MachinesForm F = new MachinesForm(BaseRegister);
                F.ShowDialog();
                Application.Restart();
            }
            else if (e.KeyCode == Keys.Escape)
                Close();
        }

        private string Translate(string Text)
        {
            return Text;
        }

   
    }
}
