/*
 * Builds a tree of named groups, each backed by its own registry subkey, that holds Key values and
 * child groups. AddNode and AddKey reuse an entry with the same name or create one and insert it
 * in name order. Changed walks the whole subtree for any modified key, and Flush writes every key
 * of the subtree back to the registry. The node type is resolved through the parent chain while it
 * is set to Inherit.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Win32;

namespace MelneNex.Parameter
{
    /// <summary>Describes a group in parameter tree. This class wraps Microsoft.Win32.RegistryKey class.</summary>
    public class Node
    {
        public Node(string Name, Node Parent, NodeType NodeType, RegistryKey Registry)
        {
            this.Name = Name;
            this.myNodeType = NodeType;
            this.Registry = Registry;
            this.Parent = Parent;
        }

        public Node Parent { get; private set; }

        public RegistryKey Registry { get; private set; }

        public NodeType NodeType 
        { 
            get 
            {
                // Inherit defers to the parent, recursively, so the nearest ancestor with an
                // explicit type decides. A root left as Inherit reports Inherit.
                return myNodeType == NodeType.Inherit && Parent != null ? Parent.NodeType : myNodeType;
            } 
            set 
            {
                myNodeType = value;
            } 
        }

        public String Name { get; private set; }

        /// <summary>
        /// Kept sorted by name when filled through AddNode, which places each child with GetNIndex.
        /// </summary>
        public List<Node> Nodes = new List<Node>();

        /// <summary>
        /// Kept sorted by name when filled through AddKey, which places each key with GetKIndex.
        /// </summary>
        public List<Key> Keys = new List<Key>();

        /// <summary>Flag for changed</summary>
        public bool Changed
        {
            get { return GetChanged(this); }
        }

        /// <summary>
        /// Depth-first search that stops at the first changed key. Keys of a node are checked
        /// before its children.
        /// </summary>
        private bool GetChanged(Node NN)
        {
            foreach (Key key in NN.Keys)
                if (key.Changed) return true;
            foreach (Node node in NN.Nodes)
                if (GetChanged(node)) return true;
            return false;
        }

        private NodeType myNodeType = NodeType.Inherit;

        /// <summary>For event handler</summary>
        public TreeNode TreeNode { get; internal set; }

        public void BoldTreeView(String Bold)
        {
            // An empty text restores the plain name; otherwise the value is shown in parentheses
            // after it.
            TreeNode.Text = Bold.Length == 0 ? Name : Name + " (" + Bold + ")";
        }

        public Node AddNode(String Name, NodeType NodeType = NodeType.Inherit)
        {
            Node AlreadyNode = FindNode(Name, Nodes);
            if (AlreadyNode != null)
            {
                // An existing child with this name is reused rather than duplicated, and the
                // requested type overwrites its own.
                AlreadyNode.NodeType = NodeType;
                return AlreadyNode;
            }
            else
            {
                // CreateSubKey opens the subkey if it already exists, so values stored in an
                // earlier session are picked up by the keys added later.
                Node Node = new Node(Name, this, NodeType, Registry.CreateSubKey(Name));
                Nodes.Insert(GetNIndex(Nodes, Name), Node);
                return Node;
            }
        }

        private Int32 GetNIndex(List<Node> Nodes, String Name)
        {
            for (Int32 i = 0; i < Nodes.Count; i++)
                if (Nodes[i].Name.CompareTo(Name) > 0) return i;
            return Nodes.Count;
        }

        public Key SetKey(String Name, Object Value)
        {
            Key Key = FindKey(Name, Keys);
            // Assigning through the Value setter applies clamping and change tracking.
            Key.Value = Value;
            return Key;
        }

        public Key SetKey(String Name, String ValueTypeName, Boolean Nullable, Boolean Bold)
        {
            Key Key = FindKey(Name, Keys);
            ValueType ValueType;
            // An unknown type name is reported in a message box with the node and key names, and
            // the call returns null.
            if (!Manager.ValueTypes.TryGetValue(ValueTypeName, out ValueType))
            {
                MessageBox.Show("In Path : " + this.Name + "\nName : " + Name + "\n" + ValueTypeName + " type not found.");
                return null;
            }
            Key.ValueType = ValueType;
            Key.Nullable = Nullable;
            Key.Bold = Bold;
            return Key;
        }

        public bool RemoveNode(Node Node)
        {
            // The registry subtree is deleted before the child leaves the list.
            Registry.DeleteSubKeyTree(Node.Name);
            Nodes.Remove(Node);
            return true;
        }

        public bool RemoveNode(String Name)
        {
            // Drops only the list entry; the registry subkey stays in place.
            foreach (Node node in Nodes)
                if (node.Name == Name) return Nodes.Remove(node);
            return false;
        }

        public Key AddKey(String Name, String ValueTypeName, Object Default, Boolean Nullable, Boolean Bold)
        {
            ValueType ValueType;
            if (!Manager.ValueTypes.TryGetValue(ValueTypeName, out ValueType))
            {
                MessageBox.Show("In Path : " + this.Name + "\nName : " + Name + "\n" + ValueTypeName + " type not found.");
                return null;
            }
            Key Key = FindKey(Name, Keys);
            // An existing key keeps its current value; only its type, default, nullability and
            // Bold flag are replaced.
            if (Key != null)
            {
                Key.ValueType = ValueType;
                Key.Default = Default;
                Key.Nullable = Nullable;
                Key.Bold = Bold;
            }
            else
            {
                // A new key shares this node's RegistryKey and loads its stored value in the
                // constructor.
                Key = new Key(Name, this, ValueType, Default, Nullable, Registry, Bold);
                Keys.Insert(GetKIndex(Keys, Name), Key);
            }
            return Key;
        }
        
        public Key GetKey(String Name)
        {
            foreach (Key key in Keys)
                if (key.Name == Name)
                    return key;
            return null;
        }

        private Int32 GetKIndex(List<Key> Keys, String Name)
        {
            for (Int32 i = 0; i < Keys.Count; i++)
                if (Keys[i].Name.CompareTo(Name) > 0) return i;
            return Keys.Count;
        }

        private Node FindNode(String Name, List<Node> Nodes)
        {
            foreach (Node node in Nodes)
                if (node.Name == Name) return node;
            return null;
        }

        private Key FindKey(String Name, List<Key> Keys)
        {
            foreach (Key key in Keys)
                if (key.Name == Name) return key;
            return null;
        }

        /// <summary>
        /// Writes every key, changed or not, then recurses into the children, leaving Changed false
        /// across the subtree.
        /// </summary>
        public void Flush()
        {
            if (Keys != null)
                foreach (Key key in Keys)
                    key.Flush();
            if (Nodes != null)
                foreach (Node node in Nodes)
                    node.Flush();
        }
    }
}
