/*
 * Builds Windows Forms controls from registry keys. SetTab creates a hidden panel and a tab button
 * for one tab key, records them in Tab[Index] and myActiveTab, and passes each "element" subkey to
 * SetElements. SetElements dispatches on the element's Type value to a builder such as SetButton.
 * Each builder has two paths chosen by VisualStyle: one draws its own face images, indexed 0
 * normal, 1 hover and 2 pressed, and the other uses standard button appearance. A button with a
 * Link stores it in Tag, and BMouseDown, BMouseUp, BKeyDown, BKeyUp and BClick read it back from
 * there to run the link's command.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace DalleRa
{
    public partial class Interface
    {
        /// <summary>
        /// Builds one button from Reg and adds it to Controls. Click and Group are read before the
        /// branch because both paths attach them to the button's Link.
        /// </summary>
        private void SetButton(Microsoft.Win32.RegistryKey Reg, Control.ControlCollection Controls)
        {
            // When true, the link fires through BClick alone, which never sends Flag.Up. When
            // false, separate press and release handlers send both Down and Up.
            bool ClickB = Registry.GetBool(Reg, "Click", false);
            int GroupMax = Registry.GetInt(Reg, "Group", 0);
            if (VisualStyle)
            {
                Button B = new Button();
                // Text is left empty because the caption is drawn into the generated face images
                // through the Text variable below.
                B.Text = null;
                B.UseVisualStyleBackColor = false;
                B.Bounds = GetRect(Reg);

                // Flat with zero border, so only the generated image is seen.
                B.FlatStyle = FlatStyle.Flat;
                B.FlatAppearance.BorderSize = 0;
                // These two colours are never assigned to the button. They feed only
                // GenerateNewButtonImages.
                Color BackColor = Registry.GetColor(Reg, "BackColor", Color.Silver);
                Color BorderColor = Registry.GetColor(Reg, "BorderColor", Color.White);

                B.ForeColor = Registry.GetColor(Reg, "ForeColor", Color.Black);
                B.Font = Registry.GetFont(Reg, Platform.Font);
                B.TextAlign = Registry.GetContentAlign(Reg, "TextAlign", ContentAlignment.MiddleCenter);
                B.ImageAlign = Registry.GetContentAlign(Reg, "ImageAlign", ContentAlignment.MiddleCenter);
                B.Margin = new Padding(Registry.GetInt(Reg, "Separator", 0));
                B.Padding = new Padding(Registry.GetInt(Reg, "Padding", 8));
                // Img and Text are captured by the SizeChanged closure so the faces can be rebuilt
                // later.
                Image Img = GetNewImage(Reg);

                string Text = DIS(Registry.GetStr(Reg, "Text", ""));
                // In edit mode, resizing regenerates the faces at the new size and shows the
                // normal face again, so the image does not stay at the old size.
                if (EditMode) B.SizeChanged += delegate(object sender, EventArgs e)
                    {
                        GenerateNewButtonImages(B, BackColor, BorderColor, Img, Text, false);
                        SetNewButtonImage(B, 0);
                    };

                // Faces must exist before any SetNewButtonImage call below picks one of them.
                GenerateNewButtonImages(B, BackColor, BorderColor, Img, Text, false);

                // Values are compared after lower-casing with Registry.Culture. Any value other
                // than the two cases leaves TextImageRelation at its default.
                switch (Registry.GetStr(Reg, "ImageTextRelation", "imagebeforetext","ImageBeforeText,TextBeforeImage").ToLower(Registry.Culture))
                {
                    case "imagebeforetext": B.TextImageRelation = TextImageRelation.ImageBeforeText; break;
                    case "textbeforeimage": B.TextImageRelation = TextImageRelation.TextBeforeImage; break;
                    default: break;
                }

                B.Enabled = Registry.GetBool(Reg, "Enabled", true);

                // A link is wired only when NormalMode returns true and the button is enabled.
                // Every other outcome just shows face 0.
                if (NormalMode(B, Reg, "[function]"))
                {
                    if (B.Enabled)
                    {
                        Link L = GetLink(Reg, "[function]");
                        // Without a link the button is disabled, so it can never reach the
                        // handlers that cast Tag to Link.
                        if (L == null)
                        {
                            B.Enabled = false;
                            SetNewButtonImage(B, 0);
                        }
                        else
                        {
                            SetNewButtonImage(B, 0);
                            // Shared by the closures below to remember whether the pointer is over
                            // the button. For example, a press while hovering shows face 2, and
                            // the release returns to face 1 instead of 0.
                            int MouseEnter = 0;
                            B.MouseDown += delegate(object sender, MouseEventArgs e) { SetNewButtonImage(B, 2); };
                            B.MouseUp += delegate(object sender, MouseEventArgs e) { SetNewButtonImage(B, MouseEnter); };
                            B.MouseEnter += delegate(object sender, EventArgs e) { SetNewButtonImage(B, 1); MouseEnter = 1; };
                            B.MouseLeave += delegate(object sender, EventArgs e) { SetNewButtonImage(B, 0); MouseEnter = 0; };
                            B.EnabledChanged += delegate(object sender, EventArgs e) { SetNewButtonImage(B, MouseEnter); };

                            // The link learns its key, owning button and group. Tag must hold this
                            // Link because every B* handler casts Tag back to Link.
                            L.Reg = Reg;
                            L.Parent = B;
                            L.Group = GroupMax;
                            B.Tag = L;
                            if (ClickB) B.Click += BClick;
                            else
                            {
                                B.KeyDown += BKeyDown;
                                B.KeyUp += BKeyUp;
                                B.MouseDown += BMouseDown;
                                B.MouseUp += BMouseUp;
                            }
                        }
                    }
                    else SetNewButtonImage(B, 0);
                }
                else SetNewButtonImage(B, 0);
                // Runs after the button is added. Hover and press colours are set equal to
                // BackColor so the flat style adds no tint over the generated faces.
                Controls.Add(B);
                B.FlatAppearance.MouseOverBackColor = B.FlatAppearance.MouseDownBackColor = B.BackColor;

                B.BringToFront();
            }
            else
            {
                // This path adds the button to Controls and raises it before applying any
                // properties.
                Button B = new Button();
                Controls.Add(B);
                B.BringToFront();

                B.Bounds = GetRect(Reg);
                // With no BackColor value, the button keeps its own current back colour.
                B.BackColor = Registry.GetColor(Reg, "BackColor", B.BackColor);
                B.ForeColor = Registry.GetColor(Reg, "ForeColor", SystemColors.ControlText);
                B.Font = Registry.GetFont(Reg, Platform.Font);
                B.TextAlign = Registry.GetContentAlign(Reg, "TextAlign", ContentAlignment.MiddleCenter);
                B.ImageAlign = Registry.GetContentAlign(Reg, "ImageAlign", ContentAlignment.MiddleCenter);
                B.FlatStyle = Registry.GetBool(Reg, "Flat", false) ? FlatStyle.Flat : FlatStyle.Standard;
                // Negative border values are clamped, so -3 becomes 0.
                B.FlatAppearance.BorderSize = Math.Max(0, Registry.GetInt(Reg, "Border", 1, "[int]"));

                B.Text = DIS(Registry.GetStr(Reg, "Text", ""));
                // Flat buttons get no hover or press tint and a centred image one pixel smaller on
                // each axis. An 80x30 button gets a 79x29 image.
                if (B.FlatStyle == FlatStyle.Flat)
                {
                    B.FlatAppearance.MouseOverBackColor = B.FlatAppearance.MouseDownBackColor = B.BackColor;
                    B.ImageAlign = ContentAlignment.MiddleCenter;
                    B.Image = GetImage(Reg, new Size(B.Size.Width - 1, B.Size.Height - 1));
                }
                else
                {
                    // Only non-flat buttons honour ImageTextRelation, and their image is built at
                    // the full button size.
                    switch (Registry.GetStr(Reg, "ImageTextRelation", "imagebeforetext","ImageBeforeText,TextBeforeImage").ToLower(Registry.Culture))
                    {
                        case "imagebeforetext": B.TextImageRelation = TextImageRelation.ImageBeforeText; break;
                        case "textbeforeimage": B.TextImageRelation = TextImageRelation.TextBeforeImage; break;
                        default: break;
                    }
                    B.Image = GetImage(Reg, B.Size);
                }
                // Without an explicit BackColor, the button falls back to the visual-style
                // background.
                if (!Registry.GetExist(Reg, "BackColor")) B.UseVisualStyleBackColor = true;
                B.Enabled = Registry.GetBool(Reg, "Enabled", true);

                // A link is attached only when NormalMode returns true and the button is enabled.
                // A missing link disables the button and ends the method.
                if (NormalMode(B, Reg, "[function]") && B.Enabled)
                {
                    Link L = GetLink(Reg, "[function]");
                    if (L == null)
                    {
                        B.Enabled = false;
                        return;
                    }
                    L.Reg = Reg;
                    // UImage is the resting image and DImage the pressed one. The press and
                    // release handlers swap B.Image between the two.
                    L.UImage = B.Image;
                    L.DImage = GetHImage(Reg, new Size(B.Size.Width - 1, B.Size.Height - 1));
                    L.Parent = B;
                    L.Group = GroupMax;
                    B.Tag = L;
                    if (ClickB) B.Click += BClick;
                    else
                    {
                        B.KeyDown += BKeyDown;
                        B.KeyUp += BKeyUp;
                        B.MouseDown += BMouseDown;
                        B.MouseUp += BMouseUp;
                    }
                }
            }
        }

        /// <summary>
        /// Left button only. L.Enabled is reset to false and the command is invoked with
        /// Flag.Enabled. Flag.Down follows only if that call set L.Enabled back to true. The
        /// pressed image appears whenever one exists, even if Down was not sent.
        /// </summary>
        private void BMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Button B = (Button)sender;
                Link L = (Link)B.Tag;
                L.Enabled = false;
                L.Command.Method.Invoke(L, Flag.Enabled);
                if (L.Enabled) L.Command.Method.Invoke(L, Flag.Down);
                if (L.DImage != null)
                    B.Image = L.DImage;
            }
        }

        /// <summary>
        /// Flag.Up is sent on every left release, whether or not Down was sent on the press, and
        /// the resting image is restored.
        /// </summary>
        private void BMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Button B = (Button)sender;
                Link L = (Link)B.Tag;
                L.Command.Method.Invoke(L, Flag.Up);
                B.Image = L.UImage;
            }
        }

        /// <summary>
        /// Keyboard form of BMouseDown. KeyData must equal Space exactly, so Space combined with a
        /// modifier key is ignored.
        /// </summary>
        private void BKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Space)
            {
                Button B = (Button)sender;
                Link L = (Link)B.Tag;
                L.Enabled = false;
                L.Command.Method.Invoke(L, Flag.Enabled);
                if (L.Enabled) L.Command.Method.Invoke(L, Flag.Down);
                if (L.DImage != null)
                    B.Image = L.DImage;
            }
        }

        /// <summary>
        /// Keyboard form of BMouseUp, under the same exact-Space rule.
        /// </summary>
        private void BKeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Space)
            {
                Button B = (Button)sender;
                Link L = (Link)B.Tag;
                L.Command.Method.Invoke(L, Flag.Up);
                B.Image = L.UImage;
            }
        }

        /// <summary>
        /// Runs the same enabled check and Down as a press, but sends no Up and swaps no image.
        /// </summary>
        private void BClick(object sender, EventArgs e)
        {
            Button B = (Button)sender;
            Link L = (Link)B.Tag;
            L.Enabled = false;
            L.Command.Method.Invoke(L, Flag.Enabled);
            if (L.Enabled)
                L.Command.Method.Invoke(L, Flag.Down);
        }

        /// <summary>
        /// Builds the panel and tab button for the tab at Index from Reg, then builds the tab's
        /// elements into that panel. The panel starts hidden, and its Enabled value also decides
        /// the button's Enabled value.
        /// </summary>
        private void SetTab(Microsoft.Win32.RegistryKey Reg,int Index)
        {
            if (VisualStyle)
            {
                Panel NewPanel = new Panel();
                NewPanel.Visible = false;
                // Both the panel and the tab button go into Platform.Controls, not into a parent
                // tab.
                Platform.Controls.Add(NewPanel);

                NewPanel.Bounds = TabPanelBound;
                NewPanel.BackColor = Registry.GetColor(Reg, "BackColor", Color.Silver);
                Color BorderColor = Registry.GetColor(Reg, "BorderColor", Color.White);
                NewPanel.ForeColor = Registry.GetColor(Reg, "ForeColor", Color.Black);
                NewPanel.Font = Registry.GetFont(Reg, Platform.Font);
                GetBackgroundImage(Reg, NewPanel);
                NewPanel.Enabled = Registry.GetBool(Reg, "Enabled", false);
                NewPanel.Tag = 0;
                // PanelBorderPen is a shared field, and each SetTab call replaces it. The pen left
                // after several tabs is the one from the latest call.
                this.PanelBorderPen = new Pen(BorderColor, 1F);

                Button NewButton = new Button();
                NewButton.UseVisualStyleBackColor = false;
                NewButton.FlatStyle = FlatStyle.Flat;
                Platform.Controls.Add(NewButton);
                NewButton.FlatAppearance.BorderSize = 0;
                // Hover and press colours are copied from the button's own back colour, which is
                // never set on this path.
                NewButton.FlatAppearance.MouseOverBackColor = NewButton.BackColor;
                NewButton.FlatAppearance.MouseDownBackColor = NewButton.BackColor;
                NewButton.ForeColor = NewPanel.ForeColor;
                // X is TabButtonPoint.X + Factor.X*Index and Y adds TabButtonOffsetY. With point
                // (10,5), factor (0,40), offset 2 and Index 3, the button sits at (10,127).
                NewButton.Location = new Point(TabButtonPoint.X+Convert.ToInt32(TabButtonFactor.X * Index), TabButtonPoint.Y +Convert.ToInt32( TabButtonFactor.Y * Index) + TabButtonOffsetY);
                NewButton.Size = TabButtonSize;
                NewButton.Font = NewPanel.Font;

                NewButton.TextAlign = Registry.GetContentAlign(Reg, "TextAlign", ContentAlignment.MiddleCenter);
                NewButton.ImageAlign = Registry.GetContentAlign(Reg, "ImageAlign", ContentAlignment.MiddleCenter);
                NewButton.Margin = new Padding(Registry.GetInt(Reg, "Separator", 0));
                NewButton.Padding = new Padding(Registry.GetInt(Reg, "Padding", 8));

                Image Img = GetNewImage(Reg);
                string Text = DIS(Registry.GetStr(Reg, "Text", ""));

                NewButton.Enabled = NewPanel.Enabled;

                // The record goes into both Tab[Index] and myActiveTab. Locked is true only when
                // the "%" value is exactly "Lock", compared case-sensitively.
                myActiveTab = Tab[Index] = new Tabs()
                {
                    Reg = Reg,
                    Panel = NewPanel,
                    Button = NewButton,
                    Index = Index,
                    ButtonBound = NewButton.Bounds,
                    Locked = Registry.GetStr(Reg, "%", "") == "Lock"
                };

                NewButton.Tag = Index;
                // The active-button rectangle uses the normal tab origin shifted by TabAButtonL
                // and a size grown by TabAButtonS. A 100x30 tab with TabAButtonS (4,3) gives
                // 104x33.
                int X =TabButtonPoint.X+Convert.ToInt32( TabButtonFactor.X * Index + TabAButtonL.X );
                int Y =TabButtonPoint.Y+Convert.ToInt32( TabButtonFactor.Y * Index + TabAButtonL.Y + TabButtonOffsetY);
                int W =Convert.ToInt32( TabButtonSize.Width + TabAButtonS.X);
                int H =Convert.ToInt32( TabButtonSize.Height + TabAButtonS.Y);
                this.myActiveTab.ActiveButtonBound = new Rectangle(X, Y, W, H);
                // Tab faces are generated at the active size W by H, not at TabButtonSize.
                GenerateNewTabImages(NewButton, NewPanel.BackColor, BorderColor, new Size(W,H), Text, Img);
                NewButton.Click += Tab_Click;
                NewPanel.Paint += VS_Panel_Paint;
                this.SetNewButtonImage(NewButton, 0);

                // Same hover memory as SetButton, but these handlers switch faces with
                // SetNewTabImage.
                int MouseEnter = 0;
                NewButton.MouseDown += delegate(object sender, MouseEventArgs e) { SetNewTabImage(NewButton, 2); };
                NewButton.MouseUp += delegate(object sender, MouseEventArgs e) { SetNewTabImage(NewButton, MouseEnter); };
                NewButton.MouseEnter += delegate(object sender, EventArgs e) { SetNewTabImage(NewButton, 1); MouseEnter = 1; };
                NewButton.MouseLeave += delegate(object sender, EventArgs e) { SetNewTabImage(NewButton, 0); MouseEnter = 0; };
                NewButton.EnabledChanged += delegate(object sender, EventArgs e) { SetNewTabImage(NewButton, MouseEnter); };

                this.LastActiveTab = this.myActiveTab;

                // Only subkeys whose GetKeyIndex key is "element" are built. They receive
                // myActiveTab, so it must already point to this tab, as set above.
                foreach (string i in Reg.GetSubKeyNames())
                {
                    string Type = GetKeyIndex(i).Key;
                    if (Type == "element") SetElements(Reg.CreateSubKey(i), myActiveTab.Panel.Controls, myActiveTab);
                }
            }
            else
            {
                // Standard-appearance tab. The border pen is the system window-frame pen instead
                // of one made from a BorderColor value.
                Panel NewPanel = new Panel() { Visible = false };

                Platform.Controls.Add(NewPanel);
                NewPanel.Bounds = TabPanelBound;
                NewPanel.BackColor = Registry.GetColor(Reg, "BackColor", Color.FromKnownColor(KnownColor.Control));
                NewPanel.ForeColor = Registry.GetColor(Reg, "ForeColor", SystemColors.ControlText);
                NewPanel.Font = Registry.GetFont(Reg, Platform.Font);
                GetBackgroundImage(Reg, NewPanel);
                NewPanel.Enabled = Registry.GetBool(Reg, "Enabled", false);
                NewPanel.Tag = 0;
                this.PanelBorderPen = SystemPens.WindowFrame;

                Button NewButton = new Button();
                Platform.Controls.Add(NewButton);

                NewButton.Location = new Point(TabButtonPoint.X + Convert.ToInt32(TabButtonFactor.X * Index), TabButtonPoint.Y + Convert.ToInt32(TabButtonFactor.Y * Index) + TabButtonOffsetY);
                NewButton.Size = TabButtonSize;
                // Tab button colours are copied from the panel, so an unset BackColor key gives
                // both the panel's default.
                NewButton.BackColor = NewPanel.BackColor;
                NewButton.ForeColor = NewPanel.ForeColor;
                NewButton.FlatAppearance.BorderSize = 0;
                NewButton.FlatAppearance.MouseOverBackColor = NewPanel.BackColor;
                NewButton.FlatAppearance.MouseDownBackColor = NewPanel.BackColor;

                // Without an explicit BackColor key, the button uses the visual-style background.
                if (!Registry.GetExist(Reg, "BackColor"))
                    NewButton.UseVisualStyleBackColor = true;
                NewButton.Font = NewPanel.Font;
                NewButton.Text = DIS(Registry.GetStr(Reg, "Text", ""));

                NewButton.TextAlign = Registry.GetContentAlign(Reg, "TextAlign", ContentAlignment.MiddleCenter);
                NewButton.ImageAlign = Registry.GetContentAlign(Reg, "ImageAlign", ContentAlignment.MiddleCenter);
                // Unlike the other switches in this file, this one also accepts "overlay".
                switch (Registry.GetStr(Reg, "ImageTextRelation", "imagebeforetext","ImageBeforeText,TextBeforeImage").ToLower(Registry.Culture))
                {
                    case "imagebeforetext": NewButton.TextImageRelation = TextImageRelation.ImageBeforeText; break;
                    case "textbeforeimage": NewButton.TextImageRelation = TextImageRelation.TextBeforeImage; break;
                    case "overlay": NewButton.TextImageRelation = TextImageRelation.Overlay; break;
                    default: break;
                }
                NewButton.Image = GetImage(Reg, NewButton.Size);

                NewButton.Enabled = NewPanel.Enabled;

                myActiveTab = Tab[Index] = new Tabs()
                {
                    Reg = Reg,
                    Panel = NewPanel,
                    Button = NewButton,
                    Index = Index,
                    ButtonBound = NewButton.Bounds,
                    Locked = Registry.GetStr(Reg, "%", "") == "Lock"
                };
                NewButton.Tag = Index;

                int X = TabButtonPoint.X + Convert.ToInt32(TabButtonFactor.X * Index + TabAButtonL.X);
                int Y = TabButtonPoint.Y + Convert.ToInt32(TabButtonFactor.Y * Index + TabAButtonL.Y + TabButtonOffsetY);
                int W = Convert.ToInt32(TabButtonSize.Width + TabAButtonS.X);
                int H = Convert.ToInt32(TabButtonSize.Height + TabAButtonS.Y);
                this.myActiveTab.ActiveButtonBound = new Rectangle(X, Y, W, H);

                NewButton.Click += Tab_Click;
                // The button paints through Tab_Paint. The panel gets EditPanel_Paint only in edit
                // mode.
                NewButton.Paint += Tab_Paint;
                if (EditMode)
                {
                    NewPanel.Paint += EditPanel_Paint;
                }
                this.LastActiveTab = this.myActiveTab;

                foreach (string i in Reg.GetSubKeyNames())
                {
                    string Type = GetKeyIndex(i).Key;
                    if (Type == "element") SetElements(Reg.CreateSubKey(i), myActiveTab.Panel.Controls, myActiveTab);
                }
            }
        }
         /// <summary>
         /// Dispatches one element key by its lower-cased Type. "label" and "lable" share a
         /// builder, as do "scroll" and "vscroll". Unknown types are ignored. Display defaults to
         /// false, and SetTab never passes it, so the tool-path and G-code initialisation below
         /// runs only for callers that set it outside edit mode.
         /// </summary>
         private void SetElements(Microsoft.Win32.RegistryKey Reg,Control.ControlCollection Controls, Tabs ParentTab, bool Display = false)
        {
            switch (Registry.GetStr(Reg, "Type", "", "[element]").ToLower(Registry.Culture))
            {
                case "button": SetButton(Reg, Controls); break;
                case "label":
                case "lable": SetLabel(Reg, Controls); break;
                case "toggle": SetToggle(Reg, Controls); break;
                case "checkbox": SetCheckBox(Reg, Controls); break;
                case "signal": SetSignal(Reg, Controls); break;
                case "value": SetValue(Reg, Controls); break;
                case "scroll":
                case "vscroll": SetVScroll(Reg, Controls); break;
                case "hscroll": SetHScroll(Reg, Controls); break;
                case "location": SetLocation(Reg, Controls,ParentTab); break;
                case "toolpath":
                    SetToolPath(Reg, Controls,ParentTab);
                    if (Display && !EditMode)
                    {
                        // The shared ToolPathBox field is attached to the parent tab and
                        // initialised without a tab.
                        ParentTab.ToolPathBox = ToolPathBox;
                        ParentTab.ToolPathBox.InitWithoutTab();
                    }
                    break;
                case "gcode":
                    SetGCodeBox(Reg, Controls,ParentTab);
                    if (Display && !EditMode)
                    {
                        // The shared GCodeBox field is attached to the parent tab and then
                        // initialised.
                        ParentTab.GCodeBox = GCodeBox;
                        ParentTab.GCodeBox.Initialize();
                    }
                    break;
                case "gage": SetGage(Reg, Controls); break;
                case "progressbar": SetProgressBar(Reg, Controls); break;
                case "settingbox": SetSetting(Reg, Controls); break;
                case "dxf-editor": SetDXFEditor(Reg, Controls); break;
                case "report": SetReport(Reg, Controls); break;
                default: break;
            }
        }


        /// <summary>
        /// Recomputes the layout by delegating to SetDisplay.
        /// </summary>
        public void Resize()
        {
            SetDisplay();
        }
    }
}
