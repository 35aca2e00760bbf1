/*
 * Builds the registry-configured display controls for an interface tab: the G-code listing, the
 * parameter editor, the report list, the location readouts, the tool-path view, the DXF viewer and
 * the progress bar. Each Set method adds its control to the given collection, sizes it from the
 * key and reads colours and fonts. When VisualStyle is on, the G-code box, location box and
 * progress bar get rounded-corner backgrounds; otherwise plain control colours are used. Only when
 * NormalMode accepts a control (and, where checked, it is enabled) is it stored on the parent tab
 * and wired to the handlers here. Those handlers pass block selection to the tool-path view, block
 * details to the progress bar and run-from-here requests outward.
 */
namespace DalleRa
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.IO.Ports;
    using System.Windows.Forms;

    public partial class Interface
    {
        /// <summary>
        /// Configures the G-code listing from Reg in one of two styles. Both branches end the same
        /// way: Enabled is read, Initialize is called, and the box is registered on ParentTab only
        /// in normal mode and when enabled.
        /// </summary>
        private void SetGCodeBox(Microsoft.Win32.RegistryKey Reg, Control.ControlCollection Controls, Tabs ParentTab)
        {
            if (VisualStyle)
            {
                // In edit mode a new box is built, so the shared GCodeBox instance keeps its live
                // configuration.
                GCodeBox GB = EditMode ? (new GCodeBox()) : GCodeBox;
                GB.LineFactor = Registry.GetFloat(Reg, "LineFactor", 1f);
                Controls.Add(GB);
                // The bound is kept on the active tab but applied only later, after the
                // SliderSizeChanged handler exists. A slider resize caused by the new size
                // therefore already finds the handler in place.
                myActiveTab.GCodeBoxBound = GetRect(Reg);
                Color BackColor = Registry.GetColor(Reg, "BackColor", Color.DarkGray);
                Color SBackColor = Registry.GetColor(Reg, "SliderBackColor", Color.Silver);
                Color BorderColor = Registry.GetColor(Reg, "BorderColor", Color.White);
                GB.ForeColor = Registry.GetColor(Reg, "ForeColor", Color.Black);
                GB.SetColors(BackColor, BorderColor, CornerRadius);
                // The window handle, cast to int, is the key for this box's cached normal and
                // disabled background bitmaps.
                int IPH = (int)GB.Handle;
                // Rebuilds both cached backgrounds and the slider's button images whenever the
                // slider changes size.
                GB.SliderSizeChanged += new GCodeBox.SliderSizeChangedEvent(() =>
                {
                    // Old entries must be removed first, because Dictionary.Add throws on a key
                    // that is already present. Both dictionaries are filled together below, so the
                    // disabled entry is only looked for when a normal one exists.
                    if (VS_NormalImages.ContainsKey(IPH))
                    {
                        VS_NormalImages.Remove(IPH);
                        if (VS_DisabledImages.ContainsKey(IPH)) VS_DisabledImages.Remove(IPH);
                    }
                    Bitmap bY;
                    Graphics gm = SetGraphic(out bY, GB);
                    gm.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                    GraphicsPath gp = new GraphicsPath();
                    // The background is two rounded figures: the text area up to and including the
                    // slider's left pixel, then the slider strip. With Slider.Left 200, Width 20
                    // and Height 300 they are (0,0,201,300) and (200,0,20,300). CloseFigure keeps
                    // the two outlines from joining.
                    SetRec(gp, new Rectangle(0, 0, GB.Slider.Left + 1, GB.Height));
                    gp.CloseFigure();
                    SetRec(gp, new Rectangle(GB.Slider.Left, 0, GB.Slider.Width, GB.Height));
                    gm.FillPath(new Pen(BackColor).Brush, gp);
                    gm.DrawPath(new Pen(BorderColor, 1f), gp);
                    VS_NormalImages.Add(IPH, bY);
                    // The normal image is shown at once. The disabled image built next is only
                    // cached, and the EnabledChanged handler swaps it in.
                    GB.BackgroundImage = bY;
                    gp.Reset();
                    Graphics gs = SetGraphic(out bY, GB);
                    SetRec(gp, new Rectangle(0, 0, GB.Slider.Left + 1, GB.Height));
                    gp.CloseFigure();
                    SetRec(gp, new Rectangle(GB.Slider.Left, 0, GB.Slider.Width, GB.Height));
                    // The disabled fill is the grey average of the back colour at DisabledAlfa
                    // transparency. DarkGray (169,169,169) gives S = 169.
                    int S = (BackColor.R + BackColor.G + BackColor.B) / 3;
                    Color CN = Color.FromArgb(DisabledAlfa, S, S, S);
                    gs.FillPath(new Pen(CN).Brush, gp);
                    gs.DrawPath(new Pen(Color.FromArgb(DisabledAlfa, BorderColor), 1f), gp);
                    VS_DisabledImages.Add(IPH, bY);
                    // Builds the slider's state images from SliderBackColor. Index 0 (normal) is
                    // then applied.
                    GenerateNewButtonImages(GB.Slider, SBackColor, BorderColor, null, null,false);
                    SetNewButtonImage(GB.Slider, 0);
                });
                GB.Bounds = myActiveTab.GCodeBoxBound;
                GB.BringToFront();
                GB.DoneColor = Registry.GetColor2(Reg, "DoneColor", Color.Green);
                GB.TraverseColor = Registry.GetColor2(Reg, "TraverseColor", Color.Magenta);
                GB.WorkColor = Registry.GetColor2(Reg, "WorkColor", Color.Black);
                GB.ShowLineNumber = Registry.GetBool(GCodeReg, "ShowLineNumber", false);
                GB.Font = Registry.GetFont(Reg, Platform.Font);
                GB.Slider.Font = Registry.GetFont2(Reg, GB.Font);
                GB.Slider.FlatStyle = FlatStyle.Flat;
                GB.Slider.FlatAppearance.BorderSize = 0;
                // The chained assignment makes both the box and the slider's hover colour
                // transparent, so the painted background images show through.
                GB.Slider.FlatAppearance.MouseOverBackColor = GB.BackColor = Color.Transparent;
                GB.Slider.FlatAppearance.MouseDownBackColor = Color.Transparent;
                // Records whether the pointer is over the slider (1) or not (0). MouseUp and
                // EnabledChanged use it to go back to the hover or normal image, not always to
                // normal; image 2 is the pressed state.
                int MouseEnter = 0;
                GB.Slider.MouseDown += (object sender, MouseEventArgs e) =>
                {
                    SetNewButtonImage(GB.Slider, 2);
                };
                GB.Slider.MouseUp += (object sender, MouseEventArgs e) =>
                {
                    SetNewButtonImage(GB.Slider, MouseEnter);
                };
                GB.Slider.MouseEnter += (object sender, EventArgs e) =>
                {
                    SetNewButtonImage(GB.Slider, 1);
                    MouseEnter = 1;
                };
                GB.Slider.MouseLeave += (object sender, EventArgs e) =>
                {
                    SetNewButtonImage(GB.Slider, 0);
                    MouseEnter = 0;
                };
                GB.Slider.EnabledChanged += (object sender, EventArgs e) =>
                {
                    SetNewButtonImage(GB.Slider, MouseEnter);
                };
                // Swaps the background between the cached normal and disabled bitmaps. TryGetValue
                // leaves the image null if no bitmaps have been built yet for this handle.
                GB.EnabledChanged += (object sender, EventArgs e) =>
                {
                    Bitmap bc=null;
                    if (GB.Enabled)
                    {
                        VS_NormalImages.TryGetValue(IPH, out bc);
                        GB.BackgroundImage = bc;
                    }
                    else
                    {
                        VS_DisabledImages.TryGetValue(IPH, out bc);
                        GB.BackgroundImage = bc;
                    }
                };
                // This is set after the EnabledChanged handler is attached, so a change to
                // disabled here swaps in the disabled image.
                GB.Enabled = Registry.GetBool(Reg, "Enabled", true);
                GB.Initialize();
                // Only a box that NormalMode accepts and that is enabled becomes the tab's
                // GCodeBox and has its events connected.
                if (NormalMode(GB, Reg) && GB.Enabled)
                {
                    ParentTab.GCodeBox = GB;
                    GB.RunFromHere += new GCodeBox.RunFromHereEvent(GCodeBox_RunFromHere);
                    GB.BlockChanged += new GCodeBox.BlockChangedEvent(GCodeBox_BlockChanged);
                    GB.GetInformation += new GCodeBox.GetInformationEvent(GCodeBox_GetInformation);
                    // Leaving the box or its slider, by focus or by mouse, routes to
                    // GCodeBox_Leave, which may give the progress bar back its normal text.
                    GB.Leave += new EventHandler(GCodeBox_Leave);
                    GB.MouseLeave += new EventHandler(GCodeBox_Leave);
                    GB.Slider.Leave += new EventHandler(GCodeBox_Leave);
                    GB.Slider.MouseLeave += new EventHandler(GCodeBox_Leave);
                }
            }
            else
            {
                // Plain-style branch: standard control colours, an optional slider image and text,
                // and none of the rounded bitmap caching.
                GCodeBox GB = EditMode ? (new GCodeBox()) : GCodeBox;
                GB.LineFactor = Registry.GetFloat(Reg, "LineFactor", 1f);
                Controls.Add(GB);
                myActiveTab.GCodeBoxBound = GetRect(Reg);
                GB.Bounds = myActiveTab.GCodeBoxBound;
                GB.BringToFront();
                GB.BackColor = Registry.GetColor(Reg, "BackColor", SystemColors.ScrollBar);
                GB.Slider.BackColor = Registry.GetColor(Reg, "BackColor2", SystemColors.Control);
                // With no BackColor2 key the slider falls back to the visual-style back colour
                // instead of the default just read.
                if (!(Registry.GetExist(Reg, "BackColor2"))) GB.Slider.UseVisualStyleBackColor = true;
                GB.ForeColor = Registry.GetColor(Reg, "ForeColor", SystemColors.ControlText);
                // These colour defaults are the box's current values, whereas the visual-style
                // branch gives fixed defaults.
                GB.DoneColor = Registry.GetColor2(Reg, "DoneColor", GB.DoneColor);
                GB.TraverseColor = Registry.GetColor2(Reg, "TraverseColor", GB.TraverseColor);
                GB.WorkColor = Registry.GetColor2(Reg, "WorkColor", GB.WorkColor);
                GB.Slider.ForeColor = Registry.GetColor(Reg, "ForeColor2", GB.ForeColor);
                GB.Slider.TextAlign = Registry.GetContentAlign(Reg, "TextAlign", ContentAlignment.MiddleCenter);
                GB.Slider.ImageAlign = Registry.GetContentAlign(Reg, "ImageAlign", ContentAlignment.MiddleCenter);
                GB.Slider.FlatStyle = Registry.GetBool(Reg, "Flat", false) ? FlatStyle.Flat : FlatStyle.Standard;
                // Negative Border values are clamped to zero.
                GB.Slider.FlatAppearance.BorderSize = Math.Max(0, Registry.GetInt(Reg, "Border", 1, "[int]"));
                GB.Slider.Text = DIS(Registry.GetStr(Reg, "Text", ""));
                // A flat slider uses the box's back colour for hover and press, so those states
                // show no colour change. Its image is centred and sized one pixel smaller than the
                // box in each direction.
                if (GB.Slider.FlatStyle == FlatStyle.Flat)
                {
                    GB.Slider.FlatAppearance.MouseOverBackColor = GB.Slider.FlatAppearance.MouseDownBackColor = GB.BackColor;
                    GB.Slider.ImageAlign = ContentAlignment.MiddleCenter;
                    GB.Slider.Image = GetImage(Reg, new Size(GB.Size.Width - 1, GB.Size.Height - 1));
                }
                else
                {
                    // The relation value is lower-cased before matching. Any other value leaves
                    // the slider's current TextImageRelation as it is.
                    switch (Registry.GetStr(Reg, "ImageTextRelation", "imagebeforetext", "ImageBeforeText,TextBeforeImage").ToLower(Registry.Culture))
                    {
                        case "imagebeforetext": GB.Slider.TextImageRelation = TextImageRelation.ImageBeforeText; break;
                        case "textbeforeimage": GB.Slider.TextImageRelation = TextImageRelation.TextBeforeImage; break;
                    }
                    GB.Slider.Image = GetImage(Reg, GB.Size);
                }
                // This is read from GCodeReg rather than Reg, and defaults to true here but to
                // false in the visual-style branch.
                GB.ShowLineNumber = Registry.GetBool(GCodeReg, "ShowLineNumber", true);
                GB.Font = Registry.GetFont(Reg, Platform.Font);
                GB.Slider.Font = Registry.GetFont2(Reg, GB.Font);
                GB.Enabled = Registry.GetBool(Reg, "Enabled", true);
                GB.Initialize();
                if (NormalMode(GB, Reg) && GB.Enabled)
                {
                    ParentTab.GCodeBox = GB;
                    GB.RunFromHere += new GCodeBox.RunFromHereEvent(GCodeBox_RunFromHere);
                    GB.BlockChanged += new GCodeBox.BlockChangedEvent(GCodeBox_BlockChanged);
                    GB.GetInformation += new GCodeBox.GetInformationEvent(GCodeBox_GetInformation);
                    GB.Leave += new EventHandler(GCodeBox_Leave);
                    GB.MouseLeave += new EventHandler(GCodeBox_Leave);
                    GB.Slider.Leave += new EventHandler(GCodeBox_Leave);
                    GB.Slider.MouseLeave += new EventHandler(GCodeBox_Leave);
                }
            }
        }

        /// <summary>
        /// Appends a rounded-rectangle outline to GP, with CornerRadius corners, going clockwise
        /// from the top edge. W and H are one less than the size, so the right and bottom edges
        /// fall inside Rec. For Rec (0,0,201,300) with radius 5, the top line runs from x 5 to 195
        /// and the right edge is at x 200 from y 5 to 294.
        /// </summary>
        private void SetRec(GraphicsPath GP,Rectangle Rec)
        {
            int R = CornerRadius;
            int D = 2 * R;
            int W = Rec.Width - 1;
            int H = Rec.Height - 1;
            GP.AddLine(Rec.Left + R, Rec.Top, Rec.Left + W - R, Rec.Top);
            GP.AddArc(Rec.Left + W - D, Rec.Top, D, D, 270, 90);
            GP.AddLine(Rec.Left + W, Rec.Top + R, Rec.Left + W, Rec.Top + H - R);
            GP.AddArc(Rec.Left + W - D, Rec.Top + H - D, D, D, 0, 90);
            GP.AddLine(Rec.Left + W - R, Rec.Top + H, Rec.Left + R, Rec.Top + H);
            GP.AddArc(Rec.Left, Rec.Top + H - D, D, D, 90, 90);
            GP.AddLine(Rec.Left, Rec.Top + H - R, Rec.Left, Rec.Top + R);
            GP.AddArc(Rec.Left, Rec.Top, D, D, 180, 90);
        }
        private void GCodeBox_Leave(object sender, EventArgs e)
        {
            // While the Running control flag is clear and neither the box nor its slider holds mouse
            // capture, leaving the box hands the progress bar back to its normal text.
            if ((RadPC.Status.Control & JalreRio.Driver.Controls.Running) == 0 && !GCodeBox.Capture && !GCodeBox.Slider.Capture) ProgressBar.Changed = true;
        }
        /// <summary>
        /// Clearing Changed makes the progress bar hold the block text set here until
        /// GCodeBox_Leave sets Changed back to true.
        /// </summary>
        private void GCodeBox_GetInformation(int Block)
        {
            ProgressBar.Changed = false;
            ProgressBar.SetImmidiateText(GetInformation(Block));
        }
        /// <summary>
        /// Builds a comma-separated summary of modal state for one block. It starts with distance
        /// mode, return mode, the reference, and the feed rounded to one decimal, then adds each
        /// linear and circular interrupt item. For example G90, G99, reference 54 and velocity
        /// 1200.04 give "G90,G99,G54,F1200" before the interrupt items.
        /// </summary>
        private string GetInformation(int Block)
        {
            JalreRio.ToolPath.Blocks Blk = RadPC.MainPath.BlockArray[Block];
            string R = (G91 ? "G91," : "G90,") + (G99 ? "G99," : "G98,") + "G" + CurrentReference;
            R += ",F" + Math.Round((double)Blk.Velocity, 1) + ",";
            // The block's Interrupt is used as a 1-based index with its sign ignored, so -3 and 3
            // both select Interrupts[2].
            InterruptsClass Int = Interrupts[Math.Abs(Blk.Interrupt) - 1];
            if (Int.LInt != null) foreach (IntStruct m in Int.LInt)
                {
                    // An item whose Value is NaN is written as its upper-cased link text alone,
                    // with no number.
                    if (!double.IsNaN(m.Value))
                        R += m.Link.Text.ToUpper() + m.Value.ToString() + ",";
                    else
                        R += m.Link.Text.ToUpper() + ",";
                }
            if (Int.CInt != null) foreach (IntStruct m in Int.CInt)
                {
                    if (!double.IsNaN(m.Value))
                        R += m.Link.Text.ToUpper() + m.Value.ToString() + ",";
                    else
                        R += m.Link.Text.ToUpper() + ",";
                }
            // R always ends with a comma after the feed, so dropping the last character is safe
            // even with no interrupt items. The result is prefixed with _ActiveCodes.
            return _ActiveCodes + R.Substring(0, R.Length - 1);
        }
        /// <summary>
        /// Adds a new ParameterEditor. The later GetFont call, with the Platform font as default,
        /// decides the final font.
        /// </summary>
        private void SetSetting(Microsoft.Win32.RegistryKey Reg, Control.ControlCollection Controls)
        {
            ParameterEditor PE = new ParameterEditor();
            Controls.Add(PE);
            PE.Bounds = GetRect(Reg);
            PE.BringToFront();
            PE.Font = Registry.GetFont(Reg, PE.Parent.Font);
            PE.BackColor = Registry.GetColor(Reg, "BackColor", PE.BackColor);
            PE.ForeColor = Registry.GetColor(Reg, "ForeColor", SystemColors.ControlText);
            PE.Font = Registry.GetFont(Reg, Platform.Font);
            PE.Enabled = Registry.GetBool(Reg, "Enabled", true);
            if (NormalMode(PE, Reg))
            {
                if (PE.Enabled)
                {
                    PE.Machine = Machine;
                    // The Registry value names a subkey of Machine to edit, created if absent. An
                    // empty value makes the editor work on Machine itself.
                    string Reg_ = Registry.GetStr(Reg, "Registry", "", "Display,GCode,General,System");
                    if (Reg_.Length > 0)
                    {
                    	PE.PartReg = Machine.CreateSubKey(Reg_);
                    }
                    else
                    {
                        PE.PartReg = Machine;
                    }
                }
            }
            else
            {
                Registry.GetStr(Reg, "Registry", "General", "Display,GCode,General,System,Remote,Keyboard,Reference,");
                // Outside normal mode the editor is switched into its own edit mode and is not
                // given a machine key.
                PE.EditMode();
            }
        }
        /// <summary>
        /// Places the shared ReportList with a 3D border. NormalMode's result is not used, since
        /// this list has no events to wire.
        /// </summary>
        private void SetReport(Microsoft.Win32.RegistryKey Reg, Control.ControlCollection Controls)
        {
            ListBox PE = ReportList;
            Controls.Add(PE);
            PE.Visible = true;
            PE.BorderStyle = BorderStyle.Fixed3D;
            PE.Bounds = GetRect(Reg);
            PE.BringToFront();
            PE.Font = Registry.GetFont(Reg, PE.Parent.Font);
            PE.BackColor = Registry.GetColor(Reg, "BackColor", PE.BackColor);
            PE.Font = Registry.GetFont(Reg, Platform.Font);
            PE.Enabled = Registry.GetBool(Reg, "Enabled", true);
            NormalMode(PE, Reg);
        }
        /// <summary>
        /// Shows the selected listing block in the active tab's tool-path view and flags the view
        /// for redraw. Nothing happens when the tab has no tool-path view.
        /// </summary>
        private void GCodeBox_BlockChanged(int Block)
        {
            if (myActiveTab.ToolPathBox != null)
            {
                myActiveTab.ToolPathBox.SelectedBlock = Block;
                ToolPathChanged = true;
            }
        }
        /// <summary>
        /// Passes a run-from-here request on to RunFromHere subscribers, if there are any.
        /// </summary>
        private void GCodeBox_RunFromHere(int Block)
        {
            if (RunFromHere != null) RunFromHere(Block);
        }
        /// <summary>
        /// Always creates a new LocationBox. The Relative key decides whether an accepted, enabled
        /// box fills the tab's relative or absolute location slot. Both branches connect the same
        /// double-click readout.
        /// </summary>
        private void SetLocation(Microsoft.Win32.RegistryKey Reg, Control.ControlCollection Controls, Tabs ParentTab)
        {
            if (VisualStyle)
            {
                LocationBox O = new LocationBox(false);
                Controls.Add(O);
                O.BringToFront();
                O.Bounds = GetRect(Reg);
                Color BackColor = Registry.GetColor(Reg, "BackColor", Color.DarkGray);
                Color BorderColor = Registry.GetColor(Reg, "BorderColor", Color.White);
                O.ForeColor = Registry.GetColor(Reg, "ForeColor", Color.Black);
                O.Font = Registry.GetFont(Reg, Platform.Font);
                O.Enabled = Registry.GetBool(Reg, "Enabled", true);
                // The display format defaults to "0000.000000", and the axes list defaults to
                // empty.
                O.Initialize(DIS(Registry.GetStr(Reg, "Text", "")), Registry.GetStr(Reg, "TextFormat", "0000.000000"), Registry.GetStr(Reg, "Axes", "", "[activeaxis]"));
                // In edit mode the box can be resized, so its rounded background is redrawn on
                // every size change. Otherwise it is drawn once at the size set above.
                if (EditMode)
                {
                    O.SizeChanged += (object sender, EventArgs e) =>
                    {
                        GenerateNewLocationImages(O, BackColor, BorderColor);
                    };
                }
                GenerateNewLocationImages(O, BackColor, BorderColor);
                bool Relative = Registry.GetBool(Reg, "Relative", false);
                if (NormalMode(O, Reg) && O.Enabled)
                {
                    if (Relative)
                    {
                        O.Relative = true;
                        ParentTab.RelativeLocationBox = O;
                    }
                    else
                    {
                        O.Relative = false;
                        ParentTab.LocationBox = O;
                    }
                    O.MouseDoubleClick += new MouseEventHandler(O_MouseDoubleClick);
                }
            }
            else
            {
                LocationBox O = new LocationBox(false);
                Controls.Add(O);
                O.BringToFront();
                O.Bounds = GetRect(Reg);
                O.BackColor = Registry.GetColor(Reg, "BackColor", SystemColors.ScrollBar);
                O.ForeColor = Registry.GetColor(Reg, "ForeColor", SystemColors.ControlText);
                O.Font = Registry.GetFont(Reg, Platform.Font);
                O.Enabled = Registry.GetBool(Reg, "Enabled", true);
                O.Initialize(DIS(Registry.GetStr(Reg, "Text", "")), Registry.GetStr(Reg, "TextFormat", "0000.000000"), Registry.GetStr(Reg, "Axes", "", "[activeaxis]"));
                bool Relative = Registry.GetBool(Reg, "Relative", false);
                if (NormalMode(O, Reg) && O.Enabled)
                {
                    if (Relative)
                    {
                        O.Relative = true;
                        ParentTab.RelativeLocationBox = O;
                    }
                    else
                    {
                        O.Relative = false;
                        ParentTab.LocationBox = O;
                    }
                    O.MouseDoubleClick += new MouseEventHandler(O_MouseDoubleClick);
                }
            }
        }
        /// <summary>
        /// Draws the same rounded outline as SetRec, at the origin and at the box's full size, and
        /// sets it directly as the background. Unlike the G-code box images, this bitmap is not
        /// cached.
        /// </summary>
        private void GenerateNewLocationImages(LocationBox O, Color BackColor,Color BorderColor)
        {
            GraphicsPath gp = new GraphicsPath();
            int R = CornerRadius;
            int D = 2 * R;
            int W = O.Width - 1;
            int H = O.Height - 1;
            gp.AddLine(R, 0, W - R, 0);
            gp.AddArc(W - D, 0, D, D, 270, 90);
            gp.AddLine(W, R, W, H - R);
            gp.AddArc(W - D, H - D, D, D, 0, 90);
            gp.AddLine(W - R, H, R, H);
            gp.AddArc(0, H - D, D, D, 90, 90);
            gp.AddLine(0, H - R, 0, R);
            gp.AddArc(0, 0, D, D, 180, 90);
            Bitmap bY;
            Graphics gm = SetGraphic(out bY, O);
            gm.FillPath(new Pen(BackColor).Brush, gp);
            gm.DrawPath(new Pen(BorderColor, 1f), gp);
            O.BackgroundImage = bY;
        }
        /// <summary>
        /// Lists every axis name with its current location. The format keeps at least one decimal,
        /// so 3 shows as "3.0" and 12.5 as "12.5".
        /// </summary>
        private void O_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            string R = "";
            for (int i = 0; i < RadPC.AxisCount; i++) R += RadPC.Axes[i].Name + " : " + RadPC.Location[i].ToString("0.0###########") + "\n";
            MessageBox.Show(R, "Location");
        }
        /// <summary>
        /// Configures the tool-path view, reusing the shared instance outside edit mode.
        /// </summary>
        private void SetToolPath(Microsoft.Win32.RegistryKey Reg, Control.ControlCollection Controls, Tabs ParentTab)
        {
            // Shrinks the stored bound by one pixel on each side: (10,10,200,100) becomes
            // (11,11,198,98).
            myActiveTab.ToolPathBoxBound = Rectangle.Inflate(GetRect(Reg), -1, -1);
            ToolPathBox TPB = (EditMode) ? new ToolPathBox() : ToolPathBox;
            Controls.Add(TPB);
            TPB.BringToFront();
            if (!Lanlalin)
            {
                // The first word of Align sets the primary side and the second word the secondary
                // side, so "TopRight" gives Top and Right. Any value that does not start with
                // left, right or top falls to Bottom, with Left only when it contains "left".
                string DockAlign = Registry.GetStr(Reg, "Align", "BottomRight", "LeftTop,LeftBottom,RightTop,RightBottom,TopLeft,TopRight,BottomLeft,BottomRight").Trim().ToLower();
                if (DockAlign.StartsWith("left"))
                {
                    TPB.PrimaryAlign = TabAlignment.Left;
                    TPB.SecondaryAlign = DockAlign.Contains("bottom") ? TabAlignment.Bottom : TabAlignment.Top;
                }
                else if (DockAlign.StartsWith("right"))
                {
                    TPB.PrimaryAlign = TabAlignment.Right;
                    TPB.SecondaryAlign = DockAlign.Contains("bottom") ? TabAlignment.Bottom : TabAlignment.Top;
                }
                else if (DockAlign.StartsWith("top"))
                {
                    TPB.PrimaryAlign = TabAlignment.Top;
                    TPB.SecondaryAlign = DockAlign.Contains("right") ? TabAlignment.Right : TabAlignment.Left;
                }
                else
                {
                    TPB.PrimaryAlign = TabAlignment.Bottom;
                    TPB.SecondaryAlign = DockAlign.Contains("left") ? TabAlignment.Left : TabAlignment.Right;
                }
            }
            TPB.BackColor = Registry.GetColor(Reg, "BackColor", TPB.BackColor);
            TPB.ForeColor = Registry.GetColor2(Reg, "ForeColor", TPB.ForeColor);
            TPB.DoneColor = Registry.GetColor2(Reg, "DoneColor", TPB.DoneColor);
            // When HideTraverseLines is set, traverse lines are drawn transparent whatever the key
            // says.
            TPB.TraverseColor = HideTraverseLines ? Color.Transparent : Registry.GetColor2(Reg, "TraverseColor", TPB.TraverseColor);
            TPB.WorkColor = Registry.GetColor2(Reg, "WorkColor", TPB.WorkColor);
            if (VisualStyle)
            {
                // In visual style the designer border and the visible border come from separate
                // keys.
                TPB.BorderColor = Registry.GetColor2(Reg, "DesignBorderColor", TPB.BorderColor);
                TPB.VSBorderColor = Registry.GetColor2(Reg, "BorderColor", Color.Black);
            }
            else TPB.BorderColor = Registry.GetColor2(Reg, "BorderColor", TPB.BorderColor);
            TPB.TableColor = Registry.GetColor2(Reg, "TableColor", TPB.TableColor);
            TPB.PointerColor = Registry.GetColor2(Reg, "PointerColor", TPB.PointerColor);
            // GridOpacity defaults to 47 and is clamped to 0–255 before GetOpaqueColor combines
            // the grid colour with the back colour.
            TPB.GridColor = GetOpaqueColor(TPB.BackColor, Registry.GetColor2(Reg, "GridColor", TPB.GridColor), Math.Max(0, Math.Min(255, Registry.GetInt(Reg, "GridOpacity", 47))));
            TPB.FrameColor = Registry.GetColor2(Reg, "FrameColor", TPB.FrameColor);
            TPB.ReferenceColor = Registry.GetColor2(Reg, "ReferenceColor", TPB.ReferenceColor);
            TPB.HighlightColor = Registry.GetColor2(Reg, "HighlightColor", TPB.HighlightColor);
            TPB.Font = Registry.GetFont(Reg, Platform.Font);
            TPB.ShowTime = Registry.GetInt(Reg, "ShowTime", TPB.ShowTime);
            TPB.Bounds = myActiveTab.ToolPathBoxBound;
            if (EditMode)
            {
                // In edit mode the view shows the Display key's Grid1/Grid2 spacing, 100 by
                // default.
                float X = Registry.GetFloat(Display, "Grid1", 100);
                float Y = Registry.GetFloat(Display, "Grid2", 100);
                TPB.SetGrid(X, Y);
            }
            TPB.FlatDesignBorder = Registry.GetBool(Reg, "FlatDesignBorder", TPB.FlatDesignBorder);
            TPB.FlatBorder = Registry.GetBool(Reg, "FlatBorder", TPB.FlatBorder);
            TPB.Enabled = Registry.GetBool(Reg, "Enabled", TPB.Enabled);
            TPB.SetTableLimit();
            // Only in normal mode and when enabled does the view become the tab's ToolPathBox,
            // which GCodeBox_BlockChanged then drives.
            if (NormalMode(TPB, Reg))
            {
                if (TPB.Enabled)
                {
                    ParentTab.ToolPathBox = TPB;
                }
            }
            else
            {
                TPB.EditMode();
            }
        }
        /// <summary>
        /// Creates a DXF viewer and keeps it in DXFViewer. No events are wired here.
        /// </summary>
        private void SetDXFEditor(Microsoft.Win32.RegistryKey Reg, Control.ControlCollection Controls)
        {
            MelneNex.Controls.DXFView DXFV = new MelneNex.Controls.DXFView();
            DXFViewer = DXFV;
            Controls.Add(DXFV);
            DXFV.BringToFront();
            DXFV.Bounds = GetRect(Reg);
            DXFV.OveralBorder = true;
            DXFV.Enabled = Registry.GetBool(Reg, "Enabled", DXFV.Enabled);
            NormalMode(DXFV, Reg);
        }
        /// <summary>
        /// Configures the shared ProgressBar. In visual style InitNew receives the back and border
        /// colours and the corner radius before the bar is placed. The plain branch sets BackColor
        /// directly instead.
        /// </summary>
        private void SetProgressBar(Microsoft.Win32.RegistryKey Reg, Control.ControlCollection Controls)
        {
            if (VisualStyle)
            {
                Color BackColor = Registry.GetColor(Reg, "BackColor", Color.Beige);
                Color BorderColor = Registry.GetColor(Reg, "BorderColor", Color.DimGray);
                DalleRa.Tools.ProgBar PB = ProgressBar;
                PB.InitNew(BackColor, BorderColor, CornerRadius);
                Controls.Add(PB);
                PB.BringToFront();
                PB.Bounds = GetRect(Reg);
                PB.Font = Registry.GetFont(Reg, Interface.Platform.Font);
                PB.ForeColor = Registry.GetColor(Reg, "ForeColor", Color.Black);
                PB.BarColor = Registry.GetColor(Reg, "BarColor", Color.LimeGreen);
                PB.ErrorColor = Registry.GetColor(Reg, "ErrorColor", Color.Red);
                NormalMode(PB, Reg);
            }
            else
            {
                DalleRa.Tools.ProgBar PB = ProgressBar;
                Controls.Add(PB);
                PB.BringToFront();
                PB.Bounds = GetRect(Reg);
                PB.BackColor = Registry.GetColor(Reg, "BackColor", Color.Beige);
                PB.Font = Registry.GetFont(Reg, Interface.Platform.Font);
                PB.ForeColor = Registry.GetColor(Reg, "ForeColor", SystemColors.ControlText);
                PB.BarColor = Registry.GetColor(Reg, "BarColor", Color.LimeGreen);
                PB.ErrorColor = Registry.GetColor(Reg, "ErrorColor", Color.Red);
                NormalMode(PB, Reg);
            }
        }
    }
}
