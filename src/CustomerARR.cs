/*
 * Prints one stored bill through a Crystal Reports template picked by the form's btype string.
 * Most branches first read the bill's ConsCustCode from APOS_BillPrint and flatten that customer
 * into a one-row table, dtConsignee. They then fill dt from a query joining bill lines with
 * header, item, sale-info and customer rows, load reportpath + btype + ".rpt", bind the tables to
 * the report and its subreports, set parameters and print. The refund branch binds the bill it
 * refers to in place of the consignee. Every branch shares the form's con, da, dt and rd fields,
 * and any exception ends in a message box with con closed.
 */
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace POS
{
    public partial class CustomerARR : Form
    {
        /// <summary>
        /// Handles the print button. Every query is keyed by the form-level currbillno, pcode,
        /// session and firm, so these must name an existing bill before the click. printernm,
        /// reportpath, path, networkpath, qronnetworkpath and showdefqr must also hold values.
        /// Nothing is returned; the result is either pages sent to printernm or a message box.
        /// Exactly one of the if/else-if branches runs per click, and the final else takes every
        /// btype not listed, so a report load is always attempted.
        /// </summary>
        private void btnPRINT_Click(object sender, EventArgs e)
        {
            // Everything below runs inside one try. A failed query, a missing .rpt file, an
            // unknown report parameter or a printer error stops the rest of the branch and is
            // shown to the user instead of leaving the click handler. The finally block closes con
            // however the branch ends.
            try
            {
                #region GOLD ARR

                // Branch selection uses ordinal, case-sensitive string equality. A value such as
                // "ga4-b1", or one with trailing spaces, falls through to the final else and loads
                // whatever report file that exact string names. Each branch uses btype again to
                // build the report path, so the chosen branch and the loaded .rpt file always
                // agree.
                if (btype == "GA4-B1" || btype == "GA4-B11") //PRINTING FOR GOLD
                {
                    // First step of the consignee lookup: fetch the consignee customer code stored
                    // on the bill header. The four parameters form the same bill key as the main
                    // query further down, so both queries read the same APOS_BillPrint row.
                    string sqlCONS = "SELECT ConsCustCode FROM APOS_BillPrint where Bill_No=@Bill_No and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                    // da is a form field reused for every query in this method. Each new
                    // SqlDataAdapter replaces the previous one, so the parameters added next
                    // belong only to this command. SqlClient binds parameters by name, so the
                    // order of the AddWithValue calls does not matter. AddWithValue infers each
                    // SQL type from the .NET value passed.
                    da = new SqlDataAdapter(sqlCONS, con);
                    da.SelectCommand.Parameters.AddWithValue("@Bill_No", currbillno);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dsCONS = new DataSet();
                    // Fill opens con if it is closed and closes it again afterwards. If con was
                    // already open, Fill leaves it open, which is why the finally block closes it
                    // explicitly. The table is named "APOS_BillPrint" so the next line can fetch
                    // it by that name.
                    da.Fill(dsCONS, "APOS_BillPrint");
                    // When there is no header row for this key, dtConsignee is neither rebuilt nor
                    // cleared here, so the subreport bound below gets whatever table that field
                    // already referenced. When rows exist, only the first row's ConsCustCode is
                    // used.
                    if (dsCONS.Tables["APOS_BillPrint"].Rows.Count > 0)
                    {
                        // A fresh table per print keeps an earlier bill's rows out of the
                        // consignee subreport. The column names below form the schema the
                        // subreport is bound to, so renaming or removing one changes what the
                        // report can read.
                        dtConsignee = new DataTable();
                        DataRow sr = null;

                        // All fifteen columns are strings, because every value is copied through
                        // ToString(). Cust_Locality is declared but never assigned below, so it
                        // stays DBNull. Locality text reaches the report only inside the composed
                        // Cust_Address.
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

                        // consigneeoutput is a form field that the address lines append to with
                        // +=. It must be reset to "" before each build, or the previous bill's
                        // address would be prefixed to this one.
                        consigneeoutput = "";

                        // Second step: load the consignee's customer record by its code. Cust_GRT
                        // and Cust_CT are selected but never copied into dtConsignee, so this
                        // query does not pass them to the subreport.
                        string sqlConsignee = "SELECT Title,Cust_Name,Cust_Address,Cust_Locality,Cust_City,Cust_State,Cust_StateCode,Cust_Country,Cust_PinCode,Cust_MobileNo,Cust_EmailId,Cust_PANNo,Cust_AADHAR,Cust_TINNO,Cust_GRT,Cust_CT from APOS_Customer where Cust_Code=@Cust_Code";
                        da = new SqlDataAdapter(sqlConsignee, con);
                        // ToString() on a DBNull ConsCustCode yields "". A bill with no consignee
                        // code therefore still runs this lookup, with an empty string as the code.
                        da.SelectCommand.Parameters.AddWithValue("@Cust_Code", dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString());
                        dsConsignee = new DataSet();
                        // This result table is also named "APOS_BillPrint", even though its rows
                        // come from APOS_Customer. The name is only a key inside dsConsignee and
                        // must match the lookups that follow.
                        da.Fill(dsConsignee, "APOS_BillPrint");
                        // If no customer matches, dtConsignee stays an empty table with its full
                        // schema, so the subreport is bound to zero rows rather than to nothing.
                        if (dsConsignee.Tables["APOS_BillPrint"].Rows.Count > 0)
                        {
                            // Each address part is appended only when its ToString() is non-empty.
                            // DBNull gives "", so null columns are skipped just like blanks. The
                            // emptiness test runs before Trim, so a value made only of spaces
                            // passes, adds its separator, and then contributes nothing after it.
                            consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString()) ? "" : dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString().Trim();
                            // Locality, city and state each bring their own leading ", ", while
                            // the street address has none. An empty street address therefore makes
                            // the string start with ", ".
                            consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString().Trim();
                            consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString().Trim();
                            // An empty state appends a line break in its place, and a non-empty
                            // state adds no break of its own. The state-code step that follows
                            // decides where the first line ends.
                            consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString()) ? "\n" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString().Trim();
                            // The state code is joined with "- " and closed with a line break, so
                            // country and pin code always land on a following line. Example:
                            // address "Shop 4", empty locality, city "CityA", state "StateB", code
                            // "27", country "CountryC", pin "123456" gives "Shop 4, CityA, StateB-
                            // 27\n, CountryC - 123456".
                            consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString()) ? "\n" : "- " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString().Trim() + "\n";
                            // Country keeps its leading ", " even though it opens the new line, so
                            // a printed second line with a country starts with a comma.
                            consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString().Trim();
                            // Pin code is joined with " - " and ends the string with no trailing
                            // break. When both country and pin code are empty, the string ends
                            // with the break from the state-code step.
                            consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString()) ? "" : " - " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString().Trim();

                            // Only one consignee row is created, from the first customer row. Any
                            // further APOS_Customer rows with the same code are ignored.
                            sr = dtConsignee.NewRow();
                            // Cust_Code is taken from the bill's ConsCustCode, because the
                            // customer query does not select the code column itself.
                            sr["Cust_Code"] = dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString();
                            sr["Title"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Title"].ToString();
                            sr["Cust_Name"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Name"].ToString();
                            // Cust_Address carries the composed multi-part string, not the raw
                            // column. City, state, state code, country and pin code are also
                            // copied separately below, so the subreport can show them either way.
                            sr["Cust_Address"] = consigneeoutput;
                            sr["Cust_City"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString();
                            sr["Cust_State"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString();
                            sr["Cust_StateCode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString();
                            sr["Cust_Country"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString();
                            // The query selects Cust_PinCode, but this line reads "Cust_Pincode".
                            // When no column has the exact case, DataRow name lookup falls back to
                            // a case-insensitive match, so the value is found. If two columns
                            // differed only by case, that lookup would be ambiguous and throw.
                            sr["Cust_Pincode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Pincode"].ToString();
                            sr["Cust_MobileNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_MobileNo"].ToString();
                            sr["Cust_EmailId"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_EmailId"].ToString();
                            sr["Cust_PANNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PANNo"].ToString();
                            sr["Cust_AADHAR"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_AADHAR"].ToString();
                            // The same case-insensitive fallback lets "Cust_TINNo" read the
                            // Cust_TINNO column selected above.
                            sr["Cust_TINNO"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_TINNo"].ToString();

                            // Adding the row commits it to dtConsignee. A row made by NewRow but
                            // never added would not reach the subreport.
                            dtConsignee.Rows.Add(sr);
                        }
                    }

                    // Main bill query for the gold receipt. APOS_BillPrint is matched on Bill_No,
                    // POS_Code, Session and Firm, so every line row repeats the header totals and
                    // settlement fields. Because these are inner joins, a line is dropped when its
                    // item has no APOS_PurchaseMaster row for the same Location and Firm, or no
                    // APOS_Item_Master row for the same POS_Code and Firm. The same happens when
                    // the POS has no APOS_SaleInfo row. APOS_Customer is matched on Cust_Code
                    // alone. Aliases Expr1 to Expr6 keep same-named line and header columns apart,
                    // and the adapter gives the repeated SignImage and PrintSignImage numbered
                    // names.
                    string sql1 = "SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.BarCode, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage, "
                        + "APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, "
                        + "APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, "
                        + "APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.Round_Value, "
                        + "APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Remark,APOS_BillPrint.RCM,APOS_BillPrint.PrintQRBill,APOS_BillPrint.ConsActive,"
                        + "APOS_SaleInfo.Company_Code,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_SaleInfo.PrintImage,APOS_SaleInfo.SignImage,APOS_SaleInfo.PrintSignImage,APOS_SaleInfo.SignImage,APOS_SaleInfo.PrintSignImage,APOS_SaleInfo.PrintPaymentQR,APOS_SaleInfo.PrintTaxInfo,"
                        + "APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_EmailId,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_AADHAR,APOS_Customer.Cust_PANNO,APOS_Customer.Cust_PMBNo,APOS_Customer.Cust_GRT,APOS_Customer.Cust_CT,"
                        + "APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType,APOS_BillPrint.BuyerOrderNo,APOS_BillPrint.BuyerOrderDate "
                        + "FROM APOS_Billing "
                        + "INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm "
                        + "INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm "
                        + "INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm "
                        + "Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm "
                        + "Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code  "
                        + "where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))";
                    // The ORDER BY sorts S_No as a text prefix followed by a number. The prefix is
                    // everything before the first digit; the rest is cast to INT. So "A2" comes
                    // before "A10", and "12" sorts with an empty prefix and value 12. An S_No with
                    // no digit makes PATINDEX return 0, giving LEFT a length of -1. An S_No with
                    // letters after its digits fails the INT cast. SQL Server raises an error in
                    // both cases, and it lands in the SqlException handler.
                    da = new SqlDataAdapter(sql1, con);
                    // The query receives currbillno unchanged. Only the QR file name below runs it
                    // through Class.REPLACEPATTERN.GetReplaceValue first.
                    da.SelectCommand.Parameters.AddWithValue("@Bill_No", currbillno);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    // A new DataTable per print replaces the form's dt, so line rows from an
                    // earlier bill are never mixed into this report.
                    dt = new DataTable();
                    // Filling without a table name lets the adapter build the schema straight from
                    // the query. dt's column names are therefore exactly the select-list names and
                    // aliases the template reads.
                    da.Fill(dt);
                    // rd is a form field. A new ReportDocument per print, closed and disposed at
                    // the end of the branch, keeps each print from reusing the previous template's
                    // data or parameter values.
                    rd = new ReportDocument();
                    // The path is plain string concatenation, so reportpath must already end with
                    // a directory separator. With reportpath "D:\Reports\" and btype "GA4-B1", the
                    // loaded file is "D:\Reports\GA4-B1.rpt". A missing file makes Load throw, and
                    // the branch stops before anything is bound or printed.
                    rd.Load(reportpath + btype + ".rpt");
                    // Subreports are addressed by position, so this template's first subreport
                    // must be the one designed for the dtConsignee schema. A template with no
                    // subreport makes this index fail and skips the print.
                    rd.Subreports[0].SetDataSource(dtConsignee);
                    // The main report body is driven by dt, one row per bill line, in the sorted
                    // order the query produced.
                    rd.SetDataSource(dt);
                    // PQRPATH picks the QR image. The folder is path when qronnetworkpath is
                    // exactly "N", and networkpath otherwise. The file name is pcode, "-",
                    // GetReplaceValue(currbillno), "-", session and "PQR.jpg". Because && binds
                    // tighter than ?:, the bill's own image is used only when that file exists and
                    // showdefqr is exactly "N"; otherwise reportpath + "DEFBANKPQR.jpg" is used.
                    // Example: pcode "P1", session "S2" and a GetReplaceValue result of "X" give
                    // "P1-X-S2PQR.jpg". The name is built twice in this expression, so both copies
                    // must change together.
                    rd.SetParameterValue("PQRPATH", File.Exists((qronnetworkpath.Equals("N") ? path : networkpath) + pcode + "-" + Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-" + session + "PQR.jpg") && showdefqr.Equals("N") ? (qronnetworkpath.Equals("N") ? path : networkpath) + pcode + "-" + Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-" + session + "PQR.jpg" : reportpath + "DEFBANKPQR.jpg");
                    // This template takes the firm value as CMPNAME. The parameter names set
                    // differ from branch to branch, and each name must be defined in the loaded
                    // report for the call to succeed.
                    rd.SetParameterValue("CMPNAME", firm);
                    rd.SetParameterValue("CSNAME", comsname);
                    // BILLCOPY receives typeb and SNO receives sno, both form fields passed
                    // through unchanged to every template.
                    rd.SetParameterValue("BILLCOPY", typeb);
                    rd.SetParameterValue("SNO", sno);
                    // The printer is chosen per print from printernm, not from the printer saved
                    // in the template.
                    rd.PrintOptions.PrinterName = printernm;
                    // Prints one copy, collated; start and end page 0 tell Crystal to print every
                    // page.
                    rd.PrintToPrinter(1, true, 0, 0);
                    // Close then Dispose releases the loaded template and its bound data. The next
                    // print creates a new rd, so nothing from this document carries over.
                    rd.Close();
                    rd.Dispose();
                }

                #endregion GOLD ARR

                #region SILVER ARR

                else if (btype == "GA5-B1" || btype == "GA5-B4") //FOR PRINTING SILVER
                {
                    // The silver receipt branch repeats the consignee lookup step for step. Any
                    // change to the consignee schema or address format has to be made in every
                    // branch that builds dtConsignee, or the templates will see different shapes.
                    string sqlCONS = "SELECT ConsCustCode FROM APOS_BillPrint where Bill_No=@Bill_No and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                    da = new SqlDataAdapter(sqlCONS, con);
                    da.SelectCommand.Parameters.AddWithValue("@Bill_No", currbillno);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dsCONS = new DataSet();
                    da.Fill(dsCONS, "APOS_BillPrint");
                    // As in the gold branch, dtConsignee is rebuilt only when the header row
                    // exists. Otherwise the field keeps its earlier table.
                    if (dsCONS.Tables["APOS_BillPrint"].Rows.Count > 0)
                    {
                        dtConsignee = new DataTable();
                        DataRow sr = null;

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

                        // Reset before appending, because consigneeoutput accumulates with +=
                        // across the address lines below.
                        consigneeoutput = "";

                        string sqlConsignee = "SELECT Title,Cust_Name,Cust_Address,Cust_Locality,Cust_City,Cust_State,Cust_StateCode,Cust_Country,Cust_PinCode,Cust_MobileNo,Cust_EmailId,Cust_PANNo,Cust_AADHAR,Cust_TINNO,Cust_GRT,Cust_CT from APOS_Customer where Cust_Code=@Cust_Code";
                        da = new SqlDataAdapter(sqlConsignee, con);
                        da.SelectCommand.Parameters.AddWithValue("@Cust_Code", dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString());
                        dsConsignee = new DataSet();
                        da.Fill(dsConsignee, "APOS_BillPrint");
                        // Zero customer rows leave the freshly built table empty, and it is still
                        // bound to the subreport.
                        if (dsConsignee.Tables["APOS_BillPrint"].Rows.Count > 0)
                        {
                            consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString()) ? "" : dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString().Trim();
                            consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString().Trim();
                            consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString().Trim();
                            consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString()) ? "\n" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString().Trim();
                            // Worked case with an empty state: address "Shop 4", city "CityA",
                            // empty state and code, country "CountryC", pin "123456" gives "Shop
                            // 4, CityA\n\n, CountryC - 123456". The state step and the state-code
                            // step each append their own break, leaving a blank line.
                            consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString()) ? "\n" : "- " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString().Trim() + "\n";
                            consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString().Trim();
                            consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString()) ? "" : " - " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString().Trim();

                            sr = dtConsignee.NewRow();
                            sr["Cust_Code"] = dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString();
                            sr["Title"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Title"].ToString();
                            sr["Cust_Name"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Name"].ToString();
                            sr["Cust_Address"] = consigneeoutput;
                            sr["Cust_City"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString();
                            sr["Cust_State"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString();
                            sr["Cust_StateCode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString();
                            sr["Cust_Country"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString();
                            sr["Cust_Pincode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Pincode"].ToString();
                            sr["Cust_MobileNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_MobileNo"].ToString();
                            sr["Cust_EmailId"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_EmailId"].ToString();
                            sr["Cust_PANNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PANNo"].ToString();
                            sr["Cust_AADHAR"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_AADHAR"].ToString();
                            sr["Cust_TINNO"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_TINNo"].ToString();

                            dtConsignee.Rows.Add(sr);
                        }
                    }

                    // The silver query adds the per-tender split (Cash, Credit_Card, Cust_Credit,
                    // Cheque, Transfer_Amt, Paid_Coupon, PAYTM, GPAY, PHONEPE, UPI), the Cashier,
                    // and RBillNo, CNBNo and CNAmt. It also adds the line-level TRDDISCAMT,
                    // PDISCAMT and COUDISCAMT. The customer's Point is aliased RPoint so it does
                    // not clash with APOS_BillPrint.Point. BarCode and Company_Code, which the
                    // gold query has, are absent.
                    string sql2 = "SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.IType, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage,APOS_Billing.CessPer,APOS_Billing.CessAmt, "
                        + "APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, "
                        + "APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, "
                        + "APOS_Billing.NonTax_Amt,APOS_BillPrint.Round_Value, "
                        + "APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Cashier,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Insurance,APOS_BillPrint.CNBNo,APOS_BillPrint.CNAmt,APOS_BillPrint.RBillNo,APOS_BillPrint.Remark,APOS_BillPrint.RCM,APOS_BillPrint.PrintQRBill,APOS_BillPrint.ConsActive,"
                        + "APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_SaleInfo.PrintImage,APOS_SaleInfo.SignImage,APOS_SaleInfo.PrintSignImage,APOS_SaleInfo.SignImage,APOS_SaleInfo.PrintSignImage,APOS_SaleInfo.PrintPaymentQR,APOS_SaleInfo.PrintTaxInfo,"
                        + "APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_PANNO,APOS_Customer.Cust_PMBNo,APOS_Customer.Cust_AADHAR,APOS_Customer.Point as RPoint,APOS_Customer.Cust_GRT,APOS_Customer.Cust_CT,"
                        + "APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.Point,APOS_BillPrint.Point_Type,APOS_BillPrint.Point_Discount,APOS_BillPrint.Cash,APOS_BillPrint.Credit_Card,APOS_BillPrint.Cust_Credit,APOS_BillPrint.Cheque,APOS_BillPrint.Transfer_Amt,APOS_BillPrint.Paid_Coupon,APOS_BillPrint.Loyality_Card,APOS_BillPrint.Offer,APOS_BillPrint.PAYTM,APOS_BillPrint.GPAY,APOS_BillPrint.PHONEPE,APOS_BillPrint.UPI,APOS_BillPrint.CouCode,APOS_BillPrint.CouAmt,"
                        + "APOS_Billing.TRDDISCAMT,APOS_Billing.PDISCAMT,APOS_Billing.COUDISCAMT,APOS_BillPrint.OLDPOINT,APOS_BillPrint.PaymentDue,APOS_BillPrint.PaymentDueDate,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType,APOS_BillPrint.BuyerOrderNo,APOS_BillPrint.BuyerOrderDate "
                        + "FROM APOS_Billing "
                        + "INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm "
                        + "INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm "
                        + "INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm "
                        + "Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm "
                        + "Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code  "
                        + "where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))";
                    // Same bill key and parameter names as the consignee lookup, so both queries
                    // read the same bill.
                    da = new SqlDataAdapter(sql2, con);
                    da.SelectCommand.Parameters.AddWithValue("@Bill_No", currbillno);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    dt = new DataTable();
                    // dt is replaced here too, so within one click only this branch's rows are
                    // ever bound.
                    da.Fill(dt);

                    rd = new ReportDocument();
                    rd.Load(reportpath + btype + ".rpt");
                    // This template also expects exactly one consignee subreport, at index 0.
                    rd.Subreports[0].SetDataSource(dtConsignee);
                    rd.SetDataSource(dt);
                    // Same QR choice as the gold branch. It depends only on currbillno, pcode,
                    // session and the path settings, never on a value read by the queries.
                    rd.SetParameterValue("PQRPATH", File.Exists((qronnetworkpath.Equals("N") ? path : networkpath) + pcode + "-" + Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-" + session + "PQR.jpg") && showdefqr.Equals("N") ? (qronnetworkpath.Equals("N") ? path : networkpath) + pcode + "-" + Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-" + session + "PQR.jpg" : reportpath + "DEFBANKPQR.jpg");
                    // The silver template receives the firm value under two names, Firm and
                    // CMPNAME. Both must be defined in the .rpt, or the call fails and the message
                    // box reports it.
                    rd.SetParameterValue("Firm", firm);
                    rd.SetParameterValue("CSNAME", comsname);
                    rd.SetParameterValue("CMPNAME", firm);
                    rd.SetParameterValue("SNO", sno);
                    rd.SetParameterValue("BILLCOPY", typeb);
                    rd.PrintOptions.PrinterName = printernm;
                    // Printed like the gold receipt: one collated copy of all pages to printernm.
                    rd.PrintToPrinter(1, true, 0, 0);
                    rd.Close();
                    rd.Dispose();
                }

                #endregion SILVER ARR

                #region TRADING ARR

                else if (btype == "GT3-B7") //FOR PRINTING TRADING
                {
                    // The trading receipt branch also does the consignee lookup, even though its
                    // main query takes the buyer from APOS_CustBill. The consignee subreport and
                    // the bill's own name and address therefore come from different tables.
                    string sqlCONS = "SELECT ConsCustCode FROM APOS_BillPrint where Bill_No=@Bill_No and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                    da = new SqlDataAdapter(sqlCONS, con);
                    da.SelectCommand.Parameters.AddWithValue("@Bill_No", currbillno);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dsCONS = new DataSet();
                    da.Fill(dsCONS, "APOS_BillPrint");
                    // Again, when no header row is found, dtConsignee is left as it was.
                    if (dsCONS.Tables["APOS_BillPrint"].Rows.Count > 0)
                    {
                        dtConsignee = new DataTable();
                        DataRow sr = null;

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

                        string sqlConsignee = "SELECT Title,Cust_Name,Cust_Address,Cust_Locality,Cust_City,Cust_State,Cust_StateCode,Cust_Country,Cust_PinCode,Cust_MobileNo,Cust_EmailId,Cust_PANNo,Cust_AADHAR,Cust_TINNO,Cust_GRT,Cust_CT from APOS_Customer where Cust_Code=@Cust_Code";
                        da = new SqlDataAdapter(sqlConsignee, con);
                        da.SelectCommand.Parameters.AddWithValue("@Cust_Code", dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString());
                        dsConsignee = new DataSet();
                        da.Fill(dsConsignee, "APOS_BillPrint");
                        // A missing customer again leaves an empty but fully typed table for the
                        // subreport.
                        if (dsConsignee.Tables["APOS_BillPrint"].Rows.Count > 0)
                        {
                            consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString()) ? "" : dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString().Trim();
                            consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString().Trim();
                            consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString().Trim();
                            consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString()) ? "\n" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString().Trim();
                            // As in every branch, the state-code step is the only one that ends
                            // its part with a line break when it has a value.
                            consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString()) ? "\n" : "- " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString().Trim() + "\n";
                            consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString().Trim();
                            consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString()) ? "" : " - " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString().Trim();

                            sr = dtConsignee.NewRow();
                            sr["Cust_Code"] = dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString();
                            sr["Title"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Title"].ToString();
                            sr["Cust_Name"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Name"].ToString();
                            sr["Cust_Address"] = consigneeoutput;
                            sr["Cust_City"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString();
                            sr["Cust_State"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString();
                            sr["Cust_StateCode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString();
                            sr["Cust_Country"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString();
                            sr["Cust_Pincode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Pincode"].ToString();
                            sr["Cust_MobileNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_MobileNo"].ToString();
                            sr["Cust_EmailId"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_EmailId"].ToString();
                            sr["Cust_PANNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PANNo"].ToString();
                            sr["Cust_AADHAR"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_AADHAR"].ToString();
                            sr["Cust_TINNO"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_TINNo"].ToString();

                            dtConsignee.Rows.Add(sr);
                        }
                    }

                    //-- End Of Consignee
                    string sql3 = "SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_PurchaseMaster.Item_PrintName, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage, "
                        + "APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage,APOS_Billing.CessPer,APOS_Billing.CessAmt, "
                        + "APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, "
                        + "APOS_Billing.NonTax_Amt,APOS_BillPrint.Round_Value,APOS_Billing.VT,APOS_Billing.VT_Value,APOS_Billing.ST,APOS_Billing.ST_Value, "
                        + "APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,"
                        + "APOS_SaleInfo.Company_Code,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.PrintImage,APOS_SaleInfo.SignImage,APOS_SaleInfo.PrintSignImage,APOS_SaleInfo.PrintPaymentQR,APOS_SaleInfo.PrintTaxInfo,"
                        + "APOS_CustBill.Cust_Name,APOS_CustBill.Address,APOS_CustBill.Mobile_No,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.Remark,APOS_BillPrint.RCM,APOS_BillPrint.PrintQRBill,APOS_BillPrint.ConsActive, "
                        + "APOS_BillPrint.PaymentDue,APOS_BillPrint.PaymentDueDate,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType,APOS_BillPrint.BuyerOrderNo,APOS_BillPrint.BuyerOrderDate "
                        + "FROM APOS_Billing "
                        + "INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm "
                        + "INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm "
                        + "INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm "
                        + "Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm "
                        + "Inner Join APOS_CustBill on APOS_Billing.Bill_No=APOS_CustBill.Bill_No and APOS_Billing.POS_Code=APOS_CustBill.POS_Code and APOS_Billing.Session=APOS_CustBill.Session "
                        + "where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))";
                    // The trading receipt query reads the buyer's Cust_Name, Address and Mobile_No
                    // from APOS_CustBill instead of joining APOS_Customer. APOS_CustBill is
                    // matched on Bill_No, POS_Code and Session, without Firm, so a bill with no
                    // APOS_CustBill row yields no lines at all. The query omits HSN, IType, the
                    // tender split and Point, Point_Type and Point_Discount. It lists VT, ST and
                    // their values after Round_Value.
                    da = new SqlDataAdapter(sql3, con);
                    da.SelectCommand.Parameters.AddWithValue("@Bill_No", currbillno);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    dt = new DataTable();
                    da.Fill(dt);
                    rd = new ReportDocument();
                    rd.Load(reportpath + btype + ".rpt");
                    // One subreport, fed the consignee table, as in the gold and silver receipts.
                    rd.Subreports[0].SetDataSource(dtConsignee);
                    rd.SetDataSource(dt);
                    rd.SetParameterValue("PQRPATH", File.Exists((qronnetworkpath.Equals("N") ? path : networkpath) + pcode + "-" + Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-" + session + "PQR.jpg") && showdefqr.Equals("N") ? (qronnetworkpath.Equals("N") ? path : networkpath) + pcode + "-" + Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-" + session + "PQR.jpg" : reportpath + "DEFBANKPQR.jpg");
                    // This template takes the firm value as "Header". The invoice branches below
                    // pass cmpname under that same name.
                    rd.SetParameterValue("Header", firm);
                    rd.SetParameterValue("CSNAME", comsname);
                    rd.SetParameterValue("SNO", sno);
                    rd.SetParameterValue("BILLCOPY", typeb);
                    rd.PrintOptions.PrinterName = printernm;
                    // One collated copy of all pages.
                    rd.PrintToPrinter(1, true, 0, 0);
                    rd.Close();
                    rd.Dispose();
                }

                #endregion TRADING ARR

                #region GOLD INVOICE

                else if (btype == "GA4-B2" || btype == "GA4-B9" || btype == "GA4-B10") //PRINTING FOR GOLD invoice
                {
                    // The gold invoice branch builds the consignee table the same way, but its
                    // template binds it to the second subreport rather than the first.
                    string sqlCONS = "SELECT ConsCustCode FROM APOS_BillPrint where Bill_No=@Bill_No and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                    da = new SqlDataAdapter(sqlCONS, con);
                    da.SelectCommand.Parameters.AddWithValue("@Bill_No", currbillno);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dsCONS = new DataSet();
                    da.Fill(dsCONS, "APOS_BillPrint");
                    // dtConsignee is rebuilt only when the header row is found.
                    if (dsCONS.Tables["APOS_BillPrint"].Rows.Count > 0)
                    {
                        dtConsignee = new DataTable();
                        DataRow sr = null;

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

                        string sqlConsignee = "SELECT Title,Cust_Name,Cust_Address,Cust_Locality,Cust_City,Cust_State,Cust_StateCode,Cust_Country,Cust_PinCode,Cust_MobileNo,Cust_EmailId,Cust_PANNo,Cust_AADHAR,Cust_TINNO,Cust_GRT,Cust_CT from APOS_Customer where Cust_Code=@Cust_Code";
                        da = new SqlDataAdapter(sqlConsignee, con);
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

                            sr = dtConsignee.NewRow();
                            sr["Cust_Code"] = dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString();
                            sr["Title"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Title"].ToString();
                            sr["Cust_Name"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Name"].ToString();
                            sr["Cust_Address"] = consigneeoutput;
                            sr["Cust_City"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString();
                            sr["Cust_State"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString();
                            sr["Cust_StateCode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString();
                            sr["Cust_Country"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString();
                            sr["Cust_Pincode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Pincode"].ToString();
                            sr["Cust_MobileNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_MobileNo"].ToString();
                            sr["Cust_EmailId"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_EmailId"].ToString();
                            sr["Cust_PANNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PANNo"].ToString();
                            sr["Cust_AADHAR"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_AADHAR"].ToString();
                            sr["Cust_TINNO"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_TINNo"].ToString();

                            dtConsignee.Rows.Add(sr);
                        }
                    }
                    // The invoice query selects much the same columns as the silver receipt query:
                    // the tender split, the Point columns with the RPoint alias, and the
                    // TRDDISCAMT, PDISCAMT and COUDISCAMT line amounts. SignImage and
                    // PrintSignImage appear once each, so no numbered duplicate columns come back.
                    string sql1 = "SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.IType, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage,APOS_Billing.CessPer,APOS_Billing.CessAmt, "
                        + "APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, "
                        + "APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, "
                        + "APOS_Billing.NonTax_Amt,APOS_BillPrint.Round_Value, "
                        + "APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Cashier,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Insurance,APOS_BillPrint.CNBNo,APOS_BillPrint.CNAmt,APOS_BillPrint.RBillNo,APOS_BillPrint.Remark,APOS_BillPrint.RCM,APOS_BillPrint.PrintQRBill,APOS_BillPrint.ConsActive,"
                        + "APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_SaleInfo.PrintImage,APOS_SaleInfo.SignImage,APOS_SaleInfo.PrintSignImage,APOS_SaleInfo.PrintPaymentQR,APOS_SaleInfo.PrintTaxInfo,"
                        + "APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_PANNO,APOS_Customer.Cust_AADHAR,APOS_Customer.Cust_PMBNo,APOS_Customer.Point as RPoint,APOS_Customer.Cust_GRT,APOS_Customer.Cust_CT,"
                        + "APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.Point,APOS_BillPrint.Point_Type,APOS_BillPrint.Point_Discount,APOS_BillPrint.Cash,APOS_BillPrint.Credit_Card,APOS_BillPrint.Cust_Credit,APOS_BillPrint.Cheque,APOS_BillPrint.Transfer_Amt,APOS_BillPrint.Paid_Coupon,APOS_BillPrint.Loyality_Card,APOS_BillPrint.Offer,APOS_BillPrint.PAYTM,APOS_BillPrint.GPAY,APOS_BillPrint.PHONEPE,APOS_BillPrint.UPI,APOS_BillPrint.CouCode,APOS_BillPrint.CouAmt,"
                        + "APOS_Billing.TRDDISCAMT,APOS_Billing.PDISCAMT,APOS_Billing.COUDISCAMT,APOS_BillPrint.OLDPOINT,APOS_BillPrint.PaymentDue,APOS_BillPrint.PaymentDueDate,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType,APOS_BillPrint.BuyerOrderNo,APOS_BillPrint.BuyerOrderDate "
                        + "FROM APOS_Billing "
                        + "INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm "
                        + "INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm "
                        + "INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm "
                        + "Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm "
                        + "Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code  "
                        + "where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))";
                    da = new SqlDataAdapter(sql1, con);
                    da.SelectCommand.Parameters.AddWithValue("@Bill_No", currbillno);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    dt = new DataTable();
                    // ds1 is a second container for the same result, because this template's first
                    // subreport is bound to its own copy of the line data.
                    DataSet ds1 = new DataSet();
                    // Fill(dt) and Fill(ds1) each run the query, so the database is read twice.
                    // Both use the same SQL and parameters, so both tables hold the same rows
                    // unless the bill changes between the two reads.
                    da.Fill(dt);
                    // Filling a DataSet without a table name creates one table, reached below as
                    // ds1.Tables[0].
                    da.Fill(ds1);

                    rd = new ReportDocument();
                    rd.Load(reportpath + btype + ".rpt");
                    // Subreport order matters here: index 0 takes the line data and index 1 the
                    // consignee table. The receipt templates instead have a single consignee
                    // subreport at index 0.
                    rd.Subreports[0].SetDataSource(ds1.Tables[0]);
                    rd.Subreports[1].SetDataSource(dtConsignee);
                    rd.SetDataSource(dt);
                    // The QR rule is the same for every btype, so any new template has to define a
                    // PQRPATH parameter.
                    rd.SetParameterValue("PQRPATH", File.Exists((qronnetworkpath.Equals("N") ? path : networkpath) + pcode + "-" + Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-" + session + "PQR.jpg") && showdefqr.Equals("N") ? (qronnetworkpath.Equals("N") ? path : networkpath) + pcode + "-" + Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-" + session + "PQR.jpg" : reportpath + "DEFBANKPQR.jpg");
                    // Invoice templates get cmpname as "Header", a different form field from the
                    // firm value the receipt branches pass.
                    rd.SetParameterValue("Header", cmpname);
                    rd.SetParameterValue("CSNAME", comsname);
                    rd.SetParameterValue("SNO", sno);
                    rd.SetParameterValue("BILLCOPY", typeb);
                    rd.PrintOptions.PrinterName = printernm;
                    // The collated flag is false here. With a single copy, collation has no effect
                    // on page order.
                    rd.PrintToPrinter(1, false, 0, 0);
                    rd.Close();
                    rd.Dispose();
                }

                #endregion GOLD INVOICE

                #region TRADING INVOICE

                else if (btype == "GT3-B13" || btype == "GT3-B14" || btype == "GT3-B18" || btype == "GT3-B19" || btype == "GT3-B20" || btype == "GT3-B21" || btype == "GT3-B22" || btype == "GT3-B23" || btype == "GT3-TKHG")

                {
                    // This branch serves the nine template names listed in its condition. Each
                    // must exist as reportpath + name + ".rpt" and contain the two subreports
                    // bound below.
                    string sqlCONS = "SELECT ConsCustCode FROM APOS_BillPrint where Bill_No=@Bill_No and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                    da = new SqlDataAdapter(sqlCONS, con);
                    da.SelectCommand.Parameters.AddWithValue("@Bill_No", currbillno);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dsCONS = new DataSet();
                    da.Fill(dsCONS, "APOS_BillPrint");
                    if (dsCONS.Tables["APOS_BillPrint"].Rows.Count > 0)
                    {
                        dtConsignee = new DataTable();
                        DataRow sr = null;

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

                        string sqlConsignee = "SELECT Title,Cust_Name,Cust_Address,Cust_Locality,Cust_City,Cust_State,Cust_StateCode,Cust_Country,Cust_PinCode,Cust_MobileNo,Cust_EmailId,Cust_PANNo,Cust_AADHAR,Cust_TINNO,Cust_GRT,Cust_CT from APOS_Customer where Cust_Code=@Cust_Code";
                        da = new SqlDataAdapter(sqlConsignee, con);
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

                            sr = dtConsignee.NewRow();
                            sr["Cust_Code"] = dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString();
                            sr["Title"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Title"].ToString();
                            sr["Cust_Name"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Name"].ToString();
                            sr["Cust_Address"] = consigneeoutput;
                            sr["Cust_City"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString();
                            sr["Cust_State"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString();
                            sr["Cust_StateCode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString();
                            sr["Cust_Country"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString();
                            sr["Cust_Pincode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Pincode"].ToString();
                            sr["Cust_MobileNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_MobileNo"].ToString();
                            sr["Cust_EmailId"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_EmailId"].ToString();
                            sr["Cust_PANNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PANNo"].ToString();
                            sr["Cust_AADHAR"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_AADHAR"].ToString();
                            sr["Cust_TINNO"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_TINNo"].ToString();

                            dtConsignee.Rows.Add(sr);
                        }
                    }

                    // The select list, joins and ordering are the same as in the gold invoice
                    // query, so these templates receive identically shaped tables.
                    string sql3 = "SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.IType, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage,APOS_Billing.CessPer,APOS_Billing.CessAmt, "
                        + "APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, "
                        + "APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, "
                        + "APOS_Billing.NonTax_Amt,APOS_BillPrint.Round_Value, "
                        + "APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Cashier,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Insurance,APOS_BillPrint.CNBNo,APOS_BillPrint.CNAmt,APOS_BillPrint.RBillNo,APOS_BillPrint.Remark,APOS_BillPrint.RCM,APOS_BillPrint.PrintQRBill,APOS_BillPrint.ConsActive,"
                        + "APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_SaleInfo.PrintImage,APOS_SaleInfo.SignImage,APOS_SaleInfo.PrintSignImage,APOS_SaleInfo.PrintPaymentQR,APOS_SaleInfo.PrintTaxInfo,"
                        + "APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_PANNO,APOS_Customer.Cust_AADHAR,APOS_Customer.Cust_PMBNo,APOS_Customer.Point as RPoint,APOS_Customer.Cust_GRT,APOS_Customer.Cust_CT,"
                        + "APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.Point,APOS_BillPrint.Point_Type,APOS_BillPrint.Point_Discount,APOS_BillPrint.Cash,APOS_BillPrint.Credit_Card,APOS_BillPrint.Cust_Credit,APOS_BillPrint.Cheque,APOS_BillPrint.Transfer_Amt,APOS_BillPrint.Paid_Coupon,APOS_BillPrint.Loyality_Card,APOS_BillPrint.Offer,APOS_BillPrint.PAYTM,APOS_BillPrint.GPAY,APOS_BillPrint.PHONEPE,APOS_BillPrint.UPI,APOS_BillPrint.CouCode,APOS_BillPrint.CouAmt,"
                        + "APOS_Billing.TRDDISCAMT,APOS_Billing.PDISCAMT,APOS_Billing.COUDISCAMT,APOS_BillPrint.OLDPOINT,APOS_BillPrint.PaymentDue,APOS_BillPrint.PaymentDueDate,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType,APOS_BillPrint.BuyerOrderNo,APOS_BillPrint.BuyerOrderDate "
                        + "FROM APOS_Billing "
                        + "INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm "
                        + "INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm "
                        + "INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm "
                        + "Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm "
                        + "Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))";
                    da = new SqlDataAdapter(sql3, con);
                    da.SelectCommand.Parameters.AddWithValue("@Bill_No", currbillno);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    dt = new DataTable();
                    // As in the gold invoice, ds1 is filled with a second copy of the rows for
                    // subreport 0.
                    DataSet ds1 = new DataSet();
                    da.Fill(dt);
                    da.Fill(ds1);

                    rd = new ReportDocument();
                    rd.Load(reportpath + btype + ".rpt");
                    rd.Subreports[0].SetDataSource(ds1.Tables[0]);
                    // Consignee data goes to the second subreport in these templates.
                    rd.Subreports[1].SetDataSource(dtConsignee);
                    rd.SetDataSource(dt);
                    rd.SetParameterValue("PQRPATH", File.Exists((qronnetworkpath.Equals("N") ? path : networkpath) + pcode + "-" + Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-" + session + "PQR.jpg") && showdefqr.Equals("N") ? (qronnetworkpath.Equals("N") ? path : networkpath) + pcode + "-" + Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-" + session + "PQR.jpg" : reportpath + "DEFBANKPQR.jpg");
                    rd.SetParameterValue("Header", cmpname);
                    rd.SetParameterValue("CSNAME", comsname);
                    rd.SetParameterValue("SNO", sno);
                    rd.SetParameterValue("BILLCOPY", typeb);
                    rd.PrintOptions.PrinterName = printernm;
                    // One uncollated copy of all pages.
                    rd.PrintToPrinter(1, false, 0, 0);
                    rd.Close();
                    rd.Dispose();
                }

                #endregion TRADING INVOICE

                #region REFUND

                else if (btype == "GT3-B16") //For Refund
                {
                    // rbillno starts empty and is set from the current bill's RBillNo. The refund
                    // branch builds no consignee table and does not touch dtConsignee.
                    string rbillno = "";
                    // Reads the current bill's lines with header and customer data. It includes
                    // Cust_Identifier, which only this query selects, and RBillNo, whose value
                    // decides which bill the second query reads.
                    string sql2 = "SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.IType, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage, "
                        + "APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, "
                        + "APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, "
                        + "APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.Round_Value, "
                        + "APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Cashier,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Insurance,APOS_BillPrint.CNBNo,APOS_BillPrint.CNAmt,APOS_BillPrint.RBillNo,APOS_BillPrint.Remark,APOS_BillPrint.RCM,APOS_BillPrint.PrintQRBill,APOS_BillPrint.ConsActive,"
                        + "APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_SaleInfo.PrintImage,APOS_SaleInfo.SignImage,APOS_SaleInfo.PrintSignImage,APOS_SaleInfo.PrintPaymentQR,APOS_SaleInfo.PrintTaxInfo,"
                        + "APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_Identifier,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_PANNO,APOS_Customer.Cust_AADHAR,APOS_Customer.Cust_PMBNo,APOS_Customer.Point as RPoint,APOS_Customer.Cust_GRT,APOS_Customer.Cust_CT,"
                        + "APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.Point,APOS_BillPrint.Point_Type,APOS_BillPrint.Point_Discount,APOS_BillPrint.Cash,APOS_BillPrint.Credit_Card,APOS_BillPrint.Cust_Credit,APOS_BillPrint.Cheque,APOS_BillPrint.Transfer_Amt,APOS_BillPrint.Paid_Coupon,APOS_BillPrint.Loyality_Card,APOS_BillPrint.Offer,APOS_BillPrint.PAYTM,APOS_BillPrint.GPAY,APOS_BillPrint.PHONEPE,APOS_BillPrint.UPI,APOS_BillPrint.CouCode,APOS_BillPrint.CouAmt,"
                        + "APOS_Billing.TRDDISCAMT,APOS_Billing.PDISCAMT,APOS_Billing.COUDISCAMT,APOS_BillPrint.OLDPOINT,APOS_BillPrint.PaymentDue,APOS_BillPrint.PaymentDueDate,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType,APOS_BillPrint.BuyerOrderNo,APOS_BillPrint.BuyerOrderDate "
                        + "FROM APOS_Billing "
                        + "INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm "
                        + "INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm "
                        + "INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm "
                        + "Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm "
                        + "Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code "
                        + "where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))";
                    // This first query is bound to currbillno, like the other branches.
                    da = new SqlDataAdapter(sql2, con);
                    da.SelectCommand.Parameters.AddWithValue("@Bill_No", currbillno);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    dt = new DataTable();
                    // dt feeds the main report body.
                    da.Fill(dt);

                    DataSet ds = new DataSet();
                    // A second Fill re-runs the query into a DataSet. That copy feeds subreport 0
                    // and supplies the RBillNo value.
                    da.Fill(ds);
                    // RBillNo is taken from the first line row; every row carries the same header
                    // value through the APOS_BillPrint join. With no rows, Rows[0] throws
                    // IndexOutOfRangeException, which the general catch shows. A DBNull RBillNo
                    // becomes "".
                    rbillno = ds.Tables[0].Rows[0]["RBillNo"].ToString();

                    // The referenced bill is read with Sett_Type 'Refund' both in the join and in
                    // the filter, so only header and line rows whose Sett_Type is exactly 'Refund'
                    // return. APOS_SaleInfo is not joined, so no company or image columns come
                    // back. The select includes APOS_BillPrint.RBillNo.
                    string sql3 = "SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_BillPrint.RBillNo,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.IType, APOS_PurchaseMaster.UOM,APOS_Billing.Discount_Percentage, "
                        + "APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, "
                        + "APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, "
                        + "APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.Round_Value, "
                        + "APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Cashier,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Insurance,APOS_BillPrint.CNBNo,APOS_BillPrint.CNAmt,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.Point,APOS_BillPrint.Point_Type,APOS_BillPrint.Point_Discount,APOS_BillPrint.Cash,APOS_BillPrint.Credit_Card,APOS_BillPrint.Cust_Credit,APOS_BillPrint.Cheque,APOS_BillPrint.Transfer_Amt,APOS_BillPrint.Paid_Coupon,APOS_BillPrint.Loyality_Card,APOS_BillPrint.Offer,APOS_BillPrint.PAYTM,APOS_BillPrint.Remark,APOS_BillPrint.RCM "
                        + "FROM APOS_Billing "
                        + "INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code  and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm "
                        + "INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.Sett_Type=APOS_BillPrint.Sett_Type and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm "
                        + "Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm "
                        + "Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code  "
                        + "where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.Sett_Type='Refund' and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))";
                    da = new SqlDataAdapter(sql3, con);
                    // @Bill_No takes rbillno, so this query reads the referenced bill within the
                    // same POS_Code, firm and session. A referenced bill in another session is not
                    // found, and subreport 1 then gets an empty table.
                    da.SelectCommand.Parameters.AddWithValue("@Bill_No", rbillno);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    // rds holds the referenced bill in its single default table.
                    DataSet rds = new DataSet();
                    da.Fill(rds);

                    rd = new ReportDocument();
                    rd.Load(reportpath + btype + ".rpt");
                    // Subreport 0 shows the current bill again from ds, and subreport 1 shows the
                    // referenced bill from rds.
                    rd.Subreports[0].SetDataSource(ds.Tables[0]);
                    rd.Subreports[1].SetDataSource(rds.Tables[0]);
                    rd.SetDataSource(dt);
                    // The QR image is still chosen from currbillno, not from rbillno.
                    rd.SetParameterValue("PQRPATH", File.Exists((qronnetworkpath.Equals("N") ? path : networkpath) + pcode + "-" + Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-" + session + "PQR.jpg") && showdefqr.Equals("N") ? (qronnetworkpath.Equals("N") ? path : networkpath) + pcode + "-" + Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-" + session + "PQR.jpg" : reportpath + "DEFBANKPQR.jpg");
                    rd.SetParameterValue("Header", cmpname);
                    rd.SetParameterValue("CSNAME", comsname);
                    rd.SetParameterValue("SNO", sno);
                    // RBILLNO passes the referenced bill number to the template as a parameter, so
                    // the number can print even when rds comes back empty.
                    rd.SetParameterValue("RBILLNO", rbillno);
                    rd.SetParameterValue("BILLCOPY", typeb);
                    rd.PrintOptions.PrinterName = printernm;
                    // One collated copy of all pages.
                    rd.PrintToPrinter(1, true, 0, 0);
                    rd.Close();
                    rd.Dispose();
                }

                #endregion REFUND

                #region SILVER INVOICE INDIVIDUAL ARR

                else if (btype == "GA4-B3" || btype == "GA5-B5")
                {
                    //FOR CUSTOMER ADDRESS
                    string sqlCONS = "SELECT ConsCustCode FROM APOS_BillPrint where Bill_No=@Bill_No and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                    // This branch is shared by a GA4 and a GA5 template name. It builds
                    // dtConsignee exactly as the receipts do, then binds it to the second
                    // subreport.
                    da = new SqlDataAdapter(sqlCONS, con);
                    da.SelectCommand.Parameters.AddWithValue("@Bill_No", currbillno);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dsCONS = new DataSet();
                    da.Fill(dsCONS, "APOS_BillPrint");
                    if (dsCONS.Tables["APOS_BillPrint"].Rows.Count > 0)
                    {
                        dtConsignee = new DataTable();
                        DataRow sr = null;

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
                        string sqlConsignee = "SELECT Title,Cust_Name,Cust_Address,Cust_Locality,Cust_City,Cust_State,Cust_StateCode,Cust_Country,Cust_PinCode,Cust_MobileNo,Cust_EmailId,Cust_PANNo,Cust_AADHAR,Cust_TINNO,Cust_GRT,Cust_CT from APOS_Customer where Cust_Code=@Cust_Code";
                        da = new SqlDataAdapter(sqlConsignee, con);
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

                            sr = dtConsignee.NewRow();
                            sr["Cust_Code"] = dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString();
                            sr["Title"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Title"].ToString();
                            sr["Cust_Name"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Name"].ToString();
                            sr["Cust_Address"] = consigneeoutput;
                            sr["Cust_City"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString();
                            sr["Cust_State"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString();
                            sr["Cust_StateCode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString();
                            sr["Cust_Country"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString();
                            sr["Cust_Pincode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Pincode"].ToString();
                            sr["Cust_MobileNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_MobileNo"].ToString();
                            sr["Cust_EmailId"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_EmailId"].ToString();
                            sr["Cust_PANNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PANNo"].ToString();
                            sr["Cust_AADHAR"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_AADHAR"].ToString();
                            sr["Cust_TINNO"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_TINNo"].ToString();

                            dtConsignee.Rows.Add(sr);
                        }
                    }
                    //END FOR CUSTOMER ADDRESS

                    string sql2 = "SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage,APOS_Billing.CessPer,APOS_Billing.CessAmt, "
                        + "APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, "
                        + "APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, "
                        + "APOS_Billing.NonTax_Amt,APOS_BillPrint.Round_Value, "
                        + "APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,"
                        + "APOS_SaleInfo.Company_Code,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_SaleInfo.PrintImage,APOS_SaleInfo.SignImage,APOS_SaleInfo.PrintSignImage,APOS_SaleInfo.PrintPaymentQR,APOS_SaleInfo.PrintTaxInfo,"
                        + "APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_PMBNo,APOS_Customer.Cust_GRT,APOS_Customer.Cust_CT,APOS_Customer.TCode,APOS_Customer.TName,APOS_Customer.Remark as CustRemark,APOS_Customer.MemJoinDate,APOS_Customer.MemValidity,APOS_Customer.Category,APOS_Customer.Programme,"
                        + "APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.Point,APOS_BillPrint.Point_Type,APOS_BillPrint.Point_Discount,APOS_BillPrint.Remark,APOS_BillPrint.RCM,APOS_BillPrint.PrintQRBill,APOS_BillPrint.ConsActive,APOS_BillPrint.BTCode,APOS_BillPrint.BTName,APOS_BillPrint.BCategory,APOS_BillPrint.BProgramme,APOS_BillPrint.BMemJoinDate,APOS_BillPrint.BMemValidity,APOS_BillPrint.BRemark,APOS_PurchaseMaster.Pair,APOS_PurchaseMaster.Carton,"
                        + "APOS_BillPrint.PaymentDue,APOS_BillPrint.PaymentDueDate,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType,APOS_BillPrint.BuyerOrderNo,APOS_BillPrint.BuyerOrderDate "
                        + "FROM APOS_Billing "
                        + "INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm "
                        + "INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm "
                        + "INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm "
                        + "Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm "
                        + "Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code  "
                        + "where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))";
                    // This query adds TCode, TName, Category, Programme, MemJoinDate and
                    // MemValidity from APOS_Customer, plus the bill's B-prefixed copies of them
                    // and Pair and Carton from APOS_PurchaseMaster. The customer's Remark is
                    // aliased CustRemark so it does not collide with APOS_BillPrint.Remark. Unlike
                    // the invoice queries, it has no tender split and no IType.
                    da = new SqlDataAdapter(sql2, con);
                    da.SelectCommand.Parameters.AddWithValue("@Bill_No", currbillno);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    dt = new DataTable();
                    DataSet ds1 = new DataSet();
                    // The query runs twice again: dt feeds the main body and ds1 feeds subreport
                    // 0.
                    da.Fill(dt);
                    da.Fill(ds1);

                    rd = new ReportDocument();
                    rd.Load(reportpath + btype + ".rpt");
                    // Line data goes to subreport 0 and the consignee to subreport 1, as in the
                    // invoice templates.
                    rd.Subreports[0].SetDataSource(ds1.Tables[0]);
                    rd.Subreports[1].SetDataSource(dtConsignee);
                    rd.SetDataSource(dt);
                    rd.SetParameterValue("PQRPATH", File.Exists((qronnetworkpath.Equals("N") ? path : networkpath) + pcode + "-" + Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-" + session + "PQR.jpg") && showdefqr.Equals("N") ? (qronnetworkpath.Equals("N") ? path : networkpath) + pcode + "-" + Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-" + session + "PQR.jpg" : reportpath + "DEFBANKPQR.jpg");
                    rd.SetParameterValue("Header", cmpname);
                    rd.SetParameterValue("CSNAME", comsname);
                    rd.SetParameterValue("SNO", sno);
                    rd.SetParameterValue("BILLCOPY", typeb);
                    rd.PrintOptions.PrinterName = printernm;
                    // One collated copy of all pages.
                    rd.PrintToPrinter(1, true, 0, 0);
                    rd.Close();
                    rd.Dispose();
                }

                #endregion SILVER INVOICE INDIVIDUAL ARR

                #region Others

                else
                {
                    // Fallback for any btype not matched above. It loads reportpath + btype +
                    // ".rpt" directly, so a new template name works here without changing the
                    // branch list. The template must expect one consignee subreport and the
                    // Header, CSNAME, SNO, BILLCOPY and PQRPATH parameters.
                    string sqlCONS = "SELECT ConsCustCode FROM APOS_BillPrint where Bill_No=@Bill_No and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                    da = new SqlDataAdapter(sqlCONS, con);
                    da.SelectCommand.Parameters.AddWithValue("@Bill_No", currbillno);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dsCONS = new DataSet();
                    da.Fill(dsCONS, "APOS_BillPrint");
                    if (dsCONS.Tables["APOS_BillPrint"].Rows.Count > 0)
                    {
                        dtConsignee = new DataTable();
                        DataRow sr = null;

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

                        string sqlConsignee = "SELECT Title,Cust_Name,Cust_Address,Cust_Locality,Cust_City,Cust_State,Cust_StateCode,Cust_Country,Cust_PinCode,Cust_MobileNo,Cust_EmailId,Cust_PANNo,Cust_AADHAR,Cust_TINNO,Cust_GRT,Cust_CT from APOS_Customer where Cust_Code=@Cust_Code";
                        da = new SqlDataAdapter(sqlConsignee, con);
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

                            sr = dtConsignee.NewRow();
                            sr["Cust_Code"] = dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString();
                            sr["Title"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Title"].ToString();
                            sr["Cust_Name"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Name"].ToString();
                            sr["Cust_Address"] = consigneeoutput;
                            sr["Cust_City"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString();
                            sr["Cust_State"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString();
                            sr["Cust_StateCode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString();
                            sr["Cust_Country"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString();
                            sr["Cust_Pincode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Pincode"].ToString();
                            sr["Cust_MobileNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_MobileNo"].ToString();
                            sr["Cust_EmailId"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_EmailId"].ToString();
                            sr["Cust_PANNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PANNo"].ToString();
                            sr["Cust_AADHAR"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_AADHAR"].ToString();
                            sr["Cust_TINNO"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_TINNo"].ToString();

                            dtConsignee.Rows.Add(sr);
                        }
                    }

                    // The fallback query selects the invoice-style columns, including the tender
                    // split, the Point columns and RPoint, with CessPer and CessAmt placed after
                    // NonTax_Amt.
                    string sql2 = "SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.IType, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage, "
                        + "APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, "
                        + "APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, "
                        + "APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.Round_Value, "
                        + "APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Cashier,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Insurance,APOS_BillPrint.CNBNo,APOS_BillPrint.CNAmt,APOS_BillPrint.RBillNo,APOS_BillPrint.Remark,APOS_BillPrint.RCM,APOS_BillPrint.PrintQRBill,APOS_BillPrint.ConsActive,"
                        + "APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_SaleInfo.PrintImage,APOS_SaleInfo.SignImage,APOS_SaleInfo.PrintSignImage,APOS_SaleInfo.PrintPaymentQR,APOS_SaleInfo.PrintTaxInfo,"
                        + "APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_PANNO,APOS_Customer.Cust_AADHAR,APOS_Customer.Cust_PMBNo,APOS_Customer.Point as RPoint,APOS_Customer.Cust_GRT,APOS_Customer.Cust_CT,"
                        + "APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.Point,APOS_BillPrint.Point_Type,APOS_BillPrint.Point_Discount,APOS_BillPrint.Cash,APOS_BillPrint.Credit_Card,APOS_BillPrint.Cust_Credit,APOS_BillPrint.Cheque,APOS_BillPrint.Transfer_Amt,APOS_BillPrint.Paid_Coupon,APOS_BillPrint.Loyality_Card,APOS_BillPrint.Offer,APOS_BillPrint.PAYTM,APOS_BillPrint.GPAY,APOS_BillPrint.PHONEPE,APOS_BillPrint.UPI,APOS_BillPrint.CouCode,APOS_BillPrint.CouAmt,"
                        + "APOS_Billing.TRDDISCAMT,APOS_Billing.PDISCAMT,APOS_Billing.COUDISCAMT,APOS_BillPrint.OLDPOINT,APOS_BillPrint.PaymentDue,APOS_BillPrint.PaymentDueDate,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType,APOS_BillPrint.BuyerOrderNo,APOS_BillPrint.BuyerOrderDate "
                        + "FROM APOS_Billing "
                        + "INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm "
                        + "INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm "
                        + "INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm "
                        + "Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm "
                        + "Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code  "
                        + "where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))";
                    da = new SqlDataAdapter(sql2, con);
                    da.SelectCommand.Parameters.AddWithValue("@Bill_No", currbillno);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    dt = new DataTable();
                    da.Fill(dt);

                    rd = new ReportDocument();
                    rd.Load(reportpath + btype + ".rpt");
                    // A single consignee subreport at index 0, as in the receipt templates.
                    rd.Subreports[0].SetDataSource(dtConsignee);
                    rd.SetDataSource(dt);
                    rd.SetParameterValue("PQRPATH", File.Exists((qronnetworkpath.Equals("N") ? path : networkpath) + pcode + "-" + Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-" + session + "PQR.jpg") && showdefqr.Equals("N") ? (qronnetworkpath.Equals("N") ? path : networkpath) + pcode + "-" + Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-" + session + "PQR.jpg" : reportpath + "DEFBANKPQR.jpg");
                    // Header receives cmpname, matching the invoice branches rather than the
                    // receipts.
                    rd.SetParameterValue("Header", cmpname);
                    rd.SetParameterValue("CSNAME", comsname);
                    rd.SetParameterValue("SNO", sno);
                    rd.SetParameterValue("BILLCOPY", typeb);
                    rd.PrintOptions.PrinterName = printernm;
                    // One collated copy of all pages.
                    rd.PrintToPrinter(1, true, 0, 0);
                    rd.Close();
                    rd.Dispose();
                }

                #endregion Others
            }
            catch (SqlException es)
            {
                // SqlException is caught first. It covers database errors such as a failed
                // connection, an unknown column or the S_No cast failure. Only the message is
                // shown, and the method then returns normally.
                MessageBox.Show(es.Message.ToString());
            }
            catch (Exception es)
            {
                // Any other exception is shown the same way and is neither retried nor rethrown.
                // Examples are a missing .rpt file, an unknown report parameter, a subreport index
                // the template lacks, a null path or flag field, or a printer failure.
                MessageBox.Show(es.Message.ToString());
            }
            finally
            {
                // Always closes con, including when it was open before the click or when an
                // exception stopped a branch midway. Closing an already closed SqlConnection has
                // no effect.
                con.Close();
            }
        }
    }
}
