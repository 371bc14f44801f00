/*
 * Holds the working state and entry points of a Windows Forms window that carries grids of bill
 * lines, tax groups, group discounts and customer records. The constructor calls CreateConnection
 * on a DataMAccess instance, copies that object's connection string into a second SqlConnection,
 * builds the controls and then stretches the window to the primary screen's working area. Other
 * code pushes values in through small public setters that write straight into text boxes, labels
 * or fields; one of them also moves focus to numericUpDown3. Most settings are public string
 * fields with string defaults such as "False" or "N". The window procedure drops system move
 * commands, so the form cannot be dragged by its title bar.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Imaging;
using System.Resources;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ZXing;

namespace POS
{
    public partial class BillModify : Form
    {
        /// <summary>
        /// Created with no connection string, so it cannot be opened until one is assigned; the
        /// constructor builds its connection in mcon, not here.
        /// </summary>
        SqlConnection con = new SqlConnection();

        /// <summary>
        /// The constructor calls CreateConnection on this instance and reads its
        /// SqlCon.ConnectionString to build mcon, so this field must be initialised before the
        /// constructor body runs, which field initialisers guarantee.
        /// </summary>
        DataMAccess dmac = new DataMAccess();
        DataLAccess dlac = new DataLAccess();

        /// <summary>
        /// Holds default ZXing QR encoding options at construction; whatever size, margin or
        /// character set a QR image needs has to be set on this instance before it is used for
        /// encoding.
        /// </summary>
        ZXing.QrCode.QrCodeEncodingOptions optionqrcode = new ZXing.QrCode.QrCodeEncodingOptions();
        /// <summary>
        /// A single ToolTip shared by the form, so tips assigned to different controls all come
        /// from this one instance.
        /// </summary>
        ToolTip tooltip = new ToolTip();

        /// <summary>
        /// A second connection that shares the connection string of dmac.SqlCon. The constructor
        /// only creates it and does not open it.
        /// </summary>
        SqlConnection mcon;
        SqlCommand cmd, cmdBILLPAPER;
        SqlDataAdapter da;
        SqlDataReader readCUST;

        /// <summary>
        /// Each DataSet starts as null. Any code that reads one must fill it first, or it will hit
        /// a NullReferenceException.
        /// </summary>
        DataSet ds, dsUOM, dsBPD, dsCNNO, dsMRP, dsCMPINFO, dsCOPY, dsTAXENBL, dsPURITEM, dsITEMDET, dsITEMTAX, dsSName, dsip, dsrcm, dsPRATE,
                       dsCUSTINFO, dsCONSCUSTINFO,
                       dsTXN, dsTSN, dsETAX,
                       dsFACTOR1, dsFACTOR2, dsPUROPN, dsORDERTYPE, dsOTRATEMASTER,
                       dsBILLPAPER, dsGMRP, dsCUSTDISC, dsIF, dsIFRate, dsIFQoh, dsI, dsC, dsG,
                       dsSETTINFO, dsINVTYPE, dsCELLEMPNAME,
                       dsRPTPATH, dsCONS, dsConsignee, dsCUSTBILL, dscrdt;

        /// <summary>
        /// These tables also start null, just like the DataSets above.
        /// </summary>
        DataTable dt, dtdgvMEMSHIP, dtConsignee;

        Regex remail = new Regex(@"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}" +
                @"\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\" +
                @".)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");
        /// <summary>
        /// The inner group is a 15-character block: two digits, four letters, one letter or digit,
        /// four digits, one letter, then three letters or digits. The group may repeat from zero to
        /// fifteen times, so an empty string also matches, and so does a 30-character run of two
        /// such blocks.
        /// </summary>
        Regex rgstin = new Regex(@"^([0-9]{2}[a-zA-Z]{4}([a-zA-Z]{1}|[0-9]{1})[0-9]{4}[a-zA-Z]{1}([a-zA-Z]|[0-9]){3}){0,15}$");
        /// <summary>
        /// Matches one or more ASCII digits and nothing else. An empty string, a sign, a space or a
        /// decimal point all fail, so "9876543210" passes and "98765 43210" does not.
        /// </summary>
        Regex rnumber = new Regex(@"^[0-9]+$");

        public string operationaluid = "";
        /// <summary>
        /// Along with most flags below, this is kept as text rather than bool or enum. Code that
        /// tests these fields has to compare against the exact string, and case matters; "True" and
        /// "true" are different values.
        /// </summary>
        public string statetype = "INTRA";
        public string cnamt = "0.00";
        public string taxcode = "NT";
        public string userlevel = "";
        /// <summary>
        /// Stored as the literal "False" or "True", not as a bool, so any check must compare
        /// strings.
        /// </summary>
        public string taxenbl = "False";
        public string getposcode = "";
        public string sno = "";
        public string intype = "I";
        public string RCM = "N";
        public string samemrp = "False";
        public string memtype = "";
        public string cardad = "1";
        public string dpos = "";
        public string billformat = "";
        public string sformat = "N";
        public string smsbmamt = "N";
        public string smsbcamt = "N";
        public string gbmem = "N";
        public string extdetail = "False";
        public string dlcpos = "False";
        public string comsname = "";
        public string serialno = "False";
        public string serialnogrp = "False";
        public string bsnoform = "";
        public string passserialno = "";
        /// <summary>
        /// Defaults to "BM". Like the other string flags, any value set from outside is taken as
        /// given, since the shown code does no validation.
        /// </summary>
        public string bform = "BM";
        public string helptext = "";
        public string amrpprice = "False";
        public string defmsgtype = "Text";
        public string wasalembill = "N";

        /// <summary>
        /// These payment account and UPI fields start empty and are only filled by assignment. Code
        /// that builds payment text from them gets empty segments if they are never set.
        /// </summary>
        public string accountname = "";
        public string accountno = "";
        public string accountupi = "";
        public string ifsccode = "";
        public string upiencodedsign = "";
        public string upiorgid = "";
        /// <summary>
        /// The default QR choice is held as display text, so a comparison has to use this exact
        /// spelling and spacing.
        /// </summary>
        public string defqr = "ACCOUNT QR";
        public string tranremark = "";
        public string productkeyup = "N";

        public string qrcodetext = "";

        public string cqoh = "False";
        public string expire = "N";
        public string sname = "";
        public string idisctype = "P - Percentage";
        public string tsamt = "0";
        public string smemtype = "";
        public string pntg = "A";
        public string rcalcou = "N";
        public string dsblpntedt = "N";
        public string mscheck = "False";
        public string admbillno = "";
        public string billnewamt = "";
        public string billoldamt = "";
        public string chqbankname = "";
        public string transactionno = "";
        public string paymentdue = "N";
        public string paymentduedate = "";
        public string buyerorderno = "";
        public string buyerorderdate = "";
        public string getserialno = "";
        public string geticode = "";
        public string bmret = "True";
        public string bmvoucher = "";
        public string activesalesbom = "False";
        public string otrate = "False";
        public string commpercal = "A";
        public string ordertype = "M-Customer";
        public string getlpcost = "N";
        public string getappdisc = "0";
        /// <summary>
        /// A verbatim string, so the backslash is literal. Both paths default to the root of drive
        /// D until another value is assigned.
        /// </summary>
        public string path = @"D:\";
        public string networkpath = @"D:\";
        public string qronnetworkpath = "N";
        public string showdefqr = "N";

        public string cdactivate = "False";
        public string billqrdisplay = "False";
        public string reportpath = "";
        public string consigneeoutput = "";

        /// <summary>
        /// Starts at -1 so that an unset index can be told apart from a real zero-based row
        /// position.
        /// </summary>
        public int index = -1;

        /// <summary>
        /// Set to 10 by default. Any length check built on it counts characters, so a value with a
        /// country prefix would be longer than this.
        /// </summary>
        public int mobnolength = 10;

        public string lid = "False";
        public string chequeno = "";
        /// <summary>
        /// Point totals and wallet amounts are kept as formatted strings such as "0.00". Arithmetic
        /// needs a parse first, and the result has to be formatted back to keep this shape.
        /// </summary>
        public string totalpoint = "0.00";
        public string spd = "False";
        public string cmtmrp = "N";
        public string spman = "False";

        public string dbanknm = "";
        /// <summary>
        /// Each payment channel amount starts as the string "0.00", not an empty string, so parsing
        /// these defaults gives 0.
        /// </summary>
        public string gpay = "0.00";
        public string phonepe = "0.00";
        public string upi = "0.00";
        public string amazonpay = "0.00";
        public string bharatpe = "0.00";

        /// <summary>
        /// These four fields all default to the string "2". They are text, not int, so they must be
        /// parsed before any numeric use.
        /// </summary>
        public string dir = "2";
        public string dirs = "2";
        public string dird = "2";
        public string dirbrate = "2";

        public string btcode = "";
        public string btname = "";
        public string bcategory = "";
        public string bprogramme = "";
        public string bmemjoindate = "";
        public string bmemvalidity = "";
        public string bremark = "";

        public string printernm = "";
        public string thermal3printernm = "";
        public string a4printernm = "";

        public string ocalpccode = "";
        public string caloldpoint = "0";
        public string caloldpointdisc = "0";

        public string nrefpccode = "";
        public string orefpccode = "";
        public string refpccode = "";
        public string refpcname = "";
        public string refpmobno = "";
        public string refpmemcard = "";
        /// <summary>
        /// The reference-person values default to "0" rather than an empty string, so a numeric
        /// parse of the default succeeds and gives zero.
        /// </summary>
        public string refpvalue = "0";

        public string orefppoint = "0";
        public string nrefppoint = "0";
        public string refpad = "0";
        public string refpdiscount = "0";
        public string reflesspoint = "0";
        public string reftotalpoint = "0";

        /// <summary>
        /// Every double here starts at 0.0 as a C# field default. A running total that is not reset
        /// between bills keeps adding on top of the previous value.
        /// </summary>
        public double quantity, fquantity, vat, rate, total, disc, caldiscount, taxamt,
                      calTaxAmt, calVAT, tAmount, totalquan, subtotal, subtotal2,
                      totalNonTax, netAmount,
                      discount, VAT, taxAmt, tax, sTotal, tDiscount, tVat, tNAmt, getroundvalue, totalCess,
                      tbillamt, talldisc, tallamt, cessamt, cessper,
                      getcnamt;
        /// <summary>
        /// String fields without an initializer start as null, not empty. Concatenating them gives
        /// empty text, but calling a method on one throws.
        /// </summary>
        public string gettax;
        public string cell1, cell2, cell3, cell4, cell5, cell6;

        public string code, date, itemrate;
        /// <summary>
        /// These amount, tax, discount and stock fields are plain doubles. Sums built from them can
        /// carry binary rounding error, such as 0.1 + 0.2 giving 0.30000000000000004, unless they
        /// are rounded before display.
        /// </summary>
        public double amount1, amount2, taxamount1, taxamount2, taxvat1, taxvat2, discount1, discount2, discount3, caldiscount1, caldiscount2, qoh, nqoh, tqoh, gqoh;
        public string group, searchvalue, qoh1;
        public double fqoh; public string taxon;
        public double fqty1; public string cumtype; public double value;
        public double values;
        public string billprint, btype; public double quan, iqoh2, ifqty2;
        public string fqoh1, fqty, fdescription, frate, fuom;
        public string iqoh1, reorder, itemdesc;
        public string frmtype;
        public double qoh3;
        public string siqoh1, sifqty1;

        public double sqoh, sqoh1;
        public double siqoh2, sifqty2;
        /// <summary>
        /// The row position fields start at 0, which is also a valid first row, unlike index, which
        /// starts at -1.
        /// </summary>
        public int rowIndex, row;




        public string icode, desc, taxtype, valuetype;
        public string defloc;
        /// <summary>
        /// Both rounding fields start at 0 and are only changed by assignment.
        /// </summary>
        public double roundtax, roundvalue;

        public string cmpname, addr, addr1, TIN, OPHNO;

        public string OrderNo, ParcelNo, Dispatch, BillHeader, BillFooter, AccInfo, ToInfo, OtherInfo;
        public string firm;
        public string city;
        public string state;
        public string pincode;
        public string email;
        public string country;
        public double vat1, vat2, calVAT1, calVAT2;
        public string showpcost;
        public string cdisctype, cdisccode;
        public double trqoh, trfqty;
        public string str, stax, ratetext, crate;
        public double cquan, schrgamt, schrgper, sframt, discount4, calpoint, calpointamt, getpntdisc, getcoudisc, spcommamt, spcomm;
        public string qsitem;
        public double nontax, gettt, sgst, cgst, igst, amtdisc, amttotal, totdisc, totamt;
        public string uom, alteruom, dmplace;


        public string ic, ig;
        public string itemexpiry, resultqoh, expdate, purcost, qoh2;
        public double tnetamt;
        public string FQOH, freeqty, disctype, discrangefrm, discrangeto, billed, freeitem;
        public string iqoh, ifqty, billtype, freewith;
        public string rsltqoh;
        public string ifqty1;
        /// <summary>
        /// The unit and conversion factors default to 0, so any division by conversionunit before
        /// it is set yields infinity or NaN rather than an exception.
        /// </summary>
        public double muom, mcuom, malteruom, mcalteruom, mrpuom, mrpcuom, mrpalteruom, mrpcalteruom, conversionunit;
        public string nonTaxAmt, size, color;
        public string srsltqoh;
        public string siqoh, sifqty, assignloc;
        public string Structaxtype;
        public double calcurrpoint;
        public string admno, custname, title;
        public string itemrateget;
        public string subvalue1;
        public string ae, session, operat, pcpos, mname, mip;

        public double refcurrpoint;
        public double refcalpoint;

        public string tsn, taxon1, stax1, cumtype1, Structaxtype1, taxod, getdate;

        #region Bill Parameters
        public string getsettmode;
        /// <summary>
        /// The bill and settlement values are strings that start null. Reading them before they are
        /// assigned gives null, not "0".
        /// </summary>
        public string billstatus, settmode, setttype, cashpayment, bchand1, settamount, cash, cheque, ccredit, membercredit, mpcredit, staffcredit, llcard,
                      tranamt, pbcoupon, custcredit, acr, offer, paytm;
        /// <summary>
        /// The copy count, counter and imrp all default to 0.
        /// </summary>
        public int copies, count, imrp;
        public string arsettmode, checksettmode, checkscrdt, cod, mstval;
        /// <summary>
        /// Due days start at 0 explicitly, the same as the int default.
        /// </summary>
        public int bduedays = 0;
        public string couponcode, banknm;

        #endregion
        public double subvalue;

        public int screenno;
        #region Credit Type
        public string pointtype, point, pdiscount, lesspoint, damt, upoint, fdamt, perpoint,
                      minvalue, maxvalue, loyalityvalue;
        /// <summary>
        /// Both flags start false as the C# default for bool.
        /// </summary>
        bool imactaltuom, printqrbill;
        #endregion

        #region Customer Info Details
        public string custig, custdiscdate, custdiscto;
        #endregion
        public string refpmemtype;

        /// <summary>
        /// Stays null until image bytes are assigned, so any use must handle the null case first.
        /// </summary>
        private byte[] photo_aray;//to store image

        /// <summary>
        /// Holds the components that the form creates. Disposing of the form is what releases them,
        /// including both timers and the tooltip's container.
        /// </summary>
        private IContainer components;

        #region Controls
        /// <summary>
        /// These designer controls are created in InitializeComponent. Touching any of them before
        /// that call in the constructor would throw NullReferenceException.
        /// </summary>
        private ToolStrip toolStrip1;
        private ToolStripButton toolStripButton1;
        private Panel panel1;
        private Label label3;
        private DateTimePicker dateBill;
        private ComboBox cmbBillNo;
        private Label label2;
        private ComboBox cmbPOS;
        private Label label1;
        private Panel panel3;
        private Button btnNext;
        private TextBox txtDisc;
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
        private Panel panel5;
        private DataGridView dgvBILL;
        private Button btnAdd;
        private Button btnDelete;
        private Button btnModify;
        private DataGridView dgvITEMTAXGROUP;
        private DataGridView dgvITEMGROUPDISC;
        private Panel panel6;
        private TextBox txtNAmount;
        private TextBox txtCess;
        private TextBox txtVAT;
        private TextBox txtDiscount;
        private TextBox txtSTotal;
        private TextBox txtBillNo;
        private Label label16;
        private Label label24;
        private Label label25;
        private Label label26;
        private Label label27;
        private Label label28;
        private CheckBox checkBox1;
        private Panel panel2;
        private Label label5;
        private PictureBox pictureBox1;
        private TextBox txtNAmt;
        private TextBox txtCName;
        private TextBox txtCCode;
        private Label label4;
        private Label label8;
        private Label label9;
        private Button btnSavePrint;
        private ToolStripButton New;
        private ToolStripButton toolStripAlert;
        private ToolStripButton toolStripButton4;
        private Button btnClose;
        private TextBox txtTaxAmt;
        private Label label6;
        private Button btnnextbill;
        /// <summary>
        /// Public, unlike most controls, so other forms can read or set this box's text directly.
        /// </summary>
        public TextBox txtCode;
        private ToolStripDropDownButton toolStripDropDownButton1;
        private ToolStripMenuItem englishToolStripMenuItem;
        private ToolStripMenuItem hindiToolStripMenuItem;
        private DataGridViewTextBoxColumn Column1;
        private DataGridViewTextBoxColumn Column2;
        private DataGridViewTextBoxColumn Column3;
        private DataGridViewTextBoxColumn Column4;
        private DataGridViewTextBoxColumn Column5;
        private DataGridViewTextBoxColumn Column33;
        private DataGridViewTextBoxColumn Column6;
        private DataGridViewTextBoxColumn Column7;
        private DataGridViewTextBoxColumn Column8;
        private DataGridViewTextBoxColumn Column10;
        private DataGridViewTextBoxColumn Column12;
        private DataGridViewTextBoxColumn Column13;
        private DataGridViewTextBoxColumn Column14;
        private DataGridViewTextBoxColumn Column16;
        /// <summary>
        /// Public because PassRate and other callers move focus to it after filling in a rate.
        /// </summary>
        public NumericUpDown numericUpDown3;
        private Label label11;
        private Label lblPurCost;
        private Label label20;
        private Label lblStock;
        private Label label22;
        private Label lblFreeQty;
        private Label label29;
        private Label label7;
        private Label lblMRP;
        public TextBox txtMRP;
        private Timer timer1;
        private Timer timer2;
        private Label lblCurrQOH;
        private Label label30;
        private TextBox txtDiscAmt;
        private TextBox txtDiscPer;
        private Label label32;
        private Label label33;
        private TextBox cmbReason;
        private Label label36;
        private PictureBox PRODUCTPIC;
        public CheckBox chkRCM;
        private Button btnVOIDBILL;
        private Label lblCardPoint;
        private Label label61;
        private Label lblCardValue;
        private Label label45;
        public CheckBox chkMSMode;
        private TextBox txtDPoint;
        private Label label64;
        private Label label63;
        private TextBox txtPoint;
        private RadioButton rbtnpercent;
        private RadioButton rbtnFixed;
        private Label lblPoint;
        private Label label41;
        private Label lblPointDiscAmt;
        private Label label37;
        private Label lblPointDisc;
        private Label label39;
        private Label lblPointType;
        private Label label43;
        private TextBox txtCard;
        private Label label44;
        private TextBox txtContactNo;
        private Label label46;
        private TextBox txtEMAILID;
        private Label label47;
        private TextBox txtGSTINNO;
        private Label label48;
        private Label lblLoyaltyPayment;
        private Label label50;
        public Button btnSave;
        private Label lblMemType;
        private Label label51;
        private TextBox txtCNAMT;
        private TextBox txtCNNO;
        private Label label67;
        private Label label53;
        public ComboBox cmbSMode;
        private Label label54;
        private TextBox txtGAMT;
        private TextBox txtFreight;
        private Label label34;
        private TextBox txtPF;
        private Label label57;
        private TextBox txtInsurance;
        private Label label56;
        private TextBox txtCOUAMT;
        private TextBox txtCOUCODE;
        private Label label69;
        private Label label70;
        private Label label71;
        private TextBox txtRemark;
        private DataGridView dgvCUSTMEMBERSHIP;
        private DataGridView dgvCUSTBILLDETAIL;
        private CheckBox chkNOSELECT;
        private GroupBox grpTAX;
        private Label label78;
        private Label label77;
        private Label label76;
        private TextBox txtSGST;
        private TextBox txtIGST;
        private TextBox txtCGST;
        /// <summary>
        /// A custom toggle control type that is used as a field here.
        /// </summary>
        private CeLearningToggle ceLearningToggleTax;
        private Label label55;
        private Label lblLPurCost;
        private Label lblPurGST;
        private Label label73;
        private Label lblsuppcode;
        private CheckBox chkRefPoint;
        private CheckBox chkCalPoint;
        private Label label80;
        private ComboBox cmbOrderType;
        public TextBox txtSP;
        private TextBox txtBalAmount;
        private TextBox txtAdvAmt;
        private Label label59;
        private Label label65;
        private Label label81;
        private ComboBox cmbUOM;
        private Label lblUNITTYPE;
        private Label lbluc;
        private Label lblCurrQOHMRP;
        private Label label83;
        private TextBox txtQOH;
        private Label label19;
        private Label label79;
        private ComboBox cmbInvType;
        public DataGridView dgvProductList;
        private DataGridView dgvILEmployeeList;
        private DataGridView dgvEmployeeList;
        public TextBox txtSalePerson;
        private RadioButton rbtnP;
        private RadioButton rbtnA;
        private TabControl tbBILLMODIFYOPTION;
        private TabPage tbConsignee;
        private TabPage tbBillInfo;
        private Label label89;
        private ComboBox cmbConsTitle;
        public TextBox txtConsCustName;
        public TextBox txtConsCustCode;
        private Label label85;
        private PictureBox pbConsCustCode;
        private CheckBox chkActConsignee;
        private TextBox txtConsEmailId;
        private Label label88;
        private TextBox txtConsGstIn;
        private Label label87;
        private Label label84;
        public TextBox txtConsMobNo;
        private Label label86;
        /// <summary>
        /// The grid column fields map the membership grid, the tax-group grid, the group-discount
        /// grid and the item grid. Code that reads cells by column name depends on these names.
        /// </summary>
        private DataGridViewCheckBoxColumn chkACTIVE;
        private DataGridViewTextBoxColumn Mem_Category;
        private DataGridViewTextBoxColumn Mem_JoinDate;
        private DataGridViewTextBoxColumn Mem_Validity;
        private DataGridViewTextBoxColumn Trainer_Code;
        private DataGridViewTextBoxColumn Trainer_Name;
        private DataGridViewTextBoxColumn Mem_Program;
        private DataGridViewTextBoxColumn Mem_Status;
        private DataGridViewTextBoxColumn Mem_Remark;
        private DataGridViewTextBoxColumn Bill_No;
        private DataGridViewTextBoxColumn Bill_Date;
        private DataGridViewTextBoxColumn Bill_Amount;
        private DataGridViewTextBoxColumn Tax_Name;
        private DataGridViewTextBoxColumn Cal_Taxon;
        private DataGridViewTextBoxColumn Tax_Amt;
        private DataGridViewCheckBoxColumn chkCharge;
        private DataGridViewTextBoxColumn Tax_Reason;
        private DataGridViewTextBoxColumn Group_Disc;
        private DataGridViewTextBoxColumn Group_Amount;
        private DataGridViewTextBoxColumn Group_ActDisc;
        private DataGridViewTextBoxColumn Group_DiscPer;
        private DataGridViewTextBoxColumn Group_DiscAmt;
        private DataGridViewTextBoxColumn S_No;
        private DataGridViewTextBoxColumn Item_Code;
        private DataGridViewTextBoxColumn Item_Description;
        private DataGridViewTextBoxColumn Sub_Rate;
        private DataGridViewTextBoxColumn Item_Qty;
        private DataGridViewTextBoxColumn Sub_Total;
        private DataGridViewTextBoxColumn Net_Amount;
        private DataGridViewTextBoxColumn Serial_No;
        private DataGridViewTextBoxColumn Barcode;
        private DataGridViewTextBoxColumn Item_Group;
        private DataGridViewTextBoxColumn Item_Category;
        private DataGridViewTextBoxColumn Sub_Item;
        private DataGridViewTextBoxColumn Discount_Percentage;
        private DataGridViewTextBoxColumn Tax_Percentage;
        private DataGridViewTextBoxColumn Discount_Value;
        private DataGridViewTextBoxColumn Tax_Value;
        private DataGridViewTextBoxColumn Taxable_Amt;
        private DataGridViewTextBoxColumn Free_Qty;
        private DataGridViewTextBoxColumn Tax_Code;
        private DataGridViewTextBoxColumn Mfg_Date;
        private DataGridViewTextBoxColumn Expiry_Date;
        private DataGridViewTextBoxColumn Exp_Allow;
        private DataGridViewTextBoxColumn S_Tax;
        private DataGridViewTextBoxColumn Modifier;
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
        private DataGridViewTextBoxColumn ITYPE;
        private DataGridViewTextBoxColumn CESS_Per;
        private DataGridViewTextBoxColumn CESS_Value;
        private DataGridViewTextBoxColumn TRDDISC_Per;
        private DataGridViewTextBoxColumn TRDDISC_Value;
        private DataGridViewTextBoxColumn PDISC_Per;
        private DataGridViewTextBoxColumn PDISC_Value;
        private DataGridViewTextBoxColumn COUDISC_Per;
        private DataGridViewTextBoxColumn COUDISC_Value;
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

        #region Constructor
        /// <summary>
        /// The order matters. The connection is prepared first, then the controls are built, and
        /// only then is the size set, so the screen-sized bounds override whatever size the
        /// designer assigned.
        /// </summary>
        public BillModify()
        {
            dmac.CreateConnection();
            // Builds a separate SqlConnection from the same connection string instead of sharing
            // dmac.SqlCon, so this form can open and close mcon without changing the state of that
            // object.
            mcon = new SqlConnection(dmac.SqlCon.ConnectionString);

            InitializeComponent();
            // Uses the working area, which excludes the taskbar, instead of the full screen
            // bounds. On a 1920x1080 screen with a 40-pixel taskbar, the form becomes 1920x1040.
            Size = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Size;
        }

        #endregion

        #region Loginuser
        /// <summary>
        /// Stores the level text exactly as given. Null or empty are not replaced by a default
        /// here.
        /// </summary>
        public void LData(string level)
        {
            userlevel = level;
        }
        #endregion

        #region Assign Value
        /// <summary>
        /// Writes the same text to both the label and the editable box, so the two start equal.
        /// Later edits to txtMRP do not update lblMRP.
        /// </summary>
        public void PassMRP(string mrp)
        {
            lblMRP.Text = mrp;
            txtMRP.Text = mrp;
        }
        /// <summary>
        /// Moves focus to numericUpDown3 after the rate is filled in, so the next keystrokes go to
        /// that control. The focus change only takes effect if the control can receive focus at
        /// that moment.
        /// </summary>
        public void PassRate(string rate)
        {
            txtRate.Text = rate;
            numericUpDown3.Focus();
        }
        /// <summary>
        /// Sets the text directly. Any TextChanged handler on txtSP runs immediately inside this
        /// call.
        /// </summary>
        public void PassSPCode(string p)
        {
            txtSP.Text = p;
        }
        /// <summary>
        /// Like PassSPCode, but it targets txtSalePerson, so any TextChanged handler on that box
        /// also runs right away.
        /// </summary>
        public void PassASPCode(string p)
        {
            txtSalePerson.Text = p;
        }
        /// <summary>
        /// Falls back to "Admin" for both null and "", so SNMDATA(null) and SNMDATA("") leave sname
        /// as "Admin". Whitespace such as " " is kept as is.
        /// </summary>
        public void SNMDATA(string snm)
        {
            sname = string.IsNullOrEmpty(snm) ? "Admin" : snm;
        }
        public void SubItemValue(string rate, string desc, string qoh, string date)
        {
            txtRate.Text = rate;
            txtDescription.Text = desc;
            fqoh = Convert.ToDouble(qoh);
            itemexpiry = date;
        }
        #endregion

        #region System Command

        /// <summary>
        /// Intercepts window messages before the normal Form handling. Only system move commands
        /// are filtered; every other message, including other system commands such as minimize or
        /// close, is passed on to base.WndProc.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // These are the standard Win32 values for the move system command and the
            // system-command message.
            const int SC_MOVE = 0xF010;
            const int WM_SYSCOMMAND = 0x0112;

            switch (m.Msg)
            {
                case WM_SYSCOMMAND:
                    // The low four bits of a WM_SYSCOMMAND WParam are used by Windows internally,
                    // so the command must be masked with 0xFFF0 before comparing. A move started
                    // from the title bar arrives as SC_MOVE plus a small value in those bits, so
                    // an unmasked compare would miss it. 0xFFF0 keeps every bit of SC_MOVE
                    // (0xF010), including its high bits.
                    int command = m.WParam.ToInt32() & 0xFFF0;
                    if (command == SC_MOVE)
                    {
                        // Returning without calling base.WndProc drops the move request, so the
                        // window stays where it is. Moves made by other means, such as setting
                        // Location in code, are not affected.
                        return;
                    }
                    break;
            }
            // Every message that is not a move command reaches the default Form processing.
            // Skipping this call would stop the form from painting, resizing and responding to
            // input.
            base.WndProc(ref m);
        }
        #endregion

    }
}
