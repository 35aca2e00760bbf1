/*
 * Provides a labelled combo box: a Label and a ComboBox side by side, laid out again by
 * SetDirection after each resize, font change or right-to-left change. Default holds the last
 * committed text. The Value setter, Enter and validation update it, and Escape restores it.
 * ValueChanged fires on each commit and also on every text or selection change, so a listener may
 * get the same text more than once.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MelneNex.Controls
{
	public class InputCombo : UserControl
	{
		public InputCombo()
		{
			this.InitializeComponent();
			// Marks the user control as able to receive focus.
			this.SetStyle(ControlStyles.Selectable, true);
		}

		private void Input_RightToLeftChanged(object sender, EventArgs e)
		{
			this.SetDirection();
		}

		public Font ValueFont
		{
			get
			{
				return this.ValueCombo.Font;
			}
			set
			{
				this.ValueCombo.Font = value;
			}
		}

		public string LabelText
		{
			get
			{
				return this.ValueLabel.Text;
			}
			set
			{
				this.ValueLabel.Text = value;
			}
		}

		/// <summary>
		/// Items are appended to any already in the list, so calling this twice adds the entries
		/// twice.
		/// </summary>
		public void FillList(string[] List)
		{
			this.ValueCombo.Items.AddRange(List);
		}

		public override string Text
		{
			get
			{
				return this.ValueCombo.Text;
			}
			set
			{
				this.ValueCombo.Text = value;
			}
		}

		public int BoxWidth
		{
			get
			{
				return this.ValueCombo.Width;
			}
			set
			{
				this.ValueCombo.Width = value;
			}
		}

		private void SetDirection()
		{
			Size clientSize = base.ClientSize;
			// With right-to-left layout the combo sits at the left and the label fills the rest;
			// otherwise the combo is right-aligned.
			if (this.RightToLeft == RightToLeft.Yes)
			{
				// The subtraction runs before the shift, so this centres the combo vertically.
				// Example: a height of 30 and a combo height of 24 give y = 3.
				this.ValueCombo.Location = new Point(0, clientSize.Height - this.ValueCombo.Height >> 1);
				this.ValueLabel.SetBounds(this.ValueCombo.Right, 0, clientSize.Width - this.ValueCombo.Right, clientSize.Height);
				return;
			}
			// Left-to-right layout puts the combo flush right and gives the label the rest of the
			// width. Example: a width of 235 and a combo width of 121 put the combo at x = 114 and
			// make the label 114 wide.
			this.ValueCombo.Location = new Point(clientSize.Width - this.ValueCombo.Width, clientSize.Height - this.ValueCombo.Height >> 1);
			this.ValueLabel.SetBounds(0, 0, clientSize.Width - this.ValueCombo.Width, clientSize.Height);
		}

		private void Input_SizeChanged(object sender, EventArgs e)
		{
			this.SetDirection();
		}

		private void ValueLabel_MouseClick(object sender, MouseEventArgs e)
		{
			this.ValueCombo.Focus();
		}

		private void ValueText_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Escape turns the text back into Default and selects it, so the next keystroke
			// replaces it.
			if (e.KeyChar == '\x001B')
			{
				this.ValueCombo.Text = this.Default;
				this.ValueCombo.SelectAll();
				return;
			}
			// Enter commits the text to Default and raises ValueChanged even when the text is
			// unchanged.
			if (e.KeyChar == '\r')
			{
				this.Default = this.ValueCombo.Text;
				if (this.ValueChanged != null)
				{
					this.ValueChanged(this.Default, this);
				}
			}
		}

		public string Value
		{
			get
			{
				return this.ValueCombo.Text;
			}
			set
			{
				this.ValueCombo.Text = (this.Default = value);
				// Puts the caret after the text for values shorter than 1000 characters.
				this.ValueCombo.SelectionStart = 1000;
			}
		}

		private void ValueText_Validating(object sender, CancelEventArgs e)
		{
			// Commits only when the text differs from Default, so leaving the control right after
			// Enter raises nothing more here.
			if (this.Default != this.ValueCombo.Text)
			{
				this.Default = this.ValueCombo.Text;
				if (this.ValueChanged != null)
				{
					this.ValueChanged(this.Default, this);
				}
			}
		}

		private void Input_FontChanged(object sender, EventArgs e)
		{
			this.SetDirection();
		}

		public bool ReadOnly
		{
			get
			{
				return this.ValueCombo.DropDownStyle == ComboBoxStyle.DropDownList;
			}
			set
			{
				// A DropDownList combo only accepts items from the list, which is what ReadOnly
				// means here.
				this.ValueCombo.DropDownStyle = (value ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown);
			}
		}

		private void ValueCombo_TextChanged(object sender, EventArgs e)
		{
			if (this.ValueChanged != null)
			{
				// Raised on every text change, including typing and the Value and Text setters,
				// with the new text as the first argument.
				this.ValueChanged(this.ValueCombo.Text, this);
			}
		}

		private void ValueCombo_SizeChanged(object sender, EventArgs e)
		{
			// The control's height always follows the combo's height, for example after the font
			// changes.
			this.Height = this.ValueCombo.Height;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.ValueLabel = new Label();
			this.ValueCombo = new ComboBox();
			base.SuspendLayout();
			this.ValueLabel.AutoEllipsis = true;
			this.ValueLabel.Location = new Point(0, 0);
			this.ValueLabel.Margin = new Padding(0);
			this.ValueLabel.Name = "ValueLabel";
			this.ValueLabel.Size = new Size(171, 20);
			this.ValueLabel.TabIndex = 0;
			this.ValueLabel.Text = "ValueLabel";
			this.ValueLabel.TextAlign = ContentAlignment.MiddleLeft;
			this.ValueLabel.MouseClick += new MouseEventHandler(this.ValueLabel_MouseClick);
			this.ValueCombo.FormattingEnabled = true;
			this.ValueCombo.Location = new Point(111, 0);
			this.ValueCombo.Name = "ValueCombo";
			this.ValueCombo.Size = new Size(121, 24);
			this.ValueCombo.TabIndex = 1;
			this.ValueCombo.SizeChanged += new EventHandler(this.ValueCombo_SizeChanged);
			this.ValueCombo.TextChanged += new EventHandler(this.ValueCombo_TextChanged);
			this.ValueCombo.SelectedIndexChanged += new EventHandler(this.ValueCombo_TextChanged);
			this.AutoScaleMode = AutoScaleMode.None;
			base.Controls.Add(this.ValueCombo);
			base.Controls.Add(this.ValueLabel);
			this.Margin = new Padding(8);
			this.Name = "InputCombo";
			base.Size = new Size(235, 21);
			this.FontChanged += new EventHandler(this.Input_FontChanged);
			this.RightToLeftChanged += new EventHandler(this.Input_RightToLeftChanged);
			this.SizeChanged += new EventHandler(this.Input_SizeChanged);
			base.ResumeLayout(false);
		}

		public event ValueChangedEvent ValueChanged;

		/// <summary>
		/// The last committed or assigned value, which Escape restores and validation compares
		/// against.
		/// </summary>
		private string Default = "";

		private IContainer components;

		private Label ValueLabel;

		public ComboBox ValueCombo;

		public delegate void ValueChangedEvent(string Value, object sender);
	}
}
