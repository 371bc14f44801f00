/*
 * Keeps a firm's locality list and lets a customer profile pick one. LDATA has to be called before
 * the form loads, since Load makes the connection from its firm and session and fills the list box
 * through AREABIND. Save and Delete go through Execute, which binds the trimmed text box, firm and
 * session to each statement, and both rebind the list afterwards. OK or a double click passes the
 * selected area to the owner when the caption is "CP", then closes the form.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

namespace POS
{
    /// <summary>
    /// The localities (AUTO_Area) of the firm: add one, delete one, or hand the chosen one back to
    /// the customer profile that opened the list ("CP").
    /// </summary>
    public class LocalityMaster : Form
    {
        /// <summary>
        /// Receives PassLocality, and only when passstr is "CP".
        /// </summary>
        private readonly CustomerProfile ownerForm;
        private string passstr, firm, session;
        private SqlConnection con;
        private readonly DataLAccess dlac = new DataLAccess();
        private TextBox txtArea;
        private ListBox listArea;
        private Button btnSave, btnDelete, btnOK;

        public LocalityMaster(CustomerProfile owner)
        {
            ownerForm = owner;
            txtArea = new TextBox { Name = "txtArea", Location = new Point(10, 10), Width = 200 };
            btnSave = new Button { Name = "btnSave", Text = "Save", Location = new Point(220, 8), Width = 70 };
            listArea = new ListBox { Name = "listArea", Location = new Point(10, 40), Size = new Size(200, 200) };
            btnOK = new Button { Name = "btnOK", Text = "OK", Location = new Point(220, 40), Width = 70 };
            btnDelete = new Button { Name = "btnDelete", Text = "Delete", Location = new Point(220, 70), Width = 70 };
            Controls.AddRange(new Control[] { txtArea, btnSave, listArea, btnOK, btnDelete });
            ClientSize = new Size(300, 250);
            Name = "LocalityMaster";
            Text = "Locality Master";
            // Made on Load because LDATA supplies firm and session after construction.
            Load += (s, e) => { dlac.CreateConnection(firm, session); con = new SqlConnection(dlac.SqlCon.ConnectionString); AREABIND(); };
            btnSave.Click += btnSave_Click;
            btnDelete.Click += btnDelete_Click;
            btnOK.Click += btnOK_Click;
            listArea.DoubleClick += btnOK_Click;
        }

        public void LDATA(string passstr, string fm, string ssn)
        {
            this.passstr = passstr;
            firm = fm;
            session = ssn;
        }

        private void AREABIND()
        {
            // distinct shows each name once even when several rows of the firm carry it.
            SqlDataAdapter da = new SqlDataAdapter("select distinct Area from AUTO_Area where Firm=@Firm order by Area", con);
            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
            DataTable dt = new DataTable();
            da.Fill(dt);
            listArea.DataSource = dt;
            listArea.DisplayMember = "Area";
        }

        /// <summary>
        /// A count query returns its count; insert and delete return no row, so the null from
        /// ExecuteScalar becomes 0. The finally closes the connection even when the statement
        /// throws.
        /// </summary>
        private int Execute(string sql)
        {
            SqlCommand cmd = new SqlCommand(sql, con);
            cmd.Parameters.AddWithValue("@Area", txtArea.Text.Trim());
            cmd.Parameters.AddWithValue("@Firm", firm);
            cmd.Parameters.AddWithValue("@Session", session);
            con.Open();
            try { return Convert.ToInt32(cmd.ExecuteScalar() ?? 0); }
            finally { con.Close(); }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            if (txtArea.Text.Trim().Length == 0)
            {
                MessageBox.Show("Enter the locality");
                return;
            }
            // The duplicate check is per firm, with session left out.
            if (Execute("select count(*) from AUTO_Area where Area=@Area and Firm=@Firm") > 0)
            {
                MessageBox.Show("Locality already exists");
                return;
            }
            Execute("insert into AUTO_Area(Area,Firm,Session)values(@Area,@Firm,@Session)");
            AREABIND();
            // Selects the new name; FindStringExact gives -1 when it finds none, which leaves the
            // list without a selection. The box is cleared only afterwards because its text is the
            // search key.
            listArea.SelectedIndex = listArea.FindStringExact(txtArea.Text.Trim());
            txtArea.Text = "";
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (listArea.SelectedIndex < 0 || MessageBox.Show("Do you want to Delete ?", "Delete", MessageBoxButtons.OKCancel) != DialogResult.OK)
            {
                return;
            }
            // Execute reads @Area from txtArea, so the selected name is copied there first and
            // cleared after the delete.
            txtArea.Text = listArea.Text;
            Execute("delete from AUTO_Area where Area=@Area and Firm=@Firm");
            txtArea.Text = "";
            AREABIND();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Without a selection, or when the caption is not "CP", the form only closes.
            if (listArea.SelectedIndex >= 0 && passstr == "CP")
            {
                ownerForm.PassLocality(listArea.Text);
            }
            Close();
        }
    }
}
