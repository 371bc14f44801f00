/*
 * Prints the bill whose number is in txtBillNo through Crystal Reports, then any coupons issued
 * against it. getPrint first reads the POS print settings into form fields and lets a chosen
 * format override the bill type. It then branches on that type: most branches build a one-row
 * consignee table, and every branch runs a line-item query whose rows feed a .rpt layout named
 * after the type. Each copy is printed and, when WhatsApp sending is on, exported to PDF, sent and
 * deleted. Failures show a message box and call getClear, and con is closed on every exit.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Sockets;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using System.Drawing.Imaging;
using System.ComponentModel;

namespace POS
{
    public partial class POSBilling : Form
    {

        /// <summary>
        /// Takes no arguments and returns nothing. Its inputs are form state: txtBillNo, date,
        /// session, getposcode, firm, the folder and printer fields, and the Y/N switches. Its
        /// outputs are printed pages, PDF files, and the shared fields it overwrites (da, ds, dt,
        /// dsCONS, dsConsignee, dtConsignee and the settings fields). The bill and its
        /// APOS_BillPrint row must already be saved, because every query finds the bill by number,
        /// date, POS code, firm and session. GETSSMS runs only when every earlier step succeeded;
        /// getClear runs instead on any exception.
        /// </summary>
        private void getPrint()
        {
            // An exception leaves this block at the step that failed, so the remaining copies,
            // coupons and GETSSMS are skipped. Pages already printed and messages already sent
            // stay as they are.
            try
            {
                // Print settings are kept per POS code and firm. Copies, Bill_Type, Coupon_Type,
                // Coupon_Copies and Coupon_Print drive the printing that follows.
                string s = "select SBS,Copies,Bill_Printing,Bill_Type,Coupon_Type,Coupon_Copies,Coupon_Print,ED from APOS_SaleInfo where POS_Code=@POS_Code and Firm=@Firm";
                da = new SqlDataAdapter(s, con);
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_SaleInfo");
                // With no matching row, the settings fields keep the values they held before this
                // call, and printing goes ahead with them.
                if (ds.Tables["APOS_SaleInfo"].Rows.Count > 0)
                {
                    // Only the first row is read. If several rows share the POS code and firm, the
                    // others are ignored.
                    sbs = ds.Tables["APOS_SaleInfo"].Rows[0]["SBS"].ToString();
                    // Copies is converted through its string form. A NULL column becomes an empty
                    // string, Convert.ToInt32 throws FormatException, and the general catch
                    // reports it. A value of 0 or less makes every bill copy loop below run zero
                    // times, while coupons and GETSSMS still run.
                    copies = Convert.ToInt32(ds.Tables["APOS_SaleInfo"].Rows[0]["Copies"].ToString());
                    bprint = ds.Tables["APOS_SaleInfo"].Rows[0]["Bill_Printing"].ToString();
                    btype = ds.Tables["APOS_SaleInfo"].Rows[0]["Bill_Type"].ToString();
                    coupontype = ds.Tables["APOS_SaleInfo"].Rows[0]["Coupon_Type"].ToString();
                    // Coupon_Copies is converted the same way. It sets how many times the coupon
                    // layout is printed near the end of the method.
                    couponcopies = Convert.ToInt32(ds.Tables["APOS_SaleInfo"].Rows[0]["Coupon_Copies"].ToString());
                    // Coupon_Print is kept as text and later compared with the exact string
                    // "True". A bit column converts through ToString to "True" or "False", so any
                    // other spelling turns coupon printing off.
                    couponprint = ds.Tables["APOS_SaleInfo"].Rows[0]["Coupon_Print"].ToString();
                    extdetail = ds.Tables["APOS_SaleInfo"].Rows[0]["ED"].ToString();
                }

                // When sformat is "Y", billformat replaces the layout read from APOS_SaleInfo. The
                // override happens before BillTypeConfigure and the branch test, so both see it,
                // and the .rpt loaded below is named after the overriding value.
                if (sformat == "Y")
                {
                    btype = billformat;
                }
                // BillTypeConfigure runs once btype is final and before any report is loaded.
                // Every branch below also reads reportpath, printernm, cmpname, comsname and sno,
                // so those must hold usable values by then.
                BillTypeConfigure();

                // The branch chosen here decides three things: which line-item columns are
                // fetched, which subreport gets which table, and which parameters the layout
                // receives. An unlisted btype falls to the final else branch, which still loads
                // reportpath + btype + ".rpt". Any layout name therefore works only if its file,
                // subreport count and parameter names match what that branch supplies.
                if (btype == "GA4-B1" || btype == "GA4-B11")
                {
                    // Finds the consignee customer code stored on the bill header. The date is
                    // passed as a DateTime that the client parses from the date string using the
                    // current culture. The line-item query below instead passes the text and has
                    // SQL Server parse it with style 103 (dd/mm/yyyy). Both must give the same day
                    // for the consignee and the items to come from the same bill.
                    string s2 = "SELECT ConsCustCode FROM APOS_BillPrint where Bill_No=@Bill_No and Date=@Date and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                    da = new SqlDataAdapter(s2, con);
                    da.SelectCommand.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                    da.SelectCommand.Parameters.AddWithValue("@Date", Convert.ToDateTime(date));
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dsCONS = new DataSet();
                    da.Fill(dsCONS, "APOS_BillPrint");
                    // dtConsignee is assigned a new table only when the bill header row is found.
                    // Otherwise the field is not reassigned here before it is handed to the
                    // subreport.
                    if (dsCONS.Tables["APOS_BillPrint"].Rows.Count > 0)
                    {
                        // The schema has fifteen string columns, and this table is what the
                        // consignee subreport receives. A new DataTable is created each time, so
                        // rows added for an earlier bill are not carried into this one.
                        dtConsignee = new DataTable();
                        DataRow datRow = null;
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
                        // consigneeoutput is a shared field, so it is cleared before the address
                        // pieces are appended. Without the reset, the previous bill's address
                        // would prefix this one.
                        consigneeoutput = "";
                        // Loads the consignee's customer record by the code just found. The result
                        // table is named APOS_BillPrint even though it holds APOS_Customer rows,
                        // and the code below looks it up by that name.
                        string s4 = "SELECT Title,Cust_Name,Cust_Address,Cust_Locality,Cust_City,Cust_State,Cust_StateCode,Cust_Country,Cust_PinCode,Cust_MobileNo,Cust_EmailId,Cust_PANNo,Cust_AADHAR,Cust_TINNO,Cust_GRT,Cust_CT from APOS_Customer where Cust_Code=@Cust_Code";
                        da = new SqlDataAdapter(s4, con);
                        // A NULL ConsCustCode becomes an empty string through ToString and is used
                        // as the lookup code as it stands.
                        da.SelectCommand.Parameters.AddWithValue("@Cust_Code", dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString());
                        dsConsignee = new DataSet();
                        da.Fill(dsConsignee, "APOS_BillPrint");
                        // With no customer row for the code, dtConsignee keeps its columns but
                        // gets no rows, so the subreport receives an empty table.
                        if (dsConsignee.Tables["APOS_BillPrint"].Rows.Count > 0)
                        {
                            // Builds a two-line address from the customer fields. NULL columns
                            // come back as empty strings from ToString and are skipped. A value of
                            // only spaces passes the check, trims to nothing, and still adds its
                            // separator. Example with Address A, Locality L, City C, State S,
                            // StateCode K, Country N and PinCode P: "A", then "A, L", "A, L, C",
                            // "A, L, C, S", "A, L, C, S- K" plus a newline, then ", N" and " - P".
                            // The second printed line therefore reads ", N - P".
                            consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString()) ? "" : dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Address"].ToString().Trim();
                            consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Locality"].ToString().Trim();
                            consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString().Trim();
                            // The line break depends on State and StateCode. An empty State adds
                            // one newline, an empty StateCode adds another, and a present
                            // StateCode ends with one. With both empty, "A, L, C" is followed by
                            // two breaks. With only State empty, the result is "A, L, C", a
                            // newline, "- K", and a newline.
                            consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString()) ? "\n" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString().Trim();
                            consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString()) ? "\n" : "- " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString().Trim() + "\n";
                            consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString()) ? "" : ", " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString().Trim();
                            consigneeoutput += string.IsNullOrEmpty(dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString()) ? "" : " - " + dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PinCode"].ToString().Trim();
                            // The consignee row takes Cust_Code from the bill header, because the
                            // customer query does not return it. Cust_Locality is not set, so the
                            // locality appears only inside the combined Cust_Address. The other
                            // fields are copied untrimmed from the customer row.
                            datRow = dtConsignee.NewRow();
                            datRow["Cust_Code"] = dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString();
                            datRow["Title"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Title"].ToString();
                            datRow["Cust_Name"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Name"].ToString();
                            datRow["Cust_Address"] = consigneeoutput;
                            datRow["Cust_City"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString();
                            datRow["Cust_State"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString();
                            datRow["Cust_StateCode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString();
                            datRow["Cust_Country"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString();
                            datRow["Cust_Pincode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Pincode"].ToString();
                            datRow["Cust_MobileNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_MobileNo"].ToString();
                            datRow["Cust_EmailId"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_EmailId"].ToString();
                            datRow["Cust_PANNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PANNo"].ToString();
                            datRow["Cust_AADHAR"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_AADHAR"].ToString();
                            // DataRow lookups by name ignore case when no two columns differ only
                            // by case. So Cust_TINNo here reads the Cust_TINNO column, and
                            // Cust_Pincode above reads Cust_PinCode.
                            datRow["Cust_TINNO"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_TINNo"].ToString();
                            // Exactly one row is added, so the subreport sees a single consignee.
                            dtConsignee.Rows.Add(datRow);
                        }
                    }

                    // Returns one row per bill line, with the bill header, POS settings and
                    // customer fields repeated on each row. Every join is INNER, so a line drops
                    // out if its item lacks an APOS_PurchaseMaster row for the same Location and
                    // Firm, lacks an APOS_Item_Master row for the same POS and Firm, or has no
                    // customer in APOS_Customer. The aliases Expr1 to Expr6 separate same-named
                    // columns, e.g. line Discount (Expr1) vs header Discount, line Rate vs item
                    // master Rate (Expr5), line Date vs header Date (Expr3).
                    string s1 = "SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.BarCode, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Remark,APOS_BillPrint.RCM,APOS_BillPrint.PrintQRBill,APOS_BillPrint.ConsActive,APOS_SaleInfo.Company_Code,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_SaleInfo.PrintImage,APOS_SaleInfo.SignImage,APOS_SaleInfo.PrintSignImage,APOS_SaleInfo.PrintPaymentQR,APOS_SaleInfo.PrintTaxInfo,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_Locality,APOS_Customer.Cust_PinCode,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_EmailId,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_AADHAR,APOS_Customer.Cust_PANNO,APOS_Customer.Cust_PMBNo,APOS_Customer.Cust_GRT,APOS_Customer.Cust_CT,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.PaymentDue,APOS_BillPrint.PaymentDueDate,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType,APOS_BillPrint.BuyerOrderNo,APOS_BillPrint.BuyerOrderDate FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code  where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.Date=Convert(DateTime,@DateText,103) and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))";

                    da = new SqlDataAdapter(s1, con);
                    // The bill number is trimmed the same way in every query and file name in this
                    // method, so all of them refer to the same bill.
                    da.SelectCommand.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                    // @DateText is sent as text and converted in the WHERE clause with style 103,
                    // so date must be in day/month/year order. The consignee query above relies on
                    // Convert.ToDateTime reading that same string.
                    da.SelectCommand.Parameters.AddWithValue("@DateText", date);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    dt = new DataTable();
                    // dt is filled once and shared by every copy printed below. It is a form
                    // field, so after the method returns it holds the coupon rows if coupons were
                    // fetched, and these bill lines otherwise.
                    da.Fill(dt);
                    // Each pass prints one copy. Copies = 2 therefore produces two separate print
                    // jobs rather than one job with two copies.
                    for (int j = 0; j < copies; j++)
                    {
                        // A new ReportDocument is loaded for each copy and closed and disposed at
                        // the end of its pass, before the next copy is created.
                        ReportDocument rd = new ReportDocument();
                        // The layout file is reportpath, then btype, then .rpt, so btype must
                        // match a file name in that folder. A missing file makes Load throw, and
                        // the general catch reports it.
                        rd.Load(reportpath + btype + ".rpt");
                        // This branch's layouts take one subreport, the consignee, at index 0; the
                        // line items go only to the main report.
                        rd.Subreports[0].SetDataSource(dtConsignee);
                        rd.SetDataSource(dt);
                        // && binds tighter than ?:, so the bill's own QR image is used only when
                        // the file exists and showdefqr is "N"; otherwise reportpath +
                        // DEFBANKPQR.jpg. The image folder is path when qronnetworkpath is "N" and
                        // networkpath otherwise. The file name is POS code, dash, bill number
                        // after REPLACEPATTERN.GetReplaceValue, dash, session, PQR.jpg; POS P1,
                        // replaced bill X and session S1 give P1-X-S1PQR.jpg. Both folder fields
                        // need a trailing separator.
                        rd.SetParameterValue("PQRPATH", File.Exists((qronnetworkpath.Equals("N") ? path : networkpath) + getposcode + "-" + POS.Class.REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-" + session + "PQR.jpg") && showdefqr.Equals("N") ? (qronnetworkpath.Equals("N") ? path : networkpath) + getposcode + "-" + POS.Class.REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-" + session + "PQR.jpg" : reportpath + "DEFBANKPQR.jpg");
                        // This layout takes the firm in CMPNAME, not the Header parameter that the
                        // other layouts get from cmpname.
                        rd.SetParameterValue("CMPNAME", firm);
                        rd.SetParameterValue("CSNAME", comsname);
                        // Every copy gets the label ORIGINAL; the loop does not vary it by copy
                        // number.
                        rd.SetParameterValue("BILLCOPY", "ORIGINAL");
                        rd.SetParameterValue("SNO", sno);
                        // Bill copies go to printernm, while coupons later use couponprinternm, so
                        // the two can go to different printers.
                        rd.PrintOptions.PrinterName = printernm;
                        // The arguments request one copy, collated, with start and end page 0,
                        // which Crystal Reports reads as all pages.
                        rd.PrintToPrinter(1, true, 0, 0);
                        // The WhatsApp step sits inside the copy loop. With Copies = 3 and
                        // wasalebill = "Y", the same bill is exported, sent and deleted three
                        // times.
                        if (wasalebill == "Y")
                        {
                            // The PDF name is path, the replaced bill number, -Bill-, the date as
                            // two-digit day, full month name and four-digit year, and .pdf. The
                            // date string is parsed again here with the current culture, so a
                            // value that fails to parse throws after the page has already printed.
                            rd.ExportToDisk(ExportFormatType.PortableDocFormat, path + POS.Class.REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-Bill-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf");
                            // The file must exist when SendSaleBillSms is called, because it is
                            // deleted right afterwards. The contact textbox, defmsgtype, firm and
                            // session are passed on unchanged.
                            POS.Class.WHATSAPPAUTOMATION.SendSaleBillSms(path + POS.Class.REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-Bill-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf", txtContactNo, defmsgtype, firm, session);
                            // The export builds the name by concatenation and the delete uses
                            // Path.Combine. They reach the same file when path ends in a directory
                            // separator, which the other path-built names here also require.
                            File.Delete(Path.Combine(path, POS.Class.REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-Bill-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf"));
                        }
                        rd.Close();
                        rd.Dispose();
                    }
                }
                else if (btype == "GA5-B1" || btype == "GA5-B4")
                {
                    // GA5-B1 and GA5-B4 build the consignee table exactly as the first branch
                    // does. They differ afterwards in the line-item columns and the parameters
                    // passed.
                    string s2 = "SELECT ConsCustCode FROM APOS_BillPrint where Bill_No=@Bill_No and Date=@Date and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                    da = new SqlDataAdapter(s2, con);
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
                        DataRow datRow = null;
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
                        string s4 = "SELECT Title,Cust_Name,Cust_Address,Cust_Locality,Cust_City,Cust_State,Cust_StateCode,Cust_Country,Cust_PinCode,Cust_MobileNo,Cust_EmailId,Cust_PANNo,Cust_AADHAR,Cust_TINNO,Cust_GRT,Cust_CT from APOS_Customer where Cust_Code=@Cust_Code";
                        da = new SqlDataAdapter(s4, con);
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
                            datRow = dtConsignee.NewRow();
                            datRow["Cust_Code"] = dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString();
                            datRow["Title"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Title"].ToString();
                            datRow["Cust_Name"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Name"].ToString();
                            datRow["Cust_Address"] = consigneeoutput;
                            datRow["Cust_City"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString();
                            datRow["Cust_State"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString();
                            datRow["Cust_StateCode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString();
                            datRow["Cust_Country"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString();
                            datRow["Cust_Pincode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Pincode"].ToString();
                            datRow["Cust_MobileNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_MobileNo"].ToString();
                            datRow["Cust_EmailId"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_EmailId"].ToString();
                            datRow["Cust_PANNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PANNo"].ToString();
                            datRow["Cust_AADHAR"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_AADHAR"].ToString();
                            datRow["Cust_TINNO"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_TINNo"].ToString();
                            dtConsignee.Rows.Add(datRow);
                        }
                    }
                    // Lines are ordered by S_No split at its first digit: the text before it sorts
                    // as text, and the rest is converted to INT and sorts as a number. So A2 comes
                    // before A10, which plain text order would reverse. Each S_No must contain a
                    // digit and be all digits from there on. PATINDEX returning 0 gives LEFT a
                    // negative length, and a tail such as 1B cannot convert to INT; either raises
                    // a SqlException.
                    string s1 = "SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.IType, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Cashier,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Insurance,APOS_BillPrint.CNBNo,APOS_BillPrint.CNAmt,APOS_BillPrint.RBillNo,APOS_BillPrint.Remark,APOS_BillPrint.RCM,APOS_BillPrint.PrintQRBill,APOS_BillPrint.ConsActive,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_SaleInfo.PrintImage,APOS_SaleInfo.SignImage,APOS_SaleInfo.PrintSignImage,APOS_SaleInfo.PrintPaymentQR,APOS_SaleInfo.PrintTaxInfo,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_Locality,APOS_Customer.Cust_PinCode,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_PANNO,APOS_Customer.Cust_AADHAR,APOS_Customer.Point as RPoint,APOS_Customer.Cust_PMBNo,APOS_Customer.Cust_GRT,APOS_Customer.Cust_CT,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.Point,APOS_BillPrint.Point_Type,APOS_BillPrint.Point_Discount,APOS_BillPrint.Cash,APOS_BillPrint.Credit_Card,APOS_BillPrint.Cust_Credit,APOS_BillPrint.Cheque,APOS_BillPrint.Transfer_Amt,APOS_BillPrint.Paid_Coupon,APOS_BillPrint.Loyality_Card,APOS_BillPrint.Offer,APOS_BillPrint.PAYTM,APOS_BillPrint.GPAY,APOS_BillPrint.PHONEPE,APOS_BillPrint.UPI,APOS_BillPrint.CouCode,APOS_BillPrint.CouAmt,APOS_Billing.TRDDISCAMT,APOS_Billing.PDISCAMT,APOS_Billing.COUDISCAMT,APOS_BillPrint.OLDPOINT,APOS_BillPrint.PaymentDue,APOS_BillPrint.PaymentDueDate,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType,APOS_BillPrint.BuyerOrderNo,APOS_BillPrint.BuyerOrderDate FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code  where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.Date=Convert(DateTime,@DateText,103) and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))";

                    // Compared with the first branch's query, this one adds Cashier, IType,
                    // RBillNo, the Insurance, CNBNo and CNAmt fields, and the point fields with
                    // customer Point as RPoint. It also adds one amount column per payment mode,
                    // such as Cash, Credit_Card, Cheque, PAYTM, GPAY, PHONEPE and UPI. It does not
                    // return BarCode, Company_Code or Cust_EmailId.
                    da = new SqlDataAdapter(s1, con);
                    da.SelectCommand.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                    da.SelectCommand.Parameters.AddWithValue("@DateText", date);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    // dt is replaced by a new table for this branch, so only this bill's lines
                    // reach the report.
                    dt = new DataTable();
                    da.Fill(dt);
                    for (int j = 0; j < copies; j++)
                    {
                        ReportDocument rd = new ReportDocument();
                        rd.Load(reportpath + btype + ".rpt");
                        // These two layouts also take the consignee table as their only subreport.
                        rd.Subreports[0].SetDataSource(dtConsignee);
                        rd.SetDataSource(dt);
                        rd.SetParameterValue("PQRPATH", File.Exists((qronnetworkpath.Equals("N") ? path : networkpath) + getposcode + "-" + POS.Class.REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-" + session + "PQR.jpg") && showdefqr.Equals("N") ? (qronnetworkpath.Equals("N") ? path : networkpath) + getposcode + "-" + POS.Class.REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-" + session + "PQR.jpg" : reportpath + "DEFBANKPQR.jpg");
                        // Both Firm and CMPNAME get the firm value. SetParameterValue throws when
                        // the layout has no parameter of that name, so each branch passes exactly
                        // the names its layouts define.
                        rd.SetParameterValue("Firm", firm);
                        rd.SetParameterValue("CSNAME", comsname);
                        rd.SetParameterValue("CMPNAME", firm);
                        rd.SetParameterValue("SNO", sno);
                        rd.SetParameterValue("BILLCOPY", "ORIGINAL");
                        rd.PrintOptions.PrinterName = printernm;
                        rd.PrintToPrinter(1, true, 0, 0);
                        if (wasalebill == "Y")
                        {
                            rd.ExportToDisk(ExportFormatType.PortableDocFormat, path + POS.Class.REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-Bill-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf");
                            POS.Class.WHATSAPPAUTOMATION.SendSaleBillSms(path + POS.Class.REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-Bill-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf", txtContactNo, defmsgtype, firm, session);
                            File.Delete(Path.Combine(path, POS.Class.REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-Bill-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf"));
                        }
                        rd.Close();
                        rd.Dispose();
                    }
                }
                else if (btype == "GA4-B2" || btype == "GA4-B9" || btype == "GA4-B10")
                {
                    // The three layouts here take two subreports: the line items again at index 0
                    // and the consignee at index 1.
                    string s2 = "SELECT ConsCustCode FROM APOS_BillPrint where Bill_No=@Bill_No and Date=@Date and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                    da = new SqlDataAdapter(s2, con);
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
                        DataRow datRow = null;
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
                        string s4 = "SELECT Title,Cust_Name,Cust_Address,Cust_Locality,Cust_City,Cust_State,Cust_StateCode,Cust_Country,Cust_PinCode,Cust_MobileNo,Cust_EmailId,Cust_PANNo,Cust_AADHAR,Cust_TINNO,Cust_GRT,Cust_CT from APOS_Customer where Cust_Code=@Cust_Code";
                        da = new SqlDataAdapter(s4, con);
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
                            datRow = dtConsignee.NewRow();
                            datRow["Cust_Code"] = dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString();
                            datRow["Title"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Title"].ToString();
                            datRow["Cust_Name"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Name"].ToString();
                            datRow["Cust_Address"] = consigneeoutput;
                            datRow["Cust_City"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString();
                            datRow["Cust_State"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString();
                            datRow["Cust_StateCode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString();
                            datRow["Cust_Country"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString();
                            datRow["Cust_Pincode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Pincode"].ToString();
                            datRow["Cust_MobileNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_MobileNo"].ToString();
                            datRow["Cust_EmailId"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_EmailId"].ToString();
                            datRow["Cust_PANNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PANNo"].ToString();
                            datRow["Cust_AADHAR"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_AADHAR"].ToString();
                            datRow["Cust_TINNO"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_TINNo"].ToString();
                            dtConsignee.Rows.Add(datRow);
                        }
                    }
                    // The same columns as in the GA5 branch are fetched, so these layouts read the
                    // same field set.
                    string s1 = "SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.IType, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Cashier,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Insurance,APOS_BillPrint.CNBNo,APOS_BillPrint.CNAmt,APOS_BillPrint.RBillNo,APOS_BillPrint.Remark,APOS_BillPrint.RCM,APOS_BillPrint.PrintQRBill,APOS_BillPrint.ConsActive,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_SaleInfo.PrintImage,APOS_SaleInfo.SignImage,APOS_SaleInfo.PrintSignImage,APOS_SaleInfo.PrintPaymentQR,APOS_SaleInfo.PrintTaxInfo,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_Locality,APOS_Customer.Cust_PinCode,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_PANNO,APOS_Customer.Cust_AADHAR,APOS_Customer.Point as RPoint,APOS_Customer.Cust_PMBNo,APOS_Customer.Cust_GRT,APOS_Customer.Cust_CT,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.Point,APOS_BillPrint.Point_Type,APOS_BillPrint.Point_Discount,APOS_BillPrint.Cash,APOS_BillPrint.Credit_Card,APOS_BillPrint.Cust_Credit,APOS_BillPrint.Cheque,APOS_BillPrint.Transfer_Amt,APOS_BillPrint.Paid_Coupon,APOS_BillPrint.Loyality_Card,APOS_BillPrint.Offer,APOS_BillPrint.PAYTM,APOS_BillPrint.GPAY,APOS_BillPrint.PHONEPE,APOS_BillPrint.UPI,APOS_BillPrint.CouCode,APOS_BillPrint.CouAmt,APOS_Billing.TRDDISCAMT,APOS_Billing.PDISCAMT,APOS_Billing.COUDISCAMT,APOS_BillPrint.OLDPOINT,APOS_BillPrint.PaymentDue,APOS_BillPrint.PaymentDueDate,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType,APOS_BillPrint.BuyerOrderNo,APOS_BillPrint.BuyerOrderDate FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code  where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.Date=Convert(DateTime,@DateText,103) and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))";

                    da = new SqlDataAdapter(s1, con);
                    da.SelectCommand.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                    da.SelectCommand.Parameters.AddWithValue("@DateText", date);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    dt = new DataTable();
                    // ds2 receives a second copy of the line items for subreport 0. Calling Fill
                    // twice runs the query twice, so the main report and the subreport get
                    // separate DataTable instances rather than one shared table.
                    DataSet ds2 = new DataSet();
                    da.Fill(dt);
                    da.Fill(ds2);
                    for (int j = 0; j < copies; j++)
                    {
                        ReportDocument rd = new ReportDocument();
                        rd.Load(reportpath + btype + ".rpt");
                        // Index 0 receives the line items from ds2 and index 1 the consignee. A
                        // layout with fewer than two subreports makes the index throw, and the
                        // general catch reports it.
                        rd.Subreports[0].SetDataSource(ds2.Tables[0]);
                        rd.Subreports[1].SetDataSource(dtConsignee);
                        rd.SetDataSource(dt);
                        rd.SetParameterValue("PQRPATH", File.Exists((qronnetworkpath.Equals("N") ? path : networkpath) + getposcode + "-" + POS.Class.REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-" + session + "PQR.jpg") && showdefqr.Equals("N") ? (qronnetworkpath.Equals("N") ? path : networkpath) + getposcode + "-" + POS.Class.REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-" + session + "PQR.jpg" : reportpath + "DEFBANKPQR.jpg");
                        // These layouts read their heading from the Header parameter, filled from
                        // cmpname, rather than taking the firm as CMPNAME.
                        rd.SetParameterValue("Header", cmpname);
                        rd.SetParameterValue("CSNAME", comsname);
                        rd.SetParameterValue("SNO", sno);
                        rd.SetParameterValue("BILLCOPY", "ORIGINAL");
                        rd.PrintOptions.PrinterName = printernm;
                        rd.PrintToPrinter(1, true, 0, 0);
                        if (wasalebill == "Y")
                        {
                            rd.ExportToDisk(ExportFormatType.PortableDocFormat, path + POS.Class.REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-Bill-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf");
                            POS.Class.WHATSAPPAUTOMATION.SendSaleBillSms(path + POS.Class.REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-Bill-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf", txtContactNo, defmsgtype, firm, session);
                            File.Delete(Path.Combine(path, POS.Class.REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-Bill-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf"));
                        }
                        rd.Close();
                        rd.Dispose();
                    }
                }
                else if (btype == "GT3-B10" || btype == "GT3-B13" || btype == "GT3-B14" || btype == "GT3-B18" || btype == "GT3-B19" || btype == "GT3-B20" || btype == "GT3-B21" || btype == "GT3-B22" || btype == "GT3-B23" || btype == "TKHG")
                {
                    // Ten layouts share this branch and follow the same steps as the GA4-B2 group:
                    // consignee table, item query run twice, two subreports, and the Header
                    // parameter.
                    string s2 = "SELECT ConsCustCode FROM APOS_BillPrint where Bill_No=@Bill_No and Date=@Date and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                    da = new SqlDataAdapter(s2, con);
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
                        DataRow datRow = null;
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
                        string s4 = "SELECT Title,Cust_Name,Cust_Address,Cust_Locality,Cust_City,Cust_State,Cust_StateCode,Cust_Country,Cust_PinCode,Cust_MobileNo,Cust_EmailId,Cust_PANNo,Cust_AADHAR,Cust_TINNO,Cust_GRT,Cust_CT from APOS_Customer where Cust_Code=@Cust_Code";
                        da = new SqlDataAdapter(s4, con);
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
                            datRow = dtConsignee.NewRow();
                            datRow["Cust_Code"] = dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString();
                            datRow["Title"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Title"].ToString();
                            datRow["Cust_Name"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Name"].ToString();
                            datRow["Cust_Address"] = consigneeoutput;
                            datRow["Cust_City"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString();
                            datRow["Cust_State"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString();
                            datRow["Cust_StateCode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString();
                            datRow["Cust_Country"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString();
                            datRow["Cust_Pincode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Pincode"].ToString();
                            datRow["Cust_MobileNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_MobileNo"].ToString();
                            datRow["Cust_EmailId"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_EmailId"].ToString();
                            datRow["Cust_PANNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PANNo"].ToString();
                            datRow["Cust_AADHAR"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_AADHAR"].ToString();
                            datRow["Cust_TINNO"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_TINNo"].ToString();
                            dtConsignee.Rows.Add(datRow);
                        }
                    }
                    string s1 = "SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.IType, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Cashier,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Insurance,APOS_BillPrint.CNBNo,APOS_BillPrint.CNAmt,APOS_BillPrint.RBillNo,APOS_BillPrint.Remark,APOS_BillPrint.RCM,APOS_BillPrint.PrintQRBill,APOS_BillPrint.ConsActive,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_SaleInfo.PrintImage,APOS_SaleInfo.SignImage,APOS_SaleInfo.PrintSignImage,APOS_SaleInfo.PrintPaymentQR,APOS_SaleInfo.PrintTaxInfo,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_Locality,APOS_Customer.Cust_PinCode,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_PANNO,APOS_Customer.Cust_AADHAR,APOS_Customer.Point as RPoint,APOS_Customer.Cust_PMBNo,APOS_Customer.Cust_GRT,APOS_Customer.Cust_CT,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.Point,APOS_BillPrint.Point_Type,APOS_BillPrint.Point_Discount,APOS_BillPrint.Cash,APOS_BillPrint.Credit_Card,APOS_BillPrint.Cust_Credit,APOS_BillPrint.Cheque,APOS_BillPrint.Transfer_Amt,APOS_BillPrint.Paid_Coupon,APOS_BillPrint.Loyality_Card,APOS_BillPrint.Offer,APOS_BillPrint.PAYTM,APOS_BillPrint.GPAY,APOS_BillPrint.PHONEPE,APOS_BillPrint.UPI,APOS_BillPrint.CouCode,APOS_BillPrint.CouAmt,APOS_Billing.TRDDISCAMT,APOS_Billing.PDISCAMT,APOS_Billing.COUDISCAMT,APOS_BillPrint.OLDPOINT,APOS_BillPrint.PaymentDue,APOS_BillPrint.PaymentDueDate,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType,APOS_BillPrint.BuyerOrderNo,APOS_BillPrint.BuyerOrderDate FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code  where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.Date=Convert(DateTime,@DateText,103) and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))";

                    da = new SqlDataAdapter(s1, con);
                    da.SelectCommand.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                    da.SelectCommand.Parameters.AddWithValue("@DateText", date);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    dt = new DataTable();
                    DataSet ds2 = new DataSet();
                    da.Fill(dt);
                    da.Fill(ds2);
                    for (int j = 0; j < copies; j++)
                    {
                        ReportDocument rd = new ReportDocument();
                        rd.Load(reportpath + btype + ".rpt");
                        rd.Subreports[0].SetDataSource(ds2.Tables[0]);
                        rd.Subreports[1].SetDataSource(dtConsignee);
                        rd.SetDataSource(dt);
                        rd.SetParameterValue("PQRPATH", File.Exists((qronnetworkpath.Equals("N") ? path : networkpath) + getposcode + "-" + POS.Class.REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-" + session + "PQR.jpg") && showdefqr.Equals("N") ? (qronnetworkpath.Equals("N") ? path : networkpath) + getposcode + "-" + POS.Class.REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-" + session + "PQR.jpg" : reportpath + "DEFBANKPQR.jpg");
                        rd.SetParameterValue("Header", cmpname);
                        rd.SetParameterValue("CSNAME", comsname);
                        rd.SetParameterValue("SNO", sno);
                        rd.SetParameterValue("BILLCOPY", "ORIGINAL");
                        rd.PrintOptions.PrinterName = printernm;
                        rd.PrintToPrinter(1, true, 0, 0);
                        if (wasalebill == "Y")
                        {
                            rd.ExportToDisk(ExportFormatType.PortableDocFormat, path + POS.Class.REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-Bill-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf");
                            POS.Class.WHATSAPPAUTOMATION.SendSaleBillSms(path + POS.Class.REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-Bill-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf", txtContactNo, defmsgtype, firm, session);
                            File.Delete(Path.Combine(path, POS.Class.REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-Bill-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf"));
                        }
                        rd.Close();
                        rd.Dispose();
                    }
                }
                else if (btype == "GT3-B16")
                {
                    // GT3-B16 builds no consignee table. Its second subreport receives the lines
                    // of the refund bill named on this bill, and the refund bill number is also
                    // passed as a parameter.
                    string retBillNo = "";
                    // Same shape as the other item queries, with Cust_Identifier added from
                    // APOS_Customer.
                    string str = "SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.IType, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Cashier,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Insurance,APOS_BillPrint.CNBNo,APOS_BillPrint.CNAmt,APOS_BillPrint.RBillNo,APOS_BillPrint.Remark,APOS_BillPrint.RCM,APOS_BillPrint.PrintQRBill,APOS_BillPrint.ConsActive,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_SaleInfo.PrintImage,APOS_SaleInfo.SignImage,APOS_SaleInfo.PrintSignImage,APOS_SaleInfo.PrintPaymentQR,APOS_SaleInfo.PrintTaxInfo,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_Locality,APOS_Customer.Cust_PinCode,APOS_Customer.Cust_Identifier,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_PANNO,APOS_Customer.Cust_AADHAR,APOS_Customer.Point as RPoint,APOS_Customer.Cust_PMBNo,APOS_Customer.Cust_GRT,APOS_Customer.Cust_CT,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.Point,APOS_BillPrint.Point_Type,APOS_BillPrint.Point_Discount,APOS_BillPrint.Cash,APOS_BillPrint.Credit_Card,APOS_BillPrint.Cust_Credit,APOS_BillPrint.Cheque,APOS_BillPrint.Transfer_Amt,APOS_BillPrint.Paid_Coupon,APOS_BillPrint.Loyality_Card,APOS_BillPrint.Offer,APOS_BillPrint.PAYTM,APOS_BillPrint.GPAY,APOS_BillPrint.PHONEPE,APOS_BillPrint.UPI,APOS_BillPrint.CouCode,APOS_BillPrint.CouAmt,APOS_Billing.TRDDISCAMT,APOS_Billing.PDISCAMT,APOS_Billing.COUDISCAMT,APOS_BillPrint.OLDPOINT,APOS_BillPrint.PaymentDue,APOS_BillPrint.PaymentDueDate,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType,APOS_BillPrint.BuyerOrderNo,APOS_BillPrint.BuyerOrderDate FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code  and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.Date=Convert(DateTime,@DateText,103) and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))";
                    da = new SqlDataAdapter(str, con);
                    da.SelectCommand.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                    da.SelectCommand.Parameters.AddWithValue("@DateText", date);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    dt = new DataTable();
                    DataSet ds2 = new DataSet();
                    da.Fill(dt);
                    da.Fill(ds2);
                    // RBillNo is read from the first line row. With no rows, Rows[0] throws and
                    // nothing prints for this bill. A NULL RBillNo becomes an empty string and is
                    // used as the refund bill number.
                    retBillNo = ds2.Tables[0].Rows[0]["RBillNo"].ToString();
                    // Refund lines are matched by bill number RBillNo, header Sett_Type 'Refund',
                    // POS code, firm and session, with no date condition. A refund bill from any
                    // date in that session is therefore found. Sett_Type is also part of the join
                    // between lines and header, so lines of a non-refund bill with the same number
                    // are excluded.
                    string strRefund = "SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_BillPrint.RBillNo,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.IType, APOS_PurchaseMaster.UOM,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Cashier,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Insurance,APOS_BillPrint.CNBNo,APOS_BillPrint.CNAmt,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.Point,APOS_BillPrint.Point_Type,APOS_BillPrint.Point_Discount,APOS_BillPrint.Cash,APOS_BillPrint.Credit_Card,APOS_BillPrint.Cust_Credit,APOS_BillPrint.Cheque,APOS_BillPrint.Transfer_Amt,APOS_BillPrint.Paid_Coupon,APOS_BillPrint.Loyality_Card,APOS_BillPrint.Offer,APOS_BillPrint.PAYTM,APOS_BillPrint.Remark FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code  and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.Sett_Type=APOS_BillPrint.Sett_Type and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code where APOS_BillPrint.Bill_No=@RBill_No and APOS_BillPrint.Sett_Type='Refund' and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))";
                    da = new SqlDataAdapter(strRefund, con);
                    da.SelectCommand.Parameters.AddWithValue("@RBill_No", retBillNo);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    DataSet dsRefund = new DataSet();
                    // dsRefund holds one unnamed table, read below as Tables[0]. A refund query
                    // that matches nothing still yields that table, with no rows.
                    da.Fill(dsRefund);
                    // The sale lines and refund lines are fetched once and shared by all copies
                    // printed in this loop.
                    for (int j = 0; j < copies; j++)
                    {
                        ReportDocument rd = new ReportDocument();
                        rd.Load(reportpath + btype + ".rpt");
                        // Subreport 0 receives ds2's separate copy of the sale lines, as in the
                        // two-subreport branches above.
                        rd.Subreports[0].SetDataSource(ds2.Tables[0]);
                        // Subreport 1 gets the refund lines here, where the other two-subreport
                        // layouts get the consignee.
                        rd.Subreports[1].SetDataSource(dsRefund.Tables[0]);
                        rd.SetDataSource(dt);
                        rd.SetParameterValue("PQRPATH", File.Exists((qronnetworkpath.Equals("N") ? path : networkpath) + getposcode + "-" + POS.Class.REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-" + session + "PQR.jpg") && showdefqr.Equals("N") ? (qronnetworkpath.Equals("N") ? path : networkpath) + getposcode + "-" + POS.Class.REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-" + session + "PQR.jpg" : reportpath + "DEFBANKPQR.jpg");
                        rd.SetParameterValue("Header", cmpname);
                        rd.SetParameterValue("CSNAME", comsname);
                        rd.SetParameterValue("SNO", sno);
                        // RBILLNO is passed separately from the refund rows, so the number reaches
                        // the layout even when the refund query returns no lines.
                        rd.SetParameterValue("RBILLNO", retBillNo);
                        rd.SetParameterValue("BILLCOPY", "ORIGINAL");
                        rd.PrintOptions.PrinterName = printernm;
                        rd.PrintToPrinter(1, true, 0, 0);
                        if (wasalebill == "Y")
                        {
                            rd.ExportToDisk(ExportFormatType.PortableDocFormat, path + POS.Class.REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-Bill-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf");
                            POS.Class.WHATSAPPAUTOMATION.SendSaleBillSms(path + POS.Class.REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-Bill-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf", txtContactNo, defmsgtype, firm, session);
                            File.Delete(Path.Combine(path, POS.Class.REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-Bill-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf"));
                        }
                        rd.Close();
                        rd.Dispose();
                    }
                }
                else if (btype == "GA4-B3" || btype == "GA5-B5")
                {
                    // GA4-B3 and GA5-B5 use the two-subreport arrangement, with the consignee at
                    // index 1, and a query that adds membership fields.
                    string s2 = "SELECT ConsCustCode FROM APOS_BillPrint where Bill_No=@Bill_No and Date=@Date and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                    da = new SqlDataAdapter(s2, con);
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
                        DataRow datRow = null;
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
                        string s4 = "SELECT Title,Cust_Name,Cust_Address,Cust_Locality,Cust_City,Cust_State,Cust_StateCode,Cust_Country,Cust_PinCode,Cust_MobileNo,Cust_EmailId,Cust_PANNo,Cust_AADHAR,Cust_TINNO,Cust_GRT,Cust_CT from APOS_Customer where Cust_Code=@Cust_Code";
                        da = new SqlDataAdapter(s4, con);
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
                            datRow = dtConsignee.NewRow();
                            datRow["Cust_Code"] = dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString();
                            datRow["Title"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Title"].ToString();
                            datRow["Cust_Name"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Name"].ToString();
                            datRow["Cust_Address"] = consigneeoutput;
                            datRow["Cust_City"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString();
                            datRow["Cust_State"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString();
                            datRow["Cust_StateCode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString();
                            datRow["Cust_Country"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString();
                            datRow["Cust_Pincode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Pincode"].ToString();
                            datRow["Cust_MobileNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_MobileNo"].ToString();
                            datRow["Cust_EmailId"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_EmailId"].ToString();
                            datRow["Cust_PANNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PANNo"].ToString();
                            datRow["Cust_AADHAR"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_AADHAR"].ToString();
                            datRow["Cust_TINNO"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_TINNo"].ToString();
                            dtConsignee.Rows.Add(datRow);
                        }
                    }
                    // This query adds customer TCode, TName, Remark as CustRemark, MemJoinDate,
                    // MemValidity, Category and Programme. It also adds BTCode, BTName, BCategory,
                    // BProgramme, BMemJoinDate, BMemValidity and BRemark from APOS_BillPrint, and
                    // Pair and Carton from APOS_PurchaseMaster. It has no Cashier, IType or
                    // payment-mode columns.
                    string s1 = "SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Remark,APOS_BillPrint.RCM,APOS_BillPrint.PrintQRBill,APOS_BillPrint.ConsActive,APOS_SaleInfo.Company_Code,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_SaleInfo.PrintImage,APOS_SaleInfo.SignImage,APOS_SaleInfo.PrintSignImage,APOS_SaleInfo.PrintPaymentQR,APOS_SaleInfo.PrintTaxInfo,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_Locality,APOS_Customer.Cust_PinCode,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_Customer.TCode,APOS_Customer.TName,APOS_Customer.Remark as CustRemark,APOS_Customer.MemJoinDate,APOS_Customer.MemValidity,APOS_Customer.Category,APOS_Customer.Programme,APOS_Customer.Cust_PMBNo,APOS_Customer.Cust_GRT,APOS_Customer.Cust_CT,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.BTCode,APOS_BillPrint.BTName,APOS_BillPrint.BCategory,APOS_BillPrint.BProgramme,APOS_BillPrint.BMemJoinDate,APOS_BillPrint.BMemValidity,APOS_BillPrint.BRemark,APOS_BillPrint.PaymentDue,APOS_BillPrint.PaymentDueDate,APOS_PurchaseMaster.Pair,APOS_PurchaseMaster.Carton,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType,APOS_BillPrint.BuyerOrderNo,APOS_BillPrint.BuyerOrderDate FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code  where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.Date=Convert(DateTime,@DateText,103) and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))";
                    da = new SqlDataAdapter(s1, con);
                    da.SelectCommand.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                    da.SelectCommand.Parameters.AddWithValue("@DateText", date);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    dt = new DataTable();
                    DataSet ds2 = new DataSet();
                    da.Fill(dt);
                    da.Fill(ds2);
                    for (int j = 0; j < copies; j++)
                    {
                        ReportDocument rd = new ReportDocument();
                        rd.Load(reportpath + btype + ".rpt");
                        rd.Subreports[0].SetDataSource(ds2.Tables[0]);
                        rd.Subreports[1].SetDataSource(dtConsignee);
                        rd.SetDataSource(dt);
                        rd.SetParameterValue("PQRPATH", File.Exists((qronnetworkpath.Equals("N") ? path : networkpath) + getposcode + "-" + POS.Class.REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-" + session + "PQR.jpg") && showdefqr.Equals("N") ? (qronnetworkpath.Equals("N") ? path : networkpath) + getposcode + "-" + POS.Class.REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-" + session + "PQR.jpg" : reportpath + "DEFBANKPQR.jpg");
                        rd.SetParameterValue("Header", cmpname);
                        rd.SetParameterValue("CSNAME", comsname);
                        rd.SetParameterValue("SNO", sno);
                        rd.SetParameterValue("BILLCOPY", "ORIGINAL");
                        rd.PrintOptions.PrinterName = printernm;
                        rd.PrintToPrinter(1, true, 0, 0);
                        if (wasalebill == "Y")
                        {
                            rd.ExportToDisk(ExportFormatType.PortableDocFormat, path + POS.Class.REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-Bill-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf");
                            POS.Class.WHATSAPPAUTOMATION.SendSaleBillSms(path + POS.Class.REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-Bill-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf", txtContactNo, defmsgtype, firm, session);
                            File.Delete(Path.Combine(path, POS.Class.REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-Bill-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf"));
                        }
                        rd.Close();
                        rd.Dispose();
                    }
                }
                else
                {
                    // Every other btype, including any value not listed above, lands here. The
                    // consignee table goes to subreport 0, the items go only to the main report,
                    // and the heading goes in the Header parameter.
                    string s2 = "SELECT ConsCustCode FROM APOS_BillPrint where Bill_No=@Bill_No and Date=@Date and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                    da = new SqlDataAdapter(s2, con);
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
                        DataRow datRow = null;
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
                        string s4 = "SELECT Title,Cust_Name,Cust_Address,Cust_Locality,Cust_City,Cust_State,Cust_StateCode,Cust_Country,Cust_PinCode,Cust_MobileNo,Cust_EmailId,Cust_PANNo,Cust_AADHAR,Cust_TINNO,Cust_GRT,Cust_CT from APOS_Customer where Cust_Code=@Cust_Code";
                        da = new SqlDataAdapter(s4, con);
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
                            datRow = dtConsignee.NewRow();
                            datRow["Cust_Code"] = dsCONS.Tables["APOS_BillPrint"].Rows[0]["ConsCustCode"].ToString();
                            datRow["Title"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Title"].ToString();
                            datRow["Cust_Name"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Name"].ToString();
                            datRow["Cust_Address"] = consigneeoutput;
                            datRow["Cust_City"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_City"].ToString();
                            datRow["Cust_State"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_State"].ToString();
                            datRow["Cust_StateCode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_StateCode"].ToString();
                            datRow["Cust_Country"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Country"].ToString();
                            datRow["Cust_Pincode"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_Pincode"].ToString();
                            datRow["Cust_MobileNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_MobileNo"].ToString();
                            datRow["Cust_EmailId"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_EmailId"].ToString();
                            datRow["Cust_PANNo"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_PANNo"].ToString();
                            datRow["Cust_AADHAR"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_AADHAR"].ToString();
                            datRow["Cust_TINNO"] = dsConsignee.Tables["APOS_BillPrint"].Rows[0]["Cust_TINNo"].ToString();
                            dtConsignee.Rows.Add(datRow);
                        }
                    }

                    // The same columns as the GA5 branch are fetched, with CessPer and CessAmt
                    // placed after NonTax_Amt.
                    string s1 = "SELECT APOS_Billing.S_No,APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.SerialNo, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_PurchaseMaster.Item_PrintName,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.IType, APOS_PurchaseMaster.UOM,APOS_SaleInfo.Background_Image,APOS_SaleInfo.Company_Name,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Item_Master.Rate AS Expr5,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Cashier,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_BillPrint.Insurance,APOS_BillPrint.CNBNo,APOS_BillPrint.CNAmt,APOS_BillPrint.RBillNo,APOS_BillPrint.Remark,APOS_BillPrint.RCM,APOS_BillPrint.PrintQRBill,APOS_BillPrint.ConsActive,APOS_SaleInfo.Bill_Header,APOS_SaleInfo.Bill_Footer,APOS_SaleInfo.Other_Info,APOS_SaleInfo.PrintImage,APOS_SaleInfo.SignImage,APOS_SaleInfo.PrintSignImage,APOS_SaleInfo.PrintPaymentQR,APOS_SaleInfo.PrintTaxInfo,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_Locality,APOS_Customer.Cust_PinCode,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_TINNO,APOS_Customer.Cust_PANNO,APOS_Customer.Cust_AADHAR,APOS_Customer.Point as RPoint,APOS_Customer.Cust_PMBNo,APOS_Customer.Cust_GRT,APOS_Customer.Cust_CT,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount,APOS_BillPrint.Point,APOS_BillPrint.Point_Type,APOS_BillPrint.Point_Discount,APOS_BillPrint.Cash,APOS_BillPrint.Credit_Card,APOS_BillPrint.Cust_Credit,APOS_BillPrint.Cheque,APOS_BillPrint.Transfer_Amt,APOS_BillPrint.Paid_Coupon,APOS_BillPrint.Loyality_Card,APOS_BillPrint.Offer,APOS_BillPrint.PAYTM,APOS_BillPrint.GPAY,APOS_BillPrint.PHONEPE,APOS_BillPrint.UPI,APOS_BillPrint.CouCode,APOS_BillPrint.CouAmt,APOS_Billing.TRDDISCAMT,APOS_Billing.PDISCAMT,APOS_Billing.COUDISCAMT,APOS_BillPrint.OLDPOINT,APOS_BillPrint.PaymentDue,APOS_BillPrint.PaymentDueDate,APOS_BillPrint.CBillType,APOS_BillPrint.Advance_Amt,APOS_BillPrint.Balance_Amt,APOS_BillPrint.OrderNo,APOS_BillPrint.OrderType,APOS_BillPrint.CDBalance,APOS_BillPrint.CDType,APOS_BillPrint.BuyerOrderNo,APOS_BillPrint.BuyerOrderDate FROM APOS_Billing INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_Billing.Location=APOS_PurchaseMaster.Location and APOS_Billing.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_SaleInfo ON APOS_Billing.POS_Code=APOS_SaleInfo.POS_Code and APOS_Billing.Firm=APOS_SaleInfo.Firm Inner Join APOS_Item_Master on APOS_Billing.Item_Code=APOS_Item_Master.Item_Code and APOS_Billing.POS_Code=APOS_Item_Master.POS_Code and APOS_Billing.Firm=APOS_Item_Master.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code  where APOS_BillPrint.Bill_No=@Bill_No and APOS_BillPrint.Date=Convert(DateTime,@DateText,103) and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session order by LEFT(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No)-1), CONVERT(INT,SUBSTRING(APOS_Billing.S_No,PATINDEX('%[0-9]%',APOS_Billing.S_No),LEN(APOS_Billing.S_No)))";

                    da = new SqlDataAdapter(s1, con);
                    da.SelectCommand.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                    da.SelectCommand.Parameters.AddWithValue("@DateText", date);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    dt = new DataTable();
                    da.Fill(dt);
                    for (int j = 0; j < copies; j++)
                    {
                        ReportDocument rd = new ReportDocument();
                        rd.Load(reportpath + btype + ".rpt");
                        // With a single subreport, the consignee goes to index 0, as in the GA4-B1
                        // and GA5 branches.
                        rd.Subreports[0].SetDataSource(dtConsignee);
                        rd.SetDataSource(dt);
                        rd.SetParameterValue("PQRPATH", File.Exists((qronnetworkpath.Equals("N") ? path : networkpath) + getposcode + "-" + POS.Class.REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-" + session + "PQR.jpg") && showdefqr.Equals("N") ? (qronnetworkpath.Equals("N") ? path : networkpath) + getposcode + "-" + POS.Class.REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-" + session + "PQR.jpg" : reportpath + "DEFBANKPQR.jpg");
                        rd.SetParameterValue("Header", cmpname);
                        rd.SetParameterValue("CSNAME", comsname);
                        rd.SetParameterValue("SNO", sno);
                        rd.SetParameterValue("BILLCOPY", "ORIGINAL");

                        rd.PrintOptions.PrinterName = printernm;
                        rd.PrintToPrinter(1, true, 0, 0);
                        if (wasalebill == "Y")
                        {
                            rd.ExportToDisk(ExportFormatType.PortableDocFormat, path + POS.Class.REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-Bill-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf");
                            POS.Class.WHATSAPPAUTOMATION.SendSaleBillSms(path + POS.Class.REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-Bill-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf", txtContactNo, defmsgtype, firm, session);
                            File.Delete(Path.Combine(path, POS.Class.REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-Bill-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf"));
                        }
                        rd.Close();
                        rd.Dispose();

                    }
                }              

                // Coupon printing needs both calcou = "Y" and the Coupon_Print setting read above.
                // It runs after the bill copies, whichever branch printed them, and also when
                // Copies was 0.
                if (calcou == "Y")
                {
                    if (couponprint == "True")
                    {
                        // CouponTypeConfigure runs only when coupons are to be looked up, and
                        // before the layout named by coupontype is loaded.
                        CouponTypeConfigure();
                        // Selects this bill's coupons for the POS, firm and coupon date where GU =
                        // 'N', joined to the customer and the POS settings. Both joins are INNER,
                        // so a coupon whose customer or settings row is missing is left out. The
                        // coupon date is matched against the client-parsed date, as in the
                        // consignee query.
                        string s3 = "select AUTO_COUPON.Cust_Code,AUTO_COUPON.POS_Code,AUTO_COUPON.DPOS,AUTO_COUPON.CouponNo,AUTO_COUPON.BarCouponNo,AUTO_COUPON.BillNo,AUTO_Coupon.BillAmount,AUTO_COUPON.BillActAmount,AUTO_COUPON.CouponAmt,AUTO_COUPON.CouDate,AUTO_COUPON.ActFromDate,AUTO_COUPON.ActToDate,AUTO_COUPON.GU,AUTO_COUPON.Session,AUTO_COUPON.Firm,APOS_Customer.Cust_Code as Expr1,APOS_Customer.Cust_Name,APOS_Customer.Title,APOS_Customer.Cust_MobileNo,APOS_SaleInfo.CouponSection from AUTO_COUPON INNER JOIN APOS_Customer ON AUTO_COUPON.Cust_Code=APOS_Customer.Cust_Code INNER JOIN APOS_SaleInfo on AUTO_COUPON.POS_Code =APOS_SaleInfo.POS_Code and AUTO_COUPON.Firm=APOS_SaleInfo.Firm where AUTO_COUPON.POS_Code=@POS_Code and AUTO_COUPON.BillNo = @BillNo and AUTO_COUPON.GU = 'N' and AUTO_COUPON.CouDate=@Date and AUTO_COUPON.Firm=@Firm";
                        da = new SqlDataAdapter(s3, con);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                        da.SelectCommand.Parameters.AddWithValue("@BillNo", txtBillNo.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Date", Convert.ToDateTime(date));
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        // dt is replaced by the coupon rows, so the bill lines it held are no
                        // longer reachable through the field after this point.
                        dt = new DataTable();
                        da.Fill(dt);
                        // With no matching coupons, nothing more is printed or sent, and execution
                        // continues to GETSSMS.
                        if (dt.Rows.Count > 0)
                        {
                            // All coupon rows go into one report per pass. So couponcopies = 2
                            // prints every coupon twice, in two jobs, however many rows there are.
                            for (int b = 0; b < couponcopies; b++)
                            {
                                ReportDocument rd = new ReportDocument();
                                rd.Load(reportpath + coupontype + ".rpt");
                                rd.SetDataSource(dt);
                                // The coupon layout receives only Header and SNO, with no QR path
                                // and no copy label.
                                rd.SetParameterValue("Header", cmpname);
                                rd.SetParameterValue("SNO", sno);
                                rd.PrintOptions.PrinterName = couponprinternm;
                                rd.PrintToPrinter(1, true, 0, 0);
                                // wacoupon controls coupon sending independently of wasalebill.
                                // Like the bill step, it repeats once per coupon copy.
                                if (wacoupon == "Y")
                                {
                                    // The coupon PDF uses -Coupon- where the bill uses -Bill-, so
                                    // the two names differ for the same bill and date.
                                    rd.ExportToDisk(ExportFormatType.PortableDocFormat, path + POS.Class.REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-Coupon-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf");
                                    POS.Class.WHATSAPPAUTOMATION.SendSaleBillSms(path + POS.Class.REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-Coupon-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf", txtContactNo, defmsgtype, firm, session);
                                    File.Delete(Path.Combine(path, POS.Class.REPLACEPATTERN.GetReplaceValue(txtBillNo.Text.Trim()) + "-Coupon-" + Convert.ToDateTime(date).ToString("dd MMMM yyyy") + ".pdf"));
                                }
                                rd.Close();
                                rd.Dispose();
                            }
                        }
                    }
                }
                // GETSSMS is reached only after every print, export and send above has finished
                // without an exception.
                GETSSMS();
            }
            catch (SqlException ex)
            {
                // Database errors show their message under a fixed title code, then getClear runs.
                // Pages already printed and messages already sent are not undone.
                MessageBox.Show(ex.Message, "Print Error 16315", MessageBoxButtons.OK, MessageBoxIcon.Error);
                getClear();
            }
            catch (Exception ex)
            {
                // Any other failure follows the same path under a different title code. Examples
                // are a FormatException from the Copies conversion, an IndexOutOfRangeException
                // from Rows[0], or a report engine error.
                MessageBox.Show(ex.Message, "Print Error 16320", MessageBoxButtons.OK, MessageBoxIcon.Error);
                getClear();
            }
            finally
            {
                // SqlDataAdapter.Fill opens and closes a closed connection by itself. This Close
                // covers the case where con was already open, and it runs whether the method
                // succeeded or failed.
                con.Close();
            }
        }
    }
}
