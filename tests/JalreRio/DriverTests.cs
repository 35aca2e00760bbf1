/*
 * Opens a three-axis Driver on the simulator before each test and closes it after, then drives
 * paths, jogs, homing, outputs, inputs, limits, rotary wrapping and the timer through its public
 * members. Results are read both from the Driver's status and location and from the static
 * Simulator.Controller, whose counters and output port outlive each test. The fixture is
 * non-parallel because every test shares that static board state. WaitFor polls conditions because
 * the board reports its status asynchronously.
 */
using System;
using System.Threading;
using JalreRio;
using NUnit.Framework;

namespace Tests.JalreRio
{
    /// <summary>The Driver as the program uses it, on the board's stand-in (the Simulator).</summary>
    [TestFixture, NonParallelizable]
    public class DriverTests
    {
        /// <summary>
        /// Recreated in each SetUp, so no Driver state carries between tests; the simulator's
        /// static state does.
        /// </summary>
        Driver RadPC;

        /// <summary>
        /// Polls every 10 ms for Ms / 10 rounds and then checks once more, so the condition gets a
        /// final chance after the full wait; with the default 5000 that is 500 sleeps, and an Ms
        /// below 10 gives a single check.
        /// </summary>
        internal static bool WaitFor(Func<bool> Condition, int Ms = 5000)
        {
            for (int t = 0; t < Ms / 10; t++) { if (Condition()) return true; Thread.Sleep(10); }
            return Condition();
        }

        [SetUp]
        public void Open()
        {
            RadPC = new Driver(3);
            // Home locations are zeroed before Open, so homing in the Home test lands every axis
            // at 0.
            foreach (Axis A in RadPC.Axes) A.HomeLocation = 0;
            RadPC.Open(true, null);
            // Open returns before the board is online; the Simulation control flag shows the
            // connection is up.
            Assert.That(WaitFor(() => (RadPC.Status.Control & Driver.Controls.Simulation) != 0), "online");
        }

        /// <summary>
        /// Clears simulated inputs, which the input, limit and home tests set, so the next test
        /// starts with none.
        /// </summary>
        [TearDown]
        public void Close() { RadPC.Close(); RadPC.InPortSimulator = Driver.IOPin.None; }

        [Test]
        public void OpenOnSimulator_SimulationNotOnline_RegistrationRefused()
        {
            // On the simulator only Simulation is set, never Online.
            Assert.That(RadPC.Status.Control & (Driver.Controls.Online | Driver.Controls.Simulation), Is.EqualTo(Driver.Controls.Simulation));
            // The Simulator answers no registration: no level, no key, every code refused.
            Assert.That(RadPC.Register("ABCD-EFGH"), Is.EqualTo(0));
            // Level and key stay at their empty values because the rejected code sets neither.
            Assert.That(RadPC.RegisterLevel, Is.EqualTo(0));
            Assert.That(RadPC.RegisterKey, Is.Empty);
            Assert.That(RadPC.ReadControllerMemory(Driver.MemoryType.ControllerFlash, 0), Is.Null);
        }

        [Test]
        public void RunToolPath_LinesAndArc_ReachesEnd()
        {
            ToolPath P = RadPC.MainPath;
            // Pulse counts are static and keep counting across tests, so a copy taken first serves
            // as the baseline.
            int[] Pulse0 = (int[])Simulator.Controller.Pulse.Clone();
            bool Purge = false; int Stopped = 0;
            // Purge is recorded from the stop event; a path that runs to its end should report it
            // true.
            RadPC.ToolPathStoped += (T, Manual, Pg) => { Purge = Pg; Stopped++; };
            P.Begin();
            P.Feed = 200; P.Traverse = 300;
            P.AddLine(new double[] { 10, 0, 0 }, true, "G0 X10");
            P.AddArc(new double[] { 20, 10, 0 }, 10, false, "G3 X20 Y10 R10");
            P.AddLine(new double[] { 20, 15, -2 }, false, "G1 Y15 Z-2");
            P.End();
            // End must leave PathExist set before Run is called.
            Assert.That(RadPC.Status.Control & Driver.Controls.PathExist, Is.Not.EqualTo((Driver.Controls)0));
            RadPC.Run(P, Driver.PathDirections.Forward);
            Assert.That(WaitFor(() => Stopped > 0, 10000), "path ended");
            Assert.That(Purge, Is.True);
            Assert.That(P.Status, Is.EqualTo(ToolPath.Statuses.End));
            Assert.That(RadPC.Location, Is.EqualTo(new double[] { 20, 15, -2 }).Within(1e-6));
            Assert.That(RadPC.Status.Run, Is.EqualTo(Driver.AxisFlag.None));
            // The board played the blocks: its step counts are the same place.
            Assert.That(WaitFor(() => Simulator.Controller.Pulse[0] - Pulse0[0] == 2000));
            Assert.That(Simulator.Controller.Pulse[1] - Pulse0[1], Is.EqualTo(1500));
            Assert.That(Simulator.Controller.Pulse[2] - Pulse0[2], Is.EqualTo(-200));
        }

        [Test]
        public void AnEmptyBlockAfterAnArcStandsAtTheArcsEnd()
        {
            ToolPath P = RadPC.MainPath;
            P.Begin();
            P.Feed = 200; P.Traverse = 300;
            P.AddLine(new double[] { 10, 0, 0 }, true, "G0 X10");
            P.AddArc(new double[] { 20, 10, 0 }, 10, false, "G3 X20 Y10 R10");
            P.AddEmpty("(run from here)");
            P.End();
            // Pointing the path at the empty block should report the arc's end point, not the
            // origin.
            P.BlockNumber = 3;
            Assert.That(P.Location, Is.EqualTo(new double[] { 20, 10, 0 }).Within(1e-6));
        }

        [Test]
        public void Jog_ThenStop_AxisStopsShortOfTarget()
        {
            bool Manual = false; int Stopped = 0;
            RadPC.AxisStoped += (A, M) => { Manual = M; Stopped++; };
            // A 1000 target at feed 50 keeps the axis moving long enough for the stop to land
            // mid-jog.
            RadPC.Jog(0, 1000, 50);
            Assert.That(WaitFor(() => RadPC.Axes[0].Location > 1), "moving");
            Assert.That(RadPC.Status.Jog, Is.EqualTo(Driver.AxisFlag.X));
            RadPC.Stop(0);
            Assert.That(WaitFor(() => Stopped > 0), "stopped");
            Assert.That(Manual, Is.True);
            double L = RadPC.Axes[0].Location;
            // Location is read, then read again 100 ms later, to show the axis really came to
            // rest.
            Thread.Sleep(100);
            Assert.That(RadPC.Axes[0].Location, Is.EqualTo(L));
            Assert.That(L, Is.GreaterThan(1).And.LessThan(100));
        }

        [Test]
        public void Jog_StopBeforeTheNextStatus_AxisStops()
        {
            // A short key press: the release comes before the board reports the jog.
            RadPC.Jog(0, 1000, 50);
            // The stop is sent straight after the jog, before the board has reported it, and must
            // still stop the axis.
            RadPC.Stop(0);
            Assert.That(WaitFor(() => RadPC.Status.Jog == 0), "stopped");
            double L = RadPC.Axes[0].Location;
            Thread.Sleep(200);
            Assert.That(RadPC.Axes[0].Location, Is.EqualTo(L).And.LessThan(1));
        }

        [Test]
        public void Jog_ByDistance_EndsThere()
        {
            RadPC.Jog(1, -2.5, 100);
            // Jog is still zero before the board reports the jog start, so the location also has
            // to have left 0 before the end counts.
            Assert.That(WaitFor(() => RadPC.Status.Jog == 0 && RadPC.Axes[1].Location != 0));
            Assert.That(RadPC.Axes[1].Location, Is.EqualTo(-2.5).Within(1e-9));
        }

        [TestCase(false)]
        [TestCase(true)]
        public void Home_SetsHomeLocationAndHomeDone(bool WithPin)
        {
            int Done = 0;
            RadPC.HomeDone += () => Done++;
            // Starting away from zero makes homing move; with a pin the axis must pass below 4.5
            // first.
            RadPC.Location = new double[] { 5, 6, 7 };
            if (WithPin)
            {
                RadPC.Axes[0].HomePin = Driver.IOPin.P3;
                RadPC.Axes[0].HomeVelocity = 50;
                RadPC.Axes[0].HomeDetectVelocity = 5;
            }
            RadPC.Home(Driver.AxisFlag.X | Driver.AxisFlag.Y | Driver.AxisFlag.Z);
            if (WithPin)
            {
                // The axis goes toward its home side until the pin, then back to the board's edge.
                Assert.That(WaitFor(() => RadPC.Axes[0].Location < 4.5), "seeking home");
                Assert.That(RadPC.Status.Control & Driver.Controls.Homing, Is.EqualTo(Driver.Controls.Homing));
                // Setting the home input ends the seek; the axis then moves to its final home
                // place.
                RadPC.InPortSimulator = Driver.IOPin.P3;
            }
            Assert.That(WaitFor(() => Done > 0), "home done");
            Assert.That(RadPC.Status.Control & (Driver.Controls.HomeDone | Driver.Controls.Homing), Is.EqualTo(Driver.Controls.HomeDone));
            Assert.That(WaitFor(() => RadPC.Status.Jog == 0));
            // All three axes end at 0, the home location set in SetUp.
            Assert.That(RadPC.Location, Is.EqualTo(new double[] { 0, 0, 0 }));
        }

        [Test]
        public void SetOutPort_ReadBackFromBoard()
        {
            Driver.IOPin Seen = 0;
            RadPC.OutPortChanged += (N, O) => Seen = N;
            RadPC.SetOutPort(Driver.IOPin.None, Driver.IOPin.P1 | Driver.IOPin.P3 | Driver.IOPin.P32);
            // The first argument clears pins and the second sets them: P1 leaves, P9 joins, P3 and
            // P32 stay.
            RadPC.SetOutPort(Driver.IOPin.P1, Driver.IOPin.P9);
            Assert.That(RadPC.OutPort, Is.EqualTo(Driver.IOPin.P3 | Driver.IOPin.P9 | Driver.IOPin.P32));
            Assert.That(Seen, Is.EqualTo(RadPC.OutPort));
            Assert.That(WaitFor(() => Simulator.Controller.OutPort == RadPC.OutPort));
            // A buffered change travels with the motion blocks and lands the same way.
            RadPC.SetBufferdOutPort(Driver.IOPin.P32, Driver.IOPin.None);
            Assert.That(WaitFor(() => Simulator.Controller.OutPort == (Driver.IOPin.P3 | Driver.IOPin.P9)));
        }

        [Test]
        public void SimulatedInput_ReachesInPort()
        {
            Driver.IOPin Seen = 0;
            RadPC.InPortChanged += (N, O) => Seen = N;
            // The simulated input goes to the board and comes back through the status, so InPort
            // is polled.
            RadPC.InPortSimulator = Driver.IOPin.P5 | Driver.IOPin.P20;
            Assert.That(WaitFor(() => RadPC.InPort == (Driver.IOPin.P5 | Driver.IOPin.P20)));
            Assert.That(RadPC.GetInPort(Driver.IOPin.P20), Is.True);
            Assert.That(RadPC.GetInPort(Driver.IOPin.P6), Is.False);
            Assert.That(WaitFor(() => Seen == RadPC.InPort));
        }

        [Test]
        public void Limit_BlocksJogTowardIt()
        {
            RadPC.Axes[0].PLimitPin = Driver.IOPin.P2;
            RadPC.InPortSimulator = Driver.IOPin.P2;
            // With P2 as X's positive limit and P2 on, the board reports X on the positive limit.
            Assert.That(WaitFor(() => RadPC.Status.LimitP == Driver.AxisFlag.X));
            Assert.That(RadPC.Status.Control & Driver.Controls.Limit, Is.EqualTo(Driver.Controls.Limit));
            RadPC.Jog(0, 5, 50);
            Thread.Sleep(200);
            // A jog toward the active limit is refused, so X stays at exactly 0 after 200 ms.
            Assert.That(RadPC.Axes[0].Location, Is.EqualTo(0));
            RadPC.Jog(0, -10, 50);
            // A jog away from the limit is allowed; passing -0.5 shows it moved.
            Assert.That(WaitFor(() => RadPC.Axes[0].Location < -0.5));
        }

        [Test]
        public void WrapNear_RewrapsARotaryAxisToTheSameAngleNearTheTarget()
        {
            Axis A = RadPC.Axes[2];
            // A rotary axis with a 0 to 360 course; the home direction is set along with the
            // course limits.
            A.Rotary = true; A.MinCourse = 0; A.MaxCourse = 360; A.HomeDirection = Driver.Directions.Positive;
            A.Location = 350;
            Assert.That(WaitFor(() => A.Location == 350));
            RadPC.WrapNear(new double[] { RadPC.Axes[0].Location, RadPC.Axes[1].Location, 10 });
            // 350 and -10 are the same angle; -10 is the one nearest the target 10, 20 away
            // instead of 340.
            Assert.That(WaitFor(() => A.Location == -10), "at " + A.Location);
        }

        [Test]
        public void Timer_TicksUntilRunEndsIt()
        {
            object Obj = new object();
            int Ticks = 0, Flag = 0, Time = 0;
            // Only ticks for this test's object are counted; the last flag and time seen are kept.
            RadPC.TimerTick += (O, F, T) => { if (O == Obj) { Ticks++; Flag = F; Time = T; } };
            // The flag 6 given here comes back with each tick.
            RadPC.SetTimer(Obj, 20, 6);
            Assert.That(WaitFor(() => Ticks >= 2));
            Assert.That(RadPC.TimerAlive && RadPC.TimerObject == Obj, Is.True);
            Assert.That(Flag, Is.EqualTo(6));
            // Jumping the timer ahead by 3600000 should show in the next tick's time.
            RadPC.TimerJump(3600000);
            Assert.That(WaitFor(() => Time >= 3600000));
            // Starting a run ends the timer, which TimerAlive then reports.
            RadPC.Run();
            Assert.That(RadPC.TimerAlive, Is.False);
        }
    }
}
