using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DalleRa.Tools
{
    /// <summary>
    /// Zeichnet ein Text-Feld, gewöhnlich einzeilig
    /// </summary>
    public partial class NewTextBox : UserControl
    {

        /// <summary>
        /// Hintergrund-Farbe des textBox Feldes 
        /// (Nicht mit BackColor verwechseln!)
        /// </summary>
        public Color BC;

        /// <summary>
        /// Hintergrund-Farbe der Speicherzelle
        /// </summary>
        public Color DBC;

        private int MyQPadding = 10;
        public NewTextBox()
        {
            InitializeComponent();
            TB.AcceptsReturn = true;
            MinimumSize = new Size(8, 8);
        }

        private void NewTextBox_SizeChanged(object sender, EventArgs e)
        {
            // Centre TB vertically, inset by QPadding on both sides and at least 10 wide; Width
            // 158, Height 48 and TB height 13 give left 10, top 17, width 138.
            TB.SetBounds(MyQPadding, Math.Max(0, (Height - TB.Height) / 2), Math.Max(10, Width - 2 * MyQPadding), Math.Max(TB.Height, 10));

        }
        /// <summary>
        /// Abstand des Textes von den Rändern des Controls
        /// </summary>
        public int QPadding
        {
            get { return MyQPadding; }
            set
            {
                if (MyQPadding != value)
                {
                    MyQPadding = value;
                    NewTextBox_SizeChanged(null, null);
                }

            }
        }

        private void NewTextBox_FontChanged(object sender, EventArgs e)
        {
            // A font change can alter TB height, so centre it again.
            NewTextBox_SizeChanged(null, null);
        }
    }
}
