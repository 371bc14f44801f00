using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

namespace POS
{
    /// <summary>
    /// The pending estimates of a POS and location (APOS_OrderPrint with Order_Status "P" and
    /// Order_Type "E-Estimate"), for billing: the chosen one goes back to the billing screen's
    /// GetOrderNo, which loads its lines, advance and customer.
    /// </summary>
    public class EstimateBookingNo : Form
    {
        private readonly dynamic ownerForm;
        private readonly DataGridView dgvORDER = new DataGridView();
        private readonly DataLAccess dlac = new DataLAccess();
        private string pcode, session, firm, loc, type;

        public EstimateBookingNo(Form owner)
        {
            ownerForm = owner;
            Name = "EstimateBookingNo";
            Text = "PENDING ESTIMATES";
            ClientSize = new Size(484, 284);
            StartPosition = FormStartPosition.CenterScreen;
            KeyPreview = true;
            dgvORDER.Name = "dgvORDER";
            dgvORDER.Location = new Point(12, 12);
            dgvORDER.Size = new Size(460, 260);
            dgvORDER.ReadOnly = true;
            dgvORDER.AllowUserToAddRows = false;
            dgvORDER.MultiSelect = false;
            dgvORDER.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvORDER.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) SELECTROW(); };
            Controls.Add(dgvORDER);
            Load += EstimateBookingNo_Load;
            KeyDown += EstimateBookingNo_KeyDown;
        }

        public void POSDATA(string pcode, string ssn, string fm, string loc, string type)
        {
            this.pcode = pcode;
            session = ssn;
            firm = fm;
            this.loc = loc;
            this.type = type;
        }

        private void EstimateBookingNo_Load(object sender, EventArgs e)
        {
            try
            {
                dlac.CreateConnection(firm, session);
                SqlDataAdapter da = new SqlDataAdapter("select Order_No,Date,Cust_Code,Amount,Advance_Amt from APOS_OrderPrint where Order_Status='P' and Order_Type=@Order_Type and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm order by Date,Order_No", new SqlConnection(dlac.SqlCon.ConnectionString));
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode ?? "");
                da.SelectCommand.Parameters.AddWithValue("@Order_Type", type ?? "");
                da.SelectCommand.Parameters.AddWithValue("@Location", loc ?? "");
                da.SelectCommand.Parameters.AddWithValue("@Session", session);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                DataTable dt = new DataTable();
                da.Fill(dt);
                dgvORDER.DataSource = dt;
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void SELECTROW()
        {
            if (dgvORDER.CurrentRow == null)
            {
                return;
            }
            ownerForm.GetOrderNo(dgvORDER.CurrentRow.Cells["Order_No"].Value.ToString());
            Close();
        }

        private void EstimateBookingNo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.SuppressKeyPress = true;
                SELECTROW();
            }
            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
        }
    }
}
