using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MelneNex.Controls;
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
            return Cut(M);
        }

        // The text box of the named InputWUD, focused as a click into it does.
        static TextBox Typing(SCForm M, string Name)
        {
            var T = (TextBox)GCTests.Get(Box(M, Name), "ValueText");
            T.Focus();
            Application.DoEvents();
            Assert.IsTrue(T.Focused);
            return T;
        }

        // The points of the cut (Work) paths as the form holds them now.
        static List<PointF> Cut(SCForm M)
        {
            return ((IEnumerable)GCTests.Get(M, "ShapeParts")).Cast<object>()
                .Where(P => GCTests.Get(P, "ListType").ToString() == "Work")
                .SelectMany(P => (PointF[])GCTests.Get(P, "Points")).ToList();
        }

        static InputWUD Box(SCForm M, string Name) { return (InputWUD)GCTests.Get(M, Name); }

        // A 600 x 300 rectangle cut with a 3 mm saw: half the kerf lies outside every corner, so the
        // path is a 603 x 303 rectangle from the start corner, as a trapezium or a parallelogram.
        [TestCase(false, "LeftDown", 0, 0)]
        [TestCase(true, "RightUp", -603, -303)]
        public void RectangleCornersCarryTheKerf(bool Trapezius, string Corner, float X, float Y)
        {
            using (var M = new SCForm(null))
            {
                ((RadioButton)GCTests.Get(M, Corner)).Checked = true;
                ((BrinetoCheckBox)GCTests.Get(M, "IQuadrilateralTrapezius")).Checked = Trapezius;
                Box(M, "ISawThickness").Value = 3;
                Box(M, "IQuadrilateralAngle").Value = 90;
                Box(M, "IQuadrilateralBLength").Value = 600;
                Box(M, "IQuadrilateralSLength").Value = 300;
                var P = Work(M, "Quadrilateral").Select(p => new PointF((float)Math.Round(p.X, 3), (float)Math.Round(p.Y, 3))).Distinct();
                CollectionAssert.AreEquivalent(new[] { new PointF(X, Y), new PointF(X + 603, Y), new PointF(X + 603, Y + 303), new PointF(X, Y + 303) }, P);
            }
        }

        // At start the leg is the side times the sine of the side angle (200 at 90 degrees).
        [Test]
        public void LegAtStartFollowsSideAndAngle()
        {
            using (var M = new SCForm(null))
                Assert.AreEqual(Box(M, "IQuadrilateralSLength").Value * Math.Sin(Box(M, "IQuadrilateralAngle").Value * Math.PI / 180), Box(M, "IQuadrilateralLLength").Value, 0.01);
        }

        // Each keystroke commits: the typed leg stands while the side follows it.
        [Test]
        public void TypedLegStandsAndSideFollows()
        {
            using (var M = new SCForm(null))
            {
                M.Show();
                GCTests.Call(M, "SelectShape", Enum.Parse(typeof(SCForm).GetNestedType("Shapes", GCTests.Any), "Quadrilateral"));
                Box(M, "IQuadrilateralAngle").Value = 60;
                var T = Typing(M, "IQuadrilateralLLength");
                foreach (var S in new[] { "2", "25", "250" }) T.Text = S;
                Assert.AreEqual("250", T.Text);
                Assert.AreEqual(250, Box(M, "IQuadrilateralLLength").Value);
                Assert.AreEqual(250 / Math.Sin(Math.PI / 3), Box(M, "IQuadrilateralSLength").Value, 0.01);
            }
        }

        // A saw thickness typed into its box is cut at once: 4 mm more widens the circle's path by 4.
        [Test]
        public void TypedSawThicknessChangesTheCut()
        {
            using (var M = new SCForm(null))
            {
                M.Show();
                Box(M, "ISawThickness").Value = 4;
                Box(M, "ICircleVRotation").Value = 0;
                float X = Work(M, "Circle").Max(p => p.X);
                var T = Typing(M, "ISawThickness");
                T.Text = "8.0";
                Assert.AreEqual(X + 4, Cut(M).Max(p => p.X), 0.001);
            }
        }

        // Entering Side Count and leaving it with nothing typed keeps the polygon's radius and rotation.
        [Test]
        public void BoxLeftWithoutTypingKeepsPolygon()
        {
            using (var M = new SCForm(null))
            {
                M.Show();
                GCTests.Call(M, "SelectShape", Enum.Parse(typeof(SCForm).GetNestedType("Shapes", GCTests.Any), "Polygon"));
                Box(M, "IPolygonalSideCount").Value = 8;
                Box(M, "IPolygonalRadius").Value = 123.45F;
                Box(M, "IPolygonalRotatıon").Value = 12;
                var T = Typing(M, "IPolygonalSideCount");
                Typing(M, "ISawThickness");
                Assert.IsFalse(T.Focused);
                Assert.AreEqual(123.45, Box(M, "IPolygonalRadius").Value, 0.001);
                Assert.AreEqual(12, Box(M, "IPolygonalRotatıon").Value);
            }
        }

        // Turned 15 degrees, the kerf corner turns with the shape: the lowest corner of the 603 x 303
        // path lies 303 sin 15 from the left.
        [Test]
        public void RotatedRectangleTurnsItsKerfCorner()
        {
            using (var M = new SCForm(null))
            {
                ((RadioButton)GCTests.Get(M, "LeftDown")).Checked = true;
                Box(M, "ISawThickness").Value = 3;
                Box(M, "IQuadrilateralAngle").Value = 90;
                Box(M, "IQuadrilateralBLength").Value = 600;
                Box(M, "IQuadrilateralSLength").Value = 300;
                Box(M, "IQuadrilateralRotation").Value = 15;
                var P = Work(M, "Quadrilateral").OrderBy(p => p.Y).First();
                Assert.AreEqual(303 * Math.Sin(Math.PI / 12), P.X, 0.001);
                Assert.AreEqual(0, P.Y, 0.001);
            }
        }

        // A polygon saved (at close) with radius 85.07 and 5 sides comes back with that radius.
        [Test]
        public void SavedPolygonRadiusComesBack()
        {
            var S = (System.Configuration.ApplicationSettingsBase)typeof(SCForm).Assembly.GetType("SCAM.SC.Properties.Settings").GetProperty("Default").GetValue(null);
            object R = S["PRadius"], N = S["PSideCount"];
            try
            {
                using (var M = new SCForm(null))
                {
                    Box(M, "IPolygonalSideCount").Value = 5;
                    Box(M, "IPolygonalRadius").Value = 85.07F;
                    GCTests.Call(M, "SaveSetting");
                }
                using (var M = new SCForm(null))
                    Assert.AreEqual(85.07, Box(M, "IPolygonalRadius").Value, 0.001);
            }
            finally { S["PRadius"] = R; S["PSideCount"] = N; S.Save(); }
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
