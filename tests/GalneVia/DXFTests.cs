using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.Win32;
using NUnit.Framework;
using JalreRio;
using DalleRa;
using GalneVia;
using MelneNex.Controls;

namespace Tests.GalneVia
{
    /// <summary>DXF drawings opened through the Controller and the converter routines per machine type.</summary>
    [TestFixture]
    public class DXFTests : ControllerFixture
    {
        protected override string ProfileName { get { return "NUnitDXFProfile"; } }
        protected override void FillProfile()
        {
            // EachMachineType's cases open the shipped profile of their type, or name the type where none ships.
            object[] Case = TestContext.CurrentContext.Test.Arguments;
            string Shipped = Path.Combine(TestContext.CurrentContext.TestDirectory, "../../../GalneVia/profile/brinetocam-pro", Case.Length > 0 ? (string)Case[0] : "-");
            if (Directory.Exists(Shipped)) Copy(Shipped, Profile); else if (Case.Length > 0) Profile.SetValue("Machine", Case[0]);
            Profile.CreateSubKey("DXF").SetValue("Feed", "200");
            // The converter's settings are what the type's package and DXF form give, not those of an earlier case.
            DXFConverter.Feed = DXFConverter.Feed2 = DXFConverter.ZUp = DXFConverter.ZDown = 0;
        }

        internal static string WriteDxf()
        {
            // A 20 x 10 rectangle with its lower-left corner at (10, 5), then a line from (40, 5) to (50, 15).
            string Name = Path.Combine(Path.GetTempPath(), "galnevia-test.dxf");
            File.WriteAllText(Name, string.Join("\n",
                "0", "SECTION", "2", "ENTITIES",
                "0", "LWPOLYLINE", "8", "0", "62", "1", "90", "4", "70", "1",
                "10", "10", "20", "5", "10", "30", "20", "5", "10", "30", "20", "15", "10", "10", "20", "15",
                "0", "LINE", "8", "0", "62", "1", "10", "40", "20", "5", "11", "50", "21", "15",
                "0", "ENDSEC", "0", "EOF", ""));
            return Name;
        }

        [Test]
        public void ADXFFileOpensAsGCodeAndRunsInSimulation()
        {
            Pump(() => (C.RadPC.Status.Control & Driver.Controls.Simulation) != 0);
            // As the open-file command opens it (OpenFile(name, false)); DXFForm.NoDialog takes the stored settings.
            Controller.Types = "router";
            DXFForm.NoDialog = true;
            typeof(Controller).GetMethod("OpenFile", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(C, new object[] { WriteDxf(), false, false });
            Assert.That(C.RadPC.MainPath.BlockCount, Is.GreaterThanOrEqualTo(5));
            Interface.Link Run = C.RadTI.GetLink("Run,1");
            Assert.That(Pump(() => { Run.Enabled = false; Run.Command.Method(Run, Interface.Flag.Enabled); return Run.Enabled; }), Is.True, "Run enabled");
            C.RadTI.InvokeCommand("Run,1");
            // The start point "bottomleft" moves the drawing's lower-left corner to the origin; the line is cut last, towards its start.
            Assert.That(Pump(() => Math.Abs(C.RadPC.Axes[0].Location - 30) < 0.02 && C.RadPC.Status.Run == 0, 30000), Is.True, "X " + C.RadPC.Axes[0].Location);
            Assert.That(C.RadPC.Axes[1].Location, Is.EqualTo(0).Within(0.02));
            Assert.That(C.RadPC.Axes[2].Location, Is.EqualTo(5).Within(0.02), "Z up");
        }

        /// <summary>Opens a DXF file as the Open button does: the type's DXF form takes its stored settings, the DXF dialog is answered by its button Button; returns what that button threw.</summary>
        Exception OpenDxf(string Name, string Button)
        {
            Exception Error = null;
            Timer T = new Timer { Interval = 200 };
            T.Tick += (s, e) =>
            {
                foreach (Form F in Application.OpenForms)
                    if (F is DXFDialog)
                    {
                        T.Stop();
                        try { ((ToolStripItem)typeof(DXFDialog).GetField(Button, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(F)).PerformClick(); }
                        catch (Exception X) { Error = X; F.Close(); }
                        return;
                    }
            };
            T.Start();
            DXFForm.NoDialog = true;
            typeof(Controller).GetMethod("OpenFile", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(C, new object[] { Name, false, false });
            DXFForm.NoDialog = false;
            T.Dispose();
            return Error;
        }

        /// <summary>The program that the last DXF was converted into, as the controller holds it.</summary>
        string Converted()
        {
            return System.Text.Encoding.ASCII.GetString(((MemoryStream)typeof(Controller).GetField("DXFMemory", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(C)).ToArray());
        }

        // What each machine type's converter writes that the others don't, from its own DXF form or dialog and its
        // shipped profile where there is one; the program codes show as the commands that the profile maps them to.
        [TestCase("router", @"\(Spindle,1\)S18000(?s).*G0Z0\s+G1Z-2\s+G4P500\s+G1Z-4\s+G4P500\s+G0Z5\s")]
        [TestCase("cutter5a", @"^G90\s+F\d+\s+M4\s+G1X0Y0\s(?s).*M3\s+G0X40Y10\s+M4\s")]
        [TestCase("plasma", @"^G90\s+F12000\s+G0Z0\s+G1Z-10\s+\(P-Cut,1\)(?s).*\(P-Cut,0\)\s+G0Z5\s")]
        [TestCase("plasma5a", @"A0C0\s+G0X40Y10\s+G0Z\S*A0B0\s+M4\s+G1X30Y0Z\S*A0B0\s")]
        [TestCase("cutterweld", @"G1X0Y10C-90\s+G1X20Y10C-180\s")]
        [TestCase("waterjet", @"(?s)G0Z0\s+\(W-Cut,1\).*\(W-Cut,0\)\s+G0Z20\s")]
        [TestCase("foaminjector", @"\(FI-Inject,1\)\s+G4P500\s+G1X0Y0\s+G1X0Y1\s+G1X0Y2\s")]
        [TestCase("punch", @"^G90\s+F12000\s+(G1X\d+Y\d+\s+\(P-Punch,1\)\s+){6}M30")]
        [TestCase("injector", @"\(I-Inject,1\)\s+G1X0Y10\s+G1X20Y10\s+G1X20Y0\s+G1X0Y0\s+\(I-Inject,0\)")]
        [TestCase("welder", @"G0X0Y0\s+M8\s+G1X0Y10\s(?s).*M9\s+G0X40Y10\s+M8\s")]
        [TestCase("glassengraving", @"(?s)T1\s+\(Spindle,1\)S3000\s+M8\s.*G1X0Y10Z-[\d.]+C-90\s.*T2\s.*M30")]
        [TestCase("hotwire", @"^G90\s+F12000\s+\(H-HotWire,1\)\s+G0X0Y0\s+G1X0Y10\s+M0\s(?s).*\(H-HotWire,0\)")]
        [TestCase("laserpc", @"M8\s+G0Z60\s(?s).*M4\s+G1X0Y-[\d.]+Z[\d.]+A-[\d.]+F")]
        [TestCase("laser", @"^G90\s+\(L-Cut,1\)F12000\s+G1X0Y10\s(?s).*\(L-Cut,0\)\s+G0X40Y10\s")]
        [TestCase("cloth", @"^G90\s+F12000\s+G0X0Y0\s+G1X0Y10\s")]
        [TestCase("stoneprofile", @"G0Z20\s+M3S18000\s+G0Y0\s+G1Z-10\s+G1X1000\s")]
        [TestCase("bead", @"(?s)\(Spindle,1\)S3000\s.*M40\s.*G1X0Z10\s+G1X20Z10\s.*M99")]
        [TestCase("sewing", @"^G90\s+M78\s+F3000\s+M79\s+G1X0Y10R3\.333\s(?s).*G0R160\s+\(SW-Cut,1\)\s+F600\s+G1R161\s+\(SW-Cut,0\)\s+M78\s+M30\s*End X\S+ Y\S+ R161$")]
        public void EachMachineTypeWritesItsOwnCodes(string Machine, string Codes)
        {
            Assert.That(OpenDxf(WriteDxf(), "ToolBarOK"), Is.Null);
            string Program = Converted();
            Program = Regex.Replace(Program, @"M\d+", M => { Interface.Link L; return C.RadTI.InterruptCodes.TryGetValue(M.Value.ToLower(), out L) ? "(" + L.Command.Name + "," + L.Arg + ")" : M.Value; });
            // Then where the path that the program's reader made ends, on each of its axes.
            ToolPath P = C.RadPC.MainPath;
            Program += "End" + string.Concat(P.Axes.Select((A, i) => " " + A.Name + Math.Round(P.BlockArray[P.BlockCount].Location[i], 3)));
            Assert.That(Program, Does.Match(Codes));
        }

        [TestCase("laserpc")]
        public void ALaserPCTraverseAlongOneFlatSideIsWritten(string Machine)
        {
            Profile.CreateSubKey("DXF").SetValue("MultiColor", "True");
            Profile.CreateSubKey(@"DXF\Green").SetValue("Traverse", "True");
            Restart();
            // A red cut, then a green traverse along the top side of the section.
            string Name = Path.Combine(Path.GetTempPath(), "galnevia-traverse.dxf");
            File.WriteAllText(Name, string.Join("\n", "0", "SECTION", "2", "ENTITIES",
                "0", "LINE", "8", "0", "62", "1", "10", "0", "20", "0", "11", "0", "21", "10",
                "0", "LINE", "8", "0", "62", "3", "10", "10", "20", "20", "11", "40", "21", "20",
                "0", "ENDSEC", "0", "EOF", ""));
            Assert.That(OpenDxf(Name, "ToolBarOK"), Is.Null);
            string Program = Converted();
            Assert.That(Program, Does.Match(@"M3\s+G0Z\S+\s+G0X40Y"));
        }

        [TestCase("laserpc")]
        public void ALaserPCDrawingBelowItsZeroWrapsBackAlongTheSection(string Machine)
        {
            // A cut 10 to 20 below the drawing's zero, kept where it is drawn, lies on the left flat side of the shipped 100 x 60 section.
            Profile.CreateSubKey("DXF").SetValue("StartPoint", "None");
            Restart();
            string Name = Path.Combine(Path.GetTempPath(), "galnevia-below.dxf");
            File.WriteAllText(Name, string.Join("\n", "0", "SECTION", "2", "ENTITIES",
                "0", "LINE", "8", "0", "62", "1", "10", "5", "20", "-20", "11", "5", "21", "-10", "0", "ENDSEC", "0", "EOF", ""));
            Assert.That(OpenDxf(Name, "ToolBarOK"), Is.Null);
            string Program = Converted();
            Assert.That(Program, Does.Match(@"M4\s+G1X5Y\S+A-90F\S+\s+M3"));
        }

        [TestCase("simpledrill", @"^G90\s+F200\s+M3S18000\s+G0Z2\.5\s+G1Z2\.25\s")]
        [SetCulture("de-DE")]
        public void ASimpleDrillWritesItsNumbersInTheProgramsFormatUnderAnyCulture(string Machine, string Codes)
        {
            Profile.CreateSubKey("DXF").SetValue("Up", "2.5");
            EachMachineTypeWritesItsOwnCodes(Machine, Codes);
        }

        [Test]
        public void TheDXFDialogGivesAnEmptyPathForAnEmptyDrawingAndItsCloseKeepsTheProgram()
        {
            Controller.Types = "waterjet";
            OpenProgram("G1 X5\nG1 X10\nM30\n");
            string Empty = Path.Combine(Path.GetTempPath(), "galnevia-empty.dxf");
            File.WriteAllText(Empty, "0\nSECTION\n2\nENTITIES\n0\nENDSEC\n0\nEOF\n");
            Assert.That(OpenDxf(Empty, "ToolBarExit"), Is.Null);
            ToolPath P = C.RadPC.MainPath;
            Assert.That(P.BlockArray[P.BlockCount].Location[0], Is.EqualTo(10), "Close keeps the loaded program");
            Assert.That(OpenDxf(Empty, "ToolBarOK"), Is.Null, "Open on an empty drawing");
            Assert.That(Enumerable.Range(1, P.BlockCount).All(i => P.BlockArray[i].Location[0] == 0 && P.BlockArray[i].Location[1] == 0), Is.True, "an empty path");
        }
    }
}
