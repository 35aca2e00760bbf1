using System.Drawing;
using Microsoft.Win32;
using NUnit.Framework;
using Reg = DalleRa.Registry;

namespace Tests.DalleRa {
	/// <summary>The typed getters of DalleRa.Registry on a key of their own, deleted after.</summary>
	[TestFixture]
	public class RegistryTests {
		const string KeyName = @"Software\DalleRaRegistryTests";
		RegistryKey Key;

		[SetUp]
		public void SetUp() { Key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(KeyName); }
		[TearDown]
		public void TearDown() { Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(KeyName, false); }

		[Test]
		public void MissingValueIsWrittenWithTheDefault() {
			Assert.AreEqual(7, Reg.GetInt(Key, "Count", 7));
			Assert.AreEqual("7", Key.GetValue("Count"));
		}

		[TestCase("12", 12)]
		[TestCase("abc", 5)]
		[TestCase("", 5)]
		public void GetInt(string Stored, int Expected) {
			Key.SetValue("V", Stored);
			Assert.AreEqual(Expected, Reg.GetInt(Key, "V", 5));
		}

		[TestCase("True", true)]
		[TestCase("1", true)]
		[TestCase("no", false)]
		[TestCase("", false)]
		public void GetBool(string Stored, bool Expected) {
			Key.SetValue("V", Stored);
			Assert.AreEqual(Expected, Reg.GetBool(Key, "V", true));
		}

		[TestCase("2,5", 2.5)]
		[TestCase("1e3", 1000.0)]
		[TestCase("x", -1.0)]
		public void GetDbl(string Stored, double Expected) {
			Key.SetValue("V", Stored);
			Assert.AreEqual(Expected, Reg.GetDbl(Key, "V", -1));
		}

		[TestCase("Red", 255, 255, 0, 0)]
		[TestCase("10,20,30", 255, 10, 20, 30)]
		[TestCase("128,10,20,30", 128, 10, 20, 30)]
		[TestCase("Transparent", 255, 1, 2, 3)]
		[TestCase("", 255, 1, 2, 3)]
		public void GetColor(string Stored, int A, int R, int G, int B) {
			Key.SetValue("V", Stored);
			Color C = Reg.GetColor(Key, "V", Color.FromArgb(1, 2, 3));
			Assert.AreEqual(new[] { A, R, G, B }, new[] { (int)C.A, C.R, C.G, C.B });
		}

		[TestCase("1,2,30,40", 1, 2, 30, 40)]
		[TestCase("1,2,3", 9, 9, 9, 9)]
		public void GetRec(string Stored, int X, int Y, int W, int H) {
			Key.SetValue("V", Stored);
			Assert.AreEqual(new Rectangle(X, Y, W, H), Reg.GetRec(Key, "V", new Rectangle(9, 9, 9, 9)));
		}
	}
}
