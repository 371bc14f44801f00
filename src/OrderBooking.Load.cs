/*
 * Prepares the order booking form on load. It pulls the firm, session and order date out of the
 * parent window's caption, builds the firm connection, then reads settings that decide which
 * controls show and which rules later entry follows. Most switches come from the ATTRIBUTESRECORD
 * procedure, looked up by attribute name, machine name and firm, and are kept as strings compared
 * with "True". The POS code resolved midway feeds the later sale, location and tax-change lookups,
 * so those steps must stay after it. Any exception ends the load at that point and shows a message
 * box.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Data.SqlClient;
using POS.Class;
using System.Text.RegularExpressions;
using System.Media;
using System.IO;
using System.Net.NetworkInformation;
using System.Drawing.Printing;

namespace POS
{
    public partial class OrderBooking : Form
    {
        /// <summary>
        /// The whole set-up runs in one try block, and finally closes con whether the steps finish
        /// or not. SqlDataAdapter.Fill opens a closed connection and closes it again by itself, so
        /// only the direct ExecuteNonQuery calls open con explicitly.
        /// </summary>
        private void Order_Booking_Load(object sender, EventArgs e)
        {
            try
            {
                // A parent of another type makes this cast throw InvalidCastException. With no
                // parent the cast passes and MdiParent.Text on the next line throws instead.
                // Either way the general handler catches it and the load stops before any
                // connection is made.
                Login mdi = (Login)this.MdiParent;
                string s = MdiParent.Text;
                // Cuts the caption just after the first '-' of "--", so the session pattern is
                // searched from there. When "--" is absent, IndexOf gives -1 and the +1 makes it
                // 0, so the whole caption is searched. For example "Main --5-6" gives "-5-6", and
                // the pattern below matches "5-6".
                string ss = s.Substring(s.IndexOf("--") + 1);
                // The session is the first run of digits, a hyphen and digits. With no match
                // Match.Value is an empty string, so session becomes empty and is still passed to
                // CreateConnection and SP_DBCONFIGCHECK.
                Regex r = new Regex(@"(\d+)[-](\d+)");
                Match m = r.Match(ss);
                session = m.Value;
                // The firm name is the text between "->" and the first "-@-" after it, matched
                // lazily in the full caption and then trimmed. For "x-> Shop A -@-y" firm is "Shop
                // A". With no match Groups[1].Value is empty.
                string c = @"->(.*?)-@-";
                Match m1 = Regex.Match(s, c);
                firm = m1.Groups[1].Value.Trim();
                // Firm and session must be known before this call. After it, con is built afresh
                // from the connection string of dlac.SqlCon and carries nearly all queries below.
                // The report path, firm address and PCS_INFO reads go through mcon instead.
                dlac.CreateConnection(firm,session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);
                remail = new Regex(@"^[a-zA-Z][\w\.-]{2,28}[a-zA-Z0-9]@[a-zA-Z0-9][\w\.-]*[a-zA-Z0-9]\.[a-zA-Z][a-zA-Z\.]*[a-zA-Z]$");
                // Validate GSTIN
                gstin = new Regex(@"^([0]{1}[1-9]{1}|[1-2]{1}[0-9]{1}|[3]{1}[0-7]{1})([a-zA-Z]{5}[0-9]{4}[a-zA-Z]{1}[1-9a-zA-Z]{1}[zZ]{1}[0-9a-zA-Z]{1})+$");
                // Clears the purchase and stock labels and sets the counters, membership type and
                // unit type to their starting values before any item or customer is picked.
                lblPurGST.Text = "";
                lblPurCost.Text = "";
                lblLPurCost.Text = "";
                lblStock.Text = "";
                lblCurrQOH.Text = "0";
                lblCurrQOHMRP.Text = "0";
                lblCardValue.Text = "0";
                lblCardPoint.Text = "0";
                lblMemType.Text = "SILVER";
                lblUNITTYPE.Text = "MU";
                // chkMSMode is shown here only as a start value; the Multiple Settlement Mode
                // lookup further down decides its final visibility. This method leaves
                // btnSaveOrder disabled.
                chkMSMode.Visible = true;
                btnSaveOrder.Enabled = false;
                // The machine name is passed as @Machine_Name to every ATTRIBUTESRECORD call
                // below, alongside the firm.
                mname = Environment.MachineName;
                ratetext = "Order Booking";
                // First attribute lookup. Most switches below follow the same pattern: call
                // ATTRIBUTESRECORD with the attribute name, read the Active column of the first
                // returned row as a string, and fall back to "False" when no row comes back.
                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "Show Date on Order");
                da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_Attributes");
                if (ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    sdo = ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    sdo = "False";
                }
                // Flags are compared with the exact text "True". Any other value, including "true"
                // or an empty cell, counts as off and hides the order date label and picker.
                if (sdo == "True")
                {
                    label42.Visible = true;
                    dateOrder.Visible = true;
                }
                else
                {
                    label42.Visible = false;
                    dateOrder.Visible = false;
                }

                // txtSNo gets focus first, but the last step of the load sets ActiveControl to
                // txtCode, so the cursor finally starts in the product code box. The serial number
                // starts at 1 and the discount at 0.
                txtSNo.Focus();
                txtSNo.Text = "1";
                txtDisc.Text = "0";
                cmbOBooking.Enabled = false;
                // The entry type "N" and the text captured from cmbOType are stored in form fields
                // as the starting entry mode.
                type = "N";
                oetype = cmbOType.Text.Trim();
                // The order date is the first digits/digits/digits group in the caption. If none
                // is found, the date pickers, date and orderdate all get an empty string. The same
                // string is later sent to SQL with style 103, which reads it as day/month/year.
                Regex r1 = new Regex(@"(\d+)[\/](\d+)[\/](\d+)");
                Match m9 = r1.Match(s);
                dateOrder.Text = m9.Value;
                date = dateOrder.Text;
                dateOB.Text = date;
                dateOD.Text = date;
                orderdate = date;

                // Report Path
                string re = "select ReportPath from APOS_ReportPath";
                // The report path is read through mcon rather than con. An empty stored path, or
                // no row at all, falls back to a fixed default folder.
                da = new SqlDataAdapter(re, mcon);
                dsRPTPATH = new DataSet();
                da.Fill(dsRPTPATH, "APOS_ReportPath");
                if (dsRPTPATH.Tables["APOS_ReportPath"].Rows.Count > 0)
                {
                    // The stored path is used as is, so it needs a trailing backslash.
                    // "D:\Reports\" gives "D:\Reports\SETTING.ini", but "D:\Reports" would give
                    // "D:\ReportsSETTING.ini".
                    reportpath = string.IsNullOrEmpty(dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString()) ? @"" + "C:\\NORVENO\\" + "" : dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString();
                }
                else
                {
                    reportpath = @"" + "C:\\NORVENO\\" + "";
                }
                // Every value here comes from the SP section of SETTING.ini inside the report
                // folder and is kept as a raw string. productkeyup later decides whether product
                // autocomplete is built.
                IniFile ini = new IniFile(reportpath + "SETTING.ini");
                scatbill = ini.IniReadValue("SP", "SCATBILL");
                commpercal = ini.IniReadValue("SP", "COMMPERCAL");
                dir = ini.IniReadValue("SP", "DIR");
                dirs = ini.IniReadValue("SP", "DIRS");
                dirbrate = ini.IniReadValue("SP", "DIRBRATE");
                getlpcost = ini.IniReadValue("SP", "GETLPCOST");
                productkeyup = ini.IniReadValue("SP", "GOPRODUCTKEYUP");
                // Show Order Service Charge
                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);
                // Show Order Service Charge is only stored here; the block after the location
                // switches uses it to show or hide the service charge fields.
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "Show Order Service Charge");
                da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_Attributes");
                if (ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    showSChrg = ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    showSChrg = "False";
                }
                // Show Purcahse Cost
                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);
                // Show Purchase Cost decides, in the block after the OT Rate lookup, whether the
                // purchase GST, purchase cost and last purchase cost labels and their captions are
                // visible.
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "Show Purchase Cost");
                da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_Attributes");
                if (ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    showpcost = ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    showpcost = "False";
                }

                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);
                // When OT Rate is "True", the order type label and combo are shown. Otherwise,
                // whether a row exists or not, the combo text is set to "Default" and its
                // visibility is left as it was.
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "OT Rate");
                da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_Attributes");
                if (ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    otrate = ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                    if (otrate == "True")
                    {
                        label80.Visible = true;
                        cmbOrderType.Visible = true;
                    }
                    else
                    {
                        cmbOrderType.Text = "Default";
                    }
                }
                else
                {
                    otrate = "False";
                    cmbOrderType.Text = "Default";
                }

                if (showpcost == "True")
                {
                    label73.Visible = true;
                    label74.Visible = true;
                    label47.Visible = true;
                    lblPurGST.Visible = true;
                    lblPurCost.Visible = true;
                    lblLPurCost.Visible = true;
                }
                else
                {
                    label73.Visible = false;
                    label74.Visible = false;
                    label47.Visible = false;
                    lblPurGST.Visible = false;
                    lblPurCost.Visible = false;
                    lblLPurCost.Visible = false;
                }
                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);
                // SD POS picks how the POS code is found further down. "False" binds the firm's
                // POS list; any other value reads the POS assigned to this machine.
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "SD POS");
                da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_Attributes");
                if (ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    spd = ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    spd = "False";
                }

                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);
                // Def Loc POS picks which POS value drives the default location lookup: getposcode
                // when "True", the text in cmbPOS otherwise.
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "Def Loc POS");
                da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_Attributes");
                if (ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    dlcpos = ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    dlcpos = "False";
                }

                // The service charge amount and percent boxes, with their captions, are shown only
                // for "True".
                if (showSChrg == "True")
                {
                    label40.Visible = true;
                    txtSChrgAmt.Visible = true;
                    label41.Visible = true;
                    txtSChrgPer.Visible = true;
                }
                else
                {
                    label40.Visible = false;
                    txtSChrgAmt.Visible = false;
                    label41.Visible = false;
                    txtSChrgPer.Visible = false;
                }

                // With SD POS off, cmbPOS lists the firm's returned POS_Code rows and selects the
                // first. This branch does not assign getposcode, so the SBS, location and
                // tax-change lookups below use whatever value it already held.
                if (spd == "False")
                {
                    string firmposcode = "select POS_Code from APOS_SaleInfo where Firm=@Firm";
                    da = new SqlDataAdapter(firmposcode, con);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_SaleInfo");
                    if (ds.Tables["APOS_SaleInfo"].Rows.Count > 0)
                    {
                        cmbPOS.DisplayMember = "POS_Code";
                        cmbPOS.DataSource = ds.Tables["APOS_SaleInfo"];
                        cmbPOS.SelectedIndex = 0;
                    }
                }
                else
                {
                    // With SD POS on, the machine's own POS name goes into cmbPOS. Then getposcode
                    // takes the firm's default POS (PDEFAULT='Y'), or the cmbPOS text when no
                    // default row exists. For example, with a machine row POS2 and no default row,
                    // getposcode becomes "POS2". With neither row, cmbPOS keeps its existing text
                    // and getposcode copies it.
                    string autocdpos = "select POSNAME from AUTO_CDPOS where MACHINENAME=@MACHINENAME and Firm=@Firm";
                    da = new SqlDataAdapter(autocdpos, con);
                    da.SelectCommand.Parameters.AddWithValue("@MACHINENAME", mname);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "AUTO_CDPOS");
                    if (ds.Tables["AUTO_CDPOS"].Rows.Count > 0)
                    {
                        cmbPOS.Text = ds.Tables["AUTO_CDPOS"].Rows[0]["POSNAME"].ToString();
                    }

                    string posdefault = "select POSNAME from AUTO_CDPOS where PDEFAULT='Y'and Firm=@Firm";
                    da = new SqlDataAdapter(posdefault, con);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "AUTO_CDPOS");
                    if (ds.Tables["AUTO_CDPOS"].Rows.Count > 0)
                    {
                        getposcode = ds.Tables["AUTO_CDPOS"].Rows[0]["POSNAME"].ToString();
                    }
                    else
                    {
                        getposcode = cmbPOS.Text.Trim();
                    }
                }
                // These helpers run at this point, after con, firm and the POS selection are set
                // up and before the city and title lists are filled.
                ITEMLID();
                DISCCHECK();
                ADDORDERTYPE();
                string he1 = "select City from AUTO_City";
                da = new SqlDataAdapter(he1, con);
                ds = new DataSet();
                da.Fill(ds, "AUTO_City");
                if (ds.Tables["AUTO_City"].Rows.Count > 0)
                {
                    // SelectedIndex -1 leaves the city box empty after binding, so no city is
                    // picked by default.
                    cmbCity.DataSource = ds.Tables["AUTO_City"];
                    cmbCity.DisplayMember = "City";
                    cmbCity.SelectedIndex = -1;
                }

                string et = "select Title from APOS_Title";
                da = new SqlDataAdapter(et, con);
                ds = new DataSet();
                da.Fill(ds, "APOS_Title");
                if (ds.Tables["APOS_Title"].Rows.Count > 0)
                {
                    // The title list is bound and its selection cleared. The default title row,
                    // when present, then sets the text, so the default wins over the empty
                    // selection.
                    cmbTitle.DataSource = ds.Tables["APOS_Title"];
                    cmbTitle.ValueMember = "Title";
                    cmbTitle.SelectedIndex = -1;
                }

                string tlt = "select Default_Title from APOS_DefaultTitle";
                da = new SqlDataAdapter(tlt, con);
                ds = new DataSet();
                da.Fill(ds, "APOS_DefaultTitle");
                if (ds.Tables["APOS_DefaultTitle"].Rows.Count > 0)
                {
                    cmbTitle.Text = ds.Tables["APOS_DefaultTitle"].Rows[0]["Default_Title"].ToString();
                }

                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "SP Mandatory");
                da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_Attributes");
                if (ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    spman = ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    spman = "False";
                }
                // SP Mandatory decides whether txtSP can be edited: it is enabled only for "True".
                if (spman == "True")
                {
                    txtSP.Enabled = true;
                }
                else
                {
                    txtSP.Enabled = false;
                }

                // Only when GOPRODUCTKEYUP is exactly "N" does txtCode get a suggest list of the
                // firm's distinct active item descriptions. For any other value this step is
                // skipped and txtCode keeps its own autocomplete settings.
                if (productkeyup.Equals("N"))
                {
                    AutoCompleteStringCollection products = new AutoCompleteStringCollection();
                    string filloeproduct = "select distinct Description from APOS_Item_Master where Active='Y' and Firm=@Firm";
                    da = new SqlDataAdapter(filloeproduct, con);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new DataTable();
                    da.Fill(dt);
                    for (int i = 0; i < dt.Rows.Count; i++)
                        products.Add(dt.Rows[i][0].ToString());
                    txtCode.AutoCompleteMode = AutoCompleteMode.Suggest;
                    txtCode.AutoCompleteSource = AutoCompleteSource.CustomSource;
                    txtCode.AutoCompleteCustomSource = products;
                }

                // SBS is read for the resolved POS code; with no matching row, sbs keeps its
                // previous value.
                string gto = "select SBS from APOS_SaleInfo where POS_Code=@POS_Code and Firm=@Firm";
                da = new SqlDataAdapter(gto, con);
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_SaleInfo");
                if (ds.Tables["APOS_SaleInfo"].Rows.Count > 0)
                {
                    sbs = ds.Tables["APOS_SaleInfo"].Rows[0]["SBS"].ToString();
                }

                string rt = "select RoundOffTax,RoundOffValue,Value_Type,Tax_Type from APOS_RoundOff";
                da = new SqlDataAdapter(rt, con);
                ds = new DataSet();
                da.Fill(ds, "APOS_RoundOff");
                if (ds.Tables["APOS_RoundOff"].Rows.Count > 0)
                {
                    roundtax = Convert.ToDouble(ds.Tables["APOS_RoundOff"].Rows[0]["RoundOffTax"].ToString());
                    roundvalue = Convert.ToDouble(ds.Tables["APOS_RoundOff"].Rows[0]["RoundOffValue"].ToString());
                    valuetype = ds.Tables["APOS_RoundOff"].Rows[0]["Value_Type"].ToString();
                    taxtype = ds.Tables["APOS_RoundOff"].Rows[0]["Tax_Type"].ToString();
                }

                // assignloc is the firm's location marked Default_Set='True' and is the fallback
                // when the POS has no assigned location. If no default row exists, it keeps its
                // prior value.
                string defaloc = "select Location from APOS_DefaultLocation where Default_Set='True' and Firm=@Firm";
                da = new SqlDataAdapter(defaloc, con);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_DefaultLocation");
                if (ds.Tables["APOS_DefaultLocation"].Rows.Count > 0)
                {
                    assignloc = ds.Tables["APOS_DefaultLocation"].Rows[0]["Location"].ToString();
                }
                // Both branches run the same query and differ only in the POS code sent. For
                // example, with the switch off, cmbPOS showing POS1 and getposcode holding POS2,
                // the location of POS1 is used.
                if (dlcpos == "True")
                {
                    string slocpos = "select Location from APOS_LocationAssign where POS_Code=@POS_Code and Firm=@Firm";
                    da = new SqlDataAdapter(slocpos, con);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_LocationAssign");
                    if (ds.Tables["APOS_LocationAssign"].Rows.Count > 0)
                    {
                        defloc = ds.Tables["APOS_LocationAssign"].Rows[0]["Location"].ToString();
                    }
                    else
                    {
                        defloc = assignloc;
                    }
                }
                else
                {
                    string aloc = "select Location from APOS_LocationAssign where POS_Code=@POS_Code and Firm=@Firm";
                    da = new SqlDataAdapter(aloc, con);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", cmbPOS.Text.Trim());
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_LocationAssign");
                    if (ds.Tables["APOS_LocationAssign"].Rows.Count > 0)
                    {
                        defloc = ds.Tables["APOS_LocationAssign"].Rows[0]["Location"].ToString();
                    }
                    else
                    {
                        defloc = assignloc;
                    }
                }
                // Active Sales BOM
                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "Active Sales BOM");
                da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_Attributes");
                if (ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    activesalesbom = ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    activesalesbom = "False";
                }
                // Enable Tax Free Sale
                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "Enable Tax Free Sale");
                da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_Attributes");
                if (ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    taxenbl = ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    taxenbl = "False";
                }
                // Show Serial No
                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "Show Serial No");
                da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_Attributes");
                if (ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    // Show Serial No toggles dgvOE column index 7 by position, so inserting or
                    // reordering grid columns changes which column this affects. With no attribute
                    // row, the column's visibility is left unchanged.
                    if (ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString().Equals("True"))
                    { dgvOE.Columns[7].Visible = true; }
                    else
                    { dgvOE.Columns[7].Visible = false; }
                }

                // scmc falls back to "Mobile" when no default reference row exists.
                string scs = "select SerCustMobCard from APOS_DefaultReference";
                da = new SqlDataAdapter(scs, con);
                ds = new DataSet();
                da.Fill(ds, "APOS_DefaultReference");
                if (ds.Tables["APOS_DefaultReference"].Rows.Count > 0)
                {
                    scmc = ds.Tables["APOS_DefaultReference"].Rows[0]["SerCustMobCard"].ToString();
                }
                else
                {
                    scmc = "Mobile";
                }

                // Applies tax structure changes scheduled for the order date, matching Effect_Date
                // against date converted with style 103, so date must be day/month/year. For each
                // change row, items of that group under the resolved POS that carry the old tax
                // get the new tax code. Tax_Type becomes "N-NonTaxable" when the new code is "NT"
                // and "T-Taxable" for any other code.
                string ite3 = "select Group_Code,POS_Code,Old_TaxStruc,New_TaxStruc,Status,Effect_Date from APOS_ChangeTaxStructure where Effect_Date=Convert(DateTime,@Effect_Date,103)";
                da = new SqlDataAdapter(ite3, con);
                da.SelectCommand.Parameters.AddWithValue("@Effect_Date", date);
                dt = new DataTable();
                da.Fill(dt);
                // The loop keeps walking the change rows loaded first even though dt is replaced
                // inside it, because the enumerator was taken from the original table before the
                // loop began.
                foreach (DataRow row in dt.AsEnumerable())
                {
                    if (row["New_TaxStruc"].ToString() == "NT")
                    { TaxType = "N-NonTaxable"; }
                    else
                    { TaxType = "T-Taxable"; }
                    string item1 = "select Item_Code  from APOS_Item_Master where Item_Group=@Item_Group and Tax=@Tax and POS_Code=@POS_Code and Firm=@Firm";

                    da = new SqlDataAdapter(item1, con);
                    da.SelectCommand.Parameters.AddWithValue("@Item_Group", row["Group_Code"].ToString());
                    da.SelectCommand.Parameters.AddWithValue("@Tax", row["Old_TaxStruc"].ToString());
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new DataTable();
                    da.Fill(dt);
                    foreach (DataRow rows in dt.AsEnumerable())
                    {
                        // Each update is sent on its own, with con opened and closed around it and
                        // no transaction. An error midway keeps the updates already made and
                        // leaves the change rows in the table.
                        string item4 = "update APOS_Item_Master set Tax=@Tax, Tax_Type=@Tax_Type where Item_Code=@Item_Code and POS_Code=@POS_Code and Firm=@Firm";
                        cmd = new SqlCommand(item4, con);
                        cmd.Parameters.AddWithValue("@Tax", row["New_TaxStruc"].ToString());
                        cmd.Parameters.AddWithValue("@Tax_Type", TaxType);
                        cmd.Parameters.AddWithValue("@Item_Code", rows["Item_Code"].ToString());
                        cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();
                    }
                    // The delete removes every change row for the date. It runs once per change
                    // row, but only the first run removes anything, and the rows already loaded
                    // are still processed. Removing them stops the same change from being applied
                    // again on a later load with that date.
                    string item5 = "delete from APOS_ChangeTaxStructure where Effect_Date=Convert(DateTime,@Effect_Date,103)";
                    cmd = new SqlCommand(item5, con);
                    cmd.Parameters.AddWithValue("@Effect_Date", date);
                    con.Open();
                    cmd.ExecuteNonQuery();
                    con.Close();
                }

                // The firm's address, contact and TIN are read through mcon by matching
                // Company_Name to the firm parsed from the caption. With no match, these fields
                // keep their previous values.
                string formadd = "select Address,Address1,City,State,Country,PinCode,Office_PhoneNo,TIN_No from AUTO_Firm where Company_Name=@Company_Name";
                da = new SqlDataAdapter(formadd, mcon);
                da.SelectCommand.Parameters.AddWithValue("@Company_Name", firm);
                ds = new DataSet();
                da.Fill(ds, "AUTO_Firm");
                if (ds.Tables["AUTO_Firm"].Rows.Count > 0)
                {
                    add = ds.Tables["AUTO_Firm"].Rows[0]["Address"].ToString();
                    add1 = ds.Tables["AUTO_Firm"].Rows[0]["Address1"].ToString();
                    city = ds.Tables["AUTO_Firm"].Rows[0]["City"].ToString();
                    state = ds.Tables["AUTO_Firm"].Rows[0]["State"].ToString();
                    country = ds.Tables["AUTO_Firm"].Rows[0]["Country"].ToString();
                    pin = ds.Tables["AUTO_Firm"].Rows[0]["PinCode"].ToString();
                    contact = ds.Tables["AUTO_Firm"].Rows[0]["Office_PhoneNo"].ToString();
                    TIN = ds.Tables["AUTO_Firm"].Rows[0]["TIN_No"].ToString();
                }

                string v11 = "select Office_PhoneNo,CPrintText from PCS_INFO where User_Level='Admin'";
                da = new SqlDataAdapter(v11, mcon);
                ds = new DataSet();
                da.Fill(ds, "PCS_INFO");
                if (ds.Tables["PCS_INFO"].Rows.Count > 0)
                {
                    // DBNull.ToString gives an empty string, so a null or empty CPrintText yields
                    // an empty sno. The fixed fallback text is used only when no Admin row exists.
                    sno = string.IsNullOrEmpty(ds.Tables["PCS_INFO"].Rows[0]["CPrintText"].ToString()) ? "" : ds.Tables["PCS_INFO"].Rows[0]["CPrintText"].ToString();
                }
                else
                {
                    sno = "Developed by Example Vendor-0000000000";
                }

                // SP_DBCONFIGCHECK fills three VarChar(120) output parameters for the "Order"
                // action, session and firm. Their values can only be read after ExecuteNonQuery,
                // which is why con is opened just around that call.
                cmd = new SqlCommand("SP_DBCONFIGCHECK", con);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@Action", "Order");
                cmd.Parameters.AddWithValue("@Session", session);
                cmd.Parameters.AddWithValue("@Firm", firm);
                cmd.Parameters.Add("@TN", SqlDbType.VarChar, 120);
                cmd.Parameters.Add("@PLANTYPE", SqlDbType.VarChar, 120);
                cmd.Parameters.Add("@DF", SqlDbType.VarChar, 120);

                cmd.Parameters["@TN"].Direction = ParameterDirection.Output;
                cmd.Parameters["@PLANTYPE"].Direction = ParameterDirection.Output;
                cmd.Parameters["@DF"].Direction = ParameterDirection.Output;

                con.Open();
                cmd.ExecuteNonQuery();
                con.Close();

                // Each output value is passed through EDLicense.Decrypt before being stored in tn,
                // plantype and df.
                tn = EDLicense.Decrypt(cmd.Parameters["@TN"].Value.ToString());
                plantype = EDLicense.Decrypt(cmd.Parameters["@PLANTYPE"].Value.ToString());
                df = EDLicense.Decrypt(cmd.Parameters["@DF"].Value.ToString());

                // Multiple Settlement Mode
                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "Multiple Settlement Mode");
                da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_Attributes");
                if (ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    mscheck = ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                    // With Multiple Settlement Mode "True" the checkbox stays visible. Any other
                    // value, or no row, hides it, overriding the start value set near the top.
                    if (mscheck == "True")
                    {
                        chkMSMode.Visible = true;
                    }
                    else
                    {
                        chkMSMode.Visible = false;
                    }
                }
                else
                {
                    chkMSMode.Visible = false;
                }

                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);
                // The seven lookups from here only store flags for later order entry, each
                // defaulting to "False". They cover negative stock on hand, QOH on booking, same
                // MRP, Active Enter, reorder warning, other character and orders above MRP.
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "Order Not Allow Negative Entity on Hand");
                da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_Attributes");
                if (ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    cqoh = ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    cqoh = "False";
                }

                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "Enable QOH on Book");
                da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_Attributes");
                if (ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    eqohonbook = ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    eqohonbook = "False";
                }

                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "Same MRP");
                da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_Attributes");
                if (ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    samemrp = ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    samemrp = "False";
                }

                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "Active Enter");
                da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_Attributes");
                if (ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    ae = ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    ae = "False";
                }

                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "Reorder Level Warning");
                da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_Attributes");
                if (ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    reorder = ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    reorder = "False";
                }

                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "Other Character");
                da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_Attributes");
                if (ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    ochar = ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    ochar = "False";
                }

                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "Do not Allow Order Above MRP");
                da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_Attributes");
                if (ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    amrpprice = ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    amrpprice = "False";
                }

                // Sizes and places the drop-down grids relative to panel5. dgvEmployeeList is
                // right-aligned at y 52: with a panel width of 1000, its x is 1000 - 400 = 600.
                // dgvILEmployeeList starts 516 to the right of panel5's x.
                dgvProductList.Size = new System.Drawing.Size(787, 293);
                dgvProductList.Location = new System.Drawing.Point(panel5.Location.X, 0);
                dgvILEmployeeList.Size = new System.Drawing.Size(464, 196);
                dgvILEmployeeList.Location = new System.Drawing.Point((panel5.Location.X + 516), 0);
                dgvEmployeeList.Size = new System.Drawing.Size(400, 208);
                dgvEmployeeList.Location = new System.Drawing.Point(panel5.Width - dgvEmployeeList.Width, 52);
                // GETDEFAULTCUST runs last, after the firm, POS and location values above are in
                // place; focus then moves to txtCode.
                GETDEFAULTCUST();
                this.ActiveControl = txtCode;
            }
            catch (SqlException ex)
            {
                // Database errors and all other errors get different captions. In both cases the
                // remaining set-up steps are skipped, not retried.
                MessageBox.Show(ex.Message, "Error 1180", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error 1184", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Closing an already closed SqlConnection does nothing, so this has no effect
                // after the normal path. It keeps con from staying open when a query in the middle
                // of the load fails.
                con.Close();
            }
        }
    }
}
