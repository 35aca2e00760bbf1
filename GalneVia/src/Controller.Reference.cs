/*
 * Command handlers for the machine controller, each taking a Link and a Flag and acting according
 * to the flag. Enabled checks status bits on RadPC and sets Link.Enabled only if every guard
 * passes. Get copies the current state into Link.Value. Set, Down and Up apply a change through
 * RadPC and ask RadTI to refresh. Initialize and Save move parameters to and from Registry. The
 * handlers cover analog jog, output and simulated input pins, the G54–G59 work references, feed
 * overrides, surface probing and coolant. Every reference edit goes through SetReference, which
 * keeps the path's live Reference, the myG5459 table and the registry in step.
 */
using System;
using System.Drawing.Design;

using JalreRio;

using DalleRa;
using IOPin = JalreRio.Driver.IOPin;
using Keys = System.Windows.Forms.Keys;
using Registry = DalleRa.Registry;

namespace GalneVia {
	public partial class Controller {

		#region  Analog Jog

		/// <summary>
		/// Enabled needs simulation or online mode, and no emergency, hold, homing or axis alarm.
		/// It also needs the axis enabled and its index within AxisCount. While a program runs, the
		/// link stays disabled only if its axes overlap the main path's axes. Set turns the stick
		/// value into a signed velocity and issues a new jog only when that velocity changes.
		/// </summary>
		private void AnalogJog(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag) {
			switch (Flag) {
				case DalleRa.Interface.Flag.Enabled:
					if ((RadPC.Status.Control & (Driver.Controls.Simulation | Driver.Controls.Online)) == 0) return;
					if ((RadPC.Status.Control & (Driver.Controls.Emergency | Driver.Controls.Hold | Driver.Controls.Homing | Driver.Controls.AxesAlarm)) != 0) return;
					if ((RadPC.Status.Control & Driver.Controls.Running) != 0 && (Link.Mask & RadPC.MainPath.AxesMask) != 0) return;
					if ((RadPC.Status.Enabled & Link.Mask) != Link.Mask) return;
					if (Link.Index < 0 || Link.Index >= RadPC.AxisCount) return;
					// The home mode is compared as an int, so any mode above Hard requires
					// HomeDone before analog jogging.
					if (myHomeNecessary > (int)Driver.HomeModes.Hard && (RadPC.Status.Control & Driver.Controls.HomeDone) == 0) return;
					Link.Enabled = true;
					break;
				case DalleRa.Interface.Flag.Set: {
						// Arg gives the direction and Value is rounded to one decimal, e.g. Value
						// 0.46 with Arg -1 gives -0.5.
						float value = Math.Sign(Link.Arg) * (float)Math.Round(Link.Value, 1);
						// Only a changed value reaches SetAnalogJog, so a stick held still issues
						// no repeated Jog calls, and returning to 0 issues a Stop.
						if (value != myAnalogJogVelocity[Link.Index]) {
							myAnalogJogVelocity[Link.Index] = value;
							SetAnalogJog(Link.Index);
						}
					}
					break;
			}
		}

		/// <summary>
		/// Pedal factor for analog jog; unlike AnalogJog, Enabled does not check axis enable or
		/// index. Set keeps the factor at 0.1 or more after rounding and squares it when
		/// Exponential is set. For example, 0.5 becomes 0.25, and 0.04 rounds to 0.0, is raised to
		/// 0.1, then becomes 0.01.
		/// </summary>
		private void AnalogJogPedal(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag) {
			switch (Flag) {
				case DalleRa.Interface.Flag.Enabled:
					if ((RadPC.Status.Control & (Driver.Controls.Simulation | Driver.Controls.Online)) == 0) return;
					if ((RadPC.Status.Control & (Driver.Controls.Emergency | Driver.Controls.Hold | Driver.Controls.Homing | Driver.Controls.AxesAlarm)) != 0) return;
					if ((RadPC.Status.Control & Driver.Controls.Running) != 0 && (Link.Mask & RadPC.MainPath.AxesMask) != 0) return;
					if (myHomeNecessary > (int)Driver.HomeModes.Hard && (RadPC.Status.Control & Driver.Controls.HomeDone) == 0) return;
					Link.Enabled = true;
					break;
				case DalleRa.Interface.Flag.Set: {
						float value = Math.Max(0.1f, (float)Math.Round(Link.Value, 1));
						if (Exponential) value *= value;
						// Only the first axis is compared, but every axis on the link gets the
						// same factor. Only axes whose Jog bit is set are re-jogged at once.
						// Others pick up the factor on their next SetAnalogJog.
						if (Link.Axis.Length != 0 && value != myAnalogJogPedal[Link.Axis[0].Index]) {
							foreach (Interface.LAxis LAxis in Link.Axis) {
								myAnalogJogPedal[LAxis.Index] = value;
								if ((RadPC.Status.Jog & RadPC.Axes[LAxis.Index].Mask) != 0) SetAnalogJog(LAxis.Index);
							}
						}
					}
					break;
			}
		}

		/// <summary>
		/// Zero stick velocity stops the axis. Otherwise the velocity is multiplied by the pedal
		/// factor for each trigger bound to AnalogJogPedal that lists this axis, so two such
		/// triggers apply it twice. The jog target is Controller.Extream with the velocity's sign,
		/// and the speed is that fraction of myJogMaxVelocity. Example: stick -0.5 and pedal 0.4
		/// give -0.2, a jog toward -Extream at 0.2 × the maximum.
		/// </summary>
		private void SetAnalogJog(int Index) {
			float Velocity = myAnalogJogVelocity[Index];
			if (Velocity == 0f) {
				RadPC.Stop(Index);
				return;
			}
			// The delegate equality test matches when the trigger's command method is this
			// controller's AnalogJogPedal.
			if (myJoystickLeftTrigger != null && myJoystickLeftTrigger.Command.Method == new Interface.Method(AnalogJogPedal) && myJoystickLeftTrigger.Axis.Length != 0)
				foreach (Interface.LAxis LAxis in myJoystickLeftTrigger.Axis) {
					if (LAxis.Index == Index) {
						Velocity *= myAnalogJogPedal[Index];
						break;
					}
				}
			if (myJoystickRightTrigger != null && myJoystickRightTrigger.Command.Method == new Interface.Method(AnalogJogPedal) && myJoystickRightTrigger.Axis.Length != 0)
				foreach (Interface.LAxis LAxis in myJoystickRightTrigger.Axis) {
					if (LAxis.Index == Index) {
						Velocity *= myAnalogJogPedal[Index];
						break;
					}
				}
			RadPC.Jog(Index, Math.Sign(Velocity) * Controller.Extream, Math.Abs(Velocity) * myJogMaxVelocity[Index]);
		}
		#endregion

		#region  Out Port

		/// <summary>
		/// Get reports 1 only if all Port bits are on and no MPort bits are on. Coolant uses
		/// SetOutPort(None, pin) for on and (pin, None) for off, so the first argument clears pins
		/// and the second sets them. Here Set acts only for a nonzero value, but it still requests
		/// the Outports update.
		/// </summary>
		private void SetOutPort(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag) {
			switch (Flag) {
				case DalleRa.Interface.Flag.Enabled:
					if ((RadPC.Status.Control & Driver.Controls.Online) == 0) return;
					if ((RadPC.Status.Control & (Driver.Controls.Emergency | Driver.Controls.Hold)) != 0) return;
					Link.Enabled = true;
					break;
				case DalleRa.Interface.Flag.Get:
					Link.Value = ((RadPC.OutPort & Link.Port) == Link.Port && (RadPC.OutPort & Link.MPort) == IOPin.None) ? 1 : 0;
					break;
				case DalleRa.Interface.Flag.Set:
					if (Link.Value != 0) RadPC.SetOutPort(Link.MPort, Link.Port);
					RadTI.Update(DalleRa.Interface.Updates.Outports);
					break;
				case DalleRa.Interface.Flag.Down:
					RadPC.SetOutPort(Link.MPort, Link.Port);
					RadTI.Update(DalleRa.Interface.Updates.Outports);
					break;
				// Timer only calls RadPC.Run.
				case DalleRa.Interface.Flag.Timer:
					RadPC.Run();
					break;
			}
		}

		/// <summary>
		/// Same as SetOutPort, except that Set also switches off for a zero value. Down and Up make
		/// a momentary output: pressing sets Port and clears MPort, and releasing reverses that.
		/// </summary>
		private void OutPort(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag) {
			switch (Flag) {
				case DalleRa.Interface.Flag.Enabled:
					if ((RadPC.Status.Control & Driver.Controls.Online) == 0) return;
					if ((RadPC.Status.Control & (Driver.Controls.Emergency | Driver.Controls.Hold)) != 0) return;
					Link.Enabled = true;
					break;
				case DalleRa.Interface.Flag.Get:
					Link.Value = ((RadPC.OutPort & Link.Port) == Link.Port && (RadPC.OutPort & Link.MPort) == IOPin.None) ? 1 : 0;
					break;
				case DalleRa.Interface.Flag.Set:
					if (Link.Value != 0) RadPC.SetOutPort(Link.MPort, Link.Port);
					else RadPC.SetOutPort(Link.Port, Link.MPort);
					RadTI.Update(DalleRa.Interface.Updates.Outports);
					break;
				case DalleRa.Interface.Flag.Down:
					RadPC.SetOutPort(Link.MPort, Link.Port);
					RadTI.Update(DalleRa.Interface.Updates.Outports);
					break;
				case DalleRa.Interface.Flag.Up:
					RadPC.SetOutPort(Link.Port, Link.MPort);
					RadTI.Update(DalleRa.Interface.Updates.Outports);
					break;
				case DalleRa.Interface.Flag.Timer:
					RadPC.Run();
					break;
			}
		}

		/// <summary>
		/// The toggle state is kept in Link.Temp and flips on each press; 1 sets Port and clears
		/// MPort, 0 reverses it. Enabled blocks only on emergency or hold.
		/// </summary>
		private void ToggleOutPort(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag) {
			switch (Flag) {
				case DalleRa.Interface.Flag.Enabled:
					if ((RadPC.Status.Control & (Driver.Controls.Emergency | Driver.Controls.Hold)) != 0) return;
					Link.Enabled = true;
					break;
				case DalleRa.Interface.Flag.Down:
					Link.Temp ^= 1;
					if (Link.Temp == 0) RadPC.SetOutPort(Link.Port, Link.MPort);
					else RadPC.SetOutPort(Link.MPort, Link.Port);
					RadTI.Update(DalleRa.Interface.Updates.Outports);
					break;
			}
		}
		#endregion

		#region  Reference

		/// <summary>
		/// myG5459 is indexed by the G number (54–59) and then by main-path axis. Set on the active
		/// reference goes through SetReference, so the path moves at once. Set on any other
		/// reference changes only the table and the registry. Down captures every axis's current
		/// location into reference G.
		/// </summary>
		private void G5459(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag, int G) {
			double[] @double = myG5459[G];
			switch (Flag) {
				case DalleRa.Interface.Flag.Enabled:
					if ((RadPC.Status.Run | RadPC.Status.Jog) != 0) return;
					if (myHomeNecessary > (int)Driver.HomeModes.Soft && (RadPC.Status.Control & Driver.Controls.HomeDone) == 0) return;
					Link.Enabled = true;
					break;
				case DalleRa.Interface.Flag.Get:
					if (Link.PIndex < 0) return;
					Link.Value = @double[Link.PIndex];
					break;
				case DalleRa.Interface.Flag.Set:
					if (Link.PIndex < 0) return;
					if (RadTI.CurrentReference == G) {
						// The chained assignment stores the value in the table and passes it on to
						// SetReference, which writes the same slot again along with the path and
						// the registry.
						SetReference(Link.PIndex, @double[Link.PIndex] = Link.Value);
						RefreshReference();
					} else {
						Axis Axis = RadPC.MainPath.Axes[Link.PIndex];
						@double[Link.PIndex] = Link.Value;
						Registry.SetDbl(RadTI.RefsReg[G], Axis.Name, Link.Value);
						RadTI.Update(DalleRa.Interface.Updates.Data);
					}
					break;
				case DalleRa.Interface.Flag.Down:
					for (int I = 0; I < RadPC.MainPath.AxisCount; I++)
						Registry.SetDbl(RadTI.RefsReg[G], RadPC.MainPath.Axes[I].Name, @double[I] = RadPC.MainPath.Axes[I].Location);
					// The live path reference is rewritten only when G is the active reference.
					if (RadTI.CurrentReference == G) {
						for (int I = 0; I < RadPC.MainPath.AxisCount; I++) SetReference(I, RadPC.MainPath.Axes[I].Location);
						RadTI.ToolPathBox.Reference(false);
					}
					RadTI.Update(DalleRa.Interface.Updates.Reference);
					break;
			}
		}

		/// <summary>
		/// Thin wrappers that bind the G number for G5459; the same pattern applies to G55–G59
		/// below.
		/// </summary>
		private void G54(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag) {
			G5459(Link, Flag, 54);
		}

		private void G55(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag) {
			G5459(Link, Flag, 55);
		}

		private void G56(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag) {
			G5459(Link, Flag, 56);
		}

		private void G57(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag) {
			G5459(Link, Flag, 57);
		}

		private void G58(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag) {
			G5459(Link, Flag, 58);
		}

		private void G59(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag) {
			G5459(Link, Flag, 59);
		}

		/// <summary>
		/// Selects the active work reference. With a CheckBox parent, Get returns 1 when Arg is the
		/// current reference. Any other parent gets the reference number itself. A change is
		/// accepted only for numbers 1–99 and copies that row of myG5459 into MainPath.Reference
		/// for every axis. GetReference needs a row in the table for the chosen number.
		/// </summary>
		private void SelectReference(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag) {
			switch (Flag) {
				case DalleRa.Interface.Flag.Enabled:
					if ((RadPC.Status.Run | RadPC.Status.Jog) != 0) return;
					if (myHomeNecessary > (int)Driver.HomeModes.Soft && (RadPC.Status.Control & Driver.Controls.HomeDone) == 0) return;
					Link.Enabled = true;
					break;
				case DalleRa.Interface.Flag.Get:
					// This is an exact type comparison, so a class derived from CheckBox takes the
					// RadioButton path.
					if (Link.Parent != null && Link.Parent.GetType() == typeof(System.Windows.Forms.CheckBox)) Link.Value = Link.Arg == RadTI.CurrentReference ? 1 : 0;
					else Link.Value = RadTI.CurrentReference;
					break;
				case DalleRa.Interface.Flag.Set:
					if (Link.Parent != null && Link.Parent.GetType() == typeof(System.Windows.Forms.CheckBox)) {
						//CheckBox
						if (Link.Value != 0 && Link.Arg > 0 && Link.Arg < 100) {
							RadTI.CurrentReference = Link.Arg;
							for (int I = 0; I < RadPC.MainPath.AxisCount; I++) RadPC.MainPath.Reference[I] = GetReference(I);
							RefreshReference();
						}
					} else {
						//RadioButton
						int I = (int)Link.Value;
						if (I != RadTI.CurrentReference && I > 0 && I < 100) {
							RadTI.CurrentReference = I;
							for (int J = 0; J < RadPC.MainPath.AxisCount; J++) RadPC.MainPath.Reference[J] = GetReference(J);
							RefreshReference();
						}
					}
					// Set always requests the Outports update, even when the reference did not
					// change.
					RadTI.Update(DalleRa.Interface.Updates.Outports);
					break;
				case DalleRa.Interface.Flag.Down:
					int n = Link.Arg;
					if (n != RadTI.CurrentReference && n > 0 && n < 100) {
						RadTI.CurrentReference = n;
						for (int I = 0; I < RadPC.MainPath.AxisCount; I++) RadPC.MainPath.Reference[I] = GetReference(I);
						RefreshReference();
					}
					break;
				case DalleRa.Interface.Flag.Timer:
					// Timer passes a Down with Arg -1 to the myDisplace link's own command method.
					myDisplace.Arg = -1;
					myDisplace.Command.Method(myDisplace, DalleRa.Interface.Flag.Down);
					break;
			}
		}

		/// <summary>
		/// Reads the offset for a main-path axis from the currently active reference row.
		/// </summary>
		private double GetReference(int PathAxis) {
			return myG5459[RadTI.CurrentReference][PathAxis];
		}

		/// <summary>
		/// The path's live Reference, the table row of the current reference and the registry value
		/// under the axis name are all written with the same value.
		/// </summary>
		private void SetReference(int PathAxis, double Value) {
			Axis Axis = RadPC.MainPath.Axes[PathAxis];
			RadPC.MainPath.Reference[PathAxis] = myG5459[RadTI.CurrentReference][PathAxis] = Value;
			Registry.SetDbl(RadTI.RefsReg[RadTI.CurrentReference], Axis.Name, Value);
		}

		/// <summary>
		/// Writes into the given reference number's row and registry key instead of the current
		/// one; the live MainPath.Reference entry is written as well.
		/// </summary>
		private void SetReference(int PathAxis, double Value, int ReferenceNumber) {
			Axis Axis = RadPC.MainPath.Axes[PathAxis];
			RadPC.MainPath.Reference[PathAxis] = myG5459[ReferenceNumber][PathAxis] = Value;
			Registry.SetDbl(RadTI.RefsReg[ReferenceNumber], Axis.Name, Value);
		}

		private void RefreshReference() {
			RadTI.ToolPathBox.Reference(false);
			RadTI.Update(DalleRa.Interface.Updates.Reference);
		}
		
		/// <summary>
		/// Enabled here is the strictest reference guard: no run, jog, running program, emergency,
		/// hold, homing or alarm, and it needs simulation or online. Down sets references to
		/// current locations in one of three ways. With neither Axis nor Args, it sets every axis.
		/// With an Axis list, it sets the listed axes that have a path index of 0 or more.
		/// Otherwise it sets the single Link.PIndex axis.
		/// </summary>
		private void Reference(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag) {
			switch (Flag) {
				case DalleRa.Interface.Flag.Enabled:
					if ((RadPC.Status.Run | RadPC.Status.Jog) != 0) return;
					if ((RadPC.Status.Control & (Driver.Controls.Emergency | Driver.Controls.Hold | Driver.Controls.Homing | Driver.Controls.AxesAlarm | Driver.Controls.Running)) != 0) return;
					if ((RadPC.Status.Control & (Driver.Controls.Simulation | Driver.Controls.Online)) == 0) return;
					if (myHomeNecessary > (int)Driver.HomeModes.Soft && (RadPC.Status.Control & Driver.Controls.HomeDone) == 0) return;
					Link.Enabled = true;
					break;
				case DalleRa.Interface.Flag.Get:
					if (Link.PIndex < 0) return;
					Link.Value = GetReference(Link.PIndex);
					break;
				case DalleRa.Interface.Flag.Set:
					if (Link.PIndex < 0) return;
					SetReference(Link.PIndex, Link.Value);
					RefreshReference();
					break;
				case DalleRa.Interface.Flag.Down:
					string axes = "";
					if (Link.Axis == null && Link.Args == null) {
						// SetReferences
						for (int I = 0; I < RadPC.MainPath.AxisCount; I++) {
							Axis Axis = RadPC.MainPath.Axes[I];
							SetReference(I, Axis.Location);
							// Each name gets a leading comma. Substring(1) below drops the first
							// comma, so ",X,Y" is shown as "X,Y".
							axes += "," + Axis.Name;
						}
					} else if (Link.Axis != null) {
						// Axes
						for (int index = 0; index < Link.Axis.Length; index++) {
							Interface.LAxis LAxis = Link.Axis[index];
							if (LAxis.PIndex >= 0) {
								double location = RadPC.MainPath.Axes[LAxis.PIndex].Location;
								SetReference(LAxis.PIndex, location);
								axes += "," + RadPC.MainPath.Axes[LAxis.PIndex].Name;
							}
						}
					} else {
						if (Link.PIndex < 0) return;
						Axis Axis = RadPC.MainPath.Axes[Link.PIndex];
						SetReference(Link.PIndex, Axis.Location);
						axes = Axis.Name;
					}
					if (axes.Length > 0) RadTI.ProgressBar.SetText(_SetReference + " " + axes.Substring(1));
					RefreshReference();
					break;
			}
		}

		/// <summary>
		/// Down sets every main-path axis reference to that axis's location and shows one message;
		/// Enabled blocks only on motion, emergency or hold.
		/// </summary>
		private void ReferenceAll(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag) {
			switch (Flag) {
				case DalleRa.Interface.Flag.Enabled:
					if ((RadPC.Status.Run | RadPC.Status.Jog) != 0) return;
					if ((RadPC.Status.Control & (Driver.Controls.Emergency | Driver.Controls.Hold)) != 0) return;
					Link.Enabled = true;
					break;
				case DalleRa.Interface.Flag.Down:
					for (int I = 0; I < RadPC.MainPath.AxisCount; I++) SetReference(I, RadPC.MainPath.Axes[I].Location);
					RadTI.ProgressBar.SetText(_SetReferenceAll);
					break;
			}
		}

		/// <summary>
		/// myDisplaceReference holds a per-axis step for nudging the reference. When
		/// myRealtimeReferenceDisplace is set, the run and jog guards are skipped, so a nudge can
		/// happen during motion. Down adds the step, signed by Arg, to the live reference. Example:
		/// step 0.5, reference 10 and Arg -1 give 9.5. Arg 0 gives sign 0 and rewrites the same
		/// value.
		/// </summary>
		private void DisplaceReference(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag) {
			switch (Flag) {
				case DalleRa.Interface.Flag.Enabled:
					if (!myRealtimeReferenceDisplace) {
						if ((RadPC.Status.Run | RadPC.Status.Jog) != 0) return;
						if ((RadPC.Status.Control & Driver.Controls.Running) != 0) return;
					}
					if ((RadPC.Status.Control & (Driver.Controls.Emergency | Driver.Controls.Hold | Driver.Controls.Homing | Driver.Controls.AxesAlarm)) != 0) return;
					if ((RadPC.Status.Control & (Driver.Controls.Simulation | Driver.Controls.Online)) == 0) return;
					if (myHomeNecessary > (int)Driver.HomeModes.Soft && (RadPC.Status.Control & Driver.Controls.HomeDone) == 0) return;
					Link.Enabled = true;
					break;
				case DalleRa.Interface.Flag.Get:
					if (Link.PIndex < 0) return;
					Link.Value = myDisplaceReference[Link.PIndex];
					break;
				case DalleRa.Interface.Flag.Set:
					if (Link.PIndex < 0) return;
					myDisplaceReference[Link.PIndex] = Link.Value;
					// Set marks the command as changed after storing the new step. The Save case
					// later writes the steps to the registry under "ReferenceDisplace".
					Link.Command.Changed = true;
					RadTI.Update(DalleRa.Interface.Updates.Data);
					break;
				case DalleRa.Interface.Flag.Down:
					if (Link.PIndex < 0) return;
					SetReference(Link.PIndex, Math.Sign(Link.Arg) * myDisplaceReference[Link.PIndex] + RadPC.MainPath.Reference[Link.PIndex]);
					// UpdateReference(false) runs after SetReference has stored the new value.
					RadPC.MainPath.UpdateReference(false);
					RadTI.ProgressBar.SetText(_DisplaceReference + " " + RadPC.MainPath.Axes[Link.PIndex].Name);
					RefreshReference();
					break;
				case DalleRa.Interface.Flag.Initialize:
					for (int I = 0; I < RadPC.MainPath.AxisCount; I++) myDisplaceReference[I] = Registry.GetDbl(RadTI.ParametersPathAxis[I], "ReferenceDisplace", 0);
					myRealtimeReferenceDisplace = Registry.GetBool(RadTI.Parameters, "RealTimeReferenceDisplace", false);
					break;
				case DalleRa.Interface.Flag.Save:
					for (int I = 0; I < RadPC.MainPath.AxisCount; I++) Registry.SetDbl(RadTI.ParametersPathAxis[I], "ReferenceDisplace", myDisplaceReference[I]);
					break;
			}
		}

		/// <summary>
		/// Enabled also accepts Remote mode, alongside simulation and online.
		/// </summary>
		private void ReplaceLocation(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag) {
			switch (Flag) {
				case DalleRa.Interface.Flag.Enabled:
					if ((RadPC.Status.Run | RadPC.Status.Jog) != 0) return;
					if ((RadPC.Status.Control & (Driver.Controls.Emergency | Driver.Controls.Hold | Driver.Controls.Homing | Driver.Controls.AxesAlarm | Driver.Controls.Running)) != 0) return;
					if ((RadPC.Status.Control & (Driver.Controls.Simulation | Driver.Controls.Online | Driver.Controls.Remote)) == 0) return;
					if (myHomeNecessary > (int)Driver.HomeModes.Soft && (RadPC.Status.Control & Driver.Controls.HomeDone) == 0) return;
					Link.Enabled = true;
					break;
				case DalleRa.Interface.Flag.Down:
					double[] workLocation = RadPC.MainPath.Location;
					// Subtracting (Location - work) from Location leaves the work value. For
					// example, 12 - (12 - 2) = 2. So each axis location becomes the main path's
					// work location read once before the loop.
					for (int I = 0; I < RadPC.MainPath.AxisCount; I++) RadPC.MainPath.Axes[I].Location -= RadPC.MainPath.Axes[I].Location - workLocation[I];
					RadTI.ProgressBar.SetText(_ReplaceLocation);
					RadTI.Update(DalleRa.Interface.Updates.Data);
					break;
			}
		}
		#endregion

		#region  In Port Simulator
		/// <summary>
		/// Drives simulated inputs. Port bits are set and MPort bits cleared for "on", and the
		/// reverse for "off". Because &amp; binds before |, each update is (sim &amp; ~cleared) |
		/// set. Get reports 1 if any Port bit is set, unlike the all-bits test in OutPort. Down and
		/// Up act as a momentary press.
		/// </summary>
		private void InPortSimulator(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag) {
			switch (Flag) {
				case DalleRa.Interface.Flag.Enabled:
					Link.Enabled = true;
					break;
				case DalleRa.Interface.Flag.Get:
					Link.Value = (RadPC.InPortSimulator & Link.Port) == IOPin.None ? 0 : 1;
					break;
				case DalleRa.Interface.Flag.Set:
					if (Link.Value == 0) RadPC.InPortSimulator = RadPC.InPortSimulator & ~Link.Port | Link.MPort;
					else RadPC.InPortSimulator = RadPC.InPortSimulator & ~Link.MPort | Link.Port;
					RadTI.Update(DalleRa.Interface.Updates.Outports);
					break;
				case DalleRa.Interface.Flag.Down:
					RadPC.InPortSimulator = RadPC.InPortSimulator & ~Link.MPort | Link.Port;
					RadTI.Update(DalleRa.Interface.Updates.Outports);
					break;
				case DalleRa.Interface.Flag.Up:
					RadPC.InPortSimulator = RadPC.InPortSimulator & ~Link.Port | Link.MPort;
					RadTI.Update(DalleRa.Interface.Updates.Outports);
					break;
			}
		}

		/// <summary>
		/// Down asks RadPC to simulate a capture event; the command is always enabled.
		/// </summary>
		private void CaptureSimulator(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag) {
			switch (Flag) {
				case DalleRa.Interface.Flag.Enabled:
					Link.Enabled = true;
					break;
				case DalleRa.Interface.Flag.Down:
					RadPC.CaptureSimulator();
					break;
			}
		}
		#endregion

		#region  Feed
		/// <summary>
		/// Feed override as RadPC.VelocityFactor. It is disabled while analog feed-forward or feed
		/// selection is active. Get sets the control's range only before the Link is initialised.
		/// Initialize reads percentages, so the defaults 150 and 10 become MaxFeed 1.5 and FeedStep
		/// 0.1.
		/// </summary>
		private void Feed(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag) {
			switch (Flag) {
				case DalleRa.Interface.Flag.Enabled:
					if (myAnalogFeedForward || mySelectFeedActive) return;
					Link.Enabled = true;
					break;
				case DalleRa.Interface.Flag.Get:
					if (!Link.Init) {
						Link.Min = 0;
						Link.Max = MaxFeed;
						Link.Step = FeedStep;
					}
					Link.Value = RadPC.VelocityFactor;
					break;
				case DalleRa.Interface.Flag.Set:
					RadPC.VelocityFactor = (float)Link.Value;
					RadTI.Update(DalleRa.Interface.Updates.Data);
					break;
				case DalleRa.Interface.Flag.Down:
					// The value is kept between the Min of 0 shown on the control and MaxFeed.
					RadPC.VelocityFactor = Math.Max(0f, Math.Min(MaxFeed, RadPC.VelocityFactor + Link.Arg * FeedStep));
					RadTI.Update(DalleRa.Interface.Updates.Data);
					break;
				case DalleRa.Interface.Flag.Initialize:
					MaxFeed = 0.01f * Registry.GetInt(RadTI.Parameters, "MaxFeed", 150);
					FeedStep = 0.01f * Registry.GetInt(RadTI.Parameters, "FeedStep", 10);
					break;
			}
		}

		/// <summary>
		/// Step mode and continuous mode keep separate feeds, myJogFeedS and myJogFeedV. Both are
		/// clamped to [JogFeedStep, MaxJogFeed], so a feed never drops below one step. Example:
		/// step 0.1, feed 0.1 and Arg -1 stay at 0.1. Analog jog feed disables this command only in
		/// continuous mode.
		/// </summary>
		private void JogFeed(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag) {
			switch (Flag) {
				case DalleRa.Interface.Flag.Enabled:
					if (myAnalogJogFeed && myJogMode == JogModes.Continuous) return;
					Link.Enabled = true;
					break;
				case DalleRa.Interface.Flag.Get:
					if (!Link.Init) {
						Link.Min = JogFeedStep;
						Link.Max = MaxJogFeed;
						Link.Step = JogFeedStep;
					}
					Link.Value = myJogMode == JogModes.Step ? myJogFeedS : myJogFeedV;
					break;
				case DalleRa.Interface.Flag.Set:
					if (myJogMode == JogModes.Step) myJogFeedS = Math.Max(Math.Min(Link.Value, MaxJogFeed), JogFeedStep);
					else myJogFeedV = Math.Max(Math.Min((float)Link.Value, MaxJogFeed), JogFeedStep);
					RadTI.Update(DalleRa.Interface.Updates.Data);
					break;
				case DalleRa.Interface.Flag.Down:
					if ((myJogMode == JogModes.Step)) myJogFeedS = Math.Max(Math.Min(myJogFeedS + Link.Arg * JogFeedStep, MaxJogFeed), JogFeedStep);
					else myJogFeedV = Math.Max(Math.Min(myJogFeedV + Link.Arg * JogFeedStep, MaxJogFeed), JogFeedStep);
					RadTI.Update(DalleRa.Interface.Updates.Data);
					break;
				case DalleRa.Interface.Flag.Initialize:
					// The registry values are percentages, so the defaults give MaxJogFeed 1.5 and
					// JogFeedStep 0.1.
					MaxJogFeed = 0.01f * Registry.GetInt(RadTI.Parameters, "MaxJogFeed", 150);
					JogFeedStep = 0.01f * Registry.GetInt(RadTI.Parameters, "JogFeedStep", 10);
					break;
			}
		}
		#endregion

		#region  SurfaceDetector
		/// <summary>
		/// Only Set records the probe input pin and whether it is normally closed; SurfaceDetector
		/// stays disabled while the pin is None.
		/// </summary>
		private void SurfaceDetectorPin(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag) {
			if (Flag == DalleRa.Interface.Flag.Set) {
				mySurfaceDetectorPin = Link.Port;
				mySurfaceDetectorPinNC = Link.NC;
			}
		}

		/// <summary>
		/// Probes a surface on the axis at Link.Index, which indexes RadPC.Axes, while Link.PIndex
		/// indexes the main path. The probe direction comes from the sign of Arg, which picks the
		/// negative or positive limit that blocks it. Down starts a capture move over
		/// mySurfaceDetectorDisplace (default -200) at mySurfaceDetectorVelocity (default 10). Up
		/// stops the axis if nothing was captured yet.
		/// </summary>
		private void SurfaceDetector(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag) {
			switch (Flag) {
				case DalleRa.Interface.Flag.Enabled:

					if (Link.Index < 0) return;
					Axis Axis = RadPC.Axes[Link.Index];

					if ((RadPC.Status.Control & (Driver.Controls.Simulation | Driver.Controls.Online)) == 0) return;
					if ((RadPC.Status.Control & (Driver.Controls.Emergency | Driver.Controls.Hold | Driver.Controls.Homing | Driver.Controls.AxesAlarm | Driver.Controls.Running)) != 0) return;
					if ((RadPC.Status.Enabled & Axis.Mask) != Axis.Mask) return;
					if ((RadPC.Status.Run & Axis.Mask) != 0) return;
					if (((Link.Arg < 0 ? RadPC.Status.LimitN : RadPC.Status.LimitP) & Axis.Mask) != 0) return;
					if (myHomeNecessary > (int)Driver.HomeModes.Soft && (RadPC.Status.Control & Driver.Controls.HomeDone) == 0) return;
					if (mySurfaceDetectorPin == IOPin.None) return;
					Link.Enabled = true;
					break;
				case DalleRa.Interface.Flag.Down:
					RadTI.Capture(Link.Index, mySurfaceDetectorDisplace, mySurfaceDetectorVelocity, -1, Link, mySurfaceDetectorPinNC, mySurfaceDetectorPin);
					break;
				case DalleRa.Interface.Flag.Up:
					if (RadTI.Captured) return;
					RadPC.Stop(Link.Index);
					break;
				// After a capture, the reference is set to the location minus the detector
				// thickness, e.g. 5.0 - 2 = 3.0. The axis then jogs mySurfaceDetectorBack (default
				// 10) at traverse velocity.
				case DalleRa.Interface.Flag.Timer:
					if (!RadTI.Captured) return;
					RadPC.ClearTimer();
					double Location = RadPC.MainPath.Axes[Link.PIndex].Location - mySurfaceDetectorThickness;
					SetReference(Link.PIndex, Location);
					RadPC.Jog(Link.Index, mySurfaceDetectorBack, RadTI.myTraverseVelocity);
					RefreshReference();
					break;
				case DalleRa.Interface.Flag.Initialize:
					mySurfaceDetectorVelocity = Registry.GetFloat(RadTI.Parameters, "SurfaceDetectorVelocity", 10);
					mySurfaceDetectorBack = Registry.GetDbl(RadTI.Parameters, "SurfaceDetectorBack", 10);
					mySurfaceDetectorDisplace = Registry.GetDbl(RadTI.Parameters, "SurfaceDetectorDisplace", -200);
					mySurfaceDetectorThickness = Registry.GetDbl(RadTI.Parameters, "SurfaceDetectorThickness", 2);
					break;
			}
		}
		#endregion

		#region  Coolant
		/// <summary>
		/// Each Set ORs its port into the mask, so several pin links add up to one coolant mask;
		/// nothing here clears it.
		/// </summary>
		private void CoolantPin(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag) {
			if (Flag == DalleRa.Interface.Flag.Set) myCoolantPin |= Link.Port;
		}

		/// <summary>
		/// Coolant drives every pin in myCoolantPin together. Set switches the pins and shows the
		/// matching message. Down with Arg 1 switches on, Arg 2 toggles by XOR on OutPort, and any
		/// other Arg switches off. Down then reads the pins back, so the message shows on if any
		/// coolant pin is set.
		/// </summary>
		private void Coolant(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag) {
			switch (Flag) {
				case DalleRa.Interface.Flag.Enabled:
					if ((RadPC.Status.Control & (Driver.Controls.Simulation | Driver.Controls.Online)) == 0) return;
					if ((RadPC.Status.Control & (Driver.Controls.Emergency | Driver.Controls.Hold)) != 0) return;
					if (myCoolantPin == IOPin.None) return;
					Link.Enabled = true;
					break;
				case DalleRa.Interface.Flag.Get:
					Link.Value = (RadPC.OutPort & myCoolantPin) == IOPin.None ? 0 : 1;
					break;
				case DalleRa.Interface.Flag.Set:
					if (Link.Value != 0) {
						RadPC.SetOutPort(IOPin.None, myCoolantPin);
						RadTI.ProgressBar.SetText(_CoolantOn);
					} else {
						RadPC.SetOutPort(myCoolantPin, IOPin.None);
						RadTI.ProgressBar.SetText(_CoolantOff);
					}
					break;
				case DalleRa.Interface.Flag.Down:
					switch (Link.Arg) {
						case 1:
							RadPC.SetOutPort(IOPin.None, myCoolantPin);
							break;
						case 2:
							RadPC.OutPort ^= myCoolantPin;
							break;
						default:
							RadPC.SetOutPort(myCoolantPin, IOPin.None);
							break;
					}

					RadTI.Update(DalleRa.Interface.Updates.Outports);
					if ((RadPC.OutPort & myCoolantPin) != 0) RadTI.ProgressBar.SetText(_CoolantOn);
					else RadTI.ProgressBar.SetText(_CoolantOff);
					break;
				case DalleRa.Interface.Flag.Timer:
					RadPC.Run();
					break;
			}
		}
		#endregion

	}
}
