/*
 * Lists either the ready drives or the subfolders and .cnc files of a folder as rows of icon and
 * name, with a button on the right acting as a scroll thumb and selection marker. Setting Path
 * fills the name arrays and resets the selection, SizeChanged lays out the row rectangles, and
 * Value moves the selection, keeps it inside the visible window and repaints. Mouse, wheel and a
 * press-and-hold timer all change Value, and a double click raises ItemSelected so the owner can
 * read PathSelected and FileSelected. Rows should be set before the control is sized, and Path
 * after, since both layouts read those values.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace DalleRa {
  partial class OpenBox : UserControl {
    /// <summary>
    /// Drives press-and-hold repeat: the first tick comes after 500 ms, after which Tick shortens
    /// the interval to 100 ms until MouseDown restores it.
    /// </summary>
    private Timer RTimer = new Timer();
    /// <summary>
    /// Absolute index of the row under the last press, or -1 when the press landed outside the
    /// rows.
    /// </summary>
    private int InLine = -1;
    /// <summary>
    /// A folder is listed only if its attributes hold nothing besides ReadOnly and Directory, so
    /// hidden, system or archive-marked folders are skipped.
    /// </summary>
    private FileAttributes DirFilter = ~(FileAttributes.ReadOnly | FileAttributes.Directory);
    /// <summary>
    /// Files are listed only if they carry no attribute besides ReadOnly, Archive and Normal.
    /// </summary>
    private FileAttributes FileFilter = ~(FileAttributes.ReadOnly | FileAttributes.Archive | FileAttributes.Normal);
    public OpenBox() {
      InitializeComponent();
      RTimer.Tick += new EventHandler(RTimer_Tick);
      RTimer.Interval = 500;

      // Every selection change calls Refresh, so double buffering with all painting in WM_PAINT
      // keeps the list from flickering; Selectable lets the control take focus.
      SetStyle(ControlStyles.AllPaintingInWmPaint, true);
      SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
      SetStyle(ControlStyles.Selectable, true);
      MouseWheel += new MouseEventHandler(OpenBox_MouseWheel);
    }
    private void RTimer_Tick(object sender, EventArgs e) {
      RTimer.Interval = 100;
      RTimerActivate = true;
      // Holding on a row steps one row per tick toward it; holding beside the rows pages by Lines.
      // RTimerActivate tells MouseUp the hold has already acted.
      if (InLine != -1) Value += RTimerDirection;
      else Value += RTimerDirection * Lines;
    }
    private void OpenBox_SizeChanged(object sender, EventArgs e) {
      int I = Interface.Space;
      // Szerokość okienka przewijania
      int W = Convert.ToInt32(Interface.BlockWidth) - I;
      Slider.SetBounds(Width - W, Slider.Top, W, (int)Interface.BlockHeight - I);
      SizeF Size = this.CreateGraphics().MeasureString("01234567890123456789012345678901234567890123456789", Font);
      // Characters that fit beside the icon: 50 times the free width (Slider.Left minus 32,
      // 3*Space and 4) over the width of a 50-digit string; e.g. Left 310, Space 5, string 350 px
      // gives 12950/350 = 37.
      TextLength = (int)Math.Ceiling((50 * (Slider.Left - (32 + I)) - 100 * I - 200) / Size.Width);
      W = Lines + 1;
      P = new Point[W];
      PIcon = new Rectangle[W];
      R = new Rectangle[W];
      // The full height is split evenly into Lines+1 rows, e.g. 263 px over 5 rows is 52.6 px
      // each, with text and the 32 px icon centred vertically.
      float Y = (float)Height / (float)W;
      float Y1 = (Y - Size.Height) * 0.5f + 1;
      float Y2 = (Y - 32) * 0.5f;
      for (int i = 0; i <= Lines; i++) {
        R[i] = new Rectangle(1, Convert.ToInt32(i * Y), Slider.Left - 1, Convert.ToInt32(Y));
        P[i] = new Point(Interface.Space + 32, Convert.ToInt32(Y1 + Y * i));
        PIcon[i] = new Rectangle(I, Convert.ToInt32(Y2 + Y * i), 32, 32);
      }
    }
    private void Slider_MouseDown(object sender, MouseEventArgs e) {
      YYY = e.Y; MouseMoved = false;
    }
    private void Slider_MouseMove(object sender, MouseEventArgs e) {
      if (e.Button == MouseButtons.Left && myBlockCount > 0) {
        MouseMoved = true;
        // Dragging moves whole rows: with a 20 px step, 45 px of drag truncates to +2. The thumb
        // then moves 40 px, so the remaining 5 px carries into the next move.
        Value += Convert.ToInt32(Math.Truncate((e.Y - YYY) / myMoveStep));
      }
    }
    private int myValue;
    public int Value {
      get { return myValue; }
      set {
        if (value > myBlockCount) value = myBlockCount;
        if (value < 0) value = 0;
        if (value != myValue) {
          Slider.Top = Convert.ToInt32(value * myMoveStep);
          myValue = value;
          if (value > TopIndex + Lines) TopIndex = value - Lines;
          else if (value < TopIndex) TopIndex = value;
          Refresh();
        }
      }
    }
    private void Slider_MouseUp(object sender, MouseEventArgs e) {
      // A click on the thumb without dragging steps one row, up for its upper half and down for
      // its lower half.
      if (e.Button == MouseButtons.Left && !MouseMoved) Value += Math.Sign(e.Y - Slider.ClientRectangle.Height / 2);
    }
    #region Events
    public delegate void ItemSelectedEvent();
    private ItemSelectedEvent r;
    public event ItemSelectedEvent ItemSelected {
      add { r += value; }
      remove { r -= value; }
    } // ItemSelected
    #endregion
    private void OpenBox_MouseUp(object sender, MouseEventArgs e) {
      RTimer.Stop();
      if (!RTimerActivate && e.Button == MouseButtons.Left) {
        RTimerActivate = false;
        // A click on a row selects it directly; a click beside the rows pages toward the click.
        // InLine is not reset on this path, but MouseDown clears it first.
        if (InLine != -1) { Value = InLine; return; }
        else Value += GetDirection(e.Y) * Lines;
      }
      InLine = -1;
    }
    /// <summary>
    /// Obsługa wciśnięcia przycisku myszy
    /// </summary>
    /// <param name="sender">Obiekt wysyłający</param>
    /// <param name="e">Parametry zdarzenia</param>
    private void OpenBox_MouseDown(object sender, MouseEventArgs e) {
      InLine = -1;
      if (e.Button == MouseButtons.Left) {
        RTimerActivate = false;
        RTimer.Interval = 500;
        RTimer.Start();
        for (int i = 0; i <= Lines; i++) {
          if (e.X >= R[i].Left && e.X <= R[i].Right && e.Y >= R[i].Top && e.Y <= R[i].Bottom) {
            InLine = TopIndex + i;
            RTimerDirection = Math.Sign(InLine - Value);
            if (RTimerDirection == 0) {
              // When the pressed row is already selected, the first and last visible rows still
              // repeat, scrolling up or down past the window.
              if (i == 0) RTimerDirection = -1;
              if (i == Lines) RTimerDirection = 1;
            }
            return;
          }
        }
        RTimerDirection = GetDirection(e.Y);
      }
    }
    private int GetDirection(int Y) {
      // Below the thumb gives 1, above it -1, and beside it 0, so that case does not move.
      if (Y > Slider.Top + Interface.BlockHeight - Interface.Space) return 1;
      if (Y < Slider.Top) return -1;
      return 0;
    }
    public string Path {
      get { return myPath; }
      set {
        // Fields are written directly, bypassing Value's clamping and repaint, since the lists are
        // about to change.
        myValue = 0;
        TopIndex = 0;
        Slider.Top = 0;
        myPath = value;
        if (value == null || !Directory.Exists(value)) {
          DriveInfo[] Dirs = DriveInfo.GetDrives();
          Files = new string[Dirs.Length];
          FilesAdd = new string[Dirs.Length];
          FilesCount = 0;
          foreach (DriveInfo Dir in Dirs) {
            if (Dir.IsReady) {
              // Shown as the volume label with the drive letter, while FilesAdd keeps the root
              // path. Unready drives are skipped and leave their array slots unused.
              Files[FilesCount] = Dir.VolumeLabel + " (" + Dir.Name.Substring(0, Math.Min(2, Dir.Name.Length)) + ")";
              FilesAdd[FilesCount++] = Dir.Name;
            }
          }
          // Every drive counts as a folder, so drives get the folder icon and FileSelected stays
          // false.
          FilesFolder = FilesCount;
          myBlockCount = FilesCount - 1;
          // The thumb travel is divided among the entries; it is computed only here from the
          // current Height, so resizing later does not update it.
          myMoveStep = (Height - Interface.BlockHeight + Interface.Space) / myBlockCount;
          Refresh();
        }
        else {
          DirectoryInfo dInfo = new DirectoryInfo(value);
          DirectoryInfo[] subdirs = dInfo.GetDirectories();
          FileInfo[] files = dInfo.GetFiles("*.cnc");
          int c = subdirs.Length + files.Length;
          Files = new string[c];
          FilesAdd = new string[c];
          FilesCount = 0;
          foreach (DirectoryInfo subdir in subdirs) {
            if ((subdir.Attributes & DirFilter) == 0) {
              Files[FilesCount] = subdir.Name;
              FilesAdd[FilesCount++] = subdir.FullName;
            }
          }
          // Folders fill indexes below FilesFolder and files follow, which drives the icon choice
          // and FileSelected.
          FilesFolder = FilesCount;
          foreach (FileInfo fl in files)
            if ((fl.Attributes & FileFilter) == 0) {
              Files[FilesCount] = fl.Name;
              FilesAdd[FilesCount++] = fl.FullName;
            }
          myBlockCount = FilesCount - 1;
          myMoveStep = (Height - Interface.BlockHeight + Interface.Space) / myBlockCount;
          Refresh();
        }
      }
    }
    // An empty folder has nothing to select: its own path stands for the selection.
    public string PathSelected {
      get { return myValue < FilesCount ? FilesAdd[myValue] : myPath; }
    }
    public bool FileSelected {
      // True only when the selection lies in the file part after the folders.
      get { return myValue >= FilesFolder && myValue < FilesCount; }
    }
    public int Rows {
      get { return Lines + 1; }
      // Row count minus one; SizeChanged sizes the row arrays from it, so it must be set before
      // layout.
      set { Lines = value - 1; }
    }
    public int[] BlocksAttrib { get; set; }
    private void OpenBox_Load(object sender, EventArgs e) {
      // Focus lives on the thumb button, so its focus changes repaint the bar between Highlight
      // and ControlDark.
      Slider.GotFocus += new EventHandler(OpenBox_GotFocus);
      Slider.LostFocus += new EventHandler(OpenBox_LostFocus);
    } // OpenBox_Load
    private void OpenBox_LostFocus(object sender, EventArgs e) {
      Refresh();
    } // OpenBox_LostFocus
    private void OpenBox_GotFocus(object sender, EventArgs e) {
      Refresh();
    } // OpenBox_GotFocus
    private void OpenBox_MouseWheel(object sender, MouseEventArgs e) {
      // Each wheel event moves one row, whatever its Delta size; rolling forward moves up.
      Value += Math.Sign(-e.Delta);
    }
    private int myBlockCount;            // Liczba bloków - 1 | Number of blocks - 1
    private float myMoveStep;            // Krok podczas przesuwania | Step when moving
    private bool MouseMoved;             // Czy była zmiana położenia paska - Whether there was a change in the location of the bar
    private int YYY;                     // Bieżąca współrzędna Y | Current coordinates Y
    private int Lines;                   // Liczba linii | Number of lines
    private int TopIndex;                // top index
    private Point[] P;                   // Współrzędne punktów | Coordinates of points
    private Rectangle[] PIcon;           // Obszary ikon | Icons area
    private Rectangle[] R;               // Prostokąty bloków | Block rectangles
    private int TextLength;              // Maksymalna długość tekstu | The maximum text length
    private bool RTimerActivate;
    private int RTimerDirection;
    private void OpenBox_Paint(object sender, PaintEventArgs e) {
      if (Files == null) return;
      // Zaznacz paska | Select the bar
      e.Graphics.FillRectangle(Slider.Focused ? SystemBrushes.Highlight : SystemBrushes.ControlDark, R[myValue - TopIndex]);
      // Rysowanie
      for (int i = 0; i <= Math.Min(Lines, myBlockCount); i++) {
        int n = i + TopIndex;
        if (n < FilesFolder) e.Graphics.DrawImage(Properties.Resources.Folder32, PIcon[i]);
        else e.Graphics.DrawImage(Properties.Resources.Gear32, PIcon[i]);
        if (Files[n].Length > TextLength) e.Graphics.DrawString(Files[n].Substring(0, TextLength), Font, SystemBrushes.ControlText, P[i]);
        else e.Graphics.DrawString(Files[n], Font, SystemBrushes.ControlText, P[i]);
      }
    }
    private string myPath;
    private string[] FilesAdd;
    private string[] Files;
    private int FilesCount;
    private int FilesFolder;

    private void Slider_KeyDown(object sender, KeyEventArgs e) {

    }
    private void Foreward_Click(object sender, EventArgs e) {
      // If the selection is a file, Directory.Exists fails and the drive list is shown.
      Path = PathSelected;
    }

    private void OpenBox_MouseDoubleClick(object sender, MouseEventArgs e) {
      // The preceding press and release have already selected the row, so handlers read
      // PathSelected for it.
      if (r != null) r();
    }
  }
}
