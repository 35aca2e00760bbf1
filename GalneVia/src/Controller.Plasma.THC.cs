/*
 * Implements command handlers that a DalleRa interface calls with a Link and a Flag. Each Flag
 * selects one step: Enabled decides whether the control is usable, Get copies a Controller field
 * into Link.Value, Set clamps Link.Value, writes it back and stores it, Down and Up react to
 * presses and releases, and Save or Initialize persist or load the value. The fields these
 * handlers share are read by other handlers here: myP_THCEnabled gates the torch value control,
 * and P_myJogMode steers P_Jog. InitRing registers the ring-scan commands and event handlers,
 * which then run through the same Link/Flag pattern.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Security;
using System.Security.Policy;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Diagnostics;
using Microsoft.Win32;








using JalreRio;
using DalleRa;

using MidaRo;

namespace GalneVia
{
    #region class Controller
    public partial class Controller
    {
        #region Business Logic

        #region P_ManualCut

        /// <summary>
        /// Switches the manual cut on or off and keeps its state in Link.Command.TempBool, which
        /// Get reports as 1 or 0. Set and Down follow the same sequence: set RadPC.Trace, start the
        /// cut only when switching on, then store the state and refresh the indicators.
        /// </summary>
        void P_ManualCut(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
        {
            // Defaults to false, so a Down with an Arg other than 0, 1 or 2 switches the cut off.
            bool value=false;
            switch (Flag)
            {
                case DalleRa.Interface.Flag.Enabled:
                    Link.Enabled = true;
                    break;

                case DalleRa.Interface.Flag.Get:
                    // Reads TempBool rather than any hardware state, so Get shows the last value
                    // stored by Set or Down.
                    Link.Value = Link.Command.TempBool ? 1 : 0;
                    break;

                case DalleRa.Interface.Flag.Set:
                    value = Link.Value != 0 ;
                    RadPC.Trace = value;
                    // Switching off only clears Trace and TempBool; the cut routine is not called
                    // again.
                    if (value)
                    {
                        // Resets the cut status to 0 before myP_Cut runs, so each manual start
                        // begins from the first status.
                        myP_CutStatus = 0;
                        myP_Cut();
                    }
                    Link.Command.TempBool = value;
                    RadTI.Update(DalleRa.Interface.Updates.Indicators);
                    break;

                case DalleRa.Interface.Flag.Down:
                    // Arg 0 forces off, 1 forces on and 2 toggles the stored state. For example,
                    // with TempBool true, Arg 2 gives false.
                    switch (Link.Arg)
                    {
                        case 0: value = false; break;
                        case 1: value = true; break;
                        case 2: value = !Link.Command.TempBool; break;
                    }
                    RadPC.Trace = value;
                    if (value)
                    {
                        myP_CutStatus = 0;
                        myP_Cut();
                    }
                    Link.Command.TempBool = value;
                    RadTI.Update(DalleRa.Interface.Updates.Indicators);
                    break;
            }
        }
        #endregion
        #region P_THC_Enabled

        /// <summary>
        /// Holds the on/off state of the feature in myP_THCEnabled. P_TorchValue reads this field,
        /// so changing it also decides whether that control can be enabled.
        /// </summary>
        private void P_THCEnabled(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
        {
            switch (Flag)
            {
                case DalleRa.Interface.Flag.Enabled:
                    // Outside simulation, the control is enabled only at register level ClassC1 or
                    // ClassD. Any other level returns without setting Link.Enabled.
                    if (!Simulation && RadPC.RegisterLevel != (int)JalreRio.Driver.Registeration.ClassC1 && RadPC.RegisterLevel != (int)JalreRio.Driver.Registeration.ClassD) //registration
                        return;
                    Link.Enabled = true;
                    break;

                case DalleRa.Interface.Flag.Get:
                    Link.Value = myP_THCEnabled ? 1 : 0;
                    break;

                case DalleRa.Interface.Flag.Set:
                    // Before the new state is applied, the current X and Y locations of axes 0 and
                    // 1 become their home locations and Z is homed. This step runs for both on and
                    // off.
                    RadPC.Axes[0].HomeLocation = RadPC.Axes[0].Location;
                    RadPC.Axes[1].HomeLocation = RadPC.Axes[1].Location;
                    RadPC.Home(JalreRio.Driver.AxisFlag.Z);
                    myP_THCEnabled = Link.Value != 0;
                    if (myP_THCEnabled)
                        RadTI.ProgressBar.SetText(C_THCOn);
                    else
                        RadTI.ProgressBar.SetText(C_THCOff);
                    // Marks the command as changed. Down below does the same but skips the homing
                    // step and the progress bar text.
                    Link.Command.Changed = true;
                    RadTI.Update(DalleRa.Interface.Updates.Indicators);
                    break;
                case DalleRa.Interface.Flag.Down:
                    // Arg 0 clears the flag, 1 sets it and 2 toggles it. Any other Arg leaves it
                    // as it was, but the command is still marked changed.
                    switch (Link.Arg)
                    {
                        case 0:
                            myP_THCEnabled = false;
                            break;
                        case 1:
                            myP_THCEnabled = true;
                            break;
                        case 2:
                            myP_THCEnabled = !myP_THCEnabled;
                            break;
                    }
                    Link.Command.Changed = true;
                    RadTI.Update(DalleRa.Interface.Updates.Indicators);
                    break;
                case DalleRa.Interface.Flag.Up:
                    // A release with Arg 1 always turns the feature off, so with Arg 1 on both
                    // Down and Up the feature stays on only while the control is held.
                    if (Link.Arg == 1)
                    {
                        myP_THCEnabled = false;
                        RadTI.Update(DalleRa.Interface.Updates.Indicators);
                    }
                    break;
                case DalleRa.Interface.Flag.Save:
                    DalleRa.Registry.SetBool(P_THCReg, "Enabled", myP_THCEnabled);
                    break;
            }
        }
        #endregion
        #region P_TorchVelocity

        /// <summary>
        /// The Link is named for torch velocity but stores myP_TouchVelocity. Set rounds to a whole
        /// number with a minimum of 1.
        /// </summary>
        private void P_TorchVelocity(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
        {
            switch (Flag)
            {
                case DalleRa.Interface.Flag.Enabled:
                    Link.Enabled = true;
                    break;

                case DalleRa.Interface.Flag.Get:
                    Link.Value = myP_TouchVelocity;
                    break;

                case DalleRa.Interface.Flag.Set:
                    // Max runs before Round, so 0.4 becomes 1 and 3.6 becomes 4. Math.Round uses
                    // banker's rounding by default, so 2.5 becomes 2. The rounded value is written
                    // back so the control shows what was stored.
                    Link.Value = Math.Round(Math.Max(1, Link.Value));
                    myP_TouchVelocity = (float)Link.Value;
                    Link.Command.Changed = true;
                    break;

                case DalleRa.Interface.Flag.Save:
                    DalleRa.Registry.SetFloat(P_THCReg, "TouchVelocity", myP_TouchVelocity);
                    break;
            }
        }
        #endregion
        #region P_TorchZVelocity

        /// <summary>
        /// Same pattern as P_TorchVelocity, for myP_SafeZVelocity: a whole number of at least 1,
        /// saved under "SafeZVelocity".
        /// </summary>
        private void P_SafeZVelocity(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
        {
            switch (Flag)
            {
                case DalleRa.Interface.Flag.Enabled:
                    Link.Enabled = true;
                    break;

                case DalleRa.Interface.Flag.Get:
                    Link.Value = myP_SafeZVelocity;
                    break;

                case DalleRa.Interface.Flag.Set:
                    Link.Value = Math.Round(Math.Max(1, Link.Value));
                    myP_SafeZVelocity = (float)Link.Value;
                    Link.Command.Changed = true;
                    break;

                case DalleRa.Interface.Flag.Save:
                    DalleRa.Registry.SetFloat(P_THCReg, "SafeZVelocity", myP_SafeZVelocity);
                    break;
            }
        }
        #endregion
        #region THC_SafeZ

        /// <summary>
        /// Stores myP_SafeZ as a double rounded to one decimal, with a minimum of 1.
        /// </summary>
        private void P_SafeZ(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
        {
            switch (Flag)
            {
                case DalleRa.Interface.Flag.Enabled:
                    Link.Enabled = true;
                    break;

                case DalleRa.Interface.Flag.Get:
                    Link.Value = myP_SafeZ;
                    break;

                case DalleRa.Interface.Flag.Set:
                    // Example: 0.3 is raised to 1.0, and 2.47 rounds to 2.5.
                    Link.Value = Math.Round(Math.Max(1, Link.Value), 1);
                    myP_SafeZ = Link.Value;
                    Link.Command.Changed = true;
                    break;

                case DalleRa.Interface.Flag.Save:
                    DalleRa.Registry.SetDbl(P_THCReg, "SafeZ", myP_SafeZ);
                    break;
            }
        }
        #endregion
        #region THC_TorchValue

        /// <summary>
        /// Keeps myP_TorchValue inside a window of myP_THCThereshold on both ends of the range 0 to
        /// 1023. Down steps the value by P_TorchValueStep.
        /// </summary>
        private void P_TorchValue(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
        {
            switch (Flag)
            {
                case DalleRa.Interface.Flag.Enabled:
                    // The control is enabled only while myP_THCEnabled is true, so turning the
                    // feature off in P_THCEnabled also disables this control.
                    if (!myP_THCEnabled)
                        return;
                    Link.Enabled = true;
                    break;

                case DalleRa.Interface.Flag.Get:
                    Link.Value = myP_TorchValue;
                    break;

                case DalleRa.Interface.Flag.Set:
                    // With a threshold of 50 the allowed range is 50 to 973, so 1000 becomes 973
                    // and 10 becomes 50. The (int) cast below then drops any fraction.
                    Link.Value = Math.Min(Math.Max(myP_THCThereshold, Link.Value), 1023 - myP_THCThereshold);
                    myP_TorchValue = (int)Link.Value;
                    Link.Command.Changed = true;
                    break;

                case DalleRa.Interface.Flag.Down:
                    // Only the sign of Arg counts: a negative Arg subtracts one step, a positive
                    // Arg adds one, and 0 leaves the value unchanged. The result is clamped to the
                    // same window as Set.
                    myP_TorchValue = Math.Min(Math.Max(myP_THCThereshold, myP_TorchValue + Math.Sign(Link.Arg) * P_TorchValueStep), 1023 - myP_THCThereshold);
                    RadTI.Update(DalleRa.Interface.Updates.ProgressBar);
                    Link.Command.Changed = true;
                    break;

                case DalleRa.Interface.Flag.Save:
                    DalleRa.Registry.SetInt(P_THCReg, "TorchValue", myP_TorchValue);
                    break;
            }
        }
        #endregion
        #region THC_StartDistance

        /// <summary>
        /// Stores myP_StartDistance, rounded to one decimal with a minimum of 1. It is saved under
        /// the key "CutDistance", so stored values are found under that key and not under the
        /// method's name.
        /// </summary>
        private void P_StartDistance(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
        {
            switch (Flag)
            {
                case DalleRa.Interface.Flag.Enabled:
                    Link.Enabled = true;
                    break;

                case DalleRa.Interface.Flag.Get:
                    Link.Value = myP_StartDistance;
                    break;

                case DalleRa.Interface.Flag.Set:
                    Link.Value = Math.Round(Math.Max(1, Link.Value), 1);
                    myP_StartDistance = Link.Value;
                    Link.Command.Changed = true;
                    break;

                case DalleRa.Interface.Flag.Save:
                    DalleRa.Registry.SetDbl(P_THCReg, "CutDistance", myP_StartDistance);
                    break;
            }
        }
        #endregion
        #region THC_TorchSensorOffset

        /// <summary>
        /// Stores myP_TouchSensorOffset with the same rule as P_SafeZ: at least 1, rounded to one
        /// decimal, saved under "TouchSensorOffset".
        /// </summary>
        private void P_TorchSensorOffset(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
        {
            switch (Flag)
            {
                case DalleRa.Interface.Flag.Enabled:
                    Link.Enabled = true;
                    break;

                case DalleRa.Interface.Flag.Get:
                    Link.Value = myP_TouchSensorOffset;
                    break;

                case DalleRa.Interface.Flag.Set:
                    Link.Value = Math.Round(Math.Max(1, Link.Value), 1);
                    myP_TouchSensorOffset = Link.Value;
                    Link.Command.Changed = true;
                    break;

                case DalleRa.Interface.Flag.Save:
                    DalleRa.Registry.SetDbl(P_THCReg, "TouchSensorOffset", myP_TouchSensorOffset);
                    break;
            }
        }
        #endregion
        #region THC_AlwaysTouch

        /// <summary>
        /// A plain boolean setting: any nonzero Link.Value sets myP_AlwaysTouch, and Get reports it
        /// as 1 or 0.
        /// </summary>
        private void P_AlwaysTouch(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
        {
            switch (Flag)
            {
                case DalleRa.Interface.Flag.Enabled:
                    Link.Enabled = true;
                    break;

                case DalleRa.Interface.Flag.Get:
                    Link.Value = myP_AlwaysTouch ? 1 : 0;
                    break;

                case DalleRa.Interface.Flag.Set:
                    myP_AlwaysTouch = Link.Value != 0;
                    Link.Command.Changed = true;
                    break;

                case DalleRa.Interface.Flag.Save:
                    DalleRa.Registry.SetBool(P_THCReg, "AlwaysTouch", myP_AlwaysTouch);
                    break;
            }
        }
        #endregion
        #region THC_TorchVoltage
        /// <summary>
        /// Shows RadPC.DirectAxisVoltage in the Label that hosts the link. It has no Set case, so
        /// the value can only be displayed.
        /// </summary>
        private void P_TorchVoltage(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
        {
            switch (Flag)
            {
                case DalleRa.Interface.Flag.Enabled:
                    Link.Enabled = true;
                    break;

                case DalleRa.Interface.Flag.Get:
                    // On the first Get, the hosting Label and the link's text are cached, and that
                    // text is used as the fixed prefix from then on. The parent must be exactly a
                    // Label, because a subclass does not pass the GetType comparison.
                    if (myP_TorchVoltageLabel == null)
                    {
                        if ((Link.Parent != null) && (Link.Parent.GetType() == typeof(Label)))
                        {
                            myP_TorchVoltageLabel = (Label)Link.Parent;
                            myP_TorchVoltageText = Link.Text;
                        }
                    }
                    P_SetTorchVoltage();
                    break;

            }
        }

        /// <summary>
        /// Rewrites the label only when the reading differs from the last one stored in
        /// myP_DirectAxisVoltage0, so repeated equal readings do no UI work. For example, a reading
        /// of 512 after 510 makes the label the cached prefix followed by "512".
        /// </summary>
        void P_SetTorchVoltage()
        {
            uint d = RadPC.DirectAxisVoltage;
            if (d == myP_DirectAxisVoltage0)
                return;
            // The last reading is stored even when no label is cached yet, so a label cached later
            // stays unchanged until the reading changes.
            myP_DirectAxisVoltage0 = d;
            if (myP_TorchVoltageLabel != null)
                myP_TorchVoltageLabel.Text = myP_TorchVoltageText + d.ToString();
        }

        #endregion
        #region P_ZFree

        /// <summary>
        /// Builds myP_ZFreePin as three pin masks indexed by Math.Sign(Arg)+1: a negative Arg gives
        /// 0, zero gives 1 and a positive Arg gives 2. The |= means several Set calls for the same
        /// sign combine their ports.
        /// </summary>
        private void P_ZFreePin(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
        {
            switch (Flag)
            {
                case DalleRa.Interface.Flag.Set:
                    myP_ZFreePin[Math.Sign(Link.Arg) + 1] |= Link.Port;
                    break;
            }
        }
        /// <summary>
        /// Records one optional sensor input per sign index, with the level it must read (Link.NC)
        /// before that direction's output may be driven. A later Set for the same index replaces
        /// the earlier one.
        /// </summary>
        private void P_ZFreeSensorPin(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
        {
            switch (Flag)
            {
                case DalleRa.Interface.Flag.Set:
                    myP_ZFreeSensorPin[Math.Sign(Link.Arg) + 1] = Link.Port;
                    myP_ZFreeSensorNC[Math.Sign(Link.Arg) + 1] = Link.NC;
                    break;
            }
        }
        /// <summary>
        /// Drives the Z-free outputs for the direction given by the sign of Link.Arg. Both pin
        /// arrays above are expected to be filled by P_ZFreePin and P_ZFreeSensorPin before this
        /// handler is used.
        /// </summary>
        private void P_ZFree(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
        {
            int I;
            switch (Flag)
            {
                case DalleRa.Interface.Flag.Enabled:
                    // Requires Online or Simulation, and neither Hold nor Emergency.
                    if ((RadPC.Status.Control & (JalreRio.Driver.Controls.Online | JalreRio.Driver.Controls.Simulation)) == 0)
                        return;
                    if ((RadPC.Status.Control & (JalreRio.Driver.Controls.Hold | JalreRio.Driver.Controls.Emergency)) != 0)
                        return;
                    I = Math.Sign(Link.Arg) + 1;
                    // A direction with no configured output pin is never enabled.
                    if (myP_ZFreePin[I]==0)
                        return;
                    // When a sensor is configured for this direction, its input must equal the
                    // recorded NC level. Otherwise the control stays disabled.
                    if (myP_ZFreeSensorPin[I] != 0)
                        if (RadPC.GetInPort(myP_ZFreeSensorPin[I]) != myP_ZFreeSensorNC[I])
                            return;
                    Link.Enabled=true;
                    break;
                case DalleRa.Interface.Flag.Get:
                    // Reports 1 when any of this direction's output pins is currently set in
                    // RadPC.OutPort.
                    Link.Value=(RadPC.OutPort & myP_ZFreePin[Math.Sign(Link.Arg)+1]) != 0 ?1:0;
                    break;

                case DalleRa.Interface.Flag.Set:
                    if (Link.Value != 0)
                    {
                        I = Math.Sign(Link.Arg) + 1;
                        // The same sensor check is repeated at the moment of switching, because
                        // the input may have changed since Enabled was evaluated. If the check
                        // fails, nothing is written.
                        if (myP_ZFreeSensorPin[I] == 0 || RadPC.GetInPort(myP_ZFreeSensorPin[I]) == myP_ZFreeSensorNC[I])
                            RadPC.SetOutPort(myP_ZFreePin[0] | myP_ZFreePin[2], myP_ZFreePin[I]);
                    }
                    else
                        RadPC.SetOutPort(myP_ZFreePin[0] | myP_ZFreePin[2], 0);
                    break;
                case DalleRa.Interface.Flag.Down:
                    I = Math.Sign(Link.Arg) + 1;
                    if (myP_ZFreeSensorPin[I] == 0 || RadPC.GetInPort(myP_ZFreeSensorPin[I]) == myP_ZFreeSensorNC[I])
                        RadPC.SetOutPort(myP_ZFreePin[0] | myP_ZFreePin[2], myP_ZFreePin[I]);
                    RadTI.Update(DalleRa.Interface.Updates.Outports);
                    break;
                case DalleRa.Interface.Flag.Up:
                    // Releasing the control clears the outputs through the same combined pins, so
                    // Z-free output lasts only while the control is held.
                    RadPC.SetOutPort(myP_ZFreePin[0] | myP_ZFreePin[2], 0);
                    break;
            }
        }
        #endregion

        #region P_SheetAlign

        /// <summary>
        /// Aligns the workpiece from two saved points. The first point becomes the reference, and
        /// the line from the first point to the second sets the XY rotation of the loaded file.
        /// </summary>
        private void P_SheetAlign(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
        {
            switch (Flag)
            {
                case DalleRa.Interface.Flag.Enabled:
                    // Requires no Emergency, Hold, AxesAlarm or Homing, no jog or run in progress,
                    // a nonzero MainPath.Status, and at least two entries in mySavePoint.
                    if ((RadPC.Status.Control & (JalreRio.Driver.Controls.Emergency | JalreRio.Driver.Controls.Hold | JalreRio.Driver.Controls.AxesAlarm)) != 0)
                        return;
                    if ((byte)(RadPC.Status.Jog | RadPC.Status.Run)!=0)
                        return;
                    if ((RadPC.Status.Control & JalreRio.Driver.Controls.Homing) != 0)
                        return;
                    if (RadPC.MainPath.Status == 0)
                        return;
                    if (mySavePoint.Count < 2)
                        return;
                    Link.Enabled=true;
                    break;
                case DalleRa.Interface.Flag.Down:
                    {
                        double[] P0 = mySavePoint[0];
                        double[] P1 = mySavePoint[1];
                        if (P0 == P1)
                            return;
                        for (int I = 0; I < RadPC.MainPath.AxisCount; I++)
                            SetReference(I, P0[RadPC.MainPath.Axes[I].Index]);
                        int IX = DalleRa.Interface.GetAxisIndex("X");
                        int IY = DalleRa.Interface.GetAxisIndex("Y");
                        RadTI.TransformXYEnable = true;
                        // The angle is Atan2 of the Y and X differences, scaled by R2D. For
                        // example, P0 = (0, 0) and P1 = (10, 10) give Atan2(10, 10) = π/4 before
                        // scaling.
                        RadTI.TransformXYAngle = Convert.ToSingle(Math.Atan2(P1[IY] - P0[IY], P1[IX] - P0[IX]) * R2D);
                        // The scale is reset to 1:1, so alignment applies only a rotation.
                        RadTI.TransformXYScale = new PointF(1f, 1f);
                        // The current file is reopened so the new transform is applied to it. With
                        // no file name, only the reference and display are refreshed.
                        if (RadTI.FileName.Length > 0)
                            OpenFile(RadTI.FileName, true, false);
                        RefreshReference();
                        RadTI.Update(DalleRa.Interface.Updates.File | DalleRa.Interface.Updates.ToolPath);
                    }
                    break;
            }
        }
        #endregion

        #region P_Jog

        #region P_Jog
        /// <summary>
        /// Moves the axes listed in Link.Axis in the way P_myJogMode selects. Down starts motion,
        /// Up stops continuous motion and Timer calls RadPC.Run.
        /// </summary>
        private void P_Jog(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
        {
            if (Link == null)
                return;
            switch (Flag)
            {
                case DalleRa.Interface.Flag.Enabled:
                    // Enabled succeeds only if every check passes. The controller must be online
                    // or simulating, with no Emergency, Hold or AxesAlarm, and the link's axes
                    // must not be in use by a running main path. All masked axes must be enabled.
                    if ((RadPC.Status.Control & (JalreRio.Driver.Controls.Online | JalreRio.Driver.Controls.Simulation)) == 0)
                        return;
                    if ((RadPC.Status.Control & (JalreRio.Driver.Controls.Emergency | JalreRio.Driver.Controls.Hold)) != 0)
                        return;
                    if ((RadPC.Status.Control & JalreRio.Driver.Controls.AxesAlarm) != 0)
                        return;
                    if (((RadPC.Status.Control & JalreRio.Driver.Controls.Running) != 0) && (((byte)Link.Mask & (byte)RadPC.MainPath.AxesMask) != 0))
                        return;
                    if (((byte)RadPC.Status.Enabled & (byte)Link.Mask) != (byte)Link.Mask)
                        return;

                    // When myHomeNecessary is above 1, jogging waits until homing has completed.
                    if ((myHomeNecessary > 1) && ((RadPC.Status.Control & JalreRio.Driver.Controls.HomeDone) == 0))
                        return;

                    if (Link.Axis == null)
                        return;
                    foreach (DalleRa.Interface.LAxis A in Link.Axis)
                    {
                        // For each axis, the limit flag on the side given by its sign must be
                        // clear for the link's mask, and the axis bit must be set in JogMask. The
                        // shift binds tighter than &, so the test is JogMask & (1 << Index).
                        if (((A.Sign<0?(byte)RadPC.Status.LimitN: (byte)RadPC.Status.LimitP) & (byte)Link.Mask)!=0)
                            return;
                        if (((byte)JogMask & 1 << A.Index) == 0)
                            return;
                    }
                    if (Link.Command.TempBool)
                        return;
                    // The axis that RadPC reports as the direct axis cannot be jogged from this
                    // link.
                    if (Link.Index == RadPC.GetDirectAxis())
                        return;
                    Link.Enabled = true;
                    break;
                case DalleRa.Interface.Flag.Down:
                    // cut holds myP_CutPin only if that output is currently on. While it is on,
                    // every mode moves at myP_CutVelocity instead of the jog velocity.
                    JalreRio.Driver.IOPin cut = (RadPC.OutPort & myP_CutPin) != 0 ? myP_CutPin : (JalreRio.Driver.IOPin)0;
                    switch (P_myJogMode)
                    {
                        case JogModes.Continuous:
                            foreach (DalleRa.Interface.LAxis A in Link.Axis)
                            {
                                // Continuous mode clears the displacement start with NaN and moves
                                // toward ±Extream until Up stops it. The speed is the axis jog
                                // velocity scaled by myJogFeedV.
                                myP_DisplaceReference[A.Index] = double.NaN;
                                RadPC.Jog(A.Index, A.Sign * Extream, cut != 0 ? myP_CutVelocity : myJogVelocity[A.Index] * myJogFeedV);
                            }
                            break;
                        case JogModes.DisplaceReference:
                            foreach (DalleRa.Interface.LAxis A in Link.Axis)
                            {
                                // NaN marks that no start is recorded, so only the first press
                                // after another mode stores the axis location. Later presses keep
                                // that original start.
                                if (double.IsNaN(myP_DisplaceReference[A.Index]))
                                    myP_DisplaceReference[A.Index] = RadPC.Axes[A.Index].Location;
                                RadPC.Jog(A.Index, A.Sign * Extream, cut != 0 ? myP_CutVelocity : myJogVelocity[A.Index] * myJogFeedV);
                            }
                            break;
                        case JogModes.Step:
                            foreach (DalleRa.Interface.LAxis A in Link.Axis)
                            {
                                // Step mode moves a fixed distance of myJogStep times myJogFeedS.
                                // It uses the unscaled jog velocity, and Up does not stop it.
                                myP_DisplaceReference[A.Index] = double.NaN;
                                if (A.Sign > 0)
                                {
                                    RadPC.Jog(A.Index, myJogStep[A.Index] * myJogFeedS, cut != 0 ? myP_CutVelocity : myJogVelocity[A.Index]);
                                }
                                else
                                {
                                    RadPC.Jog(A.Index, -myJogStep[A.Index] * myJogFeedS, cut != 0 ? myP_CutVelocity : myJogVelocity[A.Index]);
                                }
                            }
                            break;
                    }
                    break;

                case DalleRa.Interface.Flag.Up:
                    if (P_myJogMode != JogModes.Step)
                        foreach (DalleRa.Interface.LAxis A in Link.Axis)
                            RadPC.Stop(A.Index);
                    break;
                case DalleRa.Interface.Flag.Timer:
                    RadPC.Run();
                    break;
            }
        }
        #endregion
        #region P_JogMode
        /// <summary>
        /// Cycles the jog mode on each press and shows the new mode on the button and in the
        /// progress bar text. Save persists the mode as its integer value.
        /// </summary>
        private void P_JogMode(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
        {
            switch (Flag)
            {
                case DalleRa.Interface.Flag.Enabled:
                    Link.Enabled = true;
                    if (Link != null)
                        P_RefreshJogMode(Link);
                    break;

                case DalleRa.Interface.Flag.Down:
                    string tstr;
                    // The order is Continuous, then Step, then DisplaceReference when
                    // myC_JogDisplace is set (otherwise Continuous), then back to Continuous. Any
                    // unknown mode resets to Continuous.
                    switch (P_myJogMode)
                    {
                        case JogModes.Continuous:
                            tstr = "Step";
                            P_myJogMode = JogModes.Step;
                            break;

                        case JogModes.Step:
                            if (myC_JogDisplace)
                            {
                                tstr = "Displace Reference";
                                P_myJogMode = JogModes.DisplaceReference;
                            }
                            else
                            {
                                tstr = "Continuous";
                                P_myJogMode = JogModes.Continuous;
                            }
                            break;

                        case JogModes.DisplaceReference:
                            tstr = "Continuous";
                            P_myJogMode = JogModes.Continuous;
                            break;

                        default:
                            tstr = "Continuous";
                            P_myJogMode = JogModes.Continuous;
                            break;
                    }

                    P_RefreshJogMode(Link);

                    RadTI.ProgressBar.SetText(DalleRa.Interface.MSG(tstr));
                    RadTI.Update(DalleRa.Interface.Updates.ProgressBar);
                    Link.Command.Changed = true;
                    break;
                case DalleRa.Interface.Flag.Save:
                    P_Reg.SetValue("JogMode",((int) P_myJogMode).ToString());
                    break;
            }
        }
    
        /// <summary>
        /// Sets the button image, and Link.UImage, to match P_myJogMode. The parent must be exactly
        /// a Button, and a mode outside the three listed leaves the image unchanged.
        /// </summary>
        private void P_RefreshJogMode(Interface.Link Link)
        {
            if (Link.Parent != null && Link.Parent.GetType() == typeof(System.Windows.Forms.Button))
                
            {
                System.Windows.Forms.Button B=(System.Windows.Forms.Button) Link.Parent;
                switch (P_myJogMode)
                {
                    case JogModes.Continuous:
                        B.Image = Link.UImage = CAMPro.Properties.Resources.R_Continuous;
                        break;
                    case JogModes.Step:
                        B.Image = Link.UImage = CAMPro.Properties.Resources.R_Incremental;
                        break;
                    case JogModes.DisplaceReference:
                        B.Image = Link.UImage = CAMPro.Properties.Resources.R_ContinuousOffset;
                        break;
                }
            }
        }
        #endregion

        #region P_CutVelocity

        /// <summary>
        /// Stores myP_CutVelocity, which P_Jog uses whenever the cut output is on. Changes are
        /// blocked during homing, running or jogging.
        /// </summary>
        private void P_CutVelocity(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
        {
            switch (Flag)
            {
                case DalleRa.Interface.Flag.Enabled:
                    if ((RadPC.Status.Control & JalreRio.Driver.Controls.Homing) != 0)
                        return;
                    if ((JalreRio.Driver.Controls)((byte)RadPC.Status.Run | (byte)RadPC.Status.Jog) != 0)
                        return;
                    Link.Enabled = true;
                    break;

                case DalleRa.Interface.Flag.Get:
                    Link.Value = myP_CutVelocity;
                    break;

                case DalleRa.Interface.Flag.Set:
                    // Clamped between 0.01 and the main path's maximum velocity, then rounded to
                    // two decimals. For example, 0 becomes 0.01.
                    Link.Value = Math.Round(Math.Min(Math.Max(0.01, Link.Value), RadPC.MainPath.MaxVelocity), 2);  
                    myP_CutVelocity = (float)Link.Value;
                    Link.Command.Changed = true;
                    break;
                
                case DalleRa.Interface.Flag.Save:
                    DalleRa.Registry.SetDbl(P_Reg, "CutVelocity", myP_CutVelocity);
                    break;
            }
        }
        #endregion

        #region P_BevelAngle
        /// <summary>
        /// Reads and writes DXFConverter.Bevel directly. Initialize loads it from "BevelAngle" with
        /// a default of 0.
        /// </summary>
        private void P_Bevel(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
        {
            switch (Flag)
            {
                case DalleRa.Interface.Flag.Enabled:
                    Link.Enabled = true;
                    break;

                case DalleRa.Interface.Flag.Get:
                    Link.Value = DXFConverter.Bevel;
                    break;

                case DalleRa.Interface.Flag.Set:
                    // Clamped to 0 through 60 degrees and rounded to two decimals. For example,
                    // 75.123 becomes 60 and -3 becomes 0.
                    Link.Value = Math.Round(Math.Min(Math.Max(0, Link.Value), 60.0), 2);  
                    DXFConverter.Bevel = (float)Link.Value;
                    Link.Command.Changed = true;
                    break;
                
                case DalleRa.Interface.Flag.Initialize:
                    DXFConverter.Bevel = DalleRa.Registry.GetDbl(P_Reg, "BevelAngle", 0);
                    break;
                    case DalleRa.Interface.Flag.Save:
                    DalleRa.Registry.SetDbl(P_Reg, "BevelAngle", DXFConverter.Bevel);
                    break;
            }
        }
        #endregion


        #region P_Ring
        /// <summary>
        /// Sets up the ring-scan feature: it opens the "Ring" subkey, registers the ring commands
        /// and subscribes to the park, run-condition and real-time events. Each call adds the event
        /// handlers again, so it is meant to run once.
        /// </summary>
        void InitRing()
        {
            
            Ring_Reg = MainForm.Machine.CreateSubKey("Ring");
            ParkDone += new ParkDoneEvent(Ring_ParkDone);
            // The Link for R-RingScan is kept because Ring_ParkDone passes it to RadTI.Capture.
            myRingScan = new DalleRa.Interface.Link(RadTI.AddCommand("R-RingScan", new DalleRa.Interface.Method(Ring_Scan), DalleRa.Interface.CommandType.Button));
            RadTI.AddCommand("R-RingStep", new DalleRa.Interface.Method(Ring_Step), DalleRa.Interface.CommandType.Parameter);
            RadTI.AddCommand("R-RingSmooth", new DalleRa.Interface.Method(Ring_Smooth), DalleRa.Interface.CommandType.Parameter);
            RadTI.AddCommand("R-PenUp", new DalleRa.Interface.Method(Ring_PenUp), DalleRa.Interface.CommandType.Parameter);
            RadTI.AddCommand("R-ScanVelocity", new DalleRa.Interface.Method(Ring_ScanVelocity), DalleRa.Interface.CommandType.Parameter);
            RadTI.AddCommand("R-Feed", new DalleRa.Interface.Method(Ring_Feed), DalleRa.Interface.CommandType.Parameter);

            RadTI.AddCommand("R-Depth", new DalleRa.Interface.Method(Ring_Depth), DalleRa.Interface.CommandType.Parameter);
            RadTI.AddCommand("R-DepthStep", new DalleRa.Interface.Method(Ring_DepthStep), DalleRa.Interface.CommandType.Parameter);
            RadTI.AddCommand("R-Overlap", new DalleRa.Interface.Method(Ring_Overlap), DalleRa.Interface.CommandType.Parameter);

            RadTI.AddCommand("R-GenerateGCode", new DalleRa.Interface.Method(Ring_GenerateGCode), DalleRa.Interface.CommandType.Button);

            RadTI.AddCommand("R-SpindleSpeedEnd", new DalleRa.Interface.Method(Ring_SpindleSpeedEnd), DalleRa.Interface.CommandType.Parameter);
            RadTI.AddCommand("R-SpindleSpeedStart", new DalleRa.Interface.Method(Ring_SpindleSpeedStart), DalleRa.Interface.CommandType.Parameter);


            // Ring_Initialize is registered with CommandType.Initialize, which is where the ring
            // fields are loaded and myRingPoints is created.
            RadTI.AddCommand("Ring-Initialize", new DalleRa.Interface.Method(Ring_Initialize), DalleRa.Interface.CommandType.Initialize);
            RunExtraCondition += new RunExtraConditionEvent(CRing_RunExtraCondition);
            RadPC.RealTime += new JalreRio.Driver.RealTimeEvent(Ring_RealTime);
        }

        /// <summary>
        /// Allows a run only in simulation or at register level ClassM1.
        /// </summary>
        bool CRing_RunExtraCondition()
        {
            return ((Simulation ) || (RadPC.RegisterLevel == (int)JalreRio.Driver.Registeration.ClassM1 ));
        }

        /// <summary>
        /// Applies each real-time Extra value to whichever analog outputs are selected in
        /// mySpindleSpeedPin, scaled by 0.0001. For example, an Extra of 5000 sets 0.5.
        /// </summary>
        void Ring_RealTime(double Velocity, double[] Location, short Extra)
        {
            if ((mySpindleSpeedPin & JalreRio.Driver.Analog.Analog1) != 0)
                RadPC.SetBufferdAnalog(JalreRio.Driver.Analog.Analog1, Extra*0.0001);
            if ((mySpindleSpeedPin & JalreRio.Driver.Analog.Analog2) != 0)
                RadPC.SetBufferdAnalog(JalreRio.Driver.Analog.Analog2, Extra*0.0001);
        }

        /// <summary>
        /// After parking, starts a capture using the pen-down displacement, scan velocity,
        /// myRingScan link and surface detector settings.
        /// </summary>
        void Ring_ParkDone()
        {
            RadTI.Capture(1, myRing_PenDown,myRing_ScanVelocity, -1, myRingScan, mySurfaceDetectorPinNC, mySurfaceDetectorPin);
        }

        void Ring_Initialize(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag)
        {
            switch (Flag)
            {
                case DalleRa.Interface.Flag.Initialize:
                    // Each value is read with a default and a list of offered choices. For
                    // example, Step defaults to 2.0 when nothing is stored.
                    myRing_Step = DalleRa.Registry.GetDbl(Ring_Reg, "Step", 2.0, "0.5|1|2|5|10");
                    myRing_PenUp = DalleRa.Registry.GetDbl(Ring_Reg, "PenUp", 5.0, "5|10|15|20|30");
                    myRing_PenDown = DalleRa.Registry.GetDbl(Ring_Reg, "SensorDisplace",-20.0, "-10|-20|-30|-40|-50");
                    myRing_ScanVelocity = DalleRa.Registry.GetFloat(Ring_Reg, "ScanVelocity", 5, "1|2|5|10|15|20|30");
                    myRing_Feed = DalleRa.Registry.GetFloat(Ring_Reg, "Feed", 0.5f, "0.1|0.2|0.5|1|2|5|10");
                    myRing_Smooth = DalleRa.Registry.GetFloat(Ring_Reg, "Smooth", 10, "1|5|10|20|30|50");
                    myRing_Depth = DalleRa.Registry.GetFloat(Ring_Reg, "Depth", 0.5f, "0.1|0.25|0.5|0.75|1.0|1.5|2.0|3.0");
                    myRing_DepthStep = DalleRa.Registry.GetFloat(Ring_Reg, "DepthStep", 0.25f, "0.1|0.25|0.5|0.75|1.0");
                    myRing_Overlap = DalleRa.Registry.GetFloat(Ring_Reg, "Overlap", 5, "0|1|2|5|10");
                    // ECoefficient is 10000 divided by the spindle maximum speed, so 20000 gives
                    // 0.5. A zero maximum speed gives infinity, because double division does not
                    // throw.
                    RadTI.ECoefficient = (float) (10000.0 / mySpindleMaxSpeed);
                    myRing_ESS=DalleRa.Registry.GetInt(Ring_Reg,"SpindleSpeedEnd",2000);
                    myRing_SSS = DalleRa.Registry.GetInt(Ring_Reg, "SpindleSpeedStart", 1000);
                    // A new list replaces any points gathered earlier.
                    myRingPoints=new List<PointF>();
                    break;
            }
        }       
        #endregion
        #endregion
        #endregion
    }
    #endregion
}
