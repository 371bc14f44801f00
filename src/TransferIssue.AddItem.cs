/*
 * Handles the Add button of the transfer-issue form. It validates the header and item inputs and
 * checks the requested quantity against stock limits held in labels and fields. It then rewrites
 * the row being edited, appends a new line, or offers to overwrite a matching line in dgvTI. New
 * lines go into the grid's bound DataTable when the reference number already has saved rows for
 * this location, session and firm, and straight into the grid's rows otherwise. After each change
 * the handler clears the item inputs, rebuilds every footer total from all grid rows, applies the
 * configured paise round-off, calls TAXDETAIL and selects the last row. Amount and tax fields such
 * as subvalue, ctaxamt and tax1 are shared form fields that are not assigned here; they are read
 * right after GetVAT and StaxStructure, which run once tax, quantity, rate1, total and discount1
 * are set.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace POS
{
    public partial class TransferIssue : Form
    {
        /// <summary>
        /// One click adds, edits or overwrites a single item line. The validation chain stops at
        /// the first failing check, so only one message appears per click.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Every failure inside lands in one of the two catch blocks, including FormatException
            // from parsing rates, dates or label text. The finally block closes con on every exit,
            // early returns included.
            try
            {
                // Header checks run first: source location, then target location, then reference
                // number, then item code. A failing check shows a balloon titled "Empty" on that
                // control and moves focus there, and leaves the grid untouched.
                if (String.IsNullOrEmpty(cmbLocation.Text.Trim()))
                {
                    tooltip.ToolTipTitle = "Empty";
                    tooltip.Show("Please Select Location", cmbLocation);
                    // Focus moves to the empty box so the user can fill it in at once.
                    cmbLocation.Focus();
                }
                else if (String.IsNullOrEmpty(cmbTLocation.Text.Trim()))
                {
                    tooltip.ToolTipTitle = "Empty";
                    tooltip.Show("Please Select Location", cmbTLocation);
                    cmbTLocation.Focus();
                }
                else if (String.IsNullOrEmpty(txtRefNo.Text.Trim()))
                {
                    tooltip.ToolTipTitle = "Empty";
                    tooltip.Show("Reference No. should not Empty", txtRefNo);
                    txtRefNo.Focus();
                }
                else if (String.IsNullOrEmpty(txtICode.Text.Trim()))
                {
                    tooltip.ToolTipTitle = "Empty";
                    tooltip.Show("Please Enter Item Code", txtICode);
                    txtICode.Focus();
                }
                else if (cmbLocation.Text.Trim().Equals(cmbTLocation.Text.Trim()))
                {
                    // String.Equals is ordinal and case-sensitive here, so two names differing
                    // only in letter case count as different locations and pass this check.
                    System.Windows.Forms.MessageBox.Show("BOTH LOCATION SHOULD NOT BE SAME");
                    cmbLocation.Focus();
                }
                else if (DateTime.Parse(DateTime.Now.ToShortDateString()) > DateTime.Parse(timeexpiry))
                {
                    MessageBox.Show("You can't issue this item because item has been expired");
                    // Only the item code box is cleared; description, rate and the other item
                    // inputs keep their values.
                    txtICode.Text = "";
                }
                else if (String.IsNullOrEmpty(txtIDescription.Text.Trim()))
                {
                    // The description check comes after the expiry check, so an expired item gets
                    // the expiry message even when its description is blank.
                    tooltip.ToolTipTitle = "Empty";
                    tooltip.Show("Please Enter Description", txtIDescription);
                    txtIDescription.Focus();
                }

                else
                {
                    // Four stock checks follow. Each is chosen by whether the item uses an
                    // alternate unit (imactaltuom), whether a row is being edited (modrowIndex
                    // other than -1) and whether ntiqoh is the string "True". With any other
                    // ntiqoh value no quantity limit applies.
                    if (imactaltuom == false && modrowIndex == -1 && ntiqoh == "True")
                    {
                        // For a new line without alternate units, the limit is label66 when
                        // samemrp is "True" and label82 when it is "False". Any other samemrp
                        // value skips the limit. Example: quantity 12 against label66 showing 10
                        // fails; quantity 10 passes.
                        if ((samemrp == "True" && Convert.ToDouble(numericUpDown1.Value) > Convert.ToDouble(label66.Text.Trim())) || (samemrp == "False" && Convert.ToDouble(numericUpDown1.Value) > Convert.ToDouble(label82.Text.Trim())))
                        {
                            MessageBox.Show("Quantity should be less than or equal to Curr. QOH");
                            // Resetting to 1 and selecting the text lets the user retype at once.
                            // The return leaves the grid and totals as they were, and the finally
                            // block still runs.
                            numericUpDown1.Value = 1;
                            numericUpDown1.Focus();
                            numericUpDown1.Select(0, numericUpDown1.ToString().Length);
                            return;
                        }
                    }
                    if (imactaltuom == false && modrowIndex != -1 && ntiqoh == "True")
                    {
                        // When a row is being edited the labels shift: label49 is the limit for
                        // samemrp "True" and label66 for "False".
                        if ((samemrp == "True"
                            && Convert.ToDouble(numericUpDown1.Value) > Convert.ToDouble(label49.Text.Trim()))
                            || (samemrp == "False"
                            && Convert.ToDouble(numericUpDown1.Value) > Convert.ToDouble(label66.Text.Trim())))
                        {
                            MessageBox.Show("Quantity should be less than or equal to Curr. QOH");
                            numericUpDown1.Value = 1;
                            numericUpDown1.Focus();
                            numericUpDown1.Select(0, numericUpDown1.ToString().Length);
                            return;
                        }
                    }
                    if (imactaltuom == true && modrowIndex == -1 && ntiqoh == "True")
                    {
                        // With alternate units, the limit depends on the unit shown in cmbUOM. If
                        // it equals uom, the limit is mcuom or mrpcuom; if it equals alteruom, the
                        // limit is mcalteruom or mrpcalteruom; samemrp picks between each pair. A
                        // unit matching neither passes unchecked. Example: cmbUOM equal to
                        // alteruom, samemrp "False", quantity 5 and mrpcalteruom 4 fails.
                        if ((samemrp == "True" && cmbUOM.Text.Equals(uom) && Convert.ToDouble(numericUpDown1.Value) > mcuom)
                            || (samemrp == "False" && cmbUOM.Text.Equals(uom) && Convert.ToDouble(numericUpDown1.Value) > mrpcuom)
                            || (samemrp == "True" && cmbUOM.Text.Equals(alteruom) && Convert.ToDouble(numericUpDown1.Value) > mcalteruom)
                            || (samemrp == "False" && cmbUOM.Text.Equals(alteruom) && Convert.ToDouble(numericUpDown1.Value) > mrpcalteruom))
                        {
                            MessageBox.Show("Quantity should be less than or equal to Curr. QOH");
                            numericUpDown1.Value = 1;
                            numericUpDown1.Focus();
                            numericUpDown1.Select(0, numericUpDown1.ToString().Length);
                            return;
                        }
                    }
                    if (imactaltuom == true && modrowIndex != -1 && ntiqoh == "True")
                    {
                        // The editing variant compares against muom, mrpuom, malteruom and
                        // mrpalteruom instead, with the same unit and samemrp selection.
                        if ((samemrp == "True" && cmbUOM.Text.Equals(uom) && Convert.ToDouble(numericUpDown1.Value) > muom)
                            || (samemrp == "False" && cmbUOM.Text.Equals(uom) && Convert.ToDouble(numericUpDown1.Value) > mrpuom)
                            || (samemrp == "True" && cmbUOM.Text.Equals(alteruom) && Convert.ToDouble(numericUpDown1.Value) > malteruom)
                            || (samemrp == "False" && cmbUOM.Text.Equals(alteruom) && Convert.ToDouble(numericUpDown1.Value) > mrpalteruom))
                        {
                            MessageBox.Show("Quantity should be less than or equal to Curr. QOH");
                            numericUpDown1.Value = 1;
                            numericUpDown1.Focus();
                            numericUpDown1.Select(0, numericUpDown1.ToString().Length);
                            return;
                        }
                    }
                    // A blank tax-scheme box becomes "NT". tax is assigned before GetVAT is
                    // called, and it is the value the duplicate search compares with column 6.
                    if (String.IsNullOrEmpty(cmbTSCode.Text.Trim()))
                    {
                        tax = "NT";
                    }
                    else
                    {
                        tax = cmbTSCode.Text.Trim();
                    }
                    GetVAT();

                    // A grid row counts as the same line only when item code, description, tax
                    // code, rate (column 10), MRP and selected unit all match as displayed text.
                    // So the same code at another rate or unit becomes a separate line. When
                    // several rows match, rowIndex ends on the last one.
                    searchvalue = txtICode.Text.Trim();
                    rowIndex = -1;
                    foreach (DataGridViewRow row in dgvTI.Rows)
                    {
                        if ((row.Cells[0].FormattedValue.ToString().Equals(searchvalue))
                          && (row.Cells[1].FormattedValue.ToString().Equals(txtIDescription.Text.Trim()))
                          && (row.Cells[6].FormattedValue.ToString().Equals(tax))
                          && (row.Cells[10].FormattedValue.ToString().Equals(txtRate.Text.Trim()))
                          && (row.Cells[19].FormattedValue.ToString().Equals(txtMRP.Text.Trim()))
                          && (row.Cells[25].FormattedValue.ToString().Equals(cmbUOM.Text.Trim())))
                        {
                            rowIndex = row.Index;
                            code = dgvTI[0, rowIndex].Value.ToString();
                        }
                    }
                    // c will hold the index of the row appended on the unbound path.
                    int c = 0;
                    // modrowIndex other than -1 means a grid row was picked for editing. That row
                    // is overwritten in place, and the duplicate search result is not used on this
                    // path.
                    if (modrowIndex != -1 && modrowIndex.ToString() != "")
                    {
                        // quantity, rate1, total and discount1 are set before StaxStructure runs.
                        // A blank or non-numeric rate throws FormatException here, which stops the
                        // add before the grid is touched. Example: quantity 3 and rate 40 give
                        // total 120 with discount1 0.
                        quantity = Convert.ToDouble(numericUpDown1.Value);
                        rate1 = Convert.ToDouble(txtRate.Text.Trim());
                        total = rate1 * quantity;
                        discount1 = 0;
                        // subvalue, tax1, tax2, tax3, ctaxamt, nontax, caldiscount, cessamt,
                        // cessper, vat1, vat2, stax and taxon are read right after this call and
                        // are not assigned anywhere in this handler.
                        StaxStructure();

                        // Column indexes match the DataTable names on the bound path: 0 Item_Code,
                        // 1 Item_Description, 2 UOM, 3 Rate, 4 Quantity, 5 Amount, 6 Tax_Code, 7
                        // Item_Remark, 8 Cal_Vat, 9 Cal_Amt, 10 Pur_Cost, 11 Tax_Amt, 12
                        // NonTax_Amt, 13 DiscPer, 14 DiscAmt, 15 to 18 VT, VT_Value, ST, ST_Value,
                        // 19 MRP, 20 CessPer, 21 CessAmt, 22 BARCODE, 25 to 28 SUOM, MUOM, UC,
                        // UnitType. Columns 23 and 24 are not written. All four row writers in
                        // this handler must stay in step.
                        dgvTI[0, modrowIndex].Value = txtICode.Text.Trim();
                        dgvTI[1, modrowIndex].Value = txtIDescription.Text.Trim();
                        dgvTI[2, modrowIndex].Value = cmbUOM.Text.Trim();
                        if (stax == "Inclusive")
                        {
                            // With inclusive pricing, the shown rate is (ctaxamt + nontax) divided
                            // by quantity, rounded to a whole number with Math.Round's default
                            // to-even rule. Example: 105 over quantity 2 is 52.5, stored as 52. A
                            // quantity of 0 gives a non-finite double here rather than an
                            // exception.
                            dgvTI[3, modrowIndex].Value = Math.Round((ctaxamt + nontax) / Convert.ToDouble(numericUpDown1.Value));
                        }
                        else
                        {
                            // With exclusive pricing the rate text is stored as typed.
                            dgvTI[3, modrowIndex].Value = txtRate.Text.Trim();
                        }
                        dgvTI[4, modrowIndex].Value = numericUpDown1.Value;
                        // subvalue becomes the line's Amount. Column 5 is what the rebuild sums
                        // into tamt, so it drives the rounded transfer amount.
                        dgvTI[5, modrowIndex].Value = subvalue.ToString("0.00");
                        dgvTI[6, modrowIndex].Value = cmbTSCode.Text.Trim();
                        dgvTI[7, modrowIndex].Value = txtIRemark.Text.Trim();
                        // Two-decimal rounding uses the to-even rule on exact halves. Example:
                        // 0.125 becomes 0.12 and 0.375 becomes 0.38.
                        dgvTI[8, modrowIndex].Value = Math.Round(tax1, 2, MidpointRounding.ToEven);
                        if (stax == "Inclusive")
                        {
                            // Column 9 holds the taxable amount ctaxamt for inclusive pricing, and
                            // the plain quantity times rate total otherwise.
                            dgvTI[9, modrowIndex].Value = Math.Round(ctaxamt, 2, MidpointRounding.ToEven);
                        }
                        else
                        {
                            dgvTI[9, modrowIndex].Value = total.ToString("0.00");
                        }
                        dgvTI[10, modrowIndex].Value = txtRate.Text.Trim();
                        dgvTI[11, modrowIndex].Value = Math.Round(ctaxamt, 2, MidpointRounding.ToEven);
                        dgvTI[12, modrowIndex].Value = Math.Round(nontax, 2, MidpointRounding.ToEven);
                        dgvTI[13, modrowIndex].Value = discount1;
                        dgvTI[14, modrowIndex].Value = caldiscount.ToString("0.00");
                        // Only taxon equal to "On Tax" stores the split rates vat1 and vat2 with
                        // amounts tax2 and tax3. Any other value stores "NT" and the string "0.00"
                        // in those four columns.
                        if (taxon == "On Tax")
                        {
                            dgvTI[15, modrowIndex].Value = vat1;
                            dgvTI[16, modrowIndex].Value = Math.Round(tax2, 2, MidpointRounding.ToEven);
                            dgvTI[17, modrowIndex].Value = vat2;
                            dgvTI[18, modrowIndex].Value = Math.Round(tax3, 2, MidpointRounding.ToEven);
                        }
                        else
                        {
                            dgvTI[15, modrowIndex].Value = "NT";
                            dgvTI[16, modrowIndex].Value = "0.00";
                            dgvTI[17, modrowIndex].Value = "NT";
                            dgvTI[18, modrowIndex].Value = "0.00";
                        }
                        // MRP is stored as typed text. The duplicate search later compares it as
                        // text, so "50" and "50.00" do not match.
                        dgvTI[19, modrowIndex].Value = txtMRP.Text.Trim();
                        dgvTI[20, modrowIndex].Value = cessper;
                        dgvTI[21, modrowIndex].Value = Math.Round(cessamt, 2, MidpointRounding.ToEven);
                        dgvTI[22, modrowIndex].Value = ibarcode;
                        // Column 25 gets the selected unit as shown, column 26 the item's uom, and
                        // 27 conversionunit, matching SUOM, MUOM and UC on the bound path.
                        dgvTI[25, modrowIndex].Value = cmbUOM.Text;
                        dgvTI[26, modrowIndex].Value = uom;
                        dgvTI[27, modrowIndex].Value = conversionunit;
                        dgvTI[28, modrowIndex].Value = lblUNITTYPE.Text;

                        // The item inputs are cleared for the next entry. Setting modrowIndex back
                        // to -1 ends edit mode, so the next click adds a line instead of
                        // overwriting this one.
                        txtICode.Text = ""; txtIDescription.Text = ""; txtRate.Text = ""; txtMRP.Text = ""; cmbUOM.Text = "";
                        numericUpDown1.Value = 1; txtAmount.Text = "";
                        txtIRemark.Text = ""; cmbTSCode.Text = ""; ibarcode = "";
                        modrowIndex = -1;
                        txtICode.Focus(); tooltip.Hide(cmbTLocation);

                        // The totals are shared fields that the loop adds into, so they are zeroed
                        // first. Without this, each click would add the whole grid again on top of
                        // the previous totals.
                        subtotal = 0; totdiscount = 0; totnontaxamt = 0; tottaxamt = 0; tottax = 0; totcess = 0; tamt = 0; subtotal2 = 0;
                        ti = 0; tiq = 0;
                        for (int i = 0; i < dgvTI.Rows.Count; i++)
                        {
                            // The subtotal is rebuilt as shown rate times quantity for every row,
                            // not from the Amount column, so inclusive lines use their
                            // whole-number rate. Example: rows of 2 × 52 and 1 × 30 give 134.00.
                            subtotal = subtotal + (Convert.ToDouble(dgvTI.Rows[i].Cells[3].FormattedValue) * Convert.ToDouble(dgvTI.Rows[i].Cells[4].FormattedValue));
                            totdiscount = totdiscount + Convert.ToDouble(dgvTI.Rows[i].Cells[14].FormattedValue);
                            totnontaxamt = totnontaxamt + Convert.ToDouble(dgvTI.Rows[i].Cells[12].FormattedValue);
                            tottaxamt = tottaxamt + Convert.ToDouble(dgvTI.Rows[i].Cells[11].FormattedValue);
                            tottax = tottax + Convert.ToDouble(dgvTI.Rows[i].Cells[8].FormattedValue);
                            totcess = totcess + Convert.ToDouble(dgvTI.Rows[i].Cells[21].FormattedValue);
                            // tamt sums the Amount column and feeds the round-off; ti counts rows
                            // and tiq adds quantities. A row whose cell 5 or cell 4 Value is null
                            // throws here.
                            tamt = tamt + Convert.ToDouble(dgvTI.Rows[i].Cells[5].Value.ToString());
                            ti = ti + 1;
                            tiq = tiq + Convert.ToDouble(dgvTI.Rows[i].Cells[4].Value.ToString());
                        }
                        txtSUBTOTAL.Text = subtotal.ToString("0.00"); txtDiscount.Text = totdiscount.ToString("0.00"); txtNONTAX.Text = totnontaxamt.ToString("0.00");
                        txtTAXAMT.Text = tottaxamt.ToString("0.00"); txtGST.Text = tottax.ToString("0.00"); txtCESS.Text = totcess.ToString("0.00");

                        // Round-off works on paise. tamt is formatted to two decimals and split at
                        // '.', so values is the paise part from 0 to 99.
                        string[] roundVal3 = tamt.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Split('.');
                        values = Convert.ToDouble(roundVal3[1]);
                        // An amount with no paise is taken as its integer part with no adjustment.
                        // Example: 250.00 gives subtotal2 250 and getroundValue 0.
                        if (values == 0)
                        {
                            subtotal2 = Convert.ToDouble(roundVal3[0]);
                            getroundValue = 0;
                        }
                        else
                        {
                            // "Low" only rounds down: paise below roundvalue are dropped and
                            // recorded as a negative adjustment, and otherwise the amount stays.
                            // Example with roundvalue 50: 123.45 becomes 123.00 with -0.45, while
                            // 123.60 stays with 0.
                            if (valuetype == "Low")
                            {
                                if (values < roundvalue)
                                {
                                    subtotal2 = Math.Floor(tamt);
                                    getroundValue = -(values / 100);
                                }
                                else
                                {
                                    subtotal2 = (tamt);
                                    getroundValue = 0;
                                }
                            }
                            else if (valuetype == "Both")
                            {
                                // "Both" rounds down below roundvalue and up from it. Example with
                                // roundvalue 50: 123.45 becomes 123 with -0.45, and 123.60 becomes
                                // 124 with (100 - 60) / 100 = 0.4.
                                if (values < roundvalue)
                                {
                                    subtotal2 = Math.Floor(tamt);
                                    getroundValue = -(values / 100);
                                }
                                else
                                {
                                    subtotal2 = Math.Ceiling(tamt);
                                    getroundValue = (100 - values) / 100;
                                }
                            }
                            else if (valuetype == "High")
                            {
                                // "High" only rounds up, once the paise reach roundvalue; below
                                // that the amount stays. Any other valuetype applies no round-off
                                // at all.
                                if (values >= roundvalue)
                                {
                                    subtotal2 = Math.Ceiling(tamt);
                                    getroundValue = (100 - values) / 100;
                                }
                                else
                                {
                                    subtotal2 = (tamt);
                                    getroundValue = 0;

                                }
                            }
                            else
                            {
                                subtotal2 = (tamt);
                                getroundValue = 0;
                            }
                        }
                        // txtTranAmt always shows two decimals. txtRNDVALUE uses default
                        // formatting, so it shows values like -0.45, 0.4 or 0.
                        txtTranAmt.Text = subtotal2.ToString("0.00");
                        txtRNDVALUE.Text = getroundValue.ToString();
                        txtTOTITEM.Text = ti.ToString();
                        txtTIQTY.Text = tiq.ToString();
                        // TAXDETAIL is called only after the footer totals have been written.
                        TAXDETAIL();

                        // The last grid row is selected and made current. When there are at least
                        // two rows, the view scrolls down one row from its current first displayed
                        // row.
                        dgvTI.ClearSelection();
                        if (dgvTI.Rows.Count > 0)
                        {
                            int i = dgvTI.Rows.Count - 1;
                            dgvTI.Rows[i].Selected = true;
                            dgvTI.CurrentCell = dgvTI.Rows[i].Cells[0];
                            if (dgvTI.Rows.Count > 1)
                            {
                                dgvTI.FirstDisplayedScrollingRowIndex = dgvTI.FirstDisplayedScrollingRowIndex + 1;
                            }
                        }

                    }
                    else if (rowIndex == -1)
                    {
                        // With no edit in progress and no matching line, the reference number is
                        // looked up for this source location, session and firm. The result decides
                        // how the new line is stored.
                        con.Open();
                        bool hasrow = false;
                        // The values go in as parameters; only whether any row comes back is used.
                        string no = "select Reference_No from APOS_Transfer_Issue where Reference_No=@Reference_No and Location=@Location and Session=@Session and Firm=@Firm";
                        cmd = new System.Data.SqlClient.SqlCommand(no, con);
                        cmd.Parameters.AddWithValue("@Reference_No", txtRefNo.Text.Trim());
                        cmd.Parameters.AddWithValue("@Location", cmbLocation.Text.Trim());
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        System.Data.SqlClient.SqlDataReader dr = null;
                        dr = cmd.ExecuteReader();
                        // hasrow only records whether the reader returned rows. Then con is closed
                        // before the grid is changed, and the finally block closes it again.
                        if (dr != null && dr.HasRows) { hasrow = true; }
                        else { hasrow = false; }
                        con.Close();

                        // The reference already has saved rows, so the line is added to the grid's
                        // bound DataTable by column name. Adding through dgvTI.Rows is not allowed
                        // on a data-bound grid.
                        if (hasrow == true)
                        {
                            quantity = Convert.ToDouble(numericUpDown1.Value);
                            rate1 = Convert.ToDouble(txtRate.Text.Trim());
                            total = quantity * rate1; discount1 = 0;
                            StaxStructure();

                            // If the grid is not bound to a DataTable, the as-cast gives null and
                            // NewRow throws NullReferenceException, which the general catch
                            // reports.
                            DataTable dataTable = dgvTI.DataSource as DataTable;
                            DataRow row = dataTable.NewRow();
                            row["Item_Code"] = txtICode.Text.Trim();
                            row["Item_Description"] = txtIDescription.Text.Trim();
                            row["UOM"] = cmbUOM.Text.Trim();
                            if (stax == "Inclusive")
                            {
                                // Same inclusive rate rule as the edit path: the total is divided
                                // by quantity and rounded to a whole number.
                                row["Rate"] = Math.Round((ctaxamt + nontax) / Convert.ToDouble(numericUpDown1.Value));
                            }
                            else
                            {
                                row["Rate"] = txtRate.Text.Trim();
                            }
                            row["Quantity"] = numericUpDown1.Value;
                            row["Amount"] = subvalue.ToString("0.00");
                            row["Tax_Code"] = cmbTSCode.Text.Trim();
                            row["Item_Remark"] = txtIRemark.Text.Trim();
                            // Values go into the DataTable row as the same mix of rounded doubles
                            // and formatted strings the grid path writes into cells.
                            row["Cal_Vat"] = Math.Round(tax1, 2, MidpointRounding.ToEven);
                            if (stax == "Inclusive")
                            {
                                row["Cal_Amt"] = Math.Round(ctaxamt, 2, MidpointRounding.ToEven);
                            }
                            else
                            {
                                row["Cal_Amt"] = total.ToString("0.00");
                            }
                            row["Pur_Cost"] = txtRate.Text.Trim();
                            row["Tax_Amt"] = Math.Round(ctaxamt, 2, MidpointRounding.ToEven);
                            row["NonTax_Amt"] = Math.Round(nontax, 2, MidpointRounding.ToEven);
                            row["DiscPer"] = discount1;
                            row["DiscAmt"] = caldiscount.ToString("0.00");
                            // Same "On Tax" split as the edit path; any other taxon stores "NT"
                            // and "0.00".
                            if (taxon == "On Tax")
                            {
                                row["VT"] = vat1;
                                row["VT_Value"] = Math.Round(tax2, 2, MidpointRounding.ToEven);
                                row["ST"] = vat2;
                                row["ST_Value"] = Math.Round(tax3, 2, MidpointRounding.ToEven);
                            }
                            else
                            {
                                row["VT"] = "NT";
                                row["VT_Value"] = "0.00";
                                row["ST"] = "NT";
                                row["ST_Value"] = "0.00";
                            }
                            row["MRP"] = txtMRP.Text.Trim();
                            row["CessPer"] = cessper;
                            row["CessAmt"] = Math.Round(cessamt, 2, MidpointRounding.ToEven);
                            row["BARCODE"] = ibarcode;
                            row["SUOM"] = cmbUOM.Text;
                            row["MUOM"] = uom;
                            row["UC"] = conversionunit;
                            row["UnitType"] = lblUNITTYPE.Text;

                            // Adding the row to the DataTable makes the bound grid show it, so the
                            // rebuild loop below includes the new line.
                            dataTable.Rows.Add(row);

                            // modrowIndex is already -1 on this path, so it is not reset here.
                            txtICode.Text = ""; txtIDescription.Text = ""; txtRate.Text = ""; txtMRP.Text = ""; cmbUOM.Text = ""; ibarcode = "";
                            numericUpDown1.Value = 1; txtAmount.Text = "";
                            txtIRemark.Text = ""; cmbTSCode.Text = "";
                            txtICode.Focus(); tooltip.Hide(cmbTLocation);

                            // Totals are zeroed and rebuilt from every grid row, now including the
                            // appended line.
                            subtotal = 0; totdiscount = 0; totnontaxamt = 0; tottaxamt = 0; tottax = 0; totcess = 0; tamt = 0; subtotal2 = 0;
                            ti = 0; tiq = 0;
                            for (int i = 0; i < dgvTI.Rows.Count; i++)
                            {
                                subtotal = subtotal + (Convert.ToDouble(dgvTI.Rows[i].Cells[3].FormattedValue) * Convert.ToDouble(dgvTI.Rows[i].Cells[4].FormattedValue));
                                totdiscount = totdiscount + Convert.ToDouble(dgvTI.Rows[i].Cells[14].FormattedValue);
                                totnontaxamt = totnontaxamt + Convert.ToDouble(dgvTI.Rows[i].Cells[12].FormattedValue);
                                tottaxamt = tottaxamt + Convert.ToDouble(dgvTI.Rows[i].Cells[11].FormattedValue);
                                tottax = tottax + Convert.ToDouble(dgvTI.Rows[i].Cells[8].FormattedValue);
                                totcess = totcess + Convert.ToDouble(dgvTI.Rows[i].Cells[21].FormattedValue);
                                tamt = tamt + Convert.ToDouble(dgvTI.Rows[i].Cells[5].Value.ToString());
                                ti = ti + 1;
                                tiq = tiq + Convert.ToDouble(dgvTI.Rows[i].Cells[4].Value.ToString());
                            }
                            txtSUBTOTAL.Text = subtotal.ToString("0.00"); txtDiscount.Text = totdiscount.ToString("0.00"); txtNONTAX.Text = totnontaxamt.ToString("0.00");
                            txtTAXAMT.Text = tottaxamt.ToString("0.00"); txtGST.Text = tottax.ToString("0.00"); txtCESS.Text = totcess.ToString("0.00");

                            // Same paise round-off as above. Example with valuetype "High" and
                            // roundvalue 50: 99.75 becomes 100.00 with 0.25, while 99.20 stays
                            // with 0.
                            string[] roundVal4 = tamt.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Split('.');
                            values = Convert.ToDouble(roundVal4[1]);
                            if (values == 0)
                            {
                                subtotal2 = Convert.ToDouble(roundVal4[0]);
                                getroundValue = 0;
                            }
                            else
                            {
                                if (valuetype == "Low")
                                {
                                    if (values < roundvalue)
                                    {
                                        subtotal2 = Math.Floor(tamt);
                                        getroundValue = -(values / 100);
                                    }
                                    else
                                    {
                                        subtotal2 = (tamt);
                                        getroundValue = 0;
                                    }
                                }
                                else if (valuetype == "Both")
                                {
                                    if (values < roundvalue)
                                    {
                                        subtotal2 = Math.Floor(tamt);
                                        getroundValue = -(values / 100);
                                    }
                                    else
                                    {
                                        subtotal2 = Math.Ceiling(tamt);
                                        getroundValue = (100 - values) / 100;
                                    }
                                }
                                else if (valuetype == "High")
                                {
                                    if (values >= roundvalue)
                                    {
                                        subtotal2 = Math.Ceiling(tamt);
                                        getroundValue = (100 - values) / 100;
                                    }
                                    else
                                    {
                                        subtotal2 = (tamt);
                                        getroundValue = 0;

                                    }
                                }
                                else
                                {
                                    subtotal2 = (tamt);
                                    getroundValue = 0;
                                }
                            }
                            txtTranAmt.Text = subtotal2.ToString("0.00");
                            txtRNDVALUE.Text = getroundValue.ToString();
                            txtTOTITEM.Text = ti.ToString();
                            txtTIQTY.Text = tiq.ToString();
                            // TAXDETAIL runs after the totals, as on the edit path.
                            TAXDETAIL();

                            // The newly added line is the last row, so selecting it highlights
                            // what was just entered.
                            dgvTI.ClearSelection();
                            if (dgvTI.Rows.Count > 0)
                            {
                                int i = dgvTI.Rows.Count - 1;
                                dgvTI.Rows[i].Selected = true;
                                dgvTI.CurrentCell = dgvTI.Rows[i].Cells[0];
                                if (dgvTI.Rows.Count > 1)
                                {
                                    dgvTI.FirstDisplayedScrollingRowIndex = dgvTI.FirstDisplayedScrollingRowIndex + 1;
                                }
                            }
                        }

                        // The reference is not yet saved, so the grid is filled directly by
                        // appending an empty row and writing its cells by index. dgvTI.Rows.Add
                        // throws InvalidOperationException on a data-bound grid, which the general
                        // catch reports.
                        if (hasrow == false)
                        {
                            quantity = Convert.ToDouble(numericUpDown1.Value);
                            rate1 = Convert.ToDouble(txtRate.Text.Trim());
                            total = quantity * rate1; discount1 = 0;
                            StaxStructure();

                            dgvTI.Rows.Add();
                            // The appended row is the last one, so its index is Count - 1.
                            c = dgvTI.Rows.Count - 1;
                            dgvTI[0, c].Value = txtICode.Text.Trim();
                            dgvTI[1, c].Value = txtIDescription.Text.Trim();
                            dgvTI[2, c].Value = cmbUOM.Text.Trim();
                            if (stax == "Inclusive")
                            {
                                // Same inclusive rate rule as the other paths.
                                dgvTI[3, c].Value = Math.Round((ctaxamt + nontax) / Convert.ToDouble(numericUpDown1.Value));
                            }
                            else
                            {
                                dgvTI[3, c].Value = txtRate.Text.Trim();
                            }
                            dgvTI[4, c].Value = numericUpDown1.Value;
                            dgvTI[5, c].Value = subvalue.ToString("0.00");
                            dgvTI[6, c].Value = cmbTSCode.Text.Trim();
                            dgvTI[7, c].Value = txtIRemark.Text.Trim();
                            dgvTI[8, c].Value = Math.Round(tax1, 2, MidpointRounding.ToEven);
                            if (stax == "Inclusive")
                            {
                                dgvTI[9, c].Value = Math.Round(ctaxamt, 2, MidpointRounding.ToEven);
                            }
                            else
                            {
                                dgvTI[9, c].Value = total.ToString("0.00");
                            }
                            dgvTI[10, c].Value = txtRate.Text.Trim();
                            dgvTI[11, c].Value = Math.Round(ctaxamt, 2, MidpointRounding.ToEven);
                            dgvTI[12, c].Value = Math.Round(nontax, 2, MidpointRounding.ToEven);
                            dgvTI[13, c].Value = discount1;
                            dgvTI[14, c].Value = caldiscount.ToString("0.00");
                            // Same "On Tax" split; any other taxon stores "NT" and "0.00".
                            if (taxon == "On Tax")
                            {
                                dgvTI[15, c].Value = vat1;
                                dgvTI[16, c].Value = Math.Round(tax2, 2, MidpointRounding.ToEven);
                                dgvTI[17, c].Value = vat2;
                                dgvTI[18, c].Value = Math.Round(tax3, 2, MidpointRounding.ToEven);
                            }
                            else
                            {
                                dgvTI[15, c].Value = "NT";
                                dgvTI[16, c].Value = "0.00";
                                dgvTI[17, c].Value = "NT";
                                dgvTI[18, c].Value = "0.00";
                            }
                            dgvTI[19, c].Value = txtMRP.Text.Trim();
                            dgvTI[20, c].Value = cessper;
                            dgvTI[21, c].Value = Math.Round(cessamt, 2, MidpointRounding.ToEven);
                            dgvTI[22, c].Value = ibarcode;
                            dgvTI[25, c].Value = cmbUOM.Text;
                            dgvTI[26, c].Value = uom;
                            dgvTI[27, c].Value = conversionunit;
                            dgvTI[28, c].Value = lblUNITTYPE.Text;

                            // The inputs are cleared and ibarcode is reset so the next scan does
                            // not carry this barcode into another line.
                            txtICode.Text = ""; txtIDescription.Text = ""; txtRate.Text = ""; txtMRP.Text = ""; cmbUOM.Text = ""; ibarcode = "";
                            numericUpDown1.Value = 1; txtAmount.Text = "";
                            txtIRemark.Text = ""; cmbTSCode.Text = "";
                            txtICode.Focus(); tooltip.Hide(cmbTLocation);

                            // Totals are zeroed and rebuilt over every row, including the one just
                            // appended.
                            subtotal = 0; totdiscount = 0; totnontaxamt = 0; tottaxamt = 0; tottax = 0; totcess = 0; tamt = 0; subtotal2 = 0;
                            ti = 0; tiq = 0;
                            for (int i = 0; i < dgvTI.Rows.Count; i++)
                            {
                                subtotal = subtotal + (Convert.ToDouble(dgvTI.Rows[i].Cells[3].FormattedValue) * Convert.ToDouble(dgvTI.Rows[i].Cells[4].FormattedValue));
                                totdiscount = totdiscount + Convert.ToDouble(dgvTI.Rows[i].Cells[14].FormattedValue);
                                totnontaxamt = totnontaxamt + Convert.ToDouble(dgvTI.Rows[i].Cells[12].FormattedValue);
                                tottaxamt = tottaxamt + Convert.ToDouble(dgvTI.Rows[i].Cells[11].FormattedValue);
                                tottax = tottax + Convert.ToDouble(dgvTI.Rows[i].Cells[8].FormattedValue);
                                totcess = totcess + Convert.ToDouble(dgvTI.Rows[i].Cells[21].FormattedValue);
                                tamt = tamt + Convert.ToDouble(dgvTI.Rows[i].Cells[5].Value.ToString());
                                ti = ti + 1;
                                tiq = tiq + Convert.ToDouble(dgvTI.Rows[i].Cells[4].Value.ToString());
                            }
                            txtSUBTOTAL.Text = subtotal.ToString("0.00"); txtDiscount.Text = totdiscount.ToString("0.00"); txtNONTAX.Text = totnontaxamt.ToString("0.00");
                            txtTAXAMT.Text = tottaxamt.ToString("0.00"); txtGST.Text = tottax.ToString("0.00"); txtCESS.Text = totcess.ToString("0.00");

                            // Same paise round-off. Example with valuetype "Low" and roundvalue
                            // 50: 80.30 becomes 80.00 with -0.3.
                            string[] roundVal5 = tamt.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Split('.');
                            values = Convert.ToDouble(roundVal5[1]);
                            if (values == 0)
                            {
                                subtotal2 = Convert.ToDouble(roundVal5[0]);
                                getroundValue = 0;
                            }
                            else
                            {
                                if (valuetype == "Low")
                                {
                                    if (values < roundvalue)
                                    {
                                        subtotal2 = Math.Floor(tamt);
                                        getroundValue = -(values / 100);
                                    }
                                    else
                                    {
                                        subtotal2 = (tamt);
                                        getroundValue = 0;
                                    }
                                }
                                else if (valuetype == "Both")
                                {
                                    if (values < roundvalue)
                                    {
                                        subtotal2 = Math.Floor(tamt);
                                        getroundValue = -(values / 100);
                                    }
                                    else
                                    {
                                        subtotal2 = Math.Ceiling(tamt);
                                        getroundValue = (100 - values) / 100;
                                    }
                                }
                                else if (valuetype == "High")
                                {
                                    if (values >= roundvalue)
                                    {
                                        subtotal2 = Math.Ceiling(tamt);
                                        getroundValue = (100 - values) / 100;
                                    }
                                    else
                                    {
                                        subtotal2 = (tamt);
                                        getroundValue = 0;

                                    }
                                }
                                else
                                {
                                    subtotal2 = (tamt);
                                    getroundValue = 0;
                                }
                            }
                            txtTranAmt.Text = subtotal2.ToString("0.00");
                            txtRNDVALUE.Text = getroundValue.ToString();
                            txtTOTITEM.Text = ti.ToString();
                            txtTIQTY.Text = tiq.ToString();
                            // TAXDETAIL runs once the rebuilt totals are written.
                            TAXDETAIL();

                            dgvTI.ClearSelection();
                            if (dgvTI.Rows.Count > 0)
                            {
                                int i = dgvTI.Rows.Count - 1;
                                dgvTI.Rows[i].Selected = true;
                                dgvTI.CurrentCell = dgvTI.Rows[i].Cells[0];
                                if (dgvTI.Rows.Count > 1)
                                {
                                    dgvTI.FirstDisplayedScrollingRowIndex = dgvTI.FirstDisplayedScrollingRowIndex + 1;
                                }
                            }

                        }
                    }
                    else
                    {
                        // A matching line already exists. OK overwrites that row with the current
                        // inputs; Cancel, including closing the box, drops the inputs.
                        DialogResult dialog = System.Windows.Forms.MessageBox.Show("Item Code Alreay Exist. Do You want to Update?", "Update", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);
                        if (dialog == System.Windows.Forms.DialogResult.OK)
                        {
                            // Same preparation as the other paths: quantity, rate1, total and
                            // discount1 are set before StaxStructure runs.
                            quantity = Convert.ToDouble(numericUpDown1.Value);
                            rate1 = Convert.ToDouble(txtRate.Text.Trim());
                            total = quantity * rate1; discount1 = 0;
                            StaxStructure();

                            // The matched row is replaced, not merged, so its quantity becomes the
                            // new entry's. Example: an existing 3 and a new entry of 2 leave the
                            // row showing 2.
                            dgvTI[0, rowIndex].Value = txtICode.Text.Trim();
                            dgvTI[1, rowIndex].Value = txtIDescription.Text.Trim();
                            dgvTI[2, rowIndex].Value = cmbUOM.Text.Trim();
                            if (stax == "Inclusive")
                            {
                                // Same inclusive rate rule as the other paths.
                                dgvTI[3, rowIndex].Value = Math.Round((ctaxamt + nontax) / Convert.ToDouble(numericUpDown1.Value));
                            }
                            else
                            {
                                dgvTI[3, rowIndex].Value = txtRate.Text.Trim();
                            }
                            dgvTI[4, rowIndex].Value = numericUpDown1.Value;
                            dgvTI[5, rowIndex].Value = subvalue.ToString("0.00");
                            dgvTI[6, rowIndex].Value = cmbTSCode.Text.Trim();
                            dgvTI[7, rowIndex].Value = txtIRemark.Text.Trim();
                            dgvTI[8, rowIndex].Value = Math.Round(tax1, 2, MidpointRounding.ToEven);
                            if (stax == "Inclusive")
                            {
                                dgvTI[9, rowIndex].Value = Math.Round(ctaxamt, 2, MidpointRounding.ToEven);
                            }
                            else
                            {
                                dgvTI[9, rowIndex].Value = total.ToString("0.00");
                            }
                            dgvTI[10, rowIndex].Value = txtRate.Text.Trim();
                            dgvTI[11, rowIndex].Value = Math.Round(ctaxamt, 2, MidpointRounding.ToEven);
                            dgvTI[12, rowIndex].Value = Math.Round(nontax, 2, MidpointRounding.ToEven);
                            dgvTI[13, rowIndex].Value = discount1;
                            dgvTI[14, rowIndex].Value = caldiscount.ToString("0.00");
                            // Same "On Tax" split; any other taxon stores "NT" and "0.00".
                            if (taxon == "On Tax")
                            {
                                dgvTI[15, rowIndex].Value = vat1;
                                dgvTI[16, rowIndex].Value = Math.Round(tax2, 2, MidpointRounding.ToEven);
                                dgvTI[17, rowIndex].Value = vat2;
                                dgvTI[18, rowIndex].Value = Math.Round(tax3, 2, MidpointRounding.ToEven);
                            }
                            else
                            {
                                dgvTI[15, rowIndex].Value = "NT";
                                dgvTI[16, rowIndex].Value = "0.00";
                                dgvTI[17, rowIndex].Value = "NT";
                                dgvTI[18, rowIndex].Value = "0.00";
                            }
                            dgvTI[19, rowIndex].Value = txtMRP.Text.Trim();
                            dgvTI[20, rowIndex].Value = cessper;
                            dgvTI[21, rowIndex].Value = Math.Round(cessamt, 2, MidpointRounding.ToEven);
                            dgvTI[22, rowIndex].Value = ibarcode;
                            dgvTI[25, rowIndex].Value = cmbUOM.Text;
                            dgvTI[26, rowIndex].Value = uom;
                            dgvTI[27, rowIndex].Value = conversionunit;
                            dgvTI[28, rowIndex].Value = lblUNITTYPE.Text;

                            txtTranAmt.Text = tamt.ToString("0.00");

                            // The inputs are cleared; modrowIndex is already -1 on this path.
                            txtICode.Text = ""; txtIDescription.Text = ""; txtRate.Text = ""; txtMRP.Text = ""; cmbUOM.Text = ""; ibarcode = "";
                            numericUpDown1.Value = 1; txtAmount.Text = "";
                            txtIRemark.Text = ""; cmbTSCode.Text = "";
                            txtICode.Focus(); tooltip.Hide(cmbTLocation);

                            // Totals are zeroed and rebuilt over all rows, so the overwritten
                            // line's new values replace its old ones in every footer figure.
                            subtotal = 0; totdiscount = 0; totnontaxamt = 0; tottaxamt = 0; tottax = 0; totcess = 0; tamt = 0; subtotal2 = 0;
                            ti = 0; tiq = 0;
                            for (int i = 0; i < dgvTI.Rows.Count; i++)
                            {
                                subtotal = subtotal + (Convert.ToDouble(dgvTI.Rows[i].Cells[3].FormattedValue) * Convert.ToDouble(dgvTI.Rows[i].Cells[4].FormattedValue));
                                totdiscount = totdiscount + Convert.ToDouble(dgvTI.Rows[i].Cells[14].FormattedValue);
                                totnontaxamt = totnontaxamt + Convert.ToDouble(dgvTI.Rows[i].Cells[12].FormattedValue);
                                tottaxamt = tottaxamt + Convert.ToDouble(dgvTI.Rows[i].Cells[11].FormattedValue);
                                tottax = tottax + Convert.ToDouble(dgvTI.Rows[i].Cells[8].FormattedValue);
                                totcess = totcess + Convert.ToDouble(dgvTI.Rows[i].Cells[21].FormattedValue);
                                tamt = tamt + Convert.ToDouble(dgvTI.Rows[i].Cells[5].Value.ToString());
                                ti = ti + 1;
                                tiq = tiq + Convert.ToDouble(dgvTI.Rows[i].Cells[4].Value.ToString());
                            }
                            txtSUBTOTAL.Text = subtotal.ToString("0.00"); txtDiscount.Text = totdiscount.ToString("0.00"); txtNONTAX.Text = totnontaxamt.ToString("0.00");
                            txtTAXAMT.Text = tottaxamt.ToString("0.00"); txtGST.Text = tottax.ToString("0.00"); txtCESS.Text = totcess.ToString("0.00");

                            // Same paise round-off. Example with valuetype "Both" and roundvalue
                            // 50: 45.50 becomes 46.00 with 0.5.
                            string[] roundVal6 = tamt.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Split('.');
                            values = Convert.ToDouble(roundVal6[1]);
                            if (values == 0)
                            {
                                subtotal2 = Convert.ToDouble(roundVal6[0]);
                                getroundValue = 0;
                            }
                            else
                            {
                                if (valuetype == "Low")
                                {
                                    if (values < roundvalue)
                                    {
                                        subtotal2 = Math.Floor(tamt);
                                        getroundValue = -(values / 100);
                                    }
                                    else
                                    {
                                        subtotal2 = (tamt);
                                        getroundValue = 0;
                                    }
                                }
                                else if (valuetype == "Both")
                                {
                                    if (values < roundvalue)
                                    {
                                        subtotal2 = Math.Floor(tamt);
                                        getroundValue = -(values / 100);
                                    }
                                    else
                                    {
                                        subtotal2 = Math.Ceiling(tamt);
                                        getroundValue = (100 - values) / 100;
                                    }
                                }
                                else if (valuetype == "High")
                                {
                                    if (values >= roundvalue)
                                    {
                                        subtotal2 = Math.Ceiling(tamt);
                                        getroundValue = (100 - values) / 100;
                                    }
                                    else
                                    {
                                        subtotal2 = (tamt);
                                        getroundValue = 0;

                                    }
                                }
                                else
                                {
                                    subtotal2 = (tamt);
                                    getroundValue = 0;
                                }
                            }
                            txtTranAmt.Text = subtotal2.ToString("0.00");
                            txtRNDVALUE.Text = getroundValue.ToString();
                            txtTOTITEM.Text = ti.ToString();
                            txtTIQTY.Text = tiq.ToString();
                            // TAXDETAIL is called after the totals, as on the other paths.
                            TAXDETAIL();

                            // The last grid row is selected even though the overwritten line may
                            // be elsewhere in the grid.
                            dgvTI.ClearSelection();
                            if (dgvTI.Rows.Count > 0)
                            {
                                int i = dgvTI.Rows.Count - 1;
                                dgvTI.Rows[i].Selected = true;
                                dgvTI.CurrentCell = dgvTI.Rows[i].Cells[0];
                                if (dgvTI.Rows.Count > 1)
                                {
                                    dgvTI.FirstDisplayedScrollingRowIndex = dgvTI.FirstDisplayedScrollingRowIndex + 1;
                                }
                            }

                        }
                        // Cancel clears only the item inputs. The grid, the footer totals and the
                        // tooltip stay as they were.
                        if (dialog == System.Windows.Forms.DialogResult.Cancel)
                        {
                            txtICode.Text = ""; txtIDescription.Text = ""; txtRate.Text = ""; txtMRP.Text = ""; cmbUOM.Text = ""; ibarcode = "";
                            numericUpDown1.Value = 1; txtAmount.Text = ""; ibarcode = "";
                            txtIRemark.Text = ""; cmbTSCode.Text = "";
                            txtICode.Focus();
                        }
                    }
                }
	           
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                // SQL errors get their own title, separate from all other exceptions. The message
                // shows the full exception text, stack trace included.
                MessageBox.Show(ex.ToString(), "Error 2113", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                // Every other exception shows up here, including parse failures and the row-adding
                // errors noted above.
                MessageBox.Show(ex.ToString(), "Error 2117", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // con is closed on every exit. Closing an already closed SqlConnection has no
                // effect, so closing again after the lookup does no harm.
                con.Close();
            }
           
        }
        
    }
}
