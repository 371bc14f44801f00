/*
 * Drives a return-entry form. On load it reads the session, firm and date from the owner form's
 * title text and builds the firm connection from them. It then reads per-machine settings as
 * "True"/"False" text, binds the location and tax combos, and fetches the return reference number.
 * These fields are shared state: btnAdd_Click uses the tax code, the QOH and MRP settings and the
 * stock figures to decide whether an entered item reaches ADDITEMGRID, and GetVAT turns the tax
 * code into the rates held in vat, vat1 and vat2. Every method that queries the database closes
 * con again in its finally block.
 */
using POS.Class;
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace POS
{
    public partial class ReturnForm : Form
    {
        /// <summary>
        /// Each later step depends on the firm and session parsed first, so CreateConnection must
        /// come before every query on con. Any exception stops the remaining steps where it occurs
        /// and shows its message with a caption. The finally block then closes con, whichever way
        /// the method ends.
        /// </summary>
        private void ReturnForm_Load(object sender, EventArgs e)
        {
            try
            {
                txtSNo.Text = "1";

                // The owner's title carries the session, firm and date. Owner must be set when
                // this form is shown, or this line throws and the general catch reports it.
                string uname = Owner.Text;
                // Keeps the text from the second dash of the first "--". For example,
                // "Shop--12-13" gives IndexOf 4 and Substring(5) = "-12-13". With no "--", IndexOf
                // is -1, so Substring(0) keeps the whole title.
                string s = uname.Substring(uname.IndexOf("--") + 1);

                // Takes the first run of digits, a hyphen and digits. From "-12-13" that is
                // "12-13". With no such run, m.Value is an empty string and session is empty.
                Regex r = new Regex(@"(\d+)[-](\d+)");
                Match m = r.Match(s);
                session = m.Value;

                // Lazily captures the text between the first "->" and the next "-@-". For example,
                // "-> Main Store -@-" gives "Main Store" after Trim. With no match, group 1 is
                // empty, so firm becomes an empty string.
                string firmpattern = "->(.*?)-@-";
                Match mm = Regex.Match(uname, firmpattern);
                this.firm = mm.Groups[1].Value.Trim();

                dlac.CreateConnection(this.firm, session);
                // con is a new SqlConnection built from dlac.SqlCon's connection string, so this
                // form opens and closes its own object independently of dlac.SqlCon.
                con = new SqlConnection(dlac.SqlCon.ConnectionString);

                // Searches the full title, not the trimmed remainder, for the first
                // digits/digits/digits run. Without one, date and dateRE stay empty.
                Regex dt = new Regex(@"(\d+)[/](\d+)[/](\d+)");
                Match mmdt = dt.Match(uname);
                date = mmdt.Value;
                dateRE.Text = date;

                // Passed as @Machine_Name in every ATTRIBUTESRECORD call below, so each setting is
                // read for this computer.
                mname = Environment.MachineName;
                ratetext = "Return";
                label49.Text= "0";
                label66.Text = "0.00";
                label82.Text = "0.00";

                string DEFRPTPATH = "select ReportPath from APOS_ReportPath";
                // Reads the report path through mcon, not through the firm connection con built
                // above.
                da = new SqlDataAdapter(DEFRPTPATH, mcon);
                dsRPTPATH = new DataSet();
                da.Fill(dsRPTPATH, "APOS_ReportPath");
                if (dsRPTPATH.Tables["APOS_ReportPath"].Rows.Count > 0)
                {
                    // A null ReportPath also falls back to the default folder, because
                    // DBNull.ToString() returns an empty string.
                    reportpath = string.IsNullOrEmpty(dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString()) ? @"C:\NORVENO\" : dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString();
                }
                else
                {
                    reportpath = @"C:\NORVENO\";
                }

                // The path is joined by plain concatenation, so a ReportPath taken from the table
                // must end with a directory separator for SETTING.ini to be looked up inside that
                // folder.
                POS.Class.IniFile ini = new POS.Class.IniFile(reportpath + "SETTING.ini");
                diri = ini.IniReadValue("SP", "DIRI");

                // Each ATTRIBUTESRECORD call asks for one named setting for this machine and firm
                // and keeps its Active column as text. A missing row stores "False", and later
                // code compares these strings to "True" and "False" exactly.
                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "Def Loc POS");
                da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);
                da.SelectCommand.Parameters.AddWithValue("@Firm",firm);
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

                // A userlevel of "L" locks the location combo, so such users stay on whatever
                // location the binding below selects.
                if (userlevel == "L")
                {
                    cmbPOS.Enabled = false;
                }

                pbRefHelp.Enabled = false;
                // Lists the firm's default location first, then merges in the non-default ones.
                // The table has no primary key, so Merge appends those rows after it and index 0
                // is the default. If the firm has no default row, the combo is never bound here
                // and keeps its earlier contents.
                string getdefaultloc = "select Location from APOS_DefaultLocation where Default_Set='True' and Firm=@Firm";
                da = new SqlDataAdapter(getdefaultloc, con);
                da.SelectCommand.Parameters.AddWithValue("@Firm",firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_DefaultLocation");
                if (ds.Tables[0].Rows.Count > 0)
                {
                    string getalllocation = "select Location from APOS_DefaultLocation where Default_Set='False' and Firm=@Firm";
                    da = new SqlDataAdapter(getalllocation, con);
                    da.SelectCommand.Parameters.AddWithValue("@Firm",firm);
                    DataSet dss = new DataSet();
                    con.Open();
                    da.Fill(dss, "APOS_DefaultLocation");
                    con.Close();
                    ds.Tables[0].Merge(dss.Tables[0]);

                    // Adds an "All Location" column that mirrors Location and becomes the combo's
                    // display member.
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

                    cmbPOS.DataSource = ds.Tables[0];
                    cmbPOS.DisplayMember = "All Location";
                    cmbPOS.SelectedIndex = 0;
                }
                // Captures the location text as it stands after binding, which is the default
                // location whenever one exists.
                defloc = cmbPOS.Text.Trim();

                string gettax = "select Tax_Structure_Code from APOS_Tax_Structure where Status='A-Active' order by Tax_Structure_Code";
                da = new SqlDataAdapter(gettax, con);
                ds = new DataSet();
                da.Fill(ds, "APOS_Tax_Structure");
                if (ds.Tables["APOS_Tax_Structure"].Rows.Count > 0)
                {
                    cmbTax.DataSource = ds.Tables["APOS_Tax_Structure"];
                    cmbTax.DisplayMember = "Tax_Structure_Code";
                    // Setting the index to -1 after binding leaves no tax structure selected,
                    // which btnAdd_Click treats as the code "NT".
                    cmbTax.SelectedIndex = -1;
                }

                string sql7 = "select RoundOffTax,RoundOffValue,Tax_Type,Value_Type from APOS_RoundOff";
                da = new SqlDataAdapter(sql7, con);
                ds = new DataSet();
                da.Fill(ds, "APOS_RoundOff");
                if (ds.Tables["APOS_RoundOff"].Rows.Count > 0)
                {
                    roundtax = Convert.ToDouble(ds.Tables["APOS_RoundOff"].Rows[0]["RoundOffTax"].ToString());
                    roundvalue = Convert.ToDouble(ds.Tables["APOS_RoundOff"].Rows[0]["RoundOffValue"].ToString());
                    taxtype = ds.Tables["APOS_RoundOff"].Rows[0]["Tax_Type"].ToString();
                    valuetype = ds.Tables["APOS_RoundOff"].Rows[0]["Value_Type"].ToString();
                }

                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "Same MRP");
                da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);
                da.SelectCommand.Parameters.AddWithValue("@Firm",firm);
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
                da.SelectCommand.Parameters.AddWithValue("@Firm",firm);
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

                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "Do Not Allow Negative DEBIT QOH");
                da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);
                da.SelectCommand.Parameters.AddWithValue("@Firm",firm);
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

                // SP_DBCONFIGCHECK fills three VarChar(120) output parameters, which are read
                // after ExecuteNonQuery and passed through EDLicense.Decrypt into tn, plantype and
                // df. Fill opens a closed connection by itself, but ExecuteNonQuery needs con
                // open, hence the explicit Open and Close here.
                cmd = new SqlCommand("SP_DBCONFIGCHECK", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Action", "PReturn");
                cmd.Parameters.AddWithValue("@Session", session);
                cmd.Parameters.AddWithValue("@Firm",firm);
                cmd.Parameters.Add("@TN", SqlDbType.VarChar, 120);
                cmd.Parameters.Add("@PLANTYPE", SqlDbType.VarChar, 120);
                cmd.Parameters.Add("@DF", SqlDbType.VarChar, 120);
                cmd.Parameters["@TN"].Direction = ParameterDirection.Output;
                cmd.Parameters["@PLANTYPE"].Direction = ParameterDirection.Output;
                cmd.Parameters["@DF"].Direction = ParameterDirection.Output;
                con.Open();
                cmd.ExecuteNonQuery();
                con.Close();
                tn = EDLicense.Decrypt(cmd.Parameters["@TN"].Value.ToString());
                plantype = EDLicense.Decrypt(cmd.Parameters["@PLANTYPE"].Value.ToString());
                df = EDLicense.Decrypt(cmd.Parameters["@DF"].Value.ToString());
                // Must follow the location binding, because GETRISERIES sends cmbPOS.Text as the
                // transaction location.
                GETRISERIES();

                this.ActiveControl = cmbPOS;
            }
            catch (SqlException ex)
            {
                // SqlException is caught before Exception, so database errors get their own
                // caption while any other failure falls to the second handler.
                MessageBox.Show(ex.Message, "Error 2175", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error 2179", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                con.Close();
            }
        }
        private void GETRISERIES()
        {
            try
            {
                cmd = new SqlCommand("GETRISERIES", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Transaction_Description", "Return");
                cmd.Parameters.AddWithValue("@Transaction_Location", cmbPOS.Text.Trim());
                cmd.Parameters.AddWithValue("@Session", session);
                cmd.Parameters.AddWithValue("@Firm",firm);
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
        private void GETRICURRSERIES()
        {
            try
            {
                cmd = new SqlCommand("GETRICURRSERIES", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Transaction_Description", "Return");
                cmd.Parameters.AddWithValue("@Transaction_Location", cmbPOS.Text.Trim());
                cmd.Parameters.AddWithValue("@Session", session);
                cmd.Parameters.AddWithValue("@Firm",firm);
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
        /// <summary>
        /// Stops the form from being moved. A WM_SYSCOMMAND carrying the move command is dropped
        /// before the base handler sees it, so neither a title-bar drag nor the system menu's Move
        /// item takes effect. Every other message, including other system commands, goes on to
        /// base.WndProc.
        /// </summary>
        protected override void WndProc(ref Message message)
        {
            int msg = message.Msg;
            if (msg == 0x0112)
            {  // Trap WM_SYSCOMMAND message.
                // Masking with 0xFFF0 clears the low four bits, which Windows uses internally, so
                // a value such as 0xF012 still counts as the move command 0xF010.
                if ((message.WParam.ToInt32() & 0xFFF0) == 0xF010)  // Trap Move
                    return;
            }
            base.WndProc(ref message);
        }

        private void ReturnForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The cast throws InvalidCastException if the owner is a form of another type. A null
            // owner passes.
            Login obj = (Login)this.Owner;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Closes only after the user confirms with OK. Cancel leaves the form and its entries
            // as they were.
            if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
            {
                Close();
            }
        }

        /// <summary>
        /// Checks run in this order: item code, a non-zero quantity, tax code, a search for a
        /// matching grid row, description, and finally the stock limit when cqoh is "True". A
        /// failed check shows a hint and adds nothing; success ends in ADDITEMGRID. The finally
        /// block closes con after either outcome.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(txtCode.Text.Trim()))
                {
                    tooltip.ToolTipTitle = "Empty";
                    tooltip.Show("Item Code should not Empty", txtCode);
                    txtCode.Focus();
                }
                else if (numericUpDown1.Value == 0)
                {
                    MessageBox.Show("Quantity Should be greater than 0");
                }
                else
                {
                    // An empty tax combo maps to the code "NT", so the row match below and later
                    // tax lookups always have a code to compare.
                    if (string.IsNullOrEmpty(cmbTax.Text.Trim()))
                    {
                        tax = "NT";
                    }
                    else
                    {
                        tax = cmbTax.Text.Trim();
                    }
                    strval = txtCode.Text;
                    // Reset before the scan so that a miss leaves -1 rather than an index left
                    // over from an earlier click.
                    rowIndex = -1;
                    // A row matches only when its code, description, tax, rate, MRP and UOM cells
                    // equal the current entries as formatted text. The loop does not stop at a
                    // hit, so with several matches the last one sets rowIndex, code and getQty
                    // (taken from cell 5).
                    foreach (DataGridViewRow row in dgvRETURN.Rows)
                    {
                        if (row.Cells[1].FormattedValue.ToString().Equals(strval) && row.Cells[2].FormattedValue.ToString().Equals(txtIDesc.Text.Trim()) && row.Cells[7].FormattedValue.ToString().Equals(tax) && row.Cells[11].FormattedValue.ToString().Equals(txtRate.Text.Trim()) && row.Cells[20].FormattedValue.ToString().Equals(txtMRP.Text.Trim()) && row.Cells[25].FormattedValue.ToString().Equals(cmbUOM.Text))
                        {
                            rowIndex = row.Index;
                            code = dgvRETURN.Rows[rowIndex].Cells[1].FormattedValue.ToString();
                            getQty = Convert.ToDouble(dgvRETURN.Rows[rowIndex].Cells[5].FormattedValue.ToString());
                        }
                    }
                    // The description check runs after the grid scan, so rowIndex and getQty are
                    // already updated even when this hint stops the add.
                    if (string.IsNullOrEmpty(txtIDesc.Text.Trim()))
                    {
                        tooltip.ToolTipTitle = "Empty";
                        tooltip.Show("Item Description should not Empty", txtIDesc);
                        txtIDesc.Focus();
                    }
                    else if (cqoh == "True")
                    {
                        // When a matching row exists and its quantity equals the entered quantity,
                        // the item is added with no stock check. The comparison is between the
                        // ToString text of getQty and of the control's Value.
                        if (rowIndex != -1)
                        {
                            if (getQty.ToString().Equals(numericUpDown1.Value.ToString()))
                            {
                                ADDITEMGRID();
                            }
                            else
                            {
                                // Four checks cover each pair of imactaltuom and modrowIndex.
                                // Without alternate UOM, the quantity is compared to label stock
                                // figures; with it, the limit is the held per-UOM field that
                                // matches the chosen UOM and the samemrp setting.
                                if (!imactaltuom && modrowIndex == -1)
                                {
                                    // Worked example: with samemrp "True", label66 "5.00" and
                                    // quantity 6, 6 > 5 holds, so the message shows, the quantity
                                    // resets to 1 and nothing is added; a quantity of 5 passes.
                                    // With samemrp "False", the limit comes from label82 instead.
                                    if ((samemrp == "True" && Convert.ToDouble(numericUpDown1.Value) > Convert.ToDouble(label66.Text.Trim())) || (samemrp == "False" && Convert.ToDouble(numericUpDown1.Value) > Convert.ToDouble(label82.Text.Trim())))
                                    {
                                        MessageBox.Show("Quantity should be less than or equal to Curr. QOH");
                                        numericUpDown1.Value = 1;
                                        numericUpDown1.Focus();
                                        numericUpDown1.Select(0, numericUpDown1.ToString().Length);
                                        return;
                                    }
                                }
                                // When modrowIndex is set, the limits shift to label49 for samemrp
                                // "True" and label66 for "False".
                                if (!imactaltuom && modrowIndex != -1)
                                {
                                    if ((samemrp == "True" && Convert.ToDouble(numericUpDown1.Value) > Convert.ToDouble(label49.Text.Trim())) || (samemrp == "False" && Convert.ToDouble(numericUpDown1.Value) > Convert.ToDouble(label66.Text.Trim())))
                                    {
                                        MessageBox.Show("Quantity should be less than or equal to Curr. QOH");
                                        numericUpDown1.Value = 1;
                                        numericUpDown1.Focus();
                                        numericUpDown1.Select(0, numericUpDown1.ToString().Length);
                                        return;
                                    }
                                }
                                if (imactaltuom && modrowIndex == -1)
                                {
                                    // Only the clause whose UOM equals cmbUOM.Text can fail: uom
                                    // is checked against mcuom or mrpcuom, and alteruom against
                                    // mcalteruom or mrpcalteruom. A UOM equal to neither skips all
                                    // four clauses and passes.
                                    if ((samemrp == "True" && cmbUOM.Text.Equals(uom) && Convert.ToDouble(numericUpDown1.Value) > mcuom) || (samemrp == "False" && cmbUOM.Text.Equals(uom) && Convert.ToDouble(numericUpDown1.Value) > mrpcuom) || (samemrp == "True" && cmbUOM.Text.Equals(alteruom) && Convert.ToDouble(numericUpDown1.Value) > mcalteruom) || (samemrp == "False" && cmbUOM.Text.Equals(alteruom) && Convert.ToDouble(numericUpDown1.Value) > mrpcalteruom))
                                    {
                                        MessageBox.Show("Quantity should be less than or equal to Curr. QOH");
                                        numericUpDown1.Value = 1;
                                        numericUpDown1.Focus();
                                        numericUpDown1.Select(0, numericUpDown1.ToString().Length);
                                        return;
                                    }
                                }
                                if (imactaltuom && modrowIndex != -1)
                                {
                                    // Same UOM split as the check above, with muom, mrpuom,
                                    // malteruom and mrpalteruom as the limits.
                                    if ((samemrp == "True" && cmbUOM.Text.Equals(uom) && Convert.ToDouble(numericUpDown1.Value) > muom) || (samemrp == "False" && cmbUOM.Text.Equals(uom) && Convert.ToDouble(numericUpDown1.Value) > mrpuom) || (samemrp == "True" && cmbUOM.Text.Equals(alteruom) && Convert.ToDouble(numericUpDown1.Value) > malteruom) || (samemrp == "False" && cmbUOM.Text.Equals(alteruom) && Convert.ToDouble(numericUpDown1.Value) > mrpalteruom))
                                    {
                                        MessageBox.Show("Quantity should be less than or equal to Curr. QOH");
                                        numericUpDown1.Value = 1;
                                        numericUpDown1.Focus();
                                        numericUpDown1.Select(0, numericUpDown1.ToString().Length);
                                        return;
                                    }
                                }
                                // Reached only after every limit that applies to this case has
                                // passed.
                                ADDITEMGRID();
                            }
                        }
                        else
                        {
                            // These checks run when rowIndex is -1, and also when the quantity
                            // differs from the matched row's quantity.
                            if (!imactaltuom && modrowIndex == -1)
                            {
                                // Worked example: with samemrp "False" and label82 still holding
                                // the "0.00" set at load, quantity 1 gives 1 > 0, so any quantity
                                // of 1 or more is refused here.
                                if ((samemrp == "True" && Convert.ToDouble(numericUpDown1.Value) > Convert.ToDouble(label66.Text.Trim())) || (samemrp == "False" && Convert.ToDouble(numericUpDown1.Value) > Convert.ToDouble(label82.Text.Trim())))
                                {
                                    MessageBox.Show("Quantity should be less than or equal to Curr. QOH");
                                    numericUpDown1.Value = 1;
                                    numericUpDown1.Focus();
                                    numericUpDown1.Select(0, numericUpDown1.ToString().Length);
                                    return;
                                }
                            }
                            if (!imactaltuom && modrowIndex != -1)
                            {
                                if ((samemrp == "True" && Convert.ToDouble(numericUpDown1.Value) > Convert.ToDouble(label49.Text.Trim())) || (samemrp == "False" && Convert.ToDouble(numericUpDown1.Value) > Convert.ToDouble(label66.Text.Trim())))
                                {
                                    MessageBox.Show("Quantity should be less than or equal to Curr. QOH");
                                    numericUpDown1.Value = 1;
                                    numericUpDown1.Focus();
                                    numericUpDown1.Select(0, numericUpDown1.ToString().Length);
                                    return;
                                }
                            }
                            if (imactaltuom && modrowIndex == -1)
                            {
                                if ((samemrp == "True" && cmbUOM.Text.Equals(uom) && Convert.ToDouble(numericUpDown1.Value) > mcuom) || (samemrp == "False" && cmbUOM.Text.Equals(uom) && Convert.ToDouble(numericUpDown1.Value) > mrpcuom) || (samemrp == "True" && cmbUOM.Text.Equals(alteruom) && Convert.ToDouble(numericUpDown1.Value) > mcalteruom) || (samemrp == "False" && cmbUOM.Text.Equals(alteruom) && Convert.ToDouble(numericUpDown1.Value) > mrpcalteruom))
                                {
                                    MessageBox.Show("Quantity should be less than or equal to Curr. QOH");
                                    numericUpDown1.Value = 1;
                                    numericUpDown1.Focus();
                                    numericUpDown1.Select(0, numericUpDown1.ToString().Length);
                                    return;
                                }
                            }
                            if (imactaltuom && modrowIndex != -1)
                            {
                                if ((samemrp == "True" && cmbUOM.Text.Equals(uom) && Convert.ToDouble(numericUpDown1.Value) > muom) || (samemrp == "False" && cmbUOM.Text.Equals(uom) && Convert.ToDouble(numericUpDown1.Value) > mrpuom) || (samemrp == "True" && cmbUOM.Text.Equals(alteruom) && Convert.ToDouble(numericUpDown1.Value) > malteruom) || (samemrp == "False" && cmbUOM.Text.Equals(alteruom) && Convert.ToDouble(numericUpDown1.Value) > mrpalteruom))
                                {
                                    MessageBox.Show("Quantity should be less than or equal to Curr. QOH");
                                    numericUpDown1.Value = 1;
                                    numericUpDown1.Focus();
                                    numericUpDown1.Select(0, numericUpDown1.ToString().Length);
                                    return;
                                }
                            }
                            ADDITEMGRID();
                        }
                    }
                    else
                    {
                        // Any cqoh other than "True", including the "False" stored when the
                        // setting row is missing, adds the item without comparing it to stock.
                        ADDITEMGRID();
                    }
                }
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "Error 2360", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error 2364", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                con.Close();
            }
        }
        /// <summary>
        /// Turns the current tax code, with null treated as an empty string, into rates in vat,
        /// vat1 and vat2, plus descriptor fields. For an "On Tax" structure with a non-zero
        /// Tax_Serial_No, vat1 comes from the row whose S_No equals that serial, vat2 from the
        /// structure's own row, and vat is their sum. Any other structure puts its own factor in
        /// vat and clears vat1 and vat2. tax must be set before this runs.
        /// </summary>
        private void GetVAT()
        {
            try
            {
                string sql = "select TaxOn from APOS_Tax_Structure where Tax_Structure_Code=@Tax";
                da = new SqlDataAdapter(sql, con);
                da.SelectCommand.Parameters.AddWithValue("@Tax", tax ?? "");
                dsTXN = new DataSet();
                da.Fill(dsTXN, "APOS_Tax_Structure");
                if (dsTXN.Tables["APOS_Tax_Structure"].Rows.Count > 0)
                {
                    taxon = dsTXN.Tables["APOS_Tax_Structure"].Rows[0]["TaxOn"].ToString();

                    if (taxon == "On Tax")
                    {
                        string sql1 = "select Tax_Serial_No from APOS_Tax_Structure where Tax_Structure_Code=@Tax";
                        da = new SqlDataAdapter(sql1, con);
                        da.SelectCommand.Parameters.AddWithValue("@Tax", tax ?? "");
                        dsTSN = new DataSet();
                        da.Fill(dsTSN, "APOS_Tax_Structure");
                        // Reads Rows[0] without a count check, relying on the same
                        // Tax_Structure_Code filter having returned a row just above.
                        tsn = dsTSN.Tables["APOS_Tax_Structure"].Rows[0]["Tax_Serial_No"].ToString();
                        // A serial of "0" or an empty serial means no referenced structure, so all
                        // three rates become zero.
                        if (tsn != "0" && !string.IsNullOrEmpty(tsn))
                        {
                            // Here stax, cumtype and Structaxtype come from the referenced row,
                            // while the structure's own row fills stax1, cumtype1, Structaxtype1
                            // and taxod below.
                            string sql2 = "select Status,Factor,STax,TaxOn,Cummulative_Type,Tax_Type from APOS_Tax_Structure where S_No=@SNo";
                            da = new SqlDataAdapter(sql2, con);
                            da.SelectCommand.Parameters.AddWithValue("@SNo", tsn);
                            dsETAX = new DataSet();
                            da.Fill(dsETAX, "APOS_Tax_Structure");
                            if (dsETAX.Tables["APOS_Tax_Structure"].Rows.Count > 0)
                            {
                                taxon1 = dsETAX.Tables["APOS_Tax_Structure"].Rows[0]["TaxOn"].ToString();
                                stax = dsETAX.Tables["APOS_Tax_Structure"].Rows[0]["STax"].ToString();
                                cumtype = dsETAX.Tables["APOS_Tax_Structure"].Rows[0]["Cummulative_Type"].ToString();
                                Structaxtype = dsETAX.Tables["APOS_Tax_Structure"].Rows[0]["Tax_Type"].ToString();

                                string factor = dsETAX.Tables["APOS_Tax_Structure"].Rows[0]["Factor"].ToString();
                                if (taxenbl == "True")
                                {
                                    vat1 = 0;
                                }
                                if (taxenbl == "False")
                                {
                                    if (string.IsNullOrEmpty(factor))
                                    {
                                        vat1 = 0;
                                    }
                                    else
                                    {
                                        vat1 = Convert.ToDouble(factor);
                                    }
                                }
                            }
                            else
                            {
                                // With no row for that S_No, vat1 is zero and Structaxtype becomes
                                // "N-NonTaxable", but vat2 is still read from the structure's own
                                // row below.
                                vat1 = 0;
                                Structaxtype = "N-NonTaxable";
                            }

                            string sql3 = "select Factor,TaxOn,STax,Cummulative_Type,Tax_Type,Tax_Code,TaxOnDiscount from APOS_Tax_Structure where Tax_Structure_Code=@Tax";
                            da = new SqlDataAdapter(sql3, con);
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

                                string factor = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["Factor"].ToString();
                                if (taxenbl == "True")
                                {
                                    vat2 = 0;
                                }
                                if (taxenbl == "False")
                                {
                                    if (string.IsNullOrEmpty(factor))
                                    {
                                        vat2 = 0;
                                    }
                                    else
                                    {
                                        vat2 = Convert.ToDouble(factor);
                                    }
                                }
                            }
                            // Worked example: a referenced factor of 5 and the structure's own
                            // factor of 2 give vat1 = 5, vat2 = 2 and vat = 7.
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
                        // Not "On Tax": the structure's own Factor becomes vat directly. For
                        // example, a factor of 12 gives vat = 12, vat1 = 0 and vat2 = 0.
                        string sql3 = "select Factor,TaxOn,STax,Cummulative_Type,Tax_Type from APOS_Tax_Structure where Tax_Structure_Code=@Tax";
                        da = new SqlDataAdapter(sql3, con);
                        da.SelectCommand.Parameters.AddWithValue("@Tax", tax ?? "");
                        dsFACTOR2 = new DataSet();
                        da.Fill(dsFACTOR2, "APOS_Tax_Structure");
                        if (dsFACTOR2.Tables["APOS_Tax_Structure"].Rows.Count > 0)
                        {
                            taxon = dsFACTOR2.Tables["APOS_Tax_Structure"].Rows[0]["TaxOn"].ToString();
                            stax = dsFACTOR2.Tables["APOS_Tax_Structure"].Rows[0]["STax"].ToString();
                            cumtype = dsFACTOR2.Tables["APOS_Tax_Structure"].Rows[0]["Cummulative_Type"].ToString();
                            Structaxtype = dsFACTOR2.Tables["APOS_Tax_Structure"].Rows[0]["Tax_Type"].ToString();

                            string factor = dsFACTOR2.Tables["APOS_Tax_Structure"].Rows[0]["Factor"].ToString();
                            if (taxenbl == "True")
                            {
                                vat = 0;
                            }
                            if (taxenbl == "False")
                            {
                                if (string.IsNullOrEmpty(factor))
                                {
                                    vat = 0;
                                    vat1 = 0;
                                    vat2 = 0;
                                }
                                else
                                {
                                    vat = Convert.ToDouble(factor);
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
                    // A tax code with no structure row, which includes "NT" unless the table holds
                    // such a code, yields zero rates and "N-NonTaxable".
                    vat = 0;
                    vat1 = 0;
                    vat2 = 0;
                    Structaxtype = "N-NonTaxable";
                }
            }
            catch (SqlException ex)
            {
                // On failure only a message is shown. Fields assigned before the exception keep
                // their new values, and the rest keep the values from the previous call.
                MessageBox.Show(ex.Message, "ERROR 2504", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 2507", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                con.Close();
            }
        }
    }
}
