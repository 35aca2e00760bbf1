// Settings.Designer.cs style user settings: exactly the settings the forms read and write,
// user scope, with defaults the forms can start with.
using System.Configuration;

namespace SCAM.SC.Properties {
    [System.Runtime.CompilerServices.CompilerGenerated()]
    internal sealed partial class Settings : ApplicationSettingsBase {
        private static Settings defaultInstance = ((Settings)(ApplicationSettingsBase.Synchronized(new Settings())));
        public static Settings Default { get { return defaultInstance; } }
        [UserScopedSetting(), DefaultSettingValue("0, 0")]
        public System.Drawing.Point MainFormLocation { get { return ((System.Drawing.Point)(this["MainFormLocation"])); } set { this["MainFormLocation"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("1200, 750")]
        public System.Drawing.Size MainFormSize { get { return ((System.Drawing.Size)(this["MainFormSize"])); } set { this["MainFormSize"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("False")]
        public bool MainFormMaximized { get { return ((bool)(this["MainFormMaximized"])); } set { this["MainFormMaximized"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("False")]
        public bool CW { get { return ((bool)(this["CW"])); } set { this["CW"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("0")]
        public int StartPoint { get { return ((int)(this["StartPoint"])); } set { this["StartPoint"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("False")]
        public bool QTrapezius { get { return ((bool)(this["QTrapezius"])); } set { this["QTrapezius"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("200")]
        public float QSideLength { get { return ((float)(this["QSideLength"])); } set { this["QSideLength"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("500")]
        public float QBaseLength { get { return ((float)(this["QBaseLength"])); } set { this["QBaseLength"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("90")]
        public float QSideAngle { get { return ((float)(this["QSideAngle"])); } set { this["QSideAngle"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("0")]
        public float QRotation { get { return ((float)(this["QRotation"])); } set { this["QRotation"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("50")]
        public float PRadius { get { return ((float)(this["PRadius"])); } set { this["PRadius"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("6")]
        public int PSideCount { get { return ((int)(this["PSideCount"])); } set { this["PSideCount"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("0")]
        public float PRotation { get { return ((float)(this["PRotation"])); } set { this["PRotation"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("False")]
        public bool ECircle { get { return ((bool)(this["ECircle"])); } set { this["ECircle"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("50")]
        public float EHRadius { get { return ((float)(this["EHRadius"])); } set { this["EHRadius"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("50")]
        public float EVRadius { get { return ((float)(this["EVRadius"])); } set { this["EVRadius"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("0")]
        public float ERotation { get { return ((float)(this["ERotation"])); } set { this["ERotation"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("100")]
        public float ABigRadius { get { return ((float)(this["ABigRadius"])); } set { this["ABigRadius"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("50")]
        public float ASmallRadius { get { return ((float)(this["ASmallRadius"])); } set { this["ASmallRadius"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("180")]
        public float AArcSize { get { return ((float)(this["AArcSize"])); } set { this["AArcSize"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("1")]
        public int ASliceCount { get { return ((int)(this["ASliceCount"])); } set { this["ASliceCount"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("0")]
        public float ARotation { get { return ((float)(this["ARotation"])); } set { this["ARotation"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("")]
        public string NX { get { return ((string)(this["NX"])); } set { this["NX"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("")]
        public string NY { get { return ((string)(this["NY"])); } set { this["NY"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("0")]
        public float NStartLength { get { return ((float)(this["NStartLength"])); } set { this["NStartLength"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("10")]
        public float CVelocity { get { return ((float)(this["CVelocity"])); } set { this["CVelocity"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("2")]
        public float GDVelocity { get { return ((float)(this["GDVelocity"])); } set { this["GDVelocity"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("30")]
        public float Depth { get { return ((float)(this["Depth"])); } set { this["Depth"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("10")]
        public float DepthStep { get { return ((float)(this["DepthStep"])); } set { this["DepthStep"] = value; } }
        [UserScopedSetting(), DefaultSettingValue("90")]
        public float BevelAngle { get { return ((float)(this["BevelAngle"])); } set { this["BevelAngle"] = value; } }
    }
}
