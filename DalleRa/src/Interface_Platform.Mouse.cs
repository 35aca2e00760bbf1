/*
 * Lets the user drag and resize a layout control on a grid while the layout is being edited. The
 * control's size and position are stored in block units in the registry key held in its Tag. A
 * press records the start point. Each later move first picks the edge or interior under the
 * pointer, then snaps the offset from the press point to grid steps. When that offset changes, the
 * handler rewrites Left, Top, Width or Height and resizes the control from the stored values.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Microsoft.Win32;

namespace DalleRa
{
	public partial class Interface
    {
        /// <summary>
        /// A pointer position is one horizontal flag (Left, Right or Center) ORed with one vertical
        /// flag (Top, Bottom or Middle). Center together with Middle means the interior, which
        /// selects moving instead of resizing.
        /// </summary>
        [Flags]
        private enum Pans
        {
            Left = 0x01,
            Right = 0x02,
            Center = 0x04,
            Top = 0x08,
            Bottom = 0x10,
            Middle = 0x20,
        }

        private void EditControl_MouseMove(object sender, MouseEventArgs e)
        {
            Control l = (Control)sender;
            // Each grab band is 8 px wide, or a quarter of the size for controls smaller than 32
            // px, so a small control still has an interior. For example, a 20 px tall control gets
            // a 5 px top band.
            int topEdge = Math.Min(l.Height / 4, 8);
            int bottomEdge = Math.Max(0, l.Height - 8);
            int leftEdge = Math.Min(l.Width / 4, 8);
            int rightEdge = Math.Max(0, l.Width - 8);
            // Zones are reclassified only while MouseDown is false, so the zone found when the
            // button went down stays in effect during the drag.
            if (!MouseDown)
            {
                Pan = 0;
                if (e.X < leftEdge)
                {
                    Pan |= Pans.Left;
                    if (e.Y < topEdge)
                    {
                        Pan |= Pans.Top;
                        l.Cursor = Cursors.SizeNWSE;
                    }
                    else if (e.Y > bottomEdge)
                    {
                        Pan |= Pans.Bottom;
                        l.Cursor = Cursors.SizeNESW;
                    }
                    else
                    {
                        Pan |= Pans.Middle;
                        l.Cursor = Cursors.SizeWE;
                    }
                }
                else if (e.X > rightEdge)
                {
                    Pan |= Pans.Right;
                    if (e.Y < topEdge)
                    {
                        Pan |= Pans.Top;
                        l.Cursor = Cursors.SizeNESW;
                    }
                    else if (e.Y > bottomEdge)
                    {
                        Pan |= Pans.Bottom;
                        l.Cursor = Cursors.SizeNWSE;
                    }
                    else
                    {
                        Pan |= Pans.Middle;
                        l.Cursor = Cursors.SizeWE;
                    }
                }
                else
                {
                    Pan |= Pans.Center;
                    if (e.Y < topEdge)
                    {
                        Pan |= Pans.Top;
                        l.Cursor = Cursors.SizeNS;
                    }
                    else if (e.Y > bottomEdge)
                    {
                        Pan |= Pans.Bottom;
                        l.Cursor = Cursors.SizeNS;
                    }
                    else
                    {
                        Pan |= Pans.Middle;
                        l.Cursor = Cursors.SizeAll;
                    }
                }
            }

            // dx and dy are the pointer's offset from the press point in block units, rounded to
            // whole grid steps. With myGrid 4 and BlockWidth 40, a 25 px move gives 4*25/40 = 2
            // steps, so dx = 0.5.
            float dx = (float)Convert.ToInt32(myGrid * (e.X - XXX) / BlockWidth) / (float)myGrid;
            float dy = (float)Convert.ToInt32(myGrid * (e.Y - YYY) / BlockHeight) / (float)myGrid;
            float step = 1.0f / myGrid;
            // Work is done only when the snapped offset changes, that is, when the pointer crosses
            // a grid step. LX and LY hold the offset that was last handled.
            if (dx != LX || dy != LY)
            {
                float value;
                if (e.Button == MouseButtons.Left)
                {
                    RegistryKey key = (RegistryKey)l.Tag;
                    if ((Pan & (Pans.Middle | Pans.Center)) == (Pans.Middle | Pans.Center))
                    {
                        // To move, the stored Left is clamped to 1 - TabWidth .. Column +
                        // TabWidth, offset by dx, kept at 1.0 or above and snapped to the grid.
                        // Top is handled the same way using Row and TabHeight.
                        value = Math.Max(Math.Min(Registry.GetFloat(key, "Left", 1.0f), Column + TabWidth), 1 - TabWidth);
                        value = Convert.ToInt32(Math.Max(value + dx, 1.0f) * myGrid) * step;
                        key.SetValue("Left", value.ToString());
                        value = Math.Max(Math.Min(Registry.GetFloat(key, "Top", 1.0f), Row + TabHeight), 1 - TabHeight);
                        value = Convert.ToInt32(Math.Max(value + dy, 1.0f) * myGrid) * step;
                        key.SetValue("Top", value.ToString());
                    }
                    else
                    {
                        if ((Pan & Pans.Left) != 0)
                        {
                            // On the left edge, the width shrinks by dx and Left shifts by dx.
                            // Nothing is written if the width would fall below one grid step.
                            value = Registry.GetFloat(key, "Width", 1.0f) - dx;
                            if (value >= 1.0f / myGrid)
                            {
                                value = Convert.ToInt32(Math.Max(value, step) * myGrid) * step;
                                key.SetValue("Width", value.ToString());
                                value = Convert.ToInt32(Math.Max(Registry.GetFloat(key, "Left", 1.0f) + dx, step) * myGrid) * step;
                                key.SetValue("Left", value.ToString());
                            }
                        }
                        else if ((Pan & Pans.Right) != 0)
                        {
                            // On the right edge, only the change since the last step (dx - LX) is
                            // added, and the width never drops below one step.
                            value = Convert.ToInt32(Math.Max(Registry.GetFloat(key, "Width", 1.0f) + dx - LX, step) * myGrid) * step;
                            key.SetValue("Width", value.ToString());
                        }

                        if ((Pan & Pans.Top) != 0)
                        {
                            value = Registry.GetFloat(key, "Height", 1.0f) - dy;
                            if (value >= step)
                            {
                                value = Convert.ToInt32(Math.Max(Registry.GetFloat(key, "Height", 1.0f) - dy, step) * myGrid) * step;
                                key.SetValue("Height", value.ToString());
                                value = Convert.ToInt32(Math.Max(Registry.GetFloat(key, "Top", 1.0f) + dy, step) * myGrid) * step;
                                key.SetValue("Top", value.ToString());
                            }
                        }
                        else if ((Pan & Pans.Bottom) != 0)
                        {
                            value = Convert.ToInt32(Math.Max(Registry.GetFloat(key, "Height", 1.0f) + dy - LY, step) * myGrid) * step;
                            key.SetValue("Height", value.ToString());
                        }
                    }

                    // The control is repositioned from the values just written, so what is on
                    // screen matches the stored layout.
                    Size size = GetSize(key);
                    Point location = GetPoint(key);
                    l.SetBounds(location.X, location.Y, size.Width, size.Height);
                    if (l.GetType() == typeof(TextBox))
                    {
                        // A TextBox's text placement depends on its height, so it is re-aligned
                        // using the stored TextAlign. That value defaults to MiddleLeft and is
                        // parsed ignoring case.
                        int height = Convert.ToInt32(BlockHeight * Registry.GetFloat(key, "Height", 1.0f) - Space);
                        ContentAlignment align;
                        Enum.TryParse<ContentAlignment>(Registry.GetStr(key, "TextAlign", "MiddleLeft"), true,
                            out align);
                        GetTextAlign((TextBox)l, align, height);
                    }
                }

                // The offsets are recorded even when no left button is held, so the next
                // comparison starts from the latest snapped position.
                LX = dx;
                LY = dy;
            }
        }

        private void EditControl_MouseDown(object sender, MouseEventArgs e)
        {
            // Records the point that dx and dy are measured from. LX and LY are zeroed so that the
            // first move reaching a grid step is handled.
            MouseDown = true;
            XXX = e.X;
            YYY = e.Y;
            LX = 0;
            LY = 0;
        }
    }
}
