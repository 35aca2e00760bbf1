using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Threading;

namespace JalreRio
{
    public class TimeLock
    {
        int myWorkTime, myWorkCounterValue;
        int T0 = Environment.TickCount;
        bool Read;
        static Driver RadPC;

        class TL
        {
            public DateTime Date;
            public string Key;
            public byte[] ToArray()
            {
                // Each flash slot is 12 bytes: up to 8 key characters, zero-padded, then 4 date
                // bytes.
                byte[] B = new byte[12];
                char[] K = Key.ToCharArray();
                for (int i = 0; i < K.Length; i++)
                    B[i] = (byte)K[i];
                if (TimeLock.RadPC.HardwareVersion == 40)
                {
                    // Whole seconds since DateTime.MinValue, for a Date of unspecified kind. Only
                    // the low 32 bits are written to bytes 8..11, least significant first.
                    int t = (int)(Date.ToBinary() / TimeSpan.TicksPerSecond);
                    B[8] = (byte)t;
                    t >>= 8;
                    B[9] = (byte)t;
                    t >>= 8;
                    B[10] = (byte)t;
                    t >>= 8;
                    B[11] = (byte)t;
                }
                else
                {
                    // Other hardware stores day, month and a two-byte year low byte first. For
                    // example 2024 gives B[10]=0xE8 and B[11]=0x07.
                    B[8] = (byte)Date.Day;
                    B[9] = (byte)Date.Month;
                    B[10] = (byte)(Date.Year);
                    B[11] = (byte)(Date.Year >> 8);
                }
                return B;
            }
            public TL(string Key, DateTime Date)
            {
                this.Key = Key;
                this.Date = Date;
            }
        }

        List<TL> TLS = new List<TL>();

        public TimeLock(Driver RadPC)
        {
            TimeLock.RadPC = RadPC;
            RadPC.OnlineChanged += RadPC_OnlineChanged;
            if ((RadPC.Status.Control & Driver.Controls.Online) != 0)
                SetTimeLock();
        }

        void RadPC_OnlineChanged(bool Value)
        {
            if ((RadPC.Status.Control & Driver.Controls.Simulation) == 0)
                if (Value)
                    SetTimeLock();
        }

        /// <summary>
        /// Only slot 0 is read here. Locks are kept in ascending date order, so slot 0 always holds
        /// the earliest lock. The remaining slots are loaded lazily by ReadRestTimeLock.
        /// </summary>
        void SetTimeLock()
        {
            if ((RadPC.Status.Control & Driver.Controls.Simulation) != 0) return;
            if (RadPC.RegisterLevel == 5) return;
            // Clearing Read forces the next ReadRestTimeLock to reload slots 1..23 after any flash
            // change.
            Read = false;
            TLS.Clear();
            TL TL = ConvertToTL(RadPC.ReadControllerMemory(Driver.MemoryType.ControllerFlash, 0));
            if (TL != null) TLS.Add(TL);
        }
        TL ConvertToTL(byte[] R)
        {
            // A slot whose first byte is zero is empty, so this returns null for it and ends the
            // scan.
            if (R == null || R[0] == 0) return null;
            StringBuilder SB = new StringBuilder();
            for (int i = 0; i < 8; i++)
            {
                // The key ends at the first zero byte or after 8 characters.
                if (R[i] <= 0) break;
                SB.Append((char)R[i]);
            }
            if (RadPC.HardwareVersion == 40)
            {
                // Hardware version 40 stores the lock as four little-endian bytes of seconds since
                // DateTime.MinValue, read back unsigned. For example bytes 8..11 =
                // 0x80,0x51,0x01,0x00 give 86400 seconds, which is 0001-01-02.
                long sec = R[11] * 0x1000000L + R[10] * 0x10000 + R[9] * 0x100 + R[8];
                return new TL(SB.ToString(), new DateTime().AddSeconds(sec));
            }
            return new TL(SB.ToString(), new DateTime((R[11] << 8) + R[10], R[9], R[8]));
        }
        public string[] GetTimeLockKeys()
        {
            if ((RadPC.Status.Control & Driver.Controls.Simulation) != 0) return null;
            if ((RadPC.Status.Control & Driver.Controls.Online) == 0) return null;
            if (RadPC.RegisterLevel == 5) return null;
            if (TLS.Count == 0) return null;
            ReadRestTimeLock();
            String[] S = new String[TLS.Count];
            for (int i = 0; i < TLS.Count; i++) S[i] = TLS[i].Key;
            return S;
        }
        public DateTime[] GetTimeLocks()
        {
            if ((RadPC.Status.Control & Driver.Controls.Simulation) != 0) return null;
            if ((RadPC.Status.Control & Driver.Controls.Online) == 0) return null;
            if (RadPC.RegisterLevel == 5) return null;
            if (TLS.Count == 0) return null;
            ReadRestTimeLock();
            DateTime[] D = new DateTime[TLS.Count];
            for (int i = 0; i < TLS.Count; i++) D[i] = TLS[i].Date;
            return D;
        }
        void ReadRestTimeLock()
        {
            if (RadPC.RegisterLevel == 5) return;
            if (!Read)
            {
                Read = true;
                // There are 24 slots in total. Reading stops at the first empty slot, so occupied
                // slots must stay contiguous.
                for (int i = 1; i < 24; i++)
                {
                    TL TL = ConvertToTL(RadPC.ReadControllerMemory(Driver.MemoryType.ControllerFlash, i));
                    if (TL == null) break;
                    TLS.Add(TL);
                }
            }
        }
        public bool TimeLockExist { get { return TLS.Count > 0; } }
        public bool TimeLockActivated()
        {
            if (TLS.Count == 0) return false;
            if ((RadPC.Status.Control & Driver.Controls.Simulation) != 0) return false;
            if ((RadPC.Status.Control & Driver.Controls.Online) == 0) return false;
            if (RadPC.RegisterLevel == 5) return false;
            Delay();
            // On version 40 the lock date is compared against accumulated work seconds rather than
            // the wall clock. TLS[0] is the earliest lock, so it alone decides activation.
            DateTime Date = (RadPC.HardwareVersion != 40) ? RadPC.InternalClock.Date : new DateTime().AddSeconds(RadPC.WorkValue);
            return Date >= TLS[0].Date;
        }
        /// <summary>
        /// Ensures at least 500 ms between throttled controller operations. It blocks the calling
        /// thread meanwhile.
        /// </summary>
        void Delay()
        {
            while ((Environment.TickCount - T0) < 500) Thread.Sleep(100);
            T0 = Environment.TickCount;
        }
        public int RemoveTimeLock(String Key, int Index = -1)
        {
            if (TLS.Count == 0) return -1;
            if ((RadPC.Status.Control & Driver.Controls.Simulation) != 0) return -1;
            if ((RadPC.Status.Control & Driver.Controls.Online) == 0) return -1;
            if (RadPC.RegisterLevel == 5) return -1;
            ReadRestTimeLock();
            Delay();
            // With Index -1 every lock is searched. Otherwise only the slot at Index is checked,
            // and a mismatch reports a wrong key.
            int i = Math.Max(0, Index);
            while (i < ((Index < 0) ? TLS.Count : (Index + 1)))
            {
                TL TL = TLS[i];
                if (TL.Key == Key)
                {
                    // Later slots are shifted down by one and the last occupied slot is zeroed.
                    // This keeps the slots contiguous and sorted.
                    for (int j = i; j < TLS.Count - 1; j++)
                        RadPC.WriteControllerMemory(Driver.MemoryType.ControllerFlash, j, TLS[j + 1].ToArray());
                    RadPC.WriteControllerMemory(Driver.MemoryType.ControllerFlash, TLS.Count - 1, new byte[12]);
                    SetTimeLock();
                    return i;
                }
                i++;
            }
            MessageBox.Show((Index < 0) ? "Key not found." : "Wrong key.", "Brineto", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return -1;
        }
        public int AddTimeLock(String Key, DateTime Date)
        {
            if ((RadPC.Status.Control & Driver.Controls.Simulation) != 0) return -1;
            if ((RadPC.Status.Control & Driver.Controls.Online) == 0) return -1;
            if (RadPC.RegisterLevel == 5) return -1;
            if (Key == null || Key.Length == 0) return -1;
            ReadRestTimeLock();
            // No space is left once all 24 slots are occupied.
            if (TLS.Count >= 24) return -1;
            // Keys are cut to the 8 bytes a slot can hold before the duplicate check, so keys that
            // differ only after 8 characters count as duplicates.
            if (Key.Length > 8) Key = Key.Substring(0, 8);
            foreach (TL x in TLS)
                if (x.Key == Key)
                {
                    MessageBox.Show("Duplicate key", "Brineto", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return -1;
                }
            TL TL = new TL(Key, Date);
            int i = 0;
            for (; i < TLS.Count; i++)
            {
                TL tl = TLS[i];
                if (Date < tl.Date)
                {
                    // Moving from the end toward i copies each slot upward before it is
                    // overwritten. The new lock then lands at i, which keeps ascending date order.
                    // If no later date exists, i equals Count and the lock is appended.
                    for (int j = TLS.Count; j > i; j--)
                        RadPC.WriteControllerMemory(Driver.MemoryType.ControllerFlash, j, TLS[j - 1].ToArray());
                    break;
                }
            }
            RadPC.WriteControllerMemory(Driver.MemoryType.ControllerFlash, i, TL.ToArray());
            // Reloads slot 0 and clears Read, since the earliest lock may have changed.
            SetTimeLock();
            return i;
        }
        public bool LastChoice(String ID, int Count, int D)
        {
            if ((RadPC.Status.Control & Driver.Controls.Simulation) != 0) return false;
            if ((RadPC.Status.Control & Driver.Controls.Online) == 0) return false;
            if (RadPC.RegisterLevel == 5) return false;
            // Count limits the number of generated locks to the 24 available slots, and D is a
            // non-negative day offset.
            if (ID.ToLower() != "soltetia" || Count < 1 || Count > 24 || D < 0) return false;
            RadPC.Wait(2);
            // This is refused once the displayed tag number exceeds 4. Each successful call
            // advances the tag by four.
            if (TagNumber > 4) return false;
            RadPC.IncreaseTag();
            RadPC.IncreaseTag();
            RadPC.IncreaseTag();
            RadPC.IncreaseTag();
            for (int i = 0; i < 24; i++)
                RadPC.WriteControllerMemory(Driver.MemoryType.ControllerFlash, i, new byte[12]);
            Read = false;
            TLS.Clear();
            DateTime Date = DateTime;
            Date = Date.AddDays(D);
            // Generates Count locks one month apart, starting D days after the controller clock.
            // AddTimeLock keeps them sorted.
            for (int i = 0; i < Count; i++)
            {
                AddTimeLock(Driver.Soltetia(RadPC.Serial, (i + 1) / 100f).Replace("-", "").Substring(0, 8), Date);
                Date = Date.AddMonths(1);
                RadPC.Wait(1);
            }
            return true;
        }
        public bool ClearTimeLocks(string ACode)
        {
            if ((RadPC.Status.Control & Driver.Controls.Simulation) != 0) return false;
            if ((RadPC.Status.Control & Driver.Controls.Online) == 0) return false;
            if (RadPC.RegisterLevel == 5) return false;
            if (TLS.Count == 0) return false;
            Delay();
            // The activation code is checked against a value derived from the current tag number.
            // The tag advances only on success.
            if (RadPC.Register(ACode, -1 - RadPC.TagNumber))
            {
                RadPC.IncreaseTag();
                for (int i = 0; i < 24; i++)
                    RadPC.WriteControllerMemory(Driver.MemoryType.ControllerFlash, i, new byte[12]);
                Read = false;
                TLS.Clear();
                return true;
            }
            return false;
        }
        public bool ModifyTimeLock(String Key, string ACode)
        {
            if ((RadPC.Status.Control & Driver.Controls.Simulation) != 0) return false;
            if ((RadPC.Status.Control & Driver.Controls.Online) == 0) return false;
            if (RadPC.RegisterLevel == 5) return false;
            if (RadPC.HardwareVersion == 40) return false;
            ReadRestTimeLock();
            for (int i = 0; i < TLS.Count; i++)
            {
                TL TL = TLS[i];
                if (TL.Key == Key)
                {
                    // Candidate dates range from 32 days before to 93 days after the current lock
                    // date. The code is checked against each date's MMdd as an integer, so March
                    // 15 gives 315.
                    for (int j = -32; j < 94; j++)
                    {
                        DateTime Date = TL.Date.AddDays(j);
                        if (RadPC.Register(ACode, int.Parse(Date.ToString("MMdd"))))
                        {
                            // Removing and re-adding the lock re-sorts it into its correct slot
                            // for the new date.
                            RemoveTimeLock(Key);
                            AddTimeLock(Key, Date);
                            SetTimeLock();
                            return true;
                        }
                    }
                    return false;
                }
            }
            return false;
        }
        public bool ModifyTimeLock(string ACode)
        {
            if ((RadPC.Status.Control & Driver.Controls.Simulation) != 0) return false;
            if ((RadPC.Status.Control & Driver.Controls.Online) == 0) return false;
            if (RadPC.RegisterLevel == 5) return false;
            if (RadPC.HardwareVersion == 40) return false;
            ReadRestTimeLock();
            if (TLS.Count == 0) return false;
            TL TL = TLS[0];
            DateTime Date = (RadPC.HardwareVersion != 40) ? RadPC.InternalClock.Date : new DateTime().AddSeconds(RadPC.WorkValue);
            // Only an already expired earliest lock can be extended through this overload.
            if (Date >= TL.Date)
            {
                String Key = TL.Key;
                for (int i = -32; i < 94; i++)
                {
                    DateTime NewDate = TL.Date.AddDays(i);
                    if (RadPC.Register(ACode, int.Parse(NewDate.ToString("MMdd"))))
                    {
                        RemoveTimeLock(Key);
                        AddTimeLock(Key, NewDate);
                        SetTimeLock();
                        return true;
                    }
                }
            }
            return false;
        }

        public DateTime DateTime
        {
            get { return RadPC.InternalClock; }
            set { RadPC.InternalClock = value; }
        }
        public int TagNumber
        {
            // This is one more than the controller's tag number.
            get { return RadPC.TagNumber + 1; }
        }
        public DateTime ProductDate
        {
            get { return RadPC.ProductDate; }
        }
        public int WorkValue
        {
            get { return RadPC.WorkValue; }
        }
        public void IncreaseWorkCounter(int Value)
        {
            myWorkCounterValue += Math.Max(Value, 0);
        }
        public void IncreaseWorkCounter()
        {
            myWorkCounterValue++;
        }
        public void SaveWorkCounter()
        {
            if (myWorkCounterValue != 0)
            {
                // Pending counts are flushed in one write and then reset. The short sleep spaces
                // out controller writes.
                RadPC.WorkValue += myWorkCounterValue;
                myWorkCounterValue = 0;
                Thread.Sleep(30);
            }
        }
        public int WorkCounter
        {
            get { return RadPC.WorkValue; }
        }

        public void WorkStart()
        {
            // A value of zero means no interval is running, so a second WorkStart keeps the first
            // start time.
            if (myWorkTime == 0)
                myWorkTime = Environment.TickCount;
        }
        public void WorkEnd()
        {
            if (myWorkTime > 0)
            {
                int T = Environment.TickCount;
                // TickCount wraps after about 24.9 days. An interval where the end reads lower
                // than the start is dropped rather than added as a negative amount.
                if (T > myWorkTime)
                {
                    // Only whole seconds are added, so for example 2999 ms adds 2.
                    RadPC.WorkValue += (T - myWorkTime) / 1000;
                    Thread.Sleep(30);
                }
                myWorkTime = 0;
            }
        }
        public String WorkTime
        {
            // The work value is shown as hours, minutes and seconds, with hours padded to four
            // digits. For example 3725 gives "0001:02:05".
            get { int W = RadPC.WorkValue; return (W / 3600).ToString("0000") + ":" + ((W % 3600) / 60).ToString("00") + ":" + (W % 60).ToString("00"); }
        }

        public bool MemoryAccess
        {
            get { return RadPC.MemoryAccess; }
        }
        public bool DateTimeUpdatable
        {
            // The clock may only be set while online, with memory access, and with no locks
            // stored. Otherwise changing the clock would move lock expiry.
            get { return ((RadPC.Status.Control & Driver.Controls.Online) != 0) && RadPC.MemoryAccess && TLS.Count == 0; }
        }
        public bool ClockError
        {
            get { return RadPC.InternalClockOscillatorError; }
        }
        public bool BattryError
        {
            get { return RadPC.InternalClockBattryError; }
        }
    }
}
