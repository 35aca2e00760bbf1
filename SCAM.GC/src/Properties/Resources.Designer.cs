// Resources.Designer.cs style accessor for the images the forms use (blank placeholders in Resources/).
namespace SCAM.GC.Properties {
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (resourceMan == null) resourceMan = new global::System.Resources.ResourceManager("SCAM.GC.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }
        internal static System.Drawing.Bitmap AddPart { get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("AddPart"))); } }
        internal static System.Drawing.Bitmap AddSheet { get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("AddSheet"))); } }
        internal static System.Drawing.Bitmap Arc { get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Arc"))); } }
        internal static System.Drawing.Bitmap CCW { get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("CCW"))); } }
        internal static System.Drawing.Bitmap Circle { get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Circle"))); } }
        internal static System.Drawing.Bitmap DXF { get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("DXF"))); } }
        internal static System.Drawing.Bitmap Delete { get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Delete"))); } }
        internal static System.Drawing.Bitmap Description { get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Description"))); } }
        internal static System.Drawing.Bitmap Dimension { get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Dimension"))); } }
        internal static System.Drawing.Bitmap Dimension_Description { get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Dimension_Description"))); } }
        internal static System.Drawing.Bitmap Ellipse { get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Ellipse"))); } }
        internal static System.Drawing.Bitmap Exit { get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Exit"))); } }
        internal static System.Drawing.Bitmap Export { get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Export"))); } }
        internal static System.Drawing.Bitmap Folder { get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Folder"))); } }
        internal static System.Drawing.Bitmap GC51 { get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("GC51"))); } }
        internal static System.Drawing.Bitmap Horizontal { get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Horizontal"))); } }
        internal static System.Drawing.Bitmap Image1C { get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Image1C"))); } }
        internal static System.Drawing.Bitmap Image2C { get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Image2C"))); } }
        internal static System.Drawing.Bitmap Image4C { get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Image4C"))); } }
        internal static System.Drawing.Bitmap ImportFromTable { get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ImportFromTable"))); } }
        internal static System.Drawing.Bitmap NestingDirection { get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("NestingDirection"))); } }
        internal static System.Drawing.Bitmap New { get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("New"))); } }
        internal static System.Drawing.Bitmap Open { get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Open"))); } }
        internal static System.Drawing.Bitmap Polygon { get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Polygon"))); } }
        internal static System.Drawing.Bitmap Printer { get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Printer"))); } }
        internal static System.Drawing.Bitmap PrinterPreview { get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("PrinterPreview"))); } }
        internal static System.Drawing.Bitmap PrinterSetup { get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("PrinterSetup"))); } }
        internal static System.Drawing.Bitmap Rectangle { get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Rectangle"))); } }
        internal static System.Drawing.Bitmap Ruler { get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Ruler"))); } }
        internal static System.Drawing.Bitmap Run { get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Run"))); } }
        internal static System.Drawing.Bitmap Save { get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Save"))); } }
        internal static System.Drawing.Bitmap Setting { get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Setting"))); } }
        internal static System.Drawing.Bitmap Stop { get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Stop"))); } }
        internal static System.Drawing.Bitmap TextNone { get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("TextNone"))); } }
        internal static System.Drawing.Bitmap Vertical { get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Vertical"))); } }
    }
}
