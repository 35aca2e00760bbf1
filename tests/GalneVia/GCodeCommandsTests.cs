using System;
using System.IO;
using System.Linq;
using System.Reflection;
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
    /// The G-code file commands of the main program, invoked as its keys and buttons invoke them,
    /// on a profile of its own (deleted after), in simulation. Progress-bar texts are read from its log.
    /// </summary>
    [TestFixture]
    public class GCodeCommandsTests : ControllerFixture
    {
        string Log = Path.Combine(Path.GetTempPath(), "galnevia-gcode-test.log");

        protected override string ProfileName { get { return "NUnitGCodeProfile"; } }
        protected override void FillProfile()
        {
            RegistryKey E = Profile.CreateSubKey(@"Display\Tab1\Element1");
            foreach (string V in new[] { "Type=GCode", "Left=1", "Top=1", "Width=6", "Height=5", "Enabled=True" })
                E.SetValue(V.Split('=')[0], V.Split('=')[1]);
        }

        [SetUp]
        public void SetUp()
        {
            File.Delete(Log);
            global::DalleRa.Tools.ProgBar.LogFile = Log;
        }

        [TearDown]
        public void TearDown()
        {
            global::DalleRa.Tools.ProgBar.LogFile = null;
            Controller.SECURE = false;
            Controller.Types = "";
            foreach (Form F in Application.OpenForms.OfType<ReportForm>().ToArray()) F.Close();
        }

        string Open(string Name, string Text)
        {
            Name = Path.Combine(Path.GetTempPath(), Name);
            if (Text != null) File.WriteAllText(Name, Text);
            C.RecentFileName = Name;
            Assert.That(C.RadTI.InvokeCommand("OpenRecentFile"), Is.True);
            return Name;
        }

        string Logged { get { return File.Exists(Log) ? File.ReadAllText(Log) : ""; } }

        /// <summary>Ctrl+Shift+Alt+Key on the main form, as the user presses it.</summary>
        void MaintenanceKey(Keys Key)
        {
            typeof(MainForm).GetField("Controller", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Form, C);
            typeof(MainForm).GetMethod("MainForm_KeyUp", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Form, new object[] { Form, new KeyEventArgs(Key | Keys.Control | Keys.Shift | Keys.Alt) });
        }

        [Test]
        public void ASecureFileOpensAsItsSourceAndRefusesSaveAndEdit()
        {
            const string Text = "G90 G0 X5 Y5\nG1 X20 Y10 F1200 (cut)\nG2 X30 Y0 I5 J-10\nG1 X0\nM30\n";
            Open("galnevia-secure.nc", Text);
            string Secure = Path.Combine(Path.GetTempPath(), "galnevia-secure.rcsf");
            Assert.That(C.Encode(Secure, C.RadPC.Serial), Is.True);
            Assert.That(File.ReadAllText(Secure), Does.Not.Contain("G1 X20"), "scrambled");
            Open(Secure, null);
            Assert.That(Controller.SECURE, Is.True);
            string[] Lines = Text.TrimEnd('\n').Split('\n');
            for (int i = 1; i <= Lines.Length; i++) Assert.That(C.RadPC.MainPath.BlockArray[i].Text, Is.EqualTo(Lines[i - 1]));
            Assert.That((C.RadPC.Status.Control & Driver.Controls.Online) == 0 && C.RadPC.Status.Run == 0, "the maintenance keys are allowed");
            MaintenanceKey(Keys.S);
            MaintenanceKey(Keys.E);
            Assert.That(Logged, Does.Not.Contain("Save File").And.Not.Contain("Edit G-Code"));
        }

        [TestCase("", "Work Length : 50.0mm", "Total Length : 60.0mm")]
        [TestCase("router", "Total Price", "0.1m × 4.0 : 0.2")]
        public void TheReportShowsTheFiguresOfThePath(string Types, string Figure1, string Figure2)
        {
            Open("galnevia-report.nc", "G0 X10\nG1 X40 Y40 F600\n");
            Controller.Types = Types;
            global::DalleRa.Registry.SetFloat(C.RadTI.FormsReg, "UnitPrice", 4);
            Assert.That(C.RadTI.InvokeCommand("OpenReport"), Is.True);
            ReportForm F = Application.OpenForms.OfType<ReportForm>().Single();
            string Report = F.Controls.OfType<RichTextBox>().Single().Text;
            Assert.That(Report, Does.Contain("Length of X : 30.0 mm\nLength of Y : 40.0 mm"));
            Assert.That(Report, Does.Contain(Figure1).And.Contain(Figure2));
        }

        [Test]
        public void FindNextStepsToTheNextBlockHoldingTheCodeAndWraps()
        {
            Open("galnevia-find.nc", "G90 G0 X5 Y5\nG1 X20 Y10 F1200\nG1 X30\nG1 x20 Y0\nM30\n");
            FindCodeForm.TextToFind = "X20";
            int[] Found = new int[3];
            for (int i = 0; i < 3; i++)
            {
                Assert.That(C.RadTI.InvokeCommand("FindCode,1"), Is.True);
                Found[i] = C.RadTI.GCodeBox.BlockNumber;
            }
            Assert.That(Found, Is.EqualTo(new[] { 2, 4, 2 }));
        }

        [TestCase(0, 1)]
        [TestCase(3, 3)]
        [TestCase(99, 6)]
        public void ABlockNumberIsKeptWithinTheProgram(int Asked, int Shown)
        {
            Open("galnevia-block.nc", "G0 X1\nG1 X2\nG1 X3\nG1 X4\nG1 X5\n");
            Interface.Link L = C.RadTI.GetLink("BlockNumber");
            L.Value = Asked;
            L.Command.Method(L, Flag.Set);
            Assert.That(C.RadTI.GCodeBox.BlockNumber, Is.EqualTo(Shown));
        }

        [Test]
        public void AMalformedLineIsReportedAndTheProfilesMCodeReachesItsCommand()
        {
            C.RadTI.GCodeReg.CreateSubKey("M8").SetValue("Link", "ToggleOutPort,2");
            Open("galnevia-bad.nc", "G0 X1\nG1 X2 Y\nM8\nG1 X3 #\nG1 X4\n");
            Assert.That(Logged, Does.Contain("line 2 : G1 X2 Y").And.Contain("line 4 : G1 X3 #"));
            ToolPath P = C.RadPC.MainPath;
            Assert.That(P.BlockCount, Is.EqualTo(5));
            Interface.InterruptsClass I = C.RadTI.Interrupts[Math.Abs(P.BlockArray[3].Interrupt) - 1];
            Assert.That(I.CInt.Single().Link.Command.Name, Is.EqualTo("ToggleOutPort"));
            Assert.That(I.CInt.Single().Link.Arg, Is.EqualTo(2));
        }

        [Test]
        public void ClearToolPathEmptiesThePath()
        {
            Open("galnevia-clear.nc", "G0 X1\nG1 X2\nM30\n");
            Assert.That(C.RadTI.InvokeCommand("ClearToolPath"), Is.True);
            Assert.That(C.RadPC.MainPath.BlockCount, Is.EqualTo(0));
            Assert.That(C.RadTI.InvokeCommand("ClearToolPath"), Is.False, "nothing left to clear");
        }
    }
}
