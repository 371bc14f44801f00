/*
 * A customer profile window for a point-of-sale program, built as a partial Windows Forms class
 * whose controls and most handlers are declared here but wired up in InitializeComponent. The
 * constructor asks a data-access helper to create its connection and copies that connection string
 * into a second connection. It then builds the controls and stretches the window over the screen's
 * working area. The window filters out the system close command, so the title-bar close button and
 * Alt+F4 do nothing. Other forms push values in through public setters. Two of them query the
 * database through the shared con connection and adapter fields and close con on every exit path.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Web;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.IO;
using System.Drawing.Imaging;
using System.Linq;
using System.DirectoryServices;
using System.IO.Ports;
using System.Net.Http;

namespace POS
{
    public partial class CustomerProfile : Form
    {

        /// <summary>
        /// Connection used by PassValue and PassValue2 for their adapters and closed in their
        /// finally blocks; it is created here with the parameterless constructor, and nothing in
        /// this file sets its connection string.
        /// </summary>
        SqlConnection con = new SqlConnection();
        /// <summary>
        /// Assigned in the constructor from dmac.SqlCon's connection string, so it uses the same
        /// settings as the helper but is a separate connection object.
        /// </summary>
        SqlConnection mcon;
        SqlCommand cmd;
        /// <summary>
        /// Readers, datasets, adapters and tables are class-level and shared, so each query that
        /// reuses one replaces the previous result; for example, PassValue2 assigns a new DataSet
        /// to ds on every call.
        /// </summary>
        SqlDataReader reader, readerCUSTDETAIL, readGDETAIL, readerdisc, readerType, readerCredit;
        DataSet ds, dsCUSTINFO, dsCUSTDETAIL, dsGMEMINFO, dslbdr, dsCUSTACT, dsDISC, dsCUSTCR, dsTYPE, dsAPOS, dsSTATECODE, dsRPTPATH;
        SqlDataAdapter da, daCUSTDETAIL;
        DataTable dt, dtBT;
        /// <summary>
        /// The constructor calls CreateConnection on this helper before reading its SqlCon
        /// property.
        /// </summary>
        DataMAccess dmac = new DataMAccess();
        DataLAccess dlac = new DataLAccess();
        DataTable dtdgvMEMSHIP, dtdgvTRNMEMSHIP, dtdgvTMD, dtdgvRMD, dtCUSTLOY;
        /// <summary>
        /// These patterns are only declared; nothing in this file assigns them, so they stay null
        /// until other code sets them.
        /// </summary>
        Regex remail;
        Regex rgstin;
        Regex rnumber;
        Regex pincode;
        MemoryStream ms;
        byte[] photo_aray;
        /// <summary>
        /// Flags and settings are stored as strings such as "0", "False" and "N" rather than bools
        /// or numbers, so any test against them must match that exact text and case.
        /// </summary>
        public string tn = "0";
        public string ochar = "False";
        public string bgImage, imgname, custimg, check, ccode, str, refno, custcode, disc, date, discount, searchcustid, credittype, credit, type, chkactive, operat;
        /// <summary>
        /// The point balance and point value start as the text "0", and custactdisc and custacttax
        /// start as "N".
        /// </summary>
        public string custactdisc = "N", custacttax = "N", mname, mip, pcpos, session, cardpoint = "0", cardvalue = "0", firm, dobtype, gtaxcode, phnoman = "False";
        public int no;
        private ToolTip tooltip = new ToolTip();
        /// <summary>
        /// Filled by SNMDATA; the empty defaults remain until that method runs.
        /// </summary>
        public string sname = "", suid = "";
        public String cashier = "";
        bool checkpos;
        /// <summary>
        /// Kept as text with two decimal places, "0.00", rather than as a number.
        /// </summary>
        public string oldpoint = "0.00";
        public string ucpnt = "N",smscp="N",gmem="N",btcode="",btname="",bcategory="",bprogramme="",bmemjoindate="",bmemvalidity="",bmemstatus="",bremark="";
        public string transfertype = "",helptext="",defmsgtype="Text",reportpath="";
        /// <summary>
        /// Holds 10 as the starting mobile number length.
        /// </summary>
        public int mobnolength = 10;
        /// <summary>
        /// Starts as the text "CP".
        /// </summary>
        public string passformtext = "CP";

        /// <summary>
        /// The designer-managed container and controls from here on are created and laid out in
        /// InitializeComponent, so they are null until the constructor has called it.
        /// </summary>
        private IContainer components;
        private ToolStrip toolStrip1;
        private ToolStripButton toolStripButton1;
        private ToolStripButton toolStripButton2;
        private ToolStripDropDownButton toolStripDropDownButton1;
        private ToolStripMenuItem detailToolStripMenuItem;
        private ToolStripMenuItem summaryToolStripMenuItem;
        private Button btnClose;
        private Button btnDelete;
        private Button btnNew;
        private Button btnSave;
        private TabControl tabControl1;
        private TabPage tbCommunication;
        private DataGridView datagrid;
        private TabPage tbLikeDislike;
        private TabPage tbDiscount;
        private Label label29;
        private DataGridView dataGridView2;
        private DateTimePicker dateTimePicker6;
        private Label label28;
        private TabPage tbCards;
        private DataGridView dataGridView3;
        private DataGridViewTextBoxColumn Column4;
        private DataGridViewTextBoxColumn Column5;
        private DataGridViewTextBoxColumn Column6;
        private TabPage tbOther;
        private PictureBox pictureBox7;
        private NumericUpDown NDTFMembers;
        private TextBox txtRemarks;
        private TextBox txtPersonality;
        private TextBox txtLifeStyle;
        private TextBox txtEducation;
        private TextBox txtProfession;
        private TextBox txtDesignation;
        private TextBox txtCompany;
        private TextBox txtVNo;
        private ComboBox cmbVType;
        private Label label40;
        private Label label38;
        private Label label37;
        private Label label36;
        private Label label35;
        private Label label34;
        private Label label33;
        private Label label32;
        private Label label31;
        private Label label30;
        private TabPage tbVisitDetail;
        private DataGridView dataGridView4;
        private TabPage tbBillHistory;
        private TabPage tbComment;
        private RichTextBox rtxtComment;
        private Panel panel2;
        private PictureBox pbCustHelp;
        private PictureBox pictureBox4;
        private PictureBox pictureBox3;
        private TextBox txtCCredit;
        private DateTimePicker dateTimePicker5;
        private DateTimePicker dateTimePicker4;
        private ComboBox cmbCategory;
        private ComboBox cmbCCRating;
        private Label label25;
        private Label label24;
        private Label label23;
        private Label label22;
        private Label label21;
        private ComboBox cmbCustSource;
        private Label label2;
        private Label label1;
        private GroupBox groupBox1;
        private RadioButton rbtnF;
        private RadioButton rbtnM;
        private TextBox txtSpouseName;
        private DateTimePicker dateDOB;
        private DateTimePicker dateMARRIAGE;
        private Label label20;
        private Label label19;
        private Label label18;
        private DateTimePicker dateSDOB;
        private Label label17;
        private Label label16;
        private TextBox txtPhoneNo;
        private TextBox txtMobileNo;
        private Label label15;
        private Label label14;
        private ComboBox cmbCountry;
        private Label label13;
        private PictureBox pbLocality;
        private ComboBox cmbLocality;
        private Label label12;
        private PictureBox pbCity;
        private ComboBox cmbState;
        private Label label11;
        private ComboBox cmbCity;
        private Label label10;
        private TextBox txtAddress;
        private Label label9;
        private Label label4;
        private Label label3;
        private TextBox txtCName;
        private RichTextBox rtxtCustDislike;
        private RichTextBox rtxtCustLike;
        private Label label27;
        private Label label26;
        private TextBox txtIdentifier;
        private Label label42;
        private TextBox txtEmailId;
        private Label label41;
        private ComboBox cmbRCard;
        private Label label43;
        private ToolStripButton toolStripButton3;
        public ComboBox cmbCustCode;
        private ToolStripDropDownButton toolStripDropDownButton2;
        private ToolStripMenuItem englishToolStripMenuItem;
        private ToolStripMenuItem hindiToolStripMenuItem;
        private PictureBox picCUSTIMAGE;
        private Label label48;
        private DataGridView dataGridView1;
        private ListBox listBill;
        private Label label47;
        private Label label46;
        private Label label45;
        private Label label44;
        private Label label8;
        private Label label6;
        private Label label5;
        private TabPage tbGrpCatCredit;
        private DataGridView dataGridView5;
        private GroupBox groupBox3;
        private RadioButton rbtnCat;
        private RadioButton rbtnGrp;
        private DataGridViewTextBoxColumn Column16;
        private DataGridViewTextBoxColumn Column17;
        private CheckedListBox checkedListBox1;
        private CheckBox checkBox1;
        private ComboBox cmbPOS;
        private Label label49;
        private DateTimePicker dateTimePicker7;
        private Label label50;
        private ComboBox cmbMemType;
        private Label label51;
        private TextBox txtPoint;
        private TextBox txtValue;
        private Label label53;
        private Label label52;
        private Label label55;
        private TextBox txtSMob;
        private TextBox txtTIN;
        private Label label57;
        private ComboBox cmbMS;
        private Label label58;
        private TextBox txtSCode;
        private Label label7;
        private TextBox txtROUTE;
        private Label label59;
        private ComboBox cmbCT;
        private Label label61;
        private ComboBox cmbGRT;
        private Label label60;
        private Label label62;
        private CheckBox checkNO;
        private CheckBox checkYES;
        private TextBox txtPANNO;
        private Label label64;
        private TextBox txtAADHARNO;
        private Label label63;
        private CheckBox chkACTIVEDISC;
        private DataGridViewTextBoxColumn Column2;
        private DataGridViewTextBoxColumn Column3;
        private CheckBox chkTAXACTIVE;
        private ComboBox cmbStateType;
        private Label label39;
        private RadioButton rbtnCUSTM;
        private RadioButton rbtnCUSTN;
        private ListBox listCUSTOMER;
        private DataGridViewTextBoxColumn Column1;
        private Label label76;
        private ComboBox cmbDEFCUST;
        private Label label78;
        private TabControl tabMEMBER;
        private TabPage tbTrainerMemValidity;
        private DataGridView dgvCUSTMEMBERSHIP;
        private DataGridViewImageColumn dataGridViewImageColumn1;
        private DataGridViewImageColumn dataGridViewImageColumn2;
        private DataGridViewImageColumn dataGridViewImageColumn3;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn15;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn16;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn17;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn18;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn19;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn20;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn21;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn22;
        private Label label84;
        private TextBox txtGRemark;
        private Label label85;
        private Label label86;
        private ComboBox cmbGCategory;
        private ComboBox cmbGTime;
        public TextBox txtGDay;
        private Label label87;
        private DateTimePicker dateMEMJOIN;
        private ComboBox cmbMEMSTATUS;
        private Label label88;
        private PictureBox pbTRAINERHELP;
        private Label label89;
        private Label label90;
        private Label label91;
        private DateTimePicker dateMEMVALID;
        public TextBox txtTName;
        public TextBox txtTCODE;
        private TabPage tbTranMem;
        private GroupBox groupBox6;
        private DataGridView dgvTRNCUSTMEMBERSHIP;
        private TextBox txtGYMREMARK;
        private Button btnTransfer;
        private PictureBox pbhMEMCODE;
        private Label label92;
        private Label label93;
        private Label label94;
        private Label label95;
        private Label label96;
        private Label label97;
        public TextBox txtMEMCODE;
        private DateTimePicker dateTransfer;
        private ComboBox cmbGYMSTATE;
        private ComboBox cmbGYMCITY;
        private TextBox txtGYMNAME;
        private RadioButton rbtnTOM;
        private RadioButton rbtnTOG;
        private TabPage tbExeDietChart;
        private Button btnEDSAVE;
        private DataGridView dgvDIET;
        private DataGridView dgvEXERCISE;
        private Label label98;
        private ComboBox cmbDIETCODE;
        private ComboBox cmbEXCODE;
        private Label label99;
        private TabPage tbTranMemDetail;
        private DataGridView dgvTMD;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn31;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn32;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn33;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn34;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn35;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn36;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn37;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn38;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn39;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn40;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn41;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn42;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn43;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn44;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn45;
        private TabPage tbRecMemDetail;
        private DataGridView dgvRMD;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn46;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn47;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn48;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn49;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn50;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn51;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn52;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn53;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn54;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn55;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn56;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn57;
        private DataGridViewTextBoxColumn Column8;
        private DataGridViewTextBoxColumn Column12;
        private DataGridViewTextBoxColumn Column13;
        private DataGridViewTextBoxColumn Column14;
        private DataGridViewTextBoxColumn Column15;
        private TextBox txtOpnBal;
        private ComboBox cmbOpnBalType;
        private Label label54;
        private Label label56;
        private TextBox txtDueDays;
        private DataGridViewCheckBoxColumn chkMEMACTIVE;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn23;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn24;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn25;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn26;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn27;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn28;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn29;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn30;
        private RadioButton rbtnREFERPOINT;
        private RadioButton rbtnBILLPOINT;
        private DataGridViewTextBoxColumn Column7;
        private DataGridViewTextBoxColumn Column9;
        private DataGridViewTextBoxColumn Column10;
        private DataGridViewTextBoxColumn Column18;
        private DataGridViewTextBoxColumn Column19;
        private DataGridViewTextBoxColumn Column11;
        private CheckBox chkSMS;
        public ComboBox cmbSalePerson;
        private CheckBox chkPMNO;
        private Label label65;
        private TextBox txtPincode;
        public ComboBox cmbTitle;
        private ListBox listLOYALITYCUSTOMER;
        private Label label67;
        private Label label66;

        /// <summary>
        /// The order matters here: CreateConnection must run before SqlCon is read to build mcon,
        /// and the size is set after InitializeComponent so the designer's size does not replace
        /// it.
        /// </summary>
        public CustomerProfile()
        {
            dmac.CreateConnection();
            mcon = new SqlConnection(dmac.SqlCon.ConnectionString);
            InitializeComponent();
            // Uses the working area rather than the full screen bounds, so the window does not
            // cover the taskbar.
            this.Size = Screen.PrimaryScreen.WorkingArea.Size;
        }
        /// <summary>
        /// Intercepts window messages so that the system close command never reaches the base form,
        /// while every other message passes through unchanged.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x112) // WM_SYSCOMMAND
            {
                // Windows uses the low four bits of the command value internally, so they are
                // masked off before comparing; for example, 0xF063 & 0xFFF0 gives 0xF060.
                int command = m.WParam.ToInt32() & 0xfff0;
                if (command == 0xF060) // SC_CLOSE
                {
                    // Returning without calling the base swallows the request, so the close button
                    // and Alt+F4 are ignored; a Close() call from code does not send this message
                    // and still closes the form.
                    return;
                }
            }

            // Every message that is not a system close reaches the standard Form handling,
            // including the other system commands such as minimize and move.
            base.WndProc(ref m);
        }

        /// <summary>
        /// Receives a customer code from another form, shows it in the code combo, and looks the
        /// code up in APOS_Customer to decide whether to switch the form to existing-customer mode.
        /// </summary>
        public void PassValue(string get)

        {

            try


            {

                // The combo text is set before the query, and the query reads it back trimmed, so
                // surrounding spaces in the passed code do not affect the match.
                this.cmbCustCode.Text = get;

                string Q2val2 = "select Cust_Name from APOS_Customer where Cust_Code=@Cust_Code";

                da = new SqlDataAdapter(Q2val2, this.con);

                // The code is bound as a parameter instead of being concatenated into the SQL
                // text.
                da.SelectCommand.Parameters.AddWithValue("@Cust_Code", this.cmbCustCode.Text.Trim());

                dsCUSTINFO = new DataSet();

                // Fill opens the connection itself if it is closed, and the result goes into a
                // freshly created dataset, so rows from an earlier call never linger.
                da.Fill(dsCUSTINFO, "APOS_Customer");

                // rbtnCUSTM is checked only when at least one row matches; when there is no match,
                // the radio buttons keep whatever state they already had. The fetched Cust_Name is
                // not read here.
                if (dsCUSTINFO.Tables["APOS_Customer"].Rows.Count > 0)
                {
                    rbtnCUSTM.Checked = true;

                }

            }


            catch (SqlException oSQLException)

            {
                // SqlException is caught before the general Exception because it derives from it;
                // the compiler rejects the reverse order. Both handlers show the message in an
                // error box titled "ERROR".
                MessageBox.Show(oSQLException.Message.ToString(), "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }

            catch (Exception ee)

            {



                MessageBox.Show(ee.Message.ToString(), "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }

            finally

            {

                // The finally block runs on success and after either handler, so con is closed on
                // every path out of the method.
                this.con.Close();

            }

        }
        /// <summary>
        /// Records the signed-in user: a null or empty name or id falls back to "Admin", and the
        /// cashier name follows the resolved name.
        /// </summary>
        public void SNMDATA(string snm, string uid)
        {
            // For example, SNMDATA("", "u7") gives sname "Admin", suid "u7" and cashier "Admin"; a
            // string of spaces is not empty and is kept as is.
            sname = (string.IsNullOrEmpty(snm)) ? "Admin" : snm;
            suid = (string.IsNullOrEmpty(uid)) ? "Admin" : uid;
            cashier = sname;
        }

        /// <summary>
        /// Copies the passed text into the vehicle-type combo with no lookup; calling ToString on a
        /// null argument throws NullReferenceException.
        /// </summary>
        public void PassValue1(string get)
        {
            this.cmbVType.Text = get.ToString();

        }
        /// <summary>
        /// Sets the salesperson combo text directly, without any database check.
        /// </summary>
        public void PassSPCode(string p)
        {
            this.cmbSalePerson.Text = p;
        }
        /// <summary>
        /// Receives an employee id, shows it in txtTCODE, and fills txtTName with the matching
        /// Employee_Name from AUTO_Employee.
        /// </summary>
        public void PassValue2(string get)

        {

            try


            {

                this.txtTCODE.Text = get;

                string Q2val2 = "select Employee_Name from AUTO_Employee where Employee_Id=@Employee_Id";

                da = new SqlDataAdapter(Q2val2, this.con);

                // As in PassValue, the trimmed textbox text is bound as a parameter rather than
                // placed into the SQL string.
                da.SelectCommand.Parameters.AddWithValue("@Employee_Id", this.txtTCODE.Text.Trim());

                ds = new DataSet();

                da.Fill(ds, "AUTO_Employee");

                // When a match is found, the first row's name is used; if the id appears more than
                // once, only the first returned row counts.
                if (ds.Tables["AUTO_Employee"].Rows.Count > 0)
                {


                    this.txtTName.Text = this.ds.Tables["AUTO_Employee"].Rows[0]["Employee_Name"].ToString();

                }

                else
                {
                    // When there is no match, the name box is cleared so that a name from an
                    // earlier lookup is not left beside a different id.
                    this.txtTName.Text = "";
                }

            }


            catch (SqlException oSQLException)

            {

                // Unlike PassValue, these handlers show a bare message box with no title or icon.
                MessageBox.Show(oSQLException.Message.ToString());

            }

            catch (Exception ee)

            {



                MessageBox.Show(ee.Message.ToString());

            }

            finally

            {

                // con is closed on every exit path, the same as in PassValue.
                this.con.Close();

            }

        }

        /// <summary>
        /// Writes the passed id into txtMEMCODE with no lookup or validation.
        /// </summary>
        public void PassMemCode(string id, string nm)
        {
            this.txtMEMCODE.Text = id;
        }

        
    }
}
