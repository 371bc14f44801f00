/*
 * Turns one stored bill into an exported invoice file and, when a web check succeeds, emails that
 * file as an attachment. SendMail first reads a report folder from one database, then opens the
 * database for the firm and session. It reads the output folder and format from a SETTING.ini file
 * in that report folder. It then picks a query and a Crystal Reports template by the bill type
 * code, fills the report and any subreports, and exports it to disk as PDF or Excel. The same file
 * path is rebuilt afterwards to attach the file to a message sent over SMTP. All working objects
 * are static fields that every call reassigns, so values from one call remain visible to the next.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using System.Net.Mail;
using System.Net;
using System.Windows.Forms;
namespace POS.Class
{
    /// <summary>
    /// Holds only static members, so there is no instance state; SendMail is the entry point and
    /// sets the fields below in a fixed order.
    /// </summary>
    public class SENDIM
    {
        /// <summary>
        /// Built from the connection string of dmac and used only for the report-path lookup; the
        /// adapter's Fill opens and closes it.
        /// </summary>
        public static SqlConnection mcon;
        /// <summary>
        /// Connection to the firm and session database, rebuilt from dlac on every call; every bill
        /// query below runs on it.
        /// </summary>
        public static SqlConnection con = new SqlConnection();
        /// <summary>
        /// Reassigned for each query in turn; in the refund branch the second assignment replaces
        /// the first after its rows have been read.
        /// </summary>
        public static SqlDataAdapter da;
        /// <summary>
        /// Main data source of the report, holding the bill lines as returned by the selected
        /// query.
        /// </summary>
        public static DataTable dt;
        /// <summary>
        /// Holds the single-table result of the report-path lookup.
        /// </summary>
        public static DataSet dsRPTPATH;
        /// <summary>
        /// Folder that prefixes SETTING.ini and every template name, so it must end with a path
        /// separator; a folder value plus "GA4-B1" plus ".rpt" is the template file that gets
        /// loaded.
        /// </summary>
        public static string reportpath = "";
        /// <summary>
        /// Only CreateConnection and SqlCon.ConnectionString are used; this CreateConnection takes
        /// no arguments and serves the report-path table.
        /// </summary>
        public static DataMAccess dmac = new DataMAccess();
        /// <summary>
        /// Same pattern as dmac, but CreateConnection receives the firm and session, so the bill
        /// queries run against the database those two select.
        /// </summary>
        public static DataLAccess dlac = new DataLAccess();
        /// <summary>
        /// Rebuilt for each send and left set after the call returns.
        /// </summary>
        public static MailMessage mailMessage;
        /// <summary>
        /// subject holds "INVOICE FROM " plus the firm, path and rptfmt come from the ini file, and
        /// body holds the full path of the exported file, not the message text.
        /// </summary>
        public static string subject, path, rptfmt, body;

        /// <summary>
        /// Binds the five values the bill queries name. A null argument becomes an empty string, so
        /// the query runs and matches no rows instead of failing on a missing parameter value. Each
        /// value is sent as text, and the SQL itself converts the date. All five are added even
        /// when the query text does not use one of them.
        /// </summary>
        private static void AddBillParameters(SqlDataAdapter adapter, string billno, string date, string pcode, string firm, string session)
        {
            adapter.SelectCommand.Parameters.AddWithValue("@billno", billno ?? "");
            adapter.SelectCommand.Parameters.AddWithValue("@date", date ?? "");
            adapter.SelectCommand.Parameters.AddWithValue("@pcode", pcode ?? "");
            adapter.SelectCommand.Parameters.AddWithValue("@firm", firm ?? "");
            adapter.SelectCommand.Parameters.AddWithValue("@session", session ?? "");
        }

        /// <summary>
        /// Exports the bill identified by billno, date, pcode, firm and session and mails it from
        /// eid, signing in with epwd, to seid. btype selects both the query branch and the .rpt
        /// file, and sno and comsname go into report parameters. Returns "MAIL SEND" when no
        /// exception occurs and the exception message otherwise, so callers must compare the text
        /// to tell success from failure.
        /// </summary>
        public static string SendMail(string billno, string date, string firm, string session, string pcode, string eid, string epwd, string seid, string sno, string btype, string comsname)
        {
            try
            {
                // Must run before SqlCon is read, because the next line copies its connection
                // string.
                dmac.CreateConnection();
                mcon = new SqlConnection(dmac.SqlCon.ConnectionString);

                // Only the first row is read, so extra rows in this table have no effect.
                da = new SqlDataAdapter("select ReportPath from APOS_ReportPath", mcon);
                dsRPTPATH = new DataSet();
                // Fill opens mcon, runs the query and closes it again, since the connection was
                // closed beforehand.
                da.Fill(dsRPTPATH, "APOS_ReportPath");
                // An empty table falls back to the default folder in the else branch.
                if (dsRPTPATH.Tables["APOS_ReportPath"].Rows.Count > 0)
                {
                    // A null column value becomes an empty string through ToString, so it also
                    // gets the default folder.
                    reportpath = string.IsNullOrEmpty(dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString()) ? @"C:\\NORVENO\\" : dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString();
                }
                else
                {
                    // Same default folder as the empty-column case above.
                    reportpath = @"C:\\NORVENO\\";
                }

                // Chooses the database for this firm and session; the connection is not opened
                // here because each adapter Fill opens and closes it.
                dlac.CreateConnection(firm, session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);
                // The ini file is read from the report folder, section SP. PATH is the export
                // folder and is joined to the file name with no separator added, and RPTFMT
                // selects the format.
                IniFile filepath = new IniFile(reportpath + "SETTING.ini");
                path = filepath.IniReadValue("SP", "PATH");
                // rptfmt is read once here, compared in each branch, and compared again when the
                // attachment path is built.
                rptfmt = filepath.IniReadValue("SP", "RPTFMT");

                // subject is computed before any branch and used only when the mail is built.
                subject = "INVOICE FROM " + firm;
                // An empty or null sno is replaced by a fixed default text, so the SNO report
                // parameter is never blank.
                if (string.IsNullOrEmpty(sno))
                {
                    sno = "Developed by Example Soft - 0000000000";
                }

                // Each branch below pairs a set of template codes with a query whose column list
                // matches what those templates read; a code that matches no branch falls to the
                // final else. A new template code belongs in the branch whose columns and
                // subreports it needs, or it will be served by the final else.
                if (btype == "GA4-B1" || btype == "GA4-B11")
                {
                    // Joins bill lines to item, bill header, sale info, item master and customer
                    // rows for one bill. The WHERE clause reads @date with style 103,
                    // day/month/year, so the caller must pass the date in that order. The ORDER BY
                    // splits S_No into the text before its first digit and the number from that
                    // digit on. "A9" therefore sorts before "A10" because 9 is less than 10, where
                    // a plain text sort would put "A10" first. Each S_No must contain a digit with
                    // only digits after it, or the conversion fails.
                    da = new SqlDataAdapter("SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.BarCode, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Remark,APOS_SaleInfo.Company_Code,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_SaleInfo.PrintImage,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_EmailId,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_AADHAR,APOS_Customer.Cust_PANNO,APOS_Customer.Cust_PMBNo,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.PaymentDue,APOS_BillPrint.PaymentDueDate,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code " +
                    " where APOS_BillPrint.Bill_No=@billno and APOS_BillPrint.Date=Convert(DateTime,@date,103) and APOS_BillPrint.POS_Code=@pcode and APOS_BillPrint.Firm=@firm and APOS_BillPrint.Session=@session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))", con);
                    AddBillParameters(da, billno, date, pcode, firm, session);

                    dt = new DataTable();
                    // Inner joins drop any line that lacks a matching item, customer or sale info
                    // row, so a bill with such a line exports only the rest.
                    da.Fill(dt);

                    // A new template object is created per call; nothing is cached between calls.
                    ReportDocument report = new ReportDocument();
                    // The template file name is the bill type code itself; a missing file raises
                    // an exception that SendMail returns as its message.
                    report.Load(reportpath + btype + ".rpt");
                    report.SetDataSource(dt);
                    // These templates take the firm in CMPNAME, where most other branches use
                    // Header; each template must define the parameter names its branch sets.
                    report.SetParameterValue("CMPNAME", firm);
                    report.SetParameterValue("CSNAME", comsname);
                    // BILLCOPY is always ORIGINAL in every branch.
                    report.SetParameterValue("BILLCOPY", "ORIGINAL");
                    report.SetParameterValue("SNO", sno);

                    // Only the exact text Excel selects Excel output; any other value, including
                    // an empty or missing key, gives PDF.
                    if (rptfmt == "Excel")
                    {
                        // The file name is the bill number with each slash turned into a space,
                        // then a hyphen, then the date as day, full month name and four-digit
                        // year. Bill "A/12" becomes "A 12-" followed by that date text and ".xls".
                        // Convert.ToDateTime parses with the current culture while the SQL used
                        // style 103, so both must read the same day for the name to match the
                        // bill.
                        report.ExportToDisk(ExportFormatType.Excel, path + billno.Replace("/", " ") + "-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".xls");
                    }
                    else
                    {
                        // Same name as the Excel case but with a .pdf extension.
                        report.ExportToDisk(ExportFormatType.PortableDocFormat, path + billno.Replace("/", " ") + "-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf");
                    }

                    // Releases the report before the mail step opens the file as an attachment.
                    report.Close();
                    report.Dispose();
                }
                else if (btype == "GA5-B1" || btype == "GA5-B4")
                {
                    // Same joins and ordering as the first branch, plus the payment, point and
                    // coupon columns, Cashier, and IType that these templates read.
                    da = new SqlDataAdapter("SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.IType, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Cashier,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Insurance,APOS_BillPrint.CNBNo,APOS_BillPrint.CNAmt,APOS_BillPrint.RBillNo,APOS_BillPrint.Remark,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_SaleInfo.PrintImage,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_PANNO,APOS_Customer.Cust_AADHAR,APOS_Customer.Point as RPoint,APOS_Customer.Cust_PMBNo,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.Point,APOS_BillPrint.Point_Type,APOS_BillPrint.Point_Discount,APOS_BillPrint.Cash,APOS_BillPrint.Credit_Card,APOS_BillPrint.Cust_Credit,APOS_BillPrint.Cheque,APOS_BillPrint.Transfer_Amt,APOS_BillPrint.Paid_Coupon,APOS_BillPrint.Loyality_Card,APOS_BillPrint.Offer,APOS_BillPrint.PAYTM,APOS_BillPrint.GPAY,APOS_BillPrint.PHONEPE,APOS_BillPrint.UPI,APOS_BillPrint.CouCode,APOS_BillPrint.CouAmt,APOS_Billing.TRDDISCAMT,APOS_Billing.PDISCAMT,APOS_Billing.COUDISCAMT,APOS_BillPrint.OLDPOINT,APOS_BillPrint.PaymentDue,APOS_BillPrint.PaymentDueDate,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code " +
                     " where APOS_BillPrint.Bill_No=@billno and APOS_BillPrint.Date=Convert(DateTime,@date,103) and APOS_BillPrint.POS_Code=@pcode and APOS_BillPrint.Firm=@firm and APOS_BillPrint.Session=@session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))", con);
                    AddBillParameters(da, billno, date, pcode, firm, session);
                    dt = new DataTable();
                    da.Fill(dt);

                    ReportDocument report = new ReportDocument();
                    report.Load(reportpath + btype + ".rpt");
                    report.SetDataSource(dt);
                    // Sets the firm under both Firm and CMPNAME, so these templates may read
                    // either name.
                    report.SetParameterValue("Firm", firm);
                    report.SetParameterValue("CSNAME", comsname);
                    report.SetParameterValue("CMPNAME", firm);
                    report.SetParameterValue("SNO", sno);
                    report.SetParameterValue("BILLCOPY", "ORIGINAL");
                    if (rptfmt == "Excel")
                    {
                        report.ExportToDisk(ExportFormatType.Excel, path + billno.Replace("/", " ") + "-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".xls");
                    }
                    else
                    {
                        report.ExportToDisk(ExportFormatType.PortableDocFormat, path + billno.Replace("/", " ") + "-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf");
                    }
                    report.Close();
                    report.Dispose();
                }
                else if (btype == "GA4-B2" || btype == "GA4-B9" || btype == "GA4-B10")
                {
                    // Same column list as the previous branch; the difference is that these
                    // templates also carry a subreport.
                    da = new SqlDataAdapter("SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.IType, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Cashier,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Insurance,APOS_BillPrint.CNBNo,APOS_BillPrint.CNAmt,APOS_BillPrint.RBillNo,APOS_BillPrint.Remark,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_SaleInfo.PrintImage,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_PANNO,APOS_Customer.Cust_AADHAR,APOS_Customer.Point as RPoint,APOS_Customer.Cust_PMBNo,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.Point,APOS_BillPrint.Point_Type,APOS_BillPrint.Point_Discount,APOS_BillPrint.Cash,APOS_BillPrint.Credit_Card,APOS_BillPrint.Cust_Credit,APOS_BillPrint.Cheque,APOS_BillPrint.Transfer_Amt,APOS_BillPrint.Paid_Coupon,APOS_BillPrint.Loyality_Card,APOS_BillPrint.Offer,APOS_BillPrint.PAYTM,APOS_BillPrint.GPAY,APOS_BillPrint.PHONEPE,APOS_BillPrint.UPI,APOS_BillPrint.CouCode,APOS_BillPrint.CouAmt,APOS_Billing.TRDDISCAMT,APOS_Billing.PDISCAMT,APOS_Billing.COUDISCAMT,APOS_BillPrint.OLDPOINT,APOS_BillPrint.PaymentDue,APOS_BillPrint.PaymentDueDate,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code " +
                     " where APOS_BillPrint.Bill_No=@billno and APOS_BillPrint.Date=Convert(DateTime,@date,103) and APOS_BillPrint.POS_Code=@pcode and APOS_BillPrint.Firm=@firm and APOS_BillPrint.Session=@session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))", con);
                    AddBillParameters(da, billno, date, pcode, firm, session);
                    dt = new DataTable();
                    DataSet GSTDs = new DataSet();
                    // The query runs twice: once into dt for the main report and once into a new
                    // DataSet whose first table feeds the subreport. The two sources are separate
                    // objects holding the same rows.
                    da.Fill(dt);
                    da.Fill(GSTDs);

                    ReportDocument report = new ReportDocument();
                    report.Load(reportpath + btype + ".rpt");
                    // Subreports are addressed by position, so the template must have at least one
                    // subreport, and the first must expect this column set.
                    report.Subreports[0].SetDataSource(GSTDs.Tables[0]);
                    report.SetDataSource(dt);
                    // These templates take the firm under Header rather than CMPNAME.
                    report.SetParameterValue("Header", firm);
                    report.SetParameterValue("CSNAME", comsname);
                    report.SetParameterValue("SNO", sno);
                    report.SetParameterValue("BILLCOPY", "ORIGINAL");
                    if (rptfmt == "Excel")
                    {
                        report.ExportToDisk(ExportFormatType.Excel, path + billno.Replace("/", " ") + "-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".xls");
                    }
                    else
                    {
                        report.ExportToDisk(ExportFormatType.PortableDocFormat, path + billno.Replace("/", " ") + "-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf");
                    }
                    report.Close();
                    report.Dispose();
                }
                else if (btype == "GT3-B10" || btype == "GT3-B13" || btype == "GT3-B14" || btype == "GT3-B18" || btype == "GT3-B19" || btype == "GT3-B20" || btype == "GT3-B21" || btype == "GT3-B22" || btype == "GT3-B23" || btype == "TKHG")
                {
                    // Same query as the previous branch, used by a longer list of GT3 codes and
                    // TKHG; only the code list differs.
                    da = new SqlDataAdapter("SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.IType, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Cashier,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Insurance,APOS_BillPrint.CNBNo,APOS_BillPrint.CNAmt,APOS_BillPrint.RBillNo,APOS_BillPrint.Remark,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_SaleInfo.PrintImage,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_PANNO,APOS_Customer.Cust_AADHAR,APOS_Customer.Point as RPoint,APOS_Customer.Cust_PMBNo,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.Point,APOS_BillPrint.Point_Type,APOS_BillPrint.Point_Discount,APOS_BillPrint.Cash,APOS_BillPrint.Credit_Card,APOS_BillPrint.Cust_Credit,APOS_BillPrint.Cheque,APOS_BillPrint.Transfer_Amt,APOS_BillPrint.Paid_Coupon,APOS_BillPrint.Loyality_Card,APOS_BillPrint.Offer,APOS_BillPrint.PAYTM,APOS_BillPrint.GPAY,APOS_BillPrint.PHONEPE,APOS_BillPrint.UPI,APOS_BillPrint.CouCode,APOS_BillPrint.CouAmt,APOS_Billing.TRDDISCAMT,APOS_Billing.PDISCAMT,APOS_Billing.COUDISCAMT,APOS_BillPrint.OLDPOINT,APOS_BillPrint.PaymentDue,APOS_BillPrint.PaymentDueDate,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code " +
                    " where APOS_BillPrint.Bill_No=@billno and APOS_BillPrint.Date=Convert(DateTime,@date,103) and APOS_BillPrint.POS_Code=@pcode and APOS_BillPrint.Firm=@firm and APOS_BillPrint.Session=@session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))", con);
                    AddBillParameters(da, billno, date, pcode, firm, session);
                    dt = new DataTable();
                    DataSet GSTDs = new DataSet();
                    da.Fill(dt);
                    da.Fill(GSTDs);

                    ReportDocument report = new ReportDocument();
                    report.Load(reportpath + btype + ".rpt");
                    // As in the previous branch, the first subreport gets its own copy of the bill
                    // rows.
                    report.Subreports[0].SetDataSource(GSTDs.Tables[0]);
                    report.SetDataSource(dt);
                    report.SetParameterValue("Header", firm);
                    report.SetParameterValue("CSNAME", comsname);
                    report.SetParameterValue("SNO", sno);
                    report.SetParameterValue("BILLCOPY", "ORIGINAL");

                    if (rptfmt == "Excel")
                    {
                        report.ExportToDisk(ExportFormatType.Excel, path + billno.Replace("/", " ") + "-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".xls");
                    }
                    else
                    {
                        report.ExportToDisk(ExportFormatType.PortableDocFormat, path + billno.Replace("/", " ") + "-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf");
                    }

                    report.Close();
                    report.Dispose();
                }

                else if (btype == "GT3-B16")
                {
                    // Receives the referenced bill number from the first bill row.
                    string RefBno = "";

                    // Same joins as the other branches, with Cust_Identifier added because this
                    // template reads it.
                    da = new SqlDataAdapter("SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.IType, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Cashier,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Insurance,APOS_BillPrint.CNBNo,APOS_BillPrint.CNAmt,APOS_BillPrint.RBillNo,APOS_BillPrint.Remark,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_SaleInfo.PrintImage,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_Identifier,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_PANNO,APOS_Customer.Cust_AADHAR,APOS_Customer.Point as RPoint,APOS_Customer.Cust_PMBNo,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.Point,APOS_BillPrint.Point_Type,APOS_BillPrint.Point_Discount,APOS_BillPrint.Cash,APOS_BillPrint.Credit_Card,APOS_BillPrint.Cust_Credit,APOS_BillPrint.Cheque,APOS_BillPrint.Transfer_Amt,APOS_BillPrint.Paid_Coupon,APOS_BillPrint.Loyality_Card,APOS_BillPrint.Offer,APOS_BillPrint.PAYTM,APOS_BillPrint.GPAY,APOS_BillPrint.PHONEPE,APOS_BillPrint.UPI,APOS_BillPrint.CouCode,APOS_BillPrint.CouAmt,APOS_Billing.TRDDISCAMT,APOS_Billing.PDISCAMT,APOS_Billing.COUDISCAMT,APOS_BillPrint.OLDPOINT,APOS_BillPrint.PaymentDue,APOS_BillPrint.PaymentDueDate,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code " +
                    " where APOS_BillPrint.Bill_No=@billno and APOS_BillPrint.Date=Convert(DateTime,@date,103) and APOS_BillPrint.POS_Code=@pcode and APOS_BillPrint.Firm=@firm and APOS_BillPrint.Session=@session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))", con);
                    AddBillParameters(da, billno, date, pcode, firm, session);
                    dt = new DataTable();
                    DataSet GSTDs = new DataSet();
                    da.Fill(dt);
                    da.Fill(GSTDs);
                    // Takes RBillNo from the first row; a bill with no rows makes Rows[0] throw,
                    // and SendMail then returns that error text instead of exporting.
                    RefBno = GSTDs.Tables[0].Rows[0]["RBillNo"].ToString();

                    // Second query for the referenced bill. It filters on Sett_Type 'Refund',
                    // joins the bill header on Sett_Type as well, and has no sale info join.
                    da = new SqlDataAdapter("SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_BillPrint.RBillNo,APOS_BillPrint.RBillNo,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.IType, APOS_PurchaseMaster.UOM,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Cashier,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.CNBNo,APOS_BillPrint.CNAmt,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.Point,APOS_BillPrint.Point_Type,APOS_BillPrint.Point_Discount,APOS_BillPrint.Cash,APOS_BillPrint.Credit_Card,APOS_BillPrint.Cust_Credit,APOS_BillPrint.Cheque,APOS_BillPrint.Transfer_Amt,APOS_BillPrint.Paid_Coupon,APOS_BillPrint.Loyality_Card,APOS_BillPrint.Offer,APOS_BillPrint.PAYTM,APOS_BillPrint.Remark FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code  and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.Sett_Type=APOS_BillPrint.Sett_Type and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code " +
                     " where APOS_BillPrint.Bill_No=@billno and APOS_BillPrint.Sett_Type='Refund' and APOS_BillPrint.POS_Code=@pcode and APOS_BillPrint.Firm=@firm and APOS_BillPrint.Session=@session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))", con);
                    // billno is swapped for RefBno here; date, pcode, firm and session stay those
                    // of the current bill.
                    AddBillParameters(da, RefBno, date, pcode, firm, session);
                    DataSet StatDs = new DataSet();
                    // The referenced bill lines go into their own DataSet, which feeds the second
                    // subreport.
                    da.Fill(StatDs);

                    ReportDocument report = new ReportDocument();
                    report.Load(reportpath + btype + ".rpt");
                    // Subreport order is fixed: index 0 shows the current bill rows and index 1
                    // the referenced bill rows, so the template must list its subreports in that
                    // order.
                    report.Subreports[0].SetDataSource(GSTDs.Tables[0]);
                    report.Subreports[1].SetDataSource(StatDs.Tables[0]);
                    report.SetDataSource(dt);
                    report.SetParameterValue("Header", firm);
                    report.SetParameterValue("CSNAME", comsname);
                    report.SetParameterValue("SNO", sno);
                    // RBILLNO gives the template the referenced bill number read above.
                    report.SetParameterValue("RBILLNO", RefBno);
                    report.SetParameterValue("BILLCOPY", "ORIGINAL");
                    if (rptfmt == "Excel")
                    {
                        // The file is named after the current bill, not the referenced one.
                        report.ExportToDisk(ExportFormatType.Excel, path + billno.Replace("/", " ") + "-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".xls");
                    }
                    else
                    {
                        report.ExportToDisk(ExportFormatType.PortableDocFormat, path + billno.Replace("/", " ") + "-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf");
                    }

                    report.Close();
                    report.Dispose();
                }
                else if (btype == "GA4-B3" || btype == "GA5-B5")
                {
                    // Adds membership and category columns from the customer and the bill header,
                    // plus Pair and Carton from the item row, which these two templates read.
                    da = new SqlDataAdapter("SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Remark,APOS_SaleInfo.Company_Code,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_SaleInfo.PrintImage,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_Customer.TCode,APOS_Customer.TName,APOS_Customer.Remark as CustRemark,APOS_Customer.MemJoinDate,APOS_Customer.MemValidity,APOS_Customer.Category,APOS_Customer.Programme,APOS_Customer.Cust_PMBNo,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.BTCode,APOS_BillPrint.BTName,APOS_BillPrint.BCategory,APOS_BillPrint.BProgramme,APOS_BillPrint.BMemJoinDate,APOS_BillPrint.BMemValidity,APOS_BillPrint.BRemark,APOS_BillPrint.PaymentDue,APOS_BillPrint.PaymentDueDate,APOS_PurchaseMaster.Pair,APOS_PurchaseMaster.Carton,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code " +
                     " where APOS_BillPrint.Bill_No=@billno and APOS_BillPrint.Date=Convert(DateTime,@date,103) and APOS_BillPrint.POS_Code=@pcode and APOS_BillPrint.Firm=@firm and APOS_BillPrint.Session=@session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))", con);
                    AddBillParameters(da, billno, date, pcode, firm, session);
                    dt = new DataTable();
                    DataSet StatDs = new DataSet();
                    da.Fill(dt);
                    // The second fill gives the subreport its own copy of the same rows.
                    da.Fill(StatDs);

                    ReportDocument report = new ReportDocument();
                    report.Load(reportpath + btype + ".rpt");
                    // Here the main source is set before the subreport, the reverse of the other
                    // subreport branches.
                    report.SetDataSource(dt);
                    report.Subreports[0].SetDataSource(StatDs.Tables[0]);
                    report.SetParameterValue("Header", firm);
                    report.SetParameterValue("CSNAME", comsname);
                    report.SetParameterValue("SNO", sno);
                    report.SetParameterValue("BILLCOPY", "ORIGINAL");

                    if (rptfmt == "Excel")
                    {
                        report.ExportToDisk(ExportFormatType.Excel, path + billno.Replace("/", " ") + "-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".xls");
                    }
                    else
                    {
                        report.ExportToDisk(ExportFormatType.PortableDocFormat, path + billno.Replace("/", " ") + "-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf");
                    }

                    report.Close();
                    report.Dispose();
                }
                else
                {
                    // Fallback for every other code, including one with no template file. It uses
                    // the wide column list with payment and point fields and no subreport.
                    da = new SqlDataAdapter("SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.IType, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Cashier,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Insurance,APOS_BillPrint.CNBNo,APOS_BillPrint.CNAmt,APOS_BillPrint.RBillNo,APOS_BillPrint.Remark,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_SaleInfo.PrintImage,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_PANNO,APOS_Customer.Cust_AADHAR,APOS_Customer.Point as RPoint,APOS_Customer.Cust_PMBNo,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.Point,APOS_BillPrint.Point_Type,APOS_BillPrint.Point_Discount,APOS_BillPrint.Cash,APOS_BillPrint.Credit_Card,APOS_BillPrint.Cust_Credit,APOS_BillPrint.Cheque,APOS_BillPrint.Transfer_Amt,APOS_BillPrint.Paid_Coupon,APOS_BillPrint.Loyality_Card,APOS_BillPrint.Offer,APOS_BillPrint.PAYTM,APOS_BillPrint.GPAY,APOS_BillPrint.PHONEPE,APOS_BillPrint.UPI,APOS_BillPrint.CouCode,APOS_BillPrint.CouAmt,APOS_Billing.TRDDISCAMT,APOS_Billing.PDISCAMT,APOS_Billing.COUDISCAMT,APOS_BillPrint.OLDPOINT,APOS_BillPrint.PaymentDue,APOS_BillPrint.PaymentDueDate,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code " +
                     " where APOS_BillPrint.Bill_No=@billno and APOS_BillPrint.Date=Convert(DateTime,@date,103) and APOS_BillPrint.POS_Code=@pcode and APOS_BillPrint.Firm=@firm and APOS_BillPrint.Session=@session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))", con);
                    AddBillParameters(da, billno, date, pcode, firm, session);
                    dt = new DataTable();
                    da.Fill(dt);

                    ReportDocument report = new ReportDocument();
                    // An unknown code still reaches this load, so the error surfaces as a
                    // missing-file message.
                    report.Load(reportpath + btype + ".rpt");
                    report.SetDataSource(dt);
                    // A template sent to this fallback must define Header, CSNAME, SNO and
                    // BILLCOPY.
                    report.SetParameterValue("Header", firm);
                    report.SetParameterValue("CSNAME", comsname);
                    report.SetParameterValue("SNO", sno);
                    report.SetParameterValue("BILLCOPY", "ORIGINAL");

                    if (rptfmt == "Excel")
                    {
                        report.ExportToDisk(ExportFormatType.Excel, path + billno.Replace("/", " ") + "-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".xls");
                    }
                    else
                    {
                        report.ExportToDisk(ExportFormatType.PortableDocFormat, path + billno.Replace("/", " ") + "-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf");
                    }

                    report.Close();
                    report.Dispose();
                }



                // Rebuilds the exported file's path with the same expression as the export call;
                // if one changes without the other, the attachment points at a file that was never
                // written.
                if (rptfmt == "Excel")
                {
                    body = path + billno.Replace("/", " ") + "-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".xls";
                }
                else
                {
                    body = path + billno.Replace("/", " ") + "-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf";
                }

                // The mail is sent only when the web check succeeds; otherwise the method still
                // reaches the return below and reports MAIL SEND although nothing was sent.
                if (CheckInternetConnection())
                {
                    // The sender is eid and the recipient is seid; eid is also the login name
                    // below.
                    mailMessage = new MailMessage(eid, seid); //send from this email to this email
                    mailMessage.Subject = subject;
                    // Fixed text; the bill is carried only by the attachment.
                    mailMessage.Body = "PLEASE FIND AN ATTACHMENT";
                    mailMessage.IsBodyHtml = true;
                    // Fixed SMTP host on port 587; with EnableSsl set, the connection is upgraded
                    // to TLS before the credentials are sent.
                    SmtpClient smtpClient = new SmtpClient("smtp.gmail.com", 587);
                    NetworkCredential loginInfo = new NetworkCredential(eid, epwd);
                    smtpClient.Credentials = loginInfo;
                    // The Attachment constructor opens the file named by body, so the export must
                    // already have written it; a missing file throws, and its message is returned.
                    Attachment attachment = new Attachment(body); // full file path
                    if (attachment != null)
                    {
                        mailMessage.Attachments.Add(attachment);
                    }
                    smtpClient.EnableSsl = true;
                    // Blocking send; an authentication or network failure throws and the catch
                    // returns it as text.
                    smtpClient.Send(mailMessage);
                }

                return "MAIL SEND";
            }
            catch (Exception ex)
            {
                ex.ToString();
                con.Close();
                // Only the message text reaches the caller; the exception type and stack trace are
                // dropped.
                return ex.Message;
            }
        }
        /// <summary>
        /// Reports reachability by opening a stream to a fixed web address: success returns true
        /// and any exception, whatever its cause, returns false. The call blocks until the request
        /// completes or fails.
        /// </summary>
        public static bool CheckInternetConnection()
        {
            try
            {
                // Both the client and the stream are disposed as soon as the open succeeds, so no
                // data is read.
                using (var client = new WebClient())
                {
                    using (client.OpenRead("http://www.google.com"))
                    {
                        return true;
                    }
                }
            }
            catch
            {
                // The bare catch maps every failure, including timeouts and proxy errors, to
                // false.
                return false;
            }
        }
    }
}
