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
	using RadGCPro;
	using RadGCPro.Dialogs;
	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Graphics;
	//---Tools------------------------------------------------
    using DalleRa.Tools;
    using DalleRa.Objects;
    //--------------------------------------------------------

    public partial class Controller
    {

		//--------------------------------------------------------
		void InitGeneral() 
		{
			RadTI.AddCommand("Exit", Exit, Interface.CommandType.Execute);
			RadTI.AddCommand("Minimize", Minimize, Interface.CommandType.Execute);
			RadTI.AddCommand("OpenTab", OpenTab, Interface.CommandType.Execute);
			RadTI.AddCommand("OpenSetting", OpenSettingDialog, Interface.CommandType.Execute);
			RadTI.AddCommand("ClearAlarm", ClearAlarm, Interface.CommandType.Execute);
            RadTI.AddCommand("OpenFile", OpenFileDialog, Interface.CommandType.Execute);
            RadTI.AddCommand("OpenRecentFile", OpenRecentFile, Interface.CommandType.Execute);
			//--------------------------------------------------------
			RadTI.AddCommand("Jog", Jog, Interface.CommandType.Execute);
			RadTI.AddCommand("JogMode", JogMode, Interface.CommandType.SaveOff);
			RadTI.AddCommand("JogModePin", JogModePin, Interface.CommandType.Rise);
			RadTI.AddCommand("CJog", CJog, Interface.CommandType.Execute);
			RadTI.AddCommand("SJog", SJog, Interface.CommandType.Execute);
			RadTI.AddCommand("AJog", AJog, Interface.CommandType.Execute);
			RadTI.AddCommand("JogVelocity", JogVelocity, Interface.CommandType.Creep);
			RadTI.AddCommand("JogStep", JogStep, Interface.CommandType.Creep);
			RadTI.AddCommand("JogLocation", JogLocation, Interface.CommandType.Creep);
			RadTI.AddCommand("StopJog", StopJog, Interface.CommandType.Execute);
			RadTI.AddCommand("JogFeed", JogFeed, Interface.CommandType.SaveOff);
			
			// The returned command is wrapped in a Link and kept in a field, so that code
			// elsewhere can invoke it or query it later. The same applies to the other fields
			// assigned from AddCommand.
			myHoldJog = new Interface.Link(RadTI.AddCommand("HoldJog", HoldJog, Interface.CommandType.Execute));

			RadTI.AddCommand("SetJogStepE", SetJogStepE, Interface.CommandType.SaveOff);
			RadTI.AddCommand("SetJogVelocityE", SetJogVelocityE, Interface.CommandType.SaveOff);
			//--------------------------------------------------------
			RadTI.AddCommand("AnalogJog", AnalogJog, Interface.CommandType.AnalogMode);
			RadTI.AddCommand("AnalogJogPedal", AnalogJogPedal, Interface.CommandType.AnalogMode);
			RadTI.AddCommand("AnalogFeed", AnalogFeed, Interface.CommandType.AnalogMode);
			RadTI.AddCommand("AnalogJogFeed", AnalogJogFeed, Interface.CommandType.AnalogMode);
			//--------------------------------------------------------
			RadTI.AddCommand("Park", Park, Interface.CommandType.Creep);
			// SetPark reuses the Park handler, but with Execute instead of Creep. The same pattern
			// pairs SetReference with Reference and each SetG5x with G5x. If one of these handlers
			// changes, both command names are affected.
			RadTI.AddCommand("SetPark", Park, Interface.CommandType.Execute);
			//--------------------------------------------------------
            myAfterTempDisplaceEvent = new Interface.Link(RadTI.AddCommand("AfterTempDisplaceEvent", AfterTempDisplaceEventMethod, Interface.CommandType.No));
            myRun = new Interface.Link(RadTI.AddCommand("Run", Run, Interface.CommandType.Execute));
            RadTI.AddCommand("IndirectRun", IndirectRun, Interface.CommandType.No);
			// StopRun only exists while a run is active (DynamicIfRunned). Stop, Reset, Rerun and
			// StopRunReset only exist while stopped (DynamicIfStopped).
			RadTI.AddCommand("StopRun", StopRun, Interface.CommandType.Execute, Interface.CommandLife.DynamicIfRunned);
			RadTI.AddCommand("Stop", Stop, Interface.CommandType.Execute, Interface.CommandLife.DynamicIfStopped);
			myHoldRun = new Interface.Link(RadTI.AddCommand("HoldRun", HoldRun, Interface.CommandType.Execute));
			myHoldPreRun = new Interface.Link(RadTI.AddCommand("HoldPreRun", HoldPreRun, Interface.CommandType.Execute));
			RadTI.AddCommand("Reset", Reset, Interface.CommandType.Execute, Interface.CommandLife.DynamicIfStopped);
			RadTI.AddCommand("Rerun", Rerun, Interface.CommandType.Execute, Interface.CommandLife.DynamicIfStopped);
			myStopRunReset = new Interface.Link(RadTI.AddCommand("StopRunReset", StopRunReset, Interface.CommandType.Execute, Interface.CommandLife.DynamicIfStopped));
            RadTI.AddCommand("Emergency", Emergency, Interface.CommandType.Execute);
            RadTI.AddCommand("HoldOn", HoldOn, Interface.CommandType.No);
            // "Hold" is the Execute entry for HoldOn. "HoldOn" itself, registered just above, has
            // CommandType.No.
            RadTI.AddCommand("Hold", HoldOn, Interface.CommandType.Execute);
			RadTI.AddCommand("Feed", Feed, Interface.CommandType.SaveOff);
			myReady = new Interface.Link(RadTI.AddCommand("Ready", Ready, Interface.CommandType.No));
			RadTI.AddCommand("ReadyPin", ReadyPin, Interface.CommandType.Rise);
			RadTI.AddCommand("BrakePin", BrakePin, Interface.CommandType.Rise);
			RadTI.AddCommand("Brake", Brake, Interface.CommandType.Execute);
			RadTI.AddCommand("HomePin", HomePin, Interface.CommandType.Once);
			RadTI.AddCommand("HomeFastPin", HomeFastPin, Interface.CommandType.Once);
            myHome = new Interface.Link(RadTI.AddCommand("Home", Home, Interface.CommandType.Execute, Interface.CommandLife.DynamicIfStopped));
			RadTI.AddCommand("StopHome", StopHome, Interface.CommandType.Execute);
			RadTI.AddCommand("LimitPin", LimitPin, Interface.CommandType.Once);
			//--------------------------------------------------------
			RadTI.AddCommand("OutPort", OutPort, Interface.CommandType.Execute);
			RadTI.AddCommand("SetOutPort", SetOutPort, Interface.CommandType.Execute);
			RadTI.AddCommand("ToggleOutPort", ToggleOutPort, Interface.CommandType.Execute);
            //--- Simulator
            RadTI.AddCommand("InPort", InPortSimulator, Interface.CommandType.Execute);
            RadTI.AddCommand("Capture", CaptureSimulator, Interface.CommandType.Execute);
			//--------------------------------------------------------
			RadTI.AddCommand("HandwheelX", HandWheelX, Interface.CommandType.SaveOff);
			RadTI.AddCommand("HandwheelA", HandWheelA, Interface.CommandType.SaveOff);
			RadTI.AddCommand("HandwheelStep", HandWheelStep, Interface.CommandType.SaveOff);
			//--------------------------------------------------------
			RadTI.AddCommand("FitDimension", FitDimension, Interface.CommandType.ExecuteOnClick+Interface.CommandType.BackToolWindow);
			RadTI.AddCommand("Flip", Flip, Interface.CommandType.Execute);
			//--------------------------------------------------------
			RadTI.AddCommand("SurfaceDetector", SurfaceDetector, Interface.CommandType.Execute);
			RadTI.AddCommand("SurfaceDetectorPin", SurfaceDetectorPin, Interface.CommandType.Once);
			//--------------------------------------------------------
			myDisplace = new Interface.Link(RadTI.AddCommand("Displace", Displace, Interface.CommandType.Execute));
			RadTI.AddCommand("DisplaceAndInvoke", DisplaceAndInvoke, Interface.CommandType.No);
			//--------------------------------------------------------
			RadTI.AddCommand("RunApplication", RunApplication, Interface.CommandType.Execute);
		    RadTI.AddCommand("MoveToEnd", MoveToEnd, Interface.CommandType.Execute, Interface.CommandLife.DynamicIfRunned);
			RadTI.AddCommand("MoveToZero", MoveToZero, Interface.CommandType.Execute, Interface.CommandLife.DynamicIfRunned);
			RadTI.AddCommand("ReplaceLocation", ReplaceLocation, Interface.CommandType.Execute);
			RadTI.AddCommand("Reference", Reference, Interface.CommandType.Creep);
            RadTI.AddCommand("SetReference", Reference, Interface.CommandType.Execute);
			RadTI.AddCommand("ReferenceAll", ReferenceAll, Interface.CommandType.No);
            // DisplaceReference is registered twice, once as Execute and once as Creep, with the
            // same handler.
            RadTI.AddCommand("DisplaceReference", DisplaceReference, Interface.CommandType.Execute);
			RadTI.AddCommand("DisplaceReference", DisplaceReference, Interface.CommandType.Creep);
			RadTI.AddCommand("G54", G54, Interface.CommandType.Creep);
			RadTI.AddCommand("G55", G55, Interface.CommandType.Creep);
			RadTI.AddCommand("G56", G56, Interface.CommandType.Creep);
			RadTI.AddCommand("G57", G57, Interface.CommandType.Creep);
			RadTI.AddCommand("G58", G58, Interface.CommandType.Creep);
			RadTI.AddCommand("G59", G59, Interface.CommandType.Creep);
			RadTI.AddCommand("SetG54", G54, Interface.CommandType.Execute);
			RadTI.AddCommand("SetG55", G55, Interface.CommandType.Execute);
			RadTI.AddCommand("SetG56", G56, Interface.CommandType.Execute);
			RadTI.AddCommand("SetG57", G57, Interface.CommandType.Execute);
			RadTI.AddCommand("SetG58", G58, Interface.CommandType.Execute);
			RadTI.AddCommand("SetG59", G59, Interface.CommandType.Execute);
			RadTI.AddCommand("SelectReference", SelectReference, Interface.CommandType.SaveOff);
			RadTI.AddCommand("ChangeReference", ChangeReference, Interface.CommandType.No, Interface.CommandLife.DynamicIfStopped);
			//--------------------------------------------------------
			RadTI.AddCommand("Initialize", Initialize, Interface.CommandType.FirstTime);
			RadTI.AddCommand("BlockNumber", BlockNumber, Interface.CommandType.SaveOff);
			RadTI.AddCommand("FindCode", FindCode, Interface.CommandType.Execute);
			//--------------------------------------------------------
			RadTI.AddCommand("Analog", Analog, Interface.CommandType.SaveOff);
			RadTI.AddCommand("Select", Select, Interface.CommandType.Execute);
			RadTI.AddCommand("SelectPin", SelectPin, Interface.CommandType.Rise);
			RadTI.AddCommand("CoolantPin", CoolantPin, Interface.CommandType.Rise);
			RadTI.AddCommand("Coolant", Coolant, Interface.CommandType.Execute);
			RadTI.AddCommand("VaccumPin", VaccumPin, Interface.CommandType.Rise);
			RadTI.AddCommand("Vaccum", Vaccum, Interface.CommandType.Execute);
			// These misspelled names are extra aliases that map to the same handlers as
			// "VaccumPin" and "Vaccum". They use CommandType.No, so they add no second execute
			// behaviour. Existing interface files that use either spelling keep working.
			RadTI.AddCommand("VacummPin", VaccumPin, Interface.CommandType.No);
			RadTI.AddCommand("Vacumm", Vaccum, Interface.CommandType.No);
			RadTI.AddCommand("AxisDirectionPin", AxisDirectionPin, Interface.CommandType.Rise);
			RadTI.AddCommand("SelectFeed", SelectFeed, Interface.CommandType.SaveOff);
			// This is an alias of "SelectFeed" with CommandType.No. It points at the same handler,
			// so both names share one behaviour.
			RadTI.AddCommand("FeedSelect", SelectFeed, Interface.CommandType.No);
			RadTI.AddCommand("Rotate", Rotate, Interface.CommandType.SaveOff);
			RadTI.AddCommand("Scale", Scale, Interface.CommandType.Execute);
			RadTI.AddCommand("Smoothness", Smoothness, Interface.CommandType.Creep);
			RadTI.AddCommand("TransformXY", TransformXY, Interface.CommandType.Execute);
			RadTI.AddCommand("IP", IP, Interface.CommandType.No);
			RadTI.AddCommand("Zoom", Zoom, Interface.CommandType.Execute);
			RadTI.AddCommand("ExtraAxisSensorPin", ExtraAxisSensorPin, Interface.CommandType.Once);
			RadTI.AddCommand("ExtraAxisPin", ExtraAxisPin, Interface.CommandType.Rise);
			RadTI.AddCommand("ExtraAxis", ExtraAxis, Interface.CommandType.Execute);
			RadTI.AddCommand("ExtraAxisStop", ExtraAxisStop, Interface.CommandType.No);
			RadTI.AddCommand("BinaryOutPortPin", BinaryOutPortPin, Interface.CommandType.Rise);
			RadTI.AddCommand("BinaryOutPort", BinaryOutPort, Interface.CommandType.Creep);
			
			RadTI.AddCommand("EditGCode", EditGCode, Interface.CommandType.Execute);
			RadTI.AddCommand("OpenReport", Report, Interface.CommandType.Execute);
			RadTI.AddCommand("SaveFile", SaveFileDialog, Interface.CommandType.Execute);
			RadTI.AddCommand("SaveSecureFile", SaveSecureFileDialog, Interface.CommandType.Execute);
			RadTI.AddCommand("RestoreInterface",Restore,Interface.CommandType.Execute);
			RadTI.AddCommand("File", File, Interface.CommandType.Creep);
			// ToolPathReport uses TempSaveOff. It is the only command here with that type.
			RadTI.AddCommand("ToolPathReport", ToolPathReport, Interface.CommandType.TempSaveOff);
			RadTI.AddCommand("Zone", Zone, Interface.CommandType.Rise);
			RadTI.AddCommand("RunTimer", RunTimer, Interface.CommandType.Execute);
			// SetTimer shares the RunTimer handler under CommandType.No.
			RadTI.AddCommand("SetTimer", RunTimer, Interface.CommandType.No);
			RadTI.AddCommand("StopTimer", StopTimer, Interface.CommandType.Execute);
			RadTI.AddCommand("Simple3Stage", Simple3Stage, Interface.CommandType.SaveOff, Interface.CommandLife.DynamicIfRunned);
			RadTI.AddCommand("Simple3StagePin", Simple3StagePin, Interface.CommandType.Rise);
			RadTI.AddCommand("Simple3StageSensorPin", Simple3StageSensorPin, Interface.CommandType.Once);
            RadTI.AddCommand("SimpleCommand", SimpleCommand, Interface.CommandType.SaveOff, Interface.CommandLife.DynamicIfRunned);
            RadTI.AddCommand("SimpleCommandPin", SimpleCommandPin, Interface.CommandType.Rise);
			RadTI.AddCommand("SimpleCommandSensorPin", SimpleCommandSensorPin, Interface.CommandType.Once);
            RadTI.AddCommand("SimpleCommandManual", SimpleCommandManual, Interface.CommandType.Creep);
            RadTI.AddCommand("G92", G92, Interface.CommandType.No, Interface.CommandLife.DynamicIfStopped);
            RadTI.AddCommand("SavePoint", SavePoint, Interface.CommandType.Execute);
            RadTI.AddCommand("ClearPoints", ClearPoints, Interface.CommandType.Execute);
			RadTI.AddCommand("ReferenceABCenter", ReferenceABCenter, Interface.CommandType.Execute);
            mySynchronizer = new Interface.Link(RadTI.AddCommand("Synchronizer", Synchronizer, Interface.CommandType.No));
			RadTI.AddCommand("ClearToolPath", ClearToolPath, Interface.CommandType.Execute);
			RadTI.AddCommand("AxisSwitchPin", MASwitchPin, Interface.CommandType.Rise);
			RadTI.AddCommand("AxisSwitch", MASwitch, Interface.CommandType.Execute);
			RadTI.AddCommand("ShapeScanner", ShapeScanner, Interface.CommandType.Execute);
			RadTI.AddCommand("ShapeScannerSensorPin", ShapeScannerSensorPin, Interface.CommandType.Once);
			RadTI.AddCommand("ExportSetting", ExportSetting, Interface.CommandType.Execute);
			RadTI.AddCommand("Frame", Frame, Interface.CommandType.Execute);
			RadTI.AddCommand("InterruptStartSensorPin", InterruptStartSensorPin, Interface.CommandType.Once);
			RadTI.AddCommand("InterruptStartPin", InterruptStartPin, Interface.CommandType.Rise);
			RadTI.AddCommand("InterruptStart", InterruptStart, Interface.CommandType.Execute, Interface.CommandLife.DynamicIfStopped);
			RadTI.AddCommand("InterruptEndSensorPin", InterruptEndSensorPin, Interface.CommandType.Once);
			RadTI.AddCommand("InterruptEndPin", InterruptEndPin, Interface.CommandType.Rise);
			RadTI.AddCommand("InterruptEnd", InterruptEnd, Interface.CommandType.Execute, Interface.CommandLife.DynamicIfStopped);
            RadTI.AddCommand("InterruptManual", InterruptManual, Interface.CommandType.Execute);
			RadTI.AddCommand("Interrupt", Interrupt, Interface.CommandType.Execute, Interface.CommandLife.DynamicIfStopped);
			RadTI.AddCommand("InterruptPin",InterruptPin,Interface.CommandType.Rise);
			RadTI.AddCommand("GenerateGCode", GenerateGCode, Interface.CommandType.Execute);
			RadTI.AddCommand("ShowGroup",ShowGroup,Interface.CommandType.Creep);
            // Bookmark is the only command here registered with CommandLife.Permanent.
            RadTI.AddCommand("Bookmark", Bookmark, Interface.CommandType.Execute, Interface.CommandLife.Permanent);
            RadTI.AddCommand("SimpleDelay", SimpleDelay, Interface.CommandType.Execute, Interface.CommandLife.DynamicIfRunned);
            RadTI.AddCommand("SimpleDelayPin", SimpleDelayPin, Interface.CommandType.Rise);

            //---Radox
            if(Interface.Radox)
            {
                // These calls swap the handlers of "Jog" and "JogMode", which were already
                // registered above. They must stay after those AddCommand calls, because they
                // replace existing entries by name.
                RadTI.ChangeCommandMethod("Jog", W_Jog);
                RadTI.ChangeCommandMethod("JogMode", W_JogMode);
                // The Radox jog mode is set here, at startup, so that W_Jog starts in the Radox
                // mode before any operator input arrives.
                W_myJogMode = JogModes.Radox;

                RadTI.AddCommand("RadoxRemotePin", RadoxRemotePin, Interface.CommandType.Once);

				RadTI.AddCommand("DXF-Zoom", DXFZoom, Interface.CommandType.Execute);
                RadTI.AddCommand("DXF-FirstPoint", DXFFirstPoint, Interface.CommandType.Execute);
                RadTI.AddCommand("DXF-Invert", DXFInvert, Interface.CommandType.Execute);
                RadTI.AddCommand("DXF-Optimize", DXFDoOptimize, Interface.CommandType.Execute);
				RadTI.AddCommand("DXF-EditMode", DXFEditMode, Interface.CommandType.Execute);
                RadTI.AddCommand("DXF-GenerateGCode", DXFGenerateGCode, Interface.CommandType.Execute);
                RadTI.AddCommand("DXF-Velocity", DXFVelocity, Interface.CommandType.Creep);
                RadTI.AddCommand("DXF-Rotate", DXFRotate, Interface.CommandType.Execute);
                RadTI.AddCommand("DXF-Flip", DXFFlip, Interface.CommandType.Execute);

                // This extra run condition is hooked up only in the Radox build. In other builds
                // RunExtraCondition keeps whatever value it already had.
                RunExtraCondition = this.Radox_RunExtraCondition;
            }
            //---Events

            myG5459 = new double[100][];
            for (int i = 0; i < 100; i++)
                myG5459[i] = new double[6];

            // The event handlers are attached last, after every command above is registered.
            // Handlers such as General_After1SOnline invoke myReady, which must already hold a
            // link by then.
            RadTI.After1SOnline += new Interface.First1000msEvent(General_After1SOnline);
            RadTI.After1S += new Interface.First1000msEvent(General_After1S);
            RadTI.Reference += new Interface.ReferenceEvent(RadTI_Reference);
            HomeOption += new HomeEvent(General_HomeOption);
            RadPC.OutPortFaultChanged += new Driver.OutPortFaultEvent(RadPC_OutPortFaultChanged);
        }

        bool Radox_RunExtraCondition()
        {
            // Runs are allowed only in simulation or when the driver reports register level 4. Any
            // other level blocks Run while the Radox build is active.
            return Simulation || RadPC.RegisterLevel==4;
        }

        void RadPC_OutPortFaultChanged(bool Fault)
        {
            // On a fault the path is stopped first, and then each axis is stopped by index. This
            // covers axes moving on their own, outside the path.
            if (Fault)
            {
                RadPC.Stop();
                foreach(Axis A in RadPC.Axes)
                    RadPC.Stop(A.Index);
                // The error is set with the OutPortError code, and the matching ClearError below
                // uses the same code. That way only this error is cleared when the fault goes
                // away.
                RadTI.ProgressBar.SetError(Interface.MSG("OutPort Error."), ProgBar.Errors.OutPortError);
            }
            else
                RadTI.ProgressBar.ClearError(Interface.MSG("OutPort Error Cleared."), ProgBar.Errors.OutPortError);
        }

        void General_After1S()
        {
            // In edit mode the controls are left as they are, and the shutdown setting is not read
            // either.
            if (!RadTI.EditMode)
            {
                // Only the direct children of Platform are visited here, not nested controls.
                foreach (Control Ctrl in Platform.Controls)
                {
                    // Controls whose Tag holds a value type are enabled, along with every ProgBar
                    // and Label. Any other control, including one with a null Tag or a
                    // reference-type Tag, keeps its current Enabled state. The type check matches
                    // exactly, so subclasses of ProgBar or Label are not caught by the second
                    // branch.
                    if (Ctrl.Tag != null && Ctrl.Tag.GetType().IsValueType)
                        Ctrl.Enabled = true;
                    else if (Ctrl.GetType() == typeof(ProgBar) || Ctrl.GetType() == typeof(Label))
                        Ctrl.Enabled = true;
                }
                // Shutdown Setting
                MainForm.ShutDown = Registry.GetBool(MainForm.Brineto, "Shutdown", false);
            }
        }

        void General_After1SOnline()
        {
            // This invokes the Ready command through its stored link, with the two flags false and
            // true.
            RadTI.InvokeCommand(myReady, false, true);
        }

        bool General_HomeOption(bool Done)
        {
            // This always returns true, whatever value Done has.
            return true;
        }

        void RadTI_Reference(int GXX)
        {
            // The new reference index is stored before the per-axis values are rebuilt. For a path
            // with 3 axes, indexes 0, 1 and 2 are reloaded through GetReference, and then the
            // display is refreshed.
            RadTI.CurrentReference = GXX;
            // The loop is bounded by MainPath.AxisCount, so axes outside the main path keep their
            // Reference values.
            for (int I = 0; I < RadPC.MainPath.AxisCount; I++)
                RadPC.MainPath.Reference[I] = GetReference(I);
            RefreshReference();
        }


	}
}
