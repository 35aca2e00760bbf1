/*
 * A tree on the left lists parameter nodes and keys, and a panel on the right changes its layout
 * to match the selected tree node. TreeView_AfterSelect records the selection in SelectedKey or
 * SelectedNode and chooses one of three layouts: value editing, Add Key, or Remove Key. The Set,
 * Enter, Escape, Add Key and Remove Key handlers then act on whichever of the two is set. Building
 * the tree is delegated to Manager, and placing new keyboard keys is delegated to AddKeyboardKey
 * subscribers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace MelneNex.Parameter
{
    /// <summary>
    /// Shows the Manager's parameters as a tree. Selecting a Key edits its value; nodes under
    /// "Keyboard" add or remove shortcut keys.
    /// </summary>
    public class ParameterView : UserControl
    {
        /// <summary>
        /// Must be assigned before Update is called or a Key is selected, since both paths
        /// dereference it without a null check.
        /// </summary>
        public Manager Manager { get; set; }

        /// <summary>
        /// Non-null only while a Key tree node is selected; the Set, Escape and tree Enter handlers
        /// all check it before acting.
        /// </summary>
        private Key SelectedKey;
        private Node SelectedNode;

        /// <summary>
        /// Receives the Node just created under the selected node; SelectKey_Click does not rebuild
        /// the tree itself, so showing the new node is up to the handler.
        /// </summary>
        public delegate void AddKeyboardKeyEvent(Node Node);
        public event AddKeyboardKeyEvent AddKeyboardKey;


        public ParameterView()
        {
            // Every event handler below is attached inside InitializeComponent, so none can fire
            // before this call.
            InitializeComponent();
        }

        #region Events
        private void TreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Tag holds either a Key or a Node. This is an exact type test, so anything else,
            // including Key subclasses, is cast to Node below.
            if (e.Node.Tag.GetType() == typeof(Key))
            {
                this.SelectKey.Visible = this.RemoveKey.Visible = false;
                this.Value.Visible = this.SetButton.Visible = true;

                this.SelectedKey = (Key)e.Node.Tag;
                this.KeyLabel.Text = this.SelectedKey.Name;

                this.Value.Items.Clear();
                // Value is Sorted, so the list entries appear in alphabetical order rather than in
                // ValueType.List order. A null List leaves the box empty for free entry.
                if (this.SelectedKey.ValueType.List != null) this.Value.Items.AddRange(this.SelectedKey.ValueType.List);
                // DropDownList stops typing, so a read-only type can only take one of its listed
                // values.
                this.Value.DropDownStyle = this.SelectedKey.ValueType.ReadOnly ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
                this.Value.Text = this.SelectedKey.ToString();

                // For example, a Default of 5 and a description "Count" produce "Default : 5" and
                // "Count" on two lines.
                string Text = this.SelectedKey.Default != null ? "Default : " + this.SelectedKey.Default.ToString() + "\n" : "";
                this.Description.Text = Text + this.SelectedKey.ValueType.Description;

                // Editing is allowed when the access level is at least the parent node's type, the
                // tree node is a root, or the parent is open to Everyone. The two enums are
                // compared by their integer values, so their orders must line up.
                bool Flag = ((int)this.Manager.AccessLevel >= (int)this.SelectedKey.Parent.NodeType) ||
                    (e.Node.Parent == null) ||
                    (((Node)e.Node.Parent.Tag).NodeType == NodeType.Everyone);
                // When editing is not allowed the editor stays visible but greyed out, so the
                // value can still be read.
                this.KeyLabel.Enabled = this.Description.Enabled = this.SetButton.Enabled = this.Value.Enabled = Flag;

                // Only one of SelectedKey and SelectedNode is set at a time, so Set and Remove act
                // on the current selection only.
                this.SelectedNode = null;
            }
            else
            {
                this.SelectedNode = (Node)e.Node.Tag;

                this.Value.Items.Clear();
                this.Value.DropDownStyle = ComboBoxStyle.DropDown;
                this.Description.Text = this.KeyLabel.Text = this.Value.Text = "";
                this.KeyLabel.Enabled = this.Description.Enabled = this.SetButton.Enabled = this.Value.Enabled = false;
                this.SelectedKey = null;

                // "Keyboard" itself gets the Add Key layout, and its direct children get Remove
                // Key. Any other node shows the value editor, although no key is loaded and the
                // controls were just disabled.
                switch (this.SelectedNode.Name)
                {
                    case "Keyboard":
                        this.SelectKey.Visible = true;
                        this.RemoveKey.Visible = this.Value.Visible = this.SetButton.Visible = false;
                        break;
                    default:
                        if (this.SelectedNode.Parent.Name == "Keyboard")
                        {
                            this.RemoveKey.Visible = true;
                            this.SelectKey.Visible = this.Value.Visible = this.SetButton.Visible = false;
                        }
                        else
                        {
                            this.SelectKey.Visible = this.RemoveKey.Visible = false;
                            this.Value.Visible = this.SetButton.Visible = true;
                        };
                        break;
                };
            };
        }

        private void SetButton_Click(object sender, EventArgs e)
        {
            // With a Node selected instead of a Key, Set does nothing.
            if (this.SelectedKey != null)
            {
                // The box is refreshed from the key afterwards, so it shows the value as the key
                // now holds it, not the raw text typed.
                this.SelectedKey.SetValue(this.Value.Text);
                this.Value.Text = this.SelectedKey.ToString();

                // enterで消さない
                TreeView.Focus();
            };
        }

        // エンターキーが押されたとき
        private void Value_KeyPress(object sender, KeyPressEventArgs e)
        {
            // The Enter key arrives as carriage return in KeyChar.
            if (e.KeyChar == '\r')
            {
                // Enter commits the same way as the Set button. The null arguments are unused
                // there.
                SetButton_Click(null, null);
            }
            else if (e.KeyChar == '\x1B') // EscapeButtonの処置
            {
                // Escape restores the key's current value and selects it so it can be retyped.
                if (this.SelectedKey != null)
                {
                    this.Value.Text = this.SelectedKey.ToString();
                    this.Value.SelectAll();
                };
            };
        }

        private void TreeView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Double-clicking blank space can leave no selection, and the Tag test below needs
            // one.
            if (this.TreeView.SelectedNode == null) return;
            if (this.TreeView.SelectedNode.Tag.GetType() == typeof(Key))
                this.Value.Focus();
        }

        private void TreeView_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter in the tree moves focus into the value box, but only when a Key is selected.
            if (e.KeyChar != '\r') return;

            if (this.SelectedKey != null) this.Value.Focus();
        }
        #endregion Events

        /// <summary>
        /// Clears the node's tree children and has Manager.TreeViewLoop repopulate them from the
        /// Node's current children, so the display matches the model after a removal.
        /// </summary>
        public void Update(Node Node)
        {
            // A node never placed in the tree has no TreeNode, so there is nothing to rebuild.
            if (Node.TreeNode == null) return;
            Node.TreeNode.Nodes.Clear();
            this.Manager.TreeViewLoop(Node, Node.TreeNode.Nodes);
        }
        /// <summary>
        /// Rebuilds the whole tree for the given access level; Manager.FillTreeView receives null
        /// as its first argument and this control's TreeView.
        /// </summary>
        public void Update(AccessLevel AccessLevel)
        {
            this.Manager.FillTreeView(null, this.TreeView, AccessLevel);
        }

        #region Font

        /// <summary>フォントの変更イベントが発生した時</summary>
        private void View_FontChanged(object sender, EventArgs e)
        {
            // Scales the 20 px row height set at 8.25 pt: a 12 pt font gives 20*12/8.25 = 29.
            this.TreeView.ItemHeight = Convert.ToInt32(20.0f * this.Font.Size / 8.25f);
        }
        #endregion Font

        #region New and Remove Keys
        /// <summary>
        /// The Add Key button is shown only while "Keyboard" is selected, so SelectedNode is that
        /// node here.
        /// </summary>
        private void SelectKey_Click(object sender, EventArgs e)
        {
            // A node is added only when the dialog returns OK and AddKeyboardKey has a subscriber;
            // without one, nothing is added.
            if (new MelneNex.Controls.SelectKey().ShowDialog() == System.Windows.Forms.DialogResult.OK && this.AddKeyboardKey != null)
            {
                // The new child is named from the dialog's static SelectedKeyString and is created
                // with NodeType.Inherit.
                this.AddKeyboardKey(this.SelectedNode.AddNode(MelneNex.Controls.SelectKey.SelectedKeyString, NodeType.Inherit));
            };
        }

        private void RemoveKey_Click(object sender, EventArgs e)
        {
            if (this.SelectedNode == null) return;
            Node Parent = this.SelectedNode.Parent;
            if (Parent == null) return;
            // For a node named X, the prompt reads: Are you sure you want to remove key "X" ?
            this.RemoveNode("key \"" + this.SelectedNode.Name + "\"", this.SelectedNode);
            // The parent's children are rebuilt even when the user declines the removal.
            this.Update(Parent);
        }

        /// <summary>
        /// Returns true only when the user confirms and the node is detached from its parent. A
        /// null node or a root node returns false without prompting.
        /// </summary>
        private bool RemoveNode(string FolderName, Node Node)
        {
            if (Node == null) return false;

            Node Parent = Node.Parent;
            if (Parent == null) return false;

            if (MessageBox.Show("Are you sure you want to remove " + FolderName + " ?", "Remove Key", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Only the model changes here; the TreeNode stays in the tree until the caller
                // rebuilds the parent with Update.
                Parent.RemoveNode(Node);
                // The buttons go back to the value-editing layout, though no Key is selected until
                // the user picks one.
                this.SelectKey.Visible = this.RemoveKey.Visible = false;
                this.Value.Visible = this.SetButton.Visible = true;
                return true;
            };

            return false;
        }
        #endregion New and Remove Keys


        #region Designer
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private SplitContainer SC;
        private Label Description;
        private System.Windows.Forms.ComboBox Value;
        private System.Windows.Forms.Label KeyLabel;
        public System.Windows.Forms.TreeView TreeView;
        private System.Windows.Forms.Button SetButton;
        private System.Windows.Forms.Panel ListPanel;
        private System.Windows.Forms.Button SelectKey;
        private System.Windows.Forms.Button RemoveKey;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            // components is null unless the designer adds non-control components, so the check
            // skips disposal in that case; child controls are disposed by base.Dispose.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.TreeView = new System.Windows.Forms.TreeView();
            this.SC = new System.Windows.Forms.SplitContainer();
            this.ListPanel = new System.Windows.Forms.Panel();
            this.SetButton = new System.Windows.Forms.Button();
            this.Description = new System.Windows.Forms.Label();
            this.KeyLabel = new System.Windows.Forms.Label();
            this.SelectKey = new System.Windows.Forms.Button();
            this.RemoveKey = new System.Windows.Forms.Button();
            this.Value = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.SC)).BeginInit();
            this.SC.Panel1.SuspendLayout();
            this.SC.Panel2.SuspendLayout();
            this.SC.SuspendLayout();
            this.ListPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // TreeView
            // 
            this.TreeView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.TreeView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TreeView.HideSelection = false;
            this.TreeView.Indent = 20;
            this.TreeView.ItemHeight = 20;
            this.TreeView.Location = new System.Drawing.Point(0, 8);
            this.TreeView.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.TreeView.Name = "TreeView";
            this.TreeView.Size = new System.Drawing.Size(290, 190);
            this.TreeView.TabIndex = 0;
            this.TreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TreeView_AfterSelect);
            this.TreeView.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TreeView_KeyPress);
            this.TreeView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.TreeView_MouseDoubleClick);
            // 
            // SC
            // 
            this.SC.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SC.Location = new System.Drawing.Point(0, 0);
            this.SC.Margin = new System.Windows.Forms.Padding(0);
            this.SC.Name = "SC";
            // 
            // SC.Panel1
            // 
            this.SC.Panel1.BackColor = System.Drawing.SystemColors.Window;
            this.SC.Panel1.Controls.Add(this.ListPanel);
            this.SC.Panel1MinSize = 250;
            // 
            // SC.Panel2
            // 
            this.SC.Panel2.Controls.Add(this.SetButton);
            this.SC.Panel2.Controls.Add(this.Description);
            this.SC.Panel2.Controls.Add(this.KeyLabel);
            this.SC.Panel2.Controls.Add(this.SelectKey);
            this.SC.Panel2.Controls.Add(this.RemoveKey);
            this.SC.Panel2.Controls.Add(this.Value);
            this.SC.Panel2MinSize = 200;
            this.SC.Size = new System.Drawing.Size(500, 200);
            this.SC.SplitterDistance = 292;
            this.SC.SplitterIncrement = 8;
            this.SC.SplitterWidth = 8;
            this.SC.TabIndex = 1;
            // 
            // ListPanel
            // 
            this.ListPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ListPanel.Controls.Add(this.TreeView);
            this.ListPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ListPanel.Location = new System.Drawing.Point(0, 0);
            this.ListPanel.Margin = new System.Windows.Forms.Padding(0);
            this.ListPanel.Name = "ListPanel";
            this.ListPanel.Size = new System.Drawing.Size(292, 200);
            this.ListPanel.TabIndex = 2;
            // 
            // SetButton
            // 
            this.SetButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.SetButton.Location = new System.Drawing.Point(130, 21);
            this.SetButton.Margin = new System.Windows.Forms.Padding(4, 0, 0, 0);
            this.SetButton.Name = "SetButton";
            this.SetButton.Size = new System.Drawing.Size(46, 23);
            this.SetButton.TabIndex = 3;
            this.SetButton.Text = "Set";
            this.SetButton.UseVisualStyleBackColor = true;
            this.SetButton.Click += new System.EventHandler(this.SetButton_Click);
            // 
            // Description
            // 
            this.Description.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.Description.AutoEllipsis = true;
            this.Description.Location = new System.Drawing.Point(0, 61);
            this.Description.Margin = new System.Windows.Forms.Padding(0, 16, 0, 0);
            this.Description.Name = "Description";
            this.Description.Size = new System.Drawing.Size(164, 139);
            this.Description.TabIndex = 2;
            // 
            // KeyLabel
            // 
            this.KeyLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.KeyLabel.AutoEllipsis = true;
            this.KeyLabel.Location = new System.Drawing.Point(0, 0);
            this.KeyLabel.Margin = new System.Windows.Forms.Padding(0);
            this.KeyLabel.Name = "KeyLabel";
            this.KeyLabel.Size = new System.Drawing.Size(164, 22);
            this.KeyLabel.TabIndex = 0;
            this.KeyLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SelectKey
            // 
            this.SelectKey.Location = new System.Drawing.Point(0, 21);
            this.SelectKey.Margin = new System.Windows.Forms.Padding(8, 8, 0, 0);
            this.SelectKey.Name = "SelectKey";
            this.SelectKey.Size = new System.Drawing.Size(92, 23);
            this.SelectKey.TabIndex = 4;
            this.SelectKey.Text = "Add Key";
            this.SelectKey.UseVisualStyleBackColor = true;
            this.SelectKey.Visible = false;
            this.SelectKey.Click += new System.EventHandler(this.SelectKey_Click);
            // 
            // RemoveKey
            // 
            this.RemoveKey.Location = new System.Drawing.Point(0, 21);
            this.RemoveKey.Margin = new System.Windows.Forms.Padding(8, 8, 0, 0);
            this.RemoveKey.Name = "RemoveKey";
            this.RemoveKey.Size = new System.Drawing.Size(92, 23);
            this.RemoveKey.TabIndex = 5;
            this.RemoveKey.Text = "Remove Key";
            this.RemoveKey.UseVisualStyleBackColor = true;
            this.RemoveKey.Visible = false;
            this.RemoveKey.Click += new System.EventHandler(this.RemoveKey_Click);
            // 
            // Value
            // 
            this.Value.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.Value.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.Value.FormattingEnabled = true;
            this.Value.Location = new System.Drawing.Point(0, 22);
            this.Value.Margin = new System.Windows.Forms.Padding(0);
            this.Value.MaxDropDownItems = 16;
            this.Value.Name = "Value";
            this.Value.Size = new System.Drawing.Size(126, 21);
            this.Value.Sorted = true;
            this.Value.TabIndex = 1;
            this.Value.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Value_KeyPress);
            // 
            // ParameterView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.SC);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.MinimumSize = new System.Drawing.Size(400, 200);
            this.Name = "ParameterView";
            this.Size = new System.Drawing.Size(500, 200);
            this.FontChanged += new System.EventHandler(this.View_FontChanged);
            this.SC.Panel1.ResumeLayout(false);
            this.SC.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SC)).EndInit();
            this.SC.ResumeLayout(false);
            this.ListPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        #endregion Designer
    }
}
