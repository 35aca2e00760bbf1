/*
 * Runs the Security page against the Stubs Board over the loopback LAN link, with a Dialogs helper
 * that answers the modal dialogs the page opens. Answer runs an action while a Forms timer fills
 * and accepts each new dialog, or records and closes message boxes. Pump runs the message loop
 * until a condition holds. SetUp links the driver and board as LanTests does, then hosts the page
 * in a form with a scratch registry key, and TearDown undoes all of it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using JalreRio;
using MelneNex.Controls;
using Microsoft.Win32;
using NUnit.Framework;
using RadSecurity;
using Board = Stubs.Board;
using LanTests = Tests.JalreRio.LanTests;
using DriverTests = Tests.JalreRio.DriverTests;

namespace Tests.RadSecurity
{
    /// <summary>Answers the dialogs an action opens, since nobody clicks under Xvfb.</summary>
    static class Dialogs
    {
        /// <summary>
        /// Runs A while a timer answers each new modal dialog: Fill(form, control name → control) fills
        /// it and its OK button is clicked; message boxes are closed. Returns the messages shown.
        /// </summary>
        public static List<string> Answer(Action A, Action<Form, Func<string, Control>> Fill)
        {
            List<string> Messages = new List<string>();
            // Forms already open, such as the host form, start out as seen, so only dialogs opened
            // by A are answered.
            HashSet<Form> Seen = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            Timer T = new Timer { Interval = 200 };
            T.Tick += (s, e) =>
            {
                foreach (Form F in Application.OpenForms.Cast<Form>().ToArray())
                {
                    // Seen.Add returns false for a form already handled, so each dialog is
                    // answered once even if it stays open across several ticks.
                    if (!F.Visible || !F.Modal || !Seen.Add(F)) continue;
                    // A form with a private msgbox_text field is taken for a message box: its text
                    // is recorded and setting DialogResult closes it; any other dialog must have a
                    // Button as AcceptButton.
                    FieldInfo Text = F.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (Text != null) { Messages.Add((string)Text.GetValue(F)); F.DialogResult = DialogResult.OK; }
                    else { Fill(F, N => F.Controls.Find(N, true)[0]); ((Button)F.AcceptButton).PerformClick(); }
                }
            };
            T.Start();
            try { A(); } finally { T.Stop(); T.Dispose(); }
            return Messages;
        }

        public static bool Pump(Func<bool> Done, int Ms = 10000)
        {
            int End = Environment.TickCount + Ms;
            // DoEvents keeps events and label updates running while waiting; the last call to Done
            // decides the result, so a condition met just at the timeout still counts.
            while (!Done() && Environment.TickCount < End) { Application.DoEvents(); System.Threading.Thread.Sleep(10); }
            return Done();
        }

        /// <summary>Writes a condition into a board memory slot as TimeLock stores it (key, day, month, year).</summary>
        public static void Condition(Board B, int Slot, string Key, DateTime Date)
        {
            byte[] F = new byte[12];
            for (int i = 0; i < Key.Length; i++) F[i] = (byte)Key[i];
            // The key takes one byte per character before byte 8, and unused key bytes stay 0. The
            // year is stored low byte first: 2030 is 0x07EE, so byte 10 gets 238 and byte 11 gets
            // 7.
            F[8] = (byte)Date.Day; F[9] = (byte)Date.Month; F[10] = (byte)Date.Year; F[11] = (byte)(Date.Year >> 8);
            B.Flash[Slot] = F;
        }
    }

    /// <summary>The security page on a board on the LAN link (127.0.0.1, the test acting as the board).</summary>
    [TestFixture, NonParallelizable, Apartment(System.Threading.ApartmentState.STA)]
    public class SecurityTests
    {
        Driver RadPC;
        Board Board;
        Form Host;
        Security Page;
        RegistryKey Key;

        [SetUp]
        public void Open()
        {
            LanTests.FreePort();
            RadPC = new Driver(3);
            RadPC.Open(false, "127.0.0.1");
            Board = new Board("127.0.0.1", LAN.PortNumber);
            Assert.That(DriverTests.WaitFor(() => (RadPC.Status.Control & Driver.Controls.Online) != 0), "online");
            // The page is given a scratch key under HKCU for its stored codes; TearDown deletes
            // the whole tree.
            Key = Registry.CurrentUser.CreateSubKey(@"Software\NUnitSecurity");
            Host = new Form();
            Page = new Security { Dock = DockStyle.Fill };
            Host.Controls.Add(Page);
            Host.Show();
            Page.Initialize(Key, RadPC, "", global::MelneNex.AccessLevel.Admin);
        }

        [TearDown]
        public void Close()
        {
            Host.Dispose();
            RadPC.Close();
            Board.Close();
            LAN.PortNumber = 3000;
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\NUnitSecurity", false);
        }

        /// <summary>
        /// Searches nested controls too; with no match, indexing the empty result throws.
        /// </summary>
        T Find<T>(string Name) where T : Control { return (T)Page.Controls.Find(Name, true)[0]; }

        [Test]
        public void Page_ShowsTheBoardsSerialAndClock_AndAddsAndRemovesConditionsInDateOrder()
        {
            Assert.That(Find<Label>("Serial").Text, Is.EqualTo("Serial: 4321"));
            // The board's clock reaches the page after it opens, so the label is polled.
            Assert.That(Dialogs.Pump(() => Find<Label>("DateL").Text == "Date: 2030/06/15"), Is.True);
            Assert.That(Find<Label>("Product").Text, Is.EqualTo("Product: 2025/01/01"));
            // The later date is added first, which shows that the board keeps the slots in date
            // order.
            foreach (string[] C in new[] { new[] { "2031/1/1", "K2" }, new[] { "2030/1/1", "K1" } })
                Dialogs.Answer(() => Find<Button>("AddCondition").PerformClick(), (F, N) =>
                {
                    ((Input)N("InputDate")).Value = C[0];
                    ((Input)N("InputKey")).Value = C[1];
                });
            Assert.That(new[] { Board.SlotKey(0), Board.SlotKey(1) }, Is.EqualTo(new[] { "K1", "K2" }));
            Assert.That(Board.SlotDate(0), Is.EqualTo(new DateTime(2030, 1, 1)));
            ListBox List = Find<ListBox>("ConditionList");
            // Each entry gives the number, the date and the day count from the board's clock of
            // 2030/06/15: 2030/01/01 is 165 days before it and 2031/01/01 is 200 days after it.
            Assert.That(List.Items.Cast<string>(), Is.EqualTo(new[] { "1 - 2030/01/01 [ -165D ]", "2 - 2031/01/01 [ 200D ]" }));
            // Remove asks for the selected condition's key.
            List.SelectedIndex = 0;
            Dialogs.Answer(() => Find<Button>("RemoveCondition").PerformClick(), (F, N) => ((Input)N("PasswordValue")).Value = "K1");
            Assert.That(Board.SlotKey(0), Is.EqualTo("K2"));
            // Removing slot 0 moves K2 down and leaves slot 1 empty.
            Assert.That(Board.SlotKey(1), Is.Empty);
            Assert.That(List.Items.Cast<string>(), Is.EqualTo(new[] { "1 - 2031/01/01 [ 200D ]" }));
        }

        [Test]
        public void WrongActivationCode_RefusedAndNothingStored()
        {
            Find<TextBox>("ACode").Text = "1234-5678-9012-3456";
            // The validation handler is private and is not raised here, so it is called directly
            // with a null sender and null arguments.
            typeof(Security).GetMethod("ACode_Validating", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Page, new object[] { null, null });
            Assert.That(Find<Label>("ActiveAxes").Text, Is.EqualTo("Active Axes: 0"));
            // A refused code stores neither value in the registry and no key in the driver.
            Assert.That(Key.GetValue("ACode"), Is.Null);
            Assert.That(Key.GetValue("SCode"), Is.Null);
            Assert.That(RadPC.RegisterKey, Is.Empty);
        }
    }
}
