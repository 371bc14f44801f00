/*
 * Shows a Crystal Reports view of billed item lines from the firm-and-session database, filtered
 * by POS, an optional bill-number range, an optional item-code range and, when asked, a date
 * range. A caller fills the public filter fields through IUData before the form loads. The Load
 * handler then reads the footer text and report folder over the master connection and an optional
 * report header over the firm connection. It picks one of eight query variants from type, def and
 * which ranges are filled, and binds the rows to a single .rpt file. Errors while loading appear
 * in a message box, and Escape closes the form after confirmation.
 */
using System;
using System.Data;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Forms;
using System.Data.SqlClient;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace POS.Report
{
    public partial class ItemSaleHistoryBillWiseForm : Form
    {
        /// <summary>
        /// Master-database connection built in the constructor from dmac; used only for the
        /// PCS_INFO and APOS_ReportPath lookups in Load.
        /// </summary>
        SqlConnection mcon;
        /// <summary>
        /// Firm-and-session connection. The empty instance made here is replaced in Load once firm
        /// and session are known, and it is the connection closed in the finally block.
        /// </summary>
        SqlConnection con = new SqlConnection();
        /// <summary>
        /// Source of the master connection string, exposed through SqlCon after CreateConnection
        /// has run.
        /// </summary>
        DataMAccess dmac = new DataMAccess();
        /// <summary>
        /// Source of the firm-and-session connection string; it can only be asked in Load, because
        /// firm and session arrive later through IUData.
        /// </summary>
        DataLAccess dlac = new DataLAccess();
        /// <summary>
        /// Each lookup and query in Load makes a new adapter into this field, so parameters added
        /// for one query never carry over to the next.
        /// </summary>
        SqlDataAdapter da;
        /// <summary>
        /// Receives the rows of the chosen billing query and becomes the report's data source.
        /// </summary>
        DataTable dt;
        /// <summary>
        /// ds is refilled in turn by the footer, active-flag and header lookups; dsRPTPATH holds
        /// only the report-path lookup.
        /// </summary>
        DataSet ds, dsRPTPATH;
        /// <summary>
        /// Report title passed as the Header parameter; Load overwrites any value set before it,
        /// with or without the date range.
        /// </summary>
        public string header;
        /// <summary>
        /// POS code copied from the caller's combo box; with def "Y" it is matched against
        /// POS_Code, otherwise against DPOS.
        /// </summary>
        public string poscode;
        /// <summary>
        /// Bill-number bounds as typed. The bill filter applies only when both are non-empty, and
        /// only the first run of digits in each bound is compared.
        /// </summary>
        public string frmbill;
        public string tobill;
        /// <summary>
        /// Item-code bounds, compared with BETWEEN on APOS_Billing.Item_Code exactly as typed;
        /// applied only when both are non-empty.
        /// </summary>
        public string frmcode;
        public string tocode;
        /// <summary>
        /// Date bounds kept as text. Convert.ToDateTime parses them only in the type "Y" branches,
        /// so other types never read them.
        /// </summary>
        public string fromdate;
        public string todate;
        /// <summary>
        /// type "Y" turns on the date filter and the dated title. session, together with firm,
        /// picks the database connection and also filters every billing query.
        /// </summary>
        public string type, session;
        /// <summary>
        /// Firm value: selects the connection, restricts billing, print and purchase rows, and is
        /// printed through the FIRM report parameter.
        /// </summary>
        public string firm;
        public string CMPHeader;
        /// <summary>
        /// active holds the Active text read for the POS; rphead is the text sent as RPHEAD; def
        /// "Y" matches bills on POS_Code, and any other value matches on DPOS.
        /// </summary>
        public string active, rphead, def;
        /// <summary>
        /// Footer text sent as the SNO parameter; Load always replaces this empty default before
        /// the report is built.
        /// </summary>
        public string sno = "";
        /// <summary>
        /// Folder of the .rpt file. The file name is appended with plain concatenation, so a stored
        /// path needs its own trailing backslash.
        /// </summary>
        public string reportpath = "";
        /// <summary>
        /// Builds the master connection before InitializeComponent; the firm connection waits for
        /// Load, because firm and session are not known yet. Also arranges for the viewer to be
        /// handed to ShownReport.Close when the form closes.
        /// </summary>
        public ItemSaleHistoryBillWiseForm()
        {
            // Must run before the next line, which reads dmac.SqlCon for its connection string.
            dmac.CreateConnection();
            // A separate SqlConnection over the same string; the adapters in Load open and close
            // this one, not dmac.SqlCon.
            mcon = new SqlConnection(dmac.SqlCon.ConnectionString);
            InitializeComponent();
            // Runs on every way the form can close, including Escape confirmation and the window's
            // close box, and passes the viewer with whatever report it holds to ShownReport.Close.
            this.FormClosed += (s, ev) => ShownReport.Close(crystalReportViewer1);

        }
        /// <summary>
        /// Copies the filter values from the caller's controls and strings into the public fields.
        /// Control text is read once, at this call, so edits made afterwards do not reach the
        /// report. It has to be called before the form is shown, because Load works only from the
        /// fields.
        /// </summary>
        public void IUData(ComboBox pos, TextBox fbill, TextBox tbill, TextBox fcode, TextBox tcode, string fdt, string tdt, ComboBox typ, string ssn, string fm, string pdef)
        {
            // Combo box text, not its selected value, becomes the POS code bound as @POSCode.
            poscode = pos.Text;
            frmbill = fbill.Text;
            tobill = tbill.Text;
            frmcode = fcode.Text;
            tocode = tcode.Text;
            fromdate = fdt;
            todate = tdt;
            // Compared with "Y" exactly in Load; any other text, including an empty one, runs the
            // undated queries.
            type = typ.Text;
            session = ssn;
            firm = fm;
            // pdef is the def switch; only "Y" selects the POS_Code queries.
            def = pdef;

        }
        /// <summary>
        /// Does all the report work when the form first loads: opens the firm connection, gathers
        /// the footer text, report folder and optional header, then runs one of eight queries.
        /// Every branch loads the same .rpt file and sets the same four parameters, so that file
        /// has to accept the columns every variant returns and define Header, FIRM, RPHEAD and SNO.
        /// </summary>
        private void ItemSaleHistoryBillWiseForm_Load(object sender, EventArgs e)
        {
            try
            {
                // Builds the firm-and-session connection string from the values IUData stored; con
                // then takes a new SqlConnection over it, replacing the empty one from the field
                // initializer.
                dlac.CreateConnection(firm, session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);
                //Developer
                string sqlph = "select Office_PhoneNo,CPrintText from PCS_INFO where User_Level='Admin'";
                // Reads the admin row's print text over the master connection. Fill opens mcon if
                // it is closed and closes it again afterwards.
                da = new SqlDataAdapter(sqlph, mcon);
                ds = new DataSet();
                da.Fill(ds, "PCS_INFO");
                // Only the first admin row is used; any further rows are ignored.
                if (ds.Tables["PCS_INFO"].Rows.Count > 0)
                {
                    // A null column becomes an empty string through DBNull.ToString. So an admin
                    // row with no print text gives an empty footer, not the fallback text below.
                    sno = string.IsNullOrEmpty(ds.Tables["PCS_INFO"].Rows[0]["CPrintText"].ToString()) ? "" : ds.Tables["PCS_INFO"].Rows[0]["CPrintText"].ToString();

                }
                else
                {
                    // Fallback footer, used only when PCS_INFO has no admin row at all.
                    sno = "Developed by Vendor-5550100000";
                }
                //REPORT PATH
                string sqlp = "select ReportPath from APOS_ReportPath";
                // Reads the report folder from the master database; only the first row counts.
                da = new SqlDataAdapter(sqlp, mcon);
                // A separate DataSet keeps the path row apart from ds, which the following lookups
                // reuse.
                dsRPTPATH = new DataSet();
                da.Fill(dsRPTPATH, "APOS_ReportPath");
                if (dsRPTPATH.Tables["APOS_ReportPath"].Rows.Count > 0)
                {
                    // An empty or null ReportPath falls back to the same default folder as a
                    // missing row, so both cases behave alike.
                    reportpath = string.IsNullOrEmpty(dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString()) ? "C:\\NORVENO\\" : dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString();

                }
                else
                {
                    // Default folder when APOS_ReportPath has no rows; it already ends in a
                    // backslash, so the file name joins cleanly.
                    reportpath = "C:\\NORVENO\\";
                }
                // Checks whether this POS has the 'Item Utilization Report' attribute switched on;
                // that flag alone decides whether the POS's report header is looked up.
                string activesql = "select Active from APOS_ARAttributes where POS_Code=@POSCode and Attributes='Item Utilization Report'";
                // Runs on con, the firm database, while the two lookups above used mcon.
                da = new SqlDataAdapter(activesql, con);
                // poscode ?? "" keeps the parameter value non-null here; the billing queries below
                // pass poscode as it is.
                da.SelectCommand.Parameters.AddWithValue("@POSCode", poscode ?? "");
                ds = new DataSet();
                // Fill without a table name puts the rows in ds.Tables[0], which is what the next
                // lines read.
                da.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // Only the first matching row is used. Its text is compared with "True"
                    // exactly: a bit column reads back as a bool whose text is "True" or "False",
                    // and a text column has to hold exactly True. Values such as "1" or "true"
                    // leave the header off.
                    active = ds.Tables[0].Rows[0]["Active"].ToString();

                }
                else
                {
                    // No attribute row for this POS means no header.
                    active = "False";
                }

                // When the flag is on, the header row for the same POS is fetched. In every other
                // case rphead ends up empty, never null, so RPHEAD always receives a string.
                if (active == "True")
                {
                    // Same POS parameter handling as the attribute lookup.
                    string rphdsql = "select Report_Header from APOS_AllHeader where POS_Code=@POSCode";
                    da = new SqlDataAdapter(rphdsql, con);
                    da.SelectCommand.Parameters.AddWithValue("@POSCode", poscode ?? "");
                    ds = new DataSet();
                    da.Fill(ds);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // First header row only; a null column becomes an empty string.
                        rphead = ds.Tables[0].Rows[0]["Report_Header"].ToString();

                    }
                    else
                    {
                        // Flag on but no header row stored for this POS gives an empty header.
                        rphead = "";
                    }
                }
                else
                {
                    // Flag off or missing gives an empty header, even if a header row exists.
                    rphead = "";

                }
                // type "Y" selects the four dated variants. Each adds Date BETWEEN @FROMDATE AND
                // @TODATE, which is inclusive at both ends.
                if (type == "Y")
                {
                    // The dates go into the title exactly as the caller passed them, without
                    // reformatting. For example, fromdate A and todate B give "ITEM SALE HISTORY
                    // BILL WISE FROM  A TO B", with two spaces after FROM.
                    header = "ITEM SALE HISTORY BILL WISE FROM  " + fromdate + " TO " + todate;
                    // def "Y" joins APOS_BillPrint and filters the POS on POS_Code. The other
                    // branch uses DPOS for both the join and the POS filter.
                    if (def == "Y")
                    {
                        // The bill filter needs both bounds; if only one bound is filled, it is
                        // ignored as if both were empty.
                        if (string.IsNullOrEmpty(frmbill) || string.IsNullOrEmpty(tobill))
                        {
                            // Same both-or-nothing rule for the item-code range.
                            if (string.IsNullOrEmpty(frmcode) || string.IsNullOrEmpty(tocode))
                            {

                                // Dated, POS_Code, no ranges. Returns every line of this POS,
                                // session and firm in the date range whose status is not
                                // Cancelled, Finished or Refund, with Sett_Type 'Bill' and ITYPE
                                // other than 'N'. The inner joins drop lines with no
                                // APOS_BillPrint row for the same bill, POS, location, session and
                                // firm, or with no APOS_PurchaseMaster row for the item and firm.
                                // Purchase MRP is aliased PMMRP so it does not clash with the
                                // billing MRP column.
                                string sql = "SELECT APOS_Billing.Bill_No, APOS_Billing.Quantity,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType, APOS_Billing.NetAmount, APOS_Billing.Item_Code, APOS_Billing.Item_Description, APOS_Billing.Date, APOS_Billing.Bill_Status, APOS_Billing.SubTotal, APOS_Billing.Discount_Percentage, APOS_Billing.Rate, APOS_Billing.VAT_Percentage, APOS_Billing.Discount, APOS_Billing.Item_Rate,APOS_Billing.VAT, APOS_Billing.Taxable_Amt, APOS_Billing.NonTax_Amt, APOS_Billing.Tax_Code, APOS_Billing.MRP, APOS_Billing.ST, APOS_Billing.ST_Value, APOS_Billing.VT_Value, APOS_Billing.VT,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.MRP as PMMRP,APOS_PurchaseMaster.UOM,APOS_PurchaseMaster.ActAltUOM,APOS_PurchaseMaster.AlterUOM,APOS_PurchaseMaster.UnitConversion FROM APOS_Billing INNER JOIN APOS_BillPrint on APOS_Billing.Bill_No=APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Location=APOS_BillPrint.Location and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm  INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code=APOS_PurchaseMaster.Item_Code and APOS_Billing.Firm=APOS_PurchaseMaster.Firm where APOS_Billing.POS_Code=@POSCode and APOS_Billing.Date between @FROMDATE and @TODATE and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Sett_Type='Bill' and APOS_Billing.ITYPE<>'N' and APOS_Billing.Session=@Session and APOS_Billing.Firm=@Firm";
                                da = new SqlDataAdapter(sql, con);
                                da.SelectCommand.Parameters.AddWithValue("@POSCode", poscode);
                                // Convert.ToDateTime parses with the current culture. Text it
                                // cannot read throws FormatException, which the general catch at
                                // the end shows.
                                da.SelectCommand.Parameters.AddWithValue("@FROMDATE", Convert.ToDateTime(fromdate));
                                // @TODATE is bound as parsed. A date with no time part is
                                // midnight, so if Date holds times, BETWEEN stops at the start of
                                // that day.
                                da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(todate));
                                // Session and firm filter APOS_Billing. The join conditions then
                                // keep the print and purchase rows to the same firm, and the print
                                // row to the same session.
                                da.SelectCommand.Parameters.AddWithValue("@Session", session);
                                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                // A fresh table each time, so rows and columns from an earlier
                                // query never mix in.
                                dt = new DataTable();
                                // Fill opens con if it is closed and closes it afterwards, so no
                                // explicit Open is needed.
                                da.Fill(dt);
                                // A new ReportDocument on each load; the viewer holds it after
                                // this method returns.
                                ReportDocument cr = new ReportDocument();
                                // Folder and file name are simply concatenated. A folder value
                                // ending in a backslash gets the name appended directly; without
                                // one, the name runs into the last folder name.
                                cr.Load(reportpath + "ItemSaleHistoryBillWiseReport.rpt");
                                // The data source is set before the parameters, here and in every
                                // branch. The report reads its fields from this table's columns.
                                cr.SetDataSource(dt);
                                cr.SetParameterValue("Header", header);
                                // FIRM prints the same firm value that chose the connection and
                                // filtered the rows.
                                cr.SetParameterValue("FIRM", firm);
                                // RPHEAD is empty unless the attribute lookup returned True and a
                                // header row exists.
                                cr.SetParameterValue("RPHEAD", rphead);
                                // SNO carries the admin print text, or the fallback text when no
                                // admin row exists.
                                cr.SetParameterValue("SNO", sno);
                                // ReportSource is assigned last, so the viewer stays empty if any
                                // earlier step throws.
                                crystalReportViewer1.ReportSource = cr;
                            }
                            else
                            {

                                // Dated, POS_Code, item range only: the first variant plus
                                // Item_Code BETWEEN @FROMCODE AND @TOCODE. If Item_Code is text,
                                // the range follows string order, so code '10' falls between '1'
                                // and '2'.
                                string sql = "SELECT APOS_Billing.Bill_No, APOS_Billing.Quantity,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType, APOS_Billing.NetAmount, APOS_Billing.Item_Code, APOS_Billing.Item_Description, APOS_Billing.Date, APOS_Billing.Bill_Status, APOS_Billing.SubTotal, APOS_Billing.Discount_Percentage, APOS_Billing.Rate, APOS_Billing.VAT_Percentage, APOS_Billing.Discount, APOS_Billing.Item_Rate,APOS_Billing.VAT, APOS_Billing.Taxable_Amt, APOS_Billing.NonTax_Amt, APOS_Billing.Tax_Code, APOS_Billing.MRP, APOS_Billing.ST, APOS_Billing.ST_Value, APOS_Billing.VT_Value, APOS_Billing.VT,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.MRP as PMMRP,APOS_PurchaseMaster.UOM,APOS_PurchaseMaster.ActAltUOM,APOS_PurchaseMaster.AlterUOM,APOS_PurchaseMaster.UnitConversion FROM APOS_Billing INNER JOIN APOS_BillPrint on APOS_Billing.Bill_No=APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Location=APOS_BillPrint.Location and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm  INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code=APOS_PurchaseMaster.Item_Code and APOS_Billing.Firm=APOS_PurchaseMaster.Firm where APOS_Billing.POS_Code=@POSCode and APOS_Billing.Item_Code between @FROMCODE and @TOCODE and APOS_Billing.Date between @FROMDATE and @TODATE and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Sett_Type='Bill' and APOS_Billing.ITYPE<>'N' and APOS_Billing.Session=@Session and APOS_Billing.Firm=@Firm";
                                da = new SqlDataAdapter(sql, con);
                                da.SelectCommand.Parameters.AddWithValue("@POSCode", poscode);
                                // Both code bounds are bound as the raw strings from the text
                                // boxes; nothing trims them here.
                                da.SelectCommand.Parameters.AddWithValue("@FROMCODE", frmcode);
                                da.SelectCommand.Parameters.AddWithValue("@TOCODE", tocode);
                                da.SelectCommand.Parameters.AddWithValue("@FROMDATE", Convert.ToDateTime(fromdate));
                                da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(todate));
                                da.SelectCommand.Parameters.AddWithValue("@Session", session);
                                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                dt = new DataTable();
                                // Same fill and report steps as the unfiltered branch; only the
                                // SQL and its two code parameters differ.
                                da.Fill(dt);
                                ReportDocument cr = new ReportDocument();
                                cr.Load(reportpath + "ItemSaleHistoryBillWiseReport.rpt");
                                cr.SetDataSource(dt);
                                cr.SetParameterValue("Header", header);
                                cr.SetParameterValue("FIRM", firm);
                                cr.SetParameterValue("RPHEAD", rphead);
                                cr.SetParameterValue("SNO", sno);
                                crystalReportViewer1.ReportSource = cr;
                            }
                        }
                        else
                        {
                            // Both bill bounds are present here; the code check again chooses
                            // between the bill-only query and the bill-plus-code query.
                            if (string.IsNullOrEmpty(frmcode) || string.IsNullOrEmpty(tocode))
                            {

                                // Dated, POS_Code, bill range only. Each stored bill number is
                                // reduced to its number. REPLACE swaps the row's Prefix for the
                                // same count of spaces, so digits inside the prefix are skipped.
                                // PATINDEX finds the first digit after that, SUBSTRING takes
                                // everything to the end, and CONVERT(INT) reads it. Example:
                                // Bill_No 'S1-0045' with Prefix 'S1-' becomes '   0045', first
                                // digit at 4, remainder '0045', number 45.
                                string sql = "SELECT APOS_Billing.Bill_No, APOS_Billing.Quantity,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType, APOS_Billing.NetAmount, APOS_Billing.Item_Code, APOS_Billing.Item_Description, APOS_Billing.Date, APOS_Billing.Bill_Status, APOS_Billing.SubTotal, APOS_Billing.Discount_Percentage, APOS_Billing.Rate, APOS_Billing.VAT_Percentage, APOS_Billing.Discount, APOS_Billing.Item_Rate,APOS_Billing.VAT, APOS_Billing.Taxable_Amt, APOS_Billing.NonTax_Amt, APOS_Billing.Tax_Code, APOS_Billing.MRP, APOS_Billing.ST, APOS_Billing.ST_Value, APOS_Billing.VT_Value, APOS_Billing.VT,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.MRP as PMMRP,APOS_PurchaseMaster.UOM,APOS_PurchaseMaster.ActAltUOM,APOS_PurchaseMaster.AlterUOM,APOS_PurchaseMaster.UnitConversion FROM APOS_Billing INNER JOIN APOS_BillPrint on APOS_Billing.Bill_No=APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Location=APOS_BillPrint.Location and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm  INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code=APOS_PurchaseMaster.Item_Code and APOS_Billing.Firm=APOS_PurchaseMaster.Firm where APOS_Billing.POS_Code=@POSCode and CONVERT(INT,SUBSTRING(APOS_BillPrint.Bill_No,PATINDEX('%[0-9]%',REPLACE(APOS_BillPrint.Bill_No,APOS_BillPrint.Prefix,SPACE(Len(APOS_BillPrint.Prefix)))),LEN(APOS_BillPrint.Bill_No))) between SUBSTRING(@FROMBILL,patindex('%[0-9]%',@FROMBILL),PATINDEX('%[0-9][^0-9]%',@FROMBILL +'t')-PATINDEX('%[0-9]%',@FROMBILL)+ '1')  and SUBSTRING(@TOBILL,patindex('%[0-9]%',@TOBILL),PATINDEX('%[0-9][^0-9]%',@TOBILL +'t')-PATINDEX('%[0-9]%',@TOBILL)+ '1') and APOS_Billing.Date between @FROMDATE and @TODATE and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Sett_Type='Bill' and APOS_Billing.ITYPE<>'N' and APOS_Billing.Session=@Session and APOS_Billing.Firm=@Firm";
                                da = new SqlDataAdapter(sql, con);
                                da.SelectCommand.Parameters.AddWithValue("@POSCode", poscode);
                                // The bounds keep their letters; the query takes the first run of
                                // digits in each. PATINDEX('%[0-9]%') finds where the run starts.
                                // Appending 't' makes sure a non-digit follows the last digit, so
                                // '%[0-9][^0-9]%' always finds where the run ends, and '1' is
                                // added as the integer 1. Example: 'INV0123' starts at 4,
                                // 'INV0123t' ends at 7, length 7-4+1 = 4, giving '0123', compared
                                // as 123.
                                da.SelectCommand.Parameters.AddWithValue("@FROMBILL", frmbill);
                                // Upper bound example: 'S100-B' starts at 2, '%[0-9][^0-9]%'
                                // matches at 4, length 3, giving '100'; the trailing '-B' plays no
                                // part.
                                da.SelectCommand.Parameters.AddWithValue("@TOBILL", tobill);
                                da.SelectCommand.Parameters.AddWithValue("@FROMDATE", Convert.ToDateTime(fromdate));
                                da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(todate));
                                da.SelectCommand.Parameters.AddWithValue("@Session", session);
                                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                dt = new DataTable();
                                da.Fill(dt);
                                ReportDocument cr = new ReportDocument();
                                cr.Load(reportpath + "ItemSaleHistoryBillWiseReport.rpt");
                                cr.SetDataSource(dt);
                                cr.SetParameterValue("Header", header);
                                cr.SetParameterValue("FIRM", firm);
                                cr.SetParameterValue("RPHEAD", rphead);
                                cr.SetParameterValue("SNO", sno);
                                // Same report steps as the other branches; only the bill
                                // parameters differ from the unfiltered query.
                                crystalReportViewer1.ReportSource = cr;
                            }
                            else
                            {

                                // Dated, POS_Code, both ranges. A line must pass the item-code
                                // range and the bill-number range, each worked out as in the
                                // single-range variants.
                                string sql = "SELECT APOS_Billing.Bill_No, APOS_Billing.Quantity,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType, APOS_Billing.NetAmount, APOS_Billing.Item_Code, APOS_Billing.Item_Description, APOS_Billing.Date, APOS_Billing.Bill_Status, APOS_Billing.SubTotal, APOS_Billing.Discount_Percentage, APOS_Billing.Rate, APOS_Billing.VAT_Percentage, APOS_Billing.Discount, APOS_Billing.Item_Rate,APOS_Billing.VAT, APOS_Billing.Taxable_Amt, APOS_Billing.NonTax_Amt, APOS_Billing.Tax_Code, APOS_Billing.MRP, APOS_Billing.ST, APOS_Billing.ST_Value, APOS_Billing.VT_Value, APOS_Billing.VT,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.MRP as PMMRP,APOS_PurchaseMaster.UOM,APOS_PurchaseMaster.ActAltUOM,APOS_PurchaseMaster.AlterUOM,APOS_PurchaseMaster.UnitConversion FROM APOS_Billing INNER JOIN APOS_BillPrint on APOS_Billing.Bill_No=APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Location=APOS_BillPrint.Location and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm  INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code=APOS_PurchaseMaster.Item_Code and APOS_Billing.Firm=APOS_PurchaseMaster.Firm where APOS_Billing.POS_Code=@POSCode and APOS_Billing.Item_Code between @FROMCODE and @TOCODE and CONVERT(INT,SUBSTRING(APOS_BillPrint.Bill_No,PATINDEX('%[0-9]%',REPLACE(APOS_BillPrint.Bill_No,APOS_BillPrint.Prefix,SPACE(Len(APOS_BillPrint.Prefix)))),LEN(APOS_BillPrint.Bill_No))) between SUBSTRING(@FROMBILL,patindex('%[0-9]%',@FROMBILL),PATINDEX('%[0-9][^0-9]%',@FROMBILL +'t')-PATINDEX('%[0-9]%',@FROMBILL)+ '1')  and SUBSTRING(@TOBILL,patindex('%[0-9]%',@TOBILL),PATINDEX('%[0-9][^0-9]%',@TOBILL +'t')-PATINDEX('%[0-9]%',@TOBILL)+ '1') and APOS_Billing.Date between @FROMDATE and @TODATE and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Sett_Type='Bill' and APOS_Billing.ITYPE<>'N' and APOS_Billing.Session=@Session and APOS_Billing.Firm=@Firm";
                                da = new SqlDataAdapter(sql, con);
                                da.SelectCommand.Parameters.AddWithValue("@POSCode", poscode);
                                da.SelectCommand.Parameters.AddWithValue("@FROMCODE", frmcode);
                                da.SelectCommand.Parameters.AddWithValue("@TOCODE", tocode);
                                // SqlClient matches parameters by their @ names in the text, so
                                // the order in which they are added does not matter.
                                da.SelectCommand.Parameters.AddWithValue("@FROMBILL", frmbill);
                                da.SelectCommand.Parameters.AddWithValue("@TOBILL", tobill);
                                da.SelectCommand.Parameters.AddWithValue("@FROMDATE", Convert.ToDateTime(fromdate));
                                da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(todate));
                                da.SelectCommand.Parameters.AddWithValue("@Session", session);
                                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                dt = new DataTable();
                                da.Fill(dt);
                                ReportDocument cr = new ReportDocument();
                                cr.Load(reportpath + "ItemSaleHistoryBillWiseReport.rpt");
                                cr.SetDataSource(dt);
                                cr.SetParameterValue("Header", header);
                                cr.SetParameterValue("FIRM", firm);
                                cr.SetParameterValue("RPHEAD", rphead);
                                cr.SetParameterValue("SNO", sno);
                                // This variant carries the most parameters of all eight: POS, two
                                // codes, two bills, two dates, session and firm.
                                crystalReportViewer1.ReportSource = cr;
                            }
                        }
                    }
                    else
                    {
                        // def other than "Y": the same four dated variants, but APOS_BillPrint is
                        // joined on DPOS instead of POS_Code, and the POS filter tests
                        // APOS_Billing.DPOS.
                        if (string.IsNullOrEmpty(frmbill) || string.IsNullOrEmpty(tobill))
                        {
                            // Same both-or-nothing code check as in the POS_Code half.
                            if (string.IsNullOrEmpty(frmcode) || string.IsNullOrEmpty(tocode))
                            {
                                // Dated, DPOS, no ranges. Only the join key and the POS column
                                // differ from the POS_Code version; the status, settlement, ITYPE,
                                // session and firm filters are unchanged.
                                string sql = "SELECT APOS_Billing.Bill_No, APOS_Billing.Quantity,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType, APOS_Billing.NetAmount, APOS_Billing.Item_Code, APOS_Billing.Item_Description, APOS_Billing.Date, APOS_Billing.Bill_Status, APOS_Billing.SubTotal, APOS_Billing.Discount_Percentage, APOS_Billing.Rate, APOS_Billing.VAT_Percentage, APOS_Billing.Discount, APOS_Billing.Item_Rate,APOS_Billing.VAT, APOS_Billing.Taxable_Amt, APOS_Billing.NonTax_Amt, APOS_Billing.Tax_Code, APOS_Billing.MRP, APOS_Billing.ST, APOS_Billing.ST_Value, APOS_Billing.VT_Value, APOS_Billing.VT,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.MRP as PMMRP,APOS_PurchaseMaster.UOM,APOS_PurchaseMaster.ActAltUOM,APOS_PurchaseMaster.AlterUOM,APOS_PurchaseMaster.UnitConversion FROM APOS_Billing INNER JOIN APOS_BillPrint on APOS_Billing.Bill_No=APOS_BillPrint.Bill_No and APOS_Billing.DPOS=APOS_BillPrint.DPOS and APOS_Billing.Location=APOS_BillPrint.Location and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm  INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code=APOS_PurchaseMaster.Item_Code and APOS_Billing.Firm=APOS_PurchaseMaster.Firm where APOS_Billing.DPOS=@POSCode and APOS_Billing.Date between @FROMDATE and @TODATE and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Sett_Type='Bill' and APOS_Billing.ITYPE<>'N' and APOS_Billing.Session=@Session and APOS_Billing.Firm=@Firm";
                                da = new SqlDataAdapter(sql, con);
                                // The POS text is still bound as @POSCode, even though here it is
                                // compared with DPOS.
                                da.SelectCommand.Parameters.AddWithValue("@POSCode", poscode);
                                da.SelectCommand.Parameters.AddWithValue("@FROMDATE", Convert.ToDateTime(fromdate));
                                da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(todate));
                                da.SelectCommand.Parameters.AddWithValue("@Session", session);
                                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                dt = new DataTable();
                                da.Fill(dt);
                                ReportDocument cr = new ReportDocument();
                                cr.Load(reportpath + "ItemSaleHistoryBillWiseReport.rpt");
                                cr.SetDataSource(dt);
                                cr.SetParameterValue("Header", header);
                                cr.SetParameterValue("FIRM", firm);
                                cr.SetParameterValue("RPHEAD", rphead);
                                cr.SetParameterValue("SNO", sno);
                                crystalReportViewer1.ReportSource = cr;
                            }
                            else
                            {

                                // Dated, DPOS, item range only.
                                string sql = "SELECT APOS_Billing.Bill_No, APOS_Billing.Quantity,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType, APOS_Billing.NetAmount, APOS_Billing.Item_Code, APOS_Billing.Item_Description, APOS_Billing.Date, APOS_Billing.Bill_Status, APOS_Billing.SubTotal, APOS_Billing.Discount_Percentage, APOS_Billing.Rate, APOS_Billing.VAT_Percentage, APOS_Billing.Discount, APOS_Billing.Item_Rate,APOS_Billing.VAT, APOS_Billing.Taxable_Amt, APOS_Billing.NonTax_Amt, APOS_Billing.Tax_Code, APOS_Billing.MRP, APOS_Billing.ST, APOS_Billing.ST_Value, APOS_Billing.VT_Value, APOS_Billing.VT,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.MRP as PMMRP,APOS_PurchaseMaster.UOM,APOS_PurchaseMaster.ActAltUOM,APOS_PurchaseMaster.AlterUOM,APOS_PurchaseMaster.UnitConversion FROM APOS_Billing INNER JOIN APOS_BillPrint on APOS_Billing.Bill_No=APOS_BillPrint.Bill_No and APOS_Billing.DPOS=APOS_BillPrint.DPOS and APOS_Billing.Location=APOS_BillPrint.Location and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm  INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code=APOS_PurchaseMaster.Item_Code and APOS_Billing.Firm=APOS_PurchaseMaster.Firm where APOS_Billing.DPOS=@POSCode and APOS_Billing.Item_Code between @FROMCODE and @TOCODE and APOS_Billing.Date between @FROMDATE and @TODATE and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Sett_Type='Bill' and APOS_Billing.ITYPE<>'N' and APOS_Billing.Session=@Session and APOS_Billing.Firm=@Firm";
                                da = new SqlDataAdapter(sql, con);
                                da.SelectCommand.Parameters.AddWithValue("@POSCode", poscode);
                                da.SelectCommand.Parameters.AddWithValue("@FROMCODE", frmcode);
                                da.SelectCommand.Parameters.AddWithValue("@TOCODE", tocode);
                                da.SelectCommand.Parameters.AddWithValue("@FROMDATE", Convert.ToDateTime(fromdate));
                                da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(todate));
                                da.SelectCommand.Parameters.AddWithValue("@Session", session);
                                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                dt = new DataTable();
                                da.Fill(dt);
                                ReportDocument cr = new ReportDocument();
                                cr.Load(reportpath + "ItemSaleHistoryBillWiseReport.rpt");
                                cr.SetDataSource(dt);
                                cr.SetParameterValue("Header", header);
                                cr.SetParameterValue("FIRM", firm);
                                cr.SetParameterValue("RPHEAD", rphead);
                                cr.SetParameterValue("SNO", sno);
                                crystalReportViewer1.ReportSource = cr;
                            }
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(frmcode) || string.IsNullOrEmpty(tocode))
                            {
                                // Dated, DPOS, bill range only. Bill numbers and bounds are
                                // reduced the same way as in the POS_Code variants.
                                string sql = "SELECT APOS_Billing.Bill_No, APOS_Billing.Quantity,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType, APOS_Billing.NetAmount, APOS_Billing.Item_Code, APOS_Billing.Item_Description, APOS_Billing.Date, APOS_Billing.Bill_Status, APOS_Billing.SubTotal, APOS_Billing.Discount_Percentage, APOS_Billing.Rate, APOS_Billing.VAT_Percentage, APOS_Billing.Discount, APOS_Billing.Item_Rate,APOS_Billing.VAT, APOS_Billing.Taxable_Amt, APOS_Billing.NonTax_Amt, APOS_Billing.Tax_Code, APOS_Billing.MRP, APOS_Billing.ST, APOS_Billing.ST_Value, APOS_Billing.VT_Value, APOS_Billing.VT,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.MRP as PMMRP,APOS_PurchaseMaster.UOM,APOS_PurchaseMaster.ActAltUOM,APOS_PurchaseMaster.AlterUOM,APOS_PurchaseMaster.UnitConversion FROM APOS_Billing INNER JOIN APOS_BillPrint on APOS_Billing.Bill_No=APOS_BillPrint.Bill_No and APOS_Billing.DPOS=APOS_BillPrint.DPOS and APOS_Billing.Location=APOS_BillPrint.Location and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm  INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code=APOS_PurchaseMaster.Item_Code and APOS_Billing.Firm=APOS_PurchaseMaster.Firm where APOS_Billing.DPOS=@POSCode and CONVERT(INT,SUBSTRING(APOS_BillPrint.Bill_No,PATINDEX('%[0-9]%',REPLACE(APOS_BillPrint.Bill_No,APOS_BillPrint.Prefix,SPACE(Len(APOS_BillPrint.Prefix)))),LEN(APOS_BillPrint.Bill_No))) between SUBSTRING(@FROMBILL,patindex('%[0-9]%',@FROMBILL),PATINDEX('%[0-9][^0-9]%',@FROMBILL +'t')-PATINDEX('%[0-9]%',@FROMBILL)+ '1')  and SUBSTRING(@TOBILL,patindex('%[0-9]%',@TOBILL),PATINDEX('%[0-9][^0-9]%',@TOBILL +'t')-PATINDEX('%[0-9]%',@TOBILL)+ '1') and APOS_Billing.Date between @FROMDATE and @TODATE and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Sett_Type='Bill' and APOS_Billing.ITYPE<>'N' and APOS_Billing.Session=@Session and APOS_Billing.Firm=@Firm";
                                da = new SqlDataAdapter(sql, con);
                                da.SelectCommand.Parameters.AddWithValue("@POSCode", poscode);
                                da.SelectCommand.Parameters.AddWithValue("@FROMBILL", frmbill);
                                da.SelectCommand.Parameters.AddWithValue("@TOBILL", tobill);
                                da.SelectCommand.Parameters.AddWithValue("@FROMDATE", Convert.ToDateTime(fromdate));
                                da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(todate));
                                da.SelectCommand.Parameters.AddWithValue("@Session", session);
                                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                dt = new DataTable();
                                da.Fill(dt);
                                ReportDocument cr = new ReportDocument();
                                cr.Load(reportpath + "ItemSaleHistoryBillWiseReport.rpt");
                                cr.SetDataSource(dt);
                                cr.SetParameterValue("Header", header);
                                cr.SetParameterValue("FIRM", firm);
                                cr.SetParameterValue("RPHEAD", rphead);
                                cr.SetParameterValue("SNO", sno);
                                crystalReportViewer1.ReportSource = cr;
                            }
                            else
                            {

                                // Dated, DPOS, both ranges: the narrowest dated query for this
                                // matching mode.
                                string sql = "SELECT APOS_Billing.Bill_No, APOS_Billing.Quantity,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType, APOS_Billing.NetAmount, APOS_Billing.Item_Code, APOS_Billing.Item_Description, APOS_Billing.Date, APOS_Billing.Bill_Status, APOS_Billing.SubTotal, APOS_Billing.Discount_Percentage, APOS_Billing.Rate, APOS_Billing.VAT_Percentage, APOS_Billing.Discount, APOS_Billing.Item_Rate,APOS_Billing.VAT, APOS_Billing.Taxable_Amt, APOS_Billing.NonTax_Amt, APOS_Billing.Tax_Code, APOS_Billing.MRP, APOS_Billing.ST, APOS_Billing.ST_Value, APOS_Billing.VT_Value, APOS_Billing.VT,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.MRP as PMMRP,APOS_PurchaseMaster.UOM,APOS_PurchaseMaster.ActAltUOM,APOS_PurchaseMaster.AlterUOM,APOS_PurchaseMaster.UnitConversion FROM APOS_Billing INNER JOIN APOS_BillPrint on APOS_Billing.Bill_No=APOS_BillPrint.Bill_No and APOS_Billing.DPOS=APOS_BillPrint.DPOS and APOS_Billing.Location=APOS_BillPrint.Location and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm  INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code=APOS_PurchaseMaster.Item_Code and APOS_Billing.Firm=APOS_PurchaseMaster.Firm where APOS_Billing.DPOS=@POSCode and APOS_Billing.Item_Code between @FROMCODE and @TOCODE and CONVERT(INT,SUBSTRING(APOS_BillPrint.Bill_No,PATINDEX('%[0-9]%',REPLACE(APOS_BillPrint.Bill_No,APOS_BillPrint.Prefix,SPACE(Len(APOS_BillPrint.Prefix)))),LEN(APOS_BillPrint.Bill_No))) between SUBSTRING(@FROMBILL,patindex('%[0-9]%',@FROMBILL),PATINDEX('%[0-9][^0-9]%',@FROMBILL +'t')-PATINDEX('%[0-9]%',@FROMBILL)+ '1')  and SUBSTRING(@TOBILL,patindex('%[0-9]%',@TOBILL),PATINDEX('%[0-9][^0-9]%',@TOBILL +'t')-PATINDEX('%[0-9]%',@TOBILL)+ '1') and APOS_Billing.Date between @FROMDATE and @TODATE and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Sett_Type='Bill' and APOS_Billing.ITYPE<>'N' and APOS_Billing.Session=@Session and APOS_Billing.Firm=@Firm";
                                da = new SqlDataAdapter(sql, con);
                                da.SelectCommand.Parameters.AddWithValue("@POSCode", poscode);
                                da.SelectCommand.Parameters.AddWithValue("@FROMCODE", frmcode);
                                da.SelectCommand.Parameters.AddWithValue("@TOCODE", tocode);
                                da.SelectCommand.Parameters.AddWithValue("@FROMBILL", frmbill);
                                da.SelectCommand.Parameters.AddWithValue("@TOBILL", tobill);
                                da.SelectCommand.Parameters.AddWithValue("@FROMDATE", Convert.ToDateTime(fromdate));
                                da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(todate));
                                da.SelectCommand.Parameters.AddWithValue("@Session", session);
                                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                dt = new DataTable();
                                da.Fill(dt);
                                ReportDocument cr = new ReportDocument();
                                cr.Load(reportpath + "ItemSaleHistoryBillWiseReport.rpt");
                                cr.SetDataSource(dt);
                                cr.SetParameterValue("Header", header);
                                cr.SetParameterValue("FIRM", firm);
                                cr.SetParameterValue("RPHEAD", rphead);
                                cr.SetParameterValue("SNO", sno);
                                crystalReportViewer1.ReportSource = cr;
                            }
                        }

                    }

                }
                else
                {
                    // Undated title. The four variants below have no Date condition at all, so
                    // fromdate and todate are never parsed and every date in the session
                    // qualifies.
                    header = "ITEM SALE HISTORY BILL WISE";
                    // Same POS_Code-or-DPOS choice as in the dated half.
                    if (def == "Y")
                    {
                        // Bill bounds missing or partial: no bill filter in the next two variants.
                        if (string.IsNullOrEmpty(frmbill) || string.IsNullOrEmpty(tobill))
                        {
                            if (string.IsNullOrEmpty(frmcode) || string.IsNullOrEmpty(tocode))
                            {
                                // Undated, POS_Code, no ranges: the widest POS_Code query,
                                // covering every qualifying line of the POS in this session and
                                // firm.
                                string sql = "SELECT APOS_Billing.Bill_No, APOS_Billing.Quantity,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType, APOS_Billing.NetAmount, APOS_Billing.Item_Code, APOS_Billing.Item_Description, APOS_Billing.Date, APOS_Billing.Bill_Status, APOS_Billing.SubTotal, APOS_Billing.Discount_Percentage, APOS_Billing.Rate, APOS_Billing.VAT_Percentage, APOS_Billing.Discount, APOS_Billing.Item_Rate,APOS_Billing.VAT, APOS_Billing.Taxable_Amt, APOS_Billing.NonTax_Amt, APOS_Billing.Tax_Code, APOS_Billing.MRP, APOS_Billing.ST, APOS_Billing.ST_Value, APOS_Billing.VT_Value, APOS_Billing.VT,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.MRP as PMMRP,APOS_PurchaseMaster.UOM,APOS_PurchaseMaster.ActAltUOM,APOS_PurchaseMaster.AlterUOM,APOS_PurchaseMaster.UnitConversion FROM APOS_Billing INNER JOIN APOS_BillPrint on APOS_Billing.Bill_No=APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Location=APOS_BillPrint.Location and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm  INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code=APOS_PurchaseMaster.Item_Code and APOS_Billing.Firm=APOS_PurchaseMaster.Firm where APOS_Billing.POS_Code=@POSCode and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Sett_Type='Bill' and APOS_Billing.ITYPE<>'N' and APOS_Billing.Session=@Session and APOS_Billing.Firm=@Firm";
                                da = new SqlDataAdapter(sql, con);
                                // Only three parameters are needed; this text names no date or
                                // range parameters.
                                da.SelectCommand.Parameters.AddWithValue("@POSCode", poscode);
                                da.SelectCommand.Parameters.AddWithValue("@Session", session);
                                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                dt = new DataTable();
                                da.Fill(dt);
                                ReportDocument cr = new ReportDocument();
                                cr.Load(reportpath + "ItemSaleHistoryBillWiseReport.rpt");
                                cr.SetDataSource(dt);
                                cr.SetParameterValue("Header", header);
                                cr.SetParameterValue("FIRM", firm);
                                cr.SetParameterValue("RPHEAD", rphead);
                                cr.SetParameterValue("SNO", sno);
                                crystalReportViewer1.ReportSource = cr;
                            }
                            else
                            {

                                // Undated, POS_Code, item range only.
                                string sql = "SELECT APOS_Billing.Bill_No, APOS_Billing.Quantity,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType, APOS_Billing.NetAmount, APOS_Billing.Item_Code, APOS_Billing.Item_Description, APOS_Billing.Date, APOS_Billing.Bill_Status, APOS_Billing.SubTotal, APOS_Billing.Discount_Percentage, APOS_Billing.Rate, APOS_Billing.VAT_Percentage, APOS_Billing.Discount, APOS_Billing.Item_Rate,APOS_Billing.VAT, APOS_Billing.Taxable_Amt, APOS_Billing.NonTax_Amt, APOS_Billing.Tax_Code, APOS_Billing.MRP, APOS_Billing.ST, APOS_Billing.ST_Value, APOS_Billing.VT_Value, APOS_Billing.VT,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.MRP as PMMRP,APOS_PurchaseMaster.UOM,APOS_PurchaseMaster.ActAltUOM,APOS_PurchaseMaster.AlterUOM,APOS_PurchaseMaster.UnitConversion  FROM APOS_Billing INNER JOIN APOS_BillPrint on APOS_Billing.Bill_No=APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Location=APOS_BillPrint.Location and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm  INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code=APOS_PurchaseMaster.Item_Code and APOS_Billing.Firm=APOS_PurchaseMaster.Firm where APOS_Billing.POS_Code=@POSCode and APOS_Billing.Item_Code between @FROMCODE and @TOCODE and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Sett_Type='Bill' and APOS_Billing.ITYPE<>'N' and APOS_Billing.Session=@Session and APOS_Billing.Firm=@Firm";
                                da = new SqlDataAdapter(sql, con);
                                da.SelectCommand.Parameters.AddWithValue("@POSCode", poscode);
                                da.SelectCommand.Parameters.AddWithValue("@FROMCODE", frmcode);
                                da.SelectCommand.Parameters.AddWithValue("@TOCODE", tocode);
                                da.SelectCommand.Parameters.AddWithValue("@Session", session);
                                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                dt = new DataTable();
                                da.Fill(dt);
                                ReportDocument cr = new ReportDocument();
                                cr.Load(reportpath + "ItemSaleHistoryBillWiseReport.rpt");
                                cr.SetDataSource(dt);
                                cr.SetParameterValue("Header", header);
                                cr.SetParameterValue("FIRM", firm);
                                cr.SetParameterValue("RPHEAD", rphead);
                                cr.SetParameterValue("SNO", sno);
                                crystalReportViewer1.ReportSource = cr;
                            }
                        }
                        else
                        {
                            // Both bill bounds are filled; the item range is still optional.
                            if (string.IsNullOrEmpty(frmcode) || string.IsNullOrEmpty(tocode))
                            {

                                // Undated, POS_Code, bill range only. If a stored bill's remainder
                                // after the prefix is not all digits, CONVERT(INT) raises an SQL
                                // error and no report is shown.
                                string sql = "SELECT APOS_Billing.Bill_No, APOS_Billing.Quantity,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType, APOS_Billing.NetAmount, APOS_Billing.Item_Code, APOS_Billing.Item_Description, APOS_Billing.Date, APOS_Billing.Bill_Status, APOS_Billing.SubTotal, APOS_Billing.Discount_Percentage, APOS_Billing.Rate, APOS_Billing.VAT_Percentage, APOS_Billing.Discount, APOS_Billing.Item_Rate,APOS_Billing.VAT, APOS_Billing.Taxable_Amt, APOS_Billing.NonTax_Amt, APOS_Billing.Tax_Code, APOS_Billing.MRP, APOS_Billing.ST, APOS_Billing.ST_Value, APOS_Billing.VT_Value, APOS_Billing.VT,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.MRP as PMMRP,APOS_PurchaseMaster.UOM,APOS_PurchaseMaster.ActAltUOM,APOS_PurchaseMaster.AlterUOM,APOS_PurchaseMaster.UnitConversion FROM APOS_Billing INNER JOIN APOS_BillPrint on APOS_Billing.Bill_No=APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Location=APOS_BillPrint.Location and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm  INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code=APOS_PurchaseMaster.Item_Code and APOS_Billing.Firm=APOS_PurchaseMaster.Firm where APOS_Billing.POS_Code=@POSCode and CONVERT(INT,SUBSTRING(APOS_BillPrint.Bill_No,PATINDEX('%[0-9]%',REPLACE(APOS_BillPrint.Bill_No,APOS_BillPrint.Prefix,SPACE(Len(APOS_BillPrint.Prefix)))),LEN(APOS_BillPrint.Bill_No))) between SUBSTRING(@FROMBILL,patindex('%[0-9]%',@FROMBILL),PATINDEX('%[0-9][^0-9]%',@FROMBILL +'t')-PATINDEX('%[0-9]%',@FROMBILL)+ '1')  and SUBSTRING(@TOBILL,patindex('%[0-9]%',@TOBILL),PATINDEX('%[0-9][^0-9]%',@TOBILL +'t')-PATINDEX('%[0-9]%',@TOBILL)+ '1') and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Sett_Type='Bill' and APOS_Billing.ITYPE<>'N' and APOS_Billing.Session=@Session and APOS_Billing.Firm=@Firm";
                                da = new SqlDataAdapter(sql, con);
                                da.SelectCommand.Parameters.AddWithValue("@POSCode", poscode);
                                da.SelectCommand.Parameters.AddWithValue("@FROMBILL", frmbill);
                                da.SelectCommand.Parameters.AddWithValue("@TOBILL", tobill);
                                da.SelectCommand.Parameters.AddWithValue("@Session", session);
                                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                dt = new DataTable();
                                da.Fill(dt);
                                ReportDocument cr = new ReportDocument();
                                cr.Load(reportpath + "ItemSaleHistoryBillWiseReport.rpt");
                                cr.SetDataSource(dt);
                                cr.SetParameterValue("Header", header);
                                cr.SetParameterValue("FIRM", firm);
                                cr.SetParameterValue("RPHEAD", rphead);
                                cr.SetParameterValue("SNO", sno);
                                crystalReportViewer1.ReportSource = cr;
                            }
                            else
                            {

                                // Undated, POS_Code, both ranges.
                                string sql = "SELECT APOS_Billing.Bill_No, APOS_Billing.Quantity,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType, APOS_Billing.NetAmount, APOS_Billing.Item_Code, APOS_Billing.Item_Description, APOS_Billing.Date, APOS_Billing.Bill_Status, APOS_Billing.SubTotal, APOS_Billing.Discount_Percentage, APOS_Billing.Rate, APOS_Billing.VAT_Percentage, APOS_Billing.Discount, APOS_Billing.Item_Rate,APOS_Billing.VAT, APOS_Billing.Taxable_Amt, APOS_Billing.NonTax_Amt, APOS_Billing.Tax_Code, APOS_Billing.MRP, APOS_Billing.ST, APOS_Billing.ST_Value, APOS_Billing.VT_Value, APOS_Billing.VT,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.MRP as PMMRP,APOS_PurchaseMaster.UOM,APOS_PurchaseMaster.ActAltUOM,APOS_PurchaseMaster.AlterUOM,APOS_PurchaseMaster.UnitConversion FROM APOS_Billing INNER JOIN APOS_BillPrint on APOS_Billing.Bill_No=APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Location=APOS_BillPrint.Location and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm  INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code=APOS_PurchaseMaster.Item_Code and APOS_Billing.Firm=APOS_PurchaseMaster.Firm where APOS_Billing.POS_Code=@POSCode and APOS_Billing.Item_Code between @FROMCODE and @TOCODE and CONVERT(INT,SUBSTRING(APOS_BillPrint.Bill_No,PATINDEX('%[0-9]%',REPLACE(APOS_BillPrint.Bill_No,APOS_BillPrint.Prefix,SPACE(Len(APOS_BillPrint.Prefix)))),LEN(APOS_BillPrint.Bill_No))) between SUBSTRING(@FROMBILL,patindex('%[0-9]%',@FROMBILL),PATINDEX('%[0-9][^0-9]%',@FROMBILL +'t')-PATINDEX('%[0-9]%',@FROMBILL)+ '1')  and SUBSTRING(@TOBILL,patindex('%[0-9]%',@TOBILL),PATINDEX('%[0-9][^0-9]%',@TOBILL +'t')-PATINDEX('%[0-9]%',@TOBILL)+ '1') and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Sett_Type='Bill' and APOS_Billing.ITYPE<>'N' and APOS_Billing.Session=@Session and APOS_Billing.Firm=@Firm";
                                da = new SqlDataAdapter(sql, con);
                                da.SelectCommand.Parameters.AddWithValue("@POSCode", poscode);
                                da.SelectCommand.Parameters.AddWithValue("@FROMCODE", frmcode);
                                da.SelectCommand.Parameters.AddWithValue("@TOCODE", tocode);
                                da.SelectCommand.Parameters.AddWithValue("@FROMBILL", frmbill);
                                da.SelectCommand.Parameters.AddWithValue("@TOBILL", tobill);
                                da.SelectCommand.Parameters.AddWithValue("@Session", session);
                                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                dt = new DataTable();
                                da.Fill(dt);
                                ReportDocument cr = new ReportDocument();
                                cr.Load(reportpath + "ItemSaleHistoryBillWiseReport.rpt");
                                cr.SetDataSource(dt);
                                cr.SetParameterValue("Header", header);
                                cr.SetParameterValue("FIRM", firm);
                                cr.SetParameterValue("RPHEAD", rphead);
                                cr.SetParameterValue("SNO", sno);
                                crystalReportViewer1.ReportSource = cr;
                            }
                        }
                    }
                    else
                    {
                        // Undated with DPOS matching: join and POS filter on DPOS, no date
                        // condition.
                        if (string.IsNullOrEmpty(frmbill) || string.IsNullOrEmpty(tobill))
                        {
                            if (string.IsNullOrEmpty(frmcode) || string.IsNullOrEmpty(tocode))
                            {
                                // Undated, DPOS, no ranges.
                                string sql = "SELECT APOS_Billing.Bill_No, APOS_Billing.Quantity,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType, APOS_Billing.NetAmount, APOS_Billing.Item_Code, APOS_Billing.Item_Description, APOS_Billing.Date, APOS_Billing.Bill_Status, APOS_Billing.SubTotal, APOS_Billing.Discount_Percentage, APOS_Billing.Rate, APOS_Billing.VAT_Percentage, APOS_Billing.Discount, APOS_Billing.Item_Rate,APOS_Billing.VAT, APOS_Billing.Taxable_Amt, APOS_Billing.NonTax_Amt, APOS_Billing.Tax_Code, APOS_Billing.MRP, APOS_Billing.ST, APOS_Billing.ST_Value, APOS_Billing.VT_Value, APOS_Billing.VT,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.MRP as PMMRP,APOS_PurchaseMaster.UOM,APOS_PurchaseMaster.ActAltUOM,APOS_PurchaseMaster.AlterUOM,APOS_PurchaseMaster.UnitConversion FROM APOS_Billing INNER JOIN APOS_BillPrint on APOS_Billing.Bill_No=APOS_BillPrint.Bill_No and APOS_Billing.DPOS=APOS_BillPrint.DPOS and APOS_Billing.Location=APOS_BillPrint.Location and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm  INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code=APOS_PurchaseMaster.Item_Code and APOS_Billing.Firm=APOS_PurchaseMaster.Firm where APOS_Billing.DPOS=@POSCode and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Sett_Type='Bill' and APOS_Billing.ITYPE<>'N' and APOS_Billing.Session=@Session and APOS_Billing.Firm=@Firm";
                                da = new SqlDataAdapter(sql, con);
                                da.SelectCommand.Parameters.AddWithValue("@POSCode", poscode);
                                da.SelectCommand.Parameters.AddWithValue("@Session", session);
                                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                dt = new DataTable();
                                da.Fill(dt);
                                ReportDocument cr = new ReportDocument();
                                cr.Load(reportpath + "ItemSaleHistoryBillWiseReport.rpt");
                                cr.SetDataSource(dt);
                                cr.SetParameterValue("Header", header);
                                cr.SetParameterValue("FIRM", firm);
                                cr.SetParameterValue("RPHEAD", rphead);
                                cr.SetParameterValue("SNO", sno);
                                crystalReportViewer1.ReportSource = cr;
                            }
                            else
                            {

                                // Undated, DPOS, item range only. Apart from spacing in the join
                                // clause, it is the dated version without the Date condition.
                                string sql = "SELECT APOS_Billing.Bill_No, APOS_Billing.Quantity,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType, APOS_Billing.NetAmount, APOS_Billing.Item_Code, APOS_Billing.Item_Description, APOS_Billing.Date, APOS_Billing.Bill_Status, APOS_Billing.SubTotal, APOS_Billing.Discount_Percentage, APOS_Billing.Rate, APOS_Billing.VAT_Percentage, APOS_Billing.Discount, APOS_Billing.Item_Rate,APOS_Billing.VAT, APOS_Billing.Taxable_Amt, APOS_Billing.NonTax_Amt, APOS_Billing.Tax_Code, APOS_Billing.MRP, APOS_Billing.ST, APOS_Billing.ST_Value, APOS_Billing.VT_Value, APOS_Billing.VT,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.MRP as PMMRP,APOS_PurchaseMaster.UOM,APOS_PurchaseMaster.ActAltUOM,APOS_PurchaseMaster.AlterUOM,APOS_PurchaseMaster.UnitConversion FROM APOS_Billing INNER JOIN APOS_BillPrint on APOS_Billing.Bill_No=APOS_BillPrint.Bill_No and APOS_Billing.DPOS=APOS_BillPrint.DPOS and APOS_Billing.Location=APOS_BillPrint.Location and APOS_Billing.Session=APOS_BillPrint.Session  and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code=APOS_PurchaseMaster.Item_Code and APOS_Billing.Firm=APOS_PurchaseMaster.Firm where APOS_Billing.DPOS=@POSCode and APOS_Billing.Item_Code between @FROMCODE and @TOCODE and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Sett_Type='Bill' and APOS_Billing.ITYPE<>'N' and APOS_Billing.Session=@Session and APOS_Billing.Firm=@Firm";
                                da = new SqlDataAdapter(sql, con);
                                da.SelectCommand.Parameters.AddWithValue("@POSCode", poscode);
                                da.SelectCommand.Parameters.AddWithValue("@FROMCODE", frmcode);
                                da.SelectCommand.Parameters.AddWithValue("@TOCODE", tocode);
                                da.SelectCommand.Parameters.AddWithValue("@Session", session);
                                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                dt = new DataTable();
                                da.Fill(dt);
                                ReportDocument cr = new ReportDocument();
                                cr.Load(reportpath + "ItemSaleHistoryBillWiseReport.rpt");
                                cr.SetDataSource(dt);
                                cr.SetParameterValue("Header", header);
                                cr.SetParameterValue("FIRM", firm);
                                cr.SetParameterValue("RPHEAD", rphead);
                                cr.SetParameterValue("SNO", sno);
                                crystalReportViewer1.ReportSource = cr;
                            }
                        }
                        else
                        {
                            // Both bill bounds are filled; the code check picks the last two DPOS
                            // variants.
                            if (string.IsNullOrEmpty(frmcode) || string.IsNullOrEmpty(tocode))
                            {

                                // Undated, DPOS, bill range only.
                                string sql = "SELECT APOS_Billing.Bill_No, APOS_Billing.Quantity,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType, APOS_Billing.NetAmount, APOS_Billing.Item_Code, APOS_Billing.Item_Description, APOS_Billing.Date, APOS_Billing.Bill_Status, APOS_Billing.SubTotal, APOS_Billing.Discount_Percentage, APOS_Billing.Rate, APOS_Billing.VAT_Percentage, APOS_Billing.Discount, APOS_Billing.Item_Rate,APOS_Billing.VAT, APOS_Billing.Taxable_Amt, APOS_Billing.NonTax_Amt, APOS_Billing.Tax_Code, APOS_Billing.MRP, APOS_Billing.ST, APOS_Billing.ST_Value, APOS_Billing.VT_Value, APOS_Billing.VT,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.MRP as PMMRP,APOS_PurchaseMaster.UOM,APOS_PurchaseMaster.ActAltUOM,APOS_PurchaseMaster.AlterUOM,APOS_PurchaseMaster.UnitConversion FROM APOS_Billing INNER JOIN APOS_BillPrint on APOS_Billing.Bill_No=APOS_BillPrint.Bill_No and APOS_Billing.DPOS=APOS_BillPrint.DPOS and APOS_Billing.Location=APOS_BillPrint.Location and APOS_Billing.Session=APOS_BillPrint.Session  and APOS_Billing.Firm=APOS_BillPrint.Firm INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code=APOS_PurchaseMaster.Item_Code and APOS_Billing.Firm=APOS_PurchaseMaster.Firm where APOS_Billing.DPOS=@POSCode and CONVERT(INT,SUBSTRING(APOS_BillPrint.Bill_No,PATINDEX('%[0-9]%',REPLACE(APOS_BillPrint.Bill_No,APOS_BillPrint.Prefix,SPACE(Len(APOS_BillPrint.Prefix)))),LEN(APOS_BillPrint.Bill_No))) between SUBSTRING(@FROMBILL,patindex('%[0-9]%',@FROMBILL),PATINDEX('%[0-9][^0-9]%',@FROMBILL +'t')-PATINDEX('%[0-9]%',@FROMBILL)+ '1')  and SUBSTRING(@TOBILL,patindex('%[0-9]%',@TOBILL),PATINDEX('%[0-9][^0-9]%',@TOBILL +'t')-PATINDEX('%[0-9]%',@TOBILL)+ '1') and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Sett_Type='Bill' and APOS_Billing.ITYPE<>'N' and APOS_Billing.Session=@Session and APOS_Billing.Firm=@Firm";
                                da = new SqlDataAdapter(sql, con);
                                da.SelectCommand.Parameters.AddWithValue("@POSCode", poscode);
                                da.SelectCommand.Parameters.AddWithValue("@FROMBILL", frmbill);
                                da.SelectCommand.Parameters.AddWithValue("@TOBILL", tobill);
                                da.SelectCommand.Parameters.AddWithValue("@Session", session);
                                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                dt = new DataTable();
                                da.Fill(dt);
                                ReportDocument cr = new ReportDocument();
                                cr.Load(reportpath + "ItemSaleHistoryBillWiseReport.rpt");
                                cr.SetDataSource(dt);
                                cr.SetParameterValue("Header", header);
                                cr.SetParameterValue("FIRM", firm);
                                cr.SetParameterValue("RPHEAD", rphead);
                                cr.SetParameterValue("SNO", sno);
                                crystalReportViewer1.ReportSource = cr;
                            }
                            else
                            {

                                // Undated, DPOS, both ranges: the narrowest undated query.
                                string sql = "SELECT APOS_Billing.Bill_No, APOS_Billing.Quantity,APOS_Billing.SUOM,APOS_Billing.MUOM,APOS_Billing.UC,APOS_Billing.UnitType, APOS_Billing.NetAmount, APOS_Billing.Item_Code, APOS_Billing.Item_Description, APOS_Billing.Date, APOS_Billing.Bill_Status, APOS_Billing.SubTotal, APOS_Billing.Discount_Percentage, APOS_Billing.Rate, APOS_Billing.VAT_Percentage, APOS_Billing.Discount, APOS_Billing.Item_Rate,APOS_Billing.VAT, APOS_Billing.Taxable_Amt, APOS_Billing.NonTax_Amt, APOS_Billing.Tax_Code, APOS_Billing.MRP, APOS_Billing.ST, APOS_Billing.ST_Value, APOS_Billing.VT_Value, APOS_Billing.VT,APOS_PurchaseMaster.HSN,APOS_PurchaseMaster.MRP as PMMRP,APOS_PurchaseMaster.UOM,APOS_PurchaseMaster.ActAltUOM,APOS_PurchaseMaster.AlterUOM,APOS_PurchaseMaster.UnitConversion FROM APOS_Billing INNER JOIN APOS_BillPrint on APOS_Billing.Bill_No=APOS_BillPrint.Bill_No and APOS_Billing.DPOS=APOS_BillPrint.DPOS and APOS_Billing.Location=APOS_BillPrint.Location and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm  INNER JOIN APOS_PurchaseMaster ON APOS_Billing.Item_Code=APOS_PurchaseMaster.Item_Code and APOS_Billing.Firm=APOS_PurchaseMaster.Firm where APOS_Billing.DPOS=@POSCode and APOS_Billing.Item_Code between @FROMCODE and @TOCODE and CONVERT(INT,SUBSTRING(APOS_BillPrint.Bill_No,PATINDEX('%[0-9]%',REPLACE(APOS_BillPrint.Bill_No,APOS_BillPrint.Prefix,SPACE(Len(APOS_BillPrint.Prefix)))),LEN(APOS_BillPrint.Bill_No))) between SUBSTRING(@FROMBILL,patindex('%[0-9]%',@FROMBILL),PATINDEX('%[0-9][^0-9]%',@FROMBILL +'t')-PATINDEX('%[0-9]%',@FROMBILL)+ '1')  and SUBSTRING(@TOBILL,patindex('%[0-9]%',@TOBILL),PATINDEX('%[0-9][^0-9]%',@TOBILL +'t')-PATINDEX('%[0-9]%',@TOBILL)+ '1') and APOS_Billing.Bill_Status<>'Cancelled' and APOS_Billing.Bill_Status<>'Finished' and APOS_Billing.Bill_Status<>'Refund' and APOS_Billing.Sett_Type='Bill' and APOS_Billing.ITYPE<>'N' and APOS_Billing.Session=@Session and APOS_Billing.Firm=@Firm";
                                da = new SqlDataAdapter(sql, con);
                                da.SelectCommand.Parameters.AddWithValue("@POSCode", poscode);
                                da.SelectCommand.Parameters.AddWithValue("@FROMCODE", frmcode);
                                da.SelectCommand.Parameters.AddWithValue("@TOCODE", tocode);
                                da.SelectCommand.Parameters.AddWithValue("@FROMBILL", frmbill);
                                da.SelectCommand.Parameters.AddWithValue("@TOBILL", tobill);
                                da.SelectCommand.Parameters.AddWithValue("@Session", session);
                                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                dt = new DataTable();
                                da.Fill(dt);
                                ReportDocument cr = new ReportDocument();
                                cr.Load(reportpath + "ItemSaleHistoryBillWiseReport.rpt");
                                cr.SetDataSource(dt);
                                cr.SetParameterValue("Header", header);
                                cr.SetParameterValue("FIRM", firm);
                                cr.SetParameterValue("RPHEAD", rphead);
                                cr.SetParameterValue("SNO", sno);
                                crystalReportViewer1.ReportSource = cr;

                            }
                        }
                    }

                }
            }
            catch (SqlException ex)
            {
                // SqlException covers connection failures and SQL errors, such as a bill number
                // that CONVERT(INT) cannot read. Only the message is shown, and the viewer stays
                // empty because ReportSource is set last.
                MessageBox.Show(ex.Message);
            }
            catch (Exception ex)
            {
                // Any other failure, such as a date Convert.ToDateTime cannot parse or an error
                // from the report engine while loading the .rpt or setting its parameters, is
                // shown the same way.
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // Closes only the firm connection; closing a connection that is not open has no
                // effect, so this is also harmless when con is still the initial empty instance.
                con.Close();
            }

        }

        /// <summary>
        /// Works because KeyPreview is set in the designer, so the form receives Escape even when
        /// the viewer has focus.
        /// </summary>
        private void ItemSaleHistoryBillWiseForm_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Escape is handled; other keys go on to the focused control untouched.
            if (e.KeyCode == Keys.Escape)
            {
                // Asks before closing. OK closes the form, which also fires the FormClosed handler
                // that passes the viewer to ShownReport.Close.
                if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
                {
                    this.Close();
                }
                else
                {
                    // Cancel leaves the form open and the report in place.
                    return;
                }
            }
        }
    }
}
