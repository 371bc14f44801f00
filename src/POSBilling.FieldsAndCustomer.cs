/*
 * Part of the POSBilling form that holds its default settings and running state, opens a database
 * connection when the form is built, and fills the customer and consignee fields from
 * APOS_Customer. PassValue and PassValueCons are the public entry points. Each one stores the code
 * it is given in set or consset, writes the code into its textbox, and then runs a private lookup.
 * That lookup reads a single row by Cust_Code through the da adapter and the dsCUSTINFO dataset,
 * which every lookup reassigns. Errors are shown in a message box rather than thrown, and con is
 * closed in every finally block.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using ZXing.QrCode;

namespace POS
{
    public partial class POSBilling : Form
    {
        /// <summary>
        /// Built here but only connected in the constructor, where CreateConnection must run before
        /// SqlCon is read to make mcon.
        /// </summary>
        private DataMAccess dmac = new DataMAccess();
        private SqlConnection con = new SqlConnection();
        private SqlConnection mcon = new SqlConnection();
        private SqlConnection iconn = new SqlConnection();
        private DataLAccess dlac = new DataLAccess();
        /// <summary>
        /// ZXing encoding options for QR images, kept for the whole life of the form.
        /// </summary>
        private QrCodeEncodingOptions optionqrcode = new QrCodeEncodingOptions();
        private string helptext = "";
        /// <summary>
        /// Many settings are kept as strings rather than booleans, some as "Y"/"N" and others as
        /// "False"/"True", so any comparison must use the same spelling as the default.
        /// </summary>
        private string pdshow = "N";
        private string gshow = "N";
        private string pdtext1 = "";
        private string pdtext2 = "";
        private string pdatext2 = "PRINTING BILL.....";
        private string lid = "False";
        private string samemrp = "False";
        private string se = "N";
        private string memtype = "";
        private string cardad = "1";
        private string smemtype = "";
        private string tsamt = "0";
        private string pntg = "A";
        private string calcou = "N";
        private string cmtmrp = "N";
        private string cmtig = "N";
        private string phnoman = "False";
        private string spman = "False";
        private string appcpncc = "Y";
        private string dbanknm = "";
        private string ftmpnt = "N";
        private string billformat = "";
        private string sformat = "N";
        private string ratedg = "N";
        private string qsactive = "N";
        private string asbsap = "N";
        private string scmc = "Mobile";
        private string calpntonsave = "N";
        private string pntsms = "N";
        private string scatbill = "N";
        /// <summary>
        /// These four start as the text "2", not as numbers, so code that uses them must parse them
        /// first.
        /// </summary>
        private string dir = "2";
        private string dirs = "2";
        private string dird = "2";
        private string dirbrate = "2";
        private string holdno = "";
        private string serprefix = "";
        private string dlcpos = "False";
        private string serialNo = "False";
        private string serialnogrp = "False";
        private string bsnoform = "PB";
        private string coupnval = "A";
        private string calpntaa = "Y";
        private string calpntes = "N";
        private string refpntes = "N";
        private string custsms = "False";
        private string sendcustsms = "False";
        private string tn = "0";
        private string plantype = "M";
        private string df = "N";
        private string getlpcost = "N";
        private string asitc = "Y";
        private string productkeyup = "N";
        private string reportpath = "";
        private string consigneeoutput = "";
        private string firstuom = "";
        private string seconduom = "";
        private ToolTip tooltip = new ToolTip();
        /// <summary>
        /// Public fields below can be read and set by other forms. Money and point values start as
        /// formatted strings such as "0.00" and must be parsed before any arithmetic.
        /// </summary>
        public string operationaluid = "";
        public string bform = "PB";
        public string cnamt = "0.00";
        /// <summary>
        /// Starts as "INTRA". GETPASSVALUECUST replaces it with the customer's Cust_StateType, or
        /// with "INTRA" again when that column is blank.
        /// </summary>
        public string statetype = "INTRA";
        public string consstatetype = "INTRA";
        public string set = "";
        public string consset = "";
        public string bcprice = "False";
        public string amrpprice = "False";
        public string totalpoint = "0.00";
        public string getbilltype = "Unhold";
        public string intype = "I";
        public string RCM = "N";
        public string presskey = "N";
        public string smsamt = "N";
        public string dsblpntedt = "N";
        public string smsadmamt = "N";
        public string gbmem = "N";
        public string extdetail = "False";
        public string paymentdue = "N";
        public string transactionno = "";
        public string chqbankname = "";
        public string paymentduedate = "";
        public string buyerorderno = "";
        public string buyerorderdate = "";
        public string getserialno = "";
        public string passserialno = "";
        public string showcbhpb = "False";
        public string otrate = "False";
        public string coupontype = "";
        public string couponprint = "False";
        public string showdefqr = "N";
        public string qrcodetext = "";
        public string cqoh = "False";
        public string taxenbl = "False";
        public string expire = "N";
        public string sname = "";
        public string chequeno = "";
        public string upoint = "0.00";
        public string damt = "0.00";
        public string lesspoint = "0.0";
        public string fdamt = "0.00";
        public string perpoint = "0.00";
        public string idisctype = "P - Percentage";
        public string btcode = "";
        public string btname = "";
        public string bcategory = "";
        public string bprogramme = "";
        public string bmemjoindate = "";
        public string bmemvalidity = "";
        public string bremark = "";
        public string activesalesbom = "False";
        public string couponprinternm = "";
        public string printernm = "";
        public string thermal3printernm = "";
        public string a4printernm = "";
        public string commpercal = "A";
        public string getappdisc = "0";
        /// <summary>
        /// Both paths start at the D: drive root, written with an escaped backslash.
        /// </summary>
        public string path = "D:\\";
        public string networkpath = "D:\\";
        public string qronnetworkpath = "N";
        public string wasalebill = "N";
        public string wanoprntsalebill = "N";
        public string wacoupon = "N";
        public string wanoprntcoupon = "N";
        public string searchcustid = "False";
        public string custlimit = "0";
        public string cashier = "";
        public string pdiscount = "0.00";
        public string couponcode = "";
        public string banknm = "";
        public string ochar = "False";
        /// <summary>
        /// Each wallet amount is held on its own as text, starting at "0.00".
        /// </summary>
        public string gpay = "0.00";
        public string phonepe = "0.00";
        public string upi = "0.00";
        public string amazonpay = "0.00";
        public string bharatpe = "0.00";
        public string comsname = "";
        public string calcoupnt = "N";
        public string refpmemcard = "";
        public string refpad = "0";
        public string refpdiscount = "0";
        public string reflesspoint = "0";
        public string reftotalpoint = "0";
        public string pdactivate = "False";
        public string cdactivate = "False";
        public string posscreendisplay = "False";
        public string billqrdisplay = "False";
        public string pddefmsg = "False";
        public string defmsgtype = "Text";
        public string accountname = "";
        public string accountno = "";
        public string accountupi = "";
        public string ifsccode = "";
        public string upiencodedsign = "";
        public string upiorgid = "";
        public string defqr = "ACCOUNT QR";
        public string tranremark = "";
        /// <summary>
        /// Both indexes start at -1, which is outside every valid zero-based index, until some code
        /// sets them.
        /// </summary>
        public int index = -1;
        public int copies = 1;
        public int couponcopies = 1;
        public int qrcurrindex = -1;
        public int gtcpncpy = 1;
        /// <summary>
        /// Starts at 10; nothing in this part uses it.
        /// </summary>
        public int mobnolength = 10;
        
        public POSBilling()
        {
            dmac.CreateConnection();
            // Copies only the connection string, so mcon is a separate connection object from
            // dmac.SqlCon.
            mcon = new SqlConnection(dmac.SqlCon.ConnectionString);
            InitializeComponent();
            // Set after InitializeComponent so the designer's size does not overwrite it. The form
            // fills the primary screen's working area, which leaves out the taskbar.
            Size = Screen.PrimaryScreen.WorkingArea.Size;
        }
        
        public void PassValue(string getccode)
        {
            // The value is stored in set before the lookup runs, so set keeps the passed code even
            // when no customer row matches.
            try
            {
                set = getccode;
                txtCustomer.Text = getccode;
                // GETPASSVALUECUST catches its own errors, so the catch blocks here only see
                // failures from the two assignments above.
                GETPASSVALUECUST(txtCustomer);
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 65", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 69", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                // Closing a connection that is already closed does nothing, so this is harmless
                // after the inner method has already closed con.
                con.Close();
            }
        }
        
        public void PassValueCons(string getccode)
        {
            try
            {
                consset = getccode;
                txtConsCustCode.Text = getccode;
                // Works the same way as PassValue, but writes to the consignee fields and to
                // consset.
                GETPASSVALUECONSCUST(txtConsCustCode);
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 87", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 91", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                con.Close();
            }
        }
        
        private void GETPASSVALUECUST(TextBox getccode)
        {
            try
            {
                // Reads one customer's contact, credit, card and state-type columns. The code is
                // passed as a parameter, not joined into the SQL text.
                string sqlstrCUST = "select Title,Cust_Name,Cust_EmailId,Cust_TINNO,Cust_City,Cust_Credit,Cust_MobileNo,Cust_Identifier,Value,Point,Member_Type,Cust_StateType from APOS_Customer " +
                    "where Cust_Code=@Cust_Code";
                // A new adapter and dataset replace the shared ones on every call, so leftover
                // rows from an earlier lookup are never read.
                da = new SqlDataAdapter(sqlstrCUST, con);
                da.SelectCommand.Parameters.AddWithValue("Cust_Code", getccode.Text);
                dsCUSTINFO = new DataSet();
                // Fill opens con itself if it is closed and closes it again afterwards.
                da.Fill(dsCUSTINFO, "APOS_Customer");

                // When nothing matches, the form's fields and statetype keep whatever values they
                // held before, such as the last customer's data.
                if (dsCUSTINFO.Tables["APOS_Customer"].Rows.Count > 0)
                {
                    // Only the first row is used. Each value is turned into text with ToString, so
                    // a NULL column shows as an empty string.
                    txtCustName.Text = dsCUSTINFO.Tables["APOS_Customer"].Rows[0]["Cust_Name"].ToString();
                    txtEMAILID.Text = dsCUSTINFO.Tables["APOS_Customer"].Rows[0]["Cust_EmailId"].ToString();
                    txtGSTINNO.Text = dsCUSTINFO.Tables["APOS_Customer"].Rows[0]["Cust_TINNO"].ToString();
                    cmbCity.Text = dsCUSTINFO.Tables["APOS_Customer"].Rows[0]["Cust_City"].ToString();
                    lblCreditLimit.Text = dsCUSTINFO.Tables["APOS_Customer"].Rows[0]["Cust_Credit"].ToString();
                    cmbTitle.Text = dsCUSTINFO.Tables["APOS_Customer"].Rows[0]["Title"].ToString();
                    lblCardValue.Text = dsCUSTINFO.Tables["APOS_Customer"].Rows[0]["Value"].ToString();
                    lblCardPoint.Text = dsCUSTINFO.Tables["APOS_Customer"].Rows[0]["Point"].ToString();
                    lblMemType.Text = dsCUSTINFO.Tables["APOS_Customer"].Rows[0]["Member_Type"].ToString();
                    txtContactNo.Text = dsCUSTINFO.Tables["APOS_Customer"].Rows[0]["Cust_MobileNo"].ToString();
                    txtCard.Text = dsCUSTINFO.Tables["APOS_Customer"].Rows[0]["Cust_Identifier"].ToString();
                    // A DBNull or empty Cust_StateType becomes "INTRA". A stored "INTER" is copied
                    // as it is.
                    statetype = (string.IsNullOrEmpty(dsCUSTINFO.Tables["APOS_Customer"].Rows[0]["Cust_StateType"].ToString()) ? "INTRA" : dsCUSTINFO.Tables["APOS_Customer"].Rows[0]["Cust_StateType"].ToString());
                    // Selects the radio button for a found customer only when a row matched.
                    rbtnCUSTM.Checked = true;
                }
                // Focus moves to txtCode whether or not a customer was found.
                txtCode.Focus();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 136", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 140", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                con.Close();
            }
        }
        
        private void GETPASSVALUECONSCUST(TextBox getccode)
        {
            try
            {
                // Reads fewer columns than the customer lookup. City, credit, card, points and
                // state type are not loaded for a consignee.
                string sqlstrCUST = "select Title,Cust_Name,Cust_EmailId,Cust_TINNO,Cust_MobileNo from APOS_Customer where Cust_Code=@Cust_Code";
                da = new SqlDataAdapter(sqlstrCUST, con);
                da.SelectCommand.Parameters.AddWithValue("Cust_Code", getccode.Text);
                dsCUSTINFO = new DataSet();
                da.Fill(dsCUSTINFO, "APOS_Customer");

                // As with the customer, a missing row leaves the consignee fields unchanged.
                if (dsCUSTINFO.Tables["APOS_Customer"].Rows.Count > 0)
                {
                    txtConsCustName.Text = dsCUSTINFO.Tables["APOS_Customer"].Rows[0]["Cust_Name"].ToString();
                    txtConsEmailId.Text = dsCUSTINFO.Tables["APOS_Customer"].Rows[0]["Cust_EmailId"].ToString();
                    txtConsGstIn.Text = dsCUSTINFO.Tables["APOS_Customer"].Rows[0]["Cust_TINNO"].ToString();
                    cmbConsTitle.Text = dsCUSTINFO.Tables["APOS_Customer"].Rows[0]["Title"].ToString();
                    txtConsMobNo.Text = dsCUSTINFO.Tables["APOS_Customer"].Rows[0]["Cust_MobileNo"].ToString();
                    // Selects the consignee radio button only when a row matched.
                    rbtnConsM.Checked = true;
                }
                // Unlike the customer path, focus goes back to the code box itself.
                txtConsCustCode.Focus();
            }
            catch (SqlException ex)
            {
                // Each catch block in this part uses its own caption, so the dialog shows which
                // method and which kind of exception caused it.
                MessageBox.Show(ex.Message, "ERROR 171", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 175", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                con.Close();
            }
        }
    }
}
