/*
 * Builds a sale summary for one point-of-sale code, either for one chosen month or for all twelve
 * months of a fiscal session plus a Total row, and lets the user print, preview or export it to
 * Excel. On load the form reads the firm name and session out of its owner window's title,
 * connects to that firm's database, fetches the GSTIN line and fills the POS list. Picking a POS
 * runs a lookup that sets the default flag, which decides which bill column the sale queries
 * filter on. btnGET builds a string DataTable and binds it to the grid. Printing and export then
 * read back the grid, not the database.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Drawing;
using System.Globalization;
using System.Drawing.Printing;
using System.Text.RegularExpressions;

namespace POS
{
    public partial class MonthlySaleReport : Form
    {
        /// <summary>
        /// Master-side data access; its connection string feeds mcon, which Load uses only for the
        /// firm lookup in AUTO_Firm.
        /// </summary>
        DataMAccess dmac = new DataMAccess();
        /// <summary>
        /// Per-firm data access; Load calls CreateConnection with the firm and session parsed from
        /// the owner title, and its connection string backs con.
        /// </summary>
        DataLAccess dlac = new DataLAccess();
        /// <summary>
        /// Connection for every firm-specific query (attributes, POS lists, bill sums); it is
        /// assigned only in Load, so the other handlers rely on Load having run first.
        /// </summary>
        private SqlConnection con;
        private SqlConnection mcon;
        private SqlDataAdapter da;
        private SqlCommand cmd;
        /// <summary>
        /// ds holds lookup results in Load and cmbPOS_TextChanged; dsTOTSALE holds the single
        /// result row of each sum query; dsCMPINFO holds the firm's TIN row.
        /// </summary>
        private DataSet ds;
        private DataSet dsCMPINFO;
        private DataSet dsTOTSALE;
        /// <summary>
        /// Report table bound to the grid, rebuilt on each GET click with ten string columns; the
        /// print and export code read cells by position, so the column order matters.
        /// </summary>
        private DataTable dtMONTH;

        /// <summary>
        /// Sums for one month as strings, exactly as SQL returned them; in the full-year loop they
        /// are overwritten for each month before that month's row is added.
        /// </summary>
        string totalbill = "0";
        string tottaxamt = "0.00";
        string totnontaxamt = "0.00";
        string totsgst = "0.00";
        string totcgst = "0.00";
        string totigst = "0.00";
        string totcess = "0.00";
        string totrndval = "0.00";
        string totamt = "0.00";

        /// <summary>
        /// Whole-session sums that fill the Total row of the full-year report.
        /// </summary>
        string ftotalbill = "0";
        string ftottaxamt = "0.00";
        string ftotnontaxamt = "0.00";
        string ftotsgst = "0.00";
        string ftotcgst = "0.00";
        string ftotigst = "0.00";
        string ftotcess = "0.00";
        string ftotrndval = "0.00";
        string ftotamt = "0.00";

        /// <summary>
        /// Text of the Active column of the "SD POS" attribute; Load compares it with "False" to
        /// choose which table supplies the POS list.
        /// </summary>
        string spd = "False";
        /// <summary>
        /// Machine name sent to the ATTRIBUTESRECORD procedure so the attribute is read for this
        /// workstation.
        /// </summary>
        string mname = "";
        /// <summary>
        /// PDEFAULT of the selected POS, set by cmbPOS_TextChanged; "Y" makes the sale queries
        /// match bills on POS_Code, any other value makes them match on DPOS.
        /// </summary>
        string def = "N";

        /// <summary>
        /// Heading line with the firm's TIN, drawn on printed pages and written to the Excel sheet;
        /// shows "NA" when the firm has no TIN.
        /// </summary>
        string gstinno = "";

        /// <summary>
        /// Paging state for printMSR_PrintPage: rows placed on the current page and rows printed so
        /// far; they are fields so they survive between PrintPage calls and a long report continues
        /// on the next page.
        /// </summary>
        int numberOfItemsPerPage = 0;
        int numberOfItemsPrintedSoFar = 0;

        /// <summary>
        /// Two-digit loop index as text, split into its digits to turn indexes 10 to 12 into
        /// January to March.
        /// </summary>
        string extractno;

        /// <summary>
        /// Session text such as "12-13" taken from the owner title; it filters bills and appears in
        /// printed and exported headings.
        /// </summary>
        string session;
        string firm;
        int monthno;

        public MonthlySaleReport()
        {
            // The master connection is prepared before InitializeComponent, so mcon is ready by
            // the time Load queries AUTO_Firm.
            dmac.CreateConnection();
            mcon = new SqlConnection(dmac.SqlCon.ConnectionString);
            InitializeComponent();
        }

        /// <summary>
        /// Reads firm and session from the owner title, then loads the GSTIN and the POS list;
        /// errors are shown in a message box and the form stays open.
        /// </summary>
        private void MonthlySaleReport_Load(object sender, EventArgs e)
        {
            try
            {
                // The owner window's title is the only source of firm and session here, so the
                // form has to be shown with an owner whose title carries both.
                string title = Owner.Text;
                // The search starts one character after the first "--", on its second hyphen; for
                // "...--12-13" the regex below matches "12-13". If "--" is absent, IndexOf returns
                // -1 and the whole title is searched.
                string yrsession = title.Substring(title.IndexOf("--") + 1);
                Regex sessionnno = new Regex(@"(\d+)[-](\d+)");
                Match matcheddt = sessionnno.Match(yrsession);
                session = matcheddt.Value;

                // Lazy group between "->" and the first "-@-" after it; for a title part "->  ABC
                // -@-" the group is "  ABC  ", trimmed to "ABC". Without a match the firm is
                // empty.
                string str = @"->(.*?)-@-";
                Match myMatch = Regex.Match(title, str);
                string part = myMatch.Groups[1].Value;
                firm = part.Trim();
                // Connects to the database for this firm and session; con is built from its
                // connection string.
                dlac.CreateConnection(firm,session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);
                mname = Environment.MachineName;

                // The firm record is read over mcon, the master connection, not the per-firm con.
                string qrys = "select TIN_No from AUTO_Firm where Company_Name=@Company_Name";
                da = new SqlDataAdapter(qrys, mcon);
                da.SelectCommand.Parameters.AddWithValue("@Company_Name", firm);
                dsCMPINFO = new DataSet();
                da.Fill(dsCMPINFO, "AUTO_Firm");

                if(dsCMPINFO.Tables["AUTO_Firm"].Rows.Count > 0)
                {
                    // A null TIN_No turns into an empty string through ToString, so both null and
                    // empty produce "NA".
                    gstinno = "GSTIN No. : " + (string.IsNullOrEmpty(dsCMPINFO.Tables["AUTO_Firm"].Rows[0]["TIN_No"].ToString())
                        ? "NA" : dsCMPINFO.Tables["AUTO_Firm"].Rows[0]["TIN_No"].ToString());
                }
                else
                {
                    gstinno = "GSTIN No. : NA";
                }

                // Asks the stored procedure for the "SD POS" attribute of this machine and firm;
                // its Active value picks the POS source below.
                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "SD POS");
                da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_Attributes");

                if (ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    spd = ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    spd = "False";
                }

                // Plain text comparison: any other Active value, not only "True", takes the
                // AUTO_CDPOS branch.
                if (spd == "False")
                {
                    string qry = "select POS_Code from APOS_SaleInfo where Firm=@Firm";
                    da = new SqlDataAdapter(qry, con);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_SaleInfo");

                    if (ds.Tables["APOS_SaleInfo"].Rows.Count > 0)
                    {
                        // Binding and selecting the first code changes the combo text, which
                        // raises TextChanged and sets def for that code.
                        cmbPOS.DataSource = ds.Tables["APOS_SaleInfo"];
                        cmbPOS.DisplayMember = "POS_Code";
                        cmbPOS.SelectedIndex = 0;
                    }
                }
                else
                {
                    string qry = "select POSNAME from AUTO_CDPOS where Firm=@Firm";
                    da = new SqlDataAdapter(qry, con);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "AUTO_CDPOS");

                    if (ds.Tables["AUTO_CDPOS"].Rows.Count > 0)
                    {
                        // SelectedIndex -1 leaves the combo empty, so no POS is preselected unless
                        // a default one is found below.
                        cmbPOS.DataSource = ds.Tables["AUTO_CDPOS"];
                        cmbPOS.DisplayMember = "POSNAME";
                        cmbPOS.SelectedIndex =-1;
                    }

                    // Looks up the POS flagged PDEFAULT='Y' for this firm; only its first row is
                    // used.
                    string qry1 = "select POSNAME from AUTO_CDPOS where PDEFAULT='Y' and Firm=@Firm";
                    da = new SqlDataAdapter(qry1, con);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "AUTO_CDPOS");

                    if (ds.Tables["AUTO_CDPOS"].Rows.Count > 0)
                    {
                        // Setting Text to the default POS name raises TextChanged, which reads
                        // PDEFAULT and sets def before the user presses GET.
                        cmbPOS.Text = ds.Tables["AUTO_CDPOS"].Rows[0]["POSNAME"].ToString();
                    }
                }
                cmbPOS.Focus();
            }
            catch (SqlException sqlex)
            {
                MessageBox.Show(sqlex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// Builds the report table. With a month chosen it has one row. With the month blank it has
        /// twelve month rows in fiscal order, a blank separator row and a Total row, 14 rows in
        /// all.
        /// </summary>
        private void btnGET_Click(object sender, EventArgs e)
        {
            try
            {
                // en-US title casing turns "APRIL" into "April", so the text fits the "MMMM"
                // pattern used below.
                TextInfo tinfo = new CultureInfo("en-US", false).TextInfo;
                // A picked month gives a one-row report; a blank month gives the full-year report
                // in the else branch.
                if (!string.IsNullOrEmpty(cmbMONTH.Text.Trim()))
                {
                    dtMONTH = new DataTable();
                    DataRow ddr = null;
                    dtMONTH.Columns.Add("Month", typeof(string));
                    dtMONTH.Columns.Add("Total Bill", typeof(string));
                    dtMONTH.Columns.Add("Tax. Amt.", typeof(string));
                    dtMONTH.Columns.Add("NonTax. Amt.", typeof(string));
                    dtMONTH.Columns.Add("SGST", typeof(string));
                    dtMONTH.Columns.Add("CGST", typeof(string));
                    dtMONTH.Columns.Add("IGST", typeof(string));
                    dtMONTH.Columns.Add("CESS", typeof(string));
                    dtMONTH.Columns.Add("Round Off", typeof(string));
                    dtMONTH.Columns.Add("Amount", typeof(string));

                    // ParseExact uses the current culture, so the text has to match that culture's
                    // full month name, otherwise a FormatException goes to the generic handler;
                    // "April" gives 4.
                    monthno = DateTime.ParseExact(tinfo.ToTitleCase(cmbMONTH.Text.Trim().ToLower()), "MMMM", CultureInfo.CurrentCulture).Month;
                    string qry = "";
                    // Both queries are the same except for the POS column: POS_Code when def is
                    // "Y", DPOS otherwise.
                    if (def.Equals("Y"))
                    {
                        // An aggregate without GROUP BY returns one row even when no bill matches;
                        // the inner ISNULL counts null amounts as 0 and the outer ISNULL turns an
                        // empty SUM into 0. Cancelled, Finished and Refund bills are left out, and
                        // the year is bounded only by the Session column.
                        qry = "select Count(Bill_No) as TotalBill,"+
                            "ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Taxable_Amt),0)),0) as TaxAmt,"+
                            "ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),NonTax_Amt),0)),0) as NonTaxAmt,"+
                            "ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),VT_Value),0)),0) as SGST,"+
                            "ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),ST_Value),0)),0) as CGST,"+
                            "ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),IGST),0)),0) as IGST,"+
                            "ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Cess),0)),0) as CESS,"+
                            "ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Round_Value),0)),0) as RoundValue,"+
                            "ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Amount),0)),0) as Amount from APOS_BillPrint "+ 
                            "where POS_Code=@POS_Code and datePart(mm,Date)=@Month and " +
                            "Bill_Status<>'Cancelled' and Bill_Status<>'Finished' and Bill_Status<>'Refund' and Session=@Session and Firm=@Firm";
                    }
                    else
                    {
                        qry = "select Count(Bill_No) as TotalBill," +
                            "ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Taxable_Amt),0)),0) as TaxAmt," +
                            "ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),NonTax_Amt),0)),0) as NonTaxAmt," +
                            "ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),VT_Value),0)),0) as SGST," +
                            "ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),ST_Value),0)),0) as CGST," +
                            "ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),IGST),0)),0) as IGST," +
                            "ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Cess),0)),0) as CESS," +
                            "ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Round_Value),0)),0) as RoundValue," +
                            "ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Amount),0)),0) as Amount from APOS_BillPrint " +
                            "where DPOS=@POS_Code and datePart(mm,Date)=@Month and Bill_Status<>'Cancelled' and Bill_Status<>'Finished' and Bill_Status<>'Refund' and Session=@Session and Firm=@Firm";
                    }

                    da = new SqlDataAdapter(qry, con);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", cmbPOS.Text.Trim());
                    // The month goes as text; SQL Server converts it to int to compare it with the
                    // datePart value.
                    da.SelectCommand.Parameters.AddWithValue("@Month", monthno.ToString());
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dsTOTSALE = new DataSet();
                    da.Fill(dsTOTSALE, "APOS_BillPrint");
                    // The first result row is copied field by field into the per-month strings.
                    if (dsTOTSALE.Tables["APOS_BillPrint"].Rows.Count > 0)
                    {
                        totalbill = dsTOTSALE.Tables["APOS_BillPrint"].Rows[0]["TotalBill"].ToString();
                        tottaxamt = dsTOTSALE.Tables["APOS_BillPrint"].Rows[0]["TaxAmt"].ToString();
                        totnontaxamt = dsTOTSALE.Tables["APOS_BillPrint"].Rows[0]["NonTaxAmt"].ToString();
                        totsgst = dsTOTSALE.Tables["APOS_BillPrint"].Rows[0]["SGST"].ToString();
                        totcgst = dsTOTSALE.Tables["APOS_BillPrint"].Rows[0]["CGST"].ToString();
                        totigst = dsTOTSALE.Tables["APOS_BillPrint"].Rows[0]["IGST"].ToString();
                        totcess = dsTOTSALE.Tables["APOS_BillPrint"].Rows[0]["CESS"].ToString();
                        totrndval= dsTOTSALE.Tables["APOS_BillPrint"].Rows[0]["RoundValue"].ToString();
                        totamt= dsTOTSALE.Tables["APOS_BillPrint"].Rows[0]["Amount"].ToString();
                    }
                    else
                    {
                        totalbill = "0";
                        tottaxamt = "0.00";
                        totnontaxamt = "0.00";
                        totsgst = "0.00";
                        totcgst = "0.00";
                        totigst = "0.00";
                        totcess = "0.00";
                        totrndval = "0.00";
                        totamt = "0.00";
                    }

                    ddr = dtMONTH.NewRow();
                    // The Month cell shows the picked name title-cased, not the culture's own
                    // month name.
                    ddr["Month"] = tinfo.ToTitleCase(cmbMONTH.Text.Trim().ToLower());
                    ddr["Total Bill"] = totalbill;
                    ddr["Tax. Amt."] = tottaxamt;
                    ddr["NonTax. Amt."] = totnontaxamt;
                    ddr["SGST"] = totsgst;
                    ddr["CGST"] = totcgst;
                    ddr["IGST"] = totigst;
                    ddr["CESS"] = totcess;
                    ddr["Round Off"] = totrndval;
                    ddr["Amount"] = totamt;
                    dtMONTH.Rows.Add(ddr);
                    // Binding raises DataBindingComplete, which clears the grid selection.
                    dgvMONTHLYSR.DataSource = dtMONTH;
                }
                else
                {
                    dtMONTH = new DataTable();
                    DataRow ddr = null;
                    dtMONTH.Columns.Add("Month", typeof(string));
                    dtMONTH.Columns.Add("Total Bill", typeof(string));
                    dtMONTH.Columns.Add("Tax. Amt.", typeof(string));
                    dtMONTH.Columns.Add("NonTax. Amt.", typeof(string));
                    dtMONTH.Columns.Add("SGST", typeof(string));
                    dtMONTH.Columns.Add("CGST", typeof(string));
                    dtMONTH.Columns.Add("IGST", typeof(string));
                    dtMONTH.Columns.Add("CESS", typeof(string));
                    dtMONTH.Columns.Add("Round Off", typeof(string));
                    dtMONTH.Columns.Add("Amount", typeof(string));

                    // i runs from 1 to 12 and is mapped to months in fiscal order, April to March.
                    for (int i = 1; i <= 12; i++)
                    {
                        // i 1 to 9 gives months 4 to 12: i=1 is April, i=9 is December.
                        if (i >= 1 && i <= 9)
                        {
                            monthno = i + 3;
                        }
                        else
                        {
                            // For i 10 to 12 the two digits are added: "10" gives 1+0=1 (January),
                            // "11" gives 2, "12" gives 3 (March).
                            extractno = i.ToString();
                            monthno = Convert.ToInt32(extractno.Substring(0, 1)) + Convert.ToInt32(extractno.Substring(1, 1));
                        }

                        string qry = "";
                        if (def.Equals("Y"))
                        {
                            qry = "select Count(Bill_No) as TotalBill," +
                                "ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Taxable_Amt),0)),0) as TaxAmt," +
                                "ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),NonTax_Amt),0)),0) as NonTaxAmt," +
                                "ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),VT_Value),0)),0) as SGST," +
                                "ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),ST_Value),0)),0) as CGST," +
                                "ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),IGST),0)),0) as IGST," +
                                "ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Cess),0)),0) as CESS," +
                                "ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Round_Value),0)),0) as RoundValue," +
                                "ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Amount),0)),0) as Amount from APOS_BillPrint " +
                                "where POS_Code=@POS_Code and datePart(mm,Date)=@Month and " +
                                "Bill_Status<>'Cancelled' and Bill_Status<>'Finished' and Bill_Status<>'Refund' and Session=@Session and Firm=@Firm";
                        }
                        else
                        {
                            qry = "select Count(Bill_No) as TotalBill," +
                                "ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Taxable_Amt),0)),0) as TaxAmt," +
                                "ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),NonTax_Amt),0)),0) as NonTaxAmt," +
                                "ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),VT_Value),0)),0) as SGST," +
                                "ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),ST_Value),0)),0) as CGST," +
                                "ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),IGST),0)),0) as IGST," +
                                "ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Cess),0)),0) as CESS," +
                                "ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Round_Value),0)),0) as RoundValue," +
                                "ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Amount),0)),0) as Amount from APOS_BillPrint " +
                                "where DPOS=@POS_Code and datePart(mm,Date)=@Month and Bill_Status<>'Cancelled' and Bill_Status<>'Finished' and Bill_Status<>'Refund' and Session=@Session and Firm=@Firm";
                        }

                        // One query per month with the same POS, session and firm parameters, so
                        // the full-year report makes twelve month queries plus one total query.
                        da = new SqlDataAdapter(qry, con);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", cmbPOS.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Month", monthno.ToString());
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dsTOTSALE = new DataSet();
                        da.Fill(dsTOTSALE, "APOS_BillPrint");
                        if (dsTOTSALE.Tables["APOS_BillPrint"].Rows.Count > 0)
                        {
                            totalbill = dsTOTSALE.Tables["APOS_BillPrint"].Rows[0]["TotalBill"].ToString();
                            tottaxamt = dsTOTSALE.Tables["APOS_BillPrint"].Rows[0]["TaxAmt"].ToString();
                            totnontaxamt = dsTOTSALE.Tables["APOS_BillPrint"].Rows[0]["NonTaxAmt"].ToString();
                            totsgst = dsTOTSALE.Tables["APOS_BillPrint"].Rows[0]["SGST"].ToString();
                            totcgst = dsTOTSALE.Tables["APOS_BillPrint"].Rows[0]["CGST"].ToString();
                            totigst = dsTOTSALE.Tables["APOS_BillPrint"].Rows[0]["IGST"].ToString();
                            totcess = dsTOTSALE.Tables["APOS_BillPrint"].Rows[0]["CESS"].ToString();
                            totrndval = dsTOTSALE.Tables["APOS_BillPrint"].Rows[0]["RoundValue"].ToString();
                            totamt = dsTOTSALE.Tables["APOS_BillPrint"].Rows[0]["Amount"].ToString();
                        }
                        else
                        {
                            totalbill = "0";
                            tottaxamt = "0.00";
                            totnontaxamt = "0.00";
                            totsgst = "0.00";
                            totcgst = "0.00";
                            totigst = "0.00";
                            totcess = "0.00";
                            totrndval = "0.00";
                            totamt = "0.00";
                        }

                        ddr = dtMONTH.NewRow();
                        // GetMonthName follows the current culture, so these names can differ from
                        // the English items in cmbMONTH.
                        ddr["Month"] =CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(monthno);
                        ddr["Total Bill"] = totalbill;
                        ddr["Tax. Amt."] = tottaxamt;
                        ddr["NonTax. Amt."] = totnontaxamt;
                        ddr["SGST"] = totsgst;
                        ddr["CGST"] = totcgst;
                        ddr["IGST"] = totigst;
                        ddr["CESS"] = totcess;
                        ddr["Round Off"] = totrndval;
                        ddr["Amount"] = totamt;
                        dtMONTH.Rows.Add(ddr);
                    }

                    // Row with every cell empty; the print routine sees the empty first cell and
                    // draws a dashed line in its place.
                    ddr = dtMONTH.NewRow();
                    ddr["Month"] = "";
                    ddr["Total Bill"] = "";
                    ddr["Tax. Amt."] = "";
                    ddr["NonTax. Amt."] = "";
                    ddr["SGST"] ="";
                    ddr["CGST"] = "";
                    ddr["IGST"] = "";
                    ddr["CESS"] = "";
                    ddr["Round Off"] = "";
                    ddr["Amount"] = "";
                    dtMONTH.Rows.Add(ddr);

                    // Same filters as the month queries without the month condition, so the whole
                    // session is summed in one query.
                    string qry2 = "";
                    if (def.Equals("Y"))
                    {
                        qry2 = "select Count(Bill_No) as TotalBill," +
                            "ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Taxable_Amt),0)),0) as TaxAmt," +
                            "ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),NonTax_Amt),0)),0) as NonTaxAmt," +
                            "ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),VT_Value),0)),0) as SGST," +
                            "ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),ST_Value),0)),0) as CGST," +
                            "ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),IGST),0)),0) as IGST," +
                            "ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Cess),0)),0) as CESS," +
                            "ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Round_Value),0)),0) as RoundValue," +
                            "ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Amount),0)),0) as Amount from APOS_BillPrint " +
                            "where POS_Code=@POS_Code and Bill_Status<>'Cancelled' and Bill_Status<>'Finished' and Bill_Status<>'Refund' and Session=@Session and Firm=@Firm";
                    }
                    else
                    {
                        qry2 = "select Count(Bill_No) as TotalBill," +
                            "ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Taxable_Amt),0)),0) as TaxAmt," +
                            "ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),NonTax_Amt),0)),0) as NonTaxAmt," +
                            "ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),VT_Value),0)),0) as SGST," +
                            "ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),ST_Value),0)),0) as CGST," +
                            "ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),IGST),0)),0) as IGST," +
                            "ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Cess),0)),0) as CESS," +
                            "ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Round_Value),0)),0) as RoundValue," +
                            "ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Amount),0)),0) as Amount from APOS_BillPrint " +
                            "where DPOS=@POS_Code and Bill_Status<>'Cancelled' and Bill_Status<>'Finished' and Bill_Status<>'Refund' and Session=@Session and Firm=@Firm";
                    }

                    da = new SqlDataAdapter(qry2, con);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", cmbPOS.Text.Trim());
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dsTOTSALE = new DataSet();
                    da.Fill(dsTOTSALE, "APOS_BillPrint");
                    if (dsTOTSALE.Tables["APOS_BillPrint"].Rows.Count > 0)
                    {
                        ftotalbill = dsTOTSALE.Tables["APOS_BillPrint"].Rows[0]["TotalBill"].ToString();
                        ftottaxamt = dsTOTSALE.Tables["APOS_BillPrint"].Rows[0]["TaxAmt"].ToString();
                        ftotnontaxamt = dsTOTSALE.Tables["APOS_BillPrint"].Rows[0]["NonTaxAmt"].ToString();
                        ftotsgst = dsTOTSALE.Tables["APOS_BillPrint"].Rows[0]["SGST"].ToString();
                        ftotcgst = dsTOTSALE.Tables["APOS_BillPrint"].Rows[0]["CGST"].ToString();
                        ftotigst = dsTOTSALE.Tables["APOS_BillPrint"].Rows[0]["IGST"].ToString();
                        ftotcess = dsTOTSALE.Tables["APOS_BillPrint"].Rows[0]["CESS"].ToString();
                        ftotrndval = dsTOTSALE.Tables["APOS_BillPrint"].Rows[0]["RoundValue"].ToString();
                        ftotamt = dsTOTSALE.Tables["APOS_BillPrint"].Rows[0]["Amount"].ToString();
                    }
                    else
                    {
                        ftotalbill = "0";
                        ftottaxamt = "0.00";
                        ftotnontaxamt = "0.00";
                        ftotsgst = "0.00";
                        ftotcgst = "0.00";
                        ftotigst = "0.00";
                        ftotcess = "0.00";
                        ftotrndval = "0.00";
                        ftotamt = "0.00";
                    }
                    ddr = dtMONTH.NewRow();
                    // The Total row is always the last row; printing draws the last row bold and
                    // the export puts a thick border around it.
                    ddr["Month"] = "Total";
                    ddr["Total Bill"] = ftotalbill;
                    ddr["Tax. Amt."] = ftottaxamt;
                    ddr["NonTax. Amt."] = ftotnontaxamt;
                    ddr["SGST"] = ftotsgst;
                    ddr["CGST"] = ftotcgst;
                    ddr["IGST"] = ftotigst;
                    ddr["CESS"] = ftotcess;
                    ddr["Round Off"] = ftotrndval;
                    ddr["Amount"] = ftotamt;
                    dtMONTH.Rows.Add(ddr);
                    dgvMONTHLYSR.DataSource = dtMONTH;
                }
            }
            catch (SqlException sqlex)
            {
                MessageBox.Show(sqlex.Message,"Error 383", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error 387", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// Closes only after the user confirms with OK.
        /// </summary>
        private void btnCLOSE_Click(object sender, EventArgs e)
        {
            if(MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Information)==DialogResult.OK)
            {
                Close();
            }
        }

        /// <summary>
        /// Toolbar version of the Close button, with the same confirmation.
        /// </summary>
        private void toolStripClose_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
            {
                Close();
            }
        }

        /// <summary>
        /// KeyPreview is set on the form, so this handler sees keys before the focused control
        /// does.
        /// </summary>
        private void MonthlySaleReport_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter works like Tab; SuppressKeyPress keeps the key from reaching the focused
            // control.
            if (e.KeyCode == Keys.Return)
            {
                e.SuppressKeyPress = true;
                // Arguments: move forward, tab stops only, include nested controls, wrap from the
                // last control to the first.
                this.SelectNextControl(this.ActiveControl, true, true, true, true);
            }

            // Escape asks for the same confirmation as the Close buttons.
            if (e.KeyCode == Keys.Escape)
            {
                if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                {
                    Close();
                }
            }
            
        }

        /// <summary>
        /// Marking every key press as handled blocks typing, so a POS can only be picked from the
        /// list.
        /// </summary>
        private void cmbPOS_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// The Delete key is marked handled as well.
        /// </summary>
        private void cmbPOS_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Typing is blocked, so the month stays blank until an item is picked, and a blank month
        /// is what selects the full-year report.
        /// </summary>
        private void cmbMONTH_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Binding selects the first cell by default; clearing it leaves no highlighted row on
        /// screen.
        /// </summary>
        private void dgvMONTHLYSR_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            dgvMONTHLYSR.ClearSelection();
        }

        /// <summary>
        /// Runs on each text change, including those caused by binding and by the default-POS
        /// assignment in Load, with one lookup per change.
        /// </summary>
        private void cmbPOS_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // If no AUTO_CDPOS row has this name for the firm, def becomes "N" and bills are
                // then matched on DPOS.
                string qryd = "select PDEFAULT from AUTO_CDPOS where POSNAME=@POSNAME and Firm=@Firm";
                da = new SqlDataAdapter(qryd, con);
                da.SelectCommand.Parameters.AddWithValue("@POSNAME", cmbPOS.Text.Trim());
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "AUTO_CDPOS");

                if (ds.Tables["AUTO_CDPOS"].Rows.Count > 0)
                {
                    def = ds.Tables["AUTO_CDPOS"].Rows[0]["PDEFAULT"].ToString();
                }
                else
                {
                    def = "N";
                }

            }
            catch (SqlException sqlex)
            {
                MessageBox.Show(sqlex.Message);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// Shows the printer dialog and, on OK, prints printMSR, which raises PrintPage once per
        /// page.
        /// </summary>
        private void btnPRINT_Click(object sender, EventArgs e)
        {
            try
            {
                PrintDialog pd = new PrintDialog();
                // The dialog offers a page-range choice; ShowHelp adds its Help button.
                pd.AllowSomePages = true;
                pd.ShowHelp = true;
                pd.Document = printMSR;
               if(pd.ShowDialog() == DialogResult.OK)
                {
                    // The name is set before Print so the print job carries it.
                    printMSR.DocumentName = "MONTHLY SALE REPORT";
                    printMSR.Print();
                }
                
            }
            catch (SqlException sqlex)
            {
                MessageBox.Show(sqlex.Message);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                con.Close();
            }

        }

        private void printMSR_BeginPrint(object sender, PrintEventArgs e)
        {

        }

        /// <summary>
        /// Draws one page: firm, GSTIN, heading, column titles, then grid rows starting at
        /// numberOfItemsPrintedSoFar. Print and preview both raise it, once more for each page
        /// while HasMorePages is true.
        /// </summary>
        private void printMSR_PrintPage(object sender, PrintPageEventArgs e)
        {
            try
            {
                e.Graphics.DrawString(firm, new Font("Calibri", 14, FontStyle.Bold), Brushes.Black, 20, 50);
                e.Graphics.DrawString(gstinno, new Font("Calibri", 14, FontStyle.Bold), Brushes.DarkBlue, 20, 70);

                // The heading names the month when one is picked, otherwise only the fiscal
                // session.
                string hd = String.IsNullOrEmpty(cmbMONTH.Text.Trim()) ? "SALE (MONTHLY) (FISCAL YEAR : " + session + ")" :
                    "SALE (MONTHLY) OF "+cmbMONTH.Text.Trim().ToUpper()+" (FISCAL YEAR : " + session + ")";
                e.Graphics.DrawString(hd, new Font("Calibri", 13, FontStyle.Bold), Brushes.Black, 20, 90);

                string line = "---------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------";
                e.Graphics.DrawString(line, new Font("Tahoma", 9, FontStyle.Bold), Brushes.Black, 0, 130);

                // The column title x positions (10 to 740) are the same x values used for the
                // cells below; change both together.
                string Column1 = "Month";
                e.Graphics.DrawString(Column1, new Font("Tahoma", 9, FontStyle.Bold), Brushes.Black, 10, 155);
                string Column2 = "Total Bill";
                e.Graphics.DrawString(Column2, new Font("Tahoma", 9, FontStyle.Bold), Brushes.Black, 73, 155);
                string Column3 = "Tax. Amt.";
                e.Graphics.DrawString(Column3, new Font("Tahoma", 9, FontStyle.Bold), Brushes.Black, 136, 155);
                string Column4 = "NonTax. Amt.";
                e.Graphics.DrawString(Column4, new Font("Tahoma", 9, FontStyle.Bold), Brushes.Black, 238, 155);
                string Column5 = "SGST";
                e.Graphics.DrawString(Column5, new Font("Tahoma", 9, FontStyle.Bold), Brushes.Black, 328, 155);
                string Column6 = "CGST";
                e.Graphics.DrawString(Column6, new Font("Tahoma", 9, FontStyle.Bold), Brushes.Black, 418, 155);
                string Column7 = "IGST";
                e.Graphics.DrawString(Column7, new Font("Tahoma", 9, FontStyle.Bold), Brushes.Black, 511, 155);
                string Column8 = "CESS";
                e.Graphics.DrawString(Column8, new Font("Tahoma", 9, FontStyle.Bold), Brushes.Black, 604, 155);
                string Column9 = "Rnd. Off";
                e.Graphics.DrawString(Column9, new Font("Tahoma", 9, FontStyle.Bold), Brushes.Black, 680, 155);
                string Column10 = "Amount";
                e.Graphics.DrawString(Column10, new Font("Tahoma", 9, FontStyle.Bold), Brushes.Black, 740, 155);

                string line2 = "---------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------";
                e.Graphics.DrawString(line2, new Font("Tahoma", 9, FontStyle.Bold), Brushes.Black, 0, 180);

                // h is the y position of the current row; each row first adds Rows[0].Height (28
                // from the row template), so the first row lands at 218.
                int h = (190);

                // Starts at the first row not yet printed, which is 0 on the first page.
                for (int i = numberOfItemsPrintedSoFar; i < dgvMONTHLYSR.Rows.Count; i++)
                {
                    numberOfItemsPerPage = numberOfItemsPerPage + 1;
                    // At most 50 rows per page: on the 51st, the page count resets, HasMorePages
                    // is set and the method returns, and the next call resumes at index 50.
                    if (numberOfItemsPerPage <= 50)
                    {
                        numberOfItemsPrintedSoFar = numberOfItemsPrintedSoFar + 1;
                        if (numberOfItemsPrintedSoFar <= dgvMONTHLYSR.Rows.Count)
                        {
                            h += dgvMONTHLYSR.Rows[0].Height;

                            // An empty first cell marks the blank separator row, which is drawn as
                            // a dashed line.
                            if (String.IsNullOrEmpty(dgvMONTHLYSR.Rows[i].Cells[0].FormattedValue.ToString()))
                            {
                                string line1 = "---------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------";
                                e.Graphics.DrawString(line1, new Font("Tahoma", 9, FontStyle.Bold), Brushes.Black, 0, h);                                
                            }
                            else
                            if (numberOfItemsPrintedSoFar < dgvMONTHLYSR.Rows.Count)
                            {
                                // numberOfItemsPrintedSoFar already counts this row, so this
                                // branch takes every row but the last. For 14 rows, rows 0 to 11
                                // print regular, row 12 is the line and row 13 (Total) goes bold.
                                // Each cell is drawn in a box at its column's x, as wide as the
                                // first grid column and as tall as the first row.
                                e.Graphics.DrawString(dgvMONTHLYSR.Rows[i].Cells[0].FormattedValue.ToString(), dgvMONTHLYSR.Font = new Font("Tahoma", 8), Brushes.Black, new RectangleF(10, h, dgvMONTHLYSR.Columns[0].Width, dgvMONTHLYSR.Rows[0].Height));
                                e.Graphics.DrawString(dgvMONTHLYSR.Rows[i].Cells[1].FormattedValue.ToString(), dgvMONTHLYSR.Font = new Font("Tahoma", 8), Brushes.Black, new RectangleF(73, h, dgvMONTHLYSR.Columns[0].Width, dgvMONTHLYSR.Rows[0].Height));
                                e.Graphics.DrawString(dgvMONTHLYSR.Rows[i].Cells[2].FormattedValue.ToString(), dgvMONTHLYSR.Font = new Font("Tahoma", 8), Brushes.Black, new RectangleF(136, h, dgvMONTHLYSR.Columns[0].Width, dgvMONTHLYSR.Rows[0].Height));
                                e.Graphics.DrawString(dgvMONTHLYSR.Rows[i].Cells[3].FormattedValue.ToString(), dgvMONTHLYSR.Font = new Font("Tahoma", 8), Brushes.Black, new RectangleF(238, h, dgvMONTHLYSR.Columns[0].Width, dgvMONTHLYSR.Rows[0].Height));
                                e.Graphics.DrawString(dgvMONTHLYSR.Rows[i].Cells[4].FormattedValue.ToString(), dgvMONTHLYSR.Font = new Font("Tahoma", 8), Brushes.Black, new RectangleF(328, h, dgvMONTHLYSR.Columns[0].Width, dgvMONTHLYSR.Rows[0].Height));
                                e.Graphics.DrawString(dgvMONTHLYSR.Rows[i].Cells[5].FormattedValue.ToString(), dgvMONTHLYSR.Font = new Font("Tahoma", 8), Brushes.Black, new RectangleF(418, h, dgvMONTHLYSR.Columns[0].Width, dgvMONTHLYSR.Rows[0].Height));
                                e.Graphics.DrawString(dgvMONTHLYSR.Rows[i].Cells[6].FormattedValue.ToString(), dgvMONTHLYSR.Font = new Font("Tahoma", 8), Brushes.Black, new RectangleF(511, h, dgvMONTHLYSR.Columns[0].Width, dgvMONTHLYSR.Rows[0].Height));
                                e.Graphics.DrawString(dgvMONTHLYSR.Rows[i].Cells[7].FormattedValue.ToString(), dgvMONTHLYSR.Font = new Font("Tahoma", 8), Brushes.Black, new RectangleF(604, h, dgvMONTHLYSR.Columns[0].Width, dgvMONTHLYSR.Rows[0].Height));
                                e.Graphics.DrawString(dgvMONTHLYSR.Rows[i].Cells[8].FormattedValue.ToString(), dgvMONTHLYSR.Font = new Font("Tahoma", 8), Brushes.Black, new RectangleF(680, h, dgvMONTHLYSR.Columns[0].Width, dgvMONTHLYSR.Rows[0].Height));
                                e.Graphics.DrawString(dgvMONTHLYSR.Rows[i].Cells[9].FormattedValue.ToString(), dgvMONTHLYSR.Font = new Font("Tahoma", 8), Brushes.Black, new RectangleF(740, h, dgvMONTHLYSR.Columns[0].Width, dgvMONTHLYSR.Rows[0].Height));
                            }
                            else
                            {
                                // The last row, the Total in the full-year report, is printed
                                // bold; a one-row monthly report prints its only row bold too.
                                e.Graphics.DrawString(dgvMONTHLYSR.Rows[i].Cells[0].FormattedValue.ToString(), dgvMONTHLYSR.Font = new Font("Tahoma", 8, FontStyle.Bold), Brushes.Black, new RectangleF(10, h, dgvMONTHLYSR.Columns[0].Width, dgvMONTHLYSR.Rows[0].Height));
                                e.Graphics.DrawString(dgvMONTHLYSR.Rows[i].Cells[1].FormattedValue.ToString(), dgvMONTHLYSR.Font = new Font("Tahoma", 8, FontStyle.Bold), Brushes.Black, new RectangleF(73, h, dgvMONTHLYSR.Columns[0].Width, dgvMONTHLYSR.Rows[0].Height));
                                e.Graphics.DrawString(dgvMONTHLYSR.Rows[i].Cells[2].FormattedValue.ToString(), dgvMONTHLYSR.Font = new Font("Tahoma", 8, FontStyle.Bold), Brushes.Black, new RectangleF(136, h, dgvMONTHLYSR.Columns[0].Width, dgvMONTHLYSR.Rows[0].Height));
                                e.Graphics.DrawString(dgvMONTHLYSR.Rows[i].Cells[3].FormattedValue.ToString(), dgvMONTHLYSR.Font = new Font("Tahoma", 8, FontStyle.Bold), Brushes.Black, new RectangleF(238, h, dgvMONTHLYSR.Columns[0].Width, dgvMONTHLYSR.Rows[0].Height));
                                e.Graphics.DrawString(dgvMONTHLYSR.Rows[i].Cells[4].FormattedValue.ToString(), dgvMONTHLYSR.Font = new Font("Tahoma", 8, FontStyle.Bold), Brushes.Black, new RectangleF(328, h, dgvMONTHLYSR.Columns[0].Width, dgvMONTHLYSR.Rows[0].Height));
                                e.Graphics.DrawString(dgvMONTHLYSR.Rows[i].Cells[5].FormattedValue.ToString(), dgvMONTHLYSR.Font = new Font("Tahoma", 8, FontStyle.Bold), Brushes.Black, new RectangleF(418, h, dgvMONTHLYSR.Columns[0].Width, dgvMONTHLYSR.Rows[0].Height));
                                e.Graphics.DrawString(dgvMONTHLYSR.Rows[i].Cells[6].FormattedValue.ToString(), dgvMONTHLYSR.Font = new Font("Tahoma", 8, FontStyle.Bold), Brushes.Black, new RectangleF(511, h, dgvMONTHLYSR.Columns[0].Width, dgvMONTHLYSR.Rows[0].Height));
                                e.Graphics.DrawString(dgvMONTHLYSR.Rows[i].Cells[7].FormattedValue.ToString(), dgvMONTHLYSR.Font = new Font("Tahoma", 8, FontStyle.Bold), Brushes.Black, new RectangleF(604, h, dgvMONTHLYSR.Columns[0].Width, dgvMONTHLYSR.Rows[0].Height));
                                e.Graphics.DrawString(dgvMONTHLYSR.Rows[i].Cells[8].FormattedValue.ToString(), dgvMONTHLYSR.Font = new Font("Tahoma", 8, FontStyle.Bold), Brushes.Black, new RectangleF(680, h, dgvMONTHLYSR.Columns[0].Width, dgvMONTHLYSR.Rows[0].Height));
                                e.Graphics.DrawString(dgvMONTHLYSR.Rows[i].Cells[9].FormattedValue.ToString(), dgvMONTHLYSR.Font = new Font("Tahoma", 8, FontStyle.Bold), Brushes.Black, new RectangleF(740, h, dgvMONTHLYSR.Columns[0].Width, dgvMONTHLYSR.Rows[0].Height));
                            }
                        }
                        else
                        {
                            e.HasMorePages = false;
                        }
                    }
                    else
                    {
                        numberOfItemsPerPage = 0;
                        e.HasMorePages = true;
                        return;
                    }
                }
                string line3 = "---------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------";
                e.Graphics.DrawString(line3, new Font("Tahoma", 9, FontStyle.Bold), Brushes.Black, 0, h + 25);

                // Resetting after the last page lets a later preview or print start again from row
                // 0.
                numberOfItemsPerPage = 0;
                numberOfItemsPrintedSoFar = 0;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Copies the grid into a new Excel workbook through COM interop, with a title block, a
        /// header row and number formats, then shows Excel so the user can save it.
        /// </summary>
        private void btnEXPORTTOEXCEL_Click(object sender, EventArgs e)
        {
            try
            {
                // Needs at least one grid row, so GET must have been run first.
                if (dgvMONTHLYSR.Rows.Count > 0)
                {
                    // Starts Excel and adds a workbook; the exc.Cells and get_Range calls below
                    // act on its active sheet.
                    Microsoft.Office.Interop.Excel.Application exc = new Microsoft.Office.Interop.Excel.Application();
                    exc.Application.Workbooks.Add(Type.Missing);

                    // Rows 2 to 5 are merged across A to J, ten columns to match the ten report
                    // columns, and hold the firm, "SALE", the GSTIN line and the heading.
                    exc.get_Range("A2", "J2").Merge(Type.Missing);
                    exc.get_Range("A2", "J2").Cells.HorizontalAlignment = Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignCenter;
                    exc.get_Range("A2", "J2").Font.Name = "Calibri";
                    exc.get_Range("A2", "J2").Font.Size = 18;
                    exc.get_Range("A2", "J2").Font.Bold = true;
                    exc.get_Range("A2", "J2").Font.Color = ColorTranslator.ToOle(Color.Black);
                    exc.get_Range("A2", "J2").set_Value(Type.Missing, firm);

                    exc.get_Range("A3", "J3").Merge(Type.Missing);
                    exc.get_Range("A3", "J3").Cells.HorizontalAlignment = Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignCenter;
                    exc.get_Range("A3", "J3").Font.Name = "Calibri";
                    exc.get_Range("A3", "J3").Font.Size = 16;
                    exc.get_Range("A3", "J3").Font.Bold = true;
                    exc.get_Range("A3", "J3").Font.Color = ColorTranslator.ToOle(Color.Blue);
                    exc.get_Range("A3", "J3").set_Value(Type.Missing, "SALE");

                    exc.get_Range("A4", "J4").Merge(Type.Missing);
                    exc.get_Range("A4", "J4").Cells.HorizontalAlignment = Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignCenter;
                    exc.get_Range("A4", "J4").Font.Name = "Calibri";
                    exc.get_Range("A4", "J4").Font.Size = 14;
                    exc.get_Range("A4", "J4").Font.Bold = true;
                    exc.get_Range("A4", "J4").Font.Color = ColorTranslator.ToOle(Color.Crimson);
                    exc.get_Range("A4", "J4").set_Value(Type.Missing, gstinno);

                    exc.get_Range("A5", "J5").Merge(Type.Missing);
                    exc.get_Range("A5", "J5").Cells.HorizontalAlignment = Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignCenter;
                    exc.get_Range("A5", "J5").Font.Name = "Calibri";
                    exc.get_Range("A5", "J5").Font.Size = 14;
                    exc.get_Range("A5", "J5").Font.Bold = true;
                    exc.get_Range("A5", "J5").Font.Color = ColorTranslator.ToOle(Color.Black);
                    exc.get_Range("A5", "J5").set_Value(Type.Missing, String.IsNullOrEmpty(cmbMONTH.Text.Trim()) ? "SALE (MONTHLY) (FISCAL YEAR : " + session + ")" :
                    "SALE (MONTHLY) OF " + cmbMONTH.Text.Trim().ToUpper() + " (FISCAL YEAR : " + session + ")");


                    // Header titles go in row 8; Excel column n takes grid column n-1. The Month
                    // title stays default-aligned and the others are right-aligned.
                    for (int hearder = 1; hearder < dgvMONTHLYSR.Columns.Count + 1; hearder++)
                    {
                        if (hearder == 1)
                        {
                            exc.Cells[8, hearder].Font.Name = "Calibri";
                            exc.Cells[8, hearder].Font.Size = 12;
                            exc.Cells[8, hearder].Font.Bold = true;
                            exc.Cells[8, hearder] = dgvMONTHLYSR.Columns[hearder - 1].HeaderText;
                        }
                        else
                        {
                            exc.Cells[8, hearder].HorizontalAlignment = Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignRight;
                            exc.Cells[8, hearder].Font.Name = "Calibri";
                            exc.Cells[8, hearder].Font.Size = 12;
                            exc.Cells[8, hearder].Font.Bold = true;
                            exc.Cells[8, hearder] = dgvMONTHLYSR.Columns[hearder - 1].HeaderText;
                        }
                    }

                    // Data starts at row 9: grid row crow goes to Excel row crow+9 and grid column
                    // ccol to Excel column ccol+1.
                    for (int crow = 0; crow < dgvMONTHLYSR.Rows.Count; crow++)
                    {
                        if (crow == dgvMONTHLYSR.Rows.Count - 1)
                        {
                            for (int ccol = 0; ccol < dgvMONTHLYSR.Columns.Count; ccol++)
                            {
                                // Columns 2 to 9 (Tax. Amt. through Amount) get the "0.00" format;
                                // Month and Total Bill keep the default format.
                                if (ccol == 2 || ccol == 3 || ccol == 4 || ccol == 5 || ccol == 6 || ccol == 7 || ccol == 8||ccol==9)
                                {
                                    exc.get_Range(exc.Cells[crow + 9, ccol + 1], exc.Cells[crow + 9, ccol + 1]).NumberFormat = "0.00";
                                    // Cell values are written as text; the blank separator row
                                    // writes empty strings.
                                    exc.Cells[crow + 9, ccol + 1] = dgvMONTHLYSR.Rows[crow].Cells[ccol].Value.ToString();
                                }
                                else
                                {
                                    exc.Cells[crow + 9, ccol + 1] = dgvMONTHLYSR.Rows[crow].Cells[ccol].Value.ToString();
                                }
                            }
                        }
                        else
                        {
                            for (int ccol = 0; ccol < dgvMONTHLYSR.Columns.Count; ccol++)
                            {
                                if (ccol == 2 || ccol == 3 || ccol == 4 || ccol == 5 || ccol == 6 || ccol == 7 || ccol == 8 || ccol == 9)
                                {
                                    exc.get_Range(exc.Cells[crow + 9, ccol + 1], exc.Cells[crow + 9, ccol + 1]).NumberFormat = "0.00";
                                    exc.Cells[crow + 9, ccol + 1] = dgvMONTHLYSR.Rows[crow].Cells[ccol].Value.ToString();
                                }
                                else
                                {
                                    exc.Cells[crow + 9, ccol + 1] = dgvMONTHLYSR.Rows[crow].Cells[ccol].Value.ToString();
                                }
                            }
                        }
                    }

                    // Rows.Count+8 is the last data row; with 14 rows the data runs from 9 to 22,
                    // so the Total row at 22 gets a thick border across A to J.
                    exc.get_Range(exc.Cells[dgvMONTHLYSR.Rows.Count + 8, 1], exc.Cells[dgvMONTHLYSR.Rows.Count + 8, 10]).BorderAround(
                        Microsoft.Office.Interop.Excel.XlLineStyle.xlContinuous, Microsoft.Office.Interop.Excel.XlBorderWeight.xlThick);
                    // Columns are sized to their contents, then Excel is made visible and left
                    // open with the unsaved workbook.
                    exc.Columns.AutoFit();
                    exc.Visible = true;
                }
            }
            catch (Exception e1)
            {
                MessageBox.Show(e1.Message);
            }
        }

        /// <summary>
        /// The preview dialog's Document is printMSR, so it runs the same PrintPage handler and
        /// paging counters as a real print.
        /// </summary>
        private void btnPRINTPREVIEW_Click(object sender, EventArgs e)
        {
            printPreviewMSR.ShowDialog();
        }
    }
}
