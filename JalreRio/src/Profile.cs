/*
 * Fills a 16384-slot ring buffer with positions sampled every 0.5 ms along a one-dimensional move.
 * Each method fits a polynomial position curve between a start and an end location, writes one
 * sample per tick at the slot given by the caller's Header counter, and advances that counter. The
 * F variants ramp down to rest and always finish exactly on the end location. The N variants ramp
 * between two speeds and return wherever their last tick landed. The P variants also tag each
 * sample with a block index, advancing the caller's Block as they go.
 */
using System;
using System.Collections.Generic;
namespace JalreRio
{
    static class Profile
    {
        /// <summary>
        /// A sample for path-following ramps: the position, the Ramp speed value, and the index
        /// into the Blocks list whose end covers that position.
        /// </summary>
        internal struct PLocates
        {
            public double Locate;
            public double Ramp;
            public int Block;
            public PLocates(double Locate, double Ramp, int Block)
            {
                this.Locate = Locate;
                this.Ramp = Ramp;
                this.Block = Block;
            }
        }
        /// <summary>
        /// The same sample without a block index.
        /// </summary>
        internal struct ALocates
        {
            public double Locate;
            public double Ramp;
            public ALocates(double Locate, double Ramp)
            {
                this.Locate = Locate;
                this.Ramp = Ramp;
            }
        }
        /// <summary>
        /// Applies to every method: true makes each ramp a quartic with zero acceleration at both
        /// ends, and false makes it a quadratic with constant acceleration.
        /// </summary>
        public static bool SCurveProfile { get; set; } = false;
        public static double SetARampF(double V0, double L0, double L1, ref uint Header, ref ALocates[] Locate)
        {
            double Δ = L1 - L0;
            if (Δ == 0) { return L0; }
            double Δt;
            double A, B, C, T, Tx, Locn;
            uint N1;
            // The duration 2|Δ|/V0 is the time for a linear stop from V0, rounded up to whole 0.5
            // ms ticks; for example, Δ=1 and V0=100 give 40 ticks, or 0.02 s.
            Δt = Math.Ceiling(2 * Math.Abs(Δ) / (0.5 / 1000 * V0)) * 0.5 / 1000;
            // V0 is recomputed and given Δ's sign so that a stop lasting exactly the rounded Δt
            // covers exactly Δ.
            V0 = 2 * Δ / Δt;
            if (SCurveProfile)
            {
                // The quartic is A t⁴ + B t³ + V0 t + L0. With B = −2AΔt it reaches Δ at Δt with
                // zero speed, and its acceleration 12At(t−Δt) vanishes at both ends.
                A = (V0 - Δ / Δt) / Δt / Δt / Δt;
                B = -2 * A * Δt;
                C = V0;
                T = L0;
                // Trimming a quarter tick ends the loop before the endpoint despite floating-point
                // drift in Tx, so the exact L1 written afterwards is not repeated; in the example,
                // ticks 1 to 39 come from the loop.
                Δt = Δt - 0.25 / 1000;
                for (Tx = 0.5 / 1000; Tx <= Δt; Tx += 0.5 / 1000)
                {
                    // Masking with 16383 wraps the index into 16384 slots; because 16384 divides
                    // 2^32, the uint Header stays consistent even across its own overflow.
                    Locate[(N1 = Header++) & 16383] = new ALocates(Locn = Tx * (Tx * Tx * (A * Tx + B) + C) + T, 0);
                }
            }
            else
            {
                // With A = (Δ/Δt − V0)/Δt, the quadratic A t² + V0 t + L0 ends at Δ with speed
                // 2Δ/Δt − V0, which is 0.
                A = (Δ / Δt - V0) / Δt;
                B = V0;
                C = L0;
                Δt = Δt - 0.25 / 1000;
                for (Tx = 0.5 / 1000; Tx <= Δt; Tx += 0.5 / 1000)
                {
                    Locate[(N1 = Header++) & 16383] = new ALocates(Locn = Tx * (A * Tx + B) + C, 0);
                }
            }
            // The final tick is pinned exactly to L1.
            Locate[(N1 = Header++) & 16383] = new ALocates(L1, 0);
            return L1;
        }
        /// <summary>
        /// Ramps from V0 to V1 over the distance L1−L0 at their average speed, with a duration that
        /// is not rounded to whole ticks.
        /// </summary>
        public static double SetARampN(double V0, double V1, double L0, double L1, ref uint Header, ref ALocates[] Locate)
        {
            L1 -= L0;
            if (L1 == 0) { return L0; }
            double Ta, Tb;
            double A, B, C, Tx, Locn;
            uint N1;
            // For example, L0=0, L1=1, V0=100 and V1=50 give Ta ≈ 13.33 ms.
            Ta = 2 * Math.Abs(L1) / (V0 + V1);
            // The stored Ramp value is V1, negated when the ramp speeds up.
            if (V1 > V0) { V1 = -V1; }
            // Signing V0 with the distance lets the same formulas work in both directions; the end
            // speed 2L1/Ta − V0 then equals V1 in the direction of travel.
            V0 *= Math.Sign(L1);
            if (SCurveProfile)
            {
                Tb = (V0 - L1 / Ta) / Ta / Ta / Ta;
                A = -2 * Tb * Ta;
                B = V0;
                C = L0;
                for (Tx = 0.5 / 1000; Tx <= Ta; Tx += 0.5 / 1000)
                {
                    Locate[(N1 = Header++) & 16383] = new ALocates(Locn = Tx * (Tx * Tx * (Tb * Tx + A) + B) + C, V1);
                }
            }
            else
            {
                Tb = (L1 / Ta - V0) / Ta;
                A = V0;
                B = L0;
                // Only ticks up to Ta are written, so the last one may fall short of L1; in the
                // example, the 26th tick at 13 ms lands at about 0.983.
                for (Tx = 0.5 / 1000; Tx <= Ta; Tx += 0.5 / 1000)
                {
                    Locate[(N1 = Header++) & 16383] = new ALocates(Locn = Tx * (Tb * Tx + A) + B, V1);
                }
            }
            // The caller continues from where sampling stopped; if Ta is under one tick, nothing
            // is written and this returns the entry written before the call.
            return Locate[(Header - 1) & 16383].Locate;
        }
        /// <summary>
        /// The same stop ramp as SetARampF, with each sample also tagged with a block index.
        /// </summary>
        public static double SetPRampF(double V0, double L0, double L1, ref uint Header, ref PLocates[] Locate, List<ToolPath.Blocks> Blocks, ref int Block)
        {
            double Δ = L1 - L0;
            if (Δ == 0) { return L0; }
            double Δt;
            double A, B, C, T, Tx, Locn;
            uint N1;
            Δt = Math.Ceiling(2 * Math.Abs(Δ) / (0.5 / 1000 * V0)) * 0.5 / 1000;
            V0 = 2 * Δ / Δt;
            if (SCurveProfile)
            {
                A = (V0 - Δ / Δt) / Δt / Δt / Δt;
                B = -2 * A * Δt;
                C = V0;
                T = L0;
                Δt = Δt - 0.25 / 1000;
                for (Tx = 0.5 / 1000; Tx < Δt; Tx += 0.5 / 1000)
                {
                    Locn = Tx * (Tx * Tx * (A * Tx + B) + C) + T;
                    // Each Blocks[i].Length is compared with an absolute position, so it acts as
                    // that block's end location. Block advances to the first block reaching Locn,
                    // which must not pass the last block's Length.
                    while (Locn > Blocks[Block].Length) { Block++; }
                    Locate[(N1 = Header++) & 16383] = new PLocates(Locn, 0, Block);
                }
            }
            else
            {
                A = (Δ / Δt - V0) / Δt;
                B = V0;
                C = L0;
                Δt = Δt - 0.25 / 1000;
                for (Tx = 0.5 / 1000; Tx < Δt; Tx += 0.5 / 1000)
                {
                    Locn = Tx * (A * Tx + B) + C;
                    while (Locn > Blocks[Block].Length) { Block++; }
                    Locate[(N1 = Header++) & 16383] = new PLocates(Locn, 0, Block);
                }
            }
            // The final sample keeps the current Block without rechecking it against L1.
            Locate[(N1 = Header++) & 16383] = new PLocates(L1, 0, Block);
            return L1;
        }
        /// <summary>
        /// A variant of SetPRampF that walks Block backward, for moves toward lower positions.
        /// </summary>
        public static double SetPRampFB(double V0, double L0, double L1, ref uint Header, ref PLocates[] Locate, List<ToolPath.Blocks> Blocks, ref int Block)
        {
            double Δ = L1 - L0;
            if (Δ == 0) { return L0; }
            double Δt;
            double A, B, C, T, Tx, Locn;
            uint N1;
            Δt = Math.Ceiling(2 * Math.Abs(Δ) / (0.5 / 1000 * V0)) * 0.5 / 1000;
            V0 = 2 * Δ / Δt;
            if (SCurveProfile)
            {
                A = (V0 - Δ / Δt) / Δt / Δt / Δt;
                B = -2 * A * Δt;
                C = V0;
                T = L0;
                Δt = Δt - 0.25 / 1000;
                for (Tx = 0.5 / 1000; Tx < Δt; Tx += 0.5 / 1000)
                {
                    Locn = Tx * (Tx * Tx * (A * Tx + B) + C) + T;
                    // Block steps back while the sample lies before the previous block's end, so
                    // Block must be at least 1 whenever this check runs.
                    while (Locn < Blocks[Block - 1].Length) { Block--; }
                    Locate[(N1 = Header++) & 16383] = new PLocates(Locn, 0, Block);
                }
            }
            else
            {
                A = (Δ / Δt - V0) / Δt;
                B = V0;
                C = L0;
                Δt = Δt - 0.25 / 1000;
                for (Tx = 0.5 / 1000; Tx < Δt; Tx += 0.5 / 1000)
                {
                    Locn = Tx * (A * Tx + B) + C;
                    while (Locn < Blocks[Block - 1].Length) { Block--; }
                    Locate[(N1 = Header++) & 16383] = new PLocates(Locn, 0, Block);
                }
            }
            Locate[(N1 = Header++) & 16383] = new PLocates(L1, 0, Block);
            return L1;
        }
        /// <summary>
        /// SetARampN with forward block tracking, as in SetPRampF.
        /// </summary>
        public static double SetPRampN(double V0, double V1, double L0, double L1, ref uint Header, ref PLocates[] Locate, List<ToolPath.Blocks> Blocks, ref int Block)
        {
            L1 -= L0;
            if (L1 == 0) { return L0; }
            double Ta, Tb, Locn;
            double A, B, C, Tx;
            uint N1;
            Ta = 2 * Math.Abs(L1) / (V0 + V1);
            if (V1 > V0) { V1 = -V1; }
            V0 *= Math.Sign(L1);
            if (SCurveProfile)
            {
                Tb = (V0 - L1 / Ta) / Ta / Ta / Ta;
                A = -2 * Tb * Ta;
                B = V0;
                C = L0;
                for (Tx = 0.5 / 1000; Tx <= Ta; Tx += 0.5 / 1000)
                {
                    Locn = Tx * (Tx * Tx * (Tb * Tx + A) + B) + C;
                    while (Locn > Blocks[Block].Length) { Block++; }
                    Locate[(N1 = Header++) & 16383] = new PLocates(Locn, V1, Block);
                }
            }
            else
            {
                Tb = (L1 / Ta - V0) / Ta;
                A = V0;
                B = L0;
                for (Tx = 0.5 / 1000; Tx <= Ta; Tx += 0.5 / 1000)
                {
                    Locn = Tx * (Tb * Tx + A) + B;
                    while (Locn > Blocks[Block].Length) { Block++; }
                    Locate[(N1 = Header++) & 16383] = new PLocates(Locn, V1, Block);
                }
            }
            return Locate[(Header - 1) & 16383].Locate;
        }
        /// <summary>
        /// SetARampN with backward block tracking, as in SetPRampFB.
        /// </summary>
        public static double SetPRampNB(double V0, double V1, double L0, double L1, ref uint Header, ref PLocates[] Locate, List<ToolPath.Blocks> Blocks, ref int Block)
        {
            L1 -= L0;
            if (L1 == 0) { return L0; }
            double Ta, Tb, Locn;
            double A, B, C, Tx;
            uint N1;
            Ta = 2 * Math.Abs(L1) / (V0 + V1);
            if (V1 > V0) { V1 = -V1; }
            V0 *= Math.Sign(L1);
            if (SCurveProfile)
            {
                Tb = (V0 - L1 / Ta) / Ta / Ta / Ta;
                A = -2 * Tb * Ta;
                B = V0;
                C = L0;
                for (Tx = 0.5 / 1000; Tx <= Ta; Tx += 0.5 / 1000)
                {
                    Locn = Tx * (Tx * Tx * (Tb * Tx + A) + B) + C;
                    while (Locn < Blocks[Block - 1].Length) { Block--; }
                    Locate[(N1 = Header++) & 16383] = new PLocates(Locn, V1, Block);
                }
            }
            else
            {
                Tb = (L1 / Ta - V0) / Ta;
                A = V0;
                B = L0;
                for (Tx = 0.5 / 1000; Tx <= Ta; Tx += 0.5 / 1000)
                {
                    Locn = Tx * (Tb * Tx + A) + B;
                    while (Locn < Blocks[Block - 1].Length) { Block--; }
                    Locate[(N1 = Header++) & 16383] = new PLocates(Locn, V1, Block);
                }
            }
            return Locate[(Header - 1) & 16383].Locate;
        }
    }
}
