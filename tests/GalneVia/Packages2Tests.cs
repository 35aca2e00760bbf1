using System;
using System.IO;
using Microsoft.Win32;
using NUnit.Framework;
using JalreRio;
using DalleRa;
using Flag = DalleRa.Interface.Flag;

namespace Tests.GalneVia
{
    /// <summary>The injector, hot wire, laser PC, misc, simple laser and fast cut packages on the Simulator.</summary>
    public abstract class Packages2Fixture : ControllerFixture
    {
        protected abstract string Machine { get; }
        protected override string ProfileName { get { return "NUnitPackages2" + Machine; } }
        protected void Set(string Key, params string[] Values)
        {
            RegistryKey K = Profile.CreateSubKey(Key);
            foreach (string V in Values) K.SetValue(V.Split('=')[0], V.Substring(V.IndexOf('=') + 1));
        }
        /// <summary>An element of the screen, so the command's settings are read at Open.</summary>
        protected void Element(int i, string Type, string Link)
        {
            Set(@"Display\Tab1", "Enabled=True");
            Set(@"Display\Tab1\Element" + i, "Type=" + Type, "Link=" + Link, "Left=" + i, "Top=1", "Width=1", "Height=1", "Enabled=True");
        }
        protected override void FillProfile()
        {
            Profile.SetValue("Machine", Machine);
            Fill();
        }
        protected abstract void Fill();

        protected bool On(Driver.IOPin Pin) { return (C.RadPC.OutPort & Pin) != 0; }
        protected double X { get { return C.RadPC.Axes[0].Location; } }

        protected const string CodeProgram = "G90 G1 X5 F1200\nM4\nG1 X10\nM3\nG1 X15\nM30\n";
        /// <summary>The program waits at M4 with the output on, and ends with it off.</summary>
        protected void CodesSwitchAndWait(Driver.IOPin Pin)
        {
            Ready();
            RunProgram(CodeProgram);
            Assert.That(Pump(() => On(Pin)), Is.True, "M4 switches the output on");
            Assert.That(X, Is.EqualTo(5).Within(0.02), "waits at M4");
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
                Set(@"Pins\Inject", "Link=I-InjectPin,3");
                Set(@"GCode\M4", "Link=I-Inject,1");
                Set(@"GCode\M3", "Link=I-Inject,0");
                Set("Injector", "InjectTime=300", "PostInjectTime=300");
            }

            [Test]
            public void TheProgramCodesInjectAndWait() { CodesSwitchAndWait(Driver.IOPin.P3); }

            [Test]
            public void ManualInjectKeepsTheProgramFromInjecting()
            {
                Ready();
                Assert.That(C.RadTI.InvokeCommand("I-ManualInject,1"), Is.True, "manual inject");
                RunProgram(CodeProgram);
                Assert.That(Pump(() => Math.Abs(X - 15) < 0.02 && C.RadPC.Status.Run == 0, 20000), Is.True, "runs to its end: X " + X);
                Assert.That(On(Driver.IOPin.P3), Is.False, "inject stays off");
            }
        }

        [TestFixture]
        public class HotWire : Packages2Fixture
        {
            protected override string Machine { get { return "hotwire"; } }
            protected override void Fill()
            {
                Set(@"Pins\Wire", "Link=H-HotWirePin,4");
                Set(@"GCode\M4", "Link=H-HotWire,1");
                Set(@"GCode\M3", "Link=H-HotWire,0");
                Set("HotWire", "HotWireTime=300");
            }

            [Test]
            public void TheProgramCodesHeatTheWireAndWait() { CodesSwitchAndWait(Driver.IOPin.P4); }

            [Test]
            public void ThePackagesKeysWorkFromTheFirstStart() { Assert.That(C.Keyboard[1024 | (int)System.Windows.Forms.Keys.Return].Command.Name, Is.EqualTo("H-HotWire")); }

            [Test]
            public void WithASensorTheRunGoesOnWhenTheSensorAnswers()
            {
                Interface.Link S = C.RadTI.GetLink("H-HotWireSensorPin,2");
                S.Command.Method(S, Flag.Set);
                Ready();
                RunProgram(CodeProgram);
                Assert.That(Pump(() => On(Driver.IOPin.P4)), Is.True, "wire on");
                Pump(() => false, 600);
                Assert.That(X, Is.EqualTo(5).Within(0.02), "waits for the sensor, not the time");
                C.RadPC.InPortSimulator = Driver.IOPin.P2;
                Assert.That(Pump(() => Math.Abs(X - 15) < 0.02 && C.RadPC.Status.Run == 0, 20000), Is.True, "runs to its end: X " + X);
                C.RadPC.InPortSimulator = Driver.IOPin.None;
            }
        }

        [TestFixture]
        public class LaserPC : Packages2Fixture
        {
            protected override string Machine { get { return "laserpc"; } }
            protected override void Fill()
            {
                Set(@"Pins\Power", "Link=LPC-PowerPin,5");
                Set(@"Pins\Level", "Link=LPC-PowerFeedPin,1", "Type=Analog");
                Set("Laser", "PowerFeed=40");
                Element(1, "Value", "LPC-PowerFeed");
            }

            [Test]
            public void PowerSwitchesThePowerPinAndTheAnalogLevel()
            {
                Ready();
                Assert.That(C.RadTI.InvokeCommand("LPC-Power,1"), Is.True, "power enabled");
                Assert.That(Pump(() => On(Driver.IOPin.P5) && Math.Abs(C.RadPC.GetAnalog(Driver.Analog.Analog1) - 0.4) < 0.01), Is.True, "power on at 40 %: " + C.RadPC.OutPort + " " + C.RadPC.GetAnalog(Driver.Analog.Analog1));
                C.RadTI.InvokeCommand("LPC-Power,0");
                Assert.That(Pump(() => !On(Driver.IOPin.P5) && C.RadPC.GetAnalog(Driver.Analog.Analog1) == 0), Is.True, "power off");
            }
        }

        [TestFixture]
        public class SimpleLaser : Packages2Fixture
        {
            protected override string Machine { get { return "simplelaser"; } }
            protected override void Fill()
            {
                Set(@"Pins\Cut", "Link=L-CutPin,6");
                Set(@"Pins\Power", "Link=L-PowerPin,7");
                Set(@"GCode\M4", "Link=L-Cut,1");
                Set(@"GCode\M3", "Link=L-Cut,0");
                Set("Laser", "CutDelay=300", "PulsePeriod=300");
                Element(1, "Button", "L-Pulse");
            }

            [Test]
            public void WithPowerOnTheProgramCodesCutAndWait()
            {
                Ready();
                Assert.That(C.RadTI.InvokeCommand("L-Power,1"), Is.True, "power");
                Assert.That(On(Driver.IOPin.P7), Is.True, "power pin");
                CodesSwitchAndWait(Driver.IOPin.P6);
            }

            [Test]
            public void CutAndPulseNeedPowerAndAPulseEndsByItself()
            {
                Ready();
                Assert.That(C.RadTI.InvokeCommand("L-Cut,1") || C.RadTI.InvokeCommand("L-Pulse"), Is.False, "refused without power");
                C.RadTI.InvokeCommand("L-Power,1");
                Assert.That(C.RadTI.InvokeCommand("L-Pulse") && On(Driver.IOPin.P6), Is.True, "pulse on");
                Assert.That(Pump(() => !On(Driver.IOPin.P6)), Is.True, "pulse ends");
            }
        }

        [TestFixture]
        public class FastCut : Packages2Fixture
        {
            protected override string Machine { get { return "fastcut"; } }
            protected override void Fill() { Set(@"Pins\Cut", "Link=FC-CutPin,8"); }

            [Test]
            public void CutSwitchesItsPinUnlessCuttingIsDisabled()
            {
                Ready();
                Assert.That(C.RadTI.InvokeCommand("FC-Cut,2"), Is.True, "cut");
                Assert.That(On(Driver.IOPin.P8), Is.True, "cut on");
                C.RadTI.InvokeCommand("FC-CutEnabled,0");
                Assert.That(On(Driver.IOPin.P8), Is.False, "disabling cuts off");
                Assert.That(C.RadTI.InvokeCommand("FC-Cut,1"), Is.False, "refused while disabled");
            }
        }

        [TestFixture]
        public class Misc : Packages2Fixture
        {
            protected override string Machine { get { return "misc"; } }
            protected override void Fill()
            {
                Set(@"General\Axis1", "Name=C", "Step=0.01", "MaxCourse=1000", "MinCourse=-1000");
                Set("Misc", "ToothCount=4", "RoundCount=1", "Velocity=40");
                Set(@"Misc\Offset", "00=9000", "01=18000", "02=27000", "03=36000");
                string[] Links = { "M-ToothCount", "M-RoundCount", "M-ToothOffset,1", "M-Velocity" };
                for (int i = 0; i < Links.Length; i++) Element(i + 1, "Value", Links[i]);
            }

            [Test]
            public void TheToothProgramTurnsTheToothAxisOneRound()
            {
                Assert.That(Pump(() => C.RadPC.MainPath.BlockCount > 0), Is.True, "tooth program built");
                Assert.That(C.RadTI.InvokeCommand("M-ToothCount"), Is.False, "the tooth settings need a registered board");
                bool Ran = false;
                Assert.That(Pump(() => Ran = Ran || C.RadTI.InvokeCommand("Run,1")), Is.True, "Run enabled");
                Assert.That(Pump(() => C.RadPC.Axes[1].Location > 359.9, 30000), Is.True, "C " + C.RadPC.Axes[1].Location);
                Assert.That(Pump(() => C.RadPC.Status.Run == 0 && C.RadPC.MainPath.Status == ToolPath.Statuses.End, 30000), Is.True, "to its end");
            }
        }
    }
}
