/*
 * Dialog that asks for a password and stores the accepted entry in the static Password field,
 * which the constructor first fills with the expected value.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace MelneNex.Controls
{
    public partial class PasswordForm : Form
    {
        public static string Password = "";
        public PasswordForm(string Title, string Password, int PasswordLength, RightToLeft RightToLeft, Font Font)
        {
            InitializeComponent();
            this.Text = "Enter " + Title;
            this.PasswordValue.LabelText = Title;
            this.PasswordValue.MaxLength = PasswordLength;
            PasswordForm.Password = Password;
            this.RightToLeft = RightToLeft;
            this.Font  = Font;
        }


        private void Cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void OK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Password = PasswordValue.Value;
            Close();
        }

        private void Password_ValueChanging(string Value)
        {
            // With no expected password, any non-empty entry enables OK; otherwise OK is enabled
            // only while the entry equals the expected one exactly, e.g. expected "abc" needs
            // exactly "abc".
            OK.Enabled = Password == null || Password.Length == 0 ? PasswordValue.Value.Length > 0 : PasswordValue.Value == Password;
        }

        private void PasswordForm_Load(object sender, EventArgs e)
        {

        }

        private void PasswordValue_SizeChanged(object sender, EventArgs e)
        {
            // Keeps the text box at a third of the control's width, e.g. a width of 228 pixels
            // gives 76.
            PasswordValue.BoxWidth = PasswordValue.Width / 3;
        }
    }
}
