/*
 * Prints each bill a customer has in the current session and firm, one Crystal Reports job per
 * bill, in the layout named by btype. The click handler picks a branch by btype. Every branch
 * lists Bill_No values from APOS_CustBill for gcode, fills each bill's lines from a multi-table
 * join, loads reportpath + btype + ".rpt", binds the main report and its subreports, sets
 * parameters and prints to printernm. All branches but GT3-B16 also build a one-row consignee
 * table per bill. Form fields such as da, dt and rd are overwritten per bill. Any exception ends
 * the run with a message box.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using POS.Class;


namespace POS
{
    public partial class CustomerARR : Form
    {
        /// <summary>
        /// Reads gcode, session, firm, pcode, btype, reportpath, path, networkpath,
        /// qronnetworkpath, showdefqr, comsname, typeb, sno and printernm, plus cmpname in several
        /// branches, without changing them. It writes da, dt, rcurrbillno and rd on every bill.
        /// Nothing is returned: the result is printed pages and, on failure, one message box. The
        /// adapters use con whether it is open or closed.
        /// </summary>
        private void btnALLPRINT_Click(object sender, EventArgs e)
        {
            // One try block surrounds every branch. An exception on any bill therefore skips every
            // later bill in the list, while bills already sent to the printer stay printed.
            try
            {
                // The branch is chosen by exact, case-sensitive string equality on btype, and a
                // name not listed in any condition falls through to the final else branch. The
                // same btype also names the template file loaded in that branch. A new layout name
                // therefore needs a matching .rpt and, if its data differs from the fallback, its
                // own branch.
                if (btype == "GA4-B1" || btype == "GA4-B11")
                {
                    // Lists the customer's bills for this session and firm, and bills print in the
                    // order of this ORDER BY. If Bill_No is a text column the ordering goes
                    // character by character, so a number ending in 10 sorts before one ending in
                    // 9.
                    string RecArr = "select Bill_No from APOS_CustBill where Cust_Code=@Cust_Code and Session=@Session and Firm=@Firm order by Bill_No";
                    // SqlDataAdapter.Fill opens con when it is closed and closes it again after
                    // reading, so each query here stands on its own. The finally block still
                    // closes con in case it was already open when the handler started.
                    da = new SqlDataAdapter(RecArr, con);
                    // Parameters are added by name, with SQL types inferred from the values held
                    // in the fields. Session and firm also filter the header and line-item queries
                    // that follow, but the consignee customer lookup is filtered by code alone.
                    da.SelectCommand.Parameters.AddWithValue("@Cust_Code", gcode);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    // dt is replaced rather than cleared, so the fill builds a fresh schema
                    // holding only Bill_No.
                    dt = new DataTable();
                    da.Fill(dt);

                    // With no bills for this customer the branch prints nothing and shows no
                    // message.
                    if (dt.Rows.Count > 0)
                    {
                        // AsEnumerable is evaluated once when the loop starts. The loop keeps
                        // walking this Bill_No table even though dt is reassigned to the line-item
                        // table on every pass.
                        foreach (DataRow drArr in dt.AsEnumerable())
                        {
                            // rcurrbillno is a form field. It keys every later query in this pass
                            // and the QR image file name, and after the loop it still holds the
                            // last bill processed.
                            rcurrbillno = drArr["Bill_No"].ToString();

                            // Fetches the consignee code from the bill header for the same bill,
                            // POS code, session and firm. The bill list above is filtered only by
                            // customer, session and firm, so a listed bill stored under another
                            // POS code finds no header row here.
                            string SelCONS = "SELECT ConsCustCode FROM APOS_BillPrint where Bill_No=@Bill_No and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                            // A new adapter is built for each query, replacing the da field, so
                            // parameters from the previous query never carry over.
                            da = new SqlDataAdapter(SelCONS, con);
                            da.SelectCommand.Parameters.AddWithValue("@Bill_No", rcurrbillno);
                            da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                            da.SelectCommand.Parameters.AddWithValue("@Session", session);
                            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                            // A fresh DataSet per bill means the row count checked below reflects
                            // only this bill's header.
                            dsCONS = new DataSet();
                            // Naming the filled table APOS_BillPrint lets the code reach it with
                            // Tables["APOS_BillPrint"]. The name is only a key inside dsCONS.
                            da.Fill(dsCONS, "APOS_BillPrint");

                            //Consignee Details Start
                            if (dsCONS.Tables["APOS_BillPrint"].Rows.Count > 0)
                            {
                                // A new table is built for every bill that has a header row. Its
                                // fifteen string columns are the fields the consignee subreport
                                // receives by name, so renaming one here changes what that
                                // subreport can find.
                                dtConsignee = new DataTable();
                                // drConsignee is assigned only once a matching customer row is
                                // found.
                                DataRow drConsignee = null;
                                dtConsignee.Columns.Add("Cust_Code", typeof(string));
                                dtConsignee.Columns.Add("Title", typeof(string));
                                dtConsignee.Columns.Add("Cust_Name", typeof(string));
                                // Cust_Address will hold the composed multi-line address built
                                // below, not the raw street column.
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
                                // Reset for every bill because the pieces below are appended with
                                // +=. Without it, the previous consignee's address would prefix
                                // this one.
                                consigneeoutput = "";

                                // Reads the consignee's details from the customer master by code
                                // alone, with no session or firm filter. Only the first returned
                                // row is used below.
                                string SelConsignee =
                                    "SELECT Title,Cust_Name,Cust_Address,Cust_Locality,Cust_City,Cust_State,Cust_StateCode,Cust_Country,Cust_PinCode,Cust_MobileNo,Cust_EmailId,Cust_PANNo,Cust_AADHAR,Cust_TINNO,Cust_GRT,Cust_CT from APOS_Customer where Cust_Code=@Cust_Code";
                                da = new SqlDataAdapter(SelConsignee, con);
                                // The code is taken from the first header row only, so any further
                                // header rows for the same key are ignored.
                                da.SelectCommand.Parameters.AddWithValue("@Cust_Code", dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString());
                                dsConsignee = new DataSet();
                                // The filled table is again keyed APOS_BillPrint, now inside
                                // dsConsignee, even though it holds customer columns.
                                da.Fill(dsConsignee, "APOS_BillPrint");
                                // If the code matches no customer, dtConsignee keeps its columns
                                // but gets no row, and the subreport receives an empty table.
                                if (dsConsignee.Tables["APOS_BillPrint"].Rows.Count > 0)
                                {
                                    // Address pieces are joined in a fixed order. ToString on a
                                    // DBNull column gives an empty string, so a null counts as
                                    // missing. A value of only spaces is not empty: it passes the
                                    // check, adds its separator and then trims to nothing. The
                                    // street is added with no leading separator.
                                    consigneeoutput +=
                                        string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString())
                                            ? ""
                                            : dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString().Trim();
                                    // Locality adds ", " plus its trimmed text, or nothing at all.
                                    // If the street is missing and the locality is present, the
                                    // address therefore starts with ", ".
                                    consigneeoutput +=
                                        string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString())
                                            ? ""
                                            : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString().Trim();
                                    // City follows the same rule as locality: a separator and the
                                    // trimmed value, or nothing.
                                    consigneeoutput +=
                                        string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString())
                                            ? ""
                                            : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString().Trim();
                                    // A missing state adds a newline instead of nothing. When
                                    // state and state code are both missing, the first line ends
                                    // with two newlines; for example, street "X St" with every
                                    // other piece empty gives "X St\n\n".
                                    consigneeoutput +=
                                        string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString())
                                            ? "\n"
                                            : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString().Trim();
                                    // The state code is appended as "- " plus its value and a
                                    // newline, directly after the state text with no space before
                                    // the dash. Either way this step ends the first line, so
                                    // country and pin code start a second line.
                                    consigneeoutput +=
                                        string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString())
                                            ? "\n"
                                            : "- " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString().Trim() + "\n";
                                    // Country adds ", " even at the start of the second line.
                                    // Worked example: street "X St", locality empty, city "Town",
                                    // state "St", code "C1", country "Land", pin "P1" gives "X St,
                                    // Town, St- C1\n, Land - P1".
                                    consigneeoutput +=
                                        string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString())
                                            ? ""
                                            : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString().Trim();
                                    // Pin code adds " - " plus its value. With the country
                                    // missing, the second line starts with " - ", for example "\n
                                    // - P1".
                                    consigneeoutput +=
                                        string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString())
                                            ? ""
                                            : " - " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString().Trim();

                                    // One consignee row is made per bill: the code from the bill
                                    // header, the composed address, and the other fields copied
                                    // from the customer row.
                                    drConsignee = dtConsignee.NewRow();
                                    // The code comes from ConsCustCode because the customer query
                                    // does not select Cust_Code.
                                    drConsignee["Cust_Code"] = dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString();
                                    drConsignee["Title"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Title"].ToString();
                                    drConsignee["Cust_Name"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Name"].ToString();
                                    // The composed text replaces the street column, so the
                                    // subreport gets the full multi-line address from this one
                                    // field.
                                    drConsignee["Cust_Address"] = consigneeoutput;
                                    // City, state, state code, country and pin code are also
                                    // copied separately and untrimmed, in addition to their
                                    // trimmed forms inside the composed address.
                                    drConsignee["Cust_City"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString();
                                    drConsignee["Cust_State"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString();
                                    drConsignee["Cust_StateCode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString();
                                    drConsignee["Cust_Country"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString();
                                    // Name lookups on a DataRow fall back to a case-insensitive
                                    // match. Cust_Pincode here therefore reads the selected
                                    // Cust_PinCode, and Cust_TINNo below reads Cust_TINNO.
                                    drConsignee["Cust_Pincode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Pincode"].ToString();
                                    drConsignee["Cust_MobileNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_MobileNo"].ToString();
                                    drConsignee["Cust_EmailId"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_EmailId"].ToString();
                                    drConsignee["Cust_PANNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PANNo"].ToString();
                                    drConsignee["Cust_AADHAR"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_AADHAR"].ToString();
                                    drConsignee["Cust_TINNO"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_TINNo"].ToString();
                                    // After this the table holds exactly one row for this bill,
                                    // which is what the consignee subreport receives.
                                    dtConsignee.Rows.Add(drConsignee);
                                }
                            }

                            //Consignee Details End

                            string sel =
                                "SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.BarCode, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Remark,APOS_BillPrint.RCM,APOS_BillPrint.PrintQRBill,APOS_BillPrint.ConsActive,APOS_SaleInfo.Company_Code,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_SaleInfo.PrintImage,APOS_SaleInfo.SignImage,APOS_SaleInfo.PrintSignImage,APOS_SaleInfo.PrintPaymentQR,APOS_SaleInfo.PrintTaxInfo,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_EmailId,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_AADHAR,APOS_Customer.Cust_PANNO,APOS_Customer.Cust_PMBNo,APOS_Customer.Cust_GRT,APOS_Customer.Cust_CT,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType,APOS_BillPrint.BuyerOrderNo,APOS_BillPrint.BuyerOrderDate FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))";
                            // All joins are INNER. A bill line appears only if it has a
                            // purchase-master row for its item, location and firm, a header row, a
                            // sale-info row for its POS code and firm, an item-master row and a
                            // customer row. A line missing any of these is left off the printed
                            // bill.
                            da = new SqlDataAdapter(sel, con);
                            // Rows sort by the letters before the first digit of S_No, then by the
                            // number from that digit on, so "A2" precedes "A10". For "A10",
                            // PATINDEX gives 2, LEFT keeps "A" and the INT part is 10. An S_No
                            // with no digit makes the LEFT length negative, and a tail that is not
                            // all digits fails the INT conversion. SQL Server then raises an
                            // error, which the catch displays.
                            da.SelectCommand.Parameters.AddWithValue("@Bill_No", rcurrbillno);
                            // Columns present in two joined tables are aliased so each gets a
                            // fixed, distinct name in dt: line Discount as Expr1, line VAT as
                            // Expr2, header Date as Expr3, header SubTotal as Expr4, item-master
                            // Rate as Expr5 and line Taxable_Amt as Expr6. Renaming an alias
                            // changes the column the template sees.
                            da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                            da.SelectCommand.Parameters.AddWithValue("@Session", session);
                            // dt is rebound to the line items. Header, sale-info and customer
                            // values repeat on every line row because they come through the joins.
                            dt = new DataTable();
                            da.Fill(dt);
                            // A new report object is made for each bill and stored in the rd
                            // field, replacing the one closed at the end of the previous pass.
                            rd = new ReportDocument();
                            // reportpath is used as a bare prefix, so it needs its own trailing
                            // separator. btype is the file name: "GA4-B1" loads reportpath +
                            // "GA4-B1.rpt", and the same template is loaded again for every bill.
                            rd.Load(reportpath + btype + ".rpt");

                            // In this layout the first subreport is bound to the consignee table.
                            // Subreport order comes from the template, so the template needs a
                            // subreport at index 0 whose fields match those fifteen columns.
                            rd.Subreports[0].SetDataSource(dtConsignee);
                            // The main report gets one row per bill line from dt.
                            rd.SetDataSource(dt);
                            // PQRPATH gets the bill's own QR image when that file exists and
                            // showdefqr is "N"; otherwise it gets DEFBANKPQR.jpg under reportpath.
                            // The folder is path when qronnetworkpath is "N" and networkpath
                            // otherwise, used as a bare prefix. The file name is pcode + "-" +
                            // REPLACEPATTERN.GetReplaceValue(bill) + "-" + session + "PQR.jpg", so
                            // pcode "P1" and session "S1" give "P1-<value>-S1PQR.jpg". Because &&
                            // binds tighter than ?:, both conditions must hold.
                            rd.SetParameterValue("PQRPATH", File.Exists((qronnetworkpath.Equals("N")
                                ? path
                                : networkpath) + pcode + "-" + REPLACEPATTERN.GetReplaceValue(rcurrbillno) + "-" + session +
                                                                        "PQR.jpg") && showdefqr.Equals("N")
                                ? (qronnetworkpath.Equals("N")
                                    ? path
                                    : networkpath) + pcode + "-" + REPLACEPATTERN.GetReplaceValue(rcurrbillno) + "-" +
                                  session + "PQR.jpg"
                                : reportpath + "DEFBANKPQR.jpg");
                            // CMPNAME receives the firm value in this layout. Each template has
                            // its own parameter names, so the branches send different ones such as
                            // Header, Firm or CMPNAME.
                            rd.SetParameterValue("CMPNAME", firm);
                            // CSNAME, BILLCOPY and SNO are passed as held in comsname, typeb and
                            // sno, unchanged for every bill in the run.
                            rd.SetParameterValue("CSNAME", comsname);
                            rd.SetParameterValue("BILLCOPY", typeb);
                            rd.SetParameterValue("SNO", sno);
                            // Output goes straight to the named printer with no dialog or preview.
                            rd.PrintOptions.PrinterName = printernm;
                            // The arguments are one copy, collated, and start and end page 0,
                            // which Crystal Reports reads as all pages.
                            rd.PrintToPrinter(1, true, 0, 0);
                            // Closing and disposing before the next bill keeps only one loaded
                            // report at a time.
                            rd.Close();
                            rd.Dispose();
                        }
                    }
                }
                else if (btype == "GA5-B1" || btype == "GA5-B4")
                {
                    // Same bill list as the GA4-B1 branch. This branch differs in its line-item
                    // columns and report parameters.
                    string RecArr = "select Bill_No from APOS_CustBill where Cust_Code=@Cust_Code and Session=@Session and Firm=@Firm order by Bill_No";
                    da = new SqlDataAdapter(RecArr, con);
                    da.SelectCommand.Parameters.AddWithValue("@Cust_Code", gcode);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new DataTable();
                    da.Fill(dt);

                    if (dt.Rows.Count > 0)
                    {
                        // The loop and the per-bill consignee steps repeat the GA4-B1 branch line
                        // for line. A change there has to be repeated here and in the other
                        // branches that build the consignee table.
                        foreach (DataRow drArr in dt.AsEnumerable())
                        {
                            // Each pass starts by taking the bill number that keys the header,
                            // line-item and QR lookups.
                            rcurrbillno = drArr["Bill_No"].ToString();

                            // Header lookup again. If no row exists for this bill, POS code,
                            // session and firm, the whole consignee block is skipped.
                            string SelCONS =
                                "SELECT ConsCustCode FROM APOS_BillPrint where Bill_No=@Bill_No and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                            da = new SqlDataAdapter(SelCONS, con);
                            da.SelectCommand.Parameters.AddWithValue("@Bill_No", rcurrbillno);
                            da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                            da.SelectCommand.Parameters.AddWithValue("@Session", session);
                            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                            dsCONS = new DataSet();
                            // The result table is keyed APOS_BillPrint, as in the first branch.
                            da.Fill(dsCONS, "APOS_BillPrint");

                            //Consignee Details Start
                            if (dsCONS.Tables["APOS_BillPrint"].Rows.Count > 0)
                            {
                                // Built per bill with the same fifteen columns as in the first
                                // branch.
                                dtConsignee = new DataTable();
                                DataRow drConsignee = null;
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
                                // Cleared per bill before the pieces are appended.
                                consigneeoutput = "";

                                string SelConsignee =
                                    "SELECT Title,Cust_Name,Cust_Address,Cust_Locality,Cust_City,Cust_State,Cust_StateCode,Cust_Country,Cust_PinCode,Cust_MobileNo,Cust_EmailId,Cust_PANNo,Cust_AADHAR,Cust_TINNO,Cust_GRT,Cust_CT from APOS_Customer where Cust_Code=@Cust_Code";
                                da = new SqlDataAdapter(SelConsignee, con);
                                // The consignee code comes from the first header row only.
                                da.SelectCommand.Parameters.AddWithValue("@Cust_Code",
                                    dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString());
                                dsConsignee = new DataSet();
                                da.Fill(dsConsignee, "APOS_BillPrint");
                                // No customer row leaves an empty table for the subreport.
                                if (dsConsignee.Tables["APOS_BillPrint"].Rows.Count > 0)
                                {
                                    // Same composition rules as the first branch. For example,
                                    // street "X St" and locality "Lane" with city, state and code
                                    // missing give "X St, Lane\n\n".
                                    consigneeoutput +=
                                        string.IsNullOrEmpty(
                                            dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString())
                                            ? ""
                                            : dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString()
                                                .Trim();
                                    consigneeoutput +=
                                        string.IsNullOrEmpty(
                                            dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString())
                                            ? ""
                                            : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"]
                                                  .ToString().Trim();
                                    consigneeoutput +=
                                        string.IsNullOrEmpty(
                                            dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString())
                                            ? ""
                                            : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"]
                                                  .ToString().Trim();
                                    // A missing state still yields a newline here.
                                    consigneeoutput +=
                                        string.IsNullOrEmpty(
                                            dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString())
                                            ? "\n"
                                            : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"]
                                                  .ToString().Trim();
                                    // "- " plus the code and a newline closes the first line.
                                    consigneeoutput +=
                                        string.IsNullOrEmpty(
                                            dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString())
                                            ? "\n"
                                            : "- " +
                                              dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString()
                                                  .Trim() + "\n";
                                    // Country and pin code make up the second line, each with its
                                    // own separator.
                                    consigneeoutput +=
                                        string.IsNullOrEmpty(
                                            dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString())
                                            ? ""
                                            : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"]
                                                  .ToString().Trim();
                                    consigneeoutput +=
                                        string.IsNullOrEmpty(
                                            dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString())
                                            ? ""
                                            : " - " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"]
                                                  .ToString().Trim();

                                    // Row fields mirror the first branch, with the composed
                                    // address in Cust_Address.
                                    drConsignee = dtConsignee.NewRow();
                                    drConsignee["Cust_Code"] = dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString();
                                    drConsignee["Title"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Title"].ToString();
                                    drConsignee["Cust_Name"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Name"].ToString();
                                    drConsignee["Cust_Address"] = consigneeoutput;
                                    drConsignee["Cust_City"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString();
                                    drConsignee["Cust_State"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString();
                                    drConsignee["Cust_StateCode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString();
                                    drConsignee["Cust_Country"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString();
                                    drConsignee["Cust_Pincode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Pincode"].ToString();
                                    drConsignee["Cust_MobileNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_MobileNo"].ToString();
                                    drConsignee["Cust_EmailId"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_EmailId"].ToString();
                                    drConsignee["Cust_PANNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PANNo"].ToString();
                                    drConsignee["Cust_AADHAR"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_AADHAR"].ToString();
                                    // Cust_TINNo resolves to the selected Cust_TINNO through the
                                    // case-insensitive column lookup.
                                    drConsignee["Cust_TINNO"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_TINNo"].ToString();
                                    dtConsignee.Rows.Add(drConsignee);
                                }
                            }

                            //Consignee Details End

                            string sel =
                                "SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.IType, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage,APOS_Billing.CessPer,APOS_Billing.CessAmt, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Cashier,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Insurance,APOS_BillPrint.CNBNo,APOS_BillPrint.CNAmt,APOS_BillPrint.RBillNo,APOS_BillPrint.Remark,APOS_BillPrint.RCM,APOS_BillPrint.PrintQRBill,APOS_BillPrint.ConsActive,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_SaleInfo.PrintImage,APOS_SaleInfo.SignImage,APOS_SaleInfo.PrintSignImage,APOS_SaleInfo.PrintPaymentQR,APOS_SaleInfo.PrintTaxInfo,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_PANNO,APOS_Customer.Cust_AADHAR,APOS_Customer.Cust_PMBNo,APOS_Customer.Point as RPoint,APOS_Customer.Cust_GRT,APOS_Customer.Cust_CT,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.Point,APOS_BillPrint.Point_Type,APOS_BillPrint.Point_Discount,APOS_BillPrint.Cash,APOS_BillPrint.Credit_Card,APOS_BillPrint.Cust_Credit,APOS_BillPrint.Cheque,APOS_BillPrint.Transfer_Amt,APOS_BillPrint.Paid_Coupon,APOS_BillPrint.Loyality_Card,APOS_BillPrint.Offer,APOS_BillPrint.PAYTM,APOS_BillPrint.GPAY,APOS_BillPrint.PHONEPE,APOS_BillPrint.UPI,APOS_BillPrint.CouCode,APOS_BillPrint.CouAmt,APOS_Billing.TRDDISCAMT,APOS_Billing.PDISCAMT,APOS_Billing.COUDISCAMT,APOS_BillPrint.OLDPOINT,APOS_BillPrint.PaymentDue,APOS_BillPrint.PaymentDueDate,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType,APOS_BillPrint.BuyerOrderNo,APOS_BillPrint.BuyerOrderDate FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))";
                            // Compared with the first branch, this select adds IType, Cashier,
                            // Insurance, CNBNo, CNAmt, RBillNo, per-mode payment amounts, coupon
                            // and point columns, and PaymentDue. It aliases the customer's Point
                            // as RPoint because the header's Point is selected too. It omits
                            // BarCode, Company_Code and Cust_EmailId.
                            da = new SqlDataAdapter(sel, con);
                            da.SelectCommand.Parameters.AddWithValue("@Bill_No", rcurrbillno);
                            da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                            da.SelectCommand.Parameters.AddWithValue("@Session", session);
                            // Line items for the main report; the joins and ordering match the
                            // first branch.
                            dt = new DataTable();
                            da.Fill(dt);
                            rd = new ReportDocument();
                            // Loads GA5-B1.rpt or GA5-B4.rpt from reportpath, according to btype.
                            rd.Load(reportpath + btype + ".rpt");
                            // The consignee table goes to the first subreport, as in the first
                            // branch.
                            rd.Subreports[0].SetDataSource(dtConsignee);
                            rd.SetDataSource(dt);
                            // Same QR image rule as the first branch, checked on disk again for
                            // each bill.
                            rd.SetParameterValue("PQRPATH", File.Exists((qronnetworkpath.Equals("N")
                                ? path
                                : networkpath) + pcode + "-" + REPLACEPATTERN.GetReplaceValue(rcurrbillno) + "-" + session +
                                                                        "PQR.jpg") && showdefqr.Equals("N")
                                ? (qronnetworkpath.Equals("N")
                                    ? path
                                    : networkpath) + pcode + "-" + REPLACEPATTERN.GetReplaceValue(rcurrbillno) + "-" +
                                  session + "PQR.jpg"
                                : reportpath + "DEFBANKPQR.jpg");
                            // Firm is sent under two names, Firm and CMPNAME. The loaded template
                            // has to define every parameter name it is given.
                            rd.SetParameterValue("Firm", firm);
                            rd.SetParameterValue("CSNAME", comsname);
                            rd.SetParameterValue("CMPNAME", firm);
                            // Each call sets one named parameter, so the order of these calls does
                            // not matter.
                            rd.SetParameterValue("SNO", sno);
                            rd.SetParameterValue("BILLCOPY", typeb);
                            rd.PrintOptions.PrinterName = printernm;
                            // One collated copy of all pages.
                            rd.PrintToPrinter(1, true, 0, 0);
                            rd.Close();
                            rd.Dispose();
                        }
                    }
                }
                else if (btype == "GT3-B7")
                {
                    // Bill list as in the other branches.
                    string RecArr = "select Bill_No from APOS_CustBill where Cust_Code=@Cust_Code and Session=@Session and Firm=@Firm order by Bill_No";
                    da = new SqlDataAdapter(RecArr, con);
                    da.SelectCommand.Parameters.AddWithValue("@Cust_Code", gcode);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new DataTable();
                    da.Fill(dt);

                    if (dt.Rows.Count > 0)
                    {
                        // The per-bill loop and consignee block follow the first branch.
                        foreach (DataRow drArr in dt.AsEnumerable())
                        {
                            rcurrbillno = drArr["Bill_No"].ToString();

                            // Header lookup for the consignee code.
                            string SelCONS = "SELECT ConsCustCode FROM APOS_BillPrint where Bill_No=@Bill_No and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                            da = new SqlDataAdapter(SelCONS, con);
                            da.SelectCommand.Parameters.AddWithValue("@Bill_No", rcurrbillno);
                            da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                            da.SelectCommand.Parameters.AddWithValue("@Session", session);
                            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                            dsCONS = new DataSet();
                            da.Fill(dsCONS, "APOS_BillPrint");

                            //Consignee Details Start
                            if (dsCONS.Tables["APOS_BillPrint"].Rows.Count > 0)
                            {
                                // Consignee table rebuilt for each bill that has a header row.
                                dtConsignee = new DataTable();
                                DataRow drConsignee = null;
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

                                string SelConsignee =
                                    "SELECT Title,Cust_Name,Cust_Address,Cust_Locality,Cust_City,Cust_State,Cust_StateCode,Cust_Country,Cust_PinCode,Cust_MobileNo,Cust_EmailId,Cust_PANNo,Cust_AADHAR,Cust_TINNO,Cust_GRT,Cust_CT from APOS_Customer where Cust_Code=@Cust_Code";
                                da = new SqlDataAdapter(SelConsignee, con);
                                // Consignee code from the first header row.
                                da.SelectCommand.Parameters.AddWithValue("@Cust_Code", dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString());
                                dsConsignee = new DataSet();
                                da.Fill(dsConsignee, "APOS_BillPrint");
                                if (dsConsignee.Tables["APOS_BillPrint"].Rows.Count > 0)
                                {
                                    // Address composition as in the first branch.
                                    consigneeoutput +=
                                        string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString())
                                            ? ""
                                            : dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString().Trim();
                                    consigneeoutput +=
                                        string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString())
                                            ? ""
                                            : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString().Trim();
                                    consigneeoutput +=
                                        string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString())
                                            ? ""
                                            : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString().Trim();
                                    // Example with a state but no code: street "X St" and state
                                    // "St" give "X St, St\n".
                                    consigneeoutput +=
                                        string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString())
                                            ? "\n"
                                            : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString().Trim();
                                    consigneeoutput +=
                                        string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString())
                                            ? "\n"
                                            : "- " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString().Trim() + "\n";
                                    consigneeoutput +=
                                        string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString())
                                            ? ""
                                            : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString().Trim();
                                    consigneeoutput +=
                                        string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString())
                                            ? ""
                                            : " - " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString().Trim();

                                    // One row per bill, as in the first branch.
                                    drConsignee = dtConsignee.NewRow();
                                    drConsignee["Cust_Code"] = dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString();
                                    drConsignee["Title"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Title"].ToString();
                                    drConsignee["Cust_Name"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Name"].ToString();
                                    drConsignee["Cust_Address"] = consigneeoutput;
                                    drConsignee["Cust_City"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString();
                                    drConsignee["Cust_State"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString();
                                    drConsignee["Cust_StateCode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString();
                                    drConsignee["Cust_Country"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString();
                                    drConsignee["Cust_Pincode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Pincode"].ToString();
                                    drConsignee["Cust_MobileNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_MobileNo"].ToString();
                                    drConsignee["Cust_EmailId"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_EmailId"].ToString();
                                    drConsignee["Cust_PANNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PANNo"].ToString();
                                    drConsignee["Cust_AADHAR"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_AADHAR"].ToString();
                                    drConsignee["Cust_TINNO"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_TINNo"].ToString();
                                    dtConsignee.Rows.Add(drConsignee);
                                }
                            }

                            //Consignee Details End

                            string sel =
                                "SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_PurchaseMaster.Item_PrintName, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage,APOS_Billing.CessPer,APOS_Billing.CessAmt, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_BillPrint.Round_Value,APOS_Billing.VT,APOS_Billing.VT_Value,APOS_Billing.ST,APOS_Billing.ST_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_SaleInfo.Company_Code,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.PrintImage,APOS_SaleInfo.SignImage,APOS_SaleInfo.PrintSignImage,APOS_SaleInfo.PrintPaymentQR,APOS_SaleInfo.PrintTaxInfo,APOS_CustBill.Cust_Name,APOS_CustBill.Address,APOS_CustBill.Mobile_No,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.Remark,APOS_BillPrint.RCM,APOS_BillPrint.PrintQRBill,APOS_BillPrint.ConsActive,APOS_BillPrint.PaymentDue,APOS_BillPrint.PaymentDueDate,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType,APOS_BillPrint.BuyerOrderNo,APOS_BillPrint.BuyerOrderDate FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm Inner Join APOS_CustBill on APOS_Billing.Bill_No=APOS_CustBill.Bill_No and APOS_Billing.POS_Code=APOS_CustBill.POS_Code and APOS_Billing.Session=APOS_CustBill.Session where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))";
                            // Unlike the branches that join the customer master, this select takes
                            // Cust_Name, Address and Mobile_No from APOS_CustBill. That join
                            // matches on bill number, POS code and session. The select includes no
                            // HSN, IType or customer-master columns.
                            da = new SqlDataAdapter(sel, con);
                            // If APOS_CustBill holds more than one row for a bill, POS code and
                            // session, each line appears once per such row.
                            da.SelectCommand.Parameters.AddWithValue("@Bill_No", rcurrbillno);
                            da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                            da.SelectCommand.Parameters.AddWithValue("@Session", session);
                            dt = new DataTable();
                            // dt now holds the line items for the main report.
                            da.Fill(dt);
                            rd = new ReportDocument();
                            rd.Load(reportpath + btype + ".rpt");
                            // Consignee table to subreport 0.
                            rd.Subreports[0].SetDataSource(dtConsignee);
                            rd.SetDataSource(dt);
                            // QR image path chosen as in the first branch.
                            rd.SetParameterValue("PQRPATH", File.Exists((qronnetworkpath.Equals("N") ? path : networkpath) + pcode + "-" + REPLACEPATTERN.GetReplaceValue(rcurrbillno) + "-" + session + "PQR.jpg") && showdefqr.Equals("N") ? (qronnetworkpath.Equals("N") ? path : networkpath) + pcode + "-" + REPLACEPATTERN.GetReplaceValue(rcurrbillno) + "-" + session + "PQR.jpg" : reportpath + "DEFBANKPQR.jpg");
                            // Header receives firm in this layout, while several later branches
                            // send cmpname under the same name.
                            rd.SetParameterValue("Header", firm);
                            rd.SetParameterValue("CSNAME", comsname);
                            rd.SetParameterValue("SNO", sno);
                            rd.SetParameterValue("BILLCOPY", typeb);
                            rd.PrintOptions.PrinterName = printernm;
                            // One collated copy of all pages to printernm.
                            rd.PrintToPrinter(1, true, 0, 0);
                            rd.Close();
                            rd.Dispose();
                        }
                    }
                }
                else if (btype == "GA4-B2" || btype == "GA4-B9" || btype == "GA4-B10")
                {
                    // Bill list as before. btype selects one of three templates that share this
                    // branch's bindings.
                    string RecArr = "select Bill_No from APOS_CustBill where Cust_Code=@Cust_Code and Session=@Session and Firm=@Firm order by Bill_No";
                    da = new SqlDataAdapter(RecArr, con);
                    da.SelectCommand.Parameters.AddWithValue("@Cust_Code", gcode);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new DataTable();
                    da.Fill(dt);

                    if (dt.Rows.Count > 0)
                    {
                        foreach (DataRow drArr in dt.AsEnumerable())
                        {
                            // Bill number for this pass.
                            rcurrbillno = drArr["Bill_No"].ToString();

                            string SelCONS = "SELECT ConsCustCode FROM APOS_BillPrint where Bill_No=@Bill_No and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                            da = new SqlDataAdapter(SelCONS, con);
                            da.SelectCommand.Parameters.AddWithValue("@Bill_No", rcurrbillno);
                            da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                            da.SelectCommand.Parameters.AddWithValue("@Session", session);
                            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                            dsCONS = new DataSet();
                            da.Fill(dsCONS, "APOS_BillPrint");

                            //Consignee Details Start
                            if (dsCONS.Tables["APOS_BillPrint"].Rows.Count > 0)
                            {
                                // Consignee table rebuilt as in the first branch; in this layout
                                // it goes to the second subreport.
                                dtConsignee = new DataTable();
                                DataRow drConsignee = null;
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

                                string SelConsignee = "SELECT Title,Cust_Name,Cust_Address,Cust_Locality,Cust_City,Cust_State,Cust_StateCode,Cust_Country,Cust_PinCode,Cust_MobileNo,Cust_EmailId,Cust_PANNo,Cust_AADHAR,Cust_TINNO,Cust_GRT,Cust_CT from APOS_Customer where Cust_Code=@Cust_Code";
                                da = new SqlDataAdapter(SelConsignee, con);
                                // Consignee code from the first header row.
                                da.SelectCommand.Parameters.AddWithValue("@Cust_Code", dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString());
                                dsConsignee = new DataSet();
                                da.Fill(dsConsignee, "APOS_BillPrint");
                                // No customer row leaves an empty consignee table.
                                if (dsConsignee.Tables["APOS_BillPrint"].Rows.Count > 0)
                                {
                                    // Same address rules as the first branch, written one piece
                                    // per line.
                                    consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString()) ? "" : dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString().Trim();
                                    consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString().Trim();
                                    consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString().Trim();
                                    // A missing state still adds a newline.
                                    consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString()) ? "\n" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString().Trim();
                                    // The state code step closes the first line.
                                    consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString()) ? "\n" : "- " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString().Trim() + "\n";
                                    consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString().Trim();
                                    consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString()) ? "" : " - " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString().Trim();

                                    // One row per bill.
                                    drConsignee = dtConsignee.NewRow();
                                    drConsignee["Cust_Code"] = dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString();
                                    drConsignee["Title"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Title"].ToString();
                                    drConsignee["Cust_Name"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Name"].ToString();
                                    drConsignee["Cust_Address"] = consigneeoutput;
                                    drConsignee["Cust_City"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString();
                                    drConsignee["Cust_State"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString();
                                    drConsignee["Cust_StateCode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString();
                                    drConsignee["Cust_Country"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString();
                                    drConsignee["Cust_Pincode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Pincode"].ToString();
                                    drConsignee["Cust_MobileNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_MobileNo"].ToString();
                                    drConsignee["Cust_EmailId"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_EmailId"].ToString();
                                    drConsignee["Cust_PANNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PANNo"].ToString();
                                    drConsignee["Cust_AADHAR"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_AADHAR"].ToString();
                                    drConsignee["Cust_TINNO"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_TINNo"].ToString();
                                    dtConsignee.Rows.Add(drConsignee);
                                }
                            }
                            //Consignee Details End

                            string sel = "SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.IType, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage,APOS_Billing.CessPer,APOS_Billing.CessAmt, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Cashier,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Insurance,APOS_BillPrint.CNBNo,APOS_BillPrint.CNAmt,APOS_BillPrint.RBillNo,APOS_BillPrint.Remark,APOS_BillPrint.RCM,APOS_BillPrint.PrintQRBill,APOS_BillPrint.ConsActive,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_SaleInfo.PrintImage,APOS_SaleInfo.SignImage,APOS_SaleInfo.PrintSignImage,APOS_SaleInfo.PrintPaymentQR,APOS_SaleInfo.PrintTaxInfo,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_PANNO,APOS_Customer.Cust_AADHAR,APOS_Customer.Cust_PMBNo,APOS_Customer.Point as RPoint,APOS_Customer.Cust_GRT,APOS_Customer.Cust_CT,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.Point,APOS_BillPrint.Point_Type,APOS_BillPrint.Point_Discount,APOS_BillPrint.Cash,APOS_BillPrint.Credit_Card,APOS_BillPrint.Cust_Credit,APOS_BillPrint.Cheque,APOS_BillPrint.Transfer_Amt,APOS_BillPrint.Paid_Coupon,APOS_BillPrint.Loyality_Card,APOS_BillPrint.Offer,APOS_BillPrint.PAYTM,APOS_BillPrint.GPAY,APOS_BillPrint.PHONEPE,APOS_BillPrint.UPI,APOS_BillPrint.CouCode,APOS_BillPrint.CouAmt,APOS_Billing.TRDDISCAMT,APOS_Billing.PDISCAMT,APOS_Billing.COUDISCAMT,APOS_BillPrint.OLDPOINT,APOS_BillPrint.PaymentDue,APOS_BillPrint.PaymentDueDate,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType,APOS_BillPrint.BuyerOrderNo,APOS_BillPrint.BuyerOrderDate FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))";
                            // Line-item select with IType, Cashier, refund, payment-mode, coupon
                            // and point columns, and RPoint for the customer's Point.
                            da = new SqlDataAdapter(sel, con);
                            da.SelectCommand.Parameters.AddWithValue("@Bill_No", rcurrbillno);
                            da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                            da.SelectCommand.Parameters.AddWithValue("@Session", session);
                            // Two containers are filled from the same adapter and query: dt for
                            // the main report and ds.Tables[0] for a subreport. Each Fill runs the
                            // query again, so the database is read twice and the two tables are
                            // separate objects holding the same rows.
                            dt = new DataTable();
                            DataSet ds = new DataSet();
                            da.Fill(dt);
                            // ds gets a default table name because none is given, and it is
                            // reached as Tables[0].
                            da.Fill(ds);
                            rd = new ReportDocument();
                            rd.Load(reportpath + btype + ".rpt");
                            // Here subreport 0 takes the line items and subreport 1 the consignee
                            // table. These templates need at least two subreports in that order.
                            rd.Subreports[0].SetDataSource(ds.Tables[0]);
                            rd.Subreports[1].SetDataSource(dtConsignee);
                            rd.SetDataSource(dt);
                            // QR image path as before; Header then gets cmpname on the same line.
                            rd.SetParameterValue("PQRPATH", File.Exists((qronnetworkpath.Equals("N") ? path : networkpath) + pcode + "-" + REPLACEPATTERN.GetReplaceValue(rcurrbillno) + "-" + session + "PQR.jpg") && showdefqr.Equals("N") ? (qronnetworkpath.Equals("N") ? path : networkpath) + pcode + "-" + REPLACEPATTERN.GetReplaceValue(rcurrbillno) + "-" + session + "PQR.jpg" : reportpath + "DEFBANKPQR.jpg"); rd.SetParameterValue("Header", cmpname);
                            rd.SetParameterValue("CSNAME", comsname);
                            rd.SetParameterValue("SNO", sno);
                            rd.SetParameterValue("BILLCOPY", typeb);
                            rd.PrintOptions.PrinterName = printernm;
                            // The second argument false prints uncollated, still one copy of all
                            // pages.
                            rd.PrintToPrinter(1, false, 0, 0);
                            rd.Close();
                            rd.Dispose();
                        }
                    }
                }
                else if (btype == "GT3-B13" || btype == "GT3-B14" || btype == "GT3-B18" || btype == "GT3-B19" || btype == "GT3-B20" || btype == "GT3-B21" || btype == "GT3-B22" || btype == "GT3-B23" || btype == "GT3-TKHG")
                {
                    // Bill list for the nine GT3 layouts handled by this branch.
                    string RecArr = "select Bill_No from APOS_CustBill where Cust_Code=@Cust_Code and Session=@Session and Firm=@Firm order by Bill_No";
                    da = new SqlDataAdapter(RecArr, con);
                    da.SelectCommand.Parameters.AddWithValue("@Cust_Code", gcode);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new DataTable();
                    da.Fill(dt);

                    if (dt.Rows.Count > 0)
                    {
                        foreach (DataRow drArr in dt.AsEnumerable())
                        {
                            // Bill number for this pass.
                            rcurrbillno = drArr["Bill_No"].ToString();

                            string SelCONS = "SELECT ConsCustCode FROM APOS_BillPrint where Bill_No=@Bill_No and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                            da = new SqlDataAdapter(SelCONS, con);
                            da.SelectCommand.Parameters.AddWithValue("@Bill_No", rcurrbillno);
                            da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                            da.SelectCommand.Parameters.AddWithValue("@Session", session);
                            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                            dsCONS = new DataSet();
                            da.Fill(dsCONS, "APOS_BillPrint");

                            //Consignee Details Start
                            if (dsCONS.Tables["APOS_BillPrint"].Rows.Count > 0)
                            {
                                // Consignee table rebuilt for each bill with a header row.
                                dtConsignee = new DataTable();
                                DataRow drConsignee = null;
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

                                string SelConsignee = "SELECT Title,Cust_Name,Cust_Address,Cust_Locality,Cust_City,Cust_State,Cust_StateCode,Cust_Country,Cust_PinCode,Cust_MobileNo,Cust_EmailId,Cust_PANNo,Cust_AADHAR,Cust_TINNO,Cust_GRT,Cust_CT from APOS_Customer where Cust_Code=@Cust_Code";
                                da = new SqlDataAdapter(SelConsignee, con);
                                // Consignee code from the first header row.
                                da.SelectCommand.Parameters.AddWithValue("@Cust_Code", dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString());
                                dsConsignee = new DataSet();
                                da.Fill(dsConsignee, "APOS_BillPrint");
                                if (dsConsignee.Tables["APOS_BillPrint"].Rows.Count > 0)
                                {
                                    // Address composition as in the first branch.
                                    consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString()) ? "" : dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString().Trim();
                                    consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString().Trim();
                                    consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString().Trim();
                                    consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString()) ? "\n" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString().Trim();
                                    consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString()) ? "\n" : "- " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString().Trim() + "\n";
                                    consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString().Trim();
                                    consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString()) ? "" : " - " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString().Trim();

                                    // One consignee row per bill.
                                    drConsignee = dtConsignee.NewRow();
                                    drConsignee["Cust_Code"] = dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString();
                                    drConsignee["Title"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Title"].ToString();
                                    drConsignee["Cust_Name"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Name"].ToString();
                                    drConsignee["Cust_Address"] = consigneeoutput;
                                    drConsignee["Cust_City"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString();
                                    drConsignee["Cust_State"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString();
                                    drConsignee["Cust_StateCode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString();
                                    drConsignee["Cust_Country"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString();
                                    drConsignee["Cust_Pincode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Pincode"].ToString();
                                    drConsignee["Cust_MobileNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_MobileNo"].ToString();
                                    drConsignee["Cust_EmailId"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_EmailId"].ToString();
                                    drConsignee["Cust_PANNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PANNo"].ToString();
                                    drConsignee["Cust_AADHAR"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_AADHAR"].ToString();
                                    drConsignee["Cust_TINNO"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_TINNo"].ToString();
                                    dtConsignee.Rows.Add(drConsignee);
                                }
                            }
                            //Consignee Details End

                            string sel = "SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.IType, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage,APOS_Billing.CessPer,APOS_Billing.CessAmt, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Cashier,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Insurance,APOS_BillPrint.CNBNo,APOS_BillPrint.CNAmt,APOS_BillPrint.RBillNo,APOS_BillPrint.Remark,APOS_BillPrint.RCM,APOS_BillPrint.PrintQRBill,APOS_BillPrint.ConsActive,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_SaleInfo.PrintImage,APOS_SaleInfo.SignImage,APOS_SaleInfo.PrintSignImage,APOS_SaleInfo.PrintPaymentQR,APOS_SaleInfo.PrintTaxInfo,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_PANNO,APOS_Customer.Cust_AADHAR,APOS_Customer.Cust_PMBNo,APOS_Customer.Point as RPoint,APOS_Customer.Cust_GRT,APOS_Customer.Cust_CT,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.Point,APOS_BillPrint.Point_Type,APOS_BillPrint.Point_Discount,APOS_BillPrint.Cash,APOS_BillPrint.Credit_Card,APOS_BillPrint.Cust_Credit,APOS_BillPrint.Cheque,APOS_BillPrint.Transfer_Amt,APOS_BillPrint.Paid_Coupon,APOS_BillPrint.Loyality_Card,APOS_BillPrint.Offer,APOS_BillPrint.PAYTM,APOS_BillPrint.GPAY,APOS_BillPrint.PHONEPE,APOS_BillPrint.UPI,APOS_BillPrint.CouCode,APOS_BillPrint.CouAmt,APOS_Billing.TRDDISCAMT,APOS_Billing.PDISCAMT,APOS_Billing.COUDISCAMT,APOS_BillPrint.OLDPOINT,APOS_BillPrint.PaymentDue,APOS_BillPrint.PaymentDueDate,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType,APOS_BillPrint.BuyerOrderNo,APOS_BillPrint.BuyerOrderDate FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))";
                            // Same select as the GA4-B2 branch. The nine templates share its
                            // columns and its two-subreport binding.
                            da = new SqlDataAdapter(sel, con);
                            da.SelectCommand.Parameters.AddWithValue("@Bill_No", rcurrbillno);
                            da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                            da.SelectCommand.Parameters.AddWithValue("@Session", session);
                            dt = new DataTable();
                            // A second fill of the same query gives the line-item subreport its
                            // own table.
                            DataSet ds = new DataSet();
                            da.Fill(dt);
                            da.Fill(ds);
                            rd = new ReportDocument();
                            rd.Load(reportpath + btype + ".rpt");
                            // Subreport 0 gets the line items and subreport 1 the consignee table,
                            // as in the GA4-B2 branch.
                            rd.Subreports[0].SetDataSource(ds.Tables[0]);
                            rd.Subreports[1].SetDataSource(dtConsignee);
                            rd.SetDataSource(dt);
                            // QR image path, then Header gets cmpname.
                            rd.SetParameterValue("PQRPATH", File.Exists((qronnetworkpath.Equals("N") ? path : networkpath) + pcode + "-" + REPLACEPATTERN.GetReplaceValue(rcurrbillno) + "-" + session + "PQR.jpg") && showdefqr.Equals("N") ? (qronnetworkpath.Equals("N") ? path : networkpath) + pcode + "-" + REPLACEPATTERN.GetReplaceValue(rcurrbillno) + "-" + session + "PQR.jpg" : reportpath + "DEFBANKPQR.jpg"); rd.SetParameterValue("Header", cmpname);
                            rd.SetParameterValue("CSNAME", comsname);
                            rd.SetParameterValue("SNO", sno);
                            rd.SetParameterValue("BILLCOPY", typeb);
                            rd.PrintOptions.PrinterName = printernm;
                            // Uncollated single copy of all pages.
                            rd.PrintToPrinter(1, false, 0, 0);
                            rd.Close();
                            rd.Dispose();
                        }
                    }
                }
                else if (btype == "GT3-B16")
                {
                    // SRBILL holds the refund bill number linked to the current bill and is
                    // overwritten on each pass.
                    string SRBILL = "";
                    // Bill list as in the other branches.
                    string RecArr = "select Bill_No from APOS_CustBill where Cust_Code=@Cust_Code and Session=@Session and Firm=@Firm order by Bill_No";
                    da = new SqlDataAdapter(RecArr, con);
                    da.SelectCommand.Parameters.AddWithValue("@Cust_Code", gcode);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new DataTable();
                    da.Fill(dt);

                    if (dt.Rows.Count > 0)
                    {
                        foreach (DataRow drArr in dt.AsEnumerable())
                        {
                            // Bill number for this pass.
                            rcurrbillno = drArr["Bill_No"].ToString();

                            // This layout has no consignee lookup. The first query fetches the
                            // current bill's lines, including the header's RBillNo and the
                            // customer's Cust_Identifier.
                            string selsrcode = "SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.IType, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Cashier,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Insurance,APOS_BillPrint.CNBNo,APOS_BillPrint.CNAmt,APOS_BillPrint.RBillNo,APOS_BillPrint.Remark,APOS_BillPrint.RCM,APOS_BillPrint.PrintQRBill,APOS_BillPrint.ConsActive,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_SaleInfo.PrintImage,APOS_SaleInfo.SignImage,APOS_SaleInfo.PrintSignImage,APOS_SaleInfo.PrintPaymentQR,APOS_SaleInfo.PrintTaxInfo,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_Identifier,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_PANNO,APOS_Customer.Cust_AADHAR,APOS_Customer.Cust_PMBNo,APOS_Customer.Point as RPoint,APOS_Customer.Cust_GRT,APOS_Customer.Cust_CT,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.Point,APOS_BillPrint.Point_Type,APOS_BillPrint.Point_Discount,APOS_BillPrint.Cash,APOS_BillPrint.Credit_Card,APOS_BillPrint.Cust_Credit,APOS_BillPrint.Cheque,APOS_BillPrint.Transfer_Amt,APOS_BillPrint.Paid_Coupon,APOS_BillPrint.Loyality_Card,APOS_BillPrint.Offer,APOS_BillPrint.PAYTM,APOS_BillPrint.GPAY,APOS_BillPrint.PHONEPE,APOS_BillPrint.UPI,APOS_BillPrint.CouCode,APOS_BillPrint.CouAmt,APOS_Billing.TRDDISCAMT,APOS_Billing.PDISCAMT,APOS_Billing.COUDISCAMT,APOS_BillPrint.OLDPOINT,APOS_BillPrint.PaymentDue,APOS_BillPrint.PaymentDueDate,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType,APOS_BillPrint.BuyerOrderNo,APOS_BillPrint.BuyerOrderDate FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))";
                            da = new SqlDataAdapter(selsrcode, con);
                            da.SelectCommand.Parameters.AddWithValue("@Bill_No", rcurrbillno);
                            da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                            da.SelectCommand.Parameters.AddWithValue("@Session", session);
                            // dt and dssrcode are two separate fills of this query. dt feeds the
                            // main report; dssrcode feeds the first subreport and supplies
                            // RBillNo.
                            dt = new DataTable();
                            DataSet dssrcode = new DataSet();
                            da.Fill(dt);
                            da.Fill(dssrcode);

                            // RBillNo is read from the first line row, and every row carries the
                            // same header value through the join. A bill with no line rows makes
                            // Rows[0] throw, and the catch then ends the whole run.
                            SRBILL = dssrcode.Tables[0].Rows[0]["RBillNo"].ToString();

                            // Fetches lines of the refund bill: bill number SRBILL with header
                            // Sett_Type "Refund", and Sett_Type also matched between line and
                            // header. There is no sale-info join, so company and image columns are
                            // absent from this table.
                            string sel2 = "SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_BillPrint.RBillNo,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.IType, APOS_PurchaseMaster.UOM,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Cashier,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Insurance,APOS_BillPrint.CNBNo,APOS_BillPrint.CNAmt,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.Point,APOS_BillPrint.Point_Type,APOS_BillPrint.Point_Discount,APOS_BillPrint.Cash,APOS_BillPrint.Credit_Card,APOS_BillPrint.Cust_Credit,APOS_BillPrint.Cheque,APOS_BillPrint.Transfer_Amt,APOS_BillPrint.Paid_Coupon,APOS_BillPrint.Loyality_Card,APOS_BillPrint.Offer,APOS_BillPrint.PAYTM,APOS_BillPrint.Remark,APOS_BillPrint.RCM FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code  and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.Sett_Type=APOS_BillPrint.Sett_Type and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code  where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.Sett_Type='Refund' and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))";
                            da = new SqlDataAdapter(sel2, con);
                            // The bill number bound here is SRBILL, not rcurrbillno. If no refund
                            // header matches, ds2 receives an empty table.
                            da.SelectCommand.Parameters.AddWithValue("@Bill_No", SRBILL);
                            da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                            da.SelectCommand.Parameters.AddWithValue("@Session", session);
                            DataSet ds2 = new DataSet();
                            // Fill creates ds2.Tables[0] even when no rows come back, so the
                            // binding below has a table to use.
                            da.Fill(ds2);
                            rd = new ReportDocument();
                            rd.Load(reportpath + btype + ".rpt");
                            // Subreport 0 shows the current bill's lines and subreport 1 the
                            // refund lines. The main report also gets the current bill's lines
                            // through dt.
                            rd.Subreports[0].SetDataSource(dssrcode.Tables[0]);
                            rd.Subreports[1].SetDataSource(ds2.Tables[0]);
                            rd.SetDataSource(dt);
                            // The QR image path is built from the current bill number, not the
                            // refund bill; Header then gets cmpname.
                            rd.SetParameterValue("PQRPATH", File.Exists((qronnetworkpath.Equals("N") ? path : networkpath) + pcode + "-" + REPLACEPATTERN.GetReplaceValue(rcurrbillno) + "-" + session + "PQR.jpg") && showdefqr.Equals("N") ? (qronnetworkpath.Equals("N") ? path : networkpath) + pcode + "-" + REPLACEPATTERN.GetReplaceValue(rcurrbillno) + "-" + session + "PQR.jpg" : reportpath + "DEFBANKPQR.jpg"); rd.SetParameterValue("Header", cmpname);
                            rd.SetParameterValue("CSNAME", comsname);
                            rd.SetParameterValue("SNO", sno);
                            // RBILLNO carries SRBILL into the report as a parameter, in addition
                            // to its presence in the refund table.
                            rd.SetParameterValue("RBILLNO", SRBILL);
                            rd.SetParameterValue("BILLCOPY", typeb);
                            rd.PrintOptions.PrinterName = printernm;
                            // Collated single copy of all pages.
                            rd.PrintToPrinter(1, true, 0, 0);
                            rd.Close();
                            rd.Dispose();
                        }
                    }
                }

                else if (btype == "GA4-B3" || btype == "GA5-B5")
                {
                    // Bill list as in the other branches.
                    string RecArr = "select Bill_No from APOS_CustBill where Cust_Code=@Cust_Code and Session=@Session and Firm=@Firm order by Bill_No";
                    da = new SqlDataAdapter(RecArr, con);
                    da.SelectCommand.Parameters.AddWithValue("@Cust_Code", gcode);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new DataTable();
                    da.Fill(dt);

                    if (dt.Rows.Count > 0)
                    {
                        foreach (DataRow drArr in dt.AsEnumerable())
                        {
                            // Bill number for this pass.
                            rcurrbillno = drArr["Bill_No"].ToString();

                            string SelCONS = "SELECT ConsCustCode FROM APOS_BillPrint where Bill_No=@Bill_No and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                            da = new SqlDataAdapter(SelCONS, con);
                            da.SelectCommand.Parameters.AddWithValue("@Bill_No", rcurrbillno);
                            da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                            da.SelectCommand.Parameters.AddWithValue("@Session", session);
                            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                            dsCONS = new DataSet();
                            da.Fill(dsCONS, "APOS_BillPrint");

                            //Consignee Details Start
                            if (dsCONS.Tables["APOS_BillPrint"].Rows.Count > 0)
                            {
                                // Consignee table rebuilt per bill, as in the first branch.
                                dtConsignee = new DataTable();
                                DataRow drConsignee = null;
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

                                string SelConsignee = "SELECT Title,Cust_Name,Cust_Address,Cust_Locality,Cust_City,Cust_State,Cust_StateCode,Cust_Country,Cust_PinCode,Cust_MobileNo,Cust_EmailId,Cust_PANNo,Cust_AADHAR,Cust_TINNO,Cust_GRT,Cust_CT from APOS_Customer where Cust_Code=@Cust_Code";
                                da = new SqlDataAdapter(SelConsignee, con);
                                // Consignee code from the first header row.
                                da.SelectCommand.Parameters.AddWithValue("@Cust_Code", dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString());
                                dsConsignee = new DataSet();
                                da.Fill(dsConsignee, "APOS_BillPrint");
                                if (dsConsignee.Tables["APOS_BillPrint"].Rows.Count > 0)
                                {
                                    // Same address composition rules as the first branch.
                                    consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString()) ? "" : dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString().Trim();
                                    consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString().Trim();
                                    consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString().Trim();
                                    consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString()) ? "\n" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString().Trim();
                                    consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString()) ? "\n" : "- " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString().Trim() + "\n";
                                    consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString().Trim();
                                    consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString()) ? "" : " - " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString().Trim();

                                    // One consignee row per bill.
                                    drConsignee = dtConsignee.NewRow();
                                    drConsignee["Cust_Code"] = dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString();
                                    drConsignee["Title"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Title"].ToString();
                                    drConsignee["Cust_Name"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Name"].ToString();
                                    drConsignee["Cust_Address"] = consigneeoutput;
                                    drConsignee["Cust_City"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString();
                                    drConsignee["Cust_State"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString();
                                    drConsignee["Cust_StateCode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString();
                                    drConsignee["Cust_Country"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString();
                                    drConsignee["Cust_Pincode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Pincode"].ToString();
                                    drConsignee["Cust_MobileNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_MobileNo"].ToString();
                                    drConsignee["Cust_EmailId"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_EmailId"].ToString();
                                    drConsignee["Cust_PANNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PANNo"].ToString();
                                    drConsignee["Cust_AADHAR"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_AADHAR"].ToString();
                                    drConsignee["Cust_TINNO"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_TINNo"].ToString();
                                    dtConsignee.Rows.Add(drConsignee);
                                }
                            }
                            //Consignee Details End

                            string sel = "SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage,APOS_Billing.CessPer,APOS_Billing.CessAmt, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_SaleInfo.Company_Code,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_SaleInfo.PrintImage,APOS_SaleInfo.SignImage,APOS_SaleInfo.PrintSignImage,APOS_SaleInfo.PrintPaymentQR,APOS_SaleInfo.PrintTaxInfo,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_PMBNo,APOS_Customer.Cust_GRT,APOS_Customer.Cust_CT,APOS_Customer.TCode,APOS_Customer.TName,APOS_Customer.Remark as CustRemark,APOS_Customer.MemJoinDate,APOS_Customer.MemValidity,APOS_Customer.Category,APOS_Customer.Programme,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.Point,APOS_BillPrint.Point_Type,APOS_BillPrint.Point_Discount,APOS_BillPrint.Remark,APOS_BillPrint.RCM,APOS_BillPrint.PrintQRBill,APOS_BillPrint.ConsActive,APOS_BillPrint.BTCode,APOS_BillPrint.BTName,APOS_BillPrint.BCategory,APOS_BillPrint.BProgramme,APOS_BillPrint.BMemJoinDate,APOS_BillPrint.BMemValidity,APOS_BillPrint.BRemark,APOS_PurchaseMaster.Pair,APOS_PurchaseMaster.Carton,APOS_BillPrint.PaymentDue,APOS_BillPrint.PaymentDueDate,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType,APOS_BillPrint.BuyerOrderNo,APOS_BillPrint.BuyerOrderDate FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))";
                            // Adds the customer master's membership and trade columns (TCode,
                            // TName, MemJoinDate, MemValidity, Category, Programme), the header's
                            // B-prefixed counterparts, and Pair and Carton from the purchase
                            // master. The customer's Remark is aliased CustRemark to keep it apart
                            // from the header Remark.
                            da = new SqlDataAdapter(sel, con);
                            da.SelectCommand.Parameters.AddWithValue("@Bill_No", rcurrbillno);
                            da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                            da.SelectCommand.Parameters.AddWithValue("@Session", session);
                            dt = new DataTable();
                            // dt for the main report and ds for the first subreport, each from its
                            // own run of the query.
                            DataSet ds = new DataSet();
                            da.Fill(dt);
                            da.Fill(ds);
                            rd = new ReportDocument();
                            rd.Load(reportpath + btype + ".rpt");
                            // Line items to subreport 0 and consignee table to subreport 1, as in
                            // the GA4-B2 branch.
                            rd.Subreports[0].SetDataSource(ds.Tables[0]);
                            rd.Subreports[1].SetDataSource(dtConsignee);
                            rd.SetDataSource(dt);
                            // QR image path as before, then Header gets cmpname.
                            rd.SetParameterValue("PQRPATH", File.Exists((qronnetworkpath.Equals("N") ? path : networkpath) + pcode + "-" + REPLACEPATTERN.GetReplaceValue(rcurrbillno) + "-" + session + "PQR.jpg") && showdefqr.Equals("N") ? (qronnetworkpath.Equals("N") ? path : networkpath) + pcode + "-" + REPLACEPATTERN.GetReplaceValue(rcurrbillno) + "-" + session + "PQR.jpg" : reportpath + "DEFBANKPQR.jpg"); rd.SetParameterValue("Header", cmpname);
                            rd.SetParameterValue("CSNAME", comsname);
                            rd.SetParameterValue("SNO", sno);
                            rd.SetParameterValue("BILLCOPY", typeb);
                            rd.PrintOptions.PrinterName = printernm;
                            // Collated single copy of all pages.
                            rd.PrintToPrinter(1, true, 0, 0);
                            rd.Close();
                            rd.Dispose();
                        }
                    }
                }
                else
                {
                    // Fallback for any btype not matched above; bill list as in the other
                    // branches.
                    string RecArr = "select Bill_No from APOS_CustBill where Cust_Code=@Cust_Code and Session=@Session and Firm=@Firm order by Bill_No";
                    da = new SqlDataAdapter(RecArr, con);
                    da.SelectCommand.Parameters.AddWithValue("@Cust_Code", gcode);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new DataTable();
                    da.Fill(dt);

                    if (dt.Rows.Count > 0)
                    {
                        foreach (DataRow drArr in dt.AsEnumerable())
                        {
                            // Bill number for this pass.
                            rcurrbillno = drArr["Bill_No"].ToString();

                            string SelCONS = "SELECT ConsCustCode FROM APOS_BillPrint where Bill_No=@Bill_No and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                            da = new SqlDataAdapter(SelCONS, con);
                            da.SelectCommand.Parameters.AddWithValue("@Bill_No", rcurrbillno);
                            da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                            da.SelectCommand.Parameters.AddWithValue("@Session", session);
                            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                            dsCONS = new DataSet();
                            da.Fill(dsCONS, "APOS_BillPrint");

                            //Consignee Details Start
                            if (dsCONS.Tables["APOS_BillPrint"].Rows.Count > 0)
                            {
                                // Consignee table rebuilt per bill, as in the first branch.
                                dtConsignee = new DataTable();
                                DataRow drConsignee = null;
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

                                string SelConsignee = "SELECT Title,Cust_Name,Cust_Address,Cust_Locality,Cust_City,Cust_State,Cust_StateCode,Cust_Country,Cust_PinCode,Cust_MobileNo,Cust_EmailId,Cust_PANNo,Cust_AADHAR,Cust_TINNO,Cust_GRT,Cust_CT from APOS_Customer where Cust_Code=@Cust_Code";
                                da = new SqlDataAdapter(SelConsignee, con);
                                // Consignee code from the first header row.
                                da.SelectCommand.Parameters.AddWithValue("@Cust_Code", dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString());
                                dsConsignee = new DataSet();
                                da.Fill(dsConsignee, "APOS_BillPrint");
                                if (dsConsignee.Tables["APOS_BillPrint"].Rows.Count > 0)
                                {
                                    // Same address composition rules as the first branch.
                                    consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString()) ? "" : dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString().Trim();
                                    consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString().Trim();
                                    consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString().Trim();
                                    consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString()) ? "\n" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString().Trim();
                                    consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString()) ? "\n" : "- " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString().Trim() + "\n";
                                    consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString().Trim();
                                    consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString()) ? "" : " - " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString().Trim();

                                    // One consignee row per bill.
                                    drConsignee = dtConsignee.NewRow();
                                    drConsignee["Cust_Code"] = dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString();
                                    drConsignee["Title"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Title"].ToString();
                                    drConsignee["Cust_Name"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Name"].ToString();
                                    drConsignee["Cust_Address"] = consigneeoutput;
                                    drConsignee["Cust_City"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString();
                                    drConsignee["Cust_State"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString();
                                    drConsignee["Cust_StateCode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString();
                                    drConsignee["Cust_Country"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString();
                                    drConsignee["Cust_Pincode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Pincode"].ToString();
                                    drConsignee["Cust_MobileNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_MobileNo"].ToString();
                                    drConsignee["Cust_EmailId"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_EmailId"].ToString();
                                    drConsignee["Cust_PANNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PANNo"].ToString();
                                    drConsignee["Cust_AADHAR"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_AADHAR"].ToString();
                                    drConsignee["Cust_TINNO"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_TINNo"].ToString();
                                    dtConsignee.Rows.Add(drConsignee);
                                }
                            }
                            //Consignee Details End

                            string sel = "SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.IType, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Cashier,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Insurance,APOS_BillPrint.CNBNo,APOS_BillPrint.CNAmt,APOS_BillPrint.RBillNo,APOS_BillPrint.Remark,APOS_BillPrint.RCM,APOS_BillPrint.PrintQRBill,APOS_BillPrint.ConsActive,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_SaleInfo.PrintImage,APOS_SaleInfo.SignImage,APOS_SaleInfo.PrintSignImage,APOS_SaleInfo.PrintPaymentQR,APOS_SaleInfo.PrintTaxInfo,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_PANNO,APOS_Customer.Cust_AADHAR,APOS_Customer.Cust_PMBNo,APOS_Customer.Point as RPoint,APOS_Customer.Cust_GRT,APOS_Customer.Cust_CT,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.Point,APOS_BillPrint.Point_Type,APOS_BillPrint.Point_Discount,APOS_BillPrint.Cash,APOS_BillPrint.Credit_Card,APOS_BillPrint.Cust_Credit,APOS_BillPrint.Cheque,APOS_BillPrint.Transfer_Amt,APOS_BillPrint.Paid_Coupon,APOS_BillPrint.Loyality_Card,APOS_BillPrint.Offer,APOS_BillPrint.PAYTM,APOS_BillPrint.GPAY,APOS_BillPrint.PHONEPE,APOS_BillPrint.UPI,APOS_BillPrint.CouCode,APOS_BillPrint.CouAmt,APOS_Billing.TRDDISCAMT,APOS_Billing.PDISCAMT,APOS_Billing.COUDISCAMT,APOS_BillPrint.OLDPOINT,APOS_BillPrint.PaymentDue,APOS_BillPrint.PaymentDueDate,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType,APOS_BillPrint.BuyerOrderNo,APOS_BillPrint.BuyerOrderDate FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))";
                            // Fallback select with IType, Cashier, refund columns, payment modes,
                            // coupons, points and RPoint.
                            da = new SqlDataAdapter(sel, con);
                            da.SelectCommand.Parameters.AddWithValue("@Bill_No", rcurrbillno);
                            da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                            da.SelectCommand.Parameters.AddWithValue("@Session", session);
                            dt = new DataTable();
                            da.Fill(dt);
                            rd = new ReportDocument();
                            // Loads whatever template btype names. An unlisted name still needs a
                            // matching .rpt under reportpath, or Load fails and the catch shows
                            // the error.
                            rd.Load(reportpath + btype + ".rpt");

                            // Single-subreport binding like the first branch: consignee table at
                            // index 0.
                            rd.Subreports[0].SetDataSource(dtConsignee);
                            rd.SetDataSource(dt);
                            // QR image path chosen as in the first branch.
                            rd.SetParameterValue("PQRPATH", File.Exists((qronnetworkpath.Equals("N")
                                ? path
                                : networkpath) + pcode + "-" + REPLACEPATTERN.GetReplaceValue(rcurrbillno) + "-" + session +
                                                                        "PQR.jpg") && showdefqr.Equals("N")
                                ? (qronnetworkpath.Equals("N")
                                    ? path
                                    : networkpath) + pcode + "-" + REPLACEPATTERN.GetReplaceValue(rcurrbillno) + "-" +
                                  session + "PQR.jpg"
                                : reportpath + "DEFBANKPQR.jpg");
                            // Header gets cmpname.
                            rd.SetParameterValue("Header", cmpname);
                            rd.SetParameterValue("CSNAME", comsname);
                            rd.SetParameterValue("SNO", sno);
                            rd.SetParameterValue("BILLCOPY", typeb);
                            rd.PrintOptions.PrinterName = printernm;
                            // Collated single copy of all pages.
                            rd.PrintToPrinter(1, true, 0, 0);
                            rd.Close();
                            rd.Dispose();
                        }
                    }
                }
            }
            catch (SqlException SQLex)
            {
                // A database error from any query shows the server's message, and the remaining
                // bills are skipped.
                MessageBox.Show(SQLex.Message.ToString());
            }
            catch (Exception ex)
            {
                // Any other failure, such as a template that cannot be loaded or a subreport index
                // the template lacks, ends the run the same way.
                MessageBox.Show(ex.Message.ToString());
            }
            finally
            {
                // Runs on success and on failure. Closing an already closed SqlConnection does not
                // throw, so this is harmless when Fill has already closed it.
                con.Close();
            }
        }

    }
}
