/*
 * Builds GST summary reports in a Crystal Reports viewer from SQL Server data. A caller constructs
 * the form, passes the date range, report type, session, firm, POS code and flag through DATA, and
 * then shows it; the Load handler does all the work. Load reads setup rows through mcon and
 * billing, credit and purchase rows through con. It then either sums them into the shared double
 * fields and passes the totals as report parameters, or hands a whole result table to the report.
 * Pressing Escape asks before closing the form.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace POS.Report
{
    public partial class GSTR3BFORM : Form
    {
        /// <summary>
        /// Built in the constructor from the string that dmac produces; only the firm's TIN lookup
        /// and the report-folder lookup use it.
        /// </summary>
        SqlConnection mcon;
        /// <summary>
        /// Starts as an empty connection, so the finally block in Load can call Close even if
        /// building the firm/session connection fails; Load replaces it with one built from dlac's
        /// string.
        /// </summary>
        SqlConnection con = new SqlConnection();
        /// <summary>
        /// One adapter field is reused for every query in Load; each step assigns a new adapter
        /// before adding its parameters, so parameters never carry over from one query to the next.
        /// </summary>
        SqlDataAdapter da;
        DataSet ds, dsRPTPATH;
        DataTable dt;
        /// <summary>
        /// frmdt and todt are kept as text and parsed only where a query needs a date. reportpath
        /// is used as a bare prefix for report file names, so it must end with a separator.
        /// </summary>
        String frmdt, todt, type, firm, session, pcode, header, def, defloc, TIN="", reportpath="";
        /// <summary>
        /// Running totals for Load: b totals come from APOS_Billing rows, c totals from
        /// APOS_Credit, p totals from purchase totals, t totals are bill minus credit, and
        /// interamt/intraamt sum exempt purchases. Being fields, they keep their values between
        /// uses unless a branch sets them to zero first.
        /// </summary>
        Double btaxamt, bsgst, bcgst, bigst, bcessamt, ctaxamt, csgst, ccgst, cigst, ccessamt,bnontax,cnontax,ttaxamt,tnontaxamt, tsgst, tcgst, tigst, tcessamt, psgst, pcgst, pigst, ptaxamt, pcess, interamt, intraamt;
        DataMAccess dmac = new DataMAccess();
        DataLAccess dlac = new DataLAccess();
        public GSTR3BFORM()
        {
            
            // mcon copies its string from dmac.SqlCon, so this call has to come before the next
            // line; no query runs in the constructor.
            dmac.CreateConnection();
            mcon = new SqlConnection(dmac.SqlCon.ConnectionString);
            InitializeComponent();
        }
        /// <summary>
        /// Stores the report inputs and must be called before the form loads, since Load reads
        /// these fields without checking them. tp selects OS, IE or OSIS, and pdef must be Y for
        /// any report to be built. For OS and IE, frm and to must be text that Convert.ToDateTime
        /// can parse in the current culture.
        /// </summary>
        public void DATA(String frm, String to, String tp, String ssn, String fm, String pos, String pdef)
        {
            frmdt = frm;
            todt = to;
            type = tp;
            firm = fm;
            session = ssn;
            pcode = pos;
            def = pdef;
        }

        /// <summary>
        /// Runs when the form is first shown. It resolves the TIN, the report folder and the
        /// default location. Then, only when def is Y, it builds the one report that type selects;
        /// any other def or type leaves the viewer empty. Every exception is caught and shown in a
        /// message box, so a failed step leaves the form open without a report.
        /// </summary>
        private void GSTR3BFORM_Load(object sender, EventArgs e)
        {
            try
            {
                // Billing, credit, purchase and location queries run on this firm/session
                // connection, while the firm and report-path tables are read through mcon.
                dlac.CreateConnection(firm, session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);
                //TIN Details
                String sqlc = "select TIN_No from AUTO_Firm where Company_Name=@Firm";
                da = new SqlDataAdapter(sqlc, mcon);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                // Fill opens and closes a connection itself when it finds it closed, so neither
                // connection is opened explicitly anywhere in Load.
                da.Fill(ds, "AUTO_Firm");
                if (ds.Tables["AUTO_Firm"].Rows.Count > 0)
                {
                    // Only the first matching row is read; with no match TIN keeps its initial
                    // empty value.
                    TIN = ds.Tables["AUTO_Firm"].Rows[0]["TIN_No"].ToString();
                }
                
                //Report Path
                String sqlrptpath = "select ReportPath from APOS_ReportPath";
                da = new SqlDataAdapter(sqlrptpath, mcon);
                dsRPTPATH = new DataSet();
                da.Fill(dsRPTPATH, "APOS_ReportPath");
                if (dsRPTPATH.Tables["APOS_ReportPath"].Rows.Count > 0)
                {
                    // A missing row, a NULL and an empty path all fall back to the same fixed
                    // folder, because NULL reads back as an empty string through ToString. Only
                    // the first row of the table is consulted.
                    reportpath = String.IsNullOrEmpty(dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString()) ? @"C:\NORVENO\" : dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString();
                }
                else
                {
                    reportpath = @"C:\NORVENO\";
                } 
                //Default Location
                String sqldeflocation = "select Location from APOS_LocationAssign where POS_Code=@POS_Code and Firm=@Firm";
                da = new SqlDataAdapter(sqldeflocation, con);
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_LocationAssign");
                if (ds.Tables["APOS_LocationAssign"].Rows.Count > 0)
                {
                    // Both purchase queries filter on this location.
                    defloc = ds.Tables["APOS_LocationAssign"].Rows[0]["Location"].ToString();
                }
                else {
                    // Used when the POS has no location assignment for this firm.
                    defloc = "Store";
                }
                if (def == "Y")
                {
                    if (type == "OS")
                    {
                        header = "SUMMARY FOR GSTR3B OUTWARD SUPPLIES FROM " + frmdt + " TO " + todt;
                       
                        //Taxable Amt
                        btaxamt = 0;
                        // Sums taxable value over non-cancelled rows settled as Bill in the range.
                        // Every query in this branch excludes ITYPE N rows. BETWEEN includes both
                        // ends.
                        String txtotal = "select Taxable_Amt from APOS_Billing where ITYPE<>'N' and POS_Code=@POS_Code and Bill_Status<>'Cancelled' and Sett_Type='Bill' and Date between @FRMDATE and @TODATE and Session=@Session and Firm=@Firm";
                        da = new SqlDataAdapter(txtotal, con);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                        da.SelectCommand.Parameters.AddWithValue("@FRMDATE", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        foreach (DataRow dr in dt.AsEnumerable())
                        {
                            btaxamt = btaxamt + Convert.ToDouble(dr["Taxable_Amt"].ToString());
                        }
                        //SGST,CGST,IGST,Non taxable amt
                        bsgst = 0;
                        bcgst = 0;
                        bigst = 0;
                        bnontax = 0;
                        // Reads the same bill rows again, now with the tax columns. The filters
                        // match the previous query, so both loops see the same set of rows.
                        String bsqlstr = "select VT_Value,ST_Value,Tax_Code,Taxable_Amt,CessAmt,NonTax_Amt from APOS_Billing where ITYPE<>'N' and POS_Code=@POS_Code and Bill_Status<>'Cancelled' and Sett_Type='Bill' and Date between @FRMDATE and @TODATE and Session=@Session and Firm=@Firm";
                        da = new SqlDataAdapter(bsqlstr, con);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                        da.SelectCommand.Parameters.AddWithValue("@FRMDATE", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        foreach (DataRow dr in dt.AsEnumerable())
                        {
                            // Intra-state codes: VT_Value adds to bsgst and ST_Value to bcgst. The
                            // comparisons are exact and case-sensitive, so a code such as gst5
                            // matches neither list and contributes only its cess.
                            if (dr["Tax_Code"].ToString().Equals("GST5") || dr["Tax_Code"].ToString().Equals("GST12") || dr["Tax_Code"].ToString().Equals("GST18") || dr["Tax_Code"].ToString().Equals("GST28") || dr["Tax_Code"].ToString().Equals("GST40"))
                            {
                                bsgst = bsgst + Convert.ToDouble(dr["VT_Value"].ToString());
                                bcgst = bcgst + Convert.ToDouble(dr["ST_Value"].ToString());
                            }
                            if (dr["Tax_Code"].ToString().Equals("IGST5") || dr["Tax_Code"].ToString().Equals("IGST12") || dr["Tax_Code"].ToString().Equals("IGST18") || dr["Tax_Code"].ToString().Equals("IGST28") || dr["Tax_Code"].ToString().Equals("IGST40"))
                            {
                                // For inter-state codes the row's Taxable_Amt is the value added
                                // to bigst.
                                bigst = bigst + Convert.ToDouble(dr["Taxable_Amt"].ToString());
                            }

                            // Cess is summed for every row whatever its tax code. bcessamt is not
                            // set to zero in this branch, so it starts from the field's current
                            // value, which is zero on a fresh form.
                            bcessamt = bcessamt + Convert.ToDouble(dr["CessAmt"].ToString());
                            
                            // Only rows coded exactly NT add to the non-taxable total.
                            if (dr["Tax_Code"].ToString().Equals("NT"))
                            {
                                bnontax = bnontax + Convert.ToDouble(dr["NonTax_Amt"].ToString());
                            }
                        }

                        ctaxamt = 0;
                        // Credit rows use the same filters as bills, except that the settlement
                        // type is not tested.
                        String ctotal = "select Taxable_Amt from APOS_Credit where ITYPE<>'N' and POS_Code=@POS_Code and Bill_Status<>'Cancelled'  and Date between @FRMDATE and @TODATE and Session=@Session and Firm=@Firm";
                        da = new SqlDataAdapter(ctotal, con);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                        da.SelectCommand.Parameters.AddWithValue("@FRMDATE", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        foreach (DataRow dr in dt.AsEnumerable())
                        {
                            ctaxamt = ctaxamt + Convert.ToDouble(dr["Taxable_Amt"].ToString());
                        }

                        //SGST,CGST,IGST,Non taxable amt
                        csgst = 0;
                        ccgst = 0;
                        cigst = 0;
                        String csqlstr = "select VT_Value,ST_Value,Tax_Code,Taxable_Amt,CessAmt,NonTax_Amt from APOS_Credit where ITYPE<>'N' and POS_Code=@POS_Code and Bill_Status<>'Cancelled' and Date between @FRMDATE and @TODATE and Session=@Session and Firm=@Firm";
                        da = new SqlDataAdapter(csqlstr, con);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                        da.SelectCommand.Parameters.AddWithValue("@FRMDATE", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        // Mirrors the bill loop so each c total lines up with its b counterpart
                        // for the subtraction below. ccessamt and cnontax are not set to zero here
                        // and start from their current field values.
                        foreach (DataRow dr in dt.AsEnumerable())
                        {
                            if (dr["Tax_Code"].ToString().Equals("GST5") || dr["Tax_Code"].ToString().Equals("GST12") || dr["Tax_Code"].ToString().Equals("GST18") || dr["Tax_Code"].ToString().Equals("GST28") || dr["Tax_Code"].ToString().Equals("GST40"))
                            {
                                csgst = csgst + Convert.ToDouble(dr["VT_Value"].ToString());
                                ccgst = ccgst + Convert.ToDouble(dr["ST_Value"].ToString());
                            }
                            if (dr["Tax_Code"].ToString().Equals("IGST5") || dr["Tax_Code"].ToString().Equals("IGST12") || dr["Tax_Code"].ToString().Equals("IGST18") || dr["Tax_Code"].ToString().Equals("IGST28") || dr["Tax_Code"].ToString().Equals("IGST40"))
                            {
                                cigst = cigst + Convert.ToDouble(dr["Taxable_Amt"].ToString());
                            }
                            ccessamt = ccessamt + Convert.ToDouble(dr["CessAmt"].ToString());
                            if (dr["Tax_Code"].ToString().Equals("NT"))
                            {
                                cnontax = cnontax + Convert.ToDouble(dr["NonTax_Amt"].ToString());
                            }
                        }
                        //Purchase amount
                        psgst = 0;
                        pcgst = 0;
                        pigst = 0;
                        ptaxamt = 0;
                        pcess = 0;
                        // Joins purchase totals to purchase entries on location and reference
                        // number so the entry date can be filtered. The join can give one row per
                        // matching entry row, and distinct keeps each different combination of the
                        // selected columns only once. Only totals marked TaxPayable Y at the
                        // default location are read.
                        String psqlstr = "select distinct APOS_PETotal.VT1,APOS_PETotal.VT4,APOS_PETotal.ST1,APOS_PETotal.VT12,APOS_PETotal.ST2,APOS_PETotal.VT5,APOS_PETotal.VT14,APOS_PETotal.ST14,APOS_PETotal.VT20,APOS_PETotal.ST20,APOS_PETotal.IGST5,APOS_PETotal.IGST12,APOS_PETotal.IGST18,APOS_PETotal.IGST28,APOS_PETotal.IGST40,APOS_PETotal.TaxableAmt,APOS_PETotal.CESS from APOS_PETotal INNER JOIN APOS_PurchaseEntry on APOS_PETotal.Location=APOS_PurchaseEntry.Location and APOS_PETotal.Reference_No=APOS_PurchaseEntry.Reference_No where APOS_PurchaseEntry.Date between @FRMDATE and @TODATE and APOS_PETotal.TaxPayable='Y' and  APOS_PETotal.Location=@Location and APOS_PETotal.Session=@Session and APOS_PETotal.Firm=@Firm";
                        da = new SqlDataAdapter(psqlstr, con);
                        da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                        da.SelectCommand.Parameters.AddWithValue("@FRMDATE", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        foreach (DataRow dr in dt.AsEnumerable())
                        {
                            // A row's taxable value counts only when at least one of these ten
                            // columns is nonzero. For example, a row with TaxableAmt 1000 and
                            // IGST18 180 adds 1000, while a row whose ten listed columns are all 0
                            // adds nothing.
                            if (Convert.ToDouble(dr["VT1"].ToString()) == 0 && Convert.ToDouble(dr["ST1"].ToString()) == 0 && Convert.ToDouble(dr["ST2"].ToString()) == 0 && Convert.ToDouble(dr["VT14"].ToString()) == 0 && Convert.ToDouble(dr["VT20"].ToString()) == 0 && Convert.ToDouble(dr["IGST5"].ToString()) == 0 && Convert.ToDouble(dr["IGST12"].ToString()) == 0 && Convert.ToDouble(dr["IGST18"].ToString()) == 0 && Convert.ToDouble(dr["IGST28"].ToString()) == 0 && Convert.ToDouble(dr["IGST40"].ToString()) == 0)
                            {
                                ptaxamt = ptaxamt + 0;
                            }
                            else
                            {
                                ptaxamt = ptaxamt + Convert.ToDouble(dr["TaxableAmt"].ToString());
                            }
                            // Whichever branch ran above, every row's tax columns are added: these
                            // five go to psgst, the next five to pcgst and the five IGST columns
                            // to pigst.
                            psgst = psgst + Convert.ToDouble(dr["VT1"].ToString()) + Convert.ToDouble(dr["ST1"].ToString()) + Convert.ToDouble(dr["ST2"].ToString()) + Convert.ToDouble(dr["VT14"].ToString()) + Convert.ToDouble(dr["VT20"].ToString());
                            pcgst = pcgst + Convert.ToDouble(dr["VT4"].ToString()) + Convert.ToDouble(dr["VT12"].ToString()) + Convert.ToDouble(dr["VT5"].ToString()) + Convert.ToDouble(dr["ST14"].ToString()) + Convert.ToDouble(dr["ST20"].ToString());
                            pigst = pigst + Convert.ToDouble(dr["IGST5"].ToString()) + Convert.ToDouble(dr["IGST12"].ToString()) + Convert.ToDouble(dr["IGST18"].ToString()) + Convert.ToDouble(dr["IGST28"].ToString()) + Convert.ToDouble(dr["IGST40"].ToString());
                            pcess = pcess + Convert.ToDouble(dr["CESS"].ToString());
                        }
                        // Net outward figures are bills minus credits. For example, a bill total
                        // of 1000 and a credit total of 200 give ttaxamt 800; a credit total
                        // larger than the bill total gives a negative value.
                        ttaxamt = btaxamt - ctaxamt;
                        tnontaxamt = bnontax - cnontax;
                        tsgst = bsgst - csgst;
                        tcgst = bcgst - ccgst;
                        tigst = bigst - cigst;
                        tcessamt = bcessamt - ccessamt;
                        CrystalDecisions.CrystalReports.Engine.ReportDocument cryRpt = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                        // No separator is added here, so the stored folder needs a trailing
                        // backslash, as the fallback folder has.
                        cryRpt.Load(reportpath + @"GSTR3BOS.rpt");
                        // Amounts are passed as text fixed at two decimals, so 1234.5 becomes
                        // 1234.50 using the current culture's decimal sign. Rounding happens only
                        // here, after all the summing in double.
                        cryRpt.SetParameterValue("TTAXAMT", ttaxamt.ToString("0.00"));
                        cryRpt.SetParameterValue("TNONTAXAMT", tnontaxamt.ToString("0.00"));
                        cryRpt.SetParameterValue("TSGST", tsgst.ToString("0.00"));
                        cryRpt.SetParameterValue("TCGST", tcgst.ToString("0.00"));
                        cryRpt.SetParameterValue("TIGST", tigst.ToString("0.00"));
                        cryRpt.SetParameterValue("TCESS", tcessamt.ToString("0.00"));
                        cryRpt.SetParameterValue("PTAXAMT", ptaxamt.ToString("0.00"));
                        cryRpt.SetParameterValue("PSGST", psgst.ToString("0.00"));
                        cryRpt.SetParameterValue("PCGST", pcgst.ToString("0.00"));
                        cryRpt.SetParameterValue("PIGST", pigst.ToString("0.00"));
                        cryRpt.SetParameterValue("PCESS", pcess.ToString("0.00"));
                        cryRpt.SetParameterValue("FIRM", firm);
                        cryRpt.SetParameterValue("HEADER", header);
                        // Setting the source makes the viewer render the report with the
                        // parameters set above.
                        crystalReportViewer1.ReportSource = cryRpt;
                    }
                   
                    if (type == "IE")
                    {
                        interamt = 0;
                        intraamt = 0;
                        // IE reads purchase entries rather than sales and needs no credit offset.
                        header = "SUMMARY FOR GSTR3B INWARD EXEMPT FROM " + frmdt + " TO " + todt;
                        // Reads every purchase entry in the range at the default location,
                        // together with its supplier's state type and registration type. There is
                        // no tax filter in SQL; the loop picks out the exempt rows.
                        String psqlstr = "select APOS_PurchaseEntry.Amount,APOS_PurchaseEntry.Tax,APOS_Supplier_Master.StateType,APOS_Supplier_Master.RegType from APOS_PurchaseEntry Inner Join APOS_Supplier_Master on APOS_PurchaseEntry.Supplier_Code=APOS_Supplier_Master.Supplier_Code where APOS_PurchaseEntry.Date between @FRMDATE and @TODATE and APOS_PurchaseEntry.Location=@Location and APOS_PurchaseEntry.Session=@Session and APOS_PurchaseEntry.Firm=@Firm";
                        da = new SqlDataAdapter(psqlstr, con);
                        da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                        da.SelectCommand.Parameters.AddWithValue("@FRMDATE", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        foreach (DataRow dr in dt.AsEnumerable())
                        {
                            // A row counts only when its Tax is NT and its supplier's RegType is
                            // COMPOSITE. StateType INTER adds to interamt, INTRA adds to intraamt,
                            // and any other state type is ignored. The two conditions exclude each
                            // other, so no row adds to both totals.
                            if (dr["Tax"].ToString().Equals("NT") && dr["StateType"].ToString().Equals("INTER") && dr["RegType"].ToString().Equals("COMPOSITE"))
                            {
                                interamt = interamt + Convert.ToDouble(dr["Amount"].ToString());
                            }
                            if (dr["Tax"].ToString().Equals("NT") && dr["StateType"].ToString().Equals("INTRA") && dr["RegType"].ToString().Equals("COMPOSITE"))
                            {
                                intraamt = intraamt + Convert.ToDouble(dr["Amount"].ToString());
                            }
                        }
                        CrystalDecisions.CrystalReports.Engine.ReportDocument cryRpt = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                        cryRpt.Load(reportpath + @"GSTR3BIE.rpt");
                        // Unlike the OS report, these are passed as raw doubles, not two-decimal
                        // strings.
                        cryRpt.SetParameterValue("INTER", interamt);
                        cryRpt.SetParameterValue("INTRA", intraamt);
                        cryRpt.SetParameterValue("FIRM", firm);
                        cryRpt.SetParameterValue("HEADER", header);
                        crystalReportViewer1.ReportSource = cryRpt;
                    }
                    if (type == "OSIS")
                    {
                        header = "SUMMARY FOR GSTR3B OUTWARD SUPPLY INTER STATE FROM " + frmdt + " TO " + todt;
                        // Returns line-level bill detail joined to the printed bill and the
                        // customer. It keeps only rows settled as Bill whose customer is INTER
                        // with a non-empty TINNO, and whose status is not Cancelled, Refund or
                        // Finished. The inner join also drops bills whose customer code has no
                        // match.
                        String isstr = "SELECT APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.Quantity, APOS_Billing.Rate, " +
                                       "APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_Billing.Discount_Percentage, " +
                                       "APOS_Billing.Discount AS Expr1,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_BillPrint.SubTotal " +
                                       "As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.Round_Value, " +
                                       "APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt," +
                                       "APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt," +
                                       "APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode," +
                                       "APOS_Customer.Cust_Country,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_GRT,APOS_Customer.Cust_TINNO,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount FROM APOS_Billing " +
                                       "INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm " +
                                       "Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code  where APOS_Billing.ITYPE<>'N' and APOS_BillPrint.Firm=@Firm and " +
                                       "APOS_BillPrint.Session=@Session and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Date between Convert(DateTime,@FRMDATE,103) and Convert(DateTime,@TODATE,103) and APOS_BillPrint.Bill_Status!='Cancelled' and APOS_BillPrint.Bill_Status!='Refund' and APOS_BillPrint.Bill_Status!='Finished' and APOS_BillPrint.Sett_Type='Bill' and APOS_Customer.Cust_StateType='INTER' and APOS_Customer.Cust_TINNO<>''";
                        da = new SqlDataAdapter(isstr, con);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        // Null inputs are sent as DBNull. The date text goes in as a string and
                        // SQL Server converts it with style 103, day/month/year, so this report
                        // does not depend on the client culture.
                        da.SelectCommand.Parameters.AddWithValue("@Session", (object)session ?? DBNull.Value);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", (object)pcode ?? DBNull.Value);
                        da.SelectCommand.Parameters.AddWithValue("@FRMDATE", (object)frmdt ?? DBNull.Value);
                        da.SelectCommand.Parameters.AddWithValue("@TODATE", (object)todt ?? DBNull.Value);
                        dt = new DataTable();
                        da.Fill(dt);
                        CrystalDecisions.CrystalReports.Engine.ReportDocument cryRpt = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                        cryRpt.Load(reportpath + @"GSTR3BOSIS.rpt");
                        // Here the fetched rows themselves become the report's data, and only FIRM
                        // and HEADER are set as parameters.
                        cryRpt.SetDataSource(dt);
                        cryRpt.SetParameterValue("FIRM", firm);
                        cryRpt.SetParameterValue("HEADER", header);
                        crystalReportViewer1.ReportSource = cryRpt;
                    }
                }
                
            }
            catch (SqlException se)
            {
                // Only the message text is shown; the form stays open with whatever report source
                // was set before the error.
                MessageBox.Show(se.Message.ToString());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
            }
            finally
            {
                // Close does nothing on a connection that is already closed, and con cannot be
                // null here because of its field initializer.
                con.Close();
            }

        }

        /// <summary>
        /// Because the form has KeyPreview set, Escape reaches this handler even when the viewer
        /// has focus. The form closes only when the user confirms with OK.
        /// </summary>
        private void GSTR3BFORM_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode.Equals(Keys.Escape))
            {
                if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
                {
                    Close();
                }                
            }
           
        }
    }
     
}
