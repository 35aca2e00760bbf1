
/*
 * Joins a label and a text box into one labelled input field and lays the box against the right or
 * left edge by RightToLeft, redoing the layout when the size or font changes. Default holds the
 * last committed text: Escape restores it and Enter commits the box text. When focus leaves,
 * Validating first reformats the text by ValueFormat and then commits it only if it differs from
 * Default. ValueChanged fires on each commit, while ValueChanging fires on every edit of the box.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace MelneNex.Controls
{
    public partial class Input : UserControl
    {
        /// <summary>
        /// Last committed text; Validating compares against it, so a commit already raised by Enter
        /// is not raised again when focus leaves.
        /// </summary>
        private string Default = "";
        public delegate void ValueChangedEvent(string Value);
        public event ValueChangedEvent ValueChanged;
        public delegate void ValueChangingEvent(string Value);
        public event ValueChangingEvent ValueChanging;
        public enum ValueFormats { Text, Date, ACode };
        public ValueFormats ValueFormat { get; set; }

        public Input() 
        {
            InitializeComponent();
            // Lets the user control itself take focus, not only its child box.
            SetStyle(ControlStyles.Selectable, true);
        }
        
        private void Input_RightToLeftChanged(object sender, EventArgs e) { SetDirection(); }

        public System.Drawing.Font ValueFont
        {
            get { return ValueText.Font; }
            set { ValueText.Font = value; }
        }

        public string LabelText
        {
            get { return ValueLabel.Text; }
            set { ValueLabel.Text = value; }
        }

        public int BoxWidth
        {
            get { return ValueText.Width; }
            set { ValueText.Width = value; }
        }

        private void SetDirection()
        {
            System.Drawing.Size Sz = ClientSize;
            if (RightToLeft == System.Windows.Forms.RightToLeft.Yes)
            {
                // Right to left: the box goes to x 0, centred vertically; the shift halves the
                // spare height, so client height 21 and box height 20 give y 0.
                ValueText.Location = new System.Drawing.Point(0, (Sz.Height - ValueText.Height) >> 1);
                ValueLabel.SetBounds(ValueText.Left, 0, Sz.Width - ValueText.Left, Sz.Height);
            }
            else
            {
                // Left to right: the box sits flush with the right edge and the label fills the
                // rest; width 235 with a box 103 wide puts the box at x 132 and makes the label
                // 132 wide.
                ValueText.Location = new System.Drawing.Point(Sz.Width - ValueText.Width, (Sz.Height - ValueText.Height) >> 1);
                ValueLabel.SetBounds(0, 0, Sz.Width - ValueText.Width, Sz.Height);
            }
        }

        private void Input_SizeChanged(object sender, EventArgs e)
        {
            SetDirection();
        }

        private void ValueLabel_MouseClick(object sender, MouseEventArgs e)
        {
            ValueText.Focus();
        }

        private void ValueText_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Escape)
            {
                ValueText.Text = Default;
                ValueText.SelectAll();
            }
            else if (e.KeyChar == 13)
            {
                // Enter (char 13) commits the current text and raises ValueChanged even when the
                // text is unchanged.
                Default = ValueText.Text;
                if (ValueChanged != null) ValueChanged(Default);
            }
        }

        public int MaxLength
        {
            get { return ValueText.MaxLength; }
            set { ValueText.MaxLength = value; }
        }

        public bool IsPassword
        {
            get { return ValueText.UseSystemPasswordChar; }
            set { ValueText.UseSystemPasswordChar = value; }
        }

        public string Value
        {
            get { return ValueText.Text; }
            // Also updates Default, so a value set from code is not reported as a change on the
            // next Validating; the large SelectionStart puts the caret after the text.
            set { ValueText.Text = Default = value; ValueText.SelectionStart = 1000; }
        }

        private void ValueText_Validating(object sender, CancelEventArgs e)
        {
            if (ValueFormat == ValueFormats.Date)
            {
                if (ValueText.Text.Length > 0)
                {
                    // Only text with three slash-separated integer parts is rewritten, with the
                    // first padded to four digits and the others to two, so 5/1/2 becomes
                    // 0005/01/02; any other text is left as typed.
                    string[] V = ValueText.Text.Trim().Split('/');
                    if (V.Length == 3)
                    {
                        int Y = 0, M = 0, D = 0;
                        if (int.TryParse(V[0], out Y) && int.TryParse(V[1], out M) && int.TryParse(V[2], out D))
                            ValueText.Text = Y.ToString("0000/") + M.ToString("00/") + D.ToString("00");
                    }
                }
            }
            else if (ValueFormat == ValueFormats.ACode)
            {
                ValueText.Text = Function.ToACode(ValueText.Text);
            }
            if (Default != ValueText.Text)
            {
                Default = ValueText.Text;
                if (ValueChanged != null) ValueChanged(Default);
            }
        }

        private void ValueText_TextChanged(object sender, EventArgs e)
        {
            if (ValueChanging != null) ValueChanging(ValueText.Text);
        }

        private void Input_FontChanged(object sender, EventArgs e)
        {
            // The box takes the control's font, which can change its height, so the layout is
            // redone.
            ValueText.Font = this.Font;
            SetDirection();
        }

        public bool ReadOnly { get { return ValueText.ReadOnly; } set { ValueText.ReadOnly = value; } }
    }
}
