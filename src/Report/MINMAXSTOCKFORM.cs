/*
 * Shows a stock list in a Crystal Reports viewer: items whose quantity on hand is at or below
 * their minimum level, or at or above their maximum level. The caller first passes location, range
 * bounds, session, firm, list type and grouping through DATA. The Load handler then reads a credit
 * line and a report folder over the connection built in the constructor, and opens a second
 * connection for the chosen firm and session. On that connection it reads an optional report
 * header and runs one query chosen by list type, grouping and whether a range was given. The rows
 * fill a DataTable that becomes the data source of a matching .rpt file, with four parameters set
 * before the viewer shows it. Load errors appear in a message box, and Escape asks before closing.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;


namespace POS.Report
{
    /// <summary>
    /// Form whose one child control is the report viewer. All working state lives in the fields
    /// below: DATA fills the caller's choices, and the Load handler fills the rest.
    /// </summary>
    public class MINMAXSTOCKFORM : Form
    {
        /// <summary>
        /// Connection for the chosen firm and session. It starts as an empty connection so that the
        /// Close in the Load handler's finally block has an object to call even when setup fails
        /// before this field is replaced.
        /// </summary>
        private SqlConnection con = new SqlConnection();
        /// <summary>
        /// Built in the constructor from dmac's connection string. It is used only for the credit
        /// text and report folder lookups, never for the stock queries.
        /// </summary>
        private SqlConnection mcon;
        /// <summary>
        /// Replaced for every query. Fill opens a closed connection itself and closes it again
        /// afterwards, so no explicit Open appears anywhere in this form.
        /// </summary>
        private SqlDataAdapter da;
        /// <summary>
        /// dmac supplies the connection string that the constructor copies; dlac builds the
        /// firm-and-session connection inside Load.
        /// </summary>
        DataMAccess dmac = new DataMAccess();
        DataLAccess dlac = new DataLAccess();
        /// <summary>
        /// ds is reused in turn for the credit, attribute and header lookups; dsRPTPATH holds only
        /// the report folder lookup.
        /// </summary>
        private DataSet ds, dsRPTPATH;
        /// <summary>
        /// Holds the rows of the last stock query. Its columns are exactly what the loaded report
        /// file receives as data.
        /// </summary>
        private DataTable dt;
        /// <summary>
        /// Folder prefix for the .rpt files. The file name is appended by plain concatenation, so a
        /// stored folder needs its trailing separator: a value of Reports\ gives
        /// Reports\MINSTOCKREPORT.rpt, while Reports gives ReportsMINSTOCKREPORT.rpt.
        /// </summary>
        private string reportpath = "";

        /// <summary>
        /// fitem and titem are the lower and upper bounds of a range whose meaning depends on
        /// rpttype: item code, item group, brand, supplier code or manufacturer. type selects the
        /// minimum list only when it equals MIN. rpttype selects one of five groupings. active,
        /// rphead, header and sno are computed in Load.
        /// </summary>
        private string fitem, titem, location, session, firm, active, rphead, header, sno, type, rpttype;

        #region -InitializeComponents-
        /// <summary>
        /// Designer container; Dispose releases it only when it exists.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Docked to fill the form, with its close and refresh buttons and logo hidden by the
        /// designer settings, so the Escape handler is the keyboard route to closing.
        /// </summary>
        private CrystalDecisions.Windows.Forms.CrystalReportViewer crystalReportViewer1;
        /// <summary>
        /// Sets up the master connection before building the controls. No query runs here; the
        /// report is built only when the form loads.
        /// </summary>
        public MINMAXSTOCKFORM()
        {
            // Must run before the next line, which reads the connection string from dmac.SqlCon.
            dmac.CreateConnection();
            // A new SqlConnection object owned by this form is created from that string, rather
            // than reusing dmac's connection object.
            mcon = new SqlConnection(dmac.SqlCon.ConnectionString);
            // Runs after the connection setup; if CreateConnection throws, the exception leaves
            // the constructor and no form is created.
            InitializeComponent();
        }
        /// <summary>
        /// Stores the caller's choices without checking them. It has to be called before the form
        /// is shown, because Load reads these fields once; calling it after Load changes nothing on
        /// screen. Example: DATA(loc, "A", "C", ssn, fm, "MIN", "Item Brand") leads to the
        /// brand-wise minimum list limited to brands from A to C inclusive.
        /// </summary>
        public void DATA(string loc, string frmitem, string toitem, string ssn, string fm, string tp, string rtype)
        {

            location = loc;
            fitem = frmitem;
            titem = toitem;
            // session is used only to open the firm connection in Load.
            session = ssn;
            // firm is used three ways: to open con, as the @FIRM filter in every query on con, and
            // as the FIRM report parameter.
            firm = fm;
            type = tp;
            rpttype = rtype;
        }
        /// <summary>
        /// Builds the report once, on the first load of the form. The order is fixed: firm
        /// connection, credit text and report folder from the master connection, header flag and
        /// header text from the firm connection, then the stock query. The report needs every one
        /// of those values as a parameter or as part of its path.
        /// </summary>
        private void MINMAXSTOCKFORM_Load(object sender, EventArgs e)
        {
            try
            {

                //Conncetion for report
                dlac.CreateConnection(firm, session);
                // Replaces the placeholder connection. dlac.CreateConnection must receive firm and
                // session from DATA before its connection string is read. If it throws, con stays
                // the empty placeholder and the catch blocks below show the message.
                con = new SqlConnection(dlac.SqlCon.ConnectionString);

                // Reads the credit text from the Admin rows on the master connection; only row
                // zero of the result is used.
                string com = "select Office_PhoneNo,CPrintText from PCS_INFO where User_Level='Admin'";
                da = new SqlDataAdapter(com, mcon);
                ds = new DataSet();
                // The table is named PCS_INFO here so the following lines can look it up by that
                // name.
                da.Fill(ds, "PCS_INFO");
                if (ds.Tables["PCS_INFO"].Rows.Count > 0)
                {
                    // A null or empty CPrintText yields an empty credit line, since a database
                    // null converts to an empty string. Only a result with no Admin row at all
                    // falls back to the fixed text below.
                    sno = string.IsNullOrEmpty(ds.Tables["PCS_INFO"].Rows[0]["CPrintText"].ToString()) ? "" : ds.Tables["PCS_INFO"].Rows[0]["CPrintText"].ToString();
                }
                else
                {
                    // Fixed credit text used only when no Admin row exists.
                    sno = "Developed by Sample Vendor-0000000000";
                }

                // Report folder lookup on the master connection; only the first row is used.
                string subpath = "select ReportPath from APOS_ReportPath";
                da = new SqlDataAdapter(subpath, mcon);
                dsRPTPATH = new DataSet();
                da.Fill(dsRPTPATH, "APOS_ReportPath");
                if (dsRPTPATH.Tables["APOS_ReportPath"].Rows.Count > 0)
                {
                    // A null or empty stored path falls back to the same default folder that is
                    // used when the table has no rows.
                    reportpath = string.IsNullOrEmpty(dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString()) ? @"C:\NORVENO\" : dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString();
                }
                else
                {
                    reportpath = @"C:\NORVENO\";
                }

                //header
                string com1 = "select Active from APOS_ARAttributes where  Attributes='MIN/MAX Stock' and Firm=@FIRM";
                // The MIN/MAX Stock attribute for this firm decides whether the firm's report
                // header is printed. This lookup and every later query run on con, not on the
                // master connection.
                da = new SqlDataAdapter(com1, con);
                da.SelectCommand.Parameters.AddWithValue("@FIRM", firm);
                ds = new DataSet();
                // An unnamed Fill puts the rows in ds.Tables[0], which the next lines read.
                da.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // Only the first matching row counts, and its value is kept as text for the
                    // comparison below.
                    active = ds.Tables[0].Rows[0]["Active"].ToString();
                }
                else
                {
                    // No attribute row for the firm means the header is off.
                    active = "False";
                }

                // Plain case-sensitive string comparison: any stored value that converts to
                // something other than True, such as true or 1, leaves rphead empty.
                if (active == "True")
                {
                    //header
                    string com2 = "select Report_Header from APOS_AllHeader where  Firm=@FIRM";
                    // Report_Header for the firm; first row only, empty when the firm has none.
                    da = new SqlDataAdapter(com2, con);
                    da.SelectCommand.Parameters.AddWithValue("@FIRM", firm);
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
                    // With the attribute off, rphead is still set to an empty string because every
                    // report receives the RPHEAD parameter.
                    rphead = "";
                }

                // Exactly MIN selects the minimum lists. Every other value of type, including MAX,
                // null or any other text, takes the maximum branch below.
                if (type == "MIN")
                {
                    // The five rpttype checks are separate ifs rather than else-ifs. The compared
                    // values are distinct, so at most one branch runs; if none matches, no report
                    // source is set and the viewer stays empty without any message.
                    if (rpttype == "Item Code")
                    {
                        // Title text handed to the report as the HEADER parameter.
                        header = "ITEM WISE MINIMUM STOCK LIST";

                        // A range applies only when both bounds are non-empty. If either is null
                        // or empty, the whole range is ignored and every qualifying item for the
                        // location and firm is listed. Example: fitem 100 with an empty titem
                        // lists all items, not items from 100 upward.
                        if (string.IsNullOrEmpty(fitem) || string.IsNullOrEmpty(titem))
                        {
                            // Purchase rows are joined to item master rows on code, location and
                            // firm, so purchase rows without a matching item master row are left
                            // out. QOH and Minimum_Level are cast to float before comparing, so
                            // the test is numeric. Example: QOH 3 with minimum 5 is listed, QOH 5
                            // with minimum 5 is listed because the test is <=, and QOH 6 is not.
                            string query = "select  APOS_PurchaseMaster.Item_Code,APOS_PurchaseMaster.Item_Description,APOS_PurchaseMaster.Short_Code,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.QOH,APOS_PurchaseMaster.Minimum_Level,APOS_PurchaseMaster.Maximum_Level,APOS_PurchaseMaster.BarCode,APOS_PurchaseMaster.MRP,APOS_PurchaseMaster.Purchase_Cost,APOS_Item_Master.Purchase_Tax,APOS_PurchaseMaster.Location,APOS_PurchaseMaster.Firm from APOS_PurchaseMaster INNER JOIN APOS_Item_Master on APOS_PurchaseMaster.Item_Code=APOS_Item_Master.Item_Code and APOS_PurchaseMaster.Location=APOS_Item_Master.Location and APOS_PurchaseMaster.Firm=APOS_Item_Master.Firm where  (Cast(APOS_PurchaseMaster.QOH as Float))<=(Cast(APOS_PurchaseMaster.Minimum_Level as Float)) and APOS_PurchaseMaster.Location=@LOCATION and APOS_PurchaseMaster.Firm=@FIRM order by len(APOS_PurchaseMaster.Item_Code),APOS_PurchaseMaster.Item_Code";
                            da = new SqlDataAdapter(query, con);
                            // A null location is sent as an empty string, so it matches only rows
                            // whose Location is empty, not all locations.
                            da.SelectCommand.Parameters.AddWithValue("@LOCATION", location ?? "");
                            // SqlClient binds parameters by name, so the order in which they are
                            // added does not matter.
                            da.SelectCommand.Parameters.AddWithValue("@FIRM", firm);


                            dt = new DataTable();
                            // Fill opens con if needed and closes it again. With no qualifying
                            // items the table still gets its columns, so the report receives an
                            // empty list rather than failing.
                            da.Fill(dt);

                            // A new ReportDocument is created on each load and stays referenced by
                            // the viewer once assigned.
                            CrystalDecisions.CrystalReports.Engine.ReportDocument cryrpt = new CrystalDecisions.CrystalReports.Engine.ReportDocument();

                            // Loads the item-wise minimum report file from the report folder. A
                            // missing file throws and ends in the general catch, leaving the
                            // viewer empty.
                            cryrpt.Load(reportpath + "MINSTOCKREPORT.rpt");
                            // The table is attached before the parameters are set, and both are
                            // done before the viewer receives the document.
                            cryrpt.SetDataSource(dt);
                            // The parameter names HEADER, RPHEAD, FIRM and SNO are the same for
                            // every report file this form loads, so each of those files is
                            // expected to declare all four.
                            cryrpt.SetParameterValue("HEADER", header);
                            cryrpt.SetParameterValue("RPHEAD", rphead);
                            cryrpt.SetParameterValue("FIRM", firm);
                            // SNO carries the credit text chosen at the start of Load.
                            cryrpt.SetParameterValue("SNO", sno);

                            // Assigning ReportSource hands the finished document to the viewer for
                            // display.
                            this.crystalReportViewer1.ReportSource = (cryrpt);
                        }
                        else
                        {
                            // Same as the unranged item query plus a BETWEEN on Item_Code, which
                            // is inclusive at both ends. The sort by code length, then code, puts
                            // codes 9, 10 and 100 in that order, where plain text order would give
                            // 10, 100, 9.
                            string query1 = "select  APOS_PurchaseMaster.Item_Code,APOS_PurchaseMaster.Item_Description,APOS_PurchaseMaster.Short_Code,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.QOH,APOS_PurchaseMaster.Minimum_Level,APOS_PurchaseMaster.Maximum_Level,APOS_PurchaseMaster.BarCode,APOS_PurchaseMaster.MRP,APOS_PurchaseMaster.Purchase_Cost,APOS_Item_Master.Purchase_Tax,APOS_PurchaseMaster.Location,APOS_PurchaseMaster.Firm from APOS_PurchaseMaster INNER JOIN APOS_Item_Master on APOS_PurchaseMaster.Item_Code=APOS_Item_Master.Item_Code and APOS_PurchaseMaster.Location=APOS_Item_Master.Location and APOS_PurchaseMaster.Firm=APOS_Item_Master.Firm where APOS_PurchaseMaster.Item_Code between @FITEM and @TITEM and (Cast(APOS_PurchaseMaster.QOH as Float))<=(Cast(APOS_PurchaseMaster.Minimum_Level as Float)) and APOS_PurchaseMaster.Location=@LOCATION and APOS_PurchaseMaster.Firm=@FIRM order by len(APOS_PurchaseMaster.Item_Code),APOS_PurchaseMaster.Item_Code";
                            da = new SqlDataAdapter(query1, con);
                            // fitem is bound as the lower bound and titem as the upper; if the
                            // caller passes them reversed, BETWEEN matches nothing and the report
                            // is empty.
                            da.SelectCommand.Parameters.AddWithValue("@FITEM", fitem);
                            da.SelectCommand.Parameters.AddWithValue("@TITEM", titem);
                            da.SelectCommand.Parameters.AddWithValue("@LOCATION", location ?? "");
                            da.SelectCommand.Parameters.AddWithValue("@FIRM", firm);


                            dt = new DataTable();
                            da.Fill(dt);

                            CrystalDecisions.CrystalReports.Engine.ReportDocument cryrpt = new CrystalDecisions.CrystalReports.Engine.ReportDocument();

                            // The ranged and unranged item branches load the same report file;
                            // only the rows differ.
                            cryrpt.Load(reportpath + "MINSTOCKREPORT.rpt");
                            cryrpt.SetDataSource(dt);
                            cryrpt.SetParameterValue("HEADER", header);
                            cryrpt.SetParameterValue("RPHEAD", rphead);
                            cryrpt.SetParameterValue("FIRM", firm);
                            cryrpt.SetParameterValue("SNO", sno);

                            this.crystalReportViewer1.ReportSource = (cryrpt);


                        }

                    }
                    // Group-wise minimum list: same filters as the item list, with Item_Group
                    // added to the selected columns and used for the range when one is given.
                    if (rpttype == "Item Group")
                    {
                        header = "GROUP WISE MINIMUM STOCK LIST";

                        // Same both-bounds rule as the item branch; here fitem and titem are read
                        // as group bounds.
                        if (string.IsNullOrEmpty(fitem) || string.IsNullOrEmpty(titem))
                        {
                            // An item whose minimum level is 0 appears here only when its QOH is 0
                            // or below, because the test is QOH <= minimum after the float casts.
                            string query = "select  APOS_PurchaseMaster.Item_Code,APOS_PurchaseMaster.Item_Description,APOS_PurchaseMaster.Short_Code,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.QOH,APOS_PurchaseMaster.Minimum_Level,APOS_PurchaseMaster.Maximum_Level,APOS_PurchaseMaster.BarCode,APOS_PurchaseMaster.MRP,APOS_PurchaseMaster.Purchase_Cost,APOS_Item_Master.Purchase_Tax,APOS_PurchaseMaster.Item_Group,APOS_PurchaseMaster.Location,APOS_PurchaseMaster.Firm from APOS_PurchaseMaster INNER JOIN APOS_Item_Master on APOS_PurchaseMaster.Item_Code=APOS_Item_Master.Item_Code and APOS_PurchaseMaster.Location=APOS_Item_Master.Location and APOS_PurchaseMaster.Firm=APOS_Item_Master.Firm where  (Cast(APOS_PurchaseMaster.QOH as Float))<=(Cast(APOS_PurchaseMaster.Minimum_Level as Float)) and APOS_PurchaseMaster.Location=@LOCATION and APOS_PurchaseMaster.Firm=@FIRM order by len(APOS_PurchaseMaster.Item_Code),APOS_PurchaseMaster.Item_Code";
                            da = new SqlDataAdapter(query, con);
                            da.SelectCommand.Parameters.AddWithValue("@LOCATION", location ?? "");
                            da.SelectCommand.Parameters.AddWithValue("@FIRM", firm);

                            dt = new DataTable();
                            da.Fill(dt);

                            CrystalDecisions.CrystalReports.Engine.ReportDocument cryrpt = new CrystalDecisions.CrystalReports.Engine.ReportDocument();

                            // The group branches load their own report file, not the item-wise
                            // one, even though the table holds the same item columns plus
                            // Item_Group.
                            cryrpt.Load(reportpath + "MINSTOCKGROUPREPORT.rpt");
                            cryrpt.SetDataSource(dt);
                            cryrpt.SetParameterValue("HEADER", header);
                            cryrpt.SetParameterValue("RPHEAD", rphead);
                            cryrpt.SetParameterValue("FIRM", firm);
                            cryrpt.SetParameterValue("SNO", sno);

                            this.crystalReportViewer1.ReportSource = (cryrpt);
                        }
                        else
                        {
                            // The range is on Item_Group while the sort stays on code length and
                            // code, so the rows in the table are not ordered by group.
                            string query1 = "select  APOS_PurchaseMaster.Item_Code,APOS_PurchaseMaster.Item_Description,APOS_PurchaseMaster.Short_Code,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.QOH,APOS_PurchaseMaster.Minimum_Level,APOS_PurchaseMaster.Maximum_Level,APOS_PurchaseMaster.BarCode,APOS_PurchaseMaster.MRP,APOS_PurchaseMaster.Purchase_Cost,APOS_Item_Master.Purchase_Tax,APOS_PurchaseMaster.Item_Group,APOS_PurchaseMaster.Location,APOS_PurchaseMaster.Firm from APOS_PurchaseMaster INNER JOIN APOS_Item_Master on APOS_PurchaseMaster.Item_Code=APOS_Item_Master.Item_Code and APOS_PurchaseMaster.Location=APOS_Item_Master.Location and APOS_PurchaseMaster.Firm=APOS_Item_Master.Firm where APOS_PurchaseMaster.Item_Group between @FGROUP and @TGROUP and (Cast(APOS_PurchaseMaster.QOH as Float))<=(Cast(APOS_PurchaseMaster.Minimum_Level as Float)) and APOS_PurchaseMaster.Location=@LOCATION and APOS_PurchaseMaster.Firm=@FIRM order by len(APOS_PurchaseMaster.Item_Code),APOS_PurchaseMaster.Item_Code";
                            da = new SqlDataAdapter(query1, con);
                            // The same fitem and titem values serve as group bounds; only the
                            // parameter names differ from the item branch.
                            da.SelectCommand.Parameters.AddWithValue("@FGROUP", fitem);
                            da.SelectCommand.Parameters.AddWithValue("@TGROUP", titem);
                            da.SelectCommand.Parameters.AddWithValue("@LOCATION", location ?? "");
                            da.SelectCommand.Parameters.AddWithValue("@FIRM", firm);


                            dt = new DataTable();
                            da.Fill(dt);

                            CrystalDecisions.CrystalReports.Engine.ReportDocument cryrpt = new CrystalDecisions.CrystalReports.Engine.ReportDocument();

                            cryrpt.Load(reportpath + "MINSTOCKGROUPREPORT.rpt");
                            cryrpt.SetDataSource(dt);
                            cryrpt.SetParameterValue("HEADER", header);
                            cryrpt.SetParameterValue("RPHEAD", rphead);
                            cryrpt.SetParameterValue("FIRM", firm);
                            cryrpt.SetParameterValue("SNO", sno);

                            this.crystalReportViewer1.ReportSource = (cryrpt);


                        }

                    }
                    // Brand-wise minimum list, following the same pattern with Brand in place of
                    // Item_Group.
                    if (rpttype == "Item Brand")
                    {
                        header = "BRAND WISE MINIMUM STOCK LIST";

                        if (string.IsNullOrEmpty(fitem) || string.IsNullOrEmpty(titem))
                        {
                            // Adds Brand to the selected columns; otherwise this matches the
                            // unranged item query.
                            string query = "select  APOS_PurchaseMaster.Item_Code,APOS_PurchaseMaster.Item_Description,APOS_PurchaseMaster.Short_Code,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.QOH,APOS_PurchaseMaster.Minimum_Level,APOS_PurchaseMaster.Maximum_Level,APOS_PurchaseMaster.BarCode,APOS_PurchaseMaster.MRP,APOS_PurchaseMaster.Purchase_Cost,APOS_Item_Master.Purchase_Tax,APOS_PurchaseMaster.Brand,APOS_PurchaseMaster.Location,APOS_PurchaseMaster.Firm from APOS_PurchaseMaster INNER JOIN APOS_Item_Master on APOS_PurchaseMaster.Item_Code=APOS_Item_Master.Item_Code and APOS_PurchaseMaster.Location=APOS_Item_Master.Location and APOS_PurchaseMaster.Firm=APOS_Item_Master.Firm where  (Cast(APOS_PurchaseMaster.QOH as Float))<=(Cast(APOS_PurchaseMaster.Minimum_Level as Float)) and APOS_PurchaseMaster.Location=@LOCATION and APOS_PurchaseMaster.Firm=@FIRM order by len(APOS_PurchaseMaster.Item_Code),APOS_PurchaseMaster.Item_Code";
                            da = new SqlDataAdapter(query, con);
                            da.SelectCommand.Parameters.AddWithValue("@LOCATION", location ?? "");
                            da.SelectCommand.Parameters.AddWithValue("@FIRM", firm);

                            dt = new DataTable();
                            da.Fill(dt);

                            CrystalDecisions.CrystalReports.Engine.ReportDocument cryrpt = new CrystalDecisions.CrystalReports.Engine.ReportDocument();

                            cryrpt.Load(reportpath + "MINSTOCKBRANDREPORT.rpt");
                            cryrpt.SetDataSource(dt);
                            cryrpt.SetParameterValue("HEADER", header);
                            cryrpt.SetParameterValue("RPHEAD", rphead);
                            cryrpt.SetParameterValue("FIRM", firm);
                            cryrpt.SetParameterValue("SNO", sno);

                            this.crystalReportViewer1.ReportSource = (cryrpt);
                        }
                        else
                        {
                            // BETWEEN on Brand is inclusive. A row with a null Brand never
                            // satisfies a range, although it is listed when no range is given.
                            string query1 = "select  APOS_PurchaseMaster.Item_Code,APOS_PurchaseMaster.Item_Description,APOS_PurchaseMaster.Short_Code,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.QOH,APOS_PurchaseMaster.Minimum_Level,APOS_PurchaseMaster.Maximum_Level,APOS_PurchaseMaster.BarCode,APOS_PurchaseMaster.MRP,APOS_PurchaseMaster.Purchase_Cost,APOS_Item_Master.Purchase_Tax,APOS_PurchaseMaster.Brand,APOS_PurchaseMaster.Location,APOS_PurchaseMaster.Firm from APOS_PurchaseMaster INNER JOIN APOS_Item_Master on APOS_PurchaseMaster.Item_Code=APOS_Item_Master.Item_Code and APOS_PurchaseMaster.Location=APOS_Item_Master.Location and APOS_PurchaseMaster.Firm=APOS_Item_Master.Firm where APOS_PurchaseMaster.Brand between @FBRAND and @TBRAND and (Cast(APOS_PurchaseMaster.QOH as Float))<=(Cast(APOS_PurchaseMaster.Minimum_Level as Float)) and APOS_PurchaseMaster.Location=@LOCATION and APOS_PurchaseMaster.Firm=@FIRM order by len(APOS_PurchaseMaster.Item_Code),APOS_PurchaseMaster.Item_Code";
                            da = new SqlDataAdapter(query1, con);
                            // fitem and titem act as brand bounds here.
                            da.SelectCommand.Parameters.AddWithValue("@FBRAND", fitem);
                            da.SelectCommand.Parameters.AddWithValue("@TBRAND", titem);
                            da.SelectCommand.Parameters.AddWithValue("@LOCATION", location ?? "");
                            da.SelectCommand.Parameters.AddWithValue("@FIRM", firm);


                            dt = new DataTable();
                            da.Fill(dt);

                            CrystalDecisions.CrystalReports.Engine.ReportDocument cryrpt = new CrystalDecisions.CrystalReports.Engine.ReportDocument();

                            // The brand report file serves both the ranged and the unranged brand
                            // query.
                            cryrpt.Load(reportpath + "MINSTOCKBRANDREPORT.rpt");
                            cryrpt.SetDataSource(dt);
                            cryrpt.SetParameterValue("HEADER", header);
                            cryrpt.SetParameterValue("RPHEAD", rphead);
                            cryrpt.SetParameterValue("FIRM", firm);
                            cryrpt.SetParameterValue("SNO", sno);

                            this.crystalReportViewer1.ReportSource = (cryrpt);


                        }

                    }
                    // Supplier-wise minimum list. It is the one minimum grouping that joins a
                    // third table to fetch the supplier name.
                    if (rpttype == "Item Supplier")
                    {
                        header = "SUPPLIER WISE MINIMUM STOCK LIST";

                        if (string.IsNullOrEmpty(fitem) || string.IsNullOrEmpty(titem))
                        {
                            // The supplier master is joined on Supplier_Code alone, not on
                            // location or firm. Being an inner join, it drops any purchase row
                            // whose supplier code has no supplier master row, so this list can
                            // hold fewer items than the item-wise list for the same stock.
                            string query = "select  APOS_PurchaseMaster.Item_Code,APOS_PurchaseMaster.Item_Description,APOS_PurchaseMaster.Short_Code,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.QOH,APOS_PurchaseMaster.Minimum_Level,APOS_PurchaseMaster.Maximum_Level,APOS_PurchaseMaster.BarCode,APOS_PurchaseMaster.MRP,APOS_PurchaseMaster.Purchase_Cost,APOS_Item_Master.Purchase_Tax,APOS_PurchaseMaster.Supplier_Code,APOS_Supplier_Master.Supplier_Name,APOS_PurchaseMaster.Location,APOS_PurchaseMaster.Firm from APOS_PurchaseMaster INNER JOIN APOS_Item_Master on APOS_PurchaseMaster.Item_Code=APOS_Item_Master.Item_Code and APOS_PurchaseMaster.Location=APOS_Item_Master.Location and APOS_PurchaseMaster.Firm=APOS_Item_Master.Firm INNER JOIN APOS_Supplier_Master on APOS_PurchaseMaster.Supplier_Code=APOS_Supplier_Master.Supplier_Code where  (Cast(APOS_PurchaseMaster.QOH as Float))<=(Cast(APOS_PurchaseMaster.Minimum_Level as Float)) and APOS_PurchaseMaster.Location=@LOCATION and APOS_PurchaseMaster.Firm=@FIRM order by len(APOS_PurchaseMaster.Item_Code),APOS_PurchaseMaster.Item_Code";
                            da = new SqlDataAdapter(query, con);
                            da.SelectCommand.Parameters.AddWithValue("@LOCATION", location ?? "");
                            da.SelectCommand.Parameters.AddWithValue("@FIRM", firm);

                            dt = new DataTable();
                            da.Fill(dt);

                            CrystalDecisions.CrystalReports.Engine.ReportDocument cryrpt = new CrystalDecisions.CrystalReports.Engine.ReportDocument();

                            cryrpt.Load(reportpath + "MINSTOCKSUPPLIERREPORT.rpt");
                            cryrpt.SetDataSource(dt);
                            cryrpt.SetParameterValue("HEADER", header);
                            cryrpt.SetParameterValue("RPHEAD", rphead);
                            cryrpt.SetParameterValue("FIRM", firm);
                            cryrpt.SetParameterValue("SNO", sno);

                            this.crystalReportViewer1.ReportSource = (cryrpt);
                        }
                        else
                        {
                            // The range applies to Supplier_Code, not to the Supplier_Name shown
                            // in the result.
                            string query1 = "select  APOS_PurchaseMaster.Item_Code,APOS_PurchaseMaster.Item_Description,APOS_PurchaseMaster.Short_Code,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.QOH,APOS_PurchaseMaster.Minimum_Level,APOS_PurchaseMaster.Maximum_Level,APOS_PurchaseMaster.BarCode,APOS_PurchaseMaster.MRP,APOS_PurchaseMaster.Purchase_Cost,APOS_Item_Master.Purchase_Tax,APOS_PurchaseMaster.Supplier_Code,APOS_Supplier_Master.Supplier_Name,APOS_PurchaseMaster.Location,APOS_PurchaseMaster.Firm from APOS_PurchaseMaster INNER JOIN APOS_Item_Master on APOS_PurchaseMaster.Item_Code=APOS_Item_Master.Item_Code and APOS_PurchaseMaster.Location=APOS_Item_Master.Location and APOS_PurchaseMaster.Firm=APOS_Item_Master.Firm INNER JOIN APOS_Supplier_Master on APOS_PurchaseMaster.Supplier_Code=APOS_Supplier_Master.Supplier_Code where APOS_PurchaseMaster.Supplier_Code between @FSUPP and @TSUPP and (Cast(APOS_PurchaseMaster.QOH as Float))<=(Cast(APOS_PurchaseMaster.Minimum_Level as Float)) and APOS_PurchaseMaster.Location=@LOCATION and APOS_PurchaseMaster.Firm=@FIRM order by len(APOS_PurchaseMaster.Item_Code),APOS_PurchaseMaster.Item_Code";
                            da = new SqlDataAdapter(query1, con);
                            // fitem and titem act as supplier code bounds here.
                            da.SelectCommand.Parameters.AddWithValue("@FSUPP", fitem);
                            da.SelectCommand.Parameters.AddWithValue("@TSUPP", titem);
                            da.SelectCommand.Parameters.AddWithValue("@LOCATION", location ?? "");
                            da.SelectCommand.Parameters.AddWithValue("@FIRM", firm);

                            dt = new DataTable();
                            da.Fill(dt);

                            CrystalDecisions.CrystalReports.Engine.ReportDocument cryrpt = new CrystalDecisions.CrystalReports.Engine.ReportDocument();


                            // Same load-and-parameter sequence as the other branches, using the
                            // supplier report file.
                            cryrpt.Load(reportpath + "MINSTOCKSUPPLIERREPORT.rpt");
                            cryrpt.SetDataSource(dt);
                            cryrpt.SetParameterValue("HEADER", header);
                            cryrpt.SetParameterValue("RPHEAD", rphead);
                            cryrpt.SetParameterValue("FIRM", firm);
                            cryrpt.SetParameterValue("SNO", sno);

                            this.crystalReportViewer1.ReportSource = (cryrpt);
                        }
                    }

                    // Manufacturer-wise minimum list, following the same pattern with Manufacturer
                    // as the grouping column.
                    if (rpttype == "Item Manufacturer")
                    {
                        header = "MANUFACTURER WISE MINIMUM STOCK LIST";

                        if (string.IsNullOrEmpty(fitem) || string.IsNullOrEmpty(titem))
                        {
                            // Adds Manufacturer to the selected columns; the join and the minimum
                            // test are the same as in the item query.
                            string query = "select  APOS_PurchaseMaster.Item_Code,APOS_PurchaseMaster.Item_Description,APOS_PurchaseMaster.Short_Code,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.QOH,APOS_PurchaseMaster.Minimum_Level,APOS_PurchaseMaster.Maximum_Level,APOS_PurchaseMaster.BarCode,APOS_PurchaseMaster.MRP,APOS_PurchaseMaster.Purchase_Cost,APOS_Item_Master.Purchase_Tax,APOS_PurchaseMaster.Manufacturer,APOS_PurchaseMaster.Location,APOS_PurchaseMaster.Firm from APOS_PurchaseMaster INNER JOIN APOS_Item_Master on APOS_PurchaseMaster.Item_Code=APOS_Item_Master.Item_Code and APOS_PurchaseMaster.Location=APOS_Item_Master.Location and APOS_PurchaseMaster.Firm=APOS_Item_Master.Firm where  (Cast(APOS_PurchaseMaster.QOH as Float))<=(Cast(APOS_PurchaseMaster.Minimum_Level as Float)) and APOS_PurchaseMaster.Location=@LOCATION and APOS_PurchaseMaster.Firm=@FIRM order by len(APOS_PurchaseMaster.Item_Code),APOS_PurchaseMaster.Item_Code";
                            da = new SqlDataAdapter(query, con);
                            da.SelectCommand.Parameters.AddWithValue("@LOCATION", location ?? "");
                            da.SelectCommand.Parameters.AddWithValue("@FIRM", firm);

                            dt = new DataTable();
                            da.Fill(dt);

                            CrystalDecisions.CrystalReports.Engine.ReportDocument cryrpt = new CrystalDecisions.CrystalReports.Engine.ReportDocument();


                            cryrpt.Load(reportpath + "MINSTOCKMANUFACTURERREPORT.rpt");
                            cryrpt.SetDataSource(dt);
                            cryrpt.SetParameterValue("HEADER", header);
                            cryrpt.SetParameterValue("RPHEAD", rphead);
                            cryrpt.SetParameterValue("FIRM", firm);
                            cryrpt.SetParameterValue("SNO", sno);

                            this.crystalReportViewer1.ReportSource = (cryrpt);
                        }
                        else
                        {
                            // The range applies to Manufacturer, inclusive at both ends.
                            string query1 = "select  APOS_PurchaseMaster.Item_Code,APOS_PurchaseMaster.Item_Description,APOS_PurchaseMaster.Short_Code,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.QOH,APOS_PurchaseMaster.Minimum_Level,APOS_PurchaseMaster.Maximum_Level,APOS_PurchaseMaster.BarCode,APOS_PurchaseMaster.MRP,APOS_PurchaseMaster.Purchase_Cost,APOS_Item_Master.Purchase_Tax,APOS_PurchaseMaster.Manufacturer,APOS_PurchaseMaster.Location,APOS_PurchaseMaster.Firm from APOS_PurchaseMaster INNER JOIN APOS_Item_Master on APOS_PurchaseMaster.Item_Code=APOS_Item_Master.Item_Code and APOS_PurchaseMaster.Location=APOS_Item_Master.Location and APOS_PurchaseMaster.Firm=APOS_Item_Master.Firm where APOS_PurchaseMaster.Manufacturer between @FMANUFACTURER and @TMANUFACTURER and (Cast(APOS_PurchaseMaster.QOH as Float))<=(Cast(APOS_PurchaseMaster.Minimum_Level as Float)) and APOS_PurchaseMaster.Location=@LOCATION and APOS_PurchaseMaster.Firm=@FIRM order by len(APOS_PurchaseMaster.Item_Code),APOS_PurchaseMaster.Item_Code";
                            da = new SqlDataAdapter(query1, con);
                            // fitem and titem act as manufacturer bounds here.
                            da.SelectCommand.Parameters.AddWithValue("@FMANUFACTURER", fitem);
                            da.SelectCommand.Parameters.AddWithValue("@TMANUFACTURER", titem);
                            da.SelectCommand.Parameters.AddWithValue("@LOCATION", location ?? "");
                            da.SelectCommand.Parameters.AddWithValue("@FIRM", firm);

                            dt = new DataTable();
                            da.Fill(dt);

                            CrystalDecisions.CrystalReports.Engine.ReportDocument cryrpt = new CrystalDecisions.CrystalReports.Engine.ReportDocument();


                            // Both manufacturer minimum queries feed the same report file.
                            cryrpt.Load(reportpath + "MINSTOCKMANUFACTURERREPORT.rpt");
                            cryrpt.SetDataSource(dt);
                            cryrpt.SetParameterValue("HEADER", header);
                            cryrpt.SetParameterValue("RPHEAD", rphead);
                            cryrpt.SetParameterValue("FIRM", firm);
                            cryrpt.SetParameterValue("SNO", sno);

                            this.crystalReportViewer1.ReportSource = (cryrpt);


                        }

                    }
                }
                else
                {
                    // The maximum lists mirror the minimum ones with the comparison reversed: a
                    // row qualifies when QOH as float is at or above Maximum_Level as float.
                    // Example: QOH 12 with maximum 10 is listed, QOH 10 with maximum 10 is listed,
                    // and QOH 9 is not.
                    if (rpttype == "Item Code")
                    {
                        header = "ITEM WISE MAXIMIUM STOCK LIST";

                        // Same both-bounds rule as in the minimum lists: with either bound empty,
                        // the full list for the location and firm is shown.
                        if (string.IsNullOrEmpty(fitem) || string.IsNullOrEmpty(titem))
                        {
                            // Still requires a matching item master row by code, location and
                            // firm. An item whose maximum level is 0 is listed whenever its QOH is
                            // 0 or more.
                            string query = "select  APOS_PurchaseMaster.Item_Code,APOS_PurchaseMaster.Item_Description,APOS_PurchaseMaster.Short_Code,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.QOH,APOS_PurchaseMaster.Minimum_Level,APOS_PurchaseMaster.Maximum_Level,APOS_PurchaseMaster.BarCode,APOS_PurchaseMaster.MRP,APOS_PurchaseMaster.Purchase_Cost,APOS_Item_Master.Purchase_Tax,APOS_PurchaseMaster.Location,APOS_PurchaseMaster.Firm from APOS_PurchaseMaster INNER JOIN APOS_Item_Master on APOS_PurchaseMaster.Item_Code=APOS_Item_Master.Item_Code and APOS_PurchaseMaster.Location=APOS_Item_Master.Location and APOS_PurchaseMaster.Firm=APOS_Item_Master.Firm where  (Cast(APOS_PurchaseMaster.QOH as Float))>=(Cast(APOS_PurchaseMaster.Maximum_Level as Float)) and APOS_PurchaseMaster.Location=@LOCATION and APOS_PurchaseMaster.Firm=@FIRM order by len(APOS_PurchaseMaster.Item_Code),APOS_PurchaseMaster.Item_Code";
                            da = new SqlDataAdapter(query, con);
                            da.SelectCommand.Parameters.AddWithValue("@LOCATION", location ?? "");
                            da.SelectCommand.Parameters.AddWithValue("@FIRM", firm);

                            dt = new DataTable();
                            da.Fill(dt);

                            CrystalDecisions.CrystalReports.Engine.ReportDocument cryrpt = new CrystalDecisions.CrystalReports.Engine.ReportDocument();

                            // Loads the item-wise maximum report file, which takes the same four
                            // parameters as the minimum reports.
                            cryrpt.Load(reportpath + "MAXSTOCKREPORT.rpt");
                            cryrpt.SetDataSource(dt);
                            cryrpt.SetParameterValue("HEADER", header);
                            cryrpt.SetParameterValue("RPHEAD", rphead);
                            cryrpt.SetParameterValue("FIRM", firm);
                            cryrpt.SetParameterValue("SNO", sno);

                            this.crystalReportViewer1.ReportSource = (cryrpt);
                        }
                        else
                        {
                            // Ranged version: Item_Code BETWEEN the two bounds, inclusive,
                            // combined with the maximum test.
                            string query1 = "select  APOS_PurchaseMaster.Item_Code,APOS_PurchaseMaster.Item_Description,APOS_PurchaseMaster.Short_Code,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.QOH,APOS_PurchaseMaster.Minimum_Level,APOS_PurchaseMaster.Maximum_Level,APOS_PurchaseMaster.BarCode,APOS_PurchaseMaster.MRP,APOS_PurchaseMaster.Purchase_Cost,APOS_Item_Master.Purchase_Tax,APOS_PurchaseMaster.Location,APOS_PurchaseMaster.Firm from APOS_PurchaseMaster INNER JOIN APOS_Item_Master on APOS_PurchaseMaster.Item_Code=APOS_Item_Master.Item_Code and APOS_PurchaseMaster.Location=APOS_Item_Master.Location and APOS_PurchaseMaster.Firm=APOS_Item_Master.Firm where APOS_PurchaseMaster.Item_Code between @FITEM and @TITEM and (Cast(APOS_PurchaseMaster.QOH as Float))>=(Cast(APOS_PurchaseMaster.Maximum_Level as Float)) and APOS_PurchaseMaster.Location=@LOCATION and APOS_PurchaseMaster.Firm=@FIRM order by len(APOS_PurchaseMaster.Item_Code),APOS_PurchaseMaster.Item_Code";
                            da = new SqlDataAdapter(query1, con);
                            // Bound as lower and upper in the order given to DATA.
                            da.SelectCommand.Parameters.AddWithValue("@FITEM", fitem);
                            da.SelectCommand.Parameters.AddWithValue("@TITEM", titem);
                            da.SelectCommand.Parameters.AddWithValue("@LOCATION", location ?? "");
                            da.SelectCommand.Parameters.AddWithValue("@FIRM", firm);


                            dt = new DataTable();
                            da.Fill(dt);

                            CrystalDecisions.CrystalReports.Engine.ReportDocument cryrpt = new CrystalDecisions.CrystalReports.Engine.ReportDocument();

                            cryrpt.Load(reportpath + "MAXSTOCKREPORT.rpt");
                            cryrpt.SetDataSource(dt);
                            cryrpt.SetParameterValue("HEADER", header);
                            cryrpt.SetParameterValue("RPHEAD", rphead);
                            cryrpt.SetParameterValue("FIRM", firm);
                            cryrpt.SetParameterValue("SNO", sno);

                            this.crystalReportViewer1.ReportSource = (cryrpt);
                        }

                    }
                    // Group-wise maximum list: Item_Group added to the columns and used for the
                    // range.
                    if (rpttype == "Item Group")
                    {
                        header = "GROUP WISE MAXIMUM STOCK LIST";

                        if (string.IsNullOrEmpty(fitem) || string.IsNullOrEmpty(titem))
                        {
                            // Same columns as the group minimum query, with the >= maximum test in
                            // place of the <= minimum test.
                            string query = "select  APOS_PurchaseMaster.Item_Code,APOS_PurchaseMaster.Item_Description,APOS_PurchaseMaster.Short_Code,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.QOH,APOS_PurchaseMaster.Minimum_Level,APOS_PurchaseMaster.Maximum_Level,APOS_PurchaseMaster.BarCode,APOS_PurchaseMaster.MRP,APOS_PurchaseMaster.Purchase_Cost,APOS_Item_Master.Purchase_Tax,APOS_PurchaseMaster.Item_Group,APOS_PurchaseMaster.Location,APOS_PurchaseMaster.Firm from APOS_PurchaseMaster INNER JOIN APOS_Item_Master on APOS_PurchaseMaster.Item_Code=APOS_Item_Master.Item_Code and APOS_PurchaseMaster.Location=APOS_Item_Master.Location and APOS_PurchaseMaster.Firm=APOS_Item_Master.Firm where (Cast(APOS_PurchaseMaster.QOH as Float))>=(Cast(APOS_PurchaseMaster.Maximum_Level as Float)) and APOS_PurchaseMaster.Location=@LOCATION and APOS_PurchaseMaster.Firm=@FIRM order by len(APOS_PurchaseMaster.Item_Code),APOS_PurchaseMaster.Item_Code";
                            da = new SqlDataAdapter(query, con);
                            da.SelectCommand.Parameters.AddWithValue("@LOCATION", location ?? "");
                            da.SelectCommand.Parameters.AddWithValue("@FIRM", firm);

                            dt = new DataTable();
                            da.Fill(dt);

                            CrystalDecisions.CrystalReports.Engine.ReportDocument cryrpt = new CrystalDecisions.CrystalReports.Engine.ReportDocument();

                            // The maximum group report file is separate from the minimum one, so
                            // the two can be laid out independently.
                            cryrpt.Load(reportpath + "MAXSTOCKGROUPREPORT.rpt");
                            cryrpt.SetDataSource(dt);
                            cryrpt.SetParameterValue("HEADER", header);
                            cryrpt.SetParameterValue("RPHEAD", rphead);
                            cryrpt.SetParameterValue("FIRM", firm);
                            cryrpt.SetParameterValue("SNO", sno);

                            this.crystalReportViewer1.ReportSource = (cryrpt);
                        }
                        else
                        {
                            // The range is on Item_Group; the rows are still sorted by item code
                            // length and code.
                            string query1 = "select  APOS_PurchaseMaster.Item_Code,APOS_PurchaseMaster.Item_Description,APOS_PurchaseMaster.Short_Code,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.QOH,APOS_PurchaseMaster.Minimum_Level,APOS_PurchaseMaster.Maximum_Level,APOS_PurchaseMaster.BarCode,APOS_PurchaseMaster.MRP,APOS_PurchaseMaster.Purchase_Cost,APOS_Item_Master.Purchase_Tax,APOS_PurchaseMaster.Item_Group,APOS_PurchaseMaster.Location,APOS_PurchaseMaster.Firm from APOS_PurchaseMaster INNER JOIN APOS_Item_Master on APOS_PurchaseMaster.Item_Code=APOS_Item_Master.Item_Code and APOS_PurchaseMaster.Location=APOS_Item_Master.Location and APOS_PurchaseMaster.Firm=APOS_Item_Master.Firm where APOS_PurchaseMaster.Item_Group between @FGROUP and @TGROUP and (Cast(APOS_PurchaseMaster.QOH as Float))>=(Cast(APOS_PurchaseMaster.Maximum_Level as Float)) and APOS_PurchaseMaster.Location=@LOCATION and APOS_PurchaseMaster.Firm=@FIRM order by len(APOS_PurchaseMaster.Item_Code),APOS_PurchaseMaster.Item_Code";
                            da = new SqlDataAdapter(query1, con);
                            da.SelectCommand.Parameters.AddWithValue("@FGROUP", fitem);
                            da.SelectCommand.Parameters.AddWithValue("@TGROUP", titem);
                            da.SelectCommand.Parameters.AddWithValue("@LOCATION", location ?? "");
                            da.SelectCommand.Parameters.AddWithValue("@FIRM", firm);

                            dt = new DataTable();
                            da.Fill(dt);

                            CrystalDecisions.CrystalReports.Engine.ReportDocument cryrpt = new CrystalDecisions.CrystalReports.Engine.ReportDocument();

                            cryrpt.Load(reportpath + "MAXSTOCKGROUPREPORT.rpt");
                            cryrpt.SetDataSource(dt);
                            cryrpt.SetParameterValue("HEADER", header);
                            cryrpt.SetParameterValue("RPHEAD", rphead);
                            cryrpt.SetParameterValue("FIRM", firm);
                            cryrpt.SetParameterValue("SNO", sno);

                            this.crystalReportViewer1.ReportSource = (cryrpt);
                        }

                    }
                    // Brand-wise maximum list, following the same pattern with Brand.
                    if (rpttype == "Item Brand")
                    {
                        header = "BRAND WISE MAXIMUM STOCK LIST";

                        if (string.IsNullOrEmpty(fitem) || string.IsNullOrEmpty(titem))
                        {
                            // Adds Brand to the selected columns; rows with a null Brand are
                            // included here because no range is applied.
                            string query = "select  APOS_PurchaseMaster.Item_Code,APOS_PurchaseMaster.Item_Description,APOS_PurchaseMaster.Short_Code,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.QOH,APOS_PurchaseMaster.Minimum_Level,APOS_PurchaseMaster.Maximum_Level,APOS_PurchaseMaster.BarCode,APOS_PurchaseMaster.MRP,APOS_PurchaseMaster.Purchase_Cost,APOS_Item_Master.Purchase_Tax,APOS_PurchaseMaster.Brand,APOS_PurchaseMaster.Location,APOS_PurchaseMaster.Firm from APOS_PurchaseMaster INNER JOIN APOS_Item_Master on APOS_PurchaseMaster.Item_Code=APOS_Item_Master.Item_Code and APOS_PurchaseMaster.Location=APOS_Item_Master.Location and APOS_PurchaseMaster.Firm=APOS_Item_Master.Firm where  (Cast(APOS_PurchaseMaster.QOH as Float))>=(Cast(APOS_PurchaseMaster.Maximum_Level as Float)) and APOS_PurchaseMaster.Location=@LOCATION and APOS_PurchaseMaster.Firm=@FIRM order by len(APOS_PurchaseMaster.Item_Code),APOS_PurchaseMaster.Item_Code";
                            da = new SqlDataAdapter(query, con);
                            da.SelectCommand.Parameters.AddWithValue("@LOCATION", location ?? "");
                            da.SelectCommand.Parameters.AddWithValue("@FIRM", firm);

                            dt = new DataTable();
                            da.Fill(dt);

                            CrystalDecisions.CrystalReports.Engine.ReportDocument cryrpt = new CrystalDecisions.CrystalReports.Engine.ReportDocument();

                            cryrpt.Load(reportpath + "MAXSTOCKBRANDREPORT.rpt");
                            cryrpt.SetDataSource(dt);
                            cryrpt.SetParameterValue("HEADER", header);
                            cryrpt.SetParameterValue("RPHEAD", rphead);
                            cryrpt.SetParameterValue("FIRM", firm);
                            cryrpt.SetParameterValue("SNO", sno);

                            this.crystalReportViewer1.ReportSource = (cryrpt);
                        }
                        else
                        {
                            // The inclusive Brand range excludes rows whose Brand is null.
                            string query1 = "select  APOS_PurchaseMaster.Item_Code,APOS_PurchaseMaster.Item_Description,APOS_PurchaseMaster.Short_Code,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.QOH,APOS_PurchaseMaster.Minimum_Level,APOS_PurchaseMaster.Maximum_Level,APOS_PurchaseMaster.BarCode,APOS_PurchaseMaster.MRP,APOS_PurchaseMaster.Purchase_Cost,APOS_Item_Master.Purchase_Tax,APOS_PurchaseMaster.Brand,APOS_PurchaseMaster.Location,APOS_PurchaseMaster.Firm from APOS_PurchaseMaster INNER JOIN APOS_Item_Master on APOS_PurchaseMaster.Item_Code=APOS_Item_Master.Item_Code and APOS_PurchaseMaster.Location=APOS_Item_Master.Location and APOS_PurchaseMaster.Firm=APOS_Item_Master.Firm where APOS_PurchaseMaster.Brand between @FBRAND and @TBRAND and (Cast(APOS_PurchaseMaster.QOH as Float))>=(Cast(APOS_PurchaseMaster.Maximum_Level as Float)) and APOS_PurchaseMaster.Location=@LOCATION and APOS_PurchaseMaster.Firm=@FIRM order by len(APOS_PurchaseMaster.Item_Code),APOS_PurchaseMaster.Item_Code";
                            da = new SqlDataAdapter(query1, con);
                            da.SelectCommand.Parameters.AddWithValue("@FBRAND", fitem);
                            da.SelectCommand.Parameters.AddWithValue("@TBRAND", titem);
                            da.SelectCommand.Parameters.AddWithValue("@LOCATION", location ?? "");
                            da.SelectCommand.Parameters.AddWithValue("@FIRM", firm);

                            dt = new DataTable();
                            da.Fill(dt);

                            CrystalDecisions.CrystalReports.Engine.ReportDocument cryrpt = new CrystalDecisions.CrystalReports.Engine.ReportDocument();

                            cryrpt.Load(reportpath + "MAXSTOCKBRANDREPORT.rpt");
                            cryrpt.SetDataSource(dt);
                            cryrpt.SetParameterValue("HEADER", header);
                            cryrpt.SetParameterValue("RPHEAD", rphead);
                            cryrpt.SetParameterValue("FIRM", firm);
                            cryrpt.SetParameterValue("SNO", sno);

                            this.crystalReportViewer1.ReportSource = (cryrpt);
                        }

                    }
                    // Supplier-wise maximum list, again joining the supplier master for the name.
                    if (rpttype == "Item Supplier")
                    {
                        header = "SUPPLIER WISE MAXIMUM STOCK LIST";

                        if (string.IsNullOrEmpty(fitem) || string.IsNullOrEmpty(titem))
                        {
                            // As in the minimum supplier query, the inner join on Supplier_Code
                            // alone drops items whose supplier code has no supplier master row.
                            string query = "select  APOS_PurchaseMaster.Item_Code,APOS_PurchaseMaster.Item_Description,APOS_PurchaseMaster.Short_Code,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.QOH,APOS_PurchaseMaster.Minimum_Level,APOS_PurchaseMaster.Maximum_Level,APOS_PurchaseMaster.BarCode,APOS_PurchaseMaster.MRP,APOS_PurchaseMaster.Purchase_Cost,APOS_Item_Master.Purchase_Tax,APOS_PurchaseMaster.Supplier_Code,APOS_Supplier_Master.Supplier_Name,APOS_PurchaseMaster.Location,APOS_PurchaseMaster.Firm from APOS_PurchaseMaster INNER JOIN APOS_Item_Master on APOS_PurchaseMaster.Item_Code=APOS_Item_Master.Item_Code and APOS_PurchaseMaster.Location=APOS_Item_Master.Location and APOS_PurchaseMaster.Firm=APOS_Item_Master.Firm INNER JOIN APOS_Supplier_Master on APOS_PurchaseMaster.Supplier_Code=APOS_Supplier_Master.Supplier_Code where  (Cast(APOS_PurchaseMaster.QOH as Float))>=(Cast(APOS_PurchaseMaster.Maximum_Level as Float)) and APOS_PurchaseMaster.Location=@LOCATION and APOS_PurchaseMaster.Firm=@FIRM order by len(APOS_PurchaseMaster.Item_Code),APOS_PurchaseMaster.Item_Code";
                            da = new SqlDataAdapter(query, con);
                            da.SelectCommand.Parameters.AddWithValue("@LOCATION", location ?? "");
                            da.SelectCommand.Parameters.AddWithValue("@FIRM", firm);


                            dt = new DataTable();
                            da.Fill(dt);

                            CrystalDecisions.CrystalReports.Engine.ReportDocument cryrpt = new CrystalDecisions.CrystalReports.Engine.ReportDocument();

                            cryrpt.Load(reportpath + "MAXSTOCKSUPPLIERREPORT.rpt");
                            cryrpt.SetDataSource(dt);
                            cryrpt.SetParameterValue("HEADER", header);
                            cryrpt.SetParameterValue("RPHEAD", rphead);
                            cryrpt.SetParameterValue("FIRM", firm);
                            cryrpt.SetParameterValue("SNO", sno);

                            this.crystalReportViewer1.ReportSource = (cryrpt);
                        }
                        else
                        {
                            // The range applies to Supplier_Code, not to the supplier name.
                            string query1 = "select  APOS_PurchaseMaster.Item_Code,APOS_PurchaseMaster.Item_Description,APOS_PurchaseMaster.Short_Code,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.QOH,APOS_PurchaseMaster.Minimum_Level,APOS_PurchaseMaster.Maximum_Level,APOS_PurchaseMaster.BarCode,APOS_PurchaseMaster.MRP,APOS_PurchaseMaster.Purchase_Cost,APOS_Item_Master.Purchase_Tax,APOS_PurchaseMaster.Supplier_Code,APOS_Supplier_Master.Supplier_Name,APOS_PurchaseMaster.Location,APOS_PurchaseMaster.Firm from APOS_PurchaseMaster INNER JOIN APOS_Item_Master on APOS_PurchaseMaster.Item_Code=APOS_Item_Master.Item_Code and APOS_PurchaseMaster.Location=APOS_Item_Master.Location and APOS_PurchaseMaster.Firm=APOS_Item_Master.Firm INNER JOIN APOS_Supplier_Master on APOS_PurchaseMaster.Supplier_Code=APOS_Supplier_Master.Supplier_Code where APOS_PurchaseMaster.Supplier_Code between @FSUPP and @TSUPP and (Cast(APOS_PurchaseMaster.QOH as Float))>=(Cast(APOS_PurchaseMaster.Maximum_Level as Float)) and APOS_PurchaseMaster.Location=@LOCATION and APOS_PurchaseMaster.Firm=@FIRM order by len(APOS_PurchaseMaster.Item_Code),APOS_PurchaseMaster.Item_Code";
                            da = new SqlDataAdapter(query1, con);
                            da.SelectCommand.Parameters.AddWithValue("@FSUPP", fitem);
                            da.SelectCommand.Parameters.AddWithValue("@TSUPP", titem);
                            da.SelectCommand.Parameters.AddWithValue("@LOCATION", location ?? "");
                            da.SelectCommand.Parameters.AddWithValue("@FIRM", firm);

                            dt = new DataTable();
                            da.Fill(dt);

                            CrystalDecisions.CrystalReports.Engine.ReportDocument cryrpt = new CrystalDecisions.CrystalReports.Engine.ReportDocument();

                            // Same parameters as every other branch, using the supplier maximum
                            // report file.
                            cryrpt.Load(reportpath + "MAXSTOCKSUPPLIERREPORT.rpt");
                            cryrpt.SetDataSource(dt);
                            cryrpt.SetParameterValue("HEADER", header);
                            cryrpt.SetParameterValue("RPHEAD", rphead);
                            cryrpt.SetParameterValue("FIRM", firm);
                            cryrpt.SetParameterValue("SNO", sno);

                            this.crystalReportViewer1.ReportSource = (cryrpt);
                        }

                    }
                    // Manufacturer-wise maximum list, the last of the five groupings.
                    if (rpttype == "Item Manufacturer")
                    {
                        header = "MANUFACTURER WISE MAXIMUM STOCK LIST";

                        if (string.IsNullOrEmpty(fitem) || string.IsNullOrEmpty(titem))
                        {
                            // Adds Manufacturer to the selected columns with the >= maximum test.
                            string query = "select  APOS_PurchaseMaster.Item_Code,APOS_PurchaseMaster.Item_Description,APOS_PurchaseMaster.Short_Code,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.QOH,APOS_PurchaseMaster.Minimum_Level,APOS_PurchaseMaster.Maximum_Level,APOS_PurchaseMaster.BarCode,APOS_PurchaseMaster.MRP,APOS_PurchaseMaster.Purchase_Cost,APOS_Item_Master.Purchase_Tax,APOS_PurchaseMaster.Manufacturer,APOS_PurchaseMaster.Location,APOS_PurchaseMaster.Firm from APOS_PurchaseMaster INNER JOIN APOS_Item_Master on APOS_PurchaseMaster.Item_Code=APOS_Item_Master.Item_Code and APOS_PurchaseMaster.Location=APOS_Item_Master.Location and APOS_PurchaseMaster.Firm=APOS_Item_Master.Firm where  (Cast(APOS_PurchaseMaster.QOH as Float))>=(Cast(APOS_PurchaseMaster.Maximum_Level as Float)) and APOS_PurchaseMaster.Location=@LOCATION and APOS_PurchaseMaster.Firm=@FIRM order by len(APOS_PurchaseMaster.Item_Code),APOS_PurchaseMaster.Item_Code";
                            da = new SqlDataAdapter(query, con);
                            da.SelectCommand.Parameters.AddWithValue("@LOCATION", location ?? "");
                            da.SelectCommand.Parameters.AddWithValue("@FIRM", firm);

                            dt = new DataTable();
                            da.Fill(dt);

                            CrystalDecisions.CrystalReports.Engine.ReportDocument cryrpt = new CrystalDecisions.CrystalReports.Engine.ReportDocument();

                            cryrpt.Load(reportpath + "MAXSTOCKMANUFACTURERREPORT.rpt");
                            cryrpt.SetDataSource(dt);
                            cryrpt.SetParameterValue("HEADER", header);
                            cryrpt.SetParameterValue("RPHEAD", rphead);
                            cryrpt.SetParameterValue("FIRM", firm);
                            cryrpt.SetParameterValue("SNO", sno);

                            this.crystalReportViewer1.ReportSource = (cryrpt);
                        }
                        else
                        {
                            // Manufacturer range, inclusive at both ends, combined with the
                            // maximum test.
                            string query1 = "select  APOS_PurchaseMaster.Item_Code,APOS_PurchaseMaster.Item_Description,APOS_PurchaseMaster.Short_Code,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.QOH,APOS_PurchaseMaster.Minimum_Level,APOS_PurchaseMaster.Maximum_Level,APOS_PurchaseMaster.BarCode,APOS_PurchaseMaster.MRP,APOS_PurchaseMaster.Purchase_Cost,APOS_Item_Master.Purchase_Tax,APOS_PurchaseMaster.Manufacturer,APOS_PurchaseMaster.Location,APOS_PurchaseMaster.Firm from APOS_PurchaseMaster INNER JOIN APOS_Item_Master on APOS_PurchaseMaster.Item_Code=APOS_Item_Master.Item_Code and APOS_PurchaseMaster.Location=APOS_Item_Master.Location and APOS_PurchaseMaster.Firm=APOS_Item_Master.Firm where APOS_PurchaseMaster.Manufacturer between @FMANUFACTURER and @TMANUFACTURER and (Cast(APOS_PurchaseMaster.QOH as Float))>=(Cast(APOS_PurchaseMaster.Maximum_Level as Float)) and APOS_PurchaseMaster.Location=@LOCATION and APOS_PurchaseMaster.Firm=@FIRM order by len(APOS_PurchaseMaster.Item_Code),APOS_PurchaseMaster.Item_Code";
                            da = new SqlDataAdapter(query1, con);
                            da.SelectCommand.Parameters.AddWithValue("@FMANUFACTURER", fitem);
                            da.SelectCommand.Parameters.AddWithValue("@TMANUFACTURER", titem);
                            da.SelectCommand.Parameters.AddWithValue("@LOCATION", location ?? "");
                            da.SelectCommand.Parameters.AddWithValue("@FIRM", firm);


                            dt = new DataTable();
                            da.Fill(dt);

                            CrystalDecisions.CrystalReports.Engine.ReportDocument cryrpt = new CrystalDecisions.CrystalReports.Engine.ReportDocument();


                            // Both manufacturer maximum queries feed the same report file.
                            cryrpt.Load(reportpath + "MAXSTOCKMANUFACTURERREPORT.rpt");
                            cryrpt.SetDataSource(dt);
                            cryrpt.SetParameterValue("HEADER", header);
                            cryrpt.SetParameterValue("RPHEAD", rphead);
                            cryrpt.SetParameterValue("FIRM", firm);
                            cryrpt.SetParameterValue("SNO", sno);

                            this.crystalReportViewer1.ReportSource = (cryrpt);
                        }
                    }

                }

            }
            catch (SqlException ex)
            {
                // Database errors, including a QOH or level value that cannot be cast to float,
                // show only their message text. The form stays open and the viewer shows nothing.
                MessageBox.Show(ex.Message.ToString());
            }
            catch (Exception ex)
            {
                // Any other failure, such as a report file missing from the folder, is handled the
                // same way.
                MessageBox.Show(ex.Message.ToString());
            }
            finally
            {
                // Runs on every path. Close on a connection that Fill has already closed, or on
                // the empty placeholder, has no effect.
                con.Close();
            }
        }

        /// <summary>
        /// KeyPreview is set in InitializeComponent, so Escape reaches this handler even when the
        /// viewer has focus.
        /// </summary>
        private void MINMAXSTOCKFORM_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                // Only OK closes the form; Cancel, or dismissing the box, keeps it open.
                if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                {
                    this.Close();
                }
            }
        }
        #endregion

        /// <summary>
        /// When disposing, the viewer is passed to ShownReport.Close before the designer components
        /// are disposed, and the base disposal always runs last. With disposing false, only the
        /// base call runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ShownReport.Close(crystalReportViewer1);
            }
            // components is disposed only when it exists.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MINMAXSTOCKFORM));
            this.crystalReportViewer1 = new CrystalDecisions.Windows.Forms.CrystalReportViewer();
            this.SuspendLayout();
            this.crystalReportViewer1.ActiveViewIndex = -1;
            this.crystalReportViewer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.crystalReportViewer1.Cursor = System.Windows.Forms.Cursors.Default;
            this.crystalReportViewer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.crystalReportViewer1.Location = new System.Drawing.Point(0, 0);
            this.crystalReportViewer1.Name = "crystalReportViewer1";
            this.crystalReportViewer1.ShowCloseButton = false;
            this.crystalReportViewer1.ShowLogo = false;
            this.crystalReportViewer1.ShowRefreshButton = false;
            this.crystalReportViewer1.Size = new System.Drawing.Size(331, 282);
            this.crystalReportViewer1.TabIndex = 0;
            this.crystalReportViewer1.ToolPanelView = CrystalDecisions.Windows.Forms.ToolPanelViewType.None;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.ClientSize = new System.Drawing.Size(331, 282);
            this.Controls.Add(this.crystalReportViewer1);
            this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "MINMAXSTOCKFORM";
            this.Text = "MIN/MAX STOCK REPORT";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.MINMAXSTOCKFORM_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MINMAXSTOCKFORM_KeyDown);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
