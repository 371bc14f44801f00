using System.Windows.Forms;

namespace POS
{
    /// <summary>
    /// The purchase entry window that can open Upload Purchase from PDF and hand itself to it. The code
    /// names the window only as that opener; nothing of it is called.
    /// </summary>
    public class PurchaseEntry : Form
    {
    }
}
