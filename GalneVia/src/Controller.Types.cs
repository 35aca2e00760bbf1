/*
 * Holds the Controller's shared static state, the nested data types for timers, heads, tools,
 * zones and expansion pins, the event delegate signatures, and the G-code loading path. OpenGCode
 * reads a file line by line, reorders the characters of each line with a random generator seeded
 * from RadPC.Serial, buffers the result in memory and passes it to the interpreter held by
 * StaticController. RadPC must be assigned before loading, and StaticController must refer to an
 * instance whose RadGC is ready.
 */
using System;

using JalreRio;
using MelneNex;
using DalleRa;
using MidaRo;
using static DalleRa.Interface;
using RadSecurity;
using System.IO;
using System.Windows.Forms;
using System.Drawing;

using Microsoft.Win32;

namespace GalneVia
{
    public partial class Controller
    {
        /// <summary>
        /// OpenGCode reaches the interpreter through this static field, not through the instance's
        /// own RadGC, so it must be set before any file is opened.
        /// </summary>
        public static Controller StaticController = null;
        //----------------------

        //====================================================
        public DalleRa.Interpreter RadGC;
        public JalreRio.Driver RadPC;
        public void OpenGCode(string FileName)
        {
            // An empty name returns silently, while a null name throws here because this check is
            // outside the try block.
            if (FileName.Length == 0)
            {
                return;
            }
            // A missing file also returns silently, with no message shown.
            if (!System.IO.File.Exists(FileName))
            {
                return;
            }
            
            try
            {
                // Seeding with the driver serial means the same file and the same serial always
                // give the same output. One generator serves the whole file, so the random bytes
                // for each line depend on the lengths of all earlier lines that were reordered. A
                // null RadPC throws here and the catch below reports it.
                Random R = new Random((int)RadPC.Serial);
                StreamReader reader = new StreamReader(FileName);
                MemoryStream o = new MemoryStream();
                StreamWriter w = new StreamWriter((Stream)o);
                while (!reader.EndOfStream)
                {
                    string s = reader.ReadLine();
                    // Lines of length 0 or 1 are written unchanged and use no random bytes.
                    if (s.Length > 1)
                    {
                        byte[] KK = new byte[s.Length];
                        R.NextBytes(KK);
                        char[] A = s.ToCharArray();
                        for (int i = 0; i < s.Length; i++)
                        {
                            // Each position is swapped with one chosen from a random byte. For
                            // example, a 4-character line with KK[0] = 6 gives k = (0 + 6) % 4 =
                            // 2, so A[0] and A[2] trade places.
                            int k = (i + KK[i]) % s.Length;
                            char t = A[k];
                            A[k] = A[i];
                            A[i] = t;
                        }
                        s = new string(A);
                    }
                    w.WriteLine(s);
                }
                reader.Close();
                w.Flush();
                // The interpreter is given the whole buffered length, from offset 0 to o.Length.
                StaticController.RadGC.Open(new StreamReader((Stream)o), 0, (int)o.Length);
                w.Close();
            }
            catch(Exception e)
            {
                // Any failure while reading or opening is reported in a message box, and nothing
                // is loaded.
                MessageBox.Show(e.Message);
            }
        }
        //----------------------
        #region Timer
        private class TimerClass
        {
            public bool Active;
            public string Name = "";
            public Link Link;
            public int Interval;
            public int End;
            public int Duration;
            public int TickCount;
            public bool Continuous;
            public Driver.Controls ControlStatusCondition;
            public bool Auto;
            public TimerClass(int Interval, int Duration, Link Link, bool Continuous, string Name, int ControlStatusCondition, bool Auto)
            {
                // Both values are clamped before they are stored. For example, Interval 200 and
                // Duration 50 become Duration 100 and Interval max(500, max(200, 100)) = 500, so
                // End = 600.
                Duration = Math.Max(Duration, 100);
                Interval = Math.Max(500, Math.Max(Interval, Duration));
                this.Interval = Interval;
                this.Duration = Duration;
                this.End = Interval + Duration;
                this.Link = Link;
                this.Continuous = Continuous;
                this.Name = Name.ToLower();
                // Subtraction binds tighter than the shift, so a condition of 3 gives 1 << 2 = 4.
                // A condition of 17 gives 65536, which the ushort cast turns into 0.
                this.ControlStatusCondition = (Driver.Controls)(ushort)(1 << ControlStatusCondition - 1);
                this.Auto = Auto;
            }
        }
        #endregion
        //======================================================
        public class HeadClass
        {
            /// <summary>
            /// This static pin is shared by every HeadClass instance, unlike the per-head JackPin.
            /// </summary>
            public static Driver.IOPin JackPins;
            public double[] Offset;
            public Driver.IOPin JackPin;
            public Driver.IOPin JackDownSensorPin;
            public bool JackDownSensorNC;
            public RegistryKey Reg;
            public double PreCutTime, CutTime, PostCutTime;
            public Driver.IOPin CutPin, PreCutPin, PostCutPin;
            public Driver.IOPin CutSensorPin, PreCutSensorPin;
            public bool CutSensorNC, PreCutSensorNC;
            public int Delay;
        }
        //=======================================================
        private class MAClass
        {
            public Driver.IOPin HomePin;
            public Driver.IOPin SwitchPin;
            public Driver.IOPin N;
            public bool HomePinNC;
        }

        #region Alarm Events
        public delegate void AlarmEvent();
        #endregion

        #region Auto Option Events
        public delegate void AutoOptionEvent(bool Run);
        #endregion

        #region Emergency Events
        public delegate void EmergencyEvent(bool On);
        #endregion

        #region Hold Events
        public delegate void HoldEvent(bool On);
        #endregion

        #region Home Events
        /// <summary>
        /// Unlike the other event delegates, this one returns a bool to its caller.
        /// </summary>
        public delegate bool HomeEvent(bool Done);
        #endregion

        #region InitRunEvent
        public delegate void InitRunEvent();
        #endregion

        #region InitToolsEvent
        public delegate void InitToolsEvent();
        #endregion
        private enum JogModes
        {
            Continuous,
            Step,
            Toggle,
            Slow,
            Fast,
            DisplaceReference,
            /// <summary>
            /// The explicit values leave a gap after DisplaceReference (5), and None sits at -1 as
            /// a sentinel.
            /// </summary>
            Radox = 0xA,
            None = -1
        };
        #region ParkDone
        public delegate void ParkDoneEvent();
        #endregion
        //============================================
        #region RunExtraCondition
        public delegate bool RunExtraConditionEvent();
        #endregion

        #region RunOption
        public delegate void RunOptionEvent();
        #endregion
        //=====================================
        class ExpandClass
        {
            public Driver.IOPin Pin;
            public double Location;
            public Axis Axis;
            public ExpandClass(Axis Axis, Driver.IOPin Pin)
            {
                this.Axis = Axis;
                this.Pin = Pin;
            }
        }


        #region Tool Change Type
        private enum ToolChangerType : int
        {
            XYZ = 0,
            XCZ,
            YCZ,
            YZ,
            XZ = 8,
            CZ = 0x10,
            /// <summary>
            /// XYZ_YZ aliases XYZ, so both names share the value 0. The members after YZ use
            /// separate bit values (8, 0x10, 0x20, 0x40).
            /// </summary>
            XYZ_YZ = XYZ,
            XYZC = 0x20,
            XYZ_All = 0X40,
        }
        #endregion
        //======================================
        #region Tools
        internal struct ToolStruct
        {
            public bool Head;
            public bool Float;
            public double FadeCoefficient;
            public double[] Location;
            public double ToolHeight;
            public double ExtAxis;
            public int ZIndex;
        }

        internal static bool ConditionOK = false;
        internal static int myT_ToolNo = 0;
        /// <summary>
        /// The array has 33 registry-key slots, indexed by tool number, and every slot starts as
        /// null.
        /// </summary>
        public static Microsoft.Win32.RegistryKey[] TCRegT = new Microsoft.Win32.RegistryKey[33];

        public static string Types = "";
        #endregion
        //-------------------------------Zone User


        //=============================
        private struct ZoneStruct
        {
            public int[] Index;
            public PointF[] Range;
            public Driver.IOPin Port;
            public bool Invert;
        }

        public static bool SettingChanged = false;
        public static int HomeDoneTime = 0;
        public static bool HomePrticial = false;
        public static bool SECURE = false;
    }
}
