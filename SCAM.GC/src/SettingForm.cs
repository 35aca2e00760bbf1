/*
 * Edits the main form's Property object in a PropertyGrid, with two extra text boxes mirroring
 * AntiOverlap and SafeMargin. A text box commits its value on validation or on Enter by passing it
 * through the Property setter, which clamps it. The clamped value is then written back into the
 * box and the grid is refreshed, so both views agree. Changes made in the grid are copied back
 * into the boxes. The form needs a non-null MainForm, since every handler reads MForm.Property.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace SCAM.GC
{
    public partial class SettingForm : Form
    {
        private MainForm MForm = null;

        public SettingForm(MainForm Form)
        {
            this.MForm = Form;
            this.InitializeComponent();
        }

        private void SettingForm_Load(object sender, EventArgs e)
        {
            // Calling the change handler with nulls copies the current values into the two text
            // boxes. The handler does not use its arguments.
            this.MainPG.SelectedObject = this.MForm.Property;
            this.MainPG_PropertyValueChanged(null, null);
            this.MainPG.Focus();
        }

        private void AntiOverlap_Validating(object sender, CancelEventArgs e)
        {
            float V;
            // When parsing fails, V is 0, which the setter clamps to 0.1. For example, "abc" ends
            // up as 0.1.
            float.TryParse(this.AntiOverlap.Text, out V);
            this.MForm.Property.AntiOverlap = V;
            this.AntiOverlap.Text = this.MForm.Property.AntiOverlap.ToString();
            this.MainPG.Refresh();
        }

        private void AntiOverlap_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter (13) commits the text like leaving the box does. Escape (27) discards the
            // typed text and shows the stored value again.
            if (e.KeyChar == (char)13)
            {
                this.AntiOverlap_Validating(null, null);
            }
            else if (e.KeyChar == (char)27)
            {
                this.AntiOverlap.Text = this.MForm.Property.AntiOverlap.ToString();
                this.MainPG.Refresh();
            }
        }

        private void SafeMargin_Validating(object sender, CancelEventArgs e)
        {
            float V;
            // Unparsable text gives 0, which is within range and is stored as 0. Text of "150" is
            // clamped to 100.
            float.TryParse(this.SafeMargin.Text, out V);
            this.MForm.Property.SafeMargin = V;
            this.SafeMargin.Text = this.MForm.Property.SafeMargin.ToString();
            this.MainPG.Refresh();
        }

        private void SafeMargin_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)13)
            {
                this.SafeMargin_Validating(null, null);
            }
            else if (e.KeyChar == (char)27)
            {
                this.SafeMargin.Text = this.MForm.Property.SafeMargin.ToString();
                this.MainPG.Refresh();
            }
        }

        /// <summary>
        /// Runs after each grid edit, so a value changed or clamped in the grid also shows in the
        /// text boxes.
        /// </summary>
        private void MainPG_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            this.AntiOverlap.Text = this.MForm.Property.AntiOverlap.ToString();
            this.SafeMargin.Text = this.MForm.Property.SafeMargin.ToString();
        }

        private void OK_Click(object sender, EventArgs e)
        {
            // Values were already written to the settings as each field was committed. This
            // handler only closes the dialog with OK.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
