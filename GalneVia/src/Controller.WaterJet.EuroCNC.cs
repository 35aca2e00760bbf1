/*
 * Handlers for water-jet and keypad commands on the Controller, each taking a Link and a Flag that
 * says whether to report enablement, read or write a value, react to a press or release, run a
 * timer step, or load and store settings. Water-jet state such as jog mode, cut velocity, rotary
 * diameter, sheet-align axis and output-pin masks lives in controller fields that several handlers
 * share. The keypad part registers its commands in InitEurocnc; ECNC_Initialize then resolves
 * key-to-command links and starts a timer that scans a four-row key matrix and turns each key
 * change into a Down or Up invocation of the matching link.
 */
namespace GalneVia
{
	using JalreRio;
	using DalleRa;
	using System;
	using System.Windows.Forms;

	public partial class Controller
	{
		public event ParkDoneEvent ParkDone;
		
		public event InitToolsEvent InitTools;
		
		/// <summary>
		/// Holds the sheet-align axis choice in myW_SAY, where false means X and true means Y; Get
		/// reports 1.0 for whichever axis name in Args[0] is currently selected, so a pair of X and
		/// Y links behaves like radio buttons.
		/// </summary>
		private void W_SheetAlignAxis(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
		{
			switch (Flag)
			{
				case Interface.Flag.Enabled:
					Link.Enabled = true;
					break;
				case Interface.Flag.Get:
					if (Link.Args == null) {
						return;
					}
					// Trim and upper-case let " x" and "X" match alike.
					string X = Link.Args[0].Trim().ToUpper();
					if (!myW_SAY && X == "X") {
						Link.Value = 1.0;
						break;
					}
					if (myW_SAY && X == "Y") {
						Link.Value = 1.0;
						break;
					}
					Link.Value = 0.0;
					break;
				case Interface.Flag.Set:
					if (Link.Args == null) {
						return;
					}
					// A zero value leaves the current choice alone but still marks the command
					// changed below. On a nonzero value, "X" stores false and "Y" stores true,
					// since both comparisons with zero are false here.
					if (Link.Value != 0.0) {
						switch (Link.Args[0].Trim().ToUpper()) {
							case "X":
								myW_SAY = Link.Value == 0.0;
								break;
							case "Y":
								myW_SAY = !(Link.Value == 0.0);
								break;
						}
					}
					Link.Command.Changed = true;
					RadTI.Update(Interface.Updates.ProgressBar);
					break;
				case Interface.Flag.Initialize:
					// Without a stored entry the default false selects X.
					myW_SAY = Registry.GetBool(RadTI.FormsReg, "SheetAlignAxis", false);
					break;
				case Interface.Flag.Save:
					Registry.SetBool(RadTI.FormsReg, "SheetAlignAxis", myW_SAY);
					break;
			}
		}
		
		/// <summary>
		/// Jog button handler: Enabled runs through guards that each return before Enabled is set,
		/// Down starts motion according to W_myJogMode, Up stops it, and Timer lets RadPC advance
		/// the queued motion.
		/// </summary>
		private void W_Jog(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
		{
			if (Link == null) {
				return;
			}
			switch (Flag)
			{
				case Interface.Flag.Enabled:
					// The jog stays disabled unless the driver is online and not held, alarmed or
					// in emergency, and unless this link's axes are outside a running main path.
					if ((RadPC.Status.Control & JalreRio.Driver.Controls.Online) == 0) {
						return;
					}
					if ((RadPC.Status.Control & (JalreRio.Driver.Controls.Hold | JalreRio.Driver.Controls.AxesAlarm | JalreRio.Driver.Controls.Emergency)) != 0) {
						return;
					}
					if ((RadPC.Status.Control & JalreRio.Driver.Controls.Running) != 0 && (Link.Mask & RadPC.MainPath.AxesMask) != 0) {
						return;
					}
					if ((RadPC.Status.Enabled & Link.Mask) != Link.Mask) {
						return;
					}
					// When myHomeNecessary exceeds 1, jogging waits until homing has completed.
					if (myHomeNecessary > 1 && (RadPC.Status.Control & JalreRio.Driver.Controls.HomeDone) == 0) {
						return;
					}
					if (Link.Axis == null) {
						return;
					}
					// Each listed axis is checked against the limit switch in its own direction of
					// travel (LimitN for a negative sign) and against JogMask, where bit n allows
					// axis n; for example axis 2 needs bit 0x04.
					foreach (DalleRa.Interface.LAxis A in Link.Axis) {
						if ((((((A.Sign < 0) ? RadPC.Status.LimitN : RadPC.Status.LimitP) & Link.Mask )) != 0)) {
							return;
						}
						if ((JogMask & (JalreRio.Driver.AxisFlag)((uint)0x01U << (int)A.Index )) == 0) {
							return;
						}
					}
					if (Link.Command.TempBool) {
						return;
					}
					// An axis that RadPC currently reports as its direct axis is not jogged from
					// this button.
					if (Link.Index == RadPC.GetDirectAxis()) {
						return;
					}
					Link.Enabled = true;
					break;
				case Interface.Flag.Down:
					// LV is nonzero while the pre-cut or cut output is on; the Continuous,
					// DisplaceReference and Step branches then move at myW_CutVelocity instead of
					// the axis jog velocity.
					JalreRio.Driver.IOPin LV = (JalreRio.Driver.IOPin)((RadPC.OutPort & (myW_PreCutPin | myW_CutPin)));
					switch (W_myJogMode)
					{
						case JogModes.Continuous:
							foreach (DalleRa.Interface.LAxis A in Link.Axis) {
								// Continuous and Step jogs clear the displace reference to NaN, so
								// a later DisplaceReference jog captures a fresh start point.
								myW_DisplaceReference[A.Index] = System.Double.NaN;
								// Jogging toward Extream times the sign means "keep going until
								// stopped"; the Up case ends the move.
								RadPC.Jog(A.Index, A.Sign * Extream, (LV != 0) ? myW_CutVelocity : myJogVelocity[A.Index] * myJogFeedV);
							}
							break;
						case JogModes.DisplaceReference:
							foreach (DalleRa.Interface.LAxis A in Link.Axis) {
								// NaN marks an unset reference, so only the first press after a
								// reset records the axis location and later presses keep the
								// original point.
								if (System.Double.IsNaN(myW_DisplaceReference[A.Index])) {
									myW_DisplaceReference[A.Index] = RadPC.Axes[A.Index].Location;
								}
								RadPC.Jog(A.Index, A.Sign * Extream, (LV != 0) ? myW_CutVelocity : myJogVelocity[A.Index] * myJogFeedV);
							}
							break;
						case JogModes.Step:
							foreach (DalleRa.Interface.LAxis A in Link.Axis) {
								myW_DisplaceReference[A.Index] = System.Double.NaN;
								if (A.Sign > 0) {
									// Step distance is myJogStep scaled by myJogFeedS; unlike the
									// continuous modes, the velocity is not scaled by myJogFeedV.
									RadPC.Jog(A.Index, myJogStep[A.Index] * myJogFeedS, (LV != 0) ? myW_CutVelocity : myJogVelocity[A.Index]);
								} else {
									RadPC.Jog(A.Index, -myJogStep[A.Index] * myJogFeedS, (LV != 0) ? myW_CutVelocity : myJogVelocity[A.Index]);
								}
							}
							break;
						case JogModes.Radox:
							foreach (DalleRa.Interface.LAxis A in Link.Axis) {
								// Radox ignores the cut outputs and runs at full jog velocity in
								// fast mode or one tenth of it in slow mode; for example 200
								// becomes 20.
								RadPC.Jog(A.Index, A.Sign * Extream, myJogVelocity[A.Index] * ((myRadoxFastJog != false) ? 1f : 0.1f));
							}
							break;
					}
					break;
				case Interface.Flag.Up:
					// Step moves are left to finish their fixed distance on release; every other
					// mode stops its axes when the button comes up.
					if (W_myJogMode != JogModes.Step) {
						foreach (DalleRa.Interface.LAxis A in Link.Axis) {
							RadPC.Stop(A.Index);
						}
					}
					break;
				case Interface.Flag.Timer:
					RadPC.Run();
					break;
			}
		}
		
		/// <summary>
		/// Cycles the water-jet jog mode on Set or Down: Continuous goes to Step, Step goes to
		/// DisplaceReference only when myW_JogDisplace is on and to Continuous otherwise,
		/// DisplaceReference goes back to Continuous, and Radox stays put but toggles fast and
		/// slow.
		/// </summary>
		private void W_JogMode(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
		{
			switch (Flag)
			{
				case Interface.Flag.Enabled:
					Link.Enabled = true;
					if (Link == null) {
						return;
					}
					W_RefreshJogMode(Link);
					break;
				case Interface.Flag.Set:
					// Arg 10 switches into Radox first, so the same Set call falls into the Radox
					// branch and flips the speed; a first press therefore already toggles
					// myRadoxFastJog.
					if (Link.Arg == 10) {
						W_myJogMode = JogModes.Radox;
					}
					System.String U;
					switch (W_myJogMode)
					{
						case JogModes.Continuous:
							U = "Step";
							W_myJogMode = JogModes.Step;
							break;
						case JogModes.Step:
							if (myW_JogDisplace) {
								U = "Displace Reference";
								W_myJogMode = JogModes.DisplaceReference;
							} else {
								U = "Continuous";
								W_myJogMode = JogModes.Continuous;
							}
							break;
						case JogModes.DisplaceReference:
							U = "Continuous";
							W_myJogMode = JogModes.Continuous;
							break;
						case JogModes.Radox:
							myRadoxFastJog = !myRadoxFastJog;
							U = ((myRadoxFastJog != false) ? "Fast Jog" : "Slow Jog");
							break;
						// Any other mode value, such as Fast or Slow, is reset to Continuous.
						default:
							U = "Continuous";
							W_myJogMode = JogModes.Continuous;
							break;
					}
					W_RefreshJogMode(Link);
					// The progress bar shows the new mode's name through Interface.MSG.
					RadTI.ProgressBar.SetText(Interface.MSG(U));
					RadTI.Update(Interface.Updates.ProgressBar);
					Link.Command.Changed = true;
					break;
				// Down repeats the Set cycle without the Arg 10 switch into Radox.
				case Interface.Flag.Down:
					switch (W_myJogMode)
					{
						case JogModes.Continuous:
							U = "Step";
							W_myJogMode = JogModes.Step;
							break;
						case JogModes.Step:
							if (myW_JogDisplace) {
								U = "Displace Reference";
								W_myJogMode = JogModes.DisplaceReference;
							} else {
								U = "Continuous";
								W_myJogMode = JogModes.Continuous;
							}
							break;
						case JogModes.DisplaceReference:
							U = "Continuous";
							W_myJogMode = JogModes.Continuous;
							break;
						case JogModes.Radox:
							myRadoxFastJog = !myRadoxFastJog;
							U = ((myRadoxFastJog != false) ? "Fast Jog" : "Slow Jog");
							break;
						default:
							U = "Continuous";
							W_myJogMode = JogModes.Continuous;
							break;
					}
					W_RefreshJogMode(Link);
					RadTI.ProgressBar.SetText(Interface.MSG(U));
					RadTI.Update(Interface.Updates.ProgressBar);
					Link.Command.Changed = true;
					break;
				case Interface.Flag.Save:
					// Saving is skipped while Interface.Lanlalin is true; the mode is stored as
					// its integer value in W_Reg.
					if (Interface.Lanlalin == false) {
						W_Reg.SetValue("JogMode", ((int)W_myJogMode).ToString());
					}
					break;
			}
		}
		
		/// <summary>
		/// Only a parent whose exact type is Button gets an image, since derived button types fail
		/// the GetType comparison. Radox has no image case, so the button keeps its previous
		/// picture.
		/// </summary>
		private void W_RefreshJogMode(DalleRa.Interface.Link Link)
		{
			if ((Link.Parent != null && Link.Parent.GetType() == typeof(System.Windows.Forms.Button))) {
				System.Windows.Forms.Button B = (System.Windows.Forms.Button)Link.Parent;
				switch (W_myJogMode)
				{
					case JogModes.Continuous:
						B.Image = Link.UImage = global::CAMPro.Properties.Resources.R_Continuous;
						break;
					case JogModes.Step:
						B.Image = Link.UImage = global::CAMPro.Properties.Resources.R_Incremental;
						break;
					case JogModes.DisplaceReference:
						B.Image = Link.UImage = global::CAMPro.Properties.Resources.R_ContinuousOffset;
						break;
				}
			}
		}
		
		/// <summary>
		/// Enabled is granted only while nothing runs or jogs, so the cut velocity cannot change
		/// mid-motion.
		/// </summary>
		private void W_CutVelocity(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
		{
			switch (Flag)
			{
				case Interface.Flag.Enabled:
					if ((RadPC.Status.Control & JalreRio.Driver.Controls.Running) != 0) {
						return;
					}
					if ((RadPC.Status.Run | RadPC.Status.Jog) != 0) {
						return;
					}
					Link.Enabled = true;
					break;
				case Interface.Flag.Get:
					Link.Value = myW_CutVelocity;
					break;
				case Interface.Flag.Set:
					// Clamps between 0.01 and the main path's maximum velocity, then rounds to two
					// decimals; for example 0.004 becomes 0.01. The clamped value is written back
					// into Link.Value so the display shows what was stored.
					Link.Value = System.Math.Round(System.Math.Min(System.Math.Max(0.01, Link.Value), (double)RadPC.MainPath.MaxVelocity), 2);
					myW_CutVelocity = (float)Link.Value;
					Link.Command.Changed = true;
					break;
				case Interface.Flag.Save:
					Registry.SetDbl(W_Reg, "CutVelocity", myW_CutVelocity);
					break;
			}
		}
		
		private void W_ZUp(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
		{
			switch (Flag)
			{
				case Interface.Flag.Enabled:
					if ((RadPC.Status.Control & JalreRio.Driver.Controls.Running) != 0) {
						return;
					}
					if ((RadPC.Status.Run | RadPC.Status.Jog) != 0) {
						return;
					}
					Link.Enabled = true;
					break;
				case Interface.Flag.Get:
					Link.Value = DXFConverter.ZUp;
					break;
				case Interface.Flag.Set:
					// Negative inputs become 0, and the height is rounded to two decimals before
					// DXFConverter.ZUp takes it.
					Link.Value = System.Math.Round(System.Math.Max(0, Link.Value), 2);
					DXFConverter.ZUp = (float)Link.Value;
					Link.Command.Changed = true;
					break;
				case Interface.Flag.Save:
					Registry.SetDbl(W_Reg, "ZUp", DXFConverter.ZUp);
					break;
			}
		}
		
		/// <summary>
		/// Rotary diameter setting, enabled only when a rotary axis index is configured
		/// (W_RotaryAxis not negative) and the machine is idle.
		/// </summary>
		private void W_Diameter(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
		{
			switch (Flag)
			{
				case Interface.Flag.Enabled:
					if (W_RotaryAxis < 0) {
						return;
					}
					if ((RadPC.Status.Control & JalreRio.Driver.Controls.Running) != 0) {
						return;
					}
					if ((RadPC.Status.Run | RadPC.Status.Jog)!= 0) {
						return;
					}
					Link.Enabled = true;
					break;
				case Interface.Flag.Get:
					Link.Value = myW_Diameter;
					break;
				case Interface.Flag.Set:
					// Clamped to 1 to 5000 and rounded to one decimal; the axis is reconfigured
					// only when the value actually changes.
					Link.Value = System.Math.Round(System.Math.Min(System.Math.Max(1, Link.Value), 5000), 1);
					if (myW_Diameter != Link.Value) {
						JalreRio.Axis A = RadPC.MainPath.Axes[W_RotaryAxis];
						// Step becomes myW_Step times π·D/360, the arc length of one degree on
						// that diameter, and the course runs from 0 to the circumference; for D =
						// 100, MaxCourse is about 314.16 and Step is myW_Step × 0.8727.
						A.Step = myW_Step * Link.Value * (System.Math.PI / 360.0);
						A.MinCourse = 0;
						A.MaxCourse = Link.Value * System.Math.PI;
						myW_Diameter = Link.Value;
						// The tool-path table limits follow the new course.
						RadTI.ToolPathBox.SetTableLimit();
						Link.Command.Changed = true;
					}
					break;
				case Interface.Flag.Save:
					Registry.SetDbl(W_Reg, "Diameter", myW_Diameter);
					break;
			}
		}
		
		/// <summary>
		/// Each Set ORs another configured port into the pump mask, so several ports combine and
		/// all of them switch together.
		/// </summary>
		private void W_PompPin(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
		{
			if (Flag== Interface.Flag.Set) {
				myW_PompPin = (JalreRio.Driver.IOPin)(myW_PompPin | Link.Port);
			}
		}
		
		private void W_PompLPPin(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
		{
			if (Flag== Interface.Flag.Set) {
				myW_PompLPPin = (JalreRio.Driver.IOPin)(myW_PompLPPin | Link.Port);
			}
		}
		
		private void W_AbresivePin(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
		{
			if (Flag== Interface.Flag.Set) {
				myW_AbresivePin = (JalreRio.Driver.IOPin)(myW_AbresivePin | Link.Port);
			}
		}
		
		/// <summary>
		/// Pump button: Set toggles the output. On Down, Arg 1 turns the pump on and the Up case
		/// turns it off again; Arg 2 toggles on Down and is ignored on Up; any other Arg turns it
		/// off on Down and again on Up.
		/// </summary>
		private void W_Pomp(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
		{
			switch (Flag)
			{
				case Interface.Flag.Enabled:
					Link.Enabled = true;
					break;
				case Interface.Flag.Get:
					Link.Value = ((RadPC.OutPort & myW_PompPin) != 0) ? 1 : 0;
					break;
				case Interface.Flag.Set:
					if ((RadPC.OutPort & myW_PompPin) != 0) {
						W_Pomp(false);
					} else {
						W_Pomp(true);
					}
					Link.Command.Changed = true;
					break;
				case Interface.Flag.Down:
					if (Link.Arg == 1) {
						W_Pomp(true);
					} else if (Link.Arg == 2) {
						if ((RadPC.OutPort & myW_PompPin) != 0) {
							W_Pomp(false);
						} else {
							W_Pomp(true);
						}
					} else {
						W_Pomp(false);
					}
					Link.Command.Changed = true;
					break;
				case Interface.Flag.Up:
					if (Link.Arg != 2) {
						W_Pomp(false);
					}
					break;
			}
		}
		
		/// <summary>
		/// Same behaviour as W_Pomp, applied to the low-pressure pump mask and messages.
		/// </summary>
		private void W_PompLP(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
		{
			switch (Flag)
			{
				case Interface.Flag.Enabled:
					Link.Enabled = true;
					break;
				case Interface.Flag.Get:
					Link.Value = ((RadPC.OutPort & myW_PompLPPin) != 0) ? 1.0 : 0.0;
					break;
				case Interface.Flag.Set:
					if ((RadPC.OutPort & myW_PompLPPin) != 0) {
						W_PompLP(false);
					} else {
						W_PompLP(true);
					}
					Link.Command.Changed = true;
					break;
				case Interface.Flag.Down:
					if (Link.Arg == 1) {
						W_PompLP(true);
					} else if (Link.Arg == 2) {
						if ((RadPC.OutPort & myW_PompLPPin) != 0) {
							W_PompLP(false);
						} else {
							W_PompLP(true);
						}
					} else {
						W_PompLP(false);
					}
					Link.Command.Changed = true;
					break;
				case Interface.Flag.Up:
					if (Link.Arg != 2) {
						W_PompLP(false);
					}
					break;
			}
		}
		
		/// <summary>
		/// As the SetOutPort calls here are used, the first mask is cleared and the second is set,
		/// so true raises the pins and false drops them. The status text is updated in both cases.
		/// </summary>
		private void W_PompLP(bool Value)
		{
			if (Value) {
				RadPC.SetOutPort(0, myW_PompLPPin);
				RadTI.ProgressBar.SetText(W_PompLPOn);
			} else {
				RadPC.SetOutPort(myW_PompLPPin, 0);
				RadTI.ProgressBar.SetText(W_PompLPOff);
			}
			RadTI.Update(Interface.Updates.ProgressBar);
		}
		
		private void W_Pomp(bool Value)
		{
			if (Value) {
				RadPC.SetOutPort(0, myW_PompPin);
				RadTI.ProgressBar.SetText(W_PompOn);
			} else {
				RadPC.SetOutPort(myW_PompPin, 0);
				RadTI.ProgressBar.SetText(W_PompOff);
			}
			RadTI.Update(Interface.Updates.ProgressBar);
		}
		
		/// <summary>
		/// Abrasive enable flag, driven with the same Arg 1, Arg 2 and other-Arg press semantics as
		/// the pump buttons, but through MyW_Abresive, which also decides whether the abrasive
		/// output itself switches.
		/// </summary>
		private void W_AbresiveEnabled(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
		{
			switch (Flag)
			{
				case Interface.Flag.Enabled:
					Link.Enabled = true;
					break;
				case Interface.Flag.Get:
					Link.Value = myW_AbresiveEnabled ? 1.0 : 0.0;
					break;
				case Interface.Flag.Set:
					MyW_Abresive(!(Link.Value == 0.0));
					break;
				case Interface.Flag.Down:
					if (Link.Arg == 1) {
						MyW_Abresive(true);
					} else if (Link.Arg == 2) {
						MyW_Abresive(!myW_AbresiveEnabled);
					} else {
						MyW_Abresive(false);
					}
					break;
				case Interface.Flag.Up:
					if (Link.Arg != 2) {
						MyW_Abresive(false);
					}
					break;
			}
		}
		
		/// <summary>
		/// Acts only on a real change, so repeated calls with the same value send no output or
		/// message. Enabling turns on the abrasive pin only if the cut output is already on.
		/// Disabling always clears it.
		/// </summary>
		private void MyW_Abresive(bool Value)
		{
			if (Value != myW_AbresiveEnabled) {
				myW_AbresiveEnabled = Value;
				if (Value) {
					if ((RadPC.OutPort & myW_CutPin) != 0) {
						RadPC.SetOutPort(0, myW_AbresivePin);
					}
					RadTI.ProgressBar.SetText(W_AbresiveE);
				} else {
					RadPC.SetOutPort(myW_AbresivePin, 0);
					RadTI.ProgressBar.SetText(W_AbresiveD);
				}
				RadTI.Update(Interface.Updates.ProgressBar | Interface.Updates.Status);
			}
		}

		#region "Euro CNC"
		/// <summary>
		/// Registers the keypad commands and hooks the 100 ms callback. The scan timer is a Windows
		/// Forms timer, so ticks run on the UI thread; it is created here but stays off until
		/// ECNC_Initialize has filled the link table.
		/// </summary>
		private void InitEurocnc()
		{
			RadTI.AddCommand("eurocncJog", new DalleRa.Interface.Method(eurocncJog), Interface.CommandType.Button);
			RadTI.AddCommand("eurocncJogMode", new DalleRa.Interface.Method(eurocncJogMode), Interface.CommandType.Parameter);
			RadTI.AddCommand("eurocncJogVelocity", new DalleRa.Interface.Method(eurocncJogVelocity), Interface.CommandType.Parameter | Interface.CommandType.Initialize);
			RadTI.AddCommand("eurocncJogStep", new DalleRa.Interface.Method(eurocncJogStep), Interface.CommandType.Parameter | Interface.CommandType.Initialize);
			RadTI.AddCommand("KeyPadInPin", new DalleRa.Interface.Method(KeyPadInPin), Interface.CommandType.InPort);
			RadTI.AddCommand("KeyPadOutPin", new DalleRa.Interface.Method(KeyPadOutPin), Interface.CommandType.OutPort);
			RadTI.T100ms += new DalleRa.Interface.T100msEvent(eurocnc_T100ms);
			eurocncTimer = new Timer();
			// The timer fires every 10 ms, while eurocncTimer_Tick itself throttles scans to at
			// least 45 ms apart.
			eurocncTimer.Interval = 10;
			eurocncTimer.Tick += new EventHandler(eurocncTimer_Tick);

			RadTI.AddCommand("ECNC-Initialize", new DalleRa.Interface.Method(ECNC_Initialize), Interface.CommandType.Initialize);
		}

		private void ECNC_Initialize(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
		{
			if (Flag== Interface.Flag.Initialize) {
				euroCNC = true;
				// The eurocncLink slot number is the key number computed in eurocncTimer_Tick, row
				// times input-pin count plus column, so each entry binds one physical key to a
				// command link by name.
				eurocncLink[0] = RadTI.GetLink("Feed,-1");
				eurocncLink[1] = RadTI.GetLink("SpindleSpeed,1");
				eurocncLink[2] = RadTI.GetLink("SetReference,X,Y,Z");
				eurocncLink[6] = RadTI.GetLink("Feed,1");
				eurocncLink[7] = RadTI.GetLink("Home");
				eurocncLink[8] = RadTI.GetLink("Stop");
				eurocncLink[9] = RadTI.GetLink("Jog,-Y");
				eurocncLink[10] = RadTI.GetLink("Jog,X");
				eurocncLink[11] = RadTI.GetLink("Vacumm,2");
				eurocncLink[12] = RadTI.GetLink("SpindleSpeed,-1");
				eurocncLink[13] = RadTI.GetLink("JogMode,2");
				eurocncLink[14] = RadTI.GetLink("Jog,-Z");
				eurocncLink[15] = RadTI.GetLink("JogMode,3");
				eurocncLink[16] = RadTI.GetLink("Jog,Z");
				eurocncLink[17] = RadTI.GetLink("Coolant,2");
				eurocncLink[18] = RadTI.GetLink("SetReference,Z");
				eurocncLink[19] = RadTI.GetLink("Run,1");
				eurocncLink[20] = RadTI.GetLink("StopRunReset");
				eurocncLink[21] = RadTI.GetLink("Jog,-X");
				eurocncLink[22] = RadTI.GetLink("Jog,Y");
				eurocncLink[23] = RadTI.GetLink("Spindle,2");
				// The timer is started only after every link lookup is done, so the first scan
				// already finds the table filled.
				eurocncTimer.Enabled = true;
			}
		}

		/// <summary>
		/// Scans one keypad row per pass and invokes the bound link with Down when a key closes and
		/// Up when it opens; unchanged keys send nothing.
		/// </summary>
		private void eurocncTimer_Tick(object sender, EventArgs e)
		{
			int tick = System.Environment.TickCount;
			// The int subtraction keeps working when TickCount wraps around.
			if ((tick - eurocncH) < 45) {
				return;
			}
			eurocncH = tick;
			// No scan happens unless the driver is online or simulating.
			if ((RadPC.Status.Control & (JalreRio.Driver.Controls.Online | JalreRio.Driver.Controls.Simulation)) == 0) {
				return;
			}
			JalreRio.Driver.IOPin IP = RadPC.ImmediateInPort;
			// B is taken from the row driven on the previous pass, before the index advances, so
			// the inputs read now belong to a row that has had one full interval to settle. For
			// example, with six input pins, row 2 maps to keys 12 to 17.
			int B = eurocncIndex * myKeyPadInPin.Length;
			// Masking with 3 cycles the row as 0, 1, 2, 3, 0.
			eurocncIndex = (eurocncIndex + 1) & 3;
			// All row outputs in myKeyPadOutPins are cleared and only the next row's pin is set.
			RadPC.SetOutPort(myKeyPadOutPins, myKeyPadOutPin[eurocncIndex]);
			for (int Key = 0; (Key < myKeyPadInPin.Length); Key = (Key + 1)) {
				bool V = ((IP & myKeyPadInPin[Key]) != 0);
				int I = B + Key;
				if (eurocncKeys[I] != V) {
					eurocncKeys[I] = V;
					RadTI.InvokeCommand(eurocncLink[I], true, (V ? Interface.Flag.Down : Interface.Flag.Up));
				}
			}
		}

		/// <summary>
		/// Runs every 100 ms and drives the jog-mode indicator from myJogMode: off for Continuous,
		/// steady on for Step, and blinking with a toggle each call for Fast and Slow.
		/// </summary>
		private void eurocnc_T100ms()
		{
			switch (myJogMode)
			{
				case JogModes.Continuous:
					RadPC.SetOutPort(myJogModePin, 0);
					break;
				case JogModes.Fast:
					RadPC.OutPort = RadPC.OutPort ^ myJogModePin;
					break;
				case JogModes.Slow:
					RadPC.OutPort = RadPC.OutPort ^ myJogModePin;
					break;
				case JogModes.Step:
					RadPC.SetOutPort(0, myJogModePin);
					break;
			}
		}

		private void eurocncJogMode(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
		{
			switch (Flag)
			{
				case DalleRa.Interface.Flag.Enabled:
					Link.Enabled = true;
					break;
				case DalleRa.Interface.Flag.Get:
					Link.Value = myeurocncJogMode;
					break;
				case DalleRa.Interface.Flag.Set:
					myeurocncJogMode = (int)Link.Value;
					Link.Command.Changed = true;
					break;
				case DalleRa.Interface.Flag.Down:
					// A press flips the mode bit between continuous (0) and step (1); the release
					// leaves it.
					myeurocncJogMode = myeurocncJogMode ^ 1;
					Link.Value = myeurocncJogMode;
					Link.Command.Changed = true;
					break;
			}
		}

		private void eurocncJogStep(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
		{
			switch (Flag)
			{
				case DalleRa.Interface.Flag.Enabled:
					Link.Enabled = true;
					break;
				case DalleRa.Interface.Flag.Get:
					Link.Value = myeurocncJogStep;
					break;
				case DalleRa.Interface.Flag.Set:
					myeurocncJogStep = Link.Value;
					Link.Command.Changed = true;
					break;
				case DalleRa.Interface.Flag.Initialize:
					myeurocncJogStep = Registry.GetDbl(RadTI.Parameters, "eurocncJogStep", 1.0);
					break;
				case DalleRa.Interface.Flag.Save:
					RadTI.Parameters.SetValue("eurocncJogStep", myeurocncJogStep);
					break;
			}
		}

		/// <summary>
		/// Keypad jog for the axis at Link.Index, in the direction of Link.Arg's sign. Enabled is
		/// cleared first, so any guard that returns leaves the key disabled.
		/// </summary>
		private void eurocncJog(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
		{
			switch (Flag)
			{
				case DalleRa.Interface.Flag.Enabled:
					Link.Enabled = false;
					JalreRio.Axis A = RadPC.Axes[Link.Index];
					if ((RadPC.Status.Control & (JalreRio.Driver.Controls.Online | JalreRio.Driver.Controls.Simulation)) == 0) {
						return;
					}
					if ((RadPC.Status.Control & (
						JalreRio.Driver.Controls.Running | 
						JalreRio.Driver.Controls.Hold | 
						JalreRio.Driver.Controls.AxesAlarm | 
						JalreRio.Driver.Controls.Emergency
					)) != 0) {
						return;
					}
					if ((RadPC.Status.Enabled & A.Mask) != A.Mask) {
						return;
					}
					if (myHomeNecessary > 1 && (RadPC.Status.Control & JalreRio.Driver.Controls.HomeDone) == 0) {
						return;
					} else if ((RadPC.Status.Run & A.Mask) != 0) {
						return;
					}
					if ((RadPC.Status.Run & RadPC.Status.Jog) != 0) {
						return;
					}
					// A key pointing into an active limit switch stays disabled; negative Arg
					// checks LimitN.
					if ((((Link.Arg < 0) ? RadPC.Status.LimitN : RadPC.Status.LimitP) & A.Mask) != 0) {
						return;
					}
					Link.Enabled = true;
					break;
				case DalleRa.Interface.Flag.Down:
					// Mode 0 jogs toward Extream until the key is released; mode 1 moves
					// myeurocncJogStep in the key's direction. Axis index 2 uses the Z velocity
					// and every other axis uses the XY velocity.
					if (myeurocncJogMode == 0) {
						RadPC.Jog(Link.Index, System.Math.Sign(Link.Arg) * Extream, (Link.Index == 2) ? myeurocncJogVelocityZ : myeurocncJogVelocityXY);
					} else {
						RadPC.Jog(Link.Index, System.Math.Sign(Link.Arg) * myeurocncJogStep, (Link.Index == 2) ? myeurocncJogVelocityZ : myeurocncJogVelocityXY);
					}
					break;
				case DalleRa.Interface.Flag.Up:
					// Only continuous jogs are stopped on release; step moves complete on their
					// own.
					if (myeurocncJogMode == 0) {
						RadPC.Stop(Link.Index);
					}
					break;
				case DalleRa.Interface.Flag.Timer:
					RadPC.Run();
					break;
			}
		}

		private void eurocncJogVelocity(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
		{
			switch (Flag)
			{
				case DalleRa.Interface.Flag.Enabled:
					Link.Enabled = true;
					break;
				case DalleRa.Interface.Flag.Get:
					// Index 2 reads and writes the Z velocity; every other index shares the XY
					// velocity.
					Link.Value = (Link.Index == 2) ? myeurocncJogVelocityZ : myeurocncJogVelocityXY;
					break;
				case DalleRa.Interface.Flag.Set:
					JalreRio.Axis A = RadPC.Axes[Link.Index];
					// Clamped between the axis step and its limit velocity; if the step exceeds
					// the limit, the outer Max returns the step.
					Link.Value = System.Math.Max(A.Step, System.Math.Min(A.LimitVelocity, Link.Value));
					if (Link.Index == 2) {
						myeurocncJogVelocityZ = (float)Link.Value;
					} else {
						myeurocncJogVelocityXY = (float)Link.Value;
					}
					Link.Command.Changed = true;
					break;
				case DalleRa.Interface.Flag.Initialize:
					// The defaults are 100 for XY and 10 for Z when no parameter is stored.
					myeurocncJogVelocityXY = Registry.GetFloat(RadTI.Parameters, "eurocncJogVelocityXY", 100f);
					myeurocncJogVelocityZ = Registry.GetFloat(RadTI.Parameters, "eurocncJogVelocityZ", 10f);
					break;
				case DalleRa.Interface.Flag.Save:
					RadTI.Parameters.SetValue("eurocncJogVelocityXY", myeurocncJogVelocityXY);
					RadTI.Parameters.SetValue("eurocncJogVelocityZ", myeurocncJogVelocityZ);
					break;
			}
		}

		/// <summary>
		/// Arg is one-based; for example Arg 1 fills slot 0, and values outside 1 to the array
		/// length are ignored.
		/// </summary>
		private void KeyPadInPin(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
		{
			if (Flag== Interface.Flag.Set && Link.Arg > 0 && Link.Arg <= myKeyPadInPin.Length) {
				myKeyPadInPin[Link.Arg - 1] = Link.Port;
			}
		}

		private void KeyPadOutPin(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
		{
			if (Flag== Interface.Flag.Set && Link.Arg > 0 && Link.Arg <= myKeyPadOutPin.Length) {
				myKeyPadOutPin[Link.Arg - 1] = Link.Port;
				// The union of all row pins lets eurocncTimer_Tick clear every row at once before
				// driving the next one.
				myKeyPadOutPins = (JalreRio.Driver.IOPin)(myKeyPadOutPins | Link.Port);
			}
		}
		#endregion
	}
}
