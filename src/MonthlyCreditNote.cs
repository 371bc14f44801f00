/*
 * Builds a credit-note summary for one POS within a firm and fiscal session, and shows it in a
 * grid that can be exported to Excel or printed. The summary covers either one chosen month or all
 * twelve months followed by a session total. On load, the form takes the firm and session from its
 * owner's caption and opens a connection scoped to them. It then reads the firm's GSTIN and fills
 * the POS combo from one of two tables, chosen by an SD POS attribute. Each change of POS text
 * reads that POS's PDEFAULT flag, and the flag later decides whether the totals queries match the
 * POS_Code column or the DPOS column. GET rebuilds dtMONTH and binds it to the grid, and the Excel
 * export and PrintPage handler both read from the grid rather than the database, so they reflect
 * whatever GET last produced.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace POS
{
    /// <summary>
    /// Report form whose event handlers share state through fields: one handler writes the totals
    /// strings, monthno, def and the print counters, and another reads them.
    /// </summary>
    public class MonthlyCreditNote : Form
    {
        /// <summary>
        /// Firm and session connection created in Load; all report queries run on it, and the
        /// handlers close it in their finally blocks.
        /// </summary>
        SqlConnection con;
        /// <summary>
        /// Connection built from the master data-access object in the constructor; only the
        /// AUTO_Firm GSTIN lookup uses it.
        /// </summary>
        SqlConnection mcon;

        /// <summary>
        /// Every query reuses this adapter and command, assigning a fresh instance before it runs.
        /// </summary>
        SqlDataAdapter da;
        SqlCommand cmd;

        /// <summary>
        /// Scratch dataset that each lookup in Load and cmbPOS_TextChanged replaces.
        /// </summary>
        DataSet ds;
        /// <summary>
        /// Holds the AUTO_Firm row from which gstinno is built.
        /// </summary>
        DataSet dsCMPINFO;
        /// <summary>
        /// Master and per-firm data-access objects; their SqlCon connection strings seed mcon and
        /// con.
        /// </summary>
        DataMAccess dmac = new DataMAccess();
        DataLAccess dlac = new DataLAccess();

        /// <summary>
        /// Totals for one month, kept as text and copied into one grid row. When a query returns no
        /// row they are reset to "0" and "0.00".
        /// </summary>
        string totalcn = "0";
        string tottaxamt = "0.00";
        string totnontaxamt = "0.00";
        string totsgst = "0.00";
        string totcgst = "0.00";
        string totigst = "0.00";
        string totcess = "0.00";
        string totrndval = "0.00";
        string totamt = "0.00";

        /// <summary>
        /// Result of the most recent totals query, whether for one month or the whole session.
        /// </summary>
        DataSet dsTOTCN;
        /// <summary>
        /// Session-wide totals, used only for the Total row of the full-year view.
        /// </summary>
        string ftotalcn = "0";
        string ftottaxamt = "0.00";
        string ftotnontaxamt = "0.00";
        string ftotsgst = "0.00";
        string ftotcgst = "0.00";
        string ftotigst = "0.00";
        string ftotcess = "0.00";
        string ftotrndval = "0.00";
        string ftotamt = "0.00";
        /// <summary>
        /// Table bound to the grid. Every GET rebuilds it from scratch, so no rows from an earlier
        /// request remain.
        /// </summary>
        DataTable dtMONTH;

        /// <summary>
        /// Number of rows drawn on the current printed page. It is reset to 0 when a page fills
        /// past 50 rows and again after the last row is printed.
        /// </summary>
        int numberOfItemsPerPage;
        /// <summary>
        /// Index of the next grid row to print. It persists between PrintPage calls so each page
        /// resumes where the previous one stopped, and it is reset to 0 after the final page.
        /// </summary>
        int numberOfItemsPrintedSoFar;

        /// <summary>
        /// Month counter as text, split into its two digits to derive the calendar month for
        /// counters 10 to 12.
        /// </summary>
        string extractno;
        /// <summary>
        /// Active value of the SD POS attribute as text. Only the exact text "False", which is also
        /// used when no attribute row exists, makes APOS_SaleInfo the POS list source; any other
        /// value uses AUTO_CDPOS.
        /// </summary>
        string spd = "False";

        /// <summary>
        /// Session found in the owner's caption as digits, a dash and digits. It filters every
        /// totals query and appears in the report titles.
        /// </summary>
        string session;
        /// <summary>
        /// Firm name found in the owner's caption. It scopes every query and heads the Excel sheet
        /// and the printout.
        /// </summary>
        string firm;
        /// <summary>
        /// Machine name passed to ATTRIBUTESRECORD, so the SD POS attribute is read for this
        /// workstation.
        /// </summary>
        string mname = "";
        /// <summary>
        /// PDEFAULT flag of the selected POS. "Y" makes the totals queries filter on POS_Code, and
        /// any other value makes them filter on DPOS.
        /// </summary>
        string def = "N";
        /// <summary>
        /// Header text "GSTIN No. : " followed by TIN_No, or followed by NA when the firm row is
        /// missing or its TIN_No is empty.
        /// </summary>
        string gstinno = "";
        int monthno;
        /// <summary>
        /// The master connection is created before InitializeComponent. The firm connection waits
        /// for Load because it needs the firm and session parsed from the owner's caption.
        /// </summary>
        public MonthlyCreditNote()
        {
            dmac.CreateConnection();
            mcon = new SqlConnection(dmac.SqlCon.ConnectionString);
            InitializeComponent();
        }

        private void MonthlyCreditNote_Load(object sender, EventArgs e)
        {
            try
            {
                string fname;
                string Text;
                // Owner must be set, because its caption is the only source of firm and session.
                Text = this.Owner.Text;
                int pos = Text.IndexOf("--");
                // pos + 1 keeps the text after the first dash of "--"; if "--" is absent, IndexOf
                // returns -1 and the whole caption is searched. The regex takes the first run of
                // digits, a dash and digits as the session, and with no match session becomes
                // empty.
                fname = Text.Substring(pos + 1);
                System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex(@"(\d+)[-](\d+)");
                System.Text.RegularExpressions.Match match = re.Match(fname);
                session = match.Value;
                string txt = Text;
                // The lazy group captures the text between the first "->" and the next "-@-",
                // which is trimmed into firm. Without both markers, Groups[1] is empty and so is
                // firm.
                string re1 = "->(.*?)-@-";
                System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(txt, re1);
                firm = m.Groups[1].Value.Trim();

                // Must follow the parsing above, because the connection is built from firm and
                // session.
                dlac.CreateConnection(firm, session);

                con = new SqlConnection(dlac.SqlCon.ConnectionString);
                mname = Environment.MachineName;

                // Runs on the master connection; only the first matching row is used.
                string query1 = "select TIN_No from AUTO_Firm where Company_Name=@Company_Name";
                da = new SqlDataAdapter(query1, mcon);
                da.SelectCommand.Parameters.AddWithValue("@Company_Name", firm);
                dsCMPINFO = new DataSet();
                da.Fill(dsCMPINFO, "AUTO_Firm");
                if (dsCMPINFO.Tables["AUTO_Firm"].Rows.Count > 0)
                {
                    gstinno = "GSTIN No. : " + (string.IsNullOrEmpty(dsCMPINFO.Tables["AUTO_Firm"].Rows[0]["TIN_No"].ToString()) ? "NA" : dsCMPINFO.Tables["AUTO_Firm"].Rows[0]["TIN_No"].ToString());
                }
                else
                {
                    gstinno = "GSTIN No. : NA";
                }

                // The stored procedure receives the attribute name, machine name and firm, and the
                // Active column of its first row decides spd.
                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;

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

                // The comparison is exact and case-sensitive, so only the text False selects the
                // APOS_SaleInfo list.
                if (spd == "False")
                {
                    string query = "select POS_Code from APOS_SaleInfo where Firm=@Firm";
                    da = new SqlDataAdapter(query, con);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_SaleInfo");
                    if (ds.Tables["APOS_SaleInfo"].Rows.Count > 0)
                    {
                        cmbPOS.DataSource = ds.Tables["APOS_SaleInfo"];
                        cmbPOS.DisplayMember = "POS_Code";
                        // Selecting index 0 shows the first POS code. The resulting text change
                        // runs cmbPOS_TextChanged, which sets def for that code.
                        cmbPOS.SelectedIndex = 0;
                    }
                }
                else
                {
                    string query = "select POSNAME from AUTO_CDPOS where Firm=@Firm";
                    da = new SqlDataAdapter(query, con);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "AUTO_CDPOS");
                    if (ds.Tables["AUTO_CDPOS"].Rows.Count > 0)
                    {
                        cmbPOS.DataSource = ds.Tables["AUTO_CDPOS"];
                        cmbPOS.DisplayMember = "POSNAME";
                        // Nothing is selected yet, so the default lookup below decides the shown
                        // text. If no PDEFAULT='Y' row exists, the combo stays blank.
                        cmbPOS.SelectedIndex = -1;
                    }

                    string query1a = "select POSNAME from AUTO_CDPOS where PDEFAULT='Y' and Firm=@Firm";
                    da = new SqlDataAdapter(query1a, con);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "AUTO_CDPOS");
                    if (ds.Tables["AUTO_CDPOS"].Rows.Count > 0)
                    {
                        // Setting Text raises TextChanged, which reads this POS's PDEFAULT value
                        // (here Y) into def.
                        cmbPOS.Text = ds.Tables["AUTO_CDPOS"].Rows[0]["POSNAME"].ToString();
                    }
                }

                cmbPOS.Focus();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally { con.Close(); }
        }

        /// <summary>
        /// Fills dtMONTH with ten text columns in one of two layouts. If a month is chosen, it
        /// holds one row; otherwise it holds twelve month rows in April-to-March order, a blank
        /// separator row and a Total row. Every figure comes from one aggregate query over
        /// APOS_CreditPrint. The query counts Bill_No and sums each amount as DECIMAL(18,2),
        /// treating nulls as 0. It leaves out Cancelled, Finished and Refund bills and keeps only
        /// the current session and firm.
        /// </summary>
        private void btnGET_Click(object sender, EventArgs e)
        {
            try
            {

                // This en-US TextInfo is used only to title-case the month text.
                System.Globalization.TextInfo ti = new System.Globalization.CultureInfo("en-US", false).TextInfo;

                if (!string.IsNullOrEmpty(cmbMONTH.Text.Trim()))
                {
                    dtMONTH = new DataTable();
                    DataRow f = null;
                    dtMONTH.Columns.Add("Month", typeof(string));
                    dtMONTH.Columns.Add("Total CN", typeof(string));
                    dtMONTH.Columns.Add("Tax. Amt.", typeof(string));
                    dtMONTH.Columns.Add("NonTax. Amt.", typeof(string));
                    dtMONTH.Columns.Add("SGST", typeof(string));
                    dtMONTH.Columns.Add("CGST", typeof(string));
                    dtMONTH.Columns.Add("IGST", typeof(string));
                    dtMONTH.Columns.Add("CESS", typeof(string));
                    dtMONTH.Columns.Add("Round Off", typeof(string));
                    dtMONTH.Columns.Add("Amount", typeof(string));

                    // Example: "April" is lowered to "april", title-cased back to "April" and
                    // parsed with the MMMM pattern to month 4. The parse uses the current culture,
                    // so the combo's English names must match that culture's month names;
                    // otherwise ParseExact throws and the catch shows the message.
                    monthno = DateTime.ParseExact(ti.ToTitleCase(cmbMONTH.Text.Trim().ToLower()), "MMMM", System.Globalization.CultureInfo.CurrentCulture).Month;

                    string query;
                    // def picks the column compared with the POS code: POS_Code when the POS is
                    // the PDEFAULT entry, DPOS otherwise. The two query strings differ only in
                    // that column.
                    if (def.Equals("Y"))
                    {
                        query = "select Count(Bill_No) as TotalCN,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Taxable_Amt),0)),0) as TaxAmt,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),NonTax_Amt),0)),0) as NonTaxAmt,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),VT_Value),0)),0) as SGST,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),ST_Value),0)),0) as CGST,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),IGST),0)),0) as IGST,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Cess),0)),0) as CESS,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Round_Value),0)),0) as RoundValue,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Amount),0)),0) as Amount from APOS_CreditPrint where POS_Code=@POS_Code and datePart(mm,Date)=@Month and Bill_Status<>'Cancelled' and Bill_Status<>'Finished' and Bill_Status<>'Refund' and Session=@Session and Firm=@Firm";
                    }
                    else
                    {
                        query = "select Count(Bill_No) as TotalCN,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Taxable_Amt),0)),0) as TaxAmt,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),NonTax_Amt),0)),0) as NonTaxAmt,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),VT_Value),0)),0) as SGST,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),ST_Value),0)),0) as CGST,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),IGST),0)),0) as IGST,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Cess),0)),0) as CESS,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Round_Value),0)),0) as RoundValue,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Amount),0)),0) as Amount from APOS_CreditPrint where DPOS=@POS_Code and datePart(mm,Date)=@Month and Bill_Status<>'Cancelled' and Bill_Status<>'Finished' and Bill_Status<>'Refund' and Session=@Session and Firm=@Firm";
                    }
                    
                    da = new SqlDataAdapter(query, con);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", cmbPOS.Text.Trim());
                    da.SelectCommand.Parameters.AddWithValue("@Month", monthno.ToString());
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dsTOTCN = new DataSet();
                    da.Fill(dsTOTCN, "APOS_CreditPrint");
                    // An aggregate without GROUP BY returns one row even when no bills match,
                    // giving a count of 0 and sums of 0 through the outer ISNULL. The zero strings
                    // below cover a result with no rows.
                    if (dsTOTCN.Tables["APOS_CreditPrint"].Rows.Count > 0)
                    {
                        totalcn = dsTOTCN.Tables["APOS_CreditPrint"].Rows[0]["TotalCN"].ToString();
                        tottaxamt = dsTOTCN.Tables["APOS_CreditPrint"].Rows[0]["TaxAmt"].ToString();
                        totnontaxamt = dsTOTCN.Tables["APOS_CreditPrint"].Rows[0]["NonTaxAmt"].ToString();
                        totsgst = dsTOTCN.Tables["APOS_CreditPrint"].Rows[0]["SGST"].ToString();
                        totcgst = dsTOTCN.Tables["APOS_CreditPrint"].Rows[0]["CGST"].ToString();
                        totigst = dsTOTCN.Tables["APOS_CreditPrint"].Rows[0]["IGST"].ToString();
                        totcess = dsTOTCN.Tables["APOS_CreditPrint"].Rows[0]["CESS"].ToString();
                        totrndval = dsTOTCN.Tables["APOS_CreditPrint"].Rows[0]["RoundValue"].ToString();
                        totamt = dsTOTCN.Tables["APOS_CreditPrint"].Rows[0]["Amount"].ToString();
                    }
                    else
                    {
                        totalcn = "0";
                        tottaxamt = "0.00";
                        totnontaxamt = "0.00";
                        totsgst = "0.00";
                        totcgst = "0.00";
                        totigst = "0.00";
                        totcess = "0.00";
                        totrndval = "0.00";
                        totamt = "0.00";
                    }

                    f = dtMONTH.NewRow();
                    
                    // The Month cell shows the title-cased combo text, not a culture month name.
                    f["Month"] = ti.ToTitleCase(cmbMONTH.Text.Trim().ToLower());
                    f["Total CN"] = totalcn;
                    f["Tax. Amt."] = tottaxamt;
                    f["NonTax. Amt."] = totnontaxamt;
                    f["SGST"] = totsgst;
                    f["CGST"] = totcgst;
                    f["IGST"] = totigst;
                    f["CESS"] = totcess;
                    f["Round Off"] = totrndval;
                    f["Amount"] = totamt;

                    dtMONTH.Rows.Add(f);

                    // Rebinding raises DataBindingComplete, which clears the grid selection.
                    dgvMONTHLYCN.DataSource = dtMONTH;
                }
                else
                {
                    dtMONTH = new DataTable();
                    DataRow i = null;
                    dtMONTH.Columns.Add("Month", typeof(string));
                    dtMONTH.Columns.Add("Total CN", typeof(string));
                    dtMONTH.Columns.Add("Tax. Amt.", typeof(string));
                    dtMONTH.Columns.Add("NonTax. Amt.", typeof(string));
                    dtMONTH.Columns.Add("SGST", typeof(string));
                    dtMONTH.Columns.Add("CGST", typeof(string));
                    dtMONTH.Columns.Add("IGST", typeof(string));
                    dtMONTH.Columns.Add("CESS", typeof(string));
                    dtMONTH.Columns.Add("Round Off", typeof(string));
                    dtMONTH.Columns.Add("Amount", typeof(string));
                    for (int n = 1; n <= 12; n++)
                    {
                        // Counters 1 to 9 map to months 4 to 12 by adding 3. For example, n = 1
                        // gives 4 (April) and n = 9 gives 12 (December).
                        if (n >= 1 && n <= 9)
                        {
                            monthno = n + 3;
                        }
                        else
                        {
                            // For counters 10 to 12 the two digits are added: "10" gives 1 + 0 = 1
                            // (January), "11" gives 2, and "12" gives 1 + 2 = 3 (March). This
                            // completes the April-to-March order.
                            extractno = n.ToString();
                            monthno = Convert.ToInt32(extractno.Substring(0, 1)) + Convert.ToInt32(extractno.Substring(1, 1));
                        }

                        string query;
                        // Same POS_Code or DPOS choice as in the single-month branch, made again
                        // on each pass.
                        if (def.Equals("Y"))
                        {
                            query = "select Count(Bill_No) as TotalCN,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Taxable_Amt),0)),0) as TaxAmt,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),NonTax_Amt),0)),0) as NonTaxAmt,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),VT_Value),0)),0) as SGST,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),ST_Value),0)),0) as CGST,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),IGST),0)),0) as IGST,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Cess),0)),0) as CESS,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Round_Value),0)),0) as RoundValue,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Amount),0)),0) as Amount from APOS_CreditPrint where POS_Code=@POS_Code and datePart(mm,Date)=@Month and Bill_Status<>'Cancelled' and Bill_Status<>'Finished' and Bill_Status<>'Refund' and Session=@Session and Firm=@Firm";
                        }
                        else
                        {
                            query = "select Count(Bill_No) as TotalCN,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Taxable_Amt),0)),0) as TaxAmt,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),NonTax_Amt),0)),0) as NonTaxAmt,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),VT_Value),0)),0) as SGST,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),ST_Value),0)),0) as CGST,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),IGST),0)),0) as IGST,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Cess),0)),0) as CESS,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Round_Value),0)),0) as RoundValue,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Amount),0)),0) as Amount from APOS_CreditPrint where DPOS=@POS_Code and datePart(mm,Date)=@Month and Bill_Status<>'Cancelled' and Bill_Status<>'Finished' and Bill_Status<>'Refund' and Session=@Session and Firm=@Firm";
                        }
                        da = new SqlDataAdapter(query, con);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", cmbPOS.Text.Trim());
                        da.SelectCommand.Parameters.AddWithValue("@Month", monthno.ToString());
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dsTOTCN = new DataSet();
                        da.Fill(dsTOTCN, "APOS_CreditPrint");

                        // The shared total fields are overwritten on every pass, so each row takes
                        // only its own month's values.
                        if (dsTOTCN.Tables["APOS_CreditPrint"].Rows.Count > 0)
                        {
                            totalcn = dsTOTCN.Tables["APOS_CreditPrint"].Rows[0]["TotalCN"].ToString();
                            tottaxamt = dsTOTCN.Tables["APOS_CreditPrint"].Rows[0]["TaxAmt"].ToString();
                            totnontaxamt = dsTOTCN.Tables["APOS_CreditPrint"].Rows[0]["NonTaxAmt"].ToString();
                            totsgst = dsTOTCN.Tables["APOS_CreditPrint"].Rows[0]["SGST"].ToString();
                            totcgst = dsTOTCN.Tables["APOS_CreditPrint"].Rows[0]["CGST"].ToString();
                            totigst = dsTOTCN.Tables["APOS_CreditPrint"].Rows[0]["IGST"].ToString();
                            totcess = dsTOTCN.Tables["APOS_CreditPrint"].Rows[0]["CESS"].ToString();
                            totrndval = dsTOTCN.Tables["APOS_CreditPrint"].Rows[0]["RoundValue"].ToString();
                            totamt = dsTOTCN.Tables["APOS_CreditPrint"].Rows[0]["Amount"].ToString();
                        }
                        else
                        {
                            totalcn = "0";
                            tottaxamt = "0.00";
                            totnontaxamt = "0.00";
                            totsgst = "0.00";
                            totcgst = "0.00";
                            totigst = "0.00";
                            totcess = "0.00";
                            totrndval = "0.00";
                            totamt = "0.00";
                        }

                        i = dtMONTH.NewRow();
                        // Takes the month name from the current culture, so monthno 4 shows that
                        // culture's name for April. The single-month branch instead shows the
                        // combo text.
                        i["Month"] = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(monthno);
                        i["Total CN"] = totalcn;
                        i["Tax. Amt."] = tottaxamt;
                        i["NonTax. Amt."] = totnontaxamt;
                        i["SGST"] = totsgst;
                        i["CGST"] = totcgst;
                        i["IGST"] = totigst;
                        i["CESS"] = totcess;
                        i["Round Off"] = totrndval;
                        i["Amount"] = totamt;

                        dtMONTH.Rows.Add(i);
                    }

                    // Separator row with every cell empty. PrintPage draws a dashed rule for any
                    // row whose Month cell is empty.
                    i = dtMONTH.NewRow();
                    i["Month"] = "";
                    i["Total CN"] = "";
                    i["Tax. Amt."] = "";
                    i["NonTax. Amt."] = "";
                    i["SGST"] = "";
                    i["CGST"] = "";
                    i["IGST"] = "";
                    i["CESS"] = "";
                    i["Round Off"] = "";
                    i["Amount"] = "";

                    dtMONTH.Rows.Add(i);
                    string query1;

                    // Uses the same filters as the monthly query but has no datePart condition.
                    // The Total row therefore covers the whole session for this POS, computed by
                    // the database rather than by adding the twelve rows above.
                    if (def.Equals("Y"))
                    {
                        query1 = "select Count(Bill_No) as TotalCN,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Taxable_Amt),0)),0) as TaxAmt,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),NonTax_Amt),0)),0) as NonTaxAmt,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),VT_Value),0)),0) as SGST,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),ST_Value),0)),0) as CGST,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),IGST),0)),0) as IGST,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Cess),0)),0) as CESS,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Round_Value),0)),0) as RoundValue,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Amount),0)),0) as Amount from APOS_CreditPrint where POS_Code=@POS_Code and Bill_Status<>'Cancelled' and Bill_Status<>'Finished' and Bill_Status<>'Refund' and Session=@Session and Firm=@Firm";
                    }
                    else
                    {
                        query1 = "select Count(Bill_No) as TotalCN,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Taxable_Amt),0)),0) as TaxAmt,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),NonTax_Amt),0)),0) as NonTaxAmt,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),VT_Value),0)),0) as SGST,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),ST_Value),0)),0) as CGST,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),IGST),0)),0) as IGST,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Cess),0)),0) as CESS,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Round_Value),0)),0) as RoundValue,ISNULL(SUM(ISNULL(convert(DECIMAL(18, 2),Amount),0)),0) as Amount from APOS_CreditPrint where DPOS=@POS_Code and Bill_Status<>'Cancelled' and Bill_Status<>'Finished' and Bill_Status<>'Refund' and Session=@Session and Firm=@Firm";
                    }
                    
                    da = new SqlDataAdapter(query1, con);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", cmbPOS.Text.Trim());
                    // No @Month parameter is added, because query1 has no such placeholder.
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dsTOTCN = new DataSet();
                    da.Fill(dsTOTCN, "APOS_CreditPrint");
                    if (dsTOTCN.Tables["APOS_CreditPrint"].Rows.Count > 0)
                    {
                        ftotalcn = dsTOTCN.Tables["APOS_CreditPrint"].Rows[0]["TotalCN"].ToString();
                        ftottaxamt = dsTOTCN.Tables["APOS_CreditPrint"].Rows[0]["TaxAmt"].ToString();
                        ftotnontaxamt = dsTOTCN.Tables["APOS_CreditPrint"].Rows[0]["NonTaxAmt"].ToString();
                        ftotsgst = dsTOTCN.Tables["APOS_CreditPrint"].Rows[0]["SGST"].ToString();
                        ftotcgst = dsTOTCN.Tables["APOS_CreditPrint"].Rows[0]["CGST"].ToString();
                        ftotigst = dsTOTCN.Tables["APOS_CreditPrint"].Rows[0]["IGST"].ToString();
                        ftotcess = dsTOTCN.Tables["APOS_CreditPrint"].Rows[0]["CESS"].ToString();
                        ftotrndval = dsTOTCN.Tables["APOS_CreditPrint"].Rows[0]["RoundValue"].ToString();
                        ftotamt = dsTOTCN.Tables["APOS_CreditPrint"].Rows[0]["Amount"].ToString();
                    }
                    else
                    {
                        ftotalcn = "0";
                        ftottaxamt = "0.00";
                        ftotnontaxamt = "0.00";
                        ftotsgst = "0.00";
                        ftotcgst = "0.00";
                        ftotigst = "0.00";
                        ftotcess = "0.00";
                        ftotrndval = "0.00";
                        ftotamt = "0.00";
                    }

                    // The Total row is added last, so the printout draws it in bold and the Excel
                    // export draws a thick border around it.
                    i = dtMONTH.NewRow();
                    i["Month"] = "Total";
                    i["Total CN"] = ftotalcn;
                    i["Tax. Amt."] = ftottaxamt;
                    i["NonTax. Amt."] = ftotnontaxamt;
                    i["SGST"] = ftotsgst;
                    i["CGST"] = ftotcgst;
                    i["IGST"] = ftotigst;
                    i["CESS"] = ftotcess;
                    i["Round Off"] = ftotrndval;
                    i["Amount"] = ftotamt;

                    dtMONTH.Rows.Add(i);

                    dgvMONTHLYCN.DataSource = dtMONTH;
                }
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "Error 376", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error 380", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally { con.Close(); }
        }

        /// <summary>
        /// Asks for confirmation first; choosing Cancel leaves the form open.
        /// </summary>
        private void btnCLOSE_Click(object sender, EventArgs e)
        {
            DialogResult result = MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);
            if (result == DialogResult.OK)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Toolbar close button with the same confirmation as btnCLOSE.
        /// </summary>
        private void toolStripClose_Click(object sender, EventArgs e)
        {
            DialogResult result = MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);
            if (result == DialogResult.OK)
            {
                this.Close();
            }
        }

        /// <summary>
        /// KeyPreview is true, so this handler sees keys before the focused control does. Enter is
        /// swallowed and moves focus to the next tab stop, wrapping after the last control, and
        /// Escape asks for the same confirmation as the close buttons.
        /// </summary>
        private void MonthlyCreditNote_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.SuppressKeyPress = true;
                SelectNextControl(ActiveControl, true, true, true, true);
            }

            if (e.KeyCode == Keys.Escape)
            {
                DialogResult result = MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);
                if (result == DialogResult.OK)
                {
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Marks every typed character as handled, so the POS can only be picked from the list and
        /// cmbPOS.Text stays a listed name.
        /// </summary>
        private void cmbPOS_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void cmbPOS_KeyDown(object sender, KeyEventArgs e)
        {
            // Delete raises no KeyPress, so it is blocked here instead.
            if (e.KeyCode == Keys.Delete)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Blocks typing, so the month text is always either a list item or empty.
        /// </summary>
        private void cmbMONTH_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Runs on every change of POS text, including the changes made in Load. It looks up
        /// PDEFAULT in AUTO_CDPOS by name and firm. With no match, such as an APOS_SaleInfo code
        /// absent from AUTO_CDPOS, def becomes "N" and the totals use the DPOS filter.
        /// </summary>
        private void cmbPOS_TextChanged(object sender, EventArgs e)
        {
            try
            {
                string query = "select PDEFAULT from AUTO_CDPOS where POSNAME=@POSNAME and Firm=@Firm";
                da = new SqlDataAdapter(query, con);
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
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally { con.Close(); }
        }

        /// <summary>
        /// Clears the selection after each bind, so no row looks highlighted.
        /// </summary>
        private void dgvMONTHLYCN_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            dgvMONTHLYCN.ClearSelection();
        }

        /// <summary>
        /// Opens Excel through COM interop and adds a workbook. It writes four title rows merged
        /// across A:J, rows 2 to 5, then the grid headers in row 8 and the grid rows from row 9,
        /// and finally makes Excel visible.
        /// </summary>
        private void btnEXPORTTOEXCEL_Click(object sender, EventArgs e)
        {
            try
            {
                // Before GET the grid has no rows, so nothing is exported.
                if (dgvMONTHLYCN.Rows.Count > 0)
                {
                    Microsoft.Office.Interop.Excel.Application excel = new Microsoft.Office.Interop.Excel.Application();

                    excel.Application.Workbooks.Add(Type.Missing);

                    // Columns A to J match the ten report columns.
                    excel.Range["A2", "J2"].Merge(Type.Missing);
                    excel.Range["A2", "J2"].Cells.HorizontalAlignment = Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignCenter;

                    excel.Range["A2", "J2"].Font.Name = "Calibri";
                    excel.Range["A2", "J2"].Font.Size = 18;
                    excel.Range["A2", "J2"].Font.Bold = true;
                    excel.Range["A2", "J2"].Font.Color = ColorTranslator.ToOle(System.Drawing.Color.Black);


                    excel.Range["A2", "J2"].Value = firm;

                    excel.Range["A3", "J3"].Merge(Type.Missing);
                    excel.Range["A3", "J3"].Cells.HorizontalAlignment = Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignCenter;

                    excel.Range["A3", "J3"].Font.Name = "Calibri";
                    excel.Range["A3", "J3"].Font.Size = 16;
                    excel.Range["A3", "J3"].Font.Bold = true;
                    excel.Range["A3", "J3"].Font.Color = ColorTranslator.ToOle(System.Drawing.Color.Blue);
                    excel.Range["A3", "J3"].Value = "CREDIT NOTE";

                    excel.Range["A4", "J4"].Merge(Type.Missing);
                    excel.Range["A4", "J4"].Cells.HorizontalAlignment = Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignCenter;

                    excel.Range["A4", "J4"].Font.Name = "Calibri";
                    excel.Range["A4", "J4"].Font.Size = 14;
                    excel.Range["A4", "J4"].Font.Bold = true;
                    excel.Range["A4", "J4"].Font.Color = ColorTranslator.ToOle(System.Drawing.Color.Crimson);
                    excel.Range["A4", "J4"].Value = gstinno;

                    excel.Range["A5", "J5"].Merge(Type.Missing);
                    excel.Range["A5", "J5"].Cells.HorizontalAlignment = Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignCenter;

                    excel.Range["A5", "J5"].Font.Name = "Calibri";
                    excel.Range["A5", "J5"].Font.Size = 14;
                    excel.Range["A5", "J5"].Font.Bold = true;
                    excel.Range["A5", "J5"].Font.Color = ColorTranslator.ToOle(System.Drawing.Color.Black);
                    // Uses the same title wording as the printout: with the chosen month in upper
                    // case, or with only the session when no month is chosen.
                    excel.Range["A5", "J5"].Value = string.IsNullOrEmpty(cmbMONTH.Text.Trim()) ? "CREDIT NOTE(MONTHLY) (FISCAL YEAR : " + session + ")" : "CREDIT NOTE(MONTHLY) OF " + cmbMONTH.Text.Trim().ToUpper() + " (FISCAL YEAR : " + session + ")";

                    // Idx starts at 1 because Excel cells are 1-based. The Month header stays
                    // left-aligned and the other headers are right-aligned.
                    for (int Idx = 1; Idx < dgvMONTHLYCN.Columns.Count + 1; Idx++)
                    {
                        if (Idx == 1)
                        {
                            excel.Range[excel.Cells[8, Idx], excel.Cells[8, Idx]].Font.Name = "Calibri";
                            excel.Range[excel.Cells[8, Idx], excel.Cells[8, Idx]].Font.Size = 12;
                            excel.Range[excel.Cells[8, Idx], excel.Cells[8, Idx]].Font.Bold = true;

                            excel.Cells[8, Idx] = dgvMONTHLYCN.Columns[Idx - 1].HeaderText;
                        }
                        else
                        {
                            excel.Range[excel.Cells[8, Idx], excel.Cells[8, Idx]].Cells.HorizontalAlignment = Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignRight;

                            excel.Range[excel.Cells[8, Idx], excel.Cells[8, Idx]].Font.Name = "Calibri";
                            excel.Range[excel.Cells[8, Idx], excel.Cells[8, Idx]].Font.Size = 12;
                            excel.Range[excel.Cells[8, Idx], excel.Cells[8, Idx]].Font.Bold = true;

                            excel.Cells[8, Idx] = dgvMONTHLYCN.Columns[Idx - 1].HeaderText;
                        }
                    }

                    // Grid row i goes to sheet row i + 9, just under the header row. In the
                    // full-year view, April is row 9, March row 20, the blank row 21 and Total row
                    // 22.
                    for (int i = 0; i < dgvMONTHLYCN.Rows.Count; i++)
                    {
                        if (i == dgvMONTHLYCN.Rows.Count - 1)
                        {
                            for (int j = 0; j < dgvMONTHLYCN.Columns.Count; j++)
                            {
                                // Grid columns 2 to 9 (Tax. Amt. through Amount) get the 0.00
                                // format. Month and Total CN are written as they are.
                                if (j == 2 || j == 3 || j == 4 || j == 5 || j == 6 || j == 7 || j == 8 || j == 9)
                                {
                                    excel.Range[excel.Cells[i + 9, j + 1], excel.Cells[i + 9, j + 1]].NumberFormat = "0.00";
                                    excel.Cells[i + 9, j + 1] = dgvMONTHLYCN.Rows[i].Cells[j].Value.ToString();
                                }
                                else
                                {
                                    excel.Cells[i + 9, j + 1] = dgvMONTHLYCN.Rows[i].Cells[j].Value.ToString();
                                }
                            }
                        }
                        else
                        {
                            for (int j = 0; j < dgvMONTHLYCN.Columns.Count; j++)
                            {
                                if (j == 2 || j == 3 || j == 4 || j == 5 || j == 6 || j == 7 || j == 8 || j == 9)
                                {
                                    excel.Range[excel.Cells[i + 9, j + 1], excel.Cells[i + 9, j + 1]].NumberFormat = "0.00";
                                    excel.Cells[i + 9, j + 1] = dgvMONTHLYCN.Rows[i].Cells[j].Value.ToString();
                                }
                                else
                                {
                                    excel.Cells[i + 9, j + 1] = dgvMONTHLYCN.Rows[i].Cells[j].Value.ToString();
                                }
                            }
                        }
                    }

                    // The last grid row sits at sheet row Rows.Count + 8: 14 rows put the Total
                    // row at 22, and one month's single row lands at 9. A thick border is drawn
                    // around A to J of that row.
                    excel.Range[excel.Cells[dgvMONTHLYCN.Rows.Count + 8, 1], excel.Cells[dgvMONTHLYCN.Rows.Count + 8, 10]].BorderAround(Microsoft.Office.Interop.Excel.XlLineStyle.xlContinuous, Microsoft.Office.Interop.Excel.XlBorderWeight.xlThick,
                        Microsoft.Office.Interop.Excel.XlColorIndex.xlColorIndexAutomatic, Microsoft.Office.Interop.Excel.XlColorIndex.xlColorIndexAutomatic);


                    excel.Columns.AutoFit();
                    excel.Visible = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// The preview uses printMCN, so it runs the same PrintPage handler and shares its
        /// counters.
        /// </summary>
        private void btnPRINTPREVIEW_Click(object sender, EventArgs e)
        {
            printPreviewMCN.ShowDialog();
        }

        /// <summary>
        /// Binds the dialog to printMCN; on OK, the document is printed under its DocumentName.
        /// </summary>
        private void btnPRINT_Click(object sender, EventArgs e)
        {
            try
            {
                PrintDialog printDialog1 = new PrintDialog();
                printDialog1.AllowSomePages = true;
                printDialog1.ShowHelp = true;
                printDialog1.Document = printMCN;

                DialogResult result = printDialog1.ShowDialog();

                if (result == DialogResult.OK)
                {
                    printMCN.DocumentName = "MONTHLY CREDIT NOTE";
                    printMCN.Print();
                }
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally { con.Close(); }
        }

        /// <summary>
        /// Called once per page. Each page repeats the header: firm, GSTIN, title, column headings
        /// at fixed x positions and two rules. It then draws up to 50 grid rows, starting at
        /// numberOfItemsPrintedSoFar, and each row moves down by the height of the first grid row.
        /// </summary>
        private void printMCN_PrintPage(object sender, PrintPageEventArgs e)
        {
            try
            {
                e.Graphics.DrawString(firm, new Font("Calibri", 14, FontStyle.Bold), Brushes.Black, 20, 50);
                e.Graphics.DrawString(gstinno, new Font("Calibri", 14, FontStyle.Bold), Brushes.DarkBlue, 20, 70);

                // Same title text as the Excel export.
                string sstr = string.IsNullOrEmpty(cmbMONTH.Text.Trim()) ? "CREDIT NOTE(MONTHLY) (FISCAL YEAR : " + session + ")" : "CREDIT NOTE(MONTHLY) OF " + cmbMONTH.Text.Trim().ToUpper() + " (FISCAL YEAR : " + session + ")";
                e.Graphics.DrawString(sstr, new Font("Calibri", 13, FontStyle.Bold), Brushes.Black, 20, 90);

                string aStr1 = "---------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------";
                e.Graphics.DrawString(aStr1, new Font("Tahoma", 9, FontStyle.Bold), Brushes.Black, 0, 130);

                string sstrMonth = "Month";
                e.Graphics.DrawString(sstrMonth, new Font("Tahoma", 9, FontStyle.Bold), Brushes.Black, 10, 155); //col-1

                string sstrTotalCn = "Total CN";
                e.Graphics.DrawString(sstrTotalCn, new Font("Tahoma", 9, FontStyle.Bold), Brushes.Black, 73, 155); //col-2

                string sstrTaxAmt = "Tax. Amt.";
                e.Graphics.DrawString(sstrTaxAmt, new Font("Tahoma", 9, FontStyle.Bold), Brushes.Black, 136, 155); //col-3

                string sstrNonTaxAmt = "NonTax. Amt.";
                e.Graphics.DrawString(sstrNonTaxAmt, new Font("Tahoma", 9, FontStyle.Bold), Brushes.Black, 238, 155); //col-4

                string sstrSgst = "SGST";
                e.Graphics.DrawString(sstrSgst, new Font("Tahoma", 9, FontStyle.Bold), Brushes.Black, 328, 155); //col-5

                string sstrCgst = "CGST";
                e.Graphics.DrawString(sstrCgst, new Font("Tahoma", 9, FontStyle.Bold), Brushes.Black, 418, 155); //col-6

                string sstrIgst = "IGST";
                e.Graphics.DrawString(sstrIgst, new Font("Tahoma", 9, FontStyle.Bold), Brushes.Black, 511, 155); //col-7

                string sstrCess = "CESS";
                e.Graphics.DrawString(sstrCess, new Font("Tahoma", 9, FontStyle.Bold), Brushes.Black, 604, 155); //col-8

                string sstrRoundOff = "Rnd. Off";
                e.Graphics.DrawString(sstrRoundOff, new Font("Tahoma", 9, FontStyle.Bold), Brushes.Black, 680, 155); //col-9

                string sstrAmount = "Amount";
                e.Graphics.DrawString(sstrAmount, new Font("Tahoma", 9, FontStyle.Bold), Brushes.Black, 740, 155); //col-10

                string aStr2 = "---------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------";
                e.Graphics.DrawString(aStr2, new Font("Tahoma", 9, FontStyle.Bold), Brushes.Black, 0, 180);

                // ypos grows before each row is drawn, so with 28-pixel rows the first row lands
                // at 218.
                int ypos = 190;
                for (int i = numberOfItemsPrintedSoFar; i < dgvMONTHLYCN.Rows.Count; ++i)
                {
                    numberOfItemsPerPage = numberOfItemsPerPage + 1;
                    // A 51st row ends the page without being counted, so the next page starts with
                    // that row.
                    if (numberOfItemsPerPage <= 50)
                    {
                        numberOfItemsPrintedSoFar = numberOfItemsPrintedSoFar + 1;
                        if (numberOfItemsPrintedSoFar <= dgvMONTHLYCN.Rows.Count)
                        {
                            ypos = ypos + dgvMONTHLYCN.Rows[0].Height;
                            // A row with an empty Month cell, the blank separator, prints as a
                            // dashed rule instead of values.
                            if (string.IsNullOrEmpty(dgvMONTHLYCN.Rows[i].Cells[0].FormattedValue.ToString()))
                            {
                                string bStr1 = "---------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------";
                                e.Graphics.DrawString(bStr1, new Font("Tahoma", 9, FontStyle.Bold), Brushes.Black, 0, ypos);
                            }
                            else
                            {
                                // Every row except the last is drawn in regular weight, and the
                                // last one in bold. Each cell's rectangle takes the width of
                                // column 0 and the height of row 0.
                                if (numberOfItemsPrintedSoFar < dgvMONTHLYCN.Rows.Count)
                                {
                                    // Each font passed here is also assigned to dgvMONTHLYCN.Font,
                                    // so printing changes the grid's on-screen font.
                                    e.Graphics.DrawString(dgvMONTHLYCN.Rows[i].Cells[0].FormattedValue.ToString(), dgvMONTHLYCN.Font = new Font("Tahoma", 8), Brushes.Black, new RectangleF(10, ypos, dgvMONTHLYCN.Columns[0].Width, dgvMONTHLYCN.Rows[0].Height));
                                    e.Graphics.DrawString(dgvMONTHLYCN.Rows[i].Cells[1].FormattedValue.ToString(), dgvMONTHLYCN.Font = new Font("Tahoma", 8), Brushes.Black, new RectangleF(73, ypos, dgvMONTHLYCN.Columns[0].Width, dgvMONTHLYCN.Rows[0].Height));
                                    e.Graphics.DrawString(dgvMONTHLYCN.Rows[i].Cells[2].FormattedValue.ToString(), dgvMONTHLYCN.Font = new Font("Tahoma", 8), Brushes.Black, new RectangleF(136, ypos, dgvMONTHLYCN.Columns[0].Width, dgvMONTHLYCN.Rows[0].Height));
                                    e.Graphics.DrawString(dgvMONTHLYCN.Rows[i].Cells[3].FormattedValue.ToString(), dgvMONTHLYCN.Font = new Font("Tahoma", 8), Brushes.Black, new RectangleF(238, ypos, dgvMONTHLYCN.Columns[0].Width, dgvMONTHLYCN.Rows[0].Height));
                                    e.Graphics.DrawString(dgvMONTHLYCN.Rows[i].Cells[4].FormattedValue.ToString(), dgvMONTHLYCN.Font = new Font("Tahoma", 8), Brushes.Black, new RectangleF(328, ypos, dgvMONTHLYCN.Columns[0].Width, dgvMONTHLYCN.Rows[0].Height));
                                    e.Graphics.DrawString(dgvMONTHLYCN.Rows[i].Cells[5].FormattedValue.ToString(), dgvMONTHLYCN.Font = new Font("Tahoma", 8), Brushes.Black, new RectangleF(418, ypos, dgvMONTHLYCN.Columns[0].Width, dgvMONTHLYCN.Rows[0].Height));
                                    e.Graphics.DrawString(dgvMONTHLYCN.Rows[i].Cells[6].FormattedValue.ToString(), dgvMONTHLYCN.Font = new Font("Tahoma", 8), Brushes.Black, new RectangleF(511, ypos, dgvMONTHLYCN.Columns[0].Width, dgvMONTHLYCN.Rows[0].Height));
                                    e.Graphics.DrawString(dgvMONTHLYCN.Rows[i].Cells[7].FormattedValue.ToString(), dgvMONTHLYCN.Font = new Font("Tahoma", 8), Brushes.Black, new RectangleF(604, ypos, dgvMONTHLYCN.Columns[0].Width, dgvMONTHLYCN.Rows[0].Height));
                                    e.Graphics.DrawString(dgvMONTHLYCN.Rows[i].Cells[8].FormattedValue.ToString(), dgvMONTHLYCN.Font = new Font("Tahoma", 8), Brushes.Black, new RectangleF(680, ypos, dgvMONTHLYCN.Columns[0].Width, dgvMONTHLYCN.Rows[0].Height));
                                    e.Graphics.DrawString(dgvMONTHLYCN.Rows[i].Cells[9].FormattedValue.ToString(), dgvMONTHLYCN.Font = new Font("Tahoma", 8), Brushes.Black, new RectangleF(740, ypos, dgvMONTHLYCN.Columns[0].Width, dgvMONTHLYCN.Rows[0].Height));
                                }
                                else
                                {
                                    e.Graphics.DrawString(dgvMONTHLYCN.Rows[i].Cells[0].FormattedValue.ToString(), dgvMONTHLYCN.Font = new Font("Tahoma", 8, FontStyle.Bold), Brushes.Black, new RectangleF(10, ypos, dgvMONTHLYCN.Columns[0].Width, dgvMONTHLYCN.Rows[0].Height));
                                    e.Graphics.DrawString(dgvMONTHLYCN.Rows[i].Cells[1].FormattedValue.ToString(), dgvMONTHLYCN.Font = new Font("Tahoma", 8, FontStyle.Bold), Brushes.Black, new RectangleF(73, ypos, dgvMONTHLYCN.Columns[0].Width, dgvMONTHLYCN.Rows[0].Height));
                                    e.Graphics.DrawString(dgvMONTHLYCN.Rows[i].Cells[2].FormattedValue.ToString(), dgvMONTHLYCN.Font = new Font("Tahoma", 8, FontStyle.Bold), Brushes.Black, new RectangleF(136, ypos, dgvMONTHLYCN.Columns[0].Width, dgvMONTHLYCN.Rows[0].Height));
                                    e.Graphics.DrawString(dgvMONTHLYCN.Rows[i].Cells[3].FormattedValue.ToString(), dgvMONTHLYCN.Font = new Font("Tahoma", 8, FontStyle.Bold), Brushes.Black, new RectangleF(238, ypos, dgvMONTHLYCN.Columns[0].Width, dgvMONTHLYCN.Rows[0].Height));
                                    e.Graphics.DrawString(dgvMONTHLYCN.Rows[i].Cells[4].FormattedValue.ToString(), dgvMONTHLYCN.Font = new Font("Tahoma", 8, FontStyle.Bold), Brushes.Black, new RectangleF(328, ypos, dgvMONTHLYCN.Columns[0].Width, dgvMONTHLYCN.Rows[0].Height));
                                    e.Graphics.DrawString(dgvMONTHLYCN.Rows[i].Cells[5].FormattedValue.ToString(), dgvMONTHLYCN.Font = new Font("Tahoma", 8, FontStyle.Bold), Brushes.Black, new RectangleF(418, ypos, dgvMONTHLYCN.Columns[0].Width, dgvMONTHLYCN.Rows[0].Height));
                                    e.Graphics.DrawString(dgvMONTHLYCN.Rows[i].Cells[6].FormattedValue.ToString(), dgvMONTHLYCN.Font = new Font("Tahoma", 8, FontStyle.Bold), Brushes.Black, new RectangleF(511, ypos, dgvMONTHLYCN.Columns[0].Width, dgvMONTHLYCN.Rows[0].Height));
                                    e.Graphics.DrawString(dgvMONTHLYCN.Rows[i].Cells[7].FormattedValue.ToString(), dgvMONTHLYCN.Font = new Font("Tahoma", 8, FontStyle.Bold), Brushes.Black, new RectangleF(604, ypos, dgvMONTHLYCN.Columns[0].Width, dgvMONTHLYCN.Rows[0].Height));
                                    e.Graphics.DrawString(dgvMONTHLYCN.Rows[i].Cells[8].FormattedValue.ToString(), dgvMONTHLYCN.Font = new Font("Tahoma", 8, FontStyle.Bold), Brushes.Black, new RectangleF(680, ypos, dgvMONTHLYCN.Columns[0].Width, dgvMONTHLYCN.Rows[0].Height));
                                    e.Graphics.DrawString(dgvMONTHLYCN.Rows[i].Cells[9].FormattedValue.ToString(), dgvMONTHLYCN.Font = new Font("Tahoma", 8, FontStyle.Bold), Brushes.Black, new RectangleF(740, ypos, dgvMONTHLYCN.Columns[0].Width, dgvMONTHLYCN.Rows[0].Height));
                                }
                            }
                        }
                        else
                        {
                            e.HasMorePages = false;
                        }
                    }
                    else
                    {
                        // Resetting the page counter and setting HasMorePages makes the print
                        // system call this handler again for the next page.
                        numberOfItemsPerPage = 0;
                        e.HasMorePages = true;
                        return;
                    }
                }

                // Closing rule, drawn 25 pixels below the last row.
                string aStr3 = "---------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------";
                e.Graphics.DrawString(aStr3, new Font("Tahoma", 9, FontStyle.Bold), Brushes.Black, 0, ypos + 25);

                // Both counters return to 0, so the next print or preview starts from the first
                // row.
                numberOfItemsPerPage = 0;
                numberOfItemsPrintedSoFar = 0;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Container for designer components; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Releases the designer components when disposing managed resources, then lets the base
        /// form clean up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: creates the controls and wires the event handlers, including the
        /// PrintPage handler on printMCN. It fills cmbMONTH in April-to-March order, turns on
        /// KeyPreview and hides every toolbar button except Close.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MonthlyCreditNote));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripClose = new System.Windows.Forms.ToolStripButton();
            this.toolStripNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripAlert = new System.Windows.Forms.ToolStripButton();
            this.toolStripPrint = new System.Windows.Forms.ToolStripButton();
            this.btnPRINTPREVIEW = new System.Windows.Forms.Button();
            this.btnEXPORTTOEXCEL = new System.Windows.Forms.Button();
            this.btnPRINT = new System.Windows.Forms.Button();
            this.btnCLOSE = new System.Windows.Forms.Button();
            this.btnGET = new System.Windows.Forms.Button();
            this.cmbMONTH = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbPOS = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.dgvMONTHLYCN = new System.Windows.Forms.DataGridView();
            this.printMCN = new System.Drawing.Printing.PrintDocument();
            this.printPreviewMCN = new System.Windows.Forms.PrintPreviewDialog();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMONTHLYCN)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripClose,
            this.toolStripNew,
            this.toolStripAlert,
            this.toolStripPrint});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(1080, 25);
            this.toolStrip1.TabIndex = 19;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripClose
            // 
            this.toolStripClose.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripClose.Image = global::POS.Properties.Resources.close_icon;
            this.toolStripClose.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripClose.Name = "toolStripClose";
            this.toolStripClose.Size = new System.Drawing.Size(23, 22);
            this.toolStripClose.Text = "toolStripButton1";
            this.toolStripClose.ToolTipText = "Close";
            this.toolStripClose.Click += new System.EventHandler(this.toolStripClose_Click);
            // 
            // toolStripNew
            // 
            this.toolStripNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripNew.Image = global::POS.Properties.Resources._new;
            this.toolStripNew.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripNew.Name = "toolStripNew";
            this.toolStripNew.Size = new System.Drawing.Size(23, 22);
            this.toolStripNew.Text = "toolStripButton2";
            this.toolStripNew.ToolTipText = "New";
            this.toolStripNew.Visible = false;
            // 
            // toolStripAlert
            // 
            this.toolStripAlert.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripAlert.Image = global::POS.Properties.Resources.alert;
            this.toolStripAlert.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripAlert.Name = "toolStripAlert";
            this.toolStripAlert.Size = new System.Drawing.Size(23, 22);
            this.toolStripAlert.Text = "toolStripButton3";
            this.toolStripAlert.ToolTipText = "Alert";
            this.toolStripAlert.Visible = false;
            // 
            // toolStripPrint
            // 
            this.toolStripPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripPrint.Image = global::POS.Properties.Resources.print;
            this.toolStripPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripPrint.Name = "toolStripPrint";
            this.toolStripPrint.Size = new System.Drawing.Size(23, 22);
            this.toolStripPrint.Text = "toolStripButton4";
            this.toolStripPrint.ToolTipText = "Print";
            this.toolStripPrint.Visible = false;
            // 
            // btnPRINTPREVIEW
            // 
            this.btnPRINTPREVIEW.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.btnPRINTPREVIEW.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnPRINTPREVIEW.Image = global::POS.Properties.Resources.view_icon;
            this.btnPRINTPREVIEW.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnPRINTPREVIEW.Location = new System.Drawing.Point(887, 44);
            this.btnPRINTPREVIEW.Name = "btnPRINTPREVIEW";
            this.btnPRINTPREVIEW.Size = new System.Drawing.Size(113, 45);
            this.btnPRINTPREVIEW.TabIndex = 6;
            this.btnPRINTPREVIEW.Text = "PRINT PRE&VIEW";
            this.btnPRINTPREVIEW.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnPRINTPREVIEW.UseVisualStyleBackColor = false;
            this.btnPRINTPREVIEW.Click += new System.EventHandler(this.btnPRINTPREVIEW_Click);
            // 
            // btnEXPORTTOEXCEL
            // 
            this.btnEXPORTTOEXCEL.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.btnEXPORTTOEXCEL.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnEXPORTTOEXCEL.Image = global::POS.Properties.Resources.excel_icon;
            this.btnEXPORTTOEXCEL.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnEXPORTTOEXCEL.Location = new System.Drawing.Point(741, 44);
            this.btnEXPORTTOEXCEL.Name = "btnEXPORTTOEXCEL";
            this.btnEXPORTTOEXCEL.Size = new System.Drawing.Size(147, 45);
            this.btnEXPORTTOEXCEL.TabIndex = 5;
            this.btnEXPORTTOEXCEL.Text = "&EXPORT TO EXCEL";
            this.btnEXPORTTOEXCEL.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnEXPORTTOEXCEL.UseVisualStyleBackColor = false;
            this.btnEXPORTTOEXCEL.Click += new System.EventHandler(this.btnEXPORTTOEXCEL_Click);
            // 
            // btnPRINT
            // 
            this.btnPRINT.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.btnPRINT.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnPRINT.Image = global::POS.Properties.Resources.print;
            this.btnPRINT.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnPRINT.Location = new System.Drawing.Point(999, 44);
            this.btnPRINT.Name = "btnPRINT";
            this.btnPRINT.Size = new System.Drawing.Size(80, 45);
            this.btnPRINT.TabIndex = 7;
            this.btnPRINT.Text = "&PRINT";
            this.btnPRINT.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnPRINT.UseVisualStyleBackColor = false;
            this.btnPRINT.Click += new System.EventHandler(this.btnPRINT_Click);
            // 
            // btnCLOSE
            // 
            this.btnCLOSE.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.btnCLOSE.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCLOSE.Image = global::POS.Properties.Resources.close_icon;
            this.btnCLOSE.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnCLOSE.Location = new System.Drawing.Point(524, 36);
            this.btnCLOSE.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnCLOSE.Name = "btnCLOSE";
            this.btnCLOSE.Size = new System.Drawing.Size(79, 43);
            this.btnCLOSE.TabIndex = 4;
            this.btnCLOSE.Text = "CLOSE";
            this.btnCLOSE.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnCLOSE.UseVisualStyleBackColor = false;
            this.btnCLOSE.Click += new System.EventHandler(this.btnCLOSE_Click);
            // 
            // btnGET
            // 
            this.btnGET.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.btnGET.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnGET.Image = global::POS.Properties.Resources.ok;
            this.btnGET.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnGET.Location = new System.Drawing.Point(446, 36);
            this.btnGET.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnGET.Name = "btnGET";
            this.btnGET.Size = new System.Drawing.Size(79, 43);
            this.btnGET.TabIndex = 3;
            this.btnGET.Text = "GET";
            this.btnGET.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnGET.UseVisualStyleBackColor = false;
            this.btnGET.Click += new System.EventHandler(this.btnGET_Click);
            // 
            // cmbMONTH
            // 
            this.cmbMONTH.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbMONTH.FormattingEnabled = true;
            this.cmbMONTH.Items.AddRange(new object[] {
            "April",
            "May",
            "June",
            "July",
            "August",
            "September",
            "October",
            "November",
            "December",
            "January",
            "February",
            "March"});
            this.cmbMONTH.Location = new System.Drawing.Point(269, 45);
            this.cmbMONTH.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.cmbMONTH.Name = "cmbMONTH";
            this.cmbMONTH.Size = new System.Drawing.Size(160, 27);
            this.cmbMONTH.TabIndex = 2;
            this.cmbMONTH.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbMONTH_KeyPress);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Cambria", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.Location = new System.Drawing.Point(197, 49);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(63, 19);
            this.label2.TabIndex = 31;
            this.label2.Text = "MONTH";
            // 
            // cmbPOS
            // 
            this.cmbPOS.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbPOS.FormattingEnabled = true;
            this.cmbPOS.Location = new System.Drawing.Point(91, 45);
            this.cmbPOS.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.cmbPOS.Name = "cmbPOS";
            this.cmbPOS.Size = new System.Drawing.Size(89, 27);
            this.cmbPOS.TabIndex = 1;
            this.cmbPOS.TextChanged += new System.EventHandler(this.cmbPOS_TextChanged);
            this.cmbPOS.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cmbPOS_KeyDown);
            this.cmbPOS.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbPOS_KeyPress);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Cambria", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(3, 49);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(79, 19);
            this.label1.TabIndex = 30;
            this.label1.Text = "POS CODE";
            // 
            // dgvMONTHLYCN
            // 
            this.dgvMONTHLYCN.AllowUserToAddRows = false;
            this.dgvMONTHLYCN.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Calibri", 12.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvMONTHLYCN.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvMONTHLYCN.BackgroundColor = System.Drawing.Color.Cornsilk;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.BlanchedAlmond;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvMONTHLYCN.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dgvMONTHLYCN.ColumnHeadersHeight = 40;
            this.dgvMONTHLYCN.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvMONTHLYCN.EnableHeadersVisualStyles = false;
            this.dgvMONTHLYCN.Location = new System.Drawing.Point(2, 90);
            this.dgvMONTHLYCN.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.dgvMONTHLYCN.Name = "dgvMONTHLYCN";
            this.dgvMONTHLYCN.RowHeadersWidth = 20;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Calibri", 12.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvMONTHLYCN.RowsDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvMONTHLYCN.RowTemplate.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dgvMONTHLYCN.RowTemplate.DefaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvMONTHLYCN.RowTemplate.Height = 28;
            this.dgvMONTHLYCN.Size = new System.Drawing.Size(1076, 447);
            this.dgvMONTHLYCN.TabIndex = 8;
            this.dgvMONTHLYCN.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dgvMONTHLYCN_DataBindingComplete);
            // 
            // printMCN
            // 
            this.printMCN.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printMCN_PrintPage);
            // 
            // printPreviewMCN
            // 
            this.printPreviewMCN.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.printPreviewMCN.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.printPreviewMCN.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.printPreviewMCN.ClientSize = new System.Drawing.Size(400, 300);
            this.printPreviewMCN.Document = this.printMCN;
            this.printPreviewMCN.Enabled = true;
            this.printPreviewMCN.Icon = ((System.Drawing.Icon)(resources.GetObject("printPreviewMCN.Icon")));
            this.printPreviewMCN.Name = "printPreviewMSR";
            this.printPreviewMCN.ShowIcon = false;
            this.printPreviewMCN.Visible = false;
            // 
            // MonthlyCreditNote
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FloralWhite;
            this.ClientSize = new System.Drawing.Size(1080, 541);
            this.Controls.Add(this.dgvMONTHLYCN);
            this.Controls.Add(this.btnPRINTPREVIEW);
            this.Controls.Add(this.btnEXPORTTOEXCEL);
            this.Controls.Add(this.btnPRINT);
            this.Controls.Add(this.btnCLOSE);
            this.Controls.Add(this.btnGET);
            this.Controls.Add(this.cmbMONTH);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cmbPOS);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.toolStrip1);
            this.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.Name = "MonthlyCreditNote";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Credit Note(Monthly)";
            this.Load += new System.EventHandler(this.MonthlyCreditNote_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MonthlyCreditNote_KeyDown);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMONTHLYCN)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripClose;
        private System.Windows.Forms.ToolStripButton toolStripNew;
        private System.Windows.Forms.ToolStripButton toolStripAlert;
        private System.Windows.Forms.ToolStripButton toolStripPrint;
        private System.Windows.Forms.Button btnPRINTPREVIEW;
        private System.Windows.Forms.Button btnEXPORTTOEXCEL;
        private System.Windows.Forms.Button btnPRINT;
        private System.Windows.Forms.Button btnCLOSE;
        private System.Windows.Forms.Button btnGET;
        /// <summary>
        /// An empty month selection makes GET build the full-year view.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbMONTH;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cmbPOS;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// User row adding is off, so Rows.Count equals the rows in dtMONTH. The export and print
        /// logic that treats the last row as the Total row relies on this.
        /// </summary>
        private System.Windows.Forms.DataGridView dgvMONTHLYCN;
        /// <summary>
        /// Shared by the preview dialog and btnPRINT; its PrintPage handler draws each page.
        /// </summary>
        private System.Drawing.Printing.PrintDocument printMCN;
        private System.Windows.Forms.PrintPreviewDialog printPreviewMCN;
    }
}
