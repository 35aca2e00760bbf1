/*
 * The constructor creates the designer-built controls; layout happens later, in Load.
 */
using System.Windows.Forms;

namespace GalneVia
{
    public partial class DXFForm : Form
    {
        public DXFForm()
        {
            InitializeComponent();
        }
    }
}
