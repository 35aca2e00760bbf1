/*
 * A small fixed dialog that waits for the first key that is not a lone modifier, writes that key's
 * modifier prefix and name into the static SelectedKeyString, and closes with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MelneNex.Controls
{
    /// <summary>
    /// Waits for one key press and hands it back in SelectedKeyString, in the keyboard table's form:
    /// [SHIFT][CTRL][ALT] followed by the key's name.
    /// </summary>
    public class SelectKey : Form
    {
        /// <summary>
        /// This is static, so the caller reads it after ShowDialog returns. If the dialog is closed
        /// without a key, it keeps the value from the last key captured.
        /// </summary>
        public static string SelectedKeyString = "";

        public SelectKey()
        {
            Text = "Select Key";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(240, 60);
            KeyPreview = true;
            Controls.Add(new Label() { Dock = DockStyle.Fill, Text = "Press a key", TextAlign = ContentAlignment.MiddleCenter });
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            Keys Key = keyData & Keys.KeyCode;
            // Shift, Ctrl or Alt pressed alone is swallowed without closing, so the user can
            // finish a combination. Keys.Menu is the Alt key.
            if (Key == Keys.ShiftKey || Key == Keys.ControlKey || Key == Keys.Menu) return true;
            string KeyPair = "";
            if ((keyData & Keys.Shift) != 0) KeyPair += "[SHIFT]";
            if ((keyData & Keys.Control) != 0) KeyPair += "[CTRL]";
            if ((keyData & Keys.Alt) != 0) KeyPair += "[ALT]";
            // Ctrl+Shift+F5 gives "[SHIFT][CTRL]F5". The prefix order is fixed, whatever order the
            // modifiers were pressed in.
            SelectedKeyString = KeyPair + Key.ToString();
            // Setting DialogResult closes the modal dialog. Returning true keeps the key from
            // reaching other handlers.
            DialogResult = DialogResult.OK;
            return true;
        }
    }
}
