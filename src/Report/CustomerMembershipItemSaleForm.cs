/*
 * Builds and shows a Crystal Reports listing of item sales billed to customers that have a
 * membership identifier. The caller passes its filters through CMISRDATA, which only stores them
 * in fields, so that call has to come before the form loads. On Load, the handler reads a footer
 * text and the report folder over the connection made in the constructor. It then uses a firm- and
 * session-specific connection to check whether a report header is enabled for the POS and to run
 * the sales query. The query's rows and four text parameters are bound to the .rpt file and handed
 * to the viewer. Escape asks before closing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace POS.Report
{
    public partial class CustomerMembershipItemSaleForm : Form
    {
        /// <summary>
        /// Two connection helpers: the constructor builds mcon from dmac's connection string, and
        /// Load builds con from dlac once firm and session are known.
        /// </summary>
        DataMAccess dmac = new DataMAccess();
        DataLAccess dlac = new DataLAccess();
        SqlConnection mcon;
        SqlConnection con = new SqlConnection();
        SqlDataAdapter da;
        DataTable dt;
        DataSet ds, dsRPTPATH;
        /// <summary>
        /// Values filled in during Load and fed to the report: sno becomes the SNO parameter,
        /// rphead becomes RPHEADER, Header becomes HEADER, and reportpath is the folder of the .rpt
        /// file.
        /// </summary>
        string sno = "";
        string active = "False";
        string Header = "";
        string rphead = "";
        /// <summary>
        /// "Y" makes Load filter bills on the POS_Code column; any other value filters on the DPOS
        /// column.
        /// </summary>
        string def = "N";
        string reportpath = "";
        /// <summary>
        /// Filter values copied in by CMISRDATA; they stay null until that method runs.
        /// </summary>
        string poscode, fromcode, tocode, fromdate, todate, firm, session;

        public CustomerMembershipItemSaleForm()
        {
            // mcon gets its own SqlConnection built from the same connection string, and it serves
            // the two lookups that do not depend on firm or session.
            dmac.CreateConnection();
            mcon = new SqlConnection(dmac.SqlCon.ConnectionString);
            InitializeComponent();
        }

        /// <summary>
        /// Only copies the control texts and strings into fields, so later edits to those controls
        /// do not change the report. It runs no query; the report is built in the Load handler.
        /// </summary>
        public void CMISRDATA(ComboBox pcode, TextBox fcode, TextBox tcode, string fdt, string tdt, string fm, string ssn, string pdef)
        {
            poscode = pcode.Text;
            fromcode = fcode.Text;
            tocode = tcode.Text;
            fromdate = fdt;
            todate = tdt;
            firm = fm;
            session = ssn;
            def = pdef;
        }

        private void CustomerMembershipItemSaleForm_Load(object sender, EventArgs e)
        {
            try
            {
                // con can only be built here, because the firm and session values arrive through
                // CMISRDATA after construction.
                dlac.CreateConnection(firm, session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);

                string useocon = "select Office_PhoneNo,CPrintText from IXRORIO_INFO where User_Level='Admin'";
                da = new SqlDataAdapter(useocon, mcon);
                ds = new DataSet();
                // Fill opens and closes a closed connection by itself, so no explicit Open is
                // needed for any query in this method.
                da.Fill(ds, "IXRORIO_INFO");
                if (ds.Tables["IXRORIO_INFO"].Rows.Count > 0)
                {
                    // Takes CPrintText from the first matching row, blank text included. Only when
                    // no row matches is the fixed text below used.
                    sno = string.IsNullOrEmpty(ds.Tables["IXRORIO_INFO"].Rows[0]["CPrintText"].ToString()) ? "" : ds.Tables["IXRORIO_INFO"].Rows[0]["CPrintText"].ToString();
                }
                else
                {
                    sno = "Developed by Example Soft-5550100000";
                }
                string statrp = "select ReportPath from APOS_ReportPath";
                da = new SqlDataAdapter(statrp, mcon);
                dsRPTPATH = new DataSet();
                da.Fill(dsRPTPATH, "APOS_ReportPath");
                if (dsRPTPATH.Tables["APOS_ReportPath"].Rows.Count > 0)
                {
                    // Falls back to the fixed default folder when there is no row or the stored
                    // path is blank. The file name is appended without a separator, so a stored
                    // path needs a trailing backslash.
                    reportpath = string.IsNullOrEmpty(dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString()) ? "C:\\NORVENO\\" : dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString();
                }
                else
                {
                    reportpath = "C:\\NORVENO\\";
                }
                string str = "select Active from APOS_ARAttributes where POS_Code=@POSCODE and Attributes='BILL HISTORY' and Firm=@Firm";
                da = new SqlDataAdapter(str, con);
                // The null check sends an empty string instead of null when poscode was never set.
                da.SelectCommand.Parameters.AddWithValue("@POSCODE", (object)poscode ?? "");
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    active = ds.Tables[0].Rows[0]["Active"].ToString();
                }
                else
                {
                    active = "False";
                }
                // Only the exact text "True" turns on the per-POS header. A missing row, or any
                // other value, leaves RPHEADER empty.
                if (active == "True")
                {
                    string str1 = "select Report_Header from APOS_AllHeader where POS_Code=@POSCODE and Firm=@Firm";
                    da = new SqlDataAdapter(str1, con);
                    da.SelectCommand.Parameters.AddWithValue("@POSCODE", (object)poscode ?? "");
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        rphead = ds.Tables[0].Rows[0]["Report_Header"].ToString();
                    }
                    else
                    {
                        rphead = "";
                    }
                }
                else
                {
                    rphead = "";
                }

                // For example, fromdate "01/04/2024" and todate "30/04/2024" give "Memebership
                // wise sale from 01/04/2024 To 30/04/2024".
                Header = "Memebership wise sale from " + fromdate + " To " + todate;

                if (def == "Y")
                {
                    // If either item code is blank, the item-range condition is dropped and every
                    // item in the date range is listed.
                    if (string.IsNullOrEmpty(fromcode) || string.IsNullOrEmpty(tocode))
                    {
                        // The inner join together with isnull(...,'')<>'' keeps only bills whose
                        // customer has a non-null, non-empty Cust_Identifier. Cancelled bills, and
                        // bills from other sessions or firms, are excluded.
                        string qry = "select APOS_Billing.Item_Code,APOS_Billing.Item_Description,APOS_Billing.Quantity,APOS_Billing.NetAmount from APOS_Billing INNER JOIN APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code where isnull(APOS_Customer.Cust_Identifier,'')<>'' and APOS_Billing.POS_Code=@POSCODE and APOS_Billing.Date between @FRMDATE and @TODATE and APOS_Billing.Bill_Status<>@Bill_Status and APOS_Billing.Session=@Session and APOS_Billing.Firm=@Firm";
                        da = new SqlDataAdapter(qry, con);
                        da.SelectCommand.Parameters.AddWithValue("@POSCODE", poscode);
                        // Convert.ToDateTime parses with the current culture. Unparsable text
                        // throws FormatException, which the general catch below shows in a message
                        // box.
                        da.SelectCommand.Parameters.AddWithValue("@FRMDATE", Convert.ToDateTime(fromdate));
                        da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(todate));
                        da.SelectCommand.Parameters.AddWithValue("@Bill_Status", "Cancelled");
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);

                        // Loading fails if the .rpt file is not in reportpath. The parameter names
                        // must match those defined in the report file.
                        ReportDocument mctReport = new ReportDocument();
                        mctReport.Load(reportpath + "CustomerMembershipItemSaleReport.rpt");
                        mctReport.SetDataSource(dt);
                        mctReport.SetParameterValue("HEADER", Header);
                        mctReport.SetParameterValue("FIRM", firm);
                        mctReport.SetParameterValue("RPHEADER", rphead);
                        mctReport.SetParameterValue("SNO", sno);
                        crystalReportViewer1.ReportSource = mctReport;
                    }
                    else
                    {
                        // BETWEEN is inclusive and compares item codes as text under the column's
                        // collation. For example, "A100" to "A200" includes "A100", "A150" and
                        // "A200", but not "A2001" only if it sorts after "A200".
                        string qry = "select APOS_Billing.Item_Code,APOS_Billing.Item_Description,APOS_Billing.Quantity,APOS_Billing.NetAmount from APOS_Billing INNER JOIN APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code where isnull(APOS_Customer.Cust_Identifier,'')<>'' and APOS_Billing.POS_Code=@POSCODE and APOS_Billing.Item_Code between @FROMCODE and @TOCODE and APOS_Billing.Date between @FRMDATE and @TODATE and APOS_Billing.Bill_Status<>@Bill_Status and APOS_Billing.Session=@Session and APOS_Billing.Firm=@Firm";
                        da = new SqlDataAdapter(qry, con);
                        da.SelectCommand.Parameters.AddWithValue("@POSCODE", poscode);
                        da.SelectCommand.Parameters.AddWithValue("@FROMCODE", fromcode);
                        da.SelectCommand.Parameters.AddWithValue("@TOCODE", tocode);
                        da.SelectCommand.Parameters.AddWithValue("@FRMDATE", Convert.ToDateTime(fromdate));
                        da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(todate));
                        da.SelectCommand.Parameters.AddWithValue("@Bill_Status", "Cancelled");
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);

                        ReportDocument mctReport = new ReportDocument();
                        mctReport.Load(reportpath + "CustomerMembershipItemSaleReport.rpt");
                        mctReport.SetDataSource(dt);
                        mctReport.SetParameterValue("HEADER", Header);
                        mctReport.SetParameterValue("FIRM", firm);
                        mctReport.SetParameterValue("RPHEADER", rphead);
                        mctReport.SetParameterValue("SNO", sno);
                        crystalReportViewer1.ReportSource = mctReport;
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(fromcode) || string.IsNullOrEmpty(tocode))
                    {
                        // The same query as above, except the POS filter is on DPOS instead of
                        // POS_Code.
                        string qry = "select APOS_Billing.Item_Code,APOS_Billing.Item_Description,APOS_Billing.Quantity,APOS_Billing.NetAmount from APOS_Billing INNER JOIN APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code where isnull(APOS_Customer.Cust_Identifier,'')<>'' and APOS_Billing.DPOS=@POSCODE and APOS_Billing.Date between @FRMDATE and @TODATE and APOS_Billing.Bill_Status<>@Bill_Status and APOS_Billing.Session=@Session and APOS_Billing.Firm=@Firm";
                        da = new SqlDataAdapter(qry, con);
                        da.SelectCommand.Parameters.AddWithValue("@POSCODE", poscode);
                        da.SelectCommand.Parameters.AddWithValue("@FRMDATE", Convert.ToDateTime(fromdate));
                        da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(todate));
                        da.SelectCommand.Parameters.AddWithValue("@Bill_Status", "Cancelled");
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);

                        ReportDocument mctReport = new ReportDocument();
                        mctReport.Load(reportpath + "CustomerMembershipItemSaleReport.rpt");
                        mctReport.SetDataSource(dt);
                        mctReport.SetParameterValue("HEADER", Header);
                        mctReport.SetParameterValue("FIRM", firm);
                        mctReport.SetParameterValue("RPHEADER", rphead);
                        mctReport.SetParameterValue("SNO", sno);
                        crystalReportViewer1.ReportSource = mctReport;
                    }
                    else
                    {
                        // The DPOS filter combined with the inclusive item-code range.
                        string qry = "select APOS_Billing.Item_Code,APOS_Billing.Item_Description,APOS_Billing.Quantity,APOS_Billing.NetAmount from APOS_Billing INNER JOIN APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code where isnull(APOS_Customer.Cust_Identifier,'')<>'' and APOS_Billing.DPOS=@POSCODE and APOS_Billing.Item_Code between @FROMCODE and @TOCODE and APOS_Billing.Date between @FRMDATE and @TODATE and APOS_Billing.Bill_Status<>@Bill_Status and APOS_Billing.Session=@Session and APOS_Billing.Firm=@Firm";
                        da = new SqlDataAdapter(qry, con);
                        da.SelectCommand.Parameters.AddWithValue("@POSCODE", poscode);
                        da.SelectCommand.Parameters.AddWithValue("@FROMCODE", fromcode);
                        da.SelectCommand.Parameters.AddWithValue("@TOCODE", tocode);
                        da.SelectCommand.Parameters.AddWithValue("@FRMDATE", Convert.ToDateTime(fromdate));
                        da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(todate));
                        da.SelectCommand.Parameters.AddWithValue("@Bill_Status", "Cancelled");
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);

                        ReportDocument mctReport = new ReportDocument();
                        mctReport.Load(reportpath + "CustomerMembershipItemSaleReport.rpt");
                        mctReport.SetDataSource(dt);
                        mctReport.SetParameterValue("HEADER", Header);
                        mctReport.SetParameterValue("FIRM", firm);
                        mctReport.SetParameterValue("RPHEADER", rphead);
                        mctReport.SetParameterValue("SNO", sno);
                        crystalReportViewer1.ReportSource = mctReport;
                    }
                }
            }
            catch (SqlException p)
            {
                // On any failure the message is shown and the form stays open; the viewer keeps no
                // report source unless the failure came after it was assigned.
                MessageBox.Show(p.Message);
            }
            catch (Exception f)
            {
                MessageBox.Show(f.Message);
            }
            finally
            {
                // Closing a connection that was never opened is allowed, so this runs even when
                // con is still the empty instance from its field initializer.
                con.Close();
            }
        }

        /// <summary>
        /// KeyPreview is set in the designer, so this handler sees Escape even while the report
        /// viewer has focus. Choosing Cancel leaves the form open.
        /// </summary>
        private void CustomerMembershipItemSaleForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
                {
                    Close();
                }
                return;
            }
        }

    }
}
