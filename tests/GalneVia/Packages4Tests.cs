/*
 * Each package class fills a named test profile from a shipped one, restarts the controller on it
 * and checks outputs, analog levels and link values through a few helpers on the abstract base.
 * The base also holds one test, ProgramCodesSwitchAndTheRunGoesOn, which every derived class
 * inherits, so it runs once per package. Derived classes supply the profile names, the output that
 * M3 and M5 drive, the profile entries the run needs, and an optional BeforeRun step called just
 * before the program starts. Helpers read the shared controller C, so they only make sense after
 * Ready.
 */
using NUnit.Framework;
using JalreRio;
using GalneVia;
using Flag = DalleRa.Interface.Flag;
using IOPin = JalreRio.Driver.IOPin;
using Analog = JalreRio.Driver.Analog;

// Laser, laser X, foam injector and glass packages on their shipped profiles, driven as their buttons and program codes drive them, in simulation.
namespace Tests.GalneVia.Packages4Tests
{
    /// <summary>
    /// Base for the package fixtures; anything added here is inherited by, and runs under, all four
    /// packages.
    /// </summary>
    public abstract class Package : ControllerFixture
    {
        /// <summary>The output the program codes M3 (on) and M5 (off) of the profile switch.</summary>
        protected abstract IOPin CodePin { get; }
        /// <summary>
        /// Hook run after Ready and before the program starts; the laser packages use it to switch
        /// power on, since their cut refuses to start without it.
        /// </summary>
        protected virtual void BeforeRun() { }
        /// <summary>
        /// Writes a string value into a subkey of the test profile, creating the subkey if needed;
        /// callers that change settings after FillProfile follow it with Restart.
        /// </summary>
        protected void Set(string Key, string Name, string Value) { Profile.CreateSubKey(Key).SetValue(Name, Value); }
        /// <summary>
        /// Links the program codes M3 and M5 to the package's on and off commands, so a running
        /// program drives the package as its buttons do.
        /// </summary>
        protected void Codes(string On, string Off) { Set(@"GCode\M3", "Link", On); Set(@"GCode\M5", "Link", Off); }
        protected bool Invoke(string Link) { return C.RadTI.InvokeCommand(Link); }
        protected IOPin Out(IOPin Mask) { return C.RadPC.OutPort & Mask; }
        /// <summary>
        /// The Get call through the link's command refreshes its value before it is read; reading
        /// L.Value alone could return an older value.
        /// </summary>
        protected double Value(string Link) { var L = C.RadTI.GetLink(Link); L.Command.Method(L, Flag.Get); return L.Value; }
        protected double An(Analog A) { return C.RadPC.GetAnalog(A); }

        [Test]
        public void ProgramCodesSwitchAndTheRunGoesOn()
        {
            Ready();
            BeforeRun();
            // Moves to X5, switches on, moves to X10, switches off, moves to X15 and ends; the
            // output should be on only during the middle move.
            RunProgram("G90 G1 X5 F1200\nM3\nG1 X10\nM5\nG1 X15\nM30\n");
            // Both flags only ever turn true (|=), so one sample inside a window is enough and
            // later samples cannot clear it.
            bool On = false, Late = false;
            Assert.That(Pump(() =>
            {
                double X = C.RadPC.Axes[0].Location;
                // The windows 6..9 and 11..14 keep clear of the block ends at 5, 10 and 15, so the
                // exact moment the code switches does not matter.
                On |= Out(CodePin) != 0 && X > 6 && X < 9;
                Late |= Out(CodePin) != 0 && X > 11 && X < 14;
                // Stops polling once X is within 0.02 of 15 and no axis is running, which is the
                // end of the program.
                return X > 14.98 && C.RadPC.Status.Run == 0;
            }, 20000), Is.True, "run ends, X " + C.RadPC.Axes[0].Location);
            Assert.That(On, Is.True, "M3 switched the output on for the move");
            Assert.That(Late, Is.False, "M5 switched it off for the next move");
        }
    }

    public class Laser : Package
    {
        protected override string ProfileName { get { return "NUnitPackages4Laser"; } }
        protected override string Shipped { get { return "laser"; } }
        protected override IOPin CodePin { get { return IOPin.P3; } }
        protected override void BeforeRun() { Invoke("L-Power,1"); }
        protected override void FillProfile() { Codes("L-Cut,1", "L-Cut,0"); }

        [Test]
        public void PowerSetsTheLevelCutAndPulseSwitchTheOutputs()
        {
            Ready();
            // The level is entered in percent: 40 here, read back as 0.4 on Analog1 once power is
            // on.
            Assert.That(C.RadTI.InvokeCommand("L-PowerFeed", true, Flag.Set, 40.0), Is.True, "level entered in percent");
            // Cut with power off is refused, so the call returns false.
            Assert.That(Invoke("L-Cut,1"), Is.False, "no cut without power");
            Assert.That(Invoke("L-Power,1"), Is.True, "power on");
            Assert.That(An(Analog.Analog1), Is.EqualTo(0.4).Within(1e-4), "40 % on the analog output");
            Assert.That(Invoke("L-Cut,1"), Is.True, "cut on");
            Assert.That(Out(IOPin.P3 | IOPin.P4), Is.EqualTo(IOPin.P3 | IOPin.P4), "cut and gases outputs on");
            Assert.That(Invoke("L-Cut,0"), Is.True, "cut off");
            // TickCount is taken before the pulse starts, so the measured time covers the whole
            // pulse.
            int Start = System.Environment.TickCount;
            Assert.That(Invoke("L-Pulse"), Is.True, "pulse");
            Assert.That(Out(IOPin.P3), Is.EqualTo(IOPin.P3), "pulse switches the cut output on");
            Assert.That(Pump(() => Out(IOPin.P3) == 0, 3000), Is.True, "the pulse ends");
            // Checked against 90 rather than 100 to allow for tick resolution.
            Assert.That(System.Environment.TickCount - Start, Is.GreaterThanOrEqualTo(90), "after the 100 ms period");
            Assert.That(Invoke("L-Power,0"), Is.True, "power off");
            Assert.That(An(Analog.Analog1), Is.EqualTo(0), "power off zeroes the level");
            // With power off only the gas output saved in the profile stays on: P5 on, P6 off.
            Assert.That(Out(IOPin.P5 | IOPin.P6), Is.EqualTo(IOPin.P5), "the saved gas 1 (slot 5) on its own output");
            // Setting gas slot 6 should move the gas output from P5 to P6, both checked in one
            // assertion.
            Assert.That(C.RadTI.InvokeCommand("L-Gas,6", true, Flag.Set, 1.0) && Out(IOPin.P5 | IOPin.P6) == IOPin.P6, Is.True, "gas 2 (slot 6) in its place");
        }

        [Test]
        public void OptimizedTheCutPowerFollowsTheSpeed()
        {
            // The profile change only takes effect after Restart re-reads the profile.
            Set("Laser", "OptimizeCut", "True");
            Restart();
            Ready();
            Invoke("L-Power,1");
            // Halving the velocity factor halves the feed, which with OptimizeCut should halve the
            // cut power level.
            C.RadPC.VelocityFactor = 0.5f;
            RunProgram("G90 G1 X5 F1200\nM3\nG1 X30 E16384\nM5\nM30\n");
            double Level = -1;
            Assert.That(Pump(() =>
            {
                double X = C.RadPC.Axes[0].Location;
                // Samples the second analog output while X is between 15 and 20, mid-move; the
                // last sample taken is the one checked.
                if (X > 15 && X < 20) Level = An(Analog.Analog2);
                return X > 29.98 && C.RadPC.Status.Run == 0;
            }, 20000), Is.True, "run ends, X " + C.RadPC.Axes[0].Location);
            // Expected 0.25 is half the 0.5 the message gives for the E word, matching the 0.5
            // velocity factor.
            Assert.That(Level, Is.EqualTo(0.25).Within(0.02), "at half the feed, half the E word's 0.5");
        }
    }

    public class LaserX : Package
    {
        protected override string ProfileName { get { return "NUnitPackages4LaserX"; } }
        protected override string Shipped { get { return "laserx"; } }
        protected override IOPin CodePin { get { return IOPin.P10; } }
        protected override void BeforeRun() { Invoke("LX-Power,1"); }
        protected override void FillProfile() { Codes("LX-Cut,1", "LX-Cut,0"); }

        [Test]
        public void PowerWritesTheLevelAsABinaryWordAndAnAnalogValue()
        {
            Ready();
            Assert.That(C.RadTI.InvokeCommand("LX-PowerFeed", true, Flag.Set, 0.6), Is.True, "level entered as a fraction");
            Assert.That(Invoke("LX-Power,1"), Is.True, "power on");
            // 0.6 of 255 is 153, binary 10011001, whose set bits from the lowest are the first,
            // fourth, fifth and eighth of the word, matching P1, P4, P5 and P8; P9 is the power
            // pin, and the mask covers the nine low bits.
            Assert.That(Out((IOPin)0x1FF), Is.EqualTo(IOPin.P1 | IOPin.P4 | IOPin.P5 | IOPin.P8 | IOPin.P9), "0.6 of 255 = 153 on bits 1..8, and the power pin");
            Assert.That(An(Analog.Analog1), Is.EqualTo(0.6).Within(1e-4), "analog power level");
            Assert.That(Invoke("LX-Power,0"), Is.True, "power off");
            Assert.That(Out((IOPin)0x1FF), Is.EqualTo((IOPin)0), "power off clears the word and the power pin");
        }

        [Test]
        public void WithAPreCutDelayTheProgramsCutOffStillSwitchesTheCut()
        {
            // Runs the shared program test directly after a restart with a 100 pre-cut delay, so
            // the same M3/M5 checks must hold with the delay in place.
            Set("Laser", "PreCutDelay", "100");
            Restart();
            ProgramCodesSwitchAndTheRunGoesOn();
        }

        [Test]
        public void PowerDrivesThePowerPinWithoutBinaryPinsAndItsReleaseClearsIt()
        {
            // Removing the eight PowerBit pin entries leaves only the power pin, so the level can
            // only show on the analog output.
            for (int i = 1; i <= 8; i++) Profile.DeleteSubKeyTree(@"Pins\PowerBit" + i);
            Restart();
            Ready();
            Assert.That(Invoke("LX-Power,1") && Out(IOPin.P9) != 0, Is.True, "power pin on");
            // Flag.Up is the button's release; it should clear both the power pin and the analog
            // level.
            C.RadTI.InvokeCommand("LX-Power,1", true, Flag.Up);
            Assert.That(Out(IOPin.P9), Is.EqualTo((IOPin)0), "the release switches it off");
            Assert.That(An(Analog.Analog1), Is.EqualTo(0), "and the level");
        }
    }

    public class FoamInjector : Package
    {
        protected override string ProfileName { get { return "NUnitPackages4FoamInjector"; } }
        protected override string Shipped { get { return "foaminjector"; } }
        protected override IOPin CodePin { get { return IOPin.P1; } }
        protected override void FillProfile()
        {
            // Short washing and drying times keep each cleaning phase within the 2000 the test
            // gives Pump.
            Set("FoamInjector", "WashingTime", "300"); Set("FoamInjector", "DryingTime", "300");
            Codes("FI-Inject,1", "FI-Inject,0");
        }

        [Test]
        public void CleanWashesThenDriesThenStops()
        {
            Ready();
            Assert.That(Invoke("FI-Clean"), Is.True, "clean at the clean location");
            Assert.That(Pump(() => Out(IOPin.P3) != 0, 2000), Is.True, "washing starts");
            // Masked to the six low outputs; the message names them inject, mixer, cleaner and air
            // on, pumps off.
            Assert.That(Out((IOPin)0x3F), Is.EqualTo(IOPin.P1 | IOPin.P2 | IOPin.P3 | IOPin.P4), "inject, mixer, cleaner and air on, pumps off");
            // Washing ends when the cleaner output P3 drops; drying then keeps inject, mixer and
            // air on.
            Assert.That(Pump(() => Out(IOPin.P3) == 0, 2000), Is.True, "washing ends");
            Assert.That(Out((IOPin)0x3F), Is.EqualTo(IOPin.P1 | IOPin.P2 | IOPin.P4), "drying with air");
            Assert.That(Pump(() => Out((IOPin)0x3F) == 0, 2000), Is.True, "all off after drying");
        }

        [TestCase("FI-Inject", IOPin.P1)]
        [TestCase("FI-Mix", IOPin.P2 | IOPin.P5 | IOPin.P6)]
        public void ToggleFollowsTheOutputs(string Name, IOPin Pins)
        {
            Ready();
            Assert.That(Invoke(Name + ",2"), Is.True, Name + " toggled on");
            Assert.That(Out(Pins), Is.EqualTo(Pins), Name + " outputs on");
            Assert.That(Value(Name), Is.EqualTo(1), Name + " reads on");
            Assert.That(Invoke(Name + ",2"), Is.True, Name + " toggled off");
            Assert.That(Out(Pins), Is.EqualTo((IOPin)0), Name + " outputs off");
            Assert.That(Value(Name), Is.EqualTo(0), Name + " reads off");
        }
    }

    public class Glass : Package
    {
        protected override string ProfileName { get { return "NUnitPackages4Glass"; } }
        protected override string Shipped { get { return "glass"; } }
        protected override IOPin CodePin { get { return IOPin.P1; } }
        /// <summary>
        /// Sets the profile's Z axis delay; the head tests below check outputs right after each
        /// call returns.
        /// </summary>
        protected override void FillProfile() { Set("Glass", "ZAxisDelay", "200"); }

        [Test]
        public void CuttingHeadGoesDownWithOilAndPressure()
        {
            Ready();
            Assert.That(Invoke("G-ZAxis,1"), Is.True, "head down");
            // Head 1 is P1 and oil is P3; P2, the second head, stays off in normal cutting.
            Assert.That(Out((IOPin)0x07), Is.EqualTo(IOPin.P1 | IOPin.P3), "head 1 and oil");
            Assert.That(An(Analog.Analog1), Is.EqualTo(0.6).Within(1e-4), "60 % pressure");
            Assert.That(Invoke("G-ZAxis,0"), Is.True, "head up");
            Assert.That(Out((IOPin)0x07), Is.EqualTo((IOPin)0), "head and oil off");
            Assert.That(An(Analog.Analog1), Is.EqualTo(0), "no pressure");
        }

        [Test]
        public void StoppingTheLoaderEndsItsSequence()
        {
            Ready();
            // The loader's up sequence runs on the controller timer, so TimerAlive shows it
            // running and its stop must clear it.
            Assert.That(Invoke("G-Loader,1") && C.RadPC.TimerAlive, Is.True, "the up sequence runs");
            Assert.That(Invoke("G-Loader,0"), Is.True, "stop");
            Assert.That(C.RadPC.TimerAlive, Is.False, "the sequence ends");
        }

        [Test]
        public void PeelingUsesTheSecondHeadAtItsOffset()
        {
            Ready();
            double X = C.RadPC.Axes[0].Location;
            Assert.That(Invoke("G-Peeling"), Is.True, "peeling on");
            // The second head sits 10 off the first, so peeling shifts X by 10; Abs allows either
            // direction.
            Assert.That(System.Math.Abs(C.RadPC.Axes[0].Location - X), Is.EqualTo(10).Within(1e-6), "X shifted by the peeling offset");
            Invoke("G-ZAxis,1");
            Assert.That(Out((IOPin)0x07), Is.EqualTo(IOPin.P2), "head 2 only");
            // Peeling uses head 2 without pressure, unlike head 1 in the cutting test above.
            Assert.That(An(Analog.Analog1), Is.EqualTo(0), "no pressure while peeling");
        }

        /// <summary>The profile's Capture (the simulator's touch) plays the laser sensor seeing the edge after 5 mm of search.</summary>
        bool Edge(int Axis)
        {
            // Waits for the scan's search jog on this axis while no program run is active, then
            // lets it travel 5 past where it was seen.
            Axis A = C.RadPC.Axes[Axis];
            bool Ok = Pump(() => (C.RadPC.Status.Jog & A.Mask) != 0 && C.RadPC.Status.Run == 0, 10000);
            double From = A.Location;
            // The 5 is measured in the positive direction only; &= still runs this Pump even if
            // the first wait failed.
            Ok &= Pump(() => A.Location > From + 5, 10000);
            Invoke("Capture");
            // After Capture the search jog must stop; && skips this wait if an earlier step
            // already failed.
            return Ok && Pump(() => C.RadPC.Status.Jog == 0, 5000);
        }

        [Test]
        public void ScanFindsTheCornerAndTheRotation()
        {
            Ready();
            // Opens without running a 100 by 50 rectangle from the origin, which the scan uses as
            // the glass outline.
            OpenProgram("G90 G1 X0 Y0 F1200\nG1 X100\nG1 Y50\nG1 X0\nG1 Y0\nM30\n");
            Assert.That(Invoke("G-AlignGlass"), Is.True, "scan");
            Assert.That(Edge(0), Is.True, "first edge, searched along X");
            Assert.That(Edge(1), Is.True, "second edge, searched along Y");
            Assert.That(Edge(1), Is.True, "third edge, searched along Y further on");
            // The angle stays zero until the scan has computed it, so the wait is on a nonzero
            // value and no run.
            Assert.That(Pump(() => Value("G-RotationAngle") != 0 && C.RadPC.Status.Run == 0, 10000), Is.True, "rotation found");
            Assert.That(Value("G-RotationAngle"), Is.InRange(1.0, 45.0), "the second edge rises along X");
            // The corner lands in Reference[0], and X must end within 0.02 of it.
            Assert.That(C.RadPC.MainPath.Reference[0], Is.GreaterThan(1), "corner beyond the first edge's start");
            Assert.That(C.RadPC.Axes[0].Location, Is.EqualTo(C.RadPC.MainPath.Reference[0]).Within(0.02), "at the found corner");
        }
    }
}
