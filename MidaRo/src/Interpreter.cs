/*
 * Reads a DXF text file into a list of 2D polylines, each a double-precision point array with a
 * color index, and then joins, reorders, subdivides or offsets those polylines. Open pulls
 * group-code/value pairs through GetData and dispatches on section names. In the ENTITIES section
 * each shape parser reads its own groups, builds the shape in the shared GraphicsPath G, flattens
 * it to points and hands back the next code-0 group. After reading, Open drops repeated points,
 * applies the reversal options, shifts everything by the chosen start point and clips to the box
 * from SetBound. Settings such as Reverse, StartPoint, PolylineOnly and the bound box are read
 * during Open, so they must be set before it; the weld methods afterwards use the tolerance
 * properties scaled by FU.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Globalization;

namespace MidaRo
{
    /// <summary>
    /// One instance keeps its state between loads. K and FU change only in HEADER, so after an inch
    /// file they keep their values into a later Open of a file that has no $INSUNITS entry. The
    /// bound box and all the option properties also persist until the caller changes them.
    /// </summary>
    public class Interpreter
    {
        /// <summary>
        /// All stored geometry uses doubles. GDI+ path calls take floats, so ToPointF and ToSizeF
        /// narrow to single precision only where a point enters or leaves G.
        /// </summary>
        public struct PointD
        {
            public double X;
            public double Y;
            public PointD(double X, double Y) { this.X = X; this.Y = Y; }
            /// <summary>
            /// Sets both coordinates to one value; used for the (0,0) origins and for the
            /// MinValue/MaxValue seeds of the bounding-box search.
            /// </summary>
            public PointD(double XY) { this.X = XY; this.Y = XY; }
            /// <summary>
            /// Compares with no tolerance; tolerant checks are done with Length against the
            /// precision settings. Offset relies on this exact test to tell whether an outline is
            /// closed.
            /// </summary>
            static public bool operator ==(PointD P1, PointD P2) { return P1.X == P2.X && P1.Y == P2.Y; }
            static public bool operator !=(PointD P1, PointD P2) { return P1.X != P2.X || P1.Y != P2.Y; }
            static public PointD operator -(PointD P1, PointD P2) { return new PointD(P1.X - P2.X, P1.Y - P2.Y); }
            static public PointD operator +(PointD P1, PointD P2) { return new PointD(P1.X + P2.X, P1.Y + P2.Y); }
            /// <summary>
            /// Lets a float point from a flattened path be shifted by a double origin, as the
            /// parsers do with P0 + F[j], so the large part of a coordinate never passes through
            /// float.
            /// </summary>
            static public PointD operator +(PointD P1, PointF P2) { return new PointD(P1.X + P2.X, P1.Y + P2.Y); }
            /// <summary>
            /// Multiplies component by component, e.g. (2,3)*(4,5) = (8,15); the double overload
            /// scales both components.
            /// </summary>
            static public PointD operator *(PointD P1, PointD P2) { return new PointD(P1.X * P2.X, P1.Y * P2.Y); }
            static public PointD operator *(double K, PointD P) { return new PointD(K * P.X, K * P.Y); }
            static public PointD operator /(PointD P, double K) { return new PointD(P.X / K, P.Y / K); }
            /// <summary>
            /// Casts the argument to PointD and compares exactly, matching ==.
            /// </summary>
            public override bool Equals(object P) { return X == ((PointD)P).X && Y == ((PointD)P).Y; }
            public override int GetHashCode() { return base.GetHashCode(); }
            /// <summary>
            /// Euclidean distance; (0,0) and (3,4) give 5. Every tolerance test in this class
            /// compares this value, or its square, against a precision setting.
            /// </summary>
            static public double Length(PointD P1, PointD P2)
            {
                double dx = P1.X - P2.X;
                double dy = P1.Y - P2.Y;
                return Math.Sqrt(dx * dx + dy * dy);
            }
            /// <summary>
            /// Midpoint of two points; the weld methods use it to place the single joint point
            /// where two ends met.
            /// </summary>
            static public PointD Middle(PointD P1, PointD P2) { return new PointD(0.5 * (P1.X + P2.X), 0.5 * (P1.Y + P2.Y)); }
            public PointF ToPointF() { return new PointF(Convert.ToSingle(X), Convert.ToSingle(Y)); }
            public SizeF ToSizeF() { return new SizeF(Convert.ToSingle(X), Convert.ToSingle(Y)); }
        }
        /// <summary>
        /// Y grows upward here: Bottom is Y and Top is Y + Height, unlike System.Drawing rectangles
        /// whose Top is Y.
        /// </summary>
        public struct RectangleD
        {
            public double X;
            public double Y;
            public double Width;
            public double Height;

            public double Left { get { return X; } }
            public double Bottom { get { return Y; } }
            public double Right { get { return X + Width; } }
            /// <summary>
            /// With X=1, Y=2, Width=3, Height=4: Left 1, Right 4, Bottom 2, Top 6.
            /// </summary>
            public double Top { get { return Y + Height; } }


            public RectangleD(double X, double Y, double Width, double Height) { this.X = X; this.Y = Y; this.Width = Width; this.Height = Height; }
            static public bool operator ==(RectangleD R1, RectangleD R2) { return R1.X == R2.X && R1.Y == R2.Y && R1.Width == R2.Width && R1.Height == R2.Height; }
            static public bool operator !=(RectangleD R1, RectangleD R2) { return R1.X != R2.X || R1.Y != R2.Y || R1.Width != R2.Width || R1.Height != R2.Height; }
            public override bool Equals(object P) { return X == ((RectangleD)P).X && Y == ((RectangleD)P).Y && Width == ((RectangleD)P).Width && Height == ((RectangleD)P).Height; }
            public override int GetHashCode() { return base.GetHashCode(); }
            /// <summary>
            /// Each field is cast to float, so precision is lost for large coordinates.
            /// </summary>
            public RectangleF ToRectangleF() { return new RectangleF((float)X, (float)Y, (float)Width, (float)Height); }
        }
        /// <summary>
        /// Multiplying radians by CR gives degrees, e.g. π/2 becomes 90. The GDI+ arc calls take
        /// degrees, so angles stored in radians go through this factor first.
        /// </summary>
        private const double CR = 180 / Math.PI;

        /// <summary>
        /// One DXF group: D is the integer group code and V the value line kept as text, so each
        /// parser chooses how to convert it.
        /// </summary>
        public struct Data
        {
            public int D;
            public string V;
            public Data(int D, string V) { this.D = D; this.V = V; }
        }
        /// <summary>
        /// Reader for the file being opened; it exists only during Open, and every section and
        /// entity method pulls groups from it in strict sequence.
        /// </summary>
        private StreamReader F;
        /// <summary>
        /// Reads exactly two lines, code then value, so the stream has to stay aligned on pairs. A
        /// code line that is not an integer, or a read past the end where ReadLine gives null,
        /// makes int.Parse throw; Open's catch turns that into a failed load.
        /// </summary>
        private Data GetData() { return new Data(int.Parse(F.ReadLine()), F.ReadLine()); }
        //--------------------------------------------------------------------------------------

        public class Object
        {
            public double Offset; //If Offset = 0 then ignore
            /// <summary>
            /// Parsers store the color already passed through ColorDelgate, so this is the
            /// compacted index while CompactColor is on.
            /// </summary>
            public int ColorIndex;
            /// <summary>
            /// Coordinates are in file units times K and are shifted by SetStartPoint. A closed
            /// LWPOLYLINE and a SOLID repeat their first point at the end.
            /// </summary>
            public PointD[] Points;

            /// <summary>
            /// In Weld, 0 means this end is free. A value −(k+1) means the chain continues into
            /// object k through its start; k+1 means it continues into object k through its end,
            /// walking it backward.
            /// </summary>
            internal int S; //Identifier
            internal int E; //Identifier
            /// <summary>
            /// Set by Weld's chain walk so that the nearest-free-end search skips objects already
            /// placed.
            /// </summary>
            internal bool Done;
            /// <summary>
            /// Offset, S, E and Done keep their defaults: 0, 0, 0 and false.
            /// </summary>
            public Object(int ColorIndex, PointD[] Points)
            {
                this.ColorIndex = ColorIndex;
                this.Points = Points;
            }
        }

        /// <summary>
        /// Distance tolerance, multiplied by FU, for the collinear test in Merge and for end
        /// matching in SimpleWeld2.
        /// </summary>
        public double MergePrecision { get; set; }
        /// <summary>
        /// End-joining tolerance for Weld and the SimpleWeld methods, multiplied by FU there. Open
        /// uses a tenth of it, unscaled, to drop repeated points.
        /// </summary>
        public double WeldPrecision { get; set; }
        /// <summary>
        /// Flatness handed to GraphicsPath.Flatten. Most parsers multiply it by FU, while ELLIPSE
        /// divides it by the axis ratio. A smaller value gives more points per curve.
        /// </summary>
        public double FlattenPrecision { get; set; }
        /// <summary>
        /// Only while this is set does an inch unit in the header rescale coordinates.
        /// </summary>
        public bool DetectUnit { get; set; }
        /// <summary>
        /// When false, parsers ignore code 62, so every object gets the color mapped from index 0.
        /// When true, Weld skips segment merging and ignores pairs of different color, and
        /// SimpleWeld and SimpleWeld4 weld each color group separately.
        /// </summary>
        public bool MultiColor { get; set; }

        /// <summary>
        /// Scratch path shared by all parsers. Each parser calls Reset before building, so one
        /// entity's curves never mix into the next one's PathPoints.
        /// </summary>
        GraphicsPath G = new GraphicsPath();
        /// <summary>
        /// Identity matrix, so Flatten only splits curves into lines and does not move them.
        /// </summary>
        Matrix Matrix = new Matrix(1, 0, 0, 1, 0, 0);

        /// <summary>
        /// Main output. Open replaces it, and the weld and order methods rebuild it or rewrite its
        /// points in place.
        /// </summary>
        public List<Object> Objects = new List<Object>();

        /// <summary>
        /// K multiplies every coordinate and length read through GetUDbl; FU multiplies tolerance
        /// settings. Both are 1 unless HEADER finds the inch unit with DetectUnit on; then K is
        /// 25.4 and FU its reciprocal.
        /// </summary>
        double K = 1, FU = 1;
        /// <summary>
        /// A fixed culture, so parsing does not follow the machine's locale; with commas already
        /// replaced by dots, "1,5" and "1.5" both read as 1.5.
        /// </summary>
        static public CultureInfo Culture = CultureInfo.GetCultureInfo(1033);
        /// <summary>
        /// Used for coordinates and lengths, so they pick up the unit factor: "1,5" with K = 25.4
        /// gives 38.1. Angles, ratios and bulges go through GetDbl instead and stay unscaled.
        /// </summary>
        private double GetUDbl(string Value) { return double.Parse(Value.Replace(',', '.'), Culture) * K; }
        private double GetDbl(string Value) { return double.Parse(Value.Replace(',', '.'), Culture); }
        /// <summary>
        /// Any index outside the ColorDelgate range falls back to 0: "5" gives 5, while "-1" or
        /// "300" give 0.
        /// </summary>
        private int GetColor(string Value)
        {
            int c = int.Parse(Value);
            return c >= 0 && c < ColorDelgate.Length ? c : 0;
        }
        /// <summary>
        /// Lookup from the file's color index to the stored ColorIndex. It is filled only by the
        /// CompactColor setter; left unfilled, every entry would be 0 and all objects would share
        /// color 0.
        /// </summary>
        private int[] ColorDelgate = new int[256];
        private bool myCompactColor;

        /// <summary>
        /// Setting CompactColor here, not just its field, is what fills ColorDelgate before any
        /// file is parsed.
        /// </summary>
        public Interpreter()
        {
            WeldPrecision = 0.1;
            MergePrecision = 0.1;
            FlattenPrecision = 0.005;
            CompactColor = true;
        }
        /// <summary>
        /// True maps every index through ColorRelation, false maps each index to itself. The whole
        /// table is rewritten on each set, and only objects parsed after the change see it.
        /// </summary>
        public bool CompactColor
        {
            get { return myCompactColor; }
            set
            {
                myCompactColor = value;
                for (int c = 0; c < ColorDelgate.Length; c++)
                    ColorDelgate[c] = value ? ColorRelation[c] : c;
            }
        }
        //-------------------------

        static public string[] DXFColorName = new string[]
        {"Black","Red","Yellow","Green","Cyan","Blue","Magenta","White","Gray","Silver"};
        /// <summary>
        /// Read only by the CompactColor setter, one entry per color index.
        /// </summary>
        static private int[] ColorRelation = new int[]
        {0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 2, 1, 1, 1, 1, 1, 1,
        1, 1, 1, 2, 1, 2, 1, 1, 1, 1, 1, 1, 2, 2, 2, 2, 1, 2, 1, 1, 1, 1, 2, 2, 2, 2, 2, 2,
        1, 1, 1, 1, 2, 2, 2, 2, 3, 2, 3, 3, 3, 3, 3, 2, 3, 2, 3, 3, 3, 3, 3, 3, 3, 2, 3, 3,
        3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 4, 3, 3, 3, 3, 3, 3, 3, 3, 3, 4,
        3, 4, 3, 3, 3, 3, 3, 3, 4, 4, 4, 4, 3, 4, 3, 3, 3, 3, 4, 4, 4, 4, 4, 4, 3, 3, 3, 3,
        4, 4, 4, 4, 5, 4, 5, 5, 5, 5, 5, 4, 5, 4, 5, 5, 5, 5, 5, 5, 5, 4, 5, 5, 5, 5, 5, 5,
        5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 6, 5, 5, 5, 5, 5, 5, 5, 5, 5, 6, 5, 6, 5,
        5, 5, 5, 5, 5, 6, 6, 6, 6, 5, 6, 5, 5, 5, 5, 6, 6, 6, 6, 6, 6, 1, 1, 1, 1, 6, 6, 6,
        6, 1, 6, 1, 1, 1, 1, 1, 6, 1, 6, 1, 1, 1, 1, 1, 1, 1, 6, 1, 1, 1, 1, 1, 1, 1, 1, 8,
        8, 9, 9, 7, 7};

        /// <summary>
        /// RGB value for each color index, for callers that draw objects by ColorIndex.
        /// DXFColorName names the first ten entries in the same order.
        /// </summary>
        static public Color[] DXFColor = new Color[]
        {Color.FromArgb(  0,   0,   0), Color.FromArgb(255,   0,   0), Color.FromArgb(255, 255,   0), Color.FromArgb(  0, 255,   0), Color.FromArgb(  0, 255, 255),
        Color.FromArgb(  0,   0, 255), Color.FromArgb(255,   0, 255), Color.FromArgb(255, 255, 255), Color.FromArgb(128, 128, 128), Color.FromArgb(192, 192, 192),
        Color.FromArgb(255,   0,   0), Color.FromArgb(255, 127, 127), Color.FromArgb(204,   0,   0), Color.FromArgb(204, 102, 102), Color.FromArgb(153,   0,   0),
        Color.FromArgb(153,  76,  76), Color.FromArgb(127,   0,   0), Color.FromArgb(127,  63,  63), Color.FromArgb( 76,   0,   0), Color.FromArgb( 76,  38,  38),
        Color.FromArgb(255,  63,   0), Color.FromArgb(255, 159, 127), Color.FromArgb(204,  51,   0), Color.FromArgb(204, 127, 102), Color.FromArgb(153,  38,   0),
        Color.FromArgb(153,  95,  76), Color.FromArgb(127,  31,   0), Color.FromArgb(127,  79,  63), Color.FromArgb( 76,  19,   0), Color.FromArgb( 76,  47,  38),
        Color.FromArgb(255, 127,   0), Color.FromArgb(255, 191, 127), Color.FromArgb(204, 102,   0), Color.FromArgb(204, 153, 102), Color.FromArgb(153,  76,   0),
        Color.FromArgb(153, 114,  76), Color.FromArgb(127,  63,   0), Color.FromArgb(127,  95,  63), Color.FromArgb( 76,  38,   0), Color.FromArgb( 76,  57,  38),
        Color.FromArgb(255, 191,   0), Color.FromArgb(255, 223, 127), Color.FromArgb(204, 153,   0), Color.FromArgb(204, 178, 102), Color.FromArgb(153, 114,   0),
        Color.FromArgb(153, 133,  76), Color.FromArgb(127,  95,   0), Color.FromArgb(127, 111,  63), Color.FromArgb( 76,  57,   0), Color.FromArgb( 76,  66,  38),
        Color.FromArgb(255, 255,   0), Color.FromArgb(255, 255, 127), Color.FromArgb(204, 204,   0), Color.FromArgb(204, 204, 102), Color.FromArgb(153, 153,   0),
        Color.FromArgb(153, 153,  76), Color.FromArgb(127, 127,   0), Color.FromArgb(127, 127,  63), Color.FromArgb( 76,  76,   0), Color.FromArgb( 76,  76,  38),
        Color.FromArgb(191, 255,   0), Color.FromArgb(223, 255, 127), Color.FromArgb(153, 204,   0), Color.FromArgb(178, 204, 102), Color.FromArgb(114, 153,   0),
        Color.FromArgb(133, 153,  76), Color.FromArgb( 95, 127,   0), Color.FromArgb(111, 127,  63), Color.FromArgb( 57,  76,   0), Color.FromArgb( 66,  76,  38),
        Color.FromArgb(127, 255,   0), Color.FromArgb(191, 255, 127), Color.FromArgb(102, 204,   0), Color.FromArgb(153, 204, 102), Color.FromArgb( 76, 153,   0),
        Color.FromArgb(114, 153,  76), Color.FromArgb( 63, 127,   0), Color.FromArgb( 95, 127,  63), Color.FromArgb( 38,  76,   0), Color.FromArgb( 57,  76,  38),
        Color.FromArgb( 63, 255,   0), Color.FromArgb(159, 255, 127), Color.FromArgb( 51, 204,   0), Color.FromArgb(127, 204, 102), Color.FromArgb( 38, 153,   0),
        Color.FromArgb( 95, 153,  76), Color.FromArgb( 31, 127,   0), Color.FromArgb( 79, 127,  63), Color.FromArgb( 19,  76,   0), Color.FromArgb( 47,  76,  38),
        Color.FromArgb(  0, 255,   0), Color.FromArgb(127, 255, 127), Color.FromArgb(  0, 204,   0), Color.FromArgb(102, 204, 102), Color.FromArgb(  0, 153,   0),
        Color.FromArgb( 76, 153,  76), Color.FromArgb(  0, 127,   0), Color.FromArgb( 63, 127,  63), Color.FromArgb(  0,  76,   0), Color.FromArgb( 38,  76,  38),
        Color.FromArgb(  0, 255,  63), Color.FromArgb(127, 255, 159), Color.FromArgb(  0, 204,  51), Color.FromArgb(102, 204, 127), Color.FromArgb(  0, 153,  38),
        Color.FromArgb( 76, 153,  95), Color.FromArgb(  0, 127,  31), Color.FromArgb( 63, 127,  79), Color.FromArgb(  0,  76,  19), Color.FromArgb( 38,  76,  47),
        Color.FromArgb(  0, 255, 127), Color.FromArgb(127, 255, 191), Color.FromArgb(  0, 204, 102), Color.FromArgb(102, 204, 153), Color.FromArgb(  0, 153,  76),
        Color.FromArgb( 76, 153, 114), Color.FromArgb(  0, 127,  63), Color.FromArgb( 63, 127,  95), Color.FromArgb(  0,  76,  38), Color.FromArgb( 38,  76,  57),
        Color.FromArgb(  0, 255, 191), Color.FromArgb(127, 255, 223), Color.FromArgb(  0, 204, 153), Color.FromArgb(102, 204, 178), Color.FromArgb(  0, 153, 114),
        Color.FromArgb( 76, 153, 133), Color.FromArgb(  0, 127,  95), Color.FromArgb( 63, 127, 111), Color.FromArgb(  0,  76,  57), Color.FromArgb( 38,  76,  66),
        Color.FromArgb(  0, 255, 255), Color.FromArgb(127, 255, 255), Color.FromArgb(  0, 204, 204), Color.FromArgb(102, 204, 204), Color.FromArgb(  0, 153, 153),
        Color.FromArgb( 76, 153, 153), Color.FromArgb(  0, 127, 127), Color.FromArgb( 63, 127, 127), Color.FromArgb(  0,  76,  76), Color.FromArgb( 38,  76,  76),
        Color.FromArgb(  0, 191, 255), Color.FromArgb(127, 223, 255), Color.FromArgb(  0, 153, 204), Color.FromArgb(102, 178, 204), Color.FromArgb(  0, 114, 153),
        Color.FromArgb( 76, 133, 153), Color.FromArgb(  0,  95, 127), Color.FromArgb( 63, 111, 127), Color.FromArgb(  0,  57,  76), Color.FromArgb( 38,  66,  76),
        Color.FromArgb(  0, 127, 255), Color.FromArgb(127, 191, 255), Color.FromArgb(  0, 102, 204), Color.FromArgb(102, 153, 204), Color.FromArgb(  0,  76, 153),
        Color.FromArgb( 76, 114, 153), Color.FromArgb(  0,  63, 127), Color.FromArgb( 63,  95, 127), Color.FromArgb(  0,  38,  76), Color.FromArgb( 38,  57,  76),
        Color.FromArgb(  0,  63, 255), Color.FromArgb(127, 159, 255), Color.FromArgb(  0,  51, 204), Color.FromArgb(102, 127, 204), Color.FromArgb(  0,  38, 153),
        Color.FromArgb( 76,  95, 153), Color.FromArgb(  0,  31, 127), Color.FromArgb( 63,  79, 127), Color.FromArgb(  0,  19,  76), Color.FromArgb( 38,  47,  76),
        Color.FromArgb(  0,   0, 255), Color.FromArgb(127, 127, 255), Color.FromArgb(  0,   0, 204), Color.FromArgb(102, 102, 204), Color.FromArgb(  0,   0, 153),
        Color.FromArgb( 76,  76, 153), Color.FromArgb(  0,   0, 127), Color.FromArgb( 63,  63, 127), Color.FromArgb(  0,   0,  76), Color.FromArgb( 38,  38,  76),
        Color.FromArgb( 63,   0, 255), Color.FromArgb(159, 127, 255), Color.FromArgb( 51,   0, 204), Color.FromArgb(127, 102, 204), Color.FromArgb( 38,   0, 153),
        Color.FromArgb( 95,  76, 153), Color.FromArgb( 31,   0, 127), Color.FromArgb( 79,  63, 127), Color.FromArgb( 19,   0,  76), Color.FromArgb( 47,  38,  76),
        Color.FromArgb(127,   0, 255), Color.FromArgb(191, 127, 255), Color.FromArgb(102,   0, 204), Color.FromArgb(153, 102, 204), Color.FromArgb( 76,   0, 153),
        Color.FromArgb(114,  76, 153), Color.FromArgb( 63,   0, 127), Color.FromArgb( 95,  63, 127), Color.FromArgb( 38,   0,  76), Color.FromArgb( 57,  38,  76),
        Color.FromArgb(191,   0, 255), Color.FromArgb(223, 127, 255), Color.FromArgb(153,   0, 204), Color.FromArgb(178, 102, 204), Color.FromArgb(114,   0, 153),
        Color.FromArgb(133,  76, 153), Color.FromArgb( 95,   0, 127), Color.FromArgb(111,  63, 127), Color.FromArgb( 57,   0,  76), Color.FromArgb( 66,  38,  76),
        Color.FromArgb(255,   0, 255), Color.FromArgb(255, 127, 255), Color.FromArgb(204,   0, 204), Color.FromArgb(204, 102, 204), Color.FromArgb(153,   0, 153),
        Color.FromArgb(153,  76, 153), Color.FromArgb(127,   0, 127), Color.FromArgb(127,  63, 127), Color.FromArgb( 76,   0,  76), Color.FromArgb( 76,  38,  76),
        Color.FromArgb(255,   0, 191), Color.FromArgb(255, 127, 223), Color.FromArgb(204,   0, 153), Color.FromArgb(204, 102, 178), Color.FromArgb(153,   0, 114),
        Color.FromArgb(153,  76, 133), Color.FromArgb(127,   0,  95), Color.FromArgb(127,  63, 111), Color.FromArgb( 76,   0,  57), Color.FromArgb( 76,  38,  66),
        Color.FromArgb(255,   0, 127), Color.FromArgb(255, 127, 191), Color.FromArgb(204,   0, 102), Color.FromArgb(204, 102, 153), Color.FromArgb(153,   0,  76),
        Color.FromArgb(153,  76, 114), Color.FromArgb(127,   0,  63), Color.FromArgb(127,  63,  95), Color.FromArgb( 76,   0,  38), Color.FromArgb( 76,  38,  57),
        Color.FromArgb(255,   0,  63), Color.FromArgb(255, 127, 159), Color.FromArgb(204,   0,  51), Color.FromArgb(204, 102, 127), Color.FromArgb(153,   0,  38),
        Color.FromArgb(153,  76,  95), Color.FromArgb(127,   0,  31), Color.FromArgb(127,  63,  79), Color.FromArgb( 76,   0,  19), Color.FromArgb( 76,  38,  47),
        Color.FromArgb( 51,  51,  51), Color.FromArgb( 91,  91,  91), Color.FromArgb(132, 132, 132), Color.FromArgb(173, 173, 173), Color.FromArgb(214, 214, 214),
        Color.FromArgb(255, 255, 255)};

        //-------------------------

        public string FileName { get; private set; }
        /// <summary>
        /// Returns true only if the file exists, parses without an exception and yields at least
        /// one object. On true, Objects holds the deduplicated, reordered, shifted and, if a bound
        /// is set, clipped polylines.
        /// </summary>
        public bool Open(string FileName)
        {
            // Checked before any state changes, so a missing file leaves the previous FileName and
            // Objects untouched.
            if (!File.Exists(FileName)) return false;
            this.FileName = FileName;
            // Replaced before reading; if parsing throws, Objects keeps the entities read before
            // the error even though Open returns false.
            Objects = new List<Interpreter.Object>();
            try
            {
                F = new StreamReader(FileName);
                // The outer loop only watches for (0, SECTION). Any other group outside a known
                // section is read and dropped pair by pair.
                while (!F.EndOfStream)
                {
                    Data Data = GetData();
                    if (Data.D == 0 && Data.V == "SECTION")
                    {
                        Data = GetData();
                        // The section name must arrive in a code-2 group. An unknown name matches
                        // no case, and its content is then skipped by the outer loop.
                        if (Data.D == 2)
                            switch (Data.V)
                            {
                                case "HEADER": HEADER(); break;
                                case "CLASSES": CLASSES(); break;
                                case "TABLES": TABLES(); break;
                                case "BLOCKS": BLOCKS(); break;
                                case "ENTITIES": ENTITIES(); break;
                                case "OBJECTS": OBJECTS(); break;
                            }
                    }
                }
                F.Close();
            }
            catch (Exception x)
            {
                // Every reading error, such as a malformed number or a read past the end, is shown
                // to the user here and reported as a failed load.
                MessageBox.Show(x.Message, "Brineto DXF-Reader", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            // Returning here means SetStartPoint and clipping never run on an empty list from
            // Open.
            if (Objects.Count == 0) return false;
            //----------------------------------

            double N = WeldPrecision / 10;
            // The threshold is a tenth of WeldPrecision, not scaled by FU: with the default 0.1,
            // points closer than 0.01 to the last kept point go. Each point is compared with the
            // last kept one, so steps of 0.004 starting at 0 keep 0 and 0.012 and drop 0.004 and
            // 0.008.
            foreach (var O in Objects)
            {
                var List = new List<PointD>();//Deleting dubbed points:
                // Each object is expected to carry at least one point.
                PointD S = O.Points[0];
                List.Add(S);
                for (int i = 1; i < O.Points.Length; i++)
                {
                    PointD P = O.Points[i];
                    if (PointD.Length(P, S) < N) continue;
                    List.Add(P);
                    S = P;
                }
                // A new array is built only when some point was dropped.
                if (O.Points.Length != List.Count) O.Points = List.ToArray();
            }

            // Reverse flips the object order. Unless ReverseObjects is set, the point order inside
            // every object is flipped. Both happen before SetStartPoint, so FirstPoint sees the
            // flipped first point.
            if (this.Reverse) Objects.Reverse();
            if (!ReverseObjects) foreach (Object O in Objects) Array.Reverse(O.Points);

            // Runs before clipping, so the bound box is read in shifted, K-scaled coordinates.
            SetStartPoint();

            // Walks each object's segments. A and B are the inside flags of a segment's ends, and
            // S is the index where the current inside run began. Every run or crossing becomes a
            // separate object in OL.
            if (Bounded)
            {
                var OL = new List<Object>();
                for (int I = 0; I < Objects.Count; I++)
                {
                    Object O = Objects[I];
                    PointD P1 = O.Points[0];
                    // Boundary points count as inside.
                    bool A = Inv(P1);
                    int S = 0;
                    for (int J = 1; J < O.Points.Length; J++)
                    {
                        PointD P2 = O.Points[J];
                        bool B = Inv(P2);

                        // A segment with both ends inside only extends the current run.
                        if (!(A && B))
                        {
                            // Leaving the box: point J becomes the exit point and the run S..J is
                            // emitted. S = J + 1 keeps S past this point until a re-entry sets it.
                            if (A)
                            {
                                O.Points[J] = JPoint(P1, P2);
                                // Each cut run is taken into a new object, so O keeps its full
                                // point list while the walk goes on.
                                OL.Add(GetPartOfArray(new Object(O.ColorIndex, O.Points) { Offset = O.Offset }, S, J));
                                S = J + 1;
                            }
                            else if (B)
                            {
                                // Entering the box: the run restarts one point back, and that
                                // point is overwritten with the entry point. P1 still holds the
                                // original outside coordinates.
                                S = J - 1;
                                O.Points[S] = JPoint(P2, P1);
                            }
                            else
                            {
                                // Both ends outside: the segment may still cross the box. JPoints
                                // trims it to the box, and a crossing becomes its own two-point
                                // object without the Offset value.
                                PointD bP2 = P2;
                                PointD bP1 = O.Points[J - 1];
                                if (JPoints(ref bP2, ref bP1)) OL.Add(new Object(O.ColorIndex, new PointD[] { bP2, bP1 }));
                                S = J + 1;
                            }
                        }
                        // P1 keeps the unclipped previous point even when O.Points[J] was just
                        // overwritten with an exit point, so the next intersection uses the true
                        // segment.
                        A = B; P1 = P2;
                    }
                    // Emits the run still open at the end. An object that is inside throughout
                    // keeps S = 0 and is passed on whole.
                    if (S < O.Points.Length) OL.Add(GetPartOfArray(O, S, O.Points.Length - 1));
                }
                Objects = null;
                // The pieces replace the loaded list, in the order of their source objects.
                Objects = OL;
            }

            return true;
        }
        /// <summary>
        /// Read by Open only, to reverse the order of the objects.
        /// </summary>
        public bool Reverse { get; set; }
        /// <summary>
        /// Read by Open only: when false, the point order inside each object is reversed.
        /// </summary>
        public bool ReverseObjects { get; set; }
        /// <summary>
        /// Cuts A's points to the inclusive range S..E and returns A itself. S = 2, E = 5 gives a
        /// 4-point array; E turns into the count before the copy.
        /// </summary>
        private Object GetPartOfArray(Object A, int S, int E)
        {
            E = E + 1 - S;
            PointD[] Array = new PointD[E];
            System.Array.Copy(A.Points, S, Array, 0, E);
            A.Points = Array;
            return A;
        }
        /// <summary>
        /// Trims a segment whose two ends both lie outside the box to the part inside. It returns
        /// false when no crossing is found. On true, both references are rewritten and P1 stays the
        /// end nearer the original P1.
        /// </summary>
        private bool JPoints(ref PointD P1, ref PointD P2)
        {
            // k first holds dx; zero means a vertical segment.
            double k = P2.X - P1.X;
            if (k == 0)
            {
                double Y = 0.5 * (BT + BB);
                // Both ends are outside. Lying on opposite sides of the box's middle line
                // therefore means one is above Top and one below Bottom, so the segment spans the
                // whole box height.
                if (P2.X >= BL && P2.X <= BR && ((P1.Y - Y) * (P2.Y - Y)) < 0)
                {
                    // The end that was higher gets BT, which keeps the segment's direction.
                    if (P1.Y > P2.Y) { P1.Y = BT; P2.Y = BB; }
                    else { P2.Y = BT; P1.Y = BB; }
                    return true;
                }
            }
            else
            {
                // From here k is the slope; zero means a horizontal segment, handled like the
                // vertical case.
                k = (P2.Y - P1.Y) / k;
                if (k == 0)
                {
                    double X = 0.5 * (BL + BR);
                    if (P2.Y >= BB && P2.Y <= BT && ((P1.X - X) * (P2.X - X)) < 0)
                    {
                        if (P1.X > P2.X) { P1.X = BR; P2.X = BL; }
                        else { P2.X = BR; P1.X = BL; }
                        return true;
                    }
                }
                else
                {
                    // Limits are the box cut down to the segment's own bounding box, so a
                    // candidate point must lie both in the box and within the segment's extent.
                    var limYB = Math.Max(BB, Math.Min(P1.Y, P2.Y));
                    var limYT = Math.Min(BT, Math.Max(P1.Y, P2.Y));
                    var limXL = Math.Max(BL, Math.Min(P1.X, P2.X));
                    var limXR = Math.Min(BR, Math.Max(P1.X, P2.X));

                    var PP = new List<PointD>();

                    // Tries the left and right limits first, then the bottom and top ones,
                    // stopping once two candidates are found.
                    double X = limXL;
                    double Y = k * (X - P1.X) + P1.Y;
                    if (Y >= limYB && Y <= limYT) PP.Add(new PointD(X, Y));

                    X = limXR;
                    Y = k * (X - P1.X) + P1.Y;
                    if (Y >= limYB && Y <= limYT) PP.Add(new PointD(X, Y));
                    if (PP.Count < 2)
                    {
                        Y = limYB;
                        X = (Y - P1.Y) / k + P1.X;
                        if (X >= limXL && X <= limXR) PP.Add(new PointD(X, Y));
                        if (PP.Count < 2)
                        {
                            Y = limYT;
                            X = (Y - P1.Y) / k + P1.X;
                            if (X >= limXL && X <= limXR) PP.Add(new PointD(X, Y));
                        }
                    }
                    // Needs exactly two candidates. The one nearer the original P1 becomes P1, so
                    // the direction of travel is kept.
                    if (PP.Count == 2)
                    {
                        PointD P = PP[0];
                        if ((P1.X - P.X) * (P1.X - P.X) + (P1.Y - P.Y) * (P1.Y - P.Y) < (P2.X - P.X) * (P2.X - P.X) + (P2.Y - P.Y) * (P2.Y - P.Y))
                        { P1 = PP[0]; P2 = PP[1]; }
                        else
                        { P1 = PP[1]; P2 = PP[0]; }
                        return true;
                    }
                }
            }
            // No crossing found; Open then drops the segment.
            return false;
        }
        /// <summary>
        /// Returns the point where the segment from an inside point to an outside point meets the
        /// box edge. Example with box 0..4 on both axes: In (0,0), Out (10,5) gives (4,2); Out
        /// (2,10) gives (0.8,4).
        /// </summary>
        private PointD JPoint(PointD InPoint, PointD OutPoint)
        {
            double k = OutPoint.X - InPoint.X;
            // Vertical segment: X is kept and Y snaps to whichever of BT or BB is nearer OutPoint.
            if (k == 0)
            OutPoint.Y = Math.Abs(OutPoint.Y - BT) < Math.Abs(OutPoint.Y - BB) ? BT : BB;
            else
            {
                k = (OutPoint.Y - InPoint.Y) / k;

                // Horizontal segment: Y is kept and X snaps to the nearer of BL or BR.
                if (k == 0)
                    OutPoint.X = Math.Abs(OutPoint.X - BL) < Math.Abs(OutPoint.X - BR) ? BL : BR;
                else
                {
                    // Same limits as in JPoints: the box cut down to the segment's bounding box.
                    var limYB = Math.Max(BB, Math.Min(InPoint.Y, OutPoint.Y));
                    var limYT = Math.Min(BT, Math.Max(InPoint.Y, OutPoint.Y));
                    var limXL = Math.Max(BL, Math.Min(InPoint.X, OutPoint.X));
                    var limXR = Math.Min(BR, Math.Max(InPoint.X, OutPoint.X));

                    // First tries the X limit nearer OutPoint. If the line's Y there falls outside
                    // the Y limits, the exit is through the top or bottom instead, so Y takes the
                    // nearer Y limit and X is solved from the slope.
                    var X = Math.Abs(OutPoint.X - limXL) < Math.Abs(OutPoint.X - limXR) ? limXL : limXR;
                    var Y = k * (X - InPoint.X) + InPoint.Y;

                    if (Y <= limYT && Y >= limYB) return new PointD(X, Y);

                    Y = Math.Abs(OutPoint.Y - limYT) < Math.Abs(OutPoint.Y - limYB) ? limYT : limYB;
                    X = (Y - InPoint.Y) / k + InPoint.X;
                    return new PointD(X, Y);
                }
            }
            // Reached only by the vertical and horizontal branches. OutPoint is a value copy, so
            // the caller's point is unchanged.
            return OutPoint;
        }
        /// <summary>
        /// Edges count as inside: with BL = 0, a point with X = 0 passes.
        /// </summary>
        private bool Inv(PointD P)
        {
            if (P.X < BL) return false;
            if (P.X > BR) return false;
            if (P.Y < BB) return false;
            if (P.Y > BT) return false;
            return true;
        }

        /// <summary>
        /// The box is in the same shifted, scaled coordinates as Objects after SetStartPoint.
        /// </summary>
        private double BL;
        private double BR;
        private double BT;
        private double BB;
        /// <summary>
        /// Open clips only while this is true.
        /// </summary>
        private bool Bounded;
        /// <summary>
        /// Turns clipping off for later calls to Open.
        /// </summary>
        public void ClearBound()
        {
            BL = BR = BT = BB = 0;
            Bounded = false;
        }
        /// <summary>
        /// Note the argument order Left, Bottom, Right, Top. A box counts as set unless both Left
        /// equals Right and Top equals Bottom, so SetBound(0,0,0,10) still clips everything with X
        /// ≠ 0.
        /// </summary>
        public void SetBound(double Left, double Bottom, double Right, double Top)
        {
            BL = Left;
            BT = Top;
            BR = Right;
            BB = Bottom;
            Bounded = Left != Right || Top != Bottom;
        }

        /// <summary>
        /// Scans the header section up to (0, ENDSEC), reacting only to the $INSUNITS variable.
        /// </summary>
        private void HEADER()
        {
            Data Data = GetData();
            // A value of "$INSUNITS" is recognised whatever its group code is.
            while (Data.D != 0 || Data.V != "ENDSEC")
            {
                Data = GetData();
                switch (Data.V)
                {
                    case "$INSUNITS":
                        //0-–No units; 1-Inches; 2-Feet; 3-Miles; 4-Millimeters; 5-Centimeters; 6-Meters
                        Data = GetData();
                        int u;
                        // Acts only on a code-70 integer. Value 1 with DetectUnit on sets K = 25.4
                        // and FU = 1/25.4; any other value resets both to 1. If the value does not
                        // parse, K and FU keep their previous values.
                        if (Data.D == 70 && int.TryParse(Data.V, out u))
                            if (DetectUnit && u == 1)
                            { FU = 0.03937007874015748; K = 25.4; }
                            else { FU = 1; K = 1; }
                        break;
                }
            }
        }
        /// <summary>
        /// Skips the section group by group until (0, ENDSEC).
        /// </summary>
        private void CLASSES()
        {
            Data Data = GetData();
            while (Data.D != 0 || Data.V != "ENDSEC") Data = GetData();
        }
        /// <summary>
        /// Tables are skipped, so layer colors play no part in ColorIndex.
        /// </summary>
        private void TABLES()
        {
            Data Data = GetData();
            while (Data.D != 0 || Data.V != "ENDSEC") Data = GetData();
        }
        /// <summary>
        /// Block content is skipped, so geometry defined inside blocks never becomes objects.
        /// </summary>
        private void BLOCKS()
        {
            Data Data = GetData();
            while (Data.D != 0 || Data.V != "ENDSEC") Data = GetData();
        }
        /// <summary>
        /// Skipped in the same way as CLASSES.
        /// </summary>
        private void OBJECTS()
        {
            Data Data = GetData();
            while (Data.D != 0 || Data.V != "ENDSEC") Data = GetData();
        }
        /// <summary>
        /// When set, SPLINE, ELLIPSE, CIRCLE, ARC, LINE and SOLID are parsed but not added.
        /// LWPOLYLINE and VERTEX add their objects regardless.
        /// </summary>
        public bool PolylineOnly { get; set; }
        private bool PolyLine;
        /// <summary>
        /// Each parser reads its entity's groups and returns the first code-0 group it meets, which
        /// becomes the loop's current group. Without that return, the next entity's header, or the
        /// closing ENDSEC, would be consumed unseen.
        /// </summary>
        private void ENTITIES()
        {
            Data Data = GetData();
            while (Data.D != 0 || Data.V != "ENDSEC")
            {
                // Only a code-0 group starts an entity; any other group here belongs to a skipped
                // entity and is dropped.
                if (Data.D == 0)
                    switch (Data.V)
                    {
                        case "SPLINE": Data = SPLINE(); break;
                        case "LWPOLYLINE":
                            Data = LWPOLYLINE(); break;
                        case "ELLIPSE": Data = ELLIPSE(); break;
                        case "CIRCLE": Data = CIRCLE(); break;
                        case "ARC": Data = ARC(); break;
                        // VERTEX and POLYLINE are handled like unknown entity types: their groups
                        // are skipped.
                        case "VERTEX":
                            Data = GetData();
                            break;
                        case "LINE": Data = LINE(); break;
                        case "POLYLINE": Data = GetData(); break;
                        default: Data = GetData(); break;
                    }
                else Data = GetData();
            }
        }
        /// <summary>
        /// Chooses how SPLINE joins control points when their count is not a multiple of four:
        /// straight lines if true, a GDI+ cardinal curve if false.
        /// </summary>
        public bool SPLINE2LINE { get; set; }
        /// <summary>
        /// Collects control points, builds the curve in G relative to the first point, flattens it
        /// and adds the result shifted back.
        /// </summary>
        private Data SPLINE()
        {
            PointD[] P = null;
            int ColorIndex = 0;
            int I = 0;
            Data Data = GetData();
            while (Data.D != 0)
            {
                switch (Data.D)
                {
                    case 10: P[I].X = GetUDbl(Data.V); break;
                    case 20: P[I].Y = GetUDbl(Data.V); I++; break;
                    // Code 73 sets the control-point count and allocates P, so it must come before
                    // any coordinate group.
                    case 73: P = new PointD[int.Parse(Data.V)]; break;
                    case 70: int Flags = int.Parse(Data.V); break;
                    case 71: double Degree = GetUDbl(Data.V); break;
                    case 62: if (MultiColor) ColorIndex = GetColor(Data.V); break;
                }
                Data = GetData();
            }
            G.Reset();
            // A zero count adds nothing.
            if (P.Length == 0) return Data;
            PointD P0 = P[0];
            // Storing offsets from P0 keeps the numbers small before they pass through float in G.
            for (int i = 0; i < I; i++) P[i] -= P0;
            // A count divisible by four is read as separate cubic Bézier pieces: 8 points give
            // pieces 0-3 and 4-7. A piece whose first two and last two points coincide is drawn as
            // a straight line.
            if (I % 4 == 0)
            {
                for (int i = 0; i < I; i += 4)
                    if (P[i] == P[i + 1] && P[i + 2] == P[i + 3])
                        G.AddLine(P[i].ToPointF(), P[i + 3].ToPointF());
                    else G.AddBezier(P[i].ToPointF(), P[i + 1].ToPointF(), P[i + 2].ToPointF(), P[i + 3].ToPointF());
            }
            else
            {
                PointF[] pF = new PointF[P.Length];
                for (int i = 0; i < P.Length; i++) pF[i] = P[i].ToPointF();
                if (SPLINE2LINE) G.AddLines(pF); else G.AddCurve(pF);
            }
            // Flatten replaces the curves in G by line segments within this tolerance.
            double N = FlattenPrecision * FU;
            G.Flatten(Matrix, Convert.ToSingle(N));
            PointD[] D = new PointD[G.PointCount];
            PointF[] F = G.PathPoints;
            // P0 is added back in double for each flattened point.
            for (int j = 0; j < G.PointCount; j++) D[j] = P0 + F[j];
            var O = new Object(ColorDelgate[ColorIndex], D);
            if (!PolylineOnly) Objects.Add(O);
            return Data;
        }
        /// <summary>
        /// Each pass makes an array one longer: its first i and last i entries are copied from the
        /// current array, and the entries between are midpoints of neighbouring pairs. It runs one
        /// pass fewer than the starting length.
        /// </summary>
        private PointD[] Generate(PointD[] P)
        {
            for (int n = P.Length - 1, i = 0; i < n; i++)
            {
                PointD[] pn = new PointD[P.Length + 1];
                for (int j = 0; j < i; j++) { pn[j] = P[j]; pn[P.Length - j] = P[P.Length - 1 - j]; }
                for (int j = 1 + i; j < P.Length - i; j++) pn[j] = PointD.Middle(P[j - 1], P[j]);
                P = pn;
            }
            return P;
        }
        /// <summary>
        /// Builds a lightweight polyline with straight and bulged segments, closes it if flagged,
        /// then flattens it like SPLINE. It always adds its object.
        /// </summary>
        private Data LWPOLYLINE()
        {
            int ColorIndex = 0; PointD[] P = null; double[] K = null;
            int i = 0;
            bool Closed = false;
            Data Data = GetData();
            while (Data.D != 0)
            {
                switch (Data.D)
                {
                    case 10: P[i].X = GetUDbl(Data.V); break;
                    case 20: P[i].Y = GetUDbl(Data.V); i++; break;
                    // The bulge belongs to the vertex whose Y was read last, hence i − 1. It is
                    // read unscaled since it is a ratio.
                    case 42: K[i - 1] = GetDbl(Data.V); break;
                    // One slot more than the vertex count leaves room for the closing copy of the
                    // first point.
                    case 90: int NumVertex = int.Parse(Data.V) + 1; P = new PointD[NumVertex]; K = new double[NumVertex]; break;
                    // The path counts as closed when bit 1 of the flag is set; other bits do not
                    // change that.
                    case 70: Closed = (int.Parse(Data.V) & 1) == 1; break;
                    case 62: if (MultiColor) ColorIndex = GetColor(Data.V); break;
                }
                Data = GetData();
            }
            // A closed polyline repeats its first point so that the last segment closes the shape.
            if (Closed) { P[i] = P[0]; i++; }
            G.Reset();
            PointD P0 = P[0];
            // Offsets from P0 keep the float path small, as in SPLINE.
            for (int j = 0; j < i; j++) P[j] -= P0;
            // Each consecutive pair gives one segment, with the bulge stored for its first point.
            for (int pq = 0; pq < i - 1; pq++)
            {
                PointD p = P[pq];
                PointD q = P[pq + 1];
                double k = K[pq];
                if (k != 0)
                {

                    // ab simplifies to (k² − 1)/(2k): bulge 1 gives 0, and bulge 0.5 gives −0.75.
                    double ab = k - Math.Sign(k) * Math.Sqrt(1 + k * k) / (2 * Math.Cos(Math.Atan(1 / k)));
                    // Center is the chord midpoint moved along the chord's perpendicular by ab
                    // times half the chord. For p (0,0), q (2,0), bulge 0.5 this gives c (1, 0.75)
                    // and r 1.25; bulge 1 gives c (1,0), r 1, start angle 180 and sweep 180.
                    PointD c = new PointD(0.5 * (p.X + q.X + ab * (q.Y - p.Y)), 0.5 * (p.Y + q.Y - ab * (q.X - p.X)));
                    double a = Math.Atan2(p.Y - c.Y, p.X - c.X) * CR;
                    double b = Math.Atan2(q.Y - c.Y, q.X - c.X) * CR;
                    // Positive bulge forces a positive sweep by lifting b above a; negative bulge
                    // lifts a, giving a negative sweep.
                    if (k > 0) { if (b < a) b += 360; }
                    else { if (a < b) a += 360; }
                    double r = Math.Sqrt((p.X - c.X) * (p.X - c.X) + (p.Y - c.Y) * (p.Y - c.Y));
                    // Equal angles would give a zero sweep, so no arc is added.
                    if (b != a)
                        G.AddArc(Convert.ToSingle(c.X - r), Convert.ToSingle(c.Y - r), Convert.ToSingle(2 * r), Convert.ToSingle(2 * r), Convert.ToSingle(a), Convert.ToSingle(b - a));
                }
                else G.AddLine(p.ToPointF(), q.ToPointF());
            }
            // Same flattening and shift back as SPLINE.
            double N = FlattenPrecision * FU;
            G.Flatten(Matrix, Convert.ToSingle(N));
            PointD[] D = new PointD[G.PointCount];
            PointF[] F = G.PathPoints;
            for (int j = 0; j < G.PointCount; j++) D[j] = P0 + F[j];
            var O = new Object(ColorDelgate[ColorIndex], D);
            Objects.Add(O);
            return Data;
        }
        /// <summary>
        /// Builds an ellipse, or an elliptic arc, as a circular arc that is then scaled and
        /// rotated. No object is made when the start and end parameters are equal, including when
        /// both are missing.
        /// </summary>
        private Data ELLIPSE()
        {
            int ColorIndex = 0;
            PointD c = new PointD(0);
            PointD e = new PointD(0);
            double A = 0;
            double E = 0;
            double R = 0;
            Data Data = GetData();
            while (Data.D != 0)
            {
                switch (Data.D)
                {
                    case 10: c.X = GetUDbl(Data.V); break;
                    case 20: c.Y = GetUDbl(Data.V); break;
                    case 11: e.X = GetUDbl(Data.V); break;
                    case 21: e.Y = GetUDbl(Data.V); break;
                    // Ratio of minor to major axis, unscaled.
                    case 40: R = GetDbl(Data.V); break;
                    // Start and end parameters arrive in radians and are turned into degrees for
                    // AddArc.
                    case 41: A = GetDbl(Data.V) * CR; break;
                    case 42: E = GetDbl(Data.V) * CR; break;
                    case 62: if (MultiColor) ColorIndex = GetColor(Data.V); break;
                }
                Data = GetData();
            }
            G.Reset();
            // Teta is the direction of the major axis, read from the endpoint vector in codes
            // 11/21.
            double Teta = Math.Atan2(e.Y, e.X);
            double CosTeta = Math.Cos(Teta);
            double SinTeta = Math.Sin(Teta);
            double A1 = Math.Sqrt(e.X * e.X + e.Y * e.Y);
            // e now holds the semi-axes: X is the major length A1 and Y is A1 times the ratio.
            e = new PointD(A1, A1 * R);
            if (E != A)
            {
                // An end below the start wraps one turn, so 0 to 2π gives a full 360-degree sweep.
                if (E < A) E += 360;
                // An arc on a circle of radius A1 about the origin. Scaling Y by R next turns it
                // into the ellipse, with the circle angle equal to the ellipse parameter.
                G.AddArc(Convert.ToSingle(-e.X), Convert.ToSingle(-e.X), Convert.ToSingle(2 * e.X), Convert.ToSingle(2 * e.X), Convert.ToSingle(A), Convert.ToSingle(E - A));
                G.Transform(new Matrix(1, 0, 0, Convert.ToSingle(R), 0, 0));
                // Rotates by Teta, mapping (x,y) to (x·cos − y·sin, x·sin + y·cos).
                G.Transform(new Matrix(Convert.ToSingle(CosTeta), Convert.ToSingle(SinTeta), Convert.ToSingle(-SinTeta), Convert.ToSingle(CosTeta), 0, 0));
                // The tolerance is divided by the axis ratio, not scaled by FU: 0.005 with ratio
                // 0.5 gives 0.01.
                double N = FlattenPrecision / R;
                G.Flatten(Matrix, Convert.ToSingle(N));
                PointD[] D = new PointD[G.PointCount];
                PointF[] w = G.PathPoints;
                // The center is added back in double.
                for (int i = 0; i < G.PointCount; i++) D[i] = c + w[i];
                var O = new Object(ColorDelgate[ColorIndex], D);
                if (!PolylineOnly) Objects.Add(O);
            }
            return Data;
        }
        /// <summary>
        /// A full circle about the origin, flattened and then shifted to the center.
        /// </summary>
        private Data CIRCLE()
        {
            int ColorIndex = 0;
            PointD P = new PointD(0);
            double R = 0;
            Data Data = GetData();
            while (Data.D != 0)
            {
                switch (Data.D)
                {
                    case 10: P.X = GetUDbl(Data.V); break;
                    case 20: P.Y = GetUDbl(Data.V); break;
                    case 40: R = GetUDbl(Data.V); break;
                    case 62: if (MultiColor) ColorIndex = GetColor(Data.V); break;
                }
                Data = GetData();
            }
            G.Reset();
            G.AddEllipse(Convert.ToSingle(-R), Convert.ToSingle(-R), 2 * Convert.ToSingle(R), 2 * Convert.ToSingle(R));
            double N = FlattenPrecision * FU;
            G.Flatten(Matrix, Convert.ToSingle(N));
            PointD[] D = new PointD[G.PointCount];
            PointF[] F = G.PathPoints;
            for (int i = 0; i < G.PointCount; i++) D[i] = P + F[i];
            var O = new Object(ColorDelgate[ColorIndex], D);
            if (!PolylineOnly) Objects.Add(O);
            return Data;
        }
        /// <summary>
        /// An arc about the origin from the start angle; the angles are in degrees and unscaled,
        /// while center and radius are scaled.
        /// </summary>
        private Data ARC()
        {
            int ColorIndex = 0;
            PointD P = new PointD(0);
            double P1 = 0;
            double P2 = 0;
            double R = 0;
            Data Data = GetData();
            while (Data.D != 0)
            {
                switch (Data.D)
                {
                    case 10: P.X = GetUDbl(Data.V); break;
                    case 20: P.Y = GetUDbl(Data.V); break;
                    case 40: R = GetUDbl(Data.V); break;
                    case 50: P1 = GetDbl(Data.V); break;
                    case 51: P2 = GetDbl(Data.V); break;
                    case 62: if (MultiColor) ColorIndex = GetColor(Data.V); break;
                }
                Data = GetData();
            }
            G.Reset();
            // The sweep always runs counterclockwise from start to end: 350 to 10 gives 20, and 10
            // to 350 gives 340.
            G.AddArc(Convert.ToSingle(-R), Convert.ToSingle(-R), Convert.ToSingle(2 * R), Convert.ToSingle(2 * R), Convert.ToSingle(P1), Convert.ToSingle(P2 < P1 ? P2 + 360 - P1 : Convert.ToSingle(P2 - P1)));
            double N = FlattenPrecision * FU;
            G.Flatten(Matrix, Convert.ToSingle(N));
            PointD[] D = new PointD[G.PointCount];
            PointF[] F = G.PathPoints;
            for (int i = 0; i < G.PointCount; i++) D[i] = P + F[i];
            var O = new Object(ColorDelgate[ColorIndex], D);
            if (!PolylineOnly) Objects.Add(O);
            return Data;
        }
        /// <summary>
        /// State shared by VERTEX0 and VERTEX; VertexS is the start point of the segment that
        /// VERTEX draws.
        /// </summary>
        private bool Vertex0;
        private double VertexA;
        private PointD VertexS;
        /// <summary>
        /// Reads groups up to the next code 0 into the shared vertex fields, sets Vertex0 and
        /// returns the code-0 group to its caller.
        /// </summary>
        private Data VERTEX0()
        {
            Data Data = GetData();
            while (Data.D != 0)
            {
                switch (Data.D + 1)
                {
                    case 10: VertexS.X = GetUDbl(Data.V); break;
                    case 20: VertexS.Y = GetUDbl(Data.V); break;
                    case 42: VertexA = 4 * Math.Atan(GetUDbl(Data.V)); break;
                }
                Data = GetData();
            }
            Vertex0 = true;
            return Data;
        }
        /// <summary>
        /// Draws one polyline segment from VertexS to this vertex, as an arc when the bulge is
        /// positive and as a straight line otherwise.
        /// </summary>
        private Data VERTEX()
        {
            int ColorIndex = 0;
            PointD P = new PointD(0);
            double A = 0;
            Data Data = GetData();
            while (Data.D != 0)
            {
                switch (Data.D)
                {
                    case 10: P.X = GetUDbl(Data.V); break;
                    case 20: P.Y = GetUDbl(Data.V); break;
                    // Four times the arctangent of the bulge gives the included angle in radians;
                    // bulge 1 gives π.
                    case 42: A = 4 * Math.Atan(GetDbl(Data.V)); break;
                    case 62: if (MultiColor) ColorIndex = int.Parse(Data.V); break;
                }
                Data = GetData();
            }
            PointD[] D;
            // Only a positive angle draws an arc; zero or a negative bulge gives a straight
            // two-point segment.
            if (A > 0)
            {
                var L = P - VertexS;
                var F = Math.Atan2(L.Y, L.X) - 0.5 * (Math.PI - A);
                var M = Math.Sqrt(L.X * L.X + L.Y * L.Y);
                // Radius from the chord M and the included angle, M/(2·sin(A/2)): chord 2 with
                // angle π gives 1, and chord 2 with angle π/2 gives about 1.414.
                var R = Math.Abs(0.5 * M / Math.Cos(0.5 * Math.PI - 0.5 * A));
                var C = new PointD(-R * Math.Cos(F), -R * Math.Sin(F));

                G.Reset();
                G.AddArc(Convert.ToSingle(C.X - R), Convert.ToSingle(C.Y - R), Convert.ToSingle(2 * R), Convert.ToSingle(2 * R), Convert.ToSingle(180 + (180 + F * CR)), Convert.ToSingle(A * CR));
                G.AddArc(Convert.ToSingle(C.X - R), Convert.ToSingle(C.Y - R), Convert.ToSingle(2 * R), Convert.ToSingle(2 * R), Convert.ToSingle(180 + F * CR), Convert.ToSingle(A * CR));
                double N = FlattenPrecision * FU;
                G.Flatten(Matrix, Convert.ToSingle(N));
                D = new PointD[G.PointCount];
                PointF[] F1 = G.PathPoints;
                // Points are relative to VertexS, which is added back in double.
                for (int i = 0; i < G.PointCount; i++) D[i] = VertexS + F1[i];
            }
            else
            {
                D = new PointD[2] { VertexS, P };
            }
            var O = new Object(ColorDelgate[ColorIndex], D);
            Objects.Add(O);
            // Resets the shared flags once the segment is stored.
            Vertex0 = false;
            PolyLine = false;
            return Data;
        }
        /// <summary>
        /// A two-point object from the start point (10/20) to the end point (11/21).
        /// </summary>
        private Data LINE()
        {
            int ColorIndex = 0;
            var P = new PointD(0);
            var Q = new PointD(0);
            Data Data = GetData();
            while (Data.D != 0)
            {
                switch (Data.D)
                {
                    case 10: P.X = GetUDbl(Data.V); break;
                    case 20: P.Y = GetUDbl(Data.V); break;
                    case 11: Q.X = GetUDbl(Data.V); break;
                    case 21: Q.Y = GetUDbl(Data.V); break;
                    case 62: if (MultiColor) ColorIndex = GetColor(Data.V); break;
                }
                Data = GetData();
            }
            PointD[] D = new PointD[2] { P, Q };
            var O = new Object(ColorDelgate[ColorIndex], D);
            if (!PolylineOnly) Objects.Add(O);
            return Data;
        }
        /// <summary>
        /// A four-corner object closed by repeating the first corner as a fifth point.
        /// </summary>
        private Data SOLID()
        {
            int ColorIndex = 0;
            PointD[] P = new PointD[5];
            Data Data = GetData();
            while (Data.D != 0)
            {
                switch (Data.D)
                {
                    case 10: P[0].X = GetUDbl(Data.V); break;
                    case 20: P[0].Y = GetUDbl(Data.V); break;
                    case 11: P[1].X = GetUDbl(Data.V); break;
                    case 21: P[1].Y = GetUDbl(Data.V); break;
                    case 12: P[2].X = GetUDbl(Data.V); break;
                    case 22: P[2].Y = GetUDbl(Data.V); break;
                    case 13: P[3].X = GetUDbl(Data.V); break;
                    case 23: P[3].Y = GetUDbl(Data.V); break;
                    // Codes 14 to 19 are matched but have no effect.
                    case 14: break;
                    case 15: break;
                    case 16: break;
                    case 17: break;
                    case 18: break;
                    case 19: break;
                    case 62: if (MultiColor) ColorIndex = int.Parse(Data.V); break;
                }
                Data = GetData();
            }
            P[4] = P[0];
            var O = new Object(ColorDelgate[ColorIndex], P);
            if (!PolylineOnly) Objects.Add(O);
            return Data;
        }
        /// <summary>
        /// Even-odd test: counts edges crossed by a vertical ray going upward from P. A closed
        /// outline whose last point repeats the first gives a zero-length first edge, which the
        /// strict tests skip.
        /// </summary>
        private bool IsPointInPolygon(PointD[] Points, PointD P)
        {
            bool I = false;
            PointD Q = Points[Points.Length - 1];
            foreach (var K in Points)
            {
                // Strict bounds mean vertical edges, and a vertex exactly at P.X, never toggle the
                // flag.
                if ((K.X < P.X && P.X < Q.X) || (Q.X < P.X && P.X < K.X))
                    if (P.Y < (Q.Y - K.Y) * (P.X - K.X) / (Q.X - K.X) + K.Y) I = !I;
                Q = K;
            }
            return I;
        }
        /// <summary>
        /// An array counts as closed when its first and last points are closer than Err.
        /// </summary>
        private void FindCloseShape(List<PointD[]> OO, List<PointD[]> O, double Err)
        {
            foreach (var o in OO)
                if (PointD.Length(o[0], o[o.Length - 1]) < Err) { O.Add(o); OO.Remove(o); }
        }
        /// <summary>
        /// Turns on segment merging in Weld and end joining in SimpleWeld2.
        /// </summary>
        public bool MergeLines { get; set; }
        private bool Merge(List<PointD[]> OO, int I, int J)
        {
            PointD bI1 = OO[I][0];
            PointD bI2 = OO[I][1];
            PointD bJ1 = OO[J][0];
            PointD bJ2 = OO[J][1];
            // a, b, c give a·x + b·y + c = 0 for points on J's line; the distance of a point is
            // |a·x + b·y + c| divided by √(a² + b²).
            double vectorA = bJ1.Y - bJ2.Y;
            double vectorB = bJ2.X - bJ1.X;
            double vectorC = bJ1.X * bJ2.Y - bJ1.Y * bJ2.X;
            double N = MergePrecision * FU;
            // Comparing squares with (a² + b²)·N² tests distance ≤ N without any square root.
            double MergeErr = (vectorA * vectorA + vectorB * vectorB) * N * N;
            double N1 = vectorA * bI1.X + vectorB * bI1.Y + vectorC;
            if (N1 * N1 <= MergeErr)
            {
                N1 = vectorA * bI2.X + vectorB * bI2.Y + vectorC;
                if (N1 * N1 <= MergeErr)
                {
                    double lI = PointD.Length(bI1, bI2);
                    double lJ = PointD.Length(bJ1, bJ2);
                    PointD aI = PointD.Middle(bI1, bI2);
                    PointD aJ = PointD.Middle(bJ1, bJ2);
                    double ld = PointD.Length(aI, aJ);
                    // Midpoints no farther apart than half the summed lengths plus N means the
                    // segments overlap or meet.
                    if (ld <= 0.5 * (lI + lJ) + N)
                    {
                        if (lI > lJ)
                        {
                            // The shorter segment lies inside the longer one, so only the longer
                            // is kept.
                            if (ld <= 0.5 * (lI - lJ)) { OO[I] = new PointD[] { bI1, bI2 }; OO[J] = null; return true; }
                        }
                        else
                        {
                            if (ld <= 0.5 * (lJ - lI)) { OO[I] = new PointD[] { bJ1, bJ2 }; OO[J] = null; return true; }
                        }
                        // Keeps, from each segment, the end farther from the point between the
                        // midpoints. I (0,0)-(2,0) with J (1,0)-(4,0) gives C (1.75,0) and the
                        // result (0,0)-(4,0).
                        PointD C = PointD.Middle(aI, aJ);
                        if (PointD.Length(C, bI2) > PointD.Length(C, bI1)) bI1 = bI2;
                        if (PointD.Length(C, bJ2) > PointD.Length(C, bJ1)) bJ1 = bJ2;
                        OO[I] = new PointD[] { bI1, bJ1 }; OO[J] = null;
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Joins open objects whose ends meet within MergePrecision·FU, then orders them greedily
        /// from the origin. Nothing happens unless MergeLines is set.
        /// </summary>
        public void SimpleWeld2(bool Optimize = false)
        {
            if (MergeLines && Objects.Count > 0)
            {
                int I = 0;
                while (I < Objects.Count)
                {
                    var O = Objects[I];
                    var op = O.Points[0];
                    var oe = O.Points[O.Points.Length - 1];
                    double N = MergePrecision * FU;
                    // An object whose own ends already meet counts as closed; it neither joins nor
                    // is joined.
                    if (PointD.Length(op, oe) > N)
                    {
                        for (int J = I + 1; J < Objects.Count; J++)
                        {
                            var P = Objects[J];
                            var pp = P.Points[0];
                            var pe = P.Points[P.Points.Length - 1];
                            if (PointD.Length(pp, pe) > N)
                            {
                                if (PointD.Length(oe, pp) < N)
                                {
                                    // The four cases orient both arrays so that O's last point
                                    // meets P's first before JointArray runs.
                                    JointArray(ref O.Points, ref P.Points);
                                    Objects.RemoveAt(J);
                                    // J is always above I, so I-- followed by I++ re-examines the
                                    // grown object O with its new ends.
                                    if (J > I) I--;
                                    break;
                                }

                                if (PointD.Length(oe, pe) < N)
                                {
                                    Array.Reverse(P.Points);
                                    JointArray(ref O.Points, ref P.Points);
                                    Objects.RemoveAt(J);
                                    if (J > I) I--;
                                    break;
                                }

                                if (PointD.Length(op, pp) < N)
                                {
                                    Array.Reverse(O.Points);
                                    JointArray(ref O.Points, ref P.Points);
                                    Objects.RemoveAt(J);
                                    if (J > I) I--;
                                    break;
                                }

                                if (PointD.Length(op, pe) < N)
                                {
                                    Array.Reverse(O.Points);
                                    Array.Reverse(P.Points);
                                    JointArray(ref O.Points, ref P.Points);
                                    Objects.RemoveAt(J);
                                    if (J > I) I--;
                                    break;
                                }
                            }
                        }
                    }
                    I++;
                }

                //Optimize trace:
                PointD P0; P0.X = 0; P0.Y = 0;
                // Greedy order starting from (0,0), the point chosen by SetStartPoint. Each slot
                // takes a remaining object near the previous end, reversed when its end is the
                // nearer side.
                for (int i = 0; i < Objects.Count; i++)
                {
                    int J = i;
                    bool r = false; double d = double.MaxValue;
                    for (int j = i; j < Objects.Count; j++)
                    {
                        var O = Objects[j];

                        var pp = O.Points[0];
                        double dp = PointD.Length(P0, pp);
                        // An object is considered only when its start beats the best distance so
                        // far; its end is then checked and taken if nearer still.
                        if (dp < d)
                        {
                            d = dp; J = j;
                            pp = O.Points[O.Points.Length - 1];
                            dp = PointD.Length(P0, pp);
                            if (dp < d) { d = dp; r = true; }
                            else r = false;
                        }
                    }
                    if (r) Array.Reverse(Objects[J].Points);
                    // The chosen object is swapped into slot i, so objects already placed are
                    // never scanned again.
                    if (J != i) { var O = Objects[i]; Objects[i] = Objects[J]; Objects[J] = O; }
                    // The next search starts from where this object ends.
                    P0 = Objects[i].Points[Objects[i].Points.Length - 1];
                }


            }
        }
        /// <summary>
        /// Appends A2 to A1 with the two touching points merged into their midpoint: 3 points plus
        /// 4 give 6. A2 is set to null through ref, so the caller's Points field becomes null.
        /// </summary>
        private void JointArray(ref PointD[] A1, ref PointD[] A2)
        {
            int I = A1.Length;
            A1[I - 1] = PointD.Middle(A1[I - 1], A2[0]);
            System.Array.Resize(ref A1, I + A2.Length - 1);
            System.Array.Copy(A2, 1, A1, I, A2.Length - 1);
            A2 = null;
        }

        /// <summary>
        /// Optionally merges collinear segments, joins objects whose ends meet within
        /// WeldPrecision·FU, links the remaining end contacts and walks them into chains starting
        /// nearest the origin. Objects not placed by that walk are not kept.
        /// </summary>
        public void Weld()
        {
            if (MergeLines && !MultiColor)
            {
                var OL = new List<PointD[]>();
                foreach (var o in Objects)
                {
                    var S = o.Points[0];
                    for (int i = 1; i < o.Points.Length; i++)
                    {
                        var P = o.Points[i];
                        // Every object is broken into two-point segments, stored end-first.
                        OL.Add(new PointD[] { P, S });
                        S = P;
                    }
                }
                // Merging extends segment i, so the inner scan repeats until a full pass merges
                // nothing.
                for (int i = 0; i < OL.Count; i++)
                    if (OL[i] != null)
                        while (true)
                        {
                            bool x = true;
                            for (int j = i + 1; j < OL.Count; j++)
                                if (OL[j] != null && Merge(OL, i, j)) x = false;
                            if (x) break;
                        }
                // Rebuilt from the surviving segments, all with color 0 and no Offset.
                Objects = new List<Object>();
                foreach (var OO1 in OL)
                    if (OO1 != null)
                        Objects.Add(new Object(0, OO1));
            }

            double Wp = WeldPrecision * FU;
            double WE = Wp * Wp;
            //Deleting dubbed points:
            foreach (var O in Objects)
            {
                var List = new List<PointD>();
                var X = O.Points;
                var S = X[0];
                List.Add(S);
                for (int j = 1; j < X.Length; j++)
                {
                    var P = X[j];
                    if (PointD.Length(P, S) <= WE)
                    {
                        S = PointD.Middle(P, S);
                        List[List.Count - 1] = S;
                        continue;
                    }
                    S = P;
                    List.Add(P);
                }
            }

            //Delete small objects
            for (int I = Objects.Count - 1; I >= 0; I--)
                if (Objects[I].Points.Length < 2)
                    Objects.RemoveAt(I);

            //Search same
            for (int i = 0; i < Objects.Count; i++)
            {
                // Joins every other object that meets P1 at an end, adding it into P1 and setting
                // its slot to null. Later j values are tested against the grown P1; earlier ones
                // are not looked at again.
                var P1 = Objects[i];
                if (P1 == null) continue;//Deleted
                for (int j = 0; j < Objects.Count; j++)
                {
                    if (i == j) continue;
                    var P2 = Objects[j];
                    if (P2 == null) continue;//Deleted
                    // With MultiColor set, objects of different color never join.
                    if (MultiColor && P1.ColorIndex != P2.ColorIndex) continue;
                    // Cases: P1 end to P2 start; P2 end to P1 start; start to start, which
                    // reverses P1 in place; end to end, which reverses P2 in place. Combine then
                    // drops the second array's first point.
                    if (PointD.Length(P1.Points[P1.Points.Length - 1], P2.Points[0]) < Wp)
                    { P1.Points = Combine(P1.Points, P2.Points); Objects[j] = null; }
                    else if (PointD.Length(P2.Points[P2.Points.Length - 1], P1.Points[0]) < Wp)
                    { P1.Points = Combine(P2.Points, P1.Points); Objects[j] = null; }
                    else if (PointD.Length(P2.Points[0], P1.Points[0]) < Wp)
                    { Array.Reverse(P1.Points); P1.Points = Combine(P1.Points, P2.Points); Objects[j] = null; }
                    else if (PointD.Length(P2.Points[P2.Points.Length - 1], P1.Points[P1.Points.Length - 1]) < Wp)
                    { Array.Reverse(P2.Points); P1.Points = Combine(P1.Points, P2.Points); Objects[j] = null; }
                }
            }

            //Delete deleted
            for (int i = Objects.Count - 1; i >= 0; i--)
                if (Objects[i] == null) Objects.RemoveAt(i);

            //Searching for branchs:
            for (int i = 0; i < Objects.Count; i++)
            {
                // Records the contacts that remain between the ends of objects i and j > i, using
                // the link code of Object.S and Object.E. Only ends still 0 are matched, and an
                // object's own two ends are never linked to each other.
                var p1 = Objects[i];
                if (p1.S == 0)
                {
                    var S0 = p1.Points[0];
                    for (int j = i + 1; j < Objects.Count; j++)
                    {
                        var P2 = Objects[j];
                        if (P2.S == 0)
                        {
                            var S1 = P2.Points[0];
                            // Start to start: each side continues into the other through its
                            // start.
                            if (PointD.Length(S0, S1) < Wp)
                            { p1.S = -j - 1; P2.S = -i - 1; }
                        }
                        if (P2.E == 0)
                        {
                            var S1 = P2.Points[P2.Points.Length - 1];
                            if (PointD.Length(S0, S1) < Wp)
                            { p1.S = j + 1; P2.E = -i - 1; }
                        }
                    }
                }
                if (p1.E == 0)
                {
                    var E0 = p1.Points[p1.Points.Length - 1];
                    for (int j = i + 1; j < Objects.Count; j++)
                    {
                        var P2 = Objects[j];
                        if (P2.S == 0)
                        {
                            var E1 = P2.Points[0];
                            if (PointD.Length(E0, E1) < Wp)
                            { p1.E = -j - 1; P2.S = +i + 1; }
                        }
                        if (P2.E == 0)
                        {
                            var E1 = P2.Points[P2.Points.Length - 1];
                            if (PointD.Length(E0, E1) < Wp)
                            { p1.E = +j + 1; P2.E = i + 1; }
                        }
                    }
                }
            }
            //Searching for first object (Start point):
            var OO = new List<Object>();
            // The walk begins at (0,0), the point chosen by SetStartPoint.
            PointD O0;
            O0.X = 0; O0.Y = 0;
            // Each round picks the free end, with S or E still 0, nearest to O0 by squared
            // distance. −(i+1) means walk object i forward from its start; i+1 means walk it
            // backward from its end.
            while (true)
            {
                double d = double.MaxValue;
                int r = 0;
                for (int i = 0; i < Objects.Count; i++)
                {
                    var p1 = Objects[i];
                    if (p1.Done) continue;
                    if (p1.S == 0)
                    {
                        var S0 = p1.Points[0];
                        double bdO = (S0.X - O0.X) * (S0.X - O0.X) + (S0.Y - O0.Y) * (S0.Y - O0.Y);
                        if (bdO < d) { d = bdO; r = -i - 1; }
                    }
                    if (p1.E == 0)
                    {
                        var E0 = p1.Points[p1.Points.Length - 1];
                        double bdO = (E0.X - O0.X) * (E0.X - O0.X) + (E0.Y - O0.Y) * (E0.Y - O0.Y);
                        if (bdO < d) { d = bdO; r = +i + 1; }
                    }
                }
                // Stops once no unplaced object has a free end; an object with both ends linked is
                // reached only by following links.
                if (r == 0) break;
                // Follows links: a negative code walks forward and continues from its E, a
                // positive one reverses the object and continues from its S.
                do
                {
                    Object o;
                    if (r < 0)
                    { o = Objects[-r - 1]; r = o.E; O0 = o.Points[o.Points.Length - 1]; }
                    else
                    { o = Objects[r - 1]; r = o.S; O0 = o.Points[0]; Array.Reverse(o.Points); }
                    o.Done = true;
                    OO.Add(o);
                }
                while (r != 0);
            }
            // Collapses points closer than Wp to the last kept point. P0 changes only when a point
            // is kept, so the output point becomes the midpoint of P0 and the latest close point.
            foreach (var o in OO)
            {
                var O = new List<PointD>();
                var Points = o.Points;
                // Seeded at double.MaxValue, so the first point is always kept: its distance
                // overflows to infinity.
                var P0 = new PointD(double.MaxValue, double.MaxValue);
                foreach (var P in Points)
                    if (PointD.Length(P, P0) < Wp)
                        { if (O.Count > 0) O[O.Count - 1] = PointD.Middle(P, P0); continue; }
                    else { P0 = P; O.Add(P); }
                o.Points = O.ToArray();
            }
            // Only objects reached by the walk remain, in walk order.
            Objects = OO;

            for (int I = Objects.Count - 1; I >= 0; I--)
                if (Objects[I].Points.Length < 2)
                    Objects.RemoveAt(I);
        }
        /// <summary>
        /// Splits every segment longer than Value into equal steps no longer than Value. A 2.5
        /// segment with Value 1 gives N = 3 and two new points at 1/3 and 2/3. The first point
        /// pairs with itself, length 0, and is just copied.
        /// </summary>
        public void Grind(double Value)
        {
            foreach (Object B in Objects)
            {
                var O = new List<PointD>();
                PointD A = B.Points[0];
                foreach (PointD C in B.Points)
                {
                    PointD D = C - A;
                    double L = Math.Sqrt(D.X * D.X + D.Y * D.Y);
                    if (L > Value)
                    {
                        int N = (int)Math.Ceiling(L / Value);
                        double X = D.X / N;
                        double Y = D.Y / N;
                        for (int i = 1; i < N; i++)
                            O.Add(A + new PointD(i * X, i * Y));
                    }
                    O.Add(C); A = C;
                }
                B.Points = O.ToArray();
            }
        }
        /// <summary>
        /// Appends O2 after O1 without O2's first point, treated as equal to O1's last: 3 plus 4
        /// points give 6.
        /// </summary>
        private PointD[] Combine(PointD[] O1, PointD[] O2)
        {
            PointD[] n = new PointD[O1.Length + O2.Length - 1];
            Array.Copy(O1, n, O1.Length);
            Array.Copy(O2, 1, n, O1.Length, O2.Length - 1);
            return n;
        }
        /// <summary>
        /// Joins the arrays with a midpoint at the joint. Flag 1 reverses O1 in place first, 2
        /// joins O1 then O2, −1 joins O2 then O1, and −2 reverses O2 in place. The callers' arrays
        /// are changed by the reversals.
        /// </summary>
        private PointD[] Combine(PointD[] O1, PointD[] O2, int Flag)
        {
            PointD[] n = new PointD[O1.Length + O2.Length - 1];
            switch (Flag)
            {
                case 1:
                    Array.Reverse(O1);
                    Array.Copy(O1, n, O1.Length - 1);
                    Array.Copy(O2, 1, n, O1.Length, O2.Length - 1);
                    n[O1.Length - 1] = PointD.Middle(O1[O1.Length - 1], O2[0]);
                    return n;
                case 2:
                    Array.Copy(O1, n, O1.Length - 1);
                    Array.Copy(O2, 1, n, O1.Length, O2.Length - 1);
                    n[O1.Length - 1] = PointD.Middle(O1[O1.Length - 1], O2[0]);
                    return n;
                case -1:
                    Array.Copy(O2, n, O2.Length - 1);
                    Array.Copy(O1, 1, n, O2.Length, O1.Length - 1);
                    n[O2.Length - 1] = PointD.Middle(O1[0], O2[O2.Length - 1]);
                    return n;
                case -2:
                    Array.Reverse(O2);
                    Array.Copy(O1, n, O1.Length - 1);
                    Array.Copy(O2, 1, n, O1.Length, O2.Length - 1);
                    n[O1.Length - 1] = PointD.Middle(O1[O1.Length - 1], O2[0]);
                    return n;
            }
            return n;
        }

        /// <summary>
        /// Size is the bounding extent found by the last SetStartPoint; Origin is always reset to
        /// (0,0) there.
        /// </summary>
        public PointD Size { get { return mySize; } }
        public PointD Origin { get { return myOrigin; } }
        private PointD mySize = new PointD(0);
        private PointD myOrigin = new PointD(0);
        /// <summary>
        /// None leaves coordinates unshifted; FirstPoint uses the first point of the first object.
        /// </summary>
        public enum StartPoints { None, BottomLeft, TopLeft, BottomRight, TopRight, FirstPoint, Middle }
        public StartPoints StartPoint { get; set; }
        /// <summary>
        /// Finds the bounding box of all points, picks the reference point named by StartPoint and
        /// subtracts it from every point. Points spanning X 2..10 and Y 1..5 with BottomLeft shift
        /// by (2,1) and give Size (8,4).
        /// </summary>
        private void SetStartPoint()
        {
            PointD MaxPD = new PointD(double.MinValue);
            PointD MinPD = new PointD(double.MaxValue);
            for (int i = 0; i < Objects.Count; i++)
                foreach (PointD P in Objects[i].Points)
                {
                    if (P.X > MaxPD.X) MaxPD.X = P.X;
                    if (P.X < MinPD.X) MinPD.X = P.X;
                    if (P.Y > MaxPD.Y) MaxPD.Y = P.Y;
                    if (P.Y < MinPD.Y) MinPD.Y = P.Y;
                }
            // The default (0,0) leaves points in place for None.
            PointD SpD = new PointD();
            switch (StartPoint)
            {
                case StartPoints.BottomLeft: SpD = MinPD; break;
                case StartPoints.TopLeft: SpD = new PointD(MinPD.X, MaxPD.Y); break;
                case StartPoints.TopRight: SpD = MaxPD; break;
                case StartPoints.BottomRight: SpD = new PointD(MaxPD.X, MinPD.Y); break;
                // Requires at least one object, since it indexes the first one.
                case StartPoints.FirstPoint: SpD = new PointD(Objects[0].Points[0].X, Objects[0].Points[0].Y); break;
                case StartPoints.Middle: SpD = new PointD((MinPD.X + MaxPD.X) * 0.5, (MaxPD.Y + MinPD.Y) * 0.5); break;
            }
            myOrigin = new PointD(0);
            for (int i = 0; i < Objects.Count; i++)
            {
                PointD[] Points = Objects[i].Points;
                for (int j = 0; j < Points.Length; j++)
                    Points[j] = Points[j] - SpD;
            }
            // With no points the seeds stay untouched, and MinValue − MaxValue overflows to
            // negative infinity on both axes.
            mySize = MaxPD - MinPD;
        }

        /// <summary>
        /// Offsets each closed outline by its own Offset, moving every vertex along the corner
        /// bisector, then runs SetStartPoint again on the new geometry.
        /// </summary>
        public void Offset()
        {
            for (int i = 0; i < Objects.Count; i++)
            {
                var O = Objects[i];
                PointD[] Points = O.Points;
                // Needs a nonzero Offset, more than three points and an exactly equal first and
                // last point; other objects are left as they are.
                if (O.Offset != 0 && Points.Length > 3 && Points[0] == Points[Points.Length - 1])
                {
                    var pPoint = Points[Points.Length - 2];
                    var pPointD = Points[0];
                    PointD[] NewPoints = new PointD[Points.Length];
                    double K = O.Offset;
                    // The sign is flipped when needed so that vertex 0 moves outside the outline
                    // for a positive Offset and inside for a negative one.
                    if (IsPointInPolygon(Points, SetOffset(pPoint, pPointD, Points[1], K)) != (K < 0)) K = -K;
                    for (int j = 0; j < Points.Length - 1; j++)
                    {
                        var NextP = Points[j + 1];
                        // Each vertex uses its previous and next neighbours; vertex 0 takes the
                        // point before the closing copy as its previous one.
                        NewPoints[j] = SetOffset(pPoint, pPointD, NextP, K);
                        pPoint = pPointD;
                        pPointD = NextP;
                    }
                    // The closing copy is restored so the outline stays closed.
                    NewPoints[NewPoints.Length - 1] = NewPoints[0];
                    O.Points = NewPoints;
                }
            }
            // Re-centres and recomputes Size, since offsetting changes the bounding box.
            SetStartPoint();
        }
        /// <summary>
        /// Moves PP to the left of the path PPP→PP→P by Offset, measured perpendicular to both
        /// edges. A straight path along +X with Offset 1 moves PP by (0,1); the corner
        /// (0,0),(1,0),(1,1) moves (1,0) to (0,1).
        /// </summary>
        private PointD SetOffset(PointD PPP, PointD PP, PointD P, double Offset)
        {
            double A = Math.Atan2(PP.Y - PPP.Y, PP.X - PPP.X);
            double B = Math.Atan2(P.Y - PP.Y, P.X - PP.X);
            // Dividing by the cosine of half the turn makes a corner point stay Offset away from
            // both edges; a 90-degree turn scales by √2.
            double C = Offset / Math.Cos(0.5 * (B - A));
            double alfa = 0.5 * (A + B) + 0.5 * Math.PI;
            return new PointD(PP.X + C * Math.Cos(alfa), PP.Y + C * Math.Sin(alfa));
        }

        /// <summary>
        /// Squared weld tolerance read by SamePoints; each SimpleWeld method sets it before joining
        /// anything.
        /// </summary>
        private double WeldErr;
        /// <summary>
        /// Joins objects whose ends meet within WeldPrecision·FU, per color group when MultiColor
        /// is set. WeldErr is set even when there are fewer than two objects.
        /// </summary>
        public void SimpleWeld()
        {
            double N = WeldPrecision * FU;
            WeldErr = N * N;
            if (Objects.Count < 2) return;
            if (MultiColor)
            {
                var OO1 = new List<Object>();
                while (Objects.Count > 0)
                {
                    var O1 = new List<Object>();
                    int clr = Objects[0].ColorIndex;
                    // Scans backward so RemoveAt keeps the remaining indices valid; each group is
                    // therefore collected in reverse order.
                    for (int i = Objects.Count - 1; i >= 0; i--)
                    {
                        var O = Objects[i];
                        if (O.ColorIndex == clr)
                        {
                            O1.Add(O);
                            Objects.RemoveAt(i);
                        }
                    }
                    // After a join, i-- and break restart the scan for the same object with its
                    // new ends, so one object can absorb many others.
                    for (int i = 0; i < O1.Count; i++)
                    {
                        var O = O1[i].Points;
                        for (int j = i + 1; j < O1.Count; j++)
                        {
                            var P = O1[j].Points;
                            var A = Combine2(O, P);
                            if (A != null)
                            {
                                O1[i].Points = A;
                                O1.RemoveAt(j);
                                i--;
                                break;
                            }
                        }
                    }
                    OO1.AddRange(O1);
                }
                this.Objects = OO1;
                return;
            }
            // The same joining loop over the whole list when colors don't matter.
            for (int i = 0; i < Objects.Count; i++)
            {
                var O = Objects[i].Points;
                for (int j = i + 1; j < Objects.Count; j++)
                {
                    var P = Objects[j].Points;
                    var A = Combine2(O, P);
                    if (A != null)
                    {
                        Objects[i].Points = A;
                        Objects.RemoveAt(j);
                        i--;
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Joins ends like SimpleWeld, then orders the objects into one chain by growing it at
        /// whichever end has a remaining object nearest.
        /// </summary>
        public void SimpleWeld4()
        {
            double N = WeldPrecision * FU;
            WeldErr = N * N;
            if (Objects.Count < 2) return;

            if (MultiColor)
            {
                var OO1 = new List<Object>();
                while (Objects.Count > 0)
                {
                    var O1 = new List<Object>();
                    int clr = Objects[0].ColorIndex;
                    for (int i = Objects.Count - 1; i >= 0; i--)
                    {
                        var O = Objects[i];
                        if (O.ColorIndex == clr)
                        {
                            O1.Add(O);
                            Objects.RemoveAt(i);
                        }
                    }
                    for (int i = 0; i < O1.Count; i++)
                    {
                        var O = O1[i].Points;
                        for (int j = i + 1; j < O1.Count; j++)
                        {
                            var P = O1[j].Points;
                            var A = Combine2(O, P);
                            if (A != null)
                            {
                                O1[i].Points = A;
                                O1.RemoveAt(j);
                                i--;
                                break;
                            }
                        }
                    }
                    OO1.AddRange(O1);
                }
                this.Objects = OO1;
            }
            else
            {
                for (int i = 0; i < Objects.Count; i++)
                {
                    var O = Objects[i].Points;
                    for (int j = i + 1; j < Objects.Count; j++)
                    {
                        var P = Objects[j].Points;
                        var A = Combine2(O, P);
                        if (A != null)
                        {
                            Objects[i].Points = A;
                            Objects.RemoveAt(j);
                            i--;
                            break;
                        }
                    }
                }
            }

            // The chain starts with the first object; S is the chain's first point and E its last.
            var OO = new List<Object>();
            OO.Add(Objects[0]);
            Objects.RemoveAt(0);
            while (Objects.Count > 0)
            {
                var S = OO[0].Points[0];
                var E = OO[OO.Count - 1].Points[OO[OO.Count - 1].Points.Length - 1];
                double N1 = double.MaxValue;
                int R = -1;
                bool RB = false, RE = false;
                for (int i = 0; i < Objects.Count; i++)
                {
                    var O = Objects[i].Points;
                    double N2 = PointD.Length(E, O[0]);
                    // Four candidates: append as is, reverse then append, reverse then prepend, or
                    // prepend as is. Strict < means earlier checks win ties.
                    if (N2 < N1) { N1 = N2; R = i; RE = false; RB = false; }
                    N2 = PointD.Length(E, O[O.Length - 1]);
                    if (N2 < N1) { N1 = N2; R = i; RE = false; RB = true; }
                    N2 = PointD.Length(S, O[0]);
                    if (N2 < N1) { N1 = N2; R = i; RE = true; RB = true; }
                    N2 = PointD.Length(S, O[O.Length - 1]);
                    if (N2 < N1) { N1 = N2; R = i; RE = true; RB = false; }
                }
                if (R >= 0)
                {
                    if (RB) Array.Reverse(Objects[R].Points);
                    if (RE) OO.Insert(0, Objects[R]); else OO.Add(Objects[R]);
                    Objects.RemoveAt(R);
                }
            }
            Objects = OO;
        }

        /// <summary>
        /// Fixed 0.1 distance threshold, independent of the precision settings.
        /// </summary>
        private bool Equal(PointD P1, PointD P2) { return PointD.Length(P1, P2) < 0.1; }
        /// <summary>
        /// Joins two arrays that share an end within the weld tolerance, oriented so the first
        /// array's end meets the second's start, and returns null if no ends touch. With WeldErr
        /// 0.01, [(0,0),(1,0)] and [(3,0),(1.05,0)] give [(0,0),(1.025,0),(3,0)]. P2 may be
        /// reversed in place.
        /// </summary>
        private PointD[] Combine2(PointD[] P1, PointD[] P2)
        {
            PointD[] OO1, OO2;
            if (SamePoints(P1[P1.Length - 1], P2[0]))
            { OO1 = P1; OO2 = P2; }
            else if (SamePoints(P1[P1.Length - 1], P2[P2.Length - 1]))
            { Array.Reverse(P2); OO1 = P1; OO2 = P2; }
            else if (SamePoints(P1[0], P2[P2.Length - 1]))
            { OO1 = P2; OO2 = P1; }
            else if (SamePoints(P1[0], P2[0]))
            { Array.Reverse(P2); OO1 = P2; OO2 = P1; }
            else return null;
            PointD[] A = new PointD[OO1.Length + OO2.Length - 1];
            Array.Copy(OO1, A, OO1.Length);
            A[OO1.Length - 1] = PointD.Middle(OO1[OO1.Length - 1], OO2[0]);
            Array.Copy(OO2, 1, A, OO1.Length, OO2.Length - 1);
            return A;
        }
        /// <summary>
        /// Strict squared-distance test against WeldErr, so no square root is needed.
        /// </summary>
        private bool SamePoints(PointD P1, PointD P2)
        {
            double A1 = P1.X - P2.X;
            double A2 = P1.Y - P2.Y;
            return A1 * A1 + A2 * A2 < WeldErr;
        }

        /// <summary>
        /// Joins all objects regardless of color, then orders them greedily from the origin,
        /// reversing an object when its end is the nearer side.
        /// </summary>
        public void SimpleWeld3()
        {
            double N = WeldPrecision * FU;
            WeldErr = N * N;
            if (Objects.Count < 2) return;

            for (int i = 0; i < Objects.Count; i++)
            {
                var O = Objects[i].Points;
                for (int j = i + 1; j < Objects.Count; j++)
                {
                    var P = Objects[j].Points;
                    var A = Combine2(O, P);
                    if (A != null)
                    {
                        Objects[i].Points = A;
                        Objects.RemoveAt(j);
                        i--;
                        break;
                    }
                }
            }

            var OO = new List<Object>();
            // myOrigin is (0,0) after SetStartPoint, so ordering starts at the chosen start point.
            PointD NP = myOrigin;
            for (int i2 = 0; i2 < Objects.Count; i2++)
            {
                int N2 = 0;
                bool Rev = false;
                double L = double.MaxValue;
                Object O = null;
                // Placed objects are nulled and skipped; strict < keeps the earliest candidate on
                // ties.
                for (int i = 0; i < Objects.Count; i++)
                {
                    O = Objects[i];
                    if (O != null)
                    {
                        var P = O.Points[0];
                        double L1 = PointD.Length(NP, P);
                        if (L1 < L)
                        { L = L1; N2 = i; Rev = false; }
                        P = O.Points[O.Points.Length - 1];
                        L1 = PointD.Length(NP, P);
                        if (L1 < L)
                        { L = L1; N2 = i; Rev = true; }
                    }
                }
                O = Objects[N2];
                // A reversed object now ends where it used to start, so NP follows the actual last
                // point.
                if (Rev) Array.Reverse(O.Points);
                NP = O.Points[O.Points.Length - 1];
                OO.Add(O);
                Objects[N2] = null;
            }
            Objects = OO;
        }
    }
}
