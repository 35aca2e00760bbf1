using System.Drawing;

namespace MelneNex.Controls
{
    /// <summary>
    /// A point of a LinesView path; the view draws it by X and Y.
    /// </summary>
    public struct Point3
    {
        public float X, Y, Z;
        public Point3(float X, float Y, float Z) { this.X = X; this.Y = Y; this.Z = Z; }
        public PointF ToPointF() { return new PointF(X, Y); }
    }
}
