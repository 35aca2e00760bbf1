using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MelneNex.Controls;
using MelneNex.Parameter;
using Microsoft.Win32;
using NUnit.Framework;

namespace Tests.MelneNex
{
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
            // The dialog keeps its start point in the user's settings: the one found is put back for the other tests.
            PropertyInfo Setting = typeof(DXFDialog).Assembly.GetType("MelneNex.Properties.Settings").GetProperty("DXFDialogStartPoint");
            object Settings = Setting.DeclaringType.GetProperty("Default").GetValue(null), Old = Setting.GetValue(Settings);
            try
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
            finally { Setting.SetValue(Settings, Old); ((System.Configuration.ApplicationSettingsBase)Settings).Save(); }
        }
    }

    /// <summary>The controls no program opens, as the example in examples/ hosts them.</summary>
    public class ControlTests
    {
        [Test, Apartment(System.Threading.ApartmentState.STA)]
        public void AddDrawing_AChoiceFromItsListRedrawsThePreview()
        {
            using (var Dialog = new AddDrawing("Add", SystemFonts.DefaultFont, Color.White))
            {
                var Shape = (InputCombo)Dialog.AddParameter("Shape", "Shape", new[] { "Square", "Triangle" }, "Square", SystemFonts.DefaultFont);
                string Drawn = null;
                Dialog.SomethingChanged += (D, C, S) => Drawn = C["Shape"].Text;
                Dialog.Show();
                Shape.ValueCombo.SelectedIndex = 1;
                Assert.That(Drawn, Is.EqualTo("Triangle"));
            }
        }

        [Test, Apartment(System.Threading.ApartmentState.STA)]
        public void ParameterTree_AValueSetInTheTreeIsWrittenToItsKey()
        {
            RegistryKey Key = Registry.CurrentUser.CreateSubKey(@"Software\NUnitParameters");
            try
            {
                Manager M = new Manager(null, Key, false);
                M.AddKey("Table", "Width", "Double", 400);
                using (Form Host = new Form())
                {
                    ParameterView View = new ParameterView { Manager = M };
                    Host.Controls.Add(View);
                    Host.Show();
                    View.Update(global::MelneNex.AccessLevel.Admin);
                    View.TreeView.SelectedNode = View.TreeView.Nodes[0].Nodes[0];
                    View.Controls.Find("Value", true)[0].Text = "600";
                    ((Button)View.Controls.Find("SetButton", true)[0]).PerformClick();
                    M.Save();
                }
                Assert.That(Key.OpenSubKey("Table").GetValue("Width"), Is.EqualTo("600"));
            }
            finally { Registry.CurrentUser.DeleteSubKeyTree(@"Software\NUnitParameters", false); }
        }
    }
}
