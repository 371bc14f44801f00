/*
 * When the code box loses focus, the typed text is resolved to an item code by a stored procedure.
 * On a match the box gets the resolved code and get() loads the item's details into the form. On a
 * miss the entry fields are reset. The finally block of the leave handler then runs COUNTQOH,
 * which shows the stock left after subtracting quantities already billed in dgvBILL for the same
 * item. All three methods share the form's con, cmd and da fields. COUNTQOH relies on uom,
 * imactaltuom and conversionunit as get() last set them.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.IO;

namespace POS
{
    public partial class BillModify : Form
    {
        /// <summary>
        /// The lookup runs only while dgvProductList is hidden and the trimmed code is non-empty.
        /// Whether it runs, fails or is skipped, the finally block recalculates the stock labels
        /// and closes the connection.
        /// </summary>
        private void txtCode_Leave(object sender, EventArgs e)
        {
            try
            {
                if (dgvProductList.Visible == false)
                {
                    if (!string.IsNullOrEmpty(txtCode.Text.Trim()))
                    {
                        // The same trimmed text goes to five search parameters, so one entry can
                        // match on item code, barcode, short code, description or EAN. The result
                        // comes back through two output parameters: @ICODE at most 20 characters
                        // and @TEXTRETURN at most 35.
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
                        cmd.Parameters.Add("@ICODE", SqlDbType.VarChar, 20);
                        cmd.Parameters.Add("@TEXTRETURN", SqlDbType.VarChar, 35);
                        cmd.Parameters["@ICODE"].Direction = ParameterDirection.Output;
                        cmd.Parameters["@TEXTRETURN"].Direction = ParameterDirection.Output;
                        // The connection is opened just for this call and closed at once, so get()
                        // can open it again. If ExecuteNonQuery throws, the finally block still
                        // closes it.
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();
                        // An empty @TEXTRETURN means success. A DBNull value also converts to an
                        // empty string, so it is treated as a match too.
                        if (string.IsNullOrEmpty(cmd.Parameters["@TEXTRETURN"].Value.ToString()))
                        {
                            // The typed text is replaced by the canonical code before get() runs,
                            // because get() and COUNTQOH both key on txtCode.Text. A scanned
                            // barcode therefore ends up as the item code.
                            txtCode.Text = cmd.Parameters["@ICODE"].Value.ToString();
                            get();
                        }
                        else
                        {
                            // On a miss, every entry field is cleared and the quantity goes back
                            // to a whole-number 1, leaving the code box focused for a new entry.
                            MessageBox.Show("Item Code neither Found not Active");
                            txtCode.Text = "";
                            txtDescription.Text = "";
                            txtRate.Text = "0";
                            txtMRP.Text = "";
                            numericUpDown3.Value = 1;
                            numericUpDown3.DecimalPlaces = 0;
                            PRODUCTPIC.Image = null;
                            txtDisc.Text = "0";
                            txtCode.Focus();
                        }
                    }
                }
            }
            catch (SqlException sqlEx)
            {
                // SQL errors and other errors are told apart only by the dialog caption.
                MessageBox.Show(sqlEx.Message, "Error 8392", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error 8396", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // This also runs when the lookup was skipped or threw. With a blank code COUNTQOH
                // changes nothing.
                COUNTQOH();
                con.Close();
            }
        }

        /// <summary>
        /// Two modes set how billed quantities are summed. In single-unit mode, plain numbers are
        /// subtracted from lblStock and txtQOH. In alternate-unit mode, a primary/alternate pair is
        /// derived from muom, malteruom, mrpuom and mrpalteruom. Each mode produces one figure for
        /// all stock and one for stock at the MRP in txtMRP. Any exception is discarded, and the
        /// labels keep their earlier text.
        /// </summary>
        private void COUNTQOH()
        {
            try
            {
                searchvalue = txtCode.Text.Trim();
                // index stays -1 unless some billed row matches. That value decides below whether
                // stock is shown as-is or reduced.
                int index = -1;
                double stock = 0;
                double stockmrp = 0;
                double qohmrp = 0;
                double totQty = 0;
                double totQty1 = 0;
                double totQty1alt = 0;
                double totqtymrp = 0;
                double totQty1mrp = 0;
                double totQty1altmrp = 0;
                // cquan is a member field, so it is reset here to stop totals building up across
                // calls.
                cquan = 0;

                if (!string.IsNullOrEmpty(txtCode.Text.Trim()) == true)
                {
                    if (imactaltuom == true)
                    {
                        foreach (DataGridViewRow row in dgvBILL.Rows)
                        {
                            // Only rows with this code and Item_Type "Billed" count. Primary-unit
                            // rows add Item_Qty to totQty and Item_Qty × U_C to totQty1. Example:
                            // 2 rows of 1 box with U_C 12 give totQty 2 and totQty1 24.
                            if (row.Cells["Item_Code"].FormattedValue.ToString().Equals(searchvalue) && row.Cells["Item_Type"].FormattedValue.ToString().Equals("Billed") && row.Cells["S_UOM"].FormattedValue.ToString().Equals(uom))
                            {
                                index = row.Index;
                                totQty = totQty + Convert.ToDouble(dgvBILL["Item_Qty", index].FormattedValue.ToString());
                                totQty1 = totQty1 + (Convert.ToDouble(dgvBILL["Item_Qty", index].FormattedValue.ToString()) * Convert.ToDouble(dgvBILL["U_C", index].FormattedValue));
                            }

                            // Alternate-unit rows add their raw quantity, which is already in
                            // alternate units, to totQty1alt.
                            if (row.Cells["Item_Code"].FormattedValue.ToString().Equals(searchvalue) && row.Cells["Item_Type"].FormattedValue.ToString().Equals("Billed") && row.Cells["S_UOM"].FormattedValue.ToString().Equals(alteruom))
                            {
                                index = row.Index;
                                totQty1alt = totQty1alt + Convert.ToDouble(dgvBILL["Item_Qty", index].FormattedValue.ToString());
                            }

                            // These two tests repeat the ones above but also require the row's MRP
                            // to equal txtMRP. The comparison is on formatted text, so "50" and
                            // "50.00" do not match.
                            if (row.Cells["Item_Code"].FormattedValue.ToString().Equals(searchvalue) && row.Cells["Item_Type"].FormattedValue.ToString().Equals("Billed") && row.Cells["Item_MRP"].FormattedValue.ToString().Equals(txtMRP.Text.Trim()) && row.Cells["S_UOM"].FormattedValue.ToString().Equals(uom))
                            {
                                index = row.Index;
                                totqtymrp = totqtymrp + Convert.ToDouble(dgvBILL["Item_Qty", index].FormattedValue.ToString());
                                totQty1mrp = totQty1mrp + (Convert.ToDouble(dgvBILL["Item_Qty", index].FormattedValue.ToString()) * Convert.ToDouble(dgvBILL["U_C", index].FormattedValue));
                            }

                            if (row.Cells["Item_Code"].FormattedValue.ToString().Equals(searchvalue) && row.Cells["Item_Type"].FormattedValue.ToString().Equals("Billed") && row.Cells["Item_MRP"].FormattedValue.ToString().Equals(txtMRP.Text.Trim()) && row.Cells["S_UOM"].FormattedValue.ToString().Equals(alteruom))
                            {
                                index = row.Index;
                                totQty1altmrp = totQty1altmrp + Convert.ToDouble(dgvBILL["Item_Qty", index].FormattedValue.ToString());
                            }
                        }
                    }
                    else
                    {
                        // In single-unit mode, cquan sums every billed row of the item and qohmrp
                        // only those at the current MRP. These sums read Value rather than
                        // FormattedValue.
                        foreach (DataGridViewRow row1 in dgvBILL.Rows)
                        {
                            if (row1.Cells["Item_Code"].FormattedValue.ToString().Equals(searchvalue) && row1.Cells["Item_Type"].FormattedValue.ToString().Equals("Billed"))
                            {
                                index = row1.Index;
                                cquan = cquan + Convert.ToDouble(dgvBILL["Item_Qty", index].Value.ToString());
                            }

                            if (row1.Cells["Item_Code"].FormattedValue.ToString().Equals(searchvalue) && row1.Cells["Item_Type"].FormattedValue.ToString().Equals("Billed") && row1.Cells["Item_MRP"].FormattedValue.ToString().Equals(txtMRP.Text.Trim()))
                            {
                                index = row1.Index;
                                qohmrp = qohmrp + Convert.ToDouble(dgvBILL["Item_Qty", index].Value.ToString());
                            }
                        }
                    }


                    // A blank lblStock makes both base figures zero. In alternate-unit mode, the
                    // working values are seeded from the loaded pairs instead.
                    if (string.IsNullOrEmpty(lblStock.Text.Trim()))
                    {
                        stock = 0;
                        stockmrp = 0;
                    }
                    else if (imactaltuom == true)
                    {
                        mcuom = muom;
                        mcalteruom = malteruom;
                        mrpcuom = mrpuom;
                        mrpcalteruom = mrpalteruom;
                    }
                    else
                    {
                        // lblStock is the total stock and txtQOH the stock at this MRP.
                        // Non-numeric text throws, and the catch below swallows it, leaving the
                        // labels unchanged.
                        stock = Convert.ToDouble(lblStock.Text.Trim());
                        stockmrp = Convert.ToDouble(txtQOH.Text.Trim());
                    }
                    
                    // With no billed rows for the item, the loaded stock is shown unchanged.
                    if (index == -1)
                    {
                        if (imactaltuom == true)
                        {
                            // The alternate-unit display has the form "quantity primary / quantity
                            // alternate", for example "5 BOX / 60 PCS".
                            lblCurrQOH.Text = muom + " " + uom + " / " + malteruom + " " + alteruom;
                            lblCurrQOHMRP.Text = mrpuom + " " + uom + " / " + mrpalteruom + " " + alteruom;
                        }
                        else
                        {
                            lblCurrQOH.Text = stock.ToString("0.00");
                            lblCurrQOHMRP.Text = stockmrp.ToString("0.00");
                        }
                    }
                    else
                    {
                        if (imactaltuom == true)
                        {
                            // Example with muom 5, conversionunit 12, totQty 2 and totQty1alt 6:
                            // (60 − 24 − 6) / 12 = 2.5, floored to 2. With malteruom 60 and
                            // totQty1 24, mcalteruom is 60 − 6 − 24 = 30.
                            mcuom = Math.Floor((muom * conversionunit - totQty * conversionunit - totQty1alt) / conversionunit);
                            mcalteruom = malteruom - totQty1alt - totQty1;
                            // When the remaining alternate count is not a whole multiple of the
                            // conversion, the primary count is recomputed by integer division of
                            // the two converted to Int32. For 30 and 12 that gives 2, so the label
                            // reads "2 BOX / 30 PCS".
                            if (mcalteruom % conversionunit == 0 || mcalteruom % conversionunit == 0)
                                mcuom = Math.Floor((muom * conversionunit - totQty * conversionunit - totQty1alt) / conversionunit);
                            else
                                mcuom = Convert.ToDouble(Convert.ToInt32(mcalteruom) / Convert.ToInt32(conversionunit));
                            // Numbers are concatenated with default formatting here, not "0.00".
                            lblCurrQOH.Text = mcuom + " " + uom + " / " + mcalteruom + " " + alteruom;

                            // This is the same calculation limited to rows at the current MRP,
                            // starting from the MRP-specific stock pair.
                            mrpcuom = Math.Floor((mrpuom * conversionunit - totqtymrp * conversionunit - totQty1altmrp) / conversionunit);
                            mrpcalteruom = mrpalteruom - totQty1altmrp - totQty1mrp;
                            if (mrpcalteruom % conversionunit == 0 || mrpcalteruom % conversionunit == 0)
                                mrpcuom = Math.Floor((mrpuom * conversionunit - totqtymrp * conversionunit - totQty1altmrp) / conversionunit);
                            else
                                mrpcuom = Convert.ToDouble(Convert.ToInt32(mrpcalteruom) / Convert.ToInt32(conversionunit));
                            lblCurrQOHMRP.Text = mrpcuom + " " + uom + " / " + mrpcalteruom + " " + alteruom;
                        }
                        else
                        {
                            // Example: stock 10 with 3 units billed shows "7.00".
                            lblCurrQOH.Text = (stock - Convert.ToDouble(cquan)).ToString("0.00");
                            lblCurrQOHMRP.Text = (stockmrp - Convert.ToDouble(qohmrp)).ToString("0.00");
                        }
                    }
                }
            }
            catch (SqlException sqlEx)
            {
                // The exception text is produced and discarded, so stock errors never reach the
                // user.
                sqlEx.ToString();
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
        /// Item details are loaded in a fixed order, each query using txtCode.Text: item master,
        /// then purchase master at defloc, then MRP from APOS_TempRate, then the order-type rate,
        /// then UOM decimal places, then GETDISCOUNT. Each query uses only its first row. Any
        /// exception stops the remaining steps and shows its message.
        /// </summary>
        protected void get()
        {
            try
            {
                // Only an active item for the current POS code and firm is returned.
                string str_QI = "select Description,Rate,Qty_SubItem,Item_Group,Item_Category,UOM,IMActAltUOM,IMAlterUOM,IMUnitConversion,Expire,Tax from APOS_Item_Master where Item_Code=@Item_Code and Active='Y' and POS_Code=@POS_Code and Firm=@Firm";
                da = new SqlDataAdapter(str_QI, con);
                da.SelectCommand.Parameters.AddWithValue("@Item_Code", txtCode.Text.Trim());
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                dsITEMDET = new DataSet();
                da.Fill(dsITEMDET, "APOS_Item_Master");
                if (dsITEMDET.Tables["APOS_Item_Master"].Rows.Count > 0)
                {
                    txtDescription.Text = dsITEMDET.Tables["APOS_Item_Master"].Rows[0]["Description"].ToString();
                    uom = dsITEMDET.Tables["APOS_Item_Master"].Rows[0]["UOM"].ToString();
                    // IMActAltUOM is parsed from text, so it must read "True" or "False". Anything
                    // else throws, skipping every later step, including the purchase lookup.
                    imactaltuom = Convert.ToBoolean(dsITEMDET.Tables["APOS_Item_Master"].Rows[0]["IMActAltUOM"].ToString());
                    conversionunit = Convert.ToDouble(dsITEMDET.Tables["APOS_Item_Master"].Rows[0]["IMUnitConversion"].ToString());
                    // A single-unit item locks the unit combo to its one unit and clears the
                    // conversion label.
                    if (imactaltuom == false)
                    {
                        cmbUOM.Enabled = false;
                        cmbUOM.Text = uom;
                        lbluc.Text = "";
                    }
                    else
                    {
                        // The combo gets two entries, primary then alternate, and the label shows
                        // the ratio, for example "BOX = 12 x PCS".
                        cmbUOM.Enabled = true;
                        cmbUOM.Items.Clear();
                        cmbUOM.Items.Add(dsITEMDET.Tables["APOS_Item_Master"].Rows[0]["UOM"].ToString());
                        cmbUOM.Items.Add(dsITEMDET.Tables["APOS_Item_Master"].Rows[0]["IMAlterUOM"].ToString());
                        cmbUOM.Text = uom;
                        lbluc.Text = uom + " = " + conversionunit + " x " + dsITEMDET.Tables["APOS_Item_Master"].Rows[0]["IMAlterUOM"].ToString();
                    }
                    qsitem = dsITEMDET.Tables["APOS_Item_Master"].Rows[0]["Qty_SubItem"].ToString();
                    ic = dsITEMDET.Tables["APOS_Item_Master"].Rows[0]["Item_Category"].ToString();
                    ig = dsITEMDET.Tables["APOS_Item_Master"].Rows[0]["Item_Group"].ToString();
                    expire = dsITEMDET.Tables["APOS_Item_Master"].Rows[0]["Expire"].ToString();
                    taxcode = dsITEMDET.Tables["APOS_Item_Master"].Rows[0]["Tax"].ToString();
                    // The first run of digits in the tax code is kept, and the prefix is chosen by
                    // statetype. A code containing 12 becomes "GST12" when the state type is
                    // "INTRA", and "IGST12" otherwise. An empty code or "NT" is left as loaded.
                    if (!string.IsNullOrEmpty(taxcode) && !taxcode.Equals("NT"))
                    {
                        gettax = System.Text.RegularExpressions.Regex.Match(taxcode, @"\d+").Value;
                        if (statetype.Equals("INTRA"))
                        {
                            taxcode = "GST" + gettax;
                        }
                        else
                        {
                            taxcode = "IGST" + gettax;
                        }
                    }

                    // A blank rate is shown as "0" so later numeric parsing of txtRate does not
                    // fail.
                    if (string.IsNullOrEmpty(dsITEMDET.Tables["APOS_Item_Master"].Rows[0]["Rate"].ToString()))
                    {
                        txtRate.Text = "0";
                    }
                    else
                    {
                        txtRate.Text = dsITEMDET.Tables["APOS_Item_Master"].Rows[0]["Rate"].ToString();
                    }
                }

                // When this query finds a row, its Expire value replaces the one read from the
                // item master.
                string str_POSMASTER = "select FQOH,Expiry_Date,Expire,QOH,Free_Qty,Purchase_Cost,ITYPE,PRDIMAGE,CessPer,Disc_Type,MRP,SerialNo,SerialNoGrp from APOS_PurchaseMaster where Item_Code=@Item_Code and Location=@Location and Firm=@Firm";
                da = new SqlDataAdapter(str_POSMASTER, con);
                da.SelectCommand.Parameters.AddWithValue("@Item_Code", txtCode.Text.Trim());
                da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                dsPURITEM = new DataSet();
                da.Fill(dsPURITEM, "APOS_PurchaseMaster");
                if (dsPURITEM.Tables["APOS_PurchaseMaster"].Rows.Count > 0)
                {
                    expire = dsPURITEM.Tables["APOS_PurchaseMaster"].Rows[0]["Expire"].ToString();
                    expdate = dsPURITEM.Tables["APOS_PurchaseMaster"].Rows[0]["Expiry_Date"].ToString();
                    purcost = dsPURITEM.Tables["APOS_PurchaseMaster"].Rows[0]["Purchase_Cost"].ToString();
                    intype = dsPURITEM.Tables["APOS_PurchaseMaster"].Rows[0]["IType"].ToString();

                    // A blank QOH becomes zero, stored both as a number and as text.
                    if (string.IsNullOrEmpty(dsPURITEM.Tables["APOS_PurchaseMaster"].Rows[0]["QOH"].ToString()))
                    {
                        qoh = 0;
                        resultqoh = "0";
                    }
                    else
                    {
                        qoh = Convert.ToDouble(dsPURITEM.Tables["APOS_PurchaseMaster"].Rows[0]["QOH"].ToString());
                        resultqoh = dsPURITEM.Tables["APOS_PurchaseMaster"].Rows[0]["QOH"].ToString();
                    }

                    // Free_Qty, CessPer and FQOH are converted without a blank check, so these
                    // columns must hold numbers.
                    fqty1 = Convert.ToDouble(dsPURITEM.Tables["APOS_PurchaseMaster"].Rows[0]["Free_Qty"].ToString());
                    cessper = Convert.ToDouble(dsPURITEM.Tables["APOS_PurchaseMaster"].Rows[0]["CessPer"].ToString());
                    fqoh = Convert.ToDouble(dsPURITEM.Tables["APOS_PurchaseMaster"].Rows[0]["FQOH"].ToString());
                    lblFreeQty.Text = dsPURITEM.Tables["APOS_PurchaseMaster"].Rows[0]["Free_Qty"].ToString();
                    idisctype = dsPURITEM.Tables["APOS_PurchaseMaster"].Rows[0]["Disc_Type"].ToString();
                    // Only "A - Amount" changes the discount label. Otherwise the label keeps its
                    // current text.
                    if (idisctype == "A - Amount")
                        labelDisc.Text = "Disc.(Amt)";
                    // The image is cleared first, so an item with no stored picture does not show
                    // the previous item's.
                    PRODUCTPIC.Image = null;
                    if (dsPURITEM.Tables["APOS_PurchaseMaster"].Rows[0]["PRDIMAGE"] != DBNull.Value)
                    {
                        // The stream is left open, as Image.FromStream needs it for the life of
                        // the image.
                        photo_aray = (byte[])(dsPURITEM.Tables["APOS_PurchaseMaster"].Rows[0]["PRDIMAGE"]);
                        System.IO.MemoryStream ms = new System.IO.MemoryStream(photo_aray);
                        PRODUCTPIC.Image = Image.FromStream(ms);
                    }

                    if (string.IsNullOrEmpty(dsPURITEM.Tables["APOS_PurchaseMaster"].Rows[0]["MRP"].ToString()))
                    {
                        txtMRP.Text = "0";
                    }
                    else
                    {
                        txtMRP.Text = dsPURITEM.Tables["APOS_PurchaseMaster"].Rows[0]["MRP"].ToString();
                    }

                    // Only the exact text "True" sets the flag. Any other value, blank included,
                    // gives "False".
                    if (dsPURITEM.Tables["APOS_PurchaseMaster"].Rows[0]["SerialNo"].ToString().Equals("True"))
                    {
                        serialno = "True";
                    }
                    else
                    {
                        serialno = "False";
                    }
                    if (dsPURITEM.Tables["APOS_PurchaseMaster"].Rows[0]["SerialNoGrp"].ToString().Equals("True"))
                    {
                        serialnogrp = "True";
                    }
                    else
                    {
                        serialnogrp = "False";
                    }
                }
                else
                {
                    // Defaults are set and the code is cleared, but the later queries still run,
                    // now with an empty code.
                    MessageBox.Show("Item Not found on POS Location");
                    idisctype = "P - Percentage";
                    serialno = "False";
                    serialnogrp = "False";
                    txtCode.Text = "";
                    txtCode.Focus();
                }

                // The MRP list below can open only on the call that takes imrp to 1.
                imrp++;
                // When cmtmrp is "Y", the number of stored rate rows for the item decides whether
                // to offer a choice. Otherwise txtMRP is checked against the latest stored rate.
                if (cmtmrp == "Y")
                {
                    string str_STOCKRATE2 = "select Count(*) from APOS_TempRate where Item_Code=@Item_Code and POS_Code=@POS_Code and Location=@Location and Firm=@Firm";
                    cmd = new SqlCommand(str_STOCKRATE2, con);
                    cmd.Parameters.AddWithValue("@Item_Code", txtCode.Text.Trim());
                    cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                    cmd.Parameters.AddWithValue("@Location", defloc);
                    cmd.Parameters.AddWithValue("@Firm", firm);
                    con.Open();
                    // COUNT(*) returns an int, so the direct cast holds.
                    int rcount = (int)cmd.ExecuteScalar();//Execute Scalar used here because we need Count
                    con.Close();
                    // The picker opens only when more than one rate row exists, imrp has just
                    // reached 1, and index is -1.
                    if (rcount > 1 && imrp == 1 && index == -1)
                    {
                        // The context (code box, POS code, location, firm, session, ratetext)
                        // reaches MRPLIST through its DATA delegate before the form is shown. The
                        // form is shown non-modally and owned by this form.
                        MRPLIST md = new MRPLIST(this);
                        delPassMRP passMRP = md.DATA;
                        passMRP(this.txtCode, this.getposcode, this.defloc, this.firm, this.session, this.ratetext);
                        md.Owner = this;
                        md.Show();
                    }
                }
                else
                {
                    // The latest row by ModifyDate is taken for this item at the MRP already in
                    // txtMRP. So the box either keeps that MRP or becomes "0" when no stored rate
                    // matches.
                    string str_MRP = "select MRP from APOS_TempRate as TR1 where ModifyDate=(select max(ModifyDate) from APOS_TempRate as TR2 where TR1.Item_Code=TR2.Item_Code and TR1.MRP=TR2.MRP and TR1.Location=TR2.Location and TR1.Firm=TR2.Firm) and  TR1.Item_Code=@Item_Code and TR1.MRP=@MRP and TR1.POS_Code=@POS_Code and TR1.Location=@Location and TR1.Firm=@Firm";
                    da = new SqlDataAdapter(str_MRP, con);
                    da.SelectCommand.Parameters.AddWithValue("@Item_Code", txtCode.Text.Trim());
                    da.SelectCommand.Parameters.AddWithValue("@MRP", txtMRP.Text.Trim());
                    // A null POS code or location is sent as an empty string.
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode ?? "");
                    da.SelectCommand.Parameters.AddWithValue("@Location", defloc ?? "");
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    dsMRP = new DataSet();
                    da.Fill(dsMRP, "APOS_TempRate");
                    if (dsMRP.Tables["APOS_TempRate"].Rows.Count > 0)
                    {
                        txtMRP.Text = dsMRP.Tables["APOS_TempRate"].Rows[0]["MRP"].ToString();
                    }
                    else
                    {
                        txtMRP.Text = "0";
                    }
                }

                // When order-type rates are on, a rate for this item and the selected order type
                // replaces txtRate. If none is found, the master rate stays.
                if (otrate == "True")
                {
                    string str_OTRATE = @"select OT_Rate from APOS_OTRATE where OT_ICode=@OT_ICode and OT_Type=@OT_Type and OT_POSCode=@OT_POSCode and OT_Firm=@OT_Firm";
                    da = new SqlDataAdapter(str_OTRATE, con);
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

                // The decimal places of the item's primary unit set the precision of the quantity
                // spinner. The quantity is then reset to 1.
                string str_AUTOUOM = "select Decimal_Place from AUTO_UOM where UOM_Code=@UOM_Code";
                da = new SqlDataAdapter(str_AUTOUOM, con);
                da.SelectCommand.Parameters.AddWithValue("@UOM_Code", uom);
                dsUOM = new DataSet();
                da.Fill(dsUOM, "AUTO_UOM");

                if (dsUOM.Tables["AUTO_UOM"].Rows.Count > 0)
                {
                    dmplace = dsUOM.Tables["AUTO_UOM"].Rows[0]["Decimal_Place"].ToString();
                    numericUpDown3.Value = 1;
                    numericUpDown3.DecimalPlaces = Convert.ToInt32(dmplace);
                }
                // Discounts are computed last, after rate and MRP are final. This is reached only
                // if no earlier step threw.
                GETDISCOUNT();
            }
            catch (SqlException sqlEx)
            {
                // Errors are shown without a caption, and the connection is closed in finally
                // either way.
                MessageBox.Show(sqlEx.Message);
                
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
