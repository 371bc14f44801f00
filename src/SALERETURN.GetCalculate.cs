using System;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace POS
{
    public partial class SALERETURN : Form
    {
        /// <summary>
        /// Finds the grid line that the entered item matches and runs Calculate. It then rebuilds
        /// every total from the grid, rounds the net amount and clears the entry boxes for the next
        /// item.
        /// </summary>
        private void GetCalculate()
        {
            try
            {
                searchvalue = txtCode.Text.Trim();
                rowIndex = -1;
                // The loop has no break, so when several lines match the last one wins; rowIndex
                // stays -1 when none matches. A line must be Billed and have the same code,
                // description, serial, rate, MRP and unit, plus the discount check below.
                foreach (DataGridViewRow dgvrow in dgvCREDIT.Rows)
                {
                    // With an amount discount the match is on column 14, compared with the box's
                    // value formatted as "N" plus dir places, whether or not the box is zero.
                    if ((txtDisc.Text.Trim().Equals("0") || txtDisc.Text.Trim().Equals("0.00")) && idisctype == "A - Amount")
                    {
                        // E.g. with dir "2", a box of 1500 becomes "1,500.00" under an English
                        // culture, and the cell must show exactly that text.
                        if (dgvrow.Cells[1].FormattedValue.ToString().Equals(searchvalue) && dgvrow.Cells[2].FormattedValue.ToString().Equals(txtDescription.Text.Trim()) && dgvrow.Cells[6].FormattedValue.ToString().Equals(getserilano) && dgvrow.Cells[14].FormattedValue.ToString().Equals(Convert.ToDouble(txtDisc.Text.Trim()).ToString("N" + dir)) && dgvrow.Cells[22].FormattedValue.ToString().Equals("Billed") && dgvrow.Cells[26].FormattedValue.ToString().Equals(txtRate.Text.Trim()) && dgvrow.Cells[31].FormattedValue.ToString().Equals(txtMRP.Text.Trim()) && (dgvrow.Cells[38].FormattedValue.ToString().Equals(cmbUOM.Text)))
                        {
                            rowIndex = dgvrow.Index;
                            code = dgvCREDIT[1, rowIndex].FormattedValue.ToString();
                            itemdesc = dgvCREDIT[2, rowIndex].FormattedValue.ToString();
                            quan = Convert.ToDouble(dgvCREDIT[4, rowIndex].FormattedValue.ToString());
                            billtype = dgvCREDIT[22, rowIndex].FormattedValue.ToString();
                        }
                    }
                    else if ((txtDisc.Text.Trim().Equals("0") || txtDisc.Text.Trim().Equals("0.00")) && idisctype != "A - Amount")
                    {
                        if (dgvrow.Cells[1].FormattedValue.ToString().Equals(searchvalue) && dgvrow.Cells[2].FormattedValue.ToString().Equals(txtDescription.Text.Trim()) && dgvrow.Cells[6].FormattedValue.ToString().Equals(getserilano) && (dgvrow.Cells[12].FormattedValue.ToString().Equals("0") || dgvrow.Cells[12].FormattedValue.ToString().Equals("0.00")) && dgvrow.Cells[22].FormattedValue.ToString().Equals("Billed") && dgvrow.Cells[26].FormattedValue.ToString().Equals(txtRate.Text.Trim()) && dgvrow.Cells[31].FormattedValue.ToString().Equals(txtMRP.Text.Trim()) && dgvrow.Cells[38].FormattedValue.ToString().Equals(cmbUOM.Text))
                        {
                            rowIndex = dgvrow.Index;
                            code = dgvCREDIT[1, rowIndex].FormattedValue.ToString();
                            itemdesc = dgvCREDIT[2, rowIndex].FormattedValue.ToString();
                            quan = Convert.ToDouble(dgvCREDIT[4, rowIndex].FormattedValue.ToString());
                            billtype = dgvCREDIT[22, rowIndex].FormattedValue.ToString();
                        }
                    }
                    else if (idisctype == "A - Amount")
                    {
                        if (dgvrow.Cells[1].FormattedValue.ToString().Equals(searchvalue) && dgvrow.Cells[2].FormattedValue.ToString().Equals(txtDescription.Text.Trim()) && dgvrow.Cells[6].FormattedValue.ToString().Equals(getserilano) && dgvrow.Cells[14].FormattedValue.ToString().Equals(Convert.ToDouble(txtDisc.Text.Trim()).ToString("N" + dir)) && dgvrow.Cells[22].FormattedValue.ToString().Equals("Billed") && dgvrow.Cells[26].FormattedValue.ToString().Equals(txtRate.Text.Trim()) && dgvrow.Cells[31].FormattedValue.ToString().Equals(txtMRP.Text.Trim()) && (dgvrow.Cells[38].FormattedValue.ToString().Equals(cmbUOM.Text)))
                        {
                            rowIndex = dgvrow.Index;
                            code = dgvCREDIT[1, rowIndex].FormattedValue.ToString();
                            itemdesc = dgvCREDIT[2, rowIndex].FormattedValue.ToString();
                            quan = Convert.ToDouble(dgvCREDIT[4, rowIndex].FormattedValue.ToString());
                            billtype = dgvCREDIT[22, rowIndex].FormattedValue.ToString();
                        }
                    }
                    else if (dgvrow.Cells[1].FormattedValue.ToString().Equals(searchvalue) && dgvrow.Cells[2].FormattedValue.ToString().Equals(txtDescription.Text.Trim()) && dgvrow.Cells[6].FormattedValue.ToString().Equals(getserilano) && dgvrow.Cells[12].FormattedValue.ToString().Equals(txtDisc.Text.Trim()) && dgvrow.Cells[22].FormattedValue.ToString().Equals("Billed") && dgvrow.Cells[26].FormattedValue.ToString().Equals(txtRate.Text.Trim()) && dgvrow.Cells[31].FormattedValue.ToString().Equals(txtMRP.Text.Trim()) && dgvrow.Cells[38].FormattedValue.ToString().Equals(cmbUOM.Text))
                    {
                        rowIndex = dgvrow.Index;
                        code = dgvCREDIT[1, rowIndex].FormattedValue.ToString();
                        itemdesc = dgvCREDIT[2, rowIndex].FormattedValue.ToString();
                        quan = Convert.ToDouble(dgvCREDIT[4, rowIndex].FormattedValue.ToString());
                        billtype = dgvCREDIT[22, rowIndex].FormattedValue.ToString();
                    }
                }
                // A note with no number yet needs CheckManual to pass before a line is calculated.
                if (string.IsNullOrEmpty(txtBillNo.Text.Trim()))
                {
                    if (CheckManual())
                    {
                        Calculate();
                    }
                    else
                    {
                        MessageBox.Show("Credit Note Series not available");
                    }
                }
                else
                {
                    Calculate();
                }
                // The totals are rebuilt from zero over every grid row, so an edited or removed
                // line is reflected without tracking differences.
                subtotal = 0.0;
                subtotal1 = 0.0;
                subtotal2 = 0.0;
                totalquan = 0.0;
                caldiscount = 0.0;
                calVAT = 0.0;
                totalTax = 0.0;
                totalNonTax = 0.0;
                totalcess = 0.0;
                sgst = 0.0;
                cgst = 0.0;
                igst = 0.0;
                // Every cell read here must hold a number. An empty or non-numeric cell throws,
                // and the totals boxes keep their earlier values.
                for (int i = 0; i < dgvCREDIT.Rows.Count; i++)
                {
                    // The subtotal is the taxable plus the non-taxable value of each line (columns
                    // 16 and 24), while the net amount below sums column 9.
                    subtotal += (Convert.ToDouble(dgvCREDIT.Rows[i].Cells[16].FormattedValue) + Convert.ToDouble(dgvCREDIT.Rows[i].Cells[24].FormattedValue));
                    subtotal1 += Convert.ToDouble(dgvCREDIT.Rows[i].Cells[9].FormattedValue);
                    totalquan += Convert.ToDouble(dgvCREDIT.Rows[i].Cells[4].FormattedValue);
                    caldiscount += Convert.ToDouble(dgvCREDIT.Rows[i].Cells[14].FormattedValue);
                    calVAT += Convert.ToDouble(dgvCREDIT.Rows[i].Cells[15].FormattedValue);
                    totalTax += Convert.ToDouble(dgvCREDIT.Rows[i].Cells[16].FormattedValue);
                    totalNonTax += Convert.ToDouble(dgvCREDIT.Rows[i].Cells[24].FormattedValue);
                    totalcess += Convert.ToDouble(dgvCREDIT.Rows[i].Cells[34].FormattedValue);
                    sgst += Convert.ToDouble(dgvCREDIT.Rows[i].Cells[28].FormattedValue);
                    cgst += Convert.ToDouble(dgvCREDIT.Rows[i].Cells[30].FormattedValue);
                    // Only these five tax codes add their column 15 tax to IGST; that tax also
                    // stays in the VAT total.
                    if (dgvCREDIT.Rows[i].Cells[17].FormattedValue.ToString().Equals("IGST5") || dgvCREDIT.Rows[i].Cells[17].FormattedValue.ToString().Equals("IGST12") || dgvCREDIT.Rows[i].Cells[17].FormattedValue.ToString().Equals("IGST18") || dgvCREDIT.Rows[i].Cells[17].FormattedValue.ToString().Equals("IGST28") || dgvCREDIT.Rows[i].Cells[17].FormattedValue.ToString().Equals("IGST40"))
                    {
                        igst += Convert.ToDouble(dgvCREDIT.Rows[i].Cells[15].FormattedValue);
                    }
                }
                txtSTotal.Text = subtotal.ToString("0.00");

                // The invariant culture makes '.' the separator in any locale. The fraction is in
                // hundredths, e.g. 1234.37 splits into 1234 and 37.
                var subtotalsplit = subtotal1.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Split('.');
                values = Convert.ToDouble(subtotalsplit[1]);
                // A whole amount needs no rounding and has a round-off of 0.
                if (values == 0.0)
                {
                    subtotal2 = Convert.ToDouble(subtotalsplit[0]);
                    getroundValue = 0.0;
                }
                else if (valuetype == "Low")
                {
                    // Low only rounds down, and only below roundvalue (in hundredths). With
                    // roundvalue 50, 1234.37 becomes 1234.00 with a round-off of -0.37, while
                    // 1234.63 is left as it is.
                    if (values < roundvalue)
                    {
                        subtotal2 = Math.Floor(subtotal1);
                        getroundValue = 0.0 - (values / 100.0);
                    }
                    else
                    {
                        subtotal2 = subtotal1;
                        getroundValue = 0.0;
                    }
                }
                else if (valuetype == "Both")
                {
                    // Both rounds either way around roundvalue. With 50, 1234.37 becomes 1234.00
                    // (-0.37) and 1234.63 becomes 1235.00 (+0.37).
                    if (values < roundvalue)
                    {
                        subtotal2 = Math.Floor(subtotal1);
                        getroundValue = 0.0 - (values / 100.0);
                    }
                    else
                    {
                        subtotal2 = Math.Ceiling(subtotal1);
                        getroundValue = (100.0 - values) / 100.0;
                    }
                }
                else if (valuetype == "High")
                {
                    // High only rounds up, from roundvalue on. With 50, 1234.63 becomes 1235.00
                    // (+0.37) and 1234.37 is kept.
                    if (values >= roundvalue)
                    {
                        subtotal2 = Math.Ceiling(subtotal1);
                        getroundValue = (100.0 - values) / 100.0;
                    }
                    else
                    {
                        subtotal2 = subtotal1;
                        getroundValue = 0.0;
                    }
                }
                else
                {
                    // Any other valuetype, an unset one included, leaves the amount unrounded.
                    subtotal2 = subtotal1;
                    getroundValue = 0.0;
                }
                txtNAmount.Text = subtotal2.ToString("0.00");
                txtTQuantity.Text = totalquan.ToString();
                // The discount always shows with a minus. A positive sum gets a literal minus from
                // the format, e.g. 12.5 shows "-12.50" and zero shows "-0.00".
                if (caldiscount.ToString().Contains("-"))
                {
                    txtDiscount.Text = caldiscount.ToString("0.00");
                }
                else
                {
                    txtDiscount.Text = caldiscount.ToString("-0.00");
                }
                txtVAT.Text = calVAT.ToString("0.00");
                // The non-taxable total has no box; it is kept in this field for SAVENOTE.
                nontaxamt = totalNonTax.ToString("0.00");
                txtTaxAmt.Text = totalTax.ToString("0.00");
                txtCess.Text = totalcess.ToString("0.00");
                txtSGST.Text = sgst.ToString("0.00");
                txtCGST.Text = cgst.ToString("0.00");
                txtIGST.Text = igst.ToString("0.00");
                // The entry boxes are cleared and the discount reset to "0" for the next item.
                txtCode.Text = "";
                txtDescription.Text = "";
                txtQOH.Text = "";
                txtMRP.Text = "";
                numericUpDown1.DecimalPlaces = 0;
                txtRate.Text = "";
                txtDisc.Text = "0";
                dgvCREDIT.ClearSelection();
                if (dgvCREDIT.Rows.Count > 0)
                {
                    int rowindex = dgvCREDIT.Rows.Count - 1;
                    dgvCREDIT.Rows[rowindex].Selected = true;
                    dgvCREDIT.CurrentCell = dgvCREDIT.Rows[rowindex].Cells[0];
                    // The grid scrolls by one only when there is more than one row, which keeps
                    // the newly selected last row in view.
                    if (dgvCREDIT.Rows.Count > 1)
                    {
                        dgvCREDIT.FirstDisplayedScrollingRowIndex = (dgvCREDIT.FirstDisplayedScrollingRowIndex + 1);
                    }
                }
                cquan = 0.0;
                index = -1;
                label47.Text = "0.00";
                label49.Text = "0";
                label66.Text = "0.00";
                label51.Text = "0";
                label55.Text = "";
                label66.Text = "0";
                // The serial is cleared so that the next match does not carry the last item's
                // serial.
                getserilano = "";
                txtCode.Focus();

            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message.ToString(), "ERROR 40068", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception ex2)
            {
                MessageBox.Show(ex2.Message.ToString(), "ERROR 40068", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// Works as GetCalculate does, for a loaded note and through ModifyCalculate, but the line
        /// match leaves out the unit (column 38).
        /// </summary>
        private void ModifyGetCalculate()
        {
            try
            {
                searchvalue = txtCode.Text.Trim();
                rowIndex = -1;
                foreach (DataGridViewRow dgvrow in dgvCREDIT.Rows)
                {
                    if ((txtDisc.Text.Trim().Equals("0") || txtDisc.Text.Trim().Equals("0.00")) && idisctype == "A - Amount")
                    {
                        // Without the unit check, the same item in another unit matches the same
                        // line.
                        if (dgvrow.Cells[1].FormattedValue.ToString().Equals(searchvalue) && dgvrow.Cells[2].FormattedValue.ToString().Equals(txtDescription.Text.Trim()) && dgvrow.Cells[6].FormattedValue.ToString().Equals(getserilano) && dgvrow.Cells[14].FormattedValue.ToString().Equals(Convert.ToDouble(txtDisc.Text.Trim()).ToString("N" + dir)) && dgvrow.Cells[22].FormattedValue.ToString().Equals("Billed") && dgvrow.Cells[26].FormattedValue.ToString().Equals(txtRate.Text.Trim()) && dgvrow.Cells[31].FormattedValue.ToString().Equals(txtMRP.Text.Trim()))
                        {
                            rowIndex = dgvrow.Index;
                            code = dgvCREDIT[1, rowIndex].FormattedValue.ToString();
                            itemdesc = dgvCREDIT[2, rowIndex].FormattedValue.ToString();
                            quan = Convert.ToDouble(dgvCREDIT[4, rowIndex].FormattedValue.ToString());
                            billtype = dgvCREDIT[22, rowIndex].FormattedValue.ToString();
                        }
                    }
                    else if ((txtDisc.Text.Trim().Equals("0") || txtDisc.Text.Trim().Equals("0.00")) && idisctype != "A - Amount")
                    {
                        if (dgvrow.Cells[1].FormattedValue.ToString().Equals(searchvalue) && dgvrow.Cells[2].FormattedValue.ToString().Equals(txtDescription.Text.Trim()) && dgvrow.Cells[6].FormattedValue.ToString().Equals(getserilano) && (dgvrow.Cells[12].FormattedValue.ToString().Equals("0") || dgvrow.Cells[12].FormattedValue.ToString().Equals("0.00")) && dgvrow.Cells[22].FormattedValue.ToString().Equals("Billed") && dgvrow.Cells[26].FormattedValue.ToString().Equals(txtRate.Text.Trim()) && dgvrow.Cells[31].FormattedValue.ToString().Equals(txtMRP.Text.Trim()))
                        {
                            rowIndex = dgvrow.Index;
                            code = dgvCREDIT[1, rowIndex].FormattedValue.ToString();
                            itemdesc = dgvCREDIT[2, rowIndex].FormattedValue.ToString();
                            quan = Convert.ToDouble(dgvCREDIT[4, rowIndex].FormattedValue.ToString());
                            billtype = dgvCREDIT[22, rowIndex].FormattedValue.ToString();
                        }
                    }
                    else if (idisctype == "A - Amount")
                    {
                        if (dgvrow.Cells[1].FormattedValue.ToString().Equals(searchvalue) && dgvrow.Cells[2].FormattedValue.ToString().Equals(txtDescription.Text.Trim()) && dgvrow.Cells[6].FormattedValue.ToString().Equals(getserilano) && dgvrow.Cells[14].FormattedValue.ToString().Equals(Convert.ToDouble(txtDisc.Text.Trim()).ToString("N" + dir)) && dgvrow.Cells[22].FormattedValue.ToString().Equals("Billed") && dgvrow.Cells[26].FormattedValue.ToString().Equals(txtRate.Text.Trim()) && dgvrow.Cells[31].FormattedValue.ToString().Equals(txtMRP.Text.Trim()))
                        {
                            rowIndex = dgvrow.Index;
                            code = dgvCREDIT[1, rowIndex].FormattedValue.ToString();
                            itemdesc = dgvCREDIT[2, rowIndex].FormattedValue.ToString();
                            quan = Convert.ToDouble(dgvCREDIT[4, rowIndex].FormattedValue.ToString());
                            billtype = dgvCREDIT[22, rowIndex].FormattedValue.ToString();
                        }
                    }
                    else if (dgvrow.Cells[1].FormattedValue.ToString().Equals(searchvalue) && dgvrow.Cells[2].FormattedValue.ToString().Equals(txtDescription.Text.Trim()) && dgvrow.Cells[6].FormattedValue.ToString().Equals(getserilano) && dgvrow.Cells[12].FormattedValue.ToString().Equals(txtDisc.Text.Trim()) && dgvrow.Cells[22].FormattedValue.ToString().Equals("Billed") && dgvrow.Cells[26].FormattedValue.ToString().Equals(txtRate.Text.Trim()) && dgvrow.Cells[31].FormattedValue.ToString().Equals(txtMRP.Text.Trim()))
                    {
                        rowIndex = dgvrow.Index;
                        code = dgvCREDIT[1, rowIndex].FormattedValue.ToString();
                        itemdesc = dgvCREDIT[2, rowIndex].FormattedValue.ToString();
                        quan = Convert.ToDouble(dgvCREDIT[4, rowIndex].FormattedValue.ToString());
                        billtype = dgvCREDIT[22, rowIndex].FormattedValue.ToString();
                    }
                }
                if (string.IsNullOrEmpty(txtBillNo.Text.Trim()))
                {
                    if (CheckManual())
                    {
                        ModifyCalculate();
                    }
                    else
                    {
                        MessageBox.Show("Bill Series not available");
                    }
                }
                else
                {
                    ModifyCalculate();
                }
                subtotal = 0.0;
                subtotal1 = 0.0;
                subtotal2 = 0.0;
                totalquan = 0.0;
                caldiscount = 0.0;
                calVAT = 0.0;
                totalTax = 0.0;
                totalNonTax = 0.0;
                totalcess = 0.0;
                sgst = 0.0;
                cgst = 0.0;
                igst = 0.0;
                // The totals and rounding here repeat GetCalculate step for step, so a change to
                // one belongs in both.
                for (int i = 0; i < dgvCREDIT.Rows.Count; i++)
                {
                    subtotal += (Convert.ToDouble(dgvCREDIT.Rows[i].Cells[16].FormattedValue) + Convert.ToDouble(dgvCREDIT.Rows[i].Cells[24].FormattedValue));
                    subtotal1 += Convert.ToDouble(dgvCREDIT.Rows[i].Cells[9].FormattedValue);
                    totalquan += Convert.ToDouble(dgvCREDIT.Rows[i].Cells[4].FormattedValue);
                    caldiscount += Convert.ToDouble(dgvCREDIT.Rows[i].Cells[14].FormattedValue);
                    calVAT += Convert.ToDouble(dgvCREDIT.Rows[i].Cells[15].FormattedValue);
                    totalTax += Convert.ToDouble(dgvCREDIT.Rows[i].Cells[16].FormattedValue);
                    totalNonTax += Convert.ToDouble(dgvCREDIT.Rows[i].Cells[24].FormattedValue);
                    totalcess += Convert.ToDouble(dgvCREDIT.Rows[i].Cells[34].FormattedValue);
                    sgst += Convert.ToDouble(dgvCREDIT.Rows[i].Cells[28].FormattedValue);
                    cgst += Convert.ToDouble(dgvCREDIT.Rows[i].Cells[30].FormattedValue);
                    if (dgvCREDIT.Rows[i].Cells[17].FormattedValue.ToString().Equals("IGST5") || dgvCREDIT.Rows[i].Cells[17].FormattedValue.ToString().Equals("IGST12") || dgvCREDIT.Rows[i].Cells[17].FormattedValue.ToString().Equals("IGST18") || dgvCREDIT.Rows[i].Cells[17].FormattedValue.ToString().Equals("IGST28") || dgvCREDIT.Rows[i].Cells[17].FormattedValue.ToString().Equals("IGST40"))
                    {
                        igst += Convert.ToDouble(dgvCREDIT.Rows[i].Cells[15].FormattedValue);
                    }
                }
                txtSTotal.Text = subtotal.ToString("0.00");
                // Rounding works as in GetCalculate, e.g. under Both with roundvalue 50, 99.50
                // becomes 100.00 with a round-off of +0.50.
                var subtotalsplit = subtotal1.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Split('.');
                values = Convert.ToDouble(subtotalsplit[1]);
                if (values == 0.0)
                {
                    subtotal2 = Convert.ToDouble(subtotalsplit[0]);
                    getroundValue = 0.0;
                }
                else if (valuetype == "Low")
                {
                    if (values < roundvalue)
                    {
                        subtotal2 = Math.Floor(subtotal1);
                        getroundValue = 0.0 - (values / 100.0);
                    }
                    else
                    {
                        subtotal2 = subtotal1;
                        getroundValue = 0.0;
                    }
                }
                else if (valuetype == "Both")
                {
                    if (values < roundvalue)
                    {
                        subtotal2 = Math.Floor(subtotal1);
                        getroundValue = 0.0 - (values / 100.0);
                    }
                    else
                    {
                        subtotal2 = Math.Ceiling(subtotal1);
                        getroundValue = (100.0 - values) / 100.0;
                    }
                }
                else if (valuetype == "High")
                {
                    if (values >= roundvalue)
                    {
                        subtotal2 = Math.Ceiling(subtotal1);
                        getroundValue = (100.0 - values) / 100.0;
                    }
                    else
                    {
                        subtotal2 = subtotal1;
                        getroundValue = 0.0;
                    }
                }
                else
                {
                    subtotal2 = subtotal1;
                    getroundValue = 0.0;
                }
                txtNAmount.Text = subtotal2.ToString("0.00");
                txtTQuantity.Text = totalquan.ToString();
                if (caldiscount.ToString().Contains("-"))
                {
                    txtDiscount.Text = caldiscount.ToString("0.00");
                }
                else
                {
                    txtDiscount.Text = caldiscount.ToString("-0.00");
                }
                txtVAT.Text = calVAT.ToString("0.00");
                nontaxamt = totalNonTax.ToString("0.00");
                txtTaxAmt.Text = totalTax.ToString("0.00");
                txtCess.Text = totalcess.ToString("0.00");
                txtSGST.Text = sgst.ToString("0.00");
                txtCGST.Text = cgst.ToString("0.00");
                txtIGST.Text = igst.ToString("0.00");
                txtCode.Text = "";
                txtDescription.Text = "";
                txtQOH.Text = "";
                txtMRP.Text = "";
                numericUpDown1.DecimalPlaces = 0;
                txtRate.Text = "";
                txtDisc.Text = "0";
                dgvCREDIT.ClearSelection();
                if (dgvCREDIT.Rows.Count > 0)
                {
                    int rowindex = dgvCREDIT.Rows.Count - 1;
                    dgvCREDIT.Rows[rowindex].Selected = true;
                    dgvCREDIT.CurrentCell = dgvCREDIT.Rows[rowindex].Cells[0];
                    if (dgvCREDIT.Rows.Count > 1)
                    {
                        dgvCREDIT.FirstDisplayedScrollingRowIndex = (dgvCREDIT.FirstDisplayedScrollingRowIndex + 1);
                    }
                }
                cquan = 0.0;
                index = -1;
                label47.Text = "0.00";
                label49.Text = "0";
                label66.Text = "0.00";
                label51.Text = "0";
                label55.Text = "";
                label66.Text = "0";
                getserilano = "";
                txtCode.Focus();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message.ToString());
            }
            catch (Exception ex2)
            {
                MessageBox.Show(ex2.Message.ToString());
            }
            finally
            {
                con.Close();
            }
        }
    }
}
