/*
 * Provides a WinForms panel for a connected controller: it shows and accepts an activation code,
 * shows the serial, tag number, work time and the controller's internal clock, and edits a
 * date-ordered list of conditions. Security_Load reads controller memory and the stored code, then
 * UpdateControls enables the groups by online and primary-admin state. A typed code goes through
 * ACode_Validating, which adds dashes, registers it with Interface.RadPC, and then either stores
 * the key or grants primary admin. Each condition edit changes
 * Interface.StaticInterface.Condition, writes it, reads it back and refills the list.
 */
using System;
using System.Windows.Forms;
using Microsoft.Xna.Framework;

namespace DalleRa
{
	public class Security : UserControl
	{
		/// <summary>
		/// Cleared before ConditionForm opens; the dialog receives this control, and on OK
		/// AddCondition_Click reads this field as the new entry.
		/// </summary>
		internal Interface.Conditions ShareCondition;

		private System.ComponentModel.IContainer components;

		private Label ActiveAxes;

		private TextBox ACode;

		private GroupBox ActivationGroup;

		private GroupBox PasswordGroup;

		private Button ChangePassword;

		private GroupBox SecurityGroup;

		private Button RemoveCondition;

		private Label Serial;

		private Button AddCondition;

		internal System.Windows.Forms.ListBox ConditionList;

		private GroupBox DateGroup;

		private Label TagNumber;

		private Label TimeL;

		private Label DateL;

		private Button TimeUpdate;

		private System.Windows.Forms.Timer ControllerInternalTimer;

		private Label Work;

		/// <summary>
		/// Label prefixes; Security_Load replaces date, time and axes with translations when
		/// Interface.DicAlive() is true, while work and tag stay as written.
		/// </summary>
		private string _Date = "Date";

		private string _Work = "Work";

		private string _Time = "Time";

		private string _ActiveAxes = "Active Axes";

		private string _Tag = "Tag Number";

		public Security()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Register() with no argument supplies the axes count shown beside the code.
		/// </summary>
		private void SetACode()
		{
			string text = (string)Interface.StaticBrineto.GetValue("ACode", "0000-0000-0000-0000");
			this.ACode.Text = text;
			if (Interface.DicAlive())
			{
				this.ActiveAxes.Text = Interface.MSG("Active Axes") + " : " + Interface.RadPC.Register().ToString();
			}
		}

		private void ACode_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Each dash check uses the length left by the previous insert, and only while it is
			// under 19, so "ABCDEFGHIJKLMNOP" becomes "ABCD-EFGH-IJKL-MNOP".
			string text = this.ACode.Text.Trim();
			if (text.Length < 19 && text.Length > 4 && text.Substring(4, 1) != "-")
			{
				text = text.Insert(4, "-");
			}
			if (text.Length < 19 && text.Length > 9 && text.Substring(9, 1) != "-")
			{
				text = text.Insert(9, "-");
			}
			if (text.Length < 19 && text.Length > 14 && text.Substring(14, 1) != "-")
			{
				text = text.Insert(14, "-");
			}
			this.ACode.Text = text;
			// If registering flips TL.MemoryAccess, the code is taken as granting primary admin;
			// otherwise a positive Register() count stores RegisterKey, and zero or less leaves
			// the typed text unsaved.
			bool memoryAccess = Interface.TL.MemoryAccess;
			Interface.RadPC.Register(text);
			if (Interface.TL.MemoryAccess == memoryAccess)
			{
				if (Interface.RadPC.Register() <= 0)
				{
					return;
				}
				Interface.StaticBrineto.SetValue("ACode", Interface.RadPC.RegisterKey);
				this.SetACode();
				return;
			}
			Interface.PrimeryAdmin = true;
			this.UpdateControls();
		}

		private void ACode_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Enter validates at once, passing null arguments that the handler never reads; Escape
			// restores the stored code.
			if (e.KeyChar == '\r')
			{
				this.ACode_Validating(null, null);
				return;
			}
			if (e.KeyChar != '\u001b')
			{
				return;
			}
			this.SetACode();
		}

		private void ChangePassword_Click(object sender, EventArgs e)
		{
			new ChangePasswordForm().ShowDialog();
		}

		private void Security_Load(object sender, EventArgs e)
		{
			byte[] array = Interface.RadPC.ReadControllerMemory(JalreRio.Driver.MemoryType.User, 31);
			if (array == null)
			{
				this.TagNumber.Text = this._Tag;
			}
			else
			{
				// The first byte plus one is shown, so a stored 0 appears as 1; a null read leaves
				// only the prefix.
				Interface.PrimeryAdminTag = array[0] + 1;
				this.TagNumber.Text = this._Tag + " : " + Interface.PrimeryAdminTag.ToString();
			}
			if (Interface.DicAlive())
			{
				this._Date = Interface.MSG(this._Date);
				this._Time = Interface.MSG(this._Time);
				this._ActiveAxes = Interface.MSG(this._ActiveAxes);
				this.Serial.Text = Interface.MSG("Serial") + " : " + ((Interface.RadPC != null) ? Interface.RadPC.Serial.ToString() : "");
			}
			this.PasswordGroup.Enabled = Interface.Admin;
			this.UpdateControls();
			if (Interface.StaticBrineto != null)
			{
				this.SetACode();
			}
			this.Work.Text = this._Work + " : " + Interface.TL.WorkTime;
		}

		private void UpdateControls()
		{
			// Online, the clock is shown at once and conditions are reloaded, but the list is
			// refilled only for primary admin.
			if (Interface.Online)
			{
				this.Work.Enabled = true;
				this.ControllerInternalTimer.Enabled = true;
				this.DateGroup.Enabled = Interface.PrimeryAdmin;
				this.SecurityGroup.Enabled = Interface.PrimeryAdmin;
				this.ControllerInternalTimer_Tick(null, null);
				Interface.StaticInterface.ReadConditions(false);
				if (Interface.PrimeryAdmin)
				{
					this.FillConditionList();
					return;
				}
			}
			else
			{
				this.Work.Enabled = false;
				this.ControllerInternalTimer.Enabled = false;
				this.DateGroup.Enabled = false;
				this.SecurityGroup.Enabled = false;
			}
		}

		private void ControllerInternalTimer_Tick(object sender, EventArgs e)
		{
			// Runs every 10000 ms while the timer is enabled, and directly after clock writes.
			DateTime internalClock = Interface.RadPC.InternalClock;
			this.TimeL.Text = this._Time + "   " + internalClock.ToShortTimeString();
			this.DateL.Text = this._Date + "   " + internalClock.ToString("yyyy/MM/dd");
		}

		private void TimeUpdate_Click(object sender, EventArgs e)
		{
			// Writes the PC time to the controller, waits 5 ms, then reads the clock back for
			// display.
			Interface.RadPC.InternalClock = DateTime.Now;
			System.Threading.Thread.Sleep(5);
			this.ControllerInternalTimer_Tick(null, null);
		}

		private void AddCondition_Click(object sender, EventArgs e)
		{
			this.ShareCondition = null;
			if (new ConditionForm(this).ShowDialog() == DialogResult.OK)
			{
				// Keeps the list sorted by Date: with dates 1, 5, 9, a new 7 is inserted at index
				// 2. An equal date with an equal key returns without writing; an equal date with
				// another key copies that key and inserts nothing; no later date leaves i equal to
				// Count, so it appends.
				int i;
				for (i = 0; i < Interface.StaticInterface.Condition.Count; i++)
				{
					Interface.Conditions conditions = Interface.StaticInterface.Condition[i];
					if (conditions.Date == this.ShareCondition.Date)
					{
						if (conditions.Key == this.ShareCondition.Key)
						{
							return;
						}
						this.ShareCondition.Key = conditions.Key;
						break;
					}
					else if (conditions.Date > this.ShareCondition.Date)
					{
						Interface.StaticInterface.Condition.Insert(i, this.ShareCondition);
						break;
					}
				}
				if (i == Interface.StaticInterface.Condition.Count)
				{
					Interface.StaticInterface.Condition.Add(this.ShareCondition);
				}
				Interface.StaticInterface.WriteConditions();
				Interface.StaticInterface.ReadConditions(false);
				this.FillConditionList();
			}
		}

		private void RemoveCondition_Click(object sender, EventArgs e)
		{
			if (this.ConditionList.SelectedIndex >= 0)
			{
				// The list index matches Condition's index because FillConditionList adds items in
				// Condition's order.
				Interface.StaticInterface.Condition.RemoveAt(this.ConditionList.SelectedIndex);
				Interface.StaticInterface.WriteConditions();
				Interface.StaticInterface.ReadConditions(false);
				this.FillConditionList();
			}
		}

		private void FillConditionList()
		{
			this.ConditionList.Items.Clear();
			for (int i = 0; i < Interface.StaticInterface.Condition.Count; i++)
			{
				Interface.Conditions conditions = Interface.StaticInterface.Condition[i];
				this.ConditionList.Items.Add(i + 1 + " - " + conditions.Date.ToString("yyyy/MM/dd"));
			}
			// Adding stops at 24 entries; Remove is disabled since clearing the items drops the
			// selection.
			this.AddCondition.Enabled = (this.ConditionList.Items.Count < 24);
			this.RemoveCondition.Enabled = false;
		}

		private void ConditionList_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.RemoveCondition.Enabled = (this.ConditionList.SelectedIndex >= 0);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// ACode.MaxLength of 19 fits four groups of four with three dashes.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.ActiveAxes = new System.Windows.Forms.Label();
			this.ACode = new System.Windows.Forms.TextBox();
			this.ActivationGroup = new System.Windows.Forms.GroupBox();
			this.Serial = new System.Windows.Forms.Label();
			this.PasswordGroup = new System.Windows.Forms.GroupBox();
			this.ChangePassword = new System.Windows.Forms.Button();
			this.SecurityGroup = new System.Windows.Forms.GroupBox();
			this.ConditionList = new System.Windows.Forms.ListBox();
			this.AddCondition = new System.Windows.Forms.Button();
			this.RemoveCondition = new System.Windows.Forms.Button();
			this.DateGroup = new System.Windows.Forms.GroupBox();
			this.TagNumber = new System.Windows.Forms.Label();
			this.TimeL = new System.Windows.Forms.Label();
			this.DateL = new System.Windows.Forms.Label();
			this.TimeUpdate = new System.Windows.Forms.Button();
			this.ControllerInternalTimer = new System.Windows.Forms.Timer(this.components);
			this.Work = new System.Windows.Forms.Label();
			this.ActivationGroup.SuspendLayout();
			this.PasswordGroup.SuspendLayout();
			this.SecurityGroup.SuspendLayout();
			this.DateGroup.SuspendLayout();
			base.SuspendLayout();
			this.ActiveAxes.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
			this.ActiveAxes.AutoSize = true;
			this.ActiveAxes.Location = new System.Drawing.Point(300, 43);
			this.ActiveAxes.Name = "ActiveAxes";
			this.ActiveAxes.Size = new System.Drawing.Size(78, 16);
			this.ActiveAxes.TabIndex = 7;
			this.ActiveAxes.Text = "Active Axes";
			this.ACode.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
			this.ACode.Font = new System.Drawing.Font("Courier New", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.ACode.Location = new System.Drawing.Point(113, 40);
			this.ACode.Margin = new Padding(8);
			this.ACode.MaxLength = 19;
			this.ACode.Name = "ACode";
			this.ACode.Size = new System.Drawing.Size(182, 24);
			this.ACode.TabIndex = 6;
			this.ACode.Text = "0000-0000-0000-0000";
			this.ACode.KeyPress += this.ACode_KeyPress;
			this.ACode.Validating += this.ACode_Validating;
			this.ActivationGroup.Controls.Add(this.Serial);
			this.ActivationGroup.Controls.Add(this.ACode);
			this.ActivationGroup.Controls.Add(this.ActiveAxes);
			this.ActivationGroup.Location = new System.Drawing.Point(8, 16);
			this.ActivationGroup.Margin = new Padding(8, 16, 8, 8);
			this.ActivationGroup.Name = "ActivationGroup";
			this.ActivationGroup.Padding = new Padding(0);
			this.ActivationGroup.Size = new System.Drawing.Size(412, 72);
			this.ActivationGroup.TabIndex = 8;
			this.ActivationGroup.TabStop = false;
			this.ActivationGroup.Text = "Activation Code";
			this.Serial.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
			this.Serial.AutoSize = true;
			this.Serial.Location = new System.Drawing.Point(8, 43);
			this.Serial.Margin = new Padding(0);
			this.Serial.Name = "Serial";
			this.Serial.Size = new System.Drawing.Size(43, 16);
			this.Serial.TabIndex = 11;
			this.Serial.Text = "Serial";
			this.PasswordGroup.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			this.PasswordGroup.Controls.Add(this.ChangePassword);
			this.PasswordGroup.Location = new System.Drawing.Point(429, 16);
			this.PasswordGroup.Margin = new Padding(0, 16, 8, 8);
			this.PasswordGroup.Name = "PasswordGroup";
			this.PasswordGroup.Padding = new Padding(0);
			this.PasswordGroup.Size = new System.Drawing.Size(111, 72);
			this.PasswordGroup.TabIndex = 9;
			this.PasswordGroup.TabStop = false;
			this.PasswordGroup.Text = "Password";
			this.ChangePassword.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			this.ChangePassword.Location = new System.Drawing.Point(7, 31);
			this.ChangePassword.Margin = new Padding(8);
			this.ChangePassword.Name = "ChangePassword";
			this.ChangePassword.Size = new System.Drawing.Size(96, 32);
			this.ChangePassword.TabIndex = 0;
			this.ChangePassword.Text = "Change";
			this.ChangePassword.UseVisualStyleBackColor = true;
			this.ChangePassword.Click += this.ChangePassword_Click;
			this.SecurityGroup.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			this.SecurityGroup.Controls.Add(this.ConditionList);
			this.SecurityGroup.Controls.Add(this.AddCondition);
			this.SecurityGroup.Controls.Add(this.RemoveCondition);
			this.SecurityGroup.Location = new System.Drawing.Point(171, 104);
			this.SecurityGroup.Margin = new Padding(0, 8, 8, 8);
			this.SecurityGroup.Name = "SecurityGroup";
			this.SecurityGroup.Padding = new Padding(0);
			this.SecurityGroup.Size = new System.Drawing.Size(369, 218);
			this.SecurityGroup.TabIndex = 10;
			this.SecurityGroup.TabStop = false;
			this.SecurityGroup.Text = "Conditions";
			this.ConditionList.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			this.ConditionList.FormattingEnabled = true;
			this.ConditionList.IntegralHeight = false;
			this.ConditionList.ItemHeight = 16;
			this.ConditionList.Location = new System.Drawing.Point(9, 32);
			this.ConditionList.Margin = new Padding(8, 8, 0, 8);
			this.ConditionList.Name = "ConditionList";
			this.ConditionList.Size = new System.Drawing.Size(249, 177);
			this.ConditionList.TabIndex = 3;
			this.ConditionList.SelectedIndexChanged += this.ConditionList_SelectedIndexChanged;
			this.AddCondition.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			this.AddCondition.Location = new System.Drawing.Point(265, 138);
			this.AddCondition.Margin = new Padding(8);
			this.AddCondition.Name = "AddCondition";
			this.AddCondition.Size = new System.Drawing.Size(96, 32);
			this.AddCondition.TabIndex = 2;
			this.AddCondition.Text = "Add";
			this.AddCondition.UseVisualStyleBackColor = true;
			this.AddCondition.Click += this.AddCondition_Click;
			this.RemoveCondition.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			this.RemoveCondition.Enabled = false;
			this.RemoveCondition.Location = new System.Drawing.Point(265, 177);
			this.RemoveCondition.Margin = new Padding(8);
			this.RemoveCondition.Name = "RemoveCondition";
			this.RemoveCondition.Size = new System.Drawing.Size(96, 32);
			this.RemoveCondition.TabIndex = 0;
			this.RemoveCondition.Text = "Remove";
			this.RemoveCondition.UseVisualStyleBackColor = true;
			this.RemoveCondition.Click += this.RemoveCondition_Click;
			this.DateGroup.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left);
			this.DateGroup.Controls.Add(this.TagNumber);
			this.DateGroup.Controls.Add(this.TimeL);
			this.DateGroup.Controls.Add(this.DateL);
			this.DateGroup.Controls.Add(this.TimeUpdate);
			this.DateGroup.Enabled = false;
			this.DateGroup.Location = new System.Drawing.Point(8, 136);
			this.DateGroup.Margin = new Padding(0, 8, 8, 8);
			this.DateGroup.Name = "DateGroup";
			this.DateGroup.Padding = new Padding(0);
			this.DateGroup.Size = new System.Drawing.Size(155, 186);
			this.DateGroup.TabIndex = 11;
			this.DateGroup.TabStop = false;
			this.DateGroup.Text = "Internal Clock";
			this.TagNumber.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
			this.TagNumber.AutoSize = true;
			this.TagNumber.Location = new System.Drawing.Point(8, 53);
			this.TagNumber.Margin = new Padding(8);
			this.TagNumber.Name = "TagNumber";
			this.TagNumber.Size = new System.Drawing.Size(84, 16);
			this.TagNumber.TabIndex = 3;
			this.TagNumber.Text = "Tag Number";
			this.TimeL.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
			this.TimeL.AutoSize = true;
			this.TimeL.Location = new System.Drawing.Point(8, 85);
			this.TimeL.Margin = new Padding(8);
			this.TimeL.Name = "TimeL";
			this.TimeL.Size = new System.Drawing.Size(39, 16);
			this.TimeL.TabIndex = 2;
			this.TimeL.Text = "Time";
			this.DateL.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
			this.DateL.AutoSize = true;
			this.DateL.Location = new System.Drawing.Point(8, 117);
			this.DateL.Margin = new Padding(8);
			this.DateL.Name = "DateL";
			this.DateL.Size = new System.Drawing.Size(37, 16);
			this.DateL.TabIndex = 1;
			this.DateL.Text = "Date";
			this.TimeUpdate.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
			this.TimeUpdate.Location = new System.Drawing.Point(51, 146);
			this.TimeUpdate.Margin = new Padding(8);
			this.TimeUpdate.Name = "TimeUpdate";
			this.TimeUpdate.Size = new System.Drawing.Size(96, 32);
			this.TimeUpdate.TabIndex = 0;
			this.TimeUpdate.Text = "Update";
			this.TimeUpdate.UseVisualStyleBackColor = true;
			this.TimeUpdate.Click += this.TimeUpdate_Click;
			this.ControllerInternalTimer.Interval = 10000;
			this.ControllerInternalTimer.Tick += this.ControllerInternalTimer_Tick;
			this.Work.AutoSize = true;
			this.Work.Location = new System.Drawing.Point(8, 104);
			this.Work.Margin = new Padding(8);
			this.Work.Name = "Work";
			this.Work.Size = new System.Drawing.Size(46, 16);
			this.Work.TabIndex = 12;
			this.Work.Text = "Work :";
			base.AutoScaleMode = AutoScaleMode.None;
			base.Controls.Add(this.Work);
			base.Controls.Add(this.DateGroup);
			base.Controls.Add(this.SecurityGroup);
			base.Controls.Add(this.PasswordGroup);
			base.Controls.Add(this.ActivationGroup);
			base.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			base.Margin = new Padding(0);
			base.Name = "Security";
			base.Size = new System.Drawing.Size(548, 330);
			base.Load += this.Security_Load;
			this.ActivationGroup.ResumeLayout(false);
			this.ActivationGroup.PerformLayout();
			this.PasswordGroup.ResumeLayout(false);
			this.SecurityGroup.ResumeLayout(false);
			this.DateGroup.ResumeLayout(false);
			this.DateGroup.PerformLayout();
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
