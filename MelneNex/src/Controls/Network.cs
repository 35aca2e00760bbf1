using System.Windows.Forms;

namespace MelneNex.Controls
{
    /// <summary>
    /// The network indicator of the report form; only its layout is set by its callers.
    /// </summary>
    public class Network : UserControl
    {
    }
}
