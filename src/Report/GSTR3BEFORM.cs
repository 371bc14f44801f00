/*
 * Builds one of three GSTR3B summaries and shows it in the Crystal Reports viewer that fills the
 * form. The caller passes dates, report type, firm, session, POS code and a flag through DATA
 * before the form is shown, and Load reads them. Load looks up the firm's TIN, the report folder
 * and the POS location, then builds a report only when the flag is "Y" and the type is "OS", "IE"
 * or "OSIS". OS and IE add up rows into the Double fields and pass the totals as report
 * parameters, while OSIS binds the fetched detail rows as the report's data source. Any error
 * during Load is shown in a message box, and Escape closes the form after a confirmation.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
namespace POS.Report
{
    public partial class GSTR3BEFORM : Form
    {
        /// <summary>
        /// Connection built from dmac's connection string, used for the AUTO_Firm and
        /// APOS_ReportPath lookups; the constructor replaces this initial instance.
        /// </summary>
        SqlConnection mcon = new SqlConnection();
        SqlDataAdapter da;
        DataSet ds,dsRPTPATH;
        DataTable dt;
        DataMAccess dmac = new DataMAccess();
        DataLAccess dlac = new DataLAccess();
        /// <summary>
        /// Connection for the firm and session data (billing, credit, purchase, location); Load
        /// replaces it, and the finally block closes it.
        /// </summary>
        SqlConnection con = new SqlConnection();
        String frmdt, todt, type, firm, session, pcode, header;
        String def, defloc, TIN = "";
        string reportpath = "";
        /// <summary>
        /// Running totals for the OS report: names starting with b add up APOS_Billing rows, c add
        /// up APOS_Credit rows, and t hold billing minus credit.
        /// </summary>
        Double btaxamt, bsgst, bcgst, bigst, bcessamt, ctaxamt, csgst, ccgst, cigst, ccessamt, bnontax, cnontax, ttaxamt, tnontaxamt, tsgst, tcgst, tigst, tcessamt;
        /// <summary>
        /// Totals for the OS report's purchase section, added up from APOS_PENonTotal rows.
        /// </summary>
        Double psgst, pcgst, pigst, ptaxamt, pcess;
        /// <summary>
        /// Totals for the IE report: amounts from non-taxed purchases from composite suppliers,
        /// split by the supplier's StateType.
        /// </summary>
        Double interamt, intraamt;
        public GSTR3BEFORM()
        {
            // CreateConnection has to run before SqlCon is read, because mcon is built from that
            // connection's string. InitializeComponent then hooks up the Load and KeyDown
            // handlers.
            dmac.CreateConnection();
            mcon = new SqlConnection(dmac.SqlCon.ConnectionString);
            InitializeComponent();
        }
        /// <summary>
        /// Must be called before the form is shown, because Load reads only these fields. For OS
        /// and IE, frm and to must parse with Convert.ToDateTime. For OSIS they are passed as text
        /// to SQL Server. pdef must be "Y", or the viewer stays empty.
        /// </summary>
        public void DATA(String frm, String to, String tp, String ssn, String fm, String pos, String pdef)
        {
            this.frmdt = frm;
            this.todt = to;
            this.type = tp;
            this.firm = fm;
            this.session = ssn;
            this.pcode = pos;
            this.def = pdef;
        }
        private void GSTR3BEFORM_Load(object sender, EventArgs e)
        {
            try
            {
                // Picks the database for the given firm and session. Queries on session data go
                // through con, and the firm master and report-path tables go through mcon.
                dlac.CreateConnection(firm, session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);
                String sql1 = "select TIN_No from AUTO_Firm where Company_Name=@Firm";
                da = new SqlDataAdapter(sql1, mcon);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                 ds = new DataSet();
                da.Fill(ds, "AUTO_Firm");
                // If no firm row matches, TIN keeps its initial empty value.
                if (ds.Tables["AUTO_Firm"].Rows.Count > 0)
                {
                    TIN = ds.Tables["AUTO_Firm"].Rows[0]["TIN_No"].ToString();
                }
                String RPT = "select ReportPath from APOS_ReportPath";
                da = new SqlDataAdapter(RPT, mcon);
                dsRPTPATH = new DataSet();
                da.Fill(dsRPTPATH, "APOS_ReportPath");
                if (dsRPTPATH.Tables["APOS_ReportPath"].Rows.Count > 0)
                {
                    // A blank or missing ReportPath falls back to the built-in default folder. The
                    // path is joined to the .rpt file name with no separator, so a stored path
                    // must end with a backslash, for example "D:\Reports\" + "GSTR3BOS.rpt".
                    reportpath = string.IsNullOrEmpty(dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString()) ? @"C:\NORVENO\" : dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString();
                }
                else
                {
                    reportpath = @"C:\NORVENO\";
                }
                String sql2 = "select Location from APOS_LocationAssign where POS_Code=@POS_Code and Firm=@Firm";
                da = new SqlDataAdapter(sql2, con);
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                 da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_LocationAssign");
                // When several rows match, the first returned row decides the location. With no
                // match, purchase queries filter on "Store".
                if (ds.Tables["APOS_LocationAssign"].Rows.Count > 0)
                {
                    defloc = ds.Tables["APOS_LocationAssign"].Rows[0]["Location"].ToString();
                }
                else
                {
                    defloc = "Store";
                }
                // For any other flag value, no branch runs and the viewer shows nothing.
                if (def == "Y")
                {
                    if (type == "OS")
                    {
                        header = "SUMMARY FOR GSTR3B OUTWARD SUPPLIES FROM " + frmdt + " TO " + todt;
                        btaxamt = 0;
                        // Only rows with ITYPE 'N', not cancelled and settled as 'Bill' are
                        // counted. BETWEEN includes both the start and end dates.
                        String sql = "select Taxable_Amt from APOS_Billing where ITYPE='N' and POS_Code=@POS_Code and Bill_Status<>'Cancelled' and Sett_Type='Bill' and Date between @FRMDATE and @TODATE and Session=@Session and Firm=@Firm";
                        da = new SqlDataAdapter(sql, con);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                        da.SelectCommand.Parameters.AddWithValue("@FRMDATE", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        foreach (DataRow r in dt.AsEnumerable())
                        {
                            btaxamt = btaxamt + Convert.ToDouble(r["Taxable_Amt"].ToString());

                        }
                        bsgst = 0;
                        bcgst = 0;
                        bigst = 0;
                        bnontax = 0;
                        String sql12 = "select VT_Value,ST_Value,Tax_Code,Taxable_Amt,CessAmt,NonTax_Amt from APOS_Billing where ITYPE='N' and POS_Code=@POS_Code and Bill_Status<>'Cancelled' and Sett_Type='Bill' and Date between @FRMDATE and @TODATE and Session=@Session and Firm=@Firm";
                        da = new SqlDataAdapter(sql12, con);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                        da.SelectCommand.Parameters.AddWithValue("@FRMDATE", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        // Tax codes are compared exactly and are case-sensitive. A GST code adds
                        // VT_Value to bsgst and ST_Value to bcgst. For example, a GST18 row with 9
                        // and 9 adds 9 to each. An IGST code adds the row's Taxable_Amt to bigst.
                        // Every row adds its CessAmt whatever its code, and only "NT" rows add
                        // NonTax_Amt.
                        foreach (DataRow r in dt.AsEnumerable())
                        {
                            //////// sgst cgst and igst
                            if (r["Tax_Code"].ToString().Equals("GST5") || r["Tax_Code"].ToString().Equals("GST12") || r["Tax_Code"].ToString().Equals("GST18") || r["Tax_Code"].ToString().Equals("GST28") || r["Tax_Code"].ToString().Equals("GST40"))
                            {
                                bsgst = bsgst + Convert.ToDouble(r["VT_Value"].ToString());
                                bcgst = bcgst + Convert.ToDouble(r["ST_Value"].ToString());
                            }
                            if (r["Tax_Code"].ToString().Equals("IGST5") || r["Tax_Code"].ToString().Equals("IGST12") || r["Tax_Code"].ToString().Equals("IGST18") || r["Tax_Code"].ToString().Equals("IGST28") || r["Tax_Code"].ToString().Equals("IGST40"))
                            {
                                bigst = bigst + Convert.ToDouble(r["Taxable_Amt"].ToString());
                            }
                            ///////// cess amount
                            bcessamt = bcessamt + Convert.ToDouble(r["CessAmt"].ToString());
                            ///////// Non GST
                            if (r["Tax_Code"].ToString().Equals("NT"))
                            {
                                 bnontax = bnontax + Convert.ToDouble(r["NonTax_Amt"].ToString());
                            }

                        }
                        ctaxamt = 0;
                        // Credit rows use the same filter as billing except the Sett_Type
                        // condition, which this table is not filtered on.
                        String sql13 = "select Taxable_Amt from APOS_Credit where ITYPE='N' and POS_Code=@POS_Code and Bill_Status<>'Cancelled'  and Date between @FRMDATE and @TODATE and Session=@Session and Firm=@Firm";
                        da = new SqlDataAdapter(sql13, con);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                        da.SelectCommand.Parameters.AddWithValue("@FRMDATE", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        foreach (DataRow r in dt.AsEnumerable())
                        {
                            ctaxamt = ctaxamt + Convert.ToDouble(r["Taxable_Amt"].ToString());

                        }
                        csgst = 0;
                        ccgst = 0;
                        cigst = 0;
                        String sql11 = "select VT_Value,ST_Value,Tax_Code,Taxable_Amt,CessAmt,NonTax_Amt from APOS_Credit where ITYPE='N' and POS_Code=@POS_Code and Bill_Status<>'Cancelled' and Date between @FRMDATE and @TODATE and Session=@Session and Firm=@Firm";
                        da = new SqlDataAdapter(sql11, con);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                        da.SelectCommand.Parameters.AddWithValue("@FRMDATE", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        // Same split by tax code as the billing loop, adding into the c totals
                        // that are later subtracted from the billing totals.
                        foreach (DataRow r in dt.AsEnumerable())
                        {
                            //////// sgst cgst and igst
                            if (r["Tax_Code"].ToString().Equals("GST5") || r["Tax_Code"].ToString().Equals("GST12") || r["Tax_Code"].ToString().Equals("GST18") || r["Tax_Code"].ToString().Equals("GST28") || r["Tax_Code"].ToString().Equals("GST40"))
                            {
                                csgst = csgst + Convert.ToDouble(r["VT_Value"].ToString());
                                ccgst = ccgst + Convert.ToDouble(r["ST_Value"].ToString());
                            }
                            if (r["Tax_Code"].ToString().Equals("IGST5") || r["Tax_Code"].ToString().Equals("IGST12") || r["Tax_Code"].ToString().Equals("IGST18") || r["Tax_Code"].ToString().Equals("IGST28") || r["Tax_Code"].ToString().Equals("IGST40"))
                            {
                                cigst = cigst + Convert.ToDouble(r["Taxable_Amt"].ToString());
                            }
                            ///////// cess amount
                            ccessamt = ccessamt + Convert.ToDouble(r["CessAmt"].ToString());
                            ///////// Non GST
                            if (r["Tax_Code"].ToString().Equals("NT"))
                            {
                                cnontax = cnontax + Convert.ToDouble(r["NonTax_Amt"].ToString());
                            }

                        }
                        // Reset so that a repeated Load does not add to earlier purchase totals.
                        psgst = 0; pcgst = 0; pigst = 0; ptaxamt = 0;pcess = 0;
                        // Joins purchase totals to their entries on Location and Reference_No and
                        // filters by the entry date. Only TaxPayable='Y' rows at the POS location
                        // count. DISTINCT means two rows with the same selected values are counted
                        // once.
                        String sql10 = "select distinct APOS_PENonTotal.VT1,APOS_PENonTotal.VT4,APOS_PENonTotal.ST1,APOS_PENonTotal.VT12,APOS_PENonTotal.ST2,APOS_PENonTotal.VT5,APOS_PENonTotal.VT14,APOS_PENonTotal.ST14,APOS_PENonTotal.VT20,APOS_PENonTotal.ST20,APOS_PENonTotal.IGST5,APOS_PENonTotal.IGST12,APOS_PENonTotal.IGST18,APOS_PENonTotal.IGST28,APOS_PENonTotal.IGST40,APOS_PENonTotal.TaxableAmt,APOS_PENonTotal.CESS from APOS_PENonTotal INNER JOIN APOS_PurchaseNonEntry on APOS_PENonTotal.Location=APOS_PurchaseNonEntry.Location and APOS_PENonTotal.Reference_No=APOS_PurchaseNonEntry.Reference_No where APOS_PurchaseNonEntry.Date between @FRMDATE and @TODATE and APOS_PENonTotal.TaxPayable='Y' and  APOS_PENonTotal.Location=@Location and APOS_PENonTotal.Session=@Session and APOS_PENonTotal.Firm=@Firm";
                        da = new SqlDataAdapter(sql10, con);
                        da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                        da.SelectCommand.Parameters.AddWithValue("@FRMDATE", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        foreach (DataRow r in dt.AsEnumerable())
                        {
                            //////// sgst cgst and igst
                            if (Convert.ToDouble(r["VT1"].ToString()) == 0 && Convert.ToDouble(r["ST1"].ToString()) == 0 && Convert.ToDouble(r["ST2"].ToString()) == 0 && Convert.ToDouble(r["VT14"].ToString()) == 0 && Convert.ToDouble(r["VT20"].ToString()) == 0 && Convert.ToDouble(r["IGST5"].ToString()) == 0 && Convert.ToDouble(r["IGST12"].ToString()) == 0 && Convert.ToDouble(r["IGST18"].ToString()) == 0 && Convert.ToDouble(r["IGST28"].ToString()) == 0 && Convert.ToDouble(r["IGST40"].ToString()) == 0)
                            {
                                ptaxamt = ptaxamt + 0;
                            }
                            else
                            {
                                ptaxamt = ptaxamt + Convert.ToDouble(r["TaxableAmt"].ToString());
                            }
                            // psgst adds VT1, ST1, ST2, VT14 and VT20, while pcgst adds VT4, VT12,
                            // VT5, ST14 and ST20, and pigst adds the five IGST columns.
                            psgst = psgst + Convert.ToDouble(r["VT1"].ToString()) + Convert.ToDouble(r["ST1"].ToString()) + Convert.ToDouble(r["ST2"].ToString()) + Convert.ToDouble(r["VT14"].ToString()) + Convert.ToDouble(r["VT20"].ToString());
                            pcgst = pcgst + Convert.ToDouble(r["VT4"].ToString()) + Convert.ToDouble(r["VT12"].ToString()) + Convert.ToDouble(r["VT5"].ToString()) + Convert.ToDouble(r["ST14"].ToString()) + Convert.ToDouble(r["ST20"].ToString());
                            pigst = pigst + Convert.ToDouble(r["IGST5"].ToString()) + Convert.ToDouble(r["IGST12"].ToString()) + Convert.ToDouble(r["IGST18"].ToString()) + Convert.ToDouble(r["IGST28"].ToString()) + Convert.ToDouble(r["IGST40"].ToString());
                            pcess = pcess + Convert.ToDouble(r["CESS"].ToString());                              
                        }
                        // Net value is billing minus credit. For example, billing 1000 and credit
                        // 150 give 850. If credits exceed bills, the result can be negative.
                        ttaxamt = btaxamt - ctaxamt;
                        tnontaxamt = bnontax - cnontax;
                        tsgst = bsgst - csgst;
                        tcgst = bcgst - ccgst;
                        tigst = bigst - cigst;
                        tcessamt = bcessamt - ccessamt;
                        // Parameter names must match those defined in GSTR3BOS.rpt. Totals are
                        // passed as strings with the "0.00" format, so 850 becomes "850.00", and
                        // the current culture supplies the decimal separator.
                        ReportDocument cryRpt = new ReportDocument();
                        cryRpt.Load(reportpath + "GSTR3BOS.rpt");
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
                        crystalReportViewer1.ReportSource = cryRpt;
                    }
                    // A separate if rather than else; since type holds one value, at most one
                    // branch runs.
                    if (type == "IE")
                    {
                        interamt = 0; intraamt = 0;
                        header = "SUMMARY FOR GSTR3B INWARD EXEMPT FROM " + frmdt + " TO " + todt;
                        // Reads purchase entries at the POS location joined to their supplier,
                        // with no status or ITYPE filter.
                        String sql = "select APOS_PurchaseNonEntry.Amount,APOS_PurchaseNonEntry.Tax,APOS_Supplier_Master.StateType,APOS_Supplier_Master.RegType from APOS_PurchaseNonEntry Inner Join APOS_Supplier_Master on APOS_PurchaseNonEntry.Supplier_Code=APOS_Supplier_Master.Supplier_Code where APOS_PurchaseNonEntry.Date between @FRMDATE and @TODATE and APOS_PurchaseNonEntry.Location=@Location and APOS_PurchaseNonEntry.Session=@Session and APOS_PurchaseNonEntry.Firm=@Firm";
                        da = new SqlDataAdapter(sql, con);                        
                        da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                        da.SelectCommand.Parameters.AddWithValue("@FRMDATE", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        foreach (DataRow r in dt.AsEnumerable())
                        {
                            // A row counts only when Tax is "NT" and RegType is "COMPOSITE".
                            // StateType "INTER" or "INTRA" then picks the total, and rows with any
                            // other values are skipped.
                            if (r["Tax"].ToString().Equals("NT") && r["StateType"].ToString().Equals("INTER") && r["RegType"].ToString().Equals("COMPOSITE"))
                            {
                                interamt = interamt + Convert.ToDouble(r["Amount"].ToString());

                            }
                            if (r["Tax"].ToString().Equals("NT") && r["StateType"].ToString().Equals("INTRA") && r["RegType"].ToString().Equals("COMPOSITE"))
                            {
                                intraamt = intraamt + Convert.ToDouble(r["Amount"].ToString());

                            }

                        }
                        ReportDocument cryRpt = new ReportDocument();
                        cryRpt.Load(reportpath + "GSTR3BIE.rpt");        
                        // Unlike the OS branch, these totals are passed as Double values rather
                        // than formatted strings.
                        cryRpt.SetParameterValue("INTER", interamt);
                        cryRpt.SetParameterValue("INTRA", intraamt);
                        cryRpt.SetParameterValue("FIRM", firm);
                        cryRpt.SetParameterValue("HEADER", header);
                        crystalReportViewer1.ReportSource = cryRpt;
                    }
                    if(type=="OSIS")
                    {
                        header = "SUMMARY FOR GSTR3B OUTWARD SUPPLY INTER STATE FROM " + frmdt + " TO " + todt;
                        String sql14 = "SELECT APOS_Billing.Bill_No,APOS_Billing.POS_Code,APOS_Billing.Date,APOS_Billing.Item_Code,APOS_Billing.Item_Rate,APOS_Billing.MRP,APOS_BillPrint.VAT,APOS_Billing.SubTotal, APOS_Billing.Item_Description, APOS_Billing.Quantity, APOS_Billing.Rate, APOS_Billing.NetAmount,APOS_Billing.ST,APOS_Billing.VT,APOS_Billing.ST_Value,APOS_Billing.VT_Value,APOS_Billing.Discount_Percentage, APOS_Billing.Discount AS Expr1,APOS_Billing.VAT_Percentage, APOS_Billing.VAT AS Expr2,APOS_Billing.Tax_Code,APOS_BillPrint.SubTotal As Expr4,APOS_Billing.Taxable_Amt AS Expr6, APOS_Billing.NonTax_Amt,APOS_Billing.CessPer,APOS_Billing.CessAmt,APOS_BillPrint.Round_Value, APOS_BillPrint.Taxable_Amt,APOS_BillPrint.Discount,APOS_BillPrint.Sale_Person,APOS_BillPrint.Tender_Amt,APOS_BillPrint.Bal_Amt,APOS_BillPrint.Amount,APOS_BillPrint.Date As Expr3,APOS_BillPrint.Billing_Time,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Sett_BillAmt,APOS_Customer.Title,APOS_Customer.Cust_Name,APOS_Customer.Cust_Address,APOS_Customer.Cust_City,APOS_Customer.Cust_State,APOS_Customer.Cust_StateCode,APOS_Customer.Cust_Country,APOS_Customer.Cust_MobileNo,APOS_Customer.Cust_GRT,APOS_Customer.Cust_TINNO,APOS_BillPrint.Special_DiscAmt,APOS_BillPrint.PointAmt_Discount FROM APOS_Billing INNER JOIN APOS_BillPrint ON APOS_Billing.Bill_No = APOS_BillPrint.Bill_No and APOS_Billing.POS_Code=APOS_BillPrint.POS_Code and APOS_Billing.Session=APOS_BillPrint.Session and APOS_Billing.Firm=APOS_BillPrint.Firm Inner Join APOS_Customer on APOS_Billing.Cust_Code=APOS_Customer.Cust_Code ";
                        // Keeps only inter-state customers with a non-empty Cust_TINNO, and drops
                        // bills marked Cancelled, Refund or Finished.
                        sql14 = sql14 + " where APOS_Billing.ITYPE='N' and APOS_BillPrint.Firm=@Firm and APOS_BillPrint.Session=@Session and APOS_BillPrint.POS_Code=@POS_Code and APOS_BillPrint.Date between Convert(DateTime,@FRMDATE,103) and Convert(DateTime,@TODATE,103) and APOS_BillPrint.Bill_Status!='Cancelled' and APOS_BillPrint.Bill_Status!='Refund' and APOS_BillPrint.Bill_Status!='Finished' and APOS_BillPrint.Sett_Type='Bill' and APOS_Customer.Cust_StateType='INTER' and APOS_Customer.Cust_TINNO<>''";
                        da = new SqlDataAdapter(sql14, con);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                        // Dates go to SQL Server as text and are converted there with style 103,
                        // which is dd/mm/yyyy. Here frmdt and todt must be in that form, while OS
                        // and IE parse them on the client.
                        da.SelectCommand.Parameters.AddWithValue("@FRMDATE", frmdt);
                        da.SelectCommand.Parameters.AddWithValue("@TODATE", todt);
                        dt = new DataTable();
                        da.Fill(dt);
                        ReportDocument cryRpt = new ReportDocument();
                        cryRpt.Load(reportpath + "GSTR3BOSIS.rpt");
                        // The report reads fields from this table, so the column names, including
                        // aliases such as Expr1 and Expr6, must match the fields in
                        // GSTR3BOSIS.rpt.
                        cryRpt.SetDataSource(dt);
                        cryRpt.SetParameterValue("FIRM", firm);
                        cryRpt.SetParameterValue("HEADER", header);
                        crystalReportViewer1.ReportSource = cryRpt;
                    }
                }



            }
            catch (SqlException sqlEX)
            {
                // Caught before the general Exception because it is more specific. The form stays
                // open with an empty or partial viewer.
                MessageBox.Show(sqlEX.Message.ToString());
            }
            catch (Exception EX)
            {
                MessageBox.Show(EX.Message.ToString());
            }
            finally
            {
                // con is never opened here, since SqlDataAdapter.Fill opens a closed connection
                // and closes it again afterwards; Close covers the case where it is left open.
                con.Close();
            }

        }
        private void GSTR3BEFORM_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is set in the designer, so the form receives Escape even when the viewer
            // has focus.
            if (e.KeyCode == Keys.Escape)
            {
                // The form closes only when OK is chosen; Cancel leaves the report open.
                if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == System.Windows.Forms.DialogResult.OK)
                {
                    this.Close();
                }
            }
        }
    }
}
