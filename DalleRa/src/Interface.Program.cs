using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using JalreRio;

namespace DalleRa {
	/// <summary>
	/// What the main program keeps in the Interface about the open program and the machine: file
	/// and conversion settings, path axes, the codes run at start and reset, groups, capture.
	/// </summary>
	public partial class Interface {

		#region Settings the controller reads and writes

		public RegistryKey Brineto, ToolPath;
		public string FileName = "", RunTitle = "Run", StopTitle = "Stop", TotalTimeTitle = "";
		public string ConvertFormat = "0.###", UpMCodes = "", DownMCodes = "", SaveExtension = "";
		public bool ExtraRead, FindDimension, Safty = true, ShortCutEnabled, HoldInterupts, Captured;
		public bool TransformXYEnable, TransformXYCentral;
		public float TransformXYAngle, ECoefficient = 1, myTraverseVelocity = 1000, myTraverseAcceleration = 500, myFeedVelocity = 100, myAcceleration = 500;
		public PointF TransformXYScale = new PointF(1, 1);
		public double FreeRotationAngle = 5, DoubleDirect = 360, ThresholdAngle = 5;
		public double[] Displacement;
		public bool[] UsedTools = new bool[100];
		public string[] ToolPathReport = new string[0];
		public int RecentStatusFileBlockNumber;
		/// <summary>Links bound to the 32 input pins (index = pin index).</summary>
		public Link[] IPort = new Link[32];
		/// <summary>Codes (comma list) run when a program starts and when it is reset.</summary>
		public string RunMCodes = "", ResetMCodes = "";
		public Dictionary<string, Extensions> Extension = new Dictionary<string, Extensions>();
		public static Form DebugForm = new DebugWindow() { Text = "Debug" };
		/// <summary>The debug form hides when the user closes it, so PrintScreen shows it again with its text.</summary>
		class DebugWindow : Form {
			protected override void OnFormClosing(FormClosingEventArgs e) {
				if (e.CloseReason == CloseReason.UserClosing) { e.Cancel = true; Hide(); }
				base.OnFormClosing(e);
			}
		}
		static TextBox myDebugText = new TextBox() { Multiline = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Both, Parent = DebugForm };

		/// <summary>Path positions of the X, Y, Z and C axes, -1 when absent.</summary>
		public int PXIndex { get { return GetPAxisIndex("X"); } }
		public int PYIndex { get { return GetPAxisIndex("Y"); } }
		public int PZIndex { get { return GetPAxisIndex("Z"); } }
		public int PCIndex { get { return GetPAxisIndex("C"); } }

		/// <summary>The General key of each axis (by axis index) and of each main-path axis.</summary>
		public RegistryKey[] ParametersAxis { get { return Array.ConvertAll(RadPC.Axes, A => Parameters.CreateSubKey("Axis" + A.Index)); } }
		public RegistryKey[] ParametersPathAxis { get { return Array.ConvertAll(RadPC.MainPath.Axes, A => Parameters.CreateSubKey("Axis" + A.Index)); } }
		/// <summary>The key of work offset G (RefsReg[54] = Reference\G54).</summary>
		public RefsKeys RefsReg;
		public class RefsKeys {
			RegistryKey myBase;
			internal RefsKeys(RegistryKey Base) { myBase = Base; }
			public RegistryKey this[int G] { get { return myBase.CreateSubKey("G" + G); } }
		}

		void ReadProgramSettings() {
			Brineto = Machine;
			ToolPath = Machine.CreateSubKey("ToolPath");
			RefsReg = new RefsKeys(Machine.CreateSubKey("Reference"));
			RunMCodes = Registry.GetStr(GCodeReg, "RunMCodes", "");
			ResetMCodes = Registry.GetStr(GCodeReg, "ResetMCodes", "");
			RegistryKey E = Machine.CreateSubKey("Extensions");
			foreach (string N in E.GetSubKeyNames())
				Extension[N.ToLower(Registry.Culture)] = new Extensions() { Text = Registry.GetStr(E.CreateSubKey(N), "Text", N) };
			SaveExtension = string.Join("|", Extension.Where(X => X.Key != "default").Select(X => X.Value.Text + "|*." + X.Key));
		}

		/// <summary>The conversion settings of one file type (falling back to "default").</summary>
		public void ReadExtensions(string Ext) {
			RegistryKey E = Machine.CreateSubKey("Extensions");
			RegistryKey K = E.OpenSubKey(Ext.ToLower(Registry.Culture), true) ?? E.CreateSubKey("default");
			ConvertFormat = Registry.GetStr(K, "Format", ConvertFormat);
			UpMCodes = Registry.GetStr(K, "UpMCodes", "");
			DownMCodes = Registry.GetStr(K, "DownMCodes", "");
			Tangent = Registry.GetBool(K, "Tangent", false);
			FindDimension = Registry.GetBool(K, "FindDimension", false);
			DoubleDirect = Registry.GetDbl(K, "DoubleDirect", 360);
			ThresholdAngle = Registry.GetDbl(K, "ThresholdAngle", 5);
			FreeRotationAngle = Registry.GetDbl(K, "FreeRotationAngle", 5);
		}

		#endregion

		#region Program codes

		/// <summary>An entry of the interrupt list that runs Link alone; the return value is its index.</summary>
		public int AddSubMCode(Link Link) {
			Interrupts.Add(new InterruptsClass(null, new[] { new IntStruct(Link) }));
			return Interrupts.Count - 1;
		}

		/// <summary>
		/// The program's codes: each sub-key of the profile's GCode key ("M8", "S", ...) names in its
		/// Link value the command its code invokes (a sub-M-code command, as AddSubMCode's links).
		/// </summary>
		public void ReadMCodes() {
			foreach (string N in GCodeReg.GetSubKeyNames()) {
				Link L = GetLink(GCodeReg.CreateSubKey(N), "[function]");
				if (L != null) { L.Text = N; InterruptCodes[N.ToLower(Registry.Culture)] = L; }
			}
		}

		/// <summary>Forgets the codes in force and pending, so the next program starts clean.</summary>
		public void ReInterrupt() { LInt.Clear(); CInt.Clear(); }

		/// <summary>Sends Down to the link of every code in the comma list (unknown codes are skipped).</summary>
		public void DoInterrupts(string Codes) {
			foreach (string C in Codes.Split(',')) {
				Link L;
				if (InterruptCodes.TryGetValue(C.Trim().ToLower(), out L)) InvokeCommand(L, true, Flag.Down);
			}
		}

		/// <summary>True when block Index carries codes of its own (not only those carried on).</summary>
		public bool IsRealMomentInterrupt(int Index) {
			JalreRio.ToolPath.Blocks B = RadPC.MainPath.BlockArray[Index];
			InterruptsClass I = Interrupts[Math.Max(0, Math.Abs(B.Interrupt) - 1)];
			return I.CInt != null && I.CInt.Length > 0;
		}

		/// <summary>Shows the elements of the current Group (elements of group 0 always show).</summary>
		public void UpdateGroup() { UpdateGroup(Platform.Controls); }
		void UpdateGroup(Control.ControlCollection Controls) {
			foreach (Control C in Controls) {
				Link L = C.Tag as Link;
				if (L != null && L.Parent == C && L.Group != 0) C.Visible = L.Group == Group;
				UpdateGroup(C.Controls);
			}
		}

		public int GetPinIndex(Driver.IOPin Pin) { return Driver.GetPinIndex(Pin); }

		/// <summary>After a file opens: the block to resume at when it is the file the block was saved with (else 0).</summary>
		public void InitSaveBlockNumber(string FileName) {
			RecentStatusFileBlockNumber = FileName.Equals(Registry.GetStr(FormsReg, "RecentBlockFile", ""), StringComparison.OrdinalIgnoreCase) ? Registry.GetInt(FormsReg, "RecentBlockNumber", 0) : 0;
			if (FileOpenedOption != null) FileOpenedOption();
		}

		/// <summary>A program selects work offset G (54-59): raises Reference, which switches the path to it.</summary>
		public void OnReference(int G) { if (Reference != null) Reference(G); }

		#endregion

		#region Capture (a move that stops on a sensor edge)


		/// <summary>
		/// Moves axis Axis by Displace at Velocity until Pin changes; then Captured is true,
		/// RadPC.CaptureLocation holds the place, and Link gets its timer ticks meanwhile.
		/// </summary>
		public void Capture(int Axis, double Displace, float Velocity, double Precision, Link Link, bool NC, Driver.IOPin Pin) {
			ClearCapture();
			RadPC.CapturePin = Pin;
			RadPC.CapturePinNC = NC;
			RadPC.CaptureDone += Capture_Done;
			RadPC.Capture(Driver.CaptureFlags.None, 0);
			RadPC.Jog(myCaptureAxis = Axis, Displace, Velocity);
			RadPC.SetTimer(Link);
		}
		int myCaptureAxis;
		void Capture_Done(double[] Location) {
			Captured = true;
			// The move ends at the edge.
			RadPC.Stop(myCaptureAxis);
			RadPC.CaptureDone -= Capture_Done;
		}
		public void ClearCapture() {
			Captured = false;
			RadPC.CaptureDone -= Capture_Done;
		}

		#endregion

		#region Licence condition, clean-up, debug, close

		/// <summary>Deletes the values of the profile that nothing read in this session (Registry.Types).</summary>
		public void RemoveUnused(RegistryKey Key, bool DoUpgrade) {
			foreach (string V in Key.GetValueNames())
				if (!Registry.Types.ContainsKey((Key.ToString().Substring(BrinetoLength) + V).ToLower())) Key.DeleteValue(V);
			foreach (string S in Key.GetSubKeyNames())
				if (!S.Equals("Backup", StringComparison.OrdinalIgnoreCase)) RemoveUnused(Key.CreateSubKey(S), DoUpgrade);
		}

		public void Debug(string Text) { myDebugText.AppendText(Text + Environment.NewLine); }

		/// <summary>Stops the refresh and sends Save to every command changed in this session.</summary>
		public void Close() {
			myTimer.Stop();
			foreach (Command C in Commands.ToArray()) if (C.Changed) C.Method(new Link(C), Flag.Save);
			if (RadPC != null) { Registry.SetInt(FormsReg, "RecentBlockNumber", RadPC.MainPath.BlockNumber); Registry.SetStr(FormsReg, "RecentBlockFile", FileName); }
		}

		#endregion
	}
}
