/*
 * Polls a native handheld-terminal library on a Windows Forms timer and also emulates a motion
 * controller in memory. RemoteCombo must be opened with a form before its timer runs. Each tick
 * unpacks the terminal's input words into key, coefficient, axis, encoder and connection events,
 * and pushes a 59-byte text display back once SetDisplay or HeaderStatus has raised the display
 * flag. Simulator keeps static output and input register arrays and a 32 KB ring of byte pairs.
 * Write queues flagged pairs or sets registers directly, and Read drains queued messages into the
 * output registers, updates per-axis pulse counts and rebuilds the input registers; both do
 * nothing until Open has been called. The nested Controller class reads and writes those same
 * static arrays.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace JalreRio
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // SetCompatibleTextRenderingDefault throws if a window has already been created, so
            // these calls must come before any form is built.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
        }
    }
    /// <summary>
    /// Remote combo terminal
    /// </summary>
    public class RemoteCombo
    {
        //------------------------------------------------------------------------------------------
        //  SCOPE
        //------------------------------------------------------------------------------------------
        
        /// <summary>
        /// Enumerates alarm status
        /// </summary>
        public enum Header
        {
            /// <summary>
            /// Function makes the tick write all four stored lines; Emergency or Alarm makes it
            /// write that word in place of the first line.
            /// </summary>
            Function = 0,
            Emergency = 1,
            Alarm = 2
        }

        /// <summary>
        /// Contains the terminal side
        /// </summary>
        private Form Platform;
        
        /// <summary>
        /// Timer used to monitor the terminal
        /// </summary>
        private System.Windows.Forms.Timer RemoteTimer = null;

        /// <summary>
        /// Contains the terminals's lines
        /// </summary>
        private string[] MyLines = new string[] { "A", "B", "C", "D" };

        /// <summary>
        /// Component container for remote endpoint
        /// </summary>
        private System.ComponentModel.IContainer Components = null;

        /// <summary>
        /// Contains the header state
        /// </summary>
        private Header MyHeaderStatus = 0;

        /// <summary>
        /// Contains buffer 0 (ID1)
        /// </summary>
        private int Buffer0 = 0;

        /// <summary>
        /// Contains buffer 0 - key 1
        /// </summary>
        private int Buffer0K1 = 0;

        /// <summary>
        /// Contains buffer 0 - key 2
        /// </summary>
        private int Buffer0K2 = 0;

        /// <summary>
        /// Contains buffer 0 - coeficient
        /// </summary>
        private int Buffer0C = 0;

        /// <summary>
        /// Contains buffer 0 - axis
        /// </summary>
        private int Buffer0A = 0;

        /// <summary>
        /// Indicates the display has changed
        /// </summary>
        private bool DisplayChanged = false;

        /// <summary>
        /// Determines the status of the control terminal
        /// </summary>
        public bool Enabled { get; private set; } = false;

        /// <summary>
        /// Determines the online status of the terminal
        /// </summary>
        public bool Online { get; private set; } = false;

        /// <summary>
        /// Determines the connection status of the terminal
        /// </summary>
        public bool Connected { get; private set; } = false;

        /// <summary>
        /// Determines the current ID of the terminal
        /// </summary>
        public int ID { get; private set; } = 0;

        /// <summary>
        /// Called every tick with a two-int buffer and a count of 2; the tick treats a result of 0
        /// as a successful read and anything else as a lost terminal.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PHB04B.dll")]
        unsafe private static extern int //HRESULT
         XGetInput(
           int*     pHeader,                       // mapping result long *
           byte*    pCount         // number of blocks
        );

        /// <summary>
        /// Fills up to 8 bytes; the tick builds the terminal ID from bytes 1 and 2 when this
        /// returns true.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PHB04B.dll")]
        unsafe private static extern bool //@True if Ok
        GetDeviceData(
            byte*       pHeader,           // receive buffer
            byte*       pCount                  // receive buffer size (8 for reply)
        );
        

        /// <summary>
        /// Sends the 59-byte display image; any nonzero result makes the caller take the terminal
        /// offline.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PHB04B.dll")]
        unsafe private static extern int //HRESULT
         XSendOutput(
          byte*        mappMapData, // mapping data string
          byte*        pLength         // number of blocks
        );

        /// <summary>
        /// Must run before XOpen; Open calls it each time it starts from a disabled state.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PHB04B.dll")]
        private static extern void //
            Xinit();

        /// <summary>
        /// Takes the owning form's window handle; a result of 0 is what Open counts as success.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PHB04B.dll")]
        private static extern int //HRESULT
            XOpen( 
                IntPtr      hparent
            );      

        /// <summary>
        /// Called from Close after the display has been blanked.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PHB04B.dll")]
        private static extern int //HRESULT
            XClose();
        //------------------------------------------------------------------------------------------
        //  EVENTS
        //------------------------------------------------------------------------------------------

        /// <summary>
        /// Represents the handler for the online changed event
        /// </summary>
        /// <param name="Value"></param>
        public delegate void OnlineChangedEvent(bool Value);

        /// <summary>
        /// Represents the event triggered when the online status of the terminal changes
        /// </summary>
        public event OnlineChangedEvent OnlineChanged;

        /// <summary>
        /// Represents the handler for the connection changed event
        /// </summary>
        /// <param name="Value"></param>
        public delegate void ConnectionChangedEvent(bool Value);
        
        /// <summary>
        /// Triggered when the status of the connection with the remote endpoint changes.
        /// </summary>
        public event ConnectionChangedEvent ConnectionChanged;

        /// <summary>
        /// Represents the handler for the key pressed event
        /// </summary>
        /// <param name="KeyNumber"></param>
        /// <param name="Value"></param>
        public delegate void KeyPressedEvent(int KeyNumber, bool Value);
        
        /// <summary>
        /// Represents the event triggered when a key is pressed on the terminal
        /// </summary>
        public event KeyPressedEvent KeyPressed;

        /// <summary>
        /// Represents the handler for the encoder value changed event
        /// </summary>
        /// <param name="Value"></param>
        public delegate void AxisChangedEvent(int Value);
        
        /// <summary>
        /// Represents the event triggered when the selected value of the encoder changes
        /// </summary>
        public event AxisChangedEvent AxisChanged;

        /// <summary>
        /// Represents the handler for the coefficient changed event
        /// </summary>
        /// <param name="Value"></param>
        public delegate void CoefficientChangedEvent(int Value);
        
        /// <summary>
        /// Represents the event triggered when the selected speed factor of the encoder has changed
        /// </summary>
        public event CoefficientChangedEvent CoefficientChanged;

        /// <summary>
        /// Represents the handler for the encoder value changed event
        /// </summary>
        /// <param name="Value"></param>
        public delegate void EncoderChangedEvent(int Value);
        
        //
        //  Une impulsion pour +/- 9.290 =+ &H1000 bit 12
        //                         sinon = +/-1
        //  Read as -1 : %1111111111111111 =&Hffff
        //      donc encodeur  >= &H8000
        //                    <  &H7fff
        //
        /// <summary>
        /// Represents the event triggered when the selected axod of the encoder value has changed
        /// </summary>
        public event EncoderChangedEvent EncoderChanged;
        //------------------------------------------------------------------------------------------
        //  OPERATOR(S)
        //------------------------------------------------------------------------------------------

        /// <summary>
        /// Initialize communication with the control terminal
        /// </summary>
        /// <param name="Platform"></param>
        /// <returns></returns>
        public bool Open( System.Windows.Forms.Form Platform )
        {
            // The form is stored even when the terminal is already enabled, in which case nothing
            // else happens and true is returned.
            this.Platform = Platform;
            if ( !this.Enabled )
            {
                Xinit();
                // Pumps pending window messages between library initialisation and opening.
                Application.DoEvents();
                // Reading Platform.Handle creates the form's window handle if it does not exist
                // yet.
                this.Enabled = ( XOpen( Platform.Handle ) == 0 );
                if ( this.Enabled )
                {
                    // The container owns the timer, so disposing it in Close also disposes the
                    // timer.
                    Components = new System.ComponentModel.Container();
                    // Polls every 100 ms; a Windows Forms timer raises Tick on the UI thread
                    // through the message loop, so the handler attached below cannot miss a tick
                    // fired before this method returns.
                    RemoteTimer = new System.Windows.Forms.Timer(Components) { Enabled = true, Interval = 100 };
                    RemoteTimer.Start();
                    RemoteTimer.Tick += new System.EventHandler(RemoteTimer_Tick);
                    // Online and OnlineChanged are set together here; the tick and Close clear
                    // them on failure.
                    this.Online = true;
                    OnlineChanged?.Invoke(true);
                }
            }
            return (this.Enabled);
        }

        /// <summary>
        /// Set or get the onscreen status message 
        /// </summary>
        public Header HeaderStatus 
        { 
            get { return MyHeaderStatus;  }
            // Only a real change raises the display flag, so assigning the current value again
            // does not trigger a rewrite.
            set { if ( value != MyHeaderStatus ) { MyHeaderStatus = value; DisplayChanged = true; } }
        }

        /// <summary>
        /// Processes keypresses on the terminal and checking the connection
        /// and sends interface related actions to the terminal
        /// </summary>
        unsafe private void RemoteTimer_Tick(System.Object sender, System.EventArgs e)
        {
            // Element 0 packs four bytes (key 1, key 2, coefficient, axis) and element 1 carries
            // the encoder value.
            Int32[] InputBuffer = new Int32[2];
            byte ArrayLen;
            // Pinning keeps the array from moving while the native call writes through the
            // pointer.
            fixed (Int32* pInputBuffer = &InputBuffer[0])
            {
                //Traitemet des évènements en provenance du terminal
                ArrayLen = 2;
                // The input buffer is only decoded after a successful read; a failed read while
                // enabled shuts the terminal down in the else branch.
                if (XGetInput(pInputBuffer, &ArrayLen) == 0)
                {
                    int ID1 = InputBuffer[1];
                    // The encoder event fires on every tick with a nonzero value, not only when
                    // the value changes.
                    if (ID1 != 0)
                        EncoderChanged?.Invoke(ID1);
                    ID1 = InputBuffer[0];
                    // The packed word is decoded only when it differs from the last one, so
                    // repeated identical words raise no key, coefficient or axis events.
                    if (ID1 != Buffer0)
                    {
                        Buffer0 = ID1;
                        // Example: word 0x11000507 gives key 1 = 7, key 2 = 5, coefficient byte 0
                        // and axis byte 0x11 (17), which becomes AxisChanged(1).
                        int Key = ID1 & 0xFF;
                        if (Key != Buffer0K1)
                        {
                            // A zero byte means release, reported with the previously stored key
                            // code; going straight from one nonzero code to another reports only
                            // the new press.
                            if (Key == 0)
                                KeyPressed?.Invoke(Buffer0K1, false);
                            else
                                KeyPressed?.Invoke(Key, true);
                            Buffer0K1 = Key;
                        }
                        // The second key byte follows the same press and release logic with its
                        // own stored value.
                        Key = (ID1 >> 8) & 0xFF;
                        if (Key != Buffer0K2)
                        {
                            if (Key == 0)
                                KeyPressed?.Invoke(Buffer0K2, false);
                            else
                                KeyPressed?.Invoke(Key, true);
                            Buffer0K2 = Key;
                        }
                        // The stored coefficient byte is updated even for codes the switch does
                        // not map, and those codes raise no event.
                        Key = ((ID1 >> 16) & 0xFF);
                        if (Key != Buffer0C)
                        {
                            Buffer0C = Key;
                            // Raw codes 13, 14, 15, 16, 26, 27 and 155 are reported as positions 1
                            // to 7.
                            switch (Key)
                            {
                                case 13:
                                    CoefficientChanged?.Invoke(1);
                                    break;
                                case 14:
                                    CoefficientChanged?.Invoke(2);
                                    break;
                                case 15:
                                    CoefficientChanged?.Invoke(3);
                                    break;
                                case 16:
                                    CoefficientChanged?.Invoke(4);
                                    break;
                                case 26:
                                    CoefficientChanged?.Invoke(5);
                                    break;
                                case 27:
                                    CoefficientChanged?.Invoke(6);
                                    break;
                                case 155:
                                    CoefficientChanged?.Invoke(7);
                                    break;
                            }
                        }
                        // The axis byte also signals connection: zero to nonzero counts as
                        // connect, and nonzero to zero counts as disconnect.
                        Key = ((ID1 >> 24) & 0xFF);
                        if (Key != Buffer0A)
                        {
                            if ((Buffer0A == 0) && (Key != 0))
                            {
                                // ArrayLen is reused as the in/out size for the 8-byte device-data
                                // buffer.
                                ArrayLen = 8;
                                byte[] DeviceHeaderData = new byte[8];
                                fixed (byte* Buffer = &DeviceHeaderData[0])
                                {
                                    if (GetDeviceData(Buffer, &ArrayLen))
                                    {
                                        // Little-endian: bytes 0x34 and 0x12 give ID 0x1234. If
                                        // the call fails, ID keeps its previous value, but
                                        // Connected is still set below.
                                        ID = DeviceHeaderData[1] | (DeviceHeaderData[2] << 8);
                                    }
                                }
                                Connected = true;
                                ConnectionChanged?.Invoke(true);
                            }
                            else if ((Buffer0A != 0) && (Key == 0))
                            {
                                // A disconnect clears the ID before the event is raised.
                                ID = 0;
                                Connected = false;
                                ConnectionChanged?.Invoke(false);
                            }

                            // The new axis byte is stored before AxisChanged runs, so handlers see
                            // a consistent state.
                            Buffer0A = Key;
                            // Axis bytes up to 16 report 0; above that, 16 is subtracted, so 17
                            // gives 1 and 20 gives 4.
                            AxisChanged?.Invoke((Key > 16) ? (Key - 16) : 0);
                        }
                    }
                }
                else if (this.Enabled)
                {
                    // Stops polling and clears the cached key 1, axis and coefficient bytes, so
                    // after reopening a nonzero axis byte counts as a new connection again.
                    this.Enabled = false;
                    RemoteTimer.Stop();
                    this.Online = false;
                    this.Connected = false;
                    OnlineChanged?.Invoke(false);
                    Buffer0K1 = 0;
                    Buffer0A = 0;
                    Buffer0C = 0;
                }
            }
            /////////Affichage du message
            if (MyHeaderStatus == Header.Function)
            {
                if (DisplayChanged)
                {
                    // The 59 bytes of 0x20 are ASCII spaces, so any column a line does not fill
                    // stays blank.
                    byte[] OutputBuffer = {   0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 ,
                                              0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 ,
                                              0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 ,
                                              0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 };
                    int Etape = 0xB; //11
                    int K = 0;
                    // MyLines needs at least four non-null entries, or indexing fails here; longer
                    // lines are cut at the column width.
                    for (int Y = 0; Y < 4; Y++)
                    {
                        String Ligne = MyLines[Y];
                        for (int X = 0; X < Math.Min(Ligne.Length, Etape); X++)
                        {
                            // The byte cast keeps only the low 8 bits of each UTF-16 character, so
                            // only characters up to U+00FF pass through unchanged.
                            OutputBuffer[K + X] = (byte)Ligne[X];
                        }
                        K += Etape;
                        Etape = 0x10; //16
                    }
                    fixed (byte* Buffer = &OutputBuffer[0])
                    {
                        // The length passed in matches the buffer size.
                        ArrayLen = 0x3B; //59
                        // A failed send takes the terminal offline like a failed read, but leaves
                        // the cached input bytes untouched.
                        if (XSendOutput(Buffer, &ArrayLen) != 0)
                        {
                            this.Enabled = false;
                            RemoteTimer.Stop();
                            this.Online = false;
                            this.Connected = false;
                            OnlineChanged?.Invoke(false);
                        }
                    }
                }
            }
            else
            {
                if (DisplayChanged)
                {
                    byte[] OutputBuffer = {   0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 ,
                                              0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 ,
                                              0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 ,
                                              0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 };
                    // Both words fit in the 11-column first field, and MyLines[0] is not shown
                    // while an alarm header is active.
                    string Ligne = ((MyHeaderStatus == Header.Emergency)?"EMERGENCY":"ALARM");
                    for (int X = 0; X < Ligne.Length; X++)
                    {
                        OutputBuffer[X] = (byte)Ligne[X];
                    }
                    // The offset starts at 11 and steps by 16, giving the same layout as the
                    // normal display.
                    int Etape = 0xB; //11
                    for (int Y = 1; Y < 4; Y++)
                    {
                        Ligne = MyLines[Y];
                        for (int X = 0; X < Math.Min(Ligne.Length, 0x10); X++)
                        {
                            OutputBuffer[Etape + X] = (byte)Ligne[X];
                        }
                        Etape += 0x10; //16
                    }
                    fixed (byte* Buffer = &OutputBuffer[0])
                    {
                        ArrayLen = 0x3B; //59
                        if (XSendOutput(Buffer, &ArrayLen) != 0)
                        {
                            this.Enabled = false;
                            RemoteTimer.Stop();
                            this.Online = false;
                            this.Connected = false;
                            OnlineChanged?.Invoke(false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the display with the specified lines
        /// </summary>
        /// <param name="Lines"></param>
        public void SetDisplay( string[] Lines )
        {
            // The caller's array is stored by reference, so later changes to its elements show up
            // in the next display write.
            DisplayChanged = true;
            MyLines = Lines;
        }

        /// <summary>
        /// Used to close the terminal and turns off the timer
        /// </summary>
        unsafe public bool Close()
        {
            // Does nothing when the terminal is not enabled, and always returns true.
            if ( this.Enabled )
            {
                // Stopping the timer first keeps a tick from running while the container and
                // library are torn down.
                RemoteTimer.Stop();
                if (Components != null) 
                {
                    Components.Dispose();
                }
                byte[] OutputBuffer = { 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 ,
                                          0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 ,
                                          0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 ,
                                          0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 , 0x20 };
                fixed (byte* Buffer = &OutputBuffer[0])
                {
                    //Writes to the terminal blank
                    byte ArrayLen = 0x3B;//59
                    // Clears the terminal's screen; if this send fails, the state is taken offline
                    // and the event is raised.
                    if ( XSendOutput( Buffer, &ArrayLen ) != 0 )
                    {
                        this.Enabled = false;
                        this.Online = false;
                        this.Connected = false;
                        OnlineChanged?.Invoke(false);
                    }
                }
                // Runs whether or not the blanking write succeeded.
                XClose();
                // Clearing Enabled lets a later Open run the full initialisation again.
                this.Enabled = false;
            }
            return true;
        }

        }

    /// <summary>
    /// Emulates the controller link in memory: Write fills a ring buffer and registers, and Read
    /// replays queued messages into the output registers and publishes input registers and pulse
    /// counts.
    /// </summary>
    public class Simulator : Communication
    {
        //------------------------------------------------------------------------------------------
        //  SCOPE
        //------------------------------------------------------------------------------------------
        public static class Controller
        {
            /// <summary>
            /// One counter per axis, eight in all, updated by Read through these fields.
            /// </summary>
            internal static int[] myPulse = new int[8];
            internal static int[] myPulsePerSecond = new int[8];
            private static Driver.IOPin myInPort;

            /// <summary>
            /// Read updates myPulse directly, so an array assigned here becomes the live counter
            /// set.
            /// </summary>
            public static int[] Pulse { get { return myPulse; } set { myPulse = value; } }
            /// <summary>
            /// Set from MIndex at the end of each Read.
            /// </summary>
            public static uint Index { get; internal set; }
            public static int[] PulsePerSecond { get { return myPulsePerSecond; } set { myPulsePerSecond = value; } }
            /// <summary>
            /// Little-endian from output registers 12 to 15; bytes 0x01, 0x00, 0x00, 0x80 give
            /// 0x80000001.
            /// </summary>
            public static Driver.IOPin OutPort { get { return (Driver.IOPin)(uint)(ORegister[12] + ((uint)ORegister[13] << 8) + ((uint)ORegister[14] << 16) + ((uint)ORegister[15] << 24)); } }

            public static Driver.IOPin InPort
            {
                get { return myInPort; }
                // Mirrors the value into input registers 0 to 3, but Read overwrites those bytes
                // from InPortSimulator, so this only lasts until the next Read.
                set
                {
                    myInPort = value;
                    IRegister[0] = (byte)(uint)value;
                    IRegister[1] = (byte)((uint)value >> 8);
                    IRegister[2] = (byte)((uint)value >> 16);
                    IRegister[3] = (byte)((uint)value >> 24);
                }
            }
            /// <summary>
            /// Stored only; no register reads or writes these values.
            /// </summary>
            public static float PWM1 { get; set; }
            public static float PWM2 { get; set; }
            
            /// <summary>
            /// Read from output register 9, which Read and Write also copy into input register 4.
            /// </summary>
            public static Driver.AxisFlag Enabled { get { return (Driver.AxisFlag)ORegister[9]; } }
            public static Driver.AxisFlag Ready { get { return (Driver.AxisFlag)ORegister[9]; } }

        }

        /// <summary>
        /// Output registers are addressed by the first byte of a direct write (0 to 127) or by the
        /// low six bits of a queued pair (0 to 63).
        /// </summary>
        private static byte[] ORegister = new byte[128];   
        private static byte[] IRegister = new byte[64];
        /// <summary>
        /// All four counters start at 1 and go back to 1 on a system reset; the queue holds no
        /// complete message when MIndex equals MCount.
        /// </summary>
        private static uint BufferCount = 1;
        private static uint BufferIndex = 1;
        private static uint MCount = 1;
        private static uint MIndex = 1;
        /// <summary>
        /// Holds two-byte entries; indices wrap with BUFFERMASK, which works because the size is a
        /// power of two.
        /// </summary>
        private static byte[] Buffer = new byte[(1 << 15)];  
        /// <summary>
        /// This overload always returns false without touching any buffer.
        /// </summary>
        public bool Read(byte[] dataBuffer, int Offset, uint numBytesToRead) { return false; }

        private const uint BUFFERSIZE = (1 << 15);
        private const uint BUFFERMASK = 0x7FFF;
        private bool myOnline;

        public bool Read(byte[] dataBuffer, uint numBytesToRead)
        {
            // From here on, the caller's array is the input register store, and everything below
            // writes into it; it must hold at least 64 bytes.
            IRegister = dataBuffer;
            if (!myOnline) return false;
 
            // A snapshot taken before the drain, used to compute the per-second rates below.
            int[] PreviousPulse = (int[])Controller.myPulse.Clone();
            // The 20 ms pause is what the factor of 50 in the rate calculation assumes (1000 /
            // 20).
            System.Threading.Thread.Sleep(20);

            // Replays at most 40 messages per call, stopping early once every counted message has
            // been consumed.
            for (int i = 0; i < 40; i++)
            {
                if (MIndex == MCount) break;
                int FifoRead;
                // A message is a run of pairs: the low six bits of the first byte give the
                // register, the second byte gives the value, and bit 6 marks the last pair.
                // Example: pairs (0x81, 5), (0xC8, 0x02) set register 1 to 5 and register 8 to 2,
                // then end.
                do
                {
                    FifoRead = Buffer[BufferIndex];
                    ORegister[FifoRead & 0x3F] = Buffer[(BufferIndex + 1) & BUFFERMASK];
                    BufferIndex = (BufferIndex + 2) & BUFFERMASK;
                } while ((FifoRead & 0x40) == 0);
                MIndex++;
                // Bit i of register 8 chooses the direction for axis i, and register i holds the
                // step count; with the example above, axis 1 gains 5. Every message reapplies
                // registers 0 to 7, whichever ones it set.
                for (int i0 = 0; i0 < 8; i0++)
                {
                    if ((ORegister[8] & (1 << i0)) != 0)
                        Controller.myPulse[i0] += ORegister[i0];
                    else
                        Controller.myPulse[i0] -= ORegister[i0];
                }
            }
            for (int i1 = 0; i1 < 8; i1++)
            {
                // Example: axis 0 moving 3 pulses during this call gives 150 pulses per second.
                Controller.myPulsePerSecond[i1] = (Controller.myPulse[i1] - PreviousPulse[i1]) * 50;
            }
            if (Math.Abs(Controller.myPulsePerSecond[0] - lv) > 100000) lv = 0;
            lv = Controller.myPulsePerSecond[0];
            Controller.Index = MIndex;
            // After CaptureSimulator, the index is copied into bytes 36 to 39 as well, once;
            // otherwise those bytes keep whatever the caller's buffer held.
            if (myCaptured)
            {
                myCaptured = false;
                IRegister[32] = IRegister[36] = (byte)MIndex;
                IRegister[33] = IRegister[37] = (byte)(MIndex >> 8);
                IRegister[34] = IRegister[38] = (byte)(MIndex >> 16);
                IRegister[35] = IRegister[39] = (byte)(MIndex >> 24);
            }
            else
            {
                IRegister[32] = (byte)MIndex;
                IRegister[33] = (byte)(MIndex >> 8);
                IRegister[34] = (byte)(MIndex >> 16);
                IRegister[35] = (byte)(MIndex >> 24);
            }
            IRegister[4] = ORegister[9];
            // Input bytes 0 to 3 are rebuilt from InPortSimulator on every Read, little-endian.
            IRegister[0] = (byte)InPortSimulator;
            IRegister[1] = (byte)((uint)InPortSimulator >> 8);
            IRegister[2] = (byte)((uint)InPortSimulator >> 16);
            IRegister[3] = (byte)((uint)InPortSimulator >> 24);

            // Bytes 56 to 63 act as one-shot flags: a nonzero output value is passed to the input
            // once and then cleared, and Write forces those output addresses to 0xFF.
            for (int i = 56; i < 64; i++)
            {
                IRegister[i] = 0;       //temp
                if (ORegister[i] != 0) { IRegister[i] = ORegister[i]; ORegister[i] = 0; }
            }
            // First is set only by the system-reset command, so the first Read after a reset
            // reports one single-bit value in each of bytes 56 to 63.
            if (First)
            {
                First = false;
                IRegister[0x38] = 0x1;
                IRegister[0x39] = 0x2;
                IRegister[0x3A] = 0x4;
                IRegister[0x3B] = 0x8;
                IRegister[0x3C] = 0x10;
                IRegister[0x3D] = 0x20;
                IRegister[0x3E] = 0x40;
                IRegister[0x3F] = 0x80;

            }
            return true;
        }


        /// <summary>
        /// Always true.
        /// </summary>
        public bool Exist { get { return true; } }
        public bool Write(byte[] dataBuffer, uint numBytesToWrite) 
        {
            if (!myOnline) return false;
            // Input is handled as byte pairs, so i moves two at a time.
            for (int i = 0; i < numBytesToWrite; i += 2)
            {
                // With bit 7 set, the pair goes into the ring unchanged, and bit 6 also counts one
                // finished message.
                byte x = dataBuffer[i]; if ((x & 0x80) != 0)
                {
                    Buffer[BufferCount] = x;
                    Buffer[(BufferCount + 1) & BUFFERMASK] = dataBuffer[i + 1];
                    BufferCount = (BufferCount + 2) & BUFFERMASK;
                    if ((x & 0x40) != 0) MCount++;
                }
                else
                {
                    // Without bit 7, the first byte is a register address from 0 to 127, written
                    // at once.
                    int j = dataBuffer[i];
                    ORegister[j] = dataBuffer[i + 1];
                    if ((j >= 0x38) && (j <= 0x3F)) ORegister[j] = 0xFF;        //Tmp
                    IRegister[4] = ORegister[9];


                    // Register 127 is a command register: a nonzero value runs Method and is then
                    // cleared, so the same command can be sent again.
                    if (ORegister[127] != 0)
                    {
                        Method(ORegister[127]); 
                        ORegister[127] = 0;
                    }
                }
            }
            return true; 
        }

        private void Method(byte Value)
        {
            switch (Value)
            {
                // Lowers MCount by eight times register 0x21 (2 gives 16), then scans forward from
                // the read position over end-of-message markers and moves the write position past
                // the marker of the last message kept.
                case 0x05:     //Reset (MOT_POS - POS_CODE) (rem : evt net changer en puls pour voir)
                    {
                        uint IndexM = MIndex;
                        uint TempF = BufferIndex;
                        MCount -= ((uint)ORegister[0x21] << 3);            //poids
                        uint i;
                        for (i = TempF; i < (TempF + BUFFERSIZE); i += 2)
                        {
                            if ((Buffer[i & BUFFERMASK] & 0x40) != 0)
                                if (++IndexM == MCount) { i += 2; break; }
                        }
                        BufferCount = (i + 2) & BUFFERMASK;
                        break;
                    }
                case 0x1E:     //MOT_STOP
                    {
                        // Drops every queued pair and message at once, so the next Read replays
                        // nothing.
                        BufferCount = BufferIndex;         //Flush buffer
                        MCount = MIndex;
                        break;
                    }
                case 0x80:      //System Reset
                    {
                        // Because Read has adopted the caller's array, this clears the first 64
                        // bytes of that buffer.
                        for (uint i = 0; i < 0x80; i++) ORegister[i] = 0;
                        for (uint i = 0; i < 0x40; i++) IRegister[i] = 0;
                        MIndex = 1;
                        MCount = 1;
                        BufferIndex = 1;
                        BufferCount = 1;
                        // Makes the next Read report the single-bit pattern in input bytes 56 to
                        // 63.
                        First = true;
                        break;
                    }
            }
        }
        public void Initialize() { }
        /// <summary>
        /// The descriptor is not used; Read and Write succeed only after this.
        /// </summary>
        public bool Open(string Descriptor) 
        {
            myOnline = true;
            return true;
        }
        /// <summary>
        /// Read and Write return false once this has run.
        /// </summary>
        public void Close() { myOnline = false; System.Threading.Thread.Sleep(50); } 
        public bool BufferEmpty() { return true; }
        //------------------------------------------------------------------------------------------
        //  OPERATOR(S)
        //------------------------------------------------------------------------------------------

        public Driver.IOPin InPortSimulator { get; set; }

        /// <summary>
        /// Set by CaptureSimulator and consumed by the next Read, which copies the message index
        /// into bytes 36 to 39.
        /// </summary>
        private bool myCaptured = false;
        public void CaptureSimulator() { myCaptured = true; }

        /// <summary>
        /// Starts false, so the single-bit pattern appears only after a system reset.
        /// </summary>
        private bool First = false;
        /// <summary>
        /// Holds the last axis-0 rate computed in Read.
        /// </summary>
        private int  lv = 0;
    }
}
