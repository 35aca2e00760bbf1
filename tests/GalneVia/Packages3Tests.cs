/*
 * Runs plasma, punch, ring and sewing as a user would, each on its shipped profile, with
 * FillProfile adding a few timing values. Fixture derives the profile names from Machine and adds
 * RunProgram(Text, Watch). That helper starts a program and calls Watch on every poll, so a test
 * can record pins and Z while the program runs. The tests then compare what Watch recorded, such
 * as strokes counted on rising edges or the highest Z, with the expected behaviour for each mode.
 */
using System;
using System.IO;
using NUnit.Framework;
using JalreRio;
using GalneVia;
using IOPin = JalreRio.Driver.IOPin;

namespace Tests.GalneVia
{
    /// <summary>Plasma (THC), ring, punch and sewing driven as a user drives them, on their shipped profiles, in simulation.</summary>
    public static class Packages3Tests
    {
        public abstract class Fixture : ControllerFixture
        {
            protected abstract string Machine { get; }
            protected override string ProfileName { get { return "NUnitPackages3" + Machine; } }
            protected override string Shipped { get { return Machine; } }
            /// <summary>
            /// Writes one string value under the subkey Key, creating the subkey when it is
            /// missing.
            /// </summary>
            protected void Set(string Key, string Name, string Value) { Profile.CreateSubKey(Key).SetValue(Name, Value); }
            /// <summary>
            /// The whole output port; tests mask it with the pins they need.
            /// </summary>
            protected IOPin Out { get { return C.RadPC.OutPort; } }
            protected double Loc(int Axis) { return C.RadPC.Axes[Axis].Location; }

            /// <summary>Opens and runs a program (null: the one open); Watch is called while it runs; true when it ran to its end.</summary>
            protected bool RunProgram(string Text, Action Watch)
            {
                // With Text, the base RunProgram opens and runs it. With null, the open program is
                // started by waiting for Run,1 to become enabled and then invoking it.
                if (Text != null) RunProgram(Text);
                else { Assert.That(Pump(() => Enabled("Run,1")), Is.True, "Run enabled"); C.RadTI.InvokeCommand("Run,1"); }
                // Watch runs before the end test on every poll. The run counts as ended only when
                // Run and Jog are both 0 and MainPath has reached End, within 30000.
                return Pump(() => { Watch(); return C.RadPC.Status.Run == 0 && C.RadPC.Status.Jog == 0 && C.RadPC.MainPath.Status == ToolPath.Statuses.End; }, 30000);
            }
        }

        [TestFixture]
        public class Plasma : Fixture
        {
            protected override string Machine { get { return "plasma"; } }
            /// <summary>
            /// Only CutTime is written, so the shipped plasma settings supply everything else.
            /// </summary>
            protected override void FillProfile() { Set("Plasma", "CutTime", "100"); }

            /// <summary>The program's cut: with THC the torch touches off first and lifts by SafeZ (20) at the cut-off, over the traverse.</summary>
            [TestCase(true)]
            [TestCase(false)]
            public void AProgramCutTouchesOffAndLiftsOnlyWithTHC(bool THC)
            {
                Ready();
                if (!THC) Assert.That(C.RadTI.InvokeCommand("P-THCEnabled,0"), Is.True, "THC off");
                bool Touched = false, Cut = false; double Lift = 0;
                Assert.That(RunProgram("G90 G0 X5\nM4\nG1 X30 F3000\nM3\nG0 X0\nM30\n", () =>
                {
                    // Touched latches any sighting of the touch output P2. Cut latches only P1
                    // seen while P2 is off, so a cut counted during touch-off does not pass.
                    Touched |= (Out & IOPin.P2) != 0;
                    Cut |= (Out & IOPin.P1) != 0 && (Out & IOPin.P2) == 0;
                    // Lift keeps the highest Z seen during the run.
                    Lift = Math.Max(Lift, Loc(2));
                }), Is.True, "the program runs to its end, X " + Loc(0));
                Assert.That(Touched, Is.EqualTo(THC), "touch output");
                Assert.That(Cut, Is.True, "cut output");
                Assert.That(Out & (IOPin.P1 | IOPin.P2), Is.EqualTo((IOPin)0), "both off at the end");
                // With THC the highest Z is the SafeZ of 20 from the summary; without THC Z never
                // leaves 0.
                Assert.That(Lift, Is.EqualTo(THC ? 20 : 0).Within(0.02), "Z lift at the cut-off");
                // The final Z equals the highest Z, so Z does not come back down during the G0
                // traverse to X0.
                Assert.That(Loc(2), Is.EqualTo(Lift).Within(0.02), "Z stays lifted over the traverse");
            }
        }

        [TestFixture]
        public class Punch : Fixture
        {
            protected override string Machine { get { return "punch"; } }
            protected override void FillProfile()
            {
                Set("Punch", "PunchDownDelay", "150");
                Set("Punch", "PunchUpDelay", "150");
            }

            /// <summary>In Manual the program's punches are skipped and the program goes on.</summary>
            [TestCase(false)]
            [TestCase(true)]
            public void EachProgramPointPunchesDownThenUpAndTheProgramGoesOn(bool Manual)
            {
                Ready();
                // Sets P-PunchManual to 1 or 0 through Flag.Set.
                Assert.That(C.RadTI.InvokeCommand("P-PunchManual", true, global::DalleRa.Interface.Flag.Set, Manual ? 1 : 0), Is.True, "manual");
                int Strokes = 0; bool Down = false, Up = false;
                Assert.That(RunProgram("G90 G0 X5\nM4\nG0 X10\nM4\nM30\n", () =>
                {
                    bool D = (Out & IOPin.P1) != 0;
                    // Strokes counts rising edges of P1 against the state seen on the previous
                    // poll. The program has two M4 points, so two strokes are expected; a stroke
                    // shorter than one poll would not be counted.
                    if (D && !Down) Strokes++;
                    Down = D;
                    // Up latches any sighting of the punch up output P2.
                    Up |= (Out & IOPin.P2) != 0;
                }), Is.True, "the program runs to its end, X " + Loc(0) + " out " + Out);
                Assert.That(Strokes, Is.EqualTo(Manual ? 0 : 2), "punch strokes");
                Assert.That(Up, Is.EqualTo(!Manual), "punch up output");
                Assert.That(Out & (IOPin.P1 | IOPin.P2), Is.EqualTo((IOPin)0), "released");
            }
        }

        [TestFixture]
        public class Ring : Fixture
        {
            protected override string Machine { get { return "ring"; } }
            /// <summary>
            /// Feed 20 on Ring and a SpindleDelay of 100 on the Router subkey.
            /// </summary>
            protected override void FillProfile() { Set("Ring", "Feed", "20"); Set("Router", "SpindleDelay", "100"); }

            [Test]
            public void AScanParksProbesAndStepsUntilAProbeFindsNothing()
            {
                Ready();
                Assert.That(C.RadTI.InvokeCommand("R-RingScan"), Is.True, "scan");
                // The scan must park at X 10 and start probing down Y below 45.
                Assert.That(Pump(() => Math.Abs(Loc(0) - 10) < 0.02 && Loc(1) < 45, 20000), Is.True, "parked at X 10, probing Y " + Loc(0) + " " + Loc(1));
                // Capture answers the probe. The next check expects X stepped by about 2 (past
                // 11.98) and a new probe.
                C.RadTI.InvokeCommand("Capture");
                Assert.That(Pump(() => Loc(0) > 11.98 && Loc(1) < 45, 20000), Is.True, "touched, stepped X and probing again " + Loc(0) + " " + Loc(1));
                C.RadTI.InvokeCommand("Capture");
                // No Capture is sent for the third probe, at about X 14. The scan must end with
                // Jog 0 and no timer running, leaving two captured points.
                Assert.That(Pump(() => Loc(0) > 13.98 && C.RadPC.Status.Jog == 0 && !C.RadPC.TimerAlive, 30000), Is.True, "the third probe finds nothing: the scan ends " + Loc(0) + " " + Loc(1));
                global::DalleRa.Interface.Link Step = C.RadTI.GetLink("R-DepthStep");
                C.RadTI.InvokeCommand("R-DepthStep", true, global::DalleRa.Interface.Flag.Set, 0);
                // Flag.Get reads the stored depth step back into Step.Value, so the check sees
                // what was kept after setting 0.
                Step.Command.Method(Step, global::DalleRa.Interface.Flag.Get);
                Assert.That(Step.Value, Is.EqualTo(0.25).Within(1e-6), "a depth step of 0 is refused");
                // The two captured points are enough for R-GenerateGCode to build and open the
                // ring program.
                Assert.That(C.RadTI.InvokeCommand("R-GenerateGCode"), Is.True, "two points make a profile");
                Assert.That(C.RadPC.MainPath.BlockCount, Is.GreaterThan(2), "the ring program is open");
                bool Spindle = false;
                // Null runs the ring program that R-GenerateGCode just opened; Spindle latches any
                // sighting of P2.
                Assert.That(RunProgram(null, () => Spindle |= (Out & IOPin.P2) != 0), Is.True, "the ring program runs to its end");
                Assert.That(Spindle && (Out & IOPin.P2) == 0, Is.True, "its codes turn the spindle on, then off");
            }
        }

        [TestFixture]
        public class Sewing : Fixture
        {
            protected override string Machine { get { return "sewing"; } }
            protected override void FillProfile() { Set("Sewing", "ZDelay", "100"); }

            /// <summary>Axis 2 is the needle, one turn a unit: the cut turns it once with the cutter on.</summary>
            [Test]
            public void AThreadCutSwitchesTheCutterForOneNeedleTurn()
            {
                Ready();
                Assert.That(C.RadTI.InvokeCommand("SW-Cut"), Is.True, "cut");
                // The needle axis 2 must pass 0.9 while the cutter P1 is on.
                Assert.That(Pump(() => (Out & IOPin.P1) != 0 && Loc(2) > 0.9), Is.True, "cutter on, needle turning " + Loc(2));
                // It must then stand within 0.01 of 0 with the cutter off and Run at 0.
                Assert.That(Pump(() => (Out & IOPin.P1) == 0 && Math.Abs(Loc(2)) < 0.01 && C.RadPC.Status.Run == 0), Is.True, "cutter off, needle at 0 " + Loc(2));
            }

            [Test]
            public void TheFrameTracesTheProgramsRectangle()
            {
                Ready();
                // The program is written to a temp file and loaded through RecentFileName and
                // OpenRecentFile, so it is open but not run when SW-Frame starts.
                string Name = Path.Combine(Path.GetTempPath(), "galnevia-sewing-frame.nc");
                File.WriteAllText(Name, "G90 G1 X20 Y10 F1200\nM30\n");
                C.RecentFileName = Name;
                C.RadTI.InvokeCommand("OpenRecentFile");
                Assert.That(C.RadTI.InvokeCommand("SW-Frame"), Is.True, "frame");
                bool Corner = false;
                // Corner latches once X and Y reach 20 and 10, the program's far corner; the wait
                // then ends only when the head is back at 0, 0 with Run at 0.
                Assert.That(Pump(() => { Corner |= Loc(0) > 19.98 && Loc(1) > 9.98; return Corner && Loc(0) < 0.01 && Loc(1) < 0.01 && C.RadPC.Status.Run == 0; }, 20000), Is.True, "X " + Loc(0) + " Y " + Loc(1));
            }
        }
    }
}
