namespace GalneVia
{
    partial class DXFForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ZUpL = new System.Windows.Forms.Label();
            this.ZUpT = new System.Windows.Forms.TextBox();
            this.ZDownT = new System.Windows.Forms.TextBox();
            this.ZDownL = new System.Windows.Forms.Label();
            this.ZDownStepT = new System.Windows.Forms.TextBox();
            this.ZDownStepL = new System.Windows.Forms.Label();
            this.FeedT = new System.Windows.Forms.TextBox();
            this.OK = new System.Windows.Forms.Button();
            this.Cancel = new System.Windows.Forms.Button();
            this.FeedL = new System.Windows.Forms.Label();
            this.SpindleL = new System.Windows.Forms.Label();
            this.SpindleT = new System.Windows.Forms.TextBox();
            this.OffsetL = new System.Windows.Forms.Label();
            this.OffsetT = new System.Windows.Forms.TextBox();
            this.PolishDT = new System.Windows.Forms.TextBox();
            this.PolishDL = new System.Windows.Forms.Label();
            this.BladeDT = new System.Windows.Forms.TextBox();
            this.BladeDL = new System.Windows.Forms.Label();
            this.PolishFT = new System.Windows.Forms.TextBox();
            this.PolishFL = new System.Windows.Forms.Label();
            this.SpindleT2 = new System.Windows.Forms.TextBox();
            this.SpindleL2 = new System.Windows.Forms.Label();
            this.FeedT2 = new System.Windows.Forms.TextBox();
            this.FeedL2 = new System.Windows.Forms.Label();
            this.FeedComboL = new System.Windows.Forms.Label();
            this.FeedCombo = new System.Windows.Forms.ComboBox();
            this.GapCombo = new System.Windows.Forms.ComboBox();
            this.GapComboL = new System.Windows.Forms.Label();
            this.WidthT = new System.Windows.Forms.TextBox();
            this.WidthL = new System.Windows.Forms.Label();
            this.HeightT = new System.Windows.Forms.TextBox();
            this.HeightL = new System.Windows.Forms.Label();
            this.DistanceT = new System.Windows.Forms.TextBox();
            this.DistanceL = new System.Windows.Forms.Label();
            this.RadiusT = new System.Windows.Forms.TextBox();
            this.RadiusL = new System.Windows.Forms.Label();
            this.StepT = new System.Windows.Forms.TextBox();
            this.StepL = new System.Windows.Forms.Label();
            this.LengthT = new System.Windows.Forms.TextBox();
            this.LengthL = new System.Windows.Forms.Label();
            this.T1T = new System.Windows.Forms.TextBox();
            this.T1L = new System.Windows.Forms.Label();
            this.T2T = new System.Windows.Forms.TextBox();
            this.T2L = new System.Windows.Forms.Label();
            this.G1 = new System.Windows.Forms.GroupBox();
            this.G2 = new System.Windows.Forms.GroupBox();
            this.ThicknessT = new System.Windows.Forms.TextBox();
            this.ThicknessL = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // ZUpL
            // 
            this.ZUpL.Location = new System.Drawing.Point(12, 12);
            this.ZUpL.Name = "ZUpL";
            this.ZUpL.Size = new System.Drawing.Size(108, 27);
            this.ZUpL.TabIndex = 0;
            this.ZUpL.Text = "Z Up (mm)";
            this.ZUpL.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ZUpL.Visible = false;
            // 
            // ZUpT
            // 
            this.ZUpT.Location = new System.Drawing.Point(145, 16);
            this.ZUpT.Name = "ZUpT";
            this.ZUpT.Size = new System.Drawing.Size(82, 22);
            this.ZUpT.TabIndex = 1;
            this.ZUpT.Visible = false;
            this.ZUpT.Validating += new System.ComponentModel.CancelEventHandler(this.Text_Validating);
            // 
            // ZDownT
            // 
            this.ZDownT.Location = new System.Drawing.Point(145, 42);
            this.ZDownT.Name = "ZDownT";
            this.ZDownT.Size = new System.Drawing.Size(82, 22);
            this.ZDownT.TabIndex = 3;
            this.ZDownT.Visible = false;
            this.ZDownT.Validating += new System.ComponentModel.CancelEventHandler(this.Text_Validating);
            // 
            // ZDownL
            // 
            this.ZDownL.Location = new System.Drawing.Point(12, 38);
            this.ZDownL.Name = "ZDownL";
            this.ZDownL.Size = new System.Drawing.Size(108, 27);
            this.ZDownL.TabIndex = 2;
            this.ZDownL.Text = "Z Down (mm)";
            this.ZDownL.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ZDownL.Visible = false;
            // 
            // ZDownStepT
            // 
            this.ZDownStepT.Location = new System.Drawing.Point(145, 79);
            this.ZDownStepT.Name = "ZDownStepT";
            this.ZDownStepT.Size = new System.Drawing.Size(82, 22);
            this.ZDownStepT.TabIndex = 5;
            this.ZDownStepT.Visible = false;
            this.ZDownStepT.Validating += new System.ComponentModel.CancelEventHandler(this.Text_Validating);
            // 
            // ZDownStepL
            // 
            this.ZDownStepL.Location = new System.Drawing.Point(12, 75);
            this.ZDownStepL.Name = "ZDownStepL";
            this.ZDownStepL.Size = new System.Drawing.Size(108, 27);
            this.ZDownStepL.TabIndex = 4;
            this.ZDownStepL.Text = "Z Down Step (mm)";
            this.ZDownStepL.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ZDownStepL.Visible = false;
            // 
            // FeedT
            // 
            this.FeedT.Location = new System.Drawing.Point(145, 243);
            this.FeedT.Name = "FeedT";
            this.FeedT.Size = new System.Drawing.Size(82, 22);
            this.FeedT.TabIndex = 13;
            this.FeedT.Visible = false;
            this.FeedT.Validating += new System.ComponentModel.CancelEventHandler(this.Text_Validating);
            // 
            // OK
            // 
            this.OK.Location = new System.Drawing.Point(15, 345);
            this.OK.Name = "OK";
            this.OK.Size = new System.Drawing.Size(62, 50);
            this.OK.TabIndex = 16;
            this.OK.Text = "OK";
            this.OK.UseVisualStyleBackColor = true;
            this.OK.Click += new System.EventHandler(this.OK_Click);
            // 
            // Cancel
            // 
            this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel.Location = new System.Drawing.Point(168, 345);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new System.Drawing.Size(62, 50);
            this.Cancel.TabIndex = 17;
            this.Cancel.Text = "Cancel";
            this.Cancel.UseVisualStyleBackColor = true;
            this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // FeedL
            // 
            this.FeedL.Location = new System.Drawing.Point(12, 239);
            this.FeedL.Name = "FeedL";
            this.FeedL.Size = new System.Drawing.Size(108, 27);
            this.FeedL.TabIndex = 12;
            this.FeedL.Text = "Feed (mm/s)";
            this.FeedL.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.FeedL.Visible = false;
            // 
            // SpindleL
            // 
            this.SpindleL.Location = new System.Drawing.Point(12, 266);
            this.SpindleL.Name = "SpindleL";
            this.SpindleL.Size = new System.Drawing.Size(127, 27);
            this.SpindleL.TabIndex = 14;
            this.SpindleL.Text = "Spindle Speed  (rpm)";
            this.SpindleL.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.SpindleL.Visible = false;
            // 
            // SpindleT
            // 
            this.SpindleT.Location = new System.Drawing.Point(145, 269);
            this.SpindleT.Name = "SpindleT";
            this.SpindleT.Size = new System.Drawing.Size(82, 22);
            this.SpindleT.TabIndex = 15;
            this.SpindleT.Visible = false;
            // 
            // OffsetL
            // 
            this.OffsetL.Location = new System.Drawing.Point(12, 213);
            this.OffsetL.Name = "OffsetL";
            this.OffsetL.Size = new System.Drawing.Size(108, 27);
            this.OffsetL.TabIndex = 10;
            this.OffsetL.Text = "Offset (mm)";
            this.OffsetL.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.OffsetL.Visible = false;
            // 
            // OffsetT
            // 
            this.OffsetT.Location = new System.Drawing.Point(145, 217);
            this.OffsetT.Name = "OffsetT";
            this.OffsetT.Size = new System.Drawing.Size(82, 22);
            this.OffsetT.TabIndex = 11;
            this.OffsetT.Visible = false;
            // 
            // PolishDT
            // 
            this.PolishDT.Location = new System.Drawing.Point(145, 142);
            this.PolishDT.Name = "PolishDT";
            this.PolishDT.Size = new System.Drawing.Size(82, 22);
            this.PolishDT.TabIndex = 9;
            this.PolishDT.Visible = false;
            // 
            // PolishDL
            // 
            this.PolishDL.Location = new System.Drawing.Point(12, 138);
            this.PolishDL.Name = "PolishDL";
            this.PolishDL.Size = new System.Drawing.Size(108, 27);
            this.PolishDL.TabIndex = 8;
            this.PolishDL.Text = "Polish Diameter (mm)";
            this.PolishDL.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.PolishDL.Visible = false;
            // 
            // BladeDT
            // 
            this.BladeDT.Location = new System.Drawing.Point(145, 116);
            this.BladeDT.Name = "BladeDT";
            this.BladeDT.Size = new System.Drawing.Size(82, 22);
            this.BladeDT.TabIndex = 7;
            this.BladeDT.Visible = false;
            // 
            // BladeDL
            // 
            this.BladeDL.Location = new System.Drawing.Point(12, 112);
            this.BladeDL.Name = "BladeDL";
            this.BladeDL.Size = new System.Drawing.Size(108, 27);
            this.BladeDL.TabIndex = 6;
            this.BladeDL.Text = "Blade Diameter (mm)";
            this.BladeDL.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.BladeDL.Visible = false;
            // 
            // PolishFT
            // 
            this.PolishFT.Location = new System.Drawing.Point(145, 168);
            this.PolishFT.Name = "PolishFT";
            this.PolishFT.Size = new System.Drawing.Size(82, 22);
            this.PolishFT.TabIndex = 19;
            this.PolishFT.Visible = false;
            // 
            // PolishFL
            // 
            this.PolishFL.Location = new System.Drawing.Point(12, 164);
            this.PolishFL.Name = "PolishFL";
            this.PolishFL.Size = new System.Drawing.Size(108, 27);
            this.PolishFL.TabIndex = 18;
            this.PolishFL.Text = "Polish Factor (%)";
            this.PolishFL.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.PolishFL.Visible = false;
            // 
            // SpindleT2
            // 
            this.SpindleT2.Location = new System.Drawing.Point(145, 321);
            this.SpindleT2.Name = "SpindleT2";
            this.SpindleT2.Size = new System.Drawing.Size(82, 22);
            this.SpindleT2.TabIndex = 23;
            this.SpindleT2.Visible = false;
            // 
            // SpindleL2
            // 
            this.SpindleL2.Location = new System.Drawing.Point(12, 318);
            this.SpindleL2.Name = "SpindleL2";
            this.SpindleL2.Size = new System.Drawing.Size(127, 27);
            this.SpindleL2.TabIndex = 22;
            this.SpindleL2.Text = "Spindle Speed (rpm)";
            this.SpindleL2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.SpindleL2.Visible = false;
            // 
            // FeedT2
            // 
            this.FeedT2.Location = new System.Drawing.Point(145, 295);
            this.FeedT2.Name = "FeedT2";
            this.FeedT2.Size = new System.Drawing.Size(82, 22);
            this.FeedT2.TabIndex = 21;
            this.FeedT2.Visible = false;
            // 
            // FeedL2
            // 
            this.FeedL2.Location = new System.Drawing.Point(12, 291);
            this.FeedL2.Name = "FeedL2";
            this.FeedL2.Size = new System.Drawing.Size(108, 27);
            this.FeedL2.TabIndex = 20;
            this.FeedL2.Text = "Feed (mm/s)";
            this.FeedL2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.FeedL2.Visible = false;
            // 
            // FeedComboL
            // 
            this.FeedComboL.Location = new System.Drawing.Point(278, 41);
            this.FeedComboL.Name = "FeedComboL";
            this.FeedComboL.Size = new System.Drawing.Size(108, 27);
            this.FeedComboL.TabIndex = 24;
            this.FeedComboL.Text = "Feed";
            this.FeedComboL.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.FeedComboL.Visible = false;
            // 
            // FeedCombo
            // 
            this.FeedCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.FeedCombo.FormattingEnabled = true;
            this.FeedCombo.Items.AddRange(new object[] {
            "High",
            "Normal",
            "Low"});
            this.FeedCombo.Location = new System.Drawing.Point(407, 42);
            this.FeedCombo.Name = "FeedCombo";
            this.FeedCombo.Size = new System.Drawing.Size(94, 24);
            this.FeedCombo.TabIndex = 25;
            this.FeedCombo.Visible = false;
            // 
            // GapCombo
            // 
            this.GapCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.GapCombo.FormattingEnabled = true;
            this.GapCombo.Items.AddRange(new object[] {
            "Long",
            "Medium",
            "Short"});
            this.GapCombo.Location = new System.Drawing.Point(407, 81);
            this.GapCombo.Name = "GapCombo";
            this.GapCombo.Size = new System.Drawing.Size(94, 24);
            this.GapCombo.TabIndex = 27;
            this.GapCombo.Visible = false;
            // 
            // GapComboL
            // 
            this.GapComboL.Location = new System.Drawing.Point(278, 80);
            this.GapComboL.Name = "GapComboL";
            this.GapComboL.Size = new System.Drawing.Size(108, 27);
            this.GapComboL.TabIndex = 26;
            this.GapComboL.Text = "Gap";
            this.GapComboL.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.GapComboL.Visible = false;
            // 
            // WidthT
            // 
            this.WidthT.Location = new System.Drawing.Point(419, 190);
            this.WidthT.Name = "WidthT";
            this.WidthT.Size = new System.Drawing.Size(82, 22);
            this.WidthT.TabIndex = 29;
            this.WidthT.Visible = false;
            // 
            // WidthL
            // 
            this.WidthL.Location = new System.Drawing.Point(233, 186);
            this.WidthL.Name = "WidthL";
            this.WidthL.Size = new System.Drawing.Size(161, 27);
            this.WidthL.TabIndex = 28;
            this.WidthL.Text = "Width (mm)";
            this.WidthL.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.WidthL.Visible = false;
            // 
            // HeightT
            // 
            this.HeightT.Location = new System.Drawing.Point(419, 243);
            this.HeightT.Name = "HeightT";
            this.HeightT.Size = new System.Drawing.Size(82, 22);
            this.HeightT.TabIndex = 31;
            this.HeightT.Visible = false;
            // 
            // HeightL
            // 
            this.HeightL.Location = new System.Drawing.Point(233, 239);
            this.HeightL.Name = "HeightL";
            this.HeightL.Size = new System.Drawing.Size(161, 27);
            this.HeightL.TabIndex = 30;
            this.HeightL.Text = "Height (mm)";
            this.HeightL.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.HeightL.Visible = false;
            // 
            // DistanceT
            // 
            this.DistanceT.Location = new System.Drawing.Point(419, 291);
            this.DistanceT.Name = "DistanceT";
            this.DistanceT.Size = new System.Drawing.Size(82, 22);
            this.DistanceT.TabIndex = 33;
            this.DistanceT.Visible = false;
            // 
            // DistanceL
            // 
            this.DistanceL.Location = new System.Drawing.Point(233, 287);
            this.DistanceL.Name = "DistanceL";
            this.DistanceL.Size = new System.Drawing.Size(161, 27);
            this.DistanceL.TabIndex = 32;
            this.DistanceL.Text = "Distance (mm)";
            this.DistanceL.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.DistanceL.Visible = false;
            // 
            // RadiusT
            // 
            this.RadiusT.Location = new System.Drawing.Point(419, 321);
            this.RadiusT.Name = "RadiusT";
            this.RadiusT.Size = new System.Drawing.Size(82, 22);
            this.RadiusT.TabIndex = 35;
            this.RadiusT.Visible = false;
            // 
            // RadiusL
            // 
            this.RadiusL.Location = new System.Drawing.Point(236, 321);
            this.RadiusL.Name = "RadiusL";
            this.RadiusL.Size = new System.Drawing.Size(161, 27);
            this.RadiusL.TabIndex = 34;
            this.RadiusL.Text = "Radius (mm)";
            this.RadiusL.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.RadiusL.Visible = false;
            // 
            // StepT
            // 
            this.StepT.Location = new System.Drawing.Point(419, 117);
            this.StepT.Name = "StepT";
            this.StepT.Size = new System.Drawing.Size(82, 22);
            this.StepT.TabIndex = 37;
            this.StepT.Visible = false;
            // 
            // StepL
            // 
            this.StepL.Location = new System.Drawing.Point(286, 113);
            this.StepL.Name = "StepL";
            this.StepL.Size = new System.Drawing.Size(108, 27);
            this.StepL.TabIndex = 36;
            this.StepL.Text = "Step (mm)";
            this.StepL.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.StepL.Visible = false;
            // 
            // LengthT
            // 
            this.LengthT.Location = new System.Drawing.Point(419, 145);
            this.LengthT.Name = "LengthT";
            this.LengthT.Size = new System.Drawing.Size(82, 22);
            this.LengthT.TabIndex = 39;
            this.LengthT.Visible = false;
            // 
            // LengthL
            // 
            this.LengthL.Location = new System.Drawing.Point(286, 141);
            this.LengthL.Name = "LengthL";
            this.LengthL.Size = new System.Drawing.Size(108, 27);
            this.LengthL.TabIndex = 38;
            this.LengthL.Text = "Length (mm)";
            this.LengthL.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.LengthL.Visible = false;
            // 
            // T1T
            // 
            this.T1T.Location = new System.Drawing.Point(419, 349);
            this.T1T.Name = "T1T";
            this.T1T.Size = new System.Drawing.Size(82, 22);
            this.T1T.TabIndex = 5;
            this.T1T.Visible = false;
            // 
            // T1L
            // 
            this.T1L.Location = new System.Drawing.Point(236, 347);
            this.T1L.Name = "T1L";
            this.T1L.Size = new System.Drawing.Size(161, 27);
            this.T1L.TabIndex = 4;
            this.T1L.Text = "Stoning Tool";
            this.T1L.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.T1L.Visible = false;
            // 
            // T2T
            // 
            this.T2T.Location = new System.Drawing.Point(419, 373);
            this.T2T.Name = "T2T";
            this.T2T.Size = new System.Drawing.Size(82, 22);
            this.T2T.TabIndex = 7;
            this.T2T.Visible = false;
            // 
            // T2L
            // 
            this.T2L.Location = new System.Drawing.Point(236, 371);
            this.T2L.Name = "T2L";
            this.T2L.Size = new System.Drawing.Size(161, 27);
            this.T2L.TabIndex = 6;
            this.T2L.Text = "Polish Tool";
            this.T2L.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.T2L.Visible = false;
            // 
            // G1
            // 
            this.G1.Location = new System.Drawing.Point(567, 75);
            this.G1.Name = "G1";
            this.G1.Size = new System.Drawing.Size(200, 100);
            this.G1.TabIndex = 40;
            this.G1.TabStop = false;
            this.G1.Text = "Group 1";
            this.G1.Visible = false;
            // 
            // G2
            // 
            this.G2.Location = new System.Drawing.Point(567, 239);
            this.G2.Name = "G2";
            this.G2.Size = new System.Drawing.Size(190, 106);
            this.G2.TabIndex = 41;
            this.G2.TabStop = false;
            this.G2.Text = "Group 2";
            this.G2.Visible = false;
            // 
            // ThicknessT
            // 
            this.ThicknessT.Location = new System.Drawing.Point(419, 168);
            this.ThicknessT.Name = "ThicknessT";
            this.ThicknessT.Size = new System.Drawing.Size(82, 22);
            this.ThicknessT.TabIndex = 43;
            this.ThicknessT.Visible = false;
            // 
            // ThicknessL
            // 
            this.ThicknessL.Location = new System.Drawing.Point(286, 164);
            this.ThicknessL.Name = "ThicknessL";
            this.ThicknessL.Size = new System.Drawing.Size(108, 27);
            this.ThicknessL.TabIndex = 42;
            this.ThicknessL.Text = "Thickness (mm)";
            this.ThicknessL.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ThicknessL.Visible = false;
            // 
            // DXFForm
            // 
            this.AcceptButton = this.OK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.Cancel;
            this.ClientSize = new System.Drawing.Size(887, 606);
            this.Controls.Add(this.ThicknessT);
            this.Controls.Add(this.ThicknessL);
            this.Controls.Add(this.T2T);
            this.Controls.Add(this.T2L);
            this.Controls.Add(this.T1T);
            this.Controls.Add(this.T1L);
            this.Controls.Add(this.LengthT);
            this.Controls.Add(this.LengthL);
            this.Controls.Add(this.StepT);
            this.Controls.Add(this.StepL);
            this.Controls.Add(this.RadiusT);
            this.Controls.Add(this.RadiusL);
            this.Controls.Add(this.DistanceT);
            this.Controls.Add(this.DistanceL);
            this.Controls.Add(this.HeightT);
            this.Controls.Add(this.HeightL);
            this.Controls.Add(this.WidthT);
            this.Controls.Add(this.WidthL);
            this.Controls.Add(this.GapCombo);
            this.Controls.Add(this.GapComboL);
            this.Controls.Add(this.FeedCombo);
            this.Controls.Add(this.FeedComboL);
            this.Controls.Add(this.SpindleT2);
            this.Controls.Add(this.SpindleL2);
            this.Controls.Add(this.FeedT2);
            this.Controls.Add(this.FeedL2);
            this.Controls.Add(this.PolishFT);
            this.Controls.Add(this.PolishFL);
            this.Controls.Add(this.BladeDT);
            this.Controls.Add(this.BladeDL);
            this.Controls.Add(this.PolishDT);
            this.Controls.Add(this.PolishDL);
            this.Controls.Add(this.OffsetT);
            this.Controls.Add(this.OffsetL);
            this.Controls.Add(this.SpindleT);
            this.Controls.Add(this.SpindleL);
            this.Controls.Add(this.Cancel);
            this.Controls.Add(this.OK);
            this.Controls.Add(this.FeedT);
            this.Controls.Add(this.FeedL);
            this.Controls.Add(this.ZDownStepT);
            this.Controls.Add(this.ZDownStepL);
            this.Controls.Add(this.ZDownT);
            this.Controls.Add(this.ZDownL);
            this.Controls.Add(this.ZUpT);
            this.Controls.Add(this.ZUpL);
            this.Controls.Add(this.G2);
            this.Controls.Add(this.G1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DXFForm";
            this.Opacity = 0;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "DXF";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.DXFForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label ZUpL;
        private System.Windows.Forms.TextBox ZUpT;
        private System.Windows.Forms.TextBox ZDownT;
        private System.Windows.Forms.Label ZDownL;
        private System.Windows.Forms.TextBox ZDownStepT;
        private System.Windows.Forms.Label ZDownStepL;
        private System.Windows.Forms.TextBox FeedT;
        private System.Windows.Forms.Button OK;
        private System.Windows.Forms.Button Cancel;
        private System.Windows.Forms.Label FeedL;
        private System.Windows.Forms.Label SpindleL;
        private System.Windows.Forms.TextBox SpindleT;
        private System.Windows.Forms.Label OffsetL;
        private System.Windows.Forms.TextBox OffsetT;
        private System.Windows.Forms.TextBox PolishDT;
        private System.Windows.Forms.Label PolishDL;
        private System.Windows.Forms.TextBox BladeDT;
        private System.Windows.Forms.Label BladeDL;
        private System.Windows.Forms.TextBox PolishFT;
        private System.Windows.Forms.Label PolishFL;
        private System.Windows.Forms.TextBox SpindleT2;
        private System.Windows.Forms.Label SpindleL2;
        private System.Windows.Forms.TextBox FeedT2;
        private System.Windows.Forms.Label FeedL2;
        private System.Windows.Forms.Label FeedComboL;
        private System.Windows.Forms.ComboBox FeedCombo;
        private System.Windows.Forms.ComboBox GapCombo;
        private System.Windows.Forms.Label GapComboL;
        private System.Windows.Forms.TextBox WidthT;
        private System.Windows.Forms.Label WidthL;
        private System.Windows.Forms.TextBox HeightT;
        private System.Windows.Forms.Label HeightL;
        private System.Windows.Forms.TextBox DistanceT;
        private System.Windows.Forms.Label DistanceL;
        private System.Windows.Forms.TextBox RadiusT;
        private System.Windows.Forms.Label RadiusL;
        private System.Windows.Forms.TextBox StepT;
        private System.Windows.Forms.Label StepL;
        private System.Windows.Forms.TextBox LengthT;
        private System.Windows.Forms.Label LengthL;
        private System.Windows.Forms.TextBox T1T;
        private System.Windows.Forms.Label T1L;
        private System.Windows.Forms.TextBox T2T;
        private System.Windows.Forms.Label T2L;
        private System.Windows.Forms.GroupBox G1;
        private System.Windows.Forms.GroupBox G2;
        private System.Windows.Forms.TextBox ThicknessT;
        private System.Windows.Forms.Label ThicknessL;
    }
}
