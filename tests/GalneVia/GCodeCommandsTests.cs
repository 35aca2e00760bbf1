/*
 * Drives the main program's G-code file commands in simulation, the way its menus, keys and
 * buttons reach them. Each test writes a program to the temp folder and opens it through the
 * recent-file command. It then checks the tool path, the G-code box, the forms that open or the
 * progress bar. SetUp points the bar at a log file so its texts can be read back, and TearDown
 * detaches it. Private fields of the bar, the tool-path box and the main form are reached by
 * reflection. TearDown also resets the static SECURE and Types settings and closes report forms,
 * since these outlive a single test.
 */
using System;
using System.Drawing;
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
        /// <summary>
        /// One log serves the whole fixture; SetUp deletes it, so Logged holds only what the
        /// current test wrote.
        /// </summary>
        string Log = Path.Combine(Path.GetTempPath(), "galnevia-gcode-test.log");

        protected override string ProfileName { get { return "NUnitGCodeProfile"; } }
        /// <summary>
        /// Adds one G-code display element on the first tab so the G-code box the tests read exists
        /// on this profile. Each "Name=Value" is split at '=' into a registry value.
        /// </summary>
        protected override void FillProfile()
        {
            RegistryKey E = Profile.CreateSubKey(@"Display\Tab1\Element1");
            foreach (string V in new[] { "Type=GCode", "Left=1", "Top=1", "Width=6", "Height=5", "Enabled=True" })
                E.SetValue(V.Split('=')[0], V.Split('=')[1]);
        }

        [SetUp]
        public void SetUp()
        {
            // With the file deleted, a test that logs nothing reads "" through Logged rather than
            // an earlier test's text.
            File.Delete(Log);
            global::DalleRa.Tools.ProgBar.LogFile = Log;
        }

        [TearDown]
        public void TearDown()
        {
            global::DalleRa.Tools.ProgBar.LogFile = null;
            // SECURE and Types are static, so a secure open or a report type set by one test would
            // otherwise carry into the next.
            Controller.SECURE = false;
            Controller.Types = "";
            // ToArray copies the list first, because closing a form removes it from OpenForms
            // while the list is being walked.
            foreach (Form F in Application.OpenForms.OfType<ReportForm>().ToArray()) F.Close();
        }

        /// <summary>
        /// Writes Text to Name in the temp folder, or with null reopens a file already there. It
        /// then opens the file through the recent-file command as the menu does, asserts the
        /// command was accepted and returns the full path.
        /// </summary>
        string Open(string Name, string Text)
        {
            Name = Path.Combine(Path.GetTempPath(), Name);
            if (Text != null) File.WriteAllText(Name, Text);
            C.RecentFileName = Name;
            Assert.That(C.RadTI.InvokeCommand("OpenRecentFile"), Is.True);
            return Name;
        }

        /// <summary>
        /// Empty when nothing was logged, since SetUp deleted the file.
        /// </summary>
        string Logged { get { return File.Exists(Log) ? File.ReadAllText(Log) : ""; } }

        /// <summary>A private field of the progress bar (what it shows, its errors, its fill).</summary>
        object Bar(string Field)
        {
            // Reads the named instance field of the progress bar that RadTI holds; a wrong name
            // makes GetField return null and the call throw.
            return typeof(global::DalleRa.Tools.ProgBar).GetField(Field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(C.RadTI.ProgressBar);
        }

        /// <summary>Ctrl+Shift+Alt+Key on the main form, as the user presses it.</summary>
        void MaintenanceKey(Keys Key)
        {
            // The key handler reads the form's Controller field, so that field is set to the
            // fixture's controller before the handler runs.
            typeof(MainForm).GetField("Controller", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Form, C);
            // Calls the form's key-up handler directly, with Ctrl, Shift and Alt added to Key, as
            // if the keys were released on the form.
            typeof(MainForm).GetMethod("MainForm_KeyUp", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Form, new object[] { Form, new KeyEventArgs(Key | Keys.Control | Keys.Shift | Keys.Alt) });
        }

        [Test]
        public void ASecureFileOpensAsItsSourceAndRefusesSaveAndEdit()
        {
            const string Text = "G90 G0 X5 Y5\nG1 X20 Y10 F1200 (cut)\nG2 X30 Y0 I5 J-10\nG1 X0\nM30\n";
            // The plain program is opened first so that Encode has a path to write out as the
            // secure file.
            Open("galnevia-secure.nc", Text);
            string Secure = Path.Combine(Path.GetTempPath(), "galnevia-secure.rcsf");
            Assert.That(C.Encode(Secure, C.RadPC.Serial), Is.True);
            // A line of the source must not appear as plain text in the encoded file.
            Assert.That(File.ReadAllText(Secure), Does.Not.Contain("G1 X20"), "scrambled");
            Open(Secure, null);
            Assert.That(Controller.SECURE, Is.True);
            string[] Lines = Text.TrimEnd('\n').Split('\n');
            // Blocks are numbered from 1, so block i holds source line i-1 of the split text. The
            // trailing newline is trimmed so that no empty last line is compared.
            for (int i = 1; i <= Lines.Length; i++) Assert.That(C.RadPC.MainPath.BlockArray[i].Text, Is.EqualTo(Lines[i - 1]));
            // Establishes the state in which the maintenance keys would act, so the absent log
            // lines below come from the secure file alone.
            Assert.That((C.RadPC.Status.Control & Driver.Controls.Online) == 0 && C.RadPC.Status.Run == 0, "the maintenance keys are allowed");
            MaintenanceKey(Keys.S);
            MaintenanceKey(Keys.E);
            Assert.That(Logged, Does.Not.Contain("Save File").And.Not.Contain("Edit G-Code"));
        }

        /// <summary>
        /// G1 X40 Y40 starting from X10 moves 30 in X and 40 in Y, a cut of √(30²+40²) = 50 mm. The
        /// G0 X10 rapid adds 10 mm, for a total of 60 mm.
        /// </summary>
        [TestCase("", "Work Length : 50.0mm", "Total Length : 60.0mm")]
        [TestCase("router", "Total Price", "0.1m × 4.0 : 0.2")]
        public void TheReportShowsTheFiguresOfThePath(string Types, string Figure1, string Figure2)
        {
            Open("galnevia-report.nc", "G0 X10\nG1 X40 Y40 F600\n");
            // Types is static and is reset in TearDown.
            Controller.Types = Types;
            global::DalleRa.Registry.SetFloat(C.RadTI.FormsReg, "UnitPrice", 4);
            Assert.That(C.RadTI.InvokeCommand("OpenReport"), Is.True);
            // Single fails the test if no report opened or if more than one is open.
            ReportForm F = Application.OpenForms.OfType<ReportForm>().Single();
            string Report = F.Controls.OfType<RichTextBox>().Single().Text;
            Assert.That(Report, Does.Contain("Length of X : 30.0 mm\nLength of Y : 40.0 mm"));
            Assert.That(Report, Does.Contain(Figure1).And.Contain(Figure2));
        }

        [Test]
        public void FindNextStepsToTheNextBlockHoldingTheCodeAndWraps()
        {
            Open("galnevia-find.nc", "G90 G0 X5 Y5\nG1 X20 Y10 F1200\nG1 X30\nG1 x20 Y0\nG0 X20\n");
            FindCodeForm.TextToFind = "X20";
            int[] Found = new int[4];
            // Each FindCode,1 starts from the block the G-code box shows and moves the box to the
            // next match.
            for (int i = 0; i < 4; i++)
            {
                Assert.That(C.RadTI.InvokeCommand("FindCode,1"), Is.True);
                Found[i] = C.RadTI.GCodeBox.BlockNumber;
            }
            // From block 1 the matches are 2, 4 and 5; the fourth search wraps past the end back
            // to 2.
            Assert.That(Found, Is.EqualTo(new[] { 2, 4, 5, 2 }), "the last line too");
        }

        [Test]
        public void AFileWithoutAnExtensionOpens()
        {
            Open("galnevia-noextension", "G0 X1\nG1 X2\n");
            // Both lines became blocks, so the missing extension did not stop the file from being
            // read.
            Assert.That(C.RadPC.MainPath.BlockCount, Is.EqualTo(2));
        }

        /// <summary>
        /// With five lines, 0 rises to the first block, 3 stays, and 99 falls to 6, the row after
        /// the last line.
        /// </summary>
        [TestCase(0, 1)]
        [TestCase(3, 3)]
        [TestCase(99, 6)]
        public void ABlockNumberIsKeptWithinTheProgram(int Asked, int Shown)
        {
            Open("galnevia-block.nc", "G0 X1\nG1 X2\nG1 X3\nG1 X4\nG1 X5\n");
            Interface.Link L = C.RadTI.GetLink("BlockNumber");
            L.Value = Asked;
            // Flag.Set pushes L.Value through the link's command, as typing a block number does.
            L.Command.Method(L, Flag.Set);
            Assert.That(C.RadTI.GCodeBox.BlockNumber, Is.EqualTo(Shown));
        }

        [Test]
        public void AMalformedLineIsReportedAndTheProfilesMCodeReachesItsCommand()
        {
            // Maps M8 in the profile's G-code key to the ToggleOutPort command with argument 2.
            C.RadTI.GCodeReg.CreateSubKey("M8").SetValue("Link", "ToggleOutPort,2");
            Open("galnevia-bad.nc", "G0 X1\nG1 X2 Y\nM8\nG1 X3 #\nG1 X4\n");
            Assert.That(Logged, Does.Contain("line 2 : G1 X2 Y").And.Contain("line 4 : G1 X3 #"));
            ToolPath P = C.RadPC.MainPath;
            // The bad lines are still kept as blocks, so the count equals the five source lines.
            Assert.That(P.BlockCount, Is.EqualTo(5));
            Interface.InterruptsClass I = C.RadTI.Interrupts[Math.Abs(P.BlockArray[3].Interrupt) - 1];
            Assert.That(I.CInt.Single().Link.Command.Name, Is.EqualTo("ToggleOutPort"));
            Assert.That(I.CInt.Single().Link.Arg, Is.EqualTo(2));
        }

        [Test]
        public void AGCodeErrorStaysShownUntilAGoodFileOpens()
        {
            Open("galnevia-error.nc", "G0 X1\nG1 X2 Y\nG1 X3\n");
            // The log line naming the file follows the error line, yet the error stays what the
            // bar shows.
            Assert.That(Logged, Does.Contain("File : galnevia-error.nc"), "the file's line comes after the error");
            Assert.That(Bar("myShown"), Does.Contain("G-code error in line 2 : G1 X2 Y"));
            Open("galnevia-good.nc", "G0 X1\nG1 X2\n");
            // Opening a good file replaces the error text with the file line and clears the error
            // state.
            Assert.That(Bar("myShown"), Does.StartWith("File : galnevia-good.nc"));
            Assert.That(Bar("myErrors"), Is.EqualTo(global::DalleRa.Tools.ProgBar.Errors.None), "not red");
        }

        [Test]
        public void TheBarFollowsTheRunAfterTheFileAndItsTotalTime()
        {
            // Four 20 mm moves at F1200 (1200 mm a minute, or 20 mm/s) take 1 s each, so the
            // logged total time is 00:00:04.
            RunProgram("G1 X20 F1200\nG1 X40\nG1 X60\nG1 X80\n");
            Assert.That(Logged, Does.Contain("File : NUnitGCodeProfile.nc  -  00:00:04"));
            Assert.That(C.RadTI.ToolPathBox.ForeColor.ToArgb(), Is.Not.EqualTo(C.RadTI.ToolPathBox.BackColor.ToArgb()), "the tool-path box's time shows");
            // myProgress is the bar's fill as a float; it must reach half while the run is still
            // going, which the next line checks.
            Assert.That(Pump(() => (float)Bar("myProgress") >= 0.5f, 10000), Is.True, "the bar fills as the run goes");
            Assert.That(C.RadPC.Status.Run, Is.Not.EqualTo(0), "while it runs");
        }

        [Test]
        public void TheSavedBlockBelongsToItsFile()
        {
            Ready();
            Open("galnevia-resume-a.nc", "G0 X1\nG1 X2\nG1 X3\nG1 X4\n");
            // The block is left at 3 when the file is closed, so that number is saved against file
            // a.
            C.RadPC.MainPath.BlockNumber = 3;
            C.Close();
            Open("galnevia-resume-b.nc", "G0 X5\nG1 X6\nG1 X7\n");
            Assert.That(C.RadPC.MainPath.BlockNumber, Is.EqualTo(1), "another file starts at its first block");
            Open("galnevia-resume-a.nc", null);
            Assert.That(C.RadPC.MainPath.BlockNumber, Is.EqualTo(3), "the file stopped at block 3 resumes there");
        }

        [Test]
        public void AMoveWithAnMCodeIsOneBlockSavedAsReadAndTheCodeRunsBeforeTheMove()
        {
            C.RadTI.GCodeReg.CreateSubKey("M8").SetValue("Link", "ToggleOutPort,2");
            const string Text = "G1 X5 F600\nG1 X10 M8 (on)\nG1 X15\n";
            Open("galnevia-mcode.nc", Text);
            string Saved = Path.Combine(Path.GetTempPath(), "galnevia-mcode.rcsf");
            // Re-encoding and reopening checks that a line holding both a move and an M-code
            // survives the secure format as one block.
            Assert.That(C.Encode(Saved, C.RadPC.Serial), Is.True);
            Open(Saved, null);
            string[] Lines = Text.TrimEnd('\n').Split('\n');
            Assert.That(C.RadPC.MainPath.BlockCount, Is.EqualTo(Lines.Length), "one block a line");
            for (int i = 1; i <= Lines.Length; i++) Assert.That(C.RadPC.MainPath.BlockArray[i].Text, Is.EqualTo(Lines[i - 1]));
            Assert.That(Pump(() => Enabled("Run,1")), Is.True, "Run enabled");
            C.RadTI.InvokeCommand("Run,1");
            // Polls for pin P2, which the M8 mapping toggles, while the run goes on.
            Assert.That(Pump(() => (C.RadPC.OutPort & Driver.IOPin.P2) != 0, 10000), Is.True, "M8 ran");
            Assert.That(C.RadPC.Axes[0].Location, Is.EqualTo(5).Within(0.5), "at the start of its line's move");
            Assert.That(C.RadPC.MainPath.BlockNumber, Is.EqualTo(2), "at its line");
        }

        [Test]
        public void AProgramCodeForG92SetsTheLocationOfEachAxisTheBlockNames()
        {
            // M7 is linked to the G92 command, so the block carrying M7 sets the axis locations to
            // the values it names.
            C.RadTI.GCodeReg.CreateSubKey("M7").SetValue("Link", "G92");
            RunProgram("G1 X5 F600\nG1 X10 Y2 Z1 F600 M7\nG1 X12\n");
            // Reference[1] (Y) is 0 until G92 runs, so a non-zero value shows that it has run.
            Assert.That(Pump(() => C.RadPC.MainPath.Reference[1] != 0, 10000), Is.True, "G92 ran");
            // Each reference is the block's value minus the location before its move: X 10−5 = 5,
            // Y 2−0 = 2, Z 1−0 = 1.
            Assert.That(C.RadPC.MainPath.Reference, Is.EqualTo(new[] { 5.0, 2, 1 }).Within(0.5), "X5 Y0 Z0 became X10 Y2 Z1");
        }

        [Test]
        public void EditGivesBackEachLineOnceWhereAnArcIsReadAsShortLines()
        {
            // Scaling X by 2 and Y by 1 makes the arc no longer circular. It is then read as short
            // line blocks, so the block count exceeds the four lines.
            C.RadTI.TransformXYEnable = true;
            C.RadTI.TransformXYScale = new PointF(2, 1);
            const string Text = "G90\nG1 X0 Y0\nG3 X20 Y0 I10 J0\nG1 X0\n";
            Open("galnevia-scaled.nc", Text);
            int Blocks = C.RadPC.MainPath.BlockCount;
            Assert.That(Blocks, Is.GreaterThan(4), "the arc is short lines");
            // Selects the last block, which lies on the last source line, G1 X0.
            C.RadTI.GCodeBox.BlockNumber = C.RadTI.ToolPathBox.SelectedBlock = Blocks;
            string Edited = null;
            int Caret = -1;
            // The editor opens modally, so a timer polls every 200 ms for its form, records its
            // text and caret, and closes it with OK.
            Timer T = new Timer { Interval = 200, Enabled = true };
            T.Tick += (s, e) => { foreach (GCodeForm F in Application.OpenForms.OfType<GCodeForm>().ToArray()) { T.Stop(); Edited = GCodeForm.GCode.Text; Caret = GCodeForm.GCode.SelectionStart; F.DialogResult = DialogResult.OK; } };
            Assert.That(C.RadTI.InvokeCommand("EditGCode"), Is.True);
            // Line breaks come back as \r\n. Dropping \r must give the source back once per line,
            // not once per short block.
            Assert.That(Edited.Replace("\r", ""), Is.EqualTo(Text));
            Assert.That(Caret, Is.EqualTo(Text.LastIndexOf("G1 X0")), "on the selected block's line");
            Assert.That(C.RadPC.MainPath.BlockCount, Is.EqualTo(Blocks), "OK with nothing changed keeps the path");
            // The row after the last puts the caret on the empty line after the program's last.
            C.RadTI.GCodeBox.BlockNumber = Blocks + 1;
            // Restarts the same timer for the second modal editor.
            T.Start();
            Assert.That(C.RadTI.InvokeCommand("EditGCode"), Is.True);
            Assert.That(Caret, Is.EqualTo(Edited.Length), "after the last line");
            // After Clear, Edit opens the empty editor for a new program.
            Assert.That(C.RadTI.InvokeCommand("ClearToolPath"), Is.True);
            // Reset so that an editor which never opened leaves null and fails the Is.Empty check.
            Edited = null;
            T.Start();
            Assert.That(C.RadTI.InvokeCommand("EditGCode"), Is.True);
            T.Dispose();
            Assert.That(Edited, Is.Empty, "the editor opened after Clear");
            Assert.That(Caret, Is.EqualTo(0));
        }

        [Test]
        public void AWorkOffsetInTheFileBecomesThePathsReference()
        {
            Interface.Link G55 = C.RadTI.GetLink("G55");
            // PIndex 0 addresses the X entry of the G55 offset.
            G55.PIndex = 0;
            G55.Value = 30;
            G55.Command.Method(G55, Flag.Set);
            // Setting an offset does not select it; G54 stays current until a file names G55.
            Assert.That(C.RadTI.CurrentReference, Is.EqualTo(54));
            Open("galnevia-g55.nc", "G55\nG0 X10\n");
            Assert.That(C.RadTI.CurrentReference, Is.EqualTo(55));
            // The file's G55 makes the path run on the G55 offset, X 30.
            Assert.That(C.RadPC.MainPath.Reference[0], Is.EqualTo(30), "the path runs on G55");
            Interface.Link Shown = C.RadTI.GetLink("SelectReference");
            // Flag.Get reads the current value into Shown.Value.
            Shown.Command.Method(Shown, Flag.Get);
            Assert.That(Shown.Value, Is.EqualTo(55), "the screen's reference");
        }

        [Test]
        public void ATaughtWorkOffsetHoldsAfterARestart()
        {
            Interface.Link G55 = C.RadTI.GetLink("G55");
            // Teaches X = 40 (PIndex 0) and Y = 30 (PIndex 1) as the G55 offset.
            for (G55.PIndex = 0; G55.PIndex < 2; G55.PIndex++)
            {
                G55.Value = 40 - 10 * G55.PIndex;
                G55.Command.Method(G55, Flag.Set);
            }
            // The offsets must come back from the profile after Restart.
            Restart();
            Open("galnevia-g55-restart.nc", "G55 G1 X20 Y10\n");
            // With reference (40, 30, 0), the move to X20 Y10 ends at (60, 40).
            Assert.That(C.RadPC.MainPath.Reference, Is.EqualTo(new[] { 40.0, 30, 0 }), "the file ends at (60,40)");
        }

        [Test]
        public void AtAWorkOffsetThePathIsDrawnAndFittedUnderThePointer()
        {
            Open("galnevia-g55-view.nc", "G55 G1 X20 Y10\n");
            Interface.Link G55 = C.RadTI.GetLink("G55");
            // The offset is taught after the file opened, so the view must follow the change.
            for (G55.PIndex = 0; G55.PIndex < 2; G55.PIndex++)
            {
                G55.Value = 40 - 10 * G55.PIndex;
                G55.Command.Method(G55, Flag.Set);
            }
            RectangleF View = (RectangleF)typeof(ToolPathBox).GetField("myView", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(C.RadTI.ToolPathBox);
            // The path from (0, 0) to (20, 10), shifted by the (40, 30) reference, gives a 20 by
            // 10 view at (40, 30).
            Assert.That(View, Is.EqualTo(new RectangleF(40, 30, 20, 10)), "the path at path + reference, where the pointer runs it");
        }

        [Test]
        public void AfterTheReportClosesTheMainFormHasTheKeys()
        {
            Open("galnevia-report-keys.nc", "G0 X10\n");
            // Platform is swapped for a fresh form so that focus is checked on a window the test
            // owns; finally puts the original back.
            Form Main = Interface.Platform;
            Interface.Platform = new Form();
            try
            {
                Interface.Platform.Show();
                Assert.That(C.RadTI.InvokeCommand("OpenReport"), Is.True);
                ReportForm F = Application.OpenForms.OfType<ReportForm>().Single();
                // Waits for the report to take focus, so the check after Close measures focus
                // coming back; the result of this wait is not asserted.
                Pump(() => F.ContainsFocus, 1000);
                F.Close();
                Assert.That(Pump(() => Interface.Platform.ContainsFocus, 1000), Is.True);
            }
            finally
            {
                Interface.Platform.Dispose();
                Interface.Platform = Main;
            }
        }

        [Test]
        public void ClearToolPathEmptiesThePath()
        {
            Open("galnevia-clear.nc", "G0 X1\nG1 X2\nM30\n");
            Assert.That(C.RadTI.InvokeCommand("ClearToolPath"), Is.True);
            Assert.That(C.RadPC.MainPath.BlockCount, Is.EqualTo(0));
            // Clearing an empty path reports False.
            Assert.That(C.RadTI.InvokeCommand("ClearToolPath"), Is.False, "nothing left to clear");
        }
    }
}
