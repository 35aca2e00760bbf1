/*
 * A label that shows a lamp image chosen from resources by RecType, SignalColor and SignalOn. The
 * image is rebuilt whenever the color is set, the state flips or Enabled changes. Setting RecType
 * alone does not refresh it, so a new RecType shows only after the next of those.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DalleRa
{
	public partial class Signal : Label
	{
		public enum SignalColors { Green, Red, Yellow };

		private SignalColors mySignalColor;
		private bool mySignalOn;

		public Signal()
		{
			InitializeComponent();
		}

		public bool RecType {
			get;
			set;
		}

		public SignalColors SignalColor {
			get { return mySignalColor; }
			set {
				mySignalColor = value;
				// Refreshes even when the same color is set again, unlike SignalOn.
				SetImage();
			}
		}

		public bool SignalOn {
			get { return mySignalOn; }
			set {
				if(mySignalOn != value) {
					mySignalOn = value;
					SetImage();
				}
			}
		}

		private void SetImage()
		{
			// Default branches cover color values outside the three named members and show the off
			// lamp.
			if(RecType) {
				if(mySignalOn) {
					switch(SignalColor) {
						case SignalColors.Green: Image = Properties.Resources.LightOnGreenR; break;
						case SignalColors.Red: Image = Properties.Resources.LightOnRedR; break;
						case SignalColors.Yellow: Image = Properties.Resources.LightOnYellowR; break;
						default: Image = Properties.Resources.LightOffDR; break;
					}
				} else {
					switch(SignalColor) {
						case SignalColors.Green: Image = Properties.Resources.LightOnGreenOffR; break;
						case SignalColors.Red: Image = Properties.Resources.LightOnRedOffR; break;
						case SignalColors.Yellow: Image = Properties.Resources.LightOnYellowOffR; break;
						default: Image = Properties.Resources.LightOffDR; break;
					}
				}
			} else {
				if(mySignalOn) {
					switch(SignalColor) {
						case SignalColors.Green: Image = Properties.Resources.LightOnGreen; break;
						case SignalColors.Red: Image = Properties.Resources.LightOnRed; break;
						case SignalColors.Yellow: Image = Properties.Resources.LightOnYellow; break;
						default: Image = Properties.Resources.LightOffD; break;
					}
				} else {
					switch(SignalColor) {
						case SignalColors.Green: Image = Properties.Resources.LightOnGreenOff; break;
						case SignalColors.Red: Image = Properties.Resources.LightOnRedOff; break;
						case SignalColors.Yellow: Image = Properties.Resources.LightOnYellowOff; break;
						default: Image = Properties.Resources.LightOffD; break;
					}
				}
			}
		}

		private void Signal_EnabledChanged(object sender, EventArgs e)
		{
			// SetImage does not read Enabled; this reapplies the image for the current fields.
			SetImage();
		}
	}
}
