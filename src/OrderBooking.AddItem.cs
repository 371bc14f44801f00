/*
 * Part of the order booking form: it blocks the window's close command and loads settings from SQL
 * Server. Those settings are the visible order types, whether item line discount is active for
 * this machine and firm, and which scheduled discount applies right now to this POS. It also opens
 * the MSMODE and FormList windows, validates a line item before handing it to addItemGrid or
 * addModifyItemGrid, and fetches the next order number. The database methods share the form's da,
 * ds and cmd fields and the con and mcon connections, reassigning them on each call, so a DataSet
 * in ds only holds the last method's result. Results go back through fields such as lid,
 * cdisccode, cdisctype and itemrateget rather than return values, and each database method shows
 * its errors in a message box and closes its connection in finally.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using ClosedXML.Excel;

namespace POS
{
    public partial class OrderBooking : Form
    {
        /// <summary>
        /// Intercepts window messages so the user cannot close the form from the system menu, the
        /// title-bar close button or Alt+F4. A WM_SYSCOMMAND carrying SC_CLOSE is swallowed by
        /// returning before the base handler runs. Calling Close() from code still works, because
        /// that does not go through WM_SYSCOMMAND.
        /// </summary>
        protected override void WndProc(ref Message message)
        {
            const int WM_SYSCOMMAND = 0x0112;
            const int SC_CLOSE = 0xF060;
            switch (message.Msg)
            {
                case WM_SYSCOMMAND:
                    // Windows uses the low four bits of WParam internally, so they are masked off
                    // with 0xFFF0 before the comparison with SC_CLOSE.
                    if ((message.WParam.ToInt32() & 0xFFF0) == SC_CLOSE)
                    {
                        return;
                    }
                    break;
            }
            // Every other message, including other system commands such as minimize, gets the
            // normal WinForms handling.
            base.WndProc(ref message);
        }

        #region Function

        /// <summary>
        /// Fills cmbOrderType with the Order_Type values whose IsShow flag is 'True', sorted by
        /// name, and selects the first one. When no row qualifies, the combo box keeps whatever
        /// data source and selection it already had.
        /// </summary>
        private void ADDORDERTYPE()
        {
            try
            {
                string sql = "select Order_Type from AUTO_ORDERTYPE where IsShow=@IsShow order by Order_Type";

                // This query runs on mcon, not con. The adapter opens the connection for Fill if
                // it is closed, and the finally block closes it again.
                da = new SqlDataAdapter(sql, mcon);
                da.SelectCommand.Parameters.AddWithValue("@IsShow", "True");
                dsORDERTYPE = new DataSet();
                da.Fill(dsORDERTYPE, "AUTO_ORDERTYPE");

                if (dsORDERTYPE.Tables["AUTO_ORDERTYPE"].Rows.Count > 0)
                {
                    // Binding to the DataTable means the combo lists exactly the filled rows, and
                    // DisplayMember names the column shown for each entry.
                    cmbOrderType.DataSource = dsORDERTYPE.Tables["AUTO_ORDERTYPE"];
                    cmbOrderType.DisplayMember = "Order_Type";
                    // Setting SelectedIndex after binding makes the first order type the chosen
                    // one rather than leaving the selection to the binding.
                    cmbOrderType.SelectedIndex = 0;
                }
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 1227", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 1231", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                mcon.Close();
            }

        }
        /// <summary>
        /// Asks the ATTRIBUTESRECORD stored procedure whether the 'Item Line Discount' attribute is
        /// active for this machine (mname) and firm, and stores the answer as text in lid.
        /// </summary>
        private void ITEMLID()
        {
            try
            {

                cmd = new SqlCommand("ATTRIBUTESRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                da = new SqlDataAdapter(cmd);

                // The attribute name is a fixed literal, so this method only ever answers for item
                // line discount.
                da.SelectCommand.Parameters.AddWithValue("@Attributes", "Item Line Discount");
                da.SelectCommand.Parameters.AddWithValue("@Machine_Name", mname);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_Attributes");

                if (ds.Tables[0].Rows.Count > 0)
                {

                    // Only the first returned row counts. Its Active column is kept as a string,
                    // in the same form as the 'False' written below when nothing is found.
                    lid = ds.Tables[0].Rows[0]["Active"].ToString();
                }
                else
                {

                    // No attribute row means the feature is treated as off. If the call throws,
                    // neither assignment runs and lid keeps its previous value.
                    lid = "False";
                }
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 1263", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 1267", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// Looks up the discount scheme that applies to this POS and firm at this moment and stores
        /// its code and type in cdisccode and cdisctype. When none applies, it writes 'N' to both.
        /// </summary>
        private void DISCCHECK()
        {
            try
            {
                // A row qualifies only when it is Active, today lies between FrmDate and ToDate,
                // the time of day lies between FrmTime and ToTime, and today's lowercased weekday
                // name appears in the comma-separated Discday list split by dbo.Split. For
                // example, Discday 'monday,friday' matches on a Friday, because datename gives
                // 'Friday' and Lower makes it 'friday'. Every time here comes from the database
                // server's getdate, not from this machine's clock.
                string sql = "select DiscCode,DiscType from AUTO_CHECKDISC where POS_Code=@POS_Code and " +
                    "Firm=@Firm and Active='Active' and (getdate() between FrmDate and ToDate) and " +
                    "(convert(time,getdate()) between FrmTime and ToTime) and " +
                    "Lower(datename(dw,getdate())) in (select [DATA] from [dbo].[Split](Discday,','))";

                // Closing a SqlConnection that is already closed does nothing, so the finally
                // block is harmless after the adapter has closed con itself.
                da = new SqlDataAdapter(sql, con);

                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "AUTO_CHECKDISC");

                if (ds.Tables["AUTO_CHECKDISC"].Rows.Count > 0)
                {
                    // When several rows qualify, only the first is used. The query has no ORDER
                    // BY, so nothing in it fixes which row comes first.
                    cdisccode = ds.Tables["AUTO_CHECKDISC"].Rows[0]["DiscCode"].ToString();
                    cdisctype = ds.Tables["AUTO_CHECKDISC"].Rows[0]["DiscType"].ToString();
                }
                else
                {
                    // 'N' in both fields marks that no discount is active. On an exception neither
                    // branch runs, and the previous values remain.
                    cdisccode = "N";
                    cdisctype = "N";
                }
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 1298", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 1302", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                con.Close();
            }
        }
        #endregion



        /// <summary>
        /// When the booking form closes, it also closes the QR payment or MSMODE window, found by
        /// name among the application's open forms. This happens only while the matching check box
        /// is still ticked.
        /// </summary>
        private void Order_Booking_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (chkPaymentQR.Checked)
            {
                PAYMENTQRCODE pAYMENTQRCODE = (PAYMENTQRCODE)Application.OpenForms["PAYMENTQRCODE"];

                // The OpenForms lookup returns null when no open form has that name, so the check
                // skips windows that were never opened or are already closed.
                if (pAYMENTQRCODE != null) pAYMENTQRCODE.Close();
            }

            if (chkMSMode.Checked)
            {
                MSMODE mSMODE = (MSMODE)Application.OpenForms["MSMODE"];

                if (mSMODE != null) mSMODE.Close();
            }
        }
       
        /// <summary>
        /// Only the change to checked does anything; unchecking leaves an open MSMODE window alone.
        /// Without an order number the method shows a message and returns, but the box stays ticked
        /// and no window opens.
        /// </summary>
        private void chkMSMode_CheckedChanged(object sender, EventArgs e)
        {
            if (chkMSMode.Checked)
            {
                if(string.IsNullOrEmpty(txtOrderNo.Text.Trim()))
                {
                    MessageBox.Show("Order No. Shouldn't Empty");
                   
                    return;
                }

                // The QR payment option is switched off first, so both boxes are not ticked
                // together.
                chkPaymentQR.Checked = false;
                // mstval is '0' when cmbOOperation reads exactly 'N-New' after trimming, and '1'
                // for every other operation text.
                mstval = "1";

                if (cmbOOperation.Text.Trim().Equals("N-New"))
                {
                    mstval = "0";
                }

                // Each tick creates a new MSMODE instance. FormClosed later finds it by name
                // through Application.OpenForms.
                MSMODE f = new MSMODE(this);

                // The data goes in through the form's DATA delegate before Show, so MSMODE already
                // has the order number, amount, customer controls and POS settings when it
                // appears.
                delPassMS dl = f.DATA;

                dl(bform, txtOrderNo, Convert.ToDouble(txtTotalAmount.Text.Trim()).ToString("0.00"),
                txtCard, txtCustPhoneNo, lblCardValue, mstval, cdactivate, orderqrdisplay,
                screenno, getposcode, defloc,session,firm,cnamt);

                // As the owner, the booking form keeps MSMODE displayed above it, and minimizing
                // the booking form takes MSMODE with it.
                f.Owner = this;

                f.Show();
            }
        }

        /// <summary>
        /// Opens FormList for the 'CI Order Booking' entry. The help text, firm and session are
        /// passed through its TXTSPDATA delegate before it is shown.
        /// </summary>
        private void pictureBox1_Click(object sender, EventArgs e)
        {
            helptext = "CI Order Booking";
            FormList f = new FormList( this);

            delPASSPBSP dl = f.TXTSPDATA;

            dl(helptext,firm,session);

            f.Owner = this;

            f.Show();
        }

        /// <summary>
        /// Validates the entered line item and adds it to the order: type 'N' ends in addItemGrid,
        /// 'M' ends in addModifyItemGrid, and 'C' is refused with a message. The type is tested by
        /// three separate if statements, so any other value does nothing.
        /// </summary>
        private void btnADDITEM_Click(object sender, EventArgs e)
        {
            try
            {
                // The checks run in a fixed order. The first one that fails shows a tooltip or
                // message, usually moves focus to the offending control, and nothing is added.
                if (type == "N")
                {
                    if (string.IsNullOrEmpty(txtSNo.Text.Trim()))
                    {

                        tooltip.ToolTipTitle = "Empty";
                        tooltip.Show("Please Enter Serial No.", txtSNo);
                        txtSNo.Focus();
                    }
                    else if (string.IsNullOrEmpty(txtCode.Text.Trim()))
                    {
                        tooltip.ToolTipTitle = "Empty";
                        tooltip.Show("Please Enter Item Code", txtCode);
                        txtCode.Focus();
                    }
                    else if (string.IsNullOrEmpty(txtMRP.Text.Trim()))
                    {
                        tooltip.ToolTipTitle = "Empty";
                        tooltip.Show("MRP Shouldn't Empty", txtMRP);
                        txtMRP.Focus();
                    }
                    else if (string.IsNullOrEmpty(txtRate.Text.Trim()))
                    {
                        tooltip.ToolTipTitle = "Empty";
                        tooltip.Show("Please Enter Item Rate", txtRate);
                        txtRate.Focus();
                    }
                    else if (string.IsNullOrEmpty(numericUpDown3.Value.ToString()))
                    {
                        MessageBox.Show("Please Enter Quantity");

                        numericUpDown3.Focus();
                    }
                    else if (Convert.ToDouble(numericUpDown3.Value) <= 0 || Convert.ToDouble(numericUpDown3.Value) <= 0 )
                    {
                        MessageBox.Show("Quantity should be greater than 0");
                        numericUpDown3.Value = 1;
                        numericUpDown3.Focus();
                    }
                    else if (DateTime.Parse(DateTime.Now.ToShortDateString()) > DateTime.Parse(timeexpiry))
                    {
                        MessageBox.Show("You can't order this item because item has been expired");
                    }
                    else if (amrpprice == "True" && (Convert.ToDouble(txtRate.Text.Trim()) > Convert.ToDouble(txtMRP.Text.Trim())))
                    {
                        MessageBox.Show("Item Rate should not be above than MRP", "Rate Alert",
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                        txtRate.Focus();
                        txtRate.Select(0, txtRate.Text.Trim().Length);
                    }
                    else if (cqoh == "True")
                    {
                        if ((imactaltuom == false) && index == -1)
                        {
                            // With imactaltuom false and index -1, samemrp 'True' compares against
                            // lblCurrQOH and 'False' against lblCurrQOHMRP. For example, a
                            // quantity of 6 with lblCurrQOH showing 5 is refused, while 5 passes.
                            // Any other samemrp value skips the check.
                            if (((samemrp == "True") && (Convert.ToDouble(numericUpDown3.Value) > Convert.ToDouble(lblCurrQOH.Text.Trim()))
                                || (samemrp == "False") && (Convert.ToDouble(numericUpDown3.Value) >
                                Convert.ToDouble(lblCurrQOHMRP.Text.Trim()))))
                            {
                                MessageBox.Show("Quantity should be less than or equal to Curr. QOH");
                                numericUpDown3.Value = 1;
                                numericUpDown3.Focus();
                                numericUpDown3.Select(0, numericUpDown3.ToString().Length);
                                return;
                            }
                        }

                        // When index is not -1, the limits come from lblStock and txtQOH instead.
                        if ((imactaltuom == false) && index != -1)
                        {
                            if (((samemrp == "True") && (Convert.ToDouble(numericUpDown3.Value) > Convert.ToDouble(lblStock.Text.Trim()))
                                || (samemrp == "False") && (Convert.ToDouble(numericUpDown3.Value) >
                                Convert.ToDouble(txtQOH.Text.Trim()))))
                            {
                                MessageBox.Show("Quantity should be less than or equal to Curr. QOH");
                                numericUpDown3.Value = 1;
                                numericUpDown3.Focus();
                                numericUpDown3.Select(0, numericUpDown3.ToString().Length);
                                return;
                            }
                        }

                        // With imactaltuom true, the limit also depends on the unit shown in
                        // cmbUOM. uom selects mcuom or mrpcuom, alteruom selects mcalteruom or
                        // mrpcalteruom, and samemrp picks within each pair. If cmbUOM matches
                        // neither unit name, no limit applies.
                        if ((imactaltuom == true) && index == -1)
                        {
                            if ((samemrp == "True") && cmbUOM.Text.Equals(uom) && Convert.ToDouble(numericUpDown3.Value) > mcuom
                                    || (samemrp == "False") && cmbUOM.Text.Equals(uom) && Convert.ToDouble(numericUpDown3.Value) > mrpcuom
                                    || (samemrp == "True") && cmbUOM.Text.Equals(alteruom) && Convert.ToDouble(numericUpDown3.Value) > mcalteruom
                                    || (samemrp == "False") && cmbUOM.Text.Equals(alteruom) && Convert.ToDouble(numericUpDown3.Value) > mrpcalteruom)
                            {
                                MessageBox.Show("Quantity should be less than or equal to Curr. QOH");

                                numericUpDown3.Value = 1;
                                numericUpDown3.Focus();
                                numericUpDown3.Select(0, numericUpDown3.ToString().Length);
                                return;
                            }
                        }

                        // The same rule applies when index is not -1, using muom, mrpuom,
                        // malteruom and mrpalteruom as the limits.
                        if ((imactaltuom == true) && index != -1)
                        {
                            if ((samemrp == "True") && cmbUOM.Text.Equals(uom) && Convert.ToDouble(numericUpDown3.Value) > muom
                                    || (samemrp == "False") && cmbUOM.Text.Equals(uom) && Convert.ToDouble(numericUpDown3.Value) > mrpuom
                                    || (samemrp == "True") && cmbUOM.Text.Equals(alteruom) && Convert.ToDouble(numericUpDown3.Value) > malteruom
                                    || (samemrp == "False") && cmbUOM.Text.Equals(alteruom) && Convert.ToDouble(numericUpDown3.Value) > mrpalteruom)
                            {
                                MessageBox.Show("Quantity should be less than or equal to Curr. QOH");

                                numericUpDown3.Value = 1;
                                numericUpDown3.Focus();
                                numericUpDown3.Select(0, numericUpDown3.ToString().Length);
                                return;
                            }
                        }

                        // Only the 'Open' discount type is range-checked. A 'P - Percentage'
                        // discount must lie within discrangefrm to discrangeto inclusive: with 0
                        // to 10, 12 is refused and 10 passes. An 'A - Amount' discount may not
                        // exceed the sale rate, and any other idisctype goes straight through.
                        if (disctype == "Open")
                        {
                            if (idisctype == "P - Percentage")
                            {
                                if ((Convert.ToDouble(txtDisc.Text.Trim()) > Convert.ToDouble(discrangeto))
                                   || Convert.ToDouble(txtDisc.Text.Trim()) < Convert.ToDouble(discrangefrm))
                                {
                                    MessageBox.Show("Discount should be in range from '" + discrangefrm + "' to '" + discrangeto + "'");
                                    txtDisc.Focus();
                                    txtDisc.Select(0, txtDisc.Text.Trim().Length);
                                }
                                else
                                {
                                    // Every path that adds the line first copies the trimmed rate
                                    // into itemrateget.
                                    itemrateget = txtRate.Text.Trim();

                                    addItemGrid();
                                }
                            }
                            else if (idisctype == "A - Amount")
                            {
                                if (Convert.ToDouble(txtDisc.Text.Trim()) > Convert.ToDouble(txtRate.Text.Trim()))
                                {
                                    MessageBox.Show("Discount should be less than Sale Rate");
                                    txtDisc.Focus();
                                    txtDisc.Select(0, txtDisc.Text.Trim().Length);
                                }
                                else
                                {
                                    itemrateget = txtRate.Text.Trim();

                                    addItemGrid();
                                }
                            }
                            else
                            {
                                itemrateget = txtRate.Text.Trim();

                                addItemGrid();
                            }
                        }
                        else
                        {
                            itemrateget = txtRate.Text.Trim();

                            addItemGrid();
                        }
                    }
                    else if (disctype == "Open")
                    {
                        if (idisctype == "P - Percentage")
                        {
                            if ((Convert.ToDouble(txtDisc.Text.Trim()) > Convert.ToDouble(discrangeto))
                               || Convert.ToDouble(txtDisc.Text.Trim()) < Convert.ToDouble(discrangefrm))
                            {
                                MessageBox.Show("Discount should be in range from '" + discrangefrm + "' to '" + discrangeto + "'");
                                txtDisc.Focus();
                                txtDisc.Select(0, txtDisc.Text.Trim().Length);
                            }
                            else
                            {
                                itemrateget = txtRate.Text.Trim();

                                addItemGrid();
                            }
                        }
                        else if (idisctype == "A - Amount")
                        {
                            if (Convert.ToDouble(txtDisc.Text.Trim()) > Convert.ToDouble(txtRate.Text.Trim()))
                            {
                                MessageBox.Show("Discount should be less than Sale Rate");
                                txtDisc.Focus();
                                txtDisc.Select(0, txtDisc.Text.Trim().Length);
                            }
                            else
                            {
                                itemrateget = txtRate.Text.Trim();

                                addItemGrid();
                            }
                        }
                        else
                        {
                            itemrateget = txtRate.Text.Trim();

                            addItemGrid();
                        }
                    }
                    else
                    {
                        itemrateget = txtRate.Text.Trim();

                        addItemGrid();
                    }
                }
                // Type 'M' repeats the 'N' checks, adds a required description, and finishes in
                // addModifyItemGrid instead of addItemGrid.
                if (type == "M")
                {
                    if (string.IsNullOrEmpty(txtSNo.Text.Trim()))
                    {
                        tooltip.ToolTipTitle = "Empty";
                        tooltip.Show("Please Enter Serial No.", txtSNo);
                        txtSNo.Focus();
                    }
                    else if (string.IsNullOrEmpty(txtCode.Text.Trim()))
                    {
                        tooltip.ToolTipTitle = "Empty";
                        tooltip.Show("Please Enter Item Code", txtCode);
                        txtCode.Focus();
                    }
                    else if (string.IsNullOrEmpty(txtDescription.Text.Trim()))
                    {
                        tooltip.ToolTipTitle = "Empty";
                        tooltip.Show("Please Enter Description", txtDescription);
                        txtDescription.Focus();
                    }
                    else if (string.IsNullOrEmpty(txtMRP.Text.Trim()))
                    {
                        tooltip.ToolTipTitle = "Empty";
                        tooltip.Show("MRP Shouldn't Empty", txtMRP);
                        txtMRP.Focus();
                    }
                    else if (string.IsNullOrEmpty(txtRate.Text.Trim()))
                    {
                        tooltip.ToolTipTitle = "Empty";
                        tooltip.Show("Please Enter Item Rate", txtRate);
                        txtRate.Focus();
                    }
                    else if (string.IsNullOrEmpty(numericUpDown3.Value.ToString()))
                    {
                        MessageBox.Show("Please Enter Quantity");

                        numericUpDown3.Focus();
                    }
                    else if (Convert.ToDouble(numericUpDown3.Value) <= 0 || Convert.ToDouble(numericUpDown3.Value) <= 0)
                    {
                        MessageBox.Show("Quantity should be greater than 0");
                        numericUpDown3.Value = 1;
                        numericUpDown3.Focus();
                    }
                    else if (DateTime.Parse(DateTime.Now.ToShortDateString()) > DateTime.Parse(timeexpiry))
                    {
                        MessageBox.Show("You can't order this item because item has been expired");
                    }
                    else if (amrpprice == "True" && (Convert.ToDouble(txtRate.Text.Trim()) > Convert.ToDouble(txtMRP.Text.Trim())))
                    {
                        MessageBox.Show("Item Rate should not be above than MRP", "Rate Alert",
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                        txtRate.Focus();
                        txtRate.Select(0, txtRate.Text.Trim().Length);
                    }
                    else if (cqoh == "True")
                    {
                        if ((imactaltuom == false) && index == -1)
                        {
                            if (((samemrp == "True") && (Convert.ToDouble(numericUpDown3.Value) > Convert.ToDouble(lblCurrQOH.Text.Trim()))
                                || (samemrp == "False") && (Convert.ToDouble(numericUpDown3.Value) >
                                Convert.ToDouble(lblCurrQOHMRP.Text.Trim()))))
                            {
                                MessageBox.Show("Quantity should be less than or equal to Curr. QOH");
                                numericUpDown3.Value = 1;
                                numericUpDown3.Focus();
                                numericUpDown3.Select(0, numericUpDown3.ToString().Length);
                                return;
                            }
                        }

                        if ((imactaltuom == false) && index != -1)
                        {
                            if (((samemrp == "True") && (Convert.ToDouble(numericUpDown3.Value) > Convert.ToDouble(lblStock.Text.Trim()))
                                || (samemrp == "False") && (Convert.ToDouble(numericUpDown3.Value) >
                                Convert.ToDouble(txtQOH.Text.Trim()))))
                            {
                                MessageBox.Show("Quantity should be less than or equal to Curr. QOH");
                                numericUpDown3.Value = 1;
                                numericUpDown3.Focus();
                                numericUpDown3.Select(0, numericUpDown3.ToString().Length);
                                return;
                            }
                        }

                        if ((imactaltuom == true) && index == -1)
                        {
                            if ((samemrp == "True") && cmbUOM.Text.Equals(uom) && Convert.ToDouble(numericUpDown3.Value) > mcuom
                                    || (samemrp == "False") && cmbUOM.Text.Equals(uom) && Convert.ToDouble(numericUpDown3.Value) > mrpcuom
                                    || (samemrp == "True") && cmbUOM.Text.Equals(alteruom) && Convert.ToDouble(numericUpDown3.Value) > mcalteruom
                                    || (samemrp == "False") && cmbUOM.Text.Equals(alteruom) && Convert.ToDouble(numericUpDown3.Value) > mrpcalteruom)
                            {
                                MessageBox.Show("Quantity should be less than or equal to Curr. QOH");

                                numericUpDown3.Value = 1;
                                numericUpDown3.Focus();
                                numericUpDown3.Select(0, numericUpDown3.ToString().Length);
                                return;
                            }
                        }

                        if ((imactaltuom == true) && index != -1)
                        {
                            if ((samemrp == "True") && cmbUOM.Text.Equals(uom) && Convert.ToDouble(numericUpDown3.Value) > muom
                                    || (samemrp == "False") && cmbUOM.Text.Equals(uom) && Convert.ToDouble(numericUpDown3.Value) > mrpuom
                                    || (samemrp == "True") && cmbUOM.Text.Equals(alteruom) && Convert.ToDouble(numericUpDown3.Value) > malteruom
                                    || (samemrp == "False") && cmbUOM.Text.Equals(alteruom) && Convert.ToDouble(numericUpDown3.Value) > mrpalteruom)
                            {
                                MessageBox.Show("Quantity should be less than or equal to Curr. QOH");

                                numericUpDown3.Value = 1;
                                numericUpDown3.Focus();
                                numericUpDown3.Select(0, numericUpDown3.ToString().Length);
                                return;
                            }
                        }

                        if (disctype == "Open")
                        {
                            if (idisctype == "P - Percentage")
                            {
                                if ((Convert.ToDouble(txtDisc.Text.Trim()) > Convert.ToDouble(discrangeto))
                                   || Convert.ToDouble(txtDisc.Text.Trim()) < Convert.ToDouble(discrangefrm))
                                {
                                    // Here an out-of-range percentage only shows the message;
                                    // focus is not moved to txtDisc as it is in the 'N' branch.
                                    MessageBox.Show("Discount should be in range from '" + discrangefrm + "' and '" + discrangeto + "'");
                                }
                                else
                                {
                                    itemrateget = txtRate.Text.Trim();

                                    addModifyItemGrid();
                                }
                            }
                            else if (idisctype == "A - Amount")
                            {
                                if (Convert.ToDouble(txtDisc.Text.Trim()) > Convert.ToDouble(txtRate.Text.Trim()))
                                {
                                    MessageBox.Show("Discount should be less than Sale Rate");
                                    txtDisc.Focus();
                                    txtDisc.Focus();
                                    txtDisc.Select(0, txtDisc.Text.Trim().Length);
                                }
                                else
                                {
                                    itemrateget = txtRate.Text.Trim();

                                    addModifyItemGrid();
                                }
                            }
                            else
                            {
                                itemrateget = txtRate.Text.Trim();

                                addModifyItemGrid();
                            }

                        }
                        else
                        {
                            itemrateget = txtRate.Text.Trim();

                            addModifyItemGrid();
                        }
                    }
                    else if (disctype == "Open")
                    {
                        if (idisctype == "P - Percentage")
                        {
                            if ((Convert.ToDouble(txtDisc.Text.Trim()) > Convert.ToDouble(discrangeto))
                               || Convert.ToDouble(txtDisc.Text.Trim()) < Convert.ToDouble(discrangefrm))
                            {
                                MessageBox.Show("Discount should be in range from '" + discrangefrm + "' and '" + discrangeto + "'");
                            }
                            else
                            {
                                itemrateget = txtRate.Text.Trim();

                                addModifyItemGrid();
                            }
                        }
                        else if (idisctype == "A - Amount")
                        {
                            if (Convert.ToDouble(txtDisc.Text.Trim()) > Convert.ToDouble(txtRate.Text.Trim()))
                            {
                                MessageBox.Show("Discount should be less than Sale Rate");
                                txtDisc.Focus();
                                txtDisc.Focus();
                                txtDisc.Select(0, txtDisc.Text.Trim().Length);
                            }
                            else
                            {
                                itemrateget = txtRate.Text.Trim();

                                addModifyItemGrid();
                            }
                        }
                        else
                        {
                            itemrateget = txtRate.Text.Trim();

                            addModifyItemGrid();
                        }
                    }
                    else
                    {
                        itemrateget = txtRate.Text.Trim();

                        addModifyItemGrid();
                    }
                }
                // Type 'C' accepts no new lines from this button.
                if (type == "C")
                {
                    MessageBox.Show("You Can't add Item here because of Operation Type");
                }
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "Error 1742", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error 1746", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            
        }

        /// <summary>
        /// Asks the GETORDER stored procedure for the current series for oetype, POS, session and
        /// firm, and shows it in txtOrderNo.
        /// </summary>
        private void GETORDERSERIES()
        {

            try
            {
                // When sbs is 'Y', the call sends SBS 'Y' with Type '1'; any other value sends SBS
                // 'N' with Type '0'. The two branches differ only in these two parameters.
                if (sbs == "Y")
                {
                    cmd = new SqlCommand("GETORDER", con);
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.AddWithValue("@OrderBill", oetype);

                    cmd.Parameters.AddWithValue("@POS_Code", getposcode);

                    cmd.Parameters.AddWithValue("@SBS", "Y");

                    cmd.Parameters.AddWithValue("@Type", "1");

                    cmd.Parameters.AddWithValue("@Session", session); cmd.Parameters.AddWithValue("@Firm", firm);
                    // @CurrSeries is declared as an output parameter of up to 30 characters, so a
                    // longer series would not fit.
                    cmd.Parameters.Add("@CurrSeries", SqlDbType.VarChar, 30);

                    cmd.Parameters["@CurrSeries"].Direction = ParameterDirection.Output;

                    // Open throws on a connection that is already open, so con must be closed on
                    // entry. The finally block closes it again if ExecuteNonQuery fails.
                    con.Open();

                    // ExecuteNonQuery is used because the answer comes back through the output
                    // parameter rather than a result set.
                    cmd.ExecuteNonQuery();

                    con.Close();
                    // The parameter object still holds the output value after Close, so reading it
                    // here works. If the procedure leaves it unset, DBNull's ToString gives an
                    // empty order number.
                    txtOrderNo.Text = cmd.Parameters["@CurrSeries"].Value.ToString();
                }
                else
                {
                    cmd = new SqlCommand("GETORDER", con);
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.AddWithValue("@OrderBill", oetype);

                    cmd.Parameters.AddWithValue("@POS_Code", getposcode);

                    cmd.Parameters.AddWithValue("@SBS", "N");

                    cmd.Parameters.AddWithValue("@Type", "0");

                    cmd.Parameters.AddWithValue("@Session", session); cmd.Parameters.AddWithValue("@Firm", firm);
                    cmd.Parameters.Add("@CurrSeries", SqlDbType.VarChar, 30);

                    cmd.Parameters["@CurrSeries"].Direction = ParameterDirection.Output;

                    con.Open();

                    cmd.ExecuteNonQuery();

                    con.Close();
                    txtOrderNo.Text = cmd.Parameters["@CurrSeries"].Value.ToString();
                }
                
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message, "ERROR 1792", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR 1796", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                con.Close();
            }
        }
    }
}
