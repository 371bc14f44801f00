/*
 * Lets a user build and edit the item grid of a returns form, where each row is marked "Billed" or
 * "Free" in column 22. When focus leaves the code box, the typed text is resolved to an item code
 * by a stored procedure. get() then loads item master, purchase master and unit data into the
 * entry fields, and COUNTQOH adds up the grid quantities already entered for that code into
 * label66. Clicking a row header in New or Modify mode either reloads that row for editing or
 * deletes it, along with any linked free row, then rebuilds totals, rounding and serial numbers.
 * Every method shares the form's connection con and its da, ds and dt fields, which each query
 * step replaces, and each method except btnSave_Click closes con in its finally block.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Data.SqlClient;
using System.Data;
using CrystalDecisions.Shared;
using System.Resources;
using System.Drawing;

namespace POS
{
    public partial class SALERETURN : Form
    {
        /// <summary>
        /// Row-header click on dgvCREDIT. Yes loads the row into the entry fields for editing, No
        /// deletes it, and Cancel does nothing. Only New or Modify mode allows either action.
        /// </summary>
        private void dataGridView2_RowHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                // The mode is read from the operation combo's text. Any other value falls through
                // to the message at the end.
                if (cmbOperation.Text.Trim().Equals("New") || cmbOperation.Text.Trim().Equals("Modify"))
                {
                    DialogResult dlg = MessageBox.Show("What you want to do ?", "Modify/Delete Record", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    if (dlg == DialogResult.Yes)
                    {
                        // index records which row is being edited. A delete resets it to -1 when
                        // it finishes.
                        index = -1;
                        index = dgvCREDIT.CurrentCell.RowIndex;
                        // Column 22 holds "Billed" or "Free". Only billed rows can be reloaded;
                        // free rows are refused with a message.
                        if (dgvCREDIT[22, e.RowIndex].FormattedValue.ToString().Equals("Billed"))
                        {
                            txtCode.Focus();
                            txtCode.Text = dgvCREDIT[1, e.RowIndex].FormattedValue.ToString();
                            txtDescription.Text = dgvCREDIT[2, e.RowIndex].FormattedValue.ToString();

                            // The rate is read again from the item master, matched by description
                            // rather than by code. If no row matches, txtRate keeps whatever text
                            // it had.
                            string billed_Rate_CMD = "select Rate from APOS_Item_Master where Description=@Description and POS_Code=@POS_Code and Firm=@Firm";
                            da = new SqlDataAdapter(billed_Rate_CMD, con);
                            da.SelectCommand.Parameters.AddWithValue("@Description", txtDescription.Text.Trim());
                            da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                            ds = new DataSet();
                            da.Fill(ds, "APOS_Item_Master");
                            if (ds.Tables["APOS_Item_Master"].Rows.Count > 0)
                            {
                                txtRate.Text = ds.Tables["APOS_Item_Master"].Rows[0]["Rate"].ToString();
                            }

                            // Column 4 is the quantity. Convert.ToDecimal throws on text that is
                            // not a number, and the catch below reports it.
                            numericUpDown1.Value = Convert.ToDecimal(dgvCREDIT[4, e.RowIndex].FormattedValue.ToString());
                            // get() sets idisctype from the purchase master. For the "A - Amount"
                            // type the discount comes from column 14; for any other type it comes
                            // from column 12.
                            if (idisctype == "A - Amount")
                            {
                                txtDisc.Text = dgvCREDIT[14, e.RowIndex].FormattedValue.ToString();
                            }
                            else
                            {
                                txtDisc.Text = dgvCREDIT[12, e.RowIndex].FormattedValue.ToString();
                            }
                            numericUpDown1.Focus();
                            dgvCREDIT.ClearSelection();
                        }
                        else
                        {
                            MessageBox.Show("You can't Modify Free Item");
                        }
                    }
                    if (dlg == DialogResult.No)
                    {
                        // count restarts at 1 so that the renumbering after the delete gives the
                        // remaining rows 1 to n.
                        count = 1;
                        index = dgvCREDIT.CurrentCell.RowIndex;
                        if (dgvCREDIT.Rows[index].Cells[22].FormattedValue.ToString().Equals("Billed"))
                        {
                            // get_des holds the code (column 1) of the row being deleted. It is
                            // used to find a fixed-item discount on that code and the free row
                            // linked to it.
                            string get_des = dgvCREDIT.Rows[index].Cells[1].FormattedValue.ToString();
                            // Every distinct discount code for this POS and firm is checked in
                            // turn, reading its header rows, then its codes, then its details.
                            string discode = "select distinct Discount_Code from APOS_Discount_Master where POS_Code=@POS_Code and Firm=@Firm";
                            da = new SqlDataAdapter(discode, con);
                            da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                            ds = new DataSet();
                            dt = new DataTable();
                            da.Fill(dt);

                            // Each foreach keeps enumerating the table it started with, even
                            // though dt is reassigned inside the loop. The enumerator is taken
                            // once, so the reassignment only changes what later statements see.
                            foreach (DataRow row1 in dt.AsEnumerable())
                            {
                                string selcode = "select Distinct Discount_Code,Discount_Status,From_Date,To_Date,Days,From_Time,To_Time,Applicable_On from APOS_Discount_Master where Discount_Code=@Discount_Code and Firm=@Firm";
                                da = new SqlDataAdapter(selcode, con);
                                da.SelectCommand.Parameters.AddWithValue("@Discount_Code", row1["Discount_Code"].ToString());
                                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                ds = new DataSet();
                                dt = new DataTable();
                                da.Fill(dt);
                                foreach (DataRow row2 in dt.AsEnumerable())
                                {
                                    // Only discounts whose Applicable_On is "ItemFixed" are
                                    // searched for a code that matches the deleted item.
                                    if (row2["Applicable_On"].ToString() == "ItemFixed")
                                    {
                                        string des1 = "select Code from APOS_Discount_Master where Discount_Code=@Discount_Code and Firm=@Firm";
                                        da = new SqlDataAdapter(des1, con);
                                        da.SelectCommand.Parameters.AddWithValue("@Discount_Code", row1["Discount_Code"].ToString());
                                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                        ds = new DataSet();
                                        dt = new DataTable();
                                        da.Fill(dt);
                                        foreach (DataRow row in dt.AsEnumerable())
                                        {
                                            string get_code = row["Code"].ToString();
                                            // A match means the deleted item carries this fixed
                                            // discount. If several discounts match, the last one
                                            // read sets billed, fqty and freeitem.
                                            if (get_code == get_des)
                                            {
                                                string se1 = "select Discount,Discount_Type,DiscRange_From,DiscRange_To,Billed,Free_Qty,Free_Item from APOS_Discount_Master where Code=@Code and Discount_Code=@Discount_Code and Firm=@Firm";
                                                da = new SqlDataAdapter(se1, con);
                                                da.SelectCommand.Parameters.AddWithValue("@Code", get_code);
                                                da.SelectCommand.Parameters.AddWithValue("@Discount_Code", row1["Discount_Code"].ToString());
                                                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                                ds = new DataSet();
                                                // Fill returns the connection to the state it found
                                                // it in, so the explicit Open and Close here just
                                                // bracket this one call.
                                                con.Open();
                                                da.Fill(ds, "APOS_Discount_Master");
                                                con.Close();
                                                // Rows[0] is read without a count check. An empty
                                                // result throws before anything is removed from the
                                                // grid, and the catch shows the message.
                                                DataRow dR = ds.Tables["APOS_Discount_Master"].Rows[0];
                                                billed = dR["Billed"].ToString();
                                                fqty = dR["Free_Qty"].ToString();
                                                freeitem = dR["Free_Item"].ToString();

                                                string free = "select QOH,Free_Qty,Description,Rate from APOS_Item_Master where Item_Code=@Item_Code and POS_Code=@POS_Code and Firm=@Firm";
                                                da = new SqlDataAdapter(free, con);
                                                da.SelectCommand.Parameters.AddWithValue("@Item_Code", freeitem);
                                                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                                                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                                ds = new DataSet();
                                                con.Open();
                                                da.Fill(ds, "APOS_Item_Master");
                                                con.Close();
                                                // If the free item is missing from the item master
                                                // for this POS and firm, its details are not read
                                                // and the deletion goes on.
                                                if (ds.Tables["APOS_Item_Master"].Rows.Count > 0)
                                                {
                                                    DataRow dR1 = ds.Tables["APOS_Item_Master"].Rows[0];
                                                    iqoh = dR1["QOH"].ToString();
                                                    ifqty = dR1["Free_Qty"].ToString();
                                                    fdescription = dR1["Description"].ToString();
                                                    frate = dR1["Rate"].ToString();
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // billed is neither "0" nor empty when the matched discount gives a
                            // free item. Only then is the grid searched for the free row tied to
                            // the deleted item.
                            if (!(billed == "0" || billed == ""))
                            {
                                int x1 = -1;
                                foreach (DataGridViewRow row in dgvCREDIT.Rows)
                                {
                                    // A free row matches when its code is the free item, its type
                                    // is "Free" and its column 23 holds the billed item's code.
                                    // When several rows match, the last one found is removed.
                                    if (row.Cells[1].FormattedValue.ToString().Equals(freeitem) && row.Cells[22].FormattedValue.ToString().Equals("Free") && row.Cells[23].FormattedValue.ToString().Equals(get_des))
                                    {
                                        x1 = row.Index;
                                        code = dgvCREDIT[1, x1].FormattedValue.ToString();
                                        billtype = dgvCREDIT[22, x1].FormattedValue.ToString();
                                    }
                                }
                                // x1 > -1 confirms that a free row matched during this pass before
                                // it is removed.
                                if (code == freeitem && billtype == "Free" && x1 > -1)
                                {
                                    dgvCREDIT.Rows.RemoveAt(x1);
                                }
                            }

                            // The billed row is removed after its linked free row.
                            dgvCREDIT.Rows.RemoveAt(index);
                            // All totals are zeroed and rebuilt from the rows that remain, so
                            // nothing has to be subtracted row by row.
                            subtotal = 0;
                            subtotal1 = 0;
                            subtotal2 = 0;
                            totalquan = 0;
                            caldiscount = 0;
                            calVAT = 0;
                            totalTax = 0;
                            totalNonTax = 0;
                            totalcess = 0;
                            sgst = 0;
                            cgst = 0;
                            igst = 0;
                            for (int x1 = 0; x1 < dgvCREDIT.Rows.Count; x1++)
                            {
                                subtotal += Convert.ToDouble(dgvCREDIT.Rows[x1].Cells[16].FormattedValue) + Convert.ToDouble(dgvCREDIT.Rows[x1].Cells[24].FormattedValue);
                                subtotal1 += Convert.ToDouble(dgvCREDIT.Rows[x1].Cells[9].FormattedValue);
                                totalquan += Convert.ToDouble(dgvCREDIT.Rows[x1].Cells[4].FormattedValue);
                                caldiscount += Convert.ToDouble(dgvCREDIT.Rows[x1].Cells[14].FormattedValue);
                                calVAT += Convert.ToDouble(dgvCREDIT.Rows[x1].Cells[15].FormattedValue);
                                totalTax += Convert.ToDouble(dgvCREDIT.Rows[x1].Cells[16].FormattedValue);
                                totalNonTax += Convert.ToDouble(dgvCREDIT.Rows[x1].Cells[24].FormattedValue);
                                totalcess += Convert.ToDouble(dgvCREDIT.Rows[x1].Cells[34].FormattedValue);
                                sgst += Convert.ToDouble(dgvCREDIT.Rows[x1].Cells[28].FormattedValue);
                                cgst += Convert.ToDouble(dgvCREDIT.Rows[x1].Cells[30].FormattedValue);
                                // Rows whose tax code in column 17 is one of the listed IGST codes
                                // also add their column 15 amount to igst. igst is therefore a
                                // part of calVAT, not an amount added on top of it.
                                if (dgvCREDIT.Rows[x1].Cells[17].FormattedValue.ToString().Equals("IGST5") || dgvCREDIT.Rows[x1].Cells[17].FormattedValue.ToString().Equals("IGST12") || dgvCREDIT.Rows[x1].Cells[17].FormattedValue.ToString().Equals("IGST18") || dgvCREDIT.Rows[x1].Cells[17].FormattedValue.ToString().Equals("IGST28") || dgvCREDIT.Rows[x1].Cells[17].FormattedValue.ToString().Equals("IGST40"))
                                {
                                    igst += Convert.ToDouble(dgvCREDIT.Rows[x1].Cells[15].FormattedValue);
                                }
                            }
                            txtSTotal.Text = subtotal.ToString("0.00");
                            // Rounding works on the two-digit fraction of subtotal1, the column 9
                            // sum. It is formatted with the invariant culture so the split always
                            // finds a '.'. values is that fraction in hundredths (0–99), and
                            // roundvalue is compared with it on the same scale.
                            string[] dec = subtotal1.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Split('.');
                            values = Convert.ToDouble(dec[1]);
                            // A fraction of zero means the amount is already whole, so there is no
                            // rounding adjustment.
                            if (values == 0)
                            {
                                subtotal2 = Convert.ToDouble(dec[0]);
                                getroundValue = 0;
                            }
                            else if (valuetype == "Low")
                            {
                                if (values < roundvalue)
                                {
                                    subtotal2 = Math.Floor(subtotal1);
                                    getroundValue = Convert.ToDouble(-values / 100.0);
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
                                    getroundValue = Convert.ToDouble(-values / 100.0);
                                }
                                else
                                {
                                    subtotal2 = Math.Ceiling(subtotal1);
                                    getroundValue = Convert.ToDouble((100.0 - values) / 100.0);
                                }
                            }
                            else if (valuetype == "High")
                            {
                                if (values >= roundvalue)
                                {
                                    subtotal2 = Math.Ceiling(subtotal1);
                                    getroundValue = Convert.ToDouble((100.0 - values) / 100.0);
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
                            txtTQuantity.Text = totalquan.ToString();
                            // The discount is always shown with a minus sign. A value that is
                            // already negative keeps its own sign; otherwise the "-0.00" format
                            // puts a literal minus in front, so 12.5 becomes "-12.50" and 0
                            // becomes "-0.00".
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
                            txtTaxAmt.Text = (totalTax).ToString("0.00");
                            txtCess.Text = totalcess.ToString("0.00");
                            txtSGST.Text = sgst.ToString("0.00");
                            txtCGST.Text = cgst.ToString("0.00");
                            txtIGST.Text = igst.ToString("0.00");

                            // Column 0 is renumbered from 1. When the loop ends, count is one past
                            // the last serial and is shown as the next number, so three remaining
                            // rows get 1, 2 and 3 and txtSNo shows 4.
                            for (int x23 = 0; x23 < dgvCREDIT.Rows.Count; x23++)
                            {
                                dgvCREDIT.Rows[x23].Cells[0].Value = count.ToString();
                                count++;
                                txtSNo.Text = count.ToString();
                            }
                        }
                    else
                        {
                            MessageBox.Show("You can't delete free Item");
                        }
                        // The last row is selected and made current after either outcome. Setting
                        // CurrentCell also scrolls that row into view.
                        if (dgvCREDIT.Rows.Count > 0)
                        {
                            int ir = dgvCREDIT.Rows.Count - 1;
                            dgvCREDIT.Rows[ir].Selected = true;
                            dgvCREDIT.CurrentCell = dgvCREDIT.Rows[ir].Cells[0];
                            if (dgvCREDIT.Rows.Count > 1)
                            {
                                dgvCREDIT.FirstDisplayedScrollingRowIndex = dgvCREDIT.FirstDisplayedScrollingRowIndex + 1;
                            }
                        }
                        if (dgvCREDIT.Rows.Count > 0)
                        {
                            // The next serial is one more than the largest value in column 0.
                            // Convert.ToInt32 turns a null cell value into 0. With no rows left,
                            // numbering starts again at 1.
                            int maxValue = dgvCREDIT.Rows.Cast<DataGridViewRow>().Max(r => Convert.ToInt32(r.Cells[0].Value));
                            maxValue++;
                            txtSNo.Text = maxValue.ToString();
                        }
                        else
                        {
                            txtSNo.Text = "1";
                        }
                        index = -1;
                        txtCode.Focus();
                    }
                    // Cancel leaves the grid unchanged, and the finally block still runs.
                    if (dlg == DialogResult.Cancel)
                    {
                        return;
                    }
                }
                else
                {
                    MessageBox.Show("YOU CAN'T DO ANYTHING IN CANCEL MODE");
                }
            }
            catch (SqlException sqlex)
            {
                MessageBox.Show(sqlex.Message);
            }
            catch (Exception excpt)
            {
                MessageBox.Show(excpt.Message);
            }
            finally
            {
                // con is closed whatever path was taken. Close on a connection that is already
                // closed does nothing.
                con.Close();
            }
        }

        /// <summary>
        /// Finishes item entry. It needs a CN number and at least one grid row, then clears and
        /// locks the entry controls and enables the bill buttons. Nothing is written to the
        /// database here.
        /// </summary>
        private void btnSave_Click(object sender, System.EventArgs e)
        {
            if (string.IsNullOrEmpty(txtBillNo.Text.Trim()))
            {
                MessageBox.Show("CN No. Should Not Empty");
                txtCode.Focus();
                return;
            }
            if (dgvCREDIT.Rows.Count == 0)
            {
                MessageBox.Show("Must be one Item in data grid");
                txtCode.Focus();
                return;
            }
            txtCode.Text = "";
            txtDescription.Text = "";
            txtQOH.Text = "";
            txtRate.Text = "";
            numericUpDown1.Value = 1;
            txtDisc.Text = "";
            // Hiding the row headers leaves nothing to click for the edit/delete handler above.
            // Hiding column 0 hides the serial numbers.
            dgvCREDIT.RowHeadersVisible = false;
            dgvCREDIT.Columns[0].Visible = false;
            txtCode.Enabled = false;
            pbITEMHELP.Enabled = false;
            btnDBill.Enabled = true;
            btnBack.Enabled = true;
            btnODisc.Enabled = true;
            btnSaveBill.Enabled = true;
            btnDBill.Focus();
        }

        /// <summary>
        /// When focus leaves the code box, the ITEMCODEBILLINGSEARCH stored procedure resolves the
        /// typed text. The same text is passed as item code, barcode, short code, description and
        /// EAN code, limited to active items for this POS and firm.
        /// </summary>
        private void txtCode_Leave(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(txtCode.Text.Trim()))
                {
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
                    // Output parameters need explicit sizes: ICODE receives up to 20 characters
                    // and TEXTRETURN up to 35.
                    cmd.Parameters.Add("@ICODE", SqlDbType.VarChar, 20);
                    cmd.Parameters.Add("@TEXTRETURN", SqlDbType.VarChar, 35);
                    cmd.Parameters["@ICODE"].Direction = ParameterDirection.Output;
                    cmd.Parameters["@TEXTRETURN"].Direction = ParameterDirection.Output;
                    con.Open();
                    cmd.ExecuteNonQuery();
                    con.Close();
                    // An empty TEXTRETURN means the item was found. A DBNull value also converts
                    // to an empty string, so it counts as found too.
                    if (string.IsNullOrEmpty(cmd.Parameters["@TEXTRETURN"].Value.ToString()))
                    {
                        // The box is overwritten with the resolved code before get() reads it. A
                        // barcode or description typed in is therefore replaced by the item code.
                        txtCode.Text = cmd.Parameters["@ICODE"].Value.ToString();
                        get();
                    }
                    else
                    {
                        // When the item is not found, the entry fields go back to their defaults,
                        // the quantity box drops to whole numbers and focus returns to the code
                        // box.
                        MessageBox.Show("Item Code Not Found or Not Active");
                        txtCode.Text = "";
                        txtDescription.Text = "";
                        txtCode.Text = "";
                        txtRate.Text = "0";
                        txtQOH.Text = "";
                        txtMRP.Text = "";
                        numericUpDown1.Value = 1;
                        numericUpDown1.DecimalPlaces = 0;
                        txtDisc.Text = "0";
                        txtCode.Focus();
                    }
                }
            }
            catch (SqlException sqlex1)
            {
                MessageBox.Show(sqlex1.ToString());
            }
            catch (Exception exep1)
            {
                MessageBox.Show(exep1.ToString());
            }
            finally
            {
                // COUNTQOH runs in finally, so label66 is refreshed even after an error. When the
                // code box is empty, COUNTQOH skips all the counting.
                COUNTQOH();
                con.Close();
            }
        }

        /// <summary>
        /// Adds up the quantities of billed grid rows that match the current code and shows them in
        /// label66 together with a base quantity. It uses imactaltuom and conversionunit, set by
        /// get(), and the fields uom, alteruom, muom, malteruom and invuc, none of which this
        /// method sets.
        /// </summary>
        private void COUNTQOH()
        {
            searchvalue = txtCode.Text.Trim();
            int x1 = -1;
            double alt_iqoh = 0;
            double alt_iqoh_mrp = 0;
            double item_iqoh = 0;
            double item_iqoh_mrp = 0;
            double item_iqohcon = 0;
            double item_alt_iqohcon = 0;
            // cquan and the local sums start at zero on each call, so nothing carries over between
            // calls.
            cquan = 0;
            try
            {
                if (!string.IsNullOrEmpty(txtCode.Text.Trim()))
                {
                    // With an alternate unit active, billed rows for this code are split by the
                    // unit in column 38. Rows in uom go to alt_iqoh, and to alt_iqoh_mrp weighted
                    // by column 40; rows in alteruom go to item_iqoh. The last two conditions also
                    // require column 31 to equal the MRP shown.
                    if (imactaltuom == true)
                    {
                        foreach (DataGridViewRow row in dgvCREDIT.Rows)
                        {
                            if (row.Cells[1].FormattedValue.ToString().Equals(searchvalue) && row.Cells[22].FormattedValue.ToString().Equals("Billed") && row.Cells[38].FormattedValue.ToString().Equals(uom))
                            {
                                x1 = row.Index;
                                alt_iqoh += Convert.ToDouble(dgvCREDIT[4, x1].FormattedValue.ToString());
                                alt_iqoh_mrp += Convert.ToDouble(dgvCREDIT[4, x1].FormattedValue.ToString()) * Convert.ToDouble(dgvCREDIT[40, x1].FormattedValue);
                            }
                            if (row.Cells[1].FormattedValue.ToString().Equals(searchvalue) && row.Cells[22].FormattedValue.ToString().Equals("Billed") && row.Cells[38].FormattedValue.ToString().Equals(alteruom))
                            {
                                x1 = row.Index;
                                item_iqoh += Convert.ToDouble(dgvCREDIT[4, x1].FormattedValue.ToString());
                            }
                            if (row.Cells[1].FormattedValue.ToString().Equals(searchvalue) && row.Cells[22].FormattedValue.ToString().Equals("Billed") && row.Cells[31].FormattedValue.ToString().Equals(txtMRP.Text.Trim()) && row.Cells[38].FormattedValue.ToString().Equals(uom))
                            {
                                x1 = row.Index;
                                item_iqohcon += Convert.ToDouble(dgvCREDIT[4, x1].FormattedValue.ToString());
                                item_iqoh_mrp += Convert.ToDouble(dgvCREDIT[4, x1].FormattedValue.ToString()) * Convert.ToDouble(dgvCREDIT[40, x1].FormattedValue);
                            }
                            if (row.Cells[1].FormattedValue.ToString().Equals(searchvalue) && row.Cells[22].FormattedValue.ToString().Equals("Billed") && row.Cells[31].FormattedValue.ToString().Equals(txtMRP.Text.Trim()) && row.Cells[38].FormattedValue.ToString().Equals(alteruom))
                            {
                                x1 = row.Index;
                                item_alt_iqohcon += Convert.ToDouble(dgvCREDIT[4, x1].FormattedValue.ToString());
                            }

                        }
                    }

                    else
                    {
                        // Without an alternate unit, every billed row for this code adds its
                        // column 4 quantity to cquan, read from the raw Value rather than the
                        // formatted text.
                        foreach (DataGridViewRow row in dgvCREDIT.Rows)
                        { 
                        if (row.Cells[1].FormattedValue.ToString().Equals(searchvalue) && row.Cells[22].FormattedValue.ToString().Equals("Billed"))
                        {
                            x1 = row.Index;
                            cquan += Convert.ToDouble(dgvCREDIT[4, x1].Value.ToString());
                        }
                    }
                    }
                    // cuom is the base quantity taken from label49 and stays 0 when the label is
                    // empty. With an alternate unit, the base values come from muom and malteruom
                    // instead.
                    double cuom = 0;
                    if (string.IsNullOrEmpty(label49.Text.Trim()))
                    {
                        cuom = 0f;
                    }
                    else
                    {
                        if (imactaltuom == true)
                        {
                            mcuom = muom;
                            mcalteruom = malteruom;
                        }
                        else
                        {
                            cuom = Convert.ToDouble(label49.Text.Trim());
                        }
                    }
                    // x1 stays -1 when no grid row matched, so only the base quantity is shown.
                    if (x1 == -1)
                    {
                        if (imactaltuom == true)
                        {
                            label66.Text = muom + " " + uom + " / " + malteruom + " " + alteruom;
                        }
                        else
                        {
                            label66.Text = cuom.ToString("0.00");
                        }
                    }
                    else
                    {
                        if (imactaltuom == true)
                        {
                            mcuom = Math.Floor((muom * conversionunit + alt_iqoh * conversionunit + item_iqoh) / invuc);
                            mcalteruom = malteruom + item_iqoh + alt_iqoh_mrp;
                            if (mcalteruom % conversionunit == 0 || mcalteruom % conversionunit == 0)
                            {
                                // For example, muom 3, conversionunit 12, alt_iqoh 1 and item_iqoh
                                // 6 give floor((36 + 12 + 6) / 12), which is 4.
                                mcuom = Math.Floor((muom * conversionunit + alt_iqoh * conversionunit + item_iqoh) / conversionunit);

                            }
                            else
                            {
                                // Both values are rounded to integers and divided with integer
                                // division. For example, mcalteruom 25 with conversionunit 12
                                // gives 25 / 12, which is 2.
                                mcuom = Convert.ToDouble(Convert.ToInt32(mcalteruom) / Convert.ToInt32(conversionunit));

                            }
                            label66.Text = mcuom + " " + uom + " / " + mcalteruom + " " + alteruom;
                        }
                        else
                        {
                            // For example, label49 "10" with billed rows of 2 and 3 shows "15.00".
                            label66.Text = (cuom + Convert.ToDouble(cquan)).ToString("0.00");
                        }
                    }
                }
            }
            catch (SqlException sqlex)
            {
                sqlex.ToString();
            }
            catch (Exception exep)
            {
                exep.ToString();
            }
            finally
            {
                con.Close();
            }
        }
        /// <summary>
        /// Loads details for the code in txtCode in three steps: the item master, then the purchase
        /// master for location defloc, then the decimal places for the current uom. A missing item
        /// master row only clears label55. A missing purchase master row shows a message and clears
        /// the code box. Any conversion error jumps to a catch and skips the remaining steps.
        /// </summary>
        private void get()
        {
            try
            {
                string itemname = "select Description,Rate,UOM,IMActAltUOM,IMAlterUOM,IMUnitConversion,Open_Rate,Tax,Qty_SubItem,Item_Category,Item_Group,Free_Qty,QOH,Expiry_Date,Active,Expire,Purchase_Cost,MRP from APOS_Item_Master where Item_Code=@Item_Code and POS_Code=@POS_Code and Firm=@Firm";
                da = new SqlDataAdapter(itemname, con);
                da.SelectCommand.Parameters.AddWithValue("@Item_Code", txtCode.Text.Trim());
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_Item_Master");
                if (ds.Tables["APOS_Item_Master"].Rows.Count > 0)
                {
                    txtDescription.Text = ds.Tables["APOS_Item_Master"].Rows[0]["Description"].ToString();
                    // Convert.ToBoolean accepts "True" or "False" in any letter case. Any other
                    // text, including the empty string a DBNull gives, throws and lands in the
                    // ERROR 14612 catch.
                    imactaltuom = Convert.ToBoolean(ds.Tables["APOS_Item_Master"].Rows[0]["IMActAltUOM"].ToString());
                    conversionunit =Convert.ToDouble(ds.Tables["APOS_Item_Master"].Rows[0]["IMUnitConversion"].ToString());
                    // Without an alternate unit, the unit combo is locked. With one, the combo
                    // lists the item's base unit and its alternate unit, and lbluc shows the
                    // conversion, for example uom "BOX", conversion 12 and alternate "PCS" give
                    // "BOX = 12 x PCS".
                    if (imactaltuom == false)
                    {
                        cmbUOM.Enabled = false;
                        cmbUOM.Text = uom;
                        lbluc.Text = "";
                    }
                    else
                    {
                        cmbUOM.Enabled = true;
                        cmbUOM.Items.Clear();
                        cmbUOM.Items.Add(ds.Tables["APOS_Item_Master"].Rows[0]["UOM"].ToString());
                        cmbUOM.Items.Add(ds.Tables["APOS_Item_Master"].Rows[0]["IMAlterUOM"].ToString());
                        cmbUOM.Text = uom;
                        lbluc.Text = uom + " = " + conversionunit + " x " +ds.Tables["APOS_Item_Master"].Rows[0]["IMAlterUOM"].ToString();
                    }
                    qsitem = ds.Tables["APOS_Item_Master"].Rows[0]["Qty_SubItem"].ToString();
                    ic = ds.Tables["APOS_Item_Master"].Rows[0]["Item_Category"].ToString();
                    ig = ds.Tables["APOS_Item_Master"].Rows[0]["Item_Group"].ToString();
                    taxcode = ds.Tables["APOS_Item_Master"].Rows[0]["Tax"].ToString();
                    act = ds.Tables["APOS_Item_Master"].Rows[0]["Active"].ToString();
                    label55.Text = ds.Tables["APOS_Item_Master"].Rows[0]["Tax"].ToString();
                    // An empty Active value is treated as "N".
                    if (string.IsNullOrEmpty(act))
                    {
                        active = "N";
                    }
                    else
                    {
                        active = act;
                    }
                    // expire is set here from the item master, then overwritten from the purchase
                    // master when that row exists.
                    expire = ds.Tables["APOS_Item_Master"].Rows[0]["Expire"].ToString();
                    if (string.IsNullOrEmpty(ds.Tables["APOS_Item_Master"].Rows[0]["Rate"].ToString()))
                    {
                        txtRate.Text = "0";
                    }
                    else
                    {
                        txtRate.Text = ds.Tables["APOS_Item_Master"].Rows[0]["Rate"].ToString();
                    }
                    // sellrate takes the item rate only when bcprice is exactly the string "True";
                    // otherwise it is "0".
                    if (bcprice == "True")
                    {
                        sellrate = ds.Tables["APOS_Item_Master"].Rows[0]["Rate"].ToString();
                    }
                    else
                    {
                        sellrate = "0";
                    }
                }
                else
                {
                    label55.Text = "";
                }
                // Stock, cost, cess and discount type come from the purchase master for the form's
                // default location, not from the item master.
                string query = "select FQOH,Expire,QOH,Free_Qty,Purchase_Cost,IType,PRDIMAGE,CessPer,ReOrder_Level,MRP,Disc_Type from APOS_PurchaseMaster where Item_Code=@Item_Code and Location=@Location and Firm=@Firm";
                da = new SqlDataAdapter(query, con);
                da.SelectCommand.Parameters.AddWithValue("@Item_Code", txtCode.Text.Trim());
                da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                da.SelectCommand.Parameters.AddWithValue("@Firm",firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_PurchaseMaster");
                if (ds.Tables["APOS_PurchaseMaster"].Rows.Count > 0)
                {
                    resultqoh = ds.Tables["APOS_PurchaseMaster"].Rows[0]["QOH"].ToString();
                    expire = ds.Tables["APOS_PurchaseMaster"].Rows[0]["Expire"].ToString();
                    purcost = ds.Tables["APOS_PurchaseMaster"].Rows[0]["Purchase_Cost"].ToString();
                    fqoh = Convert.ToDouble( ds.Tables["APOS_PurchaseMaster"].Rows[0]["FQOH"].ToString());
                    fqty1 = Convert.ToDouble(ds.Tables["APOS_PurchaseMaster"].Rows[0]["Free_Qty"].ToString());
                    qoh = Convert.ToDouble(resultqoh);
                    intype = ds.Tables["APOS_PurchaseMaster"].Rows[0]["IType"].ToString();
                    cessper = Convert.ToDouble(ds.Tables["APOS_PurchaseMaster"].Rows[0]["CessPer"].ToString());
                    rolevel = ds.Tables["APOS_PurchaseMaster"].Rows[0]["ReOrder_Level"].ToString();
                    // idisctype decides which grid column the row-header edit path loads into
                    // txtDisc.
                    idisctype = ds.Tables["APOS_PurchaseMaster"].Rows[0]["Disc_Type"].ToString();
                    if(idisctype== "A - Amount") {
                        labelDisc.Text = "Disc.(Amt)";
                    }
                    label51.Text = ds.Tables["APOS_PurchaseMaster"].Rows[0]["Free_Qty"].ToString();
                    label22.Text = ds.Tables["APOS_PurchaseMaster"].Rows[0]["MRP"].ToString();
                    // The picture is cleared first so that an item without an image does not keep
                    // the previous one.
                    PRODUCTPIC.Image = null;
                    if (ds.Tables["APOS_PurchaseMaster"].Rows[0]["PRDIMAGE"] != DBNull.Value)
                    {
                        photo_aray= (byte[])ds.Tables["APOS_PurchaseMaster"].Rows[0]["PRDIMAGE"];
                        // The stream is not disposed because Image.FromStream needs it open for as
                        // long as the image is in use.
                        MemoryStream ms = new MemoryStream(photo_aray);
                        PRODUCTPIC.Image = Image.FromStream(ms);
                    }
                    if (string.IsNullOrEmpty(ds.Tables["APOS_PurchaseMaster"].Rows[0]["MRP"].ToString()))
                    {
                        txtMRP.Text = "0";
                    }
                    else
                    {
                        txtMRP.Text = ds.Tables["APOS_PurchaseMaster"].Rows[0]["MRP"].ToString();
                    }
                }
                else
                {
                    // idisctype falls back to "P - Percentage" so that the previous item's
                    // discount type is not carried over.
                    MessageBox.Show("Item Not found on POS Location");
                    txtMRP.Text = "0";
                    label22.Text="";
                    label49.Text ="0";
                    label51.Text="0";
                    idisctype = "P - Percentage";
                    // txtCode is cleared here, but the unit query below still runs.
                    txtCode.Text = "";
                    txtCode.Focus();
                }

                // The decimal places for the quantity box come from the form's uom field, not from
                // this item's UOM column.
                string cmdH = "select Decimal_Place from AUTO_UOM where UOM_Code=@UOM_Code";
                da = new SqlDataAdapter(cmdH, con);
                da.SelectCommand.Parameters.AddWithValue("@UOM_Code", uom);
                dsUOM = new DataSet();
                da.Fill(dsUOM, "AUTO_UOM");
                if (dsUOM.Tables["AUTO_UOM"].Rows.Count > 0)
                {
                  dmplace= dsUOM.Tables["AUTO_UOM"].Rows[0]["Decimal_Place"].ToString();
                    // Value is reset to 1 before DecimalPlaces changes. A Decimal_Place outside 0
                    // to 99 throws and goes to the catch.
                    numericUpDown1.Value = 1;
                    numericUpDown1.DecimalPlaces = Convert.ToInt32(dmplace);
                }
                else
                {
                    numericUpDown1.Value = 1;
                }
            }
            catch (SqlException sqlex)
            {
                // The two catches use different captions, so the message box shows which kind of
                // error was caught.
                MessageBox.Show(sqlex.Message.ToString(), "ERROR 14608", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception excep)
            {
                MessageBox.Show(excep.Message.ToString(), "ERROR 14612", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // The connection is closed even when get() exits through a catch.
                con.Close();
            }

        }
    
}
}
