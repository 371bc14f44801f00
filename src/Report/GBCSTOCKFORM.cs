/*
 * Shows a quantity-on-hand stock report in a Crystal Reports viewer, filtered by firm and
 * optionally by location, an item-group range, brand and category. A caller sets the filter fields
 * through FIDATA and then shows the form. The Load handler reads those fields, so FIDATA must run
 * first. Load reads the print text and report folder over the connection built in the constructor.
 * It then looks up the POS code, its attribute flag and the report header over a second connection
 * built from firm and session. Finally it picks one of ten SELECT statements by which filters are
 * empty, and binds the same .rpt file, result table and four parameters to the viewer.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;

namespace POS.Report
{
    public partial class GBCSTOCKFORM : Form
    {
        /// <summary>
        /// Built in the constructor from dmac's connection string. It is used only for the
        /// print-text and report-folder lookups, which do not depend on the chosen firm or session.
        /// </summary>
        SqlConnection mcon;
        SqlDataAdapter da;
        DataTable dt;
        DataSet ds,dsRPTPATH;

        /// <summary>
        /// Starts as an unconfigured connection so the finally block in Load can call Close even
        /// when an exception occurs before Load replaces it with the firm/session connection.
        /// </summary>
        SqlConnection con = new SqlConnection();
        /// <summary>
        /// dmac supplies the connection string for mcon in the constructor. dlac is set up in Load
        /// with firm and session and supplies the connection string for con.
        /// </summary>
        DataMAccess dmac = new DataMAccess();
        DataLAccess dlac = new DataLAccess();
        /// <summary>
        /// Filter inputs set by FIDATA. An empty or null value means no filter for location, brand
        /// and category when a location is given. A group range applies only when both fromgrp and
        /// togrp are non-empty.
        /// </summary>
        public string fromgrp;
        public string togrp;
        public string location;
        public string getpos;
        public string brand;
        public string category;
        /// <summary>
        /// session and firm choose the database con points to in Load. firm is also a condition in
        /// every stock query and is passed as the FIRM report parameter.
        /// </summary>
        public string session;
        public string firm;
        /// <summary>
        /// Holds the text of the Active column for the POS code's 'Quantity On Hand' attribute, or
        /// "False" when no row exists. Only the exact string "True" enables the custom report
        /// header.
        /// </summary>
        public string active;
        /// <summary>
        /// Passed as RPHEAD. It stays empty unless active is "True" and APOS_AllHeader has a row
        /// for the POS code.
        /// </summary>
        public string rphead;
        public string date;
        /// <summary>
        /// Passed as HEADER and built in Load from date.
        /// </summary>
        public string header;
        /// <summary>
        /// Passed as SNO. It holds the CPrintText of the first Admin row, or a fixed fallback text
        /// when there is no Admin row.
        /// </summary>
        public string sno;
        /// <summary>
        /// Folder prefix for GBCStockReport.rpt, joined by plain string concatenation, so a stored
        /// path needs a trailing separator. For example, "Rpt\" gives "Rpt\GBCStockReport.rpt",
        /// while "Rpt" gives "RptGBCStockReport.rpt".
        /// </summary>
        public string reportpath = "";
        public GBCSTOCKFORM()
        {
            // dmac must create its connection before SqlCon is read on the next line, otherwise
            // mcon cannot be built from it.
            dmac.CreateConnection();
            mcon = new SqlConnection(dmac.SqlCon.ConnectionString);
            InitializeComponent();
        }
        /// <summary>
        /// Only stores its arguments and runs no queries. Call it after construction and before
        /// showing the form, because Load reads these fields and needs firm and session to build
        /// con. The dt parameter hides the dt DataTable field, so date receives the string
        /// argument.
        /// </summary>
        public void FIDATA(string loc,string fgrp, string tgrp,string brnd, string ctgry, string dt, string ssn, string fm)
        {
            location = loc;
            fromgrp = fgrp;
            togrp = tgrp;
            brand = brnd;
            category = ctgry;
            session = ssn;
            firm = fm;
            date = dt;
           
        }

        /// <summary>
        /// Runs when the form loads. It gathers the header texts, chooses a query from the filters,
        /// fills a table and binds the report. Any exception shows its message, and the viewer
        /// stays empty unless ReportSource was already assigned.
        /// </summary>
        private void GBCSTOCKFORM_Load(object sender, EventArgs e)
        {           
            try
            {
                // Depends on FIDATA having run, because firm and session decide which database con
                // points to. All POS and stock queries below use con.
                dlac.CreateConnection(firm, session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);

                // Reads from mcon, not con, so this text comes from the database behind dmac
                // regardless of the chosen firm.
                var a = @"select Office_PhoneNo,CPrintText from IXRORIO_INFO where User_Level='Admin'";
                da = new SqlDataAdapter(a, mcon);
                ds = new DataSet();
                da.Fill(ds, "IXRORIO_INFO");
                // When several Admin rows exist, only the first one is used.
                if (ds.Tables["IXRORIO_INFO"].Rows.Count > 0)
                {
                    // For a null or DBNull value, whose ToString is empty, this yields "".
                    // Otherwise it yields the stored text unchanged.
                    sno = string.IsNullOrEmpty(ds.Tables["IXRORIO_INFO"].Rows[0]["CPrintText"].ToString()) ? "" : ds.Tables["IXRORIO_INFO"].Rows[0]["CPrintText"].ToString();
                }
                else
                {
                    // Used only when no Admin row exists at all. An Admin row with an empty
                    // CPrintText gives an empty SNO instead.
                    sno = "Developed by Vendorsoft-5550100000";
                }
                // Also read through mcon. The result decides the folder every branch below loads
                // the .rpt from.
                var b = @"select ReportPath from APOS_ReportPath";
                da = new SqlDataAdapter(b, mcon);
                dsRPTPATH = new DataSet();
                da.Fill(dsRPTPATH, "APOS_ReportPath");
                // Only the first row is used. An empty value or a missing row both fall back to a
                // fixed default folder.
                if (dsRPTPATH.Tables["APOS_ReportPath"].Rows.Count > 0)
                {
                    reportpath = string.IsNullOrEmpty(dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString()) ? @"C:\NORVENO\" : dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString();
                }
                else
                {
                    reportpath = @"C:\NORVENO\";
                }
                // Maps location and firm to a POS code. With several rows the first one wins, and
                // with none getpos stays null.
                var qpos = "select POS_Code from APOS_LocationAssign where Location=@Location and Firm=@Firm";
                da = new SqlDataAdapter(qpos, con);
                // A null location is sent as an empty string, which matches only rows stored with
                // an empty Location.
                da.SelectCommand.Parameters.AddWithValue("@Location", location ?? "");
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    getpos = ds.Tables[0].Rows[0]["POS_Code"].ToString();
                }

                // Checks whether the 'Quantity On Hand' attribute is switched on for the POS code.
                // When getpos is null, an empty string is sent, which finds a row only if one is
                // stored with an empty POS_Code.
                var qactive = @"select Active from APOS_ARAttributes where POS_Code=@POS_Code and Attributes='Quantity On Hand'";
                da = new SqlDataAdapter(qactive, con);
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getpos ?? "");
                ds = new DataSet();
                da.Fill(ds);
                // When several rows match, the first one decides the flag.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    active = ds.Tables[0].Rows[0]["Active"].ToString();
                }
                else
                {
                    active = "False";
                }
                // For example, a bit column holding 1 reads back through ToString as "True" and
                // enables the header lookup. A value of 0 reads back as "False" and skips it.
                if (active == "True")
                {
                    // Only the first header row for the POS code is used. A missing row leaves the
                    // header empty rather than failing.
                    var qhead = "select Report_Header from APOS_AllHeader where POS_Code=@POS_Code";
                    da = new SqlDataAdapter(qhead, con);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getpos ?? "");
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
                // If date is null, C# string concatenation treats it as empty, so the header is
                // just the fixed prefix.
                header = "Quantity On Hand As On " + date;
                // Filters are chosen first by whether a location is given, then by whether both
                // group bounds are present. In the location branches, brand and category then pick
                // a query that leaves out any condition whose value is empty.
                if (string.IsNullOrEmpty(location))
                {
                    // A range needs both bounds. If only one is given, the range is ignored; for
                    // example, fromgrp "A" with togrp "" runs the firm-only query.
                    if (string.IsNullOrEmpty(fromgrp) || string.IsNullOrEmpty(togrp))
                    {
                        // Lists stock from every location for the firm. The inner join also
                        // requires matching Location and Firm, so a purchase row appears only when
                        // APOS_Item_Master has the same item at the same location and firm, which
                        // supplies Purchase_Tax.
                        var q1 = @"SELECT APOS_PurchaseMaster.Item_Description, APOS_PurchaseMaster.QOH, APOS_PurchaseMaster.Free_Qty, APOS_PurchaseMaster.Location, APOS_PurchaseMaster.Category, APOS_PurchaseMaster.Item_Group, APOS_PurchaseMaster.UOM, APOS_PurchaseMaster.Item_Code, APOS_PurchaseMaster.FQOH,APOS_PurchaseMaster.MRP,APOS_PurchaseMaster.BarCode,APOS_PurchaseMaster.Brand,APOS_PurchaseMaster.Opening_Balance,APOS_PurchaseMaster.Purchase_Cost,APOS_Item_Master.Purchase_Tax FROM APOS_PurchaseMaster INNER JOIN APOS_Item_Master on APOS_PurchaseMaster.Item_Code=APOS_Item_Master.Item_Code and APOS_PurchaseMaster.Location=APOS_Item_Master.Location and APOS_PurchaseMaster.Firm=APOS_Item_Master.Firm where APOS_PurchaseMaster.Firm=@Firm";
                        da = new SqlDataAdapter(q1, con);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        // Each branch loads a new ReportDocument from the same file. The names
                        // FIRM, RPHEAD, HEADER and SNO must match parameters defined in that .rpt.
                        ReportDocument cryRpt1 = new ReportDocument();
                        cryRpt1.Load(reportpath + "GBCStockReport.rpt");
                        // Binds the query result. All ten queries return the same column list, so
                        // a column change made in one query belongs in all of them for the shared
                        // report layout.
                        cryRpt1.SetDataSource(dt);
                        cryRpt1.SetParameterValue("FIRM", firm);
                        cryRpt1.SetParameterValue("RPHEAD", rphead);
                        cryRpt1.SetParameterValue("HEADER", header);
                        cryRpt1.SetParameterValue("SNO", sno);
                        // Assigning ReportSource is the last step of each branch, so a failure in
                        // any earlier step leaves the viewer without a report.
                        crystalReportViewer1.ReportSource = cryRpt1;
                    }
                    else 
                    {
                        // No location, with both group bounds. BETWEEN is inclusive and compares
                        // strings, so "A" to "C" takes groups "A", "B", "B2" and "C" but not "C1".
                        var q2 = @"SELECT APOS_PurchaseMaster.Item_Description, APOS_PurchaseMaster.QOH, APOS_PurchaseMaster.Free_Qty, APOS_PurchaseMaster.Location, APOS_PurchaseMaster.Category, APOS_PurchaseMaster.Item_Group, APOS_PurchaseMaster.UOM, APOS_PurchaseMaster.Item_Code, APOS_PurchaseMaster.FQOH,APOS_PurchaseMaster.MRP,APOS_PurchaseMaster.BarCode,APOS_PurchaseMaster.Brand,APOS_PurchaseMaster.Opening_Balance,APOS_PurchaseMaster.Purchase_Cost,APOS_Item_Master.Purchase_Tax FROM APOS_PurchaseMaster INNER JOIN APOS_Item_Master on APOS_PurchaseMaster.Item_Code=APOS_Item_Master.Item_Code and APOS_PurchaseMaster.Location=APOS_Item_Master.Location and APOS_PurchaseMaster.Firm=APOS_Item_Master.Firm where APOS_PurchaseMaster.Item_Group between @FRMGRP and @TOGRP and APOS_PurchaseMaster.Brand=@Brand and APOS_PurchaseMaster.Category=@Category and APOS_PurchaseMaster.Firm=@Firm";
                        da = new SqlDataAdapter(q2, con);
                        // These are named parameters, so the order they are added in does not have
                        // to follow their order in the SQL text.
                        da.SelectCommand.Parameters.AddWithValue("@FRMGRP", fromgrp);
                        da.SelectCommand.Parameters.AddWithValue("@TOGRP", togrp);
                        da.SelectCommand.Parameters.AddWithValue("@Brand", brand);
                        da.SelectCommand.Parameters.AddWithValue("@Category", category);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        ReportDocument cryRpt1 = new ReportDocument();
                        cryRpt1.Load(reportpath + "GBCStockReport.rpt");
                        cryRpt1.SetDataSource(dt);
                        cryRpt1.SetParameterValue("FIRM", firm);
                        cryRpt1.SetParameterValue("RPHEAD", rphead);
                        cryRpt1.SetParameterValue("HEADER", header);
                        cryRpt1.SetParameterValue("SNO", sno);
                        crystalReportViewer1.ReportSource = cryRpt1;
                    }
                }
                else if (string.IsNullOrEmpty(fromgrp) || string.IsNullOrEmpty(togrp))
                {
                    // A location is given but there is no complete group range. The next four
                    // cases differ only in whether brand and category are part of the filter.
                    if(string.IsNullOrEmpty(brand) && string.IsNullOrEmpty(category))
                    {
                        // Neither brand nor category is given, so this shows all stock at the
                        // location for the firm.
                        var q3 = @"SELECT APOS_PurchaseMaster.Item_Description, APOS_PurchaseMaster.QOH, APOS_PurchaseMaster.Free_Qty, APOS_PurchaseMaster.Location, APOS_PurchaseMaster.Category, APOS_PurchaseMaster.Item_Group, APOS_PurchaseMaster.UOM, APOS_PurchaseMaster.Item_Code, APOS_PurchaseMaster.FQOH,APOS_PurchaseMaster.MRP,APOS_PurchaseMaster.BarCode,APOS_PurchaseMaster.Brand,APOS_PurchaseMaster.Opening_Balance,APOS_PurchaseMaster.Purchase_Cost,APOS_Item_Master.Purchase_Tax FROM APOS_PurchaseMaster INNER JOIN APOS_Item_Master on APOS_PurchaseMaster.Item_Code=APOS_Item_Master.Item_Code and APOS_PurchaseMaster.Location=APOS_Item_Master.Location and APOS_PurchaseMaster.Firm=APOS_Item_Master.Firm where APOS_PurchaseMaster.Location=@Location and APOS_PurchaseMaster.Firm=@Firm";
                        da = new SqlDataAdapter(q3, con);
                        da.SelectCommand.Parameters.AddWithValue("@Location", location);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        ReportDocument cryRpt1 = new ReportDocument();
                        cryRpt1.Load(reportpath + "GBCStockReport.rpt");
                        cryRpt1.SetDataSource(dt);
                        cryRpt1.SetParameterValue("FIRM", firm);
                        cryRpt1.SetParameterValue("RPHEAD", rphead);
                        cryRpt1.SetParameterValue("HEADER", header);
                        cryRpt1.SetParameterValue("SNO", sno);
                        crystalReportViewer1.ReportSource = cryRpt1;
                    }
                    else if(string.IsNullOrEmpty(brand))
                    {
                        // Brand is empty here and category is not, because the case with both
                        // empty was handled above.
                        var q4 = @"SELECT APOS_PurchaseMaster.Item_Description, APOS_PurchaseMaster.QOH, APOS_PurchaseMaster.Free_Qty, APOS_PurchaseMaster.Location, APOS_PurchaseMaster.Category, APOS_PurchaseMaster.Item_Group, APOS_PurchaseMaster.UOM, APOS_PurchaseMaster.Item_Code, APOS_PurchaseMaster.FQOH,APOS_PurchaseMaster.MRP,APOS_PurchaseMaster.BarCode,APOS_PurchaseMaster.Brand,APOS_PurchaseMaster.Opening_Balance,APOS_PurchaseMaster.Purchase_Cost,APOS_Item_Master.Purchase_Tax FROM APOS_PurchaseMaster INNER JOIN APOS_Item_Master on APOS_PurchaseMaster.Item_Code=APOS_Item_Master.Item_Code and APOS_PurchaseMaster.Location=APOS_Item_Master.Location and APOS_PurchaseMaster.Firm=APOS_Item_Master.Firm where APOS_PurchaseMaster.Location=@Location and APOS_PurchaseMaster.Category=@Category and APOS_PurchaseMaster.Firm=@Firm";
                        da = new SqlDataAdapter(q4, con);
                        da.SelectCommand.Parameters.AddWithValue("@Category", category);
                        da.SelectCommand.Parameters.AddWithValue("@Location", location);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        ReportDocument cryRpt1 = new ReportDocument();
                        cryRpt1.Load(reportpath + "GBCStockReport.rpt");
                        cryRpt1.SetDataSource(dt);
                        cryRpt1.SetParameterValue("FIRM", firm);
                        cryRpt1.SetParameterValue("RPHEAD", rphead);
                        cryRpt1.SetParameterValue("HEADER", header);
                        cryRpt1.SetParameterValue("SNO", sno);
                        crystalReportViewer1.ReportSource = cryRpt1;
                    }
                     else if(string.IsNullOrEmpty(category))
                    {
                        // Category is empty here and brand is not, so only the brand condition is
                        // added to location and firm.
                        var q4 = @"SELECT APOS_PurchaseMaster.Item_Description, APOS_PurchaseMaster.QOH, APOS_PurchaseMaster.Free_Qty, APOS_PurchaseMaster.Location, APOS_PurchaseMaster.Category, APOS_PurchaseMaster.Item_Group, APOS_PurchaseMaster.UOM, APOS_PurchaseMaster.Item_Code, APOS_PurchaseMaster.FQOH,APOS_PurchaseMaster.MRP,APOS_PurchaseMaster.BarCode,APOS_PurchaseMaster.Brand,APOS_PurchaseMaster.Opening_Balance,APOS_PurchaseMaster.Purchase_Cost,APOS_Item_Master.Purchase_Tax FROM APOS_PurchaseMaster INNER JOIN APOS_Item_Master on APOS_PurchaseMaster.Item_Code=APOS_Item_Master.Item_Code and APOS_PurchaseMaster.Location=APOS_Item_Master.Location and APOS_PurchaseMaster.Firm=APOS_Item_Master.Firm where APOS_PurchaseMaster.Location=@Location and APOS_PurchaseMaster.Brand=@Brand and APOS_PurchaseMaster.Firm=@Firm";
                        da = new SqlDataAdapter(q4, con);
                        da.SelectCommand.Parameters.AddWithValue("@Brand", brand);
                        da.SelectCommand.Parameters.AddWithValue("@Location", location);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        ReportDocument cryRpt1 = new ReportDocument();
                        cryRpt1.Load(reportpath + "GBCStockReport.rpt");
                        cryRpt1.SetDataSource(dt);
                        cryRpt1.SetParameterValue("FIRM", firm);
                        cryRpt1.SetParameterValue("RPHEAD", rphead);
                        cryRpt1.SetParameterValue("HEADER", header);
                        cryRpt1.SetParameterValue("SNO", sno);
                        crystalReportViewer1.ReportSource = cryRpt1;
                    }
                     else
                    {
                        // Both brand and category are non-empty, so both equality conditions apply
                        // along with location and firm.
                        var q4 = @"SELECT APOS_PurchaseMaster.Item_Description, APOS_PurchaseMaster.QOH, APOS_PurchaseMaster.Free_Qty, APOS_PurchaseMaster.Location, APOS_PurchaseMaster.Category, APOS_PurchaseMaster.Item_Group, APOS_PurchaseMaster.UOM, APOS_PurchaseMaster.Item_Code, APOS_PurchaseMaster.FQOH,APOS_PurchaseMaster.MRP,APOS_PurchaseMaster.BarCode,APOS_PurchaseMaster.Brand,APOS_PurchaseMaster.Opening_Balance,APOS_PurchaseMaster.Purchase_Cost,APOS_Item_Master.Purchase_Tax FROM APOS_PurchaseMaster INNER JOIN APOS_Item_Master on APOS_PurchaseMaster.Item_Code=APOS_Item_Master.Item_Code and APOS_PurchaseMaster.Location=APOS_Item_Master.Location and APOS_PurchaseMaster.Firm=APOS_Item_Master.Firm where APOS_PurchaseMaster.Location=@Location and APOS_PurchaseMaster.Brand=@Brand and APOS_PurchaseMaster.Category=@Category and APOS_PurchaseMaster.Firm=@Firm";
                        da = new SqlDataAdapter(q4, con);
                        da.SelectCommand.Parameters.AddWithValue("@Brand", brand);
                        da.SelectCommand.Parameters.AddWithValue("@Category", category);
                        da.SelectCommand.Parameters.AddWithValue("@Location", location);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        ReportDocument cryRpt1 = new ReportDocument();
                        cryRpt1.Load(reportpath + "GBCStockReport.rpt");
                        cryRpt1.SetDataSource(dt);
                        cryRpt1.SetParameterValue("FIRM", firm);
                        cryRpt1.SetParameterValue("RPHEAD", rphead);
                        cryRpt1.SetParameterValue("HEADER", header);
                        cryRpt1.SetParameterValue("SNO", sno);
                        crystalReportViewer1.ReportSource = cryRpt1;
                    }
                }
                else
                {
                    // A location and both group bounds are given. The same four brand/category
                    // cases follow, each adding the inclusive group range.
                    if (string.IsNullOrEmpty(brand) && string.IsNullOrEmpty(category))
                    {
                        // Location, firm and group range only. For example, groups "10" to "20"
                        // compare as strings, so "15" and "100" fall inside, but "3" does not.
                        var q3 = @"SELECT APOS_PurchaseMaster.Item_Description, APOS_PurchaseMaster.QOH, APOS_PurchaseMaster.Free_Qty, APOS_PurchaseMaster.Location, APOS_PurchaseMaster.Category, APOS_PurchaseMaster.Item_Group, APOS_PurchaseMaster.UOM, APOS_PurchaseMaster.Item_Code, APOS_PurchaseMaster.FQOH,APOS_PurchaseMaster.MRP,APOS_PurchaseMaster.BarCode,APOS_PurchaseMaster.Brand,APOS_PurchaseMaster.Opening_Balance,APOS_PurchaseMaster.Purchase_Cost,APOS_Item_Master.Purchase_Tax FROM APOS_PurchaseMaster INNER JOIN APOS_Item_Master on APOS_PurchaseMaster.Item_Code=APOS_Item_Master.Item_Code and APOS_PurchaseMaster.Location=APOS_Item_Master.Location and APOS_PurchaseMaster.Firm=APOS_Item_Master.Firm where APOS_PurchaseMaster.Location=@Location and APOS_PurchaseMaster.Item_Group between @FRMGRP and @TOGRP and APOS_PurchaseMaster.Firm=@Firm";
                        da = new SqlDataAdapter(q3, con);
                        da.SelectCommand.Parameters.AddWithValue("@FRMGRP", fromgrp);
                        da.SelectCommand.Parameters.AddWithValue("@TOGRP", togrp);
                        da.SelectCommand.Parameters.AddWithValue("@Location", location);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        ReportDocument cryRpt1 = new ReportDocument();
                        cryRpt1.Load(reportpath + "GBCStockReport.rpt");
                        cryRpt1.SetDataSource(dt);
                        cryRpt1.SetParameterValue("FIRM", firm);
                        cryRpt1.SetParameterValue("RPHEAD", rphead);
                        cryRpt1.SetParameterValue("HEADER", header);
                        cryRpt1.SetParameterValue("SNO", sno);
                        crystalReportViewer1.ReportSource = cryRpt1;
                    }
                    else if (string.IsNullOrEmpty(brand))
                    {
                        // Adds the category condition to the range and location, because brand is
                        // empty here.
                        var q4 = @"SELECT APOS_PurchaseMaster.Item_Description, APOS_PurchaseMaster.QOH, APOS_PurchaseMaster.Free_Qty, APOS_PurchaseMaster.Location, APOS_PurchaseMaster.Category, APOS_PurchaseMaster.Item_Group, APOS_PurchaseMaster.UOM, APOS_PurchaseMaster.Item_Code, APOS_PurchaseMaster.FQOH,APOS_PurchaseMaster.MRP,APOS_PurchaseMaster.BarCode,APOS_PurchaseMaster.Brand,APOS_PurchaseMaster.Opening_Balance,APOS_PurchaseMaster.Purchase_Cost,APOS_Item_Master.Purchase_Tax FROM APOS_PurchaseMaster INNER JOIN APOS_Item_Master on APOS_PurchaseMaster.Item_Code=APOS_Item_Master.Item_Code and APOS_PurchaseMaster.Location=APOS_Item_Master.Location and APOS_PurchaseMaster.Firm=APOS_Item_Master.Firm where APOS_PurchaseMaster.Location=@Location and APOS_PurchaseMaster.Item_Group between @FRMGRP and @TOGRP and APOS_PurchaseMaster.Category=@Category and APOS_PurchaseMaster.Firm=@Firm";
                        da = new SqlDataAdapter(q4, con);
                        da.SelectCommand.Parameters.AddWithValue("@FRMGRP", fromgrp);
                        da.SelectCommand.Parameters.AddWithValue("@TOGRP", togrp);
                        da.SelectCommand.Parameters.AddWithValue("@Category", category);
                        da.SelectCommand.Parameters.AddWithValue("@Location", location);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        ReportDocument cryRpt1 = new ReportDocument();
                        cryRpt1.Load(reportpath + "GBCStockReport.rpt");
                        cryRpt1.SetDataSource(dt);
                        cryRpt1.SetParameterValue("FIRM", firm);
                        cryRpt1.SetParameterValue("RPHEAD", rphead);
                        cryRpt1.SetParameterValue("HEADER", header);
                        cryRpt1.SetParameterValue("SNO", sno);
                        crystalReportViewer1.ReportSource = cryRpt1;
                    }
                    else if (string.IsNullOrEmpty(category))
                    {
                        // Adds the brand condition to the range and location, because category is
                        // empty here.
                        var q4 = @"SELECT APOS_PurchaseMaster.Item_Description, APOS_PurchaseMaster.QOH, APOS_PurchaseMaster.Free_Qty, APOS_PurchaseMaster.Location, APOS_PurchaseMaster.Category, APOS_PurchaseMaster.Item_Group, APOS_PurchaseMaster.UOM, APOS_PurchaseMaster.Item_Code, APOS_PurchaseMaster.FQOH,APOS_PurchaseMaster.MRP,APOS_PurchaseMaster.BarCode,APOS_PurchaseMaster.Brand,APOS_PurchaseMaster.Opening_Balance,APOS_PurchaseMaster.Purchase_Cost,APOS_Item_Master.Purchase_Tax FROM APOS_PurchaseMaster INNER JOIN APOS_Item_Master on APOS_PurchaseMaster.Item_Code=APOS_Item_Master.Item_Code and APOS_PurchaseMaster.Location=APOS_Item_Master.Location and APOS_PurchaseMaster.Firm=APOS_Item_Master.Firm where APOS_PurchaseMaster.Location=@Location and APOS_PurchaseMaster.Item_Group between @FRMGRP and @TOGRP and APOS_PurchaseMaster.Brand=@Brand and APOS_PurchaseMaster.Firm=@Firm";
                        da = new SqlDataAdapter(q4, con);
                        da.SelectCommand.Parameters.AddWithValue("@FRMGRP", fromgrp);
                        da.SelectCommand.Parameters.AddWithValue("@TOGRP", togrp);
                        da.SelectCommand.Parameters.AddWithValue("@Brand", brand);
                        da.SelectCommand.Parameters.AddWithValue("@Location", location);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        ReportDocument cryRpt1 = new ReportDocument();
                        cryRpt1.Load(reportpath + "GBCStockReport.rpt");
                        cryRpt1.SetDataSource(dt);
                        cryRpt1.SetParameterValue("FIRM", firm);
                        cryRpt1.SetParameterValue("RPHEAD", rphead);
                        cryRpt1.SetParameterValue("HEADER", header);
                        cryRpt1.SetParameterValue("SNO", sno);
                        crystalReportViewer1.ReportSource = cryRpt1;
                    }
                    else
                    {
                        // Most specific case: location, group range, brand, category and firm all
                        // filter the rows.
                        var q4 = @"SELECT APOS_PurchaseMaster.Item_Description, APOS_PurchaseMaster.QOH, APOS_PurchaseMaster.Free_Qty, APOS_PurchaseMaster.Location, APOS_PurchaseMaster.Category, APOS_PurchaseMaster.Item_Group, APOS_PurchaseMaster.UOM, APOS_PurchaseMaster.Item_Code, APOS_PurchaseMaster.FQOH,APOS_PurchaseMaster.MRP,APOS_PurchaseMaster.BarCode,APOS_PurchaseMaster.Brand,APOS_PurchaseMaster.Opening_Balance,APOS_PurchaseMaster.Purchase_Cost,APOS_Item_Master.Purchase_Tax FROM APOS_PurchaseMaster INNER JOIN APOS_Item_Master on APOS_PurchaseMaster.Item_Code=APOS_Item_Master.Item_Code and APOS_PurchaseMaster.Location=APOS_Item_Master.Location and APOS_PurchaseMaster.Firm=APOS_Item_Master.Firm where APOS_PurchaseMaster.Location=@Location and APOS_PurchaseMaster.Item_Group between @FRMGRP and @TOGRP and APOS_PurchaseMaster.Brand=@Brand and APOS_PurchaseMaster.Category=@Category and APOS_PurchaseMaster.Firm=@Firm";
                        da = new SqlDataAdapter(q4, con);
                        da.SelectCommand.Parameters.AddWithValue("@FRMGRP", fromgrp);
                        da.SelectCommand.Parameters.AddWithValue("@TOGRP", togrp);
                        da.SelectCommand.Parameters.AddWithValue("@Brand", brand);
                        da.SelectCommand.Parameters.AddWithValue("@Category", category);
                        da.SelectCommand.Parameters.AddWithValue("@Location", location);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        ReportDocument cryRpt1 = new ReportDocument();
                        cryRpt1.Load(reportpath + "GBCStockReport.rpt");
                        cryRpt1.SetDataSource(dt);
                        cryRpt1.SetParameterValue("FIRM", firm);
                        cryRpt1.SetParameterValue("RPHEAD", rphead);
                        cryRpt1.SetParameterValue("HEADER", header);
                        cryRpt1.SetParameterValue("SNO", sno);
                        crystalReportViewer1.ReportSource = cryRpt1;
                    }
                }
            }
            catch (SqlException ex)
            {
                // Database errors, such as a failed connection or a failed query, show the
                // server's message, and the form stays open.
                MessageBox.Show(ex.Message);
            }
            catch (Exception ex)
            {
                // Any other exception, for example from loading the .rpt or setting its
                // parameters, is also only shown as a message.
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // SqlDataAdapter.Fill opens a closed connection and closes it again itself, so con
                // is normally already closed here. Calling Close on a closed or never-opened
                // connection does nothing. mcon is not touched here.
                con.Close();
            }
        }

        /// <summary>
        /// The form has KeyPreview turned on, so it receives this key before the viewer does, even
        /// when the viewer has focus.
        /// </summary>
        private void GBCSTOCKFORM_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Escape is handled. Every other key passes through to the viewer unchanged.
            if (e.KeyCode == Keys.Escape)
            {
                // OK closes the form. Cancel, or dismissing the box, leaves the report open.
                if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                {
                    this.Close();
                }
            }
        }
    }
}
