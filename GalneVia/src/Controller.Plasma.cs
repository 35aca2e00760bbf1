
/*
 * Runs a plasma cutter: it registers the plasma commands, settings, pins and key, remote and
 * joystick bindings, then drives the cut and touch outputs through a status value in myP_CutStatus
 * (0 off, 1 touching off, 2 moving to pierce height, 3 cutting). P_Cut's Down handler starts a
 * cycle and its Timer handler moves the status forward, and myP_Cut turns each status into output
 * pins. When torch height control (THC) is enabled, P_RealTimeLocation keeps the direct Z axis
 * online only inside a window of path length set at each cut start. Emergency, file-open, auto
 * stop, lost feedback and the anti-collision sensor all end the cut and reset that window.
 */
using MidaRo;
using JalreRio;
using DalleRa;
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;

using static DalleRa.Interface;
using static JalreRio.Driver;

namespace GalneVia
{
    public partial class Controller
    {
        private void InitPlasma()
        {
            // P_Reg and C_Reg point to the same "Plasma" key, so settings read through either name
            // share storage; THC settings live in its "THC" subkey.
            P_Reg = C_Reg = MainForm.Machine.CreateSubKey("Plasma");
            P_THCReg = P_Reg.CreateSubKey("THC");

            RadTI.AddCommand("P-CutVelocity", new Method(P_CutVelocity), CommandType.Parameter);
            RadTI.AddCommand("P-CutTime", new Method(P_CutTime), CommandType.Parameter);

            RadTI.AddCommand("P-CutPin", new Method(P_CutPin), CommandType.OutPort);
            RadTI.AddCommand("P-TouchingPin", new Method(P_TouchPin), CommandType.OutPort);
            RadTI.AddCommand("P-CutSensorPin", new Method(P_CutSensorPin), CommandType.InPort);
            RadTI.AddCommand("P-TorchSensorPin", new Method(P_TorchSensorPin), CommandType.InPort);

            // P-Cut is the one plasma command registered as permanent; its handler also serves as
            // the cycle timer through Flag.Timer.
            RadTI.AddCommand("P-Cut", new Method(P_Cut), CommandType.Button, CommandLife.Permanent);
            // The manual-cut link is kept so that P_Cut and myP_Cut can read its TempBool, which
            // suppresses the normal cut sequence while manual cut is active.
            myManualCut = new Link(RadTI.AddCommand("P-ManualCut", new Method(P_ManualCut), CommandType.Button));

            RadTI.AddCommand("P-ZFree", new Method(P_ZFree), CommandType.SaveOff);
            RadTI.AddCommand("P-ZFreePin", new Method(P_ZFreePin), CommandType.OutPort | CommandType.Parameter);
            RadTI.AddCommand("P-ZFreeSensorPin", new Method(P_ZFreeSensorPin), CommandType.InPort);

            RadTI.AddCommand("P-Diameter", new Method(C_Diameter), CommandType.Parameter);
            RadTI.AddCommand("P-THCEnabled", new Method(P_THCEnabled), CommandType.Parameter);
            RadTI.AddCommand("P-TorchVelocity", new Method(P_TorchVelocity), CommandType.Parameter);
            RadTI.AddCommand("P-SafeZVelocity", new Method(P_SafeZVelocity), CommandType.Parameter);

            RadTI.AddCommand("P-TorchValue", new Method(P_TorchValue), CommandType.SaveOff);
            RadTI.AddCommand("P-SafeZ", new Method(P_SafeZ), CommandType.Parameter);
            RadTI.AddCommand("P-StartDistance", new Method(P_StartDistance), CommandType.Parameter);
            RadTI.AddCommand("P-TorchSensorOffset", new Method(P_TorchSensorOffset), CommandType.Parameter);
            RadTI.AddCommand("P-AntiCollisionSensorPin", new Method(P_AntiCollisionSensorPin), CommandType.InPort);
            RadTI.AddCommand("P-AlwaysTouch", new Method(P_AlwaysTouch), CommandType.Parameter);

            RadTI.AddCommand("P-TorchVoltage", new Method(P_TorchVoltage), CommandType.TempSaveOff);

            // The Lanlalin build gets sheet-align commands from the W_ handlers, plus a bevel
            // angle when the type list contains "5a". Other builds use the plasma sheet align and
            // reroute Jog and JogMode to plasma handlers.
            if (Interface.Lanlalin)
            {
                RadTI.AddCommand("P-SheetAlign", new Method(W_SheetAlign), CommandType.Button);
                RadTI.AddCommand("P-SheetAlignAxis", new Method(W_SheetAlignAxis), CommandType.Parameter);
                if (Types.Contains("5a"))
                    RadTI.AddCommand("P-BevelAngle", new Method(P_Bevel), CommandType.Parameter);
            }
            else
            {
                RadTI.AddCommand("P-SheetAlign", new Method(P_SheetAlign), CommandType.Button);
                RadTI.AddCommand("C-SheetAlign", new Method(C_SheetAlign), CommandType.None);
                RadTI.ChangeCommandMethod("Jog", new Method(P_Jog));
                RadTI.ChangeCommandMethod("JogMode", new Method(P_JogMode));
                RadTI.ChangeCommandType("JogMode", CommandType.TempSaveOff);
            }
            RadTI.AddCommand("LubricationPumpPin", new Method(R_LubricationPumpPin), CommandType.OutPort);

            RadTI.AddCommand("pInitialize", new Method(P__Initialize), CommandType.Initialize);
            // These handlers reset cut and THC state when auto mode starts or stops, an axis
            // stops, the machine goes online, a file opens or an emergency occurs.
            AutoOption += new AutoOptionEvent(AutoOptionPlasma);
            RadPC.AxisStoped += new AxisStopedEvent(P_Cutter_AxisStoped);
            RadPC.OnlineChanged += new OnlineChangedEvent(P_OnlineChanged);
            RadTI.FileOpenedOption += new FileOpenedEvent(P_RadTI_FileOpenedOption);
            EmergencyOption += new EmergencyEvent(P_Controller_EmergencyOption);
        }
        private void P_RealTimeLocation(double Location)
        {
            // The direct axis is online only when Location is strictly between the start and end
            // marks. With S = 102 and E = 245, a location of 150 turns it on and 245 turns it off.
            // Setting E to 0, as the stop paths do, keeps it off at any location from 0 upward.
            RadPC.DirectAxisOnline(Location - P_RadPC_RealTimeLocationS > 0 && P_RadPC_RealTimeLocationE - Location > 0);
        }
        private void P_Controller_EmergencyOption(bool On)
        {
            // Only the switch into emergency acts. THC is dropped, the cut output is turned off,
            // and the next cycle will not probe unless a new auto run sets myP_FirstTouch again.
            if (On)
            {
                if (myP_THCEnabled)
                {
                    P_RadPC_RealTimeLocationE = 0;
                    RadPC.DirectAxisOnline(false);
                    RadPC.DirectAxisActivate(0);
                }
                myP_CutStatus = 0;
                myP_Cut();
                myP_FirstTouch = false;
            }
        }
        private void P_RadTI_FileOpenedOption()
        {
            // A newly opened file cancels any THC window and the pending first touch-off.
            if (myP_THCEnabled)
            {
                P_RadPC_RealTimeLocationE = 0;
                RadPC.DirectAxisOnline(false);
                RadPC.DirectAxisActivate(0);
                myP_FirstTouch = false;
            }
        }
        private void P_OnlineChanged(bool Value)
        {
            // `|` binds tighter than `&&`, so this reads as online, THC enabled, more than two
            // axes, and a register level of 2 or 4. The Z axis (index 2) then becomes the direct
            // axis, using the stored THCGain (default 1) and the THC threshold.
            if (Value && myP_THCEnabled && RadPC.AxisCount > 2 && RadPC.RegisterLevel == 2 | RadPC.RegisterLevel == 4)
            {
                Axis Z = RadPC.Axes[2];
                RadPC.SetDirectAxis(2, DalleRa.Registry.GetFloat(P_THCReg, "THCGain", 1), myP_THCThereshold);
            }
        }
        private void P_Cutter_AxisStoped(Axis Axis, bool Manual)
        {
            // A non-NaN entry holds the axis location recorded when a displace began.
            double AxisRef = myP_DisplaceReference[Axis.Index];
            if (!double.IsNaN(AxisRef))
            {
                int I = Interface.GetPAxisIndex(Axis.Name);
                if (I >= 0)
                {
                    // The reference moves by the distance travelled since that record. With a
                    // recorded 100, a stop at 130 and a reference of 10, the new reference is 40.
                    SetReference(I, GetReference(I) + Axis.Location - AxisRef);
                    RefreshReference();
                }
                // The entry is cleared even when no P-axis matches, so each recorded displace
                // applies once.
                myP_DisplaceReference[Axis.Index] = double.NaN;
            }
        }
        private void P__Initialize(Link Link, Flag Flag)
        {
            // Runs only for the Initialize flag and loads all plasma settings from the registry.
            if (Flag != Flag.Initialize) return;
            RegistryKey P = RadTI.Parameters;
            // my_TimeK scales CutTime to the unit of Link.Time. "ms" gives 1, and "s" gives 1000,
            // so a CutTime of 2 becomes 2000.
            my_TimeK = DalleRa.Registry.GetStr(P_Reg, "TimeUnit", "ms", true, "s,ms").Trim().ToLower() == "ms" ? 1 : 1000;
            myP_CutTime = DalleRa.Registry.GetFloat(P_Reg, "CutTime", 0);
            DXFConverter.CutOn = DalleRa.Registry.GetStr(Interface.DXFReg, "CutOnMCodes", "M4");
            DXFConverter.CutOff = DalleRa.Registry.GetStr(Interface.DXFReg, "CutOffMCodes", "M3");
            myP_CutVelocity = DalleRa.Registry.GetFloat(P_Reg, "CutVelocity", 5);
            P_myJogMode = (JogModes)DalleRa.Registry.GetInt(P_Reg, "JogMode", 0);
            myC_JogDisplace = DalleRa.Registry.GetBool(P_Reg, "JogDisplaceReferenceEnabled", true);
            // The first rotary main-path axis not named "C" becomes the rotary axis. The saved
            // diameter is applied through the P-Diameter command; if no such axis exists, nothing
            // changes.
            for (int I = 0; I < RadPC.MainPath.AxisCount; I++)
            {
                if (RadPC.MainPath.Axes[I].Rotary && RadPC.MainPath.Axes[I].Name.ToUpper()!="C")
                {
                    C_RotaryAxis = I;
                    myC_Step = RadPC.MainPath.Axes[I].Step;
                    RadTI.InvokeCommand("P-Diameter", false, Flag.Set, DalleRa.Registry.GetDbl(P_Reg, "Diameter", 100));
                    break;
                }
            }
            my_SaveLastLocation = DalleRa.Registry.GetBool(P_Reg, "SaveLastLocation", false);
            // The Z-free sensor poll is hooked only when at least one of the two sensor pins is
            // configured.
            if (myP_ZFreeSensorPin[0] != 0 || myP_ZFreeSensorPin[1] != 0)
                RadTI.T100ms += new T100msEvent(P_Cut_T100ms);

            myP_THCThereshold = DalleRa.Registry.GetInt(P_THCReg, "THCThershold", 100);
            myP_THCEnabled = DalleRa.Registry.GetBool(P_THCReg, "Enabled", true);
            // The real-time window, feedback-loss handling and the torch-voltage timer all depend
            // on THC, so they are attached only when THC is enabled.
            if (myP_THCEnabled)
            {
                RadPC.RealTimeLocation += new RealTimeLocationEvent(P_RealTimeLocation);
                RadPC.DirectAxisFeedbackChanged += new DirectAxisFeedbackChangedEvent(RadPC_DirectAxisFeedbackChanged);
                RadTI.T100ms += new T100msEvent(P_Voltage_T100ms);
            }
            // Without a home pin on X or Y, the home-done handler is detached.
            if (RadPC.Axes[0].HomePin == 0 || RadPC.Axes[1].HomePin == 0)
                RadPC.HomeDone -= new HomeDoneEvent(Controller_RadPC_HomeDone);

            myP_TouchVelocity = DalleRa.Registry.GetFloat(P_THCReg, "TouchVelocity", 20);
            myP_SafeZVelocity = DalleRa.Registry.GetFloat(P_THCReg, "SafeZVelocity", 20);
            myP_SafeZ = DalleRa.Registry.GetDbl(P_THCReg, "SafeZ", 20);
            myP_StartDistance = DalleRa.Registry.GetDbl(P_THCReg, "CutDistance", 10);
            myP_TouchSensorOffset = DalleRa.Registry.GetDbl(P_THCReg, "TouchSensorOffset", 2);
            myP_TorchValue = DalleRa.Registry.GetInt(P_THCReg, "TorchValue", 200);
            // StartAfter and EndBefore trim the THC window at each cut start: the window begins
            // this far after the cut start and ends this far before the end of the cut's block
            // run.
            P_RadPC_RealTimeSValue = DalleRa.Registry.GetDbl(P_THCReg, "StartAfter", 2);
            P_RadPC_RealTimeEValue = DalleRa.Registry.GetDbl(P_THCReg, "EndBefore", 5);
            myP_AlwaysTouch = DalleRa.Registry.GetBool(P_THCReg, "AlwaysTouch", false);

            // The torch value step is limited to the values 1, 2, 5 and 10.
            P_TorchValueStep = DalleRa.Registry.GetInt(P_THCReg, "TorchValueStep", 10, "1,2,5,10");

            C_CutOn = Interface.MSG("Cut On");
            C_CutOff = Interface.MSG("Cut Off");
            C_THCOn = Interface.MSG("THC On");
            C_THCOff = Interface.MSG("THC Off");
            C_ManualCutOn = Interface.MSG("Manual On");
            C_ManualCutOff = Interface.MSG("Manual Off");

            P_Touching = Interface.MSG("Touching");
            P_CutError = Interface.MSG("Cut Error");
            P_AntiError = Interface.MSG("Anti Collision Error");

            // Each binding string is a command name followed by comma-separated arguments.
            // "P-Cut,2" is the toggle case of P_Cut's Down handler.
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
            SetKey(false, false, true, Keys.Enter, "P-Cut,2");
            SetKey(false, false, true, Keys.Oemplus, "Feed,1");
            SetKey(false, false, true, Keys.OemMinus, "Feed,-1");
            SetKey(false, false, true, Keys.Apps, "OpenFile");
            SetKey(false, false, true, Keys.T, "TransformXY");
            SetKey(false, false, true, Keys.D0, "Displace,0");
            SetKey(false, false, true, Keys.D1, "Displace,1");
            SetKey(false, false, true, Keys.X, "SetReference,X");
            SetKey(false, false, true, Keys.Y, "SetReference,Y");
            
            if (Interface.Lanlalin)
            {
                if (Types.Contains("5a"))
                    DXFConverter.Length = DalleRa.Registry.GetFloat(P_Reg, "TorchLength", 100);
                
                // Lanlalin remotes are named buttons, each with its input pin, and are read
                // through InPortChanged.
                SetRemote("Backward", "Run,-1", (IOPin)20);
                SetRemote("Cut", "P-Cut,2", (IOPin)76);
                SetRemote("F1", "SetReference,X,Y,Z", (IOPin)28);
                SetRemote("F2", "Reset", (IOPin)44);
                SetRemote("F3", "Displace,1", (IOPin)56);
                SetRemote("Foreward", "Run,1", (IOPin)84);
                SetRemote("Rapid", "P-ManualCut,2", (IOPin)112);
                SetRemote("Speed-", "Feed,-1", (IOPin)104);
                SetRemote("Speed+", "Feed,1", (IOPin)100);
                SetRemote("Stop", "Stop", (IOPin)88);
                SetRemote("X-", "Jog,-X", (IOPin)12);
                SetRemote("X+", "Jog,X", (IOPin)24);
                SetRemote("Y-", "Jog,-Y", (IOPin)40);
                SetRemote("Y+", "Jog,Y", (IOPin)48);
                SetRemote("Z+", "Jog,Z", (IOPin)2);
                SetRemote("Z-", "Jog,-Z", (IOPin)1);
                RadPC.InPortChanged += new InPortChangedEvent(Radox_InPortChanged);
            }
            else
            {
                // Other builds map numbered remote codes to commands, and code 1 is left unbound.
                SetRemote(1, "");
                SetRemote(2, "Home");
                SetRemote(3, "JogMode,0");
                SetRemote(4, "Jog,-XY");
                SetRemote(5, "Jog,-X");
                SetRemote(6, "Jog,-X-Y");
                SetRemote(7, "P-Cut,2");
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
            // The joystick bindings are the same on both builds.
            SetJoystick("BButton", "P-Cut,2");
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
        }
        private void P_Voltage_T100ms()
        {
            // The torch voltage is refreshed on every tick, even in simulation or with THC off.
            P_SetTorchVoltage();
            if (myP_THCEnabled && !Simulation)
            {
                // While cutting, a changed torch value is sent to the direct axis once and then
                // remembered in myP_TorchValueNew.
                if (myP_CutStatus == 3 && myP_TorchValueNew!= myP_TorchValue)
                {
                    myP_TorchValueNew = myP_TorchValue;
                    RadPC.DirectAxisActivate(myP_TorchValue);
                }
                if (myP_AntiCollisionSensorPin != 0)
                {
                    // Anti-collision state 0 watches the sensor. A normally closed sensor trips
                    // when any of its pin bits reads low, and a normally open one trips when any
                    // bit reads high. State 1 then runs on the same tick.
                    if (myP_AntiCollision == 0)
                    {
                        if (myP_AntiCollisionSensorNC ? (RadPC.InPort & myP_AntiCollisionSensorPin) != myP_AntiCollisionSensorPin : (RadPC.InPort & myP_AntiCollisionSensorPin) != 0)
                            myP_AntiCollision = 1;
                    }
                    if (myP_AntiCollision == 1)
                    {
                        // State 1 stops every axis and the THC, ends the cut, shows the
                        // anti-collision error and moves to state 2.
                        RadPC.ClearTimer();
                        RadTI.ClearCapture();
                        RadPC.DirectAxisOnline(false);
                        RadPC.DirectAxisActivate(0);
                        RadPC.Stop();
                        RadPC.Stop(0);
                        RadPC.Stop(1);
                        RadPC.Stop(2);
                        myP_CutStatus = 0;
                        myP_Cut();
                        myP_AntiCollision = 2;
                        RadTI.ProgressBar.SetText(P_AntiError);
                        return;
                    }
                    if (myP_AntiCollision == 2)
                    {
                        // State 2 waits for any Z jog to end. If Z is below -0.1, it lifts by the
                        // smaller of the depth and SafeZ: at Z = -35 with SafeZ = 20, it jogs +20.
                        if ((RadPC.Status.Jog & AxisFlag.Z) == 0)
                        {
                            if (RadPC.Axes[2].Location < -0.1f)
                            {
                                RadPC.ClearTimer();
                                // The short pause after ClearTimer comes before the new jog is
                                // issued.
                                System.Threading.Thread.Sleep(30);
                                RadPC.Jog(2, Math.Min(-RadPC.Axes[2].Location, myP_SafeZ), myP_SafeZVelocity);
                                myP_AntiCollision = 3;
                                return;
                            }
                            myP_AntiCollision = 3;
                        }
                    }
                    else if (myP_AntiCollision == 3)
                    {
                        // State 3 re-arms the sensor watch once the lift jog has finished.
                        if ((RadPC.Status.Jog & AxisFlag.Z) == 0)
                        {
                            myP_AntiCollision = 0;
                        }
                    }
                }
            }
        }
        private void RadPC_DirectAxisFeedbackChanged(bool Feedback)
        {
            // Losing THC feedback matters only while a program runs and the torch is cutting; a
            // loss at other times is ignored.
            if (RadPC.Status.Run != AxisFlag.None && myP_CutStatus == 3 && !Feedback)
            {
                RadPC.ClearTimer();
                P_RadPC_RealTimeLocationE = 0;
                RadPC.DirectAxisOnline(false);
                myP_CutStatus = 0;
                myP_Cut();
                RadPC.Stop();
                RadPC.DirectAxisActivate(0);
                System.Threading.Thread.Sleep(50);
                // After the cut error, Z rises by the smaller of its depth below zero and SafeZ at
                // traverse velocity.
                RadPC.Jog(2, Math.Min(-RadPC.Axes[2].Location, myP_SafeZ), RadTI.myTraverseVelocity);
                RadTI.ProgressBar.SetText(P_CutError);
            }
        }
        private void P_Cut_T100ms()
        {
            // For each of the two Z-free channels, the Z-free output is cleared once its sensor
            // reading differs from that sensor's NC value.
            if (RadPC.GetInPort(myP_ZFreeSensorPin[0]) != myP_ZFreeSensorNC[0])
                RadPC.SetOutPort(myP_ZFreePin[0], 0);
            if (RadPC.GetInPort(myP_ZFreeSensorPin[1]) != myP_ZFreeSensorNC[1])
                RadPC.SetOutPort(myP_ZFreePin[1], 0);
        }
        /// <summary>Z is a path axis: the path goes on at the lifted height until the next cut or run.</summary>
        private void P_Lift(double Z)
        {
            // myP_Lift keeps the total lift, so P_Lift(-myP_Lift) cancels it. Two lifts of 20 give
            // 40, and the undo subtracts 40 from the reference.
            RadPC.MainPath.Reference[2] += Z;
            myP_Lift += Z;
        }
        private void AutoOptionPlasma(bool Run)
        {
            // Any lift left from an earlier cut is removed both when auto starts and when it
            // stops.
            P_Lift(-myP_Lift);
            // A new run touches off on its first cut even when AlwaysTouch is off.
            if (Run)
                myP_FirstTouch = true;
            else
            {
                myP_CutStatus = 0;
                if (myP_THCEnabled)
                {
                    myP_FirstTouch = false;
                    P_RadPC_RealTimeLocationE = 0;
                    RadPC.DirectAxisOnline(false);
                    RadPC.DirectAxisActivate(0);
                }
                myP_Cut();
            }
        }
        private void P_CutPin(Link Link, Flag Flag)
        {
            if (Flag == Flag.Set)
            {
                // Pins are ORed into a mask, so several Set calls build up more than one output
                // pin.
                myP_CutPin |= Link.Port;
            }
        }
        private void P_TouchPin(Link Link, Flag Flag)
        {
            if (Flag == Flag.Set)
            {
                myP_TouchPin |= Link.Port;
            }
        }
        private void P_CutSensorPin(Link Link, Flag Flag)
        {
            if (Flag == Flag.Set)
            {
                myP_CutSensorPin |= Link.Port;
                // Only the NC of the most recent Set is kept, and it applies to the whole mask.
                myP_CutSensorNC = Link.NC;
            }
        }
        private void P_TorchSensorPin(Link Link, Flag Flag)
        {
            if (Flag == Flag.Set)
            {
                myP_TorchSensorPin |= Link.Port;
                myP_TorchSensorNC = Link.NC;
            }
        }
        private void P_AntiCollisionSensorPin(Link Link, Flag Flag)
        {
            if (Flag == Flag.Set)
            {
                myP_AntiCollisionSensorPin |= Link.Port;
                myP_AntiCollisionSensorNC = Link.NC;
            }
        }

        private void P_CutTime(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Enabled:
                    Link.Enabled = true;
                    break;
                case Flag.Get:
                    Link.Value = myP_CutTime;
                    break;
                case Flag.Set:
                    // The value is clamped to zero or more and rounded to a whole number. -3.6
                    // becomes 0, and 2.5 becomes 2 under Math.Round's round-half-to-even rule.
                    Link.Value = Math.Round(Math.Max(0, Link.Value));
                    myP_CutTime = (int)Link.Value;
                    Link.Command.Changed = true;
                    break;
                case Flag.Save:
                    DalleRa.Registry.SetFloat(P_Reg, "CutTime", myP_CutTime);
                    break;
            }
        }
        private void P_Cut(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Enabled:
                    // P-Cut is available only when online or in simulation, and never during
                    // emergency or hold.
                    if ((RadPC.Status.Control & (Driver.Controls.Online | Driver.Controls.Simulation)) == 0) return;
                    if ((RadPC.Status.Control & (Driver.Controls.Emergency | Driver.Controls.Hold)) != 0) return;
                    Link.Enabled = true;
                    break;
                case Flag.Get:
                    // Reads 1 when any configured cut output bit is on.
                    Link.Value = (RadPC.OutPort & myP_CutPin) == 0 ? 0 : 1;
                    break;
                case Flag.Set:
                    // Set forces the state straight to cutting or off, with no touch-off.
                    myP_CutStatus = Link.Value == 0 ? 0 : 3;
                    myP_Cut();
                    RadTI.Update(Updates.Indicators);
                    break;
                case Flag.Down:
                    // While manual cut is active, P-Cut presses are ignored.
                    if (myManualCut.Command.TempBool) return;
                    switch (Link.Arg)
                    {
                        case 1:
                            // Arg 1 starts a cut. A full touch-off sequence runs only for an
                            // interrupt link with THC enabled and a torch sensor; otherwise the
                            // torch fires at once, with no THC window.
                            if (Link.Interrupt && myP_THCEnabled && myP_TorchSensorPin != 0)
                            {
                                // A cut that is already in progress ignores a repeated start.
                                if (myP_CutStatus == 0)
                                {
                                    P_Lift(-myP_Lift);
                                    RadPC.DirectAxisOnline(false);
                                    myP_CutStatus = 1;
                                    if (myP_FirstTouch || myP_AlwaysTouch)
                                    {
                                        // The touch-off capture moves Z down by its full course at
                                        // touch velocity and stops on the torch sensor. The touch
                                        // output is turned on, and SetOutPort's first mask is
                                        // cleared and its second set.
                                        if (!Simulation)
                                            RadTI.Capture(2, -RadPC.Axes[2].Course, myP_TouchVelocity, 0, Link, myP_TorchSensorNC, myP_TorchSensorPin);
                                        RadPC.SetOutPort((IOPin)0, myP_TouchPin);
                                        myP_FirstTouch = false;
                                    }
                                    else
                                    {
                                        // Without a touch-off, Z returns to the pierce height
                                        // found by the last capture, when it is more than one axis
                                        // step away.
                                        double Z = myP_ZReference - RadPC.Axes[2].Location;
                                        if (Math.Abs(Z) > RadPC.Axes[2].Step)
                                            RadPC.Jog(2, Z, myP_TouchVelocity);
                                    }
                                    ToolPath Path = RadPC.MainPath;
                                    // The THC window starts StartAfter past the current path
                                    // length.
                                    P_RadPC_RealTimeLocationS = Path.GetCurrentLength + P_RadPC_RealTimeSValue;
                                    int I = Path.Interrupt + 1;
                                    // The window ends EndBefore short of the Length of the first
                                    // later block whose Interrupt differs from Path.Interrupt + 1,
                                    // or at the last block's Length. With StartAfter 2 at length
                                    // 100, and the next such block at 250 with EndBefore 5, THC
                                    // runs from 102 to 245.
                                    P_RadPC_RealTimeLocationE = Path.BlockArray[Path.BlockArray.Count - 1].Length;
                                    for (int K = Path.BlockNumber + 1; K < Path.BlockCount; K++)
                                    {
                                        if (Path.BlockArray[K].Interrupt != I)
                                        {
                                            P_RadPC_RealTimeLocationE = Path.BlockArray[K].Length - P_RadPC_RealTimeEValue;
                                            break;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                P_RadPC_RealTimeLocationS = P_RadPC_RealTimeLocationE = 0;
                                myP_CutStatus = 3;
                                myP_Cut();
                            }
                            break;
                        case 2:

                            // Arg 2 toggles between off and cutting. Turning off also cancels the
                            // THC window.
                            myP_CutStatus = myP_CutStatus == 0 ? 3 : 0;
                            if (myP_THCEnabled && myP_CutStatus == 0)
                            {
                                P_RadPC_RealTimeLocationE = 0;
                                RadPC.DirectAxisOnline(false);
                                RadPC.DirectAxisActivate(0);
                            }
                            myP_Cut();
                            break;
                        default:
                            // Any other arg turns the cut off. For an interrupt link with THC and
                            // a torch sensor, Z also lifts by SafeZ, and the lift is recorded so
                            // the path follows at that height.
                            myP_CutStatus = 0;
                            myP_Cut();
                            if (myP_THCEnabled)
                            {
                                P_RadPC_RealTimeLocationE = 0;
                                RadPC.DirectAxisOnline(false);
                                RadPC.DirectAxisActivate(0);
                                if (Link.Interrupt && myP_TorchSensorPin != 0)
                                {
                                    RadPC.Jog(2, myP_SafeZ, RadTI.myTraverseVelocity);
                                    P_Lift(myP_SafeZ);
                                }
                            }
                            break;
                    }
                    RadTI.Update(Updates.Indicators);
                    break;
                case Flag.Up:
                    // Releasing an arg-1 press ends the cut.
                    if (Link.Arg == 1)
                    {
                        myP_CutStatus = 0;
                        if (myP_THCEnabled)
                        {
                            P_RadPC_RealTimeLocationE = 0;
                            RadPC.DirectAxisOnline(false);
                            RadPC.DirectAxisActivate(0);
                        }
                        myP_Cut();
                        RadTI.Update(Updates.Indicators);
                    }
                    break;
                case Flag.Timer:
                    if (myManualCut.Command.TempBool)
                    {
                        // During manual cut, the program resumes at once.
                        RadPC.Run();
                        return;
                    }
                    // Each status waits while any axis is jogging.
                    if (RadPC.Status.Jog != AxisFlag.None) return;
                    switch (myP_CutStatus)
                    {
                        case 1:
                            if (Simulation)
                                myP_CutStatus = 2;
                            else if (RadTI.Captured)
                            {
                                myP_CutStatus = 2;
                                // Pierce height is the captured Z plus StartDistance and
                                // TouchSensorOffset. A capture at -40, with 10 and 2, gives -28.
                                myP_ZReference = RadPC.CaptureLocation[2] + myP_StartDistance + myP_TouchSensorOffset;
                                RadPC.Jog(2, myP_ZReference - RadPC.Axes[2].Location, myP_TouchVelocity);
                                // The touch output turns off once the sensor has triggered. In
                                // simulation, status 2 is reached without moving.
                                RadPC.SetOutPort(myP_TouchPin, 0);
                            }
                            break;
                        case 2:
                            if (RadPC.Status.Jog == AxisFlag.None)
                            {
                                if (myP_THCEnabled)
                                {
                                    RadPC.DirectAxisOnline(false);
                                    // THC is activated with the torch value but stays offline
                                    // until P_RealTimeLocation enters the window.
                                    RadPC.DirectAxisActivate(myP_TorchValue);
                                }
                                myP_CutStatus = 3;
                                myP_Cut();
                            }
                            break;
                        case 3:
                            if (!Simulation)
                            {
                                if (myP_THCEnabled)
                                {
                                    uint V = RadPC.DirectAxisVoltage;
                                    // The program waits while THC feedback is missing or the
                                    // voltage is outside the threshold band. With a threshold of
                                    // 100, V must be between 100 and 924.
                                    if (!RadPC.DirectAxisFeedback || V < myP_THCThereshold || V > 1024 - myP_THCThereshold) return;
                                }
                                // When a cut sensor is configured, this tick waits while its
                                // reading still equals its NC value.
                                if (myP_CutSensorPin != 0 && myP_CutSensorNC == RadPC.GetInPort(myP_CutSensorPin)) break;
                            }
                            // The pierce delay follows: with CutTime 500 ms and Link.Time 250, the
                            // progress shows 0.5, and the program runs once the time is reached.
                            if (Link.Time < myP_CutTime * my_TimeK)
                                RadTI.ProgressBar.SetSubProgress((float)(Link.Time / (myP_CutTime * my_TimeK)));
                            else
                            {
                                RadPC.Run();
                                RadTI.ProgressBar.SetSubProgress(0);
                            }
                            break;
                        default:
                            // For status 0, the THC is shut off and the program runs on without
                            // cutting.
                            if (myP_THCEnabled)
                            {
                                P_RadPC_RealTimeLocationE = 0;
                                RadPC.DirectAxisOnline(false);
                                RadPC.DirectAxisActivate(0);
                            }
                            RadPC.Run();
                            RadTI.ProgressBar.SetSubProgress(0);
                            break;
                    }
                    break;
            }
        }
        private void myP_Cut()
        {
            // Manual cut overrides the status, so the cut and touch outputs are held off while it
            // is active.
            if (myManualCut.Command.TempBool)
                myP_CutStatus = 0;
            switch (myP_CutStatus)
            {
                case 0:
                    // In status 0, both the cut and touch outputs are cleared and the "Cut Off"
                    // text is shown.
                    RadPC.SetOutPort((IOPin)(myP_CutPin | myP_TouchPin), 0);
                    RadTI.ProgressBar.SetText(C_CutOff);
                    break;
                case 3:
                    // Cutting clears the touch output and sets the cut output in the same call.
                    RadPC.SetOutPort(myP_TouchPin, myP_CutPin);
                    RadTI.ProgressBar.SetText(C_CutOn);
                    break;
                default:
                    // Statuses 1 and 2 keep both outputs off and leave the status text as it was.
                    RadPC.SetOutPort((IOPin)(myP_CutPin | myP_TouchPin), 0);
                    break;
            }
            RadTI.Update(Updates.Indicators);
        }
    }
}
