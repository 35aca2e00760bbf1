/*
 * Feeds G-code programs through the interpreter into the main tool path of a fresh three-axis
 * driver. It checks the blocks made: locations, feeds, arc values, offsets, transforms, M-code
 * interrupts, drawing and error logging. Each program is one string whose "|" separators Open
 * turns into line breaks, and blocks are read back one-based through P and At. TearDown resets the
 * static driver and the progress bar's static log file and deletes the registry key, so settings
 * made in one test do not reach the next.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;
using JalreRio;
using DalleRa;

namespace Tests.GCode {
	/// <summary>DalleRa.Interpreter on programs the tests write, read into the main path of a Driver(3) with axes X Y Z.</summary>
	[TestFixture]
	public class InterpreterTests {
		const string KeyName = @"Software\GCodeTests";
		Form Platform;
		Interface RTI;
		Interpreter GC;
		/// <summary>
		/// Read through the static driver on every access, so it always follows the driver
		/// installed by SetUp.
		/// </summary>
		ToolPath P { get { return Interface.RadPC.MainPath; } }

		[SetUp]
		public void SetUp() {
			Platform = new Form();
			RTI = new Interface(Microsoft.Win32.Registry.CurrentUser.CreateSubKey(KeyName), Platform);
			Interface.RadPC = new Driver(3);
			for (int i = 0; i < 3; i++) Interface.RadPC.Axes[i].Name = "XYZ".Substring(i, 1);
			GC = new Interpreter(RTI);
		}

		[TearDown]
		public void TearDown() {
			Platform.Dispose();
			Interface.RadPC = null;
			global::DalleRa.Tools.ProgBar.LogFile = null;
			Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(KeyName, false);
		}

		/// <summary>As Controller.OpenText does it: the stream is left at its end, the interpreter seeks.</summary>
		void Open(string Program) {
			MemoryStream M = new MemoryStream();
			StreamWriter W = new StreamWriter(M);
			W.Write(Program.Replace("|", "\n"));
			W.Flush();
			// The length is taken from the stream after Flush, so it counts the encoded bytes of
			// the whole program.
			GC.Open(new StreamReader(M), 0, (int)M.Length);
		}

		/// <summary>
		/// Location holds one coordinate per axis, followed by six arc values when the block is an
		/// arc.
		/// </summary>
		double[] At(int Block) { return P.BlockArray[Block].Location; }

		[Test]
		public void LinesTraverseAndFeedOneBlockPerLine() {
			Open("(part 1)|N10 G90|N20 G0 X10 Y5|N30 G1 X20 F600");
			// The comment line is a block too, so four lines make four blocks, numbered from 1.
			Assert.AreEqual(4, P.BlockCount);
			Assert.AreEqual("N30 G1 X20 F600", P.BlockArray[4].Text);
			Assert.AreEqual(new[] { 10.0, 5, 0 }, At(3));
			Assert.Less(P.BlockArray[3].Interrupt, 0, "G0 is a traverse");
			Assert.AreEqual(new[] { 20.0, 5, 0 }, At(4));
			// 600 per minute divided by 60 gives 10 per second.
			Assert.AreEqual(10f, P.BlockArray[4].Velocity, "F per minute, path feed per second");
			Assert.AreEqual(4, P.BlockArray[4].Index);
		}

		[Test]
		public void TheEWordRidesOnItsBlockAndTheNextInECoefficientUnits() {
			RTI.ECoefficient = 0.5f;
			Open("G1 X10 F600 E1000|G1 X20");
			// 1000 times the coefficient 0.5 gives 500, and the second line, with no E word,
			// carries the same value.
			Assert.AreEqual(500, P.BlockArray[1].Extra);
			Assert.AreEqual(500, P.BlockArray[2].Extra);
		}

		// From (0,0) to (10,0): I J centre, and R on both sides (R < 0 asks for the long way).
		[TestCase("G2X10Y0I5J0", 5, 0, true)]
		[TestCase("G3X10Y0R7.0710678", 5, 5, false)]
		[TestCase("G2X10Y0R7.0710678", 5, -5, true)]
		[TestCase("G3X10Y0R-7.0710678", 5, -5, false)]
		public void Arcs(string Line, double CX, double CY, bool CW) {
			// R is 5√2, so the centre lies √(R² − 5²) = 5 from the chord's midpoint (5,0). G3 with
			// a positive R puts it at (5,5) and G2 at (5,−5); a negative R with G3 takes the other
			// side, (5,−5).
			Open(Line);
			double[] L = At(1);
			// Three axis coordinates plus six arc values; index 3+1 is the angle rate, and 3+4 and
			// 3+5 are the centre.
			Assert.AreEqual(3 + 6, L.Length);
			Assert.AreEqual(10, L[0], 1e-9);
			Assert.AreEqual(CX, L[3 + 4], 1e-6);
			Assert.AreEqual(CY, L[3 + 5], 1e-6);
			Assert.AreEqual(CW, L[3 + 1] < 0, "negative angle rate is clockwise");
		}

		[Test]
		public void MirrorCoefficientTurnsArcs() {
			// Mirroring X maps the end (10,0) to (−10,0) and the centre (5,0) to (−5,0), and turns
			// the clockwise arc counterclockwise, so the angle rate becomes positive.
			GC.SetCoefficient("x", -1);
			Open("G2X10Y0I5J0");
			Assert.AreEqual(new[] { -10.0, -5, 0 }, new[] { At(1)[0], At(1)[3 + 4], At(1)[3 + 5] });
			Assert.Greater(At(1)[3 + 1], 0);
		}

		[Test]
		public void IncrementalMoves() {
			Open("G91|G1X5Y5|X5|G90X0");
			// G91 makes X5Y5 and X5 offsets, giving (5,5) then (10,5); G90X0 on the last line
			// switches back and sets X to 0, keeping Y.
			Assert.AreEqual(new[] { 5.0, 5, 0 }, At(2));
			Assert.AreEqual(new[] { 10.0, 5, 0 }, At(3));
			Assert.AreEqual(new[] { 0.0, 5, 0 }, At(4));
			Assert.IsTrue(GC.Absolute);
		}

		[Test]
		public void WorkOffsetsAndG92() {
			// Puts X = 100 in the G55 offset before the program is read.
			global::DalleRa.Registry.SetDbl(RTI.RefsReg[55], "X", 100);
			int Raised = 0;
			RTI.Reference += G => Raised = G;
			Open("G55|G1X10|G92X0|G1X5|G54X0");
			Assert.AreEqual(55, Raised, "the program's first work offset becomes the path's reference");
			Assert.AreEqual(10, At(2)[0]);
			Assert.AreEqual(15, At(4)[0]);
			// G92X0 at X10 shifts the frame by 10, so X5 lands at 15; G54X0 drops the 100 of G55
			// but keeps the 10 of G92, giving 0 + 10 − 100 = −90.
			Assert.AreEqual(-90, At(5)[0], "G54 against G55, G92 kept");
		}

		[Test]
		public void ZLimitSetAtBegin() {
			// Begin fires when reading starts, so a limit set there already clamps the first
			// block: Z−5 becomes −2.
			GC.Begin += () => GC.ZLimit = -2;
			Open("G1Z-5");
			Assert.AreEqual(-2, At(1)[2]);
		}

		[Test]
		public void TransformXYRotates() {
			RTI.TransformXYEnable = true;
			// A 90° rotation maps (10,0) to (0,10).
			RTI.TransformXYAngle = 90;
			Open("G1X10Y0");
			Assert.AreEqual(0, At(1)[0], 1e-9);
			Assert.AreEqual(10, At(1)[1], 1e-9);
		}

		[Test]
		public void UnderUnequalScalesAnArcFollowsTheScaledShape() {
			RTI.TransformXYEnable = true;
			// With X scaled by 2, the half circle of radius 5 becomes a half ellipse with
			// semi-axes 10 and 5 centred at (10,0). It is read as many short line blocks ending at
			// (20,0).
			RTI.TransformXYScale = new PointF(2, 1);
			Open("G2X10Y0I5J0");
			Assert.AreEqual(new[] { 20.0, 0, 0 }, At(P.BlockCount));
			Assert.Greater(At(P.BlockCount / 2)[1], 4.9, "clockwise over the top");
			for (int b = 1; b <= P.BlockCount; b++)
				Assert.AreEqual(1, Math.Pow((At(b)[0] - 10) / 10, 2) + Math.Pow(At(b)[1] / 5, 2), 1e-9, "block " + b + " on the half ellipse");
		}

		[Test]
		public void MCodesBecomeInterrupts() {
			RTI.AddCommand("Spindle", (L, F) => { });
			Interface.Link Spindle = RTI.GetLink("Spindle,1");
			// The code key is lowercase "m3", and both "M3" and "M03" in the program reach it.
			RTI.InterruptCodes["m3"] = Spindle;
			Open("M3|M03|G1X10F600|G1X20M3|G0X30|M30");
			// Interrupt holds a one-based index into RTI.Interrupts that is negative on a
			// traverse, hence the minus one here and the negated form at block 5.
			int E1 = P.BlockArray[1].Interrupt - 1, E2 = P.BlockArray[2].Interrupt - 1;
			Assert.AreSame(Spindle, RTI.Interrupts[E1].CInt[0].Link);
			Assert.AreNotEqual(E1, E2, "a repeated code stops the path again");
			Assert.AreEqual("G1X20M3", P.BlockArray[4].Text, "a move with a code is one block");
			Assert.AreEqual(new[] { 20.0, 0, 0 }, At(4));
			Assert.AreEqual(E1, P.BlockArray[4].Interrupt - 1, "the move carries the code: the path stops before it");
			// A zero junction velocity at block 3 means the path is at rest before block 4's
			// interrupt.
			Assert.AreEqual(0, P.BlockArray[3].JVelocity, "the move before the code ends at rest");
			Assert.AreEqual(-E1 - 1, P.BlockArray[5].Interrupt, "the code stays in force, the traverse keeps its sign");
			Assert.AreEqual(6, P.BlockCount, "one block a line; an unknown M-code is an empty block");
		}

		/// <summary>The tool-path box painted as the screen paints it (320 x 180, the view fitted to the path).</summary>
		Bitmap Paint() {
			ToolPathBox B = RTI.ToolPathBox;
			B.Size = new Size(320, 180);
			// SetPathLimit fits the view after the size is set, so the scale follows from 320 ×
			// 180.
			B.SetPathLimit();
			Bitmap Image = new Bitmap(320, 180);
			B.DrawToBitmap(Image, new Rectangle(0, 0, 320, 180));
			return Image;
		}
		/// <summary>
		/// Checks five pixels in column X, from Y−2 to Y+2, so a line drawn one or two pixels off
		/// still counts.
		/// </summary>
		static bool Drawn(Bitmap Image, int X, int Y) {
			// The work colour (white) or close to it where lines are smoothed; the table, traverse and markers are other colours.
			for (int y = Y - 2; y <= Y + 2; y++) { Color C = Image.GetPixel(X, y); if (C.R > 150 && C.G > 150 && C.B > 150) return true; }
			return false;
		}

		[Test]
		public void AnEmptyBlockAfterAnArcDrawsNothing() {
			// View (0,0)-(30,20) at 8 pixels a unit around (160,90): the arc's top (20,20) at (200,10), its chord (20,10) at (200,90).
			Open("G0X10Y10|G2X30Y10I10J0|(after the arc)|G90");
			Bitmap Image = Paint();
			Assert.IsTrue(Drawn(Image, 200, 10), "the arc is drawn");
			// The comment line after the arc is an empty block; a line drawn from it back to the
			// arc's start would cross (200,90).
			Assert.IsFalse(Drawn(Image, 200, 90), "no line back from the arc's end to its start");
		}

		[Test]
		public void TheViewFitsAPathOfAxisParallelLines() {
			Open("G1X100F600|Y50|X0|Y0");
			Paint();
			// myView is private, so it is read by reflection after Paint has fitted it.
			RectangleF View = (RectangleF)typeof(ToolPathBox).GetField("myView", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(RTI.ToolPathBox);
			// The four moves draw a 100 × 50 rectangle, and the view must cover all of it.
			Assert.AreEqual(new RectangleF(0, 0, 100, 50), View, "the whole rectangle, not its last side");
		}

		[Test]
		public void MalformedLinesAreReportedAndReadingGoesOn() {
			// A fresh temporary file collects the logged errors; the test deletes it and TearDown
			// sets LogFile back to null.
			global::DalleRa.Tools.ProgBar.LogFile = Path.GetTempFileName();
			Open("G1X10|G1X1.2.3|G2X5|POINT|G1X20");
			// Malformed lines still make blocks, so five lines give five blocks, and block 4 keeps
			// the location of the last good move, (10,0).
			Assert.AreEqual(5, P.BlockCount);
			Assert.AreEqual(new[] { 10.0, 0, 0 }, At(4));
			Assert.AreEqual(new[] { 20.0, 0, 0 }, At(5));
			string Log = File.ReadAllText(global::DalleRa.Tools.ProgBar.LogFile);
			File.Delete(global::DalleRa.Tools.ProgBar.LogFile);
			// Errors are logged with one-based line numbers followed by the line text.
			StringAssert.Contains("line 2 : G1X1.2.3", Log);
			StringAssert.Contains("line 3 : G2X5", Log);
			StringAssert.Contains("line 4 : POINT", Log);
		}
	}
}
