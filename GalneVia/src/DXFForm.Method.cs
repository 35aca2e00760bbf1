/*
 * Shows a settings dialog whose fields depend on the machine kind named in Controller.Types. It
 * reads their starting values from a registry key and, on OK, parses and clamps them, copies them
 * into static DXFConverter fields and writes them back to the registry. On Load, GetParameter
 * fills the fields for the current kind, then SetObjects places them on a grid of blocks and makes
 * them visible. Both methods test the same kind names in the same first-match order. Layout always
 * goes through SetDisplay, which sizes the form and takes the text box height, then SetBound for
 * each control. With the static NoDialog flag set, Load saves the stored values and closes before
 * the form is ever seen.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using MidaRo;
using System.Globalization;
using DalleRa;

namespace GalneVia
{
    public partial class DXFForm : Form
    {
        /// <summary>
        /// When true, the next Load saves the loaded values and closes at once. OK_Click sets it
        /// back to false, so it covers one showing only.
        /// </summary>
        public static bool NoDialog = false;
        Microsoft.Win32.RegistryKey Machine;
        /// <summary>
        /// Key the fields are read from and written to. GetParameter replaces it with the Sewing
        /// subkey for sewing machines, so SetParameter writes there too.
        /// </summary>
        Microsoft.Win32.RegistryKey Reg;
        /// <summary>
        /// Space is the pixel gap between grid blocks. BW and BH are the block width and height,
        /// already multiplied by ScaleFactor.
        /// </summary>
        float Space;
        float BW;
        float BH;
        float ScaleFactor;
        /// <summary>
        /// Preferred text box height, taken in SetDisplay and used by SetBound to centre text boxes
        /// in their cell.
        /// </summary>
        int PH;
        /// <summary>
        /// Running tab index for SetBound. It starts at 0, so laid-out controls get 1, 2, 3 in call
        /// order.
        /// </summary>
        int TI;

        private void DXFForm_Load(object sender, EventArgs e)
        {
            Machine = MainForm.Machine;
            Reg = Interface.DXFReg;
            ScaleFactor = Interface.ScaleFactor;
            Space = Interface.Space;
            // Block sizes are scaled once here, so GetSize and GetLocation work in pixels; e.g.
            // BlockWidth 40 with ScaleFactor 1.5 gives BW 60.
            BW = Interface.BlockWidth * ScaleFactor;
            BH = Interface.BlockHeight * ScaleFactor;
            Font = Interface.Platform.Font;
            // Every child first gets a tab index above 100 in Controls order. SetBound then gives
            // the controls it lays out 1, 2, 3 and so on, so shown fields come before hidden ones
            // in tab order.
            int Index = 100;
            foreach (Control Child in Controls)
                Child.TabIndex = ++Index;
            // Values are loaded before layout. GetParameter may also replace Reg, which
            // SetParameter later writes to.
            GetParameter();
            SetObjects();

            if (NoDialog)
            {
                // Saves what was just loaded, clamped as SetParameter does, and closes with
                // DialogResult.OK.
                OK_Click(this, null);
                return;
            }

            // The designer starts the form at opacity 0, so it only appears here, after layout.
            // Opacity ranges from 0 to 1, so 100 counts as fully opaque.
            Opacity = 100;
        }

        /// <summary>
        /// Size of W by H blocks minus one Space, so neighbouring controls keep a gap; e.g. BW 60,
        /// Space 4 and W 3 give 176 pixels.
        /// </summary>
        private Size GetSize(float W, float H)
        {
            return new Size(
                Convert.ToInt32(W * BW - Space),
                Convert.ToInt32(H * BH - Space)
                );
        }

        /// <summary>
        /// Pixel corner of the 1-based block at column L, row T, after a 2*Space margin; e.g. Space
        /// 4, BW 60 and L 4 give X = 8 + 180 = 188. Fractional L or T place controls at half rows.
        /// </summary>
        private Point GetLocation(float L, float T)
        {
            return new Point(
                Convert.ToInt32(2 * Space + (L - 1) * BW),
                Convert.ToInt32(2 * Space + (T - 1) * BH)
                );
        }

        /// <summary>
        /// Same width as GetRec but only PH high and centred vertically, so a text box keeps its
        /// natural height; e.g. cell height 26 and PH 22 move it down 2 pixels.
        /// </summary>
        private Rectangle GetTRec(float L, float T, float W, float H, int PH)
        {
            Point P = GetLocation(L, T);
            Size S = GetSize(W, H);
            return new Rectangle(P.X, P.Y + (S.Height - PH) / 2, S.Width, PH);
        }

        private Rectangle GetRec(float L, float T, float W, float H)
        {
            return new Rectangle(GetLocation(L, T), GetSize(W, H));
        }

        private void OK_Click(object sender, EventArgs e)
        {
            // NoDialog is cleared first so the next showing opens normally.
            NoDialog = false;
            SetParameter();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void Text_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Wired in the designer to ZUpT, ZDownT, ZDownStepT and FeedT only. It rewrites the
            // text as the parsed value, at least 0, so text that does not parse becomes 0.
            TextBox TB = (TextBox)sender;
            TB.Text = SetFloat(Math.Max(0, GetFloat(TB.Text)));
        }

        private int GetInt(string Text)
        {
            int Value;
            // Commas become dots before parsing with Registry.Culture. A failed parse leaves Value
            // at 0, and Integer style rejects decimals, so 3000.5 gives 0.
            Int32.TryParse(Text.Replace(",", "."), NumberStyles.Integer, Registry.Culture.NumberFormat, out Value);
            return Value;
        }

        private float GetFloat(string Text)
        {
            float Value;
            // Accepts decimals; when Registry.Culture uses a dot separator, 1,5 and 1.5 both give
            // 1.5. Empty or unparsable text gives 0.
            Single.TryParse(Text.Replace(",", "."), NumberStyles.Float, Registry.Culture.NumberFormat, out Value);
            return Value;
        }

        private string SetFloat(float V)
        {
            // Formats with the same Registry.Culture the parsers use.
            return V.ToString(Registry.Culture.NumberFormat);
        }

        private string SetInt(int V)
        {
            return V.ToString(Registry.Culture.NumberFormat);
        }

        /// <summary>
        /// Sizes the client area to the grid plus a 2*Space margin on each side, matching
        /// GetLocation's offset; e.g. 5 by 8 blocks of 60 by 30 with Space 4 give 312 by 252. It
        /// must run before any text box is placed, since it sets PH.
        /// </summary>
        private void SetDisplay(float Width, float Height)
        {
            Size S = GetSize(Width, Height);
            ClientSize = new Size(S.Width + (int)(4 * Space), S.Height + (int)(4 * Space));
            PH = FeedT.PreferredHeight;
        }

        /// <summary>
        /// Type tests are exact, so a control of a derived type falls to the last branch. Controls
        /// never passed here keep the designer's hidden state.
        /// </summary>
        private void SetBound(object O, float Left, float Top, float Width, float Height, string Text = null)
        {
            Control C = (Control)O;
            C.TabIndex = ++TI;

            if (C.GetType() == typeof(TextBox))
            {
                C.Bounds = GetTRec(Left, Top, Width, Height, PH);
            }
            else if (C.GetType() == typeof(Label))
            {
                // A given Text replaces the designer label text, and either text is passed through
                // Interface.MSG.
                C.Text = Text == null ? Interface.MSG(C.Text) : Interface.MSG(Text);
                C.Bounds = GetRec(Left, Top, Width, Height);
            }
            else if (C.GetType() == typeof(GroupBox))
            {
                C.Text = Interface.MSG(Text);
                Rectangle R = GetRec(Left, Top, Width, Height);
                // Grown 8 pixels on each side so the box frames the rows placed inside it.
                R.Inflate(8, 8);
                C.Bounds = R;
            }
            else
            {
                // Buttons and combo boxes take the whole cell, and their own text is passed
                // through Interface.MSG.
                C.Text = Interface.MSG(C.Text);
                C.Bounds = GetRec(Left, Top, Width, Height);
            }

            C.Visible = true;
        }

        /// <summary>
        /// The first matching kind lays out its fields and returns; glassengraving is tested before
        /// glass and laserpc before laser. Labels sit in columns 1 to 3, fields in 4 and 5, and OK
        /// and Cancel on the last row. If no kind matches, only OK and Cancel show, at their
        /// designer places.
        /// </summary>
        private void SetObjects()
        {
            if (Controller.Types.Contains("simpledrill"))
            {
                SetDisplay(5, 8);
                SetBound(ZUpL, 1, 1, 3, 1);
                SetBound(ZUpT, 4, 1, 2, 1);
                SetBound(ZDownL, 1, 2, 3, 1);
                SetBound(ZDownT, 4, 2, 2, 1);
                SetBound(FeedL, 1, 5, 3, 1);
                SetBound(FeedT, 4, 5, 2, 1);
                SetBound(SpindleL, 1, 6, 3, 1);
                SetBound(SpindleT, 4, 6, 2, 1);
                // Rows 3, 4 and 7 stay empty here.
                SetBound(OK, 1, 8, 2, 1);
                SetBound(Cancel, 4, 8, 2, 1);
                // Set after SetBound, so this text replaces the translated one and is shown as
                // written.
                FeedL.Text = "Feed (mm/Min)";
                return;
            }

            if (Controller.Types.Contains("cloth"))
            {
                SetDisplay(5, 3);
                SetBound(FeedL, 1, 1, 3, 1);
                SetBound(FeedT, 4, 1, 2, 1);
                SetBound(OK, 1, 3, 2, 1);
                SetBound(Cancel, 4, 3, 2, 1);
                return;
            }

            if (Controller.Types.Contains("stoneprofile"))
            {
                SetDisplay(5, 8);
                SetBound(ZUpL, 1, 1, 3, 1);
                SetBound(ZUpT, 4, 1, 2, 1);
                SetBound(StepL, 1, 2, 3, 1);
                SetBound(StepT, 4, 2, 2, 1);
                SetBound(LengthL, 1, 3, 3, 1);
                SetBound(LengthT, 4, 3, 2, 1);
                SetBound(ThicknessL, 1, 4, 3, 1);
                SetBound(ThicknessT, 4, 4, 2, 1);
                SetBound(FeedL, 1, 5, 3, 1);
                SetBound(FeedT, 4, 5, 2, 1);
                SetBound(SpindleL, 1, 6, 3, 1);
                SetBound(SpindleT, 4, 6, 2, 1);
                SetBound(OK, 1, 8, 2, 1);
                SetBound(Cancel, 4, 8, 2, 1);
                return;
            }

            if (Controller.Types.Contains("glassengraving"))
            {
                SetDisplay(5, 10);
                // The Stoning box spans rows 1 to 4.5 and holds three half-row-offset lines, with
                // labels four blocks wide and fields one.
                SetBound(G1, 1, 1, 5, 3.5f, "Stoning");
                SetBound(T1L, 1, 1.5f, 4, 1, "Tool");
                SetBound(T1T, 5, 1.5f, 1, 1);
                SetBound(SpindleL, 1, 2.5f, 4, 1, "Spindle Speed(rpm)");
                SetBound(SpindleT, 5, 2.5f, 1, 1);
                SetBound(FeedL, 1, 3.5f, 4, 1, "Feed(mm/s)");
                SetBound(FeedT, 5, 3.5f, 1, 1);
                SetBound(G2, 1, 5, 5, 3.5f, "Polishing");
                SetBound(T2L, 1, 5.5f, 4, 1, "Tool");
                SetBound(T2T, 5, 5.5f, 1, 1);
                SetBound(SpindleL2, 1, 6.5f, 4, 1, "Spindle Speed(rpm)");
                SetBound(SpindleT2, 5, 6.5f, 1, 1);
                SetBound(FeedL2, 1, 7.5f, 4, 1, "Feed(mm/s)");
                SetBound(FeedT2, 5, 7.5f, 1, 1);
                SetBound(ZDownL, 1, 8.5f, 4, 1);
                SetBound(ZDownT, 5, 8.5f, 1, 1);
                SetBound(OK, 1, 10, 2, 1);
                SetBound(Cancel, 4, 10, 2, 1);
                return;
            }

            if (Controller.Types.Contains("bead"))
            {
                // These texts are set before SetBound, so they still pass through Interface.MSG.
                LengthL.Text = "Drilling Depth (mm)";
                FeedL2.Text = "Drilling Feed (mm/s)";
                ThicknessL.Text = "Blade Thickness (mm)";
                StepL.Text = "Step";
                SetDisplay(5, 8);
                SetBound(FeedL, 1, 1, 3, 1);
                SetBound(FeedT, 4, 1, 2, 1);
                SetBound(SpindleL, 1, 2, 3, 1);
                SetBound(SpindleT, 4, 2, 2, 1);
                SetBound(LengthL, 1, 3, 3, 1);
                SetBound(LengthT, 4, 3, 2, 1);
                SetBound(FeedL2, 1, 4, 3, 1);
                SetBound(FeedT2, 4, 4, 2, 1);
                SetBound(ThicknessL, 1, 5, 3, 1);
                SetBound(ThicknessT, 4, 5, 2, 1);
                SetBound(StepL, 1, 6, 3, 1);
                SetBound(StepT, 4, 6, 2, 1);
                SetBound(OK, 1, 8, 2, 1);
                SetBound(Cancel, 4, 8, 2, 1);
                return;
            }

            if (Controller.Types.Contains("router"))
            {
                SetDisplay(5, 8);
                SetBound(ZUpL, 1, 1, 3, 1);
                SetBound(ZUpT, 4, 1, 2, 1);
                SetBound(ZDownL, 1, 2, 3, 1);
                SetBound(ZDownT, 4, 2, 2, 1);
                SetBound(ZDownStepL, 1, 3, 3, 1);
                SetBound(ZDownStepT, 4, 3, 2, 1);
                SetBound(OffsetL, 1, 4, 3, 1);
                SetBound(OffsetT, 4, 4, 2, 1);
                SetBound(FeedL, 1, 5, 3, 1);
                SetBound(FeedT, 4, 5, 2, 1);
                SetBound(SpindleL, 1, 6, 3, 1);
                SetBound(SpindleT, 4, 6, 2, 1);
                SetBound(OK, 1, 8, 2, 1);
                SetBound(Cancel, 4, 8, 2, 1);
                return;
            }

            if (Controller.Types.Contains("spider"))
            {
                // With PZIndex 0 or more, a Z Up row is added on a 5 by 4 grid; otherwise only
                // Feed is shown.
                if (Controller.StaticController.RadTI.PZIndex >= 0)
                {
                    SetDisplay(5, 4);
                    SetBound(ZUpL, 1, 1, 3, 1);
                    SetBound(ZUpT, 4, 1, 2, 1);
                    SetBound(FeedL, 1, 2, 3, 1);
                    SetBound(FeedT, 4, 2, 2, 1);
                    SetBound(OK, 1, 4, 2, 1);
                    SetBound(Cancel, 4, 4, 2, 1);
                    return;
                }

                SetDisplay(5, 3);
                SetBound(FeedL, 1, 1, 3, 1);
                SetBound(FeedT, 4, 1, 2, 1);
                SetBound(OK, 1, 3, 2, 1);
                SetBound(Cancel, 4, 3, 2, 1);
                return;
            }

            if (Controller.Types.Contains("cutter") || Controller.Types.Contains("plasma"))
            {
                if (Controller.StaticController.RadTI.PZIndex >= 0)
                {
                    SetDisplay(5, 7);
                    SetBound(ZUpL, 1, 1, 3, 1);
                    SetBound(ZUpT, 4, 1, 2, 1);
                    SetBound(ZDownL, 1, 2, 3, 1);
                    SetBound(ZDownT, 4, 2, 2, 1);
                    // Feed sits on row 4 after the two Z rows, so rows 3, 5 and 6 are left empty.
                    SetBound(FeedL, 1, 4, 3, 1);
                    SetBound(FeedT, 4, 4, 2, 1);
                    SetBound(OK, 1, 7, 2, 1);
                    SetBound(Cancel, 4, 7, 2, 1);
                    return;
                }

                SetDisplay(5, 3);
                SetBound(FeedL, 1, 1, 3, 1);
                SetBound(FeedT, 4, 1, 2, 1);
                SetBound(OK, 1, 3, 2, 1);
                SetBound(Cancel, 4, 3, 2, 1);
                return;
            }

            if (Controller.Types.Contains("welder"))
            {
                SetDisplay(5, 3);
                SetBound(FeedL, 1, 1, 3, 1);
                SetBound(FeedT, 4, 1, 2, 1);
                SetBound(OK, 1, 3, 2, 1);
                SetBound(Cancel, 4, 3, 2, 1);
                return;
            }

            if (Controller.Types.Contains("glass"))
            {
                SetDisplay(5, 3);
                SetBound(FeedL, 1, 1, 3, 1);
                SetBound(FeedT, 4, 1, 2, 1);
                SetBound(OK, 1, 3, 2, 1);
                SetBound(Cancel, 4, 3, 2, 1);
                return;
            }

            if (Controller.Types.Contains("hotwire"))
            {
                SetDisplay(5, 3);
                SetBound(FeedL, 1, 1, 3, 1);
                SetBound(FeedT, 4, 1, 2, 1);
                SetBound(OK, 1, 3, 2, 1);
                SetBound(Cancel, 4, 3, 2, 1);
                return;
            }

            if (Controller.Types.Contains("laserpc"))
            {
                SetDisplay(5, 8);
                SetBound(FeedL, 1, 1, 3, 1);
                SetBound(FeedT, 4, 1, 2, 1);
                SetBound(WidthL, 1, 2, 3, 1);
                SetBound(WidthT, 4, 2, 2, 1);
                SetBound(HeightL, 1, 3, 3, 1);
                SetBound(HeightT, 4, 3, 2, 1);
                SetBound(DistanceL, 1, 4, 3, 1);
                SetBound(DistanceT, 4, 4, 2, 1);
                SetBound(ZUpL, 1, 5, 3, 1);
                SetBound(ZUpT, 4, 5, 2, 1);
                SetBound(RadiusL, 1, 6, 3, 1);
                SetBound(RadiusT, 4, 6, 2, 1);
                SetBound(OK, 1, 8, 2, 1);
                SetBound(Cancel, 4, 8, 2, 1);
                return;
            }

            if (Controller.Types.Contains("laser"))
            {
                SetDisplay(5, 3);
                SetBound(FeedL, 1, 1, 3, 1);
                SetBound(FeedT, 4, 1, 2, 1);
                SetBound(OK, 1, 3, 2, 1);
                SetBound(Cancel, 4, 3, 2, 1);
                return;
            }

            if (Controller.Types.Contains("punch") || Controller.Types.Contains("injector"))
            {
                SetDisplay(5, 3);
                SetBound(FeedL, 1, 1, 3, 1);
                SetBound(FeedT, 4, 1, 2, 1);
                SetBound(OK, 1, 3, 2, 1);
                SetBound(Cancel, 4, 3, 2, 1);
                return;
            }

            if (Controller.Types.Contains("sewing"))
            {
                SetDisplay(5, 4);
                // Sewing uses drop-down choices, saved as their item text rather than as numbers.
                SetBound(FeedComboL, 1, 1, 3, 1);
                SetBound(FeedCombo, 4, 1, 2, 1);
                SetBound(GapComboL, 1, 2, 2, 1);
                SetBound(GapCombo, 4, 2, 2, 1);
                SetBound(OK, 1, 4, 2, 1);
                SetBound(Cancel, 4, 4, 2, 1);
                return;
            }
        }

        /// <summary>
        /// Fills the fields for the current kind from Reg. The numbers passed with each key differ
        /// by kind; e.g. Spindle is passed 18000 for drills and routers, while glass engraving's
        /// Spindle1 is passed 3000.
        /// </summary>
        private void GetParameter()
        {
            // Read once; in router mode it blanks and disables the step and offset fields.
            bool Tangent = Controller.StaticController.RadTI.Tangent;

            // Read for every kind. Later branches may overwrite FeedT from another key or with
            // another number, e.g. Feed1 for glassengraving, 1000 for stoneprofile or 4 for bead.
            FeedT.Text = SetFloat(Registry.GetFloat(Reg, "Feed", 20));

            if (Controller.Types.Contains("simpledrill"))
            {
                ZUpT.Text = SetFloat(Registry.GetFloat(Reg, "Up", 10));
                ZDownT.Text = SetFloat(Registry.GetFloat(Reg, "Down", 20));
                SpindleT.Text = SetFloat(Registry.GetFloat(Reg, "Spindle", 18000));
                return;
            }

            if (Controller.Types.Contains("stoneprofile"))
            {
                ZUpT.Text = SetFloat(Registry.GetFloat(Reg, "Up", 20));
                StepT.Text = SetFloat(Registry.GetFloat(Reg, "Step", 2));
                LengthT.Text = SetFloat(Registry.GetFloat(Reg, "Length", 1000));
                ThicknessT.Text = SetFloat(Registry.GetFloat(Reg, "SawThickness", 0));
                FeedT.Text = SetFloat(Registry.GetFloat(Reg, "Feed", 1000));
                SpindleT.Text = SetFloat(Registry.GetFloat(Reg, "Spindle", 18000));
                return;
            }

            if (Controller.Types.Contains("glassengraving"))
            {
                T1T.Text = SetFloat(Registry.GetFloat(Reg, "Tool1", 1));
                SpindleT.Text = SetFloat(Registry.GetFloat(Reg, "Spindle1", 3000));
                FeedT.Text = SetFloat(Registry.GetFloat(Reg, "Feed1", 20));
                T2T.Text = SetFloat(Registry.GetFloat(Reg, "Tool2", 2));
                SpindleT2.Text = SetFloat(Registry.GetFloat(Reg, "Spindle2", 3000));
                FeedT2.Text = SetFloat(Registry.GetFloat(Reg, "Feed2", 20));
                ZDownT.Text = SetFloat(Registry.GetFloat(Reg, "Down", 4));
                return;
            }

            if (Controller.Types.Contains("bead"))
            {
                // Bead uses its own key names, such as SpindleSpeed and DrillingFeed, and reads
                // Step as a whole number.
                SpindleT.Text = SetFloat(Registry.GetFloat(Reg, "SpindleSpeed", 3000));
                FeedT.Text = SetFloat(Registry.GetFloat(Reg, "Feed", 4));
                FeedT2.Text = SetFloat(Registry.GetFloat(Reg, "DrillingFeed", 5));
                LengthT.Text = SetFloat(Registry.GetFloat(Reg, "HoleLength", 10));
                ThicknessT.Text = SetFloat(Registry.GetFloat(Reg, "Thickness", 1));
                StepT.Text = SetInt(Registry.GetInt(Reg, "Step", 1));
                return;
            }

            if (Controller.Types.Contains("router"))
            {
                ZUpT.Text = SetFloat(Registry.GetFloat(Reg, "Up", 5));
                ZDownT.Text = SetFloat(Registry.GetFloat(Reg, "Down", 10));
                // With Tangent set, the step and offset fields are left empty and disabled.
                // SetParameter then reads both as 0, so the step becomes the full depth and Offset
                // is saved as 0.
                ZDownStepT.Text = Tangent ? "" : SetFloat(Registry.GetFloat(Reg, "DownStep", 5));
                ZDownStepT.Enabled = !Tangent;
                OffsetT.Text = Tangent ? "" : SetFloat(Registry.GetFloat(Reg, "Offset", 0));
                OffsetT.Enabled = !Tangent;
                SpindleT.Text = SetFloat(Registry.GetFloat(Reg, "Spindle", 18000));
                return;
            }

            // Cutters and glass machines without Z, the kinds matched by the empty branches
            // below, and kinds not tested here keep only the Feed read above.
            if (Controller.Types.Contains("cutter") || Controller.Types.Contains("plasma"))
            {
                // With PZIndex 0 or more the two Z values are read too.
                if (Controller.StaticController.RadTI.PZIndex >= 0)
                {
                    ZUpT.Text = SetFloat(Registry.GetFloat(Reg, "Up", 5));
                    ZDownT.Text = SetFloat(Registry.GetFloat(Reg, "Down", 10));
                    return;
                }
            }
            else
                if (Controller.Types.Contains("glass") || Controller.Types.Contains("hotwire"))
            {
                if (Controller.Types.Contains("glass") && Controller.StaticController.RadTI.PZIndex >= 0)
                {
                    // The converter holds ZDown as a negative number, so it is negated to give the
                    // positive depth that the field and registry hold.
                    ZUpT.Text = SetFloat(Registry.GetFloat(Reg, "Up", DXFConverter.ZUp));
                    ZDownT.Text = SetFloat(Registry.GetFloat(Reg, "Down", -DXFConverter.ZDown));
                }
            }
            else
                if (Controller.Types.Contains("laserpc"))
            {
                ZUpT.Text = SetFloat(Registry.GetFloat(Reg, "SafeZ", 6));
                WidthT.Text = SetFloat(Registry.GetFloat(Reg, "Width", 100));
                HeightT.Text = SetFloat(Registry.GetFloat(Reg, "Height", 60));
                DistanceT.Text = SetFloat(Registry.GetFloat(Reg, "Distance", 4));
                RadiusT.Text = SetFloat(Registry.GetFloat(Reg, "Radius", 2));
                return;
            }
            else
                if (Controller.Types.Contains("laser"))
            {
            }
            else
                if (Controller.Types.Contains("sewing"))
            {
                // Sewing settings are kept in their own Sewing subkey under the machine key. Reg
                // is replaced so that SetParameter writes there as well.
                Reg = MainForm.Machine.CreateSubKey("Sewing");
                // Values are stored as the combo item text, e.g. Normal or Medium.
                FeedCombo.Text = Registry.GetStr(Reg, "Feed", "Normal");
                GapCombo.Text = Registry.GetStr(Reg, "Gap", "Medium");
                return;
            }
        }

        /// <summary>
        /// Copies the fields into DXFConverter and saves them. Every numeric field is clamped to at
        /// least 0 except Offset, which may be negative. Kinds not matched here, such as spider and
        /// welder, change neither the converter nor the registry.
        /// </summary>
        private void SetParameter()
        {
            if (Controller.Types.Contains("simpledrill"))
            {
                DXFConverter.Feed = Math.Max(0, GetFloat(FeedT.Text));
                Reg.SetValue("Feed", SetFloat(DXFConverter.Feed));
                Reg.SetValue("Up", SetFloat(DXFConverter.ZUp = Math.Max(0, GetFloat(ZUpT.Text))));
                // ZDown is stored negated in the converter but saved positive: text 12 gives ZDown
                // -12 and writes 12, and text -3 is first clamped to 0.
                Reg.SetValue("Down", SetFloat(-(DXFConverter.ZDown = -Math.Max(0, GetFloat(ZDownT.Text)))));
                // Spindle is parsed as an integer, so an entry such as 18000.5 becomes 0.
                Reg.SetValue("Spindle", SetInt(DXFConverter.SpindleSpeed = Math.Max(0, GetInt(SpindleT.Text))));
                return;
            }

            if (Controller.Types.Contains("stoneprofile"))
            {
                DXFConverter.Feed = Math.Max(0, GetFloat(FeedT.Text));
                Reg.SetValue("Feed", SetFloat(DXFConverter.Feed));
                Reg.SetValue("Up", SetFloat(DXFConverter.ZUp = Math.Max(0, GetFloat(ZUpT.Text))));
                Reg.SetValue("Step", SetFloat(DXFConverter.Step = Math.Max(0, GetFloat(StepT.Text))));
                Reg.SetValue("Length", SetFloat(DXFConverter.Length = Math.Max(0, GetFloat(LengthT.Text))));
                Reg.SetValue("SawThickness", SetFloat(DXFConverter.Thickness = Math.Max(0, GetFloat(ThicknessT.Text))));
                Reg.SetValue("Spindle", SetInt(DXFConverter.SpindleSpeed = Math.Max(0, GetInt(SpindleT.Text))));
                return;
            }

            if (Controller.Types.Contains("glassengraving"))
            {
                Reg.SetValue("Tool1", SetInt(DXFConverter.GE_T1 = Math.Max(0, GetInt(T1T.Text))));
                Reg.SetValue("Spindle1", SetInt(DXFConverter.SpindleSpeed = Math.Max(0, GetInt(SpindleT.Text))));
                Reg.SetValue("Feed1", SetFloat(DXFConverter.Feed = Math.Max(0, GetFloat(FeedT.Text))));
                Reg.SetValue("Tool2", SetInt(DXFConverter.GE_T2 = Math.Max(0, GetInt(T2T.Text))));
                Reg.SetValue("Spindle2", SetInt(DXFConverter.SpindleSpeed2 = Math.Max(0, GetInt(SpindleT2.Text))));
                Reg.SetValue("Feed2", SetFloat(DXFConverter.Feed2 = Math.Max(0, GetFloat(FeedT2.Text))));
                // Unlike the other kinds, the glass engraving depth goes into DXFConverter.ZDown
                // as a positive number; e.g. 4 stays 4.
                Reg.SetValue("Down", SetFloat(DXFConverter.ZDown = Math.Max(0, GetFloat(ZDownT.Text))));
                return;
            }

            if (Controller.Types.Contains("bead"))
            {
                Reg.SetValue("SpindleSpeed", SetInt(DXFConverter.SpindleSpeed = Math.Max(0, GetInt(SpindleT.Text))));
                Reg.SetValue("Feed", SetFloat(DXFConverter.Feed = Math.Max(0, GetFloat(FeedT.Text))));
                Reg.SetValue("DrillingFeed", SetFloat(DXFConverter.Feed2 = Math.Max(0, GetFloat(FeedT2.Text))));
                Reg.SetValue("HoleLength", SetFloat(DXFConverter.Length = Math.Max(0, GetFloat(LengthT.Text))));
                Reg.SetValue("Thickness", SetFloat(DXFConverter.Thickness = Math.Max(0, GetFloat(ThicknessT.Text))));
                // Step has a minimum of 1 here, so an empty or zero field saves 1.
                Reg.SetValue("Step", SetFloat(DXFConverter.Step = Math.Max(1, GetFloat(StepT.Text))));
                return;
            }

            if (Controller.Types.Contains("router"))
            {
                Reg.SetValue("Feed", SetFloat(DXFConverter.Feed = Math.Max(0, GetFloat(FeedT.Text))));
                Reg.SetValue("Up", SetFloat(DXFConverter.ZUp = Math.Max(0, GetFloat(ZUpT.Text))));
                Reg.SetValue("Down", SetFloat(-(DXFConverter.ZDown = -Math.Max(0, GetFloat(ZDownT.Text)))));
                // The step is kept negative like ZDown. A step of 0, including an empty field in
                // tangent mode, is replaced by the full depth; e.g. Down 10 with Step empty gives
                // ZDownStep -10 and saves DownStep 10.
                DXFConverter.ZDownStep = -Math.Max(0, GetFloat(ZDownStepT.Text));
                if (DXFConverter.ZDownStep == 0)
                    DXFConverter.ZDownStep = DXFConverter.ZDown;
                Reg.SetValue("DownStep", SetFloat(-DXFConverter.ZDownStep));
                Reg.SetValue("Offset", SetFloat(DXFConverter.Offset = GetFloat(OffsetT.Text)));
                Reg.SetValue("Spindle", SetInt(DXFConverter.SpindleSpeed = Math.Max(0, GetInt(SpindleT.Text))));
                return;
            }

            if (Controller.Types.Contains("cutter") || Controller.Types.Contains("plasma"))
            {
                Reg.SetValue("Feed", SetFloat(DXFConverter.Feed = Math.Max(0, GetFloat(FeedT.Text))));
                // Without PZIndex 0 or more, only Feed is saved, and none of the later else
                // branches run.
                if (Controller.StaticController.RadTI.PZIndex >= 0)
                {
                    Reg.SetValue("Up", SetFloat(DXFConverter.ZUp = Math.Max(0, GetFloat(ZUpT.Text))));
                    Reg.SetValue("Down", SetFloat(-(DXFConverter.ZDown = -Math.Max(0, GetFloat(ZDownT.Text)))));
                    return;
                }
            }
            else
                if (Controller.Types.Contains("glass"))
            {
                // Reached only for glass kinds that are not cutter or plasma. The glassengraving
                // kind has already returned above.
                Reg.SetValue("Feed", SetFloat(DXFConverter.Feed = Math.Max(0, GetFloat(FeedT.Text))));
                if (Controller.StaticController.RadTI.PZIndex >= 0)
                {
                    Reg.SetValue("Up", SetFloat(DXFConverter.ZUp = Math.Max(0, GetFloat(ZUpT.Text))));
                    Reg.SetValue("Down", SetFloat(-(DXFConverter.ZDown = -Math.Max(0, GetFloat(ZDownT.Text)))));
                    return;
                }
            }
            else
                if (Controller.Types.Contains("hotwire") || Controller.Types.Contains("cloth"))
            {
                // Cloth is saved here with hotwire, although GetParameter has no cloth branch and
                // only fills the Feed read at its start.
                Reg.SetValue("Feed", SetFloat(DXFConverter.Feed = Math.Max(0, GetFloat(FeedT.Text))));
                return;
            }
            else
                if (Controller.Types.Contains("laserpc"))
            {
                Reg.SetValue("Feed", SetFloat(DXFConverter.Feed = Math.Max(0, GetFloat(FeedT.Text))));
                DXFConverter.PCL_Width = Math.Max(0, GetFloat(WidthT.Text));
                // Each value goes into the converter first, and the saved text is formatted from
                // the converter's copy, cast to float for SetFloat.
                Reg.SetValue("Width", SetFloat((float)DXFConverter.PCL_Width));
                DXFConverter.PCL_Height = Math.Max(0, GetFloat(HeightT.Text));
                Reg.SetValue("Height", SetFloat((float)DXFConverter.PCL_Height));
                DXFConverter.ZDistance = Math.Max(0, GetFloat(DistanceT.Text));
                Reg.SetValue("Distance", SetFloat((float)DXFConverter.ZDistance));
                // SafeZ is shown in ZUpT and written back to ZUp, matching the Z Up row that
                // SetObjects places for laserpc.
                Reg.SetValue("SafeZ", SetFloat(DXFConverter.ZUp = Math.Max(0, GetFloat(ZUpT.Text))));
                DXFConverter.PCL_Radius = Math.Max(0, GetFloat(RadiusT.Text));
                Reg.SetValue("Radius", SetFloat((float)DXFConverter.PCL_Radius));
                return;
            }
            else
                if (Controller.Types.Contains("laser"))
            {
                Reg.SetValue("Feed", SetFloat(DXFConverter.Feed = Math.Max(0, GetFloat(FeedT.Text))));
                return;
            }
            else
                if (Controller.Types.Contains("punch") || Controller.Types.Contains("injector"))
            {
                Reg.SetValue("Feed", SetFloat(DXFConverter.Feed = Math.Max(0, GetFloat(FeedT.Text))));
                return;
            }
            else
                if (Controller.Types.Contains("sewing"))
            {
                // Combo text is saved as is, without parsing, and nothing is copied into
                // DXFConverter.
                Reg.SetValue("Feed", FeedCombo.Text);
                Reg.SetValue("Gap", GapCombo.Text);
                return;
            }
        }
    }
}
