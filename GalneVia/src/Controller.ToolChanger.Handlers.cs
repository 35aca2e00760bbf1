using System;
using Microsoft.Win32;
using JalreRio;
using DalleRa;

namespace GalneVia
{
    // Fields, events and handlers of the glass-table, router, spindle, drill, RTCP and tool-changer
    // parts (Controller.Glass.*, Controller.Router.*, Controller.ToolChanger.*).
    public partial class Controller
    {
        #region Tool changer handlers

        /// <summary>
        /// T-ToolNo / T-SelectTool: shows the mounted tool (Arg 0) or whether tool Arg is mounted,
        /// and changes to the tool given by Arg, or by the value when Arg is 0.
        /// </summary>
        private void T_ToolNo(Interface.Link Link, Interface.Flag Flag)
        {
            switch (Flag)
            {
                case Interface.Flag.Enabled:
                    if (!T_Toolchanger_Enabled) return;
                    if ((RadPC.Status.Control & (Driver.Controls.Online | Driver.Controls.Simulation)) == 0) return;
                    if ((RadPC.Status.Control & (Driver.Controls.Running | Driver.Controls.Emergency | Driver.Controls.AxesAlarm | Driver.Controls.Hold)) != 0) return;
                    if (myHomeNecessary != 0 && (RadPC.Status.Control & Driver.Controls.HomeDone) == 0) return;
                    Link.Enabled = true;
                    break;
                case Interface.Flag.Get:
                    Link.Value = Link.Arg == 0 ? myT_ToolNo : (myT_ToolNo == Link.Arg ? 1 : 0);
                    break;
                case Interface.Flag.Set:
                case Interface.Flag.Down:
                    int T = Link.Arg == 0 ? (int)Link.Value : Link.Arg;
                    // Only an enabled slot other than the mounted tool starts a change.
                    if (T < 1 || T >= myTools.Length || myTools[T].Location == null || T == myT_ToolNo) return;
                    myT_NewToolNo = T;
                    T_SetTool(false);
                    break;
            }
        }

        /// <summary>
        /// T-Tool, the tool-change code of a program: the tool is Arg, or the value when Arg is 0.
        /// As a path interrupt the change path is only made active; the timer then runs it, or
        /// goes on with the program when no change is needed.
        /// </summary>
        private void T_ChangeTool(Interface.Link Link, Interface.Flag Flag)
        {
            switch (Flag)
            {
                case Interface.Flag.Enabled:
                    Link.Enabled = true;
                    break;
                case Interface.Flag.Down:
                    int T = Link.Arg != 0 ? Link.Arg : (int)Link.Value;
                    if (T < 1 || T >= myTools.Length || myTools[T].Location == null || T == myT_ToolNo) return;
                    myT_NewToolNo = T;
                    T_SetTool(Link.Interrupt);
                    break;
                case Interface.Flag.Timer:
                    RadPC.Run();
                    break;
            }
        }

        /// <summary>
        /// T-SetTool: tells the controller which tool is mounted, without any movement.
        /// </summary>
        private void T_SetTool(Interface.Link Link, Interface.Flag Flag)
        {
            switch (Flag)
            {
                case Interface.Flag.Enabled:
                    if ((RadPC.Status.Control & Driver.Controls.Running) == 0) Link.Enabled = true;
                    break;
                case Interface.Flag.Get:
                    Link.Value = myT_ToolNo;
                    break;
                case Interface.Flag.Set:
                    int T = (int)Link.Value;
                    if (T < 0 || T >= myTools.Length || (T > 0 && myTools[T].Location == null)) { Link.Value = myT_ToolNo; return; }
                    T_Mount(myT_NewToolNo = T);
                    RadTI.Update(Interface.Updates.Data);
                    break;
            }
        }

        /// <summary>
        /// Makes T the mounted tool: the old tool pin is released and the new one driven, Z is
        /// shifted by the tool height and the number is saved as CurrentTool.
        /// </summary>
        private void T_Mount(int T)
        {
            RadPC.SetOutPort(myToolPin[myT_ToolNo], myToolPin[T]);
            myT_LastTool = myT_ToolNo;
            myT_ToolNo = T;
            if (myTAZ >= 0) ShiftLocation(myTAZ, -myTools[T].ToolHeight);
            DalleRa.Registry.SetInt(TCReg, "CurrentTool", T);
        }

        /// <summary>
        /// T-ToolChanged,0 (put) and ,1 (get) in the change path. The put leaves no tool mounted,
        /// the get mounts the new tool. The path goes on once the put permission input (put) or
        /// the tool sensor (get) is active, or at once when that input is not bound.
        /// </summary>
        private void T_ToolChanged(Interface.Link Link, Interface.Flag Flag)
        {
            switch (Flag)
            {
                case Interface.Flag.Enabled:
                    Link.Enabled = true;
                    break;
                case Interface.Flag.Down:
                    if (Link.Arg == 0)
                    {
                        RadPC.SetOutPort(myToolPin[myT_ToolNo], 0);
                        myT_LastTool = myT_ToolNo;
                        myT_ToolNo = 0;
                    }
                    else
                    {
                        T_Mount(myT_NewToolNo);
                        RadTI.ProgressBar.SetText(myTools[myT_ToolNo].Head ? _HeadChanged : _ToolChanged);
                    }
                    RadTI.Update(Interface.Updates.Data | Interface.Updates.Outports);
                    break;
                case Interface.Flag.Timer:
                    if (Link.Arg == 0 ? T_Sensor(myT_PutPermissionPin, myT_PutPermissionNC) : T_Sensor(myT_ToolSensorPin, myT_ToolSensorNC))
                        RadPC.Run(ToolTP, JalreRio.Driver.PathDirections.Forward);
                    break;
            }
        }

        /// <summary>True when Pin is not bound or reads active (away from its NC level).</summary>
        private bool T_Sensor(Driver.IOPin Pin, bool NC)
        {
            return Pin == 0 || RadPC.GetInPort(Pin) != NC;
        }

        /// <summary>
        /// Shared body of the tool changer's outputs: Arg 1 drives Pin, 2 toggles it and any other
        /// Arg releases it. In the change path, the path goes on when Sensor (if bound) matches the
        /// output, or else after Delay ms.
        /// </summary>
        private void T_Output(Interface.Link Link, Interface.Flag Flag, Driver.IOPin Pin, Driver.IOPin Sensor, bool SensorNC, int Delay)
        {
            switch (Flag)
            {
                case Interface.Flag.Enabled:
                    if ((RadPC.Status.Control & (Driver.Controls.Online | Driver.Controls.Simulation)) == 0) return;
                    if ((RadPC.Status.Control & Driver.Controls.Emergency) != 0) return;
                    Link.Enabled = true;
                    break;
                case Interface.Flag.Get:
                    Link.Value = (RadPC.OutPort & Pin) == 0 ? 0 : 1;
                    break;
                case Interface.Flag.Set:
                    if (Link.Value == 0) RadPC.SetOutPort(Pin, 0);
                    else RadPC.SetOutPort(0, Pin);
                    RadTI.Update(Interface.Updates.Outports);
                    break;
                case Interface.Flag.Down:
                    if (Link.Arg == 1) RadPC.SetOutPort(0, Pin);
                    else if (Link.Arg == 2) RadPC.OutPort ^= Pin;
                    else RadPC.SetOutPort(Pin, 0);
                    RadTI.Update(Interface.Updates.Outports);
                    break;
                case Interface.Flag.Timer:
                    if (Sensor == 0 ? Link.Time >= Delay : (RadPC.GetInPort(Sensor) != SensorNC) == ((RadPC.OutPort & Pin) != 0))
                        RadPC.Run(ToolTP, JalreRio.Driver.PathDirections.Forward);
                    break;
            }
        }

        private void T_ToolHolder(Interface.Link Link, Interface.Flag Flag) { T_Output(Link, Flag, myToolHolderPin, myT_ToolHolderSensorPin, myT_ToolHolderSensorNC, myT_HolderDelay); }
        // The I form drives the same holder output but waits only for the holder delay.
        private void T_ToolHolderI(Interface.Link Link, Interface.Flag Flag) { T_Output(Link, Flag, myToolHolderPin, 0, false, myT_HolderDelay); }
        private void T_NormalToolChanging(Interface.Link Link, Interface.Flag Flag) { T_Output(Link, Flag, myNormalToolChangingPin, 0, false, 0); }
        private void T_ToolChanging(Interface.Link Link, Interface.Flag Flag) { T_Output(Link, Flag, myT_ToolChangingPin, 0, false, 0); }
        private void T_Jack(Interface.Link Link, Interface.Flag Flag) { T_Output(Link, Flag, myT_JackPin, myT_JackSensorPin, myT_JackSensorNC, myT_JackDelay); }
        private void T_Jack2(Interface.Link Link, Interface.Flag Flag) { T_Output(Link, Flag, myT_Jack2Pin, myT_Jack2SensorPin, myT_Jack2SensorNC, myT_Jack2Delay); }
        private void T_Jack3(Interface.Link Link, Interface.Flag Flag) { T_Output(Link, Flag, myT_Jack3Pin, myT_Jack3SensorPin, myT_Jack3SensorNC, myT_Jack3Delay); }
        // Arg 0 lifts the cover (the output drives it down, as SpindleCover shows).
        private void T_SpindleCover(Interface.Link Link, Interface.Flag Flag) { T_Output(Link, Flag, mySpindleCoverPin, mySpindleCoverSensorPin, mySpindleCoverSensorNC, 0); }

        private void T_NormalToolChangingPin(Interface.Link Link, Interface.Flag Flag) { if (Flag == Interface.Flag.Set) myNormalToolChangingPin |= Link.Port; }
        private void T_ToolChangingPin(Interface.Link Link, Interface.Flag Flag) { if (Flag == Interface.Flag.Set) myT_ToolChangingPin |= Link.Port; }
        private void T_JackPin(Interface.Link Link, Interface.Flag Flag) { if (Flag == Interface.Flag.Set) myT_JackPin |= Link.Port; }
        private void T_Jack2Pin(Interface.Link Link, Interface.Flag Flag) { if (Flag == Interface.Flag.Set) myT_Jack2Pin |= Link.Port; }
        private void T_Jack3Pin(Interface.Link Link, Interface.Flag Flag) { if (Flag == Interface.Flag.Set) myT_Jack3Pin |= Link.Port; }
        // T-ToolPin,n is the output of tool n.
        private void T_ToolPin(Interface.Link Link, Interface.Flag Flag) { if (Flag == Interface.Flag.Set) myToolPin[Link.Arg] |= Link.Port; }

        private void T_JackSensorPin(Interface.Link Link, Interface.Flag Flag) { if (Flag == Interface.Flag.Set) { myT_JackSensorPin = Link.Port; myT_JackSensorNC = Link.NC; } }
        private void T_Jack2SensorPin(Interface.Link Link, Interface.Flag Flag) { if (Flag == Interface.Flag.Set) { myT_Jack2SensorPin = Link.Port; myT_Jack2SensorNC = Link.NC; } }
        private void T_Jack3SensorPin(Interface.Link Link, Interface.Flag Flag) { if (Flag == Interface.Flag.Set) { myT_Jack3SensorPin = Link.Port; myT_Jack3SensorNC = Link.NC; } }
        private void T_ToolHolderSensorPin(Interface.Link Link, Interface.Flag Flag) { if (Flag == Interface.Flag.Set) { myT_ToolHolderSensorPin = Link.Port; myT_ToolHolderSensorNC = Link.NC; } }
        private void T_ToolSensorPin(Interface.Link Link, Interface.Flag Flag) { if (Flag == Interface.Flag.Set) { myT_ToolSensorPin = Link.Port; myT_ToolSensorNC = Link.NC; } }
        private void T_SpindleHomePin(Interface.Link Link, Interface.Flag Flag) { if (Flag == Interface.Flag.Set) { myT_SpindleHomePin = Link.Port; myT_SpindleHomePinNC = Link.NC; } }
        private void T_InverterStopPin(Interface.Link Link, Interface.Flag Flag) { if (Flag == Interface.Flag.Set) { myT_InverterStopPin = Link.Port; myT_InverterStopNC = Link.NC; } }
        private void T_SpindleRotationSensorPin(Interface.Link Link, Interface.Flag Flag) { if (Flag == Interface.Flag.Set) myT_SpindleRotationSensorPin = Link.Port; }
        private void T_ToolHeightSensorPin(Interface.Link Link, Interface.Flag Flag) { if (Flag == Interface.Flag.Set) { myT_ToolHeightSensorPin = Link.Port; myT_ToolHeightSensorNC = Link.NC; } }
        private void T_PutPermissionPin(Interface.Link Link, Interface.Flag Flag) { if (Flag == Interface.Flag.Set) { myT_PutPermissionPin = Link.Port; myT_PutPermissionNC = Link.NC; } }
        // T-ExtraPermitionPin,n is the permission input of tool n.
        private void T_ExtraPermitionPin(Interface.Link Link, Interface.Flag Flag)
        {
            if (Flag != Interface.Flag.Set) return;
            myT_ExtraPermitionPin[Link.Arg] |= Link.Port;
            myT_ExtraPermitionNC = Link.NC;
            ExtraPermitions = true;
        }

        /// <summary>T-ExtraPermition: the change path waits for the mounted tool's permission input.</summary>
        private void T_ExtraPermition(Interface.Link Link, Interface.Flag Flag)
        {
            if (Flag == Interface.Flag.Enabled) Link.Enabled = true;
            else if (Flag == Interface.Flag.Timer && T_Sensor(myT_ExtraPermitionPin[myT_ToolNo], myT_ExtraPermitionNC))
                RadPC.Run(ToolTP, JalreRio.Driver.PathDirections.Forward);
        }

        /// <summary>T-Spindle,1 starts the spindle clockwise and ,0 stops it; the path goes on at once.</summary>
        private void T_Spindle(Interface.Link Link, Interface.Flag Flag)
        {
            switch (Flag)
            {
                case Interface.Flag.Enabled:
                    Link.Enabled = true;
                    break;
                case Interface.Flag.Down:
                    if (SpindleDelgate(Link.Arg)) SetSpindleSpeed();
                    RadTI.Update(Interface.Updates.Outports);
                    break;
                case Interface.Flag.Timer:
                    RadPC.Run(ToolTP, JalreRio.Driver.PathDirections.Forward);
                    break;
            }
        }

        /// <summary>
        /// T-SpindleFinished waits for the spindle: a running spindle for its spin-up delay; a
        /// stopped one for the inverter's stop input, else for the rotation sensor to stay
        /// unchanged for the rotation sensor period, else for the spindle-off delay.
        /// </summary>
        private void T_SpindleFinished(Interface.Link Link, Interface.Flag Flag)
        {
            switch (Flag)
            {
                case Interface.Flag.Enabled:
                    Link.Enabled = true;
                    break;
                case Interface.Flag.Down:
                    Link.Command.TempInt = 0;
                    break;
                case Interface.Flag.Timer:
                    bool Done;
                    if ((RadPC.OutPort & (mySpindleCWPin | mySpindleCCWPin)) != 0) Done = Link.Time >= mySpindleOnDelay;
                    else if (myT_InverterStopPin != 0) Done = RadPC.GetInPort(myT_InverterStopPin) != myT_InverterStopNC;
                    else if (myT_SpindleRotationSensorPin != 0)
                    {
                        bool S = RadPC.GetInPort(myT_SpindleRotationSensorPin);
                        if (S != Link.Command.TempBool) { Link.Command.TempBool = S; Link.Command.TempInt = (int)Link.Time; }
                        Done = Link.Time - Link.Command.TempInt >= myT_RotatingSensorPeriod;
                    }
                    else Done = Link.Time >= myT_SpindleDelayValue;
                    if (Done) RadPC.Run(ToolTP, JalreRio.Driver.PathDirections.Forward);
                    break;
            }
        }

        /// <summary>T-SpindleStoped: the spindle was not running, so the path goes on at once.</summary>
        private void T_SpindleStoped(Interface.Link Link, Interface.Flag Flag)
        {
            if (Flag == Interface.Flag.Enabled) Link.Enabled = true;
            else if (Flag == Interface.Flag.Timer) RadPC.Run(ToolTP, JalreRio.Driver.PathDirections.Forward);
        }

        /// <summary>
        /// T-SpindleHome turns the spindle clockwise at the home speed until its home input is
        /// active, then stops it, restores the speed output and goes on with the path.
        /// </summary>
        private void T_SpindleHome(Interface.Link Link, Interface.Flag Flag)
        {
            switch (Flag)
            {
                case Interface.Flag.Enabled:
                    Link.Enabled = true;
                    break;
                case Interface.Flag.Down:
                    int S = mySpindleSpeed;
                    mySpindleSpeed = myT_SpindleHomeSpeed;
                    SetSpindleSpeed2();
                    mySpindleSpeed = S;
                    RadPC.SetOutPort(mySpindleCCWPin, mySpindleCWPin);
                    RadTI.ProgressBar.SetText(_SpindleHoming);
                    break;
                case Interface.Flag.Timer:
                    if (RadPC.GetInPort(myT_SpindleHomePin) == myT_SpindleHomePinNC) return;
                    RadPC.SetOutPort(mySpindleCWPin, 0);
                    SetSpindleSpeed2();
                    RadPC.Run(ToolTP, JalreRio.Driver.PathDirections.Forward);
                    break;
            }
        }

        /// <summary>
        /// T-SetToolHeight moves to the tool height sensor, then searches down along Z until the
        /// sensor trips; the touch point above the tool reference becomes the mounted tool's height.
        /// </summary>
        private void T_SetToolHeight(Interface.Link Link, Interface.Flag Flag)
        {
            switch (Flag)
            {
                case Interface.Flag.Enabled:
                    if ((RadPC.Status.Control & (Driver.Controls.Online | Driver.Controls.Simulation)) == 0) return;
                    if ((RadPC.Status.Control & (Driver.Controls.Running | Driver.Controls.Emergency | Driver.Controls.AxesAlarm | Driver.Controls.Hold)) != 0) return;
                    if (myHomeNecessary != 0 && (RadPC.Status.Control & Driver.Controls.HomeDone) == 0) return;
                    if (myT_ToolHeightSensorPin == 0 || myT_ToolNo == 0 || myTAZ < 0) return;
                    Link.Enabled = true;
                    break;
                case Interface.Flag.Down:
                    Link.Command.TempInt = 0;
                    DisplaceAndInvoke(myT_SetToolHeightLocation, Link, Interface.Flag.Timer);
                    break;
                case Interface.Flag.Timer:
                    if (Link.Command.TempInt == 0)
                    {
                        Link.Command.TempInt = 1;
                        Axis ZA = RadPC.Axes[myTAZ];
                        RadTI.Capture(myTAZ, ZA.MinCourse - ZA.Location, myT_SettingToolHeightVelocity, 1, Link, myT_ToolHeightSensorNC, myT_ToolHeightSensorPin);
                    }
                    else if (RadTI.Captured)
                    {
                        RadPC.ClearTimer();
                        myTools[myT_ToolNo].ToolHeight = RadPC.CaptureLocation[myTAZ] - myT_ToolRef;
                        DalleRa.Registry.SetDbl(TCRegT[myT_ToolNo], "Height", myTools[myT_ToolNo].ToolHeight);
                        ShiftLocation(myTAZ, -myTools[myT_ToolNo].ToolHeight);
                        RadTI.Update(Interface.Updates.Data);
                    }
                    break;
            }
        }

        private void T_ToolHeight(Interface.Link Link, Interface.Flag Flag) { T_ToolParameter(Link, Flag, "Height", 1); }
        private void T_ToolDiameter(Interface.Link Link, Interface.Flag Flag) { T_ToolParameter(Link, Flag, "Diameter", 2); }
        private void T_FadeNumber(Interface.Link Link, Interface.Flag Flag) { T_ToolParameter(Link, Flag, "FadeCoefficient", 1); }

        /// <summary>
        /// Editor of one tool's value, saved at once: Arg is the slot (0 = the mounted tool).
        /// Height and Diameter both edit ToolHeight, the diameter being twice the height.
        /// </summary>
        private void T_ToolParameter(Interface.Link Link, Interface.Flag Flag, string Key, double Factor)
        {
            int T = Link.Arg == 0 ? myT_ToolNo : Link.Arg;
            switch (Flag)
            {
                case Interface.Flag.Enabled:
                    if (T > 0 && TCRegT[T] != null) Link.Enabled = true;
                    break;
                case Interface.Flag.Get:
                    Link.Value = Key == "FadeCoefficient" ? myTools[T].FadeCoefficient : myTools[T].ToolHeight * Factor;
                    break;
                case Interface.Flag.Set:
                    if (Key == "FadeCoefficient") myTools[T].FadeCoefficient = Link.Value;
                    else myTools[T].ToolHeight = Link.Value / Factor;
                    DalleRa.Registry.SetDbl(TCRegT[T], Key, Link.Value);
                    if (T == myT_ToolNo) ShiftLocation(myTAZ, -myTools[T].ToolHeight);
                    break;
            }
        }

        /// <summary>At Ready the mounted tool's output is driven again.</summary>
        private void ToolChanger_InitTools()
        {
            RadPC.SetOutPort(0, myToolPin[myT_ToolNo]);
        }

        /// <summary>Shifts the location of axis Index (in RadPC.Axes) by Value.</summary>
        private void ShiftLocation(int Index, double Value)
        {
            RadPC.Axes[Index].ShiftLocation(Value, false);
        }

        /// <summary>The program runs on the Simulator (Interface.Simulation).</summary>
        private bool Simulation { get { return Interface.Simulation; } }

        #endregion Tool changer handlers

        #region Members

        public event EmergencyEvent EmergencyOption;
        public event HomeEvent HomeOption;
        public event RunExtraConditionEvent RunExtraCondition;

        // Tool changer
        public static RegistryKey TCReg;
        private RegistryKey TCTRReg;
        private ToolPath ToolTP;
        internal Axis[] myRTAxes;
        internal ToolStruct[] myTools = new ToolStruct[33];
        private ToolChangerType myT_Type;
        private bool T_Toolchanger_Enabled, MyT_Mixed, ToolsInCourse, ExtraPermitions, MAEnabled;
        private MAClass[,] MA = new MAClass[8, 5];
        private string _ToolChanged, _ToolChanging, _HeadChanged;
        private int MC_T_NormalToolChangingOff, MC_T_NormalToolChangingOn, MC_T_ToolHolderOn, MC_T_ToolHolderOff;
        private int MC_T_ToolSpindleOn, MC_T_ToolSpindleOff, MC_T_ToolSpindleFinished, MC_T_ToolSpindleSoped;
        private int MC_T_ToolCleanerOn, MC_T_ToolCleanerOff, MC_T_ToolHolderOnI, MC_T_ToolHolderOffI;
        private int MC_T_ToolGet, MC_T_ToolPut, MC_T_SpindleHome, MC_T_ToolChangingStart, MC_T_ToolChangingEnd;
        private int MC_T_JackOn, MC_T_JackOff, MC_T_Jack2On, MC_T_Jack2Off, MC_T_Jack3On, MC_T_Jack3Off;
        private int MC_T_SpindleCoverUp, MC_T_ExtraPermition;
        private int myTAX, myTAY, myTAZ, myTAC, myTPX, myTPY, myTPZ, myTPC;
        private int myT_NewToolNo, myT_LastTool, myT_DefaultToolNo, myT_ExtraAxisPIndex;
        private int myT_SpindleOffDelay, myT_SpindleDelayValue, myT_JackDelay, myT_Jack2Delay, myT_Jack3Delay;
        private int myT_RotatingSensorPeriod, myT_HolderDelay, myT_SpindleHomeSpeed;
        private float myT_Velocity, myT_SettingToolHeightVelocity;
        private double myT_ClampDepth, myT_ToolRef;
        private double[] myToolChangerDisplace;
        private double[] myT_SetToolHeightLocation = new double[8];
        private Axis myT_ExtraAxis;
        private Driver.IOPin[] myToolPin = new Driver.IOPin[33];
        private Driver.IOPin[] myT_ExtraPermitionPin = new Driver.IOPin[33];
        private bool myT_ExtraPermitionNC;
        private Driver.IOPin myToolCleanerPin, myToolHolderPin, myToolLockPin, myNormalToolChangingPin, myT_ToolChangingPin;
        private Driver.IOPin myT_JackPin, myT_Jack2Pin, myT_Jack3Pin;
        private Driver.IOPin myT_JackSensorPin, myT_Jack2SensorPin, myT_Jack3SensorPin;
        private bool myT_JackSensorNC, myT_Jack2SensorNC, myT_Jack3SensorNC;
        private Driver.IOPin myT_ToolHolderSensorPin, myT_ToolSensorPin, myT_SpindleHomePin, myT_InverterStopPin;
        private bool myT_ToolHolderSensorNC, myT_ToolSensorNC, myT_SpindleHomePinNC, myT_InverterStopNC;
        private Driver.IOPin myT_SpindleRotationSensorPin, myT_ToolHeightSensorPin, myT_PutPermissionPin;
        private bool myT_ToolHeightSensorNC, myT_PutPermissionNC;

        // Router, spindle, lubrication, RTCP
        private RegistryKey R_Reg, RLub_Reg, RTCP_Reg, R_MelvebexReg;
        private Interface.Link mySpindle;
        private string _SpindleHoming, _SpindleCW, _SpindleCCW, _SpindleOff, _SpindleOn, _SpindleCoverUp, _SpindleCoverDown;
        private int mySpindleOnDelay, mySpindleSpeed, mySpindleMaxSpeed, mySpindleMinSpeed;
        private bool mySpindleAutoOn, mySpindleAutoOff, myAnalogSpindleSpeed, euroCNC;
        private Driver.Analog mySpindleSpeedPin;
        private Driver.IOPin mySpindleCWPin, mySpindleCCWPin, mySpindleCoverPin, mySpindleCoolerPin, mySpindleCoverSensorPin;
        private bool mySpindleCoverSensorNC;
        private double myFloor = double.NaN, ZMinCourse, mySafeZ;
        private Driver.IOPin myR_CornerJackPin, myR_CornerJackSensorPin, myR_LubricatePumpPin;
        private bool myR_CornerJackSensorNC, myR_LubDLSType;
        private int myR_Distance;
        private int[] myR_LubPump1Axis, myR_LubPump2Axis;
        private System.Windows.Forms.Timer myR_LubTimer;
        private string myR_LubricateString = "", myR_LubricateString1, myR_LubricateString2;

        // Glass engraving
        private int GE_T100ms;
        private double[] BookmarkLocation;
        private double BookmarkLength;

        // Melvebex tool changer (D-)
        private ToolPath D_TP;
        private int D_T_Put, D_T_Get;
        private int myD_CurrectTool, myD_NewTool, myD_Permission;
        private double[] myD_Location, myD_Offset, myD_Ref;
        private float myD_SmoothTouch;
        private bool myD_ToolError;
        private Driver.IOPin myD_SensorPin, myD_ReamerPin0, myD_ReamerPin1;

        // Glass table (G-)
        private RegistryKey[] GL_RegAxis;
        private ToolPath GlassTP;
        private Interface.Link mySG_AlignGlass, mySG_SetReference, mySG_CornerJack;
        private int mySG_AlignLevel, mySG_SearchAxis0, mySG_SearchPrecision, mySG_CornerJackDelay, mySG_PedalTime, mySG_PedalTimer;
        private double[] mySG_AlignP0, mySG_AlignP1, mySG_AlignP2;
        private double[] mySG_DefaultReference = new double[2];
        private double mySG_XSearchPoint1, mySG_YSearchPoint1, mySG_YSearchPoint2, mySG_Rotation;
        private float mySG_SearchVelocity, mySG_AnalogMinValue, mySG_AnalogMaxValue;
        private Driver.Analog mySG_AnalogPin;
        private Driver.IOPin mySG_LaserSensorPin, mySG_BlowerPin, mySG_OilPin;
        private Driver.IOPin[] mySG_BrakerPin = new Driver.IOPin[8];
        private Driver.IOPin mySG_CornerJackUpPin, mySG_CornerJackDownPin, mySG_CornerJackSensorPin;
        private Driver.IOPin mySG_LoaderUp1Pin, mySG_LoaderUp2Pin, mySG_LoaderDown1Pin, mySG_LoaderDown2Pin;
        private Driver.IOPin mySG_LoaderUpSensorPin, mySG_LoaderDownSensor1Pin, mySG_LoaderDownSensor2Pin;
        private bool mySG_LoaderUpSensorNC, mySG_LoaderDownSensor1NC, mySG_LoaderDownSensor2NC;

        #endregion Members
    }
}
