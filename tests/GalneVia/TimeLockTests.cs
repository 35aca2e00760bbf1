using System;
using NUnit.Framework;
using JalreRio;
using DalleRa;
using GalneVia;
using MelneNex.Controls;
using Board = Tests.JalreRio.Board;
using Dialogs = Tests.RadSecurity.Dialogs;
using Flag = DalleRa.Interface.Flag;

namespace Tests.GalneVia
{
    /// <summary>
    /// The main program started on a board (the test, on the LAN link at 127.0.0.1) whose memory holds a
    /// condition already due: at Ready it asks for the key, a wrong one leaves Run refused.
    /// </summary>
    [TestFixture]
    public class TimeLockTests : ControllerFixture
    {
        Board Board;
        string Log = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "galnevia-timelock.log");

        protected override string ProfileName { get { return "NUnitTimeLockProfile"; } }
        protected override void FillProfile()
        {
            MainForm.Brineto.SetValue("Simulation", "False");
            Profile.CreateSubKey("General").SetValue("IP", "127.0.0.1");
            Board.FreePort();
            Board = new Board(LAN.PortNumber);
            System.IO.File.Delete(Log);
            global::DalleRa.Tools.ProgBar.LogFile = Log;
            Dialogs.Condition(Board, 0, "K1", new DateTime(2030, 1, 1));
        }

        [TearDown]
        public void ClosePort() { LAN.PortNumber = 3000; global::DalleRa.Tools.ProgBar.LogFile = null; }

        [Test]
        public void ADueConditionAsksForTheKeyAndAWrongKeyRefusesRun()
        {
            bool Asked = false;
            Dialogs.Answer(() => Pump(() => (C.RadPC.Status.Control & Driver.Controls.Online) != 0 && Asked && Controller.ConditionOK == false, 15000),
                (F, N) => { Asked = true; ((Input)N("PasswordValue")).Value = "WRONG"; });
            Assert.That(Asked, Is.True, "the condition-key form was shown");
            Assert.That(Controller.ConditionOK, Is.False, "a wrong key leaves the condition unmet");
            Assert.That(System.IO.File.ReadAllText(Log), Does.Contain("Date condition deadline. (2030/01/01)"), "says why");
            Interface.Link Run = C.RadTI.GetLink("Run,1");
            Run.Enabled = false;
            Run.Command.Method(Run, Flag.Enabled);
            Assert.That(Run.Enabled, Is.False, "Run refused");
            Assert.That(Board.SlotKey(0), Is.EqualTo("K1"), "the condition stays in the board's memory");
        }
    }
}
