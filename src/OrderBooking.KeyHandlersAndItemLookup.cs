/*
 * Filters keystrokes on the order-booking form and, when the item-code box loses focus, turns
 * whatever was typed into an item and loads its stock, rate, tax and unit data into the form.
 * Control runs txtCode_Leave, then the ITEMCODEBILLINGSEARCH stored procedure, then get(), which
 * fills fields and controls in order and ends in GETDISCOUNT. COUNTQOH always runs last and shows
 * remaining stock by subtracting quantities already billed in the dgvOE grid. Every method shares
 * the single connection con, and each opens and closes it around one command because
 * SqlConnection.Open throws on a connection that is already open. Unit fields set by get() (uom,
 * imactaltuom, conversionunit) decide which branch COUNTQOH takes.
 */
using System;
using System.ComponentModel;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Drawing;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace POS
{
    public partial class OrderBooking : Form
    {
        /// <summary>
        /// When ochar is the exact string "True", every key passes. Otherwise only letters, control
        /// keys such as Backspace, and whitespace get through, and digits and punctuation are
        /// dropped by setting Handled.
        /// </summary>
        private void txtCustName_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (ochar == "True")
            {
                e.Handled = false;
                return;
            }
            if (!char.IsLetter(e.KeyChar) && !char.IsControl(e.KeyChar) && !char.IsWhiteSpace(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Accepts only digits and control keys, so a decimal point or a minus sign cannot be typed
        /// into the amount.
        /// </summary>
        private void txtTotalAmount_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Marks the key handled only when disctype is exactly "Fixed". Any other value, including
        /// null, leaves Handled false.
        /// </summary>
        private void txtDisc_KeyDown(object sender, KeyEventArgs e)
        {
            if (disctype == "Fixed")
            {
                e.Handled = true;
            }
            else
            {
                e.Handled = false;
            }
        }

        private void txtRate_TextChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Dropping every typed character means the combo value can change only through its list,
        /// not by typing.
        /// </summary>
        private void cmbSettMode_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Swallows Delete so the selected text cannot be erased from the keyboard. The
        /// cmbOOperation and cmbOBooking handlers below repeat this pattern.
        /// </summary>
        private void cmbPOS_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                e.Handled = true;
            }
        }

        private void cmbOOperation_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void cmbOOperation_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                e.Handled = true;
            }
        }

        private void cmbOBooking_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void cmbOBooking_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Typed characters are rejected here and Delete/Backspace in the KeyDown handler below, so
        /// the customer code can change only when code assigns it.
        /// </summary>
        private void txtCustCode_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void txtCustCode_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// The order number and the computed totals below (sub total, discount, tax, VAT, other
        /// tax, net amount, serial number) all block Delete and Backspace this way.
        /// </summary>
        private void txtOrderNo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                e.Handled = true;
            }
        }

        private void txtSTotal_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                e.Handled = true;
            }
        }

        private void txtDiscount_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                e.Handled = true;
            }
        }

        private void txtTaxAmt_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                e.Handled = true;
            }
        }

        private void txtVAT_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                e.Handled = true;
            }
        }

        private void txtOtherTax_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                e.Handled = true;
            }
        }

        private void txtNAmount_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                e.Handled = true;
            }
        }

        private void txtSNo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                e.Handled = true;
            }
        }

        private void txtDescription_KeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Resolves the typed text to an item code when focus leaves the box, then loads the item
        /// through get(). Stock labels are refreshed in finally on every path.
        /// </summary>
        private void txtCode_Leave(object sender, EventArgs e)
        {
            try
            {
                // Nothing is looked up while dgvProductList is shown or the box is blank. In that
                // case only the finally block runs.
                if (!dgvProductList.Visible && !string.IsNullOrEmpty(txtCode.Text.Trim()))
                {
                    // The same trimmed text is sent as item code, barcode, short code, description
                    // and EAN code, so the procedure can match it against any of them, limited to
                    // active items of this POS code and firm.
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
                    // The output sizes are 20 and 35 characters. @ICODE receives the resolved
                    // code, and a non-empty @TEXTRETURN is treated as "not found" below.
                    cmd.Parameters.Add("@ICODE", SqlDbType.VarChar, 20);
                    cmd.Parameters.Add("@TEXTRETURN", SqlDbType.VarChar, 35);
                    cmd.Parameters["@ICODE"].Direction = ParameterDirection.Output;
                    cmd.Parameters["@TEXTRETURN"].Direction = ParameterDirection.Output;
                    // The connection is closed straight after the call because get() opens con
                    // again for its count query, and Open would throw on a connection left open.
                    con.Open();
                    cmd.ExecuteNonQuery();
                    con.Close();
                    // A NULL output is DBNull, whose ToString is empty, so it also counts as
                    // success.
                    if (string.IsNullOrEmpty(cmd.Parameters["@TEXTRETURN"].Value.ToString()))
                    {
                        // Replaces the typed text with the resolved code, so get() and COUNTQOH
                        // query by the item code even when a barcode or description was entered.
                        txtCode.Text = cmd.Parameters["@ICODE"].Value.ToString();
                        @get();
                    }
                    else
                    {
                        // Resets the entry line to defaults: rate and discount "0", quantity 1
                        // with no decimals, no picture. Focus then returns to the code box for
                        // another try.
                        MessageBox.Show("Item Code Not Found or Not Active");
                        txtCode.Text = "";
                        txtDescription.Text = "";
                        txtCode.Text = "";
                        txtRate.Text = "0";
                        txtQOH.Text = "";
                        txtMRP.Text = "";
                        numericUpDown3.Value = 1m;
                        numericUpDown3.DecimalPlaces = 0;
                        PRODUCTPIC.Image = null;
                        txtDisc.Text = "0";
                        txtCode.Focus();
                    }
                }
            }
            catch (SqlException ex)
            {
                // The two captions tell a database error apart from any other failure.
                MessageBox.Show(ex.Message, "ERROR 10747", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 10751", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                // Because txtCode is empty after a failed lookup, COUNTQOH then only resets cquan
                // and leaves the stock labels unchanged.
                COUNTQOH();
                con.Close();
            }
        }

        /// <summary>
        /// Computes how much stock is left for the current item after the quantities already billed
        /// on this order, and writes it to lblCurrQOH (all stock) and lblCurrQOHMRP (stock at the
        /// MRP shown in txtMRP).
        /// </summary>
        private void COUNTQOH()
        {
            try
            {
                searchvalue = txtCode.Text.Trim();
                int rowIndex = -1;
                double stock = 0.0;
                double mrpStock = 0.0;
                double mrpBilledQty = 0.0;
                double uomQty = 0.0;
                double uomQtyInAlter = 0.0;
                double alterQty = 0.0;
                double mrpUomQty = 0.0;
                double mrpUomQtyInAlter = 0.0;
                double mrpAlterQty = 0.0;
                // cquan is a field, so it is reset on every call before it sums billed quantities
                // in single-unit mode.
                cquan = 0.0;
                if (!string.IsNullOrEmpty(txtCode.Text.Trim()))
                {
                    // Items with an active alternate unit keep separate totals per unit. Other
                    // items add up one quantity.
                    if (imactaltuom)
                    {
                        foreach (DataGridViewRow item in dgvOE.Rows)
                        {
                            // For rows billed in the primary unit, uomQty adds the quantity and
                            // uomQtyInAlter adds it converted by the row's U_C. Rows of 3 and 1
                            // with U_C 12 give uomQty 4 and uomQtyInAlter 48.
                            if (item.Cells["Item_Code"].FormattedValue.ToString().Equals(searchvalue) && item.Cells["Item_Type"].FormattedValue.ToString().Equals("Billed") && item.Cells["S_UOM"].FormattedValue.ToString().Equals(uom))
                            {
                                rowIndex = item.Index;
                                uomQty += Convert.ToDouble(dgvOE["Item_Qty", rowIndex].FormattedValue.ToString());
                                uomQtyInAlter += Convert.ToDouble(dgvOE["Item_Qty", rowIndex].FormattedValue.ToString()) * Convert.ToDouble(dgvOE["U_C", rowIndex].FormattedValue);
                            }
                            // Rows billed in the alternate unit are summed without conversion.
                            if (item.Cells["Item_Code"].FormattedValue.ToString().Equals(searchvalue) && item.Cells["Item_Type"].FormattedValue.ToString().Equals("Billed") && item.Cells["S_UOM"].FormattedValue.ToString().Equals(alteruom))
                            {
                                rowIndex = item.Index;
                                alterQty += Convert.ToDouble(dgvOE["Item_Qty", rowIndex].FormattedValue.ToString());
                            }
                            // The MRP-limited totals match Item_MRP against txtMRP as text, so
                            // "50" and "50.00" count as different MRPs.
                            if (item.Cells["Item_Code"].FormattedValue.ToString().Equals(searchvalue) && item.Cells["Item_Type"].FormattedValue.ToString().Equals("Billed") && item.Cells["Item_MRP"].FormattedValue.ToString().Equals(txtMRP.Text.Trim()) && item.Cells["S_UOM"].FormattedValue.ToString().Equals(uom))
                            {
                                rowIndex = item.Index;
                                mrpUomQty += Convert.ToDouble(dgvOE["Item_Qty", rowIndex].FormattedValue.ToString());
                                mrpUomQtyInAlter += Convert.ToDouble(dgvOE["Item_Qty", rowIndex].FormattedValue.ToString()) * Convert.ToDouble(dgvOE["U_C", rowIndex].FormattedValue);
                            }
                            if (item.Cells["Item_Code"].FormattedValue.ToString().Equals(searchvalue) && item.Cells["Item_Type"].FormattedValue.ToString().Equals("Billed") && item.Cells["Item_MRP"].FormattedValue.ToString().Equals(txtMRP.Text.Trim()) && item.Cells["S_UOM"].FormattedValue.ToString().Equals(alteruom))
                            {
                                rowIndex = item.Index;
                                mrpAlterQty += Convert.ToDouble(dgvOE["Item_Qty", rowIndex].FormattedValue.ToString());
                            }
                        }
                    }
                    else
                    {
                        foreach (DataGridViewRow item2 in dgvOE.Rows)
                        {
                            // Single-unit mode: cquan sums all billed rows for the code, and
                            // mrpBilledQty sums only those at the shown MRP. A null cell Value
                            // throws here and ends up in the catch, leaving the labels unchanged.
                            if (item2.Cells["Item_Code"].FormattedValue.ToString().Equals(searchvalue) && item2.Cells["Item_Type"].FormattedValue.ToString().Equals("Billed"))
                            {
                                rowIndex = item2.Index;
                                cquan += Convert.ToDouble(dgvOE["Item_Qty", rowIndex].Value.ToString());
                            }
                            if (item2.Cells["Item_Code"].FormattedValue.ToString().Equals(searchvalue) && item2.Cells["Item_Type"].FormattedValue.ToString().Equals("Billed") && item2.Cells["Item_MRP"].FormattedValue.ToString().Equals(txtMRP.Text.Trim()))
                            {
                                rowIndex = item2.Index;
                                mrpBilledQty += Convert.ToDouble(dgvOE["Item_Qty", rowIndex].Value.ToString());
                            }
                        }
                    }
                    // Picks the starting stock. A blank lblStock means zero. Alternate-unit mode
                    // copies muom and the related fields into the working fields. Otherwise
                    // lblStock and txtQOH are parsed, so the MRP stock comes from txtQOH.
                    if (string.IsNullOrEmpty(lblStock.Text.Trim()))
                    {
                        stock = 0.0;
                        mrpStock = 0.0;
                    }
                    else if (imactaltuom)
                    {
                        mcuom = muom;
                        mcalteruom = malteruom;
                        mrpcuom = mrpuom;
                        mrpcalteruom = mrpalteruom;
                    }
                    else
                    {
                        stock = Convert.ToDouble(lblStock.Text.Trim());
                        mrpStock = Convert.ToDouble(txtQOH.Text.Trim());
                    }
                    // rowIndex stays -1 only when no grid row matched, so the starting stock is
                    // shown unchanged. Any match leaves it at the last matched row, and its value
                    // is used only as that flag.
                    if (rowIndex == -1)
                    {
                        if (imactaltuom)
                        {
                            // The alternate-unit label reads "<qty> <uom> / <qty> <alteruom>".
                            lblCurrQOH.Text = muom + " " + uom + " / " + malteruom + " " + alteruom;
                            lblCurrQOHMRP.Text = mrpuom + " " + uom + " / " + mrpalteruom + " " + alteruom;
                        }
                        else
                        {
                            lblCurrQOH.Text = stock.ToString("0.00");
                            lblCurrQOHMRP.Text = mrpStock.ToString("0.00");
                        }
                    }
                    else if (imactaltuom)
                    {
                        // Converts everything to alternate units, subtracts what is billed,
                        // converts back and rounds down. With muom 5, conversion 12, uomQty 2 and
                        // alterQty 5: (60 − 24 − 5) / 12 = 2.58, floored to 2.
                        mcuom = Math.Floor((muom * conversionunit - uomQty * conversionunit - alterQty) / conversionunit);
                        // With malteruom 60 and the numbers above: 60 − 5 − 24 = 31 alternate
                        // units left.
                        mcalteruom = malteruom - alterQty - uomQtyInAlter;
                        // If the alternate remainder is an exact multiple of the conversion unit,
                        // the floored figure is kept. Otherwise it is recomputed by integer
                        // division: 31 % 12 = 7, so 31 / 12 gives 2. A zero conversion unit makes
                        // % return NaN and sends control to the else branch, where the integer
                        // division throws and the catch leaves the labels unchanged.
                        if (mcalteruom % conversionunit == 0.0 || mcalteruom % conversionunit == 0.0)
                        {
                            mcuom = Math.Floor((muom * conversionunit - uomQty * conversionunit - alterQty) / conversionunit);
                        }
                        else
                        {
                            mcuom = Convert.ToDouble(Convert.ToInt32(mcalteruom) / Convert.ToInt32(conversionunit));
                        }
                        lblCurrQOH.Text = mcuom + " " + uom + " / " + mcalteruom + " " + alteruom;
                        // The same calculation is repeated on the MRP-limited quantities for
                        // lblCurrQOHMRP.
                        mrpcuom = Math.Floor((mrpuom * conversionunit - mrpUomQty * conversionunit - mrpAlterQty) / conversionunit);
                        mrpcalteruom = mrpalteruom - mrpAlterQty - mrpUomQtyInAlter;
                        if (mrpcalteruom % conversionunit == 0.0 || mrpcalteruom % conversionunit == 0.0)
                        {
                            mrpcuom = Math.Floor((mrpuom * conversionunit - mrpUomQty * conversionunit - mrpAlterQty) / conversionunit);
                        }
                        else
                        {
                            mrpcuom = Convert.ToDouble(Convert.ToInt32(mrpcalteruom) / Convert.ToInt32(conversionunit));
                        }
                        lblCurrQOHMRP.Text = mrpcuom + " " + uom + " / " + mrpcalteruom + " " + alteruom;
                    }
                    else
                    {
                        // Single-unit example: stock 20 with 3.5 billed shows "16.50".
                        lblCurrQOH.Text = (stock - Convert.ToDouble(cquan)).ToString("0.00");
                        lblCurrQOHMRP.Text = (mrpStock - Convert.ToDouble(mrpBilledQty)).ToString("0.00");
                    }
                }
            }
            catch (SqlException ex)
            {
                // Exceptions are discarded, so a failure leaves both labels showing their previous
                // text.
                ex.ToString();
            }
            catch (Exception ex2)
            {
                ex2.ToString();
            }
            finally
            {
                // Close on an already closed SqlConnection does not throw, so this line works
                // whether or not con was opened.
                con.Close();
            }
        }

        /// <summary>
        /// Loads the current item in this order: stock data for the location, item master details,
        /// a check for several stored rates, an order-type rate override, and the quantity decimal
        /// places, ending with GETDISCOUNT. A later step can overwrite txtRate set by an earlier
        /// one.
        /// </summary>
        protected void get()
        {
            try
            {
                // Only the first row for the code, location (defloc) and firm is used.
                string selectCommandText = "select Item_Code,FQOH,Expire,QOH,Free_Qty,Purchase_Cost,IType,PRDIMAGE,CessPer,ReOrder_Level,Disc_Type,MRP from APOS_PurchaseMaster where Item_Code=@Item_Code and Location=@Location and Firm=@Firm";
                da = new SqlDataAdapter(selectCommandText, con);
                da.SelectCommand.Parameters.AddWithValue("@Item_Code", txtCode.Text.Trim());
                da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                dsPURITEM = new DataSet();
                da.Fill(dsPURITEM, "APOS_PurchaseMaster");
                if (dsPURITEM.Tables["APOS_PurchaseMaster"].Rows.Count > 0)
                {
                    resultqoh = dsPURITEM.Tables["APOS_PurchaseMaster"].Rows[0]["QOH"].ToString();
                    expire = dsPURITEM.Tables["APOS_PurchaseMaster"].Rows[0]["Expire"].ToString();
                    purcost = dsPURITEM.Tables["APOS_PurchaseMaster"].Rows[0]["Purchase_Cost"].ToString();
                    qoh = Convert.ToDouble(dsPURITEM.Tables["APOS_PurchaseMaster"].Rows[0]["QOH"].ToString());
                    fqoh = dsPURITEM.Tables["APOS_PurchaseMaster"].Rows[0]["FQOH"].ToString();
                    fqty1 = Convert.ToDouble(dsPURITEM.Tables["APOS_PurchaseMaster"].Rows[0]["Free_Qty"].ToString());
                    qoh = Convert.ToDouble(resultqoh);
                    itype = dsPURITEM.Tables["APOS_PurchaseMaster"].Rows[0]["IType"].ToString();
                    idisctype = dsPURITEM.Tables["APOS_PurchaseMaster"].Rows[0]["Disc_Type"].ToString();
                    // The label changes only for "A - Amount" and is not set back here for other
                    // discount types.
                    if (idisctype == "A - Amount")
                    {
                        labelDisc.Text = "Disc.(Amt)";
                    }
                    cessper = Convert.ToDouble(dsPURITEM.Tables["APOS_PurchaseMaster"].Rows[0]["CessPer"].ToString());
                    rolevel = dsPURITEM.Tables["APOS_PurchaseMaster"].Rows[0]["ReOrder_Level"].ToString();
                    // The picture is cleared first, so an item without PRDIMAGE does not keep the
                    // previous item's image. The MemoryStream stays open because Image.FromStream
                    // needs its stream for the image's lifetime.
                    PRODUCTPIC.Image = null;
                    if (dsPURITEM.Tables["APOS_PurchaseMaster"].Rows[0]["PRDIMAGE"] != DBNull.Value)
                    {
                        photo_aray = (byte[])dsPURITEM.Tables["APOS_PurchaseMaster"].Rows[0]["PRDIMAGE"];
                        MemoryStream stream = new MemoryStream(photo_aray);
                        PRODUCTPIC.Image = Image.FromStream(stream);
                    }
                    // An empty MRP becomes "0", so txtMRP always holds a value for COUNTQOH to
                    // compare against grid rows.
                    if (string.IsNullOrEmpty(dsPURITEM.Tables["APOS_PurchaseMaster"].Rows[0]["MRP"].ToString()))
                    {
                        txtMRP.Text = "0";
                    }
                    else
                    {
                        txtMRP.Text = dsPURITEM.Tables["APOS_PurchaseMaster"].Rows[0]["MRP"].ToString();
                    }
                }
                else
                {
                    // Not stocked at this location: the discount type goes back to "P -
                    // Percentage" and the code and MRP are cleared.
                    MessageBox.Show("Item Not found on POS Location");
                    idisctype = "P - Percentage";
                    txtMRP.Text = "";
                    txtCode.Text = "";
                    txtCode.Focus();
                }
                // Item master details are read by code, POS code and firm, independent of
                // location.
                string selectCommandText2 = "select Description,Rate,Item_Code,UOM,IMActAltUOM,IMAlterUOM,IMUnitConversion,Open_Rate,Tax,Qty_SubItem,Item_Category,Item_Group,Free_Qty,QOH,Expiry_Date,Active,Expire,Purchase_Cost,MRP from APOS_Item_Master where Item_Code=@Item_Code and POS_Code=@POS_Code and Firm=@Firm";
                da = new SqlDataAdapter(selectCommandText2, con);
                da.SelectCommand.Parameters.AddWithValue("@Item_Code", txtCode.Text.Trim());
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                dsITEMDET = new DataSet();
                da.Fill(dsITEMDET, "APOS_Item_Master");
                if (dsITEMDET.Tables["APOS_Item_Master"].Rows.Count > 0)
                {
                    txtDescription.Text = dsITEMDET.Tables["APOS_Item_Master"].Rows[0]["Description"].ToString();
                    uom = dsITEMDET.Tables["APOS_Item_Master"].Rows[0]["UOM"].ToString();
                    // Convert.ToBoolean accepts "True"/"False" in any case, which is what a bit
                    // column's ToString produces. Other text throws.
                    imactaltuom = Convert.ToBoolean(dsITEMDET.Tables["APOS_Item_Master"].Rows[0]["IMActAltUOM"].ToString());
                    conversionunit = Convert.ToDouble(dsITEMDET.Tables["APOS_Item_Master"].Rows[0]["IMUnitConversion"].ToString());
                    // Single-unit items fix the unit combo to uom. Alternate-unit items list both
                    // units and show their ratio, such as "BOX = 12 x PCS" when the conversion is
                    // 12.
                    if (!imactaltuom)
                    {
                        cmbUOM.Enabled = false;
                        cmbUOM.Text = uom;
                        lbluc.Text = "";
                    }
                    else
                    {
                        cmbUOM.Enabled = true;
                        cmbUOM.Items.Clear();
                        cmbUOM.Items.Add(dsITEMDET.Tables["APOS_Item_Master"].Rows[0]["UOM"].ToString());
                        cmbUOM.Items.Add(dsITEMDET.Tables["APOS_Item_Master"].Rows[0]["IMAlterUOM"].ToString());
                        cmbUOM.Text = uom;
                        lbluc.Text = uom + " = " + conversionunit + " x " + dsITEMDET.Tables["APOS_Item_Master"].Rows[0]["IMAlterUOM"].ToString();
                    }
                    crate = dsITEMDET.Tables["APOS_Item_Master"].Rows[0]["Open_Rate"].ToString();
                    qsitem = dsITEMDET.Tables["APOS_Item_Master"].Rows[0]["Qty_SubItem"].ToString();
                    ic = dsITEMDET.Tables["APOS_Item_Master"].Rows[0]["Item_Category"].ToString();
                    ig = dsITEMDET.Tables["APOS_Item_Master"].Rows[0]["Item_Group"].ToString();
                    taxcode = dsITEMDET.Tables["APOS_Item_Master"].Rows[0]["Tax"].ToString();
                    // The first run of digits in the tax code is kept and prefixed by state type:
                    // "GST18" becomes "GST18" for INTRA and "IGST18" otherwise. Empty and "NT"
                    // codes are left as they are.
                    if (!string.IsNullOrEmpty(taxcode) && !taxcode.Equals("NT"))
                    {
                        gettax = Regex.Match(taxcode, "\\d+").Value;
                        if (statetype.Equals("INTRA"))
                        {
                            taxcode = "GST" + gettax;
                        }
                        else
                        {
                            taxcode = "IGST" + gettax;
                        }
                    }
                    expire = dsITEMDET.Tables["APOS_Item_Master"].Rows[0]["Expire"].ToString();
                    // An empty Rate becomes "0" so the rate box always holds a number.
                    if (string.IsNullOrEmpty(dsITEMDET.Tables["APOS_Item_Master"].Rows[0]["Rate"].ToString()))
                    {
                        txtRate.Text = "0";
                    }
                    else
                    {
                        txtRate.Text = dsITEMDET.Tables["APOS_Item_Master"].Rows[0]["Rate"].ToString();
                    }
                }
                // Counts stored rates for this item at this POS, location and firm. COUNT(*)
                // returns an int, which makes the cast valid.
                string cmdText = "select Count(*) from APOS_TempRate where Item_Code=@Item_Code and POS_Code=@POS_Code and Location=@Location and Firm=@Firm";
                cmd = new SqlCommand(cmdText, con);
                cmd.Parameters.AddWithValue("@Item_Code", txtCode.Text.Trim());
                cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                cmd.Parameters.AddWithValue("@Location", defloc);
                cmd.Parameters.AddWithValue("@Firm", firm);
                con.Open();
                int rateCount = (int)cmd.ExecuteScalar();
                con.Close();
                // With more than one stored rate the MRPLIST window opens, but only when imrp
                // reaches exactly 1. It is incremented on every such lookup and not reset here, so
                // later items with several rates open no window.
                if (rateCount > 1)
                {
                    imrp++;
                    if (imrp == 1)
                    {
                        // The window receives the code box, POS code, location, firm, session and
                        // ratetext through its DATA delegate before it is shown. Show is
                        // non-modal, so get() carries on while the window stays open above this
                        // form.
                        MRPLIST mrpList = new MRPLIST(this);
                        delPassMRP passMrp = mrpList.DATA;
                        new delPassMRP(passMrp).Invoke(txtCode, getposcode, defloc, firm, session, ratetext);
                        mrpList.Owner = this;
                        mrpList.Show();
                    }
                }
                // When otrate is "True", a rate stored for the chosen order type replaces the
                // item-master rate. With no matching row, the earlier rate stays.
                if (otrate == "True")
                {
                    string selectCommandText3 = "select OT_Rate from APOS_OTRATE where OT_ICode=@OT_ICode and OT_Type=@OT_Type and OT_POSCode=@OT_POSCode and OT_Firm=@OT_Firm";
                    da = new SqlDataAdapter(selectCommandText3, con);
                    da.SelectCommand.Parameters.AddWithValue("@OT_ICode", txtCode.Text.Trim());
                    da.SelectCommand.Parameters.AddWithValue("@OT_Type", cmbOrderType.Text.Trim());
                    da.SelectCommand.Parameters.AddWithValue("@OT_POSCode", getposcode);
                    da.SelectCommand.Parameters.AddWithValue("@OT_Firm", firm);
                    dsOTRATEMASTER = new DataSet();
                    da.Fill(dsOTRATEMASTER, "APOS_OTRATE");
                    if (dsOTRATEMASTER.Tables["APOS_OTRATE"].Rows.Count > 0)
                    {
                        txtRate.Text = dsOTRATEMASTER.Tables["APOS_OTRATE"].Rows[0]["OT_Rate"].ToString();
                    }
                }
                // Decimal places come from the unit's row. The quantity resets to 1 either way,
                // but DecimalPlaces changes only when a row exists.
                string selectCommandText4 = "select Decimal_Place from AUTO_UOM where UOM_Code=@UOM_Code";
                da = new SqlDataAdapter(selectCommandText4, con);
                da.SelectCommand.Parameters.AddWithValue("@UOM_Code", uom);
                dsUOM = new DataSet();
                da.Fill(dsUOM, "AUTO_UOM");
                if (dsUOM.Tables["AUTO_UOM"].Rows.Count > 0)
                {
                    dmplace = dsUOM.Tables["AUTO_UOM"].Rows[0]["Decimal_Place"].ToString();
                    numericUpDown3.Value = 1m;
                    numericUpDown3.DecimalPlaces = Convert.ToInt32(dmplace);
                }
                else
                {
                    numericUpDown3.Value = 1m;
                }
                // GETDISCOUNT runs only after every field above is filled and only if nothing
                // threw.
                GETDISCOUNT();
            }
            catch (SqlException ex)
            {
                // Any failure shows its message and abandons the remaining steps.
                MessageBox.Show(ex.Message, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception ex2)
            {
                MessageBox.Show(ex2.Message, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                // Closes con if an exception struck between Open and Close of the count query.
                con.Close();
            }
        }
    }
}
