/*
 * Presents a check box as a flat button whose picture is one of four resource images chosen by
 * Checked and Enabled, and draws a highlight frame while the mouse is over it. The constructor
 * wires the handlers before calling SetImage, so the picture follows every later change of state.
 * It also keeps the flat hover, press and checked colours equal to BackColor, so the button
 * background never changes.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace DalleRa
{
    public class NewCheckBox : CheckBox
    {
        /// <summary>
        /// True while the mouse is over the control; Paint draws the frame only then, and only when
        /// the control is enabled.
        /// </summary>
        private bool FO = false;
        private System.ComponentModel.IContainer components;

        public NewCheckBox()
        {
            InitializeComponent();

            this.SetStyle(ControlStyles.Selectable, true);

            this.Cursor = Cursors.Hand;
            this.Paint += new PaintEventHandler(NewCheckBox_Paint);
            this.MouseEnter += new EventHandler(NewCheckBox_Enter);
            this.MouseLeave += new EventHandler(NewCheckBox_Leave);
            CheckedChanged += new EventHandler(NewCheckBox_CheckedChanged);
            this.BackColorChanged += new EventHandler(NewCheckBox_BackColorChanged);
            this.EnabledChanged += new EventHandler(NewCheckBox_EnabledChanged);

            this.Appearance = Appearance.Button;
            this.FlatAppearance.BorderSize = 0;
            // Hover, press and checked colours match the background so only the image shows state;
            // they are matched again whenever BackColor changes.
            this.FlatAppearance.CheckedBackColor = this.BackColor;
            this.FlatAppearance.MouseDownBackColor = this.BackColor;
            this.FlatAppearance.MouseOverBackColor = this.BackColor;
            this.FlatStyle = FlatStyle.Flat;

            SetImage();
        }

        void NewCheckBox_EnabledChanged(object sender, EventArgs e)
        {
            SetImage();
        }

        void NewCheckBox_BackColorChanged(object sender, EventArgs e)
        {
            this.FlatAppearance.CheckedBackColor = this.BackColor;
            this.FlatAppearance.MouseDownBackColor = this.BackColor;
            this.FlatAppearance.MouseOverBackColor = this.BackColor;
        }

        void NewCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            SetImage();
        }

        private void NewCheckBox_Leave(object sender, EventArgs e)
        {
            FO = false;
            // Refresh repaints at once, so the frame disappears as soon as the mouse leaves.
            this.Refresh();
        }

        private void NewCheckBox_Enter(object sender, EventArgs e)
        {
            FO = true;
            this.Refresh();
        }

        private void NewCheckBox_Paint(object sender, PaintEventArgs e)
        {
                if (FO & this.Enabled)
                {
                    Pen P = SystemPens.Highlight;
                    // One-pixel frame in the highlight colour, each side shortened by a pixel at
                    // both ends so the corners stay open; the sizes come from the clip rectangle.
                    e.Graphics.DrawLine(P, 1, 0, e.ClipRectangle.Width - 2, 0);
                    e.Graphics.DrawLine(P, 1, e.ClipRectangle.Height - 1, e.ClipRectangle.Width - 2, e.ClipRectangle.Height - 1);
                    e.Graphics.DrawLine(P, 0, 1, 0, e.ClipRectangle.Height - 2);
                    e.Graphics.DrawLine(P, e.ClipRectangle.Width - 1, 1, e.ClipRectangle.Width - 1, e.ClipRectangle.Height - 2);
                }
        }

        /// <summary>
        /// Picks one of four images: checked or unchecked, each in a normal and a disabled form.
        /// </summary>
        private void SetImage()
        {
            if (this.Enabled)
                this.Image = Checked ? Properties.Resources.Checked : Properties.Resources.UnChecked;
            else
                this.Image = Checked ? Properties.Resources.CheckedD : Properties.Resources.UnCheckedD;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Name = "Option";
            this.ResumeLayout(false);
        }
    }
}
