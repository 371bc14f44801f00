/*
 * A Windows Forms screen for recording wastage of stock items against a chosen location. On load
 * it pulls the session, firm and date out of the owner form's title text, builds its own
 * connection from them, and caches settings in fields: per-machine attribute flags, default
 * locations, tax structures, round-off values and configuration outputs. It finishes by asking the
 * database for the reference number. btnAdd_Click validates the item being entered; when the cqoh
 * flag is "True" it caps the quantity against on-hand figures before handing over to ADDITEMGRID.
 * GetVAT turns the selected tax structure code into the vat, vat1 and vat2 factors. Each database
 * method here closes con in its finally block.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using System.Data;

namespace POS
{
    public partial class Wastage : Form
    {
        #region  EVENTS

        /// <summary>
        /// Any exception stops the load at that step and only shows a message box. So, for example,
        /// a failed round-off conversion leaves the later flags, the configuration outputs and the
        /// reference number unset for the rest of the form's life.
        /// </summary>
        private void Wastage_Load(object sender, EventArgs e)
        {
            try
            {
                Login frm = (Login)this.Owner;
                txtSNo.Text = "1";
                // The owner's title text carries the session, the firm and the date, and all three
                // are pulled out with regular expressions. If "--" is absent, IndexOf returns -1,
                // so the substring starts at 0 and the whole title is searched.
                string pc = this.Owner.Text;
                string idate = pc.Substring(pc.IndexOf("--") + 1);
                // The session is the first digits-dash-digits run after the "--" marker. For a
                // title containing "--12-13", the substring starts at "-12-13" and the match is
                // "12-13". With no match, session becomes an empty string.
                System.Text.RegularExpressions.Regex rex = new System.Text.RegularExpressions.Regex(@"(\d+)[-](\d+)");
                System.Text.RegularExpressions.Match mt1 = rex.Match(idate);
                session = mt1.Value;
                // The firm is the text between "->" and the first following "-@-", trimmed. With
                // no match, Groups[1].Value is an empty string rather than null.
                string pattern = "->(.*?)-@-";
                System.Text.RegularExpressions.Match match2 = System.Text.RegularExpressions.Regex.Match(pc, pattern);
                firm = match2.Groups[1].Value.Trim();
                dlac.CreateConnection(firm, session); // Created Pos Db connection during running time
                // From here on, every query and procedure in this form runs on con, which is built
                // from the connection string that dlac prepared for this firm and session.
                con = new SqlConnection(dlac.SqlCon.ConnectionString); // use this connection for full access

                // The working date is the first run of three slash-separated digit groups anywhere
                // in the title. It becomes an empty string when the title has none.
                System.Text.RegularExpressions.Regex rex1 = new System.Text.RegularExpressions.Regex(@"(\d+)[/](\d+)[/](\d+)");
                System.Text.RegularExpressions.Match mti1 = rex1.Match(pc);
                date = mti1.Value;
                dateWE.Text = date;
                // The machine name is passed as @Machine_Name to ATTRIBUTESRECORD, so each
                // attribute flag below is read for this workstation and firm.
                mname = System.Environment.MachineName;
                ratetext = "Wastage";
                label49.Text = "0";
                label66.Text = "0.00";
                label82.Text = "0.00";
                string strsql;

                // This lookup runs on mcon, not con. The first row's ReportPath wins, and an empty
                // value or an empty table falls back to the fixed folder.
                strsql = "select ReportPath from APOS_ReportPath";
                da = new SqlDataAdapter(strsql, mcon);
                dsRPTPATH = new DataSet();
                da.Fill(dsRPTPATH, "APOS_ReportPath");
                if (dsRPTPATH.Tables["APOS_ReportPath"].Rows.Count > 0)
                {
                    reportpath = string.IsNullOrEmpty(dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString()) ? @"C:\NORVENO\" : dsRPTPATH.Tables["APOS_ReportPath"].Rows[0]["ReportPath"].ToString();
                }
                else
                {
                    reportpath = @"C:\NORVENO\";
                }

                // SETTING.ini is expected inside the report path folder, so the fallback above
                // also decides which ini file is read for the SP/DIRI value.
                POS.Class.IniFile inif = new POS.Class.IniFile(reportpath + "SETTING.ini");
                diri = inif.IniReadValue("SP", "DIRI");

                // Each ATTRIBUTESRECORD call fetches one named attribute for this machine and
                // firm. The first row's Active column is stored as text and compared later against
                // the literal strings "True" and "False". A missing row defaults to "False".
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

                // A user level of "L" locks the location selector, so that user keeps whatever
                // location is selected by default.
                if (userlevel == "L")
                {
                    cmbPOS.Enabled = false;
                }
                pbRefHelp.Enabled = false;

                // Locations are listed only when at least one default location exists. The default
                // rows are fetched first and the non-default rows are merged after them, so
                // SelectedIndex 0 lands on a default location.
                string DefLoc1 = "select Location from APOS_DefaultLocation where Default_Set='True' and Firm=@Firm";
                da = new SqlDataAdapter(DefLoc1, con);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_DefaultLocation");
                if (ds.Tables[0].Rows.Count > 0)
                {
                    string DefLoc = "select Location from APOS_DefaultLocation where Default_Set='False' and Firm=@Firm";
                    da = new SqlDataAdapter(DefLoc, con);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    DataSet ds2 = new DataSet();
                    // When the adapter finds con already open, it leaves it open, so the explicit
                    // Close right after the Fill is needed to return con to the closed state that
                    // the later adapters expect.
                    con.Open();
                    da.Fill(ds2, "APOS_DefaultLocation");
                    con.Close();
                    // Both tables come from the same column list, and neither has a primary key,
                    // so Merge appends the non-default rows instead of matching them to the
                    // default rows.
                    ds.Tables[0].Merge(ds2.Tables[0]);

                    // The combo box shows the added "All Location" column, which is filled from
                    // Location for every row.
                    ds.Tables[0].Columns.Add("All Location", typeof(string));

                    foreach (DataRow dataRow in ds.Tables[0].Rows)
                    {
                        dataRow["All Location"] = dataRow["Location"].ToString();
                    }
                    foreach (DataRow dataRow in ds.Tables[0].Rows)
                    {
                        if (dataRow["All Location"].ToString() == "")
                        {
                            dataRow["All Location"] = dataRow["Location"].ToString();
                        }
                    }

                    cmbPOS.DataSource = ds.Tables[0];
                    cmbPOS.DisplayMember = "All Location";
                    cmbPOS.SelectedIndex = 0;
                }

                // The location text captured here is what the combo box holds after binding. It
                // stays blank or stale when no default location exists, because the combo box is
                // then never bound.
                defloc = cmbPOS.Text.Trim();
                // Only active tax structures are offered. SelectedIndex -1 leaves the box empty,
                // and btnAdd_Click treats an empty tax box as the code "NT".
                string gettax = "select Tax_Structure_Code from APOS_Tax_Structure where Status='A-Active' order by Tax_Structure_Code"; // Tax_Structure 
                da = new SqlDataAdapter(gettax, con);
                ds = new DataSet();
                da.Fill(ds, "APOS_Tax_Structure");
                if (ds.Tables["APOS_Tax_Structure"].Rows.Count > 0)
                {
                    cmbTax.DataSource = ds.Tables["APOS_Tax_Structure"];
                    cmbTax.DisplayMember = "Tax_Structure_Code";
                    cmbTax.SelectedIndex = -1;
                }

                string getround = "select RoundOffTax,RoundOffValue,Tax_Type,Value_Type from APOS_RoundOff";
                da = new SqlDataAdapter(getround, con);
                ds = new DataSet();
                da.Fill(ds, "APOS_RoundOff");
                if (ds.Tables["APOS_RoundOff"].Rows.Count > 0)
                {
                    roundtax = Convert.ToDouble(ds.Tables["APOS_RoundOff"].Rows[0]["RoundOffTax"].ToString());
                    roundvalue = Convert.ToDouble(ds.Tables["APOS_RoundOff"].Rows[0]["RoundOffValue"].ToString());
                    taxtype = ds.Tables["APOS_RoundOff"].Rows[0]["Tax_Type"].ToString();
                    valuetype = ds.Tables["APOS_RoundOff"].Rows[0]["Value_Type"].ToString();
                }
                // The "Same MRP" flag chooses which on-hand figure btnAdd_Click compares the
                // quantity against.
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
                // When the "Enable Tax Free Sale" flag is "True", GetVAT sets every tax factor to
                // zero.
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


                // The cqoh flag is read from the "Do Not Allow Negative WASTAGE QOH" attribute.
                // Only the value "True" turns on the quantity-on-hand limits in btnAdd_Click.
                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "Do Not Allow Negative WASTAGE QOH");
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
                // SP_DBCONFIGCHECK returns three varchar outputs of up to 120 characters. Each one
                // goes through POS.Class.EDLicense.Decrypt before it is stored in tn, plantype and
                // df.
                cmd = new SqlCommand("SP_DBCONFIGCHECK", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Action", "Wastage");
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
                tn = POS.Class.EDLicense.Decrypt(cmd.Parameters["@TN"].Value.ToString());
                plantype = POS.Class.EDLicense.Decrypt(cmd.Parameters["@PLANTYPE"].Value.ToString());
                df = POS.Class.EDLicense.Decrypt(cmd.Parameters["@DF"].Value.ToString());
                // The reference number is fetched last because GETWESERIES reads cmbPOS.Text,
                // which holds the default location only after the binding above.
                GETWESERIES();
                this.ActiveControl = cmbPOS;
            }
            catch (SqlException cre)
            {
                // SQL errors and other errors show different title codes, which tells them apart
                // in the message box.
                MessageBox.Show(cre.Message, "Error 2161", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message, "Error 2165", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {

                // Steps that opened con may have thrown before they closed it, so it is closed
                // again here. Closing a connection that is already closed does nothing.
                con.Close();
            }
        }
        private void GETWESERIES()
        {
            try
            {
                cmd = new SqlCommand("GETWESERIES", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Transaction_Description", "Wastage");
                cmd.Parameters.AddWithValue("@Transaction_Location", cmbPOS.Text.Trim());
                cmd.Parameters.AddWithValue("@Session", session);
                cmd.Parameters.AddWithValue("@Firm", firm);
                // A varchar output parameter needs a size. A returned value longer than 30
                // characters is cut to 30.
                cmd.Parameters.Add("@CurrSeries", SqlDbType.VarChar, 30);
                cmd.Parameters["@CurrSeries"].Direction = ParameterDirection.Output;
                con.Open();
                cmd.ExecuteNonQuery();
                con.Close();
                // A database null in the output becomes an empty string, so txtRefNo is cleared
                // rather than left unchanged.
                txtRefNo.Text = cmd.Parameters["@CurrSeries"].Value.ToString();
            }
            catch (SqlException erq4)
            {
                MessageBox.Show(erq4.Message.ToString());
            }
            catch (Exception erq5)
            {
                MessageBox.Show(erq5.Message.ToString());
            }
            finally
            {

                con.Close();
            }
        }

        private void GETWECURRSERIES()
        {
            try
            {
                cmd = new SqlCommand("GETWECURRSERIES", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Transaction_Description", "Wastage");
                cmd.Parameters.AddWithValue("@Transaction_Location", cmbPOS.Text.Trim());
                cmd.Parameters.AddWithValue("@Session", session);
                cmd.Parameters.AddWithValue("@Firm", firm);
                cmd.Parameters.Add("@CurrNo", SqlDbType.VarChar, 30);
                cmd.Parameters["@CurrNo"].Direction = ParameterDirection.Output;
                con.Open();
                cmd.ExecuteNonQuery();
                con.Close();
                txtRefNo.Text = cmd.Parameters["@CurrNo"].Value.ToString();
            }
            catch (SqlException erq4)
            {
                MessageBox.Show(erq4.Message.ToString());
            }
            catch (Exception erq5)
            {
                MessageBox.Show(erq5.Message.ToString());
            }
            finally
            {

                con.Close();
            }
        }

        /// <summary>
        /// Blocks moving the window: a system move command is swallowed before the base handler
        /// sees it, and every other message passes through unchanged.
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message message)
        {
            const int WM_SYSCOMMAND = 0x0112;
            const int SC_MOVE = 0xF010;

            switch (message.Msg)
            {
                case WM_SYSCOMMAND:
                    // The low four bits of wParam in WM_SYSCOMMAND are reserved for the system, so
                    // they are masked off before the command is compared with SC_MOVE.
                    int command = message.WParam.ToInt32() & 0xfff0;
                    if (command == SC_MOVE)
                        return;
                    break;
            }

            base.WndProc(ref message);
        }

        private void Wastage_FormClosed(object sender, FormClosedEventArgs e)
        {
            Login frm = (Login)this.Owner;
        }
        /// <summary>
        /// The form closes only when the user confirms with OK. Cancel leaves it open with its grid
        /// untouched.
        /// </summary>
        private void btnExit_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Validates the entry fields in order: item code, then a non-zero quantity, then the
        /// description. After that it looks for a matching grid row and, when cqoh is "True",
        /// checks the quantity against on-hand limits. Every failure shows a tip or message and
        /// returns without calling ADDITEMGRID.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(txtCode.Text.Trim()))
                {
                    tooltip.ToolTipTitle = "Empty";
                    tooltip.Show("Please Enter Item Code", txtCode);
                    txtCode.Focus();
                }
                else if (numericUpDown1.Value == 0)
                {
                    tooltip.ToolTipTitle = "Wrong Input";
                    tooltip.Show("Quantity should be greater than 0", txtCode);
                    numericUpDown1.Focus();
                }
                else
                {
                    // An empty tax box maps to the code "NT". This value is also what the grid's
                    // tax column is compared against, so rows added without a tax match on "NT".
                    if (string.IsNullOrEmpty(cmbTax.Text.Trim()))
                    {
                        tax = "NT";
                    }
                    else
                    {
                        tax = cmbTax.Text.Trim();
                    }
                    strval = txtCode.Text;
                    // A grid row matches when code, description, tax, rate, MRP and UOM (columns
                    // 1, 2, 7, 11, 20 and 25) all equal the current entry. The loop does not stop
                    // early, so the last matching row sets rowindex, code and getQty. With no
                    // match, code and getQty keep their earlier values.
                    rowindex = -1;

                    foreach (DataGridViewRow drc in dgvWASTAGE.Rows)
                    {
                        if (drc.Cells[1].FormattedValue.ToString().Equals(strval) && drc.Cells[2].FormattedValue.ToString().Equals(txtIDesc.Text.Trim()) && drc.Cells[7].FormattedValue.ToString().Equals(tax) && drc.Cells[11].FormattedValue.ToString().Equals(txtRate.Text.Trim()) && drc.Cells[20].FormattedValue.ToString().Equals(txtMRP.Text.Trim()) && drc.Cells[25].FormattedValue.ToString().Equals(cmbUOM.Text))
                        {
                            rowindex = drc.Index;
                            code = dgvWASTAGE.Rows[rowindex].Cells[1].FormattedValue.ToString();
                            getQty = Convert.ToDouble(dgvWASTAGE.Rows[rowindex].Cells[5].FormattedValue.ToString());
                        }

                    }
                    // The description is checked only after the grid scan, so the scan may compare
                    // against an empty description before this rejection.
                    if (string.IsNullOrEmpty(txtIDesc.Text.Trim()))
                    {
                        tooltip.ToolTipTitle = "Empty";
                        tooltip.Show("Please Enter Description", txtIDesc);
                        txtIDesc.Focus();
                    }
                    else if (cqoh == "True")
                    {
                        if (modrowIndex != -1)
                        {
                            // Both quantities are compared as text. A double 5 prints "5", while a
                            // decimal holding 5.00 prints "5.00", so equal amounts with different
                            // scale fail this test and fall through to the limit checks.
                            if (getQty.ToString().Equals(numericUpDown1.Value.ToString()))
                            {
                                ADDITEMGRID();
                            }
                            else
                            {
                                if (!imactaltuom && modrowIndex == -1)
                                {
                                    if (((samemrp == "True") && (Convert.ToDouble(numericUpDown1.Value) > (Convert.ToDouble(label66.Text.Trim()))))
                                        || ((samemrp == "False") && (Convert.ToDouble(numericUpDown1.Value) > (Convert.ToDouble(label82.Text.Trim())))))
                                    {
                                        MessageBox.Show("Quantity should be less than or equal to Curr. QOH");
                                        numericUpDown1.Value = 1;
                                        numericUpDown1.Focus();
                                        numericUpDown1.Select(0, numericUpDown1.ToString().Length);
                                        return;
                                    }
                                }
                                // When a row is being modified and alternate UOMs are off, the
                                // limit is label49 with samemrp "True" and label66 with samemrp
                                // "False".
                                if (!imactaltuom && modrowIndex != -1)
                                {
                                    if (((samemrp == "True") && (Convert.ToDouble(numericUpDown1.Value) > (Convert.ToDouble(label49.Text.Trim()))))
                                        || ((samemrp == "False") && (Convert.ToDouble(numericUpDown1.Value) > (Convert.ToDouble(label66.Text.Trim())))))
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
                                    if (((samemrp == "True") && (cmbUOM.Text.Equals(uom) && (Convert.ToDouble(numericUpDown1.Value) > mcuom)))
                                        || ((samemrp == "False") && (cmbUOM.Text.Equals(uom) && (Convert.ToDouble(numericUpDown1.Value) > mrpcuom)))
                                        || ((samemrp == "True") && (cmbUOM.Text.Equals(alteruom) && (Convert.ToDouble(numericUpDown1.Value) > mcalteruom)))
                                        || ((samemrp == "False") && (cmbUOM.Text.Equals(alteruom) && (Convert.ToDouble(numericUpDown1.Value) > mrpcalteruom))))
                                    {
                                        MessageBox.Show("Quantity should be less than or equal to Curr. QOH");
                                        numericUpDown1.Value = 1;
                                        numericUpDown1.Focus();
                                        numericUpDown1.Select(0, numericUpDown1.ToString().Length);
                                        return;
                                    }
                                }
                                // When a row is being modified and alternate UOMs are on, the
                                // limit depends on which UOM the combo box shows: muom or mrpuom
                                // for uom, and malteruom or mrpalteruom for alteruom, chosen by
                                // samemrp. A UOM that matches neither name is not limited.
                                if (imactaltuom && modrowIndex != -1)
                                {
                                    if (((samemrp == "True") && (cmbUOM.Text.Equals(uom) && (Convert.ToDouble(numericUpDown1.Value) > muom)))
                                        || ((samemrp == "False") && (cmbUOM.Text.Equals(uom) && (Convert.ToDouble(numericUpDown1.Value) > mrpuom)))
                                        || ((samemrp == "True") && (cmbUOM.Text.Equals(alteruom) && (Convert.ToDouble(numericUpDown1.Value) > malteruom)))
                                        || ((samemrp == "False") && (cmbUOM.Text.Equals(alteruom) && (Convert.ToDouble(numericUpDown1.Value) > mrpalteruom))))
                                    {
                                        MessageBox.Show("Quantity should be less than or equal to Curr. QOH");
                                        numericUpDown1.Value = 1;
                                        numericUpDown1.Focus();
                                        numericUpDown1.Select(0, numericUpDown1.ToString().Length);
                                        return;
                                    }
                                }
                                // Reached only when none of the limit checks above has returned.
                                ADDITEMGRID();
                            }
                        }
                        else
                        {
                            // When modrowIndex is -1, the limits for a new item come from label66
                            // or label82 without alternate UOMs. For example, with samemrp
                            // "False", label82 "3.00" and quantity 4, the check 4 > 3 shows the
                            // message, resets the quantity to 1 and returns.
                            if (!imactaltuom && modrowIndex == -1)
                            {
                                if (((samemrp == "True") && (Convert.ToDouble(numericUpDown1.Value) > (Convert.ToDouble(label66.Text.Trim()))))
                                    || ((samemrp == "False") && (Convert.ToDouble(numericUpDown1.Value) > (Convert.ToDouble(label82.Text.Trim())))))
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
                                if (((samemrp == "True") && (Convert.ToDouble(numericUpDown1.Value) > (Convert.ToDouble(label49.Text.Trim()))))
                                    || ((samemrp == "False") && (Convert.ToDouble(numericUpDown1.Value) > (Convert.ToDouble(label66.Text.Trim())))))
                                {
                                    MessageBox.Show("Quantity should be less than or equal to Curr. QOH");
                                    numericUpDown1.Value = 1;
                                    numericUpDown1.Focus();
                                    numericUpDown1.Select(0, numericUpDown1.ToString().Length);
                                    return;
                                }
                            }
                            // For a new item with alternate UOMs, the limit is mcuom or mrpcuom
                            // for uom, and mcalteruom or mrpcalteruom for alteruom. samemrp
                            // chooses the first or the second in each pair.
                            if (imactaltuom && modrowIndex == -1)
                            {
                                if (((samemrp == "True") && (cmbUOM.Text.Equals(uom) && (Convert.ToDouble(numericUpDown1.Value) > mcuom)))
                                    || ((samemrp == "False") && (cmbUOM.Text.Equals(uom) && (Convert.ToDouble(numericUpDown1.Value) > mrpcuom)))
                                    || ((samemrp == "True") && (cmbUOM.Text.Equals(alteruom) && (Convert.ToDouble(numericUpDown1.Value) > mcalteruom)))
                                    || ((samemrp == "False") && (cmbUOM.Text.Equals(alteruom) && (Convert.ToDouble(numericUpDown1.Value) > mrpcalteruom))))
                                {
                                    // On failure the quantity goes back to 1 and focus returns to
                                    // the box so the user can enter a smaller amount. Nothing is
                                    // added to the grid.
                                    MessageBox.Show("Quantity should be less than or equal to Curr. QOH");
                                    numericUpDown1.Value = 1;
                                    numericUpDown1.Focus();
                                    numericUpDown1.Select(0, numericUpDown1.ToString().Length);
                                    return;
                                }
                            }
                            if (imactaltuom && modrowIndex != -1)
                            {
                                if (((samemrp == "True") && (cmbUOM.Text.Equals(uom) && (Convert.ToDouble(numericUpDown1.Value) > muom)))
                                    || ((samemrp == "False") && (cmbUOM.Text.Equals(uom) && (Convert.ToDouble(numericUpDown1.Value) > mrpuom)))
                                    || ((samemrp == "True") && (cmbUOM.Text.Equals(alteruom) && (Convert.ToDouble(numericUpDown1.Value) > malteruom)))
                                    || ((samemrp == "False") && (cmbUOM.Text.Equals(alteruom) && (Convert.ToDouble(numericUpDown1.Value) > mrpalteruom))))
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
                        ADDITEMGRID();
                    }
                }
            }
            catch (SqlException srx)
            {
                MessageBox.Show(srx.Message, "Error 2326", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception csa)
            {
                MessageBox.Show(csa.Message, "Error 2330", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Closes con in case ADDITEMGRID or the grid checks left it open.
                con.Close();
            }
        }

        #endregion

        #region  GET VAT


        /// <summary>
        /// Turns the tax structure code held in tax into the vat, vat1 and vat2 factors, and also
        /// sets taxon, stax, cumtype and Structaxtype. For an "On Tax" structure, vat1 comes from
        /// the row pointed to by Tax_Serial_No, vat2 from the structure's own row, and vat is their
        /// sum. Any other structure uses its own factor as vat.
        /// </summary>
        private void GetVAT()
        {
            try
            {

                string getTaxOn = "select TaxOn from APOS_Tax_Structure where Tax_Structure_Code=@Tax_Structure_Code";
                da = new SqlDataAdapter(getTaxOn, con);
                // A null tax is sent as an empty string, because AddWithValue with a null value
                // would leave the parameter without a value.
                da.SelectCommand.Parameters.AddWithValue("@Tax_Structure_Code", tax ?? "");
                dsTXN = new DataSet();
                da.Fill(dsTXN, "APOS_Tax_Structure");
                if (dsTXN.Tables["APOS_Tax_Structure"].Rows.Count > 0)
                {
                    taxon = dsTXN.Tables["APOS_Tax_Structure"].Rows[0]["TaxOn"].ToString();
                    if (taxon == "On Tax")
                    {
                        string Tax_Serial_No = "select Tax_Serial_No from APOS_Tax_Structure where Tax_Structure_Code=@Tax_Structure_Code";
                        da = new SqlDataAdapter(Tax_Serial_No, con);
                        da.SelectCommand.Parameters.AddWithValue("@Tax_Structure_Code", tax ?? "");
                        dsTSN = new DataSet();
                        da.Fill(dsTSN, "APOS_Tax_Structure");
                        // Rows[0] is read without a count check. The TaxOn query above has already
                        // found a row for the same code.
                        tsn = dsTSN.Tables["APOS_Tax_Structure"].Rows[0]["Tax_Serial_No"].ToString();
                        // A serial number of "0" or empty means there is no linked structure, so
                        // all three factors become zero. Structaxtype is not reset on this path.
                        if (tsn != "0" && !string.IsNullOrEmpty(tsn))
                        {
                            // The linked row is found by S_No. Its factor becomes vat1, and its
                            // attributes go into stax, cumtype and Structaxtype, not into the "1"
                            // fields.
                            string getETAXPERCENTAGE = "select Status,Factor,STax,TaxOn,Cummulative_Type,Tax_Type from APOS_Tax_Structure where S_No=@S_No";
                            da = new SqlDataAdapter(getETAXPERCENTAGE, con);
                            da.SelectCommand.Parameters.AddWithValue("@S_No", tsn);
                            dsETAX = new DataSet();
                            da.Fill(dsETAX, "APOS_Tax_Structure");
                            if (dsETAX.Tables["APOS_Tax_Structure"].Rows.Count > 0)
                            {
                                taxon1 = dsETAX.Tables["APOS_Tax_Structure"].Rows[0]["TaxOn"].ToString();
                                stax = dsETAX.Tables["APOS_Tax_Structure"].Rows[0]["STax"].ToString();
                                cumtype = dsETAX.Tables["APOS_Tax_Structure"].Rows[0]["Cummulative_Type"].ToString();
                                Structaxtype = dsETAX.Tables["APOS_Tax_Structure"].Rows[0]["Tax_Type"].ToString();
                                string GETFACTOR1 = dsETAX.Tables["APOS_Tax_Structure"].Rows[0]["Factor"].ToString();
                                // A tax-free sale flag of "True" zeroes the factor, and "False"
                                // parses it, with an empty factor giving 0. Any other flag value
                                // leaves vat1 as it was.
                                if (taxenbl == "True")
                                {
                                    vat1 = 0;
                                }
                                if (taxenbl == "False")
                                {
                                    if (string.IsNullOrEmpty(GETFACTOR1))
                                    {
                                        vat1 = 0;
                                    }
                                    else
                                    {
                                        vat1 = Convert.ToDouble(GETFACTOR1);
                                    }
                                }
                            }
                            else
                            {
                                vat1 = 0;
                                Structaxtype = "N-NonTaxable";
                            }

                            // The structure's own row supplies vat2 and fills taxon, stax1,
                            // cumtype1, Structaxtype1 and taxod, so both rows' attributes are kept
                            // side by side.
                            string getTAX1 = "select Factor,TaxOn,STax,Cummulative_Type,Tax_Type,Tax_Code,TaxOnDiscount from APOS_Tax_Structure where Tax_Structure_Code=@Tax_Structure_Code";
                            da = new SqlDataAdapter(getTAX1, con);
                            da.SelectCommand.Parameters.AddWithValue("@Tax_Structure_Code", tax ?? "");
                            dsFACTOR1 = new DataSet();
                            da.Fill(dsFACTOR1, "APOS_Tax_Structure");
                            if (dsFACTOR1.Tables["APOS_Tax_Structure"].Rows.Count > 0)
                            {
                                taxon = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["TaxOn"].ToString();
                                stax1 = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["STax"].ToString();
                                cumtype1 = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["Cummulative_Type"].ToString();
                                Structaxtype1 = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["Tax_Type"].ToString();
                                taxod = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["TaxOnDiscount"].ToString();
                                string GETFACTOR2 = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["Factor"].ToString();
                                if (taxenbl == "True")
                                {
                                    vat2 = 0;
                                }
                                if (taxenbl == "False")
                                {
                                    if (string.IsNullOrEmpty(GETFACTOR2))
                                    {
                                        vat2 = 0;
                                    }
                                    else
                                    {
                                        vat2 = Convert.ToDouble(GETFACTOR2);
                                    }
                                }

                            }
                            // For example, a linked factor of 5 and an own factor of 2 give vat 7,
                            // vat1 5 and vat2 2.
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
                        // In the plain case the structure's own factor is the whole vat, and vat1
                        // and vat2 are forced to 0 so that earlier linked values do not carry
                        // over.
                        string getTAX3 = "select Factor,TaxOn,STax,Cummulative_Type,Tax_Type from APOS_Tax_Structure where Tax_Structure_Code=@Tax_Structure_Code";
                        da = new SqlDataAdapter(getTAX3, con);
                        da.SelectCommand.Parameters.AddWithValue("@Tax_Structure_Code", tax ?? "");
                        dsFACTOR2 = new DataSet();
                        da.Fill(dsFACTOR2, "APOS_Tax_Structure");
                        if (dsFACTOR2.Tables["APOS_Tax_Structure"].Rows.Count > 0)
                        {
                            taxon = dsFACTOR2.Tables["APOS_Tax_Structure"].Rows[0]["TaxOn"].ToString();
                            stax = dsFACTOR2.Tables["APOS_Tax_Structure"].Rows[0]["STax"].ToString();
                            cumtype = dsFACTOR2.Tables["APOS_Tax_Structure"].Rows[0]["Cummulative_Type"].ToString();
                            Structaxtype = dsFACTOR2.Tables["APOS_Tax_Structure"].Rows[0]["Tax_Type"].ToString();
                            string GETFACTOR3 = dsFACTOR2.Tables["APOS_Tax_Structure"].Rows[0]["Factor"].ToString();
                            if (taxenbl == "True")
                            {
                                vat = 0;
                                vat1 = 0;
                                vat2 = 0;
                            }
                            if (taxenbl == "False")
                            {
                                if (string.IsNullOrEmpty(GETFACTOR3))
                                {
                                    vat = 0;
                                    vat1 = 0;
                                    vat2 = 0;
                                }
                                else
                                {
                                    vat = Convert.ToDouble(GETFACTOR3);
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
                    // An unknown tax code is treated as non-taxable, with every factor set to 0.
                    vat = 0;
                    vat1 = 0;
                    vat2 = 0;
                    Structaxtype = "N-NonTaxable";
                }
            }
            catch (SqlException coerr)
            {
                MessageBox.Show(coerr.Message, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception coerr)
            {
                MessageBox.Show(coerr.Message, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {

                // The adapters open and close con by themselves when it starts closed. This Close
                // covers paths where con was left open before GetVAT ran.
                con.Close();
            }
        }

        #endregion
    }
}
