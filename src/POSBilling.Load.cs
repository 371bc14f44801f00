/*
 * Prepares the billing form on load: it resets entry fields and labels, takes firm, session and
 * bill date from the parent window caption, then reads many switches into string fields that are
 * compared later as "True", "False", "Y" or "N". Switches come from the ATTRIBUTESRECORD stored
 * procedure keyed by attribute, machine and firm, from table queries on con and mcon, and from a
 * SETTING.ini found through the report path. It also sets control visibility, fills the POS, city
 * and title lists, picks the location, applies tax-structure changes due on the bill date and may
 * start timers. Later steps use earlier results, so the order matters.
 */
using POS.Class;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Printing;
using System.IO.Ports;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace POS
{
    public partial class POSBilling : Form
    {
        /// <summary>
        /// Does all its work synchronously on the UI thread, so every query below delays the form's
        /// first display. Fields assigned here are shared with the rest of the partial class. A
        /// step that sets a field only when a row is found leaves that field at its earlier value
        /// when the row is missing.
        /// </summary>
        private void POS_Billing_Load(object sender, EventArgs e)
        {
            // One try covers the whole setup. The first exception skips every later step, so any
            // setting after the failing point stays at its previous value and no timer is started.
            try
            {

                // The cast needs MdiParent to be a Login form. Any other form type throws
                // InvalidCastException here, and the generic handler reports it before any field
                // is set.
                Login f1 = (Login)MdiParent;

                // Entry fields start as a fresh bill: no discount, and serial number 1 for the
                // first line.
                txtDisc.Text = "0";
                txtSNo.Text = "1";
                txtQOH.Enabled = false;

                // Saving starts disabled; nothing in this method enables it again.
                btnSaveBill.Enabled = false;

                // Customer summary labels are blanked rather than zeroed, so they show empty text
                // instead of an amount.
                lblBillAmt.Text = "";
                lblReceiptAmt.Text = "";
                lblLastBillDate.Text = "";
                lblCreditLimit.Text = "";
                lblBalanceAmt.Text = "";

                // Item figures start at zero. Cost and stock amounts use two decimals, while
                // counts and MRP use a plain 0.
                lblLPurCost.Text = "0.00";
                lblStock.Text = "0";
                lblCurrQOH.Text = "0.00";
                lblCurrQOHMRP.Text = "0.00";
                lblFreeQty.Text = "0";
                lblMRP.Text = "0";

                label52.Visible = false;
                label53.Visible = false;

                lblSaleGST.Text = "";
                lblPurGST.Text = "";

                lblPurCost.Text = "0.00";

                lblCardValue.Text = "0";
                lblCardPoint.Text = "0";

                lblMemType.Text = "";
                lblrackloc.Text = "";
                lblUNITTYPE.Text = "MU";

                // The advance and balance boxes are hidden but still given 0.00, so their Text
                // holds a number while they are hidden.
                txtAdvAmt.Visible = false;
                txtBalAmount.Visible = false;
                txtAdvAmt.Text = "0.00";
                txtBalAmount.Text = "0.00";

                txtCNAMT.Text = "0.00";
                txtCOUAMT.Text = "0.00";

                mstval = "0";

                // The machine name ties every ATTRIBUTESRECORD lookup below, and the AUTO_CDPOS
                // lookup, to this workstation.
                mname = System.Environment.MachineName;

                // The parent window caption carries the firm, session and date. If it has no "--",
                // IndexOf returns -1, the +1 makes Substring start at 0, and the whole caption is
                // searched.
                String s1 = MdiParent.Text;
                String sinfo = s1.Substring(s1.IndexOf("--") + 1);

                // The session is the first run of digits, hyphen and digits after that point. For
                // example, a caption tail of "-- 3-4 ..." gives "3-4".
                Regex reSession = new Regex(@"(\d+)[-](\d+)");
                var mSession = reSession.Match(sinfo);
                session = mSession.Value;

                // Firm is the shortest text between "->" and "-@-", with spaces trimmed. For
                // example, "-> Shop A -@-" gives "Shop A". The same value keys every @Firm
                // parameter below.
                const string pattern = @"->(.*?)-@-";
                var match = Regex.Match(s1, pattern);
                firm = match.Groups[1].Value.Trim();

                // CreateConnection must run after firm and session are parsed, because the
                // connection string copied on the next line comes from dlac.SqlCon.
                dlac.CreateConnection(firm, session);

                // SqlDataAdapter.Fill opens a closed connection and closes it again itself. That
                // is why only the ExecuteNonQuery calls below open and close con explicitly.
                con = new SqlConnection(dlac.SqlCon.ConnectionString);
                // Every ATTRIBUTESRECORD block follows this shape: a new command and adapter with
                // @Attributes, @Machine_Name and @Firm, then the Active value of the first
                // returned row as a string, or "False" when no row comes back. Later comparisons
                // are exact and case-sensitive.
                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "Show Other Info");
                da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_Attributes");
                if (ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    soInfo = ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    soInfo = "False";
                }

                // The result goes into sioa; this method does not read it again.
                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "Save Item on Add");
                da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_Attributes");
                if (ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    sioa = ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    sioa = "False";
                }


                // sdb controls the date picker's visibility further down.
                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "Show Date on Billing");
                da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_Attributes");
                if (ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    sdb = ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    sdb = "False";
                }

                // showcbhpb is used below when there is no membership, to decide whether the
                // billing-info tab shows the bill history grid.
                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "Show Customer Bill History on POS Billing");
                da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_Attributes");
                if (ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    showcbhpb = ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    showcbhpb = "False";
                }

                // ADDORDERTYPE runs before the OT Rate setting is read and before cmbOrderType is
                // either shown or set to "Default".
                ADDORDERTYPE();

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
                    // Only an exact "True" shows the order-type label and picker. Any other value,
                    // or a missing row, leaves them as they are and sets the picker's text to
                    // "Default".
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

                // Reads the bank marked DefBank = 1. If several match, only the first returned row
                // is used. If none match, the bank and payment fields keep their earlier values.
                const string query0 = @"select Bank_Name,AccountName,AccountNo,IFSCCode,UPI,UPIENCODEDSIGN,UPIORGID,DefQR from AUTO_Bank where DefBank=@DefBank";
                da = new SqlDataAdapter(query0, con);
                da.SelectCommand.Parameters.AddWithValue("@DefBank", 1);
                ds = new DataSet();
                da.Fill(ds, "AUTO_Bank");
                if (ds.Tables["AUTO_Bank"].Rows.Count > 0)
                {
                    dbanknm =ds.Tables["AUTO_Bank"].Rows[0]["Bank_Name"].ToString();
                    accountname=ds.Tables["AUTO_Bank"].Rows[0]["AccountName"].ToString();
                    accountno=ds.Tables["AUTO_Bank"].Rows[0]["AccountNo"].ToString();
                    ifsccode=ds.Tables["AUTO_Bank"].Rows[0]["IFSCCode"].ToString();
                    accountupi=ds.Tables["AUTO_Bank"].Rows[0]["UPI"].ToString();
                    upiencodedsign = ds.Tables["AUTO_Bank"].Rows[0]["UPIENCODEDSIGN"].ToString();
                    upiorgid = ds.Tables["AUTO_Bank"].Rows[0]["UPIORGID"].ToString();
                    defqr = ds.Tables["AUTO_Bank"].Rows[0]["DefQR"].ToString();
                }

                // The bill date picker and its label are shown only when Show Date on Billing is
                // exactly "True".
                if (sdb == "True")
                {
                    dateBill.Visible = true;
                    label58.Visible = true;
                }
                else
                {
                    dateBill.Visible = false;
                    label58.Visible = false;
                }

                // Only an exact "False" removes the customer-balance tab. A missing row also
                // yields "False", so a machine with no such attribute never sees the tab.
                if (soInfo == "False")
                {
                    tbBILLINGOPTION.TabPages.Remove(tbCUSTOMERBALANCE);
                }

                // type starts as "B-Bill", and the discount and navigation buttons start disabled
                // for an empty bill.
                type = "B-Bill";
                groupBox1.Visible = false;
                dgvGROUPDISC.Visible = false;

                // chkMSMode is shown here, but the Multiple Settlement Mode block further down
                // sets its visibility again, so that later value is the one that holds.
                chkMSMode.Visible = true;
                btnDBill.Enabled = false;
                btnBack.Enabled = false;
                btnODisc.Enabled = false;
                btnCDisc.Enabled = false;

                // The bill date is the first digits/digits/digits group in the caption, written as
                // the picker's text. For example, a caption containing 11/22/3333 gives that text.
                Regex reDate = new Regex(@"(\d+)[/](\d+)[/](\d+)");
                var mDT = reDate.Match(s1);

                dateBill.Text = mDT.Value;

                // paymentduedate starts equal to the bill date.
                date = dateBill.Text;
                paymentduedate = date;
                // Day, month and year are cut from date by successive regex matches. With
                // 11/22/3333: day is "11", mon "/22", month "22", yr2 "/22/3333", yr4 "22/3333",
                // yr6 "/3333" and year "3333". Each part stays a digit string, so leading zeros
                // are kept.
                Regex day1 = new Regex(@"(\d+)");
                var mday1 = day1.Match(date);
                day = mday1.Value;
                Regex mon1 = new Regex(@"[/](\d+)");
                var mmon1 = mon1.Match(date);
                mon = mmon1.Value;
                Regex mon2 = new Regex(@"(\d+)");
                var mmon2 = mon2.Match(mon);
                month = mmon2.Value;

                Regex yr1 = new Regex(@"[/](\d+)[/](\d+)");
                var myr1 = yr1.Match(date);
                string yr2 = myr1.Value;

                Regex yr3 = new Regex(@"(\d+)[/](\d+)");
                var myr3 = yr3.Match(yr2);
                string yr4 = myr3.Value;

                Regex yr5 = new Regex(@"[/](\d+)");
                var myr5 = yr5.Match(yr4);
                string yr6 = myr5.Value;

                Regex yr7 = new Regex(@"(\d+)");
                var myr7 = yr7.Match(yr6);

                year = myr7.Value;

                // ratetext is set to "POS Billing".
                ratetext = "POS Billing";

                // The mail sender account is read per firm, and its password is decrypted with
                // EDMPassword.Decrypt. With no row, eid and epwd keep their earlier values.
                const string query07 = @"select SMailId,SMailPWD from AUTO_MailSetup where Firm=@Firm";
                da = new SqlDataAdapter(query07, con);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "AUTO_MailSetup");
                if (ds.Tables["AUTO_MailSetup"].Rows.Count > 0)
                {
                    eid = ds.Tables["AUTO_MailSetup"].Rows[0]["SMailId"].ToString();
                    epwd = EDMPassword.Decrypt(ds.Tables["AUTO_MailSetup"].Rows[0]["SMailPWD"].ToString());
                }

                // The report path comes from mcon, not con. An empty value or a missing row falls
                // back to a fixed default folder, and SETTING.ini is looked up in the same folder.
                const string query08 = @"select ReportPath from APOS_ReportPath";
                da = new SqlDataAdapter(query08, mcon);
                dsRPTPATH = new DataSet();
                da.Fill(dsRPTPATH, "APOS_ReportPath");
                if (dsRPTPATH.Tables["APOS_ReportPath"].Rows.Count > 0)
                {
                    if (string.IsNullOrEmpty(dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString()))
                    {
                        reportpath = "C:\\NORVENO\\";
                    }
                    else
                    {
                        reportpath = dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString();
                    }
                }
                else
                {
                    reportpath = "C:\\NORVENO\\";
                }

                // The INI file name is appended directly, so a stored report path must already end
                // with a path separator to form the intended file path.
                IniFile file = new IniFile(reportpath + "SETTING.ini");

                // Every switch is read from the SP section as a raw string. Most are compared
                // later with "Y" or "N", and none are checked here.
                bp = file.IniReadValue("SP", "BPRINT");
                smsbill = file.IniReadValue("SP", "SMSB");
                path = file.IniReadValue("SP", "PATH");
                networkpath = file.IniReadValue("SP", "NETWORKPATH");
                qronnetworkpath = file.IniReadValue("SP", "QRONNETWORKPATH");
                showdefqr =file.IniReadValue("SP", "SHOWDEFQR");
                sim = file.IniReadValue("SP", "SIM");
                gshow = file.IniReadValue("SP", "GS");
                spoint = file.IniReadValue("SP", "SPOINT");
                sdpoint = file.IniReadValue("SP", "SDPOINT");
                se = file.IniReadValue("SP", "SE");
                ftime = file.IniReadValue("SP", "FTIME");
                ttime = file.IniReadValue("SP", "TTIME");
                pntg = file.IniReadValue("SP", "PNTG");
                coupnval = file.IniReadValue("SP", "COPNVAL");
                calcou = file.IniReadValue("SP", "CALCOU");
                calcoupnt = file.IniReadValue("SP", "CALCOUPNT");
                cmtmrp = file.IniReadValue("SP", "MTMRP");
                cmtig = file.IniReadValue("SP", "MTIG");
                appcpncc = file.IniReadValue("SP", "APPCPNCC");
                ftmpnt = file.IniReadValue("SP", "FTMPNT");
                billformat = file.IniReadValue("SP", "BILLFORMAT");
                sformat = file.IniReadValue("SP", "SFORMAT");
                // GTCPNCPY and, below, MOBNOLEN go through Convert.ToInt32. A value that is not an
                // integer throws FormatException, and the load stops here with the generic error
                // message.
                gtcpncpy = Convert.ToInt32(file.IniReadValue("SP", "GTCPNCPY"));
                ratedg = file.IniReadValue("SP", "RATEDG");
                qsactive = file.IniReadValue("SP", "QSACTIVE");
                calpntonsave = file.IniReadValue("SP", "CALPNTONSAVE");
                pntsms = file.IniReadValue("SP", "PNTSMS");
                scatbill = file.IniReadValue("SP", "SCATBILL");
                asbsap = file.IniReadValue("SP", "ASBSAP");
                commpercal = file.IniReadValue("SP", "COMMPERCAL");
                calpntaa = file.IniReadValue("SP", "CALPNTAA");
                calpntes = file.IniReadValue("SP", "CALPNTES");
                refpntes = file.IniReadValue("SP", "REFPNTES");
                smsamt = file.IniReadValue("SP", "SMSAMT");
                dsblpntedt = file.IniReadValue("SP", "DSBLPNTEDT");
                dir = file.IniReadValue("SP", "DIR");
                dirs= file.IniReadValue("SP", "DIRS");
                dird = file.IniReadValue("SP", "DIRD");
                dirbrate= file.IniReadValue("SP", "DIRBRATE");
                smsadmamt = file.IniReadValue("SP", "SMSADMAMT");
                gbmem = file.IniReadValue("SP", "GBMEM");
                getlpcost= file.IniReadValue("SP", "GETLPCOST");
                // gcmtig splits the MTIG value at commas. "A,B,C" gives three entries; a value
                // without commas gives a one-element array holding the whole string.
                gcmtig = cmtig.Split(',');
                mobnolength = Convert.ToInt32(file.IniReadValue("SP", "MOBNOLEN"));
                wasalebill = file.IniReadValue("SP", "WASALEBILL");
                wanoprntsalebill= file.IniReadValue("SP", "WANOPRNTSALEBILL");
                wacoupon = file.IniReadValue("SP", "WACOUPON");
                wanoprntcoupon = file.IniReadValue("SP", "WANOPRNTCOUPON");
                // Both phone number boxes are capped at the configured mobile number length.
                txtContactNo.MaxLength = mobnolength;
                txtConsMobNo.MaxLength = mobnolength;
                asitc= file.IniReadValue("SP", "ASITC");

                productkeyup = file.IniReadValue("SP", "BPRODUCTKEYUP");

                // Only "N" hides rate column 4. Any other value leaves it as it is, though the GS
                // switch further down can hide it too.
                if (ratedg == "N")
                {
                    dgvBILL.Columns[4].Visible = false;
                }

                
                // The billing-info tab is removed first and added back only for membership or bill
                // history. It therefore appears at most once, and when added it sits at the end of
                // the tab strip.
                tbBILLINGOPTION.TabPages.Remove(tbBILLINGINFO);
                // Membership takes precedence. With GBMEM = "Y", the tab shows the membership grid
                // and the bill-history setting is not checked.
                if (gbmem == "Y")
                {
                    chkNOSELECT.Visible = true;
                    tbBILLINGOPTION.TabPages.Add(tbBILLINGINFO);
                    dgvCUSTMEMBERSHIP.Visible = true;
                }
                else
                {
                    if (showcbhpb == "True")
                    {
                        tbBILLINGOPTION.TabPages.Add(tbBILLINGINFO);
                        dgvCUSTBILLDETAIL.Visible = true;
                    }
                }
                

                // These switches only turn features on. A value other than "Y" leaves each
                // checkbox in the state it already had.
                if(calpntaa == "Y")
                {
                    chkCalPoint.Checked= true;
                }
                if(calpntes == "Y")
                {
                    chkCalPoint.Enabled = true;
                }
                if(refpntes=="Y")
                {
                    chkRefPoint.Enabled= true;
                }



                // SHOWVISIBLE runs after the INI values and the tab setup above are in place.
                SHOWVISIBLE();

                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);
                // SD POS decides how the POS code is chosen below. Def Loc POS, read next, decides
                // which POS code is used to look up the location.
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

                // With SD POS off, cmbPOS lists every POS code of the firm and selects the first.
                // getposcode is not assigned in this branch, so later lookups keyed on it use the
                // value it already holds.
                if (spd == "False")
                {
                    const string query = @"select POS_Code from APOS_SaleInfo where Firm=@Firm";
                    da = new SqlDataAdapter(query, con);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_SaleInfo");
                    if (ds.Tables["APOS_SaleInfo"].Rows.Count > 0)
                    {
                        cmbPOS.DataSource = ds.Tables["APOS_SaleInfo"];
                        cmbPOS.DisplayMember = "POS_Code";
                        cmbPOS.SelectedIndex = 0;
                    }
                }
                else
                {
                    // With SD POS on, the POS mapped to this machine is written into cmbPOS.Text.
                    // getposcode then becomes the firm's POS flagged PDEFAULT = 'Y', or the
                    // trimmed picker text when no POS is flagged.
                    const string query9 = @"select POSNAME from AUTO_CDPOS where MACHINENAME=@MACHINENAME and Firm=@Firm";
                    da = new SqlDataAdapter(query9, con);
                    da.SelectCommand.Parameters.AddWithValue("@MACHINENAME", mname);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "AUTO_CDPOS");
                    if (ds.Tables["AUTO_CDPOS"].Rows.Count > 0)
                    {
                        cmbPOS.Text = ds.Tables["AUTO_CDPOS"].Rows[0]["POSNAME"].ToString();
                    }

                    const string query1 = @"select POSNAME from AUTO_CDPOS where PDEFAULT='Y' and Firm=@Firm";
                    da = new SqlDataAdapter(query1, con);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "AUTO_CDPOS");
                    // Tables[0] is the AUTO_CDPOS table, because the DataSet was just created and
                    // filled once.
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        getposcode = ds.Tables["AUTO_CDPOS"].Rows[0]["POSNAME"].ToString();
                    }
                    else
                    {
                        getposcode = cmbPOS.Text.Trim();
                    }

                   
                }

                // Cities are listed with nothing preselected, because SelectedIndex -1 clears the
                // selection the binding sets.
                const string query10 = @"select City from AUTO_City";
                da = new SqlDataAdapter(query10, con);
                ds = new DataSet();
                da.Fill(ds, "AUTO_City");
                if (ds.Tables["AUTO_City"].Rows.Count > 0)
                {
                    cmbCity.DataSource = ds.Tables["AUTO_City"];
                    cmbCity.DisplayMember = "City";
                    cmbCity.SelectedIndex = -1;
                }

                // SP_DBCONFIGCHECK returns three encrypted values through output parameters of up
                // to 120 characters. They can be read only after ExecuteNonQuery completes.
                cmd = new SqlCommand("SP_DBCONFIGCHECK", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Action", "Bill");
                cmd.Parameters.AddWithValue("@Session", session);
                cmd.Parameters.AddWithValue("@Firm", firm);
                cmd.Parameters.Add("@TN", SqlDbType.VarChar, 120);
                cmd.Parameters.Add("@PLANTYPE", SqlDbType.VarChar, 120);
                cmd.Parameters.Add("@DF", SqlDbType.VarChar, 120);
                cmd.Parameters["@TN"].Direction = ParameterDirection.Output;
                cmd.Parameters["@PLANTYPE"].Direction = ParameterDirection.Output;
                cmd.Parameters["@DF"].Direction = ParameterDirection.Output;

                // Unlike Fill, ExecuteNonQuery needs an open connection, so con is opened just
                // around the call.
                con.Open();
                cmd.ExecuteNonQuery();
                con.Close();

                // A DBNull output becomes an empty string through ToString before it is passed to
                // EDLicense.Decrypt.
                tn = EDLicense.Decrypt(cmd.Parameters["@TN"].Value.ToString());
                plantype = EDLicense.Decrypt(cmd.Parameters["@PLANTYPE"].Value.ToString());
                df = EDLicense.Decrypt(cmd.Parameters["@DF"].Value.ToString());

                // creditlimit and, further down, acl, samemrp, cod, activeadd, ae and art are
                // stored for the billing code and not read again in this method.
                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "Check Customer Credit Limit");
                da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_Attributes");
                if (ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    creditlimit = ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    creditlimit = "False";
                }

                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);
                // Serial number column 7 is changed only when a row exists. With no row, its
                // visibility is left as it was.
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "Show Serial No");
                da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_Attributes");
                if (ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    if (ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString().Equals("True"))
                    {
                        dgvBILL.Columns[7].Visible = true;
                    }
                    else
                    {
                        dgvBILL.Columns[7].Visible = false;
                    }
                }

                // autotime is read as whole seconds. A missing row gives 25 but leaves savetime
                // unchanged. A value that is not an integer throws and ends the load.
                const string query11 = @"select TimeIn_Sec,SaveTime from APOS_AutoSaveTime";
                da = new SqlDataAdapter(query11, con);
                ds = new DataSet();
                da.Fill(ds, "APOS_AutoSaveTime");
                if (ds.Tables["APOS_AutoSaveTime"].Rows.Count > 0)
                {
                    autotime = Convert.ToInt32(ds.Tables["APOS_AutoSaveTime"].Rows[0]["TimeIn_Sec"].ToString());
                    savetime = ds.Tables["APOS_AutoSaveTime"].Rows[0]["SaveTime"].ToString();
                }
                else
                {
                    autotime = 25;
                }

                // Firm details come from mcon, matching Company_Name exactly against the firm
                // parsed from the caption. On a mismatch, every address field keeps its earlier
                // value.
                const string query2 = @"select Company_Name,Address,Address1,TIN_No,Office_PhoneNo,City,State,Country ,PinCode,Email,CS_Name from AUTO_Firm where Company_Name=@Company_Name";
                da = new SqlDataAdapter(query2, mcon);
                da.SelectCommand.Parameters.AddWithValue("@Company_Name", firm);
                dsINFO = new DataSet();
                da.Fill(dsINFO, "AUTO_Firm");
                if (dsINFO.Tables["AUTO_Firm"].Rows.Count > 0)
                {
                    cmpname = dsINFO.Tables["AUTO_Firm"].Rows[0]["Company_Name"].ToString();
                    addr = dsINFO.Tables["AUTO_Firm"].Rows[0]["Address"].ToString();
                    addr1 = dsINFO.Tables["AUTO_Firm"].Rows[0]["Address1"].ToString();
                    TIN = dsINFO.Tables["AUTO_Firm"].Rows[0]["TIN_No"].ToString();
                    OPHNO = dsINFO.Tables["AUTO_Firm"].Rows[0]["Office_PhoneNo"].ToString();
                    city = dsINFO.Tables["AUTO_Firm"].Rows[0]["City"].ToString();
                    state = dsINFO.Tables["AUTO_Firm"].Rows[0]["State"].ToString();
                    country = dsINFO.Tables["AUTO_Firm"].Rows[0]["Country"].ToString();
                    pincode = dsINFO.Tables["AUTO_Firm"].Rows[0]["PinCode"].ToString();
                    email = dsINFO.Tables["AUTO_Firm"].Rows[0]["Email"].ToString();
                    comsname = dsINFO.Tables["AUTO_Firm"].Rows[0]["CS_Name"].ToString();
                }

                // sno is the footer text from the Admin row. Empty text gives an empty footer,
                // while a missing Admin row gives a fixed default line.
                const string query3 = @"select Office_PhoneNo,CPrintText from PCS_INFO where User_Level='Admin'";
                da = new SqlDataAdapter(query3, mcon);
                ds = new DataSet();
                da.Fill(ds, "PCS_INFO");
                if (ds.Tables["PCS_INFO"].Rows.Count > 0)
                {
                    if (string.IsNullOrEmpty(ds.Tables["PCS_INFO"].Rows[0]["CPrintText"].ToString()))
                    {
                        sno = "";
                    }
                    else
                    {
                        sno = ds.Tables["PCS_INFO"].Rows[0]["CPrintText"].ToString();
                    }
                }
                else
                {
                    sno = "Developed by Contoso Systems-0000000000";
                }

                // Sale info is keyed by getposcode, so this must come after the POS selection
                // above. With no row, sbs, bprint and extdetail keep their earlier values.
                const string query4 = @"select SBS,Bill_Printing,ED from APOS_SaleInfo where POS_Code=@POS_Code and Firm=@Firm";
                da = new SqlDataAdapter(query4, con);
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_SaleInfo");
                if (ds.Tables["APOS_SaleInfo"].Rows.Count > 0)
                {
                    sbs = ds.Tables["APOS_SaleInfo"].Rows[0]["SBS"].ToString();
                    bprint = ds.Tables["APOS_SaleInfo"].Rows[0]["Bill_Printing"].ToString();
                    extdetail = ds.Tables["APOS_SaleInfo"].Rows[0]["ED"].ToString();
                }

                // CALLDEFAULTMSGTYPE takes @DefMsg = "1" and returns the default message type
                // through a 50-character output parameter.
                cmd = new SqlCommand("CALLDEFAULTMSGTYPE", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DefMsg", "1");
                cmd.Parameters.Add("@DEFMSGTYPE", SqlDbType.VarChar, 50);
                cmd.Parameters["@DEFMSGTYPE"].Direction = ParameterDirection.Output;

                con.Open();
                cmd.ExecuteNonQuery();
                con.Close();

                defmsgtype = cmd.Parameters["@DEFMSGTYPE"].Value.ToString();

                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "Allow Credit Limit");
                da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_Attributes");
                if (ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    acl = ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    acl = "False";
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
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "Active Add");
                da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_Attributes");
                if (ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    activeadd = ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    activeadd = "False";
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
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "Allow Repeat Timer");
                da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_Attributes");
                if (ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    art = ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    art = "False";
                }

                // ams is checked right after this block to decide whether the auto-sale timer
                // runs.
                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "Allow Auto Sale");
                da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_Attributes");
                if (ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    ams = ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    ams = "False";
                }

                // Auto sale starts timer1 with its existing Interval; only timer2 has its interval
                // set in this method. The Tick handler is attached here, so each run of this
                // method adds it once more.
                if (ams == "True")
                {
                    timer1.Tick += new EventHandler(timer1_Tick);
                    timer1.Start();
                }

                // Both title combos are bound to the same APOS_Title table through ValueMember and
                // start with no selection.
                const string query5 = @"select Title from APOS_Title";
                da = new SqlDataAdapter(query5, con);
                ds = new DataSet();
                da.Fill(ds, "APOS_Title");
                if (ds.Tables["APOS_Title"].Rows.Count > 0)
                {
                    cmbTitle.DataSource = ds.Tables["APOS_Title"];
                    cmbTitle.ValueMember = "Title";
                    cmbTitle.SelectedIndex = -1;
                    cmbConsTitle.DataSource = ds.Tables["APOS_Title"];
                    cmbConsTitle.ValueMember = "Title";
                    cmbConsTitle.SelectedIndex = -1;

                }

                // If a default title exists, it is then written as text into both combos.
                const string query6 = @"select Default_Title from APOS_DefaultTitle";
                da = new SqlDataAdapter(query6, con);
                ds = new DataSet();
                da.Fill(ds, "APOS_DefaultTitle");
                if (ds.Tables["APOS_DefaultTitle"].Rows.Count > 0)
                {
                    cmbTitle.Text = ds.Tables["APOS_DefaultTitle"].Rows[0]["Default_Title"].ToString();
                    cmbConsTitle.Text = ds.Tables["APOS_DefaultTitle"].Rows[0]["Default_Title"].ToString();
                }

                // This block replaces the earlier visibility of chkMSMode. The box is shown and
                // unchecked only for an exact "True", and hidden for any other value or when no
                // row exists.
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

                // tfsale and bsbtime have no else branch, so with no row they keep their earlier
                // values. Enable Tax Free Sale is read again below into dsTAXFREE and taxenbl,
                // which does fall back to "False".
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
                    tfsale = ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }

                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "Bill Settlement at Billing Time");
                da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_Attributes");
                if (ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    bsbtime = ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }

                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "Enable Tax Free Sale");
                da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                // dsTAXFREE is its own field rather than the shared ds, so its table stays
                // available after ds is replaced by later queries.
                dsTAXFREE = new DataSet();
                da.Fill(dsTAXFREE, "APOS_Attributes");
                if (dsTAXFREE.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    taxenbl = dsTAXFREE.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    taxenbl = "False";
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
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "PH Mandatory");
                da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_Attributes");
                if (ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    phnoman = ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    phnoman= "False";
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

                // txtSP is editable only when SP Mandatory is exactly "True".
                if (spman=="True")
                {
                    txtSP.Enabled = true;
                }
                else
                {
                    txtSP.Enabled = false;
                }


                // scmc defaults to "Mobile" when no default-reference row exists.
                const string query7 = @"select SerCustMobCard from APOS_DefaultReference";
                da = new SqlDataAdapter(query7, con);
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


                // assignloc is the firm's location flagged Default_Set = 'True'. It is the
                // fallback for defloc below, and it keeps its earlier value when no such row
                // exists.
                const string query8 = @"select Location from APOS_DefaultLocation where Default_Set='True' and Firm=@Firm";
                da = new SqlDataAdapter(query8, con);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_DefaultLocation");
                if (ds.Tables["APOS_DefaultLocation"].Rows.Count > 0)
                {
                    assignloc = ds.Tables["APOS_DefaultLocation"].Rows[0]["Location"].ToString();
                }

                // Both branches run the same location query and differ only in the POS code:
                // getposcode when Def Loc POS is "True", otherwise the trimmed cmbPOS text. When
                // no location is assigned, defloc falls back to assignloc.
                if (dlcpos == "True")
                {
                    const string query9 = @"select Location from APOS_LocationAssign where POS_Code=@POS_Code and Firm=@Firm";
                    da = new SqlDataAdapter(query9, con);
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
                    const string query9 = @"select Location from APOS_LocationAssign where POS_Code=@POS_Code and Firm=@Firm";
                    da = new SqlDataAdapter(query9, con);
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


                const string query12 = @"select RoundOffTax,RoundOffValue,Tax_Type,Value_Type from APOS_RoundOff";
                da = new SqlDataAdapter(query12, con);
                ds = new DataSet();
                da.Fill(ds, "APOS_RoundOff");
                if (ds.Tables["APOS_RoundOff"].Rows.Count > 0)
                {
                    roundtax = Convert.ToDouble(ds.Tables["APOS_RoundOff"].Rows[0]["RoundOffTax"].ToString());
                    roundvalue = Convert.ToDouble(ds.Tables["APOS_RoundOff"].Rows[0]["RoundOffValue"].ToString());
                    taxtype = ds.Tables["APOS_RoundOff"].Rows[0]["Tax_Type"].ToString();
                    valuetype = ds.Tables["APOS_RoundOff"].Rows[0]["Value_Type"].ToString();
                }

                // reorder decides whether the low-stock check at the end of this method runs.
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

                // Applies tax-structure changes scheduled for the bill date. date is parsed by
                // Convert.ToDateTime under the current culture, so the caption's day and month
                // order must match it, or a FormatException ends the load.
                const string query13 = @"select Group_Code,POS_Code,Old_TaxStruc,New_TaxStruc,Status,Effect_Date from APOS_ChangeTaxStructure where Effect_Date=@Effect_Date";
                da = new SqlDataAdapter(query13, con);
                da.SelectCommand.Parameters.AddWithValue("@Effect_Date", Convert.ToDateTime(date));
                dt = new DataTable();
                da.Fill(dt);

                // The foreach evaluates dt.AsEnumerable() once, so assigning a new table to dt
                // inside the loop does not change which change rows are visited.
                foreach (var item in dt.AsEnumerable())
                {
                    // A new structure of "NT" marks items "N-NonTaxable"; every other code marks
                    // them "T-Taxable".
                    if (item["New_TaxStruc"].ToString().Equals("NT"))
                    {
                        TaxType = "N-NonTaxable";
                    }
                    else
                    {
                        TaxType = "T-Taxable";
                    }

                    // Finds the items of this group and POS that still carry the old tax
                    // structure.
                    const string query = @"select Item_Code from APOS_Item_Master where Item_Group=@Item_Group and Tax=@Tax and POS_Code=@POS_Code and Firm=@Firm";
                    da = new SqlDataAdapter(query, con);
                    da.SelectCommand.Parameters.AddWithValue("@Item_Group", item["Group_Code"].ToString());
                    da.SelectCommand.Parameters.AddWithValue("@Tax", item["Old_TaxStruc"].ToString());
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", item["POS_Code"].ToString());
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new DataTable();
                    da.Fill(dt);

                    foreach (var item1 in dt.AsEnumerable())
                    {
                        // Each item is updated with its own open, execute and close, so updates
                        // already made stay in place if a later one throws.
                        const string query1 = @"update APOS_Item_Master set Tax=@Tax, Tax_Type=@Tax_Type where Item_Code=@Item_Code and POS_Code=@POS_Code and Firm=@Firm";
                        cmd = new SqlCommand(query1, con);
                        cmd.Parameters.AddWithValue("@Tax", item["New_TaxStruc"].ToString());
                        cmd.Parameters.AddWithValue("@Tax_Type", TaxType);
                        cmd.Parameters.AddWithValue("@Item_Code", item1["Item_Code"].ToString());
                        cmd.Parameters.AddWithValue("@POS_Code", item["POS_Code"].ToString());
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();
                    }

                    // The delete matches on date alone, so the first pass removes every change row
                    // for that date. Later rows are still applied, because they come from the
                    // table already held in memory.
                    const string query14 = @"delete from APOS_ChangeTaxStructure where Effect_Date=@Effect_Date";
                    cmd = new SqlCommand(query14, con);
                    cmd.Parameters.AddWithValue("@Effect_Date", Convert.ToDateTime(item["Effect_Date"].ToString()));
                    con.Open();
                    cmd.ExecuteNonQuery();
                    con.Close();
                }

                // cqoh and activesalesbom are stored for the billing code; neither is used later
                // in this method.
                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "Do Not Allow Negative Entity on Hand");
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

                // These helpers run in this order, after all settings and defloc are known.
                // ITEMBIND runs only when BPRODUCTKEYUP is exactly "N".
                BINDINVOICETYPE();
                ITEMCONN();
                if (productkeyup.Equals("N"))
                {
                    ITEMBIND();
                }
                ITEMLID();
                DISCCHECK();
                PDSELECT();

                // cdactivate and posscreendisplay are not assigned in this method, so they must be
                // non-null here or Equals throws. Both must be exactly "True" for EXTENDEDDISPLAY
                // to run.
                if (cdactivate.Equals("True") && posscreendisplay.Equals("True"))
                {
                    EXTENDEDDISPLAY();
                }

                // GS = "N" hides grid columns 1, 4 and 6. Column 4 may already be hidden by
                // RATEDG.
                if (gshow == "N")
                {
                    dgvBILL.Columns[1].Visible = false;
                    dgvBILL.Columns[4].Visible = false;
                    dgvBILL.Columns[6].Visible = false;
                }

                // bcprice and amrpprice are stored for the billing code and default to "False"
                // when their attribute has no row.
                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "Do not Allow Sales Below Cost Price");
                da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_Attributes");
                if (ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    bcprice = ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    bcprice = "False";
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

                // Pop-up grids are placed relative to panel4. The product list sits at panel4's
                // left edge, the second list 572 pixels to the right of that edge, and the
                // employee list 52 pixels down at panel4.Width minus its own 400 width; a panel
                // 1000 wide puts it at x = 600.
                dgvProductList.Size = new Size(787, 293);
                dgvProductList.Location = new Point(panel4.Location.X, 0);

                dgvILEmployeeList.Size = new Size(464, 196);
                dgvILEmployeeList.Location = new Point(panel4.Location.X + 572, 0);

                dgvEmployeeList.Size = new Size(400, 208);
                dgvEmployeeList.Location = new Point(panel4.Width - dgvEmployeeList.Width, 52);

                // The customer series and default customer are loaded after the POS, location and
                // all settings are set.
                GETCONSCUSTSERIES();

                GETDEFAULTCUST();

                // Puts keyboard focus in txtCode when the form appears.
                this.ActiveControl = txtCode;

                // The reorder query only tests whether any item at defloc has a reorder level
                // above its quantity. If one does, timer2 is attached to timer2_Tick and ticks
                // every 3000 ms, which is 3 seconds.
                if (reorder=="True")
                {
                    string query16 = "select Item_Code,Item_Description from APOS_PurchaseMaster where Location=@Location and Firm=@Firm and ReOrder_Level>FQOH";
                    da = new SqlDataAdapter(query16, con);
                    da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new DataTable();
                    da.Fill(dt);
                    if (dt.Rows.Count > 0)
                    {
                        timer2.Interval = 3000;
                        timer2.Tick += new EventHandler(timer2_Tick);
                        timer2.Start();
                    }
                }

            }
            catch (SqlException ex)
            {
                // SqlException is caught before the general Exception because it derives from it,
                // and C# requires the more specific handler to come first. Both handlers show the
                // message with a fixed caption code.
                MessageBox.Show(ex.Message, "Error 2853", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error 2857", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Closes con whatever happened, so an exception between an Open and its Close
                // above does not leave the connection open. Calling Close on an already closed
                // SqlConnection does nothing.
                con.Close();
            }
        }
    }
}
