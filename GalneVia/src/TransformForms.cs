/*
 * Builds the small modal dialogs that edit the XY transform, pick a block number and edit G-code
 * text. ValueForm lays out one label and one text box per given label and routes OK through the
 * virtual Accept. Subclasses parse their boxes with Read and write the results into
 * Interface.StaticInterface or a static field. When Accept returns false, the dialog stays open
 * with focus on the first box that failed. GCodeForm shares only the OK and Cancel pattern, and
 * exposes its text box through a static field.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DalleRa;

namespace GalneVia
{
    /// <summary>
    /// A small modal form of numbered rows (a label and a box each) with OK and Cancel, the
    /// common layout of the transform, scale, rotate and block-number dialogs.
    /// </summary>
    public class ValueForm : Form
    {
        /// <summary>
        /// One box per label, in the order the labels were given; subclasses read them by that
        /// index.
        /// </summary>
        protected TextBox[] Boxes;

        protected ValueForm(string Title, params string[] Labels)
        {
            Text = Interface.MSG(Title);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            Boxes = new TextBox[Labels.Length];
            for (int i = 0; i < Labels.Length; i++)
            {
                // Rows sit 30 px apart from y = 12, with the label at x 8 and the box at x 120;
                // for example, the third row (i = 2) is at y = 72.
                Controls.Add(new Label() { Text = Interface.MSG(Labels[i]), Bounds = new Rectangle(8, 12 + i * 30, 110, 22), TextAlign = ContentAlignment.MiddleLeft });
                Controls.Add(Boxes[i] = new TextBox() { Bounds = new Rectangle(120, 12 + i * 30, 120, 22) });
            }
            // The buttons start 16 px below the last box: with three labels the last box ends at y
            // = 94 and the buttons sit at y = 110, and the client height of 150 leaves 8 px under
            // them.
            Button OK = new Button() { Text = "OK", Bounds = new Rectangle(8, 20 + Labels.Length * 30, 110, 32) };
            // Cancel carries its own DialogResult, so it closes the modal form without calling
            // Accept.
            Button Cancel = new Button() { Text = Interface.MSG("Cancel"), DialogResult = DialogResult.Cancel, Bounds = new Rectangle(130, 20 + Labels.Length * 30, 110, 32) };
            // OK has no DialogResult of its own, so the form closes only when Accept returns true.
            OK.Click += (s, e) => { if (Accept()) DialogResult = DialogResult.OK; };
            Controls.Add(OK);
            Controls.Add(Cancel);
            // Enter goes through the same Accept check as clicking OK, and Escape acts as Cancel.
            AcceptButton = OK;
            CancelButton = Cancel;
            ClientSize = new Size(250, 60 + Labels.Length * 30);
        }

        /// <summary>Reads the boxes; false keeps the dialog open.</summary>
        protected virtual bool Accept() { return true; }

        protected bool Read(int Index, out float Value)
        {
            // Turning commas into dots lets either separator be typed, as long as
            // DalleRa.Registry.Culture reads the dot as decimal point; NumberStyles.Float allows a
            // sign, an exponent and surrounding spaces, but no thousands separators.
            bool OK = float.TryParse(Boxes[Index].Text.Replace(',', '.'), System.Globalization.NumberStyles.Float, DalleRa.Registry.Culture, out Value);
            // Moves the cursor to the box that failed; Accept chains its reads with ||, so boxes
            // after the failing one are not read.
            if (!OK) Boxes[Index].Focus();
            return OK;
        }
    }

    /// <summary>Rotation and scale of the XY plane, applied when the file is read again.</summary>
    public class TransformForm : ValueForm
    {
        /// <summary>
        /// Boxes start at the current angle and scale, so OK with no edits writes the same values
        /// back.
        /// </summary>
        public TransformForm() : base("Transform XY", "Angle", "Scale X", "Scale Y")
        {
            Interface I = Interface.StaticInterface;
            Boxes[0].Text = I.TransformXYAngle.ToString(DalleRa.Registry.Culture);
            Boxes[1].Text = I.TransformXYScale.X.ToString(DalleRa.Registry.Culture);
            Boxes[2].Text = I.TransformXYScale.Y.ToString(DalleRa.Registry.Culture);
        }
        protected override bool Accept()
        {
            float A, X, Y;
            // Nothing is stored unless all three boxes parse, so the transform is never half
            // updated.
            if (!Read(0, out A) || !Read(1, out X) || !Read(2, out Y)) return false;
            Interface.StaticInterface.TransformXYAngle = A;
            Interface.StaticInterface.TransformXYScale = new PointF(X, Y);
            return true;
        }
    }

    /// <summary>Scale of the XY plane.</summary>
    public class ScaleForm : ValueForm
    {
        public ScaleForm() : base("Scale", "Scale X", "Scale Y")
        {
            // Both boxes start at 1 rather than at the current scale, and the angle is left
            // untouched.
            Boxes[0].Text = Boxes[1].Text = "1";
        }
        protected override bool Accept()
        {
            float X, Y;
            if (!Read(0, out X) || !Read(1, out Y)) return false;
            Interface.StaticInterface.TransformXYScale = new PointF(X, Y);
            return true;
        }
    }

    /// <summary>Rotation of the XY plane in degrees.</summary>
    public class RotateForm : ValueForm
    {
        public RotateForm() : base("Rotate", "Angle")
        {
            // Starts at 0 rather than the current angle; Accept sets only the angle and leaves the
            // scale as it was.
            Boxes[0].Text = "0";
        }
        protected override bool Accept()
        {
            float A;
            if (!Read(0, out A)) return false;
            Interface.StaticInterface.TransformXYAngle = A;
            return true;
        }
    }

    /// <summary>Asks for a block number between 1 and BlockCount.</summary>
    public class BlockNumberForm : ValueForm
    {
        /// <summary>
        /// Static, so the chosen number outlives the dialog and the caller reads it after OK;
        /// BlockCount must be set before the dialog is shown, because at 0 every number is refused.
        /// </summary>
        public static int BlockNumber, BlockCount;

        public BlockNumberForm() : base("Block Number", "Block Number")
        {
            Boxes[0].Text = BlockNumber.ToString();
        }
        protected override bool Accept()
        {
            int N;
            // The range is inclusive: with BlockCount 5, "5" is accepted while "0" and "6" are
            // refused; int.TryParse here uses the current culture, not Registry.Culture.
            if (!int.TryParse(Boxes[0].Text, out N) || N < 1 || N > BlockCount) { Boxes[0].Focus(); return false; }
            BlockNumber = N;
            return true;
        }
    }

    /// <summary>The G-code editor: the program's text in one box, handed back on OK.</summary>
    public class GCodeForm : Form
    {
        /// <summary>
        /// Replaced by every new GCodeForm, so callers read the latest form's text through
        /// GCodeForm.GCode after ShowDialog returns.
        /// </summary>
        public static TextBox GCode;

        public GCodeForm()
        {
            Text = Interface.MSG("Edit G-Code");
            Size = new Size(640, 560);
            StartPosition = FormStartPosition.CenterParent;
            // WordWrap is off so each G-code line stays on one row, and HideSelection is off so a
            // selection stays visible while the buttons have focus.
            GCode = new TextBox() { Multiline = true, AcceptsReturn = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericMonospace, 10), HideSelection = false };
            Panel Bar = new Panel() { Dock = DockStyle.Bottom, Height = 40 };
            Button OK = new Button() { Text = "OK", DialogResult = DialogResult.OK, Bounds = new Rectangle(4, 4, 100, 32) };
            Button Cancel = new Button() { Text = Interface.MSG("Cancel"), DialogResult = DialogResult.Cancel, Bounds = new Rectangle(110, 4, 100, 32) };
            Bar.Controls.Add(OK);
            Bar.Controls.Add(Cancel);
            // The bar is added last, so it is docked first at the bottom, and the Fill box takes
            // only the space above it.
            Controls.Add(GCode);
            Controls.Add(Bar);
            // There is no AcceptButton, so Enter inserts a new line in the box; OK closes the form
            // through its own DialogResult.
            CancelButton = Cancel;
        }
    }
}
