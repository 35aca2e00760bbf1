/*
 * A vertical slider like the horizontal one, but with the maximum at the top: the stored stage
 * index counts from the top, Stages minus the value index. The styled constructor paints the
 * button text in Slider_Paint and, on resize, only recomputes the step and raises
 * SliderSizeChanged instead of drawing ticks. SetRange sets range and stage count first; Value
 * then snaps, repositions and raises ValueChanged, and all input goes through JumpValue or Value.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace DalleRa
{
	public partial class VerticalScrollBar : UserControl
	{
		public delegate void ValueChangedEvent(VerticalScrollBar sender, double Value);

		public event ValueChangedEvent ValueChanged;

		public delegate void SliderSizeChangedEvent();

		public event SliderSizeChangedEvent SliderSizeChanged;

		private int CornerRadius = 10;
		/// <summary>
		/// Pointer Y inside the button at press time, the reference for dragging.
		/// </summary>
		private int YYY;
		private double myMin;
		internal double MoveStep;
		/// <summary>
		/// Screen stage index from the top: 0 means Max, Stages means Min.
		/// </summary>
		private int myIValue;
		internal int Stages;
		private bool MouseMoved;
		private Color BorderColor = Color.White;
		private Color NewBackColor = Color.White;
		private Brush SliderBrush = Brushes.Black;
		private Brush DSliderBrush = Brushes.Gray;
		/// <summary>
		/// True only after the styled constructor; selects painted text and no tick bitmap.
		/// </summary>
		private bool VisualStyle;
		private StringFormat SF = new StringFormat(StringFormatFlags.NoClip);
		private double Delta = 1;
		private string SliderText;
		private bool RTimerActivate;
		private int RTimerDirection;
		private double myMax;
		private double myValue = -1;
		private double myStep = 1;
		private Timer RTimer = new Timer();

		public VerticalScrollBar(int CornerRadius, Color BackColor, Color BorderColor, Color ForeColor)
		{
			VisualStyle = true;
			this.CornerRadius = CornerRadius;
			NewBackColor = BackColor;
			this.BorderColor = BorderColor;
			// Pen.Brush yields a solid brush of the pen colour; the disabled brush uses
			// DisabledAlfa as alpha.
			SliderBrush = new Pen(ForeColor).Brush;
			DSliderBrush = new Pen(Color.FromArgb(Interface.DisabledAlfa, ForeColor)).Brush;
			SF.Alignment = StringAlignment.Center;
			SF.LineAlignment = StringAlignment.Center;
			InitializeComponent();
			RTimer.Tick += new EventHandler(RTimer_Tick);
			RTimer.Interval = 500;
			this.Text = null;
			// Null texts keep the button from drawing a label itself; Slider_Paint draws
			// SliderText instead.
			Slider.Text = null;
			MouseWheel += new MouseEventHandler(VerticalScrollBar_MouseWheel);
			Slider.Paint += new PaintEventHandler(Slider_Paint);
		}

		private void Slider_Paint(object sender, PaintEventArgs e)
		{
			if(SliderText == null) return;
			float W = e.Graphics.MeasureString(SliderText, Slider.Font).Width;
			// Text squeezes horizontally to fit 16 px less than the button: 100 px allows 84, so
			// 120 px of text scales by 0.7.
			float C = Slider.Width - 16;
			// Origin moves to the button centre; with centred StringFormat the string is drawn
			// around (0, 0).
			e.Graphics.TranslateTransform(Slider.Width * 0.5f, Slider.Height * 0.5f);
			if(W > C) {
				e.Graphics.ScaleTransform(C / W, 1);
			}
			if(this.Enabled) {
				e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
				e.Graphics.TextContrast = 0;
				e.Graphics.DrawString(SliderText, Slider.Font, SliderBrush, 0, 0, SF);
			} else {
				e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
				e.Graphics.DrawString(SliderText, Slider.Font, DSliderBrush, 0, 0, SF);
			}
		}
        
		public VerticalScrollBar()
		{
			InitializeComponent();
			RTimer.Tick += new EventHandler(RTimer_Tick);
			RTimer.Interval = 500;
			this.Text = null;
			MouseWheel += new MouseEventHandler(VerticalScrollBar_MouseWheel);
		}

		private void VerticalScrollBar_MouseWheel(object sender, MouseEventArgs e)
		{
			// Wheel away from the user gives Jump -1, which raises the value and moves the button
			// up.
			JumpValue(Math.Sign(-e.Delta));
		}

		private void RTimer_Tick(object sender, EventArgs e)
		{
			RTimer.Interval = 100;
			RTimerActivate = true;
			JumpValue(RTimerDirection);
		}

		private void VerticalScrollBar_SizeChanged(object sender, EventArgs e)
		{
			if(VisualStyle) {
				if(Stages == 0) return;
				int mySpace = Interface.Space;
				float mySize = Interface.ScaleFactor * Interface.BlockHeight - mySpace;
				int myHeight = this.Height - 1;
				// Example: Height 279 gives 278; a 60 px button and 4 stages give (278 - 60 + 1) /
				// 4 = 54.75 px per stage.
				MoveStep = (myHeight - mySize + 1) / Stages;
				Slider.Size = new Size(this.Width, Convert.ToInt32(mySize));
				// Raised only in the styled mode, after the button has its new height.
				if(SliderSizeChanged != null) {
					SliderSizeChanged();
				}
				return;
			}
			if(Stages == 0) return;
			int mySpace1 = Interface.Space;
			float mySize1 = Interface.ScaleFactor * Interface.BlockHeight - mySpace1;
			int myWidth1 = this.Width - 1;
			int myHeight1 = this.Height - 1;
			Bitmap myBitmap = new Bitmap(myWidth1, myHeight1);
			Graphics myGraphics = Graphics.FromImage(myBitmap);
			myGraphics.TranslateTransform(0, mySize1 * 0.5f);
			MoveStep = (myHeight1 - mySize1 + 1) / Stages;
			mySpace1 *= 2;
			myWidth1 -= mySpace1 + 1;
			for(int I = 0; I <= Stages; I++) {
				int myY = Convert.ToInt32(I * MoveStep);
				myGraphics.DrawLine(SystemPens.Control, mySpace1, myY, myWidth1, myY);
			}
			this.BackgroundImage = myBitmap;
			Slider.Size = new Size(this.Width, Convert.ToInt32(mySize1));
		}

		public string TextFormat {
			get;
			set;
		}

		public void SetRange(double Min, double Max, double Step, double Value)
		{
			if((Min == myMin) & (Max == myMax) & (Step == myStep)) return;
			myMin = Min;
			myMax = Max;
			myStep = Step;
			Delta = Max - Min;
			if(Step == 0) {
				Step = 1;
				Slider.Visible = false;
			} else {
				Slider.Visible = true;
			}
			Stages = Convert.ToInt32(Delta / Step);
			if(Value < Min) Value = Min;
			if(Value > Max) Value = Max;
			myValue = Value;
			// Recomputes MoveStep before Slider.Top is derived from it.
			VerticalScrollBar_SizeChanged(null, null);
			if(myStep == 0) return;
			int myI = Convert.ToInt32((myValue - myMin) / myStep);
			if(myI < 0) myI = 0;
			if(myI > Stages) myI = Stages;
			if(VisualStyle) {
				if(!string.IsNullOrEmpty(TextFormat)) {
					SliderText = this.Text + myValue.ToString(TextFormat);
				} else {
					SliderText = this.Text;
				}
				Slider.Invalidate();
			} else {
				if(!string.IsNullOrEmpty(TextFormat)) {
					Slider.Text = this.Text + myValue.ToString(TextFormat);
				} else {
					Slider.Text = this.Text;
				}
			}
			// Flips the value index to the screen index: with 4 stages the minimum (index 0) sits
			// at Top = 4 x MoveStep.
			myI = Stages - myI;
			myIValue = myI;
			Slider.Top = Convert.ToInt32(myI * MoveStep);
		}

		private void Slider_MouseDown(object sender, MouseEventArgs e)
		{
			YYY = e.Y;
			MouseMoved = false;
		}

		private void Slider_MouseMove(object sender, MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Left) {
				MouseMoved = true;
				if(MoveStep == 0) return;
				// Dragging down gives a positive jump, which lowers the value.
				JumpValue(Convert.ToInt32(Math.Truncate((e.Y - YYY) / MoveStep)));
			}
		}

		public double Value {
			get { return myValue; }
			set {
				if(myStep == 0) return;
				int myI = Convert.ToInt32((value - myMin) / myStep);
				if(myI < 0) myI = 0;
				if(myI > Stages) myI = Stages;
				double myNewValue = myI * myStep + myMin;
				if(myNewValue != myValue) {
					myValue = myNewValue;
					if(VisualStyle) {
						if(!string.IsNullOrEmpty(TextFormat)) {
							SliderText = this.Text + myValue.ToString(TextFormat);
						} else {
							SliderText = this.Text;
						}
						Slider.Invalidate();
					} else {
						if(!string.IsNullOrEmpty(TextFormat)) {
							Slider.Text = this.Text + myValue.ToString(TextFormat);
						} else {
							Slider.Text = this.Text;
						}
					}
					myI = Stages - myI;
					myIValue = myI;
					Slider.Top = Convert.ToInt32(myI * MoveStep);
					if(ValueChanged != null) {
						ValueChanged(this, myNewValue);
					}
				}
			}
		}

		private void JumpValue(int Jump)
		{
			// Turns screen index myIValue + Jump back into a value index: Stages 4, myIValue 1,
			// Jump 1 gives 4 - 1 - 1 = 2, one below the current index 3.
			Value = ((Stages - Jump) - myIValue) * myStep + myMin;
		}

		private void Slider_MouseUp(object sender, MouseEventArgs e)
		{
			if((e.Button == MouseButtons.Left) & !MouseMoved) {
				// Click without drag more than a quarter height below centre steps one stage
				// lower; above centre, one higher.
				int M = e.Y - Slider.ClientRectangle.Height / 2;
				if(Math.Abs(M) > Slider.ClientRectangle.Height / 4) {
					JumpValue(Math.Sign(M));
				}
			}
		}

		private void VerticalScrollBar_MouseUp(object sender, MouseEventArgs e)
		{
			RTimer.Stop();
			if(!RTimerActivate && (e.Button == MouseButtons.Left)) {
				JumpValue(GetDirection(e.Y));
			}
			RTimerActivate = false;
		}

		private void VerticalScrollBar_MouseDown(object sender, MouseEventArgs e)
		{
			// Restarted on every press; the first repeat comes after 500 ms, then every 100 ms.
			RTimer.Interval = 500;
			RTimer.Start();
			RTimerDirection = GetDirection(e.Y);
		}

		private int GetDirection(int Y)
		{
			// 1 below Top + BlockHeight - Space, -1 above the button, 0 on it.
			if(Y > Slider.Top + Interface.BlockHeight - Interface.Space) return 1;
			else if(Y < Slider.Top) return -1;
			return 0;
		}

		private void Slider_KeyDown(object sender, KeyEventArgs e)
		{
			Keys myKey = e.KeyData;
			switch(myKey) {
				case Keys.Up:
				case Keys.OemMinus:
					// Up and minus lower the value, so the button moves down; Down and plus move
					// it up.
					Value -= myStep;
					break;
				case Keys.Down:
				case Keys.Oemplus:
					Value += myStep;
					break;
				case Keys.PageUp: Value = myMax; break;
				case Keys.PageDown: Value = myMin; break;
			}
		}
	}
}
