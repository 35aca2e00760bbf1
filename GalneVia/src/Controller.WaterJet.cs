/*
 * Runs the water-jet cutter for the Controller. InitWaterJet registers each W- command with RadTI
 * and hooks the auto, emergency, alarm and axis-stop events, and W_Initialize then loads the
 * settings and the key, remote and joystick bindings. The pin commands build the output and sensor
 * masks through their Set calls. W_Cut moves the shared myW_CutStatus through its states on button
 * presses and timer ticks, and MyW_Cut turns the current status into output bits. Manual-cut mode,
 * held in the myW_ManualCut link's TempBool, overrides that state machine, and W_SheetAlign
 * derives an XY rotation from two saved points.
 */
using System;

using DalleRa;

using System.Windows.Forms;
using System.Drawing;

using JalreRio;
using static JalreRio.Driver;


using static DalleRa.Interface;
namespace GalneVia
{
    public partial class Controller
    {
        /// <summary>
        /// Binds every water-jet command name to its handler and type (Parameter, OutPort, InPort,
        /// Button or Initialize). No setting is read here: values are loaded later, when the
        /// Initialize-type command "wInitialize" runs W_Initialize.
        /// </summary>
        private void InitWaterJet()
        {
            // W_Reg is the registry subkey that every setting in this file is read from and
            // written back to.
            W_Reg = MainForm.Machine.CreateSubKey("WaterJet");

            RadTI.AddCommand("W-ZUp", new Method(W_ZUp), CommandType.Parameter);
            RadTI.AddCommand("W-CutVelocity", new Method(W_CutVelocity), CommandType.Parameter);
            RadTI.AddCommand("W-CutTime", new Method(W_CutTime), CommandType.Parameter);
            RadTI.AddCommand("W-PreCutTime", new Method(W_PreCutTime), CommandType.Parameter);
            RadTI.AddCommand("W-PostCutTime", new Method(W_PostCutTime), CommandType.Parameter);
            RadTI.AddCommand("W-CutPin", new Method(W_CutPin), CommandType.OutPort);
            RadTI.AddCommand("W-PreCutPin+CutPin", new Method(W_PreCutPlusCutPin), CommandType.OutPort);
            RadTI.AddCommand("W-PreCutPin", new Method(W_PreCutPin), CommandType.OutPort);
            RadTI.AddCommand("W-PostCutPin", new Method(W_PostCutPin), CommandType.OutPort);
            RadTI.AddCommand("W-CutSensorPin", new Method(W_CutSensorPin), CommandType.InPort);
            RadTI.AddCommand("W-PreCutSensorPin", new Method(W_PreCutSensorPin), CommandType.InPort);
            RadTI.AddCommand("W-Cut", new Method(W_Cut), CommandType.Button, CommandLife.Permanent);
            // Kept as a Link so that W_Cut and MyW_Cut can read Command.TempBool, which is the
            // manual-cut mode flag.
            myW_ManualCut = new Link(RadTI.AddCommand("W-ManualCut", new Method(W_ManualCut), CommandType.Button));
            RadTI.AddCommand("W-SheetAlign", new Method(W_SheetAlign), CommandType.Button);
            RadTI.AddCommand("W-SheetAlignAxis", new Method(W_SheetAlignAxis), CommandType.Parameter);
            RadTI.AddCommand("W-Diameter", new Method(W_Diameter), CommandType.Parameter);
            RadTI.AddCommand("W-PompPin", new Method(W_PompPin), CommandType.OutPort);
            RadTI.AddCommand("W-Pomp", new Method(W_Pomp), CommandType.Button, CommandLife.None);
            RadTI.AddCommand("W-PompLPPin", new Method(W_PompLPPin), CommandType.OutPort);
            RadTI.AddCommand("W-PompLP", new Method(W_PompLP), CommandType.Button, CommandLife.None);
            RadTI.AddCommand("W-AbresivePin", new Method(W_AbresivePin), CommandType.OutPort);
            RadTI.AddCommand("W-AbresiveEnabled", new Method(W_AbresiveEnabled), CommandType.Button, CommandLife.None);
            RadTI.AddCommand("LubricationPumpPin", new Method(R_LubricationPumpPin), CommandType.OutPort);
            RadTI.AddCommand("wInitialize", new Method(W_Initialize), CommandType.Initialize);

            // Stopping an automatic run, entering emergency and raising an alarm all run the same
            // shutdown sequence. An axis stop may also apply a pending reference shift.
            AutoOption += new AutoOptionEvent(W_AutoOptionCutter);

            RadPC.AxisStoped += new AxisStopedEvent(W_Cutter_AxisStoped);

            EmergencyOption += new EmergencyEvent(W_EmergencyOption);
            AlarmEventOption += new AlarmEvent(W_AlarmEventOption);
        }

        /// <summary>
        /// Status 0 sends MyW_Cut to its default branch, which clears the cut, precut, precut+cut
        /// and abrasive outputs. The pump is then released through its own command with Flag.Up,
        /// and the abrasive pin is cleared once more directly.
        /// </summary>
        private void W_AlarmEventOption()
        {
            myW_CutStatus = 0;
            MyW_Cut();
            RadTI.InvokeCommand("W-Pomp", false, Flag.Up, 0);
            RadPC.SetOutPort(myW_AbresivePin, 0);
        }

        /// <summary>
        /// Acts only on the change into emergency; leaving emergency leaves the outputs as they
        /// are.
        /// </summary>
        private void W_EmergencyOption(bool On)
        {
            if (On)
            {
                myW_CutStatus = 0;
                MyW_Cut();
                RadTI.InvokeCommand("W-Pomp", false, Flag.Up, 0);
                RadPC.SetOutPort(myW_AbresivePin, 0);
            }
        }

        /// <summary>
        /// myW_DisplaceReference holds one location per axis Index, where NaN means no shift is
        /// pending for that axis.
        /// </summary>
        private void W_Cutter_AxisStoped(Axis Axis, bool Manual)
        {
            double Location = myW_DisplaceReference[Axis.Index];
            if (!double.IsNaN(Location))
            {
                int i = Interface.GetPAxisIndex(Axis.Name);
                if (i >= 0)
                {
                    // Shifts the path reference by the distance moved since the stored location.
                    // For example, stored 100 and stopped at 130 adds 30 to the reference. An axis
                    // with no path index (i < 0) gets no shift, but its entry is still reset.
                    SetReference(i, GetReference(i) + Axis.Location - Location);
                    RefreshReference();
                }
                // Set back to NaN so the same shift is applied only once.
                myW_DisplaceReference[Axis.Index] = double.NaN;
            }
        }

        /// <summary>
        /// Every other flag returns at once, so settings, messages and bindings load only on the
        /// Initialize call.
        /// </summary>
        private void W_Initialize(Link Link, Flag Flag)
        {
            if (Flag != Flag.Initialize)
                return;

            // "ms", the default, gives a factor of 1, and the other accepted value "s" gives 1000.
            // Every time setting is multiplied by my_TimeK before it is compared with Link.Time,
            // so a PreCutTime of 1.5 in seconds becomes 1500.
            my_TimeK = Registry.GetStr(W_Reg, "TimeUnit", "ms",
                                    true, "s,ms").Trim().ToLower() == "ms" ? 1 : 1000;
            myW_PostCutTime = Registry.GetDbl(W_Reg, "PostCutTime", 0.0);
            myW_PreCutTime = Registry.GetDbl(W_Reg, "PreCutTime", 0.0);
            myW_CutTime = Registry.GetDbl(W_Reg, "CutTime", 0.0);

            // These M-code strings set which codes DXFConverter treats as cut on and cut off.
            DXFConverter.CutOn = Registry.GetStr(Interface.DXFReg, "CutOnMCodes", "M4");
            DXFConverter.CutOff = Registry.GetStr(Interface.DXFReg, "CutOffMCodes", "M3");

            myW_CutVelocity = Registry.GetFloat(W_Reg, "CutVelocity", 5.0F);
            // In Lanlalin mode the stored jog mode is not loaded.
            if (!Interface.Lanlalin)
                W_myJogMode =
                    (JogModes)Registry.GetInt(W_Reg, "JogMode", 0);
            myW_JogDisplace = Registry.GetBool(W_Reg, "JogDisplaceReferenceEnabled", true);

            DXFConverter.ZUp = Registry.GetFloat(W_Reg, "SafeZ", 20.0F);

            // Takes the first rotary axis not named C, records its index and step, and sets
            // W-Diameter from the registry through the command, so the Set logic of that handler
            // applies. Any later rotary axes are ignored, and if there is none these fields keep
            // their earlier values.
            for (int i = 0; i < RadPC.MainPath.AxisCount; i++)
            {
                if (RadPC.MainPath.Axes[i].Rotary &&
                    RadPC.MainPath.Axes[i].Name.ToUpper() != "C")
                {
                    W_RotaryAxis = i;
                    myW_Step = RadPC.MainPath.Axes[i].Step;
                    RadTI.InvokeCommand("W-Diameter", false, Flag.Set,
                                        Registry.GetDbl(W_Reg, "Diameter", (100.0)));
                    break;
                }
            }

            my_SaveLastLocation = Registry.GetBool(W_Reg, "SaveLastLocation", false);

            // These messages are shown on the progress bar by MyW_Cut, the pump and abrasive
            // commands and W_SheetAlign.
            W_CutOn = Interface.MSG("Cut On");
            W_PreCutOn = Interface.MSG("PreCut On");
            W_CutOff = Interface.MSG("Cut Off");
            W_ManualCutOn = Interface.MSG("Manual On");
            W_ManualCutOff = Interface.MSG("Manual Off");
            W_PompOn = Interface.MSG("Pomp On");
            W_PompOff = Interface.MSG("Pomp Off");
            W_PompLPOn = Interface.MSG("Pomp Low Pressur On");
            W_PompLPOff = Interface.MSG("Pomp Low Pressur Off");
            W_AbresiveOn = Interface.MSG("Abresive On");
            W_AbresiveOff = Interface.MSG("Abresive Off");
            W_AbresiveE = Interface.MSG("Abresive Enabled");
            W_AbresiveD = Interface.MSG("Abresive Disabled");
            W_SheetAlignApplied = Interface.MSG("Sheet Align Applied");
            W_SheetAlignCleared = Interface.MSG("Sheet Align Cleared");

            #region Keyboard_Keys
            // Each key is bound to a command string. "W-Cut,2" on Enter, on the remote and on the
            // joystick B button reaches the Arg 2 branch of W_Cut, which toggles the jet.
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
            SetKey(false, false, true, Keys.Enter, "W-Cut,2");
            SetKey(false, false, true, Keys.Oemplus, "Feed,1");
            SetKey(false, false, true, Keys.OemMinus, "Feed,-1");
            SetKey(false, false, true, Keys.Apps, "OpenFile");
            SetKey(false, false, true, Keys.T, "TransformXY");
            SetKey(false, false, true, Keys.D0, "Displace,0");
            SetKey(false, false, true, Keys.D1, "Displace,1");

            SetKey(false, false, true, Keys.X, "SetReference,X");
            SetKey(false, false, true, Keys.Y, "SetReference,Y");
            #endregion

            #region Remote_Keys
            // In Lanlalin mode each remote button is a combination of input pins, decoded by
            // Radox_InPortChanged, which is subscribed only here. Otherwise remote buttons are
            // bound by number.
            if (Interface.Lanlalin)
            {
                SetRemote("Backward", "Run,-1", IOPin.P3 | IOPin.P5);
                SetRemote("Cut", "W-Cut,2", IOPin.P3 | IOPin.P4 | IOPin.P7);
                SetRemote("F1", "SetReference,X,Y,Z", IOPin.P3 | IOPin.P4 | IOPin.P5);
                SetRemote("F2", "Reset", IOPin.P3 | IOPin.P4 | IOPin.P6);
                SetRemote("F3", "Displace,1", IOPin.P4 | IOPin.P5 | IOPin.P6);
                SetRemote("Foreward", "Run,1", IOPin.P3 | IOPin.P5 | IOPin.P7);
                SetRemote("Rapid", "W-ManualCut,2", IOPin.P5 | IOPin.P6 | IOPin.P7);
                SetRemote("Speed-", "Feed,-1", IOPin.P4 | IOPin.P6 | IOPin.P7);
                SetRemote("Speed+", "Feed,1", IOPin.P3 | IOPin.P6 | IOPin.P7);
                SetRemote("Stop", "Stop", IOPin.P4 | IOPin.P5 | IOPin.P7);
                SetRemote("X-", "Jog,-X", IOPin.P3 | IOPin.P4);
                SetRemote("X+", "Jog,X", IOPin.P4 | IOPin.P5);
                SetRemote("Y-", "Jog,-Y", IOPin.P4 | IOPin.P6);
                SetRemote("Y+", "Jog,Y", IOPin.P5 | IOPin.P6);
                SetRemote("Z+", "Jog,Z", IOPin.P2);
                SetRemote("Z-", "Jog,-Z", IOPin.P1);

                RadPC.InPortChanged += new InPortChangedEvent(Radox_InPortChanged);
            }
            else
            {
                SetRemote(1, "");
                SetRemote(2, "Home");
                SetRemote(3, "JogMode,0");
                SetRemote(4, "Jog,-XY");
                SetRemote(5, "Jog,-X");
                SetRemote(6, "Jog,-X-Y");
                SetRemote(7, "W-Cut,2");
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
                SetRemote(24, "Stop");

                SetRemote(26, "SetReference,X,Y");
                SetRemote(27, "JogFeed,1");
                SetRemote(28, "Jog,Z");
                SetRemote(29, "Stop");
                SetRemote(30, "Jog,-Z");
                SetRemote(31, "Feed,1");

                SetRemote(32, "Run,1");
            }
            #endregion

            #region Joystick_Keys
            SetJoystick("BButton", "W-Cut,2");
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
            SetJoystick("RightStickY+", "Jog,Z");
            SetJoystick("RightStickY-", "Jog,-Z");
            #endregion
        }

        /// <summary>
        /// Builds a button index from the remote pins that are high. Bit j of i is set when entry j
        /// of myRadoxRemotePin is high, so entries 0 and 2 high give i = 1 | 4 = 5. That index
        /// selects the Remote link to press.
        /// </summary>
        private void Radox_InPortChanged(
            IOPin NewValue, IOPin OldValue)   // Radox Only
        {
            // A press is taken only when at least one remote pin is high and at least one remote
            // pin changed state.
            if ((NewValue & myRadoxRemotePins) != 0 &&
                ((OldValue ^ NewValue) & myRadoxRemotePins) != 0)
            {
                int i = 0;
                for (int j = 0; j < myRadoxRemotePin.Length;j++)
                {
                    if ((myRadoxRemotePin[j] & NewValue) != 0)
                        i |= 1 << j;
                }
                if (Remote[i] != null)
                {
                    // Stores the pressed link so the later release goes to the same command.
                    RadTI.InvokeCommand(Radox_Link0 = Remote[i], true, true);
                }
            }
            else if (Radox_Link0 != null)
            {
                // Reached when no remote pin is high, or when remote pins are high but unchanged.
                // In either case the held command gets its release (false) and is forgotten.
                RadTI.InvokeCommand(Radox_Link0, true, false);
                Radox_Link0 = null;
            }
        }

        #region Common_Readers

        /// <summary>
        /// Acts only when an automatic run stops, using the same shutdown as emergency and alarm.
        /// </summary>
        private void W_AutoOptionCutter(bool Run)
        {
            if (!Run)
            {
                myW_CutStatus = 0;
                MyW_Cut();
                RadTI.InvokeCommand("W-Pomp", false, Flag.Up, 0);
                RadPC.SetOutPort(myW_AbresivePin, 0);
            }
        }

        /// <summary>
        /// Each Set ORs the link's port into the mask, so several links on one command drive
        /// several outputs together. Nothing in this file clears a mask.
        /// </summary>
        private void W_PostCutPin(Link Link, Flag Flag)
        {
            if (Flag == Flag.Set)
                myW_PostCutPin |= Link.Port;
        }

        private void W_PreCutPin(Link Link, Flag Flag)
        {
            if (Flag == Flag.Set)
                myW_PreCutPin |= Link.Port;
        }

        private void W_PreCutPlusCutPin(Link Link, Flag Flag)
        {
            if (Flag == Flag.Set)
                myW_PreCutPlusCutPin |= Link.Port;
        }

        private void W_CutPin(Link Link, Flag Flag)
        {
            if (Flag == Flag.Set)
            {
                myW_CutPin |= Link.Port;
            }
        }

        private void W_CutSensorPin(Link Link, Flag Flag)
        {
            if (Flag == Flag.Set)
            {
                myW_CutSensorPin |= Link.Port;
                // The NC polarity comes from the last link set, so with several sensor pins that
                // one polarity applies to all of them.
                myW_CutSensorNC = Link.NC;
            }
        }

        private void W_PreCutSensorPin(Link Link, Flag Flag)
        {
            if (Flag == Flag.Set)
            {
                myW_PreCutSensorPin |= Link.Port;
                myW_PreCutSensorNC = Link.NC;
            }
        }
        #endregion

        #region Common_Commands
        /// <summary>
        /// Set clamps negative values to 0 and rounds to one decimal before storing and saving the
        /// value, so -3 becomes 0 and 2.46 becomes 2.5. The unit follows the TimeUnit setting.
        /// </summary>
        private void W_CutTime(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Enabled:
                    Link.Enabled = true;
                    break;
                case Flag.Get:
                    Link.Value = myW_CutTime;
                    break;
                case Flag.Set:
                    Link.Value = Math.Round(Math.Max(0, Link.Value), 1);
                    myW_CutTime = Link.Value;
                    Registry.SetDbl(W_Reg, "CutTime", myW_CutTime);
                    break;
            }
        }

        private void W_PreCutTime(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Enabled:
                    Link.Enabled = true;
                    break;
                case Flag.Get:
                    Link.Value = myW_PreCutTime;
                    break;
                case Flag.Set:
                    Link.Value = Math.Round(Math.Max(0, Link.Value), 1);
                    myW_PreCutTime = Link.Value;
                    Registry.SetDbl(W_Reg, "PreCutTime", myW_PreCutTime);
                    break;
            }
        }

        private void W_PostCutTime(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Enabled:
                    Link.Enabled = true;
                    break;
                case Flag.Get:
                    Link.Value = myW_PostCutTime;
                    break;
                case Flag.Set:
                    Link.Value = Math.Round(Math.Max(0, Link.Value), 1);
                    myW_PostCutTime = Link.Value;
                    Registry.SetDbl(W_Reg, "PostCutTime", myW_PostCutTime);
                    break;
            }
        }

        /// <summary>
        /// The cut state machine. Status 1 is precut, 2 is cutting, 3 means Run on the next tick, 4
        /// drops precut and abrasive, -1 toggles the cut and 0 is off. Down and Set choose a status
        /// and MyW_Cut applies it, then Timer ticks advance the status and call RadPC.Run when a
        /// step is done.
        /// </summary>
        private void W_Cut(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Enabled:
                    // Enabled only when the machine is online or simulating, and neither emergency
                    // nor hold is active.
                    if ((RadPC.Status.Control & (Driver.Controls.Online |
                                                 Driver.Controls.Simulation)) == 0)
                        return;
                    if ((RadPC.Status.Control & (Driver.Controls.Emergency |
                                                 Driver.Controls.Hold)) != 0)
                        return;
                    Link.Enabled = true;
                    break;
                case Flag.Get:
                    // Reads 1 when any bit of the cut mask is high on the outputs.
                    Link.Value = (RadPC.OutPort & myW_CutPin) == 0 ? 0 : 1;
                    break;
                case Flag.Set:
                    // A Set during precut (status 1) always moves on to cutting. Otherwise a
                    // nonzero value turns the cut on (2) and zero turns it off (0).
                    RadPC.ClearTimer();
                    if (myW_CutStatus == 1)
                        myW_CutStatus = 2;
                    else
                        myW_CutStatus = (Link.Value != 0) ? 2 : 0;
                    MyW_Cut();
                    RadTI.Update(Updates.Indicators);
                    break;
                case Flag.Down:
                    // In interrupt calls, manual-cut mode ignores the press. An Arg 1 press during
                    // precut or later sets status 3 without changing any output, so the next tick
                    // only calls Run.
                    if (Link.Interrupt)
                    {
                        if (myW_ManualCut.Command.TempBool)
                            return;
                        if (Link.Arg == 1 && myW_CutStatus >= 1)
                        {
                            myW_CutStatus = 3;
                            return;
                        }
                    }
                    else
                        RadPC.ClearTimer();
                    // Arg 2 gives -1, which MyW_Cut turns into a toggle of the cut pin. Arg 1 goes
                    // through precut when PreCutTime > 0 and straight to cutting otherwise. Any
                    // other Arg gives 4.
                    if (Link.Arg == 2)
                        myW_CutStatus = -1;
                    else if (Link.Arg == 1)
                        myW_CutStatus = (myW_PreCutTime > 0) ? 1 : 2;
                    else
                        myW_CutStatus = 4;
                    MyW_Cut();
                    RadTI.Update(Updates.Indicators);
                    break;
                case Flag.Up:
                    // Only Arg 1 buttons turn the cut off on release; a toggle press (Arg 2)
                    // ignores the release.
                    if (Link.Arg == 1)
                    {
                        myW_CutStatus = 0;
                        MyW_Cut();
                        RadTI.Update(Updates.Indicators);
                        break;
                    }
                    break;
                case Flag.Timer:
                    // In manual-cut mode every tick only calls Run, and the status is not
                    // advanced.
                    if (myW_ManualCut.Command.TempBool)
                    {
                        RadPC.Run();
                        break;
                    }
                    switch (myW_CutStatus)
                    {
                        case 1:
                            // With a precut sensor, the tick waits while its input equals the NC
                            // value and switches to cutting as soon as it differs. PreCutTime is
                            // not used in that case.
                            if (myW_PreCutSensorPin != 0)
                            {
                                if (myW_PreCutSensorNC == RadPC.GetInPort(myW_PreCutSensorPin))
                                    break;
                                myW_CutStatus = 2;
                                MyW_Cut();
                                break;
                            }
                            else if (Link.Time >= 3600000)
                            {
                                // Without a sensor, a Link.Time of 3600000 or more calls Run while
                                // leaving status 1, and this check comes before the precut time.
                                RadPC.Run();
                                break;
                            }
                            else
                                if (Link.Time >= myW_PreCutTime * my_TimeK)
                                {
                                    // For example, PreCutTime 2 in seconds gives 2000: at
                                    // Link.Time 500 the bar shows 0.25, and at 2000 the status
                                    // becomes 2.
                                    myW_CutStatus = 2;
                                    MyW_Cut();
                                    break;
                                }
                                else
                                {
                                    RadTI.ProgressBar.SetSubProgress((float)Link.Time / (float)(myW_PreCutTime * my_TimeK));
                                    break;
                                }
                        case 2:
                            // With a cut sensor, Run is called once its input differs from the NC
                            // value.
                            if (myW_CutSensorPin != 0)
                            {
                                if (myW_CutSensorNC == RadPC.GetInPort(myW_CutSensorPin))
                                    break;
                                RadPC.Run();
                                RadTI.ProgressBar.SetSubProgress(0.0F);
                                break;
                            }
                            else if (Link.Time >= 3600000)
                            {
                                RadPC.Run();
                                break;
                            }
                            else
                                if (Link.Time >= (myW_CutTime + myW_PreCutTime) * my_TimeK)
                                {
                                    // The timer is not cleared on the change from 1 to 2, so the
                                    // limit adds the precut time. PreCutTime 1 and CutTime 3 in
                                    // seconds call Run at 4000.
                                    RadPC.Run();
                                    RadTI.ProgressBar.SetSubProgress(0.0F);
                                    break;
                                }
                                else
                                {
                                    RadTI.ProgressBar.SetSubProgress((float)Link.Time / (float)(
                                                                      (myW_CutTime + myW_PreCutTime) * my_TimeK));
                                    break;
                                }
                        case 3:
                            // Status 3 comes from an interrupted Arg 1 press.
                            RadPC.Run();
                            RadTI.ProgressBar.SetSubProgress(0.0F);
                            break;
                        case 4:
                            // Status 4 returns to 0 here without calling Run.
                            myW_CutStatus = 0;
                            break;
                        default:
                            // Status 0, -1 and any other value fall here. The post-cut pin stays
                            // high, with progress shown, until PostCutTime has elapsed. Then it is
                            // cleared, the outputs are applied again and Run is called.
                            if (Link.Time >= myW_PostCutTime * my_TimeK)
                            {
                                RadPC.SetOutPort(myW_PostCutPin, 0);
                                MyW_Cut();
                                RadPC.Run();
                                RadTI.ProgressBar.SetSubProgress(0.0F);
                                break;
                            }
                            RadPC.SetOutPort(0, myW_PostCutPin);
                            RadTI.ProgressBar.SetSubProgress((float)Link.Time / (float)(myW_PostCutTime * my_TimeK));
                            break;
                     }
                    break;
            }
        }

        /// <summary>
        /// Sets the output bits for myW_CutStatus, where the first mask passed to SetOutPort is
        /// cleared and the second is set. Returns true only when the cut was switched on, that is
        /// for status 2 or for -1 finding the cut pin low.
        /// </summary>
        private bool MyW_Cut()
        {
            // Manual-cut mode forces every output in this switch off, whatever status was
            // requested.
            if (myW_ManualCut.Command.TempBool)
                myW_CutStatus = 0;
            RadTI.Update(Updates.Indicators);
            switch (myW_CutStatus)
            {
                case 1:
                    // Precut turns cut and abrasive off and turns precut and precut+cut on.
                    RadPC.SetOutPort(myW_CutPin | myW_AbresivePin, myW_PreCutPin | myW_PreCutPlusCutPin);
                    RadTI.ProgressBar.SetText(W_PreCutOn);
                    break;
                case 2:
                    // The abrasive pin is set only when abrasive is enabled.
                    RadPC.SetOutPort(myW_PreCutPin, myW_CutPin | myW_PreCutPlusCutPin |
                                     ((myW_AbresiveEnabled) ? myW_AbresivePin : 0));
                    RadTI.ProgressBar.SetText(W_CutOn);
                    if(myW_AbresiveEnabled)
                        RadTI.ProgressBar.SetText(W_AbresiveOn);
                    return true;
                case -1:
                    // Toggle: when the cut pin is already high everything is switched off;
                    // otherwise the outputs match status 2.
                    if ((RadPC.OutPort & myW_CutPin) != 0)
                    {
                        RadPC.SetOutPort(myW_CutPin | myW_PreCutPin | myW_PreCutPlusCutPin | myW_AbresivePin, 0);
                        RadTI.ProgressBar.SetText(W_CutOff);
                        if (myW_AbresiveEnabled && (RadPC.OutPort & myW_AbresivePin) != 0)
                            RadTI.ProgressBar.SetText(W_AbresiveOff);
                        break;
                    }
                    RadPC.SetOutPort(myW_PreCutPin, myW_CutPin | myW_PreCutPlusCutPin |
                                     ((myW_AbresiveEnabled) ? myW_AbresivePin : 0));
                    RadTI.ProgressBar.SetText(W_CutOn);
                    if(myW_AbresiveEnabled)
                        RadTI.ProgressBar.SetText(W_AbresiveOn);
                    return true;
                case 4:
                    // Status 4 clears precut and abrasive and leaves the cut and precut+cut
                    // outputs as they are.
                    RadPC.SetOutPort(myW_PreCutPin | myW_AbresivePin, 0);
                    if (myW_AbresiveEnabled && (RadPC.OutPort & myW_AbresivePin) != 0)
                        RadTI.ProgressBar.SetText(W_AbresiveOff);
                    break;
                default:
                    RadPC.SetOutPort(myW_CutPin | myW_PreCutPin | myW_PreCutPlusCutPin | myW_AbresivePin, 0);
                    RadTI.ProgressBar.SetText(W_CutOff);
                    if (myW_AbresiveEnabled && (RadPC.OutPort & myW_AbresivePin) != 0)
                        RadTI.ProgressBar.SetText(W_AbresiveOff);
                    break;
            }
            return false;
        }

        /// <summary>
        /// Command.TempBool holds manual-cut mode, and RadPC.Trace follows it. Turning the mode on
        /// also switches all cut outputs off through status 0.
        /// </summary>
        private void W_ManualCut(Link Link, Flag Flag)
        {
            bool flag = false;
            switch (Flag)
            {
                case Flag.Enabled:
                    Link.Enabled = true;
                    break;
                case Flag.Get:
                    Link.Value = (Link.Command.TempBool) ? 1 : 0;
                    break;
                case Flag.Set:
                    flag = (Link.Value != 0);
                    RadPC.Trace = flag;
                    if (flag)
                    {
                        myW_CutStatus = 0;
                        MyW_Cut();
                    }
                    Link.Command.TempBool = flag;
                    RadTI.Update(Updates.Indicators);
                    break;
                case Flag.Down:
                    // Arg 0 turns the mode off, 1 turns it on and 2 toggles it. Any other Arg
                    // leaves flag false, which turns the mode off.
                    switch (Link.Arg)
                    {
                        case 0:
                            flag = false;
                            break;
                        case 1:
                            flag = true;
                            break;
                        case 2:
                            flag = !Link.Command.TempBool;
                            break;
                    }
                    RadPC.Trace = flag;
                    if (flag)
                    {
                        myW_CutStatus = 0;
                        MyW_Cut();
                    }
                    Link.Command.TempBool = flag;
                    RadTI.Update(Updates.Indicators);
                    break;
            }
        }

        private void W_SheetAlign(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Enabled:
                    // Needs no emergency, hold or axis alarm, no jog or run, no homing, a nonzero
                    // main-path status and at least two saved points.
                    if ((RadPC.Status.Control &
                        (Driver.Controls.Emergency | Driver.Controls.Hold |
                         Driver.Controls.AxesAlarm)) != 0)
                        return;
                    if ((RadPC.Status.Jog | RadPC.Status.Run) != 0)
                        return;
                    if ((RadPC.Status.Control & Driver.Controls.Homing) != 0)
                        return;
                    if (RadPC.MainPath.Status == 0)
                        return;
                    if (mySavePoint.Count < 2)
                        return;
                    Link.Enabled = true;
                    break;
                case Flag.Down:
                    // Arg -1 clears the rotation; any other Arg applies it from the saved points.
                    if (Link.Arg == -1)
                    {
                        RadTI.TransformXYEnable = false;
                        RadTI.TransformXYAngle = 0.0F;
                        RadTI.ProgressBar.SetText(W_SheetAlignCleared);
                    }
                    else
                    {
                        // The first two saved points are used. The == check compares array
                        // references, so it returns only when both entries are the same array.
                        double[] a = mySavePoint[0];
                        double[] b = mySavePoint[1];
                        if (a == b)
                            return;
                        int i;
                        // Sets each main-path axis reference to the coordinate of point a, looked
                        // up by that axis's Index.
                        for (i = 0; i < RadPC.MainPath.AxisCount; i++)
                            SetReference(i, a[RadPC.MainPath.Axes[i].Index]);
                        i = Interface.GetAxisIndex("X");
                        int j = Interface.GetAxisIndex("Y");
                        RadTI.TransformXYEnable = true;
                        // With myW_SAY the edge is measured along X: a=(0,0) and b=(100,10) give
                        // Atan2(-10,100), about -5.71 before scaling by R2D. Otherwise it is
                        // measured along Y: b=(10,100) gives Atan2(10,100), about 5.71.
                        if (myW_SAY)
                            RadTI.TransformXYAngle =
                                (float)(Math.Atan2(a[j] - b[j], b[i] - a[i])
                                        * R2D);
                        else
                            RadTI.TransformXYAngle =
                                (float)(Math.Atan2(b[i] - a[i], b[j] - a[j])
                                        * R2D);
                        RadTI.ProgressBar.SetText(W_SheetAlignApplied);
                    }
                    // Both branches reset centring and scale, and reopen any loaded file so the
                    // new transform applies to the tool path.
                    RadTI.TransformXYCentral = false;
                    RadTI.TransformXYScale = new PointF(1.0F, 1.0F);
                    if (RadTI.FileName.Length > 0)
                        OpenFile(RadTI.FileName, true, false);

                    RefreshReference();
                    RadTI.Update(Updates.File | Updates.ToolPath);
                    break;
            }
        }
        #endregion
    }
}
