/*
 * Maintains the bill-level discount on the billing grid, shows the stock left at the entered MRP,
 * filters keys typed into the MRP and discount boxes, and blinks and answers a reorder alert.
 * Leaving the percentage or amount discount box turns the entry into the other form. When cod is
 * "True", addDISC then recomputes every billed row. Otherwise the amount path rounds the net
 * amount itself. addDISC and addPNTDISC split each row's discounts and tax into grid columns, then
 * call RECALCULATE once. They pass values through shared form fields that each row overwrites. Two
 * timers take turns showing and hiding the alert item every three seconds.
 */
#undef DEBUG
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Text;
using System.Timers;
using System.Web;
using System.Windows.Forms;
using CsvHelper;
using ExcelDataReader;
using File = System.IO.File;

namespace POS
{
    public partial class BillModify : Form
    {
        /// <summary>
        /// Shows in lblCurrQOHMRP how much stock is left at the entered MRP. It does this by
        /// subtracting the quantities already on billed grid rows with the same item code and MRP.
        /// With alternate units active, it reports both units, each adjusted for the other. Nothing
        /// happens when txtCode is blank.
        /// </summary>
        private void COUNTMRPQOH()
        {
            try
            {
                // The trimmed code is kept in searchvalue, and every row match below compares
                // against it exactly, so leading or trailing spaces in the cells make a row miss.
                searchvalue = txtCode.Text.Trim();
                var index = -1;
                double x = 0;
                double tot = 0;
                double balqty = 0;
                double uombalq = 0;
                double alteruombalq = 0;
                cquan = 0;
                if (!string.IsNullOrEmpty(txtCode.Text.Trim()))
                {
                    // The first pass takes rows sold in the primary unit uom and the second takes
                    // rows sold in alteruom, so each unit's consumption can be taken off the other
                    // unit's stock.
                    if (imactaltuom)
                    {
                        // balqty counts primary-unit quantity as entered, and uombalq converts the
                        // same rows into alternate units by multiplying by the row's U_C cell,
                        // e.g. 2 × 12 = 24.
                        foreach (DataGridViewRow item in dgvBILL.Rows)
                            if (item.Cells["Item_Code"].FormattedValue.ToString().Equals(searchvalue) &&
                                item.Cells["Item_Type"].FormattedValue.ToString().Equals("Billed") &&
                                item.Cells["Item_MRP"].FormattedValue.ToString().Equals(txtMRP.Text.Trim()) &&
                                item.Cells["S_UOM"].FormattedValue.ToString().Equals(uom))
                            {
                                index = item.Index;
                                balqty = balqty + Convert.ToDouble(dgvBILL["Item_Qty", index].FormattedValue.ToString());
                                uombalq +=  Convert.ToDouble(dgvBILL["Item_Qty", index].FormattedValue.ToString()) * Convert.ToDouble(dgvBILL["U_C", index].FormattedValue);
                            }

                        // alteruombalq sums quantities of rows in the alternate unit, with no
                        // conversion, because those rows are already in that unit.
                        foreach (DataGridViewRow item in dgvBILL.Rows)
                            if (item.Cells["Item_Code"].FormattedValue.ToString().Equals(searchvalue) &&
                                item.Cells["Item_Type"].FormattedValue.ToString().Equals("Billed") &&
                                item.Cells["Item_MRP"].FormattedValue.ToString().Equals(txtMRP.Text.Trim()) &&
                                item.Cells["S_UOM"].FormattedValue.ToString().Equals(alteruom))
                            {
                                index = item.Index;
                                alteruombalq = alteruombalq + Convert.ToDouble(dgvBILL["Item_Qty", index].FormattedValue.ToString());
                            }
                    }
                    else
                    {
                        // Without alternate units only the total quantity matters. For example,
                        // QOH 10 and billed rows of 3 and 2 at this MRP give tot 5 and a label of
                        // 5.00.
                        foreach (DataGridViewRow item in dgvBILL.Rows)
                            if (item.Cells["Item_Code"].FormattedValue.ToString().Equals(searchvalue) &&
                                item.Cells["Item_Type"].FormattedValue.ToString().Equals("Billed") &&
                                item.Cells["Item_MRP"].FormattedValue.ToString().Equals(txtMRP.Text.Trim()))
                            {
                                index = item.Index;
                                tot = tot + Convert.ToDouble(dgvBILL["Item_Qty", index].Value.ToString());
                            }
                    }

                    // With alternate units, x stays 0 and the two MRP stock figures are copied
                    // into the current ones. An empty QOH box skips that copy and leaves mrpcuom
                    // and mrpcalteruom as they were.
                    if (string.IsNullOrEmpty(txtQOH.Text.Trim()))
                        x = 0;
                    else if (imactaltuom)
                    {
                        mrpcuom = mrpuom;
                        mrpcalteruom = mrpalteruom;
                    }
                    else
                        x = Convert.ToDouble(txtQOH.Text.Trim());

                    // index stays -1 only when no billed row matched in any pass, so the full
                    // stock is shown unchanged.
                    if (index == -1)
                    {
                        if (imactaltuom) lblCurrQOHMRP.Text = mrpuom+" "+uom+" / "+mrpalteruom+" "+alteruom;
                        else lblCurrQOHMRP.Text = x.ToString("0.00");
                    }
                    else
                    {
                        if (imactaltuom)
                        {
                            // Worked case: mrpuom 5, conversionunit 12, balqty 1, alteruombalq 6
                            // gives floor((60 - 12 - 6) / 12) = floor(3.5) = 3. With mrpalteruom
                            // 60 and uombalq 12, mrpcalteruom is 60 - 6 - 12 = 42.
                            mrpcuom = Math.Floor( (mrpuom*conversionunit - balqty * conversionunit - alteruombalq) / conversionunit);
                            mrpcalteruom = mrpalteruom - alteruombalq - uombalq ;
                            if (mrpcalteruom % conversionunit == 0 || mrpcalteruom %conversionunit==0) mrpcuom = Math.Floor( (mrpuom*conversionunit - balqty * conversionunit - alteruombalq) / conversionunit);
                            else
                                mrpcuom = Convert.ToDouble(Convert.ToInt32(mrpcalteruom)/Convert.ToInt32(conversionunit));
                            lblCurrQOHMRP.Text = mrpcuom+" "+uom+" / "+mrpcalteruom+" "+alteruom;
                        }
                        else
                            lblCurrQOHMRP.Text = (x - Convert.ToDouble(tot)).ToString("0.00");
                    }                        
                }
            }
            catch (SqlException sqlex)
            {
                // Any failure is swallowed and the label keeps its previous text.
                sqlex.ToString();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            finally
            {
                // The shared connection is closed whether or not this method used it.
                con.Close();
            }
        }
        
        /// <summary>
        /// Lets the MRP box be typed in only when crate is "Y", and then accepts only digits,
        /// control keys and a single decimal point. Any other setting of crate swallows every key,
        /// so the box cannot be edited from the keyboard. The validation tooltip is hidden on each
        /// keystroke either way.
        /// </summary>
        private void txtMRP_KeyPress(object sender, KeyPressEventArgs e)
        {
            tooltip.Hide(txtMRP);
            if (crate == "Y")
            {
                // Accepted by default; only a second '.' or a non-digit, non-control key is
                // rejected below.
                e.Handled = false; 
                //if only one decimal point is pressed do not show any error
                if (e.KeyChar == '.')
                {
                    //and if there is one decimal point you still need to show error
                    if (txtMRP.Text.Contains("."))
                    {
                        e.Handled = true;
                        return;
                    }
                }
                else if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar))
                {
                    e.Handled = true;
                    return;
                }
            }
            else
                e.Handled = true;
        }

        /// <summary>
        /// When reorder is "True", stops the alert blinking and lists every purchase-master item
        /// whose ReOrder_Level is above FQOH.
        /// </summary>
        private void toolStripaAlert_Click(object sender, EventArgs e)
        {
            if (reorder == "True")
            {
                // Stopping both timers freezes the alert item in whichever visibility state it had
                // at the click.
                timer1.Stop();
                timer2.Stop();

                var sql = "select Item_Code,Item_Description from APOS_PurchaseMaster where ReOrder_Level>FQOH";
                // The shared da and dt fields are replaced, so any earlier table held in dt is
                // discarded.
                da = new SqlDataAdapter(sql, con);
                dt = new DataTable();
                da.Fill(dt);

                // Each result row adds one "\nColumn\tValue" line per column, so two items give
                // four lines: code and description for each.
                var str = new StringBuilder();
                foreach (DataRow tp in dt.Rows)
                foreach (DataColumn col in dt.Columns)
                    str.Append("\n" + col.ColumnName + "\t" + tp[col.ColumnName]);
                // An empty result builds an empty string and no message box appears.
                if (str.ToString() != "")
                    MessageBox.Show(str.ToString(), "Reorder Level Warning", MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Hides the alert item and hands off to timer2, which shows it again three seconds later.
        /// Together the two handlers make the item blink.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            timer1.Stop();
            toolStripAlert.Visible = false;
            timer2.Interval = 3 * 1000;
            // Removing before adding keeps exactly one timer2_Tick subscription, however many
            // times this tick runs.
            timer2.Tick -= timer2_Tick;
            timer2.Tick += timer2_Tick;
            timer2.Start();
            // Lets the form repaint the visibility change straight away.
            Application.DoEvents();
        }

        /// <summary>
        /// Shows the alert item and restarts timer1 for three seconds, completing the blink cycle
        /// started by timer1_Tick.
        /// </summary>
        private void timer2_Tick(object sender, EventArgs e)
        {
            timer2.Stop();
            toolStripAlert.Visible = true;
            timer1.Interval = 3 * 1000;
            // Same unsubscribe-then-subscribe step as in timer1_Tick, so timer1_Tick never ends up
            // attached twice.
            timer1.Tick -= timer1_Tick;
            timer1.Tick += timer1_Tick;
            timer1.Start();
            Application.DoEvents();
        }

        /// <summary>
        /// Turns a percentage discount into a discount amount when the box loses focus. It only
        /// does this while the percentage option rbtnP is selected.
        /// </summary>
        private void txtDiscPer_Leave(object sender, EventArgs e)
        {
            try
            {
                if (rbtnP.Checked)
                {
                    tnetamt = 0;
                    // An empty, zero or 100-or-more percentage resets the percentage and amount to
                    // 0 and shows the undiscounted bill tbillamt as the net amount.
                    if (string.IsNullOrEmpty(txtDiscPer.Text.Trim()))
                    {
                        txtDiscPer.Text = "0";
                        txtNAmount.Text = tbillamt.ToString("0.00");
                        txtDiscAmt.Text = "0";
                    }
                    else if (Convert.ToDouble(txtDiscPer.Text.Trim()) >= 100 || txtDiscPer.Text.Trim() == "0.00" ||
                             txtDiscPer.Text.Trim() == "0")
                    {
                        txtDiscPer.Text = "0";
                        txtNAmount.Text = tbillamt.ToString("0.00");
                        txtDiscAmt.Text = "0";
                    }
                    else
                    {
                        txtDiscPer.Text = txtDiscPer.Text.Trim();
                        // tnetamt here holds the discount amount, not a net value. For example,
                        // tbillamt 1000 at 12.5 gives 125 and txtDiscAmt "125.00". txtNAmount is
                        // not changed in this branch.
                        tnetamt = tbillamt * Convert.ToDouble(txtDiscPer.Text.Trim()) / 100;
                        txtDiscAmt.Text = tnetamt.ToString("0.00");
                        // Only when cod is "True" are the grid rows recomputed with the new
                        // percentage; otherwise they keep their earlier discounts.
                        if (cod == "True") 
                            addDISC();
                    }
                }

                // Focus moves to the amount box in both discount modes.
                txtDiscAmt.Focus();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// Allows only digits, control keys and one decimal point in the discount percentage box.
        /// </summary>
        private void txtDiscPer_KeyPress(object sender, KeyPressEventArgs e)
        {
            //if only one decimal point is pressed do not show any error
            if (e.KeyChar == '.')
            {
                //and if there is one decimal point you still need to show error
                if (txtDiscPer.Text.Contains('.'))
                {
                    e.Handled = true;
                    return;
                }
            }
            else if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && e.KeyChar != '.')
                e.Handled = true;
        }

        /// <summary>
        /// Same filter as txtDiscPer_KeyPress, applied to the discount amount box.
        /// </summary>
        private void txtDiscAmt_KeyPress(object sender, KeyPressEventArgs e)
        {
            //if only one decimal point is pressed do not show any error
            if (e.KeyChar == '.')
            {
                //and if there is one decimal point you still need to show error
                if (txtDiscAmt.Text.Contains('.'))
                {
                    e.Handled = true;
                    return;
                }
            }
            else if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && e.KeyChar != '.')
                e.Handled = true;
        }

        /// <summary>
        /// Turns a discount amount into a percentage when the box loses focus, while the amount
        /// option rbtnA is selected. It then either hands off to addDISC or rounds and shows the
        /// net amount itself.
        /// </summary>
        private void txtDiscAmt_Leave(object sender, EventArgs e)
        {
            try
            {
                if (rbtnA.Checked)
                {
                    // These shared fields are cleared first so nothing from an earlier calculation
                    // carries into this one.
                    amtdisc = 0;
                    amttotal = 0;
                    totdisc = 0;
                    totamt = 0;
                    tnetamt = 0;
                    // A blank subtotal or a blank amount both reset the discount to 0 and show
                    // tbillamt as the net.
                    if (string.IsNullOrEmpty(txtSTotal.Text.Trim()))
                    {
                        txtDiscPer.Text = "0";
                        txtNAmount.Text = tbillamt.ToString("0.00");
                        txtDiscAmt.Text = "0";
                    }
                    else if (string.IsNullOrEmpty(txtDiscAmt.Text.Trim()))
                    {
                        txtDiscPer.Text = "0";
                        txtNAmount.Text = tbillamt.ToString("0.00");
                        txtDiscAmt.Text = "0";
                    }
                    else
                    {
                        // Worked case: tbillamt 1000 and amount 150 give amttotal 850, amtdisc 85
                        // and totdisc 15. The percentage is shown with dird decimal places. Double
                        // division does not throw, even when tbillamt is 0.
                        totamt = Convert.ToDouble(txtDiscAmt.Text.Trim());
                        if (tbillamt > totamt)
                            amttotal = tbillamt - totamt;
                        else
                            amttotal = totamt - tbillamt;
                        amtdisc = amttotal / tbillamt * 100;
                        totdisc = 100 - amtdisc;
                        // An amount above the bill is dropped: both boxes show 0 and totamt
                        // becomes 0, so the net below equals the full bill.
                        if (totamt > tbillamt)
                        {
                            totamt = 0;
                            txtDiscAmt.Text = "0";
                            txtDiscPer.Text = "0";
                        }
                        else if (amttotal == 0 || amttotal == 0.00)
                            txtDiscPer.Text = "0";
                        else
                            txtDiscPer.Text = totdisc.ToString("N" + dird);
                        // This is the net amount after the discount. An amount larger than the
                        // bill was reset to zero above.
                        tnetamt = tbillamt - totamt;
                        // With cod "True", addDISC recomputes the rows from the percentage written
                        // above, and txtNAmount is not set here.
                        if (cod == "True")
                        {
                            addDISC();

                        }
                        else
                        {
                            // The net is written, read back and split into whole and fractional
                            // parts so the rounding rule valuetype can act on its fractional part.
                            txtNAmount.Text = tnetamt.ToString("0.00");
                            double av = 0;
                            double final = 0;
                            av = Convert.ToDouble(txtNAmount.Text.Trim());
                            // Invariant formatting guarantees the '.' separator, so Namount[1] is
                            // always the two decimal digits, e.g. 123.40 gives "40" and values 40.
                            var Namount = av.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Split('.');
                            values = Convert.ToDouble(Namount[1]);
                            // A net with no decimal part is shown as is, with a rounding
                            // adjustment of 0.
                            if (values == 0)
                            {
                                final = Convert.ToDouble(Namount[0]);
                                getroundvalue = 0;
                            }
                            else if (valuetype == "Low")
                            {
                                // "Low" only rounds down: a fraction below roundvalue is dropped,
                                // e.g. 123.40 with roundvalue 50 becomes 123 and getroundvalue
                                // -0.40. A higher fraction is kept.
                                if (values < roundvalue)
                                {
                                    final = Math.Floor(av);
                                    getroundvalue = -(values / 100);
                                }
                                else
                                {
                                    final = av;
                                    getroundvalue = 0;
                                }
                            }
                            else if (valuetype == "Both")
                            {
                                // "Both" rounds toward the nearer end set by roundvalue. With 50,
                                // 123.40 becomes 123 (getroundvalue -0.40) and 123.60 becomes 124
                                // (getroundvalue 0.40).
                                if (values < roundvalue)
                                {
                                    final = Math.Floor(av);
                                    getroundvalue = -(values / 100);
                                }
                                else
                                {
                                    final = Math.Ceiling(av);
                                    getroundvalue = (100 - values) / 100;
                                }
                            }
                            else if (valuetype == "High")
                            {
                                // "High" only rounds up: a fraction at or above roundvalue goes to
                                // the next whole number, and a smaller fraction is kept.
                                if (values >= roundvalue)
                                {
                                    final = Math.Ceiling(av);
                                    getroundvalue = (100 - values) / 100;
                                }
                                else
                                {
                                    final = av;
                                    getroundvalue = 0;
                                }
                            }
                            else
                            {
                                // Any other valuetype leaves the net unrounded.
                                final = av;
                                getroundvalue = 0;
                            }

                            txtNAmount.Text = final.ToString("0.00");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Parse failures are swallowed, leaving the boxes partly updated.
                ex.ToString();
            }
        }

        /// <summary>
        /// Recomputes every billed grid row with the bill-level percentage from txtDiscPer, along
        /// with each row's item, point and coupon discounts. It splits the row into taxable amount,
        /// tax and cess using the tax fields read after GetVAT. All results are written back into
        /// the row's columns, and RECALCULATE runs once at the end. Intermediate results live in
        /// shared form fields that each row overwrites.
        /// </summary>
        private void addDISC()
        {
            try
            {
                // The bill-level percentage applies only when cod is "True"; otherwise disc is 0
                // and the trade-discount columns show zero.
                disc = cod == "True"
                    ? (string.IsNullOrEmpty(txtDiscPer.Text.Trim()))
                        ? 0
                        : Convert.ToDouble(txtDiscPer.Text.Trim())
                    : 0;

                // Rows whose Item_Type is not "Billed" are skipped and keep their values.
                for (var i = 0; i < dgvBILL.Rows.Count; i++)
                    if (dgvBILL.Rows[i].Cells["Item_Type"].Value.ToString().Equals("Billed"))
                    {
                        var itmc = dgvBILL.Rows[i].Cells["Item_Code"].FormattedValue.ToString();
                        var getitmdis = dgvBILL.Rows[i].Cells["Discount_Percentage"].FormattedValue?.ToString();

                        // For unit type "AU" the rate is divided by the row's U_C factor before
                        // multiplying by quantity.
                        rate = Convert.ToDouble(dgvBILL.Rows[i].Cells["Item_Rate"].FormattedValue.ToString());
                        if (dgvBILL.Rows[i].Cells["UNIT_TYPE"].FormattedValue.ToString().Equals("AU")) rate /= Convert.ToDouble(dgvBILL.Rows[i].Cells["U_C"].FormattedValue);
                        double qty = Convert.ToDouble(dgvBILL.Rows[i].Cells["Item_Qty"].FormattedValue.ToString());
                        taxcode = dgvBILL.Rows[i].Cells["Tax_Code"].FormattedValue.ToString();
                        cessper = Convert.ToDouble(dgvBILL.Rows[i].Cells["CESS_Per"].FormattedValue);
                        spcomm = Convert.ToDouble(dgvBILL.Rows[i].Cells["COMM_Per"].FormattedValue);
                        // Empty point and coupon percentages count as 0, not as parse errors.
                        getpntdisc =
                            string.IsNullOrEmpty(dgvBILL.Rows[i].Cells["PDISC_Per"].FormattedValue.ToString())
                                ? 0
                                : Convert.ToDouble(dgvBILL.Rows[i].Cells["PDISC_Per"].FormattedValue.ToString());
                        getcoudisc =
                            string.IsNullOrEmpty(dgvBILL.Rows[i].Cells["COUDISC_Per"].FormattedValue.ToString())
                                ? 0
                                : Convert.ToDouble(dgvBILL.Rows[i].Cells["COUDISC_Per"].FormattedValue.ToString());
                        // The trade, point and coupon discounts all apply to the balance left
                        // after the item discount. For example, total 1000 with item discount 100
                        // leaves 900; 10% trade gives 90, 2% point gives 18, and totdis is 208.
                        total = rate * qty;
                        var getitmdisamt = CalculateDiscountAmount(total, getitmdis);
                        var getbal = total - getitmdisamt;
                        var trdamt = getbal * disc / 100;
                        var pntdippamt = getbal * getpntdisc / 100;
                        var coupdippamt = getbal * getcoudisc / 100;
                        var totdis = trdamt + getitmdisamt + pntdippamt + coupdippamt;

                        // taxcode is set from this row just above, and the branches below read
                        // vat, vat1, vat2, cumtype, taxon, taxon1 and stax right after this call.
                        GetVAT();
                        // Reset per row so no tax figure from the previous row survives. When
                        // cumtype is not "Percentage" they all stay 0.
                        calTaxAmt = 0;
                        nontax = 0;
                        calVAT = 0;
                        calVAT1 = 0;
                        calVAT2 = 0;
                        cessamt = 0;
                        if (cumtype == "Percentage")
                        {
                            // "On Value" taxes the full line total and ignores totdis for tax,
                            // even though "Extra" rows still subtract totdis from the net below.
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
                                    // "Inclusive" backs the tax out of a tax-inclusive amount. For
                                    // example, 1180 with vat 18 and no cess gives a taxable 1000,
                                    // VAT 180 and net 1180.
                                    calTaxAmt = total / (100 + vat + cessper) * 100;
                                    calVAT = calTaxAmt * vat / 100;
                                    cessamt = calTaxAmt * cessper / 100;
                                }
                            }

                            if (taxon == "On Discounted Value")
                            {
                                if (stax == "Extra")
                                {
                                    // "On Discounted Value" taxes the line after all four
                                    // discounts, total minus totdis.
                                    calTaxAmt = total - totdis;
                                    calVAT = calTaxAmt * vat / 100;
                                    cessamt = calTaxAmt * cessper / 100;
                                }

                                if (stax == "Inclusive")
                                {
                                    gettt = total - totdis;
                                    calTaxAmt = gettt / (100 + vat + cessper) * 100;
                                    calVAT = calTaxAmt * vat / 100;
                                    cessamt = calTaxAmt * cessper / 100;
                                }
                            }

                            // "On Tax" splits the tax into vat1 and vat2. Each half is rounded to
                            // two places with banker's rounding before they are summed, so the
                            // stored total equals the sum of the two shown parts.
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
                                        calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) +
                                                 Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                    }

                                    if (stax == "Inclusive")
                                    {
                                        // The divisor uses vat and cessper, not vat1 and vat2, so
                                        // the split only adds up when the two halves together
                                        // equal vat.
                                        calTaxAmt = total / (100 + vat + cessper) * 100;
                                        calVAT1 = calTaxAmt * vat1 / 100;
                                        calVAT2 = calTaxAmt * vat2 / 100;
                                        cessamt = calTaxAmt * cessper / 100;
                                        calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) +
                                                 Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                    }
                                }

                                if (taxon1 == "On Discounted Value")
                                {
                                    if (stax == "Extra")
                                    {
                                        calTaxAmt = total - totdis;
                                        calVAT1 = calTaxAmt * vat1 / 100;
                                        calVAT2 = calTaxAmt * vat2 / 100;
                                        cessamt = calTaxAmt * cessper / 100;
                                        calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) +
                                                 Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                    }

                                    if (stax == "Inclusive")
                                    {
                                        gettt = total - totdis;
                                        calTaxAmt = gettt / (100 + vat + cessper) * 100;
                                        calVAT1 = calTaxAmt * vat1 / 100;
                                        calVAT2 = calTaxAmt * vat2 / 100;
                                        cessamt = calTaxAmt * cessper / 100;
                                        // Taxable is recomputed as the rounded gross minus rounded
                                        // taxes so the parts add back to the gross exactly. For
                                        // example, 100 at 9+9 gives 7.63 each and a taxable 84.74,
                                        // not 84.75.
                                        calTaxAmt = Math.Round(gettt, 2, MidpointRounding.ToEven) -
                                                    (Math.Round(calVAT1, 2, MidpointRounding.ToEven) +
                                                     Math.Round(calVAT2, 2, MidpointRounding.ToEven) +
                                                     Math.Round(cessamt, 2, MidpointRounding.ToEven));

                                        calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) +
                                                 Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                    }
                                }
                            }
                        }

                        // The inclusive net rebuilds the inclusive amount the split started from.
                        // The extra net is total minus discounts plus VAT and cess.
                        if (stax == "Inclusive")
                        {
                            value = calTaxAmt + calVAT + cessamt;
                            subvalue1 = value.ToString("0.00");
                        }
                        else
                        {
                            value = total - totdis + calVAT + cessamt;
                            subvalue1 = value.ToString("0.00");
                        }

                        // Formatting to "0.00" and parsing back rounds the net to two decimals
                        // before it feeds commission and the Net_Amount column.
                        subvalue = Convert.ToDouble(subvalue1);
                        // For "N-NonTaxable" the taxable figure moves into nontax, so Taxable_Amt
                        // shows 0 and NonTax_Amt holds the amount.
                        if (Structaxtype.Equals("T-Taxable")) nontax = 0;
                        if (Structaxtype.Equals("N-NonTaxable"))
                        {
                            nontax = calTaxAmt;
                            calTaxAmt = 0;
                        }

                        // Commission type "A" is a percentage of the rounded net amount; any other
                        // value applies it to the pre-tax amount, taxable plus non-taxable.
                        if (commpercal == "A") spcommamt = subvalue * spcomm / 100;
                        else
                            spcommamt = (calTaxAmt + nontax) * spcomm / 100;

                        if (stax == "Inclusive")
                        {
                            // Math.Round with no digit count rounds the inclusive unit rate to a
                            // whole number, with banker's rounding. For example, 84.74 for one
                            // unit gives 85.
                            dgvBILL["Sub_Rate", i].Value =
                                Math.Round((calTaxAmt + nontax) / Convert.ToDouble(qty));
                        }
                        else
                        {
                            // Extra rows show the original rate, already divided for "AU" units,
                            // with dirbrate decimal places as text.
                            dgvBILL["Sub_Rate", i].Value = rate.ToString("N" + dirbrate);
                        }

                        if (stax == "Inclusive")
                        {
                            dgvBILL["Sub_Total", i].Value =
                                Math.Round(calTaxAmt + nontax, 2, MidpointRounding.ToEven);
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
                        // SGST and CGST columns get real values only under "On Tax". Other tax
                        // methods mark them "NT" with "0.00".
                        if (taxon == "On Tax")
                        {
                            dgvBILL["SGST_Per", i].Value = vat1;
                            dgvBILL["SGST_Value", i].Value = Math.Round(calVAT1, 2, MidpointRounding.ToEven);
                            dgvBILL["CGST_Per", i].Value = vat2;
                            dgvBILL["CGST_Value", i].Value = Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                        }
                        else
                        {
                            dgvBILL["SGST_Per", i].Value = "NT";
                            dgvBILL["SGST_Value", i].Value = "0.00";
                            dgvBILL["CGST_Per", i].Value = "NT";
                            dgvBILL["CGST_Value", i].Value = "0.00";
                        }

                        dgvBILL["CESS_Value", i].Value = Math.Round(cessamt, 2, MidpointRounding.ToEven);

                        // Each discount's percentage and amount are stored per row, so the row
                        // shows exactly what made up totdis apart from the item discount.
                        dgvBILL["TRDDISC_Per", i].Value = disc;
                        dgvBILL["TRDDISC_Value", i].Value = trdamt.ToString("0.00");

                        dgvBILL["PDISC_Per", i].Value = getpntdisc;
                        dgvBILL["PDISC_Value", i].Value = pntdippamt.ToString("0.00");

                        dgvBILL["COUDISC_Per", i].Value = getcoudisc;
                        dgvBILL["COUDISC_Value", i].Value = coupdippamt.ToString("0.00");

                        dgvBILL["COMM_Value", i].Value = spcommamt.ToString("0.00");
                    }

                // RECALCULATE runs once after every billed row has been rewritten, not per row.
                RECALCULATE();
            }
            catch (SqlException sqlex)
            {
                // Unlike the leave handlers, failures here are shown to the user. Rows already
                // processed keep their new values.
                MessageBox.Show(sqlex.Message);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // The shared connection is closed after the pass, even though no database call
                // appears in this method.
                con.Close();
            }
        }

        /// <summary>
        /// Repeats the row recomputation of addDISC, with two differences. The point-discount
        /// percentage is taken from the getpntdisc field as it stands rather than from each row,
        /// and gettt is cleared per row. So one point percentage is applied to, and written into,
        /// every billed row.
        /// </summary>
        private void addPNTDISC()
        {
            try
            {
                disc = cod == "True"
                    ? (string.IsNullOrEmpty(txtDiscPer.Text.Trim()))
                        ? 0
                        : Convert.ToDouble(txtDiscPer.Text.Trim())
                    : 0;

                for (var i = 0; i < dgvBILL.Rows.Count; i++)
                    if (dgvBILL.Rows[i].Cells["Item_Type"].Value.ToString().Equals("Billed"))
                    {
                        var itmc = dgvBILL.Rows[i].Cells["Item_Code"].FormattedValue.ToString();
                        var getitmdis = dgvBILL.Rows[i].Cells["Discount_Percentage"].FormattedValue?.ToString();

                        rate = Convert.ToDouble(dgvBILL.Rows[i].Cells["Item_Rate"].FormattedValue.ToString());
                        if (dgvBILL.Rows[i].Cells["UNIT_TYPE"].FormattedValue.ToString().Equals("AU")) rate /= Convert.ToDouble(dgvBILL.Rows[i].Cells["U_C"].FormattedValue);
                        double qty = Convert.ToDouble(dgvBILL.Rows[i].Cells["Item_Qty"].FormattedValue.ToString());
                        taxcode = dgvBILL.Rows[i].Cells["Tax_Code"].FormattedValue.ToString();
                        cessper = Convert.ToDouble(dgvBILL.Rows[i].Cells["CESS_Per"].FormattedValue);
                        spcomm = Convert.ToDouble(dgvBILL.Rows[i].Cells["COMM_Per"].FormattedValue);
                        // Only the coupon percentage is read from the row here; getpntdisc is left
                        // untouched.
                        getcoudisc =
                            string.IsNullOrEmpty(dgvBILL.Rows[i].Cells["COUDISC_Per"].FormattedValue.ToString())
                                ? 0
                                : Convert.ToDouble(dgvBILL.Rows[i].Cells["COUDISC_Per"].FormattedValue.ToString());
                        total = rate * qty;
                        var getitmdisamt = CalculateDiscountAmount(total, getitmdis);
                        var getbal = total - getitmdisamt;
                        var trdamt = getbal * disc / 100;
                        // getpntdisc holds the same value for every row in this pass, e.g. 2% of a
                        // 900 balance gives 18 on each row with that balance.
                        var pntdippamt = getbal * getpntdisc / 100;
                        var coupdippamt = getbal * getcoudisc / 100;
                        var totdis = trdamt + getitmdisamt + pntdippamt + coupdippamt;

                        GetVAT();
                        // Cleared here so an inclusive, discounted row never reuses the previous
                        // row's gross.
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
                                    calTaxAmt = total / (100 + vat + cessper) * 100;
                                    calVAT = calTaxAmt * vat / 100;
                                    cessamt = calTaxAmt * cessper / 100;
                                }
                            }

                            if (taxon == "On Discounted Value")
                            {
                                if (stax == "Extra")
                                {
                                    calTaxAmt = total - totdis;
                                    calVAT = calTaxAmt * vat / 100;
                                    cessamt = calTaxAmt * cessper / 100;
                                }

                                if (stax == "Inclusive")
                                {
                                    gettt = total - totdis;
                                    calTaxAmt = gettt / (100 + vat + cessper) * 100;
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
                                        calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) +
                                                 Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                    }

                                    if (stax == "Inclusive")
                                    {
                                        calTaxAmt = total / (100 + vat + cessper) * 100;
                                        calVAT1 = calTaxAmt * vat1 / 100;
                                        calVAT2 = calTaxAmt * vat2 / 100;
                                        cessamt = calTaxAmt * cessper / 100;
                                        calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) +
                                                 Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                    }
                                }

                                if (taxon1 == "On Discounted Value")
                                {
                                    if (stax == "Extra")
                                    {
                                        calTaxAmt = total - totdis;
                                        calVAT1 = calTaxAmt * vat1 / 100;
                                        calVAT2 = calTaxAmt * vat2 / 100;
                                        cessamt = calTaxAmt * cessper / 100;
                                        calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) +
                                                 Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                    }

                                    if (stax == "Inclusive")
                                    {
                                        gettt = total - totdis;
                                        calTaxAmt = gettt / (100 + vat + cessper) * 100;
                                        calVAT1 = calTaxAmt * vat1 / 100;
                                        calVAT2 = calTaxAmt * vat2 / 100;
                                        cessamt = calTaxAmt * cessper / 100;
                                        // Same reconciliation as in addDISC: taxable is recomputed
                                        // from the rounded gross so taxable, both tax halves and
                                        // cess add back to it.
                                        calTaxAmt = Math.Round(gettt, 2, MidpointRounding.ToEven) -
                                                    (Math.Round(calVAT1, 2, MidpointRounding.ToEven) +
                                                     Math.Round(calVAT2, 2, MidpointRounding.ToEven) +
                                                     Math.Round(cessamt, 2, MidpointRounding.ToEven));

                                        calVAT = Math.Round(calVAT1, 2, MidpointRounding.ToEven) +
                                                 Math.Round(calVAT2, 2, MidpointRounding.ToEven);
                                    }
                                }
                            }
                        }

                        if (stax == "Inclusive")
                        {
                            value = calTaxAmt + calVAT + cessamt;
                            subvalue1 = value.ToString("0.00");
                        }
                        else
                        {
                            value = total - totdis + calVAT + cessamt;
                            subvalue1 = value.ToString("0.00");
                        }

                        subvalue = Convert.ToDouble(subvalue1);
                        if (Structaxtype.Equals("T-Taxable")) nontax = 0;
                        if (Structaxtype.Equals("N-NonTaxable"))
                        {
                            nontax = calTaxAmt;
                            calTaxAmt = 0;
                        }

                        if (commpercal == "A") spcommamt = subvalue * spcomm / 100;
                        else
                            spcommamt = (calTaxAmt + nontax) * spcomm / 100;

                        if (stax == "Inclusive")
                        {
                            dgvBILL["Sub_Rate", i].Value =
                                Math.Round((calTaxAmt + nontax) / Convert.ToDouble(qty));
                        }
                        else
                        {
                            dgvBILL["Sub_Rate", i].Value = rate.ToString("N" + dirbrate);
                        }

                        if (stax == "Inclusive")
                        {
                            dgvBILL["Sub_Total", i].Value =
                                Math.Round(calTaxAmt + nontax, 2, MidpointRounding.ToEven);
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
                            dgvBILL["SGST_Per", i].Value = "NT";
                            dgvBILL["SGST_Value", i].Value = "0.00";
                            dgvBILL["CGST_Per", i].Value = "NT";
                            dgvBILL["CGST_Value", i].Value = "0.00";
                        }

                        dgvBILL["CESS_Value", i].Value = Math.Round(cessamt, 2, MidpointRounding.ToEven);

                        dgvBILL["TRDDISC_Per", i].Value = disc;
                        dgvBILL["TRDDISC_Value", i].Value = trdamt.ToString("0.00");

                        // The shared point percentage is written into every billed row, replacing
                        // whatever each row held before.
                        dgvBILL["PDISC_Per", i].Value = getpntdisc;
                        dgvBILL["PDISC_Value", i].Value = pntdippamt.ToString("0.00");

                        dgvBILL["COUDISC_Per", i].Value = getcoudisc;
                        dgvBILL["COUDISC_Value", i].Value = coupdippamt.ToString("0.00");

                        dgvBILL["COMM_Value", i].Value = spcommamt.ToString("0.00");
                    }

                // As in addDISC, the bill totals are refreshed once after all rows are updated.
                RECALCULATE();
            }
            catch (SqlException sqlex)
            {
                MessageBox.Show(sqlex.Message);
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
    }
}
