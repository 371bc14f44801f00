/*
 * Produces the sale bill for the bill number in txtBillNo as a PDF, hands it to
 * WHATSAPPAUTOMATION.SendSaleBillSms and deletes it, then does the same for an optional coupon
 * PDF. Bill_Type and Coupon_Type come first from APOS_SaleInfo and name the Crystal Reports .rpt
 * files to load. btype then selects one of seven branches, each with its own bill query, subreport
 * wiring and parameters. Every query goes through the form's shared adapter, dataset and table
 * fields, the connection con, and form state such as getposcode, firm, session, date, path and
 * reportpath. Any exception ends the method with a message box and getClear, and con is closed in
 * the finally block.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ClosedXML.Excel;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using ExcelDataReader;
using Newtonsoft.Json;
using OfficeOpenXml;
using OfficeOpenXml.Style;
using POS.Class;

namespace POS
{
    public partial class POSBilling : Form
    {
        /// <summary>
        /// Sends the bill for the current txtBillNo and, if the coupon flags allow it, the coupon
        /// for the same bill. There are no arguments and no return value; every input is a form
        /// field or control. Steps run in a fixed order: read layout names, optionally override the
        /// bill layout, run the matching bill branch, then the coupon block. On success getClear is
        /// not called here; it runs only from the two catch blocks. Any exception inside the bill
        /// branch also skips the coupon block, because both sit in one try.
        /// </summary>
        private void getPrintClear()
        {
            // A single try covers the layout lookup, the bill branch and the coupon block. Any
            // step that throws, whether in SQL, in parsing the date, in Crystal Reports or in file
            // access, skips everything after it.
            try
            {
                // Only Bill_Type and Coupon_Type are read below. They become the .rpt file names,
                // so a POS_Code and Firm pair with a row here decides which layout and which
                // coupon design are used.
                string saleInfoQuery = "select Bill_Type,Coupon_Type,ED from APOS_SaleInfo where POS_Code=@POS_Code and Firm=@Firm";
                // da is a form field reused by every query in this method. Each step builds a new
                // adapter, so parameters added earlier never leak into a later query.
                da = new SqlDataAdapter(saleInfoQuery, con);
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                // A fresh DataSet replaces the shared ds field. Filling under the table name
                // APOS_SaleInfo lets the following lines index the table by that name.
                ds = new DataSet();
                da.Fill(ds, "APOS_SaleInfo");
                // With no matching row, btype and coupontype keep whatever values the form already
                // held. Those older values then choose the report files.
                if (ds.Tables["APOS_SaleInfo"].Rows.Count > 0)
                {
                    // Only row 0 is read. A DBNull Bill_Type becomes an empty string through
                    // ToString, so no layout name matches and the final else branch loads
                    // reportpath followed by ".rpt".
                    btype = ds.Tables["APOS_SaleInfo"].Rows[0]["Bill_Type"].ToString();
                    coupontype = ds.Tables["APOS_SaleInfo"].Rows[0]["Coupon_Type"].ToString();
                }
                // The whole bill step is skipped unless wanoprntsalebill is exactly "Y". The
                // coupon block below has its own gate and can still run.
                if (wanoprntsalebill == "Y")
                {
                    // When sformat is "Y", billformat replaces the layout read from APOS_SaleInfo.
                    // This happens before BillTypeConfigure, so that call and every branch test
                    // see the override.
                    if(sformat == "Y")
                    {
                        btype = billformat;
                    }
                    // BillTypeConfigure runs after btype is final and before any comparison reads
                    // btype. Moving it above the override would run it with the layout from the
                    // database instead.
                    BillTypeConfigure();
                    // String == is an ordinal, case-sensitive comparison, so only the exact names
                    // "GA4-B1" and "GA4-B11" enter this branch. A value such as "ga4-b1" falls
                    // through to the final else. This branch feeds the consignee table to
                    // subreport 0 and passes the firm as CMPNAME.
                    if (btype == "GA4-B1" || btype == "GA4-B11")
                    {
                        // Looks up the consignee customer code stored on the bill header. The five
                        // filters must all match, and the Date column is compared with a DateTime
                        // parameter rather than a converted string.
                        string queryCONS = "SELECT ConsCustCode FROM APOS_BillPrint where Bill_No=@Bill_No and Date=@Date and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                        da = new SqlDataAdapter(queryCONS, con);
                        // The bill number is trimmed here and at every later use, so stray spaces
                        // typed around it do not break the match.
                        da.SelectCommand.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                        // Convert.ToDateTime parses date with the current culture. An unparsable
                        // string throws FormatException, which the general catch reports as Print
                        // Error 17058 before any report is built.
                        da.SelectCommand.Parameters.AddWithValue("@Date", Convert.ToDateTime(date));
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        // dsCONS is a form field that is replaced on each call. Naming the filled
                        // table APOS_BillPrint lets the next line look it up by that name.
                        dsCONS = new DataSet();
                        da.Fill(dsCONS, "APOS_BillPrint");
                        // The consignee table is rebuilt only when a bill header row was found.
                        // Otherwise dtConsignee is not reassigned here before being handed to the
                        // subreport.
                        if (dsCONS.Tables["APOS_BillPrint"].Rows.Count > 0)
                        {
                            // dtConsignee holds one consignee row with 15 string columns and
                            // becomes the data source of a subreport. The column names must stay
                            // as they are if the subreport reads them by name.
                            dtConsignee = new DataTable();
                            DataRow dr = null;
                            dtConsignee.Columns.Add("Cust_Code", typeof(string));
                            dtConsignee.Columns.Add("Title", typeof(string));
                            dtConsignee.Columns.Add("Cust_Name", typeof(string));
                            dtConsignee.Columns.Add("Cust_Address", typeof(string));
                            dtConsignee.Columns.Add("Cust_Locality", typeof(string));
                            dtConsignee.Columns.Add("Cust_City", typeof(string));
                            dtConsignee.Columns.Add("Cust_State", typeof(string));
                            dtConsignee.Columns.Add("Cust_StateCode", typeof(string));
                            dtConsignee.Columns.Add("Cust_Country", typeof(string));
                            dtConsignee.Columns.Add("Cust_Pincode", typeof(string));
                            dtConsignee.Columns.Add("Cust_MobileNo", typeof(string));
                            dtConsignee.Columns.Add("Cust_EmailId", typeof(string));
                            dtConsignee.Columns.Add("Cust_PANNo", typeof(string));
                            dtConsignee.Columns.Add("Cust_AADHAR", typeof(string));
                            dtConsignee.Columns.Add("Cust_TINNO", typeof(string));
                            // consigneeoutput is a form field. It is reset before the += steps
                            // below so that an address from an earlier bill is never carried into
                            // this one.
                            consigneeoutput = "";
                            // Cust_Code is not selected; the code copied into the row comes from
                            // dsCONS instead. Every other column listed here is copied into
                            // dtConsignee below.
                            string queryConsignee = "SELECT Title,Cust_Name,Cust_Address,Cust_Locality,Cust_City,Cust_State,Cust_StateCode,Cust_Country,Cust_PinCode,Cust_MobileNo,Cust_EmailId,Cust_PANNo,Cust_AADHAR,Cust_TINNO from APOS_Customer where Cust_Code=@Cust_Code";
                            da = new SqlDataAdapter(queryConsignee, con);
                            // Only the first bill header row is used. A DBNull ConsCustCode turns
                            // into an empty string through ToString and is passed on unchanged as
                            // the customer code.
                            da.SelectCommand.Parameters.AddWithValue("@Cust_Code", dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString());
                            dsConsignee = new DataSet();
                            // The customer rows are stored under the table name APOS_BillPrint,
                            // even though they come from APOS_Customer. Every lookup below uses
                            // that same name.
                            da.Fill(dsConsignee, "APOS_BillPrint");
                            // When no customer matches, dtConsignee keeps its columns but has zero
                            // rows, and consigneeoutput stays empty.
                            if (dsConsignee.Tables["APOS_BillPrint"].Rows.Count > 0)
                            {
                                // The seven steps join the address parts into a single string, and
                                // IsNullOrEmpty skips DBNull or empty parts. Example: address "12
                                // Main St", empty locality, city Pune, state MH, state code 27,
                                // country India and pin 411001 give "12 Main St, Pune, MH- 27\n,
                                // India - 411001". A part that holds only spaces is not skipped;
                                // it is trimmed to nothing but its separator is still added.
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString()) ? "" : dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString().Trim();
                                // An empty state adds a line break in place of ", state". The
                                // address therefore moves to a second line whether or not a state
                                // is present.
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString()) ? "\n" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString().Trim();
                                // The state code follows the state as "- code" and ends the first
                                // line. If both state and state code are empty, two line breaks
                                // are added in a row.
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString()) ? "\n" : "- " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString().Trim() + "\n";
                                // The country is always prefixed with ", ", so after the line
                                // break the second line starts with a comma, as in ", India" in
                                // the example above.
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString().Trim();
                                // The pin code is appended last with " - ". If country and pin are
                                // both empty, the string ends with the line break from the state
                                // code step.
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString()) ? "" : " - " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString().Trim();
                                // A single row is built for the consignee subreport.
                                dr = dtConsignee.NewRow();
                                // The code is copied from the bill header rather than the customer
                                // row, so it is exactly the value used to look up the customer.
                                dr["Cust_Code"] = dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString();
                                dr["Title"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Title"].ToString();
                                dr["Cust_Name"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Name"].ToString();
                                // Cust_Address receives the composed multi-part string, not the
                                // raw address column. Cust_Locality is never assigned, so it stays
                                // DBNull; the locality appears only inside this string.
                                dr["Cust_Address"] = consigneeoutput;
                                dr["Cust_City"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString();
                                dr["Cust_State"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString();
                                dr["Cust_StateCode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString();
                                dr["Cust_Country"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString();
                                // The source column was selected as Cust_PinCode but is read as
                                // Cust_Pincode. DataRow lookup by name falls back to a
                                // case-insensitive match, so the same column is found.
                                dr["Cust_Pincode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Pincode"].ToString();
                                dr["Cust_MobileNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_MobileNo"].ToString();
                                dr["Cust_EmailId"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_EmailId"].ToString();
                                dr["Cust_PANNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PANNo"].ToString();
                                dr["Cust_AADHAR"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_AADHAR"].ToString();
                                // As with the pin code, "Cust_TINNo" finds the selected column
                                // Cust_TINNO through the case-insensitive fallback of the
                                // DataTable column lookup.
                                dr["Cust_TINNO"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_TINNo"].ToString();
                                dtConsignee.Rows.Add(dr);
                            }
                        }

                        // Every item line of the bill is joined to purchase master, bill header,
                        // sale info, item master and customer rows. Because all joins are inner
                        // joins, a line missing any of those rows is dropped from the bill. @Date
                        // is a string converted with SQL Server style 103, which reads day, then
                        // month, then four-digit year. The ORDER BY splits S_No at its first
                        // digit: "A9" gives prefix "A" and number 9, and "A10" gives "A" and 10,
                        // so A9 prints before A10, where a plain text sort would print A10 first.
                        string query = "SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.BarCode, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Remark,APOS_BillPrint.RCM,APOS_BillPrint.PrintQRBill,APOS_BillPrint.ConsActive,APOS_SaleInfo.Company_Code,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_SaleInfo.PrintImage,APOS_SaleInfo.SignImage,APOS_SaleInfo.PrintSignImage,APOS_SaleInfo.PrintPaymentQR,APOS_SaleInfo.PrintTaxInfo,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_Locality,APOS_Customer.Cust_PinCode,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_EmailId,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_AADHAR,APOS_Customer.Cust_PANNO,APOS_Customer.Cust_PMBNo,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.PaymentDue,APOS_BillPrint.PaymentDueDate,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType,APOS_BillPrint.BuyerOrderNo,APOS_BillPrint.BuyerOrderDate FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code  where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.Date=Convert(DateTime,@Date,103) and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))";
                        da = new SqlDataAdapter(query, con);
                        da.SelectCommand.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                        // The date goes in as the original string here, not as a DateTime. It must
                        // therefore parse the same way under Convert.ToDateTime in the current
                        // culture and under style 103 in SQL.
                        da.SelectCommand.Parameters.AddWithValue("@Date", date);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        // dt is a form field shared with the coupon block. The bill rows stay in
                        // it only until the coupon query replaces it.
                        dt = new DataTable();
                        da.Fill(dt);
                        // A new ReportDocument is created in each branch and closed and disposed
                        // at the end of that branch.
                        ReportDocument Report = new ReportDocument();
                        // The layout name selects the file. For btype "GA4-B1" this loads
                        // reportpath followed by "GA4-B1.rpt", so reportpath must end with a path
                        // separator.
                        Report.Load(reportpath + btype + ".rpt");
                        // In this layout the only subreport, index 0, receives the consignee
                        // table. The index follows the order of subreports inside the .rpt file.
                        Report.Subreports[0].SetDataSource(dtConsignee);
                        // The main report gets the bill lines. Header, sale info and customer
                        // columns repeat on every row, since the query joins them to each line.
                        Report.SetDataSource(dt);
                        // The QR image path is chosen here. The base folder is path when
                        // qronnetworkpath is "N" and networkpath otherwise, and the file is named
                        // POS code, "-", the bill number passed through
                        // REPLACEPATTERN.GetReplaceValue, "-", session, then "PQR.jpg". That file
                        // is used only if it exists and showdefqr is "N"; in every other case
                        // reportpath plus "DEFBANKPQR.jpg" is passed.
                        Report.SetParameterValue("PQRPATH", File.Exists(((qronnetworkpath.Equals("N")) ? path : networkpath) + getposcode + "-" + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-" + session + "PQR.jpg") && showdefqr.Equals("N") ? ((qronnetworkpath.Equals("N")) ? path : networkpath) + getposcode + "-" + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-" + session + "PQR.jpg" : reportpath + "DEFBANKPQR.jpg");
                        // This layout takes the firm as CMPNAME and has no Header parameter. Each
                        // name set here must exist as a parameter in the loaded .rpt, or Crystal
                        // Reports throws and the general catch reports Print Error 17058.
                        Report.SetParameterValue("CMPNAME", firm);
                        Report.SetParameterValue("CSNAME", comsname);
                        // BILLCOPY is always "ORIGINAL" in this method, whichever branch runs.
                        Report.SetParameterValue("BILLCOPY", "ORIGINAL");
                        Report.SetParameterValue("SNO", sno);
                        // The PDF is written straight into path. Its name is the transformed bill
                        // number, "-Bill-", then the bill date as a two-digit day, full month name
                        // in the current culture and four-digit year, then ".pdf".
                        Report.ExportToDisk(ExportFormatType.PortableDocFormat, path + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-Bill-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf");
                        // The PDF path is passed together with the txtContactNo control itself
                        // rather than its text, plus defmsgtype, firm and session.
                        WHATSAPPAUTOMATION.SendSaleBillSms(path + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-Bill-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf", txtContactNo, defmsgtype, firm, session);
                        // The PDF is removed as soon as the send call returns, so it exists on
                        // disk only while that call runs. If the send throws, this line is skipped
                        // and the file remains.
                        System.IO.File.Delete(System.IO.Path.Combine(path, REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-Bill-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf"));
                        // Close and then Dispose release the loaded report before the method moves
                        // on to the coupon block.
                        Report.Close();
                        Report.Dispose();
                    }
                    else if (btype == "GA5-B1" || btype == "GA5-B4")
                    {
                        // The consignee lookup and address building here match the GA4-B1 branch
                        // line for line. A change to that logic has to be repeated in every branch
                        // that contains it.
                        string queryCONS = "SELECT ConsCustCode FROM APOS_BillPrint where Bill_No=@Bill_No and Date=@Date and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                        da = new SqlDataAdapter(queryCONS, con);
                        da.SelectCommand.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Date", Convert.ToDateTime(date));
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dsCONS = new DataSet();
                        da.Fill(dsCONS, "APOS_BillPrint");
                        // When no bill header row exists, dtConsignee is not rebuilt in this
                        // branch before it is assigned to subreport 0 below.
                        if (dsCONS.Tables["APOS_BillPrint"].Rows.Count > 0)
                        {
                            dtConsignee = new DataTable();
                            DataRow dr = null;
                            dtConsignee.Columns.Add("Cust_Code", typeof(string));
                            dtConsignee.Columns.Add("Title", typeof(string));
                            dtConsignee.Columns.Add("Cust_Name", typeof(string));
                            dtConsignee.Columns.Add("Cust_Address", typeof(string));
                            dtConsignee.Columns.Add("Cust_Locality", typeof(string));
                            dtConsignee.Columns.Add("Cust_City", typeof(string));
                            dtConsignee.Columns.Add("Cust_State", typeof(string));
                            dtConsignee.Columns.Add("Cust_StateCode", typeof(string));
                            dtConsignee.Columns.Add("Cust_Country", typeof(string));
                            dtConsignee.Columns.Add("Cust_Pincode", typeof(string));
                            dtConsignee.Columns.Add("Cust_MobileNo", typeof(string));
                            dtConsignee.Columns.Add("Cust_EmailId", typeof(string));
                            dtConsignee.Columns.Add("Cust_PANNo", typeof(string));
                            dtConsignee.Columns.Add("Cust_AADHAR", typeof(string));
                            dtConsignee.Columns.Add("Cust_TINNO", typeof(string));
                            consigneeoutput = "";
                            string queryConsignee = "SELECT Title,Cust_Name,Cust_Address,Cust_Locality,Cust_City,Cust_State,Cust_StateCode,Cust_Country,Cust_PinCode,Cust_MobileNo,Cust_EmailId,Cust_PANNo,Cust_AADHAR,Cust_TINNO from APOS_Customer where Cust_Code=@Cust_Code";
                            da = new SqlDataAdapter(queryConsignee, con);
                            da.SelectCommand.Parameters.AddWithValue("@Cust_Code", dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString());
                            dsConsignee = new DataSet();
                            da.Fill(dsConsignee, "APOS_BillPrint");
                            if (dsConsignee.Tables["APOS_BillPrint"].Rows.Count > 0)
                            {
                                // The address string is built with the same separators and
                                // line-break rules as in the first branch.
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString()) ? "" : dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString()) ? "\n" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString()) ? "\n" : "- " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString().Trim() + "\n";
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString()) ? "" : " - " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString().Trim();
                                dr = dtConsignee.NewRow();
                                dr["Cust_Code"] = dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString();
                                dr["Title"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Title"].ToString();
                                dr["Cust_Name"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Name"].ToString();
                                dr["Cust_Address"] = consigneeoutput;
                                dr["Cust_City"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString();
                                dr["Cust_State"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString();
                                dr["Cust_StateCode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString();
                                dr["Cust_Country"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString();
                                dr["Cust_Pincode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Pincode"].ToString();
                                dr["Cust_MobileNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_MobileNo"].ToString();
                                dr["Cust_EmailId"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_EmailId"].ToString();
                                dr["Cust_PANNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PANNo"].ToString();
                                dr["Cust_AADHAR"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_AADHAR"].ToString();
                                dr["Cust_TINNO"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_TINNo"].ToString();
                                dtConsignee.Rows.Add(dr);
                            }
                        }

                        // Compared with the first branch, this query adds Cashier, insurance and
                        // credit-note columns, RBillNo, a payment column for each mode, loyalty
                        // points (the customer's balance aliased RPoint) and per-line trade,
                        // product and coupon discount amounts. It selects IType in place of
                        // BarCode and drops Company_Code and Cust_EmailId. Filters and ordering
                        // are unchanged.
                        string query = "SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.IType, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Cashier,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Insurance,APOS_BillPrint.CNBNo,APOS_BillPrint.CNAmt,APOS_BillPrint.RBillNo,APOS_BillPrint.Remark,APOS_BillPrint.RCM,APOS_BillPrint.PrintQRBill,APOS_BillPrint.ConsActive,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_SaleInfo.PrintImage,APOS_SaleInfo.SignImage,APOS_SaleInfo.PrintSignImage,APOS_SaleInfo.PrintPaymentQR,APOS_SaleInfo.PrintTaxInfo,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_Locality,APOS_Customer.Cust_PinCode,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_PANNO,APOS_Customer.Cust_AADHAR,APOS_Customer.Point as RPoint,APOS_Customer.Cust_PMBNo,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.Point,APOS_BillPrint.Point_Type,APOS_BillPrint.Point_Discount,APOS_BillPrint.Cash,APOS_BillPrint.Credit_Card,APOS_BillPrint.Cust_Credit,APOS_BillPrint.Cheque,APOS_BillPrint.Transfer_Amt,APOS_BillPrint.Paid_Coupon,APOS_BillPrint.Loyality_Card,APOS_BillPrint.Offer,APOS_BillPrint.PAYTM,APOS_BillPrint.GPAY,APOS_BillPrint.PHONEPE,APOS_BillPrint.UPI,APOS_BillPrint.CouCode,APOS_BillPrint.CouAmt,APOS_Billing.TRDDISCAMT,APOS_Billing.PDISCAMT,APOS_Billing.COUDISCAMT,APOS_BillPrint.OLDPOINT,APOS_BillPrint.PaymentDue,APOS_BillPrint.PaymentDueDate,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType,APOS_BillPrint.BuyerOrderNo,APOS_BillPrint.BuyerOrderDate FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code  where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.Date=Convert(DateTime,@Date,103) and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))";
                        da = new SqlDataAdapter(query, con);
                        da.SelectCommand.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Date", date);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        dt = new DataTable();
                        // A single fill serves this layout, since only the consignee table goes to
                        // a subreport.
                        da.Fill(dt);
                        ReportDocument Report = new ReportDocument();
                        Report.Load(reportpath + btype + ".rpt");
                        // As in the first branch, the consignee table feeds the only subreport,
                        // index 0.
                        Report.Subreports[0].SetDataSource(dtConsignee);
                        Report.SetDataSource(dt);
                        Report.SetParameterValue("PQRPATH", File.Exists(((qronnetworkpath.Equals("N")) ? path : networkpath) + getposcode + "-" + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-" + session + "PQR.jpg") && showdefqr.Equals("N") ? ((qronnetworkpath.Equals("N")) ? path : networkpath) + getposcode + "-" + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-" + session + "PQR.jpg" : reportpath + "DEFBANKPQR.jpg");
                        // Both Firm and CMPNAME receive the firm value, and this layout sets no
                        // Header parameter. Each of these parameter names has to exist in the GA5
                        // .rpt files.
                        Report.SetParameterValue("Firm", firm);
                        Report.SetParameterValue("CSNAME", comsname);
                        Report.SetParameterValue("CMPNAME", firm);
                        Report.SetParameterValue("SNO", sno);
                        Report.SetParameterValue("BILLCOPY", "ORIGINAL");
                        // Export, send and delete follow the same naming and order as in the first
                        // branch. The bill PDF name does not include the layout, so every branch
                        // writes the same file name for a given bill.
                        Report.ExportToDisk(ExportFormatType.PortableDocFormat, path + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-Bill-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf");
                        WHATSAPPAUTOMATION.SendSaleBillSms(path + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-Bill-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf", txtContactNo, defmsgtype, firm, session);
                        System.IO.File.Delete(System.IO.Path.Combine(path, REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-Bill-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf"));
                        Report.Close();
                        Report.Dispose();
                    }
                    else if (btype == "GA4-B2" || btype == "GA4-B9" || btype == "GA4-B10")
                    {
                        // The consignee lookup is again the same as in the first branch, from the
                        // ConsCustCode query through to the finished row.
                        string queryCONS = "SELECT ConsCustCode FROM APOS_BillPrint where Bill_No=@Bill_No and Date=@Date and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                        da = new SqlDataAdapter(queryCONS, con);
                        da.SelectCommand.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Date", Convert.ToDateTime(date));
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dsCONS = new DataSet();
                        da.Fill(dsCONS, "APOS_BillPrint");
                        if (dsCONS.Tables["APOS_BillPrint"].Rows.Count > 0)
                        {
                            dtConsignee = new DataTable();
                            DataRow dr = null;
                            dtConsignee.Columns.Add("Cust_Code", typeof(string));
                            dtConsignee.Columns.Add("Title", typeof(string));
                            dtConsignee.Columns.Add("Cust_Name", typeof(string));
                            dtConsignee.Columns.Add("Cust_Address", typeof(string));
                            dtConsignee.Columns.Add("Cust_Locality", typeof(string));
                            dtConsignee.Columns.Add("Cust_City", typeof(string));
                            dtConsignee.Columns.Add("Cust_State", typeof(string));
                            dtConsignee.Columns.Add("Cust_StateCode", typeof(string));
                            dtConsignee.Columns.Add("Cust_Country", typeof(string));
                            dtConsignee.Columns.Add("Cust_Pincode", typeof(string));
                            dtConsignee.Columns.Add("Cust_MobileNo", typeof(string));
                            dtConsignee.Columns.Add("Cust_EmailId", typeof(string));
                            dtConsignee.Columns.Add("Cust_PANNo", typeof(string));
                            dtConsignee.Columns.Add("Cust_AADHAR", typeof(string));
                            dtConsignee.Columns.Add("Cust_TINNO", typeof(string));
                            consigneeoutput = "";
                            string queryConsignee = "SELECT Title,Cust_Name,Cust_Address,Cust_Locality,Cust_City,Cust_State,Cust_StateCode,Cust_Country,Cust_PinCode,Cust_MobileNo,Cust_EmailId,Cust_PANNo,Cust_AADHAR,Cust_TINNO from APOS_Customer where Cust_Code=@Cust_Code";
                            da = new SqlDataAdapter(queryConsignee, con);
                            da.SelectCommand.Parameters.AddWithValue("@Cust_Code", dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString());
                            dsConsignee = new DataSet();
                            da.Fill(dsConsignee, "APOS_BillPrint");
                            if (dsConsignee.Tables["APOS_BillPrint"].Rows.Count > 0)
                            {
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString()) ? "" : dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString()) ? "\n" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString().Trim();
                                // The state code step ends the first address line here too, as in
                                // the example traced in the first branch.
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString()) ? "\n" : "- " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString().Trim() + "\n";
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString()) ? "" : " - " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString().Trim();
                                dr = dtConsignee.NewRow();
                                dr["Cust_Code"] = dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString();
                                dr["Title"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Title"].ToString();
                                dr["Cust_Name"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Name"].ToString();
                                dr["Cust_Address"] = consigneeoutput;
                                dr["Cust_City"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString();
                                dr["Cust_State"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString();
                                dr["Cust_StateCode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString();
                                dr["Cust_Country"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString();
                                dr["Cust_Pincode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Pincode"].ToString();
                                dr["Cust_MobileNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_MobileNo"].ToString();
                                dr["Cust_EmailId"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_EmailId"].ToString();
                                dr["Cust_PANNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PANNo"].ToString();
                                dr["Cust_AADHAR"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_AADHAR"].ToString();
                                dr["Cust_TINNO"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_TINNo"].ToString();
                                dtConsignee.Rows.Add(dr);
                            }
                        }

                        // The column list and filters are the same as in the GA5 branch, so both
                        // branches must be kept in step if the bill schema changes.
                        string query = "SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.IType, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Cashier,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Insurance,APOS_BillPrint.CNBNo,APOS_BillPrint.CNAmt,APOS_BillPrint.RBillNo,APOS_BillPrint.Remark,APOS_BillPrint.RCM,APOS_BillPrint.PrintQRBill,APOS_BillPrint.ConsActive,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_SaleInfo.PrintImage,APOS_SaleInfo.SignImage,APOS_SaleInfo.PrintSignImage,APOS_SaleInfo.PrintPaymentQR,APOS_SaleInfo.PrintTaxInfo,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_Locality,APOS_Customer.Cust_PinCode,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_PANNO,APOS_Customer.Cust_AADHAR,APOS_Customer.Point as RPoint,APOS_Customer.Cust_PMBNo,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.Point,APOS_BillPrint.Point_Type,APOS_BillPrint.Point_Discount,APOS_BillPrint.Cash,APOS_BillPrint.Credit_Card,APOS_BillPrint.Cust_Credit,APOS_BillPrint.Cheque,APOS_BillPrint.Transfer_Amt,APOS_BillPrint.Paid_Coupon,APOS_BillPrint.Loyality_Card,APOS_BillPrint.Offer,APOS_BillPrint.PAYTM,APOS_BillPrint.GPAY,APOS_BillPrint.PHONEPE,APOS_BillPrint.UPI,APOS_BillPrint.CouCode,APOS_BillPrint.CouAmt,APOS_Billing.TRDDISCAMT,APOS_Billing.PDISCAMT,APOS_Billing.COUDISCAMT,APOS_BillPrint.OLDPOINT,APOS_BillPrint.PaymentDue,APOS_BillPrint.PaymentDueDate,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType,APOS_BillPrint.BuyerOrderNo,APOS_BillPrint.BuyerOrderDate FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code  where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.Date=Convert(DateTime,@Date,103) and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))";
                        da = new SqlDataAdapter(query, con);
                        da.SelectCommand.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Date", date);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        dt = new DataTable();
                        // ds1 is local to this branch and exists only to hold the second copy of
                        // the bill lines.
                        DataSet ds1 = new DataSet();
                        // The adapter runs the same SELECT twice. dt feeds the main report and
                        // ds1.Tables[0] feeds subreport 0, so each report gets its own table with
                        // identical rows.
                        da.Fill(dt);
                        da.Fill(ds1);
                        ReportDocument Report = new ReportDocument();
                        Report.Load(reportpath + btype + ".rpt");
                        // Subreport index 0 must be the item-lines subreport and index 1 the
                        // consignee subreport in these .rpt files; swapping them in a layout would
                        // bind each to the wrong table.
                        Report.Subreports[0].SetDataSource(ds1.Tables[0]);
                        Report.Subreports[1].SetDataSource(dtConsignee);
                        Report.SetDataSource(dt);
                        Report.SetParameterValue("PQRPATH", File.Exists(((qronnetworkpath.Equals("N")) ? path : networkpath) + getposcode + "-" + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-" + session + "PQR.jpg") && showdefqr.Equals("N") ? ((qronnetworkpath.Equals("N")) ? path : networkpath) + getposcode + "-" + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-" + session + "PQR.jpg" : reportpath + "DEFBANKPQR.jpg");
                        // These layouts take the company name from cmpname as Header, instead of
                        // the firm as CMPNAME.
                        Report.SetParameterValue("Header", cmpname);
                        Report.SetParameterValue("CSNAME", comsname);
                        Report.SetParameterValue("SNO", sno);
                        Report.SetParameterValue("BILLCOPY", "ORIGINAL");
                        // The PDF is exported, sent and deleted exactly as in the earlier
                        // branches.
                        Report.ExportToDisk(ExportFormatType.PortableDocFormat, path + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-Bill-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf");
                        WHATSAPPAUTOMATION.SendSaleBillSms(path + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-Bill-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf", txtContactNo, defmsgtype, firm, session);
                        System.IO.File.Delete(System.IO.Path.Combine(path, REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-Bill-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf"));
                        Report.Close();
                        Report.Dispose();
                    }
                    else if (btype == "GT3-B10" || btype == "GT3-B13" || btype == "GT3-B14" || btype == "GT3-B18" || btype == "GT3-B19" || btype == "GT3-B20" || btype == "GT3-B21" || btype=="GT3-B22" || btype=="GT3-B23" || btype == "TKHG")
                    {
                        // The same consignee lookup as in the other branches supplies the table
                        // for subreport 1.
                        string queryCONS = "SELECT ConsCustCode FROM APOS_BillPrint where Bill_No=@Bill_No and Date=@Date and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                        da = new SqlDataAdapter(queryCONS, con);
                        da.SelectCommand.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Date", Convert.ToDateTime(date));
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dsCONS = new DataSet();
                        da.Fill(dsCONS, "APOS_BillPrint");
                        if (dsCONS.Tables["APOS_BillPrint"].Rows.Count > 0)
                        {
                            dtConsignee = new DataTable();
                            DataRow dr = null;
                            dtConsignee.Columns.Add("Cust_Code", typeof(string));
                            dtConsignee.Columns.Add("Title", typeof(string));
                            dtConsignee.Columns.Add("Cust_Name", typeof(string));
                            dtConsignee.Columns.Add("Cust_Address", typeof(string));
                            dtConsignee.Columns.Add("Cust_Locality", typeof(string));
                            dtConsignee.Columns.Add("Cust_City", typeof(string));
                            dtConsignee.Columns.Add("Cust_State", typeof(string));
                            dtConsignee.Columns.Add("Cust_StateCode", typeof(string));
                            dtConsignee.Columns.Add("Cust_Country", typeof(string));
                            dtConsignee.Columns.Add("Cust_Pincode", typeof(string));
                            dtConsignee.Columns.Add("Cust_MobileNo", typeof(string));
                            dtConsignee.Columns.Add("Cust_EmailId", typeof(string));
                            dtConsignee.Columns.Add("Cust_PANNo", typeof(string));
                            dtConsignee.Columns.Add("Cust_AADHAR", typeof(string));
                            dtConsignee.Columns.Add("Cust_TINNO", typeof(string));
                            consigneeoutput = "";
                            string queryConsignee = "SELECT Title,Cust_Name,Cust_Address,Cust_Locality,Cust_City,Cust_State,Cust_StateCode,Cust_Country,Cust_PinCode,Cust_MobileNo,Cust_EmailId,Cust_PANNo,Cust_AADHAR,Cust_TINNO from APOS_Customer where Cust_Code=@Cust_Code";
                            da = new SqlDataAdapter(queryConsignee, con);
                            da.SelectCommand.Parameters.AddWithValue("@Cust_Code", dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString());
                            dsConsignee = new DataSet();
                            da.Fill(dsConsignee, "APOS_BillPrint");
                            if (dsConsignee.Tables["APOS_BillPrint"].Rows.Count > 0)
                            {
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString()) ? "" : dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString()) ? "\n" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString()) ? "\n" : "- " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString().Trim() + "\n";
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString()) ? "" : " - " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString().Trim();
                                dr = dtConsignee.NewRow();
                                dr["Cust_Code"] = dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString();
                                dr["Title"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Title"].ToString();
                                dr["Cust_Name"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Name"].ToString();
                                dr["Cust_Address"] = consigneeoutput;
                                dr["Cust_City"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString();
                                dr["Cust_State"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString();
                                dr["Cust_StateCode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString();
                                dr["Cust_Country"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString();
                                dr["Cust_Pincode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Pincode"].ToString();
                                dr["Cust_MobileNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_MobileNo"].ToString();
                                dr["Cust_EmailId"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_EmailId"].ToString();
                                dr["Cust_PANNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PANNo"].ToString();
                                dr["Cust_AADHAR"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_AADHAR"].ToString();
                                dr["Cust_TINNO"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_TINNo"].ToString();
                                dtConsignee.Rows.Add(dr);
                            }
                        }

                        // This query is the same as the GA4-B2 branch query, and the rest of the
                        // branch handles the rows in the same way.
                        string query = "SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.IType, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Cashier,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Insurance,APOS_BillPrint.CNBNo,APOS_BillPrint.CNAmt,APOS_BillPrint.RBillNo,APOS_BillPrint.Remark,APOS_BillPrint.RCM,APOS_BillPrint.PrintQRBill,APOS_BillPrint.ConsActive,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_SaleInfo.PrintImage,APOS_SaleInfo.SignImage,APOS_SaleInfo.PrintSignImage,APOS_SaleInfo.PrintPaymentQR,APOS_SaleInfo.PrintTaxInfo,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_Locality,APOS_Customer.Cust_PinCode,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_PANNO,APOS_Customer.Cust_AADHAR,APOS_Customer.Point as RPoint,APOS_Customer.Cust_PMBNo,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.Point,APOS_BillPrint.Point_Type,APOS_BillPrint.Point_Discount,APOS_BillPrint.Cash,APOS_BillPrint.Credit_Card,APOS_BillPrint.Cust_Credit,APOS_BillPrint.Cheque,APOS_BillPrint.Transfer_Amt,APOS_BillPrint.Paid_Coupon,APOS_BillPrint.Loyality_Card,APOS_BillPrint.Offer,APOS_BillPrint.PAYTM,APOS_BillPrint.GPAY,APOS_BillPrint.PHONEPE,APOS_BillPrint.UPI,APOS_BillPrint.CouCode,APOS_BillPrint.CouAmt,APOS_Billing.TRDDISCAMT,APOS_Billing.PDISCAMT,APOS_Billing.COUDISCAMT,APOS_BillPrint.OLDPOINT,APOS_BillPrint.PaymentDue,APOS_BillPrint.PaymentDueDate,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType,APOS_BillPrint.BuyerOrderNo,APOS_BillPrint.BuyerOrderDate FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code  where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.Date=Convert(DateTime,@Date,103) and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))";
                        da = new SqlDataAdapter(query, con);
                        da.SelectCommand.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Date", date);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        dt = new DataTable();
                        DataSet ds1 = new DataSet();
                        // This second fill into ds1 again gives subreport 0 its own copy of the
                        // bill lines.
                        da.Fill(dt);
                        da.Fill(ds1);
                        ReportDocument Report = new ReportDocument();
                        Report.Load(reportpath + btype + ".rpt");
                        // Subreport binding follows the GA4-B2 pattern: item lines at index 0 and
                        // consignee at index 1.
                        Report.Subreports[0].SetDataSource(ds1.Tables[0]);
                        Report.Subreports[1].SetDataSource(dtConsignee);
                        Report.SetDataSource(dt);
                        Report.SetParameterValue("PQRPATH", File.Exists(((qronnetworkpath.Equals("N")) ? path : networkpath) + getposcode + "-" + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-" + session + "PQR.jpg") && showdefqr.Equals("N") ? ((qronnetworkpath.Equals("N")) ? path : networkpath) + getposcode + "-" + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-" + session + "PQR.jpg" : reportpath + "DEFBANKPQR.jpg");
                        // Header, CSNAME, SNO and BILLCOPY are the parameters this group of
                        // layouts must declare, along with PQRPATH.
                        Report.SetParameterValue("Header", cmpname);
                        Report.SetParameterValue("CSNAME", comsname);
                        Report.SetParameterValue("SNO", sno);
                        Report.SetParameterValue("BILLCOPY", "ORIGINAL");
                        // The PDF lifecycle is unchanged: it is written to path, passed to
                        // SendSaleBillSms, then deleted.
                        Report.ExportToDisk(ExportFormatType.PortableDocFormat, path + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-Bill-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf");
                        WHATSAPPAUTOMATION.SendSaleBillSms(path + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-Bill-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf", txtContactNo, defmsgtype, firm, session);
                        System.IO.File.Delete(System.IO.Path.Combine(path, REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-Bill-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf"));
                        Report.Close();
                        Report.Dispose();
                    }
                    else if (btype == "GT3-B16")
                    {
                        // RBILLNO holds the linked refund bill number, which is read from the sale
                        // bill's header.
                        string RBILLNO = "";
                        // This is the standard bill query, with Cust_Identifier also selected from
                        // the customer.
                        string strBill = "SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.IType, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Cashier,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Insurance,APOS_BillPrint.CNBNo,APOS_BillPrint.CNAmt,APOS_BillPrint.RBillNo,APOS_BillPrint.Remark,APOS_BillPrint.RCM,APOS_BillPrint.PrintQRBill,APOS_BillPrint.ConsActive,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_SaleInfo.PrintImage,APOS_SaleInfo.SignImage,APOS_SaleInfo.PrintSignImage,APOS_SaleInfo.PrintPaymentQR,APOS_SaleInfo.PrintTaxInfo,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_Locality,APOS_Customer.Cust_PinCode,APOS_Customer.Cust_Identifier,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_PANNO,APOS_Customer.Cust_AADHAR,APOS_Customer.Point as RPoint,APOS_Customer.Cust_PMBNo,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.Point,APOS_BillPrint.Point_Type,APOS_BillPrint.Point_Discount,APOS_BillPrint.Cash,APOS_BillPrint.Credit_Card,APOS_BillPrint.Cust_Credit,APOS_BillPrint.Cheque,APOS_BillPrint.Transfer_Amt,APOS_BillPrint.Paid_Coupon,APOS_BillPrint.Loyality_Card,APOS_BillPrint.Offer,APOS_BillPrint.PAYTM,APOS_BillPrint.GPAY,APOS_BillPrint.PHONEPE,APOS_BillPrint.UPI,APOS_BillPrint.CouCode,APOS_BillPrint.CouAmt,APOS_Billing.TRDDISCAMT,APOS_Billing.PDISCAMT,APOS_Billing.COUDISCAMT,APOS_BillPrint.OLDPOINT,APOS_BillPrint.PaymentDue,APOS_BillPrint.PaymentDueDate,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType,APOS_BillPrint.BuyerOrderNo,APOS_BillPrint.BuyerOrderDate FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code  and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.Date=Convert(DateTime,@Date,103) and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))";
                        da = new SqlDataAdapter(strBill, con);
                        da.SelectCommand.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Date", date);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        dt = new DataTable();
                        DataSet ds111 = new DataSet();
                        // The bill is filled twice, into dt for the main report and into ds111,
                        // whose first table feeds subreport 0 and supplies RBillNo.
                        da.Fill(dt);
                        da.Fill(ds111);
                        // The refund number comes from the first bill row. If the bill query
                        // returns no rows, Rows[0] throws and the general catch shows Print Error
                        // 17058. A DBNull RBillNo becomes an empty string.
                        RBILLNO = ds111.Tables[0].Rows[0]["RBillNo"].ToString();
                        // The refund bill's lines are selected where Sett_Type is 'Refund', with
                        // Sett_Type also part of the join to APOS_BillPrint. There is no date
                        // filter, so the refund bill is found by number, POS code, firm and
                        // session alone. APOS_SaleInfo is not joined, so no sale info columns come
                        // back.
                        string query = "SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_BillPrint.RBillNo,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.IType, APOS_PurchaseMaster.UOM,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Cashier,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Insurance,APOS_BillPrint.CNBNo,APOS_BillPrint.CNAmt,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.Point,APOS_BillPrint.Point_Type,APOS_BillPrint.Point_Discount,APOS_BillPrint.Cash,APOS_BillPrint.Credit_Card,APOS_BillPrint.Cust_Credit,APOS_BillPrint.Cheque,APOS_BillPrint.Transfer_Amt,APOS_BillPrint.Paid_Coupon,APOS_BillPrint.Loyality_Card,APOS_BillPrint.Offer,APOS_BillPrint.PAYTM,APOS_BillPrint.Remark FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code  and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.Sett_Type=APOS_BillPrint.Sett_Type and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code where APOS_BillPrint.Bill_No=@RBillNo and APOS_BillPrint.Sett_Type='Refund' and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))";
                        da = new SqlDataAdapter(query, con);
                        // Only four parameters are bound, matching the placeholders in the refund
                        // query; no @Date is used.
                        da.SelectCommand.Parameters.AddWithValue("@RBillNo", RBILLNO);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        // dssub holds the refund lines for subreport 1. With no matching refund
                        // bill its first table is simply empty.
                        DataSet dssub = new DataSet();
                        da.Fill(dssub);
                        ReportDocument Report = new ReportDocument();
                        Report.Load(reportpath + btype + ".rpt");
                        // Subreport 0 shows this bill's lines from ds111 and subreport 1 shows the
                        // refund bill's lines.
                        Report.Subreports[0].SetDataSource(ds111.Tables[0]);
                        Report.Subreports[1].SetDataSource(dssub.Tables[0]);
                        Report.SetDataSource(dt);
                        Report.SetParameterValue("PQRPATH", File.Exists(((qronnetworkpath.Equals("N")) ? path : networkpath) + getposcode + "-" + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-" + session + "PQR.jpg") && showdefqr.Equals("N") ? ((qronnetworkpath.Equals("N")) ? path : networkpath) + getposcode + "-" + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-" + session + "PQR.jpg" : reportpath + "DEFBANKPQR.jpg");
                        Report.SetParameterValue("Header", cmpname);
                        Report.SetParameterValue("CSNAME", comsname);
                        Report.SetParameterValue("SNO", sno);
                        // The refund bill number is also passed as the RBILLNO parameter, which
                        // this layout must declare.
                        Report.SetParameterValue("RBILLNO", RBILLNO);
                        Report.SetParameterValue("BILLCOPY", "ORIGINAL");
                        // The exported file name uses the sale bill number, not the refund number.
                        Report.ExportToDisk(ExportFormatType.PortableDocFormat, path + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-Bill-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf");
                        WHATSAPPAUTOMATION.SendSaleBillSms(path + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-Bill-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf", txtContactNo, defmsgtype, firm, session);
                        System.IO.File.Delete(System.IO.Path.Combine(path, REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-Bill-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf"));
                        Report.Close();
                        Report.Dispose();
                    }
                    else if (btype == "GA4-B3" || btype == "GA5-B5")
                    {
                        // The consignee handling is the same as in the first branch.
                        string queryCONS = "SELECT ConsCustCode FROM APOS_BillPrint where Bill_No=@Bill_No and Date=@Date and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                        da = new SqlDataAdapter(queryCONS, con);
                        da.SelectCommand.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Date", Convert.ToDateTime(date));
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dsCONS = new DataSet();
                        da.Fill(dsCONS, "APOS_BillPrint");
                        if (dsCONS.Tables["APOS_BillPrint"].Rows.Count > 0)
                        {
                            dtConsignee = new DataTable();
                            DataRow dr = null;
                            dtConsignee.Columns.Add("Cust_Code", typeof(string));
                            dtConsignee.Columns.Add("Title", typeof(string));
                            dtConsignee.Columns.Add("Cust_Name", typeof(string));
                            dtConsignee.Columns.Add("Cust_Address", typeof(string));
                            dtConsignee.Columns.Add("Cust_Locality", typeof(string));
                            dtConsignee.Columns.Add("Cust_City", typeof(string));
                            dtConsignee.Columns.Add("Cust_State", typeof(string));
                            dtConsignee.Columns.Add("Cust_StateCode", typeof(string));
                            dtConsignee.Columns.Add("Cust_Country", typeof(string));
                            dtConsignee.Columns.Add("Cust_Pincode", typeof(string));
                            dtConsignee.Columns.Add("Cust_MobileNo", typeof(string));
                            dtConsignee.Columns.Add("Cust_EmailId", typeof(string));
                            dtConsignee.Columns.Add("Cust_PANNo", typeof(string));
                            dtConsignee.Columns.Add("Cust_AADHAR", typeof(string));
                            dtConsignee.Columns.Add("Cust_TINNO", typeof(string));
                            consigneeoutput = "";
                            string queryConsignee = "SELECT Title,Cust_Name,Cust_Address,Cust_Locality,Cust_City,Cust_State,Cust_StateCode,Cust_Country,Cust_PinCode,Cust_MobileNo,Cust_EmailId,Cust_PANNo,Cust_AADHAR,Cust_TINNO from APOS_Customer where Cust_Code=@Cust_Code";
                            da = new SqlDataAdapter(queryConsignee, con);
                            da.SelectCommand.Parameters.AddWithValue("@Cust_Code", dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString());
                            dsConsignee = new DataSet();
                            da.Fill(dsConsignee, "APOS_BillPrint");
                            if (dsConsignee.Tables["APOS_BillPrint"].Rows.Count > 0)
                            {
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString()) ? "" : dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString()) ? "\n" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString()) ? "\n" : "- " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString().Trim() + "\n";
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString()) ? "" : " - " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString().Trim();
                                dr = dtConsignee.NewRow();
                                dr["Cust_Code"] = dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString();
                                dr["Title"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Title"].ToString();
                                dr["Cust_Name"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Name"].ToString();
                                dr["Cust_Address"] = consigneeoutput;
                                dr["Cust_City"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString();
                                dr["Cust_State"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString();
                                dr["Cust_StateCode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString();
                                dr["Cust_Country"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString();
                                dr["Cust_Pincode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Pincode"].ToString();
                                dr["Cust_MobileNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_MobileNo"].ToString();
                                dr["Cust_EmailId"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_EmailId"].ToString();
                                dr["Cust_PANNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PANNo"].ToString();
                                dr["Cust_AADHAR"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_AADHAR"].ToString();
                                dr["Cust_TINNO"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_TINNo"].ToString();
                                dtConsignee.Rows.Add(dr);
                            }
                        }

                        // This query adds the customer's TCode, TName, category, programme,
                        // membership join date and validity, and the customer Remark aliased
                        // CustRemark. It also adds the bill header's B-prefixed copies of those
                        // fields and the purchase master's Pair and Carton. It includes
                        // Company_Code but leaves out the payment-mode and point columns.
                        string query = "SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Remark,APOS_BillPrint.RCM,APOS_BillPrint.PrintQRBill,APOS_BillPrint.ConsActive,APOS_SaleInfo.Company_Code,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_SaleInfo.PrintImage,APOS_SaleInfo.SignImage,APOS_SaleInfo.PrintSignImage,APOS_SaleInfo.PrintPaymentQR,APOS_SaleInfo.PrintTaxInfo,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_Locality,APOS_Customer.Cust_PinCode,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_Customer.TCode,APOS_Customer.TName,APOS_Customer.Remark as CustRemark,APOS_Customer.MemJoinDate,APOS_Customer.MemValidity,APOS_Customer.Category,APOS_Customer.Programme,APOS_Customer.Cust_PMBNo,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.BTCode,APOS_BillPrint.BTName,APOS_BillPrint.BCategory,APOS_BillPrint.BProgramme,APOS_BillPrint.BMemJoinDate,APOS_BillPrint.BMemValidity,APOS_BillPrint.BRemark,APOS_BillPrint.PaymentDue,APOS_BillPrint.PaymentDueDate,APOS_PurchaseMaster.Pair,APOS_PurchaseMaster.Carton,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType,APOS_BillPrint.BuyerOrderNo,APOS_BillPrint.BuyerOrderDate FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code  where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.Date=Convert(DateTime,@Date,103) and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))";
                        da = new SqlDataAdapter(query, con);
                        da.SelectCommand.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Date", date);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        dt = new DataTable();
                        DataSet ds1 = new DataSet();
                        // As in the other two-subreport branches, the query is filled a second
                        // time so subreport 0 has its own table.
                        da.Fill(dt);
                        da.Fill(ds1);
                        ReportDocument Report = new ReportDocument();
                        Report.Load(reportpath + btype + ".rpt");
                        // Item lines are bound to index 0 and consignee to index 1, the same order
                        // as in the GA4-B2 and GT3 layouts.
                        Report.Subreports[0].SetDataSource(ds1.Tables[0]);
                        Report.Subreports[1].SetDataSource(dtConsignee);
                        Report.SetDataSource(dt);
                        Report.SetParameterValue("PQRPATH", File.Exists(((qronnetworkpath.Equals("N")) ? path : networkpath) + getposcode + "-" + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-" + session + "PQR.jpg") && showdefqr.Equals("N") ? ((qronnetworkpath.Equals("N")) ? path : networkpath) + getposcode + "-" + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-" + session + "PQR.jpg" : reportpath + "DEFBANKPQR.jpg");
                        // Header takes cmpname in these layouts as well.
                        Report.SetParameterValue("Header", cmpname);
                        Report.SetParameterValue("CSNAME", comsname);
                        Report.SetParameterValue("SNO", sno);
                        Report.SetParameterValue("BILLCOPY", "ORIGINAL");
                        Report.ExportToDisk(ExportFormatType.PortableDocFormat, path + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-Bill-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf");
                        WHATSAPPAUTOMATION.SendSaleBillSms(path + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-Bill-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf", txtContactNo, defmsgtype, firm, session);
                        System.IO.File.Delete(System.IO.Path.Combine(path, REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-Bill-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf"));
                        Report.Close();
                        Report.Dispose();
                    }
                    else
                    {
                        // This default branch runs the same consignee lookup as the first branch.
                        string queryCONS = "SELECT ConsCustCode FROM APOS_BillPrint where Bill_No=@Bill_No and Date=@Date and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                        da = new SqlDataAdapter(queryCONS, con);
                        da.SelectCommand.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Date", Convert.ToDateTime(date));
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dsCONS = new DataSet();
                        da.Fill(dsCONS, "APOS_BillPrint");
                        if (dsCONS.Tables["APOS_BillPrint"].Rows.Count > 0)
                        {
                            dtConsignee = new DataTable();
                            DataRow dr = null;
                            dtConsignee.Columns.Add("Cust_Code", typeof(string));
                            dtConsignee.Columns.Add("Title", typeof(string));
                            dtConsignee.Columns.Add("Cust_Name", typeof(string));
                            dtConsignee.Columns.Add("Cust_Address", typeof(string));
                            dtConsignee.Columns.Add("Cust_Locality", typeof(string));
                            dtConsignee.Columns.Add("Cust_City", typeof(string));
                            dtConsignee.Columns.Add("Cust_State", typeof(string));
                            dtConsignee.Columns.Add("Cust_StateCode", typeof(string));
                            dtConsignee.Columns.Add("Cust_Country", typeof(string));
                            dtConsignee.Columns.Add("Cust_Pincode", typeof(string));
                            dtConsignee.Columns.Add("Cust_MobileNo", typeof(string));
                            dtConsignee.Columns.Add("Cust_EmailId", typeof(string));
                            dtConsignee.Columns.Add("Cust_PANNo", typeof(string));
                            dtConsignee.Columns.Add("Cust_AADHAR", typeof(string));
                            dtConsignee.Columns.Add("Cust_TINNO", typeof(string));
                            consigneeoutput = "";
                            string queryConsignee = "SELECT Title,Cust_Name,Cust_Address,Cust_Locality,Cust_City,Cust_State,Cust_StateCode,Cust_Country,Cust_PinCode,Cust_MobileNo,Cust_EmailId,Cust_PANNo,Cust_AADHAR,Cust_TINNO from APOS_Customer where Cust_Code=@Cust_Code";
                            da = new SqlDataAdapter(queryConsignee, con);
                            da.SelectCommand.Parameters.AddWithValue("@Cust_Code", dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString());
                            dsConsignee = new DataSet();
                            da.Fill(dsConsignee, "APOS_BillPrint");
                            if (dsConsignee.Tables["APOS_BillPrint"].Rows.Count > 0)
                            {
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString()) ? "" : dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString()) ? "\n" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString()) ? "\n" : "- " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString().Trim() + "\n";
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString().Trim();
                                consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString()) ? "" : " - " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString().Trim();
                                dr = dtConsignee.NewRow();
                                dr["Cust_Code"] = dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString();
                                dr["Title"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Title"].ToString();
                                dr["Cust_Name"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Name"].ToString();
                                dr["Cust_Address"] = consigneeoutput;
                                dr["Cust_City"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString();
                                dr["Cust_State"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString();
                                dr["Cust_StateCode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString();
                                dr["Cust_Country"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString();
                                dr["Cust_Pincode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Pincode"].ToString();
                                dr["Cust_MobileNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_MobileNo"].ToString();
                                dr["Cust_EmailId"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_EmailId"].ToString();
                                dr["Cust_PANNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PANNo"].ToString();
                                dr["Cust_AADHAR"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_AADHAR"].ToString();
                                dr["Cust_TINNO"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_TINNo"].ToString();
                                dtConsignee.Rows.Add(dr);
                            }
                        }

                        // The column list matches the GA5 branch query with the cess columns in a
                        // different position. Crystal Reports reads fields by name, so that order
                        // does not matter to the report.
                        string query = "SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.IType, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Cashier,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Insurance,APOS_BillPrint.CNBNo,APOS_BillPrint.CNAmt,APOS_BillPrint.RBillNo,APOS_BillPrint.Remark,APOS_BillPrint.RCM,APOS_BillPrint.PrintQRBill,APOS_BillPrint.ConsActive,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_SaleInfo.PrintImage,APOS_SaleInfo.SignImage,APOS_SaleInfo.PrintSignImage,APOS_SaleInfo.PrintPaymentQR,APOS_SaleInfo.PrintTaxInfo,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_Locality,APOS_Customer.Cust_PinCode,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_PANNO,APOS_Customer.Cust_AADHAR,APOS_Customer.Point as RPoint,APOS_Customer.Cust_PMBNo,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.Point,APOS_BillPrint.Point_Type,APOS_BillPrint.Point_Discount,APOS_BillPrint.Cash,APOS_BillPrint.Credit_Card,APOS_BillPrint.Cust_Credit,APOS_BillPrint.Cheque,APOS_BillPrint.Transfer_Amt,APOS_BillPrint.Paid_Coupon,APOS_BillPrint.Loyality_Card,APOS_BillPrint.Offer,APOS_BillPrint.PAYTM,APOS_BillPrint.GPAY,APOS_BillPrint.PHONEPE,APOS_BillPrint.UPI,APOS_BillPrint.CouCode,APOS_BillPrint.CouAmt,APOS_Billing.TRDDISCAMT,APOS_Billing.PDISCAMT,APOS_Billing.COUDISCAMT,APOS_BillPrint.OLDPOINT,APOS_BillPrint.PaymentDue,APOS_BillPrint.PaymentDueDate,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType,APOS_BillPrint.BuyerOrderNo,APOS_BillPrint.BuyerOrderDate FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code  where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.Date=Convert(DateTime,@Date,103) and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))";
                        da = new SqlDataAdapter(query, con);
                        da.SelectCommand.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Date", date);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        dt = new DataTable();
                        // One fill is enough here, because only the consignee table feeds a
                        // subreport.
                        da.Fill(dt);
                        ReportDocument Report = new ReportDocument();
                        Report.Load(reportpath + btype + ".rpt");
                        // The single subreport at index 0 receives the consignee table.
                        Report.Subreports[0].SetDataSource(dtConsignee);
                        Report.SetDataSource(dt);
                        Report.SetParameterValue("PQRPATH", File.Exists(((qronnetworkpath.Equals("N")) ? path : networkpath) + getposcode + "-" + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-" + session + "PQR.jpg") && showdefqr.Equals("N") ? ((qronnetworkpath.Equals("N")) ? path : networkpath) + getposcode + "-" + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-" + session + "PQR.jpg" : reportpath + "DEFBANKPQR.jpg");
                        // Unlike the first branch, the default layout takes cmpname as Header
                        // rather than the firm as CMPNAME.
                        Report.SetParameterValue("Header", cmpname);
                        Report.SetParameterValue("CSNAME", comsname);
                        Report.SetParameterValue("SNO", sno);
                        Report.SetParameterValue("BILLCOPY", "ORIGINAL");
                        // The PDF is exported, sent and deleted in the same way as in every other
                        // branch.
                        Report.ExportToDisk(ExportFormatType.PortableDocFormat, path + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-Bill-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf");
                        WHATSAPPAUTOMATION.SendSaleBillSms(path + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-Bill-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf", txtContactNo, defmsgtype, firm, session);
                        System.IO.File.Delete(System.IO.Path.Combine(path, REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-Bill-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf"));
                        Report.Close();
                        Report.Dispose();
                    }
                }
                // The coupon step runs only when all three flags match. couponprint is compared
                // with the text "True", so it must hold that exact string. It runs even when the
                // bill step was skipped, but not after an exception in it.
                if (wanoprntcoupon == "Y" && calcou == "Y" && couponprint=="True")
                {
                    // CouponTypeConfigure runs before coupontype is used to pick the coupon report
                    // below.
                    CouponTypeConfigure();
                    // Selects the coupons generated for this bill that are still marked GU = 'N',
                    // on the same day, POS code and firm. Each coupon is joined to its customer
                    // and to the sale info row for CouponSection. A coupon whose customer or sale
                    // info row is missing is dropped by the inner joins. Session is selected but
                    // not used as a filter.
                    string couponQuery = "select AUTO_COUPON.Cust_Code,AUTO_COUPON.POS_Code,AUTO_COUPON.DPOS,AUTO_COUPON.CouponNo,AUTO_COUPON.BarCouponNo,AUTO_COUPON.BillNo,AUTO_Coupon.BillAmount,AUTO_COUPON.BillActAmount,AUTO_COUPON.CouponAmt,AUTO_COUPON.CouDate,AUTO_COUPON.ActFromDate,AUTO_COUPON.ActToDate,AUTO_COUPON.GU,AUTO_COUPON.Session,AUTO_COUPON.Firm,APOS_Customer.Cust_Code as Expr1,APOS_Customer.Cust_Name,APOS_Customer.Title,APOS_Customer.Cust_MobileNo,APOS_SaleInfo.CouponSection from AUTO_COUPON INNER JOIN APOS_Customer ON AUTO_COUPON.Cust_Code=APOS_Customer.Cust_Code INNER JOIN APOS_SaleInfo on AUTO_COUPON.POS_Code =APOS_SaleInfo.POS_Code and AUTO_COUPON.Firm=APOS_SaleInfo.Firm where AUTO_COUPON.POS_Code=@POS_Code and AUTO_COUPON.BillNo = @BillNo and AUTO_COUPON.GU = 'N' and AUTO_COUPON.CouDate=@Date and AUTO_COUPON.Firm=@Firm";
                    da = new SqlDataAdapter(couponQuery, con);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                    da.SelectCommand.Parameters.AddWithValue("@BillNo", txtBillNo.Text.Trim());
                    // The coupon date is compared with a DateTime parsed from date, like the
                    // consignee lookup, not with a style 103 string.
                    da.SelectCommand.Parameters.AddWithValue("@Date", Convert.ToDateTime(date));
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    // This replaces the shared dt field, so the bill rows loaded earlier are no
                    // longer held after this point.
                    dt = new DataTable();
                    da.Fill(dt);
                    // With no coupon rows no coupon report is built, so nothing is sent for the
                    // coupon.
                    if (dt.Rows.Count > 0)
                    {
                        ReportDocument Report = new ReportDocument();
                        // The coupon design comes from coupontype. With Coupon_Type "C1", for
                        // example, the file reportpath followed by "C1.rpt" is loaded.
                        Report.Load(reportpath + coupontype + ".rpt");
                        Report.SetDataSource(dt);
                        // Only Header and SNO are set on the coupon report; it takes no QR, copy
                        // or consignee input.
                        Report.SetParameterValue("Header", cmpname);
                        Report.SetParameterValue("SNO", sno);
                        // The coupon PDF name follows the bill PDF pattern with "-Coupon-" in
                        // place of "-Bill-", so the two files never clash.
                        Report.ExportToDisk(ExportFormatType.PortableDocFormat, path + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-Coupon-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf");
                        // The coupon PDF goes to the same contact control, message type, firm and
                        // session as the bill.
                        WHATSAPPAUTOMATION.SendSaleBillSms(path + REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-Coupon-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf", txtContactNo, defmsgtype, firm, session);
                        // The coupon PDF is deleted once the send call returns, just like the bill
                        // PDF.
                        System.IO.File.Delete(System.IO.Path.Combine(path, REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-Coupon-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf"));
                        Report.Close();
                        Report.Dispose();
                    }
                }
            }
            catch (SqlException ex)
            {
                // SQL Server errors are shown under the title "Print Error 17053", which separates
                // them from every other failure.
                MessageBox.Show(ex.Message, "Print Error 17053", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                // getClear runs only after a failure, here and in the general handler below. A
                // successful run leaves clearing to the caller.
                getClear();
            }
            catch (Exception ex)
            {
                // Every other exception is shown as "Print Error 17058": a bad date string, a
                // missing .rpt or parameter, file access problems, or an exception from the send
                // call.
                MessageBox.Show(ex.Message, "Print Error 17058", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                getClear();
            }
            finally
            {
                // SqlDataAdapter.Fill opens a closed connection and closes it again itself. This
                // Close matters only if con was already open when the method started, and it runs
                // on success and on failure alike.
                con.Close();
            }
        }
    }
}
