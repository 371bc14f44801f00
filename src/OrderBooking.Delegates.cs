/*
 * Declares nested delegate types for the order-booking form, each fixing a callback signature that
 * mixes WinForms controls with strings and an int; a method matches one only if its parameter
 * types and order agree exactly.
 */
using System.Windows.Forms;
using System.Data.OleDb;
using System.IO.Ports;

namespace POS
{
    public partial class OrderBooking : System.Windows.Forms.Form
    {
        public delegate void delPASSPBSP(string help, string fm, string ssn);
        public delegate void delPICKSLIP(ComboBox pos, string foddt, string toddt, ComboBox type, string head, string pgno, string ssn, string fm);
        public delegate void delPassData(string str1, string pos, string fm, string ssn);
        public delegate void delPassMRP(TextBox code, string pcode, string loc, string fm, string ssn, string text);
        /// <summary>
        /// TextBox and Label arguments are references to live controls, so a target can change what
        /// they show, whereas reassigning a string parameter affects only the target.
        /// </summary>
        public delegate void delPassMS(string bfm, TextBox bno, string tamt, TextBox LCARD, TextBox contactno, System.Windows.Forms.Label value, string mst, string cdactive, string qrdisplay, int scrnno, string pcode, string dloc, string ssn, string fm, string cnamt);
        public delegate void delPassQTFMSSN(string frmtype, TextBox gamt, TextBox billno, TextBox contactno, string cdactive, string qrdisplay, int scrnno, string fm, string ssn);
        public delegate void delPassRate(TextBox code, TextBox mrp, string pcode, string loc, string fm, string ssn, string rtext);
        public delegate void delSubItem(TextBox text, string date, string frmtype, string cmb, string defloc, string firm);
    }
}
