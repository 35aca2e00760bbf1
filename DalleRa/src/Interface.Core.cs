using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Win32;
using JalreRio;
using MidaRo;

namespace DalleRa {
	/// <summary>
	/// The core of the Interface: the shared statics, the registry keys of the machine profile, the
	/// command registry and the refresh of the bound elements.
	/// </summary>
	public partial class Interface {

		#region Statics

		/// <summary>The Driver; its timer ticks come back here as Flag.Timer (or the flag given to SetTimer).</summary>
		public static Driver RadPC {
			get { return myRadPC; }
			set {
				if (myRadPC != null) myRadPC.TimerTick -= RadPC_TimerTick;
				if (myRadPC != null) myRadPC.StatusChanged -= RadPC_StatusChanged;
				myRadPC = value;
				if (value != null) value.TimerTick += RadPC_TimerTick;
				if (value != null) value.StatusChanged += RadPC_StatusChanged;
			}
		}
		static Driver myRadPC;
		static Driver.Statuses myLastStatus;
		/// <summary>A new Run, Jog or Control of the Driver refreshes the elements, once per change.</summary>
		static void RadPC_StatusChanged(Driver.Statuses Status) {
			if (Status.Run == myLastStatus.Run && Status.Jog == myLastStatus.Jog && Status.Control == myLastStatus.Control) return;
			myLastStatus = Status;
			if (StaticInterface != null) StaticInterface.Update(Updates.Enabled);
		}
		static void RadPC_TimerTick(object TimerObject, int Flag, int Time) {
			Link L = TimerObject as Link;
			if (L == null) return;
			L.Time = Time;
			L.Command.Method(L, (Flag)Flag);
		}
		public static Interface StaticInterface;
		public static TimeLock TL;
		public static MidaRo.Interpreter RadDXF = new MidaRo.Interpreter();
		public static RegistryKey DXFReg;
		/// <summary>Length of the base key's name; Registry cuts it off the type-tag keys.</summary>
		public static int BrinetoLength;
		public static float BlockWidth = 80, ScaleFactor = 1;
		public static int DisabledAlfa = 100;
		public static bool Simulation, Lanlalin, BRAVOLIO;
		/// <summary>The element key the Properties dialog edits.</summary>
		public static RegistryKey ElementReg;

		/// <summary>Message and display texts; no translation table ships, so the text is returned as it is.</summary>
		public static string MSG(string Text) { return Text; }
		public static string DIS(string Text) { return Text; }

		/// <summary>Index of the axis named Name in RadPC.Axes, or -1.</summary>
		public static int GetAxisIndex(string Name) {
			Axis A = GetAxisByName(Name);
			return A == null ? -1 : A.Index;
		}
		/// <summary>Position of the axis named Name in the main path, or -1.</summary>
		public static int GetPAxisIndex(string Name) {
			if (RadPC == null || RadPC.MainPath == null) return -1;
			for (int i = 0; i < RadPC.MainPath.AxisCount; i++)
				if (RadPC.MainPath.Axes[i] != null && string.Equals(RadPC.MainPath.Axes[i].Name, Name.Trim(), StringComparison.OrdinalIgnoreCase)) return i;
			return -1;
		}
		/// <summary>Position of the axis named Name in Path's axes, or -1.</summary>
		public static int GetPAxisIndex(ToolPath Path, string Name) {
			for (int i = 0; i < Path.AxisCount; i++)
				if (Path.Axes[i] != null && string.Equals(Path.Axes[i].Name, Name.Trim(), StringComparison.OrdinalIgnoreCase)) return i;
			return -1;
		}
		public static Axis GetAxisByName(string Name) {
			if (RadPC == null || RadPC.Axes == null) return null;
			for (int i = 0; i < RadPC.AxisCount; i++)
				if (RadPC.Axes[i] != null && string.Equals(RadPC.Axes[i].Name, Name.Trim(), StringComparison.OrdinalIgnoreCase)) return RadPC.Axes[i];
			return null;
		}

		public static void Restart() { Application.Restart(); }

		#endregion

		#region Registry keys

		public RegistryKey Machine, Display, GCodeReg, Parameters, FormsReg, KeyboardReg, JoystickReg, Remote, Laser;

		/// <summary>Builds the interface of one machine profile on Platform (the main form).</summary>
		public Interface(RegistryKey Machine, Form Platform) {
			StaticInterface = this;
			Interface.Platform = Platform;
			this.Machine = Machine;
			Display = Machine.CreateSubKey("Display");
			GCodeReg = Machine.CreateSubKey("GCode");
			Parameters = Machine.CreateSubKey("General");
			FormsReg = Machine.CreateSubKey("Forms");
			KeyboardReg = Machine.CreateSubKey("Keyboard");
			JoystickReg = Machine.CreateSubKey("Joystick");
			Remote = Machine.CreateSubKey("Remote");
			Laser = Machine.CreateSubKey("Laser");
			DXFReg = Machine.CreateSubKey("DXF");
			SetDXF();
			Interrupts.Add(new InterruptsClass(null, null));
			ReadProgramSettings();

			myTimer.Interval = 100;
			myTimer.Tick += myTimer_Tick;
			myTimer.Start();
		}

		#endregion

		#region Command registry

		public List<Command> Commands = new List<Command>();
		public int CommandCount { get { return Commands.Count; } }

		public Command AddCommand(string Name, Method Method) { return AddCommand(Name, Method, CommandType.None, CommandLife.None); }
		public Command AddCommand(string Name, Method Method, CommandType Type) { return AddCommand(Name, Method, Type, CommandLife.None); }
		public Command AddCommand(string Name, Method Method, CommandType Type, CommandLife Life) {
			Command C = new Command(Name, Method, Type, Life);
			Commands.Add(C);
			return C;
		}

		Command FindCommand(string Name) {
			return Commands.Find(C => string.Equals(C.Name, Name, StringComparison.OrdinalIgnoreCase));
		}
		public void ChangeCommandMethod(string Name, Method Method) { Command C = FindCommand(Name); if (C != null) C.Method = Method; }
		public void ChangeCommandType(string Name, CommandType Type) { Command C = FindCommand(Name); if (C != null) C.Type = Type; }
		public void ChangeCommandLife(string Name, CommandLife Life) { Command C = FindCommand(Name); if (C != null) C.Life = Life; }

		/// <summary>The link that the element key names in its "Link" value; Range is the editor's type tag.</summary>
		public Link GetLink(RegistryKey Reg, string Range) {
			return GetLink(Registry.GetStr(Reg, "Link", "", Range));
		}

		/// <summary>Enabled, then Down, as a button press does.</summary>
		public bool InvokeCommand(string Command) {
			return InvokeCommand(GetLink(Command), true, Flag.Down);
		}

		/// <summary>
		/// Refreshes every bound element: asks Enabled, then Get, and shows the answer. The mask only
		/// selects the views that are not elements (progress bar, G-code box, tool path).
		/// </summary>
		public void Update(Updates Updates) {
			if (Platform == null) return;
			UpdateControls(Platform.Controls);
			// A new status (reset, rerun) changes which blocks are drawn as done.
			if ((Updates & (Updates.File | Updates.ToolPath | Updates.Reference | Updates.Status)) != 0) ToolPathChanged = true;
			if ((Updates & (Updates.File | Updates.Status)) != 0 && GCodeBox != null) GCodeBox.Invalidate();
			if ((Updates & Updates.ProgressBar) != 0 && ProgressBar != null) ProgressBar.Invalidate();
		}

		void UpdateControls(Control.ControlCollection Controls) {
			foreach (Control C in Controls) {
				Link L = C.Tag as Link;
				if (L != null && L.Parent == C) UpdateElement(C, L);
				if (C.Controls.Count > 0) UpdateControls(C.Controls);
			}
		}

		void UpdateElement(Control C, Link L) {
			L.Enabled = false;
			L.Command.Method(L, Flag.Enabled);
			C.Enabled = L.Enabled;
			L.Command.Method(L, Flag.Get);
			L.Init = true;
			// Owner-drawn commands paint their control themselves.
			if ((L.Command.Type & CommandType.TempSaveOff) != 0) return;
			if (C is CheckBox) ((CheckBox)C).Checked = L.Value != 0;
			else if (C is NewSignal) ((NewSignal)C).SignalOn = L.Value != 0;
			else if (C is Signal) ((Signal)C).SignalOn = L.Value != 0;
			else if (C is VerticalScrollBar) ((VerticalScrollBar)C).Value = L.Value;
			else if (C is HorizontalScrollBar) ((HorizontalScrollBar)C).Value = L.Value;
			else if (C is TextBox) {
				if (C.Focused) return;
				C.Text = (L.Command.Type & CommandType.NewParameter) != 0 ? L.Text : Math.Round(L.Value, L.Precision).ToString(Registry.Culture.NumberFormat);
			}
			else if (C is Label || C is NewLabel) C.Text = L.Text + L.Value.ToString(L.Format, Registry.Culture);
		}

		#endregion

		#region Timers and events

		public event T100msEvent T100ms;
		public event First1000msEvent After1S, After1SOnline;
		public event ReferenceEvent Reference;
		public event FileOpenedEvent FileOpenedOption;
		public event RunFromHereEvent RunFromHere;

		Timer myTimer = new Timer();
		int myTicks;
		bool myAfter1SOnlineDone, myMoving;

		void myTimer_Tick(object sender, EventArgs e) {
			myTicks++;
			if (T100ms != null) T100ms();
			if (myTicks == 10 && After1S != null) After1S();
			if (myTicks >= 10 && !myAfter1SOnlineDone && RadPC != null && (RadPC.Status.Control & (Driver.Controls.Online | Driver.Controls.Simulation)) != 0) {
				myAfter1SOnlineDone = true;
				if (After1SOnline != null) After1SOnline();
			}
			if (myActiveTab != null) {
				if (myActiveTab.LocationBox != null) myActiveTab.LocationBox.Invalidate();
				if (myActiveTab.RelativeLocationBox != null) myActiveTab.RelativeLocationBox.Invalidate();
				// While the axes move (and once after) the pointer and the done blocks are redrawn.
				bool Moving = RadPC != null && (RadPC.Status.Run | RadPC.Status.Jog) != 0;
				if ((ToolPathChanged || Moving || myMoving) && myActiveTab.ToolPathBox != null) { ToolPathChanged = false; myActiveTab.ToolPathBox.Invalidate(); }
				if ((Moving || myMoving) && GCodeBox != null) GCodeBox.Invalidate();
				// The bar follows the run (reading BlockNumber brings PassedTime up to date).
				if (Moving && RadPC.MainPath.BlockNumber > 0 && RadPC.MainPath.EstimateTime > 0) ProgressBar.SetProgress((float)RadPC.MainPath.PassedTime / RadPC.MainPath.EstimateTime);
				myMoving = Moving;
			}
		}

		#endregion
	}
}
