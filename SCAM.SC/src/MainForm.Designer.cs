namespace SCAM.SC {
    partial class MainForm {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose ( bool disposing ) {
            if ( disposing && components != null ) {
                components.Dispose ();
            }
            base.Dispose ( disposing );
        }

        #region Windows Form Designer generated code

        private void InitializeComponent () {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.MainToolBar = new System.Windows.Forms.ToolStrip();
            this.TBQuadrilateral = new System.Windows.Forms.ToolStripButton();
            this.TBPolygonal = new System.Windows.Forms.ToolStripButton();
            this.TBCircle = new System.Windows.Forms.ToolStripButton();
            this.TBArc = new System.Windows.Forms.ToolStripButton();
            this.TBNet = new System.Windows.Forms.ToolStripButton();
            this.TBS1 = new System.Windows.Forms.ToolStripSeparator();
            this.TBExport = new System.Windows.Forms.ToolStripButton();
            this.TBSizeL = new System.Windows.Forms.ToolStripLabel();
            this.TBSizeT = new System.Windows.Forms.ToolStripLabel();
            this.ShapeGroup = new System.Windows.Forms.GroupBox();
            this.PanelCircle = new System.Windows.Forms.Panel();
            this.ICircleVEntry = new MelneNex.Controls.InputWUD();
            this.ICircleCircl = new MelneNex.Controls.BrinetoCheckBox();
            this.ICircleVRotation = new MelneNex.Controls.InputWUD();
            this.ICircleHRadius = new MelneNex.Controls.InputWUD();
            this.ICircleVRadius = new MelneNex.Controls.InputWUD();
            this.PanelArc = new System.Windows.Forms.Panel();
            this.IArcSmallRadius = new MelneNex.Controls.InputWUD();
            this.IArcArcSize = new MelneNex.Controls.InputWUD();
            this.IArcRotation = new MelneNex.Controls.InputWUD();
            this.IArcBigRadius = new MelneNex.Controls.InputWUD();
            this.IArcSliceCount = new MelneNex.Controls.InputWUD();
            this.PanelQuadrilateral = new System.Windows.Forms.Panel();
            this.IQuadrilateralTrapezius = new MelneNex.Controls.BrinetoCheckBox();
            this.IQuadrilateralSLength = new MelneNex.Controls.InputWUD();
            this.IQuadrilateralLLength = new MelneNex.Controls.InputWUD();
            this.IQuadrilateralBLength = new MelneNex.Controls.InputWUD();
            this.IQuadrilateralRotation = new MelneNex.Controls.InputWUD();
            this.IQuadrilateralAngle = new MelneNex.Controls.InputWUD();
            this.PanelPolygonal = new System.Windows.Forms.Panel();
            this.IPolygonalSideLength = new MelneNex.Controls.InputWUD();
            this.IPolygonalRotatıon = new MelneNex.Controls.InputWUD();
            this.IPolygonalRadius = new MelneNex.Controls.InputWUD();
            this.IPolygonalSideCount = new MelneNex.Controls.InputWUD();
            this.PanelNet = new System.Windows.Forms.Panel();
            this.INetStartLength = new MelneNex.Controls.InputWUD();
            this.INetY = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.INetX = new System.Windows.Forms.DataGridView();
            this.Length = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Count = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BaseGroup = new System.Windows.Forms.GroupBox();
            this.ISawThickness = new MelneNex.Controls.InputWUD();
            this.IGDVelocity = new MelneNex.Controls.InputWUD();
            this.CWButton = new System.Windows.Forms.RadioButton();
            this.CCWButton = new System.Windows.Forms.RadioButton();
            this.ICVelocity = new MelneNex.Controls.InputWUD();
            this.IDepthStep = new MelneNex.Controls.InputWUD();
            this.IDepth = new MelneNex.Controls.InputWUD();
            this.IStartPoint = new System.Windows.Forms.Panel();
            this.RightDown = new System.Windows.Forms.RadioButton();
            this.RightUp = new System.Windows.Forms.RadioButton();
            this.LeftDown = new System.Windows.Forms.RadioButton();
            this.LeftUp = new System.Windows.Forms.RadioButton();
            this.IBevelAngle = new MelneNex.Controls.InputWUD();
            this.LeftPanel = new System.Windows.Forms.Panel();
            this.PB = new System.Windows.Forms.PictureBox();
            this.SaveFile = new System.Windows.Forms.SaveFileDialog();
            this.MainToolBar.SuspendLayout();
            this.ShapeGroup.SuspendLayout();
            this.PanelCircle.SuspendLayout();
            this.PanelArc.SuspendLayout();
            this.PanelQuadrilateral.SuspendLayout();
            this.PanelPolygonal.SuspendLayout();
            this.PanelNet.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.INetY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.INetX)).BeginInit();
            this.BaseGroup.SuspendLayout();
            this.IStartPoint.SuspendLayout();
            this.LeftPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PB)).BeginInit();
            this.SuspendLayout();
            // 
            // MainToolBar
            // 
            this.MainToolBar.GripMargin = new System.Windows.Forms.Padding(0);
            this.MainToolBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.MainToolBar.ImageScalingSize = new System.Drawing.Size(40, 40);
            this.MainToolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.TBQuadrilateral,
            this.TBPolygonal,
            this.TBCircle,
            this.TBArc,
            this.TBNet,
            this.TBS1,
            this.TBExport,
            this.TBSizeL,
            this.TBSizeT});
            this.MainToolBar.Location = new System.Drawing.Point(0, 0);
            this.MainToolBar.Name = "MainToolBar";
            this.MainToolBar.Padding = new System.Windows.Forms.Padding(4, 4, 4, 0);
            this.MainToolBar.Size = new System.Drawing.Size(1184, 56);
            this.MainToolBar.TabIndex = 11;
            this.MainToolBar.Text = "toolStrip3";
            // 
            // TBQuadrilateral
            // 
            this.TBQuadrilateral.Image = global::SCAM.SC.Properties.Resources.Rectangle;
            this.TBQuadrilateral.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.TBQuadrilateral.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.TBQuadrilateral.Margin = new System.Windows.Forms.Padding(4);
            this.TBQuadrilateral.Name = "TBQuadrilateral";
            this.TBQuadrilateral.Size = new System.Drawing.Size(119, 44);
            this.TBQuadrilateral.Tag = "0";
            this.TBQuadrilateral.Text = "Quadrilateral";
            this.TBQuadrilateral.CheckedChanged += new System.EventHandler(this.Shape_CheckedChanged);
            // 
            // TBPolygonal
            // 
            this.TBPolygonal.Image = global::SCAM.SC.Properties.Resources.Polygon;
            this.TBPolygonal.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.TBPolygonal.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.TBPolygonal.Margin = new System.Windows.Forms.Padding(4);
            this.TBPolygonal.Name = "TBPolygonal";
            this.TBPolygonal.Size = new System.Drawing.Size(95, 44);
            this.TBPolygonal.Tag = "2";
            this.TBPolygonal.Text = "Polygon";
            this.TBPolygonal.CheckedChanged += new System.EventHandler(this.Shape_CheckedChanged);
            // 
            // TBCircle
            // 
            this.TBCircle.Image = global::SCAM.SC.Properties.Resources.Ellipse;
            this.TBCircle.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.TBCircle.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.TBCircle.Margin = new System.Windows.Forms.Padding(4);
            this.TBCircle.Name = "TBCircle";
            this.TBCircle.Size = new System.Drawing.Size(84, 44);
            this.TBCircle.Tag = "1";
            this.TBCircle.Text = "Ellipse";
            this.TBCircle.CheckedChanged += new System.EventHandler(this.Shape_CheckedChanged);
            // 
            // TBArc
            // 
            this.TBArc.Image = global::SCAM.SC.Properties.Resources.Arc;
            this.TBArc.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.TBArc.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.TBArc.Margin = new System.Windows.Forms.Padding(4);
            this.TBArc.Name = "TBArc";
            this.TBArc.Size = new System.Drawing.Size(69, 44);
            this.TBArc.Tag = "3";
            this.TBArc.Text = "Arc";
            this.TBArc.CheckedChanged += new System.EventHandler(this.Shape_CheckedChanged);
            // 
            // TBNet
            // 
            this.TBNet.Image = global::SCAM.SC.Properties.Resources.Net;
            this.TBNet.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.TBNet.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.TBNet.Margin = new System.Windows.Forms.Padding(4);
            this.TBNet.Name = "TBNet";
            this.TBNet.Size = new System.Drawing.Size(70, 44);
            this.TBNet.Tag = "4";
            this.TBNet.Text = "Net";
            this.TBNet.CheckedChanged += new System.EventHandler(this.Shape_CheckedChanged);
            // 
            // TBS1
            // 
            this.TBS1.Margin = new System.Windows.Forms.Padding(16, 4, 16, 4);
            this.TBS1.Name = "TBS1";
            this.TBS1.Size = new System.Drawing.Size(6, 44);
            // 
            // TBExport
            // 
            this.TBExport.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.TBExport.Enabled = false;
            this.TBExport.Image = global::SCAM.SC.Properties.Resources.Export;
            this.TBExport.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.TBExport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.TBExport.Margin = new System.Windows.Forms.Padding(4);
            this.TBExport.Name = "TBExport";
            this.TBExport.Size = new System.Drawing.Size(85, 44);
            this.TBExport.Text = "Export";
            this.TBExport.Click += new System.EventHandler(this.TBExport_Click);
            // 
            // TBSizeL
            // 
            this.TBSizeL.Name = "TBSizeL";
            this.TBSizeL.Size = new System.Drawing.Size(30, 49);
            this.TBSizeL.Text = "Size:";
            // 
            // TBSizeT
            // 
            this.TBSizeT.Name = "TBSizeT";
            this.TBSizeT.Size = new System.Drawing.Size(13, 49);
            this.TBSizeT.Text = "0";
            // 
            // ShapeGroup
            // 
            this.ShapeGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ShapeGroup.Controls.Add(this.PanelNet);
            this.ShapeGroup.Controls.Add(this.PanelCircle);
            this.ShapeGroup.Controls.Add(this.PanelArc);
            this.ShapeGroup.Controls.Add(this.PanelQuadrilateral);
            this.ShapeGroup.Controls.Add(this.PanelPolygonal);
            this.ShapeGroup.Location = new System.Drawing.Point(0, 8);
            this.ShapeGroup.Margin = new System.Windows.Forms.Padding(0, 8, 0, 8);
            this.ShapeGroup.Name = "ShapeGroup";
            this.ShapeGroup.Padding = new System.Windows.Forms.Padding(0);
            this.ShapeGroup.Size = new System.Drawing.Size(320, 243);
            this.ShapeGroup.TabIndex = 0;
            this.ShapeGroup.TabStop = false;
            this.ShapeGroup.Text = "Shape";
            // 
            // PanelCircle
            // 
            this.PanelCircle.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PanelCircle.Controls.Add(this.ICircleVEntry);
            this.PanelCircle.Controls.Add(this.ICircleCircl);
            this.PanelCircle.Controls.Add(this.ICircleVRotation);
            this.PanelCircle.Controls.Add(this.ICircleHRadius);
            this.PanelCircle.Controls.Add(this.ICircleVRadius);
            this.PanelCircle.Location = new System.Drawing.Point(8, 28);
            this.PanelCircle.Margin = new System.Windows.Forms.Padding(8);
            this.PanelCircle.Name = "PanelCircle";
            this.PanelCircle.Size = new System.Drawing.Size(304, 207);
            this.PanelCircle.TabIndex = 20;
            this.PanelCircle.Visible = false;
            // 
            // ICircleVEntry
            // 
            this.ICircleVEntry.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ICircleVEntry.BackColor = System.Drawing.SystemColors.Control;
            this.ICircleVEntry.Direct = true;
            this.ICircleVEntry.GoNextControlByEnter = false;
            this.ICircleVEntry.Location = new System.Drawing.Point(0, 180);
            this.ICircleVEntry.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.ICircleVEntry.Maximum = 500F;
            this.ICircleVEntry.Minimum = 0F;
            this.ICircleVEntry.Name = "ICircleVEntry";
            this.ICircleVEntry.Nullable = false;
            this.ICircleVEntry.Precision = 1;
            this.ICircleVEntry.RaiseEventEverytime = true;
            this.ICircleVEntry.Size = new System.Drawing.Size(304, 27);
            this.ICircleVEntry.Step = 10F;
            this.ICircleVEntry.TabIndex = 25;
            this.ICircleVEntry.TextBackColor = System.Drawing.Color.White;
            this.ICircleVEntry.TextWidth = 120;
            this.ICircleVEntry.Title = "Entry Length (mm)";
            this.ICircleVEntry.UDEnabled = true;
            this.ICircleVEntry.Value = 0F;
            this.ICircleVEntry.ValueChanged += new MelneNex.Controls.InputWUD.ValueChangedEvent(this.Parameter_ValueChanged);
            // 
            // ICircleCircl
            // 
            this.ICircleCircl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ICircleCircl.Checked = false;
            this.ICircleCircl.Location = new System.Drawing.Point(0, 39);
            this.ICircleCircl.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.ICircleCircl.Name = "ICircleCircl";
            this.ICircleCircl.Size = new System.Drawing.Size(304, 27);
            this.ICircleCircl.TabIndex = 21;
            this.ICircleCircl.Title = "Circle";
            this.ICircleCircl.CheckedChanged += new MelneNex.Controls.BrinetoCheckBox.CheckedChangedEvent(this.ICircleCircl_CheckedChanged);
            // 
            // ICircleVRotation
            // 
            this.ICircleVRotation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ICircleVRotation.Direct = true;
            this.ICircleVRotation.GoNextControlByEnter = false;
            this.ICircleVRotation.Location = new System.Drawing.Point(0, 145);
            this.ICircleVRotation.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.ICircleVRotation.Maximum = 45F;
            this.ICircleVRotation.Minimum = -45F;
            this.ICircleVRotation.Name = "ICircleVRotation";
            this.ICircleVRotation.Nullable = false;
            this.ICircleVRotation.Precision = 1;
            this.ICircleVRotation.RaiseEventEverytime = true;
            this.ICircleVRotation.Size = new System.Drawing.Size(304, 27);
            this.ICircleVRotation.Step = 5F;
            this.ICircleVRotation.TabIndex = 24;
            this.ICircleVRotation.TextBackColor = System.Drawing.Color.LightGray;
            this.ICircleVRotation.TextWidth = 120;
            this.ICircleVRotation.Title = "Rotation (°)";
            this.ICircleVRotation.UDEnabled = true;
            this.ICircleVRotation.Value = 0F;
            this.ICircleVRotation.ValueChanged += new MelneNex.Controls.InputWUD.ValueChangedEvent(this.Parameter_ValueChanged);
            // 
            // ICircleHRadius
            // 
            this.ICircleHRadius.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ICircleHRadius.Direct = true;
            this.ICircleHRadius.GoNextControlByEnter = false;
            this.ICircleHRadius.Location = new System.Drawing.Point(0, 75);
            this.ICircleHRadius.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.ICircleHRadius.Maximum = 10000F;
            this.ICircleHRadius.Minimum = 50F;
            this.ICircleHRadius.Name = "ICircleHRadius";
            this.ICircleHRadius.Nullable = false;
            this.ICircleHRadius.Precision = 1;
            this.ICircleHRadius.RaiseEventEverytime = true;
            this.ICircleHRadius.Size = new System.Drawing.Size(304, 27);
            this.ICircleHRadius.Step = 10F;
            this.ICircleHRadius.TabIndex = 22;
            this.ICircleHRadius.TextBackColor = System.Drawing.Color.Yellow;
            this.ICircleHRadius.TextWidth = 120;
            this.ICircleHRadius.Title = "Horizontal Radius (mm)";
            this.ICircleHRadius.UDEnabled = true;
            this.ICircleHRadius.Value = 50F;
            this.ICircleHRadius.ValueChanged += new MelneNex.Controls.InputWUD.ValueChangedEvent(this.ICircleVRadius_ValueChanged);
            // 
            // ICircleVRadius
            // 
            this.ICircleVRadius.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ICircleVRadius.Direct = true;
            this.ICircleVRadius.GoNextControlByEnter = false;
            this.ICircleVRadius.Location = new System.Drawing.Point(0, 110);
            this.ICircleVRadius.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.ICircleVRadius.Maximum = 10000F;
            this.ICircleVRadius.Minimum = 50F;
            this.ICircleVRadius.Name = "ICircleVRadius";
            this.ICircleVRadius.Nullable = false;
            this.ICircleVRadius.Precision = 1;
            this.ICircleVRadius.RaiseEventEverytime = true;
            this.ICircleVRadius.Size = new System.Drawing.Size(304, 27);
            this.ICircleVRadius.Step = 10F;
            this.ICircleVRadius.TabIndex = 23;
            this.ICircleVRadius.TextBackColor = System.Drawing.Color.Yellow;
            this.ICircleVRadius.TextWidth = 120;
            this.ICircleVRadius.Title = "Vertical Radius (mm)";
            this.ICircleVRadius.UDEnabled = true;
            this.ICircleVRadius.Value = 50F;
            this.ICircleVRadius.ValueChanged += new MelneNex.Controls.InputWUD.ValueChangedEvent(this.ICircleVRadius_ValueChanged);
            // 
            // PanelArc
            // 
            this.PanelArc.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PanelArc.Controls.Add(this.IArcSmallRadius);
            this.PanelArc.Controls.Add(this.IArcArcSize);
            this.PanelArc.Controls.Add(this.IArcRotation);
            this.PanelArc.Controls.Add(this.IArcBigRadius);
            this.PanelArc.Controls.Add(this.IArcSliceCount);
            this.PanelArc.Location = new System.Drawing.Point(8, 28);
            this.PanelArc.Margin = new System.Windows.Forms.Padding(8);
            this.PanelArc.Name = "PanelArc";
            this.PanelArc.Size = new System.Drawing.Size(304, 207);
            this.PanelArc.TabIndex = 40;
            this.PanelArc.Visible = false;
            // 
            // IArcSmallRadius
            // 
            this.IArcSmallRadius.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.IArcSmallRadius.Direct = true;
            this.IArcSmallRadius.GoNextControlByEnter = false;
            this.IArcSmallRadius.Location = new System.Drawing.Point(0, 75);
            this.IArcSmallRadius.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.IArcSmallRadius.Maximum = 10000F;
            this.IArcSmallRadius.Minimum = 0F;
            this.IArcSmallRadius.Name = "IArcSmallRadius";
            this.IArcSmallRadius.Nullable = false;
            this.IArcSmallRadius.Precision = 2;
            this.IArcSmallRadius.RaiseEventEverytime = false;
            this.IArcSmallRadius.Size = new System.Drawing.Size(304, 27);
            this.IArcSmallRadius.Step = 10F;
            this.IArcSmallRadius.TabIndex = 32;
            this.IArcSmallRadius.TextBackColor = System.Drawing.Color.Yellow;
            this.IArcSmallRadius.TextWidth = 120;
            this.IArcSmallRadius.Title = "Radius 2 (mm)";
            this.IArcSmallRadius.UDEnabled = true;
            this.IArcSmallRadius.Value = 50F;
            this.IArcSmallRadius.ValueChanged += new MelneNex.Controls.InputWUD.ValueChangedEvent(this.IArcSmallRadius_ValueChanged);
            // 
            // IArcArcSize
            // 
            this.IArcArcSize.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.IArcArcSize.Direct = true;
            this.IArcArcSize.GoNextControlByEnter = false;
            this.IArcArcSize.Location = new System.Drawing.Point(0, 110);
            this.IArcArcSize.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.IArcArcSize.Maximum = 360F;
            this.IArcArcSize.Minimum = 5F;
            this.IArcArcSize.Name = "IArcArcSize";
            this.IArcArcSize.Nullable = false;
            this.IArcArcSize.Precision = 1;
            this.IArcArcSize.RaiseEventEverytime = false;
            this.IArcArcSize.Size = new System.Drawing.Size(304, 27);
            this.IArcArcSize.Step = 5F;
            this.IArcArcSize.TabIndex = 33;
            this.IArcArcSize.TextBackColor = System.Drawing.Color.LightSkyBlue;
            this.IArcArcSize.TextWidth = 120;
            this.IArcArcSize.Title = "Arc Size (°)";
            this.IArcArcSize.UDEnabled = true;
            this.IArcArcSize.Value = 180F;
            this.IArcArcSize.ValueChanged += new MelneNex.Controls.InputWUD.ValueChangedEvent(this.Parameter_ValueChanged);
            // 
            // IArcRotation
            // 
            this.IArcRotation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.IArcRotation.Direct = true;
            this.IArcRotation.GoNextControlByEnter = false;
            this.IArcRotation.Location = new System.Drawing.Point(0, 180);
            this.IArcRotation.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.IArcRotation.Maximum = 180F;
            this.IArcRotation.Minimum = -180F;
            this.IArcRotation.Name = "IArcRotation";
            this.IArcRotation.Nullable = false;
            this.IArcRotation.Precision = 1;
            this.IArcRotation.RaiseEventEverytime = true;
            this.IArcRotation.Size = new System.Drawing.Size(304, 27);
            this.IArcRotation.Step = 5F;
            this.IArcRotation.TabIndex = 35;
            this.IArcRotation.TextBackColor = System.Drawing.Color.LightGray;
            this.IArcRotation.TextWidth = 120;
            this.IArcRotation.Title = "Rotation (°)";
            this.IArcRotation.UDEnabled = true;
            this.IArcRotation.Value = 0F;
            this.IArcRotation.ValueChanged += new MelneNex.Controls.InputWUD.ValueChangedEvent(this.Parameter_ValueChanged);
            // 
            // IArcBigRadius
            // 
            this.IArcBigRadius.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.IArcBigRadius.Direct = true;
            this.IArcBigRadius.GoNextControlByEnter = false;
            this.IArcBigRadius.Location = new System.Drawing.Point(0, 40);
            this.IArcBigRadius.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.IArcBigRadius.Maximum = 10000F;
            this.IArcBigRadius.Minimum = 10F;
            this.IArcBigRadius.Name = "IArcBigRadius";
            this.IArcBigRadius.Nullable = false;
            this.IArcBigRadius.Precision = 2;
            this.IArcBigRadius.RaiseEventEverytime = false;
            this.IArcBigRadius.Size = new System.Drawing.Size(304, 27);
            this.IArcBigRadius.Step = 10F;
            this.IArcBigRadius.TabIndex = 31;
            this.IArcBigRadius.TextBackColor = System.Drawing.Color.Yellow;
            this.IArcBigRadius.TextWidth = 120;
            this.IArcBigRadius.Title = "Radius 1 (mm)";
            this.IArcBigRadius.UDEnabled = true;
            this.IArcBigRadius.Value = 100F;
            this.IArcBigRadius.ValueChanged += new MelneNex.Controls.InputWUD.ValueChangedEvent(this.IArcBigRadius_ValueChanged);
            // 
            // IArcSliceCount
            // 
            this.IArcSliceCount.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.IArcSliceCount.Direct = true;
            this.IArcSliceCount.GoNextControlByEnter = false;
            this.IArcSliceCount.Location = new System.Drawing.Point(0, 145);
            this.IArcSliceCount.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.IArcSliceCount.Maximum = 36F;
            this.IArcSliceCount.Minimum = 1F;
            this.IArcSliceCount.Name = "IArcSliceCount";
            this.IArcSliceCount.Nullable = false;
            this.IArcSliceCount.Precision = 0;
            this.IArcSliceCount.RaiseEventEverytime = true;
            this.IArcSliceCount.Size = new System.Drawing.Size(304, 27);
            this.IArcSliceCount.Step = 1F;
            this.IArcSliceCount.TabIndex = 34;
            this.IArcSliceCount.TextBackColor = System.Drawing.Color.LightGreen;
            this.IArcSliceCount.TextWidth = 120;
            this.IArcSliceCount.Title = "Slice Count";
            this.IArcSliceCount.UDEnabled = true;
            this.IArcSliceCount.Value = 1F;
            this.IArcSliceCount.ValueChanged += new MelneNex.Controls.InputWUD.ValueChangedEvent(this.Parameter_ValueChanged);
            // 
            // PanelQuadrilateral
            // 
            this.PanelQuadrilateral.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PanelQuadrilateral.Controls.Add(this.IQuadrilateralTrapezius);
            this.PanelQuadrilateral.Controls.Add(this.IQuadrilateralSLength);
            this.PanelQuadrilateral.Controls.Add(this.IQuadrilateralLLength);
            this.PanelQuadrilateral.Controls.Add(this.IQuadrilateralBLength);
            this.PanelQuadrilateral.Controls.Add(this.IQuadrilateralRotation);
            this.PanelQuadrilateral.Controls.Add(this.IQuadrilateralAngle);
            this.PanelQuadrilateral.Location = new System.Drawing.Point(8, 28);
            this.PanelQuadrilateral.Margin = new System.Windows.Forms.Padding(8);
            this.PanelQuadrilateral.Name = "PanelQuadrilateral";
            this.PanelQuadrilateral.Size = new System.Drawing.Size(304, 207);
            this.PanelQuadrilateral.TabIndex = 22;
            this.PanelQuadrilateral.Visible = false;
            // 
            // IQuadrilateralTrapezius
            // 
            this.IQuadrilateralTrapezius.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.IQuadrilateralTrapezius.Checked = false;
            this.IQuadrilateralTrapezius.Location = new System.Drawing.Point(0, 5);
            this.IQuadrilateralTrapezius.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.IQuadrilateralTrapezius.Name = "IQuadrilateralTrapezius";
            this.IQuadrilateralTrapezius.Size = new System.Drawing.Size(304, 27);
            this.IQuadrilateralTrapezius.TabIndex = 41;
            this.IQuadrilateralTrapezius.Title = "Trapezius";
            this.IQuadrilateralTrapezius.CheckedChanged += new MelneNex.Controls.BrinetoCheckBox.CheckedChangedEvent(this.IQuadrilateralTrapezius_CheckedChanged);
            // 
            // IQuadrilateralSLength
            // 
            this.IQuadrilateralSLength.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.IQuadrilateralSLength.Direct = true;
            this.IQuadrilateralSLength.GoNextControlByEnter = false;
            this.IQuadrilateralSLength.Location = new System.Drawing.Point(0, 40);
            this.IQuadrilateralSLength.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.IQuadrilateralSLength.Maximum = 10000F;
            this.IQuadrilateralSLength.Minimum = 1F;
            this.IQuadrilateralSLength.Name = "IQuadrilateralSLength";
            this.IQuadrilateralSLength.Nullable = false;
            this.IQuadrilateralSLength.Precision = 2;
            this.IQuadrilateralSLength.RaiseEventEverytime = false;
            this.IQuadrilateralSLength.Size = new System.Drawing.Size(304, 27);
            this.IQuadrilateralSLength.Step = 10F;
            this.IQuadrilateralSLength.TabIndex = 42;
            this.IQuadrilateralSLength.TextBackColor = System.Drawing.Color.LightSkyBlue;
            this.IQuadrilateralSLength.TextWidth = 120;
            this.IQuadrilateralSLength.Title = "Side Length (mm)";
            this.IQuadrilateralSLength.UDEnabled = true;
            this.IQuadrilateralSLength.Value = 200F;
            this.IQuadrilateralSLength.ValueChanged += new MelneNex.Controls.InputWUD.ValueChangedEvent(this.IQuadrilateral_ValueChanged);
            // 
            // IQuadrilateralLLength
            // 
            this.IQuadrilateralLLength.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.IQuadrilateralLLength.Direct = true;
            this.IQuadrilateralLLength.GoNextControlByEnter = false;
            this.IQuadrilateralLLength.Location = new System.Drawing.Point(0, 74);
            this.IQuadrilateralLLength.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.IQuadrilateralLLength.Maximum = 10000F;
            this.IQuadrilateralLLength.Minimum = 10F;
            this.IQuadrilateralLLength.Name = "IQuadrilateralLLength";
            this.IQuadrilateralLLength.Nullable = false;
            this.IQuadrilateralLLength.Precision = 2;
            this.IQuadrilateralLLength.RaiseEventEverytime = false;
            this.IQuadrilateralLLength.Size = new System.Drawing.Size(304, 27);
            this.IQuadrilateralLLength.Step = 10F;
            this.IQuadrilateralLLength.TabIndex = 43;
            this.IQuadrilateralLLength.TextBackColor = System.Drawing.Color.Cyan;
            this.IQuadrilateralLLength.TextWidth = 120;
            this.IQuadrilateralLLength.Title = "Leg Length (mm)";
            this.IQuadrilateralLLength.UDEnabled = true;
            this.IQuadrilateralLLength.Value = 250F;
            this.IQuadrilateralLLength.ValueChanged += new MelneNex.Controls.InputWUD.ValueChangedEvent(this.IQuadrilateralLength_ValueChanged);
            // 
            // IQuadrilateralBLength
            // 
            this.IQuadrilateralBLength.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.IQuadrilateralBLength.Direct = true;
            this.IQuadrilateralBLength.GoNextControlByEnter = false;
            this.IQuadrilateralBLength.Location = new System.Drawing.Point(0, 110);
            this.IQuadrilateralBLength.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.IQuadrilateralBLength.Maximum = 10000F;
            this.IQuadrilateralBLength.Minimum = 10F;
            this.IQuadrilateralBLength.Name = "IQuadrilateralBLength";
            this.IQuadrilateralBLength.Nullable = false;
            this.IQuadrilateralBLength.Precision = 2;
            this.IQuadrilateralBLength.RaiseEventEverytime = false;
            this.IQuadrilateralBLength.Size = new System.Drawing.Size(304, 27);
            this.IQuadrilateralBLength.Step = 10F;
            this.IQuadrilateralBLength.TabIndex = 44;
            this.IQuadrilateralBLength.TextBackColor = System.Drawing.Color.Yellow;
            this.IQuadrilateralBLength.TextWidth = 120;
            this.IQuadrilateralBLength.Title = "Base Length (mm)";
            this.IQuadrilateralBLength.UDEnabled = true;
            this.IQuadrilateralBLength.Value = 500F;
            this.IQuadrilateralBLength.ValueChanged += new MelneNex.Controls.InputWUD.ValueChangedEvent(this.IQuadrilateral_ValueChanged);
            // 
            // IQuadrilateralRotation
            // 
            this.IQuadrilateralRotation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.IQuadrilateralRotation.Direct = true;
            this.IQuadrilateralRotation.GoNextControlByEnter = false;
            this.IQuadrilateralRotation.Location = new System.Drawing.Point(0, 180);
            this.IQuadrilateralRotation.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.IQuadrilateralRotation.Maximum = 60F;
            this.IQuadrilateralRotation.Minimum = -60F;
            this.IQuadrilateralRotation.Name = "IQuadrilateralRotation";
            this.IQuadrilateralRotation.Nullable = false;
            this.IQuadrilateralRotation.Precision = 2;
            this.IQuadrilateralRotation.RaiseEventEverytime = true;
            this.IQuadrilateralRotation.Size = new System.Drawing.Size(304, 27);
            this.IQuadrilateralRotation.Step = 5F;
            this.IQuadrilateralRotation.TabIndex = 46;
            this.IQuadrilateralRotation.TextBackColor = System.Drawing.Color.LightGray;
            this.IQuadrilateralRotation.TextWidth = 120;
            this.IQuadrilateralRotation.Title = "Rotation (°)";
            this.IQuadrilateralRotation.UDEnabled = true;
            this.IQuadrilateralRotation.Value = 0F;
            this.IQuadrilateralRotation.ValueChanged += new MelneNex.Controls.InputWUD.ValueChangedEvent(this.IQuadrilateral_ValueChanged);
            // 
            // IQuadrilateralAngle
            // 
            this.IQuadrilateralAngle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.IQuadrilateralAngle.Direct = true;
            this.IQuadrilateralAngle.GoNextControlByEnter = false;
            this.IQuadrilateralAngle.Location = new System.Drawing.Point(0, 145);
            this.IQuadrilateralAngle.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.IQuadrilateralAngle.Maximum = 150F;
            this.IQuadrilateralAngle.Minimum = 30F;
            this.IQuadrilateralAngle.Name = "IQuadrilateralAngle";
            this.IQuadrilateralAngle.Nullable = false;
            this.IQuadrilateralAngle.Precision = 0;
            this.IQuadrilateralAngle.RaiseEventEverytime = true;
            this.IQuadrilateralAngle.Size = new System.Drawing.Size(304, 27);
            this.IQuadrilateralAngle.Step = 5F;
            this.IQuadrilateralAngle.TabIndex = 45;
            this.IQuadrilateralAngle.TextBackColor = System.Drawing.Color.LightGreen;
            this.IQuadrilateralAngle.TextWidth = 120;
            this.IQuadrilateralAngle.Title = "Side Angle (°)";
            this.IQuadrilateralAngle.UDEnabled = true;
            this.IQuadrilateralAngle.Value = 90F;
            this.IQuadrilateralAngle.ValueChanged += new MelneNex.Controls.InputWUD.ValueChangedEvent(this.IQuadrilateral_ValueChanged);
            // 
            // PanelPolygonal
            // 
            this.PanelPolygonal.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PanelPolygonal.Controls.Add(this.IPolygonalSideLength);
            this.PanelPolygonal.Controls.Add(this.IPolygonalRotatıon);
            this.PanelPolygonal.Controls.Add(this.IPolygonalRadius);
            this.PanelPolygonal.Controls.Add(this.IPolygonalSideCount);
            this.PanelPolygonal.Location = new System.Drawing.Point(8, 28);
            this.PanelPolygonal.Margin = new System.Windows.Forms.Padding(8);
            this.PanelPolygonal.Name = "PanelPolygonal";
            this.PanelPolygonal.Size = new System.Drawing.Size(304, 207);
            this.PanelPolygonal.TabIndex = 50;
            this.PanelPolygonal.Visible = false;
            // 
            // IPolygonalSideLength
            // 
            this.IPolygonalSideLength.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.IPolygonalSideLength.Direct = true;
            this.IPolygonalSideLength.GoNextControlByEnter = false;
            this.IPolygonalSideLength.Location = new System.Drawing.Point(0, 110);
            this.IPolygonalSideLength.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.IPolygonalSideLength.Maximum = 10000F;
            this.IPolygonalSideLength.Minimum = 1F;
            this.IPolygonalSideLength.Name = "IPolygonalSideLength";
            this.IPolygonalSideLength.Nullable = false;
            this.IPolygonalSideLength.Precision = 2;
            this.IPolygonalSideLength.RaiseEventEverytime = false;
            this.IPolygonalSideLength.Size = new System.Drawing.Size(304, 27);
            this.IPolygonalSideLength.Step = 10F;
            this.IPolygonalSideLength.TabIndex = 52;
            this.IPolygonalSideLength.TextBackColor = System.Drawing.Color.LightSkyBlue;
            this.IPolygonalSideLength.TextWidth = 120;
            this.IPolygonalSideLength.Title = "Side Length (mm)";
            this.IPolygonalSideLength.UDEnabled = true;
            this.IPolygonalSideLength.Value = 50F;
            this.IPolygonalSideLength.ValueChanged += new MelneNex.Controls.InputWUD.ValueChangedEvent(this.IPolygonalSizeSize_ValueChanged);
            // 
            // IPolygonalRotatıon
            // 
            this.IPolygonalRotatıon.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.IPolygonalRotatıon.Direct = true;
            this.IPolygonalRotatıon.GoNextControlByEnter = false;
            this.IPolygonalRotatıon.Location = new System.Drawing.Point(0, 180);
            this.IPolygonalRotatıon.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.IPolygonalRotatıon.Maximum = 60F;
            this.IPolygonalRotatıon.Minimum = -60F;
            this.IPolygonalRotatıon.Name = "IPolygonalRotatıon";
            this.IPolygonalRotatıon.Nullable = false;
            this.IPolygonalRotatıon.Precision = 2;
            this.IPolygonalRotatıon.RaiseEventEverytime = true;
            this.IPolygonalRotatıon.Size = new System.Drawing.Size(304, 27);
            this.IPolygonalRotatıon.Step = 5F;
            this.IPolygonalRotatıon.TabIndex = 54;
            this.IPolygonalRotatıon.TextBackColor = System.Drawing.Color.LightGray;
            this.IPolygonalRotatıon.TextWidth = 120;
            this.IPolygonalRotatıon.Title = "Rotation (°)";
            this.IPolygonalRotatıon.UDEnabled = true;
            this.IPolygonalRotatıon.Value = 0F;
            this.IPolygonalRotatıon.ValueChanged += new MelneNex.Controls.InputWUD.ValueChangedEvent(this.Parameter_ValueChanged);
            // 
            // IPolygonalRadius
            // 
            this.IPolygonalRadius.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.IPolygonalRadius.Direct = true;
            this.IPolygonalRadius.GoNextControlByEnter = false;
            this.IPolygonalRadius.Location = new System.Drawing.Point(0, 75);
            this.IPolygonalRadius.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.IPolygonalRadius.Maximum = 10000F;
            this.IPolygonalRadius.Minimum = 10F;
            this.IPolygonalRadius.Name = "IPolygonalRadius";
            this.IPolygonalRadius.Nullable = false;
            this.IPolygonalRadius.Precision = 2;
            this.IPolygonalRadius.RaiseEventEverytime = false;
            this.IPolygonalRadius.Size = new System.Drawing.Size(304, 27);
            this.IPolygonalRadius.Step = 10F;
            this.IPolygonalRadius.TabIndex = 51;
            this.IPolygonalRadius.TextBackColor = System.Drawing.Color.Yellow;
            this.IPolygonalRadius.TextWidth = 120;
            this.IPolygonalRadius.Title = "Radius (mm)";
            this.IPolygonalRadius.UDEnabled = true;
            this.IPolygonalRadius.Value = 50F;
            this.IPolygonalRadius.ValueChanged += new MelneNex.Controls.InputWUD.ValueChangedEvent(this.IPolygonalRadius_ValueChanged);
            // 
            // IPolygonalSideCount
            // 
            this.IPolygonalSideCount.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.IPolygonalSideCount.Direct = true;
            this.IPolygonalSideCount.GoNextControlByEnter = false;
            this.IPolygonalSideCount.Location = new System.Drawing.Point(0, 145);
            this.IPolygonalSideCount.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.IPolygonalSideCount.Maximum = 8F;
            this.IPolygonalSideCount.Minimum = 3F;
            this.IPolygonalSideCount.Name = "IPolygonalSideCount";
            this.IPolygonalSideCount.Nullable = false;
            this.IPolygonalSideCount.Precision = 0;
            this.IPolygonalSideCount.RaiseEventEverytime = true;
            this.IPolygonalSideCount.Size = new System.Drawing.Size(304, 27);
            this.IPolygonalSideCount.Step = 1F;
            this.IPolygonalSideCount.TabIndex = 53;
            this.IPolygonalSideCount.TextBackColor = System.Drawing.Color.LightGreen;
            this.IPolygonalSideCount.TextWidth = 120;
            this.IPolygonalSideCount.Title = "Side Count";
            this.IPolygonalSideCount.UDEnabled = true;
            this.IPolygonalSideCount.Value = 6F;
            this.IPolygonalSideCount.ValueChanged += new MelneNex.Controls.InputWUD.ValueChangedEvent(this.IPolygonalSide_ValueChanged);
            // 
            // PanelNet
            // 
            this.PanelNet.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PanelNet.Controls.Add(this.INetStartLength);
            this.PanelNet.Controls.Add(this.INetY);
            this.PanelNet.Controls.Add(this.INetX);
            this.PanelNet.Location = new System.Drawing.Point(8, 28);
            this.PanelNet.Margin = new System.Windows.Forms.Padding(8);
            this.PanelNet.Name = "PanelNet";
            this.PanelNet.Size = new System.Drawing.Size(304, 207);
            this.PanelNet.TabIndex = 10;
            this.PanelNet.Visible = false;
            // 
            // INetStartLength
            // 
            this.INetStartLength.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.INetStartLength.Direct = true;
            this.INetStartLength.GoNextControlByEnter = false;
            this.INetStartLength.Location = new System.Drawing.Point(0, 180);
            this.INetStartLength.Margin = new System.Windows.Forms.Padding(8, 0, 8, 8);
            this.INetStartLength.Maximum = 1000F;
            this.INetStartLength.Minimum = 0F;
            this.INetStartLength.Name = "INetStartLength";
            this.INetStartLength.Nullable = false;
            this.INetStartLength.Precision = 0;
            this.INetStartLength.RaiseEventEverytime = true;
            this.INetStartLength.Size = new System.Drawing.Size(304, 27);
            this.INetStartLength.Step = 10F;
            this.INetStartLength.TabIndex = 131;
            this.INetStartLength.TextBackColor = System.Drawing.SystemColors.Window;
            this.INetStartLength.TextWidth = 120;
            this.INetStartLength.Title = "Start Length (mm)";
            this.INetStartLength.UDEnabled = true;
            this.INetStartLength.Value = 0F;
            this.INetStartLength.ValueChanged += new MelneNex.Controls.InputWUD.ValueChangedEvent(this.Parameter_ValueChanged);
            // 
            // INetY
            // 
            this.INetY.AllowUserToResizeColumns = false;
            this.INetY.AllowUserToResizeRows = false;
            this.INetY.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.INetY.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.INetY.BackgroundColor = System.Drawing.SystemColors.Control;
            this.INetY.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.INetY.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.ControlDark;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.INetY.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.INetY.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.INetY.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn2});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.LightSkyBlue;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.Padding = new System.Windows.Forms.Padding(2);
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.INetY.DefaultCellStyle = dataGridViewCellStyle2;
            this.INetY.EnableHeadersVisualStyles = false;
            this.INetY.GridColor = System.Drawing.SystemColors.Control;
            this.INetY.Location = new System.Drawing.Point(162, 8);
            this.INetY.Margin = new System.Windows.Forms.Padding(0, 8, 0, 4);
            this.INetY.Name = "INetY";
            this.INetY.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.ControlDark;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.Padding = new System.Windows.Forms.Padding(2);
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.INetY.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.INetY.RowHeadersWidth = 24;
            this.INetY.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle4.Padding = new System.Windows.Forms.Padding(2);
            this.INetY.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.INetY.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.INetY.Size = new System.Drawing.Size(142, 164);
            this.INetY.TabIndex = 12;
            this.INetY.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.INet_CellValidated);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.dataGridViewTextBoxColumn1.HeaderText = "Y(mm)";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn1.Width = 60;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn2.HeaderText = "N";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // INetX
            // 
            this.INetX.AllowUserToResizeColumns = false;
            this.INetX.AllowUserToResizeRows = false;
            this.INetX.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.INetX.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.INetX.BackgroundColor = System.Drawing.SystemColors.Control;
            this.INetX.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.INetX.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.ControlDark;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.INetX.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle5;
            this.INetX.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.INetX.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Length,
            this.Count});
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = System.Drawing.Color.Yellow;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle6.Padding = new System.Windows.Forms.Padding(2);
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.INetX.DefaultCellStyle = dataGridViewCellStyle6;
            this.INetX.EnableHeadersVisualStyles = false;
            this.INetX.GridColor = System.Drawing.SystemColors.Control;
            this.INetX.Location = new System.Drawing.Point(0, 8);
            this.INetX.Margin = new System.Windows.Forms.Padding(0, 8, 0, 4);
            this.INetX.Name = "INetX";
            this.INetX.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle7.BackColor = System.Drawing.SystemColors.ControlDark;
            dataGridViewCellStyle7.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle7.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle7.Padding = new System.Windows.Forms.Padding(2);
            dataGridViewCellStyle7.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.INetX.RowHeadersDefaultCellStyle = dataGridViewCellStyle7;
            this.INetX.RowHeadersWidth = 24;
            this.INetX.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle8.Padding = new System.Windows.Forms.Padding(2);
            this.INetX.RowsDefaultCellStyle = dataGridViewCellStyle8;
            this.INetX.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.INetX.Size = new System.Drawing.Size(142, 164);
            this.INetX.TabIndex = 11;
            this.INetX.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.INet_CellValidated);
            // 
            // Length
            // 
            this.Length.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Length.HeaderText = "X(mm)";
            this.Length.Name = "Length";
            this.Length.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Length.Width = 60;
            // 
            // Count
            // 
            this.Count.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Count.HeaderText = "N";
            this.Count.Name = "Count";
            this.Count.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // BaseGroup
            // 
            this.BaseGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.BaseGroup.Controls.Add(this.ISawThickness);
            this.BaseGroup.Controls.Add(this.IGDVelocity);
            this.BaseGroup.Controls.Add(this.CWButton);
            this.BaseGroup.Controls.Add(this.CCWButton);
            this.BaseGroup.Controls.Add(this.ICVelocity);
            this.BaseGroup.Controls.Add(this.IDepthStep);
            this.BaseGroup.Controls.Add(this.IDepth);
            this.BaseGroup.Controls.Add(this.IStartPoint);
            this.BaseGroup.Controls.Add(this.IBevelAngle);
            this.BaseGroup.Location = new System.Drawing.Point(0, 267);
            this.BaseGroup.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.BaseGroup.Name = "BaseGroup";
            this.BaseGroup.Padding = new System.Windows.Forms.Padding(0);
            this.BaseGroup.Size = new System.Drawing.Size(320, 380);
            this.BaseGroup.TabIndex = 100;
            this.BaseGroup.TabStop = false;
            this.BaseGroup.Text = "Common Parameters";
            // 
            // ISawThickness
            // 
            this.ISawThickness.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ISawThickness.Direct = true;
            this.ISawThickness.GoNextControlByEnter = false;
            this.ISawThickness.Location = new System.Drawing.Point(8, 344);
            this.ISawThickness.Margin = new System.Windows.Forms.Padding(8, 0, 8, 8);
            this.ISawThickness.Maximum = 10F;
            this.ISawThickness.Minimum = 0F;
            this.ISawThickness.Name = "ISawThickness";
            this.ISawThickness.Nullable = false;
            this.ISawThickness.Precision = 1;
            this.ISawThickness.RaiseEventEverytime = true;
            this.ISawThickness.Size = new System.Drawing.Size(304, 27);
            this.ISawThickness.Step = 0.1F;
            this.ISawThickness.TabIndex = 180;
            this.ISawThickness.TextBackColor = System.Drawing.SystemColors.Window;
            this.ISawThickness.TextWidth = 120;
            this.ISawThickness.Title = "Saw Thickness (mm)";
            this.ISawThickness.UDEnabled = true;
            this.ISawThickness.Value = 0F;
            this.ISawThickness.ValueChanged += new MelneNex.Controls.InputWUD.ValueChangedEvent(this.Parameter_ValueChanged);
            // 
            // IGDVelocity
            // 
            this.IGDVelocity.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.IGDVelocity.Direct = true;
            this.IGDVelocity.GoNextControlByEnter = false;
            this.IGDVelocity.Location = new System.Drawing.Point(8, 204);
            this.IGDVelocity.Margin = new System.Windows.Forms.Padding(8, 0, 8, 8);
            this.IGDVelocity.Maximum = 100F;
            this.IGDVelocity.Minimum = 0.1F;
            this.IGDVelocity.Name = "IGDVelocity";
            this.IGDVelocity.Nullable = false;
            this.IGDVelocity.Precision = 1;
            this.IGDVelocity.RaiseEventEverytime = true;
            this.IGDVelocity.Size = new System.Drawing.Size(304, 27);
            this.IGDVelocity.Step = 0.5F;
            this.IGDVelocity.TabIndex = 140;
            this.IGDVelocity.TextBackColor = System.Drawing.SystemColors.Window;
            this.IGDVelocity.TextWidth = 120;
            this.IGDVelocity.Title = "Z-Down Velocity (mm/s)";
            this.IGDVelocity.UDEnabled = true;
            this.IGDVelocity.Value = 2F;
            // 
            // CWButton
            // 
            this.CWButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.CWButton.Appearance = System.Windows.Forms.Appearance.Button;
            this.CWButton.Image = global::SCAM.SC.Properties.Resources.CW;
            this.CWButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.CWButton.Location = new System.Drawing.Point(40, 34);
            this.CWButton.Margin = new System.Windows.Forms.Padding(4);
            this.CWButton.Name = "CWButton";
            this.CWButton.Size = new System.Drawing.Size(110, 48);
            this.CWButton.TabIndex = 110;
            this.CWButton.TabStop = true;
            this.CWButton.Text = "CW";
            this.CWButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.CWButton.UseVisualStyleBackColor = true;
            this.CWButton.CheckedChanged += new System.EventHandler(this.Rotation_CheckedChanged);
            // 
            // CCWButton
            // 
            this.CCWButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.CCWButton.Appearance = System.Windows.Forms.Appearance.Button;
            this.CCWButton.Image = global::SCAM.SC.Properties.Resources.CCW;
            this.CCWButton.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.CCWButton.Location = new System.Drawing.Point(170, 34);
            this.CCWButton.Margin = new System.Windows.Forms.Padding(4);
            this.CCWButton.Name = "CCWButton";
            this.CCWButton.Size = new System.Drawing.Size(110, 48);
            this.CCWButton.TabIndex = 111;
            this.CCWButton.TabStop = true;
            this.CCWButton.Text = "CCW";
            this.CCWButton.UseVisualStyleBackColor = true;
            this.CCWButton.CheckedChanged += new System.EventHandler(this.Rotation_CheckedChanged);
            // 
            // ICVelocity
            // 
            this.ICVelocity.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ICVelocity.Direct = true;
            this.ICVelocity.GoNextControlByEnter = false;
            this.ICVelocity.Location = new System.Drawing.Point(8, 169);
            this.ICVelocity.Margin = new System.Windows.Forms.Padding(8, 0, 8, 8);
            this.ICVelocity.Maximum = 1000F;
            this.ICVelocity.Minimum = 0.1F;
            this.ICVelocity.Name = "ICVelocity";
            this.ICVelocity.Nullable = false;
            this.ICVelocity.Precision = 1;
            this.ICVelocity.RaiseEventEverytime = true;
            this.ICVelocity.Size = new System.Drawing.Size(304, 27);
            this.ICVelocity.Step = 1F;
            this.ICVelocity.TabIndex = 130;
            this.ICVelocity.TextBackColor = System.Drawing.SystemColors.Window;
            this.ICVelocity.TextWidth = 120;
            this.ICVelocity.Title = "Cut Velocity (mm/s)";
            this.ICVelocity.UDEnabled = true;
            this.ICVelocity.Value = 10F;
            // 
            // IDepthStep
            // 
            this.IDepthStep.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.IDepthStep.Direct = true;
            this.IDepthStep.GoNextControlByEnter = false;
            this.IDepthStep.Location = new System.Drawing.Point(8, 274);
            this.IDepthStep.Margin = new System.Windows.Forms.Padding(8, 0, 8, 8);
            this.IDepthStep.Maximum = 200F;
            this.IDepthStep.Minimum = 0.1F;
            this.IDepthStep.Name = "IDepthStep";
            this.IDepthStep.Nullable = false;
            this.IDepthStep.Precision = 1;
            this.IDepthStep.RaiseEventEverytime = true;
            this.IDepthStep.Size = new System.Drawing.Size(304, 27);
            this.IDepthStep.Step = 1F;
            this.IDepthStep.TabIndex = 160;
            this.IDepthStep.TextBackColor = System.Drawing.SystemColors.Window;
            this.IDepthStep.TextWidth = 120;
            this.IDepthStep.Title = "Depth Step (mm)";
            this.IDepthStep.UDEnabled = true;
            this.IDepthStep.Value = 10F;
            // 
            // IDepth
            // 
            this.IDepth.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.IDepth.Direct = true;
            this.IDepth.GoNextControlByEnter = false;
            this.IDepth.Location = new System.Drawing.Point(8, 239);
            this.IDepth.Margin = new System.Windows.Forms.Padding(8, 0, 8, 8);
            this.IDepth.Maximum = 1000F;
            this.IDepth.Minimum = 0F;
            this.IDepth.Name = "IDepth";
            this.IDepth.Nullable = false;
            this.IDepth.Precision = 1;
            this.IDepth.RaiseEventEverytime = true;
            this.IDepth.Size = new System.Drawing.Size(304, 27);
            this.IDepth.Step = 1F;
            this.IDepth.TabIndex = 150;
            this.IDepth.TextBackColor = System.Drawing.SystemColors.Window;
            this.IDepth.TextWidth = 120;
            this.IDepth.Title = "Depth (mm)";
            this.IDepth.UDEnabled = true;
            this.IDepth.Value = 30F;
            // 
            // IStartPoint
            // 
            this.IStartPoint.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.IStartPoint.Controls.Add(this.RightDown);
            this.IStartPoint.Controls.Add(this.RightUp);
            this.IStartPoint.Controls.Add(this.LeftDown);
            this.IStartPoint.Controls.Add(this.LeftUp);
            this.IStartPoint.Location = new System.Drawing.Point(40, 94);
            this.IStartPoint.Margin = new System.Windows.Forms.Padding(24, 8, 24, 16);
            this.IStartPoint.Name = "IStartPoint";
            this.IStartPoint.Size = new System.Drawing.Size(240, 65);
            this.IStartPoint.TabIndex = 120;
            this.IStartPoint.Paint += new System.Windows.Forms.PaintEventHandler(this.IStartPoint_Paint);
            // 
            // RightDown
            // 
            this.RightDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.RightDown.AutoSize = true;
            this.RightDown.BackColor = System.Drawing.Color.Transparent;
            this.RightDown.Location = new System.Drawing.Point(218, 44);
            this.RightDown.Margin = new System.Windows.Forms.Padding(8);
            this.RightDown.Name = "RightDown";
            this.RightDown.Size = new System.Drawing.Size(14, 13);
            this.RightDown.TabIndex = 124;
            this.RightDown.Tag = "3";
            this.RightDown.UseVisualStyleBackColor = false;
            this.RightDown.CheckedChanged += new System.EventHandler(this.StatPoint_CheckedChanged);
            // 
            // RightUp
            // 
            this.RightUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.RightUp.AutoSize = true;
            this.RightUp.BackColor = System.Drawing.Color.Transparent;
            this.RightUp.Location = new System.Drawing.Point(218, 8);
            this.RightUp.Margin = new System.Windows.Forms.Padding(8);
            this.RightUp.Name = "RightUp";
            this.RightUp.Size = new System.Drawing.Size(14, 13);
            this.RightUp.TabIndex = 123;
            this.RightUp.Tag = "2";
            this.RightUp.UseVisualStyleBackColor = false;
            this.RightUp.CheckedChanged += new System.EventHandler(this.StatPoint_CheckedChanged);
            // 
            // LeftDown
            // 
            this.LeftDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.LeftDown.AutoSize = true;
            this.LeftDown.BackColor = System.Drawing.Color.Transparent;
            this.LeftDown.Location = new System.Drawing.Point(8, 44);
            this.LeftDown.Margin = new System.Windows.Forms.Padding(8);
            this.LeftDown.Name = "LeftDown";
            this.LeftDown.Size = new System.Drawing.Size(14, 13);
            this.LeftDown.TabIndex = 121;
            this.LeftDown.Tag = "0";
            this.LeftDown.UseVisualStyleBackColor = false;
            this.LeftDown.CheckedChanged += new System.EventHandler(this.StatPoint_CheckedChanged);
            // 
            // LeftUp
            // 
            this.LeftUp.AutoSize = true;
            this.LeftUp.BackColor = System.Drawing.Color.Transparent;
            this.LeftUp.Location = new System.Drawing.Point(8, 8);
            this.LeftUp.Margin = new System.Windows.Forms.Padding(8);
            this.LeftUp.Name = "LeftUp";
            this.LeftUp.Size = new System.Drawing.Size(14, 13);
            this.LeftUp.TabIndex = 122;
            this.LeftUp.Tag = "1";
            this.LeftUp.UseVisualStyleBackColor = false;
            this.LeftUp.CheckedChanged += new System.EventHandler(this.StatPoint_CheckedChanged);
            // 
            // IBevelAngle
            // 
            this.IBevelAngle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.IBevelAngle.Direct = true;
            this.IBevelAngle.GoNextControlByEnter = false;
            this.IBevelAngle.Location = new System.Drawing.Point(8, 309);
            this.IBevelAngle.Margin = new System.Windows.Forms.Padding(8, 0, 8, 8);
            this.IBevelAngle.Maximum = 150F;
            this.IBevelAngle.Minimum = 30F;
            this.IBevelAngle.Name = "IBevelAngle";
            this.IBevelAngle.Nullable = false;
            this.IBevelAngle.Precision = 1;
            this.IBevelAngle.RaiseEventEverytime = true;
            this.IBevelAngle.Size = new System.Drawing.Size(304, 27);
            this.IBevelAngle.Step = 5F;
            this.IBevelAngle.TabIndex = 170;
            this.IBevelAngle.TextBackColor = System.Drawing.SystemColors.Window;
            this.IBevelAngle.TextWidth = 120;
            this.IBevelAngle.Title = "Bevel Angle (°)";
            this.IBevelAngle.UDEnabled = true;
            this.IBevelAngle.Value = 90F;
            // 
            // LeftPanel
            // 
            this.LeftPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.LeftPanel.Controls.Add(this.BaseGroup);
            this.LeftPanel.Controls.Add(this.ShapeGroup);
            this.LeftPanel.Location = new System.Drawing.Point(9, 56);
            this.LeftPanel.Margin = new System.Windows.Forms.Padding(0);
            this.LeftPanel.Name = "LeftPanel";
            this.LeftPanel.Size = new System.Drawing.Size(325, 647);
            this.LeftPanel.TabIndex = 15;
            // 
            // PB
            // 
            this.PB.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PB.BackColor = System.Drawing.Color.Black;
            this.PB.Location = new System.Drawing.Point(337, 74);
            this.PB.Margin = new System.Windows.Forms.Padding(8, 0, 0, 0);
            this.PB.Name = "PB";
            this.PB.Size = new System.Drawing.Size(838, 627);
            this.PB.TabIndex = 14;
            this.PB.TabStop = false;
            this.PB.SizeChanged += new System.EventHandler(this.PB_SizeChanged);
            this.PB.Paint += new System.Windows.Forms.PaintEventHandler(this.PB_Paint);
            // 
            // SaveFile
            // 
            this.SaveFile.Filter = "CNC File|*.cnc";
            this.SaveFile.RestoreDirectory = true;
            this.SaveFile.SupportMultiDottedExtensions = true;
            this.SaveFile.Title = "Brineto SimpleCAM";
            // 
            // MainForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1184, 711);
            this.Controls.Add(this.LeftPanel);
            this.Controls.Add(this.PB);
            this.Controls.Add(this.MainToolBar);
            this.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(1200, 750);
            this.Name = "MainForm";
            this.Text = "Brineto SimpleCAM - Stone Cutting";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.MainToolBar.ResumeLayout(false);
            this.MainToolBar.PerformLayout();
            this.ShapeGroup.ResumeLayout(false);
            this.PanelCircle.ResumeLayout(false);
            this.PanelArc.ResumeLayout(false);
            this.PanelQuadrilateral.ResumeLayout(false);
            this.PanelPolygonal.ResumeLayout(false);
            this.PanelNet.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.INetY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.INetX)).EndInit();
            this.BaseGroup.ResumeLayout(false);
            this.IStartPoint.ResumeLayout(false);
            this.IStartPoint.PerformLayout();
            this.LeftPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PB)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip MainToolBar;
        private System.Windows.Forms.ToolStripButton TBNet;
        private System.Windows.Forms.ToolStripSeparator TBS1;
        private System.Windows.Forms.ToolStripButton TBExport;
        private System.Windows.Forms.GroupBox ShapeGroup;
        private System.Windows.Forms.GroupBox BaseGroup;
        private System.Windows.Forms.PictureBox PB;
        private MelneNex.Controls.InputWUD ICircleVRadius;
        private System.Windows.Forms.Panel LeftPanel;
        private System.Windows.Forms.Panel IStartPoint;
        private System.Windows.Forms.RadioButton RightDown;
        private System.Windows.Forms.RadioButton RightUp;
        private System.Windows.Forms.RadioButton LeftDown;
        private System.Windows.Forms.RadioButton LeftUp;
        private MelneNex.Controls.InputWUD ICVelocity;
        private MelneNex.Controls.InputWUD IDepthStep;
        private MelneNex.Controls.InputWUD IDepth;
        private MelneNex.Controls.InputWUD IBevelAngle;
        private System.Windows.Forms.Panel PanelCircle;
        private System.Windows.Forms.ToolStripButton TBCircle;
        private System.Windows.Forms.ToolStripButton TBPolygonal;
        private System.Windows.Forms.ToolStripButton TBArc;
        private System.Windows.Forms.Panel PanelPolygonal;
        private MelneNex.Controls.InputWUD IPolygonalRadius;
        private MelneNex.Controls.InputWUD IPolygonalSideCount;
        private MelneNex.Controls.InputWUD IPolygonalRotatıon;
        private MelneNex.Controls.InputWUD IPolygonalSideLength;
        private System.Windows.Forms.RadioButton CCWButton;
        private System.Windows.Forms.RadioButton CWButton;
        private System.Windows.Forms.Panel PanelArc;
        private MelneNex.Controls.InputWUD IArcArcSize;
        private MelneNex.Controls.InputWUD IArcRotation;
        private MelneNex.Controls.InputWUD IArcBigRadius;
        private MelneNex.Controls.InputWUD IArcSliceCount;
        private MelneNex.Controls.InputWUD IArcSmallRadius;
        private MelneNex.Controls.InputWUD ICircleHRadius;
        private MelneNex.Controls.InputWUD ICircleVRotation;
        private System.Windows.Forms.Panel PanelNet;
        private System.Windows.Forms.DataGridView INetX;
        private System.Windows.Forms.DataGridViewTextBoxColumn Length;
        private System.Windows.Forms.DataGridViewTextBoxColumn Count;
        private System.Windows.Forms.DataGridView INetY;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.ToolStripLabel TBSizeL;
        private System.Windows.Forms.ToolStripButton TBQuadrilateral;
        private System.Windows.Forms.Panel PanelQuadrilateral;
        private MelneNex.Controls.InputWUD IQuadrilateralBLength;
        private MelneNex.Controls.InputWUD IQuadrilateralRotation;
        private MelneNex.Controls.InputWUD IQuadrilateralAngle;
        private MelneNex.Controls.InputWUD IQuadrilateralSLength;
        private MelneNex.Controls.InputWUD IQuadrilateralLLength;
        private System.Windows.Forms.ToolStripLabel TBSizeT;
        private MelneNex.Controls.InputWUD IGDVelocity;
        private System.Windows.Forms.SaveFileDialog SaveFile;
        private MelneNex.Controls.BrinetoCheckBox ICircleCircl;
        private MelneNex.Controls.BrinetoCheckBox IQuadrilateralTrapezius;
        private MelneNex.Controls.InputWUD ISawThickness;
        private MelneNex.Controls.InputWUD INetStartLength;
        private MelneNex.Controls.InputWUD ICircleVEntry;
    }
}
