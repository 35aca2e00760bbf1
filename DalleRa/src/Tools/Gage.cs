/*
 * Draws a bar that fills from the bottom in proportion to Value, so 0 is empty and 1 is full. The
 * setter and resize handler both turn Value into a pixel height that the paint handler fills.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DalleRa.Tools
{
    public partial class Gage : UserControl
    {

        private Brush myNormalBrush = Brushes.Black;
        public Gage()
        {
            InitializeComponent();
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            myNormalBrush = new Pen(ForeColor).Brush;
        }

        private double myValue;

        public double Value
        {
            get { return myValue; }
            set
            {
                myValue = value;
                // For example, Value 0.5 on the default height 194 gives 97 pixels; repaint
                // happens only when this pixel count changes.
                int iNewValue = Convert.ToInt32(value * Height);
                if (iNewValue != myHeight)
                {
                    myHeight = iNewValue;
                    Refresh();
                }
            }
        }

        private void Gage_SizeChanged(object sender, EventArgs e)
        {
            R = this.Bounds;
            // Keeps the same fraction filled after the height changes.
            myHeight = Convert.ToInt32(myValue * Height);
            Invalidate();
        }

        private int myHeight;
        private Rectangle R;

        private void Gage_Paint(object sender, PaintEventArgs e)
        {
            // Fills from the bottom edge upward.
            e.Graphics.FillRectangle(myNormalBrush, 0, Height - myHeight, Width, myHeight);
        }
    }
}
