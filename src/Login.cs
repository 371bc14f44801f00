using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;
using POS.Class;

namespace POS
{
    /// <summary>
    /// The main window. It signs a user of AUTO_Login in to a firm of AUTO_Firm and one of its
    /// AUTO_Session years, then carries them in its title as "--session ->firm-@- dd/MM/yyyy",
    /// which every form parses, and opens the forms from its menu as MDI children or owned windows.
    /// </summary>
    public partial class Login : Form
    {
        DataMAccess dmac = new DataMAccess();
        public string firm = "", session = "", userid = "", userlevel = "", companycode = "";

        public Login()
        {
            InitializeComponent();
            MenuCompanySession();
            MenuLookupLists();
            MenuSaleBilling();
            MenuBillModify();
            MenuOrderBooking();
            MenuReturnsRefunds();
            MenuCustomers();
            MenuBillOperation();
            MenuTransfersWastage();
            MenuItemsPurchase();
            MenuGstTax();
            MenuReports();
            MenuMessaging();
        }

        partial void MenuCompanySession();
        partial void MenuLookupLists();
        partial void MenuSaleBilling();
        partial void MenuBillModify();
        partial void MenuOrderBooking();
        partial void MenuReturnsRefunds();
        partial void MenuCustomers();
        partial void MenuBillOperation();
        partial void MenuTransfersWastage();
        partial void MenuItemsPurchase();
        partial void MenuGstTax();
        partial void MenuReports();
        partial void MenuMessaging();

        /// <summary>
        /// Adds an item under the top menu of that name. Items of every menu but Company need a
        /// signed-in user.
        /// </summary>
        public ToolStripMenuItem AddMenu(string menu, string item, EventHandler open)
        {
            ToolStripMenuItem top = null;
            foreach (ToolStripItem t in menuStrip1.Items)
            {
                if (t.Text == menu)
                {
                    top = (ToolStripMenuItem)t;
                }
            }
            if (top == null)
            {
                top = new ToolStripMenuItem(menu);
                top.Enabled = menu == menuCompany.Text || userid.Length > 0;
                menuStrip1.Items.Add(top);
            }
            ToolStripMenuItem entry = new ToolStripMenuItem(item, null, open);
            top.DropDownItems.Add(entry);
            return entry;
        }

        /// <summary>Shows a form inside the main window, as the forms that read MdiParent expect.</summary>
        public void ShowChild(Form form)
        {
            form.MdiParent = this;
            form.Show();
        }

        /// <summary>Shows a form owned by the main window, as the forms that read Owner expect.</summary>
        public void ShowOwned(Form form)
        {
            form.Owner = this;
            form.Show();
        }

        private void Login_Load(object sender, EventArgs e)
        {
            txtReportPath.Text = DataMAccess.ProgramFolder();
            // The drive is kept in AUTO_Drive.Drive (12 characters): the data folder under the working
            // folder comes first, then the machine's drives.
            cmbDrive.Items.Add(".data" + Path.DirectorySeparatorChar);
            foreach (DriveInfo d in DriveInfo.GetDrives())
            {
                if (d.Name.Length <= 12 && d.DriveType == DriveType.Fixed)
                {
                    cmbDrive.Items.Add(d.Name);
                }
            }
            cmbDrive.SelectedIndex = 0;
            FirmBind();
        }

        /// <summary>
        /// Fills the firm list from the login database. Before a company exists there is no login
        /// database, and only Create Company can be used.
        /// </summary>
        public void FirmBind()
        {
            try
            {
                dmac.CreateConnection();
                DataTable dt = new DataTable();
                SqlDataAdapter da = new SqlDataAdapter("select Company_Name from AUTO_Firm order by Company_Name", dmac.SqlCon);
                da.Fill(dt);
                cmbFirm.DisplayMember = "Company_Name";
                cmbFirm.DataSource = dt;
                cmbFirm_SelectedIndexChanged(cmbFirm, EventArgs.Empty);
                lblStatus.Text = dt.Rows.Count > 0 ? "" : "Create a company first (Company > Create Company).";
            }
            catch (SqlException ex)
            {
                // The failed attempt would otherwise be kept by the connection pool and given back
                // to the forms for a while after Create Company has made the database.
                SqlConnection.ClearPool(dmac.SqlCon);
                lblStatus.Text = "Create a company first (Company > Create Company). " + ex.Message;
            }
        }

        private void cmbFirm_SelectedIndexChanged(object sender, EventArgs e)
        {
            cmbSession.DataSource = null;
            if (cmbFirm.Text.Length == 0)
            {
                return;
            }
            DataTable dt = new DataTable();
            SqlDataAdapter da = new SqlDataAdapter("select Session from AUTO_Session where Firm=@Firm order by Status desc, Session desc", dmac.SqlCon);
            da.SelectCommand.Parameters.AddWithValue("@Firm", cmbFirm.Text);
            da.Fill(dt);
            cmbSession.DataSource = dt;
            cmbSession.DisplayMember = "Session";
        }

        private void btnSignIn_Click(object sender, EventArgs e)
        {
            try
            {
                DataTable dt = new DataTable();
                SqlDataAdapter da = new SqlDataAdapter("select l.User_Id, l.User_Level, l.Company_Code from AUTO_Login l inner join AUTO_Firm f on l.Company_Code=f.Company_Code where l.User_Id=@UID and l.Password=@PWD and f.Company_Name=@Firm", dmac.SqlCon);
                da.SelectCommand.Parameters.AddWithValue("@UID", txtUserId.Text.Trim());
                da.SelectCommand.Parameters.AddWithValue("@PWD", DataLAccess.Encrypt(txtPassword.Text));
                da.SelectCommand.Parameters.AddWithValue("@Firm", cmbFirm.Text);
                da.Fill(dt);
                if (dt.Rows.Count == 0 || cmbSession.Text.Length == 0)
                {
                    MessageBox.Show("Invalid User Id, Password, Firm or Session", "Login", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                userid = dt.Rows[0]["User_Id"].ToString();
                userlevel = dt.Rows[0]["User_Level"].ToString();
                companycode = dt.Rows[0]["Company_Code"].ToString();
                firm = cmbFirm.Text;
                session = cmbSession.Text;
                SqlCommand cmd = new SqlCommand("update AUTO_Login set Logged=@Logged where User_Id=@UID and Company_Code=@Company_Code", dmac.SqlCon);
                cmd.Parameters.AddWithValue("@Logged", "1");
                cmd.Parameters.AddWithValue("@UID", userid);
                cmd.Parameters.AddWithValue("@Company_Code", companycode);
                dmac.SqlCon.Open();
                cmd.ExecuteNonQuery();
                dmac.SqlCon.Close();
                Text = "POS --" + session + " ->" + firm + "-@- " + DateTime.Now.ToString("dd/MM/yyyy");
                pnlSignIn.Visible = false;
                foreach (ToolStripItem t in menuStrip1.Items)
                {
                    t.Enabled = true;
                }
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "Login", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
