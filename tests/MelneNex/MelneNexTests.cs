using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MelneNex;
using MelneNex.Controls;
using Microsoft.Win32;
using NUnit.Framework;

namespace Tests.MelneNex
{
    public class FunctionTests
    {
        [TestCase("1,5", 1.5)]
        [TestCase("2.25", 2.25)]
        [TestCase("abc", 0)]
        [TestCase(null, 0)]
        public void NumbersParseWithCommaOrPeriod(string Text, double Expected)
        {
            Assert.That(Function.GetDbl(Text), Is.EqualTo(Expected));
            Assert.That(Function.GetFloat(Text), Is.EqualTo((float)Expected));
        }

        [TestCase("2.5", 2)]
        [TestCase("3.5", 4)]
        public void IntegersRoundHalfToEven(string Text, int Expected)
        {
            Assert.That(Function.GetInt(Text), Is.EqualTo(Expected));
        }

        [Test]
        public void RegistryGetWritesTheDefaultBackAndSetRoundTrips()
        {
            RegistryKey Key = Registry.CurrentUser.CreateSubKey(@"Software\BrinetoTests\Function");
            try
            {
                Assert.That(Function.GetDbl(Key, "Speed", 2.0), Is.EqualTo(2.0));
                Assert.That(Key.GetValue("Speed"), Is.Not.Null, "a missing value is written back");
                Function.SetFloat(Key, "Speed", 7.5f);
                Assert.That(Function.GetFloat(Key, "Speed", 0), Is.EqualTo(7.5f));
                Function.SetBool(Key, "On", true);
                Assert.That(Function.GetBool(Key, "On", false), Is.True);
                Key.SetValue("Count", "x");
                Assert.That(Function.GetInt(Key, "Count", 3), Is.EqualTo(3), "an unparseable value gives the default");
                Assert.That(Function.GetStr(Key, "Name", "", true), Is.EqualTo(""));
            }
            finally { Registry.CurrentUser.DeleteSubKeyTree(@"Software\BrinetoTests"); }
        }

        [TestCase("1234 5678 1234 5678", "1234-5678-1234-5678")]
        [TestCase("12-34a", "1234")]
        [TestCase("", "")]
        public void ACodeKeepsDigitsAndGroupsSixteen(string Text, string Expected)
        {
            Assert.That(Function.ToACode(Text), Is.EqualTo(Expected));
        }
    }

    public class DXFDialogTests
    {
        [Test, Apartment(System.Threading.ApartmentState.STA)]
        public void DialogReadsADxfIntoPaths()
        {
            string Name = Tests.MidaRo.InterpreterTests.WriteDxf();
            using (var Dialog = new DXFDialog(Name, false, false))
            {
                Dialog.Show();
                Application.DoEvents();
                var OK = (ToolStripButton)typeof(DXFDialog).GetField("ToolBarOK", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Dialog);
                OK.PerformClick();
                Assert.That(Dialog.DialogResult, Is.EqualTo(DialogResult.OK));
                Assert.That(DXFDialog.Path.Length, Is.EqualTo(4));
            }
        }

        [Test, Apartment(System.Threading.ApartmentState.STA)]
        public void TheChosenCornerBecomesTheOriginAndOptimiseStartsNearestToIt()
        {
            using (var Dialog = new DXFDialog(Tests.MidaRo.InterpreterTests.WriteDxf(), false, false))
            {
                Dialog.Show();
                Application.DoEvents();
                Func<string, ToolStripItem> Item = N => (ToolStripItem)typeof(DXFDialog).GetField(N, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Dialog);
                ToolStripDropDownItem Start = (ToolStripDropDownItem)Item("ToolBarStartPoint");
                typeof(ToolStripDropDownItem).GetMethod("OnDropDownItemClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(Start, new object[] { new ToolStripItemClickedEventArgs(Item("ToolBarStartPointRightTop")) });
                Item("ToolBarOptimize").PerformClick();
                Item("ToolBarOK").PerformClick();
                var Points = DXFDialog.Path.SelectMany(P => P).ToArray();
                Assert.That(Points.Max(P => P.X), Is.EqualTo(0).Within(1e-6), "right edge at X 0");
                Assert.That(Points.Max(P => P.Y), Is.EqualTo(0).Within(1e-6), "top edge at Y 0");
                Func<global::MidaRo.Interpreter.PointD, double> D = P => Math.Sqrt(P.X * P.X + P.Y * P.Y);
                double First = D(DXFDialog.Path[0][0]);
                Assert.That(DXFDialog.Path.All(P => D(P[0]) >= First - 1e-6 && D(P[P.Length - 1]) >= First - 1e-6), Is.True, "the first part starts nearest the corner");
            }
        }
    }
}
