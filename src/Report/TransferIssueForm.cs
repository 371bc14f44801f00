using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;

namespace POS.Report
{
    /// <summary>
    /// The printed transfer issue: the lines saved under one reference number at the location of the
    /// form that prints it, on the report TRANSFERISSUE.rpt of the report folder.
    /// </summary>
    public class TransferIssueForm : Form
    {
        private readonly CrystalDecisions.Windows.Forms.CrystalReportViewer crystalReportViewer1 = new CrystalDecisions.Windows.Forms.CrystalReportViewer();
        private string refno, location, session, firm;

        public TransferIssueForm()
        {
            crystalReportViewer1.Name = "crystalReportViewer1";
            crystalReportViewer1.Dock = DockStyle.Fill;
            Controls.Add(crystalReportViewer1);
            Name = "TransferIssueForm";
            Text = "TRANSFER ISSUE";
            Load += TransferIssueForm_Load;
        }

        /// <summary>The reference number, the location box of the opener, session and firm; called before Show.</summary>
        public void RDATA(string rno, ComboBox loc, string ssn, string fm)
        {
            refno = rno;
            location = loc.Text.Trim();
            session = ssn;
            firm = fm;
        }

        private void TransferIssueForm_Load(object sender, EventArgs e)
        {
            try
            {
                DataLAccess dlac = new DataLAccess();
                dlac.CreateConnection(firm, session);
                SqlDataAdapter da = new SqlDataAdapter("select * from APOS_Transfer_Issue where Reference_No=@Reference_No and Location=@Location and TISTATUS<>'Cancelled' and Session=@Session and Firm=@Firm", dlac.SqlCon);
                da.SelectCommand.Parameters.AddWithValue("@Reference_No", refno);
                da.SelectCommand.Parameters.AddWithValue("@Location", location);
                da.SelectCommand.Parameters.AddWithValue("@Session", session);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                DataTable dt = new DataTable();
                da.Fill(dt);
                ReportDocument rd = new ReportDocument();
                rd.Load(DataMAccess.ProgramFolder() + "TRANSFERISSUE.rpt");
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
