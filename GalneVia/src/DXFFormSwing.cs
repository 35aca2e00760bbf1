/*
 * Shows a fixed dialog for sewing layout values: a feed and a gap picked from registry preset
 * lists or typed freely, an overall width and height, and four margins placed around a design
 * placeholder. When the form loads, it takes the machine key from MainForm and fills the controls
 * from the registry. OK writes the control texts back and closes with DialogResult.OK. On the
 * "newsewing" path, the Reg that SetParameter writes to is set by GetParameter, so Load must have
 * run before OK is pressed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Data;
using System.Windows.Forms;
using System.Resources;
using Microsoft.Win32;
using DalleRa;

using Registry = DalleRa.Registry;


namespace GalneVia
{
	/// <summary>
	/// Sewing settings dialog. It loads and saves values only when the controller types include
	/// "newsewing". Otherwise the fields stay empty and OK writes nothing.
	/// </summary>
	public class DXFFormSwing : Form
	{
		/// <summary>
		/// OK clears this and nothing here sets it.
		/// </summary>
		public static bool NoDialog;
		RegistryKey Machine;
		/// <summary>
		/// GetParameter and SetParameter both read and write through this key, so which key it
		/// holds decides where OK saves.
		/// </summary>
		RegistryKey Reg;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button OK;
		private System.Windows.Forms.Button Cancel;
		private System.Windows.Forms.Label FeedComboL;
		private System.Windows.Forms.ComboBox FeedCombo;
		private System.Windows.Forms.ComboBox GapCombo;
		private System.Windows.Forms.Label GapComboL;
		private Label DesignLable;
		private Panel BasePanel;
		private TextBox LeftText;
		private TextBox RightText;
		private TextBox BottomText;
		private TextBox TopText;
		private TextBox WidthText;
		private TextBox HeightText;	

		public DXFFormSwing()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Form.Load fires once, before the dialog is first shown, so the controls are filled
		/// before the user can press OK.
		/// </summary>
		private void DXFForm_Load(object sender, System.EventArgs e)
		{
			Machine = MainForm.Machine;
			// GetParameter overwrites this with the "Sewing" subkey, but only on the "newsewing"
			// path.
			Reg = Interface.DXFReg;

			GetParameter();
		}

		/// <summary>
		/// Setting DialogResult before Close is what lets a ShowDialog caller see OK.
		/// </summary>
		private void OK_Click(object sender, System.EventArgs e)
		{
			NoDialog = false;
			SetParameter();
			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Nothing is written, so the registry keeps the values it had when the dialog opened.
		/// </summary>
		private void Cancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		/// <summary>
		/// Replaces the text with its parsed value, floored at 0, so "-5" becomes "0" and text that
		/// does not parse also becomes "0".
		/// </summary>
		void Text_Validating(object sender, CancelEventArgs e)
		{
			TextBox T = (TextBox) sender;
			T.Text = SetFloat(Math.Max(0, GetFloat(T.Text)));
		}

		/// <summary>
		/// Commas become points before parsing; if TryParse fails, value stays 0 and that is
		/// returned.
		/// </summary>
		int GetInt(string Text)
		{
			const System.Globalization.NumberStyles styles = (System.Globalization.NumberStyles.Integer);
			int value;
			int.TryParse(Text.Replace(",", "."), styles, Registry.Culture.NumberFormat, out value);
			return value;
		}

		/// <summary>
		/// NumberStyles.Float also accepts a leading sign, an exponent and surrounding spaces; a
		/// failed parse returns 0.
		/// </summary>
		float GetFloat(string Text)
		{
			const System.Globalization.NumberStyles styles = (System.Globalization.NumberStyles.Float);
			float value;
			float.TryParse(Text.Replace(",", "."), styles, Registry.Culture.NumberFormat, out value);
			return value;
		}

		string SetFloat(float V)
		{
			return (V).ToString(Registry.Culture.NumberFormat);
		}

		string SetInt(int V)
		{
			return (V).ToString(Registry.Culture.NumberFormat);
		}

		void GetParameter()
		{
			if (Controller.Types.Contains("newsewing"))
			{
				// CreateSubKey opens "Sewing" if it exists and creates it otherwise.
				Reg = MainForm.Machine.CreateSubKey("Sewing");

				// The preset lists are comma separated strings, for example "1,2,3,4,5,6" gives
				// six choices.
				string Gaps = Registry.GetStr(Reg, "Gaps", "1,2,3,4,5,6", true); 
				// Split keeps empty pieces, so a stored "1,,2" adds a blank choice between 1 and
				// 2.
				GapCombo.Items.AddRange(Gaps.Split(','));
				string Feeds = Registry.GetStr(Reg, "Feeds", "10,25,50,75,100", true); 
				FeedCombo.Items.AddRange(Feeds.Split(','));

				// Free text is allowed, so Feed and Gap may hold values that are not in the lists.
				FeedCombo.Text = FeedCombo.Text = Registry.GetStr(Reg, "Feed", "25");
				GapCombo.Text = GapCombo.Text = Registry.GetStr(Reg, "Gap", "3");

				// Numbers pass through SetFloat so they show in the same culture that GetFloat
				// parses.
				WidthText.Text = SetFloat(Registry.GetFloat(Reg, "Width", 1000));
				HeightText.Text = SetFloat(Registry.GetFloat(Reg, "Height", 500));

				// Each margin goes to the text box on the matching side of the design label inside
				// BasePanel.
				LeftText.Text = SetFloat(Registry.GetFloat(Reg, "MarginLeft", 100));
				TopText.Text = SetFloat(Registry.GetFloat(Reg, "MarginTop", 100));
				RightText.Text = SetFloat(Registry.GetFloat(Reg, "MarginRight", 100));
				BottomText.Text = SetFloat(Registry.GetFloat(Reg, "MarginBottom", 100));
			}
		}

		/// <summary>
		/// SetValue with a string stores a registry string value, so the width and margins are
		/// saved as text.
		/// </summary>
		void SetParameter()
		{
			if (Controller.Types.Contains("newsewing"))
			{
				// The text is stored as typed, with no parsing or range check.
				Reg.SetValue("Feed", FeedCombo.Text);
				Reg.SetValue("Gap", GapCombo.Text);

				Reg.SetValue("Width", WidthText.Text);
				Reg.SetValue("Height", HeightText.Text);

				Reg.SetValue("MarginLeft", LeftText.Text);
				Reg.SetValue("MarginTop", TopText.Text);
				Reg.SetValue("MarginRight", RightText.Text);
				Reg.SetValue("MarginBottom", BottomText.Text);
			}
		}

		/// <summary>
		/// Disposes the designer components only when disposing is true, then lets Form release the
		/// controls.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// The margin boxes and the design label are children of BasePanel, so their locations are
		/// relative to that panel, while the width and height boxes sit directly on the form.
		/// </summary>
		private void InitializeComponent()
		{
			this.OK = new System.Windows.Forms.Button();
			this.Cancel = new System.Windows.Forms.Button();
			this.FeedComboL = new System.Windows.Forms.Label();
			this.FeedCombo = new System.Windows.Forms.ComboBox();
			this.GapCombo = new System.Windows.Forms.ComboBox();
			this.GapComboL = new System.Windows.Forms.Label();
			this.DesignLable = new System.Windows.Forms.Label();
			this.BasePanel = new System.Windows.Forms.Panel();
			this.LeftText = new System.Windows.Forms.TextBox();
			this.RightText = new System.Windows.Forms.TextBox();
			this.BottomText = new System.Windows.Forms.TextBox();
			this.TopText = new System.Windows.Forms.TextBox();
			this.WidthText = new System.Windows.Forms.TextBox();
			this.HeightText = new System.Windows.Forms.TextBox();
			this.BasePanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// OK
			// 
			this.OK.Location = new System.Drawing.Point(24, 335);
			this.OK.Margin = new System.Windows.Forms.Padding(8, 24, 8, 8);
			this.OK.Name = "OK";
			this.OK.Size = new System.Drawing.Size(112, 56);
			this.OK.TabIndex = 11;
			this.OK.Text = "OK";
			this.OK.UseVisualStyleBackColor = true;
			this.OK.Click += new System.EventHandler(this.OK_Click);
			// 
			// Cancel
			// 
			this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Cancel.Location = new System.Drawing.Point(284, 335);
			this.Cancel.Margin = new System.Windows.Forms.Padding(8, 24, 8, 8);
			this.Cancel.Name = "Cancel";
			this.Cancel.Size = new System.Drawing.Size(112, 56);
			this.Cancel.TabIndex = 12;
			this.Cancel.Text = "Cancel";
			this.Cancel.UseVisualStyleBackColor = true;
			this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
			// 
			// FeedComboL
			// 
			this.FeedComboL.Location = new System.Drawing.Point(24, 24);
			this.FeedComboL.Margin = new System.Windows.Forms.Padding(0);
			this.FeedComboL.Name = "FeedComboL";
			this.FeedComboL.Size = new System.Drawing.Size(56, 27);
			this.FeedComboL.TabIndex = 1;
			this.FeedComboL.Text = "Feed";
			this.FeedComboL.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// FeedCombo
			// 
			this.FeedCombo.FormattingEnabled = true;
			this.FeedCombo.Location = new System.Drawing.Point(80, 24);
			this.FeedCombo.Margin = new System.Windows.Forms.Padding(0);
			this.FeedCombo.Name = "FeedCombo";
			this.FeedCombo.Size = new System.Drawing.Size(94, 28);
			this.FeedCombo.TabIndex = 2;
			// 
			// GapCombo
			// 
			this.GapCombo.FormattingEnabled = true;
			this.GapCombo.Location = new System.Drawing.Point(302, 23);
			this.GapCombo.Margin = new System.Windows.Forms.Padding(0);
			this.GapCombo.Name = "GapCombo";
			this.GapCombo.Size = new System.Drawing.Size(94, 28);
			this.GapCombo.TabIndex = 4;
			// 
			// GapComboL
			// 
			this.GapComboL.Location = new System.Drawing.Point(250, 24);
			this.GapComboL.Margin = new System.Windows.Forms.Padding(0);
			this.GapComboL.Name = "GapComboL";
			this.GapComboL.Size = new System.Drawing.Size(56, 27);
			this.GapComboL.TabIndex = 3;
			this.GapComboL.Text = "Gap";
			this.GapComboL.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// DesignLable
			// 
			this.DesignLable.BackColor = System.Drawing.Color.Yellow;
			this.DesignLable.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.DesignLable.Location = new System.Drawing.Point(76, 42);
			this.DesignLable.Margin = new System.Windows.Forms.Padding(0);
			this.DesignLable.Name = "DesignLable";
			this.DesignLable.Size = new System.Drawing.Size(146, 114);
			this.DesignLable.TabIndex = 44;
			this.DesignLable.Text = "Design";
			this.DesignLable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// BasePanel
			// 
			this.BasePanel.BackColor = System.Drawing.Color.LightGreen;
			this.BasePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.BasePanel.Controls.Add(this.LeftText);
			this.BasePanel.Controls.Add(this.RightText);
			this.BasePanel.Controls.Add(this.BottomText);
			this.BasePanel.Controls.Add(this.TopText);
			this.BasePanel.Controls.Add(this.DesignLable);
			this.BasePanel.Location = new System.Drawing.Point(96, 111);
			this.BasePanel.Margin = new System.Windows.Forms.Padding(0);
			this.BasePanel.Name = "BasePanel";
			this.BasePanel.Size = new System.Drawing.Size(300, 200);
			this.BasePanel.TabIndex = 45;
			// 
			// LeftText
			// 
			this.LeftText.Location = new System.Drawing.Point(8, 86);
			this.LeftText.Margin = new System.Windows.Forms.Padding(8);
			this.LeftText.Name = "LeftText";
			this.LeftText.Size = new System.Drawing.Size(60, 26);
			this.LeftText.TabIndex = 7;
			// 
			// RightText
			// 
			this.RightText.Location = new System.Drawing.Point(230, 86);
			this.RightText.Margin = new System.Windows.Forms.Padding(8);
			this.RightText.Name = "RightText";
			this.RightText.Size = new System.Drawing.Size(60, 26);
			this.RightText.TabIndex = 9;
			// 
			// BottomText
			// 
			this.BottomText.Location = new System.Drawing.Point(114, 164);
			this.BottomText.Margin = new System.Windows.Forms.Padding(8);
			this.BottomText.Name = "BottomText";
			this.BottomText.Size = new System.Drawing.Size(60, 26);
			this.BottomText.TabIndex = 10;
			// 
			// TopText
			// 
			this.TopText.Location = new System.Drawing.Point(119, 8);
			this.TopText.Margin = new System.Windows.Forms.Padding(8);
			this.TopText.Name = "TopText";
			this.TopText.Size = new System.Drawing.Size(60, 26);
			this.TopText.TabIndex = 8;
			// 
			// WidthText
			// 
			this.WidthText.Location = new System.Drawing.Point(216, 77);
			this.WidthText.Margin = new System.Windows.Forms.Padding(8);
			this.WidthText.Name = "WidthText";
			this.WidthText.Size = new System.Drawing.Size(60, 26);
			this.WidthText.TabIndex = 6;
			// 
			// HeightText
			// 
			this.HeightText.Location = new System.Drawing.Point(28, 198);
			this.HeightText.Margin = new System.Windows.Forms.Padding(8);
			this.HeightText.Name = "HeightText";
			this.HeightText.Size = new System.Drawing.Size(60, 26);
			this.HeightText.TabIndex = 5;
			// 
			// DXFFormSwing
			// 
			this.AcceptButton = this.OK;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.Cancel;
			this.ClientSize = new System.Drawing.Size(414, 411);
			this.Controls.Add(this.HeightText);
			this.Controls.Add(this.WidthText);
			this.Controls.Add(this.BasePanel);
			this.Controls.Add(this.GapCombo);
			this.Controls.Add(this.GapComboL);
			this.Controls.Add(this.FeedCombo);
			this.Controls.Add(this.FeedComboL);
			this.Controls.Add(this.Cancel);
			this.Controls.Add(this.OK);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DXFFormSwing";
			this.Padding = new System.Windows.Forms.Padding(16);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Design Form";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.DXFForm_Load);
			this.BasePanel.ResumeLayout(false);
			this.BasePanel.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
