
/*
 * Sets up and runs a cutting tool. Initialization reads cut times, per-head settings and the key,
 * remote and joystick bindings from the registry. A set of link handlers then reacts to the
 * Enabled, Get, Set, Down, Up, Timer and Save flags. Pin handlers record configured ports into
 * per-head or global masks, and C_SHead copies the chosen head's pins, times and axis offsets into
 * the shared myC_ fields. C_Cut sets myC_CutStatus, MyC_Cut turns that status into output-port
 * changes, and the Timer flag waits through the pre-cut, cut and post-cut stages before RadPC.Run
 * resumes the program. Manual cut state, kept in myManualCut's TempBool, overrides the automatic
 * sequence.
 */
using static JalreRio.Driver;
using DalleRa;
using static DalleRa.Interface;
using System.Windows.Forms;

namespace GalneVia
{
    public partial class Controller
    {

        /// <summary>
        /// Only the Initialize flag does anything here. Registry reads carry defaults, so a missing
        /// value falls back to the literal shown. In the multihead branch Heads is read at indexes
        /// 1 to 4, so those slots must already hold head objects before this runs.
        /// </summary>
        void C__Initialize(Link Link, Flag Flag)
        {
            switch (Flag)
            {

                case Flag.Initialize:
                    // The unit factor turns the stored cut times into the units of Link.Time: "ms"
                    // gives 1 and anything else gives 1000. For example, a PreCutTime of 2.5 with
                    // unit "s" is compared against 2500.
                    myC_TimeK = Registry.GetStr(C_Reg, "TimeUnit", "ms", true, "s,ms").Trim().ToLower() == "ms" ? 1 : 1000;

                    // Types chooses between per-head and global storage. With multihead, each head
                    // loads its own times, delay and axis offsets from its own registry key.
                    // Otherwise the three cut times go straight into the global myC_ fields.
                    if (Types.Contains("multihead"))
                    {
                        // SelectedHead is clamped to 1..4 even if the registry holds something
                        // else.
                        SelectedHead = System.Math.Min(4, System.Math.Max(1, Registry.GetInt(C_Reg, "SelectedHead", 1, "1,2,3,4")));
                        // The bound 4 + 1 makes i run through 1, 2, 3 and 4.
                        for (int i = 1; i < (4 + 1); i++)
                        {
                            // Heads is indexed 1..4, so slot 0 is never read here.
                            HeadClass Head = Heads[i];
                            // Times are stored in the configured unit and are only scaled by
                            // myC_TimeK when the cut timer compares them with Link.Time.
                            Head.PostCutTime = Registry.GetDbl(Head.Reg, "PostCutTime", 0);
                            Head.PreCutTime = Registry.GetDbl(Head.Reg, "PreCutTime", 0);
                            Head.CutTime = Registry.GetDbl(Head.Reg, "CutTime", 0);
                            // Delay has a floor of 100 whatever the registry holds. The default is
                            // 2000.
                            Head.Delay = System.Math.Max(100, Registry.GetInt(Head.Reg, "Delay", 2000));
                            // Each head gets a new offset array sized to the axis count. An axis
                            // whose Index differs from its position k is skipped below, so its
                            // slot keeps the value 0.
                            Head.Offset = new double[RadPC.AxisCount];
                            for (int k = 0; k < RadPC.AxisCount; k++)
                            {
                                JalreRio.Axis a = RadPC.Axes[k];
                                if (a.Index == k)
                                {
                                    // The registry value name is the axis name itself. A missing
                                    // value gives an offset of 0.
                                    Head.Offset[k] = Registry.GetDbl(Head.Reg, a.Name, 0);
                                }
                            }
                        }
                    }
                    else
                    {
                        // In single-head mode these globals are the only copy of the times, and
                        // the time handlers read and write them directly.
                        myC_PostCutTime = Registry.GetDbl(C_Reg, "PostCutTime", 0);
                        myC_PreCutTime = Registry.GetDbl(C_Reg, "PreCutTime", 0);
                        myC_CutTime = Registry.GetDbl(C_Reg, "CutTime", 0);
                    }
                    // These are the M-codes the DXF converter treats as cut on and cut off. They
                    // default to M4 and M3.
                    DXFConverter.CutOn = Registry.GetStr(DXFReg, "CutOnMCodes", "M4");
                    DXFConverter.CutOff = Registry.GetStr(DXFReg, "CutOffMCodes", "M3");
                    // CutVelocity defaults to 5. JogMode is cast directly from the stored integer,
                    // with 0 as the default. The jog displace reference defaults to enabled.
                    myC_CutVelocity = Registry.GetFloat(C_Reg, "CutVelocity", 5F);
                    C_myJogMode = (JogModes)Registry.GetInt(C_Reg, "JogMode", 0);
                    myC_JogDisplace = Registry.GetBool(C_Reg, "JogDisplaceReferenceEnabled", true);
                    // An axis named C only sets CMaxCourse. The first other rotary axis becomes
                    // the rotary axis, and the break stops the scan, so a C axis listed after it
                    // is not seen.
                    for (int j = 0; j < RadPC.MainPath.AxisCount; j++)
                    {
                        JalreRio.Axis A = RadPC.MainPath.Axes[j];
                        // The name test upper-cases first, so an axis named c also counts as C.
                        if (A.Name.ToUpper() == "C")
                        {
                            DXFConverter.CMaxCourse = A.Course;
                        }
                        else if (A.Rotary)
                        {
                            // C_RotaryAxis keeps the position within MainPath, and myC_Step copies
                            // that axis's step. When no rotary axis is found, neither is set and
                            // the diameter command is not invoked.
                            C_RotaryAxis = j;
                            myC_Step = A.Step;
                            // The stored diameter, default 100, is passed to the C-Diameter
                            // command through InvokeCommand with Flag.Set.
                            RadTI.InvokeCommand("C-Diameter", false, Flag.Set, Registry.GetDbl(C_Reg, "Diameter", 100D));
                            break;
                        }
                    }
                    // AutoCut must be read before C_CutStyle, because C_CutStyle uses it to choose
                    // the life of the C-Cut command.
                    myC_AutoCut = Registry.GetBool(C_Reg, "AutoCut", false);
                    // SpecialShortCut is always the opposite of auto cut at load.
                    SpecialShortCut = !myC_AutoCut;
                    C_CutStyle();
                    my_SaveLastLocation = Registry.GetBool(C_Reg, "SaveLastLocation", false);

                    // The MSG results are kept and later passed to the progress bar as the texts
                    // for the cut, head and status stages.
                    C_CutOn = MSG("Cut On");
                    C_PreCutOn = MSG("PreCut On");
                    C_CutOff = MSG("Cut Off");

                    C_ManualCutOn = MSG("Manual On");
                    C_ManualCutOff = MSG("Manual Off");

                    C_THCOn = MSG("THC On");
                    C_THCOff = MSG("THC Off");

                    // The two head texts are prepared only when Heads exists. C_SelectHead shows
                    // them while a head is changing and after it has changed.
                    if (Heads != null)
                    {
                        C_HeadChanged = MSG("Head Changed");
                        C_HeadChanging = MSG("Head Changing");
                    }



                    // Without a Z axis, the up and down bindings below send C-ZFree instead of Z
                    // jogs.
                    bool zJog = GetAxisIndex("Z") >= 0;




                    // SetKey binds a key to a command string made of the command name followed by
                    // comma-separated arguments. Every key binding here passes the same three
                    // flags.
                    SetKey(false, false, true, Keys.Left, "Jog,-X");
                    SetKey(false, false, true, Keys.Right, "Jog,X");
                    SetKey(false, false, true, Keys.Up, "Jog,Y");
                    SetKey(false, false, true, Keys.Down, "Jog,-Y");
                    SetKey(false, false, true, Keys.PageUp, zJog ? "Jog,Z" : "C-ZFree,1");
                    SetKey(false, false, true, Keys.PageDown, zJog ? "Jog,-Z" : "C-ZFree,-1");

                    // Space sends Run with argument 2, End sends Reset, Home sends Home, and N
                    // sends BlockNumber.
                    SetKey(false, false, true, Keys.Space, "Run,2");
                    SetKey(false, false, true, Keys.End, "Reset");

                    SetKey(false, false, true, Keys.Home, "Home");
                    SetKey(false, false, true, Keys.N, "BlockNumber");

                    // Return sends C-Cut,2. In C_Cut, a Down with Arg 2 sets status -1, which
                    // MyC_Cut treats as a toggle of the cut output.
                    SetKey(false, false, true, Keys.Return, "C-Cut,2");

                    // The plus and minus keys send Feed with 1 and -1. The context-menu key opens
                    // a file, and T sends TransformXY.
                    SetKey(false, false, true, Keys.Oemplus, "Feed,1");
                    SetKey(false, false, true, Keys.OemMinus, "Feed,-1");
                    SetKey(false, false, true, Keys.Apps, "OpenFile");
                    SetKey(false, false, true, Keys.T, "TransformXY");

                    // The digit keys 0 and 1 send Displace with 0 and 1. X and Y each set the
                    // reference on one axis.
                    SetKey(false, false, true, Keys.D0, "Displace,0");
                    SetKey(false, false, true, Keys.D1, "Displace,1");
                    SetKey(false, false, true, Keys.X, "SetReference,X");
                    SetKey(false, false, true, Keys.Y, "SetReference,Y");

                    // When Lanlalin is true, the remote buttons are named and each is tied to a
                    // fixed input pin. In this layout only, Radox_InPortChanged is also subscribed
                    // to RadPC.InPortChanged.
                    if (Lanlalin)
                    {
                        SetRemote("Backward", "Run,-1", (IOPin)20);
                        // Cut sends C-Cut,2 like the Return key, and Rapid toggles manual cut
                        // through C-ManualCut,2.
                        SetRemote("Cut", "C-Cut,2", (IOPin)76);
                        SetRemote("F1", "SetReference,X,Y,Z", (IOPin)28);
                        SetRemote("F2", "Reset", (IOPin)44);
                        SetRemote("F3", "Displace,1", (IOPin)56);
                        SetRemote("Foreward", "Run,1", (IOPin)84);
                        SetRemote("Rapid", "C-ManualCut,2", (IOPin)112);
                        SetRemote("Speed-", "Feed,-1", (IOPin)104);
                        SetRemote("Speed+", "Feed,1", (IOPin)100);
                        SetRemote("Stop", "Stop", (IOPin)88);
                        SetRemote("X-", "Jog,-X", (IOPin)12);
                        SetRemote("X+", "Jog,X", (IOPin)24);
                        SetRemote("Y-", "Jog,-Y", (IOPin)40);
                        SetRemote("Y+", "Jog,Y", (IOPin)48);
                        SetRemote("Z+", "Jog,Z", (IOPin)2);
                        SetRemote("Z-", "Jog,-Z", (IOPin)1);
                        RadPC.InPortChanged += Radox_InPortChanged;
                    }
                    else
                    {
                        // Otherwise remote buttons are bound by number. Button 1 gets an empty
                        // command.
                        SetRemote(1, "");
                        SetRemote(2, "Home");
                        SetRemote(3, "JogMode,0");
                        SetRemote(4, "Jog,-XY");
                        SetRemote(5, "Jog,-X");
                        SetRemote(6, "Jog,-X-Y");
                        // Button 7 sends C-Cut,2 and so toggles the cut, the same as the Return
                        // key.
                        SetRemote(7, "C-Cut,2");
                        SetRemote(8, "Reset");
                        SetRemote(10, "Displace,0");
                        SetRemote(11, "JogMode");
                        SetRemote(12, "Jog,Y");
                        SetRemote(13, "Stop");
                        SetRemote(14, "Jog,-Y");
                        SetRemote(18, "Displace,1");
                        SetRemote(19, "JogFeed,-1");
                        SetRemote(20, "Jog,XY");
                        SetRemote(21, "Jog,X");
                        SetRemote(22, "Jog,X-Y");
                        SetRemote(23, "Feed,-1");


                        // The assignment records in OldRemote whether the Key47 key exists. Its
                        // presence selects the older button layout below.
                        if (OldRemote = (RadTI.Remote.OpenSubKey("Key47") != null))
                        {
                            SetRemote(25, "SetReference,X,Y");
                            SetRemote(26, "JogFeed,1");
                            SetRemote(30, zJog ? "Jog,Z" : "C-ZFree,1");
                            SetRemote(47, zJog ? "Jog,-Z" : "C-ZFree,-1");
                            SetRemote(27, "Feed,1");
                            SetRemote(28, "Run,1");
                        }
                        else
                        {
                            // The newer layout puts the same commands on different numbers, for
                            // example Run,1 on 32 instead of 28. It also binds Stop to both 24 and
                            // 29.
                            SetRemote(24, "Stop");
                            SetRemote(26, "SetReference,X,Y");
                            SetRemote(27, "JogFeed,1");
                            SetRemote(28, zJog ? "Jog,Z" : "C-ZFree,1");
                            SetRemote(29, "Stop");
                            SetRemote(30, zJog ? "Jog,-Z" : "C-ZFree,-1");
                            SetRemote(31, "Feed,1");
                            SetRemote(32, "Run,1");
                        }
                    }
                    // Joystick bindings are the same for both remote layouts. B toggles the cut
                    // like Return, and the left trigger and left stick send the analog jog
                    // commands.
                    SetJoystick("BButton", "C-Cut,2");
                    SetJoystick("XButton", "SetReference,X");
                    SetJoystick("YButton", "SetReference,Y");
                    SetJoystick("StartButton", "Run,1");
                    SetJoystick("BackButton", "Stop");
                    SetJoystick("DPadLeft", "Stop");
                    SetJoystick("DPadRight", "Home");
                    SetJoystick("LeftBumper", "Feed,-1");
                    SetJoystick("RightBumper", "Feed,1");
                    SetJoystick("LeftTrigger", "AnalogJogPedal,X,Y");
                    SetJoystick("LeftStickX", "AnalogJog,X");
                    SetJoystick("LeftStickY", "AnalogJog,Y");
                    SetJoystick("RightStickY+", zJog ? "Jog,Z" : "C-ZFree,1");
                    SetJoystick("RightStickY-", zJog ? "Jog,-Z" : "C-ZFree,-1");

                    // The 100 ms check is hooked only when at least one Z-free sensor pin is
                    // configured.
                    if ((myC_ZFreeSensorPin[0] | myC_ZFreeSensorPin[1]) != 0)
                    {
                        // From now on, C_Cut_T100ms runs on every 100 ms tick to watch the two
                        // Z-free sensors.
                        RadTI.T100ms += C_Cut_T100ms;
                    }
                    break;
            }
        }

        /// <summary>
        /// Each of the two sensor entries is checked on its own, and its paired myC_ZFreePin output
        /// is cleared. Nothing in this method switches that output back on.
        /// </summary>
        void C_Cut_T100ms()
        {
            // When a sensor input leaves its NC level, the matching Z-free output is switched off.
            if (RadPC.GetInPort(myC_ZFreeSensorPin[0]) != myC_ZFreeSensorNC[0])
            {
                RadPC.SetOutPort(myC_ZFreePin[0], (IOPin)0);
            }

            if (RadPC.GetInPort(myC_ZFreeSensorPin[1]) != myC_ZFreeSensorNC[1])
            {
                RadPC.SetOutPort(myC_ZFreePin[1], (IOPin)0);
            }
        }

        /// <summary>
        /// Called with the run state. Setting Run to true leaves the cut state unchanged.
        /// </summary>
        void AutoOptionCutter(bool Run)
        {
            // Stopping the run always switches the cut outputs off.
            if (!Run)
            {
                myC_CutStatus = 0;
                MyC_Cut();
            }
        }
        /// <summary>
        /// Registers a jack output pin for the head numbered Link.Arg. Links are ignored when Heads
        /// is null or when Arg is outside 1 to 4.
        /// </summary>
        void C_HeadPin(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Set:
                    if (Heads != null)
                    {
                        if (Link.Arg > 0 && Link.Arg < (4 + 1))
                        {
                            HeadClass Head = Heads[Link.Arg];
                            // Pins are OR-ed in, so several links for one head combine into one
                            // mask. JackPins collects every head's jack pin for the clearing mask
                            // in C_SHead.
                            Head.JackPin |= Link.Port;
                            HeadClass.JackPins |= Link.Port;
                        }
                    }
                    break;
            }
        }

        void C_HeadUpSensorPin(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Set:
                    if (Heads != null)
                    {
                        if (Link.Arg > 0 && Link.Arg > 0)
                        {

                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Stores the down-sensor pin and its NC level for head Link.Arg, with Arg in 1 to 4.
        /// Unlike the output pins, a later link replaces the earlier one instead of combining with
        /// it.
        /// </summary>
        void C_HeadDownSensorPin(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Set:
                    if (Heads != null)
                    {
                        if (Link.Arg > 0 && Link.Arg < (4 + 1))
                        {
                            HeadClass Head = Heads[Link.Arg];
                            Head.JackDownSensorPin = Link.Port;
                            Head.JackDownSensorNC = Link.NC;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Handles head selection. Each link's Arg is a head number from 1 to 4, or, for interrupt
        /// links, Value carries the number. Set and Down switch heads through C_SHead. The Timer
        /// case then waits for the jack before resuming the program, and Save persists the choice.
        /// </summary>
        void C_SelectHead(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                // The link is enabled only when heads exist and the link is either an interrupt or
                // names a head from 1 to 4.
                case Flag.Enabled:
                    if (Heads != null)
                    {
                        if (Link.Interrupt || (Link.Arg >= 1 && Link.Arg <= 4))
                        {
                            Link.Enabled = true;
                        }
                    }
                    break;

                case Flag.Get:
                    // Each head link reads 1 only for the selected head.
                    Link.Value = (Link.Arg == SelectedHead) ? 1 : 0;
                    break;

                // A non-interrupt Set acts only on the value 1. Setting 0 on a head link does not
                // deselect that head; another head has to be selected instead.
                case Flag.Set:
                    if (Link.Interrupt)
                    {
                        // On an interrupt, the value carries the head number rather than an on/off
                        // state.
                        if (Link.Value > 0 && Link.Value < (4 + 1) && C_SHead((int)Link.Value))
                        {
                            RadTI.Update(Updates.Data | Updates.Locations);
                        }
                        // On the interrupt path the head-changing text is shown whether or not the
                        // head actually changed.
                        RadTI.ProgressBar.SetText(C_HeadChanging);
                    }
                    else if (Link.Value == 1F && C_SHead(Link.Arg))
                    {
                        RadTI.ProgressBar.SetText(C_HeadChanging);
                        RadTI.Update(Updates.Data | Updates.Locations);
                        Link.Command.Changed = true;
                    }
                    break;

                // Down switches heads like Set, but refreshes only the progress bar, not the data
                // and locations.
                case Flag.Down:
                    if (C_SHead(Link.Arg))
                    {
                        RadTI.ProgressBar.SetText(C_HeadChanging);
                        RadTI.Update(Updates.ProgressBar);
                        Link.Command.Changed = true;
                    }
                    break;

                case Flag.Timer:
                    {
                        // Heads is indexed with SelectedHead and no null check, so SelectedHead
                        // must point at a loaded head when this timer runs.
                        HeadClass Head = Heads[SelectedHead];
                        // With a down sensor, the wait lasts while the input still reads its NC
                        // level. Without one, the wait is the head's Delay, which is loaded with a
                        // floor of 100.
                        if (Head.JackDownSensorPin != 0)
                        {
                            if (RadPC.GetInPort(Head.JackDownSensorPin) == Head.JackDownSensorNC)
                            {
                                return;
                            }
                        }
                        else if (Link.Time < Head.Delay)
                        {
                            // Sub-progress is the elapsed time over Delay. For example, with Delay
                            // 2000 and Link.Time 500, the bar shows 0.25.
                            RadTI.ProgressBar.SetSubProgress((float)Link.Time / Head.Delay);
                            return;
                        }

                        // Both wait paths end here: the changed text is shown and RadPC.Run
                        // resumes the program.
                        RadTI.ProgressBar.SetText(C_HeadChanged);
                        RadPC.Run();
                    }
                    break;

                case Flag.Up:

                    break;

                case Flag.Save:
                    // The selected head is persisted so it is restored at the next load.
                    Registry.SetInt(C_Reg, "SelectedHead", SelectedHead);
                    break;
            }
        }

        /// <summary>
        /// Makes Head the active head. It copies the head's times, output pins and sensor pins into
        /// the global myC_ fields that C_Cut and MyC_Cut use, switches the jack outputs, and shifts
        /// the axes by the head's offsets.
        /// </summary>
        bool C_SHead(int Head)
        {
            // Returns false for the head already selected or for one outside 1..4. Callers update
            // the display only when true is returned.
            if (Head == SelectedHead) return false;
            if (Head < 1 || Head > 4) return false;
            // SelectedHead is assigned first. From here on, the Timer case of C_SelectHead and the
            // time handlers use this head.
            SelectedHead = Head;
            HeadClass H = Heads[Head];
            myC_PostCutTime = H.PostCutTime;
            myC_PreCutTime = H.PreCutTime;
            myC_CutTime = H.CutTime;

            // The pin masks are value copies. A later pin link for this head changes only the head
            // object, and the globals pick it up the next time the head is selected.
            myC_PreCutPin = H.PreCutPin;
            myC_CutPin = H.CutPin;

            myC_PostCutPin = H.PostCutPin;

            myC_PreCutSensorPin = H.PreCutSensorPin;
            myC_PreCutSensorNC = H.PreCutSensorNC;
            myC_CutSensorPin = H.CutSensorPin;
            myC_CutSensorNC = H.CutSensorNC;
            // JackPins is the union of all heads' jack pins. Every jack output is cleared and only
            // this head's is set.
            RadPC.SetOutPort(HeadClass.JackPins, H.JackPin);
            for (int i = 0; i < RadPC.AxisCount; i++)
            {
                JalreRio.Axis A = RadPC.Axes[i];
                // Only axes whose Index matches their position get the head offset, mirroring how
                // the offsets were loaded.
                if (A.Index == i)
                {
                    // Each matching axis is shifted by the offset loaded for this head at that
                    // position.
                    A.ShiftLocation(H.Offset[i], false);
                }
            }
            return true;
        }

        /// <summary>
        /// Collects post-cut output pins, OR-ing each link into the mask. The pin goes on the head
        /// when Heads exists and Arg is 1 to 4, and into the global mask when Heads is null. With
        /// heads present, a link with Arg out of range is dropped.
        /// </summary>
        void C_PostCutPin(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Set:
                    if (Heads != null)
                    {
                        if (Link.Arg > 0 && Link.Arg < (4 + 1))
                        {
                            HeadClass Head = Heads[Link.Arg];
                            Head.PostCutPin |= Link.Port;
                        }
                    }
                    else
                    {
                        myC_PostCutPin |= Link.Port;
                    }
                    break;
            }
        }

        /// <summary>
        /// Follows the same pattern as C_PostCutPin, for the pre-cut output. MyC_Cut raises this
        /// mask only during the pre-cut stage.
        /// </summary>
        void C_PreCutPin(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Set:
                    if (Heads != null)
                    {
                        if (Link.Arg > 0 && Link.Arg < (4+1))
                        {
                            HeadClass Head = Heads[Link.Arg];
                            Head.PreCutPin |= Link.Port;
                        }
                    }
                    else
                    {
                        myC_PreCutPin |= Link.Port;
                    }
                    break;
            }
        }

        /// <summary>
        /// This mask is always global, even with heads. MyC_Cut switches it on for both pre-cut and
        /// cut and clears it together with the other cut pins.
        /// </summary>
        private void C_PreCutPlusCutPin(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Set:
                    myC_PreCutPlusCutPin |= Link.Port;
                    break;
            }
        }

        /// <summary>
        /// Collects cut output pins in the same way. The global mask is also what C_Cut reads to
        /// report its Get value.
        /// </summary>
        void C_CutPin(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Set:
                    if (Heads != null)
                    {
                        if (Link.Arg > 0 && Link.Arg < (4 + 1))
                        {
                            HeadClass Head = Heads[Link.Arg];
                            Head.CutPin |= Link.Port;
                        }
                    }
                    else
                    {
                        myC_CutPin |= Link.Port;
                    }
                    break;
            }
        }
        /// <summary>
        /// Stores the cut sensor. For a head, a later link replaces the pin. Globally, pins are
        /// OR-ed together and the NC level of the last link is the one kept.
        /// </summary>
        void C_CutSensorPin(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Set:
                    if (Heads != null)
                    {
                        if (Link.Arg > 0 && Link.Arg < (4 + 1))
                        {
                            HeadClass Head = Heads[Link.Arg];
                            Head.CutSensorPin = Link.Port;
                            Head.CutSensorNC = Link.NC;
                        }
                    }
                    else
                    {
                        myC_CutSensorPin |= Link.Port;
                        myC_CutSensorNC = Link.NC;
                    }
                    break;
            }
        }
        /// <summary>
        /// Handled like C_CutSensorPin, but for the pre-cut sensor, which ends the pre-cut stage in
        /// the C_Cut timer.
        /// </summary>
        void C_PreCutSensorPin(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Set:
                    if (Heads != null)
                    {
                        if (Link.Arg > 0 && Link.Arg < (4 + 1))
                        {
                            HeadClass Head = Heads[Link.Arg];
                            Head.PreCutSensorPin = Link.Port;
                            Head.PreCutSensorNC = Link.NC;
                        }
                    }
                    else
                    {
                        myC_PreCutSensorPin |= Link.Port;
                        myC_PreCutSensorNC = Link.NC;
                    }
                    break;
            }
        }

        /// <summary>
        /// Always enabled. Get returns the global value, which in multihead mode holds the selected
        /// head's time once C_SHead has copied it.
        /// </summary>
        void C_CutTime(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Enabled:
                    Link.Enabled = true;
                    break;
                case Flag.Get:
                    Link.Value = myC_CutTime;
                    break;
                case Flag.Set:
                    // Negative input becomes 0 and the rest is rounded to one decimal; for
                    // example, 1.26 becomes 1.3 and -0.4 becomes 0. The value is stored on the
                    // selected head when heads exist, otherwise globally.
                    Link.Value = System.Math.Round(System.Math.Max(0D, Link.Value), 1);
                    myC_CutTime = Link.Value;
                    if (Heads != null)
                    {
                        Heads[SelectedHead].CutTime = myC_CutTime;
                        // The value is written under the selected head's own registry key, the
                        // same key Initialize reads it back from.
                        Registry.SetDbl(Heads[SelectedHead].Reg, "CutTime", myC_CutTime);
                    }
                    else
                    {
                        Registry.SetDbl(C_Reg, "CutTime", myC_CutTime);
                    }
                    break;
            }
        }

        /// <summary>
        /// Follows the same rules as C_CutTime: clamp at 0, round to one decimal, and store on the
        /// selected head or globally. A pre-cut time of 0 makes a Down with Arg 1 in C_Cut skip
        /// straight to status 2.
        /// </summary>
        void C_PreCutTime(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Enabled:
                    Link.Enabled = true;

                    break;
                case Flag.Get:
                    Link.Value = myC_PreCutTime;
                    break;
                case Flag.Set:
                    Link.Value = System.Math.Round(System.Math.Max(0D, Link.Value), 1);
                    myC_PreCutTime = Link.Value;
                    if (Heads != null)
                    {
                        Heads[SelectedHead].PreCutTime = myC_PreCutTime;
                        Registry.SetDbl(Heads[SelectedHead].Reg, "PreCutTime", myC_PreCutTime);
                    }
                    else
                    {
                        Registry.SetDbl(C_Reg, "PreCutTime", myC_PreCutTime);
                    }

                    break;
            }
        }

        /// <summary>
        /// Follows the same rules again, for the post-cut time. The default branch of the C_Cut
        /// timer holds the post-cut output for this long.
        /// </summary>
        void C_PostCutTime(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Enabled:
                    Link.Enabled = true;
                    break;
                case Flag.Get:
                    Link.Value = myC_PostCutTime;
                    break;
                case Flag.Set:
                    Link.Value = System.Math.Round(System.Math.Max(0D, Link.Value), 1);
                    myC_PostCutTime = Link.Value;
                    if (Heads != null)
                    {
                        Heads[SelectedHead].PostCutTime = myC_PostCutTime;
                        Registry.SetDbl(Heads[SelectedHead].Reg, "PostCutTime", myC_PostCutTime);
                    }
                    else
                    {
                        Registry.SetDbl(C_Reg, "PostCutTime", myC_PostCutTime);
                    }
                    break;
            }
        }

        /// <summary>
        /// Drives the automatic cut. Set and Down choose a status: 0 off, 1 pre-cut, 2 cut, 3
        /// resume, or -1 toggle. MyC_Cut applies that status to the outputs. Timer then waits on
        /// the sensors or the times before RadPC.Run resumes the program.
        /// </summary>
        void C_Cut(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Enabled:
                    // Cutting is enabled only while processing or paused, and not during distance
                    // processing or under any controller.
                    if ((RadPC.Status.Control & (JalreRio.Driver.Controls.Online | JalreRio.Driver.Controls.Simulation)) != 0)
                    {
                        if ((RadPC.Status.Control & (JalreRio.Driver.Controls.Emergency | JalreRio.Driver.Controls.Hold)) == 0)
                        {
                            Link.Enabled = true;
                        }
                    }
                    break;
                case Flag.Get:
                    // Get reports 1 when any configured cut pin is currently on in RadPC.OutPort,
                    // whatever myC_CutStatus holds.
                    Link.Value = (RadPC.OutPort & myC_CutPin) != 0 ? 1 : 0;
                    break;
                case Flag.Set:
                    RadPC.ClearTimer();
                    // A change made during pre-cut (status 1) always moves on to full cut.
                    // Otherwise a nonzero value starts cutting directly (2) and zero turns it off
                    // (0).
                    myC_CutStatus = myC_CutStatus == 1 ? 2 : Link.Value != 0 ? 2 : 0;
                    MyC_Cut();
                    RadTI.Update(Updates.Indicators);
                    break;
                case Flag.Down:
                    // An interrupt does not clear the timer. While manual cut is on, an interrupt
                    // is ignored completely.
                    if (Link.Interrupt)
                    {
                        if (!myManualCut.Command.TempBool)
                        {
                            // An interrupting C-Cut,1 that arrives while pre-cut or cut is already
                            // running sets status 3. The timer then resumes the program at once
                            // instead of restarting the sequence.
                            if (Link.Arg == 1 && myC_CutStatus >= 1)
                            {
                                myC_CutStatus = 3;
                                return;
                            }
                        }
                        else { return; }
                    }
                    else
                    {
                        RadPC.ClearTimer();
                    }

                    // Arg picks the action: 2 toggles the cut, 1 starts the timed sequence, and
                    // any other value turns it off.
                    if (Link.Arg == 2)
                    {
                        myC_CutStatus = -1;
                    }
                    else if (Link.Arg == 1)
                    {
                        // With a pre-cut time of zero, the pre-cut stage is skipped and cutting
                        // starts straight away.
                        myC_CutStatus = myC_PreCutTime > 0 ? 1 : 2;
                    }
                    else
                    {
                        myC_CutStatus = 0;
                    }
                    MyC_Cut();
                    RadTI.Update(Updates.Indicators);
                    break;

                case Flag.Up:
                    // Releasing a C-Cut,1 switches cutting off. Releases with any other argument
                    // leave the outputs as they are.
                    if (Link.Arg == 1)
                    {
                        myC_CutStatus = 0;
                        MyC_Cut();
                        RadTI.Update(Updates.Indicators);
                    }
                    break;

                case Flag.Timer:
                    // While manual cut is on, the cut action does not wait and the program resumes
                    // immediately.
                    if (myManualCut.Command.TempBool)
                    {
                        RadPC.Run();
                        return;
                    }
                    // Dispatches on the status left by the last Set or Down.
                    switch (myC_CutStatus)
                    {
                        case 1:
                            if (myC_PreCutSensorPin != 0)
                            {
                                // The sequence waits while the pre-cut sensor still reads its NC
                                // level, then moves on to cut.
                                if (myC_PreCutSensorNC == RadPC.GetInPort(myC_PreCutSensorPin))
                                {
                                    break;
                                }
                                else
                                {
                                    myC_CutStatus = 2;
                                    MyC_Cut();
                                }
                            }
                            else
                            {
                                // With no sensor and auto cut off, the wait is capped at 60 *
                                // 60000 = 3,600,000 time units, after which the program is
                                // resumed.
                                if (!myC_AutoCut && Link.Time >= (60 * 60000))
                                {
                                    RadPC.Run();
                                    return;
                                }
                                // With myC_TimeK equal to 1, the time is compared with Link.Time
                                // directly. For example, a PreCutTime of 800 ends pre-cut at
                                // Link.Time 800.
                                if (Link.Time >= myC_PreCutTime * myC_TimeK)
                                {
                                    myC_CutStatus = 2;
                                    MyC_Cut();
                                }
                                else
                                {
                                    // While waiting, the bar shows the elapsed share of the
                                    // pre-cut span, a fraction below 1.
                                    RadTI.ProgressBar.SetSubProgress(
                                    (float)(Link.Time / (myC_PreCutTime * myC_TimeK)));
                                }
                            }
                            break;
                        case 2:
                            if (myC_CutSensorPin != 0)
                            {
                                // The sequence waits while the cut sensor reads its NC level, then
                                // the program resumes.
                                if (myC_CutSensorNC == RadPC.GetInPort(myC_CutSensorPin))
                                {
                                    break;
                                }
                                else
                                {
                                    RadPC.Run();
                                    RadTI.ProgressBar.SetSubProgress(0F);
                                }
                            }
                            else
                            {
                                if (!myC_AutoCut && Link.Time >= (60 * 60000))
                                {
                                    RadPC.Run();
                                    return;
                                }
                                // The cut time is measured from the start of the action, so the
                                // pre-cut time is added. With pre-cut 1 and cut 2 in seconds, the
                                // run resumes at Link.Time 3000.
                                if (Link.Time >= (myC_CutTime + myC_PreCutTime) * myC_TimeK)
                                {
                                    RadPC.Run();
                                    RadTI.ProgressBar.SetSubProgress(0F);
                                }
                                else
                                {
                                    RadTI.ProgressBar.SetSubProgress(
                                    (float)(Link.Time / ((myC_CutTime + myC_PreCutTime) * myC_TimeK)));
                                }
                            }
                            break;
                        case 3:
                            RadPC.Run();
                            RadTI.ProgressBar.SetSubProgress(0F);
                            break;
                        default:
                            // Statuses 0 and -1 fall here. The post-cut output stays on until the
                            // post-cut time has passed, then it is cleared and the program
                            // continues.
                            if (Link.Time >= myC_PostCutTime * myC_TimeK)
                            {
                                // A post-cut time of 0 passes this test as soon as Link.Time is 0
                                // or more. The post-cut output is then cleared and the run resumes
                                // without any hold.
                                RadPC.SetOutPort(myC_PostCutPin, (IOPin)0);
                                RadPC.Run();
                                RadTI.ProgressBar.SetSubProgress(0F);
                            }
                            else
                            {
                                // The post-cut pin is reasserted on every progress tick while the
                                // post-cut time runs.
                                RadPC.SetOutPort((IOPin)0, myC_PostCutPin);
                                RadTI.ProgressBar.SetSubProgress(
                                (float)(Link.Time / (myC_PostCutTime * myC_TimeK)));
                            }
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Applies myC_CutStatus to the output port and to the progress-bar text: 1 is pre-cut, 2
        /// is cut, -1 is a toggle, and any other value switches off. Callers set the status first
        /// and then call this.
        /// </summary>
        bool MyC_Cut()
        {
            // Without the manual cut command nothing is switched and false is returned. The return
            // value is true only when cutting has been switched on.
            if (myManualCut == null) return false;
            // Manual cut forces the off branch, so the automatic outputs never stay on while
            // manual cut is active.
            if (myManualCut.Command.TempBool)
            {
                myC_CutStatus = 0;
            }
            RadTI.Update(Updates.Indicators);
            switch (myC_CutStatus)
            {

                case 1:
                    // The first mask is switched off and the second switched on, as the all-off
                    // calls below show. Pre-cut drops the cut pin and raises the pre-cut pins.
                    RadPC.SetOutPort((myC_CutPin), (IOPin)(myC_PreCutPin | myC_PreCutPlusCutPin));
                    RadTI.ProgressBar.SetText(C_PreCutOn);
                    break;
                case 2:
                    // Cut drops the pre-cut pin but keeps the shared pre-cut-plus-cut pin on, so
                    // that output stays on from pre-cut into cut.
                    RadPC.SetOutPort((myC_PreCutPin), (IOPin)(myC_CutPin | myC_PreCutPlusCutPin));
                    RadTI.ProgressBar.SetText(C_CutOn);
                    return true;

                // Status -1 toggles the cut: if the cut pin is currently on, everything is
                // switched off; otherwise cutting is switched on.
                case -1:
                    // The toggle decision reads the live output state, not a stored status. A cut
                    // pin switched on by any path counts as on.
                    if ((RadPC.OutPort & myC_CutPin) != 0)
                    {
                        RadPC.SetOutPort((IOPin)(myC_CutPin | myC_PreCutPin | myC_PreCutPlusCutPin), (IOPin)(0));
                        RadTI.ProgressBar.SetText(C_CutOff);
                    }
                    else
                    {
                        RadPC.SetOutPort((myC_PreCutPin), (IOPin)(myC_CutPin | myC_PreCutPlusCutPin));
                        RadTI.ProgressBar.SetText(C_CutOn);
                        return true;
                    }
                    break;

                default:
                    // Any status other than 1, 2 and -1 ends here and clears all three cut masks
                    // at once.
                    RadPC.SetOutPort((IOPin)(myC_CutPin | myC_PreCutPin | myC_PreCutPlusCutPin), (IOPin)(0));
                    RadTI.ProgressBar.SetText(C_CutOff);
                    break;
            }
            return false;
        }

        /// <summary>
        /// Holds the auto cut flag. Set follows the value, Down turns it on and Up turns it off.
        /// Each change re-applies the C-Cut command life and refreshes the indicators, and Save
        /// stores the flag for the next Initialize.
        /// </summary>
        void C_AutoCut(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Enabled:
                    Link.Enabled = true;
                    break;

                case Flag.Get:
                    Link.Value = myC_AutoCut ? 1 : 0;
                    break;

                case Flag.Set:
                    myC_AutoCut = Link.Value != 0;
                    Link.Command.Changed = true;
                    C_CutStyle();
                    RadTI.Update(Updates.Indicators);
                    break;

                case Flag.Down:
                    myC_AutoCut = true;
                    Link.Command.Changed = true;
                    C_CutStyle();
                    RadTI.Update(Updates.Indicators);
                    break;

                case Flag.Up:
                    myC_AutoCut = false;
                    Link.Command.Changed = true;
                    C_CutStyle();
                    RadTI.Update(Updates.Indicators);
                    break;

                case Flag.Save:
                    Registry.SetBool(C_Reg, "AutoCut", myC_AutoCut);
                    break;
            }
        }

        void C_CutStyle()
        {
            // With auto cut, C-Cut lasts for one step; otherwise it stays until another command
            // changes it.
            RadTI.ChangeCommandLife("C-Cut", myC_AutoCut ? CommandLife.GoodForStep : CommandLife.Permanent);
        }

        /// <summary>
        /// Keeps the manual cut state in the command's TempBool. C_Cut and MyC_Cut read that state
        /// to bypass the automatic sequence. RadPC.Trace is set to the same state.
        /// </summary>
        void C_ManualCut(Link Link, Flag Flag)
        {
            bool Cutting = false;
            switch (Flag)
            {

                case Flag.Enabled:
                    Link.Enabled = true;
                    break;
                case Flag.Get:
                    Link.Value = Link.Command.TempBool ? 1 : 0;
                    break;
                case Flag.Set:
                    // Turning manual cut on first forces the automatic cut outputs off. Trace
                    // follows the manual state.
                    Cutting = Link.Value != 0;
                    // Switching manual cut off leaves myC_CutStatus and the cut outputs as they
                    // are. Only switching it on forces the automatic outputs off.
                    RadPC.Trace = Cutting;
                    if (Cutting)
                    {
                        myC_CutStatus = 0;
                        MyC_Cut();
                    }
                    Link.Command.TempBool = Cutting;
                    RadTI.Update(Updates.Indicators);
                    break;
                case Flag.Down:
                    // An Arg other than 0, 1 or 2 leaves Cutting false, so manual cut is switched
                    // off.
                    switch (Link.Arg)
                    {
                        case 0:
                            Cutting = false;
                            break;
                        case 1:
                            Cutting = true;
                            break;
                        case 2:
                            // Arg 2 toggles manual cut. Arg 0 and 1 set it off and on.
                            Cutting = !Link.Command.TempBool;
                            break;
                    }
                    RadPC.Trace = Cutting;
                    if (Cutting)
                    {
                        myC_CutStatus = 0;
                        MyC_Cut();
                    }
                    Link.Command.TempBool = Cutting;
                    RadTI.Update(Updates.Indicators);
                    break;
                case Flag.Up:
                case Flag.Initialize:
                case Flag.Timer:
                default:
                    break;
            }
        }

        /// <summary>
        /// Collects special cut output pins for entry Link.Index, OR-ing each link in. The bound
        /// check uses the length of myC_SPCutOnQueue, so myC_SPCutPin has to be at least that long.
        /// </summary>
        void C_SPCutPin(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Set:
                    // The index is bounded by the queue length, so out-of-range links are ignored.
                    if (Link.Index < 0 || Link.Index >= myC_SPCutOnQueue.Length) return;
                    myC_SPCutPin[Link.Index] |= Link.Port;
                    break;
            }
        }
        /// <summary>
        /// Stores one sensor pin and its NC level for each index. A later link for the same index
        /// replaces the earlier one.
        /// </summary>
        void C_SPCutSensorPin(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Set:
                    if (Link.Index < 0 || Link.Index >= myC_SPCutOnQueue.Length) return;
                    myC_SPCutSensorPin[Link.Index] = Link.Port;
                    myC_SPCutSensorPinNC[Link.Index] = Link.NC;
                    break;
            }
        }
    }
}
