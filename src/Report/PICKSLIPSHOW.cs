/*
 * Shows a pick/loading slip for one POS code, firm and session in a Crystal Reports viewer. The
 * caller fills the filter fields through OPSDATA or PSDATA, and the Load handler depends on them,
 * so one of the two must run before the form is shown. On load, the report folder is read over
 * mcon and a firm- and session-specific connection is opened through dlac. One of four order
 * queries is then chosen by salesperson mode, salesperson range and order type, and the result
 * table is bound to one of two .rpt layouts with the Header and SNO parameters. Any failure is
 * reported in a message box, and Escape asks before closing.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using CrystalDecisions.Shared;
using CrystalDecisions.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using System.Data.SqlClient;

namespace POS.Report
{
    public partial class PICKSLIPSHOW : Form
    {
        /// <summary>
        /// Supplies the connection string for mcon; CreateConnection must run before SqlCon is
        /// read, which the constructor does in that order.
        /// </summary>
        DataMAccess dmac = new DataMAccess();
        /// <summary>
        /// Configured per firm and session only in the Load handler; its connection string becomes
        /// con, which every order query runs on.
        /// </summary>
        DataLAccess dlac = new DataLAccess();
        /// <summary>
        /// Used only for the APOS_ReportPath lookup, so the report folder comes from a different
        /// connection than the order data.
        /// </summary>
        SqlConnection mcon;

        /// <summary>
        /// Starts as an empty connection so the finally block in the Load handler has an object to
        /// close even if loading fails before con is replaced. Closing a connection that was never
        /// opened does nothing.
        /// </summary>
        SqlConnection con = new SqlConnection();
        /// <summary>
        /// Reused for the path lookup and then for the chosen order query; each use builds a new
        /// adapter.
        /// </summary>
        SqlDataAdapter da;
        /// <summary>
        /// Replaced with a fresh table before every fill, so rows from an earlier query are never
        /// mixed into the report.
        /// </summary>
        DataTable dt;
        DataSet dsRPTPATH = new DataSet();

        /// <summary>
        /// Used as a plain string prefix before the .rpt file name, so it must end with a path
        /// separator, as the default folder does.
        /// </summary>
        string reportpath = "";
        /// <summary>
        /// Filter state copied from the caller. spwwise equal to exactly "N" selects the layout
        /// without salesperson; any other value, including null, selects the salesperson layout.
        /// oetype "All" means no order-type filter.
        /// </summary>
        string spwwise, fromsaleperson, tosaleperosn, foddate, toddate, Header, oetype, sno, session, firm, poscode;

        /// <summary>
        /// Builds mcon from dmac before the designer controls exist. Nothing is opened here;
        /// SqlDataAdapter.Fill opens a closed connection itself and closes it again afterwards.
        /// </summary>
        public PICKSLIPSHOW()
        {
            dmac.CreateConnection();
            mcon = new SqlConnection(dmac.SqlCon.ConnectionString);
            InitializeComponent();
        }
        /// <summary>
        /// Prepares the report without salesperson: spwwise is forced to "N", and the salesperson
        /// fields are left as they were. Combo box texts are copied now, so later edits to those
        /// controls do not change the report. foddt and toddt must be parseable by
        /// Convert.ToDateTime under the current culture.
        /// </summary>
        public void OPSDATA(ComboBox pos, string foddt, string toddt, ComboBox type, string head, string pgno, string ssn, string fm)
        {
            poscode = pos.Text;
            spwwise = "N";
            foddate = foddt;
            toddate = toddt;
            oetype = type.Text;
            Header = head;
            sno = pgno;
            session = ssn;
            firm = fm;
        }
        /// <summary>
        /// Prepares the report that can include salesperson. choose.Text decides the layout, and
        /// the comparison is case-sensitive, so "n" counts as salesperson mode. If either fsp or
        /// tsp is empty, the salesperson range filter is dropped.
        /// </summary>
        public void PSDATA(ComboBox pos, ComboBox choose, ComboBox fsp, ComboBox tsp, string foddt, string toddt, ComboBox type, string head, string pgno, string ssn, string fm)
        {
            poscode = pos.Text;
            spwwise = choose.Text;
            fromsaleperson = fsp.Text;
            tosaleperosn = tsp.Text;
            foddate = foddt;
            toddate = toddt;
            oetype = type.Text;
            Header = head;
            sno = pgno;
            session = ssn;
            firm = fm;
        }
        /// <summary>
        /// Runs when the form loads and does all the data work. It reads the report folder, opens
        /// the firm/session connection, picks one of four query and layout combinations, fills the
        /// table and hands the bound report to the viewer. Any exception leaves the viewer without
        /// a report and is shown to the user.
        /// </summary>
        private void PICKSLIPSHOW_Load(object sender, EventArgs e)
        {
            try
            {
                // firm and session come from OPSDATA or PSDATA; without one of those calls they
                // are still null here.
                dlac.CreateConnection(firm, session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);

                // Only the first row of this table is used; any further rows are ignored.
                string SQ = "select ReportPath from APOS_ReportPath";
                da = new SqlDataAdapter(SQ, mcon);
                dsRPTPATH = new DataSet();
                da.Fill(dsRPTPATH, "APOS_ReportPath");

                // An empty table or an empty value both fall back to the default folder. A NULL
                // column gives DBNull, whose ToString is an empty string, so it also takes the
                // default.
                if (dsRPTPATH.Tables["APOS_ReportPath"].Rows.Count > 0)
                {
                    reportpath = string.IsNullOrEmpty(dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString()) ? @"C:\NORVENO\" : dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString();
                }
                else
                {
                    reportpath = @"C:\NORVENO\";
                }

                // The layout and query are chosen in this order. spwwise "N" leads to
                // PickLoadingReport. Any other spwwise value leads to PickLoadingPersonReport,
                // where the salesperson range filter applies only if both ends are non-empty. For
                // example, spwwise "Y", from "A", to "M" and oetype "All" select the range query
                // below with no order-type filter.
                if (spwwise == "N")
                {
                    // Case-sensitive match; a value such as "all" is taken as a real order type
                    // and filtered on APOS_OrderPrint.Order_Type.
                    if (oetype.Equals("All"))
                    {
                        // Inner joins keep only booking lines that have a purchase master row for
                        // the same item, location and firm. They also need a sale info row for the
                        // POS code, an order print row and a customer order row for the same
                        // order, firm and session. Lines with status 'C' are excluded, and the
                        // OD_Date range is inclusive at both ends.
                        string SAS = "SELECT APOS_OrderBooking.Order_No, APOS_OrderBooking.Item_Code, APOS_OrderBooking.Item_Description, APOS_OrderBooking.Quantity,APOS_OrderBooking.MRP, APOS_OrderBooking.Date, APOS_OrderBooking.POS_Code, APOS_PurchaseMaster.UOM,APOS_PurchaseMaster.Short_Code as PSHORTCODE,APOS_PurchaseMaster.QOH,APOS_PurchaseMaster.FQOH,APOS_CustOrder.OD_Date FROM APOS_OrderBooking INNER JOIN APOS_PurchaseMaster ON APOS_OrderBooking.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_OrderBooking.Location=APOS_PurchaseMaster.Location and APOS_OrderBooking.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_SaleInfo ON APOS_OrderBooking.POS_Code = APOS_SaleInfo.POS_Code and APOS_OrderBooking.Firm=APOS_SaleInfo.Firm INNER JOIN APOS_OrderPrint on APOS_OrderBooking.Order_No=APOS_OrderPrint.Order_No and APOS_OrderBooking.POS_Code=APOS_OrderPrint.POS_Code and APOS_OrderBooking.Firm=APOS_OrderPrint.Firm and APOS_OrderBooking.Session=APOS_OrderPrint.Session INNER JOIN APOS_CustOrder ON APOS_OrderBooking.Order_No = APOS_CustOrder.Order_No and APOS_OrderBooking.Session=APOS_CustOrder.Session and APOS_OrderBooking.Firm=APOS_CustOrder.Firm where APOS_OrderBooking.POS_Code=@POSCode and APOS_CustOrder.OD_Date between @FOD_Date and @TOD_Date and APOS_OrderBooking.Order_Status<>@OStatus and APOS_OrderBooking.Firm=@Firm and APOS_OrderBooking.Session=@Session";
                        da = new SqlDataAdapter(SAS, con);
                        // Convert.ToDateTime throws a FormatException for text it cannot parse,
                        // and the general catch then shows that message.
                        da.SelectCommand.Parameters.AddWithValue("@FOD_Date", Convert.ToDateTime(foddate));
                        da.SelectCommand.Parameters.AddWithValue("@TOD_Date", Convert.ToDateTime(toddate));
                        da.SelectCommand.Parameters.AddWithValue("@OStatus", "C");
                        da.SelectCommand.Parameters.AddWithValue("@POSCode", poscode);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        dt = new DataTable();

                        // Fill opens con for the query and closes it again, so no explicit Open is
                        // needed.
                        da.Fill(dt);

                        // Throws if the .rpt file is missing under reportpath. The report's fields
                        // must match these column names, including the PSHORTCODE alias.
                        ReportDocument Reports = new ReportDocument();
                        Reports.Load(reportpath + "PickLoadingReport.rpt");
                        Reports.SetDataSource(dt);
                        // The layout must declare parameters named Header and SNO; setting an
                        // undeclared name throws.
                        Reports.SetParameterValue("Header", Header);
                        Reports.SetParameterValue("SNO", sno);
                        // Assigning the source is what makes the viewer render; until then the
                        // viewer stays empty.
                        crystalReportViewer1.ReportSource = Reports;
                    }
                    else
                    {
                        // Same query as the "All" case, with one added condition that
                        // APOS_OrderPrint.Order_Type equals oetype.
                        string SAS = "SELECT APOS_OrderBooking.Order_No, APOS_OrderBooking.Item_Code, APOS_OrderBooking.Item_Description, APOS_OrderBooking.Quantity,APOS_OrderBooking.MRP, APOS_OrderBooking.Date, APOS_OrderBooking.POS_Code, APOS_PurchaseMaster.UOM,APOS_PurchaseMaster.Short_Code as PSHORTCODE,APOS_PurchaseMaster.QOH,APOS_PurchaseMaster.FQOH,APOS_CustOrder.OD_Date FROM APOS_OrderBooking INNER JOIN APOS_PurchaseMaster ON APOS_OrderBooking.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_OrderBooking.Location=APOS_PurchaseMaster.Location and APOS_OrderBooking.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_SaleInfo ON APOS_OrderBooking.POS_Code = APOS_SaleInfo.POS_Code and APOS_OrderBooking.Firm=APOS_SaleInfo.Firm INNER JOIN APOS_OrderPrint on APOS_OrderBooking.Order_No=APOS_OrderPrint.Order_No and APOS_OrderBooking.POS_Code=APOS_OrderPrint.POS_Code and APOS_OrderBooking.Firm=APOS_OrderPrint.Firm and APOS_OrderBooking.Session=APOS_OrderPrint.Session INNER JOIN APOS_CustOrder ON APOS_OrderBooking.Order_No = APOS_CustOrder.Order_No and APOS_OrderBooking.Session=APOS_CustOrder.Session and APOS_OrderBooking.Firm=APOS_CustOrder.Firm where APOS_OrderBooking.POS_Code=@POSCode and APOS_CustOrder.OD_Date between @FOD_Date and @TOD_Date and APOS_OrderPrint.Order_Type=@OEType and APOS_OrderBooking.Order_Status<>@OStatus and APOS_OrderBooking.Firm=@Firm and APOS_OrderBooking.Session=@Session";
                        da = new SqlDataAdapter(SAS, con);
                        da.SelectCommand.Parameters.AddWithValue("@FOD_Date", Convert.ToDateTime(foddate));
                        da.SelectCommand.Parameters.AddWithValue("@TOD_Date", Convert.ToDateTime(toddate));
                        // Passed as text, so oetype must match the stored order type exactly under
                        // the database collation.
                        da.SelectCommand.Parameters.AddWithValue("@OEType", oetype);
                        da.SelectCommand.Parameters.AddWithValue("@OStatus", "C");
                        da.SelectCommand.Parameters.AddWithValue("@POSCode", poscode);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        dt = new DataTable();

                        da.Fill(dt);

                        ReportDocument Reports = new ReportDocument();
                        Reports.Load(reportpath + "PickLoadingReport.rpt");
                        Reports.SetDataSource(dt);
                        Reports.SetParameterValue("Header", Header);
                        Reports.SetParameterValue("SNO", sno);
                        crystalReportViewer1.ReportSource = Reports;
                    }
                }
                else
                {
                    // Both ends are needed for a BETWEEN range. If only one is filled, all
                    // salespersons are included, but the salesperson layout is still used.
                    if (String.IsNullOrEmpty(fromsaleperson) || String.IsNullOrEmpty(tosaleperosn))
                    {
                        if (oetype.Equals("All"))
                        {
                            // Adds APOS_OrderPrint.OSale_Person to the columns, which
                            // PickLoadingPersonReport expects; otherwise it matches the
                            // non-salesperson "All" query.
                            string SAS = "SELECT APOS_OrderBooking.Order_No, APOS_OrderBooking.Item_Code, APOS_OrderBooking.Item_Description, APOS_OrderBooking.Quantity,APOS_OrderBooking.MRP, APOS_OrderBooking.Date, APOS_OrderBooking.POS_Code,APOS_OrderPrint.OSale_Person, APOS_PurchaseMaster.UOM,APOS_PurchaseMaster.Short_Code as PSHORTCODE,APOS_PurchaseMaster.QOH,APOS_PurchaseMaster.FQOH,APOS_CustOrder.OD_Date FROM APOS_OrderBooking INNER JOIN APOS_PurchaseMaster ON APOS_OrderBooking.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_OrderBooking.Location=APOS_PurchaseMaster.Location and APOS_OrderBooking.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_SaleInfo ON APOS_OrderBooking.POS_Code = APOS_SaleInfo.POS_Code and APOS_OrderBooking.Firm=APOS_SaleInfo.Firm INNER JOIN APOS_OrderPrint on APOS_OrderBooking.Order_No=APOS_OrderPrint.Order_No and APOS_OrderBooking.POS_Code=APOS_OrderPrint.POS_Code and APOS_OrderBooking.Firm=APOS_OrderPrint.Firm and APOS_OrderBooking.Session=APOS_OrderPrint.Session INNER JOIN APOS_CustOrder ON APOS_OrderBooking.Order_No = APOS_CustOrder.Order_No and APOS_OrderBooking.Session=APOS_CustOrder.Session and APOS_OrderBooking.Firm=APOS_CustOrder.Firm where APOS_OrderBooking.POS_Code=@POSCode and APOS_CustOrder.OD_Date between @FOD_Date and @TOD_Date and APOS_OrderBooking.Order_Status<>@OStatus and APOS_OrderBooking.Firm=@Firm and APOS_OrderBooking.Session=@Session";
                            da = new SqlDataAdapter(SAS, con);
                            da.SelectCommand.Parameters.AddWithValue("@FOD_Date", Convert.ToDateTime(foddate));
                            da.SelectCommand.Parameters.AddWithValue("@TOD_Date", Convert.ToDateTime(toddate));
                            da.SelectCommand.Parameters.AddWithValue("@OStatus", "C");
                            da.SelectCommand.Parameters.AddWithValue("@POSCode", poscode);
                            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                            da.SelectCommand.Parameters.AddWithValue("@Session", session);
                            dt = new DataTable();

                            da.Fill(dt);

                            ReportDocument Reports = new ReportDocument();
                            // The salesperson layout is used here even though no salesperson range
                            // is applied.
                            Reports.Load(reportpath + "PickLoadingPersonReport.rpt");
                            Reports.SetDataSource(dt);
                            Reports.SetParameterValue("Header", Header);
                            Reports.SetParameterValue("SNO", sno);
                            crystalReportViewer1.ReportSource = Reports;
                        }
                        else
                        {
                            // Salesperson columns with the order-type filter and no salesperson
                            // range.
                            string SAS = "SELECT APOS_OrderBooking.Order_No, APOS_OrderBooking.Item_Code, APOS_OrderBooking.Item_Description, APOS_OrderBooking.Quantity,APOS_OrderBooking.MRP, APOS_OrderBooking.Date, APOS_OrderBooking.POS_Code,APOS_OrderPrint.OSale_Person, APOS_PurchaseMaster.UOM,APOS_PurchaseMaster.Short_Code as PSHORTCODE,APOS_PurchaseMaster.QOH,APOS_PurchaseMaster.FQOH,APOS_CustOrder.OD_Date FROM APOS_OrderBooking INNER JOIN APOS_PurchaseMaster ON APOS_OrderBooking.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_OrderBooking.Location=APOS_PurchaseMaster.Location and APOS_OrderBooking.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_SaleInfo ON APOS_OrderBooking.POS_Code = APOS_SaleInfo.POS_Code and APOS_OrderBooking.Firm=APOS_SaleInfo.Firm INNER JOIN APOS_OrderPrint on APOS_OrderBooking.Order_No=APOS_OrderPrint.Order_No and APOS_OrderBooking.POS_Code=APOS_OrderPrint.POS_Code and APOS_OrderBooking.Firm=APOS_OrderPrint.Firm and APOS_OrderBooking.Session=APOS_OrderPrint.Session INNER JOIN APOS_CustOrder ON APOS_OrderBooking.Order_No = APOS_CustOrder.Order_No and APOS_OrderBooking.Session=APOS_CustOrder.Session and APOS_OrderBooking.Firm=APOS_CustOrder.Firm where APOS_OrderBooking.POS_Code=@POSCode and APOS_CustOrder.OD_Date between @FOD_Date and @TOD_Date and APOS_OrderPrint.Order_Type=@OEType and APOS_OrderBooking.Order_Status<>@OStatus and APOS_OrderBooking.Firm=@Firm and APOS_OrderBooking.Session=@Session";
                            da = new SqlDataAdapter(SAS, con);
                            da.SelectCommand.Parameters.AddWithValue("@FOD_Date", Convert.ToDateTime(foddate));
                            da.SelectCommand.Parameters.AddWithValue("@TOD_Date", Convert.ToDateTime(toddate));
                            da.SelectCommand.Parameters.AddWithValue("@OEType", oetype);
                            da.SelectCommand.Parameters.AddWithValue("@OStatus", "C");
                            da.SelectCommand.Parameters.AddWithValue("@POSCode", poscode);
                            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                            da.SelectCommand.Parameters.AddWithValue("@Session", session);
                            dt = new DataTable();

                            da.Fill(dt);

                            ReportDocument Reports = new ReportDocument();
                            Reports.Load(reportpath + "PickLoadingPersonReport.rpt");
                            Reports.SetDataSource(dt);
                            Reports.SetParameterValue("Header", Header);
                            Reports.SetParameterValue("SNO", sno);
                            crystalReportViewer1.ReportSource = Reports;
                        }
                    }
                    else
                    {
                        if (oetype.Equals("All"))
                        {
                            // OSale_Person BETWEEN compares strings inclusively under the database
                            // collation. With from "A" and to "M", a value such as "Mark" sorts
                            // after "M" and is left out. If the from value sorts after the to
                            // value, no rows come back.
                            string SAS = "SELECT APOS_OrderBooking.Order_No, APOS_OrderBooking.Item_Code, APOS_OrderBooking.Item_Description, APOS_OrderBooking.Quantity,APOS_OrderBooking.MRP, APOS_OrderBooking.Date, APOS_OrderBooking.POS_Code,APOS_OrderPrint.OSale_Person, APOS_PurchaseMaster.UOM,APOS_PurchaseMaster.Short_Code as PSHORTCODE,APOS_PurchaseMaster.QOH,APOS_PurchaseMaster.FQOH,APOS_CustOrder.OD_Date FROM APOS_OrderBooking INNER JOIN APOS_PurchaseMaster ON APOS_OrderBooking.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_OrderBooking.Location=APOS_PurchaseMaster.Location and APOS_OrderBooking.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_SaleInfo ON APOS_OrderBooking.POS_Code = APOS_SaleInfo.POS_Code and APOS_OrderBooking.Firm=APOS_SaleInfo.Firm INNER JOIN APOS_OrderPrint on APOS_OrderBooking.Order_No=APOS_OrderPrint.Order_No and APOS_OrderBooking.POS_Code=APOS_OrderPrint.POS_Code and APOS_OrderBooking.Firm=APOS_OrderPrint.Firm and APOS_OrderBooking.Session=APOS_OrderPrint.Session INNER JOIN APOS_CustOrder ON APOS_OrderBooking.Order_No = APOS_CustOrder.Order_No and APOS_OrderBooking.Session=APOS_CustOrder.Session and APOS_OrderBooking.Firm=APOS_CustOrder.Firm where APOS_OrderBooking.POS_Code=@POSCode and APOS_OrderPrint.OSale_Person between @FSALEPERSON and @TSALEPERSON and APOS_CustOrder.OD_Date between @FOD_Date and @TOD_Date and APOS_OrderBooking.Order_Status<>@OStatus and APOS_OrderBooking.Firm=@Firm and APOS_OrderBooking.Session=@Session";
                            da = new SqlDataAdapter(SAS, con);
                            // The range ends are sent exactly as typed in the combo boxes, without
                            // trimming.
                            da.SelectCommand.Parameters.AddWithValue("@FSALEPERSON", fromsaleperson);
                            da.SelectCommand.Parameters.AddWithValue("@TSALEPERSON", tosaleperosn);
                            da.SelectCommand.Parameters.AddWithValue("@FOD_Date", Convert.ToDateTime(foddate));
                            da.SelectCommand.Parameters.AddWithValue("@TOD_Date", Convert.ToDateTime(toddate));
                            da.SelectCommand.Parameters.AddWithValue("@OStatus", "C");
                            da.SelectCommand.Parameters.AddWithValue("@POSCode", poscode);
                            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                            da.SelectCommand.Parameters.AddWithValue("@Session", session);
                            dt = new DataTable();

                            da.Fill(dt);

                            ReportDocument Reports = new ReportDocument();
                            Reports.Load(reportpath + "PickLoadingPersonReport.rpt");
                            Reports.SetDataSource(dt);
                            Reports.SetParameterValue("Header", Header);
                            Reports.SetParameterValue("SNO", sno);
                            crystalReportViewer1.ReportSource = Reports;
                        }
                        else
                        {
                            // Most restrictive form: salesperson range, order type, date range,
                            // status, POS code, firm and session together.
                            string SAS = "SELECT APOS_OrderBooking.Order_No, APOS_OrderBooking.Item_Code, APOS_OrderBooking.Item_Description, APOS_OrderBooking.Quantity,APOS_OrderBooking.MRP, APOS_OrderBooking.Date, APOS_OrderBooking.POS_Code,APOS_OrderPrint.OSale_Person, APOS_PurchaseMaster.UOM,APOS_PurchaseMaster.Short_Code as PSHORTCODE,APOS_PurchaseMaster.QOH,APOS_PurchaseMaster.FQOH,APOS_CustOrder.OD_Date FROM APOS_OrderBooking INNER JOIN APOS_PurchaseMaster ON APOS_OrderBooking.Item_Code = APOS_PurchaseMaster.Item_Code and APOS_OrderBooking.Location=APOS_PurchaseMaster.Location and APOS_OrderBooking.Firm=APOS_PurchaseMaster.Firm INNER JOIN APOS_SaleInfo ON APOS_OrderBooking.POS_Code = APOS_SaleInfo.POS_Code and APOS_OrderBooking.Firm=APOS_SaleInfo.Firm INNER JOIN APOS_OrderPrint on APOS_OrderBooking.Order_No=APOS_OrderPrint.Order_No and APOS_OrderBooking.POS_Code=APOS_OrderPrint.POS_Code and APOS_OrderBooking.Firm=APOS_OrderPrint.Firm and APOS_OrderBooking.Session=APOS_OrderPrint.Session INNER JOIN APOS_CustOrder ON APOS_OrderBooking.Order_No = APOS_CustOrder.Order_No and APOS_OrderBooking.Session=APOS_CustOrder.Session and APOS_OrderBooking.Firm=APOS_CustOrder.Firm where APOS_OrderBooking.POS_Code=@POSCode and APOS_OrderPrint.OSale_Person between @FSALEPERSON and @TSALEPERSON and APOS_CustOrder.OD_Date between @FOD_Date and @TOD_Date and APOS_OrderPrint.Order_Type=@OEType and APOS_OrderBooking.Order_Status<>@OStatus and APOS_OrderBooking.Firm=@Firm and APOS_OrderBooking.Session=@Session";
                            da = new SqlDataAdapter(SAS, con);
                            da.SelectCommand.Parameters.AddWithValue("@FSALEPERSON", fromsaleperson);
                            da.SelectCommand.Parameters.AddWithValue("@TSALEPERSON", tosaleperosn);
                            da.SelectCommand.Parameters.AddWithValue("@FOD_Date", Convert.ToDateTime(foddate));
                            da.SelectCommand.Parameters.AddWithValue("@TOD_Date", Convert.ToDateTime(toddate));
                            da.SelectCommand.Parameters.AddWithValue("@OEType", oetype);
                            da.SelectCommand.Parameters.AddWithValue("@OStatus", "C");
                            da.SelectCommand.Parameters.AddWithValue("@POSCode", poscode);
                            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                            da.SelectCommand.Parameters.AddWithValue("@Session", session);
                            dt = new DataTable();

                            da.Fill(dt);

                            ReportDocument Reports = new ReportDocument();
                            // All three salesperson-mode branches load the same layout, so the
                            // column list must stay the same in each of them.
                            Reports.Load(reportpath + "PickLoadingPersonReport.rpt");
                            Reports.SetDataSource(dt);
                            Reports.SetParameterValue("Header", Header);
                            Reports.SetParameterValue("SNO", sno);
                            crystalReportViewer1.ReportSource = Reports;
                        }
                    }
                }
            }
            catch (SqlException se)
            {
                // Database errors are shown and the form stays open with an empty viewer.
                MessageBox.Show(se.Message.ToString(), "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception se)
            {
                // Catches everything else: unparseable dates, a missing .rpt file, unknown report
                // parameters, and null filter fields when neither setter was called.
                MessageBox.Show(se.Message.ToString(), "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Runs on every path. It closes the firm/session connection, or the empty starting
                // one if loading failed before con was replaced.
                con.Close();
            }
        }
        /// <summary>
        /// The designer sets KeyPreview, so the form receives Escape even while the viewer has
        /// focus.
        /// </summary>
        private void PICKSLIPSHOW_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                // Closes only on OK; Cancel or dismissing the box keeps the report open.
                if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
                {
                    Close();
                }
            }
        }
    }
}
