/*
 * Drives a laser's power, cut, single pulse and gas outputs through handlers that each take a link
 * and a flag and branch on the flag. Enabled decides whether a control is usable, Get and Set read
 * and write its state, and Down and Up act on press and release. Timer waits during a run, and
 * Initialize and Save use the registry under L_Reg. The pin handlers only record port masks and
 * analog channels, and the other handlers drive whatever those fields hold at the time. Power and
 * cut share myL_DoCut, which switches the cut and gases pins together, and the power feed is kept
 * in percent but written to its analog channel as a 0..1 fraction.
 */
using System;
using JalreRio;
using static JalreRio.Driver;
using DalleRa;

namespace GalneVia
{
    
    public partial class Controller
    {
        /// <summary>
        /// Switches the laser power. Every branch that changes myL_Power also recomputes the cut
        /// outputs and rewrites the feed pin, which gets 0 while power is off, so the analog level
        /// follows the power state.
        /// </summary>
        void L_Power(Interface.Link Link,Interface.Flag Flag)
        {
            switch (Flag)
            {
            case Interface.Flag.Enabled:
                // The control is usable only in simulation or online mode, and not during
                // emergency or hold.
                if ((RadPC.Status.Control & (Driver.Controls.Simulation | Driver.Controls.Online))==0) break;
                if ((RadPC.Status.Control & (Driver.Controls.Emergency | Driver.Controls.Hold))!=0) break;
                Link.Enabled = true;
                break;
            case Interface.Flag.Get:
                Link.Value = (myL_Power ? 1.0 : 0.0);
                break;
            case Interface.Flag.Set:
                myL_Power= Link.Value != 0.0;
            myL_DoCut();
            // The feed is stored in percent, so 0.01 scales it to 0..1: a feed of 40 puts 0.4 on
            // the analog pin.
            RadPC.SetAnalog(myL_PowerFeedPin, (myL_Power ? (myL_PowerFeed*0.01) : 0.0));
                RadTI.Update(Interface.Updates.Enabled | Interface.Updates.Indicators);
                break;
            case Interface.Flag.Down:
                // Link.Arg picks the button behaviour: 1 switches on, 2 toggles and writes the new
                // state back to Link.Value, and any other value switches off.
                if (Link.Arg == 1){myL_Power=true;}
                    else if (Link.Arg == 2){myL_Power=!myL_Power;Link.Value=(myL_Power ? 1.0 : 0.0);}
                    else {myL_Power=false;}
                myL_DoCut();
                RadPC.SetAnalog (myL_PowerFeedPin, (myL_Power ? (myL_PowerFeed*0.01) : 0.0));
                RadTI.Update (Interface.Updates.Enabled | Interface.Updates.Indicators);
                break;
            // On release the power drops unless Arg is 2, so a toggle button keeps its state while
            // a momentary button turns the laser off again.
            case Interface.Flag.Up: if (Link.Arg!=2){myL_Power=false;myL_DoCut();RadPC.SetAnalog(myL_PowerFeedPin,0.0);RadTI.Update(Interface.Updates.Enabled | Interface.Updates.Indicators);}break;
            }
        }

        /// <summary>
        /// Maps port number 1 or 2 to the matching analog channel. Any other port leaves the
        /// current channel unchanged.
        /// </summary>
        void L_PowerFeedPin(Interface.Link Link, Interface.Flag Flag)
        {
            if (Flag == Interface.Flag.Set)
            {
                if (Link.Port == (IOPin)1)
                {
                    myL_PowerFeedPin = Analog.Analog1;
                }
                else if (Link.Port == (IOPin)2)
                {
                    myL_PowerFeedPin = Analog.Analog2;
                }
            }
        }

        void L_PowerFeed(Interface.Link Link, Interface.Flag Flag)
        {
            switch (Flag) {
            case Interface.Flag.Enabled:
                if ((RadPC.Status.Control & (Driver.Controls.Simulation | Driver.Controls.Online))==0) break;
                // Needs an analog channel from L_PowerFeedPin. Unlike the power control, it
                // ignores emergency and hold.
                if (myL_PowerFeedPin == 0)break;
                Link.Enabled = true;
                break;
            case Interface.Flag.Get:
                Link.Value = myL_PowerFeed;
                Link.Min = 0.0;
                // The link shows percent, from 0 to 100.
                Link.Max = 100.0;
                Link.Step = myL_PowerFeedStep;
                break;
            case Interface.Flag.Set:
                Link.Command.Changed = true;
                // Clamped to 0..100, so 130 becomes 100 and -5 becomes 0. The analog pin changes
                // at once only while power is on.
                myL_PowerFeed = Math.Max(Math.Min(Link.Value,100.0),0.0);
                RadPC.SetAnalog(myL_PowerFeedPin, (myL_Power ? (myL_PowerFeed*0.01) : 0.0));
                RadTI.Update (Interface.Updates.Data);
                break;
            case Interface.Flag.Down:
                Link.Command.Changed = true;
                // The integer Arg is taken as a percent and clamped the same way.
                myL_PowerFeed = Math.Max(Math.Min((double)Link.Arg,100),0.0);
                RadPC.SetAnalog(myL_PowerFeedPin, (myL_Power ? (myL_PowerFeed*0.01) : 0.0));
                RadTI.Update(Interface.Updates.Data);
                break;
            case Interface.Flag.Initialize:
               // The registry holds fractions, so a stored step of 0.1 becomes a 10 percent step
               // and a stored feed of 0.5 becomes 50.
               myL_PowerFeedStep     = Registry.GetDbl  (L_Reg, "PowerFeedStep" , 0.1) * 100; // from 0.01 x to %
                myL_PowerFeed         = Registry.GetDbl  (L_Reg, "PowerFeed"     , 0.0) * 100; // from 0.01 x to %
                break;
            case Interface.Flag.Save:
                // Saved as a fraction, the inverse of Initialize, so 50 is written as 0.5. The
                // step is not saved.
                Registry.SetDbl (L_Reg, "PowerFeed"    , (myL_PowerFeed*0.01));
                break;
            }
        }

        void L_CutSensorPin(Interface.Link Link, Interface.Flag Flag)
        {
            if ( Flag == Interface.Flag.Set)
            {
                // Stores the input mask whose state ends the wait in the Timer branch of L_Cut.
                // Zero makes that branch wait for myL_CutDelay instead.
                myL_CutSensorPin = Link.Port;
            }
        }

        void L_CutFeedPin(Interface.Link Link, Interface.Flag Flag)
        {
            if (Flag == Interface.Flag.Set)
            {
                if (Link.Port == (IOPin)1)
                {
                    // Same port-to-channel mapping as L_PowerFeedPin.
                    myL_CutFeedPin = Analog.Analog1;
                }
                else if (Link.Port == (IOPin)2)
                {
                    myL_CutFeedPin = Analog.Analog2;
                }
            }

        }

        void L_CutPin(Interface.Link Link, Interface.Flag Flag)
        {
            if (Flag == Interface.Flag.Set)
            {
                // OR-ed in, so several cut pin definitions combine into one mask.
                myL_CutPin |= Link.Port;
            }
        }

        void L_Cut(Interface.Link Link,Interface.Flag Flag)
        {
            switch (Flag)
            {
                case Interface.Flag.Enabled:
                    if ((RadPC.Status.Control&(Driver.Controls.Simulation|Driver.Controls.Online))==0) break;
                    if ((RadPC.Status.Control & (Driver.Controls.Emergency|Driver.Controls.Hold) )!=0) break;
                    // Cutting is offered only while power is on.
                    if (!myL_Power) break;
                    Link.Enabled = true;
                    break;
                case Interface.Flag.Get:
                    Link.Value = (myL_Cut ? 1.0 : 0.0);
                    break;
                case Interface.Flag.Set:
                    myL_Cut = Link.Value != 0.0;
                    // myL_DoCut switches the outputs on only when power is also on, so setting
                    // myL_Cut alone does not fire the laser.
                    myL_DoCut();
                    RadTI.Update(Interface.Updates.Indicators);
                    break;
                case Interface.Flag.Down:
                    myL_Cut = Link.Arg != 0;
                    myL_DoCut();
                    RadTI.Update(Interface.Updates.Indicators);
                    break;
                case Interface.Flag.Up:
                    myL_Cut = false;
                    myL_DoCut();
                    RadTI.Update(Interface.Updates.Indicators);
                    break;
                // Runs during a run while a cut is pending. Returning keeps the wait going, and
                // falling through calls RadPC.Run().
                case Interface.Flag.Timer:
                    if (myL_Cut)
                    {
                        // Without a sensor pin the wait lasts myL_CutDelay in Link.Time units.
                        // With a delay of 200, every tick below Time 200 returns.
                        if (myL_CutSensorPin == 0)
                        {
                            if( Link.Time < myL_CutDelay)return;
                        }
                        else
                        {
                            // With a sensor, the wait lasts while the masked input state equals
                            // Link.NC. With NC false it ends once any sensor bit is set, and with
                            // NC true once all of them are clear.
                            if (Link.NC == (((myL_CutSensorPin & RadPC.InPort) !=0 ) ) ) return;
                        }

                    }
                    else
                    {
                        // When the cut has been switched off, the wait lasts myL_AfterCutDelay
                        // instead.
                        if(Link.Time < myL_AfterCutDelay) return;
                    }
                    RadPC.Run();
                    break;
                case Interface.Flag.Initialize:
                    myL_OptimizeCut     = Registry.GetBool (L_Reg, "OptimizeCut" , false);
                    myL_MinCutFeed      = Registry.GetDbl  (L_Reg, "MinCutFeed"  , 0.0  );
                    break;
            }
        }
        
        void L_Pulse(Interface.Link Link,Interface.Flag Flag)
        {
            switch (Flag)
            {
                case Interface.Flag.Enabled:
                    if ((RadPC.Status.Control&(Driver.Controls.Simulation|Driver.Controls.Online))==0) break;
                    // A pulse is refused during a running program as well as during hold or
                    // emergency, and it needs power on.
                    if ((RadPC.Status.Control & (Driver.Controls.Hold|Driver.Controls.Emergency|Driver.Controls.Running))!=0) break;
                    if (!myL_Power) break;
                    Link.Enabled = true;
                    break;
                case Interface.Flag.Get:
                    Link.Value = (myL_Pulse ? 1.0 : 0.0);
                    break;
                case Interface.Flag.Set:
                    myL_Pulse = Link.Value != 0.0;
                    // Starts the pulse with the cut pins on and the cut feed at full 1.0. It also
                    // arms a timer on this link so the Timer branch can end the pulse.
                    RadPC.SetOutPort(0,myL_CutPin);
                    RadPC.SetAnalog (myL_CutFeedPin,1.0 );
                    RadPC.SetTimer  (Link);
                    break;
                case Interface.Flag.Down:
                    myL_Pulse = true;
                    RadPC.SetOutPort(0,myL_CutPin);
                    RadPC.SetAnalog (myL_CutFeedPin,1.0 );
                    RadPC.SetTimer  (Link);
                    break;
                case Interface.Flag.Timer:
                     // Ends the pulse once myL_PulsePeriod has elapsed, which defaults to 100 in
                     // Initialize. Earlier ticks do nothing.
                     if (Link.Time < myL_PulsePeriod) {break;}
                    myL_Pulse = false;
                    RadPC.SetOutPort(myL_CutPin,0);
                    RadPC.SetAnalog(myL_CutFeedPin,0.0);
                    RadPC.ClearTimer();
                    break;
                case Interface.Flag.Initialize:
                    myL_PulsePeriod     = Registry.GetInt  (L_Reg, "PulsePeriod"  , 100  );
                    break;
            }
        }
        /// <summary>
        /// The cut and gases pins switch on only when cut and power are both true. Any other
        /// combination switches them all off, so turning power off also drops the gases pins.
        /// </summary>
        void myL_DoCut()
        {
            if (myL_Cut && myL_Power)
            {
                // SetOutPort is called throughout with the mask to clear first and the mask to set
                // second.
                RadPC.SetOutPort(0, myL_CutPin | myL_GasesPin);
            }
            else
            {
                RadPC.SetOutPort(myL_CutPin | myL_GasesPin,0);
            }
        }

        void L_GasPin(Interface.Link Link,Interface.Flag Flag)
        {
            if (Flag == Interface.Flag.Set)
            {
                // Link.Arg is the gas slot, and pins given for the same slot accumulate.
                myL_GasPin[Link.Arg] |= Link.Port;
            }
        }

        void L_Gas(Interface.Link Link, Interface.Flag Flag) 
        {
            switch ( Flag)
            {
            case Interface.Flag.Enabled:
                if ((RadPC.Status.Control & (Driver.Controls.Simulation | Driver.Controls.Online)) == 0) break;
                // A gas button is usable only if its slot has pins.
                if (myL_GasPin[Link.Arg] == 0) break;
                Link.Enabled = true;
                break;
            case Interface.Flag.Get:
                // Only the selected gas reads as on, so the gas buttons behave as a radio group.
                Link.Value = (Link.Arg == myL_SelectedGas ? 1.0 : 0.0);
                break;
            case Interface.Flag.Set:
                if (Link.Value != 0.0)
                {
                    // Clears the old gas pins and sets the new ones in one call. Moving from gas 0
                    // to gas 2 clears myL_GasPin[0] and sets myL_GasPin[2].
                    RadPC.SetOutPort(myL_GasPin[myL_SelectedGas], myL_GasPin[Link.Arg]);
                    myL_SelectedGas = Link.Arg;
                    RadTI.Update(Interface.Updates.Indicators);
                    Link.Command.Changed=true;
                }
                else if (!myL_DeselectEnabled & (myL_SelectedGas == Link.Arg))
                {
                    // Turning off the selected gas while deselect is disabled changes no output
                    // and only refreshes the indicators, so the button shows as on again. Turning
                    // off any other gas does nothing.
                    RadTI.Update(Interface.Updates.Indicators);
                    break;
                }
                break;
            case Interface.Flag.Initialize:
                myL_SelectedGas = Registry.GetInt(L_Reg, "Gas", 0);
                // Restores the saved gas by switching its pins on, without clearing any pins
                // first.
                RadPC.SetOutPort(0, myL_GasPin[myL_SelectedGas]);
                break;
            case Interface.Flag.Save:
                // Written as a string through SetValue rather than through a Registry helper.
                L_Reg.SetValue("Gas", myL_SelectedGas.ToString());
                break;
            }
        }

        void L_GasFeed(Interface.Link Link, Interface.Flag Flag)
        {
            switch (Flag)
            {
                case Interface.Flag.Enabled:
                    // Depends only on an assigned channel, with no mode check.
                    if (myL_GasFeedPin == 0) break;
                    Link.Enabled = true;
                    break;
                case Interface.Flag.Get:
                    Link.Min = 0.0;
                    Link.Max = 1.0;
                    Link.Step   = myL_GasFeedStep;
                    // No field holds the gas feed; the value is read back from the analog output
                    // itself, in the 0..1 range.
                    Link.Value = RadPC.GetAnalog(myL_GasFeedPin);
                    break;
                case Interface.Flag.Set:
                    RadPC.SetAnalog(myL_GasFeedPin, Link.Value);
                    RadTI.Update(Interface.Updates.Data);
                    Link.Command.Changed = true;
                    break;
                case Interface.Flag.Initialize:
                    // Writes the saved level straight to the analog pin, so it reaches the
                    // intended channel only if L_GasFeedPin has already set myL_GasFeedPin.
                    RadPC.SetAnalog(myL_GasFeedPin      , Registry.GetDbl  (L_Reg, "GasFeed"  , 0.0  ) );
                    myL_GasFeedStep     = Registry.GetDbl  (L_Reg, "GasFeedStep"      , 0.1  ) ;
                    break;
                case Interface.Flag.Save:
                    // Saves the level currently on the analog output.
                    L_Reg.SetValue ("GasFeed" , RadPC.GetAnalog(myL_GasFeedPin));
                    break;
            }
        }

        void L_GasFeedPin(Interface.Link Link, Interface.Flag Flag)
        {
            if (Flag == Interface.Flag.Set)
            {
                if (Link.Port == (IOPin)1)
                {
                    // Same port-to-channel mapping as L_PowerFeedPin.
                    myL_GasFeedPin = Analog.Analog1;
                }
                else if (Link.Port == (IOPin)2)
                {
                    myL_GasFeedPin = Analog.Analog2;
                }
            }

        }

        void L_Gases(Interface.Link Link, Interface.Flag Flag)
        {
            switch (Flag)
            {
                case Interface.Flag.Enabled:
                    if ((RadPC.Status.Control & (Driver.Controls.Simulation | Driver.Controls.Online)) == 0) break;
                    if (myL_GasesPin == 0) break;
                    Link.Enabled = true;
                    break;

                case Interface.Flag.Get:
                    // Reads as on if any of the gases pins is currently set in the output port.
                    Link.Value = ((RadPC.OutPort & myL_GasesPin)!= 0 ) ? 1.0 : 0.0;
                    break;

                case Interface.Flag.Set:
                    if (Link.Value != 0.0)
                    {
                        RadPC.SetOutPort(0, myL_GasesPin);
                    }
                    else
                    {
                        RadPC.SetOutPort(myL_GasesPin, 0);
                    }

                    RadTI.Update(Interface.Updates.Indicators);
                    break;

                case Interface.Flag.Down:
                    if (Link.Arg != 0)
                    {
                        RadPC.SetOutPort(0, myL_GasesPin);
                    }
                    else
                    {
                        RadPC.SetOutPort(myL_GasesPin, 0);
                    }

                    RadTI.Update(Interface.Updates.Indicators);
                    break;
                case Interface.Flag.Up:
                    // Release always switches the gases pins off.
                    RadPC.SetOutPort(myL_GasesPin, 0);
                    RadTI.Update(Interface.Updates.Indicators);
                    break;
            }
        }

        void L_GasesPin(Interface.Link Link, Interface.Flag Flag)
        {
            if (Flag == Interface.Flag.Set)
            {
                // OR-ed in like the cut pins, so several definitions combine.
                myL_GasesPin |= Link.Port;
            }
        }
   }
}
