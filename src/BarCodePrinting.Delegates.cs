/*
 * Declares delegate signatures that pass a session string, product codes, rate, MRP and label
 * values, sometimes with a target TextBox or ComboBox. It also declares a class that is marshalled
 * as a native block of three ANSI string pointers.
 */
using System.Data.SqlClient;
using System.Runtime.InteropServices;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using ZXing;

namespace POS
{
    public partial class BarCodePrinting : Form
    {
        public delegate void delSession(string ssn);
        public delegate void delPassRate(TextBox code, TextBox mrp, string pcode, string loc, string fm, string ssn, string rtext);
        public delegate void delPassMRP(TextBox code, string pcode, string loc, string fm, string ssn, string text);
        public delegate void delPassData(string str, ComboBox code, string fm, string ssn);
        public delegate void delPassBData(string str, string pos, string fm, string ssn);
        public delegate void delPassData1(ComboBox cmbp, string code, int qty,string fm, string tp, string mp, string rt, string label, string pbbd, string ssn);

        /// <summary>
        /// Sequential layout keeps the fields in declared order for native code, so reordering them
        /// would shift what each pointer means.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public class DOCINFOA
        {
            /// <summary>
            /// Each field is marshalled as a null-terminated ANSI string pointer, and a null string
            /// becomes a null pointer.
            /// </summary>
            [MarshalAs(UnmanagedType.LPStr)]
            public string pDocName;
            [MarshalAs(UnmanagedType.LPStr)]
            public string pOutputFile;
            [MarshalAs(UnmanagedType.LPStr)]
            public string pDataType;
        }
    }
}
