/*
 * Prepares the bill-modify form when it opens. It reads the firm, session and working date from
 * the MDI parent's caption, builds the firm connection and then reads per-machine attribute flags,
 * bank, round-off, company, location and settlement data, plus INI settings, into form fields that
 * the rest of the form reads later. All queries reuse the shared da, ds, cmd and q1 fields one
 * after another, so a value carries over only where it is read into a named field. The order still
 * matters in a few places: spd decides getposcode, which decides defloc, and reportpath must be
 * known before SETTING.ini is read. Any exception stops the remaining steps, so later settings
 * keep whatever values they already held.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Management;
using System.Text.RegularExpressions;
using System.Web;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using Newtonsoft.Json;
using POS.Class;
using POS.Properties;
using CrystalDecisions.Windows.Forms;
using CrystalDecisions.Shared;
using System.Windows.Forms.DataVisualization.Charting;
using System.Security.Policy;
using System.Net.Security;
using System.Net.NetworkInformation;
using System.Configuration.Install;
using System.Linq;
using System.Runtime.CompilerServices;

namespace POS
{
    public partial class BillModify : Form
    {

        #region

        /// <summary>
        /// Load handler that runs every setup step in sequence inside one try block. Steps after a
        /// failing one never run, and the finally block closes the firm connection whether or not
        /// loading finished.
        /// </summary>
        private void Bill_Modify_Load(object sender, EventArgs e)
        {
          
            // A single try covers the whole load, so one bad row or setting (for example a
            // non-numeric round-off value or MOBNOLEN) skips everything after it, including the
            // reorder timer.
            try
            {
                // Clear the item detail labels so no values from an earlier item show before an
                // item is picked; the stock figures start at "0" and the unit type starts at "MU".
                lblMRP.Text = "";

                lblPurCost.Text = "";
                lblLPurCost.Text = "";

                lblStock.Text = "0";

                lblFreeQty.Text = "0";
                lblCurrQOH.Text = "0";
                lblCurrQOHMRP.Text = "0";

                lblPurGST.Text = "";
                lblUNITTYPE.Text = "MU";
                // Freight and packing-forwarding inputs and their labels start hidden in this
                // form.
                label34.Visible = false;
                txtFreight.Visible = false;
                label57.Visible = false;
                txtPF.Visible = false;
                // The form must be opened as an MDI child whose parent is a Login form. Another
                // parent type makes this cast throw, and a missing parent makes the caption read
                // below throw, so the load stops in either case.
                Login login = (Login)this.MdiParent;


                // Saving stays disabled until later code on the form enables it, so a bill cannot
                // be saved before it has been loaded.
                btnSave.Enabled = false;
                btnSavePrint.Enabled = false;
                txtCode.Focus();

                string loginheadname1 = this.MdiParent.Text;



                // Takes the caption text starting one character after the first "--". If "--" is
                // missing, IndexOf gives -1, the start becomes 0 and the whole caption is
                // searched.
                string afterDash1 = loginheadname1.Substring(loginheadname1.IndexOf("--") + 1);

                // The session is the first digits-dash-digits run after that point. For example
                // "...--5-6..." gives "5-6". With no match, Value is an empty string.
                Regex session1 = new Regex(@"(\d+)[-](\d+)");
                Match SESSION1 = session1.Match(afterDash1);
                session = SESSION1.Value;

                // The firm name is the text between "->" and the next "-@-", trimmed. For example
                // "->Shop A -@-" gives "Shop A". With no match, Groups[1].Value is empty and firm
                // becomes "".
                String headName = "->(.*?)-@-";
                Match mHEADNAME = System.Text.RegularExpressions.Regex.Match(loginheadname1, headName);
                firm = mHEADNAME.Groups[1].Value.Trim();


                // Builds the data-access connection for this firm and session. The form then keeps
                // its own SqlConnection on the same connection string for all firm-level queries
                // below.
                dlac.CreateConnection(firm, session);

                con = new SqlConnection(dlac.SqlCon.ConnectionString);


                // The working date is the first digits/digits/digits run in the full caption. It
                // seeds the bill date, getdate and paymentduedate with the same text, or with ""
                // when nothing matches.
                Regex date1 = new Regex(@"(\d+)[/](\d+)[/](\d+)");
                Match DATE1 = date1.Match(loginheadname1);
                date = DATE1.Value;

                getdate = date;
                paymentduedate = date;
                dateBill.Text = date;



                ratetext = "Bill Modify";

                mname = Environment.MachineName;
                mstval = "1";



                // Reads the default bank (DefBank = 1), including its UPI fields. Only the first
                // row is used, and when no default bank exists these fields keep their earlier
                // values.
                q1 = "select Bank_Name,AccountName,AccountNo,IFSCCode,UPI,UPIENCODEDSIGN,UPIORGID,DefQR from AUTO_Bank where DefBank=@DefBank";


                da = new SqlDataAdapter(q1, con);
                da.SelectCommand.Parameters.AddWithValue("@DefBank", 1);

                ds = new DataSet();
                da.Fill(ds, "AUTO_Bank");
                if (ds.Tables["AUTO_Bank"].Rows.Count > 0)
                {
            
                    dbanknm = ds.Tables["AUTO_Bank"].Rows[0]["Bank_Name"].ToString();
                    accountname = ds.Tables["AUTO_Bank"].Rows[0]["AccountName"].ToString();
                    accountno = ds.Tables["AUTO_Bank"].Rows[0]["AccountNo"].ToString();
                    ifsccode = ds.Tables["AUTO_Bank"].Rows[0]["IFSCCode"].ToString();
                    accountupi = ds.Tables["AUTO_Bank"].Rows[0]["UPI"].ToString();
                    upiencodedsign = ds.Tables["AUTO_Bank"].Rows[0]["UPIENCODEDSIGN"].ToString();
                    upiorgid = ds.Tables["AUTO_Bank"].Rows[0]["UPIORGID"].ToString();
                    defqr = ds.Tables["AUTO_Bank"].Rows[0]["DefQR"].ToString();
                }


                // Each attribute lookup calls ATTRIBUTESRECORD with an attribute name, this
                // machine's name and the firm, and keeps the first row's Active column as text.
                // Code elsewhere compares these values to "True", so a missing row is stored as
                // "False".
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
                    // The multiple-settlement checkbox is shown, unticked, only when the attribute
                    // is "True"; if it is not "True" or has no row, the checkbox is hidden.
                    if (mscheck == "True")
                    {
                        chkMSMode.Visible = true;
                        chkMSMode.Checked = false;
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


                // spd chooses how the POS code is found further down: from the firm's sale-info
                // list, or from this machine's own POS entry.
                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);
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


                // When the OT Rate flag is on, the order-type label and combo are shown. When it
                // is off or missing, the combo text is set to "Default".
                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);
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
                        // ADDORDERTYPE runs later and binds the combo and selects its first row
                        // whenever order types exist. That replaces this "Default" text unless the
                        // order-type table returns no rows.
                        cmbOrderType.Text = "Default";

                    }

                   
                }
                else
                {
                    otrate = "False";
                    cmbOrderType.Text = "Default";
                }


                // Without SD POS, the POS combo is bound to every POS code for the firm with the
                // first one selected; getposcode is not assigned on this branch.
                if (spd == "False")
                {
                    q1 = "select POS_Code from APOS_SaleInfo where Firm=@Firm";

                    da = new SqlDataAdapter(q1, con);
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
                    // With SD POS on, the combo text becomes the POS registered for this machine
                    // name. If there is none, the text stays as it was.
                    q1 = "select POSNAME from AUTO_CDPOS where MACHINENAME=@MACHINENAME and Firm=@Firm";
                    da = new SqlDataAdapter(q1, con);
                    da.SelectCommand.Parameters.AddWithValue("@MACHINENAME", mname);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "AUTO_CDPOS");
                    if (ds.Tables["AUTO_CDPOS"].Rows.Count > 0)
                    {
                        cmbPOS.Text = ds.Tables["AUTO_CDPOS"].Rows[0]["POSNAME"].ToString();
                    }



                    // getposcode takes the firm's default POS (PDEFAULT = 'Y'). If there is no
                    // default, it falls back to the machine's POS text set just above.
                    q1 = "select POSNAME from AUTO_CDPOS where PDEFAULT='Y' and Firm=@Firm";
                    da = new SqlDataAdapter(q1, con);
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


                // The negative-stock rule is stored in cqoh ("False" when missing) for other parts
                // of the form to check.
                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "Do not allow Negative Entity on Hand");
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

                // Shows or hides the bill grid's Serial_No column. With no attribute row, the
                // column keeps its designer visibility.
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
                    if (ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString().Equals("True"))
                    {
                        dgvBILL.Columns["Serial_No"].Visible = true;
                    }
                    else
                    {
                        dgvBILL.Columns["Serial_No"].Visible = false;
                    }
                }



                q3 = "select RoundOffTax,RoundOffValue,Tax_Type,Value_Type from APOS_RoundOff";

                da = new SqlDataAdapter(q3, con);

                ds = new DataSet();
                da.Fill(ds, "APOS_RoundOff");
                if (ds.Tables["APOS_RoundOff"].Rows.Count > 0)
                {
               
                    roundtax = Convert.ToDouble(ds.Tables["APOS_RoundOff"].Rows[0]["RoundOffTax"].ToString());
                    roundvalue = Convert.ToDouble(ds.Tables["APOS_RoundOff"].Rows[0]["RoundOffValue"].ToString());
                    taxtype = ds.Tables["APOS_RoundOff"].Rows[0]["Tax_Type"].ToString();
                    valuetype = ds.Tables["APOS_RoundOff"].Rows[0]["Value_Type"].ToString();

                }


                // Company details come through mcon rather than the firm connection. Fill opens
                // and closes a closed connection by itself, so no explicit Open is needed.
                q2 = "select Company_Name,Address,Address1,TIN_No,Office_PhoneNo,City,State,Country ,PinCode,Email,CS_Name from AUTO_Firm where Company_Name=@Company_Name";

                da = new SqlDataAdapter(q2, mcon);
                da.SelectCommand.Parameters.AddWithValue("@Company_Name", firm);

                dsCMPINFO = new DataSet();
                da.Fill(dsCMPINFO, "AUTO_Firm");
                if (dsCMPINFO.Tables["AUTO_Firm"].Rows.Count > 0)
                {
             
                    cmpname = dsCMPINFO.Tables["AUTO_Firm"].Rows[0]["Company_Name"].ToString();
                    addr = dsCMPINFO.Tables["AUTO_Firm"].Rows[0]["Address"].ToString();
                    addr1 = dsCMPINFO.Tables["AUTO_Firm"].Rows[0]["Address1"].ToString();
                    TIN = dsCMPINFO.Tables["AUTO_Firm"].Rows[0]["TIN_No"].ToString();
                    OPHNO = dsCMPINFO.Tables["AUTO_Firm"].Rows[0]["Office_PhoneNo"].ToString();
                    city = dsCMPINFO.Tables["AUTO_Firm"].Rows[0]["City"].ToString();
                    state = dsCMPINFO.Tables["AUTO_Firm"].Rows[0]["State"].ToString();
                    country = dsCMPINFO.Tables["AUTO_Firm"].Rows[0]["Country"].ToString();
                    pincode = dsCMPINFO.Tables["AUTO_Firm"].Rows[0]["PinCode"].ToString();
                    email = dsCMPINFO.Tables["AUTO_Firm"].Rows[0]["Email"].ToString();
                    comsname = dsCMPINFO.Tables["AUTO_Firm"].Rows[0]["CS_Name"].ToString();
                }

                // sno holds the print footer: the admin row's CPrintText, or "" when that column
                // is empty. A fixed footer text is used only when no admin row exists.
                q4 = "select Office_PhoneNo,CPrintText from PCS_INFO where User_Level='Admin'";

                da = new SqlDataAdapter(q4, mcon);


                ds = new DataSet();
                da.Fill(ds, "PCS_INFO");
                if (ds.Tables["PCS_INFO"].Rows.Count > 0)
                {
                    sno = String.IsNullOrEmpty(ds.Tables["PCS_INFO"].Rows[0]["CPrintText"].ToString()) ? "" : ds.Tables["PCS_INFO"].Rows[0]["CPrintText"].ToString();
                }
                else
                {
                    sno = "Developed by Example Systems-0000000000";
                }


                // assignloc is the firm's default location. It is the fallback for defloc below
                // and is left unchanged when no default row exists.
                q5 = "select Location from APOS_DefaultLocation where Default_Set='True' and Firm=@Firm";

                da = new SqlDataAdapter(q5, con);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_DefaultLocation");
                if (ds.Tables["APOS_DefaultLocation"].Rows.Count > 0)
                {

                    assignloc = ds.Tables["APOS_DefaultLocation"].Rows[0]["Location"].ToString();

                }

                // The POS code used to look up the location depends on the Def Loc POS flag:
                // getposcode when it is "True", otherwise the POS combo's current text. Either
                // way, a POS with no assigned location falls back to assignloc.
                if (dlcpos == "True")
                {
                    q5 = "select Location from APOS_LocationAssign where POS_Code=@POS_Code and Firm=@Firm";

                    da = new SqlDataAdapter(q5, con);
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
                    q5 = "select Location from APOS_LocationAssign where POS_Code=@POS_Code and Firm=@Firm";

                    da = new SqlDataAdapter(q5, con);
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
                // Binds all settlement codes with nothing selected (SelectedIndex -1), so the user
                // must pick a mode. With no rows, the combo is left unbound.
                q1 = "select Settlement_Code from APOS_Settlement_Master";


                da = new SqlDataAdapter(q1, con);

                ds = new DataSet();
                da.Fill(ds, "APOS_Settlement_Master");
                if (ds.Tables["APOS_Settlement_Master"].Rows.Count > 0)
                {
                    cmbSMode.DataSource = ds.Tables["APOS_Settlement_Master"];
                    cmbSMode.DisplayMember = "Settlement_Code";
                    cmbSMode.SelectedIndex = -1;
                }

             

                // The reorder flag is read here but used only at the end of the load, where it
                // decides whether the reorder timer starts.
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

                // The selling-price box can be edited only when SP Mandatory is "True"; when the
                // flag is off or missing, it is disabled.
                if (spman == "True")
                {
                    txtSP.Enabled = true;
                }
                else
                {
                    txtSP.Enabled = false;
                }


                // The tax-free-sale flag is filled into its own dataset, dsTAXENBL, instead of the
                // shared ds, so that data is not replaced by later queries.
                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "Enable Tax Free Sale");
                da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);

                dsTAXENBL = new DataSet();
                da.Fill(dsTAXENBL, "APOS_Attributes");
                if (dsTAXENBL.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    taxenbl = dsTAXENBL.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();

                }
                else
                {
                    taxenbl = "False";
                }


                // reportpath is used below as a folder prefix, so it must end with a path
                // separator. An empty or missing database value falls back to a fixed folder.
                q1 = "select ReportPath from APOS_ReportPath";

                da = new SqlDataAdapter(q1, mcon);


                dsRPTPATH = new DataSet();
                da.Fill(dsRPTPATH, "APOS_ReportPath");
                if (dsRPTPATH.Tables["APOS_ReportPath"].Rows.Count > 0)
                {
     

                    reportpath = String.IsNullOrEmpty(dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString()) ? "C:\\NORVENO\\" : dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString();
                }
                else
                {
                    reportpath = "C:\\NORVENO\\";
                }

                // Reads the form's switches from the [SP] section of SETTING.ini in the report
                // folder. Code elsewhere compares them as text, for example GBMEM and
                // BMPRODUCTKEYUP against "Y"/"N".
                POS.Class.IniFile ini = new POS.Class.IniFile(reportpath + "SETTING.ini");
                pntg = ini.IniReadValue("SP", "PNTG");
                rcalcou = ini.IniReadValue("SP", "RCALCOU");
                cmtmrp = ini.IniReadValue("SP", "MTMRP");
                billformat = ini.IniReadValue("SP", "BILLFORMAT");

                sformat = ini.IniReadValue("SP", "SFORMAT");
                dsblpntedt = ini.IniReadValue("SP", "DSBLPNTEDT");
                dir = ini.IniReadValue("SP", "DIR");
                dirs = ini.IniReadValue("SP", "DIRS");
                dird = ini.IniReadValue("SP", "DIRD");
                dirbrate = ini.IniReadValue("SP", "DIRBRATE");

                smsbmamt = ini.IniReadValue("SP", "SMSBMAMT");
                smsbcamt = ini.IniReadValue("SP", "SMSBCAMT");
                gbmem = ini.IniReadValue("SP", "GBMEM");
                commpercal = ini.IniReadValue("SP", "COMMPERCAL");

                getlpcost = ini.IniReadValue("SP", "GETLPCOST");

                wasalembill = ini.IniReadValue("SP", "WASALEMBILL");

                path = ini.IniReadValue("SP", "PATH");

                networkpath = ini.IniReadValue("SP", "NETWORKPATH");
                qronnetworkpath = ini.IniReadValue("SP", "QRONNETWORKPATH");
                showdefqr = ini.IniReadValue("SP", "SHOWDEFQR");


                productkeyup = ini.IniReadValue("SP", "BMPRODUCTKEYUP");

                // MOBNOLEN caps both mobile-number boxes, so a value of 10 allows at most 10
                // characters. A value that is not an integer makes Convert.ToInt32 throw and stops
                // the rest of the load.
                mobnolength = Convert.ToInt32(ini.IniReadValue("SP", "MOBNOLEN"));
                txtContactNo.MaxLength = mobnolength;
                txtConsMobNo.MaxLength = mobnolength;

                // The bill-info tab is removed and added back on both branches, which places it
                // last among the tab pages. GBMEM "Y" shows the membership grid and its no-select
                // checkbox; any other value shows the customer bill-detail grid.
                tbBILLMODIFYOPTION.TabPages.Remove(tbBillInfo);
                if (gbmem == "Y")
                {
                    tbBILLMODIFYOPTION.TabPages.Add(tbBillInfo);
                    chkNOSELECT.Visible = true;
                    dgvCUSTMEMBERSHIP.Visible = true;
                
                }
                else
                {
                    tbBILLMODIFYOPTION.TabPages.Add(tbBillInfo);
                    dgvCUSTBILLDETAIL.Visible = true;
                }

        
                // When BMPRODUCTKEYUP is "N", the item box suggests from the distinct descriptions
                // of active items for this firm. This list is built once, at load time.
                if (productkeyup.Equals("N"))
                {
                    AutoCompleteStringCollection coll = new AutoCompleteStringCollection();
                    q1 = "select distinct Description from APOS_Item_Master where Active='Y' and Firm=@Firm";
                    da = new SqlDataAdapter(q1, con);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new DataTable();
                    da.Fill(dt);
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        coll.Add(dt.Rows[i][0].ToString());
                    }
                    txtCode.AutoCompleteMode = AutoCompleteMode.Suggest;
                    txtCode.AutoCompleteSource = AutoCompleteSource.CustomSource;
                    txtCode.AutoCompleteCustomSource = coll;
                }


                // These helpers run after the INI values and attribute flags are set, so any of
                // them that reads those fields sees the loaded values.
                BINDINVOICETYPE();

                SHOWVISIBLE();

                DISCCHECK();

                ITEMLID();




                // Binds the visible order types and selects the first. This overrides the
                // "Default" text set earlier when the OT Rate flag was off.
                ADDORDERTYPE();

                // The remaining flags follow the same lookup pattern, each defaulting to "False":
                // overall discount, same MRP, Enter key behaviour, refreshing on every bill
                // modify, sales BOM and blocking sales above MRP.
                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "Overall Discount");
                da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_Attributes");
                if (ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    cod = ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    cod = "False";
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
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "Bill Modify Refresh Every Time");
                da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_Attributes");
                if (ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    bmret = ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    bmret = "False";
                }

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


                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "Do not Allow Sales Above MRP");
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


                // CALLDEFAULTMSGTYPE returns the default message type through a 50-character
                // VarChar output parameter, with @DefMsg passed as "1".
                cmd = new SqlCommand("CALLDEFAULTMSGTYPE", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DefMsg", "1");

                cmd.Parameters.Add("@DEFMSGTYPE", System.Data.SqlDbType.VarChar, 50);
                cmd.Parameters["@DEFMSGTYPE"].Direction = ParameterDirection.Output;

                // ExecuteNonQuery needs an open connection, unlike Fill, so the connection is
                // opened around this one call. The output value can be read only after the call,
                // and a DBNull result becomes "".
                con.Open();
                cmd.ExecuteNonQuery();
                con.Close();

                defmsgtype = cmd.Parameters["@DEFMSGTYPE"].Value.ToString();


                // Fixed sizes and positions for the pop-up grids. The product list sits at the top
                // of panel5's left edge, and the item-level employee list is 464 by 196 and placed
                // 488 pixels to the right of that edge.
                dgvProductList.Size = new Size(787, 293);
                dgvProductList.Location = new Point(panel5.Location.X, 0);


                dgvILEmployeeList.Size = new Size(455 + 9, 280 - 84);
                dgvILEmployeeList.Location = new Point((panel5.Location.X + 488), 0);


                dgvEmployeeList.Size = new Size(358, 170);
                // The employee list is right-aligned inside panel5 at a height of 169. For
                // example, a panel width of 1000 gives an x position of 1000 - 358 = 642.
                dgvEmployeeList.Location = new Point(panel5.Width - dgvEmployeeList.Width, 169);




                // REORDER LEVEL IS TRRIGERED

                if (reorder == "True")
                {
                    // When the reorder warning is on and at least one item's reorder level is
                    // above its FQOH, the warning timer starts.
                    q1 = "select Item_Code,Item_Description from APOS_PurchaseMaster where ReOrder_Level>FQOH";
                    da = new SqlDataAdapter(q1, con);
                    dt = new DataTable();
                    da.Fill(dt);
                    if (dt.Rows.Count > 0)
                    {
                        // timer2_Tick is attached and fires every 3000 ms, so the warning repeats
                        // until something in that handler stops the timer.
                        timer2.Interval = 3000;
                        timer2.Tick += new EventHandler(timer2_Tick);
                        timer2.Start();
                    }
                }


            }
            catch (SqlException ex)
            {
                // SQL errors and all other errors show the same message title. Both only report
                // the error and let the finally block run.
                MessageBox.Show(ex.Message, "RunTime Error 40041", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "RunTime Error 40041", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Closes the firm connection, including after the explicit Open for the stored
                // procedure when that call threw; closing an already closed SqlConnection does
                // nothing.
                con.Close();
            }


        }
        #endregion



        /// <summary>
        /// Fills the order-type combo from the master connection and selects its first entry.
        /// Errors are shown with this method's own titles, so a failure here does not stop the rest
        /// of the load.
        /// </summary>
        private void ADDORDERTYPE()
        {
            try
            {
                // Only order types whose IsShow equals "True" are listed, sorted by name.
                q1 = "select Order_Type from AUTO_ORDERTYPE where IsShow=@IsShow order by Order_Type";

                da = new SqlDataAdapter(q1, mcon);
                da.SelectCommand.Parameters.AddWithValue("@IsShow", "True");
                dsORDERTYPE = new DataSet();
                da.Fill(dsORDERTYPE, "AUTO_ORDERTYPE");
                if (dsORDERTYPE.Tables["AUTO_ORDERTYPE"].Rows.Count> 0)
                {
                    // The DataSource is set before DisplayMember and SelectedIndex, so index 0
                    // refers to the first sorted order type. With no rows, the combo keeps its
                    // current text.
                    cmbOrderType.DataSource = dsORDERTYPE.Tables["AUTO_ORDERTYPE"];
                    cmbOrderType.DisplayMember = "Order_Type";
                    cmbOrderType.SelectedIndex = 0;
                }

            }
            catch (SqlException se)
            {
                // SQL errors and all other errors get different titles, which tells the two cases
                // apart when an error is reported.
                MessageBox.Show(se.Message.ToString(), "ERROR 939", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception e1)
            {
                MessageBox.Show(e1.Message.ToString(), "ERROR 943", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Closes the master connection after the lookup; Fill already closes a connection
                // it opened itself, so this matters only if mcon was open beforehand.
                mcon.Close();
            }
        }

    }
}
