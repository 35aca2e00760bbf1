/*
 * Handles mixer, cleaner, air and glass-machine commands for the controller. Each handler takes a
 * Link and a Flag and reacts to Enabled (decide whether the control is usable), Get (report state
 * into Link.Value), Set (apply Link.Value), Down/Up (press and release) and, in some handlers,
 * Timer, Initialize or Save. Pin handlers run on Flag.Set and collect configured port bits into
 * fields, which the command handlers then test against RadPC.OutPort or drive through
 * RadPC.SetOutPort. SetOutPort's first argument holds the pins to clear and its second the pins to
 * set. InitSGlass registers the glass commands, hooks the machine events and creates the "Glass"
 * registry key that SG_Initialize reads its settings from.
 */
using System;
using DalleRa;
using static DalleRa.Interface;
using JalreRio;
using static JalreRio.Driver;
using MidaRo;

namespace GalneVia
{
    partial class Controller
    {
        #region Mixer Commands

        /// <summary>
        /// Drives pump 1, pump 2 and the mixer as one control.
        /// </summary>
        void FI_Mix(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Enabled:
                    // Usable only while online or in simulation, and not during emergency or hold.
                    if ((RadPC.Status.Control & (Driver.Controls.Online | Driver.Controls.Simulation)) == 0) break;
                    if ((RadPC.Status.Control & (Driver.Controls.Emergency | Driver.Controls.Hold)) != 0) break;

                    Link.Enabled = true;
                    break;

                case Flag.Get:
                    // Reports 1 only when all three outputs are high; if any one is low, for
                    // example after a partial failure, it reads 0.
                    IOPin pins = myFI_Pump1Pin | myFI_Pump2Pin | myFI_MixerPin;
                    Link.Value = (RadPC.OutPort & pins) == pins ? 1 : 0;
                    break;

                case Flag.Set:
                    // Set normalizes any nonzero Value to 1, so the shared setters see only 0 or
                    // 1.
                    int o = 0;
                    if (Link.Value != 0) o = 1;
                    FI_SetPump1(o);
                    FI_SetPump2(o);
                    FI_SetMixer(o);
                    RadTI.Update(Updates.Indicators);
                    break;

                case Flag.Down:
                    // Down passes Link.Arg unchanged, so the button's configured argument selects
                    // the setter's behaviour.
                    FI_SetPump1(Link.Arg);
                    FI_SetPump2(Link.Arg);
                    FI_SetMixer(Link.Arg);
                    RadTI.Update(Updates.Indicators);
                    break;

                case Flag.Up:
                    // Only an Arg of 1 undoes the press on release, making such a button act only
                    // while held. With other Arg values the outputs stay as Down left them.
                    if (Link.Arg == 1)
                    {
                        FI_SetPump1(0);
                        FI_SetPump2(0);
                        FI_SetMixer(0);
                        RadTI.Update(Updates.Indicators);
                    }
                    break;
            }
        }

        void FI_CleanerPin(Link Link, Flag Flag)
        {
            // Bits are ORed in, so several configured cleaner pins accumulate into one mask that
            // is switched together.
            if (Flag == Flag.Set) myFI_CleanerPin |= Link.Port;
        }

        void FI_Cleaner(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Enabled:
                    // Disabled while a program is running, and also when no cleaner pin was
                    // configured (mask 0).
                    if ((RadPC.Status.Control & Driver.Controls.Running) != 0) break;
                    if (myFI_CleanerPin == 0) break;

                    Link.Enabled = true;
                    break;

                case Flag.Get:
                    // Reads 1 if any bit of the cleaner mask is high.
                    Link.Value = (RadPC.OutPort & myFI_CleanerPin) == 0 ? 0 : 1;
                    break;

                case Flag.Set:
                    int o = 0;
                    if (Link.Value != 0) o = 1;
                    FI_SetCleaner(o);
                    break;

                case Flag.Down:
                    FI_SetCleaner(Link.Arg);
                    break;

                case Flag.Up:
                    if (Link.Arg == 1)
                        FI_SetCleaner(0);
                    break;
            }
        }

        /// <summary>
        /// Value 1 turns the cleaner on, 2 toggles it, and every other value (0 included) turns it
        /// off. Each case also shows the matching progress-bar text.
        /// </summary>
        void FI_SetCleaner(int Value)
        {
            switch (Value)
            {
                case 1:		
					RadPC.SetOutPort(IOPin.None, myFI_CleanerPin);
					RadTI.ProgressBar.SetText(_FI_CleanerOn);
                    break;

                case 2:
                    // Toggle: the pins are treated as on when any cleaner bit is currently high,
                    // and then all of them are cleared.
                    if ((RadPC.OutPort & myFI_CleanerPin) != 0)
                    {
                        RadPC.SetOutPort(myFI_CleanerPin, IOPin.None);
                        RadTI.ProgressBar.SetText(_FI_CleanerOff);
                    }
                    else
                    {
                        RadPC.SetOutPort(IOPin.None, myFI_CleanerPin);
                        RadTI.ProgressBar.SetText(_FI_CleanerOn);
                    }
                    break;

                default:
                    RadPC.SetOutPort(myFI_CleanerPin, IOPin.None);
                    RadTI.ProgressBar.SetText(_FI_CleanerOff);
                    break;
            }
            // Runs after every case so the outport display matches the new state.
            RadTI.Update(Updates.Outports);
        }

        void FI_AirPin(Link Link, Flag Flag)
        {
            // Accumulates air pins the same way the cleaner pin handler does.
            if (Flag == Flag.Set) myFI_AirPin |= Link.Port;
        }

        void FI_Air(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Enabled:
                    // Same rule as the cleaner: disabled while running or when no air pin is
                    // configured.
                    if ((RadPC.Status.Control & Driver.Controls.Running) != 0) break;
                    if (myFI_AirPin == 0) break;

                    Link.Enabled = true;
                    break;

                case Flag.Get:
                    Link.Value = (RadPC.OutPort & myFI_AirPin) == 0 ? 0 : 1;
                    break;

                case Flag.Set:
                    int o = 0;
                    if (Link.Value != 0) o = 1;
                    FI_SetAir(o);
                    break;

                case Flag.Down:
                    FI_SetAir(Link.Arg);
                    break;

                case Flag.Up:
                    if (Link.Arg == 1)
                        FI_SetAir(0);
                    break;
            }
        }

        /// <summary>
        /// Same value scheme as FI_SetCleaner: 1 on, 2 toggle, anything else off.
        /// </summary>
        void FI_SetAir(int Value)
        {
            switch (Value)
            {
                case 1:
                    RadPC.SetOutPort(IOPin.None, myFI_AirPin);
                    RadTI.ProgressBar.SetText(_FI_AirOn);
                    break;

                case 2:
                    if ((RadPC.OutPort & myFI_AirPin) != 0)
                    {
                        RadPC.SetOutPort(myFI_AirPin, IOPin.None);
                        RadTI.ProgressBar.SetText(_FI_AirOff);
                    }
                    else
                    {
                        RadPC.SetOutPort(IOPin.None, myFI_AirPin);
                        RadTI.ProgressBar.SetText(_FI_AirOn);
                    }
                    break;

                default:
                    RadPC.SetOutPort(myFI_AirPin, IOPin.None);
                    RadTI.ProgressBar.SetText(_FI_AirOff);
                    break;
            }
            RadTI.Update(Updates.Outports);
        }

        #endregion Mixer Commands

        #region Glass Commands

        /// <summary>
        /// Registers every glass command and keeps Links for the buttons it later needs to reach
        /// directly.
        /// </summary>
        void InitSGlass()
        {
            RadTI.AddCommand("G-Initialize", new Method(SG_Initialize), CommandType.Initialize);

            mySG_AlignGlass = new Link(RadTI.AddCommand("G-AlignGlass", new Method(SG_AlignGlass), CommandType.Button, CommandLife.Permanent));
            RadTI.AddCommand("G-LaserSensorPin", new Method(SG_LaserSensorPin), CommandType.InPort);
            mySG_SetReference = new Link(RadTI.AddCommand("G-SetReference", new Method(SG_SetReference), CommandType.Button, CommandLife.Permanent));

            RadTI.AddCommand("G-BlowerPin", new Method(SG_BlowerPin), CommandType.OutPort);
            mySG_Blower = new Link(RadTI.AddCommand("G-Blower", new Method(SG_Blower), CommandType.Button, CommandLife.Permanent));

            RadTI.AddCommand("G-OilPin", new Method(SG_OilPin), CommandType.OutPort);
            RadTI.AddCommand("G-OilManual", new Method(SG_OilManual), CommandType.Parameter);
            RadTI.AddCommand("G-Oil", new Method(SG_Oil), CommandType.Button, CommandLife.Permanent);

            RadTI.AddCommand("G-CornerJackSensorPin", new Method(SG_CornerJackSensorPin), CommandType.InPort);
            RadTI.AddCommand("G-CornerJackUpPin", new Method(SG_CornerJackUpPin), CommandType.OutPort);
            RadTI.AddCommand("G-CornerJackDownPin", new Method(SG_CornerJackDownPin), CommandType.OutPort);
            mySG_CornerJack = new Link(RadTI.AddCommand("G-CornerJack", new Method(SG_CornerJack), CommandType.Button, CommandLife.Permanent));
            RadTI.AddCommand("G-Pedal", new Method(SG_Pedal), CommandType.Button);

            RadTI.AddCommand("G-ZAxisDelay", new Method(SG_ZAxisDelay), CommandType.Parameter);
            RadTI.AddCommand("G-ZAxisSensorPin", new Method(SG_ZAxisSensorPin), CommandType.InPort);
            RadTI.AddCommand("G-ZAxisPin", new Method(SG_ZAxisPin), CommandType.OutPort);
            RadTI.AddCommand("G-ZAxisManual", new Method(SG_ZAxisManual), CommandType.Parameter);
            RadTI.AddCommand("G-ZAxis", new Method(SG_ZAxis), CommandType.Button, CommandLife.Permanent);

            RadTI.AddCommand("G-Peeling", new Method(SG_Peeling), CommandType.Parameter);

            RadTI.AddCommand("G-BrakerPin", new Method(SG_BrakerPin), CommandType.OutPort);
            RadTI.AddCommand("G-Braker", new Method(SG_Braker), CommandType.Button);
            RadTI.AddCommand("G-ToggleBraker", new Method(SG_ToggleBraker), CommandType.Button);

            RadTI.AddCommand("G-LoaderDown2Pin", new Method(SG_LoaderDown2Pin), CommandType.OutPort);
            RadTI.AddCommand("G-LoaderDown1Pin", new Method(SG_LoaderDown1Pin), CommandType.OutPort);
            RadTI.AddCommand("G-LoaderUp2Pin", new Method(SG_LoaderUp2Pin), CommandType.OutPort);
            RadTI.AddCommand("G-LoaderUp1Pin", new Method(SG_LoaderUp1Pin), CommandType.OutPort);
            RadTI.AddCommand("G-LoaderUpSensorPin", new Method(SG_LoaderUpSensorPin), CommandType.InPort);
            RadTI.AddCommand("G-LoaderDownSensor1Pin", new Method(SG_LoaderDownSensor1Pin), CommandType.InPort);
            RadTI.AddCommand("G-LoaderDownSensor2Pin", new Method(SG_LoaderDownSensor2Pin), CommandType.InPort);
            RadTI.AddCommand("G-Loader", new Method(SG_Loader), CommandType.Button);

            RadTI.AddCommand("G-AnalogPin", new Method(SG_AnalogPin), CommandType.Analog);
            RadTI.AddCommand("G-AnalogValue", new Method(SG_AnalogValue), CommandType.Parameter);
            RadTI.AddCommand("G-RotationAngle", new Method(SG_AlignmentRotation), CommandType.Parameter);

            AutoOption += new AutoOptionEvent(GL_AutoOption);
            EmergencyOption += new EmergencyEvent(GL_EmergencyOption);
            HomeOption += new HomeEvent(GL_HomeOption);

            RadTI.FileOpenedOption += new FileOpenedEvent(SG_FileOpenedOption);

            // The Initialize case of SG_Initialize reads GL_Reg and the two arrays created here,
            // so it relies on being invoked after this method has finished. Each array has room
            // for six axis keys.
            GL_Reg = MainForm.Machine.CreateSubKey("Glass");
            GL_RegAxis = new Microsoft.Win32.RegistryKey[6];
            GL_RegPathAxis = new Microsoft.Win32.RegistryKey[6];
        }

        /// <summary>
        /// A newly opened file starts with zero rotation, and the tool path view is redrawn for it.
        /// </summary>
        void SG_FileOpenedOption()
        {
            mySG_Rotation = 0;
            RadTI.Update(Updates.ToolPath);
        }

        /// <summary>
        /// Only the activation of the emergency acts. It clears braker, blower, oil and the first Z
        /// axis pins and sets the analog output to 0; releasing the emergency changes nothing.
        /// </summary>
        void GL_EmergencyOption(bool On)
        {
            if (On)
            {
                RadPC.SetOutPort(mySG_BrakerPins | mySG_BlowerPin | mySG_OilPin | mySG_ZAxis1Pin, IOPin.None);
                SG_SetAnalog(0);
            }
        }

        /// <summary>
        /// Starting an automatic run clears braker and blower. Stopping it clears oil and zeroes
        /// the analog output.
        /// </summary>
        void GL_AutoOption(bool Run)
        {
            if (Run)
                RadPC.SetOutPort(mySG_BrakerPins | mySG_BlowerPin, IOPin.None);
            else
            {
                RadPC.SetOutPort(mySG_OilPin, IOPin.None);
                SG_SetAnalog(0);
            }
        }

        /// <summary>
        /// Clears the same outputs as an emergency whatever Done is, and always returns true.
        /// </summary>
        bool GL_HomeOption(bool Done)
        {
            RadPC.SetOutPort(mySG_BrakerPins | mySG_BlowerPin | mySG_OilPin | mySG_ZAxis1Pin, IOPin.None);
            SG_SetAnalog(0);
            return true;
        }

        void SG_Initialize(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Initialize:
                    // A per-axis key is created only for an axis whose Index equals its position
                    // in RadPC.Axes; other slots stay null.
                    for (int i = 0; i < RadPC.AxisCount; i++)
                    {
                        if (i == RadPC.Axes[i].Index)
                            GL_RegAxis[i] = GL_Reg.CreateSubKey(RadPC.Axes[i].Name);
                    }
                    for (int i = 0; i < RadPC.MainPath.AxisCount; i++)
                    {
                        GL_RegPathAxis[i] = GL_Reg.CreateSubKey(RadPC.MainPath.Axes[i].Name);
                    }
                    // Every setting below falls back to its default when the registry has no
                    // value, for example ZAxisDelay 1000 and AnalogMaxValue 100.
                    mySG_ZAxisDelay = Registry.GetInt(GL_Reg, "ZAxisDelay", 1000);

                    // The glass tool path has three axes and reuses the first three axes of the
                    // main path, so the main path needs at least three.
                    GlassTP = new ToolPath(RadPC, 3);
                    GlassTP.Axes[0] = RadPC.MainPath.Axes[0];
                    GlassTP.Axes[1] = RadPC.MainPath.Axes[1];
                    GlassTP.Axes[2] = RadPC.MainPath.Axes[2];

                    mySG_SearchVelocity = Registry.GetFloat(GL_Reg, "SearchVelocity", 100);
                    // X values come from the key of path axis 0 and Y values from the key of path
                    // axis 1.
                    mySG_LaserSensorXOffset = Registry.GetDbl(GL_RegPathAxis[0], "LaserSensorOffset", 0);
                    mySG_LaserSensorYOffset = Registry.GetDbl(GL_RegPathAxis[1], "LaserSensorOffset", 0);
                    mySG_PeelingXOffset = Registry.GetDbl(GL_RegPathAxis[0], "PeelingOffset", 0);
                    mySG_PeelingYOffset = Registry.GetDbl(GL_RegPathAxis[1], "PeelingOffset", 0);
                    mySG_DefaultReference[0] = Registry.GetDbl(GL_RegPathAxis[0], "DefaultReference", 0);
                    mySG_DefaultReference[1] = Registry.GetDbl(GL_RegPathAxis[1], "DefaultReference", 0);

                    mySG_AnalogMinValue = Registry.GetFloat(GL_Reg, "AnalogMinValue", 0);
                    mySG_AnalogMaxValue = Registry.GetFloat(GL_Reg, "AnalogMaxValue", 100);
                    // With no stored value the analog level starts at the configured minimum.
                    mySG_AnalogValue = Registry.GetFloat(GL_Reg, "AnalogValue", mySG_AnalogMinValue);

                    mySG_LoaderUpDelay1 = Registry.GetInt(GL_Reg, "LoaderUpDelay1", 1000);
                    mySG_LoaderUpDelay2 = Registry.GetInt(GL_Reg, "LoaderUpDelay2", 1000);
                    mySG_LoaderDownDelay = Registry.GetInt(GL_Reg, "LoaderDownDelay", 1000);

					SpecialShortCut = true;

                    break;

                case Flag.Save:
                    // Only the analog value is persisted here. ZAxisDelay is saved by its own
                    // command.
                    Registry.SetFloat(GL_Reg, "AnalogValue", mySG_AnalogValue);
                    break;
            }
        }

        void SG_ZAxisSensorPin(Link Link, Flag Flag)
        {
            if (Flag == Flag.Set)
            {
                // Arg 0 configures sensor 1 (normal mode) and any other Arg configures sensor 2
                // (peeling). Assignment replaces the pin, so the last one configured wins. The NC
                // flag is the input level that counts as not yet reached.
                if (Link.Arg == 0)
                {
                    mySG_ZAxisSensor1Pin = Link.Port;
                    mySG_ZAxisSensor1NC = Link.NC;
                }
                else
                {
                    mySG_ZAxisSensor2Pin = Link.Port;
                    mySG_ZAxisSensor2NC = Link.NC;
                }
            }
        }

        void SG_ZAxisPin(Link Link, Flag Flag)
        {
            if (Flag == Flag.Set)
            {
                // Arg 0 adds to the normal-mode Z pins and any other Arg adds to the peeling-mode
                // pins; bits accumulate.
                if (Link.Arg == 0)
                    mySG_ZAxis1Pin |= Link.Port;
                else
                    mySG_ZAxis2Pin |= Link.Port;
            }
        }

        void SG_ZAxisManual(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Enabled:
                    Link.Enabled = true;
                    break;

                case Flag.Get:
                    Link.Value = mySG_ZAxisManual ? 1 : 0;
                    break;

                case Flag.Set:
                    mySG_ZAxisManual = Link.Value != 0;
                    // Switching manual mode on immediately clears the normal-mode Z pins, so no
                    // automatic lowering stays active.
                    if (mySG_ZAxisManual)
                        RadPC.SetOutPort(mySG_ZAxis1Pin, IOPin.None);
                    break;
            }
        }

        void SG_ZAxisDelay(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Enabled:
                    if ((RadPC.Status.Control & Driver.Controls.Running) != 0) break;
                    Link.Enabled = true;
                    break;

                case Flag.Get:
                    Link.Value = mySG_ZAxisDelay;
                    break;

                case Flag.Set:
                    // The value is truncated to an integer, and the command is marked changed so
                    // that Save is triggered.
                    mySG_ZAxisDelay = (int)Link.Value;
                    Link.Command.Changed = true;
                    break;

                case Flag.Save:
                    // Stored as a string, which SG_Initialize reads back with Registry.GetInt.
                    GL_Reg.SetValue("ZAxisDelay", mySG_ZAxisDelay.ToString());
                    break;
            }
        }

        /// <summary>
        /// Controls the Z axis output. The pin set used depends on peeling mode: the peeling pins,
        /// or the normal pins together with oil.
        /// </summary>
        void SG_ZAxis(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Enabled:
                    if ((RadPC.Status.Control & (Driver.Controls.Online | Driver.Controls.Simulation)) == 0) break;
                    // Unlike the mixer, an axes alarm also disables this control.
                    if ((RadPC.Status.Control & (Driver.Controls.AxesAlarm | Driver.Controls.Emergency | Driver.Controls.Hold)) != 0) break;
                    
                    Link.Enabled = true;
                    break;

                case Flag.Get:
                    // Only the pins of the current mode are checked, so pins left high from the
                    // other mode read as 0.
                    Link.Value = (RadPC.OutPort & (mySG_Peeling ? mySG_ZAxis2Pin : mySG_ZAxis1Pin)) != 0 ? 1 : 0;
                    break;

                case Flag.Set:
                    if (Link.Value == 0)
                    {
                        // Switching off clears both pin sets regardless of mode, and zeroes the
                        // analog output.
                        RadPC.SetOutPort(mySG_ZAxis1Pin | mySG_ZAxis2Pin, IOPin.None);
                        SG_SetAnalog(0);
                    }
                    else
                    {
                        RadPC.SetOutPort(IOPin.None, mySG_Peeling ? mySG_ZAxis2Pin : mySG_ZAxis1Pin);
                        // The analog level is applied only in normal mode; peeling keeps it at 0.
                        SG_SetAnalog(mySG_Peeling ? 0 : mySG_AnalogValue);
                    }
                    RadTI.Update(Updates.Outports);
                    break;

                case Flag.Down:
                    // The conditional binds more loosely than |, so peeling uses only the second Z
                    // pins. Normal mode uses the first Z pins plus the oil pin, unless oil is
                    // manual.
                    IOPin pins = mySG_Peeling ? mySG_ZAxis2Pin : (mySG_OilManual ? IOPin.None : mySG_OilPin) | mySG_ZAxis1Pin;
                    // In manual mode, or with Arg 0, a press clears the pins instead of setting
                    // them.
                    if (mySG_ZAxisManual || Link.Arg == 0)
                    {
                        RadPC.SetOutPort(pins, IOPin.None);
                        SG_SetAnalog(0);
                    }
                    else
                    {
                        RadPC.SetOutPort(IOPin.None, pins);
                        SG_SetAnalog(mySG_Peeling ? 0 : mySG_AnalogValue);
                    }
                    RadTI.Update(Updates.Outports);
                    break;

                case Flag.Up:
                    // On release, oil is cleared unless it is manual, and the Z pins of the
                    // current mode are cleared unless the Z axis is manual.
                    pins = (mySG_OilManual ? IOPin.None : mySG_OilPin) | (mySG_ZAxisManual ? IOPin.None : mySG_Peeling ? mySG_ZAxis2Pin : mySG_ZAxis1Pin);
                    RadPC.SetOutPort(pins, IOPin.None);
                    SG_SetAnalog(0);
                    RadTI.Update(Updates.Outports);
                    break;

                case Flag.Timer:
                    // In manual mode the program continues at once without waiting.
                    if (mySG_ZAxisManual)
                        RadPC.Run();
                    else
                    {
                        bool done = false;
                        // Arg 1 always waits for the delay alone. Otherwise the mode's sensor
                        // decides, and the delay is used only when no sensor pin is configured
                        // (0). For example, with delay 1000, no sensor and Link.Time 1200, done is
                        // true.
                        if (Link.Arg == 1)
                            done = Link.Time > mySG_ZAxisDelay;
                        else if (mySG_Peeling)
                            done = mySG_ZAxisSensor2Pin == 0 ? Link.Time > mySG_ZAxisDelay : RadPC.GetInPort(mySG_ZAxisSensor2Pin) != mySG_ZAxisSensor2NC;
                        else
                            done = mySG_ZAxisSensor1Pin == 0 ? Link.Time > mySG_ZAxisDelay : RadPC.GetInPort(mySG_ZAxisSensor1Pin) != mySG_ZAxisSensor1NC;

                        if (done)
                            RadPC.Run();
                    }
                    break;
            }
        }

        /// <summary>
        /// Peeling mode selects the second Z pins and shifts the X and Y axes by the peeling
        /// offsets.
        /// </summary>
        void SG_Peeling(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Enabled:
                    if ((RadPC.Status.Control & (Driver.Controls.Online | Driver.Controls.Simulation)) == 0) break;
                    if ((RadPC.Status.Control & (Driver.Controls.AxesAlarm | Driver.Controls.Running | Driver.Controls.Emergency | Driver.Controls.Hold)) != 0) break;
                    // Also disabled while any axis is jogging or a run is active, so the axis
                    // shift never happens during motion.
                    if ((RadPC.Status.Jog | RadPC.Status.Run) != 0) break;

                    Link.Enabled = true;
                    break;

                case Flag.Get:
                    Link.Value = mySG_Peeling ? 1 : 0;
                    break;

                case Flag.Set:
                    mySG_Peeling = Link.Value != 0;
                    // Entering peeling clears the first Z pins.
                    if (mySG_Peeling) RadPC.SetOutPort(mySG_ZAxis1Pin | mySG_ZAxis1Pin, IOPin.None);
                    SG_ShiftAxis();
                    RadTI.Update(Updates.Locations);
                    break;

                case Flag.Down:
                    // Down toggles the mode, where Set takes it from Link.Value.
                    mySG_Peeling = !mySG_Peeling;
                    if (mySG_Peeling) RadPC.SetOutPort(mySG_ZAxis1Pin | mySG_ZAxis1Pin, IOPin.None);
                    SG_ShiftAxis();
                    RadTI.Update(Updates.Locations);
                    break;
            }
        }

        /// <summary>
        /// Applies or removes the peeling offset on axes 0 and 1 to match the current mode. Callers
        /// then refresh the location display.
        /// </summary>
        void SG_ShiftAxis()
        {
            if (mySG_Peeling)
            {
                RadPC.Axes[0].ShiftLocation(mySG_PeelingXOffset, false);
                RadPC.Axes[1].ShiftLocation(mySG_PeelingYOffset, false);
            }
            else
            {
                RadPC.Axes[0].ShiftBack();
                RadPC.Axes[1].ShiftBack();
            }
        }

        #endregion Glass Commands
    }
}
