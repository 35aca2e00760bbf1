/*
 * Main window of a sheet-nesting tool. One grid lists sheets and another lists parts, and each
 * part row keeps its geometry in the row Tag as an object array of part type, outlines and inner
 * lines. SetList2Project converts the rows into the Project PRJ, scaling them to millimetres. The
 * Nesting object NST then places the parts on the sheets, and each layout it produces becomes a
 * PictureBox in FlowPanel that DrawLayout paints. From those layouts the form exports G-code,
 * ordering straight cut lines and then part contours by a nearest-endpoint search, and prints one
 * layout per page. The RefreshPreview flag, SelectedPartIndex and the static pens and brushes
 * built in the constructor are shared by the paint, selection and export handlers, and projects
 * are saved and reopened with binary serialization.
 */
using System;
using MidaRo;
using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Drawing.Imaging;
using SCAM.GC.Properties;
using System.Drawing.Printing;

namespace SCAM.GC
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Height used for the Z words in the G-code export. When it is greater than zero, each
        /// rapid move is preceded by a lift to this height and each cut by G0Z0. At zero, no Z
        /// words are written.
        /// </summary>
        public static float ZUp = 0;
        public static float ZDown = 0;
        /// <summary>
        /// Set by the constructor to the instance being built, so after several constructions it
        /// points at the latest form.
        /// </summary>
        public static MainForm Static = null;
        /// <summary>
        /// Pens for dimension arrows. The constructor gives them arrow-anchor caps and a pen
        /// transform of 0.4 by -0.4.
        /// </summary>
        internal static Pen WidthPen = new Pen(Color.Green);
        internal static Pen Radius1Pen = new Pen(Color.Green);
        internal static Pen HeightPen = new Pen(Color.Red);
        internal static Pen Radius2Pen = new Pen(Color.Red);
        /// <summary>
        /// Default colours. The constructor turns them into the static pens and brushes below, and
        /// because Color is a value type, changing one of these fields later does not change a pen
        /// or brush that was already created.
        /// </summary>
        public static Color TextColor = SystemColors.ControlText;
        public static Color CutLineHighlightColor = SystemColors.Highlight;
        public static Color BorderColor = SystemColors.ActiveBorder;
        public static Color BackGroundColor = SystemColors.Window;
        public static Color PartColor = Color.FromArgb(152, 204, 253);
        public static Color PartHighlightColor = SystemColors.Highlight;
        public static Color CutLineColor = SystemColors.HighlightText;
        public static Color GlassColor = Color.FromArgb(111, 170, 226);
        /// <summary>
        /// The values are distinct powers of two, which lets SetList2Project test several kinds at
        /// once with a bit mask (Circle | Ellipse | Arc | DXF).
        /// </summary>
        public enum PartType { None = 0, Rectangle = 1, Circle = 2, Ellipse = 4, Polygon = 8, Arc = 16, DXF = 256 }
        /// <summary>
        /// Each value is used as a right-shift count on the panel width, so One, Two and Four give
        /// 1, 2 and 4 preview columns.
        /// </summary>
        private enum PreviewStyles { One = 0, Two = 1, Four = 2 }
        /// <summary>
        /// Matches Setting.Unit. At 0 grid values are already millimetres; at any other value they
        /// are multiplied by 10 going into the project and by 0.1 coming back.
        /// </summary>
        public enum Units { mm = 0, cm = 1 }
        #region Variables
        /// <summary>
        /// Pixel gap used for the form padding, the splitter widths and the margins around every
        /// preview and its caption.
        /// </summary>
        private const int Space = 8;
        /// <summary>
        /// Rebuilt from both grids by SetList2Project before each nesting run and each save, and
        /// replaced outright when a file is opened.
        /// </summary>
        private Project PRJ;
        /// <summary>
        /// Holds the layouts from the last nesting run. ResetNestedList clears it whenever the
        /// sheet rows change.
        /// </summary>
        private Nesting NST;
        /// <summary>
        /// Registry subkey chosen in the constructor, either under the key passed in or under the
        /// current user hive.
        /// </summary>
        private Microsoft.Win32.RegistryKey SC;
        private Microsoft.Win32.RegistryKey Brineto = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\BrinetoCAM-Pro");
        /// <summary>
        /// A single DXF interpreter that is reused for every DXF import.
        /// </summary>
        private MidaRo.Interpreter DXF = new MidaRo.Interpreter();
        internal Settings Setting = Settings.Default;
        public Property Property = new Property();
        /// <summary>
        /// Text layouts whose alignments the constructor sets: SFM and SFText centre in both
        /// directions, SFText is used for part labels, SFBM is bottom-centred for layout captions,
        /// SFBL is bottom-left and SFL is left-aligned and vertically centred.
        /// </summary>
        private StringFormat SFM = new StringFormat(StringFormatFlags.NoWrap);
        private StringFormat SFText = new StringFormat(StringFormatFlags.FitBlackBox);
        private StringFormat SFL = new StringFormat(StringFormatFlags.NoWrap);
        private StringFormat SFBM = new StringFormat(StringFormatFlags.NoWrap);
        private StringFormat SFBL = new StringFormat(StringFormatFlags.NoWrap);
        /// <summary>
        /// Row index in ShapeList, which is the same as the index in PRJ.Shapes, of the highlighted
        /// part. -1 means no part is highlighted, and cut parts with this SourceIndex are drawn
        /// with PartHighlightBrush.
        /// </summary>
        private int SelectedPartIndex = -1;
        /// <summary>
        /// Index of the next layout to print. PrinterDocument_PrintPage advances it on each page
        /// and returns it to 0 after the last layout.
        /// </summary>
        private int PrinterLayoutIndex;
        private SettingForm SForm;
        /// <summary>
        /// Path of the last saved or opened project, or null for a new one. Save acts only when
        /// this file exists.
        /// </summary>
        private string CFileName;
        /// <summary>
        /// Set only when the constructor receives a RegistryKey.
        /// </summary>
        private bool Legal;
        /// <summary>
        /// Set once in MainForm_Load from the form Tag, to 0, 1 or 2. A value of 1 enables the
        /// extra part kinds and makes export write every layout and every copy. Any non-zero value
        /// enables export and print after a successful nesting run.
        /// </summary>
        private int Legal3;
        public static Pen TextPen;
        public static Brush TextBrush;
        public static Pen CutLineHighlightPen;
        public static Brush HighLightBrush;
        public static Pen BorderPen;
        public static Brush BackGroundBrush;
        public static Brush PartBrush;
        public static Brush PartHighlightBrush;
        public static Pen CutLinePen;
        public static Brush GlassBrush;
        private bool RegisterDone;
        /// <summary>
        /// Gate for preview painting and for the selection handlers. Code that changes grid
        /// selection or rebuilds previews clears it first, so the SelectionChanged and Paint
        /// handlers return at once instead of acting on half-updated state.
        /// </summary>
        private bool RefreshPreview;
        /// <summary>
        /// True while a nesting run is in progress. A further compile click during the run turns
        /// into a stop request instead of a new run.
        /// </summary>
        private bool Inside;
        #endregion
        #region Sizes
        /// <summary>
        /// Size shared by every preview box, derived from the panel width, the preview style and
        /// the largest sheet's aspect ratio.
        /// </summary>
        private Size LayoutSize;
        private bool FileChanged;
        /// <summary>
        /// Stop flag polled by the nesting run through NST_DoStop. It is set by the Esc key or by
        /// clicking compile again during a run.
        /// </summary>
        private bool Escape;
        /// <summary>
        /// Rotating start position for the search in ShapeList_SelectionChanged, so that repeatedly
        /// selecting the same part moves to the next preview that contains it.
        /// </summary>
        private int LastViewIndex;
        #endregion
        /// <summary>
        /// Object decides where settings live: a RegistryKey argument gets a subkey under it and
        /// sets Legal, and anything else, including null, uses a subkey of the current user hive.
        /// </summary>
        public MainForm(object Object)
        {
            InitializeComponent();
            Static = this;
            // GetType() is compared for the exact type, so only a RegistryKey instance itself
            // takes this branch.
            if (Object != null && Object.GetType() == typeof(Microsoft.Win32.RegistryKey))
            {
                SC = ((Microsoft.Win32.RegistryKey)(Object)).CreateSubKey("SimpleCAM");
                Legal = true;
            }
            else SC = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\SimpleCAM");

            SFM.Alignment = StringAlignment.Center;
            SFM.LineAlignment = StringAlignment.Center;
            SFText.Alignment = StringAlignment.Center;
            SFText.LineAlignment = StringAlignment.Center;

            SFBM.Alignment = StringAlignment.Center;
            SFBM.LineAlignment = StringAlignment.Far;

            SFBL.Alignment = StringAlignment.Near;
            SFBL.LineAlignment = StringAlignment.Far;

            SFL.Alignment = StringAlignment.Near;
            SFL.LineAlignment = StringAlignment.Center;

            // A width of 0 makes GDI+ draw one-pixel lines whatever the world transform is, which
            // keeps outlines thin inside the scaled sheet coordinates used by DrawLayout.
            TextPen = new Pen(TextColor, 0);
            TextBrush = new SolidBrush(TextColor);

            CutLineHighlightPen = new Pen(CutLineHighlightColor, 0);
            HighLightBrush = new SolidBrush(CutLineHighlightColor);

            BorderPen = new Pen(BorderColor, 0);

            BackGroundBrush = new SolidBrush(BackGroundColor);

            GlassBrush = new SolidBrush(GlassColor);

            PartBrush = new SolidBrush(PartColor);
            PartHighlightBrush = new SolidBrush(PartHighlightColor);

            CutLinePen = new Pen(CutLineColor, 0);

            ChangeUnit();

            SetPreviewStyles();
            SetTextStyles();
            SetSheetListColumns();
            PRJ = new Project();
            // NST must exist before SetCutDirection runs below, because that method writes
            // NST.CutDirection.
            NST = new Nesting();
            // The nesting run calls DoStop to ask whether to stop, and NST_DoStop answers with the
            // Escape flag.
            NST.DoStop += NST_DoStop;

            ProjectToolBar.Font = RightStatus.Font = LeftStatus.Font = NestingToolBar.Font = Font;
            LeftSplit.SplitterWidth = MainSplit.SplitterWidth = Space;
            Padding = new Padding(Space, 0, Space, Space);

            // Rows take the grid's default cell style, and the thumbnail and index columns are
            // centred.
            SheetList.RowsDefaultCellStyle = SheetList.DefaultCellStyle;
            SheetList.Columns["SThumbnail"].CellTemplate.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            SheetList.Columns["SIndex"].CellTemplate.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            ShapeList.RowsDefaultCellStyle = ShapeList.DefaultCellStyle;
            ShapeList.Columns["PThumbnail"].CellTemplate.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            ShapeList.Columns["PIndex"].CellTemplate.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            // A single settings dialog is created here and shown again on each options click.
            SForm = new SettingForm(this);

            NestingToolBarVelocity.Text = Property.CutVelocity.ToString();
            // Preselects the most recently used file in the open dialog, as long as that file
            // still exists.
            if (Setting.RecentFile != null && Setting.RecentFile.Length > 0 && File.Exists(Setting.RecentFile))
            {
                OpenFileDialog.InitialDirectory = Path.GetFullPath(Setting.RecentFile);
                OpenFileDialog.FileName = Path.GetFileName(Setting.RecentFile);
            }

            // The arrow pens get caps at the ends that mark dimensions, and a pen transform that
            // thins and flips their stroke to suit the Y-up drawing space.
            WidthPen.StartCap = WidthPen.EndCap = System.Drawing.Drawing2D.LineCap.ArrowAnchor;
            WidthPen.ScaleTransform(0.4f, -0.4f);
            Radius1Pen.EndCap = System.Drawing.Drawing2D.LineCap.ArrowAnchor;
            Radius1Pen.ScaleTransform(0.4f, -0.4f);

            Radius2Pen.EndCap = System.Drawing.Drawing2D.LineCap.ArrowAnchor;
            Radius2Pen.ScaleTransform(0.4f, -0.4f);

            HeightPen.StartCap = HeightPen.EndCap = System.Drawing.Drawing2D.LineCap.ArrowAnchor;
            HeightPen.ScaleTransform(0.4f, -0.4f);



            // These calls bring the toolbar check marks into line with the saved settings.
            // SetCutDirection also pushes the arrange direction into NST.
            SetCutDirection();
            SetTextView();
            NestingToolBarRotation.Checked = Setting.ShapeRotation;
        }
        private void MainForm_Load(object sender, EventArgs e)
        {
            // Bounds are applied before the maximized state, so restoring from maximized returns
            // to the saved normal bounds.
            this.Bounds = new Rectangle(Setting.MainFormLocation, Setting.MainFormSize);
            if (Setting.MainFormMaximized)
                WindowState = FormWindowState.Maximized;
            MainSplit.SplitterDistance = Setting.MainSplit;
            LeftSplit.SplitterDistance = Setting.LeftSplit;

            // When Legal, a leading "$" is removed from Tag before the comparison below.
            if (Legal && Tag != null && ((string)Tag).StartsWith("$")) Tag = ((string)Tag).Substring(1);
            // Runs only while Legal3 is still 0. Tag is compared with fixed literals: one sets
            // Legal3 to 1 and RegisterDone, two others set Legal3 to 2, and any other value leaves
            // it at 0.
            if (!RegisterDone && Legal3 == 0 && Legal && Tag != null)
            {
                if ((string)Tag == " 55501234 ")
                {
                    Legal3 = 1;
                    RegisterDone = true;

                }
                else if ((string)Tag == " Simulation ") Legal3 = 2;
                else if ((string)Tag == " 09125550100 ") Legal3 = 2;
            }
            // Polygon, arc and DXF parts can be added only when Legal is set and Legal3 is 1.
            DTBAddPolygon.Enabled = DTBAddArc.Enabled = DTBAddDXF.Enabled = Legal && Legal3 == 1;

            SetRightStatus();
            // The print, preview and page-setup dialogs share one PrintDocument, so page setup
            // changes apply to both printing and preview.
            PrinterDialog.Document = PrinterDocument;
            PrinterPreview.Document = PrinterDocument;
            PrinterPageSetup.Document = PrinterDocument;
            PrinterPageSetup.PageSettings.Landscape = Setting.PrinterLandscape;
            PrinterPageSetup.PageSettings.Margins = new Margins(Setting.PrinterMarginL, Setting.PrinterMarginR, Setting.PrinterMarginT, Setting.PrinterMarginB);
            // The saved printer is restored only if it is still installed; otherwise the default
            // printer stays selected.
            foreach (string S in System.Drawing.Printing.PrinterSettings.InstalledPrinters)
                if (Setting.PrinterName == S)
                {
                    PrinterPageSetup.PrinterSettings.PrinterName = S;
                    break;
                }
            // Paper is matched by name against the sizes of the printer chosen above, so the
            // printer has to be set first.
            foreach (System.Drawing.Printing.PaperSize PS in PrinterPageSetup.PrinterSettings.PaperSizes)
                if (PS.PaperName == Setting.PrinterPaper)
                {
                    PrinterPageSetup.PageSettings.PaperSize = PS;
                    break;
                }
        }
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            Setting.MainFormMaximized = WindowState == FormWindowState.Maximized;
            // Location and size are saved only in the normal state, so the bounds of a maximized
            // or minimized window do not replace the restore bounds.
            if (WindowState == FormWindowState.Normal)
            {
                Setting.MainFormLocation = Location;
                Setting.MainFormSize = Size;
            }
            Setting.MainSplit = MainSplit.SplitterDistance;
            Setting.LeftSplit = LeftSplit.SplitterDistance;
            // A session that never saved or opened a file keeps the previous RecentFile.
            if (CFileName != null) Setting.RecentFile = CFileName;
            Setting.PrinterPaper = PrinterPageSetup.PageSettings.PaperSize.PaperName;
            Setting.PrinterLandscape = PrinterPageSetup.PageSettings.Landscape;
            Setting.PrinterMarginL = PrinterPageSetup.PageSettings.Margins.Left;
            Setting.PrinterMarginR = PrinterPageSetup.PageSettings.Margins.Right;
            Setting.PrinterMarginT = PrinterPageSetup.PageSettings.Margins.Top;
            Setting.PrinterMarginB = PrinterPageSetup.PageSettings.Margins.Bottom;
            Setting.PrinterName = PrinterPageSetup.PrinterSettings.PrinterName;
            Setting.Save();
        }
        /// <summary>
        /// Shows either the single trim column or the four per-side trim columns, and shows the
        /// pressure and stock columns only when the options enable them.
        /// </summary>
        private void SetSheetListColumns()
        {
            SheetList.Columns["STrim"].Visible = !Property.Different4SideTrim;
            SheetList.Columns["STrimL"].Visible = Property.Different4SideTrim;
            SheetList.Columns["STrimR"].Visible = Property.Different4SideTrim;
            SheetList.Columns["STrimT"].Visible = Property.Different4SideTrim;
            SheetList.Columns["STrimB"].Visible = Property.Different4SideTrim;
            SheetList.Columns["SPressure"].Visible = Property.PressureEnabled;
            SheetList.Columns["SStock"].Visible = Property.StockEnabled;
            SheetList.Refresh();
        }
        /// <summary>
        /// Pumps the message queue so the Esc key and a second compile click can be handled while
        /// nesting runs, then returns the stop flag.
        /// </summary>
        private bool NST_DoStop()
        {
            Application.DoEvents();
            return Escape;
        }
        #region PartList
        #region SheetList
        /// <summary>
        /// Any new sheet row makes the current layouts out of date, so they are discarded.
        /// </summary>
        private void SheetList_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            CheckProjectToolBar();
            CheckNestingToolBar();
            ResetNestedList();
            FileChanged = true;
        }
        private void SheetList_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            SetLeftStatusSheet();
        }
        private void SheetList_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            // Renumbers column 0 from the removed position. For example, removing the second of
            // five rows renumbers the rows now at indexes 1 to 3 as 2 to 4.
            for (int R = e.RowIndex; R < SheetList.Rows.Count; R++)
                SheetList.Rows[R].Cells[0].Value = R + 1;
            CheckProjectToolBar();
            CheckNestingToolBar();
            ResetNestedList();
            SetLeftStatusSheet();
            FileChanged = true;
        }
        private void SheetList_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            CheckProjectToolBar();
        }
        #endregion
        #region PartList
        private void PartList_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            // Rounds the new row's values, sets its index and redraws its thumbnail.
            RefereshShapeRow(e.RowIndex);
            CheckProjectToolBar();
            CheckNestingToolBar();
            FileChanged = true;
        }
        private void SetLeftStatusPart()
        {
            // Sums the PCount cells. Empty or non-integer text, such as "2.5", counts as 0 through
            // GetIValue.
            int Count = 0;
            for (int i = 0; i < ShapeList.Rows.Count; i++)
                Count += GetIValue(ShapeList.Rows[i].Cells["PCount"].Value);
            LeftStatusPartCount.Text = "Part Count: " + Count;


        }   
        private void SetLeftStatusSheet()
        {
            int Count = 0;
            // Same sum over the SCount cells of the sheet grid.
            for (int i = 0; i < SheetList.Rows.Count; i++)
                Count += GetIValue(SheetList.Rows[i].Cells["SCount"].Value);
            LeftStatusSheetCount.Text = "Sheet Count: " + Count;


        }
        /// <summary>
        /// After an edit is committed the row is normalised again and the part total is recomputed.
        /// </summary>
        private void PartList_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            RefereshShapeRow(e.RowIndex);
            SetLeftStatusPart();
        }
        private void PartList_RowValidated(object sender, DataGridViewCellEventArgs e)
        {
            RefereshShapeRow(e.RowIndex);
        }
        private void PartList_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            // Renumbers column 0 of the rows that follow the removed one, in the same way as the
            // sheet grid.
            for (int R = e.RowIndex; R < ShapeList.Rows.Count; R++)
                ShapeList.Rows[R].Cells[0].Value = R + 1;
            CheckProjectToolBar();
            CheckNestingToolBar();
            SetLeftStatusPart();
            FileChanged = true;
        }
        private void PartList_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            CheckProjectToolBar();
        }
        #endregion
        /// <summary>
        /// Clears only the project object. The grid rows are left as they are.
        /// </summary>
        private void PartToolBarNew_Click(object sender, EventArgs e) { PRJ.Clear(); }
        /// <summary>
        /// The delete button follows the focused grid and is enabled only if that grid has rows.
        /// When neither grid has focus it is disabled.
        /// </summary>
        private void CheckProjectToolBar()
        {
            if (SheetList.Focused)
                DTBDelete.Enabled = SheetList.Rows.Count > 0;
            else if (ShapeList.Focused)
                DTBDelete.Enabled = ShapeList.Rows.Count > 0;
            else DTBDelete.Enabled = false;
        }
        private void CheckNestingToolBar()
        {
            // Nesting needs at least one sheet row and one part row.
            NestingToolBarCompile.Enabled = SheetList.Rows.Count > 0 & ShapeList.Rows.Count > 0;
        }
        #endregion
        private void SheetToolBarFileNew_Click(object sender, EventArgs e)
        {
            // Resets the project, the layouts and both grids, and forgets the file name so the
            // next save has to go through Save As.
            FileChanged = false;
            PRJ.Clear();
            NST.Clear();
            SheetList.Rows.Clear();
            ShapeList.Rows.Clear();

            SetLeftStatusPart();
            SetRightStatus();
            CFileName = null;
        }
        private void ResetNestedList()
        {
            // Returns without effect while NST is still null, that is, before the constructor has
            // created it.
            if (NST == null) return;
            NST.Clear();
            FlowPanel.Controls.Clear();

            // Export, print and the velocity box stay disabled until the next successful nesting
            // run enables them again.
            NestingToolbarPrint.Enabled = NestingToolBarExport.Enabled = NestingToolBarVL.Enabled = NestingToolBarVelocity.Enabled = false;
        }
        private void SetRightStatus()
        {
            // With no layouts yet, the labels are shown without numbers.
            if (NST.Layouts == null)
            {
                RightStatusSheetCount.Text = "Sheet Count: ";
                RightStatusPartCount.Text = "Part Count: ";
                RightStatusCutLength.Text = "Cut Length ";
            }
            else
            {
                RightStatusSheetCount.Text = "Sheet Count: " + NST.TotalSheetCount;
                double Length = 0;
                // Adds the Euclidean length of every straight cut line in each layout, counted
                // once per layout, and shows it in metres. Lines of 1200 and 800 give "Cut Length
                // 2.0 m". Part contours are not included.
                foreach (var L in NST.Layouts)
                {
                    double L1 = 0;
                    foreach (var CL in L.CutLines)
                        L1 += GetLength(CL.P1, CL.P2);
                    Length += L1;
                }
                RightStatusPartCount.Text = "Part Count: " + NST.TotalPartCount;
                RightStatusCutLength.Text = "Cut Length " + ((Length) / 1000).ToString("0.0") + " m";
            }
        }
        private void NestingToolBarCompile_Click(object sender, EventArgs e)
        {

            // A click during a run only requests a stop. NST sees Escape on its next DoStop poll,
            // and the run that is in progress finishes the rest of this method.
            if (Inside)
            {
                Escape = true;
                Inside = false;

                return;
            }
            Cursor = Cursors.WaitCursor;
            // Commits any cell still being edited, so SetList2Project reads the values the user
            // typed.
            SheetList.EndEdit();
            ShapeList.EndEdit();
            NestingToolBarCompile.Image = Resources.Stop;

            NestingToolbarPrint.Enabled = NestingToolBarExport.Enabled = NestingToolBarVL.Enabled = NestingToolBarVelocity.Enabled = false;
            Inside = true;
            Escape = false;
            ResetNestedList();
            // Lets the emptied preview panel and the stop icon repaint before the long nesting
            // call.
            Application.DoEvents();
            SetList2Project();

            NST.MinWasteSize = Setting.MinWasteSize;
            NST.SafeMargin = Setting.SafeMargin;
            // Returns null or an empty string on success, and otherwise a message.
            var ER = NST.Nest(PRJ, (Nesting.LayoutDirections)Property.LayoutDirection);
            if (ER != null && ER.Length > 0)
            {
                // The message is reduced to letters and digits so it can be matched whatever its
                // spacing and punctuation. Known messages are reworded and any other text is shown
                // unchanged.
                List<char> Chs = new List<char>();
                for (int I = 0; I < ER.Length; I++)
                    if (char.IsLetterOrDigit(ER[I]))
                        Chs.Add(ER[I]);
                string S = new string(Chs.ToArray());
                switch (S)
                {

                    case "TherearenotenoughstockstocutallpartsAddmorestocksoruseincompleteoptimization":
                    case "TherearenotenoughstockstocutallpartsAddmorestocksorrelaxtheminwastepartsizerestriction":
                        ER = "There are not enough Sheets to cut all Parts.";
                        break;
                    case "Partcannotbeplacedbecauseitexceedsthestocksize":
                        ER = "Part can not be placed because it exceeds the Sheet size";
                        break;
                }

                MessageBox.Show(ER, "Brineto SimpleCAM", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
            else
            {
                RefreshPreview = false;
                // The shift takes effect after the subtraction. For example, with a client width
                // of 808 and style 1, W = (800 >> 1) - 8 = 392. For a largest sheet of 3000 by
                // 1500 and a font height of 13, H = 376 * 1500 / 3000 + 13 + 24 = 225.
                int W = (FlowPanel.ClientSize.Width - Space >> Setting.PreviewStyle) - Space;
                int H = Convert.ToInt32((W - 2 * Space) * NST.MaxSheetSize.Height / NST.MaxSheetSize.Width) + Font.Height + 3 * Space;
                LayoutSize = new Size(W, H);
                for (int I = 0; I < NST.Layouts.Length; I++)
                {
                    Nesting.Layout L = NST.Layouts[I];
                    // The Tag carries the layout, which the paint and mouse handlers read back.
                    PictureBox PB = new PictureBox
                    {
                        BackColor = BackGroundColor,
                        Tag = L,
                        Margin = new Padding(Space, 0, 0, Space),
                        Size = LayoutSize
                    };
                    PB.Paint += Preview_Paint;
                    PB.MouseClick += PB_MouseClick;
                    PB.MouseDoubleClick += PB_MouseDoubleClick;
                    FlowPanel.Controls.Add(PB);
                }
                FlowPanel.ScrollControlIntoView(FlowPanel.Controls[FlowPanel.Controls.Count - 1]);
                // Painting is turned back on only after every box has been added, so none is drawn
                // while the list is still being built.
                RefreshPreview = true;
                // Export, print and velocity are enabled only when Legal3 is non-zero.
                NestingToolBarExport.Enabled = NestingToolBarVL.Enabled = NestingToolBarVelocity.Enabled = NestingToolbarPrint.Enabled = Legal3 != 0;

            }
            SetRightStatus();
            NestingToolBarCompile.Image = Resources.Run;
            Inside = false;
            Cursor = Cursors.Default;
        }
        private void PB_MouseClick(object sender, MouseEventArgs e)
        {
            // The flag is cleared while the grids are reselected, so their SelectionChanged
            // handlers do not fight this handler.
            if (!RefreshPreview) return;
            RefreshPreview = false;
            PictureBox PB = (PictureBox)sender;
            Nesting.Layout L = (Nesting.Layout)PB.Tag;
            for (int I = 0; I < NST.Layouts.Length; I++)
                NST.Layouts[I].Selected = NST.Layouts[I].SheetIndex == L.SheetIndex;
            foreach (DataGridViewRow DVR in SheetList.Rows)
                DVR.Selected = false;
            SheetList.Rows[L.SheetIndex].Selected = true;
            SheetList.FirstDisplayedScrollingRowIndex = L.SheetIndex;
            // Converts the click to sheet coordinates with the origin at the sheet's bottom-left
            // corner, which is Space from the left and a font height plus two Spaces above the
            // bottom, and with Y pointing up. For a box 392 wide and a largest sheet width of
            // 3000, Scale is about 7.98, so x = 100 becomes about 734. The scale uses the width
            // only, which matches DrawLayout because preview heights are derived from the width.
            PointF P = new PointF(e.Location.X - Space, PB.Height - Font.Height - 2 * Space - e.Location.Y);
            float Scale = NST.MaxSheetSize.Width / (PB.Width - 2 * Space);
            P = new PointF(P.X * Scale, P.Y * Scale);
            SelectedPartIndex = -1;
            // The first part whose bounding rectangle contains the point is selected, and its row
            // in the part grid is selected and scrolled into view.
            foreach (var CP in L.CutParts)
                if (new RectangleF(CP.Location, CP.Size).Contains(P))
                {
                    SelectedPartIndex = CP.SourceIndex;
                    foreach (DataGridViewRow DVR in ShapeList.Rows)
                        DVR.Selected = false;
                    ShapeList.Rows[CP.SourceIndex].Selected = true;
                    ShapeList.FirstDisplayedScrollingRowIndex = CP.SourceIndex;

                    break;
                }
            if (SelectedPartIndex < 0) ShapeList.ClearSelection();
            RefreshPreview = true;
            FlowPanel.Refresh();
        }
        /// <summary>
        /// Tries to move the double-clicked part onto the last layout by nesting that layout again
        /// with the part added. This happens only when the last layout is used for a single sheet.
        /// </summary>
        private void PB_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (!RefreshPreview) return;
            RefreshPreview = false;
            PictureBox PB = (PictureBox)sender;
            Nesting.Layout Layout = (Nesting.Layout)PB.Tag;
            PointF P = new PointF(e.Location.X - Space, PB.Height - Font.Height - 2 * Space - e.Location.Y);
            float Scale = NST.MaxSheetSize.Width / (PB.Width - 2 * Space);
            P = new PointF(P.X * Scale, P.Y * Scale);

            foreach (var CP in Layout.CutParts)
            {
                if (new RectangleF(CP.Location, CP.Size).Contains(P))
                {
                    Nesting.Layout NL = NST.Layouts[NST.Layouts.Length - 1];
                    if (NL.Count > 1)
                    {
                        MessageBox.Show("aaa");
                        RefreshPreview = true;
                        return;
                    }
                    Project New = new Project();
                    Nesting.Layout BL = NST.Layouts[NST.Layouts.Length - 1];
                    // Builds a small project with one copy of the last layout's sheet, one extra
                    // copy of the clicked part and the parts already on that layout. For example,
                    // if the clicked part has index 2 and the layout holds parts 3, 3 and 5, Dic
                    // becomes {2:1, 3:2, 5:1}.
                    New.Sheets.Add(PRJ.Sheets[BL.SheetIndex].Clone());
                    New.Sheets[0].Count = 1;

                    Dictionary<int, int> Dic = new Dictionary<int, int> { { CP.SourceIndex, 1 } };
                    foreach (Nesting.CutPart CT in BL.CutParts)
                        if (Dic.TryGetValue(CT.SourceIndex, out var T))
                            Dic[CT.SourceIndex] = T + 1;
                        else Dic.Add(CT.SourceIndex, 1);
                    // New.Shapes is filled in Dic's enumeration order, so shape i of New
                    // corresponds to the i-th key of Dic.
                    foreach (var V in Dic)
                    {
                        Part New2 = PRJ.Shapes[V.Key].Clone();
                        New2.Count = V.Value;
                        New.Shapes.Add(New2);
                    }
                    Nesting Nest = new Nesting();
                    var ER = Nest.Nest(New, (Nesting.LayoutDirections)Property.LayoutDirection);
                    if (ER == null)
                    {
                        BL = Nest.Layouts[0];
                        NL.CutLines = BL.CutLines;
                        NL.CutParts = BL.CutParts;
                        // KV enumerates Dic in that same order, which maps each new SourceIndex
                        // back to the original part index. In the example above, 0, 1 and 2 become
                        // 2, 3 and 5.
                        var KV = Dic.ToArray();
                        foreach (var C in NL.CutParts)
                            C.SourceIndex = KV[C.SourceIndex].Key;
                        // The last preview box is retagged with the new layout and redrawn, and
                        // the part is removed from the layout that was clicked.
                        var CC = FlowPanel.Controls[FlowPanel.Controls.Count - 1];
                        CC.Tag = Nest.Layouts[0];
                        CC.Invalidate();
                        Layout.CutParts.Remove(CP);
                        break;
                    }
                    else
                    {
                        MessageBox.Show("aaa");
                        RefreshPreview = true;
                        return;
                    }
                }
            }
            RefreshPreview = true;
            FlowPanel.Refresh();
        }
        /// <summary>
        /// True when the segment's endpoints each lie within 0.1 of PS and PE, in either order. For
        /// example, (0,0)-(10,0) matches PS = (10,0.05) and PE = (0,0).
        /// </summary>
        private bool Same(Nesting.CutLine CL, PointF PS, PointF PE)
        {
            if (GetLength(CL.P1, PS) < 0.1f && GetLength(CL.P2, PE) < 0.1f)
                return true;
            if (GetLength(CL.P2, PS) < 0.1f && GetLength(CL.P1, PE) < 0.1f)
                return true;
            return false;
        }
        private void Preview_Paint(object sender, PaintEventArgs e)
        {
            // Skipped while previews are being rebuilt or the selection is changing.
            if (!RefreshPreview) return;
            PictureBox PB = (PictureBox)sender;
            DrawLayout(e.Graphics, (Nesting.Layout)PB.Tag, PB.ClientSize, false);
        }
        private void DrawLayout(Graphics G, Nesting.Layout Layout, Size Size, bool Print)
        {
            // The incoming transform is saved so the caption can be drawn in pixel space after the
            // sheet drawing.
            System.Drawing.Drawing2D.Matrix M0 = G.Transform;

            // Moves the origin to the bottom-left of the sheet area and flips Y. The scale fits
            // the largest sheet into the box. For a 392 by 225 box, a font height of 13 and a
            // largest sheet of 3000 by 1500, it is min(376/3000, 188/1500), about 0.125.
            G.TranslateTransform(Space, Size.Height - Font.Height - 2 * Space);

            float Scale = Math.Min((Size.Width - 2 * Space) / NST.MaxSheetSize.Width, (Size.Height - Font.Height - 3 * Space) / NST.MaxSheetSize.Height);
            G.ScaleTransform(Scale, -Scale);
            // When printing, the layout is centred horizontally in the usable width and outlined
            // with a dotted line. On screen it is filled with the glass colour.
            if (Print)
            {
                G.TranslateTransform(((Size.Width - 2 * Space) / Scale - Layout.Width) / 2, 0);
                Pen P = new Pen(Color.Black) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dot };
                G.DrawRectangle(P, 0, 0, Layout.Width, Layout.Height);
            }
            else G.FillRectangle(GlassBrush, 0, 0, Layout.Width, Layout.Height);

            DrawLayoutImage(G, Layout, Print);
            G.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;


            string S;
            // The caption uses IndexText without its first character, then the dimensions, then
            // the description if there is one.
            S = "Layout " + Layout.IndexText.Substring(1) + " - " + Layout.DimText;
            if (Layout.DescriptionText.Length > 0) S += " - " + Layout.DescriptionText;
            // A selected layout on screen gets a highlight outline around the sheet, in sheet
            // units, and another around the whole box, and its caption uses the highlight colour.
            if (!Print && Layout.Selected)
            {
                G.DrawRectangle(new Pen(SystemColors.Highlight, 0), 0, 0, Layout.Width - 0, Layout.Height - 0);
                G.Transform = M0;
                G.DrawString(S, Font, HighLightBrush,
                    new Rectangle(Space, 0, Size.Width - 2 * Space, Size.Height - Space), SFBM);
                G.DrawRectangle(CutLineHighlightPen, 0, 0, Size.Width - 1, Size.Height - 1);
            }
            else
            {
                G.Transform = M0;
                G.DrawString(S, Font, TextBrush,
                    new Rectangle(Space, 0, Size.Width - 2 * Space, Size.Height - Space), SFBM);
            }
        }
        /// <summary>
        /// Both branches first label the leftover rectangles and then draw every placed part and
        /// finally the cut lines, so lines lie on top. Parts are positioned by moving to their
        /// centre and turning by -90 degrees when Rotated.
        /// </summary>
        private void DrawLayoutImage(Graphics G, Nesting.Layout Leyout, bool Print = false)
        {
            if (Print)
            {
                System.Drawing.Font f = Property.LayoutFont;
                // Elements[0] is the current X scale, so dividing gives the font size in sheet
                // units. Labels then appear at about the configured size in pixels.
                float BaseFontSize = f.Size / G.Transform.Elements[0];

                foreach (var RF in Leyout.WastedParts)
                    DrawFontWasted(G, RF, f, BaseFontSize);

                foreach (var CP in Leyout.CutParts)
                {
                    // Cut parts with a negative SourceIndex have no source row and are skipped.
                    if (CP.SourceIndex < 0) continue;
                    var P = PRJ.Shapes[CP.SourceIndex];
                    var B = SelectedPartIndex == CP.SourceIndex ? PartHighlightBrush : PartBrush;


                    // For printing, a part with no outline points is skipped. Otherwise only its
                    // inner lines and its label are drawn, in black.
                    if (P.Points == null) continue;
                    System.Drawing.Drawing2D.Matrix M1 = G.Transform;
                    G.TranslateTransform(CP.Location.X + (CP.Size.Width) * 0.5f, CP.Location.Y + (CP.Size.Height) * 0.5f);
                    if (CP.Rotated) G.RotateTransform(-90);
                    if (P.SPP != null)
                        foreach (var P1 in P.SPP)
                        {
                            G.DrawLines(Pens.Black, P1);
                        }
                    // The rotation is undone and Y is flipped back before the label is drawn, so
                    // text stays upright in both orientations.
                    if (CP.Rotated) G.RotateTransform(90);

                    G.ScaleTransform(1, -1);
                    DrawFont(G, CP, f, BaseFontSize, Print);

                    G.Transform = M1;

                }
                foreach (var CL in Leyout.CutLines)
                {
                    G.DrawLine(Pens.Black, CL.P1, CL.P2);
                }
            }
            else
            {
                G.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                G.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

                System.Drawing.Font f = Property.LayoutFont;
                float BaseFontSize = f.Size / G.Transform.Elements[0];

                foreach (var RF in Leyout.WastedParts)
                    DrawFontWasted(G, RF, f, BaseFontSize);

                foreach (var CP in Leyout.CutParts)
                {
                    if (CP.SourceIndex < 0) continue;
                    var P = PRJ.Shapes[CP.SourceIndex];
                    var B = SelectedPartIndex == CP.SourceIndex ? PartHighlightBrush : PartBrush;
                    // A part without outline points is drawn as its bounding rectangle. Otherwise
                    // its outline rings are filled with the alternate rule, so inner rings show as
                    // holes, and its inner lines are drawn on top.
                    if (P.Points == null)
                        G.FillRectangle(B, new RectangleF(CP.Location, CP.Size));
                    else
                    {
                        System.Drawing.Drawing2D.Matrix M1 = G.Transform;
                        G.TranslateTransform(CP.Location.X + (CP.Size.Width) * 0.5f, CP.Location.Y + (CP.Size.Height) * 0.5f);
                        if (CP.Rotated) G.RotateTransform(-90);
                        System.Drawing.Drawing2D.GraphicsPath GP = new System.Drawing.Drawing2D.GraphicsPath(System.Drawing.Drawing2D.FillMode.Alternate);
                        foreach (var P1 in P.PP)
                        {
                            GP.AddPolygon(P1);
                        }
                        G.FillPath(B, GP);

                        if (P.SPP != null)
                            foreach (var P1 in P.SPP)
                            {
                                G.DrawLines(CutLinePen, P1);
                            }
                        if (CP.Rotated) G.RotateTransform(90);

                        G.ScaleTransform(1, -1);
                        DrawFont(G, CP, f, BaseFontSize, Print);

                        G.Transform = M1;
                    }
                }
                G.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;

                foreach (var CL in Leyout.CutLines)
                    G.DrawLine(CutLinePen, CL.P1, CL.P2);
            }
        }
        private void DrawFont(Graphics G, Nesting.CutPart Part, System.Drawing.Font BaseFont, float BaseFontSize, bool Print)
        {
            string S = null;
            // Chooses the label text from the view setting. Any other value leaves S null and
            // draws nothing.
            switch (Property.LayoutTextView)
            {
                case Property.LayoutTextViews.All:
                    S = Part.Text;
                    break;
                case Property.LayoutTextViews.Dimension:
                    S = Part.Dimention;
                    break;
                case Property.LayoutTextViews.Description:
                    S = Part.Description;
                    break;
            }
            if (S != null)
            {
                var SF = G.MeasureString(S, BaseFont);
                RectangleF Rec = new RectangleF(Part.Size.Width * -0.5f, Part.Size.Height * -0.5f, Part.Size.Width, Part.Size.Height);
                // Shrinks the font so the text fits in 90 percent of the part box, and never grows
                // it past BaseFontSize. For example, with a base size of 10 and text twice as wide
                // as the part, Z is 0.9 * 10 * 0.5 = 4.5 unless BaseFontSize is smaller.
                float Z = Math.Min(BaseFontSize, 0.9f * BaseFont.Size * Math.Min(Rec.Height / SF.Height, Rec.Width / SF.Width));
                G.DrawString(
                   S,
                   new System.Drawing.Font(BaseFont.FontFamily, Z),
                   Print ? Brushes.Black : CutLinePen.Brush, Rec, SFText);
            }
        }
        private void DrawFontWasted(Graphics G, RectangleF Rec, System.Drawing.Font BaseFont, float BaseFontSize)
        {
            // Leftover pieces are labelled only when the Dimension bit is set in the view setting.
            // Empty rectangles are skipped.
            if ((Property.LayoutTextView & Property.LayoutTextViews.Dimension) != 0)
            {
                if (Rec.Width <= 0 || Rec.Height <= 0) return;
                // Flips Y locally about the rectangle's top edge and moves the rectangle to Y = 0,
                // so the text is drawn upright inside the same area. The two transforms are undone
                // in reverse order at the end.
                float Z1 = Rec.Y + Rec.Height;
                Rec.Y = 0;
                G.TranslateTransform(0, Z1);
                G.ScaleTransform(1, -1);
                // The label is width by height with at most one decimal. For example, 1234.56 by
                // 80 gives "1234.6×80".
                string X = Rec.Width.ToString("0.#") + "×" + Rec.Height.ToString("0.#");
                var SF = G.MeasureString(X, BaseFont);
                float Z = Math.Min(BaseFontSize, 0.9f * BaseFont.Size * Math.Min(Rec.Height / SF.Height, Rec.Width / SF.Width));
                G.DrawString(
                   X,
                   new System.Drawing.Font(BaseFont.FontFamily, Z),
                   Brushes.Silver, Rec, SFText);
                G.ScaleTransform(1, -1);
                G.TranslateTransform(0, -Z1);

            }
        }
        private void Error(string Error)
        {
            MessageBox.Show(Error);
        }
        #region GetValue
        /// <summary>
        /// Parses the value's text as a float in the current culture. Null or unparsable input
        /// gives 0.
        /// </summary>
        private float GetValue(object Value)
        {
            if (Value != null && float.TryParse(Value.ToString(), out var f)) return f;
            return 0;
        }
        /// <summary>
        /// Integer parse, so "2.5" and empty text both give 0.
        /// </summary>
        private int GetIValue(object Value)
        {
            if (Value != null && int.TryParse(Value.ToString(), out var f)) return f;
            return 0;
        }
        /// <summary>
        /// Returns a float rounded to Decimal places, or, when Decimal is 0 or less, an int from
        /// Convert.ToInt32, which rounds halves to even. "12.345" with 1 gives 12.3, "2.5" with 0
        /// gives 2, and unparsable input gives null, which clears the cell.
        /// </summary>
        private object GetValue(object Value, int Decimal)
        {
            if (Value != null && float.TryParse(Value.ToString(), out var f))
                return Decimal > 0 ? (object)Convert.ToSingle(Math.Round(f, Decimal)) : Convert.ToInt32(f);
            return null;
        }
        /// <summary>
        /// Clamps to the range from Min to Max before rounding. With a range of 0 to 100 and
        /// Decimal 1, "150.26" gives 100 in both the result and FValue. Unparsable input returns
        /// null with FValue 0.
        /// </summary>
        private object GetValue(object Value, float Min, float Max, int Decimal, out float FValue)
        {
            if (Value != null && float.TryParse(Value.ToString(), out float f))
            {
                if (Decimal <= 0) FValue = Convert.ToInt32(Math.Min(Max, Math.Max(Min, f)));
                else FValue = Convert.ToSingle(Math.Round(Math.Min(Max, Math.Max(Min, f)), Decimal));
                return FValue;
            }
            FValue = 0;
            return null;
        }
        #endregion
        #region Refresh
        /// <summary>
        /// Normalises a part row: width and height to one decimal and margin to a whole number. It
        /// then refreshes the index and thumbnail cells, which read those normalised values.
        /// </summary>
        public void RefereshShapeRow(int Index)
        {
            DataGridViewCellCollection Cells = ShapeList.Rows[Index].Cells;

            DataGridViewCell DGC = Cells["PWidth"];
            DGC.Value = GetValue(DGC.Value, 1);

            DGC = Cells["PHeight"];
            DGC.Value = GetValue(DGC.Value, 1);

            DGC = Cells["PMargin"];
            DGC.Value = GetValue(DGC.Value, 0);

            RefreshShapeIndex(Index);
            RefreshPartThumbnail(Index);
        }
        private void RefreshShapeIndex(int Index)
        {
            // Index cells show row positions starting at 1.
            ShapeList.Rows[Index].Cells["PIndex"].Value = Index + 1;
        }
        private void RefreshSheetIndex(int Index)
        {
            SheetList.Rows[Index].Cells["SIndex"].Value = Index + 1;
        }
        /// <summary>
        /// Draws a new bitmap the size of the cell on every call. It stays transparent when the
        /// width or height is not positive.
        /// </summary>
        private void RefreshPartThumbnail(int Index)
        {
            DataGridViewRow DVR = ShapeList.Rows[Index];
            DataGridViewCellCollection Cells = DVR.Cells;
            float Width = GetValue(Cells["PWidth"].Value);
            float Height = GetValue(Cells["PHeight"].Value);
            DataGridViewCell DGCP = Cells["PThumbnail"];
            Size CellSize = DGCP.Size;


            Bitmap B = new Bitmap(CellSize.Width, CellSize.Height, PixelFormat.Format32bppArgb);
            if (Width > 0 && Height > 0)
            {
                // One pixel is kept back from the edges, and the drawing origin is moved to the
                // cell centre.
                CellSize = Size.Subtract(CellSize, new Size(1, 1));

                Graphics G = Graphics.FromImage(B);

                G.TranslateTransform(0.5f * CellSize.Width, 0.5f * CellSize.Height);
                // Tagged rows fill their outline rings, which span one unit in each direction. The
                // scale fits the part's aspect into the cell. For a 39 by 19 cell and a part of
                // 100 by 20, 39 * 20 < 19 * 100, so the X scale is 39 and the Y scale is -7.8.
                if (DVR.Tag != null)
                {
                    System.Drawing.Drawing2D.GraphicsPath GP = new System.Drawing.Drawing2D.GraphicsPath(System.Drawing.Drawing2D.FillMode.Alternate);

                    foreach (var p1 in (PointF[][])((object[])DVR.Tag)[1])
                        GP.AddPolygon(p1);

                    if (CellSize.Width * Height > CellSize.Height * Width)
                        G.ScaleTransform(Width * CellSize.Height / Height, -CellSize.Height);
                    else
                        G.ScaleTransform(CellSize.Width, -Height * CellSize.Width / Width);
                    G.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                    G.FillPath(PartBrush, GP);
                }
                else
                {
                    // An untagged row is drawn as a rectangle with one uniform scale. In the same
                    // case that scale is min(39/100, 19/20) = 0.39.
                    float Z = Math.Min(CellSize.Width / Width, CellSize.Height / Height);
                    G.ScaleTransform(Z, -Z);
                    G.FillRectangle(PartBrush, -0.5f * Width, -0.5f * Height, Width, Height);
                }
            }
            DGCP.Value = B;
        }
        /// <summary>
        /// Draws the sheet as a filled rectangle centred in the cell with its proportions kept. For
        /// a 39 by 19 area and a 3000 by 1500 sheet, 39 * 1500 &gt; 19 * 3000, so the rectangle is
        /// 38 wide, 19 high and starts at x = 0.
        /// </summary>
        private void RefreshSheetThumbnail(int Index)
        {
            var ST = SheetList.Rows[Index];
            DataGridViewCellCollection Cells = ST.Cells;
            float Width = GetValue(Cells["SWidth"].Value);
            float Height = GetValue(Cells["SHeight"].Value);
            DataGridViewCell DGCS = Cells["SThumbnail"];
            Size CellSize = DGCS.Size;
            SizeF R = Width > 0 && Height > 0 ? new SizeF(Width, Height) : default;
            Bitmap B = new Bitmap(CellSize.Width, CellSize.Height, PixelFormat.Format32bppArgb);
            if (R.Width > 0 && R.Height > 0)
            {
                CellSize = Size.Subtract(CellSize, new Size(1, 1));
                Graphics G = Graphics.FromImage(B);
                Rectangle RL;

                if (CellSize.Width * R.Height > CellSize.Height * R.Width)
                {
                    int WI = (int)(CellSize.Height * R.Width / R.Height);
                    RL = new Rectangle((CellSize.Width - WI) >> 1, 0, WI, CellSize.Height);

                }
                else
                {
                    int HI = (int)(CellSize.Width * R.Height / R.Width);
                    RL = new Rectangle(0, (CellSize.Height - HI) >> 1, CellSize.Width, HI);
                }
                G.FillRectangle(PartBrush, RL);
            }
            DGCS.Value = B;
        }
        #endregion
        #region ToolBar
        #region File
        private void SheetToolBarFileSave_Click(object sender, EventArgs e)
        {
            // Writes only when the current file still exists. Otherwise the user has to use Save
            // As.
            if (File.Exists(CFileName))
                DoSaveFile(CFileName);
        }
        private void SheetToolBarFileSaveAs_Click(object sender, EventArgs e)
        {
            if (SaveFile.ShowDialog() == DialogResult.OK)
                DoSaveFile(SaveFile.FileName);
        }
        private void DoSaveFile(string FileName)
        {
            try
            {
                // The project is rebuilt from the grids first, so the file matches what is on
                // screen.
                SetList2Project();
                BinaryFormatter BF = new BinaryFormatter();
                // Serializing into memory before writing means an error during serialization
                // leaves the existing file untouched.
                using (var Stream = new MemoryStream())
                {
                    BF.Serialize(Stream, PRJ);
                    File.WriteAllBytes(FileName, Stream.ToArray());
                }
                CFileName = FileName;

                FileChanged = false;
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Brineto SimpleCAM", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Rebuilds PRJ from both grids. Lengths are converted to millimetres, and part outlines
        /// are scaled from unit coordinates to the part size, measured for area and inner-line
        /// length and clipped where the margin requires it.
        /// </summary>
        private void SetList2Project()
        {
            var AF = Property.AutofillDescription;
            PRJ.Clear();
            // Conversion factor to millimetres: 1 for mm, 10 for cm, so 120 cm becomes 1200.
            float Width = Setting.Unit == 0 ? 1 : 10;
            for (int I = 0; I < SheetList.Rows.Count; I++)
            {
                DataGridViewRow DVR = SheetList.Rows[I];
                DataGridViewCellCollection Cells = DVR.Cells;
                float L = GetValue(Cells["SWidth"].Value) * Width;
                float H = GetValue(Cells["SHeight"].Value) * Width;
                // Counts are parsed as floats and truncated, so "3.7" becomes 3.
                int C = (int)GetValue(Cells["SCount"].Value);
                int P = (int)GetValue(Cells["SPressure"].Value);
                int S = (int)GetValue(Cells["SStock"].Value);
                // All four trim cells are read. In single-trim mode SheetList_CellValueChanged
                // keeps them equal to the single trim cell.
                float T1 = GetValue(Cells["STrimL"].Value) * Width;
                float T2 = GetValue(Cells["STrimR"].Value) * Width;
                float T3 = GetValue(Cells["STrimT"].Value) * Width;
                float T4 = GetValue(Cells["STrimB"].Value) * Width;
                string D = Cells["SDescription"].Value?.ToString();
                // When autofill is on, empty descriptions become "Sheet 3" or "Part 07", numbered
                // by row.
                if (AF && string.IsNullOrEmpty(D)) D = "Sheet " + (I + 1).ToString();
                PRJ.Sheets.Add(new Sheet(L, H, C, P, S, T1, T2, T3, T4, D));
            }
            for (int I = 0; I < ShapeList.Rows.Count; I++)
            {
                DataGridViewRow DVR = ShapeList.Rows[I];
                DataGridViewCellCollection Cells = DVR.Cells;
                // Part sizes are rounded to 0.1 mm after conversion.
                float L = (float)Math.Round(GetValue(Cells["PWidth"].Value) * Width, 1);
                float B = (float)Math.Round(GetValue(Cells["PHeight"].Value) * Width, 1);
                int C = (int)GetValue(Cells["PCount"].Value);
                float M = (float)Math.Round(GetValue(Cells["PMargin"].Value) * Width, 1);
                string D = Cells["PDescription"].Value?.ToString();
                if (AF && string.IsNullOrEmpty(D)) D = "Part " + (I + 1).ToString("00");
                // Every part row has to carry the object array {PartType, outline rings, inner
                // lines} that is stored when the row is created or loaded.
                object[] OA = (object[])DVR.Tag;

                PartType T = (PartType)OA[0];

                PointF[][] PP = (PointF[][])OA[1];
                PointF[][] SPP = (PointF[][])OA[2];
                PointF[][] PP1 = new PointF[PP.Length][];
                PointF[][] SPP1 = null;
                double Area = 0, Length = 0;
                if (PP != null)
                {
                    for (int J = 0; J < PP.Length; J++)
                    {
                        PointF[] PP2 = PP[J];
                        PointF[] PP3 = new PointF[PP2.Length];
                        for (int K = 0; K < PP3.Length; K++)
                        {
                            PointF P = PP2[K];
                            PP3[K] = new PointF(L * P.X, B * P.Y);
                        }
                        PP1[J] = PP3;
                        // Shoelace sum over each ring, starting with the closing edge from the
                        // last point. The sum is twice the signed area and is halved at 1081. A
                        // 100 by 50 rectangle wound counter-clockwise contributes 10000, giving an
                        // area of 5000. Clockwise rings are negative, so holes wound opposite to
                        // the outline reduce the total.
                        PointF P1 = PP3[PP3.Length - 1];
                        for (int K = 0; K < PP3.Length; K++)
                        {
                            PointF P = PP3[K];
                            Area += (P1.X * P.Y) - (P1.Y * P.X);
                            P1 = P;
                        }
                    }
                    PointF[][] SPPT = new PointF[SPP.Length][];

                    for (int J = 0; J < SPP.Length; J++)
                    {
                        PointF[] PP2 = SPP[J];
                        PointF[] PP3 = new PointF[PP2.Length];
                        // Two-point lines are rounded to 0.1, like L and B, so the exact border
                        // comparison at 1060 can match. With L = 1200, an end at x = 0.5 becomes
                        // 600 and 2 * 600 == 1200.
                        if (PP3.Length == 2)
                        {
                            for (int K = 0; K < PP3.Length; K++)
                            {
                                PointF P = PP2[K];
                                PP3[K] = new PointF((float)Math.Round(L * P.X,1), (float)Math.Round(B * P.Y, 1));
                            }
                        }
                        else
                        {
                            for (int K = 0; K < PP3.Length; K++)
                            {
                                PointF P = PP2[K];
                                PP3[K] = new PointF(L * P.X, B * P.Y);
                            }
                        }
                        SPPT[J] = PP3;
                    }


                    // Smallest gap allowed between an inner line and the part edge: AntiOverlap,
                    // but never less than 0.1.
                    float MinMarginMachine = Math.Max(Setting.AntiOverlap, 0.1f);

                    // Circles, ellipses, arcs and DXF parts whose margin is below that gap have
                    // their inner lines clipped to a centred box inset by the gap. For a 200 by
                    // 100 part and a gap of 2, PMax is (98, 48).
                    if ((T & (PartType.Circle | PartType.Ellipse | PartType.Arc | PartType.DXF)) != 0 && MinMarginMachine > M)
                    {
                        SizeF PMax = new SizeF(0.5f * L - MinMarginMachine, 0.5f * B - MinMarginMachine);
                        List<PointF[]> SPPL = new List<PointF[]>();
                        foreach (var A in SPPT)
                        {

                            List<PointF> PL = new List<PointF>();
                            PointF P1 = A[0];
                            bool Inside1 = Math.Abs(P1.X) <= PMax.Width && Math.Abs(P1.Y) <= PMax.Height;

                            // A two-point line is kept as it is if both ends are inside the box.
                            // Otherwise it is kept if either end or its midpoint is inside, with
                            // each outside end moved to the box edge by GetCross toward the
                            // midpoint.
                            if (A.Length == 2)
                            {
                                PointF P2 = A[A.Length - 1];
                                bool Inside2 = Math.Abs(P2.X) <= PMax.Width && Math.Abs(P2.Y) <= PMax.Height;
                                if (Inside1 && Inside2)
                                    SPPL.Add(A);
                                else
                                {
                                    PointF P = new PointF((P2.X + P1.X) * 0.5f, (P2.Y + P1.Y) * 0.5f);
                                    bool InsideM = Math.Abs(P.X) <= PMax.Width && Math.Abs(P.Y) <= PMax.Height;
                                    if (Inside2 || Inside1 || InsideM)
                                    {
                                        if (!Inside1) P1 = GetCross(P1, P, PMax);
                                        if (!Inside2) P2 = GetCross(P2, P, PMax);
                                        SPPL.Add(new PointF[] { P1, P2 });
                                    }

                                }
                                continue;
                            }

                            // A polyline is walked point by point. At each boundary crossing the
                            // crossing point is added, and re-entering the box closes the piece
                            // collected so far, so a line leaving and entering the box becomes
                            // several pieces. A step with both ends outside but its midpoint
                            // inside adds two edge points.
                            foreach (var p in A)
                            {
                                var Inside2 = Math.Abs(p.X) <= PMax.Width && Math.Abs(p.Y) <= PMax.Height;
                                if (Inside2 != Inside1)
                                {
                                    if (Inside2 && PL.Count > 0)
                                    {
                                        SPPL.Add(PL.ToArray());
                                        PL.Clear();
                                    }
                                    PL.Add(GetCross(P1, p, PMax));
                                    Inside1 = Inside2;
                                }
                                else if (Inside2) PL.Add(p);
                                else if (Math.Abs((p.X + P1.X) / 2) <= PMax.Width && Math.Abs((p.Y + P1.Y) / 2) <= PMax.Height)
                                {
                                    P1 = GetCross(P1, p, PMax);
                                    PL.Add(P1);
                                    PL.Add(GetCross(P1, p, PMax));
                                }
                                P1 = p;

                            }
                            if (PL.Count > 0)
                            {
                                SPPL.Add(PL.ToArray());
                                PL.Clear();
                            }
                        }
                        // SPP1 stays null when every piece falls outside the box.
                        if (SPPL.Count > 0) SPP1 = SPPL.ToArray();
                    }
                    else if (M == 0)
                    {
                        List<PointF[]> SPPL = new List<PointF[]>();
                        foreach (var A in SPPT)
                        {
                            if (A.Length == 2)
                            {
                                PointF P1 = A[0];
                                PointF P2 = A[1];
                                if ((P1.X == P2.X && Math.Abs(2 * P1.X) == L) || (P1.Y == P2.Y && Math.Abs(2 * P1.Y) == B))
                                    continue;
                            }
                            SPPL.Add(A);
                        }
                        SPP1 = SPPL.ToArray();
                    }
                    else SPP1 = SPPT;

                    // Length is the total of the segment lengths of the inner lines that are kept.
                    if (SPP1 != null)
                        foreach (var S in SPP1)
                        {
                            PointF P1 = S[0];
                            for (int A = 1; A < S.Length; A++)
                            {
                                PointF P2 = S[A];
                                Length += GetLength(P1, P2);
                                P1 = P2;
                            }
                        }
                }
                // The constructor receives the unscaled arrays. The initializer then sets PP and
                // SPP to the scaled ones that drawing and export read, and halves the shoelace sum
                // to get Area.
                Part NewPart = new Part(T, L, B, C, M, PP, SPP, D) { Length = Convert.ToSingle(Length), Area = Convert.ToSingle(Area * 0.5f), PP = PP1, SPP = SPP1 };
                PRJ.Shapes.Add(NewPart);
            }
        }
        private double GetLength(PointF P1, PointF P2)
        {
            // P2 is a copy of the argument, so changing it here does not affect the caller. For
            // example, (0,0) and (3,4) give 5.
            P2.X -= P1.X; P2.Y -= P1.Y;
            return Math.Sqrt(P2.X * P2.X + P2.Y * P2.Y);
        }
        /// <summary>
        /// Returns where the line through P1 and P2 meets the edge of the centred box ±Limit. The X
        /// edge is taken from whichever endpoint lies beyond it, with P2 taking precedence, and the
        /// Y edge is chosen the same way. If neither edge yields a point inside the box, the
        /// midpoint is returned.
        /// </summary>
        private PointF GetCross(PointF P1, PointF P2, SizeF Limit)
        {
            float X = float.NaN, Y = float.NaN;
            if (P1.X > Limit.Width)
                X = Limit.Width;
            else if (P1.X < -Limit.Width)
                X = -Limit.Width;
            if (P2.X > Limit.Width)
                X = Limit.Width;
            else if (P2.X < -Limit.Width)
                X = -Limit.Width;

            if (P1.Y > Limit.Height)
                Y = Limit.Height;
            else if (P1.Y < -Limit.Height)
                Y = -Limit.Height;
            if (P2.Y > Limit.Height)
                Y = Limit.Height;
            else if (P2.Y < -Limit.Height)
                Y = -Limit.Height;
            if (!float.IsNaN(X))
            {
                // Point on the line at the chosen X edge. For P1 = (0,0), P2 = (10,5) and a limit
                // of (8,8), X = 8 and YT = 4. A zero denominator gives infinity or NaN, which
                // fails the bound test and falls through.
                float YT = (P1.Y - P2.Y) * (X - P1.X) / (P1.X - P2.X) + P1.Y;
                if (Math.Abs(YT) <= Limit.Height)
                    return new PointF(X, YT);
            }
            if (!float.IsNaN(Y))
            {
                float XT = (P1.X - P2.X) * (Y - P1.Y) / (P1.Y - P2.Y) + P1.X;
                if (Math.Abs(XT) <= Limit.Width)
                    return new PointF(XT, Y);
            }
            return new PointF((P1.X + P2.X) * 0.5f, (P1.Y + P2.Y) * 0.5f);

        }
        private void SheetToolBarFileOpen_Click(object sender, EventArgs e)
        {
            // Starts the dialog at the last chosen file when that file still exists.
            if (OpenFileDialog.FileName != null && OpenFileDialog.FileName.Length > 0 && File.Exists(OpenFileDialog.FileName))
            {
                string FileName = OpenFileDialog.FileName;
                OpenFileDialog.InitialDirectory = Path.GetFullPath(FileName);
                OpenFileDialog.FileName = Path.GetFileName(FileName);
            }

            if (OpenFileDialog.ShowDialog() == DialogResult.OK)
                OpenFile(OpenFileDialog.FileName);
        }
        private void OpenFile(string FileName)
        {
            // Painting and selection handling are paused while the grids are refilled.
            RefreshPreview = false;
            SelectedPartIndex = -1;
            try
            {
                var B = File.ReadAllBytes(FileName);
                using (var Stream = new MemoryStream(B))
                {
                    // Deserialization uses a ProjectBinder. PRJ is replaced only if Deserialize
                    // succeeds, so a failed read keeps the previous project.
                    BinaryFormatter BF = new BinaryFormatter { Binder = new ProjectBinder() };
                    PRJ = (Project)BF.Deserialize(Stream);
                    SetProject2List();
                }
                ResetNestedList();
                CFileName = FileName;

                // Cleared after the grids are refilled, because adding and filling rows raises the
                // handlers that set FileChanged.
                FileChanged = false;
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Brineto SimpleCAM", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Whether the load succeeded or failed, painting resumes and both count labels are
            // recomputed.
            RefreshPreview = true;
            SetLeftStatusSheet();
            SetLeftStatusPart();
        }
        private void SetProject2List()
        {
            SheetList.Rows.Clear();
            ShapeList.Rows.Clear();
            // Inverse of the factor in SetList2Project: 1 for mm, 0.1 for cm, so 1200 mm shows as
            // 120.
            float Width = Setting.Unit == 0 ? 1 : 0.1f;
            for (int I = 0; I < PRJ.Sheets.Count; I++)
            {
                SheetList.Rows.Add();
                DataGridViewRow DVR = SheetList.Rows[I];
                DataGridViewCellCollection Cells = DVR.Cells;
                Sheet S = PRJ.Sheets[I];
                Cells["SWidth"].Value = S.Width * Width;
                Cells["SHeight"].Value = S.Height * Width;
                Cells["SCount"].Value = S.Count;
                Cells["SPressure"].Value = S.Pressure;
                Cells["SStock"].Value = S.StockNumber;
                // The single trim cell shows the left margin.
                Cells["STrim"].Value = S.MarginL * Width;
                Cells["STrimL"].Value = S.MarginL * Width;
                Cells["STrimR"].Value = S.MarginR * Width;
                Cells["STrimT"].Value = S.MarginT * Width;
                Cells["STrimB"].Value = S.MarginB * Width;
                Cells["SDescription"].Value = S.Description;
                RefreshSheetIndex(I);
                RefreshSheetThumbnail(I);
            }
            for (int I = 0; I < PRJ.Shapes.Count; I++)
            {

                ShapeList.Rows.Add();
                var DVR = ShapeList.Rows[I];
                Part P = PRJ.Shapes[I];
                // The row Tag is set from the part's type and unscaled geometry before its cells
                // are filled, so the thumbnail drawn below uses the outline.
                DVR.Tag = new object[] { P.PartType, P.Points, P.SPoints };
                DataGridViewCellCollection Cells = DVR.Cells;
                Cells["PWidth"].Value = P.Width * Width;
                Cells["PHeight"].Value = P.Height * Width;
                Cells["PCount"].Value = P.Count;
                Cells["PMargin"].Value = P.Margin * Width;
                Cells["PDescription"].Value = P.Description;
                RefreshShapeIndex(I);
                RefreshPartThumbnail(I);
            }
        }
        private void SheetToolBarFileExit_Click(object sender, EventArgs e)
        {
            Close();
        }
        #endregion
        #region Sheet
        private void SheetToolBarDeleteAll_Click(object sender, EventArgs e)
        {
            // Acts only on whichever grid has focus.
            if (SheetList.Focused) SheetList.Rows.Clear();
            else if (ShapeList.Focused) ShapeList.Rows.Clear();
        }
        #endregion
        #region Part
        private void PartToolBarDeleteAll_Click(object sender, EventArgs e)
        {
            ShapeList.Rows.Clear();
        }
        #endregion
        private void PartToolBarDelete_ButtonClick(object sender, EventArgs e) { ShapeList.Rows.RemoveAt(ShapeList.CurrentRow.Index); }
        private void SheetToolBarDelete_ButtonClick(object sender, EventArgs e)
        {
            if (SheetList.Focused) SheetList.Rows.RemoveAt(SheetList.CurrentRow.Index);
            else if (ShapeList.Focused) ShapeList.Rows.RemoveAt(ShapeList.CurrentRow.Index);
        }
        private void DTBAddPart_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // The clicked item's Tag text selects the part kind. DXF first imports the file's
            // geometry, and any other Tag leaves PT as None so nothing happens.
            if (e.ClickedItem.Tag == null) return;
            MainForm.PartType PT = PartType.None;
            switch (e.ClickedItem.Tag.ToString())
            {
                case "Ellipse":
                    PT = PartType.Ellipse;
                    break;

                case "Circle":
                    PT = PartType.Circle;
                    break;

                case "Rectangle":
                    PT = PartType.Rectangle;
                    break;
                case "Polygon":
                    PT = PartType.Polygon;
                    break;
                case "Arc":
                    PT = PartType.Arc;
                    break;
                case "DXF":
                    DTBS1.HideDropDown();
                    if (OpenDXFFile.ShowDialog() == DialogResult.OK)
                    {
                        // The file is read with the start point set to Middle, and the objects are
                        // optionally welded when DXF optimisation is on. A drawing with zero width
                        // or height is abandoned.
                        DXF.StartPoint = MidaRo.Interpreter.StartPoints.Middle;
                        DXF.Open(OpenDXFFile.FileName);
                        if (Property.DXFOptimization)
                            DXF.SimpleWeld3();
                        List<PointF[]> S = new List<PointF[]>();
                        var P = DXF.Size;
                        if (P.X == 0 || P.Y == 0)
                            return;
                        foreach (var D in DXF.Objects)
                        {
                            List<PointF> PP = new List<PointF>();

                            // P0 starts as NaN, which is unequal to every point, so the first
                            // point is always kept. Consecutive duplicates are dropped.
                            PointF P0 = new PointF(float.NaN, float.NaN);
                            foreach (var P1 in D.Points)
                            {
                                var P2 = P1.ToPointF();
                                if (P2 != P0)
                                {
                                    PP.Add(P2);
                                    P0 = P2;
                                }
                            }
                            if (PP.Count > 1)
                            {
                                // A midpoint is inserted between each pair of neighbours, so A, B,
                                // C becomes A, mid(A,B), B, mid(B,C), C. Only objects with at
                                // least two distinct points are kept.
                                List<PointF> PA = new List<PointF>();
                                PointF P3 = PP[0];
                                PA.Add(P3);
                                for (int i = 1; i < PP.Count; i++)
                                {
                                    var P4 = PP[i];
                                    PA.Add(new PointF((P3.X + P4.X) / 2, (P3.Y + P4.Y) / 2));
                                    PA.Add(P4);
                                    P3 = P4;
                                }
                                S.Add(PA.ToArray());
                            }

                        }
                        // The imported rings and the drawing size go into AddPartForm's static
                        // fields before the dialog opens.
                        AddPartForm.ShapePP = S.ToArray();
                        AddPartForm.ShapeSize = P.ToSizeF();
                        PT = PartType.DXF;

                    }
                    break;
            }

            if (PT != PartType.None)
            {
                // After OK, the new row is filled from the dialog's static results, and its Tag
                // stores the kind and both point sets. Nothing is added if ShapePP is still null.
                AddPartForm APF = new AddPartForm(PT);
                if (APF.ShowDialog() == DialogResult.OK)
                {
                    if (AddPartForm.ShapePP == null) return;
                    int I = ShapeList.Rows.Add();
                    var DGV = ShapeList.Rows[I];
                    DGV.Cells["PWidth"].Value = AddPartForm.ShapeSize.Width;
                    DGV.Cells["PHeight"].Value = AddPartForm.ShapeSize.Height;
                    DGV.Cells["PCount"].Value = AddPartForm.ShapeCount;
                    DGV.Cells["PMargin"].Value = AddPartForm.ShapeMargin;
                    DGV.Cells["PDescription"].Value = AddPartForm.ShapeDescription;
                    DGV.Tag = new object[] { PT, AddPartForm.ShapePP, AddPartForm.ShapeSPP };
                    RefreshPartThumbnail(I);
                    RefreshShapeIndex(I);
                    SetLeftStatusPart();
                    DGV.Cells[0].Selected = true;
                }
            }
        }
        /// <summary>
        /// Adds a part row from AddPartForm's static fields in the same way as the dialog path.
        /// Those fields have to be set before the call.
        /// </summary>
        public void AddShape(MainForm.PartType Shape)
        {
            if (AddPartForm.ShapePP == null) return;
            int I = ShapeList.Rows.Add();
            var DGV = ShapeList.Rows[I];
            DGV.Cells["PWidth"].Value = AddPartForm.ShapeSize.Width;
            DGV.Cells["PHeight"].Value = AddPartForm.ShapeSize.Height;
            DGV.Cells["PCount"].Value = AddPartForm.ShapeCount;
            DGV.Cells["PMargin"].Value = AddPartForm.ShapeMargin;
            DGV.Cells["PDescription"].Value = AddPartForm.ShapeDescription;
            DGV.Tag = new object[] { Shape, AddPartForm.ShapePP, AddPartForm.ShapeSPP };
            RefreshPartThumbnail(I);
            RefreshShapeIndex(I);
            SetLeftStatusPart();
            DGV.Cells[0].Selected = true;
        }
        private void FlowPanel_ClientSizeChanged(object sender, EventArgs e)
        {
            // Returns early when there are no previews, which also avoids using NST.MaxSheetSize
            // before the first nesting run.
            if (FlowPanel.Controls.Count == 0) return;
            FlowPanel.SuspendLayout();
            // Uses the same size formula as NestingToolBarCompile_Click, so all boxes keep equal
            // sizes after a resize or a style change.
            int W = (FlowPanel.ClientSize.Width - Space >> Setting.PreviewStyle) - Space;
            int H = Convert.ToInt32((W - 2 * Space) * NST.MaxSheetSize.Height / NST.MaxSheetSize.Width) + Font.Height + 3 * Space;
            LayoutSize = new Size(W, H);
            foreach (Control C in FlowPanel.Controls)
                C.Size = LayoutSize;
            FlowPanel.ResumeLayout();
            FlowPanel.Refresh();
        }
        private void MainForm_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Character 27 is Esc, which requests that nesting stop.
            if (e.KeyChar == 27) Escape = true;
        }
        private void ShapeList_SelectionChanged(object sender, EventArgs e)
        {
            if (!RefreshPreview || ShapeList.Rows.Count == 0) return;
            // The current row index is used as the selected part index.
            SelectedPartIndex = ShapeList.CurrentCell.RowIndex;
            int Count = FlowPanel.Controls.Count;
            for (int I = 0; I < Count; I++)
            {
                // Searches the previews starting at LastViewIndex and wrapping with the modulo.
                // With five previews, if the part is found at I = 2 when starting from 0,
                // LastViewIndex becomes 3, and the next selection of the same part starts at
                // preview 3.
                PictureBox PB = (PictureBox)FlowPanel.Controls[(I + LastViewIndex) % Count];
                foreach (Nesting.CutPart PP in ((Nesting.Layout)PB.Tag).CutParts)
                    if (SelectedPartIndex == PP.SourceIndex)
                    {
                        LastViewIndex += I + 1;
                        FlowPanel.ScrollControlIntoView(PB);
                        FlowPanel.Refresh();
                        return;
                    }
            }
            FlowPanel.Refresh();

        }
        private void SheetList_SelectionChanged(object sender, EventArgs e)
        {
            if (!RefreshPreview || SheetList.Rows.Count == 0 || NST.Layouts == null) return;
            int I = SheetList.CurrentCell.RowIndex;
            // Marks the layouts of the current sheet row as selected and scrolls to the first of
            // them.
            for (int i = 0; i < NST.Layouts.Length; i++)
                NST.Layouts[i].Selected = NST.Layouts[i].SheetIndex == I;
            foreach (Control C in FlowPanel.Controls)
                if (((Nesting.Layout)C.Tag).SheetIndex == I)
                {
                    FlowPanel.ScrollControlIntoView(C);
                    break;
                }
            FlowPanel.Refresh();
        }
        /// <summary>
        /// Clicking empty panel space deselects all layouts, rows and the highlighted part. The
        /// flag is cleared around ClearSelection so the grid handlers do nothing.
        /// </summary>
        private void FlowPanel_MouseClick(object sender, MouseEventArgs e)
        {
            if (NST.Layouts == null) return;
            foreach (var L in NST.Layouts)
                L.Selected = false;
            RefreshPreview = false;
            SheetList.ClearSelection();
            ShapeList.ClearSelection();
            RefreshPreview = true;
            SelectedPartIndex = -1;
            FlowPanel.Refresh();
        }
        private void SetPreviewStyles()
        {
            int PS = Setting.PreviewStyle;
            // Menu items are checked by comparing their Tag numbers with the stored style.
            NestingToolBar1Column.Checked = Convert.ToInt32(NestingToolBar1Column.Tag) == PS;
            NestingToolBar2Column.Checked = Convert.ToInt32(NestingToolBar2Column.Tag) == PS;
            NestingToolBar4Column.Checked = Convert.ToInt32(NestingToolBar4Column.Tag) == PS;
            switch ((PreviewStyles)Setting.PreviewStyle)
            {
                case PreviewStyles.Four: //4
                    NestingToolBarPreviewStyle.Image = Resources.Image4C;
                    break;
                case PreviewStyles.Two: //2
                    NestingToolBarPreviewStyle.Image = Resources.Image2C;
                    break;
                case PreviewStyles.One: //1
                    NestingToolBarPreviewStyle.Image = Resources.Image1C;
                    break;
            }
            // Resizes the existing previews for the new column count.
            FlowPanel_ClientSizeChanged(null, null);
        }
        private void SetTextStyles()
        {

            // Picks the toolbar icon for the stored text view. None and any value not listed get
            // the no-text icon.
            switch ((Property.LayoutTextViews)Setting.LayoutTextView)
            {
                case Property.LayoutTextViews.All:
                    NestingToolbarTextStyle.Image = Resources.Dimension_Description;
                    break;
                case Property.LayoutTextViews.Dimension:
                    NestingToolbarTextStyle.Image = Resources.Dimension;
                    break;
                case Property.LayoutTextViews.Description:
                    NestingToolbarTextStyle.Image = Resources.Description;
                    break;
                default:
                    NestingToolbarTextStyle.Image = Resources.TextNone;
                    break;
            }
        }
        private void NestingToolBarPreviewStyle_ButtonClick(object sender, EventArgs e)
        {
            // Cycles the style 2, 1, 0, 2, which is 4, 2, 1 and then 4 columns again.
            Setting.PreviewStyle--;
            if (Setting.PreviewStyle < 0) Setting.PreviewStyle = 2;
            SetPreviewStyles();
        }
        private void DTBUnit_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            int Unit = Convert.ToInt32(item.Tag);
            // Only a different unit is stored and applied.
            if (Unit != Setting.Unit)
            {
                Setting.Unit = Unit;
                ChangeUnit();
                SetRightStatus();
            }
        }
        private void ChangeUnit()
        {
        }
        /// <summary>
        /// Writes the G-code for the nested layouts into one file. With Legal3 at 1, it writes
        /// every layout, repeated once for each sheet copy (Layout.Count). Otherwise it writes only
        /// the first layout, once.
        /// </summary>
        private void NestingToolBarExport_Click(object sender, EventArgs e)
        {
            if (NST == null || NST.Layouts == null || NST.Layouts.Length == 0) return;
            if (SaveGCode.ShowDialog() != DialogResult.OK) return;
            NestingToolBarVelocity.Invalidate();
            try
            {
                Tag = null;
                StringBuilder S = new StringBuilder();
                for (int I = 0; I < (Legal3 == 1 ? NST.Layouts.Length : 1); I++)
                {
                    Nesting.Layout Layout = NST.Layouts[I];
                    Sheet Sheet = PRJ.Sheets[Layout.SheetIndex];

                    for (int j = 0; j < (Legal3 == 1 ? Layout.Count : 1); j++)
                    {
                        // Each block starts with comment lines for the sheet size and, if enabled,
                        // stock and pressure, then G90 and a feed of CutVelocity times 60. For
                        // example, 50 gives F3000.
                        S.AppendLine("% SheetWidth: " + Layout.Width.ToString("0.#"));
                        S.AppendLine("% SheetHeight: " + Layout.Height.ToString("0.#"));

                        if (Setting.StockEnabled)
                        {
                            S.AppendLine("% StackNumber: " + Sheet.StockNumber);
                        }
                        if (Setting.PressureEnabled)
                        {
                            S.AppendLine("% Pressure: " + Sheet.Pressure);
                        }
                        S.AppendLine("G90");
                        S.AppendLine("F" + (Property.CutVelocity * 60));


                        // Greedy ordering of the straight cut lines. Starting from the origin, it
                        // picks the line with the nearest endpoint by squared distance and starts
                        // at that end. The far end becomes LP, which is the starting point for the
                        // next search.
                        List<Nesting.CutLine> CutLines = new List<Nesting.CutLine>(Layout.CutLines);
                        PointF LP = default;
                        while (CutLines.Count > 0)
                        {
                            float Length = float.MaxValue;
                            int Ind = 0;
                            bool Rev = false;
                            for (int i = 0; i < CutLines.Count; i++)
                            {
                                Nesting.CutLine Cut = CutLines[i];
                                float x = Cut.P1.X - LP.X, y = Cut.P1.Y - LP.Y, L;
                                L = x * x + y * y;
                                if (L < Length) { Length = L; Ind = i; Rev = false; }
                                x = Cut.P2.X - LP.X; y = Cut.P2.Y - LP.Y;
                                L = x * x + y * y;
                                if (L < Length) { Length = L; Ind = i; Rev = true; }
                            }
                            PointF P;
                            bool Move;
                            // A rapid move is needed only when the chosen start is not within
                            // Equal's distance of the current position.
                            if (Rev) { P = CutLines[Ind].P2; Move = !Equal(P, LP); LP = CutLines[Ind].P1; }
                            else { P = CutLines[Ind].P1; Move = !Equal(P, LP); LP = CutLines[Ind].P2; }
                            CutLines.RemoveAt(Ind);
                            // Horizontal and vertical lines are turned to suit CutDirection. 3
                            // makes X and Y increase along the cut, 6 makes X decrease and Y
                            // increase, 9 makes X increase and Y decrease, and 12 makes both
                            // decrease. The swap also changes LP for the next search.
                            if (P.X == LP.X || P.Y == LP.Y)
                            {
                                int CutDirection = Settings.Default.CutDirection;
                                switch (CutDirection)
                                {
                                    case 3:
                                        if (P.X > LP.X)
                                        {
                                            var T = P.X; P.X = LP.X; LP.X = T;
                                        }
                                        if (P.Y > LP.Y)
                                        {
                                            var T = P.Y; P.Y = LP.Y; LP.Y = T;
                                        }
                                        break;
                                    case 6:
                                        if (P.X < LP.X)
                                        {
                                            var T = P.X; P.X = LP.X; LP.X = T;
                                        }
                                        if (P.Y > LP.Y)
                                        {
                                            var T = P.Y; P.Y = LP.Y; LP.Y = T;
                                        }
                                        break;
                                    case 9:
                                        if (P.X > LP.X)
                                        {
                                            var T = P.X; P.X = LP.X; LP.X = T;
                                        }
                                        if (P.Y < LP.Y)
                                        {
                                            var T = P.Y; P.Y = LP.Y; LP.Y = T;
                                        }
                                        break;
                                    case 12:
                                        if (P.X < LP.X)
                                        {
                                            var T = P.X; P.X = LP.X; LP.X = T;
                                        }
                                        if (P.Y < LP.Y)
                                        {
                                            var T = P.Y; P.Y = LP.Y; LP.Y = T;
                                        }
                                        break;
                                }
                            }
                            if (Move)
                            {
                                if (ZUp > 0) S.AppendLine("G0Z" + GetStr(ZUp));
                                S.AppendLine("G0X" + GetStr(P.X) + "Y" + GetStr(P.Y));
                            }
                            // When ZUp is set, G0Z0 is written before every cut, including cuts
                            // that follow on without a rapid move.
                            if (ZUp > 0) S.AppendLine("G0Z0");
                            S.AppendLine("G1X" + GetStr(LP.X) + "Y" + GetStr(LP.Y));
                        }

                        // Moves each placed part's inner lines into sheet coordinates around the
                        // part's centre. A rotated part uses (X0 - y, Y0 + x), a 90-degree turn.
                        // The arrays are new copies, so reversing them below leaves the project
                        // unchanged.
                        List<PointF[]> SPP = new List<PointF[]>();
                        foreach (Nesting.CutPart Part in Layout.CutParts)
                        {
                            var PPP = PRJ.Shapes[Part.SourceIndex];
                            var PP = PPP.SPP;
                            if (PP != null)
                            {
                                float X0 = Part.Location.X + 0.5f * (Part.Size.Width);
                                float Y0 = Part.Location.Y + 0.5f * (Part.Size.Height);
                                foreach (PointF[] PPA in PP)
                                {
                                    PointF[] PD = new PointF[PPA.Length];
                                    for (int i = 0; i < PPA.Length; i++)
                                    {
                                        PointF PA = PPA[i];
                                        PD[i] = Part.Rotated ? new PointF(X0 - PA.Y, Y0 + PA.X) : new PointF(X0 + PA.X, Y0 + PA.Y);
                                    }
                                    SPP.Add(PD);
                                }
                            }
                        }
                        // Contours are cut with a reduced feed of CurveFactor percent. For
                        // example, a CurveFactor of 50 and a velocity of 50 give F1500.
                        S.AppendLine("F" + (0.01f * Property.CurveFactor * Property.CutVelocity * 60));
                        // Same nearest-endpoint ordering for contour polylines, reversing a
                        // polyline when its last point is nearer. Only the points after the first
                        // are written as G1, since the tool is already at the first.
                        while (SPP.Count > 0)
                        {
                            float Length = float.MaxValue;
                            int Ind = 0;
                            bool Rev = false;
                            for (int i = 0; i < SPP.Count; i++)
                            {
                                PointF[] Cut = SPP[i];
                                PointF C = Cut[0];
                                float x = C.X - LP.X, y = C.Y - LP.Y, L;
                                L = x * x + y * y;
                                if (L < Length) { Length = L; Ind = i; Rev = false; }
                                C = Cut[Cut.Length - 1];
                                x = C.X - LP.X; y = C.Y - LP.Y;
                                L = x * x + y * y;
                                if (L < Length) { Length = L; Ind = i; Rev = true; }
                            }
                            PointF[] Sec = SPP[Ind];
                            SPP.RemoveAt(Ind);
                            if (Rev) Array.Reverse(Sec);
                            PointF P = Sec[0];
                            bool Move = !Equal(P, LP);
                            if (Move)
                            {
                                if (ZUp > 0) S.AppendLine("G0Z" + GetStr(ZUp));
                                S.AppendLine("G0X" + GetStr(P.X) + "Y" + GetStr(P.Y));
                            }
                            if (ZUp > 0) S.AppendLine("G0Z0");
                            for (int i = 1; i < Sec.Length; i++)
                            {
                                LP = Sec[i];
                                S.AppendLine("G1X" + GetStr(LP.X) + "Y" + GetStr(LP.Y));
                            }
                        }
                        // Each block ends by lifting if ZUp is set, returning to X0 Y0 C0, writing
                        // M30 and writing a separator line.
                        if (ZUp > 0) S.AppendLine("G0Z" + GetStr(ZUp));
                        S.AppendLine("G0X0Y0C0");
                        S.AppendLine("M30");
                        S.AppendLine("*****************************");
                    }
                }
                File.WriteAllText(SaveGCode.FileName, S.ToString());
                S.Clear();

                // Tag receives the written path and DialogResult is set to OK, for a caller that
                // showed this form as a dialog.
                Tag = SaveGCode.FileName;
                DialogResult = DialogResult.OK;
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Brineto SimpleCAM", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            if (Legal) DialogResult = DialogResult.OK;

        }
        /// <summary>
        /// Another export, which writes each layout to its own file in a new folder named after the
        /// chosen file. It writes no Z, header or reduced-feed lines and one block per layout.
        /// </summary>
        private void NestingToolBarExport_Click0(object sender, EventArgs e)
        {
            if (NST == null || NST.Layouts.Length == 0) return;
            if (SaveGCode.ShowDialog() != DialogResult.OK) return;
            try
            {
                Tag = null;
                string FileExt = Path.GetExtension(SaveGCode.FileName);
                string FileNameWithoutExt = Path.GetFileNameWithoutExtension(SaveGCode.FileName);
                string FileS = Path.GetDirectoryName(SaveGCode.FileName) + "\\" + FileNameWithoutExt;
                string FileS1 = FileS;
                // Tries the base folder name first, then the name with 01, 02 and so on up to 99.
                // For "out.nc" the folder is "out", or "out01" if that exists, and the files are
                // "out01.nc", "out02.nc" and so on.
                for (int i = 1; i < 100; i++)
                {
                    if (!Directory.Exists(FileS1)) break;
                    FileS1 = FileS + i.ToString("00");
                }
                FileS = FileS1;
                Directory.CreateDirectory(FileS);
                string[] FileArray = new string[NST.Layouts.Length];
                for (int I = 0; I < NST.Layouts.Length; I++)
                {
                    string FileN = FileS + @"\" + FileNameWithoutExt + (I + 1).ToString("00") + FileExt;
                    FileArray[I] = FileN;
                    StreamWriter GWriter = new StreamWriter(FileN);
                    GWriter.WriteLine("G90");
                    GWriter.WriteLine("F" + (Property.CutVelocity * 60));
                    Nesting.Layout Layout = NST.Layouts[I];
                    List<Nesting.CutLine> CutLines = new List<Nesting.CutLine>(Layout.CutLines);
                    PointF LP = default;
                    while (CutLines.Count > 0)
                    {
                        float Length = float.MaxValue;
                        int Ind = 0;
                        bool Rev = false;
                        for (int i = 0; i < CutLines.Count; i++)
                        {
                            Nesting.CutLine Cut = CutLines[i];
                            float x = Cut.P1.X - LP.X, y = Cut.P1.Y - LP.Y, L;
                            L = x * x + y * y;
                            if (L < Length) { Length = L; Ind = i; Rev = false; }
                            x = Cut.P2.X - LP.X; y = Cut.P2.Y - LP.Y;
                            L = x * x + y * y;
                            if (L < Length) { Length = L; Ind = i; Rev = true; }
                        }
                        PointF P;
                        bool Move;
                        if (Rev) { P = CutLines[Ind].P2; Move = !Equal(P, LP); LP = CutLines[Ind].P1; }
                        else { P = CutLines[Ind].P1; Move = !Equal(P, LP); LP = CutLines[Ind].P2; }
                        CutLines.RemoveAt(Ind);

                        if (Move)
                        {
                            GWriter.WriteLine("G0X" + GetStr(P.X) + "Y" + GetStr(P.Y));
                        }
                        GWriter.WriteLine("G1X" + GetStr(LP.X) + "Y" + GetStr(LP.Y));
                    }
                    List<PointF[]> SPP = new List<PointF[]>();
                    foreach (Nesting.CutPart Part in Layout.CutParts)
                    {
                        var PPP = PRJ.Shapes[Part.SourceIndex];
                        var PP = PPP.SPP;
                        if (PP != null)
                        {
                            float X0 = Part.Location.X + 0.5f * (Part.Size.Width);
                            float Y0 = Part.Location.Y + 0.5f * (Part.Size.Height);
                            foreach (PointF[] PPA in PP)
                            {
                                PointF[] PD = new PointF[PPA.Length];
                                for (int i = 0; i < PPA.Length; i++)
                                {
                                    PointF PA = PPA[i];
                                    PD[i] = Part.Rotated ? new PointF(X0 - PA.Y, Y0 + PA.X) : new PointF(X0 + PA.X, Y0 + PA.Y);
                                }
                                SPP.Add(PD);
                            }
                        }
                    }
                    while (SPP.Count > 0)
                    {
                        float Length = float.MaxValue;
                        int Ind = 0;
                        bool Rev = false;
                        for (int i = 0; i < SPP.Count; i++)
                        {
                            PointF[] Cut = SPP[i];
                            PointF C = Cut[0];
                            float x = C.X - LP.X, y = C.Y - LP.Y, L;
                            L = x * x + y * y;
                            if (L < Length) { Length = L; Ind = i; Rev = false; }
                            C = Cut[Cut.Length - 1];
                            x = C.X - LP.X; y = C.Y - LP.Y;
                            L = x * x + y * y;
                            if (L < Length) { Length = L; Ind = i; Rev = true; }
                        }
                        PointF[] Sec = SPP[Ind];
                        SPP.RemoveAt(Ind);
                        if (Rev) Array.Reverse(Sec);
                        PointF P = Sec[0];
                        bool Move = !Equal(P, LP);
                        if (Move)
                        {
                            GWriter.WriteLine("G0X" + GetStr(P.X) + "Y" + GetStr(P.Y));
                        }
                        // When a rapid move was made, the first point is also written as G1.
                        // Otherwise writing starts at the second point.
                        for (int i = Move ? 0 : 1; i < Sec.Length; i++)
                        {
                            LP = Sec[i];
                            GWriter.WriteLine("G1X" + GetStr(LP.X) + "Y" + GetStr(LP.Y));
                        }
                    }
                    GWriter.Close();
                }
                // Tag receives the list of written files.
                Tag = FileArray;
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Brineto SimpleCAM", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            if (Legal) DialogResult = DialogResult.OK;
        }
        private bool Equal(PointF P1, PointF P2)
        {
            float X = P2.X - P1.X, Y = P2.Y - P1.Y;
            // Compares squared distance against 0.1, so points within about 0.316 of each other
            // count as equal. (0,0) and (0.3,0) give 0.09, which is equal.
            return X * X + Y * Y < 0.1f;
        }
        private string GetStr(float Value)
        {
            // Up to six decimals with trailing zeros dropped, using the current culture's
            // separator. For example, 12.5 gives "12.5" and 3 gives "3".
            return Value.ToString("0.######");
        }
        private void NestingToolBarVelocity_Validating(object sender, CancelEventArgs e)
        {
            // Unparsable text gives 0 because TryParse sets v to 0. The box is then reset to the
            // value actually stored.
            float.TryParse(NestingToolBarVelocity.Text, out float v);
            Property.CutVelocity = v;
            NestingToolBarVelocity.Text = Property.CutVelocity.ToString();
        }
        private void NestingToolBarVelocity_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter applies the typed velocity, and Esc restores the stored one.
            if (e.KeyChar == '\r') NestingToolBarVelocity_Validating(null, null);
            else if (e.KeyChar == 27) NestingToolBarVelocity.Text = Property.CutVelocity.ToString();
        }
        private void DTBFile_DropDownOpening(object sender, EventArgs e)
        {
            // Save As needs at least one row. Save also needs unsaved changes and a known file
            // name.
            var CC = SheetList.Rows.Count > 0 || ShapeList.Rows.Count > 0;
            SheetToolBarFileSaveAs.Enabled = CC;
            SheetToolBarFileSave.Enabled = CC && FileChanged && CFileName != null;
        }
        private void SheetList_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            FileChanged = true;
            // Header-row changes, with row index -1, only mark the file as changed.
            if (e.RowIndex == -1) return;
            DataGridViewRow DVR = SheetList.Rows[e.RowIndex];
            // In four-side mode, editing the left trim also updates the hidden single trim cell.
            // In single mode, editing the single trim copies it to all four sides. Those writes
            // raise this event again for other columns, which match neither name, so the copying
            // stops after one level.
            if (Setting.Different4SideTrim)
            {
                if (SheetList.Columns[e.ColumnIndex].Name == "STrimL")
                    DVR.Cells["STrim"].Value = DVR.Cells[e.ColumnIndex].Value;
            }
            else if (SheetList.Columns[e.ColumnIndex].Name == "STrim")
            {
                var LC = DVR.Cells["STrimL"];
                var RC = DVR.Cells["STrimR"];
                DVR.Cells["STrimT"].Value = DVR.Cells["STrimB"].Value = DVR.Cells[e.ColumnIndex].Value;
                RC.Value = LC.Value = DVR.Cells["STrimT"].Value;
            }
        }
        private void ShapeList_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            FileChanged = true;
        }
        /// <summary>
        /// Brightens each channel by Shift, capped at 255. The result is opaque whatever the input
        /// alpha was. (200,100,50) with 80 gives (255,180,130). Channels must stay at 0 or above,
        /// because FromArgb rejects negative components.
        /// </summary>
        public static Color ShiftColor(Color Color, int Shift)
        {
            return Color.FromArgb(Math.Min(Color.R + Shift, 255), Math.Min(Color.G + Shift, 255), Math.Min(Color.B + Shift, 255));
        }
        private void NestingToolBarCutDirection_DropDownOpening(object sender, EventArgs e)
        {
            SetCutDirection();
        }
        private void SetCutDirection()
        {
            // Applies the stored arrange direction to NST and shows its check mark.
            Nesting.ArrangeDirect AD = (Nesting.ArrangeDirect)Setting.ArrangeDirection;
            NST.CutDirection = AD;

            NestingToolBarVertical.Checked = AD == Nesting.ArrangeDirect.Vertical;
            NestingToolBarHorizontal.Checked = AD == Nesting.ArrangeDirect.Horizontal;
            NestingToolBarAuto.Checked = AD == Nesting.ArrangeDirect.Auto;


        }

        private void NestingToolBarDirection_CheckedChanged(object sender, EventArgs e)
        {
            ToolStripMenuItem TSD = (ToolStripMenuItem)sender;
            // Unchecking is ignored. A new choice is stored, applied and used as the button icon,
            // and nesting is run again if it can be. Should a run already be in progress, the call
            // acts as a stop click.
            if (TSD.Checked)
            {
                Setting.ArrangeDirection = Convert.ToInt32(TSD.Tag);
                SetCutDirection();
                NestingToolBarCutDirection.Image = TSD.Image;
                if (NestingToolBarCompile.Enabled)
                    NestingToolBarCompile_Click(null, null);
            }
        }
        private void NestingToolBarRotation_CheckedChanged(object sender, EventArgs e)
        {
            Setting.ShapeRotation = NestingToolBarRotation.Checked;
            // The rotation option is stored and passed to NST, and nesting is re-run as above.
            NST.ShapeRotatable = NestingToolBarRotation.Checked;
            if (NestingToolBarCompile.Enabled)
                NestingToolBarCompile_Click(null, null);
        }
        private void NestingToolbarTextStyleAll_CheckedChanged(object sender, EventArgs e)
        {
            ToolStripMenuItem TSD = (ToolStripMenuItem)sender;
            // Stores the chosen text view, updates the menu and icon, and repaints so the labels
            // change at once.
            if (TSD.Checked)
            {
                Setting.LayoutTextView = Convert.ToInt32(TSD.Tag);
                SetTextView();
                SetTextStyles();

                FlowPanel.Refresh();
            }
        }
        private void SetTextView()
        {
            // The check marks follow Property.LayoutTextView.
            Property.LayoutTextViews V = Property.LayoutTextView;
            NestingToolbarTextStyleNone.Checked = V == Property.LayoutTextViews.None;
            NestingToolbarTextStyleAll.Checked = V == Property.LayoutTextViews.All;
            NestingToolbarTextStyleDescription.Checked = V == Property.LayoutTextViews.Description;
            NestingToolbarTextStyleDimension.Checked = V == Property.LayoutTextViews.Dimension;
        }
        private void NestingToolbarTextStyle_ButtonClick(object sender, EventArgs e)
        {
            // Cycles the text view 3, 2, 1, 0 and then back to 3.
            Setting.LayoutTextView--;
            if (Setting.LayoutTextView < 0) Setting.LayoutTextView = 3;
            SetTextView();
            SetTextStyles();

            FlowPanel.Refresh();
        }
        private void NestingToolbarTextStyle_DropDownOpening(object sender, EventArgs e)
        {
            SetTextView();
        }
        private void PrinterDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            // Prints the layout at PrinterLayoutIndex, one per page, scaled into the page margins.
            // While layouts remain, HasMorePages is set. After the last one the index returns to
            // 0. With three layouts, pages use 0, 1 and 2, then the index is reset.
            if (NST.Layouts.Length == 0) return;
            // Under Mono the page's Graphics is kept between pages, so its transform is restored.
            System.Drawing.Drawing2D.Matrix M0 = e.Graphics.Transform;
            e.Graphics.TranslateTransform(e.MarginBounds.Left, e.MarginBounds.Top);
            DrawLayout(e.Graphics, NST.Layouts[PrinterLayoutIndex], new Size(e.MarginBounds.Width, e.MarginBounds.Height), true);
            e.Graphics.Transform = M0;

            if (++PrinterLayoutIndex < NST.Layouts.Length)
                e.HasMorePages = true;
            else
                PrinterLayoutIndex = 0;
        }
        private void NestingToolbarPrint_ButtonClick(object sender, EventArgs e)
        {
            NestingToolbarPrintPrint_Click(null, null);
        }
        private void NestingToolbarPrintPrint_Click(object sender, EventArgs e)
        {
            // Printing is allowed only while export is enabled, that is, after a successful
            // nesting run with Legal3 non-zero.
            if (NestingToolBarExport.Enabled)
            {
                if (PrinterDialog.ShowDialog() == DialogResult.OK)
                {
                    // Building the preview runs PrintPage through the last layout, which resets
                    // PrinterLayoutIndex to 0 before Print starts.
                    PrinterLayoutIndex = PrinterDocument.PrinterSettings.FromPage;
                    PrinterPreview.ShowDialog();
                    PrinterDocument.Print();
                }
            }
        }
        private void NestingToolbarPrintPrintPreview_Click(object sender, EventArgs e)
        {
            if (NestingToolBarExport.Enabled)
            {
                PrinterLayoutIndex = PrinterDocument.PrinterSettings.FromPage;
                PrinterPreview.ShowDialog();
            }
        }
        private void NestingToolbarPrintPageSetup_Click(object sender, EventArgs e)
        {
            PrinterPageSetup.ShowDialog();
        }
        private void NestingToolBarOptionOption_Click(object sender, EventArgs e)
        {
            // After OK in the options dialog, the sheet grid columns are updated to match the new
            // settings.
            if (SForm.ShowDialog() == DialogResult.OK)
            {
                SetSheetListColumns();
            }
        }

        private void MainForm_KeyDown(object sender, KeyEventArgs e)
        {
            // Keyboard shortcuts with Ctrl alone: T cycles the text view, W cycles the preview
            // columns, Enter nests and E exports. Nesting and export run only when their buttons
            // are enabled.
            if (e.Control && !e.Shift && !e.Alt)
            {
                switch (e.KeyCode)
                {
                    case Keys.T:
                        NestingToolbarTextStyle_ButtonClick(null, null);
                        break;

                    case Keys.W:
                        NestingToolBarPreviewStyle_ButtonClick(null, null);
                        break;
                    case Keys.Enter:
                        if (NestingToolBarCompile.Enabled)
                            NestingToolBarCompile_Click(null, null);
                        break;
                    case Keys.E:
                        if (NestingToolBarExport.Enabled)
                            NestingToolBarExport_Click(null, null);
                        break;
                }
            }
        }

        private void NestingToolBarColumn_CheckedChanged(object sender, EventArgs e)
        {
            ToolStripMenuItem TSD = (ToolStripMenuItem)sender;
            if (TSD.Checked)
            {
                // Stores the column count from the item's Tag and resizes the previews.
                Setting.PreviewStyle = Convert.ToInt32(TSD.Tag);
                SetPreviewStyles();
            }
        }

        private void DTBAddSheetAddTable_Click(object sender, EventArgs e)
        {
            // After a choice in the lookup table, the add-sheet dialog opens with FromList set.
            if (new LUTForm(this).ShowDialog() == DialogResult.OK)
            {
                AddSheetForm.FromList = true;
                DTBAddSheet_ButtonClick(null, null);
            }
        }

        private void DTBAddSheet_ButtonClick(object sender, EventArgs e)
        {
            if (new AddSheetForm().ShowDialog() == DialogResult.OK)
            {
                // Fills a new sheet row from the dialog's static result. The single trim cell
                // shows the left margin.
                int I = SheetList.Rows.Add();
                var DGV = SheetList.Rows[I];
                var S = AddSheetForm.Sheet;
                DGV.Cells["SWidth"].Value = S.Width;
                DGV.Cells["SHeight"].Value = S.Height;
                DGV.Cells["SCount"].Value = S.Count;

                DGV.Cells["SPressure"].Value = S.Pressure;
                DGV.Cells["SStock"].Value = S.StockNumber;
                DGV.Cells["STrim"].Value = S.MarginL;
                DGV.Cells["STrimL"].Value = S.MarginL;
                DGV.Cells["STrimR"].Value = S.MarginR;
                DGV.Cells["STrimT"].Value = S.MarginT;
                DGV.Cells["STrimB"].Value = S.MarginB;
                DGV.Cells["SDescription"].Value = S.Description;
                RefreshSheetThumbnail(I);
                RefreshSheetIndex(I);
                SetLeftStatusSheet();
                DGV.Cells[0].Selected = true;
            }
        }

        private void DTBAddSheetAdd_Click(object sender, EventArgs e)
        {
            DTBAddSheet_ButtonClick(null, null);
        }
        /// <summary>
        /// Clips a subject polygon against each edge of clipPolygon in turn (Sutherland–Hodgman).
        /// Points on the left of an edge count as inside, so the clip polygon should be convex and
        /// wound counter-clockwise. If the first and last subject points differ, the wrap-around
        /// edge is not clipped.
        /// </summary>
        public List<PointF> GetPolygonIntersection(List<PointF> subjectPolygon, List<PointF> clipPolygon)
        {
            bool isClosed = subjectPolygon[0] == subjectPolygon[subjectPolygon.Count - 1];
            List<PointF> outputList = new List<PointF>(subjectPolygon);

            for (int i = 0; i < clipPolygon.Count; i++)
            {
                List<PointF> inputList = new List<PointF>(outputList);
                outputList.Clear();

                PointF clipEdgeStart = clipPolygon[i];
                PointF clipEdgeEnd = clipPolygon[(i + 1) % clipPolygon.Count];

                for (int j = isClosed ? 0 : 1; j < inputList.Count; j++)
                {
                    var currentPoint = inputList[j];
                    var prevPoint = inputList[(j - 1 + inputList.Count) % inputList.Count];

                    bool isCurrentInside = IsInside(clipEdgeStart, clipEdgeEnd, currentPoint);
                    bool isPrevInside = IsInside(clipEdgeStart, clipEdgeEnd, prevPoint);

                    // For each subject edge: both ends inside keeps the end point; entering the
                    // clip area adds the crossing and then the end point; leaving adds only the
                    // crossing.
                    if (isCurrentInside)
                    {
                        if (!isPrevInside)
                        {
                            // Intersection occurred, compute intersection point and add it to the output
                            var intersection = GetIntersection(clipEdgeStart, clipEdgeEnd, prevPoint, currentPoint);
                            outputList.Add(intersection);
                        }

                        // Add the current point to the output, as it's inside the clipping edge
                        outputList.Add(currentPoint);
                    }
                    else if (isPrevInside)
                    {
                        // Intersection occurred, compute intersection point and add it to the output
                        var intersection = GetIntersection(clipEdgeStart, clipEdgeEnd, prevPoint, currentPoint);
                        outputList.Add(intersection);
                    }
                }
            }

            return outputList;
        }
        /// <summary>
        /// Sign of the cross product, with zero counting as inside. For edge (0,0) to (10,0), point
        /// (5,3) gives 30, which is inside, and (5,-3) gives -30, which is outside.
        /// </summary>
        bool IsInside(PointF edgeStart, PointF edgeEnd, PointF point)
        {
            return (edgeEnd.X - edgeStart.X) * (point.Y - edgeStart.Y) - (edgeEnd.Y - edgeStart.Y) * (point.X - edgeStart.X) >= 0;
        }
        /// <summary>
        /// Intersects the two infinite lines, each written as A·x + B·y = C, by Cramer's rule. Edge
        /// (0,0)-(10,0) and line (5,-5)-(5,5) give a determinant of 100 and the point (5,0).
        /// Parallel lines return a NaN point.
        /// </summary>
        PointF GetIntersection(PointF edgeStart, PointF edgeEnd, PointF lineStart, PointF lineEnd)
        {
            double A1 = edgeEnd.Y - edgeStart.Y;
            double B1 = edgeStart.X - edgeEnd.X;
            double C1 = A1 * edgeStart.X + B1 * edgeStart.Y;

            double A2 = lineEnd.Y - lineStart.Y;
            double B2 = lineStart.X - lineEnd.X;
            double C2 = A2 * lineStart.X + B2 * lineStart.Y;

            double determinant = A1 * B2 - A2 * B1;

            if (determinant == 0)
            {
                // Lines are parallel, no intersection point
                return new PointF(float.NaN, float.NaN);
            }

            var intersectionX = (float)((B2 * C1 - B1 * C2) / determinant);
            var intersectionY = (float)((A1 * C2 - A2 * C1) / determinant);

            return new PointF(intersectionX, intersectionY);
        }
        #endregion
    }
}
