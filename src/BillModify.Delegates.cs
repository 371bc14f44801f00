/*
 * Declares delegate types nested in the BillModify form, each fixing the parameter list of a
 * callback; the declarations hold no logic of their own.
 */
using System;
using System.Windows.Forms;
namespace POS
{
    public partial class BillModify : Form
    {
        /// <summary>
        /// TextBox and ComboBox are reference types, so a method bound to this delegate can change
        /// the caller's controls directly.
        /// </summary>
        public delegate void delSubItem(TextBox text, string date, string frmtype, ComboBox cmb, string defloc, string firm);
        public delegate void delPassMRP(TextBox code, string pcode, string loc, string fm, string ssn, string rtext);
        public delegate void delPassRate(TextBox code, TextBox mrp, string pcode, string loc, string fm, string ssn, string rtext);
        public delegate void delPASSPBSP(string help, string fm, string ssn);
        public delegate void delPassData(string str, string pos, string fm, string ssn);
        public delegate void delPASSOD(string frmname, TextBox txtbno, string pcode, string loc, string ssn, string fm);

        /// <summary>
        /// Fifteen parameters, ten of them strings, so arguments must be passed in exact positional
        /// order; the compiler cannot catch two swapped strings.
        /// </summary>
        public delegate void delPassMS(string bfm, TextBox bno, string tamt, TextBox LCARD, TextBox contactno, Label value, string mst, string cdactive, string qrdisplay, Int32 scrnno, string pcode, string dloc, string ssn, string fm, string cnamt);
        public delegate void delPASSSERIALNO(string frmname, string serialno);
    }
}
