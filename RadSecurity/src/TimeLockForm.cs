/*
 * Collects a date and key for one time lock in a modal dialog. Both inputs raise ValueChanging
 * into Password_ValueChanging, which parses the date through GetDate, refreshes the day and
 * character labels and calls CheckEnabled to decide whether OK can be pressed. OK_Click parses the
 * date again and writes it and the key into the static fields, which the caller reads after the
 * dialog closes.
 */
using System;
using System.Globalization;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

using MelneNex;

namespace RadSecurity
{
	/// <summary>
	/// Dialog for a single time lock; on OK the date and key are left in the static Date and Key.
	/// </summary>
	public class TimeLockForm : Form
	{
		/// <summary>
		/// Shared by every instance and written only by OK_Click, so after Cancel they keep
		/// whatever an earlier dialog left.
		/// </summary>
		public static DateTime		Date;
		public static string		Key;

		private int						Version;
		private System.ComponentModel.IContainer components;

		private MelneNex.Controls.Input	InputDate;
		private System.Windows.Forms.Button OK;
		private System.Windows.Forms.Button Cancel;
		private MelneNex.Controls.Input	InputKey;
		private Label DayCount;
		private Label CharCount;

		public TimeLockForm( int Version )
		{
			this.Version = Version;
			InitializeComponent();
		}

		private void Cancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = System.Windows.Forms.DialogResult.Cancel;
			Close();
		}

		private void OK_Click(object sender, System.EventArgs e)
		{
			DialogResult = System.Windows.Forms.DialogResult.OK;

			DateTime TempDate;
			// The result is not checked; CheckEnabled enables OK only when this parse succeeds.
			GetDate( InputDate.Value, out TempDate );
			Date = TempDate;

			Key = InputKey.Value;

			Close();
		}

		private void Password_ValueChanging( string Value )
		{
			// Stays true unless the parsed date lies in the past, and is passed to CheckEnabled as
			// the date-range condition.
			bool Init = true;

			DateTime TempDate;
			if( GetDate( InputDate.Value, out TempDate ) )
			{
				DayCount.ForeColor = Color.Black;

				// Both values are at midnight, so the cast gives whole days: tomorrow is 1, today
				// 0.
				int Days = (int) (TempDate - DateTime.Today).TotalDays;

				if( Days == 0 )
				{
					DayCount.Text = "Today";
					DayCount.ForeColor = Color.Red;
				}
				else if( Days == 1 )
				{
					DayCount.Text = Days.ToString() + " Day";
				}
				else if( Days > 1 )
				{
					DayCount.Text = Days.ToString() + " Days";
				}
				else if( Days < 0 )
				{
					DayCount.Text = "Wrong";
					DayCount.ForeColor = Color.Red;
					// Only past dates disable OK; today is shown in red but stays allowed.
					Init = false;
				}
			}
			else
			{
				DayCount.Text = "";
				// Unparsable input hides the label by drawing it in the background color.
				DayCount.ForeColor = SystemColors.Control;
			}

			int Char = InputKey.Value.Length;
			CharCount.Text = Char.ToString() + " Char";

			CheckEnabled( Init );
		}

		private void CheckEnabled( bool Init )
		{
			DateTime TempDate;

			// OK needs all three: a date not in the past, a non-empty key and a date that parses.
			OK.Enabled = Init && (InputKey.Value.Length > 0) && GetDate( InputDate.Value, out TempDate );
		}

		private void EnterPasswordForm_Load(object sender, System.EventArgs e)
		{
			// These replace the designer limits; 8 matches the key label.
			InputKey.MaxLength = 8;
			InputDate.MaxLength = 16;

			// The title shows today's date from Security.Now, zero-padded as yyyy/MM/dd.
			Text += " - ( Today : " + Security.Now.Date.Year.ToString("0000") + "/" + Security.Now.Date.Month.ToString("00") + "/" + Security.Now.Date.Day.ToString("00") + " )";
		}

		private bool GetDate( string Text, out DateTime Date )
		{
			// Spaces are stripped so the spaced form shown in the label still parses. M and d take
			// one or two digits, and en-US keeps the '/' separator a slash whatever the user's
			// culture.
			return DateTime.TryParseExact( Text.Replace(" ", ""), "yyyy/M/d", new CultureInfo("en-US"), DateTimeStyles.None, out Date );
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
			OK = new System.Windows.Forms.Button();
			Cancel = new System.Windows.Forms.Button();
			DayCount = new Label();
			CharCount = new Label();
			InputKey = new MelneNex.Controls.Input();
			InputDate = new MelneNex.Controls.Input();
			SuspendLayout();
			// 
			// OK
			// 
			OK.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
			OK.Location = new System.Drawing.Point(17, 93);
			OK.Margin = new Padding(8);
			OK.Name = "OK";
			OK.Size = new System.Drawing.Size(87, 29);
			OK.TabIndex = 2;
			OK.Text = "OK";
			OK.UseVisualStyleBackColor = true;
			OK.Click += new System.EventHandler(OK_Click);
			// 
			// Cancel
			// 
			Cancel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			Cancel.Location = new System.Drawing.Point(231, 93);
			Cancel.Margin = new Padding(8);
			Cancel.Name = "Cancel";
			Cancel.Size = new System.Drawing.Size(87, 29);
			Cancel.TabIndex = 3;
			Cancel.Text = "Cancel";
			Cancel.UseVisualStyleBackColor = true;
			Cancel.Click += new System.EventHandler(Cancel_Click);
			// 
			// DayCount
			// 
			DayCount.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			DayCount.Location = new System.Drawing.Point(254, 17);
			DayCount.Margin = new Padding(4, 0, 3, 0);
			DayCount.Name = "DayCount";
			DayCount.Size = new System.Drawing.Size(80, 24);
			DayCount.TabIndex = 5;
			DayCount.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// CharCount
			// 
			CharCount.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			CharCount.Location = new System.Drawing.Point(257, 49);
			CharCount.Margin = new Padding(4, 0, 3, 0);
			CharCount.Name = "CharCount";
			CharCount.Size = new System.Drawing.Size(77, 24);
			CharCount.TabIndex = 6;
			CharCount.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// InputKey
			// 
			InputKey.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			InputKey.BoxWidth = 100;
			InputKey.IsPassword = false;
			InputKey.LabelText = "Key ( Up to 8 Char )";
			InputKey.Location = new System.Drawing.Point(17, 49);
			InputKey.Margin = new Padding(8, 0, 0, 8);
			InputKey.MaxLength = 8;
			InputKey.Name = "InputKey";
			InputKey.ReadOnly = false;
			InputKey.Size = new System.Drawing.Size(233, 24);
			InputKey.TabIndex = 1;
			InputKey.Value = "";
			InputKey.ValueFont = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			InputKey.ValueFormat = MelneNex.Controls.Input.ValueFormats.Text;
			InputKey.ValueChanging += new MelneNex.Controls.Input.ValueChangingEvent(Password_ValueChanging);
			// 
			// InputDate
			// 
			InputDate.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			InputDate.BoxWidth = 100;
			InputDate.IsPassword = false;
			InputDate.LabelText = "Date ( yyyy / mm / dd )";
			InputDate.Location = new System.Drawing.Point(17, 17);
			InputDate.Margin = new Padding(8, 8, 0, 8);
			InputDate.MaxLength = 32767;
			InputDate.Name = "InputDate";
			InputDate.ReadOnly = false;
			InputDate.Size = new System.Drawing.Size(233, 24);
			InputDate.TabIndex = 0;
			InputDate.Value = "";
			InputDate.ValueFont = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			InputDate.ValueFormat = MelneNex.Controls.Input.ValueFormats.Text;
			InputDate.ValueChanging += new MelneNex.Controls.Input.ValueChangingEvent(Password_ValueChanging);
			// 
			// TimeLockForm
			// 
			AcceptButton = OK;
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			BackColor = System.Drawing.SystemColors.Control;
			CancelButton = Cancel;
			ClientSize = new System.Drawing.Size(335, 139);
			Controls.Add(CharCount);
			Controls.Add(DayCount);
			Controls.Add(InputKey);
			Controls.Add(Cancel);
			Controls.Add(OK);
			Controls.Add(InputDate);
			Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "TimeLockForm";
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Enter Time Lock";
			Load += new System.EventHandler(EnterPasswordForm_Load);
			ResumeLayout(false);
		}
	}
}
