/*
 * Runs the injector, hot wire, laser PC, simple laser, fast cut and misc packages in simulation.
 * Packages2Fixture derives each fixture's profile name and shipped profile from its Machine. It
 * writes Machine onto the profile, then lets Fill add package settings through Set.
 * CodesSwitchAndWait runs CodeProgram and checks three things: M4 switches a given output on, the
 * run holds at X5, and M3 switches the output off before the end at X15. The injector, hot wire
 * and simple laser tests share it, each with its own pin.
 */
using System;
using System.IO;
using Microsoft.Win32;
using NUnit.Framework;
using JalreRio;
using DalleRa;
using Flag = DalleRa.Interface.Flag;

namespace Tests.GalneVia
{
    /// <summary>The injector, hot wire, laser PC, misc, simple laser and fast cut packages on the Simulator, each on its shipped profile.</summary>
    public abstract class Packages2Fixture : ControllerFixture
    {
        /// <summary>
        /// Machine name, used for the profile name, the shipped profile and the profile's Machine
        /// value.
        /// </summary>
        protected abstract string Machine { get; }
        protected override string ProfileName { get { return "NUnitPackages2" + Machine; } }
        protected override string Shipped { get { return Machine; } }
        /// <summary>
        /// Writes each "Name=Value" into the subkey Key. The name ends at the first '=' and the
        /// value is everything after it, so a value may itself hold '='.
        /// </summary>
        protected void Set(string Key, params string[] Values)
        {
            RegistryKey K = Profile.CreateSubKey(Key);
            foreach (string V in Values) K.SetValue(V.Split('=')[0], V.Substring(V.IndexOf('=') + 1));
        }
        protected override void FillProfile()
        {
            // Machine is written before Fill, so package settings are added after it.
            Profile.SetValue("Machine", Machine);
            Fill();
        }
        protected abstract void Fill();

        /// <summary>
        /// True if any pin in the mask is on.
        /// </summary>
        protected bool On(Driver.IOPin Pin) { return (C.RadPC.OutPort & Pin) != 0; }
        protected double X { get { return C.RadPC.Axes[0].Location; } }

        /// <summary>
        /// Moves to X5, where M4 switches the package output on. It then moves to X10, M3 switches
        /// the output off, and it moves to X15 and ends.
        /// </summary>
        protected const string CodeProgram = "G90 G1 X5 F1200\nM4\nG1 X10\nM3\nG1 X15\nM30\n";
        /// <summary>The program waits at M4 with the output on, and ends with it off.</summary>
        protected void CodesSwitchAndWait(Driver.IOPin Pin)
        {
            Ready();
            RunProgram(CodeProgram);
            // The output is polled first; once it is on, X must still be 5, so the program waits
            // at M4 rather than moving on.
            Assert.That(Pump(() => On(Pin)), Is.True, "M4 switches the output on");
            Assert.That(X, Is.EqualTo(5).Within(0.02), "waits at M4");
            // 20 s are allowed for the rest of the program.
            Assert.That(Pump(() => Math.Abs(X - 15) < 0.02 && C.RadPC.Status.Run == 0, 20000), Is.True, "runs to its end: X " + X);
            Assert.That(On(Pin), Is.False, "M3 switches the output off");
        }
    }

    public class Packages2Tests
    {
        [TestFixture]
        public class Injector : Packages2Fixture
        {
            protected override string Machine { get { return "injector"; } }
            protected override void Fill()
            {
                // 300 ms each for the inject and post-inject times.
                Set("Injector", "InjectTime=300", "PostInjectTime=300");
            }

            [Test]
            public void TheProgramCodesInjectAndWait() { CodesSwitchAndWait(Driver.IOPin.P3); }

            [Test]
            public void ManualInjectKeepsTheProgramFromInjecting()
            {
                Ready();
                // Manual inject is on, so the program's M4 must not set P3.
                Assert.That(C.RadTI.InvokeCommand("I-ManualInject,1"), Is.True, "manual inject");
                RunProgram(CodeProgram);
                Assert.That(Pump(() => Math.Abs(X - 15) < 0.02 && C.RadPC.Status.Run == 0, 20000), Is.True, "runs to its end: X " + X);
                Assert.That(On(Driver.IOPin.P3), Is.False, "inject stays off");
            }

            [Test]
            public void ZFreeSwitchedOnDrivesItsDirection()
            {
                Ready();
                // The value 1.0 switches Z free on and must set P5 without P6; 0.0 clears both.
                Assert.That(C.RadTI.InvokeCommand("I-ZFree,1", true, Flag.Set, 1.0) && On(Driver.IOPin.P5) && !On(Driver.IOPin.P6), Is.True, "on drives Z up");
                Assert.That(C.RadTI.InvokeCommand("I-ZFree,1", true, Flag.Set, 0.0) && !On(Driver.IOPin.P5 | Driver.IOPin.P6), Is.True, "off releases it");
            }
        }

        [TestFixture]
        public class HotWire : Packages2Fixture
        {
            protected override string Machine { get { return "hotwire"; } }
            protected override void Fill()
            {
                Set("HotWire", "HotWireTime=300");
            }

            [Test]
            public void TheProgramCodesHeatTheWireAndWait() { CodesSwitchAndWait(Driver.IOPin.P3); }

            /// <summary>
            /// On this fresh profile, the keyboard entry at 1024 | Return must already name
            /// H-HotWire.
            /// </summary>
            [Test]
            public void ThePackagesKeysWorkFromTheFirstStart() { Assert.That(C.Keyboard[1024 | (int)System.Windows.Forms.Keys.Return].Command.Name, Is.EqualTo("H-HotWire")); }

            [Test]
            public void WithASensorTheRunGoesOnWhenTheSensorAnswers()
            {
                Interface.Link S = C.RadTI.GetLink("H-HotWireSensorPin,2");
                // Setting the sensor pin link to input 2 makes the wire wait for that input
                // instead of for HotWireTime.
                S.Command.Method(S, Flag.Set);
                Ready();
                RunProgram(CodeProgram);
                Assert.That(Pump(() => On(Driver.IOPin.P3)), Is.True, "wire on");
                // 600 ms is twice the 300 ms HotWireTime, so a timed wait would have ended by now.
                Pump(() => false, 600);
                Assert.That(X, Is.EqualTo(5).Within(0.02), "waits for the sensor, not the time");
                // Simulates input P2 answering; it is reset afterwards so the simulated input does
                // not stay set.
                C.RadPC.InPortSimulator = Driver.IOPin.P2;
                Assert.That(Pump(() => Math.Abs(X - 15) < 0.02 && C.RadPC.Status.Run == 0, 20000), Is.True, "runs to its end: X " + X);
                C.RadPC.InPortSimulator = Driver.IOPin.None;
            }
        }

        [TestFixture]
        public class LaserPC : Packages2Fixture
        {
            protected override string Machine { get { return "laserpc"; } }
            protected override void Fill() { }

            [Test]
            public void PowerSwitchesThePowerPinAndTheAnalogLevel()
            {
                Ready();
                Assert.That(C.RadTI.InvokeCommand("LPC-Power,1"), Is.True, "power enabled");
                // 50 % power shows as 0.5 on Analog1, with P3 on.
                Assert.That(Pump(() => On(Driver.IOPin.P3) && Math.Abs(C.RadPC.GetAnalog(Driver.Analog.Analog1) - 0.5) < 0.01), Is.True, "power on at 50 %: " + C.RadPC.OutPort + " " + C.RadPC.GetAnalog(Driver.Analog.Analog1));
                C.RadTI.InvokeCommand("LPC-Power,0");
                Assert.That(Pump(() => !On(Driver.IOPin.P3) && C.RadPC.GetAnalog(Driver.Analog.Analog1) == 0), Is.True, "power off");
            }
        }

        [TestFixture]
        public class SimpleLaser : Packages2Fixture
        {
            protected override string Machine { get { return "simplelaser"; } }
            protected override void Fill() { }

            [Test]
            public void WithPowerOnTheProgramCodesCutAndWait()
            {
                Ready();
                // L-Power sets P3; the program's M-codes then drive the cut pin P4.
                Assert.That(C.RadTI.InvokeCommand("L-Power,1"), Is.True, "power");
                Assert.That(On(Driver.IOPin.P3), Is.True, "power pin");
                CodesSwitchAndWait(Driver.IOPin.P4);
            }

            [Test]
            public void CutAndPulseNeedPowerAndAPulseEndsByItself()
            {
                Ready();
                // || stops at the first True, so this passes only when both commands refuse.
                Assert.That(C.RadTI.InvokeCommand("L-Cut,1") || C.RadTI.InvokeCommand("L-Pulse"), Is.False, "refused without power");
                C.RadTI.InvokeCommand("L-Power,1");
                Assert.That(C.RadTI.InvokeCommand("L-Pulse") && On(Driver.IOPin.P4), Is.True, "pulse on");
                // No release is sent; the pulse clears P4 on its own.
                Assert.That(Pump(() => !On(Driver.IOPin.P4)), Is.True, "pulse ends");
            }

            [Test]
            public void ReleasingPowerSwitchesThePowerPinOff()
            {
                Ready();
                Assert.That(C.RadTI.InvokeCommand("L-Power,1") && On(Driver.IOPin.P3), Is.True, "power pin on");
                // Flag.Up is the key's release, which must clear the power pin.
                C.RadTI.InvokeCommand("L-Power,1", true, Flag.Up);
                Assert.That(On(Driver.IOPin.P3), Is.False, "power pin off");
            }
        }

        [TestFixture]
        public class FastCut : Packages2Fixture
        {
            protected override string Machine { get { return "fastcut"; } }
            protected override void Fill() { }

            [Test]
            public void CutSwitchesItsPinUnlessCuttingIsDisabled()
            {
                Ready();
                Assert.That(C.RadTI.InvokeCommand("FC-Cut,2"), Is.True, "cut");
                Assert.That(On(Driver.IOPin.P3), Is.True, "cut on");
                // Disabling cutting also switches off a cut that is already on.
                C.RadTI.InvokeCommand("FC-CutEnabled,0");
                Assert.That(On(Driver.IOPin.P3), Is.False, "disabling cuts off");
                Assert.That(C.RadTI.InvokeCommand("FC-Cut,1"), Is.False, "refused while disabled");
            }
        }

        [TestFixture]
        public class Misc : Packages2Fixture
        {
            protected override string Machine { get { return "misc"; } }
            protected override void Fill() { Set("Misc", "Velocity=200"); }

            [Test]
            public void TheToothProgramTurnsTheToothAxisOneRound()
            {
                // No Ready call here; the test first waits for the tooth program's blocks to
                // appear on the main path.
                Assert.That(Pump(() => C.RadPC.MainPath.BlockCount > 0), Is.True, "tooth program built");
                Assert.That(Pump(() => Enabled("M-ToothCount")), Is.True, "the tooth settings are offered while the drives have power");
                bool Ran = false;
                // Ran latches after the first accepted Run, so || keeps Run from being invoked
                // again on later polls.
                Assert.That(Pump(() => Ran = Ran || C.RadTI.InvokeCommand("Run,1")), Is.True, "Run enabled");
                // Axis 1 (C) past 359.9 means one full round.
                Assert.That(Pump(() => C.RadPC.Axes[1].Location > 359.9, 30000), Is.True, "C " + C.RadPC.Axes[1].Location);
                Assert.That(Pump(() => C.RadPC.Status.Run == 0 && C.RadPC.MainPath.Status == ToolPath.Statuses.End, 30000), Is.True, "to its end");
            }

            [Test]
            public void EachRoundOfANewToothCountTurnsOnByAFullTurn()
            {
                Assert.That(Pump(() => C.RadPC.MainPath.BlockCount > 0), Is.True, "tooth program built");
                // Sets each value through its link with Flag.Set, as the screen does.
                foreach (string V in new[] { "M-RoundCount=2", "M-ToothCount=20" })
                {
                    Interface.Link L = C.RadTI.GetLink(V.Split('=')[0]);
                    L.Value = double.Parse(V.Split('=')[1]);
                    L.Command.Method(L, Flag.Set);
                }
                ToolPath P = C.RadPC.MainPath;
                double[] CAt = new double[P.BlockCount];
                // Blocks are one-based, so block i fills CAt[i-1] with its axis 1 location.
                for (int i = 1; i <= P.BlockCount; i++) CAt[i - 1] = P.BlockArray[i].Location[1];
                Assert.That(CAt, Is.Ordered, "C never turns back");
                // With 20 teeth the first tooth is at 360/20 = 18, and two more full rounds add
                // 720, so the program ends at 738.
                Assert.That(CAt[CAt.Length - 1], Is.EqualTo(360.0 / 20 + 2 * 360).Within(1e-6), "two rounds on from the first tooth");
            }
        }
    }
}
