using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using NUnit.Framework;
using SCForm = global::SCAM.SC.MainForm;

namespace Tests.SCAM
{
    public class SCTests
    {
        // Builds one shape as the shape buttons do and returns the points of its cut (Work) paths.
        static List<PointF> Work(SCForm M, string Shape)
        {
            GCTests.Call(M, "SelectShape", Enum.Parse(typeof(SCForm).GetNestedType("Shapes", GCTests.Any), Shape));
            GCTests.Call(M, "RebuiltShape");
            return ((IEnumerable)GCTests.Get(M, "ShapeParts")).Cast<object>()
                .Where(P => GCTests.Get(P, "ListType").ToString() == "Work")
                .SelectMany(P => (PointF[])GCTests.Get(P, "Points")).ToList();
        }

        [TestCase("Quadrilateral")]
        [TestCase("Circle")]
        [TestCase("Polygon")]
        [TestCase("Arc")]
        [TestCase("Net")]
        public void EachShapeBuildsACutPath(string Shape)
        {
            using (var M = new SCForm(null))
            {
                ((DataGridView)GCTests.Get(M, "INetX")).Rows.Add("300", "4");
                ((DataGridView)GCTests.Get(M, "INetY")).Rows.Add("200", "3");
                Assert.IsNotEmpty(Work(M, Shape));
            }
        }

        // The chosen start corner of the shape's box is the machine origin (0 left-down, 2 right-up).
        [TestCase(0, "LeftDown")]
        [TestCase(2, "RightUp")]
        public void StartCornerIsTheOrigin(int Corner, string Button)
        {
            using (var M = new SCForm(null))
            {
                ((RadioButton)GCTests.Get(M, Button)).Checked = true;
                var P = Work(M, "Circle");
                Assert.AreEqual(0, Corner == 0 ? P.Min(p => p.X) : P.Max(p => p.X), 0.01);
                Assert.AreEqual(0, Corner == 0 ? P.Min(p => p.Y) : P.Max(p => p.Y), 0.01);
            }
        }

        [Test]
        public void StandaloneStartLeavesExportAndBevelDisabled()
        {
            using (var M = new SCForm(null))
            {
                GCTests.Call(M, "MainForm_Load", M, EventArgs.Empty);
                Assert.IsNotEmpty(Work(M, "Circle"));
                Assert.IsFalse(((ToolStripItem)GCTests.Get(M, "TBExport")).Enabled);
                Assert.IsFalse(((Control)GCTests.Get(M, "IBevelAngle")).Enabled);
                Assert.IsFalse(M.Text.Contains("Activated"));
            }
        }
    }
}
