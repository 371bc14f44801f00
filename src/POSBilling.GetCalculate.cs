/*
 * Recomputes the bill totals after an item entry on the billing form. GetCalculate first looks in
 * the bill grid for a row that matches the entry fields and keeps that row's code, description,
 * quantity and type in form fields. It then runs Calculate, sums every grid row into the summary
 * text boxes and rounds the net amount by the configured rule. Last, it refreshes the customer
 * display and the pole display, if either is switched on, and returns focus to the item code box.
 * CALBALAMOUNT copies the grand amount into the balance box for order and estimate types only.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace POS
{
    public partial class POSBilling : Form
    {
        /// <summary>
        /// Any exception is shown in a message box rather than rethrown, and the finally block
        /// closes con on every path, including when a grid cell fails to convert partway through
        /// the totals.
        /// </summary>
        private void GetCalculate()
        {
            try
            {
                // rowIndex stays -1 when no row matches. The loop does not break, so if several
                // rows match, the last match's values end up in code, itemdesc, quan and billtype.
                searchvalue = txtCode.Text.Trim();
                rowIndex = -1;

                foreach (DataGridViewRow dr in dgvBILL.Rows)
                {
                    // The discount counts as zero only when the text is exactly "0" or "0.00".
                    // Other spellings such as "0.0" take the non-zero branch.
                    if (txtDisc.Text.Trim().Equals("0") || txtDisc.Text.Trim().Equals("0.00"))
                    {
                        // For an amount discount, the Discount cell is compared with the entered
                        // value reformatted with "N" plus dir decimals. For example, with dir set
                        // to 2, an entry of "0" becomes "0.00" before the comparison.
                        if (idisctype == "A - Amount")
                        {
                            if (dr.Cells["Item_Code"].FormattedValue.ToString().Equals(searchvalue) &&
                                dr.Cells["Item_Description"].FormattedValue.ToString().Equals(txtDescription.Text.Trim()) &&
                                dr.Cells["Item_MRP"].FormattedValue.ToString().Equals(txtMRP.Text.Trim()) &&
                                dr.Cells["Serial_No"].FormattedValue.ToString().Equals(getserialno))
                            {
                                if (dr.Cells["Discount"].FormattedValue.ToString().Equals(Convert.ToDouble(txtDisc.Text.Trim()).ToString("N" + dir)) &&
                                    dr.Cells["Item_Type"].FormattedValue.ToString().Equals("Billed") &&
                                    dr.Cells["Item_Rate"].FormattedValue.ToString().Equals(txtRate.Text.Trim()) &&
                                    dr.Cells["Sale_Person"].FormattedValue.ToString().Equals(txtSP.Text.Trim()) &&
                                    dr.Cells["S_UOM"].FormattedValue.ToString().Equals(cmbUOM.Text))
                                {
                                    rowIndex = dr.Index;
                                    code = dgvBILL["Item_Code", rowIndex].FormattedValue.ToString();
                                    itemdesc = dgvBILL["Item_Description", rowIndex].FormattedValue.ToString();
                                    quan = Convert.ToDouble(dgvBILL["Item_Qty", rowIndex].FormattedValue.ToString());
                                    billtype = dgvBILL["Item_Type", rowIndex].FormattedValue.ToString();
                                }
                            }
                        }
                        else
                        {
                            if (dr.Cells["Item_Code"].FormattedValue.ToString().Equals(searchvalue) &&
                                dr.Cells["Item_Description"].FormattedValue.ToString().Equals(txtDescription.Text.Trim()) &&
                                dr.Cells["Item_MRP"].FormattedValue.ToString().Equals(txtMRP.Text.Trim()) &&
                                dr.Cells["Serial_No"].FormattedValue.ToString().Equals(getserialno) &&
                                (dr.Cells["Discount_Percentage"].FormattedValue.ToString().Equals("0") || dr.Cells["Discount_Percentage"].FormattedValue.ToString().Equals("0.00")) &&
                                dr.Cells["Item_Type"].FormattedValue.ToString().Equals("Billed") &&
                                dr.Cells["Item_Rate"].FormattedValue.ToString().Equals(txtRate.Text.Trim()) &&
                                dr.Cells["Sale_Person"].FormattedValue.ToString().Equals(txtSP.Text.Trim()) &&
                                dr.Cells["S_UOM"].FormattedValue.ToString().Equals(cmbUOM.Text))
                            {
                                rowIndex = dr.Index;
                                code = dgvBILL["Item_Code", rowIndex].FormattedValue.ToString();
                                itemdesc = dgvBILL["Item_Description", rowIndex].FormattedValue.ToString();
                                quan = Convert.ToDouble(dgvBILL["Item_Qty", rowIndex].FormattedValue.ToString());
                                billtype = dgvBILL["Item_Type", rowIndex].FormattedValue.ToString();
                            }
                        }
                    }
                    else
                    {
                        if (idisctype == "A - Amount")
                        {
                            if (dr.Cells["Item_Code"].FormattedValue.ToString().Equals(searchvalue) &&
                                dr.Cells["Item_Description"].FormattedValue.ToString().Equals(txtDescription.Text.Trim()) &&
                                dr.Cells["Item_MRP"].FormattedValue.ToString().Equals(txtMRP.Text.Trim()) &&
                                dr.Cells["Serial_No"].FormattedValue.ToString().Equals(getserialno))
                            {
                                if (dr.Cells["Discount"].FormattedValue.ToString().Equals(Convert.ToDouble(txtDisc.Text.Trim()).ToString("N" + dir)) &&
                                    dr.Cells["Item_Type"].FormattedValue.ToString().Equals("Billed") &&
                                    dr.Cells["Item_Rate"].FormattedValue.ToString().Equals(txtRate.Text.Trim()) &&
                                    dr.Cells["Sale_Person"].FormattedValue.ToString().Equals(txtSP.Text.Trim()) &&
                                    dr.Cells["S_UOM"].FormattedValue.ToString().Equals(cmbUOM.Text))
                                {
                                    rowIndex = dr.Index;
                                    code = dgvBILL["Item_Code", rowIndex].FormattedValue.ToString();
                                    itemdesc = dgvBILL["Item_Description", rowIndex].FormattedValue.ToString();
                                    quan = Convert.ToDouble(dgvBILL["Item_Qty", rowIndex].FormattedValue.ToString());
                                    billtype = dgvBILL["Item_Type", rowIndex].FormattedValue.ToString();
                                }
                            }
                        }
                        else
                        {
                            if (dr.Cells["Item_Code"].FormattedValue.ToString().Equals(searchvalue) &&
                                dr.Cells["Item_Description"].FormattedValue.ToString().Equals(txtDescription.Text.Trim()) &&
                                dr.Cells["Item_MRP"].FormattedValue.ToString().Equals(txtMRP.Text.Trim()) &&
                                dr.Cells["Serial_No"].FormattedValue.ToString().Equals(getserialno) &&
                                dr.Cells["Discount_Percentage"].FormattedValue.ToString().Equals(txtDisc.Text.Trim()) &&
                                dr.Cells["Item_Type"].FormattedValue.ToString().Equals("Billed") &&
                                dr.Cells["Item_Rate"].FormattedValue.ToString().Equals(txtRate.Text.Trim()) &&
                                dr.Cells["Sale_Person"].FormattedValue.ToString().Equals(txtSP.Text.Trim()) &&
                                dr.Cells["S_UOM"].FormattedValue.ToString().Equals(cmbUOM.Text))
                            {
                                rowIndex = dr.Index;
                                code = dgvBILL["Item_Code", rowIndex].FormattedValue.ToString();
                                itemdesc = dgvBILL["Item_Description", rowIndex].FormattedValue.ToString();
                                quan = Convert.ToDouble(dgvBILL["Item_Qty", rowIndex].FormattedValue.ToString());
                                billtype = dgvBILL["Item_Type", rowIndex].FormattedValue.ToString();
                            }
                        }
                    }
                }

                // With no bill number, Calculate runs only if CheckManual succeeds. Otherwise a
                // message is shown, but the totals below are still recomputed from the grid as it
                // stands.
                if (string.IsNullOrEmpty(txtBillNo.Text.Trim()))
                {
                    if (CheckManual()) Calculate();
                    else MessageBox.Show("Bill Series not available");
                }
                else Calculate();

                // All running totals are reset so that each call rebuilds them from the whole grid
                // and never adds to the previous call's sums.
                subtotal = 0; totalNonTax = 0; totalTax = 0; calVAT = 0; caldiscount = 0; totalquan = 0;
                subtotal1 = 0; subtotal2 = 0; totalCess = 0; cgst = 0; sgst = 0; igst = 0;

                for (int i = 0; i < dgvBILL.Rows.Count; i++)
                {
                    subtotal += Convert.ToDouble(dgvBILL.Rows[i].Cells["Taxable_Amt"].FormattedValue) +
                                Convert.ToDouble(dgvBILL.Rows[i].Cells["NonTax_Amt"].FormattedValue);
                    subtotal1 += Convert.ToDouble(dgvBILL.Rows[i].Cells["NetAmount"].FormattedValue);
                    totalquan += Convert.ToDouble(dgvBILL.Rows[i].Cells["Item_Qty"].FormattedValue);
                    caldiscount += Convert.ToDouble(dgvBILL.Rows[i].Cells["Discount"].FormattedValue);
                    calVAT += Convert.ToDouble(dgvBILL.Rows[i].Cells["Tax"].FormattedValue);
                    totalTax += Convert.ToDouble(dgvBILL.Rows[i].Cells["Taxable_Amt"].FormattedValue);
                    totalNonTax += Convert.ToDouble(dgvBILL.Rows[i].Cells["NonTax_Amt"].FormattedValue);
                    totalCess += Convert.ToDouble(dgvBILL.Rows[i].Cells["CESS_Value"].FormattedValue);
                    sgst += Convert.ToDouble(dgvBILL.Rows[i].Cells["SGST_Value"].FormattedValue);
                    cgst += Convert.ToDouble(dgvBILL.Rows[i].Cells["CGST_Value"].FormattedValue);

                    var taxCode = dgvBILL.Rows[i].Cells["Tax_Code"].FormattedValue.ToString();
                    // Only rows whose tax code is one of these five IGST codes add their Tax cell
                    // to igst. Tax from every row still goes into calVAT.
                    if (taxCode.Equals("IGST5") || taxCode.Equals("IGST12") || taxCode.Equals("IGST18") ||
                        taxCode.Equals("IGST28") || taxCode.Equals("IGST40"))
                        igst += Convert.ToDouble(dgvBILL.Rows[i].Cells["Tax"].FormattedValue);
                }

                txtSTotal.Text = subtotal.ToString("0.00");
                // InvariantCulture guarantees a '.' separator, so amounts[1] is always the
                // two-digit paise part.
                var amounts = subtotal1.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Split('.');
                // values is that fraction as a whole number from 0 to 99. For example, 123.45
                // gives 45.
                values = Convert.ToDouble(amounts[1]);

                // A whole amount needs no rounding, so the integer part is used directly.
                if (values == 0)
                {
                    subtotal2 = Convert.ToDouble(amounts[0]);
                    getroundValue = 0.00;
                }
                else if (valuetype == "Low")
                {
                    if (values < roundvalue)
                    {
                        subtotal2 = Math.Floor(subtotal1);
                        getroundValue = -(values / 100);
                    }
                    else
                    {
                        subtotal2 = subtotal1;
                        getroundValue = 0.00;
                    }
                }
                else if (valuetype == "Both")
                {
                    if (values < roundvalue)
                    {
                        subtotal2 = Math.Floor(subtotal1);
                        getroundValue = -(values / 100);
                    }
                    else
                    {
                        subtotal2 = Math.Ceiling(subtotal1);
                        getroundValue = (100 - values) / 100;
                    }
                }
                else if (valuetype == "High")
                {
                    if (values >= roundvalue)
                    {
                        subtotal2 = Math.Ceiling(subtotal1);
                        getroundValue = (100 - values) / 100;
                    }
                    else
                    {
                        subtotal2 = subtotal1;
                        getroundValue = 0.00;
                    }
                }
                else
                {
                    subtotal2 = subtotal1;
                    getroundValue = 0.00;
                }

                txtNAmount.Text = subtotal2.ToString("0.00");
                // The grand amount subtracts the txtCNAMT and txtAdvAmt values from the rounded
                // net amount. Both boxes must hold numbers, because empty text throws here.
                txtGAMT.Text = (subtotal2 - Convert.ToDouble(txtCNAMT.Text.Trim()) - Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00");
                // CALBALAMOUNT has to run after txtGAMT is set, because it copies that value.
                CALBALAMOUNT();

                txtTQuantity.Text = totalquan.ToString();
                // The discount total is always shown with a minus sign. A value that is already
                // negative keeps its own sign. A positive value or zero gets a literal "-" from
                // the format, so 12.5 shows as "-12.50".
                txtDiscount.Text = caldiscount.ToString().Contains("-") ? caldiscount.ToString("0.00") : caldiscount.ToString("-0.00");
                txtVAT.Text = calVAT.ToString("0.00");
                nontaxamt = totalNonTax.ToString("0.00");
                txtTaxAmt.Text = totalTax.ToString("0.00");
                txtCess.Text = totalCess.ToString("0.00");
                txtSGST.Text = sgst.ToString("0.00");
                txtCGST.Text = cgst.ToString("0.00");
                txtIGST.Text = igst.ToString("0.00");

                // Both flags are compared as the exact, case-sensitive text "True". The customer
                // display reloads its item list before its values.
                if (cdactivate.Equals("True") && posscreendisplay.Equals("True"))
                {
                    saleCustomerDisplay.LOADITEMLISTVALUE();
                    saleCustomerDisplay.LOADVALUE();
                }

                // The code box is emptied so that the next scan starts fresh.
                txtCode.Text = "";
                dgvBILL.ClearSelection();

                // The last row is selected and made current, which also keeps the newest item
                // visible.
                if (dgvBILL.Rows.Count > 0)
                {
                    int lastRow = dgvBILL.Rows.Count - 1;
                    dgvBILL.Rows[lastRow].Selected = true;
                    dgvBILL.CurrentCell = dgvBILL.Rows[lastRow].Cells["S_No"];

                    // With the pole display active, its two text lines come from the last row's
                    // raw cell values. If either cell's Value is null, ToString throws and the
                    // catch shows the error.
                    if (pdactivate.Equals("True"))
                    {
                        if (dgvBILL.Rows.Count > 1)
                        {
                            // Scrolling one row further only happens when there is more than one
                            // row, so a single-row grid is not scrolled.
                            dgvBILL.FirstDisplayedScrollingRowIndex = dgvBILL.FirstDisplayedScrollingRowIndex + 1;
                            pdgtext1 = dgvBILL.Rows[lastRow].Cells["Item_Description"].Value.ToString() + "  " + dgvBILL.Rows[lastRow].Cells["Item_Qty"].Value.ToString();
                            pdgtext2 = dgvBILL.Rows[lastRow].Cells["NetAmount"].Value.ToString();
                        }
                        else
                        {
                            pdgtext1 = dgvBILL.Rows[lastRow].Cells["Item_Description"].Value.ToString() + "  " + dgvBILL.Rows[lastRow].Cells["Item_Qty"].Value.ToString();
                            pdgtext2 = dgvBILL.Rows[lastRow].Cells["NetAmount"].Value.ToString();
                        }
                        // The pole display is cleared before the new description, quantity and
                        // amount are written to it.
                        CLEAR();
                        DISPLAY(pdgtext1, pdgtext2);
                    }
                    else
                    {
                        // Without the pole display, only the scroll step is kept.
                        if (dgvBILL.Rows.Count > 1)
                            dgvBILL.FirstDisplayedScrollingRowIndex = dgvBILL.FirstDisplayedScrollingRowIndex + 1;
                    }
                }

                txtCode.Focus();
            }
            catch (SqlException ex)
            {
                // Database errors get their own message caption so they can be told apart from
                // conversion or grid errors.
                MessageBox.Show(ex.Message, "ERROR 7962", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 7966", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Closing runs even when no query was issued here. Close on an already closed
                // SqlConnection does not throw.
                con.Close();
            }
        }

        /// <summary>
        /// Sets the balance to the grand amount for "O-Order" and "E-Estimate" only. For any other
        /// order type, txtBalAmount keeps whatever it held before.
        /// </summary>
        private void CALBALAMOUNT()
        {
            if (cmbOType.Text.Trim().Equals("O-Order") || cmbOType.Text.Trim().Equals("E-Estimate"))
            {
                txtBalAmount.Text = txtGAMT.Text.Trim();
            }
        }
    }
}
