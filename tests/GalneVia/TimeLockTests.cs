/*
 * Runs the main program against the Board stub over the network instead of the simulator.
 * OnTheBoard turns simulation off, points the controller at the stub and calls LanTests.FreePort.
 * StartBoard then starts the stub, by default with a key-locked condition in slot 0, and
 * CloseBoard closes it and restores port 3000 after each test. TimeLockTests check that the
 * condition makes the program ask for its key and refuse Run until the right key is given.
 * BoardAlarmTests check that the board's alarm input switches a water jet's outputs off.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;
using JalreRio;
using GalneVia;
using MelneNex.Controls;
using Board = Stubs.Board;
using Dialogs = Tests.RadSecurity.Dialogs;
using LanTests = Tests.JalreRio.LanTests;

namespace Tests.GalneVia
{
    /// <summary>The main program outside simulation, on the board stand-in (stubs/Board) at the profile's General\IP.</summary>
    public abstract class OnTheBoard : ControllerFixture
    {
        protected Board Board;
        protected override void FillProfile()
        {
            // Simulation is switched off in MainForm.Brineto, so the controller looks for a board.
            MainForm.Brineto.SetValue("Simulation", "False");
            Profile.CreateSubKey("General").SetValue("IP", "127.0.0.2");
            LanTests.FreePort();
        }
        /// <summary>Starts the board; with Due, a condition due on its clock (2030/6/15) stands in its memory.</summary>
        protected void StartBoard(bool Due = true)
        {
            // The stub takes the profile's General\IP and the current LAN.PortNumber.
            Board = new Board("127.0.0.2", LAN.PortNumber);
            // Dialogs.Condition puts key K1 into the board's slot 0 along with its deadline.
            if (Due) Dialogs.Condition(Board, 0, "K1", new DateTime(2030, 1, 1));
        }
        protected bool Online() { return (C.RadPC.Status.Control & Driver.Controls.Online) != 0; }

        [TearDown]
        public void CloseBoard() { if (Board != null) Board.Close(); LAN.PortNumber = 3000; }
    }

    /// <summary>A condition already due on the board: at Ready the program asks for its key; only that key lets Run.</summary>
    [TestFixture]
    public class TimeLockTests : OnTheBoard
    {
        /// <summary>
        /// Each test reads this log. FillProfile deletes it and points ProgBar's log at it, so only
        /// this run's lines are in it.
        /// </summary>
        string Log = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "galnevia-timelock.log");
        protected override string ProfileName { get { return "NUnitTimeLockProfile"; } }
        protected override void FillProfile()
        {
            base.FillProfile();
            System.IO.File.Delete(Log);
            global::DalleRa.Tools.ProgBar.LogFile = Log;
        }

        [TearDown]
        public void CloseLog() { global::DalleRa.Tools.ProgBar.LogFile = null; }

        [Test]
        public void ABoardComingOnlineWhileTheProgramRunsAsksForTheKey_TheKeyLetsRun()
        {
            // Past the program's first second every tick may be the one that sees the board.
            Pump(() => false, 1500);
            StartBoard();
            bool Asked = false;
            // Dialogs.Answer runs the wait of up to 15 s while the callback puts K1 into
            // PasswordValue when the form shows. Setting Asked ends the wait.
            Dialogs.Answer(() => Pump(() => Asked, 15000), (F, N) => { Asked = true; ((Input)N("PasswordValue")).Value = "K1"; });
            Assert.That(Asked, Is.True, "the condition-key form was shown");
            // The log gives the reason: the date condition's deadline.
            Assert.That(System.IO.File.ReadAllText(Log), Does.Contain("Date condition deadline. (2030/01/01)"), "says why");
            // An empty slot key on the board shows the condition was lifted there, not only in the
            // program.
            Assert.That(Board.SlotKey(0), Is.Empty, "the key lifted the condition on the board");
            OpenProgram("G90 G1 X1 F600\nM30\n");
            // With a program open, Run becomes enabled.
            Assert.That(Pump(() => Enabled("Run,1")), Is.True, "Run");
        }

        [Test]
        public void AWrongKeyRefusesRun_AndTheKeyFormOfflineLeavesItRefused()
        {
            StartBoard();
            // Ready runs while the key form is answered with a wrong key.
            Dialogs.Answer(Ready, (F, N) => ((Input)N("PasswordValue")).Value = "WRONG");
            OpenProgram("G90 G1 X1 F600\nM30\n");
            // Run is checked only once the board is online, so the refusal comes from the
            // condition and not from being offline.
            Assert.That(Pump(() => Online(), 15000) && !Enabled("Run,1"), Is.True, "Run refused");
            Assert.That(Board.SlotKey(0), Is.EqualTo("K1"), "the condition stays in the board's memory");
            // Closing the stub takes the controller offline, awaited next.
            Board.Close();
            Assert.That(Pump(() => !Online()), Is.True, "offline");
            bool Asked = false;
            // The form's key handler, as MainForm holds the controller.
            FieldInfo Held = typeof(MainForm).GetField("Controller", BindingFlags.NonPublic | BindingFlags.Instance);
            Held.SetValue(Form, C);
            MethodInfo KeyUp = typeof(MainForm).GetMethod("MainForm_KeyUp", BindingFlags.NonPublic | BindingFlags.Instance);
            // Ctrl+Shift+Alt+L opens the key form while offline, and it is again answered wrongly.
            Dialogs.Answer(() => KeyUp.Invoke(Form, new object[] { Form, new KeyEventArgs(Keys.L | Keys.Control | Keys.Shift | Keys.Alt) }),
                (F, N) => { Asked = true; ((Input)N("PasswordValue")).Value = "WRONG"; });
            // MainForm's Controller field is cleared again once the form is answered.
            Held.SetValue(Form, null);
            Assert.That(Asked, Is.True, "Ctrl+Shift+Alt+L asked for the key");
            StartBoard();
            // With the board back, Run stays refused since the condition remains.
            Assert.That(Pump(() => Online(), 15000) && !Enabled("Run,1"), Is.True, "Run refused with the board back");
        }
    }

    /// <summary>A water jet on the board: its axes alarm turns the cut and the pump off.</summary>
    [TestFixture]
    public class BoardAlarmTests : OnTheBoard
    {
        protected override string ProfileName { get { return "NUnitBoardAlarmProfile"; } }
        protected override void FillProfile()
        {
            base.FillProfile();
            // Machine set to waterjet, with the cut and pump links on pins 3 and 5.
            Profile.SetValue("Machine", "waterjet");
            Profile.CreateSubKey(@"Pins\Cut").SetValue("Link", "W-CutPin,3");
            Profile.CreateSubKey(@"Pins\Pomp").SetValue("Link", "W-PompPin,5");
        }

        [Test]
        public void TheBoardsAlarmTurnsTheCutAndThePumpOff()
        {
            // No condition, so no key form interrupts Ready.
            StartBoard(false);
            Ready();
            // Argument 2 toggles each of them on.
            Assert.That(C.RadTI.InvokeCommand("W-Pomp,2") && C.RadTI.InvokeCommand("W-Cut,2"), Is.True, "pump and cut");
            Assert.That(Pump(() => Board.O[12] == 0x14), Is.True, "pump and cut on the board's outputs");
            // Writes 2 into the stub's input word 5, treated here as the axes alarm.
            Board.I[5] = 2;
            Assert.That(Pump(() => Board.O[12] == 0), Is.True, "both off on the alarm");
        }
    }
}
