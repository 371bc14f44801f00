/*
 * Holds the state of an order-booking screen and lets other screens push values into it through
 * public methods: customer code, rate, MRP, sale person, item, sub-item details, payment split,
 * cashier name and user level. PassValue is the main entry point. It stores a customer code and
 * calls GETPASSVALUECUST, which reads that customer's row from APOS_Customer and fills the
 * customer fields and the shared statetype. Most of these methods only copy arguments into
 * controls or fields, and later code reads the fields. PassMS turns every payment amount into a
 * two-decimal string before storing it. The constructor prepares the connection before the
 * controls are built.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace POS
{
    public partial class OrderBooking : Form
    {
        #region Object Creation.
        /// <summary>
        /// Connection used by the adapter in GETPASSVALUECUST; PassValue and GETPASSVALUECUST both
        /// close it in their finally blocks, and closing an already closed SqlConnection does
        /// nothing.
        /// </summary>
        SqlConnection con = new SqlConnection();
        DataMAccess dmac = new DataMAccess();
        DataLAccess dlac = new DataLAccess();
        /// <summary>
        /// Second connection object, built in the constructor from the connection string that dmac
        /// exposes after CreateConnection, so it is separate from con.
        /// </summary>
        SqlConnection mcon;
        SqlCommand cmd, cmdGCD, cmdCBOTH, cmdORDERPAPER;
        SqlDataAdapter da;
        /// <summary>
        /// Each lookup gets its own DataSet field; GETPASSVALUECUST replaces dsCUSTINFO with a new
        /// instance on every call instead of refilling the old one.
        /// </summary>
        DataSet ds, dsUOM, dsPURITEM, dsPUROPN, dsITEMDET, dsCUSTMOB, dsGMRP, dsTITLE, dsITEMTAX;
        DataSet dsDEFTITLE, dsCUSTCARD, dsCUSTINFO, dsSName, dsip, dsTSN, dsETAX, dsTXN, dsFACTOR1, dsFACTOR2, dsOTRATEMASTER;
        DataSet dsORDERTYPE, dsCUSTDISC, dsIF, dsIFRate, dsIFQoh, dsI, dsC, dsG, dsSETTCODE, dsORDERPAPER, dsCELLEMPNAME, dsRPTPATH;
        DataTable dt;
        DataRow dr;
        SqlDataReader readMOBILE, readCARD, readCUST;
        Regex remail, gstin;
        byte[] photo_aray;
        public int rowIndex;
        public int count;
        public int copies;
        public int no;
        public int imrp, screenno;
        /// <summary>
        /// Starts at -1, a value that matches no grid row because row indexes begin at 0.
        /// </summary>
        public int index = -1;
        public double muom, mcuom, malteruom, mcalteruom, mrpuom, mrpcuom, mrpalteruom, mrpcalteruom, conversionunit;
        public string userlevel = "";
        public string operationaluid = "";
        public string bform = "OB";
        /// <summary>
        /// statetype defaults to INTRA and GETPASSVALUECUST overwrites it with the customer's
        /// Cust_StateType; a blank or NULL value there sets it back to INTRA.
        /// </summary>
        public string mstval = "0", statetype = "INTRA";
        /// <summary>
        /// Switches in these fields are kept as strings such as "True"/"False" or "N" rather than
        /// bool, so any test on them has to compare text exactly, including case.
        /// </summary>
        public string set = "", cqoh = "False", itype = "I", idisctype = "P - Percentage", spman = "False", scmc = "Mobile";
        public string sbs = "N", eqohonbook = "False", searchvalue = "";
        public string sno = "", serprefix = "", dlcpos = "False", getserialno = "", cdactivate = "False", orderqrdisplay = "False";
        /// <summary>
        /// cashier is empty until SNMDATA runs, and SNMDATA never leaves it empty.
        /// </summary>
        string getsettmode = "", settmode = "", orderstatus = "", prefno = "", cashier = "", sname = "", settamount = "0.00", setttype = "";
        public double caldiscount, totalCess, tchand, vat;
        /// <summary>
        /// Payment amounts start as the formatted zero "0.00" and reference fields start as empty
        /// strings; PassMS overwrites all of them. The cash field is separate and stays null until
        /// PassMS sets it.
        /// </summary>
        string ccredit = "0.00", custcredit = "0.00", cheque = "0.00", tranamt = "0.00", llcard = "0.00", membercredit = "0.00", mpcredit = "0.00", staffcredit = "0.00", pbcoupon = "0.00", paytm = "0.00", acr = "0.00", gpay = "0.00", phonepe = "0.00", upi = "0.00", amazonpay = "0.00", bharatpe = "0.00", cnamt = "0.00", couponcode = "", chequeno = "", chqbankname = "", transactionno = "", banknm = "", paymentdue = "", paymentduedate = "", buyerorderno = "", buyerorderdate = "";
        string tn = "0", plantype = "M", df = "N", amrpprice = "False", getappdisc = "0", printernm = "", productkeyup = "N", reportpath = "";
        string ochar = "False";
        public string expire = "N", getposcode = "", lid = "False", spd = "False", scatbill = "N", taxenbl = "False", dir = "2", dirs = "2", dirbrate = "2", samemrp = "False", geticode = "";
        public string showpcost = "False", activesalesbom = "False", otrate = "False", helptext = "", commpercal = "A", getlpcost = "N";
        /// <summary>
        /// One ToolTip instance is created with the form and kept for its lifetime.
        /// </summary>
        private ToolTip tooltip = new ToolTip();
        public double rate, quantity, disc, total, tAmount, discount1, discount3, caldiscount1, caldiscount2, qoh1, value, values, quan, qoh;
        public double fqoh1, fqty1, iqoh2, ifqty2, sqoh, sqoh1, siqoh2, sifqty2, roundtax, roundvalue, round1, round, chrgamt, chrgper, stvalue, vtvalue, calVAT1, calVAT2, vat1, vat2;
        /// <summary>
        /// These string fields have no initializer, so each stays null until some method assigns
        /// it; cash is one of them, unlike the "0.00" payment fields above.
        /// </summary>
        public string itemrate, orderNo, orderdate, type, oetype, date, dmplace, msmode, btransfer, cash, bchand, uom, alteruom, fuom, tbchand, mscheck, pos, cashHand, sdate, taxcode, taxon;
        public string cumtype, crate, qsitem, refno, custcode, bchand1, cashpayment, billprint, ic, ig, disctype, discrangefrm, discrangeto, billed, fqty, freeitem, billtype, resultqoh, fdescription;
        public string frate, assignloc, ae, firm, operat, pcpos, mname, mip, cumtype1, stax1, taxod, Structaxtype1, tsn, taxon1, sdo, ratetext, cdisccode, cdisctype;
        public string iqoh, ifqty, taxcode1, timeexpiry, TaxType, fqoh, expdate, purcost, qoh2, FQOH, freeqty, custdiscdate, freewith, rsltqoh, ifqty1, iqoh1, reorder, nonTaxAmt, itemdesc, frmtype;
        public string icode, desc, size, color, srsltqoh, siqoh, sifqty, siqoh1, sifqty1, stax, valuetype, taxtype, defloc, searchcustid, cntno, cid, Structaxtype, itemrateget;
        public double getroundvalue, cessper, cessamt, discount4, spcomm, spcommamt, nontax;
        public double calTaxAmt;
        public double calVAT;
        public double subtotal, netamount, subtotal2, totalTax, totalNonTax;
        public double totalquan;
        public double gettt, trqoh, trfqty, tqoh, qoh3, cquan;
        public double sgst, cgst, igst, subvalue;
        public string gettax, str, code;
        public string subvalue1;
        public string session;
        public string showSChrg;
        bool imactaltuom;
        public string cno;
        int i;
        public string optype, ordertype;
        public string @add, add1, city, state, country, pin, contact, TIN;
        public string Header;
        public string rolevel;
        public string custig, custdiscto;
        #endregion
        #region Controls.
        /// <summary>
        /// Control fields used by the methods below; the constructor calls InitializeComponent
        /// before any of these methods can be reached from outside.
        /// </summary>
        private IContainer components;
        private ToolStrip toolStrip1;
        private ToolStripButton toolStripButton1;
        private Panel panel2;
        private TextBox txtRemark;
        private Label label12;
        private Label label10;
        private PictureBox pictureBox1;
        private TextBox txtCustCode;
        private Label label9;
        private ComboBox cmbOBooking;
        private Label label8;
        private ComboBox cmbOOperation;
        private Label label7;
        private ComboBox cmbPOS;
        private Label label6;
        private Label label5;
        private Panel panel3;
        private Button btnADDITEM;
        private Label labelDisc;
        private Label label18;
        private TextBox txtRate;
        private Label label17;
        private TextBox txtDescription;
        private Label label15;
        private PictureBox pictureBox3;
        private Label label14;
        private TextBox txtSNo;
        private Label label13;
        private TextBox txtDisc;
        private Panel panel1;
        private TextBox txtCustName;
        private TextBox txtCustPhoneNo;
        private TextBox txtGSTIN;
        private Label label4;
        private Label label2;
        private Label label1;
        private DateTimePicker dateOD;
        private DateTimePicker dateOB;
        private Panel panel6;
        private TextBox txtNAmount;
        private TextBox txtCess;
        private TextBox txtVAT;
        private TextBox txtDiscount;
        private TextBox txtSTotal;
        private TextBox txtOrderNo;
        private Label label16;
        private Label label24;
        private Label label25;
        private Label label26;
        private Label label27;
        private Label label28;
        private Panel panel4;
        private TextBox txtDiscount1;
        private Label label31;
        private TextBox txtAdvanceAmt;
        private Label label30;
        private Label label29;
        private TextBox txtTotalAmount;
        private Label label36;
        private Panel panel5;
        private DataGridView dgvOE;
        private Button btnSave;
        private Button btnModify;
        private TextBox txtBInst;
        private Label label22;
        private TextBox txtDMsg;
        private Label label21;
        private DateTimePicker timeOD;
        private DateTimePicker timeOB;
        private Button btnClose;
        private ToolStripButton toolStripNew;
        private ToolStripButton toolStripButton3;
        private ToolStripDropDownButton toolStripDropDownButton1;
        private PictureBox pictureBox2;
        private Button btnDelete;
        private TextBox txtTaxAmt;
        private Label label38;
        public TextBox txtCode;
        private ComboBox cmbTitle;
        private ComboBox cmbCity;
        private Label label20;
        public NumericUpDown numericUpDown3;
        private Label label19;
        private TextBox txtQOH;
        private ComboBox cmbOType;
        private Label label39;
        private TextBox txtSChrgAmt;
        private Label label40;
        private TextBox txtSChrgPer;
        private Label label41;
        private DateTimePicker dateOrder;
        private Label label42;
        private Label label43;
        private TextBox txtCard;
        private Label label3;
        public TextBox txtMRP;
        private PictureBox PRODUCTPIC;
        private Label label70;
        private RadioButton rbtnCUSTM;
        private RadioButton rbtnCUSTN;
        private Label lblCurrQOH;
        private Label label44;
        private ToolStripMenuItem printPickLoadingSlipToolStripMenuItem;
        private ToolStripMenuItem showPickLoadingSlipToolStripMenuItem;
        private Label label46;
        private Label lblsuppcode;
        private Label label74;
        private Label lblPurCost;
        private Label lblPurGST;
        private Label label73;
        private Label label47;
        private Label lblLPurCost;
        private CeLearningToggle ceLearningToggleTax;
        private GroupBox grpTAX;
        private Label label78;
        private Label label77;
        private Label label76;
        private TextBox txtSGST;
        private TextBox txtIGST;
        private TextBox txtCGST;
        private Label label80;
        private ComboBox cmbOrderType;
        public TextBox txtSP;
        private Label lblCardPoint;
        private Label label61;
        private Label lblCardValue;
        private Label label23;
        private Label lblMemType;
        private Label label33;
        public Button btnSaveOrder;
        public ComboBox cmbSettMode;
        public CheckBox chkMSMode;
        public CheckBox chkISDB;
        private Label lblCurrQOHMRP;
        private Label label83;
        private Label label11;
        private Label lblStock;
        private Label lblUNITTYPE;
        private Label lbluc;
        private Label label81;
        private ComboBox cmbUOM;
        public CheckBox chkPaymentQR;
        private DataGridView dgvEmployeeList;
        private DataGridView dgvILEmployeeList;
        public DataGridView dgvProductList;
        public TextBox txtSalePerson;
        private DataGridViewTextBoxColumn S_No;
        private DataGridViewTextBoxColumn Item_Code;
        private DataGridViewTextBoxColumn Item_Description;
        private DataGridViewTextBoxColumn Sub_Rate;
        private DataGridViewTextBoxColumn Item_Qty;
        private DataGridViewTextBoxColumn Sub_Total;
        private DataGridViewTextBoxColumn Net_Amount;
        private DataGridViewTextBoxColumn Serial_No;
        private DataGridViewTextBoxColumn Mfg_Date;
        private DataGridViewTextBoxColumn Expiry_Date;
        private DataGridViewTextBoxColumn Exp_Allow;
        private DataGridViewTextBoxColumn Item_Group;
        private DataGridViewTextBoxColumn Item_Category;
        private DataGridViewTextBoxColumn Sub_Item;
        private DataGridViewTextBoxColumn Discount_Percentage;
        private DataGridViewTextBoxColumn Tax_Percentage;
        private DataGridViewTextBoxColumn Discount;
        private DataGridViewTextBoxColumn Tax;
        private DataGridViewTextBoxColumn Taxable_Amt;
        private DataGridViewTextBoxColumn Tax_Code;
        private DataGridViewTextBoxColumn Barcode;
        private DataGridViewTextBoxColumn Coupon_Id;
        private DataGridViewTextBoxColumn Ch_Rate;
        private DataGridViewTextBoxColumn Add_On;
        private DataGridViewTextBoxColumn Combo_Code;
        private DataGridViewTextBoxColumn Combo_Flag;
        private DataGridViewTextBoxColumn Item_Type;
        private DataGridViewTextBoxColumn Free_With;
        private DataGridViewTextBoxColumn NonTax_Amt;
        private DataGridViewTextBoxColumn Item_Rate;
        private DataGridViewTextBoxColumn SGST_Per;
        private DataGridViewTextBoxColumn SGST_Value;
        private DataGridViewTextBoxColumn CGST_Per;
        private DataGridViewTextBoxColumn CGST_Value;
        private DataGridViewTextBoxColumn Item_MRP;
        private DataGridViewTextBoxColumn INTYPE;
        private DataGridViewTextBoxColumn CESS_Per;
        private DataGridViewTextBoxColumn CESS_Value;
        private DataGridViewTextBoxColumn Sale_Person;
        private DataGridViewTextBoxColumn COMM_Per;
        private DataGridViewTextBoxColumn COMM_Value;
        private DataGridViewTextBoxColumn PurCost_L;
        private DataGridViewTextBoxColumn PurCost_A;
        private DataGridViewTextBoxColumn Supplier_Code;
        private DataGridViewTextBoxColumn Pur_Tax;
        private DataGridViewTextBoxColumn S_UOM;
        private DataGridViewTextBoxColumn M_UOM;
        private DataGridViewTextBoxColumn U_C;
        private DataGridViewTextBoxColumn UNIT_TYPE;
        private DataGridViewTextBoxColumn HSN_SAC;
        #endregion
        #region Custom veribales
        /// <summary>
        /// Order matters here: CreateConnection runs first so that dmac.SqlCon carries a connection
        /// string when mcon copies it. The size is set after InitializeComponent so that it
        /// replaces whatever size the component setup applied, making the form fill the primary
        /// screen's working area.
        /// </summary>
        public OrderBooking()
        {
            dmac.CreateConnection();
            mcon = new SqlConnection(dmac.SqlCon.ConnectionString);
            InitializeComponent();
            Size = Screen.PrimaryScreen.WorkingArea.Size;
        }        
        /// <summary>
        /// Stores the code in set, shows it in txtCustCode and then loads that customer. Errors
        /// inside GETPASSVALUECUST are reported by its own handlers, so these catch blocks only see
        /// failures from the two assignments before the call.
        /// </summary>
        public void PassValue(String getccode)
        {
            try
            {
                set = getccode;
                this.txtCustCode.Text = getccode;
                GETPASSVALUECUST(txtCustCode);
            }
            catch (SqlException ex)
            {
                // The numbered captions tell the message boxes of the different methods apart, so
                // a reported error shows which block caught it.
                MessageBox.Show(ex.Message, "ERROR 56", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 60", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                con.Close();
            }
        }
        /// <summary>
        /// Reads the customer code from the Text of the box passed in. On a match, fills name,
        /// GSTIN, city, membership, title, sale person, phone and card, and sets statetype. Focus
        /// then moves to the item code box.
        /// </summary>
        private void GETPASSVALUECUST(TextBox getccode)
        {
            try
            {
                String query = "select Title,Cust_Name,Cust_EmailId,Cust_TINNO,Cust_City,Cust_Credit,Cust_MobileNo,Cust_Identifier,Value,Point,Member_Type,Cust_StateType,Cust_SalePerson" +
                    " from APOS_Customer where Cust_Code=@Cust_Code";                                    
                // The code goes in as a command parameter, not into the SQL text, so quotes or
                // other characters in it cannot change the query.
                da = new SqlDataAdapter(query, con);
                da.SelectCommand.Parameters.AddWithValue("Cust_Code", getccode.Text);
                // A new DataSet on each call stops rows of an earlier customer from staying in the
                // "APOS_Customer" table. Fill adds rows to a table that already exists.
                dsCUSTINFO = new DataSet();
                da.Fill(dsCUSTINFO, "APOS_Customer");
                // With no matching row, none of the customer controls change, so the previous
                // customer's name, phone and so on stay on screen. For example, an unknown code
                // leaves txtCustName as it was, and focus still moves to txtCode.
                if (dsCUSTINFO.Tables["APOS_Customer"].Rows.Count > 0)
                {
                    txtCustName.Text = dsCUSTINFO.Tables["APOS_Customer"].Rows[0]["Cust_Name"].ToString();
                    txtGSTIN.Text = dsCUSTINFO.Tables["APOS_Customer"].Rows[0]["Cust_TINNO"].ToString();
                    cmbCity.Text = dsCUSTINFO.Tables["APOS_Customer"].Rows[0]["Cust_City"].ToString();
                    // A database NULL turns into an empty string through ToString, so both NULL
                    // and blank Member_Type show as SILVER.
                    if (string.IsNullOrEmpty(dsCUSTINFO.Tables["APOS_Customer"].Rows[0]["Member_Type"].ToString()) == true)
                    {
                        lblMemType.Text = "SILVER";
                    }
                    else
                    {
                        lblMemType.Text = dsCUSTINFO.Tables["APOS_Customer"].Rows[0]["Member_Type"].ToString();
                    }
                    cmbTitle.Text = dsCUSTINFO.Tables["APOS_Customer"].Rows[0]["Title"].ToString();
                    // Same NULL-or-blank rule as Member_Type: either one gives the default INTRA.
                    if (string.IsNullOrEmpty(dsCUSTINFO.Tables["APOS_Customer"].Rows[0]["Cust_StateType"].ToString()) == true)
                    { this.statetype = "INTRA"; }
                    else
                    {
                        this.statetype = dsCUSTINFO.Tables["APOS_Customer"].Rows[0]["Cust_StateType"].ToString();
                    }
                    txtSalePerson.Text = dsCUSTINFO.Tables["APOS_Customer"].Rows[0]["Cust_SalePerson"].ToString();                  
                    txtCustPhoneNo.Text = dsCUSTINFO.Tables["APOS_Customer"].Rows[0]["Cust_MobileNo"].ToString();
                    txtCard.Text = dsCUSTINFO.Tables["APOS_Customer"].Rows[0]["Cust_Identifier"].ToString();
                    // After a successful load the mobile-style customer option is selected; it is
                    // not changed when no row is found.
                    rbtnCUSTM.Checked = true;
                }
                // Sits inside the try, so focus only moves when the query and the field copies
                // succeed; an exception skips it and shows a message box instead.
                txtCode.Focus();
                
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 108", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 112", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                // Closes con whether the lookup succeeded or failed.
                con.Close();
            }
        }
        /// <summary>
        /// Only updates the MRP text box; no field or calculation is touched here.
        /// </summary>
        public void PassMRP(string mrp)
        {
            txtMRP.Text = mrp;
        }
        /// <summary>
        /// Moves focus to the quantity spinner after setting the rate, so the user can type a
        /// quantity next.
        /// </summary>
        public void PassRate(string rate)
        {
            txtRate.Text = rate;
            numericUpDown3.Focus();
        }
        /// <summary>
        /// Only sets txtSP; txtSalePerson is filled separately by PassASPCode and by the customer
        /// lookup.
        /// </summary>
        public void PassSPCode(String p)
        {
            txtSP.Text = p;
        }
        public void PassASPCode(String p)
        {
            txtSalePerson.Text = p;
        }
        /// <summary>
        /// Sets the item code and description and resets the discount box to "0" for the newly
        /// chosen item. A null argument throws NullReferenceException at ToString, and that
        /// exception is not caught here.
        /// </summary>
        public void PassValue1(String get, String get1)
        {
            txtCode.Text = get.ToString();
            txtDescription.Text = get1.ToString();
            txtDisc.Text = "0";
        }
        public void SubItemValue(string rate, string desc, string qoh, string date, string tax)
        {
            txtRate.Text = rate;
            txtDescription.Text = desc;
            qoh1 = Convert.ToDouble(qoh);
            txtQOH.Text = qoh;
            taxcode = tax;
            timeexpiry = date;
            ActiveControl = numericUpDown3;
        }
        #endregion
        #region Get Details In Form Load
        /// <summary>
        /// Stores the name as given in sname and derives cashier from it. For example, null or ""
        /// gives "Admin", and "Ravi" gives "Ravi".
        /// </summary>
        public void SNMDATA(String snm)
        {
            sname = snm;
            if (string.IsNullOrEmpty(sname) == true)
            {
                cashier = "Admin";
            }
            else
            {
                cashier = sname;
            }
        }
        #region Get Payment Mode.
        /// <summary>
        /// Receives the split of a payment across modes. Amount arguments are parsed and
        /// re-formatted to two decimals, for example "12.5" becomes "12.50" and a null string
        /// becomes "0.00". Number, bank, due and buyer-order arguments are stored unchanged. An
        /// empty or non-numeric amount throws FormatException partway through, which leaves the
        /// fields before it updated and those after it unchanged; nothing here catches that.
        /// </summary>
        public void PassMS(String mcash, String mcheque, string mchequeno, string mchqbanknm, String mcbcard, String mcredit, String macr, String mmemcredit, String mmempcredit, String mstaffcredit, String mpbcoupon, String mcouponcode, String mllcard, String mtranamt, String mtransactionno, string mbankname, String mpaytm, string mgpay, string mphonepe, string mupi, string mamazonpay, string mbharatpe, string mpmtdue, string mpmtduedate, string mbuyerorderno, string mbuyerorderdate)
        {
            // The "0.00" format rounds to two places, so an input such as "10.005" is stored as a
            // rounded two-decimal string rather than as the raw text.
            cash = Convert.ToDouble(mcash).ToString("0.00");
            cheque = Convert.ToDouble(mcheque).ToString("0.00");
            chequeno = mchequeno;
            chqbankname = mchqbanknm;
            ccredit = Convert.ToDouble(mcbcard).ToString("0.00");
            custcredit = Convert.ToDouble(mcredit).ToString("0.00");
            acr = Convert.ToDouble(macr).ToString("0.00");
            membercredit = Convert.ToDouble(mmemcredit).ToString("0.00");
            mpcredit = Convert.ToDouble(mmempcredit).ToString("0.00");
            staffcredit = Convert.ToDouble(mstaffcredit).ToString("0.00");
            pbcoupon = Convert.ToDouble(mpbcoupon).ToString("0.00");
            // The coupon code is copied as text without parsing, unlike the coupon amount pbcoupon
            // above it.
            couponcode = mcouponcode;
            llcard = Convert.ToDouble(mllcard).ToString("0.00");
            tranamt = Convert.ToDouble(mtranamt).ToString("0.00");
            transactionno = mtransactionno;
            banknm = mbankname;
            paytm = Convert.ToDouble(mpaytm).ToString("0.00");
            gpay = Convert.ToDouble(mgpay).ToString("0.00");
            phonepe = Convert.ToDouble(mphonepe).ToString("0.00");
            upi = Convert.ToDouble(mupi).ToString("0.00");
            amazonpay = Convert.ToDouble(mamazonpay).ToString("0.00");
            bharatpe = Convert.ToDouble(mbharatpe).ToString("0.00");
            // The due amount and due date are kept as the raw strings passed in, with no number or
            // date parsing.
            paymentdue = mpmtdue;
            paymentduedate = mpmtduedate;
            buyerorderno = mbuyerorderno;
            buyerorderdate = mbuyerorderdate;
        }
        #endregion
        #endregion
        #region Item Level
        /// <summary>
        /// Stores the caller's level and user id as given, with no checks; later code can read
        /// userlevel and operationaluid from these fields.
        /// </summary>
        public void LevelDATA(String level, String userid)
        {
            userlevel = level;
            operationaluid = userid;
        }
        #endregion
    }
}
