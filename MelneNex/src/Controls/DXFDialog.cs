/*
 * Loads a DXF drawing through an interpreter, turns each object with at least two points into a
 * part in a view control, and lets the user zoom, transform, choose an edit mode and a start point
 * before confirming. The constructor keeps the file name only when it names an existing .dxf file.
 * The Load handler then restores window and toolbar state from settings, opens the file and makes
 * the form visible. OK and Save and Open call GeneratePath, which finds the bounds, picks an
 * origin and writes the enabled parts, shifted to that origin, into the static Path, OMin, OMax
 * and Velocity fields for the caller to read after closing. Settings are read on load and written
 * back on every close.
 */
using MidaRo;
using PointD = MidaRo.Interpreter.PointD;
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using MelneNex.Properties;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms.ComponentModel.Com2Interop;

namespace MelneNex.Controls
{
    /// <summary>
    /// The results are exchanged through static fields, so a later dialog overwrites what an
    /// earlier one left there.
    /// </summary>
    public class DXFDialog : Form
    {

        
        /// <summary>
        /// Parses the drawing; the constructor sets its Reverse flags, and PolylineOnly is set
        /// again before each Open.
        /// </summary>
        Interpreter RadDXF = new Interpreter();
        /// <summary>
        /// This holds the output read after the dialog closes: one point array per enabled part,
        /// relative to the chosen start point.
        /// </summary>
        public static PointD[][] Path;
        /// <summary>
        /// Velocity is filled from settings on load and from the velocity text box on OK or Save
        /// and Open.
        /// </summary>
        public static float Velocity;
        /// <summary>
        /// OpenFile reads this: a value above zero passes it to the interpreter's Grind, and zero
        /// or less skips grinding.
        /// </summary>
        public static double Grind;
        /// <summary>
        /// When true, OpenFile calls SimpleWeld right after opening the file.
        /// </summary>
        public static bool Optimize;
        /// <summary>
        /// These are the three edit-mode buttons; their Tag strings must be names of
        /// DXFView.EditModes because Enum.Parse reads them.
        /// </summary>
        ToolStripButton[] EditModeControls;
        /// <summary>
        /// These are the five start-point menu items; Load compares each Tag with the current start
        /// point to choose the drop-down image.
        /// </summary>
        ToolStripItem[] StartPointControls;
        /// <summary>
        /// This stays empty unless the constructor accepts the file, and Load treats empty as the
        /// signal to close.
        /// </summary>
        string myFileName = "";
        /// <summary>
        /// These are the bounds of all parts, enabled or not, in drawing coordinates.
        /// </summary>
        public static PointD OMin;
        public static PointD OMax;

        /// <summary>
        /// The check is case-insensitive because of ToLower, so "PART.DXF" is accepted while
        /// "part.dwg" or a missing file leaves the name empty.
        /// </summary>
        public DXFDialog(string FileName, bool Reverse, bool ReverseObject)
        {
            if (FileName != null && FileName.Length > 0 && File.Exists(FileName) && System.IO.Path.GetExtension(FileName).ToLower() == ".dxf")
            {
                myFileName = FileName;
            }
            // The toolbar items are created here, so the two arrays below must be built afterwards
            // or they would hold nulls.
            InitializeComponent();
            EditModeControls = new ToolStripButton[] { ToolBarNone, ToolBarManual, ToolBarSelect };
            StartPointControls = new ToolStripItem[] { ToolBarStartPointFirstPoint, ToolBarStartPointLeftBottom, ToolBarStartPointLeftTop, ToolBarStartPointRightTop, ToolBarStartPointRightBottom};
            // The flags are set before Load opens the file, so they already apply to the first
            // read.
            RadDXF.Reverse = Reverse;
            RadDXF.ReverseObjects = ReverseObject;
            
        }

        private void TestForm_Load(object sender, EventArgs e)
        {
            try
            {
                // The constructor leaves the name empty unless it got an existing .dxf file, so
                // the dialog closes at once.
                if (myFileName.Length > 0)
                {
                    // The saved location and size are combined into one Bounds rectangle, and
                    // FormClosing saves both again.
                    Bounds = new Rectangle(Settings.Default.DXFDialogLocation, Settings.Default.DXFDialogSize);
                    Velocity = Settings.Default.DXFDialogVelocity;
                    ToolBarVelocity.Text = Settings.Default.DXFDialogVelocity.ToString();
                    // The chained assignment sets the interpreter filter and the button state from
                    // the same saved value.
                    RadDXF.PolylineOnly = ToolBarPolyline.Checked = Settings.Default.DXFDialogPolyline;
                    // The interpreter always gets FirstPoint; the user's start-point choice lives
                    // on the view and is applied only in GeneratePath.
                    RadDXF.StartPoint = Interpreter.StartPoints.FirstPoint;
                    // The view draws the overall border. GeneratePath instead reads the border
                    // button, which starts unchecked and hidden, so its corners come only from
                    // enabled parts.
                    DXF.OveralBorder = true;

                    try
                    {
                        // OpenFile has its own try, so a file error cancels only this dialog
                        // instead of reaching the outer catch, which exits the application.
                        OpenFile();
                    }
                    catch (Exception fileEx)
                    {
                        MessageBox.Show(fileEx.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        DialogResult = DialogResult.Cancel;
                        Close();
                        return;
                    }
                    // A null setting falls back to Select.
                    string x = Settings.Default.DXFDialogEditMode;
                    if (x == null)
                    {
                        x = DXFView.EditModes.Select.ToString();
                    }
                    // Enum.Parse throws on a stored name that is not a member, and that exception
                    // reaches the catch below.
                    DXF.EditMode = (DXFView.EditModes)Enum.Parse(typeof(DXFView.EditModes), x);
                    // The button whose Tag matches the mode name is checked, and the other two are
                    // cleared.
                    foreach (ToolStripButton ee in EditModeControls)
                    {
                        string s = (string)ee.Tag;
                        ee.Checked = (s == DXF.EditMode.ToString());
                    }
                    // A null start point falls back to LeftBottom.
                    string Start = Settings.Default.DXFDialogStartPoint;
                    if (Start == null)
                    {
                        Start = DXFView.StartPoints.LeftBottom.ToString();
                    }
                    DXF.StartPoint = (DXFView.StartPoints)Enum.Parse(typeof(DXFView.StartPoints), Start);
                    // Only the drop-down image follows the chosen start point; the menu items'
                    // check state is left as it is.
                    foreach (ToolStripItem ff in StartPointControls)
                    {
                        if ((string)ff.Tag == DXF.StartPoint.ToString()) ToolBarStartPoint.Image = ff.Image;
                    }
                    // This writes the resolved values back so that a null setting is replaced by
                    // its default.
                    Settings.Default.DXFDialogEditMode = DXF.EditMode.ToString();
                    Settings.Default.DXFDialogStartPoint = DXF.StartPoint.ToString();
                    DXF.SetLimit();
                    // The designer starts the form at Opacity 0, so it stays invisible until
                    // loading succeeds. Opacity is clamped to at most 1, so 100 means fully
                    // opaque.
                    this.Opacity = 100;
                    // The timer drives the dash animation through DashTimer_Tick.
                    DashTimer.Enabled = true;
                }
                else
                {
                    // With no accepted file, the dialog closes before it is seen; FormClosing
                    // still runs and saves settings.
                    Close();
                }
            }
            catch (Exception ex)
            {
                // This strips the last three path segments of the per-user data folder. For
                // example, C:\x\Local\A\B\1.0 becomes C:\x\Local (on Mono, ~/.local/share).
                string s = Application.LocalUserAppDataPath;
                int i = s.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
                i = s.LastIndexOf(System.IO.Path.DirectorySeparatorChar, i - 1);
                i = s.LastIndexOf(System.IO.Path.DirectorySeparatorChar, i - 1);
                s = s.Substring(0, i);


                MessageBox.Show(ex.Message + "\n To solve this problem delete Brineto folder from this address:\n" + s, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // The folder is opened for the user (where there is an explorer.exe) and then the
                // whole application exits, not only this dialog.
                try { Process.Start("explorer.exe", s); } catch (Win32Exception) { }
                // Pending window messages are pumped before the thread and then the application
                // are shut down.
                Application.DoEvents();
                Application.DoEvents();
                Application.ExitThread();
                Application.Exit();
            }
        }
        /// <summary>
        /// Opens the file, optionally welds and grinds, and then replaces the view's parts. Load
        /// catches its exceptions, but ToolBarPolyline_Click does not.
        /// </summary>
        private void OpenFile()
        {
            // The polyline filter is reread from settings on every reload, and the part list is
            // rebuilt, which drops any rotation, flip or arrangement.
            RadDXF.PolylineOnly = Settings.Default.DXFDialogPolyline;
            // myFileName was validated in the constructor, so Open is only reached with an
            // existing .dxf path.
            RadDXF.Open(myFileName);
            // Optimize and Grind are static and must be set before the dialog loads. Welding runs
            // before grinding.
            if (Optimize)
            {
                RadDXF.SimpleWeld(); 
            }
            if (Grind > 0)
            {
                RadDXF.Grind(Grind);
            }
            List<DXFView.Parts> Parts = new List<DXFView.Parts>();
            foreach (MidaRo.Interpreter.Object Object in RadDXF.Objects)
            {
                // Objects with fewer than two points give no path and are skipped.
                if (Object.Points.Length > 1) Parts.Add(new DXFView.Parts(Object.Points));
            }
            // The view gets a fresh array, so parts from a previous load are discarded.
            DXF.Part = Parts.ToArray();
        }
        private void ToolBarStartPoint_Click(object sender, EventArgs e)
        {
            ToolStripButton bS = (ToolStripButton)sender;
            foreach (ToolStripItem m in StartPointControls)
            {
                ToolStripButton b = (ToolStripButton)m;
                b.Checked = (m == bS);
            }
            DXF.StartPoint = (DXFView.StartPoints)Enum.Parse(typeof(DXFView.StartPoints), (string)bS.Tag);
        }
        /// <summary>
        /// Works like a radio group: the clicked button is checked, the others are cleared, and its
        /// Tag is parsed into the view's edit mode.
        /// </summary>
        private void ToolBarEditMode_Click(object sender, EventArgs e)
        {
            ToolStripButton bS = (ToolStripButton)sender;
            foreach (ToolStripButton m in EditModeControls)
            {
                m.Checked = (m == bS);
            }
            DXF.EditMode = (DXFView.EditModes)Enum.Parse(typeof(DXFView.EditModes), (string)bS.Tag);
        }
        private void ToolBarZoom_Click(object sender, EventArgs e)
        {
            // The Tag holds "0" for fit, "-1" for zoom out and "1" for zoom in.
            DXF.Zoom(Convert.ToInt32(((ToolStripButton)sender).Tag));
        }
        private void ToolBarFlipV_Click(object sender, EventArgs e)
        {
            DXF.FlipVertical();
        }
        private void ToolBarFlipH_Click(object sender, EventArgs e)
        {
            DXF.FlipHorizontal();
        }
        /// <summary>
        /// Path is not regenerated on Cancel, so it keeps any value left by an earlier OK.
        /// </summary>
        private void ToolBarExit_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Path is built before Close, so the caller can read it once ShowDialog returns OK.
        /// </summary>
        private void ToolBarOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            GeneratePath();
            Close();
        }
        /// <summary>
        /// Makes two bounding passes over the parts: the first feeds the start-point corner, and
        /// the second extends it over disabled parts for OMin and OMax. It then shifts every
        /// enabled part to the chosen origin.
        /// </summary>
        private void GeneratePath()
        {
            float Vel;
            // Unparseable text keeps the previous Velocity.
            if (float.TryParse(ToolBarVelocity.Text, out Vel)) DXFDialog.Velocity = Vel;
            List<PointD[]> tmp = new List<PointD[]>();
            // A null or empty part list skips everything and leaves tmp empty.
            if (DXF.Part != null && DXF.Part.Length > 0)
            {
                // This is the fallback origin. FirstPoint keeps it when no part is enabled.
                PointD Ms0 = DXF.Part[0].BasePoints[0];
                // Each minimum starts at MaxValue and each maximum at MinValue, so the first
                // counted point sets all four.
                double MinX = double.MaxValue;
                double MaxX = double.MinValue;
                double MaxY = double.MinValue;
                double MinY = double.MaxValue;

                //calculate overall border here
                foreach (DXFView.Parts i in DXF.Part)
                {
                    // When the border button is unchecked, the corners come only from enabled
                    // parts. If no part is enabled, MinX stays at double.MaxValue and the corner
                    // cases give meaningless origins.
                    if (ToolBarBorder.Checked || i.Enabled)
                    {
                        foreach (PointD j in i.BasePoints)
                        {
                            if (j.X < MinX) MinX = j.X;
                            if (j.X > MaxX) MaxX = j.X;
                            if (j.Y < MinY) MinY = j.Y;
                            if (j.Y > MaxY) MaxY = j.Y;
                        }
                    }
                }
                //calculate work peice overlimit here
                double OMinX = MinX;
                double OMaxX = MaxX;
                double OMaxY = MaxY;
                double OMinY = MinY;
                foreach (DXFView.Parts i in DXF.Part)
                {
                    if (!i.Enabled)
                    {
                        foreach (PointD j in i.BasePoints)
                        {
                            if (j.X < OMinX) OMinX = j.X;
                            if (j.X > OMaxX) OMaxX = j.X;
                            if (j.Y < OMinY) OMinY = j.Y;
                            if (j.Y > OMaxY) OMaxY = j.Y;
                        }
                    }
                }
                // OMin and OMax are stored before the shift below, so they stay in drawing
                // coordinates and not relative to the start point.
                OMin = new PointD(OMinX,OMinY);
                OMax = new PointD(OMaxX, OMaxY);
                // Each corner comes from the bounds above. For example, X 10..110 and Y 5..55 with
                // RightTop gives (110,55).
                switch (DXF.StartPoint)
                {
                    case DXFView.StartPoints.RightBottom:
                        Ms0 = new PointD(MaxX, MinY);
                        break;
                    case DXFView.StartPoints.RightTop:
                        Ms0 = new PointD(MaxX, MaxY);
                        break;
                    case DXFView.StartPoints.LeftTop:
                        Ms0 = new PointD(MinX, MaxY);
                        break;
                    case DXFView.StartPoints.LeftBottom:
                        Ms0 = new PointD(MinX, MinY);
                        break;
                    // The origin is the first point of the first enabled part in list order. For
                    // example, if part 0 is disabled and part 1 starts at (40,20), the origin is
                    // (40,20).
                    case DXFView.StartPoints.FirstPoint:
                        foreach (DXFView.Parts part in DXF.Part)
                        {
                            if (part.Enabled)
                            {
                                Ms0 = part.BasePoints[0];
                                break;
                            }
                        }
                        break;
                }
                foreach (DXFView.Parts i in DXF.Part)
                {
                    if (i.Enabled)
                    {
                        // Each part's BasePoints array is shifted in place and then added to Path,
                        // so Path and the view share the same arrays. Running this twice shifts
                        // the parts twice. For example, with LeftBottom at (10,5), the point
                        // (60,30) becomes (50,25).
                        for (int j = 0; j < i.BasePoints.Length; j++) i.BasePoints[j] -= Ms0;
                        // Only enabled parts are added, so Path can hold fewer arrays than
                        // DXF.Part.
                        tmp.Add(i.BasePoints);
                    }
                }
            }
            // An empty drawing or no enabled parts gives an empty array, never null.
            Path = tmp.ToArray();
        }
        /// <summary>
        /// Settings are saved on every close, including Cancel.
        /// </summary>
        private void DXFDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Location and Size are saved here and restored together as Bounds by Load.
            Settings.Default.DXFDialogLocation = Location;
            Settings.Default.DXFDialogSize = Size;
            float Vel;
            // Text that does not parse keeps the previously saved velocity.
            if (float.TryParse(ToolBarVelocity.Text, out Vel)) Settings.Default.DXFDialogVelocity = Vel;
            Settings.Default.DXFDialogEditMode = DXF.EditMode.ToString();
            Settings.Default.DXFDialogStartPoint = DXF.StartPoint.ToString();
            // Without Save, the values set above would not persist past this session.
            Settings.Default.Save();
        }

        private void ToolBarCCW_Click(object sender, EventArgs e)
        {
            DXF.RotateCCW(); ;
        }

        private void ToolBarCW_Click(object sender, EventArgs e)
        {
            DXF.RotateCW();
        }

        /// <summary>
        /// The button has no CheckOnClick, so the check is flipped by hand. The new value is saved,
        /// and the file is reopened with the new filter.
        /// </summary>
        private void ToolBarPolyline_Click(object sender, EventArgs e)
        {
            ToolBarPolyline.Checked = !ToolBarPolyline.Checked;
            Settings.Default.DXFDialogPolyline = RadDXF.PolylineOnly = ToolBarPolyline.Checked;
            OpenFile();
            DXFView.EditModes d = DXF.EditMode;
            // The mode passes through Null first, so the setter sees a change and applies the
            // restored mode to the reloaded parts.
            DXF.EditMode = DXFView.EditModes.Null;
            DXF.EditMode = d;
            // Invalidate forces a redraw of the reloaded parts.
            DXF.Invalidate();
        }

        private void DXFDialog_KeyPress(object sender, KeyPressEventArgs e)
        {
            // KeyPreview is set, so Enter confirms even while the velocity box has focus.
            if (e.KeyChar == 13) // enter key pressed
            {
                ToolBarOK_Click(null, null);
            }
            else if (e.KeyChar == 27) //escape key pressed
            {
                ToolBarExit_Click(null, null);
            }
        }

        private void ToolBarSaveOK_Click(object sender, EventArgs e)
        {
            // Yes marks Save and Open, and OK marks plain Open, so the caller can tell them apart.
            DialogResult = DialogResult.Yes;
            GeneratePath();
            Close();
        }

        /// <summary>
        /// The button copies the picked item's image and text. Its Tag must be a name of
        /// DXFView.StartPoints for Enum.Parse.
        /// </summary>
        private void ToolBarStartPoint_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            ToolBarStartPoint.Image = e.ClickedItem.Image;
            ToolBarStartPoint.Text = e.ClickedItem.Text;
            DXF.StartPoint = (DXFView.StartPoints)Enum.Parse(typeof(DXFView.StartPoints), (string)e.ClickedItem.Tag);
        }

        private void ToolBarTransform_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            ToolBarTransform.Image = e.ClickedItem.Image;
            ToolBarTransform.Text = e.ClickedItem.Text;
            // The split button keeps the last chosen action in Tag, and a plain click repeats it.
            // It starts as FlipVertical.
            ToolBarTransform.Tag = e.ClickedItem.Tag;
            ToolBarTransformMethod(e.ClickedItem.Tag.ToString());
        }
        /// <summary>
        /// A Tag matching none of the four names does nothing.
        /// </summary>
        private void ToolBarTransformMethod(string Tag)
        {
            switch (Tag)
            {
                case "RotateCW":
                    DXF.RotateCW(); ;
                    break;
                case "RotateCCW":
                    DXF.RotateCCW();
                    break;
                case "FlipHorizontal":
                    DXF.FlipHorizontal();
                    break;
                case "FlipVertical":
                    DXF.FlipVertical();
                    break;
            }
        }

        /// <summary>
        /// A click on the main part of the split button repeats the action stored in its Tag.
        /// </summary>
        private void ToolBarTransform_ButtonClick(object sender, EventArgs e)
        {
            ToolBarTransformMethod(ToolBarTransform.Tag.ToString());
        }

        /// <summary>
        /// Toggles by hand like the polyline button. The new value goes to the view, to settings
        /// and, through the checked state, to GeneratePath's corner bounds.
        /// </summary>
        private void ToolBarBorder_Click(object sender, EventArgs e)
        {
            ToolBarBorder.Checked = !ToolBarBorder.Checked;
            DXF.OveralBorder = ToolBarBorder.Checked;
            Settings.Default.DXFDialogBorder = ToolBarBorder.Checked;
            DXF.Invalidate();
        }

        /// <summary>
        /// CheckOnClick is set on this button, so Checked already holds the new state when this
        /// fires.
        /// </summary>
        private void ToolBarTraverse_CheckedChanged(object sender, EventArgs e)
        {
            DXF.DrawTraverse = ToolBarTraverse.Checked;
        }

        private void ToolBarOptimize_Click(object sender, EventArgs e)
        {
            DXF.Optimize();
        }

        private void DashTimer_Tick(object sender, EventArgs e)
        {
            // The offset steps by 0.1 and wraps to stay in [0,1).
            DXF.DashOffset = (DXF.DashOffset + 0.1f) % 1;
            DXF.Invalidate();
        }

        /// <summary>
        /// This container owns DashTimer, so disposing it stops and releases the timer.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the toolbar and view. The Tag strings set here are parsed as enum names, as zoom
        /// steps or as transform names by the handlers above. It also starts the form at Opacity 0
        /// with KeyPreview on.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DXFDialog));
            this.ToolBar = new System.Windows.Forms.ToolStrip();
            this.ToolBarZoomFit = new System.Windows.Forms.ToolStripButton();
            this.ToolBarZoomOut = new System.Windows.Forms.ToolStripButton();
            this.ToolBarZoomIn = new System.Windows.Forms.ToolStripButton();
            this.ToolBarS6 = new System.Windows.Forms.ToolStripSeparator();
            this.ToolBarStartPoint = new System.Windows.Forms.ToolStripDropDownButton();
            this.ToolBarStartPointRightBottom = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolBarStartPointRightTop = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolBarStartPointLeftTop = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolBarStartPointLeftBottom = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolBarStartPointFirstPoint = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolBarS4 = new System.Windows.Forms.ToolStripSeparator();
            this.ToolBarTransform = new System.Windows.Forms.ToolStripSplitButton();
            this.rotateCWToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rotateCCWToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.flipHorizontalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.flipVerticalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolBarS5 = new System.Windows.Forms.ToolStripSeparator();
            this.ToolBarSelect = new System.Windows.Forms.ToolStripButton();
            this.ToolBarManual = new System.Windows.Forms.ToolStripButton();
            this.ToolBarNone = new System.Windows.Forms.ToolStripButton();
            this.ToolBarExit = new System.Windows.Forms.ToolStripButton();
            this.ToolBarOK = new System.Windows.Forms.ToolStripButton();
            this.ToolBarSaveOK = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.ToolBarOptimize = new System.Windows.Forms.ToolStripButton();
            this.ToolBarS9 = new System.Windows.Forms.ToolStripSeparator();
            this.ToolBarPolyline = new System.Windows.Forms.ToolStripButton();
            this.ToolBarTraverse = new System.Windows.Forms.ToolStripButton();
            this.ToolBarS1 = new System.Windows.Forms.ToolStripSeparator();
            this.ToolBarBorder = new System.Windows.Forms.ToolStripButton();
            this.ToolBarS8 = new System.Windows.Forms.ToolStripSeparator();
            this.ToolBarVL = new System.Windows.Forms.ToolStripLabel();
            this.ToolBarVelocity = new System.Windows.Forms.ToolStripTextBox();
            this.DXF = new DXFView();
            this.DashTimer = new System.Windows.Forms.Timer(this.components);
            this.ToolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // ToolBar
            // 
            this.ToolBar.BackColor = System.Drawing.SystemColors.Control;
            this.ToolBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.ToolBar.GripMargin = new System.Windows.Forms.Padding(0);
            this.ToolBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.ToolBar.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.ToolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolBarZoomFit,
            this.ToolBarZoomOut,
            this.ToolBarZoomIn,
            this.ToolBarS6,
            this.ToolBarStartPoint,
            this.ToolBarS4,
            this.ToolBarTransform,
            this.ToolBarS5,
            this.ToolBarSelect,
            this.ToolBarManual,
            this.ToolBarNone,
            this.ToolBarExit,
            this.ToolBarOK,
            this.ToolBarSaveOK,
            this.toolStripSeparator1,
            this.ToolBarOptimize,
            this.ToolBarS9,
            this.ToolBarPolyline,
            this.ToolBarTraverse,
            this.ToolBarS1,
            this.ToolBarBorder,
            this.ToolBarS8,
            this.ToolBarVL,
            this.ToolBarVelocity});
            this.ToolBar.Location = new System.Drawing.Point(0, 418);
            this.ToolBar.Name = "ToolBar";
            this.ToolBar.Padding = new System.Windows.Forms.Padding(6, 2, 6, 2);
            this.ToolBar.Size = new System.Drawing.Size(1106, 44);
            this.ToolBar.TabIndex = 1;
            // 
            // ToolBarZoomFit
            // 
            this.ToolBarZoomFit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ToolBarZoomFit.Image = Resources.OverallZoom;
            this.ToolBarZoomFit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ToolBarZoomFit.Margin = new System.Windows.Forms.Padding(1);
            this.ToolBarZoomFit.Name = "ToolBarZoomFit";
            this.ToolBarZoomFit.Size = new System.Drawing.Size(36, 38);
            this.ToolBarZoomFit.Tag = "0";
            this.ToolBarZoomFit.Text = "Zoom Fit";
            this.ToolBarZoomFit.Click += new System.EventHandler(this.ToolBarZoom_Click);
            // 
            // ToolBarZoomOut
            // 
            this.ToolBarZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ToolBarZoomOut.Image = Resources.ZoomOut;
            this.ToolBarZoomOut.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ToolBarZoomOut.Margin = new System.Windows.Forms.Padding(1);
            this.ToolBarZoomOut.Name = "ToolBarZoomOut";
            this.ToolBarZoomOut.Size = new System.Drawing.Size(36, 38);
            this.ToolBarZoomOut.Tag = "-1";
            this.ToolBarZoomOut.Text = "Zoom Out";
            this.ToolBarZoomOut.Click += new System.EventHandler(this.ToolBarZoom_Click);
            // 
            // ToolBarZoomIn
            // 
            this.ToolBarZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ToolBarZoomIn.Image = Resources.ZoomIn;
            this.ToolBarZoomIn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ToolBarZoomIn.Margin = new System.Windows.Forms.Padding(1);
            this.ToolBarZoomIn.Name = "ToolBarZoomIn";
            this.ToolBarZoomIn.Size = new System.Drawing.Size(36, 38);
            this.ToolBarZoomIn.Tag = "1";
            this.ToolBarZoomIn.Text = "Zoom In";
            this.ToolBarZoomIn.Click += new System.EventHandler(this.ToolBarZoom_Click);
            // 
            // ToolBarS6
            // 
            this.ToolBarS6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.ToolBarS6.Name = "ToolBarS6";
            this.ToolBarS6.Size = new System.Drawing.Size(6, 40);
            // 
            // ToolBarStartPoint
            // 
            this.ToolBarStartPoint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ToolBarStartPoint.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolBarStartPointRightBottom,
            this.ToolBarStartPointRightTop,
            this.ToolBarStartPointLeftTop,
            this.ToolBarStartPointLeftBottom,
            this.ToolBarStartPointFirstPoint});
            this.ToolBarStartPoint.Image = ((System.Drawing.Image)(resources.GetObject("ToolBarStartPoint.Image")));
            this.ToolBarStartPoint.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ToolBarStartPoint.Name = "ToolBarStartPoint";
            this.ToolBarStartPoint.Size = new System.Drawing.Size(54, 37);
            this.ToolBarStartPoint.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.ToolBarStartPoint_DropDownItemClicked);
            // 
            // ToolBarStartPointRightBottom
            // 
            this.ToolBarStartPointRightBottom.Image = Resources.RightButtom;
            this.ToolBarStartPointRightBottom.Name = "ToolBarStartPointRightBottom";
            this.ToolBarStartPointRightBottom.Size = new System.Drawing.Size(256, 38);
            this.ToolBarStartPointRightBottom.Tag = "RightBottom";
            this.ToolBarStartPointRightBottom.Text = "Rigth Bottom";
            // 
            // ToolBarStartPointRightTop
            // 
            this.ToolBarStartPointRightTop.Image = Resources.RightTop;
            this.ToolBarStartPointRightTop.Name = "ToolBarStartPointRightTop";
            this.ToolBarStartPointRightTop.Size = new System.Drawing.Size(256, 38);
            this.ToolBarStartPointRightTop.Tag = "RightTop";
            this.ToolBarStartPointRightTop.Text = "Right Top";
            // 
            // ToolBarStartPointLeftTop
            // 
            this.ToolBarStartPointLeftTop.Image = Resources.LeftTop;
            this.ToolBarStartPointLeftTop.Name = "ToolBarStartPointLeftTop";
            this.ToolBarStartPointLeftTop.Size = new System.Drawing.Size(256, 38);
            this.ToolBarStartPointLeftTop.Tag = "LeftTop";
            this.ToolBarStartPointLeftTop.Text = "Left Top";
            // 
            // ToolBarStartPointLeftBottom
            // 
            this.ToolBarStartPointLeftBottom.Image = Resources.LeftButtom;
            this.ToolBarStartPointLeftBottom.Name = "ToolBarStartPointLeftBottom";
            this.ToolBarStartPointLeftBottom.Size = new System.Drawing.Size(256, 38);
            this.ToolBarStartPointLeftBottom.Tag = "LeftBottom";
            this.ToolBarStartPointLeftBottom.Text = "Left Bottom";
            // 
            // ToolBarStartPointFirstPoint
            // 
            this.ToolBarStartPointFirstPoint.Image = Resources.FirstPoint;
            this.ToolBarStartPointFirstPoint.Name = "ToolBarStartPointFirstPoint";
            this.ToolBarStartPointFirstPoint.Size = new System.Drawing.Size(256, 38);
            this.ToolBarStartPointFirstPoint.Tag = "FirstPoint";
            this.ToolBarStartPointFirstPoint.Text = "First Point";
            // 
            // ToolBarS4
            // 
            this.ToolBarS4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.ToolBarS4.Name = "ToolBarS4";
            this.ToolBarS4.Size = new System.Drawing.Size(6, 40);
            // 
            // ToolBarTransform
            // 
            this.ToolBarTransform.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ToolBarTransform.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.rotateCWToolStripMenuItem,
            this.rotateCCWToolStripMenuItem,
            this.flipHorizontalToolStripMenuItem,
            this.flipVerticalToolStripMenuItem});
            this.ToolBarTransform.Image = Resources.FlipVertical;
            this.ToolBarTransform.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ToolBarTransform.Name = "ToolBarTransform";
            this.ToolBarTransform.Size = new System.Drawing.Size(59, 37);
            this.ToolBarTransform.Tag = "FlipVertical";
            this.ToolBarTransform.Text = "Flip Vertical";
            this.ToolBarTransform.ButtonClick += new System.EventHandler(this.ToolBarTransform_ButtonClick);
            this.ToolBarTransform.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.ToolBarTransform_DropDownItemClicked);
            // 
            // rotateCWToolStripMenuItem
            // 
            this.rotateCWToolStripMenuItem.Image = Resources.RotateCW;
            this.rotateCWToolStripMenuItem.Name = "rotateCWToolStripMenuItem";
            this.rotateCWToolStripMenuItem.Size = new System.Drawing.Size(269, 38);
            this.rotateCWToolStripMenuItem.Tag = "RotateCW";
            this.rotateCWToolStripMenuItem.Text = "Rotate CW";
            // 
            // rotateCCWToolStripMenuItem
            // 
            this.rotateCCWToolStripMenuItem.Image = Resources.RotateCCW;
            this.rotateCCWToolStripMenuItem.Name = "rotateCCWToolStripMenuItem";
            this.rotateCCWToolStripMenuItem.Size = new System.Drawing.Size(269, 38);
            this.rotateCCWToolStripMenuItem.Tag = "RotateCCW";
            this.rotateCCWToolStripMenuItem.Text = "Rotate CCW";
            // 
            // flipHorizontalToolStripMenuItem
            // 
            this.flipHorizontalToolStripMenuItem.Image = Resources.FlipHorizontal;
            this.flipHorizontalToolStripMenuItem.Name = "flipHorizontalToolStripMenuItem";
            this.flipHorizontalToolStripMenuItem.Size = new System.Drawing.Size(269, 38);
            this.flipHorizontalToolStripMenuItem.Tag = "FlipHorizontal";
            this.flipHorizontalToolStripMenuItem.Text = "Flip Horizontal";
            // 
            // flipVerticalToolStripMenuItem
            // 
            this.flipVerticalToolStripMenuItem.Image = Resources.FlipVertical;
            this.flipVerticalToolStripMenuItem.Name = "flipVerticalToolStripMenuItem";
            this.flipVerticalToolStripMenuItem.Size = new System.Drawing.Size(269, 38);
            this.flipVerticalToolStripMenuItem.Tag = "FlipVertical";
            this.flipVerticalToolStripMenuItem.Text = "Flip Vertical";
            // 
            // ToolBarS5
            // 
            this.ToolBarS5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.ToolBarS5.Name = "ToolBarS5";
            this.ToolBarS5.Size = new System.Drawing.Size(6, 40);
            // 
            // ToolBarSelect
            // 
            this.ToolBarSelect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ToolBarSelect.Image = Resources.DisablePart;
            this.ToolBarSelect.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ToolBarSelect.Margin = new System.Windows.Forms.Padding(1);
            this.ToolBarSelect.Name = "ToolBarSelect";
            this.ToolBarSelect.Size = new System.Drawing.Size(36, 38);
            this.ToolBarSelect.Tag = "Select";
            this.ToolBarSelect.Text = "Select Objects";
            this.ToolBarSelect.Click += new System.EventHandler(this.ToolBarEditMode_Click);
            // 
            // ToolBarManual
            // 
            this.ToolBarManual.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ToolBarManual.Image = Resources.ManualPart;
            this.ToolBarManual.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ToolBarManual.Margin = new System.Windows.Forms.Padding(1);
            this.ToolBarManual.Name = "ToolBarManual";
            this.ToolBarManual.Size = new System.Drawing.Size(36, 38);
            this.ToolBarManual.Tag = "ManualArrange";
            this.ToolBarManual.Text = "Arrange Objects";
            this.ToolBarManual.Click += new System.EventHandler(this.ToolBarEditMode_Click);
            // 
            // ToolBarNone
            // 
            this.ToolBarNone.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ToolBarNone.Image = Resources.DefaultPart;
            this.ToolBarNone.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ToolBarNone.Margin = new System.Windows.Forms.Padding(1);
            this.ToolBarNone.Name = "ToolBarNone";
            this.ToolBarNone.Size = new System.Drawing.Size(36, 38);
            this.ToolBarNone.Tag = "None";
            this.ToolBarNone.Text = "Default Arrange";
            this.ToolBarNone.Click += new System.EventHandler(this.ToolBarEditMode_Click);
            // 
            // ToolBarExit
            // 
            this.ToolBarExit.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.ToolBarExit.BackColor = System.Drawing.Color.Orange;
            this.ToolBarExit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ToolBarExit.Image = Resources.ExitNew;
            this.ToolBarExit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ToolBarExit.Margin = new System.Windows.Forms.Padding(2);
            this.ToolBarExit.Name = "ToolBarExit";
            this.ToolBarExit.Size = new System.Drawing.Size(36, 36);
            this.ToolBarExit.Text = "Close";
            this.ToolBarExit.Click += new System.EventHandler(this.ToolBarExit_Click);
            // 
            // ToolBarOK
            // 
            this.ToolBarOK.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.ToolBarOK.AutoSize = false;
            this.ToolBarOK.BackColor = System.Drawing.Color.LightSkyBlue;
            this.ToolBarOK.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ToolBarOK.Image = Resources.Apply;
            this.ToolBarOK.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.ToolBarOK.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ToolBarOK.Margin = new System.Windows.Forms.Padding(2);
            this.ToolBarOK.Name = "ToolBarOK";
            this.ToolBarOK.Size = new System.Drawing.Size(36, 36);
            this.ToolBarOK.Text = "Open";
            this.ToolBarOK.Click += new System.EventHandler(this.ToolBarOK_Click);
            // 
            // ToolBarSaveOK
            // 
            this.ToolBarSaveOK.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.ToolBarSaveOK.AutoSize = false;
            this.ToolBarSaveOK.BackColor = System.Drawing.Color.LimeGreen;
            this.ToolBarSaveOK.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ToolBarSaveOK.Image = Resources.ApplySave;
            this.ToolBarSaveOK.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.ToolBarSaveOK.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ToolBarSaveOK.Margin = new System.Windows.Forms.Padding(2);
            this.ToolBarSaveOK.Name = "ToolBarSaveOK";
            this.ToolBarSaveOK.Size = new System.Drawing.Size(72, 36);
            this.ToolBarSaveOK.Text = "Save and Open";
            this.ToolBarSaveOK.Click += new System.EventHandler(this.ToolBarSaveOK_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 40);
            // 
            // ToolBarOptimize
            // 
            this.ToolBarOptimize.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ToolBarOptimize.Image = Resources.DefaultPart;
            this.ToolBarOptimize.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ToolBarOptimize.Margin = new System.Windows.Forms.Padding(1);
            this.ToolBarOptimize.Name = "ToolBarOptimize";
            this.ToolBarOptimize.Size = new System.Drawing.Size(37, 38);
            this.ToolBarOptimize.Tag = "None";
            this.ToolBarOptimize.Text = "O";
            this.ToolBarOptimize.ToolTipText = "Optimize";
            this.ToolBarOptimize.Click += new System.EventHandler(this.ToolBarOptimize_Click);
            // 
            // ToolBarS9
            // 
            this.ToolBarS9.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.ToolBarS9.Name = "ToolBarS9";
            this.ToolBarS9.Size = new System.Drawing.Size(6, 40);
            // 
            // ToolBarPolyline
            // 
            this.ToolBarPolyline.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ToolBarPolyline.Image = Resources.Polyline;
            this.ToolBarPolyline.ImageTransparentColor = System.Drawing.Color.Black;
            this.ToolBarPolyline.Margin = new System.Windows.Forms.Padding(1);
            this.ToolBarPolyline.Name = "ToolBarPolyline";
            this.ToolBarPolyline.Size = new System.Drawing.Size(36, 38);
            this.ToolBarPolyline.Text = "Polyline Only";
            this.ToolBarPolyline.Click += new System.EventHandler(this.ToolBarPolyline_Click);
            // 
            // ToolBarTraverse
            // 
            this.ToolBarTraverse.Checked = true;
            this.ToolBarTraverse.CheckOnClick = true;
            this.ToolBarTraverse.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ToolBarTraverse.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ToolBarTraverse.Image = Resources.Traverse;
            this.ToolBarTraverse.ImageTransparentColor = System.Drawing.Color.Black;
            this.ToolBarTraverse.Margin = new System.Windows.Forms.Padding(1);
            this.ToolBarTraverse.Name = "ToolBarTraverse";
            this.ToolBarTraverse.Size = new System.Drawing.Size(36, 38);
            this.ToolBarTraverse.Text = "Show Traverse Lines";
            this.ToolBarTraverse.CheckedChanged += new System.EventHandler(this.ToolBarTraverse_CheckedChanged);
            // 
            // ToolBarS1
            // 
            this.ToolBarS1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.ToolBarS1.Name = "ToolBarS1";
            this.ToolBarS1.Size = new System.Drawing.Size(6, 40);
            // 
            // ToolBarBorder
            // 
            this.ToolBarBorder.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ToolBarBorder.Image = Resources.Border;
            this.ToolBarBorder.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ToolBarBorder.Margin = new System.Windows.Forms.Padding(1);
            this.ToolBarBorder.Name = "ToolBarBorder";
            this.ToolBarBorder.Size = new System.Drawing.Size(36, 38);
            this.ToolBarBorder.Text = "Overall Border";
            this.ToolBarBorder.Visible = false;
            this.ToolBarBorder.Click += new System.EventHandler(this.ToolBarBorder_Click);
            // 
            // ToolBarS8
            // 
            this.ToolBarS8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.ToolBarS8.Name = "ToolBarS8";
            this.ToolBarS8.Size = new System.Drawing.Size(6, 40);
            this.ToolBarS8.Visible = false;
            // 
            // ToolBarVL
            // 
            this.ToolBarVL.Name = "ToolBarVL";
            this.ToolBarVL.Size = new System.Drawing.Size(180, 37);
            this.ToolBarVL.Text = "Velocity (mm/s)";
            // 
            // ToolBarVelocity
            // 
            this.ToolBarVelocity.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ToolBarVelocity.Name = "ToolBarVelocity";
            this.ToolBarVelocity.Size = new System.Drawing.Size(48, 40);
            this.ToolBarVelocity.TextBox.MinimumSize = new System.Drawing.Size(48, 0);
            // 
            // DXF
            // 
            this.DXF.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DXF.BackColor = System.Drawing.Color.Black;
            this.DXF.ButtonAlignment = DXFView.ButtonAlignments.BottomRight;
            this.DXF.DashOffset = 0F;
            this.DXF.DrawTraverse = true;
            this.DXF.EditMode = DXFView.EditModes.Null;
            this.DXF.Location = new System.Drawing.Point(9, 9);
            this.DXF.Margin = new System.Windows.Forms.Padding(0);
            this.DXF.Name = "DXF";
            this.DXF.OveralBorder = false;
            this.DXF.Part = null;
            this.DXF.Size = new System.Drawing.Size(1088, 409);
            this.DXF.StartPoint = DXFView.StartPoints.LeftBottom;
            this.DXF.TabIndex = 0;
            this.DXF.TimerInterval = 3000;
            // 
            // DashTimer
            // 
            this.DashTimer.Enabled = true;
            this.DashTimer.Tick += new System.EventHandler(this.DashTimer_Tick);
            // 
            // DXFDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1106, 462);
            this.Controls.Add(this.ToolBar);
            this.Controls.Add(this.DXF);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(1024, 350);
            this.Name = "DXFDialog";
            this.Opacity = 0D;
            this.Text = "DXF Reader";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DXFDialog_FormClosing);
            this.Load += new System.EventHandler(this.TestForm_Load);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DXFDialog_KeyPress);
            this.ToolBar.ResumeLayout(false);
            this.ToolBar.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// The view control holds the parts, edit mode, start point and dash offset that the
        /// handlers read and change.
        /// </summary>
        private DXFView DXF;
        private System.Windows.Forms.ToolStrip ToolBar;
        private System.Windows.Forms.ToolStripSeparator ToolBarS4;
        private System.Windows.Forms.ToolStripButton ToolBarNone;
        private System.Windows.Forms.ToolStripButton ToolBarManual;
        private System.Windows.Forms.ToolStripButton ToolBarSelect;
        private System.Windows.Forms.ToolStripSeparator ToolBarS5;
        private System.Windows.Forms.ToolStripButton ToolBarExit;
        private System.Windows.Forms.ToolStripButton ToolBarSaveOK;
        private System.Windows.Forms.ToolStripButton ToolBarZoomFit;
        private System.Windows.Forms.ToolStripButton ToolBarZoomIn;
        private System.Windows.Forms.ToolStripButton ToolBarZoomOut;
        private System.Windows.Forms.ToolStripSeparator ToolBarS6;
        /// <summary>
        /// GeneratePath and FormClosing parse this text as the velocity, and each keeps its
        /// previous value when the text does not parse.
        /// </summary>
        private System.Windows.Forms.ToolStripTextBox ToolBarVelocity;
        private System.Windows.Forms.ToolStripSeparator ToolBarS9;
        private System.Windows.Forms.ToolStripLabel ToolBarVL;
        private System.Windows.Forms.ToolStripButton ToolBarPolyline;
        private System.Windows.Forms.ToolStripSeparator ToolBarS8;
        private System.Windows.Forms.ToolStripButton ToolBarOK;
        private System.Windows.Forms.ToolStripDropDownButton ToolBarStartPoint;
        private System.Windows.Forms.ToolStripMenuItem ToolBarStartPointRightBottom;
        private System.Windows.Forms.ToolStripMenuItem ToolBarStartPointRightTop;
        private System.Windows.Forms.ToolStripMenuItem ToolBarStartPointLeftTop;
        private System.Windows.Forms.ToolStripMenuItem ToolBarStartPointLeftBottom;
        private System.Windows.Forms.ToolStripMenuItem ToolBarStartPointFirstPoint;
        /// <summary>
        /// Its Tag holds the last chosen transform name and starts as FlipVertical.
        /// </summary>
        private System.Windows.Forms.ToolStripSplitButton ToolBarTransform;
        private System.Windows.Forms.ToolStripMenuItem rotateCWToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem rotateCCWToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem flipHorizontalToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem flipVerticalToolStripMenuItem;
        /// <summary>
        /// This is hidden in the designer; its checked state still decides whether disabled parts
        /// count toward the start-point corners.
        /// </summary>
        private System.Windows.Forms.ToolStripButton ToolBarBorder;
        private System.Windows.Forms.ToolStripSeparator ToolBarS1;
        private System.Windows.Forms.ToolStripButton ToolBarTraverse;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton ToolBarOptimize;
        /// <summary>
        /// Each tick advances the view's dash offset and repaints it.
        /// </summary>
        private System.Windows.Forms.Timer DashTimer;

    }
}
