namespace SCAM.GC
{
    partial class LUTForm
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

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.OK = new System.Windows.Forms.Button();
            this.SheetList = new System.Windows.Forms.DataGridView();
            this.Cancel = new System.Windows.Forms.Button();
            this.SName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SLength = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SWidth = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SPressure = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SStock = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.SheetList)).BeginInit();
            this.SuspendLayout();
            // 
            // OK
            // 
            this.OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.OK.Enabled = false;
            this.OK.Location = new System.Drawing.Point(427, 412);
            this.OK.Margin = new System.Windows.Forms.Padding(0, 0, 8, 0);
            this.OK.Name = "OK";
            this.OK.Size = new System.Drawing.Size(120, 40);
            this.OK.TabIndex = 1;
            this.OK.Text = "OK";
            this.OK.UseVisualStyleBackColor = true;
            this.OK.Click += new System.EventHandler(this.OK_Click);
            // 
            // SheetList
            // 
            this.SheetList.AllowUserToAddRows = false;
            this.SheetList.AllowUserToDeleteRows = false;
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
            this.SName,
            this.SLength,
            this.SWidth,
            this.SPressure,
            this.SStock,
            this.SDescription});
            this.SheetList.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.SheetList.EnableHeadersVisualStyles = false;
            this.SheetList.GridColor = System.Drawing.SystemColors.ActiveBorder;
            this.SheetList.Location = new System.Drawing.Point(9, 9);
            this.SheetList.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.SheetList.MultiSelect = false;
            this.SheetList.Name = "SheetList";
            this.SheetList.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.SheetList.RowHeadersWidth = 36;
            this.SheetList.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.SheetList.RowTemplate.Height = 32;
            this.SheetList.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.SheetList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.SheetList.Size = new System.Drawing.Size(666, 395);
            this.SheetList.TabIndex = 0;
            // 
            // Cancel
            // 
            this.Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel.Location = new System.Drawing.Point(555, 412);
            this.Cancel.Margin = new System.Windows.Forms.Padding(0);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new System.Drawing.Size(120, 40);
            this.Cancel.TabIndex = 2;
            this.Cancel.Text = "Cancel";
            this.Cancel.UseVisualStyleBackColor = true;
            // 
            // SName
            // 
            this.SName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.SName.HeaderText = "Name";
            this.SName.Name = "SName";
            this.SName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.SName.ToolTipText = "نام شیت";
            this.SName.Width = 144;
            // 
            // SLength
            // 
            this.SLength.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.NullValue = null;
            this.SLength.DefaultCellStyle = dataGridViewCellStyle1;
            this.SLength.HeaderText = "Length (mm)";
            this.SLength.Name = "SLength";
            this.SLength.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.SLength.ToolTipText = "درازای شیت بر حسب میلیمتر";
            this.SLength.Width = 90;
            // 
            // SWidth
            // 
            this.SWidth.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.SWidth.DefaultCellStyle = dataGridViewCellStyle2;
            this.SWidth.HeaderText = "Width (mm)";
            this.SWidth.Name = "SWidth";
            this.SWidth.ToolTipText = "پهنای شیت بر حسب میلیمتر";
            this.SWidth.Width = 90;
            // 
            // SPressure
            // 
            this.SPressure.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.SPressure.HeaderText = "Pressure (%)";
            this.SPressure.Name = "SPressure";
            this.SPressure.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.SPressure.ToolTipText = "فشار بر حسب درصد";
            this.SPressure.Width = 90;
            // 
            // SStock
            // 
            this.SStock.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.SStock.HeaderText = "Stock No.";
            this.SStock.Name = "SStock";
            this.SStock.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.SStock.Width = 90;
            // 
            // SDescription
            // 
            this.SDescription.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.SDescription.HeaderText = "Description";
            this.SDescription.Name = "SDescription";
            this.SDescription.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.SDescription.ToolTipText = "توضیحات";
            // 
            // LUTForm
            // 
            this.AcceptButton = this.OK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.Cancel;
            this.ClientSize = new System.Drawing.Size(684, 461);
            this.Controls.Add(this.Cancel);
            this.Controls.Add(this.SheetList);
            this.Controls.Add(this.OK);
            this.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(700, 400);
            this.Name = "LUTForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select Glass";
            this.Load += new System.EventHandler(this.LUTForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.SheetList)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button OK;
        private System.Windows.Forms.DataGridView SheetList;
        private System.Windows.Forms.Button Cancel;
        private System.Windows.Forms.DataGridViewTextBoxColumn SName;
        private System.Windows.Forms.DataGridViewTextBoxColumn SLength;
        private System.Windows.Forms.DataGridViewTextBoxColumn SWidth;
        private System.Windows.Forms.DataGridViewTextBoxColumn SPressure;
        private System.Windows.Forms.DataGridViewTextBoxColumn SStock;
        private System.Windows.Forms.DataGridViewTextBoxColumn SDescription;
    }
}
