/*
 * Handles the sale-return form's till setup and keystroke rules. Picking a POS resolves the POS
 * code, location, settlement mode, commission and bill-number suggestions from the database. Those
 * values sit in shared fields (getposcode, defloc, sbs, commper, commamt), and later item and MRP
 * lookups and the payment-mode window read them. The remaining handlers hold read-only totals,
 * limit numeric boxes to digits and one decimal point, and look up customer and price data as text
 * changes. Every query runs on the shared connection con, which is closed again in finally blocks.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using CrystalDecisions.Shared;
using POS.Report;

namespace POS
{
    public partial class SALERETURN : System.Windows.Forms.Form
    {
        /// <summary>
        /// Runs one query on every change of the MRP text. It finds the row for the current item
        /// code, MRP, POS code, location and firm, then fills quantity on hand, rate and purchase
        /// cost (label47) and sets itemexpiry.
        /// </summary>
        private void txtMRP_TextChanged(object sender, EventArgs e)
        {
            try
            {
                string s = "select QOH,Pur_Cost,Expiry_Date,Rate_F from APOS_TempRate where Item_Code=@Item_Code and MRP=@MRP and POS_Code=@POS_Code and Location=@Location and Firm=@Firm";
                da = new SqlDataAdapter(s, con);
                da.SelectCommand.Parameters.AddWithValue("@Item_Code", txtCode.Text.Trim());
                da.SelectCommand.Parameters.AddWithValue("@MRP", txtMRP.Text.Trim());
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                dsGMRP = new DataSet();
                da.Fill(dsGMRP, "APOS_TempRate");
                // Only the first matching row is used. If the same item and MRP appear more than
                // once, the extra rows are ignored.
                if (dsGMRP.Tables["APOS_TempRate"].Rows.Count > 0)
                {
                    // When expiry tracking is off (expire is not "Y"), the expiry becomes
                    // tomorrow. Here it comes from DateTime.ToString, so it carries a time part,
                    // unlike the short-date string set in the no-match branch below.
                    if (expire == "Y")
                    {
                        itemexpiry = dsGMRP.Tables["APOS_TempRate"].Rows[0]["Expiry_Date"].ToString();
                    }
                    else
                    {
                        itemexpiry = DateTime.Now.ToShortDateString();
                        itemexpiry = DateTime.Parse(itemexpiry).AddDays(1).ToString();
                    }

                    txtQOH.Text = dsGMRP.Tables["APOS_TempRate"].Rows[0]["QOH"].ToString();
                    txtRate.Text = dsGMRP.Tables["APOS_TempRate"].Rows[0]["Rate_F"].ToString();
                    label47.Text = dsGMRP.Tables["APOS_TempRate"].Rows[0]["Pur_Cost"].ToString();
                }
                else
                {
                    // No stock row for this item and MRP means zero on hand, no rate and no cost.
                    // The expiry still defaults to tomorrow, so later code always finds a date in
                    // itemexpiry.
                    txtQOH.Text = "0";
                    label47.Text = "";
                    txtRate.Text = "";
                    itemexpiry = DateTime.Now.AddDays(1).ToShortDateString();
                }
            }
            catch (SqlException s1)
            {
                // The full exception text, stack trace included, is shown here, not just the
                // message as in the other handlers.
                MessageBox.Show(s1.ToString());
            }
            catch (Exception e1)
            {
                MessageBox.Show(e1.ToString());
            }
        }
        private void btnClose_Click(object sender, EventArgs e)
        {
            // Both close buttons ask the same OK/Cancel question. Only OK closes the form.
            if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
            {
                this.Close();
            }
        }
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
            {
                this.Close();
            }
        }
        private void txtBillNo_KeyPress(object sender, KeyPressEventArgs e)
        {
            // The bill number can be typed only when the operation is Modify or Cancel. In New
            // mode every key is swallowed, so the number stays whatever the form put there.
            if (cmbOperation.Text.Trim().Equals("Modify") || cmbOperation.Text.Trim().Equals("Cancel"))
            {
                tooltip.Hide(txtBillNo);
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Changing the POS resets the item-entry fields and locks the save, back, discount and
        /// bill buttons. It then reloads everything tied to the POS, and the order matters.
        /// getposcode must be set first, because the APOS_SaleInfo lookup, GETCUSTSERIES, DTCHANGE
        /// and the location and settlement queries all use it.
        /// </summary>
        private void cmbPOS_TextChanged(object sender, EventArgs e)
        {
            txtSNo.Text = "1";
            txtCode.Text = "";
            txtDescription.Text = "";
            txtQOH.Text = "";
            txtRate.Text = "";
            numericUpDown1.Value = 1;
            txtDisc.Text = "0";
            dgvCREDIT.RowHeadersVisible = true;
            dgvCREDIT.Columns[0].Visible = true;
            txtCode.Enabled = true;
            pbITEMHELP.Enabled = true;
            btnDBill.Enabled = false;
            btnBack.Enabled = false;
            btnODisc.Enabled = false;
            btnSaveBill.Enabled = false;
            txtCode.Focus();

            try
            {
                // With spd set to "True", the POS name is first looked up from this machine's
                // name. Setting cmbPOS.Text to a different value raises this handler again, and
                // that nested call finds the same name, so the chain stops after one level.
                if (spd == "True")
                {
                    string s = "select POSNAME from AUTO_CDPOS where MACHINENAME=@MACHINENAME and Firm=@Firm";
                    da = new SqlDataAdapter(s, con);
                    da.SelectCommand.Parameters.AddWithValue("@MACHINENAME", mname);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "AUTO_CDPOS");
                    if (ds.Tables["AUTO_CDPOS"].Rows.Count > 0)
                    {
                        cmbPOS.Text = ds.Tables["AUTO_CDPOS"].Rows[0]["POSNAME"].ToString();
                    }

                    // A firm-wide default POS (PDEFAULT = 'Y') takes priority for getposcode. The
                    // combo text is used only when no default row exists. So the code used in
                    // queries can differ from the name shown in cmbPOS.
                    string s1 = "select POSNAME from AUTO_CDPOS where PDEFAULT='Y' and Firm=@Firm";
                    da = new SqlDataAdapter(s1, con);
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
                else
                {
                    getposcode = cmbPOS.Text.Trim();
                }
                string s2 = "select SBS from APOS_SaleInfo where POS_Code=@POS_Code and Firm=@Firm";
                da = new SqlDataAdapter(s2, con);
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_SaleInfo");
                if (ds.Tables["APOS_SaleInfo"].Rows.Count > 0)
                {
                    // sbs keeps its previous value when the POS has no APOS_SaleInfo row.
                    sbs = ds.Tables["APOS_SaleInfo"].Rows[0]["SBS"].ToString();
                }
                GETCUSTSERIES();
                DTCHANGE();

                String COUNTPOS;
                SqlDataReader myreader1 = null;
                // The connection is opened by hand only for this reader, because ExecuteReader
                // needs an open connection while SqlDataAdapter.Fill opens and closes a closed one
                // itself. HasRows is copied into hasPos before the connection is closed, since the
                // reader can't be queried after that.
                con.Open();
                COUNTPOS = "select POS_Code from APOS_SaleInfo where POS_Code=@POS_Code and Firm=@Firm";
                cmd = new SqlCommand(COUNTPOS, con);
                cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                cmd.Parameters.AddWithValue("@Firm", firm);
                myreader1 = null;
                myreader1 = cmd.ExecuteReader();
                bool hasPos = myreader1 != null && myreader1.HasRows;
                con.Close();
                if (hasPos)
                {
                    String PRINTPOS;

                    // Both branches look up the assigned location and fall back to assignloc when
                    // none is found. They differ only in the key: with dlcpos set to "True" the
                    // lookup uses the resolved getposcode, otherwise it uses the raw combo text.
                    if (dlcpos == "True")
                    {
                        string s3 = "select Location from APOS_LocationAssign where POS_Code=@POS_Code and Firm=@Firm";
                        da = new SqlDataAdapter(s3, con);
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
                        string s3 = "select Location from APOS_LocationAssign where POS_Code=@POS_Code and Firm=@Firm";
                        da = new SqlDataAdapter(s3, con);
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
                    // The POS's default settlement mode is written into cmbSMode. If that text is
                    // non-empty, it picks the commission percentage below.
                    PRINTPOS = "select Default_SettlementMode from APOS_SaleInfo where POS_Code=@POS_Code and Firm=@Firm";
                    da = new SqlDataAdapter(PRINTPOS, con);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_SaleInfo");
                    if (ds.Tables["APOS_SaleInfo"].Rows.Count > 0)
                    {
                        cmbSMode.Text = ds.Tables["APOS_SaleInfo"].Rows[0]["Default_SettlementMode"].ToString();
                    }

                    if(!string.IsNullOrEmpty(cmbSMode.Text.Trim()))
                    {
                        // The commission percentage comes from the settlement master for the
                        // chosen mode. commamt is always reset to "0.00" here, and commper falls
                        // back to "0" when the mode is blank or unknown.
                        string sl2 = "select Commision from APOS_Settlement_Master where Settlement_Code=@Settlement_Code";
                        da = new SqlDataAdapter(sl2, con);
                        da.SelectCommand.Parameters.AddWithValue("@Settlement_Code", cmbSMode.Text.Trim());
                        ds = new DataSet();
                        da.Fill(ds, "APOS_Settlement_Master");
                        if (ds.Tables["APOS_Settlement_Master"].Rows.Count > 0)
                        {
                            commper = ds.Tables["APOS_Settlement_Master"].Rows[0]["Commision"].ToString();
                            commamt = "0.00";
                        }
                        else
                        {
                            commper = "0";
                            commamt = "0.00";
                        }
                    }
                    else
                    {
                        commper = "0";
                        commamt = "0.00";
                    }
                    
                    // After a valid POS is loaded, the grid and every total box are emptied and
                    // the serial number restarts at 1, so no lines carry over from the previous
                    // POS.
                    dgvCREDIT.Rows.Clear();
                    txtBillNo.Text = "";
                    txtSTotal.Text = "";
                    txtDiscount.Text = "";
                    txtTaxAmt.Text = "";
                    txtVAT.Text = "";
                    txtCess.Text = "";
                    txtNAmount.Text = "";
                    txtSNo.Text = "1";
                    txtTQuantity.Text = "";

                }
                // For a POS with no APOS_SaleInfo row, the settlement combo is bound to every
                // settlement code. SelectedIndex is set to -1 so none is preselected and the user
                // must choose one.
                if (!hasPos)
                {
                    string su1 = "select Settlement_Code from APOS_Settlement_Master";
                    da = new SqlDataAdapter(su1, con);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_Settlement_Master");
                    if (ds.Tables["APOS_Settlement_Master"].Rows.Count > 0)
                    {
                        cmbSMode.DataSource = ds.Tables["APOS_Settlement_Master"];
                        cmbSMode.DisplayMember = "Settlement_Code";
                        cmbSMode.SelectedIndex = -1;
                    }
                }

            }
            catch (SqlException s1)
            {
                MessageBox.Show(s1.Message.ToString(), "RunTime Error 16985", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception e1)
            {
                MessageBox.Show(e1.Message.ToString(), "RunTime Error 16989", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // This closes the connection even when an exception leaves it open after the
                // manual con.Open above.
                con.Close();
            }
        }
        private void btnModify_Click(object sender, EventArgs e)
        {
            // These only reveal the grid's row headers and first column and tell the user to click
            // a row header. The modify or delete itself happens on that click, not here.
            dgvCREDIT.RowHeadersVisible = true;
            dgvCREDIT.Columns[0].Visible = true;
            MessageBox.Show("Please Click on Row Header Which you want to Modify");
        }
        private void btnDelete_Click(object sender, EventArgs e)
        {
            dgvCREDIT.RowHeadersVisible = true;
            dgvCREDIT.Columns[0].Visible = true;
            MessageBox.Show("Please Click on Row Header Which You Want to Delete");
        }
        private void cmbSMode_TextChanged(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// The customer code box swallows every typed character, so its text changes only from
        /// code, not from the keyboard.
        /// </summary>
        private void txtCustomer_KeyPress(object sender, KeyPressEventArgs e)
        {
            tooltip.Hide(txtCustomer);
            e.Handled = true;
        }
        private void pictureBox2_Click(object sender, EventArgs e)
        {
            NEWCUST();
        }
        /// <summary>
        /// Clears every customer detail shown on the form and then reruns GETCUSTSERIES, which is
        /// how a new customer entry is started.
        /// </summary>
        private void NEWCUST()
        {
            txtCustName.Text = "";
            txtCard.Text = "";
            label39.Text = "";
            label40.Text = "";
            txtGSTIN.Text = "";
            txtContactNo.Text = "";
            label60.Text = "";
            label62.Text = "";
            try
            {
                GETCUSTSERIES();
            }
            catch (SqlException s1)
            {
                MessageBox.Show(s1.Message.ToString(), "RunTime Error 40048", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception e1)
            {
                MessageBox.Show(e1.Message.ToString(), "RunTime Error 40048", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                con.Close();
            }
        }
        private void txtBillNo_KeyDown(object sender, KeyEventArgs e)
        {

        }
        /// <summary>
        /// The totals boxes below are read-only in practice. KeyPress swallows every character, and
        /// KeyDown swallows Delete, which never reaches KeyPress, along with Backspace, so the
        /// values are set only by code.
        /// </summary>
        private void txtSTotal_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
                e.Handled = true;
        }
        private void txtSTotal_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }
        private void txtDiscount_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }
        private void txtDiscount_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
                e.Handled = true;
        }
        private void txtTaxAmt_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
                e.Handled = true;
        }
        private void txtTaxAmt_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }
        private void txtVAT_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
                e.Handled = true;
        }
        private void txtVAT_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }
        private void txtOtherTax_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
                e.Handled = true;
        }
        private void txtOtherTax_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }
        private void txtNAmount_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
                e.Handled = true;
        }
        private void txtNAmount_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }
        /// <summary>
        /// When crate is "Y", the rate box accepts digits, control keys and one decimal point. For
        /// example, with "12.5" already typed, a second '.' is rejected. Otherwise all typing is
        /// blocked.
        /// </summary>
        private void txtRate_KeyPress(object sender, KeyPressEventArgs e)
        {
            tooltip.Hide(txtRate);
            if (crate == "Y")
            {
                e.Handled = false;
                if (e.KeyChar == '.')
                {
                    if ((txtRate.Text.Contains(".")))
                    {
                        e.Handled = true; return;
                    }
                }
                else if ((!(char.IsControl(e.KeyChar))) && (!(char.IsDigit(e.KeyChar)) && (e.KeyChar != '.')))
                {
                    e.Handled = true; return;
                }
            }
            else
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Same rule as the rate box, gated by the same crate flag. Because txtMRP_TextChanged
        /// queries on every change, each accepted key triggers a stock lookup.
        /// </summary>
        private void txtMRP_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (crate == "Y")
            {
                e.Handled = false;
                if (e.KeyChar == '.')
                {
                    if ((txtMRP.Text.Contains(".")))
                    {
                        e.Handled = true; return;
                    }
                }
                else if ((!(char.IsControl(e.KeyChar))) && (!(char.IsDigit(e.KeyChar)) && (e.KeyChar != '.')))
                {
                    e.Handled = true; return;
                }
            }
            else
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Delete does not raise KeyPress, so a fixed discount is also guarded here. Without this,
        /// Delete could still erase it.
        /// </summary>
        private void txtDisc_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                if (disctype == "Fixed")
                {
                    e.Handled = true;
                }
                else
                {
                    e.Handled = false;
                }
            }
        }
        /// <summary>
        /// For a non-fixed discount, the box takes digits, control keys, one '+' and decimal
        /// points. Once a '+' is present, '.' is always accepted, so each side can have its own
        /// decimal. For example, "5.5+2.5" can be typed, but "5.5." cannot.
        /// </summary>
        private void txtDisc_KeyPress(object sender, KeyPressEventArgs e)
        {
            tooltip.Hide(txtDisc);
            if (disctype == "Fixed")
            {
                e.Handled = true;
            }
            else
            {
                if (e.KeyChar == '+')
                {
                    if ((txtDisc.Text.Contains("+")))
                    {
                        e.Handled = true; return;
                    }
                }
                else if (e.KeyChar == '.')
                {
                    if ((txtDisc.Text.Contains("+")))
                    {
                        e.Handled = false; return;
                    }
                    if ((txtDisc.Text.Contains(".")))
                    {
                        e.Handled = true;
                        return;
                    }
                }
                else if ((!(char.IsControl(e.KeyChar))) && (!(char.IsDigit(e.KeyChar)) && ((e.KeyChar != '.') && (e.KeyChar != '+'))))
                {
                    e.Handled = true;
                }
            }
        }
        /// <summary>
        /// An emptied discount box is reset to "0" with the text selected, so the next digit typed
        /// replaces the zero. Setting Text raises this handler again, but the box is no longer
        /// empty, so it stops.
        /// </summary>
        private void txtDisc_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(txtDisc.Text.Trim()))
                {
                    txtDisc.Text = "0";
                    txtDisc.Select(0, txtDisc.Text.Length);
                }
            }
            catch (Exception g)
            {
                g.ToString();
            }
        }
        private void txtDescription_KeyPress(object sender, KeyPressEventArgs e)
        {
            tooltip.Hide(txtDescription);
            // The description can be typed only for item codes of 100 or below; a non-numeric code
            // blocks typing.
            int codeNum;
            if (string.IsNullOrEmpty(txtCode.Text.Trim()))
            {
                e.Handled = true;
            }
            else if (int.TryParse(txtCode.Text.Trim(), out codeNum) && codeNum <= 100)
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Freight, insurance and packing boxes take digits, control keys and at most one decimal
        /// point. Any other character is dropped.
        /// </summary>
        private void txtFreight_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '.')
            {
                if ((txtFreight.Text.Contains(".")))
                {
                    e.Handled = true; return;
                }
            }
            else if ((!(char.IsDigit(e.KeyChar))) && (!(char.IsControl(e.KeyChar)) && (e.KeyChar != '.')))
            {
                e.Handled = true;
            }
        }
        private void txtInsurance_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '.')
            {
                if ((txtInsurance.Text.Contains(".")))
                {
                    e.Handled = true; return;
                }
            }
            else if ((!(char.IsDigit(e.KeyChar))) && (!(char.IsControl(e.KeyChar)) && (e.KeyChar != '.')))
            {
                e.Handled = true;
            }
        }
        private void txtPF_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '.')
            {
                if ((txtPF.Text.Contains(".")))
                {
                    e.Handled = true; return;
                }
            }
            else if ((!(char.IsDigit(e.KeyChar))) && (!(char.IsControl(e.KeyChar)) && (e.KeyChar != '.')))
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Leaving one of these boxes empty puts "0.00" back, so later sums never parse an empty
        /// string.
        /// </summary>
        private void txtFreight_Leave(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtFreight.Text.Trim()))
            {
                txtFreight.Text = "0.00";
            }
        }
        private void txtInsurance_Leave(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtInsurance.Text.Trim()))
            {
                txtInsurance.Text = "0.00";
            }
        }
        private void txtPF_Leave(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtPF.Text.Trim()))
            {
                txtPF.Text = "0.00";
            }
        }
        /// <summary>
        /// The settlement combo can't be typed into. A value can only be chosen from the list or
        /// set by code.
        /// </summary>
        private void cmbSMode_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }
        /// <summary>
        /// Checking the box opens the payment-mode window for this credit note. Unchecking does
        /// nothing. A bill number is required first, and without one the window does not open and
        /// the box stays checked.
        /// </summary>
        private void chkMSMode_CheckedChanged(object sender, EventArgs e)
        {
            if (chkMSMode.Checked)
            {
                if (string.IsNullOrEmpty(txtBillNo.Text.Trim()))
                {
                    MessageBox.Show("Credit Note No. Shouldn't Empty");
                    return;
                }
                string btype = "SR";
                string btamt;
                if (string.IsNullOrEmpty(txtINVAMT.Text.Trim()))
                {
                    btamt = "0.00";
                }
                else
                {
                    btamt = txtINVAMT.Text.Trim();
                }
                // mstval tells the payment window whether this is a new credit note ("0") or an
                // existing one being modified or cancelled ("1").
                mstval = "1";
                if (cmbOperation.Text.Trim().Equals("New"))
                {
                    mstval = "0";
                }
                // The amount passed on is the net amount plus sframt, schrgper and schrgamt,
                // formatted to two decimals. For example, a net of "100.50" with 10, 0 and 2 gives
                // "112.50". This throws if txtNAmount is empty or not a number.
                string totamt = ((Convert.ToDouble(txtNAmount.Text.Trim())) + sframt + schrgper + schrgamt).ToString("0.00");
                MSMODE msc = new MSMODE(this);
                // The local btype "SR" is what the payment window receives here. It hides the
                // btype field that toolStripPrint_Click passes to the report.
                msc.DATA(btype, txtBillNo, totamt, txtCard, txtContactNo, label60, mstval, cdactivate, srqrdisplay, screenno, getposcode, defloc, session, firm, btamt);
                msc.Owner = this;

                // The window is modeless with this form as owner, so it stays on top while this
                // form remains usable.
                msc.Show();
            }
        }
        /// <summary>
        /// The operation combo can't be typed into or cleared with Delete or Backspace, so its text
        /// only changes through list selection.
        /// </summary>
        private void cmbOperation_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }
        private void cmbOperation_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
                e.Handled = true;
        }
        /// <summary>
        /// Each operation calls CNBIND and then getClear in that order and empties the item code.
        /// New keeps the bill number box disabled and focuses the item code. Modify and Cancel
        /// enable the bill number box and focus it, matching txtBillNo_KeyPress, which only allows
        /// typing in those two modes.
        /// </summary>
        private void cmbOperation_TextChanged(object sender, EventArgs e)
        {
            if (cmbOperation.Text.Trim().Equals("New"))
            {
                txtBillNo.Enabled = false;
                CNBIND();
                getClear();
                txtCode.Text = "";
                txtCode.Focus();
            }
            if (cmbOperation.Text.Trim().Equals("Modify"))
            {
                txtBillNo.Enabled = true;
                CNBIND();
                getClear();
                txtCode.Text = "";
                txtBillNo.Focus();
            }
            if (cmbOperation.Text.Trim().Equals("Cancel"))
            {
                txtBillNo.Enabled = true;
                CNBIND();
                getClear();
                txtCode.Text = "";
                txtBillNo.Focus();
            }
        }
        private void btnBillHistory_Click(object sender, EventArgs e)
        {
            CREDITARR mdi = new CREDITARR();
            if (IsFormAlreadyOpen(typeof(CustomerARR)) == null)
            {
                mdi.CustBill(getposcode, txtCustomer, session, firm);
                mdi.Owner = this;
                mdi.Show();
            }
            else
            {
                mdi.Owner = this;
                mdi.BringToFront();
                mdi.Focus();
            }
        }
        /// <summary>
        /// Returns the first open form whose type matches exactly, or null if none does. A subclass
        /// of the given type does not count as a match.
        /// </summary>
        public static Form IsFormAlreadyOpen(Type FormType)
        {
            foreach (Form OpenForm in Application.OpenForms)
            {
                if (OpenForm.GetType() == FormType)
                    return OpenForm;
            }
            return null;
        }
        /// <summary>
        /// Loads the customer with the code now in the box into the name, GSTIN, credit, title,
        /// mobile, city, card, value and point fields, then marks the customer radio button. When
        /// no row matches, the earlier values stay shown. Errors are swallowed without any message.
        /// </summary>
        private void txtCustomer_TextChanged(object sender, EventArgs e)
        {
            try
            {
                string s = "select Title,Cust_Name,Cust_EmailId,Cust_Credit,Cust_MobileNo,Cust_TINNO,Cust_Identifier,Cust_City,Value,Point from APOS_Customer where Cust_Code=@Cust_Code";
                da = new SqlDataAdapter(s, con);
                da.SelectCommand.Parameters.AddWithValue("@Cust_Code", txtCustomer.Text.Trim());
                dscust = new DataSet();
                da.Fill(dscust, "APOS_Customer");
                if (dscust.Tables["APOS_Customer"].Rows.Count > 0)
                {
                    txtCustName.Text = dscust.Tables["APOS_Customer"].Rows[0]["Cust_Name"].ToString();
                    txtGSTIN.Text = dscust.Tables["APOS_Customer"].Rows[0]["Cust_TINNO"].ToString();
                    label40.Text = dscust.Tables["APOS_Customer"].Rows[0]["Cust_Credit"].ToString();
                    cmbTitle.Text = dscust.Tables["APOS_Customer"].Rows[0]["Title"].ToString();
                    txtContactNo.Text = dscust.Tables["APOS_Customer"].Rows[0]["Cust_MobileNo"].ToString();
                    cmbCity.Text = dscust.Tables["APOS_Customer"].Rows[0]["Cust_City"].ToString();
                    txtCard.Text = dscust.Tables["APOS_Customer"].Rows[0]["Cust_Identifier"].ToString();
                    label60.Text = dscust.Tables["APOS_Customer"].Rows[0]["Value"].ToString();
                    label62.Text = dscust.Tables["APOS_Customer"].Rows[0]["Point"].ToString();
                    rbtnCUSTM.Checked = true;
                }
            }
            catch (SqlException s1)
            {
                s1.ToString();
            }
            catch (Exception e1)
            {
                e1.ToString();
            }
            finally
            {
                con.Close();
            }
        }
        private void toolStripPrint_Click(object sender, EventArgs e)
        {
            // Opens the sale-return report for the current bill number, POS, firm and session,
            // with the form's btype field as the bill type.
            SALERETURNFORM sr = new SALERETURNFORM();
            sr.DATA(txtBillNo, getposcode, firm, session, btype);
            sr.Show();
        }

        private void txtOINVOICE_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// When the pointer leaves the original-invoice box, an empty invoice amount is filled with
        /// "0.00". chkMSMode_CheckedChanged would otherwise use "0.00" for it anyway.
        /// </summary>
        private void txtOINVOICE_MouseLeave(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtINVAMT.Text.Trim()))
            {
                txtINVAMT.Text = "0.00";
            }
        }

        /// <summary>
        /// The RID combo rejects typing and Delete or Backspace, so its value can only be picked.
        /// </summary>
        private void cmbRID_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void cmbRID_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                e.Handled = true;
            }
        }

        private void txtOINVOICE_KeyPress(object sender, KeyPressEventArgs e)
        {
            tooltip.Hide(txtOINVOICE);
        }

        /// <summary>
        /// Builds the suggestion list for the original-invoice box from the distinct bill numbers
        /// of the current POS, session and firm on the picked date. It leaves out Cancelled, Refund
        /// and Finished bills. It runs on POS change and on each date change.
        /// </summary>
        private void DTCHANGE()
        {
            try
            {
                AutoCompleteStringCollection FILLBILLS = new AutoCompleteStringCollection();
                String GETBILL;
                // Style 103 makes SQL Server read @Date as dd/mm/yyyy, so the date picker's text
                // must be in that day-first form or the conversion fails.
                GETBILL = ("select distinct Bill_No from APOS_BillPrint where POS_Code=@POS_Code and Sett_Type='Bill' and Date=Convert(DateTime,@Date,103) and Session=@Session and Firm=@Firm and Bill_Status<>'Cancelled' and Bill_Status<>'Refund' and Bill_Status<>'Finished' order by Bill_No");
                da = new SqlDataAdapter(GETBILL, con);
                // Null POS code or session is sent as an empty string, because ADO.NET leaves out
                // a parameter whose value is null and the query would then fail for a missing
                // parameter.
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode ?? "");
                da.SelectCommand.Parameters.AddWithValue("@Date", dtINVDATE.Text);
                da.SelectCommand.Parameters.AddWithValue("@Session", session ?? "");
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                dt = new DataTable();
                da.Fill(dt);
                for (int gad = 0; gad < dt.Rows.Count; gad++)
                {
                    FILLBILLS.Add(dt.Rows[gad][0].ToString());
                }
                // Suggest mode only shows a drop-down of matching bill numbers. It does not fill
                // in the text, so any number can still be typed.
                txtOINVOICE.AutoCompleteMode = AutoCompleteMode.Suggest;
                txtOINVOICE.AutoCompleteSource = AutoCompleteSource.CustomSource;
                txtOINVOICE.AutoCompleteCustomSource = FILLBILLS;
            }
            catch (SqlException sqlex)
            {
                MessageBox.Show(sqlex.Message.ToString());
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
        /// Changing the invoice date refreshes the bill-number suggestions for that date.
        /// </summary>
        private void dtINVDATE_ValueChanged(object sender, EventArgs e)
        {
            DTCHANGE();
        }
    }
}
