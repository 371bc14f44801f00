/*
 * Sets up a transfer receipt form. On load it parses the firm, session and date out of the parent
 * window's title and opens a connection for that firm and session. It then reads report-path and
 * INI settings, per-machine attribute flags, tax-structure and location lists, rounding settings
 * and configuration values, and finally asks the database for a reference number. The shared
 * fields con, cmd, da and ds are reused by every method, so each query replaces the previous
 * adapter and data set. GETTRSERIES and GETTRCURRSERIES both write txtRefNo from a stored
 * procedure output keyed on cmbLocation's text, and GetVAT turns the code held in tax into the
 * factor fields vat, vat1 and vat2.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Windows.Forms;
using System.Data.Common;
using ClosedXML.Excel;
using Forms = System.Windows.Forms;
using ExcelDataReader;
using System.Net.Http;
using System.IO.Ports;
using System.Net.Http.Headers;
using Task = System.Threading.Tasks.Task;
using System.Text.RegularExpressions;
using POS.Class;

namespace POS
{
    public partial class Transfer_Receipt : Form
    {
        /// <summary>
        /// Every value here comes from the MDI parent's title text, so the form must be opened as a
        /// child of a Login window; otherwise the cast or the title read throws, and the general
        /// catch reports it.
        /// </summary>
        private void Transfer_Receipt_Load(object sender, EventArgs e)
        {
            try
            {
                Login Mymain = (Login)this.MdiParent;
                string ss = this.MdiParent.Text;
                // Scanning starts one character after the first "--"; if "--" is absent, IndexOf
                // returns -1 and the whole title is scanned. For example "...--7-8..." becomes
                // "-7-8...", whose first number-dash-number match "7-8" becomes the session.
                string Revision = ss.Substring(ss.IndexOf("--") + 1);
                Regex exp = new Regex(@"(\d+)[-](\d+)");
                Match res = exp.Match(Revision);
                session = res.Value;
                // The lazy group captures the shortest text between "->" and the next "-@-", so
                // "-> Alpha -@-" yields " Alpha ", trimmed to "Alpha"; with no match firm becomes
                // an empty string.
                string pattern = @"->(.*?)-@-";
                Match m = Regex.Match(ss, pattern);
                firm = m.Groups[1].Value.Trim();
                dlac.CreateConnection(firm, session);
                con = new System.Data.SqlClient.SqlConnection(dlac.SqlCon.ConnectionString);
                // The first three slash-separated digit groups in the title become the receipt
                // date shown on the form; if there are none, date is empty.
                Regex exp1 = new Regex(@"(\d+)[/](\d+)[/](\d+)");
                Match res1 = exp1.Match(ss);
                date = res1.Value;
                dateReceipt.Text = date;
                mname = Environment.MachineName;
                label49.Text = "0";
                label66.Text = "0.00";
                label82.Text = "0.00";

                string strrpt = "select ReportPath from APOS_ReportPath";
                da = new SqlDataAdapter(strrpt, mcon);
                dsRPTPATH = new DataSet();
                da.Fill(dsRPTPATH, "APOS_ReportPath");
                if (dsRPTPATH.Tables["APOS_ReportPath"].Rows.Count > 0)
                {
                    // Only the first row counts, and a blank ReportPath falls back to the fixed
                    // folder, as an empty table does. The path is joined to a file name without
                    // adding a separator, so it must end with a backslash.
                    reportpath = String.IsNullOrEmpty(dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString()) ? @"C:\NORVENO\" : dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString();
                }
                else
                {
                    reportpath = @"C:\NORVENO\";
                }

                POS.Class.IniFile iniPath = new POS.Class.IniFile(reportpath + "SETTING.ini");
                diri = iniPath.IniReadValue("SP", "DIRI");
                tibpath = iniPath.IniReadValue("SP", "TIBPATH");
                // Only the exact value "Y" reveals the transfer-issue import controls; any other
                // value, including a missing key, leaves them as designed.
                if (tibpath == "Y")
                {
                    label32.Visible = true;
                    label34.Visible = true;
                    label35.Visible = true;
                    txtTILOCATION.Visible = true;
                    txtTINO.Visible = true;
                    dateTI.Visible = true;
                    btnBROWSE.Visible = true;
                    btnIMPTRANISSUE.Visible = true;
                }
                // ATTRIBUTESRECORD is called once per attribute name for this machine and firm.
                // The first row's Active column is kept as text, and no row means "False"; the
                // same pattern repeats below for Same MRP and Enable Tax Free Sale.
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

                // Users at level "L" cannot change the transaction location, which also fixes the
                // location GETTRSERIES sends.
                if (userlevel == "L")
                {
                    cmbLocation.Enabled = false;
                }

                pictureBox1.Enabled = false;

                
                string stax = "select Tax_Structure_Code from APOS_Tax_Structure where Status='A-Active' order by Tax_Structure_Code";
                da = new SqlDataAdapter(stax, con);
                ds = new DataSet();
                da.Fill(ds, "APOS_Tax_Structure");
                if (ds.Tables["APOS_Tax_Structure"].Rows.Count > 0)
                {
                    cmbTSCode.DataSource = ds.Tables["APOS_Tax_Structure"];
                    cmbTSCode.DisplayMember = "Tax_Structure_Code";
                    // SelectedIndex -1 leaves no tax structure chosen after binding.
                    cmbTSCode.SelectedIndex = -1;
                }


                string strcmbBoxLocation = "select Location from APOS_DefaultLocation where Default_Set='True' and Firm=@Firm";
                da = new SqlDataAdapter(strcmbBoxLocation, con);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_DefaultLocation");
                // The location combo is filled only when at least one location is flagged as
                // default for the firm; otherwise it stays empty and GETTRSERIES sends an empty
                // location.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    string strcmbbox1 = "select Location from APOS_DefaultLocation where Default_Set='False' and Firm=@Firm";
                    da = new SqlDataAdapter(strcmbbox1, con);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    DataSet ds1 = new DataSet();


                    con.Open();
                    da.Fill(ds1, "APOS_DefaultLocation");
                    con.Close();
                    // Without a primary key, Merge appends the non-default rows after the default
                    // ones, so index 0 selected below is the first default location.
                    ds.Tables[0].Merge(ds1.Tables[0]);
                    // "All Location" is the display column; the loop below copies Location into it
                    // for every row.
                    ds.Tables[0].Columns.Add("All Location", typeof(System.String));
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        row["All Location"] = row["Location"].ToString();
                    }
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        if (row["All Location"].ToString() == "")
                        {
                            row["All Location"] = row["Location"].ToString();
                        }
                    }

                    cmbLocation.DataSource = ds.Tables[0];
                    cmbLocation.DisplayMember = "All Location";
                    cmbLocation.SelectedIndex = 0;
                }

                string tloc = "select Location from APOS_DefaultLocation where Firm=@Firm order by Location";
                da = new SqlDataAdapter(tloc, con);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_SLocation");
                // The transfer-location list holds every location of the firm in sorted order,
                // with none selected so the user must pick one.
                if (ds.Tables["APOS_SLocation"].Rows.Count > 0)
                {
                    cmbTLocation.DataSource = ds.Tables["APOS_SLocation"];
                    cmbTLocation.DisplayMember = "Location";
                    cmbTLocation.SelectedIndex = -1;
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


                string r = "select RoundOffTax,RoundOffValue,Tax_Type,Value_Type from APOS_RoundOff";
                da = new SqlDataAdapter(r, con);
                ds = new DataSet();
                da.Fill(ds, "APOS_RoundOff");
                if (ds.Tables["APOS_RoundOff"].Rows.Count > 0)
                {
                    roundtax = Convert.ToDouble(ds.Tables["APOS_RoundOff"].Rows[0]["RoundOffTax"].ToString());
                    roundvalue = Convert.ToDouble(ds.Tables["APOS_RoundOff"].Rows[0]["RoundOffValue"].ToString());
                    taxtype = ds.Tables["APOS_RoundOff"].Rows[0]["Tax_Type"].ToString();
                    valuetype = ds.Tables["APOS_RoundOff"].Rows[0]["Value_Type"].ToString();
                }

                // SP_DBCONFIGCHECK returns three values through VarChar(120) output parameters,
                // which are read only after ExecuteNonQuery because outputs are filled when the
                // command completes.
                cmd = new SqlCommand("SP_DBCONFIGCHECK", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Action", "Receipt");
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
                // Each output is passed through EDLicense.Decrypt; a database null turns into an
                // empty string through ToString before that call.
                tn = EDLicense.Decrypt(@"" + cmd.Parameters["@TN"].Value.ToString() + "");
                plantype = EDLicense.Decrypt(@"" + cmd.Parameters["@PLANTYPE"].Value.ToString() + "");
                df = EDLicense.Decrypt(@"" + cmd.Parameters["@DF"].Value.ToString() + "");

                // This runs last because it reads cmbLocation.Text, which is set only after the
                // location combo is bound above.
                GETTRSERIES();

                this.ActiveControl = cmbTLocation;
                // The return still runs the finally block, so the connection is closed on success
                // as well as after either catch.
                return;
            }
            catch (SqlException Ex)
            {
                // Database errors get their own caption, distinct from other failures such as a
                // bad cast or number conversion.
                MessageBox.Show(Ex.Message, "Error 1380", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message, "Error 1384", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Closing an already closed SqlConnection has no effect, so this is fine when an
                // earlier step closed it.
                con.Close();
            }
        }

        /// <summary>
        /// Calls GETTRSERIES for this transaction type, location, session and firm and shows the
        /// result in txtRefNo. On error a plain message box appears and txtRefNo is left unchanged.
        /// </summary>
        private void GETTRSERIES()
        {
            try
            {
                cmd = new SqlCommand("GETTRSERIES", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Transaction_Description", "Transfer Receipt");
                cmd.Parameters.AddWithValue("@Transaction_Location", cmbLocation.Text.Trim());
                cmd.Parameters.AddWithValue("@Session", session);
                cmd.Parameters.AddWithValue("@Firm", firm);
                // The output holds up to 30 characters; a database null makes txtRefNo empty,
                // because DBNull.ToString returns "".
                cmd.Parameters.Add("@CurrSeries", SqlDbType.VarChar, 30);
                cmd.Parameters["@CurrSeries"].Direction = ParameterDirection.Output;
                con.Open();
                cmd.ExecuteNonQuery();
                con.Close();
                txtRefNo.Text = cmd.Parameters["@CurrSeries"].Value.ToString();
                return;
            }
            catch (SqlException Ex)
            {
                MessageBox.Show(Ex.Message.ToString());
                return;
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message.ToString());
                return;
            }
            finally
            {
                con.Close();
            }
        }

        private void GETTRCURRSERIES()
        {
            try
            {
                cmd = new SqlCommand("GETTRCURRSERIES", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Transaction_Description", "Transfer Receipt");
                cmd.Parameters.AddWithValue("@Transaction_Location", cmbLocation.Text.Trim());
                cmd.Parameters.AddWithValue("@Session", session);
                cmd.Parameters.AddWithValue("@Firm", firm);
                cmd.Parameters.Add("@CurrNo", SqlDbType.VarChar, 30);
                cmd.Parameters["@CurrNo"].Direction = ParameterDirection.Output;
                con.Open();
                cmd.ExecuteNonQuery();
                con.Close();
                txtRefNo.Text = cmd.Parameters["@CurrNo"].Value.ToString();
                return;
            }
            catch (SqlException Ex)
            {
                MessageBox.Show(Ex.Message.ToString());
                return;
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message.ToString());
                return;
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// For message 0x0112, the low four bits of WParam are masked off, and a result of 0xF060
        /// is dropped by returning before base.WndProc, so the form never acts on it. Every other
        /// message reaches the base handler unchanged.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case 0x0112:
                    if ((m.WParam.ToInt32() & 0xFFF0) == 0xF060)
                    {
                        return;
                    }
                    break;
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Opens ListofUser non-modally. The delegate taken from f2.TXTSSNData is invoked with the
        /// help caption, the location combo, firm and session before Show, so that data is in place
        /// when the window appears.
        /// </summary>
        private void pictureBox4_Click(object sender, EventArgs e)
        {
            // Hides any tooltip on txtICode so it does not stay over the new window.
            tooltip.Hide(txtICode);
            str = "Help for Transfer Receipt";
            ListofUser f2 = new ListofUser(this);
            delPassData PassMydataDel;
            PassMydataDel = (delPassData)f2.TXTSSNData;
            PassMydataDel(str, cmbLocation, firm, session);
            f2.Owner = this;
            f2.Show();
        }


        /// <summary>
        /// Reads the structure code from tax, with null treated as empty. No matching row gives all
        /// zeros and "N-NonTaxable"; "On Tax" with a linked serial gives vat = vat1 + vat2; any
        /// other TaxOn gives vat from the structure's own Factor, with vat1 and vat2 set to zero.
        /// </summary>
        private void GetVAT()
        {
            try
            {
                string stxn = "select TaxOn from APOS_Tax_Structure where Tax_Structure_Code=@Tax";
                da = new SqlDataAdapter(stxn, con);
                // Fill opens and closes a closed connection by itself, so no explicit Open is
                // needed for these queries.
                da.SelectCommand.Parameters.AddWithValue("@Tax", tax ?? "");
                dsTXN = new DataSet();
                da.Fill(dsTXN, "APOS_Tax_Structure");
                if (dsTXN.Tables["APOS_Tax_Structure"].Rows.Count > 0)
                {
                    taxon = dsTXN.Tables["APOS_Tax_Structure"].Rows[0]["TaxOn"].ToString();

                    if (taxon == "On Tax")
                    {
                        string strtsn = "select Tax_Serial_No from APOS_Tax_Structure where Tax_Structure_Code=@Tax";
                        da = new SqlDataAdapter(strtsn, con);
                        da.SelectCommand.Parameters.AddWithValue("@Tax", tax ?? "");
                        dsTSN = new DataSet();
                        da.Fill(dsTSN, "APOS_Tax_Structure");
                        // Rows[0] exists because the same Tax_Structure_Code already matched a row
                        // in the first query. A serial of "0" or empty means no linked structure,
                        // and all factors become zero.
                        tsn = dsTSN.Tables["APOS_Tax_Structure"].Rows[0]["Tax_Serial_No"].ToString();
                        if (tsn != "0" && !string.IsNullOrEmpty(tsn))
                        {
                            // The serial refers to another structure's S_No. Its fields go into
                            // the unsuffixed stax, cumtype and Structaxtype, while the structure's
                            // own fields go into the fields ending in 1 below.
                            string strtsn1 = "select Status,Factor,STax,TaxOn,Cummulative_Type,Tax_Type from APOS_Tax_Structure where S_No=@Tsn";
                            da = new SqlDataAdapter(strtsn1, con);
                            da.SelectCommand.Parameters.AddWithValue("@Tsn", tsn);
                            dsETAX = new DataSet();
                            da.Fill(dsETAX, "APOS_Tax_Structure");
                            if (dsETAX.Tables["APOS_Tax_Structure"].Rows.Count > 0)
                            {
                                taxon1 = dsETAX.Tables["APOS_Tax_Structure"].Rows[0]["TaxOn"].ToString();
                                stax = dsETAX.Tables["APOS_Tax_Structure"].Rows[0]["STax"].ToString();
                                cumtype = dsETAX.Tables["APOS_Tax_Structure"].Rows[0]["Cummulative_Type"].ToString();
                                Structaxtype = dsETAX.Tables["APOS_Tax_Structure"].Rows[0]["Tax_Type"].ToString();
                                string Factor1 = dsETAX.Tables["APOS_Tax_Structure"].Rows[0]["Factor"].ToString();
                                // With tax-free sale enabled the factor is forced to zero. Only
                                // the exact texts "True" and "False" are handled, so any other
                                // flag value leaves vat1 at its previous value; vat2 below follows
                                // the same rule.
                                if (taxenbl == "True")
                                {
                                    vat1 = 0;
                                }
                                if (taxenbl == "False")
                                {
                                    // An empty Factor counts as zero. A non-numeric one throws
                                    // FormatException and reaches the general catch, after earlier
                                    // fields have already been changed.
                                    if (string.IsNullOrEmpty(Factor1))
                                    {
                                        vat1 = 0;
                                    }
                                    else
                                    {
                                        vat1 = Convert.ToDouble(Factor1);
                                    }
                                }
                            }
                            else
                            {
                                // If the linked serial names no row, the linked part contributes
                                // zero and the item is marked non-taxable, but vat2 is still taken
                                // from the structure's own row below.
                                vat1 = 0;
                                Structaxtype = "N-NonTaxable";
                            }
                            string strfct1 = "select Factor,TaxOn,STax,Cummulative_Type,Tax_Type,Tax_Code,TaxOnDiscount from APOS_Tax_Structure where Tax_Structure_Code=@Tax";
                            da = new SqlDataAdapter(strfct1, con);
                            da.SelectCommand.Parameters.AddWithValue("@Tax", tax ?? "");
                            dsFACTOR1 = new DataSet();
                            da.Fill(dsFACTOR1, "APOS_Tax_Structure");
                            if (dsFACTOR1.Tables["APOS_Tax_Structure"].Rows.Count > 0)
                            {
                                taxon = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["TaxOn"].ToString();
                                stax1 = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["STax"].ToString();
                                cumtype1 = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["Cummulative_Type"].ToString();
                                Structaxtype1 = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["Tax_Type"].ToString();
                                taxod = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["TaxOnDiscount"].ToString();
                                string Factor9 = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["Factor"].ToString();
                                if (taxenbl == "True")
                                {
                                    vat2 = 0;
                                }
                                if (taxenbl == "False")
                                {
                                    if (string.IsNullOrEmpty(Factor9))
                                    {
                                        vat2 = 0;
                                    }
                                    else
                                    {
                                        vat2 = Convert.ToDouble(Factor9);
                                    }
                                }
                            }
                            // For example, a linked factor of 5 and an own factor of 12 give vat1
                            // 5, vat2 12 and vat 17.
                            vat = vat1 + vat2;
                        }
                        else
                        {
                            vat = 0;
                            vat1 = 0;
                            vat2 = 0;
                        }
                    }
                    else
                    {
                        // Structures not taxed "On Tax" carry a single factor in vat. vat1 and
                        // vat2 are zeroed so split values from an earlier call do not linger.
                        string strfct = "select Factor,TaxOn,STax,Cummulative_Type,Tax_Type from APOS_Tax_Structure where Tax_Structure_Code=@Tax";
                        da = new SqlDataAdapter(strfct, con);
                        da.SelectCommand.Parameters.AddWithValue("@Tax", tax ?? "");
                        dsFACTOR2 = new DataSet();
                        da.Fill(dsFACTOR2, "APOS_Tax_Structure");
                        if (dsFACTOR2.Tables["APOS_Tax_Structure"].Rows.Count > 0)
                        {
                            taxon = dsFACTOR2.Tables["APOS_Tax_Structure"].Rows[0]["TaxOn"].ToString();
                            stax = dsFACTOR2.Tables["APOS_Tax_Structure"].Rows[0]["STax"].ToString();
                            cumtype = dsFACTOR2.Tables["APOS_Tax_Structure"].Rows[0]["Cummulative_Type"].ToString();
                            Structaxtype = dsFACTOR2.Tables["APOS_Tax_Structure"].Rows[0]["Tax_Type"].ToString();
                            string fac = dsFACTOR2.Tables["APOS_Tax_Structure"].Rows[0]["Factor"].ToString();
                            // As above, a flag that is neither "True" nor "False" leaves vat, vat1
                            // and vat2 at their previous values.
                            if (taxenbl == "True")
                            {
                                vat = 0;
                                vat1 = 0;
                                vat2 = 0;
                            }
                            if (taxenbl == "False")
                            {
                                if (string.IsNullOrEmpty(fac))
                                {
                                    vat = 0;
                                    vat1 = 0;
                                    vat2 = 0;
                                }
                                else
                                {
                                    vat = Convert.ToDouble(fac);
                                    vat1 = 0;
                                    vat2 = 0;
                                }
                            }

                        }
                        else
                        {
                            vat = 0;
                            vat1 = 0;
                            vat2 = 0;
                            Structaxtype = "N-NonTaxable";
                        }
                    }
                }
                else
                {
                    // No row for the code, which includes an empty or null tax, resets all factors
                    // and marks the item non-taxable.
                    vat = 0;
                    vat1 = 0;
                    vat2 = 0;
                    Structaxtype = "N-NonTaxable";
                }
                return;
            }
            catch (SqlException Ex)
            {
                // On error the message is shown, and the fields keep whatever values were set
                // before the failure.
                MessageBox.Show(Ex.Message, "ERROR 1617", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message, "ERROR 1621", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                con.Close();
            }
        }
    }
}
