/*
 * Plans and records the motion of one axis of a driver. The axis keeps a 16384-slot ring of
 * planned positions, one slot per 0.5 ms sample, indexed by the driver's BufferIndex masked with
 * 16383. Jog and homing requests only set flags and pending targets. ApplyChange then moves the
 * pending jog displacement into the target L1. SetJogProfile fills the ring up to the driver's
 * requested header with an acceleration-limited ramp toward that target. SetLocation ends a jog
 * once the driver's index passes the recorded stop slot. Enable, jog, limit and ready state live
 * in bit masks on the driver, with this axis owning the bit given by Mask.
 */
using System;

namespace JalreRio
{
    public class Axis
    {
        /// <summary>
        /// Steps of the homing sequence handled by SetHome.
        /// </summary>
        internal enum HomeLevels : int
        {
            None = 0,
            Start = 1,
            Back = 2,
            Stop = 3,
            Release = 4,
            Terminate = 5,
            FastStart = 6
        }

        /// <summary>
        /// Stays -1 unless set elsewhere. Location's setter uses it to decide whether a partner's
        /// Remainder slots are rewritten too.
        /// </summary>
        public int CoupledIndex { get; internal set; }
        public int Index { get; internal set; }   // should be less than Driver.AxisCount
        public Driver.AxisFlag Mask { get; internal set; }  // Should be 1 << Index

        private Driver myDriver;
        private Driver.Directions myDirection = Driver.Directions.Positive;

        /// <summary>
        /// Next ring slot SetJogProfile will write.
        /// </summary>
        private uint myHeader;
        /// <summary>
        /// Ring slot after which the current move counts as finished. uint.MaxValue means no stop
        /// point is known yet, so SetLocation never ends the jog.
        /// </summary>
        private uint myStopHeader = uint.MaxValue;
        /// <summary>
        /// L0 and V0 are the planner's running position and unsigned speed between SetJogProfile
        /// calls. L1 is the target position.
        /// </summary>
        private double L0;
        private float V0;
        internal double L1;
        internal float Direct;
        internal bool ManualStop;

        /// <summary>
        /// Displacement added by SetJog that is not yet folded into L1. ApplyChange adds it and
        /// clears it.
        /// </summary>
        private double JogDisplace;
        private float JogVelocity;

        // UI use this to avoid overlapix
        private float LJogVelocity;
        internal bool StatusChanged;

        #region Referring
        /// <summary>
        /// Value ranger from 0 to 6.
        /// </summary>
        internal HomeLevels HomeLevel;
        private double myStep;
        private float myHomeVelocity;
        private float myHomeFastVelocity;
        private float myHomeDetectVelocity;

        /// <summary>
        /// Used by <see cref="SetJogProfile"/>.
        /// </summary>
        private float myLimitVelocity;
        internal double K;

        internal double CPLocation;
        internal bool Toggle;
        private float Acc, Acc2;
        #endregion

        /// <param name="Driver">Owning driver.</param>
        /// <param name="Index">Should be less than AxisCount.</param>
        public Axis(Driver Driver, int Index)
        {
            this.Index = Index;
            myDriver = Driver;
            Name = "";
            MaxCourse = 1E13;
            MinCourse = -1E13;
            LimitVelocity = float.MaxValue;
            HomeDirection = Driver.Directions.Negative;
            Acceleration = 500;
            Step = 0.01;
            CoupledIndex = -1;
            // Gives the axis its own bit in the driver's shared flag words, e.g. Index 3 gives 8.
            Mask = (Driver.AxisFlag)(1 << Index);
        }
        /// <summary>
        /// Leaves Index at 0 and Mask at its default, so the owner must set them before the axis is
        /// used.
        /// </summary>
        public Axis(Driver Driver)
        {
            myDriver = Driver;
            Name = "";
            MaxCourse = 1E13;
            MinCourse = -1E13;
            LimitVelocity = float.MaxValue;
            HomeDirection = Driver.Directions.Negative;
            Acceleration = 500;
            Step = 0.01;
            CoupledIndex = -1;
        }
        /// <summary>
        /// Location = 0 overwrites every ring slot before ShiftBack removes any active shift from
        /// that zeroed position.
        /// </summary>
        internal void Reset()
        {
            Location = 0;
            myHeader = 0;
            StatusChanged = false;
            ShiftBack();
        }

        #region IO
        internal Driver.IOPin myHomePin, myHomeFastPin, myCoupledHomePin, myNLimitPin, myPLimitPin;

        public Driver.IOPin PLimitPin
        {
            get { return myPLimitPin; }
            set { myPLimitPin = value; myDriver.SetInternalPins(); }
        }
        public bool PLimitPinNC { get; set; }
        public Driver.IOPin NLimitPin
        {
            get { return myNLimitPin; }
            set { myNLimitPin = value; myDriver.SetInternalPins(); }
        }
        public bool NLimitPinNC { get; set; }
        public Driver.IOPin HomePin
        {
            get { return myHomePin; }
            set { myHomePin = value; myDriver.SetInternalPins(); }
        }
        public Driver.IOPin HomeFastPin
        {
            get { return myHomeFastPin; }
            set { myHomeFastPin = value; myDriver.SetInternalPins(); }
        }
        public bool HomePinNC { get; set; }
        public float HomeVelocity
        {
            // Clamps to [Step, MaxVelocity]. For example, with Step 0.01 and an unset value of 0,
            // this gives 0.01.
            get { return Math.Min(Math.Max((float)Step, myHomeVelocity), MaxVelocity); }
            set { myHomeVelocity = value; }
        }
        public float HomeFastVelocity
        {
            // Never slower than HomeVelocity.
            get { return Math.Min(Math.Max(HomeVelocity, myHomeFastVelocity), MaxVelocity); }
            set { myHomeFastVelocity = value; }
        }
        public float HomeDetectVelocity
        {
            // Never faster than HomeVelocity, so the back-off search after the switch is at most
            // the approach speed.
            get { return Math.Min(Math.Max((float)Step, myHomeDetectVelocity), HomeVelocity); }
            set { myHomeDetectVelocity = value; }
        }
        #endregion

        #region Properties
        public float Velocity { get; internal set; }

        public Driver.Directions HomeDirection { get; set; }
        /// <summary>
        /// Start and FastStart jog toward the switch over an effectively unbounded distance. Back
        /// packs the home pin index and flag bits into one byte, sends it to the driver at address
        /// 56 plus the axis index, then reverses at the detect speed. Stop zeroes the speed and
        /// sets Location to HomeLocation. Terminate and Release both clear that byte, and Terminate
        /// also requests a stop.
        /// </summary>
        internal void SetHome(HomeLevels HomeLevel)
        {
            switch(HomeLevel)
            {
                case HomeLevels.Start:
                    this.HomeLevel = HomeLevels.Start;
                    SetJog(1E13 * (int)HomeDirection, HomeVelocity);      //Homespeed
                    break;
                case HomeLevels.FastStart:
                    this.HomeLevel = HomeLevels.FastStart;
                    SetJog(1E13 * (int)HomeDirection, HomeFastVelocity);      //Homespeed
                    break;
                case HomeLevels.Back:
                    this.HomeLevel = HomeLevels.Back;
                    byte HomeConfig = (byte)(Driver.GetPinIndex(HomePin) | ((HomePinNC ? 1 : 0) << 7) | ((EncoderZero ? 1 : 0) << 5) | ((EncoderZero ? 0 : 1) << 6) | (HomePin == 0 ? 0 : 1) << 6);
                    myDriver.AddOBuffer00((byte)(56 + Index), HomeConfig);
                    SetJog(-5E13 * (int)HomeDirection, HomeDetectVelocity);
                    break;
                case HomeLevels.Stop:
                    this.HomeLevel = HomeLevels.Stop;
                    V0 = 0;
                    Location = HomeLocation;
                    break;
                case HomeLevels.Terminate:
                    this.HomeLevel = HomeLevels.None;
                    SetStop();
                    myDriver.AddOBuffer00((byte)(56 + Index), 0);
                    break;
                case HomeLevels.Release:
                    this.HomeLevel = HomeLevels.None;
                    myDriver.AddOBuffer00((byte)(56 + Index), 0);
                    break;
            }
        }
        public double Step
        {
            get { return myStep; }
            // Zero or negative input becomes 0.001. Acceleration and Backlash are reassigned so
            // they are recomputed against the new step and driver coefficients.
            set
            {
                if (value <= 0)
                    value = 0.001;
                myStep = value;
                myDriver.UpdateAxesCoeficient();
                Acceleration = Convert.ToSingle(Acc);
                Backlash = Backlash;
            }
        }

        public float Acceleration
        {
            get { return Acc; }
            set
            {
                // Floor of 10. Acc2 caches twice the value for the stopping-distance formula in
                // SetJogProfile.
                value = Math.Max(value, 10);
                Acc = value; Acc2 = value * 2;
            }
        }
        /// <summary>
        /// Driver pulse rate times step, divided by the driver divider. For example, 100000 pulses,
        /// step 0.01 and divider 1 give 1000.
        /// </summary>
        public float MaxVelocity { get { return Convert.ToSingle(myDriver.myPulseRate * myStep / myDriver.myDivider); } }
        /// <summary>
        /// Refer to My myLimitVelocity;Used by SetJogProfile();Default = MaxVelocity;
        /// </summary>
        public float LimitVelocity
        { get { return Math.Min(MaxVelocity, myLimitVelocity); } set { myLimitVelocity = value; } }

        /// <summary>
        /// double.Epsilon marks "not set". The getter then falls back to the course end on the
        /// homing side, and the shift methods leave the marker untouched.
        /// </summary>
        private double myHomeLocation = double.Epsilon;
        public double HomeLocation
        {
            get
            {
                if (myHomeLocation != double.Epsilon)
                    return myHomeLocation;
                if (HomeDirection == Driver.Directions.Negative) return MinCourse;
                else return MaxCourse; 
            }
            set { myHomeLocation = value; }
        }
        #endregion

        #region Logic
        #region myLocates logic
        internal double[] myLocates = new double[16384];
        internal double Locating = double.NaN;

        /// <summary>
        /// 모터의 위치가 바뀌지 않았으면 Location을 호출하라.
        /// 모터가 이동 중이면 Location을 호출하면 BufferIndex가 변할 수 있으니 GetLocation(Indec)를 호출하라.
        /// 모턴가 이동을 멈추입으면 WaitForStop()을 호출하여 bufferAmount만큼 기다렸다가 Location을 호출하라.
        /// </summary>
        internal void WaitForStop()
        {
            // Blocks until the current slot matches the slot Smooth samples earlier within 1E-11,
            // polling every 5 ms.
            while (Math.Abs(myLocates[myDriver.BufferIndex & 16383]
                - myLocates[(myDriver.BufferIndex - myDriver.Smooth) & 16383]) > 1E-11)
            {
                System.Threading.Thread.Sleep(5);
            }
        }
        public double GetLocation(uint Index)
        {
            return myLocates[Index & 16383];
        }
        public double Location { 
            get
            {
                return myLocates[myDriver.BufferIndex & 16383];
            }
            set
            {
                
                // Locating holds the new value while every slot is rewritten, then returns to NaN
                // once the ring is consistent.
                L0 = L1 = Locating = value;
                myDriver.Locating = true;

                // Remainder entries are frozen at the current sample in every slot. The remainder
                // used to compensate counts then stays consistent with the jump in position.
                int[] p = myDriver.AxisProperties[Index].Remainder;     //Remainder is for compensating CountP.
                // Remainder is sampled at the current slot before the loop overwrites it.
                int pv = p[myDriver.BufferIndex & 16383];
                // The pair is rewritten only from the lower index, so a coupled partner's Remainder
                // is touched once.
                if (CoupledIndex > Index)
                {
                    int[] pc = myDriver.AxisProperties[CoupledIndex].Remainder;
                    int pcv = pc[myDriver.BufferIndex & 16383];
                    for (int i = 0; i < 16384; ++i)
                    {
                        myLocates[i] = value;
                        p[i] = pv;
                        pc[i] = pcv;
                    }
                }
                else
                {
                    for (int i = 0; i < 16384; ++i)
                    {
                        myLocates[i] = value;
                        p[i] = pv;
                    }
                }
                Locating = double.NaN;
            }
        }
        #region shift
        public double ShiftValue { get; private set; }
        /// <summary>
        /// In relative mode Value is added directly. In absolute mode only the difference from the
        /// current ShiftValue is applied, e.g. ShiftValue 2 and Value 5 shift by 3. The course
        /// bounds, Location and any set HomeLocation all move together, after the axis has settled.
        /// </summary>
        public void ShiftLocation(double Value, bool Relative = false)
        {
            if (Relative)
            {
                if (Value != 0)
                {
                    WaitForStop();
                    ShiftValue += Value;
                    MaxCourse += Value;
                    MinCourse += Value;
                    Location += Value;
                    if (myHomeLocation != double.Epsilon)
                        myHomeLocation += Value;
                }
            }
            else
            {
                double Diff = Value - ShiftValue;
                if (Diff != 0)
                {
                    WaitForStop();
                    ShiftValue = Value;
                    MaxCourse += Diff;
                    MinCourse += Diff;
                    Location += Diff;
                    if (myHomeLocation != double.Epsilon)
                        myHomeLocation += Diff;
                }
            }
        }
        /// <summary>
        /// Applies the inverse of the accumulated shift, so everything returns to unshifted
        /// coordinates.
        /// </summary>
        public void ShiftBack()
        {
            if (ShiftValue != 0)
            {
                WaitForStop();
                MaxCourse -= ShiftValue;
                MinCourse -= ShiftValue;
                Location -= ShiftValue;
                if (myHomeLocation != double.Epsilon)
                    myHomeLocation -= ShiftValue;
                ShiftValue = 0;
            }
        }

        #endregion

        public double DestLocation { get { return L1; } }
        #endregion

        #region Backlash
        private double myBacklash;
        public double Backlash
        {
            get { return myBacklash; }
            set
            {
                myBacklash = value;
                // Stored for the driver in steps, rounded. For example, 0.05 at step 0.01 gives 5.
                myDriver.AxisProperties[Index].Backlash = Convert.ToInt32(value / myStep);
            }
        }
        #endregion

        #region Defining
        public string Name { get; set; }
        public string Unit { get; set; }
        public double MaxCourse { get; set; }
        public double MinCourse { get; set; }

        public double Course { get { return MaxCourse - MinCourse; } }

        public bool Enabled
        {
            // True only when this axis's bit is set in the driver's shared enable mask. The setter
            // changes only that bit.
            get { return (myDriver.myEnabled & Mask) == Mask; }
            set
            {
                if (value)
                    myDriver.myEnabled |= Mask;
                else
                    myDriver.myEnabled &= ~Mask;
            }
        }
        public bool EncoderZero { get; set; }
        public bool Coupled { get; internal set; }
        #endregion

        /// <summary>
        /// Check that Axis is ready to run.
        /// </summary>
        public bool Ready { get { return (myDriver.myStatus.Ready & Mask) != 0; } }

        public Driver.Directions Direction
        {
            get { return myDirection; }
            set
            {
                myDirection = value;
                myDriver.UpdateAxesCoeficient();
            }
        }
        /// <summary>
        /// The displacement accumulates until ApplyChange. Both overloads mark the axis as jogging
        /// in the driver's Jog mask and raise both change flags.
        /// </summary>
        internal void SetJog(double Displace, float Velocity)
        {
            ManualStop = false;
            JogDisplace += Displace;
            LJogVelocity = Velocity;
            StatusChanged = true;
            myDriver.myStatus.Jog |= Mask;
            myDriver.myStatusChanged = true;
        }

        internal void SetJog(float Velocity)
        {
            ManualStop = false;
            LJogVelocity = Velocity;
            StatusChanged = true;
            myDriver.myStatus.Jog |= Mask;
            myDriver.myStatusChanged = true;
        }

        /// <summary>
        /// Only flags the stop. SetJogProfile then decelerates to zero and makes the stopped
        /// position the new target.
        /// </summary>
        internal void SetStop()
        {
            StatusChanged = true;
            ManualStop = true;
            myDriver.myStatusChanged = true;
        }
        #endregion

        internal void ApplyChange()
        {
            // The target is clamped to the course only for a non-rotary axis after homing is done.
            // Otherwise it is kept within ±1E13.
            double HL = L1 + JogDisplace;
            JogDisplace = 0;

            if (!Rotary && (myDriver.myStatus.Control & Driver.Controls.HomeDone) != 0)
            {
                if (HL > MaxCourse) HL = MaxCourse;
                if (HL < MinCourse) HL = MinCourse;
            }
            else
            {
                if (HL > 1E13)    // Limit travel distance not to overflow in double type.
                    HL = 1E13;
                if (HL < -1E13)
                    HL = -1E13;
            }
            if (!ManualStop)
            {
                // An unchanged target means nothing new to travel, so the current driver index
                // becomes the stop point. A new target clears the stop point until the planner
                // reaches it.
                myStopHeader = L1 == HL ? myDriver.BufferIndex : uint.MaxValue;
            }
            L1 = HL;
            JogVelocity = LJogVelocity;
        }
        /// <summary>
        /// Reports whether the limit switch ahead is active. A negative direction checks LimitN,
        /// and zero or positive checks LimitP.
        /// </summary>
        internal bool Limit(double Direct) { if (Direct < 0) { if ((myDriver.myStatus.LimitN & Mask) != 0) { return true; } } else if ((myDriver.myStatus.LimitP & Mask) != 0) { return true; } return false; }

        /// <summary>
        /// UI class uses this method only.
        /// </summary>
        /// <param name="Header"></param>
        /// <param name="Count"></param>
        /// <param name="Changed"></param>
        internal void SetJogProfile(uint Header, uint Count, bool Changed)
        {
            // On a restart from Header, the position and speed are taken from the two samples
            // already written before it. The difference is multiplied by 2000 because samples are
            // 0.5 ms apart. Direct comes from that motion, or from the target side when at rest.
            if (Changed)
            {
                myHeader = Header;
                L0 = myLocates[(myHeader - 1) & 16383];
                /// Converted v0 from millisecond to second.
                V0 = Convert.ToSingle(((L0 - myLocates[(myHeader - 2) & 16383]) * 2000));
                if (V0 != 0)
                {
                    Direct = Math.Sign(V0);
                    V0 = Math.Abs(V0);
                }
                else
                    Direct = Math.Sign(L1 - L0);
            }

            
            // V1 is the cruise speed. It stays 0, so the axis decelerates, when stopping, when
            // already moving away from the target, or when the limit switch ahead is active.
            float V1 = 0;
            /// It is 0v when required distance is zero.
            if (Direct == 0)
                FillRest(L0, Count);
            else if ((!ManualStop) && Direct == Math.Sign(L1 - L0) && (!Limit(Direct)))
                V1 = Math.Min(LimitVelocity, JogVelocity);
            
            // Speed change per 0.5 ms sample. For example, Acc 500 gives 0.25.
            float dv = (float)((Acc * 0.0005));

            /// for-loop to reach BufferDepth filled.
            while (myHeader < Count)
            {
                /// Increases speed based on acceleration to V1
                if (V0 < V1)
                    V0 = Math.Min(V0 + dv, V1);
                else if (V0 > V1)
                    V0 = Math.Max(V0 - dv, V1);

                
                if (Direct == Math.Sign(L1 - L0))
                {
                    // Caps the speed at sqrt(2·Acc·remaining distance) so the axis can still stop
                    // at L1. For example, Acc 500 with 0.01 left caps it at about 3.16.
                    V0 = Math.Min((float)Math.Sqrt(Acc2 * Math.Abs(L1 - L0)), V0);
                    L0 += Direct * V0 * 0.0005;
                    /// Stop your engine.
                    if (Direct != Math.Sign(L1 - L0))
                    {
                        L0 = L1;
                        V0 = 0;
                    }
                }
                else
                    L0 += Direct * V0 * 0.0005;
                
                // At zero speed, a manual stop or an arrival holds the position in every remaining
                // slot. Otherwise the axis turns toward the target and ramps up again, unless the
                // limit ahead is active.
                if (V0 == 0)
                {
                    if (ManualStop)
                    {
                        L1 = L0;
                        Direct = 0;
                        myLocates[myHeader++ & 16383] = L0; myStopHeader = myHeader;
                        FillRest(L0, Count);
                    }
                    else if (L1 == L0)
                    {
                        Direct = 0;
                        myLocates[myHeader++ & 16383] = L0; myStopHeader = myHeader;
                        FillRest(L0, Count);
                    }
                    else
                    {
                        Direct = Math.Sign(L1 - L0);
                        V1 = Limit(Direct) ? 0 : Math.Min(LimitVelocity, JogVelocity);
                        myLocates[myHeader++ & 16383] = L0; myStopHeader = myHeader;
                    }
                }
                else
                {
                    myLocates[myHeader++ & 16383] = L0; myStopHeader = myHeader;
                }

            }
        }
        /// <summary>
        /// Writes L into every slot from myHeader up to, but not including, Count.
        /// </summary>
        private void FillRest(double L, uint Count) { while (myHeader < Count) myLocates[myHeader++ & 16383] = L; }

        /// <summary>
        /// Once the driver's index passes the stop slot, the axis clears its Jog bit and writes the
        /// final position into the whole ring through Location.
        /// </summary>
        internal void SetLocation(uint Index)
        {
            if (Index > myStopHeader)
            {
                myDriver.myStatus.Jog &= ~Mask;
                myStopHeader = uint.MaxValue;
                Location = myLocates[Index & 16383];
            }
        }

        public bool Rotary { get; set; }

        public object Tag { get; set; }

        public bool DenyAlarm { get; set; }

        /// <summary>
        /// Only acts on a rotary axis with finite course bounds that is neither jogging nor
        /// running. It removes whole courses from the offset to Location. For example, with course
        /// 360, position 370 and target 0, Positive homing gives 370 − 2·360 = −350 and truncation
        /// gives 10.
        /// </summary>
        public void WrapNear(double Location)
        {
            if (Rotary)
                if (MinCourse > -1E13 && MaxCourse < 1E13)
                    if (((myDriver.myStatus.Jog | myDriver.myStatus.Run) & Mask) == 0)
                    {
                        double Df = this.Location - Location;
                        if (Df != 0)
                        {
                            double Course = MaxCourse - MinCourse;
                            this.Location = HomeDirection == Driver.Directions.Positive ? Df - Math.Ceiling(Df / Course) * Course + Location : Df - Math.Truncate(Df / Course) * Course + Location;
                        }
                    }
        }
    }
}
