/*
 * Show reads the report folder from APOS_ReportPath on the main connection, then runs the caller's
 * query against the firm and session database that DataLAccess connects to. It binds @Session and
 * @Firm whether or not the query uses them, loads the .rpt file from the folder, gives it the
 * rows, and sets the FIRM and HEADER parameters before handing it to the viewer.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Windows.Forms;

namespace POS
{
    /// <summary>Runs a customer report's query on the firm's session database and shows it in the viewer.</summary>
    internal static class CustReport
    {
        internal static void Show(Form form, CrystalReportViewer viewer, string rpt, string firm, string session, string query)
        {
            try
            {
                DataMAccess dmac = new DataMAccess();
                dmac.CreateConnection();
                DataTable path = new DataTable();
                new SqlDataAdapter("select ReportPath from APOS_ReportPath", dmac.SqlCon).Fill(path);
                DataLAccess dlac = new DataLAccess();
                dlac.CreateConnection(firm, session);
                // A fresh connection is built from the session connection string; Fill opens and
                // closes it itself.
                SqlDataAdapter da = new SqlDataAdapter(query, new SqlConnection(dlac.SqlCon.ConnectionString));
                da.SelectCommand.Parameters.AddWithValue("@Session", session);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                DataTable dt = new DataTable();
                da.Fill(dt);
                ReportDocument report = new ReportDocument();
                // The stored path is joined directly, so it must end with a separator (for example
                // "D:\Reports\" + "CustomerDetail.rpt"). With no path row, only the file name is
                // used.
                report.Load((path.Rows.Count > 0 ? path.Rows[0][0].ToString() : "") + rpt);
                report.SetDataSource(dt);
                report.SetParameterValue("FIRM", firm);
                // HEADER is the form title followed by the session, such as "Customer Detail" plus
                // the session name.
                report.SetParameterValue("HEADER", form.Text + " " + session);
                viewer.ReportSource = report;
            }
            catch (Exception ex)
            {
                // Any failure, including a missing .rpt, is only shown in a message, and the
                // viewer stays empty.
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
