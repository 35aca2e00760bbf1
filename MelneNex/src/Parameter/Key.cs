/*
 * Loads one named registry value into a typed, optionally nullable parameter, then keeps the
 * value, its tree-view label and the registry in step. The constructor reads the stored text and
 * falls back to the default when the value is missing or blank. Assignments go through the Value
 * setter, which clamps numbers to the ValueType range, sets Changed only on a real difference and
 * refreshes the TreeNode label. Flush writes the value back as text and clears Changed, so the
 * next load reads what was saved.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Globalization;
using Microsoft.Win32;

namespace MelneNex.Parameter
{
    /// <summary>Represents each item listed in paramter tree. This class wraps Microsoft.Win32.RegistryKey class. </summary>
    public class Key
    {
        /// <summary>Constructs new Key</summary>
        public Key(String Name, Node Parent, ValueType ValueType, Object Default, Boolean Nullable, RegistryKey Registry, Boolean Bold)
        {
            this.Name = Name;
            this.ValueType = ValueType;
            // A non-nullable key, or any given default, is coerced to the base type. A null
            // default becomes 0, false or "" this way, so a non-nullable key never starts from a
            // null default.
            if (Nullable == false || Default != null)
            {
                switch (ValueType.BaseType)
                {
                    case BaseType.Double: 
                        Default = Convert.ToDouble(Default); 
                        break;
                    case BaseType.Int:    
                        Default = Convert.ToInt32(Default);  
                        break;
                    case BaseType.Bool: 
                        Default = Convert.ToBoolean(Default);
                        break;
                    default: 
                        Default = Convert.ToString(Default); 
                        break;
                }
            }
            this.Default = Default;
            this.Nullable = Nullable;
            this.Bold = Bold;
            
            this.Registry = Registry;
            // The key does not own a subkey; it is a named value inside the RegistryKey passed in
            // by its Node. GetValue returns null when that name is absent.
            Object Value = Registry.GetValue(Name);
            if (Value == null)
            {
                // A missing value is seeded with the default and written back at once, so the
                // registry holds the entry after the first load.
                this.myValue = Default;
                Registry.SetValue(Name, this.ToString());    
                UpdateTreeNode();
            }
            else
            {
                // A multi-string registry value arrives as string[] and is joined with newlines
                // into one text before parsing.
                String text = Value.GetType() == (typeof(string[])) ? String.Join("\n", (string[])Value) : Convert.ToString(Value);
                if (text.Trim().Length == 0)
                {
                    // A blank stored value stays null for a nullable key; a non-nullable key falls
                    // back to Default and rewrites the registry with it.
                    if (!Nullable)
                    {
                        this.myValue = Default;
                        Registry.SetValue(Name, this.ToString());        
                    }
                }
                else
                    SetValue(text);
            }
            this.Parent = Parent;
            // Must come last, because SetValue above goes through the Value setter, which sets
            // Changed whenever the parsed text differs from the null start value.
            this.Changed = false;
        }

        /// <summary>Name of the key</summary>
        public String Name
        {
            get;
            private set;
        }
        
        /// <summary>Determines whether or not the value is visible when node is collapsed.</summary>
        public bool Bold { get; set; }

        /// <summary>A Node containing this key</summary>
        public Node Parent { get; private set; }

        /// <summary>Value changed flag</summary>
        public bool Changed { get; internal set; }

        /// <summary>True value can be null</summary>
        public bool Nullable { get; internal set; }

        /// <summary>TreeNode generated for this key. Used for event handling in treeview.</summary>
        public TreeNode TreeNode { get; internal set; }

        public Microsoft.Win32.RegistryKey Registry { get; private set; }

        public object Default { get; internal set; }

        /// <summary>Type of values in the key.</summary>
        public ValueType ValueType { get; internal set; }

        #region Type Conversion
        /// <summary>
        /// Backing store read by ToString, IsNotNull and the To* helpers. The constructor writes it
        /// directly so that loading does not mark the key as changed.
        /// </summary>
        Object myValue;

        /// <summary>Value of the key</summary>
        public Object Value
        {
            get { return myValue; }
            set
            {
                // Clamping works because ValueType stores Min and Max already converted to Double
                // or Int32. For example, Min 0 and Max 10 turn an assigned 12 into 10 and -3 into
                // 0.
                if (Nullable == false || value != null)
                {
                    switch (ValueType.BaseType)
                    {
                        case BaseType.Double:
                            if (ValueType.Min != null && ((Double)ValueType.Min) > Convert.ToDouble(value))
                                value = (Double)ValueType.Min;
                            if (ValueType.Max != null && ((Double)ValueType.Max) < Convert.ToDouble(value))
                                value = (Double)ValueType.Max;
                            break;

                        case BaseType.Int:
                            if (ValueType.Min != null && ((Int32)ValueType.Min) > Convert.ToInt32(value))
                                value = (Int32)ValueType.Min;
                            if (ValueType.Max != null && ((Int32)ValueType.Max) < Convert.ToInt32(value))
                                value = (Int32)ValueType.Max;
                            break;
                    }
                }
                // Object.Equals compares boxed values, so assigning 5.0 to a key that holds 5.0
                // leaves Changed and the label untouched.
                if (!Object.Equals(value, myValue))
                {
                    this.myValue = value;
                    Changed = true;
                    UpdateTreeNode();            
                }
            }
        }

        /// <summary>
        /// Builds the label as "Name = text", or just Name when the value prints as an empty
        /// string.
        /// </summary>
        public String GetTreeNodeText()
        {
            string text = ToString();
            return Name + (text.Length == 0 ? "" : " = " + text);
        }

        public void SetTreeNodeParentText()
        {
            // For a Bold key, the parent tree node is relabelled as "ParentName (value)" through
            // the Node stored in its Tag, so the value shows while the parent is collapsed.
            if (Bold && TreeNode.Parent != null)
                ((Node)TreeNode.Parent.Tag).BoldTreeView(ToString());
        }

        public void UpdateTreeNode()
        {
            if (TreeNode != null)
            {
                string text = ToString();
                TreeNode.Text = (text.Length == 0 ? Name : Name + " = " + text);
                if (Bold && TreeNode.Parent != null) ((Node)TreeNode.Parent.Tag).BoldTreeView(text);
            }
        }

        public override String ToString()
        {
            if (myValue == null) return "";
            // Formatting uses Manager.Culture, the same culture SetValue(String) uses to parse
            // doubles. Any conversion failure yields "" instead of an exception.
            switch (ValueType.BaseType)
            {
                case BaseType.Double:
                    try
                    {
                        Double d = Convert.ToDouble(myValue);
                        // The pattern keeps up to twelve decimals and drops trailing zeros: 2.50
                        // prints as "2.5" and 3.0 prints as "3".
                        return d.ToString("0.############", Manager.Culture);
                    }
                    catch { return ""; }
                case BaseType.Int:
                    try { return Convert.ToInt32(myValue).ToString(Manager.Culture); }
                    catch { return ""; }
                case BaseType.Bool:
                    try { return Convert.ToBoolean(myValue).ToString(Manager.Culture); }
                    catch { return ""; }
                default:
                    try { return Convert.ToString(myValue, Manager.Culture); }
                    catch { return ""; }
            }
        }

        /// <summary>
        /// Reports whether the value counts as set: null, "", 0, 0.0 and false all give false. Any
        /// other base type gives true for any non-null value.
        /// </summary>
        public Boolean IsNotNull()
        {
            if (myValue == null) return false;
            switch (ValueType.BaseType)
            {
                case BaseType.String: return ((String)myValue).Length > 0;
                case BaseType.Double: return ((Double)myValue) != 0d;
                case BaseType.Int: return ((Int32)myValue) != 0;
                case BaseType.Bool: return (Boolean)myValue;
            }
            return true;
        }

        public int ToInt()
        {
            return Convert.ToInt32(myValue);
        }

        public Boolean ToBool()
        {
            return Convert.ToBoolean(myValue);
        }

        public float ToFloat()
        {
            return Convert.ToSingle(myValue);
        }

        /// <summary>
        /// NaN stands for a null value, so nullable numeric keys can be told apart from a stored
        /// zero.
        /// </summary>
        public float ToNFloat()
        {
            if (myValue != null)
                return Convert.ToSingle(myValue);
            else
                return float.NaN;
        }

        public double ToDouble()
        {
            return Convert.ToDouble(myValue);
        }

        public double ToNDouble()
        {
            if (myValue != null)
                return Convert.ToDouble(myValue);
            else
                return double.NaN;
        }

        public void SetValue(String Text)
        {
            // An empty text clears a nullable key to null. For a non-nullable key, an empty or
            // unparsable text is converted anyway.
            if (Nullable == false || Text.Length > 0)
            {
                switch (ValueType.BaseType)
                {
                    case BaseType.Double:
                        Double d;
                        // When parsing fails, TryParse leaves 0, which the setter may still clamp,
                        // so "abc" with Min 1 becomes 1.
                        Double.TryParse(Text, NumberStyles.Float, Manager.Culture, out d);
                        Value = d;
                        break;
                    case BaseType.Bool:
                        // Only "true", ignoring case and surrounding spaces, gives true; any other
                        // text gives false.
                        Value = Text.Trim().ToLower() == "true";
                        break;
                    case BaseType.Int:
                        Int32 i;
                        // Parsed with the current culture and integer style only, so "1.5" fails
                        // and yields 0.
                        Int32.TryParse(Text, out i);
                        Value = i;
                        break;
                    default:
                        Value = Text;
                        break;
                }
            }
            else
                Value = null;
            // Refreshes the label even when the setter saw no change and skipped its own refresh.
            UpdateTreeNode();
        }

        public void SetValue(Object Value)
        {
            if (Nullable == false || Value != null)
            {
                switch (ValueType.BaseType)
                {
                    // Unlike SetValue(String), Convert throws on a string it cannot parse, so the
                    // exception reaches the caller.
                    case BaseType.Double:
                        Double d = Convert.ToDouble(Value);
                        this.Value = d;
                        break;
                    case BaseType.Bool:
                        this.Value = Convert.ToBoolean(Value);
                        break;
                    case BaseType.Int:
                        Int32 i = Convert.ToInt32(Value);
                        this.Value = i;
                        break;
                    default:
                        this.Value = Convert.ToString(Value);
                        break;
                }
            }
            else
                this.Value = null;
            UpdateTreeNode();
        }

        public void Flush()
        {
            // A null value is written as an empty string. On the next load, a nullable key reads
            // this back as null and a non-nullable key reads it as its Default.
            if (myValue == null)
                Registry.SetValue(Name, "");
            else
                switch (ValueType.BaseType)
                {
                    // Doubles are written with Manager.Culture, as they are read back; other
                    // numbers use the current thread culture.
                    case BaseType.Double: Registry.SetValue(Name, Convert.ToDouble(Value).ToString("0.############", Manager.Culture)); break;
                    case BaseType.Bool: Registry.SetValue(Name, Convert.ToBoolean(Value).ToString()); break;
                    case BaseType.Int: Registry.SetValue(Name, Convert.ToInt32(Value).ToString()); break;
                    default: Registry.SetValue(Name, Convert.ToString(Value)); break;
                }
            Changed = false;
        }

        #endregion
    }
}
