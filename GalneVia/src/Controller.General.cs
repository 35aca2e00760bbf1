/*
 * Registers the Controller's general machine commands with RadTI at start-up, binding each
 * interface name to a handler, a CommandType and sometimes a CommandLife. Some registrations are
 * wrapped in Interface.Link fields so other methods can invoke them directly; for example,
 * General_After1SOnline invokes Ready through myReady. When Interface.Lanlalin is set, the Jog and
 * JogMode handlers are swapped for W_ variants, DXF and remote-pin commands are added, and an
 * extra run condition is installed. Next, the G54–G59 offset table is loaded from the registry and
 * the current reference is applied. Only after that are the handlers subscribed to the timing,
 * reference, home and out-port fault events.
 */
namespace GalneVia
{
	using System;
	using System.IO;
	using System.Text.RegularExpressions;
	//--------------------------------------------------------
	using System.Windows.Forms;

	using DalleRa;
	using JalreRio;
	using MelneNex;
	using RadSecurity;
	using MidaRo;




	//---Tools------------------------------------------------
    using DalleRa.Tools;

    //--------------------------------------------------------

    public partial class Controller
    {

		//--------------------------------------------------------
		void InitGeneral() 
		{
			// Each AddCommand ties a name used by interface files to a handler method. The
			// CommandType tells RadTI how that name is used: as a button, parameter, input or
			// output pin, saved-off value, analog mode and so on. A name registered here can later
			// be retargeted by name, as the Lanlalin branch does.
			RadTI.AddCommand("Exit", Exit, Interface.CommandType.Button);
			RadTI.AddCommand("Minimize", Minimize, Interface.CommandType.Button);
			RadTI.AddCommand("OpenTab", OpenTab, Interface.CommandType.Button);
			RadTI.AddCommand("OpenSetting", OpenSettingDialog, Interface.CommandType.Button);
			RadTI.AddCommand("ClearAlarm", ClearAlarm, Interface.CommandType.Button);
            RadTI.AddCommand("OpenFile", OpenFileDialog, Interface.CommandType.Button);
            RadTI.AddCommand("OpenRecentFile", OpenRecentFile, Interface.CommandType.Button);
			//--------------------------------------------------------
			RadTI.AddCommand("Jog", Jog, Interface.CommandType.Button);
			RadTI.AddCommand("JogMode", JogMode, Interface.CommandType.SaveOff);
			RadTI.AddCommand("JogModePin", JogModePin, Interface.CommandType.OutPort);
			RadTI.AddCommand("CJog", CJog, Interface.CommandType.Button);
			RadTI.AddCommand("SJog", SJog, Interface.CommandType.Button);
			RadTI.AddCommand("AJog", AJog, Interface.CommandType.Button);
			RadTI.AddCommand("JogVelocity", JogVelocity, Interface.CommandType.Parameter);
			RadTI.AddCommand("JogStep", JogStep, Interface.CommandType.Parameter);
			RadTI.AddCommand("JogLocation", JogLocation, Interface.CommandType.Parameter);
			RadTI.AddCommand("StopJog", StopJog, Interface.CommandType.Button);
			RadTI.AddCommand("JogFeed", JogFeed, Interface.CommandType.SaveOff);
			
			// AddCommand returns the registration, and wrapping it in a Link keeps a handle that
			// other code can pass to RadTI.InvokeCommand. General_After1SOnline does this with
			// myReady.
			myHoldJog = new Interface.Link(RadTI.AddCommand("HoldJog", HoldJog, Interface.CommandType.Button));

			RadTI.AddCommand("SetJogStepE", SetJogStepE, Interface.CommandType.SaveOff);
			RadTI.AddCommand("SetJogVelocityE", SetJogVelocityE, Interface.CommandType.SaveOff);
			//--------------------------------------------------------
			RadTI.AddCommand("AnalogJog", AnalogJog, Interface.CommandType.AnalogMode);
			RadTI.AddCommand("AnalogJogPedal", AnalogJogPedal, Interface.CommandType.AnalogMode);
			RadTI.AddCommand("AnalogFeed", AnalogFeed, Interface.CommandType.AnalogMode);
			RadTI.AddCommand("AnalogJogFeed", AnalogJogFeed, Interface.CommandType.AnalogMode);
			//--------------------------------------------------------
			RadTI.AddCommand("Park", Park, Interface.CommandType.Parameter);
			// Park and SetPark share one handler. Only the CommandType differs, so the same method
			// serves both the parameter and the button use.
			RadTI.AddCommand("SetPark", Park, Interface.CommandType.Button);
			//--------------------------------------------------------
            myAfterTempDisplaceEvent = new Interface.Link(RadTI.AddCommand("AfterTempDisplaceEvent", AfterTempDisplaceEventMethod, Interface.CommandType.None));
            myRun = new Interface.Link(RadTI.AddCommand("Run", Run, Interface.CommandType.Button));
            RadTI.AddCommand("IndirectRun", IndirectRun, Interface.CommandType.None);
			// StopRun is tied to DynamicIfRunned, while Stop, Reset, Rerun, StopRunReset and Home
			// use DynamicIfStopped. Registrations without a lifetime argument take whatever
			// default AddCommand applies.
			RadTI.AddCommand("StopRun", StopRun, Interface.CommandType.Button, Interface.CommandLife.DynamicIfRunned);
			RadTI.AddCommand("Stop", Stop, Interface.CommandType.Button, Interface.CommandLife.DynamicIfStopped);
			myHoldRun = new Interface.Link(RadTI.AddCommand("HoldRun", HoldRun, Interface.CommandType.Button));
			myHoldPreRun = new Interface.Link(RadTI.AddCommand("HoldPreRun", HoldPreRun, Interface.CommandType.Button));
			RadTI.AddCommand("Reset", Reset, Interface.CommandType.Button, Interface.CommandLife.DynamicIfStopped);
			RadTI.AddCommand("Rerun", Rerun, Interface.CommandType.Button, Interface.CommandLife.DynamicIfStopped);
			myStopRunReset = new Interface.Link(RadTI.AddCommand("StopRunReset", StopRunReset, Interface.CommandType.Button, Interface.CommandLife.DynamicIfStopped));
            RadTI.AddCommand("Emergency", Emergency, Interface.CommandType.Button);
            RadTI.AddCommand("HoldOn", HoldOn, Interface.CommandType.None);
            // "Hold" is the Execute entry for HoldOn. "HoldOn" itself, registered just above, has
            // CommandType.None.
            RadTI.AddCommand("Hold", HoldOn, Interface.CommandType.Button);
			RadTI.AddCommand("Feed", Feed, Interface.CommandType.SaveOff);
			// Ready has no button. General_After1SOnline invokes it through this link once RadTI
			// raises After1SOnline.
			myReady = new Interface.Link(RadTI.AddCommand("Ready", Ready, Interface.CommandType.None));
			RadTI.AddCommand("ReadyPin", ReadyPin, Interface.CommandType.OutPort);
			RadTI.AddCommand("BrakePin", BrakePin, Interface.CommandType.OutPort);
			RadTI.AddCommand("Brake", Brake, Interface.CommandType.Button);
			RadTI.AddCommand("HomePin", HomePin, Interface.CommandType.InPort);
			RadTI.AddCommand("HomeFastPin", HomeFastPin, Interface.CommandType.InPort);
            // Home keeps a link and is restricted to DynamicIfStopped, like the other run-control
            // commands above.
            myHome = new Interface.Link(RadTI.AddCommand("Home", Home, Interface.CommandType.Button, Interface.CommandLife.DynamicIfStopped));
			RadTI.AddCommand("StopHome", StopHome, Interface.CommandType.Button);
			RadTI.AddCommand("LimitPin", LimitPin, Interface.CommandType.InPort);
			//--------------------------------------------------------
			RadTI.AddCommand("OutPort", OutPort, Interface.CommandType.Button);
			RadTI.AddCommand("SetOutPort", SetOutPort, Interface.CommandType.Button);
			RadTI.AddCommand("ToggleOutPort", ToggleOutPort, Interface.CommandType.Button);
            //--- Simulator
            RadTI.AddCommand("InPort", InPortSimulator, Interface.CommandType.Button);
            RadTI.AddCommand("Capture", CaptureSimulator, Interface.CommandType.Button);
			//--------------------------------------------------------
			RadTI.AddCommand("HandwheelX", HandWheelX, Interface.CommandType.SaveOff);
			RadTI.AddCommand("HandwheelA", HandWheelA, Interface.CommandType.SaveOff);
			RadTI.AddCommand("HandwheelStep", HandWheelStep, Interface.CommandType.SaveOff);
			//--------------------------------------------------------
			RadTI.AddCommand("FitDimension", FitDimension, Interface.CommandType.ExecuteOnClick | Interface.CommandType.BackToolWindow);
			RadTI.AddCommand("Flip", Flip, Interface.CommandType.Button);
			//--------------------------------------------------------
			RadTI.AddCommand("SurfaceDetector", SurfaceDetector, Interface.CommandType.Button);
			RadTI.AddCommand("SurfaceDetectorPin", SurfaceDetectorPin, Interface.CommandType.InPort);
			//--------------------------------------------------------
			myDisplace = new Interface.Link(RadTI.AddCommand("Displace", Displace, Interface.CommandType.Button));
			RadTI.AddCommand("DisplaceAndInvoke", DisplaceAndInvoke, Interface.CommandType.None);
			//--------------------------------------------------------
			RadTI.AddCommand("RunApplication", RunApplication, Interface.CommandType.Button);
		    RadTI.AddCommand("MoveToEnd", MoveToEnd, Interface.CommandType.Button, Interface.CommandLife.DynamicIfRunned);
			RadTI.AddCommand("MoveToZero", MoveToZero, Interface.CommandType.Button, Interface.CommandLife.DynamicIfRunned);
			RadTI.AddCommand("ReplaceLocation", ReplaceLocation, Interface.CommandType.Button);
			// Reference and SetReference share one handler, registered once as a parameter and
			// once as a button.
			RadTI.AddCommand("Reference", Reference, Interface.CommandType.Parameter);
            RadTI.AddCommand("SetReference", Reference, Interface.CommandType.Button);
			RadTI.AddCommand("ReferenceAll", ReferenceAll, Interface.CommandType.None);
            RadTI.AddCommand("DisplaceReference", DisplaceReference, Interface.CommandType.Button);
			RadTI.AddCommand("DisplaceReference", DisplaceReference, Interface.CommandType.Parameter);
			// Each of G54 to G59 is registered as a parameter, and again below as a SetG5x button
			// on the same handler. The numbers match rows 54 to 59 of myG5459, which are loaded at
			// the end of this method.
			RadTI.AddCommand("G54", G54, Interface.CommandType.Parameter);
			RadTI.AddCommand("G55", G55, Interface.CommandType.Parameter);
			RadTI.AddCommand("G56", G56, Interface.CommandType.Parameter);
			RadTI.AddCommand("G57", G57, Interface.CommandType.Parameter);
			RadTI.AddCommand("G58", G58, Interface.CommandType.Parameter);
			RadTI.AddCommand("G59", G59, Interface.CommandType.Parameter);
			RadTI.AddCommand("SetG54", G54, Interface.CommandType.Button);
			RadTI.AddCommand("SetG55", G55, Interface.CommandType.Button);
			RadTI.AddCommand("SetG56", G56, Interface.CommandType.Button);
			RadTI.AddCommand("SetG57", G57, Interface.CommandType.Button);
			RadTI.AddCommand("SetG58", G58, Interface.CommandType.Button);
			RadTI.AddCommand("SetG59", G59, Interface.CommandType.Button);
			RadTI.AddCommand("SelectReference", SelectReference, Interface.CommandType.SaveOff);
			// ChangeReference has no button and only the DynamicIfStopped lifetime.
			RadTI.AddCommand("ChangeReference", ChangeReference, Interface.CommandType.None, Interface.CommandLife.DynamicIfStopped);
			//--------------------------------------------------------
			RadTI.AddCommand("Initialize", Initialize, Interface.CommandType.Initialize);
			RadTI.AddCommand("BlockNumber", BlockNumber, Interface.CommandType.SaveOff);
			RadTI.AddCommand("FindCode", FindCode, Interface.CommandType.Button);
			//--------------------------------------------------------
			RadTI.AddCommand("Analog", AnalogOutput, Interface.CommandType.SaveOff);
			RadTI.AddCommand("Select", Select, Interface.CommandType.Button);
			RadTI.AddCommand("SelectPin", SelectPin, Interface.CommandType.OutPort);
			RadTI.AddCommand("CoolantPin", CoolantPin, Interface.CommandType.OutPort);
			RadTI.AddCommand("Coolant", Coolant, Interface.CommandType.Button);
			RadTI.AddCommand("VaccumPin", VaccumPin, Interface.CommandType.OutPort);
			RadTI.AddCommand("Vaccum", Vaccum, Interface.CommandType.Button);
			// These misspelled names are extra aliases that map to the same handlers as
			// "VaccumPin" and "Vaccum". They use CommandType.None, so they add no second execute
			// behaviour. Existing interface files that use either spelling keep working.
			RadTI.AddCommand("VacummPin", VaccumPin, Interface.CommandType.None);
			RadTI.AddCommand("Vacumm", Vaccum, Interface.CommandType.None);
			RadTI.AddCommand("AxisDirectionPin", AxisDirectionPin, Interface.CommandType.OutPort);
			RadTI.AddCommand("SelectFeed", SelectFeed, Interface.CommandType.SaveOff);
			// This is an alias of "SelectFeed" with CommandType.None. It points at the same handler,
			// so both names share one behaviour.
			RadTI.AddCommand("FeedSelect", SelectFeed, Interface.CommandType.None);
			RadTI.AddCommand("Rotate", Rotate, Interface.CommandType.SaveOff);
			RadTI.AddCommand("Scale", Scale, Interface.CommandType.Button);
			RadTI.AddCommand("Smoothness", Smoothness, Interface.CommandType.Parameter);
			RadTI.AddCommand("TransformXY", TransformXY, Interface.CommandType.Button);
			RadTI.AddCommand("IP", IP, Interface.CommandType.Initialize);
			RadTI.AddCommand("Zoom", Zoom, Interface.CommandType.Button);
			RadTI.AddCommand("ExtraAxisSensorPin", ExtraAxisSensorPin, Interface.CommandType.InPort);
			RadTI.AddCommand("ExtraAxisPin", ExtraAxisPin, Interface.CommandType.OutPort);
			RadTI.AddCommand("ExtraAxis", ExtraAxis, Interface.CommandType.Button);
			RadTI.AddCommand("ExtraAxisStop", ExtraAxisStop, Interface.CommandType.None);
			RadTI.AddCommand("BinaryOutPortPin", BinaryOutPortPin, Interface.CommandType.OutPort);
			RadTI.AddCommand("BinaryOutPort", BinaryOutPort, Interface.CommandType.Parameter);
			
			RadTI.AddCommand("EditGCode", EditGCode, Interface.CommandType.Button);
			RadTI.AddCommand("OpenReport", Report, Interface.CommandType.Button);
			RadTI.AddCommand("SaveFile", SaveFileDialog, Interface.CommandType.Button);
			RadTI.AddCommand("SaveSecureFile", SaveSecureFileDialog, Interface.CommandType.Button);
			RadTI.AddCommand("RestoreInterface",Restore,Interface.CommandType.Button);
			RadTI.AddCommand("File", File, Interface.CommandType.Parameter);
			// ToolPathReport is the only registration with TempSaveOff.
			RadTI.AddCommand("ToolPathReport", ToolPathReport, Interface.CommandType.TempSaveOff);
			RadTI.AddCommand("Zone", Zone, Interface.CommandType.OutPort);
			RadTI.AddCommand("RunTimer", RunTimer, Interface.CommandType.Button);
			// SetTimer shares the RunTimer handler under CommandType.None.
			RadTI.AddCommand("SetTimer", RunTimer, Interface.CommandType.None);
			RadTI.AddCommand("StopTimer", StopTimer, Interface.CommandType.Button);
			RadTI.AddCommand("Simple3Stage", Simple3Stage, Interface.CommandType.SaveOff, Interface.CommandLife.DynamicIfRunned);
			RadTI.AddCommand("Simple3StagePin", Simple3StagePin, Interface.CommandType.OutPort);
			RadTI.AddCommand("Simple3StageSensorPin", Simple3StageSensorPin, Interface.CommandType.InPort);
            RadTI.AddCommand("SimpleCommand", SimpleCommand, Interface.CommandType.SaveOff, Interface.CommandLife.DynamicIfRunned);
            RadTI.AddCommand("SimpleCommandPin", SimpleCommandPin, Interface.CommandType.OutPort);
			RadTI.AddCommand("SimpleCommandSensorPin", SimpleCommandSensorPin, Interface.CommandType.InPort);
            RadTI.AddCommand("SimpleCommandManual", SimpleCommandManual, Interface.CommandType.Parameter);
            // G92 is like ChangeReference: no button type, available under DynamicIfStopped.
            RadTI.AddCommand("G92", G92, Interface.CommandType.None, Interface.CommandLife.DynamicIfStopped);
            RadTI.AddCommand("SavePoint", SavePoint, Interface.CommandType.Button);
            RadTI.AddCommand("ClearPoints", ClearPoints, Interface.CommandType.Button);
			RadTI.AddCommand("ReferenceABCenter", ReferenceABCenter, Interface.CommandType.Button);
            // The Synchronizer link gives other code a direct handle on a command that has no
            // button of its own.
            mySynchronizer = new Interface.Link(RadTI.AddCommand("Synchronizer", Synchronizer, Interface.CommandType.None));
			RadTI.AddCommand("ClearToolPath", ClearToolPath, Interface.CommandType.Button);
			// The AxisSwitch names are served by the MASwitch and MASwitchPin handlers.
			RadTI.AddCommand("AxisSwitchPin", MASwitchPin, Interface.CommandType.OutPort);
			RadTI.AddCommand("AxisSwitch", MASwitch, Interface.CommandType.Button);
			RadTI.AddCommand("ShapeScanner", ShapeScanner, Interface.CommandType.Button);
			RadTI.AddCommand("ShapeScannerSensorPin", ShapeScannerSensorPin, Interface.CommandType.InPort);
			RadTI.AddCommand("ExportSetting", ExportSetting, Interface.CommandType.Button);
			RadTI.AddCommand("Frame", Frame, Interface.CommandType.Button);
			RadTI.AddCommand("InterruptStartSensorPin", InterruptStartSensorPin, Interface.CommandType.InPort);
			RadTI.AddCommand("InterruptStartPin", InterruptStartPin, Interface.CommandType.OutPort);
			RadTI.AddCommand("InterruptStart", InterruptStart, Interface.CommandType.Button, Interface.CommandLife.DynamicIfStopped);
			RadTI.AddCommand("InterruptEndSensorPin", InterruptEndSensorPin, Interface.CommandType.InPort);
			RadTI.AddCommand("InterruptEndPin", InterruptEndPin, Interface.CommandType.OutPort);
			RadTI.AddCommand("InterruptEnd", InterruptEnd, Interface.CommandType.Button, Interface.CommandLife.DynamicIfStopped);
            RadTI.AddCommand("InterruptManual", InterruptManual, Interface.CommandType.Button);
			RadTI.AddCommand("Interrupt", Interrupt, Interface.CommandType.Button, Interface.CommandLife.DynamicIfStopped);
			RadTI.AddCommand("InterruptPin",InterruptPin,Interface.CommandType.OutPort);
			RadTI.AddCommand("GenerateGCode", GenerateGCode, Interface.CommandType.Button);
			RadTI.AddCommand("ShowGroup",ShowGroup,Interface.CommandType.Parameter);
            // Bookmark is the one registration here that passes CommandLife.Permanent explicitly.
            RadTI.AddCommand("Bookmark", Bookmark, Interface.CommandType.Button, Interface.CommandLife.Permanent);
            RadTI.AddCommand("SimpleDelay", SimpleDelay, Interface.CommandType.Button, Interface.CommandLife.DynamicIfRunned);
            RadTI.AddCommand("SimpleDelayPin", SimpleDelayPin, Interface.CommandType.OutPort);

            //---Radox
            if(Interface.Lanlalin)
            {
                // ChangeCommandMethod replaces the handler of an already registered name. It
                // therefore has to run after the Jog and JogMode registrations above, and
                // W_myJogMode is set to match.
                RadTI.ChangeCommandMethod("Jog", W_Jog);
                RadTI.ChangeCommandMethod("JogMode", W_JogMode);
                W_myJogMode = JogModes.Radox;

                // The remote pin and every DXF command exist only when Lanlalin is set. Interface
                // files outside this mode do not get these names.
                RadTI.AddCommand("RadoxRemotePin", RadoxRemotePin, Interface.CommandType.InPort);

				RadTI.AddCommand("DXF-Zoom", DXFZoom, Interface.CommandType.Button);
                RadTI.AddCommand("DXF-FirstPoint", DXFFirstPoint, Interface.CommandType.Button);
                RadTI.AddCommand("DXF-Invert", DXFInvert, Interface.CommandType.Button);
                RadTI.AddCommand("DXF-Optimize", DXFDoOptimize, Interface.CommandType.Button);
				RadTI.AddCommand("DXF-EditMode", DXFEditMode, Interface.CommandType.Button);
                RadTI.AddCommand("DXF-GenerateGCode", DXFGenerateGCode, Interface.CommandType.Button);
                RadTI.AddCommand("DXF-Velocity", DXFVelocity, Interface.CommandType.Parameter);
                RadTI.AddCommand("DXF-Rotate", DXFRotate, Interface.CommandType.Button);
                RadTI.AddCommand("DXF-Flip", DXFFlip, Interface.CommandType.Button);

                // The extra run condition is installed only in this branch. Elsewhere
                // RunExtraCondition keeps whatever value it had before.
                RunExtraCondition = this.Radox_RunExtraCondition;
            }
            //---Events

            myG5459 = new double[100][];
            // Allocates 100 rows of six doubles each. Only rows 54 to 59 are then filled from the
            // registry, one slot per main-path axis, so the fill relies on AxisCount being at most
            // six. The other rows stay zero.
            for (int i = 0; i < 100; i++)
                myG5459[i] = new double[6];
            // The G54-G59 tables are read back as earlier sessions taught them; the path starts on the one in use.
            for (int i = 54; i <= 59; i++)
                for (int I = 0; I < RadPC.MainPath.AxisCount; I++) myG5459[i][I] = Registry.GetDbl(RadTI.RefsReg[i], RadPC.MainPath.Axes[I].Name, 0);
            // Called once after the table is filled, so the current reference is pushed to the
            // main path at start-up with the same code that handles later Reference events.
            RadTI_Reference(RadTI.CurrentReference);

            // The events are subscribed only at the end, after the table and the current reference
            // are in place.
            RadTI.After1SOnline += new Interface.First1000msEvent(General_After1SOnline);
            RadTI.After1S += new Interface.First1000msEvent(General_After1S);
            RadTI.Reference += new Interface.ReferenceEvent(RadTI_Reference);
            HomeOption += new HomeEvent(General_HomeOption);
            // The out-port fault handler both halts motion and flags the progress bar.
            RadPC.OutPortFaultChanged += new Driver.OutPortFaultEvent(RadPC_OutPortFaultChanged);
        }

        /// <summary>
        /// Allows a run in simulation or when RegisterLevel is exactly 4. Any other level outside
        /// simulation returns false.
        /// </summary>
        bool Radox_RunExtraCondition()
        {
            return Simulation || RadPC.RegisterLevel==4;
        }

        /// <summary>
        /// Fault true stops the controller as a whole, then each axis by its Index, and raises an
        /// OutPortError on the progress bar. Fault false only clears that error and does not
        /// restart any motion.
        /// </summary>
        void RadPC_OutPortFaultChanged(bool Fault)
        {
            if (Fault)
            {
                RadPC.Stop();
                foreach(Axis A in RadPC.Axes)
                    RadPC.Stop(A.Index);
                // The error is keyed by ProgBar.Errors.OutPortError, so the ClearError call below
                // clears this same entry.
                RadTI.ProgressBar.SetError(Interface.MSG("OutPort Error."), ProgBar.Errors.OutPortError);
            }
            else
                RadTI.ProgressBar.ClearError(Interface.MSG("OutPort Error Cleared."), ProgBar.Errors.OutPortError);
        }

        /// <summary>
        /// Runs on RadTI's After1S event. In edit mode it does nothing.
        /// </summary>
        void General_After1S()
        {
            if (!RadTI.EditMode)
            {
                // Platform.Controls holds only the direct child controls, so nested controls are
                // not touched here.
                foreach (Control Ctrl in Platform.Controls)
                {
                    // A control is re-enabled if its Tag is a boxed value type, or if its exact
                    // type is ProgBar or Label. The GetType comparison excludes subclasses.
                    // Controls with a null or reference-type Tag, and of any other type, keep
                    // their current Enabled state.
                    if (Ctrl.Tag != null && Ctrl.Tag.GetType().IsValueType)
                        Ctrl.Enabled = true;
                    else if (Ctrl.GetType() == typeof(ProgBar) || Ctrl.GetType() == typeof(Label))
                        Ctrl.Enabled = true;
                }
                // Shutdown Setting
                MainForm.ShutDown = Registry.GetBool(MainForm.Brineto, "Shutdown", false);
            }
        }

        /// <summary>
        /// Fires Ready through its link once RadTI reports the first second online, with arguments
        /// false and true.
        /// </summary>
        void General_After1SOnline()
        {
            RadTI.InvokeCommand(myReady, false, true);
        }

        /// <summary>
        /// Returns true for either value of Done, so this subscription never vetoes the home
        /// option.
        /// </summary>
        bool General_HomeOption(bool Done)
        {
            return true;
        }

        /// <summary>
        /// Stores GXX as the current reference, then sets each main-path axis reference from
        /// GetReference for that axis index, then calls RefreshReference. For GXX 55 with three
        /// axes, CurrentReference becomes 55, Reference[0] to Reference[2] are reassigned, and the
        /// display is refreshed. GetReference is called only after CurrentReference is updated.
        /// </summary>
        void RadTI_Reference(int GXX)
        {
            RadTI.CurrentReference = GXX;
            for (int I = 0; I < RadPC.MainPath.AxisCount; I++)
                RadPC.MainPath.Reference[I] = GetReference(I);
            RefreshReference();
        }


	}
}
