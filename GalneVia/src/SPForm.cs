/*
 * Collects a punch layout: sheet width and height, a shape type of circle, square or rectangle, a
 * gap, and a shape size, with a small drawn preview of the chosen type. On load, the strings come
 * from the "Punch" subkey and the radio buttons are set from the stored type code. After that the
 * labels and the preview are synced to the type. On OK, SetParameter clamps each number to its
 * range and rounds the registry copy to one decimal. Callers should read the public statics only
 * after ShowDialog returns OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Resources;
using Microsoft.Win32;
using DalleRa;

using Registry = DalleRa.Registry;


namespace GalneVia
{
	/// <summary>
	/// Punch pattern dialog. On OK it writes the sheet size, shape type, gap and shape size to the
	/// "Punch" key and copies them into the static fields that callers read.
	/// </summary>
	public class SPForm : Form
	{
		RegistryKey Machine;
		/// <summary>
		/// After load this holds the "Punch" subkey, and SetParameter writes through it, so OK
		/// relies on Load having run.
		/// </summary>
		RegistryKey Reg;
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Button OK;
		private System.Windows.Forms.Button Cancel;
		private System.Windows.Forms.Label GapL;
		private System.Windows.Forms.TextBox GapT;
		private System.Windows.Forms.RadioButton Circle;
		private System.Windows.Forms.RadioButton Square;
		private System.Windows.Forms.RadioButton Rectangle;
		private System.Windows.Forms.TextBox SHeightT;
		private System.Windows.Forms.TextBox SWidthT;
		private System.Windows.Forms.Label SHeightL;
		private System.Windows.Forms.Label SWidthL;
		private System.Windows.Forms.TextBox WidthT;
		private System.Windows.Forms.Label WidthL;
		private System.Windows.Forms.TextBox HeightT;
		private System.Windows.Forms.Label HeightL;
				
		/// <summary>
		/// These statics hold only what the last OK wrote. They keep their old values after Cancel
		/// and stay 0 until the first OK.
		/// </summary>
		public static float Gap = 0;
		/// <summary>
		/// Sheet size, which SetParameter clamps to 10..10000.
		/// </summary>
		public static float TWidth = 0;
		public static float THeight = 0;
		/// <summary>
		/// Shape size, clamped to 1..1000; for a circle, SWidth is the diameter named by the label.
		/// </summary>
		public static float SWidth = 0;
		public static float SHeight = 0;
		/// <summary>
		/// Set from the radio buttons at OK, not read back from the registry.
		/// </summary>
		public static bool IsCircle;

		public SPForm()
		{
			InitializeComponent();
		}

		private void DXFForm_Load(object sender, System.EventArgs e)
		{
			Machine = MainForm.Machine;
			// GetParameter replaces this with the "Punch" subkey, so this value is never used for
			// reading or writing.
			Reg = Interface.DXFReg;

			GetParameter();
			// Called once by hand so the height field, the size label and the preview match the
			// type just loaded from the registry.
			Type_CheckedChanged(null, null);
		}

		private void OK_Click(object sender, System.EventArgs e)
		{
			SetParameter();
			// Runs after SetParameter, so the registry keeps the typed height while callers get a
			// height equal to the width for circle and square.
			if (Circle.Checked || Square.Checked) SHeight = SWidth;
			DialogResult = DialogResult.OK;
			Close();
		}

		private void Cancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		void Text_Validating(object sender, CancelEventArgs e)
		{
			TextBox T = (TextBox) sender;
			// Negative or unparsable text comes back as 0.
			T.Text = SetFloat(Math.Max(0, GetFloat(T.Text)));
		}

		int GetInt(string Text)
		{
			const System.Globalization.NumberStyles styles = (System.Globalization.NumberStyles.Integer);
			int value;
			int.TryParse(Text.Replace(",", "."), styles, Registry.Culture.NumberFormat, out value);
			return value;
		}

		float GetFloat(string Text)
		{
			const System.Globalization.NumberStyles styles = (System.Globalization.NumberStyles.Float);
			float value;
			// A comma becomes a point before parsing. A failed parse yields 0.
			float.TryParse(Text.Replace(",", "."), styles, Registry.Culture.NumberFormat, out value);
			return value;
		}

		/// <summary>
		/// Uses Registry.Culture, unlike the "0.#" strings that SetParameter stores, which format
		/// with the thread's current culture.
		/// </summary>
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
			// CreateSubKey opens "Punch" if it exists and creates it otherwise.
			Reg = MainForm.Machine.CreateSubKey("Punch");

			// These are read back as raw strings with no clamping, so an out-of-range value saved
			// by hand shows up as typed.
			WidthT.Text = Registry.GetStr(Reg, "Width", "2000");
			HeightT.Text = Registry.GetStr(Reg, "Height", "1000");
			// Type codes are 0 for circle, 1 for square and 2 for rectangle, the same codes
			// SetParameter writes.
			int K = Registry.GetInt(Reg, "Type", 0);
			// Any value other than 1 or 2, including a missing one, selects Circle.
			if (K == 1) Square.Checked = true;
			else if (K == 2) Rectangle.Checked = true;
			else Circle.Checked = true;

			GapT.Text = Registry.GetStr(Reg, "Gap", "10");
			SWidthT.Text = Registry.GetStr(Reg, "SWidth", "100");
			SHeightT.Text = Registry.GetStr(Reg, "SHeight", "100");
		}

		void SetParameter()
		{
			// Each value is clamped before it is saved. For example, a width of 20000 is stored as
			// 10000, and 5 becomes 10.
			TWidth = GetValue(WidthT.Text, 10, 10000);
			// The "0.#" format keeps one decimal place, so 12.34 is stored as "12.3" while the
			// static keeps 12.34.
			Reg.SetValue("Width", TWidth.ToString("0.#"));
			THeight = GetValue(HeightT.Text, 10, 10000);
			Reg.SetValue("Height", THeight.ToString("0.#"));
			// Circle is the fallback here too, because K stays 0 when neither Square nor Rectangle
			// is checked.
			int K = 0;
			if (Square.Checked) K = 1;
			else if (Rectangle.Checked) K = 2;
			Reg.SetValue("Type", K.ToString());
			IsCircle = K == 0;

			// Gap may be 0, while each size has a minimum of at least 1.
			Gap = GetValue(GapT.Text, 0, 100);
			Reg.SetValue("Gap", Gap.ToString("0.#"));
			SWidth = GetValue(SWidthT.Text, 1, 1000);
			Reg.SetValue("SWidth", SWidth.ToString("0.#"));
			SHeight = GetValue(SHeightT.Text, 1, 1000);
			Reg.SetValue("SHeight", SHeight.ToString("0.#"));		
		}

		/// <summary>
		/// Applies Min with Max first, then Max with Min, so with a range of 1..1000 the value 1500
		/// gives 1000 and -3 gives 1.
		/// </summary>
		float GetValue(string Value, float Min, float Max)
		{
			float Result;
			// This parses through GetFloat, so a comma is read as the decimal point.
			// If the parse fails, Result is 0, which the clamp lifts to Min.
			Result = GetFloat(Value);
			return Math.Max(Min, Math.Min(Max, Result));
		}


		/// <summary>
		/// The square and the circle share the same 70 by 70 box at (50, 120), so the ellipse drawn
		/// is a true circle.
		/// </summary>
		void SPForm_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Graphics G;
			G = e.Graphics;
			G.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
			// The preview is a fixed sketch in pixels and does not scale with the entered sizes.
			if (Square.Checked) G.DrawRectangle(Pens.Black, 50, 120, 70, 70);
			else if (Rectangle.Checked) G.DrawRectangle(Pens.Black, 30, 120, 110, 70);
			else G.DrawEllipse(Pens.Black, 50, 120, 70, 70);
		}

		/// <summary>
		/// CheckedChanged fires for the button that is unchecked and again for the one that is
		/// checked, so this can run twice per switch. It reads only the current Checked states, so
		/// both runs give the same result.
		/// </summary>
		void Type_CheckedChanged(object sender, System.EventArgs e)
		{
			// A circle has a single size, so only the diameter field is shown.
			if (Circle.Checked) {SHeightL.Visible = SHeightT.Visible = false; SWidthL.Text = "Shape Diameter (mm)";}
			else {SHeightL.Visible = SHeightT.Visible = true; SWidthL.Text = "Shape Width (mm)";}
			// Forces SPForm_Paint to run so the preview follows the selected type.
			Invalidate();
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
		/// All three radio buttons sit directly on the form, so they form one exclusive group. Each
		/// one routes CheckedChanged to Type_CheckedChanged, and Paint is routed to SPForm_Paint.
		/// </summary>
		private void InitializeComponent()
		{
			this.OK = new System.Windows.Forms.Button();
			this.Cancel = new System.Windows.Forms.Button();
			this.GapL = new System.Windows.Forms.Label();
			this.GapT = new System.Windows.Forms.TextBox();
			this.Circle = new System.Windows.Forms.RadioButton();
			this.Square = new System.Windows.Forms.RadioButton();
			this.Rectangle = new System.Windows.Forms.RadioButton();
			this.SHeightT = new System.Windows.Forms.TextBox();
			this.SWidthT = new System.Windows.Forms.TextBox();
			this.SHeightL = new System.Windows.Forms.Label();
			this.SWidthL = new System.Windows.Forms.Label();
			this.WidthT = new System.Windows.Forms.TextBox();
			this.WidthL = new System.Windows.Forms.Label();
			this.HeightT = new System.Windows.Forms.TextBox();
			this.HeightL = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// OK
			// 
			this.OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.OK.Location = new System.Drawing.Point(24, 358);
			this.OK.Margin = new System.Windows.Forms.Padding(8, 24, 8, 8);
			this.OK.Name = "OK";
			this.OK.Size = new System.Drawing.Size(112, 56);
			this.OK.TabIndex = 8;
			this.OK.Text = "OK";
			this.OK.UseVisualStyleBackColor = true;
			this.OK.Click += new System.EventHandler(this.OK_Click);
			// 
			// Cancel
			// 
			this.Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Cancel.Location = new System.Drawing.Point(201, 358);
			this.Cancel.Margin = new System.Windows.Forms.Padding(8, 24, 8, 8);
			this.Cancel.Name = "Cancel";
			this.Cancel.Size = new System.Drawing.Size(112, 56);
			this.Cancel.TabIndex = 9;
			this.Cancel.Text = "Cancel";
			this.Cancel.UseVisualStyleBackColor = true;
			this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
			// 
			// GapL
			// 
			this.GapL.Location = new System.Drawing.Point(21, 220);
			this.GapL.Margin = new System.Windows.Forms.Padding(0, 0, 0, 16);
			this.GapL.Name = "GapL";
			this.GapL.Size = new System.Drawing.Size(169, 27);
			this.GapL.TabIndex = 3;
			this.GapL.Text = "Gap (mm)";
			this.GapL.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// GapT
			// 
			this.GapT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.GapT.Location = new System.Drawing.Point(202, 220);
			this.GapT.Margin = new System.Windows.Forms.Padding(0, 0, 0, 16);
			this.GapT.Name = "GapT";
			this.GapT.Size = new System.Drawing.Size(111, 26);
			this.GapT.TabIndex = 5;
			// 
			// Circle
			// 
			this.Circle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.Circle.AutoSize = true;
			this.Circle.Location = new System.Drawing.Point(202, 102);
			this.Circle.Margin = new System.Windows.Forms.Padding(0, 0, 0, 16);
			this.Circle.Name = "Circle";
			this.Circle.Size = new System.Drawing.Size(66, 24);
			this.Circle.TabIndex = 2;
			this.Circle.TabStop = true;
			this.Circle.Text = "Circle";
			this.Circle.UseVisualStyleBackColor = true;
			this.Circle.CheckedChanged += new System.EventHandler(this.Type_CheckedChanged);
			// 
			// Square
			// 
			this.Square.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.Square.AutoSize = true;
			this.Square.Location = new System.Drawing.Point(202, 140);
			this.Square.Margin = new System.Windows.Forms.Padding(0, 0, 0, 16);
			this.Square.Name = "Square";
			this.Square.Size = new System.Drawing.Size(79, 24);
			this.Square.TabIndex = 3;
			this.Square.TabStop = true;
			this.Square.Text = "Square";
			this.Square.UseVisualStyleBackColor = true;
			this.Square.CheckedChanged += new System.EventHandler(this.Type_CheckedChanged);
			// 
			// Rectangle
			// 
			this.Rectangle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.Rectangle.AutoSize = true;
			this.Rectangle.Location = new System.Drawing.Point(202, 178);
			this.Rectangle.Margin = new System.Windows.Forms.Padding(0, 0, 0, 16);
			this.Rectangle.Name = "Rectangle";
			this.Rectangle.Size = new System.Drawing.Size(100, 24);
			this.Rectangle.TabIndex = 4;
			this.Rectangle.TabStop = true;
			this.Rectangle.Text = "Rectangle";
			this.Rectangle.UseVisualStyleBackColor = true;
			this.Rectangle.CheckedChanged += new System.EventHandler(this.Type_CheckedChanged);
			// 
			// SHeightT
			// 
			this.SHeightT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.SHeightT.Location = new System.Drawing.Point(202, 304);
			this.SHeightT.Margin = new System.Windows.Forms.Padding(0, 0, 0, 16);
			this.SHeightT.Name = "SHeightT";
			this.SHeightT.Size = new System.Drawing.Size(111, 26);
			this.SHeightT.TabIndex = 7;
			// 
			// SWidthT
			// 
			this.SWidthT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.SWidthT.Location = new System.Drawing.Point(202, 262);
			this.SWidthT.Margin = new System.Windows.Forms.Padding(0, 0, 0, 16);
			this.SWidthT.Name = "SWidthT";
			this.SWidthT.Size = new System.Drawing.Size(111, 26);
			this.SWidthT.TabIndex = 6;
			// 
			// SHeightL
			// 
			this.SHeightL.Location = new System.Drawing.Point(21, 304);
			this.SHeightL.Margin = new System.Windows.Forms.Padding(0, 0, 0, 16);
			this.SHeightL.Name = "SHeightL";
			this.SHeightL.Size = new System.Drawing.Size(169, 27);
			this.SHeightL.TabIndex = 52;
			this.SHeightL.Text = "Shape Height (mm)";
			this.SHeightL.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// SWidthL
			// 
			this.SWidthL.Location = new System.Drawing.Point(21, 262);
			this.SWidthL.Margin = new System.Windows.Forms.Padding(0, 0, 0, 16);
			this.SWidthL.Name = "SWidthL";
			this.SWidthL.Size = new System.Drawing.Size(173, 27);
			this.SWidthL.TabIndex = 51;
			this.SWidthL.Text = "Shape Width (mm)";
			this.SWidthL.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// WidthT
			// 
			this.WidthT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.WidthT.Location = new System.Drawing.Point(202, 16);
			this.WidthT.Margin = new System.Windows.Forms.Padding(0, 0, 0, 16);
			this.WidthT.Name = "WidthT";
			this.WidthT.Size = new System.Drawing.Size(111, 26);
			this.WidthT.TabIndex = 0;
			// 
			// WidthL
			// 
			this.WidthL.Location = new System.Drawing.Point(21, 16);
			this.WidthL.Margin = new System.Windows.Forms.Padding(0, 0, 0, 16);
			this.WidthL.Name = "WidthL";
			this.WidthL.Size = new System.Drawing.Size(169, 27);
			this.WidthL.TabIndex = 54;
			this.WidthL.Text = "Width (mm)";
			this.WidthL.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// HeightT
			// 
			this.HeightT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.HeightT.Location = new System.Drawing.Point(202, 58);
			this.HeightT.Margin = new System.Windows.Forms.Padding(0, 0, 0, 16);
			this.HeightT.Name = "HeightT";
			this.HeightT.Size = new System.Drawing.Size(111, 26);
			this.HeightT.TabIndex = 1;
			// 
			// HeightL
			// 
			this.HeightL.Location = new System.Drawing.Point(21, 58);
			this.HeightL.Margin = new System.Windows.Forms.Padding(0, 0, 0, 16);
			this.HeightL.Name = "HeightL";
			this.HeightL.Size = new System.Drawing.Size(169, 27);
			this.HeightL.TabIndex = 56;
			this.HeightL.Text = "Height (mm)";
			this.HeightL.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// SPForm
			// 
			this.AcceptButton = this.OK;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.Cancel;
			this.ClientSize = new System.Drawing.Size(337, 434);
			this.Controls.Add(this.HeightT);
			this.Controls.Add(this.HeightL);
			this.Controls.Add(this.WidthT);
			this.Controls.Add(this.WidthL);
			this.Controls.Add(this.SHeightT);
			this.Controls.Add(this.SWidthT);
			this.Controls.Add(this.SHeightL);
			this.Controls.Add(this.SWidthL);
			this.Controls.Add(this.Rectangle);
			this.Controls.Add(this.Square);
			this.Controls.Add(this.Circle);
			this.Controls.Add(this.GapT);
			this.Controls.Add(this.GapL);
			this.Controls.Add(this.Cancel);
			this.Controls.Add(this.OK);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SPForm";
			this.Padding = new System.Windows.Forms.Padding(16);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Design Form";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.DXFForm_Load);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.SPForm_Paint);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
