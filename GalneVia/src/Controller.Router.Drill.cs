/*
 * Implements the Flag-dispatched handlers behind extra operator controls: pin setters, on/off
 * switches, numeric editors, an RTCP toggle, a two-tool change sequence and DXF converter
 * settings. Each handler receives a Link and a Flag and acts only on the flags it tests: Enabled
 * decides availability, Get fills the displayed value, Set and Down/Up apply input, Timer polls,
 * and Initialize/Save move values to and from the registry. Pin-setting handlers must run before
 * their switches, because the switches read and write only the output bits those setters store in
 * fields. A tool change builds a path in D_TP, runs it with D_T_Put and D_T_Get interrupts, and
 * D_CheckSensors then moves myD_Permission through a waiting and confirmation cycle that
 * D_Permission completes. CheckCurrentTool is the one place that turns the holder sensor into the
 * current tool number and the matching axis shift.
 */
namespace GalneVia {
	using System;
	using System.Security;
	using System.Security.Cryptography;

	using Microsoft.Win32;

	using MelneNex;
	using JalreRio;
	using DalleRa;

	public partial class Controller {
		// *** Extra Pin Functions ***
		// SpindleCoverPin(Link, Flag) -- Control pin setting
		// SpindleCoverSensorPin(Link, Flag) -- Sensor pin setting
		// SpindleCover(Link, Flag) -- Switch
		// ***************************
		private void SpindleCoverSensorPin(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag) {
			// Sensor pins are assigned rather than OR-ed, so a later Set replaces the earlier
			// port; the NC flag is stored alongside it.
			if (Flag == DalleRa.Interface.Flag.Set) {
				mySpindleCoverSensorPin=Link.Port;
				mySpindleCoverSensorNC=Link.NC;
			}
		}
		/// <summary>
		/// Control pins accumulate with OR, so several configured ports all end up in one mask and
		/// are switched together.
		/// </summary>
		private void SpindleCoverPin(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag) {
			if (Flag == DalleRa.Interface.Flag.Set)
				mySpindleCoverPin|=Link.Port;
		}
		/// <summary>
		/// Switch for the spindle cover output bits in mySpindleCoverPin; Get reports 1 when any of
		/// those bits is set in RadPC.OutPort.
		/// </summary>
		private void SpindleCover(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag) {
			if (Flag == DalleRa.Interface.Flag.Enabled) {
				// The switch is only offered while the controller is online or simulating.
				if ((RadPC.Status.Control & (JalreRio.Driver.Controls.Online | JalreRio.Driver.Controls.Simulation))==0) return;
				// An emergency or hold state disables the switch even when online.
				if ((RadPC.Status.Control & (JalreRio.Driver.Controls.Emergency | JalreRio.Driver.Controls.Hold))!=0) return;
				Link.Enabled=true;
			} else if (Flag == DalleRa.Interface.Flag.Get)
				Link.Value=((RadPC.OutPort & mySpindleCoverPin)==0)? 0.0: 1.0;
			else if (Flag == DalleRa.Interface.Flag.Set) {
					// Any non-zero value takes the same SetOutPort(0, pin) call that Down uses for
					// Arg 1, after which the bit reads back as set.
					if ((double)Link.Value!=0.0) {
						RadPC.SetOutPort(0, mySpindleCoverPin);
						RadTI.ProgressBar.SetText(_SpindleCoverDown);
					} else {
						RadPC.SetOutPort(mySpindleCoverPin, 0);
						RadTI.ProgressBar.SetText(_SpindleCoverUp);
					}
			} else if (Flag == DalleRa.Interface.Flag.Down) {
					// Arg selects the button mode: 1 switches on, 2 XORs the bits on RadPC.OutPort
					// directly as a toggle, and any other value switches off.
					if (Link.Arg==1) RadPC.SetOutPort(0, mySpindleCoverPin);
					else if (Link.Arg==2) RadPC.OutPort^=mySpindleCoverPin;
					else RadPC.SetOutPort(mySpindleCoverPin, 0);
					// The outport display is refreshed before the text is chosen, and the text is
					// picked from the bit that results, so after a toggle it matches the new
					// state.
					RadTI.Update(DalleRa.Interface.Updates.Outports);
					if ((RadPC.OutPort & mySpindleCoverPin)!=0) RadTI.ProgressBar.SetText(_SpindleCoverDown);
					else RadTI.ProgressBar.SetText(_SpindleCoverUp);
			} else if (Flag == DalleRa.Interface.Flag.Up) {
					// On release every mode except toggle switches the bits off, so Arg 1 gives a
					// hold-to-run button; Arg 2 leaves the toggled state alone.
					if (Link.Arg!=2) {
						RadPC.SetOutPort(mySpindleCoverPin, 0);
						RadTI.ProgressBar.SetText(_SpindleCoverUp);
					}
			} else if (Flag == DalleRa.Interface.Flag.Timer)
					RadPC.Run();
		}
		// **********************


		// *** Extra Pin Functions ***
		// SpindleCoolerPin(Link, Flag) -- Control pin setting
		// SpindleCooler(Link, Flag) -- Switch
		// ***************************
		private void SpindleCoolerPin(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag) {
			// OR-ed into the mask like the cover pin, so more than one configured port switches
			// together.
			if (Flag == DalleRa.Interface.Flag.Set)
				mySpindleCoolerPin|=Link.Port;
		}
		/// <summary>
		/// Follows the same Enabled/Get/Set/Down/Up/Timer pattern as SpindleCover, but on the
		/// mySpindleCoolerPin mask.
		/// </summary>
		private void SpindleCooler(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag) {
			if (Flag == DalleRa.Interface.Flag.Enabled) {
				if ((RadPC.Status.Control & (JalreRio.Driver.Controls.Online | JalreRio.Driver.Controls.Simulation))==0) return;
				if ((RadPC.Status.Control & (JalreRio.Driver.Controls.Emergency | JalreRio.Driver.Controls.Hold))!=0) return;
				Link.Enabled=true;
			} else if (Flag == DalleRa.Interface.Flag.Get)
				Link.Value=((RadPC.OutPort & mySpindleCoolerPin)==0)? 0.0: 1.0;
			else if (Flag == DalleRa.Interface.Flag.Set) {
					// A non-zero value switches the bits on with SetOutPort(0, pin), and zero
					// switches them off.
					if ((double)Link.Value!=0.0) {
						RadPC.SetOutPort(0, mySpindleCoolerPin);
						RadTI.ProgressBar.SetText(_SpindleCoverDown);
					} else {
						RadPC.SetOutPort(mySpindleCoolerPin, 0);
						RadTI.ProgressBar.SetText(_SpindleCoverUp);
					}
			} else if (Flag == DalleRa.Interface.Flag.Down) {
					// Arg 1 switches on, Arg 2 toggles the bits on OutPort, and anything else
					// switches off.
					if (Link.Arg==1) RadPC.SetOutPort(0, mySpindleCoolerPin);
					else if (Link.Arg==2) RadPC.OutPort^=mySpindleCoolerPin;
					else RadPC.SetOutPort(mySpindleCoolerPin, 0);
					RadTI.Update(DalleRa.Interface.Updates.Outports);
					// The text follows the bit state read back after the outport update.
					if ((RadPC.OutPort & mySpindleCoolerPin)!=0) RadTI.ProgressBar.SetText(_SpindleCoverDown);
					else RadTI.ProgressBar.SetText(_SpindleCoverUp);
			} else if (Flag == DalleRa.Interface.Flag.Up) {
					// On release only the non-toggle modes switch off.
					if (Link.Arg!=2) {
						RadPC.SetOutPort(mySpindleCoolerPin, 0);
						RadTI.ProgressBar.SetText(_SpindleCoverUp);
					}
			} else if (Flag == DalleRa.Interface.Flag.Timer)
					RadPC.Run();
		}
		// **********************


		// *** Extra MDI ***
		// Floor(Link, Flag) -- Switch
		// SafeZ(Link, Flag) -- Editor
		// *****************
		private void Floor(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag) {
			// Floor editor that sets a lower Z limit; it is disabled while running, jogging,
			// homing, alarmed, in emergency or hold, offline, or when homing is required and not
			// done.
			if (Flag == DalleRa.Interface.Flag.Enabled) {
				if (RadPC.Status.Run!=0 || RadPC.Status.Jog!=0) return;
				if ((RadPC.Status.Control & (JalreRio.Driver.Controls.Homing | JalreRio.Driver.Controls.Running | JalreRio.Driver.Controls.AxesAlarm | JalreRio.Driver.Controls.Emergency | JalreRio.Driver.Controls.Hold))!=0) return;
				if ((RadPC.Status.Control & (JalreRio.Driver.Controls.Online | JalreRio.Driver.Controls.Simulation))==0) return;
				if (myHomeNecessary>0 && (RadPC.Status.Control & JalreRio.Driver.Controls.HomeDone)==0) return;
				Link.Enabled=true;
			} else if (Flag == DalleRa.Interface.Flag.Get)
				Link.Text=(Double.IsNaN(myFloor))? "":  myFloor.ToString("0.##", DalleRa.Registry.Culture);
			else if (Flag == DalleRa.Interface.Flag.Set) {
					// The Z axis is looked up by name; without one the input is ignored and
					// myFloor is left unchanged.
					int Axis=DalleRa.Interface.GetPAxisIndex("Z");
					if (Axis<0) return;
					// Empty or null text clears the floor by storing NaN.
					myFloor=(Link.Text==null || Link.Text.Length==0)? Double.NaN: MelneNex.Function.GetDbl(Link.Text);
					// NaN maps to Double.MinValue, so the Math.Max below yields ZMinCourse; for
					// example, with ZMinCourse -100 a floor of -20 gives MinCourse -20 and a
					// cleared floor gives -100.
					double F=(Double.IsNaN(myFloor))? Double.MinValue: myFloor;
					Link.Command.Changed=true;
					RadPC.MainPath.Axes[Axis].MinCourse=Math.Max(ZMinCourse, F);
					// The table limit is refreshed because the axis MinCourse it depends on has
					// just changed.
					RadTI.ToolPathBox.SetTableLimit();
			} else if (Flag == DalleRa.Interface.Flag.Down) {
					// Down captures the floor from the current Z location, or clears it when Arg
					// is 0.
					int Axis=DalleRa.Interface.GetPAxisIndex("Z");
					if (Axis<0) return;
					myFloor=(Link.Arg==0)? Double.NaN: RadPC.MainPath.Axes[Axis].Location;
					double F=(Double.IsNaN(myFloor))? Double.MinValue: myFloor;
					Link.Command.Changed=true;
					RadPC.MainPath.Axes[Axis].MinCourse=Math.Max(ZMinCourse, F);
					RadTI.ToolPathBox.SetTableLimit();
			} else if (Flag == DalleRa.Interface.Flag.Initialize)
					myFloor=MelneNex.Function.GetDbl(R_Reg, "Floor", Double.NaN, true);
			else if (Flag == DalleRa.Interface.Flag.Save)
					R_Reg.SetValue("Floor", (Double.IsNaN(myFloor))? "": myFloor.ToString("0.00", DalleRa.Registry.Culture));
		}
		/// <summary>
		/// SafeZ editor is always enabled and keeps its value in mySafeZ.
		/// </summary>
		private void SafeZ(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag) {
			if (Flag == DalleRa.Interface.Flag.Enabled)
				Link.Enabled=true;
			else if (Flag == DalleRa.Interface.Flag.Get)
				Link.Value=mySafeZ;
			else if (Flag == DalleRa.Interface.Flag.Set) {
				// Negative input is clamped to 0 both in the field and in the displayed Link, so
				// -5 is stored and shown as 0.
				mySafeZ=Link.Value=Math.Max(Link.Value, 0.0);
				RadTI.Update(DalleRa.Interface.Updates.Data);
			}
		}
		// **************


		// *** Extra Pin Functions ***
		// R_CornerJackPin(Link, Flag) -- Control pin setting
		// R_CornerJackSensorPin(Link, Flag) -- Sensor pin setting
		// R_CornerJack(Link, Flag) -- Switch
		// R_LubricationPumpPin(Link, Flag) -- Control pin setting
		// ***************************
		private void R_CornerJackPin(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag) {
			// Corner jack control pins accumulate in a mask; the sensor pin is set separately
			// below.
			if (Flag == DalleRa.Interface.Flag.Set)
				myR_CornerJackPin|=Link.Port;
		}
		private void R_CornerJackSensorPin(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag) {
			if (Flag == DalleRa.Interface.Flag.Set) {
				myR_CornerJackSensorPin=Link.Port;
				myR_CornerJackSensorNC=Link.NC;
			}
		}
		/// <summary>
		/// Corner jack switch; it needs the online state specifically (simulation alone is not
		/// enough) and is blocked during homing, running, emergency or jogging.
		/// </summary>
		private void R_CornerJack(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag) {
			if (Flag == DalleRa.Interface.Flag.Enabled) {
				if ((RadPC.Status.Control & JalreRio.Driver.Controls.Online)==0) return;
				if ((RadPC.Status.Control & (JalreRio.Driver.Controls.Homing | JalreRio.Driver.Controls.Running | JalreRio.Driver.Controls.Emergency))!=0) return;
				if (RadPC.Status.Jog>0) return;
				Link.Enabled=true;
			} else if (Flag == DalleRa.Interface.Flag.Get) {
					// When a sensor pin is configured, its input gives the state, and the jack
					// reads 0 when the input equals the NC flag; without a sensor the output bits
					// are reported instead.
					if (myR_CornerJackSensorPin!=0)
						Link.Value=(RadPC.GetInPort(myR_CornerJackSensorPin)==myR_CornerJackSensorNC)? 0.0: 1.0;
					else
						Link.Value=(RadPC.OutPort & myR_CornerJackPin)==0? 0.0: 1.0;
			} else if (Flag == DalleRa.Interface.Flag.Set) {
					// Set switches the output only and does not refresh indicators, unlike Down
					// and Up.
					if ((double)Link.Value!=0.0)						
						RadPC.SetOutPort(0, myR_CornerJackPin);
					else
						RadPC.SetOutPort(myR_CornerJackPin, 0);
			} else if (Flag == DalleRa.Interface.Flag.Down) {
					// Arg 1 switches on, Arg 2 toggles by reading the current output bits first,
					// and any other value switches off.
					if (Link.Arg==1) RadPC.SetOutPort(0, myR_CornerJackPin);
					else if (Link.Arg==2) {
							if ((RadPC.OutPort & myR_CornerJackPin)!=0)
								RadPC.SetOutPort(myR_CornerJackPin, 0);
							else
								RadPC.SetOutPort(0, myR_CornerJackPin);
					}else RadPC.SetOutPort(myR_CornerJackPin, 0);
					// Indicators are refreshed because Get may report from the sensor input.
					RadTI.Update(DalleRa.Interface.Updates.Indicators);
			} else if (Flag == DalleRa.Interface.Flag.Up && Link.Arg==1) {
					// Only Arg 1 buttons release on Up, clearing the command's TempInt and
					// switching the jack off.
					Link.Command.TempInt=0;
					RadPC.SetOutPort(myR_CornerJackPin, 0);
					RadTI.Update(DalleRa.Interface.Updates.Indicators);
			}
		}
		/// <summary>
		/// Lubrication pump pins accumulate into myR_LubricatePumpPin, which no other handler here
		/// uses.
		/// </summary>
		private void R_LubricationPumpPin(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag) {
			if (Flag == DalleRa.Interface.Flag.Set)
				myR_LubricatePumpPin|=Link.Port;
		}
		// **********************


		// *** Extra MDI ***
		// RTCP_Enabled(Link, Flag) -- Switch
		// RTCP_ToolLength(Link, Flag) -- Editor
		// *****************
		private void RTCP_Enabled(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag) {
			// RTCP toggle is available only when an RTCP type is configured, nothing is running,
			// and either simulation is active or RegisterLevel is exactly 3.
			if (Flag == DalleRa.Interface.Flag.Enabled) {
				if (RadTI.RTCP_Type == DalleRa.Interface.RTCPTypes.None) return;
				if ((RadPC.Status.Control & JalreRio.Driver.Controls.Running)!=0) return;
				if (!Simulation && RadPC.RegisterLevel!=3) return;
				Link.Enabled=true;
			} else if (Flag == DalleRa.Interface.Flag.Get)
				Link.Value=RadTI.RTCP_Enabled? 1.0: 0.0;
			else if (Flag == DalleRa.Interface.Flag.Set) {
					// The new state is saved to RTCP_Reg immediately and the open file is
					// reloaded, so its tool path is rebuilt under the new setting.
					RadTI.RTCP_Enabled=(double)Link.Value!=0.0;
					if (RadTI.RTCP_Enabled) RadTI.ProgressBar.SetText("RTCP-Enabled");
					else RadTI.ProgressBar.SetText("RTCP-Disabled");
					DalleRa.Registry.SetBool(RTCP_Reg, "Enabled", RadTI.RTCP_Enabled);
					RTCP_Update();
					RadTI.Update(DalleRa.Interface.Updates.File);
			}
		}
		/// <summary>
		/// RTCP tool length editor, available only while RTCP is enabled, using the same
		/// register-level and running checks as the toggle.
		/// </summary>
		private void RTCP_ToolLength(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag) {
			if (Flag == DalleRa.Interface.Flag.Enabled) {
				if (RadTI.RTCP_Type == DalleRa.Interface.RTCPTypes.None) return;
				if (!RadTI.RTCP_Enabled) return;
				if (!Simulation && RadPC.RegisterLevel!=3) return;
				if ((RadPC.Status.Control & JalreRio.Driver.Controls.Running)!=0) return;
				Link.Enabled=true;
			} else if (Flag == DalleRa.Interface.Flag.Get)
				Link.Value=RadTI.RTCP_ToolLength;
			else if (Flag == DalleRa.Interface.Flag.Set) {
					// Negative lengths clamp to 0, and the file is reloaded only when the clamped
					// value differs from the current one.
					Link.Value=Math.Max(Link.Value, 0.0);
					if (Link.Value!=RadTI.RTCP_ToolLength) {
						RadTI.ProgressBar.SetText("RTCP-ToolLength changed");
						RadTI.RTCP_ToolLength=Link.Value;
						RTCP_Update();
					}
					// Changed is set even when the value did not change.
					Link.Command.Changed=true;
					RadTI.Update(DalleRa.Interface.Updates.Data);
			} else if (Flag == DalleRa.Interface.Flag.Save)
					DalleRa.Registry.SetDbl(RTCP_Reg, "ToolLength", RadTI.RTCP_ToolLength);
		}
		/// <summary>
		/// Reloads the current file through OpenFile when a file name exists; an empty name does
		/// nothing.
		/// </summary>
		private void RTCP_Update() {
			if (RadTI.FileName.Length>0) {
					// FocusOnToolPath is turned off for the reload and then restored, so reopening
					// leaves the view focus as it was.
					bool D=RadTI.ToolPathBox.FocusOnToolPath;
					RadTI.ToolPathBox.FocusOnToolPath=false;
					OpenFile(RadTI.FileName, true, false);
					RadTI.ToolPathBox.FocusOnToolPath=D;
			}
		}
		// **********************


		#region D Specific
		// *** Extra Pin Functions ***
		// D_SensorPin(Link, Flag) -- Sensor pin setting
		// D_ChangeTool(Link, Flag) -- Editor
		// ***************************
		private void D_SensorPin(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag) {
			// Sensor bits are OR-ed, so the mask can hold several inputs; CheckCurrentTool treats
			// all bits set as tool 1 and all clear as tool 2.
			if (Flag == DalleRa.Interface.Flag.Set)
				myD_SensorPin|=Link.Port;
		}
		/// <summary>
		/// Tool change control; it requires online, homed, no emergency, hold or alarm, no run, jog
		/// or limit bits, no tool error, a configured sensor and no change in progress
		/// (myD_Permission 0).
		/// </summary>
		private void D_ChangeTool(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag) {
			if (Flag == DalleRa.Interface.Flag.Enabled) {
				if ((RadPC.Status.Control & JalreRio.Driver.Controls.Online)==0) return;
				if ((RadPC.Status.Control & (JalreRio.Driver.Controls.Emergency | JalreRio.Driver.Controls.Hold | JalreRio.Driver.Controls.AxesAlarm))!=0) return;
				if ((RadPC.Status.Control & JalreRio.Driver.Controls.HomeDone)==0) return;				
				if ((RadPC.Status.Run | RadPC.Status.Jog | RadPC.Status.LimitN | RadPC.Status.LimitP)!=0) return;
				if (myD_ToolError) return;
				if (myD_SensorPin==0) return;
				if (myD_Permission!=0) return;
				Link.Enabled=true;
			} else if (Flag == DalleRa.Interface.Flag.Get)
				Link.Value=(Link.Arg==0)? myD_CurrectTool: (myD_CurrectTool==Link.Arg)? 1.0: 0.0;
			else if (Flag == DalleRa.Interface.Flag.Set) {
					// With Arg 0 the typed value picks the tool, otherwise Arg does; anything
					// outside 1..2 restores the displayed current tool and does nothing else.
					int T=(Link.Arg==0)? (int)Link.Value: Link.Arg;
					if (T<1 || T>2) {
						Link.Value=myD_CurrectTool;
						return;
					}
					if (myD_CurrectTool!=T) D_ChangeTool(T);
					RadTI.Update(DalleRa.Interface.Updates.Data);
			} else if (Flag == DalleRa.Interface.Flag.Down) {
					// Down buttons carry the tool number in Arg and ignore values outside 1..2.
					if (Link.Arg<1 || Link.Arg>2) return;
					if (myD_CurrectTool!=Link.Arg) D_ChangeTool(Link.Arg);
					RadTI.Update(DalleRa.Interface.Updates.Data);
			}
		}
		/// <summary>
		/// Builds and starts the D_TP path that moves the current tool to its holder and swaps it;
		/// myD_Permission 1 marks the change as running, which blocks the control and
		/// D_RunExtraCondition.
		/// </summary>
		private void D_ChangeTool(int T) {
			if (T==myD_CurrectTool) return;
			myD_Permission=1;
			myD_NewTool=T;
			RadTI.ProgressBar.SetText("Changing Tools");
			// The start point is copied into myD_Ref and into a separate array for D_TP.Reference;
			// the Timer handler later rebuilds Reference from myD_Ref plus or minus the offsets.
			myD_Ref=new double[] {D_TP.Axes[0].Location, D_TP.Axes[1].Location, D_TP.Axes[2].Location};
			D_TP.Reference=new double[] {myD_Ref[0], myD_Ref[1], myD_Ref[2]};
			// The sensor is read again so the current tool number, and with it the target below,
			// is up to date.
			CheckCurrentTool();
			double[] Temp=new double[3];
			// The target for tool 1 is the stored location; for tool 2 it is that location plus
			// myD_Offset, with Z taken from myD_Location[3].
			Temp[0]=(myD_CurrectTool==1)? myD_Location[0]: myD_Location[0]+myD_Offset[0];
			Temp[1]=(myD_CurrectTool==1)? myD_Location[1]: myD_Location[1]+myD_Offset[1];
			Temp[2]=(myD_CurrectTool==1)? myD_Location[2]: myD_Location[3]+myD_Offset[2];
			double[] Vector=new double[3];
			D_TP.Clear();
			D_TP.Begin();
			// A rapid Z lift to MaxCourse and an XY move are added only if X or Y is more than one
			// axis step away; for example, a reference Z of 10 and a MaxCourse of 50 give a lift
			// vector of 40.
			if (Math.Abs(Temp[0]-myD_Ref[0])>D_TP.Axes[0].Step || Math.Abs(Temp[1]-myD_Ref[1])>D_TP.Axes[1].Step) {
				Vector[2]=D_TP.Axes[2].MaxCourse-myD_Ref[2];
				D_TP.AddLine(Vector, true, "");
				Vector[0]=Temp[0]-myD_Ref[0];
				Vector[1]=Temp[1]-myD_Ref[1];
				D_TP.AddLine(Vector, true, "");
			}
			// Vector is measured from myD_Ref and reused, so X and Y keep their previous values; Z
			// first stops myD_SmoothTouch above the target and then reaches it on a line added
			// with false.
			Vector[2]=Temp[2]-myD_Ref[2]+myD_SmoothTouch;
			D_TP.AddLine(Vector, true, "");
			Vector[2]=Temp[2]-myD_Ref[2];
			D_TP.AddLine(Vector, false, "");
			// The put interrupt fires once the tool is down at the holder.
			D_TP.AddInterrupt(D_T_Put, "");
			// The next Z height is the other stored level, with the Z axis ShiftValue subtracted,
			// followed by the get interrupt.
			Temp[2]=((myD_CurrectTool==1)? myD_Location[3]: myD_Location[2])-D_TP.Axes[2].ShiftValue;
			Vector[2]=Temp[2]-myD_Ref[2];
			D_TP.AddLine(Vector, true, "");
			D_TP.AddInterrupt(D_T_Get, "");
			D_TP.End();
			RadPC.Run(D_TP, JalreRio.Driver.PathDirections.Forward);
		}
		/// <summary>
		/// Timer-driven check of the holder sensor during a change; Arg 1 is the put step, and any
		/// other Arg is the final get step.
		/// </summary>
		public void D_CheckSensors(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag) {
			if (Flag == DalleRa.Interface.Flag.Enabled)
				Link.Enabled=true;
			else if (Flag == DalleRa.Interface.Flag.Down) {
					// The first text is immediately replaced by the second, so only the sensor
					// check message remains visible.
					RadTI.ProgressBar.SetText((Link.Arg==1)? "Put tool "+myD_CurrectTool: "Gut tool "+myD_CurrectTool);
					RadTI.ProgressBar.SetText("Check tool holder sensors");
			} else if (Flag == DalleRa.Interface.Flag.Timer) {
					JalreRio.Driver.IOPin Temp=RadPC.InPort;
					// In the put step, tool 2 waits for all sensor bits set and tool 1 for all
					// clear; the first match moves myD_Permission to 2 or 3, which enables the
					// D_Permission confirmation.
					if (Link.Arg==1) {
						if (myD_CurrectTool==2) {
							if ((Temp & myD_SensorPin)==myD_SensorPin)
								if (myD_Permission>1) {
									// Value 5 means the operator confirmed; the path continues
									// after the tool is re-read and the reference is shifted by
									// the offset.
									if (myD_Permission==5) {
										myD_Permission=1;
										CheckCurrentTool();
										// Tool 2 subtracts the offset from the reference and tool
										// 1 adds it, matching the opposite shift that
										// CheckCurrentTool applies to the axes.
										D_TP.Reference=new double[] {myD_Ref[0]-myD_Offset[0], myD_Ref[1]-myD_Offset[1], myD_Ref[2]-myD_Offset[2]};
										RadTI.Update(DalleRa.Interface.Updates.Status);
										RadPC.Run(); //Continue;
									}
								} else {
									myD_Permission=2;
									RadTI.Update(DalleRa.Interface.Updates.Status);
								}
						} else if ((Temp & myD_SensorPin)==0)
							if (myD_Permission>1) {
								if (myD_Permission==5) {
									myD_Permission=1;
									CheckCurrentTool();
									D_TP.Reference=new double[] {myD_Ref[0]+myD_Offset[0], myD_Ref[1]+myD_Offset[1], myD_Ref[2]+myD_Offset[2]};
									RadTI.Update(DalleRa.Interface.Updates.Status);
									RadPC.Run(); //Continue;
								}
							} else {
								myD_Permission=3;
								RadTI.Update(DalleRa.Interface.Updates.Status);
							}
					} else if (myD_CurrectTool==2) {
							// In the final step, the sensor state wanted is the opposite of the
							// put step; once confirmed, the timer is cleared and myD_Permission
							// returns to 0, ending the change.
							if ((Temp & myD_SensorPin)==0)
								if (myD_Permission>1) {
									if (myD_Permission==5) {
										RadPC.ClearTimer();
										myD_Permission=0;
										CheckCurrentTool();
										RadTI.ProgressBar.SetText("Tool changed");
										RadTI.Update(DalleRa.Interface.Updates.Status);
									}
								} else {
									myD_Permission=2;
									RadTI.Update(DalleRa.Interface.Updates.Status);
								}
					} else
							if ((Temp & myD_SensorPin)==myD_SensorPin)
								if (myD_Permission>1) {
									if (myD_Permission==5) {
										RadPC.ClearTimer();
										myD_Permission=0;
										CheckCurrentTool();
										RadTI.ProgressBar.SetText("Tool changed");
										RadTI.Update(DalleRa.Interface.Updates.Status);
									}
								} else {
									myD_Permission=3;
									RadTI.Update(DalleRa.Interface.Updates.Status);
								}
			}
		}
		/// <summary>
		/// Confirmation control; it is enabled only while a tool is known and myD_Permission is 2
		/// or more, that is, while the sensor step is waiting.
		/// </summary>
		public void D_Permission(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag) {
			if (Flag == DalleRa.Interface.Flag.Enabled) {
				if (myD_CurrectTool==0) return;
				if (myD_Permission<2) return;
				Link.Enabled=true;
			} else if (Flag == DalleRa.Interface.Flag.Get)
				Link.Value=(myD_Permission<2)? 0: 1;
			else if (Flag == DalleRa.Interface.Flag.Set) {
					// Only setting the value to 0 confirms, by storing 5 for the next Timer tick;
					// non-zero input changes nothing.
					if ((double)Link.Value==0.0)						
						myD_Permission=5;
			}
		}
		/// <summary>
		/// Refreshes the tool first, then allows a run only with no tool error and no change in
		/// progress.
		/// </summary>
		private bool D_RunExtraCondition() {
			CheckCurrentTool();
			return !myD_ToolError & myD_Permission==0;
		}
		private void D_RadPC_HomeDone() {
			CheckCurrentTool();
		}
		/// <summary>
		/// All sensor bits clear means tool 2, and the axes are shifted by myD_Offset; otherwise it
		/// means tool 1 with the shift removed, and a partly set mask flags a tool error.
		/// </summary>
		private void CheckCurrentTool() {
			JalreRio.Driver.IOPin Temp=RadPC.InPort;
			if ((Temp & myD_SensorPin)==0) {
				myD_CurrectTool=2;
				myD_ToolError=false;
				RadPC.Axes[0].ShiftLocation(myD_Offset[0], false);
				RadPC.Axes[1].ShiftLocation(myD_Offset[1], false);
				RadPC.Axes[2].ShiftLocation(myD_Offset[2], false);
			} else {
				myD_CurrectTool=1;
				myD_ToolError=(Temp & myD_SensorPin)!=myD_SensorPin;
				RadPC.Axes[0].ShiftBack();
				RadPC.Axes[1].ShiftBack();
				RadPC.Axes[2].ShiftBack();
			}
			// Table limits are recomputed because the axis shift moves the usable range.
			RadTI.ToolPathBox.SetTableLimit();
		}
		#endregion	//D Specific


		#region Glass engraving
		/// <summary>
		/// Sets the tool height of the myTools entry indexed by the current tool number; it is
		/// available only when not running and the active path is the main path.
		/// </summary>
		public void GlassEngraving(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag) {
			if (Flag == DalleRa.Interface.Flag.Enabled) {
				if ((RadPC.Status.Control & JalreRio.Driver.Controls.Running)!=0) return;
				if (RadPC.ActivePath!=RadPC.MainPath) return;
				Link.Enabled=true; return;
			} else if (Flag == DalleRa.Interface.Flag.Set)
				myTools[myD_CurrectTool].ToolHeight=Link.Value;
		}
		#endregion	//Glass engraving


		#region DXF Specific
		/// <summary>
		/// DXF Z-up height editor, locked while running, jogging or a run is active.
		/// </summary>
		private void D_ZUp(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag) {
			if (Flag == DalleRa.Interface.Flag.Enabled) {
				if ((RadPC.Status.Control & JalreRio.Driver.Controls.Running)!=0) return;
				if ((RadPC.Status.Run | RadPC.Status.Jog)!=0) return;
				Link.Enabled=true; return;
			} else if (Flag == DalleRa.Interface.Flag.Get)
				Link.Value=DXFConverter.ZUp;
			else if (Flag == DalleRa.Interface.Flag.Set) {
					// Input is clamped to at least 0 and rounded to two decimals, so -1.2 becomes
					// 0 and 1.236 becomes 1.24.
					Link.Value=Math.Round(Math.Max(0, Link.Value), 2);
					DXFConverter.ZUp=(float)Link.Value;
					Link.Command.Changed=true;
			} else if (Flag == DalleRa.Interface.Flag.Save) {
					// Saved as a double under the ZUp key in the DXF registry area.
					DalleRa.Registry.SetDbl(DalleRa.Interface.DXFReg, "ZUp", (double)DXFConverter.ZUp);
			}
		}
		/// <summary>
		/// DXF Z-down height editor, with the same lock and clamp as ZUp.
		/// </summary>
		private void D_ZDown(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag) {
			if (Flag == DalleRa.Interface.Flag.Enabled) {
				if ((RadPC.Status.Control & JalreRio.Driver.Controls.Running)!=0) return;
				if ((RadPC.Status.Run | RadPC.Status.Jog)!=0) return;
				Link.Enabled=true; return;
			} else if (Flag == DalleRa.Interface.Flag.Get)
				Link.Value=DXFConverter.ZDown;
			else if (Flag == DalleRa.Interface.Flag.Set) {
					// Clamped to 0 or more and rounded to two decimals before being stored as
					// float.
					Link.Value=Math.Round(Math.Max(0, Link.Value), 2);
					DXFConverter.ZDown=(float)Link.Value;
					Link.Command.Changed=true;
			} else if (Flag == DalleRa.Interface.Flag.Save) {
					DalleRa.Registry.SetDbl(DalleRa.Interface.DXFReg, "ZDown", (double)DXFConverter.ZDown);
			}
		}
		/// <summary>
		/// Edits DXFConverter.Step; its registry key is ZStep.
		/// </summary>
		private void D_ZStep(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag) {
			if (Flag == DalleRa.Interface.Flag.Enabled) {
				if ((RadPC.Status.Control & JalreRio.Driver.Controls.Running)!=0) return;
				if ((RadPC.Status.Run | RadPC.Status.Jog)!=0) return;
				Link.Enabled=true; return;
			} else if (Flag == DalleRa.Interface.Flag.Get)
				Link.Value=DXFConverter.Step;
			else if (Flag == DalleRa.Interface.Flag.Set) {
					// Same clamp and rounding as the other DXF values.
					Link.Value=Math.Round(Math.Max(0, Link.Value), 2);
					DXFConverter.Step=(float)Link.Value;
					Link.Command.Changed=true;
			} else if (Flag == DalleRa.Interface.Flag.Save) {
					DalleRa.Registry.SetDbl(DalleRa.Interface.DXFReg, "ZStep", (double)DXFConverter.Step);
			}
		}
		/// <summary>
		/// Edits DXFConverter.D_RPM, saved under the RPM key.
		/// </summary>
		private void D_RPM(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag) {
			if (Flag == DalleRa.Interface.Flag.Enabled) {
				if ((RadPC.Status.Control & JalreRio.Driver.Controls.Running)!=0) return;
				if ((RadPC.Status.Run | RadPC.Status.Jog)!=0) return;
				Link.Enabled=true; return;
			} else if (Flag == DalleRa.Interface.Flag.Get)
				Link.Value=DXFConverter.D_RPM;
			else if (Flag == DalleRa.Interface.Flag.Set) {
					// The RPM is rounded to two decimals like the height values.
					Link.Value=Math.Round(Math.Max(0, Link.Value), 2);
					DXFConverter.D_RPM=(float)Link.Value;
					Link.Command.Changed=true;
			} else if (Flag == DalleRa.Interface.Flag.Save) {
					DalleRa.Registry.SetDbl(DalleRa.Interface.DXFReg, "RPM", (double)DXFConverter.D_RPM);
			}
		}
		/// <summary>
		/// Reamer switch that keeps DXFConverter.D_Reamer and the two reamer output pins in step.
		/// </summary>
		private void D_Reamer(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag) {
			if (Flag == DalleRa.Interface.Flag.Enabled) {
				if ((RadPC.Status.Control & JalreRio.Driver.Controls.Running)!=0) return;
				if ((RadPC.Status.Run | RadPC.Status.Jog)!=0) return;
				Link.Enabled=true; return;
			} else if (Flag == DalleRa.Interface.Flag.Get)
				Link.Value=(DXFConverter.D_Reamer)?1:0;
			else if (Flag == DalleRa.Interface.Flag.Set) {
					// The on call passes both spindle direction pins in the same argument as
					// ReamerPin1, so they change together with it; the off call swaps the two
					// reamer pins.
					if ((double)Link.Value==0.0) {
						DXFConverter.D_Reamer=false;
						RadPC.SetOutPort(myD_ReamerPin0, myD_ReamerPin1);
					} else {
						DXFConverter.D_Reamer=true;
						RadPC.SetOutPort(myD_ReamerPin1|mySpindleCWPin|mySpindleCCWPin, myD_ReamerPin0);
					}
					RadTI.Update(DalleRa.Interface.Updates.Indicators);
			} else if (Flag == DalleRa.Interface.Flag.Down) {
					// Arg 0 switches off, Arg 2 toggles based on the D_Reamer flag, and any other
					// value switches on.
					if (Link.Arg==0) {
						DXFConverter.D_Reamer=false;
						RadPC.SetOutPort(myD_ReamerPin0, myD_ReamerPin1);
					} else if (Link.Arg==2) {
							if (DXFConverter.D_Reamer) {
								DXFConverter.D_Reamer=false;
								RadPC.SetOutPort(myD_ReamerPin0, myD_ReamerPin1);
							} else {
								DXFConverter.D_Reamer=true;
								RadPC.SetOutPort(myD_ReamerPin1|mySpindleCWPin|mySpindleCCWPin, myD_ReamerPin0);
							}
					} else {
						DXFConverter.D_Reamer=true;
						RadPC.SetOutPort(myD_ReamerPin1|mySpindleCWPin|mySpindleCCWPin, myD_ReamerPin0);
					}
					RadTI.Update(DalleRa.Interface.Updates.Indicators);
			} else if (Flag == DalleRa.Interface.Flag.Up && Link.Arg!=2) {
					DXFConverter.D_Reamer=false;
					RadPC.SetOutPort(myD_ReamerPin0, myD_ReamerPin1);
					RadTI.Update(DalleRa.Interface.Updates.Indicators);
			}
		}
		#endregion	//DXF Specific
	}
}
