/*
 * Paints one text string itself through a StringFormat. TextAlign maps a ContentAlignment onto the
 * format's horizontal and vertical alignment, the size handler keeps the drawing rectangle equal
 * to the client area less Padding, and Paint draws inside it with the fore brush, or with a faded
 * brush while disabled.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace DalleRa
{
	public partial class NewLabel : UserControl
	{
		/// <summary>
		/// The format starts as NoClip; MultiLine swaps this for LineLimit.
		/// </summary>
		private StringFormat SF = new StringFormat(StringFormatFlags.NoClip);
		private ContentAlignment MyTextAlign = ContentAlignment.MiddleCenter;
		private Brush ForeBrush = Brushes.Black;
		private Brush DForeBrush = Brushes.Black;
		private String MyText;
		private Rectangle Rec;
		private Color MyForeColor = Color.Black;

		public NewLabel()
		{
			InitializeComponent();
			TextAlign = MyTextAlign;
		}

		void NewLabel_Paint(object sender, PaintEventArgs e)
		{
			// Null or empty text draws nothing.
			if (MyText == null || MyText.Length == 0)
			{ return; }

			e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
			e.Graphics.TextContrast = 0;
			e.Graphics.DrawString(MyText, Font, Enabled ? ForeBrush : DForeBrush, Rec, SF);
		}

		public ContentAlignment ImageAlign { get; set; }

		public ContentAlignment TextAlign
		{
			get
			{ return MyTextAlign; }
			set
			{
				// Alignment is horizontal and LineAlignment is vertical: Near, Center and Far mean
				// left or top, centre, and right or bottom.
				switch ((MyTextAlign = value))
				{
					case ContentAlignment.MiddleCenter:
						SF.Alignment = StringAlignment.Center;
						SF.LineAlignment = StringAlignment.Center;
						break;
					case ContentAlignment.MiddleLeft:
						SF.Alignment = StringAlignment.Near;
						SF.LineAlignment = StringAlignment.Center;
						break;
					case ContentAlignment.MiddleRight:
						SF.Alignment = StringAlignment.Far;
						SF.LineAlignment = StringAlignment.Center;
						break;
					case ContentAlignment.BottomLeft:
						SF.Alignment = StringAlignment.Near;
						SF.LineAlignment = StringAlignment.Far;
						break;
					case ContentAlignment.BottomCenter: SF.Alignment = StringAlignment.Center;
						SF.LineAlignment = StringAlignment.Far;
						break;
					case ContentAlignment.BottomRight:
						SF.Alignment = StringAlignment.Far;
						SF.LineAlignment = StringAlignment.Far;
						break;
					case ContentAlignment.TopLeft:
						SF.Alignment = StringAlignment.Near;
						SF.LineAlignment = StringAlignment.Near;
						break;
					case ContentAlignment.TopCenter:
						SF.Alignment = StringAlignment.Center;
						SF.LineAlignment = StringAlignment.Near;
						break;
					case ContentAlignment.TopRight:
						SF.Alignment = StringAlignment.Far;
						SF.LineAlignment = StringAlignment.Near;
						break;
				}

				// Both alignment changes and size changes end by rebuilding Rec.
				NewLabel_SizeChanged(null, null);
			}
		}

		public override string Text
		{
			get
			{ return MyText; }
			set
			{
				// The control repaints only when the text actually changes.
				if (value != MyText)
				{
					MyText = value;
					Invalidate();
				}
			}
		}

		public bool MultiLine
		{
			get
			{ return SF.FormatFlags == StringFormatFlags.LineLimit; }
			set
			{ SF.FormatFlags = (value == true ? StringFormatFlags.LineLimit : StringFormatFlags.NoClip); }
		}

		void NewLabel_SizeChanged(object sender, EventArgs e)
		{
			// For a 243x52 control with padding 5 on every side this gives (5, 5, 233, 42).
			Rec = new Rectangle(
				Padding.Left,
				Padding.Top,
				this.Width - Padding.Horizontal,
				this.Height - Padding.Vertical);
		}

		/// <summary>
		/// The colour is kept in MyForeColor, not in the base property. The disabled brush reuses
		/// it with alpha Interface.DisabledAlfa.
		/// </summary>
		public override Color ForeColor
		{
			get
			{ return MyForeColor; }
			set
			{
				MyForeColor = value;
				ForeBrush = new Pen(value).Brush;
				DForeBrush = new Pen(Color.FromArgb(Interface.DisabledAlfa,value)).Brush;
			}
		}
	}
}
