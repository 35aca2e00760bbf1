/*
 * Exposes the application's saved settings as typed properties for display in a PropertyGrid.
 * Category, DisplayName, Description and DefaultValue control how the grid groups, labels and
 * resets each entry. Every getter reads the shared settings object, and most numeric setters clamp
 * the value before storing it. Enum properties are stored as ints, so the enum numbers below are
 * what is kept in the settings.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

namespace SCAM.GC
{
    public class Property
    {
        /// <summary>
        /// This is the shared default settings instance, so every Property object reads and writes
        /// the same values.
        /// </summary>
        SCAM.GC.Properties.Settings Setting = SCAM.GC.Properties.Settings.Default;

        /// <summary>
        /// Clamped to 1 through 2000, so entering 2500 stores 2000 and entering 0 stores 1.
        /// </summary>
        [Category("Cutting")]
        [DefaultValue(100.0f)]
        [Description("سرعت برش بر حسب میلیمتر بر ثانیه\n1 mm/s ... 2000 mm/s")]
        [DisplayName("Cut Velocity")]
        public float CutVelocity { get { return Setting.CutVelocity; } set { Setting.CutVelocity = Math.Max(Math.Min(value, 2000f), 1f); } }

        /// <summary>
        /// The lower bound is 0.1, so entering 0 or any negative value stores 0.1, and 15 stores
        /// 10.
        /// </summary>
        [Category("Cutting")]
        [DefaultValue(1.0f)]
        [Description("فاصله برای جلوگیری از روی هم قرار گیری خطوط برش بر حسب میلیمتر\n0 mm ... 10 mm")]
        [DisplayName("Anti Overlap")]
        public float AntiOverlap { get { return Setting.AntiOverlap; } set { Setting.AntiOverlap = Math.Max(Math.Min(value, 10f), .1f); } }

        /// <summary>
        /// Clamped to 0 through 100, so -5 stores 0 and 150 stores 100.
        /// </summary>
        [Category("Cutting")]
        [DefaultValue(5.0f)]
        [Description("فاصله ایمنی بر حسب میلیمتر\n0 mm ... 100 mm")]
        [DisplayName("Safe Margin")]
        public float SafeMargin { get { return Setting.SafeMargin; } set { Setting.SafeMargin = Math.Max(Math.Min(value, 100f), 0f); } }

        /// <summary>
        /// The stored int is cast back without any check, so a stored 5 comes back as an undefined
        /// ArrangeDirections value.
        /// </summary>
        [Category("Layout")]
        [DefaultValue(ArrangeDirections.Vertical)]
        [Description("متد چیدمان - بصورت عرضی، طولی و اتوماتیک\nVertical, Horizontal and Auto Direction")]
        [DisplayName("Arrange Direction")]
        public ArrangeDirections ArrangeDirection { get { return (ArrangeDirections)Setting.ArrangeDirection; } set { Setting.ArrangeDirection = (int)value; } }

        /// <summary>
        /// Percent of cut velocity, clamped to 1 through 100. With CutVelocity 100 and 75 here, the
        /// product of the two is 75.
        /// </summary>
        [Category("Cutting")]
        [DefaultValue(75.0f)]
        [Description("ضریب سرعت برای کمان ها بر حسب درصد سرعت برش\n1 % ... 100 %")]
        [DisplayName("Curve Factor")]
        public float CurveFactor { get { return Setting.CurveFactor; } set { Setting.CurveFactor = Math.Max(Math.Min(value, 100f), 1f); } }

        /// <summary>
        /// Clamped to 1 through 100 in the same way as CurveFactor.
        /// </summary>
        [Category("Cutting")]
        [DefaultValue(75.0f)]
        [Description("ضریب سرعت برای فایل های دی ایکس اف بر حسب درصد سرعت برش\n1 % ... 100 %")]
        [DisplayName("DXF Factor")]
        public float DXFFactor { get { return Setting.DXFFactor; } set { Setting.DXFFactor = Math.Max(Math.Min(value, 100f), 1f); } }

        /// <summary>
        /// Boolean settings such as this one are stored unchanged with no clamping.
        /// </summary>
        [Category("Cutting")]
        [DefaultValue(true)]
        [Description("ترتیب خطوط در طرح دی ایکس اف مرتب شده و طرح یکپارچه شود.")]
        [DisplayName("DXF Optimization")]
        public bool DXFOptimization { get { return Setting.OptimizeDXF; } set { Setting.OptimizeDXF = value; } }

        /// <summary>
        /// Clamped to 10 through 3000. DefaultValue only tells the grid which value to show as
        /// unmodified and to restore on reset; it does not set the stored value.
        /// </summary>
        [Category("Layout")]
        [DefaultValue(50.0f)]
        [Description("کوچکتری اندازه قابل قبول بر حسب میلیمتر")]
        [DisplayName("Minimum Part Size")]
        public float MinimumPartSize { get { return Setting.MinPartSize; } set { Setting.MinPartSize = Math.Max(Math.Min(value, 3000f), 10f); } }

        /// <summary>
        /// Clamped to 0 through 500, so unlike MinimumPartSize it can be set to 0.
        /// </summary>
        [Category("Layout")]
        [DefaultValue(50.0f)]
        [Description("کوچکتری اندازه قابل قبول برای ضایعات بر حسب میلیمتر")]
        [DisplayName("Minimum Waste Size")]
        public float MinimumWasteSize { get { return Setting.MinWasteSize; } set { Setting.MinWasteSize = Math.Max(Math.Min(value, 500f), 0f); } }

        [Category("Layout")]
        [DefaultValue(true)]
        [Description("قابلیت چرخش قطعات هنگام چیدمان")]
        [DisplayName("Parts Rotation")]
        public bool PartRotation { get { return Setting.ShapeRotation; } set { Setting.ShapeRotation = value; } }

        /// <summary>
        /// This property has no DefaultValue attribute and no clamping, so the grid has no default
        /// to reset it to.
        /// </summary>
        [Category("Layout")]
        [Description("فونت بکار رفته در نمایش چیدمان")]
        [DisplayName("Layout Font")]
        public Font LayoutFont { get { return Setting.LayoutFont; } set { Setting.LayoutFont = value; } }

        /// <summary>
        /// All equals 3, which is Dimension (1) plus Description (2) by value.
        /// </summary>
        [Category("Layout")]
        [DefaultValue(LayoutTextViews.All)]
        [Description("نمایش ابعاد، توضیحات یا هر دو در نمایش چیدمان ")]
        [DisplayName("Layout Text View")]
        public LayoutTextViews LayoutTextView { get { return (LayoutTextViews)Setting.LayoutTextView; } set { Setting.LayoutTextView = (int)value; } }

        [Category("Layout")]
        [DefaultValue(false)]
        [Description("استفاده از شماره شیت یا قطعه برای توضیحات")]
        [DisplayName("Autofill Description")]
        public bool AutofillDescription { get { return Setting.AutofillDescription; } set { Setting.AutofillDescription = value; } }

        /// <summary>
        /// This flag is only stored here. Sheet itself always keeps four separate margins.
        /// </summary>
        [Category("Layout")]
        [DefaultValue(false)]
        [Description("استفاده از 4 اندازه متفاوت برای تریم شیت ها")]
        [DisplayName("4-Side Trim")]
        public bool Different4SideTrim { get { return Setting.Different4SideTrim; } set { Setting.Different4SideTrim = value; } }

        /// <summary>
        /// The int stored in the settings maps through LayoutDirections, so these members must keep
        /// their numbers.
        /// </summary>
        [Category("Layout")]
        [DefaultValue(LayoutDirections.LeftBottom)]
        [Description("جهت چیدمان")]
        [DisplayName("Layout Direction")]
        public LayoutDirections LayoutDirection { get { return (LayoutDirections)Setting.LayoutDirection; } set { Setting.LayoutDirection = (int)value; } }

        [Category("Cutting")]
        [DefaultValue(false)]
        [Description("پارامتر فشار الماس درنظر گرفته شود")]
        [DisplayName("Pressure Enabled")]
        public bool PressureEnabled { get { return Setting.PressureEnabled; } set { Setting.PressureEnabled = value; } }

        [Category("Cutting")]
        [DefaultValue(false)]
        [Description("پارامتر مخزن جام درنظر گرفته شود")]
        [DisplayName("Stock Enabled")]
        public bool StockEnabled { get { return Setting.StockEnabled; } set { Setting.StockEnabled = value; } }

        /// <summary>
        /// The int is cast straight to CutDirections, so a stored value other than 0, 3, 6, 9 or 12
        /// is not a named member.
        /// </summary>
        [Category("Cutting")]
        [DefaultValue(CutDirections.None)]
        [Description("برش فقط در این جهت انجام شود")]
        [DisplayName("Cut Direction")]
        public CutDirections CutDirection { get { return (CutDirections)Setting.CutDirection; } set { Setting.CutDirection = (int)value; } }

        /// <summary>
        /// Each of these enums is persisted as its int value through the settings, so renumbering a
        /// member changes what the saved settings mean.
        /// </summary>
        public enum LayoutDirections
        {
            LeftBottom = 0,
            LeftTop = 1,
            RightTop = 2,
            RightBottom = 3
        }

        public enum LayoutTextViews
        {
            None = 0,
            Dimension = 1,
            Description = 2,
            All = 3
        }

        public enum ArrangeDirections
        {
            Vertical = 0,
            Horizontal = 1,
            AutoDirection = 2
        }

        public enum CutDirections
        {
            None = 0,
            ToRightUp = 3,
            ToRightDown = 9,
            ToLeftUp = 6,
            ToLeftDown = 12
        }
    }
}
