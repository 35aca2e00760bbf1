/*
 * Exercises the command layer against a real registry key and a shown form. SetUp registers six
 * button commands that share one handler, and every test reads what the layer asked through Calls.
 * The handler logs each call as "Name:Flag", answers Enabled from Allow and answers Get from
 * GetValue. The parsing cases compare a one-line dump made by Show; the invoke cases check that
 * Enabled is asked before Down. The registry tab case builds controls from element subkeys and
 * drives them by calling their protected event methods through reflection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using NUnit.Framework;
using JalreRio;
using DalleRa;
using Flag = DalleRa.Interface.Flag;
using Link = DalleRa.Interface.Link;

namespace Tests.DalleRa {
	/// <summary>The Interface core on a profile key of its own (HKCU\Software\DalleRaTests, deleted after).</summary>
	[TestFixture]
	public class InterfaceTests {
		const string KeyName = @"Software\DalleRaTests";
		RegistryKey Machine;
		Form Platform;
		Interface RTI;
		/// <summary>
		/// Cleared in SetUp because the fixture instance and its fields live across all tests.
		/// </summary>
		List<string> Calls = new List<string>();
		bool Allow = true;
		double GetValue = 1;

		[SetUp]
		public void SetUp() {
			Machine = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(KeyName);
			Platform = new Form();
			Platform.Show();
			RTI = new Interface(Machine, Platform);
			// Interface.RadPC is static, so each test installs a fresh three-axis driver and
			// TearDown sets it back to null.
			Interface.RadPC = new Driver(3);
			for (int i = 0; i < 3; i++) Interface.RadPC.Axes[i].Name = "XYZ".Substring(i, 1);
			Calls.Clear();
			Allow = true;
			foreach (string N in new[] { "Jog", "Out", "Msg", "Press", "Feed", "Lamp" })
				RTI.AddCommand(N, (L, F) => {
					Calls.Add(L.Command.Name + ":" + F);
					// Only the Enabled and Get flags write back to the link; Down, Up and Set are
					// just recorded.
					if (F == Flag.Enabled) L.Enabled = Allow;
					if (F == Flag.Get) L.Value = GetValue;
				}, Interface.CommandType.Button);
		}

		[TearDown]
		public void TearDown() {
			Platform.Dispose();
			Interface.RadPC = null;
			Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(KeyName, false);
		}

		static string Show(Link L) {
			if (L == null) return "null";
			// Each axis entry prints as Index/PIndex/Sign, so "jog,-Y" yields "1/1/-1".
			string Axes = L.Axis == null ? "" : string.Join(" ", L.Axis.Select(A => A.Index + "/" + A.PIndex + "/" + A.Sign));
			return string.Format("{0} i{1} p{2} a{3} port{4} m{5} c{6} t{7} [{8}]", L.Command.Name, L.Index, L.PIndex, L.Arg,
				(uint)L.Port, (uint)L.MPort, L.Code, L.Text, Axes);
		}

		// interface.cs:15-155: name and arguments, quoted text, markers, axes, bits.
		[TestCase("Nothing", "null")]
		[TestCase("JOG", "Jog i0 p0 a0 port0 m0 c4294967295 t []")]
		[TestCase("msg,\"A,B\"", "Msg i0 p0 a0 port0 m0 c0 tA,B []")]
		[TestCase("out,M3", "Out i3 p0 a0 port0 m0 c0 t []")]
		[TestCase("out,M3,P2", "Out i3 p2 a0 port0 m0 c0 t []")]
		[TestCase("jog,MX", "Jog i0 p0 a0 port0 m0 c0 t []")]
		[TestCase("jog,x", "Jog i0 p0 a1 port0 m0 c1 t [0/0/1]")]
		[TestCase("jog,-Y", "Jog i1 p1 a-1 port0 m0 c2 t [1/1/-1]")]
		[TestCase("jog,Z,X", "Jog i0 p0 a1 port0 m0 c1 t [0/0/1 2/2/1]")]
		[TestCase("out,3", "Out i2 p0 a3 port4 m0 c4 t []")]
		[TestCase("out,-3", "Out i2 p0 a-3 port0 m4 c4 t []")]
		[TestCase("out,40", "Out i0 p0 a40 port0 m0 c0 t []")]
		[TestCase("out,1|2", "Out i1 p0 a2 port3 m0 c3 t []")]
		[TestCase("out,1,-2", "Out i1 p0 a-2 port1 m2 c1 t []")]
		[TestCase("out,a|b", "Out i0 p0 a0 port0 m0 c0 t []")]
		public void GetLinkParses(string Text, string Expected) {
			// Worked examples from the cases: "out,3" sets bit 1 << 2, giving port4 and index 2,
			// and "out,1|2" ORs bits 1 and 2 into port3. A minus sign moves the bit to the mask
			// field, so "out,-3" gives m4. "out,40" and the non-numeric "a|b" leave every field
			// zero, and an unregistered name gives null.
			Assert.AreEqual(Expected, Show(RTI.GetLink(Text)));
		}

		[TestCase(true, true, true, "Press:Enabled Press:Down")]
		[TestCase(false, true, false, "Press:Enabled")]
		[TestCase(false, false, true, "Press:Down")]
		public void InvokeCommandAsksEnabledThenSendsDown(bool Allowed, bool Check, bool Result, string Expected) {
			Allow = Allowed;
			Link L = RTI.GetLink("Press,2");
			// With Check false the Enabled query is skipped and Down is sent even though Allow is
			// false; with Check true a refused Enabled returns false and sends nothing. The
			// argument 7 is written into the link in every case, refused or not.
			Assert.AreEqual(Result, RTI.InvokeCommand(L, Check, 7));
			Assert.AreEqual(Expected, string.Join(" ", Calls));
			Assert.AreEqual(7, L.Arg);
		}

		[Test]
		public void TheDebugFormOpensAgainAfterItIsClosed() {
			// The second round checks that Show still makes the form visible after it has been
			// closed once.
			for (int i = 0; i < 2; i++) {
				Interface.DebugForm.Show();
				Assert.IsTrue(Interface.DebugForm.Visible);
				Interface.DebugForm.Close();
			}
			Assert.IsFalse(Interface.DebugForm.Visible);
		}

		static IEnumerable<Control> All(Control C) {
			// Depth-first walk yielding every descendant control, each parent before its children.
			foreach (Control c in C.Controls) { yield return c; foreach (Control d in All(c)) yield return d; }
		}

		static void Element(RegistryKey Tab, string Name, string Type, int Left, string Link) {
			RegistryKey E = Tab.CreateSubKey(Name);
			// All values are stored as strings.
			E.SetValue("Type", Type); E.SetValue("Left", Left.ToString()); E.SetValue("Top", "1");
			E.SetValue("Width", "1"); E.SetValue("Height", "1"); E.SetValue("Link", Link);
		}

		[Test]
		public void TabFromRegistryBindsEachElementToItsCommand() {
			RegistryKey Tab = RTI.Display.CreateSubKey("Tab1");
			Tab.SetValue("Enabled", "True");
			Element(Tab, "Element1", "Button", 1, "Press,1");
			Element(Tab, "Element2", "Value", 2, "Feed");
			Element(Tab, "Element3", "Toggle", 3, "Lamp");
			Element(Tab, "Element4", "Label", 4, "Feed");
			// "Missing" names no registered command, so its button gets no link.
			Element(Tab, "Element5", "Button", 5, "Missing");
			GetValue = 1;
			// SetDisplay builds the tab's panel on Platform and refreshes it; that refresh is
			// where the Enabled and Get calls come from.
			RTI.SetDisplay();

			Panel Page = Platform.Controls.OfType<Panel>().Single();
			Assert.IsTrue(Page.Visible);
			// Parent == C keeps only the control a link belongs to. ToDictionary would throw if
			// two bound controls shared a type name; the unbound button has no tag and so does not
			// clash with the bound one.
			Dictionary<string, string> Bound = All(Page).Where(C => C.Tag is Link && ((Link)C.Tag).Parent == C)
				.ToDictionary(C => C.GetType().Name, C => ((Link)C.Tag).Command.Name);
			CollectionAssert.AreEquivalent(new Dictionary<string, string> { { "Button", "Press" }, { "TextBox", "Feed" }, { "CheckBox", "Lamp" }, { "Label", "Feed" } }, Bound);
			// The refresh after the build asked Enabled then Get and showed the answer.
			Assert.IsTrue(All(Page).OfType<CheckBox>().Single().Checked);
			// A GetValue of 1 is shown with one decimal as "1.0".
			Assert.AreEqual("1.0", All(Page).OfType<Label>().Single().Text);
			// The button with no link is left disabled.
			Assert.IsFalse(All(Page).OfType<Button>().Single(B => B.Tag == null).Enabled);

			// Press and release reach the command as Enabled, Down, Up.
			Button Press = All(Page).OfType<Button>().Single(B => B.Tag != null);
			Calls.Clear();
			// OnMouseDown and OnMouseUp are protected on Control, so reflection is used to
			// simulate a click without real input.
			MethodInfo M = typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance);
			M.Invoke(Press, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0) });
			typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Press, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0) });
			Assert.AreEqual("Press:Enabled Press:Down Press:Up", string.Join(" ", Calls));

			// Enter in the value box sends Set with the typed value; Escape reads it back with Get.
			TextBox Box = All(Page).OfType<TextBox>().Single();
			Calls.Clear();
			// A comma is accepted as the decimal point: on Enter, "2,5" becomes 2.5 in the link's
			// value.
			Box.Text = "2,5";
			MethodInfo K = typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance);
			K.Invoke(Box, new object[] { new KeyPressEventArgs('\r') });
			Assert.AreEqual(2.5, ((Link)Box.Tag).Value);
			// Escape sends Get, which the handler answers with GetValue 1, so the box is rewritten
			// as "1", unlike the label's "1.0".
			K.Invoke(Box, new object[] { new KeyPressEventArgs((char)Keys.Escape) });
			Assert.AreEqual("Feed:Set Feed:Get", string.Join(" ", Calls));
			Assert.AreEqual("1", Box.Text);
		}
	}
}
