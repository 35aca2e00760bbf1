/*
 * Drives a glass loader through timed, sensor-gated output steps and exposes an analog value, its
 * output channel and a rotation reading as interface commands. It also registers the router
 * commands and hooks the router's alarm, emergency and program-start handlers. Each handler
 * receives a Link and a Flag and answers only the flags it handles. SG_Loader's Set and Down
 * requests pick a direction, store it in Link.Command.TempBool, reset the step counter TempInt and
 * start the shared RadPC timer; later Timer calls advance TempInt until the sequence switches all
 * four loader pins off and clears the timer. The analog handlers share mySG_AnalogPin,
 * mySG_AnalogValue and the min/max limits.
 */
using System;

using Microsoft.Win32;

using JalreRio;
using DalleRa;

using MidaRo;
using REG=GalneVia.Controller;

using IOPin = JalreRio.Driver.IOPin;
using Analog = JalreRio.Driver.Analog;
using Link = DalleRa.Interface.Link;
using Flag = DalleRa.Interface.Flag;
using Updates = DalleRa.Interface.Updates;
using Method = DalleRa.Interface.Method;
using CommandType = DalleRa.Interface.CommandType;
using CommandLife = DalleRa.Interface.CommandLife;

namespace GalneVia
{
    public partial class Controller
    {
        /// <summary>
        /// Command handler for the loader. TempBool holds the direction chosen at start (true for
        /// Arg +1, false for Arg -1), and TempInt is the step reached inside the Timer sequence.
        /// </summary>
        private void SG_Loader(Link Link, Flag Flag)
        {
            ToolPath Path = RadPC.MainPath;

            switch (Flag)
            {
                case Flag.Enabled:
                    {
                        // The loader is offered only when the controller is online or simulating,
                        // not held or in emergency, and neither jogging nor running; any failed
                        // check returns before Enabled is set.
                        if ((RadPC.Status.Control & (Driver.Controls.Online | Driver.Controls.Simulation)) == 0)
                            return;

                        if ((RadPC.Status.Control & (Driver.Controls.Hold | Driver.Controls.Emergency)) != 0)
                            return;

                        if ((RadPC.Status.Jog | RadPC.Status.Run) != 0)
                            return;

                        Link.Enabled = true;
                    }
                    break;

 
                case Flag.Get:
                    {
                        // Reports 1 only while the shared timer is running and belongs to this
                        // exact link.
                        Link.Value = (RadPC.TimerAlive && RadPC.TimerObject == Link) ? 1 : 0;
                    }
                    break;

                case Flag.Set:
                    {
                        // Every Set restarts the timer sequence at step 0, so a new start never
                        // resumes a half-finished one.
                        Link.Command.TempInt = 0;

                        if (Link.Value == 1)
                        {
                            // An Arg other than +1 or -1 changes no pins and starts no timer,
                            // though the indicators are still refreshed below.
                            switch (Link.Arg)
                            {
                                case +1:
                                    {
                                        // The up direction begins with Up1 alone, with the other
                                        // three pins in the first argument.
                                        RadPC.SetOutPort((mySG_LoaderUp2Pin | mySG_LoaderDown1Pin | mySG_LoaderDown2Pin), mySG_LoaderUp1Pin);
                                        Link.Command.TempBool = true;

                                        RadPC.SetTimer(Link);
                                    }
                                    break;

                                case -1:
                                    {
                                        // Arg -1 starts the down sequence (TempBool false) but
                                        // begins by selecting Up2, with all four pins in the first
                                        // argument.
                                        RadPC.SetOutPort((mySG_LoaderUp1Pin | mySG_LoaderUp2Pin | mySG_LoaderDown1Pin | mySG_LoaderDown2Pin), mySG_LoaderUp2Pin);
                                        Link.Command.TempBool = false;

                                        RadPC.SetTimer(Link);
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            // A value other than 1 stops the loader by passing all four pins with
                            // zero.
                            RadPC.SetOutPort((mySG_LoaderUp1Pin | mySG_LoaderUp2Pin | mySG_LoaderDown1Pin | mySG_LoaderDown2Pin), (IOPin)0);

                            // The timer is cleared only if it belongs to a link sharing this
                            // command, so a timer started by another command keeps running.
                            if (RadPC.TimerAlive && RadPC.TimerObject is Link T && T.Command == Link.Command)
                                RadPC.ClearTimer();
                        }

                        RadTI.Update(Updates.Indicators | Updates.Enabled);
                    }
                    break;

                case Flag.Down:
                    {
                        Link.Command.TempInt = 0;

                        // Down mirrors Set, with Arg 0 acting as stop in place of a Set value
                        // other than 1.
                        switch (Link.Arg)
                        {
                            case 0:
                                {
                                    RadPC.SetOutPort((mySG_LoaderUp1Pin | mySG_LoaderUp2Pin | mySG_LoaderDown1Pin | mySG_LoaderDown2Pin), (IOPin)0);

                                    if (RadPC.TimerAlive && RadPC.TimerObject is Link T && T.Command == Link.Command)
                                        RadPC.ClearTimer();
                                }
                                break;

                            case +1:
                                {
                                    RadPC.SetOutPort((mySG_LoaderUp2Pin | mySG_LoaderDown1Pin | mySG_LoaderDown2Pin), mySG_LoaderUp1Pin);
                                    Link.Command.TempBool = true;

                                    RadPC.SetTimer(Link);
                                }
                                break;

                            case -1:
                                {
                                    RadPC.SetOutPort((mySG_LoaderUp1Pin | mySG_LoaderUp2Pin | mySG_LoaderDown1Pin | mySG_LoaderDown2Pin), mySG_LoaderUp2Pin);
                                    Link.Command.TempBool = false;

                                    RadPC.SetTimer(Link);
                                }
                                break;
                        }

                        RadTI.Update(Updates.Indicators | Updates.Enabled);
                    }
                    break;

                // Each timer tick runs one step of the chosen direction; a step whose wait
                // condition is not yet met breaks out unchanged and is retried on the next tick.
                case Flag.Timer:
                    if (Link.Command.TempBool)
                    {
                        switch (Link.Command.TempInt)
                        {
                            case 0:
                                {
                                    // Strict comparison: with a delay of 500, a Time of 500 still
                                    // waits and 501 moves on to step 1.
                                    if (Link.Time <= mySG_LoaderUpDelay1)
                                        break;

                                    // After the first delay both up pins are selected and both
                                    // down pins are in the first argument.
                                    RadPC.SetOutPort((mySG_LoaderDown1Pin | mySG_LoaderDown2Pin), (mySG_LoaderUp1Pin | mySG_LoaderUp2Pin));
                                    Link.Command.TempInt = 1;
                                }
                                break;

                            case 1:
                                {
                                    // Waits while the up sensor reads its NC level; any other
                                    // reading means the loader has reached the top.
                                    if (RadPC.GetInPort(mySG_LoaderUpSensorPin) == mySG_LoaderUpSensorNC)
                                        break;

                                    RadPC.SetOutPort((mySG_LoaderUp1Pin | mySG_LoaderUp2Pin | mySG_LoaderDown1Pin | mySG_LoaderDown2Pin), mySG_LoaderDown2Pin); 
                                    Link.Command.TempInt = 2;

                                    // Step 2 then waits on Link.Time again, so mySG_LoaderUpDelay2
                                    // is compared after this TimerJump(0) call.
                                    RadPC.TimerJump(0);
                                }
                                break;

                            case 2:
                                {
                                    if (Link.Time <= mySG_LoaderUpDelay2)
                                        break;

                                    // End of the up sequence: all pins go to zero, the timer is
                                    // released and the indicators are refreshed so Get reports 0.
                                    RadPC.SetOutPort((mySG_LoaderUp1Pin | mySG_LoaderUp2Pin | mySG_LoaderDown1Pin | mySG_LoaderDown2Pin), (IOPin)0);
                                    RadPC.ClearTimer();

                                    RadTI.Update(Updates.Indicators | Updates.Enabled);
                                }
                                break;
                        }
                    }
                    else
                    {
                        switch (Link.Command.TempInt)
                        {
                            case 0:
                                {
                                    // Down sequence: the first wait is only a time delay, then
                                    // Down1 alone is selected.
                                    if (Link.Time <= mySG_LoaderDownDelay)
                                        break;

                                    RadPC.SetOutPort((mySG_LoaderDown2Pin | mySG_LoaderUp1Pin | mySG_LoaderUp2Pin), mySG_LoaderDown1Pin); 
                                    Link.Command.TempInt = 1;
                                }
                                break;

                            case 1:
                                {
                                    // Down1 keeps running until the first down sensor leaves its
                                    // NC level; then both down pins are selected.
                                    if (RadPC.GetInPort(mySG_LoaderDownSensor1Pin) == mySG_LoaderDownSensor1NC)
                                        break;

                                    RadPC.SetOutPort((mySG_LoaderUp1Pin | mySG_LoaderUp2Pin), (mySG_LoaderDown1Pin | mySG_LoaderDown2Pin));
                                    Link.Command.TempInt = 2;
                                }
                                break;

                            case 2:
                                {
                                    // The sequence ends only once the second down sensor also
                                    // leaves its NC level; the down direction has no time-out.
                                    if (RadPC.GetInPort(mySG_LoaderDownSensor2Pin) == mySG_LoaderDownSensor2NC)
                                        break;

                                    RadPC.SetOutPort((mySG_LoaderUp1Pin | mySG_LoaderUp2Pin | mySG_LoaderDown1Pin | mySG_LoaderDown2Pin), (IOPin)0);
                                    RadPC.ClearTimer();

                                    RadTI.Update(Updates.Indicators | Updates.Enabled);
                                }
                                break;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Picks the analog channel from the port chosen in the interface: port 1 maps to channel
        /// 1, port 2 to channel 2, and any other port leaves the current channel unchanged.
        /// </summary>
        void SG_AnalogPin(Link Link, Flag Flag)
        {
            if (Flag == Flag.Set)
            {
                if (Link.Port == (IOPin)1)
                {
                    mySG_AnalogPin = (Analog)1;
                }
                else if (Link.Port == (IOPin)2)
                {
                    mySG_AnalogPin = (Analog)2;
                }
            }
        }

        /// <summary>
        /// Edits mySG_AnalogValue, always keeping it within
        /// mySG_AnalogMinValue..mySG_AnalogMaxValue.
        /// </summary>
        void SG_AnalogValue(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Enabled:
                    {
                        Link.Enabled = true;
                    }
                    break;

                case Flag.Get:
                    {
                        // The range and a step of 1 are copied into the link only while it is not
                        // yet initialised.
                        if (Link.Init == false)
                        {
                            Link.Min = mySG_AnalogMinValue;
                            Link.Max = mySG_AnalogMaxValue;
                            Link.Step = 1;
                        }

                        // The stored value is clamped again on read: with limits 10 and 80, a
                        // stored 95 reads back as 80.
                        Link.Value = Math.Min(Math.Max(mySG_AnalogValue, mySG_AnalogMinValue), mySG_AnalogMaxValue);
                    }
                    break;

                case Flag.Set:
                    {
                        // The entered value is clamped, stored, and written back so the interface
                        // shows the clamped figure.
                        mySG_AnalogValue = Math.Min(Math.Max((float)Link.Value, mySG_AnalogMinValue), mySG_AnalogMaxValue);
                        Link.Value = mySG_AnalogValue;

                        // The new value is sent to the analog output only while the mySG_ZAxis1Pin
                        // output is currently on; otherwise it is just stored.
                        if (((uint)RadPC.OutPort & (uint)mySG_ZAxis1Pin) != 0)
                        {
                            SG_SetAnalog(mySG_AnalogValue);
                        }

                        RadTI.Update(Updates.Data);
                    }
                    break;
            }
        }

        /// <summary>
        /// Read-only command: it enables itself and reports mySG_Rotation, and has no Set branch.
        /// </summary>
        void SG_AlignmentRotation(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Enabled:
                    {
                        Link.Enabled = true;
                    }
                    break;

                case Flag.Get:
                    {
                        Link.Value = mySG_Rotation;
                    }
                    break;
            }
        }

        void SG_SetAnalog(float Value)
        {
            // Zero is passed through as 0 so it is not raised to the minimum; other values are
            // clamped and scaled by 0.01, so 50 becomes 0.5, and with a minimum of 10 an input of
            // 5 becomes 0.1.
            RadPC.SetAnalog(mySG_AnalogPin, (Value == 0) ? 0 : ((Math.Min(Math.Max(Value, mySG_AnalogMinValue), mySG_AnalogMaxValue)) * 0.01));
        }

        private void InitRouter()
        {
            // Opens or creates the "Router" registry subkey under the machine key and keeps it in
            // R_Reg.
            R_Reg = MainForm.Machine.CreateSubKey("Router");

            RadTI.AddCommand("SpindleAutoOn", new Method(SpindleAutoOn), CommandType.Parameter);
            RadTI.AddCommand("SpindleAutoOff", new Method(SpindleAutoOff), CommandType.Parameter);

            // Only the Spindle command's returned handle is kept, wrapped in mySpindle.
            mySpindle = new Link(RadTI.AddCommand("Spindle", new Method(Spindle), CommandType.Button, CommandLife.Permanent));
            RadTI.AddCommand("SpindleCWPin", new Method(SpindleCWPin), CommandType.OutPort);
            RadTI.AddCommand("SpindleCCWPin", new Method(SpindleCCWPin), CommandType.OutPort);
            RadTI.AddCommand("SpindleSpeedPin", new Method(SpindleSpeedPin), CommandType.Analog);
            RadTI.AddCommand("SpindleSpeed", new Method(SpindleSpeed), CommandType.Button | CommandType.Parameter);
            RadTI.AddCommand("AnalogSpindleSpeed", new Method(AnalogSpindleSpeed), CommandType.AnalogMode);
            RadTI.AddCommand("SpindleCoverPin", new Method(SpindleCoverPin), CommandType.OutPort);
            RadTI.AddCommand("SpindleCoverSensorPin", new Method(SpindleCoverSensorPin), CommandType.InPort);
            RadTI.AddCommand("SpindleCover", new Method(SpindleCover));
            RadTI.AddCommand("SpindleCoolerPin", new Method(SpindleCoolerPin), CommandType.OutPort);
            RadTI.AddCommand("SpindleCooler", new Method(SpindleCooler));

            RadTI.AddCommand("Floor", new Method(Floor), CommandType.Button | CommandType.NewParameter);
            RadTI.AddCommand("SafeZ", new Method(SafeZ), CommandType.Parameter);

            RadTI.AddCommand("R-CornerJackSensorPin", new Method(R_CornerJackSensorPin), CommandType.InPort);
            RadTI.AddCommand("R-CornerJackPin", new Method(R_CornerJackPin), CommandType.OutPort);
            RadTI.AddCommand("R-CornerJack", new Method(R_CornerJack), CommandType.Button, CommandLife.Permanent);

            RadTI.AddCommand("R-LubricationPumpPin", new Method(R_LubricationPumpPin), CommandType.OutPort);

            // Each optional group is registered only when Types contains its name: "rtcp",
            // "melvebex" (which also opens a "ToolChanger" subkey) or "lanlalin".
            if (Types.Contains("rtcp"))
            {
                RadTI.AddCommand("RTCP-ToolLength", new Method(RTCP_ToolLength), CommandType.Parameter);
                RadTI.AddCommand("RTCP-Enabled", new Method(RTCP_Enabled), CommandType.Parameter);
            }

            if (Types.Contains("melvebex"))
            {
                R_MelvebexReg = MainForm.Machine.CreateSubKey("ToolChanger");

                RadTI.AddCommand("D-ChangeTool", new Method(D_ChangeTool), CommandType.Button);
                RadTI.AddCommand("D-Permission", new Method(D_Permission), CommandType.Parameter);
                RadTI.AddCommand("D-SensorPin", new Method(D_SensorPin), CommandType.InPort);
            }

            if (Types.Contains("lanlalin"))
            {
                RadTI.AddCommand("D-ZUp", new Method(D_ZUp), CommandType.Parameter);
                RadTI.AddCommand("D-ZDown", new Method(D_ZDown), CommandType.Parameter);
                RadTI.AddCommand("D-RPM", new Method(D_RPM), CommandType.Parameter);
                RadTI.AddCommand("D-Reamer", new Method(D_Reamer));
                RadTI.AddCommand("D-ReamerPin", new Method(D_ReamerPin), CommandType.OutPort);
            }

            RadTI.AddCommand("R-Initialize", new Method(R_Initialize), CommandType.Initialize);

            // Subscribes the router's handlers to the auto-option, interpreter Begin, emergency
            // and alarm events.
            AutoOption += new AutoOptionEvent(AutoOptionRouter);
            RadGC.Begin += new DalleRa.Interpreter.BeginEvent(Router_Begin);

            EmergencyOption += new EmergencyEvent(Router_EmergencyOption);

            AlarmEventOption += new AlarmEvent(R_AlarmEventOption);
        }

        /// <summary>
        /// On an alarm the spindle CW/CCW pins, myT_JackPin and the corner-jack pin are all set to
        /// zero.
        /// </summary>
        private void R_AlarmEventOption()
        {
            RadPC.SetOutPort(mySpindleCWPin | mySpindleCCWPin | myT_JackPin, (IOPin)0);
            RadPC.SetOutPort(myR_CornerJackPin, (IOPin)0);
        }

        /// <summary>
        /// With a corner-jack sensor pin configured (non-zero), the result is true when the sensor
        /// is not at its NC level; without one it falls back to the output and is true only while
        /// the corner-jack output is off.
        /// </summary>
        private bool Router_RunExtraCondition()
        {
            if ((uint)myR_CornerJackSensorPin != 0)
            {
                return RadPC.GetInPort(myR_CornerJackSensorPin) != myR_CornerJackSensorNC;
            }

            return (RadPC.OutPort & myR_CornerJackPin) == 0;
        }

        private void Router_EmergencyOption(bool On)
        {
            // Outputs are dropped only when the emergency turns on; turning it off leaves them
            // unchanged.
            if (On == true)
            {
                RadPC.SetOutPort(mySpindleCWPin | mySpindleCCWPin | myT_JackPin, (IOPin)0);
                RadPC.SetOutPort(myR_CornerJackPin, (IOPin)0);
            }
        }

        private void Router_Begin()
        {
            // ZLimit is first reset to the lowest double value, so a NaN floor or a missing Z axis
            // leaves it at that value.
            RadGC.ZLimit = double.MinValue;

            if (double.IsNaN(this.myFloor) == false)
            {
                int Index = Interface.GetPAxisIndex("Z");

                if (Index >= 0)
                {
                    // The floor is converted using the Z reference of the main path: a floor of 5
                    // with a reference of 2 gives a ZLimit of 3.
                    RadGC.ZLimit = myFloor - RadPC.MainPath.Reference[Index];
                }
            }
        }
    }
}
