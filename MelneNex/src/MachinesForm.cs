/*
 * Lets the user switch stored machine entries on or off and delete them. Load lists each subkey of
 * BaseRegister under its Text value and key name, checked when its Enabled value reads 1 or true,
 * and keeps the opened key per label. Checking an item writes Enabled at once and Delete removes
 * the subkey tree after confirmation, so OK only closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace MelneNex
{
    public class MachinesForm : Form
    {
        RegistryKey BaseRegister;
        
        private Dictionary<string, RegistryKey> Machines = new Dictionary<string,RegistryKey>();

        public MachinesForm(RegistryKey BaseRegister) {
            this.BaseRegister = BaseRegister;
            InitializeComponent();
        }

        private void OK_Click(object sender,EventArgs e) {
            DialogResult = DialogResult.OK;
            Close();
        }
        
        private void MachinesForm_Load(object sender,EventArgs e) {
            Text = Translate(Text);
            
            string[] Keys = BaseRegister.GetSubKeyNames();
            foreach(string Key in Keys) {
                // CreateSubKey opens the key writable, which the later SetValue needs.
                RegistryKey Register = BaseRegister.CreateSubKey(Key);
                string state = Register.GetValue("Enabled","").ToString().Trim().ToLower();
                string txt = Register.GetValue("Text","").ToString() + " ( " + Key + " )";
                Machines.Add(txt,Register);
                // Enabled is read trimmed and lowercased but written as True or False.
                MachinesList.Items.Add(txt,state == "1"|state == "true");
            }
            // Sorting reorders items after loading; handlers find keys by item text, not position.
            MachinesList.Sorted = true;
        }

        private void MachinesList_ItemCheck(object sender,ItemCheckEventArgs e) {
            // NewValue is the state the item is about to take.
            Machines[(string)MachinesList.Items[e.Index]].SetValue("Enabled",e.NewValue == CheckState.Checked?"True":"False");
        }

        private void MachinesList_KeyDown(object sender, KeyEventArgs e) {
            if(e.KeyCode == Keys.Delete) {
                if(MachinesList.SelectedIndex >= 0) {

                string msg = Translate("Are you sure you want to delete.");
                string caption = Translate("Delete selected machine");

                if(MessageBox.Show(msg + " \"" + MachinesList.SelectedItem.ToString() + "\".",
                    caption,MessageBoxButtons.YesNo,MessageBoxIcon.Question)
                    == DialogResult.Yes) {
                    // Name is the key's full path; its last segment is the subkey name under
                    // BaseRegister.
                    string k = Machines[(string)MachinesList.SelectedItem].Name;
                    BaseRegister.DeleteSubKeyTree(k.Substring(k.LastIndexOf(@"\") + 1));
                    MachinesList.Items.RemoveAt(MachinesList.SelectedIndex);
                }

                }
            }
        }
        private string Translate(string Text) {
            return Text;
        }

        private System.ComponentModel.IContainer components = null;
        private CheckedListBox MachinesList;
        private Button OK;

        protected override void Dispose(bool disposing) {
            if(disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.MachinesList = new CheckedListBox();
            this.OK = new Button();
            this.SuspendLayout();
            // 
            // MachinesList
            // 
            this.MachinesList.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.MachinesList.FormattingEnabled = true;
            this.MachinesList.Location = new Point(9, 9);
            this.MachinesList.Margin = new Padding(0);
            this.MachinesList.Name = "MachinesList";
            this.MachinesList.Size = new Size(373, 274);
            this.MachinesList.TabIndex = 0;
            this.MachinesList.ItemCheck += new ItemCheckEventHandler(this.MachinesList_ItemCheck);
            this.MachinesList.KeyDown += new KeyEventHandler(this.MachinesList_KeyDown);
            // 
            // OK
            // 
            this.OK.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.OK.Location = new Point(286, 291);
            this.OK.Margin = new Padding(0, 8, 0, 0);
            this.OK.Name = "OK";
            this.OK.Size = new Size(96, 32);
            this.OK.TabIndex = 1;
            this.OK.Text = "OK";
            this.OK.UseVisualStyleBackColor = true;
            this.OK.Click += new EventHandler(this.OK_Click);
            // 
            // MachinesForm
            // 
            this.AcceptButton = this.OK;
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new Size(391, 331);
            this.Controls.Add(this.OK);
            this.Controls.Add(this.MachinesList);
            this.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(162)));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MachinesForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Set Active Interfaces";
            this.Load += new EventHandler(this.MachinesForm_Load);
            this.ResumeLayout(false);
        }
    }
}
