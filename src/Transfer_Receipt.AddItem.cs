/*
 * Handles the add button of a transfer receipt form. It checks the entry fields, writes one item
 * line into the dgvTR grid, and then recomputes the receipt totals shown in the summary text
 * boxes. The row it writes is chosen by one of three cases: the row picked for editing
 * (modrowIndex), a new line when no row has the same code, description, tax code, rate, MRP and
 * unit, or an overwrite of the matching row after the user confirms. New lines go either into the
 * DataTable bound to the grid or straight into the grid's rows, depending on whether
 * APOS_Transfer_Receipt already holds the reference number for this location, session and firm.
 * After each write the entry fields are cleared, every total is summed again over all rows, and
 * the transfer amount may be rounded to a whole amount according to valuetype and roundvalue.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Net.NetworkInformation;
using System.Data;
using System.Linq;
namespace POS
{
public partial class Transfer_Receipt : Form
{
    /// <summary>
    /// Runs the checks in a fixed order and stops at the first failure, so a rejected click shows
    /// one tooltip or message and writes nothing to the grid. Any exception thrown in the body is
    /// caught and shown in a message box. This includes a FormatException from a blank or
    /// non-numeric rate in txtRate, which no check covers. Whatever path is taken, the database
    /// connection is closed in finally.
    /// </summary>
    private void btnAdd_Click(object sender, System.EventArgs e)
    {
        try
        {
            // Fields are tested on their trimmed text, so a value of only spaces counts as empty.
            // The tooltip is attached to the control at fault, and focus moves there so the user
            // can type straight away.
            if (string.IsNullOrEmpty(cmbLocation.Text.Trim()))
            {
                tooltip.ToolTipTitle = "Empty";
                tooltip.Show("Please Select Location", cmbLocation);
                cmbLocation.Focus();
            }
            else if (string.IsNullOrEmpty(cmbTLocation.Text.Trim()))
            {
                // The second location gets the same empty check, with its own tooltip anchored on
                // cmbTLocation. Later write paths hide this tooltip once a line is accepted.
                tooltip.ToolTipTitle = "Empty";
                tooltip.Show("Please Select Location", cmbTLocation);
                cmbTLocation.Focus();
            }
            else if (string.IsNullOrEmpty(txtRefNo.Text.Trim()))
            {
                tooltip.ToolTipTitle = "Empty";
                tooltip.Show("Reference No. Should not Empty", txtRefNo);
                txtRefNo.Focus();
            }
            else if (string.IsNullOrEmpty(txtICode.Text.Trim()))
            {
                // The item code must be present because it is the first key in the duplicate
                // search below and the first cell of every row written.
                tooltip.ToolTipTitle = "Empty";
                tooltip.Show("Please Enter Item Code", txtICode);
                txtICode.Focus();
            }
            else if (cmbLocation.Text.Trim().Equals(cmbTLocation.Text.Trim()))
            {
                // The comparison is ordinal and case-sensitive on trimmed text, so "Main" and
                // "main" pass as different locations. Both location checks above have already run,
                // so two empty values never reach this point.
                MessageBox.Show("BOTH LOCATION SHOULD NOT BE SAME");
                cmbLocation.Focus();
            }
            else
            {
                // tax is used only in the duplicate search below, where it is compared with column
                // 6. It becomes "NT" when no tax code is chosen and otherwise the trimmed combo
                // text.
                if (string.IsNullOrEmpty(cmbTSCode.Text.Trim()))
                {
                    tax = "NT";
                }
                else
                {
                    tax = cmbTSCode.Text.Trim();
                }
                // The description is checked only after tax is assigned, so a click rejected here
                // has still updated the shared tax field.
                if (string.IsNullOrEmpty(txtIDescription.Text.Trim()))
                {
                    tooltip.ToolTipTitle = "Empty";
                    tooltip.Show("Please Enter Description", txtIDescription);
                    txtIDescription.Focus();
                }
                else
                {
                    // GetVAT runs once per accepted click, before the duplicate search and before
                    // any branch computes or writes a row.
                    GetVAT();
                    // searchvalue and rowIndex are reset on every click. rowIndex stays -1 unless
                    // some row matches on all six cells below, and that value decides between the
                    // add branch and the confirm-overwrite branch.
                    searchvalue = txtICode.Text.Trim();
                    rowIndex = -1;
                    int i = 0;
                    // A row matches only when code (0), description (1), tax code (6), rate as
                    // typed (10), MRP (19) and unit (27) all equal the entry values, compared as
                    // formatted strings. Column 10 always holds the typed rate, while column 3 may
                    // hold a computed inclusive rate, so matching on 10 compares like with like.
                    // If several rows match, the loop keeps the last one.
                    foreach (DataGridViewRow row in dgvTR.Rows)
                    {
                        if ((row.Cells[0].FormattedValue.ToString().Equals(searchvalue))
                            && (row.Cells[1].FormattedValue.ToString().Equals(txtIDescription.Text.Trim()))
                            && (row.Cells[6].FormattedValue.ToString().Equals(tax))
                            && (row.Cells[10].FormattedValue.ToString().Equals(txtRate.Text.Trim()))
                            && (row.Cells[19].FormattedValue.ToString().Equals(txtMRP.Text.Trim()))
                            && (row.Cells[27].FormattedValue.ToString().Equals(cmbUOM.Text.Trim())))
                        {
                            // code is a shared field and is set to the item code of the row that
                            // matched last.
                            rowIndex = row.Index;
                            code = dgvTR[0, rowIndex].Value.ToString();
                        }
                    }
                    i = 0;
                    // Edit mode: when modrowIndex is not -1, that row is overwritten in place with
                    // the entry values. The result of the duplicate search does not matter on this
                    // path.
                    if (modrowIndex != -1 && modrowIndex.ToString() != "")
                    {
                        // quantity, rate1, total and discount1 are set before StaxStructure is
                        // called, and the cells below are filled from shared fields (stax,
                        // ctaxamt, nontax, subvalue, tax1 to tax3, caldiscount, cessper, cessamt,
                        // vat1, vat2, taxon) after it returns. The discount is fixed at 0 here.
                        // Example: quantity 3 and rate 40.5 give total 121.5.
                        quantity = Convert.ToDouble(numericUpDown1.Value);
                        rate1 = Convert.ToDouble(txtRate.Text.Trim());
                        total = quantity * rate1;
                        discount1 = 0;
                        StaxStructure();
                        // Cells are written by index: 0 code, 1 description, 2 unit, 3 rate, 4
                        // quantity, 5 amount, 6 tax code, 7 remark, 8 to 21 tax, discount, MRP and
                        // cess figures, 22 barcode, 27 to 30 unit details. Columns 23 to 26 are
                        // not written. The bound-table branch fills named DataTable columns in
                        // this same order, so the grid's column order must stay in step with it.
                        dgvTR[0, modrowIndex].Value = txtICode.Text.Trim();
                        dgvTR[1, modrowIndex].Value = txtIDescription.Text.Trim();
                        dgvTR[2, modrowIndex].Value = cmbUOM.Text.Trim();
                        // For inclusive tax, the shown rate is (ctaxamt + nontax) divided by the
                        // quantity, rounded to a whole number with banker's rounding. For example,
                        // ctaxamt 100 and nontax 5 over quantity 2 give 52.5, which is stored as
                        // 52. If the quantity control allows 0, the double division gives infinity
                        // or NaN rather than an exception.
                        if (stax == "Inclusive")
                        {
                            dgvTR[3, modrowIndex].Value = Math.Round((ctaxamt + (nontax)) / Convert.ToDouble(numericUpDown1.Value));
                        }
                        else
                        {
                            dgvTR[3, modrowIndex].Value = txtRate.Text.Trim();
                        }

                        dgvTR[4, modrowIndex].Value = numericUpDown1.Value;
                        dgvTR[5, modrowIndex].Value = subvalue.ToString("0.00");
                        dgvTR[6, modrowIndex].Value = cmbTSCode.Text.Trim();
                        dgvTR[7, modrowIndex].Value = txtIRemark.Text.Trim();
                        // Tax figures are rounded to two places with ToEven, so an exact midpoint
                        // goes to the even digit: 2.125 becomes 2.12 and 2.375 becomes 2.38.
                        dgvTR[8, modrowIndex].Value = Math.Round(tax1, 2, MidpointRounding.ToEven);
                        // Column 9 gets the rounded ctaxamt for inclusive tax. Otherwise it gets
                        // quantity times typed rate, for example 3 × 40.5 stored as "121.50".
                        if (stax == "Inclusive")
                        {
                            dgvTR[9, modrowIndex].Value = Math.Round(ctaxamt, 2, MidpointRounding.ToEven);
                        }
                        else
                        {
                            dgvTR[9, modrowIndex].Value = total.ToString("0.00");
                        }
                        // Column 10 keeps the rate exactly as typed, whatever column 3 received.
                        // This is the cell the duplicate search compares against txtRate.
                        dgvTR[10, modrowIndex].Value = txtRate.Text.Trim();
                        dgvTR[11, modrowIndex].Value = Math.Round(ctaxamt, 2, MidpointRounding.ToEven);
                        dgvTR[12, modrowIndex].Value = discount1;
                        dgvTR[13, modrowIndex].Value = caldiscount.ToString("0.00");
                        dgvTR[14, modrowIndex].Value = Math.Round(nontax, 2, MidpointRounding.ToEven);
                        // With taxon "On Tax", the two component rates vat1 and vat2 and their
                        // amounts tax2 and tax3 are stored. Any other taxon writes the strings
                        // "NT" and "0.00". The totals loop reads none of columns 15 to 18.
                        if (taxon == "On Tax")
                        {
                            dgvTR[15, modrowIndex].Value = vat1;
                            dgvTR[16, modrowIndex].Value = Math.Round(tax2, 2, MidpointRounding.ToEven);
                            dgvTR[17, modrowIndex].Value = vat2;
                            dgvTR[18, modrowIndex].Value = Math.Round(tax3, 2, MidpointRounding.ToEven);
                        }
                        else
                        {
                            dgvTR[15, modrowIndex].Value = "NT";
                            dgvTR[16, modrowIndex].Value = "0.00";
                            dgvTR[17, modrowIndex].Value = "NT";
                            dgvTR[18, modrowIndex].Value = "0.00";
                        }
                        dgvTR[19, modrowIndex].Value = txtMRP.Text.Trim();
                        dgvTR[20, modrowIndex].Value = cessper;
                        dgvTR[21, modrowIndex].Value = Math.Round(cessamt, 2, MidpointRounding.ToEven);
                        // ibarcode is cleared in the reset below, so it has to be copied into the
                        // row first. The same holds for every entry field written above.
                        dgvTR[22, modrowIndex].Value = ibarcode;
                        dgvTR[27, modrowIndex].Value = cmbUOM.Text;
                        dgvTR[28, modrowIndex].Value = uom;
                        dgvTR[29, modrowIndex].Value = conversionunit;
                        dgvTR[30, modrowIndex].Value = lblUNITTYPE.Text;

                        // The entry fields are reset for the next item: the quantity goes back to
                        // 1 and the text fields to blank. Focus returns to the item code box.
                        txtICode.Text = "";
                        txtIDescription.Text = "";
                        txtRate.Text = "";
                        txtMRP.Text = "";
                        cmbUOM.Text = "";
                        numericUpDown1.Value = 1;
                        txtAmount.Text = "";
                        txtIRemark.Text = "";
                        cmbTSCode.Text = "";
                        ibarcode = "";
                        // Leaving edit mode: without this reset, the next click would overwrite
                        // the same row again instead of adding or matching.
                        modrowIndex = -1;
                        txtICode.Focus();
                        tooltip.Hide(cmbTLocation);
                        // Every total is zeroed and summed again over all rows instead of being
                        // adjusted by the changed line. Overwrites and edits therefore cannot
                        // leave stale sums, and the result depends only on the current grid
                        // content.
                        subtotal = 0;
                        totdiscount = 0;
                        totnontaxamt = 0;
                        tottaxamt = 0;
                        tottax = 0;
                        totcess = 0;
                        tamt = 0;
                        subtotal2 = 0;
                        ti = 0;
                        tiq = 0;
                        for (int m = 0; m < dgvTR.Rows.Count; m++)
                        {
                            // subtotal sums rate × quantity per row from columns 3 and 4, so
                            // inclusive rows use the rounded computed rate. The other sums are
                            // discount (13), non-tax (14), tax amount (11), tax (8), cess (21) and
                            // line amount (5) into tamt, plus the row count into ti and the
                            // quantity into tiq. Cells 4 and 5 are read through Value.ToString(),
                            // so an empty cell there throws.
                            subtotal = subtotal + (Convert.ToDouble(dgvTR.Rows[m].Cells[3].FormattedValue) * Convert.ToDouble(dgvTR.Rows[m].Cells[4].FormattedValue));
                            totdiscount = totdiscount + Convert.ToDouble(dgvTR.Rows[m].Cells[13].FormattedValue);
                            totnontaxamt = totnontaxamt + Convert.ToDouble(dgvTR.Rows[m].Cells[14].FormattedValue);
                            tottaxamt = tottaxamt + Convert.ToDouble(dgvTR.Rows[m].Cells[11].FormattedValue);
                            tottax = tottax + Convert.ToDouble(dgvTR.Rows[m].Cells[8].FormattedValue);
                            totcess = totcess + Convert.ToDouble(dgvTR.Rows[m].Cells[21].FormattedValue);
                            tamt = tamt + Convert.ToDouble(dgvTR.Rows[m].Cells[5].Value.ToString());
                            ti = ti + 1;
                            tiq = tiq + Convert.ToDouble(dgvTR.Rows[m].Cells[4].Value.ToString());
                        }
                        // The summary boxes are formatted as "0.00" in the current culture. Only
                        // the rounding step below forces invariant formatting, so that '.' is
                        // always the separator it splits on.
                        txtSUBTOTAL.Text = subtotal.ToString("0.00");
                        txtDiscount.Text = totdiscount.ToString("0.00");
                        txtNONTAX.Text = totnontaxamt.ToString("0.00");
                        txtTAXAMT.Text = tottaxamt.ToString("0.00");
                        txtGST.Text = tottax.ToString("0.00");
                        txtCESS.Text = totcess.ToString("0.00");
                        // Rounding works on the paise part of the line total: "0.00" formatting
                        // then splitting on '.' gives whole and fractional digits, so 152.37
                        // becomes "152" and "37" and values is 37.
                        string[] value = tamt.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Split('.');
                        values = Convert.ToDouble(value[1]);
                        // values is the hundredths part, from 0 to 99. At 0, tamt has no fraction,
                        // so the whole part is shown and the adjustment is 0 whatever valuetype
                        // is.
                        if (values == 0)
                        {
                            subtotal2 = Convert.ToDouble(value[0]);
                            getroundValue = 0;
                        }
                        else
                        {
                            // "Low" only rounds down, and only below roundvalue. With roundvalue
                            // 50, 152.37 (37 < 50) becomes 152 with adjustment -0.37, while 152.68
                            // stays 152.68 with adjustment 0.
                            if (valuetype == "Low")
                            {
                                if (values < roundvalue)
                                {
                                    subtotal2 = Math.Floor(tamt);
                                    getroundValue = -(values / 100);
                                }
                                else
                                {
                                    subtotal2 = tamt;
                                    getroundValue = 0;
                                }
                            }
                            else if (valuetype == "Both")
                            {
                                // "Both" rounds down below roundvalue and up at or above it. With
                                // roundvalue 50, 152.37 gives 152 and -0.37, 152.68 gives 153 and
                                // +0.32, and 152.50 gives 153 and +0.5.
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
                                // "High" only rounds up, and only at or above roundvalue. With
                                // roundvalue 50, 152.68 gives 153 and +0.32, while 152.37 stays
                                // unchanged with adjustment 0.
                                if (values >= roundvalue)
                                {
                                    subtotal2 = Math.Ceiling(tamt);
                                    getroundValue = (100 - values) / 100;
                                }
                                else
                                {
                                    subtotal2 = tamt;
                                    getroundValue = 0;
                                }
                            }
                            else
                            {
                                // Any other valuetype, including an unset one, leaves the amount
                                // unrounded with no adjustment.
                                subtotal2 = tamt;
                                getroundValue = 0;
                            }
                        }
                        // txtTranAmt shows the possibly rounded amount. txtRNDVALUE shows the
                        // signed adjustment with default formatting, such as "-0.37", "0.32" or
                        // "0", so adding it to the line total (tamt) gives the shown amount.
                        txtTranAmt.Text = subtotal2.ToString("0.00");
                        txtRNDVALUE.Text = getroundValue.ToString();
                        // ti counts the grid rows, and tiq is the sum of their quantities, which
                        // can be fractional because it is parsed as a double.
                        txtTOTITEM.Text = ti.ToString();
                        txtTIQTY.Text = tiq.ToString();
                        // After a write, selection moves to the last row and the current cell
                        // becomes its first cell. This happens even in edit mode, where the edited
                        // row may not be last.
                        dgvTR.ClearSelection();
                        if (dgvTR.Rows.Count > 0)
                        {
                            int rowcount = dgvTR.Rows.Count - 1;
                            dgvTR.Rows[rowcount].Selected = true;
                            dgvTR.CurrentCell = dgvTR.Rows[rowcount].Cells[0];
                            if (dgvTR.Rows.Count > 1)
                            {
                                // With more than one row, the view scrolls down by one row from
                                // where it was.
                                dgvTR.FirstDisplayedScrollingRowIndex = dgvTR.FirstDisplayedScrollingRowIndex + 1;
                            }
                        }
                    }
                    else if (rowIndex == -1)
                    {
                        // Reached only when not editing and no row matched. The database is asked
                        // whether this reference number is already stored for the location in
                        // cmbLocation, the current session and the firm, with all four values
                        // passed as parameters.
                        con.Open();
                        bool hasRows = false;
                        string user = "select Reference_No from APOS_Transfer_Receipt where Reference_No=@Reference_No and Location=@Location and Session=@Session and Firm=@Firm";
                        cmd = new SqlCommand(user, con);
                        cmd.Parameters.AddWithValue("@Reference_No", txtRefNo.Text.Trim());
                        cmd.Parameters.AddWithValue("@Location", cmbLocation.Text.Trim());
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        SqlDataReader dr = null;
                        dr = cmd.ExecuteReader();
                        // HasRows is read before the connection is closed, because a reader cannot
                        // be queried once its connection is closed. Only this flag is kept.
                        hasRows = dr != null && dr.HasRows;
                        con.Close();
                        // The receipt exists, so the new line goes into the DataTable behind the
                        // grid, and the grid shows it through data binding. This branch and the
                        // one at the later !hasRows check are exclusive, because hasRows does not
                        // change in between.
                        if (hasRows)
                        {
                            quantity = Convert.ToDouble(numericUpDown1.Value);
                            rate1 = Convert.ToDouble(txtRate.Text.Trim());
                            total = quantity * rate1;
                            discount1 = 0;
                            StaxStructure();
                            // If the grid's DataSource is not a DataTable, dt2 is null and NewRow
                            // throws a NullReferenceException, which the general catch reports.
                            DataTable dt2 = dgvTR.DataSource as DataTable;
                            DataRow newrow = dt2.NewRow();
                            // Column names are filled in the same order as the indexed cells of
                            // the other branches. Item_Code pairs with 0, Pur_Cost with 10, MRP
                            // with 19, SUOM with 27 and UnitType with 30.
                            newrow["Item_Code"] = txtICode.Text.Trim();
                            newrow["Item_Description"] = txtIDescription.Text.Trim();
                            newrow["UOM"] = cmbUOM.Text.Trim();
                            if (stax == "Inclusive")
                            {
                                // The same inclusive-rate formula as in the edit branch, rounded
                                // to a whole number. The exclusive case stores the typed rate.
                                newrow["Rate"] = Math.Round((ctaxamt + (nontax)) / Convert.ToDouble(numericUpDown1.Value));
                            }
                            else
                            {
                                newrow["Rate"] = txtRate.Text.Trim();
                            }
                            newrow["Quantity"] = numericUpDown1.Value;
                            newrow["Amount"] = subvalue.ToString("0.00");
                            newrow["Tax_Structure"] = cmbTSCode.Text.Trim();
                            newrow["Item_Remark"] = txtIRemark.Text.Trim();
                            newrow["Cal_Vat"] = Math.Round(tax1, 2, MidpointRounding.ToEven);
                            if (stax == "Inclusive")
                            {
                                newrow["Cal_Amt"] = Math.Round(ctaxamt, 2, MidpointRounding.ToEven);
                            }
                            else
                            {
                                // Cal_Amt follows the column 9 rule: the rounded ctaxamt for
                                // inclusive tax, otherwise quantity times rate formatted as
                                // "0.00".
                                newrow["Cal_Amt"] = total.ToString("0.00");
                            }
                            newrow["Pur_Cost"] = txtRate.Text.Trim();
                            newrow["Tax_Amt"] = Math.Round(ctaxamt, 2, MidpointRounding.ToEven);
                            newrow["DiscPer"] = discount1;
                            newrow["DiscAmt"] = caldiscount.ToString("0.00");
                            newrow["NonTax_Amt"] = Math.Round(nontax, 2, MidpointRounding.ToEven);
                            // The "NT" and "0.00" placeholders are stored in VT, VT_Value, ST and
                            // ST_Value when taxon is not "On Tax", just as in the indexed
                            // branches.
                            if (taxon == "On Tax")
                            {
                                newrow["VT"] = vat1;
                                newrow["VT_Value"] = Math.Round(tax2, 2, MidpointRounding.ToEven);
                                newrow["ST"] = vat2;
                                newrow["ST_Value"] = Math.Round(tax3, 2, MidpointRounding.ToEven);
                            }
                            else
                            {
                                newrow["VT"] = "NT";
                                newrow["VT_Value"] = "0.00";
                                newrow["ST"] = "NT";
                                newrow["ST_Value"] = "0.00";
                            }
                            newrow["MRP"] = txtMRP.Text.Trim();
                            newrow["CessPer"] = cessper;
                            newrow["CessAmt"] = Math.Round(cessamt, 2, MidpointRounding.ToEven);
                            newrow["BARCODE"] = ibarcode;
                            newrow["SUOM"] = cmbUOM.Text;
                            newrow["MUOM"] = uom;
                            newrow["UC"] = conversionunit;
                            newrow["UnitType"] = lblUNITTYPE.Text;
                            // The row is added only after every field is set, so the grid never
                            // shows a half-filled line. It must be in the table before the totals
                            // loop reads dgvTR.Rows.
                            dt2.Rows.Add(newrow);
                            txtICode.Text = "";
                            txtIDescription.Text = "";
                            txtRate.Text = "";
                            txtMRP.Text = "";
                            cmbUOM.Text = "";
                            ibarcode = "";
                            numericUpDown1.Value = 1;
                            txtAmount.Text = "";
                            txtIRemark.Text = "";
                            cmbTSCode.Text = "";
                            txtICode.Focus();
                            tooltip.Hide(cmbTLocation);
                            subtotal = 0;
                            totdiscount = 0;
                            totnontaxamt = 0;
                            tottaxamt = 0;
                            tottax = 0;
                            totcess = 0;
                            tamt = 0;
                            subtotal2 = 0;
                            ti = 0;
                            tiq = 0;
                            // The totals and rounding below repeat the edit branch line for line.
                            // A change to one copy must be made in all four write paths to keep
                            // the figures consistent.
                            for (int k = 0; k < dgvTR.Rows.Count; k++)
                            {
                                subtotal = subtotal + (Convert.ToDouble(dgvTR.Rows[k].Cells[3].FormattedValue) * Convert.ToDouble(dgvTR.Rows[k].Cells[4].FormattedValue));
                                totdiscount = totdiscount + Convert.ToDouble(dgvTR.Rows[k].Cells[13].FormattedValue);
                                totnontaxamt = totnontaxamt + Convert.ToDouble(dgvTR.Rows[k].Cells[14].FormattedValue);
                                tottaxamt = tottaxamt + Convert.ToDouble(dgvTR.Rows[k].Cells[11].FormattedValue);
                                tottax = tottax + Convert.ToDouble(dgvTR.Rows[k].Cells[8].FormattedValue);
                                totcess = totcess + Convert.ToDouble(dgvTR.Rows[k].Cells[21].FormattedValue);
                                tamt = tamt + Convert.ToDouble(dgvTR.Rows[k].Cells[5].Value.ToString());
                                ti = ti + 1;
                                tiq = tiq + Convert.ToDouble(dgvTR.Rows[k].Cells[4].Value.ToString());
                            }
                            txtSUBTOTAL.Text = subtotal.ToString("0.00");
                            txtDiscount.Text = totdiscount.ToString("0.00");
                            txtNONTAX.Text = totnontaxamt.ToString("0.00");
                            txtTAXAMT.Text = tottaxamt.ToString("0.00");
                            txtGST.Text = tottax.ToString("0.00");
                            txtCESS.Text = totcess.ToString("0.00");
                            // The invariant split again isolates the hundredths of the line total
                            // for the rounding rules.
                            string[] value = tamt.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Split('.');
                            values = Convert.ToDouble(value[1]);
                            if (values == 0)
                            {
                                subtotal2 = Convert.ToDouble(value[0]);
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
                                        subtotal2 = tamt;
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
                                        subtotal2 = tamt;
                                        getroundValue = 0;
                                    }
                                }
                                else
                                {
                                    subtotal2 = tamt;
                                    getroundValue = 0;
                                }
                            }
                            txtTranAmt.Text = subtotal2.ToString("0.00");
                            txtRNDVALUE.Text = getroundValue.ToString();
                            txtTOTITEM.Text = ti.ToString();
                            txtTIQTY.Text = tiq.ToString();
                            dgvTR.ClearSelection();
                            if (dgvTR.Rows.Count > 0)
                            {
                                int rowcount = dgvTR.Rows.Count - 1;
                                dgvTR.Rows[rowcount].Selected = true;
                                dgvTR.CurrentCell = dgvTR.Rows[rowcount].Cells[0];
                                if (dgvTR.Rows.Count > 1)
                                {
                                    dgvTR.FirstDisplayedScrollingRowIndex = dgvTR.FirstDisplayedScrollingRowIndex + 1;
                                }
                            }
                        }
                        // The reference number is not yet stored, so the line is appended straight
                        // to the grid's rows and filled by column index. DataGridView rejects
                        // Rows.Add while data-bound, so this path relies on the grid being unbound
                        // for a new reference number.
                        if (!hasRows)
                        {
                            // The same order as in the other branches: quantity, rate, total and
                            // zero discount are set, then StaxStructure is called, and only then
                            // are cells written.
                            quantity = Convert.ToDouble(numericUpDown1.Value);
                            rate1 = Convert.ToDouble(txtRate.Text.Trim());
                            total = quantity * rate1;
                            discount1 = 0;
                            StaxStructure();
                            i = 0;
                            dgvTR.Rows.Add();
                            // i is taken as the last row index right after the add and is the row
                            // every cell write below targets.
                            i = dgvTR.Rows.Count - 1;
                            dgvTR[0, i].Value = txtICode.Text.Trim();
                            dgvTR[1, i].Value = txtIDescription.Text.Trim();
                            dgvTR[2, i].Value = cmbUOM.Text.Trim();
                            if (stax == "Inclusive")
                            {
                                // The same whole-number inclusive rate as elsewhere, so a quantity
                                // that divides unevenly loses its fraction in column 3 and in the
                                // subtotal built from it.
                                dgvTR[3, i].Value = Math.Round((ctaxamt + (nontax)) / Convert.ToDouble(numericUpDown1.Value));
                            }
                            else
                            {
                                dgvTR[3, i].Value = txtRate.Text.Trim();
                            }
                            dgvTR[4, i].Value = numericUpDown1.Value;
                            dgvTR[5, i].Value = subvalue.ToString("0.00");
                            dgvTR[6, i].Value = cmbTSCode.Text.Trim();
                            dgvTR[7, i].Value = txtIRemark.Text.Trim();
                            dgvTR[8, i].Value = Math.Round(tax1, 2, MidpointRounding.ToEven);
                            if (stax == "Inclusive")
                            {
                                dgvTR[9, i].Value = Math.Round(ctaxamt, 2, MidpointRounding.ToEven);
                            }
                            else
                            {
                                dgvTR[9, i].Value = total.ToString("0.00");
                            }
                            dgvTR[10, i].Value = txtRate.Text.Trim();
                            dgvTR[11, i].Value = Math.Round(ctaxamt, 2, MidpointRounding.ToEven);
                            dgvTR[12, i].Value = discount1;
                            dgvTR[13, i].Value = caldiscount.ToString("0.00");
                            dgvTR[14, i].Value = Math.Round(nontax, 2, MidpointRounding.ToEven);
                            // As in the other branches, the component tax columns 15 to 18 are
                            // filled only for "On Tax" and get placeholder strings otherwise.
                            if (taxon == "On Tax")
                            {
                                dgvTR[15, i].Value = vat1;
                                dgvTR[16, i].Value = Math.Round(tax2, 2, MidpointRounding.ToEven);
                                dgvTR[17, i].Value = vat2;
                                dgvTR[18, i].Value = Math.Round(tax3, 2, MidpointRounding.ToEven);
                            }
                            else
                            {
                                dgvTR[15, i].Value = "NT";
                                dgvTR[16, i].Value = "0.00";
                                dgvTR[17, i].Value = "NT";
                                dgvTR[18, i].Value = "0.00";
                            }
                            dgvTR[19, i].Value = txtMRP.Text.Trim();
                            dgvTR[20, i].Value = cessper;
                            dgvTR[21, i].Value = Math.Round(cessamt, 2, MidpointRounding.ToEven);
                            dgvTR[22, i].Value = ibarcode;
                            dgvTR[27, i].Value = cmbUOM.Text;
                            dgvTR[28, i].Value = uom;
                            dgvTR[29, i].Value = conversionunit;
                            dgvTR[30, i].Value = lblUNITTYPE.Text;
                            // The reset mirrors the other branches, so the next click starts from
                            // quantity 1 and a blank code.
                            txtICode.Text = "";
                            txtIDescription.Text = "";
                            txtRate.Text = "";
                            txtMRP.Text = "";
                            cmbUOM.Text = "";
                            ibarcode = "";
                            numericUpDown1.Value = 1;
                            txtAmount.Text = "";
                            txtIRemark.Text = "";
                            cmbTSCode.Text = "";
                            txtICode.Focus();
                            tooltip.Hide(cmbTLocation);
                            subtotal = 0;
                            totdiscount = 0;
                            totnontaxamt = 0;
                            tottaxamt = 0;
                            tottax = 0;
                            totcess = 0;
                            tamt = 0;
                            subtotal2 = 0;
                            ti = 0;
                            tiq = 0;
                            // Totals are rebuilt over all rows, now including the row just added.
                            for (int k = 0; k < dgvTR.Rows.Count; k++)
                            {
                                subtotal = subtotal + (Convert.ToDouble(dgvTR.Rows[k].Cells[3].FormattedValue) * Convert.ToDouble(dgvTR.Rows[k].Cells[4].FormattedValue));
                                totdiscount = totdiscount + Convert.ToDouble(dgvTR.Rows[k].Cells[13].FormattedValue);
                                totnontaxamt = totnontaxamt + Convert.ToDouble(dgvTR.Rows[k].Cells[14].FormattedValue);
                                tottaxamt = tottaxamt + Convert.ToDouble(dgvTR.Rows[k].Cells[11].FormattedValue);
                                tottax = tottax + Convert.ToDouble(dgvTR.Rows[k].Cells[8].FormattedValue);
                                totcess = totcess + Convert.ToDouble(dgvTR.Rows[k].Cells[21].FormattedValue);
                                tamt = tamt + Convert.ToDouble(dgvTR.Rows[k].Cells[5].Value.ToString());
                                ti = ti + 1;
                                tiq = tiq + Convert.ToDouble(dgvTR.Rows[k].Cells[4].Value.ToString());
                            }
                            txtSUBTOTAL.Text = subtotal.ToString("0.00");
                            txtDiscount.Text = totdiscount.ToString("0.00");
                            txtNONTAX.Text = totnontaxamt.ToString("0.00");
                            txtTAXAMT.Text = tottaxamt.ToString("0.00");
                            txtGST.Text = tottax.ToString("0.00");
                            txtCESS.Text = totcess.ToString("0.00");
                            // The hundredths are split out on '.', independent of the current
                            // culture's decimal separator.
                            string[] value = tamt.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Split('.');
                            values = Convert.ToDouble(value[1]);
                            if (values == 0)
                            {
                                subtotal2 = Convert.ToDouble(value[0]);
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
                                        subtotal2 = tamt;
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
                                        subtotal2 = tamt;
                                        getroundValue = 0;
                                    }
                                }
                                else
                                {
                                    subtotal2 = tamt;
                                    getroundValue = 0;
                                }
                            }
                            txtTranAmt.Text = subtotal2.ToString("0.00");
                            txtRNDVALUE.Text = getroundValue.ToString();
                            txtTOTITEM.Text = ti.ToString();
                            txtTIQTY.Text = tiq.ToString();
                            dgvTR.ClearSelection();
                            if (dgvTR.Rows.Count > 0)
                            {
                                int rowcount = dgvTR.Rows.Count - 1;
                                dgvTR.Rows[rowcount].Selected = true;
                                dgvTR.CurrentCell = dgvTR.Rows[rowcount].Cells[0];
                                if (dgvTR.Rows.Count > 1)
                                {
                                    dgvTR.FirstDisplayedScrollingRowIndex = dgvTR.FirstDisplayedScrollingRowIndex + 1;
                                }
                            }
                        }
                    }
                    else
                    {
                        // A row matched on all six keys. OK overwrites that row with the entry
                        // values, and Cancel drops the entry. Closing an OKCancel box without
                        // choosing also returns Cancel. Because the keys are equal, an overwrite
                        // mainly changes quantity, remark, barcode and the computed tax, amount
                        // and cess cells.
                        DialogResult resultset = MessageBox.Show("Item Code already Exist. Do you want to Update?", "Update", MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
                        if (resultset == DialogResult.OK)
                        {
                            // An overwrite replaces the quantity rather than adding to it: a row
                            // holding 2 that is re-entered with 3 ends with 3.
                            quantity = Convert.ToDouble(numericUpDown1.Value);
                            rate1 = Convert.ToDouble(txtRate.Text.Trim());
                            total = quantity * rate1;
                            discount1 = 0;
                            StaxStructure();
                            // rowIndex is the last matching row from the search, so with several
                            // matches only that one is changed.
                            dgvTR[0, rowIndex].Value = txtICode.Text.Trim();
                            dgvTR[1, rowIndex].Value = txtIDescription.Text.Trim();
                            dgvTR[2, rowIndex].Value = cmbUOM.Text.Trim();
                            if (stax == "Inclusive")
                            {
                                // The inclusive-rate rule is the same as in the add paths, so an
                                // overwritten row is computed exactly like a new one.
                                dgvTR[3, rowIndex].Value = Math.Round((ctaxamt + (nontax)) / Convert.ToDouble(numericUpDown1.Value));
                            }
                            else
                            {
                                dgvTR[3, rowIndex].Value = txtRate.Text.Trim();
                            }
                            dgvTR[4, rowIndex].Value = numericUpDown1.Value;
                            dgvTR[5, rowIndex].Value = subvalue.ToString("0.00");
                            dgvTR[6, rowIndex].Value = cmbTSCode.Text.Trim();
                            dgvTR[7, rowIndex].Value = txtIRemark.Text.Trim();
                            dgvTR[8, rowIndex].Value = Math.Round(tax1, 2, MidpointRounding.ToEven);
                            if (stax == "Inclusive")
                            {
                                dgvTR[9, rowIndex].Value = Math.Round(ctaxamt, 2, MidpointRounding.ToEven);
                            }
                            else
                            {
                                dgvTR[9, rowIndex].Value = total.ToString("0.00");
                            }
                            dgvTR[10, rowIndex].Value = txtRate.Text.Trim();
                            dgvTR[11, rowIndex].Value = Math.Round(ctaxamt, 2, MidpointRounding.ToEven);
                            dgvTR[12, rowIndex].Value = discount1;
                            dgvTR[13, rowIndex].Value = caldiscount.ToString("0.00");
                            dgvTR[14, rowIndex].Value = Math.Round(nontax, 2, MidpointRounding.ToEven);
                            if (taxon == "On Tax")
                            {
                                dgvTR[15, rowIndex].Value = vat1;
                                dgvTR[16, rowIndex].Value = Math.Round(tax2, 2, MidpointRounding.ToEven);
                                dgvTR[17, rowIndex].Value = vat2;
                                dgvTR[18, rowIndex].Value = Math.Round(tax3, 2, MidpointRounding.ToEven);
                            }
                            else
                            {
                                dgvTR[15, rowIndex].Value = "NT";
                                dgvTR[16, rowIndex].Value = "0.00";
                                dgvTR[17, rowIndex].Value = "NT";
                                dgvTR[18, rowIndex].Value = "0.00";
                            }
                            dgvTR[19, rowIndex].Value = txtMRP.Text.Trim();
                            dgvTR[20, rowIndex].Value = cessper;
                            dgvTR[21, rowIndex].Value = Math.Round(cessamt, 2, MidpointRounding.ToEven);
                            dgvTR[22, rowIndex].Value = ibarcode;
                            dgvTR[27, rowIndex].Value = cmbUOM.Text;
                            dgvTR[28, rowIndex].Value = uom;
                            dgvTR[29, rowIndex].Value = conversionunit;
                            dgvTR[30, rowIndex].Value = lblUNITTYPE.Text;
                            txtTranAmt.Text = tamt.ToString("0.00");
                            txtICode.Text = "";
                            txtIDescription.Text = "";
                            txtRate.Text = "";
                            txtMRP.Text = "";
                            cmbUOM.Text = "";
                            ibarcode = "";
                            numericUpDown1.Value = 1;
                            txtAmount.Text = "";
                            txtIRemark.Text = "";
                            cmbTSCode.Text = "";
                            txtICode.Focus();
                            tooltip.Hide(cmbTLocation);
                            subtotal = 0;
                            totdiscount = 0;
                            totnontaxamt = 0;
                            tottaxamt = 0;
                            tottax = 0;
                            totcess = 0;
                            tamt = 0;
                            subtotal2 = 0;
                            ti = 0;
                            tiq = 0;
                            // Totals are summed again from every row after the overwrite, so the
                            // old quantity and amounts of that row drop out.
                            for (int m = 0; m < dgvTR.Rows.Count; m++)
                            {
                                subtotal = subtotal + (Convert.ToDouble(dgvTR.Rows[m].Cells[3].FormattedValue) * Convert.ToDouble(dgvTR.Rows[m].Cells[4].FormattedValue));
                                totdiscount = totdiscount + Convert.ToDouble(dgvTR.Rows[m].Cells[13].FormattedValue);
                                totnontaxamt = totnontaxamt + Convert.ToDouble(dgvTR.Rows[m].Cells[14].FormattedValue);
                                tottaxamt = tottaxamt + Convert.ToDouble(dgvTR.Rows[m].Cells[11].FormattedValue);
                                tottax = tottax + Convert.ToDouble(dgvTR.Rows[m].Cells[8].FormattedValue);
                                totcess = totcess + Convert.ToDouble(dgvTR.Rows[m].Cells[21].FormattedValue);
                                tamt = tamt + Convert.ToDouble(dgvTR.Rows[m].Cells[5].Value.ToString());
                                ti = ti + 1;
                                tiq = tiq + Convert.ToDouble(dgvTR.Rows[m].Cells[4].Value.ToString());
                            }
                            txtSUBTOTAL.Text = subtotal.ToString("0.00");
                            txtDiscount.Text = totdiscount.ToString("0.00");
                            txtNONTAX.Text = totnontaxamt.ToString("0.00");
                            txtTAXAMT.Text = tottaxamt.ToString("0.00");
                            txtGST.Text = tottax.ToString("0.00");
                            txtCESS.Text = totcess.ToString("0.00");
                            string[] value = tamt.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Split('.');
                            values = Convert.ToDouble(value[1]);
                            // The rounding rules are the same as in the other branches, applied to
                            // the new tamt.
                            if (values == 0)
                            {
                                subtotal2 = Convert.ToDouble(value[0]);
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
                                        subtotal2 = tamt;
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
                                        subtotal2 = tamt;
                                        getroundValue = 0;
                                    }
                                }
                                else
                                {
                                    subtotal2 = tamt;
                                    getroundValue = 0;
                                }
                            }
                            txtTranAmt.Text = subtotal2.ToString("0.00");
                            txtRNDVALUE.Text = getroundValue.ToString();
                            txtTOTITEM.Text = ti.ToString();
                            txtTIQTY.Text = tiq.ToString();
                            dgvTR.ClearSelection();
                            if (dgvTR.Rows.Count > 0)
                            {
                                int rowcount = dgvTR.Rows.Count - 1;
                                dgvTR.Rows[rowcount].Selected = true;
                                dgvTR.CurrentCell = dgvTR.Rows[rowcount].Cells[0];
                                if (dgvTR.Rows.Count > 1)
                                {
                                    dgvTR.FirstDisplayedScrollingRowIndex = dgvTR.FirstDisplayedScrollingRowIndex + 1;
                                }
                            }
                        }
                        // Cancel leaves the grid and all totals untouched and only clears the item
                        // entry fields, returning focus to the code box.
                        if (resultset == DialogResult.Cancel)
                        {
                            txtICode.Text = "";
                            txtIDescription.Text = "";
                            cmbUOM.Text = "";
                            txtRate.Text = "";
                            ibarcode = "";
                            numericUpDown1.Value = 1;
                            txtAmount.Text = "";
                            txtIRemark.Text = "";
                            cmbTSCode.Text = "";
                            txtICode.Focus();
                        }
                    }
                }
            }
        }
        catch (SqlException exec)
        {
            // Database errors from the reference lookup are shown here with their own message and
            // caption. No grid write happens before the lookup, so nothing is half-written on this
            // path.
            MessageBox.Show(exec.Message, "Error 2491", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "Error 2495", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        finally
        {
            // Closes the connection on every exit, including an exception between Open and Close
            // above. Calling Close on an already closed SqlConnection does not throw.
            con.Close();
        }
    }
}
}
