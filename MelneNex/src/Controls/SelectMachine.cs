/*
 * Chooses the machine to work with from the subkeys of a registry key and stores the choice in the
 * static Machine, MachineName and MachineText. The constructor does the choosing: with no enabled
 * subkey it reports an error and opens MachinesForm, with exactly one it takes that one silently,
 * and otherwise it builds one button per enabled subkey. Opacity carries the outcome from the
 * constructor to Load: it stays 0 unless buttons were built, and Load closes a form left at 0. A
 * click records the choice and RecentMachine, and a right-click menu enables, disables or deletes
 * that machine's subkey.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using MelneNex.Parameter;
using System.Collections.Generic;
using MidaRo;

namespace MelneNex.Controls
{
    public class SelectMachine : Form
    {
        public static Microsoft.Win32.RegistryKey Machine;
        public static string MachineName;
        public static string MachineText;
        private Dictionary<string, Microsoft.Win32.RegistryKey> Machines = new Dictionary<string, Microsoft.Win32.RegistryKey>();
        private Microsoft.Win32.RegistryKey BaseRegister;
        /// <summary>
        /// Button of the machine named by RecentMachine; Load gives it focus.
        /// </summary>
        private Button RMB = null;
        /// <summary>
        /// Button whose context menu is open; the menu handlers act on the key in its Tag.
        /// </summary>
        private Button SelectedButton;
        private IContainer components;
        private ToolTip TTip;
        private ContextMenuStrip MenuList;
        private ToolStripMenuItem MenuDisabled;
        private ToolStripMenuItem MenuDelete;
        private ToolStripSeparator MenuSeparator;
        private ToolStripMenuItem MenuEnabled;

        public SelectMachine(Microsoft.Win32.RegistryKey BaseRegister)
        {
            this.BaseRegister = BaseRegister;

            InitializeComponent();

            Microsoft.Win32.RegistryKey FirstMachine = null;
            int Count = 0;

            string[] Machines = BaseRegister.GetSubKeyNames();
            if (Machines.Length > 0)
            {
                for (int i = 0; i < Machines.Length; i++)
                {
                    // CreateSubKey opens an existing subkey writable, or creates it, so later
                    // SetValue calls on the key can write.
                    Microsoft.Win32.RegistryKey NRegister = BaseRegister.CreateSubKey(Machines[i]);
                    if (GetBool(NRegister, "Enabled", false))
                    {
                        // Keeps the last enabled key, which is the only one when Count ends at 1.
                        FirstMachine = NRegister;
                        Count++;
                    }
                }
                if (Count == 0)
                {
                    MachineNotFound();
                    return;
                }
                if (Count == 1)
                {
                    Machine = FirstMachine;
                    // Key names are full paths, so the text after the last backslash is the subkey
                    // name; a path ending in \M1 gives M1.
                    int Index = Machine.Name.LastIndexOf("\\");
                    MachineName = Machine.Name.Substring(Index + 1);
                    // Text falls back to the subkey name when the key has no Text value.
                    MachineText = Machine.GetValue("Text", MachineName).ToString();
                    return;
                }
                string RecentMachine = (string)BaseRegister.GetValue("RecentMachine");
                // Buttons are 56 high and 448 wide and stacked with 8-pixel gaps, so button i sits
                // at y = 8 + 64i.
                int H = 56;
                int W = H * 8;
                int Separ = 8;
                Count = 0;
                for (int i = 0; i < Machines.Length; i++)
                {
                    string MachineKey = Machines[i];
                    FirstMachine = BaseRegister.CreateSubKey(MachineKey);
                    if (GetBool(FirstMachine, "Enabled", false))
                    {
                        Button NB = new Button();
                        NB.Text = GetStr(FirstMachine, "Text", Machines[i]);
                        // even if 2 items have the same name, we can link with Tags
                        for (int j = 0; j < Controls.Count; j++)
                            if (((Button)Controls[j]).Text == NB.Text)
                            {
                                // When captions clash, both buttons get their subkey name
                                // appended, so two keys both captioned X become X (A) and X (B).
                                string Name = ((Microsoft.Win32.RegistryKey)((Button)Controls[j]).Tag).ToString();
                                ((Button)Controls[j]).Text += " (" + Name.Substring(Name.LastIndexOf("\\") + 1) + ")";
                                NB.Text += " (" + Machines[i] + ")";
                            }
                        NB.Location = new Point(Separ, Separ + Count * (H + Separ));
                        NB.Size = new Size(W, H);
                        Count++;
                        // The Tag carries the registry key; the click and menu handlers read the
                        // machine from it.
                        NB.Tag = FirstMachine;
                        NB.Click += new EventHandler(nB_Click);
                        NB.MouseUp += new MouseEventHandler(NB_MouseUp);
                        this.Controls.Add(NB);
                        if (RecentMachine == MachineKey) RMB = NB;
                    }
                }
                // Width and height that the window frame adds around the client area.
                Point SSB = new Point(this.Width - this.ClientRectangle.Width, this.Height - this.ClientRectangle.Height);
                // The height fits every button plus margin, so 3 buttons give 3*64+8 = 200 plus
                // the frame, capped at the primary screen's working height; AutoScroll lets the
                // rest scroll.
                this.Size = new Size(W + 2 * Separ + SSB.X, Math.Min(Count * (H + Separ) + Separ + SSB.Y, Screen.PrimaryScreen.WorkingArea.Height));
                // A non-zero opacity tells Load that a choice is needed and the form must stay
                // open.
                this.Opacity = 100;
            }
            else MachineNotFound();
        }

        private void NB_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // Only the menu item for the state the key is not in can be chosen.
                SelectedButton = (Button)sender;
                bool Enabled = GetBool((Microsoft.Win32.RegistryKey)SelectedButton.Tag, "Enabled", false);
                MenuEnabled.Enabled = !Enabled;
                MenuDisabled.Enabled = Enabled;
                MenuList.Show(SelectedButton, e.Location);
            }
        }

        private void nB_Click(object sender, EventArgs e)
        {
            Button Selected = (Button)sender;
            SelectMachine.Machine = (Microsoft.Win32.RegistryKey)Selected.Tag;
            int Index = SelectMachine.Machine.Name.LastIndexOf("\\");
            SelectMachine.MachineName = SelectMachine.Machine.Name.Substring(Index + 1);
            SelectMachine.MachineText = Machine.GetValue("Text", MachineName).ToString();
            // Remembered so that on the next run this machine's button gets focus.
            this.BaseRegister.SetValue("RecentMachine", MachineName);
            this.DialogResult = DialogResult.OK;
        }

        void MachineNotFound()
        {
            MessageBox.Show(Translate("Active Machine Not Found."),
                Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            MachinesForm MForm = new MachinesForm(this.BaseRegister);
            // The application restarts only when MachinesForm returns OK.
            if (MForm.ShowDialog() == DialogResult.OK) Application.Restart();
        }

        private string Translate(string Text) { return Text; }
        
        private void SelectMachineForm_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Escape) this.Close();
        }

        public bool GetBool(Microsoft.Win32.RegistryKey Registry, string Key, bool Default)
        {
            // A missing value yields Default; otherwise any text containing true or 1, in any
            // case, counts as true, so True, 1 and 10 are true and False or 0 are false.
            object Obj = Registry.GetValue(Key, Default);
            if (Obj == null) return Default;
            string Str = Obj.ToString().ToLower();
            if (Str.Contains("true") || Str.Contains("1"))
                return true;
            return false;
        }

        public string GetStr(Microsoft.Win32.RegistryKey Registry, string Key, string Default)
        {
            return (string)Registry.GetValue(Key, Default);
        }

        private void SelectMachine_Load(object sender, EventArgs e)
        {
            // Opacity still 0 means the constructor already chose a machine or reported none, so
            // the form closes without being shown.
            if (this.Opacity == 0)
            {
                this.Close();
                return;
            }
            if (RMB != null) RMB.Select();
            this.Text = Translate(this.Text);
        }

        private void SelectMachine_KeyUp(object sender, KeyEventArgs e)
        {
            // Ctrl+Shift+Alt opens MachinesForm and then restarts whatever its result.
            if (e.Shift && e.Alt && e.Control)
            {
                new MachinesForm(BaseRegister).ShowDialog();
                Application.Restart();
            }
            else if (e.KeyCode == Keys.Escape) this.Close();
        }

        private void MenuEnabled_Click(object sender, EventArgs e)
        {
            ((Microsoft.Win32.RegistryKey)SelectedButton.Tag).SetValue("Enabled", "True");
            SelectedButton.ForeColor = SystemColors.ControlText;
        }

        private void MenuDisabled_Click(object sender, EventArgs e)
        {
            ((Microsoft.Win32.RegistryKey)SelectedButton.Tag).SetValue("Enabled", "False");
            SelectedButton.ForeColor = SystemColors.GrayText;
        }
        private void MenuDelete_Click(object sender, EventArgs e)
        {
            Microsoft.Win32.RegistryKey Selected = (Microsoft.Win32.RegistryKey)SelectedButton.Tag;
            string Name = Selected.Name.Substring(Selected.Name.LastIndexOf("\\") + 1);
            // Removes the key and all its children from the base key; the button is only hidden,
            // so its gap stays in the layout.
            BaseRegister.DeleteSubKeyTree(Name);
            SelectedButton.Visible = false;
        }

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
            this.components = new System.ComponentModel.Container();
            this.TTip = new System.Windows.Forms.ToolTip(this.components);
            this.MenuList = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.MenuEnabled = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuDisabled = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.MenuDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuList.SuspendLayout();
            this.SuspendLayout();
            // 
            // MenuList
            // 
            this.MenuList.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuEnabled,
            this.MenuDisabled,
            this.MenuSeparator,
            this.MenuDelete});
            this.MenuList.Name = "Menu";
            this.MenuList.Size = new System.Drawing.Size(120, 76);
            // 
            // MenuEnabled
            // 
            this.MenuEnabled.Name = "MenuEnabled";
            this.MenuEnabled.Size = new System.Drawing.Size(119, 22);
            this.MenuEnabled.Text = "Enabled";
            this.MenuEnabled.Click += new System.EventHandler(this.MenuEnabled_Click);
            // 
            // MenuDisabled
            // 
            this.MenuDisabled.Name = "MenuDisabled";
            this.MenuDisabled.Size = new System.Drawing.Size(119, 22);
            this.MenuDisabled.Text = "Disabled";
            this.MenuDisabled.Click += new System.EventHandler(this.MenuDisabled_Click);
            // 
            // MenuSeparator
            // 
            this.MenuSeparator.Name = "MenuSeparator";
            this.MenuSeparator.Size = new System.Drawing.Size(116, 6);
            // 
            // MenuDelete
            // 
            this.MenuDelete.Name = "MenuDelete";
            this.MenuDelete.Size = new System.Drawing.Size(119, 22);
            this.MenuDelete.Text = "Delete";
            this.MenuDelete.Click += new System.EventHandler(this.MenuDelete_Click);
            // 
            // SelectMachine
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(394, 138);
            this.Font = new System.Drawing.Font("Courier New", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.MenuList.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
