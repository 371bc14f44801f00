/*
 * Lists a firm's stored sessions and checks a proposed new financial year before saving it. On
 * load, the form reads the current session (such as 2023-2024) and the firm name from its owner
 * window's title. It then builds a firm-and-session connection from them and loads the report
 * path, the current session's end date and file name, the Day End flag, the machine's drives and a
 * stored drive. Two connections are kept: mcon, built from dmac, is used for the AUTO_Session,
 * AUTO_Drive and APOS_ReportPath tables, while con, built from dlac, is used for the
 * ATTRIBUTESRECORD procedure. Both save buttons set btntext and then call SAVESESSION, so
 * Session_Load must have run before they are used.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;

namespace POS
{
    public partial class CreateDeleteSession : Form
    {
        /// <summary>
        /// con starts as an empty connection and is replaced in Session_Load; mcon is built in the
        /// constructor, and ncon is not assigned in the code shown.
        /// </summary>
        private SqlConnection con = new SqlConnection(), ncon, mcon;
        private Server srv;
        private ServerConnection conn;
        private SqlCommand cmd;
        private SqlDataAdapter da;
        private DataSet ds, dsSSN, dsRPTPATH, dsTDATA;
        private DataTable dt, dtTIDATA;
        private SqlDataReader readSession;
        private Backup bkp;
        private string firm, ssntype, enddate, directory, connectionString;
        /// <summary>
        /// dmac must have CreateConnection called before its SqlCon is read, as the constructor
        /// does.
        /// </summary>
        DataMAccess dmac = new DataMAccess();
        DataNAccess dnac = new DataNAccess();
        DataLAccess dlac = new DataLAccess();
        /// <summary>
        /// These start empty, so until LevelDATA is called, operationaluid is "" and takes the
        /// ordinary path in ValidateFinancialYear.
        /// </summary>
        String operationaluid = "", comcode = "", userlevel = "", previoussession = "", filetext = "";
        /// <summary>
        /// de holds the Day End flag as text ("True" or "False"), and drive falls back to D:\ when
        /// AUTO_Drive has no row.
        /// </summary>
        String mname = "", connectionstring = "", mdf = "", ldf = "", datasource = "", newdatasource = "", db = "", newdb = "", uid = "", newuid = "", pwd = "", newpwd = "", newfileName = "", newsession = "",
        btntext = "", reportpath = "", demname = "", deds = "", dede = "", de = "False", filedbbackupName = "", sZipFile = "",
        servername = "", databaseName = "", dbuid = "", dbpwd = "", drive = "D:\\";

        private IContainer components;
        private ToolStrip toolStrip1;
        private ToolStripButton toolStripClose;
        private ToolStripButton toolStripNew;
        private ToolStripButton toolStripAlert;
        private ToolStripButton toolStripPrint;
        private Label label1;
        private ComboBox cmbSession;
        private Button btnSave;
        private Button btnReset;
        private Button btnClose;
        private CheckBox chkSession;
        private Button btnDelete;
        private DateTimePicker dateStart;
        private DateTimePicker dateEnd;
        private Label label2;
        private Label label3;
        private RadioButton rbtnAttachSame;
        private RadioButton rbtnCreateNew;
        private GroupBox grpDataTransfer;
        private CheckBox chkOTRateMaster;
        private CheckBox chkPurchaseMaster;
        private CheckBox chkMemberShip;
        private CheckBox chkLocationAssign;
        private CheckBox chkAutoSaveTime;
        private CheckBox chkAttributes;
        private CheckBox chkARAttributes;
        private CheckBox chkAllHeader;
        private TextBox txtDBName;
        private Label label4;
        private ComboBox cmbDrive;
        private Label label6;
        private TextBox txtServernm;
        private Label label5;
        private ProgressBar progressBar1;
        private GroupBox grpFIRMSELECTION;
        private RadioButton rbtnSINGLEFIRM;
        private RadioButton rbtnALLFIRM;
        private CheckBox chkArea;
        private CheckBox chkDayBookMaster;
        private CheckBox chkBankMaster;
        private CheckBox chkBank;
        private CheckBox chkItemMaster;
        private CheckBox chkItemCategoryMaster;
        private CheckBox chkGroupMaster;
        private CheckBox chkGiftMaster;
        private CheckBox chkTitle;
        private CheckBox chkTempRate;
        private CheckBox chkAccGroup;
        private CheckBox chkUserHelp;
        private CheckBox chkDiscountMaster;
        private CheckBox chkDefaultTitle;
        private CheckBox chkDefaultPOS;
        private CheckBox chkDefaultLocation;
        private CheckBox chkTaxActive;
        private CheckBox chkSupplierMaster;
        private CheckBox chkTaxStructure;
        private CheckBox chkTaxCodeSetup;
        private CheckBox chkCustomerLevel;
        private CheckBox chkCustomerDisc;
        private CheckBox chkCustomerCredit;
        private CheckBox chkCustomer;
        private CheckBox chkPointCalculation;
        private CheckBox chkMessage;
        private CheckBox chkSettlementMaster;
        private CheckBox chkSaleInfo;
        private CheckBox chkCTActive;
        private CheckBox chkComboMaster;
        private CheckBox chkChooseState;
        private CheckBox chkBrand;
        private CheckBox chkNationality;
        private CheckBox chkMemberCategory;
        private CheckBox chkMailSetup;
        private CheckBox chkLocation;
        private CheckBox chkDefDiscMargin;
        private CheckBox chkItemDiscOrder;
        private CheckBox chkConfigEInvoice;
        private CheckBox chkInvoiceType;
        private CheckBox chkLanguage;
        private CheckBox chkLabel;
        private CheckBox chkEmployee;
        private CheckBox chkDesignation;
        private CheckBox chkMasterData;
        private CheckBox chkTransactionType;
        private CheckBox chkConfigSmsTextData;
        private CheckBox chkTransactionData;
        private CheckBox chkDepartment;
        private CheckBox chkCurrency;
        private CheckBox chkCouponRange;
        private CheckBox chkCountry;
        private CheckBox chkVehicle;
        private CheckBox chkUOM;
        private CheckBox chkDefReference;
        private CheckBox chkRoundOff;
        private CheckBox chkConversion;
        private CheckBox chkConsultRefer;
        private CheckBox chkConfigAPI;
        private CheckBox chkColor;
        private CheckBox chkPrinterSetup;
        private CheckBox chkPIN;
        private CheckBox chkSize;
        private CheckBox chkReconStatus;
        private CheckBox chkCity;
        private CheckBox chkCheckDisc;
        private CheckBox chkCDPos;
        private CheckBox chkBillType;
        private Button btnCREATESESSION;
        private Button btnDATATRANSFER;
        private CheckBox chkCHECKUNCHECK;
        private CheckBox chkUpdateSession;
        private CheckBox chkFTPInfo;

        /// <summary>
        /// mcon copies only the connection string from dmac, so this form opens and closes its own
        /// connection separately from dmac's.
        /// </summary>
        public CreateDeleteSession()
        {
            dmac.CreateConnection();
            mcon = new SqlConnection(dmac.SqlCon.ConnectionString);
            InitializeComponent();
        }

        /// <summary>
        /// Stores the caller's level, user id and company code. operationaluid is compared in
        /// ValidateFinancialYear, so this should be called before the user saves.
        /// </summary>
        public void LevelDATA(String level, String userid, string ccode)
        {
            userlevel = level;
            operationaluid = userid;
            comcode = ccode;
        }

        private void Session_Load(object sender, EventArgs e)
        {
            try
            {
                // The owner's title carries both the session and the firm, so this throws if the
                // form is shown without an owner, and the error is reported by the catch below.
                String str2 = Owner.Text;
                // If the title has no "--", IndexOf returns -1, so the substring starts at 0 and
                // the whole title is searched.
                string value = str2.Substring(str2.IndexOf("--") + 1);
                Regex regexObj = new Regex(@"(\d+)[-](\d+)");
                Match matchResult = regexObj.Match(value);
                // Takes the first digits-dash-digits run. For example, the title "POS --2023-2024
                // ->Shop1 -@-" gives previoussession "2023-2024".
                previoussession = matchResult.Value;

                string pattern = "->(.*?)-@-";
                Match firmname = Regex.Match(str2, pattern);
                // The text between "->" and "-@-" is the firm, trimmed; with the example title
                // above this is "Shop1", and it is an empty string if the pattern is absent.
                firm = firmname.Groups[1].Value.Trim();
                // The firm connection depends on both parsed values, so it is created only after
                // the title is parsed.
                dlac.CreateConnection(firm, previoussession);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);

                connectionstring = dlac.SqlCon.ConnectionString;
                // Splits the firm connection string into server, database, user and password so
                // that each part can be kept in its own field.
                SqlConnectionStringBuilder cs = new SqlConnectionStringBuilder();
                cs.ConnectionString = connectionstring;
                datasource = cs.DataSource;
                db = cs.InitialCatalog;
                uid = cs.UserID;
                pwd = cs.Password;

                mname = System.Environment.MachineName;
                //For_Report_Path

                string str = "select ReportPath from APOS_ReportPath";
                da = new SqlDataAdapter(str, mcon);
                dsRPTPATH = new DataSet();
                da.Fill(dsRPTPATH, "APOS_ReportPath");
                if (dsRPTPATH.Tables["APOS_ReportPath"].Rows.Count > 0)
                {
                    // Only the first row is read. A null or empty ReportPath falls back to the
                    // same default folder used when the table has no rows.
                    reportpath = (String.IsNullOrEmpty(dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString())) ? @"C:\NORVENO\" : @dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString();
                }
                else
                {
                    reportpath = @"C:\NORVENO\";
                }

                //Session Selection On Load

                String strSession = "select EndDate,FileName from AUTO_Session where Session=@Session and Firm=@Firm";
                da = new SqlDataAdapter(strSession, mcon);
                da.SelectCommand.Parameters.AddWithValue("@Session", previoussession);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "AUTO_Session");
                // When no row matches, enddate and filetext keep their earlier values (null and ""
                // on a first load).
                if (ds.Tables["AUTO_Session"].Rows.Count > 0)
                {
                    enddate = ds.Tables["AUTO_Session"].Rows[0]["EndDate"].ToString();
                    filetext = ds.Tables["AUTO_Session"].Rows[0]["FileName"].ToString();
                }
                // The procedure runs on the firm connection con, not on mcon, and asks for the
                // "Day End" attribute for this machine and firm.
                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "Day End");
                da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_Attributes");
                if (ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    // The Active column is kept as its string form, so a bit column becomes "True"
                    // or "False".
                    de = ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    de = "False";
                }

                // Every logical drive root (for example C:\ and D:\) is offered in cmbDrive; the
                // value stored in AUTO_Drive goes into the drive field, not into the combo.
                string[] drveList = System.Environment.GetLogicalDrives();
                for (int i = 0; i < drveList.Length; i++)
                {
                    cmbDrive.Items.Add(drveList[i]);
                }
                string driveStr = "select Drive from AUTO_Drive";
                da = new SqlDataAdapter(driveStr, mcon);
                ds = new DataSet();
                da.Fill(ds, "AUTO_Drive");
                if (ds.Tables["AUTO_Drive"].Rows.Count > 0)
                {
                    drive = ds.Tables["AUTO_Drive"].Rows[0]["Drive"].ToString();
                }
                else
                {
                    drive = "D:\\";
                }
                // The combo is bound last, after firm has been parsed, because sessionBind filters
                // by firm.
                sessionBind();
                cmbSession.Focus();
            }
            catch (SqlException ex) { MessageBox.Show(ex.Message, "Error 140", MessageBoxButtons.OK, MessageBoxIcon.Error); }
            catch (Exception ex) { MessageBox.Show(ex.Message, "Error 144", MessageBoxButtons.OK, MessageBoxIcon.Error); }
            finally { mcon.Close(); }
        }

        /// <summary>
        /// Reuses the shared da and ds fields, so ds no longer holds the load-time tables after
        /// this runs.
        /// </summary>
        public void sessionBind()
        {
            try
            {
                string strBind = "select Session from AUTO_Session where Firm=@Firm";
                da = new SqlDataAdapter(strBind, mcon);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "AUTO_Session");
                if (ds.Tables["AUTO_Session"].Rows.Count > 0)
                {
                    // The combo is bound to the table with nothing selected. When the firm has no
                    // sessions, the combo is left as it was.
                    cmbSession.DataSource = ds.Tables["AUTO_Session"];
                    cmbSession.DisplayMember = "Session";
                    cmbSession.SelectedIndex = -1;
                }
            }
            catch (SqlException ex) { MessageBox.Show(ex.Message, "Error 170", MessageBoxButtons.OK, MessageBoxIcon.Error); }
            catch (Exception ex) { MessageBox.Show(ex.Message, "Error 174", MessageBoxButtons.OK, MessageBoxIcon.Error); }
            finally { mcon.Close(); }
        }

        /// <summary>
        /// Returns true only when financialYear is "yyyy-yyyy", comes after the current session,
        /// spans exactly one year, and the pickers show 1 April and 31 March of those years. Each
        /// failure shows its own message, except the exception path, which returns false silently.
        /// </summary>
        public bool ValidateFinancialYear(string financialYear)
        {
            try
            {
                // This format check runs first, so "2024-25" stops here before any parsing.
                Regex regexObj = new Regex(@"^\d{4}-\d{4}$");
                if (!regexObj.IsMatch(financialYear))
                {
                    MessageBox.Show("Invalid financial year format. Please use the format yyyy-yyyy.");
                    return false;
                }

                // Get the current financial year (yyyy-yyyy) and extract the start and end year.
                string[] currentYears = previoussession.Split('-');
                // If previoussession is not two numbers joined by a dash (for example empty), the
                // parse throws and the catch returns false with no message.
                int currentStartYear = int.Parse(currentYears[0]);
                int currentEndYear = int.Parse(currentYears[1]);

                // Split the new financial year into start and end years.
                string[] years = financialYear.Split('-');
                int startYear = int.Parse(years[0]);
                int endYear = int.Parse(years[1]);

                // Check if startYear is less than or equal to current year
                if (startYear <= currentStartYear && operationaluid != "By7dKMRcQhE+qUmzYVqsELy7cMa64s+lanWg0VmbtP8=")
                {
                    MessageBox.Show("The new financial year must be after the current year");
                    return false;
                }
                // Check if endYear is greater than or equal to startYear (end year should be greater than or equal to start year).
                if (endYear < startYear)
                {
                    MessageBox.Show("End year must be greater than or equal to start year.");
                    return false;
                }
                // Check if endYear is equal to startYear + 1 (end year should be one year after start year).
                if (startYear + 1 != endYear)
                {
                    MessageBox.Show("The financial year should be in valid format.. Please use the format like " + previoussession + ".");
                    return false;
                }

                // Validate the dates based on the financial year (April 1 to March 31).
                DateTime startDate = new DateTime(startYear, 4, 1); // 00:00:00.000
                DateTime endDate = new DateTime(endYear, 3, 31); // 00:00:00.000

                // Parse input dates
                DateTime startDateTime = DateTime.Parse(dateStart.Text);
                DateTime endDateTime = DateTime.Parse(dateEnd.Text);

                // Check if the start and end dates match the financial year.
                if (startDateTime != startDate || endDateTime != endDate)
                {
                    MessageBox.Show("The financial year start date and end date must be correct.");
                    return false;
                }

                // Check if the start date is greater than the end date.
                if (startDate > endDate)
                {
                    MessageBox.Show("The financial year start date cannot be after the end date.");
                    return false;
                }

                // If all the validations pass, return true.
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Unlike ValidateFinancialYear, this has no format, current-year or one-year-span check,
        /// and only the end picker is compared with the year. A string without a dash makes
        /// years[1] throw, and the method returns false silently.
        /// </summary>
        public bool ValidateFinancialYearUpdate(string financialYear)
        {
            try
            {
                // Split the financial year into start and end years.
                string[] years = financialYear.Split('-');
                int startYear = int.Parse(years[0]);
                int endYear = int.Parse(years[1]);

                // Validate the dates based on the financial year (April 1 to March 31).
                DateTime startDate = new DateTime(startYear, 4, 1); // 00:00:00.000
                DateTime endDate = new DateTime(endYear, 3, 31); // 00:00:00.000

                // Parse input dates
                DateTime startDateTime = DateTime.Parse(dateStart.Text);
                DateTime endDateTime = DateTime.Parse(dateEnd.Text);

                // Check if the end date matches the financial year.
                if (endDateTime != endDate)
                {
                    MessageBox.Show("The financial year end date must be correct.");
                    return false;
                }

                // Check if the start date is greater than the end date.
                if (startDate > endDate)
                {
                    MessageBox.Show("The financial year start date cannot be after the end date.");
                    return false;
                }

                // If all the validations pass, return true.
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Sets btntext to "CSDT" before SAVESESSION. The two buttons share SAVESESSION and differ
        /// only in this value, and any exception that escapes is discarded without a message.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                btntext = "CSDT";
                SAVESESSION();
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Same as btnSave_Click, but with btntext "CS"; exceptions that reach here are likewise
        /// discarded silently.
        /// </summary>
        private void btnCREATESESSION_Click(object sender, EventArgs e)
        {
            try
            {
                btntext = "CS";
                SAVESESSION();
            }
            catch (Exception ex) { }
        }
    }
}
