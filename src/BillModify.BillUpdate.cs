/*
 * Recomputes how an edited bill was settled, then rewrites the bill and everything that hangs off
 * it in one SQL Server transaction. BILLUPDATE first reads charges from the form and splits the
 * amount due across tender fields such as cashpayment, cheque, ccredit and custcredit. It then
 * opens the shared connection and runs, in order: modify-log writes, stock and bill-of-material
 * stored procedures, per-row bill lines, the bill print record, customer rows, the day book, the
 * bank ledger and the receivable record. It returns true only after the commit. Any exception
 * rolls everything back, shows a message and returns false.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace POS
{
    public partial class BillModify : Form
    {
        /// <summary>
        /// Returns false in three cases: the loyalty balance is too small, a SqlException occurs,
        /// or any other exception occurs. All the form fields set in the first half (billstatus,
        /// settmode, settamount and each tender string) stay assigned afterwards, even after a
        /// rollback. The later database commands read those fields, so the settlement block must
        /// finish before the connection is opened.
        /// </summary>
        private bool BILLUPDATE()
        {
            // Stays null until BeginTransaction succeeds. The catch blocks test it, so a failure
            // while parsing the form (before any database work) skips the rollback.
            SqlTransaction tran = null;
            try
            {
                // Update Bill Details
                getcnamt = string.IsNullOrEmpty(txtCNAMT.Text.Trim()) ? 0 : Convert.ToDouble(txtCNAMT.Text.Trim());
                // Runs after getcnamt is read and before this method opens the connection or
                // starts the transaction. An exception thrown here reaches the general catch while
                // tran is still null.
                MCCHECK();

                // Any state other than rbtnpercent checked, including both buttons unchecked,
                // gives "F". The value is later sent unchanged as @Point_Type.
                pointtype = (rbtnpercent.Checked == true) ? "P" : "F";

                // Runs after pointtype is assigned. Like MCCHECK, it runs outside the transaction,
                // so nothing it does is undone by the rollback in the catch blocks.
                POINTCALCULATE();

                // This is an ordinal string comparison, so only the exact text "1" triggers the
                // reference point calculation. "01" or " 1" do not.
                if (refpad == "1")
                {
                    REFPOINTCALCULATE();
                }

                // Other Charges...
                talldisc = string.IsNullOrEmpty(txtDiscPer.Text.Trim()) ? 0 : Convert.ToDouble(txtDiscPer.Text.Trim());
                tallamt = string.IsNullOrEmpty(txtDiscAmt.Text.Trim()) ? 0 : Convert.ToDouble(txtDiscAmt.Text.Trim());
                schrgamt = string.IsNullOrEmpty(txtInsurance.Text.Trim()) ? 0 : Convert.ToDouble(txtInsurance.Text.Trim());
                // schrgper is read from txtPF and is added into every due and settlement amount
                // below. schrgamt comes from txtInsurance and, like talldisc and tallamt, is only
                // recorded on the print record as @Insurance, not added to any total.
                schrgper = string.IsNullOrEmpty(txtPF.Text.Trim()) ? 0 : Convert.ToDouble(txtPF.Text.Trim());
                // sframt (from txtFreight) is added, together with schrgper, to the net amount in
                // every settlement formula. For example, net 1000, freight 50 and txtPF 20 give a
                // settlement amount of 1070.00.
                sframt = string.IsNullOrEmpty(txtFreight.Text.Trim()) ? 0 : Convert.ToDouble(txtFreight.Text.Trim());

                if (chkMSMode.Checked == true)
                {
                    settmode = "MS";
                    billstatus = "Paid";
                    setttype = "Bill";
                    // cashpayment and bchand1 both take the cash field's text as-is, without
                    // reformatting it to two decimals.
                    cashpayment = cash;
                    bchand1 = cashpayment;
                    // The bill amount here is the sum of every tender plus the credit-note amount
                    // getcnamt. For example, cash 500, upi 300, getcnamt 100 and all others 0 give
                    // "900.00". This differs from the single-mode branches, where settamount is
                    // the net amount plus freight and txtPF.
                    settamount = (Convert.ToDouble(cash) + Convert.ToDouble(cheque) + Convert.ToDouble(ccredit) + Convert.ToDouble(membercredit) + Convert.ToDouble(mpcredit) + Convert.ToDouble(staffcredit) + Convert.ToDouble(llcard) + Convert.ToDouble(tranamt) + Convert.ToDouble(pbcoupon) + Convert.ToDouble(custcredit) + Convert.ToDouble(acr) + Convert.ToDouble(paytm) +
                                   Convert.ToDouble(gpay) + Convert.ToDouble(phonepe) + Convert.ToDouble(upi) + Convert.ToDouble(amazonpay) + Convert.ToDouble(bharatpe) + getcnamt).ToString("0.00");
                }
                else
                {
                    // The comparison is against getsettmode, case-insensitively and on the full
                    // text including the letter prefix. "B - BANKER CHEQUE", "B - BANK TRANSFER"
                    // and "B - BharatPe" are therefore different modes. Text matching none of the
                    // branches, including an empty string, falls through to the Pending branch at
                    // the end.
                    if (getsettmode.Equals("C - CASH PAYMENT", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Every matched branch follows the same pattern. It marks the bill Paid,
                        // copies cmbSMode's text (not getsettmode) into settmode, puts the whole
                        // due into one tender field, and zeroes the other tender fields it lists.
                        billstatus = "Paid";
                        settmode = cmbSMode.Text.Trim();
                        // The due is the net amount plus freight plus txtPF, minus the credit
                        // note, minus the advance. For example, net 1000, freight 50, PF 20,
                        // credit note 100 and advance 200 give 1000 + 50 + 20 - 100 - 200 =
                        // "770.00". When the advance exceeds the rest, the result is negative,
                        // e.g. "-50.00".
                        cashpayment = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper - getcnamt - Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00");
                        // Only the cash branch sets bchand1 to the due. Every other single-mode
                        // branch sets it to "0.00", so bchand1 carries cash in hand only for cash
                        // bills.
                        bchand1 = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper - getcnamt - Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00");
                        ccredit = "0.00";
                        custcredit = "0.00";
                        cheque = "0.00";
                        tranamt = "0.00";
                        llcard = "0.00";
                        offer = "0.00";
                        membercredit = "0.00";
                        mpcredit = "0.00";
                        staffcredit = "0.00";
                        pbcoupon = "0.00";
                        acr = "0.00";
                        paytm = "0.00";
                        gpay = "0.00";
                        phonepe = "0.00";
                        upi = "0.00";
                        amazonpay = "0.00";
                        bharatpe = "0.00";
                        // settamount leaves out the credit note and the advance. With the figures
                        // above it is 1070.00, while the cash actually taken is 770.00. Both
                        // values are written later: settamount as @Sett_BillAmt and @Amount, and
                        // the tender as its own column.
                        settamount = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper).ToString("0.00");
                    }
                    else if (getsettmode.Equals("B - BANKER CHEQUE", StringComparison.InvariantCultureIgnoreCase))
                    {
                        billstatus = "Paid";
                        settmode = cmbSMode.Text.Trim();
                        // The banker-cheque branch puts the due into cheque. Any positive cheque
                        // value later also triggers a bank-ledger receipt.
                        cheque = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper - getcnamt - Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00");
                        settamount = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper).ToString("0.00");
                        bchand1 = "0.00";
                        cashpayment = "0.00";
                        custcredit = "0.00";
                        ccredit = "0.00";
                        tranamt = "0.00";
                        llcard = "0.00";
                        membercredit = "0.00";
                        mpcredit = "0.00";
                        staffcredit = "0.00";
                        pbcoupon = "0.00";
                        acr = "0.00";
                        paytm = "0.00";
                        offer = "0.00";
                        gpay = "0.00";
                        phonepe = "0.00";
                        upi = "0.00";
                        amazonpay = "0.00";
                        bharatpe = "0.00";
                    }
                    else if (getsettmode.Equals("R - CREDIT CARD", StringComparison.InvariantCultureIgnoreCase))
                    {
                        billstatus = "Paid";
                        settmode = cmbSMode.Text.Trim();
                        // The credit-card branch puts the due into ccredit. ccredit is one of the
                        // amounts summed into the bank-ledger receipt further down.
                        ccredit = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper - getcnamt - Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00");
                        settamount = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper).ToString("0.00");
                        bchand1 = "0.00";
                        cashpayment = "0.00";
                        custcredit = "0.00";
                        cheque = "0.00";
                        tranamt = "0.00";
                        llcard = "0.00";
                        membercredit = "0.00";
                        mpcredit = "0.00";
                        staffcredit = "0.00";
                        pbcoupon = "0.00";
                        acr = "0.00";
                        paytm = "0.00";
                        offer = "0.00";
                        gpay = "0.00";
                        phonepe = "0.00";
                        upi = "0.00";
                        amazonpay = "0.00";
                        bharatpe = "0.00";
                    }
                    else if (getsettmode.Equals("L - LOYALITY CARD", StringComparison.InvariantCultureIgnoreCase))
                    {
                        if ((Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper - getcnamt - Convert.ToDouble(txtAdvAmt.Text.Trim())) > (Convert.ToDouble(lblCardValue.Text.Trim()) + Convert.ToDouble(lblLoyaltyPayment.Text.Trim())))
                        {
                            MessageBox.Show("You can't pay using Loyality Card, because haven't enough balance");
                            cmbSMode.Focus();
                            // Returns before the connection is opened, so nothing is written. The
                            // finally block still calls con.Close(), which does nothing on a
                            // connection that is not open. Fields set earlier in the method, such
                            // as getcnamt and pointtype, stay assigned.
                            return false;
                        }
                        billstatus = "Paid";
                        settmode = cmbSMode.Text.Trim();
                        ccredit = "0.00";
                        settamount = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper).ToString("0.00");
                        bchand1 = "0.00";
                        cashpayment = "0.00";
                        custcredit = "0.00";
                        cheque = "0.00";
                        tranamt = "0.00";
                        // llcard holds the due that passed the balance check above. It is
                        // subtracted later when the customer's stored card value is recomputed.
                        llcard = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper - getcnamt - Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00");
                        membercredit = "0.00";
                        mpcredit = "0.00";
                        staffcredit = "0.00";
                        pbcoupon = "0.00";
                        acr = "0.00";
                        paytm = "0.00";
                        offer = "0.00";
                        gpay = "0.00";
                        phonepe = "0.00";
                        upi = "0.00";
                        amazonpay = "0.00";
                        bharatpe = "0.00";
                    }
                    else if (getsettmode.Equals("A - A/C RECEIVABLE", StringComparison.InvariantCultureIgnoreCase))
                    {
                        billstatus = "Paid";
                        settmode = cmbSMode.Text.Trim();
                        ccredit = "0.00";
                        settamount = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper).ToString("0.00");
                        bchand1 = "0.00";
                        cashpayment = "0.00";
                        custcredit = "0.00";
                        cheque = "0.00";
                        tranamt = "0.00";
                        llcard = "0.00";
                        membercredit = "0.00";
                        mpcredit = "0.00";
                        staffcredit = "0.00";
                        pbcoupon = "0.00";
                        // acr receives the due. It is written to the print, day book and
                        // receivable records, but it is not part of the @DR or @CR totals sent to
                        // the receivable procedure.
                        acr = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper - getcnamt - Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00");
                        offer = "0.00";
                        paytm = "0.00";
                        gpay = "0.00";
                        phonepe = "0.00";
                        upi = "0.00";
                        amazonpay = "0.00";
                        bharatpe = "0.00";
                    }
                    else if (getsettmode.Equals("U - PAID BY COUPONS", StringComparison.InvariantCultureIgnoreCase))
                    {
                        billstatus = "Paid";
                        settmode = cmbSMode.Text.Trim();
                        ccredit = "0.00";
                        settamount = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper).ToString("0.00");
                        bchand1 = "0.00";
                        cashpayment = "0.00";
                        custcredit = "0.00";
                        cheque = "0.00";
                        tranamt = "0.00";
                        llcard = "0.00";
                        membercredit = "0.00";
                        mpcredit = "0.00";
                        staffcredit = "0.00";
                        // pbcoupon receives the due. Like acr, it is recorded but not counted in
                        // the receivable @CR total or in the bank-ledger receipt.
                        pbcoupon = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper - getcnamt - Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00");
                        acr = "0.00";
                        offer = "0.00";
                        paytm = "0.00";
                        gpay = "0.00";
                        phonepe = "0.00";
                        upi = "0.00";
                        amazonpay = "0.00";
                        bharatpe = "0.00";
                    }
                    else if (getsettmode.Equals("B - BANK TRANSFER", StringComparison.InvariantCultureIgnoreCase))
                    {
                        billstatus = "Paid";
                        settmode = cmbSMode.Text.Trim();
                        ccredit = "0.00";
                        settamount = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper).ToString("0.00");
                        bchand1 = "0.00";
                        cashpayment = "0.00";
                        custcredit = "0.00";
                        cheque = "0.00";
                        // tranamt receives the due. A positive value here triggers the bank-ledger
                        // receipt, whose sum includes tranamt.
                        tranamt = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper - getcnamt - Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00");
                        llcard = "0.00";
                        membercredit = "0.00";
                        mpcredit = "0.00";
                        staffcredit = "0.00";
                        pbcoupon = "0.00";
                        acr = "0.00";
                        paytm = "0.00";
                        offer = "0.00";
                        gpay = "0.00";
                        phonepe = "0.00";
                        upi = "0.00";
                        amazonpay = "0.00";
                        bharatpe = "0.00";
                    }
                    else if (getsettmode.Equals("P - PAYTM", StringComparison.InvariantCultureIgnoreCase))
                    {
                        billstatus = "Paid";
                        settmode = cmbSMode.Text.Trim();
                        ccredit = "0.00";
                        settamount = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper).ToString("0.00");
                        bchand1 = "0.00";
                        cashpayment = "0.00";
                        custcredit = "0.00";
                        cheque = "0.00";
                        tranamt = "0.00";
                        llcard = "0.00";
                        membercredit = "0.00";
                        mpcredit = "0.00";
                        staffcredit = "0.00";
                        pbcoupon = "0.00";
                        acr = "0.00";
                        offer = "0.00";
                        // Only paytm carries the due in this branch. paytm is counted in the
                        // receivable @CR total but is not one of the amounts summed into the
                        // bank-ledger receipt.
                        paytm = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper - getcnamt - Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00");
                        gpay = "0.00";
                        phonepe = "0.00";
                        upi = "0.00";
                        amazonpay = "0.00";
                        bharatpe = "0.00";
                    }
                    else if (getsettmode.Equals("G - GPAY", StringComparison.InvariantCultureIgnoreCase))
                    {
                        billstatus = "Paid";
                        settmode = cmbSMode.Text.Trim();
                        ccredit = "0.00";
                        settamount = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper).ToString("0.00");
                        bchand1 = "0.00";
                        cashpayment = "0.00";
                        custcredit = "0.00";
                        cheque = "0.00";
                        tranamt = "0.00";
                        llcard = "0.00";
                        membercredit = "0.00";
                        mpcredit = "0.00";
                        staffcredit = "0.00";
                        pbcoupon = "0.00";
                        paytm = "0.00";
                        acr = "0.00";
                        // gpay carries the due. It appears both in the bank-ledger receipt
                        // condition and in its sum.
                        gpay = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper - getcnamt - Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00");
                        phonepe = "0.00";
                        upi = "0.00";
                        amazonpay = "0.00";
                        bharatpe = "0.00";
                    }
                    else if (getsettmode.Equals("P - PhonePe", StringComparison.InvariantCultureIgnoreCase))
                    {
                        billstatus = "Paid";
                        settmode = cmbSMode.Text.Trim();
                        ccredit = "0.00";
                        settamount = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper).ToString("0.00");
                        bchand1 = "0.00";
                        cashpayment = "0.00";
                        custcredit = "0.00";
                        cheque = "0.00";
                        tranamt = "0.00";
                        llcard = "0.00";
                        membercredit = "0.00";
                        mpcredit = "0.00";
                        staffcredit = "0.00";
                        pbcoupon = "0.00";
                        paytm = "0.00";
                        acr = "0.00";
                        gpay = "0.00";
                        // phonepe carries the due. The bank-ledger test further down compares the
                        // mode text to "P - PHONEPE" case-sensitively, but the positive-amount
                        // test on phonepe still triggers the receipt.
                        phonepe = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper - getcnamt - Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00");
                        upi = "0.00";
                        amazonpay = "0.00";
                        bharatpe = "0.00";
                    }
                    else if (getsettmode.Equals("U - UPI", StringComparison.InvariantCultureIgnoreCase))
                    {
                        billstatus = "Paid";
                        settmode = cmbSMode.Text.Trim();
                        ccredit = "0.00";
                        settamount = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper).ToString("0.00");
                        bchand1 = "0.00";
                        cashpayment = "0.00";
                        custcredit = "0.00";
                        cheque = "0.00";
                        tranamt = "0.00";
                        llcard = "0.00";
                        membercredit = "0.00";
                        mpcredit = "0.00";
                        staffcredit = "0.00";
                        pbcoupon = "0.00";
                        paytm = "0.00";
                        acr = "0.00";
                        gpay = "0.00";
                        phonepe = "0.00";
                        // upi carries the due. It is one of the tenders counted in both the bank
                        // receipt and the receivable @CR total.
                        upi = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper - getcnamt - Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00");
                        amazonpay = "0.00";
                        bharatpe = "0.00";
                    }
                    else if (getsettmode.Equals("A - AmazonPay", StringComparison.InvariantCultureIgnoreCase))
                    {
                        billstatus = "Paid";
                        settmode = cmbSMode.Text.Trim();
                        ccredit = "0.00";
                        settamount = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper).ToString("0.00");
                        bchand1 = "0.00";
                        cashpayment = "0.00";
                        custcredit = "0.00";
                        cheque = "0.00";
                        tranamt = "0.00";
                        llcard = "0.00";
                        membercredit = "0.00";
                        mpcredit = "0.00";
                        staffcredit = "0.00";
                        pbcoupon = "0.00";
                        paytm = "0.00";
                        acr = "0.00";
                        gpay = "0.00";
                        phonepe = "0.00";
                        upi = "0.00";
                        // amazonpay carries the due. Its mode text is not among the bank-ledger
                        // mode checks, so the receipt is triggered only when this amount is
                        // greater than zero.
                        amazonpay = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper - getcnamt - Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00");
                        bharatpe = "0.00";
                    }
                    else if (getsettmode.Equals("B - BharatPe", StringComparison.InvariantCultureIgnoreCase))
                    {
                        billstatus = "Paid";
                        settmode = cmbSMode.Text.Trim();
                        ccredit = "0.00";
                        settamount = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper).ToString("0.00");
                        bchand1 = "0.00";
                        cashpayment = "0.00";
                        custcredit = "0.00";
                        cheque = "0.00";
                        tranamt = "0.00";
                        llcard = "0.00";
                        membercredit = "0.00";
                        mpcredit = "0.00";
                        staffcredit = "0.00";
                        pbcoupon = "0.00";
                        paytm = "0.00";
                        acr = "0.00";
                        gpay = "0.00";
                        phonepe = "0.00";
                        upi = "0.00";
                        amazonpay = "0.00";
                        // bharatpe carries the due. Like amazonpay, it reaches the bank ledger
                        // only through the positive-amount test.
                        bharatpe = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper - getcnamt - Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00");
                    }
                    else
                    {
                        // This branch is reached by any mode text not matched above, including "G
                        // - CUSTOMER CREDIT" and an empty getsettmode. The bill is left Pending
                        // and the whole due is booked as custcredit.
                        billstatus = "Pending";
                        settmode = cmbSMode.Text.Trim();
                        custcredit = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper - getcnamt - Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00");
                        settamount = (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper).ToString("0.00");
                        bchand1 = "0.00";
                        cashpayment = "0.00";
                        ccredit = "0.00";
                        cheque = "0.00";
                        tranamt = "0.00";
                        llcard = "0.00";
                        membercredit = "0.00";
                        mpcredit = "0.00";
                        staffcredit = "0.00";
                        pbcoupon = "0.00";
                        acr = "0.00";
                        offer = "0.00";
                        paytm = "0.00";
                        gpay = "0.00";
                        phonepe = "0.00";
                        upi = "0.00";
                        amazonpay = "0.00";
                        bharatpe = "0.00";
                    }
                }

                #region Sett Mode
                // arsettmode is passed only to the receivable update actions. Only a settmode of
                // exactly "Credit" or "ACR" is kept; every other value, including "MS" and every
                // combo text, becomes "CashHand".
                if (settmode == "Credit" || settmode == "ACR")
                {
                    arsettmode = settmode;
                }
                else
                {
                    arsettmode = "CashHand";
                }
                #endregion

                // Every command in this method sets cmd.Transaction = tran. SqlClient refuses to
                // run a command on a connection that has a pending local transaction unless the
                // command is enlisted in it.
                con.Open();
                tran = con.BeginTransaction();
                // This is a plain string comparison against "True". Any other value, including
                // "true", skips clearing the earlier modify-log rows.
                if (bmret == "True")
                {
                    // Clears this bill's rows for the same POS code, location, session and firm
                    // from both modify-log tables. This stops the inserts below from adding a
                    // second copy, and it is undone by the rollback if a later step fails.
                    string BMDelete = "delete from APOS_BillModify where Bill_No=@Bill_No and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
                    cmd = new SqlCommand(BMDelete, con);
                    cmd.Parameters.AddWithValue("@Bill_No", cmbBillNo.Text.Trim());
                    cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                    cmd.Parameters.AddWithValue("@Location", defloc);
                    cmd.Parameters.AddWithValue("@Session", session);
                    cmd.Parameters.AddWithValue("@Firm", firm);
                    cmd.Transaction = tran;
                    cmd.ExecuteNonQuery();

                    string BMPDelete = "delete from APOS_BillModifyPrint where Bill_No=@Bill_No and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
                    cmd = new SqlCommand(BMPDelete, con);
                    cmd.Parameters.AddWithValue("@Bill_No", cmbBillNo.Text.Trim());
                    cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                    cmd.Parameters.AddWithValue("@Location", defloc);
                    cmd.Parameters.AddWithValue("@Session", session);
                    cmd.Parameters.AddWithValue("@Firm", firm);
                    cmd.Transaction = tran;
                    cmd.ExecuteNonQuery();
                }

                // The two SP_MANAGEBBMQOH calls run with action "1" and then action "2", keyed on
                // txtBillNo. They come before the bill rows are deleted and rewritten, so they
                // operate on the bill as it stood before this edit.
                cmd = new SqlCommand("SP_MANAGEBBMQOH", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Action", "1");
                cmd.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                cmd.Parameters.AddWithValue("@SameMRP", samemrp);
                cmd.Parameters.AddWithValue("@MachName", mname);
                cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                cmd.Parameters.AddWithValue("@Location", defloc);
                cmd.Parameters.AddWithValue("@Session", session);
                cmd.Parameters.AddWithValue("@Firm", firm);
                cmd.Transaction = tran;
                cmd.ExecuteNonQuery();

                cmd = new SqlCommand("SP_MANAGEBBMQOH", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Action", "2");
                cmd.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                cmd.Parameters.AddWithValue("@SameMRP", samemrp);
                cmd.Parameters.AddWithValue("@MachName", mname);
                cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                cmd.Parameters.AddWithValue("@Location", defloc);
                cmd.Parameters.AddWithValue("@Session", session);
                cmd.Parameters.AddWithValue("@Firm", firm);
                cmd.Transaction = tran;
                cmd.ExecuteNonQuery();

                // Runs once per bill with ItemType "Billed", before the per-row SP_MANAGEBOM calls
                // in the loop below.
                cmd = new SqlCommand("SP_MANAGEBBMBOM", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Action", "1");
                cmd.Parameters.AddWithValue("@ItemType", "Billed");
                cmd.Parameters.AddWithValue("@SameMRP", samemrp);
                cmd.Parameters.AddWithValue("@MachName", mname);
                cmd.Parameters.AddWithValue("@BillNo", txtBillNo.Text.Trim());
                cmd.Parameters.AddWithValue("@POSCode", getposcode);
                cmd.Parameters.AddWithValue("@Location", defloc);
                cmd.Parameters.AddWithValue("@Firm", firm);
                cmd.Parameters.AddWithValue("@Session", session);
                cmd.Transaction = tran;
                cmd.ExecuteNonQuery();

                // Receives the open transaction so that its work commits or rolls back with
                // everything else. It must stay before the two BILLMODIFYRECORD calls, which pass
                // bmvoucher.
                GETBILLMODIFYCURRSERIES(tran);

                // The same bmvoucher goes to both inserts, as @BMVoucher here and as @BPMVoucher
                // in the next call, so the two modify-log records share one voucher value.
                cmd = new SqlCommand("BILLMODIFYRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Action", "BILLMODIFYINSERT");
                cmd.Parameters.AddWithValue("@BMVoucher", bmvoucher);
                cmd.Parameters.AddWithValue("@Bill_No", cmbBillNo.Text.Trim());
                cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                cmd.Parameters.AddWithValue("@Date", getdate);
                cmd.Parameters.AddWithValue("@Location", defloc);
                cmd.Parameters.AddWithValue("@Session", session);
                cmd.Parameters.AddWithValue("@Firm", firm);
                cmd.Transaction = tran;
                cmd.ExecuteNonQuery();

                cmd = new SqlCommand("BILLMODIFYRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Action", "BILLPMODIFYINSERT");
                cmd.Parameters.AddWithValue("@BPMVoucher", bmvoucher);
                cmd.Parameters.AddWithValue("@Bill_No", cmbBillNo.Text.Trim());
                cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                cmd.Parameters.AddWithValue("@Date", getdate);
                cmd.Parameters.AddWithValue("@Location", defloc);
                cmd.Parameters.AddWithValue("@Session", session);
                cmd.Parameters.AddWithValue("@Firm", firm);
                cmd.Transaction = tran;
                cmd.ExecuteNonQuery();

                // Clears the stored bill lines keyed on cmbBillNo before the loop rewrites them
                // keyed on txtBillNo. Both boxes must name the same bill for the delete and the
                // rewrite to meet.
                cmd = new SqlCommand("BILLRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Action", "TBILLDELETE");
                cmd.Parameters.AddWithValue("@Bill_No", cmbBillNo.Text.Trim());
                cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                cmd.Parameters.AddWithValue("@Location", defloc);
                cmd.Parameters.AddWithValue("@Session", session);
                cmd.Parameters.AddWithValue("@Firm", firm);
                cmd.Transaction = tran;
                cmd.ExecuteNonQuery();

                // Runs once, keyed on txtBillNo, before the loop issues any SP_MANAGEBOM call.
                cmd = new SqlCommand("SP_DELETECONSUMEBOM", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Action", "DELETEBOMITEM");
                cmd.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                cmd.Parameters.AddWithValue("@Location", defloc);
                cmd.Parameters.AddWithValue("@Session", session);
                cmd.Parameters.AddWithValue("@Firm", firm);
                cmd.Transaction = tran;
                cmd.ExecuteNonQuery();

                // Each grid row sends four commands in order: BILLRECORD "BILLUPDATE", then
                // SP_MANAGEBMQOH with action "1" and then "2", then SP_MANAGEBOM. Rows.Count
                // includes any placeholder new row the grid shows, and a null Value in a cell read
                // with .Value.ToString() throws, rolling back the whole update.
                for (int i = 0; i < dgvBILL.Rows.Count; i++)
                {
                    cmd = new SqlCommand("BILLRECORD", con);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Action", "BILLUPDATE");
                    // S_No, Tax_Percentage, Taxable_Amt, NonTax_Amt, Net_Amount, Serial_No,
                    // Tax_Code and ITYPE are read through Value. The other cells are read through
                    // FormattedValue, so they arrive as the text the grid displays, formatting
                    // included.
                    cmd.Parameters.AddWithValue("@S_No", dgvBILL.Rows[i].Cells["S_No"].Value.ToString());
                    cmd.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                    cmd.Parameters.AddWithValue("@Item_Code", dgvBILL.Rows[i].Cells["Item_Code"].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@Item_Description", dgvBILL.Rows[i].Cells["Item_Description"].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@Quantity", dgvBILL.Rows[i].Cells["Item_Qty"].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@SubTotal", dgvBILL.Rows[i].Cells["Sub_Total"].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@Discount_Percentage", dgvBILL.Rows[i].Cells["Discount_Percentage"].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@Rate", dgvBILL.Rows[i].Cells["Sub_Rate"].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@VAT_Percentage", dgvBILL.Rows[i].Cells["Tax_Percentage"].Value.ToString());
                    cmd.Parameters.AddWithValue("@Discount", dgvBILL.Rows[i].Cells["Discount_Value"].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@VAT", dgvBILL.Rows[i].Cells["Tax_Value"].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@Taxable_Amt", dgvBILL.Rows[i].Cells["Taxable_Amt"].Value.ToString());
                    cmd.Parameters.AddWithValue("@NonTax_Amt", dgvBILL.Rows[i].Cells["NonTax_Amt"].Value.ToString());
                    cmd.Parameters.AddWithValue("@NetAmount", dgvBILL.Rows[i].Cells["Net_Amount"].Value.ToString());
                    cmd.Parameters.AddWithValue("@SerialNo", dgvBILL.Rows[i].Cells["Serial_No"].Value.ToString());
                    cmd.Parameters.AddWithValue("@Tax_Code", dgvBILL.Rows[i].Cells["Tax_Code"].Value.ToString());
                    cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                    cmd.Parameters.AddWithValue("@DPOS", dpos);
                    // The bill date is parsed from the date control's text under the current
                    // culture. Each line row and the BOM call get the same value.
                    cmd.Parameters.AddWithValue("@Date", Convert.ToDateTime(dateBill.Text));
                    cmd.Parameters.AddWithValue("@Bill_Status", billstatus);
                    cmd.Parameters.AddWithValue("@Reason", cmbReason.Text.Trim());
                    cmd.Parameters.AddWithValue("@Type", dgvBILL.Rows[i].Cells["Item_Type"].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@Cust_Code", txtCCode.Text.Trim());
                    // When the consignee box is unchecked, the bill customer code is also sent as
                    // the consignee code, so @ConsCustCode is never left empty because of an empty
                    // consignee field.
                    cmd.Parameters.AddWithValue("@ConsCustCode", chkActConsignee.Checked == false ? txtCCode.Text.Trim() : txtConsCustCode.Text.Trim());
                    cmd.Parameters.AddWithValue("@Item_Rate", dgvBILL.Rows[i].Cells["Item_Rate"].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@Sett_Type", "Bill");
                    cmd.Parameters.AddWithValue("@Location", defloc);
                    cmd.Parameters.AddWithValue("@Session", session);
                    cmd.Parameters.AddWithValue("@Firm", firm);
                    cmd.Parameters.AddWithValue("@VT", dgvBILL.Rows[i].Cells["SGST_Per"].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@VT_Value", dgvBILL.Rows[i].Cells["SGST_Value"].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@ST", dgvBILL.Rows[i].Cells["CGST_Per"].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@ST_Value", dgvBILL.Rows[i].Cells["CGST_Value"].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@MRP", dgvBILL.Rows[i].Cells["Item_MRP"].FormattedValue.ToString());
                    cmd.Parameters.AddWithValue("@ITYPE", dgvBILL.Rows[i].Cells["ITYPE"].Value.ToString());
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
                    // U_C is parsed with Convert.ToDecimal under the current culture. Empty or
                    // non-numeric text throws a FormatException, which ends in the general catch
                    // and rolls the transaction back.
                    cmd.Parameters.AddWithValue("@UC", Convert.ToDecimal(dgvBILL.Rows[i].Cells["U_C"].FormattedValue.ToString()));
                    cmd.Parameters.AddWithValue("@UnitType", dgvBILL.Rows[i].Cells["UNIT_TYPE"].FormattedValue.ToString());
                    cmd.Transaction = tran;
                    cmd.ExecuteNonQuery();

                    cmd = new SqlCommand("SP_MANAGEBMQOH", con);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Action", "1");
                    cmd.Parameters.AddWithValue("@Item_Code", dgvBILL.Rows[i].Cells["Item_Code"].FormattedValue.ToString());
                    // The same quantity text is passed as @imfqoh, @imqoh and @imfreeqty, so the
                    // procedure receives one number under three names.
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
                    cmd.Transaction = tran;
                    cmd.ExecuteNonQuery();

                    // Same parameters as the action "1" call just above. The two calls always run
                    // as a pair for each row, with action "1" first.
                    cmd = new SqlCommand("SP_MANAGEBMQOH", con);
                    cmd.CommandType = CommandType.StoredProcedure;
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
                    cmd.Transaction = tran;
                    cmd.ExecuteNonQuery();

                    // Unlike the stock calls, this one also carries activesalesbom, the bill
                    // number, the bill date and the machine name. It is issued after both stock
                    // calls for the same row.
                    cmd = new SqlCommand("SP_MANAGEBOM", con);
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
                    cmd.Parameters.AddWithValue("@Date", Convert.ToDateTime(dateBill.Text));
                    cmd.Parameters.AddWithValue("@POSCode", getposcode);
                    cmd.Parameters.AddWithValue("@Location", defloc);
                    cmd.Parameters.AddWithValue("@Firm", firm);
                    cmd.Parameters.AddWithValue("@Session", session);
                    cmd.Transaction = tran;
                    cmd.ExecuteNonQuery();
                }

                // Rewrites the bill header from the totals boxes and the settlement fields
                // computed at the start. Every tender field is written here, including those the
                // branch set to "0.00".
                cmd = new SqlCommand("BILLPRINTRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Action", "BILLPRINTUPDATE");
                cmd.Parameters.AddWithValue("@SubTotal", txtSTotal.Text.Trim());
                // This is the same net + freight + txtPF figure as settamount in the single-mode
                // branches. In multi-tender mode it can differ from @Sett_BillAmt, which there is
                // the sum of tenders plus getcnamt.
                cmd.Parameters.AddWithValue("@Amount", (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper).ToString("0.00"));
                cmd.Parameters.AddWithValue("@Discount", txtDiscount.Text.Trim());
                cmd.Parameters.AddWithValue("@VAT", txtVAT.Text.Trim());
                cmd.Parameters.AddWithValue("@Taxable_Amt", txtTaxAmt.Text.Trim());
                cmd.Parameters.AddWithValue("@VT_Value", txtSGST.Text.Trim());
                cmd.Parameters.AddWithValue("@ST_Value", txtCGST.Text.Trim());
                cmd.Parameters.AddWithValue("@IGST", txtIGST.Text.Trim());
                // getroundvalue is formatted to two decimals, e.g. 0.4 becomes "0.40".
                cmd.Parameters.AddWithValue("@Round_Value", getroundvalue.ToString("0.00"));
                cmd.Parameters.AddWithValue("@NonTax_Amt", nonTaxAmt);
                cmd.Parameters.AddWithValue("@BillModify_Date", Convert.ToDateTime(getdate));
                // Records the local clock in 24-hour form, e.g. "14:05". The date part comes
                // separately from getdate.
                cmd.Parameters.AddWithValue("@BillModify_Time", DateTime.Now.ToString("HH:mm"));
                cmd.Parameters.AddWithValue("@BillModify_Person", sname);
                cmd.Parameters.AddWithValue("@Cust_Code", txtCCode.Text.Trim());
                cmd.Parameters.AddWithValue("@ConsCustCode", chkActConsignee.Checked == false ? txtCCode.Text.Trim() : txtConsCustCode.Text.Trim());
                cmd.Parameters.AddWithValue("@ConsActive", chkActConsignee.Checked);
                cmd.Parameters.AddWithValue("@RefCust_Code", refpccode);
                // "P" when rbtnP is checked, otherwise "A".
                cmd.Parameters.AddWithValue("@OADType", rbtnP.Checked == true ? "P" : "A");
                // The N format uses dird decimal places and the current culture's group separator.
                // For example, 1234.5 with dird 2 becomes "1,234.50" in a culture that groups with
                // commas, while @Special_DiscAmt uses plain "0.00".
                cmd.Parameters.AddWithValue("@Special_Discount", talldisc.ToString("N" + dird));
                cmd.Parameters.AddWithValue("@Special_DiscAmt", tallamt.ToString("0.00"));
                cmd.Parameters.AddWithValue("@Freight", sframt.ToString("0.00"));
                cmd.Parameters.AddWithValue("@Insurance", schrgamt.ToString("0.00"));
                cmd.Parameters.AddWithValue("@PF", schrgper.ToString("0.00"));
                cmd.Parameters.AddWithValue("@Sett_Mode", settmode);
                cmd.Parameters.AddWithValue("@Sett_Type", "Bill");
                cmd.Parameters.AddWithValue("@Sett_BillAmt", settamount);
                cmd.Parameters.AddWithValue("@Cash", cashpayment);
                cmd.Parameters.AddWithValue("@Credit_Card", ccredit);
                cmd.Parameters.AddWithValue("@Cust_Credit", custcredit);
                cmd.Parameters.AddWithValue("@Cheque", cheque);
                cmd.Parameters.AddWithValue("@Cheque_No", chequeno);
                cmd.Parameters.AddWithValue("@CBank_Name", chqbankname);
                cmd.Parameters.AddWithValue("@Transfer_Amt", tranamt);
                cmd.Parameters.AddWithValue("@Transaction_No", transactionno);
                cmd.Parameters.AddWithValue("@TBank_Name", banknm);
                cmd.Parameters.AddWithValue("@Loyality_Card", llcard);
                cmd.Parameters.AddWithValue("@ACR", acr);
                cmd.Parameters.AddWithValue("@Paid_Coupon", pbcoupon);
                cmd.Parameters.AddWithValue("@PAYTM", paytm);
                cmd.Parameters.AddWithValue("@GPAY", gpay);
                cmd.Parameters.AddWithValue("@PHONEPE", phonepe);
                cmd.Parameters.AddWithValue("@UPI", upi);
                cmd.Parameters.AddWithValue("@AmazonPay", amazonpay);
                cmd.Parameters.AddWithValue("@BharatPe", bharatpe);
                cmd.Parameters.AddWithValue("@Cess", txtCess.Text.Trim());
                cmd.Parameters.AddWithValue("@PaymentDue", paymentdue);
                // An empty value sends SQL NULL, because Convert.ToDateTime cannot parse an empty
                // string. The same pattern is used for the membership dates, the buyer order date,
                // and the receivable payment due dates further down.
                if (string.IsNullOrEmpty(paymentduedate))
                {
                    cmd.Parameters.AddWithValue("@PaymentDueDate", DBNull.Value);
                }
                else
                {
                    cmd.Parameters.AddWithValue("@PaymentDueDate", Convert.ToDateTime(paymentduedate));
                }
                // date must hold parseable date text. It is also the base for @BillDueDate in the
                // receivable insert, while the bill lines use dateBill.
                cmd.Parameters.AddWithValue("@Sett_Date", Convert.ToDateTime(date));
                cmd.Parameters.AddWithValue("@Bill_Status", billstatus);
                cmd.Parameters.AddWithValue("@RCM", chkRCM.Checked);
                cmd.Parameters.AddWithValue("@Card_No", txtCard.Text.Trim());
                cmd.Parameters.AddWithValue("@Point_Discount", pdiscount);
                cmd.Parameters.AddWithValue("@PointAmt_Discount", calpointamt);
                cmd.Parameters.AddWithValue("@Point", calpoint);
                cmd.Parameters.AddWithValue("@RefOldPoint", refcurrpoint);
                cmd.Parameters.AddWithValue("@RefPoint", refcalpoint);
                cmd.Parameters.AddWithValue("@Point_Type", pointtype);
                // A blank point box is sent as "0". Otherwise the trimmed text is sent unparsed.
                cmd.Parameters.AddWithValue("@Point_Given", string.IsNullOrEmpty(txtPoint.Text.Trim()) ? "0" : txtPoint.Text.Trim());
                cmd.Parameters.AddWithValue("@CalPointAct", chkCalPoint.Checked);
                cmd.Parameters.AddWithValue("@RefPointAct", chkRefPoint.Checked);
                cmd.Parameters.AddWithValue("@DPOS", dpos);
                cmd.Parameters.AddWithValue("@MPOS", cmbPOS.Text.Trim());
                cmd.Parameters.AddWithValue("@CNBNo", txtCNNO.Text.Trim());
                cmd.Parameters.AddWithValue("@CNAmt", txtCNAMT.Text.Trim());
                cmd.Parameters.AddWithValue("@CouCode", txtCOUCODE.Text.Trim());
                cmd.Parameters.AddWithValue("@CouAmt", txtCOUAMT.Text.Trim());
                cmd.Parameters.AddWithValue("@Sale_Person", txtSalePerson.Text.Trim());
                cmd.Parameters.AddWithValue("@BInvoiceType", cmbInvType.Text.Trim());
                cmd.Parameters.AddWithValue("@Remark", txtRemark.Text.Trim());
                cmd.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                cmd.Parameters.AddWithValue("@Location", defloc);
                cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                cmd.Parameters.AddWithValue("@Session", session);
                cmd.Parameters.AddWithValue("@Firm", firm);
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
                // The balance box text is sent unparsed. A non-numeric value is passed through
                // unchecked here.
                cmd.Parameters.AddWithValue("@Balance_Amt", txtBalAmount.Text.Trim());
                cmd.Parameters.AddWithValue("@PrintQRBill", printqrbill);
                cmd.Parameters.AddWithValue("@BuyerOrderNo", buyerorderno);
                if (string.IsNullOrEmpty(buyerorderdate))
                {
                    cmd.Parameters.AddWithValue("@BuyerOrderDate", DBNull.Value);
                }
                else
                {
                    cmd.Parameters.AddWithValue("@BuyerOrderDate", Convert.ToDateTime(buyerorderdate));
                }
                cmd.Transaction = tran;
                cmd.ExecuteNonQuery();

                // Computes the card value to store: card value plus loyalty payment minus llcard.
                // For example, 800 total minus a loyalty tender of 770 stores 30. When the card
                // label is empty, only the loyalty payment counts. ToString() uses the current
                // culture with no fixed decimals.
                if (string.IsNullOrEmpty(lblCardValue.Text.Trim()))
                {
                    loyalityvalue = (Convert.ToDouble(lblLoyaltyPayment.Text) - Convert.ToDouble(llcard)).ToString();
                }
                else
                {
                    loyalityvalue = (Convert.ToDouble(lblCardValue.Text.Trim()) + Convert.ToDouble(lblLoyaltyPayment.Text) - Convert.ToDouble(llcard)).ToString();
                }

                // This is a parameterised text update of the bill customer. It overwrites name,
                // GSTIN, email, card value, totalpoint, DPOS and member type in one statement, and
                // it runs inside the same transaction.
                string custmodify = "update APOS_Customer set Cust_Name=@Cust_Name,Cust_TINNO=@Cust_TINNO,Cust_EmailId=@Cust_EmailId,Value=@Value,Point=@Point,DPOS=@DPOS,Member_Type=@Member_Type where Cust_Code=@Cust_Code";
                cmd = new SqlCommand(custmodify, con);
                cmd.Parameters.AddWithValue("@Cust_Name", txtCName.Text.Trim());
                cmd.Parameters.AddWithValue("@Cust_TINNO", txtGSTINNO.Text.Trim());
                cmd.Parameters.AddWithValue("@Cust_EmailId", txtEMAILID.Text.Trim());
                cmd.Parameters.AddWithValue("@Value", loyalityvalue);
                cmd.Parameters.AddWithValue("@Point", totalpoint);
                cmd.Parameters.AddWithValue("@Member_Type", smemtype);
                cmd.Parameters.AddWithValue("@DPOS", cmbPOS.Text.Trim());
                cmd.Parameters.AddWithValue("@Cust_Code", txtCCode.Text.Trim());
                cmd.Transaction = tran;
                cmd.ExecuteNonQuery();

                // Only a checked consignee box updates the consignee's own customer row. That
                // update changes name, GSTIN, email and DPOS, but not card value or points.
                if (chkActConsignee.Checked == true)
                {
                    string custconsmodify = "update APOS_Customer set Cust_Name=@Cust_Name,Cust_TINNO=@Cust_TINNO,Cust_EmailId=@Cust_EmailId,DPOS=@DPOS where Cust_Code=@Cust_Code";
                    cmd = new SqlCommand(custconsmodify, con);
                    cmd.Parameters.AddWithValue("@Cust_Name", txtConsCustName.Text.Trim());
                    cmd.Parameters.AddWithValue("@Cust_TINNO", txtConsGstIn.Text.Trim());
                    cmd.Parameters.AddWithValue("@Cust_EmailId", txtConsEmailId.Text.Trim());
                    cmd.Parameters.AddWithValue("@DPOS", cmbPOS.Text.Trim());
                    cmd.Parameters.AddWithValue("@Cust_Code", txtConsCustCode.Text.Trim());
                    cmd.Transaction = tran;
                    cmd.ExecuteNonQuery();
                }

                // Consignee fields fall back to the bill customer's code, name, email and GSTIN
                // when the box is unchecked, with an empty title. cmbReason's text goes in as
                // @Comments.
                string customerdeltadd = "CUSTBILLRECORD";
                cmd = new SqlCommand(customerdeltadd, con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Action", "CUSTBILLUPDATE");
                cmd.Parameters.AddWithValue("@Cust_Code", txtCCode.Text.Trim());
                cmd.Parameters.AddWithValue("@Cust_Name", txtCName.Text.Trim());
                cmd.Parameters.AddWithValue("@ConsCustCode", chkActConsignee.Checked == false ? txtCCode.Text.Trim() : txtConsCustCode.Text.Trim());
                cmd.Parameters.AddWithValue("@ConsCustTitle", chkActConsignee.Checked == false ? "" : cmbConsTitle.Text.Trim());
                cmd.Parameters.AddWithValue("@ConsCustName", chkActConsignee.Checked == false ? txtCName.Text.Trim() : txtConsCustName.Text.Trim());
                cmd.Parameters.AddWithValue("@ConsEmailId", chkActConsignee.Checked == false ? txtEMAILID.Text.Trim() : txtConsEmailId.Text.Trim());
                cmd.Parameters.AddWithValue("@ConsGSTIN", chkActConsignee.Checked == false ? txtGSTINNO.Text.Trim() : txtConsGstIn.Text.Trim());
                cmd.Parameters.AddWithValue("@Comments", cmbReason.Text.Trim());
                cmd.Parameters.AddWithValue("@DPOS", dpos);
                cmd.Parameters.AddWithValue("@Bill_No", cmbBillNo.Text.Trim());
                cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                cmd.Parameters.AddWithValue("@Location", defloc);
                cmd.Parameters.AddWithValue("@Session", session);
                cmd.Parameters.AddWithValue("@Firm", firm);
                cmd.Transaction = tran;
                cmd.ExecuteNonQuery();

                // Writes the settlement split to the day book. Wallet and Pay_Amount are fixed at
                // "0.00", @Amount is settamount, and the bill number from cmbBillNo serves as
                // narration.
                cmd = new SqlCommand("DAYBOOKRECORD", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Action", "BILLDAYBOOKUPDATE");
                cmd.Parameters.AddWithValue("@Settlement_Mode", settmode);
                cmd.Parameters.AddWithValue("@Cash", cashpayment);
                cmd.Parameters.AddWithValue("@CBCard", ccredit);
                cmd.Parameters.AddWithValue("@Cheque", cheque);
                cmd.Parameters.AddWithValue("@Credit", custcredit);
                cmd.Parameters.AddWithValue("@Transfer_Amt", tranamt);
                cmd.Parameters.AddWithValue("@ACR", acr);
                cmd.Parameters.AddWithValue("@Loyalty_card", llcard);
                cmd.Parameters.AddWithValue("@Wallet", "0.00");
                cmd.Parameters.AddWithValue("@Paid_Coupon", pbcoupon);
                cmd.Parameters.AddWithValue("@PAYTM", paytm);
                cmd.Parameters.AddWithValue("@GPAY", gpay);
                cmd.Parameters.AddWithValue("@PHONEPE", phonepe);
                cmd.Parameters.AddWithValue("@UPI", upi);
                cmd.Parameters.AddWithValue("@AmazonPay", amazonpay);
                cmd.Parameters.AddWithValue("@BharatPe", bharatpe);
                cmd.Parameters.AddWithValue("@NonTaxAmt", nonTaxAmt);
                cmd.Parameters.AddWithValue("@TaxableAmt", txtTaxAmt.Text.Trim());
                cmd.Parameters.AddWithValue("@Tax", txtVAT.Text.Trim());
                cmd.Parameters.AddWithValue("@VT_Value", txtSGST.Text.Trim());
                cmd.Parameters.AddWithValue("@ST_Value", txtCGST.Text.Trim());
                cmd.Parameters.AddWithValue("@IGST", txtIGST.Text.Trim());
                cmd.Parameters.AddWithValue("@Cess", txtCess.Text.Trim());
                cmd.Parameters.AddWithValue("@Amount", settamount);
                cmd.Parameters.AddWithValue("@Pay_Amount", "0.00");
                cmd.Parameters.AddWithValue("@Status", billstatus);
                cmd.Parameters.AddWithValue("@DPOS", dpos);
                cmd.Parameters.AddWithValue("@CNNo", txtCNNO.Text.Trim());
                cmd.Parameters.AddWithValue("@CNAmt", txtCNAMT.Text.Trim());
                cmd.Parameters.AddWithValue("@Narration", cmbBillNo.Text.Trim());
                cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                cmd.Parameters.AddWithValue("@Location", defloc);
                cmd.Parameters.AddWithValue("@Session", session);
                cmd.Parameters.AddWithValue("@Firm", firm);
                cmd.Transaction = tran;
                cmd.ExecuteNonQuery();

                // BANK LEDGER ENTRY

                cmd = new SqlCommand("BANKBALANCERECORD", con);
                // Any bank-ledger entry for this bill number, POS code, session and firm is
                // deleted first, whatever the new mode is. Each run of this method therefore
                // inserts at most one receipt for the bill.
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Action", "BILLBANKBALANCEDELETE");
                cmd.Parameters.AddWithValue("@RPNO", txtBillNo.Text.Trim());
                cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                cmd.Parameters.AddWithValue("@Session", session);
                cmd.Parameters.AddWithValue("@Firm", firm);
                cmd.Transaction = tran;
                cmd.ExecuteNonQuery();

                // The Equals calls here are ordinal and case-sensitive, unlike the branch tests
                // above. Any bank-type tender above zero also qualifies, so amazonpay and bharatpe
                // reach the ledger only through their amounts, and a negative due never does.
                if (getsettmode.Equals("R - CREDIT CARD") || getsettmode.Equals("B - BANKER CHEQUE") || getsettmode.Equals("B - BANK TRANSFER") || getsettmode.Equals("G - GPAY") || getsettmode.Equals("P - PHONEPE") || getsettmode.Equals("U - UPI") ||
                    Convert.ToDouble(ccredit) > 0 || Convert.ToDouble(cheque) > 0 || Convert.ToDouble(tranamt) > 0 || Convert.ToDouble(gpay) > 0 || Convert.ToDouble(phonepe) > 0 || Convert.ToDouble(upi) > 0 || Convert.ToDouble(amazonpay) > 0 || Convert.ToDouble(bharatpe) > 0)
                {
                    cmd = new SqlCommand("BANKBALANCERECORD", con);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Action", "BILLBANKBALANCEINSERT");
                    cmd.Parameters.AddWithValue("@RPNO", txtBillNo.Text.Trim());
                    cmd.Parameters.AddWithValue("@Date", Convert.ToDateTime(date));
                    cmd.Parameters.AddWithValue("@Bank_Name", dbanknm);
                    cmd.Parameters.AddWithValue("@PartyCode", txtCCode.Text.Trim());
                    cmd.Parameters.AddWithValue("@PartyName", txtCName.Text.Trim());
                    cmd.Parameters.AddWithValue("@SETTMODE", settmode);
                    // Sums the eight bank-type tenders with ToString() and no fixed format. For
                    // example, ccredit 770 and the rest 0 give "770", and 770.5 gives "770.5".
                    cmd.Parameters.AddWithValue("@Receipt", (Convert.ToDouble(ccredit) + Convert.ToDouble(cheque) + Convert.ToDouble(tranamt) + Convert.ToDouble(gpay) + Convert.ToDouble(phonepe) + Convert.ToDouble(upi) + Convert.ToDouble(amazonpay) + Convert.ToDouble(bharatpe)).ToString());
                    // Payment is fixed at "0.00", status at "Paid" and ATYPE at "Receipt", so the
                    // entry always books money received.
                    cmd.Parameters.AddWithValue("@Payment", "0.00");
                    cmd.Parameters.AddWithValue("@ChequeNo", chequeno);
                    cmd.Parameters.AddWithValue("@ChequeBank", "");
                    cmd.Parameters.AddWithValue("@TransferBank", "");
                    cmd.Parameters.AddWithValue("@Type", "Bill");
                    cmd.Parameters.AddWithValue("@Status", "Paid");
                    cmd.Parameters.AddWithValue("@Narration", txtCName.Text.Trim());
                    cmd.Parameters.AddWithValue("@ATYPE", "Receipt");
                    cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                    cmd.Parameters.AddWithValue("@DPOS", cmbPOS.Text.Trim());
                    cmd.Parameters.AddWithValue("@Location", defloc);
                    cmd.Parameters.AddWithValue("@Firm", firm);
                    cmd.Parameters.AddWithValue("@Session", session);
                    cmd.Transaction = tran;
                    cmd.ExecuteNonQuery();
                }

                // The receivable record is chosen in two steps. First comes the path (single mode
                // or multi-tender), then whether a row for this bill already exists in
                // APOS_AR_CustSettlement. Existing rows are updated or deleted, and missing ones
                // are inserted only when credit is involved.
                if (!(chkMSMode.Checked))
                {
                    // "G - CUSTOMER CREDIT" matched no branch above, so it reaches this point as a
                    // Pending bill with custcredit holding the due. "A - A/C RECEIVABLE" reaches
                    // it with acr holding the due instead.
                    if (getsettmode.Equals("G - CUSTOMER CREDIT", StringComparison.InvariantCultureIgnoreCase) || getsettmode.Equals("A - A/C RECEIVABLE", StringComparison.InvariantCultureIgnoreCase) || string.IsNullOrEmpty(getsettmode))
                    {
                        // This query only tests whether a row exists, keyed on cmbBillNo, POS
                        // code, session and firm. The read value is not used.
                        string ARCSDELTE = "select AR_ReceiptNo from APOS_AR_CustSettlement where AR_ReceiptNo=@AR_ReceiptNo and Session=@Session and POS_Code=@POS_Code and Firm=@Firm";
                        cmd = new SqlCommand(ARCSDELTE, con);
                        cmd.Parameters.AddWithValue("@AR_ReceiptNo", cmbBillNo.Text.Trim());
                        cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        cmd.Transaction = tran;
                        SqlDataReader dr = cmd.ExecuteReader();
                        bool arcsdelte = dr != null && dr.HasRows;
                        // The reader is closed before the next command runs. Without MARS,
                        // SqlClient allows only one open reader per connection and would reject
                        // the following ExecuteNonQuery.
                        dr.Close();
                        if (arcsdelte)
                        {
                            cmd = new SqlCommand("ARRECEIPTRECORD", con);
                            cmd.CommandType = CommandType.StoredProcedure;
                            cmd.Parameters.AddWithValue("@Action", "BILLARRECEIPTUPDATE");
                            cmd.Parameters.AddWithValue("@Status", billstatus);
                            cmd.Parameters.AddWithValue("@Cust_Code", txtCCode.Text.Trim());
                            cmd.Parameters.AddWithValue("@Cust_Name", txtCName.Text.Trim());
                            cmd.Parameters.AddWithValue("@Cash_Amt", cashpayment);
                            cmd.Parameters.AddWithValue("@CrCard_Amt", ccredit);
                            cmd.Parameters.AddWithValue("@Cheque_Amt", cheque);
                            cmd.Parameters.AddWithValue("@Credit_Amt", custcredit);
                            cmd.Parameters.AddWithValue("@Transfer_Amt", tranamt);
                            // The update sends arsettmode, while the insert in the else part sends
                            // cmbSMode's text as @Settlement_Mode. The stored mode therefore
                            // depends on which action runs.
                            cmd.Parameters.AddWithValue("@Settlement_Mode", arsettmode);
                            cmd.Parameters.AddWithValue("@Loyality_Card", llcard);
                            cmd.Parameters.AddWithValue("@ACR", acr);
                            cmd.Parameters.AddWithValue("@Paid_Coupon", pbcoupon);
                            cmd.Parameters.AddWithValue("@PAYTM", paytm);
                            cmd.Parameters.AddWithValue("@GPAY", gpay);
                            cmd.Parameters.AddWithValue("@PHONEPE", phonepe);
                            cmd.Parameters.AddWithValue("@UPI", upi);
                            cmd.Parameters.AddWithValue("@AmazonPay", amazonpay);
                            cmd.Parameters.AddWithValue("@BharatPe", bharatpe);
                            cmd.Parameters.AddWithValue("@VAT", txtVAT.Text.Trim());
                            cmd.Parameters.AddWithValue("@Round_Value", getroundvalue.ToString("0.00"));
                            cmd.Parameters.AddWithValue("@PaymentDue", paymentdue);
                            if (string.IsNullOrEmpty(paymentduedate))
                            {
                                cmd.Parameters.AddWithValue("@PaymentDueDate", DBNull.Value);
                            }
                            else
                            {
                                cmd.Parameters.AddWithValue("@PaymentDueDate", Convert.ToDateTime(paymentduedate));
                            }
                            // DR is custcredit plus the advance, and CR is the cash-type tenders
                            // plus the advance. A customer-credit bill with a 770 due and a 200
                            // advance gives DR 970.00 and CR 200.00. An A/C receivable bill gives
                            // DR 200.00 and CR 200.00, because acr is in neither.
                            cmd.Parameters.AddWithValue("@DR", (Convert.ToDouble(custcredit) + Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00"));
                            // CR leaves out custcredit, acr and pbcoupon. It adds cash, card,
                            // cheque, transfer, loyalty and the five wallet-style tenders, then
                            // the advance.
                            cmd.Parameters.AddWithValue("@CR", (Convert.ToDouble(cashpayment) + Convert.ToDouble(ccredit) + Convert.ToDouble(cheque) + Convert.ToDouble(tranamt) + Convert.ToDouble(llcard) + Convert.ToDouble(paytm) + Convert.ToDouble(gpay) + Convert.ToDouble(phonepe) + Convert.ToDouble(upi) + Convert.ToDouble(amazonpay) + Convert.ToDouble(bharatpe) + Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00"));
                            cmd.Parameters.AddWithValue("@CNNo", txtCNNO.Text.Trim());
                            cmd.Parameters.AddWithValue("@CNAmt", txtCNAMT.Text.Trim());
                            cmd.Parameters.AddWithValue("@ReconStatus", "N");
                            cmd.Parameters.AddWithValue("@DPOS", dpos);
                            cmd.Parameters.AddWithValue("@AR_ReceiptNo", cmbBillNo.Text.Trim());
                            cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                            cmd.Parameters.AddWithValue("@Session", session);
                            cmd.Parameters.AddWithValue("@Firm", firm);
                            cmd.Transaction = tran;
                            cmd.ExecuteNonQuery();
                        }
                        else
                        {
                            // Creates the receivable row with type "ARBILL". It carries the bill
                            // number both as receipt number and as @PInvoiceNo, and the member,
                            // staff, wallet and offer amounts are fixed or taken from the fields.
                            cmd = new SqlCommand("ARRECEIPTRECORD", con);
                            cmd.CommandType = CommandType.StoredProcedure;
                            cmd.Parameters.AddWithValue("@Action", "BILLARRECEIPTINSERT");
                            cmd.Parameters.AddWithValue("@AR_ReceiptNo", cmbBillNo.Text.Trim());
                            cmd.Parameters.AddWithValue("@PInvoiceNo", txtBillNo.Text.Trim());
                            cmd.Parameters.AddWithValue("@Cust_Code", txtCCode.Text.Trim());
                            cmd.Parameters.AddWithValue("@Cust_Name", txtCName.Text.Trim());
                            cmd.Parameters.AddWithValue("@Settlement_Mode", cmbSMode.Text.Trim());
                            cmd.Parameters.AddWithValue("@Received_Date", Convert.ToDateTime(dateBill.Text));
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
                            cmd.Parameters.AddWithValue("@VAT", txtVAT.Text.Trim());
                            cmd.Parameters.AddWithValue("@Round_Value", getroundvalue.ToString("0.00"));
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
                            // Due date = date plus bduedays. For example, 30 days gives a due date
                            // thirty days after the settlement date. A bduedays of 0 makes it the
                            // settlement date itself.
                            cmd.Parameters.AddWithValue("@BillDueDate", Convert.ToDateTime(date).AddDays(bduedays));
                            cmd.Parameters.AddWithValue("@Status", billstatus);
                            cmd.Parameters.AddWithValue("@ReconStatus", "N");
                            cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                            cmd.Parameters.AddWithValue("@DPOS", dpos);
                            cmd.Parameters.AddWithValue("@Location", defloc);
                            cmd.Parameters.AddWithValue("@Session", session);
                            cmd.Parameters.AddWithValue("@Firm", firm);
                            cmd.Parameters.AddWithValue("@Type", "ARBILL");
                            cmd.Parameters.AddWithValue("@DR", (Convert.ToDouble(custcredit) + Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00"));
                            cmd.Parameters.AddWithValue("@CR", (Convert.ToDouble(cashpayment) + Convert.ToDouble(ccredit) + Convert.ToDouble(cheque) + Convert.ToDouble(tranamt) + Convert.ToDouble(llcard) + Convert.ToDouble(paytm) + Convert.ToDouble(gpay) + Convert.ToDouble(phonepe) + Convert.ToDouble(upi) + Convert.ToDouble(amazonpay) + Convert.ToDouble(bharatpe) + Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00"));
                            cmd.Parameters.AddWithValue("@SPReturn", "0.00");
                            cmd.Parameters.AddWithValue("@CNNo", txtCNNO.Text.Trim());
                            cmd.Parameters.AddWithValue("@CNAmt", txtCNAMT.Text.Trim());
                            cmd.Transaction = tran;
                            cmd.ExecuteNonQuery();
                        }
                    }
                    else
                    {
                        // Any other single mode is settled outright, so an existing receivable row
                        // for the bill is deleted. When no row exists, nothing is written.
                        string ARCSDELTE = "select AR_ReceiptNo from APOS_AR_CustSettlement where AR_ReceiptNo=@AR_ReceiptNo and Session=@Session and POS_Code=@POS_Code and Firm=@Firm";
                        cmd = new SqlCommand(ARCSDELTE, con);
                        cmd.Parameters.AddWithValue("@AR_ReceiptNo", cmbBillNo.Text.Trim());
                        cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        cmd.Transaction = tran;
                        SqlDataReader dr = cmd.ExecuteReader();
                        bool arcsdelte = dr != null && dr.HasRows;
                        dr.Close();
                        if (arcsdelte)
                        {
                            cmd = new SqlCommand("ARRECEIPTRECORD", con);
                            cmd.CommandType = CommandType.StoredProcedure;
                            cmd.Parameters.AddWithValue("@Action", "BILLARRECEIPTDELETE");
                            cmd.Parameters.AddWithValue("@AR_ReceiptNo", cmbBillNo.Text.Trim());
                            cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                            cmd.Parameters.AddWithValue("@Session", session);
                            cmd.Parameters.AddWithValue("@Firm", firm);
                            cmd.Transaction = tran;
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
                else
                {
                    // In multi-tender mode a receivable row is kept only while custcredit is above
                    // zero. A zero or negative value deletes any existing row.
                    if (System.Convert.ToDouble(custcredit) > 0)
                    {
                        string ARCSDELTE = "select AR_ReceiptNo from APOS_AR_CustSettlement where AR_ReceiptNo=@AR_ReceiptNo and Session=@Session and POS_Code=@POS_Code and Firm=@Firm";
                        cmd = new SqlCommand(ARCSDELTE, con);
                        cmd.Parameters.AddWithValue("@AR_ReceiptNo", cmbBillNo.Text.Trim());
                        cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        cmd.Transaction = tran;
                        SqlDataReader dr = cmd.ExecuteReader();
                        bool arcsdelte = dr != null && dr.HasRows;
                        dr.Close();
                        if (arcsdelte)
                        {
                            cmd = new SqlCommand("ARRECEIPTRECORD", con);
                            cmd.CommandType = CommandType.StoredProcedure;
                            cmd.Parameters.AddWithValue("@Action", "BILLARRECEIPTUPDATE");
                            cmd.Parameters.AddWithValue("@Status", billstatus);
                            cmd.Parameters.AddWithValue("@Cust_Code", txtCCode.Text.Trim());
                            cmd.Parameters.AddWithValue("@Cust_Name", txtCName.Text.Trim());
                            cmd.Parameters.AddWithValue("@Cash_Amt", cashpayment);
                            cmd.Parameters.AddWithValue("@CrCard_Amt", ccredit);
                            cmd.Parameters.AddWithValue("@Cheque_Amt", cheque);
                            cmd.Parameters.AddWithValue("@Credit_Amt", custcredit);
                            cmd.Parameters.AddWithValue("@Transfer_Amt", tranamt);
                            cmd.Parameters.AddWithValue("@Settlement_Mode", arsettmode);
                            cmd.Parameters.AddWithValue("@Loyality_Card", llcard);
                            cmd.Parameters.AddWithValue("@ACR", acr);
                            cmd.Parameters.AddWithValue("@Paid_Coupon", pbcoupon);
                            cmd.Parameters.AddWithValue("@PAYTM", paytm);
                            cmd.Parameters.AddWithValue("@GPAY", gpay);
                            cmd.Parameters.AddWithValue("@PHONEPE", phonepe);
                            cmd.Parameters.AddWithValue("@UPI", upi);
                            cmd.Parameters.AddWithValue("@AmazonPay", amazonpay);
                            cmd.Parameters.AddWithValue("@BharatPe", bharatpe);
                            cmd.Parameters.AddWithValue("@VAT", txtVAT.Text.Trim());
                            cmd.Parameters.AddWithValue("@Round_Value", getroundvalue.ToString("0.00"));
                            cmd.Parameters.AddWithValue("@PaymentDue", paymentdue);
                            if (string.IsNullOrEmpty(paymentduedate))
                            {
                                cmd.Parameters.AddWithValue("@PaymentDueDate", DBNull.Value);
                            }
                            else
                            {
                                cmd.Parameters.AddWithValue("@PaymentDueDate", Convert.ToDateTime(paymentduedate));
                            }
                            // Here DR adds custcredit to every counted tender and the advance,
                            // while CR omits custcredit, so DR - CR always equals custcredit. For
                            // example, cash 500, gpay 300, custcredit 200 and no advance give DR
                            // 1000.00 and CR 800.00.
                            cmd.Parameters.AddWithValue("@DR", (Convert.ToDouble(custcredit) + Convert.ToDouble(cashpayment) + Convert.ToDouble(ccredit) + Convert.ToDouble(cheque) + Convert.ToDouble(tranamt) + Convert.ToDouble(llcard) + Convert.ToDouble(paytm) + Convert.ToDouble(gpay) + Convert.ToDouble(phonepe) + Convert.ToDouble(upi) + Convert.ToDouble(amazonpay) + Convert.ToDouble(bharatpe) + Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00"));
                            cmd.Parameters.AddWithValue("@CR", (Convert.ToDouble(cashpayment) + Convert.ToDouble(ccredit) + Convert.ToDouble(cheque) + Convert.ToDouble(tranamt) + Convert.ToDouble(llcard) + Convert.ToDouble(paytm) + Convert.ToDouble(gpay) + Convert.ToDouble(phonepe) + Convert.ToDouble(upi) + Convert.ToDouble(amazonpay) + Convert.ToDouble(bharatpe) + Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00"));
                            cmd.Parameters.AddWithValue("@CNNo", txtCNNO.Text.Trim());
                            cmd.Parameters.AddWithValue("@CNAmt", txtCNAMT.Text.Trim());
                            cmd.Parameters.AddWithValue("@ReconStatus", "N");
                            cmd.Parameters.AddWithValue("@DPOS", dpos);
                            cmd.Parameters.AddWithValue("@AR_ReceiptNo", cmbBillNo.Text.Trim());
                            cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                            cmd.Parameters.AddWithValue("@Session", session);
                            cmd.Parameters.AddWithValue("@Firm", firm);
                            cmd.Transaction = tran;
                            cmd.ExecuteNonQuery();
                        }
                        else
                        {
                            cmd = new SqlCommand("ARRECEIPTRECORD", con);
                            cmd.CommandType = CommandType.StoredProcedure;
                            cmd.Parameters.AddWithValue("@Action", "BILLARRECEIPTINSERT");
                            cmd.Parameters.AddWithValue("@AR_ReceiptNo", cmbBillNo.Text.Trim());
                            cmd.Parameters.AddWithValue("@PInvoiceNo", txtBillNo.Text.Trim());
                            cmd.Parameters.AddWithValue("@Cust_Code", txtCCode.Text.Trim());
                            cmd.Parameters.AddWithValue("@Cust_Name", txtCName.Text.Trim());
                            cmd.Parameters.AddWithValue("@Settlement_Mode", cmbSMode.Text.Trim());
                            cmd.Parameters.AddWithValue("@Received_Date", Convert.ToDateTime(dateBill.Text));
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
                            cmd.Parameters.AddWithValue("@VAT", txtVAT.Text.Trim());
                            cmd.Parameters.AddWithValue("@Round_Value", getroundvalue.ToString("0.00"));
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
                            cmd.Parameters.AddWithValue("@DPOS", dpos);
                            cmd.Parameters.AddWithValue("@Location", defloc);
                            cmd.Parameters.AddWithValue("@Session", session);
                            cmd.Parameters.AddWithValue("@Firm", firm);
                            cmd.Parameters.AddWithValue("@Type", "ARBILL");
                            // Same DR and CR rule as the multi-tender update above, applied when
                            // the row does not yet exist.
                            cmd.Parameters.AddWithValue("@DR", (Convert.ToDouble(custcredit) + Convert.ToDouble(cashpayment) + Convert.ToDouble(ccredit) + Convert.ToDouble(cheque) + Convert.ToDouble(tranamt) + Convert.ToDouble(llcard) + Convert.ToDouble(paytm) + Convert.ToDouble(gpay) + Convert.ToDouble(phonepe) + Convert.ToDouble(upi) + Convert.ToDouble(amazonpay) + Convert.ToDouble(bharatpe) + Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00"));
                            cmd.Parameters.AddWithValue("@CR", (Convert.ToDouble(cashpayment) + Convert.ToDouble(ccredit) + Convert.ToDouble(cheque) + Convert.ToDouble(tranamt) + Convert.ToDouble(llcard) + Convert.ToDouble(paytm) + Convert.ToDouble(gpay) + Convert.ToDouble(phonepe) + Convert.ToDouble(upi) + Convert.ToDouble(amazonpay) + Convert.ToDouble(bharatpe) + Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00"));
                            cmd.Parameters.AddWithValue("@SPReturn", "0.00");
                            cmd.Parameters.AddWithValue("@CNNo", txtCNNO.Text.Trim());
                            cmd.Parameters.AddWithValue("@CNAmt", txtCNAMT.Text.Trim());
                            cmd.Transaction = tran;
                            cmd.ExecuteNonQuery();
                        }
                    }
                    else
                    {
                        // With no customer credit left in multi-tender mode, the existence check
                        // decides whether there is a receivable row to delete.
                        string ARCSDELTE = "select AR_ReceiptNo from APOS_AR_CustSettlement where AR_ReceiptNo=@AR_ReceiptNo and Session=@Session and POS_Code=@POS_Code and Firm=@Firm";
                        cmd = new SqlCommand(ARCSDELTE, con);
                        cmd.Parameters.AddWithValue("@AR_ReceiptNo", cmbBillNo.Text.Trim());
                        cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        cmd.Transaction = tran;
                        SqlDataReader dr = cmd.ExecuteReader();
                        bool arcsdelte = dr != null && dr.HasRows;
                        dr.Close();
                        if (arcsdelte)
                        {
                            cmd = new SqlCommand("ARRECEIPTRECORD", con);
                            cmd.CommandType = CommandType.StoredProcedure;
                            cmd.Parameters.AddWithValue("@Action", "BILLARRECEIPTDELETE");
                            cmd.Parameters.AddWithValue("@AR_ReceiptNo", cmbBillNo.Text.Trim());
                            cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                            cmd.Parameters.AddWithValue("@Session", session);
                            cmd.Parameters.AddWithValue("@Firm", firm);
                            cmd.Transaction = tran;
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
                // The commit is the only point at which the changes made since BeginTransaction
                // become visible. Once it returns, tran.Connection is null, so the catch blocks
                // would not try to roll back.
                tran.Commit();
                return true;
            }
            catch (SqlException sql)
            {
                // Nothing of the update stays, and false tells the caller not to go on as if the
                // bill were saved.
                if (tran != null && tran.Connection != null) tran.Rollback();
                // Reports database errors raised by any command or the commit. The rollback has
                // already run, provided the transaction had started.
                MessageBox.Show(sql.Message, "ERROR 6724", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            catch (Exception ex)
            {
                // Catches non-SQL failures: parsing errors from Convert calls, a null cell value
                // in the grid, or errors from the calculation methods. Failures before
                // BeginTransaction leave tran null and skip the rollback.
                if (tran != null && tran.Connection != null) tran.Rollback();
                MessageBox.Show(ex.Message, "ERROR 6728", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            finally
            {
                // Runs on every exit, including the loyalty-balance return that happens before the
                // connection is opened.
                con.Close();
            }
        }
    }
}
