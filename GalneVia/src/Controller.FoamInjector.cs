/*
 * Drives a foam injection head: it registers commands with RadTI whose handlers switch the inject,
 * mixer and pump outputs through RadPC, loads timings and positions from the registry, and binds
 * keys, remote buttons and joystick inputs. During a run, FoamInjector_RealTime follows each
 * segment's Extra value to drive the inject pin, and starts or stops pumps and mixer only when the
 * state changes. Clean and Test first move the head to a stored location; the park-done event then
 * reaches FoamInjector_TempDisplaceDone, which either starts the timed test or arms FI_Timer,
 * whose tick starts the timed cleaning cycle. myFI_InjectOn is shared by the real-time and button
 * paths to track injection, while myFI_ManualInject suppresses automatic injection, standby
 * cleaning and testing. FI_Initialize has to run before the delays, locations and message texts
 * are valid.
 */
using System;
using System.Windows.Forms;
using JalreRio;
using DalleRa;
using MelneNex;
using MelneNex.Controls;
using Microsoft.Win32;
using Registry = DalleRa.Registry;

namespace GalneVia {
    public partial class Controller {
        #region FI
        /// <summary>
        /// Sets up the registry key and registers every command handler with RadTI. It also hooks
        /// the park-done, auto-option and timer events, so the standby and cleaning logic below
        /// only works after this has run.
        /// </summary>
        private void InitFoamInjector() {
            FI_Reg = MainForm.Machine.CreateSubKey("FoamInjector");

            #region Create CAM Commands

            // Parameter commands read and write values through Link.Value using the Get/Set/Save
            // flags.
            RadTI.AddCommand("FI-InjectStartTime", new Interface.Method(FI_InjectStartTime), Interface.CommandType.Parameter);
            RadTI.AddCommand("FI-InjectStopTime", new Interface.Method(FI_InjectStopTime), Interface.CommandType.Parameter);

            // OutPort commands deliver the configured port bits to the *Pin handlers. Button
            // commands receive Down/Up presses with an argument.
            RadTI.AddCommand("FI-InjectPin", new Interface.Method(FI_InjectPin), Interface.CommandType.OutPort);
            RadTI.AddCommand("FI-MixerPin", new Interface.Method(FI_MixerPin), Interface.CommandType.OutPort);
            RadTI.AddCommand("FI-Mixer", new Interface.Method(FI_Mixer), Interface.CommandType.Button);
            RadTI.AddCommand("FI-Inject", new Interface.Method(FI_Inject), Interface.CommandType.Button);

            RadTI.AddCommand("FI-Pump1Pin", new Interface.Method(FI_Pump1Pin), Interface.CommandType.OutPort);
            RadTI.AddCommand("FI-Pump1", new Interface.Method(FI_Pump1), Interface.CommandType.Button);
            RadTI.AddCommand("FI-Pump2Pin", new Interface.Method(FI_Pump2Pin), Interface.CommandType.OutPort);
            RadTI.AddCommand("FI-Pump2", new Interface.Method(FI_Pump2), Interface.CommandType.Button);
            RadTI.AddCommand("FI-Mix", new Interface.Method(FI_Mix), Interface.CommandType.Button);
            RadTI.AddCommand("FI-CleanerPin", new Interface.Method(FI_CleanerPin), Interface.CommandType.OutPort);
            RadTI.AddCommand("FI-Cleaner", new Interface.Method(FI_Cleaner), Interface.CommandType.Button);
            RadTI.AddCommand("FI-Clean", new Interface.Method(FI_Clean), Interface.CommandType.Button);
            RadTI.AddCommand("FI-Test", new Interface.Method(FI_Test), Interface.CommandType.Button);

            RadTI.AddCommand("FI-AirPin", new Interface.Method(FI_AirPin), Interface.CommandType.OutPort);
            RadTI.AddCommand("FI-Air", new Interface.Method(FI_Air), Interface.CommandType.Button);

            // These three links are kept so that other handlers can invoke manual inject, cleaning
            // and testing by link rather than by name.
            myFIManualInject = new Interface.Link(RadTI.AddCommand("FI-ManualInject", new Interface.Method(FI_ManualInject), Interface.CommandType.Button));
            // Cleaning and Testing have CommandType.None, so they are driven from code through the
            // timer and park-done paths rather than bound as buttons here.
            myFICleaning = new Interface.Link(RadTI.AddCommand("FI-Cleaning", new Interface.Method(FI_Cleaning), Interface.CommandType.None));
            myFITesting = new Interface.Link(RadTI.AddCommand("FI-Testing", new Interface.Method(FI_Testing), Interface.CommandType.None));

            RadTI.AddCommand("FIInitialize", new Interface.Method(FI_Initialize), Interface.CommandType.Initialize);
            // ParkDone fires when a displacement finishes, which is how Clean and Test continue
            // once the head has reached its location.
            ParkDone += new ParkDoneEvent(FoamInjector_TempDisplaceDone);
            AutoOption += new AutoOptionEvent(FoamInjector_AutoOption);
            FI_Timer.Tick += new EventHandler(FI_Timer_Tick);
            #endregion
        }

        /// <summary>
        /// FI_Timer acts as a one-shot: it disables itself on the first tick, then starts the
        /// cleaning cycle unless manual inject is active. Its interval is set by
        /// FoamInjector_TempDisplaceDone or by the end of a test.
        /// </summary>
        private void FI_Timer_Tick(object sender, EventArgs e) {
            FI_Timer.Enabled = false;
            if (!myFI_ManualInject) {
                RadTI.InvokeCommand(myFICleaning, true, Interface.Flag.Down);
            }
        }

        /// <summary>
        /// Any change of the auto option cancels a pending standby clean. When the option stops
        /// (Run false), cleaner, air and inject outputs are also forced off so none stays open
        /// mid-cycle.
        /// </summary>
        private void FoamInjector_AutoOption(bool Run) {
            FI_Timer.Enabled = false;
            if (!Run) {
                FI_SetCleaner(0);
                FI_SetAir(0);
                FI_SetInject(0);
            }
        }

        /// <summary>
        /// Continues Clean or Test once the head is in place, whether it was reached by
        /// displacement or was already there. A test starts the Testing sequence 100 ms later;
        /// otherwise FI_Timer is armed, with 50 ms for a manual clean (practically immediate) or
        /// the standby timeout (10000 ms by default) after an ordinary park. In manual inject mode
        /// nothing is started. Both flags are reset on every call, so the next park-done without
        /// Clean or Test behaves as an ordinary park.
        /// </summary>
        private void FoamInjector_TempDisplaceDone() {
            if (!myFI_ManualInject) {
                if (myFITestFlag) {
                    FI_Timer.Enabled = false;
                    RadTI.InvokeCommand(myFITesting, Interface.Flag.Down, 100);
                }
                else {
                    FI_Timer.Interval = myFIManualClean ? 50 : myFIStandbyTimeout;
                    FI_Timer.Enabled = true;
                }
            }
            // Cleared outside the manual-inject check so a stale test or clean request cannot
            // carry over to a later park.
            myFITestFlag = false;
            myFIManualClean = false;
        }

        /// <summary>
        /// Runs once on the Initialize flag and ignores every other flag. It loads timings,
        /// per-axis locations and converter settings, caches message texts, maps input devices and
        /// finally subscribes to the real-time loop.
        /// </summary>
        private void FI_Initialize(Interface.Link Link, Interface.Flag Flag) {
            if (Flag != Interface.Flag.Initialize) return;

			// Delays are in milliseconds and default to 500 when the registry value is missing.
			DXFConverter.StartDelay = Registry.GetInt(FI_Reg, "InjectStartTime", 500);
			DXFConverter.StopDelay = Registry.GetInt(FI_Reg, "InjectStopTime", 500);
            // Standby timeout, drying, washing, test mixing and test times feed FI_Timer and the
            // Cleaning/Testing timer steps; defaults are 10000, 3000, 2000, 1000 and 2000 ms.
            myFIStandbyTimeout = Registry.GetInt(FI_Reg, "StandbyTimeout", 10000);
            myFIDryingTime = Registry.GetInt(FI_Reg, "DryingTime", 3000);
            myFIWashingTime = Registry.GetInt(FI_Reg, "WashingTime", 2000);
            myFITestMixingTime = Registry.GetInt(FI_Reg, "TestMixingTime", 1000);
            myFITestTime = Registry.GetInt(FI_Reg, "TestTime", 2000);

            // Both arrays hold six entries and are filled per axis of the main path, with each
            // axis's values stored under a subkey named after that axis; axes without saved values
            // get 0.
            myFITestLocation = new double[6];
            myFICleanLocation = new double[6];
            for (int i = 0; i < RadPC.MainPath.AxisCount; i++) {
                Axis A = RadPC.MainPath.Axes[i];
                RegistryKey Temp_Reg = FI_Reg.CreateSubKey(A.Name);
                myFITestLocation[i] = Registry.GetDbl(Temp_Reg, "TestLocation", 0);
                myFICleanLocation[i] = Registry.GetDbl(Temp_Reg, "CleanLocation", 0);
            }

            // The converter emits these codes to switch injection in generated programs; the
            // defaults are "M4" for on and "M3" for off. Running them reaches FI_Inject as program
            // codes.
            DXFConverter.HeadOn = Registry.GetStr(Interface.DXFReg, "InjectOn", "M4");
            DXFConverter.HeadOff = Registry.GetStr(Interface.DXFReg, "InjectOff", "M3");
            DXFConverter.ZUp = Registry.GetFloat(FI_Reg, "ZUp", 10);

            // The progress bar texts are fetched once here and reused by every setter below.
            _FI_InjectOn = Interface.MSG("Inject On");
            _FI_InjectOff = Interface.MSG("Inject Off");
            _FI_MixerOn = Interface.MSG("Mixer On");
            _FI_MixerOff = Interface.MSG("Mixer Off");
            _FI_Pump1On = Interface.MSG("Pump1 On");
            _FI_Pump2On = Interface.MSG("Pump2 On");
            _FI_Pump1Off = Interface.MSG("Pump1 Off");
            _FI_Pump2Off = Interface.MSG("Pump2 Off");
            _FI_CleanerOn = Interface.MSG("Cleaner On");
            _FI_CleanerOff = Interface.MSG("Cleaner Off");
            _FI_AirOn = Interface.MSG("Air On");
            _FI_AirOff = Interface.MSG("Air Off");

            // The SetKey calls below bind keyboard keys to command strings of the form
            // "Command,args". Enter, like the remote and joystick B button, sends "FI-Inject,2",
            // which toggles injection.
            DXFDialog.Grind = 1;
            DoParkEventEnabled = true;

            SetKey(false, false, true, Keys.Left, "Jog,-X");
            SetKey(false, false, true, Keys.Right, "Jog,X");
            SetKey(false, false, true, Keys.Up, "Jog,Y");
            SetKey(false, false, true, Keys.Down, "Jog,-Y");
            SetKey(false, false, true, Keys.PageUp, "Jog,Z");
            SetKey(false, false, true, Keys.PageDown, "Jog,-Z");
            SetKey(false, false, true, Keys.Space, "Run,2");
            SetKey(false, false, true, Keys.End, "Reset");
            SetKey(false, false, true, Keys.Home, "Home");
            SetKey(false, false, true, Keys.N, "BlockNumber");
            SetKey(false, false, true, Keys.Enter, "FI-Inject,2");
            SetKey(false, false, true, Keys.Oemplus, "Feed,1");
            SetKey(false, false, true, Keys.OemMinus, "Feed,-1");
            SetKey(false, false, true, Keys.Apps, "OpenFile");
            SetKey(false, false, true, Keys.T, "TransformXY");
            SetKey(false, false, true, Keys.D0, "Displace,0");
            SetKey(false, false, true, Keys.D1, "Displace,1");
            SetKey(false, false, true, Keys.X, "SetReference,X");
            SetKey(false, false, true, Keys.Y, "SetReference,Y");

            // Remote button numbers map to command strings; the first three bindings are shared by
            // both remote layouts.
            SetRemote(1, "");
            SetRemote(2, "Home");
            SetRemote(3, "JogMode,0");
            SetRemote(4, "Jog,-XY");
            SetRemote(5, "Jog,-X");
            SetRemote(6, "Jog,-X-Y");
            SetRemote(7, "FI-Inject,2");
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
            // The presence of a "Key47" subkey selects the older remote layout, which puts Z jog,
            // reference, feed and run on different button numbers than the newer one.
            OldRemote = RadTI.Remote.OpenSubKey("Key47") != null;
            if (OldRemote) {
                SetRemote(25, "SetReference,X,Y");
                SetRemote(26, "JogFeed,1");
                SetRemote(30, "Jog,Z");
                SetRemote(47, "Jog,-Z");
                SetRemote(27, "Feed,1");
                SetRemote(28, "Run,1");
            }
            else {
                SetRemote(24, "Stop");
                SetRemote(26, "SetReference,X,Y");
                SetRemote(27, "JogFeed,1");
                SetRemote(28, "Jog,Z");
                SetRemote(29, "Stop");
                SetRemote(30, "Jog,-Z");
                SetRemote(31, "Feed,1");
                SetRemote(32, "Run,1");
            }

            // Joystick buttons map to commands, and the sticks and left trigger map to analog jog
            // axes.
            SetJoystick("BButton", "FI-Inject,2");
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
            SetJoystick("RightStickY", "AnalogJog,Z");

            // Subscribed last, so the real-time handler only runs with the inject pin, timings and
            // message texts already loaded.
            RadPC.RealTime += new Driver.RealTimeEvent(FoamInjector_RealTime);
        }

        /// <summary>
        /// Called from the driver's real-time loop while the toolpath runs. Extra is non-zero on
        /// segments that should inject (-1: none given, see below). The inject pin goes through the buffered port on every
        /// call. Pumps, mixer and progress text change only on a transition, tracked by
        /// myFI_InjectOn, so they are not re-sent each tick.
        /// </summary>
        private void FoamInjector_RealTime(double Velocity, double[] Location, short Extra) {
            // A block without Extra carries -1 (ToolPath.Begin): the program's codes (FI-Inject)
            // drive the pin then.
            if (Extra < 0) return;
            // Manual inject mode overrides the segment and keeps the pin low. For example, with
            // Extra values 1, 1, 0, the first 1 turns pumps and mixer on once, the second only
            // re-sends the pin, and the 0 turns everything off.
            if (Extra == 0 || myFI_ManualInject) {
                RadPC.SetBufferdOutPort(myFI_InjectPin, 0);
                if (myFI_InjectOn) {
                    myFI_InjectOn = false;
                    // The pump and mixer setters also write their own progress text; the InjectOff
                    // text set afterwards is the one that stays visible.
                    FI_SetPump1(0);
                    FI_SetPump2(0);
                    FI_SetMixer(0);
                    RadTI.ProgressBar.SetText(_FI_InjectOff);
                    RadTI.Update(Interface.Updates.ProgressBar);
                }
            }
            else {
                // The arguments are in the reverse order from the off branch above: (0, pin)
                // raises the bits and (pin, 0) clears them, matching the paired On/Off texts.
                RadPC.SetBufferdOutPort(0, myFI_InjectPin);
                if (!myFI_InjectOn) {
                    myFI_InjectOn = true;
                    FI_SetPump1(1);
                    FI_SetPump2(1);
                    FI_SetMixer(1);
                    RadTI.ProgressBar.SetText(_FI_InjectOn);
                    RadTI.Update(Interface.Updates.ProgressBar);
                }
            }
        }

        #region Inject
        /// <summary>
        /// Each Set ORs the configured port bits into the mask, so several ports can share one
        /// function; nothing here clears the mask, and a mask of 0 means no pin is assigned.
        /// </summary>
        private void FI_InjectPin(Interface.Link Link, Interface.Flag Flag) {
            if (Flag == Interface.Flag.Set) myFI_InjectPin |= Link.Port;
        }

        /// <summary>
        /// Set rounds the value and clamps negatives to 0 before storing it: for example, 250.4
        /// becomes 250 and -3.6 becomes 0. Save writes the current delay back to the same registry
        /// value that FI_Initialize reads.
        /// </summary>
        private void FI_InjectStartTime(Interface.Link Link, Interface.Flag Flag) {
            switch (Flag) {
                case Interface.Flag.Enabled:
                    Link.Enabled = true;
                    break;
                case Interface.Flag.Get:
                    Link.Value = DXFConverter.StartDelay;
                    break;
                case Interface.Flag.Set:
                    Link.Value = Math.Round(Math.Max(0, Link.Value));
                    DXFConverter.StartDelay = (int)Link.Value;
                    Link.Command.Changed = true;
                    break;
                case Interface.Flag.Save:
                    Registry.SetDbl(FI_Reg, "InjectStartTime", DXFConverter.StartDelay);
                    break;
            }
        }
        
        /// <summary>
        /// Handles the stop delay exactly as the start delay above, storing it in
        /// DXFConverter.StopDelay and the "InjectStopTime" value.
        /// </summary>
        private void FI_InjectStopTime(Interface.Link Link, Interface.Flag Flag) {
            switch (Flag) {
                case Interface.Flag.Enabled:
                    Link.Enabled = true;
                    break;
                case Interface.Flag.Get:
                    Link.Value = DXFConverter.StopDelay;
                    break;
                case Interface.Flag.Set:
                    Link.Value = Math.Round(Math.Max(0, Link.Value));
                    DXFConverter.StopDelay = (int)Link.Value;
                    Link.Command.Changed = true;
                    break;
                case Interface.Flag.Save:
                    Registry.SetDbl(FI_Reg, "InjectStopTime", DXFConverter.StopDelay);
                    break;
            }
        }

        /// <summary>
        /// Button handler for the inject output. It is enabled only when online or in simulation,
        /// and never during emergency or hold.
        /// </summary>
        private void FI_Inject(Interface.Link Link, Interface.Flag Flag) {
            switch (Flag) {
                case Interface.Flag.Enabled:
                    if ((RadPC.Status.Control & (Driver.Controls.Online | Driver.Controls.Simulation)) == 0) return;
                    if ((RadPC.Status.Control & (Driver.Controls.Emergency | Driver.Controls.Hold)) != 0) return;
                    Link.Enabled = true;
                    break;
                case Interface.Flag.Get:
                    // Get reports the tracked myFI_InjectOn flag, which both this path and the
                    // real-time path keep up to date.
                    Link.Value = myFI_InjectOn ? 1 : 0;
                    break;
                case Interface.Flag.Set:
                    // Set re-applies the tracked state to the pin and does not read Link.Value.
                    FI_SetInject(myFI_InjectOn ? 1 : 0);
                    break;
                case Interface.Flag.Down:
                    // Link.Arg follows FI_SetInject: 0 for off, 1 for on, 2 for toggle.
                    FI_SetInject(Link.Arg);
                    // A program code (the converter's HeadOn/HeadOff) lets the run go on.
                    if (Link.Interrupt) RadPC.Run();
                    break;
                case Interface.Flag.Up:
                    // With argument 1 the button acts as a hold-to-inject switch: releasing it
                    // turns injection off. Toggle presses leave the state as it is on release.
                    if (Link.Arg == 1) FI_SetInject(0);
                    break;
            }
        }

        /// <summary>
        /// Value 1 raises the inject pin, 2 toggles it and any other value drops it, updating
        /// myFI_InjectOn and the progress text to match.
        /// </summary>
        private void FI_SetInject(int Value) {
            switch (Value) {
                case 1:
                    RadPC.SetOutPort(0, myFI_InjectPin);
                    RadTI.ProgressBar.SetText(_FI_InjectOn);
                    myFI_InjectOn = true;
                    break;
                case 2:
                    // The toggle reads the real output port rather than myFI_InjectOn, so it acts
                    // on what the hardware currently has.
                    if ((RadPC.OutPort & myFI_InjectPin) != 0) {
                        RadPC.SetOutPort(myFI_InjectPin, 0);
                        RadTI.ProgressBar.SetText(_FI_InjectOff);
                        myFI_InjectOn = false;
                    }
                    else {
                        RadPC.SetOutPort(0, myFI_InjectPin);
                        RadTI.ProgressBar.SetText(_FI_InjectOn);
                        myFI_InjectOn = true;
                    }
                    break;
                default:
                    RadPC.SetOutPort(myFI_InjectPin, 0);
                    RadTI.ProgressBar.SetText(_FI_InjectOff);
                    myFI_InjectOn = false;
                    break;
            }
            RadTI.Update(Interface.Updates.ProgressBar);
        }
        #endregion

        #region Mixer
        /// <summary>
        /// Collects the mixer port bits the same way FI_InjectPin does for the inject pin.
        /// </summary>
        private void FI_MixerPin(Interface.Link Link, Interface.Flag Flag) {
            if (Flag == Interface.Flag.Set) myFI_MixerPin |= Link.Port;
        }

        /// <summary>
        /// Button handler for the mixer. Get reads the real port state rather than a tracked flag.
        /// </summary>
        private void FI_Mixer(Interface.Link Link, Interface.Flag Flag) {
            switch (Flag) {
                case Interface.Flag.Enabled:
                    if ((RadPC.Status.Control & (Driver.Controls.Online | Driver.Controls.Simulation)) == 0) return;
                    if ((RadPC.Status.Control & (Driver.Controls.Emergency | Driver.Controls.Hold)) != 0) return;
                    Link.Enabled = true;
                    break;
                case Interface.Flag.Get:
                    Link.Value = ((RadPC.OutPort & myFI_MixerPin) == 0) ? 0 : 1;
                    break;
                case Interface.Flag.Set:
                    // Any non-zero value counts as on.
                    if (Link.Value != 0) FI_SetMixer(1);
                    else FI_SetMixer(0);
                    RadTI.Update(Interface.Updates.ProgressBar);
                    break;
                case Interface.Flag.Down:
                    // A mixer code from a running program (Interrupt) is ignored in manual inject
                    // mode, so the program cannot start the mixer while the operator controls
                    // injection.
                    if (Link.Interrupt && myFI_ManualInject) return;
                    FI_SetMixer(Link.Arg);
                    RadTI.Update(Interface.Updates.ProgressBar);
                    break;
                case Interface.Flag.Up:
                    // Releasing a hold-type press (argument 1) drops the pin directly, without
                    // changing the progress text.
                    if (Link.Arg == 1) {
                        RadPC.SetOutPort(myFI_MixerPin, 0);
                        RadTI.Update(Interface.Updates.ProgressBar);
                    }
                    break;
            }
        }

        /// <summary>
        /// Same 0/1/2 scheme as FI_SetInject, but no flag is tracked; the mixer state lives only in
        /// the output port.
        /// </summary>
        private void FI_SetMixer(int Value) {
            switch (Value) {
                case 1:
                    RadPC.SetOutPort(0, myFI_MixerPin);
                    RadTI.ProgressBar.SetText(_FI_MixerOn);
                    break;
                case 2:
                    if ((RadPC.OutPort & myFI_MixerPin) != 0) {
                        RadPC.SetOutPort(myFI_MixerPin, 0);
                        RadTI.ProgressBar.SetText(_FI_MixerOn);
                    }
                    else {
                        RadPC.SetOutPort(0, myFI_MixerPin);
                        RadTI.ProgressBar.SetText(_FI_MixerOff);
                    }
                    break;
                default:
                    RadPC.SetOutPort(myFI_MixerPin, 0);
                    RadTI.ProgressBar.SetText(_FI_MixerOff);
                    break;
            }
            RadTI.Update(Interface.Updates.ProgressBar);
        }
        #endregion

        #region Manual Inject
        /// <summary>
        /// Switches manual inject mode. While it is on, the real-time loop keeps the inject pin
        /// low, standby cleaning and testing are skipped, and Test starts the program directly.
        /// </summary>
        private void FI_ManualInject(Interface.Link Link, Interface.Flag Flag) {
            switch (Flag) {
                case Interface.Flag.Enabled:
                    Link.Enabled = true;
                    break;
                case Interface.Flag.Get:
                    Link.Value = myFI_ManualInject ? 1 : 0;
                    break;
                case Interface.Flag.Set:
                    // Entering manual mode while injecting drops the pin at once instead of
                    // waiting for the next real-time call.
                    myFI_ManualInject = (Link.Value != 0);
                    if (myFI_ManualInject && myFI_InjectOn) {
                        myFI_InjectOn = false;
                        RadPC.SetOutPort(myFI_InjectPin, 0);
                        RadTI.ProgressBar.SetText(_FI_InjectOff);
                    }
                    RadTI.Update(Interface.Updates.ProgressBar);
                    break;
                case Interface.Flag.Down:
                    // Argument 0 clears the mode, 1 sets it and 2 toggles it; any other argument
                    // leaves the mode unchanged but still runs the check below.
                    switch (Link.Arg) {
                        case 0:
                            myFI_ManualInject = false;
                            break;
                        case 1:
                            myFI_ManualInject = true;
                            break;
                        case 2:
                            myFI_ManualInject = !myFI_ManualInject;
                            break;
                    }
                    if (myFI_ManualInject && myFI_InjectOn) {
                        myFI_InjectOn = false;
                        RadPC.SetOutPort(myFI_InjectPin, 0);
                        RadTI.ProgressBar.SetText(_FI_InjectOff);
                    }
                    RadTI.Update(Interface.Updates.ProgressBar);
                    break;
            }
        }
        #endregion

        #region Cleaning
        /// <summary>
        /// Runs a two-step cleaning cycle driven by Timer callbacks, with Command.TempBool
        /// recording which step has finished. Down stops both pumps, opens mixer, cleaner, air and
        /// inject, and schedules the first step after the washing time (2000 ms by default).
        /// </summary>
        private void FI_Cleaning(Interface.Link Link, Interface.Flag Flag) {
            switch (Flag) {
                case Interface.Flag.Enabled:
                    Link.Enabled = true;
                    break;
                case Interface.Flag.Down:
                    FI_SetPump1(0);
                    FI_SetPump2(0);
                    FI_SetMixer(1);
                    FI_SetCleaner(1);
                    FI_SetAir(1);
                    FI_SetInject(1);
                    // TempBool is cleared so that the first Timer callback takes the washing-end
                    // branch.
                    RadTI.InvokeCommand(Link, Interface.Flag.Timer, myFIWashingTime);
                    Link.Command.TempBool = false;
                    break;
                case Interface.Flag.Timer:
                    // Second callback, after drying: clears the timer and closes mixer, air and
                    // inject, which ends the cycle.
                    if (Link.Command.TempBool) {
                        RadPC.ClearTimer();
                        FI_SetMixer(0);
                        FI_SetAir(0);
                        FI_SetInject(0);
                    }
                    else {
                        // First callback: the cleaner closes while mixer, air and inject stay
                        // open, so air dries the head for the drying time (3000 ms by default)
                        // before the second callback.
                        Link.Command.TempBool = true;
                        FI_SetCleaner(0);
                        RadTI.InvokeCommand(Link, Interface.Flag.Timer, myFIDryingTime);
                    }
                    break;
            }
        }

        /// <summary>
        /// Operator-started clean. It is enabled only when the machine can move: online or
        /// simulating, no emergency, hold, homing or axis alarm, homed when homing is required, not
        /// running, no jog, run or limit bits, and every axis in DisplaceTP.AxesMask enabled.
        /// </summary>
        private void FI_Clean(Interface.Link Link, Interface.Flag Flag) {
            switch (Flag) {
                case Interface.Flag.Enabled:
                    if ((RadPC.Status.Control & (Driver.Controls.Online | Driver.Controls.Simulation)) == 0) return;
                    if ((RadPC.Status.Control & (Driver.Controls.Emergency | Driver.Controls.Hold | Driver.Controls.Homing | Driver.Controls.AxesAlarm)) != 0) return;
                    if (myHomeNecessary != 0 && (RadPC.Status.Control & Driver.Controls.HomeDone) == 0) return;
                    if ((RadPC.Status.Control & Driver.Controls.Running) != 0) return;
                    if ((RadPC.Status.Jog | RadPC.Status.Run | RadPC.Status.LimitN | RadPC.Status.LimitP) != 0) return;
                    if ((RadPC.Status.Enabled & DisplaceTP.AxesMask) != DisplaceTP.AxesMask) return;
                    Link.Enabled = true;
                    break;
                case Interface.Flag.Down:
                    // The manual clean flag makes FoamInjector_TempDisplaceDone arm FI_Timer for
                    // 50 ms, so cleaning starts almost as soon as the head arrives.
                    myFIManualClean = true;
                    myFITestFlag = false;
                    // myTempLocation now refers to the same array as myFICleanLocation, not a
                    // copy.
                    myTempLocation = myFICleanLocation;
                    // Only the first three axes (or fewer) are compared. If any of them is more
                    // than one axis step from the target, a displacement is started and the
                    // park-done event continues the sequence; otherwise it continues at once.
                    for (int i = 0; i < Math.Min(3, RadPC.AxisCount); i++) {
                        if (Math.Abs(RadPC.Location[i] - myTempLocation[i]) > RadPC.Axes[i].Step) {
                            RadTI.InvokeCommand(myDisplace, true, 14);
                            return;
                        }
                    }
                    FoamInjector_TempDisplaceDone();
                    break;
            }
        }
        #endregion

        #region Testing
        /// <summary>
        /// Runs the timed test shot. Down cancels any pending standby clean, starts pump 1 and the
        /// mixer, and schedules the first Timer callback after the test mixing time (1000 ms by
        /// default).
        /// </summary>
        private void FI_Testing(Interface.Link Link, Interface.Flag Flag) {
            switch (Flag) {
                case Interface.Flag.Enabled:
                    Link.Enabled = true;
                    break;
                case Interface.Flag.Down:
                    FI_Timer.Enabled = false;
                    FI_SetPump1(1);
                    FI_SetMixer(1);
                    Link.Command.TempBool = false;
                    RadTI.InvokeCommand(Link, Interface.Flag.Timer, myFITestMixingTime);
                    break;
                case Interface.Flag.Timer:
                    // Second callback: everything stops, and Command.TempInt, copied from
                    // FI_Test's argument, picks the follow-up. 1 re-arms the standby clean timer,
                    // 5 starts the program 500 ms later, and any other value does nothing more.
                    if (Link.Command.TempBool) {
                        RadPC.ClearTimer();
                        FI_SetPump1(0);
                        FI_SetPump2(0);
                        FI_SetMixer(0);
                        FI_SetInject(0);
                        if (Link.Command.TempInt == 1) {
                            FI_Timer.Interval = myFIStandbyTimeout;
                            FI_Timer.Enabled = true;
                        }
                        else if(Link.Command.TempInt == 5) {
                            RadTI.InvokeCommand(myRun, Interface.Flag.Down, 1, 500);
                        }
                    }
                    else {
                        // First callback: pump 2 and inject join pump 1 and the mixer for the test
                        // time (2000 ms by default) before the second callback.
                        FI_SetPump2(1);
                        FI_SetInject(1);
                        Link.Command.TempBool = true;
                        RadTI.InvokeCommand(Link, Interface.Flag.Timer, myFITestTime);
                    }
                    break;
            }
        }

        /// <summary>
        /// Operator-started test shot, with the same enabling rules as FI_Clean. Argument 5 also
        /// requires a loaded path, because that variant runs the program after the test.
        /// </summary>
        private void FI_Test(Interface.Link Link, Interface.Flag Flag) {
            switch (Flag) {
                case Interface.Flag.Enabled:
                    if ((RadPC.Status.Control & (Driver.Controls.Online | Driver.Controls.Simulation)) == 0) return;
                    if ((RadPC.Status.Control & (Driver.Controls.Emergency | Driver.Controls.Hold | Driver.Controls.Homing | Driver.Controls.AxesAlarm)) != 0) return;
                    if (myHomeNecessary != 0 && (RadPC.Status.Control & Driver.Controls.HomeDone) == 0) return;
                    if ((RadPC.Status.Control & Driver.Controls.Running) != 0) return;
                    if ((RadPC.Status.Jog | RadPC.Status.Run | RadPC.Status.LimitN | RadPC.Status.LimitP) != 0) return;
                    if ((RadPC.Status.Enabled & DisplaceTP.AxesMask) != DisplaceTP.AxesMask) return;
                    if (Link.Arg == 5 && (RadPC.Status.Control & Driver.Controls.PathExist) == 0) return;
                    Link.Enabled = true;
                    break;
                case Interface.Flag.Down:
                    // In manual inject mode no test is run; the program is started 100 ms later
                    // and both flags are cleared.
                    if (myFI_ManualInject) {
                        myFIManualClean = false;
                        myFITestFlag = false;
                        RadTI.InvokeCommand(myRun, Interface.Flag.Down, 1, 100);
                    }
                    else {
                        myFIManualClean = true;
                        myFITestFlag = true;
                        // The argument is stored on the Testing command so that the end of the
                        // test can choose its follow-up.
                        myFITesting.Command.TempInt = Link.Arg;
                        myTempLocation = myFITestLocation;
                        // Same location check as in FI_Clean, here against the test location; when
                        // the head is already there the test starts directly.
                        for (int i = 0; i < Math.Min(3, RadPC.AxisCount); i++) {
                            if (Math.Abs(RadPC.Location[i] - myTempLocation[i]) > RadPC.Axes[i].Step) {
                                RadTI.InvokeCommand(myDisplace, true, 14);
                                return;
                            }
                        }
                        FoamInjector_TempDisplaceDone();
                    }
                    break;
            }
        }
        #endregion

        #region Pump1
        /// <summary>
        /// Collects the port bits for pump 1; a mask of 0 keeps the Pump1 button disabled.
        /// </summary>
        private void FI_Pump1Pin(Interface.Link Link, Interface.Flag Flag) {
            if (Flag == Interface.Flag.Set) myFI_Pump1Pin |= Link.Port;
        }

        /// <summary>
        /// Button handler for pump 1. It is enabled only when no program is running and a pin is
        /// assigned, and Get reads the real port state.
        /// </summary>
        private void FI_Pump1(Interface.Link Link, Interface.Flag Flag) {
            switch (Flag) {
                case Interface.Flag.Enabled:
                    if ((RadPC.Status.Control & Driver.Controls.Running) != 0) return;
                    if (myFI_Pump1Pin == 0) return;
                    Link.Enabled = true;
                    break;
                case Interface.Flag.Get:
                    Link.Value = ((RadPC.OutPort & myFI_Pump1Pin) == 0) ? 0 : 1;
                    break;
                case Interface.Flag.Set:
                    // Set maps any non-zero value to on.
                    FI_SetPump1(Link.Value == 0 ? 0 : 1);
                    break;
                case Interface.Flag.Down:
                    FI_SetPump1(Link.Arg);
                    break;
                case Interface.Flag.Up:
                    // Argument 1 makes the button a hold-to-run switch that stops the pump on
                    // release.
                    if (Link.Arg == 1) FI_SetPump1(0);
                    break;
            }
        }

        /// <summary>
        /// Same 0/1/2 on, toggle and off scheme as FI_SetMixer, applied to the pump 1 bits.
        /// </summary>
        private void FI_SetPump1(int Value) {
            switch (Value) {
                case 1:
                    RadPC.SetOutPort(0, myFI_Pump1Pin);
                    RadTI.ProgressBar.SetText(_FI_Pump1On);
                    break;
                case 2:
                    if ((RadPC.OutPort & myFI_Pump1Pin) != 0) {
                        RadPC.SetOutPort(myFI_Pump1Pin, 0);
                        RadTI.ProgressBar.SetText(_FI_Pump1On);
                    }
                    else {
                        RadPC.SetOutPort(0, myFI_Pump1Pin);
                        RadTI.ProgressBar.SetText(_FI_Pump1Off);
                    }
                    break;
                default:
                    RadPC.SetOutPort(myFI_Pump1Pin, 0);
                    RadTI.ProgressBar.SetText(_FI_Pump1Off);
                    break;
            }
            RadTI.Update(Interface.Updates.ProgressBar);
        }
        #endregion

        #region Pump2
        /// <summary>
        /// Collects the port bits for pump 2; a mask of 0 keeps the Pump2 button disabled.
        /// </summary>
        private void FI_Pump2Pin(Interface.Link Link, Interface.Flag Flag) {
            if (Flag == Interface.Flag.Set) myFI_Pump2Pin |= Link.Port;
        }

        /// <summary>
        /// Mirrors FI_Pump1 for pump 2: disabled while running or with no pin assigned, and on
        /// release after a hold-type press it stops the pump.
        /// </summary>
        private void FI_Pump2(Interface.Link Link, Interface.Flag Flag) {
            switch (Flag) {
                case Interface.Flag.Enabled:
                    if ((RadPC.Status.Control & Driver.Controls.Running) != 0) return;
                    if (myFI_Pump2Pin == 0) return;
                    Link.Enabled = true;
                    break;
                case Interface.Flag.Get:
                    Link.Value = ((RadPC.OutPort & myFI_Pump2Pin) == 0) ? 0 : 1;
                    break;
                case Interface.Flag.Set:
                    FI_SetPump2(Link.Value == 0 ? 0 : 1);
                    break;
                case Interface.Flag.Down:
                    FI_SetPump2(Link.Arg);
                    break;
                case Interface.Flag.Up:
                    if (Link.Arg == 1) FI_SetPump2(0);
                    break;
            }
        }

        /// <summary>
        /// Same 0/1/2 scheme as FI_SetPump1 for the pump 2 bits. The real-time loop and the test
        /// sequence call it to start and stop the second component.
        /// </summary>
        private void FI_SetPump2(int Value) {
            switch (Value) {
                case 1:
                    RadPC.SetOutPort(0, myFI_Pump2Pin);
                    RadTI.ProgressBar.SetText(_FI_Pump2On);
                    break;
                case 2:
                    if ((RadPC.OutPort & myFI_Pump2Pin) != 0) {
                        RadPC.SetOutPort(myFI_Pump2Pin, 0);
                        RadTI.ProgressBar.SetText(_FI_Pump2On);
                    }
                    else {
                        RadPC.SetOutPort(0, myFI_Pump2Pin);
                        RadTI.ProgressBar.SetText(_FI_Pump2Off);
                    }
                    break;
                default:
                    RadPC.SetOutPort(myFI_Pump2Pin, 0);
                    RadTI.ProgressBar.SetText(_FI_Pump2Off);
                    break;
            }
            RadTI.Update(Interface.Updates.ProgressBar);
        }
        #endregion
        #endregion
    }
}
