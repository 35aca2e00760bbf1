/*
 * Declares the Controller's state, grouped by machine package; the fields carry no logic of their
 * own. Per-axis arrays have 8 slots, the pin and queue tables 32, and the keypad tables 24 keys
 * with six input and four output pins. Both displace-reference arrays start as NaN in every slot.
 */
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using JalreRio;
using DalleRa;

namespace GalneVia
{
    public partial class Controller
    {
        #region Members

        public event AlarmEvent AlarmEventOption;
        /// <summary>
        /// Forwards to the static Interface.Platform, so every Controller sees the same form.
        /// </summary>
        private Form Platform { get { return DalleRa.Interface.Platform; } }
        /// <summary>
        /// Forwards the same way to the static RadDXF of Interface.
        /// </summary>
        private MidaRo.Interpreter RadDXF { get { return DalleRa.Interface.RadDXF; } }
        private const double R2D = DXFConverter.R2D;
        // Jogs aim at this distance and run until they are stopped.
        private const double Extream = 1e6;
        private OpenFileDialog myOpenFileDialog = new OpenFileDialog();
        private int DXFStartPoint, myDXFMode;
        private float myDXFVelocity;
        private bool OldRemote;
        /// <summary>
        /// 128 link slots.
        /// </summary>
        private Interface.Link[] Remote = new Interface.Link[128];
        private Interface.Link Radox_Link0;
        /// <summary>
        /// Seven separate pins; myRadoxRemotePins below is a single value of its own.
        /// </summary>
        private Driver.IOPin[] myRadoxRemotePin = new Driver.IOPin[7];
        private Driver.IOPin myRadoxRemotePins;
        private bool myRadoxFastJog;
        private int MC_Delay100;
        private double myBorderOverReference;
        /// <summary>
        /// Starts at 1.
        /// </summary>
        private float myJogFeedV = 1;
        private Driver.IOPin myJogModePin;
        private bool my_SaveLastLocation;
        private int my_TimeK;
        private int mySpindleSpeedSteps;

        // Cutter (Controller.DXF.cs, Controller-Cutter.cs, Controller.Cutter.Settings.cs)
        private RegistryKey C_Reg;
        private string C_CutOn, C_CutOff, C_PreCutOn, C_ManualCutOn, C_ManualCutOff, C_HeadChanged, C_HeadChanging;
        private HeadClass[] Heads;
        private int SelectedHead;
        /// <summary>
        /// -1, below every axis index, until something sets it. The same holds for W_RotaryAxis.
        /// </summary>
        private int C_RotaryAxis = -1;
        private double myC_Step, myC_Diameter;
        private JogModes C_myJogMode;
        private Interface.Link myManualCut;
        private bool myC_AutoCut, myC_JogDisplace;
        private int myC_CutStatus;
        private int myC_TimeK;
        private float myC_CutVelocity;
        private double myC_CutTime, myC_PreCutTime, myC_PostCutTime;
        private Driver.IOPin myC_CutPin, myC_PreCutPin, myC_PreCutPlusCutPin, myC_PostCutPin;
        private Driver.IOPin myC_CutSensorPin, myC_PreCutSensorPin;
        private bool myC_CutSensorNC, myC_PreCutSensorNC;
        /// <summary>
        /// Eight slots, all NaN at the start, unlike the head's myDisplaceReference, which starts
        /// at zero.
        /// </summary>
        private double[] myC_DisplaceReference = System.Linq.Enumerable.Repeat(double.NaN, 8).ToArray();
        private Driver.IOPin[] myC_ZFreePin = new Driver.IOPin[3];
        private Driver.IOPin[] myC_ZFreeSensorPin = new Driver.IOPin[3];
        private bool[] myC_ZFreeSensorNC = new bool[3];
        private int C_SCount, C_SIndex;
        private bool C_SInterrupt;
        private double myC_CT;
        /// <summary>
        /// Queues and times of 32 entries each, the same count as the SP pin tables below.
        /// </summary>
        private int[] myC_SPCutOnQueue = new int[32], myC_SPCutOffQueue = new int[32];
        private int[] myC_SPCutOnTime = new int[32], myC_SPCutOffTime = new int[32];
        private Driver.IOPin[] myC_SPCutPin = new Driver.IOPin[32], myC_SPCutSensorPin = new Driver.IOPin[32];
        private bool[] myC_SPCutSensorPinNC = new bool[32], myC_SPLife = new bool[32];
        private Driver.IOPin myC_SPPins;
        private Driver.IOPin mySimpleDelayPin;
        private int mySimpleDelayValue;

        // Water jet (Controller.WaterJet.cs, Controller.WaterJet.EuroCNC.cs)
        private RegistryKey W_Reg;
        private string W_CutOn, W_PreCutOn, W_CutOff, W_ManualCutOn, W_ManualCutOff, W_PompOn, W_PompOff, W_PompLPOn, W_PompLPOff;
        private string W_AbresiveOn, W_AbresiveOff, W_AbresiveE, W_AbresiveD, W_SheetAlignApplied, W_SheetAlignCleared;
        private int W_RotaryAxis = -1;
        private double myW_Step, myW_Diameter;
        private JogModes W_myJogMode;
        private Interface.Link myW_ManualCut;
        private bool myW_JogDisplace, myW_SAY, myW_AbresiveEnabled;
        private int myW_CutStatus;
        private float myW_CutVelocity;
        private double myW_CutTime, myW_PreCutTime, myW_PostCutTime;
        private Driver.IOPin myW_CutPin, myW_PreCutPin, myW_PreCutPlusCutPin, myW_PostCutPin;
        private Driver.IOPin myW_CutSensorPin, myW_PreCutSensorPin;
        private bool myW_CutSensorNC, myW_PreCutSensorNC;
        private Driver.IOPin myW_PompPin, myW_PompLPPin, myW_AbresivePin;
        private double[] myW_DisplaceReference = System.Linq.Enumerable.Repeat(double.NaN, 8).ToArray();

        // Euro CNC keypad (Controller.WaterJet.EuroCNC.cs): 4 rows of 6 keys
        private Timer eurocncTimer;
        private int eurocncH, eurocncIndex;
        /// <summary>
        /// 24 key states, 4 × 6, with one link per key in eurocncLink.
        /// </summary>
        private bool[] eurocncKeys = new bool[24];
        private Interface.Link[] eurocncLink = new Interface.Link[24];
        /// <summary>
        /// Six input pins and four output pins, matching the six keys of a row and the four rows.
        /// </summary>
        private Driver.IOPin[] myKeyPadInPin = new Driver.IOPin[6];
        private Driver.IOPin[] myKeyPadOutPin = new Driver.IOPin[4];
        private Driver.IOPin myKeyPadOutPins;
        private int myeurocncJogMode;
        private double myeurocncJogStep;
        private float myeurocncJogVelocityXY, myeurocncJogVelocityZ;

        // Shape scanner (Controller.ShapeScanner.cs)
        private RegistryKey SS_Reg;
        private int SS_Flag, MyShapeScannerXA, MyShapeScannerYA;
        private ToolPath MyShapeScannerTP;
        private float MyShapeScannerVelocity, MyShapeTestBlockSize;
        private double MyShapeScannerK1, MyShapeScannerK2, MyShapeScannerStep;
        private List<PointF> MySSL;
        private RectangleF MyGlassBound;
        private double mySG_LaserSensorXOffset, mySG_LaserSensorYOffset;

        // Injector (Controller.Cutter.Settings.cs, Controller.Injector.HotWire.cs)
        private RegistryKey I_Reg;
        private Interface.Link myManualInjector;
        private double myI_InjectTime;
        private int myI_PostInjectTime, myI_SuctionTime;
        private Driver.IOPin myI_InjectPin, myI_SuctionPin;
        private Driver.IOPin[] myI_ZFreePin = new Driver.IOPin[3];

        // Hot wire (Controller.Injector.HotWire.cs)
        private RegistryKey H_Reg;
        private int myH_HotWireTime, myH_WaitTime;
        private bool myH_HotWireOn, myH_HotWireSensorNC;
        private Driver.IOPin myH_HotWirePin, myH_HotWireSensorPin;

        // Laser PC (Controller.Injector.HotWire.cs, Controller.Misc.cs)
        private RegistryKey LPC_Reg;
        private bool myLPC_Power, myLPC_Cut, myLPC_Coolant;
        private double myLPC_PowerFeed, myLPC_PowerFeedStep, myLPC_BinaryFactor;
        private Driver.Analog myLPC_PowerFeedPin;
        private Driver.IOPin myLPC_PowerPin, myLPC_CutPin, myLPC_CoolantPin, myLPC_BinaryAllPin;
        /// <summary>
        /// Room for up to 32 binary output pins.
        /// </summary>
        private Driver.IOPin[] myLPC_BinaryOutPortPin = new Driver.IOPin[32];
        private int myLPC_BinaryPinCount;

        // Misc / grinding (Controller.Misc.cs, Controller.SimpleLaser.FastCut.cs)
        private RegistryKey M_Reg, M_RegT;
        private double myM_DLength, myM_RollDiameter, myM_Module, myM_ToolStep, myM_ToothStep, myM_Velocity;
        private int myM_DNo, myM_ToothCount, myM_RoundCount, myM_LastToothCount, myM_LastRoundCount, my_MGrindingCount;
        /// <summary>
        /// 100 tooth-offset slots.
        /// </summary>
        private double[] myM_ToothOffset = new double[100];

        // Simple laser (Controller.SimpleLaser.FastCut.cs)
        private RegistryKey NL_Reg;
        private string L_PowerOn, L_PowerOff, L_PulseText;
        private bool myNL_Power, myNL_Cut, myNL_Pulse;
        private int myNL_CutDelay, myNL_AfterCutDelay, myNL_PulsePeriod, myNL_BinaryPinCount;
        private double myNL_PowerFeed, myNL_PowerFeedStep, myNL_BinaryFactor, myNL_MinCutFeed;
        private Driver.Analog myNL_PowerFeedPin;
        private Driver.IOPin myNL_PowerPin, myNL_CutPin, myNL_CutSensorPin, myNL_BinaryAllPin;
        private Driver.IOPin[] myNL_BinaryOutPortPin = new Driver.IOPin[32];

        // Fast cut (Controller.SimpleLaser.FastCut.cs)
        private RegistryKey FC_Reg;
        private bool myFC_Cut, myFC_CutEnabled;
        private Driver.IOPin myFC_CutPin;

        #endregion Members
    }
}
