/*
 * Handles command callbacks for a cutting and injecting machine. Each handler takes a Link and a
 * Flag and switches on the flag to set Link.Enabled, read or write Link.Value, save to or load
 * from the C_Reg or I_Reg registry keys, or drive outputs through RadPC. The staged cut sequence
 * in C_SPCut loads its on and off orders at Initialize. Set, Down or Up then resets C_SIndex,
 * switches the first stage through C_DoSP and starts a timer, and each Timer tick moves to the
 * next stage once a delay has passed or a sensor has changed, until C_SCount stages are done.
 * Z-free pins are kept in three-slot arrays indexed by the sign of Link.Arg plus one, and
 * InitInjector registers the injector commands whose I_Initialize handler loads timings, M-codes
 * and input bindings.
 */
using System;

namespace GalneVia
{
    public partial class Controller
    {
        /// <summary>
        /// Reads and writes the per-stage on and off delays. A negative Link.Arg selects an off
        /// time at index -Arg-1, and any other Arg selects the on time at Link.Index. An index out
        /// of range returns at once, leaving Link.Value and Changed as they were.
        /// </summary>
        void C_SPTime(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
        {
            int i;
            switch (Flag)
            {
                case DalleRa.Interface.Flag.Enabled:
                    // Only indexes below C_SCount, the stage count set by C_SPCut's Initialize,
                    // are enabled.
                    Link.Enabled = Link.Index < C_SCount;
                    break;
                case DalleRa.Interface.Flag.Get:
                    if (Link.Arg < 0)
                    {
                        // Arg -1 maps to index 0, and Arg -3 maps to index 2.
                        i = -Link.Arg - 1;
                        if(i < 0 || i >= myC_SPCutOnQueue.Length)
                            return;
                        Link.Value = myC_SPCutOffTime[i];
                    }
                    else
                    {
                        if(Link.Index < 0 || Link.Index >= myC_SPCutOnQueue.Length)
                            return;
                        Link.Value = myC_SPCutOnTime[Link.Index];
                    }
                    break;
                case DalleRa.Interface.Flag.Set:
                    if (Link.Arg < 0)
                    {
                        i = -Link.Arg - 1;
                        if(i < 0 || i >= myC_SPCutOnQueue.Length)
                            return;
                        // The cast drops the fraction toward zero, so 250.7 is stored as 250.
                        myC_SPCutOffTime[i] = (int)Link.Value;
                    }
                    else
                    {
                        if (Link.Index < 0 || Link.Index >= myC_SPCutOnQueue.Length)
                            return;
                        myC_SPCutOnTime[Link.Index] = (int)Link.Value;
                    }
                    // Reached only after a value has been stored, because the out-of-range paths
                    // return before this line.
                    Link.Command.Changed = true;
                    break;
                case DalleRa.Interface.Flag.Save:
                    // The keys are 1-based: index 0 is saved as SOnTime1. C_SPCut's Initialize
                    // reads these same names back.
                    for (i = 0; i < C_SCount; ++i)
                        C_Reg.SetValue("SOnTime" + (i + 1), myC_SPCutOnTime[i].ToString());
                    for(i = 0; i < C_SCount; ++i)
                        C_Reg.SetValue("SOffTime" + (i + 1), myC_SPCutOffTime[i].ToString());
                    break;
            }
        }

        /// <summary>
        /// Drives the staged cut sequence. Link.Arg holds the direction (non-zero for on, 0 for
        /// off), and the Timer case reads it on every tick to choose the on queue or the off queue.
        /// </summary>
        void C_SPCut(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
        {
            int t;
            switch (Flag)
            {
                case DalleRa.Interface.Flag.Enabled:
                    // Online or Simulation must be set, and neither Hold nor Emergency may be set.
                    // When either test fails, the case breaks without assigning Link.Enabled.
                    if ((RadPC.Status.Control & (JalreRio.Driver.Controls.Online | JalreRio.Driver.Controls.Simulation)) == 0)
                        break;
                    if ((RadPC.Status.Control & (JalreRio.Driver.Controls.Hold | JalreRio.Driver.Controls.Emergency)) != 0)
                        break;
                    Link.Enabled = true;
                    break;
                case DalleRa.Interface.Flag.Get:
                    // Reports 1 only when every pin in myC_SPPins is set in OutPort. With a mask
                    // of 0b0110 and OutPort 0b0100 it reports 0.
                    Link.Value = (RadPC.OutPort & myC_SPPins) == myC_SPPins ? 1 : 0;
                    break;
                case DalleRa.Interface.Flag.Set:
                    // A Set from a value clears the interrupt flag, so the end of the sequence
                    // will not call RadPC.Run.
                    C_SInterrupt = false;
                    if (Link.Value != 0)
                    {
                        // The direction is stored before the timer starts, because each Timer tick
                        // reads Arg to pick the queue.
                        Link.Arg = 1;
                        // C_SIndex must be 0 before C_DoSP, because C_DoSP looks up the pin of the
                        // current stage. Zeroing myC_CT sets the base against which the first tick
                        // measures Link.Time.
                        C_SIndex = 0;
                        C_DoSP(true);
                        myC_CT = 0;
                        RadPC.SetTimer(Link);
                    }
                    else
                    {
                        Link.Arg = 0;
                        C_SIndex = 0;
                        C_DoSP(false);
                        myC_CT = 0;
                        RadPC.SetTimer(Link);
                    }
                    RadTI.Update(DalleRa.Interface.Updates.File);
                    break;
                case DalleRa.Interface.Flag.Down:
                    // Down keeps the link's interrupt state, so finishing the sequence can resume
                    // with RadPC.Run.
                    C_SInterrupt = Link.Interrupt;
                    // While the manual cut command's TempBool is set, Down and Up leave the pins
                    // and the timer alone.
                    if (myManualCut.Command.TempBool)
                        break;
                    // Down has no value to read, so it reuses the direction already stored in Arg.
                    if (Link.Arg != 0)
                    {
                        C_SIndex = 0;
                        C_DoSP(true);
                        myC_CT = 0;
                        RadPC.SetTimer(Link);
                    }
                    else
                    {
                        C_SIndex = 0;
                        C_DoSP(false);
                        myC_CT = 0;
                        RadPC.SetTimer(Link);
                    }
                    RadTI.Update(DalleRa.Interface.Updates.File);
                    break;
                case DalleRa.Interface.Flag.Up:
                    if (myManualCut.Command.TempBool)
                        break;
                    // Releasing the control always runs the off sequence and stores 0 in Arg for
                    // the following ticks.
                    Link.Arg = 0;
                    C_SIndex = 0;
                    C_DoSP(false);
                    myC_CT = 0;
                    RadPC.SetTimer(Link);
                    RadTI.Update(DalleRa.Interface.Updates.File);
                    break;
                case DalleRa.Interface.Flag.Timer:
                    // While the manual cut is active and the interrupt flag is set, every tick
                    // calls RadPC.Run before the stage logic runs.
                    if (myManualCut.Command.TempBool && C_SInterrupt)
                        RadPC.Run();
                    int tcn, i;
                    JalreRio.Driver.IOPin sp;
                    if (Link.Arg != 0)
                    {
                        // tcn is the cut number of the current stage. The pin, sensor and delay
                        // arrays are indexed by tcn, not by the stage position.
                        tcn = myC_SPCutOnQueue[C_SIndex];
                        if (C_SIndex < C_SCount)
                        {
                            sp = myC_SPCutSensorPin[tcn];
                            // A stage with no sensor pin waits on time. Example: myC_CT 1000,
                            // Link.Time 1300 and an on time of 500 give i = 300, so the
                            // sub-progress shows 0.6, the tick ends and the stage stays current.
                            if (sp == 0)
                            {
                                i = (int)(Link.Time - myC_CT);
                                if (i < myC_SPCutOnTime[tcn])
                                {
                                    RadTI.ProgressBar.SetSubProgress((float)i / myC_SPCutOnTime[tcn]);
                                    break;
                                }
                                // The reference time restarts when a stage completes, so the next
                                // stage's delay counts from this tick.
                                myC_CT = Link.Time;
                            }
                            else if ((RadPC.InPort & sp) == 0 == myC_SPCutSensorPinNC[tcn])
                            {
                                // With the NC flag false, the stage waits while the sensor input
                                // reads high and advances once it reads low. With NC true it waits
                                // while the input reads low and advances once it reads high.
                                break;
                            }
                            // The stage is complete, so C_SIndex moves to the next position in the
                            // queue.
                            ++C_SIndex;
                        }
                        // After the last stage the timer is cleared, a pending interrupt resumes
                        // the run, and the sub-progress bar is reset to 0.
                        if (C_SIndex >= C_SCount)
                        {
                            RadPC.ClearTimer();
                            if (C_SInterrupt)
                                RadPC.Run();
                            RadTI.ProgressBar.SetSubProgress(0);
                            RadTI.Update(DalleRa.Interface.Updates.File);
                            break;
                        }
                        // This must come after the increment, because C_DoSP switches the pin of
                        // the stage that C_SIndex now points at.
                        C_DoSP(true);
                        RadTI.Update(DalleRa.Interface.Updates.File);
                    }
                    else
                    {
                        // The off direction mirrors the on branch, using the off queue and the off
                        // times.
                        tcn = myC_SPCutOffQueue[C_SIndex];
                        if (C_SIndex < C_SCount)
                        {
                            sp = myC_SPCutSensorPin[tcn];
                            if (sp == 0)
                            {
                                i = (int)(Link.Time - myC_CT);
                                if (i < myC_SPCutOffTime[tcn])
                                {
                                    RadTI.ProgressBar.SetSubProgress((float)i / myC_SPCutOffTime[tcn]);
                                    break;
                                }
                                myC_CT = Link.Time;
                            }
                            else if ((RadPC.InPort & sp) == 0 == myC_SPCutSensorPinNC[tcn])
                            {
                                break;
                            }
                            ++C_SIndex;
                        }
                        if (C_SIndex >= C_SCount)
                        {
                            RadPC.ClearTimer();
                            if (C_SInterrupt)
                                RadPC.Run();
                            RadTI.ProgressBar.SetSubProgress(0);
                            RadTI.Update(DalleRa.Interface.Updates.File);
                            break;
                        }
                        // Switches the next off-stage pin, which C_SIndex already points at.
                        C_DoSP(false);
                        RadTI.Update(DalleRa.Interface.Updates.File);
                    }
                    break;
                case DalleRa.Interface.Flag.Initialize:
                    // Each comma-separated entry is a 1-based cut number, and a minus sign marks
                    // that position in myC_SPLife. Example: "2,-1" gives an on queue of [1,0],
                    // life flags [false,true] and a C_SCount of 2.
                    string[] s = DalleRa.Registry.GetStr(C_Reg, "CutOnSequence", "1").Split(',');
                    if (s.Length == 0)
                        s = new string[] { "1" };
                    C_SCount = s.Length;
                    for (i = 0; i < C_SCount; ++i)
                    {
                        int.TryParse(s[i], out t);
                        myC_SPLife[i] = t < 0;
                        myC_SPCutOnQueue[i] = Math.Abs(t) - 1;
                    }

                    // The off list is parsed the same way. Because it overwrites C_SCount and
                    // myC_SPLife, its length sets the stage count for both directions.
                    s = DalleRa.Registry.GetStr(C_Reg, "CutOffSequence", "1").Split(',');
                    if (s.Length == 0)
                        s = new string[] { "1" };
                    C_SCount = s.Length;
                    for (i = 0; i < C_SCount; ++i)
                    {
                        int.TryParse(s[i], out t);
                        myC_SPLife[i] = t < 0;
                        myC_SPCutOffQueue[i] = Math.Abs(t) - 1;
                    }

                    // myC_SPPins collects the cut pins of positions 0 to C_SCount-1. Get compares
                    // OutPort against this mask.
                    for (i = 0; i < C_SCount; ++i)
                        if (myC_SPLife[i])
                        {
                            myC_SPPins |= myC_SPCutPin[i];
                        }
                        else
                        {
                            myC_SPPins |= myC_SPCutPin[i];
                        }

                    // Times are read under the same 1-based keys that C_SPTime saves, with a
                    // default of 0. A stage with a time of 0 and no sensor completes on its first
                    // tick.
                    for (i = 0; i < C_SCount; ++i)
                        myC_SPCutOnTime[i] = DalleRa.Registry.GetInt(C_Reg, "SOnTime" + (i + 1), 0);
                    for (i = 0; i < C_SCount; ++i)
                        myC_SPCutOffTime[i] = DalleRa.Registry.GetInt(C_Reg, "SOffTime" + (i + 1), 0);
                    break;
                default:
                    return;
            }
        }
        /// <summary>
        /// Switches the pin of stage C_SIndex. For ON it passes the on-queue pin as SetOutPort's
        /// second argument, and for OFF it passes the off-queue pin as the first argument, so
        /// C_SIndex must already hold the stage to switch.
        /// </summary>
        void C_DoSP(bool ON)
        {
            if (ON)
            {
                RadPC.SetOutPort(0, myC_SPCutPin[myC_SPCutOnQueue[C_SIndex]]);
            }
            else
            {
                RadPC.SetOutPort(myC_SPCutPin[myC_SPCutOffQueue[C_SIndex]], 0);
            }
        }
        /// <summary>
        /// Slot 0 collects pins for a negative Arg, slot 1 for zero and slot 2 for a positive Arg.
        /// OR-ing lets several Set calls add more than one pin to a slot.
        /// </summary>
        void C_ZFreePin(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
        {
            if (Flag == DalleRa.Interface.Flag.Set)
            {
                myC_ZFreePin[Math.Sign(Link.Arg) + 1] |= Link.Port;
            }
        }
        /// <summary>
        /// Unlike the pin slots, each sensor slot holds a single pin and its NC flag, and a later
        /// Set replaces it.
        /// </summary>
        void C_ZFreeSensorPin(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
        {
            if (Flag == DalleRa.Interface.Flag.Set)
            {
                myC_ZFreeSensorPin[Math.Sign(Link.Arg) + 1] = Link.Port;
                myC_ZFreeSensorNC[Math.Sign(Link.Arg) + 1] = Link.NC;
            }
        }
        /// <summary>
        /// Moves Z through the pins of one direction slot. Each output call passes the masks of
        /// both direction slots 0 and 2, together with either the chosen slot's pins or 0.
        /// </summary>
        void C_ZFree(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
        {
            int i;
            switch (Flag)
            {
                case DalleRa.Interface.Flag.Enabled:
                    if ((RadPC.Status.Control & (JalreRio.Driver.Controls.Online | JalreRio.Driver.Controls.Simulation)) == 0)
                        return;
                    if ((RadPC.Status.Control & (JalreRio.Driver.Controls.Hold | JalreRio.Driver.Controls.Emergency)) != 0)
                        return;
                    // A positive Arg gives slot 2, a negative Arg slot 0 and an Arg of 0 slot 1.
                    i = Math.Sign(Link.Arg) + 1;
                    if (myC_ZFreePin[i] == 0)
                        return;
                    // With a sensor configured, the control is enabled only while GetInPort
                    // returns the slot's NC flag. A slot with no pins stays disabled.
                    if (myC_ZFreeSensorPin[i] != 0 && (RadPC.GetInPort(myC_ZFreeSensorPin[i]) != myC_ZFreeSensorNC[i]))
                        return;
                    Link.Enabled = true;
                    break;
                case DalleRa.Interface.Flag.Get:
                    // Reports 1 when any pin of the slot is set in OutPort, not only when all of
                    // them are.
                    Link.Value = (RadPC.OutPort & myC_ZFreePin[Math.Sign(Link.Arg) + 1]) != 0 ? 1 : 0;
                    break;
                case DalleRa.Interface.Flag.Set:
                    if (Link.Value != 0)
                    {
                        i = Math.Sign(Link.Arg) + 1;
                        // The output is switched only when there is no sensor or the sensor
                        // matches its NC flag. Otherwise a non-zero value leaves the outputs as
                        // they are.
                        if (myC_ZFreeSensorPin[i] == 0 || RadPC.GetInPort(myC_ZFreeSensorPin[i]) == myC_ZFreeSensorNC[i])
                            RadPC.SetOutPort(myC_ZFreePin[0] | myC_ZFreePin[2], myC_ZFreePin[i]);
                    }
                    else
                    {
                        RadPC.SetOutPort(myC_ZFreePin[0] | myC_ZFreePin[2], 0);
                    }
                    break;
                case DalleRa.Interface.Flag.Down:
                    i = Math.Sign(Link.Arg) + 1;
                    if (myC_ZFreeSensorPin[i] == 0 || RadPC.GetInPort(myC_ZFreeSensorPin[i]) == myC_ZFreeSensorNC[i])
                        RadPC.SetOutPort(myC_ZFreePin[0] | myC_ZFreePin[2], myC_ZFreePin[i]);
                    // Down refreshes the Outports display, while Up switches the pins without a
                    // refresh.
                    RadTI.Update(DalleRa.Interface.Updates.Outports);
                    break;
                case DalleRa.Interface.Flag.Up:
                    RadPC.SetOutPort(myC_ZFreePin[0] | myC_ZFreePin[2], 0);
                    break;
            }
        }

        /// <summary>
        /// Aligns the XY transform to a sheet edge given by the first two saved points: the first
        /// point becomes the reference, and the line to the second point sets the rotation.
        /// </summary>
        void C_SheetAlign(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
        {
            switch (Flag)
            {
                case DalleRa.Interface.Flag.Enabled:
                    // Alignment requires an idle, homed machine with no jog or run in progress, a
                    // non-zero main path status and at least two saved points.
                    if ((RadPC.Status.Control & (JalreRio.Driver.Controls.Hold | JalreRio.Driver.Controls.Emergency | JalreRio.Driver.Controls.AxesAlarm | JalreRio.Driver.Controls.Homing)) != 0)
                        break;
                    if ((RadPC.Status.Jog | RadPC.Status.Run) != 0)
                        break;
                    if ((RadPC.Status.Control & JalreRio.Driver.Controls.Running) != 0)
                        break;
                    if (RadPC.MainPath.Status == 0)
                        break;
                    if (mySavePoint.Count < 2)
                        break;
                    Link.Enabled = true;
                    break;
                case DalleRa.Interface.Flag.Down:
                    double[] sp = mySavePoint[0], ep = mySavePoint[1];
                    // This compares array references, so it stops only when both entries are the
                    // same array object, not when the coordinates are equal.
                    if (sp == ep)
                        break;
                    // Each main-path axis takes its reference from the first point, read at that
                    // axis's Index within the saved array.
                    for (int i = 0; i < RadPC.MainPath.AxisCount; ++i)
                        SetReference(i, sp[RadPC.MainPath.Axes[i].Index]);
                    int xi = DalleRa.Interface.GetAxisIndex("X");
                    int yi = DalleRa.Interface.GetAxisIndex("Y");
                    RadTI.TransformXYCentral = false;
                    RadTI.TransformXYEnable = true;
                    // The rotation comes from the vector from the first point to the second.
                    // Example: (0,0) to (100,100) gives Atan2 = π/4, which is then multiplied by
                    // R2D.
                    RadTI.TransformXYAngle = Convert.ToSingle(Math.Atan2(ep[yi] - sp[yi], ep[xi] - sp[xi]) * R2D);
                    RadTI.TransformXYScale = new System.Drawing.PointF(1, 1);
                    // The loaded file, if there is one, is opened again after the transform
                    // settings change and before the reference and display are refreshed.
                    if (RadTI.FileName.Length > 0) OpenFile(RadTI.FileName, true, false);
                    RefreshReference();
                    RadTI.Update(DalleRa.Interface.Updates.File | DalleRa.Interface.Updates.ToolPath);
                    break;
            }
        }

        /// <summary>
        /// Jogs the axes listed in Link.Axis. Down starts the motion according to the jog mode, and
        /// Up stops it except in Step mode.
        /// </summary>
        void C_Jog(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
        {
            if (Link == null)
                return;
            switch (Flag)
            {
                case DalleRa.Interface.Flag.Enabled:
                    if ((RadPC.Status.Control & (JalreRio.Driver.Controls.Online | JalreRio.Driver.Controls.Simulation)) == 0)
                        break;
                    if ((RadPC.Status.Control & (JalreRio.Driver.Controls.Hold | JalreRio.Driver.Controls.Emergency | JalreRio.Driver.Controls.AxesAlarm | JalreRio.Driver.Controls.Homing)) != 0)
                        break;
                    // While a program is running, jogging is allowed only for axes outside the
                    // main path mask.
                    if ((RadPC.Status.Control & JalreRio.Driver.Controls.Running) != 0 && ((Link.Mask & RadPC.MainPath.AxesMask) != 0))
                        break;
                    if ((RadPC.Status.Enabled & Link.Mask) != Link.Mask)
                        break;
                    // When myHomeNecessary is above 1, jogging also waits for HomeDone.
                    if (myHomeNecessary > 1 && (RadPC.Status.Control & JalreRio.Driver.Controls.HomeDone) == 0)
                        break;
                    if (Link.Axis == null)
                        break;
                    // Any listed axis at its limit in the jog direction, or missing from the low
                    // eight bits of JogMask, returns and leaves the control disabled.
                    foreach (DalleRa.Interface.LAxis ax in Link.Axis)
                    {
                        if (((ax.Sign < 0 ? RadPC.Status.LimitN : RadPC.Status.LimitP) & Link.Mask) != 0)
                            return;
                        if (((byte)JogMask & (1 << ax.Index)) == 0)
                            return;
                    }
                    if (Link.Command.TempBool)
                        break;
                    if (Link.Index == RadPC.GetDirectAxis())
                        break;
                    Link.Enabled = true;
                    break;
                case DalleRa.Interface.Flag.Down:
                    // While a pre-cut or cut pin is on, myC_CutVelocity replaces the jog velocity
                    // in every mode.
                    bool cut = (RadPC.OutPort & (myC_PreCutPin | myC_CutPin)) != 0;
                    switch (C_myJogMode)
                    {
                        case JogModes.Continuous:
                            foreach (DalleRa.Interface.LAxis ax in Link.Axis)
                            {
                                // Continuous mode clears the displace reference to NaN and drives
                                // toward ±Extream until Up stops it. The speed is the axis jog
                                // velocity times myJogFeedV.
                                myC_DisplaceReference[ax.Index] = double.NaN;
                                RadPC.Jog(ax.Index, ax.Sign * Extream, cut ? myC_CutVelocity : myJogVelocity[ax.Index] * myJogFeedV);
                            }
                            break;
                        case JogModes.DisplaceReference:
                            foreach (DalleRa.Interface.LAxis ax in Link.Axis)
                            {
                                // The start location is recorded only while the entry is NaN, so
                                // later presses keep measuring from the first start.
                                if (double.IsNaN(myC_DisplaceReference[ax.Index]))
                                    myC_DisplaceReference[ax.Index] = RadPC.Axes[ax.Index].Location;
                                RadPC.Jog(ax.Index, ax.Sign * Extream, cut ? myC_CutVelocity : (myJogVelocity[ax.Index] * myJogFeedV));
                            }
                            break;
                        case JogModes.Step:
                            foreach (DalleRa.Interface.LAxis ax in Link.Axis)
                            {
                                myC_DisplaceReference[ax.Index] = double.NaN;
                                // Step mode moves myJogStep times myJogFeedS in the sign's
                                // direction. Its velocity is not scaled by myJogFeedV.
                                if (ax.Sign > 0)
                                    RadPC.Jog(ax.Index, myJogStep[ax.Index] * myJogFeedS, cut ? myC_CutVelocity : myJogVelocity[ax.Index]);
                                else
                                    RadPC.Jog(ax.Index, -myJogStep[ax.Index] * myJogFeedS, cut ? myC_CutVelocity : myJogVelocity[ax.Index]);
                            }
                            break;
                    }
                    break;
                case DalleRa.Interface.Flag.Up:
                    // Step moves are left to finish on release, and the other modes stop each
                    // axis.
                    if (C_myJogMode == JogModes.Step)
                        break;
                    foreach (DalleRa.Interface.LAxis ax in Link.Axis)
                        RadPC.Stop(ax.Index);
                    break;
                case DalleRa.Interface.Flag.Timer:
                    RadPC.Run();
                    break;
            }
        }
        /// <summary>
        /// Down cycles the modes Continuous, Step, then DisplaceReference when myC_JogDisplace is
        /// set or Continuous when it is not. Any other value returns to Continuous.
        /// </summary>
        void C_JogMode(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
        {
            switch (Flag)
            {
                case DalleRa.Interface.Flag.Enabled:
                    Link.Enabled = true;
                    if (Link == null) return;
                    C_RefreshJogMode(Link);
                    break;
                case DalleRa.Interface.Flag.Down:
                    string s;
                    switch (C_myJogMode)
                    {
                        case JogModes.Continuous:
                            s = "Step";
                            C_myJogMode = JogModes.Step;
                            break;
                        case JogModes.Step:
                            if (myC_JogDisplace)
                            {
                                s = "Displace Reference";
                                C_myJogMode = JogModes.DisplaceReference;
                            }
                            else
                            {
                                s = "Continuous";
                                C_myJogMode = JogModes.Continuous;
                            }
                            break;
                        case JogModes.DisplaceReference:
                            s = "Continuous";
                            C_myJogMode = JogModes.Continuous;
                            break;
                        default:
                            s = "Continuous";
                            C_myJogMode = JogModes.Continuous;
                            break;
                    }
                    C_RefreshJogMode(Link);
                    // The name of the new mode is passed through MSG and shown on the progress
                    // bar.
                    RadTI.ProgressBar.SetText(DalleRa.Interface.MSG(s));
                    RadTI.Update(DalleRa.Interface.Updates.ProgressBar);
                    Link.Command.Changed = true;
                    break;
                case DalleRa.Interface.Flag.Save:
                    // The mode is saved as its integer enum value.
                    C_Reg.SetValue("JogMode", ((int)C_myJogMode).ToString());
                    break;
            }
        }
        /// <summary>
        /// Acts only when the parent's type is exactly Button, because GetType equality rejects
        /// subclasses. The same image goes to both the button and Link.UImage, and a mode not
        /// listed leaves the image unchanged.
        /// </summary>
        void C_RefreshJogMode(DalleRa.Interface.Link Link)
        {
            if (Link.Parent != null && Link.Parent.GetType() == typeof(System.Windows.Forms.Button))
            {
                System.Windows.Forms.Button button = (System.Windows.Forms.Button)Link.Parent;
                switch (C_myJogMode)
                {
                    case JogModes.Continuous:
                        button.Image = Link.UImage = CAMPro.Properties.Resources.R_Continuous;
                        break;
                    case JogModes.Step:
                        button.Image = Link.UImage = CAMPro.Properties.Resources.R_Incremental;
                        break;
                    case JogModes.DisplaceReference:
                        button.Image = Link.UImage = CAMPro.Properties.Resources.R_ContinuousOffset;
                        break;
                }
            }
        }
        /// <summary>
        /// Edits the cutting speed that C_Jog uses while a cut pin is on. Editing is possible only
        /// while nothing runs or jogs.
        /// </summary>
        void C_CutVelocity(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
        {
            switch (Flag)
            {
                case DalleRa.Interface.Flag.Enabled:
                    if ((RadPC.Status.Control & JalreRio.Driver.Controls.Running) != 0)
                        break;
                    if ((RadPC.Status.Run | RadPC.Status.Jog) != 0)
                        break;
                    Link.Enabled = true;
                    break;
                case DalleRa.Interface.Flag.Get:
                    Link.Value = myC_CutVelocity;
                    break;
                case DalleRa.Interface.Flag.Set:
                    // Clamps to the range 0.01 to MaxVelocity and rounds to 2 decimals, then
                    // writes the result back to the link. Example: 0 becomes 0.01, and 123.456
                    // with a maximum of 200 becomes 123.46.
                    Link.Value = Math.Round(Math.Min(Math.Max(0.01, Link.Value), RadPC.MainPath.MaxVelocity), 2);
                    myC_CutVelocity = (float)Link.Value;
                    Link.Command.Changed = true;
                    break;
                case DalleRa.Interface.Flag.Save:
                    DalleRa.Registry.SetDbl(C_Reg, "CutVelocity", myC_CutVelocity);
                    break;
            }
        }
        void C_Diameter(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
        {
            switch (Flag)
            {
                case DalleRa.Interface.Flag.Enabled:
                    // A negative C_RotaryAxis means no rotary axis is configured, so the control
                    // stays disabled.
                    if (C_RotaryAxis < 0)
                        break;
                    if ((RadPC.Status.Control & JalreRio.Driver.Controls.Running) != 0)
                        break;
                    if ((RadPC.Status.Run | RadPC.Status.Jog) != 0)
                        break;
                    Link.Enabled = true;
                    break;
                case DalleRa.Interface.Flag.Get:
                    Link.Value = myC_Diameter;
                    break;
                case DalleRa.Interface.Flag.Set:
                    // Clamps to the range 1 to 5000 with one decimal. An unchanged diameter breaks
                    // before the axis is touched.
                    Link.Value = Math.Round(Math.Min(Math.Max(1, Link.Value), 5000), 1);
                    if (myC_Diameter == Link.Value)
                        break;
                    {
                        JalreRio.Axis axis = RadPC.MainPath.Axes[C_RotaryAxis];
                        // The axis step scales with the diameter, and the travel becomes the
                        // circumference. Example: a diameter of 100 gives MaxCourse ≈ 314.16 and
                        // Step = myC_Step × 0.8727.
                        axis.Step = myC_Step * Link.Value * (Math.PI / 360);
                        axis.MinCourse = 0;
                        axis.MaxCourse = Link.Value * Math.PI;
                        myC_Diameter = Link.Value;
                        // The table limit is refreshed after the axis course changes.
                        RadTI.ToolPathBox.SetTableLimit();
                        Link.Command.Changed = true;
                    }
                    break;
                case DalleRa.Interface.Flag.Save:
                    DalleRa.Registry.SetDbl(C_Reg, "Diameter", myC_Diameter);
                    break;
            }
        }
        void C_TorchAngle(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
        {
            switch (Flag)
            {
                case DalleRa.Interface.Flag.Enabled:
                    if ((RadPC.Status.Control & JalreRio.Driver.Controls.Running) != 0)
                        break;
                    if ((RadPC.Status.Run | RadPC.Status.Jog) != 0)
                        break;
                    Link.Enabled = true;
                    break;
                case DalleRa.Interface.Flag.Get:
                    Link.Value = DXFConverter.C_TorchAngle;
                    break;
                case DalleRa.Interface.Flag.Set:
                    double ang = 2 * DXFConverter.C_TorchBaseAngle;
                    // Clamps to ±2 × C_TorchBaseAngle without rounding. Example: a base of 30 and
                    // an input of 75 give 60.
                    DXFConverter.C_TorchAngle = Math.Min(Math.Max(-ang, Link.Value), ang);
                    Link.Command.Changed = true;
                    break;
                case DalleRa.Interface.Flag.Initialize:
                    DXFConverter.C_TorchAngle = DalleRa.Registry.GetDbl(C_Reg, "TorchAngle", 0);
                    break;
                case DalleRa.Interface.Flag.Save:
                    DalleRa.Registry.SetDbl(C_Reg, "TorchAngle", DXFConverter.C_TorchAngle);
                    break;
            }
        }

        /// <summary>
        /// The Injector subkey is created first, because I_Initialize and the other injector
        /// handlers read and write I_Reg. The manual inject command is wrapped in a Link kept in
        /// myManualInjector, and AutoOptionInjector is added to the AutoOption event.
        /// </summary>
        void InitInjector()
        {
            I_Reg = MainForm.Machine.CreateSubKey("Injector");
            RadTI.AddCommand("I-InjectTime", I_InjectTime, DalleRa.Interface.CommandType.Parameter);
            RadTI.AddCommand("I-PostInjectTime", I_PostInjectTime, DalleRa.Interface.CommandType.Parameter);
            RadTI.AddCommand("I-InjectPin", I_InjectPin, DalleRa.Interface.CommandType.OutPort);
            RadTI.AddCommand("I-Inject", I_Inject, DalleRa.Interface.CommandType.Button, DalleRa.Interface.CommandLife.Permanent);
            RadTI.AddCommand("I-SuctionPin", I_SuctionPin, DalleRa.Interface.CommandType.OutPort);
            RadTI.AddCommand("I-SuctionTime", I_SuctionTime, DalleRa.Interface.CommandType.Parameter);
            RadTI.AddCommand("I-Suction", I_Suction, DalleRa.Interface.CommandType.Button, DalleRa.Interface.CommandLife.Permanent);
            myManualInjector = new DalleRa.Interface.Link(RadTI.AddCommand("I-ManualInject", I_ManualInject, DalleRa.Interface.CommandType.Button));
            RadTI.AddCommand("I-ColorFeed", I_ColorFeed, DalleRa.Interface.CommandType.Parameter);
            RadTI.AddCommand("I-ZFree", I_ZFree, DalleRa.Interface.CommandType.SaveOff);
            RadTI.AddCommand("I-ZFreePin", I_ZFreePin, DalleRa.Interface.CommandType.OutPort | DalleRa.Interface.CommandType.Parameter);
            RadTI.AddCommand("I-Initialize", I_Initialize, DalleRa.Interface.CommandType.Initialize);

            AutoOption += new AutoOptionEvent(AutoOptionInjector);
        }


        /// <summary>
        /// Runs only for the Initialize flag and returns for every other flag.
        /// </summary>
        void I_Initialize(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
        {
            if (Flag != DalleRa.Interface.Flag.Initialize)
                return;

            // The default delays are 1000 for post-inject, 1000 for inject and 2000 for suction.
            myI_PostInjectTime = DalleRa.Registry.GetInt(I_Reg, "PostInjectTime", 1000);
            myI_InjectTime = DalleRa.Registry.GetInt(I_Reg, "InjectTime", 1000);
            myI_SuctionTime = DalleRa.Registry.GetInt(I_Reg, "SuctionTime", 2000);

            DalleRa.Registry.SetDbl(I_Reg, "SuctionTime", myI_SuctionTime);

            // The M-codes are read from the shared DXF registry key, with defaults M4, M3, M8 and
            // M9. The tool path box's PointCode takes the inject-on code.
            DXFConverter.HeadOn = DalleRa.Registry.GetStr(DalleRa.Interface.DXFReg, "InjectOnMCode", "M4");
            DXFConverter.HeadOff = DalleRa.Registry.GetStr(DalleRa.Interface.DXFReg, "InjectOffMCode", "M3");
            DXFConverter.SuctionOn = DalleRa.Registry.GetStr(DalleRa.Interface.DXFReg, "SuctionOnMCode", "M8");
            DXFConverter.SuctionOff = DalleRa.Registry.GetStr(DalleRa.Interface.DXFReg, "SuctionOffMCode", "M9");
            RadTI.ToolPathBox.PointCode = DXFConverter.HeadOn;
            RadTI.ToolPathBox.PointRadius = DalleRa.Registry.GetFloat(I_Reg, "PointRadius", 5);

            // Default key bindings. Each maps a key to a command string made of a registered
            // command name followed by comma-separated arguments.
            SetKey(false, false, true, System.Windows.Forms.Keys.Left, "Jog,-X");
            SetKey(false, false, true, System.Windows.Forms.Keys.Right, "Jog,X");
            SetKey(false, false, true, System.Windows.Forms.Keys.Up, "Jog,Y");
            SetKey(false, false, true, System.Windows.Forms.Keys.Down, "Jog,-Y");
            SetKey(false, false, true, System.Windows.Forms.Keys.Prior, "I-ZFree,1");
            SetKey(false, false, true, System.Windows.Forms.Keys.Next, "I-ZFree,-1");
            SetKey(false, false, true, System.Windows.Forms.Keys.Space, "Run,2");
            SetKey(false, false, true, System.Windows.Forms.Keys.End, "Reset");
            SetKey(false, false, true, System.Windows.Forms.Keys.Home, "Home");
            SetKey(false, false, true, System.Windows.Forms.Keys.N, "BlockNumber");
            SetKey(false, false, true, System.Windows.Forms.Keys.Return, "I-Inject,2");
            SetKey(false, false, true, System.Windows.Forms.Keys.Oemplus, "Feed,1");
            SetKey(false, false, true, System.Windows.Forms.Keys.OemMinus, "Feed,-1");
            SetKey(false, false, true, System.Windows.Forms.Keys.Apps, "OpenFile");
            SetKey(false, false, true, System.Windows.Forms.Keys.T, "TransformXY");
            SetKey(false, false, true, System.Windows.Forms.Keys.D0, "Displace,0");
            SetKey(false, false, true, System.Windows.Forms.Keys.D1, "Displace,1");
            SetKey(false, false, true, System.Windows.Forms.Keys.X, "SetReference,X");
            SetKey(false, false, true, System.Windows.Forms.Keys.Y, "SetReference,Y");

            SetRemote(1, "");
            SetRemote(2, "Home");
            SetRemote(3, "JogMode,0");
            SetRemote(4, "Jog,-XY");
            SetRemote(5, "Jog,-X");
            SetRemote(6, "Jog,-X-Y");
            SetRemote(7, "I-Inject,2");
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
            // The presence of a Key47 subkey under the remote registry key selects between two
            // layouts for remote buttons 24 to 47.
            OldRemote = RadTI.Remote.OpenSubKey("Key47") != null;
            if (OldRemote)
            {
                SetRemote(25, "SetReference,X,Y");
                SetRemote(26, "JogFeed,1");
                SetRemote(30, "I-ZFree,1");
                SetRemote(47, "I-ZFree,-1");
                SetRemote(27, "Feed,1");
                SetRemote(28, "Run,1");
            }
            else
            {
                SetRemote(24, "Stop");
                SetRemote(26, "SetReference,X,Y");
                SetRemote(27, "JogFeed,1");
                SetRemote(28, "I-ZFree,1");
                SetRemote(29, "Stop");
                SetRemote(30, "I-ZFree,-1");
                SetRemote(31, "Feed,1");
                SetRemote(32, "Run,1");
            }
            // Default gamepad bindings, in the same command-string form used for keys and remote
            // buttons.
            SetJoystick("BButton", "I-Inject,2");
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
            SetJoystick("RightStickY+", "I-ZFree,1");
            SetJoystick("RightStickY-", "I-ZFree,-1");
        }

        /// <summary>
        /// When Run is false the inject pins are switched off. The Outports display is refreshed in
        /// both cases.
        /// </summary>
        void AutoOptionInjector(bool Run)
        {
            if (!Run)
                RadPC.SetOutPort(myI_InjectPin, 0);
            RadTI.Update(DalleRa.Interface.Updates.Outports);
        }

        void I_InjectPin(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
        {
            if (Flag == DalleRa.Interface.Flag.Set)
            {
                // Each Set ORs another port into the mask, and nothing in this handler removes a
                // pin from it.
                myI_InjectPin |= Link.Port;
            }
        }
    }
}
