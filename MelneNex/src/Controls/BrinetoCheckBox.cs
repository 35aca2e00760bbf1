/*
 * Wraps a single WinForms CheckBox that fills the control, exposes its text as Title and its state
 * as Checked, and re-raises the inner box's change as two events of its own.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MelneNex.Controls
{
    /// <summary>
    /// A titled check box that reports its state as a plain bool.
    /// </summary>
    public class BrinetoCheckBox : UserControl
    {
        public delegate void CheckedChangedEvent(bool Checked);
        public event CheckedChangedEvent CheckedChanged;
        public delegate void NewCheckedChangedEvent(BrinetoCheckBox Sender, bool Checked);
        public event NewCheckedChangedEvent NewCheckedChanged;

        private CheckBox Box = new CheckBox() { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft };

        public BrinetoCheckBox()
        {
            Controls.Add(Box);
            Size = new Size(235, 21);
            // Each change of the inner box, whether clicked or set through Checked, raises
            // CheckedChanged first and then NewCheckedChanged, which also passes this control as
            // sender.
            Box.CheckedChanged += (s, e) =>
            {
                CheckedChanged?.Invoke(Box.Checked);
                NewCheckedChanged?.Invoke(this, Box.Checked);
            };
        }

        public string Title { get { return Box.Text; } set { Box.Text = value; } }
        public bool Checked { get { return Box.Checked; } set { Box.Checked = value; } }
    }
}
