/*
 * Declares delegate types nested in the SALERETURN form. There is no state or logic here, and each
 * signature pairs string values with WinForms controls that a handler receives by reference.
 */
using System.Windows.Forms;
using ClosedXML.Excel;
using System.Data.SqlClient;
using POS.Properties;
using System.Drawing.Printing;  
using System.Net.Mail;

namespace POS
{
    public partial class SALERETURN : Form
    {
        public delegate void delCustBill(string pcode, TextBox gcode, string ssn, string fm);

        public delegate void delPASSCN(TextBox txtB, string pcode, string fm, string ssn, string bt);

        public delegate void delPASSPBSP(string help, string fm, string ssn);

        public delegate void delPassData(string str1, string pos, string fm, string ssn);

        /// <summary>
        /// This matches delPassData's parameters, but it is a separate type, so neither can be
        /// assigned to the other without wrapping.
        /// </summary>
        public delegate void delPassData1(string str1, string pos, string fm, string ssn);

        public delegate void delPassMRP(TextBox code, string pcode, string loc, string fm, string text);

        /// <summary>
        /// Its fifteen parameters bind by position, so handlers must keep this exact order. scrnno
        /// is the only one that is neither a string nor a control.
        /// </summary>
        public delegate void delPassMS(string bfm, TextBox bno, string tamt, TextBox LCARD, TextBox contactno, Label value, string mst, string cdactive, string qrdisplay, int scrnno, string pcode, string dloc, string ssn, string fm, string bnamt);

        public delegate void delPassRate(TextBox code, TextBox mrp, string pcode, string loc, string fm, string ssn, string rtext);

        public delegate void delSubItem(TextBox text, string date, string frmtype, string cmb, string defloc, string firm);
    }
}
