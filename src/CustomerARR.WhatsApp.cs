/*
 * Renders one saved bill to a PDF with a Crystal Reports layout chosen by btype, passes the file
 * path to Class.WHATSAPPAUTOMATION.SendCustomerArrBillSms, and then deletes the file.
 * btnWHATSAPP_Click picks a branch from btype. Every branch except GT3-B16 first reads the bill's
 * consignee code and turns that customer into a one-row table for a subreport, then runs a joined
 * line-item query keyed by bill number, POS code, firm and session. The loaded report receives
 * these tables plus parameters for the QR image path, names, sno and copy type. It is exported
 * under path with a name built from the bill number and the date in label14. All queries share the
 * form's single SqlConnection and the dt, dtConsignee, dsCONS, dsConsignee, da and rd fields,
 * which each click overwrites; any exception ends the run with a message box, and finally closes
 * the connection.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Data.SqlClient;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using System.Security.Cryptography;
using System.Management;
using System.Web;
using CrystalDecisions.Windows.Forms;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Content;
using System.Windows.Forms.DataVisualization.Charting;

namespace POS
{
    public partial class CustomerARR : Form
    {
        #region METHODS



        /// <summary>
        /// Button handler for the bill identified by currbillno, pcode, session and firm. Every
        /// branch follows the same order: load data, bind the report, set parameters, export, send,
        /// delete, close. The send step needs the exported file, so the export must stay ahead of
        /// it, and the delete must stay after it or the file would be gone before it is passed on.
        /// Nothing is returned. The only visible outcome of a failure is a message box from one of
        /// the catch blocks at the end.
        /// </summary>
        private void btnWHATSAPP_Click(object sender, EventArgs e)
        {
            // One try covers every branch. A failure in any query, in loading or exporting the
            // report, in parsing label14.Text as a date, or in the send call abandons the rest of
            // that branch where it happens. Control then moves to the catch blocks, and later
            // steps such as the delete and rd.Close are skipped for that run.
            try
            {

                // btype is compared with == against fixed layout codes, so the match is exact and
                // case-sensitive. The same value also names the .rpt file loaded later. A new
                // layout that needs a different query or subreport arrangement therefore needs its
                // own branch here. Any value not listed in a condition falls through to the final
                // else branch and its generic query.
                if (btype == "GA4-B1" || btype == "GA4-B11")
                {
                    // First query of the branch: reads the consignee customer code stored on the
                    // bill header row. Bill_No, POS_Code, Session and Firm together select the
                    // bill, and the line-item query further down reuses the same four keys.
                    String strsql = "SELECT ConsCustCode FROM APOS_BillPrint where Bill_No=@Bill_No and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                    // A fresh SqlDataAdapter replaces the field da before each query. The previous
                    // adapter and its parameter collection are dropped, so parameters never pile
                    // up across queries or across clicks.
                    da = new SqlDataAdapter(strsql, con);
                    // The four keys come straight from form fields. AddWithValue infers each SQL
                    // type from the .NET value it is given, so these fields must hold values that
                    // compare correctly with the bill columns.
                    da.SelectCommand.Parameters.AddWithValue("@Bill_No", currbillno);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dsCONS = new DataSet();
                    // Fill opens the shared connection if it is closed and closes it again
                    // afterwards, so no explicit Open is needed. The result lands in a table named
                    // APOS_BillPrint inside the new dsCONS, and the next line reads it by that
                    // name.
                    da.Fill(dsCONS, "APOS_BillPrint");
                    // When the bill header row is missing, nothing in this block runs and
                    // dtConsignee keeps whatever it held before. That is the column-less table
                    // from the field initialiser or a table built on an earlier click. That table
                    // is still handed to the consignee subreport below.
                    if (dsCONS.Tables["APOS_BillPrint"].Rows.Count > 0)
                    {
                        // A new table per run keeps the consignee row of an earlier bill out of
                        // this report. Its column names are what the consignee subreport binds to,
                        // so renaming or dropping one here needs the same change in every layout
                        // that shows this subreport.
                        dtConsignee = new DataTable();
                        // This local row hides the form field of the same name inside this block.
                        // It holds only the single consignee DataRow built below.
                        DataRow row = null;
                        dtConsignee.Columns.Add("Cust_Code", typeof(string));
                        dtConsignee.Columns.Add("Title", typeof(string));
                        dtConsignee.Columns.Add("Cust_Name", typeof(string));
                        dtConsignee.Columns.Add("Cust_Address", typeof(string));
                        // Cust_Locality is part of the schema, but no value is ever assigned to it
                        // below, so the column stays null in the row. Locality text reaches the
                        // report only inside the composed Cust_Address.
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
                        // Reset before appending, because consigneeoutput is a form field and the
                        // lines below build the address with +=. Without this reset, the address
                        // from a previous click would be prefixed to the new one.
                        consigneeoutput = "";
                        // Looks up the consignee in the customer master by the code just read.
                        // Cust_GRT and Cust_CT are selected but never copied into dtConsignee.
                        String sqlconsignee = "SELECT Title,Cust_Name,Cust_Address,Cust_Locality,Cust_City,Cust_State,Cust_StateCode,Cust_Country,Cust_PinCode,Cust_MobileNo,Cust_EmailId,Cust_PANNo,Cust_AADHAR,Cust_TINNO,Cust_GRT,Cust_CT from APOS_Customer where Cust_Code=@Cust_Code";
                        da = new SqlDataAdapter(sqlconsignee, con);
                        // Only the first header row is consulted. A null ConsCustCode becomes an
                        // empty string through DBNull.ToString before it is bound as the
                        // parameter.
                        da.SelectCommand.Parameters.AddWithValue("@Cust_Code", dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString());
                        dsConsignee = new DataSet();
                        // The customer result is filed under the table name APOS_BillPrint as
                        // well. Every read that follows addresses it by that name, so the name
                        // given here and the name used below must stay identical.
                        da.Fill(dsConsignee, "APOS_BillPrint");
                        // If no customer matches, dtConsignee keeps its columns but gets no row,
                        // and the consignee subreport receives an empty table.
                        if (dsConsignee.Tables["APOS_BillPrint"].Rows.Count > 0)
                        {
                            // Builds one display address from the customer parts. Each part is
                            // skipped when empty; a database null also counts as empty, since
                            // DBNull.ToString gives an empty string. A part made only of spaces
                            // passes the check and is trimmed to nothing, which leaves just its
                            // separator. The address comes first with no separator, then locality
                            // and city each follow a comma.
                            consigneeoutput += (String.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString()) == true ? "" : dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString().Trim());
                            consigneeoutput += (String.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString()) == true ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString().Trim());
                            consigneeoutput += (String.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString()) == true ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString().Trim());
                            // A missing state does not simply vanish: it ends the first address
                            // line with a newline. When the state is present, it is appended after
                            // a comma and the line stays open for the state code.
                            consigneeoutput += (String.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString()) == true ? "\n" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString().Trim());
                            // The state code closes the first line. If present, it adds a hyphen,
                            // the trimmed code and a newline; if absent, it adds only a newline.
                            // When both state and state code are empty, two newlines are written
                            // and the address holds a blank line. Example with address A, empty
                            // locality, city C, state S, code K, country N, pin P: 'A, C, S- K', a
                            // newline, then ', N - P'.
                            consigneeoutput += (String.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString()) == true ? "\n" : "- " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString().Trim() + "\n");
                            // The country starts the second line but is still prefixed with ', ',
                            // so that line begins with a comma whenever a country is present.
                            consigneeoutput += (String.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString()) == true ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString().Trim());
                            // The pin code follows ' - '. If the country is empty, the second line
                            // starts directly with ' - ' and the pin.
                            consigneeoutput += (String.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString()) == true ? "" : " - " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString().Trim());
                            // NewRow takes the dtConsignee schema. Values are set by column name,
                            // and the row only joins the table at Rows.Add below.
                            row = dtConsignee.NewRow();
                            // Cust_Code comes from the header lookup rather than the customer row,
                            // because the customer query does not select the code.
                            row["Cust_Code"] = dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString();
                            row["Title"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Title"].ToString();
                            row["Cust_Name"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Name"].ToString();
                            // The composed multi-line string goes into Cust_Address in place of
                            // the raw address column, so the subreport prints the whole address
                            // from this one field.
                            row["Cust_Address"] = consigneeoutput;
                            // City, state, state code, country and pin code are also stored
                            // separately and untrimmed, so a layout can still use them apart from
                            // the composed address.
                            row["Cust_City"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString();
                            row["Cust_State"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString();
                            row["Cust_StateCode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString();
                            row["Cust_Country"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString();
                            row["Cust_Pincode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString();
                            // Mobile, email and the identity numbers are copied as stored,
                            // untrimmed, with nulls turned into empty strings.
                            row["Cust_MobileNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_MobileNo"].ToString();
                            row["Cust_EmailId"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_EmailId"].ToString();
                            row["Cust_PANNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PANNo"].ToString();
                            row["Cust_AADHAR"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_AADHAR"].ToString();
                            // The source column is named here as Cust_TINNo, while the query
                            // selects Cust_TINNO. Column lookup by name on a DataRow falls back to
                            // a case-insensitive match, so this reads the selected column.
                            row["Cust_TINNO"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_TINNo"].ToString();
                            // At most one row is ever added, so the consignee subreport sees zero
                            // records or one.
                            dtConsignee.Rows.Add(row);
                        }
                    }

                    // Main data for the layout: one row per bill line, joined to item, bill
                    // header, outlet settings, item master and customer. All joins are inner, so a
                    // line with no match in any joined table drops out, for example an item
                    // missing from APOS_PurchaseMaster for that Location and Firm. The ORDER BY
                    // splits S_No at its first digit: the text before it sorts as text and the
                    // rest as an integer, so A9 comes before A10. Every S_No must contain a digit
                    // with only digits after it, or SQL Server raises an error.
                    sqlstring = "SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.BarCode, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Remark,APOS_BillPrint.RCM,APOS_BillPrint.RCM,APOS_BillPrint.PrintQRBill,APOS_BillPrint.ConsActive,APOS_SaleInfo.Company_Code,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_SaleInfo.PrintImage,APOS_SaleInfo.SignImage,APOS_SaleInfo.PrintSignImage,APOS_SaleInfo.PrintPaymentQR,APOS_SaleInfo.PrintTaxInfo,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_EmailId,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_AADHAR,APOS_Customer.Cust_PANNO,APOS_Customer.Cust_PMBNo,APOS_Customer.Cust_GRT,APOS_Customer.Cust_CT,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType,APOS_BillPrint.BuyerOrderNo,APOS_BillPrint.BuyerOrderDate FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code " +
                                " where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))";
                    da = new SqlDataAdapter(sqlstring, con);
                    // Named parameters bind by name, so their order here can differ from the
                    // header query without effect. The values must be the same four keys, or the
                    // lines would belong to a different bill from the consignee read above.
                    da.SelectCommand.Parameters.AddWithValue("@Bill_No", currbillno);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    // A new DataTable each time, since Fill into an existing keyless table adds
                    // rows to whatever an earlier click left there.
                    dt = new DataTable();
                    da.Fill(dt);


                    // rd is a form field. It is replaced on each click and closed at the end of
                    // the branch only when every step succeeds.
                    rd = new ReportDocument();
                    // The layout file is reportpath followed directly by btype and .rpt, here
                    // GA4-B1.rpt or GA4-B11.rpt. reportpath must therefore end with a directory
                    // separator, and each listed code needs its file there.
                    rd.Load(reportpath + btype + ".rpt");
                    // Subreport index 0 of these layouts is the consignee block. The index follows
                    // the order of subreports inside the .rpt, so it must stay in step with the
                    // layout file.
                    rd.Subreports[0].SetDataSource(dtConsignee);
                    // The main report is bound to the line rows. Header, outlet and customer
                    // columns repeat on every row because they come from the joined tables.
                    rd.SetDataSource(dt);
                    // Chooses the image path for PQRPATH. The folder is path when qronnetworkpath
                    // is N, otherwise networkpath. The file name is pcode, '-', GetReplaceValue of
                    // currbillno, '-', session and PQR.jpg. Because && binds tighter than ?:, the
                    // bill's file is used only if it exists and showdefqr is N; otherwise
                    // reportpath plus DEFBANKPQR.jpg is passed. Example: folder F, pcode P1,
                    // replaced bill R, session S gives F followed by P1-R-SPQR.jpg.
                    rd.SetParameterValue("PQRPATH", File.Exists(((qronnetworkpath.Equals("N") ? path : networkpath) + pcode + "-" + Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-" + session + "PQR.jpg")) && showdefqr.Equals("N") ? (qronnetworkpath.Equals("N") ? path : networkpath) + pcode + "-" + Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-" + session + "PQR.jpg" : reportpath + "DEFBANKPQR.jpg");
                    // These layouts take firm under the parameter name CMPNAME; other branches use
                    // other names. Each name passed must be a parameter defined in the .rpt being
                    // loaded.
                    rd.SetParameterValue("CMPNAME", firm);
                    // comsname and typeb start as empty strings from their field initialisers, so
                    // these parameters are never null unless something reassigns the fields.
                    rd.SetParameterValue("CSNAME", comsname);
                    rd.SetParameterValue("BILLCOPY", typeb);
                    // sno is passed unchanged as the SNO parameter.
                    rd.SetParameterValue("SNO", sno);
                    // Writes the PDF into path as R-Bill-<date>.pdf, where R is GetReplaceValue of
                    // currbillno. The date comes from parsing label14.Text with Convert.ToDateTime
                    // and formatting it as dd MMMM yyyy: two-digit day, full month name in the
                    // current culture, four-digit year, separated by spaces. Text that does not
                    // parse as a date throws FormatException, which the general catch shows.
                    rd.ExportToDisk(ExportFormatType.PortableDocFormat, path + Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-Bill-" + Convert.ToDateTime(label14.Text).ToString("dd MMMM yyyy") + ".pdf");
                    // The same path string is rebuilt and passed along with the label10 control
                    // itself (not its text), defmsgtype, firm and session. The file is deleted as
                    // soon as this call returns, so anything the call needs from the file must be
                    // read before then.
                    Class.WHATSAPPAUTOMATION.SendCustomerArrBillSms((path + Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-Bill-" + Convert.ToDateTime(label14.Text).ToString("dd MMMM yyyy") + ".pdf"), label10, defmsgtype, firm, session);
                    // Deletes the exported PDF. This path is built with Path.Combine, while the
                    // export and send used plain concatenation; all three name the same file only
                    // when path ends with a separator. File.Delete does not throw when the file is
                    // already absent.
                    File.Delete(Path.Combine(path, (Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-Bill-" + Convert.ToDateTime(label14.Text).ToString("dd MMMM yyyy") + ".pdf")));
                    // Close and Dispose release the loaded report. They run only after export,
                    // send and delete all succeed, because an exception jumps to the catch blocks,
                    // and finally closes only the connection.
                    rd.Close();
                    rd.Dispose();
                }
                else if (btype == "GA5-B1" || btype == "GA5-B4")
                {
                    // GA5-B1 and GA5-B4 share this branch. Its consignee steps match the first
                    // branch: a ConsCustCode lookup, a fresh fifteen-column dtConsignee, and at
                    // most one composed-address row.
                    String strsql = "SELECT ConsCustCode FROM APOS_BillPrint where Bill_No=@Bill_No and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                    da = new SqlDataAdapter(strsql, con);
                    da.SelectCommand.Parameters.AddWithValue("@Bill_No", currbillno);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dsCONS = new DataSet();
                    // The header result is read back from dsCONS under the table name given here.
                    da.Fill(dsCONS, "APOS_BillPrint");
                    // As before, with no header row the consignee table is not rebuilt, and the
                    // subreport gets the table left from earlier.
                    if (dsCONS.Tables["APOS_BillPrint"].Rows.Count > 0)
                    {
                        // A new table, so a consignee from another bill cannot carry into the GA5
                        // output.
                        dtConsignee = new DataTable();
                        DataRow row = null;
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
                        // Cleared so the += chain below starts from nothing for this bill.
                        consigneeoutput = "";
                        String sqlconsignee = "SELECT Title,Cust_Name,Cust_Address,Cust_Locality,Cust_City,Cust_State,Cust_StateCode,Cust_Country,Cust_PinCode,Cust_MobileNo,Cust_EmailId,Cust_PANNo,Cust_AADHAR,Cust_TINNO,Cust_GRT,Cust_CT from APOS_Customer where Cust_Code=@Cust_Code";
                        da = new SqlDataAdapter(sqlconsignee, con);
                        // Only the first header row's code is used, turned into a string before
                        // binding.
                        da.SelectCommand.Parameters.AddWithValue("@Cust_Code", dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString());
                        dsConsignee = new DataSet();
                        da.Fill(dsConsignee, "APOS_BillPrint");
                        // With no matching customer, the new table stays empty and the subreport
                        // prints no consignee.
                        if (dsConsignee.Tables["APOS_BillPrint"].Rows.Count > 0)
                        {
                            // The address is composed with the same rules as in the first branch:
                            // empty parts skipped, comma separators, state and state code closing
                            // the first line with a newline, country and pin on the second line.
                            consigneeoutput += (String.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString()) == true ? "" : dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString().Trim());
                            consigneeoutput += (String.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString()) == true ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString().Trim());
                            consigneeoutput += (String.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString()) == true ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString().Trim());
                            consigneeoutput += (String.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString()) == true ? "\n" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString().Trim());
                            consigneeoutput += (String.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString()) == true ? "\n" : "- " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString().Trim() + "\n");
                            consigneeoutput += (String.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString()) == true ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString().Trim());
                            consigneeoutput += (String.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString()) == true ? "" : " - " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString().Trim());
                            // One row for the consignee, with the composed address and the
                            // separate parts.
                            row = dtConsignee.NewRow();
                            row["Cust_Code"] = dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString();
                            row["Title"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Title"].ToString();
                            row["Cust_Name"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Name"].ToString();
                            row["Cust_Address"] = consigneeoutput;
                            row["Cust_City"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString();
                            row["Cust_State"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString();
                            row["Cust_StateCode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString();
                            row["Cust_Country"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString();
                            row["Cust_Pincode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString();
                            row["Cust_MobileNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_MobileNo"].ToString();
                            row["Cust_EmailId"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_EmailId"].ToString();
                            row["Cust_PANNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PANNo"].ToString();
                            row["Cust_AADHAR"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_AADHAR"].ToString();
                            row["Cust_TINNO"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_TINNo"].ToString();
                            // The table ends with zero rows or one.
                            dtConsignee.Rows.Add(row);
                        }

                    }

                    // Line-item query for the GA5 layouts. Compared with the first branch it adds
                    // IType, Cashier, Insurance, CNBNo, CNAmt, RBillNo, Point as RPoint, the
                    // tender columns from Cash to UPI, CouCode, CouAmt, TRDDISCAMT, PDISCAMT,
                    // COUDISCAMT and OLDPOINT. It drops BarCode, Company_Code and the customer
                    // email. The joins, the four keys and the S_No ordering are unchanged, so the
                    // same digit rule on S_No applies.
                    sqlstring = "SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.IType, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage,APOS_Billing.CessPer,APOS_Billing.CessAmt, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Cashier,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Insurance,APOS_BillPrint.CNBNo,APOS_BillPrint.CNAmt,APOS_BillPrint.RBillNo,APOS_BillPrint.Remark,APOS_BillPrint.RCM,APOS_BillPrint.RCM,APOS_BillPrint.PrintQRBill,APOS_BillPrint.ConsActive,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_SaleInfo.PrintImage,APOS_SaleInfo.SignImage,APOS_SaleInfo.PrintSignImage,APOS_SaleInfo.PrintPaymentQR,APOS_SaleInfo.PrintTaxInfo,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_PANNO,APOS_Customer.Cust_PMBNo,APOS_Customer.Cust_AADHAR,APOS_Customer.Point as RPoint,APOS_Customer.Cust_GRT,APOS_Customer.Cust_CT,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.Point,APOS_BillPrint.Point_Type,APOS_BillPrint.Point_Discount,APOS_BillPrint.Cash,APOS_BillPrint.Credit_Card,APOS_BillPrint.Cust_Credit,APOS_BillPrint.Cheque,APOS_BillPrint.Transfer_Amt,APOS_BillPrint.Paid_Coupon,APOS_BillPrint.Loyality_Card,APOS_BillPrint.Offer,APOS_BillPrint.PAYTM,APOS_BillPrint.GPAY,APOS_BillPrint.PHONEPE,APOS_BillPrint.UPI,APOS_BillPrint.CouCode,APOS_BillPrint.CouAmt,APOS_Billing.TRDDISCAMT,APOS_Billing.PDISCAMT,APOS_Billing.COUDISCAMT,APOS_BillPrint.OLDPOINT,APOS_BillPrint.PaymentDue,APOS_BillPrint.PaymentDueDate,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType,APOS_BillPrint.BuyerOrderNo,APOS_BillPrint.BuyerOrderDate FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code " +
                                " where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))";
                    da = new SqlDataAdapter(sqlstring, con);
                    // Same four bill keys as the header lookup above.
                    da.SelectCommand.Parameters.AddWithValue("@Bill_No", currbillno);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    // dt is rebuilt so rows from an earlier run are not mixed in.
                    dt = new DataTable();
                    da.Fill(dt);

                    rd = new ReportDocument();
                    // Loads GA5-B1.rpt or GA5-B4.rpt from reportpath.
                    rd.Load(reportpath + btype + ".rpt");
                    // Subreport 0 again receives the consignee table.
                    rd.Subreports[0].SetDataSource(dtConsignee);
                    rd.SetDataSource(dt);
                    // Same QR choice as the first branch: the bill's own image only when it exists
                    // and showdefqr is N, otherwise DEFBANKPQR.jpg from reportpath.
                    rd.SetParameterValue("PQRPATH", File.Exists(((qronnetworkpath.Equals("N") ? path : networkpath) + pcode + "-" + Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-" + session + "PQR.jpg")) && showdefqr.Equals("N") ? (qronnetworkpath.Equals("N") ? path : networkpath) + pcode + "-" + Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-" + session + "PQR.jpg" : reportpath + "DEFBANKPQR.jpg");
                    // This layout receives firm twice, under Firm and under CMPNAME. Both names
                    // must be parameters in the GA5 files.
                    rd.SetParameterValue("Firm", firm);
                    rd.SetParameterValue("CSNAME", comsname);
                    rd.SetParameterValue("CMPNAME", firm);
                    rd.SetParameterValue("SNO", sno);
                    rd.SetParameterValue("BILLCOPY", typeb);
                    // Export, send and delete each rebuild the name from currbillno and
                    // label14.Text. A change to the naming has to be made in all three
                    // expressions, or the sent and deleted file will differ from the exported one.
                    rd.ExportToDisk(ExportFormatType.PortableDocFormat, path + Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-Bill-" + Convert.ToDateTime(label14.Text).ToString("dd MMMM yyyy") + ".pdf");
                    Class.WHATSAPPAUTOMATION.SendCustomerArrBillSms((path + Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-Bill-" + Convert.ToDateTime(label14.Text).ToString("dd MMMM yyyy") + ".pdf"), label10, defmsgtype, firm, session);
                    File.Delete(Path.Combine(path, (Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-Bill-" + Convert.ToDateTime(label14.Text).ToString("dd MMMM yyyy") + ".pdf")));
                    // Reached only when the three file steps succeed.
                    rd.Close();
                    rd.Dispose();
                }
                else if (btype == "GT3-B7")
                {
                    // GT3-B7 builds the consignee table exactly like the branches above; only its
                    // line-item query and parameters differ.
                    String strsql = "SELECT ConsCustCode FROM APOS_BillPrint where Bill_No=@Bill_No and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                    da = new SqlDataAdapter(strsql, con);
                    da.SelectCommand.Parameters.AddWithValue("@Bill_No", currbillno);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dsCONS = new DataSet();
                    da.Fill(dsCONS, "APOS_BillPrint");
                    // No header row leaves dtConsignee as it was before this click.
                    if (dsCONS.Tables["APOS_BillPrint"].Rows.Count > 0)
                    {
                        // The same fifteen-column schema the consignee subreport binds to.
                        dtConsignee = new DataTable();
                        DataRow row = null;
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
                        // Reset before the address is appended piece by piece.
                        consigneeoutput = "";
                        String sqlconsignee = "SELECT Title,Cust_Name,Cust_Address,Cust_Locality,Cust_City,Cust_State,Cust_StateCode,Cust_Country,Cust_PinCode,Cust_MobileNo,Cust_EmailId,Cust_PANNo,Cust_AADHAR,Cust_TINNO,Cust_GRT,Cust_CT from APOS_Customer where Cust_Code=@Cust_Code";
                        da = new SqlDataAdapter(sqlconsignee, con);
                        // The code read from the bill header selects the customer row.
                        da.SelectCommand.Parameters.AddWithValue("@Cust_Code", dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString());
                        dsConsignee = new DataSet();
                        da.Fill(dsConsignee, "APOS_BillPrint");
                        // The consignee row is built only when the customer exists.
                        if (dsConsignee.Tables["APOS_BillPrint"].Rows.Count > 0)
                        {
                            // Same composition rules: skip empties, comma between parts, newline
                            // after the state code or in place of a missing state.
                            consigneeoutput += (String.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString()) == true ? "" : dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString().Trim());
                            consigneeoutput += (String.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString()) == true ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString().Trim());
                            consigneeoutput += (String.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString()) == true ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString().Trim());
                            consigneeoutput += (String.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString()) == true ? "\n" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString().Trim());
                            consigneeoutput += (String.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString()) == true ? "\n" : "- " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString().Trim() + "\n");
                            consigneeoutput += (String.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString()) == true ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString().Trim());
                            consigneeoutput += (String.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString()) == true ? "" : " - " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString().Trim());
                            // Separate parts are stored next to the composed address.
                            row = dtConsignee.NewRow();
                            row["Cust_Code"] = dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString();
                            row["Title"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Title"].ToString();
                            row["Cust_Name"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Name"].ToString();
                            row["Cust_Address"] = consigneeoutput;
                            row["Cust_City"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString();
                            row["Cust_State"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString();
                            row["Cust_StateCode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString();
                            row["Cust_Country"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString();
                            row["Cust_Pincode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString();
                            row["Cust_MobileNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_MobileNo"].ToString();
                            row["Cust_EmailId"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_EmailId"].ToString();
                            row["Cust_PANNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PANNo"].ToString();
                            row["Cust_AADHAR"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_AADHAR"].ToString();
                            row["Cust_TINNO"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_TINNo"].ToString();
                            dtConsignee.Rows.Add(row);
                        }

                    }

                    // The GT3-B7 query takes the buyer from APOS_CustBill (Cust_Name, Address,
                    // Mobile_No) instead of APOS_Customer, joined on Bill_No, POS_Code and
                    // Session. Because the join is inner, a bill with no APOS_CustBill row returns
                    // no lines. Each additional APOS_CustBill row sharing those three keys repeats
                    // every line. HSN, IType and the tender columns of other layouts are not
                    // selected.
                    sqlstring = "SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_PurchaseMaster.Item_PrintName, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage,APOS_Billing.CessPer,APOS_Billing.CessAmt, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_BillPrint.Round_Value,APOS_Billing.VT,APOS_Billing.VT_Value,APOS_Billing.ST,APOS_Billing.ST_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_SaleInfo.Company_Code,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.PrintImage,APOS_SaleInfo.SignImage,APOS_SaleInfo.PrintSignImage,APOS_SaleInfo.PrintPaymentQR,APOS_SaleInfo.PrintTaxInfo,APOS_CustBill.Cust_Name,APOS_CustBill.Address,APOS_CustBill.Mobile_No,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.Remark,APOS_BillPrint.RCM,APOS_BillPrint.RCM,APOS_BillPrint.PrintQRBill,APOS_BillPrint.ConsActive,APOS_BillPrint.PaymentDue,APOS_BillPrint.PaymentDueDate,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType,APOS_BillPrint.BuyerOrderNo,APOS_BillPrint.BuyerOrderDate FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm Inner Join APOS_CustBill on APOS_Billing.Bill_No=APOS_CustBill.Bill_No and APOS_Billing.POS_Code=APOS_CustBill.POS_Code and APOS_Billing.Session=APOS_CustBill.Session where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))";
                    da = new SqlDataAdapter(sqlstring, con);
                    // Named parameters, bound with the same four keys.
                    da.SelectCommand.Parameters.AddWithValue("@Bill_No", currbillno);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    dt = new DataTable();
                    // Only dt is filled; this layout has a single subreport.
                    da.Fill(dt);

                    rd = new ReportDocument();
                    // Loads GT3-B7.rpt from reportpath.
                    rd.Load(reportpath + btype + ".rpt");
                    // Subreport 0 is the consignee block here as well.
                    rd.Subreports[0].SetDataSource(dtConsignee);
                    rd.SetDataSource(dt);
                    // Same image selection rule between the bill's QR file and DEFBANKPQR.jpg.
                    rd.SetParameterValue("PQRPATH", File.Exists(((qronnetworkpath.Equals("N") ? path : networkpath) + pcode + "-" + Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-" + session + "PQR.jpg")) && showdefqr.Equals("N") ? (qronnetworkpath.Equals("N") ? path : networkpath) + pcode + "-" + Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-" + session + "PQR.jpg" : reportpath + "DEFBANKPQR.jpg");
                    // GT3-B7 passes firm under Header, while the later branches pass cmpname under
                    // that name.
                    rd.SetParameterValue("Header", firm);
                    rd.SetParameterValue("CSNAME", comsname);
                    rd.SetParameterValue("SNO", sno);
                    rd.SetParameterValue("BILLCOPY", typeb);
                    // Same name rule as the other branches: R-Bill-<date>.pdf in path.
                    rd.ExportToDisk(ExportFormatType.PortableDocFormat, path + Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-Bill-" + Convert.ToDateTime(label14.Text).ToString("dd MMMM yyyy") + ".pdf");
                    Class.WHATSAPPAUTOMATION.SendCustomerArrBillSms((path + Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-Bill-" + Convert.ToDateTime(label14.Text).ToString("dd MMMM yyyy") + ".pdf"), label10, defmsgtype, firm, session);
                    // Deletion follows the send call, as in every branch.
                    File.Delete(Path.Combine(path, (Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-Bill-" + Convert.ToDateTime(label14.Text).ToString("dd MMMM yyyy") + ".pdf")));
                    // Releases the report after a successful run.
                    rd.Close();
                    rd.Dispose();
                }
                else if (btype == "GA4-B2" || btype == "GA4-B9" || btype == "GA4-B10")
                {
                    // GA4-B2, GA4-B9 and GA4-B10 use two subreports. Their consignee table is
                    // built the same way as above but goes to subreport 1 instead of 0.
                    String strsql = "SELECT ConsCustCode FROM APOS_BillPrint where Bill_No=@Bill_No and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                    da = new SqlDataAdapter(strsql, con);
                    da.SelectCommand.Parameters.AddWithValue("@Bill_No", currbillno);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dsCONS = new DataSet();
                    da.Fill(dsCONS, "APOS_BillPrint");
                    // With no header row the consignee table is left untouched.
                    if (dsCONS.Tables["APOS_BillPrint"].Rows.Count > 0)
                    {
                        // A new table for this bill's consignee.
                        dtConsignee = new DataTable();
                        DataRow row = null;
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
                        // Emptied before the address is assembled.
                        consigneeoutput = "";
                        String sqlconsignee = "SELECT Title,Cust_Name,Cust_Address,Cust_Locality,Cust_City,Cust_State,Cust_StateCode,Cust_Country,Cust_PinCode,Cust_MobileNo,Cust_EmailId,Cust_PANNo,Cust_AADHAR,Cust_TINNO,Cust_GRT,Cust_CT from APOS_Customer where Cust_Code=@Cust_Code";
                        da = new SqlDataAdapter(sqlconsignee, con);
                        da.SelectCommand.Parameters.AddWithValue("@Cust_Code", dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString());
                        dsConsignee = new DataSet();
                        da.Fill(dsConsignee, "APOS_BillPrint");

                        // A consignee row is added only for an existing customer.
                        if (dsConsignee.Tables["APOS_BillPrint"].Rows.Count > 0)
                        {
                            // The address is built with the rules already described: empty parts
                            // skipped, state and state code ending the first line.
                            consigneeoutput += (String.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString()) == true ? "" : dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString().Trim());
                            consigneeoutput += (String.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString()) == true ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString().Trim());
                            consigneeoutput += (String.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString()) == true ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString().Trim());
                            consigneeoutput += (String.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString()) == true ? "\n" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString().Trim());
                            consigneeoutput += (String.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString()) == true ? "\n" : "- " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString().Trim() + "\n");
                            consigneeoutput += (String.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString()) == true ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString().Trim());
                            consigneeoutput += (String.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString()) == true ? "" : " - " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString().Trim());
                            // One consignee row for subreport 1.
                            row = dtConsignee.NewRow();
                            row["Cust_Code"] = dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString();
                            row["Title"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Title"].ToString();
                            row["Cust_Name"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Name"].ToString();
                            row["Cust_Address"] = consigneeoutput;
                            row["Cust_City"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString();
                            row["Cust_State"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString();
                            row["Cust_StateCode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString();
                            row["Cust_Country"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString();
                            row["Cust_Pincode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString();
                            row["Cust_MobileNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_MobileNo"].ToString();
                            row["Cust_EmailId"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_EmailId"].ToString();
                            row["Cust_PANNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PANNo"].ToString();
                            row["Cust_AADHAR"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_AADHAR"].ToString();
                            row["Cust_TINNO"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_TINNo"].ToString();
                            dtConsignee.Rows.Add(row);
                        }

                    }

                    // Line items with the wider column set: tender, coupon and point columns,
                    // RPoint, the per-line discount amounts and the credit-note fields, with the
                    // customer from APOS_Customer. Joins, keys and S_No ordering match the other
                    // branches.
                    sqlstring = "SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.IType, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage,APOS_Billing.CessPer,APOS_Billing.CessAmt, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Cashier,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Insurance,APOS_BillPrint.CNBNo,APOS_BillPrint.CNAmt,APOS_BillPrint.RBillNo,APOS_BillPrint.Remark,APOS_BillPrint.RCM,APOS_BillPrint.RCM,APOS_BillPrint.PrintQRBill,APOS_BillPrint.ConsActive,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_SaleInfo.PrintImage,APOS_SaleInfo.SignImage,APOS_SaleInfo.PrintSignImage,APOS_SaleInfo.PrintPaymentQR,APOS_SaleInfo.PrintTaxInfo,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_PANNO,APOS_Customer.Cust_AADHAR,APOS_Customer.Cust_PMBNo,APOS_Customer.Point as RPoint,APOS_Customer.Cust_GRT,APOS_Customer.Cust_CT,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.Point,APOS_BillPrint.Point_Type,APOS_BillPrint.Point_Discount,APOS_BillPrint.Cash,APOS_BillPrint.Credit_Card,APOS_BillPrint.Cust_Credit,APOS_BillPrint.Cheque,APOS_BillPrint.Transfer_Amt,APOS_BillPrint.Paid_Coupon,APOS_BillPrint.Loyality_Card,APOS_BillPrint.Offer,APOS_BillPrint.PAYTM,APOS_BillPrint.GPAY,APOS_BillPrint.PHONEPE,APOS_BillPrint.UPI,APOS_BillPrint.CouCode,APOS_BillPrint.CouAmt,APOS_Billing.TRDDISCAMT,APOS_Billing.PDISCAMT,APOS_Billing.COUDISCAMT,APOS_BillPrint.OLDPOINT,APOS_BillPrint.PaymentDue,APOS_BillPrint.PaymentDueDate,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType,APOS_BillPrint.BuyerOrderNo,APOS_BillPrint.BuyerOrderDate FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code " +
                                " where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))";
                    da = new SqlDataAdapter(sqlstring, con);
                    // The four bill keys, bound by name.
                    da.SelectCommand.Parameters.AddWithValue("@Bill_No", currbillno);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    dt = new DataTable();
                    // dsSchemeTable gets its own copy of the line rows. The adapter runs the same
                    // query a second time, once into dt and once into a new table inside this
                    // DataSet.
                    DataSet dsSchemeTable = new DataSet();
                    da.Fill(dt);
                    // Each Fill executes the query against the database again, so the two copies
                    // are read separately and hold the same rows only if the bill does not change
                    // between them.
                    da.Fill(dsSchemeTable);

                    rd = new ReportDocument();
                    // Loads the layout named by btype, one of the three codes of this branch.
                    rd.Load(reportpath + btype + ".rpt");
                    // Subreport 0 of these layouts gets the duplicate line table and subreport 1
                    // the consignee table. Swapping the indices would feed each subreport the
                    // other's columns.
                    rd.Subreports[0].SetDataSource(dsSchemeTable.Tables[0]);
                    rd.Subreports[1].SetDataSource(dtConsignee);
                    // The main report gets dt, the first copy of the lines.
                    rd.SetDataSource(dt);
                    // QR image selection unchanged: the bill's file if present and showdefqr is N,
                    // otherwise the default.
                    rd.SetParameterValue("PQRPATH", File.Exists(((qronnetworkpath.Equals("N") ? path : networkpath) + pcode + "-" + Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-" + session + "PQR.jpg")) && showdefqr.Equals("N") ? (qronnetworkpath.Equals("N") ? path : networkpath) + pcode + "-" + Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-" + session + "PQR.jpg" : reportpath + "DEFBANKPQR.jpg");
                    // Header receives cmpname, a form field that starts as an empty string, rather
                    // than firm.
                    rd.SetParameterValue("Header", cmpname);
                    rd.SetParameterValue("CSNAME", comsname);
                    rd.SetParameterValue("SNO", sno);
                    rd.SetParameterValue("BILLCOPY", typeb);
                    // Same export name rule as the other branches.
                    rd.ExportToDisk(ExportFormatType.PortableDocFormat, path + Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-Bill-" + Convert.ToDateTime(label14.Text).ToString("dd MMMM yyyy") + ".pdf");
                    Class.WHATSAPPAUTOMATION.SendCustomerArrBillSms((path + Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-Bill-" + Convert.ToDateTime(label14.Text).ToString("dd MMMM yyyy") + ".pdf"), label10, defmsgtype, firm, session);
                    // Removed after the send call returns.
                    File.Delete(Path.Combine(path, (Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-Bill-" + Convert.ToDateTime(label14.Text).ToString("dd MMMM yyyy") + ".pdf")));
                    // Closed only on success.
                    rd.Close();
                    rd.Dispose();
                }
                else if (btype == "GT3-B13" || btype == "GT3-B14" || btype == "GT3-B18" || btype == "GT3-B19" || btype == "GT3-B20" || btype == "GT3-B21" || btype == "GT3-B22" || btype == "GT3-B23" || btype == "GT3-TKHG")
                {
                    // The nine GT3 codes listed in this condition share one data shape: the
                    // consignee table, line items with the wide column set, and a second copy of
                    // the lines for subreport 0.
                    String strsql = "SELECT ConsCustCode FROM APOS_BillPrint where Bill_No=@Bill_No and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                    da = new SqlDataAdapter(strsql, con);
                    da.SelectCommand.Parameters.AddWithValue("@Bill_No", currbillno);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dsCONS = new DataSet();
                    da.Fill(dsCONS, "APOS_BillPrint");
                    // Missing header row: the earlier dtConsignee stays in use.
                    if (dsCONS.Tables["APOS_BillPrint"].Rows.Count > 0)
                    {
                        // A fresh consignee schema for this bill.
                        dtConsignee = new DataTable();
                        DataRow row = null;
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
                        // Cleared before the += chain.
                        consigneeoutput = "";
                        String sqlconsignee = "SELECT Title,Cust_Name,Cust_Address,Cust_Locality,Cust_City,Cust_State,Cust_StateCode,Cust_Country,Cust_PinCode,Cust_MobileNo,Cust_EmailId,Cust_PANNo,Cust_AADHAR,Cust_TINNO,Cust_GRT,Cust_CT from APOS_Customer where Cust_Code=@Cust_Code";
                        da = new SqlDataAdapter(sqlconsignee, con);
                        da.SelectCommand.Parameters.AddWithValue("@Cust_Code", dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString());
                        dsConsignee = new DataSet();
                        da.Fill(dsConsignee, "APOS_BillPrint");
                        // No customer means an empty consignee table.
                        if (dsConsignee.Tables["APOS_BillPrint"].Rows.Count > 0)
                        {
                            // Address assembled under the rules already given for the first
                            // branch.
                            consigneeoutput += (String.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString()) == true ? "" : dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString().Trim());
                            consigneeoutput += (String.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString()) == true ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString().Trim());
                            consigneeoutput += (String.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString()) == true ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString().Trim());
                            consigneeoutput += (String.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString()) == true ? "\n" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString().Trim());
                            consigneeoutput += (String.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString()) == true ? "\n" : "- " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString().Trim() + "\n");
                            consigneeoutput += (String.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString()) == true ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString().Trim());
                            consigneeoutput += (String.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString()) == true ? "" : " - " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString().Trim());
                            // The single consignee row.
                            row = dtConsignee.NewRow();
                            row["Cust_Code"] = dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString();
                            row["Title"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Title"].ToString();
                            row["Cust_Name"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Name"].ToString();
                            row["Cust_Address"] = consigneeoutput;
                            row["Cust_City"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString();
                            row["Cust_State"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString();
                            row["Cust_StateCode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString();
                            row["Cust_Country"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString();
                            row["Cust_Pincode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString();
                            row["Cust_MobileNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_MobileNo"].ToString();
                            row["Cust_EmailId"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_EmailId"].ToString();
                            row["Cust_PANNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PANNo"].ToString();
                            row["Cust_AADHAR"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_AADHAR"].ToString();
                            row["Cust_TINNO"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_TINNo"].ToString();
                            dtConsignee.Rows.Add(row);
                        }

                    }

                    // Line items with the wide customer, point, tender and coupon columns. Joins,
                    // the four bill keys and the S_No ordering match the other branches, so the
                    // S_No digit rule holds here too.
                    sqlstring = "SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.IType, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage,APOS_Billing.CessPer,APOS_Billing.CessAmt, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Cashier,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Insurance,APOS_BillPrint.CNBNo,APOS_BillPrint.CNAmt,APOS_BillPrint.RBillNo,APOS_BillPrint.Remark,APOS_BillPrint.RCM,APOS_BillPrint.PrintQRBill,APOS_BillPrint.ConsActive,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_SaleInfo.PrintImage,APOS_SaleInfo.SignImage,APOS_SaleInfo.PrintSignImage,APOS_SaleInfo.PrintPaymentQR,APOS_SaleInfo.PrintTaxInfo,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_PANNO,APOS_Customer.Cust_AADHAR,APOS_Customer.Cust_PMBNo,APOS_Customer.Point as RPoint,APOS_Customer.Cust_GRT,APOS_Customer.Cust_CT,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.Point,APOS_BillPrint.Point_Type,APOS_BillPrint.Point_Discount,APOS_BillPrint.Cash,APOS_BillPrint.Credit_Card,APOS_BillPrint.Cust_Credit,APOS_BillPrint.Cheque,APOS_BillPrint.Transfer_Amt,APOS_BillPrint.Paid_Coupon,APOS_BillPrint.Loyality_Card,APOS_BillPrint.Offer,APOS_BillPrint.PAYTM,APOS_BillPrint.GPAY,APOS_BillPrint.PHONEPE,APOS_BillPrint.UPI,APOS_BillPrint.CouCode,APOS_BillPrint.CouAmt,APOS_Billing.TRDDISCAMT,APOS_Billing.PDISCAMT,APOS_Billing.COUDISCAMT,APOS_BillPrint.OLDPOINT,APOS_BillPrint.PaymentDue,APOS_BillPrint.PaymentDueDate,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType,APOS_BillPrint.BuyerOrderNo,APOS_BillPrint.BuyerOrderDate FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))";
                    da = new SqlDataAdapter(sqlstring, con);
                    // Same four keys by name.
                    da.SelectCommand.Parameters.AddWithValue("@Bill_No", currbillno);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    dt = new DataTable();
                    // A second DataSet that receives another run of the same query.
                    DataSet dsSchemeTable = new DataSet();
                    da.Fill(dt);
                    // Runs the query again for the subreport copy.
                    da.Fill(dsSchemeTable);

                    rd = new ReportDocument();
                    // Loads whichever of the nine GT3 layouts btype names.
                    rd.Load(reportpath + btype + ".rpt");
                    // Subreport 0 gets the line copy, subreport 1 the consignee; the indices
                    // follow the subreport order in these layouts.
                    rd.Subreports[0].SetDataSource(dsSchemeTable.Tables[0]);
                    rd.Subreports[1].SetDataSource(dtConsignee);
                    // dt drives the main report.
                    rd.SetDataSource(dt);
                    // Same QR image choice as elsewhere.
                    rd.SetParameterValue("PQRPATH", File.Exists(((qronnetworkpath.Equals("N") ? path : networkpath) + pcode + "-" + Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-" + session + "PQR.jpg")) && showdefqr.Equals("N") ? (qronnetworkpath.Equals("N") ? path : networkpath) + pcode + "-" + Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-" + session + "PQR.jpg" : reportpath + "DEFBANKPQR.jpg");
                    // Header is cmpname in these layouts.
                    rd.SetParameterValue("Header", cmpname);
                    rd.SetParameterValue("CSNAME", comsname);
                    rd.SetParameterValue("SNO", sno);
                    rd.SetParameterValue("BILLCOPY", typeb);
                    // Exported under path with the bill and date name.
                    rd.ExportToDisk(ExportFormatType.PortableDocFormat, path + Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-Bill-" + Convert.ToDateTime(label14.Text).ToString("dd MMMM yyyy") + ".pdf");
                    Class.WHATSAPPAUTOMATION.SendCustomerArrBillSms((path + Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-Bill-" + Convert.ToDateTime(label14.Text).ToString("dd MMMM yyyy") + ".pdf"), label10, defmsgtype, firm, session);
                    // Deleted after the send call.
                    File.Delete(Path.Combine(path, (Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-Bill-" + Convert.ToDateTime(label14.Text).ToString("dd MMMM yyyy") + ".pdf")));
                    // Report released on success.
                    rd.Close();
                    rd.Dispose();
                }
                else if (btype == "GT3-B16")
                {
                    // GT3-B16 builds no consignee table. Instead it reads a second bill, the one
                    // whose number is stored in RBillNo of the current bill, for subreport 1.
                    // billno starts empty and is set from the first line row.
                    String billno = "";
                    // The current bill's lines, with Cust_Identifier added among the customer
                    // columns and RBillNo included for the next step.
                    String sqlstring1 = "SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.IType, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Cashier,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Insurance,APOS_BillPrint.CNBNo,APOS_BillPrint.CNAmt,APOS_BillPrint.RBillNo,APOS_BillPrint.Remark,APOS_BillPrint.RCM,APOS_BillPrint.PrintQRBill,APOS_BillPrint.ConsActive,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_SaleInfo.PrintImage,APOS_SaleInfo.SignImage,APOS_SaleInfo.PrintSignImage,APOS_SaleInfo.PrintPaymentQR,APOS_SaleInfo.PrintTaxInfo,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_Identifier,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_PANNO,APOS_Customer.Cust_AADHAR,APOS_Customer.Cust_PMBNo,APOS_Customer.Point as RPoint,APOS_Customer.Cust_GRT,APOS_Customer.Cust_CT,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.Point,APOS_BillPrint.Point_Type,APOS_BillPrint.Point_Discount,APOS_BillPrint.Cash,APOS_BillPrint.Credit_Card,APOS_BillPrint.Cust_Credit,APOS_BillPrint.Cheque,APOS_BillPrint.Transfer_Amt,APOS_BillPrint.Paid_Coupon,APOS_BillPrint.Loyality_Card,APOS_BillPrint.Offer,APOS_BillPrint.PAYTM,APOS_BillPrint.GPAY,APOS_BillPrint.PHONEPE,APOS_BillPrint.UPI,APOS_BillPrint.CouCode,APOS_BillPrint.CouAmt,APOS_Billing.TRDDISCAMT,APOS_Billing.PDISCAMT,APOS_Billing.COUDISCAMT,APOS_BillPrint.OLDPOINT,APOS_BillPrint.PaymentDue,APOS_BillPrint.PaymentDueDate,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType,APOS_BillPrint.BuyerOrderNo,APOS_BillPrint.BuyerOrderDate FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))";
                    da = new SqlDataAdapter(sqlstring1, con);
                    da.SelectCommand.Parameters.AddWithValue("@Bill_No", currbillno);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    dt = new DataTable();
                    DataSet dsreqBill = new DataSet();
                    // Filled twice as in the two-subreport branches; dsreqBill keeps a copy that
                    // later feeds subreport 0.
                    da.Fill(dt);
                    da.Fill(dsreqBill);
                    // Reads RBillNo from the first row. With no lines for the current bill,
                    // Rows[0] throws, the general catch shows the message, and nothing is
                    // exported. A null RBillNo becomes an empty string, which is then used as the
                    // bill number below.
                    billno = dsreqBill.Tables[0].Rows[0]["RBillNo"].ToString();

                    // Reads the lines of bill billno whose header has Sett_Type Refund. Lines and
                    // header are also matched on Sett_Type here. APOS_SaleInfo is not joined, so
                    // this result has no outlet columns. If billno names no such bill, the table
                    // is simply empty.
                    sqlstring = "SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_BillPrint.RBillNo,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.IType, APOS_PurchaseMaster.UOM,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Cashier,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Insurance,APOS_BillPrint.CNBNo,APOS_BillPrint.CNAmt,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.Point,APOS_BillPrint.Point_Type,APOS_BillPrint.Point_Discount,APOS_BillPrint.Cash,APOS_BillPrint.Credit_Card,APOS_BillPrint.Cust_Credit,APOS_BillPrint.Cheque,APOS_BillPrint.Transfer_Amt,APOS_BillPrint.Paid_Coupon,APOS_BillPrint.Loyality_Card,APOS_BillPrint.Offer,APOS_BillPrint.PAYTM,APOS_BillPrint.Remark,APOS_BillPrint.RCM FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code  and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.Sett_Type=APOS_BillPrint.Sett_Type and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code " +
                                " where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.Sett_Type='Refund' and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))";
                    da = new SqlDataAdapter(sqlstring, con);
                    // @Bill_No takes billno rather than currbillno. POS code, firm and session are
                    // those of the current bill, so the referenced bill is found only within the
                    // same session.
                    da.SelectCommand.Parameters.AddWithValue("@Bill_No", billno);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    // A separate DataSet, since dt already holds the current bill.
                    DataSet dsschemetable = new DataSet();
                    da.Fill(dsschemetable);

                    rd = new ReportDocument();
                    // Loads GT3-B16.rpt from reportpath.
                    rd.Load(reportpath + btype + ".rpt");
                    // Subreport 0 gets the current bill's lines from the dsreqBill copy, and
                    // subreport 1 gets the lines of the referenced bill.
                    rd.Subreports[0].SetDataSource(dsreqBill.Tables[0]);
                    rd.Subreports[1].SetDataSource(dsschemetable.Tables[0]);
                    // The main report still shows the current bill.
                    rd.SetDataSource(dt);
                    // The QR image is chosen for currbillno, not for billno.
                    rd.SetParameterValue("PQRPATH", File.Exists(((qronnetworkpath.Equals("N") ? path : networkpath) + pcode + "-" + Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-" + session + "PQR.jpg")) && showdefqr.Equals("N") ? (qronnetworkpath.Equals("N") ? path : networkpath) + pcode + "-" + Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-" + session + "PQR.jpg" : reportpath + "DEFBANKPQR.jpg");
                    rd.SetParameterValue("Header", cmpname);
                    rd.SetParameterValue("CSNAME", comsname);
                    rd.SetParameterValue("SNO", sno);
                    // RBILLNO passes billno to the layout; only this branch sets it.
                    rd.SetParameterValue("RBILLNO", billno);
                    rd.SetParameterValue("BILLCOPY", typeb);
                    // The file is named after currbillno, not the referenced bill.
                    rd.ExportToDisk(ExportFormatType.PortableDocFormat, path + Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-Bill-" + Convert.ToDateTime(label14.Text).ToString("dd MMMM yyyy") + ".pdf");
                    Class.WHATSAPPAUTOMATION.SendCustomerArrBillSms((path + Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-Bill-" + Convert.ToDateTime(label14.Text).ToString("dd MMMM yyyy") + ".pdf"), label10, defmsgtype, firm, session);
                    // Deleted after the send call returns.
                    File.Delete(Path.Combine(path, (Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-Bill-" + Convert.ToDateTime(label14.Text).ToString("dd MMMM yyyy") + ".pdf")));
                    // Released on success.
                    rd.Close();
                    rd.Dispose();
                }
                else if (btype == "GA4-B3" || btype == "GA5-B5")
                {
                    // GA4-B3 and GA5-B5 share this branch: the consignee table as before, a line
                    // query extended with further customer and header columns, and two subreports.
                    String strsql = "SELECT ConsCustCode FROM APOS_BillPrint where Bill_No=@Bill_No and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                    da = new SqlDataAdapter(strsql, con);
                    da.SelectCommand.Parameters.AddWithValue("@Bill_No", currbillno);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dsCONS = new DataSet();
                    da.Fill(dsCONS, "APOS_BillPrint");
                    // Without a header row, dtConsignee is left as it was.
                    if (dsCONS.Tables["APOS_BillPrint"].Rows.Count > 0)
                    {
                        // A new consignee table for this bill.
                        dtConsignee = new DataTable();
                        DataRow row = null;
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
                        // Emptied so the appended address starts clean.
                        consigneeoutput = "";
                        String sqlconsignee = "SELECT Title,Cust_Name,Cust_Address,Cust_Locality,Cust_City,Cust_State,Cust_StateCode,Cust_Country,Cust_PinCode,Cust_MobileNo,Cust_EmailId,Cust_PANNo,Cust_AADHAR,Cust_TINNO,Cust_GRT,Cust_CT from APOS_Customer where Cust_Code=@Cust_Code";
                        da = new SqlDataAdapter(sqlconsignee, con);
                        da.SelectCommand.Parameters.AddWithValue("@Cust_Code", dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString());
                        dsConsignee = new DataSet();
                        da.Fill(dsConsignee, "APOS_BillPrint");
                        // Consignee row only for an existing customer.
                        if (dsConsignee.Tables["APOS_BillPrint"].Rows.Count > 0)
                        {
                            // Address built with the same skip-empty and newline rules as above.
                            consigneeoutput += (String.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString()) == true ? "" : dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString().Trim());
                            consigneeoutput += (String.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString()) == true ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString().Trim());
                            consigneeoutput += (String.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString()) == true ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString().Trim());
                            consigneeoutput += (String.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString()) == true ? "\n" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString().Trim());
                            consigneeoutput += (String.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString()) == true ? "\n" : "- " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString().Trim() + "\n");
                            consigneeoutput += (String.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString()) == true ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString().Trim());
                            consigneeoutput += (String.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString()) == true ? "" : " - " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString().Trim());
                            // One row with the composed address and the separate parts.
                            row = dtConsignee.NewRow();
                            row["Cust_Code"] = dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString();
                            row["Title"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Title"].ToString();
                            row["Cust_Name"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Name"].ToString();
                            row["Cust_Address"] = consigneeoutput;
                            row["Cust_City"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString();
                            row["Cust_State"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString();
                            row["Cust_StateCode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString();
                            row["Cust_Country"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString();
                            row["Cust_Pincode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString();
                            row["Cust_MobileNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_MobileNo"].ToString();
                            row["Cust_EmailId"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_EmailId"].ToString();
                            row["Cust_PANNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PANNo"].ToString();
                            row["Cust_AADHAR"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_AADHAR"].ToString();
                            row["Cust_TINNO"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_TINNo"].ToString();
                            dtConsignee.Rows.Add(row);
                        }

                    }

                    // Adds APOS_Customer TCode, TName, Remark aliased as CustRemark, MemJoinDate,
                    // MemValidity, Category and Programme, the header columns BTCode through
                    // BRemark, and PurchaseMaster Pair and Carton. The alias keeps the customer
                    // remark apart from APOS_BillPrint.Remark, which is also selected. Point
                    // columns are included, but tender and coupon columns are not.
                    sqlstring = "SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage,APOS_Billing.CessPer,APOS_Billing.CessAmt, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_SaleInfo.Company_Code,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_SaleInfo.PrintImage,APOS_SaleInfo.SignImage,APOS_SaleInfo.PrintSignImage,APOS_SaleInfo.PrintPaymentQR,APOS_SaleInfo.PrintTaxInfo,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_PMBNo,APOS_Customer.Cust_GRT,APOS_Customer.Cust_CT,APOS_Customer.TCode,APOS_Customer.TName,APOS_Customer.Remark as CustRemark,APOS_Customer.MemJoinDate,APOS_Customer.MemValidity,APOS_Customer.Category,APOS_Customer.Programme,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.Point,APOS_BillPrint.Point_Type,APOS_BillPrint.Point_Discount,APOS_BillPrint.Remark,APOS_BillPrint.RCM,APOS_BillPrint.PrintQRBill,APOS_BillPrint.ConsActive,APOS_BillPrint.BTCode,APOS_BillPrint.BTName,APOS_BillPrint.BCategory,APOS_BillPrint.BProgramme,APOS_BillPrint.BMemJoinDate,APOS_BillPrint.BMemValidity,APOS_BillPrint.BRemark,APOS_PurchaseMaster.Pair,APOS_PurchaseMaster.Carton,APOS_BillPrint.PaymentDue,APOS_BillPrint.PaymentDueDate,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType,APOS_BillPrint.BuyerOrderNo,APOS_BillPrint.BuyerOrderDate FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code  where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))";
                    da = new SqlDataAdapter(sqlstring, con);
                    // Same four keys, bound by name.
                    da.SelectCommand.Parameters.AddWithValue("@Bill_No", currbillno);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    dt = new DataTable();
                    // Target of the second run of the query, used for subreport 0.
                    DataSet dsSchemeTable = new DataSet();
                    da.Fill(dt);
                    // Second execution of the same query, giving an independent copy of the lines.
                    da.Fill(dsSchemeTable);

                    rd = new ReportDocument();
                    // Loads GA4-B3.rpt or GA5-B5.rpt.
                    rd.Load(reportpath + btype + ".rpt");
                    // As in the other two-subreport branches: lines to index 0, consignee to index
                    // 1.
                    rd.Subreports[0].SetDataSource(dsSchemeTable.Tables[0]);
                    rd.Subreports[1].SetDataSource(dtConsignee);
                    // Main report bound to dt.
                    rd.SetDataSource(dt);
                    // Same QR image rule.
                    rd.SetParameterValue("PQRPATH", File.Exists(((qronnetworkpath.Equals("N") ? path : networkpath) + pcode + "-" + Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-" + session + "PQR.jpg")) && showdefqr.Equals("N") ? (qronnetworkpath.Equals("N") ? path : networkpath) + pcode + "-" + Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-" + session + "PQR.jpg" : reportpath + "DEFBANKPQR.jpg");
                    // Header again carries cmpname.
                    rd.SetParameterValue("Header", cmpname);
                    rd.SetParameterValue("CSNAME", comsname);
                    rd.SetParameterValue("SNO", sno);
                    rd.SetParameterValue("BILLCOPY", typeb);
                    // Same export name rule.
                    rd.ExportToDisk(ExportFormatType.PortableDocFormat, path + Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-Bill-" + Convert.ToDateTime(label14.Text).ToString("dd MMMM yyyy") + ".pdf");
                    Class.WHATSAPPAUTOMATION.SendCustomerArrBillSms((path + Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-Bill-" + Convert.ToDateTime(label14.Text).ToString("dd MMMM yyyy") + ".pdf"), label10, defmsgtype, firm, session);
                    // Deleted after the send call.
                    File.Delete(Path.Combine(path, (Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-Bill-" + Convert.ToDateTime(label14.Text).ToString("dd MMMM yyyy") + ".pdf")));
                    // Released only when nothing above threw.
                    rd.Close();
                    rd.Dispose();
                }
                else
                {
                    // Every btype not matched above lands here: the consignee table as before, a
                    // single consignee subreport, and the wide line query.
                    String strsql = "SELECT ConsCustCode FROM APOS_BillPrint where Bill_No=@Bill_No and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                    da = new SqlDataAdapter(strsql, con);
                    da.SelectCommand.Parameters.AddWithValue("@Bill_No", currbillno);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dsCONS = new DataSet();
                    da.Fill(dsCONS, "APOS_BillPrint");
                    // No header row: dtConsignee keeps its earlier contents.
                    if (dsCONS.Tables["APOS_BillPrint"].Rows.Count > 0)
                    {
                        // A new consignee schema for this run.
                        dtConsignee = new DataTable();
                        DataRow row = null;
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
                        // Reset before appending the address parts.
                        consigneeoutput = "";
                        String sqlconsignee = "SELECT Title,Cust_Name,Cust_Address,Cust_Locality,Cust_City,Cust_State,Cust_StateCode,Cust_Country,Cust_PinCode,Cust_MobileNo,Cust_EmailId,Cust_PANNo,Cust_AADHAR,Cust_TINNO,Cust_GRT,Cust_CT from APOS_Customer where Cust_Code=@Cust_Code";
                        da = new SqlDataAdapter(sqlconsignee, con);
                        da.SelectCommand.Parameters.AddWithValue("@Cust_Code", dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString());
                        dsConsignee = new DataSet();
                        da.Fill(dsConsignee, "APOS_BillPrint");
                        // Consignee row only when the customer exists.
                        if (dsConsignee.Tables["APOS_BillPrint"].Rows.Count > 0)
                        {
                            // Address built with the same rules as the first branch.
                            consigneeoutput += (String.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString()) == true ? "" : dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString().Trim());
                            consigneeoutput += (String.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString()) == true ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString().Trim());
                            consigneeoutput += (String.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString()) == true ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString().Trim());
                            consigneeoutput += (String.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString()) == true ? "\n" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString().Trim());
                            consigneeoutput += (String.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString()) == true ? "\n" : "- " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString().Trim() + "\n");
                            consigneeoutput += (String.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString()) == true ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString().Trim());
                            consigneeoutput += (String.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString()) == true ? "" : " - " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString().Trim());
                            // The one consignee row.
                            row = dtConsignee.NewRow();
                            row["Cust_Code"] = dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString();
                            row["Title"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Title"].ToString();
                            row["Cust_Name"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Name"].ToString();
                            row["Cust_Address"] = consigneeoutput;
                            row["Cust_City"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString();
                            row["Cust_State"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString();
                            row["Cust_StateCode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString();
                            row["Cust_Country"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString();
                            row["Cust_Pincode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString();
                            row["Cust_MobileNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_MobileNo"].ToString();
                            row["Cust_EmailId"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_EmailId"].ToString();
                            row["Cust_PANNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PANNo"].ToString();
                            row["Cust_AADHAR"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_AADHAR"].ToString();
                            row["Cust_TINNO"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_TINNo"].ToString();
                            dtConsignee.Rows.Add(row);
                        }

                    }

                    // Generic line query, with the same joins, keys and S_No ordering as the named
                    // branches and the wide column set, including Cust_PANNO, RPoint, tenders and
                    // coupons.
                    sqlstring = "SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.IType, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Cashier,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Insurance,APOS_BillPrint.CNBNo,APOS_BillPrint.CNAmt,APOS_BillPrint.RBillNo,APOS_BillPrint.Remark,APOS_BillPrint.RCM,APOS_BillPrint.PrintQRBill,APOS_BillPrint.ConsActive,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_SaleInfo.PrintImage,APOS_SaleInfo.SignImage,APOS_SaleInfo.PrintSignImage,APOS_SaleInfo.PrintPaymentQR,APOS_SaleInfo.PrintTaxInfo,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_PANNO,APOS_Customer.Cust_AADHAR,APOS_Customer.Cust_PMBNo,APOS_Customer.Point as RPoint,APOS_Customer.Cust_GRT,APOS_Customer.Cust_CT,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.Point,APOS_BillPrint.Point_Type,APOS_BillPrint.Point_Discount,APOS_BillPrint.Cash,APOS_BillPrint.Credit_Card,APOS_BillPrint.Cust_Credit,APOS_BillPrint.Cheque,APOS_BillPrint.Transfer_Amt,APOS_BillPrint.Paid_Coupon,APOS_BillPrint.Loyality_Card,APOS_BillPrint.Offer,APOS_BillPrint.PAYTM,APOS_BillPrint.GPAY,APOS_BillPrint.PHONEPE,APOS_BillPrint.UPI,APOS_BillPrint.CouCode,APOS_BillPrint.CouAmt,APOS_Billing.TRDDISCAMT,APOS_Billing.PDISCAMT,APOS_Billing.COUDISCAMT,APOS_BillPrint.OLDPOINT,APOS_BillPrint.PaymentDue,APOS_BillPrint.PaymentDueDate,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType,APOS_BillPrint.BuyerOrderNo,APOS_BillPrint.BuyerOrderDate FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))";
                    da = new SqlDataAdapter(sqlstring, con);
                    // The four bill keys, bound by name.
                    da.SelectCommand.Parameters.AddWithValue("@Bill_No", currbillno);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    dt = new DataTable();
                    // Only dt is filled; the generic layout has one subreport.
                    da.Fill(dt);

                    rd = new ReportDocument();
                    // Whatever btype holds is used as the file name. An unknown value fails here
                    // when reportpath has no such .rpt, and the general catch shows the load
                    // error.
                    rd.Load(reportpath + btype + ".rpt");
                    // Subreport 0 is the consignee block, so any layout that reaches this branch
                    // must have it as its first subreport.
                    rd.Subreports[0].SetDataSource(dtConsignee);
                    rd.SetDataSource(dt);
                    // Same QR image rule as every other branch.
                    rd.SetParameterValue("PQRPATH", File.Exists(((qronnetworkpath.Equals("N") ? path : networkpath) + pcode + "-" + Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-" + session + "PQR.jpg")) && showdefqr.Equals("N") ? (qronnetworkpath.Equals("N") ? path : networkpath) + pcode + "-" + Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-" + session + "PQR.jpg" : reportpath + "DEFBANKPQR.jpg");
                    // Header carries cmpname.
                    rd.SetParameterValue("Header", cmpname);
                    rd.SetParameterValue("CSNAME", comsname);
                    rd.SetParameterValue("SNO", sno);
                    rd.SetParameterValue("BILLCOPY", typeb);
                    // Same export name rule.
                    rd.ExportToDisk(ExportFormatType.PortableDocFormat, path + Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-Bill-" + Convert.ToDateTime(label14.Text).ToString("dd MMMM yyyy") + ".pdf");
                    Class.WHATSAPPAUTOMATION.SendCustomerArrBillSms((path + Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-Bill-" + Convert.ToDateTime(label14.Text).ToString("dd MMMM yyyy") + ".pdf"), label10, defmsgtype, firm, session);
                    // Deleted after sending.
                    File.Delete(Path.Combine(path, (Class.REPLACEPATTERN.GetReplaceValue(currbillno) + "-Bill-" + Convert.ToDateTime(label14.Text).ToString("dd MMMM yyyy") + ".pdf")));
                    // Released on success.
                    rd.Close();
                    rd.Dispose();
                }

            }
            catch (SqlException ex)
            {
                // SqlException is caught before Exception because the more specific handler must
                // come first. Both show only the message text and leave the form as it is.
                MessageBox.Show(ex.Message.ToString());
            }
            catch (Exception ex)
            {
                // Covers everything else: Crystal load, binding or export errors, FormatException
                // from parsing label14.Text, index errors from Rows[0], file errors, and anything
                // thrown by the send call.
                MessageBox.Show(ex.Message.ToString());
            }
            finally
            {
                // Runs on success and on failure. Fill already returns the connection to closed
                // when it opened it, and Close on a closed SqlConnection does nothing, so this
                // only has an effect if the connection was left open elsewhere.
                con.Close();
            }
        }



        #endregion

        #region Connection Parameters
        /// <summary>
        /// One connection for the whole form, created from DBConnection.GetConnectionString when
        /// the form is constructed. Every adapter in the click handler uses it and opens and closes
        /// it around each Fill.
        /// </summary>
        SqlConnection con = new SqlConnection(POS.Class.DBConnection.GetConnectionString());
        SqlDataReader dr;
        /// <summary>
        /// dt starts null and dtConsignee starts as an empty, column-less table. That empty table
        /// is what a consignee subreport receives if no bill header row is ever found.
        /// </summary>
        DataTable dt, dtConsignee = new DataTable();
        DataGridView dgv = new DataGridView();
        DataGridViewRow row = null;
        /// <summary>
        /// dsCONS and dsConsignee hold the header and customer lookups of the latest run; each
        /// branch replaces them with new DataSets.
        /// </summary>
        DataSet ds, dsCONS, dsConsignee;
        /// <summary>
        /// Holds whichever adapter ran last; it is reassigned before every query.
        /// </summary>
        SqlDataAdapter da;
        /// <summary>
        /// sqlstring keeps the text of the last line-item query run in the handler. typeb,
        /// comsname, cmpname and consigneeoutput start as empty strings, so they are non-null when
        /// passed to SetParameterValue or appended to, until something assigns them otherwise.
        /// </summary>
        String sqlstring, billstring, typeb = "", custcode = "", comsname = "",fssainumber="",showlogo="",cmpname="",logopath="",curcode="",consigneeoutput="", curencini = "", cursymbini = "", curseparator = "", curothercur = "", curotherrate = "";
        #endregion

    }
}
