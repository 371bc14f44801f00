// Stands in for the Crystal Reports runtime: the report viewer control of CrystalDecisions.Windows.Forms.
// It shows the report's first data table in a read-only grid.
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;

namespace CrystalDecisions.Windows.Forms
{
    public enum ToolPanelViewType { None }

    public class CrystalReportViewer : Control
    {
        private readonly DataGridView grid = new DataGridView
        {
            Dock = DockStyle.Fill,
            ReadOnly = true,
            AllowUserToAddRows = false,
            AllowUserToDeleteRows = false,
        };
        private object reportSource;

        public CrystalReportViewer() { Controls.Add(grid); }

        public object ReportSource
        {
            get { return reportSource; }
            set
            {
                reportSource = value;
                grid.DataSource = (value as ReportDocument)?.FirstTable;
            }
        }

        public int ActiveViewIndex { get; set; }
        public BorderStyle BorderStyle { get { return grid.BorderStyle; } set { grid.BorderStyle = value; } }
        /// <summary>
        /// These Show flags are only stored, since the grid has no toolbar, unlike the Crystal
        /// viewer, where they hide its buttons.
        /// </summary>
        public bool ShowCloseButton { get; set; }
        public bool ShowExportButton { get; set; }
        public bool ShowLogo { get; set; }
        public bool ShowRefreshButton { get; set; }
        public ToolPanelViewType ToolPanelView { get; set; }
    }
}
