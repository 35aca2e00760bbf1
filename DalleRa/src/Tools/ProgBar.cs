using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;

namespace DalleRa.Tools {
	/// <summary>
	/// The progress and message bar: one line of text over a progress bar (and a thinner
	/// sub-progress bar). While an error is set its text stays shown, in ErrorColor, until ClearError;
	/// other texts meanwhile go to the log only.
	/// </summary>
	public class ProgBar : UserControl {
		[Flags]
		public enum Errors { None = 0, Some = 1, Run = 2, Path = 4, OutOfRange = 8, OutPortError = 16, Tampering = 32, All = 63, Any = All }

		string myText = "", myShown = "";
		float myProgress, mySubProgress;
		Errors myErrors;
		Color myBack, myBorder;
		int myRadius = -1;

		/// <summary>True hands the bar back to the stored text (after SetImmidiateText).</summary>
		public bool Changed {
			get { return myChanged; }
			set { myChanged = value; if (value) { myShown = myText; Invalidate(); } }
		}
		bool myChanged = true;
		public Color BarColor { get; set; } = Color.LimeGreen;
		public Color ErrorColor { get; set; } = Color.Red;
		/// <summary>Every text set is also appended to this file when it is not null.</summary>
		public static string LogFile;

		public ProgBar() {
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
		}

		/// <summary>Visual style: a rounded bar in these colours.</summary>
		public void InitNew(Color BackColor, Color BorderColor, int CornerRadius) {
			myBack = BackColor; myBorder = BorderColor; myRadius = CornerRadius;
			this.BackColor = Color.Transparent;
		}

		public void SetText(string Text) {
			if (myErrors == Errors.None) myText = Text;
			if (myChanged) myShown = myText;
			SetTextToFileOnly(Text);
			Invalidate();
		}
		public void SetTextToFileOnly(string Text) {
			if (LogFile != null) File.AppendAllText(LogFile, DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss ") + Text + Environment.NewLine);
		}
		/// <summary>Shows Text at once without storing it; the stored text returns when Changed is set.</summary>
		public void SetImmidiateText(string Text) { myShown = Text; Refresh(); }
		/// <summary>Stores and shows Text without writing it to the log.</summary>
		public void SetStoreText(string Text) { myText = myShown = Text; Invalidate(); }
		public void SetTextClearProgress(string Text) { myProgress = mySubProgress = 0; SetText(Text); }
		public void SetProgress(float Progress) { myProgress = Progress; Invalidate(); }
		public void SetProgressAndRefresh(float Progress) { myProgress = Progress; Refresh(); }
		public void SetSubProgress(float Progress) { mySubProgress = Progress; Invalidate(); }

		public void SetError(string Text, Errors Error) { myText = Text; myErrors |= Error; SetText(Text); }
		public void ClearError(string Text) { ClearError(Text, Errors.All); }
		public void ClearError(string Text, Errors Error) { myErrors &= ~Error; SetText(Text); }

		protected override void OnPaint(PaintEventArgs e) {
			Graphics G = e.Graphics;
			Rectangle R = new Rectangle(0, 0, Width - 1, Height - 1);
			if (myRadius >= 0) {
				G.SmoothingMode = SmoothingMode.AntiAlias;
				G.FillRectangle(new SolidBrush(myBack), R);
			}
			float P = Math.Max(0, Math.Min(1, myProgress)), S = Math.Max(0, Math.Min(1, mySubProgress));
			G.FillRectangle(new SolidBrush(BarColor), 1, 1, (Width - 2) * P, Height - 2);
			G.FillRectangle(new SolidBrush(Color.FromArgb(128, BarColor)), 1, Height - 5, (Width - 2) * S, 4);
			StringFormat SF = new StringFormat() { LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter };
			G.DrawString(myShown, Font, new SolidBrush(myErrors != Errors.None ? ErrorColor : ForeColor), new RectangleF(4, 0, Width - 8, Height), SF);
			G.DrawRectangle(new Pen(myRadius >= 0 ? myBorder : SystemColors.ControlDark), R);
		}
	}
}
