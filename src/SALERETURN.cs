/*
 * Prepares the sale-return form when it loads. It reads the firm, session and billing date out of
 * the MDI parent's title text and builds a firm-specific SQL connection. Most feature switches
 * come from the ATTRIBUTESRECORD stored procedure, each stored as the Active text of the first
 * row, or "False" when no row exists. These switches decide which controls show, and further
 * queries fill the POS code, item suggestions, city and title lists, round-off values, company
 * details, printer names and settings from an ini file in the report folder. All steps run in one
 * try block, so the first failure skips the rest and shows the exception text, and the finally
 * block closes the shared connection.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing.Printing;
using System.Linq;
using System.Management;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using POS.Class;
using POS.Report;

namespace POS
{
    public partial class SALERETURN : Form
    {
        /// <summary>
        /// Runs once when the form loads, and its order matters. The firm and session must be
        /// parsed before the connection is built, the connection must exist before any query, and
        /// getposcode must be settled before the SBS lookup uses it. Fields that a failed step
        /// never reaches keep the values they already held, because the catch blocks reset nothing.
        /// </summary>
        private void SALERETURN_Load(object sender, EventArgs e)
        {
            try
            {
                // The cast throws InvalidCastException when the MDI parent is a form of another
                // type, and the catch below then stops all setup. A null parent passes the cast,
                // but reading MdiParent.Text a few lines later then fails.
                Login login = (Login)this.MdiParent;
                // Starts the discount at zero and the serial number at one, and blanks or zeroes
                // the summary labels so each one starts empty or at zero.
                this.txtDisc.Text = "0";
                this.txtSNo.Text = "1";
                this.txtQOH.Enabled = false;
                this.btnSaveBill.Enabled = false;
                this.label36.Text = "";
                this.label38.Text = "";
                this.label39.Text = "";
                this.label40.Text = "";
                this.label43.Text = "";
                this.label47.Text = "0.00";
                this.label49.Text = "0";
                this.label66.Text = "0.00";
                this.label51.Text = "0";
                this.label66.Text = "0";
                this.lblUNITTYPE.Text = "MU";
                this.label55.Text = "";
                this.label60.Text = "";
                this.label62.Text = "";
                // mstval starts as the text "0". mname holds the local machine name, and the
                // per-machine queries below send it as @Machine_Name, @MACHINENAME or @MachineName
                // so settings can differ per workstation.
                this.mstval = "0";
                this.mname = Environment.MachineName;
                // The firm, session and billing date are all cut out of this one title string, so
                // a change to how the parent builds its title affects all three.
                string text = this.MdiParent.Text;
                // IndexOf returns -1 when "--" is absent, so the +1 starts the substring at 0 and
                // the whole title is searched. When "--" is present, the substring starts at its
                // second dash.
                string s = text.Substring(text.IndexOf("--") + 1);
                // The session is the first digits-dash-digits run after that point, e.g. a title
                // holding "--12-34" gives "12-34".
                Regex regex = new Regex("(\\d+)[-](\\d+)");
                Match match = regex.Match(s);
                this.session = match.Value;
                // The firm is the text between "->" and the next "-@-", matched lazily and
                // trimmed. Every Firm filter below receives exactly this value.
                string pattern = "->(.*?)-@-";
                Match match2 = Regex.Match(text, pattern);
                this.firm = match2.Groups[1].Value.Trim();
                // CreateConnection receives firm and session, and a separate SqlConnection is then
                // built from dlac's connection string, so this form opens and closes its own
                // connection object.
                this.dlac.CreateConnection(this.firm, this.session);
                this.con = new SqlConnection(this.dlac.SqlCon.ConnectionString);
                // Each feature switch repeats these steps: call ATTRIBUTESRECORD with the
                // attribute name, machine name and firm, then take the Active column of the first
                // row as text. Fill opens and closes a closed connection by itself, so these calls
                // need no explicit Open.
                this.cmd = new SqlCommand("ATTRIBUTESRECORD", this.con);
                this.cmd.CommandType = CommandType.StoredProcedure;
                this.da = new SqlDataAdapter(this.cmd);
                this.da.SelectCommand.Parameters.AddWithValue("@Attributes", "Show Other Info");
                this.da.SelectCommand.Parameters.AddWithValue("@Machine_Name", this.mname);
                this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
                this.ds = new DataSet();
                this.da.Fill(this.ds, "APOS_Attributes");
                // With no row the switch is stored as "False". Every check in this method compares
                // with the exact text "True", so any other stored text also counts as off.
                if (this.ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    this.soInfo = this.ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    this.soInfo = "False";
                }
                // Creating fresh cmd, da and ds objects for each attribute keeps every query's
                // three parameters separate, instead of adding more parameters to the previous
                // command.
                this.cmd = new SqlCommand("ATTRIBUTESRECORD", this.con);
                this.cmd.CommandType = CommandType.StoredProcedure;
                this.da = new SqlDataAdapter(this.cmd);
                this.da.SelectCommand.Parameters.AddWithValue("@Attributes", "Save Item on Add");
                this.da.SelectCommand.Parameters.AddWithValue("@Machine_Name", this.mname);
                this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
                this.ds = new DataSet();
                this.da.Fill(this.ds, "APOS_Attributes");
                if (this.ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    this.sioa = this.ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    this.sioa = "False";
                }
                this.cmd = new SqlCommand("ATTRIBUTESRECORD", this.con);
                this.cmd.CommandType = CommandType.StoredProcedure;
                this.da = new SqlDataAdapter(this.cmd);
                this.da.SelectCommand.Parameters.AddWithValue("@Attributes", "Show Date on Billing");
                this.da.SelectCommand.Parameters.AddWithValue("@Machine_Name", this.mname);
                this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
                this.ds = new DataSet();
                this.da.Fill(this.ds, "APOS_Attributes");
                if (this.ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    this.sdb = this.ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    this.sdb = "False";
                }
                // The bill date picker and its label are shown only when the Show Date on Billing
                // value is exactly "True".
                if (this.sdb == "True")
                {
                    this.dateBill.Visible = true;
                    this.label58.Visible = true;
                }
                else
                {
                    this.dateBill.Visible = false;
                    this.label58.Visible = false;
                }
                // The Show Other Info value shows or hides these ten labels as one group, so a
                // label added to the group needs a line in both branches.
                if (this.soInfo == "True")
                {
                    this.label28.Visible = true;
                    this.label36.Visible = true;
                    this.label39.Visible = true;
                    this.label40.Visible = true;
                    this.label43.Visible = true;
                    this.label26.Visible = true;
                    this.label35.Visible = true;
                    this.label37.Visible = true;
                    this.label42.Visible = true;
                    this.label38.Visible = true;
                }
                else
                {
                    this.label28.Visible = false;
                    this.label36.Visible = false;
                    this.label39.Visible = false;
                    this.label40.Visible = false;
                    this.label43.Visible = false;
                    this.label26.Visible = false;
                    this.label35.Visible = false;
                    this.label37.Visible = false;
                    this.label42.Visible = false;
                    this.label38.Visible = false;
                }
                // The form starts in credit mode with groupBox1 hidden and three buttons disabled.
                // txtQOH and btnSaveBill were already disabled above.
                this.type = "C-Credit";
                this.groupBox1.Visible = false;
                this.btnDBill.Enabled = false;
                this.btnBack.Enabled = false;
                this.btnODisc.Enabled = false;
                // The billing date is the first digits/digits/digits run anywhere in the title,
                // and it fills both date controls. Day, month and year are then split out of it
                // piece by piece.
                Regex regex2 = new Regex("(\\d+)[/](\\d+)[/](\\d+)");
                Match match3 = regex2.Match(text);
                this.dateBill.Text = match3.Value;
                this.dtINVDATE.Text = match3.Value;
                this.date = this.dateBill.Text;
                // Worked example for "11/22/33": day takes the first digit run, "11". mon takes
                // the first slash plus digits, "/22", and month strips the slash to give "22".
                // Then input is "/22/33", input2 is "22/33", input3 is "/33", and year is "33". No
                // range is checked, so each part is kept exactly as written in the title.
                Regex regex3 = new Regex("(\\d+)");
                Match match4 = regex3.Match(this.date);
                this.day = match4.Value;
                Regex regex4 = new Regex("[/](\\d+)");
                Match match5 = regex4.Match(this.date);
                this.mon = match5.Value;
                Regex regex5 = new Regex("(\\d+)");
                Match match6 = regex5.Match(this.mon);
                this.month = match6.Value;
                string input = new Regex("[/](\\d+)[/](\\d+)").Match(this.date).Value;
                string input2 = new Regex("(\\d+)[/](\\d+)").Match(input).Value;
                string input3 = new Regex("[/](\\d+)").Match(input2).Value;
                Regex regex6 = new Regex("(\\d+)");
                Match match7 = regex6.Match(input3);
                this.year = match7.Value;
                // ratetext is assigned before SHOWVISIBLE runs. Moving the call above this line
                // would run it while the field still holds its previous value.
                this.ratetext = "Sale Return";
                this.SHOWVISIBLE();
                // SD POS decides which branch below picks the POS, and Def Loc POS is stored in
                // dlcpos.
                this.cmd = new SqlCommand("ATTRIBUTESRECORD", this.con);
                this.cmd.CommandType = CommandType.StoredProcedure;
                this.da = new SqlDataAdapter(this.cmd);
                this.da.SelectCommand.Parameters.AddWithValue("@Attributes", "SD POS");
                this.da.SelectCommand.Parameters.AddWithValue("@Machine_Name", this.mname);
                this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
                this.ds = new DataSet();
                this.da.Fill(this.ds, "APOS_Attributes");
                if (this.ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    this.spd = this.ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    this.spd = "False";
                }
                this.cmd = new SqlCommand("ATTRIBUTESRECORD", this.con);
                this.cmd.CommandType = CommandType.StoredProcedure;
                this.da = new SqlDataAdapter(this.cmd);
                this.da.SelectCommand.Parameters.AddWithValue("@Attributes", "Def Loc POS");
                this.da.SelectCommand.Parameters.AddWithValue("@Machine_Name", this.mname);
                this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
                this.ds = new DataSet();
                this.da.Fill(this.ds, "APOS_Attributes");
                if (this.ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    this.dlcpos = this.ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    this.dlcpos = "False";
                }
                // With SD POS off, the combo is bound to every POS_Code of the firm and the first
                // one is selected; nothing changes when the firm has none. getposcode is not
                // assigned in this branch, so the SBS query below uses the value the field already
                // holds.
                if (this.spd == "False")
                {
                    string selectCommandText = "select POS_Code from APOS_SaleInfo where Firm=@Firm";
                    this.da = new SqlDataAdapter(selectCommandText, this.con);
                    this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
                    this.ds = new DataSet();
                    this.da.Fill(this.ds, "APOS_SaleInfo");
                    if (this.ds.Tables["APOS_SaleInfo"].Rows.Count > 0)
                    {
                        this.cmbPOS.DisplayMember = "POS_Code";
                        this.cmbPOS.DataSource = this.ds.Tables["APOS_SaleInfo"];
                        this.cmbPOS.SelectedIndex = 0;
                    }
                }
                else
                {
                    string selectCommandText2 = "select POSNAME from AUTO_CDPOS where MACHINENAME=@MACHINENAME and Firm=@Firm";
                    this.da = new SqlDataAdapter(selectCommandText2, this.con);
                    this.da.SelectCommand.Parameters.AddWithValue("@MACHINENAME", this.mname);
                    this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
                    this.ds = new DataSet();
                    this.da.Fill(this.ds, "AUTO_CDPOS");
                    if (this.ds.Tables["AUTO_CDPOS"].Rows.Count > 0)
                    {
                        this.cmbPOS.Text = this.ds.Tables["AUTO_CDPOS"].Rows[0]["POSNAME"].ToString();
                    }
                    string selectCommandText3 = "select POSNAME from AUTO_CDPOS where PDEFAULT='Y' and Firm=@Firm";
                    this.da = new SqlDataAdapter(selectCommandText3, this.con);
                    this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
                    this.ds = new DataSet();
                    this.da.Fill(this.ds, "AUTO_CDPOS");
                    if (this.ds.Tables["AUTO_CDPOS"].Rows.Count > 0)
                    {
                        this.getposcode = this.ds.Tables["AUTO_CDPOS"].Rows[0]["POSNAME"].ToString();
                    }
                    else
                    {
                        this.getposcode = this.cmbPOS.Text.Trim();
                    }
                }
                // Distinct descriptions of items active for the firm become txtCode's suggestion
                // list. The list is built once, here, from the rows returned at load time.
                AutoCompleteStringCollection autoCompleteStringCollection = new AutoCompleteStringCollection();
                string selectCommandText4 = "select distinct Description from APOS_Item_Master where Active='Y' and Firm=@Firm";
                this.da = new SqlDataAdapter(selectCommandText4, this.con);
                this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
                this.dt = new DataTable();
                this.da.Fill(this.dt);
                for (int i = 0; i < this.dt.Rows.Count; i++)
                {
                    autoCompleteStringCollection.Add(this.dt.Rows[i][0].ToString());
                }
                this.txtCode.AutoCompleteMode = AutoCompleteMode.Suggest;
                this.txtCode.AutoCompleteSource = AutoCompleteSource.CustomSource;
                this.txtCode.AutoCompleteCustomSource = autoCompleteStringCollection;
                // SBS is read for the chosen getposcode and firm. Without a matching row, sbs
                // keeps its previous value.
                string selectCommandText5 = "select SBS from APOS_SaleInfo where POS_Code=@POS_Code and Firm=@Firm";
                this.da = new SqlDataAdapter(selectCommandText5, this.con);
                this.da.SelectCommand.Parameters.AddWithValue("@POS_Code", this.getposcode);
                this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
                this.ds = new DataSet();
                this.da.Fill(this.ds, "APOS_SaleInfo");
                if (this.ds.Tables["APOS_SaleInfo"].Rows.Count > 0)
                {
                    this.sbs = this.ds.Tables["APOS_SaleInfo"].Rows[0]["SBS"].ToString();
                }
                // CNBIND and DISCCHECK run only after the connection, firm, POS code and sbs have
                // been set above.
                this.CNBIND();
                this.DISCCHECK();
                // The city list is not filtered by firm. Tables[0] is the AUTO_City table just
                // filled, and SelectedIndex -1 leaves no city selected.
                string selectCommandText6 = "select City from AUTO_City";
                this.da = new SqlDataAdapter(selectCommandText6, this.con);
                this.ds = new DataSet();
                this.da.Fill(this.ds, "AUTO_City");
                if (this.ds.Tables[0].Rows.Count > 0)
                {
                    this.cmbCity.DataSource = this.ds.Tables["AUTO_City"];
                    this.cmbCity.DisplayMember = "City";
                    this.cmbCity.SelectedIndex = -1;
                }
                // SP_DBCONFIGCHECK returns three output values of up to 120 characters for the
                // SReturn action, session and firm. Unlike Fill, ExecuteNonQuery needs an open
                // connection, so it is opened only around this call; if the call throws, the
                // finally block still closes it.
                this.cmd = new SqlCommand("SP_DBCONFIGCHECK", this.con);
                this.cmd.CommandType = CommandType.StoredProcedure;
                this.cmd.Parameters.AddWithValue("@Action", "SReturn");
                this.cmd.Parameters.AddWithValue("@Session", this.session);
                this.cmd.Parameters.AddWithValue("@Firm", this.firm);
                this.cmd.Parameters.Add("@TN", SqlDbType.VarChar, 120);
                this.cmd.Parameters.Add("@PLANTYPE", SqlDbType.VarChar, 120);
                this.cmd.Parameters.Add("@DF", SqlDbType.VarChar, 120);
                this.cmd.Parameters["@TN"].Direction = ParameterDirection.Output;
                this.cmd.Parameters["@PLANTYPE"].Direction = ParameterDirection.Output;
                this.cmd.Parameters["@DF"].Direction = ParameterDirection.Output;
                this.con.Open();
                this.cmd.ExecuteNonQuery();
                this.con.Close();
                // Output parameters hold their values only after execution, so they are read here,
                // and each one passes through EDLicense.Decrypt before being stored.
                this.tn = EDLicense.Decrypt(this.cmd.Parameters["@TN"].Value.ToString());
                this.plantype = EDLicense.Decrypt(this.cmd.Parameters["@PLANTYPE"].Value.ToString());
                this.df = EDLicense.Decrypt(this.cmd.Parameters["@DF"].Value.ToString());
                this.cmd = new SqlCommand("ATTRIBUTESRECORD", this.con);
                this.cmd.CommandType = CommandType.StoredProcedure;
                this.da = new SqlDataAdapter(this.cmd);
                this.da.SelectCommand.Parameters.AddWithValue("@Attributes", "Check Customer Credit Limit");
                this.da.SelectCommand.Parameters.AddWithValue("@Machine_Name", this.mname);
                this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
                this.ds = new DataSet();
                this.da.Fill(this.ds, "APOS_Attributes");
                if (this.ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    this.creditlimit = this.ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    this.creditlimit = "False";
                }
                this.cmd = new SqlCommand("ATTRIBUTESRECORD", this.con);
                this.cmd.CommandType = CommandType.StoredProcedure;
                this.da = new SqlDataAdapter(this.cmd);
                this.da.SelectCommand.Parameters.AddWithValue("@Attributes", "Same MRP");
                this.da.SelectCommand.Parameters.AddWithValue("@Machine_Name", this.mname);
                this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
                this.ds = new DataSet();
                this.da.Fill(this.ds, "APOS_Attributes");
                if (this.ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    this.samemrp = this.ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    this.samemrp = "False";
                }
                // The caption of label27 is set to "Mobile No." at every load.
                this.label27.Text = "Mobile No.";
                // The auto-save time comes from the first row's TimeIn_Sec. Text that is not a
                // whole number makes Convert.ToInt32 throw, which ends the load, and with no row
                // the time is 25.
                string selectCommandText7 = "select TimeIn_Sec from APOS_AutoSaveTime";
                this.da = new SqlDataAdapter(selectCommandText7, this.con);
                this.ds = new DataSet();
                this.da.Fill(this.ds, "APOS_AutoSaveTime");
                if (this.ds.Tables["APOS_AutoSaveTime"].Rows.Count > 0)
                {
                    this.autotime = Convert.ToInt32(this.ds.Tables["APOS_AutoSaveTime"].Rows[0]["TimeIn_Sec"].ToString());
                }
                else
                {
                    this.autotime = 25;
                }
                // Company details are read through mcon, a different connection from con, matched
                // on Company_Name equal to the parsed firm. Without a match, the five fields keep
                // their previous values.
                string selectCommandText8 = "select Company_Name,Address,Address1,TIN_No,Office_PhoneNo from AUTO_Firm where Company_Name=@Company_Name";
                this.da = new SqlDataAdapter(selectCommandText8, this.mcon);
                this.da.SelectCommand.Parameters.AddWithValue("@Company_Name", this.firm);
                this.ds = new DataSet();
                this.da.Fill(this.ds, "AUTO_Firm");
                if (this.ds.Tables["AUTO_Firm"].Rows.Count > 0)
                {
                    this.cmpname = this.ds.Tables["AUTO_Firm"].Rows[0]["Company_Name"].ToString();
                    this.addr = this.ds.Tables["AUTO_Firm"].Rows[0]["Address"].ToString();
                    this.addr1 = this.ds.Tables["AUTO_Firm"].Rows[0]["Address1"].ToString();
                    this.TIN = this.ds.Tables["AUTO_Firm"].Rows[0]["TIN_No"].ToString();
                    this.OPHNO = this.ds.Tables["AUTO_Firm"].Rows[0]["Office_PhoneNo"].ToString();
                }
                this.cmd = new SqlCommand("ATTRIBUTESRECORD", this.con);
                this.cmd.CommandType = CommandType.StoredProcedure;
                this.da = new SqlDataAdapter(this.cmd);
                this.da.SelectCommand.Parameters.AddWithValue("@Attributes", "Allow Credit Limit");
                this.da.SelectCommand.Parameters.AddWithValue("@Machine_Name", this.mname);
                this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
                this.ds = new DataSet();
                this.da.Fill(this.ds, "APOS_Attributes");
                if (this.ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    this.acl = this.ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    this.acl = "False";
                }
                this.cmd = new SqlCommand("ATTRIBUTESRECORD", this.con);
                this.cmd.CommandType = CommandType.StoredProcedure;
                this.da = new SqlDataAdapter(this.cmd);
                this.da.SelectCommand.Parameters.AddWithValue("@Attributes", "Active Enter");
                this.da.SelectCommand.Parameters.AddWithValue("@Machine_Name", this.mname);
                this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
                this.ds = new DataSet();
                this.da.Fill(this.ds, "APOS_Attributes");
                if (this.ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    this.ae = this.ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    this.ae = "False";
                }
                this.cmd = new SqlCommand("ATTRIBUTESRECORD", this.con);
                this.cmd.CommandType = CommandType.StoredProcedure;
                this.da = new SqlDataAdapter(this.cmd);
                this.da.SelectCommand.Parameters.AddWithValue("@Attributes", "Allow Repeat Timer");
                this.da.SelectCommand.Parameters.AddWithValue("@Machine_Name", this.mname);
                this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
                this.ds = new DataSet();
                this.da.Fill(this.ds, "APOS_Attributes");
                if (this.ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    this.art = this.ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    this.art = "False";
                }
                this.cmd = new SqlCommand("ATTRIBUTESRECORD", this.con);
                this.cmd.CommandType = CommandType.StoredProcedure;
                this.da = new SqlDataAdapter(this.cmd);
                this.da.SelectCommand.Parameters.AddWithValue("@Attributes", "Enable Tax Free Sale");
                this.da.SelectCommand.Parameters.AddWithValue("@Machine_Name", this.mname);
                this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
                this.ds = new DataSet();
                this.da.Fill(this.ds, "APOS_Attributes");
                if (this.ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    this.taxenbl = this.ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    this.taxenbl = "False";
                }
                string selectCommandText9 = "select Title from APOS_Title";
                this.da = new SqlDataAdapter(selectCommandText9, this.con);
                this.ds = new DataSet();
                this.da.Fill(this.ds, "APOS_Title");
                if (this.ds.Tables["APOS_Title"].Rows.Count > 0)
                {
                    this.cmbTitle.DataSource = this.ds.Tables["APOS_Title"];
                    this.cmbTitle.ValueMember = "Title";
                    this.cmbTitle.SelectedIndex = -1;
                }
                // cmbTitle is first bound to APOS_Title with no selection, and then the default
                // title, if one exists, is written into its text.
                string selectCommandText10 = "select Default_Title from APOS_DefaultTitle";
                this.da = new SqlDataAdapter(selectCommandText10, this.con);
                this.ds = new DataSet();
                this.da.Fill(this.ds, "APOS_DefaultTitle");
                if (this.ds.Tables["APOS_DefaultTitle"].Rows.Count > 0)
                {
                    this.cmbTitle.Text = this.ds.Tables["APOS_DefaultTitle"].Rows[0]["Default_Title"].ToString();
                }
                // chkMSMode is shown, unchecked, only when Multiple Settlement Mode is exactly
                // "True". Any other value, or no row, hides it.
                this.cmd = new SqlCommand("ATTRIBUTESRECORD", this.con);
                this.cmd.CommandType = CommandType.StoredProcedure;
                this.da = new SqlDataAdapter(this.cmd);
                this.da.SelectCommand.Parameters.AddWithValue("@Attributes", "Multiple Settlement Mode");
                this.da.SelectCommand.Parameters.AddWithValue("@Machine_Name", this.mname);
                this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
                this.ds = new DataSet();
                this.da.Fill(this.ds, "APOS_Attributes");
                if (this.ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    this.mscheck = this.ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                    if (this.mscheck == "True")
                    {
                        this.chkMSMode.Visible = true;
                        this.chkMSMode.Checked = false;
                    }
                    else
                    {
                        this.chkMSMode.Visible = false;
                    }
                }
                else
                {
                    this.chkMSMode.Visible = false;
                }
                this.cmd = new SqlCommand("ATTRIBUTESRECORD", this.con);
                this.cmd.CommandType = CommandType.StoredProcedure;
                this.da = new SqlDataAdapter(this.cmd);
                this.da.SelectCommand.Parameters.AddWithValue("@Attributes", "Bill Settlement at Billing Time");
                this.da.SelectCommand.Parameters.AddWithValue("@Machine_Name", this.mname);
                this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
                this.ds = new DataSet();
                this.da.Fill(this.ds, "APOS_Attributes");
                if (this.ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    this.bsbtime = this.ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    this.bsbtime = "False";
                }
                this.cmd = new SqlCommand("ATTRIBUTESRECORD", this.con);
                this.cmd.CommandType = CommandType.StoredProcedure;
                this.da = new SqlDataAdapter(this.cmd);
                this.da.SelectCommand.Parameters.AddWithValue("@Attributes", "Other Character");
                this.da.SelectCommand.Parameters.AddWithValue("@Machine_Name", this.mname);
                this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
                this.ds = new DataSet();
                this.da.Fill(this.ds, "APOS_Attributes");
                if (this.ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    this.ochar = this.ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    this.ochar = "False";
                }
                string selectCommandText11 = "select RoundOffTax,RoundOffValue,Tax_Type,Value_Type from APOS_RoundOff";
                this.da = new SqlDataAdapter(selectCommandText11, this.con);
                this.ds = new DataSet();
                this.da.Fill(this.ds, "APOS_RoundOff");
                if (this.ds.Tables["APOS_RoundOff"].Rows.Count > 0)
                {
                    this.roundtax = Convert.ToDouble(this.ds.Tables["APOS_RoundOff"].Rows[0]["RoundOffTax"].ToString());
                    this.roundvalue = Convert.ToDouble(this.ds.Tables["APOS_RoundOff"].Rows[0]["RoundOffValue"].ToString());
                    this.taxtype = this.ds.Tables["APOS_RoundOff"].Rows[0]["Tax_Type"].ToString();
                    this.valuetype = this.ds.Tables["APOS_RoundOff"].Rows[0]["Value_Type"].ToString();
                }
                // The reorder value read here decides, near the end of this method, whether the
                // reorder timer is started.
                this.cmd = new SqlCommand("ATTRIBUTESRECORD", this.con);
                this.cmd.CommandType = CommandType.StoredProcedure;
                this.da = new SqlDataAdapter(this.cmd);
                this.da.SelectCommand.Parameters.AddWithValue("@Attributes", "Reorder Level Warning");
                this.da.SelectCommand.Parameters.AddWithValue("@Machine_Name", this.mname);
                this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
                this.ds = new DataSet();
                this.da.Fill(this.ds, "APOS_Attributes");
                if (this.ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    this.reorder = this.ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    this.reorder = "False";
                }
                this.cmd = new SqlCommand("ATTRIBUTESRECORD", this.con);
                this.cmd.CommandType = CommandType.StoredProcedure;
                this.da = new SqlDataAdapter(this.cmd);
                this.da.SelectCommand.Parameters.AddWithValue("@Attributes", "Do Not Allow Negative Entity on Hand");
                this.da.SelectCommand.Parameters.AddWithValue("@Machine_Name", this.mname);
                this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
                this.ds = new DataSet();
                this.da.Fill(this.ds, "APOS_Attributes");
                if (this.ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    this.cqoh = this.ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    this.cqoh = "False";
                }
                // Show Serial No toggles grid column index 6 of dgvCREDIT, so the grid needs at
                // least seven columns or the index throws. With no attribute row, the column keeps
                // its current visibility.
                this.cmd = new SqlCommand("ATTRIBUTESRECORD", this.con);
                this.cmd.CommandType = CommandType.StoredProcedure;
                this.da = new SqlDataAdapter(this.cmd);
                this.da.SelectCommand.Parameters.AddWithValue("@Attributes", "Show Serial No");
                this.da.SelectCommand.Parameters.AddWithValue("@Machine_Name", this.mname);
                this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
                this.ds = new DataSet();
                this.da.Fill(this.ds, "APOS_Attributes");
                if (this.ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    if (this.ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString().Equals("True"))
                    {
                        this.dgvCREDIT.Columns[6].Visible = true;
                    }
                    else
                    {
                        this.dgvCREDIT.Columns[6].Visible = false;
                    }
                }
                // The report folder is read through mcon. An empty value or no row falls back to a
                // fixed default folder. SETTING.ini is appended directly, so a stored path needs
                // its trailing backslash.
                string selectCommandText12 = "select ReportPath from APOS_ReportPath";
                this.da = new SqlDataAdapter(selectCommandText12, this.mcon);
                this.dsRPTPATH = new DataSet();
                this.da.Fill(this.dsRPTPATH, "APOS_ReportPath");
                if (this.dsRPTPATH.Tables["APOS_ReportPath"].Rows.Count > 0)
                {
                    this.reportpath = ((string.IsNullOrEmpty(this.dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString()) ? "C:\\NORVENO\\" : this.dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString()));
                }
                else
                {
                    this.reportpath = "C:\\NORVENO\\";
                }
                // Seven values are read from section SP of SETTING.ini in that folder: CNCOPIES,
                // CNPRINT, CNTYPE, CNACTADD, MTMRP, DIR and DIRS.
                IniFile iniFile = new IniFile(this.reportpath + "SETTING.ini");
                this.copies = iniFile.IniReadValue("SP", "CNCOPIES");
                this.bprint = iniFile.IniReadValue("SP", "CNPRINT");
                this.btype = iniFile.IniReadValue("SP", "CNTYPE");
                this.cnactadd = iniFile.IniReadValue("SP", "CNACTADD");
                this.cmtmrp = iniFile.IniReadValue("SP", "MTMRP");
                this.dir = iniFile.IniReadValue("SP", "DIR");
                this.dirs = iniFile.IniReadValue("SP", "DIRS");
                this.cmd = new SqlCommand("ATTRIBUTESRECORD", this.con);
                this.cmd.CommandType = CommandType.StoredProcedure;
                this.da = new SqlDataAdapter(this.cmd);
                this.da.SelectCommand.Parameters.AddWithValue("@Attributes", "Do not Allow Sales Below Cost Price");
                this.da.SelectCommand.Parameters.AddWithValue("@Machine_Name", this.mname);
                this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
                this.ds = new DataSet();
                this.da.Fill(this.ds, "APOS_Attributes");
                if (this.ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    this.bcprice = this.ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    this.bcprice = "False";
                }
                this.cmd = new SqlCommand("ATTRIBUTESRECORD", this.con);
                this.cmd.CommandType = CommandType.StoredProcedure;
                this.da = new SqlDataAdapter(this.cmd);
                this.da.SelectCommand.Parameters.AddWithValue("@Attributes", "Active Sales BOM");
                this.da.SelectCommand.Parameters.AddWithValue("@Machine_Name", this.mname);
                this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
                this.ds = new DataSet();
                this.da.Fill(this.ds, "APOS_Attributes");
                if (this.ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    this.activesalesbom = this.ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    this.activesalesbom = "False";
                }
                // Two lookups find this machine's default Credit Print printer, one for A4/A5
                // paper and one for Thermal-3. When several rows match, only the first is used,
                // and when none match, the printer name stays unchanged.
                string selectCommandText13 = "Select PrinterName,IsGeneric from AUTO_PrinterSetup where PrintType=@PrintType and PaperType=@PaperType and MachineName=@MachineName and IsDefault=@IsDefault and Firm=@Firm";
                this.da = new SqlDataAdapter(selectCommandText13, this.con);
                this.da.SelectCommand.Parameters.AddWithValue("@PrintType", "Credit Print");
                this.da.SelectCommand.Parameters.AddWithValue("@PaperType", "A4/A5");
                this.da.SelectCommand.Parameters.AddWithValue("@MachineName", this.mname);
                this.da.SelectCommand.Parameters.AddWithValue("@IsDefault", 1);
                this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
                this.ds = new DataSet();
                this.da.Fill(this.ds, "AUTO_PrinterSetup");
                if (this.ds.Tables["AUTO_PrinterSetup"].Rows.Count > 0)
                {
                    this.a4printernm = this.ds.Tables["AUTO_PrinterSetup"].Rows[0]["PrinterName"].ToString();
                }
                string selectCommandText14 = "Select PrinterName,IsGeneric from AUTO_PrinterSetup where PrintType=@PrintType and PaperType=@PaperType and MachineName=@MachineName and IsDefault=@IsDefault and Firm=@Firm";
                this.da = new SqlDataAdapter(selectCommandText14, this.con);
                this.da.SelectCommand.Parameters.AddWithValue("@PrintType", "Credit Print");
                this.da.SelectCommand.Parameters.AddWithValue("@PaperType", "Thermal-3");
                this.da.SelectCommand.Parameters.AddWithValue("@MachineName", this.mname);
                this.da.SelectCommand.Parameters.AddWithValue("@IsDefault", 1);
                this.da.SelectCommand.Parameters.AddWithValue("@Firm", this.firm);
                this.ds = new DataSet();
                this.da.Fill(this.ds, "AUTO_PrinterSetup");
                if (this.ds.Tables["AUTO_PrinterSetup"].Rows.Count > 0)
                {
                    this.thermal3printernm = this.ds.Tables["AUTO_PrinterSetup"].Rows[0]["PrinterName"].ToString();
                }
                // When reorder warnings are on and at least one item has ReOrder_Level above FQOH,
                // timer2 starts with a 3000 ms interval and timer2_Tick attached. Only the row
                // count is checked here; the returned items are not kept.
                if (this.reorder == "True")
                {
                    string selectCommandText15 = "select Item_Code,Item_Description from APOS_PurchaseMaster where ReOrder_Level>FQOH";
                    this.da = new SqlDataAdapter(selectCommandText15, this.con);
                    this.dt = new DataTable();
                    this.da.Fill(this.dt);
                    if (this.dt.Rows.Count > 0)
                    {
                        this.timer2.Interval = 3000;
                        this.timer2.Tick += this.timer2_Tick;
                        this.timer2.Start();
                    }
                }
                // Focus starts on the invoice date picker.
                this.ActiveControl = this.dtINVDATE;
            }
            catch (SqlException ex)
            {
                // Both handlers show the full exception text. Every step after the failing one is
                // skipped, so later controls and fields keep the values they had.
                MessageBox.Show(ex.ToString(), "RunTime Error 40041", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception ex2)
            {
                MessageBox.Show(ex2.ToString(), "RunTime Error 40041", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                // Closing a connection that is already closed has no effect, so this runs without
                // error whether or not the explicit Open above was reached.
                this.con.Close();
            }
        }
    }
}
