/*
 * Runs the cloth, cutter, multihead, waterjet and eurocnc packages in simulation, each nested
 * fixture on its own profile name. The abstract Package base turns each fixture's Values strings
 * into registry values on its profile and provides On, which tests output pins. The tests invoke
 * package commands by name, or press and release their links. They then poll the output port and
 * axis locations until the expected state appears or a time limit passes.
 */
using System;
using NUnit.Framework;
using JalreRio;
using DalleRa;
using GalneVia;
using Flag = DalleRa.Interface.Flag;
using P = JalreRio.Driver.IOPin;

namespace Tests.GalneVia
{
    /// <summary>Packages cloth, cutter (and multihead), waterjet and eurocnc, each on its shipped profile (multihead on its own), in simulation.</summary>
    public class Packages1Tests
    {
        public abstract class Package : ControllerFixture
        {
            /// <summary>
            /// Registry values for the profile, written by FillProfile in the "Key\Sub:Name=Value"
            /// form.
            /// </summary>
            protected abstract string[] Values { get; }
            protected override void FillProfile()
            {
                // "Key\Sub:Name=Value", or "Name=Value" on the profile itself
                foreach (string V in Values)
                {
                    // The first ':' ends the key path. "General\Axis0:MaxCourse=20" gives K
                    // "General\Axis0" and writes MaxCourse = "20" there. "Machine=cutter
                    // multihead" has no colon, so K is empty and Machine is set on the profile
                    // itself. The value starts after the first '=' of NV.
                    string K = V.Contains(":") ? V.Substring(0, V.IndexOf(':')) : "", NV = V.Substring(K.Length == 0 ? 0 : K.Length + 1);
                    (K.Length == 0 ? Profile : Profile.CreateSubKey(K)).SetValue(NV.Substring(0, NV.IndexOf('=')), NV.Substring(NV.IndexOf('=') + 1));
                }
            }
            /// <summary>
            /// True if any pin in the mask is on, so On(P1 | P5) is false only when both are off.
            /// </summary>
            protected bool On(P Pin) { return (C.RadPC.OutPort & Pin) != 0; }
        }

        [TestFixture]
        public class Cloth : Package
        {
            protected override string ProfileName { get { return "NUnitPackages1Cloth"; } }
            protected override string Shipped { get { return "cloth"; } }
            /// <summary>
            /// MaxCourse=20 on axis 0 sets where the X sweep must end.
            /// </summary>
            protected override string[] Values { get { return new[] { @"Cloth:C-HolderDelay=100", @"Cloth:C-ZDelay=100", @"General\Axis0:MaxCourse=20" }; } }

            /// <summary>The pass with a program loaded: Feed is offered (the drives have power), the cut path ends where it ends.</summary>
            [TestCase(false)]
            [TestCase(true)]
            public void ACutterPassClampsLowersZAndSweepsX(bool Program)
            {
                Ready();
                if (Program)
                {
                    // With a program loaded, the pass must still run on its own without starting
                    // that program.
                    OpenProgram("G90 G1 X5 F600\nG1 X0\nM30\n");
                    Assert.That(Enabled("C-Feeder,X"), Is.True, "Feed offered: the drives have power");
                }
                // Both latches once the holder (P1) and Z (P5) have been seen on together; the
                // poll then waits for the run to end with both off.
                bool Both = false;
                Assert.That(C.RadTI.InvokeCommand("C-Cutter,X"), Is.True, "C-Cutter enabled");
                Assert.That(Pump(() => (Both |= On(P.P1) && On(P.P5)) && C.RadPC.Status.Run == 0 && !On(P.P1 | P.P5), 20000), Is.True,
                    "holder and Z on during the pass, both off after, X " + C.RadPC.Axes[0].Location);
                // Waits 1.5 s doing nothing, so that a program start after the pass would show in
                // the next check.
                Pump(() => false, 1500);
                Assert.That(C.RadPC.Status.Run == 0 && C.RadPC.MainPath.Status != ToolPath.Statuses.Middle && C.RadPC.MainPath.Status != ToolPath.Statuses.End && !C.RadPC.TimerAlive, Is.True, "the loaded program does not start");
                // 20 is the MaxCourse set on axis 0 in Values.
                Assert.That(C.RadPC.Axes[0].Location, Is.EqualTo(20).Within(0.02), "swept to the far end");
                Assert.That(C.RadPC.Axes[2].Location, Is.EqualTo(90).Within(0.02), "axis 2 at 90");
            }

            [Test]
            public void ReleasingZLiftsIt()
            {
                Ready();
                Interface.Link L = C.RadTI.GetLink("C-Z,1");
                // Down and Up are a key's press and release; Z follows the key and is down while
                // it is held.
                L.Command.Method(L, Flag.Down);
                Assert.That(On(P.P5), Is.True, "Z down");
                L.Command.Method(L, Flag.Up);
                Assert.That(On(P.P5), Is.False, "Z lifted");
            }

            [Test]
            public void TheHolderKeepsXFromJogging()
            {
                Ready();
                Assert.That(C.RadTI.InvokeCommand("C-Holder,1") && On(P.P1), Is.True, "holder on");
                Assert.That(Enabled("Jog,X"), Is.False, "no X jog while clamped");
                Assert.That(C.RadTI.InvokeCommand("C-Holder,0") && !On(P.P1), Is.True, "holder off");
                Assert.That(Enabled("Jog,X"), Is.True, "X jog again");
            }
        }

        [TestFixture]
        public class Cutter : Package
        {
            protected override string ProfileName { get { return "NUnitPackages1Cutter"; } }
            protected override string Shipped { get { return "cutter"; } }
            protected override string[] Values { get { return new[] { @"Cutter:CutTime=300" }; } }

            [Test]
            public void AnMCodeCutsWithItsPreCutAndCutTimes()
            {
                Ready();
                // M4 starts the cut sequence and M3 stops it; the moves around them let the phase
                // times be measured.
                RunProgram("G90 G1 X1 F600\nM4\nG1 X2\nM3\nG1 X3\nM30\n");
                int Pre = 0, Cut = 0, Moved = 0;
                Assert.That(Pump(() =>
                {
                    // Records the first tick at which each phase is seen: P2 alone is the pre-cut,
                    // P1 alone the cut, and X past 1.05 the move to X2.
                    int T = Environment.TickCount;
                    if (Pre == 0 && On(P.P2) && !On(P.P1)) Pre = T;
                    if (Cut == 0 && On(P.P1) && !On(P.P2)) Cut = T;
                    if (Moved == 0 && C.RadPC.Axes[0].Location > 1.05) { Moved = T; Assert.That(On(P.P1), Is.True, "cutting while moving to X2"); }
                    return C.RadPC.Status.Run == 0 && C.RadPC.Axes[0].Location > 2.99;
                }, 20000), Is.True, "runs to its end");
                Assert.That(Pre != 0 && Cut != 0 && Moved != 0, Is.True, "pre-cut, then cut, then the move");
                // The pre-cut must last at least 250 ms and end within 1 s.
                Assert.That(Cut - Pre, Is.InRange(250, 1000), "pre-cut time");
                // 550 ms is the 250 ms pre-cut plus the 300 ms CutTime from Values.
                Assert.That(Moved - Pre, Is.GreaterThanOrEqualTo(550), "pre-cut plus cut time");
                Assert.That(On(P.P1 | P.P2), Is.False, "M3 cuts off");
            }
        }

        [TestFixture]
        public class MultiHead : Package
        {
            protected override string ProfileName { get { return "NUnitPackages1MultiHead"; } }
            /// <summary>
            /// Cut1 and Cut2 are linked to C-CutPin with 1 and 2, and SelectedHead starts at 2.
            /// </summary>
            protected override string[] Values { get { return new[] { "Machine=cutter multihead", @"Pins\Cut1:Link=C-CutPin,1", @"Pins\Cut2:Link=C-CutPin,2",
                @"Cutter:SelectedHead=2" }; } }

            [Test]
            public void TheCutSwitchesTheSelectedHeadsPin()
            {
                Ready();
                // C-Cut,2 toggles: the first call sets the selected head's pin, P2 for head 2, and
                // the second call clears it.
                Assert.That(C.RadTI.InvokeCommand("C-Cut,2") && On(P.P2) && !On(P.P1), Is.True, "head 2 cuts " + C.RadPC.OutPort);
                Assert.That(C.RadTI.InvokeCommand("C-Cut,2") && !On(P.P2), Is.True, "and stops");
                Assert.That(C.RadTI.InvokeCommand("C-SelectHead,1"), Is.True, "head 1 selected");
                // The same command now drives P1, since head 1 is selected.
                Assert.That(C.RadTI.InvokeCommand("C-Cut,2") && On(P.P1) && !On(P.P2), Is.True, "head 1 cuts " + C.RadPC.OutPort);
            }
        }

        [TestFixture]
        public class WaterJet : Package
        {
            protected override string ProfileName { get { return "NUnitPackages1WaterJet"; } }
            protected override string Shipped { get { return "waterjet"; } }
            protected override string[] Values { get { return new[] { @"WaterJet:CutTime=300" }; } }

            [Test]
            public void AnMCodeCutsWithPumpAndAbrasiveAndTheEndDropsThem()
            {
                Ready();
                // The pump is P4; enabling the abrasive leaves P6 off until a cut.
                Assert.That(C.RadTI.InvokeCommand("W-Pomp,2") && On(P.P4), Is.True, "pump on");
                Assert.That(C.RadTI.InvokeCommand("W-AbresiveEnabled,2") && !On(P.P6), Is.True, "abrasive enabled, off until the cut");
                RunProgram("G90 G1 X1 F600\nM4\nG1 X2\nM3\nG1 X3\nM30\n");
                int Cut = 0, Moved = 0;
                Assert.That(Pump(() =>
                {
                    // Cut is the first tick at which cut (P1) and abrasive (P6) are on together.
                    if (Cut == 0 && On(P.P1) && On(P.P6)) Cut = Environment.TickCount;
                    if (Moved == 0 && C.RadPC.Axes[0].Location > 1.05) { Moved = Environment.TickCount; Assert.That(On(P.P1 | P.P6), Is.True, "cutting while moving to X2"); }
                    return C.RadPC.Status.Run == 0 && C.RadPC.Axes[0].Location > 2.99;
                }, 20000), Is.True, "runs to its end");
                // CutTime is 300 ms; the move must wait at least 250 ms after the cut starts.
                Assert.That(Cut != 0 && Moved - Cut >= 250, Is.True, "the cut time before the move");
                // On of a mask is true while any pin in it is on, so this waits until all three
                // are off.
                Assert.That(Pump(() => !On(P.P1 | P.P4 | P.P6)), Is.True, "cut, pump and abrasive off at the end");
            }
        }

        [TestFixture]
        public class EuroCnc : Package
        {
            protected override string ProfileName { get { return "NUnitPackages1EuroCnc"; } }
            protected override string Shipped { get { return "eurocnc"; } }
            /// <summary>
            /// A jog step of 2, checked at the end of the test.
            /// </summary>
            protected override string[] Values { get { return new[] { @"General:eurocncJogStep=2" }; } }

            [Test]
            public void TheKeypadJogMovesAnAxisUntilReleasedOrByAStep()
            {
                Ready();
                Interface.Link L = C.RadTI.GetLink("eurocncJog,Y");
                Assert.That(Enabled("eurocncJog,Y"), Is.True, "enabled");
                // Held down, the jog runs until it is released.
                L.Command.Method(L, Flag.Down);
                Assert.That(Pump(() => C.RadPC.Axes[1].Location > 1), Is.True, "Y moves " + C.RadPC.Axes[1].Location);
                L.Command.Method(L, Flag.Up);
                Assert.That(Pump(() => C.RadPC.Status.Jog == 0), Is.True, "stops");
                double Y = C.RadPC.Axes[1].Location;
                // A press toggles the jog mode; the release is sent separately, as a key would
                // send it.
                C.RadTI.InvokeCommand("eurocncJogMode");
                C.RadTI.InvokeCommand("eurocncJogMode", true, Flag.Up);
                Assert.That(C.RadTI.InvokeCommand("eurocncJog,Y"), Is.True, "a step");
                // In step mode one press moves Y by exactly the eurocncJogStep of 2 from where it
                // stopped.
                Assert.That(Pump(() => Math.Abs(C.RadPC.Axes[1].Location - Y - 2) < 0.02 && C.RadPC.Status.Jog == 0), Is.True, "a step mode press, kept on the key's release, moves eurocncJogStep");
            }
        }
    }
}
