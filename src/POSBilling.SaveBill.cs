/*
 * Turns the bill on the POS form into database records in three stages. First it copies form
 * values into shared fields: settlement mode, tender split, credit note, points, discounts and
 * charges. Next an else-if chain and three credit and grid tests decide whether anything is saved.
 * Last, inside one try block, it writes each grid row with its stock and BOM calls, then the bill
 * header, AR receipt, customer-bill, hold and order, daybook, bank, coupon, customer-master and
 * log records, and ends with QR and print handling. Every step shares the form's fields, and each
 * command opens and closes the shared connection con around its own call.
 */
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.FileIO;
using Newtonsoft.Json;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Web;
using System.Linq;
using System.Management;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using CrystalDecisions.Windows.Forms;


namespace POS
{
    public partial class POSBilling : Form
    {
        /// <summary>
        /// Takes no arguments and returns nothing: its result is the rows written through the
        /// stored procedures and SQL below, plus the tooltips, message boxes and button state left
        /// on the form. Four early returns cover a short loyalty-card balance, the two credit-limit
        /// tests and an empty grid. Each of them re-enables btnSaveBill itself, because the final
        /// re-enable at the end of the method is skipped.
        /// </summary>
        private void SAVEBILL()
        {
            // The save button stays disabled while the method runs, which stops a second click
            // from starting another save. Every exit path sets it again: the early returns do it
            // explicitly, and all other paths reach the final assignment.
            Cursor.Current = Cursors.WaitCursor;
            btnSaveBill.Enabled = false;
            #region -- DISPLAY --
            // pdatext1 gets the gross amount as text, for example "AMOUNT : 1070.00". DISPLAY
            // receives it together with whatever pdatext2 already holds, and only when the
            // pdactivate setting is the exact string "True".
            pdatext1 = "AMOUNT : " + txtGAMT.Text.Trim();
            if (pdactivate.Equals("True"))
            {
                CLEAR();
                DISPLAY(pdatext1, pdatext2);
            }
            #endregion
            #region -- GET SETTLEMENT MODE --
            // The parameterised query maps the code chosen in cmbSMode to its Settlement_Mode
            // text. Every payment branch below matches on that text. Only the first row is used.
            // When no row matches, getsettmode becomes empty, and a single-mode bill then ends up
            // in the Pending branch. The shared da and ds fields are replaced here.
            string settlmodel = "select Settlement_Mode from APOS_Settlement_Master where Settlement_Code=@Settlement_Code";
            da = new SqlDataAdapter(settlmodel, con);
            da.SelectCommand.Parameters.AddWithValue("@Settlement_Code", cmbSMode.Text.Trim());
            ds = new DataSet();
            da.Fill(ds, "APOS_Settlement_Master");
            if (ds.Tables["APOS_Settlement_Master"].Rows.Count > 0)
            {
                getsettmode = ds.Tables["APOS_Settlement_Master"].Rows[0]["Settlement_Mode"].ToString();
            }
            else
            {
                getsettmode = "";
            }
            #endregion
            #region -- GET CHECKBOX STATUS --
            // Both flags are stored as "Y"/"N" strings. msmode picks the multi-settlement or
            // single-mode branch below and is also sent as @Mul_SettMode. The header insert passes
            // chkRCM.Checked as a bool rather than this string.
            msmode = chkMSMode.Checked == true ? "Y" : "N";
            RCM = chkRCM.Checked == true ? "Y" : "N";
            #endregion
            #region -- GET CREDIT NOTE AMT --
            // A blank credit-note box counts as 0.0. Any other text must parse as a number in the
            // current culture. This parse, like the other ones before the try block, runs
            // unguarded, so a FormatException leaves this method instead of reaching the error
            // dialogs below.
            getcnamt = string.IsNullOrEmpty(txtCNAMT.Text.Trim()) ? 0.0 : Convert.ToDouble(txtCNAMT.Text.Trim());
            #endregion
            #region -- GET POINTS --
            // When point calculation is ticked and cardad is "1", POINTCALCULATE is the only point
            // step, and currpoint and totalpoint are not touched here. In every other combination,
            // including an unticked box, the card's current balance is read from GETCUSTPOINT in
            // the same way.
            if (chkCalPoint.Checked)
            {
                #region -- CARD PICKED UP BEFORE CALC POINT --
                if (cardad == "1")
                {
                    POINTCALCULATE();
                }
                else
                {
                    // GETCUSTPOINT is called with the card number from txtCard and the status
                    // "Active". Its balance comes back in a 30-character varchar output parameter,
                    // not in a result set. con is opened just for this call and closed right after
                    // it.
                    cmd = new SqlCommand("GETCUSTPOINT", con);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Cust_Identifier", txtCard.Text.Trim());
                    cmd.Parameters.AddWithValue("@Cust_Status", "Active");
                    cmd.Parameters.Add("@CurrPoint", SqlDbType.VarChar, 30);
                    cmd.Parameters["@CurrPoint"].Direction = ParameterDirection.Output;
                    con.Open();
                    cmd.ExecuteNonQuery();
                    con.Close();
                    if (string.IsNullOrEmpty(cmd.Parameters["@CurrPoint"].Value.ToString()))
                    {
                        currpoint = 0.0;
                    }
                    else
                    {
                        currpoint = Convert.ToDouble(cmd.Parameters["@CurrPoint"].Value.ToString());
                    }
                    // totalpoint stays a string copied from the card-point label, or "0.00" when
                    // the label is blank. The customer update and insert later send it as @Point,
                    // and currpoint goes out as the previous point value.
                    totalpoint = string.IsNullOrEmpty(lblCardPoint.Text.Trim()) ? "0.00" : lblCardPoint.Text.Trim();
                }
                #endregion
            }
            else
            {
                #region -- CARD PICKED UP AFTER CALC POINT --
                // This branch runs when point calculation is unticked. It repeats the GETCUSTPOINT
                // read and the totalpoint copy, so currpoint and totalpoint are always filled even
                // when no points are calculated on this bill.
                cmd = new SqlCommand("GETCUSTPOINT", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Cust_Identifier", txtCard.Text.Trim());
                cmd.Parameters.AddWithValue("@Cust_Status", "Active");
                cmd.Parameters.Add("@CurrPoint", SqlDbType.VarChar, 30);
                cmd.Parameters["@CurrPoint"].Direction = ParameterDirection.Output;
                con.Open();
                cmd.ExecuteNonQuery();
                con.Close();
                if (string.IsNullOrEmpty(cmd.Parameters["@CurrPoint"].Value.ToString()))
                {
                    currpoint = 0.0;
                }
                else
                {
                    currpoint = Convert.ToDouble(cmd.Parameters["@CurrPoint"].Value.ToString());
                }
                totalpoint = string.IsNullOrEmpty(lblCardPoint.Text.Trim()) ? "0.00" : lblCardPoint.Text.Trim();
                #endregion
            }
            #endregion
            #region -- CALCULATE REF POINT --
            // Referral points are recalculated only when the box is ticked and refpad is "1".
            // Otherwise refcurrpoint and refcalpoint keep their current values and are sent to the
            // header as they stand.
            if (chkRefPoint.Checked && refpad == "1")
            {
                REFPOINTCALCULATE();
            }
            #endregion
            #region -- POINT TYPE --
            // "P" when the percentage radio button is checked, otherwise "F". The value is sent
            // with the header as @Point_Type.
            pointtype = rbtnpercent.Checked ? "P" : "F";
            #endregion
            #region -- LINE DISCOUNT --
            // Each charge and discount box is optional: blank becomes 0.0, but any other text must
            // be numeric here, before validation starts. talldisc and tallamt are only sent with
            // the header; they are not used in the totals computed below.
            talldisc = string.IsNullOrEmpty(txtAllDiscount.Text.Trim()) ? 0.0 : Convert.ToDouble(txtAllDiscount.Text.Trim());
            #endregion
            #region -- LINE DISC AMT --
            tallamt = string.IsNullOrEmpty(txtAmountDisc.Text.Trim()) ? 0.0 : Convert.ToDouble(txtAmountDisc.Text.Trim());
            #endregion
            #region -- INSURANCE AMOUNT --
            schrgamt = string.IsNullOrEmpty(txtInsurance.Text.Trim()) ? 0.0 : Convert.ToDouble(txtInsurance.Text.Trim());
            #endregion
            #region -- PACKING AND FORWARDING --
            // The txtPF value goes into schrgper. The totals below add schrgper together with
            // sframt. schrgamt from txtInsurance is only sent as @Insurance and is never added to
            // any amount in this method.
            schrgper = string.IsNullOrEmpty(txtPF.Text.Trim()) ? 0.0 : Convert.ToDouble(txtPF.Text.Trim());
            #endregion
            #region -- FREIGHT --
            sframt = string.IsNullOrEmpty(txtFreight.Text.Trim()) ? 0.0 : Convert.ToDouble(txtFreight.Text.Trim());
            #endregion

            // No return follows this tooltip. With a blank bill number the payment fields below
            // are not recomputed, the credit and pattern code still runs on their current values,
            // and the validation chain further down repeats this same test, so nothing is saved.
            if (string.IsNullOrEmpty(txtBillNo.Text.Trim()))
            {
                tooltip.ToolTipTitle = "Empty";
                tooltip.Show("Bill No. Should not Empty", txtBillNo);
                txtBillNo.Focus();
            }
            else
            {
                #region -- CASH PAYMENT --
                // Multi-settlement takes the split from the tender strings (cash, cheque, ccredit,
                // upi and the rest) as they already stand. This path does not set them, and
                // custcredit also keeps its current value. bchand1 follows the cash part, and
                // setttype is "Bill" as in single mode.
                if (msmode == "Y")      //MULTI
                {
                    settmode = "MS";
                    billstatus = "Paid";
                    setttype = "Bill";
                    cashpayment = cash;
                    bchand1 = cashpayment;
                    // settamount is the sum of every tender plus the credit-note amount, formatted
                    // to two decimals. For example, cash 500, upi 300 and a credit note of 50 give
                    // "850.00". Single mode instead uses net plus freight plus P&F and subtracts
                    // nothing.
                    settamount = (Convert.ToDouble(cash) + Convert.ToDouble(cheque) + Convert.ToDouble(ccredit)
                        + Convert.ToDouble(membercredit) + Convert.ToDouble(mpcredit) + Convert.ToDouble(staffcredit)
                        + Convert.ToDouble(llcard) + Convert.ToDouble(tranamt) + Convert.ToDouble(pbcoupon)
                        + Convert.ToDouble(custcredit) + Convert.ToDouble(acr) + Convert.ToDouble(paytm)
                        + Convert.ToDouble(gpay) + Convert.ToDouble(phonepe) + Convert.ToDouble(upi)
                        + Convert.ToDouble(amazonpay) + Convert.ToDouble(bharatpe) + getcnamt).ToString("0.00");
                }
                else
                {
                    #region -- PAYMENTS --
                    // Every single-mode branch follows one pattern. settmode takes the combo's
                    // code, settamount is net + freight + P&F, and the one tender matching the
                    // mode receives that total minus the credit note and the advance. Every other
                    // tender string is set to "0.00", so amounts left from an earlier bill or
                    // split cannot carry into this one. Mode names are compared ignoring case.
                    setttype = "Bill";
                    if (getsettmode.Equals("C - CASH PAYMENT", StringComparison.InvariantCultureIgnoreCase))
                    {
                        billstatus = "Paid";
                        settmode = cmbSMode.Text.Trim();
                        // For example, net 1000, freight 50, P&F 20, credit note 100 and advance
                        // 200 give cashpayment and bchand1 of "770.00" and settamount of
                        // "1070.00". txtNAmount and txtAdvAmt are parsed without a blank check, so
                        // both must hold numbers on every single-mode path.
                        cashpayment = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper - getcnamt - Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00");
                        bchand1 = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper - getcnamt - Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00");
                        ccredit = "0.00"; custcredit = "0.00"; cheque = "0.00"; tranamt = "0.00"; llcard = "0.00"; membercredit = "0.00"; mpcredit = "0.00";
                        staffcredit = "0.00"; pbcoupon = "0.00"; paytm = "0.00"; acr = "0.00"; gpay = "0.00"; phonepe = "0.00"; upi = "0.00";
                        amazonpay = "0.00"; bharatpe = "0.00";
                        settamount = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper).ToString("0.00");
                    }
                    else if (getsettmode.Equals("B - BANKER CHEQUE", StringComparison.InvariantCultureIgnoreCase))
                    {
                        billstatus = "Paid";
                        settmode = cmbSMode.Text.Trim();
                        // The cheque branch uses the same formula and moves the amount into
                        // cheque. bchand1 is zeroed here and in every other non-cash branch, so it
                        // carries an amount only in the cash branch and on the multi-settlement
                        // path.
                        cheque = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper - getcnamt - Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00");
                        settamount = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper).ToString("0.00");
                        bchand1 = "0.00"; cashpayment = "0.00"; custcredit = "0.00"; ccredit = "0.00"; tranamt = "0.00"; llcard = "0.00"; membercredit = "0.00";
                        mpcredit = "0.00"; staffcredit = "0.00"; pbcoupon = "0.00"; paytm = "0.00"; acr = "0.00"; gpay = "0.00"; phonepe = "0.00"; upi = "0.00";
                        amazonpay = "0.00"; bharatpe = "0.00";
                    }
                    else if (getsettmode.Equals("R - CREDIT CARD", StringComparison.InvariantCultureIgnoreCase))
                    {
                        billstatus = "Paid";
                        settmode = cmbSMode.Text.Trim();
                        ccredit = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper - getcnamt - Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00");
                        settamount = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper).ToString("0.00");
                        bchand1 = "0.00"; cashpayment = "0.00"; custcredit = "0.00"; cheque = "0.00"; tranamt = "0.00"; llcard = "0.00"; membercredit = "0.00";
                        mpcredit = "0.00"; staffcredit = "0.00"; pbcoupon = "0.00"; paytm = "0.00"; acr = "0.00"; gpay = "0.00"; phonepe = "0.00"; upi = "0.00";
                        amazonpay = "0.00"; bharatpe = "0.00";
                    }
                    else if (getsettmode.Equals("L - LOYALITY CARD", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // The card balance test compares net minus credit note minus advance with
                        // the number in lblCardValue, which must be numeric on this path. For
                        // example, net 1000 with a card value of 900 is refused. The return
                        // re-enables the button but skips everything else, including the cursor
                        // reset at the end.
                        if ((Convert.ToDouble(txtNAmount.Text.Trim()) - getcnamt - Convert.ToDouble(txtAdvAmt.Text.Trim())) > Convert.ToDouble(lblCardValue.Text.Trim()))
                        {
                            MessageBox.Show("You can't pay using Loyality Card, because haven't enough balance");
                            cmbSMode.Focus();
                            btnSaveBill.Enabled = true;
                            return;
                        }
                        else
                        {
                            billstatus = "Paid";
                            settmode = cmbSMode.Text.Trim();
                            ccredit = "0.00";
                            settamount = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper).ToString("0.00");
                            bchand1 = "0.00"; cashpayment = "0.00"; custcredit = "0.00"; cheque = "0.00"; tranamt = "0.00";
                            // The amount charged to the card adds freight and P&F, which the
                            // balance test above leaves out. With net 1000, freight 50 and a card
                            // value of 1000, the test passes and llcard becomes "1050.00".
                            llcard = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper - getcnamt - Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00");
                            membercredit = "0.00"; mpcredit = "0.00"; staffcredit = "0.00"; pbcoupon = "0.00";
                            paytm = "0.00"; acr = "0.00"; gpay = "0.00"; phonepe = "0.00"; upi = "0.00"; amazonpay = "0.00"; bharatpe = "0.00";
                        }
                    }
                    else if (getsettmode.Equals("A - A/C RECEIVABLE", StringComparison.InvariantCultureIgnoreCase))
                    {
                        billstatus = "Paid";
                        settmode = cmbSMode.Text.Trim();
                        ccredit = "0.00";
                        settamount = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper).ToString("0.00");
                        bchand1 = "0.00"; cashpayment = "0.00"; custcredit = "0.00"; cheque = "0.00"; tranamt = "0.00"; llcard = "0.00"; membercredit = "0.00";
                        mpcredit = "0.00"; staffcredit = "0.00"; paytm = "0.00"; pbcoupon = "0.00"; gpay = "0.00"; phonepe = "0.00"; upi = "0.00";
                        amazonpay = "0.00"; bharatpe = "0.00";
                        // A/C receivable puts the amount in acr, marks the bill Paid and leaves
                        // custcredit at "0.00". The credit-limit tests below therefore see no new
                        // customer credit for this mode.
                        acr = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper - getcnamt - Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00");
                    }
                    else if (getsettmode.Equals("U - PAID BY COUPONS", StringComparison.InvariantCultureIgnoreCase))
                    {
                        billstatus = "Paid";
                        settmode = cmbSMode.Text.Trim();
                        ccredit = "0.00";
                        settamount = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper).ToString("0.00");
                        bchand1 = "0.00"; cashpayment = "0.00"; custcredit = "0.00"; cheque = "0.00"; tranamt = "0.00"; llcard = "0.00"; membercredit = "0.00";
                        mpcredit = "0.00"; staffcredit = "0.00"; paytm = "0.00"; acr = "0.00"; gpay = "0.00"; phonepe = "0.00"; upi = "0.00"; amazonpay = "0.00"; bharatpe = "0.00";
                        pbcoupon = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper - getcnamt - Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00");
                    }
                    else if (getsettmode.Equals("B - BANK TRANSFER", StringComparison.InvariantCultureIgnoreCase))
                    {
                        billstatus = "Paid";
                        settmode = cmbSMode.Text.Trim();
                        ccredit = "0.00";
                        settamount = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper).ToString("0.00");
                        bchand1 = "0.00"; cashpayment = "0.00"; custcredit = "0.00"; cheque = "0.00"; llcard = "0.00"; membercredit = "0.00";
                        mpcredit = "0.00"; staffcredit = "0.00"; pbcoupon = "0.00"; paytm = "0.00"; acr = "0.00"; gpay = "0.00"; phonepe = "0.00"; upi = "0.00";
                        amazonpay = "0.00"; bharatpe = "0.00";
                        tranamt = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper - getcnamt - Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00");
                    }
                    else if (getsettmode.Equals("P - PAYTM", StringComparison.InvariantCultureIgnoreCase))
                    {
                        billstatus = "Paid";
                        settmode = cmbSMode.Text.Trim();
                        ccredit = "0.00";
                        settamount = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper).ToString("0.00");
                        bchand1 = "0.00"; cashpayment = "0.00"; custcredit = "0.00"; cheque = "0.00"; tranamt = "0.00"; llcard = "0.00";
                        membercredit = "0.00"; mpcredit = "0.00"; staffcredit = "0.00"; pbcoupon = "0.00"; acr = "0.00"; gpay = "0.00"; phonepe = "0.00"; upi = "0.00";
                        amazonpay = "0.00"; bharatpe = "0.00";
                        paytm = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper - getcnamt - Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00");
                    }
                    else if (getsettmode.Equals("G - GPAY", StringComparison.InvariantCultureIgnoreCase))
                    {
                        billstatus = "Paid";
                        settmode = cmbSMode.Text.Trim();
                        ccredit = "0.00";
                        settamount = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper).ToString("0.00");
                        bchand1 = "0.00"; cashpayment = "0.00"; custcredit = "0.00"; cheque = "0.00"; tranamt = "0.00";
                        llcard = "0.00"; membercredit = "0.00"; mpcredit = "0.00"; staffcredit = "0.00"; pbcoupon = "0.00";
                        paytm = "0.00"; acr = "0.00"; phonepe = "0.00"; upi = "0.00"; amazonpay = "0.00"; bharatpe = "0.00";
                        gpay = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper - getcnamt - Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00");
                    }
                    else if (getsettmode.Equals("P - PhonePe", StringComparison.InvariantCultureIgnoreCase))
                    {
                        billstatus = "Paid";
                        settmode = cmbSMode.Text.Trim();
                        ccredit = "0.00";
                        settamount = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper).ToString("0.00");
                        bchand1 = "0.00"; cashpayment = "0.00"; custcredit = "0.00"; cheque = "0.00"; tranamt = "0.00"; llcard = "0.00"; membercredit = "0.00";
                        mpcredit = "0.00"; staffcredit = "0.00"; pbcoupon = "0.00"; paytm = "0.00"; acr = "0.00"; gpay = "0.00"; upi = "0.00";
                        amazonpay = "0.00"; bharatpe = "0.00";
                        phonepe = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper - getcnamt - Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00");
                    }
                    else if (getsettmode.Equals("U - UPI", StringComparison.InvariantCultureIgnoreCase))
                    {
                        billstatus = "Paid";
                        settmode = cmbSMode.Text.Trim();
                        ccredit = "0.00";
                        settamount = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper).ToString("0.00");
                        bchand1 = "0.00"; cashpayment = "0.00"; custcredit = "0.00"; cheque = "0.00"; tranamt = "0.00"; llcard = "0.00"; membercredit = "0.00";
                        mpcredit = "0.00"; staffcredit = "0.00"; pbcoupon = "0.00"; paytm = "0.00"; acr = "0.00"; gpay = "0.00"; phonepe = "0.00";
                        amazonpay = "0.00"; bharatpe = "0.00";
                        upi = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper - getcnamt - Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00");
                    }
                    else if (getsettmode.Equals("A - AmazonPay", StringComparison.InvariantCultureIgnoreCase))
                    {
                        billstatus = "Paid";
                        settmode = cmbSMode.Text.Trim();
                        ccredit = "0.00";
                        settamount = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper).ToString("0.00");
                        bchand1 = "0.00"; cashpayment = "0.00"; custcredit = "0.00"; cheque = "0.00"; tranamt = "0.00"; llcard = "0.00";
                        membercredit = "0.00"; mpcredit = "0.00"; staffcredit = "0.00"; pbcoupon = "0.00"; paytm = "0.00"; acr = "0.00"; gpay = "0.00"; phonepe = "0.00"; upi = "0.00"; bharatpe = "0.00";
                        amazonpay = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper - getcnamt - Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00");
                    }
                    else if (getsettmode.Equals("B - BharatPe", StringComparison.InvariantCultureIgnoreCase))
                    {
                        billstatus = "Paid";
                        settmode = cmbSMode.Text.Trim();
                        ccredit = "0.00";
                        settamount = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper).ToString("0.00");
                        bchand1 = "0.00"; cashpayment = "0.00"; custcredit = "0.00"; cheque = "0.00"; tranamt = "0.00"; llcard = "0.00";
                        membercredit = "0.00"; mpcredit = "0.00"; staffcredit = "0.00"; pbcoupon = "0.00"; paytm = "0.00"; acr = "0.00"; gpay = "0.00"; phonepe = "0.00"; upi = "0.00";
                        amazonpay = "0.00";
                        bharatpe = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper - getcnamt - Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00");
                    }
                    else
                    {
                        // Any mode not matched above ends here. That includes "G - CUSTOMER
                        // CREDIT", an empty getsettmode from a failed lookup, and any mode text
                        // spelled differently. The bill becomes Pending, and the whole due amount
                        // becomes custcredit, which the credit-limit tests then check.
                        billstatus = "Pending";
                        settmode = cmbSMode.Text.Trim();
                        custcredit = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper - getcnamt - Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00");
                        settamount = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper).ToString("0.00");
                        bchand1 = "0.00"; cashpayment = "0.00"; ccredit = "0.00"; cheque = "0.00"; tranamt = "0.00"; llcard = "0.00";
                        membercredit = "0.00"; mpcredit = "0.00"; staffcredit = "0.00"; pbcoupon = "0.00"; paytm = "0.00"; acr = "0.00";
                        gpay = "0.00"; phonepe = "0.00"; upi = "0.00"; amazonpay = "0.00"; bharatpe = "0.00";
                    }
                    #endregion
                }
                #endregion
            }

            #region -- CREDIT LIMIT --
            // When acl is "True", climit is the label's limit, or "0" when the label is blank,
            // which refuses any positive credit. Otherwise climit is custcredit + 1, for example
            // "770.00" gives "771". The custcredit > climit test below can then only fail when acl
            // is "True".
            if (acl == "True")
            {
                climit = string.IsNullOrEmpty(lblCreditLimit.Text) ? "0" : lblCreditLimit.Text;
            }
            else
            {
                climit = (Convert.ToDouble(custcredit) + 1.0).ToString();
            }
            #endregion

            #region -- GET PATTERNS --
            remail = new Regex(@"^[a-zA-Z][\w\.-]{2,28}[a-zA-Z0-9]@[a-zA-Z0-9][\w\.-]*[a-zA-Z0-9]\.[a-zA-Z][a-zA-Z\.]*[a-zA-Z]$");
            // The GSTIN pattern takes a two-digit prefix from 01 to 37. It is followed by five
            // letters, four digits, one letter, one character from 1-9 or a letter, a Z, and one
            // letter or digit. The trailing + lets that 13-character block repeat. Only the
            // consignee GSTIN is tested with this pattern; the buyer's goes through ValidateGSTIN.
            rgstin = new Regex(@"^([0]{1}[1-9]{1}|[1-2]{1}[0-9]{1}|[3]{1}[0-7]{1})([a-zA-Z]{5}[0-9]{4}[a-zA-Z]{1}[1-9a-zA-Z]{1}[zZ]{1}[0-9a-zA-Z]{1})+$");
            // The pattern is rebuilt from mobnolength on every save. A length of 10 gives
            // "^\d{10}$", which accepts exactly ten digits and rejects nine, eleven, spaces or a
            // leading plus.
            rnumber = new Regex("^\\d{" + mobnolength + "}$");
            #endregion

            #region -- CALCULATE CREDIT LIMIT --
            // MCCHECK is called before any limit value is read. With acl "True", chktcrdt is the
            // label limit minus checkscrdt. Without it, chktcrdt is custcredit + 1, or "1" when
            // custcredit is empty. The totcustcrdt test further down compares against chktcrdt.
            MCCHECK();
            if (acl == "True")
            {
                chkcustcrdt = string.IsNullOrEmpty(lblCreditLimit.Text) ? "0.00" : lblCreditLimit.Text.Trim();
                // For example, a limit of 5000 and checkscrdt of 4200 give chktcrdt "800.00". A
                // blank limit label gives "0.00" minus checkscrdt, which can go negative and then
                // refuses any positive totcustcrdt.
                chktcrdt = (Convert.ToDouble(chkcustcrdt) - Convert.ToDouble(checkscrdt)).ToString("0.00");
            }
            else
            {
                // Without an enforced limit, this gives a ceiling just above the current
                // custcredit. For example, "770.00" becomes "771", so the totcustcrdt test passes
                // while totcustcrdt is 771 or less.
                chktcrdt = string.IsNullOrEmpty(custcredit) ? "1" : (Convert.ToDouble(custcredit) + 1.0).ToString();
            }
            #endregion
            // Validation is an else-if chain. Only the first failing rule shows its tooltip and
            // takes focus, and nothing after the chain is saved. No return is needed, because the
            // save sits in the final else. The order decides which field the user is sent to
            // first.
            if (string.IsNullOrEmpty(getposcode))
            {
                tooltip.ToolTipTitle = "Empty";
                tooltip.Show("Please Select POS Code", cmbPOS);
                cmbPOS.Focus();
            }
            else if (string.IsNullOrEmpty(txtCustomer.Text.Trim()))
            {
                tooltip.ToolTipTitle = "Empty";
                tooltip.Show("Customer Code should not empty", txtCustomer);
                txtCustomer.Focus();
            }
            else if (phnoman == "True" && string.IsNullOrEmpty(txtContactNo.Text.Trim()))
            {
                tooltip.ToolTipTitle = "Empty";
                tooltip.Show("Mobile No. Shouldn't Empty", txtContactNo);
                txtContactNo.Focus();
            }
            else if (!string.IsNullOrEmpty(txtContactNo.Text.Trim()) && !rnumber.IsMatch(txtContactNo.Text.Trim()))
            {
                tooltip.ToolTipTitle = "Wrong Input";
                tooltip.Show("Enter " + mobnolength + " digit contact no ", txtContactNo);
                txtContactNo.Focus();
            }
            else if (string.IsNullOrEmpty(txtCustName.Text.Trim())
                && (getsettmode.Equals("A - A/C RECEIVABLE", StringComparison.InvariantCultureIgnoreCase) || getsettmode.Equals("G - CUSTOMER CREDIT", StringComparison.InvariantCultureIgnoreCase)))
            {
                tooltip.ToolTipTitle = "Empty";
                tooltip.Show("Please Enter Customer Name", txtCustName);
                txtCustName.Focus();
            }
            else if (cmbInvType.Text.Trim().Equals("B2B") && string.IsNullOrEmpty(txtGSTINNO.Text.Trim()))
            {
                tooltip.ToolTipTitle = "Empty";
                tooltip.Show("Please Enter GSTIN No.", txtGSTINNO);
                txtGSTINNO.Focus();
            }
            else if (!ValidateGSTIN(txtGSTINNO.Text.Trim()))
            {
                tooltip.ToolTipTitle = "Wrong Input";
                tooltip.Show("Please Enter Correct GSTIN No.", txtGSTINNO);
                txtGSTINNO.Focus();
            }
            else if (!string.IsNullOrEmpty(txtEMAILID.Text.Trim()) && !remail.IsMatch(txtEMAILID.Text.Trim()))
            {
                tooltip.ToolTipTitle = "Wrong Input";
                tooltip.Show("Please Enter Correct Email Id", txtEMAILID);
                txtEMAILID.Focus();
            }
            else if (chkActConsignee.Checked && !string.IsNullOrEmpty(txtConsMobNo.Text.Trim()) && !rnumber.IsMatch(txtConsMobNo.Text.Trim()))
            {
                tooltip.ToolTipTitle = "Wrong Input";
                tooltip.Show("Enter " + mobnolength + " digit contact no ", txtConsMobNo);
                txtConsMobNo.Focus();
            }
            else if (chkActConsignee.Checked && !string.IsNullOrEmpty(txtConsGstIn.Text.Trim()) && !rgstin.IsMatch(txtConsGstIn.Text.Trim()))
            {
                tooltip.ToolTipTitle = "Wrong Input";
                tooltip.Show("Please Enter Correct GSTIN No.", txtConsGstIn);
                txtConsGstIn.Focus();
            }
            else if (chkActConsignee.Checked && !string.IsNullOrEmpty(txtConsEmailId.Text.Trim()) && !remail.IsMatch(txtConsEmailId.Text.Trim()))
            {
                tooltip.ToolTipTitle = "Wrong Input";
                tooltip.Show("Please Enter Correct Email Id", txtConsEmailId);
                txtConsEmailId.Focus();
            }
            else if (string.IsNullOrEmpty(txtBillNo.Text.Trim()))
            {
                tooltip.ToolTipTitle = "Empty";
                tooltip.Show("Bill No. Should not Empty", txtBillNo);
                txtBillNo.Focus();
            }
            else
            {
                // totcustcrdt is compared with chktcrdt from above. With chktcrdt at "800.00", a
                // totcustcrdt of 900 is refused. Both values are parsed here, so both must hold
                // numeric text.
                if (Convert.ToDouble(totcustcrdt) > Convert.ToDouble(chktcrdt))
                {
                    MessageBox.Show("You can't credit more than credit limit");
                    btnSaveBill.Enabled = true;
                    return;
                }
                else
                {
                    // Continuing the acl example, a limit label of "500" and custcredit "770.00"
                    // are refused. After re-enabling the button, btnBack.PerformClick runs that
                    // button's Click handlers before the method returns.
                    if (Convert.ToDouble(custcredit) > Convert.ToDouble(climit))
                    {
                        MessageBox.Show("Cust Credit Shouldn't be greater than Credit Limit");
                        btnSaveBill.Enabled = true;
                        btnBack.PerformClick();
                        return;
                    }
                    else
                    {
                        // A bill with no grid rows is refused. This test runs after the credit
                        // tests, so a credit message takes priority over this one.
                        if (dgvBILL.Rows.Count.Equals(0))
                        {
                            MessageBox.Show("Must be one Item in a bill");
                            btnSaveBill.Enabled = true;
                            return;
                        }
                        else
                        {
                            try
                            {
                                // GETCURRSERIES runs before the duplicate test, and checkBill
                                // decides whether this bill number already exists. When it does,
                                // only the message is shown, nothing is written, and control falls
                                // through to the final button assignment.
                                GETCURRSERIES();
                                if (checkBill())
                                {
                                    MessageBox.Show("Bill No. Already Exist. Please Enter Different one");
                                }
                                else
                                {
                                    #region -- INSERT BILL --
                                    // For each grid row the code makes four calls in a fixed
                                    // order: the BILLRECORD line insert, SP_MANAGEQOH with action
                                    // 1, SP_MANAGEQOH with action 2, then SP_MANAGEBOM. No
                                    // SqlTransaction wraps any of the writes in this block. An
                                    // exception partway through leaves every statement already
                                    // executed in the database, and the catch blocks only close
                                    // the connection and report the error.
                                    for (int i = 0; i < dgvBILL.Rows.Count; i++)
                                    {

                                        cmd = new SqlCommand("BILLRECORD", con);
                                        cmd.CommandType = CommandType.StoredProcedure;
                                        cmd.Parameters.AddWithValue("@Action", "BILLINSERT");
                                        // S_No is read through Value.ToString(), so that cell must
                                        // not be null. The other cells go through FormattedValue,
                                        // which means the procedure receives each amount as the
                                        // text the grid displays.
                                        cmd.Parameters.AddWithValue("@S_No", dgvBILL.Rows[i].Cells["S_No"].Value.ToString());
                                        cmd.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                                        cmd.Parameters.AddWithValue("@Prefix", serprefix);
                                        cmd.Parameters.AddWithValue("@Item_Code", dgvBILL.Rows[i].Cells["Item_Code"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@Item_Description", dgvBILL.Rows[i].Cells["Item_Description"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@MRP", dgvBILL.Rows[i].Cells["Item_MRP"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@Quantity", dgvBILL.Rows[i].Cells["Item_Qty"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@SubTotal", dgvBILL.Rows[i].Cells["Sub_Total"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@SerialNo", dgvBILL.Rows[i].Cells["Serial_No"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@Discount_Percentage", dgvBILL.Rows[i].Cells["Discount_Percentage"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@Rate", dgvBILL.Rows[i].Cells["Sub_Rate"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@VAT_Percentage", dgvBILL.Rows[i].Cells["Tax_Percentage"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@Discount", dgvBILL.Rows[i].Cells["Discount"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@VAT", dgvBILL.Rows[i].Cells["Tax"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@Taxable_Amt", dgvBILL.Rows[i].Cells["Taxable_Amt"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@NonTax_Amt", dgvBILL.Rows[i].Cells["NonTax_Amt"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@NetAmount", dgvBILL.Rows[i].Cells["NetAmount"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@Tax_Code", dgvBILL.Rows[i].Cells["Tax_Code"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                                        cmd.Parameters.AddWithValue("@DPOS", cmbPOS.Text.Trim());
                                        // The date field is parsed again with Convert.ToDateTime
                                        // in the current culture at each use. The same string
                                        // feeds the line, header, AR, daybook, bank and BOM
                                        // records.
                                        cmd.Parameters.AddWithValue("@Date", Convert.ToDateTime(date));
                                        cmd.Parameters.AddWithValue("@Bill_Status", billstatus);
                                        cmd.Parameters.AddWithValue("@Type", dgvBILL.Rows[i].Cells["Item_Type"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@FreeWith", dgvBILL.Rows[i].Cells["Free_With"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@Cust_Code", txtCustomer.Text.Trim());
                                        // With no active consignee, the buyer's customer code is
                                        // sent as the consignee code too. The same rule is
                                        // repeated in the header and customer-bill inserts.
                                        cmd.Parameters.AddWithValue("@ConsCustCode", chkActConsignee.Checked == false ? txtCustomer.Text.Trim() : txtConsCustCode.Text.Trim());
                                        cmd.Parameters.AddWithValue("@Item_Rate", dgvBILL.Rows[i].Cells["Item_Rate"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@Location", defloc);
                                        cmd.Parameters.AddWithValue("@Session", session);
                                        cmd.Parameters.AddWithValue("@Firm", firm);
                                        cmd.Parameters.AddWithValue("@VT", dgvBILL.Rows[i].Cells["SGST_Per"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@VT_Value", dgvBILL.Rows[i].Cells["SGST_Value"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@ST", dgvBILL.Rows[i].Cells["CGST_Per"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@ST_Value", dgvBILL.Rows[i].Cells["CGST_Value"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@ITYPE", dgvBILL.Rows[i].Cells["ITYPE"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@CessPer", dgvBILL.Rows[i].Cells["CESS_Per"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@CessAmt", dgvBILL.Rows[i].Cells["CESS_Value"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@TRDDISCPER", dgvBILL.Rows[i].Cells["TRDDISC_Per"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@TRDDISCAMT", dgvBILL.Rows[i].Cells["TRDDISC_Value"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@PDISCPER", dgvBILL.Rows[i].Cells["PDISC_Per"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@PDISCAMT", dgvBILL.Rows[i].Cells["PDISC_Value"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@COUDISCPER", dgvBILL.Rows[i].Cells["COUDISC_Per"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@COUDISCAMT", dgvBILL.Rows[i].Cells["COUDISC_Value"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@SalePerson", dgvBILL.Rows[i].Cells["Sale_Person"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@SPCommPer", dgvBILL.Rows[i].Cells["COMM_Per"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@SPCommAmt", dgvBILL.Rows[i].Cells["COMM_Value"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@Pur_Cost", dgvBILL.Rows[i].Cells["PurCost_L"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@APur_Cost", dgvBILL.Rows[i].Cells["PurCost_A"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@IBSuppCode", dgvBILL.Rows[i].Cells["Supplier_Code"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@Pur_GST", dgvBILL.Rows[i].Cells["Pur_Tax"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@SUOM", dgvBILL.Rows[i].Cells["S_UOM"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@MUOM", dgvBILL.Rows[i].Cells["M_UOM"].FormattedValue.ToString());
                                        // U_C is converted to decimal from its formatted text. A
                                        // blank or non-numeric cell throws into the generic catch,
                                        // which happens after any earlier rows have been written.
                                        cmd.Parameters.AddWithValue("@UC", Convert.ToDecimal(dgvBILL.Rows[i].Cells["U_C"].FormattedValue.ToString()));
                                        cmd.Parameters.AddWithValue("@UnitType", dgvBILL.Rows[i].Cells["UNIT_TYPE"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@Sett_Type", "Bill");
                                        con.Open();
                                        cmd.ExecuteNonQuery();
                                        con.Close();

                                        // UPDATE STOCK QOH
                                        cmd = new SqlCommand("SP_MANAGEQOH", con);
                                        // The row's quantity is passed three times, as @imfqoh,
                                        // @imqoh and @imfreeqty. Item type, MRP, U_C, unit type
                                        // and samemrp go along with it, so the procedure can
                                        // decide how to apply it.
                                        cmd.CommandType = CommandType.StoredProcedure;
                                        cmd.Parameters.AddWithValue("@Action", "1");
                                        cmd.Parameters.AddWithValue("@Item_Code", dgvBILL.Rows[i].Cells["Item_Code"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@imfqoh", dgvBILL.Rows[i].Cells["Item_Qty"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@imqoh", dgvBILL.Rows[i].Cells["Item_Qty"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@imfreeqty", dgvBILL.Rows[i].Cells["Item_Qty"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@ItemType", dgvBILL.Rows[i].Cells["Item_Type"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@MRP", dgvBILL.Rows[i].Cells["Item_MRP"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@UC", Convert.ToDecimal(dgvBILL.Rows[i].Cells["U_C"].FormattedValue));
                                        cmd.Parameters.AddWithValue("@UnitType", dgvBILL.Rows[i].Cells["UNIT_TYPE"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@SameMRP", samemrp);
                                        cmd.Parameters.AddWithValue("@Location", defloc);
                                        cmd.Parameters.AddWithValue("@Firm", firm);
                                        con.Open();
                                        cmd.ExecuteNonQuery();
                                        con.Close();

                                        //UPDATE QOH BALANCE
                                        cmd = new SqlCommand("SP_MANAGEQOH", con);
                                        cmd.CommandType = CommandType.StoredProcedure;
                                        // This is the same parameter set with action "2". It
                                        // always runs right after the action "1" call for the same
                                        // row and before the BOM call.
                                        cmd.Parameters.AddWithValue("@Action", "2");
                                        cmd.Parameters.AddWithValue("@Item_Code", dgvBILL.Rows[i].Cells["Item_Code"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@imfqoh", dgvBILL.Rows[i].Cells["Item_Qty"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@imqoh", dgvBILL.Rows[i].Cells["Item_Qty"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@imfreeqty", dgvBILL.Rows[i].Cells["Item_Qty"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@ItemType", dgvBILL.Rows[i].Cells["Item_Type"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@MRP", dgvBILL.Rows[i].Cells["Item_MRP"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@UC", Convert.ToDecimal(dgvBILL.Rows[i].Cells["U_C"].FormattedValue));
                                        cmd.Parameters.AddWithValue("@UnitType", dgvBILL.Rows[i].Cells["UNIT_TYPE"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@SameMRP", samemrp);
                                        cmd.Parameters.AddWithValue("@Location", defloc);
                                        cmd.Parameters.AddWithValue("@Firm", firm);
                                        con.Open();
                                        cmd.ExecuteNonQuery();
                                        con.Close();

                                        // BOM RECORD UPDATE
                                        cmd = new SqlCommand("SP_MANAGEBOM", con);
                                        // The BOM call is made for every row. activesalesbom is
                                        // passed as a parameter rather than tested here. The bill
                                        // number, POS code, date and mname go with it.
                                        cmd.CommandType = CommandType.StoredProcedure;
                                        cmd.Parameters.AddWithValue("@Action", "1");
                                        cmd.Parameters.AddWithValue("@ActiveSalesBOM", activesalesbom);
                                        cmd.Parameters.AddWithValue("@Item_Code", dgvBILL.Rows[i].Cells["Item_Code"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@imfqoh", dgvBILL.Rows[i].Cells["Item_Qty"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@imqoh", dgvBILL.Rows[i].Cells["Item_Qty"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@imfreeqty", dgvBILL.Rows[i].Cells["Item_Qty"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@ItemType", dgvBILL.Rows[i].Cells["Item_Type"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@UC", Convert.ToDecimal(dgvBILL.Rows[i].Cells["U_C"].FormattedValue));
                                        cmd.Parameters.AddWithValue("@UnitType", dgvBILL.Rows[i].Cells["UNIT_TYPE"].FormattedValue.ToString());
                                        cmd.Parameters.AddWithValue("@SameMRP", samemrp);
                                        cmd.Parameters.AddWithValue("@MachName", mname);
                                        cmd.Parameters.AddWithValue("@BillNo", txtBillNo.Text.Trim());
                                        cmd.Parameters.AddWithValue("@Date", Convert.ToDateTime(date));
                                        cmd.Parameters.AddWithValue("@POSCode", getposcode);
                                        cmd.Parameters.AddWithValue("@Location", defloc);
                                        cmd.Parameters.AddWithValue("@Firm", firm);
                                        cmd.Parameters.AddWithValue("@Session", session);
                                        con.Open();
                                        cmd.ExecuteNonQuery();
                                        con.Close();
                                    }
                                    #endregion

                                    #region -- INSERT HEADER --
                                    // GETVOUCHERCURRSERIES runs before the header insert, and
                                    // voucher1 is sent as @Voucher_No. The header is written once
                                    // per bill, after all lines and stock calls have finished.
                                    GETVOUCHERCURRSERIES();
                                    cmd = new SqlCommand("BILLPRINTRECORD", con);
                                    cmd.CommandType = CommandType.StoredProcedure;
                                    cmd.Parameters.AddWithValue("@Action", "BILLPRINTINSERT");
                                    cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                                    cmd.Parameters.AddWithValue("@DPOS", cmbPOS.Text.Trim());
                                    cmd.Parameters.AddWithValue("@SubTotal", txtSTotal.Text.Trim());
                                    // The header amount is net + freight + P&F. For example, 1000
                                    // + 50 + 20 gives "1070.00", which equals settamount in single
                                    // mode. On a multi-settlement bill settamount is the sum of
                                    // the tenders instead.
                                    cmd.Parameters.AddWithValue("@Amount", (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper).ToString("0.00"));
                                    cmd.Parameters.AddWithValue("@Discount", txtDiscount.Text.Trim());
                                    cmd.Parameters.AddWithValue("@VAT", txtVAT.Text.Trim());
                                    cmd.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                                    cmd.Parameters.AddWithValue("@Prefix", serprefix);
                                    cmd.Parameters.AddWithValue("@Date", Convert.ToDateTime(date));
                                    cmd.Parameters.AddWithValue("@Taxable_Amt", txtTaxAmt.Text.Trim());
                                    cmd.Parameters.AddWithValue("@NonTax_Amt", nontaxamt);
                                    cmd.Parameters.AddWithValue("@Bill_Status", billstatus);
                                    cmd.Parameters.AddWithValue("@Sett_Mode", settmode);
                                    cmd.Parameters.AddWithValue("@Mul_SettMode", msmode);
                                    cmd.Parameters.AddWithValue("@Cash", cashpayment);
                                    cmd.Parameters.AddWithValue("@Credit_Card", ccredit);
                                    cmd.Parameters.AddWithValue("@Cust_Credit", custcredit);
                                    cmd.Parameters.AddWithValue("@Cheque", cheque);
                                    cmd.Parameters.AddWithValue("@Cheque_No", chequeno);
                                    cmd.Parameters.AddWithValue("@CBank_Name", chqbankname);
                                    cmd.Parameters.AddWithValue("@Transfer_Amt", tranamt);
                                    cmd.Parameters.AddWithValue("@Transaction_No", transactionno);
                                    cmd.Parameters.AddWithValue("@TBank_Name", banknm);
                                    cmd.Parameters.AddWithValue("@Voucher_No", voucher1);
                                    cmd.Parameters.AddWithValue("@Sett_Date", Convert.ToDateTime(date));
                                    cmd.Parameters.AddWithValue("@Sett_Type", setttype);
                                    cmd.Parameters.AddWithValue("@Sett_BillAmt", settamount);
                                    cmd.Parameters.AddWithValue("@Sale_Person", txtSalePerson.Text.Trim());
                                    cmd.Parameters.AddWithValue("@Cashier", cashier);
                                    // The billing time is read from the clock when the header is
                                    // inserted, as 24-hour "HH:mm" text. It is separate from the
                                    // bill date taken from the date field.
                                    cmd.Parameters.AddWithValue("@Billing_Time", DateTime.Now.ToString("HH:mm"));
                                    cmd.Parameters.AddWithValue("@Cust_Code", txtCustomer.Text.Trim());
                                    cmd.Parameters.AddWithValue("@ConsCustCode", chkActConsignee.Checked == false ? txtCustomer.Text.Trim() : txtConsCustCode.Text.Trim());
                                    cmd.Parameters.AddWithValue("@ConsActive", chkActConsignee.Checked == true ? true : false);
                                    cmd.Parameters.AddWithValue("@RefCust_Code", refpccode);
                                    cmd.Parameters.AddWithValue("@Tender_Amt", txtTAmt.Text.Trim());
                                    cmd.Parameters.AddWithValue("@Bal_Amt", txtBalAmt.Text.Trim());
                                    cmd.Parameters.AddWithValue("@Location", defloc);
                                    cmd.Parameters.AddWithValue("@Session", session);
                                    cmd.Parameters.AddWithValue("@Firm", firm);
                                    cmd.Parameters.AddWithValue("@Freight", sframt.ToString("0.00"));
                                    cmd.Parameters.AddWithValue("@Insurance", schrgamt.ToString("0.00"));
                                    cmd.Parameters.AddWithValue("@PF", schrgper.ToString("0.00"));
                                    cmd.Parameters.AddWithValue("@VT_Value", txtSGST.Text.Trim());
                                    cmd.Parameters.AddWithValue("@ST_Value", txtCGST.Text.Trim());
                                    cmd.Parameters.AddWithValue("@IGST", txtIGST.Text.Trim());
                                    // getroundValue is sent with two decimals. The AR receipt
                                    // inserts use the same formatting.
                                    cmd.Parameters.AddWithValue("@Round_Value", getroundValue.ToString("0.00"));
                                    cmd.Parameters.AddWithValue("@ACR", acr);
                                    cmd.Parameters.AddWithValue("@Member_Credit", membercredit);
                                    cmd.Parameters.AddWithValue("@MemParty_Credit", mpcredit);
                                    cmd.Parameters.AddWithValue("@Staff_Credit", staffcredit);
                                    cmd.Parameters.AddWithValue("@Paid_Coupon", pbcoupon);
                                    cmd.Parameters.AddWithValue("@Coupon_Code", couponcode);
                                    cmd.Parameters.AddWithValue("@Loyality_Card", llcard);
                                    cmd.Parameters.AddWithValue("@Wallet", "0.00");
                                    cmd.Parameters.AddWithValue("@Offer", "0.00");
                                    cmd.Parameters.AddWithValue("@PAYTM", paytm);
                                    cmd.Parameters.AddWithValue("@GPAY", gpay);
                                    cmd.Parameters.AddWithValue("@PHONEPE", phonepe);
                                    cmd.Parameters.AddWithValue("@UPI", upi);
                                    cmd.Parameters.AddWithValue("@AmazonPay", amazonpay);
                                    cmd.Parameters.AddWithValue("@BharatPe", bharatpe);
                                    cmd.Parameters.AddWithValue("@PaymentDue", paymentdue);
                                    // An empty paymentduedate string becomes a database NULL; any
                                    // other text must parse as a date. The same pattern is used
                                    // for the membership join date, membership validity and buyer
                                    // order date.
                                    if (string.IsNullOrEmpty(paymentduedate))
                                    {
                                        cmd.Parameters.AddWithValue("@PaymentDueDate", DBNull.Value);
                                    }
                                    else
                                    {
                                        cmd.Parameters.AddWithValue("@PaymentDueDate", Convert.ToDateTime(paymentduedate));
                                    }
                                    cmd.Parameters.AddWithValue("@BDueDays", bduedays);
                                    // The bill due date is the bill date plus bduedays days. A
                                    // bduedays of 0 gives the bill date itself, and 15 gives a
                                    // date fifteen days later.
                                    cmd.Parameters.AddWithValue("@BillDueDate", Convert.ToDateTime(date).AddDays(bduedays));
                                    cmd.Parameters.AddWithValue("@Cess", txtCess.Text.Trim());
                                    cmd.Parameters.AddWithValue("@Card_No", txtCard.Text.Trim());
                                    cmd.Parameters.AddWithValue("@OLDPOINT", currpoint);
                                    cmd.Parameters.AddWithValue("@Point_Discount", pdiscount);
                                    cmd.Parameters.AddWithValue("@PointAmt_Discount", calpointamt);
                                    cmd.Parameters.AddWithValue("@Point", calpoint);
                                    cmd.Parameters.AddWithValue("@RefOldPoint", refcurrpoint);
                                    cmd.Parameters.AddWithValue("@RefPoint", refcalpoint);
                                    cmd.Parameters.AddWithValue("@Point_Type", pointtype);
                                    cmd.Parameters.AddWithValue("@Point_Given", string.IsNullOrEmpty(txtPoint.Text.Trim()) ? "0" : txtPoint.Text.Trim());
                                    cmd.Parameters.AddWithValue("@CalPointAct", chkCalPoint.Checked);
                                    cmd.Parameters.AddWithValue("@RefPointAct", chkRefPoint.Checked);
                                    cmd.Parameters.AddWithValue("@CommPer", commper);
                                    cmd.Parameters.AddWithValue("@CommAmt", commamt);
                                    cmd.Parameters.AddWithValue("@OADType", rbtnP.Checked ? "P" : "A");
                                    // "N" plus dird gives culture-formatted text with group
                                    // separators. For example, dird "2" and 1250.5 give "1,250.50"
                                    // under a culture that groups with commas. The other amounts
                                    // here use "0.00", which has no separators.
                                    cmd.Parameters.AddWithValue("@Special_Discount", talldisc.ToString("N" + dird));
                                    cmd.Parameters.AddWithValue("@Special_DiscAmt", tallamt.ToString("0.00"));
                                    // The bill number is wrapped in asterisks, so "B1001" is
                                    // stored as "*B1001*".
                                    cmd.Parameters.AddWithValue("@BarCodeBill", "*" + txtBillNo.Text.Trim() + "*");
                                    cmd.Parameters.AddWithValue("@RCM", chkRCM.Checked);
                                    cmd.Parameters.AddWithValue("@CNBNo", txtCNNO.Text.Trim());
                                    cmd.Parameters.AddWithValue("@CNAmt", txtCNAMT.Text.Trim());
                                    cmd.Parameters.AddWithValue("@CouCode", txtCOUCODE.Text.Trim());
                                    cmd.Parameters.AddWithValue("@CouAmt", txtCOUAMT.Text.Trim());
                                    cmd.Parameters.AddWithValue("@Remark", txtRemark.Text.Trim());
                                    cmd.Parameters.AddWithValue("@PRESSKEY", presskey);
                                    cmd.Parameters.AddWithValue("@BTCode", btcode);
                                    cmd.Parameters.AddWithValue("@BTName", btname);
                                    cmd.Parameters.AddWithValue("@BCategory", bcategory);
                                    cmd.Parameters.AddWithValue("@BProgramme", bprogramme);
                                    if (string.IsNullOrEmpty(bmemjoindate))
                                    {
                                        cmd.Parameters.AddWithValue("@BMemJoinDate", DBNull.Value);
                                    }
                                    else
                                    {
                                        cmd.Parameters.AddWithValue("@BMemJoinDate", Convert.ToDateTime(bmemjoindate));
                                    }
                                    if (string.IsNullOrEmpty(bmemvalidity))
                                    {
                                        cmd.Parameters.AddWithValue("@BMemValidity", DBNull.Value);
                                    }
                                    else
                                    {
                                        cmd.Parameters.AddWithValue("@BMemValidity", Convert.ToDateTime(bmemvalidity));
                                    }
                                    cmd.Parameters.AddWithValue("@BRemark", bremark);
                                    cmd.Parameters.AddWithValue("@CBillType", cmbOrderType.Text.Trim());
                                    cmd.Parameters.AddWithValue("@BInvoiceType", cmbInvType.Text.Trim());
                                    cmd.Parameters.AddWithValue("@Advance_Amt", txtAdvAmt.Text.Trim());
                                    cmd.Parameters.AddWithValue("@Balance_Amt", txtBalAmount.Text.Trim());
                                    cmd.Parameters.AddWithValue("@OrderNo", orderno);
                                    cmd.Parameters.AddWithValue("@OrderType", cmbOType.Text.Trim());
                                    cmd.Parameters.AddWithValue("@CDBalance", "");
                                    cmd.Parameters.AddWithValue("@CDType", "");
                                    // This flag follows whether chkPaymentQR is enabled, not
                                    // whether it is checked.
                                    cmd.Parameters.AddWithValue("@PrintQRBill", chkPaymentQR.Enabled ? 1 : 0);
                                    cmd.Parameters.AddWithValue("@BuyerOrderNo", buyerorderno);
                                    if (string.IsNullOrEmpty(buyerorderdate))
                                    {
                                        cmd.Parameters.AddWithValue("@BuyerOrderDate", DBNull.Value);
                                    }
                                    else
                                    {
                                        cmd.Parameters.AddWithValue("@BuyerOrderDate", Convert.ToDateTime(buyerorderdate));
                                    }
                                    con.Open();
                                    cmd.ExecuteNonQuery();
                                    con.Close();
                                    #endregion

                                    #region -- INSERT BILL AR RECEIPT - SIMPLE SETTLEMODE --
                                    // In single mode, an AR receipt is written only when no
                                    // settlement code was chosen or the mode is A/C receivable or
                                    // customer credit. Every other single mode writes no receipt.
                                    // Both the receipt number and the invoice number are the bill
                                    // number.
                                    if (chkMSMode.Checked == false)
                                    {
                                        if (string.IsNullOrEmpty(cmbSMode.Text.Trim())
                                            || getsettmode.Equals("A - A/C RECEIVABLE", StringComparison.InvariantCultureIgnoreCase)
                                            || getsettmode.Equals("G - CUSTOMER CREDIT", StringComparison.InvariantCultureIgnoreCase))
                                        {
                                            cmd = new SqlCommand("ARRECEIPTRECORD", con);
                                            cmd.CommandType = CommandType.StoredProcedure;
                                            cmd.Parameters.AddWithValue("@Action", "BILLARRECEIPTINSERT");
                                            cmd.Parameters.AddWithValue("@AR_ReceiptNo", txtBillNo.Text.Trim());
                                            cmd.Parameters.AddWithValue("@PInvoiceNo", txtBillNo.Text.Trim());
                                            cmd.Parameters.AddWithValue("@Cust_Code", txtCustomer.Text.Trim());
                                            cmd.Parameters.AddWithValue("@Cust_Name", txtCustName.Text.Trim());
                                            cmd.Parameters.AddWithValue("@Settlement_Mode", settmode);
                                            cmd.Parameters.AddWithValue("@Received_Date", Convert.ToDateTime(date));
                                            cmd.Parameters.AddWithValue("@Cash_Amt", cashpayment);
                                            cmd.Parameters.AddWithValue("@CrCard_Amt", ccredit);
                                            cmd.Parameters.AddWithValue("@Cheque_Amt", cheque);
                                            cmd.Parameters.AddWithValue("@Credit_Amt", custcredit);
                                            cmd.Parameters.AddWithValue("@Transfer_Amt", tranamt);
                                            cmd.Parameters.AddWithValue("@ACR", acr);
                                            cmd.Parameters.AddWithValue("@Member_Credit", membercredit);
                                            cmd.Parameters.AddWithValue("@MemParty_Credit", mpcredit);
                                            cmd.Parameters.AddWithValue("@Staff_Credit", staffcredit);
                                            cmd.Parameters.AddWithValue("@Paid_Coupon", pbcoupon);
                                            cmd.Parameters.AddWithValue("@Loyality_Card", llcard);
                                            cmd.Parameters.AddWithValue("@Wallet", "0.00");
                                            cmd.Parameters.AddWithValue("@Offer", "0.00");
                                            cmd.Parameters.AddWithValue("@PAYTM", paytm);
                                            cmd.Parameters.AddWithValue("@GPAY", gpay);
                                            cmd.Parameters.AddWithValue("@PHONEPE", phonepe);
                                            cmd.Parameters.AddWithValue("@UPI", upi);
                                            cmd.Parameters.AddWithValue("@AmazonPay", amazonpay);
                                            cmd.Parameters.AddWithValue("@BharatPe", bharatpe);
                                            cmd.Parameters.AddWithValue("@Advance_Amt", txtAdvAmt.Text.Trim());
                                            cmd.Parameters.AddWithValue("@VAT", txtVAT.Text.Trim());
                                            cmd.Parameters.AddWithValue("@Round_Value", getroundValue.ToString("0.00"));
                                            cmd.Parameters.AddWithValue("@PaymentDue", paymentdue);
                                            if (string.IsNullOrEmpty(paymentduedate))
                                            {
                                                cmd.Parameters.AddWithValue("@PaymentDueDate", DBNull.Value);
                                            }
                                            else
                                            {
                                                cmd.Parameters.AddWithValue("@PaymentDueDate", Convert.ToDateTime(paymentduedate));
                                            }
                                            cmd.Parameters.AddWithValue("@BDueDays", bduedays);
                                            cmd.Parameters.AddWithValue("@BillDueDate", Convert.ToDateTime(date).AddDays(bduedays));
                                            cmd.Parameters.AddWithValue("@Status", billstatus);
                                            cmd.Parameters.AddWithValue("@ReconStatus", "N");
                                            cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                                            cmd.Parameters.AddWithValue("@DPOS", cmbPOS.Text.Trim());
                                            cmd.Parameters.AddWithValue("@Location", defloc);
                                            cmd.Parameters.AddWithValue("@Session", session);
                                            cmd.Parameters.AddWithValue("@Firm", firm);
                                            cmd.Parameters.AddWithValue("@Type", "ARBILL");
                                            // For example, customer credit 770 with an advance of
                                            // 200 gives DR "970" and CR "200". Both use plain
                                            // ToString() rather than "0.00", so 970.5 is stored as
                                            // "970.5".
                                            cmd.Parameters.AddWithValue("@DR", (Convert.ToDouble(custcredit) + Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString());
                                            cmd.Parameters.AddWithValue("@CR", (Convert.ToDouble(cashpayment) + Convert.ToDouble(ccredit) + Convert.ToDouble(cheque) + Convert.ToDouble(tranamt) + Convert.ToDouble(llcard) + Convert.ToDouble(paytm) + Convert.ToDouble(gpay) + Convert.ToDouble(phonepe) + Convert.ToDouble(upi) + Convert.ToDouble(amazonpay) + Convert.ToDouble(bharatpe) + Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString());
                                            cmd.Parameters.AddWithValue("@SPReturn", "0.00");
                                            cmd.Parameters.AddWithValue("@CNNo", txtCNNO.Text.Trim());
                                            cmd.Parameters.AddWithValue("@CNAmt", txtCNAMT.Text.Trim());
                                            con.Open();
                                            cmd.ExecuteNonQuery();
                                            con.Close();
                                        }
                                    }
                                    else if (Convert.ToDouble(custcredit) > 0)
                                    {
                                        cmd = new SqlCommand("ARRECEIPTRECORD", con);
                                        cmd.CommandType = CommandType.StoredProcedure;
                                        cmd.Parameters.AddWithValue("@Action", "BILLARRECEIPTINSERT");
                                        cmd.Parameters.AddWithValue("@AR_ReceiptNo", txtBillNo.Text.Trim());
                                        cmd.Parameters.AddWithValue("@PInvoiceNo", txtBillNo.Text.Trim());
                                        cmd.Parameters.AddWithValue("@Cust_Code", txtCustomer.Text.Trim());
                                        cmd.Parameters.AddWithValue("@Cust_Name", txtCustName.Text.Trim());
                                        cmd.Parameters.AddWithValue("@Settlement_Mode", settmode);
                                        cmd.Parameters.AddWithValue("@Received_Date", Convert.ToDateTime(date));
                                        cmd.Parameters.AddWithValue("@Cash_Amt", cashpayment);
                                        cmd.Parameters.AddWithValue("@CrCard_Amt", ccredit);
                                        cmd.Parameters.AddWithValue("@Cheque_Amt", cheque);
                                        cmd.Parameters.AddWithValue("@Credit_Amt", custcredit);
                                        cmd.Parameters.AddWithValue("@Transfer_Amt", tranamt);
                                        cmd.Parameters.AddWithValue("@ACR", acr);
                                        cmd.Parameters.AddWithValue("@Member_Credit", membercredit);
                                        cmd.Parameters.AddWithValue("@MemParty_Credit", mpcredit);
                                        cmd.Parameters.AddWithValue("@Staff_Credit", staffcredit);
                                        cmd.Parameters.AddWithValue("@Paid_Coupon", pbcoupon);
                                        cmd.Parameters.AddWithValue("@Loyality_Card", llcard);
                                        cmd.Parameters.AddWithValue("@Wallet", "0.00");
                                        cmd.Parameters.AddWithValue("@Offer", "0.00");
                                        cmd.Parameters.AddWithValue("@PAYTM", paytm);
                                        cmd.Parameters.AddWithValue("@GPAY", gpay);
                                        cmd.Parameters.AddWithValue("@PHONEPE", phonepe);
                                        cmd.Parameters.AddWithValue("@UPI", upi);
                                        cmd.Parameters.AddWithValue("@AmazonPay", amazonpay);
                                        cmd.Parameters.AddWithValue("@BharatPe", bharatpe);
                                        cmd.Parameters.AddWithValue("@Advance_Amt", txtAdvAmt.Text.Trim());
                                        cmd.Parameters.AddWithValue("@VAT", txtVAT.Text.Trim());
                                        cmd.Parameters.AddWithValue("@Round_Value", getroundValue.ToString("0.00"));
                                        cmd.Parameters.AddWithValue("@PaymentDue", paymentdue);
                                        if (string.IsNullOrEmpty(paymentduedate))
                                        {
                                            cmd.Parameters.AddWithValue("@PaymentDueDate", DBNull.Value);
                                        }
                                        else
                                        {
                                            cmd.Parameters.AddWithValue("@PaymentDueDate", Convert.ToDateTime(paymentduedate));
                                        }
                                        cmd.Parameters.AddWithValue("@BDueDays", bduedays);
                                        cmd.Parameters.AddWithValue("@BillDueDate", Convert.ToDateTime(date).AddDays(bduedays));
                                        cmd.Parameters.AddWithValue("@Status", billstatus);
                                        cmd.Parameters.AddWithValue("@ReconStatus", "N");
                                        cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                                        cmd.Parameters.AddWithValue("@DPOS", cmbPOS.Text.Trim());
                                        cmd.Parameters.AddWithValue("@Location", defloc);
                                        cmd.Parameters.AddWithValue("@Session", session);
                                        cmd.Parameters.AddWithValue("@Firm", firm);
                                        cmd.Parameters.AddWithValue("@Type", "ARBILL");
                                        // Here DR adds the credit to all the paid tenders and the
                                        // advance, while CR leaves the credit out. For example,
                                        // cash 500, custcredit 300 and no advance give DR "800"
                                        // and CR "500", a difference equal to the credit.
                                        cmd.Parameters.AddWithValue("@DR", (Convert.ToDouble(custcredit) + Convert.ToDouble(cashpayment) + Convert.ToDouble(ccredit) + Convert.ToDouble(cheque) + Convert.ToDouble(tranamt) + Convert.ToDouble(llcard) + Convert.ToDouble(paytm) + Convert.ToDouble(gpay) + Convert.ToDouble(phonepe) + Convert.ToDouble(upi) + Convert.ToDouble(amazonpay) + Convert.ToDouble(bharatpe) + Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString());
                                        cmd.Parameters.AddWithValue("@CR", (Convert.ToDouble(cashpayment) + Convert.ToDouble(ccredit) + Convert.ToDouble(cheque) + Convert.ToDouble(tranamt) + Convert.ToDouble(llcard) + Convert.ToDouble(paytm) + Convert.ToDouble(gpay) + Convert.ToDouble(phonepe) + Convert.ToDouble(upi) + Convert.ToDouble(amazonpay) + Convert.ToDouble(bharatpe) + Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString());
                                        cmd.Parameters.AddWithValue("@SPReturn", "0.00");
                                        cmd.Parameters.AddWithValue("@CNNo", txtCNNO.Text.Trim());
                                        cmd.Parameters.AddWithValue("@CNAmt", txtCNAMT.Text.Trim());
                                        con.Open();
                                        cmd.ExecuteNonQuery();
                                        con.Close();
                                    }
                                    #endregion

                                    #region -- INSERT BILL CUSTOMER MASTER --
                                    // One customer-bill record is written per bill. With no active
                                    // consignee, every consignee field repeats the buyer's title,
                                    // name, e-mail, mobile number and GSTIN.
                                    cmd = new SqlCommand("CUSTBILLRECORD", con);
                                    cmd.CommandType = CommandType.StoredProcedure;
                                    cmd.Parameters.AddWithValue("@Action", "CUSTBILLINSERT");
                                    cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                                    cmd.Parameters.AddWithValue("@DPOS", cmbPOS.Text.Trim());
                                    cmd.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                                    cmd.Parameters.AddWithValue("@Cust_Code", txtCustomer.Text.Trim());
                                    cmd.Parameters.AddWithValue("@Cust_Title", cmbTitle.Text.Trim());
                                    cmd.Parameters.AddWithValue("@Cust_Name", txtCustName.Text.Trim());
                                    cmd.Parameters.AddWithValue("@City", cmbCity.Text.Trim());
                                    cmd.Parameters.AddWithValue("@EmailId", txtEMAILID.Text.Trim());
                                    cmd.Parameters.AddWithValue("@Mobile_No", txtContactNo.Text.Trim());
                                    cmd.Parameters.AddWithValue("@GSTIN", txtGSTINNO.Text.Trim());
                                    cmd.Parameters.AddWithValue("@Credit_Limit", lblCreditLimit.Text.Trim());
                                    cmd.Parameters.AddWithValue("@LO_Date", Convert.ToDateTime(date));
                                    cmd.Parameters.AddWithValue("@ConsCustCode", chkActConsignee.Checked == false ? txtCustomer.Text.Trim() : txtConsCustCode.Text.Trim());
                                    cmd.Parameters.AddWithValue("@ConsCustTitle", chkActConsignee.Checked == false ? cmbTitle.Text.Trim() : cmbConsTitle.Text.Trim());
                                    cmd.Parameters.AddWithValue("@ConsCustName", chkActConsignee.Checked == false ? txtCustName.Text.Trim() : txtConsCustName.Text.Trim());
                                    cmd.Parameters.AddWithValue("@ConsEmailId", chkActConsignee.Checked == false ? txtEMAILID.Text.Trim() : txtConsEmailId.Text.Trim());
                                    cmd.Parameters.AddWithValue("@ConsMobileNo", chkActConsignee.Checked == false ? txtContactNo.Text.Trim() : txtConsMobNo.Text.Trim());
                                    cmd.Parameters.AddWithValue("@ConsGSTIN", chkActConsignee.Checked == false ? txtGSTINNO.Text.Trim() : txtConsGstIn.Text.Trim());
                                    cmd.Parameters.AddWithValue("@Comments", " ");
                                    cmd.Parameters.AddWithValue("@Location", defloc);
                                    cmd.Parameters.AddWithValue("@Session", session);
                                    cmd.Parameters.AddWithValue("@Firm", firm);
                                    con.Open();
                                    cmd.ExecuteNonQuery();
                                    con.Close();
                                    #endregion

                                    #region -- UPDATE HOLD AND ORDERS --
                                    // The delete targets holdno, the held entry's number, not the
                                    // new bill number. When nothing was held under that number for
                                    // this POS, location, firm and session, no rows are removed
                                    // and no error is raised. The previous command's parameters
                                    // are cleared before cmd is replaced.
                                    cmd.Parameters.Clear();
                                    string holdupdate = "delete from AUTO_SAVEITEM where Bill_No=@Bill_No and POS_Code=@POS_Code and Location=@Location and Firm=@Firm and Session=@Session";
                                    cmd = new SqlCommand(holdupdate, con);
                                    cmd.Parameters.AddWithValue("@Bill_No", holdno);
                                    cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                                    cmd.Parameters.AddWithValue("@Location", defloc);
                                    cmd.Parameters.AddWithValue("@Firm", firm);
                                    cmd.Parameters.AddWithValue("@Session", session);
                                    con.Open();
                                    cmd.ExecuteNonQuery();
                                    con.Close();
                                    cmd.Parameters.Clear();

                                    // Only the "O-Order" and "E-Estimate" order types, compared
                                    // ignoring case, close their source order. Both
                                    // APOS_OrderPrint and APOS_OrderBooking get status "C" and the
                                    // new bill number, matched by orderno and the POS, location,
                                    // session and firm keys.
                                    if (cmbOType.Text.Trim().Equals("O-Order", StringComparison.InvariantCultureIgnoreCase) || cmbOType.Text.Trim().Equals("E-Estimate", StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        string ordupdate = "update APOS_OrderPrint set Order_Status=@Order_Status,OPBill_No=@OPBill_No where Order_No=@Order_No and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
                                        cmd = new SqlCommand(ordupdate, con);
                                        cmd.Parameters.AddWithValue("@Order_Status", "C");
                                        cmd.Parameters.AddWithValue("@OPBill_No", txtBillNo.Text.Trim());
                                        cmd.Parameters.AddWithValue("@Order_No", orderno);
                                        cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                                        cmd.Parameters.AddWithValue("@Location", defloc);
                                        cmd.Parameters.AddWithValue("@Session", session);
                                        cmd.Parameters.AddWithValue("@Firm", firm);
                                        con.Open();
                                        cmd.ExecuteNonQuery();
                                        con.Close();
                                        string ordupdate1 = "update APOS_OrderBooking set Order_Status=@Order_Status,OBill_No=@OBill_No where Order_No=@Order_No and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
                                        cmd = new SqlCommand(ordupdate1, con);
                                        cmd.Parameters.AddWithValue("@Order_Status", "C");
                                        cmd.Parameters.AddWithValue("@OBill_No", txtBillNo.Text.Trim());
                                        cmd.Parameters.AddWithValue("@Order_No", orderno);
                                        cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                                        cmd.Parameters.AddWithValue("@Location", defloc);
                                        cmd.Parameters.AddWithValue("@Session", session);
                                        cmd.Parameters.AddWithValue("@Firm", firm);
                                        con.Open();
                                        cmd.ExecuteNonQuery();
                                        con.Close();
                                    }
                                    #endregion

                                    #region -- INSERT DAYBOOK --
                                    // GETRECEIPTCURRSERIES runs before the daybook insert, which
                                    // uses prefno as its reference. The entry records the tender
                                    // split, the tax totals and settamount as the receipt amount,
                                    // with a pay amount of "0.00" and the bill number as
                                    // narration.
                                    GETRECEIPTCURRSERIES();
                                    cmd = new SqlCommand("DAYBOOKRECORD", con);
                                    cmd.CommandType = CommandType.StoredProcedure;
                                    cmd.Parameters.AddWithValue("@Action", "BILLDAYBOOKINSERT");
                                    cmd.Parameters.AddWithValue("@Date", Convert.ToDateTime(date));
                                    cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                                    cmd.Parameters.AddWithValue("@DPOS", cmbPOS.Text.Trim());
                                    cmd.Parameters.AddWithValue("@DayBook_Type", "Receipt");
                                    cmd.Parameters.AddWithValue("@Reference_No", prefno);
                                    cmd.Parameters.AddWithValue("@Settlement_Mode", settmode);
                                    cmd.Parameters.AddWithValue("@DayBook_Head", "Bill");
                                    cmd.Parameters.AddWithValue("@Cash", cashpayment);
                                    cmd.Parameters.AddWithValue("@CBCard", ccredit);
                                    cmd.Parameters.AddWithValue("@Cheque", cheque);
                                    cmd.Parameters.AddWithValue("@Credit", custcredit);
                                    cmd.Parameters.AddWithValue("@Transfer_Amt", tranamt);
                                    cmd.Parameters.AddWithValue("@ACR", acr);
                                    cmd.Parameters.AddWithValue("@Loyalty_Card", llcard);
                                    cmd.Parameters.AddWithValue("@Wallet", "0.00");
                                    cmd.Parameters.AddWithValue("@Paid_Coupon", pbcoupon);
                                    cmd.Parameters.AddWithValue("@PAYTM", paytm);
                                    cmd.Parameters.AddWithValue("@GPAY", gpay);
                                    cmd.Parameters.AddWithValue("@PHONEPE", phonepe);
                                    cmd.Parameters.AddWithValue("@UPI", upi);
                                    cmd.Parameters.AddWithValue("@AmazonPay", amazonpay);
                                    cmd.Parameters.AddWithValue("@BharatPe", bharatpe);
                                    cmd.Parameters.AddWithValue("@Advance_Amt", txtAdvAmt.Text.Trim());
                                    cmd.Parameters.AddWithValue("@NonTaxAmt", nontaxamt);
                                    cmd.Parameters.AddWithValue("@TaxableAmt", txtTaxAmt.Text.Trim());
                                    cmd.Parameters.AddWithValue("@Tax", txtVAT.Text.Trim());
                                    cmd.Parameters.AddWithValue("@VT_Value", txtSGST.Text.Trim());
                                    cmd.Parameters.AddWithValue("@ST_Value", txtCGST.Text.Trim());
                                    cmd.Parameters.AddWithValue("@IGST", txtIGST.Text.Trim());
                                    cmd.Parameters.AddWithValue("@Cess", txtCess.Text.Trim());
                                    cmd.Parameters.AddWithValue("@Amount", settamount);
                                    cmd.Parameters.AddWithValue("@Pay_Amount", "0.00");
                                    cmd.Parameters.AddWithValue("@Tender_Amt", txtTAmt.Text.Trim());
                                    cmd.Parameters.AddWithValue("@Balance_Amt", txtBalAmt.Text.Trim());
                                    cmd.Parameters.AddWithValue("@Status", billstatus);
                                    cmd.Parameters.AddWithValue("@Narration", txtBillNo.Text.Trim());
                                    cmd.Parameters.AddWithValue("@Cashier", cashier);
                                    cmd.Parameters.AddWithValue("@CNNo", txtCNNO.Text.Trim());
                                    cmd.Parameters.AddWithValue("@CNAmt", txtCNAMT.Text.Trim());
                                    cmd.Parameters.AddWithValue("@Location", defloc);
                                    cmd.Parameters.AddWithValue("@Session", session);
                                    cmd.Parameters.AddWithValue("@Firm", firm);
                                    con.Open();
                                    cmd.ExecuteNonQuery();
                                    con.Close();
                                    #endregion

                                    #region -- INSERT BANK BALANCE --
                                    // These mode-name comparisons are ordinal and case-sensitive,
                                    // unlike the ones above. Even so, a bank entry is written
                                    // whenever card, cheque, transfer, GPay, PhonePe, UPI,
                                    // AmazonPay or BharatPe carries an amount above zero,
                                    // whatever the mode name.
                                    if (getsettmode.Equals("R - CREDIT CARD") || getsettmode.Equals("B - BANKER CHEQUE") || getsettmode.Equals("B - BANK TRANSFER") || getsettmode.Equals("G - GPAY") || getsettmode.Equals("P - PHONEPE") || getsettmode.Equals("U - UPI") || Convert.ToDouble(ccredit) > 0 || Convert.ToDouble(cheque) > 0 || Convert.ToDouble(tranamt) > 0 || Convert.ToDouble(gpay) > 0 || Convert.ToDouble(phonepe) > 0 || Convert.ToDouble(upi) > 0 || Convert.ToDouble(amazonpay) > 0 || Convert.ToDouble(bharatpe) > 0)
                                    {
                                        // The bank entry uses dbanknm as the bank and banknm as
                                        // the transfer bank, with an empty cheque-bank name. It is
                                        // keyed by the bill number and the customer code.
                                        cmd = new SqlCommand("BANKBALANCERECORD", con);
                                        cmd.CommandType = CommandType.StoredProcedure;
                                        cmd.Parameters.AddWithValue("@Action", "BILLBANKBALANCEINSERT");
                                        cmd.Parameters.AddWithValue("@RPNO", txtBillNo.Text.Trim());
                                        cmd.Parameters.AddWithValue("@Date", Convert.ToDateTime(date));
                                        cmd.Parameters.AddWithValue("@Bank_Name", dbanknm);
                                        cmd.Parameters.AddWithValue("@PartyCode", txtCustomer.Text.Trim());
                                        cmd.Parameters.AddWithValue("@PartyName", txtCustName.Text.Trim());
                                        cmd.Parameters.AddWithValue("@SETTMODE", settmode);
                                        // The receipt adds only the bank-side tenders: card,
                                        // cheque, transfer, GPay, PhonePe, UPI, AmazonPay and
                                        // BharatPe. For example, card 400 and UPI 300 give "700".
                                        // Cash, credit, loyalty and coupon amounts are left out.
                                        cmd.Parameters.AddWithValue("@Receipt", (Convert.ToDouble(ccredit) + Convert.ToDouble(cheque) + Convert.ToDouble(tranamt) + Convert.ToDouble(gpay) + Convert.ToDouble(phonepe) + Convert.ToDouble(upi) + Convert.ToDouble(amazonpay) + Convert.ToDouble(bharatpe)).ToString());
                                        cmd.Parameters.AddWithValue("@Payment", "0.00");
                                        cmd.Parameters.AddWithValue("@ChequeNo", chequeno);
                                        cmd.Parameters.AddWithValue("@ChequeBank", "");
                                        cmd.Parameters.AddWithValue("@TransferBank", banknm);
                                        cmd.Parameters.AddWithValue("@Type", "Bill");
                                        // The bank entry is always stored as Paid, even when
                                        // billstatus is Pending.
                                        cmd.Parameters.AddWithValue("@Status", "Paid");
                                        cmd.Parameters.AddWithValue("@Narration", txtCustomer.Text.Trim());
                                        cmd.Parameters.AddWithValue("@ATYPE", "Receipt");
                                        cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                                        cmd.Parameters.AddWithValue("@DPOS", cmbPOS.Text.Trim());
                                        cmd.Parameters.AddWithValue("@Location", defloc);
                                        cmd.Parameters.AddWithValue("@Firm", firm);
                                        cmd.Parameters.AddWithValue("@Session", session);
                                        con.Open();
                                        cmd.ExecuteNonQuery();
                                        con.Close();
                                    }
                                    #endregion

                                    #region -- INSERT COUPON --
                                    // When calcou is "Y", coupons are generated and then their
                                    // status is updated, in that order.
                                    if (calcou == "Y")
                                    {
                                        GENERATECOUPON();
                                        UPDATECOUSTATUS();
                                    }
                                    #endregion

                                    #region -- INSERT CUSTOMER MASTER --
                                    // cntno is captured and cid is reset to empty before any
                                    // customer-master write. The new-customer insert sends cntno
                                    // as the mobile number.
                                    cntno = txtContactNo.Text.Trim();
                                    cid = "";
                                    // The remaining card value is the label value minus llcard.
                                    // For example, 1500 − 1050 gives "450", formatted with plain
                                    // ToString(). A blank label gives "0.00". Modes other than
                                    // loyalty leave llcard at "0.00", so the value is unchanged.
                                    loyalityvalue = string.IsNullOrEmpty(lblCardValue.Text.Trim()) ? "0.00" : (Convert.ToDouble(lblCardValue.Text.Trim()) - Convert.ToDouble(llcard)).ToString();
                                    // An existing customer, chosen with rbtnCUSTM, is updated with
                                    // the form's details, the new loyalty value, totalpoint and
                                    // currpoint as the previous point value.
                                    if (rbtnCUSTM.Checked)
                                    {
                                        cmd = new SqlCommand("CUSTOMERRECORD", con);
                                        cmd.CommandType = CommandType.StoredProcedure;
                                        cmd.Parameters.AddWithValue("@Action", "CUSTUPDATE");
                                        cmd.Parameters.AddWithValue("@Cust_Code", txtCustomer.Text.Trim());
                                        cmd.Parameters.AddWithValue("@Title", cmbTitle.Text.Trim());
                                        cmd.Parameters.AddWithValue("@Cust_Name", txtCustName.Text.Trim());
                                        cmd.Parameters.AddWithValue("@Cust_Credit", lblCreditLimit.Text.Trim());
                                        cmd.Parameters.AddWithValue("@Cust_City", cmbCity.Text.Trim());
                                        cmd.Parameters.AddWithValue("@Cust_EmailId", txtEMAILID.Text.Trim());
                                        cmd.Parameters.AddWithValue("@Cust_TINNO", txtGSTINNO.Text.Trim());
                                        cmd.Parameters.AddWithValue("@Member_Type", smemtype);
                                        cmd.Parameters.AddWithValue("@Value", loyalityvalue);
                                        cmd.Parameters.AddWithValue("@Point", totalpoint);
                                        cmd.Parameters.AddWithValue("@PreviousPoint", currpoint);
                                        con.Open();
                                        cmd.ExecuteNonQuery();
                                        con.Close();
                                    }
                                    // A new customer is inserted only when scatbill is "Y" and
                                    // rbtnCUSTN is checked. When ftmpnt is "N", totalpoint is
                                    // zeroed first, so the first bill earns no stored points.
                                    // GETCUSTCURRSERIES runs before the insert, which uses the
                                    // code in txtCustomer and fixed defaults: Active, SILVER,
                                    // direct source and a zero value.
                                    if (scatbill == "Y" && rbtnCUSTN.Checked)
                                    {
                                        if (ftmpnt == "N")
                                        {
                                            totalpoint = "0.00";
                                        }
                                        GETCUSTCURRSERIES();
                                        cmd = new SqlCommand("CUSTOMERRECORD", con);
                                        cmd.CommandType = CommandType.StoredProcedure;
                                        cmd.Parameters.AddWithValue("@Action", "CUSTINSERT");
                                        cmd.Parameters.AddWithValue("@Cust_Code", txtCustomer.Text.Trim());
                                        cmd.Parameters.AddWithValue("@Cust_Source", "D - Direct");
                                        cmd.Parameters.AddWithValue("@Title", cmbTitle.Text.Trim());
                                        cmd.Parameters.AddWithValue("@Cust_Name", txtCustName.Text.Trim());
                                        cmd.Parameters.AddWithValue("@Cust_Credit", lblCreditLimit.Text.Trim());
                                        cmd.Parameters.AddWithValue("@Cust_City", cmbCity.Text.Trim());
                                        cmd.Parameters.AddWithValue("@Cust_EmailId", txtEMAILID.Text.Trim());
                                        cmd.Parameters.AddWithValue("@Cust_MobileNo", cntno);
                                        cmd.Parameters.AddWithValue("@Cust_Identifier", txtCard.Text.Trim());
                                        cmd.Parameters.AddWithValue("@Cust_TINNO", txtGSTINNO.Text.Trim());
                                        cmd.Parameters.AddWithValue("@Cust_DOBTYPE", "NO");
                                        cmd.Parameters.AddWithValue("@DefCust", "N");
                                        cmd.Parameters.AddWithValue("@DueDays", 0);
                                        cmd.Parameters.AddWithValue("@Cust_SMS", 1);
                                        cmd.Parameters.AddWithValue("@Cust_PMBNo", 1);
                                        cmd.Parameters.AddWithValue("@Cust_Status", "Active");
                                        cmd.Parameters.AddWithValue("@Location", defloc);
                                        cmd.Parameters.AddWithValue("@Session", session);
                                        cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                                        cmd.Parameters.AddWithValue("@DPOS", cmbPOS.Text.Trim());
                                        cmd.Parameters.AddWithValue("@Member_Type", "SILVER");
                                        cmd.Parameters.AddWithValue("@AD", "1");
                                        cmd.Parameters.AddWithValue("@Value", "0.00");
                                        cmd.Parameters.AddWithValue("@Point", totalpoint);
                                        cmd.Parameters.AddWithValue("@Previous_Value", "0.00");
                                        con.Open();
                                        cmd.ExecuteNonQuery();
                                        con.Close();
                                        // custsms is set to "True" only after a new customer has
                                        // been inserted.
                                        custsms = "True";
                                    }
                                    // Consignee records are touched only when a consignee is
                                    // active. The update sends title, name, e-mail and GSTIN but
                                    // not the mobile number. A new consignee is inserted with the
                                    // same fixed defaults as a new customer, except that its
                                    // points are always "0.00".
                                    if (chkActConsignee.Checked)
                                    {
                                        if (rbtnConsM.Checked)
                                        {
                                            cmd = new SqlCommand("CUSTOMERRECORD", con);
                                            cmd.CommandType = CommandType.StoredProcedure;
                                            cmd.Parameters.AddWithValue("@Action", "CONCUSTUPDATE");
                                            cmd.Parameters.AddWithValue("@Cust_Code", txtConsCustCode.Text.Trim());
                                            cmd.Parameters.AddWithValue("@Title", cmbConsTitle.Text.Trim());
                                            cmd.Parameters.AddWithValue("@Cust_Name", txtConsCustName.Text.Trim());
                                            cmd.Parameters.AddWithValue("@Cust_EmailId", txtConsEmailId.Text.Trim());
                                            cmd.Parameters.AddWithValue("@Cust_TINNO", txtConsGstIn.Text.Trim());
                                            con.Open();
                                            cmd.ExecuteNonQuery();
                                            con.Close();
                                        }
                                        if (scatbill == "Y" && rbtnConsN.Checked)
                                        {
                                            GETCUSTCURRSERIES();
                                            cmd = new SqlCommand("CUSTOMERRECORD", con);
                                            cmd.CommandType = CommandType.StoredProcedure;
                                            cmd.Parameters.AddWithValue("@Action", "CONSCUSTINSERT");
                                            cmd.Parameters.AddWithValue("@Cust_Code", txtConsCustCode.Text.Trim());
                                            cmd.Parameters.AddWithValue("@Cust_Source", "D - Direct");
                                            cmd.Parameters.AddWithValue("@Title", cmbConsTitle.Text.Trim());
                                            cmd.Parameters.AddWithValue("@Cust_Name", txtConsCustName.Text.Trim());
                                            cmd.Parameters.AddWithValue("@Cust_EmailId", txtConsEmailId.Text.Trim());
                                            cmd.Parameters.AddWithValue("@Cust_MobileNo", txtConsMobNo.Text.Trim());
                                            cmd.Parameters.AddWithValue("@Cust_TINNO", txtConsGstIn.Text.Trim());
                                            cmd.Parameters.AddWithValue("@Cust_DOBTYPE", "NO");
                                            cmd.Parameters.AddWithValue("@DefCust", "N");
                                            cmd.Parameters.AddWithValue("@DueDays", 0);
                                            cmd.Parameters.AddWithValue("@Cust_SMS", 1);
                                            cmd.Parameters.AddWithValue("@Cust_PMBNo", 1);
                                            cmd.Parameters.AddWithValue("@Cust_Status", "Active");
                                            cmd.Parameters.AddWithValue("@Location", defloc);
                                            cmd.Parameters.AddWithValue("@Session", session);
                                            cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                                            cmd.Parameters.AddWithValue("@DPOS", cmbPOS.Text.Trim());
                                            cmd.Parameters.AddWithValue("@Member_Type", "SILVER");
                                            cmd.Parameters.AddWithValue("@AD", "1");
                                            cmd.Parameters.AddWithValue("@Value", "0.00");
                                            cmd.Parameters.AddWithValue("@Point", "0.00");
                                            cmd.Parameters.AddWithValue("@Previous_Value", "0.00");
                                            con.Open();
                                            cmd.ExecuteNonQuery();
                                            con.Close();
                                        }
                                    }
                                    #endregion

                                    #region -- CAPTURE LOG --
                                    // The operation log is written after all database writes and
                                    // before any printing.
                                    CAPTUREOPERATIONALLOG("ADD");
                                    #endregion

                                    #region -- PRINT --
                                    // With bprint "Y", the QR code is generated and then either
                                    // the user is asked whether to print (when bp is "Y") or the
                                    // bill prints directly. Declining, and the bprint-off path,
                                    // both call getPrintClear and then GETSSMS. GETSSMS is called
                                    // here only on paths that do not call getPrint.
                                    if (bprint == "Y")
                                    {
                                        GENERATEQRCODE();
                                        if (bp == "Y")
                                        {
                                            if (MessageBox.Show("DO YOU WANT TO PRINT", "PRINT INFORMATION", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                                            {
                                                getPrint();
                                            }
                                            else
                                            {
                                                getPrintClear();
                                                GETSSMS();
                                            }
                                        }
                                        else
                                        {
                                            // On the direct-print path GENERATEQRCODE is called
                                            // once more, immediately before getPrint.
                                            GENERATEQRCODE();
                                            getPrint();
                                        }
                                    }
                                    else
                                    {
                                        // With bill printing off, the QR code is still generated
                                        // before getPrintClear and GETSSMS run.
                                        GENERATEQRCODE();
                                        getPrintClear();
                                        GETSSMS();
                                    }
                                    #endregion
                                }
                            }
                            catch (SqlException se)
                            {
                                // A SqlException resets the cursor, closes the shared connection
                                // if it is still open and shows the server's message. The form is
                                // not cleared, and any records written before the failure stay in
                                // the database.
                                Cursor.Current = Cursors.Default;
                                if (con.State != ConnectionState.Closed) con.Close();
                                MessageBox.Show(se.Message, "RunTime Error 6419", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            catch (Exception exp)
                            {
                                // Any other exception also closes the connection and shows its
                                // message. Unlike the SQL case, it then calls getClear and leaves
                                // the cursor setting alone.
                                if (con.State != ConnectionState.Closed) con.Close();
                                MessageBox.Show(exp.Message, "RunTime Error 6423", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                getClear();
                            }
                        }
                    }
                }
            }
            // A bill left on screen can be saved again; a cleared screen reopens item entry,
            // which keeps the save button off.
            btnSaveBill.Enabled = !txtCode.Enabled;
            // The default cursor is restored on every path that reaches the end. The early returns
            // above skip this.
            Cursor.Current = Cursors.Default;
        }
    }
}
