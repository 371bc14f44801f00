using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Windows.Forms;

namespace POS.Report
{
    /// <summary>Releases the report that a report window's viewer shows, when the window closes.</summary>
    internal static class ShownReport
    {
        public static void Close(CrystalReportViewer viewer)
        {
            ReportDocument shown = viewer == null ? null : viewer.ReportSource as ReportDocument;
            if (shown != null)
            {
                viewer.ReportSource = null;
                shown.Close();
                shown.Dispose();
            }
        }
    }
}
