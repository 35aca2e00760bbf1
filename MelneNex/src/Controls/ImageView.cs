/*
 * Shows one image either fitted to the area beside its two scroll bars or at a set zoom, with
 * panning by left-drag and zooming by mouse wheel around the cursor. SetScroll does the core work:
 * from the client size, image size and zoom it computes the scale K and the unscrolled image
 * rectangle Rec, then sizes each scroll bar to the overflow. Paint shifts Rec by the scroll
 * values, so a value of half the maximum leaves the image centered. The Zoom and Image setters,
 * Resize and Transform each call SetScroll before repainting.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MelneNex.Controls
{
    public class ImageView : UserControl
    {
        public void Transform(float Zoom) {
            Transform(Zoom, new Point((ClientSize.Width - VS.Width) >> 1, 
                                      (ClientSize.Height - HS.Height) >> 1)
            );
        }
        /// <summary>
        /// Changes the zoom while keeping the image pixel under Point fixed on screen. X and Y are
        /// Point's offset from the drawn image corner, so they must be read from the old Rec and
        /// scroll values before SetScroll replaces them.
        /// </summary>
        public void Transform(float Zoom,Point Point) {
            float X = Point.X - Rec.Left - (HS.Enabled ? (HS.Maximum >> 1) - HS.Value : 0);
            float Y = Point.Y - Rec.Top - (VS.Enabled ? (VS.Maximum >> 1) - VS.Value : 0);
            float myk = K;
            myZoom = Zoom;
            SetScroll();
            // myk becomes the new-to-old scale ratio, taken from K because SetScroll may cap or
            // raise the requested zoom.
            myk = K / myk;
            // Solves Paint's offset for the value that puts X*myk back under Point, clamped to the
            // bar. Example: K 1 to 2, Point.X 100, image drawn from 0: the new drawn left edge is
            // 100 - 200 = -100.
            if(HS.Enabled)
                HS.Value = Math.Min(Math.Max(0,(HS.Maximum >> 1) - Point.X + Convert.ToInt32(Rec.Left + X * myk)),HS.Maximum);
            if(VS.Enabled)
                VS.Value = Math.Min(Math.Max(0,(VS.Maximum >> 1) - Point.Y + Convert.ToInt32(Rec.Top + Y * myk)),VS.Maximum);
            Invalidate();
        }
        private const float MaxScale = 10;

        /// <summary>
        /// myZoom of -1 selects fit mode; K is the scale actually drawn, in screen pixels per image
        /// pixel.
        /// </summary>
        private float myZoom = -1, K = 1;
        public float Zoom {
            get {
                return myZoom;
            }
            set {
                myZoom = value;
                SetScroll();
                Invalidate();
            }
        }
        private string myDescription = "";
        public string Description {
            get {
                return myDescription;
            }
            set {
                myDescription = value;
                Invalidate();
            }
        }
        StringFormat SFM = new StringFormat();
        
        public ImageView() {
            SFM.Alignment = StringAlignment.Center;
            SFM.LineAlignment = StringAlignment.Center;
            
            InitializeComponent();
            MouseWheel += 
                new MouseEventHandler(ImageView_MouseWheel);
        }
        
        private void ImageView_MouseWheel(object sender, MouseEventArgs e) 
        {
            // Starts from K rather than Zoom, so wheeling in fit mode begins at the fitted scale;
            // each event multiplies or divides by 1.25, e.g. 0.8 becomes 1.0.
            Transform(e.Delta > 0 ? K *1.25f: K /1.25f, e.Location);
        }

        private System.Drawing.Image myImage = null;

        private System.Drawing.RectangleF Rec;
        public Image Image { get { return myImage; } set { myImage = value; SetScroll(); Invalidate(); } }

        private void ImageView_Paint(object sender, PaintEventArgs e) {
            Graphics G = e.Graphics;

            Rectangle Rec = new Rectangle(
                0,0,
                ClientSize.Width - VS.Width,
                ClientSize.Height - HS.Height);

            if(myImage == null) {
                if(myDescription != null && myDescription.Length > 0
                )G.DrawString(myDescription,Font,Brushes.Black,Rec,SFM);
            }else{

                G.Clip = new Region(Rec);

                // Value 0 puts the image's left or top edge at the viewport edge; value Maximum
                // puts its far edge there.
                RectangleF Rec1 = this.Rec;
                Rec1.Offset(
                    HS.Enabled ? (HS.Maximum >> 1) - HS.Value:0,
                    VS.Enabled ? (VS.Maximum >> 1) - VS.Value:0);

                G.DrawImage(myImage,Rec1);
            }
        }
        
        private void ImageView_Resize(object sender,EventArgs e) {
            SetScroll();
            Invalidate();
        }
        
        private void HS_ValueChanged(object sender,EventArgs e) {
            // Inside suppresses repaints while SetScroll changes the maxima; its callers
            // invalidate afterwards.
            if(!Inside)Invalidate();
        }
        
        private bool Inside;

        private void SetScroll() {
            if(myImage == null)return;
            Inside = true;
            Size ClRec = new Size(ClientSize.Width - VS.Width, ClientSize.Height - HS.Height);
            // Fit mode scales to the viewport height when the viewport is relatively wider than
            // the image, else to its width. Example: viewport 400x300, image 800x400: 1.33 < 2, so
            // K is 0.5 and Rec is (0, 50, 400, 200).
            if(myZoom == -1){
                if(((float)ClRec.Width / (float)ClRec.Height > (float)myImage.Width / (float)myImage.Height)) {
                    K = (float)ClRec.Height / (float)myImage.Height;
                    Rec = new RectangleF((ClRec.Width - myImage.Width * K) / 2f,0,myImage.Width * K,(float)ClRec.Height);
                }else{
                    K = (float)ClRec.Width / (float)myImage.Width;
                    Rec = new RectangleF(0,(ClRec.Height - myImage.Height * K) / 2f,(float)ClRec.Width,myImage.Height * K);
                }
            }else{
                K = Math.Min(MaxScale, myZoom);
                float 
                    FF = myImage.Width * K, 
                    GG = myImage.Height * K;

                // A zoom leaving the image smaller than the viewport on both axes is raised to the
                // largest scale that fits, and myZoom is overwritten with it.
                if(FF < ClRec.Width && GG < ClRec.Height) {
                    K = myZoom = 
                        Math.Min((float)ClRec.Width / (float)myImage.Width, (float)ClRec.Height / (float)myImage.Height);
                    FF = myImage.Width * K; 
                    GG = myImage.Height * K;
                }
                // Centered, so a larger image gets negative offsets: zoom 2 on 800x400 in 400x300
                // gives (-600, -250, 1600, 800).
                Rec = new RectangleF((ClRec.Width - FF) / 2f,(ClRec.Height - GG) / 2f,FF,GG);
            }
            // Each maximum is the overflow in pixels, here 1200 and 500; with none the bar is
            // disabled and Paint ignores it.
            int maxH = Convert.ToInt32(Rec.Width - ClRec.Width);
            if(maxH > 0) {
                HS.Maximum = maxH;
                HS.Enabled = true;
            }else{
                HS.Enabled = false;
            }

            int maxV = Convert.ToInt32(Rec.Height - ClRec.Height);
            if(maxV > 0) {
                VS.Maximum = maxV;
                VS.Enabled = true;
            }else{
                VS.Enabled = false;
            }
            Inside = false;
        }
        
        private void VS_ValueChanged(object sender,EventArgs e) {
            if(!Inside)Invalidate();
        }
        
        private int XXX, YYY;

        private void ImageView_MouseDown(object sender,MouseEventArgs e) {
            XXX = e.X;
            YYY = e.Y;
        }
        
        private void ImageView_MouseMove(object sender,MouseEventArgs e) {
            if(e.Button == MouseButtons.Left) {
                if(HS.Enabled) {
                    // Dragging right lowers the value, so the image follows the pointer; the
                    // anchor moves only on enabled axes.
                    HS.Value = Math.Min(Math.Max(HS.Value - e.X + XXX,0),HS.Maximum);
                    XXX = e.X;
                }
                if(VS.Enabled) {
                    VS.Value = Math.Min(Math.Max(VS.Value - e.Y + YYY,0),VS.Maximum);
                    YYY = e.Y;
                }
            }
        }
        private void ImageView_MouseUp(object sender,MouseEventArgs e) {
            ImageView_MouseMove(sender,e);
        }

        private System.ComponentModel.IContainer components = null;
        private VScrollBar VS;
        private HScrollBar HS;

        protected override void Dispose(bool disposing) {
            if(disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.VS = new VScrollBar();
            this.HS = new HScrollBar();
            this.SuspendLayout();
            // 
            // VS
            // 
            this.VS.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Right)));
            this.VS.Enabled = false;
            this.VS.LargeChange = 1;
            this.VS.Location = new Point(409, 0);
            this.VS.Name = "VS";
            this.VS.Size = new Size(20, 302);
            this.VS.TabIndex = 0;
            this.VS.ValueChanged += new EventHandler(this.VS_ValueChanged);
            // 
            // HS
            // 
            this.HS.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
            this.HS.Enabled = false;
            this.HS.LargeChange = 1;
            this.HS.Location = new Point(0, 302);
            this.HS.Name = "HS";
            this.HS.Size = new Size(409, 20);
            this.HS.TabIndex = 1;
            this.HS.ValueChanged += new EventHandler(this.HS_ValueChanged);
            // 
            // ImageView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.HS);
            this.Controls.Add(this.VS);
            this.DoubleBuffered = true;
            this.Margin = new Padding(8);
            this.Name = "ImageView";
            this.Size = new Size(429, 322);
            this.Paint += new PaintEventHandler(this.ImageView_Paint);
            this.MouseDown += new MouseEventHandler(this.ImageView_MouseDown);
            this.MouseMove += new MouseEventHandler(this.ImageView_MouseMove);
            this.MouseUp += new MouseEventHandler(this.ImageView_MouseUp);
            this.Resize += new EventHandler(this.ImageView_Resize);
            this.ResumeLayout(false);
        }
    }
}
