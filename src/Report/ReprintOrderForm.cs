/*
 * Shows a saved order or estimate again in a Crystal Reports viewer. The caller creates the form,
 * then calls ORDERNO to copy the order number, date, POS code, format code, serial value, firm and
 * session into fields. The Load handler uses those fields when the form is shown. It reads company
 * address details and the report folder through the constructor's connection, then reads the order
 * type and line rows through a connection built for the firm and session. The format code selects
 * one of four query and parameter sets and names the .rpt file that is loaded. Escape asks for
 * confirmation before closing.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using CrystalDecisions.Windows.Forms;

namespace POS.Report
{
    /// <summary>
    /// Shows a reprint of a saved order or estimate.
    /// </summary>
    public class ReprintOrderForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Replaced in Load by a connection for the chosen firm and session; if Load fails before
        /// that point, this empty instance is still here for the finally block's Close.
        /// </summary>
        SqlConnection con = new SqlConnection();
        /// <summary>
        /// Its connection string becomes mcon, which serves the company-info and report-path
        /// queries.
        /// </summary>
        DataMAccess dmac = new DataMAccess();
        /// <summary>
        /// Built per firm and session in Load; its connection string becomes con, which serves the
        /// order-type and order-line queries.
        /// </summary>
        DataLAccess dlac = new DataLAccess();
        /// <summary>
        /// One adapter variable is reassigned for every query in Load, so each query overwrites the
        /// previous one.
        /// </summary>
        SqlDataAdapter da;
        DataTable dt;
        /// <summary>
        /// ds is reused: first for company info, then for the order type, so the company rows are
        /// gone once the second query runs.
        /// </summary>
        DataSet ds, dsRPTPATH;
        /// <summary>
        /// Folder prefix that the format code and ".rpt" are appended to directly, so it needs its
        /// trailing backslash.
        /// </summary>
        public string reportpath = "";
        SqlConnection mcon;
        /// <summary>
        /// otype is the format code passed in by the caller and selects both the query branch and
        /// the report file; ordertype is read from the database and only decides Header.
        /// </summary>
        public string orderno, orderdate, pcode, otype, firm, ordertype;
        /// <summary>
        /// Filled from the first matching company row; only the GA5-O1 branch passes these values
        /// to the report.
        /// </summary>
        public string add, add1, city, state, country, pin, contact, TIN, Header;
        /// <summary>
        /// sno is sent as the SNO report parameter in the GA4-O1, GA5-O1 and default branches; firm
        /// and session filter every order query.
        /// </summary>
        public string sno, session;
        private System.ComponentModel.IContainer components;
        private CrystalDecisions.Windows.Forms.CrystalReportViewer crystalReportViewer1;

      /// <summary>
      /// Sets up mcon before InitializeComponent, so the master connection string is ready before
      /// any Load event can fire.
      /// </summary>
      public ReprintOrderForm()
        {
            dmac.CreateConnection();
            mcon = new SqlConnection(dmac.SqlCon.ConnectionString);
            InitializeComponent();
        } 

        /// <summary>
        /// Must be called before the form is shown, because Load reads these fields. The combo
        /// texts are trimmed. The date string is parsed later with Convert.ToDateTime, so it must
        /// be readable in the current culture, or Load ends with an error message.
        /// </summary>
        public void ORDERNO(ComboBox comboText, string date, ComboBox cmbPOS, string type, string fsno, string fm, string ssn)
        {
            orderno = comboText.Text.Trim();
            orderdate = date;
            pcode = cmbPOS.Text.Trim();
            otype = type;
            sno = fsno;
            firm = fm;
            session = ssn;
        }

     

        /// <summary>
        /// Runs when the form first loads, which is wired in InitializeComponent. Every failure is
        /// caught and shown in a message box, which leaves the viewer empty.
        /// </summary>
        private void ReOrderForm_Load(object sender, System.EventArgs e)
        {
            try
            {
                // Must run before con is rebuilt, because the firm connection string is read from
                // dlac right after this call.
                dlac.CreateConnection(firm,session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);


                // Company lookup by firm name; SqlDataAdapter.Fill opens and closes mcon by itself
                // when it is closed.
                string skCmp = "select Address,Address1,City,State,Country,PinCode,Office_PhoneNo,TIN_No from PCS_Info where Company_Name=@Company_Name";
                da = new SqlDataAdapter(skCmp, mcon);
                da.SelectCommand.Parameters.AddWithValue("@Company_Name", firm);
                ds = new DataSet();
                da.Fill(ds, "PCS_Info");
                // Only the first row is used. With no row, the address fields stay null, and in
                // the GA5-O1 branch null concatenates as empty text: add "12 Main" with add1 null
                // gives "12 Main, ".
                if(ds.Tables["PCS_Info"].Rows.Count > 0)
                {
                    add = ds.Tables["PCS_Info"].Rows[0]["Address"].ToString();
                    add1 = ds.Tables["PCS_Info"].Rows[0]["Address1"].ToString();
                    city = ds.Tables["PCS_Info"].Rows[0]["City"].ToString();
                    state = ds.Tables["PCS_Info"].Rows[0]["State"].ToString();
                    country = ds.Tables["PCS_Info"].Rows[0]["Country"].ToString();
                    pin = ds.Tables["PCS_Info"].Rows[0]["PinCode"].ToString();
                    contact = ds.Tables["PCS_Info"].Rows[0]["Office_PhoneNo"].ToString();
                    TIN = ds.Tables["PCS_Info"].Rows[0]["TIN_No"].ToString();
                }

                //Report Path

                string skRpt = "select ReportPath from APOS_ReportPath";
                // Reads the configured report folder; only the first row counts.
                da = new SqlDataAdapter(skRpt, mcon);
                dsRPTPATH = new DataSet();
                da.Fill(dsRPTPATH, "APOS_ReportPath"); // Report Path

                if (dsRPTPATH.Tables["APOS_ReportPath"].Rows.Count > 0)
                {
                    // An empty or NULL ReportPath (DBNull's ToString is empty) falls back to the
                    // default folder, as does a missing row below. For example, ReportPath
                    // "D:\Rpt\" with otype "GT3-O1" loads D:\Rpt\GT3-O1.rpt.
                    reportpath =(string.IsNullOrEmpty(dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString())? "C:\\NORVENO\\" : dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString());
                }
                else
                {
                    reportpath = "C:\\NORVENO\\";
                }

                // Looks up the stored order type with the same four keys the order queries use.
                string skOt = "select Order_Type from APOS_OrderPrint where Order_No=@Order_No and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                da = new SqlDataAdapter(skOt, con);
                da.SelectCommand.Parameters.AddWithValue("@Order_No", orderno);
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                da.SelectCommand.Parameters.AddWithValue("@Session", session);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_OrderPrint");
                // If no print row matches, ordertype and Header keep their earlier values, which
                // are null on a fresh form, so GA5-O1 would receive a null Header.
                if (ds.Tables["APOS_OrderPrint"].Rows.Count > 0)
                {
                    ordertype = ds.Tables["APOS_OrderPrint"].Rows[0]["Order_Type"].ToString();
                    // Only the exact text "E-Estimate" gives ESTIMATE; "O-Order" and any other
                    // value give ORDER.
                    if (ordertype == "E-Estimate")
                    {
                        Header = "ESTIMATE";
                    }
                    else if (ordertype == "O-Order")
                    {
                        Header = "ORDER";
                    }
                    else
                    {
                        Header = "ORDER";
                    }
                }

                // GA4-O1 and the final else branch run the same narrow query and set only SNO.
                // GA5-O1 and GT3-O1 run the same wide query, but GA5-O1 adds the company address
                // parameters and GT3-O1 sets only FIRM.
                if (otype == "GA4-O1")
                {
                    //Reprint-All Formats
                    string sk = "SELECT APOS_OrderBooking.Order_No, APOS_OrderBooking.Item_Code, APOS_OrderBooking.Item_Description,APOS_OrderBooking.SerialNo, "
            + " APOS_OrderBooking.Quantity,APOS_OrderBooking.SubTotal,APOS_OrderPrint.Discount,"
             + " APOS_OrderPrint.VAT,APOS_OrderPrint.Advance_Amt,APOS_CustOrder.Address,APOS_CustOrder.Mobile_No,"
            + "APOS_OrderBooking.Rate,APOS_OrderBooking.NetAmount, APOS_OrderBooking.Date, APOS_OrderBooking.POS_Code, "
            + "APOS_Item_Master.UOM, APOS_SaleInfo.Company_Name,APOS_SaleInfo.Company_Code, APOS_OrderPrint.Delivery_Message, "
            + "APOS_OrderPrint.Billing_Instruction,APOS_CustOrder.Cust_Name,APOS_CustOrder.OB_Date,APOS_CustOrder.OB_Time,"
            + "APOS_CustOrder.OD_Date,APOS_CustOrder.OD_Time "
            + "FROM APOS_OrderBooking INNER JOIN APOS_Item_Master "
            + "ON APOS_OrderBooking.Item_Code = APOS_Item_Master.Item_Code and APOS_OrderBooking.POS_Code=APOS_Item_Master.POS_Code and APOS_OrderBooking.Firm=APOS_Item_Master.Firm "
            + "INNER JOIN APOS_SaleInfo ON APOS_OrderBooking.POS_Code = APOS_SaleInfo.POS_Code and APOS_OrderBooking.Firm=APOS_SaleInfo.Firm "
            + "INNER JOIN APOS_OrderPrint ON APOS_OrderBooking.Order_No = APOS_OrderPrint.Order_No and APOS_OrderBooking.POS_Code=APOS_OrderPrint.POS_Code and APOS_OrderBooking.Session=APOS_OrderPrint.Session and APOS_OrderBooking.Firm=APOS_OrderPrint.Firm "
            + "INNER JOIN APOS_CustOrder ON APOS_OrderBooking.Order_No=APOS_CustOrder.Order_No and APOS_OrderBooking.POS_Code=APOS_CustOrder.POS_Code and APOS_OrderBooking.Session=APOS_CustOrder.Session and APOS_OrderBooking.Firm=APOS_CustOrder.Firm"
            + " where APOS_OrderBooking.Order_No=@Order_No and APOS_OrderBooking.Date=@Date and APOS_OrderBooking.POS_Code=@POS_Code and APOS_OrderBooking.Session=@Session and APOS_OrderBooking.Firm=@Firm";
                    // Parameters are matched by name, so the order of the AddWithValue calls does
                    // not need to follow their order in the WHERE clause.
                    da = new SqlDataAdapter(sk, con);
                    da.SelectCommand.Parameters.AddWithValue("@Order_No", orderno);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                    // The date string becomes a DateTime here; text that cannot be parsed throws a
                    // FormatException, which the general catch reports.
                    da.SelectCommand.Parameters.AddWithValue("@Date", Convert.ToDateTime(orderdate));
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new DataTable();
                    // Because every join is INNER, a line without a matching item master, sale
                    // info, print or customer row is dropped. An empty table still loads the
                    // report, showing no lines.
                    da.Fill(dt);

                    CrystalDecisions.CrystalReports.Engine.ReportDocument rptinv = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                    // The file name is the format code plus ".rpt", e.g. the default folder with
                    // "GA4-O1" gives C:\NORVENO\GA4-O1.rpt. A missing file throws, and the general
                    // catch shows the message.
                    rptinv.Load(reportpath + otype + ".rpt");
                    rptinv.SetDataSource(dt);
                    // The parameter name must match one defined in the .rpt file, or
                    // SetParameterValue throws.
                    rptinv.SetParameterValue("SNO", sno);
                    crystalReportViewer1.ReportSource = rptinv;


                }
                else if (otype == "GA5-O1")
                {
                    //Reprint-All Formats
                    string sk = "SELECT APOS_OrderBooking.Order_No, APOS_OrderBooking.Item_Code, APOS_OrderBooking.Item_Description,"
                        + "APOS_OrderBooking.SerialNo, APOS_OrderBooking.Quantity, APOS_OrderBooking.Rate, APOS_OrderBooking.NetAmount, "
                        + "APOS_OrderBooking.Date, APOS_OrderBooking.POS_Code, APOS_Item_Master.UOM, APOS_SaleInfo.Company_Name, "
                        + "APOS_OrderBooking.SubTotal, APOS_OrderPrint.Discount, APOS_OrderPrint.VAT, APOS_OrderPrint.Advance_Amt, "
                        + "APOS_SaleInfo.Company_Code, APOS_OrderPrint.Delivery_Message, APOS_OrderPrint.Billing_Instruction, "
                        + "APOS_CustOrder.Cust_Name, APOS_CustOrder.OB_Date, APOS_CustOrder.OB_Time, APOS_CustOrder.OD_Date, APOS_CustOrder.OD_Time,"
                        + "APOS_CustOrder.Address,APOS_CustOrder.Mobile_No,"
                        + "APOS_OrderPrint.Service_ChargePer,APOS_OrderPrint.Service_ChargeAmt,"
                        + "APOS_OrderPrint.Order_Type,APOS_OrderPrint.Firm,APOS_OrderPrint.Location,APOS_OrderPrint.Session,APOS_OrderPrint.Amount,"
                        + "APOS_OrderBooking.Item_Rate,APOS_OrderBooking.NonTax_Amt,APOS_OrderBooking.Taxable_Amt,"
                        + "APOS_OrderBooking.Discount_Percentage, APOS_OrderBooking.VAT_Percentage, APOS_OrderBooking.VAT AS Expr1, "
                        + "APOS_OrderBooking.Discount AS Expr2,"
                        + "APOS_SaleInfo.Bill_Footer,"
                        + "APOS_SaleInfo.OE_Header,APOS_SaleInfo.OE_Footer, "
                        + "APOS_SaleInfo.Other_Info "
                        + "FROM APOS_OrderBooking INNER JOIN APOS_Item_Master "
                        + "ON APOS_OrderBooking.Item_Code = APOS_Item_Master.Item_Code and APOS_OrderBooking.POS_Code=APOS_Item_Master.POS_Code and APOS_OrderBooking.Firm=APOS_Item_Master.Firm "
                        + "INNER JOIN APOS_SaleInfo ON APOS_OrderBooking.POS_Code = APOS_SaleInfo.POS_Code and APOS_OrderBooking.Firm=APOS_SaleInfo.Firm "
                        + "INNER JOIN APOS_OrderPrint ON APOS_OrderBooking.Order_No = APOS_OrderPrint.Order_No and APOS_OrderBooking.POS_Code=APOS_OrderPrint.POS_Code and APOS_OrderBooking.Session=APOS_OrderPrint.Session and APOS_OrderBooking.Firm=APOS_OrderPrint.Firm "
                        + "INNER JOIN APOS_CustOrder ON APOS_OrderBooking.Order_No=APOS_CustOrder.Order_No and APOS_OrderBooking.POS_Code=APOS_CustOrder.POS_Code and APOS_OrderBooking.Session=APOS_CustOrder.Session and APOS_OrderBooking.Firm=APOS_CustOrder.Firm"
                       + " where APOS_OrderBooking.POS_Code=@POS_Code and APOS_OrderBooking.Order_No=@Order_No and APOS_OrderBooking.Date=@Date and APOS_OrderBooking.Session=@Session and APOS_OrderBooking.Firm=@Firm";

                    // Same four filter values as the other branches; only the WHERE order differs,
                    // which has no effect on the rows returned.
                    da = new SqlDataAdapter(sk, con);
                    da.SelectCommand.Parameters.AddWithValue("@Order_No", orderno);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                    da.SelectCommand.Parameters.AddWithValue("@Date", Convert.ToDateTime(orderdate));
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new DataTable();
                    da.Fill(dt);

                    

                    // GA5-O1 is the only format that receives Header and the company details; each
                    // parameter below must exist in that .rpt.
                    CrystalDecisions.CrystalReports.Engine.ReportDocument rptinv1 = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                    rptinv1.Load(reportpath + otype + ".rpt");
                    rptinv1.SetDataSource(dt);
                    rptinv1.SetParameterValue("Header", Header);
                    // Values are joined into display lines, e.g. city "Pune" and state "MH" give
                    // "Pune, MH", and pin "411001" with country "India" gives "India-411001".
                    rptinv1.SetParameterValue("Address", add + ", " + add1);
                    rptinv1.SetParameterValue("Address1", city + ", " + state);
                    rptinv1.SetParameterValue("Country", country + "-" + pin);
                    rptinv1.SetParameterValue("Phone", "Mobile No. " + contact);
                    rptinv1.SetParameterValue("TIN", "TIN No. " + TIN);
                    rptinv1.SetParameterValue("SNO", sno);
                    crystalReportViewer1.ReportSource = rptinv1;
                }
                else if (otype == "GT3-O1")
                {
                    //Reprint-All Formats
                    string sk = "SELECT APOS_OrderBooking.Order_No, APOS_OrderBooking.Item_Code, APOS_OrderBooking.Item_Description,"
                        + "APOS_OrderBooking.SerialNo, APOS_OrderBooking.Quantity, APOS_OrderBooking.Rate, APOS_OrderBooking.NetAmount, "
                        + "APOS_OrderBooking.Date, APOS_OrderBooking.POS_Code, APOS_Item_Master.UOM, APOS_SaleInfo.Company_Name, "
                        + "APOS_OrderBooking.SubTotal, APOS_OrderPrint.Discount, APOS_OrderPrint.VAT, APOS_OrderPrint.Advance_Amt, "
                        + "APOS_SaleInfo.Company_Code, APOS_OrderPrint.Delivery_Message, APOS_OrderPrint.Billing_Instruction, "
                        + "APOS_CustOrder.Cust_Name, APOS_CustOrder.OB_Date, APOS_CustOrder.OB_Time, APOS_CustOrder.OD_Date, APOS_CustOrder.OD_Time,"
                        + "APOS_CustOrder.Address,APOS_CustOrder.Mobile_No,"
                        + "APOS_OrderPrint.Service_ChargePer,APOS_OrderPrint.Service_ChargeAmt,"
                        + "APOS_OrderPrint.Order_Type,APOS_OrderPrint.Firm,APOS_OrderPrint.Location,APOS_OrderPrint.Session,APOS_OrderPrint.Amount,"
                        + "APOS_OrderBooking.Item_Rate,APOS_OrderBooking.NonTax_Amt,APOS_OrderBooking.Taxable_Amt,"
                        + "APOS_OrderBooking.Discount_Percentage, APOS_OrderBooking.VAT_Percentage, APOS_OrderBooking.VAT AS Expr1, "
                        + "APOS_OrderBooking.Discount AS Expr2,"
                        + "APOS_SaleInfo.Bill_Footer,"
                        + "APOS_SaleInfo.OE_Header,APOS_SaleInfo.OE_Footer, "
                        + "APOS_SaleInfo.Other_Info "
                        + "FROM APOS_OrderBooking INNER JOIN APOS_Item_Master "
                        + "ON APOS_OrderBooking.Item_Code = APOS_Item_Master.Item_Code and APOS_OrderBooking.POS_Code=APOS_Item_Master.POS_Code and APOS_OrderBooking.Firm=APOS_Item_Master.Firm "
                        + "INNER JOIN APOS_SaleInfo ON APOS_OrderBooking.POS_Code = APOS_SaleInfo.POS_Code and APOS_OrderBooking.Firm=APOS_SaleInfo.Firm "
                        + "INNER JOIN APOS_OrderPrint ON APOS_OrderBooking.Order_No = APOS_OrderPrint.Order_No and APOS_OrderBooking.POS_Code=APOS_OrderPrint.POS_Code and APOS_OrderBooking.Session=APOS_OrderPrint.Session and APOS_OrderBooking.Firm=APOS_OrderPrint.Firm "
                        + "INNER JOIN APOS_CustOrder ON APOS_OrderBooking.Order_No=APOS_CustOrder.Order_No and APOS_OrderBooking.POS_Code=APOS_CustOrder.POS_Code and APOS_OrderBooking.Session=APOS_CustOrder.Session and APOS_OrderBooking.Firm=APOS_CustOrder.Firm"
                       + " where APOS_OrderBooking.POS_Code=@POS_Code and APOS_OrderBooking.Order_No=@Order_No and APOS_OrderBooking.Date=@Date and APOS_OrderBooking.Firm=@Firm and APOS_OrderBooking.Session=@Session";


                    // Same wide query as GA5-O1, filled from the firm and session connection.
                    da = new SqlDataAdapter(sk, con);
                    da.SelectCommand.Parameters.AddWithValue("@Order_No", orderno);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                    da.SelectCommand.Parameters.AddWithValue("@Date", Convert.ToDateTime(orderdate));
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new DataTable();
                    da.Fill(dt);

                    CrystalDecisions.CrystalReports.Engine.ReportDocument rptinv2 = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                    rptinv2.Load(reportpath + otype + ".rpt");
                    rptinv2.SetDataSource(dt);
                    // This format gets only the firm name as a parameter, with no SNO and no
                    // company address.
                    rptinv2.SetParameterValue("FIRM", firm);
                    crystalReportViewer1.ReportSource = rptinv2;
                }
                else
                {
                    //Reprint-All Formats
                    string sk = "SELECT APOS_OrderBooking.Order_No, APOS_OrderBooking.Item_Code, APOS_OrderBooking.Item_Description,APOS_OrderBooking.SerialNo, "
            + " APOS_OrderBooking.Quantity,APOS_OrderBooking.SubTotal,APOS_OrderPrint.Discount,"
             + " APOS_OrderPrint.VAT,APOS_OrderPrint.Advance_Amt,APOS_CustOrder.Address,APOS_CustOrder.Mobile_No,"
            + "APOS_OrderBooking.Rate,APOS_OrderBooking.NetAmount, APOS_OrderBooking.Date, APOS_OrderBooking.POS_Code, "
            + "APOS_Item_Master.UOM, APOS_SaleInfo.Company_Name,APOS_SaleInfo.Company_Code, APOS_OrderPrint.Delivery_Message, "
            + "APOS_OrderPrint.Billing_Instruction,APOS_CustOrder.Cust_Name,APOS_CustOrder.OB_Date,APOS_CustOrder.OB_Time,"
            + "APOS_CustOrder.OD_Date,APOS_CustOrder.OD_Time "
            + "FROM APOS_OrderBooking INNER JOIN APOS_Item_Master "
            + "ON APOS_OrderBooking.Item_Code = APOS_Item_Master.Item_Code and APOS_OrderBooking.POS_Code=APOS_Item_Master.POS_Code and APOS_OrderBooking.Firm=APOS_Item_Master.Firm "
            + "INNER JOIN APOS_SaleInfo ON APOS_OrderBooking.POS_Code = APOS_SaleInfo.POS_Code and APOS_OrderBooking.Firm=APOS_SaleInfo.Firm "
            + "INNER JOIN APOS_OrderPrint ON APOS_OrderBooking.Order_No = APOS_OrderPrint.Order_No and APOS_OrderBooking.POS_Code=APOS_OrderPrint.POS_Code and APOS_OrderBooking.Session=APOS_OrderPrint.Session and APOS_OrderBooking.Firm=APOS_OrderPrint.Firm "
            + "INNER JOIN APOS_CustOrder ON APOS_OrderBooking.Order_No=APOS_CustOrder.Order_No and APOS_OrderBooking.POS_Code=APOS_CustOrder.POS_Code and APOS_OrderBooking.Session=APOS_CustOrder.Session and APOS_OrderBooking.Firm=APOS_CustOrder.Firm"
            + " where APOS_OrderBooking.Order_No=@Order_No and APOS_OrderBooking.Date=@Date and APOS_OrderBooking.POS_Code=@POS_Code and APOS_OrderBooking.Session=@Session and APOS_OrderBooking.Firm=@Firm";
                    // Fallback for any format code not matched above; it still loads a file named
                    // after that code, so an unknown code fails only if its .rpt is absent.
                    da = new SqlDataAdapter(sk, con);
                    da.SelectCommand.Parameters.AddWithValue("@Order_No", orderno);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                    da.SelectCommand.Parameters.AddWithValue("@Date", Convert.ToDateTime(orderdate));
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new DataTable();
                    da.Fill(dt);

                    // Same source data and SNO parameter as the GA4-O1 branch; only the file name
                    // differs.
                    CrystalDecisions.CrystalReports.Engine.ReportDocument rptinv3 = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                    rptinv3.Load(reportpath + otype + ".rpt");
                    rptinv3.SetDataSource(dt);
                    rptinv3.SetParameterValue("SNO", sno);
                    crystalReportViewer1.ReportSource = rptinv3;
                }
            }
            catch (SqlException sq)
            {
                // SQL errors, such as a bad connection or a missing table, are shown as text, and
                // the form stays open.
                MessageBox.Show(sq.Message.ToString());
            }
            catch (Exception em)
            {
                // Catches everything else, including date parse errors and report load or
                // parameter errors.
                MessageBox.Show(em.Message.ToString());
            }
            finally
            {
                // Runs on success and failure alike; closing a connection that Fill has already
                // closed has no further effect.
                con.Close();
            }
        }

        /// <summary>
        /// Fires before the viewer gets the key, because KeyPreview is set to true in
        /// InitializeComponent.
        /// </summary>
        private void ReprintOrderForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                // Only OK closes the form; Cancel or dismissing the box leaves the report open.
                if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
                {
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // True when called through Dispose() rather than a finalizer; the viewer and
            // components are handled only in that case.
            if (disposing)
            {
                // Gives the viewer to ShownReport.Close before the designer components are
                // disposed.
                ShownReport.Close(crystalReportViewer1);
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // Runs whether disposing is true or false, so the base form always releases its own
            // resources.
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReprintOrderForm));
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
            this.crystalReportViewer1.Size = new System.Drawing.Size(414, 374);
            this.crystalReportViewer1.TabIndex = 0;
            this.crystalReportViewer1.ToolPanelView = CrystalDecisions.Windows.Forms.ToolPanelViewType.None;
            // 
            // ReprintOrderForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.ClientSize = new System.Drawing.Size(414, 374);
            this.Controls.Add(this.crystalReportViewer1);
            this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "ReprintOrderForm";
            this.Text = "REORDER REPORT";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.ReOrderForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ReprintOrderForm_KeyDown);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
