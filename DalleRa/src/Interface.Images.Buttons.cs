/*
 * Pre-renders one bitmap per visual state of custom buttons and toggles, keeps them in
 * dictionaries keyed by the control's window handle, and later swaps them in as the control's
 * BackgroundImage. GenerateNewButtonImages fills four dictionaries: normal, over, down and
 * disabled. GenerateNewToggleImages also fills the four active dictionaries. Each bitmap is a
 * rounded outline with a vertical gradient fill, then the image placed by DrawImage, text from
 * DrawText, the border and an optional separator line. ClearExist runs before any Add, because
 * Dictionary.Add throws on a key already present. The Set* methods must run after generation: a
 * missing key makes TryGetValue yield null, which clears BackgroundImage.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
namespace DalleRa
    {
    public partial class Interface
        {
        #region Metodos de dibujado de elementos
        #region Base
        /// <summary>
        /// Fits Image into the control's padded area above its bottom margin and draws it with its
        /// opacity scaled by Alfa (0 = invisible, 255 = unchanged). A null Image returns at once,
        /// so callers can pass optional images without checking.
        /// </summary>
        void DrawImage(Graphics G, Control C, int Alfa, Image Image)
            {
            if(Image == null)
                return;
            // The bottom margin is taken off the drawable area as well as the padding, so images
            // stay clear of the separator line the generators draw at that margin.
            int bm = C.Margin.Bottom;
            // Example: a 100x40 control with padding 4 on every side and bottom margin 8 gives R =
            // (4, 4, 92, 24), since 40 - 8 - 8 = 24.
            Rectangle R = new Rectangle(C.Padding.Left, C.Padding.Top, C.Width - C.Padding.Horizontal, C.Height - bm - C.Padding.Vertical);
            RectangleF IR = new RectangleF(new Point(0, 0), Image.Size);
            // Any non-null Tag switches to scale-to-fit with the aspect ratio kept; with no Tag
            // the image keeps its natural pixel size. Example: a 50x50 image in R 92x24 gives
            // 50*24 = 1200, which is not greater than 92*50 = 4600, so the height limits it and
            // the size becomes 24x24.
            if(Image.Tag != null) //Tag esta usado para guardar el texto donde se especifica el modo en que se desea centrar la imagen en sus contenedores (Stretch vs Center)
                IR.Size = IR.Width * R.Height > R.Width * IR.Height ? new SizeF(R.Width, R.Width * IR.Height / IR.Width) : new SizeF(R.Height * IR.Width / IR.Height, R.Height);
            // Alignment defaults to MiddleCenter. The checks use exact GetType() equality, so a
            // class derived from one of these four types does not match and stays centred.
            ContentAlignment en = ContentAlignment.MiddleCenter;
            if(C.GetType() == typeof(Button))
                en = ((Button)C).ImageAlign;
            else if(C.GetType() == typeof(CheckBox))
                en = ((CheckBox)C).ImageAlign;
            else if(C.GetType() == typeof(NewLabel))
                en = ((NewLabel)C).ImageAlign;
            else if(C.GetType() == typeof(NewSignal))
                en = ((NewSignal)C).ImageAlign;
            // Each case places IR inside R; centred axes split the leftover space in half. If the
            // image is larger than R and no Tag scaled it, the leftover is negative and the image
            // spills past R.
            switch(en)
                {
                case ContentAlignment.MiddleCenter:
                    // Example: R (4, 4, 92, 24) and IR 24x24 give x = (92 - 24) * 0.5 + 4 = 38 and
                    // y = (24 - 24) * 0.5 + 4 = 4.
                    IR.Location = new PointF((R.Width - IR.Width) * 0.5f + R.Left, (R.Height - IR.Height) * 0.5f + R.Top);
                    break;

                case ContentAlignment.MiddleLeft:
                    IR.Location = new PointF(R.Left, (R.Height - IR.Height) * 0.5f + R.Top);
                    break;

                case ContentAlignment.MiddleRight:
                    // Right alignment puts the image's right edge on R's right edge: R.Left +
                    // R.Width - IR.Width.
                    IR.Location = new PointF(R.Width - IR.Width + R.Left, (R.Height - IR.Height) * 0.5f + R.Top);
                    break;

                case ContentAlignment.BottomLeft:
                    // Bottom alignment puts the image's bottom edge on R's bottom, which is above
                    // the bottom margin.
                    IR.Location = new PointF(R.Left, R.Height - IR.Height + R.Top);
                    break;

                case ContentAlignment.BottomCenter:
                    IR.Location = new PointF((R.Width - IR.Width) * 0.5f + R.Left, R.Height - IR.Height + R.Top);
                    break;

                case ContentAlignment.BottomRight:
                    IR.Location = new PointF(R.Width - IR.Width + R.Left, R.Height - IR.Height + R.Top);
                    break;

                case ContentAlignment.TopLeft:
                    IR.Location = new PointF(R.Left, R.Top);
                    break;

                case ContentAlignment.TopCenter:
                    IR.Location = new PointF((R.Width - IR.Width) * 0.5f + R.Left, R.Top);
                    break;

                case ContentAlignment.TopRight:
                    IR.Location = new PointF(R.Width - IR.Width + R.Left, R.Top);
                    break;
                }
            // The colour matrix leaves RGB alone and multiplies each pixel's alpha by Alfa / 255;
            // this is how disabled states get faded images.
            ImageAttributes IA = new ImageAttributes();
            ColorMatrix CM = new ColorMatrix();
            // The cast to float before dividing matters: integer division would give 0 for any
            // Alfa below 255 and make the image invisible.
            CM.Matrix00 = CM.Matrix11 = CM.Matrix22 = 1; CM.Matrix33 = (float)Alfa / 255; IA.SetColorMatrix(CM);
            // The destination is rounded to whole pixels, and the whole source image is stretched
            // into it, so a Tag-scaled IR resizes the image.
            G.DrawImage(Image, Rectangle.Round(IR), 0, 0, Image.Width, Image.Height, GraphicsUnit.Pixel, IA);
            }
        #endregion
        #region NewButton
        /// <summary>
        /// Draws the four states of a plain button into bitmaps and stores each one under the
        /// button's handle. Opaque changes only the disabled fill, blending it with the parent's
        /// BackColor, so B.Parent must be set when Opaque is true.
        /// </summary>
        void GenerateNewButtonImages(Button B, Color BackColor, Color BorderColor, Image Img, string Text, bool Opaque = false)
            {
            // Builds a rounded rectangle clockwise from the top edge: each straight edge is
            // shortened by Cr at both ends, and each corner is a 90-degree arc in a box of side
            // Cr2.
            GraphicsPath Outline = new GraphicsPath();
            int Cr = this.CornerRadius;
            int Cr2 = 2 * Cr;
            // Width and height are reduced by one so that the one-pixel border on the right and
            // bottom edges still lands inside the bitmap.
            int W = B.Width - 1;
            int H = B.Height - 1;
            // Example: width 100 (W = 99) and Cr 5 give a top edge from (5,0) to (94,0), then an
            // arc in the box (89, 0, 10, 10) that sweeps from 270 to 360 degrees.
            Outline.AddLine(Cr, 0, W - Cr, 0); Outline.AddArc(W - Cr2, 0, Cr2, Cr2, 270f, 90f);
            Outline.AddLine(W, Cr, W, H - Cr); Outline.AddArc(W - Cr2, H - Cr2, Cr2, Cr2, 0f, 90f);
            Outline.AddLine(W - Cr, H, Cr, H); Outline.AddArc(0, H - Cr2, Cr2, Cr2, 90f, 90f);
            Outline.AddLine(0, H - Cr, 0, Cr); Outline.AddArc(0, 0, Cr2, Cr2, 180f, 90f);
            Pen PBorder = new Pen(BorderColor, 1);
            // The handle, cast to int, is the key in every cache dictionary. In WinForms, reading
            // Handle creates the window handle if it does not exist yet.
            int Hand = (int)(IntPtr)B.Handle;
            // Old entries must go first: the Add calls below throw if the handle is already a key,
            // for example when the images are regenerated after a resize.
            this.ClearExist(Hand);
            // A non-zero bottom margin adds a horizontal separator at B.Height - Margin.Bottom in
            // every state.
            bool HasMargin = B.Margin.Bottom != 0;
            //NORMAL
            Graphics Gr;
            Bitmap BT;
            // SetGraphic returns the Graphics to draw with and, through its out parameter, the
            // Bitmap that is stored once this state is done.
            Gr = this.SetGraphic(out BT, B);
            // The gradient runs from y = 0 down to y = H, from BackColor to BackColor shifted by
            // GradiantShift.
            LinearGradientBrush BFill = new LinearGradientBrush(new Point(0, 0), new Point(0, H), BackColor, GetShiftedColor(BackColor, this.GradiantShift));
            Gr.FillPath(BFill, Outline);
            //Dibujar imagen si es que existe
            DrawImage(Gr, B, 255, Img);
            //Dibujar texto si es que existe
            DrawText(Gr, B, 255, Text);
            // For buttons the border goes on after the image and text, so it stays on top of them.
            Gr.DrawPath(PBorder, Outline);
            if(HasMargin)
                Gr.DrawLine(PBorder, 0, B.Height - B.Margin.Bottom, B.Width, B.Height - B.Margin.Bottom);
            // The same Bitmap variable is reused for the next state only after this Add has stored
            // the current one.
            this.VS_NormalImages.Add(Hand, BT);
            //MouseOver
            Gr = this.SetGraphic(out BT, B);
            // Both gradient stops are shifted by MouseOverShift; the bottom stop adds
            // GradiantShift on top, so the gradient keeps the same shape as the normal state, only
            // offset.
            BFill = new LinearGradientBrush(new Point(0, 0), new Point(0, H), GetShiftedColor(BackColor, this.MouseOverShift), GetShiftedColor(BackColor, this.MouseOverShift + GradiantShift));
            Gr.FillPath(BFill, Outline);
            //Dibujar imagen si es que existe
            DrawImage(Gr, B, 255, Img);
            //Dibujar texto si es que existe
            DrawText(Gr, B, 255, Text);
            Gr.DrawPath(PBorder, Outline);
            if(HasMargin)
                Gr.DrawLine(PBorder, 0, B.Height - B.Margin.Bottom, B.Width, B.Height - B.Margin.Bottom);
            this.VS_OverImages.Add(Hand, BT);
            //Mousedown
            Gr = this.SetGraphic(out BT, B);
            // The pressed state uses the same scheme with MouseDownShift in place of
            // MouseOverShift.
            BFill = new LinearGradientBrush(new Point(0, 0), new Point(0, H), GetShiftedColor(BackColor, this.MouseDownShift), GetShiftedColor(BackColor, this.MouseDownShift + GradiantShift));
            Gr.FillPath(BFill, Outline);
            //Dibujar imagen si es que existe
            DrawImage(Gr, B, 255, Img);
            //Dibujar texto si es que existe
            DrawText(Gr, B, 255, Text);
            Gr.DrawPath(PBorder, Outline);
            if(HasMargin)
                Gr.DrawLine(PBorder, 0, B.Height - B.Margin.Bottom, B.Width, B.Height - B.Margin.Bottom);
            this.VS_DownImages.Add(Hand, BT);
            //Disabled
            Gr = this.SetGraphic(out BT, B);
            // The disabled fill is BackColor with its alpha replaced by DisabledAlfa, so the
            // parent's background shows through.
            Color Pri = Color.FromArgb(DalleRa.Interface.DisabledAlfa, BackColor);
            // With Opaque, each faded stop is passed through GetOpaqueColor with the parent's
            // BackColor.
            if(Opaque) 
                BFill = new LinearGradientBrush(new Point(0, 0), new Point(0, H), GetOpaqueColor(B.Parent.BackColor, Pri), GetOpaqueColor(B.Parent.BackColor, GetShiftedColor(Pri, GradiantShift)));
            else
                BFill = new LinearGradientBrush(new Point(0, 0), new Point(0, H), Pri, GetShiftedColor(Pri, this.GradiantShift));
            // In the disabled state the image and text below are also drawn at DisabledAlfa, so
            // they fade together with the fill.
            Gr.FillPath(BFill, Outline);
            //Dibujar imagen si es que existe
            DrawImage(Gr, B, DalleRa.Interface.DisabledAlfa, Img);
            //Dibujar texto si es que existe
            DrawText(Gr, B, DalleRa.Interface.DisabledAlfa, Text);
            //Pintar borde
            PBorder.Color = Color.FromArgb(DalleRa.Interface.DisabledAlfa, BorderColor);
            // The pen was faded just above, so both the border and the separator line of the
            // disabled state use the faded colour.
            Gr.DrawPath(PBorder, Outline);
            if(HasMargin)
                Gr.DrawLine(PBorder, 0, B.Height - B.Margin.Bottom, B.Width, B.Height - B.Margin.Bottom);
            this.VS_DisabledImages.Add(Hand, BT);
            }
        /// <summary>
        /// Removes a handle's entries in two groups, inactive and active. In each group the over,
        /// down and disabled entries are removed only when that group's normal entry is present. A
        /// handle with no entries leaves every dictionary unchanged.
        /// </summary>
        void ClearExist(int Handle)
            {
            if(this.VS_NormalImages.ContainsKey(Handle))
                {
                this.VS_NormalImages.Remove(Handle);
                if(this.VS_OverImages.ContainsKey(Handle))
                    this.VS_OverImages.Remove(Handle);
                if(this.VS_DownImages.ContainsKey(Handle))
                    this.VS_DownImages.Remove(Handle);
                if(this.VS_DisabledImages.ContainsKey(Handle))
                    this.VS_DisabledImages.Remove(Handle);
                }
            // Only toggles generate the active group, so for a plain button this block finds
            // nothing.
            if(this.VS_ActiveNormalImages.ContainsKey(Handle))
                {
                this.VS_ActiveNormalImages.Remove(Handle);
                if(this.VS_ActiveOverImages.ContainsKey(Handle))
                    this.VS_ActiveOverImages.Remove(Handle);
                if(this.VS_ActiveDownImages.ContainsKey(Handle))
                    this.VS_ActiveDownImages.Remove(Handle);
                if(this.VS_ActiveDisabledImages.ContainsKey(Handle))
                    this.VS_ActiveDisabledImages.Remove(Handle);
                }
            }
        #endregion
        #region CheckBox
        /// <summary>
        /// Draws up to eight bitmaps for a toggle: four inactive states and four active states,
        /// each stored under the handle. With LED, active and inactive share the BackColor fill and
        /// differ in the LED fill and in AImg/AText. Without LED, the active states are filled with
        /// ActiveColor.
        /// </summary>
        void GenerateNewToggleImages(CheckBox B, Color BackColor, Color ActiveColor, Color BorderColor, bool LED, string Text, string AText, Image Img, Image AImg, int LEDD, int LEDDia)
            {
            GraphicsPath Outline = new GraphicsPath();
            int Cr = this.CornerRadius;
            int Cr2 = 2 * Cr;
            int W = B.Width - 1;
            int H = B.Height - 1;
            Outline.AddLine(Cr, 0, W - Cr, 0); Outline.AddArc(W - Cr2, 0, Cr2, Cr2, 270f, 90f);
            Outline.AddLine(W, Cr, W, H - Cr); Outline.AddArc(W - Cr2, H - Cr2, Cr2, Cr2, 0f, 90f);
            Outline.AddLine(W - Cr, H, Cr, H); Outline.AddArc(0, H - Cr2, Cr2, Cr2, 90f, 90f);
            Outline.AddLine(0, H - Cr, 0, Cr); Outline.AddArc(0, 0, Cr2, Cr2, 180f, 90f);
            // As for buttons, the int handle is the cache key, and old entries are cleared before
            // the Add calls.
            int Hand = (int)(IntPtr)B.Handle;
            this.ClearExist(Hand);
            bool HasMargin = B.Margin.Bottom != 0;
            Pen PBorder = new Pen(BorderColor, 1);
            // A faded copy of the border pen, used for the outline, the LED rim and the separator
            // in both disabled states.
            Pen PBorderP = new Pen(Color.FromArgb(DalleRa.Interface.DisabledAlfa, BorderColor), 1);
            Graphics Gr;
            LinearGradientBrush BFill;
            Bitmap BT;
            if(LED)
                {
                #region Con LED
                // Cr2 is reused here as the LED diameter. Outline was already built with the corner
                // radius, so the outline is not affected.
                Cr2 = LEDDia;
                // LEDD's sign picks the corner. A negative value puts the LED near the top-right
                // corner, and a zero or positive value near the top-left; in both cases it moves
                // |LEDD| inward and down from a centre at (Cr, Cr) from that corner.
                RectangleF LEDR;
                // Example: width 100, Cr 5, diameter 8. LEDD -3 gives (100 - 9 - 3, 5 - 4 + 3) =
                // (88, 4), so the centre is (92, 8). LEDD 3 gives (4, 4), so the centre is (8, 8),
                // the mirror image.
                if(LEDD < 0)
                    LEDR = new RectangleF(B.Width - (Cr + 0.5f * Cr2) + LEDD, Cr - 0.5f * Cr2 - LEDD, Cr2, Cr2);
                else
                    LEDR = new RectangleF((Cr - 0.5f * Cr2) + LEDD, (Cr - 0.5f * Cr2) + LEDD, Cr2, Cr2);
                // Four LED fills: off, off and faded, on, and on and faded. The faded ones are
                // used only in the two disabled states.
                Brush NOFill = new SolidBrush(GetShiftedColor(BackColor, this.GradiantShift));
                Brush POFill = new SolidBrush(Color.FromArgb(DalleRa.Interface.DisabledAlfa,GetShiftedColor(BackColor, this.GradiantShift)));
                Brush AOFill = new SolidBrush(ActiveColor);
                Brush DOFill = new SolidBrush(Color.FromArgb(DalleRa.Interface.DisabledAlfa, ActiveColor));
                //Normal
                Gr = this.SetGraphic(out BT, B);
                BFill = new LinearGradientBrush(new Point(0, 0), new Point(0, H), BackColor, GetShiftedColor(BackColor, this.GradiantShift));
                Gr.FillPath(BFill, Outline);
                // Unlike buttons, toggles draw the border before the image, text and LED, so any
                // content that reaches the edge covers the border.
                Gr.DrawPath(PBorder, Outline);
                //Dibujar imagen si es que existe
                DrawImage(Gr, B, 255, Img);
                //Dibujar texto si es que existe
                DrawText(Gr, B, 255, Text);
                //Dibujar LED si es que existe
                DrawLED(Gr, LEDR, NOFill, PBorder);
                // As with buttons, the separator line uses the same margin that DrawImage keeps
                // clear.
                if(HasMargin)
                    Gr.DrawLine(PBorder, 0, B.Height - B.Margin.Bottom, B.Width, B.Height - B.Margin.Bottom);
                // Toggles share the button dictionaries; the handle key keeps each control's
                // entries apart.
                VS_NormalImages.Add(Hand, BT);
                //MouseOver
                Gr = this.SetGraphic(out BT, B);
                BFill = new LinearGradientBrush(new Point(0, 0), new Point(0, H), GetShiftedColor(BackColor, this.MouseOverShift), GetShiftedColor(BackColor, this.MouseOverShift + this.GradiantShift));
                Gr.FillPath(BFill, Outline);
                Gr.DrawPath(PBorder, Outline);
                //Dibujar imagen si es que existe
                DrawImage(Gr, B, 255, Img);
                //Dibujar texto si es que existe
                DrawText(Gr, B, 255, Text);
                //Dibujar LED si es que existe
                DrawLED(Gr, LEDR, NOFill, PBorder);
                if(HasMargin)
                    Gr.DrawLine(PBorder, 0, B.Height - B.Margin.Bottom, B.Width, B.Height - B.Margin.Bottom);
                VS_OverImages.Add(Hand, BT);
                //MouseDown
                Gr = this.SetGraphic(out BT, B); 
                BFill = new LinearGradientBrush(new Point(0, 0), new Point(0, H), GetShiftedColor(BackColor, this.MouseDownShift), GetShiftedColor(BackColor, this.MouseDownShift + GradiantShift));
                Gr.FillPath(BFill, Outline);
                Gr.DrawPath(PBorder, Outline);
                //Dibujar imagen si es que existe
                DrawImage(Gr, B, 255, Img);
                //Dibujar texto si es que existe
                DrawText(Gr, B, 255, Text);
                //Dibujar LED si es que existe
                DrawLED(Gr, LEDR, NOFill, PBorder);
                if(HasMargin)
                    Gr.DrawLine(PBorder, 0, B.Height - B.Margin.Bottom, B.Width, B.Height - B.Margin.Bottom);
                VS_DownImages.Add(Hand, BT);
                //Disabled
                Gr = this.SetGraphic(out BT, B);
                // The disabled fill replaces BackColor's alpha with DisabledAlfa, and the faded
                // pen below matches it.
                Color Pri = Color.FromArgb(DalleRa.Interface.DisabledAlfa, BackColor);
                //fill del boton en off
                BFill = new LinearGradientBrush(new Point(0, 0), new Point(0, H), Pri, GetShiftedColor(Pri, this.GradiantShift));
                Gr.FillPath(BFill, Outline);
                //borde del boton en off
                Gr.DrawPath(PBorderP, Outline);
                //Dibujar imagen si es que existe
                DrawImage(Gr, B, DalleRa.Interface.DisabledAlfa, Img);
                //Dibujar texto si es que existe
                DrawText(Gr, B, DalleRa.Interface.DisabledAlfa, Text);
                //Dibujar LED si es que existe
                DrawLED(Gr, LEDR, POFill, PBorderP);
                if(HasMargin)
                    Gr.DrawLine(PBorderP, 0, B.Height - B.Margin.Bottom, B.Width, B.Height - B.Margin.Bottom);
                VS_DisabledImages.Add(Hand, BT);
                //ON
                //No MouseOver
                Gr = this.SetGraphic(out BT, B);
                //fill del boton en on
                BFill = new LinearGradientBrush(new Point(0, 0), new Point(0, H), BackColor, GetShiftedColor(BackColor, this.GradiantShift));
                // In LED mode the active fill is the same BackColor gradient as the inactive one;
                // the active look comes from AOFill on the LED and from AImg/AText.
                Gr.FillPath(BFill, Outline);
                //borde del boton en on
                Gr.DrawPath(PBorder, Outline);
                //Dibujar imagen si es que existe
                DrawImage(Gr, B, 255, AImg);
                //Dibujar texto si es que existe
                DrawText(Gr, B, 255, AText);
                //Dibujar LED si es que existe
                DrawLED(Gr, LEDR, AOFill, PBorder);
                if(HasMargin)
                    Gr.DrawLine(PBorder, 0, B.Height - B.Margin.Bottom, B.Width, B.Height - B.Margin.Bottom);
                VS_ActiveNormalImages.Add(Hand, BT);
                //MouseOver
                Gr = this.SetGraphic(out BT, B);
                // Hover for the active LED state shifts BackColor the same way as the inactive
                // hover does.
                BFill = new LinearGradientBrush(new Point(0, 0), new Point(0, H), GetShiftedColor(BackColor, this.MouseOverShift), GetShiftedColor(BackColor, this.MouseOverShift + this.GradiantShift));
                Gr.FillPath(BFill, Outline);
                Gr.DrawPath(PBorder, Outline);
                //Dibujar imagen si es que existe
                DrawImage(Gr, B, 255, AImg);
                //Dibujar texto si es que existe
                DrawText(Gr, B, 255, AText);
                //Dibujar LED si es que existe
                DrawLED(Gr, LEDR, AOFill, PBorder);
                if(HasMargin)
                    Gr.DrawLine(PBorder, 0, B.Height - B.Margin.Bottom, B.Width, B.Height - B.Margin.Bottom);
                VS_ActiveOverImages.Add(Hand, BT);
                //MouseDown
                Gr = this.SetGraphic(out BT, B);
                BFill = new LinearGradientBrush(new Point(0, 0), new Point(0, H), GetShiftedColor(BackColor, this.MouseDownShift), GetShiftedColor(BackColor, this.MouseDownShift + GradiantShift));
                Gr.FillPath(BFill, Outline);
                Gr.DrawPath(PBorder, Outline);
                //Dibujar imagen si es que existe
                DrawImage(Gr, B, 255, AImg);
                //Dibujar texto si es que existe
                DrawText(Gr, B, 255, AText);
                // In this state the separator is drawn before the LED, while the other states draw
                // it after; this makes a difference only where the line crosses the LED.
                if(HasMargin)
                    Gr.DrawLine(PBorder, 0, B.Height - B.Margin.Bottom, B.Width, B.Height - B.Margin.Bottom);
                //Dibujar LED si es que existe
                DrawLED(Gr, LEDR, AOFill, PBorder);
                VS_ActiveDownImages.Add(Hand, BT);
                //Disabled
                Gr = this.SetGraphic(out BT, B);
                // Same value as the inactive disabled fill; in LED mode only DOFill and the active
                // image and text tell the two disabled states apart.
                Pri = Color.FromArgb(DalleRa.Interface.DisabledAlfa, BackColor);
                BFill = new LinearGradientBrush(new Point(0, 0), new Point(0, H), Pri, GetShiftedColor(Pri, this.GradiantShift));
                Gr.FillPath(BFill, Outline);
                Gr.DrawPath(PBorderP, Outline);
                //Dibujar imagen si es que existe
                DrawImage(Gr, B, DalleRa.Interface.DisabledAlfa, AImg);
                //Dibujar texto si es que existe
                DrawText(Gr, B, DalleRa.Interface.DisabledAlfa, AText);
                //Dibujar LED si es que existe
                DrawLED(Gr, LEDR, DOFill, PBorderP);
                if(HasMargin)
                    Gr.DrawLine(PBorderP, 0, B.Height - B.Margin.Bottom, B.Width, B.Height - B.Margin.Bottom);
                VS_ActiveDisabledImages.Add(Hand, BT);
                #endregion
                }
            else
                {
                #region sin LED
                //NORMAL
                Gr = this.SetGraphic(out BT, B);
                // Without an LED the inactive states match the button states, apart from the
                // border being drawn before the content.
                BFill = new LinearGradientBrush(new Point(0, 0), new Point(0, H), BackColor, GetShiftedColor(BackColor, this.GradiantShift));
                Gr.FillPath(BFill, Outline);
                Gr.DrawPath(PBorder, Outline);
                //Dibujar imagen si es que existe
                DrawImage(Gr, B, 255, Img);
                //Dibujar texto si es que existe
                DrawText(Gr, B, 255, Text);
                if(HasMargin)
                    Gr.DrawLine(PBorder, 0, B.Height - B.Margin.Bottom, B.Width, B.Height - B.Margin.Bottom);
                VS_NormalImages.Add(Hand, BT);
                //MouseOver
                Gr = this.SetGraphic(out BT, B);
                BFill = new LinearGradientBrush(new Point(0, 0), new Point(0, H), GetShiftedColor(BackColor, this.MouseOverShift), GetShiftedColor(BackColor, this.MouseOverShift + this.GradiantShift));
                Gr.FillPath(BFill, Outline);
                Gr.DrawPath(PBorder, Outline);
                //Dibujar imagen si es que existe
                DrawImage(Gr, B, 255, Img);
                //Dibujar texto si es que existe
                DrawText(Gr, B, 255, Text);
                if(HasMargin)
                    Gr.DrawLine(PBorder, 0, B.Height - B.Margin.Bottom, B.Width, B.Height - B.Margin.Bottom);
                VS_OverImages.Add(Hand, BT);
                //MouseDown
                Gr = this.SetGraphic(out BT, B); 
                BFill = new LinearGradientBrush(new Point(0, 0), new Point(0, H), GetShiftedColor(BackColor, this.MouseDownShift), GetShiftedColor(BackColor, this.MouseDownShift + GradiantShift));
                Gr.FillPath(BFill, Outline);
                Gr.DrawPath(PBorder, Outline);
                //Dibujar imagen si es que existe
                DrawImage(Gr, B, 255, Img);
                //Dibujar texto si es que existe
                DrawText(Gr, B, 255, Text);
                if(HasMargin)
                    Gr.DrawLine(PBorder, 0, B.Height - B.Margin.Bottom, B.Width, B.Height - B.Margin.Bottom);
                VS_DownImages.Add(Hand, BT);
                //Disabled
                Gr = this.SetGraphic(out BT, B);
                Color Pri = Color.FromArgb(DalleRa.Interface.DisabledAlfa, BackColor);
                BFill = new LinearGradientBrush(new Point(0, 0), new Point(0, H), Pri, GetShiftedColor(Pri, this.GradiantShift));
                Gr.FillPath(BFill, Outline);
                Gr.DrawPath(PBorderP, Outline);
                //Dibujar imagen si es que existe
                DrawImage(Gr, B, DalleRa.Interface.DisabledAlfa, Img);
                //Dibujar texto si es que existe
                DrawText(Gr, B, DalleRa.Interface.DisabledAlfa, Text);
                if(HasMargin)
                    Gr.DrawLine(PBorderP, 0, B.Height - B.Margin.Bottom, B.Width, B.Height - B.Margin.Bottom);
                VS_DisabledImages.Add(Hand, BT);
                //ON
                //No MouseOver
                Gr = this.SetGraphic(out BT, B);
                // Without an LED the active states take their colour from ActiveColor, with the
                // same gradient, hover and press shifts that BackColor gets.
                BFill = new LinearGradientBrush(new Point(0, 0), new Point(0, H), ActiveColor, GetShiftedColor(ActiveColor, this.GradiantShift));
                Gr.FillPath(BFill, Outline);
                Gr.DrawPath(PBorder, Outline);
                //Dibujar imagen si es que existe
                DrawImage(Gr, B, 255, AImg);
                //Dibujar texto si es que existe
                DrawText(Gr, B, 255, AText);
                if(HasMargin)
                    Gr.DrawLine(PBorder, 0, B.Height - B.Margin.Bottom, B.Width, B.Height - B.Margin.Bottom);
                VS_ActiveNormalImages.Add(Hand, BT);
                //MouseOver
                Gr = this.SetGraphic(out BT, B);
                BFill = new LinearGradientBrush(new Point(0, 0), new Point(0, H), GetShiftedColor(ActiveColor, this.MouseOverShift), GetShiftedColor(ActiveColor, this.MouseOverShift + this.GradiantShift));
                Gr.FillPath(BFill, Outline);
                Gr.DrawPath(PBorder, Outline);
                //Dibujar imagen si es que existe
                DrawImage(Gr, B, 255, AImg);
                //Dibujar texto si es que existe
                DrawText(Gr, B, 255, AText);
                if(HasMargin)
                    Gr.DrawLine(PBorder, 0, B.Height - B.Margin.Bottom, B.Width, B.Height - B.Margin.Bottom);
                VS_ActiveOverImages.Add(Hand, BT);
                //MouseDown
                Gr = this.SetGraphic(out BT, B); 
                BFill = new LinearGradientBrush(new Point(0, 0), new Point(0, H), GetShiftedColor(ActiveColor, this.MouseDownShift), GetShiftedColor(ActiveColor, this.MouseDownShift + GradiantShift));
                Gr.FillPath(BFill, Outline);
                Gr.DrawPath(PBorder, Outline);
                //Dibujar imagen si es que existe
                DrawImage(Gr, B, 255, AImg);
                //Dibujar texto si es que existe
                DrawText(Gr, B, 255, AText);
                if(HasMargin)
                    Gr.DrawLine(PBorder, 0, B.Height - B.Margin.Bottom, B.Width, B.Height - B.Margin.Bottom);
                VS_ActiveDownImages.Add(Hand, BT);
                //Disabled
                Gr = this.SetGraphic(out BT, B);
                // Active disabled fades ActiveColor to DisabledAlfa, so it stays distinguishable
                // from the inactive disabled state.
                Pri = Color.FromArgb(DalleRa.Interface.DisabledAlfa,ActiveColor);
                BFill = new LinearGradientBrush(new Point(0, 0), new Point(0, H), Pri, GetShiftedColor(Pri, this.GradiantShift));
                Gr.FillPath(BFill, Outline);
                Gr.DrawPath(PBorderP, Outline);
                //Dibujar imagen si es que existe
                DrawImage(Gr, B, DalleRa.Interface.DisabledAlfa, AImg);
                //Dibujar texto si es que existe
                DrawText(Gr, B, DalleRa.Interface.DisabledAlfa, AText);
                if(HasMargin)
                    Gr.DrawLine(PBorderP, 0, B.Height - B.Margin.Bottom, B.Width, B.Height - B.Margin.Bottom);
                VS_ActiveDisabledImages.Add(Hand, BT);
                #endregion
                }
            }
        /// <summary>
        /// Fills first, then outlines, so the rim stays visible on top of the fill.
        /// </summary>
        void DrawLED(Graphics G, RectangleF R, Brush FillBrush, Pen Border)
            {
            G.FillEllipse(FillBrush, R);
            G.DrawEllipse(Border, R);
            }
        #endregion
        #region Cambiar Imagenes
        /// <summary>
        /// Picks the cached bitmap for a button: State 0 normal, 1 over, 2 down. Any other State
        /// leaves BackgroundImage unchanged. A disabled button ignores State and always gets the
        /// disabled bitmap.
        /// </summary>
        void SetNewButtonImage(Button B, int State)
            {
            Bitmap R = null;
            // Without a created handle no cache entry can exist, and reading Handle below would
            // create one, so the method stops here.
            if(!B.IsHandleCreated)
                return;
            if(B.Enabled)
                switch(State)
                    {
                    case 0:
                        // If nothing is cached for this handle, TryGetValue leaves R null, and the
                        // assignment clears the background.
                        this.VS_NormalImages.TryGetValue((int)(IntPtr)B.Handle, out R);
                        B.BackgroundImage = R;
                        break;

                    case 1:
                        this.VS_OverImages.TryGetValue((int)(IntPtr)B.Handle, out R);
                        B.BackgroundImage = R;
                        break;

                    case 2:
                        this.VS_DownImages.TryGetValue((int)(IntPtr)B.Handle, out R);
                        B.BackgroundImage = R;
                        break;
                    }
            else
                {
                this.VS_DisabledImages.TryGetValue((int)(IntPtr)B.Handle, out R);
                B.BackgroundImage = R;
                }
            }
        /// <summary>
        /// Scroll bars use only the normal and disabled bitmaps. There is no IsHandleCreated check
        /// here, so reading Handle creates the window handle if it is missing.
        /// </summary>
        void SetNewVScrollImage(VerticalScrollBar VS)
            {
            Bitmap R = null;
            if(VS.Enabled)
                {
                this.VS_NormalImages.TryGetValue((int)(IntPtr)VS.Handle, out R);
                VS.BackgroundImage = R;
                }
            else
                {
                this.VS_DisabledImages.TryGetValue((int)(IntPtr)VS.Handle, out R);
                VS.BackgroundImage = R;
                }
            }
        /// <summary>
        /// Chooses among all eight cached bitmaps. Enabled picks between the state images and the
        /// disabled image, Active picks between the active and inactive dictionaries, and State
        /// 0/1/2 picks normal, over or down. Any other State while enabled leaves BackgroundImage
        /// as it is.
        /// </summary>
        void SetNewToggleImage(CheckBox CB, int State, bool Active)
            {
            Bitmap R = null;
            if(CB.Enabled)
                if(Active)
                    switch(State)
                        {
                        case 0:
                            this.VS_ActiveNormalImages.TryGetValue((int)(IntPtr)CB.Handle, out R);
                            CB.BackgroundImage = R;
                            break;

                        case 1:
                            this.VS_ActiveOverImages.TryGetValue((int)(IntPtr)CB.Handle, out R);
                            CB.BackgroundImage = R; 
                            break;

                        case 2:
                            this.VS_ActiveDownImages.TryGetValue((int)(IntPtr)CB.Handle, out R);
                            CB.BackgroundImage = R; 
                            break;
                        }
                else
                    switch(State)
                        {
                        case 0:
                            this.VS_NormalImages.TryGetValue((int)(IntPtr)CB.Handle, out R);
                            CB.BackgroundImage = R;
                            break;

                        case 1:
                            this.VS_OverImages.TryGetValue((int)(IntPtr)CB.Handle, out R);
                            CB.BackgroundImage = R; 
                            break;

                        case 2:
                            this.VS_DownImages.TryGetValue((int)(IntPtr)CB.Handle, out R);
                            CB.BackgroundImage = R; 
                            break;
                        }
            else
                if(Active)
                    {
                    // A disabled toggle ignores State and shows only the disabled bitmap of its
                    // current active or inactive side.
                    this.VS_ActiveDisabledImages.TryGetValue((int)(IntPtr)CB.Handle, out R);
                    CB.BackgroundImage = R;
                    }
                else
                    {
                    this.VS_DisabledImages.TryGetValue((int)(IntPtr)CB.Handle, out R);
                    CB.BackgroundImage = R;
                    }
            }
        /// <summary>
        /// A signal has no hover or pressed images. Enabled and SignalOn together pick one of the
        /// four bitmaps: normal or disabled, each from the active or inactive dictionaries.
        /// </summary>
        void SetNewSignalImage(NewSignal NS)
            {
            Bitmap R = null;
            // SignalOn is read from the control itself, unlike SetNewToggleImage, which takes the
            // active flag as a parameter.
            if(NS.Enabled)
                if(NS.SignalOn)
                    {
                    this.VS_ActiveNormalImages.TryGetValue((int)(IntPtr)NS.Handle, out R);
                    NS.BackgroundImage = R;
                    }
                else
                    {
                    this.VS_NormalImages.TryGetValue((int)(IntPtr)NS.Handle, out R);
                    NS.BackgroundImage = R;
                    }
            else
                if(NS.SignalOn)
                    {
                    this.VS_ActiveDisabledImages.TryGetValue((int)(IntPtr)NS.Handle, out R);
                    NS.BackgroundImage = R;
                    }
                else
                    {
                    this.VS_DisabledImages.TryGetValue((int)(IntPtr)NS.Handle, out R);
                    NS.BackgroundImage = R;
                    }
            }
        #endregion
        #endregion
        }
	}
