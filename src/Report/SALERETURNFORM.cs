/*
 * Loads one credit note's lines and totals and shows them in a report viewer. The caller sets the
 * note through DATA before showing the form. The Load handler then reads the report folder and
 * print texts from the master connection through Value, and reads the note rows from the firm and
 * session's data connection. It binds those rows to the report file chosen by btype, and any
 * failure shows an error box and leaves the viewer empty.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Windows.Forms;

namespace POS.Report
{
    /// <summary>
    /// The sale return screen's print preview: the credit note in its number box, in the credit note
    /// format named by CNTYPE (the report file &lt;format&gt;.rpt of the report folder), with the firm's
    /// name and footer text as the printed note has them.
    /// </summary>
    public class SALERETURNFORM : Form
    {
        /// <summary>
        /// Set only by DATA; if DATA is never called, Load queries with these empty defaults.
        /// </summary>
        private string billno = "", pcode = "", firm = "", session = "", btype = "";
        private CrystalReportViewer crystalReportViewer1;

        public SALERETURNFORM()
        {
            crystalReportViewer1 = new CrystalReportViewer { Name = "crystalReportViewer1", Dock = DockStyle.Fill };
            Controls.Add(crystalReportViewer1);
            ClientSize = new System.Drawing.Size(800, 500);
            Name = "SALERETURNFORM";
            Text = "CREDIT NOTE";
            Load += SALERETURNFORM_Load;
        }

        /// <summary>
        /// Copies the trimmed box text at call time, so later edits to the box do not change what
        /// Load reads.
        /// </summary>
        public void DATA(TextBox bno, string pcode, string fm, string ssn, string btype)
        {
            billno = bno.Text.Trim();
            this.pcode = pcode;
            firm = fm;
            session = ssn;
            this.btype = btype;
        }

        private void SALERETURNFORM_Load(object sender, EventArgs e)
        {
            try
            {
                DataMAccess dmac = new DataMAccess();
                dmac.CreateConnection();
                DataLAccess dlac = new DataLAccess();
                dlac.CreateConnection(firm, session);
                // A fresh connection from the data connection string; the adapter opens and closes
                // it itself during Fill.
                SqlConnection con = new SqlConnection(dlac.SqlCon.ConnectionString);
                string reportpath = Value(dmac.SqlCon, "select ReportPath from APOS_ReportPath");
                // Each credit line is joined to its print header on bill number, POS, session and
                // firm, so every row carries the note totals, original invoice and customer code
                // beside the line values.
                SqlDataAdapter da = new SqlDataAdapter("SELECT APOS_Credit.Bill_No,APOS_Credit.Date,APOS_Credit.Item_Code,APOS_Credit.Item_Description,APOS_Credit.MRP,"
                    + "APOS_Credit.Quantity,APOS_Credit.Rate,APOS_Credit.SubTotal,APOS_Credit.Discount,APOS_Credit.Tax_Code,APOS_Credit.VAT,APOS_Credit.NetAmount,"
                    + "APOS_CreditPrint.Taxable_Amt,APOS_CreditPrint.VAT AS TotalVAT,APOS_CreditPrint.Round_Value,APOS_CreditPrint.Amount,APOS_CreditPrint.OInvoice,"
                    + "APOS_CreditPrint.Cust_Code FROM APOS_Credit INNER JOIN APOS_CreditPrint ON APOS_Credit.Bill_No=APOS_CreditPrint.Bill_No and "
                    + "APOS_Credit.POS_Code=APOS_CreditPrint.POS_Code and APOS_Credit.Session=APOS_CreditPrint.Session and APOS_Credit.Firm=APOS_CreditPrint.Firm "
                    + "where APOS_CreditPrint.Bill_No=@Bill_No and APOS_CreditPrint.POS_Code=@POS_Code and APOS_CreditPrint.Firm=@Firm and APOS_CreditPrint.Session=@Session", con);
                da.SelectCommand.Parameters.AddWithValue("@Bill_No", billno);
                // A null POS code is sent as an empty string.
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode ?? "");
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                da.SelectCommand.Parameters.AddWithValue("@Session", session);
                DataTable dt = new DataTable();
                da.Fill(dt);
                ReportDocument rd = new ReportDocument();
                // An empty path falls back to the fixed folder, so btype "CN" with no stored path
                // loads C:\NORVENO\CN.rpt; a stored path must end in a backslash because btype is
                // appended directly.
                rd.Load((reportpath.Length > 0 ? reportpath : @"C:\NORVENO\") + btype + ".rpt");
                rd.SetDataSource(dt);
                rd.SetParameterValue("HEADER", firm);
                // Value binds the firm to @Firm, so the firm is looked up by company name; with no
                // matching row, CSNAME is empty.
                rd.SetParameterValue("CSNAME", Value(dmac.SqlCon, "select CS_Name from AUTO_Firm where Company_Name=@Firm"));
                rd.SetParameterValue("SNO", Value(dmac.SqlCon, "select CPrintText from PCS_INFO where User_Level='Admin'"));
                crystalReportViewer1.ReportSource = rd;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns the first column of the first row as text, or an empty string when no row comes
        /// back; a database NULL also becomes empty through ToString.
        /// </summary>
        private string Value(SqlConnection connection, string query)
        {
            SqlDataAdapter da = new SqlDataAdapter(query, connection);
            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
            DataTable table = new DataTable();
            da.Fill(table);
            return table.Rows.Count > 0 ? table.Rows[0][0].ToString() : "";
        }
    }
}
