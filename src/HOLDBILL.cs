/*
 * Lists the held bills of one POS for a firm and session and returns the chosen one to the form
 * that opened the list. DATA has to run before the form loads, because Load queries with its POS
 * code, session and firm. Each hold number becomes one grid row with its latest date, its line
 * count and its summed net amount. Enter or a double click on a row calls the opener's GetBillNo
 * with number and amount joined by a comma and closes; Escape only closes.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

namespace POS
{
    /// <summary>
    /// The held bills of a POS (AUTO_SAVEITEM, saved by Hold Bill): one row per hold number with
    /// its date, lines and amount. The chosen one goes back to the billing screen's GetBillNo as
    /// "holdno,amount", which loads its lines again.
    /// </summary>
    public class HOLDBILL : Form
    {
        /// <summary>
        /// Typed dynamically so any form with a GetBillNo(string) method can open the list; the
        /// call is bound at run time.
        /// </summary>
        private readonly dynamic ownerForm;
        private readonly DataGridView dgvHOLD = new DataGridView();
        private readonly DataLAccess dlac = new DataLAccess();
        private string pcode, session, firm;

        public HOLDBILL(Form owner)
        {
            ownerForm = owner;
            Name = "HOLDBILL";
            Text = "HOLD BILLS";
            ClientSize = new Size(484, 284);
            StartPosition = FormStartPosition.CenterScreen;
            KeyPreview = true;
            dgvHOLD.Name = "dgvHOLD";
            dgvHOLD.Location = new Point(12, 12);
            dgvHOLD.Size = new Size(460, 260);
            dgvHOLD.ReadOnly = true;
            dgvHOLD.AllowUserToAddRows = false;
            dgvHOLD.MultiSelect = false;
            dgvHOLD.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvHOLD.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) SELECTROW(); };
            Controls.Add(dgvHOLD);
            Load += HOLDBILL_Load;
            KeyDown += HOLDBILL_KeyDown;
        }

        public void DATA(string pcode, string ssn, string fm)
        {
            this.pcode = pcode;
            session = ssn;
            firm = fm;
        }

        private void HOLDBILL_Load(object sender, EventArgs e)
        {
            try
            {
                dlac.CreateConnection(firm, session);
                // NetAmount is cast to float before summing, and max(Date) gives one date per hold
                // number when its lines carry different dates.
                SqlDataAdapter da = new SqlDataAdapter("select Bill_No,max(Date) as Date,count(*) as Items,sum(cast(NetAmount as float)) as Amount from AUTO_SAVEITEM where POS_Code=@POS_Code and Session=@Session and Firm=@Firm group by Bill_No order by Bill_No", new SqlConnection(dlac.SqlCon.ConnectionString));
                // A missing POS code is sent as an empty string, so the query then matches only
                // rows whose POS_Code is empty.
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", pcode ?? "");
                da.SelectCommand.Parameters.AddWithValue("@Session", session);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                DataTable dt = new DataTable();
                da.Fill(dt);
                dgvHOLD.DataSource = dt;
            }
            catch (SqlException ex)
            {
                // Only SqlException is caught; after the message the grid stays empty.
                MessageBox.Show(ex.Message, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void SELECTROW()
        {
            if (dgvHOLD.CurrentRow == null)
            {
                return;
            }
            // For example, hold number 12 with amount 450.5 is sent as "12,450.5".
            ownerForm.GetBillNo(dgvHOLD.CurrentRow.Cells["Bill_No"].Value + "," + dgvHOLD.CurrentRow.Cells["Amount"].Value);
            Close();
        }

        private void HOLDBILL_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // SuppressKeyPress keeps Enter from reaching the grid, which would move the
                // current row down before SELECTROW reads it.
                e.SuppressKeyPress = true;
                SELECTROW();
            }
            // Escape closes without calling the opener.
            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
        }
    }
}
