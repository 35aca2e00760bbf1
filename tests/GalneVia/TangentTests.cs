/*
 * Opens small G-code programs on the rtcp profile with the nc extension's Tangent set, then
 * compares the rewritten block texts. Each move gets a C word equal to its travel direction in
 * degrees. A turn becomes a lift: M5, a G0 to the new angle, then M3, with the up and down codes
 * taken from the profile. A turn under FreeRotationAngle is made without a lift, and a traverse
 * carries the angle of the cut that follows. Rewrite opens a program and returns the texts of the
 * blocks after the first that carry text.
 */
using System;
using System.Drawing;
using System.Linq;
using NUnit.Framework;
using JalreRio;

namespace Tests.GalneVia
{
    /// <summary>
    /// The tangential knife: opening a G-code file on the shipped RTCP profile (axes X Y Z B C) with
    /// the file type's Tangent set rewrites the program with the knife axis C along each move.
    /// </summary>
    [TestFixture]
    public class TangentTests : ControllerFixture
    {
        protected override string ProfileName { get { return "NUnitTangent"; } }
        protected override string Shipped { get { return "rtcp"; } }
        protected override void FillProfile()
        {
            // Tangent on, with M5 as the up code and M3 as the down code; each entry is split on
            // '='.
            foreach (string V in new[] { "Tangent=True", "UpMCodes=M5", "DownMCodes=M3" })
                Profile.CreateSubKey(@"Extensions\nc").SetValue(V.Split('=')[0], V.Split('=')[1]);
        }

        /// <summary>The rewritten program, a line a block.</summary>
        string[] Rewrite(string Program)
        {
            OpenProgram(Program);
            // Block 0 is skipped and blocks without text are left out, so indexes into the result
            // differ from BlockArray indexes.
            return C.RadPC.MainPath.BlockArray.Skip(1).Select(B => B.Text).Where(T => T != null).ToArray();
        }

        [Test]
        public void ACWArcTurnsTheKnifeAlongItsTravel()
        {
            // From the origin the G1 heads along +Y (90). The G2 around (10,10) starts on the
            // circle's left, where clockwise travel goes up, so no turn is needed. It ends on the
            // right heading down, C-90, and the last line also goes down.
            Assert.That(Rewrite("G90\nG1 X0 Y10\nG2 X20 Y10 I10 J0\nG1 X20 Y0\n"),
                Is.EqualTo(new[] { "G90", "M5", "G0 C90", "M3", "G1 X0 Y10", "G2 X20 Y10 I10 J0 C-90", "G1 X20 Y0", "M5" }));
        }

        [Test]
        public void AnArcLineWithNoGWordStaysAnArcAfterATurn()
        {
            // The G3 around (20,10) starts heading east (0) and ends heading west (180). The next
            // line has no G word and keeps G3, but it starts east again. The knife therefore lifts
            // and turns to 0, and G3 is written in front of that line.
            Assert.That(Rewrite("G90\nG1 X20 Y0\nG3 X20 Y20 I0 J10\nX20 Y40 I0 J10\n"),
                Is.EqualTo(new[] { "G90", "M3", "G1 X20 Y0", "G3 X20 Y20 I0 J10 C180", "M5", "G0 C0", "M3", "G3X20 Y40 I0 J10 C180", "M5" }));
            // Block 8 is the second arc; its Location has more entries than the path has axes,
            // which marks an arc.
            Assert.That(C.RadPC.MainPath.BlockArray[8].Location.Length, Is.GreaterThan(C.RadPC.MainPath.AxisCount), "an arc");
            // G words in comments, on the arc's own line or one of their own, set no motion.
            Assert.That(Rewrite("G90\nG1 X20 Y0\nG3 X20 Y20 I0 J10 (then G1)\n(next: G1 style note)\nX20 Y40 I0 J10\n"),
                Is.EqualTo(new[] { "G90", "M3", "G1 X20 Y0", "G3 X20 Y20 I0 J10 (then G1) C180", "(next: G1 style note)", "M5", "G0 C0", "M3", "G3X20 Y40 I0 J10 C180", "M5" }));
            // The knife's word goes before a ';' comment, where the reader reads it.
            Assert.That(Rewrite("G90\nG1 X20 Y0\nG3 X20 Y20 I0 J10 ; then G1\nX20 Y40 I0 J10\n")[3], Is.EqualTo("G3 X20 Y20 I0 J10 C180 ; then G1"));
            // Block 4 is the first arc; its C reads 180, so the word placed before ';' was parsed.
            Assert.That(C.RadPC.MainPath.BlockArray[4].Location[C.RadTI.PCIndex], Is.EqualTo(180).Within(0.001), "C read");
            // A feed line that names G1 only in a comment still feeds after the knife's traverse.
            Assert.That(Rewrite("G90\nG1 X10 Y0 F600\nY10 ; G1 note\nX0 (G1 too)\nY0\n"), Is.EqualTo(new[] { "G90", "M3", "G1 X10 Y0 F600",
                "M5", "G0 C90", "M3", "G1Y10 ; G1 note", "M5", "G0 C180", "M3", "G1X0 (G1 too)", "M5", "G0 C-90", "M3", "G1Y0", "M5" }));
            // Blocks 7 and 11 are the rewritten Y10 and X0 lines; a non-zero Interrupt marks them
            // as feed blocks.
            Assert.That(new[] { 7, 11 }.Select(b => C.RadPC.MainPath.BlockArray[b].Interrupt), Is.All.GreaterThan(0), "feed, not traverse");
        }

        [Test]
        public void ATurnUnderTheFreeRotationAngleTurnsToTheArcsStart()
        {
            // With a limit of 45 degrees, a smaller turn is made with a G0 alone, without M5/M3.
            Profile.CreateSubKey(@"Extensions\nc").SetValue("FreeRotationAngle", "45");
            // The G1 to (4,-3) heads at atan2(-3,4) = -36.87 degrees, within 45 of the start, so
            // there is no lift. The G3 around (4,7) starts east (0), a 36.87 turn, and ends on the
            // circle's right heading north, 90.
            Assert.That(Rewrite("G90\nG1 X4 Y-3\nG3 X14 Y7 I0 J10\n"),
                Is.EqualTo(new[] { "G90", "G0 C-36.87", "G1 X4 Y-3", "G0 C0", "G3 X14 Y7 I0 J10 C90" }));
        }

        [Test]
        public void AZPlungeFollowsTheTraverseThatTurnsTheKnife()
        {
            // The traverse to (10,10) carries C180, the heading of the coming cut to (0,10), so
            // the knife is turned before the Z plunge, and M3 follows the plunge.
            Assert.That(Rewrite("G90\nG0 Z5\nG0 X10 Y10\nG1 Z-1\nG1 X0 Y10\n"),
                Is.EqualTo(new[] { "G90", "G0 Z5", "M5", "G0 X10 Y10 C180", "G1 Z-1", "M3", "G1 X0 Y10", "M5" }));
        }

        [Test]
        public void AnArcReadAsShortLinesRunsTheSamePathWithTheKnifeAlongEach()
        {
            const string Program = "G90\nG1 X0 Y0 F600\nG3 X20 Y0 I10 J0 F300\nG1 X0\n";
            // Scaling X by 2 turns the arc into an ellipse, which is read as short lines.
            C.RadTI.TransformXYEnable = true;
            C.RadTI.TransformXYScale = new PointF(2, 1);
            // The first reading, with Tangent off, gives the reference path.
            Profile.CreateSubKey(@"Extensions\nc").SetValue("Tangent", "False");
            OpenProgram(Program);
            int X = C.RadTI.PXIndex, Y = C.RadTI.PYIndex, K = C.RadTI.PCIndex;
            // The blocks that move in X or Y.
            Func<ToolPath.Blocks[]> Moves = () => C.RadPC.MainPath.BlockArray.Where((B, i) => i > 0 && (B.Location[X] != C.RadPC.MainPath.BlockArray[i - 1].Location[X] || B.Location[Y] != C.RadPC.MainPath.BlockArray[i - 1].Location[Y])).ToArray();
            // Moves keeps only blocks whose X or Y differs from the previous block, so knife turns
            // and lifts drop out and both readings compare move by move.
            ToolPath.Blocks[] Before = Moves();
            Assert.That(Before.Length, Is.GreaterThan(10), "the arc is short lines");
            Profile.CreateSubKey(@"Extensions\nc").SetValue("Tangent", "True");
            OpenProgram(Program);
            ToolPath.Blocks[] Path = Moves();
            Assert.That(Path.Length, Is.EqualTo(Before.Length), "as many moves");
            // F300 must appear once even though the arc is split.
            Assert.That(C.RadPC.MainPath.BlockArray.Count(B => B.Text != null && B.Text.Contains("F300")), Is.EqualTo(1), "the arc's feed, once");
            // F300 is stored as 300 / 60 = 5 and stays the path's feed after the arc.
            Assert.That(C.RadPC.MainPath.Feed, Is.EqualTo(300 / 60f), "holds on after the arc");
            for (int i = 0; i < Path.Length; i++)
            {
                Assert.That(Path[i].Location[X], Is.EqualTo(Before[i].Location[X]).Within(0.002), "X of move " + i);
                Assert.That(Path[i].Location[Y], Is.EqualTo(Before[i].Location[Y]).Within(0.002), "Y of move " + i);
                // The first move is measured from a location of all zeros.
                double[] From = i == 0 ? new double[C.RadPC.MainPath.AxisCount] : Path[i - 1].Location;
                double Direction = Math.Atan2(Path[i].Location[Y] - From[Y], Path[i].Location[X] - From[X]) * 180 / Math.PI;
                // IEEERemainder by 360 folds the difference into -180..180, so C 270 and a
                // direction of -90 match; 0.5 degree is allowed.
                Assert.That(Math.IEEERemainder(Path[i].Location[K] - Direction, 360), Is.EqualTo(0).Within(0.5), "C along move " + i);
            }
        }
    }
}
