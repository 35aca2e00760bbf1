/*
 * Handles interface link events (Enabled, Down, Up, Set, Initialize) for several machine commands:
 * a frame trace around the work extents, analog sliders for feed, jog feed and spindle speed, jogs
 * to a course end or to zero, a laser shape scanner, registry export and DXF viewer actions. The
 * shape scanner spans four methods. ShapeScanner's Initialize builds MyShapeScannerTP and
 * subscribes SS_CaptureDone and SS_ToolPathStoped to RadPC events, so it must run before Enabled
 * or Down can do anything. Down builds a tuning cross or a raster path, runs it and arms a
 * capture, and each capture appends to MySSL and re-arms. When that path stops, SS_Flag selects
 * how MySSL is evaluated, and both are reset afterwards.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.IO;
using JalreRio;
using DalleRa;

using MidaRo;

namespace GalneVia
{
    public partial class Controller
    {
        #region Interface implement

        /// <summary>
        /// Enabled lights the link only when the controller is online or simulating, has no
        /// emergency, alarm or hold, is homed if homing is required, has no jog, run or limit bits,
        /// has every DisplaceTP axis enabled, has a path loaded, and knows the X and Y indices.
        /// Down checks the main path against the axis courses, then builds DisplaceTP to move to
        /// the path reference and trace the work rectangle.
        /// </summary>
        private void Frame(Interface.Link Link, Interface.Flag Flag)
        {
            switch (Flag)
            {
                case Interface.Flag.Enabled:
                    if ((RadPC.Status.Control & (Driver.Controls.Online | Driver.Controls.Simulation)) == 0)
                        return;
                    if ((RadPC.Status.Control & (Driver.Controls.Emergency | Driver.Controls.AxesAlarm | Driver.Controls.Hold)) != 0)
                        return;
                    if (myHomeNecessary != 0 && (RadPC.Status.Control & Driver.Controls.HomeDone) == 0)
                        return;
                    if ((RadPC.Status.Jog | RadPC.Status.Run | RadPC.Status.LimitN | RadPC.Status.LimitP) != 0)
                        return;
                    if ((RadPC.Status.Enabled & DisplaceTP.AxesMask) != DisplaceTP.AxesMask)
                        return;
                    if ((RadPC.Status.Control & Driver.Controls.PathExist) == 0)
                        return;
                    if (RadTI.PXIndex < 0 || RadTI.PYIndex < 0)
                        return;
                    Link.Enabled = true;
                    break;
                case Interface.Flag.Down:
                    {
                        ToolPath TP = RadPC.MainPath;

                        if ((RadPC.Status.Control & Driver.Controls.HomeDone) != 0)
                        {
                            // Err starts with one space, so a length above 1 means at least one
                            // axis name was appended.
                            string Err = " ";
                            for (int I = 0; I < TP.AxisCount; I++)
                            {
                                Axis MyAxis = TP.Axes[I];
                                if (!MyAxis.Rotary)
                                {
                                    double Ref = TP.Reference[I];
                                    // The path extents are shifted by the reference and compared
                                    // with the axis course, with one step of tolerance. Example:
                                    // Ref 100, Min -150, MinCourse 0, Step 0.01 gives -50 < -0.01,
                                    // so "X-  " is appended.
                                    if (Ref + TP.Min[I] < MyAxis.MinCourse - MyAxis.Step)
                                        Err += MyAxis.Name + "-  ";
                                    if (Ref + TP.Max[I] > MyAxis.MaxCourse + MyAxis.Step)
                                        Err += MyAxis.Name + "+  ";
                                }
                            }
                            if (Err.Length > 1)
                            {
                                RadPC.ClearTimer();
                                RadTI.ProgressBar.SetError(_OutofRange + Err, DalleRa.Tools.ProgBar.Errors.Path);
                                string Msg = _ToolPathOutofRange;
                                // An empty message text suppresses only the dialog; the progress
                                // bar error is still set.
                                if (Msg.Length > 0)
                                    System.Windows.Forms.MessageBox.Show(Msg + Err, MainForm.MachineName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                                // In simulation the error is cleared and the frame still runs;
                                // online the handler stops here.
                                if ((RadPC.Status.Control & Driver.Controls.Simulation) != 0)
                                    RadTI.ProgressBar.ClearError(_Simulation, DalleRa.Tools.ProgBar.Errors.All);
                                else
                                    return;
                            }
                        }

                        // The displacement path starts from the current axis locations, so the
                        // relative lines below begin where the axes are.
                        for (int I = 0; I < DisplaceTP.AxisCount; I++)
                            DisplaceTP.Reference[I] = DisplaceTP.Axes[I].Location;
                        int XIndex = RadTI.PXIndex;
                        int YIndex = RadTI.PYIndex;
                        int ZIndex = RadTI.PZIndex;
                        // The Z height of the trace comes from the top of the work when Arg is 1,
                        // the bottom when Arg is -1, and otherwise from myBorderOverReference,
                        // which Initialize reads from the registry.
                        double CapCZRef = myBorderOverReference;
                        if (Link.Arg == 1 && ZIndex >= 0)
                            CapCZRef = TP.WorkMax[ZIndex];
                        else if (Link.Arg == -1 && ZIndex >= 0)
                            CapCZRef = TP.WorkMin[ZIndex];
                        double[] CapCenter = (double[])TP.Reference.Clone();
                        if (ZIndex >= 0)
                        {
                            Axis MyAxis = TP.Axes[ZIndex];
                            // Z is clamped into its course. Example: reference 50 plus offset 1000
                            // with MaxCourse 200 gives 200.
                            CapCenter[ZIndex] = Math.Max(MyAxis.MinCourse, Math.Min(CapCenter[ZIndex] + CapCZRef, MyAxis.MaxCourse));
                        }

                        DisplaceTP.Traverse = TP.Traverse;
                        DisplaceTP.Feed = TP.Feed;
                        DisplaceTP.Acceleration = RadTI.myTraverseAcceleration;
                        double[] Line = new double[TP.AxisCount];

                        DisplaceTP.Begin();
                        bool DisplaceDone = false;
                        // A staged approach is needed only if some axis not marked in
                        // myDisplaceRoundtrip must move more than one step to reach the target.
                        for (int I = 0; I < DisplaceTP.AxisCount; I++)
                            if (!myDisplaceRoundtrip[I])
                                DisplaceDone |= Math.Abs(CapCenter[I] - DisplaceTP.Reference[I]) > DisplaceTP.Axes[I].Step;
                        // In the staged approach, roundtrip axes first go to the course end on
                        // their home side while the others stay put. Then the other axes move to
                        // the target. Then, in the line added after this block, the roundtrip axes
                        // come back from that end to the target.
                        if (DisplaceDone)
                        {
                            for (int I = 0; I < DisplaceTP.AxisCount; I++)
                            {
                                double Ref = (DisplaceTP.Axes[I].HomeDirection == Driver.Directions.Positive ?
                                    DisplaceTP.Axes[I].MaxCourse : DisplaceTP.Axes[I].MinCourse);
                                // A course end whose magnitude exceeds Extream is replaced by 0.0.
                                if (Math.Abs(Ref) > Extream) Ref = 0.0;

                                if (myDisplaceRoundtrip[I])
                                    Line[I] = Ref - DisplaceTP.Reference[I];
                                else
                                    Line[I] = 0.0;
                            }
                            DisplaceTP.AddRLine(Line, true, "");
                            for (int I = 0; I < DisplaceTP.AxisCount; I++)
                            {
                                if (myDisplaceRoundtrip[I])
                                    Line[I] = 0.0;
                                else
                                    Line[I] = CapCenter[I] - DisplaceTP.Reference[I];
                            }
                            DisplaceTP.AddRLine(Line, true, "");
                            for (int I = 0; I < DisplaceTP.AxisCount; I++)
                            {
                                double Ref = (DisplaceTP.Axes[I].HomeDirection == Driver.Directions.Positive ?
                                    DisplaceTP.Axes[I].MaxCourse : DisplaceTP.Axes[I].MinCourse);
                                if (Math.Abs(Ref) > Extream) Ref = 0.0;

                                if (myDisplaceRoundtrip[I])
                                    Line[I] = CapCenter[I] - Ref;
                                else
                                    Line[I] = 0.0;
                            }
                        }
                        else
                        {
                            // Without a staged approach, all axes move directly to the target in
                            // one line.
                            for (int I = 0; I < DisplaceTP.AxisCount; I++)
                                Line[I] = CapCenter[I] - DisplaceTP.Reference[I];
                        }
                        DisplaceTP.AddRLine(Line, true, "");
                        // An interrupt is queued between reaching the target and tracing the
                        // frame.
                        DisplaceTP.AddInterrupt(MC_Delay100, "");
                        // Z is zeroed so the four frame lines keep the height reached above.
                        if (ZIndex >= 0)
                            Line[ZIndex] = 0.0;
                        // Four relative moves trace the work rectangle from the target. Example:
                        // WorkMin X 0, WorkMax X 300, WorkMin Y 0, WorkMax Y 200 gives moves +300
                        // X, +200 Y, -300 X, -200 Y, which ends back at the start.
                        Line[XIndex] = TP.WorkMax[XIndex];
                        Line[YIndex] = 0.0;
                        DisplaceTP.AddRLine(Line, true, "");
                        Line[XIndex] = 0.0;
                        Line[YIndex] = TP.WorkMax[YIndex];
                        DisplaceTP.AddRLine(Line, true, "");
                        Line[XIndex] = TP.WorkMin[XIndex] - TP.WorkMax[XIndex];
                        Line[YIndex] = 0.0;
                        DisplaceTP.AddRLine(Line, true, "");
                        Line[XIndex] = 0.0;
                        Line[YIndex] = TP.WorkMin[YIndex] - TP.WorkMax[YIndex];
                        DisplaceTP.AddRLine(Line, true, "");
                        DisplaceTP.End();

                        // The finished displacement path is run forward.
                        RadPC.Run(DisplaceTP, Driver.PathDirections.Forward);
                    }
                    break;
                case Interface.Flag.Initialize:
                    // The default of 1000.0 is used when the registry holds no FrameOverReference
                    // value.
                    myBorderOverReference = Registry.GetDbl(RadTI.Parameters, "FrameOverReference", 1000.0);
                    break;
            }
        }

        /// <summary>
        /// Maps the slider value onto the velocity factor in multiples of FeedStep, with
        /// hysteresis. A new value is applied only if it differs from the current factor by at
        /// least 0.75 of a step. Convert.ToInt32 rounds to the nearest step. Example: MaxFeed 1.5,
        /// FeedStep 0.05 and Value 0.5 give 0.75, which is 15 steps.
        /// </summary>
        public void AnalogFeed(Interface.Link Link, Interface.Flag Flag)
        {
            switch (Flag)
            {
                case Interface.Flag.Enabled:
                    Link.Enabled = true;
                    break;
                case Interface.Flag.Set:
                    float FVOld = RadPC.VelocityFactor;
                    float FVNew = (float)Link.Value * MaxFeed;
                    if (Math.Abs(FVNew - FVOld) >= FeedStep * 0.75f)
                    {
                        RadPC.VelocityFactor = Convert.ToInt32(FVNew / FeedStep) * FeedStep;
                        RadTI.Update(Interface.Updates.Data);
                    }
                    break;
                case Interface.Flag.Initialize:
                    myAnalogFeedForward = true;
                    // The velocity factor starts at zero until the slider reports its first Set.
                    RadPC.VelocityFactor = 0.0f;
                    RadTI.Update(Interface.Updates.Enabled);
                    break;
            }
        }
        /// <summary>
        /// Maps the slider value linearly from JogFeedStep (value 0) to MaxJogFeed (value 1) and
        /// rounds to multiples of JogFeedStep, with the same 0.75-step hysteresis. Changes are
        /// ignored unless jogging is in continuous mode.
        /// </summary>
        public void AnalogJogFeed(Interface.Link Link, Interface.Flag Flag)
        {
            switch (Flag)
            {
                case Interface.Flag.Enabled:
                    Link.Enabled = true;
                    break;
                case Interface.Flag.Set:
                    if (myJogMode != JogModes.Continuous)
                        return;
                    float myJogFeedOld = myJogFeedV;
                    float myJogFeedNew = (float)Link.Value * (MaxJogFeed - JogFeedStep) + JogFeedStep;
                    if (Math.Abs(myJogFeedNew - myJogFeedOld) >= JogFeedStep * 0.75f)
                    {
                        myJogFeedV = Convert.ToInt32(myJogFeedNew / JogFeedStep) * JogFeedStep;
                        RadTI.Update(Interface.Updates.Data);
                    }
                    break;
                case Interface.Flag.Initialize:
                    myAnalogJogFeed = true;
                    myJogFeedV = JogFeedStep;
                    RadTI.Update(Interface.Updates.Enabled);
                    break;
            }
        }
        /// <summary>
        /// Maps the slider value from mySpindleMinSpeed to mySpindleMaxSpeed and quantizes it to
        /// mySpindleSpeedSteps before applying it through SetSpindleSpeed2.
        /// </summary>
        public void AnalogSpindleSpeed(Interface.Link Link, Interface.Flag Flag)
        {
            switch (Flag)
            {
                case Interface.Flag.Enabled:
                    Link.Enabled = true;
                    break;
                case Interface.Flag.Set:
                    int mySpindleSpeedOld = mySpindleSpeed;
                    int mySpindleSpeedNew = Convert.ToInt32(Link.Value * (mySpindleMaxSpeed - mySpindleMinSpeed) + mySpindleMinSpeed);
                    // Multiplying by 4 and comparing with 3 steps gives the 0.75-step threshold in
                    // integer arithmetic.
                    if (Math.Abs((mySpindleSpeedNew - mySpindleSpeedOld) * 4) >= mySpindleSpeedSteps * 3)
                    {
                        // Integer division truncates, so the speed is rounded down to a step.
                        // Example: min 6000, max 24000, step 500 and Value 0.51 give 15180, which
                        // is stored as 15000.
                        mySpindleSpeed = Convert.ToInt32(mySpindleSpeedNew / mySpindleSpeedSteps) * mySpindleSpeedSteps;
                        SetSpindleSpeed2();
                        RadTI.Update(Interface.Updates.Data);
                    }
                    break;
                case Interface.Flag.Initialize:
                    myAnalogSpindleSpeed = true;
                    mySpindleSpeed = mySpindleMinSpeed;
                    SetSpindleSpeed2();
                    RadTI.Update(Interface.Updates.Enabled);
                    break;
            }
        }

        /// <summary>
        /// Stores the port and normally-closed flag of the capture input. ShapeScanner stays
        /// disabled while CapturePin is 0.
        /// </summary>
        private void ShapeScannerSensorPin(Interface.Link Link, Interface.Flag Flag)
        {
            if (Flag == Interface.Flag.Set)
            {
                RadPC.CapturePin = Link.Port;
                RadPC.CapturePinNC = Link.NC;
            }
        }
        public void ShapeScanner(Interface.Link Link, Interface.Flag Flag)
        {
            switch (Flag)
            {
                case Interface.Flag.Enabled:
                    // Tuning (Arg -1) needs no saved points, but a scan needs at least three
                    // entries in mySavePoint.
                    if (MyShapeScannerTP == null)
                        return;
                    if (RadPC.CapturePin == 0)
                        return;
                    if (Link.Arg != -1 && mySavePoint.Count < 3)
                        return;
                    Link.Enabled = true;
                    break;
                case Interface.Flag.Down:
                    DoAfterDisplaceEvent = false;

                    if (Link.Arg == -1)  // Tuning
                    {
                        // The sweep half-length is 1.5 times the half block size plus
                        // sqrt(v²·0.5/a). Example: block 100 (stored as 50), velocity 100 and
                        // acceleration 500 give 75 + 3.16 = 78.16.
                        double Movement = 1.5 * MyShapeTestBlockSize + Math.Sqrt(MyShapeScannerVelocity * MyShapeScannerVelocity * 0.5 / MyShapeScannerTP.Acceleration);
                        Axis AxisX = MyShapeScannerTP.Axes[0];
                        Axis AxisY = MyShapeScannerTP.Axes[1];
                        double CenterX = MyShapeScannerTP.Axes[0].Location;
                        double CenterY = MyShapeScannerTP.Axes[1].Location;
                        // The cross around the current position must fit inside both axis courses,
                        // or nothing is run.
                        if (CenterX + Movement > AxisX.MaxCourse || CenterX - Movement < AxisX.MinCourse ||
                            CenterY + Movement > AxisY.MaxCourse || CenterY - Movement < AxisY.MinCourse)
                        {
                            System.Windows.Forms.MessageBox.Show("Out of course error.");
                            return;
                        }
                        SS_Flag = 1;
                        MySSL.Clear();

                        // The current position becomes the path reference, so the points below are
                        // offsets from it and the final 0,0 point returns to the start.
                        MyShapeScannerTP.Reference[0] = CenterX;
                        MyShapeScannerTP.Reference[1] = CenterY;
                        MyShapeScannerTP.Clear();
                        MyShapeScannerTP.Begin();
                        double[] MyPoint = new double[MyShapeScannerTP.AxisCount];
                        // The X leg moves to one side, sweeps across and back, then returns to
                        // centre. The Y leg repeats this. Points are shifted by the negative
                        // sensor offset, which SS_CaptureDone adds back.
                        MyPoint[0] = -Movement - mySG_LaserSensorXOffset; MyShapeScannerTP.AddLine(MyPoint, true, "");
                        MyPoint[0] = +Movement - mySG_LaserSensorXOffset; MyShapeScannerTP.AddLine(MyPoint, false, "");
                        MyPoint[0] = -Movement - mySG_LaserSensorXOffset; MyShapeScannerTP.AddLine(MyPoint, false, "");
                        MyPoint[0] = -mySG_LaserSensorXOffset; MyShapeScannerTP.AddLine(MyPoint, true, "");
                        MyPoint[1] = -Movement - mySG_LaserSensorYOffset; MyShapeScannerTP.AddLine(MyPoint, true, "");
                        MyPoint[1] = +Movement - mySG_LaserSensorYOffset; MyShapeScannerTP.AddLine(MyPoint, false, "");
                        MyPoint[1] = -Movement - mySG_LaserSensorYOffset; MyShapeScannerTP.AddLine(MyPoint, false, "");
                        MyPoint[1] = -mySG_LaserSensorYOffset; MyShapeScannerTP.AddLine(MyPoint, true, "");
                        MyPoint[0] = 0.0; MyPoint[1] = 0.0; MyShapeScannerTP.AddLine(MyPoint, true, "");
                        MyShapeScannerTP.End();

                        // Run starts motion and Capture arms the first capture. SS_CaptureDone
                        // re-arms after each hit.
                        RadPC.Run(MyShapeScannerTP, Driver.PathDirections.Forward);
                        RadPC.Capture(Driver.CaptureFlags.Post, 0);
                    }
                    else //Scan
                    {
                        if (mySavePoint.Count < 3)
                        {
                            System.Windows.Forms.MessageBox.Show("Corner points error.");
                            return;
                        }
                        // The margin beyond the scanned box is 20 plus the same velocity and
                        // acceleration term used for tuning.
                        double Outrun = 20.0 + Math.Sqrt(MyShapeScannerVelocity * MyShapeScannerVelocity * 0.5 / MyShapeScannerTP.Acceleration);
                        Axis AxisX = MyShapeScannerTP.Axes[0];
                        Axis AxisY = MyShapeScannerTP.Axes[1];

                        double MaxX = double.MinValue;
                        double MaxY = double.MinValue;
                        double MinX = double.MaxValue;
                        double MinY = double.MaxValue;
                        // mySavePoint entries are indexed by machine axis index. Their bounding
                        // box is taken in sensor coordinates by subtracting the laser offset.
                        for (int I = 0; I < mySavePoint.Count; I++)
                        {
                            double X = mySavePoint[I][AxisX.Index] - mySG_LaserSensorXOffset; if (X > MaxX) MaxX = X; if (X < MinX) MinX = X;
                            double Y = mySavePoint[I][AxisY.Index] - mySG_LaserSensorYOffset; if (Y > MaxY) MaxY = Y; if (Y < MinY) MinY = Y;
                        }
                        // A box with zero width or height, such as three points on one line, is
                        // rejected.
                        if (MaxX <= MinX || MaxY <= MinY)
                        {
                            System.Windows.Forms.MessageBox.Show("Bound error.");
                            return;
                        }

                        if (MaxX + Outrun > AxisX.MaxCourse || MinX - Outrun < AxisX.MinCourse ||
                            MaxY + Outrun > AxisY.MaxCourse || MinY - Outrun < AxisY.MinCourse)
                        {
                            System.Windows.Forms.MessageBox.Show("Out of course error.");
                            return;
                        }

                        double CenterX = MyShapeScannerTP.Axes[0].Location;
                        double CenterY = MyShapeScannerTP.Axes[1].Location;

                        MyShapeScannerTP.Reference[0] = CenterX;
                        MyShapeScannerTP.Reference[1] = CenterY;

                        // From here CenterX and CenterY hold the box minimum as an offset from the
                        // current position, which is the path reference.
                        CenterX = MinX - CenterX;
                        CenterY = MinY - CenterY;

                        // MyGlassBound is the scanned box widened by Outrun on every side.
                        MyGlassBound = new RectangleF((float)(MinX - Outrun), (float)(MinY - Outrun), (float)(MaxX - MinX + 2.0 * Outrun), (float)(MaxY - MinY + 2.0 * Outrun));

                        SS_Flag = 2;
                        MySSL.Clear();

                        MyShapeScannerTP.Clear();
                        MyShapeScannerTP.Begin();
                        // The first raster runs passes along +Y at X offsets of -step, 0, step and
                        // so on, each from -Outrun to height+Outrun, with positioning lines back
                        // to the bottom between them. Example: width 25 and step 10 give passes at
                        // -10, 0, 10, 20 and 30.
                        double Y2 = -MyShapeScannerStep;
                        double[] MyPoint = new double[MyShapeScannerTP.AxisCount];
                        MyPoint[0] = Y2 + CenterX; MyPoint[1] = -Outrun + CenterY; MyShapeScannerTP.AddLine(MyPoint, true, "");
                        double Step = (MaxX - MinX + MyShapeScannerStep);
                        while (Y2 < Step)
                        {
                            MyPoint[1] = (MaxY - MinY + Outrun) + CenterY; MyShapeScannerTP.AddLine(MyPoint, false, "");
                            Y2 += MyShapeScannerStep;
                            if (Y2 >= Step) break;
                            MyPoint[0] = Y2 + CenterX; MyPoint[1] = -Outrun + CenterY; MyShapeScannerTP.AddLine(MyPoint, true, "");
                        }
                        // The second raster repeats this with passes along +X at stepped Y
                        // offsets, so every scanning pass moves in the positive direction of one
                        // axis.
                        Y2 = -MyShapeScannerStep;
                        MyPoint[0] = -Outrun + CenterX; MyPoint[1] = Y2 + CenterY;
                        MyShapeScannerTP.AddLine(MyPoint, true, "");
                        Step = MaxY - MinY + MyShapeScannerStep;
                        while (Y2 < Step)
                        {
                            MyPoint[0] = (MaxX - MinX + Outrun) + CenterX;
                            MyShapeScannerTP.AddLine(MyPoint, false, "");
                            Y2 += MyShapeScannerStep;
                            if (Y2 >= Step) break;
                            MyPoint[0] = -Outrun + CenterX; MyPoint[1] = Y2 + CenterY;
                            MyShapeScannerTP.AddLine(MyPoint, true, "");
                        }

                        // The path ends at the box minimum offset. The stop handler later uses the
                        // captured minimum instead.
                        MyPoint[0] = CenterX; MyPoint[1] = CenterY;
                        MyShapeScannerTP.AddLine(MyPoint, true, "");
                        MyShapeScannerTP.End();

                        RadPC.Run(MyShapeScannerTP, Driver.PathDirections.Forward);
                        RadPC.Capture(Driver.CaptureFlags.Post, 0);
                    }

                    break;
                case Interface.Flag.Initialize:
                    // The scanner needs X and Y axes. Z is added as a third path axis when
                    // present, and path axes 0 and 1 are always X and Y.
                    int XIndex = Interface.GetAxisIndex("X");
                    int YIndex = Interface.GetAxisIndex("Y");
                    int ZIndex = Interface.GetAxisIndex("Z");
                    if (XIndex == -1 || YIndex == -1)
                        break;
                    SS_Reg = RadTI.Machine.CreateSubKey("ShapeScanner");
                    MyShapeScannerVelocity = Registry.GetFloat(SS_Reg, "Velocity", 100.0f);
                    if (ZIndex == -1)
                    {
                        MyShapeScannerTP = new ToolPath(RadPC, 2);
                        MyShapeScannerTP.Axes[0] = RadPC.Axes[XIndex];
                        MyShapeScannerTP.Axes[1] = RadPC.Axes[YIndex];
                    }
                    else
                    {
                        MyShapeScannerTP = new ToolPath(RadPC, 3);
                        MyShapeScannerTP.Axes[0] = RadPC.Axes[XIndex];
                        MyShapeScannerTP.Axes[1] = RadPC.Axes[YIndex];
                        MyShapeScannerTP.Axes[2] = RadPC.Axes[ZIndex];
                    }
                    // The scanner path uses the main path's acceleration and traverse rate, but
                    // its feed is the scan velocity.
                    MyShapeScannerTP.Acceleration = RadPC.MainPath.Acceleration;
                    MyShapeScannerTP.Traverse = RadPC.MainPath.Traverse;
                    MyShapeScannerTP.Feed = MyShapeScannerVelocity;

                    MySSL = new List<PointF>();
                    // These handlers are added on every Initialize.
                    RadPC.CaptureDone += new Driver.CaptureDoneEvent(SS_CaptureDone);
                    RadPC.ToolPathStoped += new Driver.ToolPathStopedEvent(SS_ToolPathStoped);

                    MyShapeScannerXA = XIndex;
                    MyShapeScannerYA = YIndex;
                    MyShapeScannerK1 = Registry.GetDbl(SS_Reg, "TuneNumberX", 0.0);
                    MyShapeScannerK2 = Registry.GetDbl(SS_Reg, "TuneNumberY", 0.0);
                    // Only half of the block size is stored, and the tuning sweep length builds on
                    // that half.
                    MyShapeTestBlockSize = Registry.GetFloat(SS_Reg, "TestBlockSize", 100.0f) / 2.0f;

                    // The scan step is kept at 1.0 or above so the raster loops always advance.
                    MyShapeScannerStep = Math.Max(1.0, Registry.GetDbl(SS_Reg, "ScanStep", 10.0));
                    break;
            }
        }
        /// <summary>
        /// Reacts only to the scanner path. Results are evaluated only when Purge is set, but
        /// SS_Flag and MySSL are reset on every stop of this path.
        /// </summary>
        private void SS_ToolPathStoped(JalreRio.ToolPath ToolPath, bool Manual, bool Purge)
        {
            if (ToolPath == MyShapeScannerTP)
            {
                if (Purge)
                {
                    if (SS_Flag == 1)
                    {
                        // A tuning run yields six captures per axis: approach, two edges forward,
                        // two edges back, and return. Indices 1–2 and 3–4 (X) and 7–8 and 9–10 (Y)
                        // are the same edges seen in opposite directions. Example: forward -49.8
                        // and 50.2, back 49.8 and -50.2 give (0.4 + 0.4)·0.25 = 0.2, which at
                        // velocity 100 makes K1 0.002.
                        if (MySSL.Count == 12)  // Tuning
                        {
                            MyShapeScannerK1 = (MySSL[1].X + MySSL[2].X - (MySSL[3].X + MySSL[4].X)) * 0.25 / MyShapeScannerVelocity;
                            MyShapeScannerK2 = (MySSL[7].Y + MySSL[8].Y - (MySSL[9].Y + MySSL[10].Y)) * 0.25 / MyShapeScannerVelocity;
                            Registry.SetDbl(SS_Reg, "TuneNumberX", MyShapeScannerK1);
                            Registry.SetDbl(SS_Reg, "TuneNumberY", MyShapeScannerK2);
                            System.Windows.Forms.MessageBox.Show("K1 : " + MyShapeScannerK1.ToString("0.0#####") + "\nK2 : " + MyShapeScannerK2.ToString("0.0#####"));
                        }
                        else
                        {
                            System.Windows.Forms.MessageBox.Show("Scanner tune error.  " + MySSL.Count);
                        }
                    }
                    else if (SS_Flag == 2)  // Draw Project
                    {
                        // More than ten captured points are required to build a contour.
                        if (MySSL.Count > 10)
                        {
                            PointF Min = new PointF(float.MaxValue, float.MaxValue);
                            foreach (PointF P in MySSL)
                            {
                                if (P.X < Min.X) Min.X = P.X;
                                if (P.Y < Min.Y) Min.Y = P.Y;
                            }

                            // The raw points are written to a fixed file path; I/O and access
                            // errors are ignored.
                            try
                            {
                                using (System.IO.StreamWriter W = new System.IO.StreamWriter("D:\\F1.txt"))
                                {
                                    for (int I = 0; I < MySSL.Count; I++)
                                        W.WriteLine(MySSL[I].X.ToString("0.0##") + " , " + MySSL[I].Y.ToString("0.0##"));
                                }
                            }
                            catch (System.IO.IOException) { }
                            catch (UnauthorizedAccessException) { }

                            // The points are shifted so the lowest X and Y become 0, and that
                            // minimum is passed to SetReference for indices 0 and 1.
                            SizeF MyMin = new SizeF(Min.X, Min.Y);
                            for (int I = 0; I < MySSL.Count; I++)
                                MySSL[I] -= MyMin;

                            SetReference(0, Min.X);
                            SetReference(1, Min.Y);

                            RefreshReference();

                            // Orders the points by greedy nearest neighbour starting at 0,0. Each
                            // pass removes the closest remaining point, and ties go to the lower
                            // index. Example: (0,5), (1,0) and (4,0) are ordered as (1,0), (4,0),
                            // (0,5).
                            List<PointF> Sorted = new List<PointF>();
                            PointF SP = new PointF();

                            while (MySSL.Count > 0)
                            {
                                double MinD = double.MaxValue;
                                int MinI = 0;
                                for (int I = 0; I < MySSL.Count; I++)
                                {
                                    PointF MP = MySSL[I];
                                    double DD = (MP.X - SP.X) * (MP.X - SP.X) + (MP.Y - SP.Y) * (MP.Y - SP.Y);
                                    if (DD < MinD)
                                    {
                                        MinD = DD;
                                        MinI = I;
                                    }
                                }
                                SP = MySSL[MinI];
                                Sorted.Add(SP);
                                MySSL.RemoveAt(MinI);
                            }
                            // Repeating the first point closes the contour.
                            Sorted.Add(Sorted[0]);

                            try
                            {
                                using (System.IO.StreamWriter W = new System.IO.StreamWriter("D:\\F2.txt"))
                                {
                                    foreach (PointF P in Sorted)
                                    W.WriteLine(P.X.ToString("0.0##") + " , " + P.Y.ToString("0.0##"));
                                }
                            }
                            catch (System.IO.IOException) { }
                            catch (UnauthorizedAccessException) { }

                            // Builds a program in absolute mode at the current feed velocity: a
                            // rapid move to the first point, then linear moves through every point
                            // including the closing one. It is loaded through RadGC.Open from
                            // memory.
                            System.IO.MemoryStream MS = new System.IO.MemoryStream();
                            System.IO.TextWriter Writer = new System.IO.StreamWriter(MS);
                            Writer.WriteLine("G90");
                            Writer.WriteLine("F" + RadTI.myFeedVelocity);
                            Writer.WriteLine("G0X" + Sorted[0].X.ToString("0.0##") + "Y" + Sorted[0].Y.ToString("0.0##"));

                            foreach (PointF P in Sorted)
                            {
                                Writer.WriteLine("G1X" + P.X.ToString("0.0##") + "Y" + P.Y.ToString("0.0##"));
                            }

                            Writer.WriteLine("G0XY0");
                            // The writer must be flushed before the buffer is read. The buffer can
                            // be larger than the data, so only MS.Length bytes are passed.
                            Writer.Flush();
                            StaticController.RadGC.Open(new System.IO.StreamReader(new System.IO.MemoryStream(MS.GetBuffer(), 0, (int)MS.Length)), 0, int.MaxValue);
                            Writer.Close();
                            MS.Close();
                        }
                        else
                        {
                            System.Windows.Forms.MessageBox.Show("Scan error.  Found points: " + MySSL.Count);
                        }
                    }
                }
                SS_Flag = 0;
                MySSL.Clear();
            }
        }
        /// <summary>
        /// Location is indexed by machine axis index, and the sensor offset turns it back into the
        /// coordinates used by ShapeScanner. A capture is re-armed after every call, whatever
        /// SS_Flag holds.
        /// </summary>
        private void SS_CaptureDone(double[] Location)
        {
            float VELX = RadPC.Velocity[MyShapeScannerXA];
            float VELY = RadPC.Velocity[MyShapeScannerYA];
            float X = (float)(Location[MyShapeScannerXA] + mySG_LaserSensorXOffset);
            float Y = (float)(Location[MyShapeScannerYA] + mySG_LaserSensorYOffset);

            // While scanning, only hits made while moving positively along exactly one axis are
            // kept, which matches the raster passes. Tuning keeps every hit.
            if (SS_Flag == 2)
            {
                if (VELX > 0.0f && VELY == 0)
                    MySSL.Add(new PointF(X, Y));
                else if (VELY > 0f && VELX == 0)
                    MySSL.Add(new PointF(X, Y));
            }
            else if (SS_Flag == 1)
                MySSL.Add(new PointF(X, Y));
            RadPC.Capture(Driver.CaptureFlags.Post, 0);
        }

        /// <summary>
        /// Enabled uses the same machine checks as Frame but allows a running path when the link is
        /// an interrupt. Down jogs the indexed axis to the course end in the direction of Arg's
        /// sign. Up stops the jog if one started, otherwise it advances the block number and
        /// resumes the run.
        /// </summary>
        private void MoveToEnd(Interface.Link Link, Interface.Flag Flag)
        {
            switch (Flag)
            {
                case Interface.Flag.Enabled:
                    if ((RadPC.Status.Control & (Driver.Controls.Online | Driver.Controls.Simulation)) == 0)
                        return;
                    if ((RadPC.Status.Control & (Driver.Controls.Emergency | Driver.Controls.AxesAlarm | Driver.Controls.Hold)) != 0)
                        return;
                    if (myHomeNecessary != 0 && (RadPC.Status.Control & Driver.Controls.HomeDone) == 0)
                        return;
                    if (!Link.Interrupt && (RadPC.Status.Control & Driver.Controls.Running) != 0)
                        return;
                    if ((RadPC.Status.Jog | RadPC.Status.Run | RadPC.Status.LimitN | RadPC.Status.LimitP) != 0)
                        return;
                    Link.Enabled = true;
                    break;
                case Interface.Flag.Down:
                    Link.Command.TempBool = false;
                    if (Link.Index < 0)
                        break;
                    Axis MyAxis = RadPC.Axes[Link.Index];
                    // The target is sign(Arg)·Extream clamped into the course, so Arg 0 targets 0
                    // clamped. Example: Arg 1, MaxCourse 300 and location 120 give a delta of 180.
                    double Delta = Math.Max(Math.Min(Math.Sign(Link.Arg) * Extream, MyAxis.MaxCourse), MyAxis.MinCourse) - MyAxis.Location;
                    // TempBool records whether a jog was started, so that Up knows whether to stop
                    // it.
                    Link.Command.TempBool = Math.Abs(Delta) > MyAxis.Step;
                    if (!Link.Command.TempBool)
                        break;
                    RadPC.Jog(Link.Index, Delta, RadTI.myTraverseVelocity);
                    break;
                case Interface.Flag.Up:
                    if (Link.Command.TempBool)
                    {
                        RadPC.Stop();
                        break;
                    }
                    RadPC.MainPath.BlockNumber++;
                    RadPC.Run();
                    break;
            }
        }
        /// <summary>
        /// Works like MoveToEnd, but the target is 0, so the delta is minus the current location.
        /// </summary>
        private void MoveToZero(Interface.Link Link, Interface.Flag Flag)
        {
            switch (Flag)
            {
                case Interface.Flag.Enabled:
                    if ((RadPC.Status.Control & (Driver.Controls.Online | Driver.Controls.Simulation)) == 0)
                        return;
                    if ((RadPC.Status.Control & (Driver.Controls.Emergency | Driver.Controls.AxesAlarm | Driver.Controls.Hold)) != 0)
                        return;
                    if (myHomeNecessary != 0 && (RadPC.Status.Control & Driver.Controls.HomeDone) == 0)
                        return;
                    if (!Link.Interrupt && (RadPC.Status.Control & Driver.Controls.Running) != 0)
                        return;
                    if ((RadPC.Status.Jog | RadPC.Status.Run | RadPC.Status.LimitN | RadPC.Status.LimitP) != 0)
                        return;
                    Link.Enabled = true;
                    break;
                case Interface.Flag.Down:
                    Link.Command.TempBool = false;
                    if (Link.Index < 0)
                        break;
                    Axis MyAxis = RadPC.Axes[Link.Index];
                    double Delta = -MyAxis.Location;
                    Link.Command.TempBool = Math.Abs(Delta) > MyAxis.Step;
                    if (!Link.Command.TempBool)
                        break;
                    RadPC.Jog(Link.Index, Delta, RadTI.myTraverseVelocity);
                    break;
                case Interface.Flag.Up:
                    if (Link.Command.TempBool)
                    {
                        RadPC.Stop();
                        break;
                    }
                    RadPC.MainPath.BlockNumber++;
                    RadPC.Run();
                    break;
            }
        }

        /// <summary>
        /// Exports the machine registry key as a .reg file. The suggested name is the last segment
        /// of the key path plus a two-digit year, month and day.
        /// </summary>
        private void ExportSetting(Interface.Link Link, Interface.Flag Flag)
        {
            switch (Flag)
            {
                case Interface.Flag.Enabled:
                    if ((RadPC.Status.Control & Driver.Controls.Running) != 0)
                        return;
                    if ((RadPC.Status.Jog | RadPC.Status.Run) != 0)
                        return;
                    Link.Enabled = true;
                    break;
                case Interface.Flag.Down:
                    string MyMachine = MainForm.Machine.ToString();
                    string MyDate = DateTime.Now.Year.ToString().Substring(2) + "-" + DateTime.Now.Month.ToString("00") + "-" + DateTime.Now.Day.ToString("00");

                    System.Windows.Forms.SaveFileDialog SF = new System.Windows.Forms.SaveFileDialog();
                    SF.Filter = "Setting File | *.reg";
                    SF.FileName = MyMachine.Substring(MyMachine.LastIndexOf("\\") + 1) + " " + MyDate + ".reg";
                    if (SF.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        // UnicodeEncoding writes UTF-16, which is the encoding this .reg header is
                        // used with.
                        StreamWriter W = new StreamWriter(SF.FileName, false, new System.Text.UnicodeEncoding());
                        W.WriteLine("Windows Registry Editor Version 5.00");
                        W.WriteLine();
                        WriteLine(MainForm.Machine, W);
                        W.Close();
                    }
                    break;
            }
        }
        /// <summary>
        /// Writes one key as a bracketed header and its values in sorted order, then recurses into
        /// sorted subkeys, depth first. Every value is written as a quoted string from ToString(),
        /// with backslashes and quotes escaped.
        /// </summary>
        private void WriteLine(Microsoft.Win32.RegistryKey Reg, StreamWriter Writer)
        {
            Writer.WriteLine("[" + Reg.Name + "]");

            string[] MyRegValueNames = Reg.GetValueNames();
            Array.Sort(MyRegValueNames);
            foreach (string S in MyRegValueNames)
                Writer.WriteLine("\"" + S.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"=\"" + Reg.GetValue(S).ToString().Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"");
            Writer.WriteLine();

            string[] MySubs = Reg.GetSubKeyNames();
            Array.Sort(MySubs);
            foreach (string S in MySubs)
                WriteLine(Reg.OpenSubKey(S), Writer);
        }

        /// <summary>
        /// Zooms the DXF viewer by the sign of Arg. Zoom is enabled only when a part is loaded.
        /// </summary>
        private void DXFZoom(Interface.Link Link, Interface.Flag Flag)
        {
            switch (Flag)
            {
                case Interface.Flag.Enabled:
                    if (RadTI.DXFViewer.Part == null)
                        return;
                    Link.Enabled = true;
                    break;
                case Interface.Flag.Down:
                    RadTI.DXFViewer.Zoom(Math.Sign(Link.Arg));
                    break;
            }
        }
        /// <summary>
        /// Arg 1 rotates clockwise and Arg -1 counterclockwise; other values do nothing.
        /// </summary>
        private void DXFRotate(Interface.Link Link, Interface.Flag Flag)
        {
            switch (Flag)
            {
                case Interface.Flag.Enabled:
                    if (RadTI.DXFViewer.Part == null)
                        return;
                    Link.Enabled = true;
                    break;
                case Interface.Flag.Down:
                    if (Link.Arg == 1)
                        RadTI.DXFViewer.RotateCW();
                    else if (Link.Arg == -1)
                        RadTI.DXFViewer.RotateCCW();
                    break;
            }
        }
        /// <summary>
        /// The first argument selects the flip: "X" calls FlipVertical and "Y" calls
        /// FlipHorizontal, case-insensitively. With no arguments nothing happens.
        /// </summary>
        private void DXFFlip(Interface.Link Link, Interface.Flag Flag)
        {
            switch (Flag)
            {
                case Interface.Flag.Enabled:
                    if (RadTI.DXFViewer.Part == null)
                        return;
                    Link.Enabled = true;
                    break;
                case Interface.Flag.Down:
                    string MyDir = Link.Args != null ? Link.Args[0].ToUpper() : "";
                    if (MyDir == "X")
                        RadTI.DXFViewer.FlipVertical();
                    else if (MyDir == "Y")
                        RadTI.DXFViewer.FlipHorizontal();
                    break;
            }
        }
        #endregion

    }
}
