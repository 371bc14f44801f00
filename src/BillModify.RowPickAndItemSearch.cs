/*
 * Handles the bill-modify form's row header click, the item-code lookup and several small input
 * filters. Clicking a bill grid row header does one of two things. It can load that row into the
 * entry controls for editing. For rows whose Item_Type is Billed, it can instead remove the row
 * and rebuild the totals, the round-off and the serial numbers from the rows that remain. Typing
 * into txtCode runs a stored-procedure search and two queries that fill the stock, MRP and cost
 * labels and set the shared idisctype and crate fields. The row handler and txtRate_KeyPress read
 * those fields later, and the other handlers hide tooltips, filter keys, open lookup forms and
 * guard closing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace POS
{
    public partial class BillModify : Form
    {
        /// <summary>
        /// Asks whether to modify (Yes), delete (No) or do nothing (Cancel) for the row that holds
        /// the current cell. Database and other errors are shown in a message box, and the finally
        /// block closes con on every path.
        /// </summary>
        private void dgvBILL_RowHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                DialogResult result = MessageBox.Show("What you want to do ?", "Modify/Delete Record", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    // index is stored before txtCode.Text is assigned. That assignment fires
                    // txtCode_TextChanged at once, and a failed lookup there resets index to -1
                    // and clears the entry controls.
                    txtCode.Focus();
                    index = dgvBILL.CurrentCell.RowIndex;
                    // Setting the code runs the item lookup synchronously, which refreshes
                    // idisctype and crate. The checks further down therefore use the values for
                    // this row's item, and the row's own values are copied in afterwards so the
                    // lookup cannot overwrite them.
                    txtCode.Text = dgvBILL.Rows[index].Cells["Item_Code"].FormattedValue.ToString();
                    txtMRP.Focus();
                    passserialno = dgvBILL.Rows[index].Cells["Serial_No"].FormattedValue.ToString();
                    txtMRP.Text = dgvBILL.Rows[index].Cells["Item_MRP"].FormattedValue.ToString();
                    // The quantity is set before the discount so the per-unit amount division
                    // below uses this row's quantity.
                    numericUpDown3.Value = Convert.ToDecimal(dgvBILL.Rows[index].Cells["Item_Qty"].FormattedValue.ToString());
                    txtRate.Text = dgvBILL.Rows[index].Cells["Item_Rate"].FormattedValue.ToString();
                    if (idisctype == "A - Amount")
                    {
                        // With lid set to "True", the row's total discount amount is shown per
                        // unit: for example, a Discount_Value of 20 and a quantity of 4 give 5,
                        // formatted with dir decimal places. Otherwise the stored amount is shown
                        // as is, or the percentage is shown when the discount type is not
                        // amount-based.
                        if (lid == "True")
                            txtDisc.Text = (Convert.ToDouble(dgvBILL.Rows[index].Cells["Discount_Value"].FormattedValue) / Convert.ToDouble(numericUpDown3.Value)).ToString("N" + dir);
                        else
                            txtDisc.Text = dgvBILL.Rows[index].Cells["Discount_Value"].FormattedValue.ToString();
                    }
                    else
                        txtDisc.Text = dgvBILL.Rows[index].Cells["Discount_Percentage"].FormattedValue.ToString();
                    txtSP.Text = dgvBILL.Rows[index].Cells["Sale_Person"].FormattedValue.ToString();
                    // When the item's OpnRate flag is "Y", focus goes to MRP with its text
                    // selected so typing replaces it. Otherwise focus goes to the quantity box.
                    if (crate == "Y")
                    {
                        txtMRP.Focus();
                        txtMRP.Select(0, txtMRP.Text.Trim().Length);
                    }
                    else
                    {
                        numericUpDown3.Focus();
                        numericUpDown3.Select(0, numericUpDown3.Value.ToString().Length);
                    }
                    cmbUOM.Text = dgvBILL.Rows[index].Cells["S_UOM"].FormattedValue.ToString();
                }
                if (result == DialogResult.No)
                {
                    // count restarts at 1 because the remaining rows are renumbered from 1 after a
                    // delete.
                    count = 1;
                    index = dgvBILL.CurrentCell.RowIndex;
                    // Only rows marked Billed can be deleted. Any other Item_Type gets the
                    // free-item message and the grid stays unchanged.
                    if (dgvBILL.Rows[index].Cells["Item_Type"].FormattedValue.ToString().Equals("Billed"))
                    {
                        dgvBILL.Rows.RemoveAt(index);
                        // Every running total is zeroed and then summed again over the remaining
                        // rows, rather than adjusted by the removed row's values.
                        totalquan = 0;
                        subtotal = 0;
                        subtotal2 = 0;
                        netAmount = 0;
                        discount = 0;
                        VAT = 0;
                        taxAmt = 0;
                        totalCess = 0;
                        totalNonTax = 0;
                        sgst = 0;
                        cgst = 0;
                        igst = 0;
                        for (int i = 0; i < dgvBILL.Rows.Count; i++)
                        {
                            totalquan += Convert.ToDouble(dgvBILL.Rows[i].Cells["Item_Qty"].FormattedValue);
                            // The subtotal counts both taxable and non-taxable amounts of each
                            // row, while taxAmt and totalNonTax keep them apart.
                            subtotal += Convert.ToDouble(dgvBILL.Rows[i].Cells["Taxable_Amt"].FormattedValue) + Convert.ToDouble(dgvBILL.Rows[i].Cells["NonTax_Amt"].FormattedValue);
                            netAmount += Convert.ToDouble(dgvBILL.Rows[i].Cells["Net_Amount"].FormattedValue);
                            discount += Convert.ToDouble(dgvBILL.Rows[i].Cells["Discount_Value"].FormattedValue);
                            VAT += Convert.ToDouble(dgvBILL.Rows[i].Cells["Tax_Value"].FormattedValue);
                            taxAmt += Convert.ToDouble(dgvBILL.Rows[i].Cells["Taxable_Amt"].FormattedValue);
                            totalNonTax += Convert.ToDouble(dgvBILL.Rows[i].Cells["NonTax_Amt"].FormattedValue);
                            totalCess += Convert.ToDouble(dgvBILL.Rows[i].Cells["CESS_Value"].FormattedValue);
                            sgst += Convert.ToDouble(dgvBILL.Rows[i].Cells["SGST_Value"].FormattedValue);
                            cgst += Convert.ToDouble(dgvBILL.Rows[i].Cells["CGST_Value"].FormattedValue);
                            // Only rows with one of these five IGST tax codes add their Tax_Value
                            // to igst. SGST and CGST values are summed from every row.
                            if (dgvBILL.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST5") || dgvBILL.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST12") || dgvBILL.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST18") || dgvBILL.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST28") || dgvBILL.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST40"))
                            {
                                igst += Convert.ToDouble(dgvBILL.Rows[i].Cells["Tax_Value"].FormattedValue);
                            }
                            
                        }
                        txtSTotal.Text = subtotal.ToString("0.00");
                        // Formatting with the invariant culture guarantees a '.' separator, so
                        // amtSplit[1] is always the two-digit fractional part (0 to 99). For
                        // example, 123.45 splits into "123" and "45", which makes values 45.
                        string[] amtSplit = netAmount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Split('.');
                        values = Convert.ToDouble(amtSplit[1]);
                        // A whole amount needs no round-off. Otherwise valuetype picks the
                        // rounding rule, compared against the threshold roundvalue in the same 0
                        // to 99 scale.
                        if (values == 0)
                        {
                            subtotal2 = Convert.ToDouble(amtSplit[0]);
                            getroundvalue = 0;
                        }
                        else if (valuetype == "Low")
                        {
                            // "Low" only rounds down, and only when the fraction is under
                            // roundvalue. If roundvalue were 50, 123.45 becomes 123 with
                            // getroundvalue -0.45, while 123.60 stays unrounded.
                            if (values < roundvalue)
                            {
                                subtotal2 = Math.Floor(netAmount);
                                getroundvalue = -(values / 100);
                            }
                            else
                            {
                                subtotal2 = netAmount;
                                getroundvalue = 0;
                            }
                        }
                        else if (valuetype == "Both")
                        {
                            // "Both" rounds down below the threshold and up at or above it. With
                            // roundvalue 50, 123.60 becomes 124 and getroundvalue becomes (100 -
                            // 60) / 100 = 0.40.
                            if (values < roundvalue)
                            {
                                subtotal2 = Math.Floor(netAmount);
                                getroundvalue = -(values / 100);
                            }
                            else
                            {
                                subtotal2 = Math.Ceiling(netAmount);
                                getroundvalue = ((100 - values) / 100);
                            }
                        }
                        else if (valuetype == "High")
                        {
                            // "High" only rounds up, at or above the threshold. Smaller fractions
                            // leave the amount unchanged.
                            if (values >= roundvalue)
                            {
                                subtotal2 = Math.Ceiling(netAmount);
                                getroundvalue = ((100 - values) / 100);
                            }
                            else
                            {
                                subtotal2 = netAmount;
                                getroundvalue = 0;
                            }
                        }
                        else
                        {
                            // Any other valuetype leaves the net amount unrounded.
                            subtotal2 = netAmount;
                            getroundvalue = 0;
                        }
                        txtNAmount.Text = subtotal2.ToString("0.00");
                        txtNAmt.Text = subtotal2.ToString("0.00");
                        // The payable amount is the rounded net minus the values in txtCNAMT and
                        // txtAdvAmt. Both boxes must hold numbers, or the conversion throws and
                        // the catch shows its message.
                        txtGAMT.Text = (subtotal2 - Convert.ToDouble(txtCNAMT.Text.Trim()) - Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00");
                        // Called only after txtGAMT holds the new payable amount.
                        CALBALAMOUNT();
                        // The discount is shown as a negative figure. A value that is already
                        // negative is formatted plainly, while a positive one gets a literal minus
                        // from the "-0.00" format, so 12.5 shows as "-12.50".
                        if (discount.ToString().Contains("-"))
                        {
                            txtDiscount.Text = discount.ToString("0.00");
                        }
                        else
                        {
                            txtDiscount.Text = discount.ToString("-0.00");
                        }
                        txtVAT.Text = VAT.ToString("0.00");
                        txtTaxAmt.Text = taxAmt.ToString("0.00");
                        nonTaxAmt = totalNonTax.ToString("0.00");
                        txtCess.Text = totalCess.ToString("0.00");
                        txtSGST.Text = sgst.ToString("0.00");
                        txtCGST.Text = cgst.ToString("0.00");
                        txtIGST.Text = igst.ToString("0.00");
                        // Rows are renumbered 1..n in grid order. txtSNo ends at n + 1, the next
                        // serial for a new line.
                        for (int i = 0; i < dgvBILL.Rows.Count; i++)
                        {
                            dgvBILL.Rows[i].Cells["S_No"].Value = count.ToString();
                            count += 1;
                            txtSNo.Text = count.ToString();
                        }
                    }
                    else
                    {
                        MessageBox.Show("You can't delete free Item");
                    }
                    // This runs after either branch, so the last row is selected and made current
                    // even when a free item was refused. With more than one row, the grid also
                    // scrolls down by one row.
                    if (dgvBILL.Rows.Count > 0)
                    {
                        int l = dgvBILL.Rows.Count - 1;
                        dgvBILL.Rows[l].Selected = true;
                        dgvBILL.CurrentCell = dgvBILL.Rows[l].Cells["S_No"];
                        if (dgvBILL.Rows.Count > 1)
                        {
                            dgvBILL.FirstDisplayedScrollingRowIndex = dgvBILL.FirstDisplayedScrollingRowIndex + 1;
                        }
                    }
                    if (dgvBILL.Rows.Count > 0)
                    {
                        // Sets the next serial number to the highest S_No plus one, which equals
                        // the row count plus one after renumbering. An empty grid restarts at 1.
                        int a = dgvBILL.Rows.Cast<DataGridViewRow>().Max(r => Convert.ToInt32(r.Cells["S_No"].Value));
                        a += 1;
                        txtSNo.Text = a.ToString();
                    }
                    else
                        txtSNo.Text = "1";
                    
                    // index is reset so no row stays marked as the one being modified after a
                    // delete or refusal.
                    index = -1;
                    txtCode.Focus();
                }
            }
            catch (System.Data.SqlClient.SqlException sq)
            {
                MessageBox.Show(sq.Message);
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
        /// DataGridView reuses its editing control across cells, so the digit filter is detached
        /// first. It is then attached only while column 3 is being edited; otherwise every column
        /// would keep the filter.
        /// </summary>
        private void dgvITEMGROUPDISC_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            e.Control.KeyPress -= new KeyPressEventHandler(Column4_KeyPress);
            if (dgvITEMGROUPDISC.CurrentCell.ColumnIndex == 3) //Desired Column
            {
                TextBox tb = e.Control as TextBox;
                if (tb != null)
                {
                    tb.KeyPress += new KeyPressEventHandler(Column4_KeyPress);
                }
            }
        }

        private void Column4_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Accepts only digits and control keys such as backspace, so no decimal point or minus
            // sign can be typed.
            if (!Char.IsControl(e.KeyChar) && !Char.IsDigit(e.KeyChar))
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Opens a ListofUser window owned by this form. The delegate invocation calls its TXTAData
        /// with the lookup mode text, POS code, firm and session before the window is shown.
        /// </summary>
        private void pictureBox3_Click(object sender, EventArgs e)
        {
            tooltip.Hide(this.txtCode);
            txtCode.Focus();
            str = "Item Code for Bill Modify";
            ListofUser frmlist = new ListofUser(this);
            delPassData delpassdata = new delPassData(frmlist.TXTAData);
            delpassdata(str, getposcode, firm, session);
            frmlist.Owner = this;
            frmlist.Show();
        }
        /// <summary>
        /// Opens a FormList window owned by this form, passing the mode text, firm and session to
        /// its TXTSPDATA before showing it.
        /// </summary>
        private void pictureBox1_Click(object sender, EventArgs e)
        {
            tooltip.Hide(this.txtCCode);
            helptext = "CI Bill Modify";
            FormList frmlist = new FormList(this);
            delPASSPBSP delpasspb = new delPASSPBSP(frmlist.TXTSPDATA);
            delpasspb(helptext, firm, session);
            frmlist.Owner = this;
            frmlist.Show(); 
        }

        /// <summary>
        /// When chkMSMode is checked, any open MSMODE form found by name in Application.OpenForms
        /// is closed along with this one.
        /// </summary>
        private void Bill_Modify_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (chkMSMode.Checked)
            {
                MSMODE frm = Application.OpenForms["MSMODE"] as MSMODE;
                if (frm != null)
                {
                    frm.Close();
                }
            }
        }

        private void cmbBillNo_MouseClick(object sender, MouseEventArgs e)
        {
            tooltip.Hide(this.cmbBillNo);
        }
        private void txtSNo_KeyPress(object sender, KeyPressEventArgs e)
        {
            tooltip.Hide(this.txtSNo);
        }

        private void txtBillNo_KeyPress(object sender, KeyPressEventArgs e)
        {
            tooltip.Hide(this.txtBillNo);
            // Marking every key as handled means nothing can be typed into the bill number box.
            e.Handled = true;
        }

        private void cmbPOS_MouseClick(object sender, MouseEventArgs e)
        {
            tooltip.Hide(this.cmbPOS);
        }

        /// <summary>
        /// With a bill number loaded, the form closes only after confirmation, and only if the grid
        /// still has a row. An empty bill cannot be closed this way. With no bill number,
        /// confirmation alone is enough.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            if (!String.IsNullOrEmpty(txtBillNo.Text.Trim()))
            {
                if (dgvBILL.Rows.Count > 0)
                {
                    if (MessageBox.Show(@"Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                    {
                        this.Close();
                    }
                }
                else
                {
                    MessageBox.Show("MUST BE ONE ITEM IN A BILL", "EMPTY", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            else
            {
                if (MessageBox.Show(@"Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                {
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Applies the same close rules as btnClose_Click for the toolbar button.
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            if (!String.IsNullOrEmpty(txtBillNo.Text.Trim()))
            {
                if (dgvBILL.Rows.Count > 0)
                {
                    if (MessageBox.Show(@"Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                    {
                        this.Close();
                    }
                }
                else
                {
                    MessageBox.Show("MUST BE ONE ITEM IN A BILL", "EMPTY", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            else
            {
                if (MessageBox.Show(@"Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                {
                    this.Close();
                }
            }
        }

        private void btnModify_Click(object sender, EventArgs e)
        {
            // Modifying works only through the row header click handler, so this button only shows
            // a pointer to it.
            MessageBox.Show("Please Click on Row Header which row you want to Modify", "Modify", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            MessageBox.Show("Please Click on Row Header which row you want to Delete", "Delete", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Runs on every change to txtCode, including values assigned in code such as the row
        /// header handler. Each change triggers a fresh database lookup.
        /// </summary>
        private void txtCode_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (!String.IsNullOrEmpty(txtCode.Text.Trim()))
                {
                    // The same text is passed as item code, barcode, short code, description and
                    // EAN code, so the procedure can match any of them. It returns the resolved
                    // code in @ICODE and text in @TEXTRETURN.
                    cmd = new SqlCommand("ITEMCODEBILLINGSEARCH", con);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Item_Code", txtCode.Text.Trim());
                    cmd.Parameters.AddWithValue("@BarCode", txtCode.Text.Trim());
                    cmd.Parameters.AddWithValue("@Short_Code", txtCode.Text.Trim());
                    cmd.Parameters.AddWithValue("@Description", txtCode.Text.Trim());
                    cmd.Parameters.AddWithValue("@EANCode", txtCode.Text.Trim());
                    cmd.Parameters.AddWithValue("@Active", "Y");
                    cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                    cmd.Parameters.AddWithValue("@Firm", firm);
                    cmd.Parameters.Add("@ICODE", SqlDbType.VarChar, 20);
                    cmd.Parameters.Add("@TEXTRETURN", SqlDbType.VarChar, 35);
                    cmd.Parameters["@ICODE"].Direction = ParameterDirection.Output;
                    cmd.Parameters["@TEXTRETURN"].Direction = ParameterDirection.Output;
                    // The connection is opened only around the procedure call. The
                    // SqlDataAdapter.Fill calls below open and close con themselves because it is
                    // closed at that point.
                    con.Open();
                    cmd.ExecuteNonQuery();
                    con.Close();
                    // An empty @TEXTRETURN is treated as a successful match. Any text there sends
                    // control to the branch that clears the item fields.
                    if (String.IsNullOrEmpty(cmd.Parameters["@TEXTRETURN"].Value.ToString()))
                    {
                        geticode = cmd.Parameters["@ICODE"].Value.ToString();

                        // Reads the item's tax and unit-of-measure settings. With no matching row,
                        // uom, alteruom, imactaltuom and conversionunit keep their earlier values
                        // and lblPurGST becomes "NT".
                        string quantax = "select Tax,Purchase_Tax,IMActAltUOM,IMUnitConversion,UOM,IMAlterUOM from APOS_Item_Master where Item_Code=@Item_Code and POS_Code=@POS_Code and Firm=@Firm";
                        da = new SqlDataAdapter(quantax, con);
                        da.SelectCommand.Parameters.AddWithValue("@Item_Code", geticode);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dsITEMTAX = new DataSet();
                        da.Fill(dsITEMTAX, "APOS_Item_Master");
                        if (dsITEMTAX.Tables["APOS_Item_Master"].Rows.Count > 0)
                        {
                            uom = dsITEMTAX.Tables["APOS_Item_Master"].Rows[0]["UOM"].ToString();
                            alteruom = dsITEMTAX.Tables["APOS_Item_Master"].Rows[0]["IMAlterUOM"].ToString();
                            imactaltuom = Convert.ToBoolean(dsITEMTAX.Tables["APOS_Item_Master"].Rows[0]["IMActAltUOM"].ToString());
                            conversionunit = Convert.ToDouble(dsITEMTAX.Tables["APOS_Item_Master"].Rows[0]["IMUnitConversion"].ToString());
                            lblPurGST.Text = dsITEMTAX.Tables["APOS_Item_Master"].Rows[0]["Purchase_Tax"].ToString();
                        }
                        else
                        {
                            lblPurGST.Text = "NT";
                        }
                        // Reads stock, cost, MRP, discount settings, rate flag, supplier and
                        // picture from the purchase master for the default location (defloc).
                        string qua = "select FQOH,ReOrder_Level,QOH,Free_Qty,Purchase_Cost,Purchase_CostLP,PMRDDISC,PMRD,PRDIMAGE,MRP,OpnRate,Disc_Type,Supplier_Code from APOS_PurchaseMaster where Item_Code=@Item_Code and Location=@Location and Firm=@Firm";

                        da = new SqlDataAdapter(qua, con);
                        da.SelectCommand.Parameters.AddWithValue("@Item_Code", geticode);
                        da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dsPUROPN = new DataSet();
                        da.Fill(dsPUROPN, "APOS_PurchaseMaster");
                        if (dsPUROPN.Tables["APOS_PurchaseMaster"].Rows.Count > 0)
                        {
                            lblPurCost.Text = dsPUROPN.Tables["APOS_PurchaseMaster"].Rows[0]["Purchase_Cost"].ToString();
                            // Landing cost starts as the plain purchase cost. The branches below
                            // replace it, and any branch that assigns the label to itself keeps
                            // this value.
                            lblLPurCost.Text = dsPUROPN.Tables["APOS_PurchaseMaster"].Rows[0]["Purchase_Cost"].ToString();
                            // A stored Purchase_CostLP wins when getlpcost is "Y". Otherwise a
                            // PMRDDISC of "P" treats PMRD as a percentage discount, and any other
                            // value treats it as a flat amount.
                            if (!string.IsNullOrEmpty(dsPUROPN.Tables["APOS_PurchaseMaster"].Rows[0]["Purchase_CostLP"].ToString()) && getlpcost == "Y")
                            {
                                lblLPurCost.Text = dsPUROPN.Tables["APOS_PurchaseMaster"].Rows[0]["Purchase_CostLP"].ToString();
                            }
                            else if (dsPUROPN.Tables["APOS_PurchaseMaster"].Rows[0]["PMRDDISC"].ToString().Equals("P"))
                            {
                                // A PMRD that is missing or is just "." skips the discount and
                                // falls through to the cost-plus-tax branch.
                                if (!string.IsNullOrEmpty(dsPUROPN.Tables["APOS_PurchaseMaster"].Rows[0]["Purchase_Cost"].ToString())
                                  && !string.IsNullOrEmpty(dsPUROPN.Tables["APOS_PurchaseMaster"].Rows[0]["PMRD"].ToString())
                                 && !dsPUROPN.Tables["APOS_PurchaseMaster"].Rows[0]["PMRD"].ToString().Equals("."))
                                {
                                    if (!string.IsNullOrEmpty(lblPurGST.Text.Trim()))
                                    {
                                        if (lblPurGST.Text.Trim().Equals("NT"))
                                        {
                                            // Without tax, the landing cost is the cost less PMRD
                                            // percent: 100 with PMRD 10 gives 90.00.
                                            lblLPurCost.Text = (Convert.ToDouble(dsPUROPN.Tables["APOS_PurchaseMaster"].Rows[0]["Purchase_Cost"].ToString()) - ((Convert.ToDouble(dsPUROPN.Tables["APOS_PurchaseMaster"].Rows[0]["Purchase_Cost"].ToString())) * Convert.ToDouble(dsPUROPN.Tables["APOS_PurchaseMaster"].Rows[0]["PMRD"].ToString()) / 100)).ToString("0.00");
                                        }
                                        else
                                        {
                                            // The first run of digits in the purchase tax text is
                                            // taken as the tax rate. For a tax text containing 18,
                                            // a cost of 100 and PMRD 10, the result is 90 + 90 ×
                                            // 18 / 100 = 106.20.
                                            string GetTaxValue = System.Text.RegularExpressions.Regex.Match(lblPurGST.Text.Trim(), @"\d+").Value;
                                            lblLPurCost.Text = (Convert.ToDouble(dsPUROPN.Tables["APOS_PurchaseMaster"].Rows[0]["Purchase_Cost"].ToString()) - ((Convert.ToDouble(dsPUROPN.Tables["APOS_PurchaseMaster"].Rows[0]["Purchase_Cost"].ToString())) * Convert.ToDouble(dsPUROPN.Tables["APOS_PurchaseMaster"].Rows[0]["PMRD"].ToString()) / 100) + ((Convert.ToDouble(dsPUROPN.Tables["APOS_PurchaseMaster"].Rows[0]["Purchase_Cost"].ToString()) - ((Convert.ToDouble(dsPUROPN.Tables["APOS_PurchaseMaster"].Rows[0]["Purchase_Cost"].ToString())) * Convert.ToDouble(dsPUROPN.Tables["APOS_PurchaseMaster"].Rows[0]["PMRD"].ToString()) / 100)) * Convert.ToDouble(GetTaxValue) / 100)).ToString("0.00");
                                        }
                                    }
                                    else
                                    {
                                        lblLPurCost.Text = lblLPurCost.Text;
                                    }
                                }
                                else if (!string.IsNullOrEmpty(dsPUROPN.Tables["APOS_PurchaseMaster"].Rows[0]["Purchase_Cost"].ToString()))
                                {
                                    if (!string.IsNullOrEmpty(lblPurGST.Text.Trim()))
                                    {
                                        if (lblPurGST.Text.Trim().Equals("NT"))
                                        {
                                            lblLPurCost.Text = lblLPurCost.Text;
                                        }
                                        else
                                        {
                                            string GetTaxValue = System.Text.RegularExpressions.Regex.Match(lblPurGST.Text.Trim(), @"\d+").Value;
                                            // With no usable discount, tax is simply added to the
                                            // cost: 100 at a rate of 18 gives 118.00.
                                            lblLPurCost.Text = (Convert.ToDouble(dsPUROPN.Tables["APOS_PurchaseMaster"].Rows[0]["Purchase_Cost"].ToString()) + (Convert.ToDouble(dsPUROPN.Tables["APOS_PurchaseMaster"].Rows[0]["Purchase_Cost"].ToString())) * Convert.ToDouble(GetTaxValue) / 100).ToString("0.00");
                                        }
                                    }
                                    else
                                    {
                                        lblLPurCost.Text = lblLPurCost.Text;
                                    }
                                }
                            }
                            else
                            {
                                // Flat-amount discount: PMRD is subtracted directly. If lblPurGST
                                // is empty, this branch sets nothing, so the plain cost stays.
                                if (!string.IsNullOrEmpty(dsPUROPN.Tables["APOS_PurchaseMaster"].Rows[0]["Purchase_Cost"].ToString()) && !string.IsNullOrEmpty(dsPUROPN.Tables["APOS_PurchaseMaster"].Rows[0]["PMRD"].ToString()) && !dsPUROPN.Tables["APOS_PurchaseMaster"].Rows[0]["PMRD"].ToString().Equals("."))
                                {
                                    if (!string.IsNullOrEmpty(lblPurGST.Text.Trim()))
                                    {
                                        if (lblPurGST.Text.Trim().Equals("NT"))
                                        {
                                            lblLPurCost.Text = (Convert.ToDouble(dsPUROPN.Tables["APOS_PurchaseMaster"].Rows[0]["Purchase_Cost"].ToString()) - Convert.ToDouble(dsPUROPN.Tables["APOS_PurchaseMaster"].Rows[0]["PMRD"].ToString())).ToString("0.00");
                                        }
                                        else
                                        {
                                            string GetTaxValue = System.Text.RegularExpressions.Regex.Match(lblPurGST.Text.Trim(), @"\d+").Value;
                                            // The flat discount is applied before tax: a cost of
                                            // 100, PMRD 5 and a rate of 18 give 95 + 17.10 =
                                            // 112.10.
                                            lblLPurCost.Text = (Convert.ToDouble(dsPUROPN.Tables["APOS_PurchaseMaster"].Rows[0]["Purchase_Cost"].ToString()) - Convert.ToDouble(dsPUROPN.Tables["APOS_PurchaseMaster"].Rows[0]["PMRD"].ToString()) + ((Convert.ToDouble(dsPUROPN.Tables["APOS_PurchaseMaster"].Rows[0]["Purchase_Cost"].ToString()) - Convert.ToDouble(dsPUROPN.Tables["APOS_PurchaseMaster"].Rows[0]["PMRD"].ToString())) * Convert.ToDouble(GetTaxValue) / 100)).ToString("0.00");
                                        }
                                    }
                                }
                                else if (!string.IsNullOrEmpty(dsPUROPN.Tables["APOS_PurchaseMaster"].Rows[0]["Purchase_Cost"].ToString()))
                                {
                                    if (!string.IsNullOrEmpty(lblPurGST.Text.Trim()))
                                    {
                                        if (lblPurGST.Text.Trim().Equals("NT"))
                                        {
                                            lblLPurCost.Text = lblLPurCost.Text;
                                        }
                                        else
                                        {
                                            string GetTaxValue = System.Text.RegularExpressions.Regex.Match(lblPurGST.Text.Trim(), @"\d+").Value;
                                            lblLPurCost.Text = (Convert.ToDouble(dsPUROPN.Tables["APOS_PurchaseMaster"].Rows[0]["Purchase_Cost"].ToString()) + (Convert.ToDouble(dsPUROPN.Tables["APOS_PurchaseMaster"].Rows[0]["Purchase_Cost"].ToString())) * Convert.ToDouble(GetTaxValue) / 100).ToString("0.00");
                                        }
                                    }
                                    else
                                    {
                                        lblLPurCost.Text = lblLPurCost.Text;
                                    }
                                }
                            }

                            lblStock.Text = dsPUROPN.Tables["APOS_PurchaseMaster"].Rows[0]["QOH"].ToString();
                            // For items with an alternate unit active, stock is shown in both
                            // units. A QOH of 2.5 with conversionunit 12 shows "2 uom / 30
                            // alteruom", using floor for the main unit and rounding for the
                            // converted count.
                            if (imactaltuom)
                            {
                                muom = Math.Floor(Convert.ToDouble(lblStock.Text));
                                malteruom = Math.Round(Convert.ToDouble(lblStock.Text) * conversionunit);
                                lblStock.Text = muom + " " + uom + " / " + malteruom + " " + alteruom;
                            }
                            lblMRP.Text = dsPUROPN.Tables["APOS_PurchaseMaster"].Rows[0]["MRP"].ToString();
                            lblFreeQty.Text = dsPUROPN.Tables["APOS_PurchaseMaster"].Rows[0]["Free_Qty"].ToString();
                            // idisctype and crate are shared fields. The row header handler and
                            // txtRate_KeyPress read them after this lookup has set them.
                            idisctype = dsPUROPN.Tables["APOS_PurchaseMaster"].Rows[0]["Disc_Type"].ToString();
                            // The label switches to amount mode here, but it is only set back to
                            // percent in the branches that clear the fields.
                            if (idisctype == "A - Amount")
                            {
                                labelDisc.Text = @"Disc.(Amt)";
                            }
                            lblsuppcode.Text = dsPUROPN.Tables["APOS_PurchaseMaster"].Rows[0]["Supplier_Code"].ToString();

                            crate = dsPUROPN.Tables["APOS_PurchaseMaster"].Rows[0]["OpnRate"].ToString();
                            // The picture is cleared first so an item with no stored image does
                            // not keep the previous item's picture.
                            PRODUCTPIC.Image = null;
                            if (dsPUROPN.Tables["APOS_PurchaseMaster"].Rows[0]["PRDIMAGE"] != DBNull.Value)
                            {
                                // PRDIMAGE holds the image bytes, which are decoded from a memory
                                // stream into the picture box.
                                photo_aray = (Byte[])dsPUROPN.Tables["APOS_PurchaseMaster"].Rows[0]["PRDIMAGE"];
                                System.IO.MemoryStream ms = new System.IO.MemoryStream(photo_aray);
                                PRODUCTPIC.Image = Image.FromStream(ms);
                            }
                        }
                        else
                        {
                            // An item with no purchase master row at the default location gets
                            // blank stock, cost and MRP labels.
                            lblPurCost.Text = "";
                            lblLPurCost.Text = "";
                            lblStock.Text = "";
                            lblMRP.Text = "";
                            lblFreeQty.Text = "";
                            lblCurrQOH.Text = "";
                            lblCurrQOHMRP.Text = "";
                            labelDisc.Text = @"Disc.(%)";
                            lblsuppcode.Text = "";
                            PRODUCTPIC.Image = null;
                        }

                    }
                    else
                    {
                        // No match for the typed code: every entry control and shared item field
                        // is reset, including index, so a half-loaded row edit is abandoned.
                        txtDescription.Text = "";
                        txtRate.Text = "";
                        txtMRP.Text = "";
                        txtQOH.Text = "";
                        numericUpDown3.Value = 1;
                        cmbUOM.Text = "";
                        cmbUOM.Enabled = false;
                        lbluc.Text = "";
                        lblUNITTYPE.Text = "MU";
                        txtDisc.Text = "0";
                        txtSP.Text = "";
                        spcomm = 0;
                        lblPurCost.Text = "";
                        lblLPurCost.Text = "";
                        lblStock.Text = "";
                        lblMRP.Text = "";
                        lblFreeQty.Text = "";
                        lblCurrQOH.Text = "0.00";
                        lblCurrQOHMRP.Text = "0.00";
                        labelDisc.Text = @"Disc.(%)";
                        cmbUOM.Items.Clear();
                        lblsuppcode.Text = "";
                        lblPurGST.Text = "";
                        getserialno = "";
                        freeitem = "";
                        cquan = 0;
                        index = -1;
                        imrp = 0;
                        PRODUCTPIC.Image = null;
                    }
                }
                else
                {
                    // An empty code box produces the same reset as a failed lookup.
                    txtDescription.Text = "";
                    txtRate.Text = "";
                    txtMRP.Text = "";
                    txtQOH.Text = "";
                    numericUpDown3.Value = 1;
                    cmbUOM.Text = "";
                    cmbUOM.Enabled = false;
                    lbluc.Text = "";
                    lblUNITTYPE.Text = "MU";
                    txtDisc.Text = "0";
                    txtSP.Text = "";
                    spcomm = 0;
                    lblStock.Text = "";
                    lblMRP.Text = "";
                    lblFreeQty.Text = "";
                    lblCurrQOH.Text = "0.00";
                    lblCurrQOHMRP.Text = "0.00";
                    lblPurCost.Text = "";
                    lblLPurCost.Text = "";
                    labelDisc.Text = @"Disc.(%)";
                    cmbUOM.Items.Clear();
                    lblsuppcode.Text = "";
                    lblPurGST.Text = "";
                    getserialno = "";
                    freeitem = "";
                    cquan = 0;
                    index = -1;
                    imrp = 0; PRODUCTPIC.Image = null;
                }
            }
            catch (System.Data.SqlClient.SqlException sq)
            {
                MessageBox.Show(sq.Message);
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
        /// Description can be typed only when the code box holds an integer no greater than 100. An
        /// empty or any other code blocks every key.
        /// </summary>
        private void txtDescription_KeyPress(object sender, KeyPressEventArgs e)
        {
            tooltip.Hide(this.txtDescription);
            int codeNo;
            if (String.IsNullOrEmpty(txtCode.Text.Trim()))
            {
                e.Handled = true;
            }
            else if (int.TryParse(txtCode.Text.Trim(), out codeNo) && codeNo <= 100)
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            } 
        }

        /// <summary>
        /// Rate is editable only for items whose OpnRate flag is "Y". It then accepts digits,
        /// control keys and at most one decimal point.
        /// </summary>
        private void txtRate_KeyPress(object sender, KeyPressEventArgs e)
        {
            tooltip.Hide(this.txtRate);
            if (crate == "Y")
            {
                e.Handled = false;
                if (e.KeyChar == '.')
                {
                    if (txtRate.Text.Contains(@"."))
                    {
                        e.Handled = true;
                    }
                }
                else if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar))
                {
                    e.Handled = true;
                }
            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// An emptied discount box is refilled with "0" and its text is selected, so the next
        /// keystroke replaces it. Assigning Text fires this handler again, but the box is no longer
        /// empty, so the chain ends there.
        /// </summary>
        private void txtDisc_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (String.IsNullOrEmpty(txtDisc.Text.Trim()))
                {
                    txtDisc.Text = "0";
                    txtDisc.Select(0, txtDisc.Text.Length);
                }
            }
            catch (Exception ex)
            {
                // Exceptions here are discarded without any message.
                ex.ToString();
            }
        }
    }
}
