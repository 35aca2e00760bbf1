/*
 * Controls a set of machine outputs (a holder, a feeder holder, a feeder fixer, a feeder motor and
 * a Z output) and builds two automatic motion sequences that switch those outputs while axes move.
 * InitCloth registers every handler by name with RadTI, and C_Initialize later loads timing and
 * feeder settings from the "Cloth" registry subkey and turns each on/off link into a sub M-code
 * id. The Feeder and Cutter handlers rebuild the shared DisplaceTP path from lines and interrupts
 * that use those ids, then hand it to RadPC.Run. The Timer cases call RadPC.Run again once a delay
 * has passed or a Z sensor condition holds. Pin masks, JogMask and DisplaceTP are shared across
 * the handlers.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using JalreRio;
using DalleRa;

namespace GalneVia
{
    public partial class Controller
    {
        /// <summary>
        /// C-Initialize is registered last. C_Initialize looks up links such as "C-Holder,1" by
        /// these command names, so the commands above must already exist when it runs.
        /// </summary>
        private void InitCloth()
        {
            // Every value C_Initialize reads comes from this subkey of MainForm.Machine.
            CL_Reg = MainForm.Machine.CreateSubKey("Cloth");
            RadTI.AddCommand("C-HolderPin", C_HolderPin);
            RadTI.AddCommand("C-FeederHolderPin", C_FeederHolderPin);
            RadTI.AddCommand("C-FeederFixerPin", C_FeederFixerPin);
            RadTI.AddCommand("C-FeederMotorPin", C_FeederMotorPin);
            // Only the button commands below that are given CommandLife.Permanent pass a fourth
            // argument; FeederFixer, FeederMotor and Cutter use the three-argument form.
            RadTI.AddCommand("C-FeederHolder", C_FeederHolder, Interface.CommandType.Button, Interface.CommandLife.Permanent);
            RadTI.AddCommand("C-Holder", C_Holder, Interface.CommandType.Button, Interface.CommandLife.Permanent);
            RadTI.AddCommand("C-FeederFixer", C_FeederFixer, Interface.CommandType.Button);
            RadTI.AddCommand("C-FeederMotor", C_FeederMotor, Interface.CommandType.Button);
            RadTI.AddCommand("C-Feeder", C_Feeder, Interface.CommandType.Button, Interface.CommandLife.Permanent);
            RadTI.AddCommand("C-Cutter", C_Cutter, Interface.CommandType.Button);
            // One command name feeds two sensor slots; C_ZSensorPin uses Link.Arg to choose slot 0
            // or slot 1.
            RadTI.AddCommand("C-ZSensorPin", C_ZSensorPin, Interface.CommandType.InPort);
            RadTI.AddCommand("C-ZPin", C_ZPin);
            RadTI.AddCommand("C-ZManual", C_ZManual, Interface.CommandType.Parameter);
            RadTI.AddCommand("C-Z", C_Z, Interface.CommandType.Button, Interface.CommandLife.Permanent);
            // AutoOptionCloth runs whenever AutoOption is raised, and C_HomeOption joins
            // HomeOption, so outputs are reset on both paths.
            AutoOption += AutoOptionCloth;
            HomeOption += C_HomeOption;
            RadTI.AddCommand("C-Initialize", C_Initialize, Interface.CommandType.Initialize);
        }

        /// <summary>
        /// Does nothing unless the flag is Initialize. The delays read here are compared against
        /// Link.Time in the Timer cases. The sub M-code ids it creates are needed by Feeder and
        /// Cutter, so those must not run before this.
        /// </summary>
        private void C_Initialize(Interface.Link Link, Interface.Flag Flag)
        {
            if (Flag != Interface.Flag.Initialize) return;
            // The third argument is the value given for each key here: 500 for Z, 1000 for the
            // feeder, holder and fixer delays, 20 for feeder velocity, 0 for offset and 200 for
            // displacement.
            myC_ZDelay = Registry.GetInt(CL_Reg, "C-ZDelay", 500);
            myC_FeederDelay = Registry.GetInt(CL_Reg, "C-FeederDelay", 1000);
            myC_HolderDelay = Registry.GetInt(CL_Reg, "C-HolderDelay", 1000);
            myC_FeederFixerDelay = Registry.GetInt(CL_Reg, "C-FeederFixerDelay", 1000);
            myC_FeederVelocity = Registry.GetFloat(CL_Reg, "C-FeederVelocity", 20);
            myC_FeederOffset = Registry.GetDbl(CL_Reg, "C-FeederOffset", 0);
            myC_FeederOffset = Registry.GetDbl(CL_Reg, "C-FeederOffset", 0);
            myC_FeederDisplace = Registry.GetDbl(CL_Reg, "C-FeederDisplace", 200);
            // Each "name,arg" link becomes an int id; AddInterrupt in Feeder and Cutter replays
            // the link mid-path. The ",1" links pair with the "On"/"Down" fields and the ",0"
            // links with "Off"/"Up".
            MC_C_HolderOn = RadTI.AddSubMCode(RadTI.GetLink("C-Holder,1"));
            MC_C_HolderOff = RadTI.AddSubMCode(RadTI.GetLink("C-Holder,0"));
            MC_C_FeederHolderOn = RadTI.AddSubMCode(RadTI.GetLink("C-FeederHolder,1"));
            MC_C_FeederHolderOff = RadTI.AddSubMCode(RadTI.GetLink("C-FeederHolder,0"));
            MC_C_FeederFixerOn = RadTI.AddSubMCode(RadTI.GetLink("C-FeederFixer,1"));
            MC_C_FeederFixerOff = RadTI.AddSubMCode(RadTI.GetLink("C-FeederFixer,0"));
            MC_C_FeederMotorOn = RadTI.AddSubMCode(RadTI.GetLink("C-FeederMotor,1"));
            MC_C_FeederMotorOff = RadTI.AddSubMCode(RadTI.GetLink("C-FeederMotor,0"));
            MC_C_ZDown = RadTI.AddSubMCode(RadTI.GetLink("C-Z,1"));
            MC_C_ZUp = RadTI.AddSubMCode(RadTI.GetLink("C-Z,0"));
        }

        /// <summary>
        /// Returns true on every call; the outputs are only touched when Done is false.
        /// </summary>
        private bool C_HomeOption(bool Done)
        {
            if (!Done)
            {
                Platform.Cursor = Cursors.WaitCursor;
                // The three pin masks are OR-ed together, so one call switches the feeder holder,
                // Z and holder outputs together. This is the same argument order the handlers
                // below use for their zero/off case.
                RadPC.SetOutPort(myC_FeederHolderPin | myC_ZPin | myC_HolderPin, 0);
                // Blocks the calling thread for 500 ms while the wait cursor shows, before the
                // cursor is restored.
                Thread.Sleep(500);
                Platform.Cursor = Cursors.Default;
            }
            return true;
        }

        /// <summary>
        /// When Run is false, the feeder holder and motor outputs are switched to their off state.
        /// The indicator refresh happens in both cases.
        /// </summary>
        private void AutoOptionCloth(bool Run)
        {
            if (!Run) RadPC.SetOutPort(myC_FeederHolderPin | myC_FeederMotorPin, 0);
            RadTI.Update(Interface.Updates.Enabled | Interface.Updates.Indicators);
        }

        #region Options

        /// <summary>
        /// Uses |= so repeated Set calls collect every configured port into one mask, and later
        /// on/off calls switch all of them together. The pin handlers below behave the same way.
        /// </summary>
        private void C_HolderPin(Interface.Link Link, Interface.Flag Flag)
        {
            if (Flag == Interface.Flag.Set) myC_HolderPin |= Link.Port;
        }

        private void C_FeederHolderPin(Interface.Link Link, Interface.Flag Flag)
        {
            if (Flag == Interface.Flag.Set) myC_FeederHolderPin |= Link.Port;
        }

        private void C_FeederFixerPin(Interface.Link Link, Interface.Flag Flag)
        {
            if (Flag == Interface.Flag.Set) myC_FeederFixerPin |= Link.Port;
        }

        private void C_FeederMotorPin(Interface.Link Link, Interface.Flag Flag)
        {
            if (Flag == Interface.Flag.Set) myC_FeederMotorPin |= Link.Port;
        }

        #endregion Options

        #region Holder

        /// <summary>
        /// Switches the holder output and also changes JogMask: holder on removes AxisFlag.X from
        /// JogMask, and holder off adds it back.
        /// </summary>
        private void C_Holder(Interface.Link Link, Interface.Flag Flag)
        {
            switch (Flag)
            {
                // Link.Enabled is set only when every check passes: the driver is online or
                // simulating, with no Hold or Emergency, and no jog or run in progress. Any
                // failing check returns early without touching Link.Enabled. The same checks
                // appear in the other output handlers below.
                case Interface.Flag.Enabled:
                    if ((RadPC.Status.Control & (Driver.Controls.Online | Driver.Controls.Simulation)) == 0) return;
                    if ((RadPC.Status.Control & (Driver.Controls.Hold | Driver.Controls.Emergency)) != 0) return;
                    if ((RadPC.Status.Jog | RadPC.Status.Run) != 0) return;
                    Link.Enabled = true; return;

                case Interface.Flag.Get:
                    // Reports 1 when any bit of the holder mask is set in RadPC.OutPort, and 0
                    // when none is.
                    Link.Value = (RadPC.OutPort & myC_HolderPin) == 0 ? 0 : 1;
                    break;

                case Interface.Flag.Set:
                    // A non-zero Value passes the pin as the second SetOutPort argument, which Get
                    // then reads back as 1. Zero passes it as the first argument, which Get reads
                    // as 0.
                    if (Link.Value != 0)
                    {
                        RadPC.SetOutPort(0, myC_HolderPin);
                        JogMask &= ~Driver.AxisFlag.X;
                    }
                    else
                    {
                        RadPC.SetOutPort(myC_HolderPin, 0);
                        JogMask |= Driver.AxisFlag.X;
                    }
                    // Enabled is refreshed as well as Indicators, so other controls can react to
                    // the holder's new state.
                    RadTI.Update(Interface.Updates.Enabled | Interface.Updates.Indicators);
                    break;

                // Down uses Link.Arg rather than Link.Value, so the interrupt links "C-Holder,1"
                // and "C-Holder,0" select on or off through their argument.
                case Interface.Flag.Down:
                    if (Link.Arg != 0)
                    {
                        RadPC.SetOutPort(0, myC_HolderPin);
                        JogMask &= ~Driver.AxisFlag.X;
                    }
                    else
                    {
                        RadPC.SetOutPort(myC_HolderPin, 0);
                        JogMask |= Driver.AxisFlag.X;
                    }
                    RadTI.Update(Interface.Updates.Enabled | Interface.Updates.Indicators);
                    break;

                // Releasing the button always returns the holder to off and adds X back to
                // JogMask, whatever Down chose.
                case Interface.Flag.Up:
                    RadPC.SetOutPort(myC_HolderPin, 0);
                    JogMask |= Driver.AxisFlag.X;
                    RadTI.Update(Interface.Updates.Enabled | Interface.Updates.Indicators);
                    break;

                case Interface.Flag.Timer:
                    // Resumes the run only once Link.Time has reached myC_HolderDelay. Until then,
                    // each Timer call does nothing.
                    if (Link.Time >= myC_HolderDelay) RadPC.Run();
                    break;
            }
        }

        #endregion Holder

        #region FeederHolder

        /// <summary>
        /// Same pattern as C_Holder for the feeder holder pin, but without the JogMask change, so
        /// only Indicators are refreshed.
        /// </summary>
        private void C_FeederHolder(Interface.Link Link, Interface.Flag Flag)
        {
            switch (Flag)
            {
                case Interface.Flag.Enabled:
                    if ((RadPC.Status.Control & (Driver.Controls.Online | Driver.Controls.Simulation)) == 0) return;
                    if ((RadPC.Status.Control & (Driver.Controls.Hold | Driver.Controls.Emergency)) != 0) return;
                    if ((RadPC.Status.Jog | RadPC.Status.Run) != 0) return;
                    Link.Enabled = true; return;

                case Interface.Flag.Get:
                    Link.Value = (RadPC.OutPort & myC_FeederHolderPin) == 0 ? 0 : 1;
                    break;

                case Interface.Flag.Set:
                    if (Link.Value != 0) RadPC.SetOutPort(0, myC_FeederHolderPin);
                    else RadPC.SetOutPort(myC_FeederHolderPin, 0);
                    RadTI.Update(Interface.Updates.Indicators);
                    break;

                case Interface.Flag.Down:
                    if (Link.Arg != 0) RadPC.SetOutPort(0, myC_FeederHolderPin);
                    else RadPC.SetOutPort(myC_FeederHolderPin, 0);
                    RadTI.Update(Interface.Updates.Indicators);
                    break;

                case Interface.Flag.Up:
                    RadPC.SetOutPort(myC_FeederHolderPin, 0);
                    RadTI.Update(Interface.Updates.Indicators);
                    break;

                case Interface.Flag.Timer:
                    // The feeder holder waits for myC_FeederDelay before RadPC.Run is called.
                    if (Link.Time >= myC_FeederDelay) RadPC.Run();
                    break;
            }
        }

        #endregion FeederHolder

        #region FeederFixer

        /// <summary>
        /// Same on/off pattern for the feeder fixer pin. Its Timer gate uses myC_FeederFixerDelay.
        /// </summary>
        private void C_FeederFixer(Interface.Link Link, Interface.Flag Flag)
        {
            switch (Flag)
            {
                case Interface.Flag.Enabled:
                    if ((RadPC.Status.Control & (Driver.Controls.Online | Driver.Controls.Simulation)) == 0) return;
                    if ((RadPC.Status.Control & (Driver.Controls.Hold | Driver.Controls.Emergency)) != 0) return;
                    if ((RadPC.Status.Jog | RadPC.Status.Run) != 0) return;
                    Link.Enabled = true; return;

                case Interface.Flag.Get:
                    Link.Value = (RadPC.OutPort & myC_FeederFixerPin) == 0 ? 0 : 1;
                    break;

                case Interface.Flag.Set:
                    if (Link.Value != 0) RadPC.SetOutPort(0, myC_FeederFixerPin);
                    else RadPC.SetOutPort(myC_FeederFixerPin, 0);
                    RadTI.Update(Interface.Updates.Indicators);
                    break;

                case Interface.Flag.Down:
                    if (Link.Arg != 0) RadPC.SetOutPort(0, myC_FeederFixerPin);
                    else RadPC.SetOutPort(myC_FeederFixerPin, 0);
                    RadTI.Update(Interface.Updates.Indicators);
                    break;

                case Interface.Flag.Up:
                    RadPC.SetOutPort(myC_FeederFixerPin, 0);
                    RadTI.Update(Interface.Updates.Indicators);
                    break;

                case Interface.Flag.Timer:
                    if (Link.Time >= myC_FeederFixerDelay) RadPC.Run();
                    break;
            }
        }

        #endregion FeederFixer

        #region FeederMotor

        /// <summary>
        /// Same on/off pattern for the feeder motor pin.
        /// </summary>
        private void C_FeederMotor(Interface.Link Link, Interface.Flag Flag)
        {
            switch (Flag)
            {
                case Interface.Flag.Enabled:
                    if ((RadPC.Status.Control & (Driver.Controls.Online | Driver.Controls.Simulation)) == 0) return;
                    if ((RadPC.Status.Control & (Driver.Controls.Hold | Driver.Controls.Emergency)) != 0) return;
                    if ((RadPC.Status.Jog | RadPC.Status.Run) != 0) return;
                    Link.Enabled = true; return;

                case Interface.Flag.Get:
                    Link.Value = (RadPC.OutPort & myC_FeederMotorPin) == 0 ? 0 : 1;
                    break;

                case Interface.Flag.Set:
                    if (Link.Value != 0) RadPC.SetOutPort(0, myC_FeederMotorPin);
                    else RadPC.SetOutPort(myC_FeederMotorPin, 0);
                    RadTI.Update(Interface.Updates.Indicators);
                    break;

                case Interface.Flag.Down:
                    if (Link.Arg != 0) RadPC.SetOutPort(0, myC_FeederMotorPin);
                    else RadPC.SetOutPort(myC_FeederMotorPin, 0);
                    RadTI.Update(Interface.Updates.Indicators);
                    break;

                case Interface.Flag.Up:
                    RadPC.SetOutPort(myC_FeederMotorPin, 0);
                    RadTI.Update(Interface.Updates.Indicators);
                    break;

                case Interface.Flag.Timer:
                    // Unlike the other output handlers, Timer calls RadPC.Run with no Link.Time
                    // comparison.
                    RadPC.Run();
                    break;
            }
        }

        #endregion FeederMotor

        #region Feeder

        /// <summary>
        /// Builds and starts an automatic feed cycle along axis Link.PIndex. The sign of Link.Arg
        /// picks the direction.
        /// </summary>
        private void C_Feeder(Interface.Link Link, Interface.Flag Flag)
        {
            switch (Flag)
            {
                case Interface.Flag.Enabled:
                    if ((RadPC.Status.Control & (Driver.Controls.Online | Driver.Controls.Simulation)) == 0) return;
                    if ((RadPC.Status.Control & (Driver.Controls.Hold | Driver.Controls.Emergency)) != 0) return;
                    // On top of the usual checks, this requires homing when myHomeNecessary is
                    // non-zero, servo on, and every axis in DisplaceTP.AxesMask enabled.
                    if (myHomeNecessary != 0 && (RadPC.Status.Control & Driver.Controls.HomeDone) == 0) return;
                    if ((RadPC.Status.Jog | RadPC.Status.Run) != 0) return;
                    if ((RadPC.Status.Control & Driver.Controls.ServoOn) == 0) return;
                    if ((RadPC.Status.Enabled & DisplaceTP.AxesMask) != DisplaceTP.AxesMask) return;
                    Link.Enabled = true; return;

                case Interface.Flag.Down:
                    // Path speeds are reloaded on each press: traverse from the main path, feed
                    // from myC_FeederVelocity, and acceleration from RadTI.
                    DisplaceTP.Traverse = RadPC.MainPath.Traverse;
                    DisplaceTP.Feed = myC_FeederVelocity;
                    DisplaceTP.Acceleration = RadTI.myTraverseAcceleration;
                    // Reference is set to the current axis locations before Begin, and the targets
                    // below are built as offsets from the current location (ok and ik subtract
                    // A.Location).
                    for (int i = 0; i < DisplaceTP.AxisCount; i++) DisplaceTP.Reference[i] = DisplaceTP.Axes[i].Location;
                    DisplaceTP.Begin();

                    Axis A = DisplaceTP.Axes[Link.PIndex];
                    // ok is the remaining travel toward MaxCourse and ik is the travel toward
                    // MinCourse. With Location 100, MinCourse 0 and MaxCourse 1000, this gives ok
                    // = 900 and ik = -100.
                    double ok = A.MaxCourse - A.Location, ik = A.MinCourse - A.Location;
                    // V starts at zero for every axis, and only the PIndex entry is changed below,
                    // so the other axes get a target of zero offset.
                    double[] V = new double[DisplaceTP.AxisCount];
                    // The feed stroke length is the work-area span plus myC_FeederOffset. For
                    // example, WorkMax 700, WorkMin 100 and offset 0 give CloseTotal = 600.
                    double CloseTotal = myC_FeederOffset + RadPC.MainPath.WorkMax[Link.PIndex] - RadPC.MainPath.WorkMin[Link.PIndex];
                    // Both the feeder holder and the fixer are switched off before any motion is
                    // queued.
                    DisplaceTP.AddInterrupt(MC_C_FeederHolderOff, "");
                    DisplaceTP.AddInterrupt(MC_C_FeederFixerOff, "");
                    // The negative branch works from the MinCourse end. With Reference 0, ik =
                    // -100, Displace 200 and CloseTotal 600, the targets run 100, -100, Min(900,
                    // 500) = 500, Min(900, 700) = 700, and then back to -100.
                    if (Link.Arg < 0)
                    {
                        ik += RadPC.MainPath.Reference[Link.PIndex];
                        V[Link.PIndex] = ik + myC_FeederDisplace;
                        DisplaceTP.AddLine(V, true, "");
                        // The interrupts between lines follow this order: grip at the start point,
                        // release and run the motor over the CloseTotal stroke, then stop the
                        // motor, fix and grip before the extra FeederDisplace move.
                        DisplaceTP.AddInterrupt(MC_C_FeederHolderOn, "");
                        V[Link.PIndex] = ik;
                        DisplaceTP.AddLine(V, false, "");
                        DisplaceTP.AddInterrupt(MC_C_FeederHolderOff, "");
                        DisplaceTP.AddInterrupt(MC_C_FeederMotorOn, "");
                        // Math.Min keeps each target within ok, so a stroke longer than the
                        // remaining travel stops at MaxCourse.
                        V[Link.PIndex] = Math.Min(ok, ik + CloseTotal);
                        DisplaceTP.AddLine(V, false, "");
                        DisplaceTP.AddInterrupt(MC_C_FeederMotorOff, "");
                        DisplaceTP.AddInterrupt(MC_C_FeederFixerOn, "");
                        DisplaceTP.AddInterrupt(MC_C_FeederHolderOn, "");
                        V[Link.PIndex] = Math.Min(ok, ik + CloseTotal + myC_FeederDisplace);
                        DisplaceTP.AddLine(V, false, "");
                        DisplaceTP.AddInterrupt(MC_C_FeederHolderOff, "");
                        V[Link.PIndex] = ik;
                    }
                    else
                    {
                        // The positive branch mirrors the negative one from the MaxCourse end.
                        // With ok = 900, ik = -100, Displace 200 and CloseTotal 600, the targets
                        // are 700, 900, Max(-100, 300) = 300, Max(-100, 100) = 100, and then back
                        // to 900.
                        V[Link.PIndex] = ok - myC_FeederDisplace;
                        DisplaceTP.AddLine(V, true, "");
                        DisplaceTP.AddInterrupt(MC_C_FeederHolderOn, "");
                        V[Link.PIndex] = ok;
                        DisplaceTP.AddLine(V, false, "");
                        DisplaceTP.AddInterrupt(MC_C_FeederHolderOff, "");
                        DisplaceTP.AddInterrupt(MC_C_FeederMotorOn, "");
                        // Math.Max keeps each target at or above ik, so the stroke cannot pass
                        // MinCourse.
                        V[Link.PIndex] = Math.Max(ik, ok - CloseTotal);
                        DisplaceTP.AddLine(V, false, "");
                        DisplaceTP.AddInterrupt(MC_C_FeederMotorOff, "");
                        DisplaceTP.AddInterrupt(MC_C_FeederFixerOn, "");
                        DisplaceTP.AddInterrupt(MC_C_FeederHolderOn, "");
                        V[Link.PIndex] = Math.Max(ik, ok - CloseTotal - myC_FeederDisplace);
                        DisplaceTP.AddLine(V, false, "");
                        DisplaceTP.AddInterrupt(MC_C_FeederHolderOff, "");
                        V[Link.PIndex] = ok;
                    }
                    // The final line returns to the start point, whose value each branch set in V
                    // just before, with the flag true like the first line. The fixer is then
                    // released.
                    DisplaceTP.AddLine(V, true, "");
                    DisplaceTP.AddInterrupt(MC_C_FeederFixerOff, "");
                    DisplaceTP.End();
                    // End must be called before the path is run. Each press rebuilds DisplaceTP
                    // from Begin, so no earlier cycle's lines remain.
                    RadPC.Run(DisplaceTP, Driver.PathDirections.Forward);
                    RadTI.Update(Interface.Updates.All);
                    break;
            }
        }

        #endregion Feeder

        #region Cutter

        /// <summary>
        /// Sweeps axis Link.PIndex across its full course with the holder on and Z down, starting
        /// from whichever end is nearer.
        /// </summary>
        private void C_Cutter(Interface.Link Link, Interface.Flag Flag)
        {
            switch (Flag)
            {
                case Interface.Flag.Enabled:
                    if ((RadPC.Status.Control & (Driver.Controls.Online | Driver.Controls.Simulation)) == 0) return;
                    if ((RadPC.Status.Control & (Driver.Controls.Hold | Driver.Controls.Emergency)) != 0) return;
                    if (myHomeNecessary != 0 && (RadPC.Status.Control & Driver.Controls.HomeDone) == 0) return;
                    if ((RadPC.Status.Jog | RadPC.Status.Run) != 0) return;
                    // Unlike Feeder, this does not require ServoOn.
                    if ((RadPC.Status.Enabled & DisplaceTP.AxesMask) != DisplaceTP.AxesMask) return;
                    Link.Enabled = true; return;

                case Interface.Flag.Down:
                    DisplaceTP.Traverse = RadPC.MainPath.Traverse;
                    DisplaceTP.Feed = myC_FeederVelocity;
                    DisplaceTP.Acceleration = RadTI.myTraverseAcceleration;
                    for (int i = 0; i < DisplaceTP.AxisCount; i++) DisplaceTP.Reference[i] = DisplaceTP.Axes[i].Location;
                    DisplaceTP.Begin();

                    Axis A = DisplaceTP.Axes[Link.PIndex];
                    double[] V = new double[DisplaceTP.AxisCount];
                    // T is true when MaxCourse is the nearer end. With MinCourse 0, MaxCourse 1000
                    // and Location 700, 300 < 700 gives T = true, so the first line goes to +300
                    // (MaxCourse) and the second goes to -700 (MinCourse).
                    bool T = A.MaxCourse - A.Location < A.Location - A.MinCourse;
                    V[Link.PIndex] = (T ? A.MaxCourse : A.MinCourse) - A.Location;
                    // The first line also moves axis index 2 by 90 minus its current location. V
                    // keeps that value for the second line.
                    V[2] = 90 - DisplaceTP.Axes[2].Location;
                    DisplaceTP.AddLine(V, true, "");
                    // The holder is switched on and Z lowered only after the approach line. Z is
                    // raised and the holder released only after the sweep line.
                    DisplaceTP.AddInterrupt(MC_C_HolderOn, "");
                    DisplaceTP.AddInterrupt(MC_C_ZDown, "");
                    V[Link.PIndex] = (!T ? A.MaxCourse : A.MinCourse) - A.Location;
                    DisplaceTP.AddLine(V, true, "");
                    DisplaceTP.AddInterrupt(MC_C_ZUp, "");
                    DisplaceTP.AddInterrupt(MC_C_HolderOff, "");
                    DisplaceTP.End();
                    RadPC.Run(DisplaceTP, Driver.PathDirections.Forward);
                    RadTI.Update(Interface.Updates.All);
                    break;
            }
        }

        #endregion Cutter

        #region ZSensorPin

        /// <summary>
        /// Configures one of two Z sensor inputs. Link.Arg 0 fills slot 0, and any other Arg fills
        /// slot 1.
        /// </summary>
        private void C_ZSensorPin(Interface.Link Link, Interface.Flag Flag)
        {
            if (Flag == Interface.Flag.Set)
            {
                if (Link.Arg == 0)
                {
                    myC_ZSensorPin0 |= Link.Port;
                    // The port is OR-ed into the mask, but the NC flag is overwritten, so the last
                    // Set for a slot decides its polarity.
                    myC_ZSensorPinNC0 = Link.NC;
                }
                else
                {
                    myC_ZSensorPin1 |= Link.Port;
                    myC_ZSensorPinNC1 = Link.NC;
                }
            }
        }

        #endregion ZSensorPin

        #region ZManual

        /// <summary>
        /// A plain parameter that is always enabled. When myC_ZManual is true, a Z interrupt only
        /// resumes the run and does not switch the Z output.
        /// </summary>
        private void C_ZManual(Interface.Link Link, Interface.Flag Flag)
        {
            switch (Flag)
            {
                case Interface.Flag.Enabled:
                    Link.Enabled = true;
                    break;

                case Interface.Flag.Get:
                    Link.Value = myC_ZManual ? 1 : 0;
                    break;

                case Interface.Flag.Set:
                    // Any non-zero Value counts as true.
                    myC_ZManual = Link.Value == 0 ? false : true;
                    break;
            }
        }

        #endregion ZManual

        #region ZPin

        private void C_ZPin(Interface.Link Link, Interface.Flag Flag)
        {
            if (Flag == Interface.Flag.Set) myC_ZPin |= Link.Port;
        }

        #endregion ZPin

        #region Z

        /// <summary>
        /// Handles the Z output, both as a button and as the target of the "C-Z,1" and "C-Z,0" path
        /// interrupts.
        /// </summary>
        private void C_Z(Interface.Link Link, Interface.Flag Flag)
        {
            switch (Flag)
            {
                case Interface.Flag.Enabled:
                    // These checks are looser than the other outputs: only online or simulation
                    // and no Emergency are required, so Hold, jog or run do not disable Z.
                    if ((RadPC.Status.Control & (Driver.Controls.Online | Driver.Controls.Simulation)) == 0) return;
                    if ((RadPC.Status.Control & Driver.Controls.Emergency) != 0) return;
                    Link.Enabled = true; return;

                case Interface.Flag.Get:
                    Link.Value = (RadPC.OutPort & myC_ZPin) == 0 ? 0 : 1;
                    break;

                case Interface.Flag.Set:
                    // Value 0 passes the pin first, which Get reads back as 0. Non-zero passes it
                    // second, which Get reads as 1.
                    if (Link.Value == 0) RadPC.SetOutPort(myC_ZPin, 0);
                    else RadPC.SetOutPort(0, myC_ZPin);
                    RadTI.Update(Interface.Updates.Indicators | Interface.Updates.Outports);
                    break;

                case Interface.Flag.Down:
                    // When reached from a path interrupt with manual Z, the output is left alone
                    // and the run resumes at once. In every other case, Arg chooses the Z state.
                    if (Link.Interrupt)
                    {
                        if (myC_ZManual) RadPC.Run();
                        else
                        {
                            if (Link.Arg == 0) RadPC.SetOutPort(myC_ZPin, 0);
                            else RadPC.SetOutPort(0, myC_ZPin);
                            RadTI.Update(Interface.Updates.Indicators | Interface.Updates.Outports);
                        }
                    }
                    else
                    {
                        if (Link.Arg == 0) RadPC.SetOutPort(myC_ZPin, 0);
                        else RadPC.SetOutPort(0, myC_ZPin);
                        RadTI.Update(Interface.Updates.Indicators | Interface.Updates.Outports);
                    }
                    break;

                case Interface.Flag.Up:
                    // On interrupt, Z is lifted, the same as the other outputs are released.
                    RadPC.SetOutPort(myC_ZPin, 0);
                    RadTI.Update(Interface.Updates.Indicators | Interface.Updates.Outports);
                    break;

                // Decides when to resume after a Z move, using sensors when configured. A sensor
                // counts as active when its NC flag XOR its input is true; for example, NC true
                // with the input reading false is active.
                case Interface.Flag.Timer:
                    if (Link.Arg == 0)
                    {
                        // When the Arg 0 slot has no sensor, resuming waits for myC_ZDelay, plus
                        // slot 1 being inactive if slot 1 is configured. With only slot 0
                        // configured, it waits just for slot 0 to be active. With both configured,
                        // slot 0 must be active and slot 1 inactive.
                        if (myC_ZSensorPin0 == 0)
                        {
                            if (Link.Time > myC_ZDelay && (myC_ZSensorPin1 == 0 || !(myC_ZSensorPinNC1 ^ RadPC.GetInPort(myC_ZSensorPin1)))) RadPC.Run();
                        }
                        else if (myC_ZSensorPin1 == 0)
                        {
                            if (myC_ZSensorPinNC0 ^ RadPC.GetInPort(myC_ZSensorPin0)) RadPC.Run();
                        }
                        else
                        {
                            if (myC_ZSensorPinNC0 ^ RadPC.GetInPort(myC_ZSensorPin0) && !(myC_ZSensorPinNC1 ^ RadPC.GetInPort(myC_ZSensorPin1))) RadPC.Run();
                        }
                    }
                    else
                    {
                        // For non-zero Arg, the same rules apply with the two slots swapped.
                        if (myC_ZSensorPin1 == 0)
                        {
                            if (Link.Time > myC_ZDelay && (myC_ZSensorPin0 == 0 || !(myC_ZSensorPinNC0 ^ RadPC.GetInPort(myC_ZSensorPin0)))) RadPC.Run();
                        }
                        else if (myC_ZSensorPin0 == 0)
                        {
                            if (myC_ZSensorPinNC1 ^ RadPC.GetInPort(myC_ZSensorPin1)) RadPC.Run();
                        }
                        else
                        {
                            if (myC_ZSensorPinNC1 ^ RadPC.GetInPort(myC_ZSensorPin1) && !(myC_ZSensorPinNC0 ^ RadPC.GetInPort(myC_ZSensorPin0))) RadPC.Run();
                        }
                    }
                    break;
            }
        }

        #endregion Z

        #region Members

        /// <summary>
        /// Sub M-code ids from C_Initialize, passed to DisplaceTP.AddInterrupt by Feeder and
        /// Cutter.
        /// </summary>
        private int MC_C_HolderOn, MC_C_HolderOff;
        private int MC_C_FeederHolderOn, MC_C_FeederHolderOff;
        private int MC_C_FeederFixerOn, MC_C_FeederFixerOff;
        private int MC_C_FeederMotorOn, MC_C_FeederMotorOff;
        private int MC_C_ZDown, MC_C_ZUp;
        private Microsoft.Win32.RegistryKey CL_Reg;
        /// <summary>
        /// Compared against Link.Time in the matching Timer cases.
        /// </summary>
        private int myC_FeederDelay, myC_HolderDelay, myC_FeederFixerDelay;
        private float myC_FeederVelocity;
        /// <summary>
        /// Added to the work-area span to form CloseTotal in C_Feeder.
        /// </summary>
        private double myC_FeederOffset;
        /// <summary>
        /// Extra travel added before and after the feed stroke in C_Feeder.
        /// </summary>
        private double myC_FeederDisplace;
        /// <summary>
        /// Output masks built up with |= by the pin commands. A mask stays zero until its pin
        /// command receives Set.
        /// </summary>
        private Driver.IOPin myC_FeederHolderPin;
        private Driver.IOPin myC_HolderPin;
        private Driver.IOPin myC_FeederFixerPin;
        private Driver.IOPin myC_FeederMotorPin;
        private Driver.IOPin myC_ZPin;
        /// <summary>
        /// Each sensor mask has an NC flag that decides which input level counts as active. A zero
        /// mask makes C_Z fall back to the delay.
        /// </summary>
        private bool myC_ZSensorPinNC0;
        private Driver.IOPin myC_ZSensorPin0;
        private bool myC_ZSensorPinNC1;
        private Driver.IOPin myC_ZSensorPin1;
        private bool myC_ZManual;
        /// <summary>
        /// When non-zero, Feeder and Cutter stay disabled until the HomeDone control flag is set.
        /// </summary>
        private int myHomeNecessary;
        /// <summary>
        /// A single path object reused by both Feeder and Cutter. Each Down rebuilds it completely
        /// before running it.
        /// </summary>
        private ToolPath DisplaceTP;
        private int myC_ZDelay;
        /// <summary>
        /// Bit AxisFlag.X is removed while the holder is on and restored when it is off.
        /// </summary>
        private Driver.AxisFlag JogMask;

        public Interface RadTI;

        #endregion Members
    }
}
