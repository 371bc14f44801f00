/*
 * Supports the item-entry side of a point-of-sale sale-return form, using SQL Server stored
 * procedures and parameterised queries. It fetches customer and bill series numbers, checks for an
 * active automatic discount, and reads attribute flags that show or hide service-charge and cost
 * fields. It also fills bill-number autocomplete, validates an entered item before handing it to
 * the add or modify path, and works out tax factors for the item's tax structure. Every database
 * method reuses the form-wide con, cmd, da and ds fields, so each call replaces the previous
 * command, adapter and data set. Each method closes con when it finishes, whatever the outcome.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Text.RegularExpressions;

namespace POS
{
    public partial class SALERETURN : Form
    {
        /// <summary>
        /// Selects the customer option and asks the GETCUSTSERIES procedure for the current
        /// "Customer Code" series, placing the returned value in txtCustomer.
        /// </summary>
        void GETCUSTSERIES()
        {
            try
            {
                rbtnCUSTN.Checked = true;
                // The series comes back through a 30-character VarChar output parameter; its value
                // can be read after ExecuteNonQuery even though the connection is already closed.
                cmd = new SqlCommand("GETCUSTSERIES", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Transaction_Description", "Customer Code");
                cmd.Parameters.Add("@CurrSeries", SqlDbType.VarChar, 30);
                cmd.Parameters["@CurrSeries"].Direction = ParameterDirection.Output;
                con.Open();
                cmd.ExecuteNonQuery();
                con.Close();
                txtCustomer.Text = cmd.Parameters["@CurrSeries"].Value.ToString();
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
        /// Sets cdisccode and cdisctype from the first active automatic discount for this POS code
        /// and firm; "N" in both marks that none applies.
        /// </summary>
        void DISCCHECK()
        {
            try
            {
                // A row matches only when the current date lies within FrmDate–ToDate, the time of
                // day lies within FrmTime–ToTime, and today's lower-cased weekday name is one of
                // the comma-separated entries in Discday.
                string SQ1 = "select DiscCode,DiscType from AUTO_CHECKDISC where POS_Code=@POS_Code and Firm=@Firm and Active='Active' and (getdate() between FrmDate and ToDate) and (convert(time,getdate()) between FrmTime and ToTime) and Lower(datename(dw,getdate())) in (select [DATA] from [dbo].[Split](Discday,','))";
                da = new SqlDataAdapter(SQ1, con);
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                // Fill opens and closes the connection itself when it finds it closed, so no
                // explicit Open is needed here.
                da.Fill(ds, "AUTO_CHECKDISC");
                // If several discounts match, only the first returned row is used. On an exception
                // both fields keep their earlier values.
                if (ds.Tables["AUTO_CHECKDISC"].Rows.Count > 0)
                {
                    cdisccode = ds.Tables["AUTO_CHECKDISC"].Rows[0]["DiscCode"].ToString();
                    cdisctype = ds.Tables["AUTO_CHECKDISC"].Rows[0]["DiscType"].ToString();
                }
                else
                {
                    cdisccode = "N";
                    cdisctype = "N";
                }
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
        /// Reads two per-machine, per-firm attributes through ATTRIBUTESRECORD and sets the
        /// visibility of the matching controls from their "Active" value.
        /// </summary>
        void SHOWVISIBLE()
        {
            try
            {
                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "Show POS Service Charge");
                da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_Attributes");
                // A missing attribute row counts as "False".
                if (ds.Tables[0].Rows.Count > 0)
                {
                    showSChrg = ds.Tables[0].Rows[0]["Active"].ToString();
                }
                else
                {
                    showSChrg = "False";
                }

                // The command and adapter are rebuilt for the second attribute so parameters from
                // the first call are not carried over.
                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "Show Purchase Cost");
                da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_Attributes");
                if (ds.Tables[0].Rows.Count > 0)
                {
                    showpcost = ds.Tables[0].Rows[0]["Active"].ToString();
                }
                else
                {
                    showpcost = "False";
                }

                // Only the exact string "True" shows the controls; any other text, including other
                // casing, hides them.
                if (showSChrg == "True")
                {
                    label56.Visible = true;
                    txtInsurance.Visible = true;
                    label57.Visible = true;
                    txtPF.Visible = true;
                    label4.Visible = true;
                    txtFreight.Visible = true;
                }
                else
                {
                    label56.Visible = false;
                    txtInsurance.Visible = false;
                    label57.Visible = false;
                    txtPF.Visible = false;
                    label4.Visible = false;
                    txtFreight.Visible = false;
                }

                if (showpcost == "True")
                {
                    label46.Visible = true;
                    label47.Visible = true;
                }
                else
                {
                    label46.Visible = false;
                    label47.Visible = false;
                }
            }
            catch (SqlException ex)
            {
                // Errors are not shown here. If the first lookup fails, the second is skipped and
                // control visibility stays as it was.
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

        /// <summary>
        /// Loads every non-cancelled bill number for the current session, POS code and firm into
        /// txtBillNo's suggestion list.
        /// </summary>
        void CNBIND()
        {
            try
            {
                AutoCompleteStringCollection AutoTxt = new AutoCompleteStringCollection();

                string SQ5 = "select Bill_No from APOS_CreditPrint where Bill_Status<>'Cancelled' and Session=@Session and POS_Code=@POS_Code and Firm=@Firm";
                da = new SqlDataAdapter(SQ5, con);
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                da.SelectCommand.Parameters.AddWithValue("@Session", session);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                dt = new DataTable();
                da.Fill(dt);
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    AutoTxt.Add(dt.Rows[i][0].ToString());
                }
                // Suggest mode lists matches in a drop-down without auto-completing the typed
                // text.
                txtBillNo.AutoCompleteMode = AutoCompleteMode.Suggest;
                txtBillNo.AutoCompleteSource = AutoCompleteSource.CustomSource;
                txtBillNo.AutoCompleteCustomSource = AutoTxt;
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

        /// <summary>
        /// Hides the alert, then starts timer3 to show it again after 3000 ms; together with
        /// timer3_Tick this makes the alert blink on and off every three seconds.
        /// </summary>
        private void timer2_Tick(object sender, EventArgs e)
        {
            timer2.Stop();
            toolStripAlert.Visible = false;
            timer3.Interval = 3000;
            // Removing the handler before adding it keeps exactly one subscription, so repeated
            // ticks do not stack extra handler calls.
            timer3.Tick -= new System.EventHandler(timer3_Tick);
            timer3.Tick += new System.EventHandler(timer3_Tick);
            timer3.Start();
            // DoEvents lets the form repaint the visibility change straight away.
            Application.DoEvents();
        }

        /// <summary>
        /// Counterpart of timer2_Tick: shows the alert and hands control back to timer2, which
        /// hides it 3000 ms later.
        /// </summary>
        private void timer3_Tick(object sender, EventArgs e)
        {
            timer3.Stop();
            toolStripAlert.Visible = true;
            timer2.Interval = 3000;
            timer2.Tick -= new System.EventHandler(timer2_Tick);
            timer2.Tick += new System.EventHandler(timer2_Tick);
            timer2.Start();
            Application.DoEvents();
        }

        /// <summary>
        /// Routes the button by the trimmed operation text. "New" adds, "Modify" modifies, "Cancel"
        /// only warns, and any other text does nothing.
        /// </summary>
        private void btnADD_Click(object sender, EventArgs e)
        {
            if (cmbOperation.Text.Trim().Equals("New"))
            {
                BUTTONADD();
            }

            if (cmbOperation.Text.Trim().Equals("Modify"))
            {
                BUTTONMODIFY();
            }

            if (cmbOperation.Text.Trim().Equals("Cancel"))
            {
                MessageBox.Show("YOU CAN'T DO ANYTHING WITH CANCEL OPERATION");
            }
        }

        /// <summary>
        /// Validates the entered item for a new line and, if every check passes, continues to
        /// GETIBDETAIL.
        /// </summary>
        void BUTTONADD()
        {
            try
            {
                // When bcprice is "True", sellqoh takes the entered rate; otherwise it is "0".
                if (bcprice == "True")
                {
                    sellqoh = txtRate.Text.Trim();
                }
                else
                {
                    sellqoh = "0";
                }

                custlimit = "0";

                Regex isnumber = new Regex("^[0-9]*$");

                // The checks run in order and stop at the first failure, which shows a tooltip or
                // message and moves focus; nothing is added in that case.
                if (string.IsNullOrEmpty(txtSNo.Text.Trim()))
                {
                    this.tooltip.ToolTipTitle = "Empty";
                    this.tooltip.Show("Please Enter Serial No.", this.txtSNo);

                    txtSNo.Focus();
                }
                else if (string.IsNullOrEmpty(txtCode.Text.Trim()))
                {
                    this.tooltip.ToolTipTitle = "Empty";
                    this.tooltip.Show("Item Code Should not blank", this.txtCode);

                    txtCode.Focus();
                }
                else if (string.IsNullOrEmpty(txtRate.Text.Trim()))
                {
                    this.tooltip.ToolTipTitle = "Empty";
                    this.tooltip.Show("Item Rate Shouldn't Empty", this.txtRate);

                    txtRate.Focus();
                }
                else if (string.IsNullOrEmpty(numericUpDown1.Value.ToString()))
                {
                    MessageBox.Show("Please Enter Quantity");
                    numericUpDown1.Focus();
                }
                else if (string.IsNullOrEmpty(txtDescription.Text.Trim()))
                {
                    
                    this.tooltip.ToolTipTitle = "Empty";
                    this.tooltip.Show("Item Description Should not blank", this.txtDescription);

                    txtCode.Focus();
                }
                else if (DateTime.Parse(DateTime.Now.ToShortDateString()) > DateTime.Parse(itemexpiry))
                {
                    MessageBox.Show("You can't return item because item has been expired");
                    txtCode.Text = "";
                    txtCode.Focus();
                }
                else
                {
                    // Reached only when every field check passes and the item has not expired.
                    GETIBDETAIL();
                }
                
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message.ToString(), "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(), "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// Runs the same validation and rate handling as BUTTONADD, but passes a valid item to
        /// GETIBMDETAIL for the modify path.
        /// </summary>
        void BUTTONMODIFY()
        {
            try
            {
                if (bcprice == "True")
                {
                    sellqoh = txtRate.Text.Trim();
                }
                else
                {
                    sellqoh = "0";
                }

                custlimit = "0";

                Regex isnumber = new Regex("^[0-9]*$");

                if (string.IsNullOrEmpty(txtSNo.Text.Trim()))
                {
                    this.tooltip.ToolTipTitle = "Empty";
                    this.tooltip.Show("Please Enter Serial No.", this.txtSNo);

                    txtSNo.Focus();
                }
                else if (string.IsNullOrEmpty(txtCode.Text.Trim()))
                {
                    this.tooltip.ToolTipTitle = "Empty";
                    this.tooltip.Show("Item Code Should not blank", this.txtCode);

                    txtCode.Focus();
                }
                else if (string.IsNullOrEmpty(txtRate.Text.Trim()))
                {
                    this.tooltip.ToolTipTitle = "Empty";
                    this.tooltip.Show("Item Rate Shouldn't Empty", this.txtRate);

                    txtRate.Focus();
                }
                else if (string.IsNullOrEmpty(numericUpDown1.Value.ToString()))
                {
                    MessageBox.Show("Please Enter Quantity");
                    numericUpDown1.Focus();
                }
                else if (string.IsNullOrEmpty(txtDescription.Text.Trim()))
                {

                    this.tooltip.ToolTipTitle = "Empty";
                    this.tooltip.Show("Item Description Should not blank", this.txtDescription);

                    txtCode.Focus();
                }
                else if (DateTime.Parse(DateTime.Now.ToShortDateString()) > DateTime.Parse(itemexpiry))
                {
                    MessageBox.Show("You can't return item because item has been expired");
                    txtCode.Text = "";
                    txtCode.Focus();
                }
                else
                {
                    GETIBMDETAIL();
                }
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// Reports whether the bill series for this POS code, order type, session and firm is
        /// marked manual. It also stores the raw flag in manual.
        /// </summary>
        public bool CheckManual()
        {
            try
            {
                string SQ4 = "select Manual from APOS_Series_Master where POS_Code=@POS_Code and OrderBill=@OrderBill and Session=@Session and Firm=@Firm";
                da = new SqlDataAdapter(SQ4, con);
                // Null values are replaced by empty strings so each parameter always carries a
                // value; firm is passed as is.
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode ?? "");
                da.SelectCommand.Parameters.AddWithValue("@OrderBill", type ?? "");
                da.SelectCommand.Parameters.AddWithValue("@Session", session ?? "");
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_Series_Master");
                if (ds.Tables["APOS_Series_Master"].Rows.Count > 0)
                {
                    manual = ds.Tables["APOS_Series_Master"].Rows[0]["Manual"].ToString();
                    // Only "Y" counts as manual. A different value, no matching row, or any
                    // exception all give false.
                    if (manual == "Y")
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Makes sure the return has a bill number and then recalculates tax and totals for the
        /// item.
        /// </summary>
        void addItemGrid()
        {
            try
            {
                // sbs selects the series variant: "Y" sends SBS "Y" with Type "1", and anything
                // else sends SBS "N" with Type "0".
                if (sbs == "Y")
                {
                    // An existing bill number is kept, so GETCREDIT is asked for a new number only
                    // while txtBillNo is empty.
                    if (!string.IsNullOrEmpty(txtBillNo.Text.Trim()))
                    {
                        GetVAT();
                        GetCalculate();
                    }
                    else
                    {
                        cmd = new SqlCommand("GETCREDIT", con);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@OrderBill", type);
                        cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                        cmd.Parameters.AddWithValue("@SBS", "Y");
                        cmd.Parameters.AddWithValue("@Type", "1");
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        cmd.Parameters.Add("@CurrSeries", SqlDbType.VarChar, 30);
                        cmd.Parameters["@CurrSeries"].Direction = ParameterDirection.Output;
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();
                        // The returned series becomes the bill number, so later items in the same
                        // bill skip the GETCREDIT call.
                        txtBillNo.Text = cmd.Parameters["@CurrSeries"].Value.ToString();
                        // GetVAT runs first so the tax fields it sets are current before
                        // GetCalculate is called.
                        GetVAT();
                        GetCalculate();
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(txtBillNo.Text.Trim()))
                    {
                        GetVAT();
                        GetCalculate();
                    }
                    else
                    {
                        cmd = new SqlCommand("GETCREDIT", con);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@OrderBill", type);
                        cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                        cmd.Parameters.AddWithValue("@SBS", "N");
                        cmd.Parameters.AddWithValue("@Type", "0");
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        cmd.Parameters.Add("@CurrSeries", SqlDbType.VarChar, 30);
                        cmd.Parameters["@CurrSeries"].Direction = ParameterDirection.Output;
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();
                        txtBillNo.Text = cmd.Parameters["@CurrSeries"].Value.ToString();
                        GetVAT();
                        GetCalculate();
                    }
                }
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message.ToString(), "Error 40046", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(), "Error 40046", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// The modify path needs no new bill number; it refreshes the tax fields and then calls
        /// ModifyGetCalculate.
        /// </summary>
        void addModifyItemGrid()
        {
            GetVAT();
            ModifyGetCalculate();
        }

        /// <summary>
        /// Sets vat, vat1 and vat2 from the tax structure in taxcode, along with the related stax,
        /// cumtype and tax-type fields. It reads only the first row of each result.
        /// </summary>
        void GetVAT()
        {
            try
            {
                string qry3 = "select TaxOn from APOS_Tax_Structure where Tax_Structure_Code=@Tax_Structure_Code";
                da = new SqlDataAdapter(qry3, con);
                da.SelectCommand.Parameters.AddWithValue("@Tax_Structure_Code", taxcode ?? "");
                dsTXN = new DataSet();
                da.Fill(dsTXN, "APOS_Tax_Structure");
                // With no row for the code, all rates are zero and the item is treated as
                // "N-NonTaxable".
                if (dsTXN.Tables["APOS_Tax_Structure"].Rows.Count > 0)
                {
                    taxon = dsTXN.Tables["APOS_Tax_Structure"].Rows[0]["TaxOn"].ToString();
                    // An "On Tax" structure adds the factor of a second structure row, referenced
                    // by its Tax_Serial_No, to its own factor.
                    if (taxon == "On Tax")
                    {
                        string qry1 = "select Tax_Serial_No from APOS_Tax_Structure where Tax_Structure_Code=@Tax_Structure_Code";
                        da = new SqlDataAdapter(qry1, con);
                        da.SelectCommand.Parameters.AddWithValue("@Tax_Structure_Code", taxcode ?? "");
                        dsTSN = new DataSet();
                        da.Fill(dsTSN, "APOS_Tax_Structure");
                        // No row-count check is made here because the previous query already found
                        // a row for this code.
                        tsn = dsTSN.Tables["APOS_Tax_Structure"].Rows[0]["Tax_Serial_No"].ToString();
                        // A serial of "0" or an empty serial means nothing is referenced, and all
                        // three rates become zero.
                        if ((tsn != "0") && (!string.IsNullOrEmpty(tsn)))
                        {
                            string qry12 = "select Status,Factor,STax,TaxOn,Cummulative_Type,Tax_Type from APOS_Tax_Structure where S_No=@S_No";
                            da = new SqlDataAdapter(qry12, con);
                            da.SelectCommand.Parameters.AddWithValue("@S_No", tsn);
                            dsETAX = new DataSet();
                            da.Fill(dsETAX, "APOS_Tax_Structure");
                            if (dsETAX.Tables["APOS_Tax_Structure"].Rows.Count > 0)
                            {
                                // Fields from the referenced row go into stax, cumtype and
                                // Structaxtype, while the structure's own row later fills the
                                // fields ending in 1.
                                taxon1 = dsETAX.Tables["APOS_Tax_Structure"].Rows[0]["TaxOn"].ToString();
                                stax = dsETAX.Tables["APOS_Tax_Structure"].Rows[0]["STax"].ToString();
                                cumtype = dsETAX.Tables["APOS_Tax_Structure"].Rows[0]["Cummulative_Type"].ToString();
                                Structaxtype = dsETAX.Tables["APOS_Tax_Structure"].Rows[0]["Tax_Type"].ToString();
                                string text = dsETAX.Tables["APOS_Tax_Structure"].Rows[0]["Factor"].ToString();
                                // taxenbl "True" zeroes the rate and "False" uses the factor. Any
                                // other value leaves vat1 as it was from an earlier call.
                                if (taxenbl == "True")
                                {
                                    vat1 = 0;
                                }
                                if (taxenbl == "False")
                                {
                                    if (String.IsNullOrEmpty(text))
                                    {
                                        vat1 = 0;
                                    }
                                    else
                                    {
                                        vat1 = Convert.ToDouble(text);
                                    }
                                }
                            }
                            else
                            {
                                vat1 = 0;
                                Structaxtype = "N-NonTaxable";
                            }

                            string qry2 = "select Factor,TaxOn,STax,Cummulative_Type,Tax_Type,Tax_Code,TaxOnDiscount from APOS_Tax_Structure where Tax_Structure_Code=@Tax_Structure_Code";
                            da = new SqlDataAdapter(qry2, con);
                            da.SelectCommand.Parameters.AddWithValue("@Tax_Structure_Code", taxcode ?? "");
                            dsFACTOR1 = new DataSet();
                            da.Fill(dsFACTOR1, "APOS_Tax_Structure");
                            if (dsFACTOR1.Tables["APOS_Tax_Structure"].Rows.Count > 0)
                            {
                                taxon = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["TaxOn"].ToString();
                                stax1 = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["STax"].ToString();
                                cumtype1 = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["Cummulative_Type"].ToString();
                                Structaxtype1 = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["Tax_Type"].ToString();
                                // taxod (TaxOnDiscount) is read only on this "On Tax" path.
                                taxod = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["TaxOnDiscount"].ToString();
                                string text1 = dsFACTOR1.Tables["APOS_Tax_Structure"].Rows[0]["Factor"].ToString();

                                if (taxenbl == "True")
                                {
                                    vat2 = 0;
                                }
                                if (taxenbl == "False")
                                {
                                    if (String.IsNullOrEmpty(text1))
                                    {
                                        vat2 = 0;
                                    }
                                    else
                                    {
                                        vat2 = Convert.ToDouble(text1);
                                    }
                                }
                            }
                            // The combined rate is the sum: for example, a referenced factor of 5
                            // and an own factor of 12 give vat = 17, vat1 = 5 and vat2 = 12.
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
                        // For any other TaxOn value, the structure's own factor alone becomes vat,
                        // and vat1 and vat2 are zero.
                        string qry2 = "select Factor,TaxOn,STax,Cummulative_Type,Tax_Type from APOS_Tax_Structure where Tax_Structure_Code=@Tax_Structure_Code";
                        da = new SqlDataAdapter(qry2, con);
                        da.SelectCommand.Parameters.AddWithValue("@Tax_Structure_Code", taxcode ?? "");
                        dsFACTOR2 = new DataSet();
                        da.Fill(dsFACTOR2, "APOS_Tax_Structure");
                        if (dsFACTOR2.Tables["APOS_Tax_Structure"].Rows.Count > 0)
                        {
                            taxon = dsFACTOR2.Tables["APOS_Tax_Structure"].Rows[0]["TaxOn"].ToString();
                            stax = dsFACTOR2.Tables["APOS_Tax_Structure"].Rows[0]["STax"].ToString();
                            cumtype = dsFACTOR2.Tables["APOS_Tax_Structure"].Rows[0]["Cummulative_Type"].ToString();
                            Structaxtype = dsFACTOR2.Tables["APOS_Tax_Structure"].Rows[0]["Tax_Type"].ToString();
                            string text = dsFACTOR2.Tables["APOS_Tax_Structure"].Rows[0]["Factor"].ToString();
                            if (taxenbl == "True")
                            {
                                vat = 0;
                                vat1 = 0;
                                vat2 = 0;
                            }
                            if (taxenbl == "False")
                            {
                                if (String.IsNullOrEmpty(text))
                                {
                                    vat = 0;
                                    vat1 = 0;
                                    vat2 = 0;
                                }
                                else
                                {
                                    vat = Convert.ToDouble(text);
                                    vat1 = 0;
                                    vat2 = 0;
                                }
                            }
                        }
                        else
                        {
                            // This branch is reached only if the row seen by the first query is no
                            // longer returned; the item is then treated as non-taxable with zero
                            // rates.
                            vat = 0;
                            vat1 = 0;
                            vat2 = 0;
                            Structaxtype = "N-NonTaxable";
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
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message.ToString(), "ERROR 40067", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(), "ERROR 40067", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                con.Close();
            }
        }
    }
}
