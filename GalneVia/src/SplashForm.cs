using System.Drawing;
using System.Windows.Forms;

namespace GalneVia
{
    /// <summary>
    /// The start-up splash: a borderless window showing its background image, on which MainForm
    /// draws the version when no splash file is found.
    /// </summary>
    public class SplashForm : Form
    {
        public SplashForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            TopMost = true;
            ClientSize = new Size(480, 300);
            BackColor = Color.FromArgb(32, 48, 64);
            BackgroundImage = new Bitmap(480, 300);
        }
    }
}
