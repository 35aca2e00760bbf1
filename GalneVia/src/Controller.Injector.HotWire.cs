/*
 * Handles the parameters, pins and buttons for an injector (with suction and Z-free outputs), a
 * hot wire and a laser, as part of the partial Controller class. Each handler is a
 * DalleRa.Interface.Method callback that switches on Flag. Enabled decides whether the command may
 * be used, Get and Set move a value between the Link and a field, Save writes it to the registry,
 * Down and Up react to presses, and Timer is polled with the elapsed Link.Time. Pin handlers
 * collect configured ports into mask fields, and the action handlers drive those masks with
 * RadPC.SetOutPort, passing pins to clear first and pins to set second. Timer cases show the
 * elapsed fraction on the progress bar and call RadPC.Run once the stored time is reached.
 */
namespace GalneVia
{
    using DalleRa;
    using static JalreRio.Driver;
    using static DalleRa.Interface;
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class Controller
    {
        // Methods
        private void I_InjectTime(Link Link, Flag Flag)
        {
            // Parameter handler for the inject dwell. Enabled always allows editing, and the
            // stored value is what the I_Inject Timer case compares with Link.Time when Arg is
            // nonzero.
            switch (Flag)
            {
                case Flag.Enabled:
                    Link.Enabled = true;
                    return;

                case Flag.Get:
                    Link.Value = this.myI_InjectTime;
                    return;

                case Flag.Set:
                    // Negative input is clamped to zero and the rest is rounded to a whole number,
                    // so -3.7 becomes 0 and 2.6 becomes 3. The rounded value is written back to
                    // the Link, so the display shows what was stored.
                    Link.Value = Math.Round(Math.Max(0.0, Link.Value));
                    this.myI_InjectTime = Link.Value;
                    Link.Command.Changed = true;
                    return;

                case Flag.Save:
                    Registry.SetDbl(this.I_Reg, "InjectTime", this.myI_InjectTime);
                    return;
            }
        }

        private void I_PostInjectTime(Link Link, Flag Flag)
        {
            // Same pattern as I_InjectTime, for the wait after injection. Here Set truncates to
            // int after rounding, and the I_Inject Timer uses this value when Arg is 0.
            switch (Flag)
            {
                case Flag.Enabled:
                    Link.Enabled = true;
                    return;

                case Flag.Get:
                    Link.Value = this.myI_PostInjectTime;
                    return;

                case Flag.Set:
                    Link.Value = Math.Round(Math.Max(0.0, Link.Value));
                    this.myI_PostInjectTime = (int)Link.Value;
                    Link.Command.Changed = true;
                    return;

                case Flag.Save:
                    Registry.SetDbl(this.I_Reg, "PostInjectTime", this.myI_PostInjectTime);
                    return;
            }
        }

        private void I_Inject(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Enabled:
                    // The command is enabled only when Status.Control has at least one bit of 0x81
                    // set and no bit of 0x810 set. The same two-mask test guards I_ZFree,
                    // I_Suction, H_HotWire, H_Wait and LPC_Power.
                    if (((int)this.RadPC.Status.Control & 0x81) != 0)
                    {
                        if (((int)this.RadPC.Status.Control & 0x810) == 0)
                        {
                            Link.Enabled = true;
                        }
                    }
                    return;

                case Flag.Get:
                    // Reports 1 while any inject pin is high in the RadPC.OutPort image, so the
                    // value follows the port rather than a stored flag.
                    Link.Value = (((IOPin)this.RadPC.OutPort & this.myI_InjectPin) == 0) ? 0.0 : 1.0;
                    return;

                case Flag.Set:
                    // Any nonzero value asks for injection on and zero asks for off. MyI_Inject
                    // still forces off while manual injection is active.
                    if (Link.Value != 0.0)
                    {
                        this.MyI_Inject(1);
                    }
                    else
                    {
                        this.MyI_Inject(0);
                    }
                    this.RadTI.Update(Updates.Indicators);
                    break;

                case Flag.Down:
                    // An interrupting press is ignored while manual injection is on, so the pin is
                    // left as it is.
                    if (Link.Interrupt && this.myManualInjector.Command.TempBool)
                    {
                        return;
                    }
                    // Arg 2 toggles, Arg 1 switches on and any other Arg switches off. With Arg 1
                    // the Up case switches off again, so that button acts only while held.
                    if (Link.Arg == 2)
                    {
                        this.MyI_Inject(2);
                    }
                    else if (Link.Arg == 1)
                    {
                        this.MyI_Inject(1);
                    }
                    else
                    {
                        this.MyI_Inject(0);
                    }
                    this.RadTI.Update(Updates.Indicators);
                    break;

                case Flag.Up:
                    // Only an Arg 1 release clears the pin. Toggle and off presses keep their
                    // state after release.
                    if (Link.Arg == 1)
                    {
                        this.MyI_Inject(0);
                        this.RadTI.Update(Updates.Indicators);
                    }
                    break;

                case Flag.Timer:
                    // In manual mode the wait ends at the first tick, and MyI_Inject keeps the pin
                    // off in that mode.
                    if (this.myManualInjector.Command.TempBool)
                    {
                        this.RadPC.Run();
                    }
                    else if (Link.Arg == 0)
                    {
                        // Testing the limit first also covers a zero time: with myI_PostInjectTime
                        // 0 the first tick runs, so the division below is never reached with a
                        // zero divisor.
                        if (Link.Time >= this.myI_PostInjectTime)
                        {
                            this.RadPC.Run();
                            this.RadTI.ProgressBar.SetSubProgress(0.0f);
                        }
                        else
                        {
                            // Shows the elapsed fraction; for example, 300 of 1200 gives 0.25.
                            this.RadTI.ProgressBar.SetSubProgress((float)(Link.Time / this.myI_PostInjectTime));
                        }
                    }
                    else if (Link.Time >= this.myI_InjectTime)
                    {
                        this.RadPC.Run();
                        this.RadTI.ProgressBar.SetSubProgress(0.0f);
                    }
                    else
                    {
                        this.RadTI.ProgressBar.SetSubProgress((float)(Link.Time / this.myI_InjectTime));
                    }
                    break;

                default:
                    return;
            }
        }

        private void MyI_Inject(int Value)
        {
            // Manual injection overrides every request with 0, so while it is on this call can
            // only switch the pin off.
            if (this.myManualInjector.Command.TempBool)
            {
                Value = 0;
            }
            // Value 1 sets the inject pins and 2 flips them after testing the current output
            // image. -1 and every other value clear them, and each case also sets a progress bar
            // label.
            switch (Value)
            {
                case -1:
                    this.RadPC.SetOutPort(this.myI_InjectPin, ((IOPin)0u));
                    this.RadTI.ProgressBar.SetText(DalleRa.Interface.MSG("PreInject On"));
                    break;

                case 1:
                    this.RadPC.SetOutPort(((IOPin)0u), this.myI_InjectPin);
                    this.RadTI.ProgressBar.SetText(DalleRa.Interface.MSG("Inject On"));
                    break;

                case 2:
                    // A high pin is cleared and a low pin is set, so repeated calls with 2
                    // alternate the output.
                    if (((IOPin)this.RadPC.OutPort & this.myI_InjectPin) != 0)
                    {
                        this.RadPC.SetOutPort(this.myI_InjectPin, ((IOPin)0u));
                        this.RadTI.ProgressBar.SetText(DalleRa.Interface.MSG("Inject On"));
                        break;
                    }
                    this.RadPC.SetOutPort(((IOPin)0u), this.myI_InjectPin);
                    this.RadTI.ProgressBar.SetText(DalleRa.Interface.MSG("Inject Off"));
                    break;

                default:
                    this.RadPC.SetOutPort(this.myI_InjectPin, ((IOPin)0u));
                    this.RadTI.ProgressBar.SetText(DalleRa.Interface.MSG("Inject Off"));
                    break;
            }
            this.RadTI.Update(Updates.Indicators);
        }

        private void I_ManualInject(Link Link, Flag Flag)
        {
            // Manual injection mode is kept in Link.Command.TempBool. flag stays false for a Down
            // with an Arg other than 0, 1 or 2, so such a press turns the mode off.
            bool flag = false;
            switch (Flag)
            {
                case Flag.Enabled:
                    Link.Enabled = true;
                    return;

                case Flag.Get:
                    Link.Value = Link.Command.TempBool ? 1.0 : 0.0;
                    return;

                case Flag.Set:
                    flag = Link.Value != 0.0;
                    // Trace follows the mode. Entering the mode switches the inject pin off before
                    // TempBool is stored, and since the call passes 0 the pin ends up off whatever
                    // TempBool held.
                    this.RadPC.Trace = flag;
                    if (flag)
                    {
                        this.MyI_Inject(0);
                    }
                    Link.Command.TempBool = flag;
                    this.RadTI.Update(Updates.Indicators);
                    return;

                case Flag.Down:
                    // Arg 0 clears the mode, 1 sets it and 2 toggles it from the stored TempBool.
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
                    this.RadPC.Trace = flag;
                    if (flag)
                    {
                        this.MyI_Inject(0);
                    }
                    Link.Command.TempBool = flag;
                    this.RadTI.Update(Updates.Indicators);
                    return;

                default:
                    return;
            }
        }

        private void I_ZFreePin(Link Link, Flag Flag)
        {
            if (Flag == Flag.Set)
            {
                // The index 1 + Math.Sign(Arg) puts a negative Arg in slot 0, zero in slot 1 and a
                // positive Arg in slot 2; for example, Arg -5 goes to slot 0. Each Set ORs its
                // port in, so several pins can share one slot.
                this.myI_ZFreePin[1 + Math.Sign(Link.Arg)] |= Link.Port;
            }
        }

        private void I_ZFree(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Enabled:
                    // Besides the Control mask test, the button is enabled only if some pin was
                    // configured for the slot its Arg selects.
                    if (((int)this.RadPC.Status.Control & 0x81) != 0)
                    {
                        if (((int)this.RadPC.Status.Control & 0x810) == 0)
                        {
                            if (this.myI_ZFreePin[1 + Math.Sign(Link.Arg)] != 0)
                            {
                                Link.Enabled = true;
                            }
                        }
                    }
                    return;

                case Flag.Get:
                    // Reads 1 when any pin of this Arg's slot is high in the output image.
                    Link.Value = (((IOPin)this.RadPC.OutPort & this.myI_ZFreePin[1 + Math.Sign(Link.Arg)]) != 0) ? 1.0 : 0.0;
                    return;

                case Flag.Set:
                    // Writing zero clears both direction masks, and writing nonzero drives the Arg
                    // direction, as the Read case reports 1 while those pins are set.
                    if (Link.Value == 0.0)
                    {
                        // Only slots 0 and 2 are cleared here, so pins in slot 1, from Arg 0, are
                        // not touched.
                        this.RadPC.SetOutPort(this.myI_ZFreePin[0] | this.myI_ZFreePin[2], ((IOPin)0u));
                        return;
                    }
                    this.RadPC.SetOutPort(this.myI_ZFreePin[0] | this.myI_ZFreePin[2], this.myI_ZFreePin[1 + Math.Sign(Link.Arg)]);
                    return;

                case Flag.Down:
                    // Down clears both direction slots and sets the chosen one in the same call,
                    // so the opposite direction is not left on. Up clears both.
                    this.RadPC.SetOutPort(this.myI_ZFreePin[0] | this.myI_ZFreePin[2], this.myI_ZFreePin[1 + Math.Sign(Link.Arg)]);
                    return;

                case Flag.Up:
                    this.RadPC.SetOutPort(this.myI_ZFreePin[0] | this.myI_ZFreePin[2], ((IOPin)0u));
                    return;
            }
        }

        private void I_ColorFeed(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Enabled:
                    Link.Enabled = true;
                    return;

                case Flag.Get:
                    {
                        // Link.Temp caches the feature index. 0 means not looked up yet, -1 means
                        // no match, and n above 0 means DXFFeature[n - 1].
                        if (Link.Temp == 0)
                        {
                            Link.Temp = this.I_GetColorIndex(Link);
                        }
                        if (Link.Temp > 0)
                        {
                            // FeedFactor is stored as a fraction and shown as a whole percent, so
                            // 1.2 reads back as 120.
                            Link.Value = Math.Round((double)(100f * this.RadTI.DXFFeature[Link.Temp - 1].FeedFactor));
                        }
                        return;
                    }
                case Flag.Set:
                    // Set does nothing until a Get has resolved the index, and nothing when the
                    // color had no match.
                    if (Link.Temp > 0)
                    {
                        // The percent is turned back into a fraction, so 85 becomes 0.85.
                        this.RadTI.DXFFeature[Link.Temp - 1].FeedFactor = Convert.ToSingle((double)(Link.Value * 0.01));
                        Link.Command.Changed = true;
                    }
                    return;

                case Flag.Save:
                    {
                        // Save writes the factor of every feature, not only this Link's, each
                        // under a subkey named by that feature's color.
                        foreach (DalleRa.Interface.DXFFeatures features in this.RadTI.DXFFeature)
                        {
                            Registry.SetFloat(DalleRa.Interface.DXFReg.CreateSubKey(features.Color), "FeedFactor", features.FeedFactor);
                        }
                        return;
                    }
                default:
                    return;
            }
        }

        private int I_GetColorIndex(Link Link)
        {
            // Returns a 1-based index so that 0 can mean unresolved in Link.Temp. A null Link
            // gives 0, and a missing Args array or no case-insensitive color match gives -1.
            if (Link == null)
            {
                return 0;
            }
            if (Link.Args == null)
            {
                return -1;
            }
            // Only the first argument is compared with the feature colors.
            string str = Link.Args[0];
            for (int i = 0; i < this.RadTI.DXFFeature.Length; i++)
            {
                if (str.Equals(this.RadTI.DXFFeature[i].Color, StringComparison.OrdinalIgnoreCase))
                {
                    return (i + 1);
                }
            }
            return -1;
        }

        private void I_SuctionPin(Link Link, Flag Flag)
        {
            if (Flag == Flag.Set)
            {
                // Each Set ORs another port in, so several outputs act together as the suction
                // pin.
                this.myI_SuctionPin = this.myI_SuctionPin | Link.Port;
            }
        }

        private void I_SuctionTime(Link Link, Flag Flag)
        {
            // Suction dwell time, rounded and clamped like the inject times. Unlike them, it is
            // saved with SetInt.
            switch (Flag)
            {
                case Flag.Enabled:
                    Link.Enabled = true;
                    return;

                case Flag.Get:
                    Link.Value = this.myI_SuctionTime;
                    return;

                case Flag.Set:
                    Link.Value = Math.Round(Math.Max(0.0, Link.Value));
                    this.myI_SuctionTime = (int)Link.Value;
                    Link.Command.Changed = true;
                    return;

                case Flag.Save:
                    Registry.SetInt(this.I_Reg, "SuctionTime", this.myI_SuctionTime);
                    return;
            }
        }

        private void I_Suction(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Enabled:
                    if (((int)this.RadPC.Status.Control & 0x81) != 0)
                    {
                        if (((int)this.RadPC.Status.Control & 0x810) == 0)
                        {
                            Link.Enabled = true;
                        }
                    }
                    return;

                case Flag.Get:
                    // Reports 1 while any suction pin is high in the output image.
                    Link.Value = (((IOPin)this.RadPC.OutPort & this.myI_SuctionPin) == 0) ? 0.0 : 1.0;
                    return;

                case Flag.Set:
                    if (Link.Value != 0.0)
                    {
                        this.MyI_Suction(1);
                    }
                    else
                    {
                        this.MyI_Suction(0);
                    }
                    this.RadTI.Update(Updates.Indicators);
                    break;

                case Flag.Down:
                    // Arg 2 toggles, Arg 1 switches on and any other Arg switches off.
                    if (Link.Arg == 2)
                    {
                        this.MyI_Suction(2);
                    }
                    else if (Link.Arg == 1)
                    {
                        this.MyI_Suction(1);
                        // Only the Arg 1 press passes this Link to RadPC.SetTimer, and the Up case
                        // clears suction again for that Arg.
                        this.RadPC.SetTimer(Link);
                    }
                    else
                    {
                        this.MyI_Suction(0);
                    }
                    this.RadTI.Update(Updates.Indicators);
                    break;

                case Flag.Up:
                    if (Link.Arg == 1)
                    {
                        this.MyI_Suction(0);
                        this.RadTI.Update(Updates.Indicators);
                    }
                    break;

                case Flag.Timer:
                    // Once Link.Time reaches myI_SuctionTime, the program runs and the
                    // sub-progress resets. A zero time ends at the first tick, so the division is
                    // not reached with zero.
                    if (Link.Time >= this.myI_SuctionTime)
                    {
                        this.RadPC.Run();
                        this.RadTI.ProgressBar.SetSubProgress(0.0f);
                    }
                    else
                    {
                        this.RadTI.ProgressBar.SetSubProgress((float)(Link.Time / this.myI_SuctionTime));
                    }
                    break;

                default:
                    return;
            }
        }

        private void MyI_Suction(int Value)
        {
            // Same mapping as MyI_Inject but without the manual override: 1 sets, 2 toggles, and
            // -1 and any other value clear the suction pins.
            switch (Value)
            {
                case -1:
                    this.RadPC.SetOutPort(this.myI_SuctionPin, ((IOPin)0u));
                    this.RadTI.ProgressBar.SetText(DalleRa.Interface.MSG("PreSuction On"));
                    break;

                case 1:
                    this.RadPC.SetOutPort(((IOPin)0u), this.myI_SuctionPin);
                    this.RadTI.ProgressBar.SetText(DalleRa.Interface.MSG("Suction On"));
                    break;

                case 2:
                    if (((IOPin)this.RadPC.OutPort & this.myI_SuctionPin) != 0)
                    {
                        this.RadPC.SetOutPort(this.myI_SuctionPin, ((IOPin)0u));
                        this.RadTI.ProgressBar.SetText(DalleRa.Interface.MSG("Suction On"));
                        break;
                    }
                    this.RadPC.SetOutPort(((IOPin)0u), this.myI_SuctionPin);
                    this.RadTI.ProgressBar.SetText(DalleRa.Interface.MSG("Suction Off"));
                    break;

                default:
                    this.RadPC.SetOutPort(this.myI_SuctionPin, ((IOPin)0u));
                    this.RadTI.ProgressBar.SetText(DalleRa.Interface.MSG("Suction Off"));
                    break;
            }
            this.RadTI.Update(Updates.Indicators);
        }

        private void InitHotWire()
        {
            // The HotWire registry key is created before the commands are registered. H_Initialize
            // and the Save cases of H_HotWireTime and H_WaitTime read and write it.
            this.H_Reg = MainForm.Machine.CreateSubKey("HotWire");
            this.RadTI.AddCommand("H-HotWireTime", new DalleRa.Interface.Method(this.H_HotWireTime), CommandType.Parameter);
            this.RadTI.AddCommand("H-WaitTime", new DalleRa.Interface.Method(this.H_WaitTime), CommandType.Parameter);
            this.RadTI.AddCommand("H-Wait", new DalleRa.Interface.Method(this.H_Wait), CommandType.Button, CommandLife.DynamicIfRunned);
            this.RadTI.AddCommand("H-HotWirePin", new DalleRa.Interface.Method(this.H_HotWirePin), CommandType.OutPort);
            this.RadTI.AddCommand("H-HotWireSensorPin", new DalleRa.Interface.Method(this.H_HotWireSensorPin), CommandType.InPort);
            this.RadTI.AddCommand("H-HotWire", new DalleRa.Interface.Method(this.H_HotWire), CommandType.Button, CommandLife.Permanent);
            this.RadTI.AddCommand("hInitialize", new DalleRa.Interface.Method(this.H_Initialize), CommandType.Initialize);
        }

        private void H_Initialize(Link Link, Flag Flag)
        {
            if (Flag == Flag.Initialize)
            {
                var parameters = this.RadTI.Parameters;
                // Defaults apply when the registry has no value: 2000 for the hot wire time and
                // 1000 for the wait time, in the units Link.Time is compared in.
                this.myH_HotWireTime = Registry.GetInt(this.H_Reg, "HotWireTime", 0x7d0);
                this.myH_WaitTime = Registry.GetInt(this.H_Reg, "WaitTime", 0x3e8);
                // DXFConverter.CutOn and CutOff are read from the shared DXF key, defaulting to M4
                // and M3.
                DXFConverter.CutOn = Registry.GetStr(DalleRa.Interface.DXFReg, "HotWireOnMCodes", "M4");
                DXFConverter.CutOff = Registry.GetStr(DalleRa.Interface.DXFReg, "HotWireOffMCodes", "M3");
                // Keys are bound to command strings with their arguments after commas. Return
                // toggles the wire through H-HotWire,2.
                this.SetKey(false, false, true, Keys.Left, "Jog,-X");
                this.SetKey(false, false, true, Keys.Right, "Jog,X");
                this.SetKey(false, false, true, Keys.Up, "Jog,Y");
                this.SetKey(false, false, true, Keys.Down, "Jog,-Y");
                this.SetKey(false, false, true, Keys.Space, "Run,2");
                this.SetKey(false, false, true, Keys.End, "Reset");
                this.SetKey(false, false, true, Keys.Home, "Home");
                this.SetKey(false, false, true, Keys.N, "BlockNumber");
                this.SetKey(false, false, true, Keys.Return, "H-HotWire,2");
                this.SetKey(false, false, true, Keys.Oemplus, "Feed,1");
                this.SetKey(false, false, true, Keys.OemMinus, "Feed,-1");
                this.SetKey(false, false, true, Keys.Apps, "OpenFile");
                this.SetKey(false, false, true, Keys.T, "TransformXY");
                this.SetKey(false, false, true, Keys.D0, "Displace,0");
                this.SetKey(false, false, true, Keys.D1, "Displace,1");
                this.SetKey(false, false, true, Keys.X, "SetReference,X");
                this.SetKey(false, false, true, Keys.Y, "SetReference,Y");
                // Remote codes are bound the same way; code 1 gets an empty command string.
                this.SetRemote(1, "");
                this.SetRemote(2, "Home");
                this.SetRemote(3, "JogMode,0");
                this.SetRemote(4, "Jog,-XY");
                this.SetRemote(5, "Jog,-X");
                this.SetRemote(6, "Jog,-X-Y");
                this.SetRemote(7, "H-HotWire,2");
                this.SetRemote(8, "Reset");
                this.SetRemote(10, "Displace,0");
                this.SetRemote(11, "JogMode,1");
                this.SetRemote(12, "Jog,Y");
                this.SetRemote(13, "Stop");
                this.SetRemote(14, "Jog,-Y");
                this.SetRemote(0x12, "Displace,1");
                this.SetRemote(0x13, "JogFeed,-1");
                this.SetRemote(20, "Jog,XY");
                this.SetRemote(0x15, "Jog,X");
                this.SetRemote(0x16, "Jog,X-Y");
                this.SetRemote(0x17, "Feed,-1");
                // OldRemote is true when the remote key has a Key47 subkey, and it picks which
                // codes carry Stop, SetReference, JogFeed, Feed and Run. For example, 0x1a is
                // JogFeed,1 in the old layout but SetReference,X,Y in the other.
                this.OldRemote = this.RadTI.Remote.OpenSubKey("Key47") != null;
                if (this.OldRemote)
                {
                    this.SetRemote(0x19, "SetReference,X,Y");
                    this.SetRemote(0x1a, "JogFeed,1");
                    this.SetRemote(0x1b, "Feed,1");
                    this.SetRemote(0x1c, "Run,1");
                }
                else
                {
                    this.SetRemote(0x18, "Stop");
                    this.SetRemote(0x1a, "SetReference,X,Y");
                    this.SetRemote(0x1b, "JogFeed,1");
                    this.SetRemote(0x1d, "Stop");
                    this.SetRemote(0x1f, "Feed,1");
                    this.SetRemote(0x20, "Run,1");
                }
                // Joystick buttons and axes are bound by name. B toggles the wire, like Return and
                // remote code 7.
                this.SetJoystick("BButton", "H-HotWire,2");
                this.SetJoystick("XButton", "SetReference,X");
                this.SetJoystick("YButton", "SetReference,Y");
                this.SetJoystick("StartButton", "Run,1");
                this.SetJoystick("BackButton", "Stop");
                this.SetJoystick("DPadLeft", "Stop");
                this.SetJoystick("DPadRight", "Home");
                this.SetJoystick("LeftBumper", "Feed,-1");
                this.SetJoystick("RightBumper", "Feed,1");
                this.SetJoystick("LeftTrigger", "AnalogJogPedal,X,Y");
                this.SetJoystick("LeftStickX", "AnalogJog,X");
                this.SetJoystick("LeftStickY", "AnalogJog,Y");
            }
        }

        private void H_HotWirePin(Link Link, Flag Flag)
        {
            if (Flag == Flag.Set)
            {
                // Configured ports are ORed into one mask that myH_HotWire sets or clears as a
                // whole.
                this.myH_HotWirePin = this.myH_HotWirePin | Link.Port;
            }
        }

        private void H_HotWireSensorPin(Link Link, Flag Flag)
        {
            if (Flag == Flag.Set)
            {
                // Ports accumulate, but NC comes from the last configured Link and so applies to
                // the whole sensor mask.
                this.myH_HotWireSensorPin = this.myH_HotWireSensorPin | Link.Port;
                this.myH_HotWireSensorNC = Link.NC;
            }
        }

        private void H_HotWireTime(Link Link, Flag Flag)
        {
            // Hot wire time parameter in the same pattern as the inject times. Save writes it with
            // SetDbl, and H_Initialize reads it back with GetInt.
            switch (Flag)
            {
                case Flag.Enabled:
                    Link.Enabled = true;
                    return;

                case Flag.Get:
                    Link.Value = this.myH_HotWireTime;
                    return;

                case Flag.Set:
                    Link.Value = Math.Round(Math.Max(0.0, Link.Value));
                    this.myH_HotWireTime = (int)Link.Value;
                    Link.Command.Changed = true;
                    return;

                case Flag.Save:
                    Registry.SetDbl(this.H_Reg, "HotWireTime", this.myH_HotWireTime);
                    return;
            }
        }

        private void H_WaitTime(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Enabled:
                    Link.Enabled = true;
                    return;

                case Flag.Get:
                    Link.Value = this.myH_WaitTime;
                    return;

                case Flag.Set:
                    Link.Value = Math.Round(Math.Max(0.0, Link.Value));
                    // The wait time is truncated to int after rounding, and H_Wait compares
                    // Link.Time with it.
                    this.myH_WaitTime = (int)Link.Value;
                    Link.Command.Changed = true;
                    return;

                case Flag.Save:
                    Registry.SetDbl(this.H_Reg, "WaitTime", this.myH_WaitTime);
                    return;
            }
        }

        private void H_HotWire(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Enabled:
                    if (((int)this.RadPC.Status.Control & 0x81) != 0)
                    {
                        if (((int)this.RadPC.Status.Control & 0x810) == 0)
                        {
                            Link.Enabled = true;
                        }
                    }
                    return;

                case Flag.Get:
                    // Get reads the pin image, while Down's toggle works from myH_HotWireOn.
                    Link.Value = (((IOPin)this.RadPC.OutPort & this.myH_HotWirePin) == 0) ? 0.0 : 1.0;
                    return;

                case Flag.Set:
                    // myH_HotWireOn holds the wanted state, and myH_HotWire writes it to the pins
                    // and the label.
                    this.myH_HotWireOn = !(Link.Value == 0.0);
                    this.myH_HotWire();
                    this.RadTI.Update(Updates.Indicators);
                    return;

                case Flag.Down:
                    // Arg 1 switches on, Arg 2 toggles the stored flag and any other Arg switches
                    // off.
                    switch (Link.Arg)
                    {
                        default:
                            this.myH_HotWireOn = false;
                            break;

                        case 1:
                            this.myH_HotWireOn = true;
                            break;

                        case 2:
                            this.myH_HotWireOn = !this.myH_HotWireOn;
                            break;
                    }
                    this.myH_HotWire();
                    this.RadTI.Update(Updates.Indicators);
                    return;

                case Flag.Up:
                    // Only an Arg 1 release switches the wire off, which makes that press
                    // hold-to-heat.
                    if (Link.Arg == 1)
                    {
                        this.myH_HotWireOn = false;
                        this.myH_HotWire();
                        this.RadTI.Update(Updates.Indicators);
                    }
                    return;

                case Flag.Timer:
                    // When the wire is off, the main progress is cleared and the program runs on
                    // at once.
                    if (!this.myH_HotWireOn)
                    {
                        this.RadTI.ProgressBar.SetProgress(0.0f);
                        this.RadPC.Run();
                    }
                    else if (this.myH_HotWireSensorPin == 0)
                    {
                        // Without a sensor, 0x36ee80 (3,600,000) is tested first as an upper bound
                        // that also clears the main progress. Below it, the wire time ends the
                        // wait; for example, with 2000 and Link.Time 500 the sub-progress shows
                        // 0.25.
                        if (Link.Time >= 0x36ee80)
                        {
                            this.RadTI.ProgressBar.SetProgress(0.0f);
                            this.RadPC.Run();
                        }
                        else if (Link.Time >= this.myH_HotWireTime)
                        {
                            this.RadPC.Run();
                        }
                        else
                        {
                            this.RadTI.ProgressBar.SetSubProgress((float)(Link.Time / this.myH_HotWireTime));
                        }
                    }
                    else
                    {
                        // With a sensor pin, the time limit does not apply. The run continues
                        // when the input differs from the NC setting.
                        if (this.myH_HotWireSensorNC != this.RadPC.GetInPort(this.myH_HotWireSensorPin))
                        {
                            // The flag is already true in this branch. Calling myH_HotWire again
                            // rewrites the on state and label before the program runs on.
                            this.myH_HotWireOn = true;
                            this.myH_HotWire();
                            this.RadPC.Run();
                        }
                    }
                    break;

                default:
                    return;
            }
        }

        private void myH_HotWire()
        {
            // Sets or clears every hot wire pin at once and labels the progress bar to match.
            if (this.myH_HotWireOn)
            {
                this.RadPC.SetOutPort(((IOPin)0u), this.myH_HotWirePin);
                this.RadTI.ProgressBar.SetText(DalleRa.Interface.MSG("Hot Wire On"));
            }
            else
            {
                this.RadPC.SetOutPort(this.myH_HotWirePin, ((IOPin)0u));
                this.RadTI.ProgressBar.SetText(DalleRa.Interface.MSG("Hot Wire Off"));
            }
            this.RadTI.Update(Updates.Indicators);
        }

        private void H_Wait(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Enabled:
                    {
                        if (((int)this.RadPC.Status.Control & 0x81) != 0)
                        {
                            if (((int)this.RadPC.Status.Control & 0x810) == 0)
                            {
                                Link.Enabled = true;
                            }
                        }
                        return;
                    }
                case Flag.Timer:
                    // Only Enabled and Timer are handled here. The wait ends when Link.Time
                    // reaches myH_WaitTime, and a zero wait time ends at the first tick before any
                    // division.
                    if (Link.Time >= this.myH_WaitTime)
                    {
                        this.RadPC.Run();
                        this.RadTI.ProgressBar.SetSubProgress(0.0f);
                        // The progress bar is refreshed only at the end, after the sub-progress is
                        // reset.
                        this.RadTI.Update(Updates.ProgressBar);
                        break;
                    }
                    this.RadTI.ProgressBar.SetSubProgress((float)(Link.Time / this.myH_WaitTime));
                    break;
            }
        }

        private void InitLaserPC()
        {
            // LPC-PowerFeedPin is registered as both OutPort and Analog, and LPC_PowerFeedPin
            // tells the two apart by Link.Type.
            this.RadTI.AddCommand("LPC-Power", new DalleRa.Interface.Method(this.LPC_Power), CommandType.Button);
            this.RadTI.AddCommand("LPC-PowerPin", new DalleRa.Interface.Method(this.LPC_PowerPin), CommandType.OutPort);
            this.RadTI.AddCommand("LPC-PowerFeed", new DalleRa.Interface.Method(this.LPC_PowerFeed), CommandType.SaveOff);
            this.RadTI.AddCommand("LPC-PowerFeedPin", new DalleRa.Interface.Method(this.LPC_PowerFeedPin), CommandType.OutPort | CommandType.Analog);
            this.RadTI.AddCommand("LPC-Cut", new DalleRa.Interface.Method(this.LPC_Cut), CommandType.Button);
            this.RadTI.AddCommand("LPC-CutPin", new DalleRa.Interface.Method(this.LPC_CutPin), CommandType.OutPort);
            this.RadTI.AddCommand("LPC-Coolant", new DalleRa.Interface.Method(this.LPC_Coolant), CommandType.Button);
            this.RadTI.AddCommand("LPC-CoolantPin", new DalleRa.Interface.Method(this.LPC_CoolantPin), CommandType.OutPort);
            this.RadTI.AddCommand("LPC-Initialize", new DalleRa.Interface.Method(this.LPC_Initialize), CommandType.Initialize);
            // LPC_Reg is created after the commands are registered, and LPC_Initialize reads
            // PulseFrequency from it.
            this.LPC_Reg = MainForm.Machine.CreateSubKey("Laser");
        }

        private void LPC_Initialize(Link Link, Flag Flag)
        {
            if (Flag == Flag.Initialize)
            {
                // The analog frequency defaults to 40000 when PulseFrequency is missing.
                // LPC_RealTime is then attached to RadPC.RealTime so the cut pin follows each
                // report.
                this.RadPC.SetAnalogFrequency(Registry.GetInt(this.LPC_Reg, "PulseFrequency", 0x9c40));
                this.RadPC.RealTime += new RealTimeEvent(this.LPC_RealTime);
            }
        }

        private void LPC_RealTime(double Velocity, double[] Location, short Extra)
        {
            // The cut pin is set only while laser power is on and Extra is positive; any other
            // case clears it through the buffered output port.
            if (this.myLPC_Power && (Extra > 0))
            {
                this.RadPC.SetBufferdOutPort(((IOPin)0u), this.myLPC_CutPin);
            }
            else
            {
                this.RadPC.SetBufferdOutPort(this.myLPC_CutPin, ((IOPin)0u));
            }
            this.RadTI.Update(Updates.Indicators);
        }

        private void LPC_Power(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Enabled:
                    if (((int)this.RadPC.Status.Control & 0x81) != 0)
                    {
                        if (((int)this.RadPC.Status.Control & 0x810) == 0)
                        {
                            Link.Enabled = true;
                        }
                    }
                    return;

                case Flag.Get:
                    Link.Value = this.myLPC_Power ? 1.0 : 0.0;
                    return;

                case Flag.Set:
                    // Set and Down update the power flag and leave the outputs to LPC_SetPower. In
                    // Down, any nonzero Arg means on.
                    this.myLPC_Power = !(Link.Value == 0.0);
                    this.LPC_SetPower();
                    this.RadTI.Update(Updates.Enabled);
                    return;

                case Flag.Down:
                    this.myLPC_Power = Link.Arg != 0;
                    this.LPC_SetPower();
                    this.RadTI.Update(Updates.Enabled);
                    return;

                case Flag.Up:
                    // Up switches off directly: the analog power feed goes to 0 and the coolant
                    // pins are cleared, without calling LPC_SetPower.
                    this.myLPC_Power = false;
                    this.RadPC.SetAnalog(this.myLPC_PowerFeedPin, 0.0);
                    this.RadPC.SetOutPort(this.myLPC_CoolantPin, ((IOPin)0u));
                    this.RadTI.Update(Updates.Enabled);
                    return;
            }
        }

        private void LPC_PowerFeedPin(Link Link, Flag Flag)
        {
            // OutPort links build a binary power code, where Arg 1 to 32 names the position of the
            // pin; other Args are ignored.
            if ((Flag == Flag.Set) && (Link.Type == CommandType.OutPort))
            {
                if ((Link.Arg < 1) || (Link.Arg > 0x20))
                {
                    return;
                }
                // Repeating the same port at the same position changes nothing. A new one is
                // stored, ORed into the all-pins mask, and the pin count grows to the highest Arg
                // seen.
                if (this.myLPC_BinaryOutPortPin[Link.Arg - 1] != Link.Port)
                {
                    this.myLPC_BinaryOutPortPin[Link.Arg - 1] = Link.Port;
                    this.myLPC_BinaryAllPin = this.myLPC_BinaryAllPin | Link.Port;
                    this.myLPC_BinaryPinCount = Math.Max(this.myLPC_BinaryPinCount, Link.Arg);
                    // The factor is the largest code divided by 100; for example, 8 pins give (2^8
                    // - 1) * 0.01 = 2.55.
                    this.myLPC_BinaryFactor = ((((long)1L) << this.myLPC_BinaryPinCount) - 1L) * 0.01;
                }
            }
            else if (((Flag == Flag.Set) && (Link.Type == CommandType.Analog)) && (Link.Port == ((IOPin)1u)))
            {
                // Analog links pick analog channel 1 or 2 by port number; other ports are ignored.
                this.myLPC_PowerFeedPin = (Analog)1L;
            }
            else if (((Flag == Flag.Set) && (Link.Type == CommandType.Analog)) && (Link.Port == ((IOPin)2u)))
            {
                this.myLPC_PowerFeedPin = (Analog)2L;
            }
        }

        private void LPC_PowerPin(Link Link, Flag Flag)
        {
            if (Flag == Flag.Set)
            {
                // Unlike the other pin handlers, this assigns rather than ORs, so the last
                // configured port replaces any earlier one.
                this.myLPC_PowerPin = Link.Port;
            }
        }
    }
}
