/*
 * Builds and shows an order/estimate Crystal report inside this form's viewer. DATA must be called
 * before the form loads, because Load reads the POS code, dates, type, serial number, session and
 * firm that DATA stores. Load first reads the report folder through the master connection. It then
 * opens a firm/session connection to fetch an optional report header and the order rows. Finally
 * it binds those rows and four parameters to OrderEstimateReport.rpt. Escape asks for confirmation
 * before closing, and closing passes the viewer to ShownReport.Close.
 */
using System;
using System.Data;
using System.Linq;
using System.Net.Mail;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using System.Data.SqlClient;

namespace POS.Report
{
    public partial class ORDERESTIMATEFORM : Form
    {
        /// <summary>
        /// mcon comes from the DataMAccess connection and is used only for the report-path lookup.
        /// con is replaced in Load by the firm/session connection, and its initial empty instance
        /// lets the finally block call Close even if Load fails before that replacement.
        /// </summary>
        SqlConnection mcon, con = new SqlConnection();
        SqlDataAdapter da;
        DataTable dt;
        DataSet ds, dsRPTPATH;
        DataMAccess dmac = new DataMAccess();
		DataLAccess dlac = new DataLAccess();
        /// <summary>
        /// Active holds the text of the Active column, and only the exact text "True" enables the
        /// report header. reportpath stays empty until Load sets it.
        /// </summary>
        string poscode, fromdate, todate, oetype, session, firm, rpheader, header, Active = "False", sno,reportpath="";
        public ORDERESTIMATEFORM()
        {
            dmac.CreateConnection();
            mcon = new SqlConnection(dmac.SqlCon.ConnectionString);
            InitializeComponent();
            this.FormClosed += (s, args) => ShownReport.Close(crystalReportViewer1);
        }
        /// <summary>
        /// Copies the combo boxes' Text at call time, so later changes to those controls do not
        /// affect the report. Load depends on firm and session already being set here.
        /// </summary>
        public void DATA(ComboBox pos, string fdate, string tdate, ComboBox type,string fsno,string ssn,string fm)
        {
            poscode = pos.Text;
            fromdate = fdate;
            todate = tdate;
            oetype = type.Text;
            sno = fsno;
            session = ssn;
            firm = fm;
        }
        private void ORDERESTIMATEFORM_Load(object sender, EventArgs e)
        {
            try
            {
               
                // The firm and session stored by DATA select which database the attribute, header
                // and order queries run against.
                this.dlac.CreateConnection(this.firm, this.session);
                this.con = new SqlConnection(this.dlac.SqlCon.ConnectionString);
                string reportPath = "select ReportPath from APOS_ReportPath";
                // The report folder lives in the master database, so this lookup uses mcon rather
                // than con.
                this.da = new SqlDataAdapter(reportPath, mcon);
                this.dsRPTPATH = new DataSet();
                this.da.Fill(this.dsRPTPATH, "APOS_ReportPath");
                // Only the first row is read, and an empty or missing ReportPath falls back to the
                // default folder. The path is joined directly to the file name, so a stored folder
                // needs its trailing separator.
                if (this.dsRPTPATH.Tables["APOS_ReportPath"].Rows.Count > 0)
                {
                    this.reportpath = !string.IsNullOrEmpty(this.dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString()) ? this.dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString() : "C:\\NORVENO\\";
                }
                else
                {
                    this.reportpath = "C:\\NORVENO\\";
                }
                string ac = "select Active from APOS_ARAttributes where Attributes='Order/Estimate Report' and POS_Code=@POSCode and Firm=@Firm";
                da = new SqlDataAdapter(ac, con);
                // A null POS code or firm is sent as DBNull, because AddWithValue with a plain
                // null would leave the parameter unsupplied. With DBNull, the equality test simply
                // matches no rows.
                da.SelectCommand.Parameters.AddWithValue("@POSCode", (object)poscode ?? DBNull.Value);
                da.SelectCommand.Parameters.AddWithValue("@Firm", (object)firm ?? DBNull.Value);
                ds = new DataSet();
                da.Fill(ds);
                // A missing attribute row counts as inactive, which leaves the header blank.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    Active = ds.Tables[0].Rows[0]["Active"].ToString();
                }
                else
                {
                    Active = "False";
                }
                if (Active == "True")
                {
                    string head = "select Report_Header from APOS_ALLHeader where POS_Code=@POSCode and Firm=@Firm";
                    da = new SqlDataAdapter(head, con);
                    da.SelectCommand.Parameters.AddWithValue("@POSCode", (object)poscode ?? DBNull.Value);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", (object)firm ?? DBNull.Value);
                    ds = new DataSet();
                    da.Fill(ds);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        rpheader = ds.Tables[0].Rows[0]["Report_Header"].ToString();
                    }
                    else
                    {
                        rpheader = "";
                    }
                }
                else
                {
                    rpheader = "";
                }
                // The dates go into the title exactly as the caller passed them.
                header = "ORDER/ESTIMATE FROM " + fromdate + " TO " + todate + "";
                // "All" skips the Order_Type filter. Any other text is matched against Order_Type,
                // and that filter is the only difference between the two branches.
                if (oetype.Equals("All"))
                {
                    // The ORDER BY sorts numbered orders numerically. It blanks out the prefix,
                    // finds the first digit, sorts by the text before it, then by the rest as an
                    // integer. For example, Order_No "OR10" with Prefix "OR" becomes "  10",
                    // PATINDEX gives 3, so the sort keys are "OR" and 10, which puts OR2 before
                    // OR10.
                    string str1 = "select APOS_OrderBooking.Date,APOS_OrderPrint.Order_No,APOS_OrderPrint.Amount,APOS_OrderPrint.Cust_Code,APOS_Customer.Cust_Name as CName from " +
                " APOS_OrderPrint INNER JOIN APOS_OrderBooking On APOS_OrderPrint.Order_No=APOS_OrderBooking.Order_No and APOS_OrderPrint.POS_Code=APOS_OrderBooking.POS_Code " +
                " and APOS_OrderPrint.Session=APOS_OrderBooking.Session and APOS_OrderPrint.Firm=APOS_OrderBooking.Firm INNER JOIN APOS_Customer on APOS_OrderPrint.Cust_Code=APOS_Customer.Cust_Code " +
                " where APOS_OrderPrint.POS_Code=@POSCode and APOS_OrderPrint.Date between @FROMDATE and @TODATE and APOS_OrderPrint.Order_Status<>@OStatus and APOS_OrderPrint.Session=@Session and APOS_OrderPrint.Firm=@Firm order by " +
                " LEFT(APOS_OrderPrint.Order_No,PATINDEX('%[0-9]%',REPLACE(APOS_OrderPrint.Order_No,APOS_OrderPrint.Prefix,SPACE(Len(APOS_OrderPrint.Prefix))))-1), " +
                " CONVERT(INT,SUBSTRING(APOS_OrderPrint.Order_No,PATINDEX('%[0-9]%',REPLACE(APOS_OrderPrint.Order_No,APOS_OrderPrint.Prefix,SPACE(Len(APOS_OrderPrint.Prefix)))),LEN(APOS_OrderPrint.Order_No)))";
                    da = new SqlDataAdapter(str1, con);
                    da.SelectCommand.Parameters.AddWithValue("@POSCode", poscode);
                    // The dates are sent as strings, so SQL Server must be able to convert them
                    // when comparing with the Date column. Because BETWEEN is inclusive, orders on
                    // both end dates are included.
                    da.SelectCommand.Parameters.AddWithValue("@FROMDATE", fromdate);
                    da.SelectCommand.Parameters.AddWithValue("@TODATE", todate);
                    // Rows whose Order_Status is "C" are left out of both variants of the query.
                    da.SelectCommand.Parameters.AddWithValue("@OStatus", "C");
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new DataTable();
                    da.Fill(dt);

                    ReportDocument rpt = new ReportDocument();
                    // The .rpt file is loaded from disk on every form load. Its parameters must be
                    // named Header, RPHeader, FIRM and SNO, or SetParameterValue fails and the
                    // catch shows the error.
                    rpt.Load(this.reportpath + "OrderEstimateReport.rpt");
                    rpt.SetDataSource(dt);
                    rpt.SetParameterValue("Header", header);
                    rpt.SetParameterValue("RPHeader", rpheader);
                    rpt.SetParameterValue("FIRM", firm);
                    rpt.SetParameterValue("SNO", sno);
                    crystalReportViewer1.ReportSource = rpt;
                }
                else
                {
                    // Same query as the "All" branch, with one extra Order_Type = @OEType
                    // condition.
                    string str2 = "select APOS_OrderBooking.Date,APOS_OrderPrint.Order_No,APOS_OrderPrint.Amount,APOS_OrderPrint.Cust_Code,APOS_Customer.Cust_Name as CName from " +
                    " APOS_OrderPrint INNER JOIN APOS_OrderBooking On APOS_OrderPrint.Order_No=APOS_OrderBooking.Order_No and APOS_OrderPrint.POS_Code=APOS_OrderBooking.POS_Code " +
                    " and APOS_OrderPrint.Session=APOS_OrderBooking.Session and APOS_OrderPrint.Firm=APOS_OrderBooking.Firm INNER JOIN APOS_Customer on APOS_OrderPrint.Cust_Code=APOS_Customer.Cust_Code " +
                    " where APOS_OrderPrint.POS_Code=@POSCode and APOS_OrderPrint.Date between @FROMDATE and @TODATE and APOS_OrderPrint.Order_Type=@OEType and APOS_OrderPrint.Order_Status<>@OStatus and APOS_OrderPrint.Session=@Session and APOS_OrderPrint.Firm=@Firm order by " +
                    " LEFT(APOS_OrderPrint.Order_No,PATINDEX('%[0-9]%',REPLACE(APOS_OrderPrint.Order_No,APOS_OrderPrint.Prefix,SPACE(Len(APOS_OrderPrint.Prefix))))-1), " +
                    " CONVERT(INT,SUBSTRING(APOS_OrderPrint.Order_No,PATINDEX('%[0-9]%',REPLACE(APOS_OrderPrint.Order_No,APOS_OrderPrint.Prefix,SPACE(Len(APOS_OrderPrint.Prefix)))),LEN(APOS_OrderPrint.Order_No)))";
                    da = new SqlDataAdapter(str2, con);
                    da.SelectCommand.Parameters.AddWithValue("@POSCode", poscode);
                    da.SelectCommand.Parameters.AddWithValue("@FROMDATE", fromdate);
                    da.SelectCommand.Parameters.AddWithValue("@TODATE", todate);
                    da.SelectCommand.Parameters.AddWithValue("@OEType", oetype);
                    da.SelectCommand.Parameters.AddWithValue("@OStatus", "C");
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new DataTable();
                    da.Fill(dt);

                    ReportDocument rpt = new ReportDocument();
                    rpt.Load(this.reportpath + "OrderEstimateReport.rpt");
                    rpt.SetDataSource(dt);
                    rpt.SetParameterValue("Header", header);
                    rpt.SetParameterValue("RPHeader", rpheader);
                    rpt.SetParameterValue("FIRM", firm);
                    rpt.SetParameterValue("SNO", sno);
                    crystalReportViewer1.ReportSource = rpt;
                }
            }
            catch (SqlException se)
            {
                MessageBox.Show(se.Message.ToString());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
            }
            finally
            {
                // Fill opens and closes a closed connection by itself, so this Close only matters
                // if con was left open.
                this.con.Close();
            }
        }
        private void ORDERESTIMATEFORM_KeyDown(object sender, KeyEventArgs e)
        {
            // The form sets KeyPreview, so Escape reaches this handler even when the viewer has
            // focus. Choosing Cancel keeps the report open.
            if (e.KeyCode == Keys.Escape)
            {
                DialogResult dr = MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);
                if (dr == DialogResult.OK)
                {
                    Close();
                }
            }
        }
    }
}
