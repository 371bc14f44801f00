/*
 * Shows up to twenty of the latest billing lines of one item at a POS and location, newest date
 * and bill number first. LSP has to be called before the form loads: it hands over the opener's
 * item and customer code boxes, which are read at load, along with POS, location, firm and
 * session. Load builds the query from fixed conditions plus whatever Filter returns, and a
 * subclass overrides Filter to append a condition and bind its parameter on the same command.
 * Escape closes the form.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

namespace POS
{
    /// <summary>
    /// Last sale prices of the item in the code box (Ctrl+6 on the billing screen): its latest
    /// billed lines at the POS and location, newest first, with customer, quantity and rate.
    /// </summary>
    public class ITEMLSP : Form
    {
        /// <summary>
        /// Protected so a subclass can reach the grid.
        /// </summary>
        protected readonly DataGridView dgvLSP = new DataGridView();
        private readonly DataLAccess dlac = new DataLAccess();
        /// <summary>
        /// The opener's own text boxes, so their current Text is read at load; ccode is used only
        /// by a subclass filter.
        /// </summary>
        protected TextBox icode, ccode;
        private string pcode, loc, firm, session;

        public ITEMLSP()
        {
            // Taken from the runtime type, so a subclass form carries its own class name.
            Name = GetType().Name;
            Text = "LAST SALE PRICE";
            ClientSize = new Size(584, 284);
            StartPosition = FormStartPosition.CenterScreen;
            KeyPreview = true;
            dgvLSP.Name = "dgvLSP";
            dgvLSP.Dock = DockStyle.Fill;
            dgvLSP.ReadOnly = true;
            dgvLSP.AllowUserToAddRows = false;
            Controls.Add(dgvLSP);
            Load += ITEMLSP_Load;
            KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) Close(); };
        }

        public void LSP(TextBox icode, TextBox ccode, string mnm, string pcode, string loc, string fm, string ssn)
        {
            this.icode = icode;
            this.ccode = ccode;
            this.pcode = pcode;
            this.loc = loc;
            firm = fm;
            session = ssn;
        }

        /// <summary>The condition that narrows the lines; the item's own lines here.</summary>
        protected virtual string Filter(SqlCommand cmd)
        {
            // Returns no condition, which leaves only the item, POS, location, session and firm
            // conditions.
            return "";
        }

        private void ITEMLSP_Load(object sender, EventArgs e)
        {
            // Adds the item code to the caption, for example "LAST SALE PRICE A101".
            Text += " " + icode.Text.Trim();
            try
            {
                dlac.CreateConnection(firm, session);
                // The command is created with empty text so Filter can bind its parameters on it
                // before the text is put together.
                SqlCommand cmd = new SqlCommand("", new SqlConnection(dlac.SqlCon.ConnectionString));
                // The clause from Filter is spliced in before order by, so it has to start with "
                // and"; top 20 caps the rows.
                cmd.CommandText = "select top 20 Bill_No,Date,Cust_Code,Item_Description,MRP,Quantity,Item_Rate,Discount_Percentage,NetAmount from APOS_Billing where Item_Code=@Item_Code and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm" + Filter(cmd) + " order by Date desc,Bill_No desc";
                cmd.Parameters.AddWithValue("@Item_Code", icode.Text.Trim());
                // A missing POS code or location is sent as an empty string.
                cmd.Parameters.AddWithValue("@POS_Code", pcode ?? "");
                cmd.Parameters.AddWithValue("@Location", loc ?? "");
                cmd.Parameters.AddWithValue("@Session", session);
                cmd.Parameters.AddWithValue("@Firm", firm);
                DataTable dt = new DataTable();
                new SqlDataAdapter(cmd).Fill(dt);
                dgvLSP.DataSource = dt;
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
