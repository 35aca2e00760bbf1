/*
 * Opens program files into the controller's main tool path, and also handles closing, the
 * handwheel, run-from-here, DXF conversion and the machine's registry key. OpenFile reads G-code
 * through the reader, while OpenDXF first turns a drawing into G-code in a memory stream. Either
 * path may read the program again: once more with scale coefficients when target dimensions are
 * set, through SetTangent to add tangent-axis words, and with RTCP back on. The passes are steered
 * by RadTI flags (ExtraRead, FindDimension, RTCP_Enabled) and by the static SECURE flag, which
 * OpenFile sets before any read.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Collections.Generic;
using MelneNex;
using JalreRio;
using MelneNex.Controls;
using DalleRa;

using MidaRo;
using Microsoft.Win32;

namespace GalneVia
{
	public partial class Controller
	{
		/// <summary>
		/// Stores each axis's traveled distance in that axis's registry parameters and clears the
		/// progress bar, both before RadTI.Close runs.
		/// </summary>
		public void Close()
		{
			if (this.RadTI.Displacement != null)
			{
				for (int i = 0; i < this.RadPC.AxisCount; i++)
				{
					// Writes one value per axis, indexed 0 to AxisCount-1, so Displacement must
					// hold at least AxisCount entries.
					DalleRa.Registry.SetDbl(this.RadTI.ParametersAxis[i], "TraveledDistance", this.RadTI.Displacement[i]);
				}
			}
			if (this.RadTI.ProgressBar != null)
			{
				this.RadTI.ProgressBar.ClearError(Interface.MSG("Controller Closed"), DalleRa.Tools.ProgBar.Errors.All);
				this.RadTI.ProgressBar.SetText("-----------------------------------------------------------------------------");
			}
			this.RadTI.Close();
			// Edit mode lasts one start: closing it brings the next start back to the normal screen.
			if (this.RadTI.EditMode) MainForm.Brineto.SetValue("EditMode", "False");
		}

		/// <summary>
		/// Value scales each step; myHandWheelA picks the target: zero or more is an axis index to
		/// jog, -1 is the feed override and -2 is the spindle speed. Any other negative value does
		/// nothing.
		/// </summary>
		private void RadPC_HandWheelChanged(int Value)
		{
			if (this.myHandWheelEnabled)
			{
				if (this.myHandWheelA >= 0)
				{
					// Jogs only when bit 8 of the control status is clear and Run is 0; otherwise
					// the wheel input is dropped.
					if (((((int)this.RadPC.Status.Control & 8) <= 0) && (this.RadPC.Status.Run == 0)))
					{
						// The jog distance is Value times myHandWheelX times the axis's step. For
						// example, Value 3, myHandWheelX 1 and step 0.01 give a 0.03 jog at that
						// axis's handwheel velocity.
						this.RadPC.Jog(this.myHandWheelA, Value * this.myHandWheelX * this.myHandWheelStep[this.myHandWheelA], this.myHandWheelVelocity[this.myHandWheelA]);
					}
				}
				else if (this.myHandWheelA == -1)
				{
					// The result is clamped to 0..MaxFeed. For example, factor 1.0, Value -2 and
					// FeedStep 0.1 give 0.8, and a result below zero stops at 0.
					this.RadPC.VelocityFactor = Math.Max(0f, Math.Min(this.MaxFeed, (this.RadPC.VelocityFactor + (((float)Value) * this.FeedStep))));
					this.RadTI.Update(Interface.Updates.Data);
				}
				else if (this.myHandWheelA == -2)
				{
					// The speed is clamped to 0..mySpindleMaxSpeed before SetSpindleSpeed applies
					// it.
					this.mySpindleSpeed = Math.Min(Math.Max((this.mySpindleSpeed + (Value * this.mySpindleSpeedSteps)), 0), this.mySpindleMaxSpeed);
					this.SetSpindleSpeed();
					this.RadTI.Update(Interface.Updates.Data);
				}
			}
		}

		/// <summary>
		/// Sets the main path's current block to Block only when no bit of the mask 2108 is set in
		/// the control status; otherwise the request is ignored. OpenFile also uses it to resume a
		/// reopened file.
		/// </summary>
		private void RadTI_RunFromHere(int Block)
		{
			if (((int)this.RadPC.Status.Control & 2108) == 0)
			{
				this.RadPC.MainPath.BlockNumber = Block;
				this.RadTI.Update(Interface.Updates.All);
			}
		}

		/// <summary>
		/// A name that does not exist on disk changes nothing. Otherwise the file is read into the
		/// main path, the block saved for it is restored when it is the recent file, and the
		/// interface is refreshed. NoDialog and Direct only matter for DXF files.
		/// </summary>
		internal void OpenFile(string FileName, bool NoDialog, bool Direct = false)
		{
			if (System.IO.File.Exists(FileName))
			{
				// Resets the find position, so a search starts from the top of the new program.
				this.FindCodeLineNumber = 0;
				Platform.Cursor = Cursors.WaitCursor;
				// Lets the wait cursor show before the long read blocks the UI thread.
				Application.DoEvents();
				string FileType = Path.GetExtension(FileName).ToLower();
				Controller.SECURE = (FileType == ".rcsf");
				// Turns the extension into a settings key: "part.NC" gives "nc", and a name with
				// no extension gives "default".
				string Extension = (FileType.Length > 0 ? FileType.Substring(1) : "default");
				this.RadTI.FileName = FileName;
				this.RadTI.ReadExtensions(Extension);
				this.RadTI.ToolPathBox.ClearFrame();
				if (Extension == "dxf")
				{
					this.OpenDXF(FileName, NoDialog, Direct);
					if (this.RadTI.Tangent)
					{
						this.SetTangent();
					}
					this.RadGC.ClearCoefficient();
				}
				else
				{
					this.CheckDimension(false);
					// The first read is an extra one whenever a tangent rewrite or a dimension
					// pass will read the program again.
					this.RadTI.ExtraRead = (this.RadTI.Tangent || this.RadTI.FindDimension);
					if (!this.RadTI.FindDimension)
					{
						// Fixed per-axis coefficients apply only when no target dimension is set;
						// otherwise CheckDimension(true) derives them from the first read.
						this.SetAxesCoefficent();
					}
					bool RTCP_Enabled = this.RadTI.RTCP_Enabled;
					// RTCP stays off for the reads below and is restored at the end, where it can
					// trigger one more read.
					this.RadTI.RTCP_Enabled = false;
					if (Controller.SECURE)
					{
						this.OpenGCode(FileName);
					}
					else
					{
						this.RadGC.Open(FileName);
					}
					// Keeps each block's Index from the RTCP-off read, by block position from 1.
					// Entry 0 is left at 0, and the array stays null for programs of one block or
					// none.
					int[] BlockIndex = null;
					if ((RTCP_Enabled && (this.RadPC.MainPath.BlockCount > 1)))
					{
						BlockIndex = new int[this.RadPC.MainPath.BlockCount];
						for (int i = 1; i < this.RadPC.MainPath.BlockCount; i++)
						{
							BlockIndex[i] = this.RadPC.MainPath.BlockArray[i].Index;
						}
					}
					if (this.RadTI.FindDimension)
					{
						// Sets coefficients from the work extents the first read found, then reads
						// the file again with them.
						this.CheckDimension(true);
						this.RadTI.ExtraRead = this.RadTI.Tangent;
						if (Controller.SECURE)
						{
							this.OpenGCode(FileName);
						}
						else
						{
							this.RadGC.Open(FileName);
						}
					}
					this.RadTI.ExtraRead = false;
					if (this.RadTI.Tangent)
					{
						this.SetTangent();
					}
					this.RadTI.ExtraRead = false;
					this.RadTI.RTCP_Enabled = RTCP_Enabled;
					if (RTCP_Enabled)
					{
						// The RTCP read happens only in simulation or at register level 3. The
						// saved indexes are then copied back onto blocks 1..BlockCount-1 by
						// position.
						if ((this.Simulation || (this.RadPC.RegisterLevel == 3)))
						{
							if (Controller.SECURE)
							{
								this.OpenGCode(FileName);
							}
							else
							{
								this.RadGC.Open(FileName);
							}
							if ((BlockIndex != null))
							{
								for (int i = 1; i < this.RadPC.MainPath.BlockCount; i++)
								{
									this.RadPC.MainPath.BlockArray[i].Index = BlockIndex[i];
								}
							}
						}
					}
					// Resets the reader's coefficient, offset and G2/G3 replacement after all
					// passes are done.
					this.RadGC.ClearCoefficient();
					this.RadGC.ClearOffset();
					this.RadGC.ReplaceG2G3 = false;
				}
				this.RadTI.ProgressBar.SetText(((Interface.MSG("File") + " : ") + Path.GetFileName(FileName)) + "  -  " + this.RadTI.TotalTimeTitle);
				this.RadTI.InitSaveBlockNumber(FileName);
				// Reopening the recent file resumes at its saved block, capped at the block count:
				// a saved block 500 in a 320-block program gives 320.
				if ((FileName.Equals(this.RecentFileName, StringComparison.InvariantCultureIgnoreCase) && (this.RadPC.MainPath.BlockCount > 0)))
				{
					this.RadTI_RunFromHere(Math.Min(this.RadTI.RecentStatusFileBlockNumber, this.RadPC.MainPath.BlockCount));
					if (this.my_SaveLastLocation)
					{
						// With my_SaveLastLocation set, each axis's Location is restored from the
						// path's Location array.
						for (int i = 0; i < this.RadPC.MainPath.AxisCount; i++)
						{
							this.RadPC.MainPath.Axes[i].Location = this.RadPC.MainPath.Location[i];
						}
					}
				}
				Platform.Cursor = Cursors.Default;
				this.RadTI.Update(Interface.Updates.All);
			}
		}

		/// <summary>
		/// Gives axis i the coefficient at index i, matched by position to the main path's axes, so
		/// the array must not be longer than Axes. A null array sets nothing.
		/// </summary>
		private void SetAxesCoefficent()
		{
			if ((this.RadTI.AxesCoefficent != null))
			{
				for (int i = 0; i < this.RadTI.AxesCoefficent.Length; i++)
				{
					this.RadGC.SetCoefficient(this.RadPC.MainPath.Axes[i].Name, this.RadTI.AxesCoefficent[i]);
				}
			}
		}

		/// <summary>
		/// Rewrites the main path's program so the tangent axis (PCIndex) turns to face each move's
		/// XY direction, writes the result to a memory stream and reads it back through the reader.
		/// Up and down M codes lift and lower around large turns. Programs with no blocks are left
		/// as they are. Blocks run from 1 to BlockCount, and BlockArray[0] is the start point.
		/// </summary>
		private void SetTangent()
		{
			if (!(this.RadPC.MainPath.BlockCount < 1))
			{
				MemoryStream GMem = new MemoryStream();
				TextWriter Text = new StreamWriter(GMem);
				// An empty M-code setting becomes null, which skips every lift or lower step
				// below. Multiple codes are separated by commas and each is written on its own
				// line.
				string[] DownMCodes = (this.RadTI.DownMCodes.Length > 0 ? this.RadTI.DownMCodes.Split(',') : null);
				string[] UpMCodes = (this.RadTI.UpMCodes.Length > 0 ? this.RadTI.UpMCodes.Split(',') : null);
				int PXIndex = this.RadTI.PXIndex;
				int PYIndex = this.RadTI.PYIndex;
				string TanName = " " + this.RadPC.MainPath.Axes[this.RadTI.PCIndex].Name;
				string fmt = this.RadTI.ConvertFormat;
				// A word goes on a line before its ';' comment, where the reader reads it; the comment stays at the line's end.
				Func<string, string, string> Put = (Line, Word) =>
				{
					foreach (Match M in DalleRa.Interpreter.Comment.Matches(Line))
					{
						if (M.Value.StartsWith(";")) return Line.Insert(Line.Substring(0, M.Index).TrimEnd().Length, Word);
					}
					return Line + Word;
				};
				ToolPath Path = this.RadPC.MainPath;
				ToolPath.Blocks Block1 = Path.BlockArray[0];
				// Finds where the trailing run of blocks with no motion starts. For example, with
				// 10 blocks where blocks 8 to 10 share length 50 and block 7 has 42, EndBlock ends
				// at 8. Blocks after EndBlock are copied unchanged at the end. If every length is
				// equal, EndBlock is 0 and the whole program is copied.
				int EndBlock = Path.BlockCount - 1;
				while ((EndBlock > 0))
				{
					if ((Path.BlockArray[Path.BlockCount].Length != Path.BlockArray[EndBlock].Length))
					{
						EndBlock++;
						break;
					}
					EndBlock--;
				}
				// i is the first block of a pending traverse run (negative Interrupt), or 0 when
				// none is pending. That run's first line later gets the rotation for the next cut,
				// so the knife turns while it travels.
				int i = 0;
				double LastTangent = 0;
				bool MCodeUpFlag = false;
				string Motion = "G1";
				for (int Block = 1; Block <= EndBlock; Block++)
				{
					ToolPath.Blocks Block2 = Path.BlockArray[Block];
					// The line's words as the reader reads them (no comments); the last of G0-G3 is the motion that its arc runs in, where the line names none.
					string Code = DalleRa.Interpreter.Comment.Replace(Block2.Text, "").ToUpperInvariant();
					MatchCollection Words = Regex.Matches(Code, "G0*[0-3](?!\\d)");
					if ((Words.Count > 0))
					{
						Motion = Words[Words.Count - 1].Value;
					}
					// A feed move with no X/Y motion (a Z plunge) has no direction: it is written as it is, after the traverse that turns the knife.
					if ((Block1.Length == Block2.Length) || (Block2.Interrupt > 0 && Block2.Location.Length == Path.AxisCount && Block2.Location[PXIndex] == Block1.Location[PXIndex] && Block2.Location[PYIndex] == Block1.Location[PYIndex]))
					{
						if ((i == 0))
						{
							// When a traverse run is pending, a block like this is not written
							// here. The j loops write it later, as part of that run.
							Text.WriteLine(Block2.Text);
						}
						Block1 = Block2;
						continue;
					}
					// A new traverse run starts. A run that was already pending is written
					// unchanged, so only the last run before a cut carries the rotation.
					if ((Block2.Interrupt < 0))
					{
						if ((i > 0))
						{
							for (int j = i; j < Block; j++)
							{
								Text.WriteLine(Path.BlockArray[j].Text);
							}
						}
						i = Block;
						Block1 = Block2;
						continue;
					}
					// A Location longer than AxisCount holds arc data. Index AxisCount+1 gives the
					// turning sign and scale, and index AxisCount+3 gives an angle in radians.
					if ((Block2.Location.Length > Path.AxisCount))
					{
						if ((Words.Count == 0))
						{
							Block2.Text = Motion + Block2.Text;
						}
						// The start tangent is the arc angle plus or minus 90 degrees, wrapped to
						// half of DoubleDirect on each side. With DoubleDirect 360 and angle 0 on
						// a positive sign, it is 90.
						double TanVal = Math.IEEERemainder((R2D * (Block2.Location[(Path.AxisCount + 3)] + Math.Sign(Block2.Location[(Path.AxisCount + 1)]) * Math.PI / 2)), this.RadTI.DoubleDirect);
						// The tangent change across the arc, in degrees. It is added after the
						// start tangent, so the arc's own line ends rotated.
						double CLength = R2D * (Block2.Length - Block1.Length) * Block2.Location[(Path.AxisCount + 1)];
						if ((i > 0))
						{
							if ((UpMCodes != null))
							{
								foreach (string MCodes in UpMCodes)
								{
									Text.WriteLine(MCodes);
								}
								MCodeUpFlag = false;
							}
							// If the tangent changed, the word goes on the run's first line.
							// Absolute mode writes the angle itself; incremental mode writes the
							// change, so LastTangent 30 and TanVal 90 write 60.
							Text.WriteLine(((TanVal != LastTangent) ? (Put(Path.BlockArray[i].Text, TanName + (RadGC.Absolute ? TanVal : (TanVal - LastTangent)).ToString(fmt, DalleRa.Registry.Culture))) : Path.BlockArray[i].Text));
							for (int j = (i + 1); j < Block; j++)
							{
								Text.WriteLine(Path.BlockArray[j].Text);
							}
							if ((DownMCodes != null))
							{
								foreach (string MCodes in DownMCodes)
								{
									Text.WriteLine(MCodes);
								}
								MCodeUpFlag = true;
							}
							TanVal += CLength;
							Text.WriteLine(Put(Block2.Text, TanName + (RadGC.Absolute ? TanVal : CLength).ToString(fmt, DalleRa.Registry.Culture)));
						}
						else
						{
							// The turn is wrapped into one half-range. LastTangent 170 and TanVal
							// -170 with DoubleDirect 360 give 20, not -340.
							double dTanVal = Math.IEEERemainder(TanVal - LastTangent, this.RadTI.DoubleDirect);
							if ((Math.Abs(dTanVal) > this.RadTI.ThresholdAngle))
							{
								// Turns past FreeRotationAngle lift the tool, rotate with G0 and
								// lower again. Smaller turns above ThresholdAngle rotate with G0
								// without lifting, and turns at or below the threshold fold into
								// the cut line itself.
								if ((Math.Abs(dTanVal) > this.RadTI.FreeRotationAngle))
								{
									if ((UpMCodes != null))
									{
										foreach (string MCodes in UpMCodes)
										{
											Text.WriteLine(MCodes);
										}
										MCodeUpFlag = false;
									}
									Text.WriteLine("G0" + TanName + (RadGC.Absolute ? TanVal : (TanVal - LastTangent)).ToString(fmt, DalleRa.Registry.Culture));
									if ((DownMCodes != null))
									{
										foreach (string MCodes in DownMCodes)
										{
											Text.WriteLine(MCodes);
										}
										MCodeUpFlag = true;
									}
									TanVal += CLength;
									Text.WriteLine(Put(Block2.Text, TanName + (RadGC.Absolute ? TanVal : CLength).ToString(fmt, DalleRa.Registry.Culture)));
								}
								else
								{
									// Continues from LastTangent instead of the wrapped value: 170
									// plus 20 gives 190, so an absolute axis does not swing back
									// through zero.
									TanVal = LastTangent + dTanVal;
									Text.WriteLine("G0" + TanName + (RadGC.Absolute ? TanVal : (TanVal - LastTangent)).ToString(fmt, DalleRa.Registry.Culture));
									TanVal += CLength;
									Text.WriteLine(Put(Block2.Text, TanName + (RadGC.Absolute ? TanVal : CLength).ToString(fmt, DalleRa.Registry.Culture)));
								}
							}
							else
							{
								TanVal = (CLength + LastTangent) + dTanVal;
								Text.WriteLine(Put(Block2.Text, TanName + (RadGC.Absolute ? TanVal : (TanVal - LastTangent)).ToString(fmt, DalleRa.Registry.Culture)));
							}
						}
						LastTangent = TanVal;
					}
					else
					{
						// A straight move's direction is the angle of its X/Y change, in degrees
						// and wrapped.
						double TanVal = Math.IEEERemainder((R2D * Math.Atan2((Block2.Location[PYIndex] - Block1.Location[PYIndex]), (Block2.Location[PXIndex] - Block1.Location[PXIndex]))), this.RadTI.DoubleDirect);
						// Maps the lower end of the range onto the upper end, so -180 becomes 180
						// with DoubleDirect 360 and both ends give one value.
						if ((-2 * TanVal == this.RadTI.DoubleDirect))
						{
							TanVal = -TanVal;
						}
						// A short line of an arc read under unequal X/Y scales (its text is the whole arc's line) is written as its
						// own G91 move in the program's terms, rounded from the arc's start so that the rounding does not add up.
						bool Split = Block2.Index > 0 && (Path.BlockArray[Block - 1].Index == Block2.Index || (Block < Path.BlockCount && Path.BlockArray[Block + 1].Index == Block2.Index));
						if (Split)
						{
							int First = Block;
							while (Path.BlockArray[First - 1].Index == Block2.Index) First--;
							double[] From = RadGC.Source(Path.BlockArray[First - 1].Location, Block1.Location), To = RadGC.Source(Path.BlockArray[First - 1].Location, Block2.Location);
							// The line's other words (F, E, M codes) are written once, on its first short line; it sets its own motion and distance mode.
							string Others = "";
							if (Block == First)
							{
								foreach (Match W in Regex.Matches(Code, "([A-Z]+)[-+.0-9]*"))
								{
									// Keeps every word except G0-G3, G90/G91, I/J/K/R and axis
									// names, which the G91 line already replaces.
									if (!Regex.IsMatch(W.Value, "^(G0*([0-3]|9[01])|[IJKR][-+.0-9]*)$") && !Array.Exists(Path.Axes, A => A.Name.ToUpper() == W.Groups[1].Value)) Others += W.Value;
								}
							}
							Block2.Text = "G91G1";
							for (int a = 0; a < Path.AxisCount; a++)
							{
								// Each end is rounded to the output format before subtracting.
								// With format "0.000", ends 0.0004 and 0.0016 give 0.002, and the
								// short lines still add up to the rounded arc.
								double D = double.Parse(To[a].ToString(fmt, DalleRa.Registry.Culture), DalleRa.Registry.Culture) - double.Parse(From[a].ToString(fmt, DalleRa.Registry.Culture), DalleRa.Registry.Culture);
								// The tangent axis is left out here, because its word is added
								// separately.
								if (a != this.RadTI.PCIndex && D != 0) Block2.Text += Path.Axes[a].Name + D.ToString(fmt, DalleRa.Registry.Culture);
							}
							Block2.Text += Others;
						}
						if ((i > 0))
						{
							if ((UpMCodes != null))
							{
								foreach (string MCodes in UpMCodes)
								{
									Text.WriteLine(MCodes);
								}
								MCodeUpFlag = false;
							}
							Text.WriteLine(((TanVal != LastTangent) ? (Put(Path.BlockArray[i].Text, TanName + (RadGC.Absolute ? TanVal : (TanVal - LastTangent)).ToString(fmt, DalleRa.Registry.Culture))) : Path.BlockArray[i].Text));
							for (int j = (i + 1); j < Block; j++)
							{
								Text.WriteLine(Path.BlockArray[j].Text);
							}
							if ((DownMCodes != null))
							{
								foreach (string MCodes in DownMCodes)
								{
									Text.WriteLine(MCodes);
								}
								MCodeUpFlag = true;
							}
							if ((Block2.Interrupt > 0))
							{
								String G00P = DalleRa.Interpreter.Comment.Replace(Block2.Text, "").ToUpper();
								if (!G00P.Contains("G1") && !G00P.Contains("G01"))
								{
									// After a G0 rotation line, a feed line with no G1 would keep
									// moving at G0, so G1 is put in front of it.
									Block2.Text = "G1" + Block2.Text;
								}
							}
							Text.WriteLine(Block2.Text);
						}
						else
						{
							double dTanVal = Math.IEEERemainder(TanVal - LastTangent, this.RadTI.DoubleDirect);
							if ((Math.Abs(dTanVal) > this.RadTI.ThresholdAngle))
							{
								if ((Math.Abs(dTanVal) > this.RadTI.FreeRotationAngle))
								{
									if ((UpMCodes != null))
									{
										foreach (string MCodes in UpMCodes)
										{
											Text.WriteLine(MCodes);
										}
										MCodeUpFlag = false;
									}
									Text.WriteLine("G0" + TanName + (RadGC.Absolute ? TanVal : (TanVal - LastTangent)).ToString(fmt, DalleRa.Registry.Culture));
									if ((DownMCodes != null))
									{
										foreach (string MCodes in DownMCodes)
										{
											Text.WriteLine(MCodes);
										}
										MCodeUpFlag = true;
									}
									if ((Block2.Interrupt > 0))
									{
										String G01Z = DalleRa.Interpreter.Comment.Replace(Block2.Text, "").ToUpper();
										if (!G01Z.Contains("G1") && !G01Z.Contains("G01"))
										{
											Block2.Text = "G1" + Block2.Text;
										}
									}
									Text.WriteLine(Block2.Text);
								}
								else
								{
									TanVal = LastTangent + dTanVal;
									Text.WriteLine("G0" + TanName + (RadGC.Absolute ? TanVal : (TanVal - LastTangent)).ToString(fmt, DalleRa.Registry.Culture));
									if ((Block2.Interrupt > 0))
									{
										String G01Z = DalleRa.Interpreter.Comment.Replace(Block2.Text, "").ToUpper();
										if (!G01Z.Contains("G1") && !G01Z.Contains("G01"))
										{
											Block2.Text = "G1" + Block2.Text;
										}
									}
									Text.WriteLine(Block2.Text);
								}
							}
							else
							{
								// A small turn still lowers the tool first if it is up;
								// MCodeUpFlag tracks whether the down codes were written last.
								if (((DownMCodes != null) && !MCodeUpFlag))
								{
									foreach (string MCodes in DownMCodes)
									{
										Text.WriteLine(MCodes);
									}
									MCodeUpFlag = true;
								}
								TanVal = LastTangent + dTanVal;
								if ((Block2.Interrupt > 0))
								{
									String G01Z = DalleRa.Interpreter.Comment.Replace(Block2.Text, "").ToUpper();
									if (!G01Z.Contains("G1") && !G01Z.Contains("G01"))
									{
										Block2.Text = "G1" + Block2.Text;
									}
								}
								// A split line runs in G91, so it takes the change dTanVal even
								// when the program is absolute.
								Text.WriteLine(((TanVal != LastTangent) ? (Put(Block2.Text, TanName + (RadGC.Absolute && !Split ? TanVal : dTanVal).ToString(fmt, DalleRa.Registry.Culture))) : Block2.Text));
							}
						}
						if (Split && RadGC.Absolute)
						{
							// Restores absolute mode after the G91 split line.
							Text.WriteLine("G90");
						}
						LastTangent = TanVal;
					}
					// The pending run has been written with this cut, so none stays pending.
					i = 0;
					Block1 = Block2;
				}
				if ((i > 0))
				{
					if ((UpMCodes != null))
					{
						foreach (string MCodes in UpMCodes)
						{
							Text.WriteLine(MCodes);
						}
						MCodeUpFlag = false;
					}
					// A traverse run left at the end turns the tangent axis back to 0 on the run's
					// first line.
					Text.WriteLine(((0 != LastTangent) ? (Put(Path.BlockArray[i].Text, TanName + (RadGC.Absolute ? 0 : (0 - LastTangent)).ToString(fmt, DalleRa.Registry.Culture))) : Path.BlockArray[i].Text));
					for (int j = (i + 1); j <= EndBlock; j++)
					{
						Text.WriteLine(Path.BlockArray[j].Text);
					}
				}
				// Lifts the tool at the end if the last M codes written were the down codes.
				if ((MCodeUpFlag && (UpMCodes != null)))
				{
					foreach (string MCodes in UpMCodes)
					{
						Text.WriteLine(MCodes);
					}
				}
				for (int Block = (EndBlock + 1); Block <= Path.BlockCount; Block++)
				{
					Text.WriteLine(Path.BlockArray[Block].Text);
				}
				// The writer must be flushed before the buffer is read. GetBuffer is cut to
				// Length, so unused capacity is never read.
				Text.Flush();
				StaticController.RadGC.Open(new StreamReader(new MemoryStream(GMem.GetBuffer(), 0, ((int)(GMem.Length)))), 0, int.MaxValue);
				Text.Close();
				GMem.Close();
			}
		}

		/// <summary>
		/// With Affect false, only sets FindDimension when any of the first AxisCount target
		/// dimensions is not NaN. With Affect true, it sets coefficients from the extents of the
		/// last read. Both ways clear FindDimension first, so the dimension pass runs once.
		/// </summary>
		private void CheckDimension(bool Affect)
		{
			this.RadTI.FindDimension = false;
			int i;
			if (Affect)
			{
				for (i = 0; i < this.RadPC.MainPath.AxisCount; i++)
				{
					double Dim = this.NewDimension[i];
					if (!double.IsNaN(Dim))
					{
						if (double.IsInfinity(Dim))
						{
							// An infinite target passes -1 as the coefficient.
							this.RadGC.SetCoefficient(this.RadPC.MainPath.Axes[i].Name, (-1));
						}
						else
						{
							// For example, a work extent of 200 and a target of 100 set the
							// coefficient to 0.5. An axis with zero extent is skipped, which
							// avoids dividing by zero.
							double MaxMin = (this.RadPC.MainPath.WorkMax[i] - this.RadPC.MainPath.WorkMin[i]);
							if ((MaxMin != 0))
							{
								this.RadGC.SetCoefficient(this.RadPC.MainPath.Axes[i].Name, (Dim / MaxMin));
							}
						}
					}
				}
			}
			else
			{
				for (i = 0; i < this.RadPC.AxisCount; i++)
				{
					if (!double.IsNaN(this.NewDimension[i]))
					{
						this.RadTI.FindDimension = true;
						return;
					}
				}
			}
		}

		/// <summary>
		/// Writes the text into a memory stream and hands that stream and its length to the static
		/// controller's reader.
		/// </summary>
		public void OpenText(string Text)
		{
			MemoryStream MemIn = new MemoryStream();
			StreamWriter MemWrite = new StreamWriter(MemIn);
			MemWrite.Write(Text);
			MemWrite.Flush();
			StaticController.RadGC.Open(new StreamReader(MemIn), 0, ((int)(MemIn.Length)));
			MemWrite.Close();
			MemIn.Close();
		}

		/// <summary>
		/// Loads the "dxf" extension settings and the DXF options from the registry. Each option
		/// defaults to false, and Grind defaults to 0.
		/// </summary>
		private void SetDXF()
		{
			this.RadTI.ReadExtensions("dxf");
			this.DXFReverse = DalleRa.Registry.GetBool(Interface.DXFReg, "Reverse", false);
			this.DXFReverseObjects = DalleRa.Registry.GetBool(Interface.DXFReg, "ReverseObjects", false);
			this.DXFPolylineOnly = DalleRa.Registry.GetBool(Interface.DXFReg, "PolylineOnly", false);
			this.DXFOptimize = DalleRa.Registry.GetBool(Interface.DXFReg, "Optimize", false);
			this.DXFGoZero = DalleRa.Registry.GetBool(Interface.DXFReg, "AtTheEndGoZero", false);
			this.DXFGrind = DalleRa.Registry.GetDbl(Interface.DXFReg, "Grind", 0, "[double]");
		}

		/// <summary>
		/// Converts the drawing to G-code in DXFMemory and then reads it. SimpleDXF converts with
		/// the cutter converter and shows no dialog. Otherwise, with NoDialog false, a dialog and a
		/// converter are chosen by machine type.
		/// </summary>
		private void OpenDXF(string FileName, bool NoDialog, bool SimpleDXF = false)
		{
			this.SetDXF();
			if (SimpleDXF)
			{
				GalneVia.DXFConverter.Controller = this;
				GalneVia.DXFConverter.DXF = Interface.RadDXF;
				GalneVia.DXFConverter.Features = this.RadTI.DXFFeature;
				GalneVia.DXFConverter.Format = this.RadTI.ConvertFormat;
				GalneVia.DXFConverter.AtTheEndGotoZero = this.DXFGoZero;
				GalneVia.DXFConverter.Feed = DXFDialog.Velocity;
				if (!Interface.RadDXF.Open(FileName))
				{
					return;
				}
				this.DXFMemory = new MemoryStream();
				GalneVia.DXFConverter.Cutter(new StreamWriter(this.DXFMemory));
			}
			else if (!NoDialog)
			{
				this.DXFMemory = new MemoryStream();
				TextWriter StreamGCode = new StreamWriter(this.DXFMemory);
				// These machine types use the viewer or DXFDialog; every other type uses DXFForm
				// and the converter list below.
				if (((Controller.Types.Contains("cutter") || Controller.Types.Contains("plasma")) && (Controller.Types.Contains("5a") || this.RadTI.PZIndex < 0)) || Controller.Types.Contains("foaminjector") || Controller.Types.Contains("waterjet") || (Controller.Types.Contains("radox") && Controller.Types.Contains("drill")))
				{
					DXFDialog.Optimize = this.DXFOptimize;
					if ((this.RadTI.DXFViewer != null))
					{
						// The viewer route only loads parts with at least two points into the
						// viewer for selection. No G-code is written into the new DXFMemory on
						// this route.
						RadDXF.PolylineOnly = false;
						RadDXF.StartPoint = MidaRo.Interpreter.StartPoints.FirstPoint;
						RadDXF.MultiColor = false;
						if (!RadDXF.Open(FileName))
						{
							return;
						}
						if (Controller.Types.Contains("5a"))
						{
							double Grind = Math.Max(0, this.DXFGrind);
							if ((Grind != 0))
							{
								Interface.RadDXF.Grind(Grind);
							}
						}
						List<DXFView.Parts> Part = new List<DXFView.Parts>();
						{
							foreach (var xObject in RadDXF.Objects)
							{
								if (xObject.Points.Length > 1)
								{
									Part.Add(new DXFView.Parts(xObject.Points));
								}
							}
						}
						this.RadTI.DXFViewer.DrawTraverse = true;
						this.RadTI.DXFViewer.Part = Part.ToArray();
						this.RadTI.DXFViewer.EditMode = DXFView.EditModes.Select;
						this.RadTI.DXFViewer.StartPoint = DXFView.StartPoints.FirstPoint;
						this.RadTI.DXFViewer.SetLimit();
					}
					else
					{
						DialogResult DXFDialogResult = new DXFDialog(FileName, this.DXFReverse, this.DXFReverseObjects).ShowDialog();
						// OK converts the drawing. Yes also saves the G-code and opens the saved
						// file. Any other result returns without reading.
						if ((DXFDialogResult == DialogResult.OK || DXFDialogResult == DialogResult.Yes))
						{
							DXFConverter.Controller = this;
							DXFConverter.Features = this.RadTI.DXFFeature;
							DXFConverter.Format = this.RadTI.ConvertFormat;
							DXFConverter.AtTheEndGotoZero = this.DXFGoZero;
							DXFConverter.Feed = DXFDialog.Velocity;
							if (Controller.Types.Contains("plasma"))
							{
								GalneVia.DXFConverter.Plasma(StreamGCode, DXFDialog.Path);
							}
							else if (Controller.Types.Contains("cutter"))
							{
								GalneVia.DXFConverter.Cutter(StreamGCode, DXFDialog.Path);
							}
							else if (Controller.Types.Contains("waterjet"))
							{
								GalneVia.DXFConverter.WaterJet(StreamGCode, DXFDialog.Path);
							}
							else if (Controller.Types.Contains("foaminjector"))
							{
								GalneVia.DXFConverter.FoamInjector(StreamGCode, DXFDialog.Path);
							}
							if ((DXFDialogResult == DialogResult.Yes))
							{
								this.mySaveFileDialog.FileName = Path.GetFileNameWithoutExtension(FileName);
								if ((this.mySaveFileDialog.ShowDialog() == DialogResult.OK))
								{
									try
									{
										FileStream DXFMemFile = new FileStream(mySaveFileDialog.FileName, FileMode.Create);
										// Flushes so the converter's output reaches DXFMemory
										// before it is copied to the file.
										StreamGCode.Flush();
										DXFMemFile.Write(this.DXFMemory.GetBuffer(), 0, ((int)(this.DXFMemory.Length)));
										DXFMemFile.Close();
										RecentFileName = mySaveFileDialog.FileName;
										RadTI.FormsReg.SetValue("RecentFile", RecentFileName);
										this.OpenFile(this.mySaveFileDialog.FileName, true, false);
										// The saved file has already been read by OpenFile, so the
										// copy in memory is not read again. On an error, the
										// message is shown and the memory copy is read instead.
										return;
									}
									catch (Exception e)
									{
										MessageBox.Show(e.Message);
									}
								}
							}
						}
						else
						{
							return;
						}
					}
				}
				else
				{
					if ((new DXFForm().ShowDialog() != DialogResult.OK))
					{
						return;
					}
					Interface.RadDXF.Reverse = this.DXFReverse;
					Interface.RadDXF.ReverseObjects = this.DXFReverseObjects;
					Interface.RadDXF.PolylineOnly = this.DXFPolylineOnly;
					if (!Interface.RadDXF.Open(FileName))
					{
						return;
					}
					// Welding and grinding are skipped for laserpc machines. A Grind setting at or
					// below 0 does nothing.
					if ((this.DXFOptimize && !Controller.Types.Contains("laserpc")))
					{
						Interface.RadDXF.Weld();
					}
					if (!Controller.Types.Contains("laserpc"))
					{
						double DXFGrind = global::System.Math.Max(0, this.DXFGrind);
						if (DXFGrind != 0)
						{
							Interface.RadDXF.Grind(DXFGrind);
						}
					}
					if (GalneVia.DXFConverter.Offset != 0)
					{
						foreach (var xObject in Interface.RadDXF.Objects)
						{
							Interface.DXFFeatures DXF = this.RadTI.DXFFeature[xObject.ColorIndex];
							// When MultiColor is on, each object's offset is its color's factor
							// times the converter offset; otherwise every object gets the
							// converter offset.
							xObject.Offset = (Interface.RadDXF.MultiColor ? (DXF.Offset * GalneVia.DXFConverter.Offset) : GalneVia.DXFConverter.Offset);
						}
						Interface.RadDXF.Offset();
					}
					GalneVia.DXFConverter.Controller = this;
					GalneVia.DXFConverter.DXF = Interface.RadDXF;
					GalneVia.DXFConverter.Features = this.RadTI.DXFFeature;
					GalneVia.DXFConverter.Format = this.RadTI.ConvertFormat;
					GalneVia.DXFConverter.AtTheEndGotoZero = this.DXFGoZero;
					if (Controller.Types.Contains("sewing"))
					{
						// Feed "high" or "low" picks that speed, and any other stored text picks
						// normal. Gap works the same way with "long", "short" and medium.
						string DXFFeed = DalleRa.Registry.GetStr(this.SW_Reg, "Feed", "Normal").ToLower();
						if (DXFFeed == "high")
						{
							GalneVia.DXFConverter.Feed = this.SW_FeedHigh;
						}
						else if (DXFFeed == "low")
						{
							GalneVia.DXFConverter.Feed = this.SW_FeedLow;
						}
						else
						{
							GalneVia.DXFConverter.Feed = this.SW_FeedNormal;
						}
						DXFFeed = DalleRa.Registry.GetStr(this.SW_Reg, "Gap", "Medium").ToLower();
						if (DXFFeed == "long")
						{
							GalneVia.DXFConverter.SewingGap = this.SW_GapLong;
						}
						else if (DXFFeed == "short")
						{
							GalneVia.DXFConverter.SewingGap = this.SW_GapShort;
						}
						else
						{
							GalneVia.DXFConverter.SewingGap = this.SW_GapMedium;
						}
						GalneVia.DXFConverter.Feed2 = this.SW_CutVelocity;
						GalneVia.DXFConverter.Sewing(StreamGCode);
					}
					else if (Controller.Types.Contains("simpledrill"))
					{
						GalneVia.DXFConverter.SimpleDrill(StreamGCode);
					}
					else if (Controller.Types.Contains("radox5a"))
					{
						GalneVia.DXFConverter.Lanlalin5A(StreamGCode);
					}
					else if (Controller.Types.Contains("weld") && Controller.Types.Contains("cutter"))
					{
						this.SpecialShortCut = false;
						GalneVia.DXFConverter.Weld(StreamGCode);
					}
					else if ((Controller.Types.Contains("cutter") || Controller.Types.Contains("plasma")))
					{
						GalneVia.DXFConverter.Cutter(StreamGCode);
					}
					else if (Controller.Types.Contains("punch"))
					{
						GalneVia.DXFConverter.Punch(StreamGCode);
					}
					else if (Controller.Types.Contains("injector"))
					{
						GalneVia.DXFConverter.Injector(StreamGCode);
					}
					else if (Controller.Types.Contains("welder"))
					{
						GalneVia.DXFConverter.Welder(StreamGCode);
					}
					else if (Controller.Types.Contains("glassengraving"))
					{
						GalneVia.DXFConverter.GlassEngraverDXF(StreamGCode);
					}
					else if (Controller.Types.Contains("glass"))
					{
						GalneVia.DXFConverter.Glass(StreamGCode);
					}
					else if (Controller.Types.Contains("hotwire"))
					{
						GalneVia.DXFConverter.HotWire(StreamGCode);
					}
					else if (Controller.Types.Contains("laserpc"))
					{
						GalneVia.DXFConverter.LaserPC(StreamGCode);
					}
					else if (Controller.Types.Contains("laser"))
					{
						GalneVia.DXFConverter.Laser(StreamGCode);
					}
					else if (Controller.Types.Contains("cloth"))
					{
						GalneVia.DXFConverter.Cloth(StreamGCode);
					}
					else if (Controller.Types.Contains("stoneprofile"))
					{
						GalneVia.DXFConverter.StoneProfile(StreamGCode);
					}
					else if (Controller.Types.Contains("bead"))
					{
						GalneVia.DXFConverter.Bead(StreamGCode);
					}
					else if (Controller.Types.Contains("router"))
					{
						GalneVia.DXFConverter.Router(StreamGCode);
					}
				}
				StreamGCode.Flush();
			}
			if (this.DXFMemory != null)
			{
				// The same two-pass dimension scheme as OpenFile, reading from the memory copy
				// each time.
				this.CheckDimension(false);
				this.RadTI.ExtraRead = (this.RadTI.FindDimension || this.RadTI.Tangent);
				this.RadGC.Open(new StreamReader(new MemoryStream(this.DXFMemory.GetBuffer(), 0, ((int)(this.DXFMemory.Length)))), 0, int.MaxValue);
				if (this.RadTI.FindDimension)
				{
					this.CheckDimension(true);
					this.RadTI.ExtraRead = this.RadTI.Tangent;
					this.RadGC.Open(new StreamReader(new MemoryStream(this.DXFMemory.GetBuffer(), 0, ((int)(this.DXFMemory.Length)))), 0, int.MaxValue);
				}
				this.RadTI.ExtraRead = false;
				if (GalneVia.DXFConverter.Bounded)
				{
					// Bounded is used once: it is cleared before the design extents are applied.
					GalneVia.DXFConverter.Bounded = false;
					this.RadTI.ToolPathBox.SetDesign(Convert.ToSingle(GalneVia.DXFConverter.MinX), Convert.ToSingle(GalneVia.DXFConverter.MaxX), Convert.ToSingle(GalneVia.DXFConverter.MinY), Convert.ToSingle(GalneVia.DXFConverter.MaxY));
					this.RadTI.ToolPathBox.MakeSpace();
				}
			}
		}

		/// <summary>
		/// Same per-color rule as the offset in OpenDXF. A zero Value leaves the objects and their
		/// offsets untouched.
		/// </summary>
		private void SetOffset(double Value)
		{
			if (Value != 0)
			{
				if (this.RadDXF.MultiColor)
				{
					foreach (var xObject in this.RadDXF.Objects)
					{
						Interface.DXFFeatures DXF = this.RadTI.DXFFeature[xObject.ColorIndex];
						xObject.Offset = (DXF.Offset * Value);
					}
				}
				else
				{
					foreach (var xObject in this.RadDXF.Objects)
					{
						xObject.Offset = Value;
					}
				}
				this.RadDXF.Offset();
			}
		}

		private void SetOpenDialogFilter()
		{
			try
			{
				string F = "";
				string G = "";
				foreach (string Key in this.RadTI.Extension.Keys)
				{
					if (Key != "default")
					{
						Interface.Extensions Ext = this.RadTI.Extension[Key];
						// Each extension except "default" gets one entry, and all of them are
						// joined into the "All Available Files" pattern with the secure file type.
						F += (((Ext.Text + "|*.") + Key) + "|");
						G += ("*." + Key) + ";";
					}
				}
				F += "BrinetoCAM-Pro Secure File" + "|*.rcsf|";
				G += "*.rcsf";
				F += "All Available Files" + "|" + G;
				this.myOpenFileDialog.Filter = F + "|" + "All Files" + "|*.*";
				// With keys nc, dxf and default, the entries are nc 1, dxf 2, rcsf 3 and All
				// Available 4, which is Keys.Count+1.
				this.myOpenFileDialog.FilterIndex = (this.RadTI.Extension.Keys.Count + 1);
				this.mySaveFileDialog.Filter = this.RadTI.SaveExtension;
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message);
			}
		}

		public void Debug(string Text)
		{
			this.RadTI.Debug((">>>> " + Text));
		}

		/// <summary>
		/// Arg and Value are stored on the link before the timer is set, so the link carries them
		/// when it fires.
		/// </summary>
		public void InvokeTimer(Interface.Link Link, int Time, int Arg, double Value, Interface.Flag Flag)
		{
			Link.Arg = Arg;
			Link.Value = Value;
			this.RadPC.SetTimer(Link, Time, ((int)(Flag)));
		}

		/// <summary>
		/// Copies values and subkeys recursively from Source into Destination, creating subkeys as
		/// needed. Any subkey named "Backup" (case-insensitive) is skipped at every level, so a
		/// backup kept under the source is not copied into itself.
		/// </summary>
		public static void BackupRegistry(RegistryKey Source, RegistryKey Destination)
		{
			{
				foreach (string ValueName in Source.GetValueNames())
				{
					Destination.SetValue(ValueName, Source.GetValue(ValueName));
				}
			}
			{
				foreach (string SubKeyName in Source.GetSubKeyNames())
				{
					if (!SubKeyName.Equals("Backup", StringComparison.OrdinalIgnoreCase))
					{
						Controller.BackupRegistry(Source.OpenSubKey(SubKeyName), Destination.CreateSubKey(SubKeyName));
					}
				}
			}
		}

		/// <summary>
		/// Writes Source's values over Machine. It then deletes each Machine subkey whose name
		/// Source also has, except "Backup", and copies Source's tree back. Values and subkeys that
		/// only Machine has are kept.
		/// </summary>
		public static void RestoreRegistry(RegistryKey Source)
		{
			{
				foreach (string ValueName in Source.GetValueNames())
				{
					MainForm.Machine.SetValue(ValueName, Source.GetValue(ValueName));
				}
			}
			{
				foreach (string SubKeyName in Source.GetSubKeyNames())
				{
					if (!SubKeyName.Equals("Backup", StringComparison.OrdinalIgnoreCase))
					{
						MainForm.Machine.DeleteSubKeyTree(SubKeyName);
					}
				}
			}
			Controller.BackupRegistry(Source, MainForm.Machine);
		}

		/// <summary>
		/// Writes one key and then its subkeys, both in sorted order, to RegistryWriter. That
		/// writer is set up by the public overload, which must be the caller.
		/// </summary>
		private void SaveRegistry(RegistryKey Reg)
		{
			this.RegistryWriter.WriteLine(("[" + Reg.Name) + "]");
			string[] ValueNames = Reg.GetValueNames();
			Array.Sort(ValueNames);
			foreach (string ValueName in ValueNames)
			{
				// Every value is written as a quoted string. Backslashes and quotes are escaped,
				// so a\b becomes a\\b.
				this.RegistryWriter.WriteLine((((("\"" + ValueName) + "\"=\"") + Reg.GetValue(ValueName).ToString().Replace("\\", "\\\\").Replace("\"", "\\\"")) + "\""));
			}
			this.RegistryWriter.WriteLine();
			string[] SubKeyNames = Reg.GetSubKeyNames();
			Array.Sort(SubKeyNames);
			foreach (string SubKeyName in SubKeyNames)
			{
				this.SaveRegistry(Reg.OpenSubKey(SubKeyName));
			}
		}

		public void SaveRegistry(string Name)
		{
			// Writes UTF-16, the encoding the "Version 5.00" registry file header goes with.
			// Unlike the backup copy, this export includes "Backup" subkeys.
			this.RegistryWriter = new StreamWriter(Name, false, new UnicodeEncoding());
			this.RegistryWriter.WriteLine("Windows Registry Editor Version 5.00");
			this.RegistryWriter.WriteLine();
			this.SaveRegistry(MainForm.Machine);
			this.RegistryWriter.Close();
		}

		/// <summary>
		/// Builds a key name such as "[SHIFT][CTRL]F5", always in Shift, Ctrl, Alt order, and binds
		/// it to LinkName. The binding is made only when the key has no link yet, so an existing
		/// binding is kept.
		/// </summary>
		public void SetKey(bool Shift, bool Ctrl, bool Alt, Keys Key, string LinkName)
		{
			string KeyPair = "";
			if (Shift)
			{
				KeyPair += "[SHIFT]";
			}
			if (Ctrl)
			{
				KeyPair += "[CTRL]";
			}
			if (Alt)
			{
				KeyPair += "[ALT]";
			}
			KeyPair += Key.ToString();
			RegistryKey K = this.RadTI.KeyboardReg.CreateSubKey(KeyPair);
			if ((K.GetValue("Link", "").ToString().Length == 0))
			{
				K.SetValue("Enabled", "True");
				K.SetValue("Link", LinkName);
			}
		}

		/// <summary>The main path's program as it was read: a line read as several blocks (one Index) comes once.</summary>
		private IEnumerable<string> ProgramLines()
		{
			// A block with Index 0 is always returned. A nonzero Index is returned only where it
			// differs from the block before.
			for (int Block = 1; Block <= this.RadPC.MainPath.BlockCount; Block++)
				if (this.RadPC.MainPath.BlockArray[Block].Index == 0 || this.RadPC.MainPath.BlockArray[Block].Index != this.RadPC.MainPath.BlockArray[Block - 1].Index)
					yield return this.RadPC.MainPath.BlockArray[Block].Text;
		}

		/// <summary>
		/// Writes each program line with its characters permuted by bytes from a Random seeded with
		/// Serial. The same serial yields the same byte sequence, and the lines must be taken in
		/// the same order. Returns false, writing nothing, when there are no blocks, and also
		/// returns false after showing the error when writing fails.
		/// </summary>
		public bool Encode(string DestName, int Serial)
		{
			if ((this.RadPC.MainPath.BlockCount < 1))
			{
				return false;
			}
			try
			{
				Random R = new Random(Serial);
				StreamWriter DestWrite = new StreamWriter(DestName);
				foreach (string Line in this.ProgramLines())
				{
					string Text = Line;
					if ((Text.Length > 1))
					{
						// Lines of one character or none are written unchanged and draw no bytes.
						byte[] RB = new byte[Text.Length];
						R.NextBytes(RB);
						char[] Chars = Text.ToCharArray();
						// Swaps from the last character down. For "G1X5" with byte 10 at index 3,
						// (3+10)%4 is 1, so characters 3 and 1 swap. Undoing this draws the same
						// bytes and swaps from index 0 upward.
						for (int Char = (Text.Length - 1); Char >= 0; Char--)
						{
							int CharPosition = ((Char + RB[Char]) % Text.Length);
							char C = Chars[CharPosition];
							Chars[CharPosition] = Chars[Char];
							Chars[Char] = C;
						}
						Text = new string(Chars);
					}
					DestWrite.WriteLine(Text);
				}
				DestWrite.Close();
				return true;
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message);
				return false;
			}
		}
	}
}
