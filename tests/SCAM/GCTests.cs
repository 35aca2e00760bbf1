/*
 * Tests the nesting engine and its main form. Prj builds a Project in memory with one sheet stock
 * and rectangular parts, and Nester supplies a fixed Nesting setup. Each engine test runs Nest,
 * expects null back on success, and then checks the layouts and counts. The form tests write a
 * project to a temp file with BinaryFormatter and open it through the form's private handlers,
 * reached by reflection through Get and Call. Saved files are read back the same way.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using NUnit.Framework;
using SCAM.GC;

namespace Tests.SCAM
{
    public class GCTests
    {
        /// <summary>
        /// Covers public and non-public instance members, so Get and Call can reach the form's
        /// private fields and handlers; static members are not found with these flags.
        /// </summary>
        internal const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        /// <summary>
        /// GetField returns null for an unknown name, so a misspelt field name fails with a
        /// NullReferenceException rather than with an assertion.
        /// </summary>
        internal static object Get(object O, string Name) { return O.GetType().GetField(Name, Any).GetValue(O); }
        /// <summary>
        /// GetMethod matches by name alone, so a name shared by several overloads throws
        /// AmbiguousMatchException; A is handed to Invoke as the argument array.
        /// </summary>
        internal static object Call(object O, string Name, params object[] A) { return O.GetType().GetMethod(Name, Any).Invoke(O, A); }

        /// <summary>
        /// One closed outline (the last point repeats the first) of a unit square centred on the
        /// origin, shared by every part Prj builds.
        /// </summary>
        static readonly PointF[][] Box = { new[] { new PointF(-.5f, -.5f), new PointF(.5f, -.5f), new PointF(.5f, .5f), new PointF(-.5f, .5f), new PointF(-.5f, -.5f) } };

        /// <summary>
        /// WHC holds triples of width, height and count, one part per triple, named P0, P1 and so
        /// on; the count is truncated to int. Example: Prj(3000, 2000, 1, 500, 400, 5) is one 3000
        /// x 2000 sheet with five 500 x 400 parts.
        /// </summary>
        static Project Prj(float SW, float SH, int SC, params float[] WHC)
        {
            var P = new Project();
            P.Sheets.Add(new Sheet(SW, SH, SC, 0, 0, 0, 0, 0, 0, "S"));
            for (int i = 0; i < WHC.Length; i += 3)
                P.Shapes.Add(new Part(MainForm.PartType.Rectangle, WHC[i], WHC[i + 1], (int)WHC[i + 2], 0, Box, new PointF[0][], "P" + i / 3));
            return P;
        }

        /// <summary>
        /// Each test takes a fresh Nesting, so Layouts and counts from an earlier run cannot carry
        /// over.
        /// </summary>
        static Nesting Nester() { return new Nesting { ShapeRotatable = true, CutDirection = Nesting.ArrangeDirect.Vertical, MinWasteSize = 50, SafeMargin = 5 }; }

        [Test]
        public void Nest_PlacesEveryPartOnTheSheetWithoutOverlap()
        {
            var N = Nester();
            // Five 500 x 400 parts and three 500 x 300 parts, eight in all, are all expected on
            // the single 3000 x 2000 sheet.
            Assert.IsNull(N.Nest(Prj(3000, 2000, 1, 500, 400, 5, 500, 300, 3), Nesting.LayoutDirections.LeftBottom));
            Assert.AreEqual(1, N.Layouts.Length);
            Assert.AreEqual(8, N.TotalPartCount);
            var R = N.Layouts[0].CutParts.Select(C => new RectangleF(C.Location, C.Size)).ToArray();
            Assert.AreEqual(new[] { 5, 3 }, N.Layouts[0].CutParts.GroupBy(C => C.SourceIndex).OrderBy(G => G.Key).Select(G => G.Count()).ToArray());
            foreach (var C in N.Layouts[0].CutParts)
                Assert.AreEqual(C.SourceIndex == 0 ? 500 * 400 : 500 * 300, C.Size.Width * C.Size.Height, 1);
            for (int i = 0; i < R.Length; i++)
            {
                Assert.IsTrue(new RectangleF(0, 0, 3000, 2000).Contains(R[i]));
                // RectangleF.IntersectsWith is false for rectangles that only share an edge, so
                // parts that touch pass.
                for (int j = i + 1; j < R.Length; j++) Assert.IsFalse(R[i].IntersectsWith(R[j]), i + " overlaps " + j);
            }
            Assert.IsNotEmpty(N.Layouts[0].CutLines);
        }

        [Test]
        public void Nest_SheetsCutAlikeFormOneLayout()
        {
            var N = Nester();
            // Each 1000 x 1000 sheet is filled by one part cut the same way, so the three sheets
            // merge into one layout whose IndexText lists sheets 1 to 3.
            Assert.IsNull(N.Nest(Prj(1000, 1000, 3, 1000, 1000, 3), Nesting.LayoutDirections.LeftBottom));
            Assert.AreEqual(1, N.Layouts.Length);
            Assert.AreEqual(3, N.Layouts[0].Count);
            Assert.AreEqual(",1,2,3", N.Layouts[0].IndexText);
            Assert.AreEqual(3, N.TotalSheetCount);
        }

        [Test]
        public void Nest_PlacesAPartOnASheetPastTheFiveHundredthStock()
        {
            var P = Prj(100, 100, 100, 500, 500, 1);
            // With these four stocks there are 5 x 100 = 500 small 100 x 100 sheets ahead of the
            // large one, and the 500 x 500 part fits only on the large sheet.
            for (int i = 0; i < 4; i++) P.Sheets.Add(new Sheet(100, 100, 100, 0, 0, 0, 0, 0, 0, "S"));
            P.Sheets.Add(new Sheet(1000, 1000, 1, 0, 0, 0, 0, 0, 0, "L"));
            var N = Nester();
            Assert.IsNull(N.Nest(P, Nesting.LayoutDirections.LeftBottom));
            Assert.AreEqual(1, N.Layouts.Length);
            Assert.AreEqual(1, N.Layouts[0].CutParts.Count);
        }

        [Test]
        public void Nest_EscapeStopsTheRun()
        {
            var N = Nester();
            // A handler that always returns true stops the run: Nest then returns a non-empty
            // result and Layouts stays null.
            N.DoStop += () => true;
            Assert.IsNotEmpty(N.Nest(Prj(3000, 2000, 1, 500, 400, 5), Nesting.LayoutDirections.LeftBottom));
            Assert.IsNull(N.Layouts);
        }

        // Parts are placed from the trimmed bottom-left corner and mirrored for other corners.
        [TestCase(Nesting.LayoutDirections.LeftBottom, 10, 20)]
        [TestCase(Nesting.LayoutDirections.RightTop, 690, 580)]
        public void Nest_TrimAndLayoutDirectionPlaceTheParts(Nesting.LayoutDirections D, float X, float Y)
        {
            var P = Prj(1000, 800, 1, 300, 200, 1);
            P.Sheets[0].MarginL = 10; P.Sheets[0].MarginB = 20;
            var N = Nester();
            Assert.IsNull(N.Nest(P, D));
            // For RightTop the 300 x 200 part is placed against the opposite margins: X = 1000 -
            // 300 - 10 = 690 and Y = 800 - 200 - 20 = 580.
            Assert.AreEqual(new PointF(X, Y), N.Layouts[0].CutParts[0].Location);
        }

        [Test]
        public void MainForm_OpenNestAndSaveProject()
        {
            string F1 = Path.GetTempFileName(), F2 = Path.GetTempFileName();
            var P = Prj(3000, 2000, 2, 500, 400, 5, 800, 600, 2);
            using (var S = File.Create(F1)) new BinaryFormatter().Serialize(S, P);
            using (var M = new MainForm(null))
            {
                Call(M, "OpenFile", F1);
                Assert.AreEqual(2, ((DataGridView)Get(M, "ShapeList")).Rows.Count);
                Call(M, "NestingToolBarCompile_Click", null, null);
                var NST = (Nesting)Get(M, "NST");
                // The flow panel holds one control per layout.
                Assert.AreEqual(NST.Layouts.Length, ((Panel)Get(M, "FlowPanel")).Controls.Count);
                // 5 + 2 = 7 parts.
                Assert.AreEqual(7, NST.TotalPartCount);
                // Without the host's licence the nest cannot be printed or exported.
                Assert.IsFalse(((ToolStripItem)Get(M, "NestingToolBarExport")).Enabled);
                Assert.IsFalse(((ToolStripItem)Get(M, "NestingToolbarPrint")).Enabled);
                Call(M, "DoSaveFile", F2);
            }
            Project Q;
            using (var S = File.OpenRead(F2)) Q = (Project)new BinaryFormatter().Deserialize(S);
            // The sheet stock count of 2 must survive the save.
            Assert.AreEqual(new[] { 3000f, 2000f, 2f }, new[] { Q.Sheets[0].Width, Q.Sheets[0].Height, Q.Sheets[0].Count });
            Assert.AreEqual(P.Shapes.Select(S => S.Width + "x" + S.Height + "x" + S.Count + S.Description), Q.Shapes.Select(S => S.Width + "x" + S.Height + "x" + S.Count + S.Description));
            File.Delete(F1); File.Delete(F2);
        }

        // Mono keeps a page's Graphics for the next page: each page leaves it as it found it, so
        // page 2 is placed as page 1 (the print itself is behind the host's licence).
        [Test]
        public void PrintPage_LeavesThePageGraphicsAsFound()
        {
            string F = Path.GetTempFileName();
            // Two full-size parts on two 1000 x 1000 sheets give more than one page, so page 1
            // must report HasMorePages.
            using (var S = File.Create(F)) new BinaryFormatter().Serialize(S, Prj(1000, 1000, 2, 1000, 1000, 1, 600, 600, 1));
            using (var M = new MainForm(null))
            using (var B = new Bitmap(850, 1100))
            using (var G = Graphics.FromImage(B))
            {
                Call(M, "OpenFile", F);
                Call(M, "NestingToolBarCompile_Click", null, null);
                var E = new System.Drawing.Printing.PrintPageEventArgs(G, new Rectangle(100, 100, 650, 900), new Rectangle(0, 0, 850, 1100), null);
                Call(M, "PrinterDocument_PrintPage", null, E);
                Assert.IsTrue(E.HasMorePages);
                // An identity transform after the handler shows that any transform it applied was
                // undone.
                Assert.IsTrue(G.Transform.IsIdentity);
            }
            File.Delete(F);
        }

        [Test]
        public void TheDXFFactorIsKeptApartFromTheCurveFactor()
        {
            var P = new Property();
            float Curve = P.CurveFactor, DXF = P.DXFFactor;
            P.DXFFactor = Curve == 50 ? 60 : 50;
            Assert.AreEqual(Curve, P.CurveFactor);
            P.DXFFactor = DXF;
        }

        // Load reads the printers: the machine needs CUPS with the PDF printer (see README).
        [Test]
        public void MainForm_StandaloneStartLeavesLicensedShapesDisabled()
        {
            using (var M = new MainForm(null))
            {
                Call(M, "MainForm_Load", M, EventArgs.Empty);
                // With a null host, only the rectangle button is expected to stay enabled.
                foreach (var N in new[] { "DTBAddPolygon", "DTBAddArc", "DTBAddDXF" })
                    Assert.IsFalse(((ToolStripItem)Get(M, N)).Enabled, N);
                Assert.IsTrue(((ToolStripItem)Get(M, "DTBAddRectangle")).Enabled);
            }
        }
    }
}
