/*
 * Shared display settings: mode flags, keypad colour, host form, and the block height and spacing
 * used to size cells.
 */
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace DalleRa {
    public partial class Interface {
        public bool ShowKeypad;
        public bool VisualStyle;
        public static Form Platform;
        public bool EditMode;
        public Color KeypadBackColor;
        public static float BlockHeight;
        public static int Space;
    }


}
