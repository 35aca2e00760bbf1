/*
 * Writes small DXF files to the temp folder and checks how Interpreter reads them. Entities become
 * point paths with an overall size, a bound cuts paths into the runs inside it, and Weld joins
 * lines that share an end. Open returns false for files that are not DXF or do not exist. Each
 * file is a list of group-code and value lines joined with newlines.
 */
using System.IO;
using MidaRo;
using NUnit.Framework;

namespace Tests.MidaRo
{
    public class InterpreterTests
    {
        internal static string WriteDxf()
        {
            // The name is fixed, so every call overwrites the same file; the DXFDialog tests use
            // it too.
            string Name = Path.Combine(Path.GetTempPath(), "midaro-test.dxf");
            // The line runs from 0 to 100 on Y 0. The arc, centre (100, 50) and radius 50 from -90
            // to 90 degrees, reaches X 150. The circle has centre (50, 50) and radius 10, and the
            // closed polyline is the square from 10 to 30. Together they span 150 by 100.
            File.WriteAllText(Name, string.Join("\n",
                "0", "SECTION", "2", "ENTITIES",
                "0", "LINE", "8", "0", "62", "1", "10", "0", "20", "0", "11", "100", "21", "0",
                "0", "ARC", "8", "0", "62", "1", "10", "100", "20", "50", "40", "50", "50", "-90", "51", "90",
                "0", "CIRCLE", "8", "0", "62", "3", "10", "50", "20", "50", "40", "10",
                "0", "LWPOLYLINE", "8", "0", "62", "5", "90", "4", "70", "1",
                "10", "10", "20", "10", "10", "30", "20", "10", "10", "30", "20", "30", "10", "10", "20", "30",
                "0", "ENDSEC", "0", "EOF", ""));
            return Name;
        }

        [Test]
        public void OpenReadsEachEntityIntoPathsAndSize()
        {
            var DXF = new Interpreter() { StartPoint = Interpreter.StartPoints.BottomLeft };
            Assert.That(DXF.Open(WriteDxf()), Is.True);
            Assert.That(DXF.Objects.Count, Is.EqualTo(4));
            Assert.That(DXF.Size.X, Is.EqualTo(150).Within(0.01));
            Assert.That(DXF.Size.Y, Is.EqualTo(100).Within(0.01));
            // Without MultiColor every path has colour 0; each entity gives its own path.
            var Line = DXF.Objects.Find(O => O.Points.Length == 2);
            // Adding the two X values passes whichever way round the line is stored.
            Assert.That(Line.Points[0].X + Line.Points[1].X, Is.EqualTo(100).Within(1e-9));
            var Square = DXF.Objects.Find(O => O.Points.Length == 5);
            // The four vertices plus the repeated start give five points.
            Assert.That(Square.Points[0] == Square.Points[4], Is.True, "a closed polyline ends where it starts");
            Assert.That(DXF.Objects.FindAll(O => O.Points.Length > 5).Count, Is.EqualTo(2), "the arc and the circle are flattened");
        }

        static string WriteEntities(string Name, params string[] Entities)
        {
            Name = Path.Combine(Path.GetTempPath(), Name);
            // The given pairs are placed between the ENTITIES header and the closing ENDSEC and
            // EOF pairs.
            File.WriteAllText(Name, string.Join("\n", "0", "SECTION", "2", "ENTITIES") + "\n" + string.Join("\n", Entities) + "\n0\nENDSEC\n0\nEOF\n");
            return Name;
        }

        [Test]
        public void ABoundKeepsEachRunOfAPathInsideIt()
        {
            var DXF = new Interpreter() { ReverseObjects = true };
            DXF.SetBound(0, 0, 10, 10);
            // The open zigzag (5,5), (15,5), (5,6), (15,6), (5,7) crosses X 10 four times, going
            // out and back twice, which leaves three runs inside the 0 to 10 box.
            Assert.That(DXF.Open(WriteEntities("midaro-bound.dxf", "0", "LWPOLYLINE", "8", "0", "90", "5", "70", "0",
                "10", "5", "20", "5", "10", "15", "20", "5", "10", "5", "20", "6", "10", "15", "20", "6", "10", "5", "20", "7")), Is.True);
            Assert.That(DXF.Objects.Count, Is.EqualTo(3), "the zigzag leaves the box twice");
            Assert.That(DXF.Objects.TrueForAll(O => System.Array.TrueForAll(O.Points, P => P.X <= 10 + 1e-9)), Is.True, "every run inside");
        }

        [Test]
        public void WeldJoinsTwoLinesEndingTogetherEndToEnd()
        {
            var DXF = new Interpreter() { ReverseObjects = true };
            Assert.That(DXF.Open(WriteEntities("midaro-weld.dxf", "0", "LINE", "8", "0", "10", "0", "20", "0", "11", "10", "21", "0",
                "0", "LINE", "8", "0", "10", "20", "20", "0", "11", "10", "21", "0")), Is.True);
            // The second line ends at (10, 0), where the first ends, so it must be turned round
            // onto the first to give X 0, 10, 20.
            DXF.Weld();
            // The first non-null entry is taken, passing over any null ones in Objects.
            var Path = DXF.Objects.Find(O => O != null).Points;
            Assert.That(System.Array.ConvertAll(Path, P => P.X), Is.EqualTo(new double[] { 0, 10, 20 }));
        }

        [Test]
        public void OpenRefusesAFileThatIsNotDxf()
        {
            string Name = Path.Combine(Path.GetTempPath(), "midaro-not.dxf");
            // Group 999 is a comment and no section follows, so Open must refuse the file; a
            // missing file must also give false, not an exception.
            File.WriteAllText(Name, "999\nnot a drawing\n0\nEOF\n");
            Assert.That(new Interpreter().Open(Name), Is.False);
            Assert.That(new Interpreter().Open(Name + ".missing"), Is.False);
        }
    }
}
