/*
 * Lets the cashier reopen or delete a line in the bill grid, lock and unlock item entry around
 * saving, and look up an item as its code is typed. A row-header click either loads a billed line
 * back into the entry boxes or deletes it, together with the free line tied to it, and then
 * rebuilds every bill total and the round-off from the rows that are left. Typing in the code box
 * runs three stored procedures in turn on iconn: find the item, then read its tax and units, then
 * read its cost, stock, price and picture. That lookup sets the fields idisctype and crate, which
 * the row-pick handler later reads. Each command opens its connection just before running and
 * closes it right after, and a finally block closes it again if something throws.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace POS
{
    public partial class POSBilling : Form
    {
        /// <summary>
        /// The dialog's Yes, No and Cancel buttons stand for modify, delete and do nothing. Cancel
        /// only reaches the finally block. Both branches act on the row from dgvBILL.CurrentCell,
        /// though the modify branch reads its cells through e.RowIndex. Only rows whose Item_Type
        /// is "Billed" can be modified or deleted. Any SqlException or other exception from either
        /// branch is shown in an error box, and con is closed on every path.
        /// </summary>
        private void dgvBILL_RowHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                DialogResult diaRes = MessageBox.Show("What you want to do ?", "Modify/Delete Record", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (diaRes == DialogResult.Yes)
                {
                    // The modify branch leaves index pointing at the row being edited. The delete
                    // branch and the code-box lookup reset it to -1.
                    index = -1;
                    index = dgvBILL.CurrentCell.RowIndex;
                    if (dgvBILL["Item_Type", e.RowIndex].Value.ToString().Equals("Billed"))
                    {
                        txtCode.Focus();
                        // If txtCode_TextChanged is attached to this box, setting Text here runs
                        // the item lookup before the next lines run. That lookup can refresh
                        // idisctype and crate for this item before they are read below.
                        txtCode.Text = dgvBILL["Item_Code", e.RowIndex].FormattedValue.ToString();
                        txtDescription.Text = dgvBILL["Item_Description", e.RowIndex].FormattedValue.ToString();
                        txtRate.Text = dgvBILL["Item_Rate", e.RowIndex].FormattedValue.ToString();
                        numericUpDown1.Value = Convert.ToDecimal(dgvBILL["Item_Qty", e.RowIndex].FormattedValue.ToString());
                        // The serial number is kept in passserialno so the edited line can be
                        // matched back to its grid row.
                        passserialno = dgvBILL.Rows[e.RowIndex].Cells["Serial_No"].FormattedValue.ToString();
                        // For amount discounts with lid "True", the grid holds the line's total
                        // discount, so it is divided by the quantity to give a per-unit value. For
                        // example, a Discount of 30 on a quantity of 3 shows as 10, formatted with
                        // dir decimal places. Other amount cases show the stored discount
                        // unchanged, and percentage discounts read the Discount_Percentage column
                        // instead.
                        if (idisctype == "A - Amount")
                        {
                            if (lid == "True")
                            {
                                txtDisc.Text = (Convert.ToDouble(dgvBILL["Discount", e.RowIndex].FormattedValue) / Convert.ToDouble(numericUpDown1.Value)).ToString("N" + dir);
                            }
                            else
                            {
                                txtDisc.Text = dgvBILL["Discount", e.RowIndex].FormattedValue.ToString();
                            }
                        }
                        else
                        {
                            txtDisc.Text = dgvBILL["Discount_Percentage", e.RowIndex].FormattedValue.ToString();
                        }
                        txtSP.Text = dgvBILL["Sale_Person", e.RowIndex].FormattedValue.ToString();
                        // When crate is "Y", focus goes to the MRP box with its text selected so
                        // the price can be typed over. Otherwise focus goes to the quantity box.
                        if (crate == "Y")
                        {
                            txtMRP.Focus();
                            txtMRP.Select(0, txtMRP.Text.Trim().Length);
                        }
                        else
                        {
                            numericUpDown1.Focus();
                            numericUpDown1.Select(0, numericUpDown1.ToString().Length);
                        }
                        cmbUOM.Text = dgvBILL["S_UOM", e.RowIndex].FormattedValue.ToString();
                    }
                    else
                    {
                        MessageBox.Show("You can't Modify Free Item");
                    }
                }
                if (diaRes == DialogResult.No)
                {
                    // count starts at 1 so that the renumbering loop further down gives the
                    // remaining rows S_No values of 1, 2, 3 and so on.
                    count = 1;
                    index = dgvBILL.CurrentCell.RowIndex;
                    if (dgvBILL.Rows[index].Cells["Item_Type"].FormattedValue.ToString().Equals("Billed"))
                    {
                        string getItemcode = dgvBILL.Rows[index].Cells["Item_Code"].FormattedValue.ToString();
                        int freeRowindex = -1;
                        // Scans every row for a "Free" line whose Free_With cell equals the
                        // deleted item's code. If several rows match, the last one wins. The code
                        // and billtype fields are only written when a match is found.
                        foreach (DataGridViewRow dgv in dgvBILL.Rows)
                        {
                            if (dgv.Cells["Item_Type"].FormattedValue.ToString().Equals("Free") && dgv.Cells["Free_With"].FormattedValue.ToString().Equals(getItemcode))
                            {
                                freeRowindex = dgv.Index;
                                code = dgvBILL["Item_Code", freeRowindex].FormattedValue.ToString();
                                billtype = dgvBILL["Item_Type", freeRowindex].FormattedValue.ToString();
                            }
                        }
                        // Checking freeRowindex keeps a billtype left over from an earlier delete
                        // from removing a row. When the free line sits above the billed line,
                        // removing it shifts the billed line up by one, so index is decremented.
                        // For example, a billed line at 4 with its free line at 2 ends up at 3.
                        if (billtype == "Free" && freeRowindex != -1)
                        {
                            dgvBILL.Rows.RemoveAt(freeRowindex);
                            if (freeRowindex < index)
                            {
                                index--;
                            }
                        }
                        // When sioa is "True", the line is also removed from AUTO_SAVEITEM for
                        // this held bill, POS, firm, session and location, matched by item code
                        // and rate. This runs before the grid row is removed because the
                        // parameters are read from that row's cells.
                        if (sioa == "True")
                        {
                            string deletedta = "delete from AUTO_SAVEITEM where Bill_No=@Bill_No and Item_Code=@Item_Code and Item_Rate=@Item_Rate and POS_Code=@POS_Code and Firm=@Firm and Session=@Session and Location=@Location";
                            cmd = new SqlCommand(deletedta, con);
                            cmd.Parameters.AddWithValue("@Bill_No", holdno);
                            cmd.Parameters.AddWithValue("@Item_Code", dgvBILL.Rows[index].Cells["Item_Code"].Value.ToString());
                            cmd.Parameters.AddWithValue("@Item_Rate", dgvBILL.Rows[index].Cells["Item_Rate"].Value.ToString());
                            cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                            cmd.Parameters.AddWithValue("@Firm", firm);
                            cmd.Parameters.AddWithValue("@Session", session);
                            cmd.Parameters.AddWithValue("@Location", defloc);
                            con.Open();
                            cmd.ExecuteNonQuery();
                            con.Close();
                        }
                        dgvBILL.Rows.RemoveAt(index);
                        // Every total is zeroed and then summed again from all remaining rows,
                        // rather than having the deleted line subtracted. This keeps the totals
                        // equal to whatever the grid now holds.
                        subtotal = 0; totalNonTax = 0; totalTax = 0; calVAT = 0; caldiscount = 0; totalquan = 0; subtotal1 = 0; subtotal2 = 0; totalCess = 0; cgst = 0; sgst = 0; igst = 0;
                        for (int i = 0; i < dgvBILL.Rows.Count; i++)
                        {
                            subtotal = subtotal + Convert.ToDouble(dgvBILL.Rows[i].Cells["Taxable_Amt"].FormattedValue) + Convert.ToDouble(dgvBILL.Rows[i].Cells["NonTax_Amt"].FormattedValue);
                            subtotal1 = subtotal1 + Convert.ToDouble(dgvBILL.Rows[i].Cells["NetAmount"].FormattedValue);
                            totalquan += Convert.ToDouble(dgvBILL.Rows[i].Cells["Item_Qty"].FormattedValue);
                            caldiscount = caldiscount + Convert.ToDouble(dgvBILL.Rows[i].Cells["Discount"].FormattedValue);
                            calVAT = calVAT + Convert.ToDouble(dgvBILL.Rows[i].Cells["Tax"].FormattedValue);
                            totalTax = totalTax + Convert.ToDouble(dgvBILL.Rows[i].Cells["Taxable_Amt"].FormattedValue);
                            totalNonTax = totalNonTax + Convert.ToDouble(dgvBILL.Rows[i].Cells["NonTax_Amt"].FormattedValue);
                            totalCess = totalCess + Convert.ToDouble(dgvBILL.Rows[i].Cells["CESS_Value"].FormattedValue);
                            sgst += Convert.ToDouble(dgvBILL.Rows[i].Cells["SGST_Value"].FormattedValue);
                            cgst += Convert.ToDouble(dgvBILL.Rows[i].Cells["CGST_Value"].FormattedValue);
                            // IGST takes the full Tax value only for rows whose Tax_Code is one of
                            // these five IGST codes. SGST and CGST add up their own columns over
                            // every row.
                            if (dgvBILL.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST5") || dgvBILL.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST12") || dgvBILL.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST18") || dgvBILL.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST28") || dgvBILL.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST40"))
                            {
                                igst += Convert.ToDouble(dgvBILL.Rows[i].Cells["Tax"].FormattedValue);
                            }
                        }
                        // The subtotal shown is taxable plus non-taxable amount. The net amount
                        // below starts from the NetAmount column instead.
                        txtSTotal.Text = subtotal.ToString("0.00");
                        // The net total is formatted with two decimals in the invariant culture,
                        // so a '.' is always there to split on. The part after it becomes a whole
                        // number of hundredths: 1234.56 gives str[0] = "1234" and values = 56.
                        string[] str = subtotal1.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Split('.');
                        values = Convert.ToDouble(str[1]);
                        // A zero fraction needs no rounding. Otherwise valuetype picks the mode.
                        // "Low" rounds down when the fraction is below roundvalue. "High" rounds
                        // up when it is at or above roundvalue. "Both" does whichever of the two
                        // applies. Any other value leaves the total as it is. getroundValue
                        // records the adjustment as a signed amount.
                        if (values == 0)
                        {
                            subtotal2 = Convert.ToDouble(str[0]);
                            getroundValue = 0;
                        }
                        else if (valuetype == "Low")
                        {
                            if (values < roundvalue)
                            {
                                subtotal2 = Math.Floor(subtotal1);
                                // With a roundvalue of 50 and a total of 1234.30, the total
                                // becomes 1234 and the round-off is -0.30.
                                getroundValue = -(values / 100);
                            }
                            else
                            {
                                subtotal2 = subtotal1;
                                getroundValue = 0;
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
                                // Rounding up adds the distance to the next whole unit. With a
                                // roundvalue of 50, 1234.56 becomes 1235 and the round-off is (100
                                // - 56) / 100 = 0.44.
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
                                getroundValue = 0;
                            }
                        }
                        else
                        {
                            subtotal2 = subtotal1;
                            getroundValue = 0;
                        }
                        txtNAmount.Text = subtotal2.ToString("0.00");
                        // The amount due is the rounded net total minus the values in the txtCNAMT
                        // and txtAdvAmt boxes. If either box holds text that cannot be converted,
                        // the general exception handler reports it.
                        txtGAMT.Text = (subtotal2 - Convert.ToDouble(txtCNAMT.Text.Trim()) - Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00");
                        CALBALAMOUNT();
                        txtTQuantity.Text = totalquan.ToString();
                        // The discount is always shown with a minus sign. A value that is already
                        // negative is formatted as is. Any other value goes through the custom
                        // format "-0.00", which adds a literal minus, so 15 shows as "-15.00" and
                        // 0 as "-0.00".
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
                        txtCess.Text = totalCess.ToString("0.00");
                        txtSGST.Text = sgst.ToString("0.00");
                        txtCGST.Text = cgst.ToString("0.00");
                        txtIGST.Text = igst.ToString("0.00");
                        // Rows are renumbered from 1 with no gaps. After the loop, txtSNo holds
                        // the next serial, one more than the row count.
                        for (int i = 0; i < dgvBILL.Rows.Count; i++)
                        {
                            dgvBILL.Rows[i].Cells["S_No"].Value = count.ToString();
                            count++;
                            txtSNo.Text = count.ToString();
                        }
                        // The customer-facing display is refreshed only when both the cdactivate
                        // and posscreendisplay settings are "True".
                        if (cdactivate.Equals("True") && posscreendisplay.Equals("True"))
                        {
                            saleCustomerDisplay.LOADVALUE();
                            saleCustomerDisplay.LOADITEMLISTVALUE();
                        }
                    }
                    else
                    {
                        MessageBox.Show("You can't delete free Item");
                    }
                    // After either outcome, the last row is selected and made current. If there is
                    // more than one row, the grid scrolls down by one.
                    if (dgvBILL.Rows.Count > 0)
                    {
                        int FCell = dgvBILL.Rows.Count - 1;
                        dgvBILL.Rows[FCell].Selected = true;
                        dgvBILL.CurrentCell = dgvBILL.Rows[FCell].Cells["S_No"];
                        if (dgvBILL.Rows.Count > 1)
                        {
                            dgvBILL.FirstDisplayedScrollingRowIndex = dgvBILL.FirstDisplayedScrollingRowIndex + 1;
                        }
                    }
                    if (dgvBILL.Rows.Count > 0)
                    {
                        // The next serial is worked out again as the highest S_No plus one,
                        // falling back to "1" for an empty grid. Every S_No cell must hold an
                        // integer, or Convert.ToInt32 throws and the error box is shown.
                        int maxId = dgvBILL.Rows.Cast<DataGridViewRow>().Max(r => Convert.ToInt32(r.Cells["S_No"].Value));
                        maxId++;
                        txtSNo.Text = maxId.ToString();
                    }
                    else { txtSNo.Text = "1"; }
                    // Clearing index means the next item entered is added as a new line instead of
                    // replacing a row.
                    index = -1;
                    txtCode.Focus();
                }
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 11663", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 11667", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// Marking every key press as handled discards all typed characters, so the total-quantity
        /// box only shows what the code writes to it.
        /// </summary>
        private void txtTQuantity_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Blocks the save step when the bill number is empty or the grid has no rows. Otherwise it
        /// clears the item entry boxes and hides the row headers and the first column, so rows can
        /// no longer be picked. It then disables code entry and item help, enables the buttons used
        /// after saving, and moves the cursor to the sale-person box. Nothing is written to the
        /// database here.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtBillNo.Text.Trim()))
            {
                MessageBox.Show("BILL NO. SHOULD NOT EMPTY", "EMPTY", MessageBoxButtons.OK, MessageBoxIcon.Error);
                txtCode.Focus();
            }
            else if (dgvBILL.Rows.Count == 0)
            {
                MessageBox.Show("MUST BE ONE ITEM IN BILL", "EMPTY", MessageBoxButtons.OK, MessageBoxIcon.Error);
                txtCode.Focus();
            }
            else
            {
                txtCode.Text = ""; txtDescription.Text = ""; txtQOH.Text = ""; txtRate.Text = ""; numericUpDown1.Value = 1; txtDisc.Text = "";
                dgvBILL.RowHeadersVisible = false; dgvBILL.Columns[0].Visible = false;
                txtCode.Enabled = false; pbItemHelp.Enabled = false; btnDBill.Enabled = true; btnBack.Enabled = true; btnODisc.Enabled = true; btnCDisc.Enabled = true;
                txtSalePerson.Focus();
            }
        }

        /// <summary>
        /// Shows the row headers and the first column again so a row can be picked through
        /// dgvBILL_RowHeaderMouseClick.
        /// </summary>
        private void btnModify_Click(object sender, EventArgs e)
        {
            dgvBILL.RowHeadersVisible = true; dgvBILL.Columns[0].Visible = true;
            MessageBox.Show("Please Click on Row Header Which you want to Modify");
        }
        /// <summary>
        /// Reverses the lock set by btnSave_Click. It restores the row headers, the first column,
        /// code entry and item help, and disables btnSaveBill. The point box is set to "0" before
        /// DPOINTLEAVE runs, so that handler sees a zero value. Exceptions are caught and not
        /// shown.
        /// </summary>
        private void btnBack_Click(object sender, EventArgs e)
        {
            try
            {
                dgvBILL.RowHeadersVisible = true; dgvBILL.Columns[0].Visible = true; txtCode.Enabled = true; pbItemHelp.Enabled = true; btnSaveBill.Enabled = false; txtTAmt.Enabled = true;
                txtBalAmt.Enabled = true;
                txtDPoint.Text = "0";
                DPOINTLEAVE();
                txtCode.Focus();
                return;
            }
            catch (SqlException sql)
            {
                sql.ToString();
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

        /// <summary>
        /// Runs on every change to the code box. Non-empty text is looked up, and empty text or a
        /// failed match clears every item field. A successful match feeds the item code into the
        /// tax procedure and the purchase tax into the cost procedure, so the three calls have to
        /// run in this order. Errors are shown with their message, and iconn is closed in finally
        /// even if a call fails while it is open.
        /// </summary>
        private void txtCode_TextChanged(object sender, EventArgs e)
        {
            try
            {
                //ITEM CODE KEYGET CHANGED
                if (!string.IsNullOrEmpty(txtCode.Text.Trim()))
                {
                    // The same trimmed text is passed as item code, barcode, short code,
                    // description and EAN code, so any of these can find the item. Only items
                    // marked active "Y" for this POS and firm are searched.
                    cmd = new SqlCommand("ITEMCODEBILLINGSEARCH", iconn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Item_Code", txtCode.Text.Trim());
                    cmd.Parameters.AddWithValue("@BarCode", txtCode.Text.Trim());
                    cmd.Parameters.AddWithValue("@Short_Code", txtCode.Text.Trim());
                    cmd.Parameters.AddWithValue("@Description", txtCode.Text.Trim());
                    cmd.Parameters.AddWithValue("@EANCode", txtCode.Text.Trim());
                    cmd.Parameters.AddWithValue("@Active", "Y");
                    cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                    cmd.Parameters.AddWithValue("@Firm", firm);
                    // The output parameters need explicit sizes: 20 characters for the found code
                    // and 35 for the status text.
                    cmd.Parameters.Add("@ICODE", SqlDbType.VarChar, 20);
                    cmd.Parameters.Add("@TEXTRETURN", SqlDbType.VarChar, 35);
                    cmd.Parameters["@ICODE"].Direction = ParameterDirection.Output;
                    cmd.Parameters["@TEXTRETURN"].Direction = ParameterDirection.Output;
                    iconn.Open();
                    cmd.ExecuteNonQuery();
                    iconn.Close();
                    // An empty @TEXTRETURN means a match was found and @ICODE holds its item code.
                    // Any other text sends control to the branch that clears the fields.
                    if (string.IsNullOrEmpty(cmd.Parameters["@TEXTRETURN"].Value.ToString()))
                    {
                        geticode = cmd.Parameters["@ICODE"].Value.ToString();
                        //STARTTTTTTTTTTTTTTTT PB ITEM AND TAX
                        {
                            cmdITEMTAX = new SqlCommand("ICCHANGEDITEMTAX", iconn);
                            cmdITEMTAX.CommandType = CommandType.StoredProcedure;
                            cmdITEMTAX.Parameters.AddWithValue("@Action", "PBITEMTAX");
                            cmdITEMTAX.Parameters.AddWithValue("@StateType", statetype);
                            cmdITEMTAX.Parameters.AddWithValue("@Item_Code", geticode);
                            cmdITEMTAX.Parameters.AddWithValue("@POS_Code", getposcode);
                            cmdITEMTAX.Parameters.AddWithValue("@Firm", firm);
                            cmdITEMTAX.Parameters.Add("@GETSALETAX", SqlDbType.VarChar, 20);
                            cmdITEMTAX.Parameters.Add("@GETPURCHASETAX", SqlDbType.VarChar, 20);
                            cmdITEMTAX.Parameters.Add("@GETUOM", SqlDbType.VarChar, 20);
                            cmdITEMTAX.Parameters.Add("@GETALTERUOM", SqlDbType.VarChar, 20);
                            // @GETIMACTALTUOM is a bit flag that turns on the two-unit stock
                            // display below. @GETCONVERSIONUNIT is a decimal(18,2) output, and its
                            // precision and scale are set so the value comes back with two
                            // decimals.
                            cmdITEMTAX.Parameters.Add("@GETIMACTALTUOM", SqlDbType.Bit);
                            cmdITEMTAX.Parameters.Add("@GETCONVERSIONUNIT", SqlDbType.Decimal);
                            cmdITEMTAX.Parameters["@GETSALETAX"].Direction = ParameterDirection.Output;
                            cmdITEMTAX.Parameters["@GETPURCHASETAX"].Direction = ParameterDirection.Output;
                            cmdITEMTAX.Parameters["@GETUOM"].Direction = ParameterDirection.Output;
                            cmdITEMTAX.Parameters["@GETALTERUOM"].Direction = ParameterDirection.Output;
                            cmdITEMTAX.Parameters["@GETIMACTALTUOM"].Direction = ParameterDirection.Output;
                            cmdITEMTAX.Parameters["@GETCONVERSIONUNIT"].Direction = ParameterDirection.Output;
                            cmdITEMTAX.Parameters["@GETCONVERSIONUNIT"].Precision = 18;
                            cmdITEMTAX.Parameters["@GETCONVERSIONUNIT"].Scale = 2;
                            iconn.Open();
                            cmdITEMTAX.ExecuteNonQuery();
                            iconn.Close();
                            lblSaleGST.Text = cmdITEMTAX.Parameters["@GETSALETAX"].Value.ToString();
                            lblPurGST.Text = cmdITEMTAX.Parameters["@GETPURCHASETAX"].Value.ToString();
                            uom = cmdITEMTAX.Parameters["@GETUOM"].Value.ToString();
                            alteruom = cmdITEMTAX.Parameters["@GETALTERUOM"].Value.ToString();
                            // These values stay in fields after the call. uom, alteruom,
                            // imactaltuom and conversionunit are used by the stock text below.
                            imactaltuom = Convert.ToBoolean(cmdITEMTAX.Parameters["@GETIMACTALTUOM"].Value.ToString());
                            conversionunit = Convert.ToDouble(cmdITEMTAX.Parameters["@GETCONVERSIONUNIT"].Value.ToString());

                            cmdPUROPN = new SqlCommand("ICCHANGEDPUROPN", iconn);
                            cmdPUROPN.CommandType = CommandType.StoredProcedure;
                            cmdPUROPN.Parameters.AddWithValue("@Action", "PBPUROPN");
                            // The purchase tax just read from the tax procedure is passed in here
                            // through lblPurGST. getlpcost is passed as it stands.
                            cmdPUROPN.Parameters.AddWithValue("@GETLPCOST", getlpcost);
                            cmdPUROPN.Parameters.AddWithValue("@PURCHASETAX", lblPurGST.Text);
                            cmdPUROPN.Parameters.AddWithValue("@Item_Code", geticode);
                            cmdPUROPN.Parameters.AddWithValue("@Location", defloc);
                            cmdPUROPN.Parameters.AddWithValue("@Firm", firm);
                            cmdPUROPN.Parameters.Add("@GETPURCHASECOST", SqlDbType.VarChar, 20);
                            cmdPUROPN.Parameters.Add("@GETPURCHASECOSTLP", SqlDbType.VarChar, 20);
                            cmdPUROPN.Parameters.Add("@GETQOH", SqlDbType.VarChar, 20);
                            cmdPUROPN.Parameters.Add("@GETFREEQTY", SqlDbType.VarChar, 20);
                            cmdPUROPN.Parameters.Add("@GETDISCTYPE", SqlDbType.VarChar, 20);
                            cmdPUROPN.Parameters.Add("@GETMRP", SqlDbType.VarChar, 20);
                            cmdPUROPN.Parameters.Add("@GETRACKLOCATION", SqlDbType.VarChar, 22);
                            cmdPUROPN.Parameters.Add("@GETSUPPCODE", SqlDbType.VarChar, 22);
                            cmdPUROPN.Parameters.Add("@GETOPENRATE", SqlDbType.VarChar, 22);
                            // The product picture comes back as varbinary of up to 8000 bytes. It
                            // may be DBNull when the item has no picture.
                            cmdPUROPN.Parameters.Add("@GETPRODUCTIMAGE", SqlDbType.VarBinary, 8000);
                            cmdPUROPN.Parameters.Add("@result", SqlDbType.VarChar, 50);
                            cmdPUROPN.Parameters["@GETPURCHASECOST"].Direction = ParameterDirection.Output;
                            cmdPUROPN.Parameters["@GETPURCHASECOSTLP"].Direction = ParameterDirection.Output;
                            cmdPUROPN.Parameters["@GETQOH"].Direction = ParameterDirection.Output;
                            cmdPUROPN.Parameters["@GETFREEQTY"].Direction = ParameterDirection.Output;
                            cmdPUROPN.Parameters["@GETDISCTYPE"].Direction = ParameterDirection.Output;
                            cmdPUROPN.Parameters["@GETMRP"].Direction = ParameterDirection.Output;
                            cmdPUROPN.Parameters["@GETRACKLOCATION"].Direction = ParameterDirection.Output;
                            cmdPUROPN.Parameters["@GETSUPPCODE"].Direction = ParameterDirection.Output;
                            cmdPUROPN.Parameters["@GETOPENRATE"].Direction = ParameterDirection.Output;
                            cmdPUROPN.Parameters["@GETPRODUCTIMAGE"].Direction = ParameterDirection.Output;
                            cmdPUROPN.Parameters["@result"].Direction = ParameterDirection.Output;
                            iconn.Open();
                            cmdPUROPN.ExecuteNonQuery();
                            iconn.Close();
                            // An empty @result means the stock and price data came back. Any other
                            // text clears the item labels and the picture.
                            if (string.IsNullOrEmpty(cmdPUROPN.Parameters["@result"].Value.ToString()))
                            {
                                lblPurCost.Text = cmdPUROPN.Parameters["@GETPURCHASECOST"].Value.ToString();
                                lblLPurCost.Text = cmdPUROPN.Parameters["@GETPURCHASECOSTLP"].Value.ToString();
                                lblStock.Text = cmdPUROPN.Parameters["@GETQOH"].Value.ToString();
                                // When the flag is set, stock is shown in both units: the whole
                                // main units, then the full quantity converted. For example, a
                                // stock of 2.5 with a conversion of 12 shows as "2 <uom> / 30
                                // <alteruom>". Math.Round uses banker's rounding, so a converted
                                // value of exactly 2.5 shows as 2.
                                if (imactaltuom)
                                {
                                    muom = Math.Floor(Convert.ToDouble(lblStock.Text));
                                    malteruom = Math.Round((Convert.ToDouble(lblStock.Text) * conversionunit));
                                    lblStock.Text = muom + " " + uom + " / " + malteruom + " " + alteruom;
                                }
                                lblFreeQty.Text = cmdPUROPN.Parameters["@GETFREEQTY"].Value.ToString();
                                // idisctype and crate are read later by
                                // dgvBILL_RowHeaderMouseClick, where they decide how the discount
                                // is shown and where focus goes.
                                idisctype = cmdPUROPN.Parameters["@GETDISCTYPE"].Value.ToString();
                                lblMRP.Text = cmdPUROPN.Parameters["@GETMRP"].Value.ToString();
                                lblrackloc.Text = cmdPUROPN.Parameters["@GETRACKLOCATION"].Value.ToString();
                                lblsuppcode.Text = cmdPUROPN.Parameters["@GETSUPPCODE"].Value.ToString();
                                crate = cmdPUROPN.Parameters["@GETOPENRATE"].Value.ToString();
                                // The old picture is cleared first so an item with no stored image
                                // never shows the previous item's picture.
                                PRODUCTPIC.Image = null;
                                if (cmdPUROPN.Parameters["@GETPRODUCTIMAGE"].Value != System.DBNull.Value)
                                {
                                    photo_aray = (byte[])cmdPUROPN.Parameters["@GETPRODUCTIMAGE"].Value;
                                    // The MemoryStream is left open because Image.FromStream needs
                                    // its stream for as long as the image is in use.
                                    MemoryStream ms = new MemoryStream(photo_aray);
                                    PRODUCTPIC.Image = System.Drawing.Image.FromStream(ms);
                                }
                            }
                            else
                            {
                                txtQOH.Text = "0";
                                lblLPurCost.Text = "";
                                lblPurCost.Text = "";
                                lblStock.Text = "";
                                lblFreeQty.Text = "";
                                lblMRP.Text = "";
                                lblCurrQOH.Text = "";
                                lblCurrQOHMRP.Text = "";
                                lblSaleGST.Text = "";
                                lblPurGST.Text = "";
                                lblrackloc.Text = "";
                                lblsuppcode.Text = "";
                                labelDisc.Text = "Disc.(%)";
                                PRODUCTPIC.Image = null;
                            }
                        }
                        //END TTTTTTTTTTTTTTTTT PB ITEM AND TAX
                    }
                    else
                    {
                        // No match: every entry box and item label goes back to its default. The
                        // unit list is emptied and disabled, and the per-item state (serial, free
                        // item, quantity, index and MRP) is reset so nothing carries over to the
                        // next item.
                        txtDescription.Text = ""; txtRate.Text = ""; txtQOH.Text = ""; txtMRP.Text = ""; numericUpDown1.Value = 1; cmbUOM.Text = ""; cmbUOM.Enabled = false; lbluc.Text = ""; txtDisc.Text = "0"; txtSP.Text = ""; spcomm = 0;
                        lblLPurCost.Text = "0.00";
                        lblPurCost.Text = "0.00";
                        lblStock.Text = "0";
                        lblFreeQty.Text = "0";
                        lblMRP.Text = "0";
                        lblCurrQOH.Text = "0.00";
                        lblCurrQOHMRP.Text = "0.00";
                        lblSaleGST.Text = "";
                        lblPurGST.Text = "";
                        lblrackloc.Text = "";
                        lblsuppcode.Text = "";
                        lblUNITTYPE.Text = "MU";
                        labelDisc.Text = "Disc.(%)";
                        cmbUOM.Items.Clear();
                        getserialno = ""; freeitem = ""; cquan = 0; index = -1; imrp = 0;
                        PRODUCTPIC.Image = null;
                    }
                }
                else
                {
                    // An empty code box gets the same reset as a failed match.
                    txtDescription.Text = ""; txtRate.Text = ""; txtQOH.Text = ""; txtMRP.Text = ""; numericUpDown1.Value = 1; cmbUOM.Text = ""; cmbUOM.Enabled = false; lbluc.Text = ""; txtDisc.Text = "0"; txtSP.Text = ""; spcomm = 0;
                    lblLPurCost.Text = "0.00";
                    lblPurCost.Text = "0.00";
                    lblStock.Text = "0";
                    lblFreeQty.Text = "0";
                    lblMRP.Text = "0";
                    lblCurrQOH.Text = "0.00";
                    lblCurrQOHMRP.Text = "0.00";
                    lblSaleGST.Text = "";
                    lblPurGST.Text = "";
                    lblrackloc.Text = "";
                    lblsuppcode.Text = "";
                    lblUNITTYPE.Text = "MU";
                    labelDisc.Text = "Disc.(%)";
                    cmbUOM.Items.Clear();
                    getserialno = ""; freeitem = ""; cquan = 0; index = -1; imrp = 0;
                    PRODUCTPIC.Image = null;
                }
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "Error - 11976", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error - 11980", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                iconn.Close();
            }
        }
        /// <summary>
        /// Hovering over the bill-number box hides any tooltip shown for it.
        /// </summary>
        private void txtBillNo_MouseHover(object sender, EventArgs e)
        {
            tooltip.Hide(txtBillNo);
        }
    }
}
