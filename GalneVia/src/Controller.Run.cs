/*
 * Handles the machine's operator controls (hold, tab, program launch, ready, brake, limits,
 * window, exit, displacement and run buttons), each as a method taking a Link and a Flag and
 * acting on which Flag arrives. Under Enabled a handler sets Link.Enabled to true only after every
 * check passes; an early return leaves it unchanged. Get copies state into Link.Value, Set applies
 * Link.Value, and Down and Up handle press and release. Timer handles callbacks armed with
 * RadPC.SetTimer, and Initialize reads the stored settings. Fields are shared across handlers: the
 * pin handlers build the bit masks that Ready and Brake drive, and DisplaceAndInvoke fills the
 * location and link that Displace and its own Timer case use later. Displace builds a move in
 * DisplaceTP and runs it, while Run starts RadPC.MainPath and records RunDirection so that its
 * Timer case and IndirectRun can start it again.
 */
using System;
using System.Windows.Forms;

using JalreRio;
using DalleRa;
using DalleRa.Tools;
using static DalleRa.Interface;

namespace GalneVia
{
	public partial class Controller
    {
		#region Device Links

		/// <summary>
		/// The hold state is read from Link.Command.TempBool, which Run also checks on myHoldRun. A
		/// nonzero Set or a Down stops the controller, then passes false to SeveralLink over
		/// myHoldRunLinks. A zero Set or an Up passes true and shows the Cleared text.
		/// </summary>
		private void HoldRun(Link Link, Flag Flag)
		{
			switch (Flag)
			{
				case Flag.Enabled:
					// When RadTI.Safty is false this returns before setting Link.Enabled, so the
					// hold control cannot be used.
					if (!RadTI.Safty) return;
					Link.Enabled = true;
					break;
				case Flag.Get:
					Link.Value = Link.Command.TempBool ? 1 : 0;
					break;
				case Flag.Set:
					// Any nonzero value counts as holding, so 1 and 2 act the same.
					if (Link.Value != 0)
					{
						RadPC.Stop();
						SeveralLink(Link, myHoldRunLinks, false);
						RadTI.ProgressBar.SetText(MSG("Hold Run") + " " + Link.Text);
					}
					else
					{
						SeveralLink(Link, myHoldRunLinks, true);
						RadTI.ProgressBar.SetText(MSG("Hold Run") + " " + MSG("Cleared") + " " + Link.Text);
					}
					RadTI.Update(Updates.Status);
					break;
				case Flag.Down:
					RadPC.Stop();
					SeveralLink(Link, myHoldRunLinks, false);
					RadTI.ProgressBar.SetText(MSG("Hold Run") + " " + Link.Text);
					RadTI.Update(Updates.Status);
					break;
				case Flag.Up:
					SeveralLink(Link, myHoldRunLinks, true);
					RadTI.ProgressBar.SetText(MSG("Hold Run") + " " + MSG("Cleared") + " " + Link.Text);
					RadTI.Update(Updates.Status);
					break;
			}
		}
		/// <summary>
		/// Works like HoldRun but uses myHoldPreRunLinks and myHoldPreRun. Set acts in any path
		/// state, while Down and Up are ignored unless RadPC.MainPath.Status is First.
		/// </summary>
		private void HoldPreRun(Link Link, Flag Flag)
		{
			switch (Flag)
			{
				case Flag.Enabled:
					if (!RadTI.Safty) return;
					Link.Enabled = true;
					break;
				case Flag.Get:
					Link.Value = Link.Command.TempBool ? 1 : 0;
					break;
				case Flag.Set:
					if (Link.Value != 0)
					{
						RadPC.Stop();
						SeveralLink(Link, myHoldPreRunLinks, false);
						RadTI.ProgressBar.SetText(MSG("Hold PreRun") + " " + Link.Text);
					}
					else
					{
						SeveralLink(Link, myHoldPreRunLinks, true);
						RadTI.ProgressBar.SetText(MSG("Hold PreRun") + " " + MSG("Cleared") + " " + Link.Text);
					}
					RadTI.Update(Updates.Status);
					break;
				case Flag.Down:
					if (RadPC.MainPath.Status != ToolPath.Statuses.First) return;
					RadPC.Stop();
					SeveralLink(Link, myHoldPreRunLinks, false);
					RadTI.ProgressBar.SetText(MSG("Hold PreRun") + " " + Link.Text);
					RadTI.Update(Updates.Status);
					break;
				case Flag.Up:
					if (RadPC.MainPath.Status != ToolPath.Statuses.First) return;
					SeveralLink(Link, myHoldPreRunLinks, true);
					RadTI.ProgressBar.SetText(MSG("Hold PreRun") + " " + MSG("Cleared") + " " + Link.Text);
					RadTI.Update(Updates.Status);
					break;
			}
		}

		#endregion

		#region Buttons

		/// <summary>
		/// Link.Value counts tabs from 1 while RadTI.ActiveTab counts from 0: ActiveTab 0 reads as
		/// 1, Set with 3 selects ActiveTab 2, and Down with Arg 1 selects ActiveTab 0.
		/// </summary>
		private void OpenTab(Link Link, Flag Flag)
		{
			switch (Flag)
			{
				case Flag.Enabled:
					Link.Enabled = true;
					break;
				case Flag.Get:
					Link.Value = RadTI.ActiveTab + 1;
					break;
				case Flag.Set:
					RadTI.ActiveTab = (int)Link.Value - 1;
					break;
				case Flag.Down:
					RadTI.ActiveTab = Link.Arg - 1;
					break;
			}
		}

		/// <summary>
		/// Initialize stores the full path of the "File" registry entry, or an empty name when no
		/// file exists there. Enabled then needs a non-empty name and no jog or run bits in the
		/// controller status.
		/// </summary>
		private void OpenProgram(Link Link, Flag Flag)
		{
			switch (Flag)
			{
				case Flag.Enabled:
					if (myOpenProgramName.Length == 0) return;
					if ((RadPC.Status.Jog | RadPC.Status.Run) != 0) return;
					Link.Enabled = true;
					break;
				case Flag.Down:
                    // The main form is disabled only while Process.Start runs. Start returns
                    // without waiting for the launched program to exit, so the form is enabled
                    // again straight away.
                    Platform.Enabled = false;
                    System.Diagnostics.Process p = new System.Diagnostics.Process();
                    p.StartInfo = new System.Diagnostics.ProcessStartInfo(myOpenProgramName);
                    p.Start();
					Platform.Enabled = true;
					break;
				case Flag.Initialize:
					myOpenProgramName = Registry.GetStr(MainForm.Machine, "File", "");
					// The existence check resolves a relative name against the startup folder,
					// while an absolute path is kept as stored. An empty name keeps the button disabled.
					if (!System.IO.File.Exists(System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, myOpenProgramName)))
					{
						myOpenProgramName = "";
						break;
					}
					// Path.Combine returns its second argument unchanged when that argument is
					// rooted. A relative name such as tool.exe therefore becomes StartupPath
					// joined with tool.exe.
					myOpenProgramName = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, myOpenProgramName);
					break;
			}
		}

		#region Initialize

        /// <summary>
        /// Each Set ORs this link's Port bits into myReadyPin, so several ready links build one
        /// mask. No bits are ever removed here. Ready sends the mask together with myBrakePin.
        /// </summary>
        private void ReadyPin(Link Link, Flag Flag)
        {
            if (Flag != Flag.Set) return;
			myReadyPin |= Link.Port;
        }

        /// <summary>
        /// Down sends the ready and brake masks as the second argument of SetOutPort, and Up sends
        /// them as the first. Brake's Set uses the same two forms for nonzero and zero values.
        /// </summary>
        private void Ready(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Enabled:
                    Link.Enabled = true;
                    break;
                case Flag.Down:
					RadPC.SetOutPort(0, myReadyPin | myBrakePin);
                    // Any pending timer callback is cleared before the start-up checks, so a
                    // leftover timer does not fire during them.
                    RadPC.ClearTimer();
                    if (!RadTI.EditMode)
                    {
                        if (InitTools != null) InitTools();
                        if (Heads != null)
                        {
                            // The stored head is clamped to 1..4 (0 becomes 1, 7 becomes 4), and
                            // SelectedHead is zeroed first. C_SHead is therefore always called
                            // with a value other than the current SelectedHead.
                            int myspindle = SelectedHead;
                            SelectedHead = 0;
                            C_SHead(Math.Max(1, Math.Min(4, myspindle)));
                        }
                        // ConditionOK starts true and is cleared by any failed check below. While
                        // it is false, Run's Enabled and Down cases refuse to start.
                        ConditionOK = true;
                        if (TL.TimeLockActivated())
                        {
                            // On hardware version 40 the text is TL.WorkValue divided by 3600 with
                            // "H" appended, so 7200 shows "2H". On other hardware it is the first
                            // entry of TL.GetTimeLocks() in yyyy/MM/dd form.
                            string D = (RadPC.HardwareVersion == 40) ? (TL.WorkValue / 3600) + "H" : TL.GetTimeLocks()[0].Date.ToString("yyyy/MM/dd");
                            RadTI.ProgressBar.SetError(MSG("Date condition deadline.") + " (" + D + ")", ProgBar.Errors.Some);
                            // The outcome of the condition key form replaces ConditionOK, so only
                            // that form can let the operator continue past this point.
                            ConditionOK = RadTI.OpenConditionKeyForm();
                        }
                        if (TL.TimeLockExist)
                        {
                            // The clock and battery checks are independent. Both can show a stop
                            // message, and each one clears ConditionOK.
                            if (TL.ClockError)
                            {
                                string msg = MSG("Internal clock error.");
                                StaticInterface.ProgressBar.SetError(msg, ProgBar.Errors.Tampering);
                                System.Windows.Forms.MessageBox.Show(msg, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                ConditionOK = false;
                            }
                            if (TL.BattryError)
                            {
                                string msg = MSG("Battry error.");
                                StaticInterface.ProgressBar.SetError(msg, ProgBar.Errors.Tampering);
                                System.Windows.Forms.MessageBox.Show(msg, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                ConditionOK = false;
                            }
                        }
                        // Homing is invoked automatically only when FirstGoHome is set and every
                        // condition above passed.
                        if (FirstGoHome && ConditionOK) RadTI.InvokeCommand("Home", Flag.Down, 1000);
                    }
                    RadTI.Update(Updates.Status);
                    break;
                case Flag.Up:
					RadPC.SetOutPort(myReadyPin | myBrakePin, 0);
                    RadTI.Update(Updates.Status);
                    break;
            }
        }
		/// <summary>
		/// Builds myBrakePin the same way ReadyPin builds myReadyPin, by ORing Port bits on each
		/// Set.
		/// </summary>
		private void BrakePin(Link Link, Flag Flag)
		{
			if (Flag != Flag.Set) return;
			myBrakePin |= Link.Port;
		}
		/// <summary>
		/// Get returns 1 when any brake bit is set in RadPC.OutPort. For Down, Arg 1 gives the
		/// nonzero Set form, Arg 2 flips the brake bits in OutPort with XOR, and any other Arg
		/// gives the zero Set form.
		/// </summary>
		private void Brake(Link Link, Flag Flag)
		{
			switch (Flag)
			{
				case Flag.Enabled:
					Link.Enabled = true;
					break;
				case Flag.Get:
					Link.Value = ((RadPC.OutPort & myBrakePin) == 0) ? 0 : 1;
					break;
				case Flag.Set:
					if (Link.Value == 0) RadPC.SetOutPort(myBrakePin, 0); else RadPC.SetOutPort(0, myBrakePin);
					break;
				case Flag.Down:
					if (Link.Arg == 1) RadPC.SetOutPort(0, myBrakePin);
					else if (Link.Arg == 2) RadPC.OutPort ^= myBrakePin;
					else RadPC.SetOutPort(myBrakePin, 0);
					RadTI.Update(Updates.All);
					break;
				case Flag.Up:
					// Up goes back to the zero Set form except for Arg 2, so Arg 1 lasts only
					// while the button is held and Arg 2 keeps the toggled state. For example,
					// OutPort 0b0100 with brake mask 0b0100 becomes 0 after a toggle and stays 0
					// on release.
					if (Link.Arg != 2) RadPC.SetOutPort(myBrakePin, 0);
					RadTI.Update(Updates.All);
					break;
			}
		}
		/// <summary>
		/// Applies only on Set, when RadTI.Safty is true and Link.Index is not negative. A negative
		/// Arg sets the axis's negative limit pin and NC flag, while zero or a positive Arg sets
		/// the positive ones.
		/// </summary>
		private void LimitPin(Link Link, Flag Flag)
		{
			if (Flag != Flag.Set) return;
            if (!RadTI.Safty) return;
			if (Link.Index < 0) return;
			Axis A = RadPC.Axes[Link.Index];
			if (Link.Arg < 0)
			{
				A.NLimitPinNC = Link.NC;
				A.NLimitPin = Link.Port;
			}
			else
			{
				A.PLimitPinNC = Link.NC;
				A.PLimitPin = Link.Port;
			}
		}

		private void Minimize(Link Link, Flag Flag)
		{
			switch (Flag)
			{
				case Flag.Enabled:
					Link.Enabled = true;
					break;
				// Restoring from Minimized always goes to Maximized, whatever the window state was
				// before it was minimized.
				case Flag.Down:
					if (Platform.WindowState == FormWindowState.Minimized)
						Platform.WindowState = FormWindowState.Maximized;
					else
						Platform.WindowState = FormWindowState.Minimized;
					break;
			}
		}
		#endregion

		private void Exit(Link Link, Flag Flag)
		{
			switch (Flag)
			{
				case Flag.Enabled:
					// Exit is offered only when no axis is jogging or running and the controller
					// is neither homing nor running.
					if ((RadPC.Status.Jog | RadPC.Status.Run) != 0) return;
					if ((RadPC.Status.Control & (Driver.Controls.Homing | Driver.Controls.Running)) != 0) return;
					Link.Enabled = true;
					break;
				case Flag.Down:
					// Pending window messages are handled first, so any confirmation box appears
					// after the click has been fully processed.
					Application.DoEvents();
					if ((RadPC.Status.Control & Driver.Controls.Simulation) == 0)
					{
                        if (_ExitMessage != null && _ExitMessage.Length > 0)
                            if (MessageBox.Show(_ExitMessage, MainForm.MachineName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                                return;
						// Outside simulation, all output bits are cleared before the form is
						// disabled. Answering No to the exit message returns before any of this
						// happens.
						RadPC.OutPort = 0;
						Interface.Platform.Cursor = Cursors.WaitCursor;
						Application.DoEvents();
						Platform.Enabled = false;
					}
					if ((RadPC.Status.Control & Driver.Controls.Online) != 0)
					{
						// When online, closing is left to the Timer case, and the form stays
						// disabled until then.
						RadPC.SetTimer(Link);
						return;
					}
					// Mono closes no disabled form.
					Platform.Enabled = true;
					Platform.Close();
					break;
				case Flag.Timer:
					// Once Link.Time passes 100, the timer is cleared first so no further callback
					// arrives, then the form is re-enabled and closed.
					if (Link.Time > 100)
					{
						RadPC.ClearTimer();
						Platform.Enabled = true;
						Platform.Close();
					}
					break;
			}
		}
		/// <summary>
		/// With a non-null Link, this copies Location into myDisplaceLocation, so Location must be
		/// no longer than that array. It also stores the link and flag to replay. Interrupt is set
		/// during the invoke because Displace's Enabled check skips the Running test only when
		/// Interrupt is true.
		/// </summary>
		private void DisplaceAndInvoke(double[] Location, Link Link, Flag Flag)
		{
			if (Link != null)
			{
				RadPC.ClearTimer();
				for (int I = 0; I < Location.Length; I++) myDisplaceLocation[I] = Location[I];
				myDisplaceAndInvokeLink = Link;
				myDisplaceAndInvokeFlag = Flag;
				myDisplace.Interrupt = true;
				RadTI.InvokeCommand(myDisplace, true, 5);
				myDisplace.Interrupt = false;
			}
		}
		/// <summary>
		/// Down and Timer both schedule myDisplaceAndInvokeLink with the flag stored by the
		/// overload above, to fire after 100. The stored link is used, not the Link that arrived
		/// here.
		/// </summary>
		private void DisplaceAndInvoke(Link Link, Flag Flag)
		{
			switch (Flag)
			{
				case Flag.Enabled:
					Link.Enabled = true;
					break;
				case Flag.Down:
					RadPC.SetTimer(myDisplaceAndInvokeLink, 100, (int)myDisplaceAndInvokeFlag);
					break;
				case Flag.Timer:
					RadPC.SetTimer(myDisplaceAndInvokeLink, 100, (int)myDisplaceAndInvokeFlag);
					break;
			}
		}
		/// <summary>
		/// Enabled first checks that the controller is online or simulating, free of alarms and
		/// holds, homed when homing is required, and not jogging, running or on a limit. It then
		/// picks a target by Arg and disables the button if every axis is already within one Step
		/// of it. For example, with Step 0.01, an axis at 10.005 aimed at 10 counts as arrived.
		/// </summary>
		private void Displace(Link Link, Flag Flag)
		{
			ToolPath P = RadPC.MainPath;
            double[] Location;

            switch (Flag)
            {
                case Flag.Enabled:
					#region Ability To Displacing
					if ((RadPC.Status.Control & (Driver.Controls.Online | Driver.Controls.Simulation)) == 0) return;
                    if ((RadPC.Status.Control & (Driver.Controls.Emergency | Driver.Controls.AxesAlarm | Driver.Controls.Hold)) != 0) return;
                    if (myHomeNecessary != 0 && (RadPC.Status.Control & Driver.Controls.HomeDone) == 0) return;
                    if (!Link.Interrupt && (RadPC.Status.Control & Driver.Controls.Running) != 0) return;
					if ((RadPC.Status.Jog | RadPC.Status.Run | RadPC.Status.LimitN | RadPC.Status.LimitP) != 0) return;
					if ((RadPC.Status.Enabled & DisplaceTP.AxesMask) != DisplaceTP.AxesMask) return;
					Link.Enabled = true;
					#endregion
					switch (Link.Arg)
					{
						case -1:
							#region Park
							Location = P.Location;
							for (int I = 0; I < P.AxisCount; I++)
							{
								Axis A = P.Axes[I];
								// Any axis at least one Step away returns here with Link.Enabled
								// still true. Only a full pass reaches the line that disables the
								// button.
								if (Math.Abs(A.Location - Location[I]) >= A.Step) return;
							}
							#endregion
							break;
						case 1:
							#region GotoWork
							Location = (double[])P.Reference.Clone();
							for (int I = 0; I < P.AxisCount; I++)
							{
								Axis A = P.Axes[I];
								double loc = Location[I];

								// For GotoWork, the Z target is raised by KeepZUp but capped at
								// MaxCourse. For example, reference 5, KeepZUp 20 and MaxCourse 22
								// give 22. Down applies the same rule.
								if (A.Name == "Z" && KeepZUp > 0)
									loc = Math.Min(loc + KeepZUp, A.MaxCourse);

								if (Math.Abs(A.Location - loc) >= A.Step) return;
							}
							#endregion
							break;
						case 2:
							#region Saved
                            for (int I = 0; I < P.AxisCount; I++)
							{
								Axis A = P.Axes[I];
								if (Math.Abs(A.Location - myDisplaceLocation[I]) >= A.Step) return;
							}
							#endregion
							break;
						case 3:
							#region Jog
                            for (int I = 0; I < P.AxisCount; I++)
							{
								Axis A = P.Axes[I];
								if (Math.Abs(A.Location - myJogLocation[I]) >= A.Step) return;
							}
							#endregion
							break;
						case 4:
							#region Park
                            for (int I = 0; I < P.AxisCount; I++)
							{
								Axis A = P.Axes[I];
								if (Math.Abs(A.Location - myPark[I]) >= A.Step) return;
							}
							#endregion
							break;
						case 14:
							#region Temporal
                            for (int I = 0; I < P.AxisCount; I++)
							{
								Axis A = P.Axes[I];
								if (Math.Abs(A.Location - myTempLocation[I]) >= A.Step) return;
							}
							#endregion
							break;
						case 5:
							#region DisplaceAndInvoke
                            for (int I = 0; I < P.AxisCount; I++)
							{
								Axis A = P.Axes[I];
								if (Math.Abs(A.Location - myDisplaceLocation[I]) >= A.Step) return;
							}
							#endregion
							break;
						default:
							#region GotoHome
                            // The default case compares every axis of the path with its
                            // HomeLocation.
                            foreach (Axis A in P.Axes)
							{
								if (Math.Abs(A.Location - A.HomeLocation) >= A.Step) return;
							}
							#endregion
							break;
					}
					Link.Enabled = false;
					break;
				case Flag.Down:
					#region Displacing
                    // DoAfterDisplaceEvent is reset for every move and set again only by case 14.
                    DoAfterDisplaceEvent = false;
					switch (Link.Arg)
					{
						case -1:
							#region Park
							// Rn is indexed by machine axis through Axis.Index, while Location is
							// indexed by position within the path.
							double[] Rn = (double[])(RadPC.Location.Clone());
							Location = P.Location;
							for (int I = 0; I < P.AxisCount; I++) Rn[P.Axes[I].Index] = Location[I];
							RadPC.WrapNear(Rn);
                            RadTI.ProgressBar.SetText(_Displacing);
							#endregion
							break;
						case 1:
							#region GotoWork
							if (!CheckReference(true)) return;
							Rn = (double[])(RadPC.Location.Clone());
							Location = (double[])P.Reference.Clone();
							for (int I = 0; I < P.AxisCount; I++) 
							{
								Axis A = P.Axes[I];
								if (A.Name == "Z" && KeepZUp > 0)
									Location[I] = Math.Min(Location[I] + KeepZUp, A.MaxCourse);
									
								Rn[A.Index] = Location[I];
							}
							RadPC.WrapNear(Rn);
                            RadTI.ProgressBar.SetText(_GotoWork);
							#endregion
							break;
						case 2:
							#region Saved
							Location = myDisplaceLocation;
                            RadTI.ProgressBar.SetText(_Displacing);
							#endregion
							break;
						case 3:
							#region Jog
							Location = myJogLocation;
                            RadTI.ProgressBar.SetText(_Displacing);
							#endregion
							break;
						case 4:
							#region Park
							// Location refers to the myPark array itself, so clamping changes
							// myPark in place. For example, 520 on an axis with course 0..500
							// becomes 500.
							Location = myPark;
							for (int I = 0; I < P.AxisCount; I++)
								Location[I] = Math.Min(Math.Max(Location[I], P.Axes[I].MinCourse), P.Axes[I].MaxCourse);
							RadPC.WrapNear(Location);
                            RadTI.ProgressBar.SetText(_Park);
							#endregion
							break;
						case 14:
							#region Temporal
                            DoAfterDisplaceEvent = true;
							Location = myTempLocation;
							RadPC.WrapNear(Location);
                            RadTI.ProgressBar.SetText(_Park);
							#endregion
							break;
						case 5:
							#region DisplaceAndInvoke
							Location = myDisplaceLocation;
                            RadTI.ProgressBar.SetText(_Displacing);
							#endregion
							break;
						default:
							#region GotoHome
							// This home target has RadPC.AxisCount entries taken from RadPC.Axes.
							// The loops below read it by DisplaceTP axis position.
							Location = new double[RadPC.AxisCount];
							for (int I = 0; I < RadPC.AxisCount; I++) Location[I] = RadPC.Axes[I].HomeLocation;
							RadPC.WrapNear(Location);
                            RadTI.ProgressBar.SetText(_GotoZero);
							#endregion
							break;
					}
					#region Add 'Into And Out'
					for (int I = 0; I < DisplaceTP.AxisCount; I++)
					{
						Axis A = DisplaceTP.Axes[I];
                        if (myDisplaceRoundtrip[I])
                        {
                            // On the axis at RadTI.PZIndex, when mySafeZ is positive, the
                            // round-trip height is the larger of the current position and mySafeZ
                            // plus the reference, clamped to the course. For example, Z at 3 with
                            // mySafeZ 10 and reference 2 goes to 12.
                            if (RadTI.PZIndex == I && mySafeZ > 0) {
                                myRountTripLocation[I] = Math.Min(A.MaxCourse, Math.Max(A.MinCourse, Math.Max(A.Location, mySafeZ + P.Reference[I])));
                            }
                            else {
                                // Other round-trip axes go to the course end on their home side.
                                // If that end lies beyond Extream in absolute value, 0 is used
                                // instead.
                                double pos  = A.HomeDirection == Driver.Directions.Positive ? A.MaxCourse : A.MinCourse;
                                if (Math.Abs(pos) > Extream) pos = 0;
                                myRountTripLocation[I] = pos;
                            }
                        }

						// Setting each Reference to the axis's current position makes the relative
						// lines below start from where the machine now stands.
						DisplaceTP.Reference[I] = DisplaceTP.Axes[I].Location;
					}
					DisplaceTP.Traverse = P.Traverse;
					DisplaceTP.Feed = P.Feed;
					DisplaceTP.Acceleration = RadTI.myTraverseAcceleration;
					double[] Ln = new double[P.AxisCount];
					// MinLineLength is replaced only while lines are added, and the saved value is
					// restored after End.
					double OldMinLineLength = RadPC.MinLineLength;
					RadPC.MinLineLength = double.MinValue;
					DisplaceTP.Begin();
					bool NeedIntoAndOut = false;
					// Only axes without a round trip decide whether the detour is needed. Each one
					// must move more than its Step for it to count.
					for (int I = 0; I < DisplaceTP.AxisCount; I++)
                        if(!myDisplaceRoundtrip[I])
							NeedIntoAndOut |= Math.Abs(Location[I] - DisplaceTP.Reference[I]) > DisplaceTP.Axes[I].Step;
					// With a detour, three relative lines are built: round-trip axes out, other
					// axes to the target, then round-trip axes from their round-trip position to
					// the target. For example, with Z round-trip 50, Z at 5 and target 5, and X
					// going from 0 to 100, the lines are (0,+45), (100,0), (0,-45).
					if (NeedIntoAndOut)
					{
						for (int I = 0; I < DisplaceTP.AxisCount; I++)
						{
							Ln[I] = myDisplaceRoundtrip[I] ? myRountTripLocation[I] - DisplaceTP.Reference[I] : 0;
						}
						DisplaceTP.AddRLine(Ln, true, "");
						for (int I = 0; I < DisplaceTP.AxisCount; I++)
						{
							if (myDisplaceRoundtrip[I])
								Ln[I] = 0;
							else
								Ln[I] = Location[I] - DisplaceTP.Reference[I];
						}
						DisplaceTP.AddRLine(Ln, true, "");
						for (int I = 0; I < DisplaceTP.AxisCount; I++)
						{
							if (myDisplaceRoundtrip[I])
								Ln[I] = Location[I] - myRountTripLocation[I];
							else 
								Ln[I] = 0;
						}
					}
					else
					{
						for (int I = 0; I < DisplaceTP.AxisCount; I++)
						{
							Ln[I] = Location[I] - DisplaceTP.Reference[I];
						}
					}
					// This adds either the third line of the detour or the single direct line
					// built in the else branch.
					DisplaceTP.AddRLine(Ln, true, "");

					// Arg 5 appends the MC_DisplaceAndInvoke interrupt, and any negative Arg
					// appends MC_Run. Other arguments end the move with no interrupt.
					if(Link.Arg == 5) DisplaceTP.AddInterrupt(MC_DisplaceAndInvoke, "");
					else if (Link.Arg < 0) DisplaceTP.AddInterrupt(MC_Run, "");

					DisplaceTP.End();
					RadPC.MinLineLength = OldMinLineLength;

					RadPC.Run(DisplaceTP, Driver.PathDirections.Forward);
					#endregion
					#endregion
					break;
			}
		}

		private void Run(Link Link, Flag Flag)
		{
			ToolPath P = RadPC.MainPath;
			// Arguments of 3 or -3 mark runs that are not normal runs, and a null Link counts as a
			// normal run.
			bool IsRun = Link == null || Math.Abs(Link.Arg) != 3;

			switch (Flag)
			{
				case Flag.Enabled:
					#region Ability To Running
					if ((RadPC.Status.Control & (Driver.Controls.Online | Driver.Controls.Simulation)) == 0) return;
					if ((RadPC.Status.Control & (Driver.Controls.Emergency | Driver.Controls.AxesAlarm | Driver.Controls.Hold)) != 0) return;
                    if (myHomeNecessary != 0 && (RadPC.Status.Control & Driver.Controls.HomeDone) == 0) return;
                    // For single steps (Arg 2 or -2) the Run bits are left out of the check, so
                    // the button stays usable while moving and Down can stop the motion. Only bits
                    // within P.AxesMask count.
                    if ((((Math.Abs(Link.Arg) == 2) ? RadPC.Status.Jog | RadPC.Status.LimitN | RadPC.Status.LimitP : RadPC.Status.Jog | RadPC.Status.Run | RadPC.Status.LimitN | RadPC.Status.LimitP) 
                        														& P.AxesMask) != 0) return;
					if ((RadPC.Status.Enabled & P.AxesMask) != P.AxesMask) return;
					if (IsRun)
					{// 檢查是否是可用模式(Can be entered Run or RunB mode or not)
                        if ((RadPC.Status.Control & Driver.Controls.PathExist) == 0) return;
						// The sign of Arg picks the direction to test, so -10 tests Backward.
						if (!RadPC.ActivePath.GetRunAbility((Driver.PathDirections)Math.Sign(Link.Arg))) return;
                    }
                    if (RunExtraCondition != null && !RunExtraCondition())
                        return;
					if (!ConditionOK || myHoldRun.Command.TempBool || myHoldPreRun.Command.TempBool) return;
					Link.Enabled = true;
					#endregion
					break;
				case Flag.Down:
					#region Run
					// These holds are checked again because Down is also reached from timers that
					// the Timer case and IndirectRun schedule, without passing Enabled.
					if (!ConditionOK || myHoldRun.Command.TempBool || myHoldPreRun.Command.TempBool) return;
					if (InitRun != null) InitRun();
					if (!IsRun) // 如果是手路徑，檢查是否是有效的程式碼
					{
						if (RunOption != null) RunOption();
						if (RadPC.MainPath.BlockCount == 0) return;
						if (!RadPC.ActivePath.GetRunAbility((Driver.PathDirections)Math.Sign(Link.Arg))) return;
					}
					if ((RadPC.Status.Control & Driver.Controls.HomeDone) != 0)
					{// 檢查可動範圍(check travel limits) : (若尚未Homing就不需要做這項檢查)
						string s = " ";
						for(int I = 0; I<P.AxisCount; I++)
						{
							Axis A = P.Axes[I];
							if (A.Rotary) continue;
							
							double r = P.Reference[I];
							if (r + P.Min[I] < A.MinCourse-A.Step)   s += A.Name + "-  ";
							if (r + P.Max[I] > A.MaxCourse+A.Step) s += A.Name + "+  ";
						}
						if(s.Length > 1)
						{
							RadPC.ClearTimer();
                            RadTI.ProgressBar.SetError(_OutofRange + s, ProgBar.Errors.OutOfRange);
                            string smg = _ToolPathOutofRange;
							if (smg.Length > 0) MessageBox.Show(smg + s, MainForm.MachineName, MessageBoxButtons.OK, MessageBoxIcon.Warning);

							// In simulation the error is cleared and the run continues, but
							// otherwise the run stops here.
							if ((RadPC.Status.Control & Driver.Controls.Simulation) != 0)
								RadTI.ProgressBar.ClearError(_Simulation, ProgBar.Errors.Any);
							else return;
						}
					}
					// Interrupts are held only for Arg 10 or -10, and only while the main path is
					// the active path.
					RadTI.HoldInterupts = (Math.Abs(Link.Arg) == 10 && RadPC.MainPath == RadPC.ActivePath);
					switch (Link.Arg)
					{
						case 1:
						case 3:
						case 10:
							#region Cycle Run
							// RunDirection keeps this argument so the Timer case and IndirectRun
							// can start the same kind of run again.
							RunDirection = Link.Arg == 10 ? 10 : 1;

                            // When a timer owned by another link is alive, the press sets the
                            // direction and jumps that timer instead of starting the path.
                            // TimerObject is treated as a Link here.
                            if (RadPC.TimerAlive && RadPC.TimerObject != myDisplace && RadPC.TimerObject != myRun)
                            {
                                RadPC.SetRunDirection(Driver.PathDirections.Forward);
                                RadPC.TimerJump(3600000);
                                ((Link)RadPC.TimerObject).Command.TimerJump();
                                return;
                            }

							if (AutoOption != null) AutoOption(true);
                            SetRunningProgress(RadTI.RunTitle, true);
							// Forward runs also call DoShortcut and the RadTI.RunMCodes interrupts
							// before starting, while backward runs skip both.
							DoShortcut();
							
							RadTI.DoInterrupts(RadTI.RunMCodes);
							RadPC.Run(P, Driver.PathDirections.Forward);
							#endregion
							break;
						case -1:
						case -3:
						case -10:
							#region CycleRun
							RunDirection = Link.Arg == -10 ? -10 : -1;

                            if (RadPC.TimerAlive && RadPC.TimerObject != myDisplace && RadPC.TimerObject != myRun)
                            {
                                RadPC.SetRunDirection(Driver.PathDirections.Backward);
                                RadPC.TimerJump(3600000);
                                ((Link)RadPC.TimerObject).Command.TimerJump();
                                return;
                            }

                            if (AutoOption != null) AutoOption(true);
                            SetRunningProgress(RadTI.RunTitle, true);
							RadPC.Run(P, Driver.PathDirections.Backward);
							#endregion
							break;
						case 2:
							#region Single Run
							RunDirection = 1;
							// Pressing a single step while the controller is running stops it
							// instead of starting another step.
							if ((RadPC.Status.Control & Driver.Controls.Running) != 0)
							{
								RadPC.Stop();
								break;
							}
							else
							{
                                SetRunningProgress(RadTI.RunTitle, true);
								RadPC.Run(P, Driver.PathDirections.Forward);
							}
							#endregion
							break;
						case -2:
							#region Single Run
							RunDirection = -1;
							if ((RadPC.Status.Control & Driver.Controls.Running) != 0)
							{
								RadPC.Stop();
								break;
							}
							else
							{
                                SetRunningProgress(RadTI.RunTitle, true);
                                RadPC.Run(P, Driver.PathDirections.Backward);
							}
							#endregion
							break;
						default:
							#region Others
                            SetRunningProgress(RadTI.RunTitle, true);
                            RadPC.Run();
							#endregion
							break;
					}
					RadTI.Update(Updates.Status);
					#endregion
					break;
				case Flag.Timer:
					// Re-arms myRun with the last RunDirection, so its Down case fires after 200
					// and starts the same kind of run.
					myRun.Arg = RunDirection;
					RadPC.SetTimer(myRun, 200, (int)Flag.Down);
					break;
			}
		}
		/// <summary>
		/// The Timer case first makes MainPath the active path, then schedules myRun's Down after
		/// 50 with the last RunDirection. There is no Down case here.
		/// </summary>
		private void IndirectRun(Link Link, Flag Flag)
		{
			switch (Flag)
			{
				case Flag.Enabled:
					Link.Enabled = true;
					break;
				case Flag.Timer:
					RadPC.ActivePath = RadPC.MainPath;
					myRun.Arg = RunDirection;
					RadPC.SetTimer(myRun, 50, (int)Flag.Down);
					break;
			}
		}

		#endregion
    }
}
