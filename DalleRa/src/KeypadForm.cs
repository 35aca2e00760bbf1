/*
 * An on-screen keypad opened just below a text box: an entry row holding the box's text sits above
 * four rows of four 48-pixel keys. Each key edits the entry. OK copies the entry into the static
 * Value and closes with DialogResult.OK; Esc closes with Cancel and leaves Value unchanged. Value
 * is shared by every keypad and keeps the last accepted entry.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DalleRa {
	/// <summary>
	/// The on-screen keypad of a value box: digits, point, sign, backspace and clear. OK leaves the
	/// entry in Value.
	/// </summary>
	public class KeypadForm : Form {
		public static string Value = "";
		TextBox myEntry = new TextBox();

		public KeypadForm(Interface Interface, TextBox Box) {
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			StartPosition = FormStartPosition.Manual;
			BackColor = Interface.KeypadBackColor;
			Font = Box.Font;
			int S = 48;
			ClientSize = new Size(4 * S, 5 * S);
			Location = Box.PointToScreen(new Point(0, Box.Height));
			myEntry.SetBounds(2, 2, 4 * S - 4, S - 4);
			myEntry.Text = Box.Text;
			myEntry.TextAlign = HorizontalAlignment.Right;
			Controls.Add(myEntry);
			string[] Keys = { "7", "8", "9", "←", "4", "5", "6", "C", "1", "2", "3", "-", "0", ".", "OK", "Esc" };
			for (int i = 0; i < Keys.Length; i++) {
				// Key i goes to column i % 4 and row i / 4 + 1, below the entry. "OK", at i = 14,
				// lands in column 2, row 4.
				Button B = new Button() { Text = Keys[i], Bounds = new Rectangle(i % 4 * S, (i / 4 + 1) * S, S, S) };
				B.Click += Key_Click;
				Controls.Add(B);
				if (Keys[i] == "OK") AcceptButton = B;
				if (Keys[i] == "Esc") CancelButton = B;
			}
		}

		void Key_Click(object sender, EventArgs e) {
			string K = ((Button)sender).Text;
			string T = myEntry.Text;
			switch (K) {
				case "OK": Value = T; DialogResult = DialogResult.OK; return;
				case "Esc": DialogResult = DialogResult.Cancel; return;
				case "←": if (T.Length > 0) myEntry.Text = T.Substring(0, T.Length - 1); return;
				case "C": myEntry.Text = ""; return;
				// Toggles a leading minus: "12" becomes "-12" and back.
				case "-": myEntry.Text = T.StartsWith("-") ? T.Substring(1) : "-" + T; return;
				default: myEntry.Text = T + K; return;
			}
		}
	}
}
