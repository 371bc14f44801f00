/*
 * Shows one stored voucher in a Crystal Reports viewer. The caller must call DATA before the form
 * is shown, because the Load handler reads the fields that DATA sets. On load, the print text and
 * the report folder come from the database behind mcon. The voucher's daybook rows come from the
 * firm and session database behind con. A layout is then chosen by paper type and bound to the
 * viewer. The ReportDocument field is shared between Load and OnFormClosed, and whichever one
 * finds it still live releases it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
namespace POS.Report
{
    public partial class VoucherPrintForm : Form
    {
        /// <summary>
        /// Starts as an empty instance so the finally block in Load can call Close even if building
        /// the firm connection throws before it is replaced.
        /// </summary>
        SqlConnection con = new SqlConnection();
        SqlConnection mcon;
        DataMAccess dmac = new DataMAccess();
        DataLAccess dlac = new DataLAccess();
        SqlDataAdapter da;
        DataSet ds, dsRPTPATH;
        DataTable dt;
        string papertype = "";
        string header = "";
        string sno = "";
        string reportpath = "";
        string poscode, voucherdate, voucherno, session, firm;
        ReportDocument cryRpt;
        public VoucherPrintForm()
        {
            dmac.CreateConnection();
            mcon = new SqlConnection(dmac.SqlCon.ConnectionString);
            InitializeComponent();
        }

        /// <summary>
        /// Copies the combo box texts and strings into fields, so later changes to the controls do
        /// not affect the print; pdef is accepted but not stored.
        /// </summary>
        public void DATA(ComboBox pos, string vdate, ComboBox vno, ComboBox ptype, string ssn, string fm, string pdef)
        {
            poscode = pos.Text;
            voucherdate = vdate;
            voucherno = vno.Text;
            papertype = ptype.Text;
            session = ssn;
            firm = fm;
        }

        private void VocuherPrintForm_Load(object sender, EventArgs e)
        {
            try
            {
                dlac.CreateConnection(firm, session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);

                string str = "select Office_PhoneNo,CPrintText from PCS_INFO where User_Level='Admin'";
                da = new SqlDataAdapter(str, mcon);
                ds = new DataSet();
                da.Fill(ds, "PCS_INFO");
                if (ds.Tables["PCS_INFO"].Rows.Count > 0)
                {
                    // Only the first Admin row is read, and a blank CPrintText gives an empty
                    // footer; the fixed text below is used only when no Admin row exists.
                    sno = string.IsNullOrEmpty(ds.Tables["PCS_INFO"].Rows[0]["CPrintText"].ToString()) ? "" : ds.Tables["PCS_INFO"].Rows[0]["CPrintText"].ToString();
                }
                else
                {
                    sno = "Developed by Northwind Software";
                }


                string myquery4 = "select ReportPath from APOS_ReportPath";
                da = new SqlDataAdapter(myquery4, mcon);
                dsRPTPATH = new DataSet();
                da.Fill(dsRPTPATH, "APOS_ReportPath");
                if (dsRPTPATH.Tables["APOS_ReportPath"].Rows.Count > 0)
                {
                    // The folder is joined directly to file names, so it must end with a
                    // separator, for example the fallback folder plus "VoucherA4.rpt".
                    reportpath = string.IsNullOrEmpty(dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString()) ? "C:\\NORVENO\\" : dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString();
                }
                else
                {
                    reportpath = "C:\\NORVENO\\";
                }

                header = "VOUCHER PRINT";


                string query = "select DayBook_Type,Reference_No,Date,Settlement_Mode,DayBook_Head,Amount,Pay_Amount from APOS_DayBook_Management where Reference_No=@Reference_No and Date=@Date and POS_Code=@POS_Code and Session=" +
                               "@Session and Firm=@Firm";
                da = new SqlDataAdapter(query, con);
                da.SelectCommand.Parameters.AddWithValue("@Reference_No", voucherno);
                // An unparseable date throws FormatException, which the general handler shows in a
                // message box, leaving the viewer empty.
                da.SelectCommand.Parameters.AddWithValue("@Date", Convert.ToDateTime(voucherdate));
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", poscode);
                da.SelectCommand.Parameters.AddWithValue("@Session", session);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                dt = new DataTable();
                da.Fill(dt);

                // With no matching rows, no report is built and the viewer stays blank with no
                // message.
                if (dt.Rows.Count > 0)
                {
                    cryRpt = new ReportDocument();
                    // Matching is exact and case-sensitive; any other value, including an empty
                    // one, falls back to the thermal layout.
                    if (papertype == "THERMAL3")
                    {
                        cryRpt.Load(reportpath + "VoucherThermal3.rpt");
                    }
                    else if (papertype == "A4")
                    {
                        cryRpt.Load(reportpath + "VoucherA4.rpt");
                    }
                    else if (papertype == "A5")
                    {
                        cryRpt.Load(reportpath + "VoucherA5.rpt");
                    }
                    else
                    {
                        cryRpt.Load(reportpath + "VoucherThermal3.rpt");
                    }

                    cryRpt.SetDataSource(dt);
                    // Each named parameter must exist in the loaded .rpt file, or the call throws
                    // and the handler below reports it.
                    cryRpt.SetParameterValue("FIRM", firm);
                    cryRpt.SetParameterValue("HEADER", header);
                    cryRpt.SetParameterValue("SNO", sno);
                    crystalReportViewer1.ReportSource = cryRpt;
                }
            }
            catch (SqlException sex)
            {
                MessageBox.Show(sex.Message);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                con.Close();
                // A report not attached to the viewer means a later step failed, so it is released
                // here; an attached report stays alive until the form closes.
                if (cryRpt != null && crystalReportViewer1.ReportSource != cryRpt)
                {
                    cryRpt.Close();
                    cryRpt.Dispose();
                    cryRpt = null;
                }
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            if (cryRpt != null)
            {
                // Detaches the viewer first so it no longer refers to the report that is about to
                // be disposed.
                crystalReportViewer1.ReportSource = null;
                cryRpt.Close();
                cryRpt.Dispose();
                cryRpt = null;
            }
        }

        private void VoucherPrintForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                // Escape asks for confirmation; only OK closes the form.
                if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
                {
                    this.Close();
                }
            }
        }
    }
}
