/*
 * Drives a laser whose power can go out as an analog level, as a binary code spread over output
 * pins, and, in fixed pulse width mode, as a pulse frequency. InitLaserX registers the commands
 * with the interface and opens the Laser registry key in LX_Reg. The handlers then branch on the
 * flag they receive, as in the basic laser handlers. The power, feed and cut state in the myLX_
 * fields becomes outputs through two helpers: LX_SetPower for the power level and pins, and
 * LX_DoCut for the cut pin and cut feed. In fixed pulse width mode both helpers also recompute the
 * analog frequency from the feed.
 */
using System;
using JalreRio;
using static JalreRio.Driver;
using DalleRa;

namespace GalneVia
{
    public partial class Controller
    {
        private void InitLaserX()
        {
            RadTI.AddCommand("LX-Power"				,new Interface.Method(LX_Power)				,Interface.CommandType.Button);
            RadTI.AddCommand("LX-PowerPin"			,new Interface.Method(LX_PowerPin)			,Interface.CommandType.OutPort);
            RadTI.AddCommand("LX-PowerFeed"			,new Interface.Method(LX_PowerFeed)			,Interface.CommandType.SaveOff);
            // This command carries both the OutPort and Analog types, and LX_PowerFeedPin branches
            // on Link.Type to tell the two kinds of definition apart.
            RadTI.AddCommand("LX-PowerFeedPin"		,new Interface.Method(LX_PowerFeedPin)		,Interface.CommandType.OutPort | Interface.CommandType.Analog);
            RadTI.AddCommand("LX-Cut"				,new Interface.Method(LX_Cut)				,Interface.CommandType.Button);
            RadTI.AddCommand("LX-CutPin"			,new Interface.Method(LX_CutPin)			,Interface.CommandType.OutPort);
            RadTI.AddCommand("LX-CutFeedPin"		,new Interface.Method(LX_CutFeedPin)		,Interface.CommandType.Analog);
            RadTI.AddCommand("LX-CutSensorPin"		,new Interface.Method(LX_CutSensorPin)		,Interface.CommandType.InPort);
            RadTI.AddCommand("LX-Pulse"				,new Interface.Method(LX_Pulse)				,Interface.CommandType.Button);
            // The Z-free entries reuse the C_ handlers under LX- names.
            RadTI.AddCommand("LX-ZFree"    		,new Interface.Method(C_ZFree)             ,Interface.CommandType.SaveOff);
            RadTI.AddCommand("LX-ZFreePin"  		,new Interface.Method(C_ZFreePin)          ,Interface.CommandType.OutPort);
            RadTI.AddCommand("LX-ZFreeSensorPin",new Interface.Method(C_ZFreeSensorPin)     ,Interface.CommandType.InPort);
            RadTI.AddCommand("LX-Initialize"     	,new Interface.Method(LX_Initialize)       ,Interface.CommandType.Initialize);
            // LX_Reg is assigned only here, so every Initialize and Save branch that reads it
            // relies on InitLaserX having run first.
            LX_Reg = MainForm.Machine.CreateSubKey("Laser");
        }

		void    LX_Initialize(Interface.Link Link,Interface.Flag Flag)
		{
            if ( Flag != Interface.Flag.Initialize )return;
            myLX_CutDelay = Registry.GetInt  (LX_Reg, "CutDelay"  , 0);
            myLX_PreCutDelay = Registry.GetInt(LX_Reg, "PreCutDelay", 0);
            myLX_AfterCutDelay = Registry.GetInt(LX_Reg, "AfterCutDelay", 0);
            // Sets the base analog frequency, default 40000. It stays in force unless LX_PW is
            // nonzero.
            RadPC.SetAnalogFrequency ( Registry.GetInt(LX_Reg, "PulseFrequency", 40000 ));
            // Negative widths are raised to 0.
            int PulseWidth = Math.Max(0,Registry.GetInt(LX_Reg, "PulseWidth", 25));
            // The mode text is compared after trimming and lowercasing, so any capitalisation of
            // the second choice selects fixed width.
            string Mode=Registry.GetStr(LX_Reg, "PowerMethod", "Fixed Pulse Frequency", true, "Fixed Pulse Frequency,Fixed Pulse Width");
            if (Mode.Trim().ToLower() == "fixed pulse width")
            {
            	// LX_PW is set only in fixed width mode and is otherwise left as it is. While it
            	// is 0 the helpers never recompute the frequency.
            	LX_PW = PulseWidth;
            }
		}
		
        private void LX_Power(Interface.Link Link, Interface.Flag Flag)
        {
            switch (Flag)
            {
                #region Normal Operation
                case Interface.Flag.Enabled:
                    if ((RadPC.Status.Control & (Driver.Controls.Simulation | Driver.Controls.Online )) == 0) break;
                    if ((RadPC.Status.Control & (Driver.Controls.Emergency | Driver.Controls.Hold)) !=0 ) break;
                    Link.Enabled = true;
                    break;
                case Interface.Flag.Get:
                    Link.Value = (myLX_Power ? 1.0 : 0.0);
                    break;

                case Interface.Flag.Set:
                    myLX_Power = Link.Value != 0.0;
                    LX_SetPower();
                    RadTI.Update(Interface.Updates.Enabled | Interface.Updates.Indicators);
                    break;

                case Interface.Flag.Down:
                    // Any nonzero Arg switches the power on.
                    myLX_Power = (Link.Arg != 0);
                    LX_SetPower();
                    RadTI.Update(Interface.Updates.Enabled | Interface.Updates.Indicators);
                    break;

                // Stopping a run switches the power off: the analog level, the binary and enable pins.
                case Interface.Flag.Up:
                    myLX_Power = false;
                    LX_SetPower();
                    RadTI.Update(Interface.Updates.Enabled | Interface.Updates.Indicators);
                    break;
                #endregion
            }
        }

        private void LX_PowerFeedPin(Interface.Link Link, Interface.Flag Flag)
        {
            if (Flag == Interface.Flag.Set)
            {
                // OutPort definitions build the binary power code, and Link.Arg is the bit number,
                // with 1 for the lowest bit.
                if (Link.Type == Interface.CommandType.OutPort)
                {
                    // Bit numbers outside 1..32 are ignored.
                    if (Link.Arg < 1 || Link.Arg > 32) return;

                    // Only a changed pin updates the masks, the count and the factor.
                    if (myLX_BinaryOutPortPin[Link.Arg - 1] != Link.Port)
                    {
                        myLX_BinaryOutPortPin[Link.Arg - 1] = Link.Port;
                        myLX_BinaryAllPin |= Link.Port;
                        myLX_BinaryPinCount = Math.Max(myLX_BinaryPinCount, Link.Arg);
                        // The factor is the largest code divided by 100: with 8 bits, (2^8 - 1) *
                        // 0.01 = 2.55. The 1L keeps the shift in 64 bits, so a 32-bit count cannot
                        // overflow it.
                        myLX_BinaryFactor = ((1L << myLX_BinaryPinCount) - 1L) * 0.01;
                    }

                }
                else if (Link.Type == Interface.CommandType.Analog)
                {
                    // Analog definitions use port 1 or 2 for the two analog channels.
                    if (Link.Port == (IOPin)1)
                    {
                        myLX_PowerFeedPin = Analog.Analog1;
                    }
                    else if (Link.Port == (IOPin)2)
                    {
                        myLX_PowerFeedPin = Analog.Analog2;
                    }
                }
            }
        }

        private void LX_PowerPin(Interface.Link Link, Interface.Flag Flag)
        {
            if (Flag == Interface.Flag.Set)
            {
                // This pin switches on together with the binary code, or alone when no binary pins
                // are defined.
                myLX_PowerPin = Link.Port;
            }
        }

        private void LX_PowerFeed(Interface.Link Link, Interface.Flag Flag)
        {
            switch (Flag)
            {
                #region Normal Operation
                case Interface.Flag.Enabled:
                    if ((RadPC.Status.Control & (Driver.Controls.Simulation | Driver.Controls.Online)) == 0) break;
                    if (myLX_PowerFeedPin == 0) break;
                    Link.Enabled = true;
                    break;
                case Interface.Flag.Get:
                    // Range and step are written only when Link.Init is false.
                    if (!Link.Init)
                    {
                        Link.Min = 0.0;
                        Link.Step = myLX_PowerFeedStep;
                        // The feed is kept as a fraction from 0 to 1, not as a percent.
                        Link.Max = 1.0;
                    }
                    Link.Value = myLX_PowerFeed;
                    break;

                case Interface.Flag.Set:
                    Link.Command.Changed = true;
                    // Clamped to 0..1 and applied at once through LX_SetPower, which outputs zero
                    // while power is off.
                    myLX_PowerFeed = Math.Max(Math.Min(Link.Value, 1.0), 0.0);
                    LX_SetPower();
                    RadTI.Update(Interface.Updates.Data);
                    break;

                case Interface.Flag.Down:
                    Link.Command.Changed = true;
                    // The integer Arg is clamped to 0..1, so Arg 0 gives no power and any Arg of 1
                    // or more gives full power.
                    myLX_PowerFeed = Math.Max(Math.Min((double)Link.Arg, 1.0), 0.0);
                    LX_SetPower();
                    RadTI.Update(Interface.Updates.Data);
                    break;
                #endregion

                case Interface.Flag.Initialize:
                    // The default step of 10 percent becomes 0.1.
                    myLX_PowerFeedStep = Registry.GetDbl(LX_Reg, "PowerFeedStep", 10.0) * 0.01; // from % x to 0.x
                    myLX_PowerFeed = Registry.GetDbl(LX_Reg, "PowerFeed", 0.0) * 0.01; // from % to 0.x
                    break;

                case Interface.Flag.Save:
                    // Written back as a percent, so 0.35 is stored as 35.
                    Registry.SetDbl(LX_Reg, "PowerFeed", (myLX_PowerFeed * 100.0));
                    break;
            }
        }

        private void LX_SetPower()
        {
            if (myLX_Power)
            {
                if (LX_PW != 0)
                {
                    // In fixed width mode the frequency is 1e6 * feed / width. A feed of 0.5 with
                    // a width of 25 gives 20000, and a feed of 0 gives 0.
                    RadPC.SetAnalogFrequency(Convert.ToInt32(1e6 * myLX_PowerFeed / LX_PW));
                }
                RadPC.SetAnalog(myLX_PowerFeedPin, myLX_PowerFeed);
                if (myLX_BinaryPinCount > 0)
                {
                    // Scales the feed to the full binary range: 100 * feed * factor equals feed *
                    // (2^n - 1). With 8 pins and a feed of 0.5 that is 127.5, which
                    // Convert.ToUInt32 rounds to the even neighbour, 128.
                    uint value = Convert.ToUInt32(100.0 * myLX_PowerFeed * myLX_BinaryFactor);

                    // Starts from the power pin so that pin switches on along with the code.
                    IOPin port = myLX_PowerPin;
                    for (int i = 0; i < myLX_BinaryPinCount; i++)
                    {
                        IOPin pin = myLX_BinaryOutPortPin[i];
                        // Bit i of the code sets the pin defined for bit number i + 1, and bits
                        // without a pin are skipped.
                        if (pin != 0 && (value & (1 << i)) != 0)
                        {
                            port |= pin;
                        }
                    }

                    // Clears every binary pin, then sets the code's pins and the power pin. Code 5
                    // turns on the pins for bit numbers 1 and 3.
                    RadPC.SetOutPort(myLX_BinaryAllPin, port);
                }
                else RadPC.SetOutPort(0, myLX_PowerPin);

            }
            else
            {
                // Power off zeroes the analog level and clears every binary pin and the power pin.
                // The frequency is left unchanged.
                RadPC.SetAnalog(myLX_PowerFeedPin, 0.0);
                RadPC.SetOutPort(myLX_BinaryAllPin | myLX_PowerPin, 0);
            }
        }

        private void LX_CutSensorPin(Interface.Link Link, Interface.Flag Flag)
        {
            if (Flag == Interface.Flag.Set)
            {
                myLX_CutSensorPin = Link.Port;
            }
        }

        private void LX_CutFeedPin(Interface.Link Link, Interface.Flag Flag)
        {
            if (Flag == Interface.Flag.Set)
            {
                if (Link.Port == (IOPin)1)
                {
                    myLX_CutFeedPin = Analog.Analog1;
                }
                else if (Link.Port == (IOPin)2)
                {
                    myLX_CutFeedPin = Analog.Analog2;
                }
            }

        }

        private void LX_CutPin(Interface.Link Link, Interface.Flag Flag)
        {
            if (Flag == Interface.Flag.Set)
            {
                myLX_CutPin |= Link.Port;
            }

        }

        private void LX_Cut(Interface.Link Link, Interface.Flag Flag)
        {
            switch (Flag)
            {
                #region Normal mode
                case Interface.Flag.Enabled:
                    if ((RadPC.Status.Control & (Driver.Controls.Simulation | Driver.Controls.Online)) == 0) break;
                    if ((RadPC.Status.Control & (Driver.Controls.Hold|Driver.Controls.Emergency)) != 0) break;
                    // Cutting requires power.
                    if (!myLX_Power) break;
                    Link.Enabled = true;
                    break;
                case Interface.Flag.Get:
                    Link.Value = (myLX_Cut ? 1.0 : 0.0);
                    break;
                case Interface.Flag.Set:
                    myLX_Cut = Link.Value != 0.0;
                    LX_DoCut();
                    RadTI.Update(Interface.Updates.Indicators);
                    break;
                case Interface.Flag.Down:
                    myLX_Cut = Link.Arg != 0;
                    // TempBool records whether the deferred switch-on has happened, and Down
                    // clears it for each new cut.
                    Link.Command.TempBool = false;
                    // With a pre-cut delay, the outputs are not switched on here. The first Synch
                    // call switches them instead.
                    if (myLX_PreCutDelay == 0 || !myLX_Cut)
                    {
                        LX_DoCut();
                    }
                    RadTI.Update(Interface.Updates.Indicators);
                    break;
                case Interface.Flag.Up:
                    myLX_Cut = false;
                    LX_DoCut();
                    RadTI.Update(Interface.Updates.Indicators);
                    break;
                #endregion
                #region Synch
                case Interface.Flag.Timer:
                    if (myLX_Cut)
                    {
                        // With a pre-cut delay, the first Timer call switches the outputs on and
                        // returns, and only later calls check the cut delay or sensor. Here
                        // myLX_PreCutDelay is only tested for being positive.
                        if (myLX_PreCutDelay > 0)
                        {
                            if (Link.Command.TempBool)
                            {
                                if (myLX_CutSensorPin == 0)
                                {
                                    if (Link.Time < myLX_CutDelay)
                                    {
                                        // Shows progress through the delay: Time 150 of a 300
                                        // delay gives 0.5.
                                        RadTI.ProgressBar.SetSubProgress((float)Link.Time / myLX_CutDelay);
                                        return;
                                    }
                                }
                                else
                                {
                                    // Waits while the masked sensor state equals Link.NC, the same
                                    // test as in the branch without a pre-cut delay.
                                    if (Link.NC == (((myLX_CutSensorPin & RadPC.InPort) != 0))) return;
                                }
                            }
                            else
                            {
                                LX_DoCut();
                                Link.Command.TempBool = true;
                                return;
                            }
                        }
                        else if (myLX_CutSensorPin == 0)
                        {
                            if (Link.Time < myLX_CutDelay)
                            {
                                RadTI.ProgressBar.SetSubProgress((float)Link.Time / myLX_CutDelay);
                                return;
                            }
                        }
                        else
                        {
                            if (Link.NC == (((myLX_CutSensorPin & RadPC.InPort) != 0))) return;
                        }


                    }
                    else
                    {
                        // After the cut is switched off, waits myLX_AfterCutDelay before calling
                        // RadPC.Run().
                        if (Link.Time < myLX_AfterCutDelay) return;
                    }
                    RadPC.Run();
                    break;
                #endregion
                case Interface.Flag.Initialize:
                    // Only the minimum cut feed is read here; LX_Initialize reads the cut delays.
                    myLX_MinCutFeed = Registry.GetDbl(LX_Reg, "MinCutFeed", 0.0);

                    break;
            }
        }

        private void LX_Pulse(Interface.Link Link, Interface.Flag Flag)
        {
            switch (Flag)
            {
                #region Normal Mode
                case Interface.Flag.Enabled:
                    if ((RadPC.Status.Control & (Driver.Controls.Simulation | Driver.Controls.Online)) == 0) break;
                    // A pulse is refused during a running program, hold or emergency, and it needs
                    // power on.
                    if ((RadPC.Status.Control & (Driver.Controls.Hold | Driver.Controls.Emergency|Driver.Controls.Running)) != 0) break;
                    if (!myLX_Power) break;
                    Link.Enabled = true;
                    break;
                case Interface.Flag.Get:
                    Link.Value = (myLX_Pulse ? 1.0 : 0.0);
                    break;
                case Interface.Flag.Set:
                    myLX_Pulse = Link.Value != 0.0;
                    // Starts the pulse with the cut pin on and the cut feed at 1.0 whatever the
                    // power feed is, then arms a timer on this link.
                    RadPC.SetOutPort(0, myLX_CutPin);
                    RadPC.SetAnalog(myLX_CutFeedPin, 1.0);
                    RadPC.SetTimer(Link);
                    break;
                case Interface.Flag.Down:
                    myLX_Pulse = true;
                    RadPC.SetOutPort(0, myLX_CutPin);
                    RadPC.SetAnalog(myLX_CutFeedPin, 1.0);
                    RadPC.SetTimer(Link);
                    break;
                #endregion
                #region Synch
                case Interface.Flag.Timer:
                    // Ticks before myLX_PulsePeriod has elapsed do nothing. The first tick after
                    // it ends the pulse and clears the timer.
                    if (Link.Time < myLX_PulsePeriod)
                    {
                        break;
                    }
                    myLX_Pulse = false;
                    RadPC.SetOutPort(myLX_CutPin, 0);
                    RadPC.SetAnalog(myLX_CutFeedPin, 0.0);
                    RadPC.ClearTimer();
                    break;
                #endregion
                case Interface.Flag.Initialize:
                    myLX_PulsePeriod = Registry.GetInt(LX_Reg, "PulsePeriod", 100);
                    break;
            }
        }

        private void LX_DoCut()
        {
            // Unlike LX_SetPower, this does not check myLX_Power: the cut pin and cut feed follow
            // myLX_Cut alone, and the cut feed is set to the current power feed.
            if (myLX_Cut)
            {
                RadPC.SetOutPort(0, myLX_CutPin);
                if (LX_PW != 0)
                {
                    // The frequency is recomputed from the same feed that is written to the cut
                    // feed channel next, using the formula in LX_SetPower.
                    RadPC.SetAnalogFrequency(Convert.ToInt32(1e6 * myLX_PowerFeed / LX_PW));
                }
                RadPC.SetAnalog(myLX_CutFeedPin, myLX_PowerFeed);
            }
            else
            {
                RadPC.SetOutPort(myLX_CutPin, 0);
                RadPC.SetAnalog(myLX_CutFeedPin, 0.0);

            }
        }
    }
}
