/*
 * Builds a motion path as a list of blocks with cumulative path length, then turns it into timed
 * samples for each axis. Callers start with Begin, add lines, arcs, interrupt and empty blocks,
 * and then call End. End plans junction and block speeds under the acceleration and axis limits,
 * estimates the run time and appends a resting block. While running, SetRunProfile advances along
 * path length in dT steps into a 16384-entry ring of (length, block) samples, braking ahead of
 * each block end, and converts every sample into axis positions through CPF or CPB. The ring entry
 * at the driver's BufferIndex also answers the current block, length, location and status queries,
 * and Reset, Stop, BlockNumber and SetLocation freeze the ring by filling every entry with one
 * sample.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace JalreRio {
	/// <summary>
	/// Block 0 is the origin block that Begin adds, and BlockCount indexes the last added block, so
	/// block i moves from BlockArray[i-1] to BlockArray[i].
	/// </summary>
	public class ToolPath {
		//Interpolation Tables
		internal struct Locates {
			public double Locate;
			public int Block;
			public Locates(double Locate, int Block) {
				this.Locate = Locate;
				this.Block = Block;
			}
		}

		/// <summary>
		/// A power of two, so every ring index is wrapped with &amp; (BufferSize - 1) instead of a
		/// modulo; the uint header counters keep growing and only the masked value selects an
		/// entry.
		/// </summary>
		const int BufferSize = 16384;

		/// <summary>
		/// Ring of samples, read at the driver's BufferIndex by the current-state properties.
		/// </summary>
		internal Locates[] myLocates = new Locates[BufferSize];

		#region Path Collection

		//block collection
		public List<Blocks> BlockArray = new List<Blocks>();

		/// <summary>
		/// Block the interpolator is in; starts at 1 because block 0 is the origin and has no
		/// motion.
		/// </summary>
		internal int Blk = 1;

		/// <summary>
		/// Interrupt holds the interrupt group plus one, negated for traverse moves, so Math.Abs
		/// gives the group and the sign tells traverse from feed.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public class Blocks {
			public short Interrupt;
			public short Extra;
			public int Index;
			public float Velocity;		//Velocity after block
			public float JVelocity;		//suspending velocity amount
			/// <summary>
			/// Cumulative path length at the end of the block; a block with the same Length as its
			/// predecessor adds no motion.
			/// </summary>
			public double Length;
			public string Text;
			/// <summary>
			/// Plain axes for lines; arcs carry six more entries: packed plane axes (first + second
			/// &lt;&lt; 8), angle per unit path length (negative for clockwise), radius, start
			/// angle and the two center coordinates.
			/// </summary>
			public double[] Location;
		}

		internal Driver.PathDirections myRunDirect = Driver.PathDirections.Forward;
		/// <summary>
		/// Consecutive line junctions found to lie on one smooth circle, waiting for AverageCurve
		/// to smooth their junction speeds.
		/// </summary>
		List<Blocks> Curve = new List<Blocks>();
		/// <summary>
		/// Allowed gap between the arc length through three points and their polyline length,
		/// scaled by the driver's junction factor in SetJVelocity.
		/// </summary>
		const double CurveError = 0.005;
		/// <summary>
		/// Marks a junction with no speed limit; SetJVelocity returns it at once for blocks added
		/// with IgnoreJVelocity.
		/// </summary>
		const float MaxFloat = 1e13f;
		const double PD = 57.29577951308232;

		/// <summary>
		/// Index of the last block added; 0 when only the origin block exists.
		/// </summary>
		public int BlockCount;
		public void ReInterrupt() {
			// Lets the path run again in interrupt group 0, which is stored as 1.
			LInterrupt = 1;
		}

		/// <summary>
		/// The getter gives the group of the current block, undoing the stored offset of one; the
		/// setter stores value + 1 as both the running and current group, so GetBlock will run into
		/// blocks of that group.
		/// </summary>
		public short Interrupt {
			get {
				if (BlockArray == null) return 0;
				return (short)(Math.Abs(BlockArray[Blk].Interrupt) - 1);
			}
			set {
				LInterrupt = CInterrupt = (short)(value + 1);
			}
		}

		/// <summary>
		/// True when the current block begins a new interrupt group; absolute values are compared,
		/// so a traverse sign change alone does not count.
		/// </summary>
		public bool IsRealInterrupt {
			get {
				return Math.Abs(BlockArray[Blk].Interrupt) != Math.Abs(BlockArray[Blk - 1].Interrupt);
			}
		}

		public bool IsRealInterruptAt(int BlockNumber) {
			return Math.Abs(BlockArray[BlockNumber].Interrupt) != Math.Abs(BlockArray[BlockNumber - 1].Interrupt);
		}

		/// <summary>
		/// CInterrupt is the group of the block being entered and LInterrupt the group allowed to
		/// run; GetBlock stops the path where they differ.
		/// </summary>
		internal short CInterrupt = 1;
		internal short LInterrupt = 1;
		internal int OldBlockNumber = 1;

		public uint InterruptMask { get; set; }

		public string Text { get; set; }

		#endregion

		#region Speed Variables

		/// <summary>
		/// VM0 is the block's planned speed; VM is the target after LimitVelocity (arc and axis
		/// limits of the current block), the velocity factor and a manual stop are applied.
		/// </summary>
		float LimitVelocity;
		float VM;
		float VM0;

		/// <summary>
		/// L0/V0 are the interpolator's current path length and speed; L1/V1 are the length and
		/// junction speed at the end of the current block in the running direction.
		/// </summary>
		double L0;
		float V0;
		double L1;
		float V1;

		/// <summary>
		/// One sample spans dT; sampleTime is its inverse, 2000 samples per unit time, used to turn
		/// a length difference back into speed.
		/// </summary>
		const double dT = 0.0005;
		const double sampleTime = 2000;

		/// <summary>
		/// Keeps Acc2 = 2 * Acc in step for the v² = u² + 2·a·s bounds used by End and
		/// SetRunProfile.
		/// </summary>
		public float Acceleration {
			get { return Acc; }
			set {
				Acc = value;
				Acc2 = value * 2f;
			}
		}

		float Acc;
		float Acc2;

		double TinyV;		//Velocity cause tiny feed at junction

		public float Feed { get; set; }

		public float Traverse { get; set; }

		/// <summary>
		/// Block where GetBlock last stopped, used to reposition Blk after a stop.
		/// </summary>
		int LastBlk = 0; //temporary variable for interpolator

		Driver myDriver;
		#endregion

		#region Axis Settings

		public Axis[] Axes { get; set; }

		public int AxisCount { get; private set; }

		float myMinVelocity;

		/// <summary>
		/// Smallest axis Step, capped at 10; the getter also caches it in myMinVelocity, which
		/// GetRunAbility reads.
		/// </summary>
		public float MinVelocity {
			get {
				myMinVelocity = 10f;
				foreach (Axis X in Axes) if (myMinVelocity > X.Step) myMinVelocity = (float)X.Step;
				return myMinVelocity;
			}
		}

		public Driver.AxisFlag AxesMask { get; private set; }

		/// <summary>
		/// Length of the vector of all axis steps times the driver's pulse rate over its divider,
		/// e.g. steps 0.01 and 0.01 with rate 10000 and divider 1 give about 141.4.
		/// </summary>
		public float MaxVelocity {
			get {
				double VS = 0;
				foreach (Axis X in Axes) VS += X.Step * X.Step;
				return (float)(myDriver.myPulseRate * Math.Sqrt(VS) / myDriver.myDivider);
			}
		}

		/// <summary>
		/// Union of the Mask of each non-null axis; Limit, SetRun, SetStop and SetLocation test or
		/// change only these bits of the driver status.
		/// </summary>
		public void SetAxesMask() {
			AxesMask = Driver.AxisFlag.None;
			if (Axes != null) foreach (Axis X in Axes) if (X != null) AxesMask |= X.Mask;
		}

		#endregion

		#region New Paths

		/// <summary>
		/// Per-axis path arrays follow AxisCount, while the statistics arrays take the driver's
		/// axis count; Acceleration 500 also sets Acc2 before Reset runs on the still empty block
		/// list.
		/// </summary>
		public ToolPath(Driver Driver, int AxisCount) {
			myDriver = Driver;
			this.AxisCount = AxisCount;
			ToolPathLocation = new double[AxisCount];
			Axes = new Axis[AxisCount];
			Reference = new double[AxisCount];
			myLocation = new double[AxisCount];
			Min = new double[myDriver.AxisCount];
			Max = new double[myDriver.AxisCount];
			WorkMin = new double[myDriver.AxisCount];
			WorkMax = new double[myDriver.AxisCount];
			Dimention = new double[myDriver.AxisCount];
			WorkDimention = new double[myDriver.AxisCount];
			Acceleration = 500;
			Reset();
		}

		/// <summary>
		/// Must precede any Add call: it puts the origin block at index 0, with interrupt group 0
		/// (stored as 1) at an all-zero location, so every later block has a predecessor.
		/// </summary>
		public void Begin() {
			ToolPathLocation = new double[AxisCount];
			BlockCount = 0;
			BlockArray.Clear();
			BlockArray.Add(new Blocks {
				Location = new double[AxisCount],
				Interrupt = 1,
				JVelocity = 0,
			});
			Extra = -1;
			SetAxesMask();
			// With no minimum line length set, ten times the largest axis Step is used, e.g. step
			// 0.005 gives 0.05; shorter moves become empty blocks.
			if (myDriver.MinLineLength == 0) {
				double L0 = 0;
				foreach (Axis A in myDriver.Axes) L0 = Math.Max(A.Step, L0);
				myDriver.myMinLineLength = L0 * 10;
			} else {
				myDriver.myMinLineLength = myDriver.MinLineLength;
			}
			// A Feed or Traverse left at zero would give blocks zero Velocity, which End's
			// backward pass skips and its time estimate treats as no motion, so both are raised to
			// MinVelocity here.
			float V = MinVelocity;
			if (Feed < V) Feed = V;
			if (Traverse < V) Traverse = V;
			// PathExist stays cleared for the main path until End has planned the new blocks.
			if (this == myDriver.MainPath) myDriver.myStatus.Control &= ~Driver.Controls.PathExist;
		}

		public void Clear() {
			// Does nothing on a path that has no blocks beyond the origin.
			if (BlockCount == 0) return;
			Begin();
			Reset();
		}

		internal void Stop() {
			// Freezes the ring at the sample now being played, so all later reads see the same
			// length and block.
			Locates X = new Locates(GetCurrentLength, BlockNumber);
			for (int i = 0; i < BufferSize; i++) myLocates[i] = X;
		}

		public void Reset() {
			// Rewinds the ring to the start of block 1 and clears interpolator, interrupt and
			// speed state; with no blocks yet the start length is 0.
			double Start = BlockArray.Count == 0 ? 0 : BlockArray[0].Length;
			Locates X = new Locates(Start, 1);
			for (int i = 0; i < BufferSize; i++) myLocates[i] = X;
			StatusChanged = false;
			Blk = 1;
			CPBlk = LastBlk = 0;
			LInterrupt = CInterrupt = 1;
			InterruptMask = 0;
			L0 = L1 = 0;
			V0 = VM = 0;
		}

		public bool IgnoreJVelocity { get; set; }

		/// <summary>
		/// Junction speed at the end of B, between the move into B from pB and the move out to nB.
		/// Each case sums per axis the squared difference between the outgoing and incoming
		/// directions, with arc tangents taken from the start angle and the sign of K. For unit
		/// directions this is 2 - 2·cos(turn): 0 means straight on (1e13), above 1 a turn over 60
		/// degrees (stop), otherwise 2·TinyV over it, e.g. a 30 degree turn gives about 0.268 and
		/// 7.46·TinyV.
		/// </summary>
		float SetJVelocity(Blocks pB, Blocks B, Blocks nB) {
			if (B.JVelocity == MaxFloat) return MaxFloat;
			// P0 and N0 are the path lengths of B and of the move into nB, taken from the
			// cumulative Length fields.
			double P0 = B.Length - pB.Length;
			double N0 = Math.Abs(nB.Length - B.Length);
			double L = 0;
			// B is an arc: its end tangent on the plane axes is the derivative of (cos q, sin q)
			// at q = K·P0 + start angle, signed by K.
			if (B.Location.Length > AxisCount) {
				Int32 AP1 = (int)B.Location[AxisCount];
				Int32 AP2 = AP1 >> 8;
				AP1 &= 0xff;
				// nB is also an arc, so its start tangent comes from its own start angle and the
				// sign of its K.
				if (nB.Location.Length > AxisCount) {
					for (int i = 0; i < AxisCount; i++) {
						double Sum = 0;
						if (i == AP1) {
							double K = B.Location[AxisCount + 1];
							Sum = Math.Sin(K * P0 + B.Location[AxisCount + 3]) * Math.Sign(K) - Math.Sin(nB.Location[AxisCount + 3]) * Math.Sign(nB.Location[AxisCount + 1]);
						} else if (i == AP2) {
							double K = B.Location[AxisCount + 1];
							Sum = Math.Cos(nB.Location[AxisCount + 3]) * Math.Sign(nB.Location[AxisCount + 1]) - Math.Cos(K * P0 + B.Location[AxisCount + 3]) * Math.Sign(K);
						} else Sum = (nB.Location[i] - B.Location[i]) / N0 - (B.Location[i] - pB.Location[i]) / Math.Abs(P0);
						L += Sum * Sum;
					}
				} else {
					// nB is a line, so its direction is the chord from B to nB.
					for (int i = 0; i < AxisCount; i++) {
						double Sum = 0;
						if (i == AP1) {
							double K = B.Location[AxisCount + 1];
							Sum = (nB.Location[i] - B.Location[i]) / N0 + Math.Sin(K * P0 + B.Location[AxisCount + 3]) * Math.Sign(K);
						} else if (i == AP2) {
							double K = B.Location[AxisCount + 1];
							Sum = (nB.Location[i] - B.Location[i]) / N0 - Math.Cos(K * P0 + B.Location[AxisCount + 3]) * Math.Sign(K);
						} else Sum = (nB.Location[i] - B.Location[i]) / N0 - (B.Location[i] - pB.Location[i]) / Math.Abs(P0);
						L += Sum * Sum;
					}
				}
				if (L == 0) {
					L = 1e13;
				} else if (L > 1) {
					L = 0;
				} else L = 2 * TinyV / L;
				return (float)L;
			}
			// B is a line ending where the arc nB begins.
			if (nB.Location.Length > AxisCount) {
				Int32 AP1 = (int)nB.Location[AxisCount];
				Int32 AP2 = AP1 >> 8;
				AP1 &= 0xff;
				for (int i = 0; i < AxisCount; i++) {		//end point is arc
					double Sum = 0;
					if (i == AP1) {
						Sum = -Math.Sin(nB.Location[AxisCount + 3]) * Math.Sign(nB.Location[AxisCount + 1]) - (B.Location[i] - pB.Location[i]) / Math.Abs(P0);
					} else if (i == AP2) {
						Sum = Math.Cos(nB.Location[AxisCount + 3]) * Math.Sign(nB.Location[AxisCount + 1]) - (B.Location[i] - pB.Location[i]) / Math.Abs(P0);
					} else Sum = (nB.Location[i] - B.Location[i]) / N0 - (B.Location[i] - pB.Location[i]) / Math.Abs(P0);
					L += Sum * Sum;
				}
				if (L == 0) {
					L = 1e13;
				} else if (L > 1) {
					L = 0;
				} else L = 2 * TinyV / L;
				return (float)L;
			}
			//all points are line
			P0 = Math.Abs(P0);
			double PN = 0;
			for (int i = 0; i < AxisCount; i++) PN += (nB.Location[i] - B.Location[i]) * (B.Location[i] - pB.Location[i]);
			// Th is the turn angle between the two segments; Th == 0 means straight, which ends
			// any pending curve.
			var Th = Math.Acos(PN / (N0 * P0));
			if (Th == 0) {
				AverageCurve();
				return MaxFloat;
			}
			// Cr is the radius of the circle through pB, B and nB: the chord pB–nB over twice the
			// sine of the angle at B, which equals sin Th. The arc through B spans 2·Th·Cr; when
			// that is within tolerance of P0 + N0, the corner is taken as a curve point with
			// centripetal speed sqrt(Acc·Cr), e.g. Acc 500 and Cr 2 give about 31.6.
			var Cr = Math.Sqrt(P0 * P0 + N0 * N0 + 2 * P0 * N0 * Math.Cos(Th)) / (2 * Math.Sin(Th));
			if (Math.Abs(2 * Th * Cr - (N0 + P0)) < myDriver.myJunctionFactor * CurveError) {
				Curve.Add(B);
				return Convert.ToSingle(Math.Sqrt(Acc * Cr));
			}
			// A real corner: first flush the pending curve, then apply the unit-direction rule for
			// lines.
			AverageCurve();
			for (int i = 0; i < AxisCount; i++) {
				double Sum = (nB.Location[i] - B.Location[i]) / N0 - (B.Location[i] - pB.Location[i]) / P0;
				L += Sum * Sum;
			}
			if (L == 0) return MaxFloat;
			if (L > 1) return 0;
			return Convert.ToSingle(2 * TinyV / L);
		}

		public short Extra { get; set; }

		/// <summary>
		/// Smooths the junction speeds of the collected curve points with a three-point average
		/// (two points at each end) and caps each block's Velocity by the larger of its smoothed
		/// start and end speeds. For example, 10, 20, 30 become 15, 20, 25, and the middle block is
		/// capped at 20. With fewer than two points nothing changes and the list is not cleared.
		/// </summary>
		void AverageCurve() {
			if (Curve.Count < 2) return;
			float[] TV = new float[Curve.Count];
			for (int i = 1; i < Curve.Count - 1; i++) TV[i] = (Curve[i - 1].JVelocity + Curve[i].JVelocity + Curve[i + 1].JVelocity) * (1f / 3);
			TV[0] = (Curve[0].JVelocity + Curve[1].JVelocity) / 2;
			TV[Curve.Count - 1] = (Curve[Curve.Count - 1].JVelocity + Curve[Curve.Count - 2].JVelocity) / 2;
			var TVL = TV[0];
			Curve[0].JVelocity = TVL;
			for (int i = 0; i < Curve.Count; i++) {
				Blocks Mine = Curve[i];
				var TVC = TV[i];
				Mine.JVelocity = TVC;
				Mine.Velocity = Math.Min(Math.Max(TVC, TVL), Mine.Velocity);
				TVL = TVC;
			}
			Curve.Clear();
		}

		/// <summary>
		/// Velocity stays 0, so End's backward pass skips this block.
		/// </summary>
		public void AddEmpty(string Text) {
			Blocks TB = new Blocks() {
				JVelocity = IgnoreJVelocity ? MaxFloat : 0,
				Extra = Extra,
				Text = Text,
			};
			Blocks PB = BlockArray[BlockCount];
			// An empty block keeps the previous length and location, so it adds no motion but
			// still carries text and interrupt. An arc position is cut down to plain axes, as in
			// AddInterrupt, so the new block is not read as an arc.
			TB.Interrupt = (short)Math.Abs(PB.Interrupt);
			TB.Length = PB.Length;
			TB.Location = PB.Location;
			if (PB.Location.Length > AxisCount) Array.Resize(ref TB.Location, AxisCount);
			BlockCount = BlockArray.Count;
			BlockArray.Add(TB);
		}

		/// <summary>
		/// Starts interrupt group Interrupt at the current position, stored as |Interrupt| + 1.
		/// Later blocks copy it, so GetBlock halts at this block until the Interrupt property
		/// allows the group.
		/// </summary>
		public void AddInterrupt(int Interrupt, string Text) {
			Blocks TB = new Blocks() {
				JVelocity = IgnoreJVelocity ? MaxFloat : 0,
				Extra = Extra,
				Text = Text,
				Interrupt = (short)(Math.Abs(Interrupt) + 1)
			};
			TB.Length = BlockArray[BlockCount].Length;
			if (BlockArray[BlockCount].Location.Length > AxisCount) {		//last move is arc
				TB.Location = new double[AxisCount];
				Array.Copy(BlockArray[BlockCount].Location, TB.Location, AxisCount);
			} else TB.Location = BlockArray[BlockCount].Location;
			BlockCount = BlockArray.Count;
			BlockArray.Add(TB);
		}

		/// <summary>
		/// Like AddLine, but Displace is added to ToolPathLocation. Traverse moves run at Traverse
		/// speed and store a negative interrupt; feed moves scale Feed so that the speed over the
		/// AffectiveFeedVector axes equals Feed.
		/// </summary>
		public void AddRLine(double[] Displace, bool Traverse, string Text) {
			Blocks TB = new Blocks() {
				JVelocity = IgnoreJVelocity ? MaxFloat : 0,
				Extra = Extra,
				Text = Text,
				Length = BlockArray[BlockCount].Length,
				Location = new double[AxisCount]
			};
			if (Traverse) {	//direct axes only , fixed  velocity motion
				TB.Velocity = this.Traverse;
				double D = 0;
				for (int i = 0; i < AxisCount; i++) {
					double x = Displace[i];
					D += x * x;
					TB.Location[i] = x + ToolPathLocation[i];
				}
				D = Math.Sqrt(D);
				// A move shorter than myMinLineLength becomes an empty block that keeps the old
				// location; after an arc the short line is kept.
				if (D < myDriver.myMinLineLength && BlockArray[BlockCount].Location.Length == AxisCount) {
					AddEmpty(Text);
					return;
				}
				TB.Length += D;
				// ToolPathLocation now refers to the new block's Location array.
				ToolPathLocation = TB.Location;
				TB.Interrupt = (short)(-Math.Abs(BlockArray[BlockCount].Interrupt));
			} else {	//fixed tip velocity, vector motion
				// Only the low eight bits of the feed axis mask are used, one bit per axis index.
				Int32 FML = (byte)AffectiveFeedVector;
				double PD = 0, D = 0;
				for (int i = 0; i < AxisCount; i++) {
					double x = Displace[i];
					D += x * x;
					if ((FML & (1 << i)) != 0) PD += x * x;
					TB.Location[i] = x + ToolPathLocation[i];
				}
				D = Math.Sqrt(D);
				// Path speed is Feed·D over the displacement on the feed axes, e.g. Feed 100 and a
				// move of X3 Y4 Z12 with X and Y in the mask give D 13 and 100·13/5 = 260; with no
				// feed axis moving the speed is Feed.
				TB.Velocity = PD > 0 ? Convert.ToSingle(Feed * D / Math.Sqrt(PD)) : Feed;
				if (D < myDriver.myMinLineLength && BlockArray[BlockCount].Location.Length == AxisCount) {
					AddEmpty(Text);
					return;
				}
				TB.Length += D;
				ToolPathLocation = TB.Location;
				TB.Interrupt = Math.Abs(BlockArray[BlockCount].Interrupt);
			}
			BlockCount = BlockArray.Count;
			BlockArray.Add(TB);
		}

		/// <summary>
		/// Absolute-target form of AddRLine; Location is cloned, so the caller may reuse its array.
		/// </summary>
		public void AddLine(double[] Location, bool Traverse, string Text) {
			Blocks TB = new Blocks() {
				JVelocity = IgnoreJVelocity ? MaxFloat : 0,
				Extra = Extra,
				Text = Text,
				Length = BlockArray[BlockCount].Length,
				Location = (double[])Location.Clone()
			};
			if (Traverse) {	//direct axes only , fixed  velocity motion
				TB.Velocity = this.Traverse;
				double D = 0;
				for (int i = 0; i < AxisCount; i++) {
					double x = Location[i] - ToolPathLocation[i];
					D += x * x;
				}
				D = Math.Sqrt(D);
				if (D < myDriver.myMinLineLength && BlockArray[BlockCount].Location.Length == AxisCount) {
					AddEmpty(Text);
					return;
				}
				TB.Length += D;
				ToolPathLocation = TB.Location;
				TB.Interrupt = (short)(-Math.Abs(BlockArray[BlockCount].Interrupt));
			} else {	//fixed tip velocity, vector motion
				Int32 FML = (byte)AffectiveFeedVector;
				double PD = 0, D = 0;
				for (int i = 0; i < AxisCount; i++) {
					double x = Location[i] - ToolPathLocation[i];
					D += x * x;
					if ((FML & (1 << i)) != 0) PD += x * x;
				}
				D = Math.Sqrt(D);
				TB.Velocity = PD > 0 ? Convert.ToSingle(Feed * D / Math.Sqrt(PD)) : Feed;
				if (D < myDriver.myMinLineLength && BlockArray[BlockCount].Location.Length == AxisCount) {
					AddEmpty(Text);
					return;
				}
				TB.Length += D;
				ToolPathLocation = TB.Location;
				TB.Interrupt = Math.Abs(BlockArray[BlockCount].Interrupt);
			}
			BlockCount = BlockArray.Count;
			BlockArray.Add(TB);
		}

		/// <summary>
		/// Finds the arc center from a radius. R is scaled by the chord length U, and the center
		/// lies on the chord's perpendicular at Co·U from the midpoint, to the left for
		/// counter-clockwise with positive R; CW or a negative R flips the side. A radius of at
		/// most half the chord puts the center at the midpoint. E.g. from (0,0) to (2,0) with R √2
		/// counter-clockwise: R/U 0.707, Co 0.5, center (1,1).
		/// </summary>
		public void AddArc(double[] Location, double R, bool CW, string Text) {
			// An end point within one Step of the start on both plane axes adds nothing, so a full
			// circle cannot be given by radius.
			if (Math.Abs(Location[myAA1] - ToolPathLocation[myAA1]) < Axes[myAA1].Step && Math.Abs(Location[myAA2] - ToolPathLocation[myAA2]) < Axes[myAA2].Step) return;
			double O1 = 0.5 * (Location[myAA1] + ToolPathLocation[myAA1]);
			double O2 = 0.5 * (Location[myAA2] + ToolPathLocation[myAA2]);
			double P1 = Location[myAA1] - ToolPathLocation[myAA1];
			double P2 = Location[myAA2] - ToolPathLocation[myAA2];
			double U = Math.Sqrt(P1 * P1 + P2 * P2);
			R /= U;
			double Co;
			if (0.5 >= Math.Abs(R)) Co = 0; else Co = (CW ? -Math.Sign(R) : Math.Sign(R)) * Math.Sqrt(R * R - 0.25);
			O1 += -P2 * Co;
			O2 += P1 * Co;
			AddArc(Location, O1, O2, CW, Text);
		}

		/// <summary>
		/// Adds an arc on the myAA1/myAA2 plane around (O1, O2), with the radius taken from the
		/// start point; other axes move linearly along the path, giving a helix. Its length is
		/// sqrt(other axes² + (sweep·R)²), e.g. a quarter turn at R 10 with 5 on Z gives sqrt(25 +
		/// 246.7) ≈ 16.5.
		/// </summary>
		public void AddArc(double[] Location, double O1, double O2, bool CW, string Text) {
			double R, Th1;
			double P1 = ToolPathLocation[myAA1] - O1;
			double P2 = ToolPathLocation[myAA2] - O2;
			R = Math.Sqrt(P1 * P1 + P2 * P2);
			// A start point on the center adds nothing.
			if (R == 0) return;
			Th1 = Math.Atan2(P2, P1);
			Blocks TB = new Blocks() {
				JVelocity = IgnoreJVelocity ? MaxFloat : 0,
				Extra = Extra,
				Text = Text,
				Length = BlockArray[BlockCount].Length,
				Location = new double[AxisCount + 6]
			};

			double Th2 = Math.Atan2(Location[myAA2] - O2, Location[myAA1] - O1);
			// Equal start and end angles mean a full circle, with a negative sweep for CW.
			if (Math.Abs(Th2 - Th1) <= 0.00001) {
				Th2 = Th1 + Math.PI * (CW ? -2 : 2);
			} else {
				// Orders the angles so the sweep Th2 - Th1 is negative for CW and positive
				// otherwise.
				if (CW) {
					if (Th2 > Th1) Th1 += Math.PI * 2;
				} else if (Th2 < Th1) Th2 += Math.PI * 2;
			}
			double D = 0;
			for (int i = 0; i < AxisCount; i++) {
				TB.Location[i] = Location[i];
				if (i != myAA1 && i != myAA2) {
					double x = Location[i] - ToolPathLocation[i];
					D += x * x;
				}
			}
			double AD = (Th2 - Th1) * R;
			D = Math.Sqrt(D + AD * AD);
			// Arc record layout read by SetJVelocity, End, Update, CPF and CPB; K = sweep / path
			// length lets the angle be found from path length alone.
			TB.Location[AxisCount] = myAA1 + (myAA2 << 8);
			TB.Location[AxisCount + 1] = (Th2 - Th1) / D;
			TB.Location[AxisCount + 2] = R;
			TB.Location[AxisCount + 3] = Th1;
			TB.Location[AxisCount + 4] = O1;
			TB.Location[AxisCount + 5] = O2;
			TB.Length += D;
			TB.Velocity = Feed;
			TB.Interrupt = Math.Abs(BlockArray[BlockCount].Interrupt);
			// ToolPathLocation becomes the arc's longer array; only its first AxisCount entries
			// are read as a position.
			ToolPathLocation = TB.Location;
			BlockCount = BlockArray.Count;
			BlockArray.Add(TB);
		}

		/// <summary>
		/// Plane axes used by the next arcs; they default to 0 and 1.
		/// </summary>
		int myAA1;

		public void SetArcPlane(int Axis1, int Axis2) {
			myAA1 = Axis1;
			myAA2 = Axis2;
		}

		public int ArcAxis1 {
			get {
				return myAA1;
			}
			set {
				myAA1 = value;
			}
		}

		public int ArcAxis2 {
			get {
				return myAA2;
			}
			set {
				myAA2 = value;
			}
		}

		int myAA2 = 1;

		/// <summary>
		/// Time passed before a block, kept in 1000 slots that block indices are scaled into by
		/// ETK.
		/// </summary>
		int[] myPassedTime = new int[1000];

		//before starting, run this
		public void End() {
			// Update also refreshes Acc2 and the statistics before planning.
			Update();
			TinyV = myDriver.myJunctionFactor * Acc * dT;
			Blocks pB = BlockArray[0];
			// Pass 1: for each moving block, find the next moving block of the same interrupt
			// group and set the junction speed; pB tracks the last moving block, skipping
			// zero-length ones. Junctions before a group change keep the JVelocity they were added
			// with.
			for (int i = 1; i < BlockCount; i++) {
				Blocks B = BlockArray[i];
				if (pB.Length != B.Length) {
					Blocks nB = BlockArray[i + 1];
					if (B.Length != nB.Length) {
						if (Math.Abs(nB.Interrupt) == Math.Abs(B.Interrupt)) B.JVelocity = SetJVelocity(pB, B, nB);
					} else if (Math.Abs(nB.Interrupt) == Math.Abs(B.Interrupt)) {
						for (int j = i + 2; j <= BlockCount; j++) {
							nB = BlockArray[j];
							if (Math.Abs(nB.Interrupt) != Math.Abs(B.Interrupt)) break;
							if (B.Length != nB.Length) {
								B.JVelocity = SetJVelocity(pB, B, nB);
								break;
							}
						}
					}
					pB = B;
				}
			}
			// Flushes a curve still pending at the end of the path.
			AverageCurve();
			pB = BlockArray[0];
			// Pass 2 limits both ends of each move: by sqrt(Acc·radius) for arcs, or by each axis
			// limit scaled by path length over that axis' displacement for lines. An axis that
			// does not move divides by zero, gives infinity and so sets no limit.
			for (int i = 1; i <= BlockCount; i++) {
				Blocks B = BlockArray[i];
				if (B.Length != pB.Length) {
					double P0 = B.Length - pB.Length;
					float JV = float.MaxValue;
					if (B.Location.Length > AxisCount) {
						JV = Convert.ToSingle(Math.Sqrt(Acc * B.Location[AxisCount + 2]));
					} else {
						for (int g = 0; g < AxisCount; g++) JV = Math.Min(JV, Convert.ToSingle(Axes[g].LimitVelocity * P0 / Math.Abs(B.Location[g] - pB.Location[g])));
					}
					B.JVelocity = Math.Min(B.JVelocity, JV);
					pB.JVelocity = Math.Min(pB.JVelocity, JV);
					pB = B;
				}
			}
			// Pass 3, backward: suspend is the speed at the later junction, and sqrt(suspend² +
			// 2·Acc·length) is the highest speed from which the block can still brake to it, e.g.
			// suspend 0, Acc 500 and length 1 give about 31.6. Blocks with zero Velocity, such as
			// empty and interrupt blocks, are skipped.
			float suspend = 0;
			pB = BlockArray[BlockCount];
			for (int i = BlockCount - 1; i > 0; i--) {
				Blocks B = BlockArray[i];
				if (B.Velocity == 0) continue;
				if (B.Length != pB.Length) {
					float JV = (float)Math.Sqrt(suspend * suspend + Acc2 * (pB.Length - B.Length));
					pB.Velocity = Math.Min(JV, pB.Velocity);
					B.JVelocity = Math.Min(Math.Min(JV, B.JVelocity), pB.Velocity);
					suspend = B.JVelocity;
				}
				pB = B;
			}
			// Pass 4, forward: the same bound for speeding up from the previous junction.
			// Zero-length blocks copy the previous junction speed inside one interrupt group and
			// get 0 where the group changes, so the path stops there.
			suspend = 0;
			pB = BlockArray[0];
			for (int i = 1; i <= BlockCount; i++) {
				Blocks B = BlockArray[i];
				if (B.Length != pB.Length) {
					float JV = (float)Math.Sqrt(suspend * suspend + Acc2 * (B.Length - pB.Length));
					B.Velocity = Math.Min(B.Velocity, JV);
					B.JVelocity = Math.Min(Math.Min(B.JVelocity, JV), B.Velocity);
					suspend = B.JVelocity;
					pB = B;
				} else if (Math.Abs(pB.Interrupt) == Math.Abs(B.Interrupt)) {
					B.JVelocity = pB.JVelocity;
				} else B.JVelocity = 0;
			}
			// ETK maps block indices 1..BlockCount+1 onto slots up to 999, e.g. 9 blocks give
			// 99.95, so block 1 uses slot 99 and the end slot is 999.
			ETK = 999.5F / (BlockCount + 1);
			// Block 1 starts at no time passed (the loop below writes from block 2 on).
			myPassedTime[(int)ETK] = 0;
			double T0 = 0, L0 = 0;
			suspend = 0;
			float[] LMT = new float[AxisCount];
			for (int i = 0; i < AxisCount; i++) LMT[i] = Axes[i].LimitVelocity;
			// Time estimate: each move runs at its speed V0 capped by every axis limit, ends at S
			// and starts at suspend.
			for (int i = 1; i <= BlockCount; i++) {
				Blocks B = BlockArray[i];
				double D = B.Length - L0;
				if (D != 0) {
					L0 = B.Length;
					float V0 = B.Velocity;
					if (V0 > 0) {
						if (B.Location.Length == AxisCount) {
							pB = BlockArray[i - 1];
							for (int g = 0; g < AxisCount; g++) {
								double x = Math.Abs(B.Location[g] - pB.Location[g]);
								if (x != 0) V0 = Math.Min(V0, Convert.ToSingle(LMT[g] * D / x));
							}
						} else {
							pB = BlockArray[i - 1];
							double x = Math.Abs(B.Location[myAA1] - pB.Location[myAA1]);
							if (x != 0) V0 = Math.Min(V0, Convert.ToSingle(LMT[myAA1] * D / x));
							x = Math.Abs(B.Location[myAA2] - pB.Location[myAA2]);
							if (x != 0) V0 = Math.Min(V0, Convert.ToSingle(LMT[myAA2] * D / x));
						}
						float S = Math.Min(V0, B.JVelocity);
						// NS is the peak of a pure speed-up then slow-down profile, from (NS² -
						// suspend²)/2A + (NS² - S²)/2A = D. When it exceeds V0, the remaining
						// distance is run at V0 and that time is added; the ramp time (2·NS - S -
						// suspend)/Acc is added either way.
						double NS = Math.Sqrt(Acc * D + (S * S + suspend * suspend) / 2);
						if (NS > V0) {
							NS = V0;
							T0 += (D - (2 * NS * NS - S * S - suspend * suspend) / Acc2) / NS;
						}
						T0 += (2 * NS - S - suspend) / Acc;
						suspend = S;
					}
				}
				// The next block's slot holds the time passed when this block ends.
				myPassedTime[(int)(ETK * (i + 1))] = (int)T0;
			}
			// Clamped so the integer EstimateTime cannot overflow.
			if (T0 > 2147483647) T0 = 2147483647;
			AccurateEstimateTime = T0;
			EstimateTime = (int)T0;
			myPassedTime[999] = EstimateTime;
			// Appends a resting block after the last one, at the same length and position with
			// zero speeds. BlockCount is not changed, so GetBlock treats the resting block as past
			// the end, and a sample pointing at it replays the final position.
			Blocks LB = BlockArray[BlockCount];
			LB.JVelocity = 0;
			Blocks NB = new Blocks();
			BlockArray.Add(NB);
			NB.Length = LB.Length;
			NB.Interrupt = LB.Interrupt;
			NB.Velocity = 0;
			NB.JVelocity = 0;
			NB.Extra = Extra;
			if (LB.Location.Length > AxisCount) {
				NB.Location = new double[AxisCount];
				Array.Copy(LB.Location, NB.Location, AxisCount);
			} else NB.Location = LB.Location;
			// PathExist is set only when the main path has at least one block.
			if (this == myDriver.MainPath && BlockCount > 0) myDriver.myStatus.Control |= Driver.Controls.PathExist;
			Reset();
		}

		#endregion

		#region paths

		/// <summary>
		/// myHeader is the next ring index SetRunProfile writes; myStopHeader is the index after
		/// the last sample with motion, and uint.MaxValue means no stop is pending.
		/// </summary>
		internal uint myHeader;
		uint myStopHeader = uint.MaxValue;

		/// <summary>
		/// Coefficients of the block CPF or CPB last loaded: start length, arc radius (0 for
		/// lines), angle per length, plane axes and start angle. CPBlk names that block, and -1
		/// forces a reload.
		/// </summary>
		int CPBlk;
		double CPStart;
		double CPR;
		double CPK;
		int CPAAP1;
		int CPAAP2;
		double CPSA;

		public Blocks GetBlock(uint Index) {
			// Block of the sample at ring index Index.
			return BlockArray[myLocates[Index & (BufferSize - 1)].Block];
		}

		/// <summary>
		/// Pads the ring up to Count with a standing sample at length L in block Blk.
		/// </summary>
		void FillRest(double L, uint Count) {
			Locates X = new Locates(L, Blk);
			while (myHeader < Count) myLocates[(myHeader++) & (BufferSize - 1)] = X;
		}

		//get new locates, return true for stoping path
		bool GetBlock(double L) {
			// Moves Blk to the block that contains L in the running direction and loads its end
			// length L1, junction speed V1 and speed limits. At the path ends, or where a block's
			// interrupt group differs from LInterrupt, it returns true with LastBlk set.
			Blocks B, DB;
			if (RunDirect > 0) {
				if (Blk > BlockCount) {
					LastBlk = BlockCount + 1;
					return true;
				}
				do {
					B = BlockArray[Blk];
					CInterrupt = Math.Abs(B.Interrupt);
					if (CInterrupt != LInterrupt) {
						LastBlk = Blk;
						return true;
					}
					VM0 = B.Velocity;
					if (L < B.Length) break;
					Blk++;
				} while (Blk <= BlockCount);
				if (Blk > BlockCount) {
					LastBlk = BlockCount + 1;
					Blk = BlockCount + 1;
					return true;
				}
				DB = BlockArray[Blk - 1];
				L1 = B.Length;
				V1 = B.JVelocity;
			} else if (RunDirect < 0) {
				if (Blk < 1) {
					LastBlk = 1;
					return true;
				}
				do {
					B = BlockArray[Blk];
					DB = BlockArray[Blk - 1];
					CInterrupt = Math.Abs(DB.Interrupt);
					if (CInterrupt != LInterrupt) {
						LastBlk = Blk;
						return true;
					}
					VM0 = B.Velocity;
					if (L > DB.Length) break;
					Blk--;
				} while (Blk >= 1);
				if (Blk < 1) {
					LastBlk = Blk = 1;
					return true;
				}
				L1 = DB.Length;
				V1 = DB.JVelocity;
			} else return true;
			// For an arc the limit is sqrt(Acc·R) and the plane axes' limits; for a line it is
			// each axis limit scaled by block length over that axis' displacement, and an axis
			// that does not move gives infinity.
			LimitVelocity = MaxFloat;
			double LL = B.Length - DB.Length;
			if (LL != 0) {
				if (B.Location.Length > AxisCount) {
					LimitVelocity = Convert.ToSingle(Math.Sqrt(Acc * B.Location[AxisCount + 2]));
					LimitVelocity = Convert.ToSingle(Math.Min(LimitVelocity, Math.Min(Axes[myAA1].LimitVelocity, Axes[myAA2].LimitVelocity)));
				} else {
					for (int i = 0; i < AxisCount; i++) {
						double D = B.Location[i] - DB.Location[i];
						LimitVelocity = Math.Min(LimitVelocity, Convert.ToSingle(Math.Abs(Axes[i].LimitVelocity * LL / D)));
					}
				}
			}
			// In trace mode the path runs at Traverse, and the junction speed is raised tenfold
			// but not above it.
			if (myDriver.myTrace) {
				VM = Math.Min(LimitVelocity, Traverse);
				V1 = Math.Min(V1 * 10, VM);
			} else {
				VM = Math.Min(LimitVelocity, VM0 * myDriver.myVelocityFactor);
				V1 = Math.Min(V1, VM);
			}
			// A manual stop sets the target to 0, so SetRunProfile slows down to a standstill.
			if (ManualStop) VM = 0;
			return false;
		}

		internal bool Limit() {
			// True if any positive or negative limit flag is set for an axis of this path.
			return ((myDriver.myStatus.LimitP | myDriver.myStatus.LimitN) & AxesMask) != 0;
		}

		/// <summary>
		/// Records a run request; ApplyChange copies the direction into RunDirect.
		/// </summary>
		internal void SetRun(Driver.PathDirections Direction) {
			ManualStop = false;
			myRunDirect = Direction;
			StatusChanged = true;
			myDriver.myStatusChanged = true;
			myDriver.myStatus.Run |= AxesMask;
		}

		internal void SetStop() {
			// If a run request is still flagged as changed and the axes are marked running, the
			// request is withdrawn by clearing the run bits; otherwise a manual stop is requested,
			// so the profile slows to zero.
			CInterrupt = LInterrupt;
			if (StatusChanged && (myDriver.myStatus.Run & AxesMask) != 0) {
				myDriver.myStatus.Run &= ~AxesMask;
				ManualStop = false;
				StatusChanged = false;
				myDriver.myStatusChanged = false;
			} else {
				ManualStop = true;
				StatusChanged = true;
				myDriver.myStatusChanged = true;
			}
		}

		internal bool ManualStop;

		/// <summary>
		/// Active direction: above 0 runs forward, below 0 backward, and 0 means the interpolator
		/// has stopped.
		/// </summary>
		internal int RunDirect;

		public Driver.PathDirections Direction {
			get {
				return (Driver.PathDirections)RunDirect;
			}
		}

		internal void ApplyChange() {
			// Forces the next sample to reload block coefficients; a pending stop header is kept
			// only during a manual stop.
			RunDirect = (int)myRunDirect;
			CPBlk = -1;
			if (!ManualStop) myStopHeader = uint.MaxValue;
		}

		internal bool StatusChanged;

		internal double Time;

		internal uint LastChange;

		/// <summary>
		/// Fills ring entries up to Count. When Changed, it restarts at Header from the sample
		/// before it, estimating the speed from the last two samples times sampleTime, e.g. lengths
		/// 10.00 and 10.05 give 100. Each step moves V0 toward VM by Acc·dT (0.25 at Acc 500), caps
		/// it so it can still slow to V1 at the block end, and advances L0 by V0·dT. The second
		/// loop turns every sample from Header into axis positions.
		/// </summary>
		internal void SetRunProfile(uint Header, uint Count, bool Changed) {
			if ((int)myRunDirect > 0) {
				if (Changed) {
					myHeader = Header;
					Locates B = myLocates[(myHeader - 1) & (BufferSize - 1)];
					L0 = B.Locate;
					Blk = B.Block;
					V0 = Convert.ToSingle((L0 - myLocates[(myHeader - 2) & (BufferSize - 1)].Locate) * sampleTime);
					if (GetBlock(L0)) {
						RunDirect = 0;
						myStopHeader = myHeader;
						Blk = LastBlk;
						FillRest(L0, Count);
					}
				}
				if (RunDirect == 0) FillRest(L0, Count);
				else if (ManualStop || Limit()) {
					VM = 0;
				} else VM = Math.Min(LimitVelocity, myDriver.myTrace ? Traverse : VM0 * myDriver.myVelocityFactor);

				float Acc0 = (float)(Acc * dT);

				while (myHeader < Count) {
					if (V0 < VM) {
						V0 = Math.Min(V0 + Acc0, VM);
					} else if (V0 > VM) V0 = Math.Max(V0 - Acc0, VM);

					V0 = Math.Min(V0, (float)Math.Sqrt(Acc2 * (L1 - L0) + V1 * V1));
					L0 += V0 * dT;

					// Crossing the block end loads the next block; if the path must stop there,
					// the last sample is pinned at L1 and the rest of the ring is filled.
					if (L0 > L1) {
						if (GetBlock(L0)) {
							myLocates[(myHeader++) & (BufferSize - 1)] = new Locates(L1, Blk);
							L0 = L1;
							V0 = 0;
							RunDirect = 0;
							myStopHeader = myHeader;
							FillRest(L1, Count);
							break;
						}
					}

					myLocates[(myHeader++) & (BufferSize - 1)] = new Locates(L0, Blk);
					if (ManualStop && V0 == 0) {
						RunDirect = 0;
						myStopHeader = myHeader;
						FillRest(L0, Count);
						break;
					}
					// myStopHeader follows the last moving sample, and with velocity factor 0 it
					// follows every sample, so SetLocation does not end the run during such a
					// pause.
					if (V0 > 0 || myDriver.myVelocityFactor == 0) myStopHeader = myHeader;
				}
				// Converts samples to positions, reloading block coefficients only when the block
				// changes.
				for (uint i = Header; i < Count; i++) {
					uint I = i & (BufferSize - 1);
					Locates S = myLocates[I];
					if (CPBlk != S.Block) {
						CPBlk = S.Block;
						CPF(S.Block);
					}
					double D = S.Locate - CPStart;
					// Arc: the plane axes circle the center at angle D·K + start angle, and the
					// other axes are linear in D.
					if (CPR > 0) {
						double q = D * CPK + CPSA;
						for (int j = 0; j < AxisCount; j++) {
							Axis A = Axes[j];
							if (j == CPAAP1) {
								A.myLocates[I] = A.CPLocation + CPR * Math.Cos(q);
							} else if (j == CPAAP2) {
								A.myLocates[I] = A.CPLocation + CPR * Math.Sin(q);
							} else A.myLocates[I] = A.CPLocation + D * A.K;
						}
					} else {
						foreach (Axis A in Axes) A.myLocates[I] = A.CPLocation + D * A.K;
					}
				}
			} else {
				// Mirror of the forward branch: L0 decreases toward the block start L1, and CPB
				// measures D back from the block end.
				if (Changed) {
					myHeader = Header;
					Locates B = myLocates[(myHeader - 1) & (BufferSize - 1)];
					L0 = B.Locate;
					Blk = B.Block;
					V0 = Convert.ToSingle((myLocates[(myHeader - 2) & (BufferSize - 1)].Locate - L0) * sampleTime);
					if (GetBlock(L0)) {
						RunDirect = 0;
						myStopHeader = myHeader;
						Blk = LastBlk;
						FillRest(L0, Count);
					}
				}
				if (RunDirect == 0) FillRest(L0, Count);
				else if (ManualStop || Limit()) {
					VM = 0;
				} else VM = Math.Min(LimitVelocity, myDriver.myTrace ? Traverse : VM0 * myDriver.myVelocityFactor);

				float Acc0 = (float)(Acc * dT);

				while (myHeader < Count) {
					if (V0 < VM) {
						V0 = Math.Min(V0 + Acc0, VM);
					} else if (V0 > VM) V0 = Math.Max(V0 - Acc0, VM);

					V0 = Math.Min(V0, (float)Math.Sqrt(Acc2 * (L0 - L1) + V1 * V1));
					L0 -= V0 * dT;

					if (L0 < L1) {
						if (GetBlock(L0)) {
							myLocates[(myHeader++) & (BufferSize - 1)] = new Locates(L1, Blk);
							L0 = L1;
							V0 = 0;
							RunDirect = 0;
							myStopHeader = myHeader;
							FillRest(L1, Count);
							break;
						}
					}

					myLocates[(myHeader++) & (BufferSize - 1)] = new Locates(L0, Blk);
					if (ManualStop && V0 == 0) {
						RunDirect = 0;
						myStopHeader = myHeader;
						FillRest(L0, Count);
						break;
					}
					if (V0 > 0 || myDriver.myVelocityFactor == 0) myStopHeader = myHeader;
				}
				for (uint i = Header; i < Count; i++) {
					uint I = i & (BufferSize - 1);
					Locates S = myLocates[I];
					if (CPBlk != S.Block) {
						CPBlk = S.Block;
						CPB(S.Block);
					}
					double D = CPStart - S.Locate;
					if (CPR > 0) {
						double q = D * CPK + CPSA;
						for (int j = 0; j < AxisCount; j++) {
							Axis A = Axes[j];
							if (j == CPAAP1) {
								A.myLocates[I] = A.CPLocation + CPR * Math.Cos(q);
							} else if (j == CPAAP2) {
								A.myLocates[I] = A.CPLocation + CPR * Math.Sin(q);
							} else A.myLocates[I] = A.CPLocation + D * A.K;
						}
					} else {
						foreach (Axis A in Axes) A.myLocates[I] = A.CPLocation + D * A.K;
					}
				}
			}
		}

		public void UpdateReference(bool RealTime = false) {
			// Forces the next sample to reload block coefficients, so a changed Reference is
			// applied; RealTime also flags a status change to the driver.
			CPBlk = -1;
			if (RealTime) {
				StatusChanged = true;
				myDriver.myStatusChanged = true;
			}
		}

		/// <summary>
		/// Loads coefficients for playing Blk forward, with D measured from the previous block's
		/// length. Lines store the start position plus Reference and K per unit D; arcs store the
		/// center plus Reference for the plane axes.
		/// </summary>
		private void CPF(int Blk) {
			Blocks B = BlockArray[Blk];
			Blocks pB = BlockArray[Blk - 1];
			CPStart = pB.Length;
			if (B.Location.Length > AxisCount) {
				CPAAP1 = (Int32)B.Location[AxisCount];
				CPAAP2 = CPAAP1 >> 8;
				CPAAP1 &= 0xff;
				CPK = B.Location[AxisCount + 1];
				CPR = B.Location[AxisCount + 2];
				CPSA = B.Location[AxisCount + 3];
				var VK = B.Length - pB.Length;
				for (int i = 0; i < AxisCount; i++) {
					Axis A = Axes[i];
					if (i == CPAAP1) {
						A.CPLocation = B.Location[AxisCount + 4] + Reference[i];
					} else if (i == CPAAP2) {
						A.CPLocation = B.Location[AxisCount + 5] + Reference[i];
					} else {
						double x = pB.Location[i];
						A.CPLocation = x + Reference[i];
						A.K = VK == 0 ? 0 : (B.Location[i] - x) / VK;
					}
				}
			} else {
				CPR = 0;
				double VK = B.Length - pB.Length;
				for (int i = 0; i < AxisCount; i++) {
					Axis A = Axes[i];
					double x = pB.Location[i];
					A.CPLocation = x + Reference[i];
					A.K = VK == 0 ? 0 : (B.Location[i] - x) / VK;
				}
			}
		}

		/// <summary>
		/// Backward counterpart: D is measured back from B.Length, K is negated, and the start
		/// angle is moved to the arc's end angle, start angle + length·K.
		/// </summary>
		private void CPB(int Blk) {
			Blocks B = BlockArray[Blk];
			Blocks pB = BlockArray[Blk - 1];
			CPStart = B.Length;
			if (B.Location.Length > AxisCount) {
				CPAAP1 = (Int32)B.Location[AxisCount];
				CPAAP2 = CPAAP1 >> 8;
				CPAAP1 &= 0xff;
				CPK = -B.Location[AxisCount + 1];
				CPR = B.Location[AxisCount + 2];
				var VK = B.Length - pB.Length;
				CPSA = B.Location[AxisCount + 3] - VK * CPK;
				for (int i = 0; i < AxisCount; i++) {
					Axis A = Axes[i];
					if (i == CPAAP1) {
						A.CPLocation = B.Location[AxisCount + 4] + Reference[i];
					} else if (i == CPAAP2) {
						A.CPLocation = B.Location[AxisCount + 5] + Reference[i];
					} else {
						double x = B.Location[i];
						A.CPLocation = x + Reference[i];
						A.K = VK == 0 ? 0 : (pB.Location[i] - x) / VK;
					}
				}
			} else {
				CPR = 0;
				double VK = B.Length - pB.Length;
				for (int i = 0; i < AxisCount; i++) {
					Axis A = Axes[i];
					double x = B.Location[i];
					A.CPLocation = x + Reference[i];
					A.K = VK == 0 ? 0 : (pB.Location[i] - x) / VK;
				}
			}
		}

		public bool GetRunAbility(Driver.PathDirections Direction) {
			// Running backward needs the current length above myMinVelocity, the value MinVelocity
			// last cached; running forward needs a sample before the resting block.
			if (Direction == Driver.PathDirections.Backward) {
				return myLocates[myDriver.BufferIndex & (BufferSize - 1)].Locate > myMinVelocity;
			} else return myLocates[myDriver.BufferIndex & (BufferSize - 1)].Block <= BlockCount;
		}

		internal void SetLocation(uint Index) {
			// Once the played index passes myStopHeader the path has stopped: the run bits are
			// cleared, the ring is frozen at that sample and each axis Location takes that
			// sample's position.
			if (Index > myStopHeader) {
				myDriver.myStatus.Run &= ~AxesMask;
				myStopHeader = uint.MaxValue;
				Index &= BufferSize - 1;
				Locates X = myLocates[Index];
				for (int i = 0; i < BufferSize; i++) myLocates[i] = X;
				foreach (Axis A in Axes) A.Location = A.myLocates[Index];
			}
		}

		public Blocks CurrentBlock {
			get {
				return BlockArray[myLocates[myDriver.BufferIndex & (BufferSize - 1)].Block];
			}
		}

		public bool Traversing {
			get {
				// A negative stored interrupt marks a traverse block.
				return BlockArray[myLocates[myDriver.BufferIndex & (BufferSize - 1)].Block].Interrupt < 0;
			}
		}

		public double GetCurrentLength {
			get {
				return myLocates[myDriver.BufferIndex & (BufferSize - 1)].Locate;
			}
		}

		public double GetCurrentBlockLength {
			get {
				// Length of the last block in BlockArray, which after End is the total path
				// length.
				return BlockArray[BlockArray.Count - 1].Length;
			}
		}

		public Driver.AxisFlag AffectiveFeedVector { get; set; }

		double[] myLocation;

		public double[] ToolPathLocation { get; private set; }

		public double[] Reference { get; set; }

		public int BlockNumber {
			get {
				Locates B = myLocates[myDriver.BufferIndex & (BufferSize - 1)];
				// Reading the block number also updates PassedTime from the slot ETK maps it to.
				PassedTime = myPassedTime[(int)(ETK * B.Block)];
				return B.Block;
			}
			set {
				if (value < 1) value = 1;
				// E.g. value 0 becomes 1, and any value past the last block becomes BlockCount +
				// 1, the resting block End appends.
				if (value > BlockCount) value = BlockCount + 1;
				Blk = value;
				LInterrupt = CInterrupt;
				CInterrupt = Math.Abs(BlockArray[value].Interrupt);
				PassedTime = myPassedTime[(int)(ETK * value)];
				// Freezes the ring at the start of that block.
				Locates X = new Locates(BlockArray[Blk - 1].Length, value);
				for (int i = 0; i < BufferSize; i++) myLocates[i] = X;
			}
		}

		/// <summary>
		/// Recomputes the position of the sample being played with the same formulas as
		/// SetRunProfile, writing the shared CP fields and each axis' CPLocation and K. With no
		/// blocks it returns Reference. The same array is returned on every call.
		/// </summary>
		public double[] Location {	//current axis location
			get {
				if (BlockCount > 0) {
					Locates B = myLocates[myDriver.BufferIndex & (BufferSize - 1)];
					double D;
					if (myRunDirect == Driver.PathDirections.Forward) {	//forward path
						CPF(B.Block);
						D = B.Locate - CPStart;
					} else {
						CPB(B.Block);
						D = CPStart - B.Locate;
					}
					if (CPR > 0) {
						double q = D * CPK + CPSA;
						for (int i = 0; i < AxisCount; i++) {
							Axis A = Axes[i];
							if (i == CPAAP1) {
								myLocation[i] = A.CPLocation + CPR * Math.Cos(q);
							} else if (i == CPAAP2) {
								myLocation[i] = A.CPLocation + CPR * Math.Sin(q);
							} else myLocation[i] = A.CPLocation + D * A.K;
						}
					} else {	//i know it is ugly, but having little more speed
						for (int i = 0; i < AxisCount; i++) {
							Axis A = Axes[i];
							myLocation[i] = A.CPLocation + D * A.K;
						}
					}
				} else {
					for (int i = 0; i < AxisCount; i++) myLocation[i] = Reference[i];
				}
				return myLocation;
			}
		}

		#endregion

		#region statistics
		/// <summary>
		/// Walks the moving blocks: traverse ends widen Max/Min, feed and arc ends widen
		/// WorkMax/WorkMin, and a feed move right after a traverse, or first on the path, also adds
		/// its start point. WorkLength sums feed and arc lengths.
		/// </summary>
		public void Update() {
			Acc2 = 2 * Acc;
			TotalLength = BlockArray[BlockCount].Length;
			WorkLength = 0;
			for (int i = 0; i < AxisCount; i++) {
				Max[i] = -1e13;
				Min[i] = 1e13;
				WorkMax[i] = -1e13;
				WorkMin[i] = 1e13;
			}
			double L0 = 0;
			bool LastWork = true;
			for (int i = 1; i <= BlockCount; i++) {
				Blocks B = BlockArray[i];
				if (B.Length != L0) {
					double P0 = B.Length - L0;
					if (B.Location.Length > AxisCount) {	//arc block
						WorkLength += P0;
						for (int g = 0; g < AxisCount; g++) {
							double x = B.Location[g];
							if (x > WorkMax[g]) WorkMax[g] = x;
							if (x < WorkMin[g]) WorkMin[g] = x;
						}
						int R = (int)B.Location[AxisCount];
						int R0 = R >> 8;
						R &= 0xff;
						double A0 = B.Location[AxisCount + 3];
						double A1 = A0 + B.Location[AxisCount + 1] * P0;
						if (A0 > A1) {
							double y = A0;
							A0 = A1;
							A1 = y;
						}
						double R1 = B.Location[AxisCount + 2];
						double C0 = B.Location[AxisCount + 4];
						double C1 = B.Location[AxisCount + 5];
						// Besides the end point, an arc adds its start angle and each multiple of
						// 90 degrees it sweeps past, where the plane axes reach their extremes;
						// e.g. from A0 0.3 the next angle is π/2.
						while (A0 < A1) {
							double x = C0 + R1 * Math.Cos(A0);
							if (x > WorkMax[R]) WorkMax[R] = x;
							if (x < WorkMin[R]) WorkMin[R] = x;
							x = C1 + R1 * Math.Sin(A0);
							if (x > WorkMax[R0]) WorkMax[R0] = x;
							if (x < WorkMin[R0]) WorkMin[R0] = x;
							A0 = Math.Floor(1 + A0 / (Math.PI / 2)) * (Math.PI / 2);
						}
					} else if (B.Interrupt < 0) {	//traverse block
						for (int i2 = 0; i2 < AxisCount; i2++) {
							double x = B.Location[i2];
							if (x > Max[i2]) Max[i2] = x;
							if (x < Min[i2]) Min[i2] = x;
						}
						LastWork = true;
					} else {	//feed block
						WorkLength += P0;
						if (LastWork) {
							LastWork = false;
							Blocks PB = BlockArray[i - 1];
							for (int g = 0; g < AxisCount; g++) {
								double x = PB.Location[g];
								if (x > WorkMax[g]) WorkMax[g] = x;
								if (x < WorkMin[g]) WorkMin[g] = x;
							}
						}
						for (int g = 0; g < AxisCount; g++) {
							double x = B.Location[g];
							if (x > WorkMax[g]) WorkMax[g] = x;
							if (x < WorkMin[g]) WorkMin[g] = x;
						}
					}
					L0 = B.Length;
				}
			}
			// The overall bounds are widened to include the work bounds before the spans are
			// taken.
			for (int i = 0; i < AxisCount; i++) {
				if (WorkMax[i] > Max[i]) Max[i] = WorkMax[i];
				if (WorkMin[i] < Min[i]) Min[i] = WorkMin[i];
				Dimention[i] = Max[i] - Min[i];
				WorkDimention[i] = WorkMax[i] - WorkMin[i];
			}
		}

		public double TotalLength { get; private set; }

		public double WorkLength { get; private set; }

		public double[] Max { get; private set; }

		public double[] Min { get; private set; }

		public double[] WorkMax { get; private set; }

		public double[] WorkMin { get; private set; }

		public double[] Dimention { get; private set; }

		public double[] WorkDimention { get; private set; }

		public int EstimateTime { get; private set; }
		public int PassedTime { get; private set; }

		public double AccurateEstimateTime { get; private set; }

		public void UpdateBlockCount() {
			// Sets BlockCount to the last index of BlockArray; after End this includes the
			// appended resting block.
			BlockCount = BlockArray.Count - 1;
		}

		public enum Statuses {
			Empty = 0, First = 1, Middle = 2, End = 3
		}

		public Statuses Status {
			// First means the played sample is at length 0, and End means it is at or past the
			// last block.
			get {
				if (BlockCount == 0) return Statuses.Empty;
				Locates Cur = myLocates[myDriver.BufferIndex & (BufferSize - 1)];
				if (Cur.Locate == 0) return Statuses.First;
				if (Cur.Block >= BlockCount) return Statuses.End;
				return Statuses.Middle;
			}
		}

		/// <summary>
		/// Block-to-slot scale for myPassedTime, set by End.
		/// </summary>
		float ETK = 1;

		#endregion
	}
}
