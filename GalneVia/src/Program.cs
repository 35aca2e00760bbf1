/*
 * Starts the Windows Forms application as a single instance, guarded by a named system mutex. The
 * first command-line argument is stored under "Share" before the main form is built. A second
 * launch instead broadcasts a registered window message asking the running copy to show itself,
 * then returns. Unhandled UI-thread exceptions go to one handler that reports them and, while
 * RegisterError is set, closes the link and offers a recovery followed by a restart.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;
using DalleRa;

namespace GalneVia
{
    static class Program
    {
        /// <summary>
        /// Kept in a static field so the mutex stays referenced for the life of the process; the
        /// exception handler releases it before a restart.
        /// </summary>
        private static Mutex MX = null;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] Arg)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.Automatic);
            Application.ThreadException += (new ThreadExceptionEventHandler(Application_ThreadException));

            // Only the first argument is stored; any further arguments are ignored.
            if (Arg.Length > 0)
            {
                MainForm.Brineto.SetValue("Share", Arg[0]);
            }
            else
            {
                MainForm.Brineto.SetValue("Share", "");
            }

            bool fMutexOwned;
            // fMutexOwned is true only when this call created the mutex, so a false value means
            // another instance already holds it.
            MX = new Mutex(true, "CAM-Pro", out fMutexOwned);
            if (fMutexOwned == true)
            {
                Application.Run(new MainForm());
                // The link may still wait for the board (LAN Accept), which keeps the process alive.
                if (Interface.RadPC != null) Interface.RadPC.Close();
            }
            else
            {
                // Another instance exists, so ask it to show itself
                NativeMethods.PostMessage((IntPtr)NativeMethods.HWND_BROADCAST, NativeMethods.WM_SHOWME, IntPtr.Zero, IntPtr.Zero);
                return;
            }
        }

        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            Application.DoEvents();
            // The splash screen is closed, if still open, before any message box is shown.
            if (MainForm.Splash != null)
            {
                MainForm.Splash.Close();
            }
            MessageBox.Show(e.Exception.Message);

            if (RegisterError == true)
            {
                Interface.RadPC.Close();
                Application.DoEvents();
                MessageBox.Show(Interface.MSG("Registry Error.") + "\r" + e.Exception.Message, MainForm.MachineName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                Application.DoEvents();
                // The && short-circuits, so MainForm.Recovering runs only after the user answers
                // Yes; declining or a false result falls through to Application.Exit.
                if (MessageBox.Show(Interface.MSG("Do you want to Recover Interface?"), MainForm.MachineName, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2) == DialogResult.Yes && MainForm.Recovering())
                {
                    Application.DoEvents();
                    // The mutex is released and closed before Restart because the restarted copy
                    // could otherwise find it held and only broadcast WM_SHOWME.
                    MX.ReleaseMutex();
                    MX.Close();
                    Application.Restart();
                }
                Application.Exit();
            }
            else
            {
                Application.DoEvents();
                MessageBox.Show(Interface.MSG("Internal Error.") + "\r" + e.Exception.Message, MainForm.MachineName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                Application.DoEvents();
            }
        }
        /// <summary>
        /// Win32 imports used to signal an already running instance.
        /// </summary>
        internal class NativeMethods
        {
            [DllImport("user32.DLL", EntryPoint = "PostMessage")]
            public static extern bool PostMessage(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam);
            [DllImport("user32", EntryPoint = "RegisterWindowMessage")]
            public static extern int RegisterWindowMessage(string message);
            /// <summary>
            /// RegisterWindowMessage returns the same id in every process for the same string, so
            /// the running copy can recognise the broadcast.
            /// </summary>
            // user32 exists only on Windows; elsewhere no message is taken for WM_SHOWME.
            public static readonly int WM_SHOWME = Environment.OSVersion.Platform == PlatformID.Win32NT ? NativeMethods.RegisterWindowMessage("WM_SHOWME") : -1;
            public const Int32 HWND_BROADCAST = 0xffff;
        }
        /// <summary>
        /// Selects the branch in Application_ThreadException: true reports, closes the link, offers
        /// recovery and exits; false only reports the error and keeps running.
        /// </summary>
        public static bool RegisterError = true;
    }
}
