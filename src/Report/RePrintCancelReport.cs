/*
 * Shows a saved bill again in an embedded Crystal Reports viewer, and picks the report layout from
 * the bill type. A caller first passes the bill number, POS code, date, bill type, firm, session
 * and print type to BILLNO, which only stores them in fields. The Load handler then reads those
 * fields once. It first looks up firm details, a footer text and the report folder through the
 * constructor's connection. It then runs a bill query on a connection built for that firm and
 * session, and binds the rows and parameters to the chosen .rpt file. Errors are shown in a
 * message box instead of being thrown, and Escape closes the form after the user confirms.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;

namespace POS.Report
{
	/// <summary>
	/// Summary description for RePrintCancelReport.
	/// </summary>
	public class RePrintCancelReport : System.Windows.Forms.Form
	{
        /// <summary>
        /// Starts as an unconfigured connection so that the finally block in Load can call Close on
        /// it even when an exception is thrown before Load replaces it with the firm and session
        /// connection.
        /// </summary>
        private System.Data.SqlClient.SqlConnection con = new System.Data.SqlClient.SqlConnection();
        /// <summary>
        /// Built in the constructor from dmac's connection string and used for the firm details,
        /// footer text and report folder lookups. It is never opened explicitly, because
        /// SqlDataAdapter.Fill opens a closed connection for the call and closes it again
        /// afterwards.
        /// </summary>
        private System.Data.SqlClient.SqlConnection mcon;
        /// <summary>
        /// Reused for every query in Load, and replaced by a new adapter for each one; dt receives
        /// the bill rows, ds is reused for the firm row and then for the PCS_INFO row, and
        /// dsRPTPATH holds the report folder.
        /// </summary>
        private System.Data.SqlClient.SqlDataAdapter da;
        private System.Data.DataTable dt;
        private System.Data.DataSet ds, dsRPTPATH;
        /// <summary>
        /// BILLNO fills the bill selection. Load fills the company details (cmpname, addr, addr1,
        /// TIN, OPHNO, city, state, country, pincode, email) from the firm row. So TIN and OPHNO
        /// passed to BILLNO are overwritten whenever that row is found.
        /// </summary>
        public string Billno, billdate, ccode, cname, pos, billtype, cmpname, Header, Address, Address1, pincode, email, TIN, OPHNO, addr, addr1, admno, defloc, assignloc, custname, title, city, state, country, OrderNo, ParcelNo, Dispatch, BillHeader, BillFooter, AccInfo, ToInfo, OtherInfo, mrp, session, firm, typeb;
        private DataMAccess dmac = new DataMAccess();
        private DataLAccess dlac = new DataLAccess();
        private CrystalDecisions.Windows.Forms.CrystalReportViewer crystalReportViewer1;

        /// <summary>
        /// reportpath is put directly in front of report file names, so it has to end with a path
        /// separator; sno is passed to every layout as the SNO parameter.
        /// </summary>
        public string reportpath = "", sno;//26.09.2018
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

		/// <summary>
		/// Creates the dmac connection before InitializeComponent so that mcon is ready when Load
		/// runs. The firm connection can't be built here, because firm and session are only known
		/// after BILLNO is called.
		/// </summary>
		public RePrintCancelReport()
		{
			//
			// Required for Windows Form Designer support
			//
            dmac.CreateConnection();
            // Copies only the connection string, so mcon is its own connection object with dmac's
            // settings.
            mcon = new SqlConnection(dmac.SqlCon.ConnectionString);
			InitializeComponent();
		}
        /// <summary>
        /// Must be called before the form is first shown, because the Load event reads these fields
        /// only once. The bill number is taken from comboText and the POS code from comboText1,
        /// using their Text as it stands. date is later parsed by SQL Server as day/month/year.
        /// </summary>
        public void BILLNO(System.Windows.Forms.ComboBox comboText1, System.Windows.Forms.ComboBox comboText,string date, string comcode, string comname, string addr, string addr1, string phno,
                           string tn, string btype,string ssn, string fm, string tb)
        {
            Billno = comboText.Text;
            billdate = date;
            ccode = comcode;
            cname = comname;
            pos = comboText1.Text;
            billtype = btype;
            Address = addr;
            Address1 = addr1;
            TIN = tn;
            OPHNO = phno;
            session = ssn;
            firm = fm;
            typeb = tb;//11_01_2019
        }
        /// <summary>
        /// Binds the five values that every bill query filters on. A null field is sent as an empty
        /// string, because AddWithValue with null leaves the parameter without a value and SQL
        /// Server rejects the command for a missing parameter. An empty string simply matches no
        /// bill and gives an empty report.
        /// </summary>
        private void AddBillParameters(SqlDataAdapter adapter)
        {
            adapter.SelectCommand.Parameters.AddWithValue("@Bill_No", (object)Billno ?? string.Empty);
            adapter.SelectCommand.Parameters.AddWithValue("@Bill_Date", (object)billdate ?? string.Empty);
            adapter.SelectCommand.Parameters.AddWithValue("@POS_Code", (object)pos ?? string.Empty);
            adapter.SelectCommand.Parameters.AddWithValue("@Firm", (object)firm ?? string.Empty);
            adapter.SelectCommand.Parameters.AddWithValue("@Session", (object)session ?? string.Empty);
        }
        /// <summary>
        /// Runs when the form is first shown. The order matters: the firm, footer and folder
        /// lookups must finish before the bill-type branch below, since every branch uses
        /// reportpath and sno, and some also use cmpname.
        /// </summary>
        private void RePrintCancelReport_Load(object sender, System.EventArgs e)
        {
            try
            {
                // Builds the connection for the stored firm and session; all bill tables are read
                // through con, not mcon.
                dlac.CreateConnection(firm, session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);

                // Only the first matching firm row is used. If no row matches, the company fields
                // keep whatever they held before.
                string Query = "select Company_Name,Address,Address1,TIN_No,Office_PhoneNo,City,State,Country ,PinCode,Email from AUTO_Firm where Company_Name=@Company_Name";
                da = new SqlDataAdapter(Query, mcon);
                //27.07.2018
                da.SelectCommand.Parameters.AddWithValue("@Company_Name", firm);
                ds = new DataSet();
                da.Fill(ds, "PCS_INFO");
                if (ds.Tables["PCS_INFO"].Rows.Count > 0)
                {
                    cmpname = ds.Tables["PCS_INFO"].Rows[0]["Company_Name"].ToString();
                    addr = ds.Tables["PCS_INFO"].Rows[0]["Address"].ToString();
                    addr1 = ds.Tables["PCS_INFO"].Rows[0]["Address1"].ToString();
                    TIN = ds.Tables["PCS_INFO"].Rows[0]["TIN_No"].ToString();
                    OPHNO = ds.Tables["PCS_INFO"].Rows[0]["Office_PhoneNo"].ToString();
                    city = ds.Tables["PCS_INFO"].Rows[0]["City"].ToString();
                    state = ds.Tables["PCS_INFO"].Rows[0]["State"].ToString();
                    country = ds.Tables["PCS_INFO"].Rows[0]["Country"].ToString();
                    pincode = ds.Tables["PCS_INFO"].Rows[0]["PinCode"].ToString();
                    email = ds.Tables["PCS_INFO"].Rows[0]["Email"].ToString();
                }
                //Not firm wise. So no where condition is there.So no session and firm name is mentioned. If we prefer then even firm wise can present
                string Query2 = "select Office_PhoneNo,CPrintText from PCS_INFO where User_Level='Admin'";//26.09.2018
                // Reads the Admin row of PCS_INFO without any firm or session filter; if several
                // rows match, only the first one counts.
                da = new SqlDataAdapter(Query2, mcon);
                ds = new DataSet();
                da.Fill(ds, "PCS_INFO");
                if (ds.Tables["PCS_INFO"].Rows.Count > 0)
                {
                    // DBNull.ToString() returns an empty string, so a null or empty CPrintText
                    // gives an empty sno. The fixed text below is used only when there is no Admin
                    // row at all.
                    sno = string.IsNullOrEmpty(ds.Tables["PCS_INFO"].Rows[0]["CPrintText"].ToString()) ? "" : ds.Tables["PCS_INFO"].Rows[0]["CPrintText"].ToString();

                }
                else
                {

                    sno = "Developed by Northwind Software-5550100";
                }

                string Query3 = "select ReportPath from APOS_ReportPath";
                da = new SqlDataAdapter(Query3, mcon);
                dsRPTPATH = new DataSet();
                da.Fill(dsRPTPATH, "APOS_ReportPath");
                if (dsRPTPATH.Tables["APOS_ReportPath"].Rows.Count > 0)
                {
                    // An empty or null ReportPath, or an empty table, falls back to the fixed
                    // default folder, so reportpath is never empty after this step.
                    reportpath = string.IsNullOrEmpty(dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString()) ? @"C:\NORVENO\" : dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString();
                }
                else
                {
                    reportpath = @"C:\NORVENO\";
                }


                //02.03.2019 Report Path from where reports to be laoded
                if (billtype == "A4")
                {
                    // A4 always loads BillReprint.rpt whatever the billtype string is, and passes
                    // the firm argument as CMPNAME. This branch and the final else join
                    // APOS_PurchaseMaster on item description as well as item code, so a line
                    // whose description differs from the purchase master is dropped.
                    Header = cmpname;

                    // Every bill query uses inner joins, so a bill line with no matching
                    // purchase-master, sale-info, item-master or customer row is left out. The
                    // date filter converts @Bill_Date with style 103, which is dd/mm/yyyy.
                    string Query1 = "SELECT APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_SaleInfo.Company_Code,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_Country,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code" +
                                      " and APOS_Billing.Item_Description=APOS_PurchaseMaster.Item_Description and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No" +
                                      " and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm" +
                                      " Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code " +//19.08.2018 to get mrp
                                      " where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.Date=Convert(DateTime,@Bill_Date,103) and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session";
                    // Runs on con; Fill opens and closes it around the query.
                    da = new SqlDataAdapter(Query1, con);
                    AddBillParameters(da);
                    dt = new System.Data.DataTable();
                    da.Fill(dt);
                    ReportDocument rpt = new ReportDocument();
                    // For example, with reportpath X:\Reports\ this loads
                    // X:\Reports\BillReprint.rpt. If the file is missing, Load throws and the
                    // catch below shows the message.
                    rpt.Load(reportpath + "BillReprint.rpt");//25.09.2018
                    rpt.SetDataSource(dt);
                    rpt.SetParameterValue("CMPNAME", firm);
                    rpt.SetParameterValue("SNO", sno);
                    crystalReportViewer1.ReportSource = rpt;
                }
                else if (billtype == "GA1" || billtype == "GA11")
                {
                    // GA1 and GA11 share one query and load the file named after the type, GA1.rpt
                    // or GA11.rpt. They also select BarCode, customer email, Aadhaar and PAN, and
                    // in this group only they and C4 pass typeb.
                    Header = cmpname;
                    string Query1 = "SELECT APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, " +
                                      "APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.BarCode, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage, " +
                                      "APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6," +
                                      "APOS_Billing.CessPer,APOS_Billing.CessAmt, APOS_Billing.NonTax_Amt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount," +
                                      "APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_SaleInfo.Company_Code,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address," +
                                      "APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_EmailId,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_AADHAR,APOS_Customer.Cust_PANNO,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount FROM APOS_Billing" +
                                      " INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and" +
                                      " APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code" +
                                      " Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code " +//19.08.2018 to get mrp
                                      " where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.Date=Convert(DateTime,@Bill_Date,103) and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session";
                    da = new SqlDataAdapter(Query1, con);
                    AddBillParameters(da);
                    dt = new System.Data.DataTable();
                    da.Fill(dt);
                    ReportDocument rpt = new ReportDocument();
                    // The file name comes straight from billtype, so the value must match the file
                    // name on disk exactly.
                    rpt.Load(reportpath + billtype + ".rpt");//25.09.2018
                    rpt.SetDataSource(dt);
                    rpt.SetParameterValue("CMPNAME", firm);
                    // typeb is passed as BILLTYPE here and as TYPEB in the C4 branch; each name
                    // must match a parameter defined in the loaded layout.
                    rpt.SetParameterValue("BILLTYPE", typeb);
                    rpt.SetParameterValue("SNO", sno);
                    crystalReportViewer1.ReportSource = rpt;
                }
                else if (billtype == "GA5")
                {
                    // GA5 passes the firm under the parameter name Firm rather than CMPNAME. The
                    // name must match what GA5.rpt defines, or SetParameterValue throws and the
                    // error ends up in the message box.
                    Header = cmpname;

                    string Query1 = "SELECT APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.HSN, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_SaleInfo.Company_Code,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code " +//29.09.2018 to get mrp
                                      " where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.Date=Convert(DateTime,@Bill_Date,103) and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session";
                    da = new SqlDataAdapter(Query1, con);
                    AddBillParameters(da);
                    dt = new System.Data.DataTable();
                    da.Fill(dt);
                    ReportDocument rpt = new ReportDocument();
                    rpt.Load(reportpath + "GA5.rpt");//25.09.2018
                    rpt.SetDataSource(dt);
                    rpt.SetParameterValue("Firm", firm);
                    rpt.SetParameterValue("SNO", sno);
                    crystalReportViewer1.ReportSource = rpt;
                }
                else if (billtype == "C4")
                {
                    // C4 also selects the cashier, insurance, credit-note, points and payment-mode
                    // columns, and its layout has a subreport that needs its own data.
                    Header = cmpname;

                    string Query1 = "SELECT APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.IType, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Cashier,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Insurance,APOS_BillPrint.CNBNo,APOS_BillPrint.CNAmt,APOS_BillPrint.RBillNo,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_PANNO,APOS_Customer.Cust_AADHAR,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.Point,APOS_BillPrint.Point_Type,APOS_BillPrint.Point_Discount,APOS_BillPrint.Cash,APOS_BillPrint.Credit_Card,APOS_BillPrint.Cust_Credit,APOS_BillPrint.Cheque,APOS_BillPrint.Transfer_Amt,APOS_BillPrint.Paid_Coupon,APOS_BillPrint.Loyality_Card,APOS_BillPrint.Offer,APOS_BillPrint.PAYTM" +
                                      " FROM APOS_Billing INNER JOIN " +
                                      " APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code " +
                                      " and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN " +
                                      " APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No " +
                                      " and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN" +
                                      " APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm Inner Join" +
                                      " APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code " +//29.09.2018 to get mrp
                                      " where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.Date=Convert(DateTime,@Bill_Date,103) and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session";
                    da = new SqlDataAdapter(Query1, con);
                    AddBillParameters(da);
                    dt = new System.Data.DataTable();
                    // The same query runs twice, once into dt for the main report and once into
                    // ds1 for the subreport, so each part of the report gets its own table with
                    // identical rows.
                    DataSet ds1 = new DataSet();
                    da.Fill(dt);
                    da.Fill(ds1);
                    ReportDocument rpt = new ReportDocument();
                    rpt.Load(reportpath + billtype + ".rpt");//25.09.2018
                    // Subreports[0] requires C4.rpt to contain at least one subreport. Its source
                    // is set before the main report's source.
                    rpt.Subreports[0].SetDataSource(ds1.Tables[0]);
                    rpt.SetDataSource(dt);
                    // C4 and the final else pass the company name read from AUTO_Firm as Header,
                    // not the firm argument. The two can differ only if the lookup found no row
                    // and cmpname kept an earlier value.
                    rpt.SetParameterValue("Header", cmpname);
                    rpt.SetParameterValue("SNO", sno);
                    rpt.SetParameterValue("TYPEB", typeb);
                    crystalReportViewer1.ReportSource = rpt;
                }
                else
                {
                    // Any other bill type loads the file named after it, so for example billtype
                    // T3 loads T3.rpt from reportpath. This branch joins on item description as A4
                    // does, and adds the Pair and Carton columns.
                    Header = cmpname;

                    string Query1 = "SELECT APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.HSN, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_SaleInfo.Company_Code,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_PurchaseMaster.Pair,APOS_PurchaseMaster.Carton FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Item_Description=APOS_PurchaseMaster.Item_Description and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code " +//29.09.2018 to get mrp
                                      " where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.Date=Convert(DateTime,@Bill_Date,103) and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session";
                    da = new SqlDataAdapter(Query1, con);
                    AddBillParameters(da);
                    dt = new System.Data.DataTable();
                    da.Fill(dt);
                    ReportDocument rpt = new ReportDocument();
                    rpt.Load(reportpath + billtype + ".rpt");//25.09.2018
                    rpt.SetDataSource(dt);
                    rpt.SetParameterValue("Header", cmpname);
                    rpt.SetParameterValue("SNO", sno);
                    crystalReportViewer1.ReportSource = rpt;

                }
            }
            catch (SqlException se)
            {
                // SqlException is caught first only to separate database errors, but both handlers
                // show the same kind of message. In either case the form stays open, and the
                // viewer has no report if the failure came before ReportSource was set.
                MessageBox.Show(se.Message.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception me)
            {
                MessageBox.Show(me.Message.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally
            {
                // Closes con whether Load succeeded or not. Closing a connection that is already
                // closed or was never opened does nothing.
                con.Close();
            }

        }

		//27.07.2018 esacpe button
        private void RePrintCancelReport_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // This handler also gets keys pressed while the viewer has focus, because KeyPreview
            // is set to true in InitializeComponent.
            if (e.KeyCode == Keys.Escape)
            {
                // Closes only when the user confirms with OK; Cancel leaves the report open.
                if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
                {
                    this.Close();
                }
            }
            else
            {
                // Any other key is left to the focused control unchanged.
                return;
            }
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
        protected override void Dispose( bool disposing )
		{
			// Managed components are released only when disposing is true, which means Dispose was
			// called explicitly rather than from a finalizer.
			if( disposing )
			{
				// components stays null unless something assigns it, so this check prevents a
				// NullReferenceException.
				if(components != null)
				{
					components.Dispose();
				}
			}
			// The base Form releases the window handle and its child controls, including the
			// report viewer.
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RePrintCancelReport));
            this.crystalReportViewer1 = new CrystalDecisions.Windows.Forms.CrystalReportViewer();
            this.SuspendLayout();
            // 
            // crystalReportViewer1
            // 
            this.crystalReportViewer1.ActiveViewIndex = -1;
            this.crystalReportViewer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.crystalReportViewer1.Cursor = System.Windows.Forms.Cursors.Default;
            this.crystalReportViewer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.crystalReportViewer1.Location = new System.Drawing.Point(0, 0);
            this.crystalReportViewer1.Name = "crystalReportViewer1";
            this.crystalReportViewer1.ShowCloseButton = false;
            this.crystalReportViewer1.ShowLogo = false;
            this.crystalReportViewer1.ShowRefreshButton = false;
            this.crystalReportViewer1.Size = new System.Drawing.Size(331, 282);
            this.crystalReportViewer1.TabIndex = 0;
            this.crystalReportViewer1.ToolPanelView = CrystalDecisions.Windows.Forms.ToolPanelViewType.None;
            // 
            // RePrintCancelReport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(331, 282);
            this.Controls.Add(this.crystalReportViewer1);
            this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "RePrintCancelReport";
            this.Text = "REPRINT CANCEL BILL";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.RePrintCancelReport_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.RePrintCancelReport_KeyDown);
            this.ResumeLayout(false);

        }
		#endregion
    }
    }
