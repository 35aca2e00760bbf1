/*
 * Handles machine commands that arrive as a Link plus a Flag. Enabled checks machine status before
 * switching a link on, Down and Up react to presses, Get and Set read and write values, Timer
 * steps repeated work, and Initialize loads registry settings. Pin handlers OR configured port
 * bits into masks that the action handlers later drive through RadPC output calls. The alignment
 * handler runs a timer-driven state machine in mySG_AlignLevel. It captures one X edge and two Y
 * edges with the sensor, computes a corner and an angle from them, and passes these to
 * SGTransform, which sets the reference and rotates the main tool path in place.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DalleRa;
using JalreRio;

using MidaRo;

// Controller class
namespace GalneVia
{
	public partial class Controller
	{
		void SG_AlignGlass(DalleRa.Interface.Link  Link, DalleRa.Interface.Flag Flag)
		{
			switch(Flag)
			{

			case DalleRa.Interface.Flag.Enabled:
				// Any failed check returns before Link.Enabled is set. All of these must hold:
				// online or simulating, a path loaded, no alarm, emergency or hold, homing done if
				// required, glass axes idle, off their limits and all enabled, and a sensor pin
				// configured.
				if((RadPC.Status.Control & (JalreRio.Driver.Controls.Online | JalreRio.Driver.Controls.Simulation)) == 0)
					return;
				if((RadPC.Status.Control & JalreRio.Driver.Controls.PathExist) == 0)
					return;
				if((RadPC.Status.Control & (JalreRio.Driver.Controls.AxesAlarm  | JalreRio.Driver.Controls.Emergency  |  JalreRio.Driver.Controls.Hold)) != 0)
					return;
				if(myHomeNecessary != 0)
					if((RadPC.Status.Control & JalreRio.Driver.Controls.HomeDone) == 0)
						return;

				if(((RadPC.Status.Jog | RadPC.Status.Run | RadPC.Status.LimitN | RadPC.Status.LimitP) & GlassTP.AxesMask) != 0)
					return;

				// Every bit of the mask must be enabled. For example, mask 0b11 with Enabled 0b01
				// fails.
				if((RadPC.Status.Enabled & GlassTP.AxesMask) != GlassTP.AxesMask)
					return;

				// Without a sensor pin no capture could ever trigger, so the command stays
				// disabled.
				if(mySG_LaserSensorPin == 0)
					return;

				Link.Enabled = true;
			break;

			case DalleRa.Interface.Flag.Down:
				// RadTI.FileName is reopened before the search starts, because SGTransform rotates
				// the loaded blocks' location arrays in place.
				OpenFile(RadTI.FileName, true, false);

				RadPC.CapturePin = mySG_LaserSensorPin;
				// Level 0 is the first move, so each press restarts the whole sequence.
				mySG_AlignLevel = 0;
				RadPC.SetTimer( mySG_AlignGlass );
			break;


			case DalleRa.Interface.Flag.Timer:
			{
				double[] Location;
				// Levels 0, 2 and 4 position the head and levels 1, 3 and 5 start a capture
				// search. Levels 2, 4 and 6 first wait for the previous capture. Level 6 computes
				// the corner and the angle.
				switch (mySG_AlignLevel)
				{ 
				case 0:
					// The start point is the reference X, and the reference Y plus a fraction of
					// the Y dimension. For example, Dimention[1] = 1000 with SearchPoint1 = 33
					// gives 0.33, so the Y start is reference + 330. Entries past index 1 stay
					// zero.
					Location  = new double[RadPC.MainPath.Axes.Length];
					Location[0] = GetReference(0);
					Location[1] = GetReference(1) + RadPC.MainPath.Dimention[1] * mySG_XSearchPoint1;
					// If the target is outside travel, SG_OutOfCourse has already shown a message.
					// Clearing the timer ends the sequence at the current level.
					if (SG_OutOfCourse(Location))
					{
						RadPC.ClearTimer();
						return;
					}
					// The level is set before DisplaceAndInvoke, so the Timer callback the move
					// schedules lands in the next case.
					mySG_AlignLevel = 1;
					DisplaceAndInvoke(Location, mySG_AlignGlass, DalleRa.Interface.Flag.Timer);
					break;
				case 1:  
					// Searches along axis 0 over the full X dimension until the sensor pin trips.
					RadTI.Capture(GlassTP.Axes[0].Index, RadPC.MainPath.Dimention[0], mySG_SearchVelocity, mySG_SearchPrecision, mySG_AlignGlass, false, mySG_LaserSensorPin);
					mySG_AlignLevel = 2; 
					break;

				
				case 2: 
					// Captured is false if the sensor found no edge. The level is then left
					// unchanged and the timer keeps running. The next move waits until the
					// stopped search jog has come to rest.
					if (RadTI.Captured && RadPC.Status.Jog == 0)
					{
						// Cloned so that P0 keeps its own values apart from RadPC.CaptureLocation.
						mySG_AlignP0 = (double[]) RadPC.CaptureLocation.Clone();

						
						Location  = new double[RadPC.MainPath.Axes.Length];
						// The Y edge is searched at P0's X plus a fraction of the X dimension,
						// starting from the reference Y.
						Location[0] = mySG_AlignP0[0] + RadPC.MainPath.Dimention[0] * mySG_YSearchPoint1;
						Location[1] = GetReference(1);
						if (SG_OutOfCourse(Location))
						{
							RadPC.ClearTimer();
							return;
						}
						mySG_AlignLevel = 3;
						DisplaceAndInvoke(Location, mySG_AlignGlass, DalleRa.Interface.Flag.Timer);
						
					}
					break;
				
				case 3:  
					RadTI.Capture(GlassTP.Axes[1].Index, RadPC.MainPath.Dimention[1], mySG_SearchVelocity, mySG_SearchPrecision, mySG_AlignGlass, false, mySG_LaserSensorPin);
					mySG_AlignLevel = 4; 
					break;

				
				case 4: 
						if (RadTI.Captured && RadPC.Status.Jog == 0)
						{
							mySG_AlignP1 = (double[]) RadPC.CaptureLocation.Clone();

						
							Location  = new double[RadPC.MainPath.Axes.Length];
							// This search starts at P1's Y, a second fraction along X (default
							// 66%). P1 and P2 then sample the same edge at two X positions, which
							// gives its slope.
							Location[0] = mySG_AlignP0[0] + RadPC.MainPath.Dimention[0] * mySG_YSearchPoint2;
							Location[1] = mySG_AlignP1[1] ;
							if (SG_OutOfCourse(Location)) // out of course
							{
								RadPC.ClearTimer();
								return;
							}
							mySG_AlignLevel = 5;
							DisplaceAndInvoke(Location, mySG_AlignGlass, DalleRa.Interface.Flag.Timer);
						}
					break;
				
				case 5:  
					RadTI.Capture(GlassTP.Axes[1].Index, RadPC.MainPath.Dimention[1],  mySG_SearchVelocity, mySG_SearchPrecision, mySG_AlignGlass, false, mySG_LaserSensorPin);
					mySG_AlignLevel = 6; 
					break;

				case 6: 
					if (RadTI.Captured && RadPC.Status.Jog == 0)
					{
						// The timer is cleared first, so this tick is the last of the sequence.
						RadPC.ClearTimer();
						mySG_AlignP2 = (double[]) RadPC.CaptureLocation.Clone();

						double X, Y;
						// K is the slope of the edge through P1 and P2.
						double K  = (mySG_AlignP2[1] - mySG_AlignP1[1]) / (mySG_AlignP2[0] - mySG_AlignP1[0]);
						// A zero slope means the edge runs parallel to X. The corner is then
						// simply P0's X with P1's Y.
						if (K == 0)
						{
							X = mySG_AlignP0[0];
							Y = mySG_AlignP1[1];
						}
						else
						{
							// Ko is the perpendicular slope through P0, and X is where that line
							// meets the P1–P2 edge. For example, P1=(0,0), P2=(10,1) and P0=(-1,5)
							// give K=0.1, Ko=-10, X≈-0.495 and Y≈-0.05, which lies on y=0.1x.
							double Ko = -1 / K;
							X = (mySG_AlignP1[1] - K*mySG_AlignP1[0] - (mySG_AlignP0[1] - Ko*mySG_AlignP0[0])) / (Ko - K);
							Y = Ko*(X - mySG_AlignP0[0]) + mySG_AlignP0[1];
						}

						// The configured laser sensor offsets are added to the computed corner
						// before it becomes the new origin.
						X += mySG_LaserSensorXOffset;
						Y += mySG_LaserSensorYOffset;
						

						// The rotation angle is the direction of the P1→P2 edge, in radians, taken
						// from atan2.
						SGTransform(X, Y, Math.Atan2( mySG_AlignP2[1] - mySG_AlignP1[1], mySG_AlignP2[0] - mySG_AlignP1[0]));
						// Interrupt is true only for this one invocation of myDisplace and is
						// reset right after it.
						myDisplace.Interrupt = true;
						RadTI.InvokeCommand( myDisplace, true, 1);
						myDisplace.Interrupt = false;
					}
					break;
				}
			}
			break;

			case DalleRa.Interface.Flag.Initialize:
				// The registry stores the search points as percentages, so a default of 33 becomes
				// 0.33. SearchPrecision is clamped to zero or more.
				mySG_XSearchPoint1 = DalleRa.Registry.GetDbl(GL_RegAxis[0],  "SearchPoint1", 33) * 0.01   ;
				mySG_YSearchPoint1 = DalleRa.Registry.GetDbl(GL_RegAxis[1],  "SearchPoint1", 33) * 0.01   ;
				mySG_YSearchPoint2 = DalleRa.Registry.GetDbl(GL_RegAxis[1],  "SearchPoint2", 66) * 0.01   ;
				mySG_SearchPrecision = Math.Max( 0, DalleRa.Registry.GetInt(GL_Reg,  "SearchPrecision", 1));
			break;

			}
		}

		/// <summary>
		/// The port bits are ORed in, so several links can build up one sensor mask. Nothing here
		/// clears it.
		/// </summary>
		void SG_LaserSensorPin(DalleRa.Interface.Link  Link, DalleRa.Interface.Flag Flag)
		{
			if(Flag == DalleRa.Interface.Flag.Set)
				mySG_LaserSensorPin |= Link.Port;

		}
		
		void SG_SetReference(DalleRa.Interface.Link  Link, DalleRa.Interface.Flag Flag)
		{
			// Down moves to the default reference and stores Link.Index - 100 as a negative
			// marker. The first Timer tick adds 100 back to choose the axis. For example, Index 1
			// is stored as -99 and restored to axis 1.
			switch(Flag)
			{

			case DalleRa.Interface.Flag.Enabled:
				if((RadPC.Status.Control & (JalreRio.Driver.Controls.Online | JalreRio.Driver.Controls.Simulation)) == 0)
					return;
				if((RadPC.Status.Control & (JalreRio.Driver.Controls.AxesAlarm  | JalreRio.Driver.Controls.Emergency  |  JalreRio.Driver.Controls.Hold)) != 0)
					return;
				if((RadPC.Status.Control & JalreRio.Driver.Controls.PathExist) == 0)
					return;
				if(myHomeNecessary != 0)
					if((RadPC.Status.Control & JalreRio.Driver.Controls.HomeDone) == 0)
						return;

				if(((RadPC.Status.Jog | RadPC.Status.Run     | RadPC.Status.LimitN | RadPC.Status.LimitP) & GlassTP.AxesMask) != 0)
					return;

				if((RadPC.Status.Enabled & GlassTP.AxesMask) != GlassTP.AxesMask)
					return;

				if(mySG_LaserSensorPin == 0)
					return;

				Link.Enabled = true;
			break;

			case DalleRa.Interface.Flag.Down:
				// Only the first two entries of the fixed eight-entry target are set; the rest
				// stay zero.
				double[] Location = new double[8];
				Location[0] = mySG_DefaultReference[0];
				Location[1] = mySG_DefaultReference[1];
				mySG_SearchAxis0 = Link.Index - 100;
				DisplaceAndInvoke( Location, mySG_SetReference, DalleRa.Interface.Flag.Timer);
			break;


			case DalleRa.Interface.Flag.Timer:
				if(mySG_SearchAxis0 < 0) // initial value
				{
					mySG_SearchAxis0 += 100;
					Axis XA = RadPC.MainPath.Axes[mySG_SearchAxis0];

					// Captures over the axis's whole travel, MaxCourse - MinCourse, with a fixed
					// precision of 3 instead of mySG_SearchPrecision.
					RadTI.Capture(XA.Index, XA.MaxCourse-XA.MinCourse, mySG_SearchVelocity, 3, mySG_SetReference, false, mySG_LaserSensorPin);
					RadTI.ProgressBar.SetText( XA.Name + " " + DalleRa.Interface.MSG("Axis is Referencing"));
					RadTI.Update(DalleRa.Interface.Updates.ProgressBar);
				}
				else
				{
					// Waits until a capture exists and the search jog has stopped. Until then the
					// timer keeps ticking.
					if(RadTI.Captured && RadPC.Status.Jog == 0)
					{
						RadPC.ClearTimer();

						// Axis 0 sets the X reference from the capture plus the X offset, and
						// resets Y to its default. The other branch does the mirror image for Y.
						if(mySG_SearchAxis0 == 0)
						{
							Axis XA = RadPC.MainPath.Axes[mySG_SearchAxis0];

							double X = RadPC.CaptureLocation[ XA.Index] + mySG_LaserSensorXOffset;

							SetReference(0, X);
							SetReference(0, X, 59);
							RadTI.ProgressBar.SetText( XA.Name + " Axis Referenced");
							SetReference(1, mySG_DefaultReference[1]);
						}
						else
						{
							Axis YA = RadPC.MainPath.Axes[mySG_SearchAxis0];

							double Y = RadPC.CaptureLocation[ YA.Index] + mySG_LaserSensorYOffset;

							SetReference(1, Y);
							SetReference(1, Y, 59);
							RadTI.ProgressBar.SetText( YA.Name + " Axis Referenced");
							SetReference(0, mySG_DefaultReference[0]);
						}
						myDisplace.Interrupt = true;
						RadTI.InvokeCommand( myDisplace, true, 1);
						myDisplace.Interrupt = false;
					}
				}
			break;

		
			}
		}
		
		/// <summary>
		/// Only the first two entries are checked, against RadPC.Axes travel. A true result has
		/// already shown the message box, and the callers stop their timers.
		/// </summary>
		bool SG_OutOfCourse(double[] Location)
		{
			Axis[] Axes = RadPC.Axes;
			if(Location[0] > Axes[0].MaxCourse || Location[0] < Axes[0].MinCourse	|| Location[1] > Axes[1].MaxCourse || Location[1] < Axes[1].MinCourse)


			{
				MessageBox.Show("Error finding glass.", "Location Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

				return true;
			}
			return false;
		}
		
		//------------------ Blower -----------------------------
		
		void SG_BlowerPin(DalleRa.Interface.Link  Link, DalleRa.Interface.Flag Flag)
		{
			switch(Flag)
			{
			case DalleRa.Interface.Flag.Initialize:
				break;

			case DalleRa.Interface.Flag.Set:
				// The port bits are ORed, so several links can share the blower output mask.
				mySG_BlowerPin |= Link.Port;
			break;

			}
		}

		void SG_Blower(DalleRa.Interface.Link  Link, DalleRa.Interface.Flag Flag)
		{
			switch(Flag)
			{

			case DalleRa.Interface.Flag.Enabled:
				// Any one of online, simulation or home done is enough here, unlike the other
				// handlers, which require online or simulation.
				if((RadPC.Status.Control & (JalreRio.Driver.Controls.Online | JalreRio.Driver.Controls.Simulation | JalreRio.Driver.Controls.HomeDone)) == 0)
					return;
				if((RadPC.Status.Control & (RadPC.DeployMask | RadPC.EmergencyMask )) != 0)
					return;
				if((RadPC.Status.Jog | RadPC.Status.Run) != 0)
					return;

				Link.Enabled = true;
			break;

			case DalleRa.Interface.Flag.Get:
				// Reports 1 if any blower bit is on.
				Link.Value = ((RadPC.OutPort & mySG_BlowerPin) == 0) ? 0: 1;
			break;

			case DalleRa.Interface.Flag.Set:
				// As used with Get here, SetOutPort's first argument lists bits to clear and its
				// second lists bits to set.
				if(Link.Value != 0)
					RadPC.SetOutPort(0, mySG_BlowerPin);
				else
					RadPC.SetOutPort(mySG_BlowerPin, 0);
			break;

		
			case DalleRa.Interface.Flag.Down:
				// Arg 1 turns the output on, Arg 2 toggles it by XOR on OutPort, and any other
				// value turns it off.
				switch(Link.Arg)
				{
				case 1: RadPC.SetOutPort(0, mySG_BlowerPin);
					break;
				case 2: RadPC.OutPort ^= mySG_BlowerPin;
					break;
				default : RadPC.SetOutPort(mySG_BlowerPin, 0);
					break;
				}
				RadTI.Update( DalleRa.Interface.Updates.Indicators | DalleRa.Interface.Updates.Enabled);
			break;

			case DalleRa.Interface.Flag.Timer:
				RadPC.Run();
			break;
		
			}
		}

		//------------------ Oil Lubrication ---------------------
		
		void SG_OilPin(DalleRa.Interface.Link  Link, DalleRa.Interface.Flag Flag)
		{
			if(Flag == DalleRa.Interface.Flag.Set)
				mySG_OilPin |= Link.Port;
		}
		
		void SG_OilManual(DalleRa.Interface.Link  Link, DalleRa.Interface.Flag Flag)
		{
			switch(Flag)
			{

			case DalleRa.Interface.Flag.Enabled:
				Link.Enabled = true;
			break;

			case DalleRa.Interface.Flag.Get:
				// Only stores the flag. This link is always enabled.
				Link.Value = mySG_OilManual == true ? 1: 0;
			break;

			case DalleRa.Interface.Flag.Set:
				mySG_OilManual = Link.Value == 0 ? false : true;
			break;

			}
		}
		
		void SG_Oil(DalleRa.Interface.Link  Link, DalleRa.Interface.Flag Flag)
		{
			switch(Flag)
			{

			case DalleRa.Interface.Flag.Enabled:
				// Unlike the blower, homing state, jog and run are not checked here.
				if((RadPC.Status.Control & (JalreRio.Driver.Controls.Online | JalreRio.Driver.Controls.Simulation)) == 0)
					return;
				if((RadPC.Status.Control & (JalreRio.Driver.Controls.Emergency | JalreRio.Driver.Controls.AxesAlarm | JalreRio.Driver.Controls.Hold)) != 0)
					return;

				Link.Enabled = true;
			break;

			case DalleRa.Interface.Flag.Get:
				Link.Value = ((RadPC.OutPort & mySG_OilPin) == 0) ? 0: 1;
			break;

			case DalleRa.Interface.Flag.Set:
				if(Link.Value != 0)
					RadPC.SetOutPort(0, mySG_OilPin);
				else
					RadPC.SetOutPort(mySG_OilPin, 0);
			break;


			case DalleRa.Interface.Flag.Down:
				switch(Link.Arg)
				{
				// Arg 1 sets the output, Arg 2 toggles it and any other value clears it, the same
				// as the blower.
				case 1: RadPC.SetOutPort(0, mySG_OilPin);
					break;
				case 2: RadPC.OutPort ^= mySG_OilPin;
					break;
				default : RadPC.SetOutPort(mySG_OilPin, 0);
					break;
				}
				RadTI.Update( DalleRa.Interface.Updates.Indicators | DalleRa.Interface.Updates.Enabled);
			break;

			case DalleRa.Interface.Flag.Timer:
				RadPC.Run();
			break;

			}
		}

		//------------------ Corner Jack -----------------------

		void SG_CornerJackUpPin(DalleRa.Interface.Link  Link, DalleRa.Interface.Flag Flag)
		{
			if(Flag == DalleRa.Interface.Flag.Set)
				mySG_CornerJackUpPin |= Link.Port;
		}
	
		
		void SG_CornerJackDownPin(DalleRa.Interface.Link  Link, DalleRa.Interface.Flag Flag)
		{
			if(Flag == DalleRa.Interface.Flag.Set)
				mySG_CornerJackDownPin |= Link.Port;
		}

		void SG_CornerJackSensorPin(DalleRa.Interface.Link  Link, DalleRa.Interface.Flag Flag)
		{
			if(Flag == DalleRa.Interface.Flag.Set)
				mySG_CornerJackSensorPin |= Link.Port;
		}

		/// <summary>
		/// When no sensor pin is set, Link.Command.TempInt remembers the commanded state: 1 drives
		/// the Up pin and 0 drives the Down pin. Each change starts a timer that supervises the
		/// move.
		/// </summary>
		void SG_CornerJack(DalleRa.Interface.Link  Link, DalleRa.Interface.Flag Flag)
		{
			switch(Flag)
			{

			case DalleRa.Interface.Flag.Enabled:
				if((RadPC.Status.Control & (JalreRio.Driver.Controls.Online | JalreRio.Driver.Controls.Simulation)) == 0)
					return;
				if((RadPC.Status.Control & (RadPC.DeployMask | RadPC.EmergencyMask )) != 0)
					return;
				if(RadPC.Status.Jog > 0)
					return;

				Link.Enabled = true;
			break;

			case DalleRa.Interface.Flag.Get:
				// With a sensor, the value is the inverted input, so an active sensor reads 0.
				if(mySG_CornerJackSensorPin != 0)
					Link.Value = (RadPC.GetInPort(mySG_CornerJackSensorPin)) ? 0 : 1;
				else
					Link.Value = Link.Command.TempInt;
			break;

			case DalleRa.Interface.Flag.Set:
				if(Link.Value != 0)
				{
					Link.Command.TempInt = 1;
					RadPC.SetOutPort(mySG_CornerJackDownPin, mySG_CornerJackUpPin); 
				}
				else
				{
					Link.Command.TempInt = 0;
					RadPC.SetOutPort(mySG_CornerJackUpPin, mySG_CornerJackDownPin);
				}
				RadPC.SetTimer(mySG_CornerJack);
			break;


			case DalleRa.Interface.Flag.Down:
				switch(Link.Arg)
				{
				case 1: 
					RadPC.SetOutPort(mySG_CornerJackDownPin, mySG_CornerJackUpPin);
					Link.Command.TempInt = 1;
					break;
				case 2: 
					// Without a sensor, Arg 2 flips TempInt. With a sensor, it drives toward the
					// opposite of what the input shows and leaves TempInt untouched.
					if(mySG_CornerJackSensorPin == 0)
					{
						if(Link.Command.TempInt != 0)
						{
							Link.Command.TempInt = 0;
							RadPC.SetOutPort(mySG_CornerJackUpPin, mySG_CornerJackDownPin);
						}
						else
						{
							Link.Command.TempInt = 1;
							RadPC.SetOutPort(mySG_CornerJackDownPin, mySG_CornerJackUpPin);
						}
					}
					else
					{
						if(RadPC.GetInPort(mySG_CornerJackSensorPin))
							RadPC.SetOutPort(mySG_CornerJackDownPin, mySG_CornerJackUpPin); 
						else
							RadPC.SetOutPort(mySG_CornerJackUpPin, mySG_CornerJackDownPin);
					}
					break;
				default : 
					RadPC.SetOutPort(mySG_CornerJackUpPin, mySG_CornerJackDownPin);
					Link.Command.TempInt= 0;
					break;
				}
				RadPC.SetTimer(mySG_CornerJack);
				RadTI.Update( DalleRa.Interface.Updates.Indicators | DalleRa.Interface.Updates.Enabled);
			break;

			case DalleRa.Interface.Flag.Up:
				// With Arg 1, releasing drives the jack back down, so Arg 1 acts as a
				// hold-to-raise control.
				if(Link.Arg == 1)
				{
					Link.Command.TempInt = 0;
					RadPC.SetOutPort(mySG_CornerJackUpPin, mySG_CornerJackDownPin);
					RadTI.Update( DalleRa.Interface.Updates.Indicators | DalleRa.Interface.Updates.Enabled);
				}
			break;
			
			case DalleRa.Interface.Flag.Timer:
				// While Down is active, the outputs are released only when the sensor trips. While
				// Up is active, they are released once Link.Time passes mySG_CornerJackDelay, and
				// only if a Down pin exists. If neither is active, both are cleared and the timer
				// stops.
				if((RadPC.OutPort & mySG_CornerJackDownPin) != 0)
				{
					if(RadPC.GetInPort(mySG_CornerJackSensorPin)) // Down
					{
						RadPC.ClearTimer();
						RadPC.SetOutPort(mySG_CornerJackDownPin | mySG_CornerJackUpPin, 0);
					}
				}
				else if((RadPC.OutPort & mySG_CornerJackUpPin) != 0)
				{
					if(Link.Time > mySG_CornerJackDelay)
					{
						RadPC.ClearTimer();
						if(mySG_CornerJackDownPin != 0)
							RadPC.SetOutPort(mySG_CornerJackDownPin | mySG_CornerJackUpPin, 0);
					}
				}
				else
				{
					RadPC.SetOutPort(mySG_CornerJackDownPin | mySG_CornerJackUpPin, 0);
					RadPC.ClearTimer();
					RadTI.Update( DalleRa.Interface.Updates.Indicators | DalleRa.Interface.Updates.Enabled);
				}
			break;
			
			case DalleRa.Interface.Flag.Initialize:
				// The registry default for the Up timeout compared against Link.Time is 1000.
				mySG_CornerJackDelay = DalleRa.Registry.GetInt(GL_Reg, "CornerJackDelay",	1000	);
			break;
		
			}
		}

		//------------------ Foot Pedal ---------------------------

		void SG_Pedal(DalleRa.Interface.Link  Link, DalleRa.Interface.Flag Flag)
		{
			switch(Flag)
			{

			case DalleRa.Interface.Flag.Enabled:
				if((RadPC.Status.Control & (JalreRio.Driver.Controls.Online | JalreRio.Driver.Controls.Simulation)) == 0)
					return;
				if((RadPC.Status.Control & (RadPC.DeployMask | RadPC.EmergencyMask )) != 0)
					return;

				Link.Enabled = true;
			break;
			
			case DalleRa.Interface.Flag.Down:
				// Environment.TickCount counts milliseconds, so the press start is stored in ms.
				mySG_PedalTimer = Environment.TickCount;
			break;
			
			case DalleRa.Interface.Flag.Up:
				// A press longer than PedalTime (default 2000 ms) goes to the corner jack, and a
				// shorter one goes to the blower. The 2 passed along matches the toggle case of
				// their Down handlers.
				if(Math.Abs(Environment.TickCount - mySG_PedalTimer) > mySG_PedalTime)
					RadTI.InvokeCommand(mySG_CornerJack, true, 2);
				else
					RadTI.InvokeCommand(mySG_Blower, true, 2);

				RadTI.Update( DalleRa.Interface.Updates.Indicators | DalleRa.Interface.Updates.Enabled);
			break;
			
			case DalleRa.Interface.Flag.Initialize:
				mySG_PedalTime = DalleRa.Registry.GetInt(GL_Reg, "PedalTime",	2000	);
			break;
		
			}
		}
		
		//------------------ Transform -----------------------
		
		public void SGTransform( double O1, double O2, double Angle)
		{
			// The corner becomes the reference origin, and every block is then rotated about the
			// program origin.
			SetReference(0, O1);
			SetReference(1, O2);

			double Co = Math.Cos(Angle);
			double Si = Math.Sin(Angle);
			double AgGra = Angle * R2D;
			// The stored rotation is in degrees, rounded to 0.1.
			mySG_Rotation = Math.Round( AgGra, 1);

			RadTI.ProgressBar.SetStoreText("Rotate Shape (degree) : " + AgGra.ToString("0.0##") );

			ToolPath MTP = RadPC.MainPath;
			double[] P0 = null;
			// Block 0 is skipped. A block whose Location is the same array instance as the
			// previous one is skipped, so a shared array is not rotated twice.
			for(int Mi = 1; Mi < MTP.BlockCount; Mi++)
			{
				ToolPath.Blocks Block = MTP.BlockArray[Mi];
				if(Block.Location == P0)
					continue;

				P0 = Block.Location;
				
				double TX = P0[0];
				double TY = P0[1];
				// This is a standard 2D rotation. For example, at 90° the point (1,0) becomes
				// (0,1). Index 2 gets the angle added in degrees.
				P0[0] = Co * TX - Si * TY;
				P0[1] = Si * TX + Co * TY;
				P0[2] += AgGra;

				// Longer location arrays also carry an angle at AxisCount+3, which gets radians
				// added, and a vector at AxisCount+4/5, which is rotated the same way.
				if(Block.Location.Length > MTP.AxisCount)
				{
					
					P0[MTP.AxisCount + 3] += Angle; // Angle
					TX = P0[MTP.AxisCount + 4];
					TY = P0[MTP.AxisCount + 5];
					P0[MTP.AxisCount + 4] = Co * TX - Si * TY; 
					P0[MTP.AxisCount + 5] = Si * TX + Co * TY;
				}
			}

			double X0 = Convert.ToSingle(O1);
			double Y0 = Convert.ToSingle(O2);

			
			PointF[] Frame = new PointF[5];
			RadTI.ToolPathBox.SetFrame(Frame);
		
			// The path is updated before the limits and the drawing are refreshed, so the view
			// shows the rotated blocks.
			RadPC.MainPath.Update();

			RadTI.ToolPathBox.SetPathLimit();
			RadTI.ToolPathBox.SetToolPath();
			RefreshReference();
		}
		
		PointF GetRotate(float RX, float RY, float PX, float PY, double A)
		{
			// Rotates (PX,PY) by A radians, then offsets the result by (RX,RY). For example,
			// A=π/2, P=(1,0) and R=(10,10) give (10,11).
			double Co = Math.Cos(A);
			double Si = Math.Sin(A);
			return new PointF( RX + Convert.ToSingle(Co * PX - Si * PY), RY + Convert.ToSingle(Si * PX + Co * PY));
		}
		
		//----------------- Navigation -----------------------


		void SG_BrakerPin(DalleRa.Interface.Link  Link, DalleRa.Interface.Flag Flag)
		{
			if(Flag == DalleRa.Interface.Flag.Set)
			{
				// An Arg outside the array is ignored. The port is added both to that index's mask
				// and to the combined mask mySG_BrakerPins.
				if(Link.Arg < 0 || Link.Arg >= this.mySG_BrakerPin.Length)
					return;
				this.mySG_BrakerPin[Link.Arg] |= Link.Port;
				mySG_BrakerPins |=  Link.Port;
			}
		}


		void SG_Braker(DalleRa.Interface.Link  Link, DalleRa.Interface.Flag Flag)
		{
			ToolPath MTP = RadPC.MainPath;

			switch(Flag)
			{
			case DalleRa.Interface.Flag.Enabled:
				if((RadPC.Status.Control & (JalreRio.Driver.Controls.Online | JalreRio.Driver.Controls.Simulation)) == 0)
					return;
				if((RadPC.Status.Control & RadPC.EmergencyMask) != 0)
					return;
				if((RadPC.Status.Jog | RadPC.Status.Run) != 0)
					return;

				Link.Enabled = true;
			break;

			// This is momentary: Down sets the selected mask and Up clears it.
			case DalleRa.Interface.Flag.Down:
				if(Link.Arg < 0 || Link.Arg >= this.mySG_BrakerPin.Length)
					return;
				RadPC.SetOutPort(0, mySG_BrakerPin[Link.Arg] );
			break;

			
			case DalleRa.Interface.Flag.Up:
				if(Link.Arg < 0 || Link.Arg >= this.mySG_BrakerPin.Length)
					return;
				RadPC.SetOutPort( mySG_BrakerPin[Link.Arg] , 0);
			break;

			}
		}

		void SG_ToggleBraker(DalleRa.Interface.Link  Link, DalleRa.Interface.Flag Flag)
		{
			ToolPath MTP = RadPC.MainPath;

			switch(Flag)
			{
			case DalleRa.Interface.Flag.Enabled:
				if((RadPC.Status.Control & (JalreRio.Driver.Controls.Online | JalreRio.Driver.Controls.Simulation)) == 0)
					return;
				if((RadPC.Status.Control & RadPC.EmergencyMask) != 0)
					return;
				if((RadPC.Status.Jog | RadPC.Status.Run) != 0)
					return;

				Link.Enabled = true;
			break;

			case DalleRa.Interface.Flag.Down:
				if(Link.Arg < 0 || Link.Arg >= this.mySG_BrakerPin.Length)
					return;
				// Each Down flips the selected mask's bits in OutPort.
				RadPC.OutPort ^= mySG_BrakerPin[Link.Arg] ;
			break;

			
			}
		}


		//------------------ Loader -----------------------
		
		void SG_LoaderUp1Pin(DalleRa.Interface.Link  Link, DalleRa.Interface.Flag Flag)
		{
			if(Flag == DalleRa.Interface.Flag.Set)
				mySG_LoaderUp1Pin |= Link.Port;
		}
		
		void SG_LoaderUp2Pin(DalleRa.Interface.Link  Link, DalleRa.Interface.Flag Flag)
		{
			if(Flag == DalleRa.Interface.Flag.Set)
				mySG_LoaderUp2Pin |= Link.Port;
		}
		
		void SG_LoaderDown1Pin(DalleRa.Interface.Link  Link, DalleRa.Interface.Flag Flag)
		{
			if(Flag == DalleRa.Interface.Flag.Set)
				mySG_LoaderDown1Pin |= Link.Port;
		}
		
		void SG_LoaderDown2Pin(DalleRa.Interface.Link  Link, DalleRa.Interface.Flag Flag)
		{
			if(Flag == DalleRa.Interface.Flag.Set)
				mySG_LoaderDown2Pin |= Link.Port;
		}
		void SG_LoaderUpSensorPin(DalleRa.Interface.Link  Link, DalleRa.Interface.Flag Flag)
		{
			if(Flag == DalleRa.Interface.Flag.Set)
			{
				// Sensor pins are assigned rather than ORed, so the last Set wins. The NC flag is
				// kept alongside the pin.
				mySG_LoaderUpSensorPin =  Link.Port;
				mySG_LoaderUpSensorNC =  Link.NC;
			}
		}
		
		void SG_LoaderDownSensor1Pin(DalleRa.Interface.Link  Link, DalleRa.Interface.Flag Flag)
		{
			if(Flag == DalleRa.Interface.Flag.Set)
			{
				mySG_LoaderDownSensor1Pin =  Link.Port;
				mySG_LoaderDownSensor1NC =  Link.NC;
			}
		}
		void SG_LoaderDownSensor2Pin(DalleRa.Interface.Link  Link, DalleRa.Interface.Flag Flag)
		{
			if(Flag == DalleRa.Interface.Flag.Set)
			{
				mySG_LoaderDownSensor2Pin =  Link.Port;
				mySG_LoaderDownSensor2NC =  Link.NC;
			}
		}
	}
}
