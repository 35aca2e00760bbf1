/*
 * Handles a group of machine-control commands and helpers for the controller, plus copying of
 * settings between the machine registry key and numbered file slots. Most handlers take a Link and
 * a CmdFlags value and switch on the flag: Enabled sets Link.Enabled only when status checks pass,
 * Get and Set exchange Link.Value, Down and Up react to press and release, Timer runs on a timer
 * callback, and Save persists a setting. Handlers share state held on the controller: saved points
 * with their A, B and O indices, the binary output pin table, the simple-command pins and sensor,
 * the find position and the timer list. Most state changes end with RadTI.Update so the interface
 * redraws what changed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Globalization;
using System.Windows.Forms;
using Registry = DalleRa.Registry;
using CmdFlags = DalleRa.Interface.Flag;
using Driver = JalreRio.Driver;
using Axis = JalreRio.Axis;
using ToolPath = JalreRio.ToolPath;

using LAxis = DalleRa.Interface.LAxis;
using Link = DalleRa.Interface.Link;
using System.Numerics;

namespace GalneVia
{
    public partial class Controller
    {

        #region FILE

        /// <summary>
        /// Copies every value listed in File0_Reg from the active file slot into RadTI.Machine.
        /// File0_Reg only supplies the list of names and the defaults. Slot 0 or below means no
        /// file is active, so nothing is loaded.
        /// </summary>
        private void LoadFile()
        {
            if (myActiveFile <= 0) return;

            // Slot keys are named with two-digit padding, so slot 3 uses "File03" and slot 12 uses
            // "File12". CreateSubKey also opens an existing key, so a new slot gets an empty key
            // rather than a failure.
            Microsoft.Win32.RegistryKey SubReg = File_Reg.CreateSubKey("File" + myActiveFile.ToString("00"));

            // A value name containing a backslash refers to a subkey, and GetRegName splits it
            // into subkey path and value name.
            foreach (string ValueName in File0_Reg.GetValueNames())
            {
                string Reg, Name;
                bool SubKey = GetRegName(ValueName, out Reg, out Name);

                object Value;
                // A slot that has not saved the subkey yet holds no value for it.
                if (SubKey) Value = SubReg.OpenSubKey(Reg)?.GetValue(Name);
                else Value = SubReg.GetValue(Name);

                if (Value != null)
                    (SubKey ? RadTI.Machine.CreateSubKey(Reg) : RadTI.Machine).SetValue(Name, Value);
                else
                {
                    // When the file slot has no stored value, the default from File0_Reg is
                    // written there under the split name.
                    Value = File0_Reg.GetValue(ValueName);

                    if (Value != null)
                        (SubKey ? RadTI.Machine.CreateSubKey(Reg) : RadTI.Machine).SetValue(Name, Value);
                }
            }
        }

        /// <summary>
        /// Writes the machine settings named in File0_Reg back into the active file slot. This is
        /// the reverse of LoadFile. Both methods use the same slot naming and the same name
        /// splitting, so a value saved here is found again on load.
        /// </summary>
        private void SaveFile()
        {
            if (myActiveFile <= 0) return;

            Microsoft.Win32.RegistryKey SubReg = File_Reg.CreateSubKey("File" + myActiveFile.ToString("00"));

            foreach (string ValueName in File0_Reg.GetValueNames())
            {
                string Reg, Name;
                bool SubKey = GetRegName(ValueName, out Reg, out Name);
                // Values absent from the machine settings are skipped, leaving any older copy in
                // the slot. A value of a machine subkey is kept in the same subkey of the slot.
                object Value = SubKey ? RadTI.Machine.OpenSubKey(Reg)?.GetValue(Name) : RadTI.Machine.GetValue(Name);
                if (Value != null)
                    (SubKey ? SubReg.CreateSubKey(Reg) : SubReg).SetValue(Name, Value);
            }
        }

        /// <summary>
        /// Splits at the last backslash and returns true only when one exists. "Axis\X\Speed" gives
        /// Reg "Axis\X" and Name "Speed". "Speed" gives Reg null, Name "Speed" and false.
        /// </summary>
        private bool GetRegName(string ValueName, out string Reg, out string Name)
        {
            int Index = ValueName.LastIndexOf("\\");

            if (Index < 0) { Name = ValueName; Reg = null; return false; }

            Name = ValueName.Substring(Index + 1);
            Reg = ValueName.Substring(0, Index);
            return true;
        }

        #endregion

        #region BinaryOutPort

        /// <summary>
        /// Records which output pin drives bit Arg - 1 of the binary port. Only the Set flag is
        /// handled.
        /// </summary>
        private void BinaryOutPortPin(Link Link, CmdFlags Flag)
        {
            if (Flag == CmdFlags.Set)
            {
                // Arg is a 1-based bit position, limited to 32 because the pins are combined into
                // a uint in SetBinaryOutPort.
                if (Link.Arg < 1 || Link.Arg > 32) return;
                if (myBinaryOutPortPin[Link.Arg - 1] != Link.Port)
                {
                    // myBinaryAllPin only ever gains pins. A pin replaced in its slot stays in the
                    // mask that SetBinaryOutPort passes.
                    myBinaryAllPin |= Link.Port;
                    myBinaryOutPortPin[Link.Arg - 1] = Link.Port;
                    myBinaryPinCount = Math.Max(myBinaryPinCount, Link.Arg);
                    // The factor is the largest value the used bits can hold. With pins on Arg 1
                    // and 3, the pin count is 3 and the factor is 7, binary 111. With 32 pins it
                    // is 0xFFFFFFFF, which needs the long shift.
                    myBinaryFactor = (1L << myBinaryPinCount) - 1;
                }
            }
        }

        /// <summary>
        /// Exposes the binary port value as a command. Set stores it and drives the pins at once,
        /// and Get returns the stored value rather than reading the port.
        /// </summary>
        private void BinaryOutPort(Link Link, CmdFlags Flag)
        {
            switch (Flag)
            {
                // The command is enabled only when at least one of bits 0x81 of the control status
                // is set.
                case CmdFlags.Enabled: if (((int)RadPC.Status.Control & 0x81) == 0) return; Link.Enabled = true; return;
                case CmdFlags.Get: Link.Value = myBinaryValye; return;
                case CmdFlags.Set: myBinaryValye = Link.Value; SetBinaryOutPort(); return;
            }
        }

        /// <summary>
        /// Turns myBinaryValye into pin states. Nothing happens until BinaryOutPortPin has
        /// registered at least one pin.
        /// </summary>
        private void SetBinaryOutPort()
        {
            if (myBinaryPinCount == 0) return;

            // The stored value is scaled by the factor. A value of 1 with three pins gives 7, so
            // every registered pin is turned on. A value of 0 gives 0, so every pin is turned off.
            uint Value = Convert.ToUInt32(myBinaryValye * myBinaryFactor);

            uint PortValue = 0;

            // Pins are stored at index Arg - 1, 0..myBinaryPinCount - 1. Bit i of the scaled value
            // drives the pin of slot i.
            for (int i = 0; i < myBinaryPinCount; i++)
            {
                // Slots never given a pin hold 0 and are skipped. With pins on Arg 1 and 3 only,
                // bit 1 of the value has no effect.
                if ((uint)myBinaryOutPortPin[i] != 0)
                {
                    uint j = 1U << i;
                    if ((Value & j) != 0) PortValue |= (uint)myBinaryOutPortPin[i];
                }
            }
            // Every pin ever registered is passed as the first argument, together with the pins
            // whose bits are set.
            RadPC.SetOutPort(myBinaryAllPin, (Driver.IOPin)PortValue);
        }
        #endregion

        #region Restore
        /// <summary>
        /// Restores the machine settings from the "Backup" subkey. The command is enabled only
        /// while bits 0xC of the control status are clear and no jog or run is active.
        /// </summary>
        private void Restore(Link Link, CmdFlags Flag)
        {
            switch (Flag)
            {
                case CmdFlags.Enabled: if (((int)RadPC.Status.Control & 0xC) != 0) return; if ((RadPC.Status.Jog | RadPC.Status.Run) != 0) return; Link.Enabled = true; return;
                case CmdFlags.Set:
                case CmdFlags.Down:
                    // CreateSubKey opens the backup key, or creates an empty one if it is missing,
                    // so RestoreRegistry always receives a key.
                    RestoreRegistry(StaticController.RadTI.Machine.CreateSubKey("Backup")); break;
                default: break;
            }
        }


        #endregion

        #region Simple Command
        /// <summary>
        /// Stores a manual override for the simple command in Command.TempBool, which
        /// SetSimpleCommand checks before its on/off state. Set only updates the indicators and
        /// does not drive the pin itself.
        /// </summary>
        private void SimpleCommandManual(Link Link, CmdFlags Flag)
        {
            switch (Flag)
            {
                case CmdFlags.Enabled: Link.Enabled = true; return;
                case CmdFlags.Get: Link.Value = Link.Command.TempBool ? 1 : 0; return;
                case CmdFlags.Set: Link.Command.TempBool = Link.Value != 0; RadTI.Update(DalleRa.Interface.Updates.Indicators); return;
            }
        }

        /// <summary>
        /// Drives mySimpleCommandPin from the command state. When the manual flag TempBool is set,
        /// it makes the same call as the OFF case, whatever the value of TempInt.
        /// </summary>
        private void SetSimpleCommand(Link Link)
        {
            if (Link.Command.TempBool)
                RadPC.SetOutPort(mySimpleCommandPin, 0);
            else
            {
                // Only TempInt values 1 and 3 switch on. SimpleCommand produces 3 from a positive
                // argument and 1 from a negative one without interrupt, or 1 from a positive
                // argument with interrupt. 0, 2 and -1 switch off.
                switch (Link.Command.TempInt)
                {
                    case 1:
                    case 3: RadPC.SetOutPort(0, mySimpleCommandPin); break;//ON
                    default: RadPC.SetOutPort(mySimpleCommandPin, 0); break;//OFF
                }
            }
        }
        /// <summary>
        /// Pins are ORed in, so several links can add to the set of pins the simple command
        /// switches together.
        /// </summary>
        private void SimpleCommandPin(Link Link, CmdFlags Flag)
        {
            if (Flag == CmdFlags.Set)
                mySimpleCommandPin |= Link.Port;
        }
        /// <summary>
        /// Only one sensor is kept: a later Set replaces the pin and its NC flag.
        /// </summary>
        private void SimpleCommandSensorPin(Link Link, CmdFlags Flag)
        {
            if (Flag == CmdFlags.Set)
            {
                mySimpleCommandSensorPin = Link.Port;
                mySimpleCommandSensorNC = Link.NC;
            }
        }
        /// <summary>
        /// State machine for a simple on/off output stored in Command.TempInt. Values above 1 mean
        /// a timer was started and the sensor is being watched. Values of 1 or below come from
        /// interrupt presses or from the sensor clearing the state.
        /// </summary>
        private void SimpleCommand(Link Link, CmdFlags Flag)
        {
            switch (Flag)
            {
                case CmdFlags.Enabled:
                    // The command is enabled only when one of bits 0x81 of the control status is
                    // set and all of bits 0x814 are clear.
                    if (((int)RadPC.Status.Control & 0x0081) == 0) return;
                    if (((int)RadPC.Status.Control & 0x0814) != 0) return;
                    Link.Enabled = true;
                    return;
                // Bit 0 reads the on state: TempInt 1 and 3 both give 1, and 0 and 2 give 0.
                case CmdFlags.Get: Link.Value = Link.Command.TempInt & 1; return;
                // Math.Sign maps the value to -1, 0 or 1, so the stored state is 1, 2 or 3. A
                // value of 5 gives 3. The pin is not driven here; the timer started here runs the
                // Timer case.
                case CmdFlags.Set: Link.Command.TempInt = Math.Sign((int)Link.Value) + 2; RadPC.SetTimer(Link); return;
                case CmdFlags.Down:
                    // An interrupt press sets -1, 0 or 1 without starting a timer. Otherwise 2 is
                    // added and a timer is started, just as in Set.
                    if (Link.Interrupt)
                        Link.Command.TempInt = Math.Sign(Link.Arg);
                    else
                    {
                        Link.Command.TempInt = Math.Sign(Link.Arg) + 2;
                        RadPC.SetTimer(Link);
                    }
                    SetSimpleCommand(Link);
                    RadTI.Update(DalleRa.Interface.Updates.Indicators); return;
                case CmdFlags.Up:
                    Link.Command.TempInt = 0;
                    SetSimpleCommand(Link);
                    RadTI.Update(DalleRa.Interface.Updates.Indicators);
                    return;
                case CmdFlags.Timer:
                    // The sensor counts as tripped when its input differs from the NC flag. In
                    // both branches, tripping switches the output off and updates the indicators.
                    // With a timer-started state the timer is cleared; with the other states the
                    // run is resumed instead.
                    if (Link.Command.TempInt > 1)
                    {
                        if (RadPC.GetInPort(mySimpleCommandSensorPin) != mySimpleCommandSensorNC)
                        {
                            Link.Command.TempInt = 0;
                            SetSimpleCommand(Link);
                            RadTI.Update(DalleRa.Interface.Updates.Indicators);
                            RadPC.ClearTimer();
                        }
                    }
                    else
                        if (RadPC.GetInPort(mySimpleCommandSensorPin) != mySimpleCommandSensorNC)
                        {
                            Link.Command.TempInt = 0;
                            SetSimpleCommand(Link);
                            RadTI.Update(DalleRa.Interface.Updates.Indicators);
                            RadPC.Run();
                        }
                    return;
            }
        }
        #endregion Simple Command

        #region Synchronizer
        /// <summary>
        /// On press, jogs every axis back by its stored home displacement, myHomeDisplace, after
        /// setting its location to that displacement.
        /// </summary>
        private void Synchronizer(Link Link, CmdFlags Flag)
        {
            switch (Flag)
            {
                case CmdFlags.Enabled: Link.Enabled = true; return;
                case CmdFlags.Down:
                    for (int i = 0; i < RadPC.AxisCount; i++)
                    {
                        Axis Axis = RadPC.AxesBase[i];
                        // Axes marked Coupled are skipped, because each is moved with the axis
                        // whose CoupledIndex points to it.
                        if (Axis.Coupled) continue;
                        double v1 = myHomeDisplace[i];
                        // A coupled pair moves when either displacement is nonzero. Equal
                        // displacements use one jog value; different ones jog each side
                        // separately, for example -0.2 and -0.5.
                        if (Axis.CoupledIndex >= 0)
                        {
                            double v2 = myHomeDisplace[Axis.CoupledIndex];
                            if (v1 != 0 || v2 != 0)
                            {
                                Axis.Location = v1;
                                if (v1 == v2)
                                    RadPC.Jog(i, -v1, RadTI.myTraverseVelocity);
                                else
                                    RadPC.Jog(i, -v1, -v2, RadTI.myTraverseVelocity);
                            }
                        }
                        else if (myHomeDisplace[i] != 0)
                        {
                            Axis.Location = v1;
                            RadPC.Jog(i, -v1, RadTI.myTraverseVelocity);
                        }
                    }
                    // The timer is cleared once after the jogs are issued, whether or not any axis
                    // moved.
                    RadPC.ClearTimer();
                    return;
            }
        }
        #endregion Synchronizer

        #region  Set Reference G92
        /// <summary>
        /// Applies a G92 block: each axis word in the current block becomes the new location of
        /// that axis. The reference is shifted by the same amount, so the physical position is
        /// unchanged.
        /// </summary>
        private void G92(Link Link, CmdFlags Flag)
        {
            switch (Flag)
            {
                case CmdFlags.Enabled: Link.Enabled = true; return;
                case CmdFlags.Down:
                    // A trailing "Q" makes the loop below store the number after the last real
                    // letter. Without it, the final number would never be parsed.
                    string s = RadPC.ActivePath.CurrentBlock.Text + "Q";

                    string[] v = new string[s.Length];
                    double[] code = new double[s.Length];
                    int validcode = 0;

                    int k = 0;
                    for (int i = 0; i < s.Length; i++)
                    {
                        if (Char.IsLetter(s[i]))
                        {
                            if (validcode > 0)
                            {
                                double d;
                                // The text between two letters is parsed with the registry
                                // culture. A failed parse leaves d at 0, so a bare "X" sets X to
                                // 0.
                                Double.TryParse(s.Substring(k + 1, i - k - 1), NumberStyles.Float, Registry.Culture, out d);
                                code[validcode - 1] = d;
                            }
                            // Each letter has a slot, the appended "Q" too. For "X10Y-5Q", v
                            // holds X, Y, Q and code holds 10 and -5.
                            v[validcode++] = s[i].ToString().ToUpper(); k = i;
                        }
                    }
                    // The last slot belongs to the appended "Q" and has no number, so it is left
                    // out. Letters that GetPAxisIndex does not map to an axis are ignored.
                    for (int i = 0; i < validcode - 1; i++)
                    {
                        int pi = DalleRa.Interface.GetPAxisIndex(v[i]);
                        if (pi >= 0)
                        {
                            Axis Axis = RadPC.ActivePath.Axes[pi];
                            // With X at 25 and the word X10, o is -15: the location becomes 10 and
                            // the X reference drops by 15.
                            double o = code[i] - Axis.Location;
                            Axis.Location = code[i];
                            RadPC.ActivePath.Reference[pi] += o;
                        }
                    }

                    RadTI.ProgressBar.SetText(_SetNewReference);
                    RefreshReference();
                    RadTI.Update(DalleRa.Interface.Updates.File);
                    return;
                // On a timer callback, the program is resumed only once Link.Time exceeds 100.
                case CmdFlags.Timer: if (Link.Time > 100) RadPC.Run(); return;
            }
        }

        #endregion G92

        #region TransformXY
        /// <summary>
        /// Opens the XY transform dialog and reloads the open file so the transform is applied. The
        /// command is enabled only when idle, with bits 0x834 of the control status clear and the
        /// main path in its First status.
        /// </summary>
        private void TransformXY(Link Link, CmdFlags Flag)
        {
            switch (Flag)
            {
                case CmdFlags.Enabled:
                    if (((int)RadPC.Status.Control & 0x834) != 0) return;
                    if ((RadPC.Status.Run | RadPC.Status.Jog) != 0) return;
                    if (((int)RadPC.Status.Control & 8) != 0) return;
                    if (RadPC.MainPath.Status != ToolPath.Statuses.First) return;
                    Link.Enabled = true; return;
                case CmdFlags.Down:
                    // The transform is reset to identity before the dialog. If the dialog is
                    // cancelled, it stays disabled with angle 0 and scale 1.
                    RadTI.TransformXYEnable = false;
                    RadTI.TransformXYAngle = 0;
                    RadTI.TransformXYScale = new PointF(1, 1);

                    // A file is reopened only when one is loaded. TransformXYEnable is set even
                    // without a file, so it applies to the next file opened.
                    if (new TransformForm().ShowDialog() == DialogResult.OK)
                    {
                        RadTI.TransformXYEnable = true;
                        if (RadTI.FileName.Length > 0)
                            OpenFile(RadTI.FileName, true, false);
                        RadTI.Update(DalleRa.Interface.Updates.All);
                    }

                    return;
            }
        }
        /// <summary>
        /// Same flow as TransformXY, using the scale dialog: reset to identity, show the dialog,
        /// and on OK enable the transform and reload the open file.
        /// </summary>
        private void Scale(Link Link, CmdFlags Flag)
        {
            switch (Flag)
            {
                case CmdFlags.Enabled:
                    if (((int)RadPC.Status.Control & 0x834) != 0) return;
                    if ((RadPC.Status.Run | RadPC.Status.Jog) != 0) return;
                    if (((int)RadPC.Status.Control & 8) != 0) return;
                    if (RadPC.MainPath.Status != ToolPath.Statuses.First) return;
                    Link.Enabled = true; return;
                case CmdFlags.Down:
                    RadTI.TransformXYEnable = false;
                    RadTI.TransformXYAngle = 0;
                    RadTI.TransformXYScale = new PointF(1, 1);
                    if (new ScaleForm().ShowDialog() == DialogResult.OK)
                    {
                        RadTI.TransformXYEnable = true;
                        if (RadTI.FileName.Length > 0)
                            OpenFile(RadTI.FileName, true, false);
                        RadTI.Update(DalleRa.Interface.Updates.All);
                    }
                    return;
            }
        }
        #endregion TransformXY

        #region Smoothness

        /// <summary>
        /// Reads, writes and persists RadPC.Smoothness under the name "Smoothness" in the tool path
        /// registry key.
        /// </summary>
        private void Smoothness(Link Link, CmdFlags Flag)
        {
            switch (Flag)
            {
                case CmdFlags.Enabled: Link.Enabled = true; return;
                case CmdFlags.Get: Link.Value = RadPC.Smoothness; return;
                // The value is clamped to 1..250, so 0 becomes 1 and 300 becomes 250. Changed
                // marks the command so the new value can be saved.
                case CmdFlags.Set: RadPC.Smoothness = Math.Min(Math.Max(1, (int)Link.Value), 250); Link.Command.Changed = true; return;
                case CmdFlags.Save: Registry.SetDbl(RadTI.ToolPath, "Smoothness", RadPC.Smoothness); return;
            }
        }
        #endregion Smoothness

        #region Point

        /// <summary>
        /// Enabled only while points exist. Clearing sets the A, B and O indices to -1, which
        /// disables ReferenceABCenter until A and B are saved again.
        /// </summary>
        private void ClearPoints(Link Link, CmdFlags Flag)
        {
            switch (Flag)
            {
                case CmdFlags.Enabled: if (mySavePoint.Count == 0) return; Link.Enabled = true; return;
                case CmdFlags.Set:
                case CmdFlags.Down: mySavePoint.Clear(); myPointAIndex = myPointBIndex = myPointOIndex = -1; RadTI.Update(DalleRa.Interface.Updates.Enabled); return;
            }
        }

        /// <summary>
        /// Saves the current location as a point and shows the first two points as markers in the
        /// tool path view. The command is enabled only when myHomeNecessary is 0 or below, or bit
        /// 0x100 of the control status is set.
        /// </summary>
        private void SavePoint(Link Link, CmdFlags Flag)
        {
            switch (Flag)
            {
                case CmdFlags.Enabled: if (myHomeNecessary > 0 && ((int)RadPC.Status.Control & 0x100) == 0) return; Link.Enabled = true; return;
                case CmdFlags.Down:
                    // With no arguments, the location is appended as the next numbered point.
                    if (Link.Args == null || Link.Args.Length == 0)
                    {
                        mySavePoint.Add((double[])RadPC.Location.Clone());
                        RadTI.ProgressBar.SetText(_Point + " " + mySavePoint.Count + " " + _Saved);
                    }
                    else
                    {
                        string Type = Link.Args.Length != 0 ? Link.Args[0].ToUpper() : "";


                        // "A", "B" and "O" append the point and remember its index. Saving A twice
                        // adds a second point, and the index moves to the newer one.
                        if (Type == "A")
                        {
                            myPointAIndex = mySavePoint.Count;
                            mySavePoint.Add((double[])RadPC.Location.Clone());
                            RadTI.ProgressBar.SetText(_Point + " A " + _Saved);
                        }
                        else if (Type == "B")
                        {
                            myPointBIndex = mySavePoint.Count;
                            mySavePoint.Add((double[])RadPC.Location.Clone());
                            RadTI.ProgressBar.SetText(_Point + " B " + _Saved);
                        }
                        else if (Type == "O")
                        {
                            myPointOIndex = mySavePoint.Count;
                            mySavePoint.Add((double[])RadPC.Location.Clone());
                            RadTI.ProgressBar.SetText(_Point + " O " + _Saved);
                        }
                        else if (Link.Arg > 0)
                        {
                            // A numeric Arg is a 1-based point number. An existing point is
                            // overwritten; otherwise the list is padded with zero points. With 2
                            // points and Arg 5, two zero arrays fill positions 3 and 4, and the
                            // location becomes point 5.
                            if (Link.Arg <= mySavePoint.Count)
                                mySavePoint[Link.Arg - 1] = (double[])RadPC.Location.Clone();
                            else
                            {
                                while (Link.Arg - 1 > mySavePoint.Count)
                                    mySavePoint.Add(new double[RadPC.AxisCount]);

                                mySavePoint.Add((double[])RadPC.Location.Clone());
                            }
                            RadTI.ProgressBar.SetText(_Point + " " + mySavePoint.Count + " " + _Saved);
                        }
                    }

                    // The marker spans point 1 and point 2, or point 1 twice when only one point
                    // exists. Z is 0 when a point has fewer than three axes.
                    Vector3[] Value = new Vector3[2];
                    double[] X = mySavePoint[0];
                    Value[0] = new Vector3((float)X[0], (float)X[1], X.Length > 2 ? (float)X[2] : 0);
                    X = mySavePoint[mySavePoint.Count > 1 ? 1 : 0];
                    Value[1] = new Vector3((float)X[0], (float)X[1], X.Length > 2 ? (float)X[2] : 0);

                    RadTI.ToolPathBox.AddMarker(Value);
                    RadTI.ToolPathBox.Invalidate();
                    RadTI.Update(DalleRa.Interface.Updates.Enabled);
                    return;
            }
        }
        #endregion Point

        #region ReferenceABCenter
        /// <summary>
        /// Sets the reference of the chosen axes to the midpoint of saved points A and B, for
        /// example 20 when A has X 10 and B has X 30. Link.Axis picks the axes; when it is empty,
        /// every main-path axis is used.
        /// </summary>
        private void ReferenceABCenter(Link Link, CmdFlags Flag)
        {
            switch (Flag)
            {
                case CmdFlags.Enabled:
                    if ((RadPC.Status.Run | RadPC.Status.Jog) != 0) return;
                    if (((int)RadPC.Status.Control & 0x83C) != 0) return;
                    if (((int)RadPC.Status.Control & 0x81) == 0) return;
                    if (myHomeNecessary > 0 && ((int)RadPC.Status.Control & 0x100) == 0) return;
                    // The command is enabled only when idle, with bits 0x83C of the control status
                    // clear and one of bits 0x81 set, the myHomeNecessary condition met, and both
                    // A and B saved.
                    if (myPointAIndex < 0 || myPointBIndex < 0) return;
                    Link.Enabled = true; return;
                case CmdFlags.Down:
                    string s = "";
                    if (Link.Axis != null && Link.Axis.Length != 0)
                    {
                        foreach (LAxis Axis in Link.Axis)
                        {
                            if (Axis.PIndex >= 0)
                            {
                                SetReference(Axis.PIndex, (mySavePoint[myPointAIndex][Axis.PIndex] + mySavePoint[myPointBIndex][Axis.PIndex]) * 0.5);
                                s += "," + RadPC.MainPath.Axes[Axis.PIndex].Name;
                            }
                        }
                    }
                    else
                        for (int i = 0; i < RadPC.MainPath.AxisCount; i++)
                        {
                            SetReference(i, (mySavePoint[myPointAIndex][i] + mySavePoint[myPointBIndex][i]) * 0.5);
                            s += "," + RadPC.MainPath.Axes[i].Name;
                        }
                    RadTI.ToolPathBox.ClearMarker();
                    // s starts each axis name with a comma, so Substring(1) drops the leading one:
                    // "X,Y" rather than ",X,Y".
                    RadTI.ProgressBar.SetText(_SetReference + " " + s.Substring(1));
                    RefreshReference();
                    return;
            }
        }

        #endregion

        #region Timer

        /// <summary>
        /// Starts or stops the timer named by the first argument. Names are lowercased before
        /// comparison, so only timers whose Name is stored in lower case can match. Only the first
        /// matching timer is changed.
        /// </summary>
        private void RunTimer(Link Link, CmdFlags Flag)
        {
            switch (Flag)
            {
                case CmdFlags.Enabled:
                    if (TimerArray == null) return;
                    if (Link.Args == null) return;
                    if (Link.Args.Length == 0) return;
                    if (((int)RadPC.Status.Control & 0x81) == 0) return;
                    // The command is enabled only when one of bits 0x81 of the control status is
                    // set, all of bits 0x2834 are clear, and no jog, run or limit flag is active.
                    if (((int)RadPC.Status.Control & 0x2834) != 0) return;
                    if (((byte)RadPC.Status.Jog | (byte)RadPC.Status.Run | (byte)RadPC.Status.LimitN | (byte)RadPC.Status.LimitP) != 0) return;
                    Link.Enabled = true; return;
                case CmdFlags.Get: Link.Value = Link.Temp; return;
                case CmdFlags.Set:
                    {
                        // Link.Temp keeps the last value set, so Get returns it. It does not track
                        // the timer's own state.
                        Link.Temp = (int)Link.Value;
                        string Name = Link.Args[0].ToLower();
                        foreach (TimerClass Timer in TimerArray)
                        {
                            if (Timer.Name == Name)
                            {
                                // A nonzero value activates the timer. Zero also clears Auto, so
                                // the timer stops counting unless it has a status condition.
                                if (Link.Temp != 0)
                                    Timer.Active = true;
                                else
                                    Timer.Active = Timer.Auto = false;

                                RadTI.Update(DalleRa.Interface.Updates.All);
                                return;
                            }
                        }
                        return;
                    }
                case CmdFlags.Down:
                    {
                        // A press only activates the timer and never stops it; StopTimer does
                        // that.
                        string Name = Link.Args[0].ToLower();
                        foreach (TimerClass Timer in TimerArray)
                        {
                            if (Timer.Name == Name)
                            {
                                Timer.Active = true;
                                RadTI.Update(DalleRa.Interface.Updates.All);
                                return;
                            }
                        }
                        return;
                    }
            }
        }

        /// <summary>
        /// Deactivates the named timer and clears Auto. Unlike RunTimer, it does not trigger an
        /// interface update.
        /// </summary>
        private void StopTimer(Link Link, CmdFlags Flag)
        {
            switch (Flag)
            {
                case CmdFlags.Enabled: if (TimerArray == null) return; if (Link.Args == null) return; if (Link.Args.Length == 0) return; Link.Enabled = true; return;
                case CmdFlags.Down:
                    {
                        string Name = Link.Args[0].ToLower();
                        foreach (TimerClass Timer in TimerArray)
                        {
                            if (Timer.Name == Name)
                            {
                                Timer.Active = Timer.Auto = false;
                                return;
                            }
                        }
                    }
                    return;
            }
        }
        #endregion Timer

        #region ExpandAll
        private void ExpandPin(Link Link, CmdFlags Flag)
        {
            if (Flag == CmdFlags.Set)
                if (Link.Args.Length == 1)
                {
                    String Axis = Link.Args[0];
                    if (Axis.Length == 2)
                    {
                        DalleRa.Interface.GetAxisIndex(Axis.Substring(0, 1));
                    }
                }
        }

        /// <summary>
        /// The command is enabled only when one of bits 0x81 of the control status is set, bits
        /// 0x834 are clear, the myHomeNecessary condition holds, and no jog, run or limit flag is
        /// active.
        /// </summary>
        private void Expand(Link Link, CmdFlags Flag)
        {
            switch (Flag)
            {
                case CmdFlags.Enabled:
                    if (((int)RadPC.Status.Control & 0x81) == 0) return;
                    if (((int)RadPC.Status.Control & 0x834) != 0) return;
                    if (myHomeNecessary != 0 && ((int)RadPC.Status.Control & 0x100) == 0) return;
                    if (((byte)RadPC.Status.Jog | (byte)RadPC.Status.Run | (byte)RadPC.Status.LimitN | (byte)RadPC.Status.LimitP) != 0) return;
                    Link.Enabled = true; return;
            }
        }
        #endregion ExpandAll

        #region block form
        /// <summary>
        /// Moves the G-code view to a block number, either from Set or from a dialog on press. The
        /// command is enabled only when the main path has blocks.
        /// </summary>
        private void BlockNumber(Link Link, CmdFlags Flag)
        {
            switch (Flag)
            {
                case CmdFlags.Enabled: if (RadPC.MainPath.BlockCount == 0) return; Link.Enabled = true; return;
                case CmdFlags.Get: Link.Value = RadTI.GCodeBox.BlockNumber; return;
                // The number is clamped to 1..BlockCount + 1, so with 40 blocks, 0 becomes 1 and
                // 99 becomes 41.
                case CmdFlags.Set: RadTI.GCodeBox.BlockNumber = Math.Min(Math.Max(1, (int)Link.Value), RadPC.MainPath.BlockCount + 1); RadTI.Update(DalleRa.Interface.Updates.File); return;
                // The dialog is seeded through static fields and read back from them after OK. The
                // result gets the same clamp as Set.
                case CmdFlags.Down: BlockNumberForm.BlockNumber = RadPC.MainPath.BlockNumber; BlockNumberForm.BlockCount = RadPC.MainPath.BlockCount + 1; BlockNumberForm F = new BlockNumberForm(); if (F.ShowDialog() == DialogResult.OK) { RadTI.GCodeBox.BlockNumber = Math.Min(Math.Max(1, BlockNumberForm.BlockNumber), RadPC.MainPath.BlockCount + 1); RadTI.GCodeBox.Focus(); RadTI.Update(DalleRa.Interface.Updates.File); } return;
            }
        }
        #endregion block form

        #region Send Command
        /// <summary>
        /// Tracks a set of held links, so a shared output stays on while any of them is held. Clear
        /// removes the link and otherwise it is added, with no duplicates. The result is whether
        /// any link remains in the set.
        /// </summary>
        bool SeveralLink(Link Link, List<Link> Links, bool Clear)
        {
            // While bit 0x80 of the control status is set, or bit 0x01 is clear, the list and
            // TempBool are left unchanged and false is returned.
            if (((int)RadPC.Status.Control & 0x80) != 0) return false;
            if (((int)RadPC.Status.Control & 0x01) == 0) return false;

            if (Clear)
            {
                if (Links.Contains(Link)) Links.Remove(Link);
            }
            else
            {
                if (!Links.Contains(Link)) Links.Add(Link);
            }

            // With two links held, releasing one leaves TempBool true; releasing the second makes
            // it false.
            Link.Command.TempBool = Links.Count > 0;
            return Link.Command.TempBool;
        }
        #endregion

        #region Timer
        /// <summary>
        /// Advances every timer by 100 ticks per call, in two phases. Counting up to Interval fires
        /// the link with its last argument true; counting on to End fires it with false and
        /// restarts the cycle.
        /// </summary>
        private void TimerArray_T100ms()
        {
            foreach (TimerClass Timer in TimerArray)
            {
                // A nonzero ControlStatusCondition keeps a timer counting even when it is neither
                // Active nor Auto.
                if (Timer.Auto || Timer.Active || Timer.ControlStatusCondition != 0)
                {
                    if (Timer.TickCount < Timer.Interval)
                    {
                        // In the first phase, ticks are added only while at least one condition
                        // bit is set in the control status. With Interval 500, the link fires on
                        // the fifth counted call.
                        if (Timer.ControlStatusCondition == 0 || (RadPC.Status.Control & Timer.ControlStatusCondition) != 0) Timer.TickCount += 100;
                        if (Timer.TickCount >= Timer.Interval)
                            RadTI.InvokeCommand(Timer.Link, true, true);
                    }
                    else if (Timer.TickCount < Timer.End)
                    {
                        // The second phase counts on every call, whatever the condition. With End
                        // 800 and Interval 500, the second invoke comes three calls after the
                        // first.
                        Timer.TickCount += 100;
                        if (Timer.TickCount >= Timer.End)
                        {
                            RadTI.InvokeCommand(Timer.Link, true, false);
                            Timer.TickCount = 0;
                            // Only continuous timers stay active after a cycle; the others stop
                            // after one on/off pair unless Auto or a condition keeps them
                            // counting.
                            Timer.Active = Timer.Continuous;
                        }
                    }
                }
            }
        }
        #endregion Timer

        #region Reference check

        /// <summary>
        /// Returns false at the first main-path axis whose reference lies outside
        /// MinCourse..MaxCourse, optionally warning with that axis name. It returns true when every
        /// axis is in range or there are no axes.
        /// </summary>
        private bool CheckReference(bool ShowMessage)
        {
            for (int i = 0; i < RadPC.MainPath.AxisCount; i++)
            {
                Axis Axis = RadPC.MainPath.Axes[i];

                double v = GetReference(i);

                if (v < Axis.MinCourse || v > Axis.MaxCourse)
                {
                    if (ShowMessage) MessageBox.Show(Axis.Name + " " + _RefOutOfRange, "Reference", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }
            return true;
        }
        #endregion Reference check

        #region JoystickHandler

        private void SetJoystick(string Command, string LinkName)
        {
            Microsoft.Win32.RegistryKey Reg = RadTI.JoystickReg.CreateSubKey(Command);

            // Defaults are written only when the stored link reads empty, so a link the user
            // already set is kept.
            if (Registry.GetStr(Reg, "Link", "", "[function]").Length == 0)
            {
                Reg.SetValue("Enabled", "True");
                Reg.SetValue("Link", LinkName);
            }
            // The triggers' links scale the analog jog (AnalogJogPedal).
            if (Command == "LeftTrigger") myJoystickLeftTrigger = RadTI.GetLink(Reg, "[function]");
            else if (Command == "RightTrigger") myJoystickRightTrigger = RadTI.GetLink(Reg, "[function]");
        }
        #endregion JoystickHandler

        #region Tranmision
        /// <summary>
        /// Maps the input mask to the named link. An unknown link name leaves the existing entry
        /// unchanged; the Key argument is not used.
        /// </summary>
        private void SetRemote(string Key, string LinkName, Driver.IOPin Mask)
        {
            Link Link = RadTI.GetLink(LinkName);
            if (Link != null)
                Remote[(int)Mask] = Link;
        }

        private void SetRemote(int Key, string LinkName)
        {
            // Each remote key number gets its own subkey under RadTI.Remote. As with SetJoystick,
            // the default link is written only when none is stored.
            Microsoft.Win32.RegistryKey Reg = RadTI.Remote.CreateSubKey(Key.ToString("Key00"));

            if (Registry.GetStr(Reg, "Link", "", "[function]").Length == 0)
            {
                Reg.SetValue("Enabled", "True");
                Reg.SetValue("Link", LinkName);
            }
        }
        #endregion TransmissionHandler

        #region ReferenceNumber
        /// <summary>
        /// Switches to the reference selected by Link.Value and then resumes the program from the
        /// timer callback. The command is enabled only when no run or jog is active.
        /// </summary>
        private void ChangeReference(Link Link, CmdFlags Flag)
        {
            switch (Flag)
            {
                case CmdFlags.Enabled: if ((RadPC.Status.Run | RadPC.Status.Jog) != 0) return; Link.Enabled = true; return;
                case CmdFlags.Set:
                    int rn = (int)Link.Value;
                    if (rn != RadTI.CurrentReference)
                    {
                        // SelectReference is invoked only when the reference actually changes. The
                        // message text shows Link.Arg, not the selected number.
                        RadTI.InvokeCommand("SelectReference", true, rn);
                        RadTI.ProgressBar.SetText(DalleRa.Interface.MSG("Reference Changed to G") + Link.Arg);
                    }
                    // The timer is started even when the reference was already selected, so the
                    // Timer case below still resumes the program.
                    RadPC.SetTimer(Link, 100, 6);
                    return;
                case CmdFlags.Timer: RadPC.Run(); return;
            }
        }
        #endregion ReferenceNumberKys

        #region ToolPathHandler
        /// <summary>
        /// Clears the loaded tool path, the G-code view and the drawing. The command is enabled
        /// only when bit 8 of the control status is clear, nothing is running or jogging, and the
        /// main path status is nonzero.
        /// </summary>
        private void ClearToolPath(Link Link, CmdFlags Flag)
        {
            switch (Flag)
            {
                case CmdFlags.Enabled: if (((int)RadPC.Status.Control & 8) != 0) return; if ((RadPC.Status.Jog | RadPC.Status.Run) != 0) return; if (RadPC.MainPath.Status == 0) return; Link.Enabled = true; return;
                case CmdFlags.Down:
                    if (RadPC.MainPath.Status != 0)
                    {
                        mySG_Rotation = 0;
                        // Resetting the search position makes the next FindCode start at block 1.
                        FindCodeLineNumber = 0;
                        RadPC.MainPath.Clear();
                        RadTI.GCodeBox.Initialize();
                        if (RadTI.ToolPathBox != null) RadTI.ToolPathBox.Clear();
                        RadTI.ProgressBar.SetTextClearProgress(DalleRa.Interface.MSG("ToolPath Cleared"));
                        RadTI.Update(DalleRa.Interface.Updates.All);
                    }
                    return;
            }
        }
        private void FindCode(Link Link, CmdFlags Flag)
        {
            switch (Flag)
            {
                case CmdFlags.Enabled: if (RadPC.MainPath.BlockCount == 0) return; Link.Enabled = true; return;
                case CmdFlags.Down:
                    if (RadPC.MainPath.BlockCount == 0) return;
                    string s = "";
                    // Arg 1 repeats the last search without the dialog, continuing after the last
                    // hit. Without earlier search text, the dialog is shown anyway.
                    if (Link.Arg == 1 && FindCodeForm.TextToFind.Length > 0)
                        s = FindCodeForm.TextToFind;
                    else
                    {
                        FindCodeForm F = new FindCodeForm();
                        if (F.ShowDialog() != DialogResult.OK) return;
                        s = FindCodeForm.TextToFind;
                    }
                    for (int i = 0 + 1; i <= RadPC.MainPath.BlockCount; i++)
                    {
                        // The search starts one block after the last hit and wraps over blocks 1 to
                        // BlockCount. With 10 blocks and a last hit of 8, blocks 9, 10, 1 … 8 are
                        // tried; the block of the last hit comes last.
                        int j = (i + FindCodeLineNumber - 1) % RadPC.MainPath.BlockCount + 1;
                        string Text = RadPC.MainPath.BlockArray[j].Text;
                        // The match is a case-insensitive ordinal substring test, so "g01" finds
                        // "G01 X5". Blocks with null text are skipped.
                        if (Text != null && Text.IndexOf(s, StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            RadTI.GCodeBox.BlockNumber = FindCodeLineNumber = j;
                            RadTI.GCodeBox.Focus();
                            RadTI.Update(DalleRa.Interface.Updates.File);
                            return;
                        }
                    }
                    MessageBox.Show(DalleRa.Interface.MSG("Code not found"), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
            }
        }
        #endregion ToolPathHandler
    }
}
