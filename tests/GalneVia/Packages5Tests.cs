/*
 * Opens the router, RTCP and tool changer packages on their shipped profiles in the simulator. It
 * checks spindle control, drill pecking from a DXF, the RTCP tool-tip display and tool changes.
 * The abstract base only adds Set, which writes Name=Value pairs into a profile key. Each nested
 * fixture inherits Set and fills its own keys in FillProfile. Several checks reach private members
 * of Controller and MainForm through reflection, so renaming those members breaks these tests at
 * run time, not at compile time.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using NUnit.Framework;
using JalreRio;
using DalleRa;
using GalneVia;

namespace Tests.GalneVia
{
    /// <summary>Router, RTCP and tool changer packages, each opened on its shipped profile in simulation.</summary>
    public abstract class Packages5Tests : ControllerFixture
    {
        protected static void Set(RegistryKey K, params string[] Values)
        {
            // Each entry is split on '='. The first part is the value name and the second its
            // string value. Text after a second '=' is dropped, and an entry without '=' throws
            // when index 1 is read.
            foreach (string V in Values) K.SetValue(V.Split('=')[0], V.Split('=')[1]);
        }

        public class Router : Packages5Tests
        {
            protected override string ProfileName { get { return "NUnitPackages5Router"; } }
            protected override string Shipped { get { return "router"; } }
            /// <summary>
            /// SpindleDelay is what holds the program after M3 for the spin-up checked below.
            /// </summary>
            protected override void FillProfile() { Set(Profile.CreateSubKey("Router"), "SpindleDelay=300"); }

            [Test]
            public void M3AndM5SwitchTheSpindleAndItsSpeedWhileTheProgramRuns()
            {
                // No Ready call here; RunProgram starts the run with M3 ahead of the first move.
                RunProgram("M3\nG1 X5 F600\nM5\nG1 X6\n");

                Assert.That(Pump(() => (C.RadPC.OutPort & Driver.IOPin.P1) != 0), Is.True, "M3 switches the CW output on");
                // A speed of 12000 over a maximum of 24000 gives 0.5 on Analog1.
                Assert.That(C.RadPC.GetAnalog(Driver.Analog.Analog1), Is.EqualTo(0.5).Within(1e-6), "12000 of 24000");
                // Read as soon as the output is on: X still near zero shows the move waits for the
                // spindle delay.
                Assert.That(C.RadPC.Axes[0].Location, Is.LessThan(0.01), "the program waits for the spin-up");
                // X within 0.02 of 6 with no axis running means the program passed M5 and
                // finished.
                Assert.That(Pump(() => Math.Abs(C.RadPC.Axes[0].Location - 6) < 0.02 && C.RadPC.Status.Run == 0, 20000), Is.True, "runs on to its end, X " + C.RadPC.Axes[0].Location);
                Assert.That(C.RadPC.OutPort & Driver.IOPin.P1, Is.EqualTo(Driver.IOPin.None), "M5 switches it off");
                // One speed step adds 2000, so the output reads 14000 / 24000 ≈ 0.583.
                Assert.That(C.RadTI.InvokeCommand("SpindleSpeed,1"), Is.True, "speed step");
                Assert.That(C.RadPC.GetAnalog(Driver.Analog.Analog1), Is.EqualTo(14000.0 / 24000).Within(1e-6), "one step of 2000");
            }

            [Test]
            public void ADrillProgramPecksDownByThePierceStep()
            {
                // Waits for simulation mode, since this test skips Ready.
                Pump(() => (C.RadPC.Status.Control & Driver.Controls.Simulation) != 0);
                // NoDialog keeps the DXF import from showing its form, so the private OpenFile
                // runs without a user.
                DXFForm.NoDialog = true;
                // OpenFile is private and called by reflection with the file DXFTests.WriteDxf
                // returns and two false flags.
                typeof(Controller).GetMethod("OpenFile", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(C, new object[] { DXFTests.WriteDxf(), false, false });
                ToolPath P = C.RadPC.MainPath;
                // Z of every block after index 0, rounded to 3 decimals so the equality checks
                // below match -2 and -4 exactly.
                double[] Z = Enumerable.Range(1, P.BlockCount).Select(i => Math.Round(P.BlockArray[i].Location[2], 3)).ToArray();
                // Each hole pecks at -2 before reaching -4, so the two counts match; more than one
                // means several holes.
                Assert.That(Z.Count(z => z == -2), Is.EqualTo(Z.Count(z => z == -4)).And.GreaterThan(1), "one peck at -2 before each hole's bottom: " + string.Join(" ", Z));
                Assert.That(Z.Min(), Is.EqualTo(-4), "down to the DXF depth");
            }
        }

        /// <summary>
        /// Runs the fixture twice: rotary axes named A,B must give RTCPTypes.AB, and B,C must give
        /// B_Only.
        /// </summary>
        [TestFixture("A,B", Interface.RTCPTypes.AB)]
        [TestFixture("B,C", Interface.RTCPTypes.B_Only)]
        public class RTCP : Packages5Tests
        {
            string Axes; Interface.RTCPTypes Type;
            public RTCP(string Axes, Interface.RTCPTypes Type) { this.Axes = Axes; this.Type = Type; }
            protected override string ProfileName { get { return "NUnitPackages5RTCP"; } }
            protected override string Shipped { get { return "rtcp"; } }
            protected override void FillProfile()
            {
                // Axis3 and Axis4 get the two names, and the RTCP type checked below follows from
                // them.
                Set(Profile.CreateSubKey(@"General\Axis3"), "Name=" + Axes.Split(',')[0]);
                Set(Profile.CreateSubKey(@"General\Axis4"), "Name=" + Axes.Split(',')[1]);
            }

            [Test]
            public void RTCPOnShowsTheToolTipInTheLocationBox()
            {
                // Waits for simulation mode, since there is no Ready.
                Pump(() => (C.RadPC.Status.Control & Driver.Controls.Simulation) != 0);
                Assert.That(C.RadTI.RTCP_Type, Is.EqualTo(Type), "type from the rotary axes");
                Interface.Link L = C.RadTI.GetLink("RTCP-Enabled");
                // Enabled is cleared first and then recomputed by the command with Flag.Enabled,
                // so the check sees the command's answer rather than a stale true.
                L.Enabled = false; L.Command.Method(L, Interface.Flag.Enabled);
                Assert.That(L.Enabled, Is.True, "RTCP can be switched");
                // Switches RTCP on through the link with Flag.Set. The profile's Router\RTCP
                // Enabled must then read True, showing the choice is stored.
                L.Value = 1; L.Command.Method(L, Interface.Flag.Set);
                Assert.That(C.RadTI.RTCP_Enabled && Profile.OpenSubKey(@"Router\RTCP").GetValue("Enabled").ToString() == "True", Is.True, "on and kept");
                int B = Interface.GetAxisIndex("B");
                // Jogs B toward 90 at speed 100; the wait needs the jog ended within 0.01 of 90.
                C.RadPC.Jog(B, 90, 100);
                Assert.That(Pump(() => C.RadPC.Status.Jog == 0 && Math.Abs(C.RadPC.Axes[B].Location - 90) < 0.01, 10000), Is.True, "B at 90");
                double[] Shown = C.RadTI.GetRTCP_BCInverted(C.RadPC.Location);
                // With B at 90 the shown X and Z each read 100; Shown[1] is not checked.
                Assert.That(new[] { Shown[0], Shown[2] }, Is.EqualTo(new[] { 100.0, 100.0 }).Within(0.01), "the tool tip, 100 off the pivot");
                // A plain program must still open and run with RTCP on.
                RunProgram("G90 G1 X5 F600\nM30\n");
                Assert.That(Pump(() => Math.Abs(C.RadPC.Axes[0].Location - 5) < 0.02 && C.RadPC.Status.Run == 0, 10000), Is.True, "a program opens and runs");
            }
        }

        public class ToolChanger : Packages5Tests
        {
            protected override string ProfileName { get { return "NUnitPackages5ToolChanger"; } }
            protected override string Shipped { get { return "toolchanger"; } }
            protected override void FillProfile() { Set(Profile.CreateSubKey("ToolChanger"), "Velocity=300"); }

            /// <summary>
            /// Builds a fresh array of all axis locations on each read, so a saved copy does not
            /// change afterwards.
            /// </summary>
            double[] At { get { return C.RadPC.Axes.Select(A => A.Location).ToArray(); } }
            /// <summary>
            /// True when X and Y are both within 0.02 of the given point.
            /// </summary>
            bool Near(double X, double Y) { return Math.Abs(At[0] - X) < 0.02 && Math.Abs(At[1] - Y) < 0.02; }

            /// <summary>A change from the Tool N button ends when it ends; one the program asks for (T2) returns to where it left the path.</summary>
            [Test]
            public void TheProgramsToolCodeFetchesTheToolFromItsLocation()
            {
                Ready();
                // Tool 3 from its button sends the head to tool 3 at (110, 300).
                Assert.That(C.RadTI.InvokeCommand("T-ToolNo,3"), Is.True, "Tool 3");
                Assert.That(Pump(() => Near(110, 300), 30000), Is.True, "at tool 3");
                // The change ends when the main path is active again, no axis is running and no
                // timer remains.
                Assert.That(Pump(() => C.RadPC.ActivePath == C.RadPC.MainPath && C.RadPC.Status.Run == 0 && !C.RadPC.TimerAlive, 30000), Is.True, "the change ends");
                // A 1.5 s pause with a condition that is never true, so the next check shows the
                // change stays ended.
                Pump(() => false, 1500);
                Assert.That(C.RadPC.Status.Run == 0 && !C.RadPC.TimerAlive && C.RadPC.ActivePath == C.RadPC.MainPath, Is.True, "and stays ended");
                // T2 sits between two moves, so the program leaves its path to fetch tool 2 at
                // (60, 300) and then goes on to X2.
                RunProgram("G0 X1\nT2\nG0 X2\n");
                Assert.That(Pump(() => Near(60, 300), 30000), Is.True, "at tool 2: " + string.Join(" ", At));
                // Step tracks the largest change of Y plus Z between two polls; Last starts at the
                // tool-2 position.
                double Step = 0; double[] Last = At;
                Assert.That(Pump(() =>
                {
                    // Last is replaced by a fresh snapshot on each poll, so Step compares
                    // consecutive polls only.
                    Step = Math.Max(Step, Math.Abs(At[1] - Last[1]) + Math.Abs(At[2] - Last[2])); Last = At;
                    return Near(2, 0) && C.RadPC.Status.Run == 0;
                }, 30000), Is.True, "program goes on to its end: " + string.Join(" ", At));
                // Under 50 per poll means the way back to the path was travelled, not jumped.
                Assert.That(Step, Is.LessThan(50), "back to where it left the path before it goes on, with no jump");
                // The private static myT_ToolNo holds the mounted tool number, read by reflection.
                Assert.That(typeof(Controller).GetField("myT_ToolNo", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null), Is.EqualTo(2), "tool 2 mounted");
                // TCReg's CurrentTool keeps the same number as the string 2.
                Assert.That(Controller.TCReg.GetValue("CurrentTool").ToString(), Is.EqualTo("2"), "and kept");
            }

            object ToolField(int T, string Name)
            {
                // Reads element T of Controller's private myTools array, then a public field of
                // that element by name. An index outside the array throws.
                object Tool = ((Array)typeof(Controller).GetField("myTools", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(C)).GetValue(T);
                return Tool.GetType().GetField(Name).GetValue(Tool);
            }

            [Test]
            public void F4StoresTheMountedToolsLocation()
            {
                // Waits for simulation mode, since there is no Ready.
                Pump(() => (C.RadPC.Status.Control & Driver.Controls.Simulation) != 0);
                // Jogs X to 15 so F4 has a new location to store.
                C.RadPC.Jog(0, 15, 100);
                Assert.That(Pump(() => C.RadPC.Status.Jog == 0 && C.RadPC.Axes[0].Location > 14.9), Is.True, "X at 15");
                // The question F4 asks is answered Yes.
                Timer Yes = new Timer { Interval = 200, Enabled = true };
                // Every 200 ms the timer looks through the open forms for a button whose text,
                // without the '&' mnemonic, is Yes. It stops itself and clicks that button. A
                // WinForms timer ticks on the UI thread, so it fires while the question's message
                // loop runs.
                Yes.Tick += (s, e) => { foreach (Form F in Application.OpenForms) foreach (Button B in F.Controls.OfType<Button>()) if (B.Text.Replace("&", "") == "Yes") { Yes.Stop(); B.PerformClick(); return; } };
                // MainForm's private Controller field is pointed at this controller so the key
                // handler acts on C.
                typeof(MainForm).GetField("Controller", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Form, C);
                // Ctrl+Shift+Alt+F4 goes through the private key-up handler; the call returns
                // after the timer has answered the question.
                typeof(MainForm).GetMethod("MainForm_KeyUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Form, new object[] { Form, new KeyEventArgs(Keys.F4 | Keys.Control | Keys.Shift | Keys.Alt) });
                Yes.Dispose();
                // Tool 1's stored Location now has X 15.
                Assert.That(((double[])ToolField(1, "Location"))[0], Is.EqualTo(15).Within(0.01), "tool 1 is now at X 15");
                // TCRegT[1]'s X, read with a default of 0, shows the location was written to the
                // profile too.
                Assert.That(global::DalleRa.Registry.GetDbl(Controller.TCRegT[1], "X", 0), Is.EqualTo(15).Within(0.01), "and kept in the profile");
            }
        }
    }
}
