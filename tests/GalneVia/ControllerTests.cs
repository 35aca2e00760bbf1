using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using NUnit.Framework;
using JalreRio;
using DalleRa;
using GalneVia;
using Flag = DalleRa.Interface.Flag;

namespace Tests.GalneVia
{
    /// <summary>
    /// The main program's controller opened as MainForm opens it, on a profile of its own under
    /// HKCU\Software\BrinetoCAM-Pro (deleted after), in simulation.
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class ControllerTests
    {
        RegistryKey Profile;
        MainForm Form;
        Controller C;
        object OldSimulation;

        [SetUp]
        public void SetUp()
        {
            OldSimulation = MainForm.Brineto.GetValue("Simulation");
            MainForm.Brineto.SetValue("Simulation", "True");
            Profile = MainForm.Brineto.CreateSubKey("NUnitProfile");
            RegistryKey K = Profile.CreateSubKey(@"Keyboard\[CTRL]Left");
            K.SetValue("Link", "Jog,-X");
            Profile.CreateSubKey(@"Keyboard\F5").SetValue("Link", "Run");
            MainForm.Machine = Profile;
            Controller.Types = "";
            Form = new MainForm();
            C = new Controller();
            C.Open(Profile, Form);
        }

        [TearDown]
        public void TearDown()
        {
            C.RadPC.Close();
            Form.Dispose();
            MainForm.Brineto.DeleteSubKeyTree("NUnitProfile", false);
            if (OldSimulation == null) MainForm.Brineto.DeleteValue("Simulation", false); else MainForm.Brineto.SetValue("Simulation", OldSimulation);
        }

        bool Pump(Func<bool> Done, int Ms = 5000)
        {
            int End = Environment.TickCount + Ms;
            while (!Done() && Environment.TickCount < End) { Application.DoEvents(); System.Threading.Thread.Sleep(10); }
            return Done();
        }

        bool Enabled(string Name)
        {
            Interface.Link L = C.RadTI.GetLink(Name);
            L.Enabled = false;
            L.Command.Method(L, Flag.Enabled);
            return L.Enabled;
        }

        [Test]
        public void OpenGoesOnlineOnTheSimulatorAndReadsTheKeyboardTable()
        {
            Assert.That(Enabled("Jog,X"), Is.False, "no jog before the board answers");
            Assert.That(Pump(() => (C.RadPC.Status.Control & Driver.Controls.Simulation) != 0), Is.True);
            Assert.That(C.RadTI.GetLink("Home"), Is.Not.Null, "the general commands are registered");
            Interface.Link L = C.Keyboard[512 | (int)Keys.Left];
            Assert.That(L.Command.Name, Is.EqualTo("Jog"));
            Assert.That(L.Arg, Is.EqualTo(-1));
            Assert.That(C.Keyboard[(int)Keys.F5].Command.Name, Is.EqualTo("Run"));
            Assert.That(C.Keyboard[(int)Keys.Left], Is.Null, "modifiers make another key");
        }

        [Test]
        public void JogMovesAnAxisUntilReleased()
        {
            Pump(() => (C.RadPC.Status.Control & Driver.Controls.Simulation) != 0);
            Assert.That(Enabled("Jog,X"), Is.True);
            Interface.Link L = C.RadTI.GetLink("Jog,X");
            L.Command.Method(L, Flag.Down);
            Assert.That(Pump(() => C.RadPC.Axes[0].Location > 1), Is.True);
            L.Command.Method(L, Flag.Up);
            Assert.That(Pump(() => C.RadPC.Status.Jog == 0), Is.True);
            double Stopped = C.RadPC.Axes[0].Location;
            Pump(() => false, 300);
            Assert.That(C.RadPC.Axes[0].Location, Is.EqualTo(Stopped));
        }

        [Test]
        public void OutputsSwitchAndHomeEnds()
        {
            Pump(() => (C.RadPC.Status.Control & Driver.Controls.Simulation) != 0);
            Interface.Link Out = C.RadTI.GetLink("ToggleOutPort,2");
            C.RadTI.InvokeCommand(Out);
            Assert.That(Pump(() => (C.RadPC.OutPort & Driver.IOPin.P2) != 0), Is.True);
            C.RadTI.InvokeCommand(Out);
            Assert.That(Pump(() => (C.RadPC.OutPort & Driver.IOPin.P2) == 0), Is.True);
            Assert.That(C.RadTI.InvokeCommand("Home"), Is.True);
            Assert.That(Pump(() => (C.RadPC.Status.Control & Driver.Controls.HomeDone) != 0, 20000), Is.True);
        }

        [Test]
        public void AGCodeFileOpensAndRunsToItsEnd()
        {
            Pump(() => (C.RadPC.Status.Control & Driver.Controls.Simulation) != 0);
            string Name = Path.Combine(Path.GetTempPath(), "galnevia-test.nc");
            File.WriteAllText(Name, "G90 G0 X5 Y5\nG1 X20 Y10 F1200\nG2 X30 Y0 I5 J-10\nM30\n");
            C.RecentFileName = Name;
            C.RadTI.InvokeCommand("OpenRecentFile");
            Assert.That(C.RadPC.MainPath.BlockCount, Is.GreaterThanOrEqualTo(3));
            Assert.That(Pump(() => Enabled("Run,1")), Is.True, "Run enabled");
            Controller.ConditionOK = false;
            Assert.That(Enabled("Run,1"), Is.False, "a condition that is not met refuses Run");
            Controller.ConditionOK = true;
            C.RadTI.InvokeCommand("Run,1");
            Assert.That(Pump(() => Math.Abs(C.RadPC.Axes[0].Location - 30) < 0.02 && C.RadPC.Status.Run == 0, 30000), Is.True, "X " + C.RadPC.Axes[0].Location);
            Assert.That(C.RadPC.Axes[1].Location, Is.EqualTo(0).Within(0.02));
        }
    }
}
