/*
 * Drives the LPC power, cut and coolant outputs and a set of M- commands that build G-code
 * programs for axis 1, whose moves are written as C words. Every handler is a callback that takes
 * a Link and a Flag. Enabled decides whether the link is available, Get and Set exchange its
 * value, Down and Up react to presses, and Initialize and Save move values to and from the
 * registry. Tooth count, round count, tooth offsets and grinding count all feed
 * M_MakeToothToolPath, which writes a program into memory and loads it with RadGC.Open; M_SycloDXF
 * builds its program the same way from a DXF contour. Module, tooth count and tooth step combine
 * in M_SetJogStep into the jog step of axis 1.
 */
using MidaRo;

using MelneNex;
using JalreRio;
using RadSecurity;
using DalleRa;
using System;
using System.IO;
using System.Windows.Forms;

namespace GalneVia {
	public partial class Controller {
		/// <summary>
		/// Enabled only when the controller is Online or in Simulation and an analog pin is
		/// configured. The value is a fraction from 0 to 1, while the registry holds it as a
		/// percent.
		/// </summary>
		private void LPC_PowerFeed(Interface.Link Link, Interface.Flag Flag) {
			switch (Flag) {
				case Interface.Flag.Enabled:
					if ((RadPC.Status.Control & (Driver.Controls.Online | Driver.Controls.Simulation)) == 0) return;
					if (myLPC_PowerFeedPin == Driver.Analog.None) return;
					Link.Enabled = true;
					break;
				case Interface.Flag.Get:
					// Range and step are set on a Get made before the link is marked Init.
					if (!Link.Init) {
						Link.Min = 0;
						Link.Step = myLPC_PowerFeedStep;
						Link.Max = 1;
					}
					Link.Value = myLPC_PowerFeed;
					break;
				case Interface.Flag.Set:
					Link.Command.Changed = true;
					// Clamped to 0..1 before LPC_SetPower sends it out, so 1.3 becomes 1 and -0.2
					// becomes 0.
					myLPC_PowerFeed = Math.Max(Math.Min(Link.Value, 1), 0);
					LPC_SetPower();
					RadTI.Update(Interface.Updates.Data);
					break;
				case Interface.Flag.Down:
					Link.Command.Changed = true;
					// Same as Set, except the value comes from the button argument.
					myLPC_PowerFeed = Math.Max(Math.Min((double)Link.Arg, 1), 0);
					LPC_SetPower();
					RadTI.Update(Interface.Updates.Data);
					break;
				case Interface.Flag.Initialize:
					// Stored as a percent: the default 10 gives a step of 0.1, and a stored 50
					// gives a feed of 0.5. Save writes back only PowerFeed.
					myLPC_PowerFeedStep = Registry.GetDbl(LPC_Reg, "PowerFeedStep", 10) * 0.01;
					myLPC_PowerFeed = Registry.GetDbl(LPC_Reg, "PowerFeed", 0) * 0.01;
					break;
				case Interface.Flag.Save:
					Registry.SetDbl(LPC_Reg, "PowerFeed", myLPC_PowerFeed * 100);
					break;
				default:
					break;
			}
		}
		/// <summary>
		/// Drives the power outputs from myLPC_Power and myLPC_PowerFeed. In this file the first
		/// SetOutPort argument names pins switched off and the second names pins switched on. With
		/// power on, the analog pin gets the fraction, and where binary pins exist the fraction is
		/// also written as a binary number across them. With power off, the analog pin goes to 0
		/// and all binary pins and the power pin are cleared.
		/// </summary>
		private void LPC_SetPower() {
			if (myLPC_Power) {
				RadPC.SetAnalog(myLPC_PowerFeedPin, myLPC_PowerFeed);
				if (myLPC_BinaryPinCount > 0) {
					// Convert.ToUInt32 rounds to the nearest integer. Example: feed 0.5 and factor
					// 1 give 50, binary 110010, so pins 1, 4 and 5 of myLPC_BinaryOutPortPin are
					// added to the power pin.
					uint IONum = Convert.ToUInt32(100 * myLPC_PowerFeed * myLPC_BinaryFactor);
					Driver.IOPin IOB = myLPC_PowerPin;
					for (int i = 0; i < myLPC_BinaryPinCount; i++) {
						Driver.IOPin IOPin = myLPC_BinaryOutPortPin[i];
						// A pin left as None is skipped, so its bit has no effect.
						if (IOPin != Driver.IOPin.None) {
							if ((IONum & (1 << i)) != 0) {
								IOB |= IOPin;
							}
						}
					}
					// Every binary pin is named in the first argument, so bits that are now zero
					// get cleared while IOB switches on the rest.
					RadPC.SetOutPort(myLPC_BinaryAllPin, IOB);
				} else RadPC.SetOutPort(Driver.IOPin.None, myLPC_PowerPin);
			} else {
				RadPC.SetAnalog(myLPC_PowerFeedPin, 0);
				RadPC.SetOutPort(myLPC_BinaryAllPin | myLPC_PowerPin, Driver.IOPin.None);
			}
		}
		/// <summary>
		/// Each Set ORs its port into myLPC_CutPin, so several links build one combined mask;
		/// nothing here clears it.
		/// </summary>
		private void LPC_CutPin(Interface.Link Link, Interface.Flag Flag) {
			if (Flag == Interface.Flag.Set) {
				myLPC_CutPin |= Link.Port;
			}
		}
		/// <summary>
		/// The cut output follows myLPC_Cut and is enabled only when Online or in Simulation with
		/// power on. Set uses the value and Down uses the argument, while Up switches the output
		/// off, so a press works as a hold-to-cut button.
		/// </summary>
		private void LPC_Cut(Interface.Link Link, Interface.Flag Flag) {
			switch (Flag) {
				case Interface.Flag.Enabled:
					if ((RadPC.Status.Control & (Driver.Controls.Online | Driver.Controls.Simulation)) == 0) return;
					if (!myLPC_Power) return;
					Link.Enabled = true;
					break;
				case Interface.Flag.Get:
					Link.Value = myLPC_Cut ? 1 : 0;
					break;
				case Interface.Flag.Set:
					myLPC_Cut = Link.Value != 0;
					if (myLPC_Cut) {
						RadPC.SetOutPort(Driver.IOPin.None, myLPC_CutPin);
					} else {
						RadPC.SetOutPort(myLPC_CutPin, Driver.IOPin.None);
					}
					RadTI.Update(Interface.Updates.Data);
					break;
				case Interface.Flag.Down:
					myLPC_Cut = Link.Arg != 0;
					if (myLPC_Cut) {
						RadPC.SetOutPort(Driver.IOPin.None, myLPC_CutPin);
					} else {
						RadPC.SetOutPort(myLPC_CutPin, Driver.IOPin.None);
					}
					RadTI.Update(Interface.Updates.Data);
					break;
				case Interface.Flag.Up:
					myLPC_Cut = false;
					if (myLPC_Cut) {
						RadPC.SetOutPort(Driver.IOPin.None, myLPC_CutPin);
					} else {
						RadPC.SetOutPort(myLPC_CutPin, Driver.IOPin.None);
					}
					RadTI.Update(Interface.Updates.Data);
					break;
				default:
					break;
			}
		}
		/// <summary>
		/// Collects the coolant mask the same way LPC_CutPin collects the cut mask.
		/// </summary>
		private void LPC_CoolantPin(Interface.Link Link, Interface.Flag Flag) {
			if (Flag == Interface.Flag.Set) {
				myLPC_CoolantPin |= Link.Port;
			}
		}
		/// <summary>
		/// Disabled during Hold or Emergency, and also when the controller is neither Online nor in
		/// Simulation.
		/// </summary>
		private void LPC_Coolant(Interface.Link Link, Interface.Flag Flag) {
			switch (Flag) {
				case Interface.Flag.Enabled:
					if ((RadPC.Status.Control & (Driver.Controls.Online | Driver.Controls.Simulation)) == 0) return;
					if ((RadPC.Status.Control & (Driver.Controls.Hold | Driver.Controls.Emergency)) != 0) return;
					Link.Enabled = true;
					break;
				case Interface.Flag.Get:
					Link.Value = myLPC_Coolant ? 1 : 0;
					break;
				case Interface.Flag.Set:
					myLPC_Coolant = Link.Value != 0;
					if (myLPC_Coolant) {
						RadPC.SetOutPort(Driver.IOPin.None, myLPC_CoolantPin);
					} else {
						RadPC.SetOutPort(myLPC_CoolantPin, Driver.IOPin.None);
					}
					RadTI.Update(Interface.Updates.Data);
					break;
				case Interface.Flag.Down:
					// Argument 2 toggles the state; any other nonzero argument switches coolant on
					// and 0 switches it off.
					myLPC_Coolant = Link.Arg == 2 ? !myLPC_Coolant : Link.Arg != 0;
					if (myLPC_Coolant) {
						RadPC.SetOutPort(Driver.IOPin.None, myLPC_CoolantPin);
					} else {
						RadPC.SetOutPort(myLPC_CoolantPin, Driver.IOPin.None);
					}
					RadTI.Update(Interface.Updates.Data);
					break;
				case Interface.Flag.Up:
					// With argument 2 the toggled state stays latched on release. Any other
					// argument turns coolant off on release, giving a momentary button.
					if (Link.Arg != 2) {
						myLPC_Coolant = false;
						RadPC.SetOutPort(myLPC_CoolantPin, Driver.IOPin.None);
						RadTI.Update(Interface.Updates.Data);
					}
					break;
				default:
					break;
			}
		}

		#region Misc
		/// <summary>
		/// Registers the M- commands with RadTI under their names. M_Reg is created here and read
		/// by the Initialize branches below, so those rely on InitMisc having run first.
		/// </summary>
		private void InitMisc() {
			RadTI.AddCommand("M-SycloDXF", M_SycloDXF, Interface.CommandType.Button);
			RadTI.AddCommand("M-DLength", M_DLength, Interface.CommandType.Parameter);
			RadTI.AddCommand("M-DNo", M_DNo, Interface.CommandType.Parameter);
			RadTI.AddCommand("M-ToothCount", M_ToothCount, Interface.CommandType.Parameter);
			RadTI.AddCommand("M-RoundCount", M_RoundCount, Interface.CommandType.Parameter);
			RadTI.AddCommand("M-ToothJog", M_ToothJog, Interface.CommandType.Button);
			RadTI.AddCommand("M-GrindingCount", M_GrindingCount, Interface.CommandType.Parameter);
			RadTI.AddCommand("M-ToothOffset", M_ToothOffset, Interface.CommandType.Parameter);
			RadTI.AddCommand("M-Module", M_Module, Interface.CommandType.Parameter);
			RadTI.AddCommand("M-ToothStep", M_ToothStep, Interface.CommandType.Parameter);
			RadTI.AddCommand("M-Velocity", M_Velocity, Interface.CommandType.Parameter);
			RadTI.AddCommand("M-Initialize", M_Initialize, Interface.CommandType.Initialize);
			RadTI.After1SOnline += Misc_After1SOnline;
			AutoOption += AutoOptionMisc;
			M_Reg = MainForm.Machine.CreateSubKey("Misc");
		}
		/// <summary>
		/// Once online, builds the tooth program from the loaded settings and refreshes displayed
		/// data on every controller status change. Skipped when the tooth count is not positive.
		/// </summary>
		private void Misc_After1SOnline() {
			if (myM_ToothCount > 0) {
				M_MakeToothToolPath();
				RadPC.StatusChanged += Misc_StatusChanged;
			}
		}
		/// <summary>
		/// When auto mode stops, both the interrupt value and the interrupt are reset to 0.
		/// </summary>
		private void AutoOptionMisc(bool Run) {
			if (!Run) {
				myInterruptValue = 0;
				SetInterrupt(0);
			}
		}
		private void Misc_StatusChanged(Driver.Statuses Status) {
			RadTI.Update(Interface.Updates.Data);
		}
		private void M_Initialize(Interface.Link Link, Interface.Flag Flag) {
			switch (Flag) {
				case Interface.Flag.Down:
					break;
				default:
					break;
			}
		}
		private void Misc_T100ms() {
		}
		/// <summary>
		/// Lists every flag a handler can receive; only Enabled acts here, keeping the link
		/// available.
		/// </summary>
		private void MiscSample(Interface.Link Link, Interface.Flag Flag) {
			switch (Flag) {
			case Interface.Flag.Enabled:
				Link.Enabled = true;
				break;
			case Interface.Flag.Get:
			case Interface.Flag.Set:
			case Interface.Flag.Down:
			case Interface.Flag.Up:
			case Interface.Flag.Timer:
			case Interface.Flag.Initialize:
			case Interface.Flag.Save:
				break;
			default:
				break;
			}
		}
		/// <summary>
		/// Builds a multi-pass X/C program from the first contour of a DXF file and is disabled
		/// while the machine runs. Initialize restores the last file and the roll diameter; Save
		/// stores the last file.
		/// </summary>
		private void M_SycloDXF(Interface.Link Link, Interface.Flag Flag) {
			switch (Flag) {
				case Interface.Flag.Enabled:
					if ((RadPC.Status.Control & Driver.Controls.Running) != 0) return;
					Link.Enabled = true;
					break;
				case Interface.Flag.Get:
					break;
				case Interface.Flag.Set:
					break;
				case Interface.Flag.Down:
					// Platform stays disabled while the dialog is open and the file is processed;
					// each return below re-enables it, as does the end of this case.
					Platform.Enabled = false;
					myOpenFileDialog.Filter = "DXF File|*.dxf";
					string FileName = myOpenFileDialog.FileName;
					// Reopens the dialog in the folder of the last file, with its name
					// preselected.
					if (FileName.Length > 0) {
						myOpenFileDialog.InitialDirectory = Path.GetDirectoryName(FileName);
						myOpenFileDialog.FileName = Path.GetFileName(FileName);
					}
					if (myOpenFileDialog.ShowDialog() == DialogResult.OK) {
						Application.DoEvents();
						RadDXF.StartPoint = MidaRo.Interpreter.StartPoints.BottomLeft;
						RadDXF.Open(myOpenFileDialog.FileName);
						RadDXF.MergeLines = true;
						RadDXF.MergePrecision = RadDXF.WeldPrecision;
						RadDXF.SimpleWeld2(false);
						// The grind value is read from the DXF settings key, with a default of 2.
						RadDXF.Grind(Registry.GetDbl(Interface.DXFReg, "Grind", 2));
						if (RadDXF.Objects.Count == 0) {
							Platform.Enabled = true;
							return;
						}
						// Forces at least one pass, so Line is never sized from zero passes and
						// the pass fraction never divides by zero.
						myM_DNo = Math.Max(1, myM_DNo);
						MidaRo.Interpreter.Object DObject = RadDXF.Objects[0];
						// Overwriting the last point with the first closes the contour. An empty
						// Points is skipped here and handled by the length check below.
						if (DObject.Points.Length > 0) DObject.Points[DObject.Points.Length - 1] = DObject.Points[0];
						// Only the first object is kept; any other objects are dropped.
						RadDXF.Objects.Clear();
						RadDXF.Objects.Add(DObject);
						if (DObject.Points.Length == 0) {
							Platform.Enabled = true;
							return;
						}
						// Offsetting by half the roll diameter gives the start contour G0. The
						// clone keeps G0 apart from the array that the next Offset call works on.
						RadDXF.Objects[0].Offset = myM_RollDiameter / 2;
						RadDXF.Offset();
						MidaRo.Interpreter.PointD[] G0 = (MidaRo.Interpreter.PointD[])RadDXF.Objects[0].Points.Clone();
						// Offsetting by -myM_DLength gives the final contour G9. G9 is read at
						// G0's indices, so this offset is expected to keep the point count.
						RadDXF.Objects[0].Offset = -myM_DLength;
						RadDXF.Offset();
						MidaRo.Interpreter.PointD[] G9 = RadDXF.Objects[0].Points;
						// Holds one point per contour point per pass, with the passes stored one
						// after another.
						MidaRo.Interpreter.PointD[] Line = new MidaRo.Interpreter.PointD[myM_DNo * G0.Length];
						MidaRo.Interpreter.PointD Change = G0[0];
						// Angle tracking starts at the first point. The unwrapped angle then
						// carries on across passes without resetting.
						double lastangle = Math.Atan2(Change.Y, Change.X) * R2D;
						double resultangle = 0;
						double shiftangle = 0;
						for (int s = 0; s < myM_DNo; s++) {
							// Pass s lies at fraction (s+1)/DNo of the way from G0 to G9. With DNo
							// 2, pass 0 is halfway and pass 1 lies on G9.
							double scale = (s + 1d) / myM_DNo;
							for (int i = 0; i < G0.Length; i++) {
								MidaRo.Interpreter.PointD Source = new MidaRo.Interpreter.PointD(scale * G9[i].X + (1 - scale) * G0[i].X, scale * G9[i].Y + (1 - scale) * G0[i].Y);
								double currentangle = Math.Atan2(Source.Y, Source.X) * R2D;
								double value = currentangle - lastangle;
								lastangle = currentangle;
								// A step larger than 90 is taken as a wrap and shifted by 360.
								// Example: last 179 and current -179 give -358, which becomes +2,
								// so C keeps rising smoothly.
								resultangle += Math.Abs(value) > 90 ? value - Math.Sign(value) * 360 : value;		// continuity
								// X is shiftangle minus the point's distance from the origin, and
								// C is the unwrapped angle; shiftangle stays 0 in this code.
								Line[i + s * G0.Length] = new MidaRo.Interpreter.PointD(shiftangle - Math.Sqrt(Source.X * Source.X + Source.Y * Source.Y), resultangle);
							}
						}
						{
							MemoryStream mStream = new MemoryStream();
							TextWriter tWriter = new StreamWriter(mStream);
							// G90 selects absolute coordinates for the moves below.
							tWriter.WriteLine("G90");
							tWriter.WriteLine(DXFConverter.GetFeed(RadTI.myFeedVelocity));
							MidaRo.Interpreter.PointD ss = default(MidaRo.Interpreter.PointD);
							ss = Line[0];
							// Makes a rapid move to 2×DLength further in negative X than the first
							// point, at its C, then feeds onto the point. Example: a first X of
							// -50 and DLength 10 give G0X-70.
							tWriter.WriteLine("G0X" + DXFConverter.STR(ss.X - 2 * myM_DLength) + "C" + DXFConverter.STR(ss.Y));
							tWriter.WriteLine("G1X" + DXFConverter.STR(ss.X) + "C" + DXFConverter.STR(ss.Y));
							for (int i = 1; i < Line.Length; i++) {
								ss = Line[i];
								tWriter.WriteLine("G1X" + DXFConverter.STR(ss.X) + "C" + DXFConverter.STR(ss.Y));
							}
							tWriter.WriteLine("M30");
							tWriter.Flush();
							CheckDimension(false);
							// GetBuffer can be longer than the written data, so the reader is
							// limited to mStream.Length bytes. The Flush above is needed so the
							// buffer holds every line.
							RadGC.Open(new StreamReader(new MemoryStream(mStream.GetBuffer(), 0, (int)mStream.Length)), 0, Int32.MaxValue);
							RadTI.ExtraRead = false;
							tWriter.Close();
							mStream.Close();
						}
						Link.Command.Changed = true;
					}
					Platform.Enabled = true;
					break;
				case Interface.Flag.Up:
					break;
				case Interface.Flag.Timer:
					break;
				case Interface.Flag.Initialize:
					myOpenFileDialog.FileName = Registry.GetStr(MainForm.Machine, "RecentFile", "");
					myM_RollDiameter = Registry.GetDbl(M_Reg, "RollDiameter", 0);
					break;
				case Interface.Flag.Save:
					MainForm.Machine.SetValue("RecentFile", myOpenFileDialog.FileName);
					break;
				default:
					break;
			}
		}
		/// <summary>
		/// Set keeps the depth at 1 or more; the default is 10.
		/// </summary>
		private void M_DLength(Interface.Link Link, Interface.Flag Flag) {
			switch (Flag) {
				case Interface.Flag.Enabled:
					Link.Enabled = true;
					break;
				case Interface.Flag.Get:
					Link.Value = myM_DLength;
					break;
				case Interface.Flag.Set:
					myM_DLength = Math.Max(1, Link.Value);
					RadTI.Update(Interface.Updates.Data);
					Link.Command.Changed = true;
					break;
				case Interface.Flag.Down:
					break;
				case Interface.Flag.Up:
					break;
				case Interface.Flag.Timer:
					break;
				case Interface.Flag.Initialize:
					myM_DLength = Registry.GetDbl(M_Reg, "DLength", 10);
					break;
				case Interface.Flag.Save:
					Registry.SetDbl(M_Reg, "DLength", myM_DLength);
					break;
				default:
					break;
			}
		}
		private void M_DNo(Interface.Link Link, Interface.Flag Flag) {
			switch (Flag) {
				case Interface.Flag.Enabled:
					Link.Enabled = true;
					break;
				case Interface.Flag.Get:
					Link.Value = myM_DNo;
					break;
				case Interface.Flag.Set:
					// The cast truncates, so 2.7 becomes 2, and the result is then kept at 1 or
					// more.
					myM_DNo = Math.Max(1, (int)Link.Value);
					RadTI.Update(Interface.Updates.Data);
					Link.Command.Changed = true;
					break;
				case Interface.Flag.Down:
					break;
				case Interface.Flag.Up:
					break;
				case Interface.Flag.Timer:
					break;
				case Interface.Flag.Initialize:
					myM_DNo = Registry.GetInt(M_Reg, "DNo", 2);
					break;
				case Interface.Flag.Save:
					Registry.SetInt(M_Reg, "DNo", myM_DNo);
					break;
				default:
					break;
			}
		}
		/// <summary>
		/// Enabled only at the start of the main path, with no jog or run, not running and servo
		/// on. M_RoundCount, M_ToothOffset and M_GrindingCount use the same checks.
		/// </summary>
		private void M_ToothCount(Interface.Link Link, Interface.Flag Flag) {
			switch (Flag) {
				case Interface.Flag.Enabled:
					if (RadPC.MainPath.Status != ToolPath.Statuses.First) return;
					if ((RadPC.Status.Jog | RadPC.Status.Run) != 0) return;
					if ((RadPC.Status.Control & Driver.Controls.Running) != 0) return;
					if ((RadPC.Status.Control & Driver.Controls.ServoOn) == 0) return;
					Link.Enabled = true;
					break;
				case Interface.Flag.Get:
					Link.Value = myM_ToothCount;
					break;
				case Interface.Flag.Set:
					// At least 4 teeth are kept; a count of 20 gives a step of 18.
					myM_ToothCount = (int)Math.Max(4, Link.Value);
					myM_ToothStep = 360.0 / myM_ToothCount;
					{
						double Step = RadPC.Axes[1].Step;
						// Clears every offset, then spaces the first ToothCount evenly in axis-1
						// step units and writes them to M_RegT. Example: 20 teeth and Step 0.001
						// give 18000, 36000 and so on, and M_MakeToothToolPath multiplies them
						// back by Step. M_RegT is created in M_ToothOffset's Initialize.
						for (int i = 0; i < myM_ToothOffset.Length; i++) myM_ToothOffset[i] = 0;
						for (int i = 0; i < myM_ToothCount; i++) {
							myM_ToothOffset[i] = myM_ToothStep * (i + 1) / Step;
							Registry.SetDbl(M_RegT, i.ToString("00"), myM_ToothOffset[i]);
						}
					}
					M_MakeToothToolPath();
					Link.Command.Changed = true;
					RadTI.Update(Interface.Updates.Data);
					break;
				case Interface.Flag.Down:
					break;
				case Interface.Flag.Up:
					break;
				case Interface.Flag.Timer:
					break;
				case Interface.Flag.Initialize:
					// M_ToothOffset's Initialize also sets the count from the stored offsets, so
					// the value that stays depends on which Initialize runs last.
					myM_ToothCount = Math.Max(4, Registry.GetInt(M_Reg, "ToothCount", 20));
					myM_ToothStep = 360.0 / myM_ToothCount;
					break;
				case Interface.Flag.Save:
					Registry.SetInt(M_Reg, "ToothCount", myM_ToothCount);
					break;
				default:
					break;
			}
		}
		private void M_RoundCount(Interface.Link Link, Interface.Flag Flag) {
			switch (Flag) {
				case Interface.Flag.Enabled:
					if (RadPC.MainPath.Status != ToolPath.Statuses.First) return;
					if ((RadPC.Status.Jog | RadPC.Status.Run) != 0) return;
					if ((RadPC.Status.Control & Driver.Controls.Running) != 0) return;
					if ((RadPC.Status.Control & Driver.Controls.ServoOn) == 0) return;
					Link.Enabled = true;
					break;
				case Interface.Flag.Get:
					Link.Value = myM_RoundCount;
					break;
				case Interface.Flag.Set:
					// At least one round is kept, and the cast truncates.
					myM_RoundCount = (int)Math.Max(1, Link.Value);
					M_MakeToothToolPath();
					Link.Command.Changed = true;
					RadTI.Update(Interface.Updates.Data);
					break;
				case Interface.Flag.Down:
					break;
				case Interface.Flag.Up:
					break;
				case Interface.Flag.Timer:
					break;
				case Interface.Flag.Initialize:
					myM_RoundCount = Math.Max(1, Registry.GetInt(M_Reg, "RoundCount", 2));
					break;
				case Interface.Flag.Save:
					Registry.SetInt(M_Reg, "RoundCount", myM_RoundCount);
					break;
				default:
					break;
			}
		}
		/// <summary>
		/// Writes the indexing program for every tooth over all rounds into memory and loads it
		/// with RadGC.Open. The counts used are kept in myM_LastToothCount and myM_LastRoundCount.
		/// </summary>
		private void M_MakeToothToolPath() {
			myM_LastToothCount = myM_ToothCount;
			myM_LastRoundCount = myM_RoundCount;
			double Step = RadPC.Axes[1].Step;
			MemoryStream mStream = new MemoryStream();
			TextWriter tWriter = new StreamWriter(mStream);
			tWriter.WriteLine("G90");
			tWriter.WriteLine(DXFConverter.GetFeed(myM_Velocity));
			tWriter.WriteLine("M78");
			tWriter.WriteLine("M88");
			// M3 starts the spindle at mySpindleSpeed; M5 below stops it and M30 ends the program.
			tWriter.WriteLine("M3S" + mySpindleSpeed);
			tWriter.WriteLine("G0X4");
			// The bound is inclusive, so there are ToothCount×RoundCount+1 positions. With 20
			// teeth and 2 rounds, i runs from 0 to 40, and the last move returns to offset[0]
			// after the second round.
			for (int i = 0; i <= myM_ToothCount * myM_RoundCount; i++) {
				int j = i % myM_ToothCount;
				int k = (int)(i / myM_ToothCount);
				// Tooth i is placed at offset[j] plus k whole rounds. A round is taken as
				// one full turn of 360°. For example, with 20 teeth, i = 25 gives j = 5 and k = 1.
				tWriter.WriteLine("G1C" + (myM_ToothOffset[j] * Step + k * 360.0));
				// Each tooth position gets my_MGrindingCount repeats of the four M-code lines;
				// zero or a negative count gives none.
				for (int l = 0; l < my_MGrindingCount; l++) {
					tWriter.WriteLine("M79");
					tWriter.WriteLine("M89");
					tWriter.WriteLine("M78");
					tWriter.WriteLine("M88");
				}
			}
			tWriter.WriteLine("G0X0");
			tWriter.WriteLine("M5");
			tWriter.WriteLine("M30");
			tWriter.Flush();
			RadGC.Open(new StreamReader(new MemoryStream(mStream.GetBuffer(), 0, (int)mStream.Length)), 0, Int32.MaxValue);
			tWriter.Close();
			mStream.Close();
		}
		/// <summary>
		/// Enabled when not running and servo on. Down moves axis 1 to the next or previous tooth,
		/// or a full turn either way, unless axis 1 is already jogging.
		/// </summary>
		private void M_ToothJog(Interface.Link Link, Interface.Flag Flag) {
			switch (Flag) {
				case Interface.Flag.Enabled:
					if ((RadPC.Status.Control & Driver.Controls.Running) != 0) return;
					if ((RadPC.Status.Control & Driver.Controls.ServoOn) == 0) return;
					Link.Enabled = true;
					break;
				case Interface.Flag.Get:
					break;
				case Interface.Flag.Set:
					break;
				case Interface.Flag.Down:
					Axis A = RadPC.Axes[1];
					if ((RadPC.Status.Jog & A.Mask) != 0) return;
					double Distance = 0;
					switch ((Interface.Jogs)Link.Arg) {
						case Interface.Jogs.Pointer:
							Distance = A.Location;
							// Scans forward through up to 100 turns, teeth in order, for the first
							// tooth angle more than one Step beyond the location; setting c to
							// 36000 ends the outer loop. Example: location 10 with teeth at 18 and
							// 36 gives a distance of 8. The one-Step margin stops a position
							// already on a tooth from giving a zero move.
							for (double c = 0; c < 36000.0; c += 360.0) {
								for (int i = 0; i < myM_ToothCount; i++) {
									if (Distance < c + myM_ToothOffset[i] * A.Step - A.Step) {
										Distance = c + myM_ToothOffset[i] * A.Step - Distance;
										c = 36000;
										break;
									}
								}
							}
							break;
						case Interface.Jogs._Pointer:
							Distance = A.Location;
							// Mirrors the forward scan, running from 100 turns down to -1 turn
							// with the teeth reversed. It looks for the first tooth more than one
							// Step below the location, so the distance is negative.
							for (double c = 36000; c >= -360.0; c -= 360.0) {
								for (int i = myM_ToothCount - 1; i >= 0; i--) {
									if (Distance > c + myM_ToothOffset[i] * A.Step + A.Step) {
										Distance = c + myM_ToothOffset[i] * A.Step - Distance;
										c = -1000;
										break;
									}
								}
							}
							break;
						case Interface.Jogs._J:
							Distance = 360.0;
							break;
						case Interface.Jogs._K:
							Distance = -360.0;
							break;
						default:
							break;
					}
					// Distance is relative to the current location. _J and _K jog a full turn, and
					// an argument no case handles leaves Distance at 0.
					RadPC.Jog(1, Distance, myJogVelocity[1]);
					RadTI.Update(Interface.Updates.Enabled | Interface.Updates.Data);
					break;
				case Interface.Flag.Up:
					break;
				default:
					break;
			}
		}
		/// <summary>
		/// Link.Arg is a 1-based tooth number; entries above the tooth count are disabled.
		/// </summary>
		void M_ToothOffset(Interface.Link Link, Interface.Flag Flag) {
			switch (Flag) {
				case Interface.Flag.Enabled:
					if (Link.Arg > myM_ToothCount) return;
					if (RadPC.MainPath.Status != ToolPath.Statuses.First) return;
					if ((RadPC.Status.Jog | RadPC.Status.Run) != 0) return;
					if ((RadPC.Status.Control & Driver.Controls.Running) != 0) return;
					if ((RadPC.Status.Control & Driver.Controls.ServoOn) == 0) return;
					Link.Enabled = true;
					break;
				case Interface.Flag.Get:
					Link.Value = myM_ToothOffset[Link.Arg - 1];
					break;
				case Interface.Flag.Set:
					myM_ToothOffset[Link.Arg - 1] = Link.Value;
					M_MakeToothToolPath();
					RadTI.Update(Interface.Updates.Data);
					Link.Command.Changed = true;
					break;
				case Interface.Flag.Down:
					break;
				case Interface.Flag.Up:
					break;
				case Interface.Flag.Timer:
					break;
				case Interface.Flag.Initialize:
					M_RegT = M_Reg.CreateSubKey("Offset");
					// Loads 100 entries named "00" to "99". The count becomes the last nonzero
					// index plus 1, so nonzero entries up to "19" give 20; if every entry is zero
					// the count is left unchanged.
					for (int i = 0; i < 100; i++) {
						double Offset = Registry.GetDbl(M_RegT, i.ToString("00"), 0);
						myM_ToothOffset[i] = Offset;
						if (Offset != 0) myM_ToothCount = i + 1;
					}
					break;
				case Interface.Flag.Save:
					M_RegT = M_Reg.CreateSubKey("Offset");
					// Writes all 100 entries, including zeros beyond the tooth count.
					for (int i = 0; i < 100; i++) {
						Registry.SetDbl(M_RegT, i.ToString("00"), myM_ToothOffset[i]);
					}
					break;
				default:
					break;
			}
		}
		private void M_GrindingCount(Interface.Link Link, Interface.Flag Flag) {
			switch (Flag) {
				case Interface.Flag.Enabled:
					if (RadPC.MainPath.Status != ToolPath.Statuses.First) return;
					if ((RadPC.Status.Jog | RadPC.Status.Run) != 0) return;
					if ((RadPC.Status.Control & Driver.Controls.Running) != 0) return;
					if ((RadPC.Status.Control & Driver.Controls.ServoOn) == 0) return;
					Link.Enabled = true;
					break;
				case Interface.Flag.Get:
					Link.Value = my_MGrindingCount;
					break;
				case Interface.Flag.Set:
					// Written to the registry at once, so Save has nothing left to do. The cast
					// truncates and no minimum applies.
					my_MGrindingCount = (int)Link.Value;
					Registry.SetInt(M_Reg, "GrindingCount", my_MGrindingCount);
					M_MakeToothToolPath();
					RadTI.Update(Interface.Updates.Data);
					break;
				case Interface.Flag.Down:
					break;
				case Interface.Flag.Up:
					break;
				case Interface.Flag.Timer:
					break;
				case Interface.Flag.Initialize:
					my_MGrindingCount = Registry.GetInt(M_Reg, "GrindingCount", 1);
					break;
				case Interface.Flag.Save:
					break;
				default:
					break;
			}
		}
		private void M_Module(Interface.Link Link, Interface.Flag Flag) {
			switch (Flag) {
				case Interface.Flag.Enabled:
					Link.Enabled = true;
					break;
				case Interface.Flag.Get:
					Link.Value = myM_Module;
					break;
				case Interface.Flag.Set:
					// Stored at once and the jog step is recomputed; only Initialize applies the
					// minimum of 1.
					myM_Module = Link.Value;
					Registry.SetDbl(M_Reg, "Module", myM_Module);
					M_SetJogStep();
					RadTI.Update(Interface.Updates.Data);
					break;
				case Interface.Flag.Down:
					break;
				case Interface.Flag.Up:
					break;
				case Interface.Flag.Timer:
					break;
				case Interface.Flag.Initialize:
					myM_Module = Math.Max(1, Registry.GetDbl(M_Reg, "Module", 1));
					M_SetJogStep();
					break;
				case Interface.Flag.Save:
					break;
				default:
					break;
			}
		}
		/// <summary>
		/// Converts the tooth step, a length along the pitch circle, into an angle on axis 1, using
		/// D = module × teeth × π as the pitch circumference. Example: module 1 and 20 teeth give D
		/// ≈ 62.83, and a tooth step of 0.1 gives ≈ 0.573. D of zero leaves the jog step unchanged.
		/// The current tooth count is used, so the result depends on it being loaded first.
		/// </summary>
		private void M_SetJogStep() {
			double D = myM_Module * myM_ToothCount * Math.PI;
			if (D != 0) {
				myJogStep[1] = 360 * myM_ToolStep / D;
				RadTI.ParametersAxis[1].SetValue("JogStep", myJogStep[1]);
			}
		}
		/// <summary>
		/// Reads and writes myM_ToolStep under the registry name "ToothStep", with a default of
		/// 0.1. Set saves the value at once and updates the jog step.
		/// </summary>
		private void M_ToothStep(Interface.Link Link, Interface.Flag Flag) {
			switch (Flag) {
				case Interface.Flag.Enabled:
					Link.Enabled = true;
					break;
				case Interface.Flag.Get:
					Link.Value = myM_ToolStep;
					break;
				case Interface.Flag.Set:
					myM_ToolStep = Link.Value;
					Registry.SetDbl(M_Reg, "ToothStep", myM_ToolStep);
					M_SetJogStep();
					RadTI.Update(Interface.Updates.Data);
					Link.Command.Changed = true;
					break;
				case Interface.Flag.Down:
					break;
				case Interface.Flag.Up:
					break;
				case Interface.Flag.Timer:
					break;
				case Interface.Flag.Initialize:
					myM_ToolStep = Registry.GetDbl(M_Reg, "ToothStep", 0.1);
					M_SetJogStep();
					break;
				case Interface.Flag.Save:
					break;
				default:
					break;
			}
		}
		#endregion

	}
}
