/*
 * Lists the firm's bills for one session that match the search text, shows the lines of the
 * selected bill, and reprints that bill through a Crystal report. SBDATA has to run before the
 * form loads, because the Load handler's first query uses the connection, firm and session it
 * stores. Control moves in a chain: typing reloads the bill grid, a change of bill selection
 * reloads the line grid, and Reprint reads the current bill row again. Reprint also gets the
 * report folder from a second database connection, separate from the one the queries use.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Windows.Forms;

namespace POS
{
    /// <summary>
    /// Finds saved bills of the session by bill number, customer code or mobile number, shows the
    /// lines of the one selected, and reprints it (marked "DUPLICATE") in the bill layout of its
    /// POS, in a report window.
    /// </summary>
    public class SEARCHBILL : Form
    {
        private readonly TextBox txtSearch = new TextBox();
        private readonly DataGridView dgvBILLS = new DataGridView();
        private readonly DataGridView dgvITEMS = new DataGridView();
        private readonly Button btnREPRINT = new Button();
        /// <summary>
        /// dlac gives the firm and session database used by every query; dmac gives the database
        /// that holds APOS_ReportPath.
        /// </summary>
        private readonly DataLAccess dlac = new DataLAccess();
        private readonly DataMAccess dmac = new DataMAccess();
        /// <summary>
        /// Stays null until SBDATA runs; Fill passes it to each data adapter.
        /// </summary>
        private SqlConnection con;
        private string firm, session;

        public SEARCHBILL()
        {
            Name = "SEARCHBILL";
            Text = "SEARCH BILL";
            ClientSize = new Size(760, 460);
            StartPosition = FormStartPosition.CenterScreen;
            KeyPreview = true;
            txtSearch.Name = "txtSearch";
            txtSearch.SetBounds(12, 12, 300, 24);
            btnREPRINT.Name = "btnREPRINT";
            btnREPRINT.Text = "REPRINT";
            btnREPRINT.SetBounds(628, 10, 120, 28);
            foreach (DataGridView g in new[] { dgvBILLS, dgvITEMS })
            {
                g.ReadOnly = true;
                g.AllowUserToAddRows = false;
                g.MultiSelect = false;
                g.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            }
            dgvBILLS.Name = "dgvBILLS";
            dgvBILLS.SetBounds(12, 46, 736, 200);
            dgvITEMS.Name = "dgvITEMS";
            dgvITEMS.SetBounds(12, 254, 736, 194);
            // Every keystroke runs the bill query again, with no delay between keystrokes.
            txtSearch.TextChanged += (s, e) => BILLS();
            // Rebinding the bill grid also changes its selection, so the line grid follows each
            // new search as well as each click.
            dgvBILLS.SelectionChanged += (s, e) => ITEMS();
            btnREPRINT.Click += btnREPRINT_Click;
            // KeyPreview lets Escape close the form whichever control has focus.
            KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) Close(); };
            // The search box is empty at load, so the pattern is %% and every bill with a non-null
            // number is listed.
            Load += (s, e) => BILLS();
            Controls.AddRange(new Control[] { txtSearch, btnREPRINT, dgvBILLS, dgvITEMS });
        }

        /// <summary>
        /// Must be called before Show, since the Load handler queries through the connection built
        /// here.
        /// </summary>
        public void SBDATA(string fm, string ssn)
        {
            firm = fm;
            session = ssn;
            dlac.CreateConnection(firm, session);
            con = new SqlConnection(dlac.SqlCon.ConnectionString);
        }

        private DataTable Fill(string query, params object[] nameValues)
        {
            SqlDataAdapter da = new SqlDataAdapter(query, con);
            for (int i = 0; i + 1 < nameValues.Length; i += 2)
            {
                da.SelectCommand.Parameters.AddWithValue((string)nameValues[i], nameValues[i + 1]);
            }
            DataTable dt = new DataTable();
            da.Fill(dt);
            return dt;
        }

        private void BILLS()
        {
            try
            {
                // The trimmed text is wrapped in wildcards, so "12" becomes %12% and matches bill
                // 1203, customer code C12 or any mobile number containing 12. The left join keeps
                // bills with no customer row; such bills can match only by bill number or customer
                // code. Newest bills come first.
                dgvBILLS.DataSource = Fill("select APOS_BillPrint.Bill_No,APOS_BillPrint.Date,APOS_BillPrint.POS_Code,APOS_BillPrint.Cust_Code,APOS_Customer.Cust_Name,APOS_Customer.Cust_MobileNo,APOS_BillPrint.Amount,APOS_BillPrint.Sett_Mode,APOS_BillPrint.Bill_Status from APOS_BillPrint left join APOS_Customer on APOS_BillPrint.Cust_Code=APOS_Customer.Cust_Code " +
                    "where APOS_BillPrint.Session=@Session and APOS_BillPrint.Firm=@Firm and (APOS_BillPrint.Bill_No like @Search or APOS_BillPrint.Cust_Code like @Search or APOS_Customer.Cust_MobileNo like @Search) order by APOS_BillPrint.Date desc,APOS_BillPrint.Bill_No desc",
                    "@Session", session, "@Firm", firm, "@Search", "%" + txtSearch.Text.Trim() + "%");
            }
            catch (SqlException ex)
            {
                // On a SQL error the grid keeps whatever it was bound to before.
                MessageBox.Show(ex.Message, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Builds its filter from the current bill row's Bill_No and POS_Code, together with the
        /// firm and session. The line grid and the reprint therefore read the same lines.
        /// </summary>
        private DataTable BillLines()
        {
            DataGridViewRow bill = dgvBILLS.CurrentRow;
            // Sorting by length and then by value puts text serials in numeric order, so "2" comes
            // before "10".
            return Fill("select S_No,Bill_No,Date,POS_Code,Item_Code,Item_Description,MRP,Quantity,Item_Rate,SubTotal,Discount,Tax_Code,VAT,NetAmount from APOS_Billing where Bill_No=@Bill_No and POS_Code=@POS_Code and Session=@Session and Firm=@Firm order by len(S_No),S_No",
                "@Bill_No", bill.Cells["Bill_No"].Value.ToString(), "@POS_Code", bill.Cells["POS_Code"].Value.ToString(), "@Session", session, "@Firm", firm);
        }

        private void ITEMS()
        {
            // The current row is null when a search finds no bills; the line grid is then cleared.
            if (dgvBILLS.CurrentRow == null)
            {
                dgvITEMS.DataSource = null;
                return;
            }
            dgvITEMS.DataSource = BillLines();
        }

        private void btnREPRINT_Click(object sender, EventArgs e)
        {
            if (dgvBILLS.CurrentRow == null)
            {
                MessageBox.Show("Select a bill to reprint", "EMPTY", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            dmac.CreateConnection();
            DataTable path = new DataTable();
            new SqlDataAdapter("select ReportPath from APOS_ReportPath", dmac.SqlCon).Fill(path);
            // Uses the first row's path if it is non-empty, otherwise a fixed default folder. The
            // file name is appended directly, so the path must end with a separator.
            string reportpath = path.Rows.Count > 0 && !string.IsNullOrEmpty(path.Rows[0][0].ToString()) ? path.Rows[0][0].ToString() : "C:\\NORVENO\\";
            DataTable info = Fill("select Bill_Type from APOS_SaleInfo where POS_Code=@POS_Code and Firm=@Firm", "@POS_Code", dgvBILLS.CurrentRow.Cells["POS_Code"].Value.ToString(), "@Firm", firm);
            ReportDocument rd = new ReportDocument();
            // The report file is named after the POS's Bill_Type: the folder D:\R\ and the type A4
            // give D:\R\A4.rpt. With no APOS_SaleInfo row the file name is just ".rpt".
            rd.Load(reportpath + (info.Rows.Count > 0 ? info.Rows[0][0].ToString() : "") + ".rpt");
            rd.SetDataSource(BillLines());
            rd.SetParameterValue("CMPNAME", firm);
            rd.SetParameterValue("BILLCOPY", "DUPLICATE");
            // Each click opens a new window that is not modal, so several reprints can be open at
            // once.
            Form report = new Form { Name = "REPRINTBILL", Text = "BILL " + dgvBILLS.CurrentRow.Cells["Bill_No"].Value, WindowState = FormWindowState.Maximized };
            report.Controls.Add(new CrystalReportViewer { Name = "crystalReportViewer1", Dock = DockStyle.Fill, ReportSource = rd });
            report.Show();
        }
    }
}
