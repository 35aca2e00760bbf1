/*
 * Two modal dialogs that pass their results back through static members. ChangePasswordForm copies
 * the caller's stored password into its static Password. It re-checks all three fields on every
 * value change to decide whether OK is enabled, and on OK it replaces Password with the new entry.
 * CodeForm preloads its single field from the static Code and writes the field back to Code only
 * on OK. Both apply the caller's title, font and right-to-left setting after the designer layout
 * is built.
 */
#region Using directives

using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;


using MelneNex;


#endregion

namespace MelneNex.Controls {
	#region Change Password Form

	public class ChangePasswordForm : Form {
		#region GUI generated
		
		private IContainer components;
		private Input CPassword;
		private Button OK;
		private Button Cancel;
		private Input NPassword;
		private Input ReNPassword;

		private void Cancel_Click(object sender, System.EventArgs e) {
			DialogResult = DialogResult.Cancel;
			Close();
		}
		
		private void OK_Click(object sender, System.EventArgs e) {
			// This runs only when OK is enabled. The designer starts OK disabled, and only
			// Password_ValueChanging turns it on.
			Password = NPassword.Value;
			DialogResult = DialogResult.OK;
			Close();
		}
		
		/// <summary>
		/// OK is enabled only when the current entry matches the stored password, the new one
		/// differs from it, and both new entries agree. With no stored password, only the two new
		/// entries must agree.
		/// </summary>
		private void Password_ValueChanging(string Value) {
			if (Password.Length == 0) {
				OK.Enabled = NPassword.Value == ReNPassword.Value;
				return;
			}

			OK.Enabled =
				CPassword.Value == Password &&
				Password != NPassword.Value &&
				NPassword.Value == ReNPassword.Value;
		}

		protected override void Dispose(bool disposing) {
			if( disposing && components != null ) components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.OK = new Button();
			this.Cancel = new Button();
			this.ReNPassword = new Input();
			this.NPassword = new Input();
			this.CPassword = new Input();
			this.SuspendLayout();
			// 
			// OK
			// 
			this.OK.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.OK.Enabled = false;
			this.OK.Location = new Point(17, 137);
			this.OK.Margin = new Padding(8);
			this.OK.Name = "OK";
			this.OK.Size = new System.Drawing.Size(87, 29);
			this.OK.TabIndex = 1;
			this.OK.Text = "OK";
			this.OK.UseVisualStyleBackColor = true;
			this.OK.Click += new EventHandler(this.OK_Click);
			// 
			// Cancel
			// 
			this.Cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.Cancel.DialogResult = DialogResult.Cancel;
			this.Cancel.Location = new Point(229, 137);
			this.Cancel.Margin = new Padding(8);
			this.Cancel.Name = "Cancel";
			this.Cancel.Size = new System.Drawing.Size(87, 29);
			this.Cancel.TabIndex = 2;
			this.Cancel.Text = "Cancel";
			this.Cancel.UseVisualStyleBackColor = true;
			this.Cancel.Click += new EventHandler(this.Cancel_Click);
			// 
			// ReNPassword
			// 
			this.ReNPassword.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.ReNPassword.BoxWidth = 120;
			this.ReNPassword.IsPassword = true;
			this.ReNPassword.LabelText = "Confirm New Password";
			this.ReNPassword.Location = new Point(17, 89);
			this.ReNPassword.Margin = new Padding(8, 0, 8, 8);
			this.ReNPassword.MaxLength = 32767;
			this.ReNPassword.Name = "ReNPassword";
			this.ReNPassword.Size = new System.Drawing.Size(299, 24);
			this.ReNPassword.TabIndex = 4;
			this.ReNPassword.Value = "";
			this.ReNPassword.ValueFont = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte) 0));
			this.ReNPassword.ValueFormat = Input.ValueFormats.Text;
			this.ReNPassword.ValueChanging += new Input.ValueChangingEvent(this.Password_ValueChanging);
			// 
			// NPassword
			// 
			this.NPassword.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.NPassword.BoxWidth = 120;
			this.NPassword.IsPassword = true;
			this.NPassword.LabelText = "New Password";
			this.NPassword.Location = new Point(17, 57);
			this.NPassword.Margin = new Padding(8);
			this.NPassword.MaxLength = 32767;
			this.NPassword.Name = "NPassword";
			this.NPassword.Size = new System.Drawing.Size(299, 24);
			this.NPassword.TabIndex = 3;
			this.NPassword.Value = "";
			this.NPassword.ValueFont = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte) 0));
			this.NPassword.ValueFormat = Input.ValueFormats.Text;
			this.NPassword.ValueChanging += new Input.ValueChangingEvent(this.Password_ValueChanging);
			// 
			// CPassword
			// 
			this.CPassword.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.CPassword.BoxWidth = 120;
			this.CPassword.IsPassword = true;
			this.CPassword.LabelText = "Current Password";
			this.CPassword.Location = new Point(17, 17);
			this.CPassword.Margin = new Padding(8);
			this.CPassword.MaxLength = 32767;
			this.CPassword.Name = "CPassword";
			this.CPassword.Size = new System.Drawing.Size(299, 24);
			this.CPassword.TabIndex = 0;
			this.CPassword.Value = "";
			this.CPassword.ValueFont = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte) 0));
			this.CPassword.ValueFormat = Input.ValueFormats.Text;
			this.CPassword.ValueChanging += new Input.ValueChangingEvent(this.Password_ValueChanging);
			// 
			// ChangePasswordForm
			// 
			this.AcceptButton = this.OK;
			this.AutoScaleDimensions = new SizeF(7F, 15F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.Cancel;
			this.ClientSize = new System.Drawing.Size(333, 183);
			this.Controls.Add(this.ReNPassword);
			this.Controls.Add(this.NPassword);
			this.Controls.Add(this.Cancel);
			this.Controls.Add(this.OK);
			this.Controls.Add(this.CPassword);
			this.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte) 0));
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ChangePasswordForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Change Password";
			this.ResumeLayout(false);
		}
		#endregion
		
		/// <summary>
		/// This is static, so it is shared by every instance. The constructor overwrites it, and OK
		/// stores the new password here for the caller to read.
		/// </summary>
		public static string Password = "";
		
		public ChangePasswordForm(string Title, string Password, int PasswordLength, RightToLeft RightToLeft, Font Font) {
			InitializeComponent();
			
			Text = Title;
			// Swapping null for an empty string lets the Length checks below, and the one in
			// Password_ValueChanging, run without a null test.
			if (Password == null) Password = "";
			// The parameter hides the static field, so the class name is needed to reach it.
			ChangePasswordForm.Password = Password;
			
			CPassword.MaxLength = PasswordLength;
			NPassword.MaxLength = PasswordLength;
			ReNPassword.MaxLength = PasswordLength;

			// With no stored password, the current-password field is hidden. This matches the
			// validator's branch that ignores that field.
			CPassword.Visible = Password.Length > 0;
			if (Password.Length == 0) {
				// With the designer layout, d = 57 - 17 = 40. Both fields and the form move up by
				// 40 to close the hidden field's gap.
				int d = NPassword.Top - CPassword.Top;
				NPassword.Top -= d;
				ReNPassword.Top -= d;
				Height -= d;
			}
			
			this.Font = Font;
			this.RightToLeft = RightToLeft;
		}
	}
	#endregion
	
	#region Enter Code Form

	public class CodeForm : Form {
		#region GUI generated code
		
		private IContainer components;
		private Button OK;
		private Button Cancel;
		public Input CodeValue;
		
		/// <summary>
		/// Static, so the last confirmed code fills the field on the next open. Cancel leaves it
		/// unchanged.
		/// </summary>
		public static string Code {
			get;
			set;
		}
		
		public CodeForm(string Title, RightToLeft RightToLeft, Font Font) {
			InitializeComponent();
			// This replaces the designer's 32767 limit.
			CodeValue.MaxLength = 19;
			// The caller's title serves as the field label, and with "Enter " in front it becomes
			// the window caption.
			CodeValue.LabelText = Title;
			Text = "Enter " + Title;
			if (Font != null) this.Font = Font;
			this.RightToLeft = RightToLeft;
			// Code is null until the first OK, so the first open shows an empty field.
			CodeValue.Value = Code == null ? "" : Code;
		}

		private void Cancel_Click(object sender, System.EventArgs e) {
			DialogResult = DialogResult.Cancel;
			Close();
		}
		
		private void OK_Click(object sender, System.EventArgs e) {
			DialogResult = DialogResult.OK;
			Code = CodeValue.Value;
			Close();
		}

		protected override void Dispose(bool disposing) {
			if( disposing && components != null ) components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.OK = new Button();
			this.Cancel = new Button();
			this.CodeValue = new Input();
			this.SuspendLayout();
			// 
			// OK
			// 
			this.OK.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.OK.Location = new Point(17, 76);
			this.OK.Margin = new Padding(8);
			this.OK.Name = "OK";
			this.OK.Size = new System.Drawing.Size(87, 29);
			this.OK.TabIndex = 1;
			this.OK.Text = "OK";
			this.OK.UseVisualStyleBackColor = true;
			this.OK.Click += new EventHandler(this.OK_Click);
			// 
			// Cancel
			// 
			this.Cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.Cancel.DialogResult = DialogResult.Cancel;
			this.Cancel.Location = new Point(253, 76);
			this.Cancel.Margin = new Padding(8);
			this.Cancel.Name = "Cancel";
			this.Cancel.Size = new System.Drawing.Size(87, 29);
			this.Cancel.TabIndex = 2;
			this.Cancel.Text = "Cancel";
			this.Cancel.UseVisualStyleBackColor = true;
			this.Cancel.Click += new EventHandler(this.Cancel_Click);
			// 
			// CodeValue
			// 
			this.CodeValue.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.CodeValue.BoxWidth = 180;
			this.CodeValue.IsPassword = false;
			this.CodeValue.LabelText = "Code";
			this.CodeValue.Location = new Point(17, 17);
			this.CodeValue.Margin = new Padding(8);
			this.CodeValue.MaxLength = 32767;
			this.CodeValue.Name = "CodeValue";
			this.CodeValue.Size = new System.Drawing.Size(323, 24);
			this.CodeValue.TabIndex = 0;
			this.CodeValue.Value = "";
			this.CodeValue.ValueFont = new Font("Courier New", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte) 0));
			this.CodeValue.ValueFormat = Input.ValueFormats.ACode;
			// 
			// CodeForm
			// 
			this.AcceptButton = this.OK;
			this.AutoScaleDimensions = new SizeF(7F, 15F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.Cancel;
			this.ClientSize = new System.Drawing.Size(357, 122);
			this.Controls.Add(this.Cancel);
			this.Controls.Add(this.OK);
			this.Controls.Add(this.CodeValue);
			this.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte) 0));
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CodeForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Enter Code";
			this.ResumeLayout(false);
		}
		#endregion
	}
	#endregion
}
