using System;
using System.Windows.Forms;
using JalreRio;
using NUnit.Framework;
using Stubs;

namespace Tests.JalreRio
{
    /// <summary>The LAN link on 127.0.0.1 with the test as the board, and the time lock through it.</summary>
    [TestFixture, NonParallelizable]
    public class LanTests
    {
        Driver RadPC;
        Board Board;

        [SetUp]
        public void Open()
        {
            // The port must be set before the Driver and the Board are made, since both are
            // pointed at LAN.PortNumber.
            FreePort();
            RadPC = new Driver(3);
            RadPC.Open(false, "127.0.0.1");
            Board = new Board("127.0.0.1", LAN.PortNumber);
            // The link comes up after Open returns, so Online is polled with DriverTests.WaitFor
            // rather than checked once.
            Assert.That(DriverTests.WaitFor(() => (RadPC.Status.Control & Driver.Controls.Online) != 0), "online");
        }

        [TearDown]
        public void Close() { RadPC.Close(); Board.Close(); LAN.PortNumber = 3000; }

        /// <summary>Points the Driver's LAN link at a free port of this machine.</summary>
        public static void FreePort()
        {
            // Port 0 makes the operating system choose an unused port; the listener is stopped at
            // once so the port is free again for the link.
            System.Net.Sockets.TcpListener L = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            L.Start();
            LAN.PortNumber = ((System.Net.IPEndPoint)L.LocalEndpoint).Port;
            L.Stop();
        }

        /// <summary>Runs A while a timer closes the message box it shows (nobody clicks under Xvfb).</summary>
        static void Dismissing(Action A)
        {
            Timer T = new Timer { Interval = 300 };
            // Forms.Timer ticks run on this thread's message loop, which a modal message box keeps
            // pumping, so the tick can close the box while A waits on it; each tick closes only
            // the first visible form.
            T.Tick += (s, e) => { foreach (Form F in Application.OpenForms) if (F.Visible) { F.Close(); break; } };
            T.Start();
            try { A(); } finally { T.Stop(); T.Dispose(); }
        }

        [Test]
        public void Lan_OnlineWithTheBoardsAnswers()
        {
            Assert.That(RadPC.Status.Control & (Driver.Controls.Online | Driver.Controls.Simulation), Is.EqualTo(Driver.Controls.Online));
            Assert.That(RadPC.Serial, Is.EqualTo(4321));
            Assert.That(RadPC.RegisterLevel, Is.EqualTo(1));
            Assert.That(RadPC.InternalClock, Is.EqualTo(Board.Clock));
            RadPC.SetOutPort(Driver.IOPin.None, Driver.IOPin.P2 | Driver.IOPin.P10);
            Assert.That(DriverTests.WaitFor(() => Board.O[12] == 2 && Board.O[13] == 2));
            // 0x81 sets the lowest and highest bits of the first input byte, which the driver must
            // report as P1 and P8.
            Board.I[0] = 0x81;
            Assert.That(DriverTests.WaitFor(() => RadPC.InPort == (Driver.IOPin.P1 | Driver.IOPin.P8)));
            RadPC.Jog(0, 1, 100);
            Assert.That(DriverTests.WaitFor(() => RadPC.Status.Jog == 0 && RadPC.Axes[0].Location == 1));
            // A code the board refuses leaves no level and no key.
            Assert.That(RadPC.Register("1234-5678"), Is.EqualTo(0));
            Assert.That(RadPC.RegisterKey, Is.Empty);
        }

        [Test]
        public void TimeLock_AddInDateOrder_ActivatedByTheBoardsClock()
        {
            TimeLock TL = new TimeLock(RadPC);
            // Each add returns the slot the key ends up in once sorted by date: K2 alone goes to
            // 0, the earlier K1 is put in front of it at 0, and the latest, K3, lands at 2.
            Assert.That(TL.AddTimeLock("K2", new DateTime(2031, 1, 1)), Is.EqualTo(0));
            // Only K2 (2031/1/1) is stored, which is after the board's clock, so nothing is active
            // yet.
            Assert.That(TL.TimeLockActivated(), Is.False);
            Assert.That(TL.AddTimeLock("K1", new DateTime(2030, 1, 1)), Is.EqualTo(0));
            Assert.That(TL.AddTimeLock("K3", new DateTime(2032, 1, 1)), Is.EqualTo(2));
            Assert.That(new[] { Board.SlotKey(0), Board.SlotKey(1), Board.SlotKey(2) }, Is.EqualTo(new[] { "K1", "K2", "K3" }));
            Assert.That(Board.SlotDate(0), Is.EqualTo(new DateTime(2030, 1, 1)));
            Assert.That(TL.GetTimeLockKeys(), Is.EqualTo(new[] { "K1", "K2", "K3" }));
            // The board's clock (2030/6/15) is past the earliest lock.
            Assert.That(TL.TimeLockActivated(), Is.True);
            Assert.That(TL.RemoveTimeLock("K1", 0), Is.EqualTo(0));
            // With K1 gone, the earliest lock is K2 again, still in the future, and K2 has moved
            // down to slot 0.
            Assert.That(TL.TimeLockActivated(), Is.False);
            Assert.That(Board.SlotKey(0), Is.EqualTo("K2"));
        }

        [Test]
        public void TimeLock_DuplicateWrongKeyAndRefusedCode_ChangeNothing()
        {
            TimeLock TL = new TimeLock(RadPC);
            Assert.That(TL.AddTimeLock("K1", new DateTime(2030, 1, 1)), Is.EqualTo(0));
            int R = 0;
            Dismissing(() => R = TL.AddTimeLock("K1", new DateTime(2031, 1, 1)));
            Assert.That(R, Is.EqualTo(-1));
            Dismissing(() => R = TL.RemoveTimeLock("XX", 0));
            Assert.That(R, Is.EqualTo(-1));
            Assert.That(TL.ClearTimeLocks("0000-0000"), Is.False);
            Assert.That(TL.ModifyTimeLock("0000-0000"), Is.False);
            Assert.That(TL.GetTimeLockKeys(), Is.EqualTo(new[] { "K1" }));
            // K1 (2030/1/1) survives every refused call and is still before the board's clock.
            Assert.That(TL.TimeLockActivated(), Is.True);
        }

        [Test]
        public void TimeLock_InertWithTheSimulator()
        {
            RadPC.Close();
            // Reopening in simulation leaves no board on the link, so the add is refused with -1
            // and no lock is reported.
            RadPC.Open(true, null);
            Assert.That(DriverTests.WaitFor(() => (RadPC.Status.Control & Driver.Controls.Simulation) != 0));
            TimeLock TL = new TimeLock(RadPC);
            Assert.That(TL.AddTimeLock("K1", new DateTime(2030, 1, 1)), Is.EqualTo(-1));
            Assert.That(TL.TimeLockActivated(), Is.False);
        }
    }
}
