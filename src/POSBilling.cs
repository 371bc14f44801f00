/*
 * Holds the working state of a Windows Forms point-of-sale billing screen. Its fields are ADO.NET
 * SQL commands, an adapter and many DataSet and DataTable slots, three validation regexes and a
 * customer-display object, followed by a long run of string, int, double and decimal working
 * values and then the controls and grid columns the form shows. Each field is instance state
 * shared by every member of POSBilling, so a value set while handling one event stays in place for
 * the next until it is overwritten. Apart from the few fields with initializers, reference fields
 * start null and numeric fields start at zero, so each must be assigned before its content is
 * read. The public fields and controls can be read and changed by any code that holds a reference
 * to the form, not only by the form itself.
 */
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.IO.Ports;
using System.Text.RegularExpressions;
using CrystalDecisions.Shared;
using System.Data.OleDb;
using System.Net.NetworkInformation;
using System.Management;
using ZXing;
using ZXing.Common;
using CrystalDecisions.CrystalReports.Engine;
using System.Drawing.Printing;
using System.Windows.Forms.DataVisualization.Charting;
using Newtonsoft.Json;
using System.DirectoryServices;
using System.Web;
using CsvHelper;
using CsvHelper.Configuration;
using System.Net.Http;

namespace POS
{
    public partial class POSBilling : Form

    {
        /// <summary>
        /// The SQL commands live in fields rather than locals, so each one keeps the command text,
        /// connection and Parameters collection last given to it. Parameters added for one
        /// execution are still attached at the next unless the collection is cleared or the command
        /// is replaced. Until a command is assigned, its field is null.
        /// </summary>
        private SqlCommand cmd;       
        private SqlCommand cmdGCD;
        private SqlCommand cmdCBOTH;
        private SqlCommand cmdBILLPAPER;
        private SqlCommand cmdCOUPONPAPER;
        private SqlCommand cmdITEMTAX;
        private SqlCommand cmdPUROPN;       
        private SqlCommand cmdITEMDET;
        private SqlCommand cmdPURITEM;
        private SqlCommand cmdITEMUOM;
        private SqlCommand cmdMRPINFO;        
        /// <summary>
        /// SqlDataAdapter.Fill adds rows to a DataSet table. If the table has no primary key,
        /// filling a reused DataSet again without calling Clear appends new rows after the old
        /// ones. If it has a key, rows with matching keys are updated instead. Either way, a
        /// DataSet field kept across queries can still hold rows from an earlier fill.
        /// </summary>
        private SqlDataAdapter da;
        private DataSet ds;
        private DataSet dsCNNO;
        private DataSet dsCUSTINFO;
        private DataSet dsTAXFREE;
        private DataSet dsINFO;
        private DataSet dsMRP;
        private DataSet dsGMRP;       
        private DataSet dscrdt;
        private DataSet dsTITLE;
        private DataSet dsDEFTITLE;
        private DataSet dsCUSTBILL;
        private DataSet dsMEMTYPE;
        private DataSet dsCUSTLEVEL;
        private DataSet dsCUSTCARD;
        private DataSet dsCUSTMOB;
        private DataSet dsPNTCARD;
        private DataSet dsPNTMEM;
        private DataSet dsSERIES;
        private DataSet dsTXN;
        private DataSet dsTSN;
        private DataSet dsETAX;
        private DataSet dsFACTOR1;
        private DataSet dsFACTOR2;
        private DataSet dsOPDETAIL;
        private DataSet dsORDERTYPE;
        private DataSet dsOTRATEMASTER;
        private DataSet dsBILLPAPER;
        private DataSet dsCUSTQDISC;
        private DataSet dsCOUPONPAPER;
        private DataSet dsCUSTDISC;
        private DataSet dsIF;
        private DataSet dsIFRate;
        private DataSet dsIFQoh;
        private DataSet dsI;
        private DataSet dsC;
        private DataSet dsG;
        private DataSet dsSETTINFO;
        private DataSet dsINVTYPE;
        private DataSet dsCELLEMPNAME;
        private DataSet dsRPTPATH;
        private DataSet dsCONS;
        /// <summary>
        /// A DataRow belongs to the single table that created it. Adding the row held in dr to a
        /// different table's Rows throws, so a row meant for another table has to be made with that
        /// table's NewRow or copied with ImportRow.
        /// </summary>
        private DataTable dt;
        private DataTable dtdgvMEMSHIP;
        private DataRow dr;
        private DataSet dsConsignee;
        /// <summary>
        /// This is a separate DataSet and DataTable pair. Filling or clearing it does not touch ds
        /// or dt.
        /// </summary>
        private DataTable dtConsignee;
        /// <summary>
        /// The field initializer runs when the form object is constructed, before the constructor
        /// body. So each POSBilling instance gets its own SaleCustomerDisplay, and the field is not
        /// null unless it is later reassigned.
        /// </summary>
        SaleCustomerDisplay saleCustomerDisplay = new SaleCustomerDisplay();
        Regex remail = new Regex(@"^[0-9a-zA-Z]+@[a-zA-Z]+.[a-zA-Z]");
        /// <summary>
        /// The pattern needs the whole text to be one or more ASCII letters or digits. For example,
        /// "27ABC1234Z" passes, while "27 ABC" and "27-ABC" fail because of the space and the
        /// hyphen. In .NET the $ anchor also matches before a single trailing newline, so "27ABC\n"
        /// passes as well.
        /// </summary>
        Regex rgstin = new Regex(@"^[0-9a-zA-Z]+$");
        /// <summary>
        /// There is no ^ anchor, so only the end of the text is checked. "ab12" matches through
        /// "12", while "12ab" fails. Because $ also matches before a final newline, "12\n" matches
        /// too.
        /// </summary>
        Regex rnumber = new Regex(@"[0-9]+$");
        /// <summary>
        /// Both flags start false, so any check on them sees false until code in the class sets
        /// them.
        /// </summary>
        private bool hasig = false;
        private bool imactaltuom = false;
        /// <summary>
        /// The byte array is null until assigned. Its length is not fixed here, so it takes the
        /// size of whatever array is stored in it.
        /// </summary>
        private byte[] photo_aray;
        private string[] gcmtig;
        private string savetime;
        private string date1;
        private string pcode;
        private string tdate;
        private string bp;
        private string showpcost;
        private string showmrp;
        private string cdisccode;
        private string cdisctype;
        /// <summary>
        /// From here on, most working values, including counts, rates and amounts, are kept as
        /// public strings. They start null unless initialized, and they have to be parsed before
        /// any arithmetic. Parsing null or non-numeric text with double.Parse throws, while
        /// double.TryParse returns false and yields 0.
        /// </summary>
        public string gettax;
        public string geticode;
        /// <summary>
        /// Setting these to null spells out the default. It behaves the same as the fields declared
        /// without an initializer.
        /// </summary>
        public string str = null;
        public string str2;
        public string code = null;
        public string cno;
        public string itemrate = null;
        public string date = null;
        public string billno = null;
        public string type = null;
        public string taxcode = null;
        public string msmode = null;
        /// <summary>
        /// This field starts as an empty string, not null like most of its neighbours. A test such
        /// as group == null is false for it, while string.IsNullOrEmpty is true for both an empty
        /// and a null value.
        /// </summary>
        public string group = "";
        public string uid = null;
        public string userlevel = null;
        public string text = null;
        /// <summary>
        /// The cash field starts as an empty string, so concatenating it adds nothing. Passing it
        /// to double.Parse throws until a number is stored in it.
        /// </summary>
        public string cash = "";
        public string tbchand = null;
        public string bchand = null;
        public string searchvalue = null;
        public string billdate = null;
        public string ccredit = null;
        public string custcode = null;
        public string disctype = null;
        public string discrangefrm = null;
        public string discrangeto = null;
        public string disccode = null;
        public string bprint = null;
        public string btype = null;
        public string freeitem = null;
        public string fdescription = null;
        public string frate = null;
        public string fuom = null;
        public string fexpiry = null;
        public string cheque = null;
        public string tranamt = null;
        public string TaxType = null;
        public string freewith = null;
        public string qoh2 = null;
        public string FQOH = null;
        public string freeqty = null;
        public string sellrate = null;
        public string purcost1 = null;
        public string sellqoh = null;
        public string itemdesc = null;
        public string frmtype = null;
        public string taxtype = null;
        public string valuetype = null;
        public string cmpname;
        public string admno = null;
        public string getposcode;
        public string spd = null;
        public string ae;
        /// <summary>
        /// Unlike the strings around it, this private double starts at 0.0 and needs no parsing.
        /// </summary>
        private double newquan;
        public string session;
        public string showSChrg;
        public string firm;
        public string oetype;
        public string tsn;
        public string taxon1;
        public string stax1;
        public string cumtype1;
        public string Structaxtype1;
        public string taxod;
        /// <summary>
        /// The default is the text "0.00", not a number. Parsing it gives 0, and displaying it
        /// as-is keeps two decimals without any formatting.
        /// </summary>
        public string custdiscto = "0.00";
        public string city;
        public string state;
        public string country;
        /// <summary>
        /// The default is six zero characters held as text. As a string the leading zeros stay,
        /// whereas converting it to an int would give 0 and print as "0".
        /// </summary>
        public string pincode = "000000";
        public string email;
        public string sdb;
        public string sioa = null;
        public string minvalue;
        public string sno;
        public string cod;
        public string mscheck = null;
        public string billstatus;
        public string bchand1;
        private string comport;
        private string codepage;
        private string pdatext1;
        private string pdgtext1;
        private string pdgtext2;
        private string sim;
        private string eid;
        private string epwd;
        private string spoint;
        public string setttype;
        private string sdpoint;
        public string cashpayment;
        public string tfsale;
        public string bsbtime;
        public string taxon;
        public string stax;
        public string qsitem;
        public string resultqoh;
        public string cumtype;
        public string rsltqoh;
        public string crate;
        public string uom;
        public string alteruom;
        public string dmplace;
        public string pos;
        public string cashHand;
        public string sdate;
        public string refno = null;
        public string itemdisc;
        public string itemdisc1;
        public string voucher = null;
        /// <summary>
        /// voucher1 and prefix start as empty strings while voucher starts null. Code that treats
        /// these three fields alike must allow for both starting states.
        /// </summary>
        public string voucher1 = "";
        public string prefix = "";
        public string ic = null;
        public string ig;
        public string billed = null;
        public string fqty = null;
        public string billtype = null;
        public string iqoh = null;
        public string ifqty = null;
        public string iqoh1 = null;
        public string ifqty1 = null;
        public string taxcode1;
        public string itemexpiry;
        public string custcredit;
        public string lbdate = null;
        public string expdate;
        public string purcost;
        public string custig;
        public string custdiscdate = null;
        public string custdisc;
        public string reorder = null;
        public string climit;
        public string nontaxamt;
        public string act;
        public string active;
        public string OrderNo;
        public string ParcelNo;
        public string Dispatch;
        public string BillHeader;
        public string BillFooter;
        public string AccInfo;
        public string ToInfo;
        public string OtherInfo;
        public string mstval;
        private string gmbno;
        public string loyalityvalue;
        /// <summary>
        /// This int starts at 0 and, unlike the string fields near it, can be used in arithmetic
        /// directly.
        /// </summary>
        public int imrp;
        public string id;
        public string pwd;
        public string sid;
        public string apikey;
        public string suni;
        public string sflash;
        public string smsurl;
        public string smstype;
        public string smsg;
        private string maxvalue;
        private string ftime;
        private string ttime;
        public string actcoufdate;
        public string actcoutdate;
        private string couminvalue;
        private string coumaxvalue;
        private string percouamt;
        /// <summary>
        /// This int defaults to 0 until set.
        /// </summary>
        public int autotime;
        public string size;
        public string sbs;
        public string ratetext;
        /// <summary>
        /// The default of 0 is also the index of the first DataGridView row. So before an
        /// assignment, this value cannot be told apart from a real selection of row 0.
        /// </summary>
        public int rowmodindex;
        public string color;
        public string srsltqoh;
        public string siqoh;
        public string sifqty;
        public string siqoh1;
        public string sifqty1;
        public string icode;
        public string desc;
        public string defloc;
        /// <summary>
        /// These plain ints default to 0 until they are assigned.
        /// </summary>
        public int bduedays;
        public string ams;
        public int screenno;
        public string prefno;
        public string settmode;
        public string settamount;
        public string rowoperation;
        public string acl;
        public string checkscrdt;
        public string chktcrdt;
        public string chkcustcrdt;
        public string totcustcrdt;
        public string art;
        public string title;
        public string deftitle;
        public string addr;
        public string addr1;
        public string cntno;
        public string cid;
        public string TIN;
        public string OPHNO;
        public string rolevel;
        public string creditlimit;
        public string crgrp;
        public string ntamt;
        public string day;
        public string mon;
        public string month;
        public string year;
        public string ical;
        public string chkgrdcode;
        public string chkindexcode;
        public string assignloc;
        public string getsettmode;
        public string Structaxtype;
        public string custname;
        public string manual;
        public string commper;
        public string commamt;
        public string soInfo;
        public string orderno;
        public string itemrateget;
        public string odvamtget;
        public string subvalue1;
        public string operat;
        public string pcpos;
        public string mname;
        public string mip;
        public string acr;
        public string llcard;
        public string membercredit;
        public string mpcredit;
        public string staffcredit;
        public string pbcoupon;
        public string paytm;
        public string pointtype;
        public string point;
        public string activeadd;
        public string refpccode;
        public string refpcname;
        public string refpmobno;
        public string refpvalue;
        public string refppoint;
        public string refpmemtype;

        /// <summary>
        /// The explicit 0 matches the int default. Like rowmodindex, 0 is also the first valid grid
        /// row index.
        /// </summary>
        public int rowIndex = 0;
        /// <summary>
        /// These ints start at 0, so code that increments one of them counts from zero.
        /// </summary>
        public int no;
        public int pno;
        public int count;
        /// <summary>
        /// From here on, amounts, taxes, discounts and quantities are doubles that start at 0.0.
        /// Double arithmetic is binary, so 0.1 + 0.2 gives 0.30000000000000004. Values shown or
        /// compared at two decimals therefore have to be rounded or formatted first.
        /// </summary>
        private double totalCess;
        private double amount1;
        private double amount2;
        private double discount1;
        private double discount2;
        private double discount3;
        private double tchand;
        private double qoh;
        private double qoh1;
        private double quan;
        private double value;
        private double values;
        private double vat;
        private double tprice;
        /// <summary>
        /// This one field is a string, although the surrounding block is doubles.
        /// </summary>
        private string smsbill;
        private double chkgrdamt;
        private double totalgrdamt;
        private double schrgamt;
        private double schrgper;
        private double getroundValue;
        private double trqoh;
        private double trfqty;
        private double calpoint;
        private double tbillamt;
        private double talldisc;
        private double tallamt;
        private double calpointamt;
        private double cquan;
        private double sframt;
        private double spcomm;
        private double spcommamt;
        private double currpoint;
        private double subtotal;
        private double totalNonTax;
        private double totalTax;
        private double calVAT;
        private double totalquan;
        private double subtotal1;
        private double subtotal2;
        private double refcurrpoint;
        private double refcalpoint;
        private double muom;
        private double mcuom;
        private double malteruom;
        private double mcalteruom;
        private double mrpuom;
        private double mrpcuom;
        private double mrpalteruom;
        private double mrpcalteruom;
        private double conversionunit;
        private double rate;
        private double caldiscount;
        private double total;
        private double quantity;
        private double iqoh2;
        private double ifqty2;
        private double fqoh;
        private double fqty1;
        private double roundtax;
        private double roundvalue;
        private double chknamt;
        private double chkdisc;
        private double oadvamt;
        private double round;
        private double round1;
        private double vat1;
        private double round2;
        private double round3;
        private double calVAT1;
        private double caldiscount1;
        private double caldiscount2;
        private double vat2;
        private double calVAT2;
        private double discount4;
        private double cessamt;
        private double cessper;
        private double getcnamt;
        private double getpntdisc;
        private double getcoudisc;
        private double nontax;
        private double calTaxAmt;
        private double fcaltaxamt;
        private double gettt;
        /// <summary>
        /// These are three separate doubles, each starting at 0.0. Their sum is not kept anywhere
        /// unless code adds them together.
        /// </summary>
        private double cgst;
        private double sgst;
        private double igst;
        private double amtdisc;
        private double amttotal;
        private double totdisc;
        private double totamt;
        private double tnetamt;
        /// <summary>
        /// This is the only decimal field. Mixing it with the doubles needs an explicit conversion,
        /// because C# does not convert between decimal and double implicitly. Decimal keeps base-10
        /// values exact, so 0.1m + 0.2m equals 0.3m.
        /// </summary>
        private decimal qrcurruc;
        private double subvalue;
        /// <summary>
        /// These companion values are strings, so they have to be parsed before they can be
        /// combined with the decimal field above.
        /// </summary>
        private string qrpassqty;
        private string qrcurrgst;
        private string qrcurrrate;
        private string qrcurrdisc;
        private string qrcurrcper;
        private string qrcurrunittype;

        /// <summary>
        /// Disposing a Container disposes every component added to it, such as timers. This field
        /// is null until a container is created for it.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Every control field below starts null. A control appears on screen only after it has
        /// been created and added to the Controls collection of the form or of a container on the
        /// form.
        /// </summary>
        private Panel panel6;

        private TextBox txtBillNo;

        private Label label17;

        private Label label16;

        private Label label15;

        private Label label14;

        private Label label13;

        private Label label12;

        private Panel panel7;

        private Label label18;

        private Button btnRECALLBILL;

        private Button btnBack;

        private Button btnODisc;

        private Button btnCDisc;

        private Button btnHOLDBILL;

        private Button btnDBill;

        private Panel panel1;

        private Label label1;

        private PictureBox pbItemHelp;

        private Label label2;
        
        private Label label11;

        private Label label10;

        private Label label9;

        private TextBox txtDescription;

        private TextBox txtSNo;

        private Label label8;

        private TextBox txtDisc;

        private Label labelDisc;

        private Panel panel4;

        private TextBox txtQOH;

        private Label label3;

        private Button btnModify;

        private Label label24;

        private TextBox txtTQuantity;

        private Button btnDelete;

        private Button btnSave;

        private Button btnClose;

        private Label label32;

        private DataGridView dgvGROUPDISC;

        private GroupBox groupBox1;

        private TextBox txtAmountDisc;

        private TextBox txtAllDiscount;

        private Label label34;

        private Label label33;

        private PictureBox pbCustHelp;

        private ComboBox cmbPOS;

        private Label label5;

        private Label label7;

        private Label label27;

        private Label label25;

        private Label label29;

        private Label label28;

        private Label label26;

        private TextBox txtCustomer;

        private TextBox txtGSTINNO;

        /// <summary>
        /// This text box is public, so other forms holding a reference to this one can read or set
        /// its Text directly.
        /// </summary>
        public TextBox txtCode;

        private PictureBox pbCustReset;

        private Label label35;

        private Label lblBillAmt;

        private Label label37;

        private Label lblReceiptAmt;

        private Button btnBillHistory;

        private Label lblLastBillDate;

        private Label lblCreditLimit;

        private ComboBox cmbTitle;

        private Label label41;

        private ComboBox cmbCity;

        /// <summary>
        /// A NumericUpDown clamps Value to its Minimum and Maximum. Setting Value outside that
        /// range throws ArgumentOutOfRangeException.
        /// </summary>
        public NumericUpDown numericUpDown1;

        /// <summary>
        /// A System.Windows.Forms.Timer raises Tick on the UI thread, and only while it is Enabled.
        /// So its handler can touch controls directly, but it blocks the form while it runs.
        /// </summary>
        private System.Windows.Forms.Timer timer1;

        private Label label42;

        private Label lblBalanceAmt;

        private ToolStrip toolStrip1;

        private ToolStripButton toolStripButton1;

        private ToolStripButton toolStripNew;

        private ToolStripButton toolStripAlert;

        private ToolStripDropDownButton toolStripDropDownButton1;

        private Panel panel2;

        private Label label46;

        private Label lblLPurCost;

        private Label label48;

        private Label lblStock;

        private Label label50;

        private Label lblFreeQty;

        private Label lblSaleGST;

        private Label label54;

        private Button btnSaleReport;

        private TextBox txtInsurance;

        private Label label56;

        private TextBox txtPF;

        private Label label57;

        private ToolStripButton toolStripButton2;

        private DateTimePicker dateBill;

        private Label label58;

        private Label label59;

        /// <summary>
        /// The rate and MRP boxes are public, which lets other forms fill them in directly.
        /// </summary>
        public TextBox txtRate;

        public TextBox txtMRP;

        private TextBox txtCard;

        private Label label44;

        private Label lblCardPoint;

        private Label label61;

        private Label lblCardValue;

        private Label label45;

        /// <summary>
        /// The save button is public, so other code can call its PerformClick, which raises its
        /// Click event as if it were pressed.
        /// </summary>
        public Button btnSaveBill;

        public CheckBox chkMSMode;

        private ToolStripButton toolStripHold;

        /// <summary>
        /// timer2, timer3 and timer4 work like timer1, each with its own Interval and Enabled
        /// state.
        /// </summary>
        private System.Windows.Forms.Timer timer2;

        private System.Windows.Forms.Timer timer3;

        private Label lblCurrQOH;

        private Label label65;

        private TextBox txtFreight;

        private Label label4;

        private TextBox txtBalAmount;

        private TextBox txtAdvAmt;

        private Label label53;

        private Label label52;

        private TextBox txtDPoint;

        private Label label64;

        private Label label63;

        private TextBox txtPoint;

        /// <summary>
        /// Radio buttons that share one parent container uncheck each other automatically. Pairs
        /// placed in different containers do not affect each other. The same rule applies to the
        /// customer, amount-type and consignee radio pairs further down.
        /// </summary>
        private RadioButton rbtnpercent;

        private RadioButton rbtnFixed;

        private TextBox txtBalAmt;

        private TextBox txtTAmt;

        private Label label20;

        private Label label19;

        private ComboBox cmbOType;

        private Label label6;

        private PictureBox PRODUCTPIC;

        public CheckBox chkRCM;

        private Button btnRESET;

        private Button btnISEARCH;

        private Button btnCSEARCH;

        private Button btnPOVERRIDE;

        private Button btnQTYOVERRIDE;

        private Button btnSBILL;

        private Label label21;

        private Label lblMRP;

        /// <summary>
        /// A SerialPort has to be opened before it can read or write, and its PortName can only be
        /// changed while it is closed. Only one process can hold a given COM port open at a time.
        /// </summary>
        private SerialPort serialPort1;

        private TextBox txtEMAILID;

        private Label label23;

        private Label label30;

        private Label lblMemType;

        private TextBox txtCNAMT;

        private TextBox txtCNNO;

        private Label label67;

        public ComboBox cmbSMode;

        private Label label68;

        private TextBox txtGAMT;

        private TextBox txtCOUAMT;

        private TextBox txtCOUCODE;

        private Label label69;

        private Label label70;

        private RadioButton rbtnCUSTM;

        private RadioButton rbtnCUSTN;

        private Label label71;

        private TextBox txtRemark;

        private DataGridView dgvCUSTMEMBERSHIP;

        private DataGridView dgvCUSTBILLDETAIL;

        private CheckBox chkNOSELECT;

        private Label lblPurGST;

        private Label label73;

        private Label label74;

        private Label lblPurCost;

        private System.Windows.Forms.Timer timer4;

        private GroupBox grpTAX;

        private Label label78;

        private Label label77;

        private Label label76;

        private CeLearningToggle ceLearningToggleTax;

        private Label lblsuppcode;

        private Label lblrackloc;

        private CheckBox chkRefPoint;

        private CheckBox chkCalPoint;

        private Label label80;

        private ComboBox cmbOrderType;

        public Button btnADDITEM;

        private ToolStripSeparator toolStripSeparator1;

        private ToolStripButton tsbLSP;

        private Label label81;

        private ComboBox cmbUOM;

        private Label lbluc;

        private Label lblUNITTYPE;

        private Label lblCurrQOHMRP;

        private Label label83;

        public CheckBox chkPaymentQR;

        private Label label79;

        private ComboBox cmbInvType;

        public TextBox txtNAmount;

        public TextBox txtCess;

        public TextBox txtVAT;

        public TextBox txtDiscount;

        public TextBox txtSTotal;

        public TextBox txtTaxAmt;

        public TextBox txtIGST;

        public TextBox txtCGST;

        public TextBox txtSGST;

        /// <summary>
        /// The bill grid is public, so other forms can read or change its rows and cells directly.
        /// </summary>
        public DataGridView dgvBILL;

        public TextBox txtCustName;

        public TextBox txtContactNo;

        /// <summary>
        /// These fields only name DataGridViewTextBoxColumn objects. Which grid each column belongs
        /// to, and its order on screen, come from that grid's Columns collection and the column's
        /// DisplayIndex, not from the order of these declarations. Looking up a cell by name uses
        /// the column's Name property, which can differ from the field name.
        /// </summary>
        private DataGridViewTextBoxColumn S_No;

        private DataGridViewTextBoxColumn Item_Code;

        private DataGridViewTextBoxColumn Item_Description;

        private DataGridViewTextBoxColumn Item_MRP;

        private DataGridViewTextBoxColumn Sub_Rate;

        private DataGridViewTextBoxColumn Item_Qty;

        private DataGridViewTextBoxColumn Sub_Total;

        private DataGridViewTextBoxColumn Serial_No;

        private DataGridViewTextBoxColumn Mfg_Date;

        private DataGridViewTextBoxColumn Expiry_Date;

        private DataGridViewTextBoxColumn NetAmount;

        private DataGridViewTextBoxColumn Item_Group;

        private DataGridViewTextBoxColumn Item_Category;

        private DataGridViewTextBoxColumn Discount_Percentage;

        private DataGridViewTextBoxColumn Tax_Percentage;

        private DataGridViewTextBoxColumn Discount;

        private DataGridViewTextBoxColumn Tax;

        private DataGridViewTextBoxColumn Taxable_Amt;

        private DataGridViewTextBoxColumn Tax_Code;

        private DataGridViewTextBoxColumn Exp_Allow;

        private DataGridViewTextBoxColumn Barcode;

        private DataGridViewTextBoxColumn Combo_Code;

        private DataGridViewTextBoxColumn Combo_Flag;

        private DataGridViewTextBoxColumn Item_Type;

        private DataGridViewTextBoxColumn Free_With;

        private DataGridViewTextBoxColumn NonTax_Amt;

        private DataGridViewTextBoxColumn Round_Value;

        private DataGridViewTextBoxColumn Item_Rate;

        private DataGridViewTextBoxColumn SGST_Per;

        private DataGridViewTextBoxColumn SGST_Value;

        private DataGridViewTextBoxColumn CGST_Per;

        private DataGridViewTextBoxColumn CGST_Value;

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

        private DataGridViewTextBoxColumn Bill_No;

        private DataGridViewTextBoxColumn Bill_Date;

        private DataGridViewTextBoxColumn Bill_Amount;

        /// <summary>
        /// A check box cell's Value can be null until it has been set. A direct cast to bool throws
        /// on null, whereas comparing with Equals(true) does not.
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

        private DataGridViewTextBoxColumn Group_Disc;

        private DataGridViewTextBoxColumn Group_Amount;

        private DataGridViewTextBoxColumn Group_ActDisc;

        private DataGridViewTextBoxColumn Group_DiscPer;

        private DataGridViewTextBoxColumn Group_DiscAmt;

        /// <summary>
        /// The product list grid is public, so other forms can read it directly.
        /// </summary>
        public DataGridView dgvProductList;

        private DataGridView dgvILEmployeeList;

        private DataGridView dgvEmployeeList;

        public TextBox txtSalePerson;

        public TextBox txtSP;

        private RadioButton rbtnP;

        private RadioButton rbtnA;

        /// <summary>
        /// Four TabPage fields are declared here. A page is shown only after it has been added to a
        /// TabControl's TabPages, and its controls are created only when the page is displayed.
        /// </summary>
        private TabControl tbBILLINGOPTION;

        private TabPage tbPINFO;

        private TabPage tbCONSIGNEE;

        private Label label84;

        private PictureBox pbConsNewCustCode;

        private PictureBox pbConsCustCode;

        private Label label85;

        public TextBox txtConsMobNo;

        private TextBox txtConsGstIn;

        private Label label87;

        private TextBox txtConsEmailId;

        private Label label88;

        private Label label89;

        private ComboBox cmbConsTitle;

        public TextBox txtConsCustName;

        /// <summary>
        /// A CheckBox raises CheckedChanged whenever Checked changes, whether the user clicks it or
        /// code sets the property.
        /// </summary>
        private CheckBox chkActConsignee;

        private TabPage tbCUSTOMERBALANCE;

        private TabPage tbBILLINGINFO;

        private ToolStripSeparator toolStripSeparator2;

        private ToolStripButton tsbBLSP;

        private RadioButton rbtnConsM;

        private RadioButton rbtnConsN;

        /// <summary>
        /// The consignee code box is public, so other forms can set the consignee code directly.
        /// </summary>
        public TextBox txtConsCustCode;

        private Label label86;
    }
}
