/*
 * Works out the discount for the item being entered on the order-booking form, and handles the
 * form's keystroke filters, order-type resets, customer-code checks and MRP-based stock, rate and
 * cost lookup. GETQUANTDISC first tries a customer-and-group discount that is valid on the order
 * date. Failing that, it checks a discount scheme's status, date range, weekday and time window,
 * then a two-slab quantity table for the current item, and writes the result into txtDisc. The
 * order date comes from the `date` field, which dateOrder_ValueChanged keeps as the picker's text.
 * A blank discount box is turned back into "0" by txtDisc_TextChanged. All the database work
 * shares the form's con, da and ds fields, and each query replaces the adapter and data set left
 * by the previous one.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;

using System.Text.RegularExpressions;

namespace POS
{
    public partial class OrderBooking : Form
    {
        #region Method
        /// <summary>
        /// Sets txtDisc from the database for the current customer, item group (ig) and item code
        /// (txtCode), using offquan as the quantity tested against the slab thresholds. It returns
        /// nothing; the result is the discount box's text, plus side effects on custig,
        /// custdiscdate, custdiscto and taxcode. When no rule matches, txtDisc keeps whatever it
        /// already held rather than being reset. The connection is closed in finally on every path.
        /// </summary>
        private void GETQUANTDISC(double offquan)
{
    // Discount process
    try
    {
        // In this settlement mode the discount is forced to "0" and no table is queried at all.
        if (cmbSettMode.Text.Trim().Equals("Sodexo"))
        {
            txtDisc.Text = "0";
        }
        else
        {
            // Looks for a customer discount limited to the customer code, item group and firm, and
            // to rows flagged Active='Y'; only the first returned row is used.
            string str1 = "select Group_Code,Discount,Discount_Valid,Valid_To,TaxCode,TaxActive from APOS_Customer_Disc where Customer_Code=@Customer_Code and Group_Code=@Group_Code and Active='Y' and Firm=@Firm";
            // da and ds are form fields, so this assignment discards the previous query's adapter
            // and results. Fill opens a closed connection itself and closes it again, which is why
            // no explicit Open appears here.
            da = new SqlDataAdapter(str1, con);
            da.SelectCommand.Parameters.AddWithValue("@Customer_Code", txtCustCode.Text.Trim());
            da.SelectCommand.Parameters.AddWithValue("@Group_Code", ig);
            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
            ds = new DataSet();
            da.Fill(ds, "APOS_Customer_Disc");
            if (ds.Tables["APOS_Customer_Disc"].Rows.Count > 0)
            {
                custig = ds.Tables["APOS_Customer_Disc"].Rows[0]["Group_Code"].ToString();
                // str1 now holds the customer's discount value rather than the query text.
                str1 = ds.Tables["APOS_Customer_Disc"].Rows[0]["Discount"].ToString();
                custdiscdate = ds.Tables["APOS_Customer_Disc"].Rows[0]["Discount_Valid"].ToString();
                custdiscto = ds.Tables["APOS_Customer_Disc"].Rows[0]["Valid_To"].ToString();
                // taxcode changes only when the row's TaxActive is "Y"; otherwise it keeps its
                // earlier value.
                if (ds.Tables["APOS_Customer_Disc"].Rows[0]["TaxActive"].ToString().Equals("Y"))
                {
                    taxcode = ds.Tables["APOS_Customer_Disc"].Rows[0]["TaxCode"].ToString();
                }
                // The check is inclusive at both ends: an order dated on Valid_To still qualifies.
                // The dates are parsed with the current culture, and an unparseable value throws
                // into the general catch, which shows a message box.
                if (Convert.ToDateTime(date) >= DateTime.Parse(custdiscdate) && Convert.ToDateTime(date) <= DateTime.Parse(custdiscto))
                {
                    // A valid customer discount wins outright, and the scheme tables are not
                    // consulted.
                    txtDisc.Text = str1;
                }
                else
                {
                    // An expired or not-yet-valid customer discount falls through to the same
                    // scheme lookup used when the customer has no row. The two copies of this
                    // logic must be kept in step.
                    string str2 = "select Distinct Discount_Code,Discount_Status,From_Date,To_Date,Days,From_Time,To_Time,Applicable_On from APOS_Discount_Master where Discount_Code=@Discount_Code and POS_Code=@POS_Code and Firm=@Firm";
                    da = new SqlDataAdapter(str2, con);
                    da.SelectCommand.Parameters.AddWithValue("@Discount_Code", cdisccode);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_Discount_Master");
                    if (ds.Tables["APOS_Discount_Master"].Rows.Count > 0)
                    {
                        string str3 = ds.Tables["APOS_Discount_Master"].Rows[0]["From_Date"].ToString();
                        string str4 = ds.Tables["APOS_Discount_Master"].Rows[0]["To_Date"].ToString();
                        string str5 = ds.Tables["APOS_Discount_Master"].Rows[0]["Discount_Status"].ToString();
                        string str6 = ds.Tables["APOS_Discount_Master"].Rows[0]["From_Time"].ToString();
                        string str7 = ds.Tables["APOS_Discount_Master"].Rows[0]["To_Time"].ToString();
                        // Days is a comma list of English day names matched exactly and
                        // case-sensitively, without trimming. For example, "Monday,Friday" matches
                        // on a Friday, but a space after the comma would keep "Friday" from
                        // matching.
                        string[] values = ds.Tables["APOS_Discount_Master"].Rows[0]["Days"].ToString().Split(new char[] { ',' });
                        // The weekday comes from today's clock, while the date range below uses
                        // the order date, so the two can differ when the order is back-dated.
                        string dayOfWeek = DateTime.Today.DayOfWeek.ToString();
                        bool flag = Enumerable.Contains(values, dayOfWeek);
                        // Only the exact text "Active" lets the scheme apply; any other status
                        // leaves txtDisc unchanged.
                        if (str5 == "Active")
                        {
                            if (flag && Convert.ToDateTime(date) >= DateTime.Parse(str3) && Convert.ToDateTime(date) <= DateTime.Parse(str4))
                            {
                                // Both sides are parsed as times on today's date, so this compares
                                // time of day. With a window from 10:00 to 14:00, 14:00 passes and
                                // 14:01 does not. A window whose end is earlier than its start can
                                // never pass both checks.
                                if (DateTime.Parse(DateTime.Now.ToString("HH:mm")) >= DateTime.Parse(str6))
                                {
                                    // The quantity slabs apply only to schemes of type
                                    // "ItemFixed"; any other type stops here without touching
                                    // txtDisc.
                                    if (DateTime.Parse(DateTime.Now.ToString("HH:mm")) <= DateTime.Parse(str7) && cdisctype == "ItemFixed")
                                    {
                                        // Fetches the slab settings for this item under the
                                        // scheme. Off_Billed and Off_BilledS are the two quantity
                                        // thresholds, each with a percentage column and an amount
                                        // column.
                                        str2 = "select Off_Billed,Off_Discount,Off_DiscAmt,Off_BilledS,Off_DiscountS,Off_DiscAmtS from APOS_Discount_Master where Code=@Code and Discount_Code=@Discount_Code and POS_Code=@POS_Code and Firm=@Firm";
                                        da = new SqlDataAdapter(str2, con);
                                        da.SelectCommand.Parameters.AddWithValue("@Code", txtCode.Text.Trim());
                                        da.SelectCommand.Parameters.AddWithValue("@Discount_Code", cdisccode);
                                        da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                                        da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                        ds = new DataSet();
                                        da.Fill(ds, "APOS_Discount_Master");
                                        if (ds.Tables["APOS_Discount_Master"].Rows.Count > 0)
                                        {
                                            // A positive Off_BilledS means a second, higher slab
                                            // is configured. Example: with Off_Billed 5 and
                                            // Off_BilledS 10, a quantity of 7 gets the first slab,
                                            // 12 gets the second, and 3 gets nothing, so txtDisc
                                            // is left as it was.
                                            if (Convert.ToDouble(ds.Tables["APOS_Discount_Master"].Rows[0]["Off_BilledS"].ToString()) > 0.0)
                                            {
                                                if (Convert.ToDouble(ds.Tables["APOS_Discount_Master"].Rows[0]["Off_Billed"].ToString()) > 0.0)
                                                {
                                                    // The first slab is half-open, from Off_Billed up to
                                                    // but not including Off_BilledS, so a quantity
                                                    // exactly at the second threshold moves to the
                                                    // second slab.
                                                    if (offquan >= Convert.ToDouble(ds.Tables["APOS_Discount_Master"].Rows[0]["Off_Billed"].ToString()) && offquan < Convert.ToDouble(ds.Tables["APOS_Discount_Master"].Rows[0]["Off_BilledS"].ToString()))
                                                    {
                                                        // The item's discount type chooses between columns:
                                                        // "A - Amount" uses the amount columns, and any
                                                        // other value uses the percentage columns.
                                                        if (idisctype == "A - Amount")
                                                        {
                                                            // For unit type "AU" the stored amount is divided by
                                                            // conversionunit and shown to two places. For
                                                            // example, 24 / 12 gives "2.00".
                                                            if (lblUNITTYPE.Text.Equals("AU"))
                                                            {
                                                                txtDisc.Text = (Convert.ToDouble(ds.Tables["APOS_Discount_Master"].Rows[0]["Off_DiscAmt"].ToString()) / conversionunit).ToString("0.00");
                                                            }
                                                            else
                                                            {
                                                                // The stored amount is shown exactly as the database
                                                                // text, without reformatting.
                                                                txtDisc.Text = ds.Tables["APOS_Discount_Master"].Rows[0]["Off_DiscAmt"].ToString();
                                                            }
                                                        }
                                                        else
                                                        {
                                                            txtDisc.Text = ds.Tables["APOS_Discount_Master"].Rows[0]["Off_Discount"].ToString();
                                                        }
                                                    }
                                                    else if (offquan >= Convert.ToDouble(ds.Tables["APOS_Discount_Master"].Rows[0]["Off_BilledS"].ToString()))
                                                    {
                                                        // At or above the second threshold the S columns
                                                        // apply, with no upper limit.
                                                        if (idisctype == "A - Amount")
                                                        {
                                                            if (lblUNITTYPE.Text.Equals("AU"))
                                                            {
                                                                txtDisc.Text = (Convert.ToDouble(ds.Tables["APOS_Discount_Master"].Rows[0]["Off_DiscAmtS"].ToString()) / conversionunit).ToString("0.00");
                                                            }
                                                            else
                                                            {
                                                                txtDisc.Text = ds.Tables["APOS_Discount_Master"].Rows[0]["Off_DiscAmtS"].ToString();
                                                            }
                                                        }
                                                        else
                                                        {
                                                            txtDisc.Text = ds.Tables["APOS_Discount_Master"].Rows[0]["Off_DiscountS"].ToString();
                                                        }
                                                    }
                                                }
                                                else if (offquan >= Convert.ToDouble(ds.Tables["APOS_Discount_Master"].Rows[0]["Off_BilledS"].ToString()))
                                                {
                                                    // Only the second slab is set up here, because
                                                    // Off_Billed is zero or less, so quantities below
                                                    // Off_BilledS get no slab discount.
                                                    if (idisctype == "A - Amount")
                                                    {
                                                        if (lblUNITTYPE.Text.Equals("AU"))
                                                        {
                                                            txtDisc.Text = (Convert.ToDouble(ds.Tables["APOS_Discount_Master"].Rows[0]["Off_DiscAmtS"].ToString()) / conversionunit).ToString("0.00");
                                                        }
                                                        else
                                                        {
                                                            txtDisc.Text = ds.Tables["APOS_Discount_Master"].Rows[0]["Off_DiscAmtS"].ToString();
                                                        }
                                                    }
                                                    else
                                                    {
                                                        txtDisc.Text = ds.Tables["APOS_Discount_Master"].Rows[0]["Off_DiscountS"].ToString();
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Without a second slab, any quantity at or above
                                                // Off_Billed gets the first slab's values, with no
                                                // upper limit.
                                                if (Convert.ToDouble(ds.Tables["APOS_Discount_Master"].Rows[0]["Off_Billed"].ToString()) > 0.0)
                                                {
                                                    if (offquan >= Convert.ToDouble(ds.Tables["APOS_Discount_Master"].Rows[0]["Off_Billed"].ToString()))
                                                    {
                                                        if (idisctype == "A - Amount")
                                                        {
                                                            if (lblUNITTYPE.Text.Equals("AU"))
                                                            {
                                                                txtDisc.Text = (Convert.ToDouble(ds.Tables["APOS_Discount_Master"].Rows[0]["Off_DiscAmt"].ToString()) / conversionunit).ToString("0.00");
                                                            }
                                                            else
                                                            {
                                                                txtDisc.Text = ds.Tables["APOS_Discount_Master"].Rows[0]["Off_DiscAmt"].ToString();
                                                            }
                                                        }
                                                        else
                                                        {
                                                            txtDisc.Text = ds.Tables["APOS_Discount_Master"].Rows[0]["Off_Discount"].ToString();
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // No customer discount row exists, so the scheme is checked directly, using the
                // same rules as the out-of-window branch above.
                string str2 = "select Distinct Discount_Code,Discount_Status,From_Date,To_Date,Days,From_Time,To_Time,Applicable_On from APOS_Discount_Master where Discount_Code=@Discount_Code and POS_Code=@POS_Code and Firm=@Firm";
                da = new SqlDataAdapter(str2, con);
                da.SelectCommand.Parameters.AddWithValue("@Discount_Code", cdisccode);
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_Discount_Master");
                if (ds.Tables["APOS_Discount_Master"].Rows.Count > 0)
                {
                    string str3 = ds.Tables["APOS_Discount_Master"].Rows[0]["From_Date"].ToString();
                    string str4 = ds.Tables["APOS_Discount_Master"].Rows[0]["To_Date"].ToString();
                    string str5 = ds.Tables["APOS_Discount_Master"].Rows[0]["Discount_Status"].ToString();
                    string str6 = ds.Tables["APOS_Discount_Master"].Rows[0]["From_Time"].ToString();
                    string str7 = ds.Tables["APOS_Discount_Master"].Rows[0]["To_Time"].ToString();
                    string[] values = ds.Tables["APOS_Discount_Master"].Rows[0]["Days"].ToString().Split(new char[] { ',' });
                    string dayOfWeek = DateTime.Today.DayOfWeek.ToString();
                    bool flag = Enumerable.Contains(values, dayOfWeek);
                    if (str5 == "Active")
                    {
                        if (flag && Convert.ToDateTime(date) >= DateTime.Parse(str3) && Convert.ToDateTime(date) <= DateTime.Parse(str4))
                        {
                            if (DateTime.Parse(DateTime.Now.ToString("HH:mm")) >= DateTime.Parse(str6))
                            {
                                // As above, a time-of-day check on today's date, limited to
                                // "ItemFixed" schemes.
                                if (DateTime.Parse(DateTime.Now.ToString("HH:mm")) <= DateTime.Parse(str7) && cdisctype == "ItemFixed")
                                {
                                    str2 = "select Off_Billed,Off_Discount,Off_DiscAmt,Off_BilledS,Off_DiscountS,Off_DiscAmtS from APOS_Discount_Master where Code=@Code and Discount_Code=@Discount_Code and POS_Code=@POS_Code and Firm=@Firm";
                                    da = new SqlDataAdapter(str2, con);
                                    da.SelectCommand.Parameters.AddWithValue("@Code", txtCode.Text.Trim());
                                    da.SelectCommand.Parameters.AddWithValue("@Discount_Code", cdisccode);
                                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                                    ds = new DataSet();
                                    da.Fill(ds, "APOS_Discount_Master");
                                    if (ds.Tables["APOS_Discount_Master"].Rows.Count > 0)
                                    {
                                        // The same slab choice as above: thresholds 5 and 10 give
                                        // the first slab for 7 and the second for 12.
                                        if (Convert.ToDouble(ds.Tables["APOS_Discount_Master"].Rows[0]["Off_BilledS"].ToString()) > 0.0)
                                        {
                                            if (Convert.ToDouble(ds.Tables["APOS_Discount_Master"].Rows[0]["Off_Billed"].ToString()) > 0.0)
                                            {
                                                // A half-open first slab: quantities from Off_Billed
                                                // up to just below Off_BilledS.
                                                if (offquan >= Convert.ToDouble(ds.Tables["APOS_Discount_Master"].Rows[0]["Off_Billed"].ToString()) && offquan < Convert.ToDouble(ds.Tables["APOS_Discount_Master"].Rows[0]["Off_BilledS"].ToString()))
                                                {
                                                    if (idisctype == "A - Amount")
                                                    {
                                                        if (lblUNITTYPE.Text.Equals("AU"))
                                                        {
                                                            txtDisc.Text = (Convert.ToDouble(ds.Tables["APOS_Discount_Master"].Rows[0]["Off_DiscAmt"].ToString()) / conversionunit).ToString("0.00");
                                                        }
                                                        else
                                                        {
                                                            txtDisc.Text = ds.Tables["APOS_Discount_Master"].Rows[0]["Off_DiscAmt"].ToString();
                                                        }
                                                    }
                                                    else
                                                    {
                                                        txtDisc.Text = ds.Tables["APOS_Discount_Master"].Rows[0]["Off_Discount"].ToString();
                                                    }
                                                }
                                                else if (offquan >= Convert.ToDouble(ds.Tables["APOS_Discount_Master"].Rows[0]["Off_BilledS"].ToString()))
                                                {
                                                    if (idisctype == "A - Amount")
                                                    {
                                                        if (lblUNITTYPE.Text.Equals("AU"))
                                                        {
                                                            txtDisc.Text = (Convert.ToDouble(ds.Tables["APOS_Discount_Master"].Rows[0]["Off_DiscAmtS"].ToString()) / conversionunit).ToString("0.00");
                                                        }
                                                        else
                                                        {
                                                            txtDisc.Text = ds.Tables["APOS_Discount_Master"].Rows[0]["Off_DiscAmtS"].ToString();
                                                        }
                                                    }
                                                    else
                                                    {
                                                        txtDisc.Text = ds.Tables["APOS_Discount_Master"].Rows[0]["Off_DiscountS"].ToString();
                                                    }
                                                }
                                            }
                                            else if (offquan >= Convert.ToDouble(ds.Tables["APOS_Discount_Master"].Rows[0]["Off_BilledS"].ToString()))
                                            {
                                                if (idisctype == "A - Amount")
                                                {
                                                    if (lblUNITTYPE.Text.Equals("AU"))
                                                    {
                                                        txtDisc.Text = (Convert.ToDouble(ds.Tables["APOS_Discount_Master"].Rows[0]["Off_DiscAmtS"].ToString()) / conversionunit).ToString("0.00");
                                                    }
                                                    else
                                                    {
                                                        txtDisc.Text = ds.Tables["APOS_Discount_Master"].Rows[0]["Off_DiscAmtS"].ToString();
                                                    }
                                                }
                                                else
                                                {
                                                    txtDisc.Text = ds.Tables["APOS_Discount_Master"].Rows[0]["Off_DiscountS"].ToString();
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // The single-slab case: any quantity at or above
                                            // Off_Billed qualifies.
                                            if (Convert.ToDouble(ds.Tables["APOS_Discount_Master"].Rows[0]["Off_Billed"].ToString()) > 0.0)
                                            {
                                                if (offquan >= Convert.ToDouble(ds.Tables["APOS_Discount_Master"].Rows[0]["Off_Billed"].ToString()))
                                                {
                                                    if (idisctype == "A - Amount")
                                                    {
                                                        if (lblUNITTYPE.Text.Equals("AU"))
                                                        {
                                                            txtDisc.Text = (Convert.ToDouble(ds.Tables["APOS_Discount_Master"].Rows[0]["Off_DiscAmt"].ToString()) / conversionunit).ToString("0.00");
                                                        }
                                                        else
                                                        {
                                                            txtDisc.Text = ds.Tables["APOS_Discount_Master"].Rows[0]["Off_DiscAmt"].ToString();
                                                        }
                                                    }
                                                    else
                                                    {
                                                        txtDisc.Text = ds.Tables["APOS_Discount_Master"].Rows[0]["Off_Discount"].ToString();
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // Returning here still runs the finally block that closes the connection.
        return;
    }
    catch (SqlException ex1)
    {
        MessageBox.Show(ex1.Message, "ERROR 11798", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        return;
    }
    catch (Exception ex2)
    {
        MessageBox.Show(ex2.Message, "ERROR 11802", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        return;
    }
    finally
    {
        // Closing an already closed SqlConnection has no effect, so this is harmless after Fill
        // has closed it.
        con.Close();
    }
}


        #endregion

        /// <summary>
        /// Only the Delete key is checked. It is marked handled, and so blocked, unless crate is
        /// "Y"; other keys, Backspace included, pass through.
        /// </summary>
        private void txtRate_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                if (crate == "Y")
                {
                    e.Handled = false;
                }
                else
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Every typed character is marked handled, so the title box cannot take typed text.
        /// </summary>
        private void cmbTitle_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void txtDisc_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // A box that becomes blank or all spaces, including when GETQUANTDISC copies an
                // empty database value into it, is reset to "0".
                if (string.IsNullOrEmpty(txtDisc.Text.Trim()))
                {
                    // Setting Text raises this handler again, but "0" is not blank, so the second
                    // pass does nothing and there is no loop.
                    txtDisc.Text = "0";
                    // Selecting the whole "0" lets the next keystroke replace it instead of being
                    // appended after it.
                    txtDisc.SelectionStart = 0;
                    txtDisc.SelectionLength = txtDisc.Text.Length;
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        private void cmbOType_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Choosing either order type clears the current order so lines from one type are
                // not carried into the other. Any other text leaves the form as it is.
                if (cmbOType.Text == "O-Order")
                {
                    oetype = "O-Order";
                    // The grid is unbound first, because Rows.Clear is not allowed on a data-bound
                    // DataGridView.
                    dgvOE.DataSource = null;
                    dgvOE.Rows.Clear();
                    txtCode.Text = "";
                    txtOrderNo.Text = "";
                    txtSTotal.Text = "";
                    txtDiscount.Text = "";
                    txtTaxAmt.Text = "";
                    txtVAT.Text = "";
                    txtCess.Text = "";
                    txtNAmount.Text = "";
                    // The serial number restarts at 1 for the new order's first line.
                    txtSNo.Text = "1";
                    txtSChrgAmt.Text = "";
                    txtSChrgPer.Text = "";
                    PRODUCTPIC.Image = null;
                }
                // The same reset as for orders, differing only in the oetype value recorded.
                if (cmbOType.Text == "E-Estimate")
                {
                    oetype = "E-Estimate";
                    dgvOE.DataSource = null;
                    dgvOE.Rows.Clear();
                    txtCode.Text = "";
                    txtOrderNo.Text = "";
                    txtSTotal.Text = "";
                    txtDiscount.Text = "";
                    txtTaxAmt.Text = "";
                    txtVAT.Text = "";
                    txtCess.Text = "";
                    txtNAmount.Text = "";
                    txtSNo.Text = "1";
                    txtSChrgAmt.Text = "";
                    txtSChrgPer.Text = "";
                    PRODUCTPIC.Image = null;
                }
                return;
            }
            catch (SqlException ex1)
            {
                ex1.ToString();
                return;
            }
            catch (Exception ex2)
            {
                ex2.ToString();
                return;
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// Delete and Backspace are blocked here, and cmbOType_KeyPress blocks typed characters, so
        /// the order type changes only by choosing from the list.
        /// </summary>
        private void cmbOType_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                e.Handled = true;
            }
        }

        private void cmbOType_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Allows digits, control keys such as Backspace, and one decimal point. For example, with
        /// "12." already typed, another '.' is refused.
        /// </summary>
        private void txtSChrgAmt_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '.')
            {
                // The check looks at the whole current text, so a second point is refused even
                // when the existing one is selected and about to be replaced.
                if (txtSChrgAmt.Text.Contains("."))
                {
                    e.Handled = true;
                }
            }
            else if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar) && e.KeyChar != '.')
            {
                // Letters, signs and any other non-digit characters are dropped.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Applies the same digit-and-single-point rule to the service-charge percentage.
        /// </summary>
        private void txtSChrgPer_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '.')
            {
                if (txtSChrgPer.Text.Contains("."))
                {
                    e.Handled = true;
                }
            }
            else if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar) && e.KeyChar != '.')
            {
                e.Handled = true;
            }
        }

        private void txtSChrgAmt_TextChanged(object sender, EventArgs e)
        {
        }

        private void txtSChrgPer_TextChanged(object sender, EventArgs e)
        {
        }

        private void dateOrder_ValueChanged(object sender, EventArgs e)
        {
            // Stores the picker's display text; GETQUANTDISC parses it again with
            // Convert.ToDateTime, so the picker's format must parse under the current culture.
            date = dateOrder.Text;
        }

        private void txtCustCode_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // This runs on every change to the customer code, with one query per keystroke.
                con.Open();
                string str = "select Cust_Code from APOS_Customer where Cust_Code=@Cust_Code";
                cmd = new SqlCommand(str, con);
                cmd.Parameters.AddWithValue("@Cust_Code", txtCustCode.Text.Trim());
                readCUST = cmd.ExecuteReader();
                // Any matching row counts; the returned code is not read.
                if (readCUST != null && readCUST.HasRows)
                {
                    // The connection is closed before the radio buttons change, so it is not open
                    // while their handlers run.
                    con.Close();
                    rbtnCUSTM.Checked = true;
                    // Focus moves on to item entry on the first keystroke that makes the text
                    // match a stored code.
                    txtCode.Focus();
                }
                else
                {
                    con.Close();
                    // Text that matches no stored customer marks the customer as new.
                    rbtnCUSTN.Checked = true;
                }
                return;
            }
            catch (SqlException ex1)
            {
                MessageBox.Show(ex1.Message, "ERROR 12071", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            catch (Exception ex2)
            {
                MessageBox.Show(ex2.Message, "ERROR 12075", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// Loads stock, rate and purchase cost for the item at the entered MRP, at the default
        /// location. A missing row resets the figures to 0 and clears the rate. COUNTQOH always
        /// runs afterwards, even when a row is missing or an error occurs.
        /// </summary>
        private void txtMRP_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Looks up the item's stock and prices for the entered MRP at the default location
                // (defloc), this POS and firm. Only the first row is used.
                string str = "select QOH,PMRDDISC,PMRD,Pur_Cost,Pur_CostLP,Expiry_Date,Rate_F from APOS_TempRate where Item_Code=@Item_Code and MRP=@MRP and POS_Code=@POS_Code and Location=@Location and Firm=@Firm";
                da = new SqlDataAdapter(str, con);
                da.SelectCommand.Parameters.AddWithValue("@Item_Code", txtCode.Text.Trim());
                da.SelectCommand.Parameters.AddWithValue("@MRP", txtMRP.Text.Trim());
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                dsGMRP = new DataSet();
                da.Fill(dsGMRP, "APOS_TempRate");
                if (dsGMRP.Tables["APOS_TempRate"].Rows.Count > 0)
                {
                    // With expiry tracking on, the row's expiry is used; otherwise the expiry is
                    // set to midnight tomorrow.
                    if (expire == "Y")
                    {
                        timeexpiry = dsGMRP.Tables["APOS_TempRate"].Rows[0]["Expiry_Date"].ToString();
                    }
                    else
                    {
                        timeexpiry = DateTime.Parse(DateTime.Now.ToShortDateString()).AddDays(1).ToString();
                    }
                    txtQOH.Text = dsGMRP.Tables["APOS_TempRate"].Rows[0]["QOH"].ToString();
                    lblCurrQOHMRP.Text = txtQOH.Text.Trim();
                    // With an alternate unit active, stock is shown in both units. For example,
                    // QOH 2.5 with conversionunit 12 shows "2 <uom> / 30 <alteruom>", using
                    // Math.Floor for the first figure and Math.Round for the second.
                    if (imactaltuom)
                    {
                        mrpuom = Math.Floor(Convert.ToDouble(txtQOH.Text.Trim()));
                        mrpalteruom = Math.Round((Convert.ToDouble(txtQOH.Text.Trim()) * conversionunit));
                        lblCurrQOHMRP.Text = mrpuom + " " + uom + " / " + mrpalteruom + " " + alteruom;
                    }
                    // In this settlement mode the rate is the MRP itself; otherwise the stored
                    // selling rate is used.
                    if (cmbSettMode.Text.Trim().Equals("Sodexo"))
                    {
                        txtRate.Text = txtMRP.Text.Trim();
                    }
                    else
                    {
                        txtRate.Text = dsGMRP.Tables["APOS_TempRate"].Rows[0]["Rate_F"].ToString();
                    }
                    // lblLPurCost starts as the plain purchase cost; the branches below may
                    // replace it with a derived landing cost.
                    lblPurCost.Text = dsGMRP.Tables["APOS_TempRate"].Rows[0]["Pur_Cost"].ToString();
                    lblLPurCost.Text = dsGMRP.Tables["APOS_TempRate"].Rows[0]["Pur_Cost"].ToString();
                    // A stored Pur_CostLP is used as it stands, but only when getlpcost is "Y";
                    // otherwise the cost is derived from PMRD and the purchase tax label.
                    if (!string.IsNullOrEmpty(dsGMRP.Tables["APOS_TempRate"].Rows[0]["Pur_CostLP"].ToString()) && getlpcost == "Y")
                    {
                        lblLPurCost.Text = dsGMRP.Tables["APOS_TempRate"].Rows[0]["Pur_CostLP"].ToString();
                    }
                    else
                    {
                        // PMRDDISC "P" treats PMRD as a percentage off the cost; any other value
                        // treats it as a flat amount.
                        if (dsGMRP.Tables["APOS_TempRate"].Rows[0]["PMRDDISC"].ToString().Equals("P"))
                        {
                            // PMRD must be present and more than a lone "." for the deduction to
                            // apply.
                            if (!string.IsNullOrEmpty(dsGMRP.Tables["APOS_TempRate"].Rows[0]["Pur_Cost"].ToString()) && !string.IsNullOrEmpty(dsGMRP.Tables["APOS_TempRate"].Rows[0]["PMRD"].ToString()) && dsGMRP.Tables["APOS_TempRate"].Rows[0]["PMRD"].ToString() != ".")
                            {
                                if (!string.IsNullOrEmpty(lblPurGST.Text.Trim()))
                                {
                                    // "NT" means no tax is added. Example: cost 200 with PMRD 10
                                    // gives 200 - 20 = 180.00.
                                    if (lblPurGST.Text.Trim().Equals("NT"))
                                    {
                                        lblLPurCost.Text = (Convert.ToDouble(dsGMRP.Tables["APOS_TempRate"].Rows[0]["Pur_Cost"].ToString()) - ((Convert.ToDouble(dsGMRP.Tables["APOS_TempRate"].Rows[0]["Pur_Cost"].ToString()) * Convert.ToDouble(dsGMRP.Tables["APOS_TempRate"].Rows[0]["PMRD"].ToString())) / 100)).ToString("0.00");
                                    }
                                    else
                                    {
                                        string tax = Regex.Match(lblPurGST.Text.Trim(), @"\d+").Value;
                                        // Deducts the percentage, then adds tax on the reduced
                                        // cost. Example: cost 200, PMRD 10 and tax 12 give 180 +
                                        // 21.6 = 201.60.
                                        lblLPurCost.Text = (Convert.ToDouble(dsGMRP.Tables["APOS_TempRate"].Rows[0]["Pur_Cost"].ToString()) - ((Convert.ToDouble(dsGMRP.Tables["APOS_TempRate"].Rows[0]["Pur_Cost"].ToString()) * Convert.ToDouble(dsGMRP.Tables["APOS_TempRate"].Rows[0]["PMRD"].ToString())) / 100) + (((Convert.ToDouble(dsGMRP.Tables["APOS_TempRate"].Rows[0]["Pur_Cost"].ToString()) - ((Convert.ToDouble(dsGMRP.Tables["APOS_TempRate"].Rows[0]["Pur_Cost"].ToString()) * Convert.ToDouble(dsGMRP.Tables["APOS_TempRate"].Rows[0]["PMRD"].ToString())) / 100)) * Convert.ToDouble(tax)) / 100)).ToString("0.00");
                                    }
                                }
                                else
                                {
                                    // With no tax label, the landing cost stays at the plain
                                    // Pur_Cost set above.
                                    lblLPurCost.Text = lblLPurCost.Text;
                                }
                            }
                            else
                            {
                                // With no usable PMRD, only tax is added to the cost.
                                if (!string.IsNullOrEmpty(dsGMRP.Tables["APOS_TempRate"].Rows[0]["Pur_Cost"].ToString()))
                                {
                                    if (!string.IsNullOrEmpty(lblPurGST.Text.Trim()))
                                    {
                                        if (lblPurGST.Text.Trim().Equals("NT"))
                                        {
                                            lblLPurCost.Text = lblLPurCost.Text;
                                        }
                                        else
                                        {
                                            string tax = Regex.Match(lblPurGST.Text.Trim(), @"\d+").Value;
                                            // Example: cost 200 at tax 12 gives 200 + 24 = 224.00.
                                            lblLPurCost.Text = (Convert.ToDouble(dsGMRP.Tables["APOS_TempRate"].Rows[0]["Pur_Cost"].ToString()) + ((Convert.ToDouble(dsGMRP.Tables["APOS_TempRate"].Rows[0]["Pur_Cost"].ToString()) * Convert.ToDouble(tax)) / 100)).ToString("0.00");
                                        }
                                    }
                                    else
                                    {
                                        lblLPurCost.Text = lblLPurCost.Text;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Here PMRD is subtracted as a flat amount instead of a percentage.
                            if (!string.IsNullOrEmpty(dsGMRP.Tables["APOS_TempRate"].Rows[0]["Pur_Cost"].ToString()) && !string.IsNullOrEmpty(dsGMRP.Tables["APOS_TempRate"].Rows[0]["PMRD"].ToString()) && dsGMRP.Tables["APOS_TempRate"].Rows[0]["PMRD"].ToString() != ".")
                            {
                                if (!string.IsNullOrEmpty(lblPurGST.Text.Trim()))
                                {
                                    if (lblPurGST.Text.Trim().Equals("NT"))
                                    {
                                        // Example: cost 200 with PMRD 15 gives 185.00.
                                        lblLPurCost.Text = (Convert.ToDouble(dsGMRP.Tables["APOS_TempRate"].Rows[0]["Pur_Cost"].ToString()) - Convert.ToDouble(dsGMRP.Tables["APOS_TempRate"].Rows[0]["PMRD"].ToString())).ToString("0.00");
                                    }
                                    else
                                    {
                                        string tax = Regex.Match(lblPurGST.Text.Trim(), @"\d+").Value;
                                        // Tax is applied after the flat deduction. Example: cost
                                        // 200, PMRD 15 and tax 12 give 185 + 22.2 = 207.20.
                                        lblLPurCost.Text = (Convert.ToDouble(dsGMRP.Tables["APOS_TempRate"].Rows[0]["Pur_Cost"].ToString()) - Convert.ToDouble(dsGMRP.Tables["APOS_TempRate"].Rows[0]["PMRD"].ToString()) + (((Convert.ToDouble(dsGMRP.Tables["APOS_TempRate"].Rows[0]["Pur_Cost"].ToString()) - Convert.ToDouble(dsGMRP.Tables["APOS_TempRate"].Rows[0]["PMRD"].ToString())) * Convert.ToDouble(tax)) / 100)).ToString("0.00");
                                    }
                                }
                            }
                            else
                            {
                                if (!string.IsNullOrEmpty(dsGMRP.Tables["APOS_TempRate"].Rows[0]["Pur_Cost"].ToString()))
                                {
                                    if (!string.IsNullOrEmpty(lblPurGST.Text.Trim()))
                                    {
                                        if (lblPurGST.Text.Trim().Equals("NT"))
                                        {
                                            lblLPurCost.Text = lblLPurCost.Text;
                                        }
                                        else
                                        {
                                            string tax = Regex.Match(lblPurGST.Text.Trim(), @"\d+").Value;
                                            // With no usable PMRD, only tax is added. Example:
                                            // cost 200 at tax 12 gives 224.00.
                                            lblLPurCost.Text = (Convert.ToDouble(dsGMRP.Tables["APOS_TempRate"].Rows[0]["Pur_Cost"].ToString()) + ((Convert.ToDouble(dsGMRP.Tables["APOS_TempRate"].Rows[0]["Pur_Cost"].ToString()) * Convert.ToDouble(tax)) / 100)).ToString("0.00");
                                        }
                                    }
                                    else
                                    {
                                        lblLPurCost.Text = lblLPurCost.Text;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // No stock row for this MRP shows zero stock and cost and clears the rate, so
                    // a rate from an earlier MRP is not kept.
                    txtQOH.Text = "0";
                    lblCurrQOHMRP.Text = "0";
                    lblPurCost.Text = "0";
                    lblLPurCost.Text = "0";
                    txtRate.Text = "";
                    // The fallback expiry is tomorrow's date written without a time part, unlike
                    // the found-row path, which includes midnight.
                    timeexpiry = DateTime.Now.AddDays(1).ToShortDateString();
                }
                return;
            }
            catch (SqlException ex1)
            {
                // Errors here are discarded without a message, and the method returns with
                // whatever fields were already set; the finally block still runs.
                ex1.ToString();
                return;
            }
            catch (Exception ex2)
            {
                ex2.ToString();
                return;
            }
            finally
            {
                // COUNTQOH runs before the connection is closed, on every path, including after
                // a swallowed error.
                COUNTQOH();
                con.Close();
            }
        }
    }
}
