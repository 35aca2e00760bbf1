/*
 * These are command handlers and setup code for the controller. Each handler takes a Link and a
 * Flag and acts on the flag: Enabled turns the link on when its conditions hold, Get and Set move
 * a value through Link.Value, Down runs the action, and Initialize and Save load and store the
 * setting in the registry. The DXF handlers work on RadTI.DXFViewer. DXFGenerateGCode shifts the
 * enabled parts to a chosen origin, has DXFConverter write G-code into DXFMemory, loads that into
 * RadGC and fires the OpenTab command. InitCutter registers the cutter commands and subscribes the
 * event handlers that follow it, SimpleDelay runs a timed two-phase pin cycle, and GenerateGCode
 * writes the saved points to a file.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO;

using DalleRa;
using MelneNex;
using MidaRo;



using RadDXFView = MelneNex.Controls.DXFView;
using Link = DalleRa.Interface.Link;
using Flag = DalleRa.Interface.Flag;
using Updates = DalleRa.Interface.Updates;
using PointD = MidaRo.Interpreter.PointD;

namespace GalneVia
{
    public partial class Controller
    {
        /// <summary>
        /// Each Down press advances DXFStartPoint by one, and the counter picks the viewer's
        /// StartPoint. Initialize only restores the counter, with a default of 1; the viewer's
        /// StartPoint is not set until the next Down.
        /// </summary>
        private void DXFFirstPoint(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Enabled:
                    // Enabled only ever sets the link to true here, and only once a part is
                    // loaded. It never clears the flag.
                    if (RadTI.DXFViewer.Part != null) Link.Enabled = true;
                    break;
                case Flag.Down:
                    DXFStartPoint++;
                    // The counter wraps to 0 once it passes the integer value of
                    // StartPoints.FirstPoint. From 0, it then falls to the default case and
                    // selects FirstPoint.
                    if (DXFStartPoint > (int)RadDXFView.StartPoints.FirstPoint) DXFStartPoint = 0;
                    
                    // Counter values 1 to 4 map to the four corners in the order LeftBottom,
                    // LeftTop, RightTop, RightBottom. Any other value selects FirstPoint.
                    switch (DXFStartPoint)
                    {
                        case 1: RadTI.DXFViewer.StartPoint = RadDXFView.StartPoints.LeftBottom; break;
                        case 2: RadTI.DXFViewer.StartPoint = RadDXFView.StartPoints.LeftTop; break;
                        case 3: RadTI.DXFViewer.StartPoint = RadDXFView.StartPoints.RightTop; break;
                        case 4: RadTI.DXFViewer.StartPoint = RadDXFView.StartPoints.RightBottom; break;
                        default: RadTI.DXFViewer.StartPoint = RadDXFView.StartPoints.FirstPoint; break;
                    }
                    // The viewer's limits are recomputed for the new start point before it is
                    // repainted. The command is then flagged as changed.
                    RadTI.DXFViewer.SetLimit();
                    RadTI.DXFViewer.Invalidate();
                    Link.Command.Changed = true;
                    break;
                case Flag.Initialize:
                    DXFStartPoint = DalleRa.Registry.GetInt(DalleRa.Interface.DXFReg, "StartPoint", 1);
                    break;
                case Flag.Save:
                    DalleRa.Registry.SetInt(DalleRa.Interface.DXFReg, "StartPoint", DXFStartPoint);
                    break;
                default:
                    break;
            }
        }
        private void DXFInvert(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Enabled:
                    if (RadTI.DXFViewer.Part != null) Link.Enabled = true;
                    break;
                case Flag.Down:
                    RadTI.DXFViewer.Invert();
                    break;
                default:
                    break;
            }
        }
        private void DXFDoOptimize(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Enabled:
                    if (RadTI.DXFViewer.Part != null) Link.Enabled = true;
                    break;
                case Flag.Down:
                    RadTI.DXFViewer.Optimize();
                    break;
                default:
                    break;
            }
        }
        private void DXFEditMode(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Enabled:
                    if (RadTI.DXFViewer.Part != null) Link.Enabled = true;
                    break;
                case Flag.Get:
                    // Get reports 1 only when this link's Arg equals the stored mode. A set of
                    // links with different Arg values therefore shows which mode is active.
                    Link.Value = (Link.Arg == this.myDXFMode) ? 1 : 0;
                    break;
                case Flag.Set:
                    // Arg 1 selects ManualArrange and stores 1, and Arg 2 selects None and stores
                    // 2. Any other Arg, such as 0 or 5, selects Select and stores 0.
                    switch (Link.Arg)
                    {
                        case 1:
                            RadTI.DXFViewer.EditMode = RadDXFView.EditModes.ManualArrange;
                            this.myDXFMode = 1;
                            break;
                        case 2:
                            RadTI.DXFViewer.EditMode = RadDXFView.EditModes.None;
                            this.myDXFMode = 2;
                            break;
                        default:
                            RadTI.DXFViewer.EditMode = RadDXFView.EditModes.Select;
                            this.myDXFMode = 0;
                            break;
                    }
                    // The tool path is updated after every mode change, including when the mode is
                    // set to the one already active.
                    RadTI.Update(Updates.ToolPath);
                    break;
                default:
                    break;
            }
        }
        private void DXFOveralBorder(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Enabled:
                    if (RadTI.DXFViewer.Part != null) Link.Enabled = true;
                    break;
                case Flag.Get:
                    Link.Value = RadTI.DXFViewer.OveralBorder ? 1 : 0;
                    break;
                case Flag.Set:
                    // Any nonzero Link.Value turns the overall border on; exactly 0.0 turns it
                    // off.
                    RadTI.DXFViewer.OveralBorder = !(Link.Value == 0.0);
                    RadTI.Update(Updates.ToolPath);
                    break;
                default:
                    break;
            }
        }
        private void DXFGenerateGCode(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Enabled:
                    // The command is enabled only while a part is loaded and the driver's Running
                    // control bit is clear.
                    if (RadTI.DXFViewer.Part != null && (RadPC.Status.Control & JalreRio.Driver.Controls.Running) == 0) Link.Enabled = true;
                    break;
                case Flag.Down:
                    {
                        List<PointD[]> partPoints = new List<PointD[]>();
                        // With no parts, partPoints stays empty and the converter below is given
                        // an empty array.
                        if (RadTI.DXFViewer.Part.Length > 0)
                        {
                            // The origin starts as the first base point of the first part. It
                            // stays that way if StartPoint matches no case, or if it is FirstPoint
                            // and no part is enabled.
                            PointD origin = RadTI.DXFViewer.Part[0].BasePoints[0];
                            // The bounds cover every part when OveralBorder is on, otherwise only
                            // the enabled parts. If no point is included, the min and max stay at
                            // their sentinel values.
                            double minX = double.MaxValue;
                            double maxX = double.MinValue;
                            double maxY = double.MinValue;
                            double minY = double.MaxValue;
                            foreach (RadDXFView.Parts part in RadTI.DXFViewer.Part)
                            {
                                if (RadTI.DXFViewer.OveralBorder || part.Enabled)
                                {
                                    PointD[] array = part.BasePoints;
                                    for (int i = 0; i < array.Length; i++)
                                    {
                                        PointD point = array[i];
                                        if (point.X < minX) minX = point.X;
                                        if (point.X > maxX) maxX = point.X;
                                        if (point.Y < minY) minY = point.Y;
                                        if (point.Y > maxY) maxY = point.Y;
                                    }
                                }
                            }
                            // Example: if the included points span X 10 to 50 and Y 5 to 20,
                            // RightTop gives origin (50, 20). After the shift, (50, 20) becomes
                            // (0, 0) and (10, 5) becomes (-40, -15).
                            switch (RadTI.DXFViewer.StartPoint)
                            {
                                case RadDXFView.StartPoints.RightBottom:
                                    origin = new PointD(maxX, minY);
                                    break;
                                case RadDXFView.StartPoints.RightTop:
                                    origin = new PointD(maxX, maxY);
                                    break;
                                case RadDXFView.StartPoints.LeftTop:
                                    origin = new PointD(minX, maxY);
                                    break;
                                case RadDXFView.StartPoints.LeftBottom:
                                    origin = new PointD(minX, minY);
                                    break;
                                case RadDXFView.StartPoints.FirstPoint:
                                    // FirstPoint uses the first base point of the first enabled
                                    // part, and the inner break stops at that part.
                                    foreach (RadDXFView.Parts part in RadTI.DXFViewer.Part)
                                    {
                                        if (part.Enabled)
                                        {
                                            origin = part.BasePoints[0];
                                            break;
                                        }
                                    }
                                    break;
                            }
                            // Only enabled parts are shifted and passed on. Each point has the
                            // origin subtracted, and the part's point array is added to partPoints
                            // in the viewer's part order.
                            foreach (RadDXFView.Parts part in RadTI.DXFViewer.Part)
                            {
                                if (part.Enabled)
                                {
                                    for (int i = 0; i < part.BasePoints.Length; i++)
                                    {
                                        part.BasePoints[i] -= origin;
                                    }
                                    partPoints.Add(part.BasePoints);
                                }
                            }
                        }
                        // The feed rate and controller are given to the converter before it
                        // writes. A fresh MemoryStream replaces DXFMemory on each Down.
                        DXFConverter.Feed = this.myDXFVelocity;
                        DXFConverter.Controller = StaticController;
                        DXFMemory = new System.IO.MemoryStream();
                        StreamWriter writer = new StreamWriter(DXFMemory);
                        // The first matching machine type wins, checked in the order waterjet,
                        // drill, plasma, cutter. If none matches, nothing is written and an empty
                        // stream is still loaded below.
                        if (Types.Contains("waterjet")) DXFConverter.WaterJet(writer, partPoints.ToArray());
                        else if (Types.Contains("drill")) DXFConverter.Drill(writer, partPoints.ToArray());
                        else if (Types.Contains("plasma")) DXFConverter.Plasma(writer, partPoints.ToArray());
                        else if (Types.Contains("cutter")) DXFConverter.Cutter(writer, partPoints.ToArray());
                        // Flushing moves the writer's buffered text into DXFMemory before its
                        // buffer and length are read.
                        writer.Flush();
                        if (DXFMemory != null)
                        {
                            // The first load runs with ExtraRead set from FindDimension or
                            // Tangent. If FindDimension is set after that load,
                            // CheckDimension(true) runs and the same G-code is loaded a second
                            // time with Tangent only.
                            CheckDimension(false);

                            RadTI.ExtraRead = RadTI.FindDimension | RadTI.Tangent;
                            // GetBuffer returns the stream's whole internal buffer, which can be
                            // longer than the data written. The view is therefore limited to
                            // DXFMemory.Length bytes.
                            RadGC.Open(new StreamReader(new MemoryStream(DXFMemory.GetBuffer(), 0, (int)DXFMemory.Length)), 0, int.MaxValue);
                            if (RadTI.FindDimension)
                            {
                                CheckDimension(true);
                                RadTI.ExtraRead = RadTI.Tangent;
                                RadGC.Open(new StreamReader(new MemoryStream(DXFMemory.GetBuffer(), 0, (int)DXFMemory.Length)), 0, int.MaxValue);
                            }
                            // ExtraRead is cleared after loading, so later reads run without the
                            // extra processing.
                            RadTI.ExtraRead = false;
                            // Bounded is a one-shot flag. It is reset here, and the converter's
                            // extents become the design box of the tool path view.
                            if (DXFConverter.Bounded)
                            {
                                DXFConverter.Bounded = false;
                                RadTI.ToolPathBox.SetDesign((float)DXFConverter.MinX, (float)DXFConverter.MaxX, (float)DXFConverter.MinY, (float)DXFConverter.MaxY);
                                RadTI.ToolPathBox.MakeSpace();
                            }
                            Application.DoEvents();
                            // The OpenTab command is triggered as a Down press with Arg 1. The
                            // break then leaves the switch from inside the block.
                            Link link = RadTI.GetLink("OpenTab");
                            link.Arg = 1;
                            RadTI.InvokeCommand(link, false, Flag.Down);
                            break;
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        private void DXFVelocity(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Enabled:
                    if (RadTI.DXFViewer.Part != null) Link.Enabled = true;
                    break;
                case Flag.Get:
                    Link.Value = this.myDXFVelocity;
                    break;
                case Flag.Set:
                    // The velocity is clamped to at least 0.01, so Set values of 0 or -5 both
                    // store 0.01.
                    this.myDXFVelocity = (float)Math.Max(0.01, Link.Value);
                    Link.Command.Changed = true;
                    break;
                case Flag.Initialize:
                    // The velocity is kept under the key "Velociy" in the DXF registry key, with a
                    // default of 10. Save writes back to the same key.
                    this.myDXFVelocity = DalleRa.Registry.GetFloat(DalleRa.Interface.DXFReg, "Velociy", 10f);
                    break;
                case Flag.Save:
                    DalleRa.Registry.SetFloat(DalleRa.Interface.DXFReg, "Velociy", this.myDXFVelocity);
                    break;
                default:
                    break;
            }
        }
        private void Zoom(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Enabled:
                    Link.Enabled = true;
                    break;
                case Flag.Down:
                    // Link.Arg is passed to the tool path view as a float zoom value.
                    RadTI.ToolPathBox.Zoom((float)Link.Arg);
                    break;
                default:
                    break;
            }
        }
        private void ShowGroup(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Enabled:
                    Link.Enabled = true;
                    break;
                case Flag.Get:
                    // Get reports 1 for the link whose Arg equals the current group.
                    Link.Value = RadTI.Group == (int)Link.Arg ? 1 : 0;
                    break;
                case Flag.Set:
                    // Only a nonzero value selects this link's group; a zero Set leaves the group
                    // unchanged. The command is flagged as changed in both cases.
                    if (Link.Value != 0.0)
                    {
                        RadTI.Group = (int)Link.Arg;
                        RadTI.UpdateGroup();
                        RadTI.Update(Updates.Indicators);
                    }
                    Link.Command.Changed = true;
                    break;
                case Flag.Initialize:
                    // The group is persisted in RadTI.FormsReg under the key "Velociy", with a
                    // default of 1.
                    RadTI.Group = DalleRa.Registry.GetInt(RadTI.FormsReg, "Velociy", 1);
                    break;
                case Flag.Save:
                    DalleRa.Registry.SetInt(RadTI.FormsReg, "Velociy", RadTI.Group);
                    break;
                default:
                    break;
            }
        }
        private void RadoxRemotePin(Link Link, Flag Flag)
        {
            if (Flag == Flag.Set)
            {
                // Only Arg values 1 to 7 are accepted and are stored at slots 0 to 6; others are
                // ignored. The combined mask only gains bits here.
                if (Link.Arg < 1 || Link.Arg > 7) return;
                myRadoxRemotePin[Link.Arg - 1] = Link.Port;
                this.myRadoxRemotePins |= Link.Port;
            }
        }
        private void InitCutter()
        {
            // Cutter settings live in a "Cutter" subkey of the machine registry key. Each head
            // gets its own subkey under it.
            C_Reg = MainForm.Machine.CreateSubKey("Cutter");
            
            // In multihead mode, the array has five entries but only indices 1 to 4 are filled, so
            // heads are addressed from 1. The head commands are registered only in this mode.
            if (Types.Contains("multihead")) 
            {
                Heads = new HeadClass[5];
                for (int c = 1; c < 5; c++)
                {
                    Heads[c] = new HeadClass();
                    Heads[c].Reg = C_Reg.CreateSubKey("Head" + c);
                }
                RadTI.AddCommand("C-HeadPin", C_HeadPin, DalleRa.Interface.CommandType.OutPort);
                RadTI.AddCommand("C-HeadDownSensorPin", C_HeadDownSensorPin, DalleRa.Interface.CommandType.InPort);
                RadTI.AddCommand("C-SelectHead", C_SelectHead, DalleRa.Interface.CommandType.Button, DalleRa.Interface.CommandLife.Permanent);
            }
            RadTI.AddCommand("C-CutVelocity", C_CutVelocity, DalleRa.Interface.CommandType.Parameter);
            RadTI.AddCommand("C-CutTime", C_CutTime, DalleRa.Interface.CommandType.Parameter);
            RadTI.AddCommand("C-PreCutTime", C_PreCutTime, DalleRa.Interface.CommandType.Parameter);
            RadTI.AddCommand("C-PostCutTime", C_PostCutTime, DalleRa.Interface.CommandType.Parameter);
            RadTI.AddCommand("C-CutPin", C_CutPin, DalleRa.Interface.CommandType.OutPort);
            RadTI.AddCommand("C-PreCutPin+CutPin", C_PreCutPlusCutPin, DalleRa.Interface.CommandType.OutPort);
            RadTI.AddCommand("C-PreCutPin", C_PreCutPin, DalleRa.Interface.CommandType.OutPort);
            RadTI.AddCommand("C-PostCutPin", C_PostCutPin, DalleRa.Interface.CommandType.OutPort);
            RadTI.AddCommand("C-CutSensorPin", C_CutSensorPin, DalleRa.Interface.CommandType.InPort);
            RadTI.AddCommand("C-PreCutSensorPin", C_PreCutSensorPin, DalleRa.Interface.CommandType.InPort);
            RadTI.AddCommand("C-Cut", C_Cut, DalleRa.Interface.CommandType.Button, DalleRa.Interface.CommandLife.Permanent);
            RadTI.AddCommand("C-AutoCut", C_AutoCut, DalleRa.Interface.CommandType.Parameter);
            // The ManualCut command's Link is kept in myManualCut.
            myManualCut = new Link(RadTI.AddCommand("C-ManualCut", C_ManualCut, DalleRa.Interface.CommandType.Button));
            
            RadTI.AddCommand("C-ZFree", C_ZFree, DalleRa.Interface.CommandType.Button | DalleRa.Interface.CommandType.Parameter);
            RadTI.AddCommand("C-ZFreePin", C_ZFreePin, DalleRa.Interface.CommandType.OutPort | DalleRa.Interface.CommandType.Parameter);
            RadTI.AddCommand("C-ZFreeSensorPin", C_ZFreeSensorPin, DalleRa.Interface.CommandType.InPort);
            
            RadTI.AddCommand("C-SheetAlign", C_SheetAlign, DalleRa.Interface.CommandType.Button);
            RadTI.AddCommand("C-Diameter", C_Diameter, DalleRa.Interface.CommandType.Parameter);

            RadTI.AddCommand("LubricationPumpPin", R_LubricationPumpPin, DalleRa.Interface.CommandType.OutPort);

            // Radox machines get a torch-angle parameter and an extra run condition, and the torch
            // base angle is read from the registry with a default of 28. Other machines instead
            // have the Jog and JogMode methods replaced, and JogMode is given the TempSaveOff
            // type.
            if (Types.Contains("radox"))
            {
                 RadTI.AddCommand("C-TorchAngle", C_TorchAngle, DalleRa.Interface.CommandType.Parameter);
                 RunExtraCondition += C_RunExtraCondition;
                 DXFConverter.C_TorchBaseAngle = DalleRa.Registry.GetDbl(C_Reg, "TorchBaseAngle", 28);
            }
            else
            {
                RadTI.ChangeCommandMethod("Jog", C_Jog);
                RadTI.ChangeCommandMethod("JogMode", C_JogMode);
                RadTI.ChangeCommandType("JogMode", DalleRa.Interface.CommandType.TempSaveOff);
            }
            // The event handlers are attached with +=, so each call to InitCutter adds them again.
            RadTI.AddCommand("cInitialize", C__Initialize, DalleRa.Interface.CommandType.Initialize);
            AutoOption += AutoOptionCutter;
            RadPC.AxisStoped += C_Cutter_AxisStoped;
            EmergencyOption += C_EmergencyOption;
            AlarmEventOption += C_AlarmEventOption;
            HomeOption += Cutter__HomeOption;
        }

        /// <summary>
        /// After homing completes on a multihead machine, the saved head is clamped to 1 to 4 and
        /// reselected. SelectedHead is cleared to 0 before C_SHead runs; a saved 0 becomes 1 and a
        /// saved 7 becomes 4. The method returns true whether or not homing is done.
        /// </summary>
        bool Cutter__HomeOption(bool Done)
        {
            if (Done && Heads != null)
            {
                int SHead = this.SelectedHead;
                this.SelectedHead = 0;
                C_SHead(System.Math.Max(1, System.Math.Min(4, SHead)));
            }
            return true;
        }

        private bool C_RunExtraCondition()
        {
            // Running is allowed in simulation, or when the controller register level is 2 or 4.
            return Simulation || RadPC.RegisterLevel == 2 || RadPC.RegisterLevel == 4;
        }
        
        private void C_AlarmEventOption()
        {
            // An alarm clears the cut status and calls MyC_Cut. An emergency does the same, but
            // only when it switches on.
            myC_CutStatus = 0;
            MyC_Cut();
        }
        
        private void C_EmergencyOption(bool On)
        {
            if (On == true)
            {
                myC_CutStatus = 0;
                MyC_Cut();
            }
        }
        
        /// <summary>
        /// NaN marks an axis with no pending displacement. Otherwise, the matching P-axis reference
        /// is shifted by the distance moved since the value was recorded. Example: recorded 100 and
        /// stopped at 112.5 raises the reference by 12.5.
        /// </summary>
        private void C_Cutter_AxisStoped(JalreRio.Axis Axis, bool Manual)
        {
            double val = myC_DisplaceReference[Axis.Index];
            if (double.IsNaN(val) == false)
            {
                int index = DalleRa.Interface.GetPAxisIndex(Axis.Name);
                if (index >= 0)
                {
                    SetReference(index, GetReference(index) + Axis.Location - val);
                    RefreshReference();
                }
                // The entry is reset to NaN so the shift is applied once. It is reset even when
                // the axis name has no P-axis index.
                myC_DisplaceReference[Axis.Index] = double.NaN;
            }
        }

        void SimpleDelayPin(Link Link, Flag Flag)
        {
            // Set only ORs the port into the delay pin mask, so bits accumulate.
            if (Flag == Flag.Set) this.mySimpleDelayPin |= Link.Port;
        }
        void SimpleDelay(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case DalleRa.Interface.Flag.Enabled:
                    // The command is enabled only while the driver is online, and either the link
                    // is an interrupt or the driver is not running.
                    if ((RadPC.Status.Control & JalreRio.Driver.Controls.Online) != 0 && (Link.Interrupt || (RadPC.Status.Control & JalreRio.Driver.Controls.Running) == 0))                    
                        Link.Enabled = true;
                    break;
                case DalleRa.Interface.Flag.Down:
                    Link.Command.TempBool = false;
                    RadTI.ProgressBar.SetText("Simple Delay");
                    // Down and Up call SetOutPort with the pin mask in opposite argument
                    // positions, and Timer's first phase ends with the same call as Up.
                    RadPC.SetOutPort(JalreRio.Driver.IOPin.None, this.mySimpleDelayPin);
                    RadTI.Update(Updates.Indicators);
                    break;
                case DalleRa.Interface.Flag.Up:
                    RadPC.SetOutPort(this.mySimpleDelayPin, JalreRio.Driver.IOPin.None);
                    RadTI.Update(Updates.Indicators);
                    break;
                // The timer runs in two phases, with TempBool marking the second. Example: with a
                // delay of 500, progress is 0.25 at time 250, the pin call and the second phase
                // start at 500, progress is 0.75 at 750, and RadPC.Run fires at 1000. With a delay
                // of 0, both thresholds are met at once, so the division is never reached.
                case DalleRa.Interface.Flag.Timer:
                    if (Link.Command.TempBool == true)
                    {
                        // The shift doubles the delay, so the second phase ends at twice the delay
                        // value.
                        if (Link.Time >= this.mySimpleDelayValue << 1)
                        {
                            Link.Command.TempBool = false;
                            RadPC.Run();
                            RadTI.Update(Updates.Indicators);
                        }
                        else
                            RadTI.ProgressBar.SetSubProgress((float)(Link.Time * 0.5 / this.mySimpleDelayValue));
                    }
                    else if (Link.Time >= this.mySimpleDelayValue)
                    {
                        RadPC.SetOutPort(this.mySimpleDelayPin, JalreRio.Driver.IOPin.None);
                        Link.Command.TempBool = true;
                    }
                    else
                        RadTI.ProgressBar.SetSubProgress((float)(Link.Time * 0.5 / this.mySimpleDelayValue));
                    break;
                default:
                    break;
            }
        }

        void GenerateGCode(Link Link, Flag Flag)
        {
            switch (Flag)
            {
                case Flag.Enabled:
                    {
                        // The command is enabled only with at least two saved points, no run or
                        // jog status, and neither Running nor Homing set.
                        if (mySavePoint.Count >= 2 && (RadPC.Status.Run | RadPC.Status.Jog) == 0 && ((RadPC.Status.Control & (JalreRio.Driver.Controls.Running | JalreRio.Driver.Controls.Homing)) == 0))
                            Link.Enabled = true;
                        break;
                    }
                case Flag.Down:
                if (mySaveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    Platform.Cursor = Cursors.WaitCursor;
                    StreamWriter F = new StreamWriter(mySaveFileDialog.FileName);
                    string cmd = "G0";
                    string MachineKind = "free";
                    // With Arg 0, the machine types decide the kind, and router overrides cutter
                    // because it is checked second. Any other Arg keeps "free".
                    if (Link.Arg == 0)
                    {
                        if (Types.Contains("cutter")) MachineKind = "cutter";
                        if (Types.Contains("router")) MachineKind = "router";
                    }
                    // Only the "free" kind writes points. For cutter or router, the file is
                    // created and closed empty.
                    if (MachineKind == "free")
                    {

                        // G90 selects absolute coordinates. The first saved point is written with
                        // G0 and every later one with G1.
                        F.WriteLine("G90");
                        foreach (double[] P in this.mySavePoint)
                        {
                            System.Text.StringBuilder Line = new StringBuilder();
                            Line.Append(cmd);
                            cmd = "G1";
                            for (int i = 0; i < RadPC.MainPath.AxisCount; i++)
                            {
                                JalreRio.Axis A = RadPC.MainPath.Axes[i];
                                int j = A.Index;
                                // Each word is the axis name plus the saved value at that axis's
                                // Index, minus the reference at loop position i. Example: 12.5
                                // prints as 12.5, 3 as 3.0, and 1.23456 as 1.235.
                                Line.Append(A.Name + (P[j] - GetReference(i)).ToString("0.0##"));
                            }
                            F.WriteLine(Line.ToString());
                        }
                        // M30 is written after the last point.
                        F.WriteLine("M30");
                    }
                    F.Close();
                    Platform.Cursor = Cursors.Default;
                }
                    break;
                default:
                    break;
            }
        }
    }
}
