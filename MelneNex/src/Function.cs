/*
 * Static helpers that turn strings into numbers, booleans, rectangles and colors and back, and
 * load and save those values as strings under a registry key. Each registry getter that finds no
 * value writes a default (or an empty string when Nullable is set) back to the key and returns the
 * default, so the value exists on the next read. Decimal parsing swaps commas for periods and uses
 * the fixed Culture, so values stored under a comma-decimal locale still read back. Each registry
 * setter writes text in a shape its matching getter parses. It also formats digit codes and loads
 * the first image file found by extension.
 */
using System;

namespace MelneNex
{
    public class Function
    {
        /// <summary>
        /// Fixed culture for parsing and formatting, so results don't follow the machine's locale.
        /// </summary>
        public static System.Globalization.CultureInfo Culture = new System.Globalization.CultureInfo(0x409);

        /// <summary>ACodeを返します</summary>
        public static string ToACode(string ACode)
        {
            // Null and empty input both give an empty string.
            if (ACode == null || ACode.Length == 0) return "";

            System.Text.StringBuilder A = new System.Text.StringBuilder();

            // Char.IsNumber also accepts Unicode numerals other than ASCII 0-9, and those are kept
            // too.
            foreach (char C in ACode)
                if (Char.IsNumber(C)) A.Append(C);

            // Only exactly 16 digits get dashes, e.g. "1234 5678 9012 3456" becomes
            // "1234-5678-9012-3456"; any other count is returned as bare digits.
            if (A.Length == 16)
            {
                // Inserting from the highest position down keeps the lower positions from
                // shifting.
                A.Insert(12, '-');
                A.Insert(8, '-');
                A.Insert(4, '-');
            };

            return A.ToString();
        }

        /// <summary>拡張子を取得する(jpg,png,gif,jpeg,bmpの順で)</summary>
        /// <param name="Path">存在場所および名前</param>
        /// <param name="Name">対象となるファイル</param>
        /// <param name="Default">存在しない場合のイメージ</param>
        public static System.Drawing.Image GetExistImage(string Path, string Name, System.Drawing.Image Default)
        {
            // Joined with a backslash; the extensions below are tried in order and the first file
            // that exists is loaded.
            Path = Path + "\\" + Name;

            Name = Path + ".jpg";
            if (System.IO.File.Exists(Name)) return System.Drawing.Image.FromFile(Name);

            Name = Path + ".png";
            if (System.IO.File.Exists(Name)) return System.Drawing.Image.FromFile(Name);

            Name = Path + ".gif";
            if (System.IO.File.Exists(Name)) return System.Drawing.Image.FromFile(Name);

            Name = Path + ".jpeg";
            if (System.IO.File.Exists(Name)) return System.Drawing.Image.FromFile(Name);

            Name = Path + ".bmp";
            if (System.IO.File.Exists(Name)) return System.Drawing.Image.FromFile(Name);

            return Default;
        }

        /// <summary>符号無し整数を取得する</summary>
        /// <param name="Registry">レジストリキー</param>
        /// <param name="Key">レジストリの名前</param>
        /// <param name="Default">既定値</param>
        /// <param name="Nullable">nullを許可する</param>
        public static uint GetUInt(Microsoft.Win32.RegistryKey Registry, string Key, uint Default, bool Nullable = false)
        {
            // A missing value is written back so it exists next time; a value that exists but
            // won't parse gives Default without rewriting it.
            Object A = Registry.GetValue(Key);
            if (A == null)
            {
                Registry.SetValue(Key, Nullable ? "" : Default.ToString());
                return Default;
            };

            uint Result;
            if (uint.TryParse(A.ToString(), out Result)) return Result;
            return Default;
        }

        /// <summary>整数に変換します</summary>
        public static int GetInt(string Text)
        {
            if (Text == null) return 0;

            double X = 0;
            // A failed parse leaves X at 0; a comma is read as a decimal point, so "1,7" becomes
            // 1.7.
            double.TryParse(Text.Replace(",", "."), System.Globalization.NumberStyles.Float, Culture.NumberFormat, out X);

            // Convert.ToInt32 rounds half to even: 1.7 gives 2, 2.5 gives 2, 3.5 gives 4, and a
            // value outside the int range throws.
            return Convert.ToInt32(X);
        }
        public static int GetInt(Microsoft.Win32.RegistryKey Registry, string Key, int Default, bool Nullable = false)
        {
            Object A = Registry.GetValue(Key);
            if (A == null)
            {
                Registry.SetValue(Key, Nullable ? "" : Default.ToString());
                return Default;
            };

            int Result;
            if (int.TryParse(A.ToString(), out Result)) return Result;
            return Default;
        }
        public static void SetInt(Microsoft.Win32.RegistryKey Registry, string Key, int Value)
        {
            Registry.SetValue(Key, Value.ToString());
        }

        /// <summary>実数を取得する</summary>
        public static double GetDbl(Microsoft.Win32.RegistryKey Registry, string Key, double Default, bool Nullable = false)
        {
            Object A = Registry.GetValue(Key);
            if (A == null)
            {
                // Default.ToString uses the current culture, so the stored text may contain a
                // comma decimal; the Replace on the read path below undoes that.
                Registry.SetValue(Key, Nullable ? "" : Default.ToString("0.0###########"));
                return Default;
            };

            double Result;
            if (double.TryParse(A.ToString().Replace(",", "."), System.Globalization.NumberStyles.Float, Culture.NumberFormat, out Result)) return Result;
            return Default;
        }

        /// <summary>Float形の小数点を返します</summary>
        /// <param name="Text">変換する文字列</param>
        public static float GetFloat(string Text)
        {
            if (Text == null) return 0;

            double X = 0;
            // Same parsing as GetInt, narrowed to float without rounding to a whole number.
            double.TryParse(Text.Replace(",", "."), System.Globalization.NumberStyles.Float, Culture.NumberFormat, out X);
            return Convert.ToSingle(X);
        }

        /// <summary>Double形形の小数点を返します</summary>
        /// <param name="Text">変換する文字列</param>
        public static double GetDbl(string Text)
        {
            if (Text == null) return 0;

            double X = 0;
            double.TryParse(Text.Replace(",", "."), System.Globalization.NumberStyles.Float, Culture.NumberFormat, out X);
            return X;
        }
        public static float GetFloat(Microsoft.Win32.RegistryKey Registry, string Key, float Default, bool Nullable = false)
        {
            Object A = Registry.GetValue(Key);
            if (A == null)
            {
                // Written with at least one decimal place, e.g. 2 is stored as "2.0", in the
                // current culture's separator.
                Registry.SetValue(Key, Nullable ? "" : Default.ToString("0.0###########"));
                return Default;
            };

            float Result;
            if (float.TryParse(A.ToString().Replace(",", "."), System.Globalization.NumberStyles.Float, Culture.NumberFormat, out Result)) return Result;
            return Default;
        }
        public static void SetFloat(Microsoft.Win32.RegistryKey Registry, string Key, float Value)
        {
            Registry.SetValue(Key, Value.ToString("0.0###########"));
        }

        /// <summary>真偽値に変換します</summary>
        public static bool GetBool(string Text)
        {
            if (Text == null) return false;
            Text = Text.ToLower();
            // Any text containing "true" or "1", in any case, counts as true, so "10" and "TRUE"
            // are true and "False", "0" or "" are false.
            return Text.Contains("true") || Text.Contains("1") ? true : false;
        }
        public static bool GetBool(Microsoft.Win32.RegistryKey Registry, string Key, bool Default, bool Nullable = false)
        {
            Object A = Registry.GetValue(Key);
            if (A == null)
            {
                Registry.SetValue(Key, Nullable ? "" : Default.ToString());
                return Default;
            };

            string Result = A.ToString().ToLower();
            // Same rule as GetBool(string); SetBool writes "True" or "False", which read back
            // correctly.
            return Result.Contains("true") || Result.Contains("1") ? true : false;
        }
        public static void SetBool(Microsoft.Win32.RegistryKey Registry, string Key, bool Value)
        {
            Registry.SetValue(Key, Value.ToString());
        }

        /// <summary>文字列を取得する</summary>
        public static string GetStr(Microsoft.Win32.RegistryKey Registry, string Key, string Default, bool Nullable = false)
        {
            Object A = Registry.GetValue(Key);
            if (A == null)
            {
                // With Nullable an empty string is stored, and the empty check below still turns
                // that into Default on later reads.
                Registry.SetValue(Key, Nullable ? "" : Default);
                return Default;
            };

            string Result = A.ToString();
            // An empty stored string is treated like a missing one.
            if (Result.Length == 0) return Default;
            return Result;
        }
        public static void SetStr(Microsoft.Win32.RegistryKey Registry, string Key, string Value)
        {
            Registry.SetValue(Key, Value);
        }

        /// <summary>文字列からRectangleに変換を行う</summary>
        public static System.Drawing.Rectangle GetRec(string Value, System.Drawing.Rectangle Default)
        {
            if (Value == null) return Default;
            string[] Rec = Value.Split(',');
            // Exactly four comma-separated parts are needed, e.g. "10,20,300,200" gives X=10,
            // Y=20, Width=300, Height=200; each part goes through GetInt, so "10.6" rounds to 11.
            if (Rec.Length != 4) return Default;

            return new System.Drawing.Rectangle(GetInt(Rec[0]), GetInt(Rec[1]), GetInt(Rec[2]), GetInt(Rec[3]));
        }
        public static System.Drawing.Rectangle GetRec(Microsoft.Win32.RegistryKey Registry, string Key, System.Drawing.Rectangle Default, bool Nullable = false)
        {
            // The default is passed on as text, so a missing value is written to the key in the
            // same four-part form.
            string Value = GetStr(Registry, Key, GetRecString(Default), Nullable);
            if (Value == null || Value.Length == 0) return Default;
            string[] Rec = Value.Split(',');
            if (Rec.Length != 4) return Default;

            return new System.Drawing.Rectangle(GetInt(Rec[0]), GetInt(Rec[1]), GetInt(Rec[2]), GetInt(Rec[3]));
        }
        public static void SetRec(Microsoft.Win32.RegistryKey Registry, string Key, System.Drawing.Rectangle Value)
        {
            // Left, Top, Width, Height order matches what GetRec reads back.
            Registry.SetValue(Key, String.Join(",", new int[] { Value.Left, Value.Top, Value.Width, Value.Height }));
        }

        /// <summary>数値からRectangle形式に返還を行う</summary>
        public static string GetRecString(System.Drawing.Rectangle Value)
        {
            return String.Join(",", new int[] { Value.Left, Value.Top, Value.Width, Value.Height });
        }

        /// <summary>Float形の小数点を返します</summary>
        /// <param name="Value">変換する数値</param>
        public static string SetFloat(float Value)
        {
            // Up to six decimals, trailing zeros dropped, e.g. 1.5f gives "1.5".
            return Value.ToString("0.######", Culture);
        }
        public static string SetFloat(float Value, string Format)
        {
            return Value.ToString(Format, Culture);
        }

        /// <summary>Double形の小数点を返します</summary>
        /// <param name="Value">変換する数値</param>
        public static string SetDbl(float Value)
        {
            return Value.ToString("0.############", Culture);
        }
        public static string SetDbl(float Value, string Format)
        {
            return Value.ToString(Format, Culture);
        }
        public static string SetDbl(double Value)
        {
            return Value.ToString("0.############", Culture);
        }
        public static string SetDbl(double Value, string Format)
        {
            return Value.ToString(Format, Culture);
        }

        /// <summary>整数形の小数点を返します</summary>
        /// <param name="Value">変換する数値</param>
        public static string SetInt(int Value)
        {
            return Value.ToString();
        }

        /// <summary>２つの色の平均色を返します</summary>
        /// <param name="Color1">1つ目の色</param>
        /// <param name="Color2">2つ目の色</param>
        public static System.Drawing.Color GetAverageColor(System.Drawing.Color Color1, System.Drawing.Color Color2)
        {
            // Each channel is the floored average, e.g. R 255 and 0 gives 127; alpha is not
            // passed, so the result is opaque.
            return System.Drawing.Color.FromArgb(((Color1.R + Color2.R) >> 1), ((Color1.G + Color2.G) >> 1), ((Color1.B + Color2.B) >> 1));
        }

        /// <summary>横に何番目か(4桁で返す。When Value=0⇒"AAAA",When 1⇒"AAAB",...When 25⇒"AAAZ")</summary>
        public static string GetAlafabetNumber(int Value)
        {
            // Builds four base-26 digits from least significant upward, each prepended, with 0
            // mapped to 'A'.
            int NO;
            string Text = "";
            for (int Index = 0; Index < 4; ++Index)
            {
                // For 27: 27/26 leaves 1 and remainder 1, giving "B"; 1/26 leaves remainder 1,
                // giving "BB"; the next two passes give "AABB". Values from 0 to 456975 map to
                // distinct texts; at 456976 (26^4) the leftover quotient is dropped, giving
                // "AAAA".
                Value = Math.DivRem(Value, 26, out NO);
                Text = ((char)(NO + 65)).ToString() + Text;
            };
            return Text;
        }

        /// <summary>レジストリから色形情報(32bit="Alpfa,Red,Green,Blue"・"Red,Green,Blue"・ドローイングで使用している色情報)を返します</summary>
        /// <param name="Registry">レジストリのベースキー</param>
        /// <param name="Key">レジストリのキー</param>
        /// <param name="Default">既定値</param>
        public static System.Drawing.Color GetColor(Microsoft.Win32.RegistryKey Registry, string Key, System.Drawing.Color Default)
        {
            Object Obj = Registry.GetValue(Key);
            if (Obj == null)
            {
                // Unlike the other getters, a missing color stores an empty string, not the
                // default.
                Registry.SetValue(Key, "");
                return Default;
            };

            string C0 = Obj.ToString();
            if (C0.Length == 0) return Default;

            // Known color names are tried first; anything else is parsed as numbers.
            System.Drawing.Color V = System.Drawing.Color.FromName(C0);
            if (!V.IsKnownColor)
            {
                string[] C1 = C0.Split(',');
                // Four parts are A,R,G,B and three are R,G,B, made opaque; unparseable parts
                // become 0, and a number outside 0-255 makes FromArgb throw. Any other part count
                // returns the unknown-name color from FromName as is.
                if (C1.Length == 4)
                {
                    int A, R, G, B;
                    int.TryParse(C1[0], out A);
                    int.TryParse(C1[1], out R);
                    int.TryParse(C1[2], out G);
                    int.TryParse(C1[3], out B);
                    V = System.Drawing.Color.FromArgb(A, R, G, B);
                }
                else if (C1.Length == 3)
                {
                    int R, G, B;
                    int.TryParse(C1[0], out R);
                    int.TryParse(C1[1], out G);
                    int.TryParse(C1[2], out B);
                    V = System.Drawing.Color.FromArgb(R, G, B);
                };
            }
            else
            {
                // A stored "Transparent" gives Default, not a transparent color.
                if (V == System.Drawing.Color.Transparent) return Default;
            };
            return V;
        }
        public static void SetColor(Microsoft.Win32.RegistryKey Registry, string Key, System.Drawing.Color Value)
        {
            // Opaque colors are written as "R,G,B" and others as "A,R,G,B", matching the two forms
            // GetColor parses; named colors are stored as numbers, e.g. Red becomes "255,0,0".
            string Text = (Value.A == 255) ? (Value.R.ToString() + "," + Value.G.ToString() + "," + Value.B.ToString()) : (Value.A.ToString() + "," + Value.R.ToString() + "," + Value.G.ToString() + "," + Value.B.ToString());
            Registry.SetValue(Key, Text);
        }
    }
}
