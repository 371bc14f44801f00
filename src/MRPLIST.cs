/*
 * Lists the MRP rows of one item and hands the picked MRP back to the opener. DATA must run before
 * Show, since Load reads the item code box, POS code, location, firm and session that DATA stores.
 * Load then disables Owner and fills the grid from that firm and session's database. A
 * double-click on a row or Enter calls SELECTROW, which re-enables Owner, calls PassMRP on the
 * constructor's form and closes; Escape just closes. Owner and the constructor's form are read
 * separately, so the opener has to be both.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace POS
{
    /// <summary>
    /// The MRP list that billing, order and modify screens open when an item has more than one
    /// APOS_TempRate row at the POS and location: it shows each MRP with its rate and stock, and
    /// hands the chosen MRP to the opener's PassMRP. The opener is disabled while it is open.
    /// </summary>
    public partial class MRPLIST : Form
    {
        private readonly dynamic ownerForm;
        private TextBox code;
        private string pcode, loc, firm, session;
        private SqlConnection con;
        private DataLAccess dlac = new DataLAccess();

        public MRPLIST(Form owner)
        {
            InitializeComponent();
            ownerForm = owner;
        }

        public void DATA(TextBox code, string pcode, string loc, string fm, string ssn, string text)
        {
            this.code = code;
            this.pcode = pcode;
            this.loc = loc;
            firm = fm;
            session = ssn;
        }

        private void MRPLIST_Load(object sender, EventArgs e)
        {
            Owner.Enabled = false;
            Text = "MRP List " + code.Text.Trim();
            try
            {
                dlac.CreateConnection(firm, session);
                // The adapter gets its own connection built from the session connection string,
                // and Fill opens and closes it by itself.
                con = new SqlConnection(dlac.SqlCon.ConnectionString);
                SqlDataAdapter da = new SqlDataAdapter("select MRP,Rate_F,QOH from APOS_TempRate where Item_Code=@Item_Code and POS_Code=@POS_Code and Location=@Location and Firm=@Firm order by MRP", con);
                da.SelectCommand.Parameters.AddWithValue("@Item_Code", code.Text.Trim());
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode);
                da.SelectCommand.Parameters.AddWithValue("@Location", loc);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                DataTable dt = new DataTable();
                da.Fill(dt);
                dgvMRP.DataSource = dt;
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void SELECTROW()
        {
            // With no current row, as when the query found nothing, Enter does nothing and the
            // window stays open.
            if (dgvMRP.CurrentRow == null)
            {
                return;
            }
            Owner.Enabled = true;
            ownerForm.PassMRP(dgvMRP.CurrentRow.Cells["MRP"].Value.ToString());
            Close();
        }

        private void dgvMRP_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A double-click on the column header gives RowIndex -1 and is ignored.
            if (e.RowIndex >= 0)
            {
                SELECTROW();
            }
        }

        private void MRPLIST_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Suppressing the key keeps the grid from also handling Enter as a move to the
                // next row.
                e.SuppressKeyPress = true;
                SELECTROW();
            }
            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
        }

        private void MRPLIST_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Runs however the window closes, so Escape or the close box also re-enable the
            // opener.
            Owner.Enabled = true;
        }
    }
}
