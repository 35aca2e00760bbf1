/*
 * Command handlers for the vacuum output, feed-rate selection, launching an external program,
 * rotating, editing and saving the loaded path, reports, extra-axis outputs, a start/end interrupt
 * sequence and the choice of active file record. Each handler receives a Link and a Flag and
 * branches on the flag: Enabled sets Link.Enabled only when the controller status allows the
 * action, Get and Set mostly move Link.Value to and from output bits or fields, Down and Up act on
 * press and release, Timer handles later ticks, and Initialize and Save load and store settings.
 * The ...Pin handlers answer only Set and gather Link.Port bits into masks, which the other
 * handlers drive through RadPC.SetOutPort and read back through OutPort and InPort. The interrupt
 * handlers share myInterruptValue, myInterruptManual and myInterruptInterrupt across every index,
 * and SetInterrupt turns that state into the output pattern for one index.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Windows.Forms;

using JalreRio;
using static DalleRa.Interface;




namespace GalneVia
{
    public partial class Controller
    {
        /// <summary>
        /// Collects vacuum outputs: every Set ORs the link's port into myVaccumPin, so several
        /// configured pins build one mask that Vaccum switches together.
        /// </summary>
        private void VaccumPin( Link Link , Flag Flag )
        {
        	// Every other flag is ignored; this handler only records pin assignments.
        	if ( Flag != Flag.Set ) return;
        	
			myVaccumPin |= Link.Port;
        }

        private void Vaccum( Link Link, Flag Flag )
        {
            switch ( Flag )
            {
                case Flag.Enabled:
                {
                	// The vacuum can be switched only while the controller is online, not in
                	// emergency, and at least one vacuum pin has been assigned.
                	if ( ( RadPC.Status.Control & Driver.Controls.Online ) == 0 ) return;
                	if ( ( RadPC.Status.Control & Driver.Controls.Emergency ) != 0 ) return;
                	
                	if ( myVaccumPin == 0 ) return;
                	
                	Link.Enabled = true;
                	
                	return;
                }
                case Flag.Get:
                {
                    // Reports 1 if any bit of the vacuum mask is high in OutPort, so with several
                    // vacuum pins a single active one already reads as on.
                    Link.Value = ( RadPC.OutPort & myVaccumPin ) == 0 ? 0 : 1 ;

                    return;
                }
                case Flag.Set:
                {
                    // The mask goes in the second argument of SetOutPort when switching on and in
                    // the first when switching off; the other handlers here use the same order.
                    if ( Link.Value != 0 )
                    {
						RadPC.SetOutPort( 0 , myVaccumPin );
						
						RadTI.ProgressBar.SetText( _VaccumOn );
                    }
                    else
                    {
                    	RadPC.SetOutPort( myVaccumPin , 0 );
                    	
						RadTI.ProgressBar.SetText( _VaccumOff );
                    }

                    return;
                }
                case Flag.Down:
                {
                    // Arg picks the button action: 1 switches on, 2 toggles, and any other value,
                    // including 0, switches off.
                    switch ( Link.Arg )
                    {
                        case 1 :
                        {
                            RadPC.SetOutPort( 0 , myVaccumPin );

                            break;
                        }
                        case 2 :
                        {
                            // The toggle XORs OutPort directly instead of calling SetOutPort, so
                            // with mask 0b0100 and OutPort 0b0101 the result is 0b0001 and the off
                            // text follows.
                            RadPC.OutPort ^= myVaccumPin;

                            break;
                        }
                        default :
                        {
                            RadPC.SetOutPort( myVaccumPin , 0 );

                            break;
                        }
                    }

                    RadTI.Update(Updates.Indicators);

                    // The status text is chosen from the port state read after the change, not
                    // from Arg, so it shows the toggle's actual result.
                    if ( ( RadPC.OutPort & myVaccumPin ) != 0 )
                    {
						RadTI.ProgressBar.SetText( _VaccumOn );
                    }
                    else
                    {
                    	RadTI.ProgressBar.SetText( _VaccumOff );
                    }

                    return;
                }
                case Flag.Timer :
                {
					RadPC.Run();
                	
                	return;
                }
            }
        }

    	/// <summary>
    	/// Retries a delayed command on each tick: it re-runs the command's Enabled check and fires
    	/// the stored flag only once that check passes.
    	/// </summary>
    	private void DelayTimer_Tick( object sender , EventArgs e )
    	{
    		if ( DelayTimerLink == null ) return;
    		
    		DelayTimerLink.Arg = DelayTimerArg;
    		// Enabled is cleared first so that only the command's own Enabled branch can set it
    		// again; a leftover true value cannot let the call through.
    		DelayTimerLink.Enabled = false;
    		DelayTimerLink.Command.Method( DelayTimerLink , Flag.Enabled );
    		
    		// When the command is still disabled the timer is left running, so the same command is
    		// tried again on the next tick.
    		if ( ! DelayTimerLink.Enabled ) return;
    		
    		DelayTimerLink.Command.Method( DelayTimerLink , DelayTimerFlag );
    		// The timer is stopped only after the stored flag has been sent, so each successful
    		// delay fires once.
    		DelayTimer.Enabled = false;
    	}

    	/// <summary>
    	/// Starts the program named in Args[0] and, when it has written a path to the "Share"
    	/// registry value, opens that file in this application afterwards.
    	/// </summary>
    	private void RunApplication( Link Link , Flag Flag )
    	{
            switch ( Flag )
            {
                case Flag.Enabled:
                {
                    if ( ( RadPC.Status.Control & ( Driver.Controls.Homing |  Driver.Controls.Emergency ) ) != 0 ) return;
                    if ( ( RadPC.Status.Jog | RadPC.Status.Run ) != 0 ) return;
                    // At least one argument, the program path, must be given before the button can
                    // be enabled.
                    if ( Link.Args.Length == 0 ) return;
					
					Link.Enabled = true;
                    
                    return;
                }
                case Flag.Down:
                {
                    if ( ! System.IO.File.Exists( Link.Args[ 0 ] ) ) return;
                    	                    // Share is cleared before the launch so that a path
                    	                    // left by an earlier run is not opened again.
                    	                    RadTI.Brineto.SetValue( "Share" , "" );
                    
                    // The main window is disabled while the program runs so no commands can be
                    // given to the controller in the meantime.
                    Platform.Enabled = false;
					
					Process ApplicationProcess = new Process() { StartInfo = new ProcessStartInfo( Link.Args[ 0 ] ) };
                    ApplicationProcess.Start();

                    // A second argument of "B" (any case) or "1" skips the wait; otherwise the UI
                    // thread blocks until the program exits. Without the wait, Share is read right
                    // after the start, so only a value written by then is picked up.
                    if ( Link.Args.Length < 2 || ( Link.Args[ 1 ].Trim().ToUpper() != "B" && Link.Args[ 1 ].Trim() != "1" ) )
                        
                    	ApplicationProcess.WaitForExit();

                    // DoEvents lets pending window messages be handled before the main window is
                    // enabled and activated again.
                    System.Windows.Forms.Application.DoEvents();

                    Platform.Enabled = true;
                    Platform.Activate();
                    
                    String ApplicationShare = DalleRa.Registry.GetStr( RadTI.Brineto , "Share" , "" ) ;
                    
                    // A non-empty Share value is treated as a file to open: it becomes the recent
                    // file in the registry and the dialog default, then is loaded.
                    if ( ApplicationShare.Length > 0 )
                    {
                    	RecentFileName = ApplicationShare;
                    	
                        RadTI.FormsReg.SetValue( "RecentFile" , ApplicationShare );
                        
                        myOpenFileDialog.FileName = ApplicationShare;
                        
                        OpenFile ( ApplicationShare , false , false );
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Sets RadPC.VelocityFactor from feed buttons, either as a bit sum in binary mode or as a
        /// percentage otherwise.
        /// </summary>
        private void SelectFeed( Link Link, Flag Flag )
        {
            switch ( Flag )
            {
                case Flag.Enabled:
                {
                    Link.Enabled = true;

                    return;
                }
                case Flag.Get:
                {
                    // In binary mode a button is lit when its Arg bits are set in mySelectFeed;
                    // otherwise it is lit when its Arg equals the current factor in percent, so a
                    // 1.5 factor lights the button with Arg 150.
                    if ( mySelectBinaryFeed )
                    {
                        Link.Value = ( Link.Arg & mySelectFeed ) != 0 ? 1 : 0;
                    }
                    else
                    {
                        Link.Value = Link.Arg == ( int ) ( 100 * RadPC.VelocityFactor )
                            ? 1
                            : 0 ;
                    }

                    return;
                }
                case Flag.Set:
                {
                	if ( mySelectBinaryFeed )
                	{
	                    if ( Link.Value != 0 )
	                    {
	                    	// Binary mode ORs the button's bits in; the sum is clamped to 0..31
	                    	// and scaled by 0.1, so bits 1 and 4 give 5 and a factor of 0.5, and
	                    	// all five bits give 3.1.
	                    	mySelectFeed |= Link.Arg;
	                    	
	                        RadPC.VelocityFactor = 0.1f * Math.Max( Math.Min( mySelectFeed , 31 ) , 0 );
	                    }
	                    else
	                    {
	                    	mySelectFeed &= ~ Link.Arg;
                        	
	                        RadPC.VelocityFactor = 0.1f * Math.Max( Math.Min( mySelectFeed , 31 ) , 0 );
	                    }
                	}
                	else
                	{
                        // Percentage mode clamps Arg to 0..200 and writes the clamped value back
                        // into the link, so Arg 250 becomes 200 and a factor of 2.0.
                        Link.Arg = mySelectFeed = Math.Max( Math.Min( Link.Arg , 200 ) , 0 );

                        RadPC.VelocityFactor = 0.01f * Link.Arg;
                	}

                    RadTI.Update( Updates.Data );
                    
                    return;
                }
                case Flag.Down:
                {
                	// Pressing a binary button adds its bits and releasing it below removes them,
                	// so the feed holds only while the button is held; a percentage button keeps
                	// its value on release.
                	if ( mySelectBinaryFeed )
                    {
                    	mySelectFeed |= Link.Arg;
                    	
                        RadPC.VelocityFactor = 0.1f * Math.Max( Math.Min( mySelectFeed , 31 ) , 0 );
                    }
                    else
                    {
                        Link.Arg = mySelectFeed = Math.Max( Math.Min( Link.Arg , 200 ) , 0 );

                        RadPC.VelocityFactor = 0.01f * Link.Arg;
                    }

                     RadTI.Update( Updates.Data );
                    
                    return;
                }
                case Flag.Up:
                {
                	if ( mySelectBinaryFeed )
                    {
                    	mySelectFeed &= ~ Link.Arg;
                    	
                        RadPC.VelocityFactor = 0.1f * Math.Max( Math.Min( mySelectFeed , 31 ) , 0 );
                    }

                     RadTI.Update( Updates.Data );
                    
                    return;
                }
                case Flag.Initialize :
                {
                    // Binary mode is read once from the SelectBinaryFeed parameter, so a change
                    // there takes effect on the next Initialize.
                    mySelectFeedActive = true;
                    
                    mySelectBinaryFeed = DalleRa.Registry.GetBool( RadTI.Parameters , "SelectBinaryFeed" , false );
                    
                    return;
                }
            }
        }

        /// <summary>
        /// Opens the rotate dialog and, when it is accepted, reloads the current file with the XY
        /// transform enabled.
        /// </summary>
        private void Rotate( Link Link, Flag Flag )
        {
            switch ( Flag )
            {
                case Flag.Enabled:
                {
                    if ( ( RadPC.Status.Control & ( Driver.Controls.Homing |  Driver.Controls.Emergency ) ) != 0 ) return;
                    if ( ( RadPC.Status.Jog | RadPC.Status.Run ) != 0 ) return;
	                if ( ( RadPC.Status.Control & Driver.Controls.Running ) != 0 ) return;
                    
                    // Enabled only while the machine is idle and a tool path is loaded.
                    if ( RadPC.MainPath.Status == JalreRio.ToolPath.Statuses.Empty ) return;
                    
					Link.Enabled = true;

					return;
                }
                case Flag.Down :
                {
                    // The transform is reset to angle 0 and scale 1 and disabled before the dialog
                    // opens, so a cancelled dialog leaves the path untransformed.
                    RadTI.TransformXYEnable = false;
                    RadTI.TransformXYAngle = 0;
                    RadTI.TransformXYScale = new PointF( 1 , 1 ) ;
                    
                    if ( new RotateForm().ShowDialog() != System.Windows.Forms.DialogResult.OK ) return;
                    
					RadTI.TransformXYEnable = true;
                    
					// The file is reopened with the transform on so the loaded path is rebuilt
					// under it; with no file name only the display is refreshed.
					if ( RadTI.FileName.Length > 0 ) OpenFile( RadTI.FileName , true );
                    RadTI.Update( Updates.All );
                    
                    return;
                }
            }
        }
        
        /// <summary>
        /// Records the sensor of one extra-axis direction; Arg runs from -4 to 4 and is stored at
        /// Arg + 4, so slots 0..8 are used.
        /// </summary>
        private void ExtraAxisSensorPin( Link Link , Flag Flag )
        {
            if ( Flag != Flag.Set ) return;
            
            // Args outside -4..4 are ignored, which keeps the index within 0..8.
            if ( Math.Abs( Link.Arg ) > 4 ) return ;

			myExtraAxisSensorPin[ Link.Arg + 4 ] = Link.Port ;
			myExtraAxisSensorPinNC[ Link.Arg + 4 ] = Link.NC ;

			// The sensor's input pin is bound to the ExtraAxisStop link with the same Arg, so a
			// change on that input reaches ExtraAxisStop.
			RadTI.IPort[ RadTI.GetPinIndex( Link.Port ) ] = RadTI.GetLink( "ExtraAxisStop," + Link.Arg );
        }
		
		/// <summary>
		/// Gathers the output pins for one extra-axis direction; several ports for one Arg are ORed
		/// into the same slot.
		/// </summary>
		private void ExtraAxisPin( Link Link , Flag Flag )
        {
            if ( Flag != Flag.Set ) return;
            
            if ( Math.Abs( Link.Arg ) > 4 ) return ;

			myExtraAxisPin[ Link.Arg + 4 ] |= Link.Port ;
        }
		
		/// <summary>
		/// Stop handler bound to the sensor inputs: pressing or releasing it drives every
		/// extra-axis output through the zero path of SetExtraAxis.
		/// </summary>
		private void ExtraAxisStop( Link Link , Flag Flag )
		{
			switch( Flag )
			{
				case Flag.Enabled :
				{
					Link.Enabled = true ;
					
					return ;
				}
				case Flag.Down :
				{
					SetExtraAxis( 0 );

					return ;
				}
				case Flag.Up :
				{
					SetExtraAxis( 0 );
					
					return ;
				}
				
			}
		}
		
		/// <summary>
		/// Jog button for one extra-axis direction, Arg being a signed direction from -4 to 4, used
		/// as slot 4 + Arg.
		/// </summary>
		private void ExtraAxis( Link Link , Flag Flag )
		{
			switch( Flag )
			{
				case Flag.Enabled :
				{
					int Index = 4 + Link.Arg ;

					// The button is disabled while that direction's sensor reads active. With NC
					// false it stays enabled only while the input bit is clear; with NC true only
					// while it is set. A slot without a sensor (mask 0) reads clear, so with NC
					// false it stays enabled.
					if ( ( ( RadPC.InPort & myExtraAxisSensorPin[ Index ] ) == 0 ) == myExtraAxisSensorPinNC[ Index ] ) return ;
					
					Link.Enabled = true ;
					
					return ;
				}
				case Flag.Get :
				{
					Link.Value = ( ( RadPC.OutPort & myExtraAxisPin[ 4 + Link.Arg ] ) != 0 ) ? 1 : 0 ;
					
					return ;
				}
				case Flag.Set :
				{
					// Set with a non-zero value drives direction Arg, and with zero stops all
					// extra-axis outputs, not only this one.
					SetExtraAxis( Link.Value == 0 ? 0 : Link.Arg );

					return ;
				}
				case Flag.Down :
				{
					SetExtraAxis( Link.Arg );

					return ;
				}
				case Flag.Up :
				{
					SetExtraAxis( 0 );
					
					return ;
				}
				case Flag.Initialize :
				{
					// Builds the union of every extra-axis output mask, which SetExtraAxis(0) uses
					// to stop them all at once; it has to run after the pin handlers have filled
					// myExtraAxisPin.
					myExraAxisPins = 0 ;
					
					for ( int i = 0 ; i < myExtraAxisPin.Length ; i ++ )
					{
						myExraAxisPins |= myExtraAxisPin[ i ] ;
					}

					return ;
				}
				
			}
		}
		
		/// <summary>
		/// Drives one extra-axis direction or stops them all. Arg must lie within -4..4, the slots
		/// the pin handlers fill.
		/// </summary>
		private void SetExtraAxis( int Arg )
		{
			if ( Arg != 0 )
			{
				// The opposite direction's pins go in the first argument and this direction's pins
				// in the second, so for Arg 2 slot 2 goes first and slot 6 second.
				RadPC.SetOutPort( myExtraAxisPin[ 4 - Arg ] , myExtraAxisPin[ 4 + Arg ] ) ;
			}
			else
			{
				// With Arg 0 the combined mask goes in the first argument, the same position the
				// opposite direction takes above.
				RadPC.SetOutPort( myExraAxisPins , 0 ) ;
			}
		}

		/// <summary>
		/// Shows the program text in the G-code editor and, when the editor is confirmed with
		/// non-empty text, loads that text as the new program.
		/// </summary>
		private void EditGCode( Link Link , Flag Flag )
        {
            switch ( Flag )
            {
                case Flag.Enabled:
                {
                    if ( ( RadPC.Status.Control & ( Driver.Controls.Homing |  Driver.Controls.Emergency ) ) != 0 ) return;
                    if ( ( RadPC.Status.Jog | RadPC.Status.Run ) != 0 ) return;
	                if ( ( RadPC.Status.Control & Driver.Controls.Running ) != 0 ) return;
                	
					Link.Enabled = true;
					
					return;
                }
                case Flag.Down :
                {
					Platform.Cursor = Cursors.WaitCursor;
                	
                    // GCode is reached through the type rather than the new form instance, so when
                    // the path has no block array the box keeps the text it held before.
                    GCodeForm G = new GCodeForm();
                    
                    if ( RadPC.MainPath.BlockArray != null )
                    {
                    	StringBuilder B = new StringBuilder();
                    	
                    	foreach ( string Line in ProgramLines() )
                    	{
	                    	B.AppendLine( Line );
                    	}
                    	
                        GCodeForm.GCode.Text = B.ToString();
                    }

					// Puts the caret on the selected block's line (its Index, where the reader set one), or on the empty
					// line after the last for the row after the path's last block; GetFirstCharIndexFromLine counts lines from zero, hence the minus one.
					if ( StaticController.RadTI.ToolPathBox.SelectedBlock > 0 )
					{
						int Block = StaticController.RadTI.GCodeBox.BlockNumber;
						GCodeForm.GCode.SelectionStart = ( Block > RadPC.MainPath.BlockCount ? GCodeForm.GCode.TextLength :
						GCodeForm.GCode.GetFirstCharIndexFromLine( ( RadPC.MainPath.BlockArray[ Block ].Index > 0 ? RadPC.MainPath.BlockArray[ Block ].Index : Block ) - 1 ) );
					}

					// Only a confirmed dialog with non-empty text replaces the program; a cancel
					// or an empty box leaves the loaded path untouched.
					if ( G.ShowDialog() == DialogResult.OK && GCodeForm.GCode.Text.Length > 0 )
					{
						StaticController.OpenText( GCodeForm.GCode.Text );
					}

					Platform.Cursor = Cursors.Default;

					return;
                }
            }
        }

    	/// <summary>
    	/// Shows a single report window, enabled only when no program is running and a tool path is
    	/// loaded.
    	/// </summary>
    	private void Report( Link Link , Flag Flag )
        {
            switch ( Flag )
            {
                case Flag.Enabled:
                {
	                if ( ( RadPC.Status.Control & Driver.Controls.Running ) != 0 ) return;
                    if ( RadPC.MainPath.Status == JalreRio.ToolPath.Statuses.Empty ) return;
                    
                    Link.Enabled = true;
                    
                    return;
                }
                case Flag.Down:
                {
                    // A closed form is no longer Created, so a new one is built; while the window
                    // still exists the same form is shown and focused again.
                    if ( RPTForm ==  null || ! RPTForm.Created )
                    {
                    	RPTForm = new ReportForm();
                    	// The report takes the keyboard focus; once it is gone, the main form takes it back
                    	// (under Mono the keys would otherwise reach no window).
                    	RPTForm.FormClosed += ( s , e ) => Platform.Focus();
                    }

					RPTForm.Show();
					RPTForm.Focus();

					return;
                }
            }
        }

        /// <summary>
        /// Writes the program lines to a file chosen in the save dialog, one per line.
        /// </summary>
        private void SaveFileDialog( Link Link, Flag Flag )
        {
            switch ( Flag )
            {
                case Flag.Enabled:
                {
                    if ( ( RadPC.Status.Control & ( Driver.Controls.Homing |  Driver.Controls.Emergency ) ) != 0 ) return;
                    if ( ( RadPC.Status.Jog | RadPC.Status.Run ) != 0 ) return;
	                if ( ( RadPC.Status.Control & Driver.Controls.Running ) != 0 ) return;
                    // Enabled only while idle and when the path has at least one block to write.
                    if ( RadPC.MainPath.BlockCount == 0 ) return;

                    Link.Enabled = true;
                    
                    return;
                }
                case Flag.Down:
                {
                    if ( mySaveFileDialog.ShowDialog() != DialogResult.OK ) return ;
                    
					Platform.Cursor = Cursors.WaitCursor;

					StreamWriter o = new StreamWriter( mySaveFileDialog.FileName );
					
					// The lines come from ProgramLines, the same source the G-code editor fills
					// its box from, so both show identical text.
					foreach ( string Line in ProgramLines() ) o.WriteLine( Line );
					o.Close();

					Platform.Cursor = Cursors.Default;

                    return;
                }
            }
        }
        
        /// <summary>
        /// Asks for a destination serial number and passes it, with a chosen .rcsf path, to Encode.
        /// </summary>
        private void SaveSecureFileDialog( Link Link, Flag Flag )
        {
            switch ( Flag )
            {
                case Flag.Enabled:
                {
                    if ( ( RadPC.Status.Control & ( Driver.Controls.Homing |  Driver.Controls.Emergency ) ) != 0 ) return;
                    if ( ( RadPC.Status.Jog | RadPC.Status.Run ) != 0 ) return;
	                if ( ( RadPC.Status.Control & Driver.Controls.Running ) != 0 ) return;
                    if ( RadPC.MainPath.BlockCount == 0 ) return;

                    Link.Enabled = true;
                    
                    return;
                }
                case Flag.Down:
                {
					ushort ControllerSerial = StaticController.RadPC.Serial ;
					
					// The code box is prefilled with this controller's own serial, so confirming
					// without editing targets the connected controller.
					MelneNex.Controls.CodeForm.Code = ControllerSerial.ToString();

					int Code ;
					
					// The entry must parse as an Int32 greater than zero; text, zero and negative
					// numbers end the command without a file dialog.
					if ( new MelneNex.Controls.CodeForm( "Destination Serial Number" , MainForm.Static.RightToLeft , MainForm.Static.Font  ).ShowDialog() == DialogResult.OK
						&& Int32.TryParse( MelneNex.Controls.CodeForm.Code , out Code ) && Code > 0 )
					{
						// The suggested name is the loaded file's name with its extension replaced
						// by .rcsf.
						MainForm.Static.SSF.FileName = Path.ChangeExtension( RadTI.FileName , ".rcsf" ) ;

						if ( MainForm.Static.SSF.ShowDialog() == DialogResult.OK )
						{
							MainForm.Static.Cursor = Cursors.WaitCursor;

							Encode( MainForm.Static.SSF.FileName , Code );

							MainForm.Static.Cursor = Cursors.Default;
						}
					}

					return;
                }
            }
        }

        /// <summary>
        /// Adds a port to the main output mask of interrupt slot |Arg|; -3 and 3 share a slot, and
        /// slots at or beyond myInterrupt.Length are ignored.
        /// </summary>
        private void InterruptPin( Link Link , Flag Flag )
        {
            if ( Flag != Flag.Set ) return;

			int Index = Math.Abs( Link.Arg ) ;
			
			if ( Index >= myInterrupt.Length ) return ;

			myInterruptPin[ Index ] |= Link.Port ;
        }

		/// <summary>
		/// Adds a port to the start-phase output mask of interrupt slot |Arg|.
		/// </summary>
		private void InterruptStartPin( Link Link , Flag Flag )
        {
            if ( Flag != Flag.Set ) return;

			int Index = Math.Abs( Link.Arg ) ;
			
			if ( Index >= myInterrupt.Length ) return ;

			myInterruptStartPin[ Index ] |= Link.Port ;
        }

        /// <summary>
        /// Adds a port to the start sensor mask of slot |Arg|; when several ports are given, the NC
        /// setting of the last one is kept for the whole mask.
        /// </summary>
        private void InterruptStartSensorPin( Link Link , Flag Flag )
        {
            if ( Flag != Flag.Set ) return;

			int Index = Math.Abs( Link.Arg ) ;
			
			if ( Index >= myInterrupt.Length ) return ;

			myInterruptStartSensorPin[ Index ] |= Link.Port ;
            myInterruptStartSensorNC [ Index ] =  Link.NC ;
        }

		/// <summary>
		/// Adds a port to the end-phase output mask of interrupt slot |Arg|.
		/// </summary>
		private void InterruptEndPin( Link Link , Flag Flag )
        {
            if ( Flag != Flag.Set ) return;

			int Index = Math.Abs( Link.Arg ) ;
			
			if ( Index >= myInterrupt.Length ) return ;

			myInterruptEndPin[ Index ] |= Link.Port ;
        }

        /// <summary>
        /// Adds a port to the end sensor mask of slot |Arg|; NC is overwritten by each call, as
        /// with the start sensor.
        /// </summary>
        private void InterruptEndSensorPin( Link Link , Flag Flag )
        {
            if ( Flag != Flag.Set ) return;

			int Index = Math.Abs( Link.Arg ) ;
			
			if ( Index >= myInterrupt.Length ) return ;

			myInterruptEndSensorPin[ Index ] |= Link.Port ;
            myInterruptEndSensorNC [ Index ] = Link.NC ;
        }

        /// <summary>
        /// Manual override for the interrupt outputs; the flag is one field shared by every slot,
        /// so switching it affects every interrupt handler.
        /// </summary>
        private void InterruptManual( Link Link , Flag Flag )
        {
            if ( Link == null ) return ;
            
			int Index = Math.Abs( Link.Arg ) ;
			
			if ( Index >= myInterrupt.Length ) return ;
			
            switch ( Flag )
            {
                case Flag.Enabled :
                {
                    Link.Enabled = true ;

                    return ;
                }
                case Flag.Set :
                {
                    // Setting manual mode makes SetInterrupt place all of the slot's output masks
                    // in the first argument, the off position, whatever myInterruptValue holds.
                    myInterruptManual = Link.Value == 0 ? false : true ;
					
                    SetInterrupt( Index ) ;

                    return ;
                }
                case Flag.Get :
                {
                    Link.Value = myInterruptManual ? 1 : 0 ;
                    
                    return ;
                }
                case Flag.Down :
                {
                    myInterruptManual = true ;
                    
                    Link.Value = 1 ;

                    SetInterrupt( Index ) ;
                    
                    return ;
                }
                case Flag.Up :
                {
                    // On release SetInterrupt runs again with manual off, so the pattern stored in
                    // myInterruptValue is restored on the outputs.
                    myInterruptManual = false ;
                    
                    Link.Value = 0 ;

                    SetInterrupt( Index ) ;
                    
					RadTI.Update( Updates.Indicators ) ;
                    
                    return ;
                }
                default :
                {
                    return ;
                }
            }
        }
        
        /// <summary>
        /// Runs a full interrupt cycle for slot |Arg|: state 1 drives the start outputs until the
        /// start sensor fires, state -1 then drives the end outputs until the end sensor fires, and
        /// state -2 ends the cycle.
        /// </summary>
        private void Interrupt( Link Link , Flag Flag )
        {
			int Index = Math.Abs( Link.Arg ) ;
			
			if ( Index >= myInterrupt.Length ) return ;
			
            switch ( Flag )
            {
                case Flag.Enabled:
                {
                	if ( ( RadPC.Status.Control & Driver.Controls.Online ) == 0 ) return;
                	// Enabled while online and neither on hold nor in emergency.
                	if ( ( RadPC.Status.Control & ( Driver.Controls.Hold | Driver.Controls.Emergency ) ) != 0 )   return;
                	
                	Link.Enabled = true;

                    return;
                }
                case Flag.Get :
                {
                    // Reads only the slot's main output mask, not the start or end masks.
                    Link.Value = ( RadPC.OutPort & myInterruptPin[ Index ] ) != 0 ? 1 : 0 ;

                    return;
                }
                case Flag.Set:
                {
                    // A Set is never treated as part of a running program, so its cycle finishes
                    // without calling RadPC.Run.
                    myInterruptInterrupt = false;
                    
					myInterruptValue = Link.Value == 0 ? 0 : 1;
					
                    SetInterrupt( Index ) ;

                    RadPC.SetTimer( Link );

                    return;
                }
                case Flag.Down:
                {
                    // Link.Interrupt records whether the press came from a running program; only
                    // then does the end of the cycle resume it with RadPC.Run.
                    myInterruptInterrupt = Link.Interrupt ;

                    // In manual mode the outputs are left alone, but the timer is still armed so
                    // the next tick can resume the program.
                    if( ! myInterruptManual )
                    {
						myInterruptValue = 1 ;

                    	SetInterrupt( Index ) ;
                    }

                    RadPC.SetTimer( Link );

                    return;
                }
                case Flag.Timer :
                {
					// In manual mode the first tick ends the cycle at once and resumes the program
					// when one was interrupted.
					if ( myInterruptManual )
					{
						RadPC.ClearTimer() ;
						
						if ( myInterruptInterrupt ) RadPC.Run() ;
						
						return ;
					}
					
					if ( myInterruptValue > 0 ) 
					{
						JalreRio.Driver.IOPin SensorPin = myInterruptStartSensorPin[ Index ] ;
						
						// A sensor reading that differs from its NC value means the start position
						// was reached. A slot without a start sensor (mask 0) moves on at the
						// first tick, so with no sensors 1 becomes -1 on the first tick and -2 on
						// the second.
						if ( SensorPin == 0 || RadPC.GetInPort( SensorPin ) != myInterruptStartSensorNC[ Index ] )
						{
							myInterruptValue = -1 ;
							
							SetInterrupt( Index ) ;
						}
							
					}
					else
					{
						// States 0 and below take this branch, so a Set with value 0 also finishes
						// as -2 at the next tick.
						JalreRio.Driver.IOPin SensorPin = myInterruptEndSensorPin[ Index ] ;
						
						if ( SensorPin == 0 || RadPC.GetInPort( SensorPin ) != myInterruptEndSensorNC[ Index ] )
						{
							// timeout
							
							RadPC.ClearTimer() ;
							
							// State -2 places the end and main masks in the first argument, which
							// ends the cycle on the outputs.
							myInterruptValue = -2 ;
							
							SetInterrupt( Index ) ;
							
							if ( myInterruptInterrupt )
							{
								RadPC.Run();
							}
							else if ( Link.Arg == 14 )
							{
								 // Without a pending program, the slot with Arg 14 also sets axis
								 // 0's location to zero when its cycle ends.
								 RadPC.Axes[ 0 ].Location = 0 ;
							}
							
							RadTI.Update( Updates.Indicators ) ;
						}
					}
					
					return;
                }
            }
        }

        /// <summary>
        /// Drives only the start phase of slot |Arg|; a negative Arg makes the button a stop that
        /// clears the phase instead.
        /// </summary>
        private void InterruptStart( Link Link , Flag Flag )
        {
			int Index = Math.Abs( Link.Arg ) ;
			
			if ( Index >= myInterrupt.Length ) return ;
			
            switch ( Flag )
            {
                case Flag.Enabled :
                {
                    if ( ( RadPC.Status.Control & Driver.Controls.Online ) == 0 ) return;
                    if ( ( RadPC.Status.Control & ( Driver.Controls.Hold | Driver.Controls.Emergency ) ) != 0 )   return;
                    if ( ( RadPC.Status.Run | RadPC.Status.Jog ) != 0 ) return ;
                    
					Link.Enabled = true;

                    return;
                }
                case Flag.Get :
                {
                    // Lit when either the start mask or the main mask of the slot is high.
                    Link.Value = ( RadPC.OutPort & ( myInterruptStartPin[ Index ] | myInterruptPin[ Index ] ) ) != 0
                    	? 1
                    	: 0 ;

                    return;
                }
                case Flag.Set :
                {
                    myInterruptInterrupt = false;
					
					myInterruptValue = Link.Value == 0 ? 0 : 1;

                    SetInterrupt( Index ) ;
                    
                    RadPC.SetTimer( Link ) ;

					RadTI.Update(Updates.All) ;

                    return ;
                }
                case Flag.Down:
                {
                	// A negative Arg sets state 0 without arming the timer, so it only puts the
                	// slot's outputs in the off position.
                	if ( Link.Arg < 0 )
                	{
                		myInterruptValue = 0;
                		
     					SetInterrupt( Index ) ;

                    	return ;
                	}

                    myInterruptInterrupt = Link.Interrupt ;

                    JalreRio.Driver.IOPin SensorPin = myInterruptStartSensorPin[ Index ] ;
					
                    // The start outputs are driven only when a start sensor exists and still reads
                    // its NC value, so the position is not yet reached. Otherwise nothing is
                    // switched, and the armed timer finishes the phase at its first tick.
                    if ( ! myInterruptManual && SensorPin != 0 && RadPC.GetInPort( SensorPin ) == myInterruptStartSensorNC[ Index ] )
                    {
						myInterruptValue = 1 ;

                    	SetInterrupt( Index ) ;
						
						RadTI.ProgressBar.SetText( "Interrupt Start" );
                    }

                    RadPC.SetTimer( Link ) ;
					
					RadTI.Update(Updates.All) ;

                    return;
                }
                // Releasing the button stops the timer and returns the slot to state 0 even in
                // mid-phase.
                case Flag.Up :
                {
					RadPC.ClearTimer();
					
					myInterruptValue = 0;
					
					SetInterrupt( Index );

					return ;
				}
                case Flag.Timer :
                {
                	// A tick for a negative Arg can only come from Set, which arms the timer for
                	// any Arg; it stops the timer and resumes the program.
                	if ( Link.Arg < 0 )
                	{
                		RadPC.ClearTimer();
                		
						RadPC.Run();
						
						return;
                	}
                	
                	if( myInterruptManual && myInterruptInterrupt )
                	{
                		RadPC.Run() ;

						return;
                	}
					
                    JalreRio.Driver.IOPin SensorPin= myInterruptStartSensorPin[ Index ] ;
					
                    // Once the sensor differs from its NC value, or there is no sensor, state 2
                    // places only the start mask in the first argument and leaves the end and main
                    // masks as they were.
                    if ( SensorPin == 0 || RadPC.GetInPort( SensorPin ) != myInterruptStartSensorNC[ Index ] )
                    {
                    	// timeout
                    	
						RadPC.ClearTimer() ;
						
						myInterruptValue = 2 ;
					
						SetInterrupt( Index ) ;

						if ( myInterruptInterrupt ) RadPC.Run();
                    }
                    
                    return;
                }
            }
        }

        /// <summary>
        /// Mirror of InterruptStart for the end phase, using state -1 while the end outputs are
        /// driven and -2 when the end sensor fires.
        /// </summary>
        private void InterruptEnd( Link Link , Flag Flag )
        {
            if ( Link == null ) return ;
            
			int Index = Math.Abs( Link.Arg ) ;
			
			if ( Index >= myInterrupt.Length ) return ;

            switch ( Flag )
            {
                case Flag.Enabled :
                {
                    if ( ( RadPC.Status.Control & Driver.Controls.Online ) == 0 ) return;
                    if ( ( RadPC.Status.Control & ( Driver.Controls.Hold | Driver.Controls.Emergency ) ) != 0 )   return;
                    if ( ( RadPC.Status.Run | RadPC.Status.Jog ) != 0 ) return ;

					Link.Enabled = true;

                    return;
                }
                case Flag.Get :
                {
                    // Lit when either the end mask or the main mask of the slot is high.
                    Link.Value = ( RadPC.OutPort & ( myInterruptEndPin[ Index ] | myInterruptPin[ Index ] ) ) != 0
                    	? 1
                    	: 0 ;

                    return;
                }
                case Flag.Set:
                {
                    myInterruptInterrupt = false;
                    
					// A non-zero Set starts the end phase with state -1; zero returns the slot to
					// the off pattern.
					myInterruptValue = Link.Value == 0 ? 0 : -1;

                    SetInterrupt( Index ) ;
                    
                    RadPC.SetTimer( Link );
                    
					RadTI.Update(Updates.All) ;

                    return;
                }
                case Flag.Down:
                {
                	// A negative Arg stops the timer and turns the slot off, acting as a stop
                	// button.
                	if ( Link.Arg < 0 )
                	{
                		RadPC.ClearTimer() ;
                		
                		myInterruptValue = 0;
                		
     					SetInterrupt( Index ) ;

                    	return ;
                	}

                    myInterruptInterrupt = Link.Interrupt ;

                    JalreRio.Driver.IOPin SensorPin = myInterruptEndSensorPin[ Index ] ;
                    
                    // As in InterruptStart, the end outputs are driven only while the end sensor
                    // still reads its NC value; with no sensor the first tick ends the phase.
                    if ( ! myInterruptManual && SensorPin != 0 && RadPC.GetInPort( SensorPin ) == myInterruptEndSensorNC[ Index ] )
                    {
						myInterruptValue = -1 ;

                    	SetInterrupt( Index ) ;

						RadTI.ProgressBar.SetText( "Interrupt End" );
                    }

                    RadPC.SetTimer( Link );
                    
					RadTI.Update(Updates.All) ;
					
                    return;
                }
                case Flag.Up :
                {
					RadPC.ClearTimer();
					
					myInterruptValue = 0;
					
					SetInterrupt( Index );
					
					return;
                }
                case Flag.Timer :
                {
                    // A tick for a negative Arg only resumes the program and leaves the timer
                    // running.
                    if ( Link.Arg < 0 )
                    {
                        RadPC.Run();

                        return;
                    }

                	if( myInterruptManual && myInterruptInterrupt )
                	{
                		RadPC.Run() ;

						return;
                	}
					
                    JalreRio.Driver.IOPin SensorPin= myInterruptEndSensorPin[ Index ] ;
                    
                    // The end sensor leaving its NC value, or a missing sensor, ends the phase
                    // with state -2, whose first argument holds the end and main masks.
                    if ( SensorPin == 0 || RadPC.GetInPort( SensorPin ) != myInterruptEndSensorNC[ Index ] )
                    {
                    	// timeout
                    	
						RadPC.ClearTimer() ;
						
						myInterruptValue = -2 ;
					
						SetInterrupt( Index ) ;

						if ( myInterruptInterrupt ) RadPC.Run() ;

                    	RadTI.Update( Updates.Indicators ) ;
                    }

                    return;
                }
            }
        }

        /// <summary>
        /// Turns myInterruptValue into outputs for one slot. The second argument of SetOutPort
        /// holds the masks that are driven, the first holds the masks released: 1 drives start and
        /// main and releases end, -1 drives end and releases start, 2 releases start only, -2
        /// releases end and main, and any other value releases all three.
        /// </summary>
        private void SetInterrupt( int Index )
        {
        	// Manual mode overrides the stored state and releases all three masks, so the state
        	// survives for when manual is switched off.
        	if ( myInterruptManual )
        	{
	            RadPC.SetOutPort( myInterruptEndPin[ Index ] | myInterruptStartPin[ Index ] | myInterruptPin[ Index ] , 0 );
	            
	            RadTI.Update( Updates.Indicators ) ;
        		
        		return ;
        	}
        	
        	switch ( myInterruptValue )
        	{
        		case 1 :
        			
        			RadPC.SetOutPort( myInterruptEndPin[ Index ] , myInterruptStartPin[ Index ] | myInterruptPin[ Index ] )  ;
        			
        			break ;

        		case 2 :
        			
        			RadPC.SetOutPort( myInterruptStartPin[ Index ] , 0 )  ;
        			
        			break ;

        		case -1 :
        			
        			RadPC.SetOutPort( myInterruptStartPin[ Index ] , myInterruptEndPin[ Index ] )  ;
        			
        			break ;

        		case -2 :
        			
        			RadPC.SetOutPort( myInterruptEndPin[ Index ] | myInterruptPin[ Index ], 0 )  ;
        			
        			break ;

        		default :
        			
        			RadPC.SetOutPort( myInterruptEndPin[ Index ] | myInterruptStartPin[ Index ] | myInterruptPin[ Index ] , 0 )  ;
        			
        			break ;
        	}
        	
        	RadTI.Update( Updates.Indicators ) ;
        }

        
        /// <summary>
        /// Fills a label with one line of the tool-path report, the link's text followed by entry
        /// Arg, such as Arg 2 showing Text plus ToolPathReport[2].
        /// </summary>
        private void ToolPathReport( Link Link, Flag Flag )
        {
            switch ( Flag )
            {
                case Flag.Enabled :
                {
                    Link.Enabled = true;

                    return;
                }
                case Flag.Get :
                {
                    // Without a parent control there is no label to write to, so nothing happens.
                    if ( Link.Parent == null ) return;
                    
					// An Arg outside the report array shows "Error" after the link text instead of
					// throwing.
					Link.Parent.Text = Link.Text + ( ( Link.Arg >= 0 &&  Link.Arg < RadTI.ToolPathReport.Length )
						? RadTI.ToolPathReport[ Link.Arg ]
						    : "Error" ) ;

                    return ;
                }
            }
        }
        
        /// <summary>
        /// Selects which stored file record is active; records live under the machine's "File"
        /// registry key, with the data under its "Records" subkey.
        /// </summary>
        private void File( Link Link, Flag Flag )
        {
            switch ( Flag )
            {
                case Flag.Initialize :
                {
                	// Initialize creates both registry keys, so it must run before any Set or Save
                	// uses File_Reg or File0_Reg.
                	File_Reg = RadTI.Machine.CreateSubKey( "File" );
					
                    // The active record defaults to 0 when no ActiveFile value has been stored
                    // yet.
                    myActiveFile = DalleRa.Registry.GetInt( File_Reg , "ActiveFile" , 0 );
					
                    File0_Reg = File_Reg.CreateSubKey( "Records" );

                    LoadFile();

					return;
                }
                case Flag.Get :
                {
                    Link.Value = Link.Arg == myActiveFile ? 1 : 0;

                    return;
                }
                case Flag.Enabled:
                {
                    // The link always reports itself as disabled, so it serves only for display
                    // and programmatic Set.
                    Link.Enabled = false;

                    return;
                }
                case Flag.Set:
                {
                    // Choosing the record already active does nothing, so the current data is not
                    // saved and reloaded needlessly.
                    if ( Link.Arg != myActiveFile )
                    {
                        // SaveFile runs while myActiveFile still holds the old record, so the
                        // current data is written back before the new record is loaded.
                        SaveFile();

                        myActiveFile = Link.Arg;

                        LoadFile();

                        Link.Command.Changed = true;

                        RadTI.Update( Updates.File );
                    }
                    return;
                }
                case Flag.Save :
                {
                    // Save stores the active index as well as the record data, so the same record
                    // is chosen again at the next Initialize.
                    DalleRa.Registry.SetInt( File_Reg , "ActiveFile" , myActiveFile );

                    SaveFile();
                    
                    return ;
                }
            }
        }
    }
}
