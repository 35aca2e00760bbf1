/*
 * Resolves text command references to Link objects, runs commands through them, and builds signal
 * lamps and scroll bars from registry keys, attaching a Link to each control so the control can
 * drive its command. GetLink parses a "name,args" string against the Commands table. The
 * InvokeCommand family asks the command's Method whether it is enabled (Flag.Enabled), and only
 * then calls it with Down, Up or a given flag, or hands the Link to RadPC.SetTimer. The Set*
 * builders store the Link in the control's Tag, and the scroll handlers read it back from there on
 * each value change.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using JalreRio;
using System.Text.RegularExpressions;

namespace DalleRa {
	public partial class Interface {

		public event SetThemeEvent SetTheme;

#region Methods

		/// <summary>
		/// Looks up a command by the part before the first comma, compared case-insensitively under
		/// Registry.Culture, and returns a fresh Link for it. Returns null when the string is
		/// blank, the name part is empty, the argument part is empty, or no command matches. The
		/// text after the comma is tried as quoted text, marker indexes, axis names, a bit list and
		/// a single bit, in that order. With no comma the Link is a Boolean one.
		/// </summary>
		public Link GetLink(string Name) {

			Name = Name.Trim();
			if (Name.Length == 0) { return null; }

			string[] Split;
			// Only the first comma splits, and later commas stay in the argument part, so
			// "Jog,X,Y" gives name "jog" and arguments "X,Y". The argument part keeps its case
			// here and is uppercased later.
			if (Name.Contains(',')) {
				int k = Name.IndexOf(',');
				Split = new string[] { Name.Substring(0, k).ToLower(Registry.Culture), Name.Substring(k + 1) };
			} else {
				Split = new string[] { Name.ToLower(Registry.Culture) };
			}

			Name = Split[0];
			if (Name.Length == 0) { return null; }

			for (int k = 0; k < CommandCount; k++) {
				Command Command = Commands[k];
				if (Command.Name.ToLower(Registry.Culture) == Name) {
					// Changed is set on the matched Command each time a Link is built for it,
					// whether or not the Link is used afterwards.
					Command.Changed = true;

					Link Link = new Link(Command);
					if (Split.Length > 1) {
						// Arguments[]
						string ArgsStr = Split[1];
						// Args keeps the raw comma-split arguments for every form except quoted
						// text, which replaces it below.
						Link.Args = ArgsStr.Split(',');

						// In the quoted form every double quote is removed, not only the outer
						// pair. The whole remainder, commas included, becomes Text and the sole
						// entry of Args, with no further parsing.
						if (ArgsStr.StartsWith("\"")) {
							// "..."
							Link.Text = ArgsStr.Replace("\"", "");
							Link.Args = new string[] { Link.Text };
							return Link;
						}
						
						// Args
						Name = ArgsStr.ToUpper(Registry.Culture);
						// A trailing comma with nothing after it, such as "Jog,", ends here with
						// null rather than a Boolean Link.
						if (Name.Length == 0) { return null; }

						// Any M in the uppercased arguments, not only a leading one, selects the
						// marker form. Each part's first character is skipped before parsing, so
						// "M3,P2" sets Index 3 and PIndex 2. A part that does not parse leaves 0.
						if (Name.Contains('M')) {
						// Marker(index)
							Split = Name.Split(',');
							int.TryParse(Split[0].Substring(1), out Link.Index);
							if (Split.Length > 1) {
								int.TryParse(Split[1].Substring(1), out Link.PIndex);
							}
							return Link;
						}

						// In the axis form, each axis in RadPC.Axes whose Index equals its slot
						// and whose Name appears anywhere in the arguments is collected, and its
						// Mask is ORed into Link.Mask. Its position in RadPC.MainPath.Axes is
						// looked up, with -1 when it is absent. Its sign is -1 when the name is
						// directly preceded by a minus, so "-X" gives -1 and "X" gives 1. aAxis
						// has room for eight matches.
						int cAxis = 0;
						LAxis[] aAxis = new LAxis[8];
						if (RadPC.Axes != null) {
							for (int k1 = 0; k1 < RadPC.AxisCount; k1++) {
								Axis Axis = RadPC.Axes[k1];
								if (Axis.Index == k1 && Name.Contains(Axis.Name)) {
									Link.Mask |= Axis.Mask;
									int kAxis = -1;
									for (int k2 = 0; k2 < RadPC.MainPath.AxisCount; k2++) {
										if (RadPC.MainPath.Axes[k2] == Axis) {
											kAxis = k2;
											break;
										}
									}
									aAxis[cAxis] = new LAxis(
										Axis.Index, kAxis, Name.Contains('-' + Axis.Name) ? -1 : 1
									);
									cAxis++;
								}
							}
						}

						// The matches are copied into an array of exact length. The first match,
						// in RadPC.Axes order rather than argument order, supplies Arg, Index,
						// PIndex and a one-bit Code; if its Index is 2, Code is 1u << 2 = 4.
						if (cAxis > 0) {
							Link.Axis = new LAxis[cAxis];
							for (int k1 = 0; k1 < cAxis; k1++) {
								Link.Axis[k1] = aAxis[k1];
							}
							Link.Arg = aAxis[0].Sign;
							Link.Index = aAxis[0].Index;
							Link.PIndex = aAxis[0].PIndex;
							Link.Code = (1u << Link.Index);
							return Link;
						}

						// Bits(index,index...)
						Split = Name.Split('|', ',');
						if (Split.Length > 1) {
							for (int k1 = 0; k1 < Split.Length; k1++) {
								int.TryParse(Split[k1], out Link.Arg);
								if (Link.Arg > 0 && Link.Arg < 33) {
									Link.Index = Link.Arg - 1;
									Link.Port |= (Driver.IOPin)(1 << Link.Index);
									Link.Code = (uint)Link.Port;
								} else if (Link.Arg < 0 && Link.Arg > -33) {
									Link.Index = (-Link.Arg) - 1;
									Link.MPort |= (Driver.IOPin)(1 << Link.Index);
								}
							}
							return Link;
						} else {
							// Bit
							int.TryParse(Name, out Link.Arg);
							// In the single-bit form, the sign picks Port or MPort and the
							// magnitude picks the bit, so "-5" gives Index 4, Code 16 and MPort
							// 16. A value of 0, one beyond 32, or unparsable text still returns
							// the Link, with Arg set and no bit chosen.
							int bit = Math.Abs(Link.Arg);
							if (bit > 0 && bit < 33) {
								Link.Index = bit - 1;
								Link.Code = (1u << Link.Index);
								if (Link.Arg >= 0) {
									Link.Port = (Driver.IOPin)Link.Code;
								} else {
									Link.MPort = (Driver.IOPin)Link.Code;
								}
							}
							return Link;
						}
					} else {
						// Boolean
						Link.Code = uint.MaxValue;
						// With no argument part, Code is uint.MaxValue, with every bit set.
						return Link;
					}
				}
			}
			// Reached when no command name matched, including when CommandCount is 0.
			return null;
		}

		/// <summary>
		/// The string overloads call GetLink on every call, so each works on a fresh Link and marks
		/// the command Changed. They return false when the name does not resolve.
		/// </summary>
		public bool InvokeCommand(string Command, bool CheckEnabled, Flag Flag) {
			return InvokeCommand(GetLink(Command), CheckEnabled, Flag);
		}
		public bool InvokeCommand(string Command, bool CheckEnabled, int Arg) {
			return InvokeCommand(GetLink(Command), CheckEnabled, Arg);
		}
		public bool InvokeCommand(string Command, bool CheckEnabled, double Value) {
			return InvokeCommand(GetLink(Command), CheckEnabled, Value);
		}

		// Return ok or not.
		public bool InvokeCommand(Link Link, bool CheckEnabled, int Arg, double Value) {
			if (Link == null) {
				return false;
			} else {
				// Enabled is cleared, and the Method is called with Flag.Enabled so it can set
				// Enabled back to true; only then is it called with Flag.Down. Arg and Value are
				// written first so the enabled test can see them. The result is false when the
				// command leaves Enabled false.
				if (CheckEnabled) {
					Link.Value = Value;
					Link.Arg = Arg;
					Link.Enabled = false;
					Link.Command.Method(Link, Flag.Enabled);
					if (Link.Enabled) { Link.Command.Method(Link, Flag.Down); return true; }
				} else {
					// Without the check the Method gets Down directly, and the result is always
					// true.
					Link.Value = Value;
					Link.Arg = Arg;
					Link.Command.Method(Link, Flag.Down);
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Same steps as the four-argument overload, but only Arg is written; Value keeps whatever
		/// the Link already holds.
		/// </summary>
		public bool InvokeCommand(Link Link, bool CheckEnabled, int Arg) {
			if (Link == null) {
				return false;
			} else {
				if (CheckEnabled) {
					Link.Arg = Arg;
					Link.Enabled = false;
					Link.Command.Method(Link, Flag.Enabled);
					if (Link.Enabled) { Link.Command.Method(Link, Flag.Down); return true; }
				} else {
					Link.Arg = Arg;
					Link.Command.Method(Link, Flag.Down);
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Writes only Value; Arg is left as GetLink or an earlier call set it.
		/// </summary>
		public bool InvokeCommand(Link Link, bool CheckEnabled, double Value) {
			if (Link == null) {
				return false;
			} else {
				if (CheckEnabled) {
					Link.Value = Value;
					Link.Enabled = false;
					Link.Command.Method(Link, Flag.Enabled);
					if (Link.Enabled) { Link.Command.Method(Link, Flag.Down); return true; }
				} else {
					Link.Value = Value;
					Link.Command.Method(Link, Flag.Down);
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Passes the caller's Flag to the Method instead of Down. Flag.Enabled still names the
		/// enum member even though the parameter is also called Flag.
		/// </summary>
		public bool InvokeCommand(Link Link, bool CheckEnabled, Flag Flag) {
			if (Link == null) {
				return false;
			} else {
				if (CheckEnabled) {
					Link.Enabled = false;
					Link.Command.Method(Link, Flag.Enabled);
					if (Link.Enabled) { Link.Command.Method(Link, Flag); return true; }
				} else {
					Link.Command.Method(Link, Flag);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Value is written before the branch, so it is set whether or not the enabled test runs.
		/// </summary>
		public bool InvokeCommand(string Command, bool CheckEnabled, Flag Flag, double Value) {
			Link Link = GetLink(Command);
			if (Link == null) {
				return false;
			} else {
				Link.Value = Value;
				if (CheckEnabled) {
					Link.Enabled = false;
					Link.Command.Method(Link, Flag.Enabled);
					if (Link.Enabled) { Link.Command.Method(Link, Flag); return true; }
				} else {
					Link.Command.Method(Link, Flag);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The timer overloads always run the enabled test, with no CheckEnabled switch. If the
		/// command is enabled, they do not call the Method but pass the Link, the Interval and the
		/// flag as an int to RadPC.SetTimer.
		/// </summary>
		public bool InvokeCommand(Link Link, Flag Flag, int Arg, int Interval) {
			// Check Enabled
			if (Link == null) {
				return false;
			} else {
				Link.Arg = Arg;
				Link.Enabled = false;
				Link.Command.Method(Link, Flag.Enabled);
				if (Link.Enabled) { RadPC.SetTimer(Link, Interval, (int)Flag); return true; }
			}
			return false;
		}

		public bool InvokeCommand(Link Link, Flag Flag, int Interval) {
			// Check Enabled
			if (Link == null) {
				return false;
			} else {
				Link.Enabled = false;
				Link.Command.Method(Link, Flag.Enabled);
				if (Link.Enabled) { RadPC.SetTimer(Link, Interval, (int)Flag); return true; }
			}
			return false;
		}

		public bool InvokeCommand(string Command, Flag Flag, int Interval) {
			// Check Enabled
			Link Link = GetLink(Command);
			if (Link == null) {
				return false;
			} else {
				Link.Enabled = false;
				Link.Command.Method(Link, Flag.Enabled);
				if (Link.Enabled) { RadPC.SetTimer(Link, Interval, (int)Flag); return true; }
			}
			return false;
		}
		/// <summary>
		/// Sends Down at once when the command is enabled, then hands the Link to RadPC.SetTimer
		/// with no interval or flag.
		/// </summary>
		public bool InvokeCommand(Link Link) {
			// Check Enabled
			if (Link == null) {
				return false;
			} else {
				Link.Enabled = false;
				Link.Command.Method(Link, Flag.Enabled);
				if (Link.Enabled) { Link.Command.Method(Link, Flag.Down); RadPC.SetTimer(Link); return true; }
			}
			return false;
		}

		/// <summary>
		/// Only asks the command whether it is enabled; no action flag is ever sent.
		/// </summary>
		public bool InvokeCommandEnabled(Link Link) {
			// Check Enabled
			if (Link == null) {
				return false;
			} else {
				Link.Enabled = false;
				Link.Command.Method(Link, Flag.Enabled);
				return Link.Enabled;
			}
		}

		/// <summary>
		/// Same as the timer overloads, with a fixed Interval of 50.
		/// </summary>
		public bool InvokeDelayedCommand(Link Link, Flag Flag) {
			// Check Enabled
			if (Link == null) {
				return false;
			} else {
				Link.Enabled = false;
				Link.Command.Method(Link, Flag.Enabled);
				if (Link.Enabled) { RadPC.SetTimer(Link, 50, (int)Flag); return true; }
			}
			return false;
		}

		public bool InvokeDelayedCommand(string Command, Flag Flag) {
			// Check Enabled
			Link Link = GetLink(Command);
			if (Link == null) {
				return false;
			} else {
				Link.Enabled = false;
				Link.Command.Method(Link, Flag.Enabled);
				if (Link.Enabled) { RadPC.SetTimer(Link, 50, (int)Flag); return true; }
			}
			return false;
		}
		
		/// <summary>
		/// A Down of true sends Flag.Down and false sends Flag.Up, so a press and a release can go
		/// through the same call.
		/// </summary>
		public bool InvokeCommand(Link Link, bool CheckEnabled, bool Down) {
			if (Link == null) {
				return false;
			} else {
				if (CheckEnabled) {
					Link.Enabled = false;
					Link.Command.Method(Link, Flag.Enabled);
					if (Link.Enabled) { Link.Command.Method(Link, Down ? Flag.Down : Flag.Up); return true; }
				} else {
					Link.Command.Method(Link, Down ? Flag.Down : Flag.Up);
					return true;
				}
			}
			return false;
		}

#endregion

#region Editor support

		/// <summary>
		/// Creates a signal lamp from a registry key and places it behind its siblings in Controls.
		/// With VisualStyle the lamp is a NewSignal drawn from generated images; otherwise it is a
		/// classic Signal showing a GetImage picture. In both cases a Link from the [signal] entry
		/// goes into Tag when NormalMode allows it and the lamp is enabled.
		/// </summary>
		private void SetSignal(Microsoft.Win32.RegistryKey Reg, Control.ControlCollection Controls) {
			if (VisualStyle) {
				NewSignal Signal = new NewSignal();
				Controls.Add(Signal);
				Signal.SendToBack();
				Signal.Bounds = GetRect(Reg);

				Color BackColor = Registry.GetColor(Reg, "BackColor", Signal.BackColor);
				// BorderColor falls back to the control's own default back color, not to the
				// BackColor just read.
				Color BorderColor = Registry.GetColor(Reg, "BorderColor", Signal.BackColor);

				Signal.ForeColor = Registry.GetColor(Reg, "ForeColor", SystemColors.ControlText);
				Signal.Font = Registry.GetFont(Reg, Platform.Font);
				Signal.TextAlign = Registry.GetContentAlign(Reg, "TextAlign", ContentAlignment.MiddleLeft);
				Signal.ImageAlign = Registry.GetContentAlign(Reg, "ImageAlign", ContentAlignment.MiddleRight);
				Signal.Margin = new Padding(0);
				Signal.Padding = new Padding(Registry.GetInt(Reg, "Padding", 0));
				// The text is kept in a local and drawn into the generated images instead of being
				// set on the control.
				string Text = DIS(Registry.GetStr(Reg, "Text", ""));

				NewSignal.SignalColors SignalColor;
				// The parse ignores case, and on an unrecognised name TryParse leaves the enum's
				// default value.
				Enum.TryParse(Registry.GetStr(Reg, "SignalColor", "Green", "Green,Red,Yellow"), true, out SignalColor);
				Signal.SignalColor = SignalColor;

				Signal.RecType = false;
				// The rectangle shape is honoured only when Lanlalin or BRAVOLIO is set; otherwise
				// RecType stays false whatever the key says.
				if ((Lanlalin || BRAVOLIO) && Registry.GetBool(Reg, "RectangleType", false)) {
					Signal.RecType = true;
				}

				// In edit mode the images are rebuilt on every resize so the lamp follows its new
				// size. Outside edit mode they are built once, below, at the size taken from
				// GetRect.
				if (EditMode) {
					// Graphic resizing
					Signal.SizeChanged += (object sender, EventArgs e) => {
						GenerateNewSignalImages(Signal, BackColor, BorderColor, Text);
						SetNewSignalImage(Signal);
					};
				}

				GenerateNewSignalImages(Signal, BackColor, BorderColor, Text);
				SetNewSignalImage(Signal);

				// Utilities

				Signal.Enabled = Registry.GetBool(Reg, "Enabled", true);

				int Group = Registry.GetInt(Reg, "Group", 0);

				// A failed Link lookup disables the lamp and returns before any change handlers
				// are wired.
				if (NormalMode(Signal, Reg, "[signal]")) {
					if (Signal.Enabled) {
						Link Link = GetLink(Reg, "[signal]");
						if (Link == null) {
							Signal.Enabled = false;
							return;
						}

						// Image refresh on enable and on signal changes is wired only for lamps
						// that got a Link.
						Signal.EnabledChanged += (object sender, EventArgs e) => {
							SetNewSignalImage(Signal);
						};
						Signal.SignalChanged += (bool SignalOn) => {
							SetNewSignalImage(Signal);
						};

						// The Link records its key, its control and its group, and Tag points back
						// from the control to the Link.
						Link.Reg = Reg;
						Link.Parent = Signal;
						Link.Group = Group;
						Signal.Tag = Link;
					}
				}

			} else {
				// In the classic branch, colors, text and image are set on the Signal itself, and
				// no resize or change handlers are wired.
				Signal Signal = new Signal();
				Controls.Add(Signal);
				Signal.SendToBack();
				Signal.Bounds = GetRect(Reg);

				Signal.BackColor = Registry.GetColor(Reg, "BackColor", Signal.BackColor);
				Signal.ForeColor = Registry.GetColor(Reg, "ForeColor", SystemColors.ControlText);
				Signal.Font = Registry.GetFont(Reg, Platform.Font);
				Signal.TextAlign = Registry.GetContentAlign(Reg, "TextAlign", ContentAlignment.MiddleLeft);
				Signal.ImageAlign = Registry.GetContentAlign(Reg, "ImageAlign", ContentAlignment.MiddleRight);
				Signal.Text = DIS(Registry.GetStr(Reg, "Text", ""));

				Signal.RecType = false;
				if ((Lanlalin || BRAVOLIO) && Registry.GetBool(Reg, "RectangleType", false)) {
					Signal.RecType = true;
				}

				// GetImage is sized from the bounds set above, so Bounds must be assigned first.
				Signal.Image = GetImage(Reg, Signal.Size);

				// Utilities

				Signal.Enabled = Registry.GetBool(Reg, "Enabled", true);

				int Group = Registry.GetInt(Reg, "Group", 0);

				Signal.SignalColors SignalColor;
				Enum.TryParse(Registry.GetStr(Reg, "SignalColor", "Green", "Green,Red,Yellow"), true, out SignalColor);
				Signal.SignalColor = SignalColor;

				if (NormalMode(Signal, Reg, "[signal]")) {
					if (Signal.Enabled) {
						Link Link = GetLink(Reg, "[signal]");
						if (Link == null) {
							Signal.Enabled = false;
							return;
						}

						Link.Reg = Reg;
						Link.Parent = Signal;
						Link.Group = Group;
						Signal.Tag = Link;
					}
				}
			}

		}

		/// <summary>
		/// Builds a vertical scroll bar in front of its siblings. It is either a rounded
		/// VisualStyle bar whose track and slider are drawn from generated images, or a classic bar
		/// styled from registry colors. When a [value] Link is attached, ValueChanged is routed to
		/// VScrollValueChanged.
		/// </summary>
		private void SetVScroll(Microsoft.Win32.RegistryKey Reg, Control.ControlCollection Controls) {
			if (VisualStyle) {
				Color BackColor = Registry.GetColor(Reg, "BackColor", Color.DarkGray);
				Color SBackColor = Registry.GetColor(Reg, "SliderBackColor", Color.Silver);
				Color BorderColor = Registry.GetColor(Reg, "BorderColor", Color.White);
				Color ForeColor = Registry.GetColor(Reg, "ForeColor", Color.Black);

				VerticalScrollBar VScrollBar = new VerticalScrollBar(CornerRadius, BackColor, BorderColor, ForeColor);
				Controls.Add(VScrollBar);
				VScrollBar.BringToFront();
				// Track and slider images depend on the slider's size, so they are rebuilt
				// whenever it changes. The handler is attached before Bounds is set below, so a
				// size change caused by that assignment is already drawn.
				VScrollBar.SliderSizeChanged += () => {
					// VScroll
					GenerateVScrollImages(VScrollBar, BackColor, BorderColor);
					// Slider
					GenerateNewButtonImages(VScrollBar.Slider, SBackColor, BorderColor, null, null, true);

					// Draw
					SetNewVScrollImage(VScrollBar);
					SetNewButtonImage(VScrollBar.Slider, 0);
				};
				VScrollBar.Bounds = GetRect(Reg);

				VScrollBar.TextFormat = Registry.GetStr(Reg, "TextFormat", "#0");
				VScrollBar.Font = Registry.GetFont(Reg, Platform.Font);

				VScrollBar.Slider.TextAlign = Registry.GetContentAlign(Reg, "TextAlign", ContentAlignment.MiddleCenter);
				VScrollBar.Slider.ImageAlign = Registry.GetContentAlign(Reg, "ImageAlign", ContentAlignment.MiddleCenter);
				VScrollBar.Text = DIS(Registry.GetStr(Reg, "Text", ""));

				VScrollBar.Slider.FlatStyle = FlatStyle.Flat;
				VScrollBar.Slider.FlatAppearance.BorderSize = 0;
				VScrollBar.Slider.FlatAppearance.MouseOverBackColor = VScrollBar.Slider.FlatAppearance.MouseDownBackColor = VScrollBar.Slider.BackColor = Color.Transparent;

				// MouseEnter is captured by the handlers and records hover (1) or not (0), so
				// MouseUp and EnabledChanged can restore the right image; a press shows state 2.
				int MouseEnter = 0;
				VScrollBar.Slider.MouseDown += (object sender, MouseEventArgs e) => { SetNewButtonImage(VScrollBar.Slider, 2); };
				VScrollBar.Slider.MouseUp += (object sender, MouseEventArgs e) => { SetNewButtonImage(VScrollBar.Slider, MouseEnter); };
				VScrollBar.Slider.MouseEnter += (object sender, EventArgs e) => { SetNewButtonImage(VScrollBar.Slider, 1); MouseEnter = 1; };
				VScrollBar.Slider.MouseLeave += (object sender, EventArgs e) => { SetNewButtonImage(VScrollBar.Slider, 0); MouseEnter = 0; };
				VScrollBar.Slider.EnabledChanged += (object sender, EventArgs e) => { SetNewButtonImage(VScrollBar.Slider, MouseEnter); };
				VScrollBar.EnabledChanged += (object sender, EventArgs e) => { SetNewVScrollImage(VScrollBar); };

				// The bar starts with the same fixed SetRange values used in the classic branch
				// and in SetHScroll.
				VScrollBar.SetRange(0d, 100d, 10d, 0d);

				// Utilities

				VScrollBar.Enabled = Registry.GetBool(Reg, "Enabled", true);

				int Group = Registry.GetInt(Reg, "Group", 0);

				// ValueChanged is subscribed only after the Link is in Tag, so on this path the
				// handler finds a Link.
				if (NormalMode(VScrollBar, Reg, "[value]")) {
					if (VScrollBar.Enabled) {
						Link Link = GetLink(Reg, "[value]");
						if (Link == null) {
							VScrollBar.Enabled = false;
							return;
						}

						Link.Reg = Reg;
						Link.Parent = VScrollBar;
						Link.Group = Group;
						VScrollBar.Tag = Link;

						VScrollBar.ValueChanged += VScrollValueChanged;
					}
				}

			} else {
				VerticalScrollBar VScrollBar = new VerticalScrollBar();
				Controls.Add(VScrollBar);
				VScrollBar.BringToFront();
				VScrollBar.Bounds = GetRect(Reg);

				VScrollBar.TextFormat = Registry.GetStr(Reg, "TextFormat", "#0");
				VScrollBar.BackColor = Registry.GetColor(Reg, "BackColor", SystemColors.ScrollBar);
				VScrollBar.Slider.BackColor = Registry.GetColor(Reg, "BackColor2", SystemColors.Control);
				// Without a BackColor2 key, the slider uses the system visual style instead of the
				// default color read above.
				if (!Registry.GetExist(Reg, "BackColor2")) {
					VScrollBar.Slider.UseVisualStyleBackColor = true;
				}
				VScrollBar.ForeColor = Registry.GetColor(Reg, "ForeColor", SystemColors.ControlText);
				// ForeColor2 defaults to the bar's ForeColor, so the line setting that must come
				// first.
				VScrollBar.Slider.ForeColor = Registry.GetColor(Reg, "ForeColor2", VScrollBar.ForeColor);
				VScrollBar.Font = Registry.GetFont(Reg, Platform.Font);

				VScrollBar.Slider.TextAlign = Registry.GetContentAlign(Reg, "TextAlign", ContentAlignment.MiddleCenter);
				VScrollBar.Slider.ImageAlign = Registry.GetContentAlign(Reg, "ImageAlign", ContentAlignment.MiddleCenter);
				VScrollBar.Slider.Text = DIS(Registry.GetStr(Reg, "Text", ""));
				// The slider image is sized to the whole bar, not to the slider.
				VScrollBar.Slider.Image = GetImage(Reg, VScrollBar.Size);

				VScrollBar.Slider.FlatStyle = (Registry.GetBool(Reg, "Flat", false) ? FlatStyle.Flat : FlatStyle.Standard);
				VScrollBar.Slider.FlatAppearance.BorderSize = Registry.GetInt(Reg, "Border", 1);

				VScrollBar.SetRange(0d, 100d, 10d, 0d);

				// Utilities

				VScrollBar.Enabled = Registry.GetBool(Reg, "Enabled", true);

				int Group = Registry.GetInt(Reg, "Group", 0);

				if (NormalMode(VScrollBar, Reg, "[value]")) {
					if (VScrollBar.Enabled) {
						Link Link = GetLink(Reg, "[value]");
						if (Link == null) {
							VScrollBar.Enabled = false;
							return;
						}

						Link.Reg = Reg;
						Link.Parent = VScrollBar;
						Link.Group = Group;
						VScrollBar.Tag = Link;

						VScrollBar.ValueChanged += VScrollValueChanged;
					}
				}
			}
		}

		/// <summary>
		/// Builds a horizontal scroll bar the same way as the classic branch of SetVScroll, with no
		/// VisualStyle variant, and routes value changes to HScrollValueChanged.
		/// </summary>
		private void SetHScroll(Microsoft.Win32.RegistryKey Reg, Control.ControlCollection Controls) {
			HorizontalScrollBar HScrollBar = new HorizontalScrollBar();
			Controls.Add(HScrollBar);
			HScrollBar.BringToFront();
			HScrollBar.Bounds = GetRect(Reg);

			HScrollBar.TextFormat = Registry.GetStr(Reg, "TextFormat", "#0");
			HScrollBar.BackColor = Registry.GetColor(Reg, "BackColor", SystemColors.ScrollBar);
			HScrollBar.Slider.BackColor = Registry.GetColor(Reg, "BackColor2", SystemColors.Control);
			if (!Registry.GetExist(Reg, "BackColor2")) {
				HScrollBar.Slider.UseVisualStyleBackColor = true;
			}
			HScrollBar.ForeColor = Registry.GetColor(Reg, "ForeColor", SystemColors.ControlText);
			HScrollBar.Slider.ForeColor = Registry.GetColor(Reg, "ForeColor2", HScrollBar.ForeColor);
			HScrollBar.Font = Registry.GetFont(Reg, Platform.Font);

			HScrollBar.Slider.TextAlign = Registry.GetContentAlign(Reg, "TextAlign", ContentAlignment.MiddleCenter);
			HScrollBar.Slider.ImageAlign = Registry.GetContentAlign(Reg, "ImageAlign", ContentAlignment.MiddleCenter);
			HScrollBar.Slider.Text = DIS(Registry.GetStr(Reg, "Text", ""));
			HScrollBar.Slider.Image = GetImage(Reg, HScrollBar.Size);

			// Flat defaults to off, and Border gives the flat border width, with a default of 1.
			HScrollBar.Slider.FlatStyle = (Registry.GetBool(Reg, "Flat", false) ? FlatStyle.Flat : FlatStyle.Standard);
			HScrollBar.Slider.FlatAppearance.BorderSize = Registry.GetInt(Reg, "Border", 1);

			HScrollBar.SetRange(0d, 100d, 10d, 0d);

			// Utilities

			HScrollBar.Enabled = Registry.GetBool(Reg, "Enabled", true);

			int Group = Registry.GetInt(Reg, "Group", 0);

			if (NormalMode(HScrollBar, Reg, "[value]")) {
				if (HScrollBar.Enabled) {
					Link Link = GetLink(Reg, "[value]");
					if (Link == null) {
						HScrollBar.Enabled = false;
						return;
					}

					Link.Reg = Reg;
					Link.Parent = HScrollBar;
					Link.Group = Group;
					HScrollBar.Tag = Link;

					HScrollBar.ValueChanged += HScrollValueChanged;
				}
			}
		}

		// Scroll value
		private void VScrollValueChanged(VerticalScrollBar sender, double Value) {
			// Bars without a Link in Tag are ignored. The new value goes into Link.Value, the
			// Method runs with Flag.Set through Platform.Invoke, and Link.Value is then copied
			// back to the bar. The bar therefore shows the value the Link holds after the call,
			// including one the command changed.
			if (sender.Tag != null) {
				Link Link = (Link)(sender.Tag);
				Link.Value = Value;
				Platform.Invoke(Link.Command.Method, Link, Flag.Set);
				sender.Value = Link.Value;
			}
		}

		/// <summary>
		/// Horizontal twin of VScrollValueChanged, using the same order: write the value, send Set,
		/// then write the value back.
		/// </summary>
		private void HScrollValueChanged(HorizontalScrollBar sender, double Value) {
			if (sender.Tag != null) {
				Link Link = (Link)(sender.Tag);
				Link.Value = Value;
				Platform.Invoke(Link.Command.Method, Link, Flag.Set);
				sender.Value = Link.Value;
			}
		}

#endregion

	}

}
