using System;
using System.IO;
using System.Xml.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using NUnit.Framework;
using GalneVia;
using DalleRa;

// Every test runs on one STA thread: Mono's Windows Forms posts the Driver's events to the thread
// that first used it, so forms of different tests must share that thread.
[assembly: Apartment(System.Threading.ApartmentState.STA)]

namespace Tests.GalneVia
{
    /// <summary>
    /// The main program's controller opened as MainForm opens it, on a profile of the test's own
    /// under HKCU\Software\BrinetoCAM-Pro (deleted after), in simulation.
    /// </summary>
    [Apartment(System.Threading.ApartmentState.STA)]
    public abstract class ControllerFixture
    {
        protected RegistryKey Profile;
        protected MainForm Form;
        protected Controller C;
        object OldSimulation;

        protected abstract string ProfileName { get; }
        /// <summary>The package's profile as shipped (a folder of GalneVia/profile), copied in before FillProfile.</summary>
        protected virtual string Shipped { get { return null; } }
        /// <summary>Writes what the test's profile holds before the controller opens it.</summary>
        protected virtual void FillProfile() { }

        [SetUp]
        public void OpenController()
        {
            OldSimulation = MainForm.Brineto.GetValue("Simulation");
            MainForm.Brineto.SetValue("Simulation", "True");
            Profile = MainForm.Brineto.CreateSubKey(ProfileName);
            if (Shipped != null) Copy(Path.Combine(TestContext.CurrentContext.TestDirectory, "../../../GalneVia/profile/brinetocam-pro", Shipped), Profile);
            FillProfile();
            MainForm.Machine = Profile;
            Controller.Types = global::DalleRa.Registry.GetStr(Profile, "Machine", "").ToLower();
            Start();
        }

        void Start()
        {
            Form = new MainForm();
            // MainForm opens the controller in its Load, where its window exists: a screen's toggles invoke on it.
            IntPtr Window = Form.Handle;
            C = new Controller();
            myReady = false;
            C.RadTI.After1SOnline += () => myReady = true;
            C.Open(Profile, Form);
        }

        /// <summary>Closes the program as its exit does and starts it again on the same profile.</summary>
        protected void Restart()
        {
            C.Close();
            C.RadPC.Close();
            Form.Dispose();
            Start();
        }

        [TearDown]
        public void CloseController()
        {
            C.Close();
            C.RadPC.Close();
            Form.Dispose();
            MainForm.Brineto.DeleteSubKeyTree(ProfileName, false);
            if (OldSimulation == null) MainForm.Brineto.DeleteValue("Simulation", false); else MainForm.Brineto.SetValue("Simulation", OldSimulation);
        }

        /// <summary>A folder of Mono's registry files (values.xml, a folder a sub-key) into Key.</summary>
        protected static void Copy(string Dir, RegistryKey Key)
        {
            string Values = Path.Combine(Dir, "values.xml");
            if (File.Exists(Values)) foreach (XElement V in XElement.Load(Values).Elements("value")) Key.SetValue((string)V.Attribute("name"), V.Value);
            foreach (string D in Directory.GetDirectories(Dir)) Copy(D, Key.CreateSubKey(Path.GetFileName(D)));
        }

        bool myReady;
        /// <summary>Waits for the start-up Ready (a second after the board or Simulator answers), which clears the command timer: a test acts after it.</summary>
        protected void Ready() { Assert.That(Pump(() => myReady), Is.True, "ready"); }

        protected bool Enabled(string Name)
        {
            Interface.Link L = C.RadTI.GetLink(Name);
            L.Enabled = false;
            L.Command.Method(L, Interface.Flag.Enabled);
            return L.Enabled;
        }

        /// <summary>Writes Text to a file named after the profile and opens it as the recent file.</summary>
        protected void OpenProgram(string Text)
        {
            string Name = System.IO.Path.Combine(System.IO.Path.GetTempPath(), ProfileName + ".nc");
            System.IO.File.WriteAllText(Name, Text);
            C.RecentFileName = Name;
            Assert.That(C.RadTI.InvokeCommand("OpenRecentFile"), Is.True, "file opened");
        }

        /// <summary>Opens Text and starts Run once it is enabled.</summary>
        protected void RunProgram(string Text)
        {
            OpenProgram(Text);
            Assert.That(Pump(() => Enabled("Run,1")), Is.True, "Run enabled");
            C.RadTI.InvokeCommand("Run,1");
        }

        protected bool Pump(Func<bool> Done, int Ms = 5000)
        {
            int End = Environment.TickCount + Ms;
            while (!Done() && Environment.TickCount < End) { Application.DoEvents(); System.Threading.Thread.Sleep(10); }
            return Done();
        }
    }
}
