/*
 * Drives the MelneNex controls headless on STA threads: the DXF dialog and view, the drawing
 * dialog and the parameter tree. Private toolbar items are reached by reflection and clicked, so
 * the tests depend on those field names. Results are read from the dialog's static Path, from
 * pixels drawn into bitmaps, and from the registry key a parameter is saved to. State that
 * outlives a test, a user setting and a registry key, is put back in finally blocks.
 */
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
            // The DXF comes from another test class's writer; four paths is the count it is
            // expected to give.
            string Name = Tests.MidaRo.InterpreterTests.WriteDxf();
            using (var Dialog = new DXFDialog(Name, false, false))
            {
                // Show and DoEvents let the dialog finish loading before OK is clicked.
                Dialog.Show();
                Application.DoEvents();
                // ToolBarOK is a private field, so reflection is the only way to click it from
                // here.
                var OK = (ToolStripButton)typeof(DXFDialog).GetField("ToolBarOK", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Dialog);
                OK.PerformClick();
                Assert.That(Dialog.DialogResult, Is.EqualTo(DialogResult.OK));
                // Path is static and holds what the last OK produced.
                Assert.That(DXFDialog.Path.Length, Is.EqualTo(4));
            }
        }

        [Test, Apartment(System.Threading.ApartmentState.STA)]
        public void TheChosenCornerBecomesTheOriginAndOptimiseStartsNearestToIt()
        {
            // The dialog keeps its start point in the user's settings: the one found is put back for the other tests.
            PropertyInfo Setting = typeof(DXFDialog).Assembly.GetType("MelneNex.Properties.Settings").GetProperty("DXFDialogStartPoint");
            // The setting's current value is kept so the finally block can restore it and save.
            object Settings = Setting.DeclaringType.GetProperty("Default").GetValue(null), Old = Setting.GetValue(Settings);
            try
            {
                using (var Dialog = new DXFDialog(Tests.MidaRo.InterpreterTests.WriteDxf(), false, false))
                {
                    Dialog.Show();
                    Application.DoEvents();
                    Func<string, ToolStripItem> Item = N => (ToolStripItem)typeof(DXFDialog).GetField(N, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Dialog);
                    ToolStripDropDownItem Start = (ToolStripDropDownItem)Item("ToolBarStartPoint");
                    // Calls the drop-down's protected click handler with the right-top item, as a
                    // user choosing that start point would.
                    typeof(ToolStripDropDownItem).GetMethod("OnDropDownItemClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(Start, new object[] { new ToolStripItemClickedEventArgs(Item("ToolBarStartPointRightTop")) });
                    Item("ToolBarOptimize").PerformClick();
                    Item("ToolBarOK").PerformClick();
                    var Points = DXFDialog.Path.SelectMany(P => P).ToArray();
                    // With right-top as origin every point has X and Y at most 0, so the maxima
                    // must both be 0.
                    Assert.That(Points.Max(P => P.X), Is.EqualTo(0).Within(1e-6), "right edge at X 0");
                    Assert.That(Points.Max(P => P.Y), Is.EqualTo(0).Within(1e-6), "top edge at Y 0");
                    Func<global::MidaRo.Interpreter.PointD, double> D = P => Math.Sqrt(P.X * P.X + P.Y * P.Y);
                    double First = D(DXFDialog.Path[0][0]);
                    // Distance from the origin: the first part's start must be no farther than any
                    // part's start or end, allowing 1e-6.
                    Assert.That(DXFDialog.Path.All(P => D(P[0]) >= First - 1e-6 && D(P[P.Length - 1]) >= First - 1e-6), Is.True, "the first part starts nearest the corner");
                }
            }
            finally { Setting.SetValue(Settings, Old); ((System.Configuration.ApplicationSettingsBase)Settings).Save(); }
        }
    }

    public class DXFViewTests
    {
        [Test, Apartment(System.Threading.ApartmentState.STA)]
        public void OptimiseKeepsThePartAtTheStartAndDrawsEachPartTheWayItRuns()
        {
            using (var View = new DXFView())
            {
                // A runs from 0,0 to 10,0; B runs from 20,5 to 11,0, so its end is 1 from A's end
                // and its start about 11.2.
                var A = new DXFView.Parts(new[] { new global::MidaRo.Interpreter.PointD(0, 0), new global::MidaRo.Interpreter.PointD(10, 0) }) { Enabled = true };
                var B = new DXFView.Parts(new[] { new global::MidaRo.Interpreter.PointD(20, 5), new global::MidaRo.Interpreter.PointD(11, 0) }) { Enabled = true };
                View.Part = new[] { A, B };
                // Optimize should keep A first and turn B to start at 11,0, the nearer point.
                View.Optimize();
                Assert.That(View.Part.Length, Is.EqualTo(2), "the part starting at the start point stays");
                Assert.That(View.Part[1].DrawPoints[0], Is.EqualTo(new PointF(11, 0)), "the turned part is drawn from its new start");
            }
        }

        [Test, Apartment(System.Threading.ApartmentState.STA)]
        public void EveryEditModeDrawsTheParts()
        {
            // Traverse drawing is off, so only the part draws ink.
            using (var View = new DXFView { Size = new Size(200, 100), DrawTraverse = false })
            {
                View.Part = new[] { new DXFView.Parts(new[] { new global::MidaRo.Interpreter.PointD(0, 0), new global::MidaRo.Interpreter.PointD(10, 5) }) };
                View.SetLimit();
                Func<int> Ink = () =>
                {
                    var B = new Bitmap(200, 100);
                    View.DrawToBitmap(B, new Rectangle(0, 0, 200, 100));
                    // Counts pixels differing from the background colour across the whole 200 by
                    // 100 image.
                    return Enumerable.Range(0, 200 * 100).Count(i => B.GetPixel(i % 200, i / 200).ToArgb() != View.BackColor.ToArgb());
                };
                // The ink count in Select mode is the reference the other modes must match.
                View.EditMode = DXFView.EditModes.Select;
                int Drawn = Ink();
                foreach (var Mode in new[] { DXFView.EditModes.AutoArrange, DXFView.EditModes.Null })
                {
                    View.EditMode = Mode;
                    Assert.That(Ink(), Is.EqualTo(Drawn), Mode.ToString());
                }
            }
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
                // The handler rebuilds the preview object from the Shape choice each time a
                // parameter changes.
                Dialog.SomethingChanged += (D, C, S) => D.Objects.Add(new AddDrawing.DrawingObject(C["Shape"].Text == "Square"
                    ? new[] { new PointF(0, 0), new PointF(1, 0), new PointF(1, 1), new PointF(0, 1), new PointF(0, 0) }
                    : new[] { new PointF(0, 0), new PointF(1, 0), new PointF(0.5F, 1), new PointF(0, 0) }, Color.Black));
                Dialog.Show();
                // The preview fits the unit box: a quarter along its top edge is on the square's side only, the middle of
                // the left leg on the triangle's only.
                var Box = Dialog.MainPictureBox;
                Func<string> Drawn = () =>
                {
                    var B = new Bitmap(Box.Width, Box.Height);
                    Box.DrawToBitmap(B, new Rectangle(Point.Empty, Box.Size));
                    // K is half the smaller client side less 10; a 200 by 100 client gives W 100,
                    // H 50, K 40, testing 80,10 and 80,50.
                    int W = Box.ClientSize.Width / 2, H = Box.ClientSize.Height / 2, K = Math.Min(W, H) - 10;
                    // A sample counts as ink if any of the 3 by 3 pixels around it has red below
                    // 128.
                    Func<int, int, bool> Ink = (X, Y) => Enumerable.Range(0, 9).Any(i => B.GetPixel(X + i % 3 - 1, Y + i / 3 - 1).R < 128);
                    return (Ink(W - K / 2, H - K) ? "top " : "") + (Ink(W - K / 2, H) ? "leg" : "");
                };
                Assert.That(Drawn(), Is.EqualTo("top "));
                // Choosing the triangle fires SomethingChanged, which replaces the drawing.
                Shape.ValueCombo.SelectedIndex = 1;
                Assert.That(Drawn(), Is.EqualTo("leg"));
            }
        }

        [Test, Apartment(System.Threading.ApartmentState.STA)]
        public void ParameterTree_AValueSetInTheTreeIsWrittenToItsKey()
        {
            RegistryKey Key = Registry.CurrentUser.CreateSubKey(@"Software\NUnitParameters");
            try
            {
                // The Manager writes to a scratch key under the current user.
                Manager M = new Manager(null, Key, false);
                M.AddKey("Table", "Width", "Double", 400);
                using (Form Host = new Form())
                {
                    ParameterView View = new ParameterView { Manager = M };
                    Host.Controls.Add(View);
                    Host.Show();
                    // Admin access keeps the value editable in the tree.
                    View.Update(global::MelneNex.AccessLevel.Admin);
                    // The first child of the first node is the Width value just added under Table.
                    View.TreeView.SelectedNode = View.TreeView.Nodes[0].Nodes[0];
                    View.Controls.Find("Value", true)[0].Text = "600";
                    ((Button)View.Controls.Find("SetButton", true)[0]).PerformClick();
                    // Save writes the value; the registry then holds it as the string "600".
                    M.Save();
                }
                Assert.That(Key.OpenSubKey("Table").GetValue("Width"), Is.EqualTo("600"));
            }
            finally { Registry.CurrentUser.DeleteSubKeyTree(@"Software\NUnitParameters", false); }
        }
    }
}
