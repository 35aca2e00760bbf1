/*
 * Builds the form's screen from the registry keys under Display, and builds it again on demand.
 * SetDisplay first calls ClearDisplay, which disposes every control added since the first clear
 * and replaces the shared G-code and tool-path views. It then reads the sizes, lays out the tab
 * strip, creates the platform's elements before the pages, and shows one page through
 * SetActiveTab, which moves the shared views onto it. Block units become pixels through
 * BlockWidth, BlockHeight, ScaleFactor and Space. In edit mode elements become draggable, and a
 * right click opens a menu that writes new keys at the clicked cell.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;

namespace DalleRa {
	/// <summary>
	/// The display engine: builds the screen from the Display key of the profile. Each "TabN" sub-key
	/// is a page with a tab button, each "ElementN" sub-key (of a tab, or of Display itself for the
	/// platform) an element. Positions and sizes are in blocks: Left/Top count from 1.
	/// </summary>
	public partial class Interface {

		#region Layout state

		/// <summary>
		/// Page slots: the key "TabN" goes to slot N-1, so only Tab1 to Tab32 are built.
		/// </summary>
		internal Tabs[] Tab = new Tabs[32];
		/// <summary>
		/// myActiveTab points at the platform pseudo-page while the platform's elements are
		/// created. It is set back to null before the first page is shown, and stays null when no
		/// page exists.
		/// </summary>
		internal Tabs myActiveTab, LastActiveTab;
		/// <summary>
		/// Pseudo-page over the Display key itself, with Index -1. It holds the elements that stand
		/// on the platform outside every page.
		/// </summary>
		Tabs myPlatformTab;
		/// <summary>
		/// TabPanelBound is the page area, moved by the strip on the Top and Left sides. TPB is the
		/// active tool-path view's bound grown by one pixel, or empty when the active page has
		/// none.
		/// </summary>
		Rectangle TabPanelBound, PlatformLine, TPB;
		Point TabButtonPoint;
		/// <summary>
		/// TabButtonFactor is the step from one tab button to the next: (SW, 0) along a horizontal
		/// strip, (0, SH) along a vertical one. TabAButtonS is the extra size of the active button,
		/// Space across the strip.
		/// </summary>
		PointF TabButtonFactor, TabAButtonL, TabAButtonS;
		Size TabButtonSize;
		int TabButtonOffsetY, TabWidth, TabHeight, Column, Row;
		TabAlignment TabAlign;
		/// <summary>
		/// TPBP is replaced by a pen in the tool-path view's border colour whenever the newly
		/// active page has a tool path.
		/// </summary>
		Pen PanelBorderPen, TPBP = new Pen(Color.Transparent);
		/// <summary>
		/// Rectangle path the size of the active tab button less one pixel, rebuilt on every
		/// SetDisplay.
		/// </summary>
		GraphicsPath TGP;
		/// <summary>
		/// Controls that were on the platform at the first ClearDisplay. They survive every
		/// rebuild, while everything added later is disposed.
		/// </summary>
		List<Control> myOwnControls;

		public int CornerRadius, GradiantShift, MouseOverShift, MouseDownShift;
		public bool HideTraverseLines, G91, G99, ToolPathChanged;
		public int CurrentReference = 54;
		string _ActiveCodes = "";

		// Edit mode: the grid, the cell under the last right click and the drag state.
		int myGrid, ECX, ECY, ECW, ECH, XXX, YYY;
		float LX, LY;
		Pans Pan;
		RegistryKey BaseKey, EParent;
		ContextMenuStrip myEditMenu;

		Dictionary<int, Bitmap> VS_NormalImages = new Dictionary<int, Bitmap>(), VS_OverImages = new Dictionary<int, Bitmap>(),
			VS_DownImages = new Dictionary<int, Bitmap>(), VS_DisabledImages = new Dictionary<int, Bitmap>(),
			VS_ActiveNormalImages = new Dictionary<int, Bitmap>(), VS_ActiveOverImages = new Dictionary<int, Bitmap>(),
			VS_ActiveDownImages = new Dictionary<int, Bitmap>(), VS_ActiveDisabledImages = new Dictionary<int, Bitmap>();

		/// <summary>
		/// One instance shared by all pages. ClearDisplay disposes and replaces it, so a reference
		/// taken before a rebuild points at a disposed control afterwards.
		/// </summary>
		public GCodeBox GCodeBox = new GCodeBox();
		public ToolPathBox ToolPathBox = new ToolPathBox();
		/// <summary>
		/// The progress bar and report list are kept across rebuilds: ClearDisplay detaches them
		/// before disposing the pages that hold them.
		/// </summary>
		public Tools.ProgBar ProgressBar = new Tools.ProgBar();
		public ListBox ReportList = new ListBox();
		public MelneNex.Controls.DXFView DXFViewer;

		#endregion

		#region Build

		/// <summary>Builds (or builds again) the whole screen from the Display key.</summary>
		public void SetDisplay() {
			// Remembers the shown page so the rebuild returns to it. With no page, or with the
			// platform pseudo-page (Index -1), it gives 0.
			int Active = myActiveTab != null && myActiveTab.Index >= 0 ? myActiveTab.Index : 0;
			// Layout is held until ResumeLayout at the end, so the many controls added below don't
			// relayout the form one by one.
			Platform.SuspendLayout();
			ClearDisplay();

			VisualStyle = Registry.GetBool(Display, "VisualStyle", false);
			BlockWidth = Registry.GetFloat(Display, "BlockWidth", 80);
			BlockHeight = Registry.GetFloat(Display, "BlockHeight", 40);
			Space = Registry.GetInt(Display, "Space", 4);
			Column = Registry.GetInt(Display, "Column", 12);
			Row = Registry.GetInt(Display, "Row", 10);
			TabWidth = Registry.GetInt(Display, "TabWidth", 2);
			TabHeight = Registry.GetInt(Display, "TabHeight", 1);
			TabAlign = Registry.GetTabAlign(Display, "TabAlign", TabAlignment.Top);
			// Clamped, so a zero or negative Grid setting becomes 1.
			myGrid = Math.Max(1, Registry.GetInt(Display, "Grid", 4));
			CornerRadius = Registry.GetInt(Display, "CornerRadius", 5);
			GradiantShift = Registry.GetInt(Display, "GradiantShift", -30);
			MouseOverShift = Registry.GetInt(Display, "MouseOverShift", 20);
			MouseDownShift = Registry.GetInt(Display, "MouseDownShift", -20);
			ShowKeypad = Registry.GetBool(Parameters, "KeypadEnabled", false);
			KeypadBackColor = Registry.GetColor(Display, "KeypadBackColor", Color.LightYellow);
			HideTraverseLines = Registry.GetBool(GCodeReg, "HideTraverseLines", false);

			// The tab strip lies on the TabAlign side of the page area; its buttons step along it.
			float BW = BlockWidth * ScaleFactor, BH = BlockHeight * ScaleFactor;
			// Worked example with the defaults and ScaleFactor 1: BW 80 and BH 40 give a strip
			// cell SW of 160 by SH of 40, and a page area PW of 960 by PH of 400.
			int SW = Convert.ToInt32(TabWidth * BW), SH = Convert.ToInt32(TabHeight * BH);
			int PW = Convert.ToInt32(Column * BW), PH = Convert.ToInt32(Row * BH);
			bool Vertical = TabAlign == TabAlignment.Left || TabAlign == TabAlignment.Right;
			// The strip sits on the TabAlign side. Top moves the pages down by SH and Left moves
			// them right by SW; Bottom and Right put the first button just past the page area, at
			// PH or PW. Every first button is inset by Space/2.
			switch (TabAlign) {
				case TabAlignment.Bottom: TabPanelBound = new Rectangle(0, 0, PW, PH); TabButtonPoint = new Point(Space / 2, PH + Space / 2); PlatformLine = new Rectangle(0, PH, PW, PH); break;
				case TabAlignment.Left: TabPanelBound = new Rectangle(SW, 0, PW, PH); TabButtonPoint = new Point(Space / 2, Space / 2); PlatformLine = new Rectangle(SW, 0, SW, PH); break;
				case TabAlignment.Right: TabPanelBound = new Rectangle(0, 0, PW, PH); TabButtonPoint = new Point(PW + Space / 2, Space / 2); PlatformLine = new Rectangle(PW, 0, PW, PH); break;
				default: TabPanelBound = new Rectangle(0, SH, PW, PH); TabButtonPoint = new Point(Space / 2, Space / 2); PlatformLine = new Rectangle(0, SH, PW, SH); break;
			}
			TabButtonFactor = Vertical ? new PointF(0, SH) : new PointF(SW, 0);
			// With Space 4 the example gives buttons of 156 by 36, leaving a Space-wide gap
			// between neighbours. On a Top strip the active button grows by Space towards the
			// pages, to 156 by 40.
			TabButtonSize = new Size(SW - Space, SH - Space);
			TabButtonOffsetY = 0;
			TabAButtonL = new PointF(0, 0);
			TabAButtonS = Vertical ? new PointF(Space, 0) : new PointF(0, Space);
			TGP = new GraphicsPath();
			// Continuing the example on a Top strip, the path is 155 by 39.
			TGP.AddRectangle(new Rectangle(0, 0, TabButtonSize.Width + (int)TabAButtonS.X - 1, TabButtonSize.Height + (int)TabAButtonS.Y - 1));

			// Elements of Display itself stand on the platform, then come the pages.
			myPlatformTab = myActiveTab = new Tabs() { Reg = Display, Index = -1 };
			// The names are read once and walked twice, so all platform elements exist before any
			// page, whatever the key order. CreateSubKey opens each existing key.
			string[] Names = Display.GetSubKeyNames();
			foreach (string N in Names)
				if (GetKeyIndex(N).Key == "element") SetElements(Display.CreateSubKey(N), Platform.Controls, myPlatformTab, true);
			foreach (string N in Names) {
				KeyIndex K = GetKeyIndex(N);
				// GetKeyIndex gives ("tab", 3) for "Tab3", which fills slot 2. "Tab", "Tab0" and
				// anything above Tab32 are skipped.
				if (K.Key == "tab" && K.Index > 0 && K.Index <= Tab.Length) {
					SetTab(Display.CreateSubKey(N), K.Index - 1);
					if (EditMode) Tab[K.Index - 1].Panel.MouseUp += Edit_MouseUp;
				}
			}
			// ClearDisplay removes these handlers first, so repeated rebuilds never attach them
			// twice.
			if (EditMode) {
				Platform.Paint += EditPlatform_Paint;
				Platform.MouseUp += Edit_MouseUp;
			}
			myActiveTab = null;
			// Falls back to the first built page when the remembered one is gone. With no page at
			// all, FindIndex gives -1 and SetActiveTab returns at once.
			SetActiveTab(Tab[Active] != null ? Active : Array.FindIndex(Tab, T => T != null));
			Platform.ResumeLayout();
			Platform.Invalidate();
			if (!EditMode) Update(Updates.All);
		}

		public void ReBuildDisplay() { SetDisplay(); }

		void ClearDisplay() {
			// Only the first call takes the snapshot; later calls keep the same list.
			if (myOwnControls == null) myOwnControls = new List<Control>(Platform.Controls.Cast<Control>());
			Platform.Paint -= EditPlatform_Paint;
			Platform.MouseUp -= Edit_MouseUp;
			// The shared views are taken out first so that disposing the pages leaves them alive.
			ProgressBar.Parent = null; ReportList.Parent = null;
			// Walks backwards because disposing a child removes it from Platform.Controls and
			// shifts the later indices.
			for (int i = Platform.Controls.Count - 1; i >= 0; i--) {
				Control C = Platform.Controls[i];
				if (!myOwnControls.Contains(C)) C.Dispose();
			}
			// Fresh instances are made on each rebuild; the old ones may still sit in a page panel
			// that has just been disposed.
			GCodeBox.Dispose(); ToolPathBox.Dispose();
			GCodeBox = new GCodeBox();
			ToolPathBox = new ToolPathBox();
			// Emptied so that the rebuild's checks of Tab[Active] see only the pages built this
			// time.
			Array.Clear(Tab, 0, Tab.Length);
			foreach (Dictionary<int, Bitmap> D in new[] { VS_NormalImages, VS_OverImages, VS_DownImages, VS_DisabledImages, VS_ActiveNormalImages, VS_ActiveOverImages, VS_ActiveDownImages, VS_ActiveDisabledImages }) D.Clear();
		}

		/// <summary>Shows page Index, moves the shared G-code and tool-path views onto it.</summary>
		public void SetActiveTab(int Index) {
			// An out-of-range index or an empty slot leaves the current page unchanged.
			if (Index < 0 || Index >= Tab.Length || Tab[Index] == null) return;
			myActiveTab = Tab[Index];
			foreach (Tabs T in Tab) {
				if (T == null) continue;
				T.Panel.Visible = T == myActiveTab;
				T.Button.Bounds = T == myActiveTab ? T.ActiveButtonBound : T.ButtonBound;
				// In visual style the button takes image state 0; otherwise Invalidate makes
				// Tab_Paint redraw the active frame.
				if (VisualStyle) SetNewTabImage(T.Button, 0); else T.Button.Invalidate();
			}
			if (myActiveTab.GCodeBox != null) {
				// A control has one parent, so adding it here takes it off the page it was on. A
				// page without a G-code view leaves it where it is.
				myActiveTab.Panel.Controls.Add(GCodeBox);
				GCodeBox.Bounds = myActiveTab.GCodeBoxBound;
				GCodeBox.BringToFront();
			}
			// Reset first, so a page without a tool path leaves TPB empty.
			TPB = Rectangle.Empty;
			if (myActiveTab.ToolPathBox != null) {
				myActiveTab.Panel.Controls.Add(ToolPathBox);
				ToolPathBox.Bounds = myActiveTab.ToolPathBoxBound;
				ToolPathBox.BringToFront();
				// Example: a bound at (10, 10) of 100 by 50 becomes (9, 9) of 102 by 52.
				TPB = Rectangle.Inflate(myActiveTab.ToolPathBoxBound, 1, 1);
				TPBP = new Pen(ToolPathBox.VSBorderColor);
			}
			// Brought to the front so the active page and its larger button lie over the other
			// pages and buttons.
			myActiveTab.Panel.BringToFront();
			myActiveTab.Button.BringToFront();
		}

		public int ActiveTab {
			get { return myActiveTab == null ? -1 : myActiveTab.Index; }
			set { SetActiveTab(value); }
		}

		/// <summary>
		/// Each tab button's Tag holds its page index as an int.
		/// </summary>
		void Tab_Click(object sender, EventArgs e) { SetActiveTab((int)((Control)sender).Tag); }

		/// <summary>Standard style: the active tab button gets a frame in its text colour.</summary>
		void Tab_Paint(object sender, PaintEventArgs e) {
			Button B = (Button)sender;
			// A 2-pixel frame inset by one pixel: a 156 by 36 button gets a 153 by 33 rectangle.
			if (myActiveTab != null && myActiveTab.Index == (int)B.Tag)
				e.Graphics.DrawRectangle(new Pen(B.ForeColor, 2), 1, 1, B.Width - 3, B.Height - 3);
		}

		#endregion

		#region Geometry and images

		Size GetSize(RegistryKey Reg) {
			// Width and Height are in blocks (default 1), less Space. Width 2 with BlockWidth 80,
			// ScaleFactor 1 and Space 4 gives 156 pixels.
			return new Size(Convert.ToInt32(Registry.GetFloat(Reg, "Width", 1) * BlockWidth * ScaleFactor) - Space,
				Convert.ToInt32(Registry.GetFloat(Reg, "Height", 1) * BlockHeight * ScaleFactor) - Space);
		}
		Point GetPoint(RegistryKey Reg) {
			// Left and Top count from 1 and add Space/2. With the same numbers, Left 1 gives 2 and
			// Left 3 gives 162, so elements side by side keep a Space-wide gap.
			return new Point(Convert.ToInt32((Registry.GetFloat(Reg, "Left", 1) - 1) * BlockWidth * ScaleFactor) + Space / 2,
				Convert.ToInt32((Registry.GetFloat(Reg, "Top", 1) - 1) * BlockHeight * ScaleFactor) + Space / 2);
		}
		Rectangle GetRect(RegistryKey Reg) { return new Rectangle(GetPoint(Reg), GetSize(Reg)); }

		static Image LoadImage(RegistryKey Reg, string Key) {
			string F = Registry.GetStr(Reg, Key, "", "[image]");
			// A missing value, or a path to a file that does not exist, gives null.
			return F.Length > 0 && File.Exists(F) ? Image.FromFile(F) : null;
		}
		/// <summary>The element's image, stretched to Size when FitImage is set.</summary>
		Image GetImage(RegistryKey Reg, Size Size) { return FitImage(LoadImage(Reg, "Image"), Reg, Size); }
		Image GetHImage(RegistryKey Reg, Size Size) { return FitImage(LoadImage(Reg, "HighlightImage"), Reg, Size); }
		Image FitImage(Image I, RegistryKey Reg, Size Size) {
			// A new bitmap scaled to Size is made only when FitImage is set and the size is
			// positive. Otherwise the loaded image, or null, is returned as it is.
			return I != null && Registry.GetBool(Reg, "FitImage", false) && Size.Width > 0 && Size.Height > 0 ? new Bitmap(I, Size) : I;
		}
		/// <summary>Visual style: the image is drawn by DrawImage, which fits it when Tag is set.</summary>
		Image GetNewImage(RegistryKey Reg) { return TagFit(LoadImage(Reg, "Image"), Reg); }
		Image GetNewAImage(RegistryKey Reg) { return TagFit(LoadImage(Reg, "HighlightImage"), Reg); }
		Image TagFit(Image I, RegistryKey Reg) {
			if (I != null && Registry.GetBool(Reg, "FitImage", false)) I.Tag = "Fit";
			return I;
		}
		void GetBackgroundImage(RegistryKey Reg, Panel P) {
			P.BackgroundImage = LoadImage(Reg, "BackgroundImage");
			P.BackgroundImageLayout = ImageLayout.Stretch;
		}

		Graphics SetGraphic(out Bitmap B, Control C) { return SetGraphic(out B, C.Size); }
		Graphics SetGraphic(out Bitmap B, Size S) {
			// Each side is at least 1 because a Bitmap cannot have a zero size, so a control that
			// is not yet sized still gets a drawing surface.
			B = new Bitmap(Math.Max(1, S.Width), Math.Max(1, S.Height));
			Graphics G = Graphics.FromImage(B);
			G.SmoothingMode = SmoothingMode.AntiAlias;
			return G;
		}

		public Color GetShiftedColor(Color C, int Shift) {
			// Each colour channel is clamped to 0–255 and alpha is kept. R 240 shifted by 30 gives
			// 255; R 20 shifted by -30 gives 0.
			return Color.FromArgb(C.A, Math.Max(0, Math.Min(255, C.R + Shift)), Math.Max(0, Math.Min(255, C.G + Shift)), Math.Max(0, Math.Min(255, C.B + Shift)));
		}

		/// <summary>Draws Text in the padded area of C, placed by C's TextAlign, in ForeColor faded by Alfa.</summary>
		void DrawText(Graphics G, Control C, int Alfa, string Text) {
			if (string.IsNullOrEmpty(Text)) return;
			// Controls other than buttons, NewLabel and NewSignal are centred.
			ContentAlignment A = C is ButtonBase ? ((ButtonBase)C).TextAlign : C is NewLabel ? ((NewLabel)C).TextAlign : C is NewSignal ? ((NewSignal)C).TextAlign : ContentAlignment.MiddleCenter;
			// ContentAlignment values are powers of two, three per row starting at 1, 16 and 256.
			// So log2 gives the column in k % 4 and the row in k / 4. MiddleRight is 64, which
			// gives k = 6: Far horizontally and Center vertically.
			int k = (int)Math.Round(Math.Log((int)A, 2));
			StringFormat SF = new StringFormat() { Alignment = (StringAlignment)(k % 4), LineAlignment = (StringAlignment)(k / 4) };
			// The height also leaves out Margin.Bottom.
			RectangleF R = new RectangleF(C.Padding.Left, C.Padding.Top, C.Width - C.Padding.Horizontal, C.Height - C.Margin.Bottom - C.Padding.Vertical);
			G.DrawString(Text, C.Font, new SolidBrush(Color.FromArgb(Alfa, C.ForeColor)), R, SF);
		}

		/// <summary>Splits a key name into its kind and number: "Tab3" gives ("tab", 3), "Element" ("element", 0).</summary>
		public static KeyIndex GetKeyIndex(string Name) {
			// Trailing digits are stripped from the end: "Element12" splits at 7 into "element"
			// and "12". A name without digits leaves an empty number, which TryParse turns into 0.
			int i = Name.Length;
			while (i > 0 && char.IsDigit(Name[i - 1])) i--;
			KeyIndex K = new KeyIndex() { Key = Name.Substring(0, i).ToLower(Registry.Culture) };
			int.TryParse(Name.Substring(i), out K.Index);
			return K;
		}
		public KeyIndex GetKeyArg(string Name) { return GetKeyIndex(Name); }

		#endregion

		#region Edit mode

		/// <summary>In normal mode the element gets its link (true); in edit mode it becomes draggable instead.</summary>
		bool NormalMode(Control C, RegistryKey Reg, string Range = "") {
			if (Range.Length > 0) Registry.GetRange(Reg, "Link", Range);
			// Returns true in normal mode so the caller sets up the element's link; in edit mode
			// it returns false instead.
			if (!EditMode) return true;
			// Tag now holds the element's key, which the edit menu reads back. Enabled is forced
			// so that a disabled element still gets mouse events.
			C.Tag = Reg;
			C.Enabled = true;
			C.MouseDown += EditControl_MouseDown;
			C.MouseMove += EditControl_MouseMove;
			C.MouseUp += EditControl_MouseUp;
			return false;
		}

		void EditControl_MouseUp(object sender, MouseEventArgs e) {
			MouseDown = false;
			if (e.Button != MouseButtons.Right) return;
			Control C = (Control)sender;
			// An element on a page adds to that page. One on the platform, whose parent is no page
			// panel, adds to Display.
			Tabs T = Array.Find(Tab, X => X != null && X.Panel == C.Parent);
			ShowEditMenu(C, e.Location, (RegistryKey)C.Tag, T == null ? Display : T.Reg);
		}

		/// <summary>Right click on a page or on the platform: the menu adds to that page.</summary>
		void Edit_MouseUp(object sender, MouseEventArgs e) {
			if (e.Button != MouseButtons.Right) return;
			Tabs T = Array.Find(Tab, X => X != null && X.Panel == sender);
			ShowEditMenu((Control)sender, e.Location, null, T == null ? Display : T.Reg);
		}

		void ShowEditMenu(Control C, Point P, RegistryKey Element, RegistryKey Parent) {
			// A click on an element arrives in the element's own coordinates and is moved into its
			// parent's by adding Left and Top. A click on a page or on the platform is already in
			// those coordinates.
			Point Q = Element == null ? P : new Point(C.Left + P.X, C.Top + P.Y);
			// The cell is 1-based like Left and Top: x 250 with BlockWidth 80 and ScaleFactor 1
			// gives 3 + 1 = 4.
			ECX = (int)(Q.X / (BlockWidth * ScaleFactor)) + 1;
			ECY = (int)(Q.Y / (BlockHeight * ScaleFactor)) + 1;
			// New elements start as one block.
			ECW = ECH = 1;
			BaseKey = Element;
			EParent = Parent;
			// Built once and reused. The top-level items are, in order: Add, Add Tab, Main
			// Setting, Properties, Minimize and Exit.
			if (myEditMenu == null) {
				myEditMenu = new ContextMenuStrip();
				ToolStripMenuItem Add = new ToolStripMenuItem("Add");
				foreach (string S in new[] { "Add Button", "Add Toggle", "Add Check Box", "Add Label", "Add Value", "Add Signal", "Add Vertical Scroll", "Add Horizontal Scroll", "Add Location", "Add G-Code", "Add Gage", "Add FilePart", "Add Tool Path", "Add Progress Bar", "Add Setting Box", "Add DXF Editor", "Add Report" })
					Add.DropDownItems.Add(S, null, PlatformRCBase_Click);
				myEditMenu.Items.Add(Add);
				foreach (string S in new[] { "Add Tab", "Main Setting", "Properties", "Minimize", "Exit" })
					myEditMenu.Items.Add(S, null, PlatformRCBase_Click);
			}
			// Item 3 is Properties, usable only when an element was clicked.
			myEditMenu.Items[3].Enabled = Element != null;
			myEditMenu.Show(C, P);
		}

		/// <summary>A new element key "ElementN" (first free N) on the page of the last right click.</summary>
		RegistryKey GetEName() {
			// Names are compared in lower case. With Element1 and Element3 present, the gap is
			// reused and Element2 is created.
			List<string> Names = new List<string>(Array.ConvertAll(EParent.GetSubKeyNames(), S => S.ToLower(Registry.Culture)));
			int n = 1;
			while (Names.Contains("element" + n)) n++;
			return EParent.CreateSubKey("Element" + n);
		}

		void AddElement(RegistryKey Reg, string Type) {
			// Every value is written as a string, numbers included. The position and size come
			// from the last right click.
			Reg.SetValue("BackColor", "");
			Reg.SetValue("Enabled", "True");
			Reg.SetValue("ForeColor", "");
			Reg.SetValue("Height", ECH.ToString());
			Reg.SetValue("Left", ECX.ToString());
			Reg.SetValue("Top", ECY.ToString());
			Reg.SetValue("Type", Type);
			Reg.SetValue("Width", ECW.ToString());
		}
		void AddVScroll(RegistryKey Reg) { AddElement(Reg, "VScroll"); Reg.SetValue("Link", ""); Reg.SetValue("Text", ""); }
		void AddHScroll(RegistryKey Reg) { AddElement(Reg, "HScroll"); Reg.SetValue("Link", ""); Reg.SetValue("Text", ""); }
		void AddLocation(RegistryKey Reg) { AddElement(Reg, "Location"); Reg.SetValue("Axes", ""); Reg.SetValue("Relative", "False"); Reg.SetValue("Text", ""); }
		void AddGCode(RegistryKey Reg) { AddElement(Reg, "GCode"); }
		void AddGage(RegistryKey Reg) { AddElement(Reg, "Gage"); Reg.SetValue("Link", ""); }
		void AddFilePart(RegistryKey Reg) { AddElement(Reg, "FilePart"); }
		void AddToolPath(RegistryKey Reg) { AddElement(Reg, "ToolPath"); }
		void AddProgressBar(RegistryKey Reg) { AddElement(Reg, "ProgressBar"); }
		void AddSetting(RegistryKey Reg) { AddElement(Reg, "SettingBox"); Reg.SetValue("Registry", "General"); }
		void AddDXFEditor(RegistryKey Reg) { AddElement(Reg, "DXF-Editor"); }
		void AddReport(RegistryKey Reg) { AddElement(Reg, "Report"); }
		void AddTab(RegistryKey Reg) {
			Reg.SetValue("BackColor", "");
			Reg.SetValue("Enabled", "True");
			Reg.SetValue("ForeColor", "");
			Reg.SetValue("Image", "");
			// The page's text is its key's own name, the part after the last backslash, such as
			// "Tab4".
			Reg.SetValue("Text", Reg.Name.Substring(Reg.Name.LastIndexOf('\\') + 1));
		}

		#endregion
	}
}
