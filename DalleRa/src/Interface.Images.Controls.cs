/*
 * Holds the real-time machine settings and the machine-setup logic for the interface, and
 * pre-renders the skinned look of its controls. SetRTCP maps an RTCP kinematic type to axis
 * indices, and the RTCP length setters keep RTCP_R current. AddInterrupt queues pending interrupt
 * codes, and SetInterrupts merges them into the carried-over set and stores a snapshot. SetDXF
 * loads DXF import options and per-color features from the registry. The Generate methods draw
 * rounded-rectangle bitmaps for each visual state, keyed by window handle, and the Set methods
 * later swap the matching cached bitmap in as the control's background.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Microsoft.Win32;
using JalreRio;
using MidaRo;


namespace DalleRa {
  public partial class Interface {
    #region RealTime Properties...
    #region RTScale Properties...
    public bool Tangent { get; set; }
    public double[] AxesCoefficent { get; set; }
    #endregion //RTScale Properties...

    #region RTIJK Properties...
    public bool AbsoluteIJK { get; set; }
    #endregion //RTIJK Properties...
    #endregion //RealTime Properties...

    #region New Controls...
    /// <summary>
    /// Setting the tool length recomputes RTCP_R as tool length plus offset. RTCP_SurfaceDistance
    /// also writes RTCP_R with a different formula, so whichever of these setters runs last decides
    /// RTCP_R.
    /// </summary>
    public double RTCP_ToolLength {
      get {
        return myRTCP_ToolLength;
      }
      set {
        myRTCP_ToolLength = value;
        RTCP_R = myRTCP_ToolLength + myRTCP_ToolLengthOffset;
      }
    }
    public double RTCP_SurfaceDistance {
      get {
        return myRTCP_SurfaceDistance;
      }
      set {
        myRTCP_SurfaceDistance = value;
        // RTCP_R is measured back from RTCP_B_Offset. For example, a B offset of 200 and a surface
        // distance of 50 give an R of 150.
        RTCP_R = RTCP_B_Offset - myRTCP_SurfaceDistance;
      }
    }
    public double RTCP_ToolLengthOffset {
      get {
        return myRTCP_ToolLengthOffset;
      }
      set {
        myRTCP_ToolLengthOffset = value;
        RTCP_R = myRTCP_ToolLength + myRTCP_ToolLengthOffset;
      }
    }

    /// <summary>
    /// Returns false when X, Y or Z is missing, when an axis the type needs is missing, or when the
    /// type is not handled. The type and all indices are reset first, so a failed call leaves RTCP
    /// at None and does not keep the previous setup.
    /// </summary>
    public bool SetRTCP(RTCPTypes Type) {
      RTCP_Type = RTCPTypes.None;
      RTCP_X = RTCP_Y = RTCP_Z = RTCP_A = RTCP_B = RTCP_C = -1;

      RTCP_X = GetAxisIndex("X");
      RTCP_Y = GetAxisIndex("Y");
      RTCP_Z = GetAxisIndex("Z");
      // Every type handled below needs all three linear axes, and -1 from GetAxisIndex is treated
      // as not found.
      if(RTCP_X == -1 || RTCP_Y == -1 || RTCP_Z == -1) return false;

      switch(Type) {
        case RTCPTypes.AC: {
          RTCP_A = GetAxisIndex("A");
          RTCP_C = GetAxisIndex("C");
          if(RTCP_A == -1 || RTCP_C == -1) return false;
          // C counts as limited unless it is rotary with a course of exactly 360. A rotary C with
          // course 360 gives false, and one with course 180 gives true.
          RTCP_CLimited = (!RadPC.Axes[RTCP_C].Rotary || RadPC.Axes[RTCP_C].Course != 360);
          break;
        }
        case RTCPTypes.BC: {
          RTCP_B = GetAxisIndex("B");
          RTCP_C = GetAxisIndex("C");
          if(RTCP_B == -1 || RTCP_C == -1) return false;
          RTCP_CLimited = (!RadPC.Axes[RTCP_C].Rotary || RadPC.Axes[RTCP_C].Course != 360);
          break;
        }
        case RTCPTypes.AB: {
          RTCP_A = GetAxisIndex("A");
          RTCP_B = GetAxisIndex("B");
          // A is checked for -1 before Axes is indexed with it. The upgrade to ARotaryB only takes
          // effect if B is also found, because otherwise the method returns before RTCP_Type is
          // assigned.
          if(RTCP_A != -1 && RadPC.Axes[RTCP_A].Rotary) Type = RTCPTypes.ARotaryB;
          if(RTCP_A == -1 || RTCP_B == -1) return false;
          break;
        }
        case RTCPTypes.A_Only: {
          RTCP_A = GetAxisIndex("A");
          if(RTCP_A == -1) return false;
          break;
        }
        case RTCPTypes.B_Only: {
          // A C axis, when there is one, turns the B head as in BC.
          RTCP_B = GetAxisIndex("B");
          // If C is absent, RTCP_C stays -1, and only B decides whether the setup succeeds.
          RTCP_C = GetAxisIndex("C");
          if(RTCP_B == -1) return false;
          break;
        }
        default: return false;
      }

      // The type is stored only after every check for it has passed.
      RTCP_Type = Type;
      //--- Done ---//
      return true;
    }
    #endregion //New Controls...

    #region Interrupt Functions...
    /// <summary>
    /// Moves the pending interrupts (CInt) into the latched list (LInt) and returns the index of
    /// the new snapshot in Interrupts. Any latched entry whose command matches a pending one is
    /// removed first, so each command appears once in LInt afterwards.
    /// </summary>
    int SetInterrupts() {
      foreach(IntStruct i in CInt) {
        // The loop runs backwards so that RemoveAt does not shift an entry that has not been
        // checked yet.
        for(int t = LInt.Count - 1;t >= 0;t--) {
          if(i.Link.Command == LInt[t].Link.Command)
            LInt.RemoveAt(t);
        }
      }

      // The snapshot is taken before the pending entries are appended, so its first array holds
      // only the carried-over codes and its second holds only the new ones.
      Interrupts.Add(new InterruptsClass(LInt.ToArray(),CInt.ToArray()));
      LInt.AddRange(CInt);
      CInt.Clear();
      return Interrupts.Count - 1; //return this interrupt index//
    }

    /// <summary>
    /// The name is lowercased before the lookup, so matching ignores case for keys stored in
    /// lowercase. Unknown names are ignored, and an existing pending entry with the same command is
    /// replaced, so the last call for a command wins.
    /// </summary>
    public void AddInterrupt(string Name) {
      Name = Name.ToLower();
      Link L;
      if(InterruptCodes.TryGetValue(Name,out L)) {
        for(int i = CInt.Count - 1;i >= 0;i--) {
          if(L.Command == CInt[i].Link.Command)
            CInt.RemoveAt(i);
        }
        CInt.Add(new IntStruct(L));
      }
    }
    /// <summary>
    /// Works like the overload without a value, but the value is stored with the code.
    /// </summary>
    public void AddInterrupt(string Name,double Value) {
      Name = Name.ToLower();
      Link L;
      if(InterruptCodes.TryGetValue(Name,out L)) {
        for(int i = CInt.Count - 1;i >= 0;i--) {
          if(L.Command == CInt[i].Link.Command)
            CInt.RemoveAt(i);
        }
        CInt.Add(new IntStruct(L,Value));
      }
    }
    #endregion //Interrupt Functions...

    #region DXF Functions...
    /// <summary>
    /// Reads the DXF import options from DXFReg, using each current value or literal as the
    /// default.
    /// </summary>
    void SetDXF() {
      RadDXF.StartPoint = MidaRo.Interpreter.StartPoints.None;
      // The start point is chosen by substring tests, not an exact match. The default "bottomleft"
      // contains "left" and "bottom", so it resolves to BottomLeft, the same as "LeftBottom".
      string Val = Registry.GetStr(DXFReg,"StartPoint","bottomleft","FirstPoint,LeftBottom,RightBottom,LeftTop,RightTop,Middle,None").ToLower(Registry.Culture);

      // FirstPoint and Middle are tested before left and right. A value that contains "left" or
      // "right" but neither "top" nor "bottom" keeps the None set above.
      if(Val.Contains("firstpoint")) RadDXF.StartPoint = MidaRo.Interpreter.StartPoints.FirstPoint;
      else if(Val.Contains("middle")) RadDXF.StartPoint = MidaRo.Interpreter.StartPoints.Middle;
      else if(Val.Contains("left")) {
        if(Val.Contains("bottom"))
          RadDXF.StartPoint = MidaRo.Interpreter.StartPoints.BottomLeft;
        else if(Val.Contains("top"))
          RadDXF.StartPoint = MidaRo.Interpreter.StartPoints.TopLeft;
      }
      else if(Val.Contains("right")) {
        if(Val.Contains("top"))
          RadDXF.StartPoint = MidaRo.Interpreter.StartPoints.TopRight;
        else if(Val.Contains("bottom"))
          RadDXF.StartPoint = MidaRo.Interpreter.StartPoints.BottomRight;
      }

      RadDXF.WeldPrecision = Registry.GetDbl(DXFReg,"JointPrecision",RadDXF.WeldPrecision,"0.001~1");
      RadDXF.FlattenPrecision = Registry.GetDbl(DXFReg,"CurvePrecision",RadDXF.FlattenPrecision,"0.001~0.1");

      RadDXF.MultiColor = Registry.GetBool(DXFReg,"MultiColor",false);
      RadDXF.DetectUnit = Registry.GetBool(DXFReg,"DetectUnit",false);

      // Ten color slots are read, so DXFColorName and DXFFeature must each have at least ten
      // entries. CreateSubKey opens the color's subkey if it exists and creates it otherwise.
      for(int i = 0;i < 10;i++) {
        string Color = MidaRo.Interpreter.DXFColorName[i];
        RegistryKey Key = DXFReg.CreateSubKey(Color);

        // Offset is reduced to its sign, so only -1, 0 or 1 is stored. A registry value of 5
        // becomes 1.
        DXFFeatures D = new DXFFeatures() {
          Color = Color,
          FeedFactor = Registry.GetFloat(Key,"FeedFactor",1,"[float+]"),
          Code = Registry.GetStr(Key,"Code",""),

          Traverse = Registry.GetBool(Key,"Traverse",false),
          Enabled = Registry.GetBool(Key,"Enabled",true),

          Offset = Math.Sign(Registry.GetInt(Key,"Offset",0,"[double]"))
        };

        DXFFeature[i] = D;
      }

    }
    #endregion //DXF Functions...

    #region Buttons Functions...
    /// <summary>
    /// Renders eight bitmaps for a tab button and stores each in its own cache under the button's
    /// handle. Four use the button size with a vertical gradient: normal, over, down and disabled.
    /// Four use ActiveSize with a flat fill inside TGP.
    /// </summary>
    void GenerateNewTabImages(Button B,Color BackColor,Color BorderColor,Size ActiveSize,string Text,Image Img) {
      #region Create Border Area...
      GraphicsPath GP = new GraphicsPath();
      int R = CornerRadius;
      int D = 2 * R;
      int X = B.Width - 1;
      int Y = B.Height - 1;

      // The path traces the edges clockwise with quarter arcs at the corners. With width 100,
      // height 30 and R of 5, X is 99, Y is 29 and D is 10, so the top edge runs from (5,0) to
      // (94,0) and the first arc sits in the box (89,0,10,10). Using Width - 1 keeps the right and
      // bottom edges inside the bitmap.
      GP.AddLine(R,0,X - R,0);
      GP.AddArc(X - D,0,D,D,270,90);
      GP.AddLine(X,R,X,Y - R);
      GP.AddArc(X - D,Y - D,D,D,0,90);
      GP.AddLine(X - R,Y,R,Y);
      GP.AddArc(0,Y - D,D,D,90,90);
      GP.AddLine(0,Y - R,0,R);
      GP.AddArc(0,0,D,D,180,90);
      #endregion //Create Border Area...

      #region Normal Image...
      Pen P = new Pen(BorderColor,1);

      // The handle, taken as an int, is the key shared by all the image caches.
      int H = B.Handle.ToInt32();
      ClearExist(H);

      Bitmap BMP;
      Graphics G = SetGraphic(out BMP,B);
      // The gradient runs from BackColor at the top to BackColor shifted by GradiantShift at row
      // Y.
      LinearGradientBrush Br = new LinearGradientBrush(new PointF(0,0),new PointF(0,Y),BackColor,GetShiftedColor(BackColor,GradiantShift));
      G.FillPath(Br,GP);
      DrawImage(G,B,255,Img);
      DrawText(G,B,255,Text);
      G.DrawPath(P,GP);
      // A bottom margin draws a separator line at Height - Margin.Bottom. A height of 30 with a
      // margin of 3 draws it at y 27.
      if(B.Margin.Bottom != 0) G.DrawLine(P,0,(B.Height - B.Margin.Bottom),B.Width,(B.Height - B.Margin.Bottom));
      VS_NormalImages.Add(H,BMP);
      #endregion //Normal Image...

      #region MouseOver Image...
      G = SetGraphic(out BMP,B);
      // Both gradient ends are shifted by MouseOverShift, so the gradient keeps the same spread as
      // the normal image.
      Br = new LinearGradientBrush(new PointF(0,0),new PointF(0,Y),GetShiftedColor(BackColor,MouseOverShift),GetShiftedColor(BackColor,(MouseOverShift + GradiantShift)));
      G.FillPath(Br,GP);
      DrawImage(G,B,255,Img);
      DrawText(G,B,255,Text);
      G.DrawPath(P,GP);
      if(B.Margin.Bottom != 0) G.DrawLine(P,0,(B.Height - B.Margin.Bottom),B.Width,(B.Height - B.Margin.Bottom));
      VS_OverImages.Add(H,BMP);
      #endregion //MouseOver Image...

      #region MouseDown Image...
      G = SetGraphic(out BMP,B);
      Br = new LinearGradientBrush(new PointF(0,0),new PointF(0,Y),GetShiftedColor(BackColor,MouseDownShift),GetShiftedColor(BackColor,(MouseDownShift + GradiantShift)));
      G.FillPath(Br,GP);
      DrawImage(G,B,255,Img);
      DrawText(G,B,255,Text);
      G.DrawPath(P,GP);
      if(B.Margin.Bottom != 0) G.DrawLine(P,0,(B.Height - B.Margin.Bottom),B.Width,(B.Height - B.Margin.Bottom));
      VS_DownImages.Add(H,BMP);
      #endregion //MouseDown Image...

      #region Disabled Image...
      G = SetGraphic(out BMP,B);
      // The fill, image and text of the disabled image use DisabledAlfa. The separator below still
      // uses the fully opaque pen P.
      Color DC = Color.FromArgb(DisabledAlfa,BackColor);
      Br = new LinearGradientBrush(new PointF(0,0),new PointF(0,Y),DC,GetShiftedColor(DC,GradiantShift));
      G.FillPath(Br,GP);
      DrawImage(G,B,DisabledAlfa,Img);
      DrawText(G,B,DisabledAlfa,Text);
      G.DrawPath(new Pen(Color.FromArgb(DisabledAlfa,BorderColor),0),GP);
      if(B.Margin.Bottom != 0) G.DrawLine(P,0,(B.Height - B.Margin.Bottom),B.Width,(B.Height - B.Margin.Bottom));
      VS_DisabledImages.Add(H,BMP);
      #endregion //Disabled Image...

      #region Active Images...
      Brush TB = new Pen(BackColor).Brush;

      // The height is temporarily set to ActiveSize.Height so that image, text and separator
      // layout follow the active size. Offset holds the original height, which is restored at the
      // end.
      int Offset = B.Height;
      B.Height = ActiveSize.Height;
      G = SetGraphic(out BMP,ActiveSize);
      G.FillPath(TB,TGP);
      DrawImage(G,B,255,Img);
      DrawText(G,B,255,Text);
      G.DrawPath(P,TGP);
      if(B.Margin.Bottom != 0) G.DrawLine(P,0,(B.Height - B.Margin.Bottom),B.Width,(B.Height - B.Margin.Bottom));
      VS_ActiveNormalImages.Add(H,BMP);

      G = SetGraphic(out BMP,ActiveSize);
      G.FillPath(TB,TGP);
      DrawImage(G,B,255,Img);
      DrawText(G,B,255,Text);
      G.DrawPath(P,TGP);
      if(B.Margin.Bottom != 0) G.DrawLine(P,0,(B.Height - B.Margin.Bottom),B.Width,(B.Height - B.Margin.Bottom));
      VS_ActiveOverImages.Add(B.Handle.ToInt32(),BMP);

      G = SetGraphic(out BMP,ActiveSize);
      G.FillPath(TB,TGP);
      DrawImage(G,B,255,Img);
      DrawText(G,B,255,Text);
      G.DrawPath(P,TGP);
      if(B.Margin.Bottom != 0) G.DrawLine(P,0,(B.Height - B.Margin.Bottom),B.Width,(B.Height - B.Margin.Bottom));
      VS_ActiveDownImages.Add(H,BMP);

      G = SetGraphic(out BMP,ActiveSize);
      G.FillPath(TB,TGP);
      DrawImage(G,B,DisabledAlfa,Img);
      DrawText(G,B,DisabledAlfa,Text);
      G.DrawPath(P,TGP);
      if(B.Margin.Bottom != 0) G.DrawLine(P,0,(B.Height - B.Margin.Bottom),B.Width,(B.Height - B.Margin.Bottom));
      VS_ActiveDisabledImages.Add(H,BMP);

      B.Height = Offset;
      #endregion //Active Images...
    }
    /// <summary>
    /// State 0 is normal, 1 is over and 2 is down. Tag must hold the tab index as a boxed int,
    /// because the cast fails otherwise. A missing cache entry sets the background to null.
    /// </summary>
    void SetNewTabImage(Button B,int State) {
      if(B == null) return;
      Bitmap Image = null;

      if(B.Enabled) {
        // On the active tab, a State outside 0 to 2 falls through to the second switch, which also
        // has no match, so the background is left unchanged.
        if(myActiveTab.Index == (int)B.Tag) {
          switch(State) {
            case 0: {
              VS_ActiveNormalImages.TryGetValue(B.Handle.ToInt32(),out Image);
              B.BackgroundImage = Image;
              return;
            }
            case 1: {
              VS_ActiveOverImages.TryGetValue(B.Handle.ToInt32(),out Image);
              B.BackgroundImage = Image;
              return;
            }
            case 2: {
              VS_ActiveDownImages.TryGetValue(B.Handle.ToInt32(),out Image);
              B.BackgroundImage = Image;
              return;
            }
          }
        }

        switch(State) {
          case 0: {
            VS_NormalImages.TryGetValue(B.Handle.ToInt32(),out Image);
            B.BackgroundImage = Image;
            return;
          }
          case 1: {
            VS_OverImages.TryGetValue(B.Handle.ToInt32(),out Image);
            B.BackgroundImage = Image;
            return;
          }
          case 2: {
            VS_DownImages.TryGetValue(B.Handle.ToInt32(),out Image);
            B.BackgroundImage = Image;
            return;
          }
        }
      }
      else {
        // Disabled buttons ignore State and show only the disabled or active-disabled image.
        if(myActiveTab.Index == (int)B.Tag) {
          VS_ActiveDisabledImages.TryGetValue(B.Handle.ToInt32(),out Image);
          B.BackgroundImage = Image;
          return;
        }
        VS_DisabledImages.TryGetValue(B.Handle.ToInt32(),out Image);
        B.BackgroundImage = Image;
        return;
      }
    }
    #endregion //Buttons Functions...

    #region TextBox Functions...
    /// <summary>
    /// Text boxes get three cached images (normal, over and disabled) with a flat fill and no image
    /// or text.
    /// </summary>
    void GenerateNewTextBoxImages(Tools.NewTextBox B,Color BackColor,Color BorderColor) {
      #region Create Border Area...
      GraphicsPath GP = new GraphicsPath();
      int R = CornerRadius;
      int D = 2 * R;
      int X = B.Width - 1;
      int Y = B.Height - 1;

      GP.AddLine(R,0,X - R,0);
      GP.AddArc(X - D,0,D,D,270,90);
      GP.AddLine(X,R,X,Y - R);
      GP.AddArc(X - D,Y - D,D,D,0,90);
      GP.AddLine(X - R,Y,R,Y);
      GP.AddArc(0,Y - D,D,D,90,90);
      GP.AddLine(0,Y - R,0,R);
      GP.AddArc(0,0,D,D,180,90);
      #endregion //Create Border Area...

      #region Normal Image...
      Pen P = new Pen(BorderColor,1);

      int H = B.Handle.ToInt32();
      ClearExist(H);

      Bitmap BMP;
      Graphics G = SetGraphic(out BMP,B);
      Brush Br = new Pen(BackColor).Brush;
      G.FillPath(Br,GP);
      G.DrawPath(P,GP);
      VS_NormalImages.Add(H,BMP);
      #endregion //Normal Image...

      #region MouseOver Image...
      G = SetGraphic(out BMP,B);
      Br = new Pen(GetShiftedColor(BackColor,MouseOverShift)).Brush;
      G.FillPath(Br,GP);
      G.DrawPath(P,GP);
      VS_OverImages.Add(H,BMP);
      #endregion //MouseOver Image...

      #region Disabled Image...
      G = SetGraphic(out BMP,B);
      Color DBC = Color.FromArgb(DisabledAlfa,BackColor);
      // DBC is the disabled tint blended onto the control's BackColor as a solid color.
      // SetNewTextBoxImage gives it to the inner text box so that box matches the translucent
      // background image.
      B.DBC = GetOpaqueColor(B.BackColor,DBC);
      Br = new Pen(DBC).Brush;
      G.FillPath(Br,GP);
      // The pen's color is changed only after the normal and over images are drawn, so it affects
      // only the disabled border.
      P.Color = Color.FromArgb(DisabledAlfa,BorderColor);
      G.DrawPath(P,GP);
      VS_DisabledImages.Add(H,BMP);
      #endregion //Disabled Image...
    }
    /// <summary>
    /// Switches both the inner text box color (BC or DBC) and the cached background according to
    /// TB.Enabled. Refresh then repaints the box at once.
    /// </summary>
    void SetNewTextBoxImage(Tools.NewTextBox B) {
      Bitmap Image = null;

      if(B.TB.Enabled) {
        B.TB.BackColor = B.BC;
        VS_NormalImages.TryGetValue(B.Handle.ToInt32(),out Image);
        B.BackgroundImage = Image;
      }
      else {
        B.TB.BackColor = B.DBC;
        VS_DisabledImages.TryGetValue(B.Handle.ToInt32(),out Image);
        B.BackgroundImage = Image;
      }
      B.Refresh();
    }
    #endregion //TextBox Functions...

    #region Label Functions...
    /// <summary>
    /// The label image is assigned straight to BackgroundImage and is not cached by handle.
    /// </summary>
    void GenerateNewLabelImages(NewLabel NL,Color BackColor,Color BorderColor,Image Img) {
      #region Create Border Area...
      GraphicsPath GP = new GraphicsPath();
      int R = CornerRadius;
      int D = 2 * R;
      int X = NL.Width - 1;
      int Y = NL.Height - 1;

      GP.AddLine(R,0,X - R,0);
      GP.AddArc(X - D,0,D,D,270,90);
      GP.AddLine(X,R,X,Y - R);
      GP.AddArc(X - D,Y - D,D,D,0,90);
      GP.AddLine(X - R,Y,R,Y);
      GP.AddArc(0,Y - D,D,D,90,90);
      GP.AddLine(0,Y - R,0,R);
      GP.AddArc(0,0,D,D,180,90);
      #endregion //Create Border Area...

      #region Normal Image...
      Pen P = new Pen(BorderColor,1);

      Graphics G;
      Bitmap BMP;
      G = SetGraphic(out BMP,NL);
      Brush Br = new Pen(BackColor).Brush;
      G.FillPath(Br,GP);
      DrawImage(G,NL,255,Img);
      G.DrawPath(P,GP);
      NL.BackgroundImage = BMP;
      #endregion //Normal Image...
    }

    /// <summary>
    /// Draws normal and disabled images with GetImage(false) and active variants with
    /// GetImage(true). Existing entries for the handle are overwritten instead of added, so this
    /// can run again for the same control.
    /// </summary>
    void GenerateNewSignalImages(NewSignal NS,Color BackColor,Color BorderColor,string Text) {
      #region Create Border Area...
      GraphicsPath GP = new GraphicsPath();
      int R = CornerRadius;
      int D = 2 * R;
      int X = NS.Width - 1;
      int Y = NS.Height - 1;

      GP.AddLine(R,0,X - R,0);
      GP.AddArc(X - D,0,D,D,270,90);
      GP.AddLine(X,R,X,Y - R);
      GP.AddArc(X - D,Y - D,D,D,0,90);
      GP.AddLine(X - R,Y,R,Y);
      GP.AddArc(0,Y - D,D,D,90,90);
      GP.AddLine(0,Y - R,0,R);
      GP.AddArc(0,0,D,D,180,90);
      #endregion //Create Border Area...

      Pen P = new Pen(BorderColor,1);
      Pen PD = new Pen(Color.FromArgb(DisabledAlfa,BorderColor),1);

      int H = NS.Handle.ToInt32();
      Brush B = new Pen(BackColor).Brush;
      Graphics G;
      Bitmap BMP;

      G = SetGraphic(out BMP,NS);
      G.FillPath(B,GP);
      DrawImage(G,NS,255,NS.GetImage(false));
      DrawText(G,NS,255,Text);
      G.DrawPath(P,GP);
      if(VS_NormalImages.ContainsKey(H))
        VS_NormalImages[H] = BMP;
      else VS_NormalImages.Add(H,BMP);

      G = SetGraphic(out BMP,NS);
      G.FillPath(B,GP);
      DrawImage(G,NS,DisabledAlfa,NS.GetImage(false));
      DrawText(G,NS,DisabledAlfa,Text);
      G.DrawPath(PD,GP);
      if(VS_DisabledImages.ContainsKey(H))
        VS_DisabledImages[H] = BMP;
      else VS_DisabledImages.Add(H,BMP);

      G = SetGraphic(out BMP,NS);
      G.FillPath(B,GP);
      DrawImage(G,NS,255,NS.GetImage(true));
      DrawText(G,NS,255,Text);
      G.DrawPath(P,GP);
      if(VS_ActiveNormalImages.ContainsKey(H))
        VS_ActiveNormalImages[H] = BMP;
      else VS_ActiveNormalImages.Add(H,BMP);

      G = SetGraphic(out BMP,NS);
      G.FillPath(B,GP);
      DrawImage(G,NS,DisabledAlfa,NS.GetImage(true));
      DrawText(G,NS,DisabledAlfa,Text);
      G.DrawPath(PD,GP);
      if(VS_ActiveDisabledImages.ContainsKey(H))
        VS_ActiveDisabledImages[H] = BMP;
      else VS_ActiveDisabledImages.Add(H,BMP);
    }
    #endregion //Label Functions...

    #region General Functions...
    /// <summary>
    /// Each channel is the mean rounded down by the shift, and alpha is dropped. R values of 255
    /// and 100 give 177.
    /// </summary>
    public Color GetAvaregeColor(Color Color1,Color Color2) {
      return Color.FromArgb((Color1.R + Color2.R) >> 1,(Color1.G + Color2.G) >> 1,(Color1.B + Color2.B) >> 1);
    }
    /// <summary>
    /// Blends Color over Back using Color's alpha and returns an opaque color. Black at alpha 128
    /// over white gives (255*127 + 0*128)/255 = 127 per channel, with integer division truncating.
    /// </summary>
    public Color GetOpaqueColor(Color Back,Color Color) {
      int CA = Color.A;
      int BA = 255 - CA;
      return Color.FromArgb(((Back.R * BA) + (Color.R * CA)) / 255,
        ((Back.G * BA) + (Color.G * CA)) / 255,
        ((Back.B * BA) + (Color.B * CA)) / 255);
    }
    /// <summary>
    /// Same blend as the previous overload, but Alfa replaces Color.A.
    /// </summary>
    public Color GetOpaqueColor(Color Back,Color Color,int Alfa) {
      int CA = Alfa;
      int BA = 255 - CA;
      return Color.FromArgb(((Back.R * BA) + (Color.R * CA)) / 255,
        ((Back.G * BA) + (Color.G * CA)) / 255,
        ((Back.B * BA) + (Color.B * CA)) / 255);
    }

    /// <summary>
    /// Draws normal and disabled track images with Stages + 1 horizontal tick lines spaced MoveStep
    /// apart. The lines are shifted down by half of BHeight, the block height scaled by ScaleFactor
    /// minus Space.
    /// </summary>
    void GenerateVScrollImages(VerticalScrollBar B,Color BackColor,Color BorderColor) {
      int HalfSpace = Space;
      float BHeight = ScaleFactor * BlockHeight - HalfSpace;
      #region Create Border Area...
      int R = CornerRadius;
      int D = 2 * R;
      int X = B.Width - 1;
      int Y = B.Height - 1;
      GraphicsPath GP = new GraphicsPath();
      GP.AddLine(R,0,X - R,0);
      GP.AddArc(X - D,0,D,D,270,90);
      GP.AddLine(X,R,X,Y - R);
      GP.AddArc(X - D,Y - D,D,D,0,90);
      GP.AddLine(X - R,Y,R,Y);
      GP.AddArc(0,Y - D,D,D,90,90);
      GP.AddLine(0,Y - R,0,R);
      GP.AddArc(0,0,D,D,180,90);
      #endregion //Create Border Area...
      int H = B.Handle.ToInt32();
      ClearExist(H);

      // After doubling, ticks run from x 2*Space to Width - 2 - 2*Space. A width of 20 with a
      // Space of 2 gives X 19, then 14, so the lines run from 4 to 14.
      HalfSpace *= 2;
      X -= HalfSpace + 1;
      //--- Normal Image ---//
      Graphics G;
      Bitmap BMP;
      G = SetGraphic(out BMP,B);
      G.SmoothingMode = SmoothingMode.AntiAlias;
      G.FillPath(new Pen(BackColor).Brush,GP);
      Pen P = new Pen(BorderColor,1);
      G.DrawPath(P,GP);
      G.TranslateTransform(0,BHeight * 0.5f);
      // The border is antialiased, but the tick lines are drawn with default smoothing.
      // Convert.ToInt32 rounds each tick position to the nearest pixel, with ties going to the
      // even value.
      G.SmoothingMode = SmoothingMode.Default;
      for(int i = 0;i <= B.Stages;i++) {
        int Y1 = Convert.ToInt32(i * B.MoveStep);
        G.DrawLine(P,HalfSpace,Y1,X,Y1);
      }
      VS_NormalImages.Add(H,BMP);

      //--- Disabled Image ---//
      G = SetGraphic(out BMP,B);
      G.SmoothingMode = SmoothingMode.AntiAlias;
      Color BC = Color.FromArgb(DisabledAlfa,BackColor);
      G.FillPath(new Pen(BC).Brush,GP);
      // P is reused, so the disabled color is set only after the normal image is finished.
      P.Color = Color.FromArgb(DisabledAlfa,BorderColor);
      G.DrawPath(P,GP);
      G.TranslateTransform(0,BHeight * 0.5f);
      G.SmoothingMode = SmoothingMode.Default;
      for(int i = 0;i <= B.Stages;i++) {
        int Y1 = Convert.ToInt32(i * B.MoveStep);
        G.DrawLine(P,HalfSpace,Y1,X,Y1);
      }
      VS_DisabledImages.Add(H,BMP);
    }
    #endregion //General Functions...

    #region Find Controls...
    /// <summary>
    /// Searches depth first from Platform and returns the first control whose Text equals the given
    /// string exactly, or null if none does.
    /// </summary>
    public Control FindControl(string Text) {
      return FindControl(Platform,Text);
    }

    Control FindControl(Control C,string Text) {
      // A parent is checked before its children, so a match higher in the tree wins.
      if(C.Text == Text) return C;
      if(C.Controls != null) {
        foreach(Control c in C.Controls) {
          Control T = FindControl(c,Text);
          if(T != null) return T;
        }
      }
      return null;
    }
    #endregion //Find Controls...
  }
}
