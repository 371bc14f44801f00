/*
 * Declares delegate types nested in the partial ItemMaster class. Each fixes the parameter list a
 * method must match to be assigned to it. No state is held here.
 */
using System.Windows.Forms;

namespace POS
{
	public partial class ItemMaster
	{
		public delegate void delItemList(string fm, string ssn);

		/// <summary>
		/// TextBox and ComboBox are reference types, so a handler receives the caller's own
		/// controls, and any changes it makes show on the caller's form.
		/// </summary>
		public delegate void delLSP(TextBox icode, string mnm, ComboBox pos, string loc, string fm, string ssn);

		public delegate void delPASSIMAGEDATA(string ssn, string fm);

		public delegate void delPASSOD(string frmname, TextBox icode, TextBox iname, ComboBox pcode, string ssn, string fm);

		public delegate void delPASSPRNTNAME(string frmname, TextBox icode, TextBox iname, ComboBox pcode, string loc, string ssn, string fm);

		public delegate void delPassBrand(string str, ComboBox brand, string fm, string ssn);

		public delegate void delPassCG(string str, string fm, string ssn);

		public delegate void delPassCHILD(string ctype, string fm);

		public delegate void delPassData(string str);

		public delegate void delPassData1(string str, ComboBox scode, string fm, string ssn);

		public delegate void delPassData2(string str, ComboBox brand);

		public delegate void delPassData3(string str1, ComboBox group, string fm, string ssn);
	}
}
