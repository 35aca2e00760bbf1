using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using JalreRio;

namespace DalleRa {
	public partial class Interface {

		#region Command flags and types

		/// <summary>What a command handler is asked to do. Timer = 6 is the value RadPC.SetTimer hands back.</summary>
		public enum Flag { Enabled = 1, Get, Set, Down, Up, Timer, Initialize, Save }

		[Flags]
		public enum CommandType {
			None = 0, Button = 1, Parameter = 2, SaveOff = Button | Parameter, NewParameter = 4,
			OutPort = 8, InPort = 16, Analog = 32, AnalogMode = 64, Initialize = 128, TempSaveOff = 256,
			ExecuteOnClick = 512, BackToolWindow = 1024
		}

		/// <summary>None is what AddCommand gives when no life is passed.</summary>
		public enum CommandLife { None, Permanent, GoodForStep, DynamicIfRunned, DynamicIfStopped }

		[Flags]
		public enum Updates {
			Enabled = 1, Indicators = 2, Data = 4, ProgressBar = 8, File = 16, ToolPath = 32, Reference = 64,
			Outports = 128, Locations = 256, Status = 512, All = 1023
		}

		#endregion

		public delegate void Method(Link Link, Flag Flag);
		public delegate void T100msEvent();
		public delegate void First1000msEvent();
		public delegate void ReferenceEvent(int Reference);
		public delegate void FileOpenedEvent();
		public delegate void SetThemeEvent();
		public delegate void RunFromHereEvent(int Block);

		/// <summary>A registered command: its name, handler and kind.</summary>
		public class Command {
			public string Name;
			public Method Method;
			public CommandType Type;
			public CommandLife Life;
			public bool Changed;
			public bool TempBool;
			public int TempInt;
			int myStart = Environment.TickCount;

			public Command(string Name, Method Method, CommandType Type, CommandLife Life) {
				this.Name = Name; this.Method = Method; this.Type = Type; this.Life = Life;
			}
			/// <summary>Milliseconds since the last TimerStart.</summary>
			public int RelativeTime { get { return Environment.TickCount - myStart; } }
			public void TimerStart() { myStart = Environment.TickCount; }
			/// <summary>Makes RelativeTime so large that the next delay check passes.</summary>
			public void TimerJump() { myStart = Environment.TickCount - int.MaxValue / 2; }
		}

		/// <summary>One binding of a command: an element, a key, an M-code or a stored link.</summary>
		public class Link {
			public Command Command;
			public double Value, Time, Step, Min, Max;
			public int Arg, Index, PIndex, Group, Temp, Precision;
			public bool Enabled, NC, Interrupt, Init;
			public Driver.IOPin Port, MPort;
			public Driver.AxisFlag Mask;
			public LAxis[] Axis;
			public string[] Args;
			public string Text, Format;
			public Control Parent;
			public RegistryKey Reg;
			public Image UImage, DImage;
			public CommandType Type;
			public uint Code;

			public Link(Command Command) {
				this.Command = Command;
				if (Command != null) Type = Command.Type;
			}
		}

		public struct LAxis {
			public int Index, PIndex, Sign;
			public LAxis(int Index, int PIndex, int Sign) { this.Index = Index; this.PIndex = PIndex; this.Sign = Sign; }
		}

		/// <summary>A G/M code of the interrupt list; Value is NaN for a code without a number.</summary>
		public struct IntStruct {
			public Link Link;
			public double Value;
			public IntStruct(Link Link) : this(Link, double.NaN) { }
			public IntStruct(Link Link, double Value) { this.Link = Link; this.Value = Value; }
		}

		public class InterruptsClass {
			public IntStruct[] LInt, CInt;
			public InterruptsClass(IntStruct[] LInt, IntStruct[] CInt) { this.LInt = LInt; this.CInt = CInt; }
		}

		public class DXFFeatures {
			public string Color, Code;
			public float FeedFactor;
			public bool Traverse, Enabled;
			public int Offset;
		}

		public enum RTCPTypes { None, AC, BC, AB, ARotaryB, A_Only, B_Only }

		public enum Jogs { Pointer, _Pointer, _J, _K }

		public class Extensions {
			public string Text;
		}

		/// <summary>A registry sub-key name split into its kind and number, e.g. "Tab3" = ("tab", 3).</summary>
		public struct KeyIndex {
			public string Key;
			public int Index;
		}

		/// <summary>One page of the display and its tab button.</summary>
		internal class Tabs {
			public RegistryKey Reg;
			public Panel Panel;
			public Button Button;
			public int Index;
			public bool Locked;
			public Rectangle ButtonBound, ActiveButtonBound, GCodeBoxBound, ToolPathBoxBound;
			public GCodeBox GCodeBox;
			public ToolPathBox ToolPathBox;
			public LocationBox LocationBox, RelativeLocationBox;
		}
	}
}
