/*
 * GroupBox that shows a column of indicator lights with a label beside each, lighting row i when
 * bit i of Value is set. AddSignals builds the picture box and labels, P_Paint draws one off or on
 * image per row in the chosen color, and a left click with Ctrl, Shift and Alt held raises
 * SignalClicked with the row index. AddSignals must run before Value is set, since the setter
 * repaints the picture box it creates.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace MelneNex.Controls
{
    public partial class SignalArray: GroupBox
    {
        public delegate void SignalClickedEvent(int Index);
        public enum SignalColors { Red, Green, Yellow };

        private uint myValue;
        private int myCount;
        
        int W = 26;
        int H = 30;
        const int D = 8;
        int DH;

        PictureBox PB;

        /// <summary>
        /// Indexes 0 to 2 hold the off images and 3 to 5 the on images, in SignalColors order.
        /// </summary>
        Image[] myImages = new Image[6];
        bool myUseSmallImage = true;

        public event SignalClickedEvent SignalClicked;

        public SignalArray()
        {
            this.InitializeComponent();
            this.SignalColor = SignalColors.Green;
            // myUseSmallImage starts true, so this assignment differs and loads the large images;
            // without it myImages stays empty.
            UseSmallImage = false;
        }
        public bool UseSmallImage 
        {
            get
            {
                return myUseSmallImage;
            }
            set
            {
                if(myUseSmallImage != value)
                {
                    myUseSmallImage = value;
                    if(value)
                    {
                        W = 18;
                        H = 23;
                        myImages[0] = MelneNex.Properties.Resources.LightOnRedOffSmall;
                        myImages[1] = MelneNex.Properties.Resources.LightOnGreenOffSmall;
                        myImages[2] = MelneNex.Properties.Resources.LightOnYellowOffSmall;
                        myImages[3] = MelneNex.Properties.Resources.LightOnRedSmall;
                        myImages[4] = MelneNex.Properties.Resources.LightOnGreenSmall;
                        myImages[5] = MelneNex.Properties.Resources.LightOnYellowSmall;
                    }
                    else
                    {
                        W = 26;
                        H = 30;
                        myImages[0] = MelneNex.Properties.Resources.LightOnRedOff;
                        myImages[1] = MelneNex.Properties.Resources.LightOnGreenOff;
                        myImages[2] = MelneNex.Properties.Resources.LightOnYellowOff;
                        myImages[3] = MelneNex.Properties.Resources.LightOnRed;
                        myImages[4] = MelneNex.Properties.Resources.LightOnGreen;
                        myImages[5] = MelneNex.Properties.Resources.LightOnYellow;
                    }

                }
                // Vertical offset that centers each image in its row, e.g. H of 30 and a 24-pixel
                // image give 3.
                DH = Convert.ToInt32((H - myImages[0].Height) * 0.5f);
            }
        }
        public void AddSignals(String[] Texts)
        {
            
            this.Controls.Clear();

            PB = new PictureBox();
            // The picture box sits at the bottom of the client area, one row of height H per text,
            // using W and H as set when this runs.
            PB.SetBounds(D, ClientSize.Height - Texts.Length * H - D, W, Texts.Length * H);
            this.Controls.Add(PB);
            PB.Paint += new PaintEventHandler(P_Paint);
            PB.MouseClick += new MouseEventHandler(PB_MouseClick);


            myCount = Texts.Length;
            for (int i = 0; i < Texts.Length; i++)
            {
                Label T = new Label();
                T.AutoSize = false;
                T.AutoEllipsis = true;
                T.TextAlign = ContentAlignment.MiddleLeft;
                T.SetBounds(PB.Right, ClientSize.Height - H * (i + 1) - D, ClientSize.Width - 4 - PB.Right, H);
                // Labels are placed bottom-up, so the last text is at the bottom and Texts[0]
                // aligns with the top row, which P_Paint draws for bit 0.
                T.Text = Texts[Texts.Length - i - 1];
                Controls.Add(T);
            }

            
        }

        void PB_MouseClick(object sender, MouseEventArgs e)
        {
            if ((ModifierKeys & (Keys.Shift | Keys.Control | Keys.Alt)) != (Keys.Shift | Keys.Control | Keys.Alt))
                return;
            if (e.Button != MouseButtons.Left)
                return;
            if (SignalClicked == null)
                return;

            PictureBox P = (PictureBox)sender;
            for (int i = 0; i < myCount; i++)
            {
                int L = i * H;
                // Row i covers y between i*H and i*H+H exclusive, so a click exactly on a boundary
                // raises nothing.
                if (e.Y > L && e.Y < L + H)
                    SignalClicked(i);
            }
        }

        void P_Paint(object sender, PaintEventArgs e)
        {
        
            for (int i = 0; i < myCount; i++)
            {
                // E.g. Yellow (2) with its bit set uses image 5, and with it clear image 2.
                e.Graphics.DrawImage(myImages[((Value & (1 << i)) != 0) ? (int)SignalColor + 3 : (int)SignalColor], 0, DH + i * H);
            }
        }
        public UInt32 Value
        {
            get
            {
                return myValue;
            }
            set
            {
                if (value != myValue)
                {
                    myValue = value;
                    PB.Invalidate();
                }
            }
        }
        public SignalColors SignalColor { get; set; }
    }
}
