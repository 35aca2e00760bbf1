/*
 * Runs a ring-profile routine in the Controller and holds the state of its machine modes.
 * Ring_Scan is called with Enabled, Down and Timer flags. It moves the head to the park location,
 * then probes and steps along the first axis, adding each touched point to myRingPoints.
 * Ring_GenerateGCode turns those points into a G-code file of deeper and deeper passes and opens
 * it. Each Ring_ setting handler routes one myRing_ field through Ring_Parameter, which answers
 * Get, Set and Save. A new scan clears the profile that the generator reads.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using JalreRio;
using DalleRa;
using Microsoft.Win32;

namespace GalneVia
{
    public partial class Controller
    {
        #region Ring

        private void Ring_Scan(Interface.Link Link, Interface.Flag Flag)
        {
            switch (Flag)
            {
                case Interface.Flag.Enabled:
                    // Scanning needs a live or a simulated machine; either flag is enough.
                    if ((RadPC.Status.Control & (Driver.Controls.Online | Driver.Controls.Simulation)) == 0) return;
                    // Emergency or Hold disables the scan even when the machine is online.
                    if ((RadPC.Status.Control & (Driver.Controls.Emergency | Driver.Controls.Hold)) != 0) return;
                    Link.Enabled = true;
                    break;
                case Interface.Flag.Down:
                    // The scan starts at the park location: Ring_ParkDone starts the capture once
                    // the head is there, or at once when it already is.
                    myRingPoints.Clear();
                    // TempInt holds the scan phase: 0 means the next Timer tick reads a probe
                    // result, 1 means a lift-and-step jog has been issued.
                    Link.Command.TempInt = 0;
                    // myTempLocation must get the park location before the displacement command is
                    // invoked.
                    myTempLocation = myPark;
                    if (!RadTI.InvokeCommand(myDisplace, true, 14)) Ring_ParkDone();
                    break;
                case Interface.Flag.Timer:
                    // The capture ticks here: a touch stores the point (first axis, touched second
                    // axis), then the head lifts PenUp and steps Step along the first axis (TempInt
                    // 1) and probes again. A probe that ends untouched, or the end of the first
                    // axis, ends the scan.
                    if (RadPC.Status.Jog != 0) return;
                    // This tick comes once the lift-and-step jog has finished (Jog is zero). It
                    // only resets the flag and restarts the probe through Ring_ParkDone, without
                    // reading the capture.
                    if (Link.Command.TempInt == 1)
                    {
                        Link.Command.TempInt = 0;
                        Ring_ParkDone();
                        return;
                    }
                    // The coordinates are narrowed from double to float for PointF. The point is
                    // stored before the end test, so the last touch is kept.
                    if (RadTI.Captured) myRingPoints.Add(new PointF((float)RadPC.CaptureLocation[0], (float)RadPC.CaptureLocation[1]));
                    // Example: Location 95, Step 10 and MaxCourse 100 give 105 > 100, so the scan
                    // stops even though the probe touched.
                    if (!RadTI.Captured || RadPC.Axes[0].Location + myRing_Step > RadPC.Axes[0].MaxCourse)
                    {
                        // Stopping clears the timer and the capture and refreshes the indicators.
                        // myRingPoints keeps its points for Ring_GenerateGCode.
                        RadPC.ClearTimer();
                        RadTI.ClearCapture();
                        RadTI.Update(Interface.Updates.Indicators);
                        return;
                    }
                    // The capture is cleared before jogging, so the next probe does not see the
                    // old touch.
                    RadTI.ClearCapture();
                    Link.Command.TempInt = 1;
                    // Both jogs use ScanVelocity, and they are issued in call order: axis 1 lifts
                    // by PenUp, then axis 0 moves by Step.
                    RadPC.Jog(1, myRing_PenUp, myRing_ScanVelocity);
                    RadPC.Jog(0, myRing_Step, myRing_ScanVelocity);
                    RadTI.Update(Interface.Updates.Indicators);
                    break;
            }
        }

        /// <summary>
        /// Writes the scanned profile as passes of DepthStep down to Depth, each run Overlap past
        /// the last point, with the spindle on (M3) and its speed (E) going from SpindleSpeedStart
        /// to SpindleSpeedEnd over the passes, then off (M5), and opens it.
        /// </summary>
        private void Ring_GenerateGCode(Interface.Link Link, Interface.Flag Flag)
        {
            switch (Flag)
            {
                case Interface.Flag.Enabled:
                    // No file is generated while a program is running.
                    if ((RadPC.Status.Control & Driver.Controls.Running) != 0) return;
                    // At least two points are needed: the first gives the start and return
                    // position, the last gives the start of the overlap run.
                    if (myRingPoints == null || myRingPoints.Count < 2) return;
                    Link.Enabled = true;
                    break;
                case Interface.Flag.Down:
                    // The output always goes to Ring.nc in the user's temp folder, and
                    // StreamWriter overwrites any earlier file there.
                    string FileName = Path.Combine(Path.GetTempPath(), "Ring.nc");
                    using (StreamWriter W = new StreamWriter(FileName))
                    {
                        // Every pass starts at and returns to P0; PN is where the overlap run
                        // begins.
                        PointF P0 = myRingPoints[0], PN = myRingPoints[myRingPoints.Count - 1];
                        // Example: Depth 1.0 and DepthStep 0.3 give ceil(3.33) = 4 passes. A Depth
                        // of 0 still gives one pass.
                        int Passes = Math.Max(1, (int)Math.Ceiling(myRing_Depth / myRing_DepthStep));
                        W.WriteLine("G90");
                        W.WriteLine("M3");
                        // A single rapid move to PenUp above the first point comes before any cut.
                        W.WriteLine("G0X" + DXFConverter.STR(P0.X) + "Y" + DXFConverter.STR(P0.Y + myRing_PenUp));
                        for (int K = 1; K <= Passes; K++)
                        {
                            // Min holds the last pass at Depth. With the numbers above, D goes
                            // 0.3, 0.6, 0.9, then 1.0 rather than 1.2.
                            double D = Math.Min(K * myRing_DepthStep, myRing_Depth);
                            // The spindle speed rises linearly in integer arithmetic, multiplying
                            // before dividing so each step truncates only once. Example: SSS 1000,
                            // ESS 4000 and 4 passes give 1000, 2000, 3000, 4000. The Passes == 1
                            // test avoids a division by zero.
                            int E = Passes == 1 ? myRing_SSS : myRing_SSS + (myRing_ESS - myRing_SSS) * (K - 1) / (Passes - 1);
                            // The feed word and E are written again on every pass, so each pass
                            // sets its own speed.
                            W.WriteLine(DXFConverter.GetFeed(myRing_Feed) + "E" + E);
                            foreach (PointF P in myRingPoints)
                                W.WriteLine("G1X" + DXFConverter.STR(P.X) + "Y" + DXFConverter.STR(P.Y - D));
                            // The cut runs Overlap further along X past the last point, at the
                            // same depth.
                            W.WriteLine("G1X" + DXFConverter.STR(PN.X + myRing_Overlap) + "Y" + DXFConverter.STR(PN.Y - D));
                            // The head rises to the start height plus PenUp before the X return,
                            // so the rapid move back to P0.X is made raised.
                            W.WriteLine("G0Y" + DXFConverter.STR(P0.Y + myRing_PenUp));
                            W.WriteLine("G0X" + DXFConverter.STR(P0.X));
                        }
                        W.WriteLine("M5");
                        // M30 is written without a trailing newline.
                        W.Write("M30");
                    }
                    // The using block has closed the file before OpenFile is called.
                    OpenFile(FileName, true, false);
                    break;
            }
        }

        /// <summary>
        /// Step and PenUp stay double; the other handlers cast the result to float, and the spindle
        /// speeds to int.
        /// </summary>
        private void Ring_Step(Interface.Link Link, Interface.Flag Flag) { myRing_Step = Ring_Parameter(Link, Flag, myRing_Step, "Step"); }
        private void Ring_PenUp(Interface.Link Link, Interface.Flag Flag) { myRing_PenUp = Ring_Parameter(Link, Flag, myRing_PenUp, "PenUp"); }
        private void Ring_ScanVelocity(Interface.Link Link, Interface.Flag Flag) { myRing_ScanVelocity = (float)Ring_Parameter(Link, Flag, myRing_ScanVelocity, "ScanVelocity"); }
        private void Ring_Feed(Interface.Link Link, Interface.Flag Flag) { myRing_Feed = (float)Ring_Parameter(Link, Flag, myRing_Feed, "Feed"); }
        private void Ring_Smooth(Interface.Link Link, Interface.Flag Flag) { myRing_Smooth = (float)Ring_Parameter(Link, Flag, myRing_Smooth, "Smooth"); }
        private void Ring_Depth(Interface.Link Link, Interface.Flag Flag) { myRing_Depth = (float)Ring_Parameter(Link, Flag, myRing_Depth, "Depth"); }
        // A step of 0 or less is refused (the box shows the step kept): the passes are Depth / DepthStep.
        private void Ring_DepthStep(Interface.Link Link, Interface.Flag Flag) { myRing_DepthStep = (float)Ring_Parameter(Link, Flag == Interface.Flag.Set && Link.Value <= 0 ? Interface.Flag.Get : Flag, myRing_DepthStep, "DepthStep"); }
        private void Ring_Overlap(Interface.Link Link, Interface.Flag Flag) { myRing_Overlap = (float)Ring_Parameter(Link, Flag, myRing_Overlap, "Overlap"); }
        /// <summary>
        /// Casting to int drops any fraction of a spindle speed: 1500.9 becomes 1500.
        /// </summary>
        private void Ring_SpindleSpeedStart(Interface.Link Link, Interface.Flag Flag) { myRing_SSS = (int)Ring_Parameter(Link, Flag, myRing_SSS, "SpindleSpeedStart"); }
        private void Ring_SpindleSpeedEnd(Interface.Link Link, Interface.Flag Flag) { myRing_ESS = (int)Ring_Parameter(Link, Flag, myRing_ESS, "SpindleSpeedEnd"); }

        /// <summary>The ring parameters: Get/Set/Save of one value under the name Ring_Initialize reads.</summary>
        private double Ring_Parameter(Interface.Link Link, Interface.Flag Flag, double Value, string Name)
        {
            // Every flag returns Value, and only Set replaces it. For Enabled, Get and Save, the
            // caller's assignment leaves the field unchanged.
            switch (Flag)
            {
                case Interface.Flag.Enabled:
                    // The ring parameters are editable in any machine state.
                    Link.Enabled = true;
                    break;
                case Interface.Flag.Get:
                    Link.Value = Value;
                    break;
                case Interface.Flag.Set:
                    Value = Link.Value;
                    // Changed is set so the edit is flagged on the command.
                    Link.Command.Changed = true;
                    break;
                case Interface.Flag.Save:
                    // Save writes the value passed in, which is the field's current value, not
                    // Link.Value.
                    DalleRa.Registry.SetDbl(Ring_Reg, Name, Value);
                    break;
            }
            return Value;
        }

        #endregion Ring

        /// <summary>
        /// Only ever detached (Controller.Plasma.cs:186, when X or Y has no home pin); nothing
        /// attaches it, so it does no work.
        /// </summary>
        private void Controller_RadPC_HomeDone()
        {
        }

        #region Members

        // Plasma and THC
        private RegistryKey P_Reg;
        private RegistryKey P_THCReg;
        private string C_THCOn, C_THCOff;
        private string P_Touching, P_CutError, P_AntiError;
        private double P_RadPC_RealTimeSValue, P_RadPC_RealTimeEValue;
        private double P_RadPC_RealTimeLocationS, P_RadPC_RealTimeLocationE;
        private int P_TorchValueStep;
        private JogModes P_myJogMode;
        private Driver.IOPin myP_CutPin;
        private Driver.IOPin myP_TouchPin;
        private Driver.IOPin myP_CutSensorPin;
        private bool myP_CutSensorNC;
        private Driver.IOPin myP_TorchSensorPin;
        private bool myP_TorchSensorNC;
        private Driver.IOPin myP_AntiCollisionSensorPin;
        private bool myP_AntiCollisionSensorNC;
        private int myP_AntiCollision;
        /// <summary>
        /// Three slots, indexed together with the two arrays below.
        /// </summary>
        private Driver.IOPin[] myP_ZFreePin = new Driver.IOPin[3];
        private Driver.IOPin[] myP_ZFreeSensorPin = new Driver.IOPin[3];
        private bool[] myP_ZFreeSensorNC = new bool[3];
        private int myP_CutStatus;
        private float myP_CutTime;
        private float myP_CutVelocity;
        private bool myP_THCEnabled, myP_AlwaysTouch, myP_FirstTouch;
        private int myP_THCThereshold;
        private int myP_TorchValue, myP_TorchValueNew;
        private float myP_TouchVelocity, myP_SafeZVelocity;
        private double myP_SafeZ, myP_StartDistance, myP_TouchSensorOffset, myP_ZReference, myP_Lift;
        private uint myP_DirectAxisVoltage0;
        private Label myP_TorchVoltageLabel;
        private string myP_TorchVoltageText;
        // NaN: no jog displacement pending on that axis (one slot per driver axis, at most 8).
        private double[] myP_DisplaceReference = { double.NaN, double.NaN, double.NaN, double.NaN, double.NaN, double.NaN, double.NaN, double.NaN };

        // Ring
        private RegistryKey Ring_Reg;
        private Interface.Link myRingScan;
        /// <summary>
        /// The list starts empty, so the Count check in Ring_GenerateGCode works before any scan.
        /// Ring_Scan fills it and Ring_GenerateGCode reads it.
        /// </summary>
        private List<PointF> myRingPoints = new List<PointF>();
        /// <summary>
        /// Step and PenUp are the scan's jog distances, and PenUp is also the raised height in the
        /// generated G-code.
        /// </summary>
        private double myRing_Step, myRing_PenUp, myRing_PenDown;
        /// <summary>
        /// Feed, Depth, DepthStep and Overlap shape the generated passes; ScanVelocity is the jog
        /// speed used by the scan.
        /// </summary>
        private float myRing_ScanVelocity, myRing_Feed, myRing_Smooth, myRing_Depth, myRing_DepthStep, myRing_Overlap;
        /// <summary>
        /// Spindle speeds for the first and last pass, written as E.
        /// </summary>
        private int myRing_SSS, myRing_ESS;

        // Sewing
        private ToolPath SW_TP;
        private float SW_CutVelocity;
        private Interface.Link mySWCut;
        private Driver.IOPin mySW_CutPin;
        private Driver.IOPin mySW_StringSensorPin;
        private bool mySW_StringSensorNC;
        private Driver.IOPin mySW_ZPin;
        private Driver.IOPin mySW_ZUpSensorPin;
        private bool mySW_ZUpSensorNC;
        private int mySW_ZDelay;

        // Punch
        private Interface.Link myPunch;
        private Driver.IOPin myPunchPin, myPunchUpPin, myPunchDownPin;
        private Driver.IOPin myPunchHolderPin, myPunchHolderUpPin, myPunchHolderDownPin;
        private Driver.IOPin myPunchUpSensorPin, myPunchDownSensorPin, myPunchHolderSensorPin;
        private bool myPunchUpSensorNC, myPunchDownSensorNC, myPunchHolderSensorNC;
        private int myPunchUpDelay, myPunchDownDelay, myPunchHolderUpDelay, myPunchHolderDownDelay;
        private bool myPunchManual;
        private string _P_HolderDown, _P_HolderUp, _P_PunchDown, _P_PunchUp;

        // Laser
        private RegistryKey L_Reg;
        private bool myL_Power, myL_Cut, myL_Pulse, myL_OptimizeCut, myL_DeselectEnabled;
        private double myL_PowerFeed, myL_PowerFeedStep, myL_MinCutFeed, myL_GasFeedStep;
        private Driver.Analog myL_PowerFeedPin, myL_CutFeedPin, myL_GasFeedPin;
        private Driver.IOPin myL_CutPin, myL_CutSensorPin, myL_GasesPin;
        /// <summary>
        /// Eight gas outputs, indexed 0 to 7.
        /// </summary>
        private Driver.IOPin[] myL_GasPin = new Driver.IOPin[8];
        private int myL_SelectedGas;
        private int myL_CutDelay, myL_AfterCutDelay, myL_PulsePeriod;
        // Laser image settings (CAMPro.ImageForm)
        public float myImgWidth, myImgHeight, myImgStep, myImgVelocity, myImgK;
        public bool myImgChain, myImgDarkBackground;

        // Laser X
        private RegistryKey LX_Reg;
        private int LX_PW;
        private bool myLX_Power, myLX_Cut, myLX_Pulse;
        private double myLX_PowerFeed, myLX_PowerFeedStep, myLX_MinCutFeed;
        private Driver.Analog myLX_PowerFeedPin, myLX_CutFeedPin;
        private Driver.IOPin myLX_PowerPin, myLX_CutPin, myLX_CutSensorPin;
        /// <summary>
        /// Thirty-two slots; myLX_BinaryPinCount is held apart from the array length.
        /// </summary>
        private Driver.IOPin[] myLX_BinaryOutPortPin = new Driver.IOPin[32];
        private Driver.IOPin myLX_BinaryAllPin;
        private int myLX_BinaryPinCount;
        private double myLX_BinaryFactor;
        private int myLX_CutDelay, myLX_PreCutDelay, myLX_AfterCutDelay, myLX_PulsePeriod;

        // Foam injector
        private RegistryKey FI_Reg;
        /// <summary>
        /// This Windows Forms timer is created with the controller and raises Tick on the UI
        /// thread.
        /// </summary>
        private System.Windows.Forms.Timer FI_Timer = new System.Windows.Forms.Timer();
        private Interface.Link myFIManualInject, myFICleaning, myFITesting;
        private Driver.IOPin myFI_InjectPin, myFI_MixerPin, myFI_Pump1Pin, myFI_Pump2Pin, myFI_CleanerPin, myFI_AirPin;
        private bool myFI_InjectOn, myFI_ManualInject;
        private bool myFIManualClean, myFITestFlag;
        private int myFIStandbyTimeout, myFIDryingTime, myFIWashingTime, myFITestMixingTime, myFITestTime;
        private double[] myFITestLocation, myFICleanLocation;
        /// <summary>
        /// Ring_Scan sets this to the park location before it invokes the displacement command.
        /// </summary>
        private double[] myTempLocation;
        private bool DoParkEventEnabled;
        private string _FI_InjectOn, _FI_InjectOff, _FI_MixerOn, _FI_MixerOff, _FI_Pump1On, _FI_Pump1Off, _FI_Pump2On, _FI_Pump2Off;
        private string _FI_CleanerOn, _FI_CleanerOff, _FI_AirOn, _FI_AirOff;

        // Glass
        private RegistryKey GL_Reg;
        private RegistryKey[] GL_RegPathAxis;
        private Interface.Link mySG_Blower;
        private Driver.IOPin mySG_BrakerPins;
        private Driver.IOPin mySG_ZAxis1Pin, mySG_ZAxis2Pin;
        private Driver.IOPin mySG_ZAxisSensor1Pin, mySG_ZAxisSensor2Pin;
        private bool mySG_ZAxisSensor1NC, mySG_ZAxisSensor2NC;
        private int mySG_ZAxisDelay;
        private bool mySG_ZAxisManual, mySG_OilManual, mySG_Peeling;
        private double mySG_PeelingXOffset, mySG_PeelingYOffset;
        private float mySG_AnalogValue;
        private int mySG_LoaderUpDelay1, mySG_LoaderUpDelay2, mySG_LoaderDownDelay;

        #endregion Members
    }
}
