/*
 * Handles the operator commands that stop, reset, rerun and park the main tool path and that jog
 * axes. Each handler takes a Link and a Flag and switches on the Flag. Enabled decides from
 * RadPC.Status bits whether the command may be used now. Get, Set and Save read, write and store
 * per-axis values. Down carries out the action, Up ends a press, and Timer does the follow-up
 * work. The per-axis arrays myJogStep, myJogVelocity, myJogLocation and myPark are shared by these
 * handlers, and PreRun and RunAnyway both rely on InLocation, falling back to the displace command
 * when the axes are away from the path location.
 */
using System;
using System.Collections.Generic;
using System.Threading;
namespace GalneVia
{
    public partial class Controller
    {
        #region Stop, reset, park and jog

        /// <summary>
        /// Pauses the path on Down. When the link was an interrupt, later timer ticks resume it
        /// only once the block number has stayed the same between two ticks.
        /// </summary>
        void StopRun(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
        {
            switch (Flag)
            {
                case DalleRa.Interface.Flag.Enabled:
                    // Requires the controller to be online or simulating, with no emergency, hold
                    // or axis alarm and a loaded path. The Status.Jog test against
                    // MainPath.AxesMask keeps the command off while any main-path axis is jogging.
                    // Enabled is only ever set to true here, never cleared.
                    if ((RadPC.Status.Control & (JalreRio.Driver.Controls.Online | JalreRio.Driver.Controls.Simulation)) != 0 && (RadPC.Status.Control & (JalreRio.Driver.Controls.Emergency | JalreRio.Driver.Controls.Hold | JalreRio.Driver.Controls.AxesAlarm)) == 0 && (RadPC.Status.Control & JalreRio.Driver.Controls.PathExist) != 0 && (RadPC.Status.Jog & RadPC.MainPath.AxesMask) == 0)
                    {
                        Link.Enabled = true;
                    }
                    break;
                case DalleRa.Interface.Flag.Down:
                    // The interrupt state is kept in TempBool so the Timer case knows whether to
                    // watch for a resume at all.
                    Link.Command.TempBool = Link.Interrupt;
                    RadPC.Stop();
                    break;
                case DalleRa.Interface.Flag.Timer:
                    // For a non-interrupt press the tick only refreshes the status display.
                    if (Link.Command.TempBool)
                    {
                        int n = RadPC.MainPath.BlockNumber;
                        // TempInt holds the block number seen on the previous tick. Example:
                        // previous 5 and now 5 calls Run; previous 5 and now 7 clears the timer,
                        // and 7 is stored for the next comparison.
                        if (Link.Command.TempInt == n)
                        {
                            RadPC.Run();
                        }
                        else
                        {
                            RadPC.ClearTimer();
                        }
                        // Stored after the comparison, so each tick compares against the block
                        // number of the tick before it.
                        Link.Command.TempInt = n;
                    }
                    RadTI.Update(DalleRa.Interface.Updates.Status);
                    break;
            }
        }
        /// <summary>
        /// Stops the path and, once nothing is running any more, resets the main path and reports
        /// "stop &amp; reset". Enabled needs only online or simulation and no emergency or hold.
        /// Axis alarms and a missing path do not block it.
        /// </summary>
        void StopRunReset(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
        {
            switch (Flag)
            {
                case DalleRa.Interface.Flag.Enabled:
                    if ((RadPC.Status.Control & (JalreRio.Driver.Controls.Online | JalreRio.Driver.Controls.Simulation)) != 0 && (RadPC.Status.Control & (JalreRio.Driver.Controls.Emergency | JalreRio.Driver.Controls.Hold)) == 0)
                    {
                        Link.Enabled = true;
                    }
                    break;
                case DalleRa.Interface.Flag.Down:
                    RadPC.Stop();
                    // Without a loaded path only the stop is done. No reset M codes are sent and
                    // no timer is armed, so the Timer case never runs.
                    if ((RadPC.Status.Control & JalreRio.Driver.Controls.PathExist) != 0)
                    {
                        if (AutoOption != null) AutoOption(false);
                        RadTI.DoInterrupts(RadTI.ResetMCodes);
                        // The timer is armed with myStopRunReset, and the Timer case below then
                        // waits for motion to end.
                        RadPC.SetTimer(myStopRunReset);
                    }
                    break;
                case DalleRa.Interface.Flag.Timer:
                    // Polls: while Status.Run is nonzero the tick does nothing and the timer stays
                    // armed. The reset and the progress text happen only on the first tick with no
                    // axis running.
                    if (RadPC.Status.Run == 0)
                    {
                        RadPC.ClearTimer();
                        RadPC.MainPath.Reset();
                        RadTI.ProgressBar.SetTextClearProgress(_Stop + " & " + _Reset);
                        RadTI.Update(DalleRa.Interface.Updates.Status);
                    }
                    break;
            }
        }
        /// <summary>
        /// Prepares a program start and returns whether the caller may run now. It applies the
        /// shortcut and re-issues interrupts, sends the run M codes and switches AutoOption on. If
        /// the axes are not at the path location it fires the displace command and returns false
        /// instead.
        /// </summary>
        private bool PreRun()
        {
            DoShortcut();
            RadTI.ReInterrupt();
            RadTI.DoInterrupts(RadTI.RunMCodes);
            if (AutoOption != null) AutoOption(true);
            if (!InLocation())
            {
                // Arg is set to -1 before the displace handler is called directly with Down, the
                // same way RunAnyway does it.
                myDisplace.Arg = -1;
                myDisplace.Command.Method(myDisplace, DalleRa.Interface.Flag.Down);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Stops everything on a normal press. For an interrupt link, Down moves nothing, and the
        /// Timer case decides whether to resume. StopInterrupt and StopBlockNumber are fields, so
        /// this state lives across calls.
        /// </summary>
        void Stop(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
        {
            switch (Flag)
            {
                case DalleRa.Interface.Flag.Enabled:
                    if ((RadPC.Status.Control & (JalreRio.Driver.Controls.Online | JalreRio.Driver.Controls.Simulation)) != 0 && (RadPC.Status.Control & (JalreRio.Driver.Controls.Emergency | JalreRio.Driver.Controls.Hold)) == 0)
                    {
                        Link.Enabled = true;
                    }
                    break;
                case DalleRa.Interface.Flag.Down:
                    // StopInterrupt records the kind of the last Stop press for the Timer case.
                    StopInterrupt = Link.Interrupt;
                    if (!Link.Interrupt)
                    {
                        // The stop title is shown first only if a timer was still alive, before
                        // that timer is cleared.
                        if (RadPC.TimerAlive) RadTI.ProgressBar.SetText(RadTI.StopTitle);
                        RadPC.ClearTimer();
                        RadPC.Stop();
                        // Besides the path stop, each axis index from 0 to AxisCount-1 is stopped
                        // on its own.
                        for (int i = 0; i < RadPC.AxisCount; i++) RadPC.Stop(i);
                        if (AutoOption != null) AutoOption(false);
                        // The stop title is shown again when Status.Jog is above zero.
                        if (RadPC.Status.Jog > 0) RadTI.ProgressBar.SetText(RadTI.StopTitle);
                    }
                    break;
                case DalleRa.Interface.Flag.Timer:
                    // The timer is cleared on every tick, whatever happens next.
                    RadPC.ClearTimer();
                    // Resuming applies only to an interrupt stop while the main path is also the
                    // active path.
                    if (StopInterrupt && RadPC.MainPath == RadPC.ActivePath)
                    {
                        // This uses the same rule as StopRun. Example: StopBlockNumber 12 and
                        // block 12 calls Run; block 14 shows the stop title and records 14.
                        if (RadPC.MainPath.BlockNumber == StopBlockNumber)
                            RadPC.Run();
                        else
                        {
                            RadTI.ProgressBar.SetText(RadTI.StopTitle);
                            StopBlockNumber = RadPC.MainPath.BlockNumber;
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// Starts the path when the axes are at the path location, otherwise fires the displace
        /// command. Unlike PreRun, it applies no shortcut and sends no M codes.
        /// </summary>
        private void RunAnyway()
        {
            if (InLocation()) RadPC.Run();
            else
            {
                myDisplace.Arg = -1;
                myDisplace.Command.Method(myDisplace, DalleRa.Interface.Flag.Down);
            }
        }
        /// <summary>
        /// Returns true when every main-path axis lies within one Step of its entry in the path's
        /// Location. Example: Step 0.01, axis at 10.005 and path at 10.0 gives 0.005 and passes; an
        /// axis at 10.02 returns false. A path with zero axes returns true.
        /// </summary>
        private bool InLocation()
        {
            JalreRio.ToolPath tp = RadPC.MainPath;
            // d is indexed in the same order as tp.Axes, so Location needs at least AxisCount
            // entries.
            double[] d = tp.Location;
            for (int i = 0; i < tp.AxisCount; i++)
            {
                JalreRio.Axis A = tp.Axes[i];
                if (Math.Abs(A.Location - d[i]) >= A.Step) return false;
            }
            return true;
        }
        /// <summary>
        /// Moves the main path's current block to a later block whose interrupt qualifies. Under
        /// SpecialShortCut any nonzero Interrupt qualifies, otherwise only a positive one.
        /// ReInterrupt is called exactly once on every route through the method.
        /// </summary>
        private void DoShortcut()
        {
            if (RadTI.ShortCutEnabled && !FirstLineOnly)
            {
                JalreRio.ToolPath tp = RadPC.MainPath;
                int bn = tp.BlockNumber;
                // The length of the current block picks the search. A zero-length block uses the
                // first loop, and any other block uses the second.
                double Last = tp.BlockArray[bn].Length;
                if (Last == 0)
                {
                    // jm is an offset of 1 until a block with a negative interrupt has been
                    // passed, then 0. jf starts from JumpFirstLine and turns true once a block
                    // with a changed length has a negative interrupt.
                    int jm = 1;
                    bool jf = JumpFirstLine;
                    // The loop runs up to BlockCount inclusive, so BlockArray must hold
                    // BlockCount+1 entries.
                    for (int i = bn; i <= tp.BlockCount; i++)
                    {
                        JalreRio.ToolPath.Blocks b = tp.BlockArray[i];
                        // Only a block whose length differs from the block before it is a
                        // candidate. Runs of equal length are skipped.
                        if (b.Length != Last)
                        {
                            if (b.Interrupt < 0) jf = true;
                            if ((SpecialShortCut ? (b.Interrupt != 0) : b.Interrupt > 0))
                            {
                                // Example: with jf false and jm 1 the target is block 1, whatever
                                // i is. With jf true, jm 1 and i 7 the target is 8. After an
                                // earlier negative interrupt set jm to 0, i 7 gives 7.
                                tp.BlockNumber = jm + (!jf ? 0 : i);
                                RadTI.ReInterrupt();
                                return;
                            }
                        }
                        Last = b.Length;
                        if (b.Interrupt < 0) jm = 0;
                    }
                }
                else
                {
                    // For a non-zero-length block, the search takes the first block from the
                    // current one onward that has a velocity or a real moment interrupt and a
                    // qualifying Interrupt.
                    for (int i = bn; i <= tp.BlockCount; i++)
                    {
                        JalreRio.ToolPath.Blocks b = tp.BlockArray[i];
                        if (b.Velocity != 0 || RadTI.IsRealMomentInterrupt(i))
                        {
                            if ((SpecialShortCut ? (b.Interrupt != 0) : b.Interrupt > 0))
                            {
                                // The block number is only moved forward. If the current block
                                // already qualifies, it stays.
                                if (i > bn) tp.BlockNumber = i;
                                RadTI.ReInterrupt();
                                return;
                            }
                        }
                    }
                }
            }
            RadTI.ReInterrupt();
        }
        /// <summary>
        /// Resets the path, or the path plus positions. Enabled needs no emergency, hold or alarm,
        /// and no jog or run on main-path axes. It also needs the controller to be not running,
        /// unless the link is an interrupt.
        /// </summary>
        void Reset(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
        {
            switch (Flag)
            {
                case DalleRa.Interface.Flag.Enabled:
                    if ((RadPC.Status.Control & (JalreRio.Driver.Controls.Emergency | JalreRio.Driver.Controls.Hold | JalreRio.Driver.Controls.AxesAlarm)) == 0 && ((Link.Interrupt || (RadPC.Status.Control & JalreRio.Driver.Controls.Running) == 0)) && ((RadPC.Status.Jog | RadPC.Status.Run) & RadPC.MainPath.AxesMask) == 0)
                    {
                        Link.Enabled = true;
                    }
                    break;
                case DalleRa.Interface.Flag.Down:
                    // An interrupt link pressed while running does no reset now. TempBool makes
                    // the Timer case call Run instead.
                    Link.Command.TempBool = (Link.Interrupt && (RadPC.Status.Control & JalreRio.Driver.Controls.Running) != 0);
                    if (!Link.Command.TempBool)
                    {
                        if (AutoOption != null) AutoOption(false);
                        RadTI.DoInterrupts(RadTI.ResetMCodes);
                        RadPC.MainPath.Reset();
                        RadTI.HoldInterupts = false;
                        // Arg -1 hands off to the Reference command. Index -1 resets only the
                        // path. A null Axis list zeroes every axis location, and otherwise only
                        // the listed axes are zeroed.
                        if (Link.Arg == -1)
                            RadTI.InvokeCommand("Reference", true, 0);
                        else
                            if (Link.Index == -1)
                            RadTI.ProgressBar.SetTextClearProgress(_ResetToolPath);
                        else
                                if (Link.Axis == null)
                        {
                            // A new double array holds only zeros, so every axis location becomes
                            // 0.
                            RadPC.Location = new double[RadPC.AxisCount];
                            RadTI.ProgressBar.SetTextClearProgress(_ResetToolPathLocation);
                        }
                        else
                        {
                            string s = "";
                            foreach (DalleRa.Interface.LAxis A in Link.Axis)
                            {
                                // Example: axes named X and Y build "X,Y,", and the Substring
                                // below drops the trailing comma to report "X,Y".
                                s += RadPC.Axes[A.Index].Name + ",";
                                RadPC.Axes[A.Index].Location = 0;
                            }
                            RadTI.ProgressBar.SetTextClearProgress(_ResetToolPath + " & " + s.Substring(0, s.Length - 1));
                        }
                        RadTI.Update(DalleRa.Interface.Updates.Status);
                    }
                    break;
                case DalleRa.Interface.Flag.Timer:
                    if (Link.Command.TempBool)
                    {
                        RadPC.Run();
                    }
                    else
                    {
                        // For a non-interrupt reset the tick clears the timer, calls
                        // SpecialFunction(11), reports the main path as stopped and sets the
                        // progress bar to zero.
                        RadPC.ClearTimer();
                        RadPC.SpecialFunction(11);
                        RadPC_ToolPathStoped(RadPC.MainPath, false, true);
                        RadTI.ProgressBar.SetProgressAndRefresh(0f);
                        RadTI.Update(DalleRa.Interface.Updates.Status);
                    }
                    break;
            }
        }
        /// <summary>
        /// Restarts the program from its start. Down arms the timer with this link. The tick resets
        /// the path, can return one axis to its home location, and then uses InvokeTimer to trigger
        /// myRun's Down with the values 100, 1 and 0.0.
        /// </summary>
        void Rerun(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
        {
            switch (Flag)
            {
                case DalleRa.Interface.Flag.Enabled:
                    if ((RadPC.Status.Control & JalreRio.Driver.Controls.PathExist) != 0 && (RadPC.Status.Control & (JalreRio.Driver.Controls.Emergency | JalreRio.Driver.Controls.Hold | JalreRio.Driver.Controls.AxesAlarm)) == 0 && ((Link.Interrupt || (RadPC.Status.Control & JalreRio.Driver.Controls.Running) == 0)) && ((RadPC.Status.Jog | RadPC.Status.Run) & RadPC.MainPath.AxesMask) == 0)
                    {
                        Link.Enabled = true;
                    }
                    break;
                case DalleRa.Interface.Flag.Down:
                    if (!Link.Interrupt) RadPC.SetTimer(Link);
                    break;
                case DalleRa.Interface.Flag.Timer:
                    // The counter is raised before it is shown, so the number displayed includes
                    // this rerun.
                    RadTI.ProgressBar.SetTextClearProgress(_Rerun + " " + ++myRerunCount);
                    RadPC.MainPath.Reset();
                    // A non-negative Index puts that one axis back at its HomeLocation. A negative
                    // Index leaves all locations as they are.
                    if (Link.Index >= 0) RadPC.Axes[Link.Index].Location = RadPC.Axes[Link.Index].HomeLocation;
                    RadTI.Update(DalleRa.Interface.Updates.Status);
                    InvokeTimer(myRun, 100, 1, 0.0, DalleRa.Interface.Flag.Down);
                    break;
            }
        }
        /// <summary>
        /// Keeps a park position for each axis in myPark. Down captures the current positions, and
        /// Save stores them as the "Park" parameter.
        /// </summary>
        void Park(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
        {
            int i;
            switch (Flag)
            {
                case DalleRa.Interface.Flag.Enabled:
                    // With myHomeNecessary at 0 the command is always enabled. Otherwise homing
                    // must be done first.
                    if (myHomeNecessary == 0 || (RadPC.Status.Control & JalreRio.Driver.Controls.HomeDone) != 0)
                        Link.Enabled = true;
                    break;
                case DalleRa.Interface.Flag.Get:
                    // With a negative index, Get leaves Value unchanged. Set has no such guard and
                    // needs a valid index.
                    if (Link.Index < 0) return;
                    Link.Value = myPark[Link.Index];
                    break;
                case DalleRa.Interface.Flag.Set:
                    myPark[Link.Index] = Link.Value;
                    Link.Command.Changed = true;
                    break;
                case DalleRa.Interface.Flag.Down:
                    // Captures each main-path axis position, clamped into its travel. Example:
                    // MinCourse 0 and MaxCourse 500 turn 512 into 500 and -3 into 0.
                    for (i = 0; i < RadPC.MainPath.AxisCount; i++)
                    {
                        JalreRio.Axis ax = RadPC.MainPath.Axes[i];
                        myPark[i] = Math.Max(Math.Min(ax.Location, ax.MaxCourse), ax.MinCourse);
                    }
                    RadTI.Update(DalleRa.Interface.Updates.Locations);
                    Link.Command.Changed = true;
                    break;
                case DalleRa.Interface.Flag.Save:
                    // Only axes whose own Index matches their position in RadPC.Axes are written.
                    for (i = 0; i < RadPC.AxisCount; i++)
                        if (RadPC.Axes[i].Index == i)
                            RadTI.ParametersAxis[i].SetValue("Park", myPark[i]);
                    break;
            }
        }
        /// <summary>
        /// Always enabled. Down clears the timer and raises ParkDone if there is a subscriber.
        /// </summary>
        private void AfterTempDisplaceEventMethod(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
        {
            switch (Flag)
            {
                case DalleRa.Interface.Flag.Enabled:
                    Link.Enabled = true;
                    break;
                case DalleRa.Interface.Flag.Down:
                    RadPC.ClearTimer();
                    if (ParkDone != null) ParkDone();
                    break;
            }
        }
        /// <summary>
        /// Only Set is handled. Link.Port bits are OR-ed in, so pins accumulate and are never
        /// cleared here.
        /// </summary>
        private void JogModePin(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
        {
            if (Flag == DalleRa.Interface.Flag.Set)
                myJogModePin |= Link.Port;
        }
        /// <summary>
        /// Holds the jog mode used by Jog. Get and Set pass it as an int, and Down picks a mode
        /// from Link.Arg.
        /// </summary>
        void JogMode(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
        {
            switch (Flag)
            {
                case DalleRa.Interface.Flag.Enabled:
                    Link.Enabled = true;
                    break;
                case DalleRa.Interface.Flag.Get:
                    Link.Value = (int)myJogMode;
                    break;
                case DalleRa.Interface.Flag.Set:
                    myJogMode = (JogModes)(int)Link.Value;
                    RadTI.Update(DalleRa.Interface.Updates.Data);
                    break;
                case DalleRa.Interface.Flag.Down:
                    switch ((JogModes)Link.Arg)
                    {
                        case JogModes.Continuous:
                            myJogMode = JogModes.Continuous;
                            break;
                        case JogModes.Step:
                            myJogMode = JogModes.Step;
                            break;
                        case JogModes.Slow:
                            // Slow and Fast act as toggles, and pressing the same one again
                            // returns to Continuous. Example: in Fast, pressing Fast gives
                            // Continuous; in Continuous, pressing Fast gives Fast.
                            myJogMode = myJogMode == JogModes.Slow ? JogModes.Continuous : JogModes.Slow;
                            break;
                        case JogModes.Fast:
                            myJogMode = myJogMode == JogModes.Fast ? JogModes.Continuous : JogModes.Fast;
                            break;
                        case JogModes.Toggle:
                            // Toggle switches to Step when the current mode has the value 0, and
                            // to Continuous otherwise.
                            myJogMode = myJogMode == 0 ? JogModes.Step : JogModes.Continuous;
                            break;
                    }
                    // This runs for every Arg, including unmatched ones that leave the mode
                    // unchanged. It shows the mode name through MSG and echoes the mode into
                    // Link.Value.
                    RadTI.ProgressBar.SetText(DalleRa.Interface.MSG(myJogMode.ToString()));
                    Link.Value = (int)myJogMode;
                    RadTI.Update(DalleRa.Interface.Updates.Data);
                    break;
            }
        }
        /// <summary>
        /// Holds the per-axis step distance used by SJog and by Jog in Step mode.
        /// </summary>
        void JogStep(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
        {
            switch (Flag)
            {
                case DalleRa.Interface.Flag.Enabled:
                    // A negative index leaves the command disabled, and Get leaves Value
                    // unchanged. Set has no index check.
                    if (Link.Index < 0) return;
                    Link.Enabled = true;
                    break;
                case DalleRa.Interface.Flag.Get:
                    if (Link.Index < 0) return;
                    Link.Value = myJogStep[Link.Index];
                    break;
                case DalleRa.Interface.Flag.Set:
                    myJogStep[Link.Index] = Link.Value;
                    Link.Command.Changed = true;
                    break;
                case DalleRa.Interface.Flag.Save:
                    for (int i = 0; i < RadPC.AxisCount; i++)
                        if (RadPC.Axes[i].Index == i)
                            RadTI.ParametersAxis[i].SetValue("JogStep", myJogStep[i]);
                    break;
            }
        }
        /// <summary>
        /// Holds the per-axis target position that AJog moves to.
        /// </summary>
        void JogLocation(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
        {
            switch (Flag)
            {
                case DalleRa.Interface.Flag.Enabled:
                    Link.Enabled = true;
                    break;
                case DalleRa.Interface.Flag.Get:
                    if (Link.Index < 0) return;
                    Link.Value = myJogLocation[Link.Index];
                    break;
                case DalleRa.Interface.Flag.Set:
                    // With a negative index Set stores nothing, but it still refreshes the
                    // locations display.
                    if (Link.Index >= 0)
                    {
                        myJogLocation[Link.Index] = Link.Value;
                        Link.Command.Changed = true;
                    }
                    RadTI.Update(DalleRa.Interface.Updates.Locations);
                    break;
                case DalleRa.Interface.Flag.Save:
                    for (int i = 0; i < RadPC.AxisCount; i++)
                        if (RadPC.Axes[i].Index == i)
                            RadTI.ParametersAxis[i].SetValue("JogLocation", myJogLocation[i]);
                    break;
            }
        }
        /// <summary>
        /// Holds the per-axis jog velocity used by all the jog handlers.
        /// </summary>
        void JogVelocity(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
        {
            switch (Flag)
            {
                case DalleRa.Interface.Flag.Enabled:
                    if (Link.Index < 0) return;
                    Link.Enabled = true;
                    break;
                case DalleRa.Interface.Flag.Get:
                    if (Link.Index < 0) return;
                    Link.Value = myJogVelocity[Link.Index];
                    break;
                case DalleRa.Interface.Flag.Set:
                    JalreRio.Axis A = RadPC.Axes[Link.Index];
                    // Clamps the value into [Step, LimitVelocity] and writes it back to
                    // Link.Value, so the caller sees the clamped value. Example: with Step 0.001
                    // and limit 50, 80 becomes 50 and 0 becomes 0.001. If LimitVelocity is below
                    // Step, Step wins.
                    Link.Value = Math.Max(A.Step, Math.Min(A.LimitVelocity, Link.Value));
                    myJogVelocity[Link.Index] = Convert.ToSingle(Link.Value);
                    Link.Command.Changed = true;
                    break;
                case DalleRa.Interface.Flag.Save:
                    for (int i = 0; i < RadPC.AxisCount; i++)
                        if (RadPC.Axes[i].Index == i)
                            RadTI.ParametersAxis[i].SetValue("JogVelocity", myJogVelocity[i]);
                    break;
            }
        }
        /// <summary>
        /// Step jog on a press. Down toggles between starting a step move on the link's axes and
        /// stopping them.
        /// </summary>
        void SJog(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
        {
            if (Link == null) return;
            switch (Flag)
            {
                case DalleRa.Interface.Flag.Enabled:
                    // Each failed check breaks and leaves Enabled unset. The checks in order:
                    // online or simulation, no alarm or homing, no run on shared main-path axes,
                    // all Mask axes enabled, homing done when myHomeNecessary is above 1, not the
                    // direct axis, no limit in the jog direction, and TempBool false.
                    if ((RadPC.Status.Control & (JalreRio.Driver.Controls.Online | JalreRio.Driver.Controls.Simulation)) == 0) break;
                    if ((RadPC.Status.Control & (JalreRio.Driver.Controls.Emergency | JalreRio.Driver.Controls.Hold | JalreRio.Driver.Controls.AxesAlarm | JalreRio.Driver.Controls.Homing)) != 0) break;
                    if ((RadPC.Status.Control & JalreRio.Driver.Controls.Running) != 0 && (Link.Mask & RadPC.MainPath.AxesMask) != 0) break;
                    if ((RadPC.Status.Enabled & Link.Mask) != Link.Mask) break;
                    if (myHomeNecessary > 1 && (RadPC.Status.Control & JalreRio.Driver.Controls.HomeDone) == 0) break;
                    if (Link.Index == RadPC.GetDirectAxis()) break;
                    // goto Bye leaves both the loop and the case. LimitN is used for a negative
                    // sign and LimitP otherwise, and both are tested against the whole Link.Mask.
                    foreach (DalleRa.Interface.LAxis A in Link.Axis)
                        if ((((A.Sign < 0 ? RadPC.Status.LimitN : RadPC.Status.LimitP) & Link.Mask) != 0)) goto Bye;
                    if (Link.Command.TempBool) break;
                    Link.Enabled = true;
                Bye:
                    break;
                case DalleRa.Interface.Flag.Down:
                    // An optional second argument gives an explicit distance. Exactly two Args are
                    // needed, otherwise the distance is 0.
                    double dbl = Link.Args.Length == 2 ? MelneNex.Function.GetDbl(Link.Args[1]) : 0;
                    if (dbl == 0)
                    {
                        // With no distance given, Down toggles. If any link axis is jogging, each
                        // one and Link.Index are stopped. Otherwise every axis steps by
                        // myJogStep[Link.Index], taken from the link's index, at its own jog
                        // velocity.
                        if ((RadPC.Status.Jog & Link.Mask) != 0)
                        {
                            foreach (DalleRa.Interface.LAxis A in Link.Axis)
                                RadPC.Stop(A.Index);
                            RadPC.Stop(Link.Index);
                        }
                        else
                            foreach (DalleRa.Interface.LAxis A in Link.Axis)
                                RadPC.Jog(A.Index, A.Sign * myJogStep[Link.Index], myJogVelocity[A.Index]);
                    }
                    else
                    {
                        // An explicit distance moves only the first axis of the link, by its sign
                        // times the distance.
                        DalleRa.Interface.LAxis AA = Link.Axis[0];
                        RadPC.Jog(AA.Index, AA.Sign * dbl, myJogVelocity[AA.Index]);
                    }
                    break;
                case DalleRa.Interface.Flag.Timer:
                    // The timer tick calls RadPC.Run, as in the other jog handlers.
                    RadPC.Run();
                    break;
            }
        }
        /// <summary>
        /// Moves one axis to its target in myJogLocation.
        /// </summary>
        void AJog(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
        {
            switch (Flag)
            {
                case DalleRa.Interface.Flag.Enabled:
                    JalreRio.Axis A = RadPC.Axes[Link.Index];
                    // The command is disabled when the axis is already within one Step of the
                    // target. Example: Step 0.01 and target 100 with the axis at 99.995.
                    if (Math.Abs(myJogLocation[Link.Index] - RadPC.Axes[Link.Index].Location) < A.Step) break;
                    if ((RadPC.Status.Control & (JalreRio.Driver.Controls.Online | JalreRio.Driver.Controls.Simulation)) == 0) break;
                    if ((RadPC.Status.Jog & A.Mask) != 0) break;
                    if ((RadPC.Status.Control & (JalreRio.Driver.Controls.Emergency | JalreRio.Driver.Controls.Hold | JalreRio.Driver.Controls.AxesAlarm | JalreRio.Driver.Controls.Homing)) != 0) break;
                    if ((RadPC.Status.Control & JalreRio.Driver.Controls.Running) != 0 && (A.Mask & RadPC.MainPath.AxesMask) != 0) break;
                    if ((RadPC.Status.Enabled & A.Mask) != A.Mask) break;
                    // Homing is required as soon as myHomeNecessary is above 0. SJog, CJog and Jog
                    // require it only above 1.
                    if (myHomeNecessary > 0 && (RadPC.Status.Control & JalreRio.Driver.Controls.HomeDone) == 0) break;
                    // The limit direction comes from the sign of Link.Arg, not from the sign of
                    // the distance to the target.
                    if ((((Link.Arg < 0 ? RadPC.Status.LimitN : RadPC.Status.LimitP) & A.Mask) != 0)) break;
                    if (Link.Command.TempBool) break;
                    if (Link.Index == RadPC.GetDirectAxis()) break;
                    Link.Enabled = true;
                    break;
                case DalleRa.Interface.Flag.Down:
                    // Jogs by the distance that remains. Example: target 100 with the axis at 92.5
                    // moves +7.5 at the axis's jog velocity.
                    RadPC.Jog(Link.Index, myJogLocation[Link.Index] - RadPC.Axes[Link.Index].Location, myJogVelocity[Link.Index]);
                    break;
                case DalleRa.Interface.Flag.Timer:
                    RadPC.Run();
                    break;
            }
        }
        /// <summary>
        /// Hold-to-move jog. Down jogs each link axis by its sign times Extream, and Up stops the
        /// same axes. Its Enabled checks match SJog's, except that the direct axis is not excluded.
        /// </summary>
        void CJog(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
        {
            if (Link == null) return;
            switch (Flag)
            {
                case DalleRa.Interface.Flag.Enabled:
                    if ((RadPC.Status.Control & (JalreRio.Driver.Controls.Online | JalreRio.Driver.Controls.Simulation)) == 0) break;
                    if ((RadPC.Status.Control & (JalreRio.Driver.Controls.Emergency | JalreRio.Driver.Controls.Hold | JalreRio.Driver.Controls.AxesAlarm | JalreRio.Driver.Controls.Homing)) != 0) break;
                    if ((RadPC.Status.Control & JalreRio.Driver.Controls.Running) != 0 && (Link.Mask & RadPC.MainPath.AxesMask) != 0) break;
                    if ((RadPC.Status.Enabled & Link.Mask) != Link.Mask) break;
                    if (myHomeNecessary > 1 && (RadPC.Status.Control & JalreRio.Driver.Controls.HomeDone) == 0) break;
                    foreach (DalleRa.Interface.LAxis A in Link.Axis)
                        if ((((A.Sign < 0 ? RadPC.Status.LimitN : RadPC.Status.LimitP) & Link.Mask) != 0)) goto Bye;
                    if (Link.Command.TempBool) break;
                    Link.Enabled = true;
                Bye:
                    break;
                case DalleRa.Interface.Flag.Set:
                    // Set moves only the Link.Index axis, by the sign of Arg times 1000000000. An
                    // Arg of 0 gives a distance of 0.
                    if (Link.Index >= 0) RadPC.Jog(Link.Index, Math.Sign(Link.Arg) * 1000000000, myJogVelocity[Link.Index]);
                    break;
                case DalleRa.Interface.Flag.Down:
                    foreach (DalleRa.Interface.LAxis A in Link.Axis)
                        RadPC.Jog(A.Index, A.Sign * Extream, myJogVelocity[A.Index]);
                    break;
                case DalleRa.Interface.Flag.Up:
                    foreach (DalleRa.Interface.LAxis A in Link.Axis)
                        RadPC.Stop(A.Index);
                    break;
                case DalleRa.Interface.Flag.Timer:
                    RadPC.Run();
                    break;
            }
        }
        /// <summary>
        /// Jogs the link's axes according to myJogMode.
        /// </summary>
        void Jog(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
        {
            if (Link == null) return;
            switch (Flag)
            {
                case DalleRa.Interface.Flag.Enabled:
                    if ((RadPC.Status.Control & (JalreRio.Driver.Controls.Online | JalreRio.Driver.Controls.Simulation)) == 0) break;
                    if ((RadPC.Status.Control & (JalreRio.Driver.Controls.Emergency | JalreRio.Driver.Controls.Hold | JalreRio.Driver.Controls.AxesAlarm | JalreRio.Driver.Controls.Homing)) != 0) break;
                    if ((RadPC.Status.Control & JalreRio.Driver.Controls.Running) != 0 && (Link.Mask & RadPC.MainPath.AxesMask) != 0) break;
                    if ((RadPC.Status.Enabled & Link.Mask) != Link.Mask) break;
                    if (myHomeNecessary > 1 && (RadPC.Status.Control & JalreRio.Driver.Controls.HomeDone) == 0) break;
                    // A null Axis list disables the command.
                    if (Link.Axis == null) break;
                    foreach (DalleRa.Interface.LAxis A in Link.Axis)
                    {
                        if ((((A.Sign < 0 ? RadPC.Status.LimitN : RadPC.Status.LimitP) & Link.Mask) != 0)) goto N;
                        // Every axis also needs its bit 1 << A.Index set in JogMask. Example:
                        // A.Index 3 needs bit value 8.
                        if ((JogMask & (JalreRio.Driver.AxisFlag)(1 << A.Index)) == 0) goto N;
                    }
                    if (Link.Command.TempBool) break;
                    if (Link.Index == RadPC.GetDirectAxis()) break;
                    Link.Enabled = true;
                N: break;
                case DalleRa.Interface.Flag.Down:
                    switch (myJogMode)
                    {
                        // Continuous scales the velocity by myJogFeedV, while Fast and Slow use
                        // fixed factors of 10 and 0.1. Example: a jog velocity of 20 gives 200 in
                        // Fast and 2 in Slow.
                        case JogModes.Continuous:
                            foreach (DalleRa.Interface.LAxis A in Link.Axis)
                                RadPC.Jog(A.Index, A.Sign * Extream, myJogVelocity[A.Index] * myJogFeedV);
                            break;
                        case JogModes.Fast:
                            foreach (DalleRa.Interface.LAxis A in Link.Axis)
                                RadPC.Jog(A.Index, A.Sign * Extream, myJogVelocity[A.Index] * 10);
                            break;
                        case JogModes.Slow:
                            foreach (DalleRa.Interface.LAxis A in Link.Axis)
                                RadPC.Jog(A.Index, A.Sign * Extream, myJogVelocity[A.Index] * 0.1f);
                            break;
                        case JogModes.Step:
                            // The step distance is myJogStep times myJogFeedS. It is positive for
                            // a sign above 0 and negative otherwise, including a sign of 0.
                            foreach (DalleRa.Interface.LAxis A in Link.Axis)
                            {
                                if (A.Sign > 0)
                                {
                                    RadPC.Jog(A.Index, myJogStep[A.Index] * myJogFeedS, myJogVelocity[A.Index]);
                                }
                                else
                                {
                                    RadPC.Jog(A.Index, -myJogStep[A.Index] * myJogFeedS, myJogVelocity[A.Index]);
                                }
                            }
                            break;
                    }
                    break;
                case DalleRa.Interface.Flag.Up:
                    // Up stops only outside Step mode, so a step move finishes after release. A
                    // mode with no case in the Down switch starts nothing but still stops on Up.
                    if (myJogMode != JogModes.Step)
                        foreach (DalleRa.Interface.LAxis A in Link.Axis)
                            RadPC.Stop(A.Index);
                    break;
                case DalleRa.Interface.Flag.Timer:
                    RadPC.Run();
                    break;
            }
        }
        /// <summary>
        /// Stops the link's axes. Enabled needs online or simulation, no emergency or hold, and all
        /// link axes enabled. Axis alarms and homing do not block it, but any link axis in
        /// Status.Run does.
        /// </summary>
        void StopJog(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
        {
            if (Link == null) return;
            switch (Flag)
            {
                case DalleRa.Interface.Flag.Enabled:
                    if ((RadPC.Status.Control & (JalreRio.Driver.Controls.Online | JalreRio.Driver.Controls.Simulation)) == 0) break;
                    if ((RadPC.Status.Control & (JalreRio.Driver.Controls.Emergency | JalreRio.Driver.Controls.Hold)) != 0) break;
                    if ((RadPC.Status.Enabled & Link.Mask) != Link.Mask) break;
                    if ((RadPC.Status.Run & Link.Mask) != 0) break;
                    Link.Enabled = true;
                    break;
                case DalleRa.Interface.Flag.Down:
                    foreach (DalleRa.Interface.LAxis A in Link.Axis)
                        RadPC.Stop(A.Index);
                    break;
                case DalleRa.Interface.Flag.Timer:
                    RadPC.Run();
                    break;
            }
        }
        /// <summary>
        /// Enabled only while RadTI.Safty is true.
        /// </summary>
        private void HoldJog(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
        {
            switch (Flag)
            {
                case DalleRa.Interface.Flag.Enabled:
                    if (!RadTI.Safty) break;
                    Link.Enabled = true;
                    break;
                case DalleRa.Interface.Flag.Get:
                    // Get reports TempBool as 1 or 0.
                    Link.Value = Link.Command.TempBool ? 1 : 0;
                    break;
                case DalleRa.Interface.Flag.Set:
                    // A nonzero Set does the same as Down: stop the path, call SeveralLink with
                    // false and show the hold message. A zero Set does the same as Up and passes
                    // true.
                    if (Link.Value != 0)
                    {
                        RadPC.Stop();
                        SeveralLink(Link, myHoldJogLinks, false);
                        RadTI.ProgressBar.SetText(DalleRa.Interface.MSG("Hold Jog") + " " + Link.Text);
                    }
                    else
                    {
                        SeveralLink(Link, myHoldJogLinks, true);
                        RadTI.ProgressBar.SetText(DalleRa.Interface.MSG("Hold Jog") + " " + DalleRa.Interface.MSG("Cleared") + " " + Link.Text);
                    }
                    RadTI.Update(DalleRa.Interface.Updates.Status);
                    break;
                case DalleRa.Interface.Flag.Down:
                    RadPC.Stop();
                    SeveralLink(Link, myHoldJogLinks, false);
                    RadTI.ProgressBar.SetText(DalleRa.Interface.MSG("Hold Jog") + " " + Link.Text);
                    RadTI.Update(DalleRa.Interface.Updates.Status);
                    break;
                case DalleRa.Interface.Flag.Up:
                    SeveralLink(Link, myHoldJogLinks, true);
                    RadTI.ProgressBar.SetText(DalleRa.Interface.MSG("Hold Jog") + " " + DalleRa.Interface.MSG("Cleared") + " " + Link.Text);
                    RadTI.Update(DalleRa.Interface.Updates.Status);
                    break;
            }
        }
        /// <summary>
        /// Sets every axis step to 10 to the power of Arg and stores it through Registry.SetDbl.
        /// Example: Arg -2 gives 0.01 and Arg 1 gives 10. Unlike JogStep's Save, every index is
        /// written with no Index check.
        /// </summary>
        void SetJogStepE(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
        {
            switch (Flag)
            {
                case DalleRa.Interface.Flag.Enabled:
                    Link.Enabled = true;
                    break;
                case DalleRa.Interface.Flag.Set:
                case DalleRa.Interface.Flag.Down:
                    double dbl = Math.Pow(10, Link.Arg);
                    for (int i = 0; i < RadPC.AxisCount; i++)
                    {
                        myJogStep[i] = dbl;
                        DalleRa.Registry.SetDbl(RadTI.ParametersAxis[i], "JogStep", dbl);
                    }
                    RadTI.Update(DalleRa.Interface.Updates.Data);
                    break;
            }
        }
        /// <summary>
        /// Sets every axis jog velocity to 10 to the power of Arg as a float and stores it through
        /// Registry.SetDbl. Unlike JogVelocity's Set, the value is not clamped to [Step,
        /// LimitVelocity].
        /// </summary>
        void SetJogVelocityE(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
        {
            switch (Flag)
            {
                case DalleRa.Interface.Flag.Enabled:
                    Link.Enabled = true;
                    break;
                case DalleRa.Interface.Flag.Set:
                case DalleRa.Interface.Flag.Down:
                    float flt = Convert.ToSingle(Math.Pow(10, Link.Arg));
                    for (int i = 0; i < RadPC.AxisCount; i++)
                    {
                        myJogVelocity[i] = flt;
                        DalleRa.Registry.SetDbl(RadTI.ParametersAxis[i], "JogVelocity", flt);
                    }
                    RadTI.Update(DalleRa.Interface.Updates.Data);
                    break;
            }
        }
        #endregion
    }
}
