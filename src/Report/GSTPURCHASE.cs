/*
 * Shows GST purchase summaries in a Crystal Reports viewer for one location, firm, session and
 * date range. The caller constructs the form, which prepares the master connection. It then passes
 * the filters through DATA before showing the form, because the Load handler reads those fields.
 * On load, the handler uses the master connection to find the folder that holds the .rpt files and
 * the firm's TIN. It then opens the firm and session database and, depending on the report type,
 * runs one query, binds the resulting table and two parameters to a report file, and hands that
 * report to the viewer. Escape asks for confirmation and closes the form.
 */
namespace POS.Report
{
    using CrystalDecisions.Shared;
    using CrystalDecisions.Windows.Forms;
    using POS;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Data.SqlClient;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Report window with a single docked viewer. Its state lives in fields set by DATA and by the
    /// Load handler, so one instance shows one report.
    /// </summary>
    public class GSTPURCHASE : Form
    {
        /// <summary>
        /// Connection to the firm and session database. The Load handler replaces it with one built
        /// from DataLAccess and closes it in its finally block.
        /// </summary>
        private SqlConnection con = new SqlConnection();
        private IContainer components;
        private SqlDataAdapter da;
        /// <summary>
        /// Supplies the per-firm, per-session connection string once CreateConnection(firm,
        /// session) has run in the Load handler.
        /// </summary>
        private DataLAccess dlac = new DataLAccess();
        /// <summary>
        /// Supplies the master connection string; its CreateConnection runs in the constructor.
        /// </summary>
        private DataMAccess dmac = new DataMAccess();
        private DataSet ds;
        private DataSet dsRPTPATH;
        private DataTable dt;
        private string def;
        private CrystalReportViewer crystalReportViewer1;
        /// <summary>
        /// Start of the date range, kept as text. The purchase queries convert it on the server
        /// with style 103 (day/month/year), while the CDNR branch parses it on the client with
        /// Convert.ToDateTime.
        /// </summary>
        private string frmdt;
        private string header;
        /// <summary>
        /// Master database connection, used only for the report path and firm lookups.
        /// </summary>
        private SqlConnection mcon;
        private string pcode;
        /// <summary>
        /// Folder prefix for .rpt files. File names are appended directly, so a stored path needs a
        /// trailing separator.
        /// </summary>
        private string reportpath = "";
        private string session;
        private string TIN = "";
        private string todt;
        /// <summary>
        /// Selects the report: B2B, B2BUR, CDNR or HSN. Any other value leaves the viewer empty.
        /// </summary>
        private string type;
        private string firm;

        /// <summary>
        /// Builds the master connection before the controls, so mcon already exists when Load
        /// fires.
        /// </summary>
        public GSTPURCHASE()
        {
            this.dmac.CreateConnection();
            this.mcon = new SqlConnection(this.dmac.SqlCon.ConnectionString);
            this.InitializeComponent();
        }

        /// <summary>
        /// Stores the filters that the Load handler uses, so it must be called before the form is
        /// shown. In order, the arguments are start date, end date, report type, session, firm,
        /// location code and a value kept in def. Nothing is checked here. The purchase branches
        /// send a null location, date or session as DBNull, and comparisons with NULL match no
        /// rows.
        /// </summary>
        public void DATA(string frm, string to, string tp, string ssn, string fm, string pos, string pdef)
        {
            this.frmdt = frm;
            this.todt = to;
            this.type = tp;
            this.firm = fm;
            this.session = ssn;
            this.pcode = pos;
            this.def = pdef;
        }

        /// <summary>
        /// Disposes the designer container when one exists, then lets the base form dispose its
        /// controls, the viewer included.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// KeyPreview is set in InitializeComponent, so Escape reaches this handler even while the
        /// viewer has focus. Close runs only after the user answers OK.
        /// </summary>
        private void GSTPURCHASE_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
                {
                    base.Close();
                }
            }
        }

        /// <summary>
        /// Runs every lookup and query synchronously on the UI thread. Any SqlException or other
        /// exception is shown in a message box, and the form stays open with whatever the viewer
        /// already holds. The finally block closes the firm connection whether or not a branch ran.
        /// </summary>
        private void GSTPURCHASE_Load(object sender, EventArgs e)
        {
            try
            {
                // Must come before the next line, which copies the connection string this call
                // prepares for the chosen firm and session.
                this.dlac.CreateConnection(this.firm, this.session);
                this.con = new SqlConnection(this.dlac.SqlCon.ConnectionString);
                // Only the first row of APOS_ReportPath is used; any further rows are ignored.
                string selectCommandText = "select ReportPath from APOS_ReportPath";
                this.da = new SqlDataAdapter(selectCommandText, this.mcon);
                this.dsRPTPATH = new DataSet();
                this.da.Fill(this.dsRPTPATH, "APOS_ReportPath");
                // A missing row and an empty or NULL ReportPath both fall back to the fixed
                // folder. DBNull.ToString() returns an empty string, so NULL takes the first
                // branch.
                if (this.dsRPTPATH.Tables["APOS_ReportPath"].Rows.Count > 0)
                {
                    if (string.IsNullOrEmpty(this.dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString()))
                    {
                        this.reportpath = @"C:\NORVENO\";
                    }
                    else
                    {
                        this.reportpath = this.dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString();
                    }
                }
                else
                {
                    this.reportpath = @"C:\NORVENO\";
                }
                // Looks up the firm's TIN by company name on the master database; if no row
                // matches, TIN stays empty.
                string str2 = "select TIN_No from AUTO_Firm where Company_Name=@Firm";
                this.da = new SqlDataAdapter(str2, this.mcon);
                this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
                this.ds = new DataSet();
                this.da.Fill(this.ds, "AUTO_Firm");
                if (this.ds.Tables["AUTO_Firm"].Rows.Count > 0)
                {
                    this.TIN = this.ds.Tables["AUTO_Firm"].Rows[0]["TIN_No"].ToString();
                }
                // The four type checks are separate ifs, but each compares against a different
                // literal, so at most one branch runs.
                if (this.type == "B2B")
                {
                    // The header reads 'SUMMARY FOR B2B FROM ' + start + ' TO ' + end, with both
                    // dates exactly as passed to DATA.
                    this.header = "SUMMARY FOR B2B FROM " + this.frmdt + " TO " + this.todt;
                    // Joins purchase lines to their invoice totals on reference number, location,
                    // session and firm, and to the supplier master. It keeps non-cancelled lines
                    // in the range whose supplier has RegType REGULAR and a non-empty LST_No. A
                    // NULL LST_No fails the <> test, so those rows are dropped too.
                    string str3 = "SELECT APOS_PurchaseEntry.S_No, APOS_PurchaseEntry.Location, APOS_PurchaseEntry.Pur_EntryNo, APOS_PurchaseEntry.Reference_No, APOS_PurchaseEntry.Date, APOS_PurchaseEntry.Expiry_Date, APOS_PurchaseEntry.Free_Qty, APOS_PurchaseEntry.Batch_No, APOS_PurchaseEntry.Item_Code, APOS_PurchaseEntry.Item_Description, APOS_PurchaseEntry.UOM, APOS_PurchaseEntry.Rate, APOS_PurchaseEntry.Quantity, APOS_PurchaseEntry.Amount, APOS_PurchaseEntry.Tax, APOS_PurchaseEntry.Supplier_Code, APOS_PurchaseEntry.Supplier_Name, APOS_PurchaseEntry.Employee_Code, APOS_PurchaseEntry.Employee_Name,APOS_PurchaseEntry.VT_Value,APOS_PurchaseEntry.ST_Value, APOS_PETotal.VAT,APOS_PETotal.VT1,APOS_PETotal.VT4,APOS_PETotal.ST1,APOS_PETotal.VT12,APOS_PETotal.ST2,APOS_PETotal.VT5,APOS_PETotal.VT14,APOS_PETotal.ST14,APOS_PETotal.IGST5,APOS_PETotal.IGST12,APOS_PETotal.IGST18,APOS_PETotal.IGST28, APOS_PETotal.Amount AS Expr1,APOS_PETotal.TaxPayable,APOS_PETotal.Eligible, APOS_PurchaseEntry.DiscAmt, APOS_PurchaseEntry.DiscPer, APOS_PurchaseEntry.CessAmt, APOS_PurchaseEntry.Tax_Amt, APOS_PurchaseEntry.Pur_Cost, APOS_PurchaseEntry.Cal_Amt, APOS_PurchaseEntry.Cal_Vat,APOS_Supplier_Master.StateCode,APOS_PETotal.Amount as Expr1,APOS_Supplier_Master.StateType,APOS_Supplier_Master.RegType,APOS_Supplier_Master.SuppType,APOS_Supplier_Master.LST_No FROM APOS_PurchaseEntry INNER JOIN APOS_PETotal on APOS_PurchaseEntry.Reference_No=APOS_PETotal.Reference_No and APOS_PurchaseEntry.Location=APOS_PETotal.Location and APOS_PurchaseEntry.Session=APOS_PETotal.Session and APOS_PurchaseEntry.Firm=APOS_PETotal.Firm INNER JOIN APOS_Supplier_Master on APOS_PurchaseEntry.Supplier_Code=APOS_Supplier_Master.Supplier_Code where APOS_PurchaseEntry.Location=@Location and APOS_PurchaseEntry.Date between Convert(DateTime,@FRMDT,103) and Convert(DateTime,@TODT,103) and APOS_PurchaseEntry.PESTATUS<>'Cancelled' and APOS_PurchaseEntry.Session=@Session and APOS_PurchaseEntry.Firm=@Firm and APOS_Supplier_Master.RegType='REGULAR' and APOS_Supplier_Master.LST_No<>''";
                    // Runs on the firm connection. Fill opens the connection when it is closed and
                    // closes it again afterwards, so no explicit Open is needed.
                    this.da = new SqlDataAdapter(str3, this.con);
                    this.da.SelectCommand.Parameters.AddWithValue("@Location", (object)this.pcode ?? DBNull.Value);
                    this.da.SelectCommand.Parameters.AddWithValue("@FRMDT", (object)this.frmdt ?? DBNull.Value);
                    this.da.SelectCommand.Parameters.AddWithValue("@TODT", (object)this.todt ?? DBNull.Value);
                    this.da.SelectCommand.Parameters.AddWithValue("@Session", (object)this.session ?? DBNull.Value);
                    this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
                    this.dt = new DataTable();
                    // The report binds to this table by column name, so renaming or removing a
                    // selected column can break the report's fields.
                    this.da.Fill(this.dt);
                    // The .rpt file must exist under reportpath; otherwise Load throws and the
                    // catch below shows the message.
                    CrystalDecisions.CrystalReports.Engine.ReportDocument document = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                    document.Load(this.reportpath + "GSTR2B2B.rpt");
                    document.SetDataSource(this.dt);
                    // FIRM and HEADER must exist as parameters in the .rpt; setting an unknown
                    // parameter name throws.
                    document.SetParameterValue("FIRM", this.firm);
                    document.SetParameterValue("HEADER", this.header);
                    // Assigning ReportSource makes the docked viewer render the report.
                    this.crystalReportViewer1.ReportSource = document;
                }
                if (this.type == "B2BUR")
                {
                    this.header = "SUMMARY FOR B2BUR FROM " + this.frmdt + " TO " + this.todt;
                    // Uses the same joins and columns as B2B but keeps only suppliers whose LST_No
                    // is NULL or empty, with no RegType filter. Suppliers with a non-empty LST_No
                    // never appear here. Those that are also not REGULAR appear in neither this
                    // report nor B2B.
                    string str4 = "SELECT APOS_PurchaseEntry.S_No, APOS_PurchaseEntry.Location, APOS_PurchaseEntry.Pur_EntryNo, APOS_PurchaseEntry.Reference_No, APOS_PurchaseEntry.Date, APOS_PurchaseEntry.Expiry_Date, APOS_PurchaseEntry.Free_Qty, APOS_PurchaseEntry.Batch_No, APOS_PurchaseEntry.Item_Code, APOS_PurchaseEntry.Item_Description, APOS_PurchaseEntry.UOM, APOS_PurchaseEntry.Rate, APOS_PurchaseEntry.Quantity, APOS_PurchaseEntry.Amount, APOS_PurchaseEntry.Tax, APOS_PurchaseEntry.Supplier_Code, APOS_PurchaseEntry.Supplier_Name, APOS_PurchaseEntry.Employee_Code, APOS_PurchaseEntry.Employee_Name,APOS_PurchaseEntry.VT_Value,APOS_PurchaseEntry.ST_Value, APOS_PETotal.VAT,APOS_PETotal.VT1,APOS_PETotal.VT4,APOS_PETotal.ST1,APOS_PETotal.VT12,APOS_PETotal.ST2,APOS_PETotal.VT5,APOS_PETotal.VT14,APOS_PETotal.ST14,APOS_PETotal.IGST5,APOS_PETotal.IGST12,APOS_PETotal.IGST18,APOS_PETotal.IGST28, APOS_PETotal.Amount AS Expr1,APOS_PETotal.TaxPayable,APOS_PETotal.Eligible, APOS_PurchaseEntry.DiscAmt, APOS_PurchaseEntry.DiscPer, APOS_PurchaseEntry.CessAmt, APOS_PurchaseEntry.Tax_Amt, APOS_PurchaseEntry.Pur_Cost, APOS_PurchaseEntry.Cal_Amt, APOS_PurchaseEntry.Cal_Vat,APOS_Supplier_Master.StateCode,APOS_PETotal.Amount as Expr1,APOS_Supplier_Master.StateType,APOS_Supplier_Master.RegType,APOS_Supplier_Master.SuppType,APOS_Supplier_Master.LST_No FROM APOS_PurchaseEntry INNER JOIN APOS_PETotal on APOS_PurchaseEntry.Reference_No=APOS_PETotal.Reference_No and APOS_PurchaseEntry.Location=APOS_PETotal.Location and APOS_PurchaseEntry.Session=APOS_PETotal.Session and APOS_PurchaseEntry.Firm=APOS_PETotal.Firm INNER JOIN APOS_Supplier_Master on APOS_PurchaseEntry.Supplier_Code=APOS_Supplier_Master.Supplier_Code where APOS_PurchaseEntry.Location=@Location and APOS_PurchaseEntry.Date between Convert(DateTime,@FRMDT,103) and Convert(DateTime,@TODT,103) and APOS_PurchaseEntry.PESTATUS<>'Cancelled' and APOS_PurchaseEntry.Session=@Session and APOS_PurchaseEntry.Firm=@Firm and isNULL(APOS_Supplier_Master.LST_No,'')=''";
                    this.da = new SqlDataAdapter(str4, this.con);
                    this.da.SelectCommand.Parameters.AddWithValue("@Location", (object)this.pcode ?? DBNull.Value);
                    this.da.SelectCommand.Parameters.AddWithValue("@FRMDT", (object)this.frmdt ?? DBNull.Value);
                    this.da.SelectCommand.Parameters.AddWithValue("@TODT", (object)this.todt ?? DBNull.Value);
                    this.da.SelectCommand.Parameters.AddWithValue("@Session", (object)this.session ?? DBNull.Value);
                    this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
                    this.dt = new DataTable();
                    this.da.Fill(this.dt);
                    CrystalDecisions.CrystalReports.Engine.ReportDocument document2 = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                    document2.Load(this.reportpath + "GSTR2B2BUR.rpt");
                    document2.SetDataSource(this.dt);
                    document2.SetParameterValue("FIRM", this.firm);
                    document2.SetParameterValue("HEADER", this.header);
                    this.crystalReportViewer1.ReportSource = document2;
                }
                if (this.type == "CDNR")
                {
                    this.header = "SUMMARY FOR CDNR FROM " + this.frmdt + " TO " + this.todt;
                    // Reads purchase returns instead of purchase entries, joined to the supplier
                    // master and to APOS_RTotal, whose Location column pairs with the return's
                    // POS_Code. Dates are compared directly with DateTime parameters, and the
                    // status to exclude comes from @RISTATUS. Only suppliers with a non-empty
                    // LST_No are kept.
                    string cmdText = "select APOS_Return.S_No,APOS_Return.POS_Code,APOS_Return.Reference_No,APOS_Return.Date,APOS_Return.Supplier_Code,APOS_Return.Supplier_Name,APOS_Return.Remark,APOS_Return.Item_Code,APOS_Return.Item_Description,APOS_Return.Unit,APOS_Return.Rate,APOS_Return.Quantity,APOS_Return.Amount,APOS_Return.Tax,APOS_Return.Cal_Vat,APOS_Return.Cal_Amt,APOS_Return.Pur_Cost,APOS_Return.Tax_Amt,APOS_Return.DiscPer,APOS_Return.DiscAmt,APOS_Return.NonTax_Amt,APOS_Return.Firm,APOS_Return.Session,APOS_Return.VT,APOS_Return.VT_Value,APOS_Return.ST,APOS_Return.ST_Value,APOS_Return.MRP,APOS_Return.CessPer,APOS_Return.CessAmt,APOS_Supplier_Master.Supplier_Name as Expr1,APOS_Supplier_Master.Designation,APOS_Supplier_Master.Address,APOS_Supplier_Master.CityName,APOS_Supplier_Master.StateName,APOS_Supplier_Master.CountryName,APOS_Supplier_Master.PinCode,APOS_Supplier_Master.PhoneNo,APOS_Supplier_Master.MobileNo,APOS_Supplier_Master.Fax,APOS_Supplier_Master.EmailId,APOS_Supplier_Master.LST_No,APOS_Supplier_Master.LST_Date,APOS_Supplier_Master.StateCode,APOS_Supplier_Master.SuppType,APOS_Supplier_Master.RegType,APOS_Supplier_Master.StateType,APOS_RTotal.PurInvoice,APOS_RTotal.PurInvDate,APOS_RTotal.PurInvAmt,APOS_RTotal.DNNo,APOS_RTotal.Eligible,APOS_RTotal.Amount as Expr2,APOS_RTotal.RID,APOS_RTotal.TaxableAmt,APOS_RTotal.VAT from APOS_Return INNER JOIN APOS_Supplier_Master on APOS_Return.Supplier_Code=APOS_Supplier_Master.Supplier_Code INNER JOIN APOS_RTotal on APOS_Return.Reference_No=APOS_RTotal.Reference_No and APOS_Return.POS_Code=APOS_RTotal.Location and APOS_Return.Session=APOS_Rtotal.Session and APOS_Return.Firm=APOS_RTotal.Firm where APOS_Return.POS_Code=@Location and APOS_Return.Date between @FRMDT and @TODT and APOS_Return.RISTATUS<>@RISTATUS and APOS_Return.Session=@Session and APOS_Return.Firm=@Firm and APOS_Supplier_Master.LST_No<>''";
                    this.da = new SqlDataAdapter(cmdText, this.con);
                    this.da.SelectCommand.Parameters.AddWithValue("@Location", this.pcode);
                    // Parses the date on the client using the current culture, unlike the other
                    // branches. Text it cannot parse throws a FormatException, which is caught
                    // below, and a null string becomes DateTime.MinValue.
                    this.da.SelectCommand.Parameters.AddWithValue("@FRMDT", Convert.ToDateTime(this.frmdt));
                    this.da.SelectCommand.Parameters.AddWithValue("@TODT", Convert.ToDateTime(this.todt));
                    // Return rows whose RISTATUS equals this literal are excluded.
                    this.da.SelectCommand.Parameters.AddWithValue("@RISTATUS", "Canceled");
                    this.da.SelectCommand.Parameters.AddWithValue("@Session", this.session);
                    this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
                    this.dt = new DataTable();
                    this.da.Fill(this.dt);
                    CrystalDecisions.CrystalReports.Engine.ReportDocument document3 = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                    document3.Load(this.reportpath + "GSTR2CDNR.rpt");
                    document3.SetDataSource(this.dt);
                    document3.SetParameterValue("FIRM", this.firm);
                    document3.SetParameterValue("HEADER", this.header);
                    this.crystalReportViewer1.ReportSource = document3;
                }
                if (this.type == "HSN")
                {
                    this.header = "SUMMARY FOR HSN FROM " + this.frmdt + " TO " + this.todt;
                    // Like B2B, but it adds NonTax_Amt and the item's HSN from
                    // APOS_PurchaseMaster, matched on item code, location and firm, and it drops
                    // Eligible. There is no supplier filter, and cancelled lines are excluded
                    // through @PESTATUS. An entry with no matching master row is dropped by the
                    // inner join, and several matching master rows repeat the line.
                    string str6 = "SELECT APOS_PurchaseEntry.S_No, APOS_PurchaseEntry.Location, APOS_PurchaseEntry.Pur_EntryNo, APOS_PurchaseEntry.Reference_No, APOS_PurchaseEntry.Date, APOS_PurchaseEntry.Expiry_Date, APOS_PurchaseEntry.Free_Qty, APOS_PurchaseEntry.Batch_No, APOS_PurchaseEntry.Item_Code, APOS_PurchaseEntry.Item_Description, APOS_PurchaseEntry.UOM, APOS_PurchaseEntry.Rate, APOS_PurchaseEntry.Quantity, APOS_PurchaseEntry.Amount, APOS_PurchaseEntry.Tax, APOS_PurchaseEntry.Supplier_Code, APOS_PurchaseEntry.Supplier_Name, APOS_PurchaseEntry.Employee_Code, APOS_PurchaseEntry.Employee_Name,APOS_PurchaseEntry.VT_Value,APOS_PurchaseEntry.ST_Value,APOS_PurchaseEntry.NonTax_Amt, APOS_PETotal.VAT,APOS_PETotal.VT1,APOS_PETotal.VT4,APOS_PETotal.ST1,APOS_PETotal.VT12,APOS_PETotal.ST2,APOS_PETotal.VT5,APOS_PETotal.VT14,APOS_PETotal.ST14,APOS_PETotal.IGST5,APOS_PETotal.IGST12,APOS_PETotal.IGST18,APOS_PETotal.IGST28, APOS_PETotal.Amount AS Expr1,APOS_PETotal.TaxPayable, APOS_PurchaseEntry.DiscAmt, APOS_PurchaseEntry.DiscPer, APOS_PurchaseEntry.CessAmt, APOS_PurchaseEntry.Tax_Amt, APOS_PurchaseEntry.Pur_Cost, APOS_PurchaseEntry.Cal_Amt, APOS_PurchaseEntry.Cal_Vat,APOS_Supplier_Master.StateCode,APOS_PETotal.Amount as Expr1,APOS_Supplier_Master.StateType,APOS_Supplier_Master.RegType,APOS_Supplier_Master.SuppType,APOS_Supplier_Master.LST_No,APOS_PurchaseMaster.HSN FROM APOS_PurchaseEntry INNER JOIN APOS_PETotal on APOS_PurchaseEntry.Reference_No=APOS_PETotal.Reference_No and APOS_PurchaseEntry.Location=APOS_PETotal.Location and APOS_PurchaseEntry.Session=APOS_PETotal.Session and APOS_PurchaseEntry.Firm=APOS_PETotal.Firm INNER JOIN APOS_Supplier_Master on APOS_PurchaseEntry.Supplier_Code=APOS_Supplier_Master.Supplier_Code INNER JOIN APOS_PurchaseMaster on APOS_PurchaseEntry.Item_Code=APOS_PurchaseMaster.Item_Code and APOS_PurchaseEntry.Location=APOS_PurchaseMaster.Location and APOS_PurchaseEntry.Firm=APOS_PurchaseMaster.Firm where APOS_PurchaseEntry.Location=@Location and APOS_PurchaseEntry.Date between Convert(DateTime,@FRMDT,103) and Convert(DateTime,@TODT,103) and APOS_PurchaseEntry.PESTATUS<>@PESTATUS and APOS_PurchaseEntry.Session=@Session and APOS_PurchaseEntry.Firm=@Firm";
                    this.da = new SqlDataAdapter(str6, this.con);
                    this.da.SelectCommand.Parameters.AddWithValue("@Location", (object)this.pcode ?? DBNull.Value);
                    this.da.SelectCommand.Parameters.AddWithValue("@FRMDT", (object)this.frmdt ?? DBNull.Value);
                    this.da.SelectCommand.Parameters.AddWithValue("@TODT", (object)this.todt ?? DBNull.Value);
                    this.da.SelectCommand.Parameters.AddWithValue("@PESTATUS", "Cancelled");
                    this.da.SelectCommand.Parameters.AddWithValue("@Session", (object)this.session ?? DBNull.Value);
                    this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
                    this.dt = new DataTable();
                    this.da.Fill(this.dt);
                    CrystalDecisions.CrystalReports.Engine.ReportDocument document4 = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
                    document4.Load(this.reportpath + "GSTR2HSN.rpt");
                    document4.SetDataSource(this.dt);
                    document4.SetParameterValue("FIRM", this.firm);
                    document4.SetParameterValue("HEADER", this.header);
                    this.crystalReportViewer1.ReportSource = document4;
                }
            }
            catch (SqlException exception)
            {
                // Shows only the message text; the form stays open with an empty or earlier
                // report.
                MessageBox.Show(exception.Message);
            }
            catch (Exception exception2)
            {
                MessageBox.Show(exception2.Message);
            }
            finally
            {
                // Closes the firm connection; closing an already closed SqlConnection has no
                // effect.
                this.con.Close();
            }
        }

        /// <summary>
        /// Designer layout: one viewer fills a maximized fixed-dialog window, with its close and
        /// refresh buttons, logo and tool panel hidden. The Load and KeyDown handlers are wired up
        /// here.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(GSTPURCHASE));
            this.crystalReportViewer1 = new CrystalReportViewer();
            base.SuspendLayout();
            this.crystalReportViewer1.ActiveViewIndex = -1;
            this.crystalReportViewer1.BorderStyle = BorderStyle.FixedSingle;
            this.crystalReportViewer1.Cursor = Cursors.Default;
            this.crystalReportViewer1.Dock = DockStyle.Fill;
            this.crystalReportViewer1.Location = new Point(0, 0);
            this.crystalReportViewer1.Name = "crystalReportViewer1";
            this.crystalReportViewer1.ShowCloseButton = false;
            this.crystalReportViewer1.ShowLogo = false;
            this.crystalReportViewer1.ShowRefreshButton = false;
            this.crystalReportViewer1.Size = new Size(0x14b, 0x11a);
            this.crystalReportViewer1.TabIndex = 0;
            this.crystalReportViewer1.ToolPanelView = ToolPanelViewType.None;
            base.AutoScaleDimensions = new SizeF(7f, 14f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            base.ClientSize = new Size(0x14b, 0x11a);
            base.Controls.Add(this.crystalReportViewer1);
            this.Font = new Font("Tahoma", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.Icon = (Icon)resources.GetObject("$this.Icon");
            base.KeyPreview = true;
            base.Name = "GSTPURCHASE";
            this.Text = "GST PURCHASE REPORT";
            base.WindowState = FormWindowState.Maximized;
            base.Load += new EventHandler(this.GSTPURCHASE_Load);
            base.KeyDown += new KeyEventHandler(this.GSTPURCHASE_KeyDown);
            base.ResumeLayout(false);
        }
    }
}
