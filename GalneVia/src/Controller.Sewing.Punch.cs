/*
 * Drives three machine options on the RadPC driver: a sewing thread cut and frame trace, a punch
 * with an optional holder, and laser power that follows path speed. Each Init method registers
 * named commands with RadTI, and their handlers receive a Link and a Flag. Flag.Enabled decides
 * whether a command is offered, Flag.Down and Flag.Up start an action, and Flag.Timer ticks move
 * it forward. Link.Command.TempInt holds the current step, and TempBool records whether the action
 * came as a program interrupt; if it did, RadPC.Run() resumes the program when the steps end. Pin
 * commands fill the IOPin masks and sensor fields that the step machines, the punch port event and
 * the 100 ms handler read.
 */
using System;
using System.Windows.Forms;
using System.IO;
using DalleRa;
using DalleRa.Tools;
using JalreRio;
using static DalleRa.Interface;
using static JalreRio.Driver;
using MidaRo;

namespace GalneVia
{
    public partial class Controller
    {
        #region SW

        /// <summary>
        /// Sewing: the thread cut (SW-Cut), the frame trace (SW-Frame) and their pins; the feeds and
        /// gaps the DXF sewing conversion reads (Controller.OpenFile.cs) come from the Sewing key.
        /// </summary>
        private void InitSewing()
        {
            // Every setting below falls back to the default given in its call when the Sewing key
            // lacks that value, for example FeedHigh 3000 and GapShort 2.
            SW_Reg = MainForm.Machine.CreateSubKey("Sewing");
            // The Link is kept so that a manual SW-Cut press can arm the driver timer on this
            // command after its first jog.
            mySWCut = new Link(RadTI.AddCommand("SW-Cut", SW_Cut, CommandType.Button));
            RadTI.AddCommand("SW-Frame", SW_Frame, CommandType.Button);
            RadTI.AddCommand("SW-StringSensorPin", SW_StringSensorPin, CommandType.InPort);
            // Output pin commands OR each set port into their mask, so several ports given to
            // SW-CutPin switch together. The Z-up sensor instead keeps only the last port and its
            // NC level.
            RadTI.AddCommand("SW-CutPin", (L, F) => { if (F == Flag.Set) mySW_CutPin |= L.Port; }, CommandType.OutPort);
            RadTI.AddCommand("SW-ZPin", (L, F) => { if (F == Flag.Set) mySW_ZPin |= L.Port; }, CommandType.OutPort);
            RadTI.AddCommand("SW-ZUpSensorPin", (L, F) => { if (F == Flag.Set) { mySW_ZUpSensorPin = L.Port; mySW_ZUpSensorNC = L.NC; } }, CommandType.InPort);
            // A two-axis path that SW-Frame rebuilds on every press to trace the loaded program's
            // bounding rectangle.
            SW_TP = new ToolPath(RadPC, 2);
            SW_CutVelocity = Registry.GetFloat(SW_Reg, "CutVelocity", 10);
            // ZDelay is compared with Link.Time in SW_Frame's timer step, and only when no Z-up
            // sensor is configured.
            mySW_ZDelay = Registry.GetInt(SW_Reg, "ZDelay", 1000);
            SW_FeedHigh = Registry.GetFloat(SW_Reg, "FeedHigh", 3000);
            SW_FeedNormal = Registry.GetFloat(SW_Reg, "FeedNormal", 2000);
            SW_FeedLow = Registry.GetFloat(SW_Reg, "FeedLow", 1000);
            SW_GapLong = Registry.GetFloat(SW_Reg, "GapLong", 5);
            SW_GapMedium = Registry.GetFloat(SW_Reg, "GapMedium", 3);
            SW_GapShort = Registry.GetFloat(SW_Reg, "GapShort", 2);
        }

        /// <summary>
        /// SetOutPort takes the outputs to switch off first and the outputs to switch on second, as
        /// the Cut Start and Cut Finished steps show. A program interrupt only switches the cut
        /// output: Arg 1 turns it on, and any other Arg turns it off. A manual press is a timed
        /// sequence instead: raise Z to the next whole unit, switch the cut on, jog one more unit,
        /// then switch it off.
        /// </summary>
        private void SW_Cut(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Enabled:
                    // Only offered while connected (board or Simulator) and no error bit is raised.
                    if ((RadPC.Status.Control & (Driver.Controls.Online | Driver.Controls.Simulation)) == 0) return;
                    if ((RadPC.Status.Control & Driver.Controls.Emergency) != 0) return;
                    Link.Enabled = true;
                    break;

                case Flag.Down:
                    // TempBool remembers where the command came from, and TempInt 0 marks the
                    // first timer step of the manual sequence.
                    Link.Command.TempBool = Link.Interrupt;
                    Link.Command.TempInt = 0;
                    if (Link.Interrupt)
                    {
                        if (Link.Arg == 1)
                            RadPC.SetOutPort((IOPin)0, mySW_CutPin);
                        else RadPC.SetOutPort(mySW_CutPin, (IOPin)0);
                    }
                    else
                    {
                        // p is the distance up to the next whole unit on axis 2. For example, Z =
                        // 3.4 gives ceil 4 and p = 0.6.
                        double p = Math.Ceiling(RadPC.Location[2]) - RadPC.Location[2];
                        // When Z is already whole, as in 3.0, p is 0 and no jog is issued.
                        // Anything within one axis step also counts as already whole.
                        if (Math.Abs(p) > RadPC.Axes[2].Step) RadPC.Jog(2, p, SW_CutVelocity);
                        if (!Link.Interrupt) RadPC.SetTimer(mySWCut);
                    }
                    RadTI.Update(Updates.Data);
                    break;

                case Flag.Timer:
                    // Ticks that arrive while a jog is still moving return unchanged, so each step
                    // starts only after the previous jog has ended.
                    if (RadPC.Status.Jog != AxisFlag.None) return;
                    if (Link.Command.TempBool) { RadPC.Run(); return; }
                    // Step 0 turns the cut output on, jogs axis 2 up one unit and re-arms the
                    // timer. The next idle tick then lands in the else branch.
                    if (Link.Command.TempInt == 0)
                    {
                        RadPC.SetOutPort((IOPin)0, mySW_CutPin);
                        RadTI.ProgressBar.SetText("Cut Start");
                        RadPC.Jog(2, 1, SW_CutVelocity);
                        RadPC.SetTimer(mySWCut);
                        Link.Command.TempInt = 1;
                    }
                    else
                    {
                        // Step 1 runs after the one-unit jog has finished. It stops the timer and
                        // turns the cut output off.
                        RadPC.ClearTimer();
                        RadPC.SetOutPort(mySW_CutPin, (IOPin)0);
                        // Location is cloned so that zeroing axis 2 changes only the copy that is
                        // passed to WrapNear.
                        double[] pos = (double[])RadPC.Location.Clone();
                        pos[2] = 0;
                        RadPC.WrapNear(pos);
                        RadTI.ProgressBar.SetText("Cut Finished");
                        RadTI.Update(Updates.Data);
                    }
                    break;
            }
        }

        /// <summary>
        /// Only a Set call stores anything: the port and its NC level for the string sensor.
        /// </summary>
        private void SW_StringSensorPin(Link Link, Flag Flag)
        {
            if (Flag != Flag.Set) return;
            mySW_StringSensorPin = Link.Port;
            mySW_StringSensorNC = Link.NC;
        }

        /// <summary>
        /// Traces the rectangle from the origin to the loaded path's maximum on axes 0 and 1. It
        /// first drops the Z and cut outputs, then waits on the Z-up sensor or ZDelay before it
        /// runs the trace.
        /// </summary>
        private void SW_Frame(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Enabled:
                    if ((RadPC.Status.Control & (Driver.Controls.Online | Driver.Controls.Simulation)) == 0) return;
                    if ((RadPC.Status.Control & Driver.Controls.Emergency) != 0) return;
                    // A loaded path is required because the rectangle is sized from MainPath.Max.
                    if ((RadPC.Status.Control & Driver.Controls.PathExist) == 0) return;
                    Link.Enabled = true;
                    break;

                case Flag.Down:

                    // Set ToolPath

                    ToolPath MPath = RadPC.MainPath;
                    // SW_TP reuses the main path's axis objects, acceleration and traverse, so the
                    // trace moves the same axes with the same dynamics.
                    SW_TP.Axes[0] = MPath.Axes[0];
                    SW_TP.Axes[1] = MPath.Axes[1];
                    SW_TP.Acceleration = MPath.Acceleration;
                    SW_TP.Traverse = MPath.Traverse;
                    SW_TP.Begin();
                    // With MainPath.Max = (400, 300), the corners are (0,0), (400,0), (400,300),
                    // (0,300) and back to (0,0). The path's Min is not used for the corners.
                    SW_TP.AddLine(new double[2] { 0, 0 }, true, null);
                    SW_TP.AddLine(new double[2] { MPath.Max[0], 0 }, true, null);
                    SW_TP.AddLine(new double[2] { MPath.Max[0], MPath.Max[1] }, true, null);
                    SW_TP.AddLine(new double[2] { 0, MPath.Max[1] }, true, null);
                    SW_TP.AddLine(new double[2] { 0, 0 }, true, null);
                    SW_TP.End();

                    // Soft limits are checked only after homing is done. Each non-rotary axis is
                    // tested against its course widened by one step. For example, Reference 10
                    // with Max 395 gives 405, which is beyond a MaxCourse of 400, so the axis name
                    // followed by + is appended.
                    if ((RadPC.Status.Control & Driver.Controls.HomeDone) != 0)
                    {
                        // s starts as a single space, so any out-of-range hit makes its length
                        // greater than 1.
                        string s = " ";

                        for (int i = 0; i < SW_TP.AxisCount; ++i)
                        {
                            Axis TheAxis = SW_TP.Axes[i];
                            if (TheAxis.Rotary) continue;
                            double TheRef = SW_TP.Reference[i];

                            if (TheRef + SW_TP.Min[i] < TheAxis.MinCourse - TheAxis.Step)
                                s += TheAxis.Name + "-  ";
                            if (TheRef + SW_TP.Max[i] > TheAxis.MaxCourse + TheAxis.Step)
                                s += TheAxis.Name + "+  ";
                        }
                        // When an axis is out of range, the timer is cleared and an error is
                        // shown. A live machine stops here. In Simulation the error is cleared and
                        // the trace goes on.
                        if (s.Length > 1)
                        {
                            RadPC.ClearTimer();
                            RadTI.ProgressBar.SetError(_OutofRange + s, ProgBar.Errors.Run);
                            string m = _ToolPathOutofRange;
                            // The message box appears only when the out-of-range text is not
                            // empty.
                            if (m.Length > 0) MessageBox.Show(m + s, MainForm.MachineName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            if ((RadPC.Status.Control & Driver.Controls.Simulation) == 0) return;
                            RadTI.ProgressBar.ClearError(_Simulation);
                        }
                    }
                    // Both the Z and cut outputs are dropped, and nothing is raised, before the
                    // timer starts waiting for Z.
                    RadPC.SetOutPort((IOPin)(mySW_ZPin | mySW_CutPin), (IOPin)0);
                    RadPC.SetTimer(Link);
                    RadTI.Update(Updates.Indicators);
                    break;

                case Flag.Up:
                    RadTI.Update(Updates.Indicators);
                    break;

                case Flag.Timer:

                    // Without a Z-up sensor, each tick waits until Link.Time reaches ZDelay and
                    // reports the sub-progress. With a sensor, ticks wait while its input still
                    // reads the NC level.
                    if (mySW_ZUpSensorPin == 0)
                    {
                        if (Link.Time < mySW_ZDelay)
                        {
                            RadTI.ProgressBar.SetSubProgress((float)(Link.Time / mySW_ZDelay));
                            break;
                        }
                    }
                    else if (RadPC.GetInPort(mySW_ZUpSensorPin) == mySW_ZUpSensorNC) break;

                    // Once the wait is over, the rectangle runs forward on SW_TP instead of the
                    // main path.
                    RadPC.Run(SW_TP, PathDirections.Forward);
                    RadTI.Update(Updates.Indicators);
                    break;
            }
        }

        #endregion

        #region Punch

        /// <summary>
        /// Registers the punch commands and its pins, then hooks the auto option, home option,
        /// input-port change and 100 ms events that keep the up and down drives in step with their
        /// sensors.
        /// </summary>
        private void InitPunch()
        {
            P_Reg = MainForm.Machine.CreateSubKey("Punch");
            // P-Punch is created as a permanent command, and its Link is kept in myPunch.
            myPunch = new Link(RadTI.AddCommand("P-Punch", Punch, CommandType.Button, CommandLife.Permanent));

            // DXF

            RadTI.AddCommand("P-PunchDownSensorPin", PunchDownSensorPin, CommandType.InPort);
            RadTI.AddCommand("P-PunchUpSensorPin", PunchUpSensorPin, CommandType.InPort);
            RadTI.AddCommand("P-PunchPin", PunchPin, CommandType.OutPort);
            RadTI.AddCommand("P-PunchHolderPin", PunchHolderPin, CommandType.OutPort);
            RadTI.AddCommand("P-PunchHolderDownPin", PunchHolderDownPin, CommandType.OutPort);
            RadTI.AddCommand("P-PunchHolderUpPin", PunchHolderUpPin, CommandType.OutPort);
            RadTI.AddCommand("P-PunchHolderSensorPin", PunchHolderSensorPin, CommandType.InPort);
            RadTI.AddCommand("P-PunchUpPin", PunchUpPin, CommandType.OutPort);
            RadTI.AddCommand("P-PunchDownPin", PunchDownPin, CommandType.OutPort);

            RadTI.AddCommand("P-PunchManual", PunchManual, CommandType.SaveOff);
            RadTI.AddCommand("pInitialize", P_Initialize, CommandType.Initialize);

            AutoOption += new AutoOptionEvent(AutoOptionPunch);
            HomeOption += new HomeEvent(Controller_PunchHomeOption);
            RadPC.InPortChanged += new InPortChangedEvent(Punch_InPortChanged);
            RadTI.T100ms += new T100msEvent(Punch_T100ms);
        }

        /// <summary>
        /// A sensor reading that differs from its NC level means the end position has been reached,
        /// so the matching drive output is dropped. Sensors with port 0 are skipped.
        /// </summary>
        private void Punch_T100ms()
        {
            if (myPunchUpSensorPin != 0 && RadPC.GetInPort(myPunchUpSensorPin) != myPunchUpSensorNC) RadPC.SetOutPort(myPunchUpPin, (IOPin)0);
            if (myPunchDownSensorPin != 0 && RadPC.GetInPort(myPunchDownSensorPin) != myPunchDownSensorNC) RadPC.SetOutPort(myPunchDownPin, (IOPin)0);
        }

        /// <summary>
        /// This does the same as the 100 ms check, but on each input change. The expression reads
        /// as ((NewValue &amp; pin) != 0) != NC, which compares the pin's new bit with its NC
        /// level.
        /// </summary>
        private void Punch_InPortChanged(IOPin NewValue, IOPin OldValue)
        {
            if ((NewValue & myPunchUpSensorPin) != 0 != myPunchUpSensorNC) RadPC.SetOutPort(myPunchUpPin, (IOPin)0);
            if ((NewValue & myPunchDownSensorPin) != 0 != myPunchDownSensorNC) RadPC.SetOutPort(myPunchDownPin, (IOPin)0);
        }

        /// <summary>
        /// Before homing, when Done is false, a punch that is not up is driven up. The punch and
        /// down outputs drop, and the up output rises. The method always returns true.
        /// </summary>
        private bool Controller_PunchHomeOption(bool Done)
        {
            if (!Done && RadPC.GetInPort(myPunchUpSensorPin) == myPunchUpSensorNC)
            {
                RadPC.SetOutPort((IOPin)(myPunchPin | myPunchDownPin), myPunchUpPin);
                RadTI.Update(Updates.Outports);
            }
            return true;
        }

        /// <summary>
        /// Runs on Flag.Initialize. It reads the punch timing, sets the DXF point code and radius,
        /// and binds keys, remote switches and joystick controls to command strings, each written
        /// as a name followed by comma-separated arguments.
        /// </summary>
        private void P_Initialize(Link Link, Flag Flag)
        {
            if (Flag != Flag.Initialize) return;

            DXFConverter.PunchMCode = Registry.GetStr(Interface.DXFReg, "PunchMCode", "M4");
            RadTI.ToolPathBox.PointCode = DXFConverter.PunchMCode;
            RadTI.ToolPathBox.PointRadius = Registry.GetFloat(P_Reg, "PointRadius", 5);
            myPunchDownDelay = Registry.GetInt(P_Reg, "PunchDownDelay", 1000);
            // When a down sensor is configured, the sensor replaces the down delay. This relies on
            // the sensor pin commands having been set before this method runs.
            if (myPunchDownSensorPin != 0) myPunchDownDelay = 0;
            myPunchUpDelay = Registry.GetInt(P_Reg, "PunchUpDelay", 1000);
            if (myPunchUpSensorPin != 0) myPunchUpDelay = 0;
            myPunchHolderDownDelay = Registry.GetInt(P_Reg, "HolderDelay", 500);
            // Without a holder sensor, the holder rises for the same time it took to lower. With a
            // sensor, the holder-up wait depends on the sensor alone.
            myPunchHolderUpDelay = (myPunchHolderSensorPin == 0) ? myPunchHolderDownDelay : 0;
            _P_HolderDown = MSG("Holder Down");
            _P_HolderUp = MSG("Holder Up");
            _P_PunchDown = MSG("Punch Down");
            _P_PunchUp = MSG("Punch Up");

            // Set Keys
            SetKey(false, false, true, Keys.Left, "Jog,-X");
            SetKey(false, false, true, Keys.Right, "Jog,X");
            SetKey(false, false, true, Keys.Up, "Jog,Y");
            SetKey(false, false, true, Keys.Down, "Jog,-Y");
            SetKey(false, false, true, Keys.Space, "Run,2");
            SetKey(false, false, true, Keys.End, "Reset");
            SetKey(false, false, true, Keys.Home, "Home");
            SetKey(false, false, true, Keys.N, "BlockNumber");
            // Arg 1 starts a full stroke in Punch's Down step. Remote 28 below sends Arg 0, which
            // only raises the punch.
            SetKey(false, false, true, Keys.Enter, "P-Punch,1");
            SetKey(false, false, true, Keys.Oemplus, "Feed,1");
            SetKey(false, false, true, Keys.OemMinus, "Feed,-1");
            SetKey(false, false, true, Keys.Apps, "OpenFile");
            SetKey(false, false, true, Keys.T, "TransformXY");
            SetKey(false, false, true, Keys.D0, "Displace,0");
            SetKey(false, false, true, Keys.D1, "Displace,1");
            SetKey(false, false, true, Keys.X, "SetReference,X");
            SetKey(false, false, true, Keys.Y, "SetReference,Y");
            SetKey(false, false, true, Keys.A, "SetReference,XY");

            // Set Remote Switches
            SetRemote(1, "");
            SetRemote(2, "Home");
            SetRemote(3, "JogMode,0");
            SetRemote(4, "Jog,-XY");
            SetRemote(5, "Jog,-X");
            SetRemote(6, "Jog,-X-Y");
            SetRemote(7, "P-Punch,1");
            SetRemote(8, "Reset");
            SetRemote(10, "Displace,0");
            SetRemote(11, "JogMode,1");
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
            SetRemote(28, "P-Punch,0");
            SetRemote(29, "Stop");
            SetRemote(30, "P-Punch,1");
            SetRemote(31, "Feed,1");
            SetRemote(32, "Run,1");

            // Set Joystick Updates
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
        }

        /// <summary>
        /// Runs only when Run is false. It drops the punch, down, up and holder outputs, and it
        /// raises the up output when an up sensor shows that the punch is not up.
        /// </summary>
        private void AutoOptionPunch(bool Run)
        {
            if (Run) return;
            if (myPunchUpSensorPin != 0 && RadPC.GetInPort(myPunchUpSensorPin) == myPunchUpSensorNC)
            {
                // The ternary re-tests the same condition as the if, so within this branch the up
                // pin is always the output that rises.
                RadPC.SetOutPort((IOPin)(myPunchPin | myPunchDownPin | myPunchUpPin | myPunchHolderPin), (IOPin)(RadPC.GetInPort(myPunchUpSensorPin) == myPunchUpSensorNC ? myPunchUpPin : 0));
                RadTI.Update(Updates.Outports);
            }
            else
            {
                RadPC.SetOutPort((IOPin)(myPunchPin | myPunchDownPin | myPunchUpPin | myPunchHolderPin), 0);
            }
        }

        private void PunchManual(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Enabled: Link.Enabled = true; break;
                case Flag.Set: myPunchManual = Link.Value != 0; RadTI.Update(Updates.Data); break;
                case Flag.Get: Link.Value = myPunchManual ? 1 : 0; break;
                // Down and Up only mirror the button's Value. myPunchManual changes only through
                // Flag.Set.
                case Flag.Down: Link.Value = Link.Arg == 0 ? 0 : 1; RadTI.Update(Updates.Indicators); break;
                case Flag.Up: Link.Value = 0; RadTI.Update(Updates.Indicators); break;
            }
        }

        // DXF
        private void PunchDownSensorPin(Link Link, Flag Flag)
        {
            // Keeps the last set port and its NC level. A reading that differs from NC counts as
            // down in step 1 and in the port handlers.
            if (Flag != Flag.Set) return;
            myPunchDownSensorPin = Link.Port;
            myPunchDownSensorNC = Link.NC;
        }

        private void PunchUpSensorPin(Link Link, Flag Flag)
        {
            if (Flag != Flag.Set) return;
            myPunchUpSensorPin = Link.Port;
            myPunchUpSensorNC = Link.NC;
        }

        private void PunchPin(Link Link, Flag Flag)
        {
            if (Flag != Flag.Set) return;
            // Pin commands OR each set port into the mask, so every port given to a pin command
            // switches together.
            myPunchPin = (IOPin)(myPunchPin | Link.Port);
        }

        private void PunchUpPin(Link Link, Flag Flag)
        {
            if (Flag != Flag.Set) return;
            myPunchUpPin = (IOPin)(myPunchUpPin | Link.Port);
        }

        private void PunchDownPin(Link Link, Flag Flag)
        {
            if (Flag != Flag.Set) return;
            myPunchDownPin = (IOPin)(myPunchDownPin | Link.Port);
        }

        /// <summary>
        /// Step machine for one stroke. TempInt steps run 0 holder down, 1 punch down, 2 punch up,
        /// 3 holder up and 4 release. Each step waits for its sensor, when one is configured, and
        /// for its delay counted from the last TimerStart. With no sensors and the default
        /// settings, a stroke takes 500 ms holder down, 1000 ms down, 1000 ms up and 500 ms holder
        /// up.
        /// </summary>
        private void Punch(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Enabled:
                    if ((RadPC.Status.Control & (Driver.Controls.Online | Driver.Controls.Simulation)) == 0) return;
                    if ((RadPC.Status.Control & Driver.Controls.Emergency) != 0) return;
                    Link.Enabled = true;
                    break;

                case Flag.Down:
                    // In manual mode, punches that come as interrupts from the program are
                    // skipped and the program goes on.
                    if (myPunchManual & Link.Interrupt) { RadPC.Run(); return; }
                    // TimerStart resets the RelativeTime that each timer step compares with its
                    // delay.
                    Link.Command.TempBool = Link.Interrupt;
                    Link.Command.TimerStart();
                    // A non-zero Arg starts a stroke, and Arg 0 only raises the punch, using step
                    // 4.
                    if (Link.Arg != 0)
                    {
                        // A holder pin or a holder-down pin makes the stroke begin by lowering the
                        // holder in step 0. Otherwise it goes straight to punch down in step 1.
                        if (myPunchHolderPin != 0 || myPunchHolderDownPin != 0)
                        {
                            RadPC.SetOutPort((IOPin)(myPunchDownPin | myPunchUpPin | myPunchPin | myPunchHolderUpPin), (IOPin)(myPunchHolderPin | myPunchHolderDownPin));
                            RadTI.ProgressBar.SetText(_P_HolderDown);
                            Link.Command.TempInt = 0;
                        }
                        else
                        {
                            RadPC.SetOutPort(myPunchUpPin, (IOPin)(myPunchDownPin | myPunchPin));
                            RadTI.ProgressBar.SetText(_P_PunchDown);
                            Link.Command.TempInt = 1;
                        }
                        // Here the timer is armed only for presses that did not come as an
                        // interrupt.
                        if (!Link.Command.TempBool) RadPC.SetTimer(Link);
                    }
                    else
                    {
                        RadPC.SetOutPort((IOPin)(myPunchDownPin | myPunchPin), myPunchUpPin);
                        RadTI.ProgressBar.SetText(_P_PunchUp);
                        // With a holder pin, the holder text replaces the punch-up text that was
                        // just set.
                        if (myPunchHolderPin != 0) RadTI.ProgressBar.SetText(_P_HolderUp);
                        Link.Command.TempInt = 4;
                    }
                    RadTI.Update(Updates.Indicators);
                    break;

                case Flag.Up:
                    Link.Command.TimerStart();
                    // With an up sensor, a punch that is not yet up is driven up in step 2. One
                    // that is already up has all its outputs dropped and waits in step 3 for the
                    // holder.
                    if (myPunchUpSensorPin != 0)
                    {
                        if (RadPC.GetInPort(myPunchUpSensorPin) == myPunchUpSensorNC)
                        {
                            RadPC.SetOutPort((IOPin)(myPunchDownPin | myPunchPin), myPunchUpPin);
                            Link.Command.TempInt = 2;
                        }
                        else
                        {
                            RadPC.SetOutPort((IOPin)(myPunchDownPin | myPunchUpPin | myPunchHolderPin | myPunchHolderDownPin | myPunchHolderUpPin | myPunchPin), (IOPin)0);
                            Link.Command.TempInt = 3;
                        }
                    }
                    else
                    {
                        RadPC.SetOutPort((IOPin)(myPunchDownPin | myPunchPin), myPunchUpPin);
                        Link.Command.TempInt = 2;
                    }
                    if (!Link.Command.TempBool) RadPC.SetTimer(Link);
                    RadTI.Update(Updates.Indicators);
                    break;

                case Flag.Timer:
                    switch (Link.Command.TempInt)
                    {
                        // The holder counts as down when its sensor reads its NC level, or at once
                        // when there is no sensor, and once HolderDownDelay has passed.
                        case 0:
                            if (myPunchHolderSensorPin == 0 || RadPC.GetInPort(myPunchHolderSensorPin) == myPunchHolderSensorNC)
                            {
                                if (Link.Command.RelativeTime >= myPunchHolderDownDelay)
                                {
                                    // The holder-down output drops at this point, but the holder
                                    // output stays on while the punch goes down.
                                    RadPC.SetOutPort((IOPin)(myPunchUpPin | myPunchHolderDownPin), (IOPin)(myPunchDownPin | myPunchPin));
                                    RadTI.ProgressBar.SetText(_P_PunchDown);
                                    Link.Command.TempInt = 1;
                                    Link.Command.TimerStart();
                                    RadTI.Update(Updates.Indicators);
                                }
                            }
                            break;

                        case 1:
                            // The punch counts as down when its sensor differs from NC. Without a
                            // sensor, only myPunchDownDelay is timed.
                            if (myPunchDownSensorPin == 0 || RadPC.GetInPort(myPunchDownSensorPin) != myPunchDownSensorNC)
                            {
                                if (Link.Command.RelativeTime >= myPunchDownDelay)
                                {
                                    RadPC.SetOutPort((IOPin)(myPunchDownPin | myPunchPin), myPunchUpPin);
                                    RadTI.ProgressBar.SetText(_P_PunchUp);
                                    Link.Command.TempInt = 2;
                                    Link.Command.TimerStart();
                                    RadTI.Update(Updates.Indicators);
                                }
                            }
                            break;

                        case 2:
                            // The punch counts as up when its up sensor differs from NC. With that
                            // sensor configured, myPunchUpDelay is 0.
                            if (myPunchUpSensorPin == 0 || RadPC.GetInPort(myPunchUpSensorPin) != myPunchUpSensorNC)
                            {
                                if (Link.Command.RelativeTime >= myPunchUpDelay)
                                {
                                    // Every drive output drops, and only the holder-up output
                                    // rises.
                                    RadPC.SetOutPort((IOPin)(myPunchDownPin | myPunchUpPin | myPunchHolderPin | myPunchPin), myPunchHolderUpPin);
                                    // Without a holder-up pin, the stroke ends here. The timer
                                    // stops and an interrupted program resumes.
                                    if (myPunchHolderUpPin == 0)
                                    {
                                        RadPC.ClearTimer();
                                        if (Link.Command.TempBool) RadPC.Run();
                                    }
                                    else
                                    {
                                        Link.Command.TempInt = 3;
                                        Link.Command.TimerStart();
                                    }
                                    RadTI.Update(Updates.Indicators);
                                }
                            }
                            break;

                        case 3:
                            // The holder counts as up when its sensor differs from NC, the
                            // opposite of step 0, or after myPunchHolderUpDelay when there is no
                            // sensor.
                            if (myPunchHolderSensorPin == 0 || RadPC.GetInPort(myPunchHolderSensorPin) != myPunchHolderSensorNC)
                            {
                                if (Link.Command.RelativeTime >= myPunchHolderUpDelay)
                                {
                                    RadPC.SetOutPort((IOPin)(myPunchDownPin | myPunchUpPin | myPunchHolderPin | myPunchHolderUpPin | myPunchHolderDownPin | myPunchPin), (IOPin)0);
                                    RadPC.ClearTimer();
                                    if (Link.Command.TempBool) RadPC.Run();
                                    RadTI.Update(Updates.Indicators);
                                }
                            }
                            break;

                        case 4:
                            // Step 4 finishes on its first tick: every punch and holder output
                            // drops, and an interrupted program resumes.
                            RadPC.ClearTimer();
                            RadPC.SetOutPort((IOPin)(myPunchDownPin | myPunchUpPin | myPunchHolderPin | myPunchHolderDownPin | myPunchHolderUpPin | myPunchPin), (IOPin)0);
                            if (Link.Command.TempBool) RadPC.Run();
                            RadTI.Update(Updates.Indicators);
                            break;
                    }
                    break;
            }
        }

        // Holder
        private void PunchHolderPin(Link Link, Flag Flag)
        {
            if (Flag != Flag.Set) return;
            // The holder pin and the holder-down pin each select the holder-down step at the start
            // of a stroke.
            myPunchHolderPin = (IOPin)(myPunchHolderPin | Link.Port);
        }

        private void PunchHolderDownPin(Link Link, Flag Flag)
        {
            if (Flag != Flag.Set) return;
            myPunchHolderDownPin = (IOPin)(myPunchHolderDownPin | Link.Port);
        }

        private void PunchHolderUpPin(Link Link, Flag Flag)
        {
            if (Flag != Flag.Set) return;
            myPunchHolderUpPin = (IOPin)(myPunchHolderUpPin | Link.Port);
        }

        private void PunchHolderSensorPin(Link Link, Flag Flag)
        {
            if (Flag != Flag.Set) return;
            // A reading equal to NC marks the holder down in step 0, and any other reading marks
            // it up in step 3.
            myPunchHolderSensorPin = Link.Port;
            myPunchHolderSensorNC = Link.NC;
        }

        #endregion

        #region Laser

        /// <summary>
        /// Registers the laser commands and hooks the auto option and the real-time event, which
        /// sets the cut feed analog on every driver update.
        /// </summary>
        private void InitLaser()
        {
            RadTI.AddCommand("L-Power", L_Power, CommandType.Button);
            RadTI.AddCommand("L-PowerFeed", L_PowerFeed, CommandType.SaveOff);
            RadTI.AddCommand("L-PowerFeedPin", L_PowerFeedPin, CommandType.Analog);
            RadTI.AddCommand("L-Cut", L_Cut, CommandType.Button);
            RadTI.AddCommand("L-CutPin", L_CutPin, CommandType.OutPort);
            RadTI.AddCommand("L-CutFeedPin", L_CutFeedPin, CommandType.Analog);
            RadTI.AddCommand("L-CutSensorPin", L_CutSensorPin, CommandType.InPort);
            RadTI.AddCommand("L-Pulse", L_Pulse, CommandType.Button);
            RadTI.AddCommand("L-Gas", L_Gas, CommandType.Button);
            RadTI.AddCommand("L-GasPin", L_GasPin, CommandType.OutPort);
            RadTI.AddCommand("L-GasFeed", L_GasFeed, CommandType.Parameter);
            RadTI.AddCommand("L-GasFeedPin", L_GasFeedPin, CommandType.Analog);
            RadTI.AddCommand("L-Gases", L_Gases, CommandType.Button);
            RadTI.AddCommand("L-GasesPin", L_GasesPin, CommandType.OutPort);

            RadTI.AddCommand("L-Initialize", L_Initialize, CommandType.Initialize);

            AutoOption += new AutoOptionEvent(AutoOptionLaser);
            RadPC.RealTime += new RealTimeEvent(RadPC_LRealTime);
            RadPC.SetAnalogFrequency(2000);
            // L_Reg is assigned only here, after the commands are registered, and L_Initialize
            // reads it.
            L_Reg = MainForm.Machine.CreateSubKey("Laser");
        }

        private void L_Initialize(Link Link, Flag Flag)
        {
            if (Flag != Flag.Initialize) return;
            // Both laser delays default to 0 when the Laser key lacks them.
            myL_CutDelay = Registry.GetInt(L_Reg, "CutDelay", 0);
            myL_AfterCutDelay = Registry.GetInt(L_Reg, "AfterCutDelay", 0);
        }

        /// <summary>
        /// Runs only when Run is false. It clears the cut and pulse flags and sets the cut feed
        /// analog to 0 before it calls myL_DoCut.
        /// </summary>
        private void AutoOptionLaser(bool Run)
        {
            if (Run) return;
            myL_Cut = myL_Pulse = false;
            RadPC.SetAnalog(myL_CutFeedPin, 0);
            myL_DoCut();
        }

        void RadPC_LRealTime(double Velocity, double[] Location, short Extra)
        {
            if (myL_Cut && Velocity > 0)
            {
                // Extra is scaled by short.MaxValue, so 16384 gives about 0.5. In optimized mode
                // with MinCutFeed 0.2 at half the path feed, the factor is 0.8 × 0.5 + 0.2 = 0.6,
                // so the value becomes 0.3.
                double Value = 1.0 / short.MaxValue * Extra;
                // Optimized, the power follows the speed: MinCutFeed of it at rest, all of it at the path's feed.
                if (myL_OptimizeCut) Value *= (1 - myL_MinCutFeed) * Velocity / RadPC.ActivePath.Feed + myL_MinCutFeed;
                // The value is buffered, and the else branch sets it to 0 whenever the laser is
                // not cutting or is standing still.
                RadPC.SetBufferdAnalog(myL_CutFeedPin, Value);
            }
            else RadPC.SetBufferdAnalog(myL_CutFeedPin, 0);
        }

        #endregion
    }
}
