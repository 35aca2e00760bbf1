/*
 * Creates the Controller and handles the general commands. The constructor creates the Interface;
 * Open must follow. Open creates the Driver with 1 to 8 axes, registers the general and package
 * commands, and hands each enabled pin key to its command with Flag.Set. It then reads the
 * keyboard table, builds the screen, runs the Initialize pass, hooks the Driver's events and opens
 * the board. Every handler takes a Link and a Flag: Enabled grants use, Get reports, Set stores,
 * Down acts, Up releases and Timer polls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using JalreRio;
using DalleRa;
using DalleRa.Tools;
using static DalleRa.Interface;

namespace GalneVia
{
    /// <summary>
    /// The head of the controller: its fields and events, the constructor and Open, which join the
    /// Interface, the Driver and the time lock and register the commands of the profile's machine
    /// packages, and the handlers of the general commands.
    /// </summary>
    public partial class Controller
    {
        #region Events
        public event AutoOptionEvent AutoOption;
        public event InitRunEvent InitRun;
        public event RunOptionEvent RunOption;
        #endregion

        #region Members
        /// <summary>
        /// Indexed by key code (0–255) plus 256 for Shift, 512 for Ctrl and 1024 for Alt, so 2048
        /// slots cover every combination. Ctrl+S is 512 + 83 = 595.
        /// </summary>
        public Interface.Link[] Keyboard = new Interface.Link[2048];
        public string RecentFileName = "";
        private Interface.Link myHome, myReady, myRun, myHoldRun, myHoldPreRun, myHoldJog, myStopRunReset, myDisplace, mySynchronizer, myAfterTempDisplaceEvent;
        private Interface.Link myDisplaceAndInvokeLink, DelayTimerLink, myJoystickLeftTrigger, myJoystickRightTrigger;
        private Interface.Flag myDisplaceAndInvokeFlag, DelayTimerFlag;
        private int DelayTimerArg;
        /// <summary>
        /// Ticks every 100 ms into DelayTimer_Tick, as set in the constructor.
        /// </summary>
        private Timer DelayTimer = new Timer();
        private List<Interface.Link> myHoldRunLinks = new List<Interface.Link>(), myHoldPreRunLinks = new List<Interface.Link>(), myHoldJogLinks = new List<Interface.Link>();
        private List<TimerClass> TimerArray = new List<TimerClass>();
        internal List<double[]> mySavePoint = new List<double[]>();
        /// <summary>
        /// Start at -1, which indexes no entry of mySavePoint.
        /// </summary>
        internal int myPointAIndex = -1, myPointBIndex = -1, myPointOIndex = -1;
        private ReportForm RPTForm;
        private SaveFileDialog mySaveFileDialog = new SaveFileDialog();
        private MemoryStream DXFMemory;
        private StreamWriter RegistryWriter;
        private RegistryKey File_Reg, File0_Reg, SW_Reg;
        private int myActiveFile, FindCodeLineNumber, StopBlockNumber, RunDirection = 1, myRerunCount;
        private bool StopInterrupt, FirstGoHome, FirstLineOnly, JumpFirstLine, SpecialShortCut, DoAfterDisplaceEvent, Exponential;
        private bool DXFReverse, DXFReverseObjects, DXFPolylineOnly, DXFOptimize, DXFGoZero;
        private double DXFGrind, KeepZUp;
        private float FeedStep = 0.1f, MaxFeed = 1.5f, JogFeedStep = 0.1f, MaxJogFeed = 1.5f;
        private float SW_FeedHigh, SW_FeedLow, SW_FeedNormal, SW_GapLong, SW_GapMedium, SW_GapShort;
        private double[] NewDimension;
        private string myOpenProgramName = "";
        private int MC_Run, MC_DisplaceAndInvoke;
        private JogModes myJogMode = JogModes.Continuous;
        private double myJogFeedS = 1;
        /// <summary>
        /// Per-axis arrays have 8 slots, the most axes Open allows, and are indexed by Axis.Index.
        /// </summary>
        private double[] myJogStep = new double[8], myJogLocation = new double[8], myPark = new double[8], myHomeDisplace = new double[8];
        /// <summary>
        /// The analog jog pedal factor starts at 1 for each axis.
        /// </summary>
        private float[] myJogVelocity = new float[8], myJogMaxVelocity = new float[8], myAnalogJogVelocity = new float[8], myAnalogJogPedal = { 1, 1, 1, 1, 1, 1, 1, 1 };
        private double[] myDisplaceLocation = new double[8], myRountTripLocation = new double[8], myDisplaceReference = new double[8];
        private bool[] myDisplaceRoundtrip = new bool[8];
        private double[][] myG5459;
        private bool myAnalogFeedForward, myAnalogJogFeed, myRealtimeReferenceDisplace, mySelectBinaryFeed, mySelectFeedActive;
        private int mySelectFeed;
        private Driver.IOPin myReadyPin, myBrakePin, myCoolantPin, myVaccumPin, mySimpleCommandPin, mySimpleCommandSensorPin, mySurfaceDetectorPin, myBinaryAllPin, myExraAxisPins;
        private bool mySimpleCommandSensorNC, mySurfaceDetectorPinNC;
        private double mySurfaceDetectorBack, mySurfaceDetectorDisplace, mySurfaceDetectorThickness;
        private float mySurfaceDetectorVelocity;
        private Driver.IOPin[] myBinaryOutPortPin = new Driver.IOPin[32], myExtraAxisPin = new Driver.IOPin[9], myExtraAxisSensorPin = new Driver.IOPin[9];
        private bool[] myExtraAxisSensorPinNC = new bool[9];
        private int myBinaryPinCount;
        private long myBinaryFactor;
        private double myBinaryValye;
        /// <summary>Slots of the interrupt outputs; Arg selects one.</summary>
        private bool[] myInterrupt = new bool[8];
        private Driver.IOPin[] myInterruptPin = new Driver.IOPin[8], myInterruptStartPin = new Driver.IOPin[8], myInterruptEndPin = new Driver.IOPin[8], myInterruptStartSensorPin = new Driver.IOPin[8], myInterruptEndSensorPin = new Driver.IOPin[8];
        private bool[] myInterruptStartSensorNC = new bool[8], myInterruptEndSensorNC = new bool[8];
        private bool myInterruptInterrupt, myInterruptManual;
        private int myInterruptValue;
        private bool myHandWheelEnabled;
        private int myHandWheelA = -1, myHandWheelX = 1;
        /// <summary>
        /// Hand-wheel defaults for every axis: a step of 0.01 and a velocity of 10.
        /// </summary>
        private double[] myHandWheelStep = { 0.01, 0.01, 0.01, 0.01, 0.01, 0.01, 0.01, 0.01 };
        private float[] myHandWheelVelocity = { 10, 10, 10, 10, 10, 10, 10, 10 };
        private Driver.IOPin mySelectPin, myAxisDirectionPin, myZonePin, mySimple3StagePin, mySimple3StageSensorPin;
        private bool mySimple3StageSensorNC;
        private Driver.IOPin[] myMASwitchPin = new Driver.IOPin[8];
        /// <summary>
        /// The loopback address holds until Initialize reads the IP value. RadPC.Open uses whatever
        /// is held at the end of Open.
        /// </summary>
        private string IPAddress = "127.0.0.1";
        #endregion

        #region Messages
        /// <summary>
        /// The texts are taken through MSG once, when the Controller is made. _OutofRange ends in a
        /// space so a value can follow it.
        /// </summary>
        private string _Stop = MSG("Stop"), _Reset = MSG("Reset"), _Rerun = MSG("Rerun"), _Park = MSG("Park"), _GotoWork = MSG("Go to Work"), _GotoZero = MSG("Go to Zero");
        private string _Displacing = MSG("Displacing"), _Simulation = MSG("Simulation"), _OutofRange = MSG("Out of range") + " ", _ToolPathOutofRange = MSG("Tool path is out of range.");
        private string _CoolantOn = MSG("Coolant On"), _CoolantOff = MSG("Coolant Off"), _VaccumOn = MSG("Vaccum On"), _VaccumOff = MSG("Vaccum Off");
        private string _DisplaceReference = MSG("Displace Reference"), _ReplaceLocation = MSG("Replace Location"), _SetNewReference = MSG("Set New Reference");
        private string _SetReference = MSG("Set Reference"), _SetReferenceAll = MSG("Set Reference All"), _RefOutOfRange = MSG("Reference is out of range.");
        private string _ResetToolPath = MSG("Reset Tool Path"), _ResetToolPathLocation = MSG("Reset Tool Path Location"), _Point = MSG("Point"), _Saved = MSG("Saved");
        private string _ExitMessage = "";
        #endregion

        /// <summary>
        /// Creates the Interface on the chosen profile, so that MainForm can set its edit mode
        /// before Open builds the rest.
        /// </summary>
        public Controller()
        {
            StaticController = this;
            RadTI = new Interface(MainForm.Machine, MainForm.Static);
            DelayTimer.Interval = 100;
            DelayTimer.Tick += DelayTimer_Tick;
        }

        /// <summary>
        /// Creates the Driver with the profile's axes, the G-code reader and the time lock,
        /// registers the general commands and one package per keyword of the Machine value, hands
        /// the profile's pins, settings and keys to the commands, builds the screen and opens the
        /// link to the board (the Simulator in simulation).
        /// </summary>
        public void Open(RegistryKey Machine, Form Form)
        {
            // Simulation defaults to true when the value is missing.
            Interface.Simulation = DalleRa.Registry.GetBool(MainForm.Brineto, "Simulation", true);
            // AxisCount is clamped: 0 gives 1 axis, 12 gives 8, and a missing value gives 3.
            RadPC = new Driver(Math.Max(1, Math.Min(8, DalleRa.Registry.GetInt(RadTI.Parameters, "AxisCount", 3))));
            // One new dimension an axis (none set).
            NewDimension = new double[RadPC.AxisCount];
            for (int i = 0; i < NewDimension.Length; i++) NewDimension[i] = double.NaN;
            Interface.RadPC = RadPC;
            foreach (Axis A in RadPC.Axes)
            {
                // Axis keys count from Axis0. JogMask collects the masks of all axes.
                InitAxis(A, RadTI.Parameters.CreateSubKey("Axis" + A.Index));
                JogMask |= A.Mask;
            }
            // TL and the interpreter need RadPC and RadTI, so they come after them. DXFConverter
            // gets the Controller, the interpreter and Interface.RadDXF through static fields.
            TL = new TimeLock(RadPC);
            RadGC = new DalleRa.Interpreter(RadTI);
            DXFConverter.Controller = this;
            DXFConverter.GC = RadGC;
            DXFConverter.DXF = Interface.RadDXF;

            // Commands are registered here, before any pin, key or screen element below looks one
            // up by name.
            InitGeneral();
            InitPackages();
            // Sub M-codes let program code run the IndirectRun, DisplaceAndInvoke and SimpleDelay
            // commands; the numbers returned are kept for later use.
            MC_Run = RadTI.AddSubMCode(RadTI.GetLink("IndirectRun"));
            MC_DisplaceAndInvoke = RadTI.AddSubMCode(RadTI.GetLink("DisplaceAndInvoke"));
            // The frame's pause at its start: SimpleDelay as a code, 100 ms.
            MC_Delay100 = RadTI.AddSubMCode(RadTI.GetLink("SimpleDelay"));
            mySimpleDelayValue = 100;

            // Pins, then settings: each element of the profile's Pins key hands its port to its command.
            RegistryKey Pins = Machine.CreateSubKey("Pins");
            // Disabled pin keys, and keys whose function names no command, are skipped.
            foreach (string Name in Pins.GetSubKeyNames())
            {
                RegistryKey P = Pins.CreateSubKey(Name);
                if (!DalleRa.Registry.GetBool(P, "Enabled", true)) continue;
                Interface.Link L = RadTI.GetLink(P, "[function]");
                if (L == null) continue;
                // NC defaults to false.
                L.NC = DalleRa.Registry.GetBool(P, "NC", false);
                // A command taking pins of two kinds (OutPort | Analog) learns the pin's kind from its Type.
                if (P.GetValue("Type") is string T) L.Type = (Interface.CommandType)Enum.Parse(typeof(Interface.CommandType), T, true);
                // Set is where a pin command stores Link.Port, as HomePin and OutputPin below do.
                // Enum.Parse above ignores case and throws on a Type that names no CommandType.
                L.Command.Method(L, Interface.Flag.Set);
            }
            // This first read comes before the packages' Initialize writes their default keys, so
            // the table is read again after them.
            ReadKeyboard();
            SetOpenDialogFilter();
            // A second path sharing the main path's axes.
            DisplaceTP = new ToolPath(RadPC, RadPC.MainPath.AxisCount);
            DisplaceTP.Axes = RadPC.MainPath.Axes;
            DisplaceTP.SetAxesMask();
            // The main path's acceleration, traverse and feed come from RadTI's settings.
            RadPC.MainPath.Acceleration = RadTI.myAcceleration;
            RadPC.MainPath.Traverse = RadTI.myTraverseVelocity;
            RadPC.MainPath.Feed = RadTI.myFeedVelocity;

            // The screen is built only after the commands and pins exist; the Initialize pass
            // below runs after it.
            RadTI.SetDisplay();
            // The settings are read by the package's own Initialize commands and by every command
            // that the profile uses (GetLink marks a command Changed when a pin, key or element names it).
            foreach (Interface.Command C in RadTI.Commands.ToArray())
                if (C.Changed || (C.Type & Interface.CommandType.Initialize) != 0) C.Method(new Interface.Link(C), Interface.Flag.Initialize);
            // The packages' Initialize writes their default keys: the table is read again to hold them.
            ReadKeyboard();
            // The handlers are attached before RadPC.Open, so status and home events raised once
            // the link opens reach them.
            RadPC.HomeDone += RadPC_HomeDone;
            RadPC.ToolPathStoped += RadPC_ToolPathStoped;
            RadPC.StatusChanged += RadPC_StatusChanged;
            RadTI.RunFromHere += RadTI_RunFromHere;
            RadPC.Open(Interface.Simulation, IPAddress);
            RadTI.Update(Updates.All);
            // The splash closes only when everything is open.
            if (MainForm.Splash != null) MainForm.Splash.Close();
        }

        /// <summary>
        /// Calls the Init of each package whose keyword the profile's Machine value holds. Where
        /// two packages register the same commands they are alternatives: the longer keyword is
        /// tested first.
        /// </summary>
        private void InitPackages()
        {
            // Within an else-if chain only the first match runs. If Types holds "laserx", only
            // InitLaserX of its chain runs; "foaminjector" runs InitFoamInjector instead of
            // InitInjector. "glassengraving" runs InitRouter and InitToolChanger but not
            // InitSGlass.
            if (Types.Contains("cloth")) InitCloth();
            if (Types.Contains("cutter")) InitCutter();
            else if (Types.Contains("plasma")) InitPlasma();
            else if (Types.Contains("punch")) InitPunch();
            else if (Types.Contains("waterjet")) InitWaterJet();
            if (Types.Contains("eurocnc")) InitEurocnc();
            if (Types.Contains("foaminjector")) InitFoamInjector();
            else if (Types.Contains("injector")) InitInjector();
            if (Types.Contains("hotwire")) InitHotWire();
            if (Types.Contains("laserpc")) InitLaserPC();
            else if (Types.Contains("laserx")) InitLaserX();
            else if (Types.Contains("simplelaser")) InitSimpleLaser();
            else if (Types.Contains("laser")) InitLaser();
            if (Types.Contains("misc")) InitMisc();
            if (Types.Contains("fastcut")) InitFastCut();
            if (Types.Contains("router") || Types.Contains("glassengraving")) InitRouter();
            if (Types.Contains("ring")) InitRing();
            if (Types.Contains("sewing")) InitSewing();
            if (Types.Contains("toolchanger") || Types.Contains("glassengraving")) InitToolChanger();
            else if (Types.Contains("glass")) InitSGlass();
        }

        /// <summary>Reads an axis's settings from its key under the profile's General key.</summary>
        private void InitAxis(Axis A, RegistryKey Reg)
        {
            // The default name is the letter at the axis index in "XYZABCUV", so Axis3 is A.
            A.Name = DalleRa.Registry.GetStr(Reg, "Name", "XYZABCUV".Substring(A.Index, 1));
            A.Unit = DalleRa.Registry.GetStr(Reg, "Unit", "mm");
            A.Step = DalleRa.Registry.GetDbl(Reg, "Step", 0.01);
            A.Acceleration = DalleRa.Registry.GetFloat(Reg, "Acceleration", 500);
            A.MinCourse = DalleRa.Registry.GetDbl(Reg, "MinCourse", 0);
            A.MaxCourse = DalleRa.Registry.GetDbl(Reg, "MaxCourse", 1000);
            A.HomeVelocity = DalleRa.Registry.GetFloat(Reg, "HomeVelocity", 20);
            A.HomeLocation = DalleRa.Registry.GetDbl(Reg, "HomeLocation", 0);
            // HomePositive false, the default, homes in the negative direction.
            A.HomeDirection = DalleRa.Registry.GetBool(Reg, "HomePositive", false) ? Driver.Directions.Positive : Driver.Directions.Negative;
            A.Rotary = DalleRa.Registry.GetBool(Reg, "Rotary", false);
            myJogStep[A.Index] = DalleRa.Registry.GetDbl(Reg, "JogStep", 1);
            myJogVelocity[A.Index] = DalleRa.Registry.GetFloat(Reg, "JogVelocity", 20);
            myJogMaxVelocity[A.Index] = DalleRa.Registry.GetFloat(Reg, "JogMaxVelocity", 50);
            myJogLocation[A.Index] = DalleRa.Registry.GetDbl(Reg, "JogLocation", 0);
            myPark[A.Index] = DalleRa.Registry.GetDbl(Reg, "Park", 0);
        }

        /// <summary>
        /// The keyboard table: each entry of the profile's Keyboard key ([SHIFT][CTRL][ALT]Key, as
        /// SetKey writes it) is the link of the key code plus 256, 512 and 1024 for the modifiers.
        /// </summary>
        private void ReadKeyboard()
        {
            // A fresh table on each call, so removed or disabled keys leave no stale entry.
            Keyboard = new Interface.Link[2048];
            foreach (string Name in RadTI.KeyboardReg.GetSubKeyNames())
            {
                RegistryKey K = RadTI.KeyboardReg.CreateSubKey(Name);
                if (!DalleRa.Registry.GetBool(K, "Enabled", true)) continue;
                string Key = Name.ToUpper();
                int Code = 0;
                // Example "[CTRL][SHIFT]F5": Ctrl and Shift give 768 and F5 is key code 116, so
                // the entry lands at 884. The part after the last ']' is parsed without regard to
                // case; a name without brackets is parsed whole.
                if (Key.Contains("[SHIFT]")) Code |= 256;
                if (Key.Contains("[CTRL]")) Code |= 512;
                if (Key.Contains("[ALT]")) Code |= 1024;
                Keys KeyCode;
                // Names that match no Keys value, or whose value exceeds 255 (a Keys value with
                // modifier bits), are skipped.
                if (!Enum.TryParse(Name.Substring(Name.LastIndexOf(']') + 1), true, out KeyCode) || (int)KeyCode > 255) continue;
                Keyboard[Code | (int)KeyCode] = RadTI.GetLink(K, "[function]");
            }
        }

        #region General handlers

        /// <summary>
        /// Simulation counts as online, so board commands are usable without a board.
        /// </summary>
        private bool IsOnline { get { return (RadPC.Status.Control & (Driver.Controls.Online | Driver.Controls.Simulation)) != 0; } }

        private void IP(Interface.Link Link, Interface.Flag Flag)
        {
            switch (Flag)
            {
                case Interface.Flag.Enabled: Link.Enabled = true; break;
                case Interface.Flag.Get: Link.Text = IPAddress; break;
                case Interface.Flag.Set:
                    System.Net.IPAddress A;
                    // A missing or unparsable address leaves the old one in place. A valid one is
                    // saved and shown with a Restart note, since the board link was opened with
                    // the old address.
                    if (Link.Text == null || !System.Net.IPAddress.TryParse(Link.Text, out A)) return;
                    IPAddress = Link.Text;
                    DalleRa.Registry.SetStr(RadTI.Parameters, "IP", IPAddress);
                    RadTI.ProgressBar.SetText(MSG("IP") + " : " + IPAddress + " (" + MSG("Restart") + ")");
                    break;
                case Interface.Flag.Initialize: IPAddress = DalleRa.Registry.GetStr(RadTI.Parameters, "IP", "127.0.0.1"); break;
            }
        }

        private void Initialize(Interface.Link Link, Interface.Flag Flag)
        {
            // Only the Initialize pass reads these settings; every other flag is ignored.
            if (Flag != Interface.Flag.Initialize) return;
            FirstGoHome = DalleRa.Registry.GetBool(RadTI.Parameters, "FirstGoHome", false);
            FirstLineOnly = DalleRa.Registry.GetBool(RadTI.Parameters, "FirstLineOnly", false);
            Exponential = DalleRa.Registry.GetBool(RadTI.Parameters, "Exponential", false);
            myHomeNecessary = DalleRa.Registry.GetInt(RadTI.Parameters, "HomeNecessary", 0);
            _ExitMessage = DalleRa.Registry.GetStr(RadTI.Parameters, "ExitMessage", "", true);
            RecentFileName = DalleRa.Registry.GetStr(RadTI.FormsReg, "RecentFile", "", true);
            DelayTimerLink = null;
        }

        private void OpenSettingDialog(Interface.Link Link, Interface.Flag Flag)
        {
            switch (Flag)
            {
                case Interface.Flag.Enabled:
                    // Enabled only while nothing runs, jogs or homes.
                    if ((RadPC.Status.Run | RadPC.Status.Jog) != 0) return;
                    if ((RadPC.Status.Control & (Driver.Controls.Running | Driver.Controls.Homing)) != 0) return;
                    Link.Enabled = true;
                    break;
                case Interface.Flag.Down:
                    // The using block disposes the dialog after ShowDialog returns. Afterwards
                    // everything is updated, because any setting may have changed.
                    using (Form F = new Form() { Text = MSG("Setting"), Size = new System.Drawing.Size(640, 480), StartPosition = FormStartPosition.CenterParent })
                    {
                        F.Controls.Add(new ParameterEditor() { Dock = DockStyle.Fill, Machine = RadTI.Machine, PartReg = RadTI.Parameters });
                        F.ShowDialog(Platform);
                    }
                    RadTI.Update(Updates.All);
                    break;
            }
        }

        private void OpenFileDialog(Interface.Link Link, Interface.Flag Flag)
        {
            switch (Flag)
            {
                case Interface.Flag.Enabled:
                    if ((RadPC.Status.Run | RadPC.Status.Jog) != 0) return;
                    if ((RadPC.Status.Control & Driver.Controls.Running) != 0) return;
                    Link.Enabled = true;
                    break;
                case Interface.Flag.Down:
                    if (myOpenFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        // Opened before it becomes the recent file: only the recent file resumes at its saved block.
                        OpenFile(myOpenFileDialog.FileName, false);
                        RecentFileName = myOpenFileDialog.FileName;
                        RadTI.FormsReg.SetValue("RecentFile", RecentFileName);
                    }
                    break;
            }
        }

        private void OpenRecentFile(Interface.Link Link, Interface.Flag Flag)
        {
            switch (Flag)
            {
                case Interface.Flag.Enabled:
                    // Stays disabled until the recent file exists on disk.
                    if (!System.IO.File.Exists(RecentFileName)) return;
                    if ((RadPC.Status.Run | RadPC.Status.Jog) != 0) return;
                    if ((RadPC.Status.Control & Driver.Controls.Running) != 0) return;
                    Link.Enabled = true;
                    break;
                // Opened with true, which the comment in OpenFileDialog ties to resuming at the
                // saved block.
                case Interface.Flag.Down: OpenFile(RecentFileName, true); break;
            }
        }

        private void ClearAlarm(Interface.Link Link, Interface.Flag Flag)
        {
            switch (Flag)
            {
                case Interface.Flag.Enabled: if (IsOnline) Link.Enabled = true; break;
                case Interface.Flag.Down:
                    RadPC.AxesResetAlarm();
                    // After the axes' alarms are reset, every error class is cleared from the
                    // progress bar.
                    RadTI.ProgressBar.ClearError(MSG("Alarm Cleared"), ProgBar.Errors.All);
                    RadTI.Update(Updates.Status);
                    break;
            }
        }

        private void Emergency(Interface.Link Link, Interface.Flag Flag)
        {
            switch (Flag)
            {
                case Interface.Flag.Enabled: if (IsOnline) Link.Enabled = true; break;
                case Interface.Flag.Get: Link.Value = (RadPC.Status.Control & Driver.Controls.Emergency) != 0 ? 1 : 0; break;
                case Interface.Flag.Down:
                    // Stops the path and then every axis on its own, tells the packages through
                    // EmergencyOption(true) and shows a Run error. Up only reports false; the
                    // machine stays stopped.
                    RadPC.Stop();
                    foreach (Axis A in RadPC.Axes) RadPC.Stop(A.Index);
                    if (EmergencyOption != null) EmergencyOption(true);
                    RadTI.ProgressBar.SetError(MSG("Emergency"), ProgBar.Errors.Run);
                    RadTI.Update(Updates.All);
                    break;
                case Interface.Flag.Up:
                    if (EmergencyOption != null) EmergencyOption(false);
                    break;
            }
        }

        private void HoldOn(Interface.Link Link, Interface.Flag Flag)
        {
            switch (Flag)
            {
                case Interface.Flag.Enabled: if (IsOnline) Link.Enabled = true; break;
                // Reads 1 for the board's Hold state, or when the HoldRun command's TempBool is
                // set.
                case Interface.Flag.Get: Link.Value = (RadPC.Status.Control & Driver.Controls.Hold) != 0 || myHoldRun.Command.TempBool ? 1 : 0; break;
                case Interface.Flag.Down:
                    RadPC.Stop();
                    RadTI.ProgressBar.SetText(MSG("Hold"));
                    RadTI.Update(Updates.Status);
                    break;
            }
        }

        private void HomePin(Interface.Link Link, Interface.Flag Flag)
        {
            if (Flag != Interface.Flag.Set || Link.Index < 0) return;
            // Link.Index is the axis, and a negative index ignores the key. A later key for the
            // same axis replaces the pin rather than adding to it.
            RadPC.Axes[Link.Index].HomePin = Link.Port;
            RadPC.Axes[Link.Index].HomePinNC = Link.NC;
        }

        private void HomeFastPin(Interface.Link Link, Interface.Flag Flag)
        {
            if (Flag != Interface.Flag.Set || Link.Index < 0) return;
            RadPC.Axes[Link.Index].HomeFastPin = Link.Port;
        }

        private void Home(Interface.Link Link, Interface.Flag Flag)
        {
            switch (Flag)
            {
                case Interface.Flag.Enabled:
                    if (!IsOnline) return;
                    if ((RadPC.Status.Run | RadPC.Status.Jog) != 0) return;
                    if ((RadPC.Status.Control & (Driver.Controls.Running | Driver.Controls.Homing | Driver.Controls.Emergency)) != 0) return;
                    Link.Enabled = true;
                    break;
                case Interface.Flag.Get: Link.Value = (RadPC.Status.Control & Driver.Controls.HomeDone) != 0 ? 1 : 0; break;
                case Interface.Flag.Down:
                    // HomeOption(false) can veto the home before anything moves. A link naming no
                    // axes homes all of them, and HomePrticial records whether only some were
                    // asked for.
                    if (HomeOption != null && !HomeOption(false)) return;
                    Driver.AxisFlag Mask = Link.Mask;
                    if (Mask == Driver.AxisFlag.None) foreach (Axis A in RadPC.Axes) Mask |= A.Mask;
                    HomePrticial = Link.Mask != Driver.AxisFlag.None;
                    RadTI.ProgressBar.SetText(MSG("Home"));
                    RadPC.Home(Mask);
                    RadTI.Update(Updates.Status);
                    break;
            }
        }

        private void StopHome(Interface.Link Link, Interface.Flag Flag)
        {
            switch (Flag)
            {
                case Interface.Flag.Enabled: if ((RadPC.Status.Control & Driver.Controls.Homing) != 0) Link.Enabled = true; break;
                case Interface.Flag.Down:
                    // Stops each axis on its own; the path itself is not stopped.
                    foreach (Axis A in RadPC.Axes) RadPC.Stop(A.Index);
                    RadTI.ProgressBar.SetText(MSG("Stop Home"));
                    RadTI.Update(Updates.Status);
                    break;
            }
        }

        private void RadPC_HomeDone()
        {
            // The time of the home, as Environment.TickCount milliseconds.
            HomeDoneTime = Environment.TickCount;
            if (HomeOption != null) HomeOption(true);
            RadTI.ProgressBar.SetText(MSG("Home Done"));
            RadTI.Update(Updates.All);
        }

        /// <summary>The board's emergency input (set or cleared) and its axes alarm (set) reach the packages once per change.</summary>
        private void RadPC_StatusChanged(Driver.Statuses Status)
        {
            // Changed holds the alarm bits that differ from the last status. With no alarm before
            // and Emergency now, EmergencyOption(true) is called once, and further statuses with
            // Emergency change nothing. Clearing it calls EmergencyOption(false). AxesAlarm is
            // reported only when it appears, never when it clears.
            Driver.Controls Alarms = Status.Control & (Driver.Controls.Emergency | Driver.Controls.AxesAlarm), Changed = Alarms ^ myAlarms;
            myAlarms = Alarms;
            if ((Changed & Driver.Controls.Emergency) != 0 && EmergencyOption != null) EmergencyOption((Alarms & Driver.Controls.Emergency) != 0);
            if ((Changed & Alarms & Driver.Controls.AxesAlarm) != 0 && AlarmEventOption != null) AlarmEventOption();
        }
        /// <summary>
        /// The last alarm bits seen, none at the start, so an alarm present in the first status is
        /// reported.
        /// </summary>
        private Driver.Controls myAlarms;

        private void RadPC_ToolPathStoped(ToolPath ToolPath, bool Manual, bool Purge)
        {
            bool Main = ToolPath == RadPC.MainPath, End = ToolPath.Status == ToolPath.Statuses.End;
            // A path of the program's own (displace, park, tool change) hands the machine back to
            // the main path at its end, unless its last block holds codes: those resume it (it then
            // ends past them) or run the main path (MC_Run, by IndirectRun).
            bool Back = !Main && End;
            // The branches are exclusive and tested in this order: the pending after-displace
            // event, the program's end, then program codes.
            if (!Main && End && !Manual && DoAfterDisplaceEvent && ToolPath == DisplaceTP)
            {
                // Cleared before the invoke, so a later end of DisplaceTP does not fire the event
                // again until it is armed anew.
                DoAfterDisplaceEvent = false;
                RadTI.InvokeCommand(myAfterTempDisplaceEvent, true, Interface.Flag.Down);
            }
            else if (!Manual && Main && End)
            {
                if (AutoOption != null) AutoOption(false);
                RadTI.ProgressBar.SetTextClearProgress(MSG("End of Program"));
            }
            else if (!Manual && ToolPath.Interrupt >= 0 && ToolPath.Interrupt < RadTI.Interrupts.Count && (!End || ToolPath.IsRealInterrupt))
            {
                // The path stopped at a block of program codes: each code's command gets Down as an
                // interrupt and resumes the path itself (RadPC.Run) when its work is done; a block
                // without codes, or whose commands are all disabled, resumes it here unless the path has ended.
                // A path that ran on past the codes of its last block has ended: they are not met again.
                Interface.InterruptsClass I = RadTI.Interrupts[ToolPath.Interrupt];
                bool Any = false;
                if (I.CInt != null) foreach (Interface.IntStruct M in I.CInt)
                {
                    // Marking the link as an interrupt makes handlers such as Output and
                    // Simple3Stage resume the path themselves.
                    M.Link.Interrupt = true;
                    // A NaN value keeps the link's own value.
                    if (!double.IsNaN(M.Value)) M.Link.Value = M.Value;
                    // The code's command ticks (Flag.Timer) until it resumes the path (RadPC.Run
                    // ends the timer); its Down arms no timer of its own as an interrupt.
                    if (!RadTI.InvokeCommandEnabled(M.Link)) continue;
                    Any = true;
                    RadPC.SetTimer(M.Link);
                    M.Link.Command.Method(M.Link, Interface.Flag.Down);
                }
                // Example: when a block's only code has a disabled command, Any stays false, so
                // the path resumes here at once.
                if (!Any && !End) RadPC.Run();
                // Any code that took over keeps the current path active until its command resumes
                // it.
                Back &= !Any;
            }
            if (Back) RadPC.ActivePath = RadPC.MainPath;
            RadTI.Update(Updates.All);
        }

        private void SetRunningProgress(string Title, bool Clear)
        {
            // With Clear the file name is appended after the title and " : ".
            if (Clear) RadTI.ProgressBar.SetTextClearProgress(Title + " : " + Path.GetFileName(RadTI.FileName));
            else RadTI.ProgressBar.SetText(Title);
        }

        private void HandWheel(Interface.Link Link, Interface.Flag Flag, ref int Value)
        {
            switch (Flag)
            {
                case Interface.Flag.Enabled: Link.Enabled = true; break;
                // Get reads 1 for the link whose Arg is the selected value: Arg 10 with
                // myHandWheelX at 10 gives 1.
                case Interface.Flag.Get: Link.Value = Value == Link.Arg ? 1 : 0; break;
                case Interface.Flag.Down: Value = Link.Arg; myHandWheelEnabled = true; RadTI.Update(Updates.Indicators); break;
            }
        }
        private void HandWheelX(Interface.Link Link, Interface.Flag Flag) { HandWheel(Link, Flag, ref myHandWheelX); }
        private void HandWheelA(Interface.Link Link, Interface.Flag Flag)
        {
            // A link tied to an axis selects that axis: its index is copied into Arg before the
            // shared Down.
            if (Flag == Interface.Flag.Down && Link.Index >= 0 && Link.Axis != null) Link.Arg = Link.Index;
            HandWheel(Link, Flag, ref myHandWheelA);
        }
        private void HandWheelStep(Interface.Link Link, Interface.Flag Flag)
        {
            switch (Flag)
            {
                case Interface.Flag.Enabled: Link.Enabled = true; break;
                // Until an axis is selected, myHandWheelA is -1 and the step is neither read nor
                // written.
                case Interface.Flag.Get: if (myHandWheelA >= 0) Link.Value = myHandWheelStep[myHandWheelA]; break;
                case Interface.Flag.Set: if (myHandWheelA >= 0) myHandWheelStep[myHandWheelA] = Link.Value; break;
            }
        }

        private void FitDimension(Interface.Link Link, Interface.Flag Flag)
        {
            switch (Flag)
            {
                // Enabled only when the main path holds blocks.
                case Interface.Flag.Enabled: if (RadPC.MainPath.BlockCount > 0) Link.Enabled = true; break;
                case Interface.Flag.Down: RadTI.ToolPathBox.SetPathLimit(); RadTI.Update(Updates.ToolPath); break;
            }
        }

        private void Flip(Interface.Link Link, Interface.Flag Flag)
        {
            switch (Flag)
            {
                case Interface.Flag.Enabled: if (RadTI.FileName.Length > 0 && (RadPC.Status.Control & Driver.Controls.Running) == 0) Link.Enabled = true; break;
                case Interface.Flag.Down:
                    // The first argument names the axis, X by default. Its coefficient is set to
                    // -1 and the file is opened again, so the program is read anew.
                    string Axis = Link.Args != null && Link.Args.Length > 0 ? Link.Args[0] : "X";
                    RadGC.SetCoefficient(Axis, -1);
                    OpenFile(RadTI.FileName, true);
                    break;
            }
        }

        private void OutputPin(Interface.Link Link, Interface.Flag Flag, ref Driver.IOPin Pin)
        {
            // Pins are ORed in, so two pin keys for one command switch both outputs together.
            if (Flag == Interface.Flag.Set) Pin |= Link.Port;
        }
        private void SelectPin(Interface.Link Link, Interface.Flag Flag) { OutputPin(Link, Flag, ref mySelectPin); }
        private void AxisDirectionPin(Interface.Link Link, Interface.Flag Flag) { OutputPin(Link, Flag, ref myAxisDirectionPin); }
        private void Zone(Interface.Link Link, Interface.Flag Flag) { OutputPin(Link, Flag, ref myZonePin); }
        private void Simple3StagePin(Interface.Link Link, Interface.Flag Flag) { OutputPin(Link, Flag, ref mySimple3StagePin); }
        private void Simple3StageSensorPin(Interface.Link Link, Interface.Flag Flag)
        {
            if (Flag != Interface.Flag.Set) return;
            mySimple3StageSensorPin = Link.Port;
            mySimple3StageSensorNC = Link.NC;
        }
        private void MASwitchPin(Interface.Link Link, Interface.Flag Flag)
        {
            // Per index, as given by Link.Index; several pins for one index combine.
            if (Flag == Interface.Flag.Set && Link.Index >= 0) myMASwitchPin[Link.Index] |= Link.Port;
        }

        /// <summary>An output switched by Arg: 1 on, 2 toggle, otherwise off; released again unless toggled.</summary>
        private void Output(Interface.Link Link, Interface.Flag Flag, Driver.IOPin Pin)
        {
            switch (Flag)
            {
                case Interface.Flag.Enabled: if (Pin != Driver.IOPin.None && IsOnline) Link.Enabled = true; break;
                case Interface.Flag.Get: Link.Value = (RadPC.OutPort & Pin) != 0 ? 1 : 0; break;
                // Set follows Value: 0 clears the pin, anything else sets it.
                case Interface.Flag.Set: if (Link.Value == 0) RadPC.SetOutPort(Pin, 0); else RadPC.SetOutPort(0, Pin); break;
                case Interface.Flag.Down:
                    // The first SetOutPort argument is cleared and the second set, as the on and
                    // off cases of Arg show.
                    if (Link.Arg == 1) RadPC.SetOutPort(0, Pin);
                    else if (Link.Arg == 2) RadPC.OutPort ^= Pin;
                    else RadPC.SetOutPort(Pin, 0);
                    RadTI.Update(Updates.Outports);
                    // As a program code, the path resumes once the output has switched.
                    if (Link.Interrupt) RadPC.Run();
                    break;
                case Interface.Flag.Up:
                    // Arg 0 and 1 are released when the key goes up, so Arg 1 acts as
                    // press-and-hold; a toggle keeps its state.
                    if (Link.Arg != 2) RadPC.SetOutPort(Pin, 0);
                    RadTI.Update(Updates.Outports);
                    break;
            }
        }
        /// <summary>An analog output: Arg 1 or 2 chooses the channel, Value is its level.</summary>
        private void AnalogOutput(Interface.Link Link, Interface.Flag Flag)
        {
            // Any Arg other than 2, including 0, chooses Analog1.
            Driver.Analog Pin = Link.Arg == 2 ? Driver.Analog.Analog2 : Driver.Analog.Analog1;
            switch (Flag)
            {
                case Interface.Flag.Enabled: if (IsOnline) Link.Enabled = true; break;
                // A link not yet initialised gets a 0–1 range with steps of 0.01.
                case Interface.Flag.Get: Link.Value = RadPC.GetAnalog(Pin); if (!Link.Init) { Link.Min = 0; Link.Max = 1; Link.Step = 0.01; } break;
                // Values are clamped to 0–1: 1.4 gives 1 and -0.2 gives 0.
                case Interface.Flag.Set: RadPC.SetAnalog(Pin, Math.Min(Math.Max(Link.Value, 0), 1)); break;
            }
        }

        private void Select(Interface.Link Link, Interface.Flag Flag) { Output(Link, Flag, mySelectPin); }
        /// <summary>
        /// A link without an axis index passes None, so Enabled never grants it.
        /// </summary>
        private void MASwitch(Interface.Link Link, Interface.Flag Flag) { Output(Link, Flag, Link.Index >= 0 ? myMASwitchPin[Link.Index] : Driver.IOPin.None); }

        /// <summary>
        /// Three stages on one output: the output switches on, the sensor (or the time Arg in
        /// milliseconds when no sensor is set) ends the stage, and the path goes on.
        /// </summary>
        private void Simple3Stage(Interface.Link Link, Interface.Flag Flag)
        {
            switch (Flag)
            {
                case Interface.Flag.Timer:
                    // With a sensor, the stage ends when the input differs from the NC setting, so
                    // with NC false a true input ends it. Without a sensor it ends after |Arg|
                    // milliseconds, so Arg -500 waits 500.
                    bool Done = mySimple3StageSensorPin != Driver.IOPin.None ? RadPC.GetInPort(mySimple3StageSensorPin) != mySimple3StageSensorNC : Link.Time >= Math.Abs(Link.Arg);
                    if (!Done) return;
                    // The output goes off before the path resumes.
                    RadPC.SetOutPort(mySimple3StagePin, 0);
                    RadPC.Run();
                    break;
                case Interface.Flag.Down:
                    RadPC.SetOutPort(0, mySimple3StagePin);
                    // The timer is armed only for a program code. A key press leaves the output on
                    // until its Up, which Output handles.
                    if (Link.Interrupt) RadPC.SetTimer(Link);
                    break;
                // Enabled, Get, Set and Up behave as they do for Output.
                default: Output(Link, Flag, mySimple3StagePin); break;
            }
        }
        #endregion
    }
}
