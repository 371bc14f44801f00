/*
 * Sets up the transfer issue form. On load it reads the firm, session and date out of the parent
 * window's title and builds the database connection from them. It then loads per-machine attribute
 * flags, report path settings, location lists, tax structure codes, round-off rules and a
 * configuration check into form fields. Loading ends by binding the tax code grid and tax data and
 * fetching the next reference number, which depends on the location bound earlier in the same
 * method. GetVAT later turns the structure code in the shared tax field into the vat, vat1 and
 * vat2 rates, using the taxenbl flag set at load. Nearly every step shares the con connection and
 * the cmd, da and ds fields, so each step overwrites what the one before left there.
 */
using POS.Class;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace POS
{
    public partial class TransferIssue : Form
    {
        #region FORM EVENTS
        /// <summary>
        /// Runs once when the form loads, and each step stores its result in a form field. Any SQL
        /// or other exception stops the rest of the setup and shows a message, and the finally
        /// block still closes the connection.
        /// </summary>
        private void Transfer_Issue_Load(object sender, EventArgs e)
        {
            try
            {
                // If the form has no MDI parent, the cast yields null and the next line throws. A
                // parent of another type makes the cast itself throw. Either way nothing below
                // runs.
                Login a = (Login)MdiParent;

                var b = MdiParent.Text;
                // IndexOf("--") finds the first dash of the pair, so +1 starts the substring at
                // the second dash. With no "--", IndexOf gives -1 and the whole title is searched.
                // The session is the first digits-dash-digits run from there, so a title ending
                // "--7-8" gives session "7-8". With no match, session is an empty string.
                String c = b.Substring(b.IndexOf("--") + 1);
                Regex usersession = new Regex(@"(\d+)[-](\d+)");
                Match mSession = usersession.Match(c);
                session = mSession.Value;

                // Firm is the lazy capture between "->" and the first following "-@-", trimmed.
                // For example, "x-> Main Store -@- y" gives "Main Store". If the markers are
                // absent, firm becomes an empty string.
                var pattern = "->(.*?)-@-";

                var match = Regex.Match(b, pattern);

                firm = match.Groups[1].Value.Trim();

                // This has to run before con is built, because con takes its connection string
                // from dlac.SqlCon after CreateConnection has set it up for this firm and session.
                dlac.CreateConnection(firm, session);
                con = new SqlConnection(dlac.SqlCon.ConnectionString);

                // The first digits/digits/digits run anywhere in the title becomes the issue date,
                // kept as the text it was found as.
                Regex dtpattern = new Regex(@"(\d+)[/](\d+)[/](\d+)");
                Match mdate = dtpattern.Match(b);
                date = mdate.Value;

                dateIssue.Text = date;

                mname = Environment.MachineName;

                label49.Text = "0";
                label66.Text = "0.00";
                label82.Text = "0.00";

                // Each ATTRIBUTESRECORD call in this method passes an attribute name, this
                // machine's name and the firm, then reads the Active column of the first returned
                // row as a string. When no row comes back the flag is stored as "False", so later
                // checks compare against the strings "True" and "False".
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

                // A user level of "L" locks the source location to the one selected when the list
                // is bound below.
                if (userlevel == "L")
                {
                    cmbLocation.Enabled = false;
                }

                pictureBox1.Enabled = false;

                // This query runs on mcon rather than con, so the report path comes from whatever
                // database mcon points at. A missing row or blank ReportPath falls back to a fixed
                // folder on drive C. The value is used as a prefix, so it must end with a
                // backslash.
                var readpath = "select ReportPath from APOS_ReportPath";
                da = new SqlDataAdapter(readpath, mcon);
                dsRPTPATH = new DataSet();
                da.Fill(dsRPTPATH, "APOS_ReportPath");
                if (dsRPTPATH.Tables["APOS_ReportPath"].Rows.Count > 0)
                {
                    reportpath = (string.IsNullOrEmpty(dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString()))
                        ? @"C:\NORVENO\" : dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString();
                }
                else
                {
                    reportpath = @"C:\NORVENO\";
                }

                // Reads three values from the SP section of SETTING.ini inside the report path
                // folder. They are stored in fields and not used further in this method.
                IniFile myIni = new IniFile(reportpath + "SETTING.ini");
                expissueloc = myIni.IniReadValue("SP", "EXPISSUELOC");
                asbsati = myIni.IniReadValue("SP", "ASBSATI");
                diri = myIni.IniReadValue("SP", "DIRI");

                // Source locations are listed with the default first. The Default_Set='True' rows
                // load first and the non-default rows are merged after them, so SelectedIndex 0
                // picks the default. If no default row exists, cmbLocation stays unbound and
                // GETTISERIES below sends whatever text it holds.
                var _selectloc = "select Location from APOS_DefaultLocation where Default_Set='True' and Firm=@Firm";
                da = new SqlDataAdapter(_selectloc, con);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_DefaultLocation");
                if (ds.Tables[0].Rows.Count > 0)
                {
                    var selectloc = "select Location from APOS_DefaultLocation where Default_Set='False' and Firm=@Firm";
                    da = new SqlDataAdapter(selectloc, con);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    DataSet ds1 = new DataSet();
                    // con is opened around this fill only. SqlDataAdapter.Fill opens and closes a
                    // closed connection by itself, which the other fills in this method rely on.
                    con.Open();
                    da.Fill(ds1, "APOS_DefaultLocation");
                    con.Close();
                    ds.Tables[0].Merge(ds1.Tables[0]);

                    // The added "All Location" column is what the combo displays, and each row
                    // copies its Location into it. The second loop only touches rows that are
                    // still blank after the first.
                    ds.Tables[0].Columns.Add("All Location", typeof(string));
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        dr["All Location"] = dr["Location"].ToString();
                    }
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        if (dr["All Location"].ToString() == "")
                        {
                            dr["All Location"] = dr["Location"].ToString();
                        }
                    }

                    cmbLocation.DataSource = ds.Tables[0];
                    cmbLocation.DisplayMember = "All Location";
                    cmbLocation.SelectedIndex = 0;
                }

                // Target locations list every location of the firm in name order, including the
                // source. None is selected at first, so the user must pick one.
                var _selecttloc = "select Location from APOS_DefaultLocation where Firm=@Firm order by Location";
                da = new SqlDataAdapter(_selecttloc, con);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_DefaultLocation");
                if (ds.Tables["APOS_DefaultLocation"].Rows.Count > 0)
                {
                    cmbTLocation.DataSource = ds.Tables["APOS_DefaultLocation"];
                    cmbTLocation.DisplayMember = "Location";
                    cmbTLocation.SelectedIndex = -1;
                }

                // Only structures with Status 'A-Active' are offered, and none is selected at
                // first.
                var selecttsc = "select Tax_Structure_Code from APOS_Tax_Structure where Status='A-Active' order by Tax_Structure_Code";
                da = new SqlDataAdapter(selecttsc, con);
                ds = new DataSet();
                da.Fill(ds, "APOS_Tax_Structure");
                if (ds.Tables["APOS_Tax_Structure"].Rows.Count > 0)
                {
                    cmbTSCode.DataSource = ds.Tables["APOS_Tax_Structure"];
                    cmbTSCode.DisplayMember = "Tax_Structure_Code";
                    cmbTSCode.SelectedIndex = -1;
                }

                var ddl = "select RoundOffTax,RoundOffValue,Tax_Type,Value_Type from APOS_RoundOff";
                da = new SqlDataAdapter(ddl, con);
                ds = new DataSet();
                da.Fill(ds, "APOS_RoundOff");
                if (ds.Tables["APOS_RoundOff"].Rows.Count > 0)
                {
                    roundtax = Convert.ToDouble(ds.Tables["APOS_RoundOff"].Rows[0]["RoundOffTax"].ToString());
                    roundvalue = Convert.ToDouble(ds.Tables["APOS_RoundOff"].Rows[0]["RoundOffValue"].ToString());
                    taxtype = ds.Tables["APOS_RoundOff"].Rows[0]["Tax_Type"].ToString();
                    valuetype = ds.Tables["APOS_RoundOff"].Rows[0]["Value_Type"].ToString();
                }

                // Same lookup pattern as above, this time for the "Same MRP" flag, which is stored
                // in samemrp.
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

                // The "Do not allow Negative TI QOH" flag goes into ntiqoh, with "False" when no
                // row exists.
                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "Do not allow Negative TI QOH");
                da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_Attributes");
                if (ds.Tables["APOS_Attributes"].Rows.Count > 0)
                {
                    ntiqoh = ds.Tables["APOS_Attributes"].Rows[0]["Active"].ToString();
                }
                else
                {
                    ntiqoh = "False";
                }

                // The "Enable Tax Free Sale" flag becomes taxenbl, which GetVAT reads. When it is
                // "True", every rate there comes out as zero.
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

                // SP_DBCONFIGCHECK returns three varchar(120) output values for the "Issue"
                // action. Each is passed through EDLicense.Decrypt and kept in tn, plantype and
                // df. A DBNull output becomes an empty string through ToString before decryption.
                cmd = new SqlCommand("SP_DBCONFIGCHECK", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Action", "Issue");
                cmd.Parameters.AddWithValue("@Session", session);
                cmd.Parameters.AddWithValue("@Firm", firm);
                cmd.Parameters.Add("@TN", SqlDbType.VarChar, 120);
                cmd.Parameters.Add("@PLANTYPE", SqlDbType.VarChar, 120);
                cmd.Parameters.Add("@DF", SqlDbType.VarChar, 120);
                cmd.Parameters["@TN"].Direction = ParameterDirection.Output;
                cmd.Parameters["@PLANTYPE"].Direction = ParameterDirection.Output;
                cmd.Parameters["@DF"].Direction = ParameterDirection.Output;
                // The explicit Open is needed here because ExecuteNonQuery, unlike Fill, does not
                // open the connection itself.
                con.Open();
                cmd.ExecuteNonQuery();
                con.Close();
                tn = EDLicense.Decrypt(cmd.Parameters["@TN"].Value.ToString());
                plantype = EDLicense.Decrypt(cmd.Parameters["@PLANTYPE"].Value.ToString());
                df = EDLicense.Decrypt(cmd.Parameters["@DF"].Value.ToString());

                // Order matters here. GETTISERIES reads cmbLocation.Text, so it must run after the
                // location combo has been bound and its default selected.
                cmbSTType.Text = "INTRA";
                DGVTAXCODEBIND();
                TAXBIND();
                GETTISERIES();

                this.ActiveControl = cmbLocation;
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "Error 977", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error 981", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Closing an SqlConnection that is already closed does nothing, so this is
                // harmless after steps that closed it themselves.
                con.Close();
            }
        }

        private void GETTISERIES()
        {
            try
            {
                cmd = new SqlCommand("GETTISERIES", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Transaction_Description", "Transfer Issue");
                cmd.Parameters.AddWithValue("@Transaction_Location", cmbLocation.Text.Trim());
                cmd.Parameters.AddWithValue("@Session", session);
                cmd.Parameters.AddWithValue("@Firm", firm);
                cmd.Parameters.Add("@CurrSeries", SqlDbType.VarChar, 30);
                cmd.Parameters["@CurrSeries"].Direction = ParameterDirection.Output;
                con.Open();
                cmd.ExecuteNonQuery();
                con.Close();
                txtRefNo.Text = cmd.Parameters["@CurrSeries"].Value.ToString();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message.ToString());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
            }
            finally
            {
                con.Close();
            }
        }

        private void GETTICURRSERIES()
        {
            try
            {
                cmd = new SqlCommand("GETTICURRSERIES", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Transaction_Description", "Transfer Issue");
                cmd.Parameters.AddWithValue("@Transaction_Location", cmbLocation.Text.Trim());
                cmd.Parameters.AddWithValue("@Session", session);
                cmd.Parameters.AddWithValue("@Firm", firm);
                cmd.Parameters.Add("@CurrNo", SqlDbType.VarChar, 30);
                cmd.Parameters["@CurrNo"].Direction = ParameterDirection.Output;
                con.Open();
                cmd.ExecuteNonQuery();
                con.Close();
                txtRefNo.Text = cmd.Parameters["@CurrNo"].Value.ToString();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message.ToString());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
            }
            finally
            {
                con.Close();
            }
        }

        protected override void WndProc(ref Message m)// Don't allow moving the form by its title bar
        {
            const int WM_SYSCOMMAND = 0x0112;
            const int SC_MOVE = 0xF010;

            if (m.Msg == WM_SYSCOMMAND)
            {
                // Windows uses the low four bits of WParam in WM_SYSCOMMAND itself, so they are
                // masked off before comparing with SC_MOVE.
                int command = m.WParam.ToInt32() & 0xfff0;
                if (command == SC_MOVE)
                {
                    // Returning without calling the base handler drops the move command. Every
                    // other message, including other system commands, still reaches base.WndProc.
                    return;
                }

            }

            base.WndProc(ref m);
        }

        /// <summary>
        /// Fills the tax detail grid with every Tax_Code from APOS_Tax_Code_Setup.
        /// AutoGenerateColumns is off, so only the designer's columns exist, and column 0 is bound
        /// to Tax_Code by name.
        /// </summary>
        private void DGVTAXCODEBIND()
        {
            try
            {
                var driver = "select Tax_Code from APOS_Tax_Code_Setup";
                da = new SqlDataAdapter(driver, con);
                dt = new DataTable();
                da.Fill(dt);
                dgvTAXDETAIL.AutoGenerateColumns = false;
                dgvTAXDETAIL.Columns[0].Name = "Tax_Code";
                dgvTAXDETAIL.Columns[0].DataPropertyName = "Tax_Code";

                dgvTAXDETAIL.DataSource = dt;

                dgvTAXDETAIL.ClearSelection();

                // Column 1 is unbound, so its starting value of 0.00 is written row by row after
                // DataSource is set. Setting DataSource again would rebuild the rows without these
                // values.
                for (int i = 0; i < dgvTAXDETAIL.Rows.Count; i++)
                {
                    dgvTAXDETAIL.Rows[i].Cells[1].Value = 0.00;
                }
            }
            catch (SqlException ex)
            {
                ex.ToString();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            finally
            {
                con.Close();
            }
        }
        #endregion

        private void Transfer_Issue_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        #region VAT

        /// <summary>
        /// Works out vat, vat1 and vat2 for the structure code in the tax field, treating null as
        /// an empty code. If TaxOn is "On Tax", two factors are stacked: vat1 comes from the
        /// structure that Tax_Serial_No points at by S_No, vat2 from the structure's own row, and
        /// vat is their sum. Any other TaxOn puts the structure's own factor in vat and sets vat1
        /// and vat2 to zero.
        /// </summary>
        private void GetVAT()
        {
            try
            {
                var readtaxon = "select TaxOn from APOS_Tax_Structure where Tax_Structure_Code=@Tax";
                da = new SqlDataAdapter(readtaxon, con);
                da.SelectCommand.Parameters.AddWithValue("@Tax", tax ?? string.Empty);
                dsTXN = new DataSet();
                da.Fill(dsTXN, "APOS_Tax_Structure");
                if (dsTXN.Tables["APOS_Tax_Structure"].Rows.Count > 0)
                {
                    taxon = dsTXN.Tables["APOS_Tax_Structure"].Rows[0]["TaxOn"].ToString();
                    // Example: for an "On Tax" code whose linked row has Factor 2 and whose own
                    // row has Factor 5, vat1 is 2, vat2 is 5 and vat is 7. With taxenbl "True",
                    // both come out as 0 and vat is 0.
                    if (taxon == "On Tax")
                    {
                        var readtsn = "select Tax_Serial_No from APOS_Tax_Structure where Tax_Structure_Code=@Tax";
                        da = new SqlDataAdapter(readtsn, con);
                        da.SelectCommand.Parameters.AddWithValue("@Tax", tax ?? string.Empty);
                        dsTSN = new DataSet();
                        da.Fill(dsTSN, "APOS_Tax_Structure");
                        // There is no row count check here. It relies on the first query having
                        // found a row for the same code.
                        tsn = dsTSN.Tables["APOS_Tax_Structure"].Rows[0]["Tax_Serial_No"].ToString();
                        // A serial of "0" or a blank one means there is no linked structure, so
                        // all three rates become zero.
                        if (tsn != "0" && !(string.IsNullOrEmpty(tsn)))
                        {
                            // taxon1, stax, cumtype and Structaxtype take their values from the
                            // linked row. The fields ending in 1, and taxod, are filled below from
                            // the structure's own row.
                            var readtax = "select Status,Factor,STax,TaxOn,Cummulative_Type,Tax_Type from APOS_Tax_Structure where S_No=@SNo";
                            da = new SqlDataAdapter(readtax, con);
                            da.SelectCommand.Parameters.AddWithValue("@SNo", tsn);
                            dsETAX = new DataSet();
                            da.Fill(dsETAX, "APOS_Tax_Structure");
                            if (dsETAX.Tables["APOS_Tax_Structure"].Rows.Count > 0)
                            {
                                taxon1 = dsETAX.Tables["APOS_Tax_Structure"].Rows[0]["TaxOn"].ToString();
                                stax = dsETAX.Tables["APOS_Tax_Structure"].Rows[0]["STax"].ToString();
                                cumtype = dsETAX.Tables["APOS_Tax_Structure"].Rows[0]["Cummulative_Type"].ToString();
                                Structaxtype = dsETAX.Tables["APOS_Tax_Structure"].Rows[0]["Tax_Type"].ToString();
                                string _vat = dsETAX.Tables["APOS_Tax_Structure"].Rows[0]["Factor"].ToString();
                                // taxenbl is compared as text. A value other than "True" or
                                // "False" matches neither branch, and vat1 keeps whatever it held
                                // from the previous call.
                                if (taxenbl == "True")
                                {
                                    vat1 = 0;
                                }
                                if (taxenbl == "False")
                                {
                                    if (string.IsNullOrEmpty(_vat))
                                    {
                                        vat1 = 0;
                                    }
                                    else
                                    {
                                        vat1 = Convert.ToDouble(_vat);
                                    }
                                }
                            }
                            else
                            {
                                // Without a linked row, the type is marked "N-NonTaxable" and vat1
                                // is 0, but vat2 from the own row is still added below.
                                vat1 = 0;
                                Structaxtype = "N-NonTaxable";
                            }

                            var readtax1 = "select Factor,TaxOn,STax,Cummulative_Type,Tax_Type,Tax_Code,TaxOnDiscount from APOS_Tax_Structure where Tax_Structure_Code=@Tax";
                            da = new SqlDataAdapter(readtax1, con);
                            da.SelectCommand.Parameters.AddWithValue("@Tax", tax ?? string.Empty);
                            dsFACTOR1 = new DataSet();
                            da.Fill(dsFACTOR1, "APOS_Tax_Structure");
                            if (dsFACTOR1.Tables["APOS_Tax_Structure"].Rows.Count > 0)
                            {
                                taxon = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["TaxOn"].ToString();
                                stax1 = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["STax"].ToString();
                                cumtype1 = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["Cummulative_Type"].ToString();
                                Structaxtype1 = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["Tax_Type"].ToString();
                                // taxod is read only on this "On Tax" path. Other paths leave it
                                // unchanged.
                                taxod = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["TaxOnDiscount"].ToString();
                                string _vat = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["Factor"].ToString();
                                if (taxenbl == "True")
                                {
                                    vat2 = 0;
                                }
                                if (taxenbl == "False")
                                {
                                    if (string.IsNullOrEmpty(_vat))
                                    {
                                        vat2 = 0;
                                    }
                                    else
                                    {
                                        vat2 = Convert.ToDouble(_vat);
                                    }
                                }
                            }

                            // If the own-row query returned nothing, vat2 was not reset above and
                            // keeps its earlier value in this sum.
                            vat = vat1 + vat2;
                        }
                        else
                        {
                            vat = 00.00;
                            vat1 = 0;
                            vat2 = 0;
                        }
                    }
                    else
                    {
                        // A structure that is not "On Tax" uses its own Factor as the whole rate.
                        // vat1 and vat2 are zeroed so they do not carry values over from an
                        // earlier "On Tax" code.
                        var readtax1 = "select Factor,TaxOn,STax,Cummulative_Type,Tax_Type from APOS_Tax_Structure where Tax_Structure_Code=@Tax";
                        da = new SqlDataAdapter(readtax1, con);
                        da.SelectCommand.Parameters.AddWithValue("@Tax", tax ?? string.Empty);
                        dsFACTOR2 = new DataSet();
                        da.Fill(dsFACTOR2, "APOS_Tax_Structure");
                        if (dsFACTOR2.Tables["APOS_Tax_Structure"].Rows.Count > 0)
                        {
                            taxon = dsFACTOR2.Tables["APOS_Tax_Structure"].Rows[0]["TaxOn"].ToString();
                            stax = dsFACTOR2.Tables["APOS_Tax_Structure"].Rows[0]["STax"].ToString();
                            cumtype = dsFACTOR2.Tables["APOS_Tax_Structure"].Rows[0]["Cummulative_Type"].ToString();
                            Structaxtype = dsFACTOR2.Tables["APOS_Tax_Structure"].Rows[0]["Tax_Type"].ToString();
                            string _vat = dsFACTOR2.Tables["APOS_Tax_Structure"].Rows[0]["Factor"].ToString();
                            if (taxenbl == "True")
                            {
                                vat = 0;
                                vat1 = 0;
                                vat2 = 0;
                            }
                            if (taxenbl == "False")
                            {
                                if (string.IsNullOrEmpty(_vat))
                                {
                                    vat = 0;
                                    vat1 = 0;
                                    vat2 = 0;
                                }
                                else
                                {
                                    vat = Convert.ToDouble(_vat);
                                    vat1 = 0;
                                    vat2 = 0;
                                }
                            }
                        }
                        else
                        {
                            vat = 00.00;
                            vat1 = 0;
                            vat2 = 0;
                            Structaxtype = "N-NonTaxable";
                        }
                    }
                }
                else
                {
                    // A code with no structure row, including an empty one, gives zero rates and
                    // the type "N-NonTaxable".
                    vat = 00.00;
                    vat1 = 0;
                    vat2 = 0;
                    Structaxtype = "N-NonTaxable";
                }
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 1247", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 1251", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // con is closed even after an error. The fills above open it themselves when they
                // need it.
                con.Close();
            }
        }
        #endregion
    }
}
