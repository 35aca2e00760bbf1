/*
 * Builds the interactive widgets of the interface (value boxes, gauges, labels, check boxes and
 * toggles) from registry keys and ties each to a Link. Each Set method creates a control, adds it
 * to the given collection, and reads bounds, colours, font and text from the key, with a default
 * for every missing value. When NormalMode passes and the control is enabled, GetLink supplies a
 * Link, which is filled with Reg, Parent, Group and the like and stored in the control's Tag.
 * Event handlers later take that Link back from Tag and call L.Command.Method with Flag.Enabled,
 * Flag.Set or Flag.Get. VisualStyle chooses custom-drawn controls over standard WinForms ones, and
 * EditMode adds SizeChanged handlers that rebuild their images.
 */
using Microsoft.Win32;
using DalleRa.Tools;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace DalleRa {
    public partial class Interface {

        #region Set Type

        bool MouseDown;
        /// <summary>
        /// Set only while ValueKeyPress runs, so ValueValidating can ignore a Validating event
        /// raised during that handler.
        /// </summary>
        bool ValueKeyPressInside=false;
        public int Group { get; set; }
        
        /// <summary>
        /// Builds an entry box for a "[value]" link: a NewTextBox with an inner TB when VisualStyle
        /// is set, otherwise a borderless TextBox. If GetLink returns null, the box is disabled and
        /// the method returns before any handler is attached, so such a box never commits.
        /// </summary>
        void SetValue(RegistryKey Reg, Control.ControlCollection Controls) {            
            if (VisualStyle) {
                NewTextBox O = new NewTextBox();
                Controls.Add(O);
                O.BringToFront();
                O.QPadding = Registry.GetInt(Reg, "Padding", 10);
                O.Font = Registry.GetFont(Reg, Platform.Font);
                O.Bounds = GetRect(Reg);

                // BC on the box and the local BackColor share the same colour; the locals are
                // captured by the EditMode handler below.
                Color   BackColor = O.BC = Registry.GetColor(Reg, "BackColor", Color.DarkGray),
                        BorderColor = Registry.GetColor(Reg, "BorderColor", Color.White);

                O.TB.BackColor = BackColor;
                O.ForeColor=O.TB.ForeColor= Registry.GetColor(Reg, "ForeColor", Color.Black);
                O.Enabled = Registry.GetBool(Reg, "Enabled", true);

                int Precision = Registry.GetInt(Reg, "Precision", 3);
                double Step = Registry.GetDbl(Reg, "Step", 1);
                int _Group = Registry.GetInt(Reg, "Group", 0);

                // The images are built from the colours first, and SetNewTextBoxImage then applies
                // one of them to the box.
                GenerateNewTextBoxImages(O, BackColor, BorderColor);
                SetNewTextBoxImage(O);

                // Only in EditMode can the box be resized, so on each size change the images are
                // rebuilt with the colours captured here.
                if (EditMode)
                    O.SizeChanged += delegate(object sender, EventArgs e) {
                        GenerateNewTextBoxImages(B: O, BackColor: BackColor, BorderColor: BorderColor);
                        SetNewTextBoxImage(O);
                    };

                if (NormalMode(O, Reg, "[value]")) {
                    if (O.Enabled) {
                        Link L = GetLink(Reg, "[value]");

                        if (L == null) {
                            O.Enabled = false;
                            return;
                        }

                        // Changing the inner box's enabled state re-applies the image so the drawn
                        // look follows it.
                        O.TB.EnabledChanged += (object sender, EventArgs e) => SetNewTextBoxImage(O);
                        L.Reg = Reg;
                        L.Precision = Precision;
                        L.Parent = O.TB;
                        L.Step=Step;
                        L.Group = _Group;

                        // The handlers are attached to TB and cast their sender to TextBox, so
                        // TB.Tag must hold the Link; the wrapper gets it too.
                        O.TB.Tag = O.Tag =L;

                        O.TB.Click += Value_Click;
                        O.TB.KeyPress += ValueKeyPress;
                        O.TB.Validating += ValueValidating;
                    }
                }
                else {
                    // Without NormalMode, the box only shows text: it cannot be edited and has no
                    // clipboard shortcuts.
                    O.TB.ReadOnly = true;
                    O.TB.ShortcutsEnabled = false;
                }

            }
            else {
                TextBox O = new TextBox();
                O.BorderStyle = BorderStyle.None;
                Controls.Add(O);
                O.BringToFront();
                O.AcceptsReturn = true;
                O.Bounds = GetRect(Reg);
                O.BackColor = Registry.GetColor(Reg, "BackColor", O.BackColor);
                O.ForeColor = Registry.GetColor(Reg, "ForeColor", SystemColors.ControlText);
                O.Font = Registry.GetFont(Reg, Platform.Font);
                O.Enabled = Registry.GetBool(Reg, "Enabled", true);

                // H is the height of the cell the box sits in. For example, BlockHeight 30, Height
                // 1.5 and Space 5 give 30 × 1.5 − 5 = 40. GetTextAlign uses H to place the box
                // vertically inside the cell.
                int H = Convert.ToInt32(BlockHeight * Registry.GetFloat(Reg, "Height", 1) - Space);
                GetTextAlign(O, Registry.GetContentAlign(Reg, "TextAlign", ContentAlignment.MiddleLeft), H);

                int Precision = Registry.GetInt(Reg, "Precision", 3);
                double Step = Registry.GetDbl(Reg, "Step", 1);
                int _Group = Registry.GetInt(Reg, "Group", 0);

                if (NormalMode(O, Reg, "[value]")) {
                    if (O.Enabled) {
                        // Same Link rules as the VisualStyle branch, but the plain box itself is
                        // the Parent and carries the Tag.
                        Link L = GetLink(Reg, "[value]");

                        if (L == null) {
                            O.Enabled = false;
                            return;
                        }

                        L.Reg = Reg;
                        L.Precision = Precision;
                        L.Parent = O;
                        L.Step = Step;
                        L.Group = _Group;

                        O.Tag = L;

                        O.Click += Value_Click;
                        O.KeyPress += ValueKeyPress;
                        O.Validating += ValueValidating;
                    }
                }
                else {
                    O.ReadOnly = true;
                    O.ShortcutsEnabled = false;
                    // Mono keeps the box's own Cut/Copy/Paste menu here whatever ShortcutsEnabled says: without it the right click reaches the element's menu.
                    O.ContextMenu = null;
                }
            }
        }
        /// <summary>
        /// Opens the on-screen keypad on a click when ShowKeypad is set. The box is tinted with
        /// KeypadBackColor and the main form is disabled while the dialog is open. Both are
        /// restored whether the dialog ends with OK or not.
        /// </summary>
        void Value_Click(object sender, EventArgs e) {
            if (!ShowKeypad) return;

            TextBox O = (TextBox)sender;
            Color BC = O.BackColor;
            O.BackColor = KeypadBackColor;
            Platform.Enabled = false;

            if (new KeypadForm(this, O).ShowDialog() == DialogResult.OK) {
                // The form is re-enabled before Focus so the box can take focus and receive the
                // Enter sent below.
                Platform.Enabled = true;
                O.Text=KeypadForm.Value;
                // A start past the end of the text puts the caret at the end.
                O.SelectionStart = 1000;
                O.Focus();
                // The Enter key arrives in ValueKeyPress as '\r', which commits the keypad value
                // through ValueValidating.
                SendKeys.Send("{ENTER}");
            }

            O.BackColor = BC;
            Platform.Enabled = true;
        }
        /// <summary>
        /// Maps a ContentAlignment to the box's horizontal alignment and shifts Top within a cell
        /// of height H. For example, with H 40 and a box height of 20, Middle cases move the box
        /// down (40 − 20) / 2 = 10 and Bottom cases move it down 20. Top cases leave Top unchanged,
        /// and a value matching no case changes nothing.
        /// </summary>
        void GetTextAlign(TextBox O, ContentAlignment C, int H) {
            switch (C) {
                case ContentAlignment.TopLeft:
                    O.TextAlign = HorizontalAlignment.Left;
                    break;
                case ContentAlignment.TopCenter:
                    O.TextAlign = HorizontalAlignment.Center;
                    break;
                case ContentAlignment.TopRight:
                    O.TextAlign = HorizontalAlignment.Right;
                    break;
                case ContentAlignment.MiddleLeft:
                    O.Top += (H - O.Height) / 2;
                    O.TextAlign = HorizontalAlignment.Left;
                    break;
                case ContentAlignment.MiddleCenter:
                    O.Top += (H - O.Height) / 2;
                    O.TextAlign = HorizontalAlignment.Center;
                    break;
                case ContentAlignment.MiddleRight:
                    O.Top += (H - O.Height) / 2;
                    O.TextAlign = HorizontalAlignment.Right;
                    break;
                case ContentAlignment.BottomLeft:
                    O.Top += H - O.Height;
                    O.TextAlign = HorizontalAlignment.Left;
                    break;
                case ContentAlignment.BottomCenter:
                    O.Top += H - O.Height;
                    O.TextAlign = HorizontalAlignment.Center;
                    break;
                case ContentAlignment.BottomRight:
                    O.Top += H - O.Height;
                    O.TextAlign = HorizontalAlignment.Right;
                    break;
            }
        }
        /// <summary>
        /// Commits the typed text to the Link. It is called by the Validating event with a non-null
        /// e, and by ValueKeyPress on Enter with e null, which skips the flag check. A Validating
        /// event raised while ValueKeyPress runs returns at once, so one entry is not committed
        /// twice.
        /// </summary>
        void ValueValidating(object sender, CancelEventArgs e) {
            if (e!=null && ValueKeyPressInside) return;

            TextBox O = (TextBox)sender;

            if (O.Tag != null) {

                Link L = (Link)O.Tag;

                // A disabled Link keeps the text in the box but sends nothing.
                if (!L.Enabled) return;

                // NewParameter commands take the raw text and are always sent Set, even if the
                // text is unchanged.
                if ((L.Command.Type & CommandType.NewParameter) != 0) {
                    L.Text = O.Text;
                    L.Command.Method(L, Interface.Flag.Set);
                } 
                else {

                    double V;
                    // Commas become dots before parsing with Registry.Culture. The TryParse result
                    // is not checked, so text that does not parse leaves V at 0.
                    double.TryParse(O.Text.Replace(",", "."), NumberStyles.Float, Registry.Culture.NumberFormat, out V);
                    // For example, with Precision 3, "1,23456" parses to 1.23456 and rounds to
                    // 1.235.
                    V = Math.Round(V, L.Precision);

                    // Set is sent only when the rounded value differs from L.Value. Afterwards the
                    // text is rewritten from L.Value, which the command may have changed, and the
                    // caret goes to the end. If the value is equal, the text stays as typed, so
                    // "1.2340" is not reformatted.
                    if (L.Value != V) {
                        L.Value = V;
                        L.Command.Method(L, Interface.Flag.Set);
                        O.Text = Math.Round(L.Value, L.Precision).ToString(Registry.Culture.NumberFormat);
                        O.SelectionStart = O.Text.Length;
                    } 
                }
            }
        }
        /// <summary>
        /// Enter commits through ValueValidating. Escape sends Flag.Get and then refills the box
        /// from L.Text for NewParameter commands, or from L.Value otherwise, which drops the edit.
        /// Any other key only sets and clears the flag.
        /// </summary>
        void ValueKeyPress(object sender, KeyPressEventArgs e) {
            ValueKeyPressInside = true;
            if (e.KeyChar == '\r')
                ValueValidating(sender, null);
            else
                if (e.KeyChar == (char)Keys.Escape) {
                    TextBox O = (TextBox)sender;

                    if (O.Tag != null) {
                        Link L = (Link)O.Tag;
                        L.Command.Method(L, Flag.Get);

                        if ((L.Command.Type & CommandType.NewParameter) != 0)
                            O.Text = L.Text;
                        else
                            O.Text = L.Value.ToString();
                    }
                }
            ValueKeyPressInside = false;
          
        }


        /// <summary>
        /// Creates a bare UserControl for a gauge and stores the "[value]" Link in its Tag. Unlike
        /// the entry box, a missing Link leaves the control enabled with no Tag, and no handlers
        /// are attached here.
        /// </summary>
        void SetGage(RegistryKey Reg, Control.ControlCollection Controls) {
            UserControl O = new UserControl();
            Controls.Add(O);
            O.Bounds = GetRect(Reg);
            O.BackColor = Registry.GetColor(Reg, "BackColor", O.BackColor);
            O.ForeColor = Registry.GetColor(Reg, "ForeColor", SystemColors.ControlText);
            O.Enabled = Registry.GetBool(Reg, "Enabled", true);

            if (NormalMode(O, Reg, "[value]")) {
                if (O.Enabled) {
                    Link L = GetLink(Reg, "[value]");

                    if (L != null) {
                        L.Reg = Reg;
                        L.Parent = O;
                        O.Tag = L;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a display label for a "[value]" link: a NewLabel drawn from generated images when
        /// VisualStyle is set, otherwise a standard Label. The Link gets the label's initial text,
        /// a Format string (default "0.0") and Group. A missing Link just leaves Tag empty.
        /// </summary>
        void SetLabel(RegistryKey Reg, Control.ControlCollection Controls) {
            if (VisualStyle) {
                NewLabel O = new NewLabel();
                Controls.Add(O);
                O.Bounds = GetRect(Reg);

                Color BackColor = Registry.GetColor(Reg, "BackColor", O.BackColor);
                // With no BorderColor entry, the border defaults to the label's own BackColor, not
                // to the colour just read.
                Color BorderColor = Registry.GetColor(Reg, "BorderColor", O.BackColor);

                O.ForeColor = Registry.GetColor(Reg, "ForeColor", O.ForeColor);
                O.Font = Registry.GetFont(Reg, Platform.Font);
                O.Text = DIS(Registry.GetStr(Reg, "Text", ""));               
                O.Padding = new Padding(Registry.GetInt(Reg, "Padding", 0));                
                O.TextAlign = Registry.GetContentAlign(Reg, "TextAlign", ContentAlignment.MiddleCenter);
                O.ImageAlign = Registry.GetContentAlign(Reg, "ImageAlign", ContentAlignment.MiddleCenter);

                O.Margin = new Padding(0);
                Image Img = GetNewImage(Reg);

                O.Enabled = Registry.GetBool(Reg, "Enabled", true);
                string Format = Registry.GetStr(Reg, "Format", "0.0");
                int _Group = Registry.GetInt(Reg, "Group", 0);

                // In EditMode the label images are rebuilt on every resize with the captured
                // colours and image.
                if (EditMode)
                    O.SizeChanged += (object sender, EventArgs e) => GenerateNewLabelImages(O, BackColor, BorderColor, Img);

                GenerateNewLabelImages(O, BackColor, BorderColor, Img);

                if (NormalMode(O, Reg, "[value]"))
                    if (O.Enabled) {
                        Link L = GetLink(Reg, "[value]");

                        if (L != null) {
                            L.Reg = Reg;
                            L.Text = O.Text;
                            L.Format = Format;
                            L.Parent = O;
                            L.Group = _Group;

                            O.Tag = L;
                        }
                    }
            }
            else {
                Label O = new Label();
                Controls.Add(O);
                
                Rectangle R = GetRect(Reg);
                // A non-zero Border turns the label into a frame. The rectangle grows by Border on
                // each side: (10,10,100,20) with Border 2 becomes (8,8,104,24). The label gets a
                // single border and is sent behind its siblings.
                int Border = Registry.GetInt(Reg, "Border", 0);
                if (Border != 0) {
                    R = new Rectangle(R.Left - Border, R.Top - Border, R.Width + 2 * Border, R.Height + 2 * Border);
                    O.BorderStyle = BorderStyle.FixedSingle;
                    O.SendToBack();
                }

                O.Bounds = R;
                O.BackColor = Registry.GetColor(Reg, "BackColor", O.BackColor);
                O.ForeColor = Registry.GetColor(Reg, "ForeColor", SystemColors.ControlText);
                O.Font = Registry.GetFont(Reg, Platform.Font);

                O.TextAlign = Registry.GetContentAlign(Reg, "TextAlign", ContentAlignment.MiddleCenter);
                O.ImageAlign = Registry.GetContentAlign(Reg, "ImageAlign", ContentAlignment.MiddleCenter);

                O.Text = DIS(Registry.GetStr(Reg, "Text", ""));
                O.Image = GetImage(Reg, O.Size);
                O.Enabled = Registry.GetBool(Reg, "Enabled", true);
                string Format = Registry.GetStr(Reg, "Format", "0.0");
                int _Group = Registry.GetInt(Reg, "Group", 0);

                // A framed label shows no text; because L.Text is copied after this, its Link text
                // is empty too.
                if (Border != 0)
                    O.Text = "";

                if (NormalMode(O, Reg, "[value]"))
                    if (O.Enabled) {
                        Link L = GetLink(Reg, "[value]");

                        if (L != null) {
                            L.Reg = Reg;
                            L.Text = O.Text;
                            L.Format = Format;
                            L.Parent = O;
                            L.Group = _Group;

                            O.Tag = L;
                        }
                    }
            }


        }

        /// <summary>
        /// Builds a NewCheckBox for a "[toggle]" link. A missing Link disables it; otherwise each
        /// check change goes to CheckBox_CheckedChanged.
        /// </summary>
        void SetCheckBox(RegistryKey Reg, Control.ControlCollection Controls) {
            NewCheckBox O = new NewCheckBox();
            Controls.Add(O);
            O.BringToFront();
            O.Bounds = GetRect(Reg);
            O.BackColor = Registry.GetColor(Reg, "BackColor", O.BackColor);
            O.ForeColor =Registry.GetColor(Reg, "ForeColor", SystemColors.ControlText);
            O.Font = Registry.GetFont(Reg, Platform.Font);
            O.TextAlign = Registry.GetContentAlign(Reg, "TextAlign", ContentAlignment.MiddleCenter);
            O.Text = DIS(Registry.GetStr(Reg, "Text", ""));
            O.ImageAlign = Registry.GetContentAlign(Reg, "ImageAlign", ContentAlignment.MiddleLeft);
            O.Enabled = Registry.GetBool(Reg, "Enabled", true);

            if (NormalMode(O, Reg, "[toggle]"))
                if (O.Enabled) {
                    Link L = GetLink(Reg, "[toggle]");

                    if (L == null) {
                        O.Enabled = false;
                        return;
                    }

                    L.Reg = Reg;
                    L.Parent = O;

                    O.Tag = L;
                    O.CheckedChanged += new EventHandler(CheckBox_CheckedChanged);
                }
        }
        /// <summary>
        /// L.Enabled is cleared, then the command is asked with Flag.Enabled through
        /// Platform.Invoke. The checked state is sent as 1 or 0 only if L.Enabled is true after
        /// that call.
        /// </summary>
        void CheckBox_CheckedChanged(object sender, EventArgs e) {
            NewCheckBox O = (NewCheckBox)sender;
            Link L = (Link)O.Tag;
            L.Enabled = false;

            Platform.Invoke(L.Command.Method, L, Flag.Enabled);

            if (L.Enabled) {
                L.Value = (O.Checked) ? 1 : 0;
                Platform.Invoke(L.Command.Method, L, Flag.Set);
            }
        }

        /// <summary>
        /// Builds a two-state toggle for a "[toggle]" link. With VisualStyle it is a flat,
        /// button-looking CheckBox whose whole look comes from images made by
        /// GenerateNewToggleImages. Otherwise it is a standard button CheckBox whose colours, text
        /// and image are swapped in Toggle_CheckedChanged.
        /// </summary>
        void SetToggle(RegistryKey Reg, Control.ControlCollection Controls) {
            if (VisualStyle) {
                CheckBox O = new CheckBox();
                Controls.Add(O);

                O.UseVisualStyleBackColor = false;
                O.Appearance = Appearance.Button;
                O.FlatStyle = FlatStyle.Flat;
                // The flat hover, press and checked colours all equal the control's current back
                // colour, so the built-in flat tinting does not change the back colour; the images
                // carry the state.
                O.FlatAppearance.CheckedBackColor = O.FlatAppearance.MouseOverBackColor = O.FlatAppearance.MouseDownBackColor = O.BackColor;
                O.Text = null;
                O.Bounds = GetRect(Reg);
                O.FlatAppearance.BorderSize = 0;

                Color BackColor = Registry.GetColor(Reg, "BackColor", Color.Silver);
                Color ActiveColor = Registry.GetColor(Reg, "HighlightColor", Color.Lime);
                Color BorderColor = Registry.GetColor(Reg, "BorderColor", Color.White);

                O.ForeColor = Registry.GetColor(Reg, "ForeColor", Color.Black);
                O.Font = Registry.GetFont(Reg, Platform.Font);
                O.TextAlign = Registry.GetContentAlign(Reg, "TextAlign", ContentAlignment.MiddleCenter);
                O.ImageAlign = Registry.GetContentAlign(Reg, "ImageAlign", ContentAlignment.MiddleCenter);
                O.Margin = new Padding(Registry.GetInt(Reg, "Separator", 0));
                O.Padding = new Padding(Registry.GetInt(Reg, "Padding", 8));

                Image Img = GetNewImage(Reg);
                Image AImg = GetNewAImage(Reg);
                    
                // Without a highlight image or text, the highlighted state reuses the normal image
                // or text.
                if (AImg == null) AImg = Img;

                string Text = DIS(Registry.GetStr(Reg, "Text", ""));
                string AText = DIS(Registry.GetStr(Reg, "HighlightText", ""));

                if (AText.Length == 0) AText = Text;

                bool LED = Registry.GetBool(Reg, "LED", false);
                // The last argument lists the values allowed for the LED distance and diameter.
                int LEDD = Registry.GetInt(Reg, "LEDDistanse", 5, "5,6,7,8,9,10,11,12,13,14,15");
                int LEDDia = Registry.GetInt(Reg, "LEDDiameter", 16, "8,16,24,32,48,64");

                if (EditMode)
                    O.SizeChanged += (object sender, EventArgs e) => {
                        GenerateNewToggleImages(O, BackColor, ActiveColor, BorderColor, LED, Text, AText, Img, AImg, LEDD, LEDDia);
                        SetNewToggleImage(O, 0, O.Checked);
                    };


                GenerateNewToggleImages(O, BackColor, ActiveColor, BorderColor, LED, Text, AText, Img, AImg, LEDD, LEDDia);
                O.Enabled = Registry.GetBool(Reg, "Enabled", true);
                // Captured by the mouse handlers: 1 while the pointer is over the toggle, 0
                // otherwise. MouseUp uses it to return to the hover or normal image. Image state 2
                // is shown while a button is held.
                int MouseEnter = 0;
                int _Group = Registry.GetInt(Reg, "Group", 0);

                if (NormalMode(O, Reg, "[toggle]")) {
                    if (O.Enabled) {
                        Link L = GetLink(Reg, "[toggle]");

                        // Unlike the other Set methods, a missing Link does not return early, so
                        // the toggle is still drawn and brought to the front, only disabled.
                        if (L == null) {
                            O.Enabled = false;
                            SetNewToggleImage(O, 0, O.Checked);
                        }
                        else {
                            SetNewToggleImage(O, 0, O.Checked);

                            O.MouseDown += (object sender, MouseEventArgs e) => SetNewToggleImage(O, 2, O.Checked);
                            O.MouseUp += (object sender, MouseEventArgs e) => SetNewToggleImage(O, MouseEnter, O.Checked);
                            O.MouseEnter += (object sender, EventArgs e) => { SetNewToggleImage(O, 1, O.Checked); MouseEnter = 1; };
                            O.MouseLeave += (object sender, EventArgs e) => { SetNewToggleImage(O, 0, O.Checked); MouseEnter = 0; };
                            O.EnabledChanged += (object sender, EventArgs e) => SetNewToggleImage(O, MouseEnter, O.Checked);
                            O.CheckedChanged += new EventHandler(NewToggle_CheckedChanged);

                            L.Reg = Reg;
                            L.Parent = O;
                            L.Group = _Group;
                            O.Tag = L;
                        }
                    }
                }
                else SetNewToggleImage(O, 0, O.Checked);

                O.BringToFront();
            }
            else {
                CheckBox O = new CheckBox();
                Controls.Add(O);
                O.BringToFront();
                O.Bounds = GetRect(Reg);
                O.BackColor = Registry.GetColor(Reg, "BackColor", O.BackColor);
                // ForeColor doubles as FlatAppearance.BorderColor and HighlightColor is stored in
                // CheckedBackColor. Toggle_CheckedChanged reads both back as the unchecked and
                // checked text colours.
                O.FlatAppearance.BorderColor = O.ForeColor = Registry.GetColor(Reg, "ForeColor", SystemColors.ControlText);
                O.FlatAppearance.CheckedBackColor = Registry.GetColor(Reg, "HighlightColor", O.ForeColor);
                O.Font = Registry.GetFont(Reg, Platform.Font);

                O.Appearance = Appearance.Button;
                O.FlatStyle = (Registry.GetBool(Reg, "Flat", false)) ? FlatStyle.Flat : FlatStyle.Standard;
                // A negative Border from the registry is clamped to 0.
                O.FlatAppearance.BorderSize = Math.Max(0, Registry.GetInt(Reg, "Border", 1, "[int]"));
                bool Set = true;

                if (O.FlatStyle == FlatStyle.Standard) {
                    O.FlatAppearance.MouseDownBackColor = O.BackColor;
                    // MouseDownBackColor keeps BackColor and MouseOverBackColor holds BackColor2.
                    // Set is true when they are equal, meaning no separate checked back colour was
                    // given.
                    O.FlatAppearance.MouseOverBackColor = Registry.GetColor(Reg, "BackColor2", O.BackColor);
                    Set = (O.FlatAppearance.MouseDownBackColor == O.FlatAppearance.MouseOverBackColor);

                    O.ImageAlign = Registry.GetContentAlign(Reg, "ImageAlign", ContentAlignment.MiddleCenter);
                    O.Image = GetImage(Reg, O.Size);
                    switch (Registry.GetStr(Reg, "ImageTextRelation", Default: "imagebeforetext", Range: "ImageBeforeText,TextBeforeImage").ToLower(Registry.Culture)) {
                        case "imagebeforetext": O.TextImageRelation = TextImageRelation.ImageBeforeText; break;
                        case "textbeforeimage": O.TextImageRelation = TextImageRelation.TextBeforeImage; break;
                    }

                    // The non-short-circuit & evaluates both sides. The system visual-style back
                    // colour is used only when no BackColor entry exists and BackColor2 did not
                    // differ.
                    if (!Registry.GetExist(Reg, "BackColor") & Set)
                        O.UseVisualStyleBackColor = true;
                }
                else {
                    O.FlatAppearance.MouseOverBackColor = O.FlatAppearance.MouseDownBackColor = O.BackColor;
                    O.ImageAlign = ContentAlignment.MiddleCenter;
                    // In flat style the image is scaled one pixel smaller in each direction and
                    // centred.
                    O.Image = GetImage(Reg, new Size(O.Size.Width - 1, O.Size.Height - 1));
                }

                O.TextAlign = Registry.GetContentAlign(Reg, "TextAlign", ContentAlignment.MiddleCenter);
                O.Text = DIS(Registry.GetStr(Reg, "Text", ""));
                // ImageKey holds the HighlightText, which Toggle_CheckedChanged shows while the
                // toggle is checked.
                O.ImageKey = DIS(Registry.GetStr(Reg, "HighlightText", ""));
                O.Enabled = Registry.GetBool(Reg, "Enabled", true);
                int _Group = Registry.GetInt(Reg, "Group", 0);

                if (NormalMode(O, Reg, "[toggle]"))
                    if (O.Enabled) {
                        Link L = GetLink(Reg, "[toggle]");

                        if (L == null) {
                            O.Enabled = false;
                            return;
                        }

                        L.Reg = Reg;
                        // UImage and DImage keep the unchecked and checked images, and L.Text
                        // keeps the normal text, so the unchecked look can be restored.
                        L.UImage = O.Image;
                        L.DImage = GetHImage(Reg, O.Size);
                        L.Text = O.Text;
                        L.Parent = O;
                        L.Group = _Group;

                        O.Tag = L;
                        O.CheckedChanged += new EventHandler(Toggle_CheckedChanged);
                    }
            }
        }
        /// <summary>
        /// Flips L.Value between 0 and 1, then invokes the command with Flag.Enabled and Flag.Set
        /// in that order. Unlike the CheckedChanged handlers, it sends Set without checking
        /// L.Enabled.
        /// </summary>
        void NewToggle_Click(object sender, EventArgs e) {
            Button O = (Button)sender;
            Link L = (Link)O.Tag;
            L.Enabled = false;

            if (L.Value == 0) L.Value = 1;
            else L.Value = 0;

            Platform.Invoke(L.Command.Method, L, Flag.Enabled);
            Platform.Invoke(L.Command.Method, L, Flag.Set);
        }
        void Toggle_CheckedChanged(object sender, EventArgs e) {
            CheckBox O = (CheckBox)sender;
            Link L = (Link)O.Tag;
            L.Enabled = false;


            Platform.Invoke(L.Command.Method, L, Flag.Enabled);
            bool Set;
            // Set is recomputed from the stored colours: a standard-style toggle with differing
            // BackColor2 and BackColor swaps its back colour.
            Set  = O.FlatStyle == FlatStyle.Standard && O.FlatAppearance.MouseOverBackColor != O.FlatAppearance.MouseDownBackColor;


            // The checked state shows BackColor2 (when Set), the HighlightColor text colour, the
            // highlight text if not empty, and DImage if present. If L.Value is already 1, only
            // the look changes and no Set is sent.
            if (O.Checked) {
                if (Set) O.BackColor = O.FlatAppearance.MouseOverBackColor;
                O.ForeColor = O.FlatAppearance.CheckedBackColor;
                if (O.ImageKey.Length > 0) O.Text = O.ImageKey;
                if (L.DImage != null) O.Image = L.DImage;
                if (L.Value == 1) return;
                L.Value = 1;
            }
            else {
                // The unchecked state restores BackColor, the ForeColor kept in BorderColor, and
                // the saved text and image. If L.Value is already 0, no Set is sent.
                if (Set) O.BackColor = O.FlatAppearance.MouseDownBackColor;
                O.ForeColor = O.FlatAppearance.BorderColor;
                O.Text = L.Text;
                O.Image = L.UImage;
                if (L.Value == 0) return;
                L.Value = 0;
            }

            Platform.Invoke(L.Command.Method, L, Flag.Set);
        }
        /// <summary>
        /// Same flow as Toggle_CheckedChanged for the VisualStyle toggle, except the look is
        /// applied by switching to the normal-state image for the new checked value.
        /// </summary>
        void NewToggle_CheckedChanged(object sender, EventArgs e) {
            CheckBox O = (CheckBox)sender;
            Link L = (Link)O.Tag;
            L.Enabled = false;


            Platform.Invoke(L.Command.Method, L, Flag.Enabled);

            if (O.Checked) {
                SetNewToggleImage(O, 0, true);
                if (L.Value == 1) return;
                L.Value = 1;
            }
            else {
                SetNewToggleImage(O, 0, false);
                if (L.Value == 0) return;
                L.Value = 0;
            }

            Platform.Invoke(L.Command.Method, L, Flag.Set);
        }
        
        #endregion
    }
}
