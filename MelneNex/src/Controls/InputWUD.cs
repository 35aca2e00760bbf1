/*
 * Builds a numeric entry from a label, a text box and plus/minus buttons that Arrange lays out
 * from right to left. Buttons, arrow keys, Enter, leaving the box, Direct typing and the Value
 * setter all end in SetValue, which clamps, rounds, stores and raises the events. Typed text goes
 * through Commit, which parses it in the invariant culture. ShowValue writes the stored value back
 * in the same culture and clears Modified, so Validating only commits text the user has edited.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace MelneNex.Controls
{
    /// <summary>
    /// A labelled numeric box with up and down buttons. Value stays within Minimum..Maximum and is
    /// rounded to Precision decimals. No ValueChanged is raised while the control is disabled. While its
    /// ValueChanged runs, the value is not set again: a handler's write-back leaves the typed number standing.
    /// </summary>
    public class InputWUD : UserControl
    {
        public delegate void ValueChangedEvent(float Value);
        public event ValueChangedEvent ValueChanged;
        public delegate void NewValueChangedEvent(InputWUD Sender, float Value);
        public event NewValueChangedEvent NewValueChanged;

        private Label ValueLabel = new Label() { AutoEllipsis = true, TextAlign = ContentAlignment.MiddleLeft, Text = "Title" };
        private TextBox ValueText = new TextBox() { TextAlign = HorizontalAlignment.Right };
        private Button UpButton = new Button() { Text = "+", TabStop = false, FlatStyle = FlatStyle.Flat };
        private Button DownButton = new Button() { Text = "-", TabStop = false, FlatStyle = FlatStyle.Flat };
        /// <summary>
        /// myMaximum starts at 100 and myStep at 1. The bounds are applied only inside SetValue, so
        /// changing Minimum or Maximum leaves the current Value as it is until the next set.
        /// </summary>
        private float myValue, myMinimum, myMaximum = 100, myStep = 1;
        private int myPrecision, myTextWidth = 80;
        private bool myUDEnabled = true, myRaising;

        public InputWUD()
        {
            Controls.AddRange(new Control[] { ValueLabel, ValueText, UpButton, DownButton });
            Size = new Size(235, 21);
            UpButton.Click += (s, e) => SetValue(myValue + myStep, true);
            DownButton.Click += (s, e) => SetValue(myValue - myStep, true);
            ValueText.KeyDown += ValueText_KeyDown;
            // Commits without reformatting, so partial input such as "1." is not rewritten under
            // the caret. The focus check keeps text written while the box is unfocused from
            // committing.
            ValueText.TextChanged += (s, e) => { if (Direct && ValueText.Focused) Commit(false); };
            ValueText.Validating += (s, e) => { if (ValueText.Modified) Commit(true); };
            ValueLabel.MouseClick += (s, e) => ValueText.Focus();
            SizeChanged += (s, e) => Arrange();
            ShowValue();
        }

        public string Title { get { return ValueLabel.Text; } set { ValueLabel.Text = value; } }
        public float Minimum { get { return myMinimum; } set { myMinimum = value; } }
        public float Maximum { get { return myMaximum; } set { myMaximum = value; } }
        public float Step { get { return myStep; } set { myStep = value; } }
        public int Precision { get { return myPrecision; } set { myPrecision = Math.Max(0, value); ShowValue(); } }
        public int TextWidth { get { return myTextWidth; } set { myTextWidth = value; Arrange(); } }
        public Color TextBackColor { get { return ValueText.BackColor; } set { ValueText.BackColor = value; } }
        public bool UDEnabled { get { return myUDEnabled; } set { myUDEnabled = value; Arrange(); } }
        /// <summary>When true, a typed value takes effect as it is typed, not only on Enter or leaving.</summary>
        public bool Direct { get; set; }
        /// <summary>When true, an empty box is accepted and leaves Value as it was.</summary>
        public bool Nullable { get; set; }
        /// <summary>When true, ValueChanged is raised on every commit or set, even when the value is the same.</summary>
        public bool RaiseEventEverytime { get; set; }
        public bool GoNextControlByEnter { get; set; }

        public float Value
        {
            get { return myValue; }
            set { SetValue(value, true); }
        }

        private void SetValue(float NewValue, bool Show)
        {
            if (myRaising) return;
            if (NewValue > myMaximum) NewValue = myMaximum;
            if (NewValue < myMinimum) NewValue = myMinimum;
            // Math.Round gets at most 7 decimals, while ShowValue formats with the full Precision.
            // With Precision 2 and Maximum 100, a typed 123.456 clamps to 100 and a typed 3.14159
            // becomes 3.14.
            NewValue = (float)Math.Round(NewValue, Math.Min(myPrecision, 7));
            // The comparison comes after clamping and rounding, so typing 3.141 over a stored 3.14
            // at Precision 2 raises nothing unless RaiseEventEverytime is set.
            bool Changed = NewValue != myValue;
            myValue = NewValue;
            if (Show) ShowValue();
            if ((Changed || RaiseEventEverytime) && Enabled)
            {
                myRaising = true;
                ValueChanged?.Invoke(myValue);
                NewValueChanged?.Invoke(this, myValue);
                myRaising = false;
            }
        }

        private void ShowValue()
        {
            ValueText.Text = myValue.ToString("F" + myPrecision, CultureInfo.InvariantCulture);
            ValueText.Modified = false;
        }

        private void Commit(bool Show)
        {
            string T = ValueText.Text.Trim();
            float V;
            // With Nullable, an emptied box leaves Value unchanged and the empty text stays.
            // Otherwise empty text fails to parse, and when Show is true the last value is written
            // back.
            if (T.Length == 0 && Nullable) return;
            if (float.TryParse(T, NumberStyles.Float, CultureInfo.InvariantCulture, out V)) SetValue(V, Show);
            else if (Show) ShowValue();
        }

        private void ValueText_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                // The arrow key is marked handled whether or not UDEnabled is set.
                case Keys.Up: if (myUDEnabled) SetValue(myValue + myStep, true); e.Handled = true; break;
                case Keys.Down: if (myUDEnabled) SetValue(myValue - myStep, true); e.Handled = true; break;
                case Keys.Escape: ShowValue(); e.Handled = true; break;
                case Keys.Enter:
                    Commit(true);
                    // SuppressKeyPress also keeps the Enter key press from reaching the text box.
                    e.Handled = e.SuppressKeyPress = true;
                    if (GoNextControlByEnter && Parent != null) Parent.SelectNextControl(this, true, true, true, true);
                    break;
            }
        }

        private void Arrange()
        {
            Size Sz = ClientSize;
            // For a 235×21 client area with buttons shown, B = 20 and TW = min(80, 195) = 80. Down
            // sits at x 215, Up at 195, the text box at 115, and the label fills 0..115; the text
            // box keeps its own height, centred vertically.
            int B = myUDEnabled ? Math.Min(Sz.Height, 20) : 0;
            UpButton.Visible = DownButton.Visible = myUDEnabled;
            int TW = Math.Min(myTextWidth, Math.Max(0, Sz.Width - 2 * B));
            DownButton.SetBounds(Sz.Width - B, 0, B, Sz.Height);
            UpButton.SetBounds(Sz.Width - 2 * B, 0, B, Sz.Height);
            ValueText.SetBounds(Sz.Width - 2 * B - TW, (Sz.Height - ValueText.Height) >> 1, TW, ValueText.Height);
            ValueLabel.SetBounds(0, 0, Math.Max(0, ValueText.Left), Sz.Height);
        }
    }
}
