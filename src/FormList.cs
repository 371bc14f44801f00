/*
 * Lists customers or active sales persons that match a search text, and hands the chosen row's
 * first column back to the form that opened it. TXTSPDATA must be called before the form is shown,
 * because Load and every search read the help text, firm and session it stores. The help text
 * chooses both the query and the opener's method that receives the value. The form must be shown
 * with an Owner, since Load disables that owner and closing enables it again.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace POS
{
    /// <summary>
    /// The help list that billing, order, modify, return and customer screens open with a help
    /// text: "CI &lt;screen&gt;" lists the customers and hands the chosen code to the opener's
    /// PassValue; "SPOE FSP" / "SPOE TSP" list the active sales persons and hand the chosen id
    /// to PassFSPCode / PassTSPCode. The opener is disabled while the list is open.
    /// </summary>
    public partial class FormList : Form
    {
        /// <summary>
        /// Typed dynamic so that PassValue, PassFSPCode or PassTSPCode bind at run time; an opener
        /// without the called method throws when a row is chosen.
        /// </summary>
        private readonly dynamic ownerForm;
        private string helptext, firm, session;
        private SqlConnection con;
        private SqlDataAdapter da;
        private DataTable dt;
        private DataLAccess dlac = new DataLAccess();

        public FormList(Form owner)
        {
            InitializeComponent();
            ownerForm = owner;
        }

        public void TXTSPDATA(string help, string fm, string ssn)
        {
            helptext = help;
            firm = fm;
            session = ssn;
        }

        private void FormList_Load(object sender, EventArgs e)
        {
            Owner.Enabled = false;
            Text = helptext;
            dlac.CreateConnection(firm, session);
            // The list keeps its own connection built from the session's connection string. Fill
            // opens and closes it for each search.
            con = new SqlConnection(dlac.SqlCon.ConnectionString);
            txtSearch_TextChanged(sender, e);
            ActiveControl = txtSearch;
        }

        private void txtSearch_TextChanged(object sender, EventArgs e)
        {
            try
            {
                string q;
                // Help texts starting with "SPOE" list employees; every other help text lists
                // customers.
                if (helptext.StartsWith("SPOE"))
                {
                    q = "select Employee_Id,Employee_Name from AUTO_Employee where Designation_Name='Sales Person' and Status='Active' and (Employee_Name like '%'+@Search+'%' or Employee_Id like '%'+@Search+'%') order by Employee_Name";
                }
                else
                {
                    q = "select Cust_Code,Cust_Name,Cust_MobileNo,Cust_City from APOS_Customer where Cust_Status<>'InActive' and (Cust_Code like '%'+@Search+'%' or Cust_Name like '%'+@Search+'%' or Cust_MobileNo like '%'+@Search+'%') order by Cust_Name";
                }
                da = new SqlDataAdapter(q, con);
                // An empty search makes the pattern '%%', so the whole list shows. A search of
                // "98" matches any code, name or mobile number containing "98".
                da.SelectCommand.Parameters.AddWithValue("@Search", txtSearch.Text.Trim());
                dt = new DataTable();
                da.Fill(dt);
                dgvList.DataSource = dt;
                // Shows the number of matching rows.
                lblNOR.Text = dt.Rows.Count.ToString();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>Hands the current row's first column to the opener and closes.</summary>
        private void SELECTROW()
        {
            if (dgvList.CurrentRow == null)
            {
                return;
            }
            // Column 0 is Employee_Id or Cust_Code, depending on the query.
            string value = dgvList.CurrentRow.Cells[0].Value.ToString();
            // The opener is enabled again before it receives the value, so it can act on it at
            // once.
            Owner.Enabled = true;
            if (helptext == "SPOE FSP")
            {
                ownerForm.PassFSPCode(value);
            }
            else if (helptext == "SPOE TSP")
            {
                ownerForm.PassTSPCode(value);
            }
            else
            {
                ownerForm.PassValue(value);
            }
            Close();
        }

        private void dgvList_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                SELECTROW();
            }
        }

        private void FormList_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // KeyPreview lets the form see Enter first; suppressing it keeps the key from also
                // reaching the focused control.
                e.SuppressKeyPress = true;
                SELECTROW();
            }
            // Down in the search box moves focus to the grid, where the arrow keys pick rows.
            if (e.KeyCode == Keys.Down && txtSearch.Focused)
            {
                dgvList.Focus();
            }
            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
        }

        private void FormList_FormClosed(object sender, FormClosedEventArgs e)
        {
            Owner.Enabled = true;
        }
    }
}
