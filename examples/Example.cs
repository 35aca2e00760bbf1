/*
 * Builds one window with four tabs, each showing a library control on demo data, and runs it until
 * the window is closed. The first optional argument is the board address and the second is the LAN
 * port. The Driver opened with them goes to the security page. The Manager M keeps its values
 * under a current-user registry key, and the drawing tab reads the table width and height from it
 * every time it redraws. M is saved and the Driver closed when the window closes.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using JalreRio;
using MelneNex;
using MelneNex.Controls;
using MelneNex.Parameter;
using Microsoft.Win32;

/// <summary>
/// Hosts the library parts no program opens: the security page on a Driver whose LAN link waits for the board
/// at the address and port given (127.0.0.1 3000), the parameter tree on HKCU\Software\BrinetoExample,
/// AddDrawing drawing into a LinesView, and an ImageView.
/// </summary>
static class Example
{
    [STAThread]
    static void Main(string[] Args)
    {
        // int.Parse throws on a second argument that is not a number, before any window appears.
        if (Args.Length > 1) LAN.PortNumber = int.Parse(Args[1]);
        Form Host = new Form { Text = "Example", ClientSize = new Size(800, 500) };
        TabControl Tabs = new TabControl { Dock = DockStyle.Fill };
        Host.Controls.Add(Tabs);
        Action<string, Control[]> Tab = (Name, C) => { TabPage P = new TabPage(Name); P.Controls.AddRange(C); Tabs.TabPages.Add(P); };
        // CreateSubKey opens the key if it already exists. The security page and the Manager both
        // get this same key.
        RegistryKey Key = Registry.CurrentUser.CreateSubKey(@"Software\BrinetoExample");

        Driver RadPC = new Driver(3);
        RadPC.Open(false, Args.Length > 0 ? Args[0] : "127.0.0.1");
        RadSecurity.Security Page = new RadSecurity.Security { Dock = DockStyle.Fill };
        Tab("Security", new Control[] { Page });
        Page.Initialize(Key, RadPC, "", AccessLevel.Admin);

        Manager M = new Manager("Parameters", Key, false);
        M.AddKey("Table", "Width", "Double", 400);
        M.AddKey("Table", "Height", "Double", 300);
        M.AddNode(null, "Keyboard");
        ParameterView Tree = new ParameterView { Manager = M, Dock = DockStyle.Fill };
        // A keyboard key added from the tree gets a String child named Link. The tree is then
        // updated from that node's parent.
        Tree.AddKeyboardKey += N => { N.AddKey("Link", "String", "", false, false); Tree.Update(N.Parent); };
        Tree.Update(AccessLevel.Admin);
        Tab("Parameters", new Control[] { Tree });

        LinesView Lines = new LinesView { Dock = DockStyle.Fill, BackColor = Color.Black, Index = 0 };
        // Flat, like Path below, is static on LinesView, so it applies to every LinesView and not
        // just this one.
        LinesView.Flat = true;
        Action Draw = () =>
        {
            // The size is read from the parameters on each redraw, so a width or height edited in
            // the Parameters tab shows on the next resize or added drawing.
            Lines.TableSize = new SizeF(M.GetKey("Table", "Width").ToFloat(), M.GetKey("Table", "Height").ToFloat());
            Lines.InitBackground();
            Lines.Invalidate();
        };
        Lines.Resize += (s, e) => Draw();
        Button AddB = new Button { Text = "Add Drawing", Dock = DockStyle.Top };
        AddB.Click += (s, e) =>
        {
            AddDrawing D = new AddDrawing("Add Drawing", Host.Font, Color.White);
            D.AddParameter("Shape", "Shape", new[] { "Square", "Triangle" }, "Square", Host.Font);
            D.AddParameter("Size", "Size", 1, 1000, 10, 0, 100, Color.White);
            D.SomethingChanged += (Dr, C, Sender) =>
            {
                // Half of the Size value: a size of 100 puts the corners at plus or minus 50.
                float S = ((InputWUD)C["Size"]).Value / 2;
                // When Dr is null nothing is added. The square repeats its first corner to close
                // (5 points). The triangle has 4 points, with its apex at (0, S).
                if (Dr != null) Dr.Objects.Add(new AddDrawing.DrawingObject(C["Shape"].Text == "Square"
                    ? new[] { new PointF(-S, -S), new PointF(S, -S), new PointF(S, S), new PointF(-S, S), new PointF(-S, -S) }
                    : new[] { new PointF(-S, -S), new PointF(S, -S), new PointF(0, S), new PointF(-S, -S) }, Color.Black));
            };
            // Cancelling leaves the previous path and view as they were.
            if (D.ShowDialog(Host) != DialogResult.OK) return;
            // Each drawing object becomes one point array with Z set to 0, and all of them go into
            // a single Paths entry that replaces the static Path.
            LinesView.Path = new[] { new LinesView.Paths(true, D.Drawing.Objects.Select(O => O.Points.Select(P => new Point3(P.X, P.Y, 0)).ToArray()).ToArray(), false) };
            Draw();
        };
        Tab("Drawing", new Control[] { Lines, AddB });

        ImageView Picture = new ImageView { Dock = DockStyle.Fill, Description = "Open an image file" };
        Button OpenB = new Button { Text = "Open Image", Dock = DockStyle.Top };
        // A file that Image.FromFile cannot read shows a message instead of throwing out of the
        // click handler.
        OpenB.Click += (s, e) => { OpenFileDialog F = new OpenFileDialog(); if (F.ShowDialog(Host) == DialogResult.OK) try { Picture.Image = Image.FromFile(F.FileName); Picture.Zoom = -1; }
            catch (Exception) { MessageBox.Show(Host, F.FileName + " is no image."); } };
        Tab("Image", new Control[] { Picture, OpenB });

        // M.Save runs before the Driver is closed.
        Host.FormClosed += (s, e) => { M.Save(); RadPC.Close(); };
        Application.Run(Host);
    }
}
