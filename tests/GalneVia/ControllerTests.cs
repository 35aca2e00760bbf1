/*
 * Tests drive the main program's controller in simulation through its command links, on a profile
 * that ControllerFixture creates for each test and deletes afterwards. ControllerTests fills the
 * profile with a keyboard table and a one-button display tab before the controller opens.
 * CleanUpTests starts from the shipped simulation profile, and BackupTests works on a registry key
 * of its own without opening a controller. Most assertions poll with Pump until the simulated
 * driver's status or axis positions reach the expected state. Tests that add profile keys
 * afterwards call Restart, so that the controller opens again on those keys.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using NUnit.Framework;
using JalreRio;
using DalleRa;
using GalneVia;
using Flag = DalleRa.Interface.Flag;

namespace Tests.GalneVia
{
    /// <summary>The controller's start, jog, outputs, home and a G-code run, with a keyboard table in the profile.</summary>
    [TestFixture]
    public class ControllerTests : ControllerFixture
    {
        protected override string ProfileName { get { return "NUnitProfile"; } }
        /// <summary>
        /// OpenController calls this before the controller opens, so the keys written here are
        /// present at start.
        /// </summary>
        protected override void FillProfile()
        {
            // The [CTRL] prefix makes this a separate key from plain Left; the first test finds it
            // at 512 | Keys.Left.
            Profile.CreateSubKey(@"Keyboard\[CTRL]Left").SetValue("Link", "Jog,-X");
            Profile.CreateSubKey(@"Keyboard\F5").SetValue("Link", "Run");
            Profile.CreateSubKey(@"Display\Tab1").SetValue("Enabled", "True");
            RegistryKey E = Profile.CreateSubKey(@"Display\Tab1\Element1");
            // Each pair is split at '=' into a value name and its data, giving a Button element
            // bound to Exit.
            foreach (string V in new[] { "Type=Button", "Link=Exit", "Left=1", "Top=1", "Width=1", "Height=1", "Enabled=True" }) E.SetValue(V.Split('=')[0], V.Split('=')[1]);
        }

        [Test]
        public void OpenGoesOnlineOnTheSimulatorAndReadsTheKeyboardTable()
        {
            // This is checked straight after Open, before the simulated board has answered.
            Assert.That(Enabled("Jog,X"), Is.False, "no jog before the board answers");
            Assert.That(Pump(() => (C.RadPC.Status.Control & Driver.Controls.Simulation) != 0), Is.True);
            Assert.That(C.RadTI.GetLink("Home"), Is.Not.Null, "the general commands are registered");
            // The link for Jog,-X carries the command Jog with Arg -1, the sign taken from the
            // profile's text.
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
            // Pump with a condition that never holds simply pumps for the full 300 ms, so X must
            // not drift after the jog status clears.
            double Stopped = C.RadPC.Axes[0].Location;
            Pump(() => false, 300);
            Assert.That(C.RadPC.Axes[0].Location, Is.EqualTo(Stopped));
        }

        [Test]
        public void AnElementGreyedDuringAJogIsEnabledWhenTheJogEnds()
        {
            Ready();
            Control Exit = Find(Form, "Exit");
            Interface.Link L = C.RadTI.GetLink("Jog,X");
            L.Command.Method(L, Flag.Down);
            Assert.That(Pump(() => C.RadPC.Status.Jog != 0), Is.True, "jogs");
            // This updates every link now, so Exit's state is read while the jog is running.
            C.RadTI.Update(Interface.Updates.All);
            Assert.That(Exit.Enabled, Is.False, "no exit during a jog");
            L.Command.Method(L, Flag.Up);
            Assert.That(Pump(() => C.RadPC.Status.Jog == 0 && Exit.Enabled), Is.True, "exit again on the idle machine");
        }

        /// <summary>The element bound to command Name.</summary>
        static Control Find(Control Parent, string Name)
        {
            // This is a depth-first search: a control matches when its Tag is a Link whose Parent
            // is that control and whose command is Name; otherwise its children are searched, and
            // the first match in control order is returned.
            foreach (Control X in Parent.Controls) { Interface.Link L = X.Tag as Interface.Link; Control F = L != null && L.Parent == X && L.Command.Name == Name ? X : Find(X, Name); if (F != null) return F; }
            // The result is null when no control in the tree is bound to Name.
            return null;
        }

        [Test]
        public void ChangedValuesAreSavedAtClose()
        {
            Ready();
            Interface.Link L = C.RadTI.GetLink("Park,X");
            L.Value = 12.5;
            // Set stores 12.5 as the park position of axis 0, and Close is expected to write it to
            // General\Axis0.
            L.Command.Method(L, Flag.Set);
            C.Close();
            Assert.That(Profile.CreateSubKey(@"General\Axis0").GetValue("Park").ToString(), Is.EqualTo("12.5"));
        }

        [Test]
        public void OutputsSwitchAndHomeEnds()
        {
            Pump(() => (C.RadPC.Status.Control & Driver.Controls.Simulation) != 0);
            Interface.Link Out = C.RadTI.GetLink("ToggleOutPort,2");
            // Toggling the link twice must first set pin P2 and then clear it; each state is
            // polled for, not read at once.
            C.RadTI.InvokeCommand(Out);
            Assert.That(Pump(() => (C.RadPC.OutPort & Driver.IOPin.P2) != 0), Is.True);
            C.RadTI.InvokeCommand(Out);
            Assert.That(Pump(() => (C.RadPC.OutPort & Driver.IOPin.P2) == 0), Is.True);
            Assert.That(C.RadTI.InvokeCommand("Home"), Is.True);
            // Homing gets 20 s instead of Pump's default 5 s.
            Assert.That(Pump(() => (C.RadPC.Status.Control & Driver.Controls.HomeDone) != 0, 20000), Is.True);
        }

        [Test]
        public void AGCodeFileOpensAndRunsToItsEnd()
        {
            Pump(() => (C.RadPC.Status.Control & Driver.Controls.Simulation) != 0);
            // The program rapids to (5, 5), feeds to (20, 10) and arcs clockwise to (30, 0), so
            // the run should end at X 30, Y 0.
            OpenProgram("G90 G0 X5 Y5\nG1 X20 Y10 F1200\nG2 X30 Y0 I5 J-10\nM30\n");
            // At least three blocks are expected, one for each motion line.
            Assert.That(C.RadPC.MainPath.BlockCount, Is.GreaterThanOrEqualTo(3));
            Assert.That(Pump(() => Enabled("Run,1")), Is.True, "Run enabled");
            C.RadTI.InvokeCommand("Run,1");
            Assert.That(Pump(() => Math.Abs(C.RadPC.Axes[0].Location - 30) < 0.02 && C.RadPC.Status.Run == 0, 30000), Is.True, "X " + C.RadPC.Axes[0].Location);
            Assert.That(C.RadPC.Axes[1].Location, Is.EqualTo(0).Within(0.02));
        }
    
        [Test]
        public void FeedStepsDownStopAtZero()
        {
            Interface.Link L = C.RadTI.GetLink("Feed,-1");
            // Fifteen presses are meant to reach zero; the factor must stay at 0 and not go below
            // it.
            for (int i = 0; i < 15; i++) L.Command.Method(L, Flag.Down);
            Assert.That(C.RadPC.VelocityFactor, Is.EqualTo(0));
        }

        [Test]
        public void ABinaryOutputValueDrivesItsPinsAsABinaryWord()
        {
            // Bits 1 and 2 of the binary output word go to two pins, and Restart makes the
            // controller read this Pins table.
            Profile.CreateSubKey(@"Pins\Bit1").SetValue("Link", "BinaryOutPortPin,1");
            Profile.CreateSubKey(@"Pins\Bit2").SetValue("Link", "BinaryOutPortPin,2");
            Restart();
            Ready();
            // With two bits the word has 3 steps, so 1/3 gives word 1, which drives only P1, and
            // 1.0 gives word 3, which drives P1 and P2; the mask 7 keeps only the lowest three
            // pins.
            Assert.That(C.RadTI.InvokeCommand("BinaryOutPort", true, Flag.Set, 1.0 / 3), Is.True);
            Assert.That(C.RadPC.OutPort & (Driver.IOPin)7, Is.EqualTo(Driver.IOPin.P1), "1 of 3: the first bit's pin");
            C.RadTI.InvokeCommand("BinaryOutPort", true, Flag.Set, 1.0);
            Assert.That(C.RadPC.OutPort & (Driver.IOPin)7, Is.EqualTo(Driver.IOPin.P1 | Driver.IOPin.P2), "3 of 3: both");
        }

        [Test]
        public void EachFileRecordKeepsItsOwnValueOfAMachineSubkey()
        {
            // Records holds the default 30 for the value PowerFeed in the Laser subkey, and record
            // 1 is the active one.
            Profile.CreateSubKey(@"File\Records").SetValue(@"Laser\PowerFeed", "30");
            Profile.CreateSubKey("File").SetValue("ActiveFile", "1");
            // A profile that names the command has it read its records at start.
            Profile.CreateSubKey(@"Keyboard\F6").SetValue("Link", "File,1");
            Restart();
            RegistryKey Laser = Profile.CreateSubKey("Laser");
            Assert.That(Laser.GetValue("PowerFeed"), Is.EqualTo("30"), "record 1 starts from the default");
            Laser.SetValue("PowerFeed", "70");
            Interface.Link L = C.RadTI.GetLink("File,2");
            // Switching to record 2 must reset PowerFeed to the default, and switching back to
            // record 1 must restore the 70 written while record 1 was active.
            L.Command.Method(L, Flag.Set);
            Assert.That(Laser.GetValue("PowerFeed"), Is.EqualTo("30"), "record 2 starts from the default");
            L = C.RadTI.GetLink("File,1");
            L.Command.Method(L, Flag.Set);
            Assert.That(Laser.GetValue("PowerFeed"), Is.EqualTo("70"), "record 1 kept its value");
        }

        [Test]
        public void TheCentreOfPointsAAndBIsGoneOnceThePointsAreCleared()
        {
            Ready();
            // Both points must be saved before the centre command is enabled; ClearPoints must
            // disable it again.
            Assert.That(C.RadTI.InvokeCommand("SavePoint,A") && C.RadTI.InvokeCommand("SavePoint,B"), Is.True);
            Assert.That(Enabled("ReferenceABCenter"), Is.True);
            Assert.That(C.RadTI.InvokeCommand("ClearPoints"), Is.True);
            Assert.That(Enabled("ReferenceABCenter"), Is.False);
        }

        [Test]
        public void StopParkRunResetAndRerun()
        {
            Pump(() => (C.RadPC.Status.Control & Driver.Controls.Simulation) != 0);
            // The program moves X to 40 and then Y to 20; the stop comes once X passes 10, so it
            // halts inside the first line.
            RunProgram("G90 G1 X40 F1200\nG1 X40 Y20\nM30\n");
            Assert.That(Pump(() => C.RadPC.Axes[0].Location > 10), Is.True, "running");
            C.RadTI.InvokeCommand("StopRun");
            Assert.That(Pump(() => C.RadPC.Status.Run == 0), Is.True, "stopped");
            double X = C.RadPC.Axes[0].Location;
            Assert.That(X, Is.LessThan(40));
            // Displace,4 parks the machine, and X must come back to within 0.01 of 0 before Run is
            // enabled again.
            Assert.That(C.RadTI.InvokeCommand("Displace,4"), Is.True, "park");
            Assert.That(Pump(() => C.RadPC.Status.Run == 0 && C.RadPC.Axes[0].Location < 0.01), Is.True, "parked " + C.RadPC.Axes[0].Location);
            Assert.That(Pump(() => Enabled("Run,1")), Is.True, "Run enabled after the park");
            // Run continues the stopped program, which must finish at Y 20.
            C.RadTI.InvokeCommand("Run,1");
            Assert.That(Pump(() => Math.Abs(C.RadPC.Axes[1].Location - 20) < 0.02 && C.RadPC.Status.Run == 0, 20000), Is.True, "X " + C.RadPC.Axes[0].Location + " Y " + C.RadPC.Axes[1].Location);
            // Rerun must start the program again and end with the path in its End status.
            Assert.That(C.RadTI.InvokeCommand("Rerun"), Is.True, "rerun");
            Assert.That(Pump(() => C.RadPC.Status.Run != 0), Is.True, "runs again");
            Assert.That(Pump(() => C.RadPC.Status.Run == 0, 20000) && C.RadPC.MainPath.Status == ToolPath.Statuses.End, Is.True, "to its end");
            // Reset must return the path to its First status with Y reading 0.
            Assert.That(C.RadTI.InvokeCommand("Reset"), Is.True, "reset");
            Assert.That(C.RadPC.MainPath.Status, Is.EqualTo(ToolPath.Statuses.First));
            Assert.That(C.RadPC.Axes[1].Location, Is.EqualTo(0));
        }

        [Test]
        public void AValueStoredBeforeARestartIsOnDiskForTheNextSession()
        {
            // Ctrl+Shift+Alt+Space stores the flag; Application.Restart closes the form, then starts the next session.
            MainForm.Brineto.SetValue("Simulation", "False");
            // Closing the form must write Simulation as False to disk; TearDown then restores the
            // value that was saved before the test.
            Form.Close();
            // Mono keeps HKCU as XML files under the home folder, with the key names in lower
            // case.
            string Values = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".mono/registry/CurrentUser/software/brinetocam-pro/values.xml");
            Assert.That(XElement.Load(Values).Elements("value").Single(V => (string)V.Attribute("name") == "Simulation").Value, Is.EqualTo("False"));
        }
}

    /// <summary>Clean up (Ctrl+Shift+Alt+F11) on the shipped "CAM-Pro Simulation" profile.</summary>
    [TestFixture]
    public class CleanUpTests : ControllerFixture
    {
        protected override string ProfileName { get { return "NUnitCleanUp"; } }
        protected override string Shipped { get { return "simulation"; } }

        [Test]
        public void CleanUpKeepsWhatThePickerAndTheStartRead()
        {
            // The picker is created and disposed so that it reads the profile; RemoveUnused must
            // then keep Enabled and Machine, which the picker and the start read.
            new SelectMachine().Dispose();
            C.RadTI.RemoveUnused(Profile, false);
            Assert.That(Profile.GetValue("Enabled"), Is.EqualTo("True"));
            Assert.That(Profile.GetValue("Machine"), Is.EqualTo("router"));
        }
    }

    /// <summary>Backup (Ctrl+Shift+Alt+B) and Recover (R) of a profile, as MainForm runs them.</summary>
    [TestFixture]
    public class BackupTests
    {
        [Test]
        public void BackupCopiesTheProfileOnceAndRecoverBringsItBack()
        {
            // MainForm.Machine is pointed at a fresh key and restored in finally, so other tests
            // still see the old profile.
            RegistryKey Old = MainForm.Machine, P = MainForm.Machine = MainForm.Brineto.CreateSubKey("NUnitBackup");
            try
            {
                P.CreateSubKey("General").SetValue("Feed", "100");
                // DeleteSubKeyTree throws when the key is missing, so the key is created first;
                // together the two calls remove any Backup left by an earlier run.
                P.CreateSubKey("Backup");
                P.DeleteSubKeyTree("Backup");
                // The backup is made inside the profile itself, so the copy must not contain
                // Backup again.
                Controller.BackupRegistry(P, P.CreateSubKey("Backup"));
                Assert.That(P.OpenSubKey(@"Backup\Backup"), Is.Null, "one copy");
                P.CreateSubKey("General").SetValue("Feed", "200");
                // Restoring must bring Feed back from 200 to 100 and leave the Backup key in
                // place.
                Controller.RestoreRegistry(P.CreateSubKey("Backup"));
                Assert.That(P.CreateSubKey("General").GetValue("Feed"), Is.EqualTo("100"));
                Assert.That(P.OpenSubKey(@"Backup\General"), Is.Not.Null, "the backup stays");
            }
            finally
            {
                MainForm.Machine = Old;
                MainForm.Brineto.DeleteSubKeyTree("NUnitBackup", false);
            }
        }
    }
}
