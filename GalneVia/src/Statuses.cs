/*
 * Shows a live, topmost view of the controller driver from Controller.StaticController: per-axis
 * status bits, the Status.Control flags, four 8-bit input and output banks and two analog levels.
 * The Load handler labels every SignalArray, subscribes to the driver's change events and paints
 * the current state once; FormClosing undoes the subscriptions. Driver events split 32-bit pin
 * words into the four banks, and clicks on a bank go the other way, toggling one bit of the
 * simulated input word or the real output word. Keys change opacity or close the form.
 */
using System;
using System.Windows.Forms;
using JalreRio;

namespace GalneVia
{
    public partial class Statuses : Form
    {
        public Statuses()
        {
            InitializeComponent();
        }

        /// <summary>
        /// RadPC is only assigned here, and every other handler dereferences it, so all handlers
        /// are attached here too.
        /// </summary>
        private void OutPorts_Load(object sender, EventArgs e)
        {
            RadPC = Controller.StaticController.RadPC;
            // Switched on for as long as the form is open and switched off again in
            // Statuses_FormClosing.
            RadPC.InternalPinsEvent = true;

            string[] Axes = new string[RadPC.AxisCount];
            for (int i = 0; i < RadPC.AxisCount; i++)
                Axes[i] = RadPC.Axes[i].Name;

            // Bank k holds pins 8k+1 to 8k+8 as two-digit labels, e.g. In3[0] is "17"; the output
            // banks reuse the same label arrays.
            string[] In1 = new string[8], In2 = new string[8], In3 = new string[8], In4 = new string[8];
            for (int i = 0; i < 8; i++)
            {
                In1[i] = (i + 1).ToString("00");
                In2[i] = (i + 9).ToString("00");
                In3[i] = (i + 17).ToString("00");
                In4[i] = (i + 25).ToString("00");
            }

            // Labels follow the bit order that RadPC_StatusChanged feeds in: tmp1 names bits 0–7
            // of Status.Control shown in Control1, tmp2 names bits 8–13 shown in Control2.
            string[] tmp1 =
                {
                    "Online",
                    "PathExist",
                    "Homming",
                    "Running",
                    "Emergency",
                    "AxesAlarm",
                    "Register",
                    "Simulation"
                };
            string[] tmp2 =
                {
                    "HomeDone",
                    "Forward",
                    "Backward",
                    "Hold",
                    "Remote",
                    "Limit"
                };

            Enable.AddSignals(Axes);
            Ready.AddSignals(Axes);
            Control1.AddSignals(tmp1);
            Control2.AddSignals(tmp2);
            Run.AddSignals(Axes);
            Jog.AddSignals(Axes);
            NLimit.AddSignals(Axes);
            PLimit.AddSignals(Axes);
            InPort1.AddSignals(In1);
            InPort1.SignalClicked += new MelneNex.Controls.SignalArray.SignalClickedEvent(InPort1_SignalClicked);
            InPort2.AddSignals(In2);
            InPort2.SignalClicked += new MelneNex.Controls.SignalArray.SignalClickedEvent(InPort2_SignalClicked);
            InPort3.AddSignals(In3);
            InPort3.SignalClicked += new MelneNex.Controls.SignalArray.SignalClickedEvent(InPort3_SignalClicked);
            InPort4.AddSignals(In4);
            InPort4.SignalClicked += new MelneNex.Controls.SignalArray.SignalClickedEvent(InPort4_SignalClicked);
            OutPort1.AddSignals(In1);
            OutPort1.SignalClicked += new MelneNex.Controls.SignalArray.SignalClickedEvent(OutPort1_SignalClicked);
            OutPort2.AddSignals(In2);
            OutPort2.SignalClicked += new MelneNex.Controls.SignalArray.SignalClickedEvent(OutPort2_SignalClicked);
            OutPort3.AddSignals(In3);
            OutPort3.SignalClicked += new MelneNex.Controls.SignalArray.SignalClickedEvent(OutPort3_SignalClicked);
            OutPort4.AddSignals(In4);
            OutPort4.SignalClicked += new MelneNex.Controls.SignalArray.SignalClickedEvent(OutPort4_SignalClicked);

            RadPC.StatusChanged += new Driver.StatusChangedEvent(RadPC_StatusChanged);
            RadPC.InPortChanged += new Driver.InPortChangedEvent(RadPC_InPortChanged);
            RadPC.OutPortChanged += new Driver.OutPortChangedEvent(RadPC_OutPortChanged);
            RadPC.AnalogChanged += new Driver.AnalogChangedEvent(RadPC_AnalogChanged);

            // Called directly once so the form shows the present state before any change event;
            // the analog handler ignores its arguments, so zeros are enough.
            RadPC_StatusChanged(RadPC.Status);
            RadPC_InPortChanged(RadPC.InPort, 0);
            RadPC_OutPortChanged(RadPC.OutPort, 0);
            RadPC_AnalogChanged(0, 0, 0);
        }

        void InPort1_SignalClicked(int Index)
        {
            // Index is 0–7 within the bank, and XOR flips just that bit of the simulated input
            // word, leaving the other 31 alone.
            RadPC.InPortSimulator ^= (Driver.IOPin)(1 << Index);
        }

        void InPort2_SignalClicked(int Index)
        {
            RadPC.InPortSimulator ^= (Driver.IOPin)(1 << (Index + 8));
        }

        void InPort3_SignalClicked(int Index)
        {
            // Offset 16 maps the third bank onto bits 16–23, e.g. Index 3 flips bit 19, labelled
            // "20".
            RadPC.InPortSimulator ^= (Driver.IOPin)(1 << (Index + 16));
        }

        void InPort4_SignalClicked(int Index)
        {
            RadPC.InPortSimulator ^= (Driver.IOPin)(1 << (Index + 24));
        }

        void OutPort4_SignalClicked(int Index)
        {
            // Output banks write the driver's real OutPort word, not a simulator; offset 24 maps
            // this bank onto bits 24–31.
            RadPC.OutPort ^= (Driver.IOPin)(1 << (Index + 24));
        }

        void OutPort3_SignalClicked(int Index)
        {
            RadPC.OutPort ^= (Driver.IOPin)(1 << (Index + 16));
        }

        void OutPort2_SignalClicked(int Index)
        {
            RadPC.OutPort ^= (Driver.IOPin)(1 << (Index + 8));
        }

        void OutPort1_SignalClicked(int Index)
        {
            RadPC.OutPort ^= (Driver.IOPin)(1 << Index);
        }

        void RadPC_AnalogChanged(Driver.Analog Pin, double NewValue, double OldValue)
        {
            // Scaling by 100 expects readings from 0.0 to 1.0; ProgressBar.Value throws
            // ArgumentOutOfRangeException outside its default 0–100 range.
            AN1.Value = Convert.ToInt32(100 * RadPC.GetAnalog(Driver.Analog.Analog1));
            AN2.Value = Convert.ToInt32(100 * RadPC.GetAnalog(Driver.Analog.Analog2));
        }

        void RadPC_OutPortChanged(Driver.IOPin NewValue, Driver.IOPin OldValue)
        {
            // Each bank takes one byte of the 32-bit word, e.g. 0x00010203 gives banks 1–4 the
            // values 0x03, 0x02, 0x01 and 0x00.
            OutPort1.Value = (uint)NewValue & 0xFF;
            OutPort2.Value = ((uint)NewValue >> 8) & 0xFF;
            OutPort3.Value = ((uint)NewValue >> 16) & 0xFF;
            OutPort4.Value = ((uint)NewValue >> 24) & 0xFF;
        }

        void RadPC_InPortChanged(Driver.IOPin NewValue, Driver.IOPin OldValue)
        {
            InPort1.Value = (uint)NewValue & 0xFF;
            InPort2.Value = ((uint)NewValue >> 8) & 0xFF;
            InPort3.Value = ((uint)NewValue >> 16) & 0xFF;
            InPort4.Value = ((uint)NewValue >> 24) & 0xFF;
        }

        void RadPC_StatusChanged(Driver.Statuses Status)
        {
            // The byte casts keep only the low 8 bits of each per-axis mask.
            Enable.Value = (byte)Status.Enabled;
            Ready.Value = (byte)Status.Ready;
            Run.Value = (byte)Status.Run;
            Jog.Value = (byte)Status.Jog;
            NLimit.Value = (byte)Status.LimitN;
            PLimit.Value = (byte)Status.LimitP;
            // Cast through int first, then the low and high bytes of the control word go to the
            // two control arrays.
            Control1.Value = (uint)(int)Status.Control & 0xFF;
            Control2.Value = ((uint)(int)Status.Control >> 8) & 0xFF;
        }


        private void Statuses_KeyPress(object sender, KeyPressEventArgs e)
        {
            switch (e.KeyChar)
            {
                case 'O':
                case 'o':
                case '=':
                case '+':
                    // Opacity moves in steps of 0.05, clamped between 0.25 and 1.0 so the window
                    // never becomes invisible.
                    this.Opacity = Math.Min(1.0, this.Opacity + 0.05);
                    break;
                case 'T':
                case 't':
                case '-':
                case '_':
                    this.Opacity = Math.Max(0.25, this.Opacity - 0.05);
                    break;
                // Escape closes the form, which runs Statuses_FormClosing.
                case '\x1B':
                    this.Close();
                    break;
            }
        }

        /// <summary>
        /// Handles the same plus and minus keys by key code, with the same step and limits as
        /// Statuses_KeyPress.
        /// </summary>
        private void Statuses_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Oemplus:
                    this.Opacity = Math.Min(1.0, this.Opacity + 0.05);
                    break;
                case Keys.OemMinus:
                    this.Opacity = Math.Max(0.25, this.Opacity - 0.05);
                    break;
            }
        }

        private void Statuses_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Removal with new delegate instances still works, because delegates compare equal
            // when target and method match.
            RadPC.InternalPinsEvent = false;
            RadPC.StatusChanged -= new Driver.StatusChangedEvent(RadPC_StatusChanged);
            RadPC.InPortChanged -= new Driver.InPortChangedEvent(RadPC_InPortChanged);
            RadPC.OutPortChanged -= new Driver.OutPortChangedEvent(RadPC_OutPortChanged);
            RadPC.AnalogChanged -= new Driver.AnalogChangedEvent(RadPC_AnalogChanged);
        }
    }
}
