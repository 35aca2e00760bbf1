/*
 * Shows the main window for one machine profile chosen from the per-user registry key, and routes
 * keyboard input to the controller's commands. Load runs SelectMachine, exits the thread when no
 * profile was picked, reads the display and mode settings, and may show a splash image before it
 * builds and opens the Controller. KeyDown packs the key and its modifiers into one code and sends
 * Down to the bound Link, recording that code in KeyValue; KeyUp runs the Ctrl+Shift+Alt
 * maintenance shortcuts and then sends Up to the recorded Link. Several shortcuts write registry
 * values and call Interface.Restart, so they take effect only in the next session. The static
 * fields share the top key, the chosen profile and this form with SelectMachine and other code.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using DalleRa;

namespace GalneVia
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Created or opened when the type is initialized, so SelectMachine can read its subkeys
        /// before Load runs; each enabled subkey is one machine profile.
        /// </summary>
        public static RegistryKey Brineto = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\BrinetoCAM-Pro");
        /// <summary>
        /// Filled from the profile's "Text" value at load, and used as the caption of the recovery
        /// and backup message boxes.
        /// </summary>
        public static string MachineName = "";
        /// <summary>
        /// When other code sets this before the form closes, FormClosed starts a forced system
        /// shutdown.
        /// </summary>
        public static bool ShutDown = false;
        public static RegistryKey Display;
        /// <summary>
        /// Set by SelectMachine; it stays null when no profile is chosen, and Load then ends the
        /// thread.
        /// </summary>
        public static RegistryKey Machine;
        /// <summary>
        /// Null until Load creates it and set to null again after a recovery, so FormClosing checks
        /// it before calling Close.
        /// </summary>
        Controller Controller;

        public static MainForm Static;
        public static SplashForm Splash;

        public MainForm()
        {
            InitializeComponent();
            // Assigned before Load so that SelectMachine_Load, which runs inside this form's Load,
            // can copy this form's Icon.
            Static = this;
        }

        private void MainForm_Load(object sender, System.EventArgs e)
        {
            string s = Application.ProductName;
            // This mode changes the LAN port and the caption text s, which the title and the
            // progress bar lines use later.
            if (Interface.Lanlalin)
            {
                JalreRio.LAN.PortNumber = 3001;
                s = "Lanlalin CAM";
                Text = "Lanlalin CAM";
            }
            // An icon file in the Images folder replaces the designer's icon only when it exists.
            string fn = Application.StartupPath + @"\Images\Icon.ico";
            if (File.Exists(fn))
            {
                Icon = new Icon(fn);
            }
            // Length of the full key path text, such as
            // "HKEY_CURRENT_USER\Software\BrinetoCAM-Pro".
            DalleRa.Interface.BrinetoLength = Brineto.ToString().Length;
            // When exactly one profile is enabled, the constructor of SelectMachine sets Machine
            // at once and the dialog closes itself without showing any buttons.
            new SelectMachine().ShowDialog();
            if (Machine == null)
            {
                Application.ExitThread();
                return;
            }
            // The profile's "Machine" value is lowercased with the registry culture, so later
            // comparisons of the type don't depend on case.
            GalneVia.Controller.Types = DalleRa.Registry.GetStr(Machine, "Machine", "").ToLower(DalleRa.Registry.Culture);
            MachineName = DalleRa.Registry.GetStr(Machine, "Text", "Brineto CAM-Pro");
            Text = s + " (" + Application.ProductVersion + " ) - " + MachineName;
            Display = Machine.CreateSubKey("Display");

            // FullScreen defaults to true, which keeps the designer's borderless, maximized
            // window; false gives a fixed single border.
            if (!DalleRa.Registry.GetBool(Display, "FullScreen", true))
            {
                FormBorderStyle = FormBorderStyle.FixedSingle;
                UpdateBounds();
            }
            // EditMode is read from the top key rather than the profile, so it holds for every
            // profile; Ctrl+Shift+Alt+Home sets it before a restart.
            bool EditMode = DalleRa.Registry.GetBool(Brineto, "EditMode", false);
            if (!EditMode)
            {
                string ImagePath = Application.StartupPath + @"\Images";
                Splash = new SplashForm();
                // A null result means no splash file was found; the version text is then drawn at
                // (200, 170) on the designer's background image.
                Image splashImage = GetExistImage(ImagePath, null);
                if (splashImage == null)
                {
                    Graphics g = Graphics.FromImage(Splash.BackgroundImage);
                    g.DrawString("Ver " + Application.ProductVersion, new Font("Arial", 13), Brushes.White, new Point(200, 170));
                }
                else {
                    Splash.BackgroundImage = splashImage;
                }
                Splash.Show();
                // Controller.Open keeps the thread until it closes the splash: it is painted now.
                Splash.Refresh();
            }
            Controller = new Controller();
            // EditMode is set before Open, so Open and the code it runs already see the chosen
            // mode.
            Controller.RadTI.EditMode = EditMode;
            Controller.Open(Machine, this);
            if (Controller.RadTI.EditMode)
            {
                DoubleBuffered = true;
            }
            // The separator goes only to the log file and marks where this session's entries
            // begin.
            Controller.RadTI.ProgressBar.SetTextToFileOnly("-----------------------------------------------------------------------------");
            Controller.RadTI.ProgressBar.SetText(s + " " + Interface.MSG("Version") + " : " + Application.ProductVersion);
            string FN = Machine.ToString();
            // The last segment of the key path is the subkey name: for a path ending in "\M1" this
            // prints "( M1 )".
            Controller.RadTI.ProgressBar.SetText(Interface.MSG("Interface Name") + " : " + MachineName + " ( " + FN.Substring(FN.LastIndexOf(@"\") + 1) + " )");
            // The designer starts the form at opacity 0, so it stays hidden until the controller
            // is open.
            Opacity = 100;
            Application.DoEvents();
            // The recent file is reopened only outside edit mode and only when OpenRecentFile is
            // set; a ".dxf" or missing file leads to ShowMe instead, while a successful reopen
            // skips ShowMe.
            if ((!Controller.RadTI.EditMode) && DalleRa.Registry.GetBool(Controller.RadTI.Parameters, "OpenRecentFile", false))
            {
                string LastFileName = Controller.RecentFileName;
                if (File.Exists(LastFileName) && (Path.GetExtension(LastFileName).ToLower() != ".dxf"))
                {
                    Controller.OpenFile(LastFileName, true, false);
                }
                else
                    ShowMe();
            }
            else
                ShowMe();
            Program.RegisterError = false;
        }
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // WM_SHOWME maximizes the window and rechecks the shared file, and the message still
            // goes on to the base handler.
            if (m.Msg == Program.NativeMethods.WM_SHOWME)
            {
                ShowMe();
            }
            base.WndProc(ref m);
        }

        private void ShowMe()
        {
            WindowState = FormWindowState.Maximized;
            Activate();
            // The "Share" value names a file to open; an empty value does nothing.
            string ShareFile = DalleRa.Registry.GetStr(Brineto, "Share", "");
            if (ShareFile.Length > 0)
            {
                // Joins the known extensions into one dotted string: keys "nc" and "tap" give
                // ".nc.tap", which then contains ".nc" and ".tap".
                String ShareType = ("." + String.Join(".", Controller.RadTI.Extension.Keys.ToArray())).ToLower();
                if (ShareType.Contains(Path.GetExtension(ShareFile).ToLower()))
                {
                    // Not Online
                    if (0 == (Controller.RadPC.Status.Control & JalreRio.Driver.Controls.Online))
                    {
                        Controller.OpenFile(ShareFile, true, false);
                    }
                }
            }
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (Controller != null)
                Controller.Close();
            // What the session stored is on disk before Application.Restart starts the next one.
            DalleRa.Registry.Flush(Brineto);
        }

        /// <summary>
        /// Returns the first file that exists: the name in the profile's "Splash" value (default
        /// "Splash.jpg"), then splash.png, splash.gif, splash.jpg and splash.bmp in ImagePath;
        /// otherwise it returns Default.
        /// </summary>
        private Image GetExistImage(string ImagePath, Image Default)
        {

            string Fn = ImagePath + @"\" + DalleRa.Registry.GetStr(Machine, "Splash", "Splash.jpg");
            if (File.Exists(Fn))
            {
                return Image.FromFile(Fn);
            }
            Fn = ImagePath + @"\splash.png";
            if (File.Exists(Fn))
            {
                return Image.FromFile(Fn);
            }
            Fn = ImagePath + @"\splash.gif";
            if (File.Exists(Fn))
            {
                return Image.FromFile(Fn);
            }
            Fn = ImagePath + @"\splash.jpg";
            if (File.Exists(Fn))
            {
                return Image.FromFile(Fn);
            }
            Fn = ImagePath + @"\splash.bmp";
            if (File.Exists(Fn))
            {
                return Image.FromFile(Fn);
            }
            Fn = ImagePath + @"\splash.bmp";
            if (File.Exists(Fn))
            {
                return Image.FromFile(Fn);
            }
            return Default;
        }
        /// <summary>
        /// Indexed by KeyCode, it holds the packed code that KeyDown found bound, so KeyUp reaches
        /// the same Link even when the modifiers are released first; 0 means nothing is pending.
        /// </summary>
        int[] KeyValue = new int[256];

        private void MainForm_KeyUp(object sender, KeyEventArgs e)
        {
            // Shortcuts that change files, settings or the session need the machine idle: no run,
            // no jog and not online.
            bool OK =
                ((Controller.RadPC.Status.Run | Controller.RadPC.Status.Jog) == 0) &&
                ((Controller.RadPC.Status.Control & JalreRio.Driver.Controls.Online) == 0);

            if (e.Shift && e.Alt && e.Control)
            {
                // Any key-up with all three modifiers restarts the two-second wait that KeyDown
                // needs before Ctrl+Shift+Alt+H runs Home.
                myHomeKeepTime = Environment.TickCount;
                switch (e.KeyCode)
                {
                    // The status window, backup, recovery, cleanup, alarm clear and the lookups
                    // below don't check OK.
                    case Keys.Delete:
                        new Statuses().Show();
                        break;
                    case Keys.PrintScreen:
                        if (OK)
                        {
                            Application.DoEvents();
                            Interface.DebugForm.Show();
                        }
                        break;
                    case Keys.End:
                        if (OK)
                        {
                            Controller.RadTI.ProgressBar.SetText(Interface.MSG("Restart"));
                            Interface.Restart();
                        }
                        break;
                    case Keys.Enter:
                        if (OK)
                        {
                            Controller.RadTI.InvokeCommand("OpenSetting");
                        }
                        break;
                    case Keys.O:
                        if (OK)
                        {
                            Controller.RadTI.InvokeCommand("OpenFile");
                        }
                        break;
                    // The EditMode value is written to the top key, and the restart makes Load
                    // read it.
                    case Keys.Home:
                        if (OK)
                        {
                            Controller.RadTI.ProgressBar.SetText(Interface.MSG("Go to Edit Mode"));
                            Brineto.SetValue("EditMode", "1");
                            Application.DoEvents();
                            Interface.Restart();
                        }
                        break;
                    case Keys.Space:
                        if (OK)
                        {
                            Controller.RadTI.ProgressBar.SetText(Interface.MSG("Go to Simulation Mode"));
                            // Stores the inverse of the current simulation flag, so each press
                            // switches the mode for the next session.
                            Brineto.SetValue("Simulation", !Interface.Simulation);
                            Application.DoEvents();
                            Interface.Restart();
                        }
                        break;
                    case Keys.S:
                        // S and E are also blocked while Controller.SECURE is set.
                        if (OK && !Controller.SECURE)
                        {
                            Controller.RadTI.ProgressBar.SetText(Interface.MSG("Save File"));
                            Controller.RadTI.InvokeCommand("SaveFile");
                        }
                        break;
                    case Keys.Back:
                        if (OK)
                        {
                            new MelneNex.MachinesForm(MainForm.Brineto).ShowDialog();
                        }
                        break;
                    case Keys.E:
                        if (OK && !Controller.SECURE)
                        {
                            Controller.RadTI.ProgressBar.SetText(Interface.MSG("Edit G-Code"));
                            Controller.RadTI.InvokeCommand("EditGCode");
                        }
                        break;
                    case Keys.L:
                        // The condition key form is opened only until it has once returned true
                        // for this session.
                        if (OK && !Controller.ConditionOK)
                        {
                            Controller.ConditionOK = Controller.RadTI.OpenConditionKeyForm();
                        }
                        break;
                    case Keys.B:
                        {
                            if (MessageBox.Show(Interface.MSG("Are you sure you want to Backup Interface?"), MachineName, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                            {
                                Cursor = Cursors.WaitCursor;
                                Application.DoEvents();
                                // DeleteSubKeyTree throws when the subkey doesn't exist, so Backup
                                // is created first and the delete then always has a key to remove.
                                Controller.RadTI.Machine.CreateSubKey("Backup");
                                Controller.RadTI.Machine.DeleteSubKeyTree("Backup");
                                System.Threading.Thread.Sleep(100);
                                // Copies the profile into a newly created, empty Backup subkey,
                                // replacing any earlier backup.
                                GalneVia.Controller.BackupRegistry(Machine, Controller.RadTI.Machine.CreateSubKey(("Backup")));
                                Cursor = Cursors.Default;
                            }
                        }
                        break;
                    case Keys.R:
                        {
                            if (MessageBox.Show(Interface.MSG("Are you sure you want to Recover Interface?"), MachineName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                            {
                                Controller.RadTI.ProgressBar.SetText(Interface.MSG("Recover Interface"));
                                // Recovery is refused while running, homing, jogging or running a
                                // program; the return leaves the handler before the wait cursor is
                                // set.
                                if ((Controller.RadPC.Status.Control & (JalreRio.Driver.Controls.Running | JalreRio.Driver.Controls.Homing)) != 0)
                                    return;
                                if ((Controller.RadPC.Status.Jog | Controller.RadPC.Status.Run) != 0)
                                    return;
                                Cursor = Cursors.WaitCursor;
                                Application.DoEvents();
                                // The profile now holds the backup, and the keys this session opened are gone:
                                // the program starts again on it, saving none of this session's values over it.
                                if (Recovering()) { Controller = null; Interface.Restart(); }
                                Cursor = Cursors.Default;
                            }
                        }
                        break;
                    case Keys.F12:
                    case Keys.F11:
                        // F12 cleans up with upgrade, and F11 cleans up only; both then replace
                        // the Backup subkey with a copy of the cleaned profile and restart.
                        bool DoUpgrade = e.KeyCode == Keys.F12;
                        string Str = DoUpgrade ? "Are you sure you want to clean up and update interface?\nAfter update interface will not work with old version of\nBrineto CAM-Pro" :
                            "Are you sure you want to clean up interface";
                        if (MessageBox.Show(Str, "Brineto", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                        {
                            Cursor = Cursors.WaitCursor;
                            Controller.RadTI.ProgressBar.SetText(Interface.MSG("Clean up"));
                            Application.DoEvents();
                            Controller.RadTI.RemoveUnused(Machine, DoUpgrade);

                            Controller.RadTI.Machine.CreateSubKey("Backup");
                            System.Threading.Thread.Sleep(10);
                            Controller.RadTI.Machine.DeleteSubKeyTree("Backup");
                            System.Threading.Thread.Sleep(10);
                            GalneVia.Controller.BackupRegistry(Machine, Controller.RadTI.Machine.CreateSubKey(("Backup")));
                            Str = DoUpgrade ? "Interface cleaned up an updated successfully" :
                            "Interface cleaned up successfully";
                            MessageBox.Show(Str, "Brineto", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            Controller.RadTI.ProgressBar.SetText(Str);
                            System.Threading.Thread.Sleep(500);
                            Cursor = Cursors.Default;

                            Application.DoEvents();
                            Interface.Restart();
                        }
                        break;
                    case Keys.D0:
                        // Runs only when the axes alarm bit is set.
                        if ((Controller.RadPC.Status.Control & JalreRio.Driver.Controls.AxesAlarm) != 0)
                        {
                            Controller.RadTI.ProgressBar.SetText(Interface.MSG("Clear Motor Alarm"));
                            Controller.RadPC.AxesResetAlarm();
                        }
                        break;
                    case Keys.F9:
                        string S = "";
                        for (int i = 0; i < Controller.RadPC.AxisCount; i++)
                        {
                            // Counts come from the simulator's Pulse table, one line for each
                            // axis.
                            S += Controller.RadPC.Axes[i].Name + " Pulse Count : " + JalreRio.Simulator.Controller.Pulse[i] + "\n";
                        }
                        MessageBox.Show(S, "Pulse Count");
                        break;
                    case Keys.F8:
                        string T = "";
                        for (int i = 0; i < Controller.RadPC.AxisCount; i++)
                        {
                            // The format keeps at least one decimal and up to twelve: 12.5 shows
                            // as "12.5", and 3 shows as "3.0".
                            T += Controller.RadPC.Axes[i].Name + " : " + Controller.RadPC.Location[i].ToString("0.0###########") + "\n";
                        }
                        MessageBox.Show(T, "Location");
                        break;
                    case Keys.N:
                        Controller.RadTI.InvokeCommand("BlockNumber", true, Interface.Flag.Down);
                        break;
                    case Keys.T:
                        Controller.RadTI.InvokeCommand("TransformXY", true, Interface.Flag.Down);
                        break;
                    case Keys.F4:
                        // The conditions short-circuit in order: the tool table key exists and is
                        // enabled, a tool is selected (nonzero), and the user confirms; tool 3
                        // appears as "Tool03".
                        if (GalneVia.Controller.TCReg != null && (DalleRa.Registry.GetBool(GalneVia.Controller.TCReg, "Enabled", false))
                            && (GalneVia.Controller.myT_ToolNo != 0) &&
                            (MessageBox.Show(@"Are you sure you want to set Tool" + GalneVia.Controller.myT_ToolNo.ToString("00") + " location",
                            "Set Tool Location", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes))
                        {
                            // Each real-time axis stores its current location in the tool's
                            // Location slot and under a value named after the axis in that tool's
                            // registry key.
                            for (int i = 0; i < GalneVia.Controller.StaticController.myRTAxes.Length; i++)
                            {
                                JalreRio.Axis A = GalneVia.Controller.StaticController.myRTAxes[i];
                                Controller.myTools[GalneVia.Controller.myT_ToolNo].Location[i] = A.Location;
                                DalleRa.Registry.SetDbl(GalneVia.Controller.TCRegT[GalneVia.Controller.myT_ToolNo], A.Name, A.Location);
                            }
                        }
                        break;
                    case Keys.OemQuestion:
                        Controller.RadTI.InvokeCommand("OpenReport", true, Interface.Flag.Down);
                        break;
                    case Keys.C:
                        Controller.RadTI.InvokeCommand("ClearToolPath", true, Interface.Flag.Down);
                        break;

                    case Keys.X:

                        Controller.RadTI.InvokeCommand("SaveSecureFile", true, Interface.Flag.Down);

                        break;

                    case Keys.F:
                        Controller.RadTI.InvokeCommand("FindCode", true, Interface.Flag.Down);
                        break;
                    case Keys.F3:
                        // Repeats the last search, passed as "FindCode,1", only when earlier
                        // search text exists.
                        if (FindCodeForm.TextToFind.Length > 0)
                        {
                            Controller.RadTI.InvokeCommand("FindCode,1", true, Interface.Flag.Down);
                        }
                        break;
                    case Keys.K:
                        // The keypad setting is toggled and saved to the profile's parameters, so
                        // it holds in later sessions.
                        Controller.RadTI.ShowKeypad = !Controller.RadTI.ShowKeypad;
                        DalleRa.Registry.SetBool(Controller.RadTI.Parameters, "KeypadEnabled", Controller.RadTI.ShowKeypad);
                        MessageBox.Show(Interface.MSG("Screen keypad " + (Controller.RadTI.ShowKeypad ? "activated." : "deactivated.")),
                            Interface.MSG("Keypad status"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        break;
                }
            }
            // Runs after any shortcut: a key whose down press found a Link sends Up to it only if
            // that Link is still enabled, and the entry is cleared either way, so Up goes out at
            // most once per press.
            if (KeyValue[(int)e.KeyCode] > 0)
            {
                DalleRa.Interface.Link L = Controller.Keyboard[KeyValue[(int)e.KeyCode]];
                KeyValue[(int)e.KeyCode] = 0;
                if (L.Enabled)
                {
                    L.Command.Method.Invoke(L, Interface.Flag.Up);
                    L.Enabled = false;
                }
            }
        }
        /// <summary>
        /// Uses the Backup subkey of the static controller's profile, creating it if missing; a
        /// restore happens only when that subkey has children, and otherwise a message is shown and
        /// false is returned.
        /// </summary>
        public static bool Recovering()
        {
            RegistryKey R1 = GalneVia.Controller.StaticController.RadTI.Machine.CreateSubKey("Backup");
            if (R1.GetSubKeyNames().Length > 0)
            {
                GalneVia.Controller.RestoreRegistry(R1);
                return true;
            }
            MessageBox.Show(Interface.MSG("Backup interface not found."), MachineName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            return false;
        }

        /// <summary>
        /// Lists the names of the set bits of a byte-based flag enum, each followed by two spaces:
        /// a value of 0x05 gives the names for bits 1 and 4. Value must be a boxed enum with a byte
        /// underlying type, or the unboxing cast throws.
        /// </summary>
        string GetStatusEnum(object Value)
        {
            string Result = "";
            int t = (byte)Value;
            for (int i = 0; i < 8; i++)
            {
                byte v = (byte)(1 << i);
                if ((t & v) != 0)
                {
                    // A set bit with no enum name adds only the two spaces, since a null string
                    // concatenates as empty.
                    Result += Enum.GetName(Value.GetType(), v) + "  ";
                }
            }
            return Result;
        }

        /// <summary>
        /// Does the same for ushort-based flag enums, checking all 16 bits.
        /// </summary>
        string GetStatusEnum2(object Value)
        {
            string Result = "";
            ushort t = (ushort)Value;
            for (int i = 0; i < 16; i++)
            {
                ushort v = (ushort)(1 << i);
                if ((t & v) != 0)
                {
                    Result += Enum.GetName(Value.GetType(), v) + "  ";
                }
            }
            return Result;
        }

        /// <summary>
        /// Encodes modifiers above the 8-bit key code (Mono puts the modifiers into KeyValue, so the
        /// code is taken from KeyCode): Shift 256, Ctrl 512, Alt 1024. For example
        /// Ctrl+S gives 83|512 = 595.
        /// </summary>
        private void MainForm_KeyDown(object sender, KeyEventArgs e)
        {
            int k = (int)e.KeyCode;
            if (e.Shift)
                k |= 256;
            if (e.Control)
                k |= 512;
            if (e.Alt)
                k |= 1024;
            // The Keyboard table is indexed by the packed code, so the same key with other
            // modifiers can reach a different Link.
            DalleRa.Interface.Link L = Controller.Keyboard[k];
            if (L != null)
            {
                KeyValue[(int)e.KeyCode] = k;
                // The command is first asked with Flag.Enabled and may set L.Enabled; Down is sent
                // only when it did, and KeyUp later sends Up only to an enabled Link.
                L.Enabled = false;
                L.Command.Method.Invoke(L, Interface.Flag.Enabled);
                if (L.Enabled)
                {
                    L.Command.Method.Invoke(L, Interface.Flag.Down);
                }
            }
            else
            {
                // Ctrl+Shift+Alt+H with no binding runs Home only after more than 2000 ms since
                // myHomeKeepTime; any other unbound key-down restarts that wait.
                if (k == (256 | 512 | 1024 | (int)Keys.H))
                {
                    if ((Environment.TickCount - myHomeKeepTime) > 2000)
                    {
                        myHomeKeepTime = -1000000;
                        Controller.RadTI.InvokeCommand("Home", true, Interface.Flag.Down);
                    }
                }
                else
                    myHomeKeepTime = Environment.TickCount;
            }
        }

        /// <summary>
        /// Tick count of the last unbound key-down or shortcut key-up, used only for the Home hold
        /// check.
        /// </summary>
        int myHomeKeepTime;

        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Starts the system shutdown command with a forced, immediate shutdown.
            if (ShutDown)
            {
                Process.Start("shutdown", "/s /t 00 /f");
            }
        }
    }
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        public SaveFileDialog SSF;
        private SaveFileDialog SaveSettingFile;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.SSF = new System.Windows.Forms.SaveFileDialog();
            this.SaveSettingFile = new System.Windows.Forms.SaveFileDialog();
            this.SuspendLayout();
            // 
            // SSF
            // 
            this.SSF.Filter = "BrinetoCAM-Pro Secure File|*.rcsf";
            this.SSF.RestoreDirectory = true;
            this.SSF.SupportMultiDottedExtensions = true;
            this.SSF.Title = "Save Secure File";
            // 
            // SaveSettingFile
            // 
            this.SaveSettingFile.Filter = "Setting File|*.reg";
            // 
            // MainForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(662, 276);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "MainForm";
            this.Opacity = 0D;
            this.Text = "Brineto CAM-Pro";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyUp);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
