/*
 * Lays out and drives a file-browsing panel: an OpenBox list on the left, a ToolPathBox on the
 * right with an Address label under it, and Backward and OK buttons at the bottom. Choosing an
 * entry, by OpenBox's ItemSelected event or by OK, either raises OpenFile for a file and repaints
 * the ToolPathBox, or moves into the chosen folder. OpenBox.Path and Address.Text are set together
 * at each navigation point so the label shows the listed folder.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DalleRa
{
    internal class OpenPack : UserControl
    {
        #region "Declares"

        private IContainer components;
        private Button Backward;
        private Label Address;
        public ToolPathBox ToolPathBox;
        public OpenBox OpenBox;
        public Button OK;

        public delegate void OpenFileEvent(string FileName);

        public event OpenFileEvent OpenFile;

        #endregion

        #region "Properties"

        /// <summary>
        /// Width of the OpenBox column in block widths; it is read only when the control is
        /// resized.
        /// </summary>
        public int Split { get; set; }

        public int Rows
        {
            get
            {
                return OpenBox.Rows;
            }
            set
            {
                OpenBox.Rows = value;
            }
        }

        /// <summary>
        /// Setting the path updates both the list and the Address label.
        /// </summary>
        public string Path
        {
            get
            {
                return OpenBox.Path;
            }
            set
            {
                OpenBox.Path = value;
                Address.Text = value;
            }
        }

        #endregion
        #region "Events"

        /// <summary>
        /// Example: Split 2, BlockWidth 100, BlockHeight 80, Space 4, size 573×372 gives OpenBox
        /// width 196, ToolPathBox at x 200 with size 373×252, Address at y 256, and both buttons at
        /// y 296 with height 76, Backward 96 wide and OK 196 wide at x 300.
        /// </summary>
        private void OpenPack_SizeChanged(object sender, EventArgs e)
        {
            int Sp = Interface.Space;

            System.Single Sa = (Split * Interface.BlockWidth);
            OpenBox.SetBounds(0, 0, System.Convert.ToInt32(Sa - Sp), Height);
            System.Single Sb = Height - Interface.BlockHeight;

            ToolPathBox.SetBounds(System.Convert.ToInt32(Sa), 0, System.Convert.ToInt32(Width - Sa), System.Convert.ToInt32((Sb - Interface.BlockHeight * 0.5f)));
            Address.SetBounds(ToolPathBox.Left, ToolPathBox.Bottom + Sp, ToolPathBox.Width, System.Convert.ToInt32(Interface.BlockHeight * 0.5f));

            Sb += Sp;
            int Sh = System.Convert.ToInt32(Interface.BlockHeight - Sp);
            Backward.SetBounds(System.Convert.ToInt32(Sa), System.Convert.ToInt32(Sb), System.Convert.ToInt32(Interface.BlockWidth - Sp), Sh);
            OK.SetBounds(System.Convert.ToInt32(Sa + Interface.BlockWidth), System.Convert.ToInt32(Sb), System.Convert.ToInt32(Interface.BlockWidth * 2 - Sp), Sh);
        }

        /// <summary>
        /// Moves the list up to the parent folder of the current path.
        /// </summary>
        private void Backward_Click(object sender, EventArgs e)
        {
            string S = System.IO.Path.GetDirectoryName(OpenBox.Path);
            OpenBox.Path = S;
            Address.Text = S;
        }

        private void OK_Click(object sender, EventArgs e)
        {
            OpenBox_ItemSelected();
        }

        /// <summary>
        /// Shared by OK and OpenBox's ItemSelected event.
        /// </summary>
        private void OpenBox_ItemSelected()
        {
            if (OpenBox.FileSelected)
            {
                OpenFile(OpenBox.PathSelected);
                ToolPathBox.Refresh();
            }
            else
            {
                // A folder was chosen, so the list descends into it.
                OpenBox.Path = OpenBox.PathSelected;
                Address.Text = OpenBox.Path;
            }
        }

        #endregion

        #region "Self"

        public OpenPack()
        {
            InitializeComponent();
        }

        #endregion

        #region "Designer"

        protected override void Dispose(bool disposing)
        {
            if (disposing && (null != components))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpenPack));
            this.Backward = new System.Windows.Forms.Button();
            this.Address = new System.Windows.Forms.Label();
            this.OK = new System.Windows.Forms.Button();
            this.ToolPathBox = new DalleRa.ToolPathBox();
            this.OpenBox = new DalleRa.OpenBox();
            this.SuspendLayout();
            // 
            // Backward
            // 
            this.Backward.Location = new System.Drawing.Point(262, 311);
            this.Backward.Margin = new System.Windows.Forms.Padding(0);
            this.Backward.Name = "Backward";
            this.Backward.Size = new System.Drawing.Size(68, 61);
            this.Backward.TabIndex = 1;
            this.Backward.Text = "«";
            this.Backward.UseVisualStyleBackColor = true;
            this.Backward.Click += new System.EventHandler(this.Backward_Click);
            // 
            // Address
            // 
            this.Address.Location = new System.Drawing.Point(293, 21);
            this.Address.Name = "Address";
            this.Address.Size = new System.Drawing.Size(24, 13);
            this.Address.TabIndex = 4;
            this.Address.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // OK
            // 
            this.OK.Location = new System.Drawing.Point(330, 311);
            this.OK.Margin = new System.Windows.Forms.Padding(0);
            this.OK.Name = "OK";
            this.OK.Size = new System.Drawing.Size(68, 61);
            this.OK.TabIndex = 6;
            this.OK.UseVisualStyleBackColor = true;
            this.OK.Click += new System.EventHandler(this.OK_Click);
            // 
            // ToolPathBox
            // 
            this.ToolPathBox.BackColor = System.Drawing.Color.Black;
            this.ToolPathBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ToolPathBox.BackgroundImage")));
            this.ToolPathBox.Location = new System.Drawing.Point(273, 109);
            this.ToolPathBox.Name = "ToolPathBox";
            this.ToolPathBox.Size = new System.Drawing.Size(236, 184);
            this.ToolPathBox.TabIndex = 5;
            // 
            // OpenBox
            // 
            this.OpenBox.BlocksAttrib = null;
            this.OpenBox.Location = new System.Drawing.Point(0, 0);
            this.OpenBox.Margin = new System.Windows.Forms.Padding(0);
            this.OpenBox.Name = "OpenBox";
            this.OpenBox.Path = null;
            this.OpenBox.Rows = 1;
            this.OpenBox.Size = new System.Drawing.Size(262, 372);
            this.OpenBox.TabIndex = 0;
            this.OpenBox.Value = 0;
            this.OpenBox.ItemSelected += new DalleRa.OpenBox.ItemSelectedEvent(this.OpenBox_ItemSelected);
            // 
            // OpenPack
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.OK);
            this.Controls.Add(this.ToolPathBox);
            this.Controls.Add(this.Address);
            this.Controls.Add(this.Backward);
            this.Controls.Add(this.OpenBox);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "OpenPack";
            this.Size = new System.Drawing.Size(573, 372);
            this.SizeChanged += new System.EventHandler(this.OpenPack_SizeChanged);
            this.ResumeLayout(false);
        }

        #endregion

    }
}
