/*
 * Drives a controller board over a Communication link from one background thread. Loop connects,
 * checks the board by its reset pattern, then repeatedly takes Sync and runs Cycle. Cycle lets the
 * running ToolPath or each jogging Axis fill samples up to Lead ahead of the board, turns each 0.5
 * ms sample into at most 255 pulses per axis, and reads back 64 input registers that update
 * status, inputs, homing, capture and the timer. Public calls take the same lock and only change
 * state or queue (register, value) pairs. Events are collected in lists and posted to the
 * constructing thread's SynchronizationContext.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace JalreRio
{
    /// <summary>
    /// Joins the motion side to the controller board. It opens a Communication (LAN at the given
    /// address, or the Simulator in simulation), streams the axes' 0.5 ms samples to the board as
    /// motion blocks of (register, value) pairs, and follows the board's registers: block index
    /// 32-35, in-port 0-3, ready axes 4, board status 5, capture 36-39, home edges 56-63.
    /// Registration, memory, clock and tag are asked of the board (command register 127, answer in
    /// input registers 40-55); the Driver itself makes no key and reports only what the board says.
    /// </summary>
    public class Driver
    {
        #region Types
        /// <summary>
        /// Bit n-1 is pin Pn, so the 32-bit value maps byte by byte onto output registers 12-15 and
        /// input registers 0-3, with P1 in the lowest bit of the first byte.
        /// </summary>
        [Flags]
        public enum IOPin : uint
        {
            None = 0,
            P1 = 1u << 0, P2 = 1u << 1, P3 = 1u << 2, P4 = 1u << 3, P5 = 1u << 4, P6 = 1u << 5, P7 = 1u << 6, P8 = 1u << 7,
            P9 = 1u << 8, P10 = 1u << 9, P11 = 1u << 10, P12 = 1u << 11, P13 = 1u << 12, P14 = 1u << 13, P15 = 1u << 14, P16 = 1u << 15,
            P17 = 1u << 16, P18 = 1u << 17, P19 = 1u << 18, P20 = 1u << 19, P21 = 1u << 20, P22 = 1u << 21, P23 = 1u << 22, P24 = 1u << 23,
            P25 = 1u << 24, P26 = 1u << 25, P27 = 1u << 26, P28 = 1u << 27, P29 = 1u << 28, P30 = 1u << 29, P31 = 1u << 30, P32 = 1u << 31
        }
        /// <summary>
        /// The Enabled, Ready, Run and Jog sets hold one bit per axis index; the constructor's (1
        /// &lt;&lt; AxisCount) - 1 gives the set of all axes.
        /// </summary>
        [Flags]
        public enum AxisFlag : byte { None = 0, X = 1, Y = 2, Z = 4 }
        [Flags]
        public enum Analog { None = 0, Analog1 = 1, Analog2 = 2 }
        /// <summary>The control-status set, one 16-bit word (Statuses.Control).</summary>
        [Flags]
        public enum Controls : ushort
        {
            Online = 0x0001, PathExist = 0x0002, Homing = 0x0004, Running = 0x0008,
            Emergency = 0x0010, AxesAlarm = 0x0020, Register = 0x0040, Simulation = 0x0080,
            HomeDone = 0x0100, Forward = 0x0200, Backward = 0x0400, Hold = 0x0800,
            Remote = 0x1000, Limit = 0x2000, ServoOn = 0x4000
        }
        public enum Directions { Positive = 1, Negative = -1 }
        public enum PathDirections { Forward = 1, Backward = -1 }
        public enum MemoryType { ControllerFlash = 0, User = 1 }
        [Flags]
        public enum CaptureFlags { None = 0, Post = 1 }
        public enum HomeModes { Soft = 0, Hard = 1 }
        /// <summary>Register levels named by Controller.Plasma.THC.cs (values not pinned by the code).</summary>
        public enum Registeration { ClassC1 = 2, ClassD = 4, ClassM1 = 6 }

        /// <summary>
        /// A value type: Status hands out a snapshot, and CheckStatus compares whole snapshots
        /// field by field to decide whether StatusChanged fires.
        /// </summary>
        public struct Statuses
        {
            public AxisFlag Enabled, Ready, Run, Jog, LimitN, LimitP;
            public Controls Control;
        }

        /// <summary>
        /// State kept per axis for AddBlock: fractional pulses carried from sample to sample, the
        /// sign of the last nonzero step, backlash pulses added on a reversal, and Coeficient,
        /// which turns a location difference into pulses.
        /// </summary>
        internal class AxisProperty
        {
            /// <summary>
            /// Fractional pulses in units of 1/65536, indexed by sample number &amp; Mask; the size
            /// must stay Mask + 1 so every sample number maps into it.
            /// </summary>
            public int[] Remainder = new int[16384];
            public int Backlash;
            public double Coeficient;
            public int LastDirection;
        }
        #endregion

        #region Delegates and events
        public delegate void StatusChangedEvent(Statuses Status);
        public delegate void OnlineChangedEvent(bool Value);
        public delegate void InPortChangedEvent(IOPin NewValue, IOPin OldValue);
        public delegate void OutPortChangedEvent(IOPin NewValue, IOPin OldValue);
        public delegate void AnalogChangedEvent(Analog Pin, double NewValue, double OldValue);
        public delegate void HomeDoneEvent();
        public delegate void AxisStopedEvent(Axis Axis, bool Manual);
        public delegate void ToolPathStopedEvent(ToolPath ToolPath, bool Manual, bool Purge);
        public delegate void RealTimeEvent(double Velocity, double[] Location, short Extra);
        public delegate void RealTimeLocationEvent(double Location);
        public delegate void CaptureDoneEvent(double[] Location);
        public delegate void DirectAxisFeedbackChangedEvent(bool Feedback);
        public delegate void OutPortFaultEvent(bool Fault);
        /// <summary>Timer tick: the object given to SetTimer, its flag and the ms since it was set.</summary>
        public delegate void TimerEvent(object TimerObject, int Flag, int Time);

        public event StatusChangedEvent StatusChanged;
        public event OnlineChangedEvent OnlineChanged;
        public event InPortChangedEvent InPortChanged;
        public event OutPortChangedEvent OutPortChanged;
        public event AnalogChangedEvent AnalogChanged;
        public event HomeDoneEvent HomeDone;
        public event AxisStopedEvent AxisStoped;
        public event ToolPathStopedEvent ToolPathStoped;
        public event RealTimeEvent RealTime;
        public event RealTimeLocationEvent RealTimeLocation;
        public event CaptureDoneEvent CaptureDone;
        public event DirectAxisFeedbackChangedEvent DirectAxisFeedbackChanged;
        public event OutPortFaultEvent OutPortFaultChanged;
        public event TimerEvent TimerTick;
        #endregion

        #region Internal state used by Axis and ToolPath
        internal Statuses myStatus;
        internal bool myStatusChanged;
        internal AxisFlag myEnabled;
        internal double myPulseRate = 100000;
        internal double myDivider = 1;
        internal double myJunctionFactor = 1;
        internal double myMinLineLength;
        internal bool myTrace;
        internal float myVelocityFactor = 1;
        internal uint BufferIndex;
        internal int Smooth = 1;
        internal bool Locating;
        internal AxisProperty[] AxisProperties;
        #endregion

        /// <summary>
        /// 16383 is 2^14 - 1: sample numbers are uint counters that keep growing, and ring buffers
        /// are indexed by number &amp; Mask.
        /// </summary>
        const uint Mask = 16383;
        const uint Lead = 80;               // samples kept queued ahead of the board (40 ms)
        /// <summary>
        /// Command codes are written to register 127; register 127 with value 0 is the plain read
        /// request that ends every exchange.
        /// </summary>
        const byte CmdReset = 0x80, CmdReadMemory = 0x10, CmdWriteMemory = 0x11, CmdInfo = 0x12, CmdReadClock = 0x13,
            CmdWriteClock = 0x14, CmdRegister = 0x15, CmdIncreaseTag = 0x16, CmdWriteWork = 0x17, CmdSpecial = 0x18, CmdResetAlarm = 0x19;

        readonly object Sync = new object();
        readonly SynchronizationContext mySync;
        Communication Comm, myConnecting;
        Thread myThread;
        volatile bool myClosing;
        bool mySimulation;
        string myAddress;
        /// <summary>
        /// The board's 64 input registers as read at the end of the last exchange; read and written
        /// under Sync.
        /// </summary>
        readonly byte[] IRegister = new byte[64];
        /// <summary>
        /// myOBuffer is sent at the start of the next exchange; myQBuffer is sent just before the
        /// next motion block, so its changes keep step with the motion.
        /// </summary>
        readonly List<byte> myOBuffer = new List<byte>();   // immediate pairs
        readonly List<byte> myQBuffer = new List<byte>();   // pairs queued with the next motion block
        /// <summary>
        /// myHeader is the number of the next sample not yet sent; it starts at 2 and only grows.
        /// myBoardBase is myHeader at the last connection, the origin for the board's block index.
        /// </summary>
        uint myHeader = 2, myBoardBase;
        byte mySequence;
        int myCycles;
        /// <summary>
        /// Makes the first Cycle after a connection recompute every profile.
        /// </summary>
        bool myFirst = true;
        ToolPath myRunPath;
        AxisFlag myHomed, myLastRun;
        IOPin myInPort, myOutPort, myInternalPins, myInPortSimulator;
        Statuses myLastRaised;
        bool myOutPortFault, myFeedback;
        double[] myAnalog = new double[3];

        /// <summary>
        /// Captures the creating thread's SynchronizationContext: handlers run on that thread, and
        /// when there is none they run inline on the driver's thread while it holds Sync.
        /// </summary>
        public Driver(int AxisCount)
        {
            mySync = SynchronizationContext.Current;
            this.AxisCount = AxisCount;
            AxisProperties = new AxisProperty[AxisCount];
            for (int i = 0; i < AxisCount; i++) AxisProperties[i] = new AxisProperty();
            Axes = new Axis[AxisCount];
            for (int i = 0; i < AxisCount; i++) Axes[i] = new Axis(this, i);
            // With AxisCount 3 this is 7 (X|Y|Z), so every axis starts enabled; WriteEnable sends
            // this mask to register 9.
            myEnabled = (AxisFlag)((1 << AxisCount) - 1);
            myStatus.Enabled = myEnabled;
            MainPath = new ToolPath(this, AxisCount);
            // Clone gives the path its own array holding the same Axis objects, so replacing an
            // entry there leaves Axes unchanged.
            MainPath.Axes = (Axis[])Axes.Clone();
            MainPath.SetAxesMask();
            ActivePath = MainPath;
            // Runs last because it needs the axes created above.
            UpdateAxesCoeficient();
        }

        #region Paths and axes
        public int AxisCount { get; private set; }
        public Axis[] Axes { get; private set; }
        public Axis[] AxesBase { get { return Axes; } }
        public ToolPath MainPath { get; private set; }
        public ToolPath ActivePath { get; set; }
        /// <summary>
        /// Refreshes Enabled from myEnabled on every read, so CheckStatus also notices changes to
        /// the enabled set.
        /// </summary>
        public Statuses Status { get { myStatus.Enabled = myEnabled; return myStatus; } }
        public double MinLineLength { get; set; }
        public bool Trace { get { return myTrace; } set { myTrace = value; } }
        public float VelocityFactor { get { return myVelocityFactor; } set { myVelocityFactor = value; } }
        /// <summary>
        /// Clamped to 1..250: 0 becomes 1 and 300 becomes 250; AddBlock averages over this many
        /// samples.
        /// </summary>
        public int Smoothness { get { return Smooth; } set { Smooth = Math.Min(Math.Max(1, value), 250); } }
        public bool PreInterrupt { get; set; }
        public bool InternalPinsEvent { get; set; }
        public Controls EmergencyMask { get; set; } = Controls.Emergency;
        public Controls DeployMask { get; set; }

        public double[] Location
        {
            get { double[] L = new double[AxisCount]; for (int i = 0; i < AxisCount; i++) L[i] = Axes[i].Location; return L; }
            // Entries past AxisCount are ignored, and a shorter array leaves the remaining axes as
            // they were.
            set { lock (Sync) for (int i = 0; i < AxisCount && i < value.Length; i++) Axes[i].Location = value[i]; }
        }
        public float[] Velocity
        {
            get
            {
                float[] V = new float[AxisCount];
                // The difference of the last two samples times 2000 (samples per second at 0.5 ms)
                // gives units per second for each axis.
                for (int i = 0; i < AxisCount; i++)
                    V[i] = (float)((Axes[i].GetLocation(BufferIndex) - Axes[i].GetLocation(BufferIndex - 1)) * 2000);
                return V;
            }
        }
        public void WrapNear(double[] Location)
        {
            // Applies each entry to the axis with the same index under the lock; entries past
            // AxisCount are ignored.
            lock (Sync) for (int i = 0; i < AxisCount && i < Location.Length; i++) Axes[i].WrapNear(Location[i]);
        }

        internal void SetInternalPins()
        {
            IOPin P = IOPin.None;
            // The union of every axis's home, fast-home and limit pins; Inputs holds back
            // InPortChanged when only these pins changed.
            if (Axes != null) foreach (Axis A in Axes) if (A != null) P |= A.myHomePin | A.myHomeFastPin | A.myNLimitPin | A.myPLimitPin;
            myInternalPins = P;
        }
        internal void UpdateAxesCoeficient()
        {
            if (Axes == null) return;
            // The sign of Direction divided by Step; AddBlock multiplies each location difference
            // by it to get signed pulses.
            foreach (Axis A in Axes) if (A != null) AxisProperties[A.Index].Coeficient = (int)A.Direction / A.Step;
        }
        internal void AddOBuffer00(byte Register, byte Value)
        {
            // Adds one (register, value) pair, sent ahead of the motion blocks in the next
            // exchange.
            lock (Sync) { myOBuffer.Add(Register); myOBuffer.Add(Value); }
        }
        /// <summary>Bit position of the lowest pin set (pin 1 is 0); 0 when no pin is set.</summary>
        public static int GetPinIndex(IOPin Pin)
        {
            uint P = (uint)Pin;
            // P3|P5 gives 2; None gives 0, the same as P1, which is why WriteCapture adds a
            // separate 0x40 bit for "pin chosen".
            for (int i = 0; i < 32; i++) if ((P & (1u << i)) != 0) return i;
            return 0;
        }
        #endregion

        #region Open and close
        /// <summary>
        /// Starts the link: the Simulator when Simulation is true, else LAN listening at Address
        /// (port LAN.PortNumber) for the board. Online (the hardware is there) comes with a board's answer to a
        /// reset; the Simulator reports Simulation instead.
        /// </summary>
        public bool Open(bool Simulation, string Address)
        {
            // Stops any earlier thread and link first, so only one Loop ever runs; true comes back
            // at once, and Online arrives later through OnlineChanged.
            Close();
            mySimulation = Simulation;
            myAddress = Address;
            myClosing = false;
            // A background thread, so it does not keep the process alive.
            myThread = new Thread(Loop) { IsBackground = true, Name = "JalreRio.Driver" };
            myThread.Start();
            return true;
        }

        public void Close()
        {
            // Setting the flag before closing the link keeps Loop from reconnecting; a link still
            // being opened (myConnecting) is closed too.
            myClosing = true;
            Communication C = Comm ?? myConnecting;
            if (C != null) C.Close();
            // Close can be called on the Loop thread itself from a handler run inline; it skips
            // the join there, and elsewhere waits at most 3 s.
            if (myThread != null && myThread != Thread.CurrentThread) myThread.Join(3000);
            myThread = null;
            // SetOffline raises OnlineChanged(false) only when a link was up.
            lock (Sync) SetOffline();
        }

        void Loop()
        {
            while (!myClosing)
            {
                if (Comm == null)
                {
                    // No board yet: retries every 200 ms until one answers or Close is called.
                    if (!Connect()) { if (!myClosing) Thread.Sleep(200); continue; }
                }
                // Cycle holds Sync for a whole exchange, so public calls wait at most about one
                // exchange for the lock.
                lock (Sync) Cycle();
                // A pause out of the lock, in simulation too (whose reads sleep inside it), lets the screen's thread take it.
                Thread.Sleep(mySimulation ? 1 : 10);
            }
        }

        bool Connect()
        {
            // Published in myConnecting so Close can reach the link while Open is still running.
            Communication C = myConnecting = mySimulation ? (Communication)new Simulator() : new LAN();
            bool Opened = C.Exist && C.Open(myAddress);
            myConnecting = null;
            if (!Opened) { C.Close(); return false; }
            // Close may have been called while Open was running.
            if (myClosing) { C.Close(); return false; }
            C.Initialize();
            C.InPortSimulator = myInPortSimulator;
            // A system reset: the board answers its first read with the pattern 0x01..0x80 in
            // registers 0x38..0x3F, which tells that a board is there.
            byte[] R = { 127, CmdReset, 127, 0 };
            // The reset pair is followed by (127, 0), the read request, so one exchange both
            // resets the board and reads its registers.
            if (!C.Write(R, 4) || !C.Read(IRegister, 64)) { C.Close(); return false; }
            // Any register that does not match means no board is there: the link is dropped and
            // Loop tries again.
            for (int i = 0; i < 8; i++) if (IRegister[0x38 + i] != (1 << i)) { C.Close(); return false; }
            List<Action> Events = new List<Action>();
            lock (Sync)
            {
                // Comm must be set before ReadInfo, because Ask returns null while Comm is null
                // and runs Cycle on Comm.
                Comm = C;
                // Inputs maps a board index to a sample as base + index - 2; with base 2, board
                // index 5 is sample 5.
                myBoardBase = myHeader;
                // One sample behind the header, so the first Cycle sends myHeader through myHeader
                // + Lead - 1, which is 80 samples.
                BufferIndex = myHeader - 1;
                myFirst = true;
                myOBuffer.Clear();
                myQBuffer.Clear();
                myHomed = AxisFlag.None;
                // Keeps only PathExist from before and adds Simulation for the Simulator; Online
                // is added by the posted action below.
                myStatus.Control = (myStatus.Control & Controls.PathExist) | (C is Simulator ? Controls.Simulation : 0);
                // The board was just reset, so the enable mask and the outputs are sent again
                // before anything else.
                WriteEnable();
                WriteOutPort();
                ReadInfo();
                // A board is Online from the moment OnlineChanged is handed on, so what its handlers
                // read from the board (TimeLock's conditions) is there before anyone sees Online.
                Events.Add(() => { lock (Sync) if (Comm == C && !(C is Simulator)) myStatus.Control |= Controls.Online; OnlineChanged?.Invoke(true); });
                CheckStatus(Events);
            }
            // Raised after the lock is released; with a SynchronizationContext the actions are
            // posted, not run here.
            Raise(Events);
            return true;
        }

        void SetOffline()
        {
            Communication C = Comm;
            Comm = null;
            bool Was = C != null;
            // Clears Online, Simulation, Running and every other control bit except PathExist.
            myStatus.Control &= Controls.PathExist;
            if (C != null) C.Close();
            if (Was)
            {
                // Only a link that was really up produces OnlineChanged(false) and a status check.
                List<Action> Events = new List<Action> { () => OnlineChanged?.Invoke(false) };
                CheckStatus(Events);
                Raise(Events);
            }
        }

        void Raise(List<Action> Events)
        {
            foreach (Action A in Events)
            {
                // Post queues the action on the captured context without waiting; with no context
                // it runs at once on the calling thread, possibly while Sync is held.
                if (mySync != null) mySync.Post(_ => A(), null);
                else A();
            }
        }
        #endregion

        #region Cycle
        /// <summary>
        /// One exchange with the board: immediate pairs, the samples up to Lead ahead of the
        /// board's block index as motion blocks, then (127, 0) which asks for the 64 input
        /// registers.
        /// </summary>
        bool Cycle()
        {
            Communication C = Comm;
            if (C == null) return false;
            uint Header = myHeader;
            // Normally BufferIndex + 1 + Lead: with the board at 1000, samples up to 1080 are
            // sent. If the header is already past that, Count equals Header, and only immediate
            // pairs and the read go out.
            uint Count = Math.Max(Header, BufferIndex + 1 + Lead);
            Profiles(Header, Count);
            // The enable mask is sent again only when it differs from the mask last written.
            if (myEnabled != myWrittenEnabled) WriteEnable();
            // Copied then cleared, so immediate pairs go out first, ahead of the motion blocks.
            List<byte> W = new List<byte>(myOBuffer);
            myOBuffer.Clear();
            for (uint i = Header; i < Count; i++) AddBlock(W, i);
            W.Add(127); W.Add(0);
            byte[] B = W.ToArray();
            // Any failed write or read drops the link; Loop then reconnects and starts over with a
            // new base.
            if (!C.Write(B, (uint)B.Length) || !C.Read(IRegister, 64)) { SetOffline(); return false; }
            // The header moves only after a successful exchange.
            myHeader = Count;
            myCycles++;
            List<Action> Events = new List<Action>();
            Inputs(Events);
            Raise(Events);
            return true;
        }

        void Profiles(uint Header, uint Count)
        {
            ToolPath P = myRunPath;
            AxisFlag Run = AxisFlag.None;
            // A path drives its axes while any of them is running, and those axes get no jog
            // profile below.
            if (P != null && (myStatus.Run & P.AxesMask) != 0)
            {
                Run = P.AxesMask;
                // The run profile is recomputed from Header when the path changed, on the first
                // cycle, or when none of its axes ran last cycle (a new start).
                bool Changed = P.StatusChanged || myFirst || (myLastRun & P.AxesMask) == 0;
                if (P.StatusChanged) { P.ApplyChange(); P.StatusChanged = false; }
                P.SetRunProfile(Header, Count, Changed);
            }
            foreach (Axis A in Axes)
            {
                if ((Run & A.Mask) != 0) continue;
                // An axis that ran with the path last cycle but not now also recomputes its jog
                // profile, so it continues from where the run left it.
                bool Changed = A.StatusChanged || myFirst || (myLastRun & A.Mask) != 0;
                if (A.StatusChanged) { A.ApplyChange(); A.StatusChanged = false; }
                A.SetJogProfile(Header, Count, Changed);
            }
            // Remembered so the next Cycle can tell a run that just started or ended.
            myLastRun = Run;
            myFirst = false;
            myStatusChanged = false;
            Locating = false;
        }

        void AddBlock(List<byte> W, uint i)
        {
            // Queued pairs go out just before this block, so buffered outputs change together with
            // the first block sent after they were queued.
            W.AddRange(myQBuffer);
            myQBuffer.Clear();
            byte Dir = 0;
            int S = Math.Max(1, Smooth);
            for (int j = 0; j < AxisCount; j++)
            {
                AxisProperty AP = AxisProperties[j];
                Axis A = Axes[j];
                // Moving average over Smooth samples: its step is (p[i] - p[i-S]) / S.
                double Exact = (A.GetLocation(i) - A.GetLocation(i - (uint)S)) / S * AP.Coeficient + AP.Remainder[(i - 1) & Mask] / 65536.0;
                int N = (int)Math.Round(Exact);
                double Rest = Exact - N;
                int Sign = Math.Sign(N);
                // On a reversal, Rest is moved by the backlash so the step grows by it: previous
                // direction +, N = -5 and Backlash 3 make Rest 3 higher and N = -8.
                if (Sign != 0 && AP.LastDirection != 0 && Sign != AP.LastDirection) Rest -= Sign * AP.Backlash;
                if (Sign != 0) AP.LastDirection = Sign;
                N = (int)Math.Round(Exact - Rest);
                // One byte carries the magnitude: N = 300 becomes 255, and 45 pulses move into
                // Rest for the next sample.
                if (Math.Abs(N) > 255) { Rest += N - Math.Sign(N) * 255; N = Math.Sign(N) * 255; }
                // Stored as a fixed-point remainder under this sample's number: -0.3 is kept as
                // -19661 and added back when sample i + 1 is built.
                AP.Remainder[i & Mask] = (int)Math.Round(Rest * 65536);
                // Bit j set means forward, and zero steps count as forward; register 0x80|j
                // carries the magnitude and 0xC8 closes the block with the direction bits.
                if (N >= 0) Dir |= (byte)(1 << j);
                W.Add((byte)(0x80 | j)); W.Add((byte)Math.Abs(N));
            }
            W.Add(0xC8); W.Add(Dir);
        }

        void Inputs(List<Action> Events)
        {
            // The board's block index, little-endian in registers 32-35.
            uint Index = (uint)(IRegister[32] | IRegister[33] << 8 | IRegister[34] << 16 | IRegister[35] << 24);
            uint BI = myBoardBase + Index - 2;
            // Clamped so BufferIndex never points at a sample not yet sent: with header 1080, a
            // computed 1090 becomes 1079.
            if (BI >= myHeader) BI = myHeader - 1;
            BufferIndex = BI;

            IOPin Old = myInPort;
            myInPort = (IOPin)(uint)(IRegister[0] | IRegister[1] << 8 | IRegister[2] << 16 | IRegister[3] << 24);
            // Raised only when a pin outside the home and limit pins changed, unless
            // InternalPinsEvent asks for every change.
            if (Old != myInPort && (InternalPinsEvent || ((Old ^ myInPort) & ~myInternalPins) != 0))
            {
                IOPin N = myInPort;
                Events.Add(() => InPortChanged?.Invoke(N, Old));
            }
            myStatus.Ready = (AxisFlag)IRegister[4];
            // ServoOn only when every enabled axis reports ready.
            if ((myStatus.Ready & myEnabled) == myEnabled) myStatus.Control |= Controls.ServoOn; else myStatus.Control &= ~Controls.ServoOn;
            byte Board = IRegister[5];
            // Board status bits 0-3 become Emergency, AxesAlarm, Hold and Remote; all other
            // control bits are kept as they were.
            myStatus.Control = (myStatus.Control & ~(Controls.Emergency | Controls.AxesAlarm | Controls.Hold | Controls.Remote))
                | ((Board & 1) != 0 ? Controls.Emergency : 0) | ((Board & 2) != 0 ? Controls.AxesAlarm : 0)
                | ((Board & 4) != 0 ? Controls.Hold : 0) | ((Board & 8) != 0 ? Controls.Remote : 0);
            bool Fault = (Board & 0x20) != 0;
            if (Fault != myOutPortFault) { myOutPortFault = Fault; Events.Add(() => OutPortFaultChanged?.Invoke(Fault)); }
            bool Feedback = (Board & 0x10) != 0;
            if (Feedback != myFeedback) { myFeedback = Feedback; Events.Add(() => DirectAxisFeedbackChanged?.Invoke(Feedback)); }
            DirectAxisVoltage = (uint)(IRegister[6] | IRegister[7] << 8);

            // Limits from the axes' limit pins.
            AxisFlag LN = 0, LP = 0;
            foreach (Axis A in Axes)
            {
                // A normally-closed pin is active when it reads low: the state and the NC flag
                // differ.
                if (A.myNLimitPin != 0 && ((myInPort & A.myNLimitPin) != 0) != A.NLimitPinNC) LN |= A.Mask;
                if (A.myPLimitPin != 0 && ((myInPort & A.myPLimitPin) != 0) != A.PLimitPinNC) LP |= A.Mask;
            }
            myStatus.LimitN = LN; myStatus.LimitP = LP;
            if ((LN | LP) != 0) myStatus.Control |= Controls.Limit; else myStatus.Control &= ~Controls.Limit;

            Homing(Events);
            Capturing(Events);
            DirectAxisCycle();

            // Ends of jogs and runs.
            AxisFlag Jog = myStatus.Jog;
            // Each jogging axis takes its location at the board's current sample.
            foreach (Axis A in Axes) if ((myStatus.Jog & A.Mask) != 0) A.SetLocation(BI);
            ToolPath P = myRunPath;
            if (P != null && (myStatus.Run & P.AxesMask) != 0)
            {
                P.SetLocation(BI);
                // Checked again after SetLocation, because a run that ends there no longer shows
                // in myStatus.Run.
                if ((myStatus.Run & P.AxesMask) == 0)
                {
                    bool Manual = P.ManualStop, Purge = P.Status == ToolPath.Statuses.End;
                    // Stopped at codes, its last block's too: resumed there, it passes them.
                    if (!Manual) { myCodeStop = P; myCodeStopBlock = P.BlockNumber; }
                    Events.Add(() => ToolPathStoped?.Invoke(P, Manual, Purge));
                }
            }
            // Jog was taken before the updates above, so an axis whose jog bit was cleared in this
            // call raises AxisStoped.
            foreach (Axis A in Axes)
                if ((Jog & A.Mask) != 0 && (myStatus.Jog & A.Mask) == 0)
                {
                    Axis X = A; bool Manual = A.ManualStop;
                    Events.Add(() => AxisStoped?.Invoke(X, Manual));
                }
            if (myStatus.Run != 0) myStatus.Control |= Controls.Running; else myStatus.Control &= ~Controls.Running;
            if (myStatus.Run != 0 && P != null)
            {
                myStatus.Control = (myStatus.Control & ~(Controls.Forward | Controls.Backward)) | (P.Direction == PathDirections.Backward ? Controls.Backward : Controls.Forward);
                // The path's position difference over one sample times 2000 gives its speed per
                // second.
                double V = (P.myLocates[BI & Mask].Locate - P.myLocates[(BI - 1) & Mask].Locate) * 2000;
                // Location builds a new array now, so the handler sees this cycle's positions even
                // if it runs later.
                double[] L = Location;
                short Extra = P.CurrentBlock.Extra;
                double Length = P.GetCurrentLength;
                Events.Add(() => RealTime?.Invoke(Math.Abs(V), L, Extra));
                Events.Add(() => RealTimeLocation?.Invoke(Length));
            }
            else myStatus.Control &= ~(Controls.Forward | Controls.Backward);

            Timers(Events);
            CheckStatus(Events);
        }

        void CheckStatus(List<Action> Events)
        {
            Statuses S = Status;
            // Raises StatusChanged only when some field differs from the last snapshot raised.
            if (!S.Equals(myLastRaised))
            {
                myLastRaised = S;
                Events.Add(() => StatusChanged?.Invoke(S));
            }
        }
        #endregion

        #region Motion
        /// <summary>Continues the active path in the direction last set; a command's timer ends.</summary>
        public void Run()
        {
            lock (Sync)
            {
                // Starting a run ends any command timer.
                ClearTimer();
                ToolPath P = ActivePath;
                if (P == null || P.BlockCount == 0) return;
                // A path already running is left alone unless it is stopping, in which case it may
                // be started again.
                if ((myStatus.Run & P.AxesMask) != 0 && !P.ManualStop) return;
                if (!P.GetRunAbility(myRunDirection)) return;
                // Resumed where it stopped at a block of codes, the path passes them; started anew
                // (or from another block) it meets the codes of its block.
                if (P == myCodeStop && P.BlockNumber == myCodeStopBlock) P.LInterrupt = P.CInterrupt;
                // Cleared so passing the codes applies only to the first resume at that block.
                myCodeStop = null;
                myRunPath = P;
                P.SetRun(myRunDirection);
            }
        }
        public void Run(ToolPath ToolPath, PathDirections Direction)
        {
            lock (Sync)
            {
                ActivePath = ToolPath;
                myRunDirection = Direction;
                // Run takes Sync again; the lock is reentrant on the same thread.
                Run();
            }
        }
        PathDirections myRunDirection = PathDirections.Forward;
        ToolPath myCodeStop;
        int myCodeStopBlock;
        public void SetRunDirection(PathDirections Direction) { myRunDirection = Direction; }

        /// <summary>Stops the running path (a second call while stopping drops it at once).</summary>
        public void Stop()
        {
            lock (Sync)
            {
                // Prefers the path that is actually running and falls back on ActivePath.
                ToolPath P = myRunPath ?? ActivePath;
                if (P != null && (myStatus.Run & P.AxesMask) != 0) P.SetStop();
            }
        }
        public void Stop(int Index)
        {
            lock (Sync)
            {
                Axis A = Axes[Index];
                // Also cancels any homing in progress on this axis.
                A.HomeLevel = Axis.HomeLevels.None;
                if ((myStatus.Jog & A.Mask) != 0) A.SetStop();
            }
        }
        public void Jog(int Index, double Displace, double Velocity)
        {
            // Only the magnitude of Velocity is used.
            lock (Sync) Axes[Index].SetJog(Displace, (float)Math.Abs(Velocity));
        }
        /// <summary>Jogs a coupled pair: the axis by Displace and its coupled partner by Displace2.</summary>
        public void Jog(int Index, double Displace, double Displace2, double Velocity)
        {
            lock (Sync)
            {
                Axes[Index].SetJog(Displace, (float)Math.Abs(Velocity));
                int C = Axes[Index].CoupledIndex;
                // A partner index out of range (such as -1) is skipped.
                if (C >= 0 && C < AxisCount) Axes[C].SetJog(Displace2, (float)Math.Abs(Velocity));
            }
        }

        /// <summary>
        /// Homes the axes in Mask: toward HomeDirection until the home pin, then back at detect
        /// speed until the board reports the edge (input register 56 + index); the axis is then at
        /// HomeLocation. An axis without a home pin takes HomeLocation where it stands.
        /// </summary>
        public void Home(AxisFlag Mask)
        {
            lock (Sync)
            {
                foreach (Axis A in Axes)
                {
                    if ((A.Mask & Mask) == 0) continue;
                    // The homed bit is cleared first, so HomeDone needs this axis to home again.
                    myHomed &= ~A.Mask;
                    // An axis without a home pin takes both steps at once and counts as homed
                    // immediately.
                    if (A.HomePin == IOPin.None) { A.SetHome(Axis.HomeLevels.Stop); A.SetHome(Axis.HomeLevels.Release); myHomed |= A.Mask; }
                    else A.SetHome(A.HomeFastPin != IOPin.None ? Axis.HomeLevels.FastStart : Axis.HomeLevels.Start);
                }
                myStatus.Control &= ~Controls.HomeDone;
                // Lets Homing raise HomeDone once, in the first cycle where no axis has a home
                // level left.
                myHomeRequested = true;
            }
        }
        bool myHomeRequested;

        void Homing(List<Action> Events)
        {
            bool Any = false;
            foreach (Axis A in Axes)
            {
                bool Pin = ((myInPort & A.HomePin) != 0) != A.HomePinNC;
                switch (A.HomeLevel)
                {
                    case Axis.HomeLevels.FastStart:
                        // The fast pin is read with HomePinNC as well.
                        if (((myInPort & A.HomeFastPin) != 0) != A.HomePinNC) A.SetHome(Axis.HomeLevels.Start);
                        break;
                    case Axis.HomeLevels.Start:
                        if (Pin) A.SetHome(Axis.HomeLevels.Back);
                        break;
                    case Axis.HomeLevels.Back:
                        // One edge register per axis at 56 + Index, so registers 56-63 cover eight
                        // axes.
                        if (IRegister[56 + A.Index] != 0)
                        {
                            A.SetHome(Axis.HomeLevels.Stop);
                            A.SetHome(Axis.HomeLevels.Terminate);
                            myHomed |= A.Mask;
                        }
                        break;
                }
                if (A.HomeLevel != Axis.HomeLevels.None) Any = true;
            }
            if (Any) myStatus.Control |= Controls.Homing; else myStatus.Control &= ~Controls.Homing;
            if (myHomeRequested && !Any)
            {
                myHomeRequested = false;
                // HomeDone only when every enabled axis was homed; otherwise the request ends with
                // no event.
                if ((myHomed & myEnabled) == myEnabled)
                {
                    myStatus.Control |= Controls.HomeDone;
                    Events.Add(() => HomeDone?.Invoke());
                }
            }
        }

        public void AxesResetAlarm() { AddOBuffer00(127, CmdResetAlarm); }
        /// <summary>
        /// Both pairs are added in one locked step, so no other pair can fall between the code in
        /// register 100 and the command.
        /// </summary>
        public void SpecialFunction(int Code) { lock (Sync) { AddOBuffer00(100, (byte)Code); AddOBuffer00(127, CmdSpecial); } }
        #endregion

        #region Outputs, inputs and analog
        public IOPin OutPort
        {
            get { return myOutPort; }
            // Clearing every pin and then setting value makes the port exactly value.
            set { SetOutPort(~value, value); }
        }
        /// <summary>Clears the pins in Clear, then sets the pins in Set (registers 12-15).</summary>
        public void SetOutPort(IOPin Clear, IOPin Set)
        {
            lock (Sync)
            {
                IOPin Old = myOutPort;
                // Old P1|P2 with Clear P2 and Set P3 gives P1|P3.
                myOutPort = myOutPort & ~Clear | Set;
                WriteOutPort();
                // Raised while Sync is held: posted when there is a context, run inline otherwise.
                if (Old != myOutPort) { IOPin N = myOutPort; Raise(new List<Action> { () => OutPortChanged?.Invoke(N, Old) }); }
            }
        }
        /// <summary>As SetOutPort, but the change travels with the motion blocks.</summary>
        public void SetBufferdOutPort(IOPin Clear, IOPin Set)
        {
            lock (Sync)
            {
                IOPin Old = myOutPort;
                myOutPort = myOutPort & ~Clear | Set;
                // The same registers 12-15 with bit 0x80 set, travelling in myQBuffer so the board
                // applies them with the motion.
                for (int i = 0; i < 4; i++) { myQBuffer.Add((byte)(0x80 | (12 + i))); myQBuffer.Add((byte)((uint)myOutPort >> (8 * i))); }
                if (Old != myOutPort) { IOPin N = myOutPort; Raise(new List<Action> { () => OutPortChanged?.Invoke(N, Old) }); }
            }
        }
        /// <summary>
        /// Does not lock: callers hold Sync. Register 12 carries P1-P8.
        /// </summary>
        void WriteOutPort() { for (int i = 0; i < 4; i++) { myOBuffer.Add((byte)(12 + i)); myOBuffer.Add((byte)((uint)myOutPort >> (8 * i))); } }
        /// <summary>
        /// Records what was sent, so Cycle sends the mask again only when it changes.
        /// </summary>
        void WriteEnable() { myWrittenEnabled = myEnabled; myOBuffer.Add(9); myOBuffer.Add((byte)myEnabled); }
        AxisFlag myWrittenEnabled;

        public IOPin InPort { get { return myInPort; } }
        /// <summary>The in-port after one more exchange with the board.</summary>
        public IOPin ImmediateInPort { get { Wait(1); return myInPort; } }
        public bool GetInPort(IOPin Pin) { return (myInPort & Pin) != 0; }
        public IOPin InPortSimulator
        {
            get { return myInPortSimulator; }
            // Connect also passes this value on, so a value set while offline applies on the next
            // link.
            set { myInPortSimulator = value; Communication C = Comm; if (C != null) C.InPortSimulator = value; }
        }

        /// <summary>Analog outputs 0..1: Analog1 in registers 16-17, Analog2 in 18-19.</summary>
        public void SetAnalog(Analog Pin, double Value) { lock (Sync) SetAnalog(Pin, Value, myOBuffer, 0); }
        public void SetBufferdAnalog(Analog Pin, double Value) { lock (Sync) SetAnalog(Pin, Value, myQBuffer, 0x80); }
        void SetAnalog(Analog Pin, double Value, List<byte> Buffer, int Queue)
        {
            // Clamped to 0..1 and scaled to 16 bits: 0.5 gives 32767.5, which rounds to 32768.
            Value = Math.Min(Math.Max(Value, 0), 1);
            for (int c = 1; c <= 2; c++)
            {
                // Both bits set drive both outputs with the same value.
                if (((int)Pin & c) == 0) continue;
                double Old = myAnalog[c];
                myAnalog[c] = Value;
                ushort V = (ushort)Math.Round(Value * 65535);
                // Analog1 uses registers 16 (low byte) and 17 (high byte), Analog2 uses 18 and 19;
                // Queue adds 0x80 for buffered writes.
                int R = 16 + 2 * (c - 1);
                Buffer.Add((byte)(Queue | R)); Buffer.Add((byte)V);
                Buffer.Add((byte)(Queue | (R + 1))); Buffer.Add((byte)(V >> 8));
                if (Old != Value) { Analog P = (Analog)c; Raise(new List<Action> { () => AnalogChanged?.Invoke(P, Value, Old) }); }
            }
        }
        /// <summary>
        /// When both bits are set, the Analog1 value is returned.
        /// </summary>
        public double GetAnalog(Analog Pin) { return ((int)Pin & 1) != 0 ? myAnalog[1] : ((int)Pin & 2) != 0 ? myAnalog[2] : 0; }
        /// <summary>PWM frequency of the analog outputs in Hz (registers 20-22).</summary>
        public void SetAnalogFrequency(int Frequency)
        {
            // Three bytes, lowest first: 1000 Hz goes as 0xE8, 0x03, 0x00.
            lock (Sync) for (int i = 0; i < 3; i++) { myOBuffer.Add((byte)(20 + i)); myOBuffer.Add((byte)(Frequency >> (8 * i))); }
        }
        /// <summary>Selects the analog outputs driven as PWM (register 23).</summary>
        public void SetDirectPWM(Analog Pin) { AddOBuffer00(23, (byte)Pin); }
        #endregion

        #region Direct axis (torch height)
        int myDirectAxis = -1, myDirectThreshold, myDirectValue;
        float myDirectGain;
        bool myDirectOnline;
        public void SetDirectAxis(int Axis, float Gain, int Threshold) { myDirectAxis = Axis; myDirectGain = Gain; myDirectThreshold = Threshold; }
        public int GetDirectAxis() { return myDirectAxis; }
        public void DirectAxisActivate(int Value) { myDirectValue = Value; }
        public void DirectAxisOnline(bool Online) { myDirectOnline = Online; }
        public uint DirectAxisVoltage { get; private set; }
        public bool DirectAxisFeedback { get { return myFeedback; } }
        /// <summary>While online, active and with feedback, the axis follows the voltage error.</summary>
        void DirectAxisCycle()
        {
            // Acts only while online, with a nonzero target voltage, with feedback, and with an
            // axis index in range.
            if (!myDirectOnline || myDirectValue == 0 || !myFeedback || myDirectAxis < 0 || myDirectAxis >= AxisCount) return;
            int Error = (int)DirectAxisVoltage - myDirectValue;
            // Errors of -1, 0 or 1 are ignored, which keeps the axis from hunting around the
            // target.
            if (Math.Abs(Error) < 2) return;
            Axis A = Axes[myDirectAxis];
            // A voltage above the target moves the axis negative by Gain × Error steps; this is
            // issued again in every Inputs call while the conditions hold.
            A.SetJog(-myDirectGain * Error * A.Step, A.LimitVelocity);
        }
        #endregion

        #region Capture
        IOPin myCapturePin;
        bool myCapturePinNC, myCaptureArmed;
        uint myCaptureIndex;
        public IOPin CapturePin { get { return myCapturePin; } set { myCapturePin = value; WriteCapture(); } }
        public bool CapturePinNC { get { return myCapturePinNC; } set { myCapturePinNC = value; WriteCapture(); } }
        public double[] CaptureLocation { get; private set; } = new double[0];
        /// <summary>
        /// The register-0x22 byte holds the pin index in its low bits, 0x80 for NC and 0x40 when a
        /// pin is chosen: P3 NC gives 0xC2.
        /// </summary>
        void WriteCapture() { AddOBuffer00(0x22, (byte)(GetPinIndex(myCapturePin) | (myCapturePinNC ? 0x80 : 0) | (myCapturePin != 0 ? 0x40 : 0))); }
        /// <summary>Arms a capture: the board latches its block index (input registers 36-39) on the capture pin's edge.</summary>
        public void Capture(CaptureFlags Flags, int Value)
        {
            lock (Sync)
            {
                // Snapshots the latched index; Capturing fires when the register moves away from
                // this value.
                myCaptureIndex = (uint)(IRegister[36] | IRegister[37] << 8 | IRegister[38] << 16 | IRegister[39] << 24);
                myCaptureArmed = true;
                WriteCapture();
            }
        }
        public void CaptureSimulator() { Communication C = Comm; if (C != null) C.CaptureSimulator(); }
        void Capturing(List<Action> Events)
        {
            uint I = (uint)(IRegister[36] | IRegister[37] << 8 | IRegister[38] << 16 | IRegister[39] << 24);
            // Fires once per arming, and only when the board has latched a new index.
            if (!myCaptureArmed || I == myCaptureIndex) return;
            myCaptureArmed = false;
            // The same board-to-sample mapping as Inputs, so the location is read from the sample
            // the board was at when it latched.
            uint S = myBoardBase + I - 2;
            double[] L = new double[AxisCount];
            for (int i = 0; i < AxisCount; i++) L[i] = Axes[i].GetLocation(S);
            CaptureLocation = L;
            Events.Add(() => CaptureDone?.Invoke(L));
        }
        #endregion

        #region Timer
        object myTimerObject;
        int myTimerInterval, myTimerFlag, myTimerStart, myTimerNext;
        public bool TimerAlive { get; private set; }
        public object TimerObject { get { return myTimerObject; } }
        /// <summary>Ticks every 50 ms with flag 6 (Timer) until ClearTimer.</summary>
        public void SetTimer(object TimerObject) { SetTimer(TimerObject, 50, 6); }
        public void SetTimer(object TimerObject, int Interval, int Flag)
        {
            lock (Sync)
            {
                myTimerObject = TimerObject;
                // At least 1 ms, so a zero interval cannot tick on every cycle.
                myTimerInterval = Math.Max(Interval, 1);
                myTimerFlag = Flag;
                myTimerStart = Environment.TickCount;
                // The first tick comes one interval after SetTimer.
                myTimerNext = myTimerInterval;
                TimerAlive = true;
            }
        }
        public void ClearTimer() { lock (Sync) { TimerAlive = false; myTimerObject = null; } }
        /// <summary>Sets the timer's elapsed time to Time ms.</summary>
        public void TimerJump(int Time)
        {
            lock (Sync)
            {
                // With Time 500 and an interval of 50, the elapsed time reads 500 at once and the
                // next tick comes at 550.
                myTimerStart = Environment.TickCount - Time;
                myTimerNext = Time + myTimerInterval;
            }
        }
        void Timers(List<Action> Events)
        {
            if (!TimerAlive) return;
            // Milliseconds since SetTimer; the subtraction stays correct when TickCount wraps.
            int T = Environment.TickCount - myTimerStart;
            if (T < myTimerNext) return;
            // The next tick is scheduled from when this one was seen, so ticks follow the cycle's
            // rhythm rather than exact multiples of the interval.
            myTimerNext = T + myTimerInterval;
            object O = myTimerObject; int F = myTimerFlag;
            Events.Add(() => TimerTick?.Invoke(O, F, T));
        }
        /// <summary>Waits for Cycles exchanges with the board (at most about 2 s).</summary>
        public void Wait(int Cycles)
        {
            // When the caller already holds Sync (inside Ask or an inline handler), Loop cannot
            // run, so Wait runs Cycle itself; otherwise it polls every 10 ms, up to 200 times.
            int C = myCycles + Cycles;
            for (int t = 0; t < 200 && myCycles < C && Comm != null; t++)
                if (Monitor.IsEntered(Sync)) Cycle(); else Thread.Sleep(10);
        }
        #endregion

        #region The board's memory, clock and registration
        /// <summary>
        /// Sends a command with its data (registers 64..) and the sequence number (register 101)
        /// and waits for the board's answer: input register 40 echoes the command, 55 the sequence,
        /// 41..54 hold the answer. Null when the board does not answer.
        /// </summary>
        byte[] Ask(byte Command, byte[] Data)
        {
            lock (Sync)
            {
                // The Simulator (Program.cs) implements no service command: it answers nothing.
                if (Comm == null || Comm is Simulator) return null;
                // The sequence runs 1..255 and skips 0: 254 becomes 255, and 255 becomes 1.
                mySequence = (byte)(mySequence % 255 + 1);
                // Data go to registers 64 onward; 38 bytes reach register 101, but the sequence
                // pair comes after them and is the last value written there.
                if (Data != null) for (int i = 0; i < Data.Length; i++) { myOBuffer.Add((byte)(64 + i)); myOBuffer.Add(Data[i]); }
                myOBuffer.Add(101); myOBuffer.Add(mySequence);
                myOBuffer.Add(127); myOBuffer.Add(Command);
                // Cleared so an echo of an earlier command cannot match.
                IRegister[40] = 0;
                // The command pairs go out in the first Cycle; later cycles only read, up to 10
                // exchanges in all.
                for (int t = 0; t < 10; t++)
                {
                    // A failed exchange has already taken the link down.
                    if (!Cycle()) return null;
                    if (IRegister[40] == Command && IRegister[55] == mySequence)
                    {
                        byte[] R = new byte[14];
                        Array.Copy(IRegister, 41, R, 0, 14);
                        return R;
                    }
                }
                return null;
            }
        }

        void ReadInfo()
        {
            byte[] R = Ask(CmdInfo, null);
            // With no answer (the Simulator, or a silent board), every field goes back to zero or
            // false.
            if (R == null) { Serial = 0; HardwareVersion = 0; RegisterLevel = 0; myRegister = 0; MemoryAccess = false; TagNumber = 0; return; }
            // The serial is little-endian in answer bytes 0-1.
            Serial = (ushort)(R[0] | R[1] << 8);
            HardwareVersion = R[2];
            RegisterLevel = R[3];
            myRegister = R[4];
            MemoryAccess = (R[5] & 1) != 0;
            TagNumber = R[6];
            // The Register status bit follows RegisterLevel from this answer.
            if (RegisterLevel > 0) myStatus.Control |= Controls.Register; else myStatus.Control &= ~Controls.Register;
        }

        int myRegister;
        public ushort Serial { get; private set; }
        public int HardwareVersion { get; private set; }
        public int RegisterLevel { get; private set; }
        public bool MemoryAccess { get; private set; }
        public int TagNumber { get; private set; }
        public string RegisterKey { get; private set; } = "";

        /// <summary>The board's count of active axes for its registration.</summary>
        public int Register() { return myRegister; }
        /// <summary>Hands an activation code to the board; the answer is the active axes (0: refused).</summary>
        public int Register(string Code) { return AskRegister(Code, 0, 0); }
        /// <summary>Asks the board whether Code answers Value.</summary>
        public bool Register(string Code, int Value) { return AskRegister(Code, Value, 1) > 0; }
        /// <summary>The SimpleCAM activation code, checked by the board.</summary>
        public int SCRegister(string Code) { return AskRegister(Code, 0, 2); }

        int AskRegister(string Code, int Value, byte Kind)
        {
            if (Code == null) Code = "";
            byte[] D = new byte[38];
            // Only the first 32 characters are sent, one byte each (the low byte of each char); a
            // shorter code leaves zeros.
            for (int i = 0; i < Code.Length && i < 32; i++) D[i] = (byte)Code[i];
            // Value is little-endian in bytes 32-35 and Kind is in byte 36: 0 activates, 1 checks,
            // 2 is the SC code.
            D[32] = (byte)Value; D[33] = (byte)(Value >> 8); D[34] = (byte)(Value >> 16); D[35] = (byte)(Value >> 24);
            D[36] = Kind;
            lock (Sync)
            {
                byte[] R = Ask(CmdRegister, D);
                int Answer = R == null ? 0 : R[0];
                // Only an accepted activation (Kind 0) stores the code as RegisterKey.
                if (Answer > 0 && Kind == 0) RegisterKey = Code;
                // Reads the info again so RegisterLevel and the Register bit follow the board's
                // answer.
                ReadInfo();
                return Answer;
            }
        }

        /// <summary>
        /// ReadInfo afterwards updates TagNumber from the board.
        /// </summary>
        public void IncreaseTag() { lock (Sync) { Ask(CmdIncreaseTag, null); ReadInfo(); } }

        /// <summary>One 12-byte slot of the board's memory.</summary>
        public byte[] ReadControllerMemory(MemoryType Type, int Index)
        {
            // Type and Index are sent as one byte each, so Index 256 goes as 0.
            byte[] R = Ask(CmdReadMemory, new byte[] { (byte)Type, (byte)Index });
            if (R == null) return null;
            byte[] B = new byte[12];
            // Keeps the first 12 of the 14 answer bytes.
            Array.Copy(R, B, 12);
            return B;
        }
        public bool WriteControllerMemory(MemoryType Type, int Index, byte[] Data)
        {
            byte[] D = new byte[14];
            D[0] = (byte)Type; D[1] = (byte)Index;
            // Data shorter than 12 bytes are padded with zeros; longer data are cut to 12.
            Array.Copy(Data, 0, D, 2, Math.Min(12, Data.Length));
            byte[] R = Ask(CmdWriteMemory, D);
            // A nonzero first answer byte means the board accepted the write.
            return R != null && R[0] != 0;
        }

        byte[] ReadClock() { return Ask(CmdReadClock, null); }
        /// <summary>The board's clock (answer: s, min, h, day, month, year-2000, flags, product day, month, year-2000).</summary>
        public DateTime InternalClock
        {
            get
            {
                byte[] R = ReadClock();
                // A zero day or month cannot form a date, so the default DateTime comes back, and
                // the error flags keep their last values.
                if (R == null || R[4] == 0 || R[3] == 0) return new DateTime();
                InternalClockOscillatorError = (R[6] & 1) != 0;
                InternalClockBattryError = (R[6] & 2) != 0;
                // The modulo keeps hour, minute and second in range whatever the board sends.
                return new DateTime(2000 + R[5], R[4], R[3], R[2] % 24, R[1] % 60, R[0] % 60);
            }
            set
            {
                Ask(CmdWriteClock, new byte[] { (byte)value.Second, (byte)value.Minute, (byte)value.Hour, (byte)value.Day, (byte)value.Month, (byte)(value.Year - 2000) });
            }
        }
        public bool InternalClockOscillatorError { get; private set; }
        public bool InternalClockBattryError { get; private set; }
        public DateTime ProductDate
        {
            get
            {
                byte[] R = ReadClock();
                // The production date is in answer bytes 7-9: day, month, then year offset.
                if (R == null || R[8] == 0 || R[7] == 0) return new DateTime();
                return new DateTime(2000 + R[9], R[8], R[7]);
            }
        }
        /// <summary>The board's work counter in seconds (answer bytes 7..10 of the info).</summary>
        public int WorkValue
        {
            get
            {
                byte[] R = Ask(CmdInfo, null);
                // Little-endian in info answer bytes 7-10; 0 when the board does not answer.
                return R == null ? 0 : R[7] | R[8] << 8 | R[9] << 16 | R[10] << 24;
            }
            set { Ask(CmdWriteWork, new byte[] { (byte)value, (byte)(value >> 8), (byte)(value >> 16), (byte)(value >> 24) }); }
        }

        /// <summary>
        /// TimeLock.LastChoice's keys. The vendor's derivation is not in this code; each lock gets
        /// a random key that nobody holds, so such locks are lifted only through the board.
        /// </summary>
        public static string Soltetia(ushort Serial, float Value) { return Guid.NewGuid().ToString(); }
        #endregion
    }
}
