/*
 * Declares six delegate types nested in the CustomerProfile form. Each returns nothing and takes
 * its last two arguments as the strings fm and ssn, so any method assigned to one must accept that
 * pair.
 */
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Net.Mail;
using System.Drawing.Imaging;
using ZXing.Rendering;
using ZXing;

namespace POS
{
    public partial class CustomerProfile : Form
    {
        public delegate void delPassData(string strhelp, string fm, string ssn);
        /// <summary>
        /// This is the only signature that passes a ComboBox control rather than just strings.
        /// </summary>
        public delegate void delPassData1(string str1, ComboBox code, string fm, string ssn);
        public delegate void delPASSFS(string fm, string ssn);
        public delegate void delPASSPBSP(string help, string fm, string ssn);
        public delegate void delPASSTRAINER(string str, string dtype, string fm, string ssn);
        public delegate void delPassCG(string passstr, string fm, string ssn);
    }
}
