/*
 * Reads the firm and session out of the owner window's title and loads that session's start and
 * end dates into the two pickers. SHOW runs the SP_PROFITLOSS stored procedure for the chosen
 * range and shows its first four columns in the grid with Dr/Cr headings. EXCEL copies the grid
 * into a temporary .xlsx file with ClosedXML and opens it. Load must succeed before SHOW, because
 * firm, session and lcon are only set there.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using ClosedXML.Excel;

namespace POS
{
    public partial class PROFITLOSS : Form
    {
        /// <summary>
        /// Built in the constructor from dmac's connection string; used only for the session-date
        /// lookup in Load.
        /// </summary>
        SqlConnection con;
        /// <summary>
        /// Stays null until Load finishes parsing the title; SHOW runs the report on it.
        /// </summary>
        SqlConnection lcon;
        SqlDataAdapter da;
        DataSet ds;
        DataMAccess dmac = new DataMAccess();
        DataLAccess dlac = new DataLAccess();

        /// <summary>
        /// Both are parsed from Owner.Text in Load; if the title doesn't match, each becomes an
        /// empty string.
        /// </summary>
        string session;
        string firm;
        string frmdt, todt;

        public PROFITLOSS()
        {
            // Must come before the next line, which reads dmac.SqlCon.
            dmac.CreateConnection();
            con = new SqlConnection(dmac.SqlCon.ConnectionString);
            InitializeComponent();
        }
        public delegate void delPASSDATA(string fdt, string tdt, string fm, string ssn);

        private void BALANCESHEET_Load(object sender, EventArgs e)
        {
            try
            {
                // The form must be shown with an owner; otherwise Owner is null, the general catch
                // shows the error, and lcon is never created.
                string ssname = this.Owner.Text;
                // If "--" is missing, IndexOf gives -1, so the whole title is searched. For the
                // title "X ->B-@- S--12-13", Sess2 is "-12-13" and the regex below takes "12-13".
                string Sess2 = ssname.Substring(ssname.IndexOf("--") + 1);
                System.Text.RegularExpressions.Regex rgx = new System.Text.RegularExpressions.Regex(@"(\d+)[-](\d+)");
                System.Text.RegularExpressions.Match gmatch = rgx.Match(Sess2);
                session = gmatch.Value;
                string pattern = @"->(.*?)-@-";
                System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(ssname, pattern);
                // The lazy group takes the shortest text between the first "->" and the next
                // "-@-", which is "B" in the example above.
                firm = match.Groups[1].Value.Trim();              
                dlac.CreateConnection(firm, session);
                lcon = new SqlConnection(dlac.SqlCon.ConnectionString);

                // This query runs on con, not on the per-firm lcon.
                string sqlss = "select StartDate,EndDate from AUTO_Session where Session=@Session and Firm=@Firm";

                da = new SqlDataAdapter(sqlss, con);
                da.SelectCommand.Parameters.AddWithValue("@Session", session);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "AUTO_Session");
                // With no matching row, the pickers keep their default values.
                if (ds.Tables["AUTO_Session"].Rows.Count > 0)
                {
                    // An unreadable stored date throws and the rest of Load is skipped.
                    dateFROM.Value = Convert.ToDateTime(ds.Tables["AUTO_Session"].Rows[0]["StartDate"]);
                    dateTO.Value = Convert.ToDateTime(ds.Tables["AUTO_Session"].Rows[0]["EndDate"]);
                }

                dateFROM.Focus();                
            }
            catch (SqlException se)
            {
                MessageBox.Show(se.Message);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // Fill opens and closes a closed connection itself, so this Close changes nothing
                // after a normal run.
                con.Close();
            }
        }
        private void btnSHOW_Click(object sender, EventArgs e)
        {
            try
            {
                // If Load failed, lcon is null and Fill throws; the catch below shows the error.
                using (SqlCommand cmd = new SqlCommand("SP_PROFITLOSS", lcon))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // .Date drops the time of day, so both bounds reach the procedure as midnight
                    // of the chosen day.
                    cmd.Parameters.AddWithValue("@FromDate", dateFROM.Value.Date);
                    cmd.Parameters.AddWithValue("@ToDate", dateTO.Value.Date);
                    cmd.Parameters.AddWithValue("@Firm", firm);
                    cmd.Parameters.AddWithValue("@Session", session);


                    SqlDataAdapter sda = new SqlDataAdapter(cmd);
                    DataTable dt = new DataTable();
                    sda.Fill(dt);
                    dgvPLACCOUNT.DataSource = dt;
                    // The procedure must return at least four columns. With fewer, this throws
                    // after the grid is already bound, and the catch reports it.
                    dgvPLACCOUNT.Columns[0].HeaderText = "Expenses (Dr)";
                    dgvPLACCOUNT.Columns[1].HeaderText = "Amount";
                    dgvPLACCOUNT.Columns[2].HeaderText = "Income (Cr)";
                    dgvPLACCOUNT.Columns[3].HeaderText = "Amount";
                    dgvPLACCOUNT.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
                }
            }
            catch (SqlException se)
            {
                MessageBox.Show(se.Message);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // This closes con, not lcon. Fill has already opened and closed lcon.
                con.Close();
            }
        }
        private void btnEXCEL_Click(object sender, EventArgs e)
        {
            try
            {
                // Ticks in the name gives each export its own file. Files are left in the temp
                // folder.
                string path = Path.Combine(
                                Path.GetTempPath(),
                                string.Format("Export_{0}.xlsx", DateTime.Now.Ticks)
                              );
                // An empty grid exports nothing and shows no message. AllowUserToAddRows is false,
                // so no blank new-row line is counted.
                if (dgvPLACCOUNT.Rows.Count > 0)
                {
                    using (var wb = new XLWorkbook())
                    {
                        var ws = wb.Worksheets.Add("PROFIT LOSS");
                        int cols = dgvPLACCOUNT.Columns.Count;
                        // Rows 1 to 3 are merged title lines across all grid columns, row 4 holds
                        // the headers and data starts at row 5.
                        var attest = ws.Range(1, 1, 1, cols).Merge();
                        attest.Value = firm + " - " + session;
                        attest.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                        attest.Style.Font.Bold = true;
                        attest.Style.Font.FontSize = 16;                       
                        attest.Style.Alignment.WrapText = true;

                        var header = ws.Range(2, 1, 2, cols).Merge();
                        header.Value = "PROFIT AND LOSS SHEET";
                        header.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                        header.Style.Font.Bold = true;
                        header.Style.Font.FontSize = 12;
                        header.Style.Alignment.WrapText = true;

                        // Report Period From
                        var dt = ws.Range(3, 1, 3, cols).Merge();
                       
                        // Uses the pickers' displayed text, so the dates appear in their "dd MMMM
                        // yyyy" format.
                        dt.Value = "Report Period From: " + dateFROM.Text + " to " + dateTO.Text;
                        dt.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                        dt.Style.Font.Bold = false;
                        dt.Style.Font.FontSize = 11;
                        dt.Style.Alignment.WrapText = true;

                        
                        for (int i = 0; i < cols; i++)
                        {
                            var hc = ws.Cell(4, i + 1);
                            hc.Value = dgvPLACCOUNT.Columns[i].HeaderText;
                            hc.Style.Font.Bold = true;                           
                            hc.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Left;
                            hc.Style.Alignment.Vertical = XLAlignmentVerticalValues.Center;
                            hc.Style.Alignment.WrapText = true;
                        }
                       

                       
                        for (int r = 0; r < dgvPLACCOUNT.Rows.Count; r++)
                        {
                            for (int c = 0; c < cols; c++)
                            {
                                var val = dgvPLACCOUNT.Rows[r].Cells[c].Value;
                                // r + 5 skips the three title rows and the header row; c + 1
                                // converts to ClosedXML's 1-based columns.
                                ws.Cell(r + 5, c + 1).Value = val?.ToString();  // safe null-checking
                            }
                        }

                        // Auto-fit columns & rows
                        ws.Columns().AdjustToContents();
                        ws.Rows().AdjustToContents();

                        // The file must be saved before the shell is asked to open it.
                        wb.SaveAs(path);

                        // UseShellExecute makes the OS open the file with whatever program handles
                        // .xlsx.
                        Process.Start(new ProcessStartInfo(path)
                        {
                            UseShellExecute = true
                        });
                    }
                }
            }
            catch (Exception err)
            {
                // Unlike the other handlers, this shows the full exception text with its stack
                // trace.
                MessageBox.Show(err.ToString());
            }
        }

        private void dgvPLACCOUNT_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // Stops the first row from appearing selected after each new result is bound.
            dgvPLACCOUNT.ClearSelection();
        }
        private void btnCLOSE_Click(object sender, EventArgs e)
        {
            // Uses the same OK/Cancel confirmation as the tool-strip button and the Escape key.
            if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
            {
                Close();
            }
        }
        private void toolStripClose_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
            {
                Close();
            }
        }
        private void BALANCESHEET_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview lets the form see Enter first. Enter then moves focus forward like Tab,
            // wrapping after the last control, and SuppressKeyPress keeps the key from reaching
            // the focused control.
            if (e.KeyCode == Keys.Return)
            {
                e.SuppressKeyPress = true;
                this.SelectNextControl(this.ActiveControl, true, true, true, true);
            }
            if (e.KeyCode == Keys.Escape)
            {
                if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
                {
                    Close();
                }
                // Cancel also ends here, leaving the form open.
                return;
            }
        }
    }
}
