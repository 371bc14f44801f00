using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;

namespace POS.Report
{
    /// <summary>The printed transfer issue: its lines on the report TRANSFERISSUE.rpt.</summary>
    public class TransferIssueForm : TransferForm
    {
        public TransferIssueForm() : base("TransferIssueForm", "TRANSFER ISSUE", "APOS_Transfer_Issue", "TISTATUS", "TRANSFERISSUE.rpt") { }
    }

    /// <summary>The printed transfer receipt: its lines on the report TRANSFERRECEIPT.rpt.</summary>
    public class TransferReceiptForm : TransferForm
    {
        public TransferReceiptForm() : base("TransferReceiptForm", "TRANSFER RECEIPT", "APOS_Transfer_Receipt", "TRSTATUS", "TRANSFERRECEIPT.rpt") { }
    }

    /// <summary>
    /// A printed transfer document: the lines saved under one reference number at the location of the
    /// form that prints it (cancelled ones left out), on its report of the program's folder.
    /// </summary>
    public class TransferForm : Form
    {
        private readonly CrystalDecisions.Windows.Forms.CrystalReportViewer crystalReportViewer1 = new CrystalDecisions.Windows.Forms.CrystalReportViewer();
        private readonly string query, report;
        private string refno, location, session, firm;

        protected TransferForm(string name, string title, string table, string status, string rpt)
        {
            crystalReportViewer1.Name = "crystalReportViewer1";
            crystalReportViewer1.Dock = DockStyle.Fill;
            Controls.Add(crystalReportViewer1);
            Name = name;
            Text = title;
            query = "select * from " + table + " where Reference_No=@Reference_No and Location=@Location and " + status + "<>'Cancelled' and Session=@Session and Firm=@Firm";
            report = rpt;
            Load += TransferForm_Load;
        }

        /// <summary>The reference number, the location box of the opener, session and firm; called before Show.</summary>
        public void RDATA(string rno, ComboBox loc, string ssn, string fm)
        {
            refno = rno;
            location = loc.Text.Trim();
            session = ssn;
            firm = fm;
        }

        private void TransferForm_Load(object sender, EventArgs e)
        {
            try
            {
                DataLAccess dlac = new DataLAccess();
                dlac.CreateConnection(firm, session);
                SqlDataAdapter da = new SqlDataAdapter(query, dlac.SqlCon);
                da.SelectCommand.Parameters.AddWithValue("@Reference_No", refno);
                da.SelectCommand.Parameters.AddWithValue("@Location", location);
                da.SelectCommand.Parameters.AddWithValue("@Session", session);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                DataTable dt = new DataTable();
                da.Fill(dt);
                ReportDocument rd = new ReportDocument();
                rd.Load(DataMAccess.ProgramFolder() + report);
                rd.SetDataSource(dt);
                rd.SetParameterValue("FIRM", firm);
                crystalReportViewer1.ReportSource = rd;
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
