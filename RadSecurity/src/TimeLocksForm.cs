/*
 * A dialog that collects time locks as lines of "date,key", validates them, and publishes them
 * through the static Date and Key arrays. Typing enables OK once the text is long enough. OK runs
 * CheckEnabled, which clears both arrays, parses every non-blank line, rejects past or today's
 * dates and repeated dates or keys, and fills the arrays only when every line passes. Callers
 * should read Date and Key after the dialog returns OK.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RadSecurity
{
	public class TimeLocksForm : Form
	{
		/// <summary>
		/// Parallel to Key by index. Both arrays stay null unless the most recent check succeeded.
		/// </summary>
		public static DateTime[]	Date;
		public static string[]		Key;

		private int					Version;
		private System.ComponentModel.IContainer components;

		private Button OK;
		private Button Cancel;
		private TextBox Lockes;
		private Label PatternLabel;

		public TimeLocksForm( int Version )
		{
			this.Version = Version;
			InitializeComponent();
		}

		private void Cancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void OK_Click(object sender, EventArgs e)
		{
			if( CheckEnabled() )
			{
				DialogResult = DialogResult.OK;
				Close();
			}
		}

		private bool CheckEnabled()
		{
			List<DateTime>	TemporaryDate = new List<DateTime> ();
			List<string>	TemporaryKey = new List<string> ();
			// Cleared first so that a failed check leaves no entries from an earlier run.
			Key = null;
			Date = null;

			if( Lockes.TextLength > 0 )
			{
				int LineNumber = 0;

				foreach( string L in Lockes.Lines )
				{
					LineNumber++;

					if( L.Length > 0 )
					{
						// Spaces are stripped before splitting, so a key containing a comma
						// produces three parts and the line is rejected.
						string[] Texts = L.Replace(" ", "").Split(',');

						DateTime TempDate;
						if( Texts.Length == 2 && GetDate (Texts[0], out TempDate) && Texts[1].Length > 0 )
						{
							// The date must be at least tomorrow: today gives 0 days and fails,
							// while tomorrow gives 1 and passes.
							if( (TempDate - DateTime.Today).TotalDays < 1 )
							{
								MessageBox.Show( "Wrong Date.\nLine: " + LineNumber.ToString(), "Brineto", MessageBoxButtons.OK, MessageBoxIcon.Error );
								return false;
							}

							TemporaryDate.Add( TempDate );
							TemporaryKey.Add( Texts[1] );
						}
						else
						{
							MessageBox.Show( "Wrong Data.\nLine Number: " + LineNumber.ToString(), "Brineto", MessageBoxButtons.OK, MessageBoxIcon.Error );
							return false;
						}
					}
				}

				for (int i = 0; i < TemporaryDate.Count; i++)
				{
					for (int j = i + 1; j < TemporaryDate.Count; j++)
					{
						if( TemporaryDate[i] == TemporaryDate[j] )
						{
							MessageBox.Show( "Same Date.\nLine Number: " + (j+1).ToString(), "Brineto", MessageBoxButtons.OK, MessageBoxIcon.Error );
							return false;
						}

						if( TemporaryKey[i] == TemporaryKey[j] )
						{
							MessageBox.Show( "Same Key.\nLine Number: " + (j+1).ToString(), "Brineto", MessageBoxButtons.OK, MessageBoxIcon.Error );
							return false;
						}
					}
				}
			}

			// Empty text, or text with only blank lines, returns false without showing a message.
			if( TemporaryDate.Count > 0 )
			{
				Date = TemporaryDate.ToArray();
				Key = TemporaryKey.ToArray();
				return true;
			}

			return false;
		}

		private void EnterPasswordForm_Load(object sender, EventArgs e)
		{
			Text += " - ( Today : " + Security.Now.Date.Year.ToString("0000") + "/" + Security.Now.Date.Month.ToString("00") + "/" + Security.Now.Date.Day.ToString("00") + " )";
		}

		private bool GetDate( string Text, out DateTime Date )
		{
			// The en-US culture makes "/" a literal slash, and M and d accept one- or two-digit
			// month and day.
			return DateTime.TryParseExact( Text.Replace(" ", ""), "yyyy/M/d", new CultureInfo("en-US"), DateTimeStyles.None, out Date );
		}

		private void Lockes_TextChanged(object sender, EventArgs e)
		{
			// Ten characters is the shortest valid line: an 8-character date such as yyyy/M/d, a
			// comma, and a one-character key.
			OK.Enabled = (Lockes.TextLength > 9);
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
			OK = new Button();
			Cancel = new Button();
			Lockes = new TextBox();
			PatternLabel = new Label();
			SuspendLayout();
			// 
			// OK
			// 
			OK.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
			OK.Enabled = false;
			OK.Location = new System.Drawing.Point(17, 315);
			OK.Margin = new Padding(8);
			OK.Name = "OK";
			OK.Size = new System.Drawing.Size(87, 29);
			OK.TabIndex = 2;
			OK.Text = "OK";
			OK.UseVisualStyleBackColor = true;
			OK.Click += new EventHandler(OK_Click);
			// 
			// Cancel
			// 
			Cancel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			Cancel.DialogResult = DialogResult.Cancel;
			Cancel.Location = new System.Drawing.Point(230, 315);
			Cancel.Margin = new Padding(8);
			Cancel.Name = "Cancel";
			Cancel.Size = new System.Drawing.Size(87, 29);
			Cancel.TabIndex = 3;
			Cancel.Text = "Cancel";
			Cancel.UseVisualStyleBackColor = true;
			Cancel.Click += new EventHandler(Cancel_Click);
			// 
			// Lockes
			// 
			Lockes.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			Lockes.Font = new System.Drawing.Font("Courier New", 13.875F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			Lockes.Location = new System.Drawing.Point(17, 40);
			Lockes.Margin = new Padding(8, 0, 8, 0);
			Lockes.Multiline = true;
			Lockes.Name = "Lockes";
			Lockes.ScrollBars = ScrollBars.Vertical;
			Lockes.Size = new System.Drawing.Size(300, 267);
			Lockes.TabIndex = 1;
			Lockes.TextChanged += new EventHandler(Lockes_TextChanged);
			// 
			// PatternLabel
			// 
			PatternLabel.AutoSize = true;
			PatternLabel.Font = new System.Drawing.Font("Courier New", 10.125F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			PatternLabel.Location = new System.Drawing.Point(17, 15);
			PatternLabel.Margin = new Padding(8);
			PatternLabel.Name = "PatternLabel";
			PatternLabel.Size = new System.Drawing.Size(296, 17);
			PatternLabel.TabIndex = 0;
			PatternLabel.Text = "Date(yyyy/mm/dd) , Key(Up to 8 Char)";
			// 
			// TimeLocksForm
			// 
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			BackColor = System.Drawing.SystemColors.Control;
			CancelButton = Cancel;
			ClientSize = new System.Drawing.Size(334, 361);
			Controls.Add(PatternLabel);
			Controls.Add(Lockes);
			Controls.Add(Cancel);
			Controls.Add(OK);
			Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			MaximizeBox = false;
			MaximumSize = new System.Drawing.Size(350, 4000);
			MinimizeBox = false;
			MinimumSize = new System.Drawing.Size(350, 300);
			Name = "TimeLocksForm";
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Enter Time Locks";
			Load += new EventHandler(EnterPasswordForm_Load);
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
