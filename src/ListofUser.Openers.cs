using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace POS
{
    /// <summary>
    /// What the list's own files use and no first-commit file declares: the state, the openers'
    /// setters and the constructor. Each caption reaches its opener through its own ownerForm
    /// field; every field holds the form that opened this list, typed dynamically, since the
    /// openers are the forms of every part of the program.
    /// </summary>
    public partial class ListofUser : Form
    {
        private dynamic
            ownerForm, ownerForm1, ownerForm2, ownerForm3, ownerForm4, ownerForm5, ownerForm6, ownerForm7,
            ownerForm8, ownerForm9, ownerForm10, ownerForm11, ownerForm12, ownerForm13, ownerForm14,
            ownerForm15, ownerForm18, ownerForm19, ownerForm20, ownerForm21, ownerForm22, ownerForm23,
            ownerForm24, ownerForm25, ownerForm26, ownerForm27, ownerForm28, ownerForm29, ownerForm30,
            ownerForm31, ownerForm32, ownerForm33, ownerForm34, ownerForm35, ownerForm36, ownerForm37,
            ownerForm38, ownerForm39, ownerForm40, ownerForm42, ownerForm43, ownerForm44, ownerForm46,
            ownerForm47, ownerForm48, ownerForm49, ownerForm50, ownerForm51, ownerForm52, ownerForm53,
            ownerForm54, ownerForm55, ownerForm56, ownerForm57, ownerForm58, ownerForm59, ownerForm60,
            ownerForm61, ownerForm62, ownerForm63, ownerForm64, ownerForm65, ownerForm66, ownerForm67,
            ownerForm68, ownerForm69, ownerForm70, ownerForm71, ownerForm72, ownerForm73;
        private static string id, nm, cell1, cell2, pos;
        private string set, firm, session, str, mname, searchcustid, usersrch, dbtype;
        private SqlConnection con;
        private SqlCommand cmd;
        private SqlDataAdapter da;
        private DataTable dt;
        private DataSet dsSEARCHCUST, dsHELP;
        private DataLAccess dlac = new DataLAccess();

        public ListofUser(Form owner)
        {
            InitializeComponent();
            ownerForm = ownerForm1 = ownerForm2 = ownerForm3 = ownerForm4 = ownerForm5 = ownerForm6 =
            ownerForm7 = ownerForm8 = ownerForm9 = ownerForm10 = ownerForm11 = ownerForm12 = ownerForm13 =
            ownerForm14 = ownerForm15 = ownerForm18 = ownerForm19 = ownerForm20 = ownerForm21 = ownerForm22 =
            ownerForm23 = ownerForm24 = ownerForm25 = ownerForm26 = ownerForm27 = ownerForm28 = ownerForm29 =
            ownerForm30 = ownerForm31 = ownerForm32 = ownerForm33 = ownerForm34 = ownerForm35 = ownerForm36 =
            ownerForm37 = ownerForm38 = ownerForm39 = ownerForm40 = ownerForm42 = ownerForm43 = ownerForm44 =
            ownerForm46 = ownerForm47 = ownerForm48 = ownerForm49 = ownerForm50 = ownerForm51 = ownerForm52 =
            ownerForm53 = ownerForm54 = ownerForm55 = ownerForm56 = ownerForm57 = ownerForm58 = ownerForm59 =
            ownerForm60 = ownerForm61 = ownerForm62 = ownerForm63 = ownerForm64 = ownerForm65 = ownerForm66 =
            ownerForm67 = ownerForm68 = ownerForm69 = ownerForm70 = ownerForm71 = ownerForm72 = ownerForm73 =
            owner;
        }

        /// <summary>The caption, the POS (or location, designation) code, firm and session.</summary>
        public void TXTAData(string str, string pos, string fm, string ssn)
        {
            set = str;
            ListofUser.pos = pos;
            firm = fm;
            session = ssn;
        }

        /// <summary>As TXTAData, with the code taken from the opener's combo box.</summary>
        public void TXTData(string str, ComboBox pos, string fm, string ssn)
        {
            TXTAData(str, pos.Text.Trim(), fm, ssn);
        }

        /// <summary>As TXTData; the transfer screens hand their location combo box.</summary>
        public void TXTSSNData(string str, ComboBox pos, string fm, string ssn)
        {
            TXTAData(str, pos.Text.Trim(), fm, ssn);
        }

        /// <summary>As TXTAData; the barcode screen hands its location.</summary>
        public void TXTBDATA(string str, string pos, string fm, string ssn)
        {
            TXTAData(str, pos, fm, ssn);
        }

        /// <summary>The opener is disabled while the list is open; FormClosed enables it again.</summary>
        protected override void OnLoad(System.EventArgs e)
        {
            Owner.Enabled = false;
            base.OnLoad(e);
        }
    }
}
