/*
 * Keeps the city list and lets a customer profile pick a city with its state, state code and
 * country. GDATA has to be called before the form loads, because Load builds the connection from
 * its firm and session and then fills the grid through CITYBIND. Save and Delete run their
 * statements through Execute, which binds the text boxes, firm and session on the shared
 * connection, and then rebind the grid. OK, or a double click on a row, hands the current row to
 * the owner when the caption is "CP" and closes the form.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

namespace POS
{
    /// <summary>
    /// The cities (AUTO_City) with their states (AUTO_State, with the state code) and countries
    /// (AUTO_Country): add a city, delete one, or hand the chosen one back to the customer profile
    /// that opened the list ("CP").
    /// </summary>
    public class GeographyMaster : Form
    {
        /// <summary>
        /// Receives PassCity, and only when passstr is "CP".
        /// </summary>
        private readonly CustomerProfile ownerForm;
        /// <summary>
        /// Set by GDATA; Load reads firm and session, so GDATA has to run before the form is shown.
        /// </summary>
        private string passstr, firm, session;
        private SqlConnection con;
        private readonly DataLAccess dlac = new DataLAccess();
        private TextBox txtCity, txtState, txtStateCode, txtCountry;
        private DataGridView dgvCITY;
        private Button btnSave, btnDelete, btnOK;

        public GeographyMaster(CustomerProfile owner)
        {
            ownerForm = owner;
            // Labels step down 28 pixels from y=10, so the four captions sit at 13, 41, 69 and 97,
            // three pixels below their text boxes at 10, 38, 66 and 94.
            int y = 10;
            foreach (string caption in new[] { "City", "State", "State Code", "Country" })
            {
                Controls.Add(new Label { Text = caption, Location = new Point(10, y + 3), AutoSize = true });
                y += 28;
            }
            txtCity = new TextBox { Name = "txtCity", Location = new Point(100, 10), Width = 180 };
            txtState = new TextBox { Name = "txtState", Location = new Point(100, 38), Width = 180 };
            txtStateCode = new TextBox { Name = "txtStateCode", Location = new Point(100, 66), Width = 60 };
            txtCountry = new TextBox { Name = "txtCountry", Location = new Point(100, 94), Width = 180 };
            btnSave = new Button { Name = "btnSave", Text = "Save", Location = new Point(300, 8), Width = 70 };
            btnOK = new Button { Name = "btnOK", Text = "OK", Location = new Point(300, 38), Width = 70 };
            btnDelete = new Button { Name = "btnDelete", Text = "Delete", Location = new Point(300, 68), Width = 70 };
            dgvCITY = new DataGridView { Name = "dgvCITY", Location = new Point(10, 125), Size = new Size(360, 200), ReadOnly = true, AllowUserToAddRows = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect };
            Controls.AddRange(new Control[] { txtCity, txtState, txtStateCode, txtCountry, btnSave, btnOK, btnDelete, dgvCITY });
            ClientSize = new Size(380, 335);
            Name = "GeographyMaster";
            Text = "Geography Master";
            // The connection is made on Load rather than in the constructor, since firm and
            // session arrive through GDATA after construction; con is built from the connection
            // string and is opened and closed by each Execute call.
            Load += (s, e) => { dlac.CreateConnection(firm, session); con = new SqlConnection(dlac.SqlCon.ConnectionString); CITYBIND(); };
            btnSave.Click += btnSave_Click;
            btnDelete.Click += btnDelete_Click;
            btnOK.Click += btnOK_Click;
            // A double click takes the same path as OK, so it also closes the form.
            dgvCITY.CellDoubleClick += (s, e) => btnOK_Click(s, e);
        }

        public void GDATA(string passstr, string fm, string ssn)
        {
            this.passstr = passstr;
            firm = fm;
            session = ssn;
        }

        private void CITYBIND()
        {
            // The state code is looked up per row from AUTO_State by state name; top 1 keeps the
            // subquery to a single value when a state name repeats, and a state with no AUTO_State
            // row gives DBNull.
            SqlDataAdapter da = new SqlDataAdapter("select c.City,c.State,(select top 1 s.StateCode from AUTO_State s where s.State=c.State) as StateCode,c.Country from AUTO_City c where c.City is not null order by c.City", con);
            DataTable dt = new DataTable();
            da.Fill(dt);
            dgvCITY.DataSource = dt;
        }

        /// <summary>
        /// Binds all four trimmed boxes plus firm and session to every statement, so callers only
        /// choose the SQL. A count query returns its count; insert and delete return no row, so
        /// ExecuteScalar gives null and ?? turns it into 0. The finally closes the connection even
        /// when the statement throws.
        /// </summary>
        private int Execute(string sql)
        {
            SqlCommand cmd = new SqlCommand(sql, con);
            cmd.Parameters.AddWithValue("@City", txtCity.Text.Trim());
            cmd.Parameters.AddWithValue("@State", txtState.Text.Trim());
            cmd.Parameters.AddWithValue("@StateCode", txtStateCode.Text.Trim());
            cmd.Parameters.AddWithValue("@Country", txtCountry.Text.Trim());
            cmd.Parameters.AddWithValue("@Firm", firm);
            cmd.Parameters.AddWithValue("@Session", session);
            con.Open();
            try { return Convert.ToInt32(cmd.ExecuteScalar() ?? 0); }
            finally { con.Close(); }
        }

        /// <summary>A new city is kept with its state and country; a new state or country is added to its own list.</summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // City and state are required; the country may be empty.
            if (txtCity.Text.Trim().Length == 0 || txtState.Text.Trim().Length == 0)
            {
                MessageBox.Show("Enter the city and its state");
                return;
            }
            // The duplicate check is on the city name alone.
            if (Execute("select count(*) from AUTO_City where City=@City") > 0)
            {
                MessageBox.Show("City already exists");
                return;
            }
            // The city is inserted first; the state, with its code, is added only when its name is
            // new, so a code typed for a state already in AUTO_State is not stored.
            Execute("insert into AUTO_City(City,State,Country,Firm,Session)values(@City,@State,@Country,@Firm,@Session)");
            if (Execute("select count(*) from AUTO_State where State=@State") == 0)
            {
                Execute("insert into AUTO_State(Country,State,StateCode,Firm,Session)values(@Country,@State,@StateCode,@Firm,@Session)");
            }
            // With an empty country the && stops before the count query, so neither the query nor
            // the insert runs.
            if (txtCountry.Text.Trim().Length > 0 && Execute("select count(*) from AUTO_Country where Country=@Country") == 0)
            {
                Execute("insert into AUTO_Country(Country,Firm,Session)values(@Country,@Firm,@Session)");
            }
            CITYBIND();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Nothing happens without a current row or when the user cancels.
            if (dgvCITY.CurrentRow == null || MessageBox.Show("Do you want to Delete ?", "Delete", MessageBoxButtons.OKCancel) != DialogResult.OK)
            {
                return;
            }
            // Execute takes @City from txtCity, so the row's city is copied into the box first;
            // the box keeps that name afterwards.
            txtCity.Text = dgvCITY.CurrentRow.Cells["City"].Value.ToString();
            Execute("delete from AUTO_City where City=@City");
            CITYBIND();
        }

        /// <summary>The selected city, with its state, state code and country, goes back to the opener.</summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Only a "CP" opener receives the row; any other caption just closes.
            if (passstr == "CP")
            {
                DataGridViewRow r = dgvCITY.CurrentRow;
                if (r != null)
                {
                    // DBNull prints as an empty string, so a state with no AUTO_State row hands
                    // back an empty state code.
                    ownerForm.PassCity(r.Cells["City"].Value.ToString(), r.Cells["State"].Value.ToString(), r.Cells["StateCode"].Value.ToString(), r.Cells["Country"].Value.ToString());
                }
            }
            Close();
        }
    }
}
