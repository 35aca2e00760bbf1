using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using NUnit.Framework;
using JalreRio;
using DalleRa;
using GalneVia;

namespace Tests.GalneVia
{
    /// <summary>DXF drawings opened through the Controller and the converter routines per machine type.</summary>
    [TestFixture]
    public class DXFTests : ControllerFixture
    {
        protected override string ProfileName { get { return "NUnitDXFProfile"; } }
        protected override void FillProfile() { Profile.CreateSubKey("DXF").SetValue("Feed", "200"); }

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

        [TestCase("Punch", false, 30, 0)]
        [TestCase("Injector", false, 30, 0)]
        [TestCase("SimpleDrill", false, 30, 0)]
        [TestCase("Welder", false, 30, 0)]
        [TestCase("Laser", false, 30, 0)]
        [TestCase("LaserPC", false, 40, -40)]
        [TestCase("HotWire", false, 30, 0)]
        [TestCase("Glass", false, 30, 0)]
        [TestCase("Cloth", false, 30, 0)]
        [TestCase("Spider", false, 30, 0)]
        [TestCase("Lanlalin5A", false, 30, 0)]
        [TestCase("Cutter", false, 30, 0)]
        [TestCase("Sewing", false, 30, 0)]
        [TestCase("Router", false, 30, 0)]
        [TestCase("Bead", false, 0, 0)]
        [TestCase("StoneProfile", false, 0, 0)]
        [TestCase("GlassEngraverDXF", false, 30, 0)]
        [TestCase("Weld", false, 0, 0)]
        // The part arrays of the DXF dialog and the DXF view (arrange, optimise).
        [TestCase("Cutter", true, 30, 0)]
        [TestCase("Plasma", true, 30, 0)]
        [TestCase("WaterJet", true, 30, 0)]
        [TestCase("FoamInjector", true, 30, 0)]
        [TestCase("Drill", true, 30, 0)]
        public void EachMachineTypeConvertsTheDrawing(string Routine, bool Parts, double X, double Y)
        {
            Assert.That(Interface.RadDXF.Open(WriteDxf()), Is.True);
            DXFConverter.Controller = C;
            DXFConverter.DXF = Interface.RadDXF;
            DXFConverter.Features = C.RadTI.DXFFeature;
            DXFConverter.Format = C.RadTI.ConvertFormat;
            DXFConverter.AtTheEndGotoZero = false;
            DXFConverter.Feed = 20;
            DXFConverter.ZUp = 5;
            DXFConverter.ZDown = DXFConverter.ZDownStep = -2;
            DXFConverter.Step = 1;
            DXFConverter.PCL_Width = 100; DXFConverter.PCL_Height = 60; DXFConverter.PCL_Radius = 2; DXFConverter.ZDistance = 4;
            // As the radox package (torch base angle) and the tool table (glass engraver tool heights) set them.
            DXFConverter.C_TorchBaseAngle = 28;
            Array Tools = (Array)typeof(Controller).GetField("myTools", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(C);
            object T = Tools.GetValue(1);
            T.GetType().GetField("ToolHeight").SetValue(T, 10.0);
            Tools.SetValue(T, 1); Tools.SetValue(T, 2);
            MemoryStream M = new MemoryStream();
            StreamWriter W = new StreamWriter(M);
            if (Parts)
                typeof(DXFConverter).GetMethod(Routine, new[] { typeof(TextWriter), typeof(global::MidaRo.Interpreter.PointD[][]) }).Invoke(null, new object[] { W, Interface.RadDXF.Objects.ConvertAll(O => O.Points).ToArray() });
            else
                typeof(DXFConverter).GetMethod(Routine, new[] { typeof(TextWriter) }).Invoke(null, new object[] { W });
            W.Flush();
            C.OpenText(System.Text.Encoding.ASCII.GetString(M.ToArray()));
            ToolPath P = C.RadPC.MainPath;
            Assert.That(P.BlockCount, Is.GreaterThan(5));
            // LaserPC wraps Y round the tube's profile, Bead and StoneProfile work in X/Z, Weld and StoneProfile end at zero.
            Assert.That(P.BlockArray[P.BlockCount].Location[0], Is.EqualTo(X).Within(0.01));
            Assert.That(P.BlockArray[P.BlockCount].Location[1], Is.EqualTo(Y).Within(0.01));
        }
    
        [Test]
        public void TheDXFViewMovesADrawingOffTheOriginIntoItsBorder()
        {
            var P = new global::MidaRo.Interpreter.PointD[] { new global::MidaRo.Interpreter.PointD(110, 55), new global::MidaRo.Interpreter.PointD(130, 65) };
            using (var V = new global::MelneNex.Controls.DXFView())
            {
                V.Part = new[] { new global::MelneNex.Controls.DXFView.Parts(P) };
                Assert.That(V.Border.X, Is.EqualTo(20));
                Assert.That(V.Part[0].BasePoints[0].X, Is.EqualTo(0));
                Assert.That(V.Part[0].DrawPoints[1], Is.EqualTo(new System.Drawing.PointF(20, 10)), "drawn where the fit view shows");
            }
        }
    }
}
