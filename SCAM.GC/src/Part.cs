/*
 * Holds one part to be placed: its kind, size, count, margin, description and two arrays of
 * outline point arrays. It is marked serializable, but PP and SPP are excluded, so they are null
 * after deserialization and must be rebuilt before use. Area and Length are not set by the
 * constructor and start at 0.
 */
using System;
using System.Linq;
using System.Drawing;

namespace SCAM.GC
{
    [Serializable]
    public class Part
    {
        public float Width;
        public float Height;
        public int Count;
        public float Margin;
        public float Area;
        public float Length;
        public MainForm.PartType PartType;
        public PointF[][] Points;
        public PointF[][] SPoints;
        /// <summary>
        /// This field and SPP are skipped by serialization and by Clone, so neither survives a save
        /// or a copy.
        /// </summary>
        [NonSerialized]
        public PointF[][] PP;
        [NonSerialized]
        public PointF[][] SPP;
        public string Description;
        public Part(MainForm.PartType Type, float Width, float Height, int Count, float Margin, PointF[][] Points, PointF[][] SPoints, string Description)
        {
            this.PartType = Type;
            this.Width = Width;
            this.Height = Height;
            this.Margin = Margin;
            this.Count = Count;
            this.Points = Points;
            this.SPoints = SPoints;
            this.Description = Description;
        }
        /// <summary>
        /// The copy shares the same Points and SPoints arrays, so changing a point through one Part
        /// changes it in the other. Area, Length, PP and SPP are not passed on and start at their
        /// defaults.
        /// </summary>
        public Part Clone()
        {
            return new Part(this.PartType, this.Width, this.Height, this.Count, this.Margin, this.Points, this.SPoints, this.Description);
        }
    }
}
