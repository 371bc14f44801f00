using System.Windows.Forms;

namespace POS
{
    public partial class BillOperation : Form
    {
        /// <summary>
        /// The customer list's openers: each hands the list its caption, a combo box, the firm and
        /// the session (ListofUser.TXTData), one delegate per tab that opens the list.
        /// </summary>
        public delegate void delPassData(string str, ComboBox pos, string fm, string ssn);

        public delegate void delPassData1(string str, ComboBox pos, string fm, string ssn);

        public delegate void delPassData2(string str, ComboBox pos, string fm, string ssn);
    }
}
