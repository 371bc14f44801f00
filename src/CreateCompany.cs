/*
 * Sets up a new company form. On load it reads settings from SETTING.ini under the report path and
 * creates a login database on the SQL Server named by dmac's connection. It then seeds lookup
 * tables for cities, states with codes and the chosen drive, and binds them to the city, state and
 * country combo boxes. A caller passes drive, session, file name and report path through GETDRIVE,
 * which the load step reads, so that call must come first. LOADHPKEY then fills processor, disk
 * and machine identifiers according to INI flags, and two validators check the financial year and
 * the GSTIN.
 */
using System;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Net;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using System.Management;
using System.Linq;
using System.Security.Cryptography;
using System.Data.SqlTypes;
using POS.Class;

namespace POS
{
    public partial class CreateCompany : Form
    {
        /// <summary>
        /// con is only closed, in Load's finally block; SqlConnection.Close on a connection that
        /// was never opened has no effect.
        /// </summary>
        SqlConnection con = new SqlConnection();
        /// <summary>
        /// mcon and oconn start empty and are replaced in the constructor by connections built from
        /// the connection strings of dmac and dgac.
        /// </summary>
        SqlConnection mcon = new SqlConnection();
        SqlConnection oconn = new SqlConnection();
        SqlCommand cmd;
        SqlCommand cmdCLICENSEACTIVE;
        SqlDataAdapter da;
        SqlDataReader readerEnroll;
        DataSet ds;
        DataLAccess dlac = new DataLAccess();
        DataMAccess dmac = new DataMAccess();
        DataGAccess dgac = new DataGAccess();
        string fileName = "";
        /// <summary>
        /// Shared string state: GETDRIVE fills drive, mscheck, session and reportpath; Load fills
        /// the log* connection parts, pcname, ipaddress and server; LOADHPKEY fills pid and hdid.
        /// checkpid, checkhdid and generatemachineuid start as "Y", but LOADHPKEY overwrites them
        /// with the INI values.
        /// </summary>
        string getencrypt, set1, mpid, hdid, pid, padd, pcname, server, ipaddress, connectionstring, logconnectionstring, db, logdb,
            datasource, logdatasource, mdf, logmdf, ldf, logldf, uid, loguid, pwd, logpwd, drive, strHostName, encryptenroll,
            encryptpwd, adminpwd, pip, dnsaddress, enroll, checkpid = "Y", checkhdid = "Y", mscheck, unienroll,mname, reportpath = "",generatemachineuid="Y",auid, session;
        /// <summary>
        /// Default maximum mobile-number length; Load replaces it with MOBNOLEN from SETTING.ini
        /// before applying it to both mobile-number boxes.
        /// </summary>
        int mobnolength = 10;

        System.Windows.Forms.ToolTip tooltip = new System.Windows.Forms.ToolTip();

        private System.ComponentModel.IContainer components;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private Label label7;
        private Label label8;
        private Label label9;
        private Label label10;
        private Label label11;
        private Label label12;
        private Label label13;
        private Label label14;
        private TextBox txtOrgainzationName;
        private TextBox txtAddress1;
        private TextBox txtAddress2;
        private ComboBox cmbCity;
        private TextBox txtPinCode;
        private TextBox txtRegAddress1;
        private TextBox txtRegAddress2;
        private TextBox txtMobNoO;
        private TextBox txtMobNoR;
        private TextBox txtFax;
        private TextBox txtEMail;
        private TextBox txtWebSite;
        private TextBox txtCSName;
        private TextBox txtSuperUid;
        private TextBox txtSuperPwd;
        private Button btnSave;
        private Button btnClose;
        private Label label19;
        private Label label20;
        private Label label18;
        private Label label17;
        private CheckBox chkCopyAddress;
        private GroupBox groupBox1;
        private Label label21;
        private Label label16;
        private TextBox txtProcessorkey;
        private TextBox txtHardwarekey;
        private TextBox txtContactPerson;
        private Label label15;
        private ComboBox cmbCountry;
        private ComboBox cmbState;
        private Label label23;
        private Label label22;
        private TextBox txtCST;
        private Label label24;
        private TextBox txtTIN;
        private Label label1;
        private Label label25;
        private TextBox txtLocation;
        private Label label26;
        private Label label28;
        private Label label27;
        private DateTimePicker dateEnd;
        private DateTimePicker dateStart;
        private PictureBox pbLoadHpKey;
        private Label label41;
        private TextBox txtReportPath;
        private Label label29;
        private TextBox txtMachineUid;
        private MaskedTextBox txtSession;

        /// <summary>
        /// Each data-access helper must create its connection before its ConnectionString is read.
        /// logconnectionstring comes from dmac, so the login database built in Load uses that
        /// connection's server, catalog name and credentials.
        /// </summary>
        public CreateCompany()
        {
            dmac.CreateConnection();
            mcon = new SqlConnection(dmac.SqlCon.ConnectionString);
            dgac.CreateConnection();
            oconn = new SqlConnection(dgac.SqlCon.ConnectionString);
            logconnectionstring = dmac.SqlCon.ConnectionString;
            InitializeComponent();
        }

        #region override ALT+F4 function

        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case 0x0112:  // WM_SYSCOMMAND
                    // Win32 reserves the low four bits of the WM_SYSCOMMAND wParam for internal
                    // use, so they are masked off before the value is compared with SC_CLOSE.
                    int command = m.WParam.ToInt32() & 0xfff0;
                    if (command == 0xF060)  //SC_CLOSE
                    {
                        // Returning without calling base.WndProc drops the message, which blocks
                        // Alt+F4, the title-bar close button and the system menu's Close; every
                        // other message reaches the base handler.
                        return;
                    }
                    break;
            }
            base.WndProc(ref m);
        }

        #endregion

        /// <summary>
        /// Runs when the form is first shown and relies on GETDRIVE having set drive and
        /// reportpath. It creates the database folder and the login database, seeds the lookup
        /// tables, binds the three combo boxes and then reads the hardware keys. If CREATE DATABASE
        /// fails, the form closes and none of the later steps run.
        /// </summary>
        private void CreateCompany_Load(object sender, EventArgs e)
        {
            label25.Visible = true;
            txtLocation.Visible = true;
            txtLocation.Text = "Store";

            mpid = "";
            mname = System.Environment.MachineName;
            // The INI path is reportpath with SETTING.ini appended directly. A report path of
            // D:\Reports\ therefore gives D:\Reports\SETTING.ini, and without a trailing separator
            // the file name is joined onto the last folder name.
            POS.Class.IniFile mobnolen = new POS.Class.IniFile(reportpath + "SETTING.ini");
            // Convert.ToInt32 throws for text that is not a number, and this line sits before the
            // try block, so such a value ends Load with an unhandled exception.
            mobnolength = Convert.ToInt32(mobnolen.IniReadValue("SP", "MOBNOLEN"));
            txtMobNoO.MaxLength = mobnolength;
            txtMobNoR.MaxLength = mobnolength;

            // The builder splits the log connection string into server, database, user and
            // password, which are then reused to build connections by hand below.
            SqlConnectionStringBuilder logbuilder = new SqlConnectionStringBuilder();
            logbuilder.ConnectionString = logconnectionstring;

            logdatasource = logbuilder.DataSource;
            logdb = logbuilder.InitialCatalog;
            loguid = logbuilder.UserID;
            logpwd = logbuilder.Password;
            pcname = SystemInformation.ComputerName;
            // GetIPAddress returns null when the ping to the local host name does not succeed, and
            // ipaddress is then left null.
            ipaddress = GetIPAddress(Dns.GetHostName())?.ToString();
            // server takes the form tcp:NAME,1433; for example, a machine called SHOP01 gives
            // tcp:SHOP01,1433.
            server = "tcp:" + pcname + ",1433";
            try
            {
                // drive is joined to the folder name without a separator, so a drive text of D:\
                // gives D:\PCSNP_Database. CreateDirectory does nothing if the folder already
                // exists.
                string newdrive = drive + "PCSNP_Database"; System.IO.Directory.CreateDirectory(newdrive);
                // The data and log files are named after the catalog in the log connection string;
                // a catalog named LOGDB gives D:\PCSNP_Database\LOGDB.mdf and LOGDB.ldf.
                logmdf = newdrive + "\\" + logdb + ".mdf";
                logldf = newdrive + "\\" + logdb + ".ldf";

                DirectoryInfo flcdir = new DirectoryInfo(newdrive);
                // This connection names no database, so CREATE DATABASE runs in the login's
                // default database. Because Integrated Security=SSPI is set, SqlClient
                // authenticates with the Windows account of the process and ignores the uid and
                // pwd values.
                SqlConnection ocon = new SqlConnection("Server='" + logdatasource + "';uid='" + loguid + "';pwd='" + logpwd + "';Integrated Security=SSPI;Trusted_Connection=False");
                if (flcdir.Exists == false)
                {
                    flcdir.Delete();
                }
                // Right after CreateDirectory the folder exists, so this branch runs and creates
                // the database with a fixed initial size, growth step and maximum for both files.
                if (flcdir.Exists == true)
                {
                    SqlCommand ologdb = new SqlCommand(" CREATE DATABASE " + " " + logdb + " " + " ON PRIMARY " +
                        "(NAME = " + logdb + "_Data, " +
                        "FILENAME = '" + logmdf + "', " +
                        "SIZE = 10MB, " +
                        "MAXSIZE = 700MB, " +
                        "FILEGROWTH = 10%) " +
                        "LOG ON (NAME = " + logdb + "_Log, " +
                        "FILENAME = '" + logldf + "', " +
                        "SIZE = 10MB, " +
                        "MAXSIZE = 700MB, " +
                        "FILEGROWTH = 10%)", ocon);
                    // On any failure, including a database of the same name already existing, the
                    // message is shown and the form closes and returns. Tables are therefore
                    // seeded only into a database created in this call, and the finally block
                    // closes the connection either way.
                    try
                    {
                        ocon.Open(); ologdb.ExecuteNonQuery();
                        MessageBox.Show("Login DB Created Successfully", "Database Information", MessageBoxButtons.OK, MessageBoxIcon.Information);

                    }
                    catch (Exception ex)
                    { MessageBox.Show(ex.Message.ToString(), "Something wrong or Database Already Exist or You are Client ", MessageBoxButtons.OK, MessageBoxIcon.Information); this.Close(); return; }
                    finally { if (ocon.State == ConnectionState.Open) { ocon.Close(); } }
                }

                // Connects to the newly created database. The CREATE TABLE statements below would
                // fail against a database that already has these tables, a case the early return
                // above keeps away.
                SqlConnection ncon = new SqlConnection("Server='" + logdatasource + "';database='" + logdb + "';uid='" + loguid + "';pwd='" + logpwd + "';Integrated Security=SSPI;Trusted_Connection=False");
                // Each CREATE TABLE must run before the inserts into that table; the execution
                // block below keeps c4 before the city inserts, c25 before the state inserts, and
                // c0 before c66.
                SqlCommand c0 = new SqlCommand("create table AUTO_Drive(Drive nvarchar(12))", ncon);

                // Seed city rows carry only a name; State, Country, Firm and Session stay null in
                // them.
                SqlCommand c4 = new SqlCommand("create table AUTO_City(City nvarchar(50),State nvarchar(50),Country nvarchar(50),Firm nvarchar(120),Session nvarchar(20))", ncon);
                SqlCommand c5 = new SqlCommand("insert into AUTO_City(City)values('Kanpur')", ncon);
                SqlCommand c6 = new SqlCommand("insert into AUTO_City(City)values('Dehradun')", ncon);
                SqlCommand c7 = new SqlCommand("insert into AUTO_City(City)values('Lucknow')", ncon);
                SqlCommand c8 = new SqlCommand("insert into AUTO_City(City)values('Merrut')", ncon);
                SqlCommand c9 = new SqlCommand("insert into AUTO_City(City)values('Moradabad')", ncon);
                SqlCommand c10 = new SqlCommand("insert into AUTO_City(City)values('Etawah')", ncon);
                SqlCommand c11 = new SqlCommand("insert into AUTO_City(City)values('Ramnagar')", ncon);
                SqlCommand c12 = new SqlCommand("insert into AUTO_City(City)values('Bareilly')", ncon);
                SqlCommand c13 = new SqlCommand("insert into AUTO_City(City)values('Gurgaon')", ncon);
                SqlCommand c14 = new SqlCommand("insert into AUTO_City(City)values('Faridabad')", ncon);
                SqlCommand c15 = new SqlCommand("insert into AUTO_City(City)values('Bijnor')", ncon);
                SqlCommand c16 = new SqlCommand("insert into AUTO_City(City)values('Haldwani')", ncon);
                SqlCommand c17 = new SqlCommand("insert into AUTO_City(City)values('Haridwar')", ncon);
                SqlCommand c18 = new SqlCommand("insert into AUTO_City(City)values('Rudrapur')", ncon);
                SqlCommand c19 = new SqlCommand("insert into AUTO_City(City)values('Ghaziabad')", ncon);
                SqlCommand c20 = new SqlCommand("insert into AUTO_City(City)values('Bijnor')", ncon);
                SqlCommand c21 = new SqlCommand("insert into AUTO_City(City)values('Gandhinagar')", ncon);
                SqlCommand c22 = new SqlCommand("insert into AUTO_City(City)values('Varansi')", ncon);
                SqlCommand c23 = new SqlCommand("insert into AUTO_City(City)values('Pune')", ncon);
                SqlCommand c24 = new SqlCommand("insert into AUTO_City(City)values('Bhopal')", ncon);

                // StateCode is stored as text, so codes with a leading zero such as 07 keep it.
                SqlCommand c25 = new SqlCommand("create table AUTO_State(Country nvarchar(50),State nvarchar(50),StateCode varchar(7),Firm nvarchar(120),Session nvarchar(20))", ncon);
                SqlCommand c26 = new SqlCommand("insert into AUTO_State(Country,State,StateCode)values('India','Andhra Pradesh','37')", ncon);
                SqlCommand c27 = new SqlCommand("insert into AUTO_State(Country,State,StateCode)values('India','Arunachal Pradesh','12')", ncon);
                SqlCommand c28 = new SqlCommand("insert into AUTO_State(Country,State,StateCode)values('India','Assam','18')", ncon);
                SqlCommand c29 = new SqlCommand("insert into AUTO_State(Country,State,StateCode)values('India','Bihar','10')", ncon);
                SqlCommand c30 = new SqlCommand("insert into AUTO_State(Country,State,StateCode)values('India','Chhattisgarh','22')", ncon);
                SqlCommand c31 = new SqlCommand("insert into AUTO_State(Country,State,StateCode)values('India','Delhi','07')", ncon);
                SqlCommand c32 = new SqlCommand("insert into AUTO_State(Country,State,StateCode)values('India','Goa','30')", ncon);
                SqlCommand c33 = new SqlCommand("insert into AUTO_State(Country,State,StateCode)values('India','Gujarat','24')", ncon);
                SqlCommand c34 = new SqlCommand("insert into AUTO_State(Country,State,StateCode)values('India','Haryana','06')", ncon);
                SqlCommand c35 = new SqlCommand("insert into AUTO_State(Country,State,StateCode)values('India','Himachal Pradesh','02')", ncon);
                SqlCommand c36 = new SqlCommand("insert into AUTO_State(Country,State,StateCode)values('India','Jammu and Kashmir','01')", ncon);
                SqlCommand c37 = new SqlCommand("insert into AUTO_State(Country,State,StateCode)values('India','Jharkhand','20')", ncon);
                SqlCommand c38 = new SqlCommand("insert into AUTO_State(Country,State,StateCode)values('India','Karnataka','29')", ncon);
                SqlCommand c39 = new SqlCommand("insert into AUTO_State(Country,State,StateCode)values('India','Kerala','32')", ncon);
                SqlCommand c40 = new SqlCommand("insert into AUTO_State(Country,State,StateCode)values('India','Lakshadweep Islands','31')", ncon);
                SqlCommand c41 = new SqlCommand("insert into AUTO_State(Country,State,StateCode)values('India','Madhya Pradesh','23')", ncon);
                SqlCommand c42 = new SqlCommand("insert into AUTO_State(Country,State,StateCode)values('India','Maharashtra','27')", ncon);
                SqlCommand c43 = new SqlCommand("insert into AUTO_State(Country,State,StateCode)values('India','Manipur','14')", ncon);
                SqlCommand c44 = new SqlCommand("insert into AUTO_State(Country,State,StateCode)values('India','Meghalaya','17')", ncon);
                SqlCommand c45 = new SqlCommand("insert into AUTO_State(Country,State,StateCode)values('India','Mizoram','15')", ncon);
                SqlCommand c46 = new SqlCommand("insert into AUTO_State(Country,State,StateCode)values('India','Nagaland','13')", ncon);
                SqlCommand c47 = new SqlCommand("insert into AUTO_State(Country,State,StateCode)values('India','Odisha','21')", ncon);
                SqlCommand c48 = new SqlCommand("insert into AUTO_State(Country,State,StateCode)values('India','Pondicherry','34')", ncon);
                SqlCommand c49 = new SqlCommand("insert into AUTO_State(Country,State,StateCode)values('India','Punjab','03')", ncon);
                SqlCommand c50 = new SqlCommand("insert into AUTO_State(Country,State,StateCode)values('India','Rajasthan','08')", ncon);
                SqlCommand c51 = new SqlCommand("insert into AUTO_State(Country,State,StateCode)values('India','Sikkim','11')", ncon);
                SqlCommand c52 = new SqlCommand("insert into AUTO_State(Country,State,StateCode)values('India','Tamil Nadu','33')", ncon);
                SqlCommand c53 = new SqlCommand("insert into AUTO_State(Country,State,StateCode)values('India','Telangana','36')", ncon);
                SqlCommand c54 = new SqlCommand("insert into AUTO_State(Country,State,StateCode)values('India','Tripura','16')", ncon);
                SqlCommand c55 = new SqlCommand("insert into AUTO_State(Country,State,StateCode)values('India','Uttar Pradesh','09')", ncon);
                SqlCommand c56 = new SqlCommand("insert into AUTO_State(Country,State,StateCode)values('India','Uttarakhand','05')", ncon);
                SqlCommand c57 = new SqlCommand("insert into AUTO_State(Country,State,StateCode)values('India','West Bengal','19')", ncon);
                SqlCommand c58 = new SqlCommand("insert into AUTO_State(Country,State,StateCode)values('India','Andaman and Nicobar Islands','35')", ncon);
                SqlCommand c59 = new SqlCommand("insert into AUTO_State(Country,State,StateCode)values('India','Chandigarh','04')", ncon);
                SqlCommand c60 = new SqlCommand("insert into AUTO_State(Country,State,StateCode)values('India','Dadra & Nagar Haveli and Daman & Diu','26')", ncon);
                SqlCommand c61 = new SqlCommand("insert into AUTO_State(Country,State,StateCode)values('India','Ladakh','38')", ncon);
                SqlCommand c62 = new SqlCommand("insert into AUTO_State(Country,State,StateCode)values('India','Other Territory','97')", ncon);
                SqlCommand c63 = new SqlCommand("insert into AUTO_State(Country,State,StateCode)values('Nepal','Kathmandu','00')", ncon);
                SqlCommand c64 = new SqlCommand("insert into AUTO_State(Country,State,StateCode)values('China','Bizing','00')", ncon);

                // The drive chosen through GETDRIVE is passed as a parameter, with null replaced
                // by an empty string, because a parameter whose value is null is treated as not
                // supplied and the insert would fail.
                SqlCommand c66 = new SqlCommand("insert into AUTO_Drive(Drive)values(@Drive)", ncon);
                c66.Parameters.AddWithValue("@Drive", drive ?? "");

                // All seed statements share one open connection and run one at a time without a
                // transaction. An error partway leaves the earlier tables and rows in place and
                // jumps to the catch blocks below.
                ncon.Open();

                c4.ExecuteNonQuery(); c5.ExecuteNonQuery(); c6.ExecuteNonQuery(); c7.ExecuteNonQuery(); c8.ExecuteNonQuery(); c9.ExecuteNonQuery();
                c10.ExecuteNonQuery(); c11.ExecuteNonQuery(); c12.ExecuteNonQuery(); c13.ExecuteNonQuery(); c14.ExecuteNonQuery(); c15.ExecuteNonQuery();
                c16.ExecuteNonQuery(); c17.ExecuteNonQuery(); c18.ExecuteNonQuery(); c19.ExecuteNonQuery(); c20.ExecuteNonQuery(); c21.ExecuteNonQuery();
                c22.ExecuteNonQuery(); c23.ExecuteNonQuery(); c24.ExecuteNonQuery(); c25.ExecuteNonQuery(); c26.ExecuteNonQuery(); c27.ExecuteNonQuery(); c28.ExecuteNonQuery();
                c29.ExecuteNonQuery(); c30.ExecuteNonQuery(); c31.ExecuteNonQuery(); c32.ExecuteNonQuery(); c33.ExecuteNonQuery(); c34.ExecuteNonQuery(); c35.ExecuteNonQuery();
                c36.ExecuteNonQuery(); c37.ExecuteNonQuery(); c38.ExecuteNonQuery(); c39.ExecuteNonQuery(); c40.ExecuteNonQuery(); c41.ExecuteNonQuery();
                c42.ExecuteNonQuery(); c43.ExecuteNonQuery(); c44.ExecuteNonQuery(); c45.ExecuteNonQuery(); c46.ExecuteNonQuery(); c47.ExecuteNonQuery();
                c48.ExecuteNonQuery(); c49.ExecuteNonQuery(); c50.ExecuteNonQuery(); c51.ExecuteNonQuery(); c52.ExecuteNonQuery(); c53.ExecuteNonQuery();
                c54.ExecuteNonQuery(); c55.ExecuteNonQuery(); c56.ExecuteNonQuery(); c57.ExecuteNonQuery(); c58.ExecuteNonQuery(); c59.ExecuteNonQuery();
                c60.ExecuteNonQuery(); c61.ExecuteNonQuery(); c62.ExecuteNonQuery(); c63.ExecuteNonQuery(); c64.ExecuteNonQuery();

                c0.ExecuteNonQuery(); c66.ExecuteNonQuery();

                ncon.Close();
                // ncon is closed first, because SqlDataAdapter.Fill opens a closed connection
                // itself and closes it again when done. DISTINCT lists each city once, even where
                // the same name was inserted more than once.
                string mauto_city = "select distinct City from AUTO_City"; da = new SqlDataAdapter(mauto_city, ncon);
                ds = new DataSet();
                da.Fill(ds, "AUTO_City");
                if (ds.Tables["AUTO_City"].Rows.Count > 0)
                {
                    cmbCity.DataSource = (ds.Tables["AUTO_City"]);
                    cmbCity.DisplayMember = "City";
                    // Setting SelectedIndex to -1 after binding leaves the box empty instead of
                    // preselecting the first city.
                    cmbCity.SelectedIndex = -1;
                }

                string mauto_state = "select distinct State from AUTO_State"; da = new SqlDataAdapter(mauto_state, ncon);
                ds = new DataSet();
                da.Fill(ds, "AUTO_State");
                if (ds.Tables["AUTO_State"].Rows.Count > 0)
                {
                    cmbState.DataSource = (ds.Tables["AUTO_State"]);
                    cmbState.DisplayMember = "State";
                    cmbState.SelectedIndex = -1;
                }

                // Countries are read from AUTO_State, so with the seed rows the list holds India,
                // Nepal and China. A fresh DataSet is used, so reusing the AUTO_State table name
                // does not clash with the state list bound above.
                string mauto_country = "select distinct Country from AUTO_State"; da = new SqlDataAdapter(mauto_country, ncon);
                ds = new DataSet();
                da.Fill(ds, "AUTO_State");
                if (ds.Tables["AUTO_State"].Rows.Count > 0)
                {
                    cmbCountry.DataSource = (ds.Tables["AUTO_State"]);
                    cmbCountry.DisplayMember = "Country";
                    cmbCountry.SelectedIndex = -1;
                }
                // The hardware keys load only after the database steps succeed; an exception
                // earlier in the try block skips this call.
                LOADHPKEY();
                txtOrgainzationName.Focus();

            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                con.Close();
            }
            
        }
        
        /// <summary>
        /// Stores the given text in set1; calling ToString on a string returns the same text, and a
        /// null argument throws NullReferenceException.
        /// </summary>
        public void PdData(string get)
        {
            set1 = get.ToString();
        }

        /// <summary>
        /// Copies the caller's drive text, mode string, file name, session and trimmed report path
        /// into fields, and shows the report path on this form. Load reads drive and reportpath, so
        /// this must run before the form is first shown for those values to take effect.
        /// </summary>
        public void GETDRIVE( ComboBox getdrive,string MS,string fnm,string ssn,TextBox txtrptpath)
        {
            drive = getdrive.Text;
            mscheck = MS;
            fileName = fnm;
            session = ssn;
            reportpath = txtrptpath.Text.Trim();
            txtReportPath.Text = reportpath;
        }

        /// <summary>
        /// Pings the host name and returns the address that answered, or null when the reply status
        /// is anything other than Success.
        /// </summary>
        public static IPAddress GetIPAddress(string hostName)
        {
            Ping ping = new Ping();
            PingReply reply = ping.Send(hostName);
            if (reply.Status == IPStatus.Success)
            {
                return reply.Address;
            }
            return null;
        }

        /// <summary>
        /// Reads three flags from SETTING.ini under reportpath, and only an exact, case-sensitive
        /// "Y" turns each lookup on. The three key boxes are cleared first, so a disabled lookup
        /// leaves its box empty rather than keeping an earlier value.
        /// </summary>
        private void LOADHPKEY()
        {
            try
            {
                POS.Class.IniFile checkml = new POS.Class.IniFile(reportpath + "SETTING.ini");
                checkpid = checkml.IniReadValue("SP", "PROCID");
                checkhdid = checkml.IniReadValue("SP", "HARDID");
                generatemachineuid = checkml.IniReadValue("SP", "GENERATEMCHNUID");
                txtProcessorkey.Text = ""; txtHardwarekey.Text = ""; txtMachineUid.Text = "";
                if (checkpid == "Y")
                {
                    pid = POS.Class.HardwareInfo.GetProcessorId();
                    txtProcessorkey.Text = pid;
                }
                if (checkhdid == "Y")
                {
                    hdid = POS.Class.HardwareInfo.GetHDDSerialNo();
                    txtHardwarekey.Text = hdid;
                }

                if (generatemachineuid.Equals("Y"))
                {
                    string Host = "localhost";
                    // Connects to the local WMI CIMV2 namespace before querying the UUID of the
                    // computer-system product.
                    System.Management.ManagementScope scope = new System.Management.ManagementScope(string.Format("\\\\{0}\\root\\CIMV2", Host), null);
                    scope.Connect();

                    System.Management.ObjectQuery query = new System.Management.ObjectQuery("SELECT UUID FROM Win32_ComputerSystemProduct");

                    System.Management.ManagementObjectSearcher searcher = new System.Management.ManagementObjectSearcher(scope, query);

                    foreach (System.Management.ManagementObject m in searcher.Get())
                    {
                        // Each returned object overwrites the box, so if the query returns more
                        // than one object, the last UUID is kept.
                        txtMachineUid.Text = m["UUID"].ToString();

                    }
                }
            }
            catch (Exception ex)
            {
                // A failure in the INI read, a hardware lookup or WMI is shown as a bare message,
                // and the boxes filled before it keep their values.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Checks a yyyy-yyyy financial year against the form's end-date picker. It shows a message
        /// and returns false at the first failed check, and returns true otherwise.
        /// </summary>
        public bool ValidateFinancialYear(string financialYear)
        {
            // Use a regex to ensure the format is yyyy-yyyy
            Regex regex = new Regex(@"^\d{4}-\d{4}$");
            if (!regex.IsMatch(financialYear))
            {
                MessageBox.Show("Invalid financial year format. Please use the format yyyy-yyyy.");
                return false;
            }

            var years = financialYear.Split('-');
            int startYear = int.Parse(years[0]);
            int endYear = int.Parse(years[1]);

            // Ensure the end year is greater than or equal to the start year
            if (endYear < startYear)
            {
                MessageBox.Show("End year must be greater than or equal to start year.");
                return false;
            }

            //Ensure the financial year
            if (startYear+1 != endYear)
            {
                MessageBox.Show("The financial year should be in valid format.. Please use the format like 2015-2016.");
                return false;
            }

            // Ensure the start date is before or equal to the end date
            DateTime startDate = new DateTime(startYear, 4, 1);
            // The expected period runs from 1 April of the start year to 31 March of the end year,
            // both at midnight.
            DateTime endDate = new DateTime(endYear, 3, 31);

            // DateTime.Parse reads each picker's displayed text with the current culture and
            // throws if that text cannot be parsed.
            DateTime start = DateTime.Parse(dateStart.Text);
            DateTime end = DateTime.Parse(dateEnd.Text);

            // The comparison is exact, so the end picker's text must parse to midnight on 31 March
            // of the end year.
            if(end != endDate)
            {
                MessageBox.Show("The financial year end date must be correct.");
                return false;
            }

            if (startDate > endDate)
            {
                MessageBox.Show("The financial year start date cannot be after the end date.");
                return false;
            }
            return true;

        }

        /// <summary>
        /// Returns true for an empty or whitespace value, so the field is optional. Otherwise it
        /// requires a 15-character GSTIN or UIN whose first two characters are 01 to 38, and
        /// IgnoreCase lets letters be in either case.
        /// </summary>
        public bool ValidateGSTIN(string gst)
        {
            // Normal GSTIN and UIN are the same format with a 15-character alphanumeric string.
            //https://cleartax.in/f/certificate-of-registration-gstin-uin

            if (string.IsNullOrWhiteSpace(gst))
            {
                return true; // No GSTIN present
            }

            // Regular expression for GSTIN
            var gstinRegex = new Regex(@"^(0[1-9]|1[0-9]|2[0-9]|3[0-8])[A-Z]{5}[0-9]{4}[A-Z][1-9A-Z][A-Z0-9]{2}$", RegexOptions.IgnoreCase);

            // Regular expression for UIN
            var uinRegex = new Regex(@"^(0[1-9]|1[0-9]|2[0-9]|3[0-8])[A-Z0-9]{13}$", RegexOptions.IgnoreCase);

            // Check if it matches the GSTIN format
            if (gstinRegex.IsMatch(gst))
            {
                return true;
            }

            // Check if it matches the UIN format
            if (uinRegex.IsMatch(gst))
            {
                return true;
            }

            // Anything else is rejected, such as a 14-character value or one starting with 00 or
            // 39.
            return false;
        }


    }//end of create company
}//end of ns
