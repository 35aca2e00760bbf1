/*
 * Holds one stock sheet: its size, how many there are, pressure and stock numbers, four separate
 * edge margins and a description. It is marked serializable, and every field is a value type or a
 * string. Clone therefore gives a fully independent copy.
 */
using System;
using System.Linq;

namespace SCAM.GC
{
    [Serializable]
    public class Sheet
    {
        public float Width;
        public float Height;
        public int Count;
        public int Pressure;
        public int StockNumber;
        public float MarginL;
        public float MarginR;
        public float MarginT;
        public float MarginB;
        public string Description;
        /// <summary>
        /// The four margins are stored separately for left, right, top and bottom. The constructor
        /// takes them in that order, so callers must pass them in that order.
        /// </summary>
        public Sheet(float Width, float Height, int Count, int Pressure, int StockNumber, float MarginL, float MarginR, float MarginT, float MarginB, string Description)
        {
            this.Width = Width;
            this.Height = Height;
            this.Count = Count;
            this.Pressure = Pressure;
            this.StockNumber = StockNumber;
            this.MarginL = MarginL;
            this.MarginR = MarginR;
            this.MarginT = MarginT;
            this.MarginB = MarginB;
            this.Description = Description;
        }
        /// <summary>
        /// Every field is passed on. Because all fields are value types or strings, changing the
        /// copy never affects the original.
        /// </summary>
        public Sheet Clone()
        {
            return new Sheet(this.Width, this.Height, this.Count, this.Pressure, this.StockNumber, this.MarginL, this.MarginR, this.MarginT, this.MarginB, this.Description);
        }
    }
}
