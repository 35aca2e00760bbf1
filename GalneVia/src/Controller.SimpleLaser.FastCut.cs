/*
 * Registers and handles the operator commands for two cutting setups: a simple laser and a
 * fast-cut output. In the simple laser setup, power is driven through an analog channel and/or a
 * set of binary-weighted output pins, with a cut output, a timed pulse and a cut timer that
 * resumes the run. In the fast-cut setup, the cut output follows a per-sample flag from RadPC's
 * real-time callback. Each handler is one method switching on Interface.Flag: Enabled decides
 * availability from RadPC.Status, Get/Set move values between the link and fields, Down/Up react
 * to presses, and Initialize/Save use the registry. The Initialize and Save branches use NL_Reg
 * and FC_Reg, which are created only by InitSimpleLaser and InitFastCut. NL_SetPower and NL_DoCut
 * are the shared output routines that the handlers call after changing power or cut state.
 */
using System;
using DalleRa;
using JalreRio;


namespace GalneVia {
  public partial class Controller {
    /// <summary>
    /// Velocity setting that can only be edited while the machine is idle with servos on and the
    /// main tool path is at its first state; each accepted change rebuilds the tooth tool path.
    /// </summary>
    private void M_Velocity(Interface.Link Link, Interface.Flag Flag) {
      switch (Flag) {
      case Interface.Flag.Enabled:
        // Enabled leaves Link.Enabled unchanged (false unless set elsewhere) when any of these
        // checks fails: the path is not at its first state, a jog or run is active, the driver
        // reports Running, or ServoOn is clear.
        if (RadPC.MainPath.Status != ToolPath.Statuses.First) return;
        if ((RadPC.Status.Jog | RadPC.Status.Run) != 0 ||
        (RadPC.Status.Control & JalreRio.Driver.Controls.Running) != 0 || (RadPC.Status.Control & JalreRio.Driver.Controls.ServoOn) == 0) return;

        Link.Enabled = true;
        break;

      case Interface.Flag.Get:
        Link.Value = myM_Velocity;
        break;

      case Interface.Flag.Set:
        myM_Velocity = Link.Value;
        Registry.SetDbl(M_Reg, "Velocity", myM_Velocity);

        // The tool path depends on the velocity, so it is regenerated before the interface is told
        // the data changed.
        M_MakeToothToolPath();
        RadTI.Update(Interface.Updates.Data);
        break;

      case Interface.Flag.Initialize:
        // The stored value is raised to at least 1, so a registry value of 0.5 or a missing key
        // both give 1.0.
        myM_Velocity = Math.Max(1.0, Registry.GetDbl(M_Reg, "Velocity", 1.0));
        break;
      }
    }

    /// <summary>
    /// Registers the laser commands by name with their command kinds, for example analog and output
    /// port for the power-feed pin, then opens the "Laser" registry subkey that the handlers below
    /// read and write.
    /// </summary>
    private void InitSimpleLaser() {
      RadTI.AddCommand("L-Power", new Interface.Method(NL_Power), Interface.CommandType.Button);
      RadTI.AddCommand("L-PowerPin", new Interface.Method(NL_PowerPin), Interface.CommandType.OutPort);
      RadTI.AddCommand("L-PowerFeed", new Interface.Method(NL_PowerFeed), Interface.CommandType.Button | Interface.CommandType.Parameter);
      RadTI.AddCommand("L-PowerFeedPin", new Interface.Method(NL_PowerFeedPin), Interface.CommandType.Analog | Interface.CommandType.OutPort);
      RadTI.AddCommand("L-Cut", new Interface.Method(NL_Cut), Interface.CommandType.Button);
      RadTI.AddCommand("L-CutDelay", new Interface.Method(NL_CutDelay), Interface.CommandType.Parameter);
      RadTI.AddCommand("L-CutPin", new Interface.Method(NL_CutPin), Interface.CommandType.OutPort);
      RadTI.AddCommand("L-CutSensorPin", new Interface.Method(NL_CutSensorPin), Interface.CommandType.InPort);
      RadTI.AddCommand("L-Pulse", new Interface.Method(NL_Pulse), Interface.CommandType.Button);
      RadTI.AddCommand("L-Initialize", new Interface.Method(NL_Initialize), Interface.CommandType.Initialize);

      NL_Reg = MainForm.Machine.CreateSubKey("Laser");
    }

    /// <summary>
    /// Runs only for the Initialize flag and loads delays, pulse frequency, message texts and the
    /// default key, remote and joystick bindings.
    /// </summary>
    private void NL_Initialize(Interface.Link Link, Interface.Flag Flag) {
      if (Flag != Interface.Flag.Initialize) return;

      myNL_CutDelay = Registry.GetInt(NL_Reg, "CutDelay", 0);
      myNL_AfterCutDelay = Registry.GetInt(NL_Reg, "AfterCutDelay", 0);

      // Unless the registry overrides it, the analog output frequency defaults to 40000.
      RadPC.SetAnalogFrequency(Registry.GetInt(NL_Reg, "PulseFrequency", 40000));

      C_CutOn = DalleRa.Interface.MSG("Cut On");
      C_CutOff = DalleRa.Interface.MSG("Cut Off");
      L_PowerOn = DalleRa.Interface.MSG("Power On");
      L_PowerOff = DalleRa.Interface.MSG("Power Off");
      L_PulseText = DalleRa.Interface.MSG("Pulse");

      SetKey(false, false, true, System.Windows.Forms.Keys.Left, "Jog,-X");
      SetKey(false, false, true, System.Windows.Forms.Keys.Right, "Jog,X");
      SetKey(false, false, true, System.Windows.Forms.Keys.Up, "Jog,Y");
      SetKey(false, false, true, System.Windows.Forms.Keys.Down, "Jog,-Y");
      SetKey(false, false, true, System.Windows.Forms.Keys.Prior, "Jog,Z");
      SetKey(false, false, true, System.Windows.Forms.Keys.Next, "Jog,-Z");
      SetKey(false, false, true, System.Windows.Forms.Keys.Space, "Run,2");
      SetKey(false, false, true, System.Windows.Forms.Keys.End, "Reset");
      SetKey(false, false, true, System.Windows.Forms.Keys.Home, "Home");
      SetKey(false, false, true, System.Windows.Forms.Keys.N, "BlockNumber");
      // The argument 2 reaches NL_Cut's Down branch, which treats 2 as a toggle, so Return
      // switches cutting on and off with successive presses.
      SetKey(false, false, true, System.Windows.Forms.Keys.Return, "L-Cut,2");
      SetKey(false, false, true, System.Windows.Forms.Keys.Oemplus, "Feed,1");
      SetKey(false, false, true, System.Windows.Forms.Keys.OemMinus, "Feed,-1");
      SetKey(false, false, true, System.Windows.Forms.Keys.Apps, "OpenFile");
      SetKey(false, false, true, System.Windows.Forms.Keys.T, "TransformXY");
      SetKey(false, false, true, System.Windows.Forms.Keys.D0, "Displace,0");
      SetKey(false, false, true, System.Windows.Forms.Keys.D1, "Displace,1");
      SetKey(false, false, true, System.Windows.Forms.Keys.X, "SetReference,X");
      SetKey(false, false, true, System.Windows.Forms.Keys.Y, "SetReference,Y");
      SetKey(false, false, true, System.Windows.Forms.Keys.Z, "SetReference,Z");

      SetRemote(1, "");
      SetRemote(2, "Home");
      SetRemote(3, "JogMode,0");
      SetRemote(4, "Jog,-XY");
      SetRemote(5, "Jog,-X");
      SetRemote(6, "Jog,-X-Y");
      SetRemote(7, "L-Cut,2");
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
      SetRemote(26, "SetReference,X,Y,Z");
      SetRemote(27, "JogFeed,1");
      SetRemote(28, "Jog,Z");
      SetRemote(29, "Stop");
      SetRemote(30, "Jog,-Z");
      SetRemote(31, "Feed,1");
      SetRemote(32, "Run,1");

      SetJoystick("BButton", "L-Cut,2");
      SetJoystick("XButton", "SetReference,X");
      SetJoystick("YButton", "SetReference,Y");
      SetJoystick("StartButton", "Run,1");
      SetJoystick("BackButton", "Stop");
      SetJoystick("DPadLeft", "Stop");
      SetJoystick("DPadRight", "Home");
      SetJoystick("LeftBumper", "Feed,-1");
      SetJoystick("RightBumper", "Feed,1");
      // The analog jog pedal covers X, Y and Z here; the fast-cut bindings below cover only X and
      // Y.
      SetJoystick("LeftTrigger", "AnalogJogPedal,X,Y,Z");
      SetJoystick("LeftStickX", "AnalogJog,X");
      SetJoystick("LeftStickY", "AnalogJog,Y");
      SetJoystick("RightStickY+", "Jog,Z");
      SetJoystick("RightStickY-", "Jog,-Z");
    }

    /// <summary>
    /// Laser power switch; Enabled requires the driver to be online or simulating, and neither in
    /// emergency nor on hold.
    /// </summary>
    private void NL_Power(Interface.Link Link, Interface.Flag Flag) {
      switch (Flag) {
      case Interface.Flag.Enabled:
        if ((RadPC.Status.Control & (JalreRio.Driver.Controls.Online | JalreRio.Driver.Controls.Simulation)) == 0 || (RadPC.Status.Control & (JalreRio.Driver.Controls.Emergency | JalreRio.Driver.Controls.Hold)) != 0) return;

        Link.Enabled = true;
        break;

      case Interface.Flag.Get:
        Link.Value = myNL_Power ? 1.0 : 0.0;
        break;

      case Interface.Flag.Set:
        myNL_Power = Link.Value != 0;
        NL_SetPower();
        // Other commands' availability depends on myNL_Power (Cut and Pulse check it), so
        // availability is refreshed rather than just data.
        RadTI.Update(Interface.Updates.Enabled);
        break;

      case Interface.Flag.Down:
        // A press with a nonzero argument turns power on, and the Up branch always turns it off,
        // so a button bound to this acts as hold-to-power.
        myNL_Power = Link.Arg != 0;
        NL_SetPower();
        RadTI.Update(Interface.Updates.Enabled);
        break;

      case Interface.Flag.Up:
        myNL_Power = false;
        NL_SetPower();
        RadTI.Update(Interface.Updates.Enabled);
        break;
      }
    }

    /// <summary>
    /// Configures power-feed outputs: an OutPort link assigns one bit of the binary power code, and
    /// an Analog link chooses the analog channel.
    /// </summary>
    private void NL_PowerFeedPin(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag) {
      if (Flag == Interface.Flag.Set) {
        if (Link.Type == Interface.CommandType.OutPort) {
          // Arg is the 1-based bit number, limited to 32 slots; Arg 3 fills slot 2 (weight 4).
          if (Link.Arg < 1 || Link.Arg > 32) return;

          if (myNL_BinaryOutPortPin[Link.Arg - 1] != Link.Port) {
            myNL_BinaryOutPortPin[Link.Arg - 1] = Link.Port;
            // The union of all bit pins is kept so NL_SetPower can clear every bit pin in one call
            // before setting the new code.
            myNL_BinaryAllPin |= Link.Port;

            // The bit count only grows to the highest assigned bit, and the factor is the
            // full-scale code divided by 100: with 3 bits, (2^3 − 1) × 0.01 = 0.07.
            myNL_BinaryPinCount = Math.Max(myNL_BinaryPinCount, Link.Arg);
            myNL_BinaryFactor = ((1L << myNL_BinaryPinCount) - 1) * 0.01;
          }
        } else if (Link.Type == Interface.CommandType.Analog) {
          // Only P1 and P2 map to analog channels; any other port leaves the current channel
          // unchanged.
          if (Link.Port == JalreRio.Driver.IOPin.P1) {
            myNL_PowerFeedPin = JalreRio.Driver.Analog.Analog1;
          } else if (Link.Port == JalreRio.Driver.IOPin.P2) {
            myNL_PowerFeedPin = JalreRio.Driver.Analog.Analog2;
          }
        }
      }
    }

    private void NL_PowerPin(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag) {
      if (Flag == Interface.Flag.Set) {
        myNL_PowerPin = Link.Port;
      }
    }

    /// <summary>
    /// Power level as a 0..1 fraction; the registry stores it in percent.
    /// </summary>
    private void NL_PowerFeed(Interface.Link Link, Interface.Flag Flag) {
      switch (Flag) {
      case Interface.Flag.Enabled:
        // Besides requiring an online or simulated driver, the command stays unavailable until an
        // analog channel has been chosen through the power-feed pin.
        if ((RadPC.Status.Control & (JalreRio.Driver.Controls.Online | JalreRio.Driver.Controls.Simulation)) == 0 || myNL_PowerFeedPin == JalreRio.Driver.Analog.None) return;

        Link.Enabled = true;
        break;

      case Interface.Flag.Get:
        // The range and step are applied only while the link is not yet initialised, so later Get
        // calls just refresh the value.
        if (!Link.Init) {
          Link.Min = 0;
          Link.Step = myNL_PowerFeedStep;
          Link.Max = 1.0;
        }
        Link.Value = myNL_PowerFeed;
        break;

      case Interface.Flag.Set:
        Link.Command.Changed = true;

        // Out-of-range input is clamped, for example 1.3 becomes 1 and −0.2 becomes 0; the new
        // level is output immediately if power is on.
        myNL_PowerFeed = Math.Max(Math.Min(Link.Value, 1), 0);
        NL_SetPower();
        RadTI.Update(Interface.Updates.Data);
        break;

      case Interface.Flag.Down:
        Link.Command.Changed = true;

        myNL_PowerFeed = Math.Max(Math.Min(Link.Arg, 1), 0);
        NL_SetPower();
        RadTI.Update(Interface.Updates.Data);
        break;

      case Interface.Flag.Initialize:
        // Registry values are percentages: the default step of 10 becomes 0.10 here, and Save
        // multiplies back by 100.
        myNL_PowerFeedStep = 0.01 * Registry.GetDbl(NL_Reg, "PowerFeedStep", 10.0);
        myNL_PowerFeed = 0.01 * Registry.GetDbl(NL_Reg, "PowerFeed", 0.0);
        break;

      case Interface.Flag.Save:
        Registry.SetDbl(NL_Reg, "PowerFeed", myNL_PowerFeed * 100);
        break;
      }
    }

    /// <summary>
    /// Writes the current power state to the hardware: the analog channel gets the feed fraction,
    /// and when binary pins exist, the power pin plus the bits of the encoded level are set
    /// together.
    /// </summary>
    private void NL_SetPower() {
      if (myNL_Power) {
        RadPC.SetAnalog(myNL_PowerFeedPin, myNL_PowerFeed);

        if (myNL_BinaryPinCount > 0) {
          // The level scales the fraction to the full binary code: with 3 bits and feed 0.5, 100 ×
          // 0.5 × 0.07 = 3.5, which Convert.ToUInt32 rounds to 4 (binary 100), so only the pin in
          // slot 2 is added.
          uint powLevel = Convert.ToUInt32(100 * myNL_PowerFeed * myNL_BinaryFactor);
          JalreRio.Driver.IOPin powPin = myNL_PowerPin;

          for (int i = 0; i < myNL_BinaryPinCount; i++) {
            JalreRio.Driver.IOPin p = myNL_BinaryOutPortPin[i];
            // Slots never assigned a pin stay None and are skipped even when their bit is set in
            // the level.
            if (p != JalreRio.Driver.IOPin.None && ((powLevel & (1 << i)) != 0)) powPin |= p;
          }
          // The first argument covers all bit pins, so bits from the previous level are included
          // in the same call that sets the new ones.
          RadPC.SetOutPort(myNL_BinaryAllPin, powPin);
        } else RadPC.SetOutPort(0, myNL_PowerPin);
      } else {
        // Power off zeroes the analog channel and passes every bit pin and the power pin as the
        // first argument with None as the second.
        RadPC.SetAnalog(myNL_PowerFeedPin, 0);
        RadPC.SetOutPort(myNL_BinaryAllPin | myNL_PowerPin, JalreRio.Driver.IOPin.None);
      }
    }

    /// <summary>
    /// Cut delay, used by NL_Cut's timer when no cut sensor pin is configured.
    /// </summary>
    private void NL_CutDelay(Interface.Link Link, Interface.Flag Flag) {
      switch (Flag) {
      case Interface.Flag.Enabled:
        Link.Enabled = true;
        break;

      case Interface.Flag.Get:
        Link.Value = myNL_CutDelay;
        break;

      case Interface.Flag.Set:
        // The link value is rounded to one decimal and the field keeps only the integer part: 2.46
        // shows as 2.5 and stores 2.
        Link.Value = Math.Round(Math.Max(0, Link.Value), 1);
        myNL_CutDelay = (int)Link.Value;
        Link.Command.Changed = true;
        break;

      case Interface.Flag.Save:
        Registry.SetDbl(NL_Reg, "CutDelay", myNL_CutDelay);
        break;
      }
    }

    private void NL_CutSensorPin(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag) {
      if (Flag == Interface.Flag.Set) {
        myNL_CutSensorPin = Link.Port;
      }
    }

    /// <summary>
    /// Each Set ORs another port into the cut pin mask, so several pins can be driven together and
    /// a pin is never removed by a later Set.
    /// </summary>
    private void NL_CutPin(DalleRa.Interface.Link Link, DalleRa.Interface.Flag Flag) {
      if (Flag == Interface.Flag.Set) {
        myNL_CutPin |= Link.Port;
      }
    }

    /// <summary>
    /// Cut output; Enabled additionally requires laser power to be on.
    /// </summary>
    private void NL_Cut(Interface.Link Link, Interface.Flag Flag) {
      switch (Flag) {
      case Interface.Flag.Enabled:
        if ((RadPC.Status.Control & (JalreRio.Driver.Controls.Online | JalreRio.Driver.Controls.Simulation)) == 0 || (RadPC.Status.Control & (JalreRio.Driver.Controls.Emergency | JalreRio.Driver.Controls.Hold)) != 0 || !myNL_Power) return;

        Link.Enabled = true;
        break;

      case Interface.Flag.Get:
        Link.Value = myNL_Cut ? 1.0 : 0.0;
        break;

      case Interface.Flag.Set:
        myNL_Cut = Link.Value != 0;
        NL_DoCut();
        RadTI.Update(Interface.Updates.Data);
        break;

      case Interface.Flag.Down:
        // Argument 2 toggles the current state; any other nonzero argument switches on and 0
        // switches off.
        myNL_Cut = Link.Arg == 2 ? !myNL_Cut : Link.Arg != 0;
        NL_DoCut();
        RadTI.Update(Interface.Updates.Data);
        break;

      case Interface.Flag.Up:
        // Only a press made with argument 1 is released on Up, so argument 1 works as hold-to-cut
        // while toggled cuts (argument 2) persist.
        if (Link.Arg == 1) {
          myNL_Cut = false;
          NL_DoCut();
          RadTI.Update(Interface.Updates.Data);
        }
        break;

      // The timer resumes the program with RadPC.Run once the cut transition has settled.
      case Interface.Flag.Timer:
        if (myNL_Cut) {
          if (myNL_CutSensorPin != JalreRio.Driver.IOPin.None) {
            // With a sensor pin, the wait lasts until the sensor input differs from Link.NC: with
            // NC false it waits for the input to become active, with NC true for it to become
            // inactive.
            if (Link.NC == ((myNL_CutSensorPin & RadPC.InPort) != 0)) return;
          } else {
            // Without a sensor, the wait is for Link.Time to reach the cut delay; switching off
            // instead waits for the after-cut delay.
            if (Link.Time < myNL_CutDelay) return;
          }
        } else {
          if (Link.Time < myNL_AfterCutDelay) return;
        }
        RadPC.Run();
        break;

      case Interface.Flag.Initialize:
        myNL_MinCutFeed = Registry.GetDbl(NL_Reg, "MinCutFeed", 0);
        break;
      }
    }

    /// <summary>
    /// Fires the cut pins for a fixed period; Enabled also excludes a running or homing driver and
    /// requires power on.
    /// </summary>
    private void NL_Pulse(Interface.Link Link, Interface.Flag Flag) {
      switch (Flag) {
      case Interface.Flag.Enabled:
        if ((RadPC.Status.Control & (JalreRio.Driver.Controls.Online | JalreRio.Driver.Controls.Simulation)) == 0 || (RadPC.Status.Control & (JalreRio.Driver.Controls.Emergency | JalreRio.Driver.Controls.Hold | JalreRio.Driver.Controls.Running | JalreRio.Driver.Controls.Homing)) != 0 || !myNL_Power) return;

        Link.Enabled = true;
        break;

      case Interface.Flag.Get:
        Link.Value = myNL_Pulse ? 1.0 : 0.0;
        break;

      case Interface.Flag.Set:
        myNL_Pulse = Link.Value != 0;
        RadPC.SetOutPort(0, myNL_CutPin);
        // Set and Down both switch the cut pins on and hand this link to RadPC's timer, whose
        // Timer calls switch the pins off after the period.
        RadPC.SetTimer(Link);
        break;

      case Interface.Flag.Down:
        myNL_Pulse = true;
        RadPC.SetOutPort(0, myNL_CutPin);
        RadPC.SetTimer(Link);
        RadTI.ProgressBar.SetText(L_PulseText);
        break;

      case Interface.Flag.Timer:
        // The period comes from the registry, default 100, compared against the link's elapsed
        // time; the timer is cleared so no further Timer calls end the pulse again.
        if (Link.Time >= myNL_PulsePeriod) {
          myNL_Pulse = false;
          RadPC.SetOutPort(myNL_CutPin, 0);
          RadPC.ClearTimer();
        }
        break;

      case Interface.Flag.Initialize:
        myNL_PulsePeriod = Registry.GetInt(NL_Reg, "PulsePeriod", 100);
        break;
      }
    }

    /// <summary>
    /// Applies myNL_Cut to the cut pins; the progress bar shows the label of the opposite state,
    /// "Cut Off" while cutting and "Cut On" while idle.
    /// </summary>
    private void NL_DoCut() {
      if (myNL_Cut) {
        RadPC.SetOutPort(0, myNL_CutPin);
        RadTI.ProgressBar.SetText(C_CutOff);
      } else {
        RadPC.SetOutPort(myNL_CutPin, 0);
        RadTI.ProgressBar.SetText(C_CutOn);
      }
    }

    /// <summary>
    /// Registers the fast-cut commands and hooks two events: AutoOption drops the cut pins when a
    /// run stops, and RadPC.RealTime drives them sample by sample. Then it opens the "FastCut"
    /// registry subkey.
    /// </summary>
    private void InitFastCut() {
      RadTI.AddCommand("FC-CutEnabled", new Interface.Method(FC_CutEnabled), Interface.CommandType.Button);
      RadTI.AddCommand("FC-Cut", new Interface.Method(FC_Cut), Interface.CommandType.Button);
      RadTI.AddCommand("FC-CutPin", new Interface.Method(FC_CutPin), Interface.CommandType.OutPort);
      RadTI.AddCommand("FC-Initialize", new Interface.Method(FC_Initialize), Interface.CommandType.Initialize);

      AutoOption += FC_AutoOption;
      RadPC.RealTime += FC_RadPC_RealTime;

      FC_Reg = MainForm.Machine.CreateSubKey("FastCut");
    }

    private void FC_Initialize(Interface.Link Link, Interface.Flag Flag) {
      if (Flag != Interface.Flag.Initialize) return;

      // Fast cut starts enabled when no value has been saved.
      myFC_CutEnabled = Registry.GetBool(FC_Reg, "CutEnabled", true);


      SetKey(false, false, true, System.Windows.Forms.Keys.Left, "Jog,-X");
      SetKey(false, false, true, System.Windows.Forms.Keys.Right, "Jog,X");
      SetKey(false, false, true, System.Windows.Forms.Keys.Up, "Jog,Y");
      SetKey(false, false, true, System.Windows.Forms.Keys.Down, "Jog,-Y");
      SetKey(false, false, true, System.Windows.Forms.Keys.Space, "Run,2");
      SetKey(false, false, true, System.Windows.Forms.Keys.End, "Reset");
      SetKey(false, false, true, System.Windows.Forms.Keys.Home, "Home");
      SetKey(false, false, true, System.Windows.Forms.Keys.N, "BlockNumber");
      // As with the laser bindings, argument 2 makes Return toggle FC-Cut; Z jog and Z reference
      // keys are not bound in this mode.
      SetKey(false, false, true, System.Windows.Forms.Keys.Return, "FC-Cut,2");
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
      SetRemote(7, "FC-Cut,2");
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
      SetRemote(29, "Stop");
      SetRemote(31, "Feed,1");
      SetRemote(32, "Run,1");

      SetJoystick("BButton", "FC-Cut,2");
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
    /// With Run false, the cut pins are switched off through the buffered output path, so a stopped
    /// run leaves no cut output on.
    /// </summary>
    private void FC_AutoOption(bool Run) {
      if (!Run) RadPC.SetBufferdOutPort(myFC_CutPin, 0);
    }

    /// <summary>
    /// On every real-time sample, the cut pins are on only while fast cut is enabled and the
    /// sample's Extra value is nonzero; any other sample switches them off.
    /// </summary>
    private void FC_RadPC_RealTime(double Velocity, double[] Location, short Extra) {
      if (myFC_CutEnabled && Extra != 0) {
        // The buffered variant is used here and in FC_AutoOption, while the manual commands below
        // use SetOutPort.
        RadPC.SetBufferdOutPort(0, myFC_CutPin);
      } else {
        RadPC.SetBufferdOutPort(myFC_CutPin, 0);
      }
    }

    /// <summary>
    /// Master enable for fast cut, gating both the real-time cut output and the manual FC-Cut
    /// command.
    /// </summary>
    private void FC_CutEnabled(Interface.Link Link, Interface.Flag Flag) {
      switch (Flag) {
      case Interface.Flag.Enabled:
        if ((RadPC.Status.Control & (JalreRio.Driver.Controls.Online | JalreRio.Driver.Controls.Simulation)) == 0 || (RadPC.Status.Control & (JalreRio.Driver.Controls.Emergency | JalreRio.Driver.Controls.Hold)) != 0) return;

        Link.Enabled = true;
        break;

      case Interface.Flag.Get:
        Link.Value = myFC_CutEnabled ? 1.0 : 0.0;
        break;

      case Interface.Flag.Set:
        myFC_CutEnabled = Link.Value != 0;

        // Disabling drops the cut pins immediately rather than waiting for the next real-time
        // sample.
        if (!myFC_CutEnabled)
          RadPC.SetOutPort(myFC_CutPin, 0);

        Link.Command.Changed = true;
        // FC_Cut's Enabled check reads myFC_CutEnabled, so availability is refreshed after every
        // change.
        RadTI.Update(Interface.Updates.Enabled);
        break;

      case Interface.Flag.Down:
        // Argument 1 enables, 2 toggles and copies the new state back into the link, and any other
        // value disables.
        if (Link.Arg == 1) {
          myFC_CutEnabled = true;
        } else if (Link.Arg == 2) {
          myFC_CutEnabled = !myFC_CutEnabled;
          Link.Value = myFC_CutEnabled ? 1.0 : 0.0;
        } else {
          myFC_CutEnabled = false;
        }

        if (!myFC_CutEnabled) 
          RadPC.SetOutPort(myFC_CutPin, 0);

        Link.Command.Changed = true;
        RadTI.Update(Interface.Updates.Enabled);
        break;

      case Interface.Flag.Save:
        Registry.SetBool(FC_Reg, "CutEnabled", myFC_CutEnabled);
        break;
      }
    }

    /// <summary>
    /// Like NL_CutPin, each Set adds a port to the mask without removing earlier ones.
    /// </summary>
    private void FC_CutPin(Interface.Link Link, Interface.Flag Flag) {
      if (Flag == Interface.Flag.Set) {
        myFC_CutPin |= Link.Port;
      }
    }

    /// <summary>
    /// Manual fast-cut output, available only while fast cut is enabled.
    /// </summary>
    private void FC_Cut(Interface.Link Link, Interface.Flag Flag) {
      switch (Flag) {
      case Interface.Flag.Enabled:
        if ((RadPC.Status.Control & (JalreRio.Driver.Controls.Online | JalreRio.Driver.Controls.Simulation)) == 0 || (RadPC.Status.Control & (JalreRio.Driver.Controls.Emergency | JalreRio.Driver.Controls.Hold)) != 0 || !myFC_CutEnabled) return;

        Link.Enabled = true;
        break;

      case Interface.Flag.Get:
        Link.Value = myFC_Cut ? 1.0 : 0.0;
        break;

      case Interface.Flag.Set:
        myFC_Cut = Link.Value != 0;

        if (myFC_CutEnabled) {
          if (myFC_Cut) {
            RadPC.SetOutPort(0, myFC_CutPin);
          } else {
            RadPC.SetOutPort(myFC_CutPin, 0);
          }
        }
        else {
          myFC_Cut = false;
          RadPC.SetOutPort(myFC_CutPin, 0);
        }
        RadTI.Update(Interface.Updates.Data);
        break;

      case Interface.Flag.Down:
        if (myFC_CutEnabled) {
          // Argument 1 switches on, 2 toggles and any other value switches off, applied only while
          // enabled.
          if (Link.Arg == 1) {
            myFC_Cut = true;
          } else if (Link.Arg == 2) {
            myFC_Cut = !myFC_Cut;
          } else {
            myFC_Cut = false;
          }

          if (myFC_Cut) {
            RadPC.SetOutPort(0, myFC_CutPin);
          } else {
            RadPC.SetOutPort(myFC_CutPin, 0);
          }
        } else {
          myFC_Cut = false;
          RadPC.SetOutPort(myFC_CutPin, 0);
        }
        RadTI.Update(Interface.Updates.Data);
        break;

      case Interface.Flag.Up:
        // Every release except one made with argument 2 switches the cut off, so 2 gives a
        // latching toggle and other arguments act as hold-to-cut.
        if (Link.Arg != 2) {
          myFC_Cut = false;
          RadPC.SetOutPort(myFC_CutPin, 0);
        }
        RadTI.Update(Interface.Updates.Data);
        break;
      }
    }
  }
}
