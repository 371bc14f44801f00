using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using Newtonsoft.Json.Linq;
using CrystalDecisions.CrystalReports.Engine;

namespace POS
{
    public partial class BillModify : Form
    {
#if REPEATED_FIELDS // these fields repeat BillModify.cs, which the build keeps
        public double vat, rate, total, disc;
        public string taxon, cumtype, valuetype, stax, taxcode;
        public double calTaxAmt, calVAT, totalquan, subtotal, subtotal2, totalNonTax, netAmount, discount, VAT, taxAmt, getroundvalue;
        public string nonTaxAmt;
        public double totalCess, cessamt, cessper;
        public string Structaxtype, subvalue1, taxon1;
        public double value, values, subvalue, roundvalue, vat1, vat2, calVAT1, calVAT2, getpntdisc, getcoudisc, spcommamt, spcomm, nontax, gettt, sgst, cgst, igst;
        public double totamt;
        public string billoldamt, cod, commpercal, dirbrate;

        private DataGridView dgvBILL;
        private TextBox txtNAmount, txtCess, txtVAT, txtDiscount, txtSTotal, txtNAmt, txtTaxAmt, txtDiscPer, cmbReason, txtCNAMT, txtGAMT, txtFreight, txtPF, txtInsurance, txtSGST, txtIGST, txtCGST, txtAdvAmt;
        private DataGridViewTextBoxColumn S_No;
        private DataGridViewTextBoxColumn Item_Code;
        private DataGridViewTextBoxColumn Sub_Rate;
        private DataGridViewTextBoxColumn Item_Qty;
        private DataGridViewTextBoxColumn Sub_Total;
        private DataGridViewTextBoxColumn Net_Amount;
        private DataGridViewTextBoxColumn Discount_Percentage;
        private DataGridViewTextBoxColumn Tax_Percentage;
        private DataGridViewTextBoxColumn Discount_Value;
        private DataGridViewTextBoxColumn Tax_Value;
        private DataGridViewTextBoxColumn Taxable_Amt;
        private DataGridViewTextBoxColumn Tax_Code;
        private DataGridViewTextBoxColumn Item_Type;
        private DataGridViewTextBoxColumn NonTax_Amt;
        private DataGridViewTextBoxColumn Item_Rate;
        private DataGridViewTextBoxColumn SGST_Per;
        private DataGridViewTextBoxColumn SGST_Value;
        private DataGridViewTextBoxColumn CGST_Per;
        private DataGridViewTextBoxColumn CGST_Value;
        private DataGridViewTextBoxColumn CESS_Per;
        private DataGridViewTextBoxColumn CESS_Value;
        private DataGridViewTextBoxColumn TRDDISC_Per;
        private DataGridViewTextBoxColumn TRDDISC_Value;
        private DataGridViewTextBoxColumn PDISC_Per;
        private DataGridViewTextBoxColumn PDISC_Value;
        private DataGridViewTextBoxColumn COUDISC_Per;
        private DataGridViewTextBoxColumn COUDISC_Value;
        private DataGridViewTextBoxColumn COMM_Per;
        private DataGridViewTextBoxColumn COMM_Value;
        private DataGridViewTextBoxColumn U_C;
        private DataGridViewTextBoxColumn UNIT_TYPE;
        private SqlConnection con;
        private ToolTip tooltip;
#endif
                private void addCOUDISC()
                {
                    try
                    {
                        // The bill-level trade discount applies only when cod is "True". A blank
                        // discount box counts as 0, but text that is not a number throws and ends
                        // the whole pass at the catch below.
                        disc = cod == "True" ? (string.IsNullOrEmpty(txtDiscPer.Text.Trim()) ? 0 : Convert.ToDouble(txtDiscPer.Text.Trim())) : 0;
        
                        for (int i = 0; i < dgvBILL.Rows.Count; i++)
                        {
                            // Only rows typed "Billed" are recalculated here, but RECALCULATE
                            // below sums every row in the grid, so rows of other types still count
                            // toward the totals with whatever values they already hold.
                            if (dgvBILL.Rows[i].Cells["Item_Type"].Value.ToString().Equals("Billed"))
                            {
                                string itemCode = dgvBILL.Rows[i].Cells["Item_Code"].FormattedValue.ToString(); 
                                string disCount = dgvBILL.Rows[i].Cells["Discount_Percentage"].FormattedValue?.ToString();
                                rate = Convert.ToDouble(dgvBILL.Rows[i].Cells["Item_Rate"].FormattedValue.ToString());
                                if (dgvBILL.Rows[i].Cells["UNIT_TYPE"].FormattedValue.ToString().Equals("AU"))
                                {
                                    // For "AU" units, the stored rate is divided by the U_C
                                    // conversion count. Example: rate 120 with U_C 12 gives 10 per
                                    // unit. Because this is double division, a U_C of 0 gives
                                    // infinity rather than an exception.
                                    rate = rate / Convert.ToDouble(dgvBILL.Rows[i].Cells["U_C"].FormattedValue);
                                }
                                double quantity = Convert.ToDouble(dgvBILL.Rows[i].Cells["Item_Qty"].FormattedValue.ToString());
                                taxcode = dgvBILL.Rows[i].Cells["Tax_Code"].FormattedValue.ToString();

                                cessper = Convert.ToDouble(dgvBILL.Rows[i].Cells["CESS_Per"].FormattedValue);
                                spcomm = Convert.ToDouble(dgvBILL.Rows[i].Cells["COMM_Per"].FormattedValue);

                                getpntdisc = string.IsNullOrEmpty(dgvBILL.Rows[i].Cells["PDISC_Per"].FormattedValue.ToString()) ? 0: Convert.ToDouble(dgvBILL.Rows[i].Cells["PDISC_Per"].FormattedValue.ToString());

                                total = rate * quantity;
                                double disAmt = CalculateDiscountAmount(total, disCount);
                                double NTotal = total - disAmt;

                                double disPer = NTotal * disc / 100;
                                double POSPer = NTotal * getpntdisc / 100;
                                // getcoudisc is not read from the row, so the current field value
                                // applies the same coupon percentage to every billed row.
                                double COOPer = NTotal * getcoudisc / 100;
                                // All discount percentages are taken on NTotal, which is the value
                                // after the row's own discount, and not compounded on each other.
                                // Example: NTotal 100 with 5% trade and 2% point discount removes
                                // 5 + 2, not 5 + 1.9.
                                double totalPer = disPer + disAmt + POSPer + COOPer;

                                // vat, vat1, vat2, cumtype, taxon, taxon1 and stax are read after
                                // this call, and taxcode is set just above it.
                                GetVAT();
                                // The per-row results are cleared so that a row not matching any
                                // tax branch does not carry the previous row's figures.
                                gettt = 0;
                                calTaxAmt = 0;
                                nontax = 0;
                                calVAT = 0;
                                calVAT1 = 0;
                                calVAT2 = 0;
                                cessamt = 0;
                                if (cumtype == "Percentage")
                                {
                                    if (taxon == "On Value")
                                    {
                                        if (stax == "Extra")
                                        {
                                            calTaxAmt = total;
                                            calVAT = total * vat / 100;
                                            cessamt = calTaxAmt * cessper / 100;
                                        }
                                        if (stax == "Inclusive")
                                        {
                                            // Inclusive prices have tax and cess removed by
                                            // back-calculation. Example: total 118, vat 18, cess 0
                                            // gives 118 / 118 * 100 = 100 taxable and 18 tax.
                                            calTaxAmt = (total / (100 + vat + cessper)) * 100;
                                            calVAT = calTaxAmt * vat / 100;
                                            cessamt = calTaxAmt * cessper / 100;
                                        }
                                    }
                                    if (taxon == "On Discounted Value")
                                    {
                                        if (stax == "Extra")
                                        {
                                            calTaxAmt = total - totalPer;
                                            calVAT = calTaxAmt * vat / 100;
                                            cessamt = calTaxAmt * cessper / 100;
                                        }
                                        if (stax == "Inclusive")
                                        {
                                            gettt = total - totalPer;
                                            calTaxAmt = (gettt / (100 + vat + cessper)) * 100;
                                            calVAT = calTaxAmt * vat / 100;
                                            cessamt = calTaxAmt * cessper / 100;
                                        }
                                    }
                                    if (taxon == "On Tax")
                                    {
                                        if (taxon1 == "On Value")
                                        {
                                            if (stax == "Extra")
                                            {
                                                calTaxAmt = total;
                                                calVAT1 = calTaxAmt * vat1 / 100;
                                                calVAT2 = calTaxAmt * vat2 / 100;
                                                cessamt = calTaxAmt * cessper / 100;
                                                // Each half of the split tax is rounded to 2 places
                                                // before adding, so the row tax always equals the
                                                // SGST and CGST values written to the grid.
                                                calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                            }
                                            if (stax == "Inclusive")
                                            {
                                                calTaxAmt = (total / (100 + vat + cessper)) * 100;
                                                calVAT1 = calTaxAmt * vat1 / 100;
                                                calVAT2 = calTaxAmt * vat2 / 100;
                                                cessamt = calTaxAmt * cessper / 100;
                                                calVAT = (Math.Round(calVAT1, 2, MidpointRounding.ToEven)) + (Math.Round(calVAT2, 2, MidpointRounding.ToEven));
                                            }
                                        }
                                        if (taxon1 == "On Discounted Value")
                                        {
                                            if (stax == "Extra")
                                            {
                                                calTaxAmt = total - totalPer;
                                                calVAT1 = calTaxAmt * vat1 / 100;
                                                calVAT2 = calTaxAmt * vat2 / 100;
                                                cessamt = calTaxAmt * cessper / 100;
                                                calVAT = (Math.Round(calVAT1, 2, MidpointRounding.ToEven)) + (Math.Round(calVAT2, 2, MidpointRounding.ToEven));
                                            }
                                            if (stax == "Inclusive")
                                            {
                                                gettt = total - totalPer;
                                                calTaxAmt = (gettt / (100 + vat + cessper)) * 100;
                                                calVAT1 = calTaxAmt * vat1 / 100;
                                                calVAT2 = calTaxAmt * vat2 / 100;
                                                cessamt = calTaxAmt * cessper / 100;
                                                // The taxable value is recomputed as the rounded
                                                // gross minus the rounded tax parts, so that taxable
                                                // + SGST + CGST + cess adds up exactly to the gross.
                                                // Example: gross 100, vat 18 split 9/9, cess 0 gives
                                                // 84.7457… taxable and 7.627… per half. The halves
                                                // round to 7.63 each, so taxable becomes 100 - 15.26
                                                // = 84.74.
                                                calTaxAmt = Math.Round(gettt, 2, MidpointRounding.ToEven) - ((Math.Round(calVAT1, 2, MidpointRounding.ToEven)) + Math.Round(calVAT2, 2, MidpointRounding.ToEven) + (Math.Round(cessamt, 2, MidpointRounding.ToEven)));
                                                calVAT = (Math.Round(calVAT1, 2, MidpointRounding.ToEven)) + Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                            }
                                        }
                                    }
                                }
                                if (stax == "Inclusive")
                                {
                                    // For inclusive rows, the net is rebuilt from its parts. For
                                    // extra rows, tax and cess are added on top of the discounted
                                    // value.
                                    value = calTaxAmt + calVAT + cessamt;
                                    subvalue1 = value.ToString("0.00");
                                }
                                else
                                {
                                    value = total - totalPer + calVAT + cessamt;
                                    subvalue1 = value.ToString("0.00");
                                }
                                // The net is rounded to 2 places through the string, so commission
                                // and the grid use the same figure the customer sees.
                                subvalue = Convert.ToDouble(subvalue1);
                                if (Structaxtype.Equals("T-Taxable"))
                                {
                                    nontax = 0;
                                }
                                if (Structaxtype.Equals("N-NonTaxable"))
                                {
                                    // For a non-taxable structure, the computed taxable value
                                    // moves wholesale into the non-tax amount, so the subtotal
                                    // (taxable + non-tax) is unchanged.
                                    nontax = calTaxAmt;
                                    calTaxAmt = 0;
                                }
                                // With "A", commission is taken on the net including tax.
                                // Otherwise it is taken on the pre-tax value (taxable + non-tax).
                                if (commpercal == "A")
                                {
                                    spcommamt = subvalue * spcomm / 100;
                                }
                                else
                                {
                                    spcommamt = (calTaxAmt + nontax) * spcomm / 100;
                                }
                                if (stax == "Inclusive")
                                {
                                    // The inclusive per-unit rate is derived back from the pre-tax
                                    // value and rounded to a whole number. A quantity of 0 makes
                                    // this infinity or NaN.
                                    dgvBILL["Sub_Rate", i].Value = Math.Round((calTaxAmt + nontax) / (Convert.ToDouble(quantity)));
                                }
                                else
                                {
                                    // dirbrate gives the number of decimals for the rate, for
                                    // example "2" gives "N2".
                                    dgvBILL["Sub_Rate", i].Value = rate.ToString("N" + dirbrate);
                                }
                                if (stax == "Inclusive")
                                {
                                    dgvBILL["Sub_Total", i].Value = Math.Round(calTaxAmt + nontax, 2, MidpointRounding.ToEven);
                                }
                                else
                                {
                                    dgvBILL["Sub_Total", i].Value = Math.Round(total, 2);
                                }
                                dgvBILL["Net_Amount", i].Value = subvalue.ToString("0.00");
                                dgvBILL["Tax_Percentage", i].Value = vat.ToString();
                                dgvBILL["Tax_Value", i].Value = Math.Round(calVAT, 2, MidpointRounding.ToEven);
                                dgvBILL["Taxable_Amt", i].Value = Math.Round(calTaxAmt, 2, MidpointRounding.ToEven);
                                dgvBILL["NonTax_Amt", i].Value = Math.Round(nontax, 2, MidpointRounding.ToEven);
                                if (taxon == "On Tax")
                                {
                                    dgvBILL["SGST_Per", i].Value = vat1;
                                    dgvBILL["SGST_Value", i].Value = Math.Round(calVAT1, 2, MidpointRounding.ToEven);
                                    dgvBILL["CGST_Per", i].Value = vat2;
                                    dgvBILL["CGST_Value", i].Value = Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                }
                                else
                                {
                                    // "NT" marks rows without a state/central split. Their zero
                                    // value cells still parse in RECALCULATE.
                                    dgvBILL["SGST_Per", i].Value = "NT";
                                    dgvBILL["SGST_Value", i].Value = "0.00";
                                    dgvBILL["CGST_Per", i].Value = "NT";
                                    dgvBILL["CGST_Value", i].Value = "0.00";
                                }
                                dgvBILL["CESS_Value", i].Value = Math.Round(cessamt, 2, MidpointRounding.ToEven);
                                dgvBILL["TRDDISC_Per", i].Value = disc;
                                dgvBILL["TRDDISC_Value", i].Value = disPer.ToString("0.00");
                                dgvBILL["PDISC_Per", i].Value = getpntdisc;
                                dgvBILL["PDISC_Value", i].Value = POSPer.ToString("0.00");
                                dgvBILL["COUDISC_Per", i].Value = getcoudisc;
                                dgvBILL["COUDISC_Value", i].Value = COOPer.ToString("0.00");
                                dgvBILL["COMM_Value", i].Value = spcommamt.ToString("0.00");
                            }
                        }
                        // Totals are rebuilt only after every row has been rewritten, because they
                        // are read back from the grid cells.
                        RECALCULATE();
                    }
                    catch (SqlException ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                    finally { con.Close(); }
                }
                /// <summary>
                /// Sums the grid into bill totals, rounds the net by the configured rule, and fills
                /// the summary boxes. Every summed cell must parse as a number, or the whole
                /// recalculation stops at the catch.
                /// </summary>
                private void RECALCULATE()
                {
                    try
                    {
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
                            subtotal += (Convert.ToDouble(dgvBILL.Rows[i].Cells["Taxable_Amt"].FormattedValue) + Convert.ToDouble(dgvBILL.Rows[i].Cells["NonTax_Amt"].FormattedValue));
                            netAmount += Convert.ToDouble(dgvBILL.Rows[i].Cells["Net_Amount"].FormattedValue);
                            discount += Convert.ToDouble(dgvBILL.Rows[i].Cells["Discount_Value"].FormattedValue);
                            VAT += Convert.ToDouble(dgvBILL.Rows[i].Cells["Tax_Value"].FormattedValue);
                            taxAmt += Convert.ToDouble(dgvBILL.Rows[i].Cells["Taxable_Amt"].FormattedValue);
                            totalNonTax += Convert.ToDouble(dgvBILL.Rows[i].Cells["NonTax_Amt"].FormattedValue);
                            totalCess += Convert.ToDouble(dgvBILL.Rows[i].Cells["CESS_Value"].FormattedValue);
                            sgst += Convert.ToDouble(dgvBILL.Rows[i].Cells["SGST_Value"].FormattedValue);
                            cgst += Convert.ToDouble(dgvBILL.Rows[i].Cells["CGST_Value"].FormattedValue);
                            // Tax on these IGST codes is also collected separately. It is already
                            // included in VAT, so igst is a breakdown, not an extra amount.
                            if (dgvBILL.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST5") || dgvBILL.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST12") || dgvBILL.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST18") || dgvBILL.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST28") || dgvBILL.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST40"))
                            {
                                igst += Convert.ToDouble(dgvBILL.Rows[i].Cells["Tax_Value"].FormattedValue);
                            }
                        }
                        txtSTotal.Text = subtotal.ToString("0.00");
                        if (cod == "False")
                        {
                            // When cod is "False", totamt is taken off the summed net before
                            // rounding.
                            netAmount = netAmount - totamt;
                        }
                        // The paise part is read as a whole number from 0 to 99. Example: 123.45
                        // gives values 45. roundvalue is compared in the same paise units.
                        string[] amountParts = netAmount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Split('.');
                        values = Convert.ToDouble(amountParts[1]);
                        if (values == 0)
                        {
                            subtotal2 = Convert.ToDouble(amountParts[0]);
                            getroundvalue = 0;
                        }
                        else if (valuetype == "Low")
                        {
                            // "Low" rounds down only below the threshold. Example: 123.45 with
                            // roundvalue 50 gives 123.00 and an adjustment of -0.45.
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
                            // "Both" rounds down below the threshold and up at or above it.
                            // Example: 123.60 with roundvalue 50 gives 124.00 and an adjustment of
                            // +0.40.
                            if (values < roundvalue)
                            {
                                subtotal2 = Math.Floor(netAmount);
                                getroundvalue = -(values / 100);
                            }
                            else
                            {
                                subtotal2 = Math.Ceiling(netAmount);
                                getroundvalue = (100 - values) / 100;
                            }
                        }
                        else if (valuetype == "High")
                        {
                            // "High" rounds up only at or above the threshold. Below it, the net
                            // is kept as it is.
                            if (values >= roundvalue)
                            {
                                subtotal2 = Math.Ceiling(netAmount);
                                getroundvalue = (100 - values) / 100;
                            }
                            else
                            {
                                subtotal2 = netAmount;
                                getroundvalue = 0;
                            }
                        }
                        else
                        {
                            subtotal2 = netAmount;
                            getroundvalue = 0;
                        }
                        txtNAmount.Text = subtotal2.ToString("0.00");
                        txtNAmt.Text = subtotal2.ToString("0.00");
                        // The credit note and advance boxes must hold numbers. Blank text throws
                        // here, and the grand amount and later boxes are not updated.
                        double CN = Convert.ToDouble(txtCNAMT.Text.Trim());
                        double ADV = Convert.ToDouble(txtAdvAmt.Text.Trim());
                        txtGAMT.Text = (subtotal2 - CN - ADV).ToString("0.00");

                        CALBALAMOUNT();

                        // The old bill amount is the rounded net minus the credit note. It does
                        // not take the advance off.
                        billoldamt = (Convert.ToDouble(txtNAmount.Text.Trim()) - Convert.ToDouble(txtCNAMT.Text.Trim())).ToString("0.00");

                        // The discount is always shown with a leading minus. A value that is
                        // already negative keeps its own sign, so it is not doubled.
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

                        // The last row is selected and scrolled toward, so the most recent entry
                        // stays in view after recalculating.
                        if (dgvBILL.Rows.Count > 0)
                        {
                            int rowindex = dgvBILL.Rows.Count - 1;
                            dgvBILL.Rows[rowindex].Selected = true;
                            dgvBILL.CurrentCell = dgvBILL.Rows[rowindex].Cells["S_No"];
                            if (dgvBILL.Rows.Count > 1)
                            {
                                dgvBILL.FirstDisplayedScrollingRowIndex = (dgvBILL.FirstDisplayedScrollingRowIndex + 1);
                            }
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
                    finally { con.Close(); }
                }
                /// <summary>
                /// Only digits, control keys such as backspace, and a single decimal point are
                /// accepted. A second "." is rejected. Pasted text is not filtered by this handler.
                /// </summary>
                private void txtFreight_KeyPress(object sender, KeyPressEventArgs e)
                {
                    if (e.KeyChar == '.')
                    {
                        if (txtFreight.Text.Contains("."))
                        {
                            e.Handled = true;
                        }
                    }
                    else if (!(char.IsDigit(e.KeyChar) || char.IsControl(e.KeyChar) || e.KeyChar == '.'))
                    {
                        e.Handled = true;
                    }
                }
                private void txtInsurance_KeyPress(object sender, KeyPressEventArgs e)
                {
                    if (e.KeyChar == '.')
                    {
                        if (txtInsurance.Text.Contains("."))
                        {
                            e.Handled = true;
                        }
                    }
                    else if (!(char.IsDigit(e.KeyChar) || char.IsControl(e.KeyChar) || e.KeyChar == '.'))
                    {
                        e.Handled = true;
                    }
                }
                private void txtPF_KeyPress(object sender, KeyPressEventArgs e)
                {
                    if (e.KeyChar == '.')
                    {
                        if (txtPF.Text.Contains("."))
                        {
                            e.Handled = true;
                        }
                    }
                    else if (!(char.IsDigit(e.KeyChar) || char.IsControl(e.KeyChar) || e.KeyChar == '.'))
                    {
                        e.Handled = true;
                    }
                }
                /// <summary>
                /// An empty box is reset to "0.00" on leaving, so later numeric parsing never sees
                /// blank text.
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
                private void cmbReason_KeyPress(object sender, KeyPressEventArgs e)
                {
                    tooltip.Hide(cmbReason);
                }
    }
}
