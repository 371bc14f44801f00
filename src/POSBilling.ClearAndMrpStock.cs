/*
 * Resets the point-of-sale billing screen for a new bill and handles several of its smaller
 * events: blinking-alert timers, auto-save, keystroke filters, order-type switching, bill-date
 * parsing and per-MRP stock lookup. getClear blanks the bill grid, totals, customer, consignee,
 * payment and loyalty state. It then reloads invoice type, consignee series, default customer and
 * the default settlement mode before refreshing the optional displays. Editing txtMRP calls a
 * stored procedure for the item's stock, cost and rate at that MRP. Its finally block then runs
 * COUNTMRPQOH, which subtracts quantities already billed in dgvBILL at that item and MRP to show
 * the stock still available. Form-level fields such as con, iconn, firm, getposcode, uom and
 * conversionunit are shared by these handlers.
 */
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.CodeDom.Compiler;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace POS
{
    public partial class POSBilling : Form
    {
        /// <summary>
        /// Returns the form to an empty bill. Controls and form fields are reset first, and
        /// BINDINVOICETYPE, GETCONSCUSTSERIES and GETDEFAULTCUST run only afterwards, so anything
        /// they fill in is not blanked again by the resets. The settlement-mode query comes last.
        /// Any exception stops the sequence partway, shows a message, and leaves the form partly
        /// reset.
        /// </summary>
        private void getClear()
        {
            try
            {
                // The DataSource is detached before Rows.Clear because WinForms refuses to clear
                // the rows of a grid that is still data-bound.
                dgvBILL.DataSource = null;
                dgvBILL.Rows.Clear();
                txtBillNo.Text = "";
                txtDiscount.Text = "";
                txtSTotal.Text = "";
                txtVAT.Text = "";
                txtNAmount.Text = "";
                txtCode.Text = "";
                txtSP.Text = "";
                txtTaxAmt.Text = "";
                txtCess.Text = "";
                txtDescription.Text = "";
                txtRate.Text = "";
                txtDisc.Text = "";
                cmbCity.Text = "";
                txtFreight.Text = "";
                txtPF.Text = "";
                txtInsurance.Text = "";
                numericUpDown1.Value = decimal.One;
                txtCode.Text = "";
                txtSNo.Text = "1";
                txtTAmt.Text = "";
                txtBalAmt.Text = "0";
                txtTQuantity.Text = "";
                txtAllDiscount.Text = "0";
                txtAmountDisc.Text = "0";
                txtCode.Enabled = true;
                pbItemHelp.Enabled = true;
                // Loyalty-point, discount and reference-point state is zeroed so nothing carries
                // over into the next bill's point calculation.
                presskey = "N";
                calpointamt = 0.0d;
                damt = "0";
                pdiscount = "0.00";
                lesspoint = "0.00";
                calpoint = 0.0d;
                totalpoint = "0.00";
                calpoint = 0.0d;
                totamt = 0.0d;
                currpoint = 0.0d;
                refcurrpoint = 0.0d;
                refcalpoint = 0.0d;
                set = "";
                txtCustName.Text = "";
                txtGSTINNO.Text = "";
                txtEMAILID.Text = "";
                txtCard.Text = "";
                lblCreditLimit.Text = "";
                lblLastBillDate.Text = "";
                lblBillAmt.Text = "";
                lblReceiptAmt.Text = "";
                lblBalanceAmt.Text = "";
                txtCNNO.Text = "";
                lblCardValue.Text = "0";
                lblCardPoint.Text = "0";
                lblMemType.Text = "";
                // Both the customer and consignee state types default to "INTRA" until a customer
                // with other details is chosen.
                statetype = "INTRA";
                consset = "";
                txtConsCustName.Text = "";
                txtConsGstIn.Text = "";
                txtConsEmailId.Text = "";
                consstatetype = "INTRA";
                chkActConsignee.Checked = false;
                txtConsMobNo.Text = "";
                rbtnConsN.Checked = true;
                txtAdvAmt.Text = "0.00";
                txtBalAmount.Text = "0.00";
                txtGAMT.Text = "";
                mstval = "0";
                commper = "0";
                commamt = "0.00";
                chequeno = "";
                transactionno = "";
                chqbankname = "";
                banknm = "";
                paymentdue = "N";
                buyerorderno = "";
                holdno = "";
                refpad = "0";
                txtCOUCODE.Text = "";
                label52.Visible = false;
                label53.Visible = false;
                txtAdvAmt.Visible = false;
                txtBalAmount.Visible = false;
                txtContactNo.Text = "";
                txtPoint.Text = "";
                txtDPoint.Text = "";
                txtRemark.Text = "";
                chkMSMode.Checked = false;
                rbtnFixed.Checked = false;
                rbtnpercent.Checked = false;
                PRODUCTPIC.Image = null;
                getbilltype = "Unhold";
                // Assigning "M-Customer" raises cmbOType_TextChanged whenever the text actually
                // changes, so that handler's M-Customer branch also runs during a reset.
                cmbOType.Text = "M-Customer";
                chkRCM.Checked = false;
                ceLearningToggleTax.IsOn = false;
                txtSGST.Text = "";
                txtCGST.Text = "";
                txtIGST.Text = "";
                grpTAX.Visible = false;
                chkRefPoint.Checked = false;
                chkPaymentQR.Checked = false;
                refpccode = "";
                refpmemcard = "";
                // chkCalPoint is only ever ticked here, when calpntaa is "Y". Otherwise it keeps
                // whatever state it had before the reset.
                if (calpntaa == "Y")
                {
                    chkCalPoint.Checked = true;
                }
                BINDINVOICETYPE();
                GETCONSCUSTSERIES();
                GETDEFAULTCUST();
                // The default settlement mode is read for this POS code and firm. If no row
                // matches, cmbSMode keeps its previous text.
                string selectCommandText = "select Default_SettlementMode from APOS_SaleInfo where POS_Code=@POS_Code and Firm=@Firm";
                da = new SqlDataAdapter(selectCommandText, con);
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                // da and ds are shared form fields, so any earlier adapter or dataset held in them
                // is replaced here.
                da.Fill(ds, "APOS_SaleInfo");
                if (ds.Tables["APOS_SaleInfo"].Rows.Count > 0)
                {
                    cmbSMode.Text = ds.Tables["APOS_SaleInfo"].Rows[0]["Default_SettlementMode"].ToString();
                }
                groupBox1.Visible = false;
                dgvGROUPDISC.Visible = false;
                dgvBILL.RowHeadersVisible = true;
                // The first grid column is made visible again, along with the row headers, for a
                // fresh bill.
                dgvBILL.Columns[0].Visible = true;
                dgvProductList.DataSource = null;
                dgvProductList.Visible = false;
                dgvILEmployeeList.DataSource = null;
                dgvILEmployeeList.Visible = false;
                dgvEmployeeList.DataSource = null;
                dgvEmployeeList.Visible = false;
                // The bill action buttons stay disabled on an empty bill. timer1_Tick is one place
                // that re-enables btnSaveBill.
                btnDBill.Enabled = false;
                btnBack.Enabled = false;
                btnODisc.Enabled = false;
                btnCDisc.Enabled = false;
                btnSaveBill.Enabled = false;
                DISCCHECK();
                txtCode.Focus();
                // The flags are compared with the text "True", so the display is refreshed only
                // for that exact casing. CLEAR runs before DISPLAY so that only pdtext1 and
                // pdtext2 are shown.
                if (pdactivate.Equals("True"))
                {
                    CLEAR();
                    DISPLAY(pdtext1, pdtext2);
                }

                // The customer-facing display is reloaded only when both cdactivate and
                // posscreendisplay hold "True".
                if (cdactivate.Equals("True") && posscreendisplay.Equals("True"))
                {
                    saleCustomerDisplay.LOADVALUE();
                    saleCustomerDisplay.LOADITEMLISTVALUE();
                }
            }
            catch (Exception ex)
            {
                // ProjectData records and then clears the error in the Visual Basic runtime. The
                // message is shown and nothing is rethrown.
                ProjectData.SetProjectError(ex);
                Exception ex2 = ex;
                MessageBox.Show(ex2.Message, "Clear Error 17241", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                ProjectData.ClearProjectError();
            }
            finally
            {
                // SqlDataAdapter.Fill opens and closes a closed connection itself. This Close
                // handles the case where con was already open and must not stay open after a
                // reset.
                con.Close();
            }
        }

        /// <summary>
        /// Auto-save runs on each tick when ams is "True". If no bill number is present it only
        /// clears the item code and returns, and the timer keeps ticking. Otherwise the interval is
        /// reset to autotime seconds (for example, autotime 5 gives 5000 ms) and the save button is
        /// clicked in code.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (ams == "True")
            {
                if (string.IsNullOrEmpty(txtBillNo.Text.Trim()))
                {
                    txtCode.Text = "";
                    txtCode.Focus();
                    return;
                }

                timer1.Interval = autotime * 1000;
                timer1.Enabled = true;
                timer1.Start();
                txtCode.Text = "";
                // PerformClick does nothing on a disabled button, so btnSaveBill is enabled before
                // it is clicked.
                btnSaveBill.Enabled = true;
                btnSaveBill.PerformClick();
            }
        }

        /// <summary>
        /// timer2 and timer3 hand off to each other every 3000 ms: this tick hides toolStripAlert
        /// and starts timer3, and timer3 shows it again and restarts timer2, so the alert blinks.
        /// </summary>
        private void timer2_Tick(object sender, EventArgs e)
        {
            timer2.Stop();
            toolStripAlert.Visible = false;
            timer3.Interval = 3000;
            // The handler is removed before it is added, so repeated hand-offs keep exactly one
            // subscription. Otherwise each cycle would attach another copy and the handler would
            // run several times per tick.
            timer3.Tick -= timer3_Tick;
            timer3.Tick += timer3_Tick;
            timer3.Start();
            // DoEvents lets the toolstrip repaint right away with its new visibility.
            Application.DoEvents();
        }

        private void timer3_Tick(object sender, EventArgs e)
        {
            timer3.Stop();
            toolStripAlert.Visible = true;
            timer2.Interval = 3000;
            timer2.Tick -= timer2_Tick;
            timer2.Tick += timer2_Tick;
            timer2.Start();
            Application.DoEvents();
        }

        /// <summary>
        /// Delete is blocked only when disctype is "Fixed". Every other key, and Delete under other
        /// discount types, passes through.
        /// </summary>
        private void txtDisc_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                if (disctype == "Fixed")
                {
                    e.Handled = true;
                    return;
                }
                e.Handled = false;
            }
        }

        /// <summary>
        /// Every typed character is discarded, so cmbTitle can change only by picking an item from
        /// its list.
        /// </summary>
        private void cmbTitle_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Asks for confirmation, and resets the pole display text before the form closes, using
        /// the same CLEAR/DISPLAY pair as getClear.
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
            {
                if (pdactivate.Equals("True"))
                {
                    CLEAR();
                    DISPLAY(pdtext1, pdtext2);
                }
                Close();
            }
        }

        private void toolStripNew_Click(object sender, EventArgs e)
        {
            getClear();
        }

        private void pbCustHelp_MouseClick(object sender, MouseEventArgs e)
        {
            tooltip.Hide(txtCustomer);
        }

        /// <summary>
        /// The HOLDBILL form receives the POS code, session and firm through its DATA delegate
        /// before it is shown modelessly. Owner keeps it above this form.
        /// </summary>
        private void btnRECALLBILL_Click(object sender, EventArgs e)
        {
            HOLDBILL hOLDBILL = new HOLDBILL(this);
            new POSBilling.delPassHold(hOLDBILL.DATA).Invoke(getposcode, session, firm);
            hOLDBILL.Owner = this;
            hOLDBILL.Show();
        }

        /// <summary>
        /// Each order type clears the current bill lines and totals before switching. O-Order and
        /// E-Estimate also open a picker form for existing bookings, passing oetype.
        /// C-Complimentary and M-Customer instead hide the advance and balance boxes. M-Customer
        /// sets type to "B-Bill", while the other three set it to "B".
        /// </summary>
        private void cmbOType_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (cmbOType.Text == "O-Order")
                {
                    type = "B";
                    oetype = "O-Order";
                    getbilltype = "Unhold";
                    dgvBILL.DataSource = null;
                    dgvBILL.Rows.Clear();
                    txtCode.Text = "";
                    txtBillNo.Text = "";
                    txtSTotal.Text = "";
                    txtDiscount.Text = "";
                    txtTaxAmt.Text = "";
                    txtVAT.Text = "";
                    txtCess.Text = "";
                    txtNAmount.Text = "";
                    txtSNo.Text = "1";
                    txtPF.Text = "";
                    txtInsurance.Text = "";
                    txtTQuantity.Text = "";
                    // The O-Order branch zeroes the advance and balance amounts without hiding
                    // their boxes, unlike the C-Complimentary and M-Customer branches.
                    txtAdvAmt.Text = "0.00";
                    txtBalAmount.Text = "0.00";
                    orderno = "";
                    OrderBookingNo orderBookingNo = new OrderBookingNo(this);
                    // Passes the POS code, session, firm, default location and the chosen order
                    // type to the booking-number form before it is shown.
                    new POSBilling.delPassPOS(orderBookingNo.POSDATA).Invoke(getposcode, session, firm, defloc, oetype);
                    orderBookingNo.Owner = this;
                    orderBookingNo.Show();
                }

                if (cmbOType.Text == "E-Estimate")
                {
                    type = "B";
                    oetype = "E-Estimate";
                    getbilltype = "Unhold";
                    dgvBILL.DataSource = null;
                    dgvBILL.Rows.Clear();
                    txtCode.Text = "";
                    txtBillNo.Text = "";
                    txtSTotal.Text = "";
                    txtDiscount.Text = "";
                    txtTaxAmt.Text = "";
                    txtVAT.Text = "";
                    txtCess.Text = "";
                    txtNAmount.Text = "";
                    txtSNo.Text = "1";
                    txtTQuantity.Text = "";
                    txtPF.Text = "";
                    txtInsurance.Text = "";
                    txtAdvAmt.Text = "0.00";
                    txtBalAmount.Text = "0.00";
                    orderno = "";
                    EstimateBookingNo estimateBookingNo = new EstimateBookingNo(this);
                    // Passes the same five values as the order branch, here with oetype set to
                    // "E-Estimate".
                    new POSBilling.delPassEstimate(estimateBookingNo.POSDATA).Invoke(getposcode, session, firm, defloc, oetype);
                    estimateBookingNo.Owner = this;
                    estimateBookingNo.Show();
                }

                if (cmbOType.Text == "C-Complimentary")
                {
                    type = "B";
                    getbilltype = "Unhold";
                    dgvBILL.DataSource = null;
                    dgvBILL.Rows.Clear();
                    txtCode.Text = "";
                    txtBillNo.Text = "";
                    txtSTotal.Text = "";
                    txtDiscount.Text = "";
                    txtTaxAmt.Text = "";
                    txtVAT.Text = "";
                    txtCess.Text = "";
                    txtNAmount.Text = "";
                    txtAdvAmt.Text = "";
                    txtBalAmount.Text = "";
                    txtSNo.Text = "1";
                    txtTQuantity.Text = "";
                    txtPF.Text = "";
                    txtInsurance.Text = "";
                    txtAdvAmt.Text = "0.00";
                    txtBalAmount.Text = "0.00";
                    orderno = "";
                    label52.Visible = false;
                    label53.Visible = false;
                    txtAdvAmt.Visible = false;
                    txtBalAmount.Visible = false;
                }

                if (cmbOType.Text == "M-Customer")
                {
                    type = "B-Bill";
                    getbilltype = "Unhold";
                    dgvBILL.DataSource = null;
                    dgvBILL.Rows.Clear();
                    txtCode.Text = "";
                    txtBillNo.Text = "";
                    txtSTotal.Text = "";
                    txtDiscount.Text = "";
                    txtTaxAmt.Text = "";
                    txtVAT.Text = "";
                    txtCess.Text = "";
                    txtNAmount.Text = "";
                    txtAdvAmt.Text = "";
                    txtBalAmount.Text = "";
                    txtSNo.Text = "1";
                    txtTQuantity.Text = "";
                    txtPF.Text = "";
                    txtInsurance.Text = "";
                    txtAdvAmt.Text = "0.00";
                    txtBalAmount.Text = "0.00";
                    orderno = "";
                    label52.Visible = false;
                    label53.Visible = false;
                    txtAdvAmt.Visible = false;
                    txtBalAmount.Visible = false;
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception ex2 = ex;
                MessageBox.Show(ex2.Message, "Error 17476", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Swallowing every key makes txtBalAmount read-only for typing. Its value is set only in
        /// code.
        /// </summary>
        private void txtBalAmount_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Swallowing every key makes txtAdvAmt read-only for typing in the same way.
        /// </summary>
        private void txtAdvAmt_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }


        /// <summary>
        /// Opens the sale report for a single day: the from-date and to-date are both the current
        /// bill date. memc is passed in two argument positions, and withTCS is fixed at "Y".
        /// </summary>
        private void btnSaleReport_Click(object sender, EventArgs e)
        {
            string memc = "WC";
            date1 = date;
            pcode = getposcode;
            tdate = date;
            string withTCS = "Y";
            POS.Report.SaleReportForm saleReportForm = new POS.Report.SaleReportForm();
            new POSBilling.delPassDataSale(saleReportForm.PDData).Invoke(date1, pcode, tdate, memc, session, firm, memc, withTCS);
            saleReportForm.Show();
        }

        private void toolStripButton2_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Splits the picker's text into day, month and year, and relies on day-first text
        /// separated by slashes. For text shaped dd/mm/yyyy, day gets the first run of digits (dd),
        /// mon gets "/mm" including the slash, and month strips that to "mm".
        /// </summary>
        private void dateBill_ValueChanged(object sender, EventArgs e)
        {
            date = dateBill.Text;
            Match match = new Regex("(\\d+)").Match(date);
            day = match.Value;
            Match match2 = new Regex("[/](\\d+)").Match(date);
            mon = match2.Value;
            Match match3 = new Regex("(\\d+)").Match(mon);
            month = match3.Value;
            // Year is found by narrowing in steps: "/mm/yyyy", then "mm/yyyy", then "/yyyy", and
            // finally "yyyy".
            string value = new Regex("[/](\\d+)[/](\\d+)").Match(date).Value;
            string value2 = new Regex("(\\d+)[/](\\d+)").Match(value).Value;
            string value3 = new Regex("[/](\\d+)").Match(value2).Value;
            Match match4 = new Regex("(\\d+)").Match(value3);
            year = match4.Value;
        }


        /// <summary>
        /// Each change to the MRP asks the ICMRPCHANGEDMRPINFO procedure (action PBMRPINFO) for
        /// stock, free quantity, purchase costs, expiry and rate. The inputs are the item code,
        /// MRP, POS, location, firm, getlpcost and the purchase tax label. All outputs come back as
        /// text.
        /// </summary>
        private void txtMRP_TextChanged(object sender, EventArgs e)
        {
            try
            {
                cmdMRPINFO = new SqlCommand("ICMRPCHANGEDMRPINFO", iconn);
                cmdMRPINFO.CommandType = CommandType.StoredProcedure;
                cmdMRPINFO.Parameters.AddWithValue("@Action", "PBMRPINFO");
                cmdMRPINFO.Parameters.AddWithValue("@GETLPCOST", getlpcost);
                cmdMRPINFO.Parameters.AddWithValue("@PURCHASETAX", lblPurGST.Text);
                cmdMRPINFO.Parameters.AddWithValue("@MRP", txtMRP.Text.Trim());
                cmdMRPINFO.Parameters.AddWithValue("@Item_Code", txtCode.Text.Trim());
                cmdMRPINFO.Parameters.AddWithValue("@POS_Code", getposcode);
                cmdMRPINFO.Parameters.AddWithValue("@Location", defloc);
                cmdMRPINFO.Parameters.AddWithValue("@Firm", firm);
                cmdMRPINFO.Parameters.Add("@GETQOH", SqlDbType.VarChar, 20);
                cmdMRPINFO.Parameters.Add("@GETFREEQTY", SqlDbType.VarChar, 20);
                cmdMRPINFO.Parameters.Add("@GETPURCHASECOST", SqlDbType.VarChar, 20);
                cmdMRPINFO.Parameters.Add("@GETPURCHASECOSTLP", SqlDbType.VarChar, 20);
                cmdMRPINFO.Parameters.Add("@GETEXPIRYDATE", SqlDbType.VarChar, 20);
                cmdMRPINFO.Parameters.Add("@GETRATEF", SqlDbType.VarChar, 20);
                cmdMRPINFO.Parameters.Add("@result", SqlDbType.VarChar, 50);
                cmdMRPINFO.Parameters["@GETQOH"].Direction = ParameterDirection.Output;
                cmdMRPINFO.Parameters["@GETFREEQTY"].Direction = ParameterDirection.Output;
                cmdMRPINFO.Parameters["@GETPURCHASECOST"].Direction = ParameterDirection.Output;
                cmdMRPINFO.Parameters["@GETPURCHASECOSTLP"].Direction = ParameterDirection.Output;
                cmdMRPINFO.Parameters["@GETEXPIRYDATE"].Direction = ParameterDirection.Output;
                cmdMRPINFO.Parameters["@GETRATEF"].Direction = ParameterDirection.Output;
                cmdMRPINFO.Parameters["@result"].Direction = ParameterDirection.Output;
                // iconn is opened only around the call. The finally block closes it again, so it
                // is also released if ExecuteNonQuery throws.
                iconn.Open();
                cmdMRPINFO.ExecuteNonQuery();
                iconn.Close();
                // An empty @result means the lookup succeeded. A DBNull value also converts to an
                // empty string, so a null result is treated as success too. Any text in @result
                // zeroes the stock and cost labels and blanks the rate.
                if (string.IsNullOrEmpty(cmdMRPINFO.Parameters["@result"].Value.ToString()))
                {
                    // Expiry comes from the procedure only when expire is "Y". Otherwise it is
                    // tomorrow: the short-date round trip through Parse gives midnight tomorrow in
                    // full date-time text, while the failure branch stores only the short date.
                    if (expire == "Y")
                    {
                        itemexpiry = cmdMRPINFO.Parameters["@GETEXPIRYDATE"].Value.ToString();
                    }
                    else
                    {
                        itemexpiry = DateTime.Now.ToShortDateString();
                        itemexpiry = DateTime.Parse(itemexpiry).AddDays(1.0).ToString();
                    }

                    txtQOH.Text = cmdMRPINFO.Parameters["@GETQOH"].Value.ToString();
                    lblCurrQOHMRP.Text = txtQOH.Text.Trim();
                    // With an alternate unit, stock is shown in both units. For example, QOH 2.5
                    // with conversionunit 12 gives mrpuom 2 (floored) and mrpalteruom 30 (2.5 ×
                    // 12, rounded). These two fields become COUNTMRPQOH's starting figures.
                    if (imactaltuom)
                    {
                        mrpuom = Math.Floor(Conversions.ToDouble(txtQOH.Text.Trim()));
                        mrpalteruom = Math.Round(Conversions.ToDouble(txtQOH.Text.Trim()) * conversionunit);
                        lblCurrQOHMRP.Text = mrpuom + " " + uom + " / " + mrpalteruom + " " + alteruom;
                    }

                    // In Sodexo settlement mode the selling rate is the MRP itself. Otherwise the
                    // procedure's rate is used.
                    if (cmbSMode.Text.Trim().Equals("Sodexo"))
                    {
                        txtRate.Text = txtMRP.Text.Trim();
                    }
                    else
                    {
                        txtRate.Text = cmdMRPINFO.Parameters["@GETRATEF"].Value.ToString();
                    }

                    lblPurCost.Text = cmdMRPINFO.Parameters["@GETPURCHASECOST"].Value.ToString();
                    lblLPurCost.Text = cmdMRPINFO.Parameters["@GETPURCHASECOSTLP"].Value.ToString();
                }
                else
                {
                    txtQOH.Text = "0";
                    lblCurrQOHMRP.Text = "0";
                    lblPurCost.Text = "0";
                    lblLPurCost.Text = "0";
                    txtRate.Text = "";
                    itemexpiry = DateTime.Now.AddDays(1.0).ToShortDateString();
                }

                // Returning inside try still runs the finally block, so COUNTMRPQOH follows
                // success as well as both error paths.
                return;
            }
            catch (SqlException ex)
            {
                ProjectData.SetProjectError(ex);
                SqlException ex2 = ex;
                MessageBox.Show(ex2.Message, "ERROR 17618", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                ProjectData.ClearProjectError();
                return;
            }
            catch (Exception ex3)
            {
                ProjectData.SetProjectError(ex3);
                Exception ex4 = ex3;
                MessageBox.Show(ex4.Message, "ERROR 17622", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                ProjectData.ClearProjectError();
                return;
            }
            finally
            {
                // COUNTMRPQOH reads txtQOH, which on an error path still holds whatever it held
                // before this change.
                COUNTMRPQOH();
                iconn.Close();
            }
        }


        /// <summary>
        /// Computes stock still available at the current item and MRP by subtracting quantities on
        /// dgvBILL rows of type "Billed" that match both the item code and the MRP. The result goes
        /// only into lblCurrQOHMRP. An empty item code leaves the label untouched, and any
        /// exception is swallowed so the label keeps its last text.
        /// </summary>
        private void COUNTMRPQOH()
        {
            try
            {
                searchvalue = txtCode.Text.Trim();
                int rowIndex = -1;
                double num = 0.0;
                double num2 = 0.0;
                double num3 = 0.0;
                double num4 = 0.0;
                double num5 = 0.0;
                cquan = 0.0;
                if (!string.IsNullOrEmpty(txtCode.Text.Trim()))
                {
                    if (imactaltuom)
                    {
                        // Matching rows in the base unit add to num3 (their quantity) and num4
                        // (quantity × U_C, in alternate units). Matching rows in the alternate
                        // unit add to num5.
                        foreach (DataGridViewRow row in dgvBILL.Rows)
                        {
                            if (row.Cells["Item_Code"].FormattedValue.ToString().Equals(searchvalue) && row.Cells["Item_MRP"].FormattedValue.ToString().Equals(txtMRP.Text.Trim()) && row.Cells["Item_Type"].FormattedValue.ToString().Equals("Billed") && row.Cells["S_UOM"].FormattedValue.ToString().Equals(uom))
                            {
                                rowIndex = row.Index;
                                num3 = num3 + Conversions.ToDouble(dgvBILL["Item_Qty", rowIndex].FormattedValue.ToString());
                                num4 = num4 + Conversions.ToDouble(dgvBILL["Item_Qty", rowIndex].FormattedValue.ToString()) * Conversions.ToDouble(dgvBILL["U_C", rowIndex].FormattedValue);
                            }

                            if (row.Cells["Item_Code"].FormattedValue.ToString().Equals(searchvalue) && row.Cells["Item_MRP"].FormattedValue.ToString().Equals(txtMRP.Text.Trim()) && row.Cells["Item_Type"].FormattedValue.ToString().Equals("Billed") && row.Cells["S_UOM"].FormattedValue.ToString().Equals(alteruom))
                            {
                                rowIndex = row.Index;
                                num5 = num5 + Conversions.ToDouble(dgvBILL["Item_Qty", rowIndex].FormattedValue.ToString());
                            }
                        }
                    }
                    else
                    {
                        // Without an alternate unit, num2 totals the quantity of every matching
                        // billed row.
                        foreach (DataGridViewRow row2 in dgvBILL.Rows)
                        {
                            if (row2.Cells["Item_Code"].FormattedValue.ToString().Equals(searchvalue) && row2.Cells["Item_MRP"].FormattedValue.ToString().Equals(txtMRP.Text.Trim()) && row2.Cells["Item_Type"].FormattedValue.ToString().Equals("Billed"))
                            {
                                rowIndex = row2.Index;
                                num2 += Conversions.ToDouble(dgvBILL["Item_Qty", rowIndex].Value.ToString());
                            }
                        }
                    }
                    // In alternate-unit mode the starting figures come from mrpuom and mrpalteruom
                    // as set in txtMRP_TextChanged, and num is not used.
                    if (string.IsNullOrEmpty(txtQOH.Text.Trim()))
                    {
                        num = 0.0;
                    }
                    else if (imactaltuom)
                    {
                        mrpcuom = mrpuom;
                        mrpcalteruom = mrpalteruom;
                    }
                    else
                    {
                        num = Conversions.ToDouble(txtQOH.Text.Trim());
                    }

                    // rowIndex is still -1 only when no grid row matched, so the full stock is
                    // shown unchanged.
                    if (rowIndex == -1)
                    {
                        if (imactaltuom)
                        {
                            lblCurrQOHMRP.Text = mrpuom + " " + uom + " / " + mrpalteruom + " " + alteruom;
                        }
                        else
                        {
                            lblCurrQOHMRP.Text = num.ToString("0.00");
                        }
                    }
                    else if (imactaltuom)
                    {
                        // Example: mrpuom 2, mrpalteruom 30, conversionunit 12, one base row of
                        // qty 1 with U_C 12, and one alternate row of qty 5. That gives num3 1,
                        // num4 12 and num5 5. Then mrpcuom = floor((24 − 12 − 5) / 12) = 0 and
                        // mrpcalteruom = 30 − 5 − 12 = 13.
                        mrpcuom = Math.Floor((mrpuom * conversionunit - num3 * conversionunit - num5) / conversionunit);
                        mrpcalteruom = mrpalteruom - num5 - num4;
                        // When the alternate remainder divides evenly by conversionunit the base
                        // figure is recomputed as above; otherwise it is taken as
                        // the integer quotient of the alternate remainder, so 29 alternate units
                        // at 12 per base unit show as 2.
                        if (mrpcalteruom % conversionunit == 0.0 || mrpcalteruom % conversionunit == 0.0)
                        {
                            mrpcuom = Math.Floor((mrpuom * conversionunit - num3 * conversionunit - num5) / conversionunit);
                        }
                        else
                        {
                            // Continuing the example: 13 % 12 is 1, so this branch runs and gives
                            // 13 / 12 = 1 in integer division. The label then reads "1 uom / 13
                            // alteruom".
                            mrpcuom = Conversions.ToDouble(Conversions.ToInteger(mrpcalteruom) / Conversions.ToInteger(conversionunit));
                        }

                        lblCurrQOHMRP.Text = mrpcuom + " " + uom + " / " + mrpcalteruom + " " + alteruom;
                    }
                    else
                    {
                        // Example: QOH 10 with matching billed rows of 3 and 2 shows "5.00".
                        lblCurrQOHMRP.Text = (num - Conversions.ToDouble(num2)).ToString("0.00");
                    }
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ex.ToString();
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// MRP can be typed only when crate is "Y", and then only digits, control keys and a single
        /// decimal point are accepted. Otherwise every key is blocked.
        /// </summary>
        private void txtMRP_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (crate == "Y")
            {
                e.Handled = false;
                if (e.KeyChar == '.')
                {
                    if (txtMRP.Text.Contains("."))
                    {
                        e.Handled = true;
                        return;
                    }
                }
                else if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && e.KeyChar != '.')
                {
                    e.Handled = true;
                    return;
                }
            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Accepts digits, control keys and at most one decimal point in txtDPoint. There is no
        /// flag that locks it.
        /// </summary>
        private void txtDPoint_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '.')
            {
                if (txtDPoint.Text.Contains("."))
                {
                    e.Handled = true;
                    return;
                }
            }
            else if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && e.KeyChar != '.')
            {
                e.Handled = true;
                return;
            }
        }

        /// <summary>
        /// When dsblpntedt is "Y" every key is blocked, including Backspace. Otherwise the same
        /// one-decimal numeric filter as txtDPoint applies.
        /// </summary>
        private void txtPoint_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (dsblpntedt == "Y")
            {
                e.Handled = true;
            }
            else if (e.KeyChar == '.')
            {
                if (txtPoint.Text.Contains("."))
                {
                    e.Handled = true;
                }
            }
            else if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && e.KeyChar != '.')
            {
                e.Handled = true;
            }
        }
    }

}
