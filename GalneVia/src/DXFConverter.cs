/*
 * Turns the polylines of the shared DXF interpreter into G-code text for many machine kinds, from
 * punches, drills and lasers to plasma, sewing, routers, stone profiling, glass engraving and
 * welding. Callers fill the public static settings first, then call one routine with an open
 * TextWriter. Most routines walk DXF.Objects in order, and many look up each object's DXFFeatures
 * by ColorIndex to decide whether it is skipped, passed with G0 rapids or worked with G1 moves;
 * Drill, the group-based Cutter, Plasma, WaterJet and FoamInjector take ready point groups
 * instead. Each routine that writes anything starts with G90 and prints numbers through STR with
 * the shared Format, and most finish with M30. Some routines also change shared state: Punch and
 * Injector record a bounding box, Laser reloads its M-codes from the registry, Drill forces ZDown
 * negative, LaserPC halves PCL_Width and PCL_Height, and Spider, Lanlalin5A and StoneProfile
 * assign shifted points into the arrays they read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using GalneVia;

using MidaRo;
using DalleRa;
using JalreRio;

namespace GalneVia
{
    /// <summary>
    /// Everything here is static, so a setting left by one conversion stays in force for the next
    /// unless the caller sets it again.
    /// </summary>
    public static class DXFConverter
    {
        #region Interfaces
        /// <summary>
        /// Degree/radian factors: an angle in radians times R2D gives degrees, e.g. π/2 × R2D = 90,
        /// and D2R is the inverse.
        /// </summary>
        public const double R2D = 180.0 / Math.PI;
        public const double D2R = 1.0 / R2D;

        /// <summary>
        /// Shared inputs set before any routine runs: DXF supplies Objects, each with Points and
        /// ColorIndex, plus the WeldPrecision and MergePrecision tolerances; Features is indexed by
        /// ColorIndex, so it needs an entry for every colour index in the drawing.
        /// </summary>
        public static DalleRa.Interpreter GC;
        public static DalleRa.Interface.DXFFeatures[] Features;
        public static MidaRo.Interpreter DXF;
        public static GalneVia.Controller Controller;

        /// <summary>
        /// Pattern STR applies: at least one and at most six decimals, so 2 prints as 2.0 and
        /// 1.23456789 as 1.234568, with the decimal separator of Registry.Culture.
        /// </summary>
        public static string Format = "0.0#####";
        /// <summary>
        /// Feed is the main feed and Feed2 the second one, used by Sewing's cut step, Bead's
        /// pre-pass and the glass engravers' sanding tool; GetFeed multiplies by 60, so a Feed of
        /// 10 prints as F600.0.
        /// </summary>
        public static float Feed = 0;
        public static float Feed2 = 0;

        /// <summary>
        /// M-code strings written verbatim to switch a punch, cutter or laser; Laser overwrites
        /// LaserOn and LaserOff from the registry at each call, so values set here do not reach its
        /// output.
        /// </summary>
        public static string PunchMCode = "M4";
        public static string CutOn = "M4";
        public static string CutOff = "M3";
        public static string LaserOn = "M4";
        public static string LaserOff = "M3";

        /// <summary>
        /// Spindle codes; start lines append "S" and the speed, e.g. SpindleCW with SpindleSpeed
        /// 12000 prints M3S12000.
        /// </summary>
        public static string SpindleCW = "M3";
        public static string SpindleCCW = "M4";
        public static string SpindleOff = "M5";

        /// <summary>
        /// Injector writes this pair back to back at each point of a Traverse object, giving a
        /// short suction pulse there.
        /// </summary>
        public static string SuctionOn = "M8";
        public static string SuctionOff = "M9";

        public static string WeldOn = "M4";
        public static string WeldOff = "M3";

        /// <summary>
        /// Switch codes for the working head in Injector, both Cutter routines, Plasma, WaterJet,
        /// FoamInjector, Spider and Lanlalin5A; with the defaults, head on is M4 and head off M3.
        /// </summary>
        public static string HeadOn = "M4";
        public static string HeadOff = "M3";

        /// <summary>
        /// Sewing writes ZDownCode before stitching each object and ZUpCode at the start, after
        /// each seam and before each Traverse move.
        /// </summary>
        public static string ZUpCode = "M78";
        public static string ZDownCode = "M79";

        /// <summary>
        /// Z settings: ZUp is the clear height and ZDown the working depth in most routines,
        /// ZDistance is LaserPC's extra gap above the tube surface, and ZDownStep is the depth
        /// Router adds per pass, so it is negative for downward passes; Drill, the glass engravers,
        /// the weld routines and Bead force signs or values of their own.
        /// </summary>
        public static float ZUp = 0;
        public static float ZDown = 0;
        public static float ZDistance = 0;
        public static float ZDownStep = 0;

        /// <summary>
        /// Bead's pre-pass runs to X = -Length - Offset; Router sets it to 0 in tangent mode.
        /// </summary>
        public static float Offset = 0;

        /// <summary>
        /// SpindleSpeed2 drives the engravers' sanding tool and Delay is the G4 dwell after each
        /// peck in SimpleDrill. Step has several meanings: peck depth in SimpleDrill and Drill, the
        /// number of passes in Bead (cast to int) and the sampling distance along X in
        /// StoneProfile.
        /// </summary>
        public static int SpindleSpeed = 0;
        public static int SpindleSpeed2 = 0;
        public static int Delay = 0;
        public static float Step = 0;

        /// <summary>
        /// Length is the torch offset along the tool axis in Plasma's five-axis mode, the pre-pass
        /// length in Bead and the X stroke in StoneProfile; it is not the Length methods of the
        /// point types or the Length locals in other routines.
        /// </summary>
        public static bool AtTheEndGotoZero = false;
        public static float Length = 0;
        public static float D1 = 0;
        public static float D2 = 0;
        public static float PF = 0;
        public static float Ramp = 0;

        /// <summary>
        /// Sewing settings: each SewingGap of path length adds one unit to the R axis,
        /// SewingKnitLength is the length of the back-and-forth run at each end of a seam, and
        /// SewingKnitCount is how many times that run repeats.
        /// </summary>
        public static double SewingGap = 3;
        public static double SewingKnitLength = 10;
        public static double SewingKnitCount = 5;

        /// <summary>
        /// FoamInjector settings: StartDelay becomes a G4 dwell after HeadOn, and StopDelay becomes
        /// a distance Feed × StopDelay / 1000 before each path end that is run with the head
        /// already off.
        /// </summary>
        public static int StartDelay = 0;
        public static int StopDelay = 0;

        /// <summary>
        /// Bounding box of all objects, enabled or not, filled by Punch and Injector; after a
        /// drawing with no points Min stays at Double.MaxValue and Max at Double.MinValue.
        /// </summary>
        public static double MinX;
        public static double MinY;
        public static double MaxX;
        public static double MaxY;

        /// <summary>
        /// Set true by Punch and Injector, marking that MinX..MaxY were filled.
        /// </summary>
        public static bool Bounded = false;

        /// <summary>
        /// Pipe-laser geometry: LaserPC reads Width, Height and Radius of the rounded section,
        /// fills K and the perimeter breakpoints L0..L8, then halves Width and Height in place, so
        /// a second call needs them set again.
        /// </summary>
        public static double PCL_Width = 0;
        public static double PCL_Height = 0;
        public static double PCL_Radius = 0;
        public static double PCL_Grind = 0;
        public static double PCL_K = 0;
        public static double PCL_L0 = 0;
        public static double PCL_L01 = 0;
        public static double PCL_L1 = 0;
        public static double PCL_L2 = 0;
        public static double PCL_L3 = 0;
        public static double PCL_L23 = 0;
        public static double PCL_L4 = 0;
        public static double PCL_L5 = 0;
        public static double PCL_L45 = 0;
        public static double PCL_L6 = 0;
        public static double PCL_L7 = 0;
        public static double PCL_L67 = 0;
        public static double PCL_L8 = 0;
        /// <summary>
        /// Torch angles in degrees that GetRealAC turns into the fixed A and the C offset for
        /// Lanlalin5A.
        /// </summary>
        public static double C_TorchAngle = 0;
        public static double C_TorchBaseAngle = 0;

        /// <summary>
        /// Centres of the four corner arcs in the section's Y-Z plane, set by LaserPC from the half
        /// sizes and read by PCL_Transform.
        /// </summary>
        public static PointD3 PCL_LT;
        public static PointD3 PCL_LB;
        public static PointD3 PCL_RT;
        public static PointD3 PCL_RB;

        /// <summary>
        /// Glass engraver tools: GE_T1 grinds and GE_T2 sands, each a number into the controller's
        /// tool table, where 0 skips that stage; GE_Depth is the cut depth checked against the tool
        /// height.
        /// </summary>
        public static int GE_T1 = 1;
        public static int GE_T2 = 2;
        public static double GE_Depth = 2.0;

        /// <summary>
        /// Drill settings: D_RPM feeds the spindle code and the reamer feed, D_Pitch is set to 1 by
        /// Drill itself, and D_Reamer picks the reamer branch.
        /// </summary>
        public static float D_RPM = 0;
        public static float D_Pitch = 0;
        public static bool D_Reamer = false;

        /// <summary>
        /// Units of one full C turn for GetAngleW; 360 gives degrees.
        /// </summary>
        public static double CMaxCourse = 360.0;
        /// <summary>
        /// Thickness is the tool width in GetNP and the X set-back on falling parts in Bead; Bevel
        /// is the torch tilt in degrees for Plasma's five-axis mode, its sign picking the side.
        /// </summary>
        public static float Thickness = 10;
        public static double Bevel = 0;

        /// <summary>
        /// Value type of three doubles with exact, tolerance-free comparisons and componentwise
        /// arithmetic, including the componentwise product *.
        /// </summary>
        public struct PointD3
        {
            public double X;
            public double Y;
            public double Z;

            public PointD3(double X, double Y, double Z)
            {
                this.X = X;
                this.Y = Y;
                this.Z = Z;
            }

            public PointD3(double Value)
            {
                this.X = Value;
                this.Y = Value;
                this.Z = Value;
            }

            public static bool operator ==(PointD3 P1, PointD3 P2)
            {
                return ((P1.X == P2.X) && (P1.Y == P2.Y) && (P1.Z == P2.Z));
            }

            public static bool operator !=(PointD3 P1, PointD3 P2)
            {
                return ((P1.X != P2.X) || (P1.Y != P2.Y) || (P1.Z != P2.Z));
            }

            public static PointD3 operator -(PointD3 P1, PointD3 P2)
            {
                return new PointD3(P1.X - P2.X, P1.Y - P2.Y, P1.Z - P2.Z);
            }

            public static PointD3 operator +(PointD3 P1, PointD3 P2)
            {
                return new PointD3(P1.X + P2.X, P1.Y + P2.Y, P1.Z + P2.Z);
            }

            public static PointD3 operator *(PointD3 P1, PointD3 P2)
            {
                return new PointD3(P1.X * P2.X, P1.Y * P2.Y, P1.Z * P2.Z);
            }

            /// <summary>
            /// Scales by a scalar written on the left, e.g. 2 | (1, 2, 3) = (2, 4, 6).
            /// </summary>
            public static PointD3 operator |(double K, PointD3 P)
            {
                return new PointD3(K * P.X, K * P.Y, K * P.Z);
            }

            public static PointD3 operator /(PointD3 P, double K)
            {
                return new PointD3(P.X / K, P.Y / K, P.Z / K);
            }

            public override bool Equals(Object P) //Override the Object.Equals(Object o) method
            {
                return (this.X == ((PointD3)P).X) && (this.Y == ((PointD3)P).Y) && (this.Z == ((PointD3)P).Z);
            }

            public override int GetHashCode() //Override the Object.GetHashCode() method
            {
                return base.GetHashCode();
            }

            /// <summary>
            /// Euclidean distance, e.g. from (0, 0, 0) to (1, 2, 2) is 3.
            /// </summary>
            public static double Length(PointD3 P1, PointD3 P2)
            {
                double DX = P1.X - P2.X;
                double DY = P1.Y - P2.Y;
                double DZ = P1.Z - P2.Z;
                return Math.Sqrt(DX * DX + DY * DY + DZ * DZ);
            }

            public static PointD3 Middle(PointD3 P1, PointD3 P2)
            {
                return new PointD3(0.5 * (P1.X + P2.X), 0.5 * (P1.Y + P2.Y), 0.5 * (P1.Z + P2.Z));
            }

            /// <summary>
            /// Drops Z and narrows X and Y to float for System.Drawing use.
            /// </summary>
            public PointF ToPointF()
            {
                return new PointF(Convert.ToSingle(this.X), Convert.ToSingle(this.Y));
            }

            public SizeF ToSizeF()
            {
                return new SizeF(Convert.ToSingle(this.X), Convert.ToSingle(this.Y));
            }
        }

        /// <summary>
        /// Same as PointD3 with a fourth value A; LaserPC uses it for machine X, Y, Z plus the
        /// rotary A in degrees.
        /// </summary>
        public struct PointD4
        {
            public double X;
            public double Y;
            public double Z;
            public double A;

            public PointD4(double X, double Y, double Z, double A)
            {
                this.X = X;
                this.Y = Y;
                this.Z = Z;
                this.A = A;
            }

            public PointD4(double Value)
            {
                this.X = Value;
                this.Y = Value;
                this.Z = Value;
                this.A = Value;
            }

            public static bool operator ==(PointD4 P1, PointD4 P2)
            {
                return (P1.X == P2.X) && (P1.Y == P2.Y) && (P1.Z == P2.Z) && (P1.A == P2.A);
            }

            public static bool operator !=(PointD4 P1, PointD4 P2)
            {
                return (P1.X != P2.X) || (P1.Y != P2.Y) || (P1.Z != P2.Z) || (P1.A != P2.A);
            }

            public static PointD4 operator -(PointD4 P1, PointD4 P2)
            {
                return new PointD4(P1.X - P2.X, P1.Y - P2.Y, P1.Z - P2.Z, P1.A - P2.A);
            }

            public static PointD4 operator +(PointD4 P1, PointD4 P2)
            {
                return new PointD4(P1.X + P2.X, P1.Y + P2.Y, P1.Z + P2.Z, P1.A + P2.A);
            }

            public static PointD4 operator *(PointD4 P1, PointD4 P2)
            {
                return new PointD4(P1.X * P2.X, P1.Y * P2.Y, P1.Z * P2.Z, P1.A * P2.A);
            }

            public static PointD4 operator |(double K, PointD4 P)
            {
                return new PointD4(K * P.X, K * P.Y, K * P.Z, K * P.A);
            }

            public static PointD4 operator /(PointD4 P, double K)
            {
                return new PointD4(P.X / K, P.Y / K, P.Z / K, P.A / K);
            }

            public override bool Equals(Object P) //Override the Object.Equals(Object o) method
            {
                return (this.X == ((PointD4)P).X) && (this.Y == ((PointD4)P).Y) && (this.Z == ((PointD4)P).Z) && (this.A == ((PointD4)P).A);
            }

            public override int GetHashCode() //Override the Object.GetHashCode() method
            {
                return base.GetHashCode();
            }

            /// <summary>
            /// A counts as a fourth coordinate, e.g. from (0,0,0,0) to (1,1,1,1) is 2.
            /// </summary>
            public static double Length(PointD4 P1, PointD4 P2)
            {
                double DX = P1.X - P2.X;
                double DY = P1.Y - P2.Y;
                double DZ = P1.Z - P2.Z;
                double DA = P1.A - P2.A;
                return Math.Sqrt(DX * DX + DY * DY + DZ * DZ + DA * DA);
            }

            public static PointD4 Middle(PointD4 P1, PointD4 P2)
            {
                return new PointD4(0.5 * (P1.X + P2.X), 0.5 * (P1.Y + P2.Y), 0.5 * (P1.Z + P2.Z), 0.5 * (P1.A + P2.A));
            }

            /// <summary>
            /// Drops Z and A and narrows X and Y to float.
            /// </summary>
            public PointF ToPointF()
            {
                return new PointF(Convert.ToSingle(this.X), Convert.ToSingle(this.Y));
            }

            public SizeF ToSizeF()
            {
                return new SizeF(Convert.ToSingle(this.X), Convert.ToSingle(this.Y));
            }
        }
        #endregion

        #region DXFRoutine
        /// <summary>
        /// Punches every distinct point of each enabled object with a G1 move followed by
        /// PunchMCode, in drawing order, while every object, enabled or not, widens the bounding
        /// box.
        /// </summary>
        public static void Punch(TextWriter File)
        {
            File.WriteLine("G90");
            File.WriteLine(GetFeed(Feed));
            Bounded = true;

            // Starting Min at the largest and Max at the smallest double lets the first point set
            // both.
            MinX = MinY = Double.MaxValue;
            MaxX = MaxY = Double.MinValue;
            for (int i = 0; i < DXF.Objects.Count; i++)
            {
                MidaRo.Interpreter.Object OO = DXF.Objects[i];
                DalleRa.Interface.DXFFeatures FF = Features[OO.ColorIndex];
                MidaRo.Interpreter.PointD[] PP = OO.Points;
                // A closed outline repeats its first point at the end, and that copy is left out
                // so the start is not punched twice, e.g. a square given as 5 points gets 4 hits;
                // the test here is exact, unlike Injector's. Each object needs at least one point.
                int ECount = (PP[0] == PP[PP.Length - 1]) ? (PP.Length - 1) : PP.Length;
                if (FF.Enabled)
                {

                    for (int j = 0; j < ECount; j++)
                    {
                        MidaRo.Interpreter.PointD P = PP[j];
                        if (P.X > MaxX) MaxX = P.X;
                        if (P.X < MinX) MinX = P.X;
                        if (P.Y > MaxY) MaxY = P.Y;
                        if (P.Y < MinY) MinY = P.Y;

                        File.WriteLine("G1X" + STR(P.X) + "Y" + STR(P.Y));
                        File.WriteLine(PunchMCode);
                    }
                }
                else
                {
                    // Disabled objects write nothing but still count for the bounding box.
                    for (int j = 0; j < ECount; j++)
                    {
                        MidaRo.Interpreter.PointD P = PP[j];
                        if (P.X > MaxX) MaxX = P.X;
                        if (P.X < MinX) MinX = P.X;
                        if (P.Y > MaxY) MaxY = P.Y;
                        if (P.Y < MinY) MinY = P.Y;
                    }
                }
            }

            if (AtTheEndGotoZero) File.WriteLine("G1X0Y0");
            // Write, not WriteLine, so the output ends without a newline after M30.
            File.Write("M30");
        }

        /// <summary>
        /// Runs an injector head over the enabled objects in three ways chosen per colour: Traverse
        /// objects get a suction pulse at each point, objects with FeedFactor 0 get a head pulse at
        /// each point, and the rest are drawn with G1 at Feed × FeedFactor. HO remembers whether
        /// the head is on, so drawn objects that start where the last one ended run on without a
        /// switch-off or rapid; P0 is the last point reached.
        /// </summary>
        public static void Injector(TextWriter File)
        {
            File.WriteLine("G90");
            Bounded = true;

            // P0 starts as a default point, so the first drawn object gets a rapid unless its
            // start is within MergePrecision of that point.
            MidaRo.Interpreter.PointD NotPointD = new MidaRo.Interpreter.PointD();
            bool HO = false;
            MidaRo.Interpreter.PointD P0 = NotPointD;

            MinX = MinY = Double.MaxValue;
            MaxX = MaxY = Double.MinValue;

            for (int i = 0; i < DXF.Objects.Count; i++)
            {
                MidaRo.Interpreter.Object OO = DXF.Objects[i];
                DalleRa.Interface.DXFFeatures FF = Features[OO.ColorIndex];
                MidaRo.Interpreter.PointD[] PP = OO.Points;
                // Like Punch, but the closing point counts as equal within DXF.MergePrecision on
                // each axis.
                int ECount = Equal(PP[0], PP[PP.Length - 1]) ? (PP.Length - 1) : PP.Length;
                if (FF.Enabled)
                {
                    // The head is switched off first, so it is not left on during these rapids.
                    if (FF.Traverse)
                    {
                        if (HO)
                        {
                            File.WriteLine(HeadOff);
                            HO = false;
                        }

                        for (int j = 0; j < ECount; j++)
                        {
                            MidaRo.Interpreter.PointD P = PP[j];
                            P0 = P;
                            if (P.X > MaxX) MaxX = P.X;
                            if (P.X < MinX) MinX = P.X;
                            if (P.Y > MaxY) MaxY = P.Y;
                            if (P.Y < MinY) MinY = P.Y;

                            File.WriteLine("G0X" + STR(P.X) + "Y" + STR(P.Y));
                            File.WriteLine(SuctionOn);
                            File.WriteLine(SuctionOff);
                        }
                    }
                    else if (FF.FeedFactor == 0.0f)
                    {
                        // If the head was on it is only switched off and the first point gets no
                        // pulse; if it was off, the first point gets an on/off pulse after the
                        // optional rapid.
                        if (HO) File.WriteLine(HeadOff);
                        if (!Equal(P0, PP[0])) File.WriteLine("G0X" + STR(PP[0].X) + "Y" + STR(PP[0].Y));

                        if (!HO)
                        {
                            File.WriteLine(HeadOn);
                            File.WriteLine(HeadOff);
                        }
                        HO = false;

                        // Pulses the remaining distinct points; ECount leaves out a closing copy
                        // of the start.
                        for (int j = 1; j < ECount; j++)
                        {
                            MidaRo.Interpreter.PointD P = PP[j];
                            P0 = P;
                            if (P.X > MaxX) MaxX = P.X;
                            if (P.X < MinX) MinX = P.X;
                            if (P.Y > MaxY) MaxY = P.Y;
                            if (P.Y < MinY) MinY = P.Y;

                            File.WriteLine("G0X" + STR(P.X) + "Y" + STR(P.Y));
                            File.WriteLine(HeadOn);
                            File.WriteLine(HeadOff);
                        }
                        HO = false;
                    }
                    else
                    {
                        // A rapid, and a switch-off before it, is needed only when the object does
                        // not start at the last point reached, so touching objects are drawn as
                        // one continuous run with the head on.
                        if (!Equal(P0, PP[0]))
                        {
                            if (HO)
                            {
                                File.WriteLine(HeadOff);
                                HO = false;
                            }
                            File.WriteLine("G0X" + STR(PP[0].X) + "Y" + STR(PP[0].Y));
                        }

                        File.WriteLine(GetFeed(Feed * FF.FeedFactor));
                        if (!HO)
                        {
                            File.WriteLine(HeadOn);
                            HO = true;
                        }
                        // Runs to the very last point, so closed outlines are drawn back to their
                        // start, unlike the pulse branches that stop at ECount.
                        for (int j = 1; j < PP.Length; j++)
                        {
                            MidaRo.Interpreter.PointD P = PP[j];
                            P0 = P;
                            if (P.X > MaxX) MaxX = P.X;
                            if (P.X < MinX) MinX = P.X;
                            if (P.Y > MaxY) MaxY = P.Y;
                            if (P.Y < MinY) MinY = P.Y;

                            File.WriteLine("G1X" + STR(P.X) + "Y" + STR(P.Y));
                        }
                    }
                }
                else
                {
                    for (int j = 0; j < ECount; j++)
                    {
                        MidaRo.Interpreter.PointD P = PP[j];
                        if (P.X > MaxX) MaxX = P.X;
                        if (P.X < MinX) MinX = P.X;
                        if (P.Y > MaxY) MaxY = P.Y;
                        if (P.Y < MinY) MinY = P.Y;
                    }
                }
            }
            // A run still on at the end is switched off before the program ends.
            if (HO) File.WriteLine(HeadOff);
            if (AtTheEndGotoZero) File.WriteLine("G0X0Y0");
            File.WriteLine("M10");
            File.WriteLine("M30");
        }

        /// <summary>
        /// Drills each point of every enabled object in order: rapid to X Y, rapid to Z0, peck down
        /// to ZDown with a dwell after each peck, then rapid back to ZUp; the spindle is started
        /// before the first hole and stopped after the last.
        /// </summary>
        public static void SimpleDrill(TextWriter File)
        {
            File.WriteLine("G90");
            // Feed is written as given here, without GetFeed's factor of 60.
            File.WriteLine("F" + STR(Feed));
            File.WriteLine(SpindleCW + "S" + SpindleSpeed);
            File.WriteLine("G0Z" + STR(ZUp));
            // E.g. ZUp 10 gives a rapid to 10 and then a feed to 9.
            File.WriteLine("G1Z" + STR(0.9 * ZUp));
            MidaRo.Interpreter.PointD LP = new MidaRo.Interpreter.PointD();
            for (int i = 0; i < DXF.Objects.Count; i++)
            {
                MidaRo.Interpreter.Object OO = DXF.Objects[i];
                DalleRa.Interface.DXFFeatures FF = Features[OO.ColorIndex];
                MidaRo.Interpreter.PointD[] PP = OO.Points;
                if (FF.Enabled)
                {
                    for (int j = 0; j < PP.Length; j++)
                    {
                        LP = PP[j];
                        File.WriteLine("G0X" + STR(LP.X) + "Y" + STR(LP.Y));
                        File.WriteLine("G0Z0");
                        {
                            double Z = 0;
                            // Pecks down in Step increments with a dwell at each; a Step of 0
                            // (the settings form has no field for it) goes down in one peck.
                            while (Z > ZDown)
                            {
                                // E.g. ZDown -5 and Step 2 give pecks to -2, -4 and -5; a ZDown of
                                // 0 or above writes no peck.
                                Z = Step > 0 ? Math.Max(Z - Step, ZDown) : ZDown;
                                File.WriteLine("G1Z" + STR(Z));
                                File.WriteLine("G4P" + Delay);
                            }
                        }
                        File.WriteLine("G0Z" + STR(ZUp));
                    }
                }
            }
            File.WriteLine(SpindleOff);
            if (AtTheEndGotoZero) File.WriteLine("G0X0Y0");
            File.Write("M30");
        }
        /// <summary>
        /// Drills every point of the given groups, in group order, in steps: each step feeds down
        /// by Step and then back up to where it began before the next one. D_Reamer picks a program
        /// that moves U with Z; otherwise the spindle runs at D_RPM under the normal Feed.
        /// </summary>
        public static void Drill(TextWriter File, MidaRo.Interpreter.PointD[][] PPP)
        {
            // The pitch has no setting of its own: one unit of depth a turn.
            D_Pitch = 1;
            // Writes back to the shared field, so a positive depth becomes negative for this and
            // later routines.
            ZDown = -Math.Abs(ZDown);

            if (D_Reamer)
            {

                File.WriteLine("G90");
                // ZUp is appended without STR, so it uses the float's own ToString rather than
                // Format and Registry.Culture.
                File.WriteLine("G0Z" + ZUp);

                for (int i = 0; i < PPP.Length; i++)
                {
                    foreach (MidaRo.Interpreter.PointD P in PPP[i])
                    {
                        File.WriteLine("G0X" + STR(P.X) + "Y" + STR(P.Y));
                        File.WriteLine("G0Z0U0");
                        File.WriteLine("POINT");
                        // F combines turn rate and pitch: with D_RPM 600 and D_Pitch 1, sqrt(600²
                        // × 2) / 60 ≈ 14.142, which GetFeed prints as F848.528137.
                        double Z = 0, DZ, F = Math.Sqrt(D_RPM * D_RPM * (1 + D_Pitch * D_Pitch)) / 60;
                        // m/s = (rps)*(m/r)
                        File.WriteLine(GetFeed(F));
                        while (Z > ZDown)
                        {
                            // E.g. Step 2 and ZDown -5 go to -2 and back to 0, to -4 and back to
                            // -2, then to -5 and back to -4; Z only moves when Step is above zero.
                            DZ = Z; Z = Math.Max(Z - Step, ZDown);
                            // U follows Z divided by the pitch, so with D_Pitch 1 both axes get
                            // the same value.
                            File.WriteLine("G1Z" + STR(Z) + "U" + STR(Z / D_Pitch));
                            File.WriteLine("G1Z" + STR(DZ) + "U" + STR(DZ / D_Pitch));
                        }
                        // Just stop. No need to return to EndDrillingPosition, reamer is already up and in line as if U axis was CW rotational
                        File.WriteLine("G1Z0U0");
                        File.WriteLine("G0Z" + ZUp);
                    }
                }
                if (AtTheEndGotoZero) File.WriteLine("G0X0Y0");
                File.Write("M30");
            }
            else
            {

                File.WriteLine("G90");
                File.WriteLine("G0Z" + ZUp);
                File.WriteLine(GetFeed(Feed));
                // The spindle code here is the literal M3 with D_RPM, not SpindleCW with
                // SpindleSpeed.
                File.WriteLine("M3S" + D_RPM);

                for (int i = 0; i < PPP.Length; i++)
                {
                    foreach (MidaRo.Interpreter.PointD P in PPP[i])
                    {
                        File.WriteLine("G0X" + STR(P.X) + "Y" + STR(P.Y));
                        File.WriteLine("G0Z0");
                        File.WriteLine("POINT");
                        double Z = 0, DZ;
                        while (Z > ZDown)
                        {
                            DZ = Z; Z = Math.Max(Z - Step, ZDown);
                            File.WriteLine("G1Z" + STR(Z));
                            File.WriteLine("G1Z" + STR(DZ));
                        }
                        File.WriteLine("G0Z" + ZUp);
                    }
                }
                File.WriteLine("M5");
                if (AtTheEndGotoZero) File.WriteLine("G0X0Y0");
                File.Write("M30");
            }

        }
        /// <summary>
        /// For each enabled object, Traverse objects get one rapid to their last point; others get
        /// a rapid to their first point, M8, G1 moves through the rest and M9.
        /// </summary>
        public static void Welder(TextWriter File)
        {
            File.WriteLine("G90");
            File.WriteLine(GetFeed(Feed));
            MidaRo.Interpreter.PointD LP = new MidaRo.Interpreter.PointD();
            for (int i = 0; i < DXF.Objects.Count; i++)
            {
                MidaRo.Interpreter.Object OO = DXF.Objects[i];
                DalleRa.Interface.DXFFeatures FF = Features[OO.ColorIndex];
                if (FF.Enabled)
                {
                    MidaRo.Interpreter.PointD[] PP = OO.Points;
                    if (FF.Traverse)
                    {
                        // Only the end point of a Traverse object is visited.
                        LP = PP[PP.Length - 1];
                        File.WriteLine("G0X" + STR(LP.X) + "Y" + STR(LP.Y));
                    }
                    else
                    {
                        LP = PP[0];
                        File.WriteLine("G0X" + STR(LP.X) + "Y" + STR(LP.Y));
                        File.WriteLine("M8");
                        for (int j = 1; j < PP.Length; j++)
                        {
                            LP = PP[j];
                            File.WriteLine("G1X" + STR(LP.X) + "Y" + STR(LP.Y));
                        }
                        File.WriteLine("M9");
                    }
                }
            }
            if (AtTheEndGotoZero) File.WriteLine("G0X0.0Y0.0");
            File.Write("M30");
        }
        /// <summary>
        /// Cuts each object in order, whatever its Enabled flag, after reloading the on/off M-codes
        /// and AtTheEndGotoZero from the registry. LP is the last position, starting as a default
        /// point; Traverse objects move with rapids to their end, the rest are cut with the laser
        /// on at Feed × FeedFactor.
        /// </summary>
        public static void Laser(TextWriter File)
        {
            LaserOn = Registry.GetStr(DalleRa.Interface.DXFReg, "CutOnMCodes", "M4");
            LaserOff = Registry.GetStr(DalleRa.Interface.DXFReg, "CutOffMCodes", "M3");
            AtTheEndGotoZero = Registry.GetBool(DalleRa.Interface.DXFReg, "AtTheEndGoZero", false);

            File.WriteLine("G90");

            MidaRo.Interpreter.PointD LP = new MidaRo.Interpreter.PointD();
            for (int i = 0; i < DXF.Objects.Count; i++)
            {
                DalleRa.Interface.DXFFeatures FF = Features[DXF.Objects[i].ColorIndex];
                MidaRo.Interpreter.PointD[] PP = DXF.Objects[i].Points;
                MidaRo.Interpreter.PointD P1 = PP[0];
                // A rapid to the start is written only when it lies farther than DXF.WeldPrecision
                // from LP on X or Y, so chained objects are cut without a move in between.
                if (Math.Abs(P1.X - LP.X) > DXF.WeldPrecision || Math.Abs(P1.Y - LP.Y) > DXF.WeldPrecision)
                {
                    LP = P1;
                    File.WriteLine("G0X" + STR(LP.X) + "Y" + STR(LP.Y));
                }
                if (FF.Traverse)
                {
                    LP = PP[PP.Length - 1];
                    File.WriteLine("G0X" + STR(LP.X) + "Y" + STR(LP.Y));
                }
                else
                {
                    // Laser-on code, F word and the colour's extra Code go on one line, e.g. Feed
                    // 10 and FeedFactor 0.5 give M4F300.0 followed by Code.
                    File.WriteLine(LaserOn + GetFeed(Feed * FF.FeedFactor) + FF.Code);
                    for (int j = 1; j < PP.Length; j++)
                    {
                        LP = PP[j];
                        File.WriteLine("G1X" + STR(LP.X) + "Y" + STR(LP.Y));
                    }
                    File.WriteLine(LaserOff);
                }
            }
            if (AtTheEndGotoZero) File.WriteLine("G0X0.0Y0.0");
            File.Write("M30");
        }
        /// <summary>
        /// Cuts a drawing wrapped around a tube of rounded-rectangle section: drawing X runs along
        /// the tube, drawing Y runs around its perimeter, and PCL_Transform turns each point into
        /// machine X, Y, Z and the rotary A. Moves between points whose A differs are split into
        /// short steps, and cut moves get feeds scaled for the rotation.
        /// </summary>
        public static void LaserPC(TextWriter File)
        {
            // Breakpoints along the unrolled perimeter of length 2(W + H), which starts halfway
            // round the top-left corner; each corner arc takes 2 × PCL_Lenght = πR/2 of it, and K
            // = 1/R turns arc length into angle. E.g. W 100, H 50, R 8 give L0 6.283, L1 93.717,
            // L2 106.283, L3 143.717, L4 156.283, L5 243.717, L6 256.283, L7 293.717 and L8 300.
            double PCL_Lenght = Math.PI * 0.25 * PCL_Radius;

            PCL_K = (Math.PI * 0.25) / PCL_Lenght;
            PCL_L0 = PCL_Lenght;
            PCL_L1 = PCL_Width - PCL_Lenght;
            PCL_L01 = 0.5 * (PCL_L0 + PCL_L1);
            PCL_L2 = PCL_Width + PCL_Lenght;
            PCL_L3 = PCL_Width + PCL_Height - PCL_Lenght;
            PCL_L23 = 0.5 * (PCL_L2 + PCL_L3);
            PCL_L4 = PCL_Width + PCL_Height + PCL_Lenght;
            PCL_L5 = 2 * PCL_Width + PCL_Height - PCL_Lenght;
            PCL_L45 = 0.5 * (PCL_L4 + PCL_L5);
            PCL_L6 = 2 * PCL_Width + PCL_Height + PCL_Lenght;
            PCL_L7 = 2 * (PCL_Width + PCL_Height) - PCL_Lenght;
            PCL_L67 = 0.5 * (PCL_L6 + PCL_L7);
            PCL_L8 = 2 * (PCL_Width + PCL_Height);

            // From here PCL_Width and PCL_Height hold half sizes, as PCL_Transform and the clear
            // height below expect.
            PCL_Width *= 0.5;
            PCL_Height *= 0.5;

            // Arc centres lie R in from each corner, e.g. half sizes 50 and 25 with R 8 put the
            // top-left centre at Y -42, Z 17.
            PCL_LT = new PointD3(0, PCL_Radius - PCL_Width, PCL_Height - PCL_Radius);
            PCL_LB = new PointD3(0, PCL_Radius - PCL_Width, PCL_Radius - PCL_Height);
            PCL_RT = new PointD3(0, PCL_Width - PCL_Radius, PCL_Height - PCL_Radius);
            PCL_RB = new PointD3(0, PCL_Width - PCL_Radius, PCL_Radius - PCL_Height);

            DXF.MergeLines = true;
            DXF.SimpleWeld2(true);

            File.WriteLine("G90");
            File.WriteLine(GetFeed(Feed));
            File.WriteLine("M8");

            // Clear height is ZUp plus ZDistance above the larger half size.
            File.WriteLine("G0Z" + STR(ZUp + ZDistance + Math.Max(PCL_Width, PCL_Height)));
            // LP, the last drawing point, starts at (0, PCL_Width), which now holds the half
            // width.
            MidaRo.Interpreter.PointD LP = new MidaRo.Interpreter.PointD(0, PCL_Width);
            for (int i = 0; i < DXF.Objects.Count; i++)
            {
                DalleRa.Interface.DXFFeatures FF = Features[DXF.Objects[i].ColorIndex];
                if (FF.Enabled)
                {
                    MidaRo.Interpreter.PointD[] PP = DXF.Objects[i].Points;
                    if (FF.Traverse)
                    {
                        // Passing only start and end yields the end point, subdivided if A changes
                        // between them; LP then holds the end.
                        PointD4[] PD4P = PCL_Transform(new MidaRo.Interpreter.PointD[] { PP[0], PP[PP.Length - 1] });

                        LP = PP[PP.Length - 1];
                        // The list holds only the points after the start, so each one is written.
                        for (int j = 0; j < PD4P.Length; j++)
                        {
                            PointD4 PD4 = PD4P[j];
                            File.WriteLine("G0X" + STR(PD4.X) + "Y" + STR(PD4.Y) + "Z" + STR(PD4.Z + ZUp + ZDistance) + "A" + STR(PD4.A));
                        }
                    }
                    else
                    {
                        PointD4[] PD4P;
                        MidaRo.Interpreter.PointD P1 = PP[0];
                        PointD4 PD4 = PCL_Transform(P1), LastPD4;
                        // The rapid from LP to the start runs through PCL_Transform so the tube
                        // turns in small steps; either way PD4 ends as the start's transform,
                        // since the list's last entry comes from P1.
                        if (Math.Abs(P1.X - LP.X) > DXF.WeldPrecision || Math.Abs(P1.Y - LP.Y) > DXF.WeldPrecision)
                        {
                            PD4P = PCL_Transform(new MidaRo.Interpreter.PointD[] { LP, P1 });
                            LP = P1;
                            for (int j = 0; j < PD4P.Length; j++)
                            {
                                PD4 = PD4P[j];
                                File.WriteLine("G0X" + STR(PD4.X) + "Y" + STR(PD4.Y) + "Z" + STR(PD4.Z + ZUp + ZDistance) + "A" + STR(PD4.A));
                            }
                        }
                        // Lowers from clear height to ZDistance above the surface at the start,
                        // then switches the laser on with M4.
                        File.WriteLine("G1Z" + STR(PD4.Z + ZDistance) + GetFeed(Feed));
                        File.WriteLine("M4");
                        PD4P = PCL_Transform(PP);
                        LP = PP[PP.Length - 1];
                        LastPD4 = PD4;
                        for (int j = 0; j < PD4P.Length; j++)
                        {
                            PD4 = PD4P[j];
                            double DX = PD4.X - LastPD4.X;
                            double DY = PD4.Y - LastPD4.Y;
                            double DZ = PD4.Z - LastPD4.Z;
                            double DA = PD4.A - LastPD4.A;
                            LastPD4 = PD4;
                            double DR = (DX * DX + DY * DY + DZ * DZ);
                            // DR is the squared linear step and DA the change of A in degrees, so
                            // the feed grows with rotation, e.g. a 1-unit step with 1° of A gives
                            // Feed × √2; when X, Y and Z do not change, Feed is kept so nothing
                            // divides by zero.
                            double F = (DR == 0) ? Feed : Feed * Math.Sqrt(1 + DA * DA / DR);
                            File.WriteLine("G1X" + STR(PD4.X) + "Y" + STR(PD4.Y) + "Z" + STR(PD4.Z + ZDistance) + "A" + STR(PD4.A) + GetFeed(F));
                        }
                        File.WriteLine("M3");
                        // Laser off, then a lift to clear height over the last point.
                        File.WriteLine("G0Z" + STR(PD4.Z + ZUp + ZDistance));
                    }
                }
            }
            // Reads the return-to-zero choice from the registry rather than AtTheEndGotoZero, and
            // goes back to drawing point (0, half width) through PCL_Transform.
            if (Registry.GetBool(DalleRa.Interface.DXFReg, "AtTheEndGoZero", false))
            {
                MidaRo.Interpreter.PointD P1 = new MidaRo.Interpreter.PointD(0, PCL_Width);
                if (Math.Abs(P1.X - LP.X) > DXF.WeldPrecision || Math.Abs(P1.Y - LP.Y) > DXF.WeldPrecision)
                {
                    PointD4 PD4 = PCL_Transform(P1);
                    PointD4[] PD4P = PCL_Transform(new MidaRo.Interpreter.PointD[] { LP, P1 });
                    LP = P1;
                    for (int j = 0; j < PD4P.Length; j++)
                    {
                        PD4 = PD4P[j];
                        File.WriteLine("G0X" + STR(PD4.X) + "Y" + STR(PD4.Y) + "Z" + STR(PD4.Z + ZUp + ZDistance) + "A" + STR(PD4.A));
                    }
                }
            }
            File.WriteLine("M9");
            File.Write("M30");
        }
        /// <summary>
        /// Transforms PP[1] onward; the first point is only the reference and is left out of the
        /// result. A segment whose end has the same A as its start (a flat side in the same lap, or
        /// a repeated point) gives one point, while a segment that changes A is cut into n equal
        /// pieces of at most 0.1 drawing units, each transformed.
        /// </summary>
        private static PointD4[] PCL_Transform(MidaRo.Interpreter.PointD[] PP)
        {
            List<PointD4> LD = new List<PointD4>();
            MidaRo.Interpreter.PointD LP = PP[0];
            PointD4 LPD = PCL_Transform(LP);
            for (int i = 1; i < PP.Length; i++)
            {
                MidaRo.Interpreter.PointD P = PP[i];
                PointD4 PD = PCL_Transform(P);
                if (PD.A == LPD.A)
                {
                    LD.Add(PD);
                }
                else
                {
                    // E.g. a segment 0.35 long gives dP 3.5 and n 4, so four points 0.0875 apart,
                    // the last being P itself.
                    double dP = MidaRo.Interpreter.PointD.Length(P, LP) / 0.1;
                    int n = (int)Math.Ceiling(dP);
                    double dx = (P.X - LP.X) / n;
                    double dy = (P.Y - LP.Y) / n;
                    // Ignore the first point, because it is in the list already
                    for (int j = 1; j <= n; j++) LD.Add(PCL_Transform(new MidaRo.Interpreter.PointD(LP.X + j * dx, LP.Y + j * dy)));
                }
                LP = P;
                LPD = PD;
            }
            return LD.ToArray();
        }

        /// <summary>
        /// Maps a drawing point (X along the tube, Y around the perimeter) to machine X, Y, Z and
        /// A: Y is reduced to one lap, placed on the section by its side or arc with A set to the
        /// tilt of that part, and the Y-Z position is then turned by -A so it reads in the frame of
        /// the rotated tube. A is returned in degrees.
        /// </summary>
        private static PointD4 PCL_Transform(MidaRo.Interpreter.PointD P)
        {
            PointD4 PD = new PointD4(P.X, 0, 0, 0);

            // Whole turns of the perimeter become whole 2π turns of A, so A keeps growing across
            // laps instead of jumping back to zero; Floor leaves a remainder of 0 up to PCL_L8, so
            // a negative Y wraps back along the perimeter.
            double M = Math.Floor(P.Y / PCL_L8);
            PD.A = M * 2 * Math.PI;

            // E.g. with L8 300, Y 310 gives M 1, A starting at 2π and Y 10; Y -10 gives M -1 and Y
            // 290.
            P.Y -= M * PCL_L8;

            if (P.Y < PCL_L0) // Left Top Arc
            {
                // On this half arc G runs from -π/4 at Y 0 to 0 at L0, since K is 1/R and L0 is
                // πR/4.
                double G = Math.PI * - 0.25 + P.Y * PCL_K;
                PD.Y = PCL_LT.Y + PCL_Radius * Math.Sin(G);
                PD.Z = PCL_LT.Z + PCL_Radius * Math.Cos(G);
                PD.A += G;
            }
            else if (P.Y < PCL_L1) // Top
            {
                PD.Y = P.Y - PCL_L01;
                PD.Z = PCL_Height;
                PD.A += 0;
            }
            else if (P.Y < PCL_L2) // Right Top Arc
            {
                double G = (P.Y - PCL_L1) * PCL_K;
                PD.Y = PCL_RT.Y + PCL_Radius * Math.Sin(G);
                PD.Z = PCL_RT.Z + PCL_Radius * Math.Cos(G);
                PD.A += G;
            }
            else if (P.Y < PCL_L3) // Right
            {
                PD.Y = PCL_Width;
                PD.Z = PCL_L23 - P.Y;
                PD.A += Math.PI * 0.5;
            }
            else if (P.Y < PCL_L4) // Right Bottom Arc
            {
                double G = (P.Y - PCL_L3) * PCL_K;
                PD.Y = PCL_RB.Y + PCL_Radius * Math.Cos(G);
                PD.Z = PCL_RB.Z - PCL_Radius * Math.Sin(G);
                PD.A += Math.PI * 0.5 + G;
            }
            else if (P.Y < PCL_L5) // Bottom
            {
                PD.Y = PCL_L45 - P.Y;
                PD.Z = -PCL_Height;
                PD.A += Math.PI;
            }
            else if (P.Y < PCL_L6) // Left Bottom Arc
            {
                double G = (P.Y - PCL_L5) * PCL_K;
                PD.Y = PCL_LB.Y - PCL_Radius * Math.Sin(G);
                PD.Z = PCL_LB.Z - PCL_Radius * Math.Cos(G);
                PD.A += Math.PI + G;
            }
            else if (P.Y < PCL_L7) // Left
            {
                PD.Y = -PCL_Width;
                PD.Z = P.Y - PCL_L67;
                PD.A += Math.PI + Math.PI * 0.5;
            }
            else // Left Top Arc
            {
                double G = (P.Y - PCL_L7) * PCL_K;
                PD.Y = PCL_LT.Y - PCL_Radius * Math.Cos(G);
                PD.Z = PCL_LT.Z + PCL_Radius * Math.Sin(G);
                PD.A += Math.PI + Math.PI * 0.5 + G;
            }

            // E.g. half sizes 50 and 25 with L23 125: Y 125 lies on the right side at (50, 0) with
            // A π/2, and turning by -π/2 gives (0, 50), so the point faces up at half width, with
            // A returned as 90.
            double SA = Math.Sin(-PD.A), CA = Math.Cos(-PD.A);
            PD = new PointD4(PD.X, PD.Y * CA + PD.Z * SA, PD.Z * CA - PD.Y * SA, PD.A * R2D);

            return PD;
        }

        /// <summary>
        /// Turns Y and Z by A as stored, taken as radians, with the formula that ends PCL_Transform
        /// but with +A instead of -A.
        /// </summary>
        private static PointD4 PCL_Rotate(PointD4 P)
        {
            double SA = Math.Sin(P.A), CA = Math.Cos(P.A);
            return new PointD4(P.X, P.Y * CA + P.Z * SA, P.Z * CA - P.Y * SA, P.A);
        }

        /// <summary>
        /// Cuts every object with the wire switched on once for the whole program, and writes M0, a
        /// program stop, after each object and before any point where the heading turns by more
        /// than 15°. Nothing is written when the controller has no X or Y axis index.
        /// </summary>
        public static void HotWire(TextWriter File)
        {
            if (GalneVia.Controller.StaticController.RadTI.PXIndex < 0 || GalneVia.Controller.StaticController.RadTI.PYIndex < 0) return;

            double ThresholdAngle = 15 * D2R;
            File.WriteLine("G90");
            File.WriteLine(DXFConverter.GetFeed(DXFConverter.Feed));

            File.WriteLine(DXFConverter.CutOn);
            for (int i = 0; i < DXF.Objects.Count; i++)
            {
                MidaRo.Interpreter.PointD[] PP = DXF.Objects[i].Points;
                MidaRo.Interpreter.PointD K0 = PP[0];
                MidaRo.Interpreter.PointD K1 = K0;
                File.WriteLine("G0X" + STR(K1.X) + "Y" + STR(K1.Y));
                for (int j = 1; j < PP.Length; j++)
                {
                    MidaRo.Interpreter.PointD K2 = PP[j];
                    // K0 and K1 start equal to the first point, so the first move never stops, and
                    // repeated points are skipped by the inequality tests; e.g. a heading of 0°
                    // followed by 90° differs by 90° > 15°, so M0 comes before the second move.
                    if (K0 != K1 && K1 != K2 && Math.Abs(Math.Atan2(K1.Y - K0.Y, K1.X - K0.X) - Math.Atan2(K2.Y - K1.Y, K2.X - K1.X)) > ThresholdAngle) File.WriteLine("M0");
                    File.WriteLine("G1X" + STR(K2.X) + "Y" + STR(K2.Y));
                    K0 = K1;
                    K1 = K2;
                }
                File.WriteLine("M0");
            }
            File.WriteLine(DXFConverter.CutOff);

            if (DXFConverter.AtTheEndGotoZero) File.WriteLine("G0X0.0Y0.0");
            File.Write("M30");
        }
        public static void Glass(TextWriter File)
        {
            if (GalneVia.Controller.StaticController.RadTI.PXIndex < 0 || GalneVia.Controller.StaticController.RadTI.PYIndex < 0) return;

            File.WriteLine("G90");
            File.WriteLine(DXFConverter.GetFeed(DXFConverter.Feed));

            MidaRo.Interpreter.PointD K1 = new MidaRo.Interpreter.PointD();
            // With DXF.MultiColor each colour's Enabled and Traverse flags apply; otherwise every
            // object is cut with a rapid to its start and G1 moves through the rest.
            if (DXF.MultiColor)
            for (int i = 0; i < DXF.Objects.Count; i++)
            {
                DalleRa.Interface.DXFFeatures FF = Features[DXF.Objects[i].ColorIndex];
                MidaRo.Interpreter.PointD[] PP = DXF.Objects[i].Points;
                if (FF.Enabled)
                {
                    if (FF.Traverse)
                    {
                        // Traverse objects get one rapid to their last point only.
                        K1 = PP[PP.Length - 1];
                        File.WriteLine("G0X" + STR(K1.X) + "Y" + STR(K1.Y));
                    }
                    else
                    {
                        K1 = PP[0];
                        File.WriteLine("G0X" + STR(K1.X) + "Y" + STR(K1.Y));
                        for (int j = 1; j < PP.Length; j++)
                        {
                            K1 = PP[j];
                            File.WriteLine("G1X" + STR(K1.X) + "Y" + STR(K1.Y));
                        }
                    }

                }
            }
            else
            {
                for (int i = 0; i < DXF.Objects.Count; i++)
                {
                    DalleRa.Interface.DXFFeatures FF = Features[DXF.Objects[i].ColorIndex];
                    MidaRo.Interpreter.PointD[] PP = DXF.Objects[i].Points;
                    {
                        K1 = PP[0];
                        File.WriteLine("G0X" + STR(K1.X) + "Y" + STR(K1.Y));
                        for (int j = 1; j < PP.Length; j++)
                        {
                            K1 = PP[j];
                            File.WriteLine("G1X" + STR(K1.X) + "Y" + STR(K1.Y));
                        }
                    }

                }
            }
            if (DXFConverter.AtTheEndGotoZero) File.WriteLine("G0X0.0Y0.0");
            File.Write("M30");
        }
        /// <summary>
        /// Like Glass without colour rules: every object is a rapid to its first point and G1 moves
        /// through the rest.
        /// </summary>
        public static void Cloth(TextWriter File)
        {
            if (GalneVia.Controller.StaticController.RadTI.PXIndex < 0 || GalneVia.Controller.StaticController.RadTI.PYIndex < 0) return;

            File.WriteLine("G90");
            File.WriteLine(DXFConverter.GetFeed(DXFConverter.Feed));

            MidaRo.Interpreter.PointD K1 = new MidaRo.Interpreter.PointD();
            for (int i = 0; i < DXF.Objects.Count; i++)
            {
                MidaRo.Interpreter.PointD[] PP = DXF.Objects[i].Points;
                {
                    K1 = PP[0];
                    File.WriteLine("G0X" + STR(K1.X) + "Y" + STR(K1.Y));
                    for (int j = 1; j < PP.Length; j++)
                    {
                        K1 = PP[j];
                        File.WriteLine("G1X" + STR(K1.X) + "Y" + STR(K1.Y));
                    }
                }

            }
            if (DXFConverter.AtTheEndGotoZero) File.WriteLine("G0X0.0Y0.0");
            File.Write("M30");
        }
        /// <summary>
        /// Cuts ready point groups with the head on for each whole group; groups run in order and
        /// each is drawn from its first point, PP[0] included. Nothing is written when the
        /// controller has no X or Y axis index.
        /// </summary>
        public static void Cutter(TextWriter File, MidaRo.Interpreter.PointD[][] PPP)
        {
            if (GalneVia.Controller.StaticController.RadTI.PXIndex < 0 || GalneVia.Controller.StaticController.RadTI.PYIndex < 0) return;

            File.WriteLine("G90");
            File.WriteLine(DXFConverter.GetFeed(DXFConverter.Feed));

            MidaRo.Interpreter.PointD K1 = new MidaRo.Interpreter.PointD();
            for (int i = 0; i < PPP.Length; i++)
            {
                MidaRo.Interpreter.PointD[] PP = PPP[i];
                // K1 holds the start of the last group that needed a rapid, not the previous
                // group's end, so a group starting at that same point gets no rapid.
                if (PP[0] != K1)
                {
                    K1 = PP[0];
                    File.WriteLine("G0X" + STR(K1.X) + "Y" + STR(K1.Y));
                }
                
                File.WriteLine(HeadOn);
                for (int j = 0; j < PP.Length; j++)
                {
                    MidaRo.Interpreter.PointD K = PP[j];
                    File.WriteLine("G1X" + STR(K.X) + "Y" + STR(K.Y));
                }
                File.WriteLine(HeadOff);
            }
            if (DXFConverter.AtTheEndGotoZero) File.WriteLine("G0X0Y0");
            File.Write("M30");
        }
        /// <summary>
        /// Plasma cutting of ready point groups. On a five-axis controller each group is cut with
        /// the torch tilted by Bevel across its heading, with X, Y and Z offset by Length along the
        /// tool axis; otherwise groups are cut as in the group-based Cutter.
        /// </summary>
        public static void Plasma(TextWriter File, MidaRo.Interpreter.PointD[][] PPP)
        {
            if (GalneVia.Controller.StaticController.RadTI.PXIndex < 0 || GalneVia.Controller.StaticController.RadTI.PYIndex < 0) return;

            File.WriteLine("G90");
            File.WriteLine(GetFeed(Feed));
            // Five-axis mode is chosen by the text "5a" in Controller.Types.
            if (GalneVia.Controller.Types.Contains("5a"))
            {
                for (int i = 0; i < PPP.Length; i++)
                {
                    MidaRo.Interpreter.PointD[] PP = PPP[i];
                    // Groups with fewer than two points are skipped in this mode.
                    if (PP.Length >= 2)
                    {
                        File.WriteLine("G0Z" + ZUp + "A0C0");
                        MidaRo.Interpreter.PointD P0 = PP[0];
                        MidaRo.Interpreter.PointD P1 = new MidaRo.Interpreter.PointD();
                        // P1 is the first point that differs from the start and sets the initial
                        // heading; if all points equal the start it stays a default point.
                        for (int j = 1; j < PP.Length; j++)
                        {
                            if (PP[j] != P0)
                            {
                                P1 = PP[j];
                                break;
                            }
                        }
                        double C = Get5A_C(P0, P1);
                        double DX, DY, DZ, A, B;
                        // E.g. Bevel 30 with heading 0 gives A 0, B 30 and the axis (0.5, 0,
                        // 0.866), so with Length 10, X moves by 5 and Z is 10 × (1 - 0.866) ≈
                        // 1.34; a Bevel of 0 gives a vertical axis and no offset.
                        Get5A_XYZAB(C, Bevel, out DX, out DY, out DZ, out A, out B);
                        File.WriteLine("G0X" + STR(P0.X + DX * Length) + "Y" + STR(P0.Y + DY * Length));
                        File.WriteLine("G0Z" + STR(Length * (1.0 - DZ)) + "A" + STR(A) + "B" + STR(B));
                        File.WriteLine(DXFConverter.HeadOn);
                        for (int j = 1; j < PP.Length; j++)
                        {
                            MidaRo.Interpreter.PointD PN = PP[j];
                            // Repeated points are skipped, so C is never taken from a zero-length
                            // move.
                            if (P0 != PN)
                            {
                                // C is unwrapped against the previous heading, so turning from 170
                                // to -170 gives 190 and the torch does not swing the long way; C
                                // only steers A and B, and no C word is written.
                                C = Get5A_C(P0, PN, C);
                                P0 = PN;
                                Get5A_XYZAB(C, Bevel, out DX, out DY, out DZ, out A, out B);
                                File.WriteLine("G1X" + STR(PN.X + DX * Length) + "Y" + STR(PN.Y + DY * Length) + "Z" + STR(Length * (1.0 - DZ)) + "A" + STR(A) + "B" + STR(B));
                            }
                        }
                        File.WriteLine(DXFConverter.HeadOff);
                    }
                }
                // Return to zero lifts to Z0 with A and C at 0 first, then moves X and Y.
                if (DXFConverter.AtTheEndGotoZero)
                {
                    File.WriteLine("G0Z0A0C0"); File.WriteLine("G0X0Y0");
                }
            }
            else
            {

                // K0 starts as a default point and holds the start of the last group that needed a
                // rapid, as in the group-based Cutter.
                MidaRo.Interpreter.PointD K0 = new MidaRo.Interpreter.PointD();
                for (int i = 0; i < PPP.Length; i++)
                {
                    MidaRo.Interpreter.PointD[] PP = PPP[i];
                    if (PP[0] != K0)
                    {
                        K0 = PP[0];
                        File.WriteLine("G0X" + STR(K0.X) + "Y" + STR(K0.Y));
                    }

                    File.WriteLine(HeadOn);
                    for (int j = 0; j < PP.Length; j++)
                    {
                        MidaRo.Interpreter.PointD K = PP[j];
                        File.WriteLine("G1X" + STR(K.X) + "Y" + STR(K.Y));
                    }
                    File.WriteLine(HeadOff);
                }
                if (DXFConverter.AtTheEndGotoZero) File.WriteLine("G0X0Y0");
            }
            File.Write("M30");

        }


        /// <summary>
        /// Torch axis for a cut heading C and a bevel, both in degrees, returned as a unit vector
        /// (DX, DY, DZ) and the A and B angles in degrees; A sets the Y part and B the X part of
        /// the axis. E.g. heading 90 and Bevel 30 give A -30, B 0 and the axis (0, 0.5, 0.866).
        /// </summary>
        public static void Get5A_XYZAB(double C, double Bevel, out double DX, out double DY, out double DZ, out double A, out double B)
        {
            double CC = Math.Cos(C * DXFConverter.D2R);
            double SC = Math.Sin(C * DXFConverter.D2R);
            double SK = (Bevel < 0) ? -1 : 1;
            double SB = Math.Sin((90 - Bevel) * DXFConverter.D2R);
            // The sign of A follows the sign of the heading's sine and of Bevel.
            A = SK * ((SC < 0) ? 1 : -1) * Math.Acos(Math.Sqrt(CC * CC + SC * SC * SB * SB));
            double KK = SB / Math.Cos(A);
            B = Math.Acos(Math.Sqrt(Math.Abs(1 - KK * KK)));
            // B is positive for headings with a non-negative cosine and negative otherwise, times
            // the sign of Bevel.
            B = (CC < 0) ? SK * (B - 0.5 * Math.PI) : SK * (0.5 * Math.PI - B);

            DX = Math.Cos(A) * Math.Sin(B);
            DY = -Math.Sin(A);
            DZ = Math.Cos(A) * Math.Cos(B);
            A = A * R2D;
            B = B * R2D;
        }
        /// <summary>
        /// Heading from P0 to P1 in degrees, measured from the -Y direction toward +X: a move in +X
        /// gives 90 and one in +Y gives 180. Given C0, the result is the equivalent angle nearest
        /// C0, e.g. C0 170 and a raw -170 give 190.
        /// </summary>
        public static double Get5A_C(MidaRo.Interpreter.PointD P0, MidaRo.Interpreter.PointD P1, double C0 = double.NaN)
        {
            double C = DXFConverter.R2D * Math.Atan2(P1.X - P0.X, P0.Y - P1.Y);
            if (double.IsNaN(C0)) return C;
            else return C0 + Math.IEEERemainder(C - C0, 360);
        }

        /// <summary>
        /// Water-jet cutting of ready point groups: the head lifts and moves only when a group's
        /// start differs from the last rapid target, is lowered to Z0 and switched on for the whole
        /// group, and lifts to ZUp at the end.
        /// </summary>
        public static void WaterJet(TextWriter File, MidaRo.Interpreter.PointD[][] PPP)
        {
            if (GalneVia.Controller.StaticController.RadTI.PXIndex < 0 || GalneVia.Controller.StaticController.RadTI.PYIndex < 0) return;

            File.WriteLine("G90");
            File.WriteLine(GetFeed(Feed));

            MidaRo.Interpreter.PointD K0 = new MidaRo.Interpreter.PointD();
            for (int i = 0; i < PPP.Length; i++)
            {
                MidaRo.Interpreter.PointD[] PP = PPP[i];
                if (PP[0] != K0)
                {
                    File.WriteLine("G0Z" + STR(ZUp));
                    K0 = PP[0];
                    File.WriteLine("G0X" + STR(K0.X) + "Y" + STR(K0.Y));
                }

                File.WriteLine("G0Z0");
                File.WriteLine(HeadOn);
                for (int j = 0; j < PP.Length; j++)
                {
                    MidaRo.Interpreter.PointD K = PP[j];
                    File.WriteLine("G1X" + STR(K.X) + "Y" + STR(K.Y));
                }
                File.WriteLine(HeadOff);
            }
            File.WriteLine("G0Z" + STR(ZUp));
            if (AtTheEndGotoZero) File.WriteLine("G0X0Y0");
            File.Write("M30");
        }

        /// <summary>
        /// Like the water-jet program, but the head is switched off a distance L before each
        /// group's end, with an optional start dwell, and lifts happen only when ZUp is above 0.
        /// </summary>
        public static void FoamInjector(TextWriter File, MidaRo.Interpreter.PointD[][] PPP)
        {
            if (GalneVia.Controller.StaticController.RadTI.PXIndex < 0 || GalneVia.Controller.StaticController.RadTI.PYIndex < 0) return;

            // E.g. Feed 20 and StopDelay 500 give L 10.
            double L = Feed * StopDelay / 1000f; // Length of stop

            File.WriteLine("G90");
            File.WriteLine(GetFeed(Feed));

            MidaRo.Interpreter.PointD K0 = new MidaRo.Interpreter.PointD();
            for (int i = 0; i < PPP.Length; i++)
            {
                MidaRo.Interpreter.PointD[] PP = PPP[i];
                if (PP[0] != K0)
                {
                    if (ZUp > 0) File.WriteLine("G0Z" + STR(ZUp));
                    K0 = PP[0];
                    File.WriteLine("G0X" + STR(K0.X) + "Y" + STR(K0.Y));
                    if (ZUp > 0) File.WriteLine("G0Z0");
                }

                File.WriteLine(HeadOn);
                if (StartDelay > 0) File.WriteLine("G4P" + StartDelay);

                // Walks back from the end adding segment lengths until they reach L; J is the
                // first point of the head-off stretch. E.g. points at X 0, 10, 20, 30 with L 10
                // stop at J 3, so the head is on to X 20 and off for the last move. With L 0 the
                // last segment still runs with the head off, and a group shorter than L ends with
                // J 0, so every point is written after HeadOff.
                double DL = 0;
                int J = PP.Length - 1;
                for (; J > 0; J--)
                {
                    DL += MidaRo.Interpreter.PointD.Length(PP[J], PP[J - 1]);
                    if (DL >= L) break;
                }
                for (int j = 0; j < J; j++)
                {
                    MidaRo.Interpreter.PointD K = PP[j];
                    File.WriteLine("G1X" + STR(K.X) + "Y" + STR(K.Y));
                }
                File.WriteLine(HeadOff);
                for (int j = J; j < PP.Length; j++)
                {
                    MidaRo.Interpreter.PointD K = PP[j];
                    File.WriteLine("G1X" + STR(K.X) + "Y" + STR(K.Y));
                }
            }
            if (AtTheEndGotoZero)
            {
                if (ZUp > 0) File.WriteLine("G0Z" + STR(ZUp));
                File.WriteLine("G0X0Y0");
            }
            File.Write("M30");
        }

        /// <summary>
        /// Cuts the drawing on a curved surface with a tangential C axis. If the controller holds
        /// three distinct saved points A, O and B, the circle through them gives each point's
        /// height Z from its Y; otherwise Z stays 0. The drawing is shifted so its first point is
        /// the origin, and C follows each cut segment's heading, unwrapped so it turns
        /// continuously.
        /// </summary>
        public static void Spider(TextWriter File)
        {
            if (GalneVia.Controller.StaticController.RadTI.PXIndex < 0 || GalneVia.Controller.StaticController.RadTI.PYIndex < 0) return;
            if (DXF.Objects.Count == 0) return;

            File.WriteLine("G90");
            File.WriteLine(GetFeed(Feed));

            MidaRo.Interpreter.PointD K1 = new MidaRo.Interpreter.PointD();

            // No circle when any saved-point index is -1; columns 1 and 2 of each saved point
            // serve as its coordinates.
            bool NOCC = Controller.myPointAIndex == -1 || Controller.myPointBIndex == -1 || Controller.myPointOIndex == -1;

            PointF PA = new PointF(), PB = new PointF(), PO = new PointF();
            float IX = 0, IY = 0, IR = 0;
            if (!NOCC)
            {
                PA = new PointF((float)Controller.mySavePoint[Controller.myPointAIndex][1], (float)Controller.mySavePoint[Controller.myPointAIndex][2]);
                PO = new PointF((float)Controller.mySavePoint[Controller.myPointOIndex][1], (float)Controller.mySavePoint[Controller.myPointOIndex][2]);
                PB = new PointF((float)Controller.mySavePoint[Controller.myPointBIndex][1], (float)Controller.mySavePoint[Controller.myPointBIndex][2]);
                // Coincident points give no circle either.
                NOCC = (PA == PO || PA == PB || PB == PO);
            }
            if (!NOCC)
            {
                PointF PAO = new PointF((PA.X + PO.X) / 2, (PA.Y + PO.Y) / 2);
                PointF PBO = new PointF((PO.X + PB.X) / 2, (PO.Y + PB.Y) / 2);

                // Slopes of the perpendicular bisectors of AO and OB; the points need different
                // second coordinates, since that difference is the divisor.
                float P1 = -(PO.X - PA.X) / (PO.Y - PA.Y);
                float P2 = -(PB.X - PO.X) / (PB.Y - PO.Y);

                float MX = P2 - P1;
                float KK = -P1;
                float PAOK = 1;
                float PAOB = PAO.Y - P1 * PAO.X;

                float PBOK = -P2;
                float PBOA = 1;
                float PBOB = PBO.Y - P2 * PBO.X;

                // Intersection of the bisector lines y = P1·x + PAOB and y = P2·x + PBOB, i.e. the
                // circle centre; e.g. A (0,0), O (1,1), B (2,0) give the centre (1, 0).
                IX = (PBOA * PAOB - PBOB * PAOK) / MX;
                IY = (KK * PBOB - PBOK * PAOB)   / MX;

                // IR is the squared radius, 1 in that example; the centre's first coordinate is
                // then moved by the controller's Reference[1].
                IR = (float)((IX - PO.X) * (IX - PO.X) + (IY - PO.Y) * (IY - PO.Y));
                IX -= (float)(Controller.RadPC.MainPath.Reference[1]);
            }

            // ZUpDown shifts the circle's height so that it is measured from Reference[2].
            float Z = 0, ZUpDown = (float)Controller.RadPC.MainPath.Reference[2] - IY;
            double A1 = 0;
            // O is the first object's first point; it is subtracted from every point of every
            // object and the results are stored back into each PP, so the program starts at the
            // drawing's first point.
            MidaRo.Interpreter.PointD O = DXF.Objects[0].Points[0];
            for (int i = 0; i < DXF.Objects.Count; i++)
            {
                DalleRa.Interface.DXFFeatures FF = Features[DXF.Objects[i].ColorIndex];
                MidaRo.Interpreter.PointD[] PP = DXF.Objects[i].Points;
                for (int j = 0; j < PP.Length; j++) PP[j] -= O;
                K1 = PP[0];
                // Traverse objects are moved with rapids at Z + ZUp, with HeadOn written before
                // the moves.
                if (FF.Traverse)
                {
                    // Height of the circle over the point, sqrt(r² - (Y - centre)²), less ZUpDown;
                    // e.g. with the circle above, zero references and Y 1, Z is 1.
                    Z = (IR != 0) ? (float)(Math.Sqrt(IR - (K1.Y - IX) * (K1.Y - IX)) - ZUpDown) : 0;
                    File.WriteLine("G0Z" + STR(Z + ZUp));
                    File.WriteLine("G0X" + STR(PP[0].X) + "Y" + STR(PP[0].Y));
                    File.WriteLine(HeadOn);
                    for (int j = 1; j < PP.Length; j++)
                    {
                        K1 = PP[j];
                        Z = (IR != 0) ? (float)(Math.Sqrt(IR - (K1.Y - IX) * (K1.Y - IX)) - ZUpDown) : 0;
                        File.WriteLine("G0X" + STR(K1.X) + "Y" + STR(K1.Y) + "Z" + STR(Z + ZUp));
                    }
                }
                else
                {
                    Z = (IR != 0) ? (float)(Math.Sqrt(IR - (K1.Y - IX) * (K1.Y - IX)) - ZUpDown) : 0;
                    File.WriteLine("G0Z" + STR(Z));
                    // C starts at the first segment's heading, unwrapped near 0, so it lies
                    // between -180 and 180; a cut object needs at least two points.
                    A1 = GetAngle(K1, PP[1], 0);
                    File.WriteLine("G0X" + STR(PP[0].X) + "Y" + STR(PP[0].Y) + "C" + STR(A1));
                    File.WriteLine(HeadOn);
                    for (int j = 1; j < PP.Length; j++)
                    {
                        K1 = PP[j];
                        Z = (IR != 0) ? (float)(Math.Sqrt(IR - (K1.Y - IX) * (K1.Y - IX)) - ZUpDown) : 0;
                        // Each later heading is the value nearest the previous C, e.g. 170 then
                        // -170 becomes 190.
                        A1 = GetAngle(PP[j - 1], K1, A1);
                        File.WriteLine("G1X" + STR(K1.X) + "Y" + STR(K1.Y) + "Z" + STR(Z) + "C" + STR(A1));
                    }
                }
            }
            // The head goes off only once, after the last object, and the program ends without
            // M30.
            File.WriteLine(HeadOff);
            File.WriteLine("G0Z" + STR(Z + ZUp));
        }
        /// <summary>
        /// Spider's circle-following program for a torch at a fixed tilt: A stays at the value from
        /// GetRealAC, and C is the segment heading minus GetRealAC's C offset. When the heading
        /// changes by FreeRotationAngle or more, C is first turned on the spot with a separate G1C
        /// line.
        /// </summary>
        public static void Lanlalin5A(TextWriter File)
        {
            if (GalneVia.Controller.StaticController.RadTI.PXIndex < 0 || GalneVia.Controller.StaticController.RadTI.PYIndex < 0) return;
            if (DXF.Objects.Count == 0) return;

            File.WriteLine("G90");
            File.WriteLine(DXFConverter.GetFeed(DXFConverter.Feed));
            MidaRo.Interpreter.PointD K1 = new MidaRo.Interpreter.PointD();
            bool NOCC = (Controller.myPointAIndex == -1 || Controller.myPointBIndex == -1 || Controller.myPointOIndex == -1);
            PointF PA = new PointF(), PB = new PointF(), PO = new PointF();
            float IX = 0, IY = 0, IR = 0;
            if (!NOCC)
            {
                PA = new PointF((float)Controller.mySavePoint[Controller.myPointAIndex][1], (float)Controller.mySavePoint[Controller.myPointAIndex][2]);
                PO = new PointF((float)Controller.mySavePoint[Controller.myPointOIndex][1], (float)Controller.mySavePoint[Controller.myPointOIndex][2]);
                PB = new PointF((float)Controller.mySavePoint[Controller.myPointBIndex][1], (float)Controller.mySavePoint[Controller.myPointBIndex][2]);
                NOCC = (PA == PO || PA == PB || PB == PO);
            }
            if (!NOCC)
            {
                PointF PAO = new PointF((PA.X + PO.X) / 2, (PA.Y + PO.Y) / 2);
                PointF PBO = new PointF((PO.X + PB.X) / 2, (PO.Y + PB.Y) / 2);

                float P1 = -(PO.X - PA.X) / (PO.Y - PA.Y);
                float P2 = -(PB.X - PO.X) / (PB.Y - PO.Y);

                float MX = P2 - P1;
                float KK = -P1;
                float PAOK = 1;
                float PAOB = PAO.Y - P1 * PAO.X;

                float PBOK = -P2;
                float PBOA = 1;
                float PBOB = PBO.Y - P2 * PBO.X;

                IX = (PBOA * PAOB - PBOB * PAOK) / MX;
                IY = (KK * PBOB - PBOK * PAOB) / MX;

                IR = (float)((IX - PO.X) * (IX - PO.X) + (IY - PO.Y) * (IY - PO.Y));
                IX -= (float)(Controller.RadPC.MainPath.Reference[1]);
            }

            double A5_A = 0;
            double A5_C = 0;
            double A_C = 0;
            GetRealAC(out A5_A, out A5_C);

            float Z = 0, ZUpDown = (float)Controller.RadPC.MainPath.Reference[2] - IY;
            MidaRo.Interpreter.PointD O = DXF.Objects[0].Points[0];
            for (int i = 0; i < DXF.Objects.Count; i++)
            {
                DalleRa.Interface.DXFFeatures FF = Features[DXF.Objects[i].ColorIndex];
                MidaRo.Interpreter.PointD[] PP = DXF.Objects[i].Points;
                for (int j = 0; j < PP.Length; j++) PP[j] -= O;
                K1 = PP[0];
                if (FF.Traverse)
                {
                    Z = (IR != 0) ? (float)(Math.Sqrt(IR - (K1.Y - IX) * (K1.Y - IX)) - ZUpDown) : 0;
                    File.WriteLine("G0Z" + STR(Z + ZUp));
                    // Traverse moves keep the last cut heading A_C, which is 0 before any cut
                    // object.
                    File.WriteLine("G0X" + STR(PP[0].X) + "Y" + STR(PP[0].Y) + "A" + STR(A5_A) + "C" + STR(A_C-A5_C));
                    File.WriteLine(HeadOn);
                    for (int j = 1; j < PP.Length; j++)
                    {
                        K1 = PP[j];
                        Z = (IR != 0) ? (float)(Math.Sqrt(IR - (K1.Y - IX) * (K1.Y - IX)) - ZUpDown) : 0;
                        File.WriteLine("G0X" + STR(K1.X) + "Y" + STR(K1.Y) + "Z" + STR(Z + ZUp) + "A" + STR(A5_A) + "C" + STR(A_C- A5_C));
                    }
                }
                else
                {
                    Z = (IR != 0) ? (float)(Math.Sqrt(IR - (K1.Y - IX) * (K1.Y - IX)) - ZUpDown) : 0;
                    File.WriteLine("G0Z" + STR(Z));
                    A_C = GetAngle(K1, PP[1], 0);
                    File.WriteLine("G0X" + STR(PP[0].X) + "Y" + STR(PP[0].Y) + "A" + STR(A5_A) + "C" + STR(A_C- A5_C));
                    File.WriteLine(HeadOn);
                    for (int j = 1; j < PP.Length; j++)
                    {
                        K1 = PP[j];
                        Z = (IR != 0) ? (float)(Math.Sqrt(IR - (K1.Y - IX) * (K1.Y - IX)) - ZUpDown) : 0;
                        double N_A_C = GetAngle(PP[j - 1], K1, A_C);
                        // Below FreeRotationAngle the turn is folded into the move; otherwise the
                        // torch turns first, then moves.
                        if (Math.Abs(N_A_C-A_C)< GalneVia.Controller.StaticController.RadTI.FreeRotationAngle)
                        {
                            File.WriteLine("G1X" + STR(K1.X) + "Y" + STR(K1.Y) + "Z" + STR(Z) + "A" + STR(A5_A) + "C" + STR( N_A_C - A5_C));
                        }
                        else
                        {
                            File.WriteLine("G1C" + STR(N_A_C-A5_C));
                            File.WriteLine("G1X" + STR(K1.X) + "Y" + STR(K1.Y) + "Z" + STR(Z) + "A" + STR(A5_A) + "C" + STR(N_A_C - A5_C));
                        }
                        A_C = N_A_C;
                    }
                }
            }
            File.WriteLine(HeadOff);
            File.WriteLine("G0Z" + STR(Z + ZUp));

        }

        /// <summary>
        /// Converts the torch's base angle and tilt, in degrees, into the A setting and the C
        /// offset, in degrees. E.g. base 45 and tilt 15 give A = acos(tan 30° / tan 45°) ≈ 54.74
        /// and C = atan(tan A / cos 45°) ≈ 63.43; a negative tilt takes 180 off C, and a tilt of 0
        /// gives A 0 and C 0.
        /// </summary>
        private static void GetRealAC(out double A, out double C)
        {
            double A0 = C_TorchBaseAngle * D2R;
            double C0 = C_TorchAngle * D2R;
            A = Math.Acos(Math.Tan(A0 - Math.Abs(C0)) / Math.Tan(A0));
            C = Math.Abs(Math.Atan(Math.Tan(A) / Math.Cos(A0)));
            if (C0 < 0) C = C - Math.PI;
            C = C * R2D;
            A = A * R2D;
        }
        /// <summary>
        /// Cuts the colour-selected objects with a switched head. Without a Z axis, objects whose
        /// start lies within WeldPrecision of the last end are joined into one run with the head
        /// on; with a Z axis each object is lowered to ZDown and cut, lifting to ZUp only when the
        /// next start is away from the last point.
        /// </summary>
        public static void Cutter(TextWriter File)
        {
            if (GalneVia.Controller.StaticController.RadTI.PXIndex < 0 || GalneVia.Controller.StaticController.RadTI.PYIndex < 0) return;

            File.WriteLine("G90");
            File.WriteLine(GetFeed(Feed));

            MidaRo.Interpreter.PointD K1 = new MidaRo.Interpreter.PointD(), K2 = new MidaRo.Interpreter.PointD();

            bool HO = false;
            // No Z axis: K2 is the last point reached and decides whether the head can stay on.
            if (GalneVia.Controller.StaticController.RadTI.PZIndex < 0)
            {
                for (int i = 0; i < DXF.Objects.Count; i++)
                {
                    DalleRa.Interface.DXFFeatures FF = Features[DXF.Objects[i].ColorIndex];
                    MidaRo.Interpreter.PointD[] PP = DXF.Objects[i].Points;
                    if (FF.Enabled)
                    {
                        if (FF.Traverse)
                        {
                            if (HO) File.WriteLine(HeadOff);
                            HO = false;
                            // A Traverse object switches the head off and jumps straight to its
                            // last point.
                            K2 = K1 = PP[PP.Length - 1];
                            File.WriteLine("G0X" + STR(K1.X) + "Y" + STR(K1.Y));
                        }
                        else
                        {
                            K1 = PP[0];
                            // Joined when the start lies within WeldPrecision of the last end;
                            // then no rapid is written and HeadOn is written only if the head was
                            // off.
                            if (MidaRo.Interpreter.PointD.Length(K1, K2) < DXF.WeldPrecision)
                            {
                                if (!HO) File.WriteLine(HeadOn);
                                HO = true;
                                for (int j = 1; j < PP.Length; j++)
                                {
                                    K1 = PP[j];
                                    File.WriteLine("G1X" + STR(K1.X) + "Y" + STR(K1.Y));
                                }
                            }
                            else
                            {
                                if (HO) File.WriteLine(HeadOff);
                                File.WriteLine("G0X" + STR(K1.X) + "Y" + STR(K1.Y));
                                File.WriteLine(HeadOn);
                                HO = true;
                                for (int j = 1; j < PP.Length; j++)
                                {
                                    K1 = PP[j];
                                    File.WriteLine("G1X" + STR(K1.X) + "Y" + STR(K1.Y));
                                }
                            }
                            K2 = K1;

                        }

                    }
                }
                if (HO) File.WriteLine(HeadOff);

            }
            else
            {
                // Z-axis mode does not check Enabled; LP starts as a default point and holds the
                // last point reached.
                MidaRo.Interpreter.PointD LP = new MidaRo.Interpreter.PointD();
                for (int i = 0; i < DXF.Objects.Count; i++)
                {
                    DalleRa.Interface.DXFFeatures FF = Features[DXF.Objects[i].ColorIndex];
                    MidaRo.Interpreter.PointD[] PP = DXF.Objects[i].Points;
                    MidaRo.Interpreter.PointD P1 = PP[0];
                    // HeadOff is written before each rapid, whether or not the head was on.
                    if (Math.Abs(LP.X - P1.X) > DXF.WeldPrecision || Math.Abs(LP.Y - P1.Y) > DXF.WeldPrecision)
                    {
                        File.WriteLine(HeadOff);
                        File.WriteLine("G0Z" + STR(ZUp));
                        File.WriteLine("G0X" + STR(P1.X) + "Y" + STR(P1.Y));
                    }
                    // The colour's own Code, if any, is written before each object.
                    if (FF.Code.Length > 0) File.WriteLine(FF.Code);
                    if (FF.Traverse)
                    {
                        File.WriteLine("G0Z" + STR(ZUp));
                        P1 = PP[PP.Length - 1];
                        File.WriteLine("G0X" + STR(P1.X) + "Y" + STR(P1.Y));
                    }
                    else
                    {
                        // Every cut object is plunged from Z0 to ZDown, and the head is switched
                        // on once at depth.
                        File.WriteLine("G0Z0");
                        File.WriteLine("G1Z" + STR(ZDown));
                        File.WriteLine(HeadOn);
                        for (int j = 1; j < PP.Length; j++)
                        {
                            P1 = PP[j];
                            File.WriteLine("G1X" + STR(P1.X) + "Y" + STR(P1.Y));
                        }
                    }
                    LP = P1;
                }
                File.WriteLine(HeadOff);
                File.WriteLine("G1Z0");
                File.WriteLine("G0Z" + STR(ZUp));
            }
            if (AtTheEndGotoZero) File.WriteLine("G0X0.0Y0.0");
            File.Write("M30");
        }
        /// <summary>
        /// Sews each enabled object with an R axis whose value grows by path length over SewingGap.
        /// A seam is reinforced at both ends by running back and forth over its first and last
        /// SewingKnitLength SewingKnitCount times; then the thread is cut with CutOn, one more R
        /// step at Feed2 and CutOff, and ZUpCode is written.
        /// </summary>
        public static void Sewing(TextWriter File)
        {
            File.WriteLine("G90");
            File.WriteLine(ZUpCode);

            MidaRo.Interpreter.PointD K1 = new MidaRo.Interpreter.PointD();
            double Thread = 0;
            for (int i = 0; i < DXF.Objects.Count; i++)
            {
                DalleRa.Interface.DXFFeatures FF = Features[DXF.Objects[i].ColorIndex];
                MidaRo.Interpreter.PointD[] PP = DXF.Objects[i].Points;
                // The feed is reset at every object, undoing Feed2 from the previous cut.
                File.WriteLine(GetFeed(Feed));
                if (FF.Enabled)
                {
                    if (FF.Traverse)
                    {
                        // Before any travel R is rounded up to a whole number, e.g. 17.3 becomes
                        // 18.
                        Thread = Math.Ceiling(Thread);
                        File.WriteLine("G0R" + Thread);
                        File.WriteLine(ZUpCode);
                        K1 = PP[PP.Length - 1];
                        File.WriteLine("G0X" + STR(K1.X) + "Y" + STR(K1.Y));
                    }
                    else
                    {
                        // A rapid is needed only when the start lies farther than WeldPrecision
                        // from the last point K1.
                        if (MidaRo.Interpreter.PointD.Length(PP[0], K1) > DXF.WeldPrecision) { K1 = PP[0]; File.WriteLine("G0X" + STR(K1.X) + "Y" + STR(K1.Y)); }
                        File.WriteLine(ZDownCode);
                        // TmpPP holds the path from its start up to SewingKnitLength along it, the
                        // last point cut at that exact length.
                        MidaRo.Interpreter.PointD[] TmpPP = CutLength(PP, SewingKnitLength, false);
                        int JPP = TmpPP.Length - 1;
                        // KnitPP1 runs out over TmpPP[1..JPP] and back to TmpPP[0], e.g. TmpPP
                        // [p0, p1, q] gives [p1, q, p1, p0], so each repeat ends where the seam
                        // begins; a one-point TmpPP gives an empty knit.
                        MidaRo.Interpreter.PointD[] KnitPP1 = new MidaRo.Interpreter.PointD[2 * JPP];
                        for (int j = 0; j < JPP; j++)
                        {
                            KnitPP1[j] = TmpPP[j + 1];
                            KnitPP1[j + JPP] = TmpPP[JPP - j - 1];
                        }
                        // SewingKnitCount is a double, so 2.5 gives three repeats.
                        for (int j = 0; j < SewingKnitCount; j++)
                            for (int k = 0; k < KnitPP1.Length; k++)
                            {
                                MidaRo.Interpreter.PointD K2 = KnitPP1[k];
                                // E.g. SewingGap 3 and a 12-unit move add 4 to R.
                                Thread += MidaRo.Interpreter.PointD.Length(K1, K2) / SewingGap;
                                File.WriteLine("G1X" + STR(K2.X) + "Y" + STR(K2.Y) + "R" + STR(Thread));
                                K1 = K2;
                            }
                        // The seam itself, from PP[1], since the needle is back at PP[0].
                        for (int j = 1; j < PP.Length; j++)
                        {
                            MidaRo.Interpreter.PointD K2 = PP[j];
                            Thread += MidaRo.Interpreter.PointD.Length(K1, K2) / SewingGap;
                            File.WriteLine("G1X" + STR(K2.X) + "Y" + STR(K2.Y) + "R" + STR(Thread));
                            K1 = K2;
                        }
                        // The end knit takes points from the last point backward, so it runs out
                        // from the seam's end and returns to it.
                        TmpPP = CutLength(PP, SewingKnitLength, true);
                        JPP = TmpPP.Length - 1;
                        KnitPP1 = new MidaRo.Interpreter.PointD[2 * JPP];
                        for (int j = 0; j < JPP; j++)
                        {
                            KnitPP1[j] = TmpPP[j + 1];
                            KnitPP1[j + JPP] = TmpPP[JPP - j - 1];
                        }
                        for (int j = 0; j < SewingKnitCount; j++)
                            for (int k = 0; k < KnitPP1.Length; k++)
                            {
                                MidaRo.Interpreter.PointD K2 = KnitPP1[k];
                                Thread += MidaRo.Interpreter.PointD.Length(K1, K2) / SewingGap;
                                File.WriteLine("G1X" + STR(K2.X) + "Y" + STR(K2.Y) + "R" + STR(Thread));
                                K1 = K2;
                            }
                        // Cut sequence: R rounded up and reached with a rapid, cutter on, one more
                        // R step at Feed2, cutter off, then ZUpCode.
                        Thread = Math.Ceiling(Thread);
                        File.WriteLine("G0R" + Thread);
                        File.WriteLine(CutOn);
                        File.WriteLine(GetFeed(Feed2));
                        Thread += 1;
                        File.WriteLine("G1R" + Thread); // Additional step
                        File.WriteLine(CutOff);
                        File.WriteLine(ZUpCode);
                    }
                }
            }
            if (AtTheEndGotoZero) File.WriteLine("G0X0.0Y0.0");
            File.Write("M30");
        }
        /// <summary>
        /// Returns the first Length of the polyline, or the last Length walked backward when
        /// FromEnd is set: every point passed is kept, starting with the first, and the final one
        /// is interpolated at the exact length. A polyline shorter than Length is returned whole
        /// with no extra point. Length here is the parameter, not the class field.
        /// </summary>
        private static MidaRo.Interpreter.PointD[] CutLength(MidaRo.Interpreter.PointD[] Points, double Length, bool FromEnd)
        {
            List<MidaRo.Interpreter.PointD> LL = new List<MidaRo.Interpreter.PointD>();
            if (FromEnd)
            {
                int J = Points.Length - 1;
                MidaRo.Interpreter.PointD K = Points[J];
                for (int j = J; j >= 0; j--)
                {
                    MidaRo.Interpreter.PointD P = Points[j];
                    double D = MidaRo.Interpreter.PointD.Length(K, P);
                    // E.g. (0,0), (4,0), (10,0) with Length 6: (0,0) and (4,0) are kept with 2
                    // left, and the last segment of 6 gives D 1/3 and the point (6,0).
                    if (D >= Length)
                    {
                        D = Length / D;
                        LL.Add(new MidaRo.Interpreter.PointD(K.X + (P.X - K.X) * D, K.Y + (P.Y - K.Y) * D));
                        break;
                    }
                    else
                    {
                        Length -= D;
                        LL.Add(P);
                        K = P;
                    }
                }
            }
            else
            {
                MidaRo.Interpreter.PointD K = Points[0];
                for (int j = 0; j < Points.Length; j++)
                {
                    MidaRo.Interpreter.PointD P = Points[j];
                    double D = MidaRo.Interpreter.PointD.Length(K, P);
                    if (D >= Length)
                    {
                        D = Length / D;
                        LL.Add(new MidaRo.Interpreter.PointD(K.X + (P.X - K.X) * D, K.Y + (P.Y - K.Y) * D));
                        break;
                    }
                    else
                    {
                        Length -= D;
                        LL.Add(P);
                        K = P;
                    }
                }
            }
            return LL.ToArray();
        }
        /// <summary>
        /// Routes each enabled object in depth passes, with the spindle on throughout; each pass
        /// goes ZDownStep deeper until ZDown. In tangent mode the controller's up and down codes
        /// are set from ZUp and ZDown and the whole depth is cut in one pass.
        /// </summary>
        public static void Router(TextWriter File)
        {
            if (GalneVia.Controller.StaticController.RadTI.Tangent)
            {
                GalneVia.Controller.StaticController.RadTI.UpMCodes = "G0Z" + STR(ZUp);
                GalneVia.Controller.StaticController.RadTI.DownMCodes = "G1Z" + STR(ZDown);
                ZDownStep = ZDown;
                Offset = 0;
            }

            File.WriteLine("G90");
            // Feed is multiplied by 60 here directly, as GetFeed does.
            File.WriteLine("F" + STR(Feed * 60));

            MidaRo.Interpreter.PointD K1 = new MidaRo.Interpreter.PointD();
            File.WriteLine("G0Z" + STR(ZUp));
            File.WriteLine(SpindleCW + "S" + SpindleSpeed);
            for (int i = 0; i < DXF.Objects.Count; i++)
            {
                DalleRa.Interface.DXFFeatures FF = Features[DXF.Objects[i].ColorIndex];
                if (FF.Enabled)
                {
                    MidaRo.Interpreter.PointD[] PP = DXF.Objects[i].Points;
                    double Z = 0;

                    // A do-while, so every object gets at least one pass; e.g. ZDown -6 and
                    // ZDownStep -2 give passes at -2, -4 and -6, and a ZDownStep equal to ZDown,
                    // as in tangent mode, gives one.
                    do
                    {
                        Z = Math.Max(Z + ZDownStep, ZDown);
                        MidaRo.Interpreter.PointD K0 = PP[0];
                        // A closed path ends at its start, so later passes need no rapid; an open
                        // path gets a lift and a rapid back to its start.
                        if (Math.Abs(K0.X - K1.X) > DXF.WeldPrecision || Math.Abs(K0.Y - K1.Y) > DXF.WeldPrecision)
                        {
                            // The lift is skipped when the pass depth Z is within WeldPrecision of
                            // ZUp.
                            if (Math.Abs(Z - ZUp) > DXF.WeldPrecision) File.WriteLine("G0Z" + STR(ZUp));
                            K1 = K0;
                            File.WriteLine("G0X" + STR(K1.X) + "Y" + STR(K1.Y));
                            // The colour's Code is written only after a rapid, so a pass that
                            // begins at the previous end does not repeat it.
                            if (FF.Code.Length > 0) File.WriteLine(FF.Code);
                            File.WriteLine("G0Z0");
                        }
                        if (FF.Traverse)
                        {
                            K1 = PP[PP.Length - 1];
                            File.WriteLine("G0X" + STR(K1.X) + "Y" + STR(K1.Y));
                        }
                        else
                        {
                            File.WriteLine("G1Z" + STR(Z));
                            for (int j = 1; j < PP.Length; j++)
                            {
                                K1 = PP[j];
                                File.WriteLine("G1X" + STR(K1.X) + "Y" + STR(K1.Y));
                            }
                        }
                    } while (Z > ZDown);

                }
            }

            File.WriteLine("G0Z" + STR(ZUp));
            File.WriteLine("M5");
            if (AtTheEndGotoZero) File.WriteLine("G0X0.0Y0.0");
            File.WriteLine("M30");
        }
        /// <summary>
        /// Cuts a bead profile taken from the first object only, in Step passes that start high and
        /// descend onto the profile, with drawing X as machine X and drawing Y as machine Z.
        /// </summary>
        public static void Bead(TextWriter File)
        {
            if (DXF.Objects.Count < 1) return;

            // ZUp is replaced by the negated Reference[1], which also changes the shared field for
            // later routines.
            ZUp = (float)-Controller.RadPC.MainPath.Reference[1];

            File.WriteLine("G90");
            File.WriteLine("G0Z" + STR(ZUp));
            File.WriteLine(SpindleCW + "S" + SpindleSpeed);
            File.WriteLine("M3");
            File.WriteLine("G0Z0");

            File.WriteLine("M40"); // Sealer Off

            // Optional pre-pass at Feed2 along X to -Length - Offset and back, at ZUp.
            if (Length != 0)
            {
                File.WriteLine("G0Z" + STR(ZUp));
                File.WriteLine("F" + STR(Feed2 * 60));
                File.WriteLine("G1X" + STR(-Length - Offset));
                File.WriteLine("G0X0");
                File.WriteLine("G0Z0");
            }
            File.WriteLine("F" + STR(Feed * 60));

            MidaRo.Interpreter.PointD[] PP = DXF.Objects[0].Points;
            if (PP[0].X < PP[PP.Length - 1].X) Array.Reverse(PP); // elevation only from x = 0
            double MaxY = 0;
            // This MaxY is a local that hides the class field: one above the highest point and at
            // least 1, it is the height of the first passes.
            foreach (MidaRo.Interpreter.PointD P in PP) if (P.Y > MaxY) MaxY = P.Y; MaxY += 1;
            // Step is truncated to a whole number of passes, and the loop needs at least 1.
            int DivStep = (int)Step;
            for (int j = DivStep; ; )
            {
                j--;
                MidaRo.Interpreter.PointD O = PP[0], P0 = O;
                foreach (MidaRo.Interpreter.PointD P in PP)
                {
                    MidaRo.Interpreter.PointD Q = P - O;
                    // Z blends from MaxY to the profile as j counts down to 0, e.g. three passes
                    // with MaxY 11 and a point at height 2 give Z 8, 5 and 2; where the profile
                    // falls, X is set back by Thickness.
                    File.WriteLine("G1X" + STR((P.Y < P0.Y) ? (Q.X - Thickness) : Q.X) + "Z" + STR((Q.Y * (DivStep - j) + MaxY * j) / DivStep));
                    P0 = P;
                }
                if (j == 0) break;
                // Between passes the tool rises to MaxY and returns to X0.
                File.WriteLine("G0Z" + STR(MaxY));
                File.WriteLine("G0X0");
            }
            File.WriteLine("G0Z" + STR(ZUp));
            File.WriteLine("G0X0");

            File.WriteLine("M99"); // Sealer On
        }

        /// <summary>
        /// Turns the first object into a row of X strokes for a stone profile: the profile is moved
        /// so its first X and highest Y become the origin, points are adjusted for the tool width
        /// by GetNP, and the result is sampled every Step along the profile direction. Each sample
        /// gives drawing X as machine Y and drawing Y as depth, cut by a stroke of Length along X.
        /// </summary>
        public static void StoneProfile(TextWriter File)
        {
            double MaxY = Double.MinValue, MinY = Double.MaxValue;
            MidaRo.Interpreter.PointD[] PP = DXF.Objects[0].Points;
            foreach (MidaRo.Interpreter.PointD P in PP) { if (P.Y > MaxY) MaxY = P.Y; if (P.Y < MinY) MinY = P.Y; }
            // With Y measured from the highest point every depth is 0 or below.
            MidaRo.Interpreter.PointD Origin = new MidaRo.Interpreter.PointD(PP[0].X, MaxY);
            for (int i = 0; i < PP.Length; i++) PP[i] = PP[i] - Origin;
            List<MidaRo.Interpreter.PointD> ListPP = new List<MidaRo.Interpreter.PointD>();
            // Points for which GetNP returns NaN are dropped.
            for (int i = 0; i < PP.Length; i++)
            {
                MidaRo.Interpreter.PointD P = GetNP(PP, i);
                if (!Double.IsNaN(P.X)) ListPP.Add(P);
            }
            PP = ListPP.ToArray();
            ListPP = new List<MidaRo.Interpreter.PointD>();
            // The step direction follows the profile direction, so SX is negative when X
            // decreases; the while test below measures along that direction.
            double SX = Step * Math.Sign(PP[PP.Length - 1].X - PP[0].X);
            Origin = new MidaRo.Interpreter.PointD();
            double XX = 0;
            ListPP.Add(PP[0]);
            foreach (MidaRo.Interpreter.PointD P in PP)
            {
                if (P.X != Origin.X)
                {
                    double TG = (P.Y - Origin.Y) / (P.X - Origin.X);
                    // E.g. with Step 1, a segment from (0,0) to (2,-2) adds only (1,-1); the test
                    // is strict, so the sample at X 2 is left for the next segment. A segment with
                    // no change in X adds nothing.
                    while ((P.X - XX) * Math.Sign(SX) > Math.Abs(SX))
                    {
                        XX += SX;
                        ListPP.Add(new MidaRo.Interpreter.PointD(XX, Origin.Y + (XX - Origin.X) * TG));
                    }
                }

                Origin = P;
            }

            File.WriteLine("G90");
            File.WriteLine(GetFeed(Feed));
            File.WriteLine("G0Z" + STR(ZUp));
            File.WriteLine(SpindleCW + "S" + SpindleSpeed);
            // Per sample: rapid to Y, feed to depth, stroke to X Length, lift, rapid back to X0.
            foreach (MidaRo.Interpreter.PointD P in ListPP)
            {
                File.WriteLine("G0Y" + STR(P.X));
                File.WriteLine("G1Z" + STR(P.Y));
                File.WriteLine("G1X" + STR(Length));
                File.WriteLine("G0Z" + STR(ZUp));
                File.WriteLine("G0X0");
            }

            File.WriteLine("M5");
            File.WriteLine("G0X0Y0");
            File.WriteLine("M30");
        }

        /// <summary>
        /// Decides where a tool of width Thickness should touch profile point I: Y0 and Y1 are the
        /// profile heights half a width to the left and right, interpolated between the
        /// neighbouring points that straddle those X values. A point lower than both sides is
        /// returned as NaN; otherwise it is shifted half a width toward a lower side, or kept.
        /// </summary>
        private static MidaRo.Interpreter.PointD GetNP(MidaRo.Interpreter.PointD[] Array, int I)
        {
            MidaRo.Interpreter.PointD PI = Array[I];
            double S = Thickness * 0.5, Y0 = Double.MinValue, Y1 = Double.MinValue, XX = PI.X - S;
            MidaRo.Interpreter.PointD C = PI;
            // With no point half a width away on a side, that side keeps Double.MinValue and
            // counts as lower, so the first point is shifted left by half a width.
            for (int i = I - 1; i >= 0; i--)
            {
                MidaRo.Interpreter.PointD D = Array[i];
                if (D.X <= XX)
                {
                    Y0 = (D.Y - C.Y) * (XX - C.X) / (D.X - C.X) + C.Y;
                    break;
                }
                else C = D;
            }
            XX = PI.X + S;
            C = PI;
            for (int i = I + 1; i < Array.Length; i++)
            {
                MidaRo.Interpreter.PointD D = Array[i];
                if (D.X >= XX)
                {
                    Y1 = (D.Y - C.Y) * (XX - C.X) / (D.X - C.X) + C.Y;
                    break;
                }
                else C = D;
            }
            // E.g. Thickness 4 and a point (5,-3): heights -1 at X 3 and at X 7 drop it, while -5
            // at X 3 returns (3,-3).
            if (Y0 > PI.Y && Y1 > PI.Y) return new MidaRo.Interpreter.PointD(double.NaN);
            if (Y0 < PI.Y) return new MidaRo.Interpreter.PointD(PI.X - S, PI.Y);
            if (Y1 < PI.Y) return new MidaRo.Interpreter.PointD(PI.X + S, PI.Y);
            return PI;
        }

        /// <summary>
        /// Engraves the enabled, non-Traverse objects on glass in up to two stages, grinding with
        /// tool GE_T1 and then sanding with GE_T2, each with its own feed and speed. Each path
        /// ramps in to -|ZDown| over X0; open paths also ramp out at the end, and closed paths are
        /// cut past their start to cover the ramp. C follows the path and is turned in place, or
        /// with a lift, when it changes by more than the controller's free or threshold angle.
        /// </summary>
        public static void GlassEngraverDXF(TextWriter File)
        {
            double FreeRotationAngle = GalneVia.Controller.StaticController.RadTI.FreeRotationAngle;
            double ThresholdAngle = GalneVia.Controller.StaticController.RadTI.ThresholdAngle;
            double _ZUp = Math.Abs(ZUp);
            double _ZDown = -Math.Abs(ZDown);

            if (GE_T1==0&& GE_T2 == 0)
            {
                // No tool used
                return;
            }


            // First part
            File.WriteLine("G90");
            // M20 opens the program, and in the sanding stage it also follows each path cut with
            // M19.
            File.WriteLine("M20");
            File.WriteLine("G0Z"+STR(_ZUp));
            if (GE_T1>0)
            {
                // Grind
                File.WriteLine(GetFeed(Feed));
                File.WriteLine("T"+GE_T1);
                File.WriteLine(SpindleCW + "S" + SpindleSpeed);
                File.WriteLine("M8");
                double _A = 0,_Length = 0;
                double ToolHeight = Math.Abs(GalneVia.Controller.StaticController.myTools[GE_T1].ToolHeight);
                // The routine returns at once when GE_Depth exceeds the tool height, leaving the
                // rest of the program unwritten.
                if (GE_Depth>ToolHeight)
                    return;
                // Half chord of a circle of radius ToolHeight at depth GE_Depth, e.g. 10 and 2
                // give sqrt(40 - 4) = 6.
                double X0 = Math.Sqrt(2*ToolHeight*GE_Depth-GE_Depth*GE_Depth);
                // K_A is the (negative) depth per unit of path length; with ZDown 3 and X0 6 it is
                // -0.5, so full depth is reached 6 units into the path.
                double K_A = (_ZDown)/X0;// The thickness at point X0
                for (int i = 0; i < DXF.Objects.Count; i++)
                {
                    DalleRa.Interface.DXFFeatures FF = Features[DXF.Objects[i].ColorIndex];
                    if (FF.Enabled&&!FF.Traverse)
                    {
                        MidaRo.Interpreter.PointD[] PP = DXF.Objects[i].Points;
                        MidaRo.Interpreter.PointD P0 = PP[0];
                        double TotalLength = 0;
                        // A path counts as closed only when its last point equals the first
                        // exactly and the turn through the join is under 0.05π (9°).
                        bool ClosePath =
                            (P0==PP[PP.Length-1])
                            && (GetGEAngle(PP[PP.Length - 2], P0,PP[1])<Math.PI*0.05);
                        // For a closed path, points PP[1..j] are appended once the length from the
                        // start passes X0, so the start is cut again at full depth; e.g. a square
                        // of 10-unit sides with X0 6 gets PP[1] appended.
                        if (ClosePath) for (int j = 1; j < PP.Length; j++)
                            {
                                MidaRo.Interpreter.PointD P = PP[j];
                                TotalLength += Math.Sqrt((P.X - P0.X) * (P.X - P0.X) + (P.Y - P0.Y) * (P.Y - P0.Y));
                                if (TotalLength>X0)
                                {
                                    MidaRo.Interpreter.PointD[] PPP = new MidaRo.Interpreter.PointD[PP.Length +j];
                                    Array.Copy(PP, PPP, PP.Length);
                                    Array.Copy(PP, 1, PPP, PP.Length, j);
                                    PP = PPP;
                                    break;
                                }
                                P0 = P;
                            }
                        P0 = PP[0];
                        TotalLength = 0;
                        // TotalLength is measured again on the possibly extended path, for the
                        // ramp-out of open paths.
                        for (int j = 1; j < PP.Length; j++)
                        {
                            MidaRo.Interpreter.PointD P = PP[j];
                            TotalLength += Math.Sqrt((P.X - P0.X) * (P.X - P0.X) + (P.Y - P0.Y) * (P.Y - P0.Y));
                            P0 = P;
                        }
                        P0 = PP[0];
                        File.WriteLine("G0Z" + STR(_ZUp));
                        // C is the direction from the next point back to the current one, so it
                        // points opposite to travel; each later C is taken nearest the previous
                        // value.
                        _A = GetGEAngle(PP[1], P0);
                        File.WriteLine("G0X" + STR(P0.X) + "Y" + STR(P0.Y) + "C" + STR(_A));
                        File.WriteLine("G0Z0");
                        double Length = 0;
                        for (int j = 1; j < PP.Length; j++)
                        {
                            MidaRo.Interpreter.PointD P = PP[j];
                            Length += Math.Sqrt((P.X - P0.X) * (P.X - P0.X) + (P.Y - P0.Y) * (P.Y - P0.Y));
                            // Closed paths only ramp in; open paths take the shallower of ramp-in
                            // and ramp-out. E.g. a 20-unit open path with K_A -0.5 and depth -3 is
                            // at -1 after 2 units, -3 in the middle and -1 again 2 units before
                            // the end.
                            double ZZ = ClosePath?
                                Math.Max(_ZDown, Length * K_A)
                                :Math.Max(_ZDown, Math.Max(Length * K_A,(TotalLength-Length)*K_A));
                            double A1 = GetGEAngle(P, P0, _A);
                            // Turns above FreeRotationAngle get their own C line first; above
                            // ThresholdAngle as well, the tool is lifted for the turn and fed back
                            // to ZZ.
                            if (Math.Abs(A1-_A)>FreeRotationAngle)
                            {
                                if (Math.Abs(A1 - _A) > ThresholdAngle)
                                {
                                    File.WriteLine("G0Z" + STR(_ZUp));
                                    File.WriteLine("C" + STR(A1));
                                    File.WriteLine("G0Z0");
                                    File.WriteLine("G1Z" + STR(ZZ));
                                }
                                else
                                    File.WriteLine("C" + STR(A1));
                            }
                            P0 = P;
                            _A = A1;
                            File.WriteLine("G1X" + STR(P.X) + "Y" + STR(P.Y) + "Z" + STR(ZZ) + "C" + STR(A1));
                        }
                        _Length += _Length;
                    }
                }
                File.WriteLine("G0Z" + STR(_ZUp));
                File.WriteLine("M9");
                File.WriteLine("M5");
            }
            // The sanding stage repeats the grinding pass with GE_T2, Feed2 and SpindleSpeed2,
            // adding M19 before and M20 after each path when the tool has a non-zero
            // FadeCoefficient.
            if (GE_T2>0)
            {
                // sand
                File.WriteLine(GetFeed(Feed2));
                File.WriteLine("T"+GE_T2);
                File.WriteLine(SpindleCW + "S" + SpindleSpeed2);
                File.WriteLine("M8");
                double _A = 0, _Length = 0;

                Controller.ToolStruct CT2 = GalneVia.Controller.StaticController.myTools[GE_T2];
                bool Swing = CT2.FadeCoefficient != 0;
                double ToolHeight = Math.Abs(CT2.ToolHeight);
                if (GE_Depth > ToolHeight)
                    return;
                
                
                double X0 = Math.Sqrt(2 * ToolHeight * GE_Depth - GE_Depth * GE_Depth);
                double K_A = (_ZDown) / X0;// The thickness at point X0
                for (int i = 0; i < DXF.Objects.Count; i++)
                {
                    DalleRa.Interface.DXFFeatures FF = Features[DXF.Objects[i].ColorIndex];
                    if (FF.Enabled && !FF.Traverse)
                    {
                        MidaRo.Interpreter.PointD[] PP = DXF.Objects[i].Points;
                        MidaRo.Interpreter.PointD P0 = PP[0];
                        double TotalLength = 0;
                        bool ClosePath =
                            (P0 == PP[PP.Length - 1])
                            && (GetGEAngle(PP[PP.Length - 2], P0, PP[1]) < Math.PI * 0.05);
                        if (ClosePath)
                            for (int j = 1; j < PP.Length; j++)
                            {
                                MidaRo.Interpreter.PointD P = PP[j];
                                TotalLength += Math.Sqrt((P.X - P0.X) * (P.X - P0.X) + (P.Y - P0.Y) * (P.Y - P0.Y));
                                if (TotalLength > X0)
                                {
                                    MidaRo.Interpreter.PointD[] PPP = new MidaRo.Interpreter.PointD[PP.Length + j];
                                    Array.Copy(PP, PPP, PP.Length);
                                    Array.Copy(PP, 1, PPP, PP.Length, j);
                                    PP = PPP;
                                    break;
                                }
                                P0 = P;
                            }
                        P0 = PP[0];
                        TotalLength = 0;
                        for (int j = 1; j < PP.Length; j++)
                        {
                            MidaRo.Interpreter.PointD P = PP[j];
                            TotalLength += Math.Sqrt((P.X - P0.X) * (P.X - P0.X) + (P.Y - P0.Y) * (P.Y - P0.Y));
                            P0 = P;
                        }
                        P0 = PP[0];
                        File.WriteLine("G0Z" + STR(_ZUp));
                        _A = GetGEAngle(PP[1], P0);
                        File.WriteLine("G0X" + STR(P0.X) + "Y" + STR(P0.Y) + "C" + STR(_A));
                        File.WriteLine("G0Z0");
                        if (Swing)
                            File.WriteLine("M19");
                        double Length = 0;
                        for (int j = 1; j < PP.Length; j++)
                        {
                            MidaRo.Interpreter.PointD P = PP[j];
                            Length += Math.Sqrt((P.X - P0.X) * (P.X - P0.X) + (P.Y - P0.Y) * (P.Y - P0.Y));
                            double ZZ = ClosePath ?
                                Math.Max(_ZDown, Length * K_A)
                                : Math.Max(_ZDown, Math.Max(Length * K_A, (TotalLength - Length) * K_A));
                            double A1 = GetGEAngle(P, P0, _A);
                            if (Math.Abs(A1 - _A) > FreeRotationAngle)
                            {
                                if (Math.Abs(A1 - _A) > ThresholdAngle)
                                {
                                    File.WriteLine("G0Z" + STR(_ZUp));
                                    File.WriteLine("C" + STR(A1));
                                    File.WriteLine("G0Z0");
                                    File.WriteLine("G1Z" + STR(ZZ));
                                }
                                else
                                    File.WriteLine("C" + STR(A1));
                            }
                            P0 = P;
                            _A = A1;
                            File.WriteLine("G1X" + STR(P.X) + "Y" + STR(P.Y) + "Z" + STR(ZZ) + "C" + STR(A1));
                        }
                        _Length += _Length;
                        if (Swing)
                            File.WriteLine("M20");
                    }
                }

                File.WriteLine("G0Z" + STR(_ZUp));
                File.WriteLine("M9");
                File.WriteLine("M5");
            }

            if (AtTheEndGotoZero)
            {
                File.WriteLine("G0X0Y0C0");
            }
            File.WriteLine("M30");
        }

        /// <summary>
        /// Same two-stage engraving as GlassEngraverDXF, without the opening M20 or the M19/M20
        /// swing codes, and each stage ends with M5 before M9; each point is also lowered by the
        /// tool's FadeCoefficient percent of the distance cut so far in the stage.
        /// </summary>
        public static void GlassEngraverDXF0(TextWriter File)
        {
            double FreeRotationAngle = GalneVia.Controller.StaticController.RadTI.FreeRotationAngle;
            double ThresholdAngle = GalneVia.Controller.StaticController.RadTI.ThresholdAngle;
            double _ZUp = Math.Abs(ZUp);
            double _ZDown = -Math.Abs(ZDown);

            if (GE_T1==0&& GE_T2 == 0)
            {
                // No tool used
                return;
            }


            // First part
            File.WriteLine("G90");
            File.WriteLine("G0Z"+STR(_ZUp));
            if (GE_T1>0)
            {
                // Grind
                File.WriteLine(GetFeed(Feed));
                File.WriteLine("T"+GE_T1);
                File.WriteLine(SpindleCW + "S" + SpindleSpeed);
                File.WriteLine("M8");
                double _A = 0,_Length = 0;
                Controller.ToolStruct CT1 = GalneVia.Controller.StaticController.myTools[GE_T1];
                double ToolHeight = Math.Abs(CT1.ToolHeight);
                if (GE_Depth>ToolHeight)
                    return;
                double X0 = Math.Sqrt(2*ToolHeight*GE_Depth-GE_Depth*GE_Depth);
                // FadeCoefficient is a percentage: 1 lowers Z by 0.01 per unit of path.
                double FadeCoefficient = 0.01* CT1.FadeCoefficient;
                double K_A = (_ZDown)/X0;// The thickness at point X0
                for (int i = 0; i < DXF.Objects.Count; i++)
                {
                    DalleRa.Interface.DXFFeatures FF = Features[DXF.Objects[i].ColorIndex];
                    if (FF.Enabled&&!FF.Traverse)
                    {
                        MidaRo.Interpreter.PointD[] PP = DXF.Objects[i].Points;
                        MidaRo.Interpreter.PointD P0 = PP[0];
                        double TotalLength = 0;
                        bool ClosePath =
                            (P0==PP[PP.Length-1])
                            && (GetGEAngle(PP[PP.Length - 2], P0,PP[1])<Math.PI*0.05);
                        if (ClosePath) for (int j = 1; j < PP.Length; j++)
                            {
                                MidaRo.Interpreter.PointD P = PP[j];
                                TotalLength += Math.Sqrt((P.X - P0.X) * (P.X - P0.X) + (P.Y - P0.Y) * (P.Y - P0.Y));
                                if (TotalLength>X0)
                                {
                                    MidaRo.Interpreter.PointD[] PPP = new MidaRo.Interpreter.PointD[PP.Length +j];
                                    Array.Copy(PP, PPP, PP.Length);
                                    Array.Copy(PP, 1, PPP, PP.Length, j);
                                    PP = PPP;
                                    break;
                                }
                                P0 = P;
                            }
                        P0 = PP[0];
                        TotalLength = 0;
                        for (int j = 1; j < PP.Length; j++)
                        {
                            MidaRo.Interpreter.PointD P = PP[j];
                            TotalLength += Math.Sqrt((P.X - P0.X) * (P.X - P0.X) + (P.Y - P0.Y) * (P.Y - P0.Y));
                            P0 = P;
                        }
                        P0 = PP[0];
                        File.WriteLine("G0Z" + STR(_ZUp));
                        _A = GetGEAngle(PP[1], P0);
                        File.WriteLine("G0X" + STR(P0.X) + "Y" + STR(P0.Y) + "C" + STR(_A));
                        File.WriteLine("G0Z0");
                        double Length = 0;
                        for (int j = 1; j < PP.Length; j++)
                        {
                            MidaRo.Interpreter.PointD P = PP[j];
                            Length += Math.Sqrt((P.X - P0.X) * (P.X - P0.X) + (P.Y - P0.Y) * (P.Y - P0.Y));
                            // E.g. with FadeCoefficient 1, a point 50 units into a path after 150
                            // units of earlier paths in this stage is cut 2 units below its ramp
                            // depth.
                            double ZZ = (ClosePath?
                                Math.Max(_ZDown, Length * K_A)
                                :Math.Max(_ZDown, Math.Max(Length * K_A,(TotalLength-Length)*K_A)))-(Length+_Length)*FadeCoefficient;
                            double A1 = GetGEAngle(P, P0, _A);
                            if (Math.Abs(A1-_A)>FreeRotationAngle)
                            {
                                if (Math.Abs(A1 - _A) > ThresholdAngle)
                                {
                                    File.WriteLine("G0Z" + STR(_ZUp));
                                    File.WriteLine("C" + STR(A1));
                                    File.WriteLine("G0Z0");
                                    File.WriteLine("G1Z" + STR(ZZ));
                                }
                                else
                                    File.WriteLine("C" + STR(A1));
                            }
                            P0 = P;
                            _A = A1;
                            File.WriteLine("G1X" + STR(P.X) + "Y" + STR(P.Y) + "Z" + STR(ZZ) + "C" + STR(A1));
                        }
                        // _Length adds each finished path's length, so the fade carries on across
                        // paths within a stage and starts again at 0 for the next stage.
                        _Length += Length;
                    }
                }
                File.WriteLine("G0Z" + STR(_ZUp));
                File.WriteLine("M5");
                File.WriteLine("M9");
            }
            // Sanding repeats the same pass with GE_T2, Feed2, SpindleSpeed2 and that tool's own
            // fade.
            if (GE_T2>0)
            {
                // sand
                File.WriteLine(GetFeed(Feed2));
                File.WriteLine("T"+GE_T2);
                File.WriteLine(SpindleCW + "S" + SpindleSpeed2);
                File.WriteLine("M8");
                double _A = 0, _Length = 0;

                Controller.ToolStruct CT2 = GalneVia.Controller.StaticController.myTools[GE_T2];
                double ToolHeight = Math.Abs(CT2.ToolHeight);
                if (GE_Depth > ToolHeight)
                    return;

                double X0 = Math.Sqrt(2 * ToolHeight * GE_Depth - GE_Depth * GE_Depth);
                double FadeCoefficient = 0.01 * CT2.FadeCoefficient;
                double K_A = (_ZDown) / X0;// The thickness at point X0
                for (int i = 0; i < DXF.Objects.Count; i++)
                {
                    DalleRa.Interface.DXFFeatures FF = Features[DXF.Objects[i].ColorIndex];
                    if (FF.Enabled && !FF.Traverse)
                    {
                        MidaRo.Interpreter.PointD[] PP = DXF.Objects[i].Points;
                        MidaRo.Interpreter.PointD P0 = PP[0];
                        double TotalLength = 0;
                        bool ClosePath =
                            (P0 == PP[PP.Length - 1])
                            && (GetGEAngle(PP[PP.Length - 2], P0, PP[1]) < Math.PI * 0.05);
                        if (ClosePath) for (int j = 1; j < PP.Length; j++)
                            {
                                MidaRo.Interpreter.PointD P = PP[j];
                                TotalLength += Math.Sqrt((P.X - P0.X) * (P.X - P0.X) + (P.Y - P0.Y) * (P.Y - P0.Y));
                                if (TotalLength > X0)
                                {
                                    MidaRo.Interpreter.PointD[] PPP = new MidaRo.Interpreter.PointD[PP.Length + j];
                                    Array.Copy(PP, PPP, PP.Length);
                                    Array.Copy(PP, 1, PPP, PP.Length, j);
                                    PP = PPP;
                                    break;
                                }
                                P0 = P;
                            }
                        P0 = PP[0];
                        TotalLength = 0;
                        for (int j = 1; j < PP.Length; j++)
                        {
                            MidaRo.Interpreter.PointD P = PP[j];
                            TotalLength += Math.Sqrt((P.X - P0.X) * (P.X - P0.X) + (P.Y - P0.Y) * (P.Y - P0.Y));
                            P0 = P;
                        }
                        P0 = PP[0];
                        File.WriteLine("G0Z" + STR(_ZUp));
                        _A = GetGEAngle(PP[1], P0);
                        File.WriteLine("G0X" + STR(P0.X) + "Y" + STR(P0.Y) + "C" + STR(_A));
                        File.WriteLine("G0Z0");
                        double Length = 0;
                        for (int j = 1; j < PP.Length; j++)
                        {
                            MidaRo.Interpreter.PointD P = PP[j];
                            Length += Math.Sqrt((P.X - P0.X) * (P.X - P0.X) + (P.Y - P0.Y) * (P.Y - P0.Y));
                            double ZZ = (ClosePath ?
                                Math.Max(_ZDown, Length * K_A)
                                : Math.Max(_ZDown, Math.Max(Length * K_A, (TotalLength - Length) * K_A))) - (Length + _Length) * FadeCoefficient;
                            double A1 = GetGEAngle(P, P0, _A);
                            if (Math.Abs(A1 - _A) > FreeRotationAngle)
                            {
                                if (Math.Abs(A1 - _A) > ThresholdAngle)
                                {
                                    File.WriteLine("G0Z" + STR(_ZUp));
                                    File.WriteLine("C" + STR(A1));
                                    File.WriteLine("G0Z0");
                                    File.WriteLine("G1Z" + STR(ZZ));
                                }
                                else
                                    File.WriteLine("C" + STR(A1));
                            }
                            P0 = P;
                            _A = A1;
                            File.WriteLine("G1X" + STR(P.X) + "Y" + STR(P.Y) + "Z" + STR(ZZ) + "C" + STR(A1));
                        }
                        _Length += Length;
                    }
                }
                File.WriteLine("G0Z" + STR(_ZUp));
                File.WriteLine("M5");
                File.WriteLine("M9");
            }
            if (AtTheEndGotoZero)
            {
                File.WriteLine("G0X0Y0C0");
            }
            File.WriteLine("M30");
        }
        #endregion

        /// <summary>
        /// F word from a feed scaled by 60, e.g. 12.5 prints as F750.0.
        /// </summary>
        public static string GetFeed(float Feed)
        {
            return "F" + STR(Feed * 60);
        }
        /// <summary>
        /// Double overload of the same conversion.
        /// </summary>
        public static string GetFeed(double Feed)
        {
            return "F" + STR(Feed * 60); ;
        }
        /// <summary>
        /// sin²(π × Normal): 0 at 0 and 1, 1 at 0.5, and 0.5 at 0.25.
        /// </summary>
        private static double GetSin(double Normal)
        {
            double K = Math.Sin(Normal * Math.PI);
            return K * K;
        }
        /// <summary>
        /// Formats with Format and Registry.Culture, so the decimal separator is the one that
        /// culture uses.
        /// </summary>
        public static string STR(double Value)
        {
            return Value.ToString(Format, Registry.Culture);
        }
        /// <summary>
        /// Heading of P0→P1 in degrees, from +X toward +Y, between -180 and 180; with LastAngle it
        /// is moved by whole turns to the value nearest LastAngle, e.g. LastAngle 350 and a raw 5
        /// give 365.
        /// </summary>
        public static double GetAngle(MidaRo.Interpreter.PointD P0, MidaRo.Interpreter.PointD P1, double LastAngle = double.NaN)
        {
            double A = DXFConverter.R2D * Math.Atan2(P1.Y - P0.Y, P1.X - P0.X);
            if (double.IsNaN(LastAngle)) return A;
            else return LastAngle + Math.IEEERemainder(A - LastAngle, 360);
        }
        /// <summary>
        /// Turning angle at P between LP→P and P→NP in radians: 0 straight on, π/2 for a right
        /// angle, π for a reversal; if either leg has zero length it returns π/2.
        /// </summary>
        public static double GetAngle(MidaRo.Interpreter.PointD LP, MidaRo.Interpreter.PointD P, MidaRo.Interpreter.PointD NP)
        {
            MidaRo.Interpreter.PointD P0 = P - LP;
            MidaRo.Interpreter.PointD P1 = NP - P;
            double R = Math.Sqrt(P0.X * P0.X + P0.Y * P0.Y) * Math.Sqrt(P1.X * P1.X + P1.Y * P1.Y);
            if (R == 0) return Math.PI * 0.5;
            return Math.Acos((P0.X * P1.X + P0.Y * P1.Y) / R);
        }
        /// <summary>
        /// True when both axes differ by less than DXF.MergePrecision; a difference equal to it
        /// counts as different.
        /// </summary>
        private static bool Equal(MidaRo.Interpreter.PointD P1, MidaRo.Interpreter.PointD P2)
        {
            return Math.Abs(P1.X - P2.X) < DXF.MergePrecision && Math.Abs(P1.Y - P2.Y) < DXF.MergePrecision;
        }
        /// <summary>
        /// Same heading calculation as GetAngle, used by the glass engravers.
        /// </summary>
        public static double GetGEAngle(MidaRo.Interpreter.PointD P0, MidaRo.Interpreter.PointD P1, double LastAngle = double.NaN)
        {
            double A = DXFConverter.R2D * Math.Atan2(P1.Y - P0.Y, P1.X - P0.X);
            if (double.IsNaN(LastAngle)) return A;
            else return LastAngle + Math.IEEERemainder(A - LastAngle, 360);
        }
        /// <summary>
        /// Same turning angle as the three-point GetAngle; the engravers use it to test whether a
        /// path closes smoothly.
        /// </summary>
        public static double GetGEAngle(MidaRo.Interpreter.PointD LP, MidaRo.Interpreter.PointD P, MidaRo.Interpreter.PointD NP)
        {
            MidaRo.Interpreter.PointD P0 = P - LP;
            MidaRo.Interpreter.PointD P1 = NP - P;
            double R = Math.Sqrt(P0.X * P0.X + P0.Y * P0.Y) * Math.Sqrt(P1.X * P1.X + P1.Y * P1.Y);
            if (R == 0) return Math.PI * 0.5;
            return Math.Acos((P0.X * P1.X + P0.Y * P1.Y) / R);
        }

        /// <summary>
        /// Welds each enabled, non-Traverse object with a C axis kept along the path: lift, rapid
        /// to the start with C set, plunge to -|ZDown|, M4, G1 moves with C, then M3. C is the
        /// direction from the next point back to the current one in degrees, unwrapped against the
        /// previous value and carried over from one object to the next.
        /// </summary>
        public static void Weld0(TextWriter File)
        {
            double FreeRotationAngle = GalneVia.Controller.StaticController.RadTI.FreeRotationAngle;
            double _ZUp = Math.Abs(ZUp);
            double _ZDown = -Math.Abs(ZDown);

            File.WriteLine("G90");
            File.WriteLine("F" + STR(Feed * 60));
            double LA = 0;
            for (int i = 0; i < DXF.Objects.Count; i++)
            {
                DalleRa.Interface.DXFFeatures FF = Features[DXF.Objects[i].ColorIndex];
                if (FF.Enabled && !FF.Traverse)
                {
                    MidaRo.Interpreter.PointD[] PP = DXF.Objects[i].Points;
                    MidaRo.Interpreter.PointD P0 = PP[0];
                    File.WriteLine("G0Z" + STR(_ZUp));
                    LA = GetAngle(PP[1], P0, LA);
                    File.WriteLine("G0X" + STR(P0.X) + "Y" + STR(P0.Y) + "C" + STR(LA));
                    File.WriteLine("G0Z0");
                    // _ZDown is appended without STR, so it takes the double's own formatting.
                    File.WriteLine("G1Z" + _ZDown);
                    File.WriteLine("M4");
                    for (int j = 1; j < PP.Length; j++)
                    {
                        MidaRo.Interpreter.PointD P = PP[j];
                        LA = GetAngle(P, P0, LA);
                        File.WriteLine("G1X" + STR(P.X) + "Y" + STR(P.Y) + "C" + STR(LA));
                        P0 = P;
                    }
                    File.WriteLine("M3");
                }
            }
            File.WriteLine("G1Z0");
            File.WriteLine("G0Z" + STR(_ZUp));
            // The return to X0 Y0 C0 is written regardless of AtTheEndGotoZero.
            File.WriteLine("G0X0Y0C0");
            File.WriteLine("M30");
        }
        /// <summary>
        /// Same as Weld0, but C comes from GetAngleW, so one full turn of C is CMaxCourse units
        /// rather than 360 degrees.
        /// </summary>
        public static void Weld(TextWriter File)
        {
            double FreeRotationAngle = GalneVia.Controller.StaticController.RadTI.FreeRotationAngle;
            double _ZUp = Math.Abs(ZUp);
            double _ZDown = -Math.Abs(ZDown);

            File.WriteLine("G90");
            File.WriteLine("F" + STR(Feed * 60));
            double LA = 0;
            for (int i = 0; i < DXF.Objects.Count; i++)
            {
                DalleRa.Interface.DXFFeatures FF = Features[DXF.Objects[i].ColorIndex];
                if (FF.Enabled && !FF.Traverse)
                {
                    MidaRo.Interpreter.PointD[] PP = DXF.Objects[i].Points;
                    MidaRo.Interpreter.PointD P0 = PP[0];
                    File.WriteLine("G0Z" + STR(_ZUp));
                    LA = GetAngleW(PP[1], P0, LA);
                    File.WriteLine("G0X" + STR(P0.X) + "Y" + STR(P0.Y) + "C" + STR(LA));
                    File.WriteLine("G0Z0");
                    File.WriteLine("G1Z" + _ZDown);
                    File.WriteLine("M4");
                    for (int j = 1; j < PP.Length; j++)
                    {
                        MidaRo.Interpreter.PointD P = PP[j];
                        LA = GetAngleW(P, P0, LA);
                        File.WriteLine("G1X" + STR(P.X) + "Y" + STR(P.Y) + "C" + STR(LA));
                        P0 = P;
                    }
                    File.WriteLine("M3");
                }
            }
            File.WriteLine("G1Z0");
            File.WriteLine("G0Z" + STR(_ZUp));
            File.WriteLine("G0X0Y0C0");
            File.WriteLine("M30");
        }
        /// <summary>
        /// Heading of P0→P1 scaled so a full turn is CMaxCourse, e.g. CMaxCourse 400 and a move in
        /// +Y give 100; with LastAngle it is moved by whole turns of CMaxCourse to the value
        /// nearest LastAngle.
        /// </summary>
        public static double GetAngleW(MidaRo.Interpreter.PointD P0, MidaRo.Interpreter.PointD P1, double LastAngle = double.NaN)
        {
            double A = CMaxCourse * (0.5 / Math.PI) * Math.Atan2(P1.Y - P0.Y, P1.X - P0.X);
            if (double.IsNaN(LastAngle)) return A;
            else return LastAngle + Math.IEEERemainder(A - LastAngle, CMaxCourse);
        }

    }
}
