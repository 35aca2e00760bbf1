/*
 * Exposes three bitmaps read on demand from the embedded resource set through one shared
 * ResourceManager; each property read asks the manager again and casts the object it returns to
 * Bitmap.
 */
namespace CAMPro.Properties
{
    /// <summary>
    /// The program's own images, read from the embedded CAMPro.Properties.Resources.
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// Created once, when the class is first used; the base name must match the embedded
        /// resource set's name, or the lookups fail.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan = new global::System.Resources.ResourceManager("CAMPro.Properties.Resources", typeof(Resources).Assembly);

        internal static System.Drawing.Bitmap R_Continuous { get { return (System.Drawing.Bitmap)resourceMan.GetObject("R_Continuous"); } }
        internal static System.Drawing.Bitmap R_Incremental { get { return (System.Drawing.Bitmap)resourceMan.GetObject("R_Incremental"); } }
        internal static System.Drawing.Bitmap R_ContinuousOffset { get { return (System.Drawing.Bitmap)resourceMan.GetObject("R_ContinuousOffset"); } }
    }
}
