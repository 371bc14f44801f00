/*
 * Lists the three rates of one item and returns the picked one through the opener's PassRate. DATA
 * must run before the form loads, because Load reads the code and MRP boxes it stores. Load puts
 * the first matching database row into a two-column table for the grid. Enter or a double-click
 * picks the current row, and Escape closes without a pick. FormClosed re-enables the owner in
 * every case.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace POS
{
    /// <summary>
    /// The rate list that billing, modify, return and barcode screens open when an item has a
    /// second or third rate at the chosen MRP: it shows Rate_F, Rate_S and Rate_T of APOS_TempRate
    /// for the item, MRP, location and firm, and hands the chosen rate to the opener's PassRate.
    /// The opener is disabled while the list is open.
    /// </summary>
    public partial class RATELIST : Form
    {
        /// <summary>
        /// Declared dynamic, so PassRate is bound at run time, and an opener without a PassRate
        /// taking one string fails only when a row is picked.
        /// </summary>
        private readonly dynamic ownerForm;
        private TextBox code, mrp;
        private string loc, firm, session;
        private SqlConnection con;
        private DataLAccess dlac = new DataLAccess();

        public RATELIST(Form owner)
        {
            InitializeComponent();
            ownerForm = owner;
        }

        /// <summary>
        /// The boxes themselves are kept, not their text, so Load reads whatever they hold when the
        /// form loads.
        /// </summary>
        public void DATA(TextBox code, TextBox mrp, string pcode, string loc, string fm, string ssn, string rtext)
        {
            this.code = code;
            this.mrp = mrp;
            this.loc = loc;
            firm = fm;
            session = ssn;
        }

        private void RATELIST_Load(object sender, EventArgs e)
        {
            // Owner is the form's own Owner property and must be set by showing the list with an
            // owner; SELECTROW and FormClosed turn it back on.
            Owner.Enabled = false;
            Text = "Rate List " + code.Text.Trim() + " MRP " + mrp.Text.Trim();
            try
            {
                dlac.CreateConnection(firm, session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);
                SqlDataAdapter da = new SqlDataAdapter("select Rate_F,Rate_S,Rate_T from APOS_TempRate where MRP=@MRP and Location=@Location and Firm=@Firm and Item_Code=@Item_Code", con);
                da.SelectCommand.Parameters.AddWithValue("@Item_Code", code.Text.Trim());
                da.SelectCommand.Parameters.AddWithValue("@MRP", mrp.Text.Trim());
                da.SelectCommand.Parameters.AddWithValue("@Location", loc);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                DataTable dt = new DataTable();
                da.Fill(dt);
                DataTable rates = new DataTable();
                rates.Columns.Add("Rate Type");
                rates.Columns.Add("Rate");
                // Only the first matching row is read; with none the grid has its two columns and
                // no rows.
                if (dt.Rows.Count > 0)
                {
                    // A row with Rate_F 100, Rate_S 95 and Rate_T 90 gives three grid rows, and
                    // the Rate cell text of the picked one, such as "95", is what PassRate
                    // receives.
                    rates.Rows.Add("Rate F", dt.Rows[0]["Rate_F"].ToString());
                    rates.Rows.Add("Rate S", dt.Rows[0]["Rate_S"].ToString());
                    rates.Rows.Add("Rate T", dt.Rows[0]["Rate_T"].ToString());
                }
                dgvRATE.DataSource = rates;
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void SELECTROW()
        {
            // On an empty grid there is no current row, so Enter leaves the list open.
            if (dgvRATE.CurrentRow == null)
            {
                return;
            }
            Owner.Enabled = true;
            ownerForm.PassRate(dgvRATE.CurrentRow.Cells["Rate"].Value.ToString());
            Close();
        }

        private void dgvRATE_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A double-click on the column header has RowIndex -1 and must not pick a rate.
            if (e.RowIndex >= 0)
            {
                SELECTROW();
            }
        }

        private void RATELIST_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // The key is marked handled so that, after the row is picked, it is not passed on.
                e.SuppressKeyPress = true;
                SELECTROW();
            }
            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
        }

        private void RATELIST_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing without a pick, by Escape or the close box, also re-enables the owner here.
            Owner.Enabled = true;
        }
    }
}
