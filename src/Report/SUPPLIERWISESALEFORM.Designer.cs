namespace POS.Report
{
    partial class SUPPLIERWISESALEFORM
    {
        private System.ComponentModel.IContainer components = null;
        private CrystalDecisions.Windows.Forms.CrystalReportViewer crystalReportViewer1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.crystalReportViewer1 = new CrystalDecisions.Windows.Forms.CrystalReportViewer();
            this.SuspendLayout();
            this.crystalReportViewer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.crystalReportViewer1.Name = "crystalReportViewer1";
            this.crystalReportViewer1.TabIndex = 0;
            this.ClientSize = new System.Drawing.Size(800, 500);
            this.Controls.Add(this.crystalReportViewer1);
            this.KeyPreview = true;
            this.Name = "SUPPLIERWISESALEFORM";
            this.Text = "SUPPLIER WISE SALE REPORT";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.SUPPLIERWISESALEFORM_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SUPPLIERWISESALEFORM_KeyDown);
            this.ResumeLayout(false);
        }
    }
}
