// Settings.Designer.cs style user settings: exactly the settings the forms read and write,
// user scope, with defaults the forms can start with.
using System.Configuration;

namespace SCAM.GC.Properties {
    [System.Runtime.CompilerServices.CompilerGenerated()]
    internal sealed partial class Settings : ApplicationSettingsBase {
        private static Settings defaultInstance = ((Settings)(ApplicationSettingsBase.Synchronized(new Settings())));
        public static Settings Default { get { return defaultInstance; } }
        [UserScopedSetting(), DefaultSettingValue("0, 0")]
        public System.Drawing.Point MainFormLocation { get { return ((System.Drawing.Point)(this["MainFormLocation"])); } set { this["MainFormLocation"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("1200, 700")]
        public System.Drawing.Size MainFormSize { get { return ((System.Drawing.Size)(this["MainFormSize"])); } set { this["MainFormSize"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("False")]
        public bool MainFormMaximized { get { return ((bool)(this["MainFormMaximized"])); } set { this["MainFormMaximized"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("540")]
        public int MainSplit { get { return ((int)(this["MainSplit"])); } set { this["MainSplit"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("214")]
        public int LeftSplit { get { return ((int)(this["LeftSplit"])); } set { this["LeftSplit"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("")]
        public string RecentFile { get { return ((string)(this["RecentFile"])); } set { this["RecentFile"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("0")]
        public int Unit { get { return ((int)(this["Unit"])); } set { this["Unit"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("1")]
        public int PreviewStyle { get { return ((int)(this["PreviewStyle"])); } set { this["PreviewStyle"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("3")]
        public int LayoutTextView { get { return ((int)(this["LayoutTextView"])); } set { this["LayoutTextView"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("0")]
        public int LayoutDirection { get { return ((int)(this["LayoutDirection"])); } set { this["LayoutDirection"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("0")]
        public int ArrangeDirection { get { return ((int)(this["ArrangeDirection"])); } set { this["ArrangeDirection"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("0")]
        public int CutDirection { get { return ((int)(this["CutDirection"])); } set { this["CutDirection"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("True")]
        public bool ShapeRotation { get { return ((bool)(this["ShapeRotation"])); } set { this["ShapeRotation"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("False")]
        public bool AutofillDescription { get { return ((bool)(this["AutofillDescription"])); } set { this["AutofillDescription"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("False")]
        public bool Different4SideTrim { get { return ((bool)(this["Different4SideTrim"])); } set { this["Different4SideTrim"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("False")]
        public bool PressureEnabled { get { return ((bool)(this["PressureEnabled"])); } set { this["PressureEnabled"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("False")]
        public bool StockEnabled { get { return ((bool)(this["StockEnabled"])); } set { this["StockEnabled"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("True")]
        public bool OptimizeDXF { get { return ((bool)(this["OptimizeDXF"])); } set { this["OptimizeDXF"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("100")]
        public float CutVelocity { get { return ((float)(this["CutVelocity"])); } set { this["CutVelocity"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("1")]
        public float AntiOverlap { get { return ((float)(this["AntiOverlap"])); } set { this["AntiOverlap"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("5")]
        public float SafeMargin { get { return ((float)(this["SafeMargin"])); } set { this["SafeMargin"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("75")]
        public float CurveFactor { get { return ((float)(this["CurveFactor"])); } set { this["CurveFactor"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("75")]
        public float DXFFactor { get { return ((float)(this["DXFFactor"])); } set { this["DXFFactor"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("50")]
        public float MinPartSize { get { return ((float)(this["MinPartSize"])); } set { this["MinPartSize"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("50")]
        public float MinWasteSize { get { return ((float)(this["MinWasteSize"])); } set { this["MinWasteSize"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("Microsoft Sans Serif, 8.25pt")]
        public System.Drawing.Font LayoutFont { get { return ((System.Drawing.Font)(this["LayoutFont"])); } set { this["LayoutFont"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("")]
        public string PrinterName { get { return ((string)(this["PrinterName"])); } set { this["PrinterName"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("")]
        public string PrinterPaper { get { return ((string)(this["PrinterPaper"])); } set { this["PrinterPaper"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("False")]
        public bool PrinterLandscape { get { return ((bool)(this["PrinterLandscape"])); } set { this["PrinterLandscape"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("50")]
        public int PrinterMarginL { get { return ((int)(this["PrinterMarginL"])); } set { this["PrinterMarginL"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("50")]
        public int PrinterMarginR { get { return ((int)(this["PrinterMarginR"])); } set { this["PrinterMarginR"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("50")]
        public int PrinterMarginT { get { return ((int)(this["PrinterMarginT"])); } set { this["PrinterMarginT"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("50")]
        public int PrinterMarginB { get { return ((int)(this["PrinterMarginB"])); } set { this["PrinterMarginB"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("3000")]
        public float SWidth { get { return ((float)(this["SWidth"])); } set { this["SWidth"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("2000")]
        public float SHeight { get { return ((float)(this["SHeight"])); } set { this["SHeight"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("1")]
        public int SCount { get { return ((int)(this["SCount"])); } set { this["SCount"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("100")]
        public int SPressure { get { return ((int)(this["SPressure"])); } set { this["SPressure"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("0")]
        public int SStock { get { return ((int)(this["SStock"])); } set { this["SStock"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("0")]
        public float SMarginL { get { return ((float)(this["SMarginL"])); } set { this["SMarginL"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("0")]
        public float SMarginR { get { return ((float)(this["SMarginR"])); } set { this["SMarginR"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("0")]
        public float SMarginT { get { return ((float)(this["SMarginT"])); } set { this["SMarginT"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("0")]
        public float SMarginB { get { return ((float)(this["SMarginB"])); } set { this["SMarginB"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("500")]
        public float RWidth { get { return ((float)(this["RWidth"])); } set { this["RWidth"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("400")]
        public float RHeight { get { return ((float)(this["RHeight"])); } set { this["RHeight"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("0")]
        public float RMargin { get { return ((float)(this["RMargin"])); } set { this["RMargin"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("1")]
        public int RCount { get { return ((int)(this["RCount"])); } set { this["RCount"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("300")]
        public float CDiameter { get { return ((float)(this["CDiameter"])); } set { this["CDiameter"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("0")]
        public float CMargin { get { return ((float)(this["CMargin"])); } set { this["CMargin"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("1")]
        public int CCount { get { return ((int)(this["CCount"])); } set { this["CCount"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("500")]
        public float EWidth { get { return ((float)(this["EWidth"])); } set { this["EWidth"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("300")]
        public float EHeight { get { return ((float)(this["EHeight"])); } set { this["EHeight"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("0")]
        public float EMargin { get { return ((float)(this["EMargin"])); } set { this["EMargin"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("1")]
        public int ECount { get { return ((int)(this["ECount"])); } set { this["ECount"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("200")]
        public float PRadius { get { return ((float)(this["PRadius"])); } set { this["PRadius"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("6")]
        public int PSideCount { get { return ((int)(this["PSideCount"])); } set { this["PSideCount"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("0")]
        public float PMargin { get { return ((float)(this["PMargin"])); } set { this["PMargin"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("1")]
        public int PCount { get { return ((int)(this["PCount"])); } set { this["PCount"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("300")]
        public float ARadiusBig { get { return ((float)(this["ARadiusBig"])); } set { this["ARadiusBig"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("100")]
        public float ARadiusSmall { get { return ((float)(this["ARadiusSmall"])); } set { this["ARadiusSmall"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("100")]
        public float AArc { get { return ((float)(this["AArc"])); } set { this["AArc"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("1")]
        public int ACount { get { return ((int)(this["ACount"])); } set { this["ACount"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("0")]
        public float DXFMargin { get { return ((float)(this["DXFMargin"])); } set { this["DXFMargin"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("1")]
        public int DXFCount { get { return ((int)(this["DXFCount"])); } set { this["DXFCount"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("False")]
        public bool DXFScale { get { return ((bool)(this["DXFScale"])); } set { this["DXFScale"] = value; } }
    }
}
