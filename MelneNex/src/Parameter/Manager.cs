/*
 * Keeps a tree of settings nodes and typed keys, each node backed by a registry subkey under one
 * root key. Callers register value types and create nodes and keys by backslash-separated paths,
 * and children are kept sorted by name. The tree can be shown in a TreeView filtered by access
 * level, saved, reset to defaults, imported from and exported to registry-file text. When the
 * translator is enabled, each language gets Dictionary and Help nodes, and UI text is looked up
 * there, with unseen strings added to every language.
 */
using System;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using System.Collections.Generic;
using Microsoft.Win32;
using MelneNex.Parameter;
using MelneNex.Properties;

namespace MelneNex.Parameter
{
   /// <summary>
   /// Initialize must run, through a constructor, before any other member, because Root,
   /// RootRegistry and the built-in value types are set up there.
   /// </summary>
   public class Manager
   {
      /// <summary>
      /// A custom numeric format showing up to twelve decimal places with no trailing zeros, so 1.5
      /// prints as "1.5" and not "1.500000000000".
      /// </summary>
      public const string DoubleFormat = "0.############";
      /// <summary>
      /// These names become the child nodes of "Languages" and also the allowed list of the
      /// "Language" value type, so the stored language is always one of them.
      /// </summary>
      public readonly string[] LanguagesName = {"Arabic", "English", "French", "German", "Hindi", "Italian", "Japanese",
      "Korean", "Persian", "Portugese", "Russian", "Spanish", "Thai", "Turkish", "Vietnamese", "Chinese"};

      /// <summary>
      /// Image order matters: index 0 is an open folder, 1 a greyed folder, 2 a key and 3 a greyed
      /// key, and FillTreeView and TreeViewLoop pick images by these indexes.
      /// </summary>
      private ImageList Img = new ImageList();
      /// <summary>
      /// Caches source text to translated text for the current language only, so repeat lookups
      /// skip the registry-backed tree; UpdateLanguage clears it.
      /// </summary>
      private Dictionary<string, string> myDic = new Dictionary<string, string>();
      /// <summary>
      /// The same kind of cache as myDic, but for help text.
      /// </summary>
      private Dictionary<string, string> myHlp = new Dictionary<string, string>();
      public Node Root { get; private set; }
      
      public string RootName { get; private set; }
      /// <summary>
      /// Fixed culture with identifier 1033, used when export writes key names and values so the
      /// output does not depend on the user's locale.
      /// </summary>
      public static System.Globalization.CultureInfo Culture = CultureInfo.GetCultureInfo(1033);
      public Manager(string Name, Microsoft.Win32.RegistryKey BaseRegistry, bool Translator)
      {
         Initialize(Name, BaseRegistry, Translator, new Font("Tahoma", 9f, FontStyle.Regular), false);
      }
      public Manager(string Name, RegistryKey BaseRegistry, bool Translator, Font DefaultFont, bool DefaultFontOnly)
      {
         Initialize(Name, BaseRegistry, Translator, DefaultFont, DefaultFontOnly);
      }
      /// <summary>
      /// Hooks the root node either directly to BaseRegistry or to a new subkey Name under it, then
      /// registers the built-in value types and, if Translator is set, builds the Languages
      /// subtree.
      /// </summary>
      public void Initialize(string Name, RegistryKey BaseRegistry, bool Translator, Font DefaultFont, bool DefaultFontOnly)
      {
         if (Name == null)
         {
            // With no name given, the root takes the last segment of the key path, so
            // "HKEY_CURRENT_USER\Software\App" gives "App".
            RootName = System.IO.Path.GetFileName(BaseRegistry.Name);
            Root = new Node(RootName, null, NodeType.Everyone, BaseRegistry);
            myRootRegistry = BaseRegistry;
         }
         else
         {
            RootName = Name;
            BaseRegistry = BaseRegistry.CreateSubKey(Name);
            Root = new Node(Name, null, NodeType.Everyone, BaseRegistry);
            myRootRegistry = BaseRegistry;
         }

         Img.ColorDepth = ColorDepth.Depth32Bit;
         Img.ImageSize = new Size(16, 16);
         Img.Images.Add(Resources.Folder);
         Img.Images.Add(Resources.FolderR);
         Img.Images.Add(Resources.New);
         Img.Images.Add(Resources.NewR);

         // ValueTypes is static, so a second Manager takes the update branch of AddValueType for
         // these names and keeps the earlier description text.
         AddValueType("String", BaseType.String, null, "String type");
         AddValueType("Bool", BaseType.Bool, null, null, "True|False", true, "Bolean type");
         AddValueType("Int", BaseType.Int, (Int32)(-1e+9), (Int32)1e+9, "Integer type");
         AddValueType("Percent", BaseType.Int, 0, 100, "Percent type");
         AddValueType("Float", BaseType.Double, (Int32)(-1e+9), (Int32)1e+9, "Single precision type");
         AddValueType("Single", BaseType.Double, (Int32)(-1e+9), (Int32)1e+9, "Single precision type");
         AddValueType("Double", BaseType.Double, (Int32)(-1e+9), (Int32)1e+9, "Double precision type");
         AddValueType("Language", BaseType.String, null, null, String.Join("|", LanguagesName), true, "Select Language");

         // The installed font families become the allowed list of FontName, and myFonts is later
         // used to match stored font names.
         List<string> FLst = new List<string>();
         foreach (FontFamily Fnt in FontFamily.Families)
            FLst.Add(Fnt.Name);

         myFonts = FLst.ToArray();
         AddValueType("FontName", BaseType.String, null, null, String.Join("|", myFonts), true, "Font Name");
         AddValueType("FontSize", BaseType.Double, 6, 48, "6|8|9|10|11|12|14|16|18|20|22|24|28|36|48", false, "Font Size");

         this.Translator = Translator;
         
         if (Translator)
         {
            myLanguages = new Dictionary<string, Node>();
            myDictionarys = new Dictionary<string, Node>();
            myHelps = new Dictionary<string, Node>();

            // A null path with a name makes "Languages" a direct child of Root.
            Node NL = AddNode(null, "Languages", NodeType.Everyone);

            foreach (string Item in LanguagesName)
            {
               // AddNode on a Node returns the child that key lookups and dictionary additions use
               // later, so each language keeps its own Dictionary and Help subtrees.
               Node NSub = NL.AddNode(Item, NodeType.Inherit);
               myLanguages.Add(Item, NSub);
               myDictionarys.Add(Item, NSub.AddNode("Dictionary", NodeType.Inherit));
               myHelps.Add(Item, NSub.AddNode("Help", NodeType.Inherit));
               if (!DefaultFontOnly)
               {
                  // These defaults are set before UpdateLanguage runs; UpdateLanguage then calls
                  // AddKey again on the active language, which replaces that language's defaults
                  // with 11 and "Arial".
                  NSub.AddKey("Font Name", "FontName", "Tahoma", false, false);
                  NSub.AddKey("Font Size", "FontSize", 9, false, false);
                  NSub.AddKey("Font Bold", "Bool", false, false, false);
               }
               NSub.AddNode("Dictionary", NodeType.Inherit);
            }

            // Passing the caller's font makes every language use it; passing null makes
            // UpdateLanguage build the font from the active language's stored settings.
            UpdateLanguage(DefaultFontOnly ? DefaultFont : null);
         }
      }
      public bool Translator { get; private set; }
      public bool RightToLeft { get; private set; }
      private Dictionary<string, Node> myLanguages;
      private Dictionary<string, Node> myDictionarys;
      private Dictionary<string, Node> myHelps;
      public Font Font { get; private set; }
      public float FontSize { get; private set; }
      public bool FontBold { get; private set; }
      
      private string[] myFonts;
      private Node myDictionary;
      private Node myHelp;
      /// <summary>
      /// Chooses the active language from the stored "Language" key, defaulting to "English", and
      /// refreshes the right-to-left flag, the active Dictionary and Help nodes and the font.
      /// </summary>
      private void UpdateLanguage(Font Fnt)
      {
         myDic.Clear();
         myHlp.Clear();

         // The stored value must be one of LanguagesName, because the dictionary indexers below
         // throw for any other name.
         string Language = AddKey("Languages", "Language", "Language", "English", false, true).ToString();
         RightToLeft = Language == "Persian" || Language == "Arabic";
         myDictionary = myDictionarys[Language];
         myHelp = myHelps[Language];

         Node NL = myLanguages[Language];
         if (Fnt == null)
         {
            FontSize = NL.AddKey("Font Size", "FontSize", 11, false, false).ToFloat();
            FontBold = NL.AddKey("Font Bold", "Bool", false, false, false).ToBool();

            // The stored name is matched to an installed family ignoring case, so "arial" becomes
            // "Arial"; if nothing matches, "Arial" is used.
            string F = NL.AddKey("Font Name", "FontName", "Arial", false, false).ToString();
            string f = "Arial";
            foreach (string F2 in myFonts)
               if (F2.Equals(F, StringComparison.OrdinalIgnoreCase))
               {
                  f = F2;
                  break;
               }
            
            FontFamily FF = new FontFamily(f);
            // Regular is chosen unless bold is wanted and available, or the family has no regular
            // style; for example FontBold true with bold available gives Bold.
            Font = new Font(f, FontSize, (!FontBold || !FF.IsStyleAvailable(FontStyle.Bold)) && FF.IsStyleAvailable(FontStyle.Regular) ? FontStyle.Regular : FontStyle.Bold);
         }
         else
         {
            Font = Fnt;
            FontBold = Fnt.Bold;
            FontSize = Fnt.Size;
         }
      }
      /// <summary>
      /// Returns the help text for Text in the current language, following the same steps as
      /// Translate but with the Help nodes and the myHlp cache.
      /// </summary>
      public string Help(string Text)
      {
         if (Text == null)
            return null;

         if (Text.Length == 0)
            return Text;

         if (Text.StartsWith("!"))
            return Text.Substring(1);

         string T;
         if (myHlp.TryGetValue(Text, out T))
            return T;

         foreach (KeyValuePair<string, Node> M in myHelps)
            if (M.Value != myHelp)
               M.Value.AddKey(Text, "String", Text, true, false);

         T = myHelp.AddKey(Text, "String", Text, true, false).ToString();
         myHlp.Add(Text, T);

         return T;
      }
      /// <summary>
      /// A leading "!" marks text that must not be translated, so "!OK" returns "OK"; other text is
      /// looked up by using the source text itself as the key name.
      /// </summary>
      public string Translate(string Text)
      {
         if (Text == null)
            return null;

         if (Text.Length == 0)
            return Text;

         if (Text.StartsWith("!"))
            return Text.Substring(1);

         string T;
         if (myDic.TryGetValue(Text, out T))
            return T;

         // On a cache miss the text is added as a key with itself as default to every other
         // language's dictionary, so translators find it in every language.
         foreach (KeyValuePair<string, Node> M in myDictionarys)
            if (M.Value != myDictionary)
               M.Value.AddKey(Text, "String", Text, true, false);

         // The value read back is the stored translation if one exists, otherwise the default,
         // which is the source text.
         T = myDictionary.AddKey(Text, "String", Text, true, false).ToString();
         myDic.Add(Text, T);

         return T;
      }
      /// <summary>
      /// Translates the form caption and, through TranslateFormLoop, every nested control.
      /// </summary>
      public void Translate(Form Form)
      {
         Form.Text = Translate(Form.Text);
         foreach (Control Item in Form.Controls)
            TranslateFormLoop(Item);
      }
      public void Translate(Control Control)
      {
         Control.Text = Translate(Control.Text);
         foreach (Control Item in Control.Controls)
            TranslateFormLoop(Item);
      }
      /// <summary>
      /// Children are handled first, then the control itself; the type checks use exact types, so
      /// subclasses of TextBox, PictureBox and ComboBox are still translated.
      /// </summary>
      private void TranslateFormLoop(Control Control)
      {
         foreach (Control Item in Control.Controls)
            TranslateFormLoop(Item);

         if (Control.GetType() == typeof(TextBox))
            return;

         if (Control.GetType() == typeof(PictureBox))
            return;

         if (Control.GetType() == typeof(ComboBox))
            return;

         Control.Text = Translate(Control.Text);
      }
      public void Translate(MenuStrip MenuBar)
      {
         foreach (Object Item in MenuBar.Items)
            if (Item.GetType() == typeof(ToolStripMenuItem))
               TranslateLoop((ToolStripMenuItem)Item);
      }
      public void Translate(ContextMenuStrip Menu)
      {
         foreach (Object Item in Menu.Items)
            if (Item.GetType() == typeof(ToolStripMenuItem))
               TranslateLoop((ToolStripMenuItem)Item);
      }
      /// <summary>
      /// The "&amp;" mnemonic markers are removed before lookup, so "&amp;File" is looked up as
      /// "File", and the translated text has no mnemonic.
      /// </summary>
      private void TranslateLoop(ToolStripMenuItem Item)
      {
         Item.Text = Translate(Item.Text.Replace("&", ""));
         foreach (Object Sub in Item.DropDownItems)
            if (Sub.GetType() == typeof(ToolStripMenuItem))
               TranslateLoop((ToolStripMenuItem)Sub);
      }
      /// <summary>
      /// Only items of exactly type ToolStripButton are handled, and both their text and tooltip
      /// are translated.
      /// </summary>
      public void Translate(ToolStrip ToolBar)
      {
         foreach (Object Item in ToolBar.Items)
         {
            if (Item.GetType() == typeof(ToolStripButton))
            {
               ToolStripButton TSB = (ToolStripButton)Item;
               TSB.Text = Translate(TSB.Text);
               TSB.ToolTipText = Translate(TSB.ToolTipText);
            }
         }
      }

      private RegistryKey myRootRegistry;
      public RegistryKey RootRegistry { get { return myRootRegistry; } }
      
      public Node AddNode(string Path, string Name)
      {
         return AddNode(Path, Name, NodeType.Inherit);
      }
      /// <summary>
      /// Walks Path one backslash-separated segment at a time from Root, creating any missing node
      /// and its registry subkey, then finds or creates Name under the last node.
      /// </summary>
      public Node AddNode(string Path, string Name, NodeType NodeType = NodeType.Inherit)
      {
         Microsoft.Win32.RegistryKey HKu = RootRegistry;
         Node N = null;
         Node NL = Root;
         if (Path != null && Path.Length > 0)
         {
            string[] Paths = Path.Split('\\');
            foreach (string Item in Paths)
            {
               // Lookup is an exact, case-sensitive name match against the current level's
               // children only.
               N = FindNode(Item, NL.Nodes);
               if (N != null)
               {
                  HKu = N.Registry;
                  NL = N;
               }
               else
               {
                  HKu = HKu.CreateSubKey(Item);
                  // Missing intermediate nodes take the NodeType passed in here, which differs
                  // from AddKey, where they inherit the parent's type.
                  N = new Node(Item, NL, NodeType, HKu);
                  NL.Nodes.Insert(GetNIndex(NL.Nodes, Item), N);
                  NL = N;
               }
            }
         }
         N = FindNode(Name, NL.Nodes);
         if (N != null)
         {
            // If the node already exists, its NodeType is overwritten, so a repeated call can
            // change access for an existing branch.
            N.NodeType = NodeType;
         }
         else
         {
            HKu = HKu.CreateSubKey(Name);
            N = new Node(Name, NL, NodeType, HKu);
            NL.Nodes.Insert(GetNIndex(NL.Nodes, Name), N);
         }
         return N;
      }
      private Node FindNode(string Name, List<Node> Nodes)
      {
         foreach (Node Item in Nodes)
            if (Item.Name == Name)
               return Item;
         return null;
      }
      private Key FindKey(string Name, List<Key> Keys)
      {
         foreach (Key Item in Keys)
            if (Item.Name == Name)
               return Item;
         return null;
      }

      /// <summary>
      /// These overloads fill in nulls or false and forward to the full AddValueType.
      /// </summary>
      public ValueType AddValueType(string Name, BaseType BaseType, string List, bool ReadOnly, string Description)
      {
         return AddValueType(Name, BaseType, null, null, List, ReadOnly, Description);
      }
      public ValueType AddValueType(string Name, BaseType BaseType, string List, string Description)
      {
         return AddValueType(Name, BaseType, null, null, List, false, Description);
      }
      public ValueType AddValueType(string Name, BaseType BaseType, object Min, object Max, string Description)
      {
         return AddValueType(Name, BaseType, Min, Max, null, false, Description);
      }
      /// <summary>
      /// The list string is split on '|', so "True|False" becomes two choices; an existing type is
      /// updated in place, and only new types get the Info text.
      /// </summary>
      public ValueType AddValueType(string Name, BaseType BaseType, object Min, object Max, string List, bool ReadOnly, string Description)
      {
         if (ValueTypes.ContainsKey(Name))
         {
            ValueType VT = ValueTypes[Name];

            VT.BaseType = BaseType;
            VT.Min = Min;
            VT.Max = Max;
            VT.List = (List != null) ? List.Split('|') : null;
            VT.ReadOnly = ReadOnly;

            return VT;
         }

         ValueType VT2 = null;
         // Info collects the range and description, for example "\nMin : 0\nMax : 100\nPercent
         // type" for Percent.
         string Info = "";
         if (Min != null)
            Info += "\nMin : " + Min.ToString();
         if (Max != null)
            Info += "\nMax : " + Max.ToString();
         if (Description != null)
            Info += "\n" + Description.ToString();

         VT2 = new ValueType(Name, BaseType, Min, Max, List, ReadOnly, Info);
         ValueTypes.Add(Name, VT2);
         return VT2;
      }

      public Key AddKey(string Path, string Name, string ValueTypeName, object Default)
      {
         return AddKey(Path, Name, ValueTypeName, Default, false, false);
      }
      public static Dictionary<string, ValueType> ValueTypes = new Dictionary<string, ValueType>();
      /// <summary>
      /// Resolves the value type first; an unknown name shows a message box and returns null
      /// without touching the tree.
      /// </summary>
      public Key AddKey(string Path, string Name, string ValueTypeName, object Default, bool Nullable, bool Bold)
      {
         ValueType VT;
         if (!ValueTypes.TryGetValue(ValueTypeName, out VT))
         {
            MessageBox.Show("In Path : " + Path + "\nName : " + Name + "\n" + ValueTypeName + " type not found.");
            return null;
         }

         RegistryKey HKu = RootRegistry;
         Node NL = Root;
         if (Path != null && Path.Length > 0)
         {
            string[] Paths = Path.Split('\\');
            foreach (string Item in Paths)
            {
               Node N = FindNode(Item, NL.Nodes);
               if (N != null)
               {
                  HKu = N.Registry;
                  NL = N;
               }
               else
               {
                  HKu = HKu.CreateSubKey(Item);
                  // Missing intermediate nodes copy their parent's NodeType, so access rules flow
                  // down the new branch.
                  N = new Node(Item, NL, NL.NodeType, HKu);
                  NL.Nodes.Insert(GetNIndex(NL.Nodes, Item), N);
                  NL = N;
               }
            }
         }
         Key NK = FindKey(Name, NL.Keys);

         // An existing key keeps its identity and place in the list, and only its type, default,
         // nullable flag and bold flag are replaced.
         if (NK != null)
         {
            NK.ValueType = VT;
            NK.Default = Default;
            NK.Nullable = Nullable;
            NK.Bold = Bold;
         }
         else
         {
            NK = new Key(Name, NL, VT, Default, Nullable, HKu, Bold);
            NL.Keys.Insert(GetKIndex(NL.Keys, Name), NK);
         }
         return NK;
      }
      /// <summary>
      /// Returns the first index whose name sorts after Name, which keeps the list sorted; for
      /// names "A","C", inserting "B" gives index 1, and equal names go after existing ones.
      /// </summary>
      private int GetKIndex(List<Key> Keys, string Name)
      {
	    for (int i = 0; i < Keys.Count; i++)
            if (Keys[i].Name.CompareTo(Name) > 0)
               return i;
         return Keys.Count;
      }
      private int GetNIndex(List<Node> Nodes, string Name)
      {
	    for (int i = 0; i < Nodes.Count; i++)
            if (Nodes[i].Name.CompareTo(Name) > 0)
               return i;
         return Nodes.Count;
      }
      /// <summary>
      /// Writes only changed keys, walking each node's keys and then its children depth-first.
      /// </summary>
      public void Save()
      {
         Save(Root);
      }
      private void Save(Node NN)
      {
         foreach (Key K in NN.Keys)
            if (K.Changed)
               K.Flush();
         foreach (Node KN in NN.Nodes)
            Save(KN);
      }
      /// <summary>
      /// Rebuilds the tree control for the node at Path, which must exist, and stores AccessLevel
      /// for TreeViewLoop to use.
      /// </summary>
      public void FillTreeView(string Path, TreeView TreeView, AccessLevel AccessLevel)
      {
         TreeView.SuspendLayout();

         TreeView.ImageList = Img;
         this.AccessLevel = AccessLevel;
         TreeView.Nodes.Clear();
         Node NL = Root;
         if (Path != null)
         {
            string[] Paths = Path.Split('\\');
            foreach (string Item in Paths)
            {
               NL = FindNode(Item, NL.Nodes);
            }
         }
         // Above Admin, the node's own keys are listed greyed and every child node is shown; at
         // lower levels only child nodes are listed, never the node's own keys.
         if (AccessLevel > AccessLevel.Admin)
         {
            foreach (Key K in NL.Keys)
            {
               TreeNode TN = new TreeNode(K.GetTreeNodeText(), 2, 2);
               TN.ForeColor = System.Drawing.SystemColors.GrayText;
               TN.Tag = K;
               K.TreeNode = TN;
               TreeView.Nodes.Add(TN);
            }
            foreach (Node N in NL.Nodes)
            {
               TreeNode TR = new TreeNode(N.Name, 0, 0);
               TR.Tag = N;
               N.TreeNode = TR;
               TreeView.Nodes.Add(TR);
               TreeViewLoop(N, TR.Nodes);
            }
         }
         else
         {
            foreach (Node N in NL.Nodes)
            {
               // At lower access levels, nodes whose type is above Readonly are hidden with their
               // whole subtree.
               if (N.NodeType <= NodeType.Readonly)
               {
                  // A node is editable only when the access level's number is at least the node
                  // type's number and the node is not Readonly; otherwise it is shown greyed with
                  // image 1.
                  if ((int)AccessLevel >= (int)N.NodeType && N.NodeType != NodeType.Readonly)
                  {
                     TreeNode TR = new TreeNode(N.Name, 0, 0);
                     TR.Tag = N;
                     N.TreeNode = TR;
                     TreeView.Nodes.Add(TR);
                     TreeViewLoop(N, TR.Nodes);
                  }
                  else
                  {
                     TreeNode TN = new TreeNode(N.Name, 1, 1);
                     TN.ForeColor = System.Drawing.SystemColors.GrayText;
                     TN.Tag = N;
                     N.TreeNode = TN;
                     TreeView.Nodes.Add(TN);
                     TreeViewLoop(N, TN.Nodes);
                  }
               }
            }
         }
         TreeView.ResumeLayout();
      }
      public AccessLevel AccessLevel { get; private set; }
      /// <summary>
      /// Keys take their editable or greyed look from their parent node's type, child nodes from
      /// their own type, and both recurse through the whole subtree.
      /// </summary>
      internal void TreeViewLoop(Node NS, TreeNodeCollection NC)
      {
         foreach (Key K in NS.Keys)
          {
            if ((int)AccessLevel >= (int)NS.NodeType && NS.NodeType != NodeType.Readonly)
            {
               TreeNode TN = new TreeNode(K.GetTreeNodeText(), 2, 2);
               TN.Tag = K;
               K.TreeNode = TN;
               NC.Add(TN);
               // Runs after the key's TreeNode is attached to the collection, so the parent tree
               // node it works on already exists.
               K.SetTreeNodeParentText();
            }
            else
            {
               TreeNode TN = new TreeNode(K.GetTreeNodeText(), 3, 3);
               TN.ForeColor = System.Drawing.SystemColors.GrayText;
               TN.Tag = K;
               K.TreeNode = TN;
               NC.Add(TN);
               K.SetTreeNodeParentText();
            }
         }
         foreach (Node N in NS.Nodes)
         {
            if ((int)AccessLevel >= (int)N.NodeType && N.NodeType != NodeType.Readonly)
            {
               TreeNode TN = new TreeNode(N.Name, 0, 0);
               TN.Tag = N;
               N.TreeNode = TN;
               NC.Add(TN);
               TreeViewLoop(N, TN.Nodes);
            }
            else
            {
               TreeNode TN = new TreeNode(N.Name, 1, 1);
               TN.ForeColor = System.Drawing.SystemColors.GrayText;
               TN.Tag = N;
               N.TreeNode = TN;
               NC.Add(TN);
               TreeViewLoop(N, TN.Nodes);
            }
         }
      }
      /// <summary>
      /// With Generate, the first missing segment causes AddNode to build the whole path and the
      /// walk stops there; the key itself is never created, so a missing key still shows a message
      /// and returns null.
      /// </summary>
      public Key GetKey(string Path, string Name, bool Generate = false)
      {
         Node NL = Root;

         if (Path != null)
         {
            string[] Paths = Path.Split('\\');
            for (int i = 0; i < Paths.Length; i++)
            {
               string Item = Paths[i];
               Node N = FindNode(Item, NL.Nodes);
               if (N == null)
               {
                  if (Generate)
                  {
                     // The path is split into the part before the last segment and the last
                     // segment, so "A\B\C" becomes AddNode("A\B", "C").
                     NL = AddNode(Paths.Length > 1 ? String.Join(@"\", Paths, 0, Paths.Length - 1) : null, Paths[Paths.Length - 1]);
                     break;
	               }
                  else
                  {
                     MessageBox.Show("In Path " + Path + "\nKey " + Name + " not found.");
                     return null;
                  }
               }
               NL = N;
            }
         }

         Key K = FindKey(Name, NL.Keys);
         if (K == null)
         {
            MessageBox.Show("In Path " + Path + "\nKey " + Name + " not found.");
            return null;
         }
         return K;
      }
      /// <summary>
      /// Returns Root for a null path; with Generate, a missing segment creates the full path and
      /// returns its last node.
      /// </summary>
      public Node GetNode(string Path, bool Generate = false)
      {
         Node NL = Root;

         if (Path != null)
         {
	         string[] Paths = Path.Split('\\');
            for (int i = 0; i < Paths.Length; i++)
            {
               string Item = Paths[i];
		         Node N = FindNode(Item, NL.Nodes);
               if (N == null)
               {
                  if (Generate)
                  {
                     N = AddNode(Paths.Length > 1 ? String.Join(@"\", Paths, 0, Paths.Length - 1) : null, Paths[Paths.Length - 1]);
			            return N;
		         }
               else
               {
                     MessageBox.Show("Path " + Path + " not found.");
				         return null;
                  }
               }
               NL = N;
            }
         }
         
         return NL;
      }
      /// <summary>
      /// Walks to the parent of the last segment, then removes a key with that name from the
      /// parent's keys; if no key matches, nothing happens.
      /// </summary>
      public void RemoveNode(String Path)
      {
         if (Path != null)
         {
            Node NL = Root;

            string[] Paths = Path.Split('\\');
            for (int i = 0; i < Paths.Length - 1; i++)
            {
               string S = Paths[i];
               Node N = FindNode(S, NL.Nodes);
               if (N == null)
               {
                  MessageBox.Show("Path " + Path + " not found.");
                  return;
               }  
               NL = N;
            }
            string Name = Paths[Paths.Length - 1];
            for (int i = 0; i < NL.Keys.Count; i++)
               if (NL.Keys[i].Name == Name)
               {
                  NL.Keys.RemoveAt(i);
                  return;
               }
         }
         else
            Root = new Node(RootName, null, NodeType.Everyone, myRootRegistry);
      }
      public void ImportRegistry(RegistryKey Registry)
      {
         // The key to import must sit strictly below the root key, compared ignoring case, with
         // the backslash so that a sibling like "App2" does not match "App".
         if (!Registry.Name.ToLower().StartsWith(myRootRegistry.Name.ToLower() + "\\"))
         {
            MessageBox.Show("Can not import registry\nRoot : " + myRootRegistry.Name + "\nImport : " + Registry.Name);
            return;
         }
         // Cuts off the root name and its backslash, so root "...\App" and import "...\App\Sub\X"
         // give the relative path "Sub\X".
         string Path = Registry.Name.Substring(myRootRegistry.Name.Length + 1);
         RemoveImportedNode(Path);

         ImportRegistryLoop(Registry);
      }
      /// <summary>
      /// Empties the existing node's keys and child nodes so the import rebuilds it; if any part of
      /// the path is missing, it does nothing.
      /// </summary>
      private void RemoveImportedNode(string Path)
      {
         Node NL = Root;
         string[] Paths = Path.Split('\\');
         for (int i = 0; i < Paths.Length - 1; i++)
         {
            NL = FindNode(Paths[i], NL.Nodes);
            if (NL == null)
               return;
         }
         Node N = FindNode(Paths[Paths.Length - 1], NL.Nodes);
         if (N != null)
         {
            N.Keys.Clear();
            N.Nodes.Clear();
         }
      }
      /// <summary>
      /// Escapes for registry-file strings by doubling backslashes and escaping quotes, so C:\a"b
      /// becomes C:\\a\"b.
      /// </summary>
      private static string RegEscape(string S)
      {
         return S.Replace("\\", "\\\\").Replace("\"", "\\\"");
      }
      /// <summary>
      /// Each registry value becomes a nullable String key whose default is the value's name, and
      /// each subkey becomes an Inherit node that is walked in turn through its own registry key.
      /// </summary>
      private void ImportRegistryLoop(RegistryKey Registry)
      {
         string Name = Registry.Name.Substring(myRootRegistry.Name.Length + 1);
         
         foreach (string Item in Registry.GetValueNames())
            AddKey(Name, Item, "String", Item, true, false);
         foreach (string Item in Registry.GetSubKeyNames())
         {
	         Node N = AddNode(Name, Item, NodeType.Inherit);
            ImportRegistryLoop(N.Registry);
         }
      }
      public void LoadDefault()
      {
         LoadDefault(Root);
      }
      /// <summary>
      /// Sets every key's value back to its default across the subtree; nothing is written until
      /// Save runs.
      /// </summary>
      private void LoadDefault(Node NN)
      {
         foreach (Key K in NN.Keys)
            K.Value = K.Default;
         foreach (Node KN in NN.Nodes)
            LoadDefault(KN);
      }
      /// <summary>
      /// Builds registry-file text for the node at Path: the header line, optionally a section with
      /// that node's own keys, then a section for each descendant in tree order.
      /// </summary>
      public string ExportRegistry(string Path, bool SaveRootKeys)
      {
         StringBuilder R = new StringBuilder();
         R.AppendLine("Windows Registry Editor Version 5.00");
         Node N = GetNode(Path);
         if (SaveRootKeys)
         {
            R.AppendLine();
            R.AppendLine("[" + N.Registry.Name + "]");
            foreach (Key Item in N.Keys)
               R.AppendLine("\"" + RegEscape(Item.Name.ToString(Culture)) + "\"=\"" + RegEscape(Item.ToString().ToString(Culture)) + "\"");
         }
         foreach (Node Item in N.Nodes)
            ExportRegistryLoop(Item, R);
         return R.ToString();
      }
      /// <summary>
      /// Writes one "[full key name]" section with a "name"="value" line per key, then repeats for
      /// each child node, depth-first.
      /// </summary>
      private void ExportRegistryLoop(Node NN, StringBuilder Writer)
      {
         Writer.AppendLine();
         Writer.AppendLine("[" + NN.Registry.Name + "]");
         foreach (Key K in NN.Keys)
            Writer.AppendLine("\"" + RegEscape(K.Name.ToString(Culture)) + "\"=\"" + RegEscape(K.ToString().ToString(Culture)) + "\"");
         foreach (Node KN in NN.Nodes)
            ExportRegistryLoop(KN, Writer);
      }
   }
}
