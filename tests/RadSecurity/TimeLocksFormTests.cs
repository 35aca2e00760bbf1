/*
 * Puts text in TimeLocksForm's private Lockes box and calls its private CheckEnabled through
 * reflection, then reads the parsed dates and keys from the form's static Date and Key arrays. A
 * Forms timer closes the message box that a wrong line shows. Because the arrays are static, the
 * fixture is NonParallelizable.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;
using RadSecurity;

namespace Tests.RadSecurity
{
    /// <summary>TimeLocksForm reading its "yyyy/M/d,key" lines (what OK hands to Security).</summary>
    [TestFixture, NonParallelizable]
    public class TimeLocksFormTests
    {
        static bool Check(string Text)
        {
            using (TimeLocksForm F = new TimeLocksForm(1))
            {
                ((TextBox)typeof(TimeLocksForm).GetField("Lockes", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(F)).Text = Text;
                MethodInfo M = typeof(TimeLocksForm).GetMethod("CheckEnabled", BindingFlags.NonPublic | BindingFlags.Instance);
                // A wrong line shows a message box; a timer closes it (nobody clicks under Xvfb).
                Timer T = new Timer { Interval = 300 };
                T.Tick += (s, e) => { foreach (Form O in Application.OpenForms) if (O != F && O.Visible) { O.Close(); break; } };
                T.Start();
                // The timer is stopped in finally, so it cannot close forms after Check returns.
                try { return (bool)M.Invoke(F, null); } finally { T.Stop(); T.Dispose(); }
            }
        }

        [Test]
        public void Lines_GiveDatesAndKeysInOrder()
        {
            // Blank lines are skipped, spaces are dropped from keys, and the lines keep their
            // written order rather than date order.
            Assert.That(Check("2099/1/5, AB 12\r\n\r\n2098/12/31,CD"), Is.True);
            Assert.That(TimeLocksForm.Date, Is.EqualTo(new[] { new DateTime(2099, 1, 5), new DateTime(2098, 12, 31) }));
            Assert.That(TimeLocksForm.Key, Is.EqualTo(new[] { "AB12", "CD" }));
        }

        [TestCase("")]
        [TestCase("2099/1/5")]                          // no key
        [TestCase("2099-01-05,AB")]                     // not yyyy/M/d
        [TestCase("2000/1/1,AB")]                       // past date
        [TestCase("2099/1/5,AB\n2099/1/5,CD")]          // same date
        [TestCase("2099/1/5,AB\n2099/1/6,AB")]          // same key
        public void WrongLines_Refused(string Text)
        {
            Assert.That(Check(Text), Is.False);
            // Refused text leaves both arrays null rather than partly filled.
            Assert.That(TimeLocksForm.Date, Is.Null);
            Assert.That(TimeLocksForm.Key, Is.Null);
        }
    }
}
