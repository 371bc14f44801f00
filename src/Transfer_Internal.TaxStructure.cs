/*
 * Turns an item's total into a taxable base, tax and cess amounts and a final value, and totals
 * the item grid. StaxStructure reads the tax mode from cmbExtra plus form fields such as cumtype,
 * taxon, taxon1, vat, vat1, vat2, cessper, total and Structaxtype, and writes ctaxamt, tax1,
 * cessamt, nontax, value and subvalue back into fields. btnGETotal_Click sums grid column 5 into
 * the total boxes and zeroes the shared vat field, so StaxStructure run afterwards sees a zero vat
 * unless it is set again.
 */
using System;
using System.Data.SqlClient;
using System.Drawing.Printing;
using System.Windows.Forms;


namespace POS
{
    public partial class Transfer_Internal : Form
    {
        /// <summary>
        /// All result fields are reset first, so when cumtype is not "Percentage" or stax is
        /// neither "Extra" nor "Inclusive", tax and cess stay zero. Any exception, such as a null
        /// Structaxtype at the Equals calls, is caught and discarded, leaving the fields as far as
        /// they got.
        /// </summary>
        public void StaxStructure()
        {
            try
            {
                this.stax = this.cmbExtra.Text.Trim();
                this.caldiscount = 0.0;
                this.ctaxamt = 0.0;
                this.cessamt = 0.0;
                this.tax1 = 0.0;
                this.tax2 = 0.0;
                this.tax3 = 0.0;
                this.nontax = 0.0;
                this.gettt = 0.0;

                if (this.cumtype == "Percentage")
                {
                    if (this.taxon == "On Value")
                    {
                        if (this.stax == "Extra")
                        {
                            this.ctaxamt = this.total;
                            this.tax1 = this.total * this.vat / 100.0;
                            this.cessamt = this.total * this.cessper / 100;
                        }
                        if (this.stax == "Inclusive")
                        {
                            // Inclusive mode backs the base out of a total that already holds tax
                            // and cess: with total 118, vat 18 and cessper 0, ctaxamt = 118 / 118
                            // * 100 = 100 and tax1 = 18.
                            this.ctaxamt = this.total / (100 + this.vat + this.cessper) * 100;
                            this.tax1 = this.ctaxamt * this.vat / 100.0;
                            this.cessamt = this.ctaxamt * this.cessper / 100;

                        }
                    }

                    if (this.taxon == "On Discounted Value")
                    {
                        if (this.stax == "Extra")
                        {
                            this.ctaxamt = this.total - this.caldiscount;
                            this.tax1 = this.ctaxamt * this.vat / 100.0;
                            this.cessamt = this.ctaxamt * this.cessper / 100;
                        }
                        if (this.stax == "Inclusive")
                        {
                            this.gettt = this.total - this.caldiscount;
                            this.ctaxamt = this.gettt / (100 + this.vat + this.cessper) * 100;
                            this.tax1 = this.ctaxamt * this.vat / 100.0;
                            this.cessamt = this.ctaxamt * this.cessper / 100;
                        }
                    }

                    // Here the tax is split at vat1 and vat2, each part rounded to two places with
                    // banker's rounding before being summed into tax1, while cess comes from the
                    // same base.
                    if (this.taxon == "On Tax")
                    {
                        if (this.taxon1 == "On Value")
                        {
                            if (this.stax == "Extra")
                            {
                                this.ctaxamt = this.total;
                                this.tax2 = this.ctaxamt * this.vat1 / 100.0;
                                this.tax3 = this.ctaxamt * this.vat2 / 100.0;
                                this.cessamt = this.ctaxamt * this.cessper / 100;
                                this.tax1 = Math.Round(this.tax2, 2, MidpointRounding.ToEven) + Math.Round(this.tax3, 2, MidpointRounding.ToEven);
                            }
                            if (this.stax == "Inclusive")
                            {
                                this.ctaxamt = this.total / (100 + this.vat + this.cessper) * 100;
                                this.tax2 = this.ctaxamt * this.vat1 / 100.0;
                                this.tax3 = this.ctaxamt * this.vat2 / 100.0;
                                this.cessamt = this.ctaxamt * this.cessper / 100;
                                this.tax1 = Math.Round(this.tax2, 2, MidpointRounding.ToEven) + Math.Round(this.tax3, 2, MidpointRounding.ToEven);
                            }
                        }
                        if (this.taxon1 == "On Discounted Value")
                        {
                            if (this.stax == "Extra")
                            {
                                this.ctaxamt = this.total - this.caldiscount;
                                this.tax2 = this.ctaxamt * this.vat1 / 100.0;
                                this.tax3 = this.ctaxamt * this.vat2 / 100.0;
                                this.cessamt = this.ctaxamt * this.cessper / 100;
                                this.tax1 = Math.Round(this.tax2, 2, MidpointRounding.ToEven) + Math.Round(this.tax3, 2, MidpointRounding.ToEven);
                            }
                            if (this.stax == "Inclusive")
                            {
                                this.gettt = this.total - this.caldiscount;
                                this.ctaxamt = this.gettt / (100 + this.vat + this.cessper) * 100;
                                this.tax2 = this.ctaxamt * this.vat1 / 100.0;
                                this.tax3 = this.ctaxamt * this.vat2 / 100.0;
                                this.cessamt = this.ctaxamt * this.cessper / 100;
                                // The base is recomputed as rounded gettt minus the rounded parts,
                                // so base plus taxes adds back to the gross at two places: gettt
                                // 100, vat 5 split 2.5/2.5, cessper 0 gives a raw base of 95.238,
                                // tax2 and tax3 of 2.38 each, ctaxamt 95.24 and value 100.
                                this.ctaxamt = Math.Round(this.gettt, 2, MidpointRounding.ToEven) - (Math.Round(this.tax2, 2, MidpointRounding.ToEven) + Math.Round(this.tax3, 2, MidpointRounding.ToEven) + Math.Round(this.cessamt, 2, MidpointRounding.ToEven));
                                this.tax1 = Math.Round(this.tax2, 2, MidpointRounding.ToEven) + Math.Round(this.tax3, 2, MidpointRounding.ToEven);
                            }
                        }
                    }
                }
                // When no branch above ran, inclusive mode yields a value of 0 while any other
                // mode yields total.
                if (this.stax == "Inclusive")
                {
                    this.value = this.ctaxamt + this.tax1 + this.cessamt;
                }
                else
                {
                    this.value = this.total - this.caldiscount + this.tax1 + this.cessamt;
                }
                this.subvalue = 0.0;
                this.subvalue = this.value;

                // This runs after value is set, so a non-taxable item keeps its full value while
                // its base moves from ctaxamt to nontax.
                if (this.Structaxtype.Equals("T-Taxable"))
                {
                    this.nontax = 0.0;
                }
                if (this.Structaxtype.Equals("N-NonTaxable"))
                {
                    this.nontax = this.ctaxamt;
                    this.ctaxamt = 0.0;
                }


            }
            catch (Exception exception1)
            {
                exception1.ToString();
            }
        }

        /// <summary>
        /// Clears the item entry fields, resets quantity to 1 and returns focus to the item code;
        /// grid rows are left as they are.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.txtICode.Text = "";
            this.txtIDescription.Text = "";
            this.cmbUOM.Text = "";
            this.txtRate.Text = "";
            this.numericUpDown1.Value = 1M;
            this.txtAmount.Text = "";
            this.txtIRemark.Text = "";
            this.cmbTSCode.Text = "";

            this.txtICode.Focus();
        }

        private void btnGETotal_Click(object sender, EventArgs e)
        {
            if (this.dgvTI.Rows.Count == 0)
            {
                MessageBox.Show("Must be one Item in Reference No.");
            }
            else
            {
                this.stotal = 0.0;
                this.gtotal = 0.0;
                for (int i = 0; i < this.dgvTI.Rows.Count; i++)
                {
                    this.stotal += Convert.ToDouble(this.dgvTI.Rows[i].Cells[5].Value.ToString());
                    // These are zeroed on each pass, so their boxes always show 0.00 after
                    // totalling.
                    this.discount = 0.0;
                    this.vat = 0.0;
                    this.excise = 0.0;
                    this.otax = 0.0;
                    this.gtotal += Convert.ToDouble(this.dgvTI.Rows[i].Cells[5].Value.ToString());
                }
                this.txtSTotal.Text = this.stotal.ToString("0.00");
                this.txtDiscount.Text = this.discount.ToString("0.00");
                this.txtTTax.Text = this.vat.ToString("0.00");
                this.txtCESS.Text = this.excise.ToString("0.00");
                this.txtOthers.Text = this.otax.ToString("0.00");
                this.txtGTotal.Text = this.gtotal.ToString("0.00");
                this.btnOk.Enabled = true;
                this.btnOk.Focus();
            }
        }
    }
}
