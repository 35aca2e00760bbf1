/*
 * A horizontal slider that maps a numeric range onto whole stages and a draggable button. SetRange
 * fixes minimum, maximum and step, derives the stage count and pixels per stage, and draws tick
 * marks. Later changes pass through the Value setter, which snaps to a stage, moves the button and
 * raises ValueChanged. Dragging, clicks, the wheel, the repeat timer and keys call JumpValue or
 * Value.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace DalleRa
{
	public partial class HorizontalScrollBar : UserControl
	{
		public delegate void ValueChangedEvent(HorizontalScrollBar sender, double Value);

		public event ValueChangedEvent ValueChanged;

		/// <summary>
		/// Pointer X inside the button at press time; drags are measured from this grab point.
		/// </summary>
		private int XXX;
		private double myMin;
		private double myMoveStep;
		private int myStages;
		/// <summary>
		/// Current stage index, from 0 at Min to myStages at Max; JumpValue offsets from it.
		/// </summary>
		private int myIValue;
		private bool MouseMoved;
		/// <summary>
		/// Set once the repeat timer has ticked, so the following mouse-up adds no extra step.
		/// </summary>
		private bool RTimerActivate;
		private int RTimerDirection;
		private double myMax;
		private double myValue = -1;
		private double myStep = 1;
		private Timer RTimer = new Timer();
		private double Delta = 1;

		public HorizontalScrollBar()
		{
			InitializeComponent();
			RTimer.Tick += new EventHandler(RTimer_Tick);
			RTimer.Interval = 500;
			this.Text = "";
			MouseWheel += new MouseEventHandler(HorizontalScrollBar_MouseWheel);
		}

		private void HorizontalScrollBar_MouseWheel(object sender, MouseEventArgs e)
		{
			// Wheel away from the user (positive Delta) moves one stage toward Min.
			JumpValue(Math.Sign(-e.Delta));
		}

		private void RTimer_Tick(object sender, EventArgs e)
		{
			// First step fires after 500 ms, then repeats every 100 ms while the press lasts.
			RTimer.Interval = 100;
			RTimerActivate = true;
			JumpValue(RTimerDirection);
		}

		private void HorizontalScrollBar_SizeChanged(object sender, EventArgs e)
		{
			if(myStages == 0) return;
			int mySpace = Interface.Space;
			float mySize = Interface.ScaleFactor * Interface.BlockWidth - mySpace;
			int myWidth = this.ClientRectangle.Width - 1;
			int myHeight = this.ClientRectangle.Height - 1;
			Bitmap myBitmap = new Bitmap(myWidth, myHeight);
			Graphics myGraphics = Graphics.FromImage(myBitmap);
			myGraphics.TranslateTransform(mySize * 0.5f, 0);
			// Example: width 248 after the -1, a 60 px button and 4 stages give (248 - 60 + 1) / 4
			// = 47.25 px per stage; the half-button shift puts each tick under a button centre.
			myMoveStep = (myWidth - mySize + 1) / myStages;
			mySpace *= 2;
			myHeight -= mySpace + 1;
			for(int I = 0; I <= myStages; I++) {
				int myX = Convert.ToInt32(I * myMoveStep);
				myGraphics.DrawLine(SystemPens.Control, myX, mySpace, myX, myHeight);
			}
			this.BackgroundImage = myBitmap;
			Slider.Size = new Size(Convert.ToInt32(mySize), this.Height);
		}

		public string TextFormat {
			get;
			set;
		}

		public void SetRange(double Min, double Max, double Step, double Value)
		{
			// Only Min, Max and Step are compared, so a repeat call with a new Value alone changes
			// nothing.
			if((Min == myMin) & (Max == myMax) & (Step == myStep)) return;
			myMin = Min;
			myMax = Max;
			myStep = Step;
			Delta = Max - Min;
			// A zero step hides the button; the local 1 only keeps the stage count finite, while
			// myStep stays 0 and Value ignores writes.
			if(Step == 0) {
				Step = 1;
				Slider.Visible = false;
			} else {
				Slider.Visible = true;
			}
			myStages = Convert.ToInt32(Delta / Step);
			if(Value < Min) Value = Min;
			if(Value > Max) Value = Max;
			// Stored clamped but not snapped to a stage, and ValueChanged is not raised here.
			myValue = Value;
			// Must run before the button is placed, since it recomputes myMoveStep for the new
			// stage count.
			HorizontalScrollBar_SizeChanged(null, null);
			if(myStep == 0) return;
			int myI = Convert.ToInt32((myValue - myMin) / myStep);
			if(myI < 0) myI = 0;
			if(myI > myStages) myI = myStages;
			if(!string.IsNullOrEmpty(TextFormat)) {
				Slider.Text = this.Text + myValue.ToString(TextFormat);
			} else {
				Slider.Text = this.Text;
			}
			myIValue = myI;
			Slider.Left = Convert.ToInt32(myI * myMoveStep);
		}

		private void Slider_MouseDown(object sender, MouseEventArgs e)
		{
			XXX = e.X;
			MouseMoved = false;
		}

		private void Slider_MouseMove(object sender, MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Left) {
				MouseMoved = true;
				if(myMoveStep == 0) return;
				// e.X is relative to the button, which moves after each jump, so the offset falls
				// back under one stage; truncation waits for a full stage.
				JumpValue(Convert.ToInt32(Math.Truncate((e.X - XXX) / myMoveStep)));
			}
		}

		public double Value {
			get { return myValue; }
			set {
				if(myStep == 0) return;
				// Example: Min 0, Step 2.5, 4 stages, value 6.4 gives 2.56, rounded to index 3 and
				// stored as 7.5.
				int myI = Convert.ToInt32((value - myMin) / myStep);
				if(myI < 0) myI = 0;
				if(myI > myStages) myI = myStages;
				double myNewValue = myI * myStep + myMin;
				if(myNewValue != myValue) {
					myValue = myNewValue;
					if(!string.IsNullOrEmpty(TextFormat)) {
						Slider.Text = this.Text + myValue.ToString(TextFormat);
					} else {
						Slider.Text = this.Text;
					}
					myIValue = myI;
					Slider.Left = Convert.ToInt32(myI * myMoveStep);
					if(ValueChanged != null) {
						ValueChanged(this, myNewValue);
					}
				}
			}
		}

		private void JumpValue(int Jump)
		{
			Value = (Jump + myIValue) * myStep + myMin;
		}

		private void Slider_MouseUp(object sender, MouseEventArgs e)
		{
			if((e.Button == MouseButtons.Left) & !MouseMoved) {
				// Click without drag: on a 60 px button, X 50 gives M 20, past the 15 px quarter,
				// so one stage right; X 40 moves nothing.
				int M = e.X - Slider.ClientRectangle.Width / 2;
				if(Math.Abs(M) > Slider.ClientRectangle.Width / 4) {
					JumpValue(Math.Sign(M));
				}
			}
		}

        private void HorizontalScrollBar_MouseUp(object sender, MouseEventArgs e)
		{
			RTimer.Stop();
			// A short click steps once toward the click; a held press has already stepped through
			// the timer.
			if(!RTimerActivate && (e.Button == MouseButtons.Left)) {
				JumpValue(GetDirection(e.X));
			}
			RTimerActivate = false;
		}

		private void HorizontalScrollBar_MouseDown(object sender, MouseEventArgs e)
		{
			RTimer.Interval = 500;
			RTimer.Start();
			RTimerDirection = GetDirection(e.X);
		}

		private int GetDirection(int Y)
		{
			// Takes an X coordinate: 1 right of Left + BlockWidth - Space, -1 left of the button,
			// 0 on it.
			if(Y > Slider.Left + Interface.BlockWidth - Interface.Space) return 1;
			else if(Y < Slider.Left) return -1;
			return 0;
		}

		private void Slider_KeyDown(object sender, KeyEventArgs e)
		{
			Keys myKey = e.KeyData;
			switch(myKey) {
				case Keys.Up:
				case Keys.OemMinus:
					// Goes through the setter, so the result snaps and clamps.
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
