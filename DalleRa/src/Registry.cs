/*
 * Reads and writes typed settings stored as string values under registry keys. Each getter first
 * records a type tag for the setting in Types, and a missing value is usually written back, either
 * as the default or as empty text, so that it then appears in the key. Empty or unparsable values
 * fall back to the default without being rewritten. Float and double text is parsed with the en-US
 * Culture after commas are turned into dots.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Drawing;
using System.Xml.Linq;
using JalreRio;
using System.Globalization;

namespace DalleRa
{
	public static class Registry
	{
		/// <summary>
		/// LCID 1033 is en-US, so '.' is the decimal separator for float and double values; the
		/// static constructor changes its short date pattern.
		/// </summary>
		public static CultureInfo Culture = new CultureInfo(1033);
		/// <summary>
		/// Maps each setting path to a type tag such as "[color]" or "[int]"; GetStr may add an
		/// empty tag.
		/// </summary>
		public static Dictionary<string, string> Types = new Dictionary<string, string>();

		static Registry()
		{
			Culture.DateTimeFormat.ShortDatePattern = "yyyy/MM/dd";

			FontFactor = 1f;
		}

		#region Registry Get Color
		public static Color GetColor(RegistryKey Registry, string Key, Color Default)
		{
			// The type key is the key path without its first Interface.BrinetoLength characters,
			// plus the value name, lower-cased. The first tag recorded for a key is kept.
			string RegKey = (Registry.ToString().Substring(Interface.BrinetoLength) + Key).ToLower();
			if (!Types.ContainsKey(RegKey))
			{ Types.Add(RegKey, "[color]"); }

			// A missing value is created empty, and later reads return Default for it.
			object o = Registry.GetValue(Key);
			if (o == null)
			{
				Registry.SetValue(Key, "");
				return Default;
			}

			string s = o.ToString();
			if (s.Length == 0)
			{ return Default; }

			// A known name such as "Red" is used directly. Otherwise the text is read as A,R,G,B
			// or R,G,B, so "128,255,0,0" gives red with alpha 128. Unparsable parts become 0, and
			// any other part count keeps the FromName result.
			Color c = Color.FromName(s);
			if (!c.IsKnownColor)
			{
				string[] s1 = s.Split(new char[] { ',' });

				if (s1.Length == 4)
				{
					int A, R, G, B;
					int.TryParse(s1[0], out A);
					int.TryParse(s1[1], out R);
					int.TryParse(s1[2], out G);
					int.TryParse(s1[3], out B);

					// FromArgb throws if any component lies outside 0 to 255.
					c = Color.FromArgb(A, R, G, B);
				}
				else if (s1.Length == 3)
				{
					int R, G, B;
					int.TryParse(s1[0], out R);
					int.TryParse(s1[1], out G);
					int.TryParse(s1[2], out B);

					c = Color.FromArgb(R, G, B);
				}
			}
			else if (c == Color.Transparent)
			{ return Default; }

			return c;
		}
		#endregion

		#region Registry Get Color2 (can TransParent)
		/// <summary>
		/// Parses the same way as GetColor, except that a stored Transparent is returned instead of
		/// being replaced by Default.
		/// </summary>
		public static Color GetColor2(RegistryKey Registry, string Key, Color Default)
		{
			string RegKey = (Registry.ToString().Substring(Interface.BrinetoLength) + Key).ToLower();
			if (!Types.ContainsKey(RegKey))
			{ Types.Add(RegKey, "[color]"); }

			object o = Registry.GetValue(Key);
			if (o == null)
			{
				Registry.SetValue(Key, "");
				return Default;
			}

			string s = o.ToString();
			if (s.Length == 0)
			{ return Default; }

			Color c = Color.FromName(s);
			if (!c.IsKnownColor)
			{
				string[] s1 = s.Split(new char[] { ',' });

				if (s1.Length == 4)
				{
					int A, R, G, B;
					int.TryParse(s1[0], out A);
					int.TryParse(s1[1], out R);
					int.TryParse(s1[2], out G);
					int.TryParse(s1[3], out B);

					c = Color.FromArgb(A, R, G, B);
				}
				else if (s1.Length == 3)
				{
					int R, G, B;
					int.TryParse(s1[0], out R);
					int.TryParse(s1[1], out G);
					int.TryParse(s1[2], out B);

					c = Color.FromArgb(R, G, B);
				}
			}

			return c;
		}
		#endregion

		#region Registry Get TabAlign
		public static TabAlignment GetTabAlign(RegistryKey Registry, string Key, TabAlignment Default)
		{
			string RegKey = (Registry.ToString().Substring(Interface.BrinetoLength) + Key).ToLower();
			if (!Types.ContainsKey(RegKey))
			{ Types.Add(RegKey, "[align]"); }

			object o = Registry.GetValue(Key);
			if (o == null)
			{
				// A missing value is seeded with the default's enum name.
				Registry.SetValue(Key, Default.ToString());
				return Default;
			}

			TabAlignment a;
			// This Enum.TryParse is case-sensitive and also accepts numbers; empty or unknown text
			// yields Default.
			if (Enum.TryParse(o.ToString().Trim(), out a))
			{
				return a;
			}
			else
			{
				return Default;
			}
		}
		#endregion

		#region Registry Get ContentAlign
		public static ContentAlignment GetContentAlign(RegistryKey Registry, string Key, ContentAlignment Default)
		{
			string RegKey = (Registry.ToString().Substring(Interface.BrinetoLength) + Key).ToLower();
			if (!Types.ContainsKey(RegKey))
			{ Types.Add(RegKey, "[calign]"); }

			object o = Registry.GetValue(Key);
			if (o == null)
			{
				Registry.SetValue(Key, Default.ToString());

				return Default;
			}

			// Matching is by substring on lower-cased text. A vertical word (middle, then bottom,
			// then top) picks the row, and left, center or right then picks the column, so
			// "TopRight" gives TopRight. Text with no row word, or with a row but no column, keeps
			// Default.
			string s = o.ToString().ToLower(Culture);
			if (s.Length == 0)
			{ return Default; }

			if (s.IndexOf("middle") >= 0)
			{
				if (s.IndexOf("left") >= 0)
				{ Default = ContentAlignment.MiddleLeft; }
				else if (s.IndexOf("center") >= 0)
				{ Default = ContentAlignment.MiddleCenter; }
				else if (s.IndexOf("right") >= 0)
				{ Default = ContentAlignment.MiddleRight; }
			}
			else if (s.IndexOf("bottom") >= 0)
			{
				if (s.IndexOf("left") >= 0)
				{ Default = ContentAlignment.BottomLeft; }
				else if (s.IndexOf("center") >= 0)
				{ Default = ContentAlignment.BottomCenter; }
				else if (s.IndexOf("right") >= 0)
				{ Default = ContentAlignment.BottomRight; }
			}
			else if (s.IndexOf("top") >= 0)
			{
				if (s.IndexOf("left") >= 0)
				{ Default = ContentAlignment.TopLeft; }
				else if (s.IndexOf("center") >= 0)
				{ Default = ContentAlignment.TopCenter; }
				else if (s.IndexOf("right") >= 0)
				{ Default = ContentAlignment.TopRight; }
			}

			return Default;
		}
		#endregion

		#region Registry Get Font
		/// <summary>
		/// The value names here end in 2, so GetStr and GetFloat register separate tags for them
		/// besides the three added below.
		/// </summary>
		public static Font GetFont2(RegistryKey Registry, Font Default)
		{
			// The name, style and size tags are registered together, and only when the name tag is
			// new.
			string RegKeyZero = Registry.ToString().Substring(Interface.BrinetoLength).ToLower() + "font";

			if (!Types.ContainsKey(RegKeyZero))
			{
				Types.Add(RegKeyZero, "[font]");
				Types.Add(RegKeyZero + "style", "[fontstyle]");
				Types.Add(RegKeyZero + "size", "[fontsize]");
			}

			FontStyle fs = FontStyle.Regular;
			// Style flags combine by substring, so "Bold, Italic" gives Bold | Italic;
			// unrecognised text stays Regular.
			string fontstyle = GetStr(Registry, "FontStyle2", fs.ToString()).ToLower(Culture);
			if (fontstyle.Contains("bold"))
			{ fs |= FontStyle.Bold; }
			if (fontstyle.Contains("italic"))
			{ fs |= FontStyle.Italic; }
			if (fontstyle.Contains("strikeout"))
			{ fs |= FontStyle.Strikeout; }
			if (fontstyle.Contains("underline"))
			{ fs |= FontStyle.Underline; }

			float fontsize = GetFloat(Registry, "FontSize2", 0f);
			// A zero, missing or unparsable size falls back to Default.Size, unscaled. A stored
			// size is multiplied by FontFactor, so 10 with a factor of 1.5 gives 15.
			fontsize = fontsize == 0f ? Default.Size : fontsize * FontFactor;

			// A missing name is written back empty and Default.Name is used.
			string font = GetStr(Registry, "Font2", Default.Name);
			if (font.Length == 0)
			{ font = Default.Name; }

			return new Font(font, fontsize, fs);
		}
		/// <summary>
		/// Same as GetFont2 but reads FontStyle, FontSize and Font, whose lower-cased paths match
		/// the pre-registered tags, so those tags are kept.
		/// </summary>
		public static Font GetFont(RegistryKey Registry, Font Default)
		{
			string RegKeyZero = Registry.ToString().Substring(Interface.BrinetoLength).ToLower() + "font";

			if (!Types.ContainsKey(RegKeyZero))
			{
				Types.Add(RegKeyZero, "[font]");
				Types.Add(RegKeyZero + "style", "[fontstyle]");
				Types.Add(RegKeyZero + "size", "[fontsize]");
			}

			FontStyle fs = FontStyle.Regular;
			string fontstyle = GetStr(Registry, "FontStyle", fs.ToString()).ToLower(Culture);
			if (fontstyle.Contains("bold"))
			{ fs |= FontStyle.Bold; }
			if (fontstyle.Contains("italic"))
			{ fs |= FontStyle.Italic; }
			if (fontstyle.Contains("strikeout"))
			{ fs |= FontStyle.Strikeout; }
			if (fontstyle.Contains("underline"))
			{ fs |= FontStyle.Underline; }

			float fontsize = GetFloat(Registry, "FontSize", 0f);
			fontsize = fontsize == 0f ? Default.Size : fontsize * FontFactor;

			string font = GetStr(Registry, "Font", Default.Name);
			if (font.Length == 0)
			{ font = Default.Name; }

			return new Font(font, fontsize, fs);
		}
		#endregion

		#region Registry Get Exist
		/// <summary>
		/// Only reads, with no tag and no write-back; returns true when the value exists and is not
		/// empty.
		/// </summary>
		public static bool GetExist(RegistryKey Registry, string Key)
		{
			object o = Registry.GetValue(Key);
			if (o == null)
			{ return false; }

			if (o.ToString().Length == 0)
			{ return false; }

			return true;
		}
		#endregion

		#region Registry Get Bool
		public static bool GetBool(RegistryKey Registry, string Key, bool Default)
		{
			string RegKey = (Registry.ToString().Substring(Interface.BrinetoLength) + Key).ToLower();
			if (!Types.ContainsKey(RegKey))
			{ Types.Add(RegKey, "[boolean]"); }

			object o = Registry.GetValue(Key);
			if (o == null)
			{
				Registry.SetValue(Key, Default.ToString());
				return Default;
			}

			string s = ((string)o).ToLower();
			// Any text containing "true" or "1" counts as true, e.g. "10" or "TRUE"; everything
			// else is false.
			if (s.Contains("true") || s.Contains("1"))
			{ return true; }

			return false;
		}
		#endregion

		#region Registry Get Directions
		public static Driver.Directions GetDirection(RegistryKey Registry, string Key, Driver.Directions Default)
		{
			string RegKey = (Registry.ToString().Substring(Interface.BrinetoLength) + Key).ToLower();
			if (!Types.ContainsKey(RegKey))
			{ Types.Add(RegKey, "[direction]"); }

			object o = Registry.GetValue(Key);
			if (o == null)
			{
				Registry.SetValue(Key, Default.ToString());
				return Default;
			}

			string s = ((string)o).ToLower();
			// "positive" anywhere in the text, or exactly "1", selects Positive; every other text,
			// including empty, gives Negative.
			if (s.Contains("positive") || s == "1")
			{ return Driver.Directions.Positive; }

			return Driver.Directions.Negative;
		}
		#endregion

		#region Registry Get Int
		public static int GetInt(RegistryKey Registry, string Key, int Default)
		{
			return GetInt(Registry, Key, Default, "[int]");
		}

		public static int GetInt(RegistryKey Registry, string Key, int Default, string Range)
		{
			string RegKey = (Registry.ToString().Substring(Interface.BrinetoLength) + Key).ToLower();
			// An empty Range skips registration and leaves the tag to a later call.
			if (!Types.ContainsKey(RegKey) && Range.Length > 0)
			{ Types.Add(RegKey, Range); }

			object o = Registry.GetValue(Key);
			if (o == null)
			{
				Registry.SetValue(Key, Default.ToString());
				return Default;
			}

			int i;
			// Unparsable text returns Default without overwriting the stored value.
			if (int.TryParse(o.ToString(), out i))
			{ return i; }

			return Default;
		}
		#endregion

		#region Registry Get UInt
		public static uint GetUInt(RegistryKey Registry, string Key, uint Default)
		{
			return GetUInt(Registry, Key, Default, "[int+]");
		}

		public static uint GetUInt(RegistryKey Registry, string Key, uint Default, string Range)
		{
			string RegKey = (Registry.ToString().Substring(Interface.BrinetoLength) + Key).ToLower();
			if (!Types.ContainsKey(RegKey) && Range.Length > 0)
			{ Types.Add(RegKey, Range); }

			object o = Registry.GetValue(Key);
			if (o == null)
			{
				Registry.SetValue(Key, Default.ToString());
				return Default;
			}

			uint i;
			// Negative or fractional text fails uint parsing and returns Default.
			if (uint.TryParse(o.ToString(), out i))
			{ return i; }

			return Default;
		}
		#endregion

		#region Registry Set Values
		public static void SetInt(RegistryKey Registry, string Name, int Value)
		{ Registry.SetValue(Name, Value.ToString()); }
		public static void SetBool(RegistryKey Registry, string Name, bool Value)
		{ Registry.SetValue(Name, Value.ToString()); }
		/// <summary>
		/// Float and double are written with Culture so the getters can read them back with '.' as
		/// the separator.
		/// </summary>
		public static void SetFloat(RegistryKey Registry, string Name, float Value)
		{ Registry.SetValue(Name, Value.ToString(Culture)); }
		public static void SetDbl(RegistryKey Registry, string Name, double Value)
		{ Registry.SetValue(Name, Value.ToString(Culture)); }
		public static void SetStr(RegistryKey Registry, string Name, string Value)
		{ Registry.SetValue(Name, Value); }
		/// <summary>Puts Key and its sub-keys on disk now (Mono's registry writes a changed key seconds later, or at exit).</summary>
		public static void Flush(RegistryKey Key) { Key.Flush(); foreach (string S in Key.GetSubKeyNames()) Flush(Key.OpenSubKey(S)); }
		#endregion

		#region Registry Get Dbl
		public static double GetDbl(RegistryKey Registry, string Key, double Default)
		{
			return GetDbl(Registry, Key, Default, "[double]");
		}

		public static double GetDbl(RegistryKey Registry, string Key, double Default, string Range)
		{
			string RegKey = (Registry.ToString().Substring(Interface.BrinetoLength) + Key).ToLower();
			if (!Types.ContainsKey(RegKey) && Range.Length > 0)
			{ Types.Add(RegKey, Range); }

			object o = Registry.GetValue(Key);
			if (o == null)
			{
				// An infinite default is stored as empty text, which fails parsing on the next
				// read and yields Default again.
				Registry.SetValue(Key, Double.IsInfinity(Default) ? "" : Default.ToString("0.0###########"));
				return Default;
			}

			double d;
			// Commas become dots before parsing, so "1,5" reads as 1.5, but "1,000.5" becomes
			// "1.000.5" and falls back to Default.
			if (Double.TryParse(o.ToString().Replace(",", "."), NumberStyles.Float,
					Culture.NumberFormat, out d))
			{ return d; }

			return Default;
		}
		#endregion

		#region Registry Get Float
		public static float GetFloat(RegistryKey Registry, string Key, float Default)
		{
			return GetFloat(Registry, Key, Default, "[float]", true);
		}

		public static float GetFloat(RegistryKey Registry, string Key, float Default, string Range)
		{
			return GetFloat(Registry, Key, Default, Range, true);
		}

		public static float GetFloat(RegistryKey Registry, string Key, float Default, string Range,
			bool SaveDefault)
		{
			string RegKey = (Registry.ToString().Substring(Interface.BrinetoLength) + Key).ToLower();
			if (!Types.ContainsKey(RegKey) && Range.Length > 0)
			{ Types.Add(RegKey, Range); }

			object o = Registry.GetValue(Key);
			if (o == null)
			{
				// With SaveDefault false the value stays absent, so later reads keep returning
				// Default.
				if (SaveDefault)
				{ Registry.SetValue(Key, Default.ToString("0.0########")); }
				return Default;
			}

			float f;
			// NumberStyles.Any also admits signs, currency symbols and thousands separators;
			// commas are replaced first, as in GetDbl.
			if (float.TryParse(o.ToString().Replace(",", "."), NumberStyles.Any,
					Culture.NumberFormat, out f))
			{ return f; }

			return Default;
		}
		#endregion

		#region Registry Get String
		public static string GetStr(RegistryKey Registry, string Key, string Default)
		{
			return GetStr(Registry, Key, Default, false);
		}

		public static string GetStr(RegistryKey Registry, string Key, string Default, bool SaveDefault)
		{
			return GetStr(Registry, Key, Default, SaveDefault, "");
		}

		public static string GetStr(RegistryKey Registry, string Key, string Default, string Range)
		{
			return GetStr(Registry, Key, Default, false, Range);
		}

		/// <summary>
		/// Only registers a tag for a setting; nothing is read.
		/// </summary>
		public static void GetRange(RegistryKey Registry, string Key, string Range)
		{
			string RegKey = (Registry.ToString().Substring(Interface.BrinetoLength) + Key).ToLower().ToLower();
			if (!Types.ContainsKey(RegKey) && Range.Length > 0)
			{ Types.Add(RegKey, Range); }
		}

		/// <summary>
		/// Unlike the numeric getters, this registers the tag even when Range is empty, so a
		/// setting first read here gets an empty tag.
		/// </summary>
		public static string GetStr(RegistryKey Registry, string Key, string Default, bool SaveDefault, string Range)
		{
			string RegKey = (Registry.ToString().Substring(Interface.BrinetoLength) + Key).ToLower();
			if (!Types.ContainsKey(RegKey))
			{ Types.Add(RegKey, Range); }

			object o = Registry.GetValue(Key);
			if (o == null)
			{
				// A missing value is seeded with Default only when SaveDefault is set, and with
				// empty text otherwise; a stored empty value also returns Default.
				Registry.SetValue(Key, SaveDefault ? Default : "");
				return Default;
			}

			string s = o.ToString();
			if (s.Length == 0)
			{ return Default; }

			return s;
		}
		#endregion

		#region FontFactor
		/// <summary>
		/// Scales stored font sizes in GetFont and GetFont2; the static constructor sets it to 1.
		/// </summary>
		public static float FontFactor { get; set; }
		#endregion

		#region GetRec
		public static Rectangle GetRec(RegistryKey Registry, string Key, Rectangle Default)
		{
			// Expects "x,y,width,height". Text shorter than 7 characters (the length of
			// "0,0,0,0"), or with fewer than four parts, returns Default. Extra parts are ignored,
			// and unparsable parts become 0.
			string S = GetStr(Registry, Key, "").Trim();
			if (S.Length < 7)
			{ return Default; }

			string[] S1 = S.Split(new char[] { ',' });
			if (S1.Length < 4)
			{ return Default; }

			int A, R, G, B;
			int.TryParse(S1[0], out A);
			int.TryParse(S1[1], out R);
			int.TryParse(S1[2], out G);
			int.TryParse(S1[3], out B);

			return new Rectangle(A, R, G, B);
		}
		#endregion

		#region Registry Set Values
		/// <summary>
		/// Writes the same comma form that GetRec reads, e.g. "10,20,300,200".
		/// </summary>
		public static void SetRec(RegistryKey Registry, string Key, Rectangle Value)
		{ Registry.SetValue(Key, Value.X + "," + Value.Y + "," + Value.Width + "," + Value.Height); }
		#endregion
	}
}
