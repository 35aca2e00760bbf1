namespace SCAM.GC
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.MainSplit = new System.Windows.Forms.SplitContainer();
            this.LeftSplit = new System.Windows.Forms.SplitContainer();
            this.SheetList = new System.Windows.Forms.DataGridView();
            this.SIndex = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SThumbnail = new System.Windows.Forms.DataGridViewImageColumn();
            this.SWidth = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SHeight = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SCount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SPressure = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SStock = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.STrim = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.STrimL = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.STrimR = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.STrimT = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.STrimB = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ProjectToolBar = new System.Windows.Forms.ToolStrip();
            this.DTBFile = new System.Windows.Forms.ToolStripDropDownButton();
            this.SheetToolBarFileNew = new System.Windows.Forms.ToolStripMenuItem();
            this.SheetToolBarFileS1 = new System.Windows.Forms.ToolStripSeparator();
            this.SheetToolBarFileOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.SheetToolBarFileSave = new System.Windows.Forms.ToolStripMenuItem();
            this.SheetToolBarFileSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.SheetToolBarFileS2 = new System.Windows.Forms.ToolStripSeparator();
            this.SheetToolBarFileExit = new System.Windows.Forms.ToolStripMenuItem();
            this.SheetToolBarS1 = new System.Windows.Forms.ToolStripSeparator();
            this.DTBAddSheet = new System.Windows.Forms.ToolStripSplitButton();
            this.DTBAddSheetAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.DTBAddSheetAddTable = new System.Windows.Forms.ToolStripMenuItem();
            this.DTBS1 = new System.Windows.Forms.ToolStripDropDownButton();
            this.DTBAddRectangle = new System.Windows.Forms.ToolStripMenuItem();
            this.DTBAddCircle = new System.Windows.Forms.ToolStripMenuItem();
            this.DTBAddEllipse = new System.Windows.Forms.ToolStripMenuItem();
            this.DTBAddPolygon = new System.Windows.Forms.ToolStripMenuItem();
            this.DTBAddArc = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.DTBAddDXF = new System.Windows.Forms.ToolStripMenuItem();
            this.DTBDelete = new System.Windows.Forms.ToolStripSplitButton();
            this.DTBDeleteAll = new System.Windows.Forms.ToolStripMenuItem();
            this.SheetToolBarS3 = new System.Windows.Forms.ToolStripSeparator();
            this.DTBUnit = new System.Windows.Forms.ToolStripDropDownButton();
            this.DTBUnitMM = new System.Windows.Forms.ToolStripMenuItem();
            this.DTBUnitCM = new System.Windows.Forms.ToolStripMenuItem();
            this.LeftStatus = new System.Windows.Forms.StatusStrip();
            this.LeftStatusSheetCount = new System.Windows.Forms.ToolStripStatusLabel();
            this.LeftStatusPartCount = new System.Windows.Forms.ToolStripStatusLabel();
            this.ShapeList = new System.Windows.Forms.DataGridView();
            this.PIndex = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PThumbnail = new System.Windows.Forms.DataGridViewImageColumn();
            this.PWidth = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PHeight = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PCount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PMargin = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FlowPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.RightStatus = new System.Windows.Forms.StatusStrip();
            this.RightStatusSheetCount = new System.Windows.Forms.ToolStripStatusLabel();
            this.RightStatusPartCount = new System.Windows.Forms.ToolStripStatusLabel();
            this.RightStatusCutLength = new System.Windows.Forms.ToolStripStatusLabel();
            this.NestingToolBar = new System.Windows.Forms.ToolStrip();
            this.NestingToolBarCompile = new System.Windows.Forms.ToolStripButton();
            this.NestingToolBarS2 = new System.Windows.Forms.ToolStripSeparator();
            this.NestingToolbarTextStyle = new System.Windows.Forms.ToolStripSplitButton();
            this.NestingToolbarTextStyleNone = new System.Windows.Forms.ToolStripMenuItem();
            this.NestingToolbarTextStyleDimension = new System.Windows.Forms.ToolStripMenuItem();
            this.NestingToolbarTextStyleDescription = new System.Windows.Forms.ToolStripMenuItem();
            this.NestingToolbarTextStyleAll = new System.Windows.Forms.ToolStripMenuItem();
            this.NestingToolBarPreviewStyle = new System.Windows.Forms.ToolStripSplitButton();
            this.NestingToolBar1Column = new System.Windows.Forms.ToolStripMenuItem();
            this.NestingToolBar2Column = new System.Windows.Forms.ToolStripMenuItem();
            this.NestingToolBar4Column = new System.Windows.Forms.ToolStripMenuItem();
            this.NestingToolbarPrint = new System.Windows.Forms.ToolStripSplitButton();
            this.NestingToolbarPrintPrint = new System.Windows.Forms.ToolStripMenuItem();
            this.NestingToolbarPrintPrintPreview = new System.Windows.Forms.ToolStripMenuItem();
            this.NestingToolbarPrintPageSetup = new System.Windows.Forms.ToolStripMenuItem();
            this.NestingToolBarS3 = new System.Windows.Forms.ToolStripSeparator();
            this.NestingToolBarOption = new System.Windows.Forms.ToolStripDropDownButton();
            this.NestingToolBarOptionOption = new System.Windows.Forms.ToolStripMenuItem();
            this.NestingToolBarOptionS1 = new System.Windows.Forms.ToolStripSeparator();
            this.NestingToolBarRotation = new System.Windows.Forms.ToolStripMenuItem();
            this.NestingToolBarCutDirection = new System.Windows.Forms.ToolStripMenuItem();
            this.NestingToolBarVertical = new System.Windows.Forms.ToolStripMenuItem();
            this.NestingToolBarHorizontal = new System.Windows.Forms.ToolStripMenuItem();
            this.NestingToolBarAuto = new System.Windows.Forms.ToolStripMenuItem();
            this.NestingToolBarExport = new System.Windows.Forms.ToolStripButton();
            this.NestingToolBarS4 = new System.Windows.Forms.ToolStripSeparator();
            this.NestingToolBarVelocity = new System.Windows.Forms.ToolStripComboBox();
            this.NestingToolBarVL = new System.Windows.Forms.ToolStripLabel();
            this.SaveFile = new System.Windows.Forms.SaveFileDialog();
            this.OpenFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.SaveGCode = new System.Windows.Forms.SaveFileDialog();
            this.OpenDXFFile = new System.Windows.Forms.OpenFileDialog();
            this.PrinterPageSetup = new System.Windows.Forms.PageSetupDialog();
            this.PrinterDialog = new System.Windows.Forms.PrintDialog();
            this.PrinterDocument = new System.Drawing.Printing.PrintDocument();
            this.PrinterPreview = new System.Windows.Forms.PrintPreviewDialog();
            ((System.ComponentModel.ISupportInitialize)(this.MainSplit)).BeginInit();
            this.MainSplit.Panel1.SuspendLayout();
            this.MainSplit.Panel2.SuspendLayout();
            this.MainSplit.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LeftSplit)).BeginInit();
            this.LeftSplit.Panel1.SuspendLayout();
            this.LeftSplit.Panel2.SuspendLayout();
            this.LeftSplit.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SheetList)).BeginInit();
            this.ProjectToolBar.SuspendLayout();
            this.LeftStatus.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ShapeList)).BeginInit();
            this.RightStatus.SuspendLayout();
            this.NestingToolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // MainSplit
            // 
            this.MainSplit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MainSplit.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.MainSplit.Location = new System.Drawing.Point(0, 0);
            this.MainSplit.Margin = new System.Windows.Forms.Padding(0);
            this.MainSplit.Name = "MainSplit";
            this.MainSplit.Panel1.BackColor = System.Drawing.SystemColors.Control;
            this.MainSplit.Panel1.Controls.Add(this.LeftSplit);
            this.MainSplit.Panel1MinSize = 500;
            this.MainSplit.Panel2.Controls.Add(this.FlowPanel);
            this.MainSplit.Panel2.Controls.Add(this.RightStatus);
            this.MainSplit.Panel2.Controls.Add(this.NestingToolBar);
            this.MainSplit.Panel2MinSize = 640;
            this.MainSplit.Size = new System.Drawing.Size(1470, 668);
            this.MainSplit.SplitterDistance = 540;
            this.MainSplit.SplitterWidth = 8;
            this.MainSplit.TabIndex = 0;
            this.MainSplit.TabStop = false;
            // 
            // LeftSplit
            // 
            this.LeftSplit.BackColor = System.Drawing.SystemColors.Window;
            this.LeftSplit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LeftSplit.Location = new System.Drawing.Point(0, 0);
            this.LeftSplit.Margin = new System.Windows.Forms.Padding(0);
            this.LeftSplit.Name = "LeftSplit";
            this.LeftSplit.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.LeftSplit.Panel1.BackColor = System.Drawing.SystemColors.Control;
            this.LeftSplit.Panel1.Controls.Add(this.SheetList);
            this.LeftSplit.Panel1.Controls.Add(this.ProjectToolBar);
            this.LeftSplit.Panel1MinSize = 100;
            this.LeftSplit.Panel2.BackColor = System.Drawing.SystemColors.Control;
            this.LeftSplit.Panel2.Controls.Add(this.LeftStatus);
            this.LeftSplit.Panel2.Controls.Add(this.ShapeList);
            this.LeftSplit.Panel2MinSize = 200;
            this.LeftSplit.Size = new System.Drawing.Size(540, 668);
            this.LeftSplit.SplitterDistance = 214;
            this.LeftSplit.TabIndex = 6;
            // 
            // SheetList
            // 
            this.SheetList.AllowUserToAddRows = false;
            this.SheetList.AllowUserToResizeColumns = false;
            this.SheetList.AllowUserToResizeRows = false;
            this.SheetList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.SheetList.BackgroundColor = System.Drawing.SystemColors.Control;
            this.SheetList.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.SheetList.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.SheetList.ColumnHeadersHeight = 32;
            this.SheetList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.SheetList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.SIndex,
            this.SThumbnail,
            this.SWidth,
            this.SHeight,
            this.SCount,
            this.SPressure,
            this.SStock,
            this.STrim,
            this.STrimL,
            this.STrimR,
            this.STrimT,
            this.STrimB,
            this.SDescription});
            this.SheetList.EnableHeadersVisualStyles = false;
            this.SheetList.GridColor = System.Drawing.SystemColors.ActiveBorder;
            this.SheetList.Location = new System.Drawing.Point(0, 80);
            this.SheetList.Margin = new System.Windows.Forms.Padding(0);
            this.SheetList.MultiSelect = false;
            this.SheetList.Name = "SheetList";
            this.SheetList.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.SheetList.RowHeadersWidth = 36;
            this.SheetList.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.SheetList.RowTemplate.Height = 32;
            this.SheetList.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.SheetList.Size = new System.Drawing.Size(539, 134);
            this.SheetList.TabIndex = 8;
            this.SheetList.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.SheetList_CellValidated);
            this.SheetList.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.SheetList_CellValueChanged);
            this.SheetList.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.SheetList_RowEnter);
            this.SheetList.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.SheetList_RowsAdded);
            this.SheetList.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.SheetList_RowsRemoved);
            this.SheetList.SelectionChanged += new System.EventHandler(this.SheetList_SelectionChanged);
            // 
            // SIndex
            // 
            this.SIndex.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.SIndex.HeaderText = "#";
            this.SIndex.Name = "SIndex";
            this.SIndex.ReadOnly = true;
            this.SIndex.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.SIndex.ToolTipText = "شماره";
            this.SIndex.Width = 36;
            // 
            // SThumbnail
            // 
            this.SThumbnail.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.NullValue = "System.Drawing.Bitmap";
            dataGridViewCellStyle1.Padding = new System.Windows.Forms.Padding(4);
            this.SThumbnail.DefaultCellStyle = dataGridViewCellStyle1;
            this.SThumbnail.HeaderText = "Sheet";
            this.SThumbnail.ImageLayout = System.Windows.Forms.DataGridViewImageCellLayout.Zoom;
            this.SThumbnail.Name = "SThumbnail";
            this.SThumbnail.ReadOnly = true;
            this.SThumbnail.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.SThumbnail.ToolTipText = "شیت";
            this.SThumbnail.Width = 64;
            // 
            // SWidth
            // 
            this.SWidth.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.NullValue = null;
            this.SWidth.DefaultCellStyle = dataGridViewCellStyle2;
            this.SWidth.HeaderText = "Length";
            this.SWidth.Name = "SWidth";
            this.SWidth.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.SWidth.ToolTipText = "درازای شیت بر حسب میلیمتر";
            this.SWidth.Width = 64;
            // 
            // SHeight
            // 
            this.SHeight.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.SHeight.DefaultCellStyle = dataGridViewCellStyle3;
            this.SHeight.HeaderText = "Width";
            this.SHeight.Name = "SHeight";
            this.SHeight.ToolTipText = "پهنای شیت بر حسب میلیمتر";
            this.SHeight.Width = 64;
            // 
            // SCount
            // 
            this.SCount.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.SCount.HeaderText = "Count";
            this.SCount.Name = "SCount";
            this.SCount.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.SCount.ToolTipText = "تعداد شیت";
            this.SCount.Width = 64;
            // 
            // SPressure
            // 
            this.SPressure.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.SPressure.HeaderText = "Pressure";
            this.SPressure.Name = "SPressure";
            this.SPressure.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.SPressure.ToolTipText = "فشار الماس بر حسب درصد";
            this.SPressure.Visible = false;
            this.SPressure.Width = 64;
            // 
            // SStock
            // 
            this.SStock.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.SStock.HeaderText = "Stock No";
            this.SStock.Name = "SStock";
            this.SStock.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.SStock.Visible = false;
            this.SStock.Width = 72;
            // 
            // STrim
            // 
            this.STrim.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.STrim.HeaderText = "Trim";
            this.STrim.Name = "STrim";
            this.STrim.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.STrim.ToolTipText = "تریم بر حسب میلیمتر";
            this.STrim.Width = 64;
            // 
            // STrimL
            // 
            this.STrimL.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.STrimL.HeaderText = "L";
            this.STrimL.Name = "STrimL";
            this.STrimL.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.STrimL.ToolTipText = "تریم چپ بر حسب میلیمتر";
            this.STrimL.Visible = false;
            this.STrimL.Width = 32;
            // 
            // STrimR
            // 
            this.STrimR.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.STrimR.HeaderText = "R";
            this.STrimR.Name = "STrimR";
            this.STrimR.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.STrimR.ToolTipText = "تریم راست بر حسب میلیمتر";
            this.STrimR.Visible = false;
            this.STrimR.Width = 32;
            // 
            // STrimT
            // 
            this.STrimT.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.STrimT.HeaderText = "T";
            this.STrimT.Name = "STrimT";
            this.STrimT.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.STrimT.ToolTipText = "تریم بالا بر حسب میلیمتر";
            this.STrimT.Visible = false;
            this.STrimT.Width = 32;
            // 
            // STrimB
            // 
            this.STrimB.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.STrimB.HeaderText = "B";
            this.STrimB.Name = "STrimB";
            this.STrimB.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.STrimB.ToolTipText = "تریم پایین بر حسب میلیمتر";
            this.STrimB.Visible = false;
            this.STrimB.Width = 32;
            // 
            // SDescription
            // 
            this.SDescription.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.SDescription.HeaderText = "Description";
            this.SDescription.Name = "SDescription";
            this.SDescription.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.SDescription.ToolTipText = "توضیحات";
            // 
            // ProjectToolBar
            // 
            this.ProjectToolBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ProjectToolBar.AutoSize = false;
            this.ProjectToolBar.Dock = System.Windows.Forms.DockStyle.None;
            this.ProjectToolBar.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.ProjectToolBar.GripMargin = new System.Windows.Forms.Padding(0);
            this.ProjectToolBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.ProjectToolBar.ImageScalingSize = new System.Drawing.Size(40, 40);
            this.ProjectToolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.DTBFile,
            this.SheetToolBarS1,
            this.DTBAddSheet,
            this.DTBS1,
            this.DTBDelete,
            this.SheetToolBarS3,
            this.DTBUnit});
            this.ProjectToolBar.Location = new System.Drawing.Point(0, 0);
            this.ProjectToolBar.Name = "ProjectToolBar";
            this.ProjectToolBar.Padding = new System.Windows.Forms.Padding(0, 4, 4, 4);
            this.ProjectToolBar.Size = new System.Drawing.Size(541, 80);
            this.ProjectToolBar.TabIndex = 6;
            // 
            // DTBFile
            // 
            this.DTBFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SheetToolBarFileNew,
            this.SheetToolBarFileS1,
            this.SheetToolBarFileOpen,
            this.SheetToolBarFileSave,
            this.SheetToolBarFileSaveAs,
            this.SheetToolBarFileS2,
            this.SheetToolBarFileExit});
            this.DTBFile.Image = global::SCAM.GC.Properties.Resources.Folder;
            this.DTBFile.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.DTBFile.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.DTBFile.Margin = new System.Windows.Forms.Padding(8, 4, 4, 4);
            this.DTBFile.Name = "DTBFile";
            this.DTBFile.Size = new System.Drawing.Size(76, 64);
            this.DTBFile.Text = "File";
            this.DTBFile.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.DTBFile.ToolTipText = "فایل";
            this.DTBFile.DropDownOpening += new System.EventHandler(this.DTBFile_DropDownOpening);
            // 
            // SheetToolBarFileNew
            // 
            this.SheetToolBarFileNew.Image = global::SCAM.GC.Properties.Resources.New;
            this.SheetToolBarFileNew.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.SheetToolBarFileNew.Name = "SheetToolBarFileNew";
            this.SheetToolBarFileNew.Padding = new System.Windows.Forms.Padding(4);
            this.SheetToolBarFileNew.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
            this.SheetToolBarFileNew.Size = new System.Drawing.Size(287, 52);
            this.SheetToolBarFileNew.Text = "New";
            this.SheetToolBarFileNew.ToolTipText = "فایل جدید";
            this.SheetToolBarFileNew.Click += new System.EventHandler(this.SheetToolBarFileNew_Click);
            // 
            // SheetToolBarFileS1
            // 
            this.SheetToolBarFileS1.Name = "SheetToolBarFileS1";
            this.SheetToolBarFileS1.Size = new System.Drawing.Size(276, 6);
            // 
            // SheetToolBarFileOpen
            // 
            this.SheetToolBarFileOpen.Image = global::SCAM.GC.Properties.Resources.Open;
            this.SheetToolBarFileOpen.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.SheetToolBarFileOpen.Name = "SheetToolBarFileOpen";
            this.SheetToolBarFileOpen.Padding = new System.Windows.Forms.Padding(4);
            this.SheetToolBarFileOpen.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.SheetToolBarFileOpen.Size = new System.Drawing.Size(287, 52);
            this.SheetToolBarFileOpen.Text = "Open";
            this.SheetToolBarFileOpen.ToolTipText = "باز کردن فایل";
            this.SheetToolBarFileOpen.Click += new System.EventHandler(this.SheetToolBarFileOpen_Click);
            // 
            // SheetToolBarFileSave
            // 
            this.SheetToolBarFileSave.Image = global::SCAM.GC.Properties.Resources.Save;
            this.SheetToolBarFileSave.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.SheetToolBarFileSave.Name = "SheetToolBarFileSave";
            this.SheetToolBarFileSave.Padding = new System.Windows.Forms.Padding(4);
            this.SheetToolBarFileSave.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.SheetToolBarFileSave.Size = new System.Drawing.Size(287, 52);
            this.SheetToolBarFileSave.Text = "Save";
            this.SheetToolBarFileSave.ToolTipText = "ذخیره فایل";
            this.SheetToolBarFileSave.Click += new System.EventHandler(this.SheetToolBarFileSave_Click);
            // 
            // SheetToolBarFileSaveAs
            // 
            this.SheetToolBarFileSaveAs.Image = global::SCAM.GC.Properties.Resources.Save;
            this.SheetToolBarFileSaveAs.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.SheetToolBarFileSaveAs.Name = "SheetToolBarFileSaveAs";
            this.SheetToolBarFileSaveAs.Padding = new System.Windows.Forms.Padding(4);
            this.SheetToolBarFileSaveAs.Size = new System.Drawing.Size(287, 52);
            this.SheetToolBarFileSaveAs.Text = "Save As ...";
            this.SheetToolBarFileSaveAs.ToolTipText = "ذخیره فایل با نام جدید";
            this.SheetToolBarFileSaveAs.Click += new System.EventHandler(this.SheetToolBarFileSaveAs_Click);
            // 
            // SheetToolBarFileS2
            // 
            this.SheetToolBarFileS2.Name = "SheetToolBarFileS2";
            this.SheetToolBarFileS2.Size = new System.Drawing.Size(276, 6);
            // 
            // SheetToolBarFileExit
            // 
            this.SheetToolBarFileExit.Image = global::SCAM.GC.Properties.Resources.Exit;
            this.SheetToolBarFileExit.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.SheetToolBarFileExit.Name = "SheetToolBarFileExit";
            this.SheetToolBarFileExit.Padding = new System.Windows.Forms.Padding(4);
            this.SheetToolBarFileExit.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.F4)));
            this.SheetToolBarFileExit.Size = new System.Drawing.Size(287, 52);
            this.SheetToolBarFileExit.Text = "Exit";
            this.SheetToolBarFileExit.ToolTipText = "خروج";
            this.SheetToolBarFileExit.Click += new System.EventHandler(this.SheetToolBarFileExit_Click);
            // 
            // SheetToolBarS1
            // 
            this.SheetToolBarS1.Margin = new System.Windows.Forms.Padding(2);
            this.SheetToolBarS1.Name = "SheetToolBarS1";
            this.SheetToolBarS1.Size = new System.Drawing.Size(6, 68);
            // 
            // DTBAddSheet
            // 
            this.DTBAddSheet.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.DTBAddSheetAdd,
            this.DTBAddSheetAddTable});
            this.DTBAddSheet.Image = global::SCAM.GC.Properties.Resources.AddSheet;
            this.DTBAddSheet.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.DTBAddSheet.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.DTBAddSheet.Margin = new System.Windows.Forms.Padding(4);
            this.DTBAddSheet.Name = "DTBAddSheet";
            this.DTBAddSheet.Size = new System.Drawing.Size(162, 64);
            this.DTBAddSheet.Text = "Add &Sheet";
            this.DTBAddSheet.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.DTBAddSheet.ToolTipText = "افزودن شیت (Ctrl+0)";
            this.DTBAddSheet.ButtonClick += new System.EventHandler(this.DTBAddSheet_ButtonClick);
            // 
            // DTBAddSheetAdd
            // 
            this.DTBAddSheetAdd.Image = global::SCAM.GC.Properties.Resources.AddSheet;
            this.DTBAddSheetAdd.Name = "DTBAddSheetAdd";
            this.DTBAddSheetAdd.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D0)));
            this.DTBAddSheetAdd.Size = new System.Drawing.Size(461, 46);
            this.DTBAddSheetAdd.Text = "Add Sheet";
            this.DTBAddSheetAdd.Click += new System.EventHandler(this.DTBAddSheetAdd_Click);
            // 
            // DTBAddSheetAddTable
            // 
            this.DTBAddSheetAddTable.Image = global::SCAM.GC.Properties.Resources.ImportFromTable;
            this.DTBAddSheetAddTable.Name = "DTBAddSheetAddTable";
            this.DTBAddSheetAddTable.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D9)));
            this.DTBAddSheetAddTable.Size = new System.Drawing.Size(461, 46);
            this.DTBAddSheetAddTable.Text = "Add Sheet From Table";
            this.DTBAddSheetAddTable.Click += new System.EventHandler(this.DTBAddSheetAddTable_Click);
            // 
            // DTBS1
            // 
            this.DTBS1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.DTBAddRectangle,
            this.DTBAddCircle,
            this.DTBAddEllipse,
            this.DTBAddPolygon,
            this.DTBAddArc,
            this.toolStripSeparator1,
            this.DTBAddDXF});
            this.DTBS1.Image = global::SCAM.GC.Properties.Resources.AddPart;
            this.DTBS1.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.DTBS1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.DTBS1.Margin = new System.Windows.Forms.Padding(4);
            this.DTBS1.Name = "DTBS1";
            this.DTBS1.Size = new System.Drawing.Size(136, 64);
            this.DTBS1.Text = "Add &Part";
            this.DTBS1.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.DTBS1.ToolTipText = "افزودن قطعه";
            this.DTBS1.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.DTBAddPart_DropDownItemClicked);
            // 
            // DTBAddRectangle
            // 
            this.DTBAddRectangle.Image = global::SCAM.GC.Properties.Resources.Rectangle;
            this.DTBAddRectangle.Margin = new System.Windows.Forms.Padding(4);
            this.DTBAddRectangle.Name = "DTBAddRectangle";
            this.DTBAddRectangle.Padding = new System.Windows.Forms.Padding(0);
            this.DTBAddRectangle.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D1)));
            this.DTBAddRectangle.Size = new System.Drawing.Size(322, 44);
            this.DTBAddRectangle.Tag = "Rectangle";
            this.DTBAddRectangle.Text = "Rectangle";
            this.DTBAddRectangle.ToolTipText = "مربع";
            // 
            // DTBAddCircle
            // 
            this.DTBAddCircle.Image = global::SCAM.GC.Properties.Resources.Circle;
            this.DTBAddCircle.Margin = new System.Windows.Forms.Padding(4);
            this.DTBAddCircle.Name = "DTBAddCircle";
            this.DTBAddCircle.Padding = new System.Windows.Forms.Padding(0);
            this.DTBAddCircle.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D2)));
            this.DTBAddCircle.Size = new System.Drawing.Size(322, 44);
            this.DTBAddCircle.Tag = "Circle";
            this.DTBAddCircle.Text = "Circle";
            this.DTBAddCircle.ToolTipText = "دایره";
            this.DTBAddCircle.Visible = false;
            // 
            // DTBAddEllipse
            // 
            this.DTBAddEllipse.Image = global::SCAM.GC.Properties.Resources.Ellipse;
            this.DTBAddEllipse.Margin = new System.Windows.Forms.Padding(4);
            this.DTBAddEllipse.Name = "DTBAddEllipse";
            this.DTBAddEllipse.Padding = new System.Windows.Forms.Padding(0);
            this.DTBAddEllipse.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D3)));
            this.DTBAddEllipse.Size = new System.Drawing.Size(322, 44);
            this.DTBAddEllipse.Tag = "Ellipse";
            this.DTBAddEllipse.Text = "Ellipse";
            this.DTBAddEllipse.ToolTipText = "بیضی";
            // 
            // DTBAddPolygon
            // 
            this.DTBAddPolygon.Image = global::SCAM.GC.Properties.Resources.Polygon;
            this.DTBAddPolygon.Margin = new System.Windows.Forms.Padding(4);
            this.DTBAddPolygon.Name = "DTBAddPolygon";
            this.DTBAddPolygon.Padding = new System.Windows.Forms.Padding(0);
            this.DTBAddPolygon.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D4)));
            this.DTBAddPolygon.Size = new System.Drawing.Size(322, 44);
            this.DTBAddPolygon.Tag = "Polygon";
            this.DTBAddPolygon.Text = "Polygon";
            this.DTBAddPolygon.ToolTipText = "چند ضلعی";
            // 
            // DTBAddArc
            // 
            this.DTBAddArc.Image = global::SCAM.GC.Properties.Resources.Arc;
            this.DTBAddArc.Margin = new System.Windows.Forms.Padding(4);
            this.DTBAddArc.Name = "DTBAddArc";
            this.DTBAddArc.Padding = new System.Windows.Forms.Padding(0);
            this.DTBAddArc.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D5)));
            this.DTBAddArc.Size = new System.Drawing.Size(322, 44);
            this.DTBAddArc.Tag = "Arc";
            this.DTBAddArc.Text = "Arc";
            this.DTBAddArc.ToolTipText = "کمان";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(319, 6);
            // 
            // DTBAddDXF
            // 
            this.DTBAddDXF.Image = global::SCAM.GC.Properties.Resources.DXF;
            this.DTBAddDXF.Margin = new System.Windows.Forms.Padding(4);
            this.DTBAddDXF.Name = "DTBAddDXF";
            this.DTBAddDXF.Padding = new System.Windows.Forms.Padding(0);
            this.DTBAddDXF.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D6)));
            this.DTBAddDXF.Size = new System.Drawing.Size(322, 44);
            this.DTBAddDXF.Tag = "DXF";
            this.DTBAddDXF.Text = "DXF";
            this.DTBAddDXF.ToolTipText = "شکل بصورت دی ایکس اف";
            // 
            // DTBDelete
            // 
            this.DTBDelete.DropDownButtonWidth = 20;
            this.DTBDelete.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.DTBDeleteAll});
            this.DTBDelete.Enabled = false;
            this.DTBDelete.Image = global::SCAM.GC.Properties.Resources.Delete;
            this.DTBDelete.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.DTBDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.DTBDelete.Margin = new System.Windows.Forms.Padding(4);
            this.DTBDelete.Name = "DTBDelete";
            this.DTBDelete.Size = new System.Drawing.Size(115, 80);
            this.DTBDelete.Text = "Delete";
            this.DTBDelete.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.DTBDelete.ToolTipText = "پاک کردن موردی";
            this.DTBDelete.ButtonClick += new System.EventHandler(this.SheetToolBarDelete_ButtonClick);
            // 
            // DTBDeleteAll
            // 
            this.DTBDeleteAll.Image = global::SCAM.GC.Properties.Resources.Delete;
            this.DTBDeleteAll.Name = "DTBDeleteAll";
            this.DTBDeleteAll.Padding = new System.Windows.Forms.Padding(4);
            this.DTBDeleteAll.Size = new System.Drawing.Size(241, 52);
            this.DTBDeleteAll.Text = "Delete All";
            this.DTBDeleteAll.ToolTipText = "پاک کردن همه";
            this.DTBDeleteAll.Click += new System.EventHandler(this.SheetToolBarDeleteAll_Click);
            // 
            // SheetToolBarS3
            // 
            this.SheetToolBarS3.Margin = new System.Windows.Forms.Padding(2);
            this.SheetToolBarS3.Name = "SheetToolBarS3";
            this.SheetToolBarS3.Size = new System.Drawing.Size(6, 68);
            // 
            // DTBUnit
            // 
            this.DTBUnit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.DTBUnitMM,
            this.DTBUnitCM});
            this.DTBUnit.Image = global::SCAM.GC.Properties.Resources.Ruler;
            this.DTBUnit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.DTBUnit.Margin = new System.Windows.Forms.Padding(4);
            this.DTBUnit.Name = "DTBUnit";
            this.DTBUnit.Size = new System.Drawing.Size(81, 80);
            this.DTBUnit.Text = "mm";
            this.DTBUnit.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.DTBUnit.ToolTipText = "واحد اندازه گیری";
            this.DTBUnit.Visible = false;
            // 
            // DTBUnitMM
            // 
            this.DTBUnitMM.Name = "DTBUnitMM";
            this.DTBUnitMM.Padding = new System.Windows.Forms.Padding(4);
            this.DTBUnitMM.Size = new System.Drawing.Size(166, 46);
            this.DTBUnitMM.Tag = "0";
            this.DTBUnitMM.Text = "mm";
            this.DTBUnitMM.ToolTipText = "واحد اندازه گیری میلیمتر";
            this.DTBUnitMM.Click += new System.EventHandler(this.DTBUnit_Click);
            // 
            // DTBUnitCM
            // 
            this.DTBUnitCM.Name = "DTBUnitCM";
            this.DTBUnitCM.Padding = new System.Windows.Forms.Padding(4);
            this.DTBUnitCM.Size = new System.Drawing.Size(166, 46);
            this.DTBUnitCM.Tag = "1";
            this.DTBUnitCM.Text = "cm";
            this.DTBUnitCM.ToolTipText = "واحد اندازه گیری سانتیمتر";
            this.DTBUnitCM.Click += new System.EventHandler(this.DTBUnit_Click);
            // 
            // LeftStatus
            // 
            this.LeftStatus.GripMargin = new System.Windows.Forms.Padding(0);
            this.LeftStatus.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.LeftStatus.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.LeftStatusSheetCount,
            this.LeftStatusPartCount});
            this.LeftStatus.Location = new System.Drawing.Point(0, 402);
            this.LeftStatus.Name = "LeftStatus";
            this.LeftStatus.Size = new System.Drawing.Size(540, 48);
            this.LeftStatus.SizingGrip = false;
            this.LeftStatus.TabIndex = 16;
            this.LeftStatus.Text = "statusStrip1";
            // 
            // LeftStatusSheetCount
            // 
            this.LeftStatusSheetCount.BackColor = System.Drawing.SystemColors.Control;
            this.LeftStatusSheetCount.Margin = new System.Windows.Forms.Padding(4, 4, 8, 4);
            this.LeftStatusSheetCount.Name = "LeftStatusSheetCount";
            this.LeftStatusSheetCount.Padding = new System.Windows.Forms.Padding(4);
            this.LeftStatusSheetCount.Size = new System.Drawing.Size(168, 40);
            this.LeftStatusSheetCount.Text = "Sheet Count: ";
            // 
            // LeftStatusPartCount
            // 
            this.LeftStatusPartCount.BackColor = System.Drawing.SystemColors.Control;
            this.LeftStatusPartCount.Margin = new System.Windows.Forms.Padding(4, 4, 8, 4);
            this.LeftStatusPartCount.Name = "LeftStatusPartCount";
            this.LeftStatusPartCount.Padding = new System.Windows.Forms.Padding(4);
            this.LeftStatusPartCount.Size = new System.Drawing.Size(147, 40);
            this.LeftStatusPartCount.Text = "Part Count: ";
            // 
            // ShapeList
            // 
            this.ShapeList.AllowUserToAddRows = false;
            this.ShapeList.AllowUserToResizeColumns = false;
            this.ShapeList.AllowUserToResizeRows = false;
            this.ShapeList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ShapeList.BackgroundColor = System.Drawing.SystemColors.Control;
            this.ShapeList.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ShapeList.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.ShapeList.ColumnHeadersHeight = 32;
            this.ShapeList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.ShapeList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.PIndex,
            this.PThumbnail,
            this.PWidth,
            this.PHeight,
            this.PCount,
            this.PMargin,
            this.PDescription});
            this.ShapeList.EnableHeadersVisualStyles = false;
            this.ShapeList.GridColor = System.Drawing.SystemColors.ActiveBorder;
            this.ShapeList.Location = new System.Drawing.Point(0, 0);
            this.ShapeList.Margin = new System.Windows.Forms.Padding(0);
            this.ShapeList.MultiSelect = false;
            this.ShapeList.Name = "ShapeList";
            this.ShapeList.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.ShapeList.RowHeadersWidth = 36;
            this.ShapeList.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.ShapeList.RowTemplate.Height = 32;
            this.ShapeList.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.ShapeList.Size = new System.Drawing.Size(539, 419);
            this.ShapeList.TabIndex = 10;
            this.ShapeList.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.PartList_CellValidated);
            this.ShapeList.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.ShapeList_CellValueChanged);
            this.ShapeList.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.PartList_RowEnter);
            this.ShapeList.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.PartList_RowsAdded);
            this.ShapeList.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.PartList_RowsRemoved);
            this.ShapeList.RowValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.PartList_RowValidated);
            this.ShapeList.SelectionChanged += new System.EventHandler(this.ShapeList_SelectionChanged);
            // 
            // PIndex
            // 
            this.PIndex.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.PIndex.HeaderText = "#";
            this.PIndex.Name = "PIndex";
            this.PIndex.ReadOnly = true;
            this.PIndex.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.PIndex.ToolTipText = "شماره";
            this.PIndex.Width = 36;
            // 
            // PThumbnail
            // 
            this.PThumbnail.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.NullValue = "System.Drawing.Bitmap";
            dataGridViewCellStyle4.Padding = new System.Windows.Forms.Padding(4);
            this.PThumbnail.DefaultCellStyle = dataGridViewCellStyle4;
            this.PThumbnail.HeaderText = "Shape";
            this.PThumbnail.ImageLayout = System.Windows.Forms.DataGridViewImageCellLayout.Zoom;
            this.PThumbnail.Name = "PThumbnail";
            this.PThumbnail.ReadOnly = true;
            this.PThumbnail.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.PThumbnail.ToolTipText = "قطعه";
            this.PThumbnail.Width = 64;
            // 
            // PWidth
            // 
            this.PWidth.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.NullValue = null;
            this.PWidth.DefaultCellStyle = dataGridViewCellStyle5;
            this.PWidth.HeaderText = "Length";
            this.PWidth.Name = "PWidth";
            this.PWidth.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.PWidth.ToolTipText = "درازای قطعه بر حسب میلیمتر";
            this.PWidth.Width = 64;
            // 
            // PHeight
            // 
            this.PHeight.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.PHeight.DefaultCellStyle = dataGridViewCellStyle6;
            this.PHeight.HeaderText = "Width";
            this.PHeight.Name = "PHeight";
            this.PHeight.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.PHeight.ToolTipText = "پهنای قطعه  بر حسب میلیمتر";
            this.PHeight.Width = 64;
            // 
            // PCount
            // 
            this.PCount.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.PCount.HeaderText = "Count";
            this.PCount.Name = "PCount";
            this.PCount.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.PCount.ToolTipText = "تعداد قطعه";
            this.PCount.Width = 64;
            // 
            // PMargin
            // 
            this.PMargin.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.PMargin.DefaultCellStyle = dataGridViewCellStyle7;
            this.PMargin.HeaderText = "Margin";
            this.PMargin.Name = "PMargin";
            this.PMargin.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.PMargin.ToolTipText = "فاصله از کناره ها بر حسب میلیمتر";
            this.PMargin.Width = 64;
            // 
            // PDescription
            // 
            this.PDescription.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.PDescription.HeaderText = "Description";
            this.PDescription.Name = "PDescription";
            this.PDescription.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.PDescription.ToolTipText = "توضیحات";
            // 
            // FlowPanel
            // 
            this.FlowPanel.AutoScroll = true;
            this.FlowPanel.AutoScrollMargin = new System.Drawing.Size(8, 8);
            this.FlowPanel.BackColor = System.Drawing.SystemColors.Control;
            this.FlowPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FlowPanel.Location = new System.Drawing.Point(0, 80);
            this.FlowPanel.Margin = new System.Windows.Forms.Padding(0);
            this.FlowPanel.Name = "FlowPanel";
            this.FlowPanel.Size = new System.Drawing.Size(922, 540);
            this.FlowPanel.TabIndex = 13;
            this.FlowPanel.ClientSizeChanged += new System.EventHandler(this.FlowPanel_ClientSizeChanged);
            this.FlowPanel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.FlowPanel_MouseClick);
            // 
            // RightStatus
            // 
            this.RightStatus.GripMargin = new System.Windows.Forms.Padding(0);
            this.RightStatus.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.RightStatus.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.RightStatusSheetCount,
            this.RightStatusPartCount,
            this.RightStatusCutLength});
            this.RightStatus.Location = new System.Drawing.Point(0, 620);
            this.RightStatus.Name = "RightStatus";
            this.RightStatus.Size = new System.Drawing.Size(922, 48);
            this.RightStatus.SizingGrip = false;
            this.RightStatus.TabIndex = 15;
            this.RightStatus.Text = "statusStrip1";
            // 
            // RightStatusSheetCount
            // 
            this.RightStatusSheetCount.BackColor = System.Drawing.SystemColors.Control;
            this.RightStatusSheetCount.Margin = new System.Windows.Forms.Padding(4, 4, 8, 4);
            this.RightStatusSheetCount.Name = "RightStatusSheetCount";
            this.RightStatusSheetCount.Padding = new System.Windows.Forms.Padding(4);
            this.RightStatusSheetCount.Size = new System.Drawing.Size(168, 40);
            this.RightStatusSheetCount.Text = "Sheet Count: ";
            // 
            // RightStatusPartCount
            // 
            this.RightStatusPartCount.BackColor = System.Drawing.SystemColors.Control;
            this.RightStatusPartCount.Margin = new System.Windows.Forms.Padding(4, 4, 8, 4);
            this.RightStatusPartCount.Name = "RightStatusPartCount";
            this.RightStatusPartCount.Padding = new System.Windows.Forms.Padding(4);
            this.RightStatusPartCount.Size = new System.Drawing.Size(147, 40);
            this.RightStatusPartCount.Text = "Part Count: ";
            // 
            // RightStatusCutLength
            // 
            this.RightStatusCutLength.BackColor = System.Drawing.SystemColors.Control;
            this.RightStatusCutLength.Margin = new System.Windows.Forms.Padding(4, 4, 8, 4);
            this.RightStatusCutLength.Name = "RightStatusCutLength";
            this.RightStatusCutLength.Padding = new System.Windows.Forms.Padding(4);
            this.RightStatusCutLength.Size = new System.Drawing.Size(146, 40);
            this.RightStatusCutLength.Text = "Cut Length:";
            // 
            // NestingToolBar
            // 
            this.NestingToolBar.AutoSize = false;
            this.NestingToolBar.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.NestingToolBar.GripMargin = new System.Windows.Forms.Padding(0);
            this.NestingToolBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.NestingToolBar.ImageScalingSize = new System.Drawing.Size(40, 40);
            this.NestingToolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.NestingToolBarCompile,
            this.NestingToolBarS2,
            this.NestingToolbarTextStyle,
            this.NestingToolBarPreviewStyle,
            this.NestingToolbarPrint,
            this.NestingToolBarS3,
            this.NestingToolBarOption,
            this.NestingToolBarExport,
            this.NestingToolBarS4,
            this.NestingToolBarVelocity,
            this.NestingToolBarVL});
            this.NestingToolBar.Location = new System.Drawing.Point(0, 0);
            this.NestingToolBar.Name = "NestingToolBar";
            this.NestingToolBar.Padding = new System.Windows.Forms.Padding(4);
            this.NestingToolBar.Size = new System.Drawing.Size(922, 80);
            this.NestingToolBar.TabIndex = 10;
            // 
            // NestingToolBarCompile
            // 
            this.NestingToolBarCompile.Enabled = false;
            this.NestingToolBarCompile.Image = global::SCAM.GC.Properties.Resources.Run;
            this.NestingToolBarCompile.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.NestingToolBarCompile.Margin = new System.Windows.Forms.Padding(5, 4, 4, 4);
            this.NestingToolBarCompile.Name = "NestingToolBarCompile";
            this.NestingToolBarCompile.Size = new System.Drawing.Size(72, 64);
            this.NestingToolBarCompile.Text = "&Nest";
            this.NestingToolBarCompile.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.NestingToolBarCompile.ToolTipText = "چیدمان (Ctrl+Enter)";
            this.NestingToolBarCompile.Click += new System.EventHandler(this.NestingToolBarCompile_Click);
            // 
            // NestingToolBarS2
            // 
            this.NestingToolBarS2.Margin = new System.Windows.Forms.Padding(2);
            this.NestingToolBarS2.Name = "NestingToolBarS2";
            this.NestingToolBarS2.Size = new System.Drawing.Size(6, 68);
            // 
            // NestingToolbarTextStyle
            // 
            this.NestingToolbarTextStyle.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.NestingToolbarTextStyleNone,
            this.NestingToolbarTextStyleDimension,
            this.NestingToolbarTextStyleDescription,
            this.NestingToolbarTextStyleAll});
            this.NestingToolbarTextStyle.Image = global::SCAM.GC.Properties.Resources.TextNone;
            this.NestingToolbarTextStyle.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.NestingToolbarTextStyle.Margin = new System.Windows.Forms.Padding(4);
            this.NestingToolbarTextStyle.Name = "NestingToolbarTextStyle";
            this.NestingToolbarTextStyle.Padding = new System.Windows.Forms.Padding(4);
            this.NestingToolbarTextStyle.Size = new System.Drawing.Size(158, 64);
            this.NestingToolbarTextStyle.Tag = "0";
            this.NestingToolbarTextStyle.Text = "&Text View";
            this.NestingToolbarTextStyle.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.NestingToolbarTextStyle.ToolTipText = "نمایش ابعاد و توضیحات (Ctrl+T)";
            this.NestingToolbarTextStyle.ButtonClick += new System.EventHandler(this.NestingToolbarTextStyle_ButtonClick);
            this.NestingToolbarTextStyle.DropDownOpening += new System.EventHandler(this.NestingToolbarTextStyle_DropDownOpening);
            // 
            // NestingToolbarTextStyleNone
            // 
            this.NestingToolbarTextStyleNone.CheckOnClick = true;
            this.NestingToolbarTextStyleNone.Image = global::SCAM.GC.Properties.Resources.TextNone;
            this.NestingToolbarTextStyleNone.Name = "NestingToolbarTextStyleNone";
            this.NestingToolbarTextStyleNone.Padding = new System.Windows.Forms.Padding(4);
            this.NestingToolbarTextStyleNone.Size = new System.Drawing.Size(417, 52);
            this.NestingToolbarTextStyleNone.Tag = "0";
            this.NestingToolbarTextStyleNone.Text = "None";
            this.NestingToolbarTextStyleNone.CheckedChanged += new System.EventHandler(this.NestingToolbarTextStyleAll_CheckedChanged);
            // 
            // NestingToolbarTextStyleDimension
            // 
            this.NestingToolbarTextStyleDimension.CheckOnClick = true;
            this.NestingToolbarTextStyleDimension.Image = global::SCAM.GC.Properties.Resources.Dimension;
            this.NestingToolbarTextStyleDimension.Name = "NestingToolbarTextStyleDimension";
            this.NestingToolbarTextStyleDimension.Padding = new System.Windows.Forms.Padding(4);
            this.NestingToolbarTextStyleDimension.Size = new System.Drawing.Size(417, 52);
            this.NestingToolbarTextStyleDimension.Tag = "1";
            this.NestingToolbarTextStyleDimension.Text = "Dimension";
            this.NestingToolbarTextStyleDimension.ToolTipText = "نمایش ابعاد ";
            this.NestingToolbarTextStyleDimension.CheckedChanged += new System.EventHandler(this.NestingToolbarTextStyleAll_CheckedChanged);
            // 
            // NestingToolbarTextStyleDescription
            // 
            this.NestingToolbarTextStyleDescription.CheckOnClick = true;
            this.NestingToolbarTextStyleDescription.Image = global::SCAM.GC.Properties.Resources.Description;
            this.NestingToolbarTextStyleDescription.Name = "NestingToolbarTextStyleDescription";
            this.NestingToolbarTextStyleDescription.Padding = new System.Windows.Forms.Padding(4);
            this.NestingToolbarTextStyleDescription.Size = new System.Drawing.Size(417, 52);
            this.NestingToolbarTextStyleDescription.Tag = "2";
            this.NestingToolbarTextStyleDescription.Text = "Description";
            this.NestingToolbarTextStyleDescription.ToolTipText = "نمایش توضیحات ";
            this.NestingToolbarTextStyleDescription.CheckedChanged += new System.EventHandler(this.NestingToolbarTextStyleAll_CheckedChanged);
            // 
            // NestingToolbarTextStyleAll
            // 
            this.NestingToolbarTextStyleAll.CheckOnClick = true;
            this.NestingToolbarTextStyleAll.Image = global::SCAM.GC.Properties.Resources.Dimension_Description;
            this.NestingToolbarTextStyleAll.Name = "NestingToolbarTextStyleAll";
            this.NestingToolbarTextStyleAll.Padding = new System.Windows.Forms.Padding(4);
            this.NestingToolbarTextStyleAll.Size = new System.Drawing.Size(417, 52);
            this.NestingToolbarTextStyleAll.Tag = "3";
            this.NestingToolbarTextStyleAll.Text = "Dimension && Description";
            this.NestingToolbarTextStyleAll.ToolTipText = "نمایش ابعاد و توضیحات ";
            this.NestingToolbarTextStyleAll.CheckedChanged += new System.EventHandler(this.NestingToolbarTextStyleAll_CheckedChanged);
            // 
            // NestingToolBarPreviewStyle
            // 
            this.NestingToolBarPreviewStyle.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.NestingToolBar1Column,
            this.NestingToolBar2Column,
            this.NestingToolBar4Column});
            this.NestingToolBarPreviewStyle.Image = global::SCAM.GC.Properties.Resources.Image1C;
            this.NestingToolBarPreviewStyle.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.NestingToolBarPreviewStyle.Margin = new System.Windows.Forms.Padding(4);
            this.NestingToolBarPreviewStyle.Name = "NestingToolBarPreviewStyle";
            this.NestingToolBarPreviewStyle.Padding = new System.Windows.Forms.Padding(4);
            this.NestingToolBarPreviewStyle.Size = new System.Drawing.Size(139, 64);
            this.NestingToolBarPreviewStyle.Tag = "0";
            this.NestingToolBarPreviewStyle.Text = "Pre&view";
            this.NestingToolBarPreviewStyle.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.NestingToolBarPreviewStyle.ToolTipText = "نمایش چند ستونی (Ctrl+W)";
            this.NestingToolBarPreviewStyle.ButtonClick += new System.EventHandler(this.NestingToolBarPreviewStyle_ButtonClick);
            // 
            // NestingToolBar1Column
            // 
            this.NestingToolBar1Column.CheckOnClick = true;
            this.NestingToolBar1Column.Image = global::SCAM.GC.Properties.Resources.Image1C;
            this.NestingToolBar1Column.Name = "NestingToolBar1Column";
            this.NestingToolBar1Column.Padding = new System.Windows.Forms.Padding(4);
            this.NestingToolBar1Column.Size = new System.Drawing.Size(251, 52);
            this.NestingToolBar1Column.Tag = "0";
            this.NestingToolBar1Column.Text = "1 Column";
            this.NestingToolBar1Column.ToolTipText = "نمایش بصورت یک ستونی";
            this.NestingToolBar1Column.CheckedChanged += new System.EventHandler(this.NestingToolBarColumn_CheckedChanged);
            // 
            // NestingToolBar2Column
            // 
            this.NestingToolBar2Column.CheckOnClick = true;
            this.NestingToolBar2Column.Image = global::SCAM.GC.Properties.Resources.Image2C;
            this.NestingToolBar2Column.Name = "NestingToolBar2Column";
            this.NestingToolBar2Column.Padding = new System.Windows.Forms.Padding(4);
            this.NestingToolBar2Column.Size = new System.Drawing.Size(251, 52);
            this.NestingToolBar2Column.Tag = "1";
            this.NestingToolBar2Column.Text = "2 Columns";
            this.NestingToolBar2Column.ToolTipText = "نمایش بصورت دو ستونی";
            this.NestingToolBar2Column.CheckedChanged += new System.EventHandler(this.NestingToolBarColumn_CheckedChanged);
            // 
            // NestingToolBar4Column
            // 
            this.NestingToolBar4Column.CheckOnClick = true;
            this.NestingToolBar4Column.Image = global::SCAM.GC.Properties.Resources.Image4C;
            this.NestingToolBar4Column.Name = "NestingToolBar4Column";
            this.NestingToolBar4Column.Padding = new System.Windows.Forms.Padding(4);
            this.NestingToolBar4Column.Size = new System.Drawing.Size(251, 52);
            this.NestingToolBar4Column.Tag = "2";
            this.NestingToolBar4Column.Text = "4 Columns";
            this.NestingToolBar4Column.ToolTipText = "نمایش بصورت چهار ستونی";
            this.NestingToolBar4Column.CheckedChanged += new System.EventHandler(this.NestingToolBarColumn_CheckedChanged);
            // 
            // NestingToolbarPrint
            // 
            this.NestingToolbarPrint.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.NestingToolbarPrintPrint,
            this.NestingToolbarPrintPrintPreview,
            this.NestingToolbarPrintPageSetup});
            this.NestingToolbarPrint.Enabled = false;
            this.NestingToolbarPrint.Image = global::SCAM.GC.Properties.Resources.Printer;
            this.NestingToolbarPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.NestingToolbarPrint.Margin = new System.Windows.Forms.Padding(5, 4, 4, 4);
            this.NestingToolbarPrint.Name = "NestingToolbarPrint";
            this.NestingToolbarPrint.Size = new System.Drawing.Size(96, 64);
            this.NestingToolbarPrint.Text = "Print";
            this.NestingToolbarPrint.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.NestingToolbarPrint.ToolTipText = "چاپ";
            this.NestingToolbarPrint.ButtonClick += new System.EventHandler(this.NestingToolbarPrint_ButtonClick);
            // 
            // NestingToolbarPrintPrint
            // 
            this.NestingToolbarPrintPrint.Image = global::SCAM.GC.Properties.Resources.Printer;
            this.NestingToolbarPrintPrint.Name = "NestingToolbarPrintPrint";
            this.NestingToolbarPrintPrint.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P)));
            this.NestingToolbarPrintPrint.Size = new System.Drawing.Size(272, 46);
            this.NestingToolbarPrintPrint.Text = "Print";
            this.NestingToolbarPrintPrint.ToolTipText = "چاپ";
            this.NestingToolbarPrintPrint.Click += new System.EventHandler(this.NestingToolbarPrintPrint_Click);
            // 
            // NestingToolbarPrintPrintPreview
            // 
            this.NestingToolbarPrintPrintPreview.Image = global::SCAM.GC.Properties.Resources.PrinterPreview;
            this.NestingToolbarPrintPrintPreview.Name = "NestingToolbarPrintPrintPreview";
            this.NestingToolbarPrintPrintPreview.Size = new System.Drawing.Size(272, 46);
            this.NestingToolbarPrintPrintPreview.Text = "Print Preview";
            this.NestingToolbarPrintPrintPreview.ToolTipText = "پیش نمایش چاپ";
            this.NestingToolbarPrintPrintPreview.Click += new System.EventHandler(this.NestingToolbarPrintPrintPreview_Click);
            // 
            // NestingToolbarPrintPageSetup
            // 
            this.NestingToolbarPrintPageSetup.Image = global::SCAM.GC.Properties.Resources.PrinterSetup;
            this.NestingToolbarPrintPageSetup.Name = "NestingToolbarPrintPageSetup";
            this.NestingToolbarPrintPageSetup.Size = new System.Drawing.Size(272, 46);
            this.NestingToolbarPrintPageSetup.Text = "Page Setup";
            this.NestingToolbarPrintPageSetup.ToolTipText = "تنظیمات چاپ";
            this.NestingToolbarPrintPageSetup.Click += new System.EventHandler(this.NestingToolbarPrintPageSetup_Click);
            // 
            // NestingToolBarS3
            // 
            this.NestingToolBarS3.Margin = new System.Windows.Forms.Padding(2);
            this.NestingToolBarS3.Name = "NestingToolBarS3";
            this.NestingToolBarS3.Size = new System.Drawing.Size(6, 68);
            // 
            // NestingToolBarOption
            // 
            this.NestingToolBarOption.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.NestingToolBarOptionOption,
            this.NestingToolBarOptionS1,
            this.NestingToolBarRotation,
            this.NestingToolBarCutDirection});
            this.NestingToolBarOption.Image = global::SCAM.GC.Properties.Resources.Setting;
            this.NestingToolBarOption.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.NestingToolBarOption.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.NestingToolBarOption.Margin = new System.Windows.Forms.Padding(4);
            this.NestingToolBarOption.Name = "NestingToolBarOption";
            this.NestingToolBarOption.Size = new System.Drawing.Size(126, 64);
            this.NestingToolBarOption.Text = "&Oprtion";
            this.NestingToolBarOption.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.NestingToolBarOption.ToolTipText = "تنظیمات";
            // 
            // NestingToolBarOptionOption
            // 
            this.NestingToolBarOptionOption.Image = global::SCAM.GC.Properties.Resources.Setting;
            this.NestingToolBarOptionOption.Name = "NestingToolBarOptionOption";
            this.NestingToolBarOptionOption.Size = new System.Drawing.Size(231, 46);
            this.NestingToolBarOptionOption.Text = "Option";
            this.NestingToolBarOptionOption.Click += new System.EventHandler(this.NestingToolBarOptionOption_Click);
            // 
            // NestingToolBarOptionS1
            // 
            this.NestingToolBarOptionS1.Name = "NestingToolBarOptionS1";
            this.NestingToolBarOptionS1.Size = new System.Drawing.Size(228, 6);
            // 
            // NestingToolBarRotation
            // 
            this.NestingToolBarRotation.CheckOnClick = true;
            this.NestingToolBarRotation.Image = global::SCAM.GC.Properties.Resources.CCW;
            this.NestingToolBarRotation.Name = "NestingToolBarRotation";
            this.NestingToolBarRotation.Size = new System.Drawing.Size(231, 46);
            this.NestingToolBarRotation.Text = "Rotatable";
            this.NestingToolBarRotation.CheckedChanged += new System.EventHandler(this.NestingToolBarRotation_CheckedChanged);
            // 
            // NestingToolBarCutDirection
            // 
            this.NestingToolBarCutDirection.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.NestingToolBarVertical,
            this.NestingToolBarHorizontal,
            this.NestingToolBarAuto});
            this.NestingToolBarCutDirection.Image = global::SCAM.GC.Properties.Resources.Vertical;
            this.NestingToolBarCutDirection.Name = "NestingToolBarCutDirection";
            this.NestingToolBarCutDirection.Size = new System.Drawing.Size(231, 46);
            this.NestingToolBarCutDirection.Text = "Arrange";
            this.NestingToolBarCutDirection.DropDownOpening += new System.EventHandler(this.NestingToolBarCutDirection_DropDownOpening);
            // 
            // NestingToolBarVertical
            // 
            this.NestingToolBarVertical.CheckOnClick = true;
            this.NestingToolBarVertical.Image = global::SCAM.GC.Properties.Resources.Vertical;
            this.NestingToolBarVertical.Name = "NestingToolBarVertical";
            this.NestingToolBarVertical.Padding = new System.Windows.Forms.Padding(4);
            this.NestingToolBarVertical.Size = new System.Drawing.Size(248, 52);
            this.NestingToolBarVertical.Tag = "0";
            this.NestingToolBarVertical.Text = "Vertical";
            this.NestingToolBarVertical.ToolTipText = "چیدمان در عرض";
            this.NestingToolBarVertical.CheckedChanged += new System.EventHandler(this.NestingToolBarDirection_CheckedChanged);
            // 
            // NestingToolBarHorizontal
            // 
            this.NestingToolBarHorizontal.CheckOnClick = true;
            this.NestingToolBarHorizontal.Image = global::SCAM.GC.Properties.Resources.Horizontal;
            this.NestingToolBarHorizontal.Name = "NestingToolBarHorizontal";
            this.NestingToolBarHorizontal.Padding = new System.Windows.Forms.Padding(4);
            this.NestingToolBarHorizontal.Size = new System.Drawing.Size(248, 52);
            this.NestingToolBarHorizontal.Tag = "1";
            this.NestingToolBarHorizontal.Text = "Horizontal";
            this.NestingToolBarHorizontal.ToolTipText = "چیدمان در طول";
            this.NestingToolBarHorizontal.CheckedChanged += new System.EventHandler(this.NestingToolBarDirection_CheckedChanged);
            // 
            // NestingToolBarAuto
            // 
            this.NestingToolBarAuto.CheckOnClick = true;
            this.NestingToolBarAuto.Image = global::SCAM.GC.Properties.Resources.NestingDirection;
            this.NestingToolBarAuto.Name = "NestingToolBarAuto";
            this.NestingToolBarAuto.Padding = new System.Windows.Forms.Padding(4);
            this.NestingToolBarAuto.Size = new System.Drawing.Size(248, 52);
            this.NestingToolBarAuto.Tag = "2";
            this.NestingToolBarAuto.Text = "Auto";
            this.NestingToolBarAuto.ToolTipText = "چیدمان در جهت مناسب تر";
            this.NestingToolBarAuto.CheckedChanged += new System.EventHandler(this.NestingToolBarDirection_CheckedChanged);
            // 
            // NestingToolBarExport
            // 
            this.NestingToolBarExport.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.NestingToolBarExport.Enabled = false;
            this.NestingToolBarExport.Image = global::SCAM.GC.Properties.Resources.Export;
            this.NestingToolBarExport.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.NestingToolBarExport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.NestingToolBarExport.Margin = new System.Windows.Forms.Padding(4, 4, 8, 4);
            this.NestingToolBarExport.Name = "NestingToolBarExport";
            this.NestingToolBarExport.Size = new System.Drawing.Size(92, 64);
            this.NestingToolBarExport.Text = "&Export";
            this.NestingToolBarExport.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.NestingToolBarExport.ToolTipText = "تولید جی کد (Ctrl+E)";
            this.NestingToolBarExport.Click += new System.EventHandler(this.NestingToolBarExport_Click);
            // 
            // NestingToolBarS4
            // 
            this.NestingToolBarS4.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.NestingToolBarS4.Margin = new System.Windows.Forms.Padding(4);
            this.NestingToolBarS4.Name = "NestingToolBarS4";
            this.NestingToolBarS4.Size = new System.Drawing.Size(6, 64);
            // 
            // NestingToolBarVelocity
            // 
            this.NestingToolBarVelocity.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.NestingToolBarVelocity.DropDownWidth = 64;
            this.NestingToolBarVelocity.Enabled = false;
            this.NestingToolBarVelocity.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
            this.NestingToolBarVelocity.Items.AddRange(new object[] {
            "50",
            "100",
            "250",
            "500",
            "750",
            "1000",
            "1500",
            "2000"});
            this.NestingToolBarVelocity.Margin = new System.Windows.Forms.Padding(4);
            this.NestingToolBarVelocity.Name = "NestingToolBarVelocity";
            this.NestingToolBarVelocity.Size = new System.Drawing.Size(75, 64);
            this.NestingToolBarVelocity.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NestingToolBarVelocity_KeyPress);
            this.NestingToolBarVelocity.Validating += new System.ComponentModel.CancelEventHandler(this.NestingToolBarVelocity_Validating);
            // 
            // NestingToolBarVL
            // 
            this.NestingToolBarVL.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.NestingToolBarVL.Enabled = false;
            this.NestingToolBarVL.Margin = new System.Windows.Forms.Padding(4, 4, 0, 4);
            this.NestingToolBarVL.Name = "NestingToolBarVL";
            this.NestingToolBarVL.Size = new System.Drawing.Size(119, 36);
            this.NestingToolBarVL.Text = "V (mm/s)";
            this.NestingToolBarVL.ToolTipText = "سرعت برش بر حسب میلیمتر بر ثانیه";
            // 
            // SaveFile
            // 
            this.SaveFile.Filter = "Brineto S-CAM Glass Cut List|*.rscgcl";
            this.SaveFile.RestoreDirectory = true;
            this.SaveFile.Title = "Brineto S-CAM Save File";
            // 
            // OpenFileDialog
            // 
            this.OpenFileDialog.Filter = "Brineto S-CAM Glass Cut List|*.rscgcl";
            this.OpenFileDialog.RestoreDirectory = true;
            // 
            // SaveGCode
            // 
            this.SaveGCode.Filter = "Brineto S-CAM Glass Cut Code|*.rscgcc";
            this.SaveGCode.RestoreDirectory = true;
            this.SaveGCode.Title = "Brineto S-CAM Save G-Code";
            // 
            // OpenDXFFile
            // 
            this.OpenDXFFile.Filter = "DXF File|*.dxf";
            this.OpenDXFFile.RestoreDirectory = true;
            // 
            // PrinterDialog
            // 
            this.PrinterDialog.AllowCurrentPage = true;
            this.PrinterDialog.AllowSelection = true;
            this.PrinterDialog.AllowSomePages = true;
            this.PrinterDialog.UseEXDialog = true;
            // 
            // PrinterDocument
            // 
            this.PrinterDocument.DocumentName = "BrinetoGCD";
            this.PrinterDocument.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.PrinterDocument_PrintPage);
            // 
            // PrinterPreview
            // 
            this.PrinterPreview.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.PrinterPreview.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.PrinterPreview.ClientSize = new System.Drawing.Size(400, 300);
            this.PrinterPreview.Enabled = true;
            this.PrinterPreview.Icon = ((System.Drawing.Icon)(resources.GetObject("PrinterPreview.Icon")));
            this.PrinterPreview.Name = "printPreviewDialog1";
            this.PrinterPreview.Visible = false;
            // 
            // MainForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(1470, 668);
            this.Controls.Add(this.MainSplit);
            this.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MinimumSize = new System.Drawing.Size(1200, 600);
            this.Name = "MainForm";
            this.Text = "Brineto SimpleCAM";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.MainForm_KeyPress);
            this.MainSplit.Panel1.ResumeLayout(false);
            this.MainSplit.Panel2.ResumeLayout(false);
            this.MainSplit.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MainSplit)).EndInit();
            this.MainSplit.ResumeLayout(false);
            this.LeftSplit.Panel1.ResumeLayout(false);
            this.LeftSplit.Panel2.ResumeLayout(false);
            this.LeftSplit.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LeftSplit)).EndInit();
            this.LeftSplit.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SheetList)).EndInit();
            this.ProjectToolBar.ResumeLayout(false);
            this.ProjectToolBar.PerformLayout();
            this.LeftStatus.ResumeLayout(false);
            this.LeftStatus.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ShapeList)).EndInit();
            this.RightStatus.ResumeLayout(false);
            this.RightStatus.PerformLayout();
            this.NestingToolBar.ResumeLayout(false);
            this.NestingToolBar.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer MainSplit;
        private System.Windows.Forms.SplitContainer LeftSplit;
        private System.Windows.Forms.DataGridView SheetList;
        private System.Windows.Forms.ToolStrip ProjectToolBar;
        private System.Windows.Forms.ToolStripSeparator SheetToolBarS1;
        private System.Windows.Forms.DataGridView ShapeList;
        private System.Windows.Forms.ToolStrip NestingToolBar;
        private System.Windows.Forms.ToolStripSeparator SheetToolBarS3;
        private System.Windows.Forms.ToolStripDropDownButton DTBFile;
        private System.Windows.Forms.ToolStripMenuItem SheetToolBarFileNew;
        private System.Windows.Forms.ToolStripMenuItem SheetToolBarFileOpen;
        private System.Windows.Forms.ToolStripMenuItem SheetToolBarFileSave;
        private System.Windows.Forms.ToolStripMenuItem SheetToolBarFileSaveAs;
        private System.Windows.Forms.ToolStripMenuItem SheetToolBarFileExit;
        private System.Windows.Forms.ToolStripButton NestingToolBarExport;
        private System.Windows.Forms.ToolStripSeparator NestingToolBarS3;
        private System.Windows.Forms.SaveFileDialog SaveFile;
        private System.Windows.Forms.OpenFileDialog OpenFileDialog;
        private System.Windows.Forms.ToolStripSeparator SheetToolBarFileS1;
        private System.Windows.Forms.ToolStripSeparator SheetToolBarFileS2;
        private System.Windows.Forms.ToolStripSplitButton DTBDelete;
        private System.Windows.Forms.ToolStripMenuItem DTBDeleteAll;
        private System.Windows.Forms.ToolStripDropDownButton DTBUnit;
        private System.Windows.Forms.ToolStripMenuItem DTBUnitMM;
        private System.Windows.Forms.ToolStripMenuItem DTBUnitCM;
        private System.Windows.Forms.ToolStripDropDownButton DTBS1;
        private System.Windows.Forms.ToolStripMenuItem DTBAddRectangle;
        private System.Windows.Forms.ToolStripMenuItem DTBAddCircle;
        private System.Windows.Forms.ToolStripMenuItem DTBAddEllipse;
        private System.Windows.Forms.ToolStripMenuItem DTBAddDXF;
        private System.Windows.Forms.FlowLayoutPanel FlowPanel;
        private System.Windows.Forms.ToolStripButton NestingToolBarCompile;
        private System.Windows.Forms.ToolStripSplitButton NestingToolBarPreviewStyle;
        private System.Windows.Forms.ToolStripMenuItem NestingToolBar1Column;
        private System.Windows.Forms.ToolStripMenuItem NestingToolBar2Column;
        private System.Windows.Forms.ToolStripMenuItem NestingToolBar4Column;
        private System.Windows.Forms.ToolStripSeparator NestingToolBarS4;
        private System.Windows.Forms.ToolStripLabel NestingToolBarVL;
        private System.Windows.Forms.ToolStripComboBox NestingToolBarVelocity;
        private System.Windows.Forms.SaveFileDialog SaveGCode;
        private System.Windows.Forms.ToolStripMenuItem DTBAddPolygon;
        private System.Windows.Forms.ToolStripSeparator NestingToolBarS2;
        private System.Windows.Forms.OpenFileDialog OpenDXFFile;
        private System.Windows.Forms.ToolStripMenuItem DTBAddArc;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.StatusStrip RightStatus;
        private System.Windows.Forms.ToolStripStatusLabel RightStatusSheetCount;
        private System.Windows.Forms.ToolStripStatusLabel RightStatusPartCount;
        private System.Windows.Forms.ToolStripStatusLabel RightStatusCutLength;
        private System.Windows.Forms.StatusStrip LeftStatus;
        private System.Windows.Forms.ToolStripStatusLabel LeftStatusPartCount;
        private System.Windows.Forms.ToolStripStatusLabel LeftStatusSheetCount;
        private System.Windows.Forms.ToolStripSplitButton NestingToolbarTextStyle;
        private System.Windows.Forms.ToolStripMenuItem NestingToolbarTextStyleAll;
        private System.Windows.Forms.ToolStripMenuItem NestingToolbarTextStyleDimension;
        private System.Windows.Forms.ToolStripMenuItem NestingToolbarTextStyleNone;
        private System.Windows.Forms.ToolStripMenuItem NestingToolbarTextStyleDescription;
        private System.Windows.Forms.PageSetupDialog PrinterPageSetup;
        private System.Windows.Forms.PrintDialog PrinterDialog;
        private System.Drawing.Printing.PrintDocument PrinterDocument;
        private System.Windows.Forms.PrintPreviewDialog PrinterPreview;
        private System.Windows.Forms.ToolStripSplitButton NestingToolbarPrint;
        private System.Windows.Forms.ToolStripMenuItem NestingToolbarPrintPrint;
        private System.Windows.Forms.ToolStripMenuItem NestingToolbarPrintPrintPreview;
        private System.Windows.Forms.ToolStripMenuItem NestingToolbarPrintPageSetup;
        private System.Windows.Forms.ToolStripDropDownButton NestingToolBarOption;
        private System.Windows.Forms.ToolStripMenuItem NestingToolBarOptionOption;
        private System.Windows.Forms.ToolStripSeparator NestingToolBarOptionS1;
        private System.Windows.Forms.ToolStripMenuItem NestingToolBarRotation;
        private System.Windows.Forms.ToolStripMenuItem NestingToolBarCutDirection;
        private System.Windows.Forms.ToolStripMenuItem NestingToolBarVertical;
        private System.Windows.Forms.ToolStripMenuItem NestingToolBarHorizontal;
        private System.Windows.Forms.ToolStripMenuItem NestingToolBarAuto;
        private System.Windows.Forms.DataGridViewTextBoxColumn PIndex;
        private System.Windows.Forms.DataGridViewImageColumn PThumbnail;
        private System.Windows.Forms.DataGridViewTextBoxColumn PWidth;
        private System.Windows.Forms.DataGridViewTextBoxColumn PHeight;
        private System.Windows.Forms.DataGridViewTextBoxColumn PCount;
        private System.Windows.Forms.DataGridViewTextBoxColumn PMargin;
        private System.Windows.Forms.DataGridViewTextBoxColumn PDescription;
        private System.Windows.Forms.ToolStripSplitButton DTBAddSheet;
        private System.Windows.Forms.ToolStripMenuItem DTBAddSheetAdd;
        private System.Windows.Forms.ToolStripMenuItem DTBAddSheetAddTable;
        private System.Windows.Forms.DataGridViewTextBoxColumn SIndex;
        private System.Windows.Forms.DataGridViewImageColumn SThumbnail;
        private System.Windows.Forms.DataGridViewTextBoxColumn SWidth;
        private System.Windows.Forms.DataGridViewTextBoxColumn SHeight;
        private System.Windows.Forms.DataGridViewTextBoxColumn SCount;
        private System.Windows.Forms.DataGridViewTextBoxColumn SPressure;
        private System.Windows.Forms.DataGridViewTextBoxColumn SStock;
        private System.Windows.Forms.DataGridViewTextBoxColumn STrim;
        private System.Windows.Forms.DataGridViewTextBoxColumn STrimL;
        private System.Windows.Forms.DataGridViewTextBoxColumn STrimR;
        private System.Windows.Forms.DataGridViewTextBoxColumn STrimT;
        private System.Windows.Forms.DataGridViewTextBoxColumn STrimB;
        private System.Windows.Forms.DataGridViewTextBoxColumn SDescription;
    }
}
