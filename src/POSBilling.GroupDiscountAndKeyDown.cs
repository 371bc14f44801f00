/*
 * Prices the bill grid (dgvBILL), applies discounts and drives the keyboard flow of the billing
 * form. The group-discount button loads the group codes into dgvGROUPDISC and totals each group's
 * net amount and discount from the bill rows. The user then types a percentage per group. The
 * draft-bill button reads those percentages back and reprices every matching bill line from the
 * item master and tax structure tables, then fills the footer totals and rounds the net amount.
 * The methods share form fields for the adapter, data set and connection (da, ds, con, iconn) and
 * for intermediate values such as rate, total, vat and taxcode, so each query replaces the
 * previous result. The form-level KeyDown handler moves focus between entry fields and maps
 * function keys and Ctrl+digit shortcuts onto these buttons, including F9, which runs the draft
 * bill before payment.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace POS
{
    public partial class POSBilling : Form
    {

        #region BillGeneration
        /// <summary>
        /// Draft-bill handler, run by its button, by F9 and by F10. It closes the overall-discount
        /// panel, and when the group-discount grid is showing it recomputes every bill line's
        /// discount, tax, taxable amount and net amount. It then writes the bill totals and the
        /// rounded net amount to the footer boxes. SQL errors and all other errors are shown in
        /// separate message boxes, and the finally block closes con on every exit path, including
        /// the early return.
        /// </summary>
        private void btnDBill_Click(object sender, EventArgs e)
        {
            try
            {
                // Whether or not an overall discount was typed, the panel is hidden and its button
                // caption reset, so that btnODisc_Click opens it again on the next press.
                if (groupBox1.Visible == true)
                {
                    if (String.IsNullOrEmpty(txtAllDiscount.Text.Trim()))
                    {
                        groupBox1.Visible = false;
                        btnODisc.Text = "OVERALL DISCOUNT";
                    }
                    else
                    {
                        groupBox1.Visible = false;
                        btnODisc.Text = "OVERALL DISCOUNT";
                    }
                }

                // Group pricing runs only while the group grid is visible, which is after
                // btnCDisc_Click has loaded it. Otherwise the footer totals are left as they are.
                if (dgvGROUPDISC.Visible == true)
                {
                    // Tot, TotTAX and Disct are declared outside the row loop. A line whose tax
                    // settings match none of the branches below therefore keeps the previous
                    // line's values for them.
                    double Disc, AmtTAX, ActTAX, TotTAX = 0, Tot = 0, Disct = 0, ToTdiscamt = 0, TaxTot = 0, taxableamt_item = 0, NetTot = 0;

                    // Each bill row is repriced on its own, and then its Discount, Taxable_Amt,
                    // Tax and NetAmount cells are added to the running totals, whether or not its
                    // group matched.
                    for (int k = 0; k < dgvBILL.Rows.Count; k++)
                    {
                        // Each row costs up to four queries, and each one opens and closes con
                        // around its Fill.
                        String itmgrp = "select Item_Group from APOS_Item_Master where Item_Code=@Item_Code";
                        da = new SqlDataAdapter(itmgrp, con);
                        da.SelectCommand.Parameters.AddWithValue("@Item_Code", dgvBILL.Rows[k].Cells["Item_Code"].Value.ToString());
                        ds = new DataSet();
                        con.Open();
                        da.Fill(ds, "APOS_Item_Master");
                        con.Close();

                        // If the item code has no master row, Rows[0] throws, and the generic
                        // handler shows the message without updating the footer.
                        string itmgroup = ds.Tables["APOS_Item_Master"].Rows[0]["Item_Group"].ToString();


                        // A bill line is repriced once for each group row whose code equals the
                        // item's group, using that row's Group_DiscPer.
                        foreach (DataGridViewRow dgvR in dgvGROUPDISC.Rows)
                        {
                            if (dgvR.Cells["Group_Disc"].Value.ToString().Equals(itmgroup))
                            {
                                // The chosen group percentage is copied onto the bill line, so the
                                // line shows the rate that was applied.
                                dgvBILL.Rows[k].Cells["Discount_Percentage"].Value = dgvR.Cells["Group_DiscPer"].FormattedValue.ToString();

                                Disc = Convert.ToDouble(dgvR.Cells["Group_DiscPer"].FormattedValue.ToString());
                                // AmtTAX is the line's existing Sub_Total, while the discount
                                // below is worked out from the master rate. The two can differ
                                // when the grid rate was changed by hand.
                                AmtTAX = Convert.ToDouble(dgvBILL.Rows[k].Cells["Sub_Total"].FormattedValue.ToString());

                                double itmQ = Convert.ToDouble(dgvBILL.Rows[k].Cells["Item_Qty"].FormattedValue.ToString());

                                // The rate is looked up by code, description and POS code
                                // together. If no row matches, Rows[0] throws and the bill is not
                                // totalled.
                                String GetRate = "select Rate from APOS_Item_Master where Item_Code=@Item_Code and Description=@Description and POS_Code=@POS_Code";
                                da = new SqlDataAdapter(GetRate, con);
                                da.SelectCommand.Parameters.AddWithValue("@Item_Code", dgvBILL.Rows[k].Cells["Item_Code"].Value.ToString());
                                da.SelectCommand.Parameters.AddWithValue("@Description", dgvBILL.Rows[k].Cells["Item_Description"].Value.ToString());
                                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                                ds = new DataSet();
                                con.Open();
                                da.Fill(ds, "APOS_Item_Master");
                                con.Close();
                                DataRow dr = ds.Tables["APOS_Item_Master"].Rows[0];

                                rate = Convert.ToDouble(dr["Rate"].ToString());

                                total = rate * itmQ;

                                // Percentage discount on the master-rate value. For example, rate
                                // 100, quantity 2 and Disc 10 give total 200 and Disct 20.
                                Disct = total * Disc / 100;

                                // The item's Tax column holds a tax structure code, which is used
                                // as the key for the next query.
                                string qury2 = "select Tax from APOS_Item_Master where Item_Code=@Item_Code and POS_Code=@POS_Code";
                                da = new SqlDataAdapter(qury2, con);
                                da.SelectCommand.Parameters.AddWithValue("@Item_Code", dgvBILL.Rows[k].Cells["Item_Code"].Value.ToString());
                                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                                ds = new DataSet();
                                con.Open();
                                da.Fill(ds, "APOS_Item_Master");
                                con.Close();

                                DataRow dr1 = ds.Tables["APOS_Item_Master"].Rows[0];

                                taxcode = dr1["Tax"].ToString();

                                string inclType = "";
                                // One structure row supplies the factor, the base (TaxOn), whether
                                // tax is inclusive or extra (STax) and whether the factor is a
                                // percentage or a fixed amount.
                                string qury = "select Factor,TaxOn,STax,Cummulative_Type,Tax_Type from APOS_Tax_Structure where Tax_Structure_Code=@Tax_Structure_Code";
                                da = new SqlDataAdapter(qury, con);
                                da.SelectCommand.Parameters.AddWithValue("@Tax_Structure_Code", taxcode);
                                ds = new DataSet();
                                con.Open();
                                da.Fill(ds, "APOS_Tax_Structure");
                                con.Close();
                                if (ds.Tables["APOS_Tax_Structure"].Rows.Count > 0)
                                {
                                    DataRow dr2 = ds.Tables["APOS_Tax_Structure"].Rows[0];

                                    taxon = dr2["TaxOn"].ToString();
                                    inclType = dr2["STax"].ToString();
                                    cumtype = dr2["Cummulative_Type"].ToString();
                                    Structaxtype = dr2["Tax_Type"].ToString();
                                    string fac = dr2["Factor"].ToString();

                                    // With taxenbl "True" the factor is ignored and vat is 0. With
                                    // "False" the factor is used. Any other value leaves vat as
                                    // the previous line set it.
                                    if (taxenbl == "True")
                                    {
                                        vat = 0;
                                    }

                                    if (taxenbl == "False")
                                    {
                                        if (fac == "")
                                        {
                                            vat = 0;
                                        }
                                        else
                                        {
                                            vat = Convert.ToDouble(fac);
                                        }
                                    }
                                }
                                else
                                {
                                    // With no structure row the line is non-taxable. Tot is the
                                    // discounted sub-total and tax is 0. Because cumtype is
                                    // cleared, neither branch below runs, and these values are the
                                    // ones written.
                                    vat = 0;
                                    Structaxtype = "N-NonTaxable";
                                    cumtype = "";
                                    taxon = "";
                                    Tot = AmtTAX - Disct;
                                    TotTAX = 0;
                                }

                                // Percentage structures treat vat as a rate per hundred.
                                if (cumtype == "Percentage")
                                {
                                    if (taxon == "On Value")
                                    {
                                        // On Value taxes the undiscounted sub-total. Disct is
                                        // still written to the Discount cell, but it is not taken
                                        // off Tot.
                                        Tot = AmtTAX;
                                        TotTAX = AmtTAX * vat / 100;
                                    }
                                    if (taxon == "On Discounted Value")
                                    {
                                        // Tax is added on top of the discounted value. For
                                        // example, Sub_Total 200, Disct 20 and vat 5 give Tot 180,
                                        // TotTAX 9 and net 189.
                                        if (inclType == "Extra")
                                        {
                                            Tot = AmtTAX - Disct;
                                            TotTAX = Tot * vat / 100;
                                        }

                                        // Inclusive prices already contain the tax, so the pre-tax
                                        // value is taken back out of the gross price, which is
                                        // rate times quantity.
                                        if (inclType == "Inclusive")
                                        {
                                            // Without a discount: rate 118, quantity 1 and vat 18
                                            // give Tot = 118 / 118 × 100 = 100 and TotTAX 18.
                                            if (Disc == 0)
                                            {
                                                total = Convert.ToDouble(rate * itmQ);
                                                Tot = Convert.ToDouble(rate * itmQ) / (100 + vat) * 100;
                                                TotTAX = Tot * vat / 100;
                                            }
                                            else
                                            {
                                                // With Disc 10 on the same line: Disct is 11.8, Tot
                                                // = (118 − 11.8) / 118 × 100 = 90, and TotTAX is
                                                // 16.2, so the net is 106.2.
                                                Disct = Convert.ToDouble((rate * itmQ) * Disc / 100);
                                                Tot = Convert.ToDouble((Convert.ToDouble(rate * itmQ) - Disct)) / (100 + vat) * 100;
                                                TotTAX = Tot * vat / 100;
                                            }
                                        }
                                    }
                                }

                                // Amount structures treat vat as a fixed tax value per line, not a
                                // rate.
                                if (cumtype == "Amount")
                                {
                                    if (taxon == "On Value")
                                    {
                                        Tot = AmtTAX;
                                        // The whole factor is the line's tax, whatever the
                                        // quantity or price.
                                        TotTAX = vat;
                                    }

                                    if (taxon == "On Discounted Value")
                                    {
                                        if (inclType == "Extra")
                                        {
                                            Tot = AmtTAX - Disct;
                                            TotTAX = vat;
                                        }

                                        if (inclType == "Inclusive")
                                        {
                                            // This branch tests this line's group discount Disc.
                                            if (Disc == 0)
                                            {
                                                // The fixed tax is taken out of the gross. For
                                                // example, rate 50, quantity 2 and vat 4 give Tot 96
                                                // and TotTAX 4.
                                                total = Convert.ToDouble(rate * itmQ);
                                                Tot = Convert.ToDouble(rate * itmQ) - vat;
                                                TotTAX = vat;
                                            }
                                            else
                                            {
                                                // The tax is taken off first and the discount
                                                // applies to the rest. With the same line and Disc
                                                // 10, total is 96, Disct is 9.6, Tot is 86.4 and the
                                                // net is 90.4.
                                                total = Convert.ToDouble(rate * itmQ) - vat;
                                                Disct = Convert.ToDouble(total * Disc / 100);
                                                Tot = total - Disct;
                                                TotTAX = vat;
                                            }
                                        }
                                    }
                                }

                                // Net line amount is the pre-tax value plus tax. For inclusive
                                // percentage lines this gets back the discounted gross.
                                ActTAX = Tot + TotTAX;

                                dgvBILL.Rows[k].Cells["Discount"].Value = Disct.ToString("0.00");
                                dgvBILL.Rows[k].Cells["Tax"].Value = TotTAX.ToString("0.00");
                                // Inclusive lines with zero tax show no taxable amount. Every
                                // other case, discounted or not, shows Tot.
                                if (inclType == "Inclusive")
                                {
                                    if (vat == 0)
                                    {
                                        dgvBILL.Rows[k].Cells["Taxable_Amt"].Value = "0.00";
                                    }
                                    else
                                    {
                                        if (Disc == 0)
                                        {
                                            dgvBILL.Rows[k].Cells["Taxable_Amt"].Value = Tot.ToString("0.00");
                                        }
                                        else
                                        {
                                            dgvBILL.Rows[k].Cells["Taxable_Amt"].Value = Tot.ToString("0.00");
                                        }
                                    }
                                }
                                else
                                {
                                    dgvBILL.Rows[k].Cells["Taxable_Amt"].Value = Tot.ToString("0.00");
                                }

                                dgvBILL.Rows[k].Cells["NetAmount"].Value = ActTAX.ToString("0.00");
                            }
                        }

                        // These sums read the grid cells back as text, so each line's Discount,
                        // Taxable_Amt, Tax and NetAmount cell must hold a number. Lines that
                        // matched no group keep the cell values they already had.
                        ToTdiscamt = ToTdiscamt + Convert.ToDouble(dgvBILL.Rows[k].Cells["Discount"].Value.ToString());
                        taxableamt_item = taxableamt_item + Convert.ToDouble(dgvBILL.Rows[k].Cells["Taxable_Amt"].Value.ToString());
                        TaxTot = TaxTot + Convert.ToDouble(dgvBILL.Rows[k].Cells["Tax"].Value.ToString());
                        NetTot = NetTot + Convert.ToDouble(dgvBILL.Rows[k].Cells["NetAmount"].Value.ToString());
                    }

                    // The custom format puts a literal minus in front of the discount total, so 29
                    // is shown as "-29.00".
                    txtDiscount.Text = ToTdiscamt.ToString("-0.00");
                    txtTaxAmt.Text = taxableamt_item.ToString("0.00");
                    txtVAT.Text = TaxTot.ToString("0.00");

                    // The invariant culture makes '.' the separator. parts[1] is the two-digit
                    // paise part, so 123.45 gives values 45 and 123.05 gives 5.
                    string[] parts = NetTot.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Split('.');
                    values = Convert.ToDouble(parts[1]);
                    // valuetype picks the rounding mode and roundvalue is the threshold in
                    // hundredths. "Low" only rounds down, "Both" rounds either way, "High" only
                    // rounds up, and any other value leaves the amount as it is.
                    if (valuetype == "Low")
                    {
                        if (values < roundvalue)
                        {
                            Tot = Math.Floor(NetTot);
                        }
                        else
                        {
                            Tot = NetTot;
                        }
                    }
                    else if (valuetype == "Both")
                    {
                        // With roundvalue 50, 123.45 becomes 123 and 123.60 becomes 124.
                        if (values < roundvalue)
                        {
                            Tot = Math.Floor(NetTot);
                        }
                        else
                        {
                            Tot = Math.Ceiling(NetTot);
                        }
                    }
                    else if (valuetype == "High")
                    {
                        // For example, with roundvalue 50, 123.60 becomes 124 and 123.45 stays
                        // 123.45.
                        if (values >= roundvalue)
                        {
                            Tot = Math.Ceiling(NetTot);
                        }
                        else
                        {
                            Tot = NetTot;
                        }
                    }
                    else
                    {
                        Tot = NetTot;
                    }
                    // Only the displayed net amount is rounded. The footer discount, taxable
                    // amount and tax totals keep the exact sums.
                    txtNAmount.Text = Tot.ToString("0.00");
                }
                // Focus moves to the coupon code box, the next entry step after drafting. The
                // return still runs the finally block.
                txtCOUCODE.Focus();
                return;
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "Error 12264", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error 12268", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Closes con in case a query threw while it was open.
                con.Close();
            }
        }
        /// <summary>
        /// Works out the discount amount for one line from its Discount_Percentage text. "a+b"
        /// means a quantity discount of a percent followed by a group discount of b percent on what
        /// is left. Plain "a" means a quantity discount only. Empty text or text that does not
        /// parse counts as 0 percent.
        /// </summary>
        private double CalculateDiscountAmount(double amount, string discountText)
        {
            double qtyDiscountPercent = 0;
            double groupDiscountPercent = 0;

            if (!string.IsNullOrWhiteSpace(discountText))
            {
                if (discountText.Contains("+"))
                {
                    var parts = discountText.Split('+');
                    // TryParse sets the value to 0 on failure, so "+10" or "x+10" apply only the
                    // group part.
                    double.TryParse(parts[0], out qtyDiscountPercent);

                    // Text such as "5+" has an empty second part, which fails to parse and gives
                    // no group discount.
                    if (parts.Length > 1)
                        double.TryParse(parts[1], out groupDiscountPercent);
                }
                else
                {
                    double.TryParse(discountText, out qtyDiscountPercent);
                }
            }

            // The discounts compound. For amount 200 and "10+10", the quantity discount is 20 and
            // the group discount is (200 − 20) × 10 / 100 = 18, so 38 is returned.
            double qtyDiscAmount = amount * qtyDiscountPercent / 100;
            double groupDiscAmount = (amount - qtyDiscAmount) * groupDiscountPercent / 100;

            return qtyDiscAmount + groupDiscAmount;
        }
        /// <summary>
        /// Recomputes tbillamt, the bill's net of line discounts less the amount in txtCNAMT, from
        /// the grid's quantity, rate, unit and discount cells. It does not touch the database. Any
        /// error, including an empty or non-numeric txtCNAMT, is shown in a message box, and
        /// tbillamt keeps whatever total had been reached.
        /// </summary>
        void BILLCALCULATE()
        {
            try
            {
                // Reset first, because the total is built up with += across the rows.
                tbillamt = 0;
                for (int i = 0; i < dgvBILL.Rows.Count; i++)
                {
                    DataGridViewRow dgvR = dgvBILL.Rows[i];
                    // Skips the grid's blank new-entry row, whose cells are empty.
                    if (!dgvR.IsNewRow)
                    {
                        double Qty = 0, Rate = 0, convFac = 1;

                        double.TryParse(dgvR.Cells["Item_Qty"].FormattedValue?.ToString(), out Qty);
                        double.TryParse(dgvR.Cells["Item_Rate"].FormattedValue?.ToString(), out Rate);
                        // TryParse writes 0 on failure, which replaces the default of 1. That is
                        // why the division below treats a zero factor as 1.
                        double.TryParse(dgvR.Cells["U_C"].FormattedValue?.ToString(), out convFac);

                        string discText = dgvR.Cells["Discount_Percentage"].FormattedValue?.ToString();

                        // Calculate amt
                        double amt = dgvR.Cells["UNIT_TYPE"].FormattedValue?.ToString() == "AU"
                            ? Qty * (Rate / (convFac == 0 ? 1 : convFac))
                            : Qty * Rate;

                        double discountAmt = CalculateDiscountAmount(amt, discText);
                        tbillamt += amt - discountAmt;
                    }
                }
                // The amount in txtCNAMT is taken off the whole bill after all lines are summed.
                tbillamt -= Convert.ToDouble(txtCNAMT.Text.Trim());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        #endregion

        #region OverAllDiscount
        /// <summary>
        /// Toggles the overall-discount panel (groupBox1). Opening it hides the group-discount grid
        /// and resets that button's caption, so only one discount mode shows at a time. The caption
        /// text is the state flag here and in btnDBill_Click.
        /// </summary>
        private void btnODisc_Click(object sender, EventArgs e)
        {
            try
            {
                // The bill total is refreshed on every press, both opening and closing, so the
                // panel works from the current lines.
                BILLCALCULATE();
                txtAllDiscount.Focus();
                txtAllDiscount.Select();
                // The caption doubles as the open/closed state: "OVERALL DISCOUNT" means the panel
                // is closed.
                if (btnODisc.Text == "OVERALL DISCOUNT")
                {
                    groupBox1.Visible = true;
                    btnODisc.Text = "Done";
                    dgvGROUPDISC.Visible = false;
                    btnCDisc.Text = "GROUP DISCOUNT";
                    txtAllDiscount.Select();
                    txtAllDiscount.Focus();
                }
                else
                {
                    groupBox1.Visible = false;
                    btnODisc.Text = "OVERALL DISCOUNT";
                }
            }
            catch (Exception ex)
            {
                // Errors are dropped without any message, and the panel and caption stay as far as
                // they got.
                ex.ToString();
            }
        }
        #endregion

        #region GroupWiseDiscount
        /// <summary>
        /// Toggles group-wise discount entry. Opening it loads this POS and firm's group codes into
        /// dgvGROUPDISC and seeds each row with zero amount, zero discount and 0 percent. It then
        /// adds every bill line's NetAmount and Discount into the row for the line's item group.
        /// btnDBill_Click later reads the percentages the user types here.
        /// </summary>
        private void btnCDisc_Click(object sender, EventArgs e)
        {
            try
            {
                if (btnCDisc.Text == "GROUP DISCOUNT")
                {
                    groupBox1.Visible = false;
                    dgvGROUPDISC.Visible = true;
                    btnODisc.Text = "OVERALL DISCOUNT";

                    // The adapter opens and closes con itself when con is closed, so this Fill
                    // needs no Open/Close pair.
                    string gp = "select GroupCode from APOS_Group_Master where POS_Code=@POS_Code and Firm=@Firm";
                    da = new SqlDataAdapter(gp, con);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dt = new DataTable();
                    da.Fill(dt);
                    // Only the Group_Disc column is bound, to GroupCode. The amount and percent
                    // columns are unbound cells that the code fills in.
                    dgvGROUPDISC.AutoGenerateColumns = false;
                    dgvGROUPDISC.Columns["Group_Disc"].DataPropertyName = "GroupCode";
                    dgvGROUPDISC.DataSource = dt;
                    // Seeding with text values gives the accumulation below and CellValidated a
                    // number to parse before the user types anything.
                    for (int i = 0; i < dgvGROUPDISC.Rows.Count; i++)
                    {
                        dgvGROUPDISC.Rows[i].Cells["Group_Amount"].Value = "0.00";
                        dgvGROUPDISC.Rows[i].Cells["Group_ActDisc"].Value = "0.00";
                        dgvGROUPDISC.Rows[i].Cells["Group_DiscPer"].Value = "0";
                    }

                    for (int j = 0; j < dgvBILL.Rows.Count; j++)
                    {
                        String Ingp = "select Item_Group from APOS_Item_Master where Item_Code=@Item_Code";
                        da = new SqlDataAdapter(Ingp, con);
                        da.SelectCommand.Parameters.AddWithValue("@Item_Code", dgvBILL.Rows[j].Cells["Item_Code"].Value.ToString());
                        ds = new DataSet();
                        con.Open();
                        da.Fill(ds, "APOS_Item_Master");
                        con.Close();
                        // If an item has no master row, group keeps the value from the previous
                        // line, and the line is added to that group.
                        if (ds.Tables["APOS_Item_Master"].Rows.Count > 0)
                        {
                            DataRow dr3 = ds.Tables["APOS_Item_Master"].Rows[0];

                            group = dr3["Item_Group"].ToString();
                        }

                        String sc = group;
                        foreach (DataGridViewRow dgvR in dgvGROUPDISC.Rows)
                        {
                            // Lines whose group has no row in the grid are not added anywhere.
                            if (dgvR.Cells["Group_Disc"].Value.ToString().Equals(sc))
                            {
                                // These read the cells btnDBill_Click or the item-entry code last
                                // wrote. Text that does not parse throws, and the exception is
                                // discarded by the catch below.
                                amount1 = Convert.ToDouble(dgvBILL.Rows[j].Cells["NetAmount"].FormattedValue.ToString());
                                discount1 = Convert.ToDouble(dgvBILL.Rows[j].Cells["Discount"].FormattedValue.ToString());

                                // Whichever branch runs, the cell ends up holding the running sum,
                                // in the format "0.00".
                                if (dgvR.Cells["Group_Amount"].FormattedValue.ToString().Equals("0"))
                                {
                                    dgvR.Cells["Group_Amount"].Value = amount1.ToString("0.00");
                                }
                                else
                                {
                                    amount2 = Convert.ToDouble(dgvR.Cells["Group_Amount"].Value.ToString());
                                    amount2 = amount2 + amount1;
                                    dgvR.Cells["Group_Amount"].Value = amount2.ToString("0.00");
                                }
                                if (dgvR.Cells["Group_ActDisc"].FormattedValue.ToString().Equals("0"))
                                {
                                    dgvR.Cells["Group_ActDisc"].Value = discount1.ToString("0.00");
                                }
                                else
                                {
                                    discount2 = Convert.ToDouble(dgvR.Cells["Group_ActDisc"].Value.ToString());
                                    discount2 = discount2 + discount1;
                                    dgvR.Cells["Group_ActDisc"].Value = discount2.ToString("0.00");
                                }
                            }
                        }
                    }
                    // The new caption marks the grid as open, so the next press takes the else
                    // branch and hides it. Focus moves to the draft-bill button so Enter goes on
                    // to pricing.
                    btnCDisc.Text = "Group Wise Done";
                    btnDBill.Focus();
                }
                else
                {
                    // Closing only hides the grid. The loaded rows and percentages stay until the
                    // next open reloads them.
                    dgvGROUPDISC.Visible = false;
                    btnCDisc.Text = "GROUP DISCOUNT";
                }
                return;
            }
            catch (SqlException ex)
            {
                // SQL and other errors are discarded without a message, and finally still closes
                // con.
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

        #region KeyDownEvents
        /// <summary>
        /// Keeps the balance box equal to the tendered amount minus the net amount in txtGAMT. A
        /// tender of zero or less shows 0 balance. If there is no net amount, both boxes are set to
        /// "0". For example, net 450 and tendered 500 give 50.00.
        /// </summary>
        private void txtTAmt_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Setting txtTAmt here raises this handler again. On that pass the text is already
                // "0", so the same branch runs and nothing changes.
                if (String.IsNullOrEmpty(txtGAMT.Text.Trim()))
                {
                    txtTAmt.Text = "0";
                    txtBalAmt.Text = "0";
                }
                else
                {
                    if (String.IsNullOrEmpty(txtTAmt.Text.Trim()))
                    {
                        txtBalAmt.Text = "0";
                    }
                    else if (Convert.ToDouble(txtTAmt.Text.Trim()) <= 0)
                    {
                        txtBalAmt.Text = "0";
                    }
                    else
                    {
                        // A negative result is shown as it is, when the tender is below the net
                        // amount.
                        txtBalAmt.Text = (Convert.ToDouble(txtTAmt.Text.Trim()) - Convert.ToDouble(txtGAMT.Text.Trim())).ToString("0.00");
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
                // Reached when either box holds text that does not parse. Clearing txtTAmt raises
                // this handler again, and that pass sets the balance to 0.
                MessageBox.Show("Net Amount Should Not Empty");
                txtTAmt.Text = "";
            }
        }
        /// <summary>
        /// Lets through only digits, control keys such as Backspace, and a '.' while txtDisc has
        /// none yet. Every other key is marked handled, so it never reaches the box.
        /// </summary>
        private void txtAllDiscount_KeyPress(object sender, KeyPressEventArgs e)
        {
            // A '.' with none present returns early and is kept. A second '.' is blocked.
            if (e.KeyChar == '.')
            {
                if (txtDisc.Text.Contains("."))
                {

                    e.Handled = true;
                }
                else return;
            }
            else if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && (e.KeyChar != '.'))
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Same digit-and-one-decimal-point filter for the amount discount box, checking its own
        /// text for an existing '.'.
        /// </summary>
        private void txtAmountDisc_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '.')
            {
                if (txtAmountDisc.Text.Contains("."))
                {

                    e.Handled = true;
                }
                else return;
            }
            else if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && (e.KeyChar != '.'))
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Same filter for the tendered amount, so txtTAmt_TextChanged normally gets text that
        /// parses.
        /// </summary>
        private void txtTAmt_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '.')
            {
                if (txtTAmt.Text.Contains("."))
                {

                    e.Handled = true;
                }
                else return;
            }
            else if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && (e.KeyChar != '.'))
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// The balance box turns itself off as soon as it gets focus, so it cannot be typed into.
        /// Nothing in these handlers turns it back on.
        /// </summary>
        private void txtBalAmt_Enter(object sender, EventArgs e)
        {
            txtBalAmt.Enabled = false;
        }
        /// <summary>
        /// After a group row's cell is validated, Group_DiscAmt is recomputed as amount × percent /
        /// 100. For example, 500 at 10 gives 50. Blank or text values count as 0. Header-row events
        /// (index −1) are skipped.
        /// </summary>
        private void dgvGROUPDISC_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex > -1)
            {
                DataGridViewRow dgvR = dgvGROUPDISC.Rows[e.RowIndex];

                double amt, grpall;
                double.TryParse(Convert.ToString(dgvR.Cells["Group_Amount"].Value), out amt);
                double.TryParse(Convert.ToString(dgvR.Cells["Group_DiscPer"].Value), out grpall);

                dgvR.Cells["Group_DiscAmt"].Value = (amt * grpall) / 100;
            }
        }
        /// <summary>
        /// Form-wide key handler. The focus-based Enter/Tab handling is one if/else chain tried in
        /// this order: item code box, MRP box, txtPF, then the ae setting, then the activeadd
        /// setting, then plain Enter. The arrow, Escape, function-key and Ctrl+digit checks after
        /// it are separate ifs, so they run whatever has focus. Nothing runs while a product or
        /// employee lookup grid is open. The finally block closes iconn, which the MRP rate query
        /// uses.
        /// </summary>
        private void POS_Billing_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                ratetext = "POS Billing";

                // While a lookup grid is showing, keys belong to that grid, so the whole handler
                // is skipped.
                if (!dgvProductList.Visible && !dgvILEmployeeList.Visible && !dgvEmployeeList.Visible)
                {
                    if (txtCode.Focused == true)
                    {
                        if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Tab)
                        {
                            // Enter on an empty code box means item entry is finished, and focus
                            // jumps to the next header field. That is the bill number for manual
                            // numbering when it is still blank, freight on the info tab when
                            // service charge is shown, the consignee mobile on the consignee tab,
                            // and otherwise the remark box.
                            if (String.IsNullOrEmpty(txtCode.Text.Trim()))
                            {
                                if (CheckManual() == true && string.IsNullOrEmpty(txtBillNo.Text.Trim()))
                                {
                                    txtBillNo.Focus();
                                }
                                else if (tbBILLINGOPTION.SelectedTab == tbPINFO && showSChrg == "True")
                                {
                                    txtFreight.Focus();
                                }
                                else if (tbBILLINGOPTION.SelectedTab == tbCONSIGNEE)
                                {
                                    txtConsMobNo.Focus();
                                }
                                else
                                {
                                    txtRemark.Focus();
                                }

                            }
                            else if (string.IsNullOrEmpty(txtCode.Text.Trim()))
                            {
                                txtCode.Focus();
                            }
                            else if (activeadd == "True")
                            {
                                // With activeadd "True", an item is added as soon as its code is
                                // entered. index −1 means no grid row is being edited. If imrp is
                                // 0 the add runs immediately.
                                if (index == -1)
                                {
                                    txtMRP.Focus();
                                    if (imrp == 0)
                                    {
                                        btnADDITEM.PerformClick();
                                    }
                                }
                            }
                            else
                            {
                                // Without auto-add, crate "Y" sends focus to the MRP box first.
                                // Otherwise focus goes to the quantity box.
                                if (crate == "Y")
                                {
                                    txtMRP.Focus();
                                }
                                else
                                {
                                    numericUpDown1.Focus();
                                    // Selecting the whole current quantity text means the next
                                    // digits replace it instead of being added to it.
                                    numericUpDown1.Select(0, (numericUpDown1.Value.ToString()).Length);
                                }
                            }
                        }
                    }
                    else if (txtMRP.Focused == true)
                    {
                        // Enter on MRP looks for rates kept for this code, MRP, location and firm
                        // in APOS_TempRate. The adapter opens iconn if it is closed.
                        if (e.KeyCode == Keys.Enter)
                        {
                            string query = "select Rate_F,Rate_S,Rate_T from APOS_TempRate where MRP=@MRP and Location=@Location and Firm=@Firm and Item_Code=@Item_Code";
                            da = new SqlDataAdapter(query, iconn);
                            da.SelectCommand.Parameters.AddWithValue("@Item_Code", txtCode.Text.Trim());
                            da.SelectCommand.Parameters.AddWithValue("@MRP", txtMRP.Text.Trim());
                            da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                            ds = new DataSet();
                            da.Fill(ds);
                            if (ds.Tables[0].Rows.Count > 0)
                            {
                                // If either the second or third rate is not "0", the rates differ
                                // and the user picks one in the modal RATELIST dialog. Otherwise
                                // entry goes on as if no rates were found.
                                if (ds.Tables[0].Rows[0]["Rate_S"].ToString() != "0" || ds.Tables[0].Rows[0]["Rate_T"].ToString() != "0")
                                {
                                    RATELIST rl = new RATELIST(this);
                                    rl.DATA(txtCode, txtMRP, getposcode, defloc, firm, session, ratetext);
                                    rl.Owner = this;
                                    txtRate.Focus();
                                    // Focus is put on txtRate before the modal dialog opens, so it
                                    // is where input goes when the dialog closes.
                                    rl.ShowDialog();
                                }
                                else
                                {
                                    if (activeadd == "True")
                                    {
                                        if (index == -1)
                                        {
                                            txtMRP.Focus();
                                            btnADDITEM.PerformClick();
                                        }
                                        else
                                        {
                                            if (e.KeyCode == Keys.Enter)
                                            {
                                                // Suppressing the key stops Enter from also reaching
                                                // the focused control. SelectNextControl then moves
                                                // forward through tab-stop controls, including
                                                // nested ones, and wraps around.
                                                e.SuppressKeyPress = true;
                                                this.SelectNextControl(this.ActiveControl, true, true, true, true);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (crate == "Y")
                                        {
                                            txtRate.Focus();
                                        }
                                        else
                                        {
                                            numericUpDown1.Focus();
                                            numericUpDown1.Select(0, (numericUpDown1.Value.ToString()).Length);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (activeadd == "True")
                                {
                                    if (index == -1)
                                    {
                                        txtMRP.Focus();
                                        btnADDITEM.PerformClick();
                                    }
                                    else
                                    {
                                        if (e.KeyCode == Keys.Enter)
                                        {
                                            e.SuppressKeyPress = true;
                                            this.SelectNextControl(this.ActiveControl, true, true, true, true);
                                        }
                                    }
                                }
                                else
                                {
                                    if (crate == "Y")
                                    {
                                        txtRate.Focus();
                                    }
                                    else
                                    {
                                        numericUpDown1.Focus();
                                        numericUpDown1.Select(0, (numericUpDown1.Value.ToString()).Length);
                                    }
                                }
                            }

                        }
                    }
                    else if (txtPF.Focused == true)
                    {
                        // Enter in txtPF goes straight to the remark box.
                        if (e.KeyCode == Keys.Enter)
                        {
                            txtRemark.Focus();
                        }
                    }
                    else if (ae == "True")
                    {
                        // With ae "True", Enter in the quantity or line discount box adds the
                        // item, and Enter on the draft-bill button saves the bill. Anywhere else
                        // Enter acts like Tab.
                        if (numericUpDown1.Focused == true)
                        {
                            if (e.KeyCode == Keys.Enter)
                            {
                                btnADDITEM.PerformClick();
                            }
                        }
                        else if (txtDisc.Focused == true)
                        {
                            if (e.KeyCode == Keys.Enter)
                            {
                                btnADDITEM.PerformClick();
                            }
                        }
                        else if (btnDBill.Focused == true)
                        {
                            if (e.KeyCode == Keys.Enter)
                            {
                                btnSaveBill.PerformClick();
                            }
                        }
                        else if (e.KeyCode == Keys.Enter)
                        {
                            e.SuppressKeyPress = true;
                            this.SelectNextControl(this.ActiveControl, true, true, true, true);
                        }
                    }
                    else if (activeadd == "True")
                    {
                        // This branch is reached only when txtCode does not have focus, since the
                        // first branch of the chain takes that case, so here it acts as
                        // Enter-to-next-field.
                        if (txtCode.Focused == true)
                        {
                            if (index == -1)
                            {
                                txtMRP.Focus();
                                btnADDITEM.PerformClick();
                            }
                        }
                        else if (e.KeyCode == Keys.Enter)
                        {
                            e.SuppressKeyPress = true;
                            this.SelectNextControl(this.ActiveControl, true, true, true, true);
                        }
                    }
                    else if (e.KeyCode == Keys.Enter)
                    {
                        e.SuppressKeyPress = true;
                        this.SelectNextControl(this.ActiveControl, true, true, true, true);
                    }

                    // The arrow keys move the bill-grid selection, through moveUp and moveDown,
                    // whichever control has focus.
                    if (e.KeyCode == Keys.Up)
                    {
                        moveUp();
                    }
                    if (e.KeyCode == Keys.Down)
                    {
                        moveDown();
                    }
                    // After F9 disables the code box, any key in the sales-mode combo turns on
                    // saving. While the code box is still on, focus is sent back to it.
                    if (cmbSMode.Focused == true)
                    {
                        if (txtCode.Enabled == false)
                        {
                            btnSaveBill.Enabled = true;
                        }
                        else
                        {
                            txtCode.Focus();
                        }
                    }
                    // Escape asks for confirmation before closing. Cancel returns, and finally
                    // still closes iconn.
                    if (e.KeyCode == Keys.Escape)
                    {
                        DialogResult dr99 = MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
                        if (dr99 == DialogResult.OK)
                        {
                            // With pdactivate "True", the form is cleared and DISPLAY is called
                            // with pdtext1 and pdtext2 before closing.
                            if (pdactivate.Equals("True"))
                            {
                                CLEAR();
                                DISPLAY(pdtext1, pdtext2);
                            }
                            this.Close();
                        }
                        else if (dr99 == DialogResult.Cancel)
                        {
                            return;
                        }
                    }
                    // F1 hides the code tooltip and opens the non-modal ListofUser list in "Code"
                    // mode for this POS, firm and session, with this form as owner.
                    if (e.KeyCode == Keys.F1)
                    {
                        {
                            tooltip.Hide(txtCode);
                            str2 = "Code";
                            txtCode.Focus();
                            ListofUser lou = new ListofUser(this);
                            lou.TXTAData(str2, getposcode, firm, session);
                            lou.Owner = this;
                            lou.Show();
                        }
                    }
                    // F2 opens the non-modal FormList help for this screen.
                    if (e.KeyCode == Keys.F2)
                    {
                        helptext = "CI POS Billing";
                        FormList fl = new FormList(this);
                        fl.TXTSPDATA(helptext, firm, session);
                        fl.Owner = this;
                        fl.Show();
                    }
                    // F3 runs ROWSELECTION only when the bill has lines.
                    if (e.KeyCode == Keys.F3)
                    {
                        if (dgvBILL.Rows.Count > 0)
                        {
                            ROWSELECTION();
                        }
                    }
                    if (e.KeyCode == Keys.F4)
                    {
                        txtContactNo.Focus();
                    }
                    if (e.KeyCode == Keys.F5)
                    {
                        txtCard.Focus();
                    }
                    // F6 clears every customer field, resets the points and card labels to 0 and
                    // the state type to INTRA, and then loads the default customer.
                    if (e.KeyCode == Keys.F6)
                    {
                        txtCustName.Text = "";
                        txtCard.Text = "";
                        lblLastBillDate.Text = "";
                        lblCreditLimit.Text = "";
                        txtGSTINNO.Text = "";
                        txtContactNo.Text = "";
                        txtEMAILID.Text = "";
                        lblCardValue.Text = "0";
                        lblCardPoint.Text = "0";
                        lblMemType.Text = "";
                        statetype = "INTRA";
                        txtSalePerson.Text = "";
                        GETDEFAULTCUST();
                    }
                    // F7 runs the back button, clears the code box and selects the last bill line.
                    // If there is more than one line, the grid scrolls down one row so the line
                    // can be seen.
                    if (e.KeyCode == Keys.F7)
                    {
                        btnBack.Enabled = true;
                        btnBack.PerformClick();
                        txtCode.Text = "";
                        if (dgvBILL.Rows.Count > 0)
                        {
                            int lastCount = dgvBILL.Rows.Count - 1;
                            dgvBILL.Rows[lastCount].Selected = true;
                            dgvBILL.CurrentCell = dgvBILL.Rows[lastCount].Cells["S_No"];

                            if (dgvBILL.Rows.Count > 1)
                            {
                                dgvBILL.FirstDisplayedScrollingRowIndex = dgvBILL.FirstDisplayedScrollingRowIndex + 1;
                            }
                        }
                        txtCode.Focus();
                    }
                    if (e.KeyCode == Keys.F8)
                    {
                        BUTTONADD();
                    }
                    // F9 drafts the bill, then disables item entry and moves to the sales-mode
                    // combo, where the check above turns on saving.
                    if (e.KeyCode == Keys.F9)
                    {
                        btnDBill.Enabled = true;
                        btnDBill.PerformClick();
                        txtCode.Enabled = false;
                        cmbSMode.Focus();
                    }
                    // F10 is a quick save when qsactive is "Y". It sets presskey, selects the
                    // percent option, drafts the bill and saves it in one step.
                    if (e.KeyCode == Keys.F10)
                    {

                        if (qsactive == "Y")
                        {
                            presskey = "Y";
                            rbtnpercent.Checked = true;
                            btnDBill.Enabled = true;
                            btnDBill.PerformClick();

                            btnSaveBill.Enabled = true;
                            btnSaveBill.PerformClick();
                        }
                        else
                        {
                            MessageBox.Show("OOOOOOOPPPPPSSS.....");
                        }
                    }
                    
                    // F12 calls getClear.
                    if (e.KeyCode == Keys.F12)
                    {
                        getClear();
                    }

                    // Ctrl+1 and Ctrl+2 turn the tax toggle and the tax panel on and off together.
                    if ((e.Control == true) && e.KeyCode == Keys.D1)
                    {
                        ceLearningToggleTax.IsOn = true;
                        grpTAX.Visible = true;
                    }
                    if ((e.Control == true) && e.KeyCode == Keys.D2)
                    {
                        ceLearningToggleTax.IsOn = false;
                        grpTAX.Visible = false;
                    }
                    if ((e.Control == true) && e.KeyCode == Keys.D3)
                    {
                        txtBillNo.Focus();
                    }
                    // Ctrl+4 and Ctrl+5 flip the points checkboxes, but only when calpntes or
                    // refpntes is "Y".
                    if ((e.Control == true) && e.KeyCode == Keys.D4 && calpntes == "Y")
                    {
                        if (chkCalPoint.Checked == true)
                        {
                            chkCalPoint.Checked = false;
                        }
                        else
                        {
                            chkCalPoint.Checked = true;
                        }
                    }
                    if ((e.Control == true) && e.KeyCode == Keys.D5 && refpntes == "Y")
                    {
                        if (chkRefPoint.Checked == true)
                        {
                            chkRefPoint.Checked = false;
                        }
                        else
                        {
                            chkRefPoint.Checked = true;
                        }
                    }
                    // Ctrl+6 and Ctrl+7 open the non-modal ITEMLSP and ITEMBLSP forms for the
                    // current code and customer.
                    if ((e.Control == true) && e.KeyCode == Keys.D6)
                    {
                        ITEMLSP il = new ITEMLSP();
                        il.LSP(txtCode, txtCustomer, mname, getposcode, defloc, firm, session);
                        il.Show();
                    }
                    if ((e.Control == true) && e.KeyCode == Keys.D7)
                    {
                        ITEMBLSP ibl = new ITEMBLSP();
                        ibl.LSP(txtCode, txtCustomer, mname, getposcode, defloc, firm, session);
                        ibl.Show();
                    }
                    // Ctrl+8 picks a percentage overall discount and Ctrl+9 an amount discount,
                    // each with focus put in its input box.
                    if ((e.Control == true) && e.KeyCode == Keys.D8)
                    {
                        rbtnP.Checked = true;
                        txtAllDiscount.Focus();
                    }
                    if ((e.Control == true) && e.KeyCode == Keys.D9)
                    {
                        rbtnA.Checked = true;
                        txtAmountDisc.Focus();
                    }
                }
                // The return still runs finally, so iconn is closed after every key.
                return;
            }
            catch (SqlException ex)
            {
                // SQL errors, which can only come from the MRP rate lookup here, get their own
                // message box caption.
                MessageBox.Show(ex.Message, "ERROR - 13081", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR - 13085", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Closing iconn here covers the MRP rate query whatever happened in it.
                iconn.Close();
            }
        }
        /// <summary>
        /// Moves the bill-grid selection up one line. It runs only while item entry is on and a row
        /// is selected, and stops at the first line. Setting CurrentCell to the S_No cell moves
        /// CurrentRow as well, so repeated presses keep moving. Errors are discarded.
        /// </summary>
        private void moveUp()
        {
            try
            {
                if ((txtCode.Enabled == true) && (dgvBILL.RowCount > 0) && (dgvBILL.SelectedRows.Count > 0))
                {
                    int intRowCount = dgvBILL.Rows.Count;
                    int intSelectedIndex = dgvBILL.CurrentRow.Index;

                    // At the top row there is nowhere to go, so the selection stays put.
                    if (intSelectedIndex == 0)
                        return;

                    DataGridViewRow selectedRow = dgvBILL.Rows[intSelectedIndex];
                    dgvBILL.ClearSelection();
                    dgvBILL.Rows[intSelectedIndex - 1].Selected = true;
                    // Setting CurrentCell as well as Selected keeps the keyboard position in step
                    // with the highlighted row.
                    dgvBILL.CurrentCell = dgvBILL.Rows[intSelectedIndex - 1].Cells["S_No"];
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }
        /// <summary>
        /// Moves the bill-grid selection down one line, under the same conditions as moveUp, and
        /// stops at the last line.
        /// </summary>
        private void moveDown()
        {
            try
            {
                if ((txtCode.Enabled == true) && (dgvBILL.RowCount > 0) && (dgvBILL.SelectedRows.Count > 0))
                {
                    int intRowCount = dgvBILL.Rows.Count;
                    int intSelectedIndex = dgvBILL.CurrentRow.Index;

                    // At the last row (Count − 1) the selection stays put, so the index never goes
                    // past the end.
                    if (intSelectedIndex == (intRowCount - 1))
                        return;

                    DataGridViewRow selectedRow = dgvBILL.Rows[intSelectedIndex];
                    dgvBILL.ClearSelection();

                    dgvBILL.Rows[intSelectedIndex + 1].Selected = true;
                    dgvBILL.CurrentCell = dgvBILL.Rows[intSelectedIndex + 1].Cells["S_No"];
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }
        #endregion
    }
}
