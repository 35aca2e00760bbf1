/*
 * A user control that keeps an on/off signal state, raising SignalChanged only on real changes,
 * and picks a lamp image from resources by color, RecType and a requested state.
 */
using System.Drawing;
using System.Windows.Forms;
using DalleRa.Properties;

namespace DalleRa
{
	public partial class NewSignal : UserControl
	{
		public delegate void SignalChangedEvent(bool SignalOn);

		public enum SignalColors { Green, Red, Yellow };

		private bool mySignalOn;

		public NewSignal()
		{
			InitializeComponent();
		}

		public ContentAlignment ImageAlign { get; set; }

		public ContentAlignment TextAlign { get; set; }

		public bool RecType {
			get;
			set;
		}

		public SignalColors SignalColor {
			get;
			set;
		}

		public event SignalChangedEvent SignalChanged;

		public bool SignalOn {
			get { return mySignalOn; }
			set {
				if(mySignalOn != value) {
					mySignalOn = value;
					SignalChanged?.Invoke(value);
				}
			}
		}

		/// <summary>
		/// Uses its parameter, not the stored SignalOn, so either state's image can be fetched.
		/// </summary>
		public Image GetImage(bool SignalOn)
		{
			// A disabled control gets null; RecType selects the R variant images.
			if(Enabled) {
				if(RecType) {
					if(SignalOn) {
						switch(SignalColor) {
							case SignalColors.Green: return Resources.LightOnGreenR;
							case SignalColors.Red: return Resources.LightOnRedR;
							case SignalColors.Yellow: return Resources.LightOnYellowR;
						}
					} else {
						switch(SignalColor) {
							case SignalColors.Green: return Resources.LightOnGreenOffR;
							case SignalColors.Red: return Resources.LightOnRedOffR;
							case SignalColors.Yellow: return Resources.LightOnYellowOffR;
						}
					}
					// Reached only for a SignalColor outside the three named members, such as a
					// cast integer.
					return Resources.LightOffDR;
				} else {
					if(SignalOn) {
						switch(SignalColor) {
							case SignalColors.Green: return Resources.LightOnGreen;
							case SignalColors.Red: return Resources.LightOnRed;
							case SignalColors.Yellow: return Resources.LightOnYellow;
						}
					} else {
						switch(SignalColor) {
							case SignalColors.Green: return Resources.LightOnGreenOff;
							case SignalColors.Red: return Resources.LightOnRedOff;
							case SignalColors.Yellow: return Resources.LightOnYellowOff;
						}
					}
					return Resources.LightOffD;
				}
			}
			return null;
		}
	}
}
