/*
 * Configures a router-style machine controller from registry settings and then drives its spindle
 * and lubrication outputs at run time. R_Initialize reads speeds, delays, per-variant limits,
 * lubrication and rotary-axis settings, and binds keys, remote codes and joystick buttons to
 * command strings; it also hooks the variant run checks, the 100 ms and 1 s timers and the
 * home-done event. The spindle handlers share the CW and CCW pin masks, mySpindleSpeed and the
 * output port state, and they route every on or off request through SpindleDelgate. The
 * lubrication timer shares the per-axis Displacement totals with the interface and plays a string
 * of on and off steps to the pump pin.
 */
using System;
using System.Collections.Generic;



using System.Windows.Forms;
using Microsoft.Win32;
using System.Drawing.Drawing2D;
using System.Threading;
using static JalreRio.Driver;
using MidaRo;
using GalneVia;
using RD = JalreRio.Driver;
using RT = DalleRa;
using RTI = DalleRa.Interface;




namespace GalneVia
{
    public partial class Controller
    {
        #region Initialize

        /// <summary>
        /// Handles two interface flags: Initialize reads every setting and wires events and
        /// bindings once, and Save writes back only the spindle speed. The Initialize steps run in
        /// a fixed order because later regions depend on earlier ones, for example SetSpindleSpeed
        /// needs the speed limits loaded just before it.
        /// </summary>
        private void R_Initialize(RTI.Link Link, RTI.Flag Flag)
        {
            switch (Flag)
            {
                case RTI.Flag.Initialize:
                    #region Create MCode
                    _SpindleHoming = RTI.MSG("Spindle Homing");
                    _SpindleCW = RTI.MSG("Spindle On (CW)");
                    _SpindleCCW = RTI.MSG("Spindle On (CCW)");
                    _SpindleOff = RTI.MSG("Spindle Off");
                    _SpindleOn = RTI.MSG("Spindle On");
                    _SpindleCoverUp = RTI.MSG("Spindle Cover Up");
                    _SpindleCoverDown = RTI.MSG("Spindle Cover Down");
                    RadPC.SetDirectPWM(Analog.None);
                    RadPC.SetAnalogFrequency(40000);
                    RadPC.PreInterrupt = true;
                    // The delay is kept at 1 ms or more because the Spindle timer handler divides
                    // the elapsed time by it to fill the sub-progress bar.
                    mySpindleOnDelay = Math.Max(RT.Registry.GetInt(R_Reg, "SpindleDelay", 3000), 1);
                    mySpindleSpeed = RT.Registry.GetInt(R_Reg, "SpindleSpeed", 12000);
                    mySpindleMaxSpeed = RT.Registry.GetInt(R_Reg, "SpindleMaxSpeed", 24000);
                    mySpindleMinSpeed = RT.Registry.GetInt(R_Reg, "SpindleMinSpeed", 0);
                    mySpindleSpeedSteps = RT.Registry.GetInt(R_Reg, "SpindleSpeedStep", 2000);
                    // Pushes the loaded speed to the analog outputs at once, so the output matches
                    // the stored value before the first spindle command.
                    SetSpindleSpeed();
                    mySpindleAutoOn = RT.Registry.GetBool(R_Reg, "SpindleAutoOn", false);
                    mySpindleAutoOff = RT.Registry.GetBool(R_Reg, "SpindleAutoOff", false);
                    #endregion
                    #region Z-Limit
                    // The machine variant is picked by substring tests on Types, and only the
                    // first matching branch of glass engraving, bead or plain Z-axis applies.
                    if (Types.Contains("glassengraving"))
                    {
                        DXFConverter.ZUp = RT.Registry.GetFloat(R_Reg, "ZUp", 50);
                        RunExtraCondition += new RunExtraConditionEvent(GlassEngraving_RunExtraCondition);
                        // Registers the 100 ms tick that wears down the engraving tool height as
                        // the XY position moves.
                        RadTI.T100ms += new RTI.T100msEvent(GlassEngraving_T100ms);
                    }
                    else if (Types.Contains("bead"))
                    {
                        DXFConverter.Offset = RT.Registry.GetInt(R_Reg, "DrillingOffset", 0);
                        SpecialShortCut = true;
                        RunExtraCondition += new RunExtraConditionEvent(Bead_RunExtraCondition);
                    }
                    else
                    {
                        #region Z-Axis
                        // The Z floor is applied only when a physical Z axis exists; a negative
                        // index means no such axis, and the whole block is skipped.
                        int ZIndex = RTI.GetPAxisIndex("Z");
                        if (ZIndex >= 0)
                        {
                            // Keeps the configured minimum course before it may be raised, so the
                            // unraised value stays on hand.
                            ZMinCourse = RadPC.MainPath.Axes[ZIndex].MinCourse;
                            KeepZUp = RT.Registry.GetDbl(R_Reg, "KeepZUp", 0, "[double+]");
                            string SafeZStr = RT.Registry.GetStr(R_Reg, "SafeZ", "");
                            // A SafeZ value that parses below zero is raised to 0.
                            mySafeZ = Math.Max(MelneNex.Function.GetDbl(SafeZStr), 0);
                            // The floor only raises the minimum course, never lowers it: with a
                            // minimum course of -100 and a floor of -80, the limit becomes -80,
                            // and the table limits shown in the tool path view are refreshed to
                            // match.
                            if (!double.IsNaN(myFloor))
                            {
                                RadPC.MainPath.Axes[ZIndex].MinCourse = Math.Max(ZMinCourse, myFloor);
                                RadTI.ToolPathBox.SetTableLimit();
                            }
                        }
                        #endregion
                    }
                    #endregion
                    #region Drill,Reamer
                    if (Types.Contains("simpledrill"))
                    {
                        DXFConverter.Delay = Math.Max(RT.Registry.GetInt(R_Reg, "PierceDelay", 1000), 0);
                        DXFConverter.Step = Math.Max(RT.Registry.GetFloat(R_Reg, "PierceStep", 5), 0);
                    }
                    else if (Types.Contains("radox"))
                    {
                        DXFConverter.ZUp = Math.Max(RT.Registry.GetInt(RTI.DXFReg, "ZUp", 50), 0);
                        DXFConverter.ZDown = Math.Max(RT.Registry.GetInt(RTI.DXFReg, "ZDown", 20), 0);
                        // The step is at least 0.1 and the RPM at least 1, so neither setting can
                        // reach zero.
                        DXFConverter.Step = Math.Max(RT.Registry.GetFloat(RTI.DXFReg, "Step", 5), 0.1f);
                        DXFConverter.D_RPM = Math.Max(RT.Registry.GetFloat(RTI.DXFReg, "RPM", 1500), 1);
                    }
                    #endregion
                    #region Router
                    // The corner jack run check is hooked only when that output pin is configured.
                    if (myR_CornerJackPin != IOPin.None)
                    {
                        RunExtraCondition += new RunExtraConditionEvent(Router_RunExtraCondition);
                    }
                    // The lubrication block runs only when a pump pin is configured; otherwise no
                    // lubrication timer exists and Displacement is not set up here.
                    if (myR_LubricatePumpPin != IOPin.None)
                    {
                        RLub_Reg = R_Reg.CreateSubKey("Lubrication");
                        // The stored distance is scaled by 1000, so the default of 100 becomes a
                        // threshold of 100000 per axis.
                        myR_Distance = 1000 * RT.Registry.GetInt(RLub_Reg, "TraveledDistance", 100);
                        myR_LubDLSType = RT.Registry.GetStr(RLub_Reg, "PumpType", "Normal", true, "Normal,DLS").Trim().ToUpper() == "DLS";
                        // In DLS mode each character of a step string is one timer second, '1'
                        // meaning the pump is on and '0' off. "0000011" therefore gives five
                        // seconds off and then two on, and "0000011111" five off and then five on.
                        if (myR_LubDLSType)
                        {
                            myR_LubricateString1 = "0000011";
                            myR_LubricateString2 = "0000011111";
                            // Names that do not resolve to an axis index are dropped. If none
                            // resolve, myR_LubPump1Axis stays unset and valve 1 never triggers.
                            string Valve1Str = RT.Registry.GetStr(RLub_Reg, "Valve1Axes", "X,Y,Z", true).Replace(" ", "");
                            if (Valve1Str.Length > 0)
                            {
                                string[] Valve1Str2 = Valve1Str.Split(',');
                                List<int> PumpVlave1 = new List<int>();
                                foreach (string Valve in Valve1Str2)
                                {
                                    int Index = RTI.GetAxisIndex(Valve);
                                    if (Index >= 0)
                                    {
                                        PumpVlave1.Add(Index);
                                    }
                                }
                                if (PumpVlave1.Count > 0)
                                {
                                    myR_LubPump1Axis = PumpVlave1.ToArray();
                                }
                            }
                            // Unlike valve 1, valve 2 defaults to an empty list, so it has no axes
                            // and never triggers unless axes are configured.
                            Valve1Str = RT.Registry.GetStr(RLub_Reg, "Valve2Axes", "").Replace(" ", "");
                            if (Valve1Str.Length > 0)
                            {
                                string[] Valve1Str2 = Valve1Str.Split(',');
                                List<int> PumpVlave2 = new List<int>();
                                foreach (string Valve in Valve1Str2)
                                {
                                    int Index = RTI.GetAxisIndex(Valve);
                                    if (Index >= 0)
                                    {
                                        PumpVlave2.Add(Index);
                                    }
                                }
                                if (PumpVlave2.Count > 0)
                                {
                                    myR_LubPump2Axis = PumpVlave2.ToArray();
                                }
                            }
                        }
                        else
                        {
                            // In normal mode the string is all '1' for the duration in whole
                            // seconds, with at least one: 5000 ms gives "11111", and 500 ms gives
                            // 0 and then "1".
                            int Dur = Math.Max(1, RT.Registry.GetInt(RLub_Reg, "Duration", 5000) / 1000);
                            System.Text.StringBuilder C = new System.Text.StringBuilder();
                            C.Append('1', Dur);
                            myR_LubricateString1 = C.ToString();
                        }
                        // Each axis starts from its saved traveled distance, and the timer
                        // compares these running totals against the threshold.
                        RadTI.Displacement = new double[RadPC.AxisCount];
                        for (int i = 0; i < RadPC.AxisCount; i++)
                        {
                            RadTI.Displacement[i] = RT.Registry.GetDbl(RadTI.ParametersAxis[i], "TraveledDistance", 0);
                        }
                        // One tick per second consumes one character of the active step string, so
                        // the timing of the string depends on this interval.
                        myR_LubTimer = new System.Windows.Forms.Timer() { Interval = 1000, Enabled = true }; // 1000 ms sample time
                        myR_LubTimer.Tick += new EventHandler(MyR_LubTimer_Tick);
                    }
                    #endregion
                    #region Melvebex
                    // The Melvebex setup adds a sensor check button with two sub M-codes, with
                    // link arguments 1 and 2, and reads a fixed location with two Z heights plus
                    // an XYZ offset. It also builds its own three-axis tool path on the first
                    // three controller axes.
                    if (Types.Contains("melvebex"))
                    {
                        RadTI.AddCommand("D-CheckSensor", new RTI.Method(D_CheckSensors), RTI.CommandType.Button);
                        D_T_Put = RadTI.AddSubMCode(RadTI.GetLink("D-CheckSensor,1"));
                        D_T_Get = RadTI.AddSubMCode(RadTI.GetLink("D-CheckSensor,2"));
                        double X = RT.Registry.GetDbl(R_MelvebexReg, "LocationX", 0);
                        double Y = RT.Registry.GetDbl(R_MelvebexReg, "LocationY", 0);
                        double Z1 = RT.Registry.GetDbl(R_MelvebexReg, "LocationZ1", 0);
                        double Z2 = RT.Registry.GetDbl(R_MelvebexReg, "LocationZ2", 0);
                        myD_Location = new double[] { X, Y, Z1, Z2 };
                        double X1 = RT.Registry.GetDbl(R_MelvebexReg, "OffsetX", 0);
                        double Y1 = RT.Registry.GetDbl(R_MelvebexReg, "OffsetY", 0);
                        double Z = RT.Registry.GetDbl(R_MelvebexReg, "OffsetZ", 0);
                        myD_Offset = new double[] { X1, Y1, Z };
                        // The smooth-touch value is kept at 5 or more.
                        myD_SmoothTouch = Math.Max(RT.Registry.GetFloat(R_MelvebexReg, "SmoothTouch", 10), 5);
                        RunExtraCondition += new RunExtraConditionEvent(D_RunExtraCondition);
                        D_TP = new JalreRio.ToolPath(RadPC, 3);
                        D_TP.Axes[0] = RadPC.Axes[0];
                        D_TP.Axes[1] = RadPC.Axes[1];
                        D_TP.Axes[2] = RadPC.Axes[2];
                        D_TP.Acceleration = RadTI.myAcceleration;
                        D_TP.Traverse = RadTI.myTraverseVelocity;
                        // The feed for this tool path is at least 0.1, while acceleration and
                        // traverse speed are copied from the interface settings at this moment.
                        D_TP.Feed = Math.Max(RT.Registry.GetFloat(R_MelvebexReg, "Velocity", 3), 0.1f);
                        myD_Ref = new double[3];
                        RadPC.HomeDone += new RD.HomeDoneEvent(D_RadPC_HomeDone);
                    }
                    #endregion
                    #region AB Rotation Table
                    bool AAxisExist = RTI.GetPAxisIndex("A") >= 0;
                    bool BAxisExist = RTI.GetPAxisIndex("B") >= 0;
                    // This block runs only when a physical A or B axis exists, and it also sets
                    // the view rotation direction.
                    if (AAxisExist | BAxisExist)
                    {
                        if (RT.Registry.GetBool(R_Reg, "ReverseViewRotation", false))
                        {
                            RadTI.ToolPathBox.ReverseRotation();
                        }
                        if (Types.Contains("rtcp"))
                        {
                            // Both axes give AB and B alone gives B_Only. Otherwise only A can be
                            // present here, which gives A_Only.
                            RTI.RTCPTypes RTCPType = (AAxisExist && BAxisExist) ? RTI.RTCPTypes.AB : BAxisExist ? RTI.RTCPTypes.B_Only : RTI.RTCPTypes.A_Only;
                            // The RTCP settings are loaded only when SetRTCP accepts the type;
                            // only then are the two RTCP commands switched to parameters and the
                            // values read.
                            if (RadTI.SetRTCP(RTCPType))
                            {
                                RadTI.ChangeCommandType("RTCP-ToolLength", RTI.CommandType.Parameter);
                                RadTI.ChangeCommandType("RTCP-Enabled", RTI.CommandType.Parameter);
                                RTCP_Reg = R_Reg.CreateSubKey("RTCP");
                                RadTI.RTCP_Enabled = RT.Registry.GetBool(RTCP_Reg, "Enabled", false);
                                // A negative tool length is raised to 0, while the length offset
                                // keeps its sign.
                                RadTI.RTCP_ToolLength = Math.Max(0, RT.Registry.GetFloat(RTCP_Reg, "ToolLength", 0));
                                RadTI.RTCP_ToolLengthOffset = RT.Registry.GetFloat(RTCP_Reg, "ToolLengthOffset", 0);
                                // When a C axis exists its offset is read, and otherwise the B
                                // offset is read, never both.
                                if (RTI.GetPAxisIndex("C") >= 0)
                                {
                                    RadTI.RTCP_C_Offset = RT.Registry.GetFloat(RTCP_Reg, "C-Offset", 0);
                                }
                                else
                                {
                                    RadTI.RTCP_B_Offset = RT.Registry.GetFloat(RTCP_Reg, "B-Offset", 0);
                                }
                                RTCP_Update();
                            }
                        }
                    }
                    #endregion
                    #region Hotkeys
                    // Hotkey bindings map keys to command strings such as "Jog,-X". The A and B
                    // reference keys are bound only when those axes exist.
                    JumpFirstLine = true;
                    SetKey(false, false, true, Keys.Left, "Jog,-X");
                    SetKey(false, false, true, Keys.Right, "Jog,X");
                    SetKey(false, false, true, Keys.Up, "Jog,Y");
                    SetKey(false, false, true, Keys.Down, "Jog,-Y");
                    SetKey(false, false, true, Keys.Prior, "Jog,Z");
                    SetKey(false, false, true, Keys.Next, "Jog,-Z");
                    SetKey(false, false, true, Keys.Space, "Run,2");
                    SetKey(false, false, true, Keys.End, "Reset");
                    SetKey(false, false, true, Keys.Home, "Home");
                    SetKey(false, false, true, Keys.N, "BlockNumber");
                    SetKey(false, false, true, Keys.Enter, "Spindle,2");
                    SetKey(false, false, true, Keys.Oemplus, "Feed,1");
                    SetKey(false, false, true, Keys.OemMinus, "Feed,-1");
                    SetKey(false, false, true, Keys.Apps, "OpenFile");
                    SetKey(false, false, true, Keys.T, "TransformXY");
                    SetKey(false, false, true, Keys.D0, "Displace,0");
                    SetKey(false, false, true, Keys.D1, "Displace,1");
                    SetKey(false, false, true, Keys.X, "SetReference,X");
                    SetKey(false, false, true, Keys.Y, "SetReference,Y");
                    SetKey(false, false, true, Keys.Z, "SetReference,Z");
                    if (AAxisExist) SetKey(false, false, true, Keys.A, "SetReference,A");
                    if (BAxisExist) SetKey(false, false, true, Keys.B, "SetReference,B");
                    #endregion
                    #region Remotes
                    SetRemote(1, "");
                    SetRemote(2, "Home");
                    SetRemote(3, "JogMode,0");
                    SetRemote(4, "Jog,-XY");
                    SetRemote(5, "Jog,-X");
                    SetRemote(6, "Jog,-X-Y");
                    SetRemote(7, "Spindle,2");
                    SetRemote(8, "Reset");
                    SetRemote(10, "Displace,0");
                    SetRemote(11, "JogMode,1");
                    SetRemote(12, "Jog,Y");
                    SetRemote(13, "Stop");
                    SetRemote(14, "Jog,-Y");
                    SetRemote(15, "SurfaceDetector,Z");
                    SetRemote(18, "Displace,1");
                    SetRemote(19, "JogFeed,-1");
                    SetRemote(20, "Jog,XY");
                    SetRemote(21, "Jog,X");
                    SetRemote(22, "Jog,X-Y");
                    SetRemote(23, "Feed,-1");
                    // The remote layout is chosen by the presence of a "Key47" subkey. The old
                    // layout binds codes 25 to 28, 30 and 47, and the new one binds 24 to 32, so
                    // the same code can mean different commands in each layout.
                    OldRemote = RadTI.Remote.OpenSubKey("Key47") != null;
                    if (OldRemote)
                    {
                        SetRemote(25, "SetReference,X,Y,Z");
                        SetRemote(26, "JogFeed,1");
                        SetRemote(30, "Jog,Z");
                        SetRemote(47, "Jog,-Z");
                        SetRemote(27, "Feed,1");
                        SetRemote(28, "Run,1");
                    }
                    else
                    {
                        SetRemote(24, "Stop");
                        SetRemote(26, "SetReference,X,Y,Z");
                        SetRemote(27, "JogFeed,1");
                        SetRemote(28, "Jog,Z");
                        SetRemote(29, "Stop");
                        SetRemote(30, "Jog,-Z");
                        SetRemote(31, "Feed,1");
                        SetRemote(32, "Run,1");
                    }
                    #endregion
                    #region Joysticks
                    // The face buttons depend on the rotary axes: with A, AButton sets A and
                    // BButton sets Z; with B, BButton sets B and AButton sets Z; with neither,
                    // only BButton sets Z. When both axes exist, the B calls are made after the A
                    // calls.
                    if (AAxisExist) SetJoystick("AButton", "SetReference,A");
                    if (AAxisExist) SetJoystick("BButton", "SetReference,Z");
                    if (BAxisExist) SetJoystick("BButton", "SetReference,B");
                    if (BAxisExist) SetJoystick("AButton", "SetReference,Z");
                    if (!AAxisExist & !BAxisExist) SetJoystick("BButton", "SetReference,Z");
                    SetJoystick("XButton", "SetReference,X");
                    SetJoystick("YButton", "SetReference,Y");
                    SetJoystick("StartButton", "Run,1");
                    SetJoystick("BackButton", "Stop");
                    SetJoystick("DPadDown", "SpindleCover,0");
                    SetJoystick("DPadUp", "SpindleCover,1");
                    SetJoystick("DPadLeft", "Stop");
                    SetJoystick("DPadRight", "Home");
                    SetJoystick("LeftBumper", "Feed,-1");
                    SetJoystick("RightBumper", "Feed,1");
                    SetJoystick("LeftTrigger", "AnalogJogPedal,X,Y");
                    // The right trigger and right stick pair Z with whichever rotary axis exists.
                    // With no rotary axis the trigger drives Z alone and the right stick X is left
                    // unbound.
                    if (AAxisExist) SetJoystick("RightTrigger", "AnalogJogPedal,Z,A");
                    if (BAxisExist) SetJoystick("RightTrigger", "AnalogJogPedal,Z,B");
                    if (!AAxisExist & !BAxisExist) SetJoystick("RightTrigger", "AnalogJogPedal,Z");
                    SetJoystick("LeftStickX", "AnalogJog,X");
                    SetJoystick("LeftStickY", "AnalogJog,Y");
                    if (AAxisExist) SetJoystick("RightStickX", "AnalogJog,A");
                    if (BAxisExist) SetJoystick("RightStickX", "AnalogJog,B");
                    SetJoystick("RightStickY", "AnalogJog,Z");
                    #endregion
                    break;
                case RTI.Flag.Save:
                    #region Spindle
                    // Only the spindle speed is saved here; the auto on and auto off flags are
                    // saved by their own handlers.
                    RT.Registry.SetInt(R_Reg, "SpindleSpeed", mySpindleSpeed);
                    #endregion
                    break;
            }
        }
        #endregion
        #region Glass
        /// <summary>
        /// Called every 100 ms, the work runs on every second call, about every 200 ms. It does
        /// nothing while no bookmark is set, no job is running, or the active path is not the main
        /// path.
        /// </summary>
        private void GlassEngraving_T100ms()
        {
            if (++GE_T100ms == 2)
            {
                GE_T100ms = 0;
                if (BookmarkLocation == null | RadPC.Status.Run == 0 | RadPC.MainPath != RadPC.ActivePath) return;
                double X = RadPC.MainPath.Axes[0].Location;
                double Y = RadPC.MainPath.Axes[1].Location;
                double dX = BookmarkLocation[0] - X;
                double dY = BookmarkLocation[1] - Y;
                // The XY distance moved since the last sample is scaled by the tool's fade
                // coefficient and by 0.001. For example, 10 units moved with a coefficient of 1
                // adds 0.01, which reaches the threshold below.
                BookmarkLength += Math.Sqrt(dX * dX + dY * dY) * StaticController.myTools[DXFConverter.GE_T2].FadeCoefficient * 0.001;
                // The sample point always moves to the current position, so each stretch of travel
                // is counted only once.
                BookmarkLocation[0] = X;
                BookmarkLocation[1] = Y;
                // Wear is applied in steps of at least 0.01: the tool height drops by the whole
                // amount gathered and the counter resets. The stored diameter is twice the new
                // height, and the location shift and table limits are updated to follow it.
                if (BookmarkLength >= 0.01)
                {
                    double D = myTools[DXFConverter.GE_T2].ToolHeight - BookmarkLength;
                    BookmarkLength = 0;
                    myTools[DXFConverter.GE_T2].ToolHeight = D;
                    RT.Registry.SetDbl(TCRegT[DXFConverter.GE_T2], "Diameter", D * 2);
                    ShiftLocation(2, -D);
                    RadTI.ToolPathBox.SetTableLimit();
                }
            }
        }
        /// <summary>
        /// Lets a run start only in simulation or when the controller register level is 7.
        /// </summary>
        private bool GlassEngraving_RunExtraCondition()
        {
            return Simulation | RadPC.RegisterLevel == 7;
        }
        #endregion
        #region Bead
        /// <summary>
        /// Uses the same run rule as glass engraving, either simulation or register level 7.
        /// </summary>
        private bool Bead_RunExtraCondition()
        {
            return Simulation | RadPC.RegisterLevel == 7;
        }
        #endregion
        #region Router
        /// <summary>
        /// Called once a second. While a step string remains, each tick applies its first character
        /// to the pump pin and removes it, and returns early. The distance checks therefore run
        /// only after the whole sequence has played, and they start the next sequence at the
        /// earliest on the following tick.
        /// </summary>
        private void MyR_LubTimer_Tick(object sender, EventArgs e)
        {
            if (myR_LubricateString.Length > 0)
            {
                if (myR_LubricateString[0] == '1')
                {
                    RadPC.SetOutPort(0, myR_LubricatePumpPin); // turn on the pump
                }
                else
                {
                    RadPC.SetOutPort(myR_LubricatePumpPin, 0); // turn off the pump
                }
                myR_LubricateString = myR_LubricateString.Substring(1);
                return;
            }
            // With no sequence playing the pump is forced off on every idle tick.
            RadPC.SetOutPort(myR_LubricatePumpPin, 0); // turn off the pump
            if (myR_LubDLSType)
            {
                if (myR_LubPump1Axis != null)
                {
                    double d1 = 0;
                    foreach (int index in myR_LubPump1Axis)
                    {
                        d1 += RadTI.Displacement[index];
                    }
                    // The threshold scales with the number of axes in the group: three axes at
                    // 100000 each need a total above 300000.
                    if (d1 > myR_LubPump1Axis.Length * myR_Distance) // distance is reached
                    {
                        // Valve 1 replaces the step string and valve 2 appends to it. If both
                        // trigger on the same tick, the valve 1 steps play first and then the
                        // valve 2 steps, 17 seconds in all.
                        myR_LubricateString = myR_LubricateString1;
                        // Only this group's counters are reset; the other group keeps counting.
                        foreach (int index in myR_LubPump1Axis) // reset counter
                        {
                            RadTI.Displacement[index] = 0;
                        }
                    }
                }
                if (myR_LubPump2Axis != null)
                {
                    double d1 = 0;
                    foreach (int index in myR_LubPump2Axis)
                    {
                        d1 += RadTI.Displacement[index];
                    }
                    if (d1 > myR_LubPump2Axis.Length * myR_Distance) // distance is reached
                    {
                        myR_LubricateString += myR_LubricateString2;
                        foreach (int index in myR_LubPump2Axis) // reset counter
                        {
                            RadTI.Displacement[index] = 0;
                        }
                    }
                }
            }
            else
            {
                // In normal mode every axis counts toward a single threshold of the axis count
                // times the distance, and all counters reset together.
                double d1 = 0;
                int n = RadPC.AxisCount;
                for (int i = 0; i < n; i++)
                {
                    d1 += RadTI.Displacement[i];
                }
                if (d1 > n * myR_Distance) // distance is reached
                {
                    myR_LubricateString = myR_LubricateString1;
                    for (int i = 0; i < n; i++)
                    {
                        RadTI.Displacement[i] = 0;
                    }
                }
            }
        }
        #endregion
        #region Spindle
        /// <summary>
        /// Called with true when a job starts and false when it stops. On start it lowers the
        /// corner jack pin and, on euroCNC machines, turns on coolant and vacuum; on stop it undoes
        /// those, and the status display is refreshed in both cases.
        /// </summary>
        private void AutoOptionRouter(bool Run)
        {
            if (Run)
            {
                RadPC.SetOutPort(myR_CornerJackPin, 0);
                if (euroCNC && myCoolantPin != IOPin.None)
                {
                    RadPC.SetOutPort(0, myCoolantPin);
                }
                if (euroCNC && myVaccumPin != IOPin.None)
                {
                    RadPC.SetOutPort(0, myVaccumPin);
                }
                // Auto-on fires the spindle command with value 1 only when a spindle pin is
                // configured and neither direction pin is already on, so a running spindle is not
                // started again.
                if (mySpindleAutoOn && (mySpindleCWPin | mySpindleCCWPin) != IOPin.None && (RadPC.OutPort & (mySpindleCWPin | mySpindleCCWPin)) == 0)
                {
                    RadTI.InvokeCommand(mySpindle, true, 1);
                }
            }
            else
            {
                if (mySpindleAutoOff)
                {
                    // Auto-off clears both direction pins, whichever one was on.
                    RadPC.SetOutPort(mySpindleCWPin | mySpindleCCWPin, 0);
                }
                if (euroCNC && myCoolantPin != IOPin.None)
                {
                    RadPC.SetOutPort(myCoolantPin, 0);
                }
                if (euroCNC && myVaccumPin != IOPin.None)
                {
                    RadPC.SetOutPort(myVaccumPin, 0);
                }
            }
            RadTI.Update(RT.Interface.Updates.Status);
        }
        /// <summary>
        /// The output is the speed as a fraction of the maximum, with the speed raised to the
        /// minimum first. For example, 12000 with a maximum of 24000 gives 0.5, and a maximum of 0
        /// is treated as 1 so the division stays defined. It is skipped when the speed comes from
        /// an analog input.
        /// </summary>
        private void SetSpindleSpeed()
        {
            if (myAnalogSpindleSpeed) return;
            double d = (double)Math.Max(mySpindleSpeed, mySpindleMinSpeed) / Math.Max(mySpindleMaxSpeed, 1);
            // The same fraction goes to every analog output selected in mySpindleSpeedPin, which
            // can be one, both or none.
            if ((mySpindleSpeedPin & Analog.Analog1) != Analog.None)
            {
                RadPC.SetAnalog(Analog.Analog1, d);
            }
            if ((mySpindleSpeedPin & Analog.Analog2) != Analog.None)
            {
                RadPC.SetAnalog(Analog.Analog2, d);
            }
        }
        /// <summary>
        /// Computes the same fraction as SetSpindleSpeed but always writes it, even when the speed
        /// comes from an analog input.
        /// </summary>
        private void SetSpindleSpeed2()
        {
            double d = (double)Math.Max(mySpindleSpeed, mySpindleMinSpeed) / Math.Max(mySpindleMaxSpeed, 1);
            if ((mySpindleSpeedPin & Analog.Analog1) != Analog.None)
            {
                RadPC.SetAnalog(Analog.Analog1, d);
            }
            if ((mySpindleSpeedPin & Analog.Analog2) != Analog.None)
            {
                RadPC.SetAnalog(Analog.Analog2, d);
            }
        }
        /// <summary>
        /// Interface handler for the auto-on flag: Set takes any nonzero value as true, Down and Up
        /// force true and false, and Save stores "1" or "0" for the GetBool read during
        /// initialization.
        /// </summary>
        private void SpindleAutoOn(RTI.Link Link, RTI.Flag Flag)
        {
            switch (Flag)
            {
                case RTI.Flag.Enabled:
                    Link.Enabled = true;
                    break;
                case RTI.Flag.Get:
                    Link.Value = mySpindleAutoOn ? 1 : 0;
                    break;
                case RTI.Flag.Set:
                    mySpindleAutoOn = Link.Value == 0 ? false : true;
                    Link.Command.Changed = true;
                    break;
                case RTI.Flag.Down:
                    mySpindleAutoOn = true;
                    break;
                case RTI.Flag.Up:
                    mySpindleAutoOn = false;
                    break;
                case RTI.Flag.Save:
                    R_Reg.SetValue("SpindleAutoOn", mySpindleAutoOn ? "1" : "0");
                    break;
            }
        }
        /// <summary>
        /// Works like SpindleAutoOn for the auto-off flag that AutoOptionRouter checks when a job
        /// stops.
        /// </summary>
        private void SpindleAutoOff(RTI.Link Link, RTI.Flag Flag)
        {
            switch (Flag)
            {
                case RTI.Flag.Enabled:
                    Link.Enabled = true;
                    break;
                case RTI.Flag.Get:
                    Link.Value = mySpindleAutoOff ? 1 : 0;
                    break;
                case RTI.Flag.Set:
                    mySpindleAutoOff = Link.Value == 0 ? false : true;
                    Link.Command.Changed = true;
                    break;
                case RTI.Flag.Down:
                    mySpindleAutoOff = true;
                    break;
                case RTI.Flag.Up:
                    mySpindleAutoOff = false;
                    break;
                case RTI.Flag.Save:
                    R_Reg.SetValue("SpindleAutoOff", mySpindleAutoOff ? "1" : "0");
                    break;
            }
        }
        /// <summary>
        /// Port P1 adds Analog1 and P2 adds Analog2, and any other port is ignored. The mask only
        /// gains bits, so repeated Set calls can select both outputs but never drop one.
        /// </summary>
        private void SpindleSpeedPin(RTI.Link Link, RTI.Flag Flag)
        {
            if (Flag == RTI.Flag.Set)
            {
                if (Link.Port == IOPin.P1)
                {
                    mySpindleSpeedPin |= Analog.Analog1;
                }
                else if (Link.Port == IOPin.P2)
                {
                    mySpindleSpeedPin |= Analog.Analog2;
                }
            }
        }
        /// <summary>
        /// Each Set ORs another port into the CW mask, so several pins can switch together.
        /// </summary>
        private void SpindleCWPin(RTI.Link Link, RTI.Flag Flag)
        {
            if (Flag == RTI.Flag.Set)
            {
                mySpindleCWPin |= Link.Port;
            }
        }
        private void SpindleCCWPin(RTI.Link Link, RTI.Flag Flag)
        {
            if (Flag == RTI.Flag.Set)
            {
                mySpindleCCWPin |= Link.Port;
            }
        }
        /// <summary>
        /// The speed control is offered only when the speed is not analog-driven, the controller is
        /// online or simulating, and reamer mode is off.
        /// </summary>
        private void SpindleSpeed(RTI.Link Link, RTI.Flag Flag)
        {
            switch (Flag)
            {
                case RTI.Flag.Enabled:
                    if (myAnalogSpindleSpeed) return;
                    if ((RadPC.Status.Control & (JalreRio.Driver.Controls.Online | JalreRio.Driver.Controls.Simulation)) == 0) return;
                    if (DXFConverter.D_Reamer) return;
                    Link.Enabled = true;
                    break;

                case RTI.Flag.Get:
                    // Step and limits are given to the link only on its first read, while the
                    // current speed is given on every read.
                    if (!Link.Init)
                    {
                        Link.Step = mySpindleSpeedSteps;
                        Link.Min = mySpindleMinSpeed;
                        Link.Max = mySpindleMaxSpeed;
                    }
                    Link.Value = mySpindleSpeed;
                    break;

                case RTI.Flag.Set:
                    mySpindleSpeed = Convert.ToInt32(Link.Value);
                    SetSpindleSpeed();
                    RadTI.Update(RT.Interface.Updates.Data);
                    Link.Command.Changed = true;
                    break;

                case RTI.Flag.Down:
                    // A nonzero argument moves by that many steps, and zero takes the link value;
                    // the result is clamped to the range from 0 to the maximum. For example, 12000
                    // plus one step of 2000 gives 14000, and at 24000 a further step stays at
                    // 24000.
                    mySpindleSpeed = Math.Min(Math.Max(Link.Arg != 0 ? mySpindleSpeed + Link.Arg * mySpindleSpeedSteps : Convert.ToInt32(Link.Value), 0), mySpindleMaxSpeed);
                    SetSpindleSpeed();
                    RadTI.Update(RT.Interface.Updates.Data);
                    Link.Command.Changed = true;
                    break;
            }
        }
        /// <summary>
        /// Switches the spindle outputs and returns true only when it has just turned a direction
        /// on, or when that direction has no pin, so callers know to refresh the speed. Argument 1
        /// or 2 selects CW and -1 or -2 CCW; 2 and -2 also turn an already running direction off,
        /// while 1 and -1 leave it running. Any other value turns everything off.
        /// </summary>
        private bool SpindleDelgate(int Arg)
        {
            switch (Arg)
            {
                case 1:
                case 2:
                    if (mySpindleCWPin == 0) return true;
                    if ((RadPC.OutPort & mySpindleCWPin) == 0)
                    {
                        // Turning on one direction clears the opposite pin in the same call, and
                        // the cover and cooler pins go on with it.
                        RadPC.SetOutPort(mySpindleCCWPin, mySpindleCWPin | mySpindleCoverPin | mySpindleCoolerPin);
                        RadTI.ProgressBar.SetText(_SpindleCW);
                        // Starts the command timer that the Spindle Timer case uses to wait out
                        // the spin-up delay.
                        mySpindle.Command.TimerStart();
                        return true;
                    }
                    else if (Arg == 2)
                    {
                        RadPC.SetOutPort(mySpindleCWPin | mySpindleCoverPin | mySpindleCoolerPin, 0);
                        RadTI.ProgressBar.SetText(_SpindleOff);
                    }
                    break;
                case -2:
                case -1:
                    if (mySpindleCCWPin == 0) return true;
                    if ((RadPC.OutPort & mySpindleCCWPin) == 0)
                    {
                        RadPC.SetOutPort(mySpindleCWPin, mySpindleCCWPin | mySpindleCoverPin | mySpindleCoolerPin);
                        RadTI.ProgressBar.SetText(_SpindleCCW);
                        mySpindle.Command.TimerStart();
                        return true;
                    }
                    else if (Arg == -2)
                    {
                        RadPC.SetOutPort(mySpindleCCWPin | mySpindleCoverPin | mySpindleCoolerPin, 0);
                        RadTI.ProgressBar.SetText(_SpindleOff);
                    }
                    break;
                default:
                    // Clears both directions and the cover and cooler pins together.
                    RadPC.SetOutPort(mySpindleCWPin | mySpindleCCWPin | mySpindleCoverPin | mySpindleCoolerPin, 0);
                    RadTI.ProgressBar.SetText(_SpindleOff);
                    break;
            }
            return false;
        }
        /// <summary>
        /// Interface handler for the spindle command. It shows as enabled only when the controller
        /// is online or simulating, with no emergency or hold, no job running and reamer mode off.
        /// </summary>
        private void Spindle(RTI.Link Link, RTI.Flag Flag)
        {
            switch (Flag)
            {
                case RTI.Flag.Enabled:
                    if ((RadPC.Status.Control & (JalreRio.Driver.Controls.Online | JalreRio.Driver.Controls.Simulation)) == 0) return;
                    if ((RadPC.Status.Control & (JalreRio.Driver.Controls.Emergency | JalreRio.Driver.Controls.Hold)) != 0) return;
                    if (RadPC.Status.Run > 0) return;
                    if (DXFConverter.D_Reamer) return;
                    Link.Enabled = true;
                    break;

                case RTI.Flag.Get:
                    // An argument of -1 reports the CCW pin and any other argument reports CW.
                    Link.Value = ((RadPC.OutPort & (Link.Arg == -1 ? mySpindleCCWPin : mySpindleCWPin)) != 0) ? 1 : 0;
                    break;

                case RTI.Flag.Set:
                    #region ON
                    if (Link.Value != 0)
                    {
                        // Set with an argument of 0 is treated as 1, a CW start that does not
                        // toggle off.
                        if (SpindleDelgate(Link.Arg == 0 ? 1 : Link.Arg))
                        {
                            SetSpindleSpeed();
                        }
                    }
                    #endregion
                    #region OFF
                    else
                    {
                        SpindleDelgate(0);
                    }
                    #endregion
                    RadTI.Update(RT.Interface.Updates.All);
                    break;

                case RTI.Flag.Down:
                    if (SpindleDelgate(Link.Arg))
                    {
                        SetSpindleSpeed();
                    }
                    RadTI.Update(RT.Interface.Updates.All);
                    break;

                // Releasing a button with an argument of 1 or -1 stops the spindle, so those act
                // as hold-to-run, while 2 and -2 toggle on Down and ignore the release.
                case RTI.Flag.Up:
                    if (Math.Abs(Link.Arg) == 1)
                    {
                        SpindleDelgate(0);
                    }
                    RadTI.Update(RT.Interface.Updates.All);
                    break;

                // With an argument of 0 the run continues at once. Otherwise the run waits until
                // the spin-up delay has elapsed, and meanwhile the sub-progress shows the elapsed
                // time over the delay: 1500 ms of a 3000 ms delay shows 0.5.
                case RTI.Flag.Timer:
                    if (Link.Arg == 0)
                    {
                        RadPC.Run();
                        break;
                    }
                    int d = Link.Command.RelativeTime;
                    if (d >= mySpindleOnDelay)
                    {
                        RadTI.ProgressBar.SetSubProgress(0f);
                        RadPC.Run();
                        break;
                    }
                    RadTI.ProgressBar.SetSubProgress((float)d / (float)mySpindleOnDelay);
                    break;
            }
        }
        #endregion
    }
}
