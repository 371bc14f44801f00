using System;
using System.CodeDom.Compiler;
using System.Data;
using System.Data.SqlClient;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms;
using POS.Properties;
using ZXing;
using ZXing.QrCode.Internal;

namespace POS
{
    public partial class POSBilling : Form
    {
        #region FIELD DECLARATION

#if REPEATED_FIELDS // these fields repeat POSBilling.cs and POSBilling.FieldsAndCustomer.cs, which the build keeps
        private SqlCommand cmd;
        public string type, valuetype, getposcode, session, firm,cod, nontaxamt, sbs,defloc;
        private double totalCess, values, getroundValue, subtotal, totalNonTax, totalTax, calVAT, totalquan, subtotal1, subtotal2, caldiscount, roundvalue, cgst, sgst, igst, totamt;
        private TextBox txtBillNo,txtTQuantity;

        public TextBox txtCode, txtRate, txtMRP;
        private TextBox txtInsurance, txtPF, txtFreight, txtAdvAmt, txtCNAMT, txtGAMT;
        public TextBox txtNAmount, txtCess, txtVAT, txtDiscount, txtSTotal, txtTaxAmt, txtIGST, txtCGST, txtSGST;
        public DataGridView dgvBILL;
        private DataGridViewTextBoxColumn Item_Code, Item_MRP, Item_Qty, NetAmount, Discount_Percentage, Discount, Tax, Taxable_Amt, Tax_Code, NonTax_Amt, Item_Rate, SGST_Value, CGST_Value, CESS_Per, CESS_Value, S_UOM, M_UOM,U_C,UNIT_TYPE;
        private SqlConnection con;
        private string samemrp,asbsap,holdno,serprefix;public string getbilltype,cqoh;
#endif
        #endregion

        #region Calculation
        /// <summary>
        /// Rebuilds every bill total from the grid on each call. All accumulators are reset first,
        /// so the method can run any number of times without double counting.
        /// </summary>
        private void RECALCULATE() // THIS CODE IS USED TO CALCULATE THE PRICES OF THE ITEM BASED ON DISCOUNT AND TAX TYPE
        {
            try
            {
                subtotal = 0;
                totalNonTax = 0;
                totalTax = 0;
                calVAT = 0;
                caldiscount = 0;
                totalquan = 0;
                subtotal1 = 0;
                subtotal2 = 0;
                totalCess = 0;
                cgst = 0;
                sgst = 0;
                igst = 0;

                for (int i = 0; i < dgvBILL.Rows.Count; i++) // THIS FOR LOOP IS USED TO CALCULATE TOTAL VALUE
                {
                    // The sub total is the taxable plus the non-taxable amount of each row. The
                    // net figure in subtotal1 comes from the NetAmount column instead.
                    subtotal = subtotal + Convert.ToDouble(dgvBILL.Rows[i].Cells["Taxable_Amt"].FormattedValue) + Convert.ToDouble(dgvBILL.Rows[i].Cells["NonTax_Amt"].FormattedValue);
                    subtotal1 = subtotal1 + Convert.ToDouble(dgvBILL.Rows[i].Cells["NetAmount"].FormattedValue);
                    totalquan = totalquan + Convert.ToDouble(dgvBILL.Rows[i].Cells["Item_Qty"].FormattedValue);
                    caldiscount = caldiscount + Convert.ToDouble(dgvBILL.Rows[i].Cells["Discount"].FormattedValue);
                    calVAT = calVAT + Convert.ToDouble(dgvBILL.Rows[i].Cells["Tax"].FormattedValue);
                    totalTax = totalTax + Convert.ToDouble(dgvBILL.Rows[i].Cells["Taxable_Amt"].FormattedValue);
                    totalNonTax = totalNonTax + Convert.ToDouble(dgvBILL.Rows[i].Cells["NonTax_Amt"].FormattedValue);
                    totalCess += Convert.ToDouble(dgvBILL.Rows[i].Cells["CESS_Value"].FormattedValue);

                    // SGST and CGST are summed over every row, whatever its tax code.
                    sgst += Convert.ToDouble(dgvBILL.Rows[i].Cells["SGST_Value"].FormattedValue);
                    cgst +=  Convert.ToDouble(dgvBILL.Rows[i].Cells["CGST_Value"].FormattedValue);

                    // Only rows whose tax code is exactly one of these five IGST codes add their
                    // Tax value to the IGST total. Any other code, including a differently cased
                    // one, adds nothing here.
                    if((dgvBILL.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST5"))||
                       (dgvBILL.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST12"))||
                       (dgvBILL.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST18"))||
                       (dgvBILL.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST28"))||
                       (dgvBILL.Rows[i].Cells["Tax_Code"].FormattedValue.ToString().Equals("IGST40")))
                    {
                        igst += Convert.ToDouble(dgvBILL.Rows[i].Cells["Tax"].FormattedValue);
                    }

                }
                txtSTotal.Text = subtotal.ToString("0.00");
                // When cod holds the text "False", totamt is taken off the net amount before
                // rounding, so the rounding applies to the reduced figure.
                if(cod=="False")
                {
                    subtotal1=subtotal1-totamt;
                }
                // values is the two-digit paise part of the net amount, from 0 to 99, and
                // roundvalue is compared against it in the same units. For example, 123.45 gives
                // values = 45.
                string[] calRnd = subtotal1.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Split('.');
                values = Convert.ToDouble(calRnd[1]);
                // A whole amount needs no rounding whatever the mode, so the rounding adjustment
                // is zero.
                if (values == 0)
                {
                    subtotal2 = Convert.ToDouble(calRnd[0]);
                    getroundValue = 0;
                }
                else if (valuetype == "Low") // THIS CONDITION IS USED TO MINUS THE PRICE IF VALUE NOT MATCH TO ROUND VALUE
                {
                    // In Low mode with roundvalue 50, 123.45 becomes 123.00 with an adjustment of
                    // -0.45. Paise at or above the threshold leave the amount as it is.
                    if (values < roundvalue)
                    {
                        subtotal2 = Math.Floor(subtotal1);
                        getroundValue = Convert.ToDouble(-(values / 100));
                    }
                    else
                    {
                        subtotal2 = subtotal1;
                        getroundValue = 0;
                    }
                }
                else if (valuetype == "Both") // IF VALUE MATCHES THEN IT IS ADDED IF NOT THEN IT WILL SUBSTRACT
                {
                    // In Both mode with roundvalue 50, 123.45 rounds down to 123.00 (adjustment
                    // -0.45). 123.60 rounds up to 124.00 (adjustment +0.40).
                    if (values < roundvalue)
                    {
                        subtotal2 = Math.Floor(subtotal1);
                        getroundValue = Convert.ToDouble(-(values / 100));
                    }
                    else
                    {
                        subtotal2 = Math.Ceiling(subtotal1);
                        getroundValue = Convert.ToDouble((100 - values) / 100);
                    }
                }
                else if (valuetype == "High") // THIS CONDITION IS USED TO PLUS THE PRICE IF VALUE NOT MATCH TO ROUND VALUE
                {
                    // High mode only rounds up, for example 123.60 to 124.00 with +0.40. Paise
                    // below the threshold are left unrounded.
                    if (values >= roundvalue)
                    {
                        subtotal2 = Math.Ceiling(subtotal1);
                        getroundValue = Convert.ToDouble((100 - values) / 100);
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

                // Discount is always shown with a leading minus. An amount that is already
                // negative keeps its own sign, and any other amount gets a literal '-' from the
                // format string.
                if (caldiscount.ToString().Contains("-"))
                {
                    txtDiscount.Text = caldiscount.ToString("0.00");
                }
                else
                {
                    txtDiscount.Text = caldiscount.ToString("-0.00");
                }
                txtVAT.Text = calVAT.ToString("0.00");
                // The non-taxable total is kept only in a field, with no text box shown for it.
                nontaxamt = totalNonTax.ToString("0.00");
                txtTaxAmt.Text = totalTax.ToString("0.00");
                txtCess.Text = totalCess.ToString("0.00");
                txtSGST.Text = sgst.ToString("0.00");
                txtCGST.Text = cgst.ToString("0.00");
                txtIGST.Text = igst.ToString("0.00");

                // The grand amount is the rounded net less the credit note and advance amounts. An
                // empty or non-numeric value in either box throws here, after the other totals are
                // set, and the catch below shows the error.
                txtGAMT.Text = Convert.ToDouble(subtotal2 - Convert.ToDouble(txtCNAMT.Text.Trim()) - Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00");

                CALBALAMOUNT();
            }
            catch (SqlException se)
            {
                se.ToString();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // Runs on every exit path, so the shared connection is closed even though this
                // method never opens it.
                con.Close();
            }
        }


        #endregion

        /// <summary>
        /// Accepts digits, control keys such as Backspace, and at most one decimal point. The same
        /// rule is repeated for the insurance and P&amp;F boxes.
        /// </summary>
        private void txtFreight_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '.')
            {
                if (txtFreight.Text.Contains("."))
                {
                    e.Handled = true;
                }
            }

            else if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar) && e.KeyChar != '.')
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// An emptied box is reset to 0.00 on leaving, so later numeric conversions of it have a
        /// value to read.
        /// </summary>
        private void txtInsurance_Leave(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtInsurance.Text.Trim()))
            {
                txtInsurance.Text = "0.00";
            }

        }

        private void txtInsurance_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '.')
            {
                if (txtInsurance.Text.Contains("."))
                {
                    e.Handled = true;
                }
            }

            else if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar) && e.KeyChar != '.')
            {
                e.Handled = true;
            }
        }

        private void txtFreight_Leave(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtFreight.Text.Trim()))
            {
                txtFreight.Text = "0.00";
            }
        }

        private void txtPF_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '.')
            {
                if (txtPF.Text.Contains("."))
                {
                    e.Handled = true;
                }
            }
            else if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar) && e.KeyChar != '.')
            {
                e.Handled = true;
            }
        }

        private void txtPF_Leave(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtPF.Text.Trim()))
            {
                txtPF.Text = "0.00";
            }
        }

        /// <summary>
        /// Fetches the next bill number and its prefix. asbsap = "Y" selects GETAPCURRSERIES, which
        /// takes no POS code. sbs = "Y" sends SBS "Y" with Type "1", and any other value sends "N"
        /// with "0".
        /// </summary>
        private void GETCURRSERIES()
        {
            try
            {
                if (asbsap == "Y")
                {
                    if (sbs == "Y")
                    {
                        cmd = new SqlCommand("GETAPCURRSERIES", con);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@OrderBill", type);
                        cmd.Parameters.AddWithValue("@SBS", "Y");
                        cmd.Parameters.AddWithValue("@Type", "1");
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        // Output sizes must match the procedure's declared lengths, or longer
                        // values come back truncated.
                        cmd.Parameters.Add("@CurrNo", SqlDbType.VarChar, 30);
                        cmd.Parameters.Add("@Prefix", SqlDbType.VarChar, 15);
                        cmd.Parameters["@CurrNo"].Direction = ParameterDirection.Output;
                        cmd.Parameters["@Prefix"].Direction = ParameterDirection.Output;
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();
                        txtBillNo.Text = cmd.Parameters["@CurrNo"].Value.ToString();
                        serprefix = cmd.Parameters["@Prefix"].Value.ToString();
                    }
                    else
                    {
                        cmd = new SqlCommand("GETAPCURRSERIES", con);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@OrderBill", type);
                        cmd.Parameters.AddWithValue("@SBS", "N");
                        cmd.Parameters.AddWithValue("@Type", "0");
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        cmd.Parameters.Add("@CurrNo", SqlDbType.VarChar, 30);
                        cmd.Parameters.Add("@Prefix", SqlDbType.VarChar, 15);
                        cmd.Parameters["@CurrNo"].Direction = ParameterDirection.Output;
                        cmd.Parameters["@Prefix"].Direction = ParameterDirection.Output;
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();
                        txtBillNo.Text = cmd.Parameters["@CurrNo"].Value.ToString();
                        serprefix = cmd.Parameters["@Prefix"].Value.ToString();
                    }
                }
                else
                {
                    if (sbs == "Y")
                    {
                        cmd = new SqlCommand("GETCURRSERIES", con);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@OrderBill", type);
                        cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                        cmd.Parameters.AddWithValue("@SBS", "Y");
                        cmd.Parameters.AddWithValue("@Type", "1");
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        cmd.Parameters.Add("@CurrNo", SqlDbType.VarChar, 30);
                        cmd.Parameters.Add("@Prefix", SqlDbType.VarChar, 15);
                        cmd.Parameters.Add("@Manual", SqlDbType.VarChar, 10);
                        cmd.Parameters["@CurrNo"].Direction = ParameterDirection.Output;
                        cmd.Parameters["@Prefix"].Direction = ParameterDirection.Output;
                        cmd.Parameters["@Manual"].Direction = ParameterDirection.Output;
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();
                        // The bill number is overwritten only when the procedure reports Manual =
                        // "N". Otherwise any number already typed is kept, but the prefix is still
                        // refreshed.
                        if (cmd.Parameters["@Manual"].Value.ToString().Equals("N"))
                            txtBillNo.Text = cmd.Parameters["@CurrNo"].Value.ToString();
                        serprefix = cmd.Parameters["@Prefix"].Value.ToString();
                    }
                    else
                    {
                        cmd = new SqlCommand("GETCURRSERIES", con);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@OrderBill", type);
                        cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                        cmd.Parameters.AddWithValue("@SBS", "N");
                        cmd.Parameters.AddWithValue("@Type", "0");
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        cmd.Parameters.Add("@CurrNo", SqlDbType.VarChar, 30);
                        cmd.Parameters.Add("@Prefix", SqlDbType.VarChar, 15);
                        cmd.Parameters.Add("@Manual", SqlDbType.VarChar, 10);
                        cmd.Parameters["@CurrNo"].Direction = ParameterDirection.Output;
                        cmd.Parameters["@Prefix"].Direction = ParameterDirection.Output;
                        cmd.Parameters["@Manual"].Direction = ParameterDirection.Output;
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();
                        if (cmd.Parameters["@Manual"].Value.ToString().Equals("N"))
                            txtBillNo.Text = cmd.Parameters["@CurrNo"].Value.ToString();
                        serprefix = cmd.Parameters["@Prefix"].Value.ToString();
                    }

                }

            }
            catch (SqlException se)
            {
                MessageBox.Show(se.Message, "ERROR 19863", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 19867", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// Holding needs a bill number and at least one grid row. An unheld bill first gets a fresh
        /// hold number, while any other bill type reuses the holdno already set. The save and the
        /// screen clear happen only when a hold number exists.
        /// </summary>
        private void btnHOLDBILL_Click(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(txtBillNo.Text.Trim()))
                {
                    MessageBox.Show("BILL NO. SHOULDN'T EMPTY", "EMPTY", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    txtCode.Focus();
                }
                else if (dgvBILL.Rows.Count <= 0)
                {
                    MessageBox.Show("MUST BE ONE ITEM IN A BILL", "EMPTY", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    txtCode.Focus();
                }
                else
                {
                    if (getbilltype == "Unhold")
                    {
                        GETHOLDCURRSERIES();
                    }
                    if (!string.IsNullOrEmpty(holdno))
                    {
                        SIOASAVE();
                        getClear();
                    }
                    else
                    {
                        MessageBox.Show("Hold Series shouldn't empty", "Empty", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            catch (SqlException se)
            {
                se.ToString();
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
        /// Gets the next HOLD series number for this POS location, session and firm. If the call
        /// fails, the error is shown and holdno keeps its previous value.
        /// </summary>
        private void GETHOLDCURRSERIES()
        {
            try
            {
                cmd = new SqlCommand("GETHOLDCURRSERIES", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Transaction_Description", "HOLD");
                cmd.Parameters.AddWithValue("@Transaction_Location", getposcode);
                cmd.Parameters.AddWithValue("@Session", session);
                cmd.Parameters.AddWithValue("@Firm", firm);
                cmd.Parameters.Add("@CurrNo", SqlDbType.VarChar, 30);
                cmd.Parameters["@CurrNo"].Direction = ParameterDirection.Output;
                con.Open();
                cmd.ExecuteNonQuery();
                con.Close();

                holdno = cmd.Parameters["@CurrNo"].Value.ToString();

            }
            catch (SqlException se)
            {
                MessageBox.Show(se.Message);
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

        private void btnRESET_Click(object sender, EventArgs e)
        {
            getClear();
        }

        /// <summary>
        /// Opens the price override dialog for the current row. Its quantity argument is always 0,
        /// unlike the quantity override. The local type "PB" hides the form's type field within
        /// this method.
        /// </summary>
        private void btnPOVERRIDE_Click(object sender, EventArgs e)
        {
            try
            {
                if (dgvBILL.Rows.Count > 0)
                {
                    int gcurrindex = -1;
                    string gTaxCode = "", gMRP = "", gRate = "", gDiscount = "", gQty = "", type = "PB", gSUOM = "", gMUOM = "", gCess = "", utype = "";
                    decimal gUC = 0;
                    decimal passqty=0;
                    gcurrindex = dgvBILL.CurrentCell.RowIndex;
                    gMRP = dgvBILL["Item_MRP", gcurrindex].FormattedValue.ToString();
                    gRate = dgvBILL["Item_Rate", gcurrindex].FormattedValue.ToString();
                    gQty = dgvBILL["Item_Qty", gcurrindex].FormattedValue.ToString();
                    gDiscount = dgvBILL["Discount_Percentage", gcurrindex].FormattedValue.ToString();
                    gTaxCode = dgvBILL["Tax_Code", gcurrindex].FormattedValue.ToString();
                    gCess = dgvBILL["CESS_Per", gcurrindex].FormattedValue.ToString();
                    gSUOM = dgvBILL["S_UOM", gcurrindex].FormattedValue.ToString();
                    gMUOM = dgvBILL["M_UOM", gcurrindex].FormattedValue.ToString();
                    gUC = Convert.ToDecimal(dgvBILL["U_C", gcurrindex].FormattedValue);
                    utype = dgvBILL["UNIT_TYPE", gcurrindex].FormattedValue.ToString();
                    PRICEOVERRIDE po = new PRICEOVERRIDE(this);
                    delPASSQTYOVER d = po.DATA;
                    d(gcurrindex, passqty, gQty, gTaxCode, gMRP, gRate, gDiscount, gCess, gSUOM, gMUOM, gUC, utype, samemrp,cqoh, dgvBILL["Item_Code", gcurrindex].FormattedValue.ToString(),getposcode,defloc,session,firm,type);
                    po.Owner = this;
                    po.Show();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Opens the quantity override dialog with the total quantity of the current item already
        /// on the bill, in main units.
        /// </summary>
        private void btnQTYOVERRIDE_Click(object sender, EventArgs e)
        {
            try
            {
                int gcurrindex = -1;
                string gTaxCode = "", gMRP = "", gRate = "", gDiscount = "", gQty = "", type = "PB", gSUOM = "", gMUOM = "", gCess = "",uType="";
                decimal gUC = 0;
                decimal passqty=0;
                if (dgvBILL.Rows.Count > 0)
                {
                    gcurrindex = dgvBILL.CurrentCell.RowIndex;
                    // When samemrp is "True", rows of the same item code are summed across all
                    // MRPs. Otherwise only rows with the same code and the same MRP count.
                    if (samemrp.Equals("True"))
                    {
                        passqty = dgvBILL.Rows.Cast<DataGridViewRow>()
                            .Where(r => r.Cells["Item_Code"].Value?.ToString() == dgvBILL["Item_Code", gcurrindex].FormattedValue.ToString())
                            .Sum(r =>
                            {
                                decimal rowQty = Convert.ToDecimal(r.Cells["Item_Qty"].Value);
                                decimal rowUC = Convert.ToDecimal(r.Cells["U_C"].Value);
                                // Rows in main unit ("MU") count as they are, and other rows are
                                // divided by their conversion factor. For example, 24 with U_C 12
                                // counts as 2. A U_C of 0 throws, the empty catch swallows it, and
                                // no dialog opens.
                                return r.Cells["UNIT_TYPE"].Value.ToString() == "MU" ? rowQty : rowQty / rowUC;
                            });
                    }
                    else
                    {
                        passqty = dgvBILL.Rows.Cast<DataGridViewRow>()
                            .Where(r => r.Cells["Item_Code"].Value?.ToString() == dgvBILL["Item_Code", gcurrindex].FormattedValue.ToString() && Convert.ToDecimal(r.Cells["Item_MRP"].Value) == Convert.ToDecimal(dgvBILL["Item_MRP", gcurrindex].FormattedValue.ToString()))
                            .Sum(r =>
                            {
                                decimal rowQty = Convert.ToDecimal(r.Cells["Item_Qty"].Value);
                                decimal rowUC = Convert.ToDecimal(r.Cells["U_C"].Value);
                                return r.Cells["UNIT_TYPE"].Value.ToString() == "MU" ? rowQty : rowQty / rowUC;
                            });
                    }
                    gMRP = dgvBILL["Item_MRP", gcurrindex].FormattedValue.ToString();
                    gRate = dgvBILL["Item_Rate", gcurrindex].FormattedValue.ToString();
                    gQty = dgvBILL["Item_Qty", gcurrindex].FormattedValue.ToString();
                    gDiscount = dgvBILL["Discount_Percentage", gcurrindex].FormattedValue.ToString();
                    gTaxCode = dgvBILL["Tax_Code", gcurrindex].FormattedValue.ToString();
                    gCess = dgvBILL["CESS_Per", gcurrindex].FormattedValue.ToString();
                    gSUOM = dgvBILL["S_UOM", gcurrindex].FormattedValue.ToString();
                    gMUOM = dgvBILL["M_UOM", gcurrindex].FormattedValue.ToString();
                    gUC = Convert.ToDecimal(dgvBILL["U_C", gcurrindex].FormattedValue);
                    uType = dgvBILL["UNIT_TYPE", gcurrindex].FormattedValue.ToString();
                    QUANTITYOVERRIDE pq = new QUANTITYOVERRIDE(this);
                    delPASSQTYOVER d = pq.DATA;
                    d(gcurrindex,passqty ,gQty, gTaxCode, gMRP, gRate, gDiscount, gCess, gSUOM, gMUOM, gUC,uType, samemrp,cqoh,dgvBILL["Item_Code", gcurrindex].FormattedValue.ToString(), getposcode, defloc, session, firm, type);
                    pq.Owner = this;
                    pq.Show();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Opens bill search scoped to the current firm and session.
        /// </summary>
        private void btnSBILL_Click(object sender, EventArgs e)
        {
            SEARCHBILL sb = new SEARCHBILL();
            delPASSSB p = sb.SBDATA;
            p(firm, session);
            sb.Owner = this;
            sb.Show();
        }

        /// <summary>
        /// An emptied MRP box becomes "0".
        /// </summary>
        private void txtMRP_Leave(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtMRP.Text.Trim()))
            {
                txtMRP.Text = "0";
            }
        }

        /// <summary>
        /// An emptied rate box takes the MRP text, so the rate defaults to the MRP. That value is
        /// "0" if the MRP box was also left empty.
        /// </summary>
        private void txtRate_Leave(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtRate.Text.Trim()))
            {
                txtRate.Text = txtMRP.Text;
            }
        }
    }
}
