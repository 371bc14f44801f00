/*
 * Sets up a Windows Forms child window that reads session, firm and date from its MDI parent's
 * title and opens a database connection through DataLAccess. It then reads per-machine attribute
 * flags through the ATTRIBUTESRECORD stored procedure and fills the POS, location and bank
 * choices. The flags are kept as the text "True" or "False" and decide which lookups run and which
 * controls are shown or enabled. Other forms push customer picks in through the PassValue methods
 * and the user level through LevelDATA. LevelDATA has to run before the Load handler for its level
 * to affect the date picker. WndProc blocks moving the window.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;


namespace POS
{
    public partial class BillOperation : Form
    {
        /// <summary>
        /// Starts as an empty connection. Bill_Operation_Load replaces it with one built from the
        /// DataLAccess connection string, and its finally block closes it.
        /// </summary>
        private SqlConnection con = new SqlConnection();
        /// <summary>
        /// cmd, da and ds are shared scratch objects. Each query in Load overwrites them, so a
        /// value read from ds is only good until the next query runs.
        /// </summary>
        private SqlCommand cmd;
        private SqlDataAdapter da;
        private DataSet ds;
        private DataSet dsip;
        private DataSet dsSName;
        private DataTable dt;
        /// <summary>
        /// CreateConnection(firm, session) is called in Load before SqlCon's connection string is
        /// read, so firm and session must be parsed first.
        /// </summary>
        private DataLAccess dlac = new DataLAccess();

        public string str;
        public string s_no;
        public string b_no;
        public string code;
        public string desc;
        public string quan;
        public string stoatl;
        public string disc;
        public string rate;
        public string pcode;
        public string stotal;
        public string date;
        public string refno;
        public string voucher;
        public string msmode;
        public string pos;
        public string qoh1;
        public string cashHand;
        public string sdate;
        public string bdate;
        public string iqoh;
        public string assignloc;
        public string session;
        /// <summary>
        /// Starts empty, which is neither "T" nor "Admin". If LevelDATA is not called before Load,
        /// the date picker stays disabled.
        /// </summary>
        public string userlevel = "";
        public string operat;
        public string mip;
        public string mname;
        public string pcpos;
        /// <summary>
        /// Copied from the Active column of the "Def Loc POS" attribute. It only decides which POS
        /// code is used to look up the assigned location: getposcode when "True", otherwise the POS
        /// combo text.
        /// </summary>
        public string dlcpos = "False";
        /// <summary>
        /// Copied from the Active column of the "SD POS" attribute. "False" fills the POS combo
        /// from APOS_SaleInfo, and any other value takes the POS name from AUTO_CDPOS for this
        /// machine.
        /// </summary>
        public string spd = "False";
        /// <summary>
        /// Stays empty when no POS row is found. In that case the location lookup that uses it
        /// matches on an empty POS code.
        /// </summary>
        public string getposcode = "";
        /// <summary>
        /// Holds the POS-specific location from APOS_LocationAssign, or assignloc when none is
        /// assigned.
        /// </summary>
        public string defloc = "";
        public string firm;
        public string getsettmode;
        public string offer;
        public string acr;
        public string pbcoupon;
        public string staffcredit;
        public string mpcredit;
        public string llcard;
        public string membercredit;
        public string billstatus;
        public string cash2;
        public string cash3;
        public string cash4;
        public string mscheck;
        public string credit;
        public string checksettmode;
        public string bchand1;
        public string cashpayment;
        public string ccredit;
        public string custcredit;
        public string cheque1;
        public string tranamt;
        public string rsltqoh;
        public string ifqty1;
        public string iqoh1;
        public string ifqty;

        /// <summary>
        /// Copied from the Active column of the "Same MRP" attribute. It stays "False" when the
        /// attribute has no row.
        /// </summary>
        public string samemrp = "False";
        public string settmode;
        public string settamount;
        public string custsett;
        public string arsettmode;
        public string getmemcard;
        public string getmemamt;

        public double cash;
        public double crcard;
        public double custcrdt;
        public double cheque;
        public double iqoh2;
        public double ifqty2;
        public double qoh;
        public double qoh2;
        public double trqoh;
        public double trfqty;
        public double getmemval;
        public double setmemval;
        public double getcrdval;


        public int no;
        /// <summary>
        /// Created with the form but not attached to any control by the code in this class.
        /// </summary>
        private ToolTip tooltip = new ToolTip();
        #region Controldesign
        /// <summary>
        /// Designer container for components, such as the tooltip, that need disposing with the
        /// form.
        /// </summary>
        private IContainer components;

        private ToolStrip toolStrip1;
        private ToolStripButton toolStripNew;
        private ToolStripButton toolStripButton1;

        private ToolStripButton toolStripButton4;
        private ToolStripButton toolStripButton2;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private Panel panel1;
        private DataGridView dataGridView1;
        private TabPage tabPage3;
        private TabPage tabPage5;
        private Panel panel4;
        private Button btnClose;
        private Button btnClose1;
        private Button btnNextBill;
        private Button btnOk;
        private DataGridView dataGridView2;
        private Button btnSave;
        private Panel panel7;
        private Button btnBClose;
        private Button btrnBOk;
        private Panel panel10;
        private Button btnUBClose;
        private Button btnUBOk;
        private ComboBox cmbComment;
        private TextBox txtUCName;
        private TextBox txtCCode;
        private Label label24;
        private Label label20;
        private Label label19;
        private TextBox txtComment;
        private PictureBox pictureBox2;
        private TextBox txtBCustName;
        private Label label32;
        private Label label29;
        private Label label28;
        private PictureBox pictureBox3;
        private ComboBox cmbUBComments;
        private TextBox txtUBCustName;
        private TextBox txtUBCustId;
        private Label label35;
        private Label label34;
        private Label label33;
        private DataGridView dataGridView4;
        private Panel panel3;
        private TextBox txtRemark;
        private GroupBox groupBox5;
        private Label label13;
        private ComboBox cmbTBName;
        private TextBox txtTAmt;
        private Label label31;
        private GroupBox groupBox4;
        private CheckBox chkMSMode;
        private Label label11;
        private TextBox txtCash;
        private Label label22;
        private Label label23;
        private Label label21;
        private TextBox txtCredit;
        private TextBox txtCheque;
        private TextBox txtCustCredit;
        private GroupBox groupBox3;
        private TextBox txtChequeNo;
        private Label label8;
        private Label label30;
        private ComboBox cmbCBank;
        private GroupBox groupBox2;
        private Label label17;
        private PictureBox pictureBox1;
        private TextBox textBox5;
        private TextBox txtCName;
        private Label label16;
        public ComboBox cmbCCode;
        private TextBox textBox11;
        private Label label9;
        private GroupBox groupBox1;
        private ComboBox cmbSMode;
        private TextBox txtSAmt;
        private Label label7;
        private Label label6;
        private Label label10;
        private TextBox txtTSBAmt;
        private Panel panel2;
        private TextBox txtVoucher;
        private Label label5;
        private TextBox txtBalAmt;
        private Label label4;
        private TextBox txtGrossPay;
        private Label label3;
        private ComboBox cmbBillNo;
        private Label label2;
        private ComboBox cmbPOS;
        private Label label1;
        private Panel panel5;
        private TextBox txtNTotal;
        private Label label18;
        private ComboBox cmbUBillNo;
        private Label label15;
        private ComboBox cmbUPOS;
        private Label label14;
        private Panel panel8;
        private TextBox txtNAmt;
        private Label label27;
        private ComboBox cmbBBillNo;
        private Label label26;
        private ComboBox cmbBPOS;
        private Label label25;
        private Panel panel11;
        private TextBox txtUBNAmt;
        private Label label36;
        private ComboBox cmbUBBillNo;
        private Label label37;
        private ComboBox cmbUBPOS;
        private Label label38;
        public TextBox txtBCId;
        private ToolStripDropDownButton toolStripDropDownButton1;
        private ToolStripMenuItem englishToolStripMenuItem;
        private ToolStripMenuItem hindiToolStripMenuItem;
        private Label label12;
        private DateTimePicker dateTimePicker1;
        private DateTimePicker dateTimePicker2;
        private Label label39;
        private DataGridView dataGridView3;
        private DataGridViewTextBoxColumn Column22;
        private DataGridViewTextBoxColumn Column23;
        private DataGridViewTextBoxColumn Column24;
        private DataGridViewTextBoxColumn Column35;
        private DataGridViewTextBoxColumn Column25;
        private DataGridViewTextBoxColumn Column29;
        private DataGridViewTextBoxColumn Column30;
        private DataGridViewTextBoxColumn Column26;
        private DataGridViewTextBoxColumn Column15;
        private DataGridViewTextBoxColumn Column14;
        private DataGridViewTextBoxColumn Column17;
        private DataGridViewTextBoxColumn Column18;
        private DataGridViewTextBoxColumn Column19;
        private DataGridViewTextBoxColumn Column20;
        private DataGridViewTextBoxColumn Column21;
        private DataGridViewTextBoxColumn Column27;
        private DataGridViewTextBoxColumn Column28;
        private DataGridViewTextBoxColumn Column31;
        private DataGridViewTextBoxColumn Column7;
        private DataGridViewTextBoxColumn Column1;
        private DataGridViewTextBoxColumn Column2;
        private DataGridViewTextBoxColumn Column3;
        private DataGridViewTextBoxColumn Column4;
        private DataGridViewTextBoxColumn Column5;
        private DataGridViewTextBoxColumn Column6;
        private DataGridViewTextBoxColumn Column8;
        private DataGridViewTextBoxColumn Column9;
        private DataGridViewTextBoxColumn Column10;
        private DataGridViewTextBoxColumn Column33;
        private DataGridViewTextBoxColumn Column11;
        private DataGridViewTextBoxColumn Column12;
        private DataGridViewTextBoxColumn Column13;
        private DataGridViewTextBoxColumn Column16;
        private DataGridViewTextBoxColumn Column32;
        private Label label42;
        private Label label43;
        private Label label40;
        private Label label41;
        #endregion

        /// <summary>
        /// Sizes the form to the primary screen's working area, which leaves out the taskbar, so
        /// the window opens filling the usable desktop.
        /// </summary>
        public BillOperation()
        {
            this.InitializeComponent();
            this.Size = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Size;
        }

        /// <summary>
        /// 0x112 is WM_SYSCOMMAND and 0xF010 is SC_MOVE. The low four bits of WParam are masked off
        /// because Windows uses them internally. Returning without calling base drops the move
        /// command, so the window can't be dragged by its title bar or moved from the system menu.
        /// </summary>
        protected override void WndProc(ref Message message)
        {
            int m = message.Msg;
            if (m == 0x112)
            {
                if (((int)message.WParam & 0xfff0) == 0xf010)
                {
                    // User is trying to move the form
                    return;
                }
            }
            base.WndProc(ref message);
        }

        /// <summary>
        /// Lets another form push a chosen customer code and name into the combo and name box.
        /// </summary>
        public void PassValue(string id, string nm)
        {
            cmbCCode.Text = id;
            txtCName.Text = nm;
        }

        /// <summary>
        /// Fills the txtBCId and txtBCustName boxes from another form's selection.
        /// </summary>
        public void PassValue1(string code, string nm)
        {
            txtBCId.Text = code;
            txtBCustName.Text = nm;
        }

        /// <summary>
        /// Fills the txtUBCustId and txtUBCustName boxes from another form's selection.
        /// </summary>
        public void PassCustCode(string code, string nm)
        {
            txtUBCustId.Text = code;
            txtUBCustName.Text = nm;
        }


        /// <summary>
        /// Only the level is stored and uid is ignored. Load checks userlevel, so the call has to
        /// come before the form loads.
        /// </summary>
        public void LevelDATA(string level, string uid)
        {
            userlevel = level;
        }

        /// <summary>
        /// The parent title carries the session, firm and date. If a pattern is missing,
        /// Match.Value or the group value is an empty string rather than an exception, and the
        /// later queries run with that empty value.
        /// </summary>
        private void Bill_Operation_Load(object sender, EventArgs e)
        {
            try
            {
                //Company Info/Compayny code/Name
                string name = this.MdiParent.Text;
                // IndexOf returns -1 when "--" is absent, so the +1 gives 0 and the whole title is
                // searched. When the title contains "x--12-13", the substring is "-12-13" and the
                // regex below yields session "12-13".
                string company1 = name.Substring(name.IndexOf("--") + 1);
                Regex rx2 = new Regex(@"(\d+)[-](\d+)");
                Match NumberMatch2 = rx2.Match(company1);
                session = NumberMatch2.Value;
                // from firm name
                string pattern = @"->(.*?)-@-";
                // The lazy group takes the text between "->" and the first "-@-". For "->Firm1
                // -@-", the firm becomes "Firm1" after trimming.
                Match m = Regex.Match(name, pattern);
                firm = m.Groups[1].Value.Trim();

                dlac.CreateConnection(firm, session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);

                //Bill_Operation Get data.
                //Date Info
                Regex r = new Regex(@"(\d+)[/](\d+)[/](\d+)");

                // The first digits/digits/digits run anywhere in the title is used as the date and
                // assigned as text to the picker.
                Match NumberMatch = r.Match(name);
                date = NumberMatch.Value;
                // Both branches set the date, and only users at level "T" or "Admin" may change
                // it.
                if (userlevel == "T" || userlevel == "Admin")
                {
                    dateTimePicker1.Text = date;
                    dateTimePicker1.Enabled = true;
                }
                else
                {
                    dateTimePicker1.Text = date;
                    dateTimePicker1.Enabled = false;
                }
                // The cast throws when the MDI parent is not a Login form. That lands in the
                // general Exception handler and skips all the lookups below.
                Login Currentform = (Login)this.MdiParent;
                label42.Text = "";
                label43.Text = "";
                // The split-payment labels and boxes start hidden. checkBox1_CheckedChanged shows
                // them when the multiple-settlement box is ticked.
                label11.Visible = false;
                label22.Visible = false;
                label23.Visible = false;
                label21.Visible = false;
                txtCash.Visible = false;
                txtCredit.Visible = false;
                txtCustCredit.Visible = false;
                txtCheque.Visible = false;
                // Sets nine columns on each of these three grids at load.
                dataGridView3.ColumnCount = 9;
                dataGridView4.ColumnCount = 9;
                dataGridView2.ColumnCount = 9;

                this.ActiveControl = cmbPOS;

                mname = System.Environment.MachineName;
                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);
                // Each ATTRIBUTESRECORD call is keyed by attribute name, machine name and firm.
                // When no row comes back, the flag falls back to "False".
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "SD POS");
                da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_Attributes");
                if (ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    spd = (ds.Tables["APOS_Attributes"].Rows[0]["Active"]).ToString();
                }
                else
                {
                    spd = "False";
                }

                //Default loc
                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);
                // Same procedure with "Def Loc POS". Its Active value is stored in dlcpos and
                // chooses the POS code for the location lookup below.
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "Def Loc POS");
                da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_Attributes");
                if (ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    dlcpos = (ds.Tables["APOS_Attributes"].Rows[0]["Active"]).ToString();
                }
                else
                {
                    dlcpos = "False";
                }


                // With "SD POS" off, every POS code of the firm is listed and the first is
                // selected. getposcode then comes from the combo text, which stays empty when the
                // table has no rows.
                if (spd == "False")
                {
                    string posc = "select POS_Code from APOS_SaleInfo where Firm=@Firm";
                    da = new SqlDataAdapter(posc, con);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_SaleInfo");
                    if (ds.Tables["APOS_SaleInfo"].Rows.Count > 0)
                    {
                        cmbPOS.DataSource = ds.Tables["APOS_SaleInfo"];
                        cmbPOS.DisplayMember = "POS_Code";
                        cmbPOS.SelectedIndex = 0;
                    }
                    getposcode = cmbPOS.Text.Trim();
                }
                else
                {
                    // With "SD POS" on, the combo text is set to this machine's POS name.
                    // getposcode instead comes from the firm's POS marked PDEFAULT='Y', falling
                    // back to the combo text.
                    string SD = "select POSNAME from AUTO_CDPOS where MACHINENAME=@MACHINENAME and Firm=@Firm";
                    da = new SqlDataAdapter(SD, con);
                    da.SelectCommand.Parameters.AddWithValue("@MACHINENAME", mname);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "AUTO_CDPOS");
                    if (ds.Tables["AUTO_CDPOS"].Rows.Count > 0)
                    {
                        cmbPOS.Text = ds.Tables["AUTO_CDPOS"].Rows[0]["POSNAME"].ToString();
                    }
                    string SD2 = "select POSNAME from AUTO_CDPOS where PDEFAULT='Y' and Firm=@Firm";
                    da = new SqlDataAdapter(SD2, con);
                    da.SelectCommand.Parameters.AddWithValue("@MACHINENAME", mname);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "AUTO_CDPOS");
                    // Tables[0] is the same "AUTO_CDPOS" table filled just above, because each
                    // query gets a fresh DataSet.
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        getposcode = ds.Tables["AUTO_CDPOS"].Rows[0]["POSNAME"].ToString();
                    }
                    else
                    {
                        getposcode = cmbPOS.Text.Trim();
                    }
                }

                // assignloc is the firm's location marked Default_Set='True'. It stays null when
                // no row matches, and then defloc can end up null too.
                string loc = "select Location from APOS_DefaultLocation where Default_Set='True' and Firm=@Firm";
                da = new SqlDataAdapter(loc, con);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_DefaultLocation");
                if (ds.Tables["APOS_DefaultLocation"].Rows.Count > 0)
                {
                    assignloc = ds.Tables["APOS_DefaultLocation"].Rows[0]["Location"].ToString();
                }
                // Both branches run the same APOS_LocationAssign query and differ only in the POS
                // code passed in. An unassigned POS falls back to the default location.
                if (dlcpos == "True")
                {
                    //assignloc
                    string SD4 = "select Location from APOS_LocationAssign where POS_Code=@POS_Code and Firm=@Firm";
                    da = new SqlDataAdapter(SD4, con);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_LocationAssign");
                    if (ds.Tables["APOS_LocationAssign"].Rows.Count > 0)
                    {
                        defloc = ds.Tables["APOS_LocationAssign"].Rows[0]["Location"].ToString();
                    }
                    else
                    {
                        defloc = assignloc;
                    }
                }
                else
                {
                    //assignloc
                    string SD5 = "select Location from APOS_LocationAssign where POS_Code=@POS_Code and Firm=@Firm";
                    da = new SqlDataAdapter(SD5, con);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", cmbPOS.Text.Trim());
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_LocationAssign");
                    if (ds.Tables["APOS_LocationAssign"].Rows.Count > 0)
                    {
                        defloc = ds.Tables["APOS_LocationAssign"].Rows[0]["Location"].ToString();
                    }
                    else
                    {
                        defloc = assignloc;
                    }
                }

                // The bank list is read twice into separate DataSets, so each bank combo is bound
                // to its own table and choosing in one does not move the other.
                string SB = "select BankName from AUTO_BankMaster";
                da = new SqlDataAdapter(SB, con);
                ds = new DataSet();
                da.Fill(ds, "AUTO_BankMaster");
                if (ds.Tables["AUTO_BankMaster"].Rows.Count > 0)
                {
                    cmbTBName.DataSource = ds.Tables["AUTO_BankMaster"];
                    cmbTBName.DisplayMember = "BankName";
                    // Binding selects the first row, and -1 clears that so no bank is chosen until
                    // the user picks one.
                    cmbTBName.SelectedIndex = -1;
                }
                string SB1 = "select BankName from AUTO_BankMaster";
                da = new SqlDataAdapter(SB1, con);
                ds = new DataSet();
                da.Fill(ds, "AUTO_BankMaster");
                if (ds.Tables["AUTO_BankMaster"].Rows.Count > 0)
                {
                    cmbCBank.DataSource = ds.Tables["AUTO_BankMaster"];
                    cmbCBank.DisplayMember = "BankName";
                    cmbCBank.SelectedIndex = -1;
                }

                //maintain same company other company-MRP.
                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);
                // "Same MRP" is read the same way and stored in samemrp for use outside this
                // handler.
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "Same MRP");
                da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_Attributes");
                if (ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    samemrp = (ds.Tables["APOS_Attributes"].Rows[0]["Active"]).ToString();
                }
                else
                {
                    samemrp = "False";
                }

                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);
                // When "Multiple Settlement Mode" is "True", the checkbox is shown and ticked.
                // Otherwise it is hidden, and the split-payment fields stay hidden from earlier in
                // Load.
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "Multiple Settlement Mode");
                da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_Attributes");
                if (ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    mscheck = (ds.Tables["APOS_Attributes"].Rows[0]["Active"]).ToString();
                    if (mscheck == "True")
                    {
                        chkMSMode.Visible = true;
                        chkMSMode.Checked = true;
                    }
                    else
                    {
                        chkMSMode.Visible = false;
                    }
                }
                else
                {
                    chkMSMode.Visible = false;
                }
            }
            catch (SqlException sql)
            {
                // SQL errors and all other errors are shown with different titles so the two cases
                // can be told apart.
                MessageBox.Show(sql.Message.ToString(), "Error - 503", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(), "Error - 507", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Runs on success and on error. The adapters' Fill calls open and close the
                // connection themselves when it starts closed.
                con.Close();
            }
        }

        private void Bill_Operation_FormClosed(object sender, FormClosedEventArgs e)
        {

        }
        /// <summary>
        /// Shows the cash, credit, customer-credit and cheque boxes and their labels while the box
        /// is ticked, and hides all eight when it is cleared.
        /// </summary>
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            if (chkMSMode.Checked)
            {
                label11.Visible = true;
                label22.Visible = true;
                label23.Visible = true;
                label21.Visible = true;
                txtCash.Visible = true;
                txtCredit.Visible = true;
                txtCustCredit.Visible = true;
                txtCheque.Visible = true;
            }
            else
            {
                label11.Visible = false;
                label22.Visible = false;
                label23.Visible = false;
                label21.Visible = false;
                txtCash.Visible = false;
                txtCredit.Visible = false;
                txtCustCredit.Visible = false;
                txtCheque.Visible = false;
            }
        }
    }
}
