// The stand-in of the motion controller board on the LAN link (a device, not rebuilt here). It
// connects to the PC's listener (the Driver's LAN link), applies (register, value) pairs, answers
// (127, 0) with its 64 input registers and the service commands the Driver sends (info, memory,
// clock, registration: it accepts no code), and connects again when the link drops.
// Started alone: Board.exe [PC address] [port]; a line "register value" sets an input register
// (register 5: 1 emergency, 2 axes alarm; 0-3 the in-port).
using System;
using System.Net.Sockets;
using System.Threading;

namespace Stubs
{
    public class Board
    {
        public readonly byte[] O = new byte[128], I = new byte[64];
        public readonly byte[][] Flash = new byte[24][];
        public DateTime Clock = new DateTime(2030, 6, 15, 12, 0, 0);
        public ushort Serial = 4321;
        public byte Level = 1;
        public int Blocks;
        TcpClient Client;
        volatile bool Closed;
        bool First;

        static void Main(string[] Args)
        {
            string Address = Args.Length > 0 ? Args[0] : "127.0.0.1";
            int Port = Args.Length > 1 ? int.Parse(Args[1]) : 3000;
            Board B = new Board(Address, Port);
            Console.WriteLine("Board: connecting to " + Address + ":" + Port + "; type \"register value\" to set an input register.");
            for (string L; (L = Console.ReadLine()) != null; )
            {
                string[] P = L.Split(' ');
                try { B.I[int.Parse(P[0])] = byte.Parse(P[1]); } catch { Console.WriteLine("register value: 0..63 0..255"); }
            }
            Thread.Sleep(Timeout.Infinite);
        }

        public Board(string Address, int Port)
        {
            for (int i = 0; i < 24; i++) Flash[i] = new byte[12];
            new Thread(() => Serve(Address, Port)) { IsBackground = true }.Start();
        }

        /// <summary>Drops the link and stops connecting.</summary>
        public void Close() { Closed = true; TcpClient C = Client; if (C != null) C.Close(); }

        void Serve(string Address, int Port)
        {
            while (!Closed)
            {
                try
                {
                    using (TcpClient C = Client = new TcpClient(Address, Port))
                    {
                        if (Closed) break;
                        Console.WriteLine("Board: linked to " + Address + ":" + Port);
                        Exchange(C.GetStream());
                        Console.WriteLine("Board: link dropped");
                    }
                }
                catch { }
                Client = null;
                Thread.Sleep(100);
            }
        }

        void Exchange(NetworkStream S)
        {
            byte[] B = new byte[65536];
            int Have = 0;
            int n;
            while ((n = S.Read(B, Have, B.Length - Have)) > 0)
            {
                Have += n;
                int i = 0;
                for (; i + 1 < Have; i += 2)
                {
                    byte R = B[i], V = B[i + 1];
                    if ((R & 0x80) != 0) { O[R & 0x3F] = V; if ((R & 0x40) != 0) Blocks++; continue; }
                    O[R] = V;
                    if (R != 127) continue;
                    if (V == 0) { Reply(S); continue; }
                    Command(V);
                }
                Array.Copy(B, i, B, 0, Have - i);
                Have -= i;
            }
        }

        void Reply(NetworkStream S)
        {
            uint M = (uint)Blocks + 1;
            I[32] = (byte)M; I[33] = (byte)(M >> 8); I[34] = (byte)(M >> 16); I[35] = (byte)(M >> 24);
            I[4] = O[9];
            if (First) { First = false; for (int k = 0; k < 8; k++) I[0x38 + k] = (byte)(1 << k); }
            else for (int k = 0; k < 8; k++) I[0x38 + k] = 0;
            S.Write(I, 0, 64);
        }

        void Command(byte C)
        {
            byte[] A = new byte[14];
            switch (C)
            {
                case 0x80: Array.Clear(I, 0, 64); Blocks = 0; First = true; return;
                case 0x12:
                    A[0] = (byte)Serial; A[1] = (byte)(Serial >> 8); A[2] = 1; A[3] = Level; A[4] = 3; A[5] = 1; A[6] = 2;
                    break;
                case 0x10: Array.Copy(Flash[O[65]], A, 12); break;
                case 0x11: Array.Copy(O, 66, Flash[O[65]], 0, 12); A[0] = 1; break;
                case 0x13:
                    A[0] = (byte)Clock.Second; A[1] = (byte)Clock.Minute; A[2] = (byte)Clock.Hour;
                    A[3] = (byte)Clock.Day; A[4] = (byte)Clock.Month; A[5] = (byte)(Clock.Year - 2000);
                    A[7] = 1; A[8] = 1; A[9] = 25;
                    break;
                case 0x15: A[0] = 0; break;     // the board refuses every code
                default: return;
            }
            I[40] = C;
            Array.Copy(A, 0, I, 41, 14);
            I[55] = O[101];
        }

        public DateTime SlotDate(int Slot) { byte[] F = Flash[Slot]; return F[0] == 0 ? default(DateTime) : new DateTime(F[10] | F[11] << 8, F[9], F[8]); }
        public string SlotKey(int Slot) { return System.Text.Encoding.ASCII.GetString(Flash[Slot]).Substring(0, 8).TrimEnd('\0'); }
    }
}
