/*
 * Edits the raster image settings held on the static Controller (width, height, step, velocity,
 * chain link and dark background) through a fixed dialog. Load takes a snapshot of the current
 * values and fills the boxes. Each text box writes its parsed value back to Controller on
 * Validating or Enter, and Escape restores the last stored value. OK clamps the values and saves
 * them to the Laser settings, while Cancel puts the snapshot back. Controller must be assigned
 * before the form is shown, because Load reads it straight away.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;

using JalreRio;



using DalleRa;
using MelneNex;
using GalneVia;

namespace CAMPro
{
    public partial class ImageForm : Form
    {
        public ImageForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This is axis 0's limit velocity rounded to three decimals. It caps the velocity in Load,
        /// in VelocityT_Validating and in OptimumVelocity_Click.
        /// </summary>
        private float MaxVelocity; /// maximum allowed velocity of raster vectors 
        private float origWidth, origHeight, origStep, origVelocity; // values when the form opened
        private bool origChain;
        public static Controller Controller = null;
        private void ImageForm_Load(object sender, EventArgs e)
        {
            // The snapshot is taken before any box is filled, because the WidthT_Validating call
            // at the end of Load can overwrite myImgHeight.
            MaxVelocity = System.Convert.ToSingle(Math.Round(Controller.RadPC.MainPath.Axes[0].LimitVelocity, 3));
            origWidth = Controller.myImgWidth;
            origHeight = Controller.myImgHeight;
            origStep = Controller.myImgStep;
            origVelocity = Controller.myImgVelocity;
            origChain = Controller.myImgChain;
            //
            WidthT.Text = Controller.myImgWidth.ToString(DalleRa.Registry.Culture);
            HeightT.Text = Controller.myImgHeight.ToString(DalleRa.Registry.Culture);
            StepT.Text = Controller.myImgStep.ToString(DalleRa.Registry.Culture);
            VelocityT.Text = Math.Min(Controller.myImgVelocity, MaxVelocity).ToString(DalleRa.Registry.Culture);
            Chain.Checked = Controller.myImgChain;
            DarkBackground.Checked = Controller.myImgDarkBackground;
            // This normalises the width text and, when chained, derives the height as width /
            // myImgK. For example, width 100 with K 2 gives height 50. The handler ignores its
            // arguments, so passing nulls is fine.
            WidthT_Validating(null, null);
        }

        /// <summary>
        /// OK reads the Controller values, not the box texts. Moving focus to the button first runs
        /// Validating on the box being edited, so pending typing is still picked up.
        /// </summary>
        private void OK_Click(object sender, EventArgs e)
        {
            // controls
            Controller.myImgWidth = System.Convert.ToSingle(Math.Min(Math.Max(Controller.RadPC.MainPath.MinVelocity, Controller.myImgWidth), Controller.RadPC.MainPath.Axes[0].Course));
            Controller.myImgHeight = System.Convert.ToSingle(Math.Min(Math.Max(Controller.RadPC.MainPath.MinVelocity, Controller.myImgHeight), Controller.RadPC.MainPath.Axes[1].Course));
            Controller.myImgStep = System.Convert.ToSingle(Math.Min(Math.Max(Controller.RadPC.MainPath.MinVelocity, Controller.myImgStep), 10));
            Controller.myImgVelocity = System.Convert.ToSingle(Math.Max(Controller.RadPC.MainPath.MinVelocity, Controller.myImgVelocity));
            Controller.myImgDarkBackground = DarkBackground.Checked;
            //
            Controller.RadTI.Laser.SetValue("DarkBackground", Controller.myImgDarkBackground.ToString());
            // The two flags are stored as text through SetValue, while the four numbers go through
            // Registry.SetFloat.
            Controller.RadTI.Laser.SetValue("ImageChain", Controller.myImgChain.ToString());
            // save new settings to registry 
            Registry.SetFloat(Controller.RadTI.Laser, "ImageWidth", Controller.myImgWidth);
            Registry.SetFloat(Controller.RadTI.Laser, "ImageHeight", Controller.myImgHeight);
            Registry.SetFloat(Controller.RadTI.Laser, "ImageStep", Controller.myImgStep);
            Registry.SetFloat(Controller.RadTI.Laser, "ImageVelocity", Controller.myImgVelocity);
            //
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// If parsing fails, TryParse leaves m at 0, so the box then shows 0 instead of the bad
        /// text.
        /// </summary>
        private void WidthT_Validating(object sender, CancelEventArgs e)
        {
            float m = 0;
            float.TryParse(WidthT.Text, NumberStyles.Float, Registry.Culture, out m);
            Controller.myImgWidth = m;
            WidthT.Text = m.ToString(Registry.Culture);
            if (Controller.myImgChain)
            {
                m = System.Convert.ToSingle(Math.Round(m / Controller.myImgK, 3));
                Controller.myImgHeight = m;
                HeightT.Text = m.ToString(DalleRa.Registry.Culture);
            }
        }
        /// <summary>
        /// This is the inverse of the width rule. For example, height 50 with K 1.5 gives width 75,
        /// rounded to three decimals.
        /// </summary>
        private void HeightT_Validating(object sender, CancelEventArgs e)
        {
            float m = 0;
            float.TryParse(HeightT.Text, NumberStyles.Float, Registry.Culture, out m);
            Controller.myImgHeight = m;
            HeightT.Text = m.ToString(Registry.Culture);
            if (Controller.myImgChain)
            {
                m = System.Convert.ToSingle(Math.Round(m * Controller.myImgK, 3));
                Controller.myImgWidth = m;
                WidthT.Text = m.ToString(DalleRa.Registry.Culture);
            }
        }
        private void StepT_Validating(object sender, CancelEventArgs e)
        {
            float m = 0;
            float.TryParse(StepT.Text, NumberStyles.Float, Registry.Culture, out m);
            Controller.myImgStep = m;
            StepT.Text = m.ToString(Registry.Culture);
        }
        /// <summary>
        /// Only the upper cap is applied here; the MinVelocity floor waits until OK.
        /// </summary>
        private void VelocityT_Validating(object sender, CancelEventArgs e)
        {
            float m = 0;
            float.TryParse(VelocityT.Text, NumberStyles.Float, Registry.Culture, out m);
            m = Math.Min(m, MaxVelocity);
            Controller.myImgVelocity = m;
            VelocityT.Text = m.ToString(DalleRa.Registry.Culture);
        }

        /// <summary>
        /// Toggling the link only stores the flag and does not recompute either dimension until the
        /// next width or height edit.
        /// </summary>
        private void Chain_CheckedChanged(object sender, EventArgs e)
        {
            Controller.myImgChain = Chain.Checked;
        }

        /// <summary>
        /// Enter (13) commits the text the same way Validating does. Esc (27) discards the typing
        /// and shows the stored value again. The same pattern repeats for the other three boxes.
        /// </summary>
        private void WidthT_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)13) // Enter
            {
                WidthT_Validating(null, null);
            }
            if (e.KeyChar == (char)27) // ESC
            {
                WidthT.Text = Controller.myImgWidth.ToString(DalleRa.Registry.Culture);
            }
        }
        private void HeightT_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)13) // Enter
            {
                HeightT_Validating(null, null);
            }
            if (e.KeyChar == (char)27) // ESC
            {
                HeightT.Text = Controller.myImgHeight.ToString(DalleRa.Registry.Culture);
            }
        }
        private void StepT_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)13) // Enter 
            {
                StepT_Validating(null, null);
            }
            if (e.KeyChar == (char)27) // ESC
            {
                StepT.Text = Controller.myImgStep.ToString(DalleRa.Registry.Culture);
            }
        }
        private void VelocityT_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)13) // Enter
            {
                VelocityT_Validating(null, null);
            }
            if (e.KeyChar == (char)27) // ESC
            {
                VelocityT.Text = Controller.myImgVelocity.ToString(DalleRa.Registry.Culture);
            }
        }

        /// <summary>
        /// Cancel restores the snapshot taken in Load. DarkBackground needs no restore because only
        /// OK writes it.
        /// </summary>
        private void Cancel_Click(object sender, EventArgs e)
        {
            Controller.myImgWidth = origWidth;
            Controller.myImgHeight = origHeight;
            Controller.myImgStep = origStep;
            Controller.myImgVelocity = origVelocity;
            Controller.myImgChain = origChain;
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// While the user types, this mirrors the linked height, but only on screen; Controller is
        /// updated later by Validating. The Focused check stops the programmatic HeightT change
        /// from firing HeightT_TextChanged and rewriting the width in turn.
        /// </summary>
        private void WidthT_TextChanged(object sender, EventArgs e)
        {
            float m;
            if (WidthT.Focused && Controller.myImgChain && float.TryParse(WidthT.Text, NumberStyles.Float, Registry.Culture, out m))
                HeightT.Text = System.Convert.ToSingle(Math.Round(m / Controller.myImgK, 3)).ToString(DalleRa.Registry.Culture);
        }
        private void HeightT_TextChanged(object sender, EventArgs e)
        {
            float m;
            if (HeightT.Focused && Controller.myImgChain && float.TryParse(HeightT.Text, NumberStyles.Float, Registry.Culture, out m))
                WidthT.Text = System.Convert.ToSingle(Math.Round(m * Controller.myImgK, 3)).ToString(DalleRa.Registry.Culture);
        }

        /// <summary>
        /// The optimum velocity is sqrt(0.5 × acceleration × width), rounded to three decimals and
        /// capped at MaxVelocity. For example, acceleration 2000 and width 100 give sqrt(100000) ≈
        /// 316.228, which becomes 250 if MaxVelocity is 250.
        /// </summary>
        private void OptimumVelocity_Click(object sender, EventArgs e)
        {
            float v = System.Convert.ToSingle(Math.Sqrt((0.5 * Controller.RadPC.MainPath.Acceleration) * Controller.myImgWidth));
            v = System.Convert.ToSingle(Math.Min(MaxVelocity, Math.Round(v, 3)));
            Controller.myImgVelocity = v;
            VelocityT.Text = v.ToString(DalleRa.Registry.Culture);
        }
    }
}
