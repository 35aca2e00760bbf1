/*
 * Builds and starts the motion program for a tool change: T_SetTool fills the ToolTP path, between
 * Begin and End, with relative axis moves (AddRLine) and controller events (AddInterrupt), then
 * either runs it or makes it the active path. The current tool tp (myTools[myT_ToolNo]) is put
 * back into its slot and the new tool np (myTools[myT_NewToolNo]) is fetched. The sequence depends
 * on MyT_Mixed, myT_Type, each tool's Float and Head flags, and which spindle, jack and
 * spindle-home pins are set. Every offset is computed against ToolTP.Reference, captured from the
 * axis locations on entry, so each step relies on where earlier moves left the axes. With
 * Interrupt set, the path also brings the axes back to the program's stop point and ends with
 * MC_Run.
 */
using System.Windows.Forms;
using System.Resources;


namespace GalneVia
{

using DalleRa;
using JalreRio;

using MidaRo;

/// <summary>
/// Реализует контроллер системы управления
/// </summary>
public partial class Controller
{

/// <summary>
/// Устанавливает новый инструмент
/// </summary>
void T_SetTool(bool Interrupt)
{
	// Indices into Reference, Location, Axes and L. C is used only by the XYZC changer, which
	// needs at least four axes.
	const int X = 0;
	const int Y = 1;
	const int Z = 2;
	const int C = 3;
	//
	ToolStruct tp = myTools[myT_ToolNo];
	ToolStruct np = myTools[myT_NewToolNo];
	RadTI.ProgressBar.SetText(_ToolChanging);
	ToolPath mTP = RadPC.MainPath;
	// The change path takes its acceleration from RadTI, its traverse speed from the main path and
	// its feed from myT_Velocity.
	ToolTP.Acceleration = RadTI.myTraverseAcceleration;
	ToolTP.Traverse = mTP.Traverse;
	ToolTP.Feed = myT_Velocity;
	// Records every axis position before Begin. All later offsets are built from these values, so
	// they must be taken before any move is queued.
	for (int I = 0; I < ToolTP.AxisCount; I++)
	{
		ToolTP.Reference[I] = ToolTP.Axes[I].Location;
	}
	if (Interrupt)
	{
		DoShortcut();
	}
	// True when either spindle direction bit is set in the output port at entry. It decides
	// between the spindle-off, spindle-finished and spindle-on events below.
	bool WSpindle = (((uint)RadPC.OutPort & ((uint)mySpindleCWPin | (uint)mySpindleCCWPin)) != 0);
	// A zero pin means that jack is not fitted, and its on/off events are left out of the path.
	bool WUnlock = ((uint)myT_JackPin != 0);
	bool WUnlock2 = ((uint)myT_Jack2Pin != 0);
	bool WUnlock3 = ((uint)myT_Jack3Pin != 0);
	ToolTP.Begin();
	if (WSpindle)
	{
		ToolTP.AddInterrupt(MC_T_ToolSpindleOff, "");
	}
	ToolTP.AddInterrupt(MC_T_SpindleCoverUp, "");
	ToolTP.AddInterrupt(MC_T_ToolChangingStart, "");
	// Allocation zeroes L. It is reused for every move, so any entry not assigned keeps its value
	// from the previous move.
	double[] L = new double[ToolTP.AxisCount];
	// The mixed changer ignores myT_Type and handles Float tools: their X offsets are zero, so X
	// stays at Reference[X].
	if (MyT_Mixed)
	{
		L[X] = 0;
		L[Y] = 0;
		// Lifts Z to its maximum course. For example, Reference[Z] = 20 and MaxCourse = 100 give
		// L[Z] = 80, ending at 100.
		L[Z] = ToolTP.Axes[Z].MaxCourse - ToolTP.Reference[Z];
		ToolTP.AddRLine(L, true, "");
		// Tool number 0 skips putting the current tool away and goes straight to the new one.
		if (myT_ToolNo > 0)
		{
			ToolTP.AddInterrupt(MC_T_NormalToolChangingOn, "");
			// Goes to the old tool's slot, shifted by the changer displacement. For example,
			// Location[X] = 300, displacement 50 and Reference 120 give 230, ending at 350; the
			// later -50 brings it back to 300.
			L[X] = (tp.Float ? 0 : tp.Location[X] + myToolChangerDisplace[X] - ToolTP.Reference[X]);
			L[Y] = (tp.Location[Y] + myToolChangerDisplace[Y] - ToolTP.Reference[Y]);
			L[Z] = 0;
			ToolTP.AddRLine(L, true, "");
			L[X] = 0;
			L[Y] = 0;
			L[Z] = tp.Location[Z];
			ToolTP.AddRLine(L, true, "");
			if (WSpindle)
			{
				ToolTP.AddInterrupt(MC_T_ToolSpindleFinished, "");
			} else
			{
				ToolTP.AddInterrupt(MC_T_ToolSpindleSoped, "");
			}
			if ((uint)myT_SpindleHomePin != 0 && myT_SpindleHomeSpeed != 0)
			{
				ToolTP.AddInterrupt(MC_T_SpindleHome, "");
			}
			if (WUnlock && tp.Float)
			{
				ToolTP.AddInterrupt(MC_T_JackOn, "");
			}
			L[X] = (tp.Float ? 0 : -myToolChangerDisplace[X]);
			L[Y] = -myToolChangerDisplace[Y];
			L[Z] = 0;
			ToolTP.AddRLine(L, false, "");
			// The clamp depth is a matched down/up pair around the holder and put events; a depth
			// of zero leaves out both moves.
			if (myT_ClampDepth != 0)
			{
				L[X] = 0;
				L[Y] = 0;
				L[Z] = -myT_ClampDepth;
				ToolTP.AddRLine(L, false, "");
			}
			ToolTP.AddInterrupt(MC_T_ToolHolderOn, "");
			ToolTP.AddInterrupt(MC_T_ToolPut, "");
			if (myT_ClampDepth != 0)
			{
				L[X] = 0;
				L[Y] = 0;
				L[Z] = myT_ClampDepth;
				ToolTP.AddRLine(L, false, "");
			}
			L[X] = 0;
			L[Y] = 0;
			// Rises by the Z displacement before moving across to the new tool's slot.
			L[Z] = myToolChangerDisplace[Z];
			ToolTP.AddRLine(L, false, "");
			ToolTP.AddInterrupt(MC_T_ToolHolderOffI, "");
			if (WUnlock && tp.Float && !np.Float)
			{
				ToolTP.AddInterrupt(MC_T_JackOff, "");
			}
			// A Float tool counts as sitting at Reference[X]. For example, a Float np and a
			// non-Float tp at X = 300 with Reference 120 give -180.
			L[X] = (np.Float ? ToolTP.Reference[X] : np.Location[X]) - (tp.Float ? ToolTP.Reference[X] : tp.Location[X]);
			L[Y] = (np.Location[Y] - tp.Location[Y]);
			L[Z] = (np.Location[Z] - tp.Location[Z]);
			ToolTP.AddRLine(L, true, "");
		} else
		{
			ToolTP.AddInterrupt(MC_T_NormalToolChangingOn, "");
			L[X] = (np.Float ? 0 : np.Location[X] - ToolTP.Reference[X]);
			L[Y] = (np.Location[Y] - ToolTP.Reference[Y]);
			L[Z] = 0;
			ToolTP.AddRLine(L, true, "");
			L[X] = 0;
			L[Y] = 0;
			// Stops the Z displacement short of np's slot. The 0.75 and 0.25 steps below cover
			// that distance.
			L[Z] = (np.Location[Z] + myToolChangerDisplace[Z]);
			ToolTP.AddRLine(L, true, "");
			if (WSpindle)
			{
				ToolTP.AddInterrupt(MC_T_ToolSpindleFinished, "");
			} else
			{
				ToolTP.AddInterrupt(MC_T_ToolSpindleSoped, "");
			}
			if ((uint)myT_SpindleHomePin != 0 && myT_SpindleHomeSpeed != 0)
			{
				ToolTP.AddInterrupt(MC_T_SpindleHome, "");
			}
			if (WUnlock && np.Float)
			{
				ToolTP.AddInterrupt(MC_T_JackOn, "");
			}
		}
		// The fetch sequence below is shared by both branches, whether or not a tool was put away.
		ToolTP.AddInterrupt(MC_T_ToolHolderOnI, "");
		ToolTP.AddInterrupt(MC_T_ToolCleanerOn, "");
		if (WUnlock && !tp.Float && np.Float)
		{
			ToolTP.AddInterrupt(MC_T_JackOn, "");
		}
		L[X] = 0;
		L[Y] = 0;
		// Splits the approach so the cleaner runs only during its first three quarters. For a
		// displacement of 40, this gives -30 and then -10.
		L[Z] = -0.75 * myToolChangerDisplace[Z];
		ToolTP.AddRLine(L, false, "");
		ToolTP.AddInterrupt(MC_T_ToolCleanerOff, "");
		L[X] = 0;
		L[Y] = 0;
		L[Z] = -0.25 * myToolChangerDisplace[Z];
		ToolTP.AddRLine(L, false, "");
		if (myT_ClampDepth != 0)
		{
			L[X] = 0;
			L[Y] = 0;
			L[Z] = -myT_ClampDepth;
			ToolTP.AddRLine(L, false, "");
		}
		ToolTP.AddInterrupt(MC_T_ToolHolderOff, "");
		ToolTP.AddInterrupt(MC_T_ToolGet, "");
		if (myT_ClampDepth != 0)
		{
			L[X] = 0;
			L[Y] = 0;
			L[Z] = myT_ClampDepth;
			ToolTP.AddRLine(L, false, "");
		}
		// Pulls the new tool out of its slot sideways by the displacement; for a Float tool, in Y
		// only.
		L[X] = (np.Float ? 0 : myToolChangerDisplace[X]);
		L[Y] = myToolChangerDisplace[Y];
		L[Z] = 0;
		ToolTP.AddRLine(L, false, "");
		if (WUnlock && np.Float)
		{
			ToolTP.AddInterrupt(MC_T_JackOff, "");
		}
		L[X] = 0;
		L[Y] = 0;
		// Z offsets in this branch add up to zero: tp.Z + dZ + (np.Z - tp.Z) - dZ - np.Z. So Z
		// ends at the max-course height reached by the first lift.
		L[Z] = -np.Location[2];
		ToolTP.AddRLine(L, true, "");
		ToolTP.AddInterrupt(MC_T_NormalToolChangingOff, "");
		// Restarts the spindle before the axes return only on an interrupted change that found it
		// running; a plain change leaves it off.
		if (WSpindle & Interrupt)
		{
			ToolTP.AddInterrupt(MC_T_ToolSpindleOn, "");
		}
		if (!Interrupt)
		{
			// For a Float new tool, every X offset in this branch adds up to zero, so no X return
			// is needed. When myTPC is not -1, L[Y] keeps the 0 set just above.
			L[X] = (np.Float ? 0 : -ToolTP.ToolPathLocation[X]);
			if (myTPC == -1)
			{
				L[Y] = -ToolTP.ToolPathLocation[Y];
			}
			L[Z] = 0;
			ToolTP.AddRLine(L, true, "");
		}
		if (WSpindle & Interrupt)
		{
			ToolTP.AddInterrupt(MC_T_ToolSpindleFinished, "");
		}
	} else
	{
		// Any myT_Type value not listed adds no moves between the start and end events.
		switch (myT_Type)
		{
			case ToolChangerType.XZ:
			case ToolChangerType.YZ:
			case ToolChangerType.CZ:
				L[X] = 0;
				// These changers lift along index Y instead of Z. L[Z] and L[C] are never set in
				// this case and stay 0.
				L[Y] = ToolTP.Axes[Y].MaxCourse - ToolTP.Reference[Y];
				ToolTP.AddRLine(L, true, "");
				if (WUnlock3)
				{
					ToolTP.AddInterrupt(MC_T_Jack3On, "");
				}
				// A Head tool needs no slot visit: it gets the put event where it is, and the
				// fetch of np depends on np.Head.
				if (tp.Head)
				{
					ToolTP.AddInterrupt(MC_T_ToolPut, "");
					if (!np.Head)
					{
						ToolTP.AddInterrupt(MC_T_NormalToolChangingOn, "");
						L[X] = np.Location[X] - ToolTP.Reference[X] + tp.Location[X];
						L[Y] = 0;
						ToolTP.AddRLine(L, true, "");
						L[X] = 0;
						L[Y] = np.Location[Y] + myToolChangerDisplace[Y];
						ToolTP.AddRLine(L, true, "");
						if (WUnlock)
						{
							ToolTP.AddInterrupt(MC_T_JackOn, "");
						}
						if (WSpindle)
						{
							ToolTP.AddInterrupt(MC_T_ToolSpindleFinished, "");
						} else
						{
							ToolTP.AddInterrupt(MC_T_ToolSpindleSoped, "");
						}
					}
				} else if (myT_ToolNo > 0)
				{
					// Same put-away pattern as the mixed changer, but the displacement and clamp
					// moves run along Y instead of Z.
					ToolTP.AddInterrupt(MC_T_NormalToolChangingOn, "");
					L[X] = tp.Location[X] + myToolChangerDisplace[X] - ToolTP.Reference[X];
					L[Y] = 0;
					ToolTP.AddRLine(L, true, "");
					L[X] = 0;
					L[Y] = tp.Location[Y];
					ToolTP.AddRLine(L, true, "");
					if (WUnlock2)
					{
						ToolTP.AddInterrupt(MC_T_Jack2Off, "");
					}
					if (WSpindle)
					{
						ToolTP.AddInterrupt(MC_T_ToolSpindleFinished, "");
					} else
					{
						ToolTP.AddInterrupt(MC_T_ToolSpindleSoped, "");
					}
					if (WUnlock)
					{
						ToolTP.AddInterrupt(MC_T_JackOn, "");
					}
					L[X] = -myToolChangerDisplace[X];
					L[Y] = 0;
					ToolTP.AddRLine(L, false, "");
					if (myT_ClampDepth != 0)
					{
						L[X] = 0;
						L[Y] = -myT_ClampDepth;
						ToolTP.AddRLine(L, false, "");
					}
					ToolTP.AddInterrupt(MC_T_ToolHolderOn, "");
					ToolTP.AddInterrupt(MC_T_ToolPut, "");
					if (myT_ClampDepth != 0)
					{
						L[X] = 0;
						L[Y] = myT_ClampDepth;
						ToolTP.AddRLine(L, false, "");
					}
					L[X] = 0;
					L[Y] = myToolChangerDisplace[Y];
					ToolTP.AddRLine(L, false, "");
					if (WUnlock2)
					{
						ToolTP.AddInterrupt(MC_T_Jack2On, "");
					}
					if (np.Head)
					{
						L[X] = 0;
						// ToolPathLocation[Y] is subtracted because the axes have already moved
						// from Reference. With it, this lands on MaxCourse, like the opening lift.
						L[Y] = ToolTP.Axes[Y].MaxCourse - ToolTP.Reference[Y] - ToolTP.ToolPathLocation[Y];
						ToolTP.AddRLine(L, true, "");
					}
					if (!np.Head)
					{
						// Moves straight from the old slot to the new one, keeping the lift
						// displacement, so the approach below starts from the same height.
						L[X] = np.Location[X] - tp.Location[X];
						L[Y] = np.Location[Y] - tp.Location[Y];
						ToolTP.AddRLine(L, true, "");
					}
				} else if (!np.Head)
				{
					// With no current tool, this goes directly to np's slot and stops the Y
					// displacement short of it.
					ToolTP.AddInterrupt(MC_T_NormalToolChangingOn, "");
					L[X] = np.Location[X] - ToolTP.Reference[X];
					L[Y] = 0;
					ToolTP.AddRLine(L, true, "");
					L[X] = 0;
					L[Y] = np.Location[Y] + myToolChangerDisplace[Y];
					ToolTP.AddRLine(L, true, "");
					if (WUnlock)
					{
						ToolTP.AddInterrupt(MC_T_JackOn, "");
					}
					if (WSpindle)
					{
						ToolTP.AddInterrupt(MC_T_ToolSpindleFinished, "");
					} else
					{
						ToolTP.AddInterrupt(MC_T_ToolSpindleSoped, "");
					}
				}
				// A Head new tool is fetched where the axes stand. X returns only when it came
				// from a slot (tp not Head) and the change was not interrupted.
				if (np.Head)
				{
					ToolTP.AddInterrupt(MC_T_ToolHolderOff, "");
					ToolTP.AddInterrupt(MC_T_NormalToolChangingOff, "");
					ToolTP.AddInterrupt(MC_T_ToolGet, "");
					if (!tp.Head && !Interrupt)
					{
						L[X] = -ToolTP.ToolPathLocation[X];
						L[Y] = 0;
						ToolTP.AddRLine(L, true, "");
					}
				} else
				{
					ToolTP.AddInterrupt(MC_T_ToolHolderOnI, "");
					ToolTP.AddInterrupt(MC_T_ToolCleanerOn, "");
					L[X] = 0;
					L[Y] = -0.75 * myToolChangerDisplace[Y];
					ToolTP.AddRLine(L, false, "");
					ToolTP.AddInterrupt(MC_T_ToolCleanerOff, "");
					L[X] = 0;
					L[Y] = -0.25 * myToolChangerDisplace[Y];
					ToolTP.AddRLine(L, false, "");
					if (myT_ClampDepth != 0)
					{
						L[X] = 0;
						L[Y] = -myT_ClampDepth;
						ToolTP.AddRLine(L, false, "");
					}
					if (WUnlock2)
					{
						ToolTP.AddInterrupt(MC_T_Jack2Off, "");
					}
					ToolTP.AddInterrupt(MC_T_ToolHolderOff, "");
					ToolTP.AddInterrupt(MC_T_ToolGet, "");
					if (myT_ClampDepth != 0)
					{
						L[X] = 0;
						L[Y] = myT_ClampDepth;
						ToolTP.AddRLine(L, false, "");
					}
					L[X] = myToolChangerDisplace[X];
					L[Y] = 0;
					ToolTP.AddRLine(L, false, "");
					if (WUnlock)
					{
						ToolTP.AddInterrupt(MC_T_JackOff, "");
					}
					if (WUnlock3)
					{
						ToolTP.AddInterrupt(MC_T_Jack3Off, "");
					}
					L[X] = 0;
					// The Y return by np's depth happens only when myTPC is -1; otherwise Y stays
					// put until later moves.
					L[Y] = (myTPC == -1 ? -np.Location[Y] : 0);
					ToolTP.AddRLine(L, true, "");
					ToolTP.AddInterrupt(MC_T_NormalToolChangingOff, "");
					if (WSpindle & Interrupt)
					{
						ToolTP.AddInterrupt(MC_T_ToolSpindleOn, "");
					}
					if (!Interrupt)
					{
						L[X] = -ToolTP.ToolPathLocation[X];
						L[Y] = 0;
						ToolTP.AddRLine(L, true, "");
					}
					if (WSpindle & Interrupt)
					{
						ToolTP.AddInterrupt(MC_T_ToolSpindleFinished, "");
					}
				}
				break;
			case ToolChangerType.XYZ:
			case ToolChangerType.XCZ:
			case ToolChangerType.YCZ:
			case ToolChangerType.XYZ_All:
				// Same scheme as the mixed changer without Float handling: lift Z to max course,
				// then work in X and Y with Z approaches.
				L[X] = 0;
				L[Y] = 0;
				L[Z] = ToolTP.Axes[Z].MaxCourse - ToolTP.Reference[Z];
				ToolTP.AddRLine(L, true, "");
				if (WUnlock3)
				{
					ToolTP.AddInterrupt(MC_T_Jack3On, "");
				}
				if (tp.Head)
				{
					ToolTP.AddInterrupt(MC_T_ToolPut, "");
					if (!np.Head)
					{
						ToolTP.AddInterrupt(MC_T_NormalToolChangingOn, "");
						L[X] = np.Location[X] - ToolTP.Reference[X] + tp.Location[X];
						L[Y] = np.Location[Y] - ToolTP.Reference[Y] + tp.Location[Y];
						L[Z] = 0;
						ToolTP.AddRLine(L, true, "");
						L[X] = 0;
						L[Y] = 0;
						L[Z] = np.Location[Z] + myToolChangerDisplace[Z];
						ToolTP.AddRLine(L, true, "");
						if (WUnlock)
						{
							ToolTP.AddInterrupt(MC_T_JackOn, "");
						}
						if (WSpindle)
						{
							ToolTP.AddInterrupt(MC_T_ToolSpindleFinished, "");
						} else
						{
							ToolTP.AddInterrupt(MC_T_ToolSpindleSoped, "");
						}
					}
				} else if (myT_ToolNo > 0)
				{
					ToolTP.AddInterrupt(MC_T_NormalToolChangingOn, "");
					// Both X and Y carry the displacement here, so the tool leaves its slot
					// diagonally in the next move.
					L[X] = tp.Location[X] + myToolChangerDisplace[X] - ToolTP.Reference[X];
					L[Y] = tp.Location[Y] + myToolChangerDisplace[Y] - ToolTP.Reference[Y];
					L[Z] = 0;
					ToolTP.AddRLine(L, true, "");
					L[X] = 0;
					L[Y] = 0;
					L[Z] = tp.Location[Z];
					ToolTP.AddRLine(L, true, "");
					if (WSpindle)
					{
						ToolTP.AddInterrupt(MC_T_ToolSpindleFinished, "");
					} else
					{
						ToolTP.AddInterrupt(MC_T_ToolSpindleSoped, "");
					}
					if ((uint)myT_SpindleHomePin != 0 && myT_SpindleHomeSpeed != 0)
					{
						ToolTP.AddInterrupt(MC_T_SpindleHome, "");
					}
					if (WUnlock)
					{
						ToolTP.AddInterrupt(MC_T_JackOn, "");
					}
					L[X] = -myToolChangerDisplace[X];
					L[Y] = -myToolChangerDisplace[Y];
					L[Z] = 0;
					ToolTP.AddRLine(L, false, "");
					if (myT_ClampDepth != 0)
					{
						L[X] = 0;
						L[Y] = 0;
						L[Z] = -myT_ClampDepth;
						ToolTP.AddRLine(L, false, "");
					}
					ToolTP.AddInterrupt(MC_T_ToolHolderOn, "");
					ToolTP.AddInterrupt(MC_T_ToolPut, "");
					if (myT_ClampDepth != 0)
					{
						L[X] = 0;
						L[Y] = 0;
						L[Z] = myT_ClampDepth;
						ToolTP.AddRLine(L, false, "");
					}
					L[X] = 0;
					L[Y] = 0;
					L[Z] = myToolChangerDisplace[Z];
					ToolTP.AddRLine(L, false, "");
					ToolTP.AddInterrupt(MC_T_ToolHolderOffI, "");
					if (np.Head)
					{
						L[X] = 0;
						L[Y] = 0;
						// Returns Z to max course for a Head new tool, taking the offset already
						// travelled into account.
						L[Z] = ToolTP.Axes[Z].MaxCourse - ToolTP.Reference[Z] - ToolTP.ToolPathLocation[Z];
						ToolTP.AddRLine(L, true, "");
					}
					if (!np.Head)
					{
						L[X] = np.Location[X] - tp.Location[X];
						L[Y] = np.Location[Y] - tp.Location[Y];
						L[Z] = np.Location[Z] - tp.Location[Z];
						ToolTP.AddRLine(L, true, "");
					}
				} else if (!np.Head)
				{
					ToolTP.AddInterrupt(MC_T_NormalToolChangingOn, "");
					L[X] = np.Location[X] - ToolTP.Reference[X];
					L[Y] = np.Location[Y] - ToolTP.Reference[Y];
					L[Z] = 0;
					ToolTP.AddRLine(L, true, "");
					L[X] = 0;
					L[Y] = 0;
					L[Z] = np.Location[Z] + myToolChangerDisplace[Z];
					ToolTP.AddRLine(L, true, "");
					if (WSpindle)
					{
						ToolTP.AddInterrupt(MC_T_ToolSpindleFinished, "");
					} else
					{
						ToolTP.AddInterrupt(MC_T_ToolSpindleSoped, "");
					}
					if ((uint)myT_SpindleHomePin != 0 && myT_SpindleHomeSpeed != 0)
					{
						ToolTP.AddInterrupt(MC_T_SpindleHome, "");
					}
					if (WUnlock)
					{
						ToolTP.AddInterrupt(MC_T_JackOn, "");
					}
				}
				// When np is Head, the fetch uses events only; X and Y return only if a slot was
				// visited and the change is not interrupted.
				if (np.Head)
				{
					ToolTP.AddInterrupt(MC_T_ToolHolderOff, "");
					ToolTP.AddInterrupt(MC_T_NormalToolChangingOff, "");
					ToolTP.AddInterrupt(MC_T_ToolGet, "");
					if (WUnlock)
					{
						ToolTP.AddInterrupt(MC_T_JackOff, "");
					}
					if (WUnlock3)
					{
						ToolTP.AddInterrupt(MC_T_Jack3Off, "");
					}
					if (!tp.Head && !Interrupt)
					{
						L[X] = -ToolTP.ToolPathLocation[X];
						L[Y] = -ToolTP.ToolPathLocation[Y];
						L[Z] = 0;
						ToolTP.AddRLine(L, true, "");
					}
				} else
				{
					ToolTP.AddInterrupt(MC_T_ToolHolderOnI, "");
					ToolTP.AddInterrupt(MC_T_ToolCleanerOn, "");
					L[X] = 0;
					L[Y] = 0;
					// Same three-quarter/one-quarter split as the mixed branch, with the cleaner
					// on only during the first part.
					L[Z] = -0.75 * myToolChangerDisplace[Z];
					ToolTP.AddRLine(L, false, "");
					ToolTP.AddInterrupt(MC_T_ToolCleanerOff, "");
					L[X] = 0;
					L[Y] = 0;
					L[Z] = -0.25 * myToolChangerDisplace[Z];
					ToolTP.AddRLine(L, false, "");
					if (myT_ClampDepth != 0)
					{
						L[X] = 0;
						L[Y] = 0;
						L[Z] = -myT_ClampDepth;
						ToolTP.AddRLine(L, false, "");
					}
					ToolTP.AddInterrupt(MC_T_ToolHolderOff, "");
					ToolTP.AddInterrupt(MC_T_ToolGet, "");
					if (myT_ClampDepth != 0)
					{
						L[X] = 0;
						L[Y] = 0;
						L[Z] = myT_ClampDepth;
						ToolTP.AddRLine(L, false, "");
					}
					L[X] = myToolChangerDisplace[X];
					L[Y] = myToolChangerDisplace[Y];
					L[Z] = 0;
					ToolTP.AddRLine(L, false, "");
					if (WUnlock)
					{
						ToolTP.AddInterrupt(MC_T_JackOff, "");
					}
					if (WUnlock3)
					{
						ToolTP.AddInterrupt(MC_T_Jack3Off, "");
					}
					// The extra permission uses the pin indexed by the new tool number,
					// myT_NewToolNo.
					if (ExtraPermitions && (uint)myT_ExtraPermitionPin[myT_NewToolNo] != 0)
					{
						ToolTP.AddInterrupt(MC_T_ExtraPermition, "");
					}
					L[X] = 0;
					L[Y] = 0;
					// Z offsets add up to zero here too, so Z ends at the max-course height before
					// the return moves.
					L[Z] = -np.Location[Z];
					ToolTP.AddRLine(L, true, "");
					ToolTP.AddInterrupt(MC_T_NormalToolChangingOff, "");
					if (WSpindle & Interrupt)
					{
						ToolTP.AddInterrupt(MC_T_ToolSpindleOn, "");
					}
					if (!Interrupt)
					{
						L[X] = -ToolTP.ToolPathLocation[X];
						if (myTPC == -1)
						{
							L[Y] = -ToolTP.ToolPathLocation[Y];
						}
						L[Z] = 0;
						ToolTP.AddRLine(L, true, "");
					}
					if (WSpindle & Interrupt)
					{
						ToolTP.AddInterrupt(MC_T_ToolSpindleFinished, "");
					}
				}
				break;
			case ToolChangerType.XYZC:
				// This changer also drives index C, so ToolTP must have at least four axes or
				// indexing L and Reference fails.
				L[X] = 0;
				L[Y] = 0;
				L[Z] = ToolTP.Axes[Z].MaxCourse - ToolTP.Reference[Z];
				L[C] = 0;
				ToolTP.AddRLine(L, true, "");
				if (WUnlock3)
				{
					ToolTP.AddInterrupt(MC_T_Jack3On, "");
				}
				if (myT_ToolNo > 0)
				{
					ToolTP.AddInterrupt(MC_T_NormalToolChangingOn, "");
					L[X] = tp.Location[X] - ToolTP.Reference[X];
					L[Y] = tp.Location[Y] - ToolTP.Reference[Y];
					L[Z] = 0;
					L[C] = tp.Location[C] - ToolTP.Reference[C];
					ToolTP.AddRLine(L, true, "");
					L[X] = 0;
					L[Y] = 0;
					// Unlike the other changers, no displacement is added in X or Y here; Z first
					// stops dZ past the slot height.
					L[Z] = tp.Location[Z] + myToolChangerDisplace[Z];
					L[C] = 0;
					ToolTP.AddRLine(L, true, "");
					if (WSpindle)
					{
						ToolTP.AddInterrupt(MC_T_ToolSpindleFinished, "");
					} else
					{
						ToolTP.AddInterrupt(MC_T_ToolSpindleSoped, "");
					}
					if (WUnlock)
					{
						ToolTP.AddInterrupt(MC_T_JackOn, "");
					}
					L[X] = 0;
					L[Y] = 0;
					L[Z] = -myToolChangerDisplace[Z];
					L[C] = 0;
					ToolTP.AddRLine(L, false, "");
					ToolTP.AddInterrupt(MC_T_ToolHolderOn, "");
					ToolTP.AddInterrupt(MC_T_ToolPut, "");
					// After the put, the exit is sideways by the X/Y displacement, and the
					// approach to np below goes back in along X and Y.
					L[X] = myToolChangerDisplace[X];
					L[Y] = myToolChangerDisplace[Y];
					L[Z] = 0;
					L[C] = 0;
					ToolTP.AddRLine(L, false, "");
					ToolTP.AddInterrupt(MC_T_ToolHolderOffI, "");
					L[X] = np.Location[X] - tp.Location[X];
					L[Y] = np.Location[Y] - tp.Location[Y];
					L[Z] = np.Location[Z] - tp.Location[Z];
					L[C] = np.Location[C] - tp.Location[C];
					ToolTP.AddRLine(L, true, "");
				} else
				{
					ToolTP.AddInterrupt(MC_T_NormalToolChangingOn, "");
					// With no current tool, the approach is offset by the displacement so that the
					// 0.75/0.25 moves below close it.
					L[X] = np.Location[X] - ToolTP.Reference[X] + myToolChangerDisplace[X];
					L[Y] = np.Location[Y] - ToolTP.Reference[Y] + myToolChangerDisplace[Y];
					L[Z] = 0;
					L[C] = np.Location[C] - ToolTP.Reference[C];
					ToolTP.AddRLine(L, true, "");
					L[X] = 0;
					L[Y] = 0;
					L[Z] = np.Location[Z];
					L[C] = 0;
					ToolTP.AddRLine(L, true, "");
					if (WSpindle)
					{
						ToolTP.AddInterrupt(MC_T_ToolSpindleFinished, "");
					} else
					{
						ToolTP.AddInterrupt(MC_T_ToolSpindleSoped, "");
					}
					if (WUnlock)
					{
						ToolTP.AddInterrupt(MC_T_JackOn, "");
					}
				}
				ToolTP.AddInterrupt(MC_T_ToolHolderOnI, "");
				ToolTP.AddInterrupt(MC_T_ToolCleanerOn, "");
				L[X] = -0.75 * myToolChangerDisplace[X];
				L[Y] = -0.75 * myToolChangerDisplace[Y];
				L[Z] = 0;
				L[C] = 0;
				ToolTP.AddRLine(L, false, "");
				ToolTP.AddInterrupt(MC_T_ToolCleanerOff, "");
				L[X] = -0.25 * myToolChangerDisplace[X];
				L[Y] = -0.25 * myToolChangerDisplace[Y];
				L[Z] = 0;
				L[C] = 0;
				ToolTP.AddRLine(L, false, "");
				ToolTP.AddInterrupt(MC_T_ToolHolderOff, "");
				ToolTP.AddInterrupt(MC_T_ToolGet, "");
				L[X] = 0;
				L[Y] = 0;
				L[Z] = myToolChangerDisplace[Z];
				L[C] = 0;
				ToolTP.AddRLine(L, false, "");
				if (WUnlock)
				{
					ToolTP.AddInterrupt(MC_T_JackOff, "");
				}
				if (WUnlock3)
				{
					ToolTP.AddInterrupt(MC_T_Jack3Off, "");
				}
				L[X] = 0;
				L[Y] = 0;
				// Cancels np.Z and the dZ rise. For example, the tool>0 path sums tp.Z + dZ - dZ +
				// (np.Z - tp.Z) + dZ - np.Z - dZ = 0.
				L[Z] = -np.Location[Z] - myToolChangerDisplace[Z];
				L[C] = 0;
				ToolTP.AddRLine(L, true, "");
				ToolTP.AddInterrupt(MC_T_NormalToolChangingOff, "");
				if (WSpindle & Interrupt)
				{
					ToolTP.AddInterrupt(MC_T_ToolSpindleOn, "");
				}
				if (!Interrupt)
				{
					L[X] = -ToolTP.ToolPathLocation[X];
					L[Y] = -ToolTP.ToolPathLocation[Y];
					L[Z] = 0;
					L[C] = -ToolTP.ToolPathLocation[C];
					ToolTP.AddRLine(L, true, "");
				}
				if (WSpindle & Interrupt)
				{
					ToolTP.AddInterrupt(MC_T_ToolSpindleFinished, "");
				}
				break;
		}
	}
	// After a change the program asked for, the axes return to where it left its path (across,
	// then Z), so it goes on from there.
	if (Interrupt)
	{
		// Both loops cover every axis, so C and any further axis return in the first move together
		// with X and Y.
		for (int I = 0; I < ToolTP.AxisCount; I++) L[I] = I == Z ? 0 : -ToolTP.ToolPathLocation[I];
		ToolTP.AddRLine(L, true, "");
		for (int I = 0; I < ToolTP.AxisCount; I++) L[I] = I == Z ? -ToolTP.ToolPathLocation[I] : 0;
		ToolTP.AddRLine(L, true, "");
	}
	// The end event is queued in both modes; only an interrupted change also queues MC_Run after
	// it.
	ToolTP.AddInterrupt(MC_T_ToolChangingEnd, "");
	if (Interrupt)
	{
		ToolTP.AddInterrupt(MC_Run, "");
	}
	ToolTP.End();
	// A plain change runs the path forward at once; an interrupted one only installs it as RadPC's
	// active path.
	if (!Interrupt)
	{
		RadPC.Run(ToolTP, JalreRio.Driver.PathDirections.Forward);
	} else
	{
		RadPC.ActivePath = ToolTP;
	}
}
}

}
