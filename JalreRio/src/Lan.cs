/*
 * Implements the controller link over TCP, with the program acting as the server. Open parses a
 * dotted IPv4 address, binds a listener to it on PortNumber, blocks until one connection is
 * accepted, then closes the listener. Read and Write send or receive one block on that connected
 * socket. They report success only when the full byte count moves in a single call, and turn any
 * exception into false. Initialize needs the socket from a successful Open. The simulator members
 * do nothing useful over a network.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Threading;

namespace JalreRio
{
    public class LAN : Communication
    {
        public static int PortNumber = 3000;

        #region Field
        private Socket mySocket, Listener;
        #endregion

        #region Method
        /// <summary>
        /// Receive data from Motion Controller in bytes.
        /// Returns true if all data arrive.
        /// </summary>
        /// <param name="DataBuffer">It is called by refrence.</param>
        /// <param name="BytesToRead"></param>
        public bool Read(byte[] DataBuffer, uint BytesToRead)
        {
            try
            {
                // A single Receive may return fewer bytes than asked, and that also yields false.
                return BytesToRead == (uint)mySocket.Receive(DataBuffer, (int)BytesToRead, SocketFlags.None);
            }
            catch { return false; }
        }

        public bool Read(byte[] DataBuffer, int Offset, uint BytesToRead)
        {
            try { return BytesToRead == (uint)mySocket.Receive(DataBuffer, Offset, (int)BytesToRead, SocketFlags.None); }
            catch { return false; }
        }

        /// <summary>
        /// Reports only whether the OS supports IPv4, not whether a controller is reachable.
        /// </summary>
        public bool Exist { get { return Socket.OSSupportsIPv4; } }
        public bool Write(byte[] DataBuffer, uint BytesToWrite)
        {
            try { return (uint)mySocket.Send(DataBuffer, (int)BytesToWrite, SocketFlags.None) == BytesToWrite; }
            catch { return false; }
        }
        public void Initialize()
        {
            // In milliseconds. A receive or send that waits longer throws, and Read or Write then
            // returns false.
            mySocket.ReceiveTimeout = 2100;
            mySocket.SendTimeout = 2100;
        }
        public bool Open(string Descriptor)
        {
            try
            {
                string[] IPNumber = Descriptor.Split('.');

                if (IPNumber.Length != 4)
                {
                    MessageBox.Show("Descriptor is not IP4 format.");
                    return false;
                }
                else
                {
                    byte[] Buf = { 0, 0, 0, 0 };
                    // The non-short-circuit & makes all four parts parse. Any part outside 0–255
                    // or non-numeric fails the whole address.
                    if ((byte.TryParse(IPNumber[0], out Buf[0]) & byte.TryParse(IPNumber[1], out Buf[1])
                        & byte.TryParse(IPNumber[2], out Buf[2]) & byte.TryParse(IPNumber[3], out Buf[3])) == false)
                    {
                        MessageBox.Show("IP number Error.");
                        return false;
                    }
                    else
                    {
                        IPAddress IPA = new IPAddress(Buf);
                        Listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                        // Binds to the given local address, so it must belong to this machine.
                        Listener.Bind(new IPEndPoint(IPA, PortNumber));
                        Listener.Listen(100);
                        // Blocks without a timeout until a client connects.
                        mySocket = Listener.Accept();
                        // The listener is closed once accepted, so the port is free for the next
                        // Open and Close only disposes the connected socket.
                        Listener.Close();
                        Listener = null;
                        return true;
                    }
                }
            }
            catch { return false; }
        }
        public void Close()
        {
            if (Listener != null)
            {
                Listener.Close();
            }
            if(mySocket != null)
            {
                // Waits 100 ms before closing the connected socket.
                Thread.Sleep(100);
                mySocket.Close();
            }
        }
        #endregion

        #region Simulator
        /// <summary>
        /// No buffering over LAN, so this always reports empty. The other simulator members are
        /// placeholders.
        /// </summary>
        public bool BufferEmpty() { return true; }
        public Driver.IOPin InPortSimulator { get; set; }
        public void CaptureSimulator() { }
        #endregion
    }
}
