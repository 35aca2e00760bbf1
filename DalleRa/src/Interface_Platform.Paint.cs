/*
 * Paints the editing backgrounds: a diagonal hatch with a grid of lines spaced one grid step
 * apart. Every myGrid-th line is drawn darker to mark whole blocks. The line colours are picked
 * for contrast with the surface's back colour. The panel painters differ only in whether a
 * background image shows through and whether an edit-mode check applies. The platform painter also
 * draws a dividing line and shifts grid lines past it by Space, depending on which side the tabs
 * are on.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DalleRa
{
    public partial class Interface
    {
        private void EditPanel_Paint(object sender, PaintEventArgs e)
        {
            Panel l = (Panel) sender;
            Color backColor = l.BackColor;
            // Surfaces with brightness above 0.5 get translucent black lines and darker surfaces
            // get translucent white, so the grid stays visible on both.
            Color majorColor = l.BackColor.GetBrightness() > 0.5F ? Color.FromArgb(90, Color.Black) : Color.FromArgb(100, Color.White);
            Color minorColor = l.BackColor.GetBrightness() > 0.5F ? Color.FromArgb(30, Color.Black) : Color.FromArgb(70, Color.White);
            Pen majorPen = new Pen(majorColor, 0);
            Pen minorPen = new Pen(minorColor, 0);
            // When a background image is set, the gaps in the hatch are transparent, so the image
            // shows between the stripes.
            HatchBrush hatch = new HatchBrush(HatchStyle.ForwardDiagonal, minorColor, l.BackgroundImage == null ? backColor : Color.Transparent);            
            e.Graphics.FillRectangle(hatch, 0, 0, l.Width, l.Height);
            
            // Lines run to the primary screen's size rather than the panel's. Drawing outside the
            // panel is clipped.
            Rectangle screen = Screen.PrimaryScreen.Bounds;
            // One grid step in pixels. With BlockWidth 40, ScaleFactor 1 and myGrid 4, lines are
            // 10 px apart.
            float spacing = BlockWidth * ScaleFactor / myGrid;
            int counter = myGrid;
            for (float x = Space / 2f - 1; x < screen.Width; x += spacing)
            {
                if (counter == myGrid)
                {
                    counter = 1; e.Graphics.DrawLine(majorPen, x, 0, x, screen.Height);
                }
                else
                {
                    counter++; e.Graphics.DrawLine(minorPen, x, 0, x, screen.Height);
                }
            }
            
            // Rows use the same counting with the block height.
            spacing = BlockHeight * ScaleFactor / myGrid;
            counter = myGrid;
            for (float y = Space / 2f - 1; y < screen.Height; y += spacing)
            {
                if (counter == myGrid)
                {
                    counter = 1; e.Graphics.DrawLine(majorPen, 0, y, screen.Width, y);
                }
                else
                {
                    counter++; e.Graphics.DrawLine(minorPen, 0, y, screen.Width, y);
                }
            }
        }

        private void VS_Panel_Paint(object sender, PaintEventArgs e)
        {
            // The hatch and grid appear only in edit mode. The outline below is drawn in either
            // mode.
            if (EditMode)
            {
                Panel l = (Panel) sender;
                Color backColor = l.BackColor;
                Color majorColor = l.BackColor.GetBrightness() > 0.5F ? Color.FromArgb(90, Color.Black) : Color.FromArgb(100, Color.White);
                Color minorColor = l.BackColor.GetBrightness() > 0.5F ? Color.FromArgb(30, Color.Black) : Color.FromArgb(70, Color.White);
                Pen majorPen = new Pen(majorColor, 0);
                Pen minorPen = new Pen(minorColor, 0);
                HatchBrush hatch = new HatchBrush(HatchStyle.ForwardDiagonal, minorColor, l.BackgroundImage == null ? backColor : Color.Transparent);            
                e.Graphics.FillRectangle(hatch, 0, 0, l.Width, l.Height);
                
                Rectangle screen = Screen.PrimaryScreen.Bounds;
                float spacing = BlockWidth * ScaleFactor / myGrid;
                int counter = myGrid;
                for (float x = Space*0.5f - 1; x < screen.Width; x += spacing)
                {
                    if (counter == myGrid)
                    {
                        counter = 1; e.Graphics.DrawLine(majorPen, x, 0, x, screen.Height);
                    }
                    else
                    {
                        counter++; e.Graphics.DrawLine(minorPen, x, 0, x, screen.Height);
                    }
                }
                
                spacing = BlockHeight * ScaleFactor / myGrid;
                counter = myGrid;
                for (float y = Space*0.5f - 1; y < screen.Height; y += spacing)
                {
                    if (counter == myGrid)
                    {
                        counter = 1; e.Graphics.DrawLine(majorPen, 0, y, screen.Width, y);
                    }
                    else
                    {
                        counter++; e.Graphics.DrawLine(minorPen, 0, y, screen.Width, y);
                    }
                }
            }
            // Outlines the TPB rectangle with the TPBP pen, whatever the mode.
            e.Graphics.DrawRectangle(TPBP, TPB);
        }

        private void EditPlatform_Paint(object sender, PaintEventArgs e)
        {
            Form form = (Form) sender;
            Color backColor = form.BackColor;
            Color majorColor = form.BackColor.GetBrightness() > 0.5F ? Color.FromArgb(90, Color.Black) : Color.FromArgb(100, Color.White);
            Color minorColor = form.BackColor.GetBrightness() > 0.5F ? Color.FromArgb(30, Color.Black) : Color.FromArgb(70, Color.White);
            Pen majorPen = new Pen(majorColor, 0);
            Pen minorPen = new Pen(minorColor, 0);
            // The form uses a backward hatch in the stronger major colour, which sets it apart
            // from the panels' forward hatch.
            HatchBrush hatch = new HatchBrush(HatchStyle.BackwardDiagonal, majorColor, backColor);
            e.Graphics.FillRectangle(hatch, 0, 0, form.Width, form.Height);
            // PlatformLine's Width and Height are passed as the end point's coordinates, not as a
            // size.
            e.Graphics.DrawLine(majorPen, PlatformLine.X, PlatformLine.Y, PlatformLine.Width, PlatformLine.Height);
            Rectangle screen = Screen.PrimaryScreen.Bounds;
            // Left or Right tabs shift the vertical lines, while Top or Bottom tabs shift the
            // horizontal ones.
            bool horizontalTabs = TabAlign == TabAlignment.Bottom | TabAlign == TabAlignment.Top;
            bool verticalTabs = TabAlign == TabAlignment.Left | TabAlign == TabAlignment.Right;
            float spacing = BlockWidth * ScaleFactor / myGrid;
            int counter = myGrid;
            // This grid starts at Space/2 without the one-pixel back-off the panels use, and each
            // line position is truncated to whole pixels.
            for (float x = Space * 0.5f; x < screen.Width; x += spacing)
            {
                int lineX = (int) x;
                // Lines past the platform line move over by Space, so the grid on the far side
                // keeps its spacing measured from after the gap.
                if (verticalTabs && lineX > PlatformLine.X)
                {
                    lineX += Space;
                }

                if (counter == myGrid)
                {
                    counter = 1;
                    e.Graphics.DrawLine(majorPen, lineX, 0, lineX, screen.Height);
                }
                else
                {
                    counter++;
                    e.Graphics.DrawLine(minorPen, lineX, 0, lineX, screen.Height);
                }
            }

            spacing = BlockHeight * ScaleFactor / myGrid;
            counter = myGrid;
            for (float y = Space * 0.5f; y < screen.Height; y += spacing)
            {
                int lineY = (int) y;
                if (horizontalTabs && lineY > PlatformLine.Y)
                {
                    lineY += Space;
                }

                if (counter == myGrid)
                {
                    counter = 1;
                    e.Graphics.DrawLine(majorPen, 0, lineY, screen.Width, lineY);
                }
                else
                {
                    counter++;
                    e.Graphics.DrawLine(minorPen, 0, lineY, screen.Width, lineY);
                }
            }
        }
    }
}
