using System.Windows.Forms;

namespace POS
{
	public partial class PurchaseOrder : Form
	{
		public delegate void delPassData(string str, ComboBox pos, string fm, string ssn);

		public delegate void delSubItem(TextBox text, string frmtype);

		public delegate void delPassOrder(string ssn, string fm);
	}
}
