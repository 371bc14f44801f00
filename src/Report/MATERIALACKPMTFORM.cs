/*
 * Builds and shows a material acknowledgment payment report in a Crystal Reports viewer, either
 * supplier-wise or invoice-wise. The caller creates the form, calls DATA to store the filters, and
 * then shows it, because the Load handler reads those stored fields. Load first reads the print
 * text and the report folder through the main connection. It then opens a connection for the
 * chosen firm and session, checks whether the custom header is active for this POS, fetches the
 * matching acknowledgment rows, and binds them to one of two report files along with three text
 * parameters.
 */
using System;
using System.Data;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using System.Data.SqlClient;
using CrystalDecisions.Windows.Forms;
using System.Drawing.Printing;

namespace POS.Report
{
    public partial class MATERIALACKPMTFORM : Form
    {
        /// <summary>
        /// Main connection built from dmac in the constructor; it serves the lookups that are not
        /// tied to a firm or session (print text and report folder).
        /// </summary>
        SqlConnection mcon;
        /// <summary>
        /// Firm and session connection; Load replaces this placeholder with one built from dlac.
        /// </summary>
        SqlConnection con = new SqlConnection();
        /// <summary>
        /// One adapter, reused and replaced for each query in Load.
        /// </summary>
        SqlDataAdapter da;
        DataSet ds;
        DataSet dsRPTPATH;
        DataTable dt;
        /// <summary>
        /// Supplies the main connection string; CreateConnection must run before SqlCon is read.
        /// </summary>
        DataMAccess dmac = new DataMAccess();
        /// <summary>
        /// Supplies the per-firm, per-session connection string once Load has called
        /// CreateConnection with firm and session.
        /// </summary>
        DataLAccess dlac = new DataLAccess();
        /// <summary>
        /// Report document shown by the viewer; kept in a field so the FormClosed handler can close
        /// and dispose it.
        /// </summary>
        ReportDocument rdoc;

        /// <summary>
        /// Filter values stored by DATA, plus the texts Load works out for the report parameters;
        /// sno, rpheader, header and reportpath start empty until Load sets them.
        /// </summary>
        string reporttype, poscode, frmsuppinv, tosuppinv, session, firm,rpheader = "", Active, frmdt, todt, sno = "",header="",reportpath="";
        public MATERIALACKPMTFORM()
        {
            // The main connection string must exist before mcon is built from it.
            dmac.CreateConnection();
            mcon = new SqlConnection(dmac.SqlCon.ConnectionString);
            InitializeComponent();
            // Releases the report document when the form closes; the null check covers a Load that
            // failed before any document was created.
            this.FormClosed += (s, e) => { if (rdoc != null) { rdoc.Close(); rdoc.Dispose(); } };
        }
        /// <summary>
        /// Must be called before the form is shown. It copies the current Text of the given
        /// controls, so later edits in those controls do not change this report. The dates stay as
        /// strings until Load parses them.
        /// </summary>
        public void DATA(string rpttype, ComboBox pos, TextBox fsuppinv, TextBox tsuppinv, string fdt, string tdt, string ssn, string fm)
        {
            reporttype = rpttype;
            poscode = pos.Text;
            frmsuppinv = fsuppinv.Text;
            tosuppinv = tsuppinv.Text;
            frmdt = fdt;
            todt = tdt;
            session = ssn;
            firm = fm;

        }

        /// <summary>
        /// Runs once when the form first loads and uses the values stored by DATA. Any exception is
        /// shown in a message box, which leaves the viewer empty.
        /// </summary>
        private void MATERIALACKPMTFORM_Load(object sender, EventArgs e)
        {
            try
            {
                // Uses the firm and session passed to DATA, so the acknowledgment queries run
                // against that firm's data.
                dlac.CreateConnection(firm, session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);

                // Only the first Admin row is used, if more than one exists.
                string query1 = "select Office_PhoneNo,CPrintText from IXRORIO_INFO where User_Level='Admin'";
                da = new SqlDataAdapter(query1, mcon);
                ds = new DataSet();
                da.Fill(ds, "IXRORIO_INFO");

                if (ds.Tables["IXRORIO_INFO"].Rows.Count > 0)
                {

                    // A null or empty CPrintText gives an empty SNO. The fixed fallback below is
                    // used only when no Admin row exists at all.
                    sno = string.IsNullOrEmpty(ds.Tables["IXRORIO_INFO"].Rows[0]["CPrintText"].ToString()) ? "" : ds.Tables["IXRORIO_INFO"].Rows[0]["CPrintText"].ToString();
                }
                else
                {
                    sno = "Developed by Example Software-0000000000";
                }

                string query02 = "select ReportPath from APOS_ReportPath";
                da = new SqlDataAdapter(query02, mcon);
                dsRPTPATH = new DataSet();
                da.Fill(dsRPTPATH, "APOS_ReportPath");

                if (dsRPTPATH.Tables["APOS_ReportPath"].Rows.Count > 0)
                {
                    // The file name is appended directly, so a stored path must end with a folder
                    // separator, e.g. a path ending in a backslash plus
                    // ACKNOWLEDGESUPPLIERREPORT.rpt. An empty or missing value falls back to a
                    // fixed default folder.
                    reportpath = string.IsNullOrEmpty(dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString()) ? "C:\\NORVENO\\" : dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString();
                }
                else
                {
                    reportpath= "C:\\NORVENO\\";
                }

                // Decides whether the POS-specific report header is printed for acknowledgments.
                string ARquery = "select Active from APOS_ARAttributes where Attributes='Acknowledge' and POS_Code=@POSCode and Firm=@Firm";
                da = new SqlDataAdapter(ARquery, con);
                // A null code or firm is sent as DBNull; a NULL compared with = matches no rows,
                // so Active then falls to False.
                da.SelectCommand.Parameters.AddWithValue("@POSCode", (object)poscode ?? DBNull.Value);
                da.SelectCommand.Parameters.AddWithValue("@Firm", (object)firm ?? DBNull.Value);
                ds = new DataSet();
                da.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    Active = ds.Tables[0].Rows[0]["Active"].ToString();
                }
                else
                {
                    Active = "False";
                }

                // Only the exact text True turns on the header; any other value, and a missing
                // row, leave rpheader empty.
                if (Active == "True")
                {
                    string query = "select Report_Header from APOS_ALLHeader where POS_Code=@POSCode and Firm=@Firm";
                    da = new SqlDataAdapter(query, con);
                    da.SelectCommand.Parameters.AddWithValue("@POSCode", (object)poscode ?? DBNull.Value);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", (object)firm ?? DBNull.Value);
                    ds = new DataSet();
                    da.Fill(ds);

                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        rpheader = ds.Tables[0].Rows[0]["Report_Header"].ToString();
                    }
                    else
                    {
                        rpheader = "";
                    }
                }
                else
                {
                    rpheader = "";
                }

                // Any report type other than SUPPLIER takes the invoice-wise branch below.
                if (reporttype == "SUPPLIER")
                {
                    // The dates are placed in the title exactly as the caller typed them.
                    header = "MATERIAL/ACKNOWLEDGMENT PAYMENT(SUPPLIER WISE) FROM "+ frmdt + " TO " + todt;

                    // If either bound is blank, the supplier filter is dropped and every supplier
                    // in the date range is listed; both bounds are needed to narrow it.
                    if (string.IsNullOrEmpty(frmsuppinv) || string.IsNullOrEmpty(tosuppinv))
                    {
                       string query = "select APOS_Acknowledge.POSCode,APOS_Acknowledge.AcknowledgeNo,APOS_Acknowledge.SupplierCode,APOS_Acknowledge.InvoiceNo,APOS_Acknowledge.Dated,APOS_Acknowledge.Amount,APOS_Acknowledge.ContQty,APOS_Acknowledge.DeliveredBy,APOS_Acknowledge.VehicleNo,APOS_Acknowledge.ReceivedOn,APOS_Acknowledge.ReceivedBy,APOS_Acknowledge.InwardNo,APOS_Acknowledge.Date,APOS_Acknowledge.Time,APOS_Acknowledge.SettMode,APOS_Acknowledge.TransactionNo,APOS_Acknowledge.SettDate,APOS_Acknowledge.SettTime,APOS_Acknowledge.Status,APOS_Acknowledge.Remark,APOS_Acknowledge.Session,APOS_Acknowledge.Firm,APOS_Supplier_Master.Supplier_Code,APOS_Supplier_Master.Supplier_Name,AUTO_Employee.Employee_Id,AUTO_Employee.Employee_Name from APOS_Acknowledge INNER JOIN APOS_Supplier_Master on APOS_Acknowledge.SupplierCode=APOS_Supplier_Master.Supplier_Code INNER JOIN AUTO_Employee ON APOS_Acknowledge.Receivedby=AUTO_Employee.Employee_Id where APOS_Acknowledge.Date between @FRMDATE and @TODATE and APOS_Acknowledge.POSCode=@POSCode and APOS_Acknowledge.Session=@Session and APOS_Acknowledge.Firm=@Firm";
                        da = new SqlDataAdapter(query, con);
                        // Convert.ToDateTime parses using the current culture; text it cannot
                        // parse throws, and the general catch shows the message.
                        da.SelectCommand.Parameters.AddWithValue("@FRMDATE", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@POSCode", poscode);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        rdoc = new ReportDocument();
                        rdoc.Load(reportpath +  "ACKNOWLEDGESUPPLIERREPORT.rpt");
                        rdoc.SetDataSource(dt);
                        rdoc.SetParameterValue("HEADER", header);
                        rdoc.SetParameterValue("RPHEADER", rpheader);
                        rdoc.SetParameterValue("SNO", sno);
                        // Setting ReportSource makes the viewer render the bound document with its
                        // parameters.
                        crystalReportViewer1.ReportSource = rdoc;
                    }
                    else
                    {
                        // The same query as above with a SupplierCode range added. The range
                        // compares strings, so 'S1' to 'S3' also takes in 'S10', since 'S10' sorts
                        // between them as text.
                        string query = "select APOS_Acknowledge.POSCode,APOS_Acknowledge.AcknowledgeNo,APOS_Acknowledge.SupplierCode,APOS_Acknowledge.InvoiceNo,APOS_Acknowledge.Dated,APOS_Acknowledge.Amount,APOS_Acknowledge.ContQty,APOS_Acknowledge.DeliveredBy,APOS_Acknowledge.VehicleNo,APOS_Acknowledge.ReceivedOn,APOS_Acknowledge.ReceivedBy,APOS_Acknowledge.InwardNo,APOS_Acknowledge.Date,APOS_Acknowledge.Time,APOS_Acknowledge.SettMode,APOS_Acknowledge.TransactionNo,APOS_Acknowledge.SettDate,APOS_Acknowledge.SettTime,APOS_Acknowledge.Status,APOS_Acknowledge.Remark,APOS_Acknowledge.Session,APOS_Acknowledge.Firm,APOS_Supplier_Master.Supplier_Code,APOS_Supplier_Master.Supplier_Name,AUTO_Employee.Employee_Id,AUTO_Employee.Employee_Name from APOS_Acknowledge INNER JOIN APOS_Supplier_Master on APOS_Acknowledge.SupplierCode=APOS_Supplier_Master.Supplier_Code INNER JOIN AUTO_Employee ON APOS_Acknowledge.Receivedby=AUTO_Employee.Employee_Id where APOS_Acknowledge.Date between @FRMDATE and @TODATE and APOS_Acknowledge.SupplierCode between @FSUPPINV and @TSUPPINV and APOS_Acknowledge.POSCode=@POSCode and APOS_Acknowledge.Session=@Session and APOS_Acknowledge.Firm=@Firm";
                        da = new SqlDataAdapter(query, con);
                        da.SelectCommand.Parameters.AddWithValue("@FRMDATE", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@FSUPPINV", frmsuppinv);
                        da.SelectCommand.Parameters.AddWithValue("@TSUPPINV", tosuppinv);
                        da.SelectCommand.Parameters.AddWithValue("@POSCode", poscode);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        // Same report file and parameters as the unfiltered supplier case; only
                        // the row set differs.
                        rdoc = new ReportDocument();
                        rdoc.Load(reportpath + "ACKNOWLEDGESUPPLIERREPORT.rpt");
                        rdoc.SetDataSource(dt);
                        rdoc.SetParameterValue("HEADER", header);
                        rdoc.SetParameterValue("RPHEADER", rpheader);
                        rdoc.SetParameterValue("SNO", sno);
                        crystalReportViewer1.ReportSource = rdoc;
                    }
                }
                else
                {
                    // Uses the same date-range title as the supplier branch, marked invoice-wise.
                    header = "MATERIAL/ACKNOWLEDGMENT PAYMENT(INVOICE WISE) FROM " + frmdt + " TO " + todt;
                    if (string.IsNullOrEmpty(frmsuppinv) || string.IsNullOrEmpty(tosuppinv))
                    {
                        // Orders by the letter prefix of AcknowledgeNo, then by its digits as an
                        // integer. For example, ACK12 gives PATINDEX 4, prefix ACK and number 12,
                        // so ACK2 comes before ACK12, which plain text order would reverse. The
                        // sort needs every AcknowledgeNo in the range to contain a digit, and the
                        // part from the first digit onward must convert to INT.
                        string query = "select APOS_Acknowledge.POSCode,APOS_Acknowledge.AcknowledgeNo,APOS_Acknowledge.SupplierCode,APOS_Acknowledge.InvoiceNo,APOS_Acknowledge.Dated,APOS_Acknowledge.Amount,APOS_Acknowledge.ContQty,APOS_Acknowledge.DeliveredBy,APOS_Acknowledge.VehicleNo,APOS_Acknowledge.ReceivedOn,APOS_Acknowledge.ReceivedBy,APOS_Acknowledge.InwardNo,APOS_Acknowledge.Date,APOS_Acknowledge.Time,APOS_Acknowledge.SettMode,APOS_Acknowledge.TransactionNo,APOS_Acknowledge.SettDate,APOS_Acknowledge.SettTime,APOS_Acknowledge.Status,APOS_Acknowledge.Remark,APOS_Acknowledge.Session,APOS_Acknowledge.Firm,APOS_Supplier_Master.Supplier_Code,APOS_Supplier_Master.Supplier_Name,AUTO_Employee.Employee_Id,AUTO_Employee.Employee_Name from APOS_Acknowledge INNER JOIN APOS_Supplier_Master on APOS_Acknowledge.SupplierCode=APOS_Supplier_Master.Supplier_Code INNER JOIN AUTO_Employee ON APOS_Acknowledge.Receivedby=AUTO_Employee.Employee_Id where APOS_Acknowledge.Date between @FRMDATE and @TODATE and APOS_Acknowledge.POSCode=@POSCode and APOS_Acknowledge.Session=@Session and APOS_Acknowledge.Firm=@Firm order by LEFT(APOS_Acknowledge.AcknowledgeNo,PATINDEX('%[0-9]%',APOS_Acknowledge.AcknowledgeNo)-1), CONVERT(INT,SUBSTRING(APOS_Acknowledge.AcknowledgeNo,PATINDEX('%[0-9]%',APOS_Acknowledge.AcknowledgeNo),LEN(APOS_Acknowledge.AcknowledgeNo)))";
                        da = new SqlDataAdapter(query, con);
                        da.SelectCommand.Parameters.AddWithValue("@FRMDATE", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@POSCode", poscode);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        rdoc = new ReportDocument();
                        rdoc.Load(reportpath + "ACKNOWLEDGEINVOICEREPORT.rpt");
                        rdoc.SetDataSource(dt);
                        rdoc.SetParameterValue("HEADER", header);
                        rdoc.SetParameterValue("RPHEADER", rpheader);
                        rdoc.SetParameterValue("SNO", sno);
                        crystalReportViewer1.ReportSource = rdoc;
                    }
                    else
                    {
                        // As the query above, but limited to an InvoiceNo text range taken from
                        // the same two bounds that the supplier branch uses for supplier codes.
                        string query = "select APOS_Acknowledge.POSCode,APOS_Acknowledge.AcknowledgeNo,APOS_Acknowledge.SupplierCode,APOS_Acknowledge.InvoiceNo,APOS_Acknowledge.Dated,APOS_Acknowledge.Amount,APOS_Acknowledge.ContQty,APOS_Acknowledge.DeliveredBy,APOS_Acknowledge.VehicleNo,APOS_Acknowledge.ReceivedOn,APOS_Acknowledge.ReceivedBy,APOS_Acknowledge.InwardNo,APOS_Acknowledge.Date,APOS_Acknowledge.Time,APOS_Acknowledge.SettMode,APOS_Acknowledge.TransactionNo,APOS_Acknowledge.SettDate,APOS_Acknowledge.SettTime,APOS_Acknowledge.Status,APOS_Acknowledge.Remark,APOS_Acknowledge.Session,APOS_Acknowledge.Firm,APOS_Supplier_Master.Supplier_Code,APOS_Supplier_Master.Supplier_Name,AUTO_Employee.Employee_Id,AUTO_Employee.Employee_Name from APOS_Acknowledge INNER JOIN APOS_Supplier_Master on APOS_Acknowledge.SupplierCode=APOS_Supplier_Master.Supplier_Code INNER JOIN AUTO_Employee ON APOS_Acknowledge.Receivedby=AUTO_Employee.Employee_Id where APOS_Acknowledge.Date between @FRMDATE and @TODATE and APOS_Acknowledge.InvoiceNo between @FSUPPINV and @TSUPPINV and APOS_Acknowledge.POSCode=@POSCode and APOS_Acknowledge.Session=@Session and APOS_Acknowledge.Firm=@Firm order by LEFT(APOS_Acknowledge.AcknowledgeNo,PATINDEX('%[0-9]%',APOS_Acknowledge.AcknowledgeNo)-1), CONVERT(INT,SUBSTRING(APOS_Acknowledge.AcknowledgeNo,PATINDEX('%[0-9]%',APOS_Acknowledge.AcknowledgeNo),LEN(APOS_Acknowledge.AcknowledgeNo)))";
                        da = new SqlDataAdapter(query, con);
                        da.SelectCommand.Parameters.AddWithValue("@FRMDATE", Convert.ToDateTime(frmdt));
                        da.SelectCommand.Parameters.AddWithValue("@TODATE", Convert.ToDateTime(todt));
                        da.SelectCommand.Parameters.AddWithValue("@FSUPPINV", frmsuppinv);
                        da.SelectCommand.Parameters.AddWithValue("@TSUPPINV", tosuppinv);
                        da.SelectCommand.Parameters.AddWithValue("@POSCode", poscode);
                        da.SelectCommand.Parameters.AddWithValue("@Session", session);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dt = new DataTable();
                        da.Fill(dt);
                        rdoc = new ReportDocument();
                        // The invoice-wise layout uses its own report file, but gets the same
                        // three parameters.
                        rdoc.Load(reportpath + "ACKNOWLEDGEINVOICEREPORT.rpt");
                        rdoc.SetDataSource(dt);
                        rdoc.SetParameterValue("HEADER", header);
                        rdoc.SetParameterValue("RPHEADER", rpheader);
                        rdoc.SetParameterValue("SNO", sno);
                        crystalReportViewer1.ReportSource = rdoc;
                    }
                }
            }
            catch (SqlException se)
            {
                // SQL errors are shown as message text only; the form stays open with an empty
                // viewer.
                MessageBox.Show(se.Message.ToString());
            }

            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
            }
            finally
            {
                // Runs on both success and failure. The adapters open and close the connection
                // themselves during Fill.
                con.Close();
            }
        }

        /// <summary>
        /// KeyPreview is set in the designer, so Escape reaches this handler even when the viewer
        /// has focus.
        /// </summary>
        private void MATERIALACKPMTFORM_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                // Closing needs OK in the confirmation box; Cancel keeps the report open.
                if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
                {
                    this.Close();
                }
            }
        }
    }
}
