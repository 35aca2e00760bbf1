// Resources.Designer.cs style accessor for the images the forms use (blank placeholders in Resources/).
namespace SCAM.SC.Properties {
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (resourceMan == null) resourceMan = new global::System.Resources.ResourceManager("SCAM.SC.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }
        internal static System.Drawing.Bitmap Arc { get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Arc"))); } }
        internal static System.Drawing.Bitmap CCW { get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("CCW"))); } }
        internal static System.Drawing.Bitmap CW { get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("CW"))); } }
        internal static System.Drawing.Bitmap Ellipse { get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Ellipse"))); } }
        internal static System.Drawing.Bitmap Export { get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Export"))); } }
        internal static System.Drawing.Bitmap HV { get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("HV"))); } }
        internal static System.Drawing.Bitmap Net { get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Net"))); } }
        internal static System.Drawing.Bitmap Polygon { get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Polygon"))); } }
        internal static System.Drawing.Bitmap Rectangle { get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Rectangle"))); } }
        internal static System.Drawing.Bitmap VH { get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("VH"))); } }
    }
}
