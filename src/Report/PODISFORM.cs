/*
 * Shows a purchase-order report in a Crystal Reports viewer, filtered by location, session, firm
 * and, depending on a mode string, by date, supplier-code or item-code ranges. A caller first
 * passes the filter values through DATA; the Load handler then reads them. Load pulls the footer
 * text and the report folder from the connection built by DataMAccess. It reads the header flag,
 * the header text and the order rows from the firm- and session-specific connection built by
 * DataLAccess. It then binds the rows and three parameters to one of four .rpt files. Escape asks
 * before closing, and Dispose hands the viewer to ShownReport.Close.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using System.Data;

namespace POS.Report
{
    /// <summary>
    /// Maximized dialog whose only control is the report viewer; all work happens in the Load
    /// handler, so the filter fields must be set before the form is shown.
    /// </summary>
    public class PODISFORM : Form
    {
        SqlConnection con = new SqlConnection();
        /// <summary>
        /// Gives the connection string for mcon, which is used for the footer text and report-path
        /// lookups that do not depend on firm or session.
        /// </summary>
        DataMAccess dmac = new DataMAccess();
        /// <summary>
        /// Opened in Load with the firm and session, and gives the connection string used for the
        /// header and purchase-order queries.
        /// </summary>
        DataLAccess dlac = new DataLAccess();
        /// <summary>
        /// Built in the constructor from dmac, so it exists before DATA is called;
        /// SqlDataAdapter.Fill opens and closes it around each query.
        /// </summary>
        SqlConnection mcon;
        SqlDataAdapter da;
        DataSet ds;
        DataSet dsRPTPATH;
        DataTable dt;
        /// <summary>
        /// Folder prefix for the .rpt files; it is joined straight to the file name, so a stored
        /// value needs its trailing backslash.
        /// </summary>
        private string reportpath = "";
        /// <summary>
        /// Filter values copied in by DATA; Load reads them, and each must be set before the form
        /// loads or the queries run with nulls.
        /// </summary>
        string frmdate;
        string todate;
        string frmsupp;
        string tosupp;
        string frmitem;
        string toitem;
        string rphead;
        string active;
        string firm;
        string session;
        string location;
        string type;
        /// <summary>
        /// Footer text passed to every report as the SNO parameter.
        /// </summary>
        string sno;
        #region DESIGNER WIDGETS
        private global::CrystalDecisions.Windows.Forms.CrystalReportViewer crystalReportViewer1;
        private global::System.ComponentModel.IContainer components;
        #endregion

        /// <summary>
        /// Builds the master connection before the designer controls, so mcon is ready no matter
        /// when DATA is called.
        /// </summary>
        public PODISFORM()
        {
            dmac.CreateConnection();
            mcon = new SqlConnection(dmac.SqlCon.ConnectionString);
            InitializeComponent();
        }
        /// <summary>
        /// Copies the mode and the current Text of each control into fields, so later edits to
        /// those controls do not change this report. The dates stay strings until Load converts
        /// them, so a bad date only fails at load time.
        /// </summary>
        public void DATA(string tp, ComboBox loc, string fdate, string tdate, TextBox fsupp, TextBox tsupp, TextBox fitem, TextBox titem, string ssn, string fm)
        {
            type = tp;
            location = loc.Text;
            frmdate = fdate;
            todate = tdate;
            frmsupp = fsupp.Text;
            tosupp = tsupp.Text;
            frmitem = fitem.Text;
            toitem = titem.Text;
            session = ssn;
            firm = fm;

        }
        /// <summary>
        /// Runs once when the form first loads. It looks up the footer, the report folder and the
        /// optional header, then branches on type. ALL, DATE and SUPP are matched exactly; every
        /// other value, including null, takes the item branch. Any exception is shown in a message
        /// box, which leaves the viewer empty.
        /// </summary>
        private void PODISFORM_Load(object sender, EventArgs e)
        {
            try
            {
                // Must come before the firm-specific queries because con is rebuilt from this
                // connection string. A null firm makes the later firm.Replace calls throw, and the
                // general catch reports it.
                dlac.CreateConnection(firm, session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);

                // Only the first Admin row is used. A DBNull CPrintText turns into an empty string
                // through ToString, so the footer comes out blank rather than falling back to the
                // built-in text.
                string mysel = "select Office_PhoneNo,CPrintText from PCS_INFO where User_Level='Admin'";


                da = new SqlDataAdapter(mysel, mcon);
                ds = new DataSet();
                da.Fill(ds, "PCS_INFO");


                if (ds.Tables["PCS_INFO"].Rows.Count > 0)
                {
                    sno = string.IsNullOrEmpty(ds.Tables["PCS_INFO"].Rows[0]["CPrintText"].ToString()) ? "" : ds.Tables["PCS_INFO"].Rows[0]["CPrintText"].ToString();
                }
                else
                {
                    // Footer used only when no Admin row exists at all.
                    sno = "Developed by Vendor-0000000000";
                }

                //report path
                string mysel1 = "select ReportPath from APOS_ReportPath";

                // Same pattern as the footer lookup: the first row's ReportPath is used, with the
                // built-in folder as the fallback for both an empty value and an empty table.
                da = new SqlDataAdapter(mysel1, mcon);
                dsRPTPATH = new DataSet();
                da.Fill(dsRPTPATH, "APOS_ReportPath");


                if (dsRPTPATH.Tables["APOS_ReportPath"].Rows.Count > 0)
                {
                    reportpath = string.IsNullOrEmpty(dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString()) ? "C:\\NORVENO\\" : dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString();
                }
                else
                {
                    reportpath = "C:\\NORVENO\\";
                }
                // Single quotes in the firm name are doubled, so a firm such as O'Neil becomes
                // O''Neil inside the literal.
                string mysel2 = "select Active from APOS_ARAttributes where Firm='" + firm.Replace("'", "''") + "' and Attributes='Purchase Order'";
                da = new SqlDataAdapter(mysel2, con);
                ds = new DataSet();
                da.Fill(ds);
                // No matching attribute row counts as inactive, so the header stays blank.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    active = ds.Tables[0].Rows[0]["Active"].ToString();
                }
                else
                {
                    active = "False";
                }

                // Exact, case-sensitive text match; a bit column's ToString gives True or False,
                // and any other text disables the header.
                if (active == "True")
                {
                    string mysel3 = "select Report_Header from APOS_AllHeader where Firm='" + firm.Replace("'", "''") + "'";
                    da = new SqlDataAdapter(mysel3, con);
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
                // Each branch builds the same column list with a different WHERE clause. Every
                // branch binds FIRM, RPHEAD and SNO, because the .rpt files take those three
                // parameters.
                if (type == "ALL")
                {

                    // If any one of the four range bounds is blank, both the supplier and the item
                    // filters are dropped and only location, date, session and firm apply. For
                    // example, from-supplier S001 with a blank to-supplier lists every supplier in
                    // the date range.
                    if (string.IsNullOrEmpty(frmsupp) || string.IsNullOrEmpty(tosupp) || string.IsNullOrEmpty(frmitem) || string.IsNullOrEmpty(toitem))
                    {
                        // The join on both Location and Reference_No attaches the order-level VAT
                        // and total to every line; Amount from the totals table is renamed Expr1
                        // to avoid clashing with the line Amount.
                        string mysel4 = "  SELECT APOS_PurchaseOrder.S_No, APOS_PurchaseOrder.Location, APOS_PurchaseOrder.Pur_OrderNo, APOS_PurchaseOrder.Reference_No, APOS_PurchaseOrder.Date, APOS_PurchaseOrder.Item_Code, APOS_PurchaseOrder.Item_Description, APOS_PurchaseOrder.UOM, APOS_PurchaseOrder.Rate, APOS_PurchaseOrder.Quantity, APOS_PurchaseOrder.Amount, APOS_PurchaseOrder.MRP, APOS_PurchaseOrder.Supplier_Code, APOS_PurchaseOrder.Supplier_Name, APOS_PurchaseOrder.Employee_Code, APOS_PurchaseOrder.Employee_Name, APOS_PurchaseOrder.Tax,APOS_PurchaseOrder.Cal_Vat,APOS_PurchaseOrder.Cal_Amt, APOS_POTotal.VAT, APOS_POTotal.Amount AS Expr1,APOS_PurchaseOrder.POSTATUS,APOS_PurchaseOrder.InvNo,APOS_PurchaseOrder.PERefNo,APOS_PurchaseOrder.PEDate,APOS_PurchaseOrder.InvDate FROM APOS_PurchaseOrder INNER JOIN APOS_POTotal ON APOS_PurchaseOrder.Location = APOS_POTotal.Location and APOS_PurchaseOrder.Reference_No = APOS_POTotal.Reference_No where APOS_PurchaseOrder.Location=@LOCATION and APOS_PurchaseOrder.Date between @FRMDATE and @TODATE and APOS_PurchaseOrder.Session=@SESSION and APOS_PurchaseOrder.Firm='" + firm.Replace("'", "''") + "'";

                        da = new SqlDataAdapter(mysel4, con);

                        // A null location or session is sent as an empty string, which matches
                        // only rows holding an empty value, not all rows.
                        da.SelectCommand.Parameters.AddWithValue("@LOCATION", location ?? "");
                        da.SelectCommand.Parameters.AddWithValue("@SESSION", session ?? "");
                        // Parsed with the current culture; an unparsable string throws
                        // FormatException, which the general catch shows. BETWEEN includes both
                        // end dates.
                        da.SelectCommand.Parameters.AddWithValue("@FRMDATE", Convert.ToDateTime(frmdate));
                        da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(todate));

                        dt = new DataTable();
                        da.Fill(dt);

                        // The document is loaded from disk at runtime, so a missing file under
                        // reportpath fails here, and the message box shows the error.
                        ReportDocument newreport = new ReportDocument();
                        // The ALL mode uses the same layout whether or not the supplier and item
                        // ranges were applied.
                        newreport.Load(reportpath+@"POREPORTALL.rpt");
                        newreport.SetDataSource(dt);
                        newreport.SetParameterValue("FIRM", firm);
                        newreport.SetParameterValue("RPHEAD", rphead);
                        newreport.SetParameterValue("SNO", sno);
                        crystalReportViewer1.ReportSource = newreport;
                    }
                    else
                    {
                        // Both ranges use BETWEEN on text codes, so the order follows the column's
                        // collation and both ends are included. For example, I01 to I10 includes
                        // I05 but also I1A.
                        string mysel4 = "  SELECT APOS_PurchaseOrder.S_No, APOS_PurchaseOrder.Location, APOS_PurchaseOrder.Pur_OrderNo, APOS_PurchaseOrder.Reference_No, APOS_PurchaseOrder.Date, APOS_PurchaseOrder.Item_Code, APOS_PurchaseOrder.Item_Description, APOS_PurchaseOrder.UOM, APOS_PurchaseOrder.Rate, APOS_PurchaseOrder.Quantity, APOS_PurchaseOrder.Amount, APOS_PurchaseOrder.MRP, APOS_PurchaseOrder.Supplier_Code, APOS_PurchaseOrder.Supplier_Name, APOS_PurchaseOrder.Employee_Code, APOS_PurchaseOrder.Employee_Name, APOS_PurchaseOrder.Tax,APOS_PurchaseOrder.Cal_Vat,APOS_PurchaseOrder.Cal_Amt, APOS_POTotal.VAT, APOS_POTotal.Amount AS Expr1,APOS_PurchaseOrder.POSTATUS,APOS_PurchaseOrder.InvNo,APOS_PurchaseOrder.PERefNo,APOS_PurchaseOrder.PEDate,APOS_PurchaseOrder.InvDate FROM APOS_PurchaseOrder INNER JOIN APOS_POTotal ON APOS_PurchaseOrder.Location = APOS_POTotal.Location and APOS_PurchaseOrder.Reference_No = APOS_POTotal.Reference_No where APOS_PurchaseOrder.Location=@LOCATION and APOS_PurchaseOrder.Date between @FRMDATE and @TODATE and APOS_PurchaseOrder.Supplier_Code between @FRMSUPP and @TOSUPP and APOS_PurchaseOrder.Item_Code between @FRMITEM and @TOITEM and APOS_PurchaseOrder.Session=@SESSION and APOS_PurchaseOrder.Firm='" + firm.Replace("'", "''") + "'";
                        da = new SqlDataAdapter(mysel4, con);
                        da.SelectCommand.Parameters.AddWithValue("@LOCATION", location ?? "");
                        da.SelectCommand.Parameters.AddWithValue("@SESSION", session ?? "");
                        da.SelectCommand.Parameters.AddWithValue("@FRMDATE", Convert.ToDateTime(frmdate));
                        da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(todate));
                        da.SelectCommand.Parameters.AddWithValue("@FRMSUPP", frmsupp);
                        da.SelectCommand.Parameters.AddWithValue("@TOSUPP", tosupp);
                        da.SelectCommand.Parameters.AddWithValue("@FRMITEM", frmitem);
                        da.SelectCommand.Parameters.AddWithValue("@TOITEM", toitem);
                        dt = new DataTable();
                        da.Fill(dt);

                        ReportDocument newreport = new ReportDocument();
                        newreport.Load(reportpath+@"POREPORTALL.rpt");
                        newreport.SetDataSource(dt);
                        newreport.SetParameterValue("FIRM", firm);
                        newreport.SetParameterValue("RPHEAD", rphead);
                        newreport.SetParameterValue("SNO", sno);
                        crystalReportViewer1.ReportSource = newreport;
                    }
                }
                else if (type == "DATE")
                {
                    // Date-only filter; the supplier and item boxes are ignored in this mode even
                    // if they are filled.
                    string mysel4 = "  SELECT APOS_PurchaseOrder.S_No, APOS_PurchaseOrder.Location, APOS_PurchaseOrder.Pur_OrderNo, APOS_PurchaseOrder.Reference_No, APOS_PurchaseOrder.Date, APOS_PurchaseOrder.Item_Code, APOS_PurchaseOrder.Item_Description, APOS_PurchaseOrder.UOM, APOS_PurchaseOrder.Rate, APOS_PurchaseOrder.Quantity, APOS_PurchaseOrder.Amount, APOS_PurchaseOrder.MRP, APOS_PurchaseOrder.Supplier_Code, APOS_PurchaseOrder.Supplier_Name, APOS_PurchaseOrder.Employee_Code, APOS_PurchaseOrder.Employee_Name, APOS_PurchaseOrder.Tax,APOS_PurchaseOrder.Cal_Vat,APOS_PurchaseOrder.Cal_Amt, APOS_POTotal.VAT, APOS_POTotal.Amount AS Expr1,APOS_PurchaseOrder.POSTATUS,APOS_PurchaseOrder.InvNo,APOS_PurchaseOrder.PERefNo,APOS_PurchaseOrder.PEDate,APOS_PurchaseOrder.InvDate FROM APOS_PurchaseOrder INNER JOIN APOS_POTotal ON APOS_PurchaseOrder.Location = APOS_POTotal.Location and APOS_PurchaseOrder.Reference_No = APOS_POTotal.Reference_No where APOS_PurchaseOrder.Location=@LOCATION and APOS_PurchaseOrder.Date between @FRMDATE and @TODATE and APOS_PurchaseOrder.Session=@SESSION and APOS_PurchaseOrder.Firm='" + firm.Replace("'", "''") + "'";
                    da = new SqlDataAdapter(mysel4, con);
                    da.SelectCommand.Parameters.AddWithValue("@LOCATION", location ?? "");
                    da.SelectCommand.Parameters.AddWithValue("@SESSION", session ?? "");
                    da.SelectCommand.Parameters.AddWithValue("@FRMDATE", Convert.ToDateTime(frmdate));
                    da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(todate));

                    dt = new DataTable();
                    da.Fill(dt);

                    ReportDocument newreport = new ReportDocument();
                    newreport.Load(reportpath+@"POREPORTDATE.rpt");
                    newreport.SetDataSource(dt);
                    newreport.SetParameterValue("FIRM", firm);
                    newreport.SetParameterValue("RPHEAD", rphead);
                    newreport.SetParameterValue("SNO", sno);
                    crystalReportViewer1.ReportSource = newreport;
                }
                else if (type == "SUPP")
                {
                    // With either supplier bound blank, this mode applies no supplier filter and
                    // no date filter, listing every order for the location, session and firm.
                    if (string.IsNullOrEmpty(frmsupp) || string.IsNullOrEmpty(tosupp))
                    {
                        // This query has no date condition, so frmdate and todate are neither
                        // bound nor parsed here.
                        string mysel4 = "  SELECT APOS_PurchaseOrder.S_No, APOS_PurchaseOrder.Location, APOS_PurchaseOrder.Pur_OrderNo, APOS_PurchaseOrder.Reference_No, APOS_PurchaseOrder.Date, APOS_PurchaseOrder.Item_Code, APOS_PurchaseOrder.Item_Description, APOS_PurchaseOrder.UOM, APOS_PurchaseOrder.Rate, APOS_PurchaseOrder.Quantity, APOS_PurchaseOrder.Amount, APOS_PurchaseOrder.MRP, APOS_PurchaseOrder.Supplier_Code, APOS_PurchaseOrder.Supplier_Name, APOS_PurchaseOrder.Employee_Code, APOS_PurchaseOrder.Employee_Name, APOS_PurchaseOrder.Tax,APOS_PurchaseOrder.Cal_Vat,APOS_PurchaseOrder.Cal_Amt, APOS_POTotal.VAT, APOS_POTotal.Amount AS Expr1,APOS_PurchaseOrder.POSTATUS,APOS_PurchaseOrder.InvNo,APOS_PurchaseOrder.PERefNo,APOS_PurchaseOrder.PEDate,APOS_PurchaseOrder.InvDate FROM APOS_PurchaseOrder INNER JOIN APOS_POTotal ON APOS_PurchaseOrder.Location = APOS_POTotal.Location and APOS_PurchaseOrder.Reference_No = APOS_POTotal.Reference_No where APOS_PurchaseOrder.Location=@LOCATION  and APOS_PurchaseOrder.Session=@SESSION and APOS_PurchaseOrder.Firm='" + firm.Replace("'", "''") + "'";


                        da = new SqlDataAdapter(mysel4, con);
                        da.SelectCommand.Parameters.AddWithValue("@LOCATION", location ?? "");
                        da.SelectCommand.Parameters.AddWithValue("@SESSION", session ?? "");

                        dt = new DataTable();
                        da.Fill(dt);

                        ReportDocument newreport = new ReportDocument();
                        newreport.Load(reportpath+@"POREPORTSUPP.rpt");
                        newreport.SetDataSource(dt);
                        newreport.SetParameterValue("FIRM", firm);
                        newreport.SetParameterValue("RPHEAD", rphead);
                        newreport.SetParameterValue("SNO", sno);
                        crystalReportViewer1.ReportSource = newreport;

                    }
                    else
                    {
                        // Supplier-range filter with no date condition; the dates entered are
                        // ignored in this mode.
                        string mysel4 = "  SELECT APOS_PurchaseOrder.S_No, APOS_PurchaseOrder.Location, APOS_PurchaseOrder.Pur_OrderNo, APOS_PurchaseOrder.Reference_No, APOS_PurchaseOrder.Date, APOS_PurchaseOrder.Item_Code, APOS_PurchaseOrder.Item_Description, APOS_PurchaseOrder.UOM, APOS_PurchaseOrder.Rate, APOS_PurchaseOrder.Quantity, APOS_PurchaseOrder.Amount, APOS_PurchaseOrder.MRP, APOS_PurchaseOrder.Supplier_Code, APOS_PurchaseOrder.Supplier_Name, APOS_PurchaseOrder.Employee_Code, APOS_PurchaseOrder.Employee_Name, APOS_PurchaseOrder.Tax,APOS_PurchaseOrder.Cal_Vat,APOS_PurchaseOrder.Cal_Amt, APOS_POTotal.VAT, APOS_POTotal.Amount AS Expr1,APOS_PurchaseOrder.POSTATUS,APOS_PurchaseOrder.InvNo,APOS_PurchaseOrder.PERefNo,APOS_PurchaseOrder.PEDate,APOS_PurchaseOrder.InvDate FROM APOS_PurchaseOrder INNER JOIN APOS_POTotal ON APOS_PurchaseOrder.Location = APOS_POTotal.Location and APOS_PurchaseOrder.Reference_No = APOS_POTotal.Reference_No where APOS_PurchaseOrder.Location=@LOCATION and APOS_PurchaseOrder.Supplier_Code between @FRMSUPP and @TOSUPP and APOS_PurchaseOrder.Session=@SESSION and APOS_PurchaseOrder.Firm='" + firm.Replace("'", "''") + "'";


                        da = new SqlDataAdapter(mysel4, con);
                        da.SelectCommand.Parameters.AddWithValue("@LOCATION", location ?? "");
                        da.SelectCommand.Parameters.AddWithValue("@SESSION", session ?? "");
                        da.SelectCommand.Parameters.AddWithValue("@FRMSUPP", frmsupp);
                        da.SelectCommand.Parameters.AddWithValue("@TOSUPP", tosupp);
                        dt = new DataTable();
                        da.Fill(dt);

                        ReportDocument newreport = new ReportDocument();
                        newreport.Load(reportpath+@"POREPORTSUPP.rpt");
                        newreport.SetDataSource(dt);
                        newreport.SetParameterValue("FIRM", firm);
                        newreport.SetParameterValue("RPHEAD", rphead);
                        newreport.SetParameterValue("SNO", sno);
                        crystalReportViewer1.ReportSource = newreport;
                    }
                }
                else
                {
                    // Item mode, also reached by any unrecognized type: a blank item bound removes
                    // both the item and the date filters.
                    if (string.IsNullOrEmpty(frmitem) || string.IsNullOrEmpty(toitem))
                    {
                        // Same unfiltered query as the blank-supplier case, but shown with the
                        // item-wise layout.
                        string mysel4 = "  SELECT APOS_PurchaseOrder.S_No, APOS_PurchaseOrder.Location, APOS_PurchaseOrder.Pur_OrderNo, APOS_PurchaseOrder.Reference_No, APOS_PurchaseOrder.Date, APOS_PurchaseOrder.Item_Code, APOS_PurchaseOrder.Item_Description, APOS_PurchaseOrder.UOM, APOS_PurchaseOrder.Rate, APOS_PurchaseOrder.Quantity, APOS_PurchaseOrder.Amount, APOS_PurchaseOrder.MRP, APOS_PurchaseOrder.Supplier_Code, APOS_PurchaseOrder.Supplier_Name, APOS_PurchaseOrder.Employee_Code, APOS_PurchaseOrder.Employee_Name, APOS_PurchaseOrder.Tax,APOS_PurchaseOrder.Cal_Vat,APOS_PurchaseOrder.Cal_Amt, APOS_POTotal.VAT, APOS_POTotal.Amount AS Expr1,APOS_PurchaseOrder.POSTATUS,APOS_PurchaseOrder.InvNo,APOS_PurchaseOrder.PERefNo,APOS_PurchaseOrder.PEDate,APOS_PurchaseOrder.InvDate FROM APOS_PurchaseOrder INNER JOIN APOS_POTotal ON APOS_PurchaseOrder.Location = APOS_POTotal.Location and APOS_PurchaseOrder.Reference_No = APOS_POTotal.Reference_No where APOS_PurchaseOrder.Location=@LOCATION  and APOS_PurchaseOrder.Session=@SESSION and APOS_PurchaseOrder.Firm='" + firm.Replace("'", "''") + "'";

                        da = new SqlDataAdapter(mysel4, con);
                        da.SelectCommand.Parameters.AddWithValue("@LOCATION", location ?? "");
                        da.SelectCommand.Parameters.AddWithValue("@SESSION", session ?? "");
                        dt = new DataTable();
                        da.Fill(dt);

                        ReportDocument newreport = new ReportDocument();
                        newreport.Load(reportpath+@"POREPORTITEM.rpt");
                        newreport.SetDataSource(dt);
                        newreport.SetParameterValue("FIRM", firm);
                        newreport.SetParameterValue("RPHEAD", rphead);
                        newreport.SetParameterValue("SNO", sno);
                        crystalReportViewer1.ReportSource = newreport;
                    }
                    else
                    {
                        // Item-range filter with no date condition; BETWEEN is inclusive at both
                        // ends.
                        string mysel4 = "  SELECT APOS_PurchaseOrder.S_No, APOS_PurchaseOrder.Location, APOS_PurchaseOrder.Pur_OrderNo, APOS_PurchaseOrder.Reference_No, APOS_PurchaseOrder.Date, APOS_PurchaseOrder.Item_Code, APOS_PurchaseOrder.Item_Description, APOS_PurchaseOrder.UOM, APOS_PurchaseOrder.Rate, APOS_PurchaseOrder.Quantity, APOS_PurchaseOrder.Amount, APOS_PurchaseOrder.MRP, APOS_PurchaseOrder.Supplier_Code, APOS_PurchaseOrder.Supplier_Name, APOS_PurchaseOrder.Employee_Code, APOS_PurchaseOrder.Employee_Name, APOS_PurchaseOrder.Tax,APOS_PurchaseOrder.Cal_Vat,APOS_PurchaseOrder.Cal_Amt, APOS_POTotal.VAT, APOS_POTotal.Amount AS Expr1,APOS_PurchaseOrder.POSTATUS,APOS_PurchaseOrder.InvNo,APOS_PurchaseOrder.PERefNo,APOS_PurchaseOrder.PEDate,APOS_PurchaseOrder.InvDate FROM APOS_PurchaseOrder INNER JOIN APOS_POTotal ON APOS_PurchaseOrder.Location = APOS_POTotal.Location and APOS_PurchaseOrder.Reference_No = APOS_POTotal.Reference_No where APOS_PurchaseOrder.Location=@LOCATION and APOS_PurchaseOrder.Item_Code between @FRMITEM and @TOITEM and APOS_PurchaseOrder.Session=@SESSION and APOS_PurchaseOrder.Firm='" + firm.Replace("'", "''") + "'";
                        da = new SqlDataAdapter(mysel4, con);
                        da.SelectCommand.Parameters.AddWithValue("@LOCATION", location ?? "");
                        da.SelectCommand.Parameters.AddWithValue("@SESSION", session ?? "");
                        da.SelectCommand.Parameters.AddWithValue("@FRMITEM", frmitem);
                        da.SelectCommand.Parameters.AddWithValue("@TOITEM", toitem);
                        dt = new DataTable();
                        da.Fill(dt);

                        ReportDocument newreport = new ReportDocument();
                        newreport.Load(reportpath+@"POREPORTITEM.rpt");
                        newreport.SetDataSource(dt);
                        newreport.SetParameterValue("FIRM", firm);
                        newreport.SetParameterValue("RPHEAD", rphead);
                        newreport.SetParameterValue("SNO", sno);
                        crystalReportViewer1.ReportSource = newreport;
                    }
                }
            }
            catch (SqlException ex)
            {
                // SQL errors and all other errors are reported the same way, through the message
                // text only; the form stays open with an empty viewer.
                MessageBox.Show(ex.Message);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // Closes only the firm connection; the adapters already closed whatever
                // connections they opened themselves.
                con.Close();
            }
        }
        /// <summary>
        /// Receives Escape even while the viewer has focus, because InitializeComponent sets
        /// KeyPreview.
        /// </summary>
        private void PODISFORM_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape is the only key handled; Cancel leaves the form open.
            if (e.KeyCode == Keys.Escape)
            {
                if (MessageBox.Show("Do You want to Close ?",
                   "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
                { this.Close(); }
            }
        }
        /// <summary>
        /// Disposes managed parts only when called from Dispose, not from the finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The viewer still holds the ReportDocument from Load, so it is passed to
                // ShownReport.Close before the designer components are disposed.
                ShownReport.Close(crystalReportViewer1);
            }
            if (disposing && (components != null))
                {
            components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Docks the viewer to fill the form and hides its close, refresh and logo elements. It
        /// also wires the Load and KeyDown handlers, so renaming either method needs a matching
        /// change here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PODISFORM));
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
            this.crystalReportViewer1.Size = new System.Drawing.Size(427, 350);
            this.crystalReportViewer1.TabIndex = 0;
            this.crystalReportViewer1.ToolPanelView = CrystalDecisions.Windows.Forms.ToolPanelViewType.None;
            // 
            // PODISFORM
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.ClientSize = new System.Drawing.Size(427, 350);
            this.Controls.Add(this.crystalReportViewer1);
            this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "PODISFORM";
            this.Text = "PURHCASE ORDER SUPPLIER/DATE/ITEM WISE";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.PODISFORM_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.PODISFORM_KeyDown);
            this.ResumeLayout(false);
        }
    }
}
