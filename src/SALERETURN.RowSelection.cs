/*
 * Edits, deletes and re-totals the return lines held in dgvCREDIT, and drives the item lookup,
 * overall-discount and help-window controls of the SALERETURN form. In New or Modify mode,
 * ROWSELECTION either copies a billed row back into the entry fields or deletes it. Copying sets
 * txtCode, which raises txtCode_TextChanged when the text changes, and that reloads the item's
 * tax, stock, price and discount type. Deleting also removes any linked free row, then rebuilds
 * the footer totals and serial numbers. btnODisc_Click snapshots the grid total into tbillamt,
 * which the two discount Leave handlers turn into a net amount with commper added; every net
 * amount goes through the same cent-rounding rules set by valuetype and roundvalue. Database work
 * shares the con connection and the da, ds and dt fields.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Text;

namespace POS
{
    public partial class SALERETURN : Form
    {
        #region Datatable

        /// <summary>
        /// Runs when a grid row is picked. The mode text in cmbOperation gates everything: outside
        /// New and Modify only a warning is shown. A Yes/No/Cancel prompt then chooses modify,
        /// delete or nothing, and the shared index field carries the chosen grid row through the
        /// steps.
        /// </summary>
        private void ROWSELECTION()
        {
            try
            {
                if (cmbOperation.Text.Trim().Equals("New") || cmbOperation.Text.Trim().Equals("Modify"))//For Modify condition
                {
                    // Yes loads the row for editing, No deletes it, and Cancel returns at once.
                    // The three answers are tested one after another rather than with else, and
                    // each test reads the same dr value.
                    DialogResult dr = MessageBox.Show(@"What you want to do ?", @"Modify/Delete Record", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    if (dr == DialogResult.Yes)//For Modify condition
                    {
                        index = -1;
                        index = dgvCREDIT.CurrentCell.RowIndex;
                        // Column 22 marks a row as "Billed" or "Free". Only billed rows may be
                        // edited; free rows are added by item-fixed discounts and are handled
                        // through their billed row.
                        if (dgvCREDIT[22, index].FormattedValue.ToString().Equals("Billed"))
                        {
                            txtCode.Focus();
                            // Assigning a new code raises txtCode_TextChanged, which reloads the
                            // item details and idisctype from the database before the discount
                            // column is chosen further down.
                            txtCode.Text = dgvCREDIT[01, index].FormattedValue.ToString();
                            txtDescription.Text = dgvCREDIT[02, index].FormattedValue.ToString();
                            // The rate is taken again from the item master by description, POS
                            // code and firm, not from the grid. If no row matches, txtRate keeps
                            // whatever it held before.
                            string query = "select Rate from APOS_Item_Master where Description=@Description and POS_Code=@POS_Code and Firm=@Firm";
                            da = new SqlDataAdapter(query, con);
                            da.SelectCommand.Parameters.AddWithValue("@Description", txtDescription.Text.Trim());
                            da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                            ds = new DataSet();
                            da.Fill(ds, "APOS_Item_Master");
                            if (ds.Tables["APOS_Item_Master"].Rows.Count > 0)
                            {
                                txtRate.Text = ds.Tables["APOS_Item_Master"].Rows[0]["Rate"].ToString();
                            }
                            // Column 4 holds the quantity, and it is parsed from the grid's
                            // formatted text. A non-numeric value throws here and is reported by
                            // the catch blocks below.
                            numericUpDown1.Value = Convert.ToDecimal(dgvCREDIT[04, index].FormattedValue.ToString());
                            // For amount-type discounts the value comes from column 14, the column
                            // the totals loop sums into caldiscount. Otherwise it comes from
                            // column 12.
                            if (idisctype == "A - Amount")
                            {
                                txtDisc.Text = dgvCREDIT[14, index].FormattedValue.ToString();
                            }
                            else
                            {
                                txtDisc.Text = dgvCREDIT[12, index].FormattedValue.ToString();
                            }
                            numericUpDown1.Focus();
                            dgvCREDIT.ClearSelection();
                        }
                        else
                        {
                            MessageBox.Show(@"You can't Modify Free Item");
                        }
                    }
                    if (dr == DialogResult.No)//For Delete Condition
                    {
                        // count restarts at 1 so the renumbering loop after the delete gives the
                        // remaining rows the serial numbers 1, 2, 3 and so on.
                        count = 1;
                        index = dgvCREDIT.CurrentCell.RowIndex;
                        if (dgvCREDIT.Rows[index].Cells[22].FormattedValue.ToString().Equals("Billed"))
                        {
                            // tcode is the item code of the row being deleted. It is matched
                            // against discount codes and against column 23 of free rows to find a
                            // linked free item.
                            string tcode = dgvCREDIT.Rows[index].Cells[1].FormattedValue.ToString();

                            // Every discount code for this POS and firm is scanned, so the cost
                            // grows with the number of discounts defined.
                            string query = "select distinct Discount_Code from APOS_Discount_Master where POS_Code=@POS_Code and Firm=@Firm";
                            da = new SqlDataAdapter(query, con);
                            da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                            ds = new DataSet();
                            dt = new DataTable();
                            da.Fill(dt);
                            // foreach takes the table once, so the inner queries that reassign dt
                            // do not change which rows this loop walks.
                            foreach (DataRow dtrow in dt.AsEnumerable())
                            {
                                string query2 = "select Distinct Discount_Code,Discount_Status,From_Date,To_Date,Days,From_Time,To_Time,Applicable_On from APOS_Discount_Master where Discount_Code=@Discount_Code and Firm=@Firm";
                                da = new SqlDataAdapter(query2, con);
                                da.SelectCommand.Parameters.AddWithValue("@Discount_Code", dtrow["Discount_Code"].ToString());
                                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                ds = new DataSet();
                                dt = new DataTable();
                                da.Fill(dt);
                                foreach (DataRow dtrow1 in dt.AsEnumerable())
                                {
                                    // Only "ItemFixed" discounts attach a free item to a specific
                                    // item code, so only they are checked against tcode.
                                    if (dtrow1["Applicable_On"].ToString() == "ItemFixed")
                                    {
                                        string query3 = "select Code from APOS_Discount_Master where Discount_Code=@Discount_Code and Firm=@Firm";
                                        da = new SqlDataAdapter(query3, con);
                                        da.SelectCommand.Parameters.AddWithValue("@Discount_Code", dtrow["Discount_Code"].ToString());
                                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                        ds = new DataSet();
                                        dt = new DataTable();
                                        da.Fill(dt);
                                        foreach (DataRow dtrow3 in dt.AsEnumerable())
                                        {
                                            string dis_code_new = dtrow3["Code"].ToString();

                                            // A match means the deleted item carries this
                                            // item-fixed discount. Its Billed, Free_Qty and
                                            // Free_Item settings are loaded into the form fields
                                            // billed, fqty and freeitem.
                                            if (dis_code_new == tcode)
                                            {
                                                string query4 = "select Discount,Discount_Type,DiscRange_From,DiscRange_To,Billed,Free_Qty,Free_Item from APOS_Discount_Master where Code=@Code and Discount_Code=@Discount_Code and Firm=@Firm";
                                                da = new SqlDataAdapter(query4, con);
                                                da.SelectCommand.Parameters.AddWithValue("@Code", dis_code_new);
                                                da.SelectCommand.Parameters.AddWithValue("@Discount_Code", dtrow["Discount_Code"].ToString());
                                                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                                ds = new DataSet();
                                                // con is opened by hand around Fill and closed again
                                                // right after. Fill leaves an already open
                                                // connection open, so the explicit Close is what
                                                // releases it.
                                                con.Open();
                                                da.Fill(ds, "APOS_Discount_Master");
                                                con.Close();
                                                // The row found by query3 also matches this narrower
                                                // filter, so Rows[0] exists here.
                                                DataRow dr1 = ds.Tables["APOS_Discount_Master"].Rows[0];
                                                billed = dr1["Billed"].ToString();
                                                fqty = dr1["Free_Qty"].ToString();
                                                freeitem = dr1["Free_Item"].ToString();
                                                // Reads the free item's stock, free quantity,
                                                // description and rate into iqoh, ifqty,
                                                // fdescription and frate. Those fields are left
                                                // unchanged when the item master has no matching
                                                // row.
                                                string query5 = "select QOH,Free_Qty,Description,Rate from APOS_Item_Master where Item_Code=@Item_Code and POS_Code=@POS_Code and Firm=@Firm";
                                                da = new SqlDataAdapter(query5, con);
                                                da.SelectCommand.Parameters.AddWithValue("@Item_Code", freeitem);
                                                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                                                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                                ds = new DataSet();
                                                con.Open();
                                                da.Fill(ds, "APOS_Item_Master");
                                                con.Close();
                                                if (ds.Tables["APOS_Item_Master"].Rows.Count > 0)
                                                {
                                                    DataRow dr2 = ds.Tables["APOS_Item_Master"].Rows[0];
                                                    iqoh = dr2["QOH"].ToString();
                                                    ifqty = dr2["Free_Qty"].ToString();
                                                    fdescription = dr2["Description"].ToString();
                                                    frate = dr2["Rate"].ToString();
                                                }
                                            }
                                        }


                                    }
                                }
                            }
                            // A Billed setting of "0" or empty means the discount gives no free
                            // row, so only the selected row is removed.
                            if (!(billed == "0" || billed == ""))
                            {
                                int cindex = -1;
                                foreach (DataGridViewRow dgr in dgvCREDIT.Rows)
                                {
                                    // A linked free row must match on three columns: its code
                                    // equals freeitem, column 22 reads "Free", and column 23 holds
                                    // the deleted row's code. If several rows match, the last one
                                    // wins, because cindex is overwritten on each match.
                                    if (dgr.Cells[1].FormattedValue.ToString().Equals(freeitem) && dgr.Cells[22].FormattedValue.ToString().Equals("Free") && dgr.Cells[23].FormattedValue.ToString().Equals(tcode))
                                    {
                                        cindex = dgr.Index;
                                        code = dgvCREDIT[1, cindex].FormattedValue.ToString();
                                        billtype = dgvCREDIT[22, cindex].FormattedValue.ToString();
                                    }
                                }
                                // cindex stays -1 when no row matched, and that blocks the
                                // removal. The code and billtype checks repeat values already
                                // tested in the loop.
                                if ((code == freeitem) && (billtype == "Free" && cindex > -1))
                                {
                                    dgvCREDIT.Rows.RemoveAt(cindex);
                                }
                            }
                            dgvCREDIT.Rows.RemoveAt(index);


                            // All footer accumulators are reset and rebuilt from every remaining
                            // row, so the totals never depend on what the deleted row held.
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
                            for (int i = 0; i < dgvCREDIT.Rows.Count; i++)
                            {
                                //Total + Non Tax Total
                                subtotal = subtotal + Convert.ToDouble(dgvCREDIT.Rows[i].Cells[16].FormattedValue) + Convert.ToDouble(dgvCREDIT.Rows[i].Cells[24].FormattedValue);
                                // Column 9 is summed into subtotal1, which feeds the rounded net
                                // amount. The displayed subtotal instead adds columns 16 and 24.
                                subtotal1 = subtotal1 + Convert.ToDouble(dgvCREDIT.Rows[i].Cells[09].FormattedValue);
                                totalquan = totalquan + Convert.ToDouble(dgvCREDIT.Rows[i].Cells[04].FormattedValue);
                                caldiscount = caldiscount + Convert.ToDouble(dgvCREDIT.Rows[i].Cells[14].FormattedValue);
                                calVAT = calVAT + Convert.ToDouble(dgvCREDIT.Rows[i].Cells[15].FormattedValue);
                                totalTax = totalTax + Convert.ToDouble(dgvCREDIT.Rows[i].Cells[16].FormattedValue);
                                totalNonTax = totalNonTax + Convert.ToDouble(dgvCREDIT.Rows[i].Cells[24].FormattedValue);
                                totalcess = totalcess + Convert.ToDouble(dgvCREDIT.Rows[i].Cells[34].FormattedValue);
                                sgst = sgst + Convert.ToDouble(dgvCREDIT.Rows[i].Cells[28].FormattedValue);
                                cgst = cgst + Convert.ToDouble(dgvCREDIT.Rows[i].Cells[30].FormattedValue);
                                // Column 15 counts toward IGST only when column 17 holds one of
                                // the five listed IGST labels. For all other rows it still goes
                                // into calVAT.
                                if (dgvCREDIT.Rows[i].Cells[17].FormattedValue.ToString().Equals("IGST5") || dgvCREDIT.Rows[i].Cells[17].FormattedValue.ToString().Equals("IGST12") || dgvCREDIT.Rows[i].Cells[17].FormattedValue.ToString().Equals("IGST18") || dgvCREDIT.Rows[i].Cells[17].FormattedValue.ToString().Equals("IGST28") || dgvCREDIT.Rows[i].Cells[17].FormattedValue.ToString().Equals("IGST40"))
                                {
                                    igst = igst + Convert.ToDouble(dgvCREDIT.Rows[i].Cells[15].FormattedValue);
                                }
                            }
                            txtSTotal.Text = subtotal.ToString("0.00");
                            // The total is formatted with two decimals in the invariant culture so
                            // that '.' splits off exactly two cent digits. For example, 123.45
                            // gives values = 45.
                            string[] getsplit = subtotal1.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Split('.');
                            values = Convert.ToDouble(getsplit[1]);
                            // values is checked from the rounded text, so 123.999 formats as
                            // "124.00" and gives values 0. The net then becomes the whole part,
                            // 124, with no adjustment.
                            if (values == 0)
                            {
                                subtotal2 = Convert.ToDouble(getsplit[0]);
                                getroundValue = 0.00;
                            }
                            else if (valuetype == "Low")
                            {
                                // "Low" only rounds down. With roundvalue 50, 123.45 becomes 123
                                // with getroundValue -0.45, while 123.67 stays as it is.
                                if (values < roundvalue)
                                {
                                    subtotal2 = Math.Floor(subtotal1);
                                    getroundValue = -(values) / 100;

                                }
                                else
                                {
                                    subtotal2 = subtotal1;
                                    getroundValue = 0.00;
                                }

                            }
                            else if (valuetype == "Both")
                            {
                                // "Both" rounds down below roundvalue and up from it onward. With
                                // roundvalue 50, 123.45 becomes 123 (-0.45) and 123.67 becomes 124
                                // (+0.33).
                                if (values < roundvalue)
                                {
                                    subtotal2 = Math.Floor(subtotal1);
                                    getroundValue = -(values) / 100;
                                }
                                else
                                {
                                    subtotal2 = Math.Ceiling(subtotal1);
                                    getroundValue = (100 - values) / 100;
                                }

                            }
                            else if (valuetype == "High")
                            {
                                // "High" only rounds up, once the cents reach roundvalue. With
                                // roundvalue 50, 123.67 becomes 124 with getroundValue 0.33, while
                                // 123.45 stays as it is.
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
                                // Any other valuetype, including an empty one, leaves the net
                                // unrounded.
                                subtotal2 = subtotal1;
                                getroundValue = 0.00;
                            }
                            txtNAmount.Text = subtotal2.ToString("0.00");
                            txtTQuantity.Text = totalquan.ToString();
                            // The discount is always shown with a leading minus. A value that is
                            // already negative prints as is, and otherwise the "-0.00" format puts
                            // a literal '-' in front, so 12.5 shows as "-12.50".
                            if (caldiscount.ToString().Contains("-"))
                            {
                                txtDiscount.Text = caldiscount.ToString("0.00");
                            }
                            else
                            {
                                txtDiscount.Text = (caldiscount.ToString("-0.00"));
                            }
                            txtVAT.Text = calVAT.ToString("0.00");
                            nontaxamt = totalNonTax.ToString("0.00");
                            txtTaxAmt.Text = totalTax.ToString("0.00");
                            txtCess.Text = totalcess.ToString("0.00");
                            txtSGST.Text = sgst.ToString("0.00");
                            txtCGST.Text = cgst.ToString("0.00");
                            txtIGST.Text = igst.ToString("0.00");
                            for (int i = 0; i < dgvCREDIT.Rows.Count; i++)
                            {
                                // Serial numbers in column 0 are rewritten from 1 upward. After
                                // the loop, txtSNo holds one more than the last row number, ready
                                // for the next entry.
                                dgvCREDIT.Rows[i].Cells[0].Value = count.ToString();
                                count = count + 1;
                                txtSNo.Text = count.ToString();
                            }
                        }
                        else
                        {
                            MessageBox.Show(@"You can't delete free Item");
                        }
                        //For Getting at Last of the Record
                        if (dgvCREDIT.Rows.Count > 0)
                        {
                            // The last row is selected and made current whichever branch ran. When
                            // more than one row is left, the view also scrolls down one row.
                            int getrow = dgvCREDIT.Rows.Count - 1;
                            dgvCREDIT.Rows[getrow].Selected = true;
                            dgvCREDIT.CurrentCell = dgvCREDIT.Rows[getrow].Cells[0];
                            if (dgvCREDIT.Rows.Count > 1)
                            {
                                dgvCREDIT.FirstDisplayedScrollingRowIndex = dgvCREDIT.FirstDisplayedScrollingRowIndex + 1;
                            }
                        }
                        if (dgvCREDIT.Rows.Count > 0)
                        {
                            // The next serial number is the highest value in column 0 plus one.
                            // Convert.ToInt32 turns a null cell into 0, so an empty column 0 still
                            // gives 1.
                            int recMax = dgvCREDIT.Rows.Cast<DataGridViewRow>().Max(r => Convert.ToInt32(r.Cells[0].Value));
                            recMax = recMax + 1;
                            txtSNo.Text = recMax.ToString();
                        }
                        else
                        {
                            // With no rows left, numbering starts again at 1.
                            txtSNo.Text = "1";
                        }
                        // index is cleared so that later code does not treat a removed or finished
                        // row as still selected.
                        index = -1;
                        txtCode.Focus();
                    }
                    if (dr == DialogResult.Cancel)//For Cancel Condition
                    {
                        return;
                    }
                }
                else
                {
                    MessageBox.Show(@"YOU CAN'T DO ANYTHING IN CANCEL MODE");
                }
                return;
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // The finally block closes con on every path, including after a mid-query
                // exception. Closing a connection that is already closed is harmless.
                con.Close();
            }
        }
        #endregion

        #region TextBox
        /// <summary>
        /// Looks up whatever is typed in txtCode and refreshes the tax label, stock, cost, MRP,
        /// free quantity, discount type, opening rate and picture. When the box is empty or the
        /// lookup fails, the entry fields are reset to their defaults and index is set to -1.
        /// </summary>
        private void txtCode_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(txtCode.Text.Trim()))
                {
                    // The ITEMCODEBILLINGSEARCH procedure gets the same trimmed text in each of
                    // its item code, barcode, short code, description and EAN parameters, and only
                    // active items are asked for. It returns the resolved code in @ICODE and a
                    // message in @TEXTRETURN.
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
                    // Output parameters need explicit sizes. The codes and messages read back are
                    // limited to 20 and 35 characters.
                    cmd.Parameters.Add("@ICODE", SqlDbType.VarChar, 20);
                    cmd.Parameters.Add("@TEXTRETURN", SqlDbType.VarChar, 35);
                    cmd.Parameters["@ICODE"].Direction = ParameterDirection.Output;
                    cmd.Parameters["@TEXTRETURN"].Direction = ParameterDirection.Output;
                    con.Open();
                    cmd.ExecuteNonQuery();
                    con.Close();
                    // An empty @TEXTRETURN is the success signal. Anything else takes the reset
                    // branch below.
                    if (string.IsNullOrEmpty(cmd.Parameters["@TEXTRETURN"].Value.ToString()))
                    {
                        geticode = cmd.Parameters["@ICODE"].Value.ToString();


                        string query = "select Tax,Purchase_Tax,IMActAltUOM,IMUnitConversion,UOM,IMAlterUOM from APOS_Item_Master where Item_Code=@Item_Code and POS_Code=@POS_Code and Firm=@Firm";
                        da = new SqlDataAdapter(query, con);
                        da.SelectCommand.Parameters.AddWithValue("@Item_Code", geticode);
                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dsITEMTAX = new DataSet();
                        da.Fill(dsITEMTAX, "APOS_Item_Master");
                        if (dsITEMTAX.Tables["APOS_Item_Master"].Rows.Count > 0)
                        {

                            uom = dsITEMTAX.Tables["APOS_Item_Master"].Rows[0]["UOM"].ToString();
                            alteruom = dsITEMTAX.Tables["APOS_Item_Master"].Rows[0]["IMAlterUOM"].ToString();
                            // IMActAltUOM must read as "True" or "False" and IMUnitConversion must
                            // parse as a number, or a FormatException stops the handler and is
                            // reported by the catch below.
                            imactaltuom = Convert.ToBoolean(dsITEMTAX.Tables["APOS_Item_Master"].Rows[0]["IMActAltUOM"].ToString());
                            conversionunit = Convert.ToDouble(dsITEMTAX.Tables["APOS_Item_Master"].Rows[0]["IMUnitConversion"].ToString());

                            label55.Text = dsITEMTAX.Tables["APOS_Item_Master"].Rows[0]["Tax"].ToString();
                           
                        }
                        else
                        {
                            label55.Text = "";
                        }
                        // Stock and price details come from the purchase master for the default
                        // location defloc, not from the POS code used in the item master query.
                        string query1 = "select FQOH,ReOrder_Level,QOH,Free_Qty,Purchase_Cost,PRDIMAGE,MRP,OpnRate,Disc_Type from APOS_PurchaseMaster where Item_Code=@Item_Code and Location=@Location and Firm=@Firm";
                        da = new SqlDataAdapter(query1, con);
                        da.SelectCommand.Parameters.AddWithValue("@Item_Code", geticode);
                        da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                        dsPUROPN = new DataSet();
                        da.Fill(dsPUROPN, "APOS_PurchaseMaster");
                        if (dsPUROPN.Tables["APOS_PurchaseMaster"].Rows.Count > 0)
                        {

                            label47.Text = dsPUROPN.Tables["APOS_PurchaseMaster"].Rows[0]["Purchase_Cost"].ToString();
                            label49.Text = dsPUROPN.Tables["APOS_PurchaseMaster"].Rows[0]["QOH"].ToString();
                            // With an alternate unit active, the stock label shows both units. For
                            // example, QOH 2.5 with conversion 12, UOM "BOX" and alternate "PCS"
                            // reads "2 BOX / 30 PCS".
                            if (imactaltuom == true)
                            {
                                muom = Math.Floor(Convert.ToDouble(label49.Text));
                                malteruom = Math.Round(Convert.ToDouble(label49.Text) * conversionunit);
                                label49.Text = muom + " " + uom + " / " + malteruom + " " + alteruom;
                            }

                            label22.Text = dsPUROPN.Tables["APOS_PurchaseMaster"].Rows[0]["MRP"].ToString();
                            label51.Text = dsPUROPN.Tables["APOS_PurchaseMaster"].Rows[0]["Free_Qty"].ToString();
                            // idisctype set here decides which grid column ROWSELECTION loads into
                            // txtDisc when a row is modified.
                            idisctype = dsPUROPN.Tables["APOS_PurchaseMaster"].Rows[0]["Disc_Type"].ToString();
                            if (idisctype == "A - Amount")
                            {
                                labelDisc.Text = "Disc.(Amt)";

                            }
                            crate = dsPUROPN.Tables["APOS_PurchaseMaster"].Rows[0]["OpnRate"].ToString();
                            // The old picture is cleared first so that an item with no stored
                            // image shows none.
                            PRODUCTPIC.Image = null;
                            if (dsPUROPN.Tables["APOS_PurchaseMaster"].Rows[0]["PRDIMAGE"] != DBNull.Value)
                            {
                                photo_aray = (byte[])dsPUROPN.Tables["APOS_PurchaseMaster"].Rows[0]["PRDIMAGE"];
                                // Image.FromStream keeps reading from its stream, so the stream
                                // has to stay open while PRODUCTPIC shows the image.
                                System.IO.MemoryStream ms = new System.IO.MemoryStream(photo_aray);
                                PRODUCTPIC.Image = System.Drawing.Image.FromStream(ms);
                            }

                        }
                        else
                        {
                            label47.Text = "";
                            label49.Text = "";
                            label51.Text = "";
                            label22.Text = "";
                            labelDisc.Text = "Disc.(%)";
                            PRODUCTPIC.Image = null;
                        }
                    }
                    else
                    {
                        // The search found nothing, so every entry field and info label goes back
                        // to its default, the UOM list is emptied and index is cleared.
                        txtDescription.Text = "";
                        txtRate.Text = "0";
                        txtQOH.Text = "";
                        txtMRP.Text = "";
                        numericUpDown1.Value = 1;
                        lbluc.Text = "";
                        txtDisc.Text = "0";
                        label47.Text = "0.00";
                        label49.Text = "0";
                        label51.Text = "0";
                        label22.Text = "0";
                        label66.Text = "0.00";
                        label55.Text = "";
                        labelDisc.Text = "Disc.(%)";
                        cmbUOM.Items.Clear();
                        lblUNITTYPE.Text = "MU";
                        getserilano = "";
                        index = -1;
                        PRODUCTPIC.Image = null;
                    }
                }
                else
                {
                    // Same reset as for a failed search, applied when txtCode is blank or only
                    // spaces.
                    txtDescription.Text = "";
                    txtRate.Text = "0";
                    txtQOH.Text = "";
                    txtMRP.Text = "";
                    numericUpDown1.Value = 1;
                    lbluc.Text = "";
                    txtDisc.Text = "0";
                    label47.Text = "0.00";
                    label49.Text = "0";
                    label51.Text = "0";
                    label22.Text = "0";
                    label66.Text = "0.00";
                    label55.Text = "";
                    labelDisc.Text = "Disc.(%)";
                    cmbUOM.Items.Clear();
                    lblUNITTYPE.Text = "MU";
                    getserilano = "";
                    index = -1;
                    PRODUCTPIC.Image = null;
                }
            }
            catch (SqlException ex)
            {

                MessageBox.Show(ex.Message.ToString(), @"Error - 10920", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(), @"Error - 10924", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                con.Close();
            }
        }
        #endregion

        #region Button
        /// <summary>
        /// Closes the overall-discount panel if it is open and puts back the "OVERALL DISCOUNT"
        /// caption. btnODisc_Click reads that caption to decide whether to open or close the panel
        /// next time. Both branches do the same thing, whatever is in txtAllDiscount.
        /// </summary>
        private void btnDBill_Click(object sender, EventArgs e)
        {
            cmbRID.Focus();
            if (groupBox1.Visible)//For invoice wise discount
            {
                if (string.IsNullOrEmpty(txtAllDiscount.Text.Trim()))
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
        }

        /// <summary>
        /// Returns the form to item entry: row headers and the serial column become visible, code
        /// entry and item help are enabled, and saving is disabled until it is enabled again
        /// elsewhere.
        /// </summary>
        private void btnBack_Click(object sender, EventArgs e)
        {
            try
            {
                dgvCREDIT.RowHeadersVisible = true;
                dgvCREDIT.Columns[00].Visible = true;
                txtCode.Enabled = true;
                pbITEMHELP.Enabled = true;
                btnSaveBill.Enabled = false;
                txtCode.Focus();
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.ToString());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            finally
            {
                con.Close();
            }
        }
        #endregion

        private void btnODisc_Click(object sender, EventArgs e)
        {
            try
            {
                tbillamt = 0;
                for (int i = 0; i < dgvCREDIT.Rows.Count; i++)
                {
                    tbillamt = tbillamt + Convert.ToDouble(dgvCREDIT.Rows[i].Cells[9].Value);
                }
                txtAllDiscount.Focus();
                txtAllDiscount.Select();
                // The button caption doubles as the open or closed state of the discount panel, so
                // the caption text must match exactly.
                if (btnODisc.Text == @"OVERALL DISCOUNT")
                {
                    groupBox1.Visible = true;
                    btnODisc.Text = @"DONE";
                    txtAllDiscount.Select();
                    txtAllDiscount.Focus();
                }
                else
                {
                    groupBox1.Visible = false;
                    btnODisc.Text = @"OVERALL DISCOUNT";
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Lets through only digits, control keys such as backspace, and a single decimal point.
        /// </summary>
        private void txtAllDiscount_KeyPress(object sender, KeyPressEventArgs e)
        {
            // A second '.' is rejected when the box already holds one.
            if (e.KeyChar == '.')
            {
                if (txtAllDiscount.Text.Contains('.'))
                {
                    e.Handled = true;
                }
            }
            else if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && e.KeyChar != '.')
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Turns the percent in txtAllDiscount into a discount amount and a net amount, then rounds
        /// the net. A blank, zero, or 100-or-more percent resets both discount boxes to 0.
        /// </summary>
        private void txtAllDiscount_Leave(object sender, EventArgs e)
        {
            try
            {
                double discountvalue = 0;
                // With no discount, the net is tbillamt plus commper percent. For example, 1000
                // with commper 2 gives 1020.00.
                if (string.IsNullOrEmpty(txtAllDiscount.Text.Trim()))
                {
                    txtAllDiscount.Text = "0";
                    txtNAmount.Text = (tbillamt + (tbillamt) * Convert.ToDouble(commper) / 100).ToString("0.00");
                    txtAmountDisc.Text = "0";
                }
                else if (Convert.ToDouble(txtAllDiscount.Text.Trim()) >= 100 || txtAllDiscount.Text.Trim() == "0.00" || txtAllDiscount.Text.Trim() == "0")
                {
                    // A percent of 100 or more is treated like no discount rather than being
                    // capped.
                    txtAllDiscount.Text = "0";
                    txtNAmount.Text = (tbillamt + (tbillamt) * Convert.ToDouble(commper) / 100).ToString("0.00");
                    txtAmountDisc.Text = "0";

                }
                else
                {
                    txtAllDiscount.Text = txtAllDiscount.Text.Trim();
                    // The percent is applied to the snapshot total and commper is then added on
                    // the discounted amount: bill 1000, 10% and commper 2 gives a discount of 100
                    // and a net of 900 + 18 = 918.00.
                    discountvalue = (tbillamt * Convert.ToDouble(txtAllDiscount.Text.Trim())) / 100;
                    txtNAmount.Text = ((tbillamt - discountvalue) + (tbillamt - discountvalue) * Convert.ToDouble(commper) / 100).ToString("0.00");
                    txtAmountDisc.Text = discountvalue.ToString("0.00");
                }
                //To get the Discount Round from settings#


                double amt = 0;
                double new_val = 0;

                // The net is parsed back from the text just written, so rounding starts from a
                // value that already has two decimals.
                amt = Convert.ToDouble(txtNAmount.Text.Trim());


                // The same cent split as in ROWSELECTION. For example, 918.40 gives values = 40.
                string[] getsplit = amt.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Split('.');
                values = Convert.ToDouble(getsplit[1]);

                // Uses the same Low, Both and High rules as ROWSELECTION. There is no separate
                // zero-cent branch here, but a zero cent value ends with an unchanged net under
                // every mode.
                if (valuetype == "Low")
                {
                    if (values < roundvalue)
                    {
                        new_val = Math.Floor(amt);
                        getroundValue = -(values) / 100;

                    }
                    else
                    {
                        new_val = amt;
                        getroundValue = 0.00;
                    }

                }
                else if (valuetype == "Both")
                {
                    if (values < roundvalue)
                    {
                        new_val = Math.Floor(amt);
                        getroundValue = -(values) / 100;
                    }
                    else
                    {
                        new_val = Math.Ceiling(amt);
                        getroundValue = (100 - values) / 100;
                    }

                }
                else if (valuetype == "High")
                {
                    if (values >= roundvalue)
                    {
                        new_val = Math.Ceiling(amt);
                        getroundValue = (100 - values) / 100;
                    }
                    else
                    {
                        new_val = amt;
                        getroundValue = 0.00;
                    }

                }
                else
                {
                    new_val = amt;
                    getroundValue = 0.00;
                }



                txtNAmount.Text = new_val.ToString("0.00");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// The amount-discount box accepts digits and control keys only, so whole amounts can be
        /// typed but not decimals.
        /// </summary>
        private void txtAmountDisc_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Turns a fixed discount amount into the matching percent and a net amount, then applies
        /// the same rounding as the percent path. It relies on tbillamt already being set by
        /// btnODisc_Click.
        /// </summary>
        private void txtAmountDisc_Leave(object sender, EventArgs e)
        {
            double amountdis, amountdis1, amountdis3;
            try
            {
                double amountdis2 = 0;
                // Both discount boxes reset to 0 when the subtotal box is blank or no amount was
                // entered.
                if (string.IsNullOrEmpty(txtSTotal.Text.Trim()))
                {
                    txtAllDiscount.Text = "0";
                    txtNAmount.Text = (tbillamt + (tbillamt) * Convert.ToDouble(commper) / 100).ToString("0.00");
                    txtAmountDisc.Text = "0";
                }
                else if (string.IsNullOrEmpty(txtAmountDisc.Text.Trim()))
                {
                    txtAllDiscount.Text = "0";
                    txtNAmount.Text = (tbillamt + (tbillamt) * Convert.ToDouble(commper) / 100).ToString("0.00");
                    txtAmountDisc.Text = "0";
                }
                else
                {
                    amountdis3 = Convert.ToDouble(txtAmountDisc.Text.Trim());
                    // amountdis is the share of the bill left after the discount, and amountdis1
                    // is the discount percent. For example, 150 off 1000 gives 85 and then 15.
                    amountdis = ((Convert.ToDouble(tbillamt) - amountdis3) / tbillamt) * 100;
                    amountdis1 = 100 - amountdis;
                    // An amount larger than the bill gives a percent above 100, and both discount
                    // boxes are then cleared.
                    if (amountdis1 > 100)
                    {
                        txtAmountDisc.Text = "";
                        txtAllDiscount.Text = "";
                    }
                    else
                    {
                        // dir sets the number of decimals through the "N" format. dir 2 shows 15
                        // as "15.00" and groups thousands by culture.
                        txtAllDiscount.Text = amountdis1.ToString("N" + dir);
                    }
                    amountdis2 = tbillamt - amountdis3;
                    // As in the percent path, commper is added on the discounted amount: bill
                    // 1000, 150 off, commper 2 gives 850 + 17 = 867.00.
                    txtNAmount.Text = (amountdis2 + (amountdis2) * Convert.ToDouble(commper) / 100).ToString("0.00");
                }
                //To get the Discount Round from settings#


                double amt = 0;
                double new_val = 0;

                amt = Convert.ToDouble(txtNAmount.Text.Trim());


                string[] getsplit = amt.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Split('.');
                values = Convert.ToDouble(getsplit[1]);

                // Same cent rounding as in txtAllDiscount_Leave. For example, 867.00 has zero
                // cents and stays unchanged.
                if (valuetype == "Low")
                {
                    if (values < roundvalue)
                    {
                        new_val = Math.Floor(amt);
                        getroundValue = -(values) / 100;

                    }
                    else
                    {
                        new_val = amt;
                        getroundValue = 0.00;
                    }

                }
                else if (valuetype == "Both")
                {
                    if (values < roundvalue)
                    {
                        new_val = Math.Floor(amt);
                        getroundValue = -(values) / 100;
                    }
                    else
                    {
                        new_val = Math.Ceiling(amt);
                        getroundValue = (100 - values) / 100;
                    }

                }
                else if (valuetype == "High")
                {
                    if (values >= roundvalue)
                    {
                        new_val = Math.Ceiling(amt);
                        getroundValue = (100 - values) / 100;
                    }
                    else
                    {
                        new_val = amt;
                        getroundValue = 0.00;
                    }

                }
                else
                {
                    new_val = amt;
                    getroundValue = 0.00;
                }



                txtNAmount.Text = new_val.ToString("0.00");
                // Focus moves to the close button so the next key press can close the discount
                // panel.
                btnDBill.Focus();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Works only when reorder is "True". It stops timer2 and timer3, then lists every purchase
        /// master item whose ReOrder_Level is above its FQOH.
        /// </summary>
        private void toolStripAlert_Click(object sender, EventArgs e)
        {
            if (reorder == "True")
            {
                timer2.Stop();
                timer3.Stop();
                string query1 = "select Item_Code,Item_Description from APOS_PurchaseMaster where ReOrder_Level>FQOH";
                da = new SqlDataAdapter(query1, con);
                dt = new DataTable();
                da.Fill(dt);
                StringBuilder b = new StringBuilder();
                foreach (DataRow row in dt.Rows)
                {
                    foreach (DataColumn column in dt.Columns)
                    {
                        // Each row adds one line per column, a newline then the column name, a tab
                        // and the value. Two columns give two lines per item.
                        b.Append("\n" + column.ColumnName.ToString() + "\t" + row[column.ColumnName].ToString());
                    }
                }
                // The message box is shown only when at least one item needs reordering.
                if (b.ToString() != "")
                {
                    MessageBox.Show(b.ToString(), @"Reorder Level Warning", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        #region ToolStrip
        /// <summary>
        /// Starts a new entry through getClear.
        /// </summary>
        private void toolStripNew_Click(object sender, EventArgs e)
        {
            getClear();
        }
        #endregion

        #region PictureBox
        /// <summary>
        /// Opens the FormList help window for "CI Sale Return" with the current firm and session,
        /// owned by this form. Show returns at once, so this handler does not wait for a choice.
        /// </summary>
        private void pictureBox1_Click(object sender, EventArgs e)
        {
            helptext = "CI Sale Return";
            FormList fr = new FormList(this);
            fr.TXTSPDATA(helptext, firm, session);
            fr.Owner = this;
            fr.Show();
        }


        #endregion

        #region PictureBox
        /// <summary>
        /// Hides the code tooltip, focuses txtCode and opens the ListofUser item list with the "SR
        /// Code" key, POS code, firm and session. The window is modeless and owned by this form.
        /// </summary>
        private void pbITEMHELP_Click(object sender, EventArgs e)
        {
            tooltip.Hide(txtCode);
            txtCode.Focus();

            str2 = "SR Code";
            ListofUser frm = new ListofUser(this);
            frm.TXTAData(str2, getposcode, firm, session);
            frm.Owner = this;
            frm.Show();
        }



        #endregion
    }
}
