/*
 * Reads the firm and session from the owner window's title, loads that session's start and end
 * dates from the database behind `con`, and fills the pickers with them. SHOW runs the
 * `SP_TRADINGACCOUNT` stored procedure on the firm/session database behind `lcon` and binds the
 * result, with its Debit and Credit columns, to the grid. EXCEL copies the grid into a new
 * workbook in the temp folder and opens it. Load must complete before SHOW, because `firm`,
 * `session` and `lcon` are all set there. The close button, the toolbar close button and Escape
 * all ask for confirmation first.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using ClosedXML.Excel;

namespace POS
{
    public partial class TRADINGACCOUNT : Form
    {
        /// <summary>
        /// Built in the constructor from the `dmac` connection string; it is used only to read
        /// `AUTO_Session`.
        /// </summary>
        private SqlConnection con;
        /// <summary>
        /// Per-firm connection, created in Load once `firm` and `session` are known; SHOW depends
        /// on it.
        /// </summary>
        private SqlConnection lcon;
        private SqlDataAdapter da;
        private DataSet ds;
        DataMAccess dmac = new DataMAccess();
        DataLAccess dlac = new DataLAccess();
        /// <summary>
        /// Parsed from the owner's title in Load, then passed to the stored procedure and printed
        /// in the export title.
        /// </summary>
        string session;
        string firm;
        string frmdt;
        string todt;

        public TRADINGACCOUNT()
        {
            // `CreateConnection` has to run before `SqlCon` is read; `con` takes only its
            // connection string, so it is a separate, unopened connection.
            dmac.CreateConnection();
            con = new SqlConnection(dmac.SqlCon.ConnectionString);
            InitializeComponent();
        }

        private void TRADINGACCOUNT_Load(object sender, EventArgs e)
        {
            try
            {
                // The form must be shown with an owner; otherwise `Owner` is null and the general
                // catch shows the exception message.
                string str = this.Owner.Text;
                // If the title contains no "--", `IndexOf` returns -1 and the +1 makes it 0, so
                // the whole title is searched. Example: for "X --5-6 ->Shop A -@-", `sess` is
                // "-5-6 ->Shop A -@-" and the regex takes the first digits-dash-digits run, "5-6";
                // if nothing matches, `session` is empty.
                string sess = str.Substring(str.IndexOf("--") + 1);
                Regex reg = new Regex(@"(\d+)[-](\d+)");
                Match match = reg.Match(sess);
                session = match.Value;


                // Lazily captures the text between "->" and the first following "-@-" in the full
                // title, so the example title gives "Shop A" after Trim; if there is no match, the
                // result is an empty string.
                String pattern2 = @"->(.*?)-@-";
                Match match2 = Regex.Match(str, pattern2);
                firm = match2.Groups[1].Value.Trim();

                dlac.CreateConnection(firm, session);
                lcon = new SqlConnection(dlac.SqlCon.ConnectionString);

                string sql1 = "select StartDate,EndDate from AUTO_Session where Session=@Session and Firm=@Firm";
                da = new SqlDataAdapter(sql1, con);
                da.SelectCommand.Parameters.AddWithValue("@Session", session);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);

                ds = new DataSet();
                // `Fill` opens `con` and closes it again itself, so the `Close` in finally does
                // nothing more when this succeeds.
                da.Fill(ds, "AUTO_Session");

                // If the session has no row, both pickers keep their default values.
                if (ds.Tables["AUTO_Session"].Rows.Count > 0)
                {
                    dateFROM.Value = Convert.ToDateTime(ds.Tables["AUTO_Session"].Rows[0]["StartDate"]);
                    dateTO.Value = Convert.ToDateTime(ds.Tables["AUTO_Session"].Rows[0]["EndDate"]);
                }
                dateFROM.Focus();
            }
            catch (SqlException err)
            {
                MessageBox.Show(err.Message);
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
            }
            finally
            {
                con.Close();
            }
        }

        private void btnSHOW_Click(object sender, EventArgs e)
        {
            try
            {
                string sql = "SP_TRADINGACCOUNT";
                using (SqlCommand cmd = new SqlCommand(sql, lcon))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // `.Date` drops the time of day, so only the calendar dates are passed.
                    cmd.Parameters.AddWithValue("@FromDate", dateFROM.Value.Date);
                    cmd.Parameters.AddWithValue("@ToDate", dateTO.Value.Date);
                    cmd.Parameters.AddWithValue("@Firm", firm);
                    cmd.Parameters.AddWithValue("@Session", session);

                    SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                    DataTable dt = new DataTable();
                    adapter.Fill(dt);
                    // Each click binds a fresh table, replacing earlier results.
                    dgvTRADINGACCOUNT.DataSource = dt;
                    // If the result has no column named Debit or Credit, the indexer gives null
                    // and the resulting exception is shown as a message. "N2" shows two decimals
                    // with group separators, e.g. 1234.5 as "1,234.50" under an English culture.
                    dgvTRADINGACCOUNT.Columns["Debit"].DefaultCellStyle.Format = "N2";
                    dgvTRADINGACCOUNT.Columns["Credit"].DefaultCellStyle.Format = "N2";
                    this.dgvTRADINGACCOUNT.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
                }
            }
            catch (SqlException err)
            {
                MessageBox.Show(err.Message);
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
            }
            finally
            {
                con.Close();
            }

        }

        private void btnEXCEL_Click(object sender, EventArgs e)
        {
            try
            {
                // Ticks in the name give each export its own file.
                string filePath = Path.Combine(
                    Path.GetTempPath(),
                    $"Export_{DateTime.Now.Ticks}.xlsx");

                // Adding rows is disabled, so `Count` is the number of data rows; an empty grid
                // writes nothing and shows no message.
                if (dgvTRADINGACCOUNT.Rows.Count > 0)
                {
                    using (var workbook = new ClosedXML.Excel.XLWorkbook())
                    {
                        var worksheet = workbook.Worksheets.Add("TRADING ACCOUNT");
                        int columnCount = dgvTRADINGACCOUNT.Columns.Count;

                        // Rows 1 to 3 are merged title rows spanning every grid column, headers go
                        // in row 4, and grid row 0 lands in sheet row 5.
                        var titleRange = worksheet.Range(1, 1, 1, columnCount).Merge();
                        titleRange.Value = firm + " - " + session;
                        titleRange.Style.Alignment.Horizontal = ClosedXML.Excel.XLAlignmentHorizontalValues.Left;
                        titleRange.Style.Font.Bold = true;
                        titleRange.Style.Font.FontSize = 16;
                        titleRange.Style.Alignment.WrapText = true;


                        var subTitleRange = worksheet.Range(2, 1, 2, columnCount).Merge();
                        subTitleRange.Value = "TRADING ACCOUNT SHEET";
                        subTitleRange.Style.Alignment.Horizontal = ClosedXML.Excel.XLAlignmentHorizontalValues.Left;
                        subTitleRange.Style.Font.Bold = true;
                        subTitleRange.Style.Font.FontSize = 12;
                        subTitleRange.Style.Alignment.WrapText = true;


                        var dateRange = worksheet.Range(3, 1, 3, columnCount).Merge();
                        dateRange.Value = "Report Period From: " + dateFROM.Text + " to " + dateTO.Text;
                        dateRange.Style.Alignment.Horizontal = ClosedXML.Excel.XLAlignmentHorizontalValues.Left;
                        dateRange.Style.Font.Bold = false;
                        dateRange.Style.Font.FontSize = 11;
                        dateRange.Style.Alignment.WrapText = true;

                        for (int i = 0; i < columnCount; i++)
                        {
                            var cell = worksheet.Cell(4, i + 1);
                            cell.Value = dgvTRADINGACCOUNT.Columns[i].HeaderText;
                            cell.Style.Font.Bold = true;
                            cell.Style.Alignment.Horizontal = ClosedXML.Excel.XLAlignmentHorizontalValues.Left;
                            cell.Style.Alignment.Vertical = ClosedXML.Excel.XLAlignmentVerticalValues.Center;
                            cell.Style.Alignment.WrapText = true;
                        }

                        for (int row = 0; row < dgvTRADINGACCOUNT.Rows.Count; row++)
                        {
                            for (int col = 0; col < columnCount; col++)
                            {
                                var value = dgvTRADINGACCOUNT.Rows[row].Cells[col].Value;
                                // The raw cell value is written as a string, so the grid's N2
                                // display format is not carried over and numbers arrive as text.
                                worksheet.Cell(row + 5, col + 1).Value = value?.ToString();
                            }
                        }

                        worksheet.Columns().AdjustToContents();
                        worksheet.Rows().AdjustToContents();

                        workbook.SaveAs(filePath);
                        // Shell execution opens the file in whatever program is associated with
                        // .xlsx.
                        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(filePath) { UseShellExecute = true });
                    }
                }
            }
            catch (Exception ex)
            {
                // `ToString` includes the stack trace along with the message.
                MessageBox.Show(ex.ToString());
            }
        }


        private void dgvTRADINGACCOUNT_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // Runs after every bind, so no row starts out highlighted.
            dgvTRADINGACCOUNT.ClearSelection();
        }

        private void btnCLOSE_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
            {
                this.Close();
            }
        }

        private void toolStripClose_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
            {
                this.Close();
            }
        }

        /// <summary>
        /// The designer sets `KeyPreview`, so these keys reach the form before the focused control.
        /// </summary>
        private void TRADINGACCOUNT_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Stops the Enter key from reaching the control; focus then moves to the next tab
                // stop, wrapping back to the first after the last.
                e.SuppressKeyPress = true;
                this.SelectNextControl(this.ActiveControl, true, true, true, true);
            }
            if (e.KeyCode == Keys.Escape)
            {
                if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
                {
                    this.Close();
                }
                return;
            }
        }

        public delegate void delPASSDATA(string fdt, string tdt, string fm, string ssn);
    }
}
