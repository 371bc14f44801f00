 /*
  * Saves the order-booking form according to type, after first turning the chosen settlement into
  * per-tender amount strings held in form fields. The new-order and modify paths then write grid
  * lines, a header row and day-book entries through the shared connection con and command cmd.
  * Stock and BOM procedures run around the line rows when eqohonbook enables them. Field checks
  * come before any write, and a failed check stops the handler with the form left as entered.
  * Successful saves and caught failures both end with GETRESET.
  */
 namespace POS
 {
     using System;
     using System.Data;
     using System.Data.SqlClient;
     using System.Drawing;
     using System.Drawing.Drawing2D;
     using System.Drawing.Printing;
     using System.Windows.Forms;

     public partial class OrderBooking : System.Windows.Forms.Form
     {
         /// <summary>
         /// Handles Save for all three modes, chosen by type: "N" books a new order or estimate,
         /// "M" rewrites an existing one, "C" cancels one. A new order's and a modify's writes run in
         /// one transaction on the shared connection, so a failure partway rolls them back before the
         /// form is reset. A cancel's statements each open and close the connection.
         /// </summary>
         private void btnSaveOrder_Click(object sender, System.EventArgs e)
         {
             // Declared outside the try so both catch blocks can reach it. It stays null on the
             // cancel path and whenever a failure happens before BeginTransaction, such as a bad
             // date or an amount that does not parse. In those cases the catch blocks skip the
             // rollback because no transaction exists to undo.
             SqlTransaction tran = null;
             try
             {
                 // The order date is kept as text and parsed with Convert.ToDateTime at each use,
                 // under the current culture. For a new order the first parse is in the
                 // SP_CHECKDBCONFIG parameters, so unparseable text fails before any row is
                 // written. For a modify the first parse of date happens inside the open
                 // transaction, and that failure rolls back the writes already made.
                 date = dateOrder.Text;
                 // The flag is written to Mul_SettMode on both the insert and the update of the
                 // header. It also decides below whether the tender fields are kept as already
                 // entered or rebuilt from the single chosen mode.
                 msmode = chkMSMode.Checked ? "Y" : "N";
                 // Any order type other than "O-Order" is saved as an Estimate. This value becomes
                 // Sett_Type, the day-book head and the print header.
                 setttype = cmbOType.Text.Trim().Equals("O-Order") ? "Order" : "Estimate";

                 // Looks up the stored mode name for the selected settlement code. The branches
                 // below compare against that name, not against the combo text.
                 string sselect = "select Settlement_Mode from APOS_Settlement_Master where Settlement_Code=@Settlement_Code";
                 // The adapter and data set are form-level fields that later lookups in this
                 // handler reassign. Fill opens con when it is closed and closes it again
                 // afterwards, so no explicit Open is needed here. The settlement code is passed
                 // as a parameter rather than joined into the SQL text.
                 da = new SqlDataAdapter(sselect, con);
                 da.SelectCommand.Parameters.AddWithValue("@Settlement_Code", cmbSettMode.Text.Trim());

                 ds = new DataSet();
                 da.Fill(ds, "APOS_Settlement_Master");
                 // Only the first matching row is read. If several rows share a settlement code,
                 // the others are ignored.
                 if (ds.Tables["APOS_Settlement_Master"].Rows.Count > 0)
                 {
                     getsettmode = ds.Tables["APOS_Settlement_Master"].Rows[0]["Settlement_Mode"].ToString();
                 }
                 else
                 {
                     // If no settlement row matches, getsettmode is empty. A non-empty combo text
                     // then falls through to the last else and is booked as Pending customer
                     // credit.
                     getsettmode = "";
                 }

                 // In multi-settlement mode the tender fields keep the values already entered. The
                 // settled amount is their sum, for example cash "100" plus paytm "50" gives
                 // "150.00".
                 if (msmode == "Y")
                 {
                     // In multi-settlement mode, Sett_Mode and the day-book Settlement_Mode both
                     // receive the literal "MS" instead of a settlement code. The status is Paid
                     // whatever the split, even when part of it sits in custcredit or acr.
                     settmode = "MS";
                     orderstatus = "Paid";
                     // The header Cash column and the day-book Cash parameter read cashpayment,
                     // not cash, so this copy is what carries the entered cash amount into the
                     // database. bchand1 receives the same value.
                     cashpayment = cash;
                     bchand1 = cashpayment;
                     settamount = (Convert.ToDouble(cash) + Convert.ToDouble(cheque)
                         + Convert.ToDouble(ccredit) + Convert.ToDouble(membercredit)
                         + Convert.ToDouble(mpcredit) + Convert.ToDouble(staffcredit) + Convert.ToDouble(llcard) + Convert.ToDouble(tranamt)
                         + Convert.ToDouble(pbcoupon) + Convert.ToDouble(custcredit) + Convert.ToDouble(acr) + Convert.ToDouble(paytm)
                         + Convert.ToDouble(gpay) + Convert.ToDouble(phonepe) + Convert.ToDouble(upi) + Convert.ToDouble(amazonpay)
                         + Convert.ToDouble(bharatpe)).ToString("0.00");
                 }
                 else
                 {
                     // Advances cannot be taken on credit. An empty settlement code or a
                     // credit-type mode stops the save before anything is written. These two
                     // comparisons are case-sensitive.
                     if (string.IsNullOrEmpty(cmbSettMode.Text.Trim()) || getsettmode.Equals("G - CUSTOMER CREDIT")
                         || getsettmode.Equals("A - A/C RECEIVABLE"))
                     {
                         // Returning here skips every database write. The finally block still runs
                         // and closes con, which is already closed at this point. GETRESET is not
                         // called, so the entered order stays on screen for another settlement
                         // choice.
                         MessageBox.Show("You can't pay advance amount in credit...please choose another payment method");
                         cmbSettMode.Focus();
                         return;
                     }
                     else if (getsettmode.Equals("C - CASH PAYMENT", StringComparison.InvariantCultureIgnoreCase))
                     {
                         // Each single-tender branch follows one pattern. The whole advance from
                         // txtTotalAmount goes into one tender field and into settamount, and the
                         // remaining tender fields are set to "0.00" so that the header and day
                         // book carry only that tender. For cash, a total of "250.5" makes
                         // cashpayment, bchand1 and settamount all "250.50".
                         orderstatus = "Paid";
                         // settmode holds the trimmed settlement code from the combo, and that
                         // code is what Sett_Mode and the day-book Settlement_Mode store.
                         // getsettmode, the looked-up name, only chooses the branch.
                         settmode = cmbSettMode.Text.Trim();
                         // The inner empty check repeats the outer one, so an empty total gives
                         // "0.00" and anything else must parse as a number.
                         cashpayment = string.IsNullOrEmpty(txtTotalAmount.Text.Trim()) ? "0.00" : (string.IsNullOrEmpty(txtTotalAmount.Text.Trim()) ? "0.00" : Convert.ToDouble(txtTotalAmount.Text.Trim()).ToString("0.00"));
                         bchand1 = string.IsNullOrEmpty(txtTotalAmount.Text.Trim()) ? "0.00" : (string.IsNullOrEmpty(txtTotalAmount.Text.Trim()) ? "0.00" : Convert.ToDouble(txtTotalAmount.Text.Trim()).ToString("0.00"));
                         ccredit = "0.00";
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
                         bharatpe = "0.00";
                         settamount = string.IsNullOrEmpty(txtTotalAmount.Text.Trim()) ? "0.00" : (string.IsNullOrEmpty(txtTotalAmount.Text.Trim()) ? "0.00" : Convert.ToDouble(txtTotalAmount.Text.Trim()).ToString("0.00"));
                     }
                     else if (getsettmode.Equals("B - BANKER CHEQUE", StringComparison.InvariantCultureIgnoreCase))
                     {
                         // The advance is recorded as a cheque amount in cheque. Only the cash
                         // branch sets bchand1 to the total; this branch and the later
                         // single-tender branches set it to "0.00". chequeno and chqbankname are
                         // not set by this branch and are written as they already stand.
                         orderstatus = "Paid";
                         settmode = cmbSettMode.Text.Trim();
                         cheque = string.IsNullOrEmpty(txtTotalAmount.Text.Trim()) ? "0.00" : (string.IsNullOrEmpty(txtTotalAmount.Text.Trim()) ? "0.00" : Convert.ToDouble(txtTotalAmount.Text.Trim()).ToString("0.00"));
                         settamount = string.IsNullOrEmpty(txtTotalAmount.Text.Trim()) ? "0.00" : (Convert.ToDouble(txtTotalAmount.Text.Trim())).ToString("0.00");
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
                         paytm = "0.00";
                         acr = "0.00";
                         gpay = "0.00";
                         phonepe = "0.00";
                         upi = "0.00";
                         amazonpay = "0.00";
                         bharatpe = "0.00";
                     }
                     else if (getsettmode.Equals("R - CREDIT CARD", StringComparison.InvariantCultureIgnoreCase))
                     {
                         // Credit-card advances go into ccredit, which feeds the header
                         // Credit_Card column and the day-book CBCard parameter. For a total of
                         // "1200", both ccredit and settamount become "1200.00". A total that does
                         // not parse throws at the first conversion, and nothing is written.
                         orderstatus = "Paid";
                         settmode = cmbSettMode.Text.Trim();
                         ccredit = string.IsNullOrEmpty(txtTotalAmount.Text.Trim()) ? "0.00" : (Convert.ToDouble(txtTotalAmount.Text.Trim())).ToString("0.00");
                         settamount = string.IsNullOrEmpty(txtTotalAmount.Text.Trim()) ? "0.00" : (Convert.ToDouble(txtTotalAmount.Text.Trim())).ToString("0.00");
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
                         bharatpe = "0.00";
                     }
                     else if (getsettmode.Equals("L - LOYALITY CARD", StringComparison.InvariantCultureIgnoreCase))
                     {
                         // Loyalty-card advances are refused in the same way as the credit modes.
                         // The handler shows a message, puts focus back on the settlement combo
                         // and returns at once, with nothing written and no reset.
                         MessageBox.Show("You can't pay advance amt. using Loyality Card, please choose another method");
                         cmbSettMode.Focus();
                         return;
                     }
                     else if (getsettmode.Equals("A - A/C RECEIVABLE", StringComparison.InvariantCultureIgnoreCase))
                     {
                         orderstatus = "Paid";
                         settmode = cmbSettMode.Text.Trim();
                         ccredit = "0.00";
                         settamount = string.IsNullOrEmpty(txtTotalAmount.Text.Trim()) ? "0.00" : (Convert.ToDouble(txtTotalAmount.Text.Trim())).ToString("0.00");
                         bchand1 = "0.00";
                         cashpayment = "0.00";
                         custcredit = "0.00";
                         cheque = "0.00";
                         tranamt = "0.00";
                         llcard = "0.00";
                         membercredit = "0.00";
                         mpcredit = "0.00";
                         staffcredit = "0.00";
                         paytm = "0.00";
                         pbcoupon = "0.00";
                         gpay = "0.00";
                         phonepe = "0.00";
                         upi = "0.00";
                         acr = string.IsNullOrEmpty(txtTotalAmount.Text.Trim()) ? "0.00" : (Convert.ToDouble(txtTotalAmount.Text.Trim())).ToString("0.00");
                         amazonpay = "0.00";
                         bharatpe = "0.00";
                     }
                     else if (getsettmode.Equals("U - PAID BY COUPONS", StringComparison.InvariantCultureIgnoreCase))
                     {
                         // Coupon advances go into pbcoupon, which is written to Paid_Coupon in
                         // the header and in the day book. couponcode is written beside it as
                         // Coupon_Code. This branch does not set couponcode, so it keeps whatever
                         // value the form already holds.
                         orderstatus = "Paid";
                         settmode = cmbSettMode.Text.Trim();
                         ccredit = "0.00";
                         settamount = string.IsNullOrEmpty(txtTotalAmount.Text.Trim()) ? "0.00" : (Convert.ToDouble(txtTotalAmount.Text.Trim())).ToString("0.00");
                         bchand1 = "0.00";
                         cashpayment = "0.00";
                         custcredit = "0.00";
                         cheque = "0.00";
                         tranamt = "0.00";
                         llcard = "0.00";
                         membercredit = "0.00";
                         mpcredit = "0.00";
                         staffcredit = "0.00";
                         paytm = "0.00";
                         pbcoupon = (string.IsNullOrEmpty(txtTotalAmount.Text.Trim()) ? "0.00" : (Convert.ToDouble(txtTotalAmount.Text.Trim())).ToString("0.00"));
                         acr = "0.00";
                         gpay = "0.00";
                         phonepe = "0.00";
                         upi = "0.00";
                         amazonpay = "0.00";
                         bharatpe = "0.00";
                     }
                     else if (getsettmode.Equals("B - BANK TRANSFER", StringComparison.InvariantCultureIgnoreCase))
                     {
                         // A bank transfer puts the advance into tranamt, which is stored as
                         // Transfer_Amt. The reference fields transactionno and banknm that go
                         // with it are not set here and are written as they already stand. The
                         // name is matched in full, so this branch and the banker-cheque branch
                         // stay apart even though both names start with the same letter.
                         orderstatus = "Paid";
                         settmode = cmbSettMode.Text.Trim();
                         ccredit = "0.00";
                         settamount = string.IsNullOrEmpty(txtTotalAmount.Text.Trim()) ? "0.00" : (Convert.ToDouble(txtTotalAmount.Text.Trim())).ToString("0.00");
                         bchand1 = "0.00";
                         cashpayment = "0.00";
                         custcredit = "0.00";
                         cheque = "0.00";
                         tranamt = string.IsNullOrEmpty(txtTotalAmount.Text.Trim()) ? "0.00" : (Convert.ToDouble(txtTotalAmount.Text.Trim())).ToString("0.00");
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
                         bharatpe = "0.00";
                     }
                     else if (getsettmode.Equals("P - PAYTM", StringComparison.InvariantCultureIgnoreCase))
                     {
                         // The remaining single-tender branches each route the total into one
                         // payment field, and that field maps to the header column of the same
                         // name. Names are compared in full and without regard to case. Two modes
                         // that share a leading "P - " therefore never collide, and neither do the
                         // two starting with "B - ".
                         orderstatus = "Paid";
                         settmode = cmbSettMode.Text.Trim();
                         ccredit = "0.00";
                         settamount = string.IsNullOrEmpty(txtTotalAmount.Text.Trim()) ? "0.00" : (Convert.ToDouble(txtTotalAmount.Text.Trim())).ToString("0.00");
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
                         paytm = string.IsNullOrEmpty(txtTotalAmount.Text.Trim()) ? "0.00" : (Convert.ToDouble(txtTotalAmount.Text.Trim())).ToString("0.00");
                         acr = "0.00";
                         gpay = "0.00";
                         phonepe = "0.00";
                         upi = "0.00";
                         amazonpay = "0.00";
                         bharatpe = "0.00";
                     }
                     else if (getsettmode.Equals("G - GPAY", StringComparison.InvariantCultureIgnoreCase))
                     {
                         // Routes the total into gpay only. For a total of "80", gpay and
                         // settamount become "80.00" and all other tender fields read "0.00".
                         orderstatus = "Paid";
                         settmode = cmbSettMode.Text.Trim();
                         ccredit = "0.00";
                         settamount = string.IsNullOrEmpty(txtTotalAmount.Text.Trim()) ? "0.00" : (Convert.ToDouble(txtTotalAmount.Text.Trim())).ToString("0.00");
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
                         gpay = string.IsNullOrEmpty(txtTotalAmount.Text.Trim()) ? "0.00" : (Convert.ToDouble(txtTotalAmount.Text.Trim())).ToString("0.00");
                         phonepe = "0.00";
                         upi = "0.00";
                         amazonpay = "0.00";
                         bharatpe = "0.00";
                     }
                     else if (getsettmode.Equals("P - PhonePe", StringComparison.InvariantCultureIgnoreCase))
                     {
                         // Follows the same pattern, with phonepe as the only non-zero tender.
                         // What gets stored as Sett_Mode is the settlement code from the combo,
                         // not this matched name.
                         orderstatus = "Paid";
                         settmode = cmbSettMode.Text.Trim();
                         ccredit = "0.00";
                         settamount = string.IsNullOrEmpty(txtTotalAmount.Text.Trim()) ? "0.00" : (Convert.ToDouble(txtTotalAmount.Text.Trim())).ToString("0.00");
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
                         phonepe = string.IsNullOrEmpty(txtTotalAmount.Text.Trim()) ? "0.00" : (Convert.ToDouble(txtTotalAmount.Text.Trim())).ToString("0.00");
                         upi = "0.00";
                         amazonpay = "0.00";
                         bharatpe = "0.00";
                     }
                     else if (getsettmode.Equals("U - UPI", StringComparison.InvariantCultureIgnoreCase))
                     {
                         // Follows the same pattern, with upi as the only non-zero tender.
                         // orderstatus is Paid here and in the other single-tender branches,
                         // except the final else.
                         orderstatus = "Paid";
                         settmode = cmbSettMode.Text.Trim();
                         ccredit = "0.00";
                         settamount = string.IsNullOrEmpty(txtTotalAmount.Text.Trim()) ? "0.00" : (Convert.ToDouble(txtTotalAmount.Text.Trim())).ToString("0.00");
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
                         upi = string.IsNullOrEmpty(txtTotalAmount.Text.Trim()) ? "0.00" : (Convert.ToDouble(txtTotalAmount.Text.Trim())).ToString("0.00");
                         amazonpay = "0.00";
                         bharatpe = "0.00";
                     }
                     else if (getsettmode.Equals("A - AmazonPay", StringComparison.InvariantCultureIgnoreCase))
                     {
                         // Follows the same pattern, with amazonpay as the only non-zero tender
                         // field. It is written to the AmazonPay column of the header and passed
                         // to the day book under the same name.
                         orderstatus = "Paid";
                         settmode = cmbSettMode.Text.Trim();
                         ccredit = "0.00";
                         settamount = string.IsNullOrEmpty(txtTotalAmount.Text.Trim()) ? "0.00" : (Convert.ToDouble(txtTotalAmount.Text.Trim())).ToString("0.00");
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
                         amazonpay = string.IsNullOrEmpty(txtTotalAmount.Text.Trim()) ? "0.00" : (Convert.ToDouble(txtTotalAmount.Text.Trim())).ToString("0.00");
                         bharatpe = "0.00";
                     }
                     else if (getsettmode.Equals("B - BharatPe", StringComparison.InvariantCultureIgnoreCase))
                     {
                         // Follows the same pattern, with bharatpe. In any of these branches an
                         // empty total gives "0.00" in both the tender field and settamount rather
                         // than an error.
                         orderstatus = "Paid";
                         settmode = cmbSettMode.Text.Trim();
                         ccredit = "0.00";
                         settamount = string.IsNullOrEmpty(txtTotalAmount.Text.Trim()) ? "0.00" : (Convert.ToDouble(txtTotalAmount.Text.Trim())).ToString("0.00");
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
                         bharatpe = string.IsNullOrEmpty(txtTotalAmount.Text.Trim()) ? "0.00" : (Convert.ToDouble(txtTotalAmount.Text.Trim())).ToString("0.00");
                     }
                     else
                     {
                         // Any settlement name not matched above ends here, including a name found
                         // in the master table but absent from this list. The advance is booked to
                         // custcredit, which the header stores as Cust_Credit and the day book
                         // receives as Credit. Pending is the value the day-book Status receives.
                         orderstatus = "Pending";
                         settmode = cmbSettMode.Text.Trim();
                         custcredit = string.IsNullOrEmpty(txtTotalAmount.Text.Trim()) ? "0.00" : (Convert.ToDouble(txtTotalAmount.Text.Trim())).ToString("0.00");
                         settamount = string.IsNullOrEmpty(txtTotalAmount.Text.Trim()) ? "0.00" : (Convert.ToDouble(txtTotalAmount.Text.Trim())).ToString("0.00");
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
                         paytm = "0.00";
                         acr = "0.00";
                         gpay = "0.00";
                         phonepe = "0.00";
                         upi = "0.00";
                         amazonpay = "0.00";
                         bharatpe = "0.00";
                     }
                 }

                 // Before a new order is created, SP_CHECKDBCONFIG must return "Allow" in
                 // @TEXTRETURN, which is an output parameter of up to 45 characters. Any other
                 // reply shows the limit message built from tn, and nothing is saved.
                 if (type == "N")
                 {
                     // The limit check runs on con without a transaction and opens and closes the
                     // connection around its single call. tn, plantype, df, session and firm are
                     // passed through unchanged, with the fixed action "Order".
                     cmd = new SqlCommand("SP_CHECKDBCONFIG", con);
                     cmd.CommandType = CommandType.StoredProcedure;
                     cmd.Parameters.AddWithValue("@Action", "Order");
                     cmd.Parameters.AddWithValue("@TN", tn);
                     cmd.Parameters.AddWithValue("@PLANTYPE", plantype);
                     cmd.Parameters.AddWithValue("@DF", df);
                     // @TranDate is the order date parsed from its text. Text that does not parse
                     // throws here, before the connection is opened, and the general catch shows
                     // the message and resets the form.
                     cmd.Parameters.AddWithValue("@TranDate", Convert.ToDateTime(date));
                     cmd.Parameters.AddWithValue("@Session", session);
                     cmd.Parameters.AddWithValue("@Firm", firm);
                     // SqlClient requires a size for a variable-length output parameter. The
                     // returned value is read back from this same command object after
                     // ExecuteNonQuery returns.
                     cmd.Parameters.Add("@TEXTRETURN", SqlDbType.VarChar, 45);
                     cmd.Parameters["@TEXTRETURN"].Direction = ParameterDirection.Output;
                     // The connection is closed again straight after the check, and later steps
                     // open it themselves. If ExecuteNonQuery throws, the finally block still
                     // closes it.
                     con.Open();
                     cmd.ExecuteNonQuery();
                     con.Close();

                     // The comparison is exact and case-sensitive.
                     if (cmd.Parameters["@TEXTRETURN"].Value.ToString().Equals("Allow"))
                     {
                         // The checks run in a fixed order and the first failure wins: POS code,
                         // GSTIN format, order number, then the delivery date. A failure only
                         // shows a hint or message and may set focus. No transaction is open yet,
                         // nothing is written and the form is not reset.
                         if (string.IsNullOrEmpty(getposcode))
                         {
                             tooltip.ToolTipTitle = "Empty";
                             tooltip.Show("Please Select POS Code", cmbPOS);
                             cmbPOS.Focus();
                         }
                         else if (!ValidateGSTIN(txtGSTIN.Text.Trim()))
                         {
                             // A false result from ValidateGSTIN blocks the save. What it accepts,
                             // including an empty GSTIN, is decided inside that method.
                             tooltip.ToolTipTitle = "Wrong Input";
                             tooltip.Show("Please Enter GSTIN in correct format", txtGSTIN);
                             txtGSTIN.Focus();
                         }
                         else if (string.IsNullOrEmpty(txtOrderNo.Text.Trim()))
                         {
                             MessageBox.Show("Order/Estimate No. Should not Empty");
                         }
                         else if (Convert.ToDateTime(dateOB.Text) > Convert.ToDateTime(dateOD.Text))
                         {
                             // Both dates are parsed from their text, and only a delivery date
                             // earlier than the booking date is rejected. Booking and delivery on
                             // the same day pass, while booking on the 10th with delivery on the
                             // 9th stops here.
                             MessageBox.Show("Order delivery date should not be less than order booking date");
                         }
                         else
                         {
                             // Runs before any row is written.
                             GETORDERCURRSERIES();
                             // An empty service-charge amount or percent is saved as 0.
                             chrgamt = string.IsNullOrEmpty(txtSChrgAmt.Text.Trim()) ? 0.00 : Convert.ToDouble(txtSChrgAmt.Text.Trim());
                             // Both service-charge values are parsed before con.Open, so
                             // non-numeric text fails with no transaction to roll back. They are
                             // kept as doubles and written unchanged to Service_ChargeAmt and
                             // Service_ChargePer.
                             chrgper = string.IsNullOrEmpty(txtSChrgPer.Text.Trim()) ? 0.00 : Convert.ToDouble(txtSChrgPer.Text.Trim());
                             // The connection is opened only now, after GETORDERCURRSERIES has run
                             // outside any transaction. serprefix, written as Prefix on every line
                             // row and on the header, is read only after that call.
                             con.Open();
                             // From here every command must be created with tran, because
                             // SqlClient refuses to run a command on a connection with a pending
                             // local transaction unless its Transaction is set. An exception
                             // anywhere before Commit reaches a catch block, which rolls back all
                             // rows written so far.
                             tran = con.BeginTransaction();
                             // The eqohonbook setting decides whether stock is adjusted at booking
                             // time. With "False" only the line rows are inserted. With any other
                             // value each row also updates quantity on hand and BOM consumption.
                             if (eqohonbook == "False")
                             {
                                 // One insert runs per grid row, in grid order. Every row carries
                                 // Order_Status "P".
                                 for (int i = 0; i <= dgvOE.Rows.Count - 1; i++)
                                 {
                                     // A new SqlCommand is built for every row because
                                     // AddWithValue appends parameters. Reusing one command would
                                     // add a second @S_No, and the next execution would fail. With
                                     // an empty grid the loop writes no line rows, but the header
                                     // and customer rows below are still inserted.
                                     string sinsert = "insert into APOS_OrderBooking(S_No,Order_No,Prefix,Item_Code,Item_Description,Quantity,SubTotal,Discount_Percentage,Rate,VAT_Percentage,Discount,VAT,Taxable_Amt,NonTax_Amt,Tax_Code,NetAmount,SerialNo,POS_Code,DPOS,Date,Order_Status,Type,FreeWith,Cust_Code,Item_Rate,Location,Session,Firm,Order_Type,VT,VT_Value,ST,ST_Value,MRP,ITYPE,CessPer,CessAmt,SalePerson,SPCommPer,SPCommAmt,Pur_Cost,APur_Cost,IBSuppCode,Pur_GST,SUOM,MUOM,UC,UnitType)" +
                                         "values(@S_No,@Order_No,@Prefix,@Item_Code,@Item_Description,@Quantity,@SubTotal,@Discount_Percentage,@Rate,@VAT_Percentage,@Discount,@VAT,@Taxable_Amt,@NonTax_Amt,@Tax_Code,@NetAmount,@SerialNo,@POS_Code,@DPOS,@Date,@Order_Status,@Type,@FreeWith,@Cust_Code,@Item_Rate,@Location,@Session,@Firm,@Order_Type,@VT,@VT_Value,@ST,@ST_Value,@MRP,@ITYPE,@CessPer,@CessAmt,@SalePerson,@SPCommPer,@SPCommAmt,@Pur_Cost,@APur_Cost,@IBSuppCode,@Pur_GST,@SUOM,@MUOM,@UC,@UnitType)";
                                     cmd = new SqlCommand(sinsert, con, tran);
                                     // Cell values are sent as text taken from FormattedValue, so
                                     // each parameter is an nvarchar and SQL Server converts it to
                                     // the column type. Text that cannot convert to a numeric
                                     // column fails the insert and rolls back the transaction.
                                     cmd.Parameters.AddWithValue("@S_No", dgvOE.Rows[i].Cells["S_No"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@Order_No", txtOrderNo.Text.Trim());
                                     cmd.Parameters.AddWithValue("@Prefix", serprefix);
                                     cmd.Parameters.AddWithValue("@Item_Code", dgvOE.Rows[i].Cells["Item_Code"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@Item_Description", dgvOE.Rows[i].Cells["Item_Description"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@Quantity", dgvOE.Rows[i].Cells["Item_Qty"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@SubTotal", dgvOE.Rows[i].Cells["Sub_Total"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@Discount_Percentage", dgvOE.Rows[i].Cells["Discount_Percentage"].FormattedValue.ToString());
                                     // The grid's Tax_Percentage and Tax cells are stored in the
                                     // VAT_Percentage and VAT columns.
                                     cmd.Parameters.AddWithValue("@VAT_Percentage", dgvOE.Rows[i].Cells["Tax_Percentage"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@Discount", dgvOE.Rows[i].Cells["Discount"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@VAT", dgvOE.Rows[i].Cells["Tax"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@Taxable_Amt", dgvOE.Rows[i].Cells["Taxable_Amt"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@NonTax_Amt", dgvOE.Rows[i].Cells["NonTax_Amt"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@Rate", dgvOE.Rows[i].Cells["Sub_Rate"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@Tax_Code", dgvOE.Rows[i].Cells["Tax_Code"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@NetAmount", dgvOE.Rows[i].Cells["Net_Amount"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@SerialNo", dgvOE.Rows[i].Cells["Serial_No"].FormattedValue.ToString());
                                     // Every line row gets the same Date, parsed from the order
                                     // date rather than from the booking date in dateOB.
                                     cmd.Parameters.AddWithValue("@Date", Convert.ToDateTime(date));
                                     cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                                     cmd.Parameters.AddWithValue("@DPOS", cmbPOS.Text.Trim());
                                     cmd.Parameters.AddWithValue("@Order_Status", "P");
                                     cmd.Parameters.AddWithValue("@Type", dgvOE.Rows[i].Cells["Item_Type"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@FreeWith", dgvOE.Rows[i].Cells["Free_With"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@Cust_Code", txtCustCode.Text.Trim());
                                     cmd.Parameters.AddWithValue("@Item_Rate", dgvOE.Rows[i].Cells["Item_Rate"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@Location", defloc);
                                     cmd.Parameters.AddWithValue("@Session", session);
                                     cmd.Parameters.AddWithValue("@Firm", firm);
                                     cmd.Parameters.AddWithValue("@Order_Type", cmbOType.Text.Trim());
                                     // The grid's SGST columns go to VT and VT_Value and its CGST
                                     // columns to ST and ST_Value. The header follows the same
                                     // mapping with txtSGST and txtCGST.
                                     cmd.Parameters.AddWithValue("@VT", dgvOE.Rows[i].Cells["SGST_Per"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@VT_Value", dgvOE.Rows[i].Cells["SGST_Value"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@ST", dgvOE.Rows[i].Cells["CGST_Per"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@ST_Value", dgvOE.Rows[i].Cells["CGST_Value"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@MRP", dgvOE.Rows[i].Cells["Item_MRP"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@ITYPE", dgvOE.Rows[i].Cells["INTYPE"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@CessPer", dgvOE.Rows[i].Cells["CESS_Per"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@CessAmt", dgvOE.Rows[i].Cells["CESS_Value"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@SalePerson", dgvOE.Rows[i].Cells["Sale_Person"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@SPCommPer", dgvOE.Rows[i].Cells["COMM_Per"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@SPCommAmt", dgvOE.Rows[i].Cells["COMM_Value"].FormattedValue.ToString());
                                     // Both purchase-cost cells, the supplier code and the
                                     // purchase tax are copied onto the line row as they appear in
                                     // the grid.
                                     cmd.Parameters.AddWithValue("@Pur_Cost", dgvOE.Rows[i].Cells["PurCost_L"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@APur_Cost", dgvOE.Rows[i].Cells["PurCost_A"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@IBSuppCode", dgvOE.Rows[i].Cells["Supplier_Code"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@Pur_GST", dgvOE.Rows[i].Cells["Pur_Tax"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@SUOM", dgvOE.Rows[i].Cells["S_UOM"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@MUOM", dgvOE.Rows[i].Cells["M_UOM"].FormattedValue.ToString());
                                     // The U_C cell must hold a decimal. An empty cell throws
                                     // here, and the rows already inserted are rolled back.
                                     cmd.Parameters.AddWithValue("@UC", Convert.ToDecimal(dgvOE.Rows[i].Cells["U_C"].FormattedValue.ToString()));
                                     cmd.Parameters.AddWithValue("@UnitType", dgvOE.Rows[i].Cells["UNIT_TYPE"].FormattedValue.ToString());
                                     cmd.ExecuteNonQuery();
                                 }
                             }
                             else
                             {
                                 // The stock-tracking loop writes the same line row as the loop
                                 // above. In the same iteration it adjusts stock and records BOM
                                 // consumption for that row, so a failure on any row rolls back
                                 // every row and adjustment before it.
                                 for (int i = 0; i <= dgvOE.Rows.Count - 1; i++)
                                 {
                                     string sinsert = "insert into APOS_OrderBooking(S_No,Order_No,Prefix,Item_Code,Item_Description,Quantity,SubTotal,Discount_Percentage,Rate,VAT_Percentage,Discount,VAT,Taxable_Amt,NonTax_Amt,Tax_Code,NetAmount,SerialNo,POS_Code,DPOS,Date,Order_Status,Type,FreeWith,Cust_Code,Item_Rate,Location,Session,Firm,Order_Type,VT,VT_Value,ST,ST_Value,MRP,ITYPE,CessPer,CessAmt,SalePerson,SPCommPer,SPCommAmt,Pur_Cost,APur_Cost,IBSuppCode,Pur_GST,SUOM,MUOM,UC,UnitType)" +
                                         "values(@S_No,@Order_No,@Prefix,@Item_Code,@Item_Description,@Quantity,@SubTotal,@Discount_Percentage,@Rate,@VAT_Percentage,@Discount,@VAT,@Taxable_Amt,@NonTax_Amt,@Tax_Code,@NetAmount,@SerialNo,@POS_Code,@DPOS,@Date,@Order_Status,@Type,@FreeWith,@Cust_Code,@Item_Rate,@Location,@Session,@Firm,@Order_Type,@VT,@VT_Value,@ST,@ST_Value,@MRP,@ITYPE,@CessPer,@CessAmt,@SalePerson,@SPCommPer,@SPCommAmt,@Pur_Cost,@APur_Cost,@IBSuppCode,@Pur_GST,@SUOM,@MUOM,@UC,@UnitType)";
                                     cmd = new SqlCommand(sinsert, con, tran);
                                     cmd.Parameters.AddWithValue("@S_No", dgvOE.Rows[i].Cells["S_No"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@Order_No", txtOrderNo.Text.Trim());
                                     cmd.Parameters.AddWithValue("@Prefix", serprefix);
                                     cmd.Parameters.AddWithValue("@Item_Code", dgvOE.Rows[i].Cells["Item_Code"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@Item_Description", dgvOE.Rows[i].Cells["Item_Description"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@Quantity", dgvOE.Rows[i].Cells["Item_Qty"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@SubTotal", dgvOE.Rows[i].Cells["Sub_Total"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@Discount_Percentage", dgvOE.Rows[i].Cells["Discount_Percentage"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@VAT_Percentage", dgvOE.Rows[i].Cells["Tax_Percentage"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@Discount", dgvOE.Rows[i].Cells["Discount"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@VAT", dgvOE.Rows[i].Cells["Tax"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@Taxable_Amt", dgvOE.Rows[i].Cells["Taxable_Amt"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@NonTax_Amt", dgvOE.Rows[i].Cells["NonTax_Amt"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@Rate", dgvOE.Rows[i].Cells["Sub_Rate"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@Tax_Code", dgvOE.Rows[i].Cells["Tax_Code"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@NetAmount", dgvOE.Rows[i].Cells["Net_Amount"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@SerialNo", dgvOE.Rows[i].Cells["Serial_No"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@Date", Convert.ToDateTime(date));
                                     cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                                     cmd.Parameters.AddWithValue("@DPOS", cmbPOS.Text.Trim());
                                     cmd.Parameters.AddWithValue("@Order_Status", "P");
                                     cmd.Parameters.AddWithValue("@Type", dgvOE.Rows[i].Cells["Item_Type"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@FreeWith", dgvOE.Rows[i].Cells["Free_With"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@Cust_Code", txtCustCode.Text.Trim());
                                     cmd.Parameters.AddWithValue("@Item_Rate", dgvOE.Rows[i].Cells["Item_Rate"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@Location", defloc);
                                     cmd.Parameters.AddWithValue("@Session", session);
                                     cmd.Parameters.AddWithValue("@Firm", firm);
                                     cmd.Parameters.AddWithValue("@Order_Type", cmbOType.Text.Trim());
                                     cmd.Parameters.AddWithValue("@VT", dgvOE.Rows[i].Cells["SGST_Per"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@VT_Value", dgvOE.Rows[i].Cells["SGST_Value"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@ST", dgvOE.Rows[i].Cells["CGST_Per"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@ST_Value", dgvOE.Rows[i].Cells["CGST_Value"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@MRP", dgvOE.Rows[i].Cells["Item_MRP"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@ITYPE", dgvOE.Rows[i].Cells["INTYPE"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@CessPer", dgvOE.Rows[i].Cells["CESS_Per"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@CessAmt", dgvOE.Rows[i].Cells["CESS_Value"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@SalePerson", dgvOE.Rows[i].Cells["Sale_Person"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@SPCommPer", dgvOE.Rows[i].Cells["COMM_Per"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@SPCommAmt", dgvOE.Rows[i].Cells["COMM_Value"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@Pur_Cost", dgvOE.Rows[i].Cells["PurCost_L"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@APur_Cost", dgvOE.Rows[i].Cells["PurCost_A"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@IBSuppCode", dgvOE.Rows[i].Cells["Supplier_Code"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@Pur_GST", dgvOE.Rows[i].Cells["Pur_Tax"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@SUOM", dgvOE.Rows[i].Cells["S_UOM"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@MUOM", dgvOE.Rows[i].Cells["M_UOM"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@UC", Convert.ToDecimal(dgvOE.Rows[i].Cells["U_C"].FormattedValue.ToString()));
                                     cmd.Parameters.AddWithValue("@UnitType", dgvOE.Rows[i].Cells["UNIT_TYPE"].FormattedValue.ToString());
                                     cmd.ExecuteNonQuery();

                                     // The stock procedure is called twice per row, first with
                                     // Action "1" and then with "2". The same quantity is passed
                                     // for @imfqoh, @imqoh and @imfreeqty.
                                     cmd = new SqlCommand("SP_MANAGEOBQOH", con, tran);
                                     cmd.CommandType = CommandType.StoredProcedure;
                                     // Both stock calls send the row quantity as text in three
                                     // parameters and U_C as a decimal. The item's MRP goes only
                                     // to these two stock calls, not to the BOM call below.
                                     cmd.Parameters.AddWithValue("@Action", "1");
                                     cmd.Parameters.AddWithValue("@Item_Code", dgvOE.Rows[i].Cells["Item_Code"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@imfqoh", dgvOE.Rows[i].Cells["Item_Qty"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@imqoh", dgvOE.Rows[i].Cells["Item_Qty"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@imfreeqty", dgvOE.Rows[i].Cells["Item_Qty"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@ItemType", dgvOE.Rows[i].Cells["Item_Type"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@MRP", dgvOE.Rows[i].Cells["Item_MRP"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@UC", Convert.ToDecimal(dgvOE.Rows[i].Cells["U_C"].FormattedValue));
                                     cmd.Parameters.AddWithValue("@UnitType", dgvOE.Rows[i].Cells["UNIT_TYPE"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@SameMRP", samemrp);
                                     cmd.Parameters.AddWithValue("@Location", defloc);
                                     cmd.Parameters.AddWithValue("@Firm", firm);
                                     cmd.ExecuteNonQuery();

                                     cmd = new SqlCommand("SP_MANAGEOBQOH", con, tran);
                                     cmd.CommandType = CommandType.StoredProcedure;
                                     cmd.Parameters.AddWithValue("@Action", "2");
                                     cmd.Parameters.AddWithValue("@Item_Code", dgvOE.Rows[i].Cells["Item_Code"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@imfqoh", dgvOE.Rows[i].Cells["Item_Qty"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@imqoh", dgvOE.Rows[i].Cells["Item_Qty"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@imfreeqty", dgvOE.Rows[i].Cells["Item_Qty"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@ItemType", dgvOE.Rows[i].Cells["Item_Type"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@MRP", dgvOE.Rows[i].Cells["Item_MRP"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@UC", Convert.ToDecimal(dgvOE.Rows[i].Cells["U_C"].FormattedValue));
                                     cmd.Parameters.AddWithValue("@UnitType", dgvOE.Rows[i].Cells["UNIT_TYPE"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@SameMRP", samemrp);
                                     cmd.Parameters.AddWithValue("@Location", defloc);
                                     cmd.Parameters.AddWithValue("@Firm", firm);
                                     cmd.ExecuteNonQuery();

                                     // BOM consumption is recorded against the order number as
                                     // @BillNo, together with the machine name mname.
                                     cmd = new SqlCommand("SP_MANAGEBOM", con, tran);
                                     cmd.CommandType = CommandType.StoredProcedure;
                                     cmd.Parameters.AddWithValue("@Action", "1");
                                     // activesalesbom, samemrp and mname are form-level values
                                     // passed straight through. Unlike the two stock calls above,
                                     // the BOM call also receives the POS code and the session.
                                     cmd.Parameters.AddWithValue("@ActiveSalesBOM", activesalesbom);
                                     cmd.Parameters.AddWithValue("@Item_Code", dgvOE.Rows[i].Cells["Item_Code"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@imfqoh", dgvOE.Rows[i].Cells["Item_Qty"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@imqoh", dgvOE.Rows[i].Cells["Item_Qty"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@imfreeqty", dgvOE.Rows[i].Cells["Item_Qty"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@ItemType", dgvOE.Rows[i].Cells["Item_Type"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@UC", Convert.ToDecimal(dgvOE.Rows[i].Cells["U_C"].FormattedValue));
                                     cmd.Parameters.AddWithValue("@UnitType", dgvOE.Rows[i].Cells["UNIT_TYPE"].FormattedValue.ToString());
                                     cmd.Parameters.AddWithValue("@SameMRP", samemrp);
                                     cmd.Parameters.AddWithValue("@MachName", mname);
                                     cmd.Parameters.AddWithValue("@BillNo", txtOrderNo.Text.Trim());
                                     cmd.Parameters.AddWithValue("@Date", Convert.ToDateTime(date));
                                     cmd.Parameters.AddWithValue("@POSCode", getposcode);
                                     cmd.Parameters.AddWithValue("@Location", defloc);
                                     cmd.Parameters.AddWithValue("@Firm", firm);
                                     cmd.Parameters.AddWithValue("@Session", session);
                                     cmd.ExecuteNonQuery();
                                 }
                             }

                             // One header row per order holds the totals, the per-tender split,
                             // the settlement type and the advance.
                             string sinsert1 = "insert into APOS_OrderPrint(POS_Code,DPOS,SubTotal,Amount,Discount,VAT,Order_No,Prefix,Date,Taxable_Amt,NonTax_Amt,Order_Status,Sett_Mode,Mul_SettMode,Cash,Credit_Card,Cust_Credit,Cheque,Cheque_No,CBank_Name,Transfer_Amt,Transaction_No,TBank_Name,ACR,Member_Credit,MemParty_Credit,Staff_Credit,Paid_Coupon,Coupon_Code,Loyality_Card,Wallet,Offer,PAYTM,GPAY,PHONEPE,UPI,AmazonPay,BharatPe,Sett_Date,Sett_Type,Sett_OrderAmt,Delivery_Message,Billing_Instruction,Advance_Amt,Cust_Code,Location,Session,Firm,Order_Type,Service_ChargeAmt,Service_ChargePer,VT_Value,ST_Value,IGST,Cess,Round_Value,OSale_Person,COrderType,Cashier,IsDB)" +
                                 "values(@POS_Code,@DPOS,@SubTotal,@Amount,@Discount,@VAT,@Order_No,@Prefix,@Date,@Taxable_Amt,@NonTax_Amt,@Order_Status,@Sett_Mode,@Mul_SettMode,@Cash,@Credit_Card,@Cust_Credit,@Cheque,@Cheque_No,@CBank_Name,@Transfer_Amt,@Transaction_No,@TBank_Name,@ACR,@Member_Credit,@MemParty_Credit,@Staff_Credit,@Paid_Coupon,@Coupon_Code,@Loyality_Card,@Wallet,@Offer,@PAYTM,@GPAY,@PHONEPE,@UPI,@AmazonPay,@BharatPe,@Sett_Date,@Sett_Type,@Sett_OrderAmt,@Delivery_Message,@Billing_Instruction,@Advance_Amt,@Cust_Code,@Location,@Session,@Firm,@Order_Type,@Service_ChargeAmt,@Service_ChargePer,@VT_Value,@ST_Value,@IGST,@Cess,@Round_Value,@OSale_Person,@COrderType,@Cashier,@IsDB)";
                             // The header insert runs after all line rows, inside the same
                             // transaction, so a failure here also removes the line rows and any
                             // stock changes made for them. Its totals come from the summary text
                             // boxes, not from summing the grid.
                             cmd = new SqlCommand(sinsert1, con, tran);
                             cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                             cmd.Parameters.AddWithValue("@DPOS", cmbPOS.Text.Trim());
                             cmd.Parameters.AddWithValue("@SubTotal", txtSTotal.Text.Trim());
                             cmd.Parameters.AddWithValue("@Amount", txtNAmount.Text.Trim());
                             cmd.Parameters.AddWithValue("@Discount", txtDiscount.Text.Trim());
                             cmd.Parameters.AddWithValue("@VAT", txtVAT.Text.Trim());
                             cmd.Parameters.AddWithValue("@Order_No", txtOrderNo.Text.Trim());
                             cmd.Parameters.AddWithValue("@Prefix", serprefix);
                             cmd.Parameters.AddWithValue("@Date", Convert.ToDateTime(date));
                             cmd.Parameters.AddWithValue("@Taxable_Amt", txtTaxAmt.Text.Trim());
                             // NonTax_Amt takes the nonTaxAmt field. SubTotal, Amount, Discount,
                             // VAT and Taxable_Amt, by contrast, come from text boxes.
                             cmd.Parameters.AddWithValue("@NonTax_Amt", nonTaxAmt);
                             cmd.Parameters.AddWithValue("@Order_Status", "P");
                             cmd.Parameters.AddWithValue("@Sett_Mode", settmode);
                             cmd.Parameters.AddWithValue("@Mul_SettMode", msmode);
                             cmd.Parameters.AddWithValue("@Cash", cashpayment);
                             cmd.Parameters.AddWithValue("@Credit_Card", ccredit);
                             cmd.Parameters.AddWithValue("@Cust_Credit", custcredit);
                             cmd.Parameters.AddWithValue("@Cheque", cheque);
                             // The cheque number, cheque bank, transaction number, bank name and
                             // coupon code are written as the fields hold them. None of the
                             // settlement branches above assigns them.
                             cmd.Parameters.AddWithValue("@Cheque_No", chequeno);
                             cmd.Parameters.AddWithValue("@CBank_Name", chqbankname);
                             cmd.Parameters.AddWithValue("@Transfer_Amt", tranamt);
                             cmd.Parameters.AddWithValue("@Transaction_No", transactionno);
                             cmd.Parameters.AddWithValue("@TBank_Name", banknm);
                             cmd.Parameters.AddWithValue("@ACR", acr);
                             cmd.Parameters.AddWithValue("@Member_Credit", membercredit);
                             cmd.Parameters.AddWithValue("@MemParty_Credit", mpcredit);
                             cmd.Parameters.AddWithValue("@Staff_Credit", staffcredit);
                             cmd.Parameters.AddWithValue("@Paid_Coupon", pbcoupon);
                             cmd.Parameters.AddWithValue("@Coupon_Code", couponcode);
                             cmd.Parameters.AddWithValue("@Loyality_Card", llcard);
                             // This handler always writes Wallet and Offer as "0.00", on insert
                             // and on update alike. The day book also receives "0.00" for Wallet.
                             cmd.Parameters.AddWithValue("@Wallet", "0.00");
                             cmd.Parameters.AddWithValue("@Offer", "0.00");
                             cmd.Parameters.AddWithValue("@PAYTM", paytm);
                             cmd.Parameters.AddWithValue("@GPAY", gpay);
                             cmd.Parameters.AddWithValue("@PHONEPE", phonepe);
                             cmd.Parameters.AddWithValue("@UPI", upi);
                             cmd.Parameters.AddWithValue("@AmazonPay", amazonpay);
                             cmd.Parameters.AddWithValue("@BharatPe", bharatpe);
                             cmd.Parameters.AddWithValue("@Sett_Date", Convert.ToDateTime(date));
                             cmd.Parameters.AddWithValue("@Sett_Type", setttype);
                             cmd.Parameters.AddWithValue("@Sett_OrderAmt", settamount);
                             cmd.Parameters.AddWithValue("@Delivery_Message", txtDMsg.Text.Trim());
                             cmd.Parameters.AddWithValue("@Billing_Instruction", txtBInst.Text.Trim());
                             // Advance_Amt stores the raw total text, while Sett_OrderAmt stores
                             // the value formatted to two decimals. For example "150" is stored as
                             // "150" and as "150.00".
                             cmd.Parameters.AddWithValue("@Advance_Amt", string.IsNullOrEmpty(txtTotalAmount.Text.Trim()) ? "0.00" : txtTotalAmount.Text.Trim());
                             cmd.Parameters.AddWithValue("@Cust_Code", txtCustCode.Text.Trim());
                             cmd.Parameters.AddWithValue("@Location", defloc);
                             cmd.Parameters.AddWithValue("@Session", session);
                             cmd.Parameters.AddWithValue("@Firm", firm);
                             cmd.Parameters.AddWithValue("@Order_Type", cmbOType.Text.Trim());
                             // The service-charge values are doubles, unlike the text values
                             // around them, so AddWithValue sends them as float parameters.
                             cmd.Parameters.AddWithValue("@Service_ChargeAmt", chrgamt);
                             cmd.Parameters.AddWithValue("@Service_ChargePer", chrgper);
                             cmd.Parameters.AddWithValue("@VT_Value", txtSGST.Text.Trim());
                             cmd.Parameters.AddWithValue("@ST_value", txtCGST.Text.Trim());
                             cmd.Parameters.AddWithValue("@IGST", txtIGST.Text.Trim());
                             cmd.Parameters.AddWithValue("@Cess", txtCess.Text.Trim());
                             // getroundvalue is written with two decimals.
                             cmd.Parameters.AddWithValue("@Round_Value", getroundvalue.ToString("0.00"));
                             cmd.Parameters.AddWithValue("@OSale_Person", txtSalePerson.Text.Trim());
                             // COrderType comes from cmbOrderType, a different combo from the
                             // cmbOType used for Order_Type. It is set only on insert; the modify
                             // update does not touch it.
                             cmd.Parameters.AddWithValue("@COrderType", cmbOrderType.Text.Trim());
                             cmd.Parameters.AddWithValue("@Cashier", cashier);
                             // The boolean is sent as a bit. The same checkbox then decides
                             // whether a day-book receipt is written. On modify, it decides
                             // whether that receipt is updated or marked Cancelled.
                             cmd.Parameters.AddWithValue("@IsDB", chkISDB.Checked);
                             cmd.ExecuteNonQuery();

                             // Stores the customer and delivery details for the order. Cust_Name
                             // is the title and the name joined by a space.
                             string sinsert3 = "insert into APOS_CustOrder(POS_Code,DPOS,Order_No,Cust_Code,Cust_Name,Address,EmailId,Mobile_No,OB_Date,OB_Time,OD_Date,OD_Time,Location,Session,Firm) values(@POS_Code,@DPOS,@Order_No,@Cust_Code,@Cust_Name,@Address,@EmailId,@Mobile_No,@OB_Date,@OB_Time,@OD_Date,@OD_Time,@Location,@Session,@Firm)";
                             // The customer-order row shares the order number and POS code with
                             // the header. Neither the modify nor the cancel path in this handler
                             // touches it, so it keeps the values from booking.
                             cmd = new SqlCommand(sinsert3, con, tran);
                             cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                             cmd.Parameters.AddWithValue("@DPOS", cmbPOS.Text.Trim());
                             cmd.Parameters.AddWithValue("@Order_No", txtOrderNo.Text.Trim());
                             cmd.Parameters.AddWithValue("@Cust_Code", txtCustCode.Text.Trim());
                             // Title and name are trimmed separately and joined with one space.
                             // Title "Mr" and name "A" give "Mr A", and an empty title gives " A"
                             // with a leading space.
                             cmd.Parameters.AddWithValue("@Cust_Name", cmbTitle.Text.Trim() + " " + txtCustName.Text.Trim());
                             // The Address column receives the city, and EmailId on the next line
                             // receives the GSTIN text.
                             cmd.Parameters.AddWithValue("@Address", cmbCity.Text.Trim());
                             cmd.Parameters.AddWithValue("@EmailId", txtGSTIN.Text.Trim());
                             cmd.Parameters.AddWithValue("@Mobile_No", txtCustPhoneNo.Text.Trim());
                             // The booking and delivery dates are parsed again from their pickers'
                             // text. The times are stored as the raw picker text, with the booking
                             // time untrimmed and the delivery time trimmed.
                             cmd.Parameters.AddWithValue("@OB_Date", Convert.ToDateTime(dateOB.Text));
                             cmd.Parameters.AddWithValue("@OB_Time", timeOB.Text);
                             cmd.Parameters.AddWithValue("@OD_Date", Convert.ToDateTime(dateOD.Text));
                             cmd.Parameters.AddWithValue("@OD_Time", timeOD.Text.Trim());
                             cmd.Parameters.AddWithValue("@Location", defloc);
                             cmd.Parameters.AddWithValue("@Session", session);
                             cmd.Parameters.AddWithValue("@Firm", firm);
                             cmd.ExecuteNonQuery();

                             // The day-book receipt is written only when chkISDB is checked. Its
                             // Narration is the order number, which is how the modify and cancel
                             // steps find it again.
                             if (chkISDB.Checked)
                             {
                                 // GETRECEIPTCURRSERIES receives the open transaction and runs
                                 // before the procedure call. prefno, read right after as
                                 // @Reference_No, is not assigned anywhere in this handler.
                                 GETRECEIPTCURRSERIES(tran);
                                 cmd = new SqlCommand("DAYBOOKRECORD", con, tran);
                                 cmd.CommandType = CommandType.StoredProcedure;
                                 cmd.Parameters.AddWithValue("@Action", "ORDERDAYBOOKINSERT");
                                 cmd.Parameters.AddWithValue("@Date", Convert.ToDateTime(date));
                                 cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                                 cmd.Parameters.AddWithValue("@DPOS", cmbPOS.Text.Trim());
                                 // Order receipts use DayBook_Type "Receipt", the same type the
                                 // modify update passes.
                                 cmd.Parameters.AddWithValue("@DayBook_Type", "Receipt");
                                 cmd.Parameters.AddWithValue("@Reference_No", prefno);
                                 cmd.Parameters.AddWithValue("@Settlement_Mode", settmode);
                                 cmd.Parameters.AddWithValue("@DayBook_Head", setttype);
                                 cmd.Parameters.AddWithValue("@Cash", cashpayment);
                                 // Tender amounts map onto the day book's own parameter names:
                                 // ccredit is sent as CBCard and custcredit as Credit. Member,
                                 // member-party and staff credit are not passed to the day book at
                                 // all.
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
                                 cmd.Parameters.AddWithValue("@NonTaxAmt", nonTaxAmt);
                                 cmd.Parameters.AddWithValue("@TaxableAmt", txtTaxAmt.Text.Trim());
                                 cmd.Parameters.AddWithValue("@Tax", txtVAT.Text.Trim());
                                 cmd.Parameters.AddWithValue("@VT_Value", txtSGST.Text.Trim());
                                 cmd.Parameters.AddWithValue("@ST_Value", txtCGST.Text.Trim());
                                 cmd.Parameters.AddWithValue("@IGST", txtIGST.Text.Trim());
                                 cmd.Parameters.AddWithValue("@Cess", txtCess.Text.Trim());
                                 // The day-book Amount is settamount, the two-decimal value,
                                 // rather than the raw advance text that the header stores as
                                 // Advance_Amt.
                                 cmd.Parameters.AddWithValue("@Amount", settamount);
                                 // Pay, tender and balance amounts are fixed at zero for order
                                 // receipts.
                                 cmd.Parameters.AddWithValue("@Pay_Amount", "0.00");
                                 cmd.Parameters.AddWithValue("@Tender_Amt", "0.00");
                                 cmd.Parameters.AddWithValue("@Balance_Amt", "0.00");
                                 cmd.Parameters.AddWithValue("@Status", orderstatus);
                                 cmd.Parameters.AddWithValue("@Narration", txtOrderNo.Text.Trim());
                                 cmd.Parameters.AddWithValue("@Cashier", cashier);
                                 // Every order receipt sends the credit-note number empty and its
                                 // amount as "0.00".
                                 cmd.Parameters.AddWithValue("@CNNo", "");
                                 cmd.Parameters.AddWithValue("@CNAmt", "0.00");
                                 cmd.Parameters.AddWithValue("@Location", defloc);
                                 cmd.Parameters.AddWithValue("@Session", session);
                                 cmd.Parameters.AddWithValue("@Firm", firm);
                                 cmd.ExecuteNonQuery();
                             }

                             // cntno holds the trimmed phone number. It is used below as the
                             // mobile number only when a new customer is inserted; the update for
                             // an existing customer does not pass it.
                             cntno = txtCustPhoneNo.Text.Trim();
                             cid = "";
                             // An existing customer (rbtnCUSTM) has their title, name, city and
                             // GSTIN refreshed from this form.
                             if (rbtnCUSTM.Checked)
                             {
                                 // Runs inside the transaction, so a failed customer update also
                                 // undoes the order just written. The mobile number is not among
                                 // its parameters.
                                 cmd = new SqlCommand("CUSTOMERRECORD", con, tran);
                                 cmd.CommandType = CommandType.StoredProcedure;
                                 cmd.Parameters.AddWithValue("@Action", "CUSTORDERUPDATE");
                                 cmd.Parameters.AddWithValue("@Cust_Code", txtCustCode.Text.Trim());
                                 cmd.Parameters.AddWithValue("@Title", cmbTitle.Text.Trim());
                                 cmd.Parameters.AddWithValue("@Cust_Name", txtCustName.Text.Trim());
                                 cmd.Parameters.AddWithValue("@Cust_City", cmbCity.Text.Trim());
                                 cmd.Parameters.AddWithValue("@Cust_TINNO", txtGSTIN.Text.Trim());
                                 cmd.ExecuteNonQuery();
                             }

                             // A new customer is created only when scatbill is "Y" and the
                             // new-customer option is selected, with fixed default values for
                             // membership and status.
                             if (scatbill == "Y" && rbtnCUSTN.Checked)
                             {
                                 // GETCUSTCURRSERIES receives the open transaction and runs before
                                 // txtCustCode is read for the insert. The line rows, header and
                                 // customer-order row above were already written with the value
                                 // txtCustCode held before this call.
                                 GETCUSTCURRSERIES(tran);

                                 cmd = new SqlCommand("CUSTOMERRECORD", con, tran);
                                 cmd.CommandType = CommandType.StoredProcedure;
                                 cmd.Parameters.AddWithValue("@Action", "CUSTORDERINSERT");
                                 cmd.Parameters.AddWithValue("@Cust_Code", txtCustCode.Text.Trim());
                                 // Several values are fixed for every customer created here:
                                 // source "D - Direct", date-of-birth type "NO", not the default
                                 // customer, zero due days, member type SILVER, and zero value,
                                 // points and previous value.
                                 cmd.Parameters.AddWithValue("@Cust_Source", "D - Direct");
                                 cmd.Parameters.AddWithValue("@Title", cmbTitle.Text.Trim());
                                 cmd.Parameters.AddWithValue("@Cust_Name", txtCustName.Text.Trim());
                                 cmd.Parameters.AddWithValue("@Cust_City", cmbCity.Text.Trim());
                                 cmd.Parameters.AddWithValue("@Cust_MobileNo", cntno);
                                 cmd.Parameters.AddWithValue("@Cust_Identifier", txtCard.Text.Trim());
                                 cmd.Parameters.AddWithValue("@Cust_TINNO", txtGSTIN.Text.Trim());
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
                                 cmd.ExecuteNonQuery();
                             }

                             // Commit makes every write of this booking permanent at once.
                             // Afterwards tran.Connection is null. If the log, the sale-info
                             // lookup or printing then throws, the catch blocks show the error and
                             // reset the form, but the order stays saved.
                             tran.Commit();
                             // Closed right after Commit. Later steps either open it themselves
                             // or, like the sale-info fill, let the adapter open and close it.
                             con.Close();

                             //----OPERATIONAL LOG-----//
                             CAPTUREOPERATIONALLOG("ADD");

                             // The grid's row headers and first column are made visible again
                             // after the log entry with action ADD is captured, and before any
                             // printing.
                             dgvOE.RowHeadersVisible = true;
                             dgvOE.Columns[0].Visible = true;
                             // The print settings are read after Commit, on the closed connection,
                             // which the adapter's Fill opens and closes again. The lookup is
                             // keyed by POS code and firm only.
                             string sselect1 = "select Order_Copies,Order_Printing,Order_Type from APOS_SaleInfo where POS_Code=@POS_Code and Firm=@Firm";
                             da = new SqlDataAdapter(sselect1, con);
                             da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                             da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                             ds = new DataSet();
                             da.Fill(ds, "APOS_SaleInfo");
                             // If no sale-info row exists, copies, billprint and optype keep their
                             // previous values.
                             if (ds.Tables["APOS_SaleInfo"].Rows.Count > 0)
                             {
                                 // A NULL Order_Copies reads as an empty string, and
                                 // Convert.ToInt32 then throws. The failure lands in the general
                                 // catch after the order is already committed.
                                 copies = Convert.ToInt32(ds.Tables["APOS_SaleInfo"].Rows[0]["Order_Copies"].ToString());
                                 billprint = ds.Tables["APOS_SaleInfo"].Rows[0]["Order_Printing"].ToString();
                                 optype = ds.Tables["APOS_SaleInfo"].Rows[0]["Order_Type"].ToString();
                             }

                             // Assigned before the print prompt, so GETPRINT, if chosen, runs with
                             // the value from this save.
                             Header = setttype;
                             // The print prompt appears only when Order_Printing is "Y". The form
                             // is reset in every case.
                             if (billprint == "Y")
                             {
                                 // On the OK path GETPRINT runs before GETRESET, so printing can
                                 // still read the form and the fields from this save. Cancel, or
                                 // closing the dialog, goes straight to the reset.
                                 if (MessageBox.Show("DO YOU WANT TO PRINT", "PRINT INFORMATION", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                                 {
                                     GETPRINT();
                                     GETRESET();
                                 }
                                 else
                                 {
                                     GETRESET();
                                 }
                             }
                             else
                             {
                                 GETRESET();
                             }

                         }
                     }
                     else
                     {
                         // Reached when SP_CHECKDBCONFIG returns anything other than "Allow".
                         // Nothing has been written and the form is not reset.
                         MessageBox.Show("You can't create more than " + tn + " Bill...For further please contact to administrator...https://posvendor.example...");
                     }
                 }

                 // Modify keeps the original order date (orderdate) on the line rows and uses the
                 // current date only for settlement.
                 if (type == "M")
                 {
                     // Unlike a new booking, modify checks the order number before the GSTIN and
                     // runs no limit check. GETORDERCURRSERIES is not called, so the order keeps
                     // the number and prefix it was stored with.
                     if (string.IsNullOrEmpty(getposcode))
                     {
                         tooltip.ToolTipTitle = "Empty";
                         tooltip.Show("Please Select POS Code", cmbPOS);
                         cmbPOS.Focus();
                     }
                     else if (string.IsNullOrEmpty(txtOrderNo.Text.Trim()))
                     {
                         // Shows a tooltip on the order-number box, where a new booking shows a
                         // message box for the same case.
                         tooltip.ToolTipTitle = "Empty";
                         tooltip.Show("Order/Estimate No. Should not Empty", txtOrderNo);
                         txtOrderNo.Focus();
                     }
                     else if (!ValidateGSTIN(txtGSTIN.Text.Trim()))
                     {
                         tooltip.ToolTipTitle = "Wrong Input";
                         tooltip.Show("Please Enter GSTIN in correct format", txtGSTIN);
                         txtGSTIN.Focus();
                     }
                     else if (Convert.ToDateTime(dateOB.Text) > Convert.ToDateTime(dateOD.Text))
                     {
                         // As for a new booking, same-day delivery is allowed and only an earlier
                         // delivery date is refused. Nothing is open yet, so there is nothing to
                         // roll back.
                         MessageBox.Show("Order delivery date should not be less than order booking date");
                     }
                     else
                     {
                         // The transaction spans removing the old lines, any stock reversal, the
                         // re-insert, the header update and the day-book step. A failure in any of
                         // them restores the order as it was.
                         con.Open();
                         tran = con.BeginTransaction();
                         // Without stock tracking, the old rows are deleted one at a time by item
                         // and serial number, and then the grid is inserted again.
                         if (eqohonbook == "False")
                         {
                             // The old rows are fetched with the same five-part key the deletes
                             // use: order number, POS code, location, session and firm.
                             sselect = "select Item_Code,S_No,Quantity from APOS_OrderBooking where  Order_No=@Order_No and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
                             da = new SqlDataAdapter(sselect, con);
                             da.SelectCommand.Parameters.AddWithValue("@Order_No", txtOrderNo.Text.Trim());
                             da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                             da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                             da.SelectCommand.Parameters.AddWithValue("@Session", session);
                             da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                             dt = new DataTable();
                             // The select runs on a connection that now has a pending transaction.
                             // Its command must therefore carry tran, or SqlClient throws before
                             // the fill.
                             da.SelectCommand.Transaction = tran;
                             da.Fill(dt);
                             // One delete runs per fetched row. When two rows share an item code
                             // and serial number, the first delete removes both and the second
                             // affects no rows, which is not an error.
                             foreach (DataRow var in dt.AsEnumerable())
                             {
                                 string sdeletequantity = "delete from APOS_OrderBooking where Item_Code=@Item_Code and S_No=@S_No and Order_No=@Order_No and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
                                 cmd = new SqlCommand(sdeletequantity, con, tran);
                                 cmd.Parameters.AddWithValue("@Item_Code", var["Item_Code"].ToString());
                                 cmd.Parameters.AddWithValue("@S_No", var["S_No"].ToString());
                                 cmd.Parameters.AddWithValue("@Order_No", txtOrderNo.Text.Trim());
                                 cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                                 cmd.Parameters.AddWithValue("@Location", defloc);
                                 cmd.Parameters.AddWithValue("@Session", session);
                                 cmd.Parameters.AddWithValue("@Firm", firm);
                                 cmd.ExecuteNonQuery();
                             }

                             // The grid is written back in full, and every row gets status "P"
                             // whatever status the old rows had.
                             for (int i = 0; i <= dgvOE.Rows.Count - 1; i++)
                             {
                                 string sinsert = "insert into APOS_OrderBooking(S_No,Order_No,Prefix,Item_Code,Item_Description,Quantity,SubTotal,Discount_Percentage,Rate,VAT_Percentage,Discount,VAT,Taxable_Amt,NonTax_Amt,Tax_Code,NetAmount,SerialNo,POS_Code,DPOS,Date,Order_Status,Type,FreeWith,Cust_Code,Item_Rate,Location,Session,Firm,Order_Type,VT,VT_Value,ST,ST_Value,MRP,ITYPE,CessPer,CessAmt,SalePerson,SPCommPer,SPCommAmt,Pur_Cost,APur_Cost,IBSuppCode,Pur_GST,SUOM,MUOM,UC,UnitType)" +
                                     "values(@S_No,@Order_No,(select top 1 Prefix from APOS_OrderPrint where Order_No=@Order_No and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm),@Item_Code,@Item_Description,@Quantity,@SubTotal,@Discount_Percentage,@Rate,@VAT_Percentage,@Discount,@VAT,@Taxable_Amt,@NonTax_Amt,@Tax_Code,@NetAmount,@SerialNo,@POS_Code,@DPOS,@Date,@Order_Status,@Type,@FreeWith,@Cust_Code,@Item_Rate,@Location,@Session,@Firm,@Order_Type,@VT,@VT_Value,@ST,@ST_Value,@MRP,@ITYPE,@CessPer,@CessAmt,@SalePerson,@SPCommPer,@SPCommAmt,@Pur_Cost,@APur_Cost,@IBSuppCode,@Pur_GST,@SUOM,@MUOM,@UC,@UnitType)";
                                 // Prefix is not taken from serprefix here. A subquery reads it
                                 // from the existing header row, which the update below never
                                 // changes. If no header row matches, the subquery yields NULL; if
                                 // several match, top 1 picks one of them.
                                 cmd = new SqlCommand(sinsert, con, tran);
                                 cmd.Parameters.AddWithValue("@S_No", dgvOE.Rows[i].Cells["S_No"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@Order_No", txtOrderNo.Text.Trim());
                                 cmd.Parameters.AddWithValue("@Item_Code", dgvOE.Rows[i].Cells["Item_Code"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@Item_Description", dgvOE.Rows[i].Cells["Item_Description"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@Quantity", dgvOE.Rows[i].Cells["Item_Qty"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@SubTotal", dgvOE.Rows[i].Cells["Sub_Total"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@Discount_Percentage", dgvOE.Rows[i].Cells["Discount_Percentage"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@VAT_Percentage", dgvOE.Rows[i].Cells["Tax_Percentage"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@Discount", dgvOE.Rows[i].Cells["Discount"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@VAT", dgvOE.Rows[i].Cells["Tax"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@Taxable_Amt", dgvOE.Rows[i].Cells["Taxable_Amt"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@NonTax_Amt", dgvOE.Rows[i].Cells["NonTax_Amt"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@Rate", dgvOE.Rows[i].Cells["Sub_Rate"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@Tax_Code", dgvOE.Rows[i].Cells["Tax_Code"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@NetAmount", dgvOE.Rows[i].Cells["Net_Amount"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@SerialNo", dgvOE.Rows[i].Cells["Serial_No"].FormattedValue.ToString());
                                 // orderdate keeps the original booking date on every re-inserted
                                 // row. It is parsed inside the transaction, so unparseable text
                                 // rolls back the deletes already done.
                                 cmd.Parameters.AddWithValue("@Date", Convert.ToDateTime(orderdate));
                                 cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                                 cmd.Parameters.AddWithValue("@DPOS", cmbPOS.Text.Trim());
                                 cmd.Parameters.AddWithValue("@Order_Status", "P");
                                 cmd.Parameters.AddWithValue("@Type", dgvOE.Rows[i].Cells["Item_Type"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@FreeWith", dgvOE.Rows[i].Cells["Free_With"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@Cust_Code", txtCustCode.Text.Trim());
                                 cmd.Parameters.AddWithValue("@Item_Rate", dgvOE.Rows[i].Cells["Item_Rate"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@Location", defloc);
                                 cmd.Parameters.AddWithValue("@Session", session);
                                 cmd.Parameters.AddWithValue("@Firm", firm);
                                 cmd.Parameters.AddWithValue("@Order_Type", cmbOType.Text.Trim());
                                 cmd.Parameters.AddWithValue("@VT", dgvOE.Rows[i].Cells["SGST_Per"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@VT_Value", dgvOE.Rows[i].Cells["SGST_Value"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@ST", dgvOE.Rows[i].Cells["CGST_Per"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@ST_Value", dgvOE.Rows[i].Cells["CGST_Value"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@MRP", dgvOE.Rows[i].Cells["Item_MRP"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@ITYPE", dgvOE.Rows[i].Cells["INTYPE"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@CessPer", dgvOE.Rows[i].Cells["CESS_Per"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@CessAmt", dgvOE.Rows[i].Cells["CESS_Value"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@SalePerson", dgvOE.Rows[i].Cells["Sale_Person"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@SPCommPer", dgvOE.Rows[i].Cells["COMM_Per"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@SPCommAmt", dgvOE.Rows[i].Cells["COMM_Value"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@Pur_Cost", dgvOE.Rows[i].Cells["PurCost_L"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@APur_Cost", dgvOE.Rows[i].Cells["PurCost_A"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@IBSuppCode", dgvOE.Rows[i].Cells["Supplier_Code"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@Pur_GST", dgvOE.Rows[i].Cells["Pur_Tax"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@SUOM", dgvOE.Rows[i].Cells["S_UOM"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@MUOM", dgvOE.Rows[i].Cells["M_UOM"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@UC", Convert.ToDecimal(dgvOE.Rows[i].Cells["U_C"].FormattedValue.ToString()));
                                 cmd.Parameters.AddWithValue("@UnitType", dgvOE.Rows[i].Cells["UNIT_TYPE"].FormattedValue.ToString());
                                 // Only the line row is inserted in this branch; no stock or BOM
                                 // procedure runs for it.
                                 cmd.ExecuteNonQuery();

                             }
                         }
                         else
                         {
                             // With stock tracking, the procedures that reverse stock and BOM use
                             // only the order number. They must therefore run before the delete
                             // below removes the rows they read.
                             cmd = new SqlCommand("SP_MANAGEOBBMQOH", con, tran);
                             cmd.CommandType = CommandType.StoredProcedure;
                             // The two reversal calls pass the same arguments and differ only in
                             // @Action, mirroring the two stock calls made per row at booking
                             // time.
                             cmd.Parameters.AddWithValue("@Action", "1");
                             cmd.Parameters.AddWithValue("@Order_No", txtOrderNo.Text.Trim());
                             cmd.Parameters.AddWithValue("@SameMRP", samemrp);
                             cmd.Parameters.AddWithValue("@MachName", mname);
                             cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                             cmd.Parameters.AddWithValue("@Location", defloc);
                             cmd.Parameters.AddWithValue("@Session", session);
                             cmd.Parameters.AddWithValue("@Firm", firm);
                             cmd.ExecuteNonQuery();

                             cmd = new SqlCommand("SP_MANAGEOBBMQOH", con, tran);
                             cmd.CommandType = CommandType.StoredProcedure;
                             cmd.Parameters.AddWithValue("@Action", "2");
                             cmd.Parameters.AddWithValue("@Order_No", txtOrderNo.Text.Trim());
                             cmd.Parameters.AddWithValue("@SameMRP", samemrp);
                             cmd.Parameters.AddWithValue("@MachName", mname);
                             cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                             cmd.Parameters.AddWithValue("@Location", defloc);
                             cmd.Parameters.AddWithValue("@Session", session);
                             cmd.Parameters.AddWithValue("@Firm", firm);
                             cmd.ExecuteNonQuery();

                             // The BOM reversal passes the literal item type "Billed" rather than
                             // each row's type. It keys on the order number together with POS
                             // code, location, firm and session.
                             cmd = new SqlCommand("SP_MANAGEOBBMBOM", con, tran);
                             cmd.CommandType = CommandType.StoredProcedure;
                             cmd.Parameters.AddWithValue("@Action", "1");
                             cmd.Parameters.AddWithValue("@ItemType", "Billed");
                             cmd.Parameters.AddWithValue("@SameMRP", samemrp);
                             cmd.Parameters.AddWithValue("@MachName", mname);
                             cmd.Parameters.AddWithValue("@OrderNo", txtOrderNo.Text.Trim());
                             cmd.Parameters.AddWithValue("@POSCode", getposcode);
                             cmd.Parameters.AddWithValue("@Location", defloc);
                             cmd.Parameters.AddWithValue("@Firm", firm);
                             cmd.Parameters.AddWithValue("@Session", session);
                             cmd.ExecuteNonQuery();

                             // Removes all line rows of the order before the grid is re-inserted.
                             string sdeletequantity = "delete from APOS_OrderBooking where Order_No=@Order_No and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
                             // Unlike the branch without stock tracking, all lines are removed
                             // with one delete on the five-part key, not one delete per fetched
                             // row.
                             cmd = new SqlCommand(sdeletequantity, con, tran);
                             cmd.Parameters.AddWithValue("@Action", "BILLDELETE");
                             cmd.Parameters.AddWithValue("@Order_No", txtOrderNo.Text.Trim());
                             cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                             cmd.Parameters.AddWithValue("@Location", defloc);
                             cmd.Parameters.AddWithValue("@Session", session);
                             cmd.Parameters.AddWithValue("@Firm", firm);
                             cmd.ExecuteNonQuery();

                             // Clears the BOM consumption recorded for this order number, so the
                             // insert loop below can record it again.
                             cmd = new SqlCommand("SP_DELETECONSUMEBOM", con, tran);
                             cmd.CommandType = CommandType.StoredProcedure;
                             cmd.Parameters.AddWithValue("@Action", "DELETEBOMITEM");
                             cmd.Parameters.AddWithValue("@Bill_No", txtOrderNo.Text.Trim());
                             cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                             cmd.Parameters.AddWithValue("@Location", defloc);
                             cmd.Parameters.AddWithValue("@Session", session);
                             cmd.Parameters.AddWithValue("@Firm", firm);
                             cmd.ExecuteNonQuery();

                             // Runs the same insert as the branch without stock tracking, followed
                             // per row by the stock and BOM calls below. Here those procedures are
                             // SP_MANAGEOBMQOH and SP_MANAGEOBBOM, not the ones used when booking
                             // a new order.
                             for (int i = 0; i <= dgvOE.Rows.Count - 1; i++)
                             {
                                 string sinsert = "insert into APOS_OrderBooking(S_No,Order_No,Prefix,Item_Code,Item_Description,Quantity,SubTotal,Discount_Percentage,Rate,VAT_Percentage,Discount,VAT,Taxable_Amt,NonTax_Amt,Tax_Code,NetAmount,SerialNo,POS_Code,DPOS,Date,Order_Status,Type,FreeWith,Cust_Code,Item_Rate,Location,Session,Firm,Order_Type,VT,VT_Value,ST,ST_Value,MRP,ITYPE,CessPer,CessAmt,SalePerson,SPCommPer,SPCommAmt,Pur_Cost,APur_Cost,IBSuppCode,Pur_GST,SUOM,MUOM,UC,UnitType)" +
                                        "values(@S_No,@Order_No,(select top 1 Prefix from APOS_OrderPrint where Order_No=@Order_No and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm),@Item_Code,@Item_Description,@Quantity,@SubTotal,@Discount_Percentage,@Rate,@VAT_Percentage,@Discount,@VAT,@Taxable_Amt,@NonTax_Amt,@Tax_Code,@NetAmount,@SerialNo,@POS_Code,@DPOS,@Date,@Order_Status,@Type,@FreeWith,@Cust_Code,@Item_Rate,@Location,@Session,@Firm,@Order_Type,@VT,@VT_Value,@ST,@ST_Value,@MRP,@ITYPE,@CessPer,@CessAmt,@SalePerson,@SPCommPer,@SPCommAmt,@Pur_Cost,@APur_Cost,@IBSuppCode,@Pur_GST,@SUOM,@MUOM,@UC,@UnitType)";
                                 cmd = new SqlCommand(sinsert, con, tran);
                                 cmd.Parameters.AddWithValue("@S_No", dgvOE.Rows[i].Cells["S_No"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@Order_No", txtOrderNo.Text.Trim());
                                 cmd.Parameters.AddWithValue("@Item_Code", dgvOE.Rows[i].Cells["Item_Code"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@Item_Description", dgvOE.Rows[i].Cells["Item_Description"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@Quantity", dgvOE.Rows[i].Cells["Item_Qty"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@SubTotal", dgvOE.Rows[i].Cells["Sub_Total"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@Discount_Percentage", dgvOE.Rows[i].Cells["Discount_Percentage"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@VAT_Percentage", dgvOE.Rows[i].Cells["Tax_Percentage"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@Discount", dgvOE.Rows[i].Cells["Discount"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@VAT", dgvOE.Rows[i].Cells["Tax"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@Taxable_Amt", dgvOE.Rows[i].Cells["Taxable_Amt"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@NonTax_Amt", dgvOE.Rows[i].Cells["NonTax_Amt"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@Rate", dgvOE.Rows[i].Cells["Sub_Rate"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@Tax_Code", dgvOE.Rows[i].Cells["Tax_Code"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@NetAmount", dgvOE.Rows[i].Cells["Net_Amount"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@SerialNo", dgvOE.Rows[i].Cells["Serial_No"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@Date", Convert.ToDateTime(orderdate));
                                 cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                                 cmd.Parameters.AddWithValue("@DPOS", cmbPOS.Text.Trim());
                                 cmd.Parameters.AddWithValue("@Order_Status", "P");
                                 cmd.Parameters.AddWithValue("@Type", dgvOE.Rows[i].Cells["Item_Type"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@FreeWith", dgvOE.Rows[i].Cells["Free_With"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@Cust_Code", txtCustCode.Text.Trim());
                                 cmd.Parameters.AddWithValue("@Item_Rate", dgvOE.Rows[i].Cells["Item_Rate"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@Location", defloc);
                                 cmd.Parameters.AddWithValue("@Session", session);
                                 cmd.Parameters.AddWithValue("@Firm", firm);
                                 cmd.Parameters.AddWithValue("@Order_Type", cmbOType.Text.Trim());
                                 cmd.Parameters.AddWithValue("@VT", dgvOE.Rows[i].Cells["SGST_Per"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@VT_Value", dgvOE.Rows[i].Cells["SGST_Value"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@ST", dgvOE.Rows[i].Cells["CGST_Per"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@ST_Value", dgvOE.Rows[i].Cells["CGST_Value"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@MRP", dgvOE.Rows[i].Cells["Item_MRP"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@ITYPE", dgvOE.Rows[i].Cells["INTYPE"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@CessPer", dgvOE.Rows[i].Cells["CESS_Per"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@CessAmt", dgvOE.Rows[i].Cells["CESS_Value"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@SalePerson", dgvOE.Rows[i].Cells["Sale_Person"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@SPCommPer", dgvOE.Rows[i].Cells["COMM_Per"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@SPCommAmt", dgvOE.Rows[i].Cells["COMM_Value"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@Pur_Cost", dgvOE.Rows[i].Cells["PurCost_L"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@APur_Cost", dgvOE.Rows[i].Cells["PurCost_A"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@IBSuppCode", dgvOE.Rows[i].Cells["Supplier_Code"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@Pur_GST", dgvOE.Rows[i].Cells["Pur_Tax"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@SUOM", dgvOE.Rows[i].Cells["S_UOM"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@MUOM", dgvOE.Rows[i].Cells["M_UOM"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@UC", Convert.ToDecimal(dgvOE.Rows[i].Cells["U_C"].FormattedValue.ToString()));
                                 cmd.Parameters.AddWithValue("@UnitType", dgvOE.Rows[i].Cells["UNIT_TYPE"].FormattedValue.ToString());
                                 cmd.ExecuteNonQuery();

                                 // For each re-inserted row, stock is reapplied with Action "1"
                                 // then "2", and BOM consumption is recorded against the booking
                                 // date.
                                 cmd = new SqlCommand("SP_MANAGEOBMQOH", con, tran);
                                 cmd.CommandType = CommandType.StoredProcedure;
                                 cmd.Parameters.AddWithValue("@Action", "1");
                                 // These parameters read the cell's Value rather than its
                                 // FormattedValue. A cell whose Value is null throws
                                 // NullReferenceException on ToString, and the general catch turns
                                 // that into a rollback of the whole modify.
                                 cmd.Parameters.AddWithValue("@Item_Code", dgvOE.Rows[i].Cells["Item_Code"].Value.ToString());
                                 cmd.Parameters.AddWithValue("@imfqoh", dgvOE.Rows[i].Cells["Item_Qty"].Value.ToString());
                                 cmd.Parameters.AddWithValue("@imqoh", dgvOE.Rows[i].Cells["Item_Qty"].Value.ToString());
                                 cmd.Parameters.AddWithValue("@imfreeqty", dgvOE.Rows[i].Cells["Item_Qty"].Value.ToString());
                                 cmd.Parameters.AddWithValue("@ItemType", dgvOE.Rows[i].Cells["Item_Type"].Value.ToString());
                                 cmd.Parameters.AddWithValue("@MRP", dgvOE.Rows[i].Cells["Item_MRP"].Value.ToString());
                                 cmd.Parameters.AddWithValue("@UC", Convert.ToDecimal(dgvOE.Rows[i].Cells["U_C"].FormattedValue));
                                 cmd.Parameters.AddWithValue("@UnitType", dgvOE.Rows[i].Cells["UNIT_TYPE"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@SameMRP", samemrp);
                                 cmd.Parameters.AddWithValue("@Location", defloc);
                                 cmd.Parameters.AddWithValue("@Firm", firm);
                                 cmd.ExecuteNonQuery();

                                 cmd = new SqlCommand("SP_MANAGEOBMQOH", con, tran);
                                 cmd.CommandType = CommandType.StoredProcedure;
                                 cmd.Parameters.AddWithValue("@Action", "2");
                                 cmd.Parameters.AddWithValue("@Item_Code", dgvOE.Rows[i].Cells["Item_Code"].Value.ToString());
                                 cmd.Parameters.AddWithValue("@imfqoh", dgvOE.Rows[i].Cells["Item_Qty"].Value.ToString());
                                 cmd.Parameters.AddWithValue("@imqoh", dgvOE.Rows[i].Cells["Item_Qty"].Value.ToString());
                                 cmd.Parameters.AddWithValue("@imfreeqty", dgvOE.Rows[i].Cells["Item_Qty"].Value.ToString());
                                 cmd.Parameters.AddWithValue("@ItemType", dgvOE.Rows[i].Cells["Item_Type"].Value.ToString());
                                 cmd.Parameters.AddWithValue("@MRP", dgvOE.Rows[i].Cells["Item_MRP"].Value.ToString());
                                 cmd.Parameters.AddWithValue("@UC", Convert.ToDecimal(dgvOE.Rows[i].Cells["U_C"].FormattedValue));
                                 cmd.Parameters.AddWithValue("@UnitType", dgvOE.Rows[i].Cells["UNIT_TYPE"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@SameMRP", samemrp);
                                 cmd.Parameters.AddWithValue("@Location", defloc);
                                 cmd.Parameters.AddWithValue("@Firm", firm);
                                 cmd.ExecuteNonQuery();

                                 // BOM consumption for the re-inserted row goes through
                                 // SP_MANAGEOBBOM. It uses the same @Action "1" and the same
                                 // parameter set that SP_MANAGEBOM receives when booking.
                                 cmd = new SqlCommand("SP_MANAGEOBBOM", con, tran);
                                 cmd.CommandType = CommandType.StoredProcedure;
                                 cmd.Parameters.AddWithValue("@Action", "1");
                                 cmd.Parameters.AddWithValue("@ActiveSalesBOM", activesalesbom);
                                 cmd.Parameters.AddWithValue("@Item_Code", dgvOE.Rows[i].Cells["Item_Code"].Value.ToString());
                                 cmd.Parameters.AddWithValue("@imfqoh", dgvOE.Rows[i].Cells["Item_Qty"].Value.ToString());
                                 cmd.Parameters.AddWithValue("@imqoh", dgvOE.Rows[i].Cells["Item_Qty"].Value.ToString());
                                 cmd.Parameters.AddWithValue("@imfreeqty", dgvOE.Rows[i].Cells["Item_Qty"].Value.ToString());
                                 cmd.Parameters.AddWithValue("@ItemType", dgvOE.Rows[i].Cells["Item_Type"].Value.ToString());
                                 cmd.Parameters.AddWithValue("@UC", Convert.ToDecimal(dgvOE.Rows[i].Cells["U_C"].FormattedValue));
                                 cmd.Parameters.AddWithValue("@UnitType", dgvOE.Rows[i].Cells["UNIT_TYPE"].FormattedValue.ToString());
                                 cmd.Parameters.AddWithValue("@SameMRP", samemrp);
                                 cmd.Parameters.AddWithValue("@MachName", mname);
                                 cmd.Parameters.AddWithValue("@BillNo", txtOrderNo.Text.Trim());
                                 cmd.Parameters.AddWithValue("@Date", Convert.ToDateTime(dateOB.Text));
                                 cmd.Parameters.AddWithValue("@POSCode", getposcode);
                                 cmd.Parameters.AddWithValue("@Location", defloc);
                                 cmd.Parameters.AddWithValue("@Firm", firm);
                                 cmd.Parameters.AddWithValue("@Session", session);
                                 cmd.ExecuteNonQuery();
                             }
                         }

                         // The header row is updated in place. MCashier records the cashier who
                         // made the change. The key is order number, POS, location, session and
                         // firm.
                         string supdate = "update APOS_OrderPrint set DPOS=@DPOS,SubTotal=@SubTotal,Amount=@Amount,Discount=@Discount,VAT=@VAT,Taxable_Amt=@Taxable_Amt,NonTax_Amt=@NonTax_Amt,Sett_Mode=@Sett_Mode,Mul_SettMode=@Mul_SettMode,Cash=@Cash,Credit_Card=@Credit_Card,Cust_Credit=@Cust_Credit,Cheque=@Cheque,Cheque_No=@Cheque_No,CBank_Name=@CBank_Name,Transfer_Amt=@Transfer_Amt,Transaction_No=@Transaction_No,TBank_Name=@TBank_Name,ACR=@ACR,Member_Credit=@Member_Credit,MemParty_Credit=@MemParty_Credit,Staff_Credit=@Staff_Credit,Paid_Coupon=@Paid_Coupon,Coupon_Code=@Coupon_Code,Loyality_Card=@Loyality_Card,Wallet=@Wallet,Offer=@Offer,PAYTM=@PAYTM,GPAY=@GPAY,PHONEPE=@PHONEPE,UPI=@UPI,AmazonPay=@AmazonPay,BharatPe=@BharatPe,Sett_Date=@Sett_Date,Sett_Type=@Sett_Type,Sett_OrderAmt=@Sett_OrderAmt,Delivery_Message=@Delivery_Message,Billing_Instruction=@Billing_Instruction,Advance_Amt=@Advance_Amt,Cust_Code=@Cust_Code,Order_Type=@Order_Type,Service_ChargeAmt=@Service_ChargeAmt,Service_ChargePer=@Service_ChargePer,VT_Value=@VT_Value,ST_Value=@ST_Value,IGST=@IGST,Cess=@Cess,Round_Value=@Round_Value,OSale_Person=@OSale_Person,MCashier=@MCashier,IsDB=@IsDB where Order_No=@Order_No and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
                         // The update leaves Order_No, Prefix, Date, Order_Status, COrderType and
                         // Cashier as they were. The columns it does name are overwritten with the
                         // current form values.
                         cmd = new SqlCommand(supdate, con, tran);
                         cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                         cmd.Parameters.AddWithValue("@DPOS", cmbPOS.Text.Trim());
                         cmd.Parameters.AddWithValue("@SubTotal", txtSTotal.Text.Trim());
                         cmd.Parameters.AddWithValue("@Amount", txtNAmount.Text.Trim());
                         cmd.Parameters.AddWithValue("@Discount", txtDiscount.Text.Trim());
                         cmd.Parameters.AddWithValue("@VAT", txtVAT.Text.Trim());
                         cmd.Parameters.AddWithValue("@Order_No", txtOrderNo.Text.Trim());
                         cmd.Parameters.AddWithValue("@Taxable_Amt", txtTaxAmt.Text.Trim());
                         cmd.Parameters.AddWithValue("@NonTax_Amt", nonTaxAmt);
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
                         // Sett_Date takes the current order date from dateOrder, while the
                         // re-inserted line rows keep orderdate.
                         cmd.Parameters.AddWithValue("@Sett_Date", Convert.ToDateTime(date));
                         cmd.Parameters.AddWithValue("@Sett_Type", setttype);
                         cmd.Parameters.AddWithValue("@Sett_OrderAmt", settamount);
                         cmd.Parameters.AddWithValue("@Delivery_Message", txtDMsg.Text.Trim());
                         cmd.Parameters.AddWithValue("@Billing_Instruction", txtBInst.Text.Trim());
                         cmd.Parameters.AddWithValue("@Advance_Amt", string.IsNullOrEmpty(txtTotalAmount.Text.Trim()) ? "0.00" : txtTotalAmount.Text.Trim());
                         cmd.Parameters.AddWithValue("@Cust_Code", txtCustCode.Text.Trim());
                         cmd.Parameters.AddWithValue("@Location", defloc);
                         cmd.Parameters.AddWithValue("@Session", session);
                         cmd.Parameters.AddWithValue("@Firm", firm);
                         cmd.Parameters.AddWithValue("@Order_Type", cmbOType.Text.Trim());
                         // chrgamt and chrgper are not recomputed on the modify path. They are
                         // written with whatever values the fields hold at this point.
                         cmd.Parameters.AddWithValue("@Service_ChargeAmt", chrgamt);
                         cmd.Parameters.AddWithValue("@Service_ChargePer", chrgper);
                         cmd.Parameters.AddWithValue("@VT_Value", txtSGST.Text.Trim());
                         cmd.Parameters.AddWithValue("@ST_value", txtCGST.Text.Trim());
                         cmd.Parameters.AddWithValue("@IGST", txtIGST.Text.Trim());
                         cmd.Parameters.AddWithValue("@Cess", txtCess.Text.Trim());
                         cmd.Parameters.AddWithValue("@Round_Value", getroundvalue.ToString("0.00"));
                         cmd.Parameters.AddWithValue("@OSale_Person", txtSalePerson.Text.Trim());
                         cmd.Parameters.AddWithValue("@MCashier", cashier);
                         // IsDB is overwritten with the current checkbox state just before the
                         // day-book branch reads the same checkbox, so header and day book agree
                         // once committed.
                         cmd.Parameters.AddWithValue("@IsDB", chkISDB.Checked);
                         cmd.ExecuteNonQuery();


                         // If the day-book flag is still set, the receipt is updated. If the flag
                         // was cleared, every day-book entry narrated with this order number is
                         // marked Cancelled.
                         if (chkISDB.Checked)
                         {
                             // ORDERDAYBOOKUPDATE receives the order number as Narration, along
                             // with POS code, location, session and firm. It gets no reference
                             // number. The tender split and taxes are the same values as in the
                             // header update.
                             cmd = new SqlCommand("DAYBOOKRECORD", con, tran);
                             cmd.CommandType = CommandType.StoredProcedure;
                             cmd.Parameters.AddWithValue("@Action", "ORDERDAYBOOKUPDATE");
                             cmd.Parameters.AddWithValue("@Date", Convert.ToDateTime(date));
                             cmd.Parameters.AddWithValue("@DayBook_Type", "Receipt");
                             cmd.Parameters.AddWithValue("@Settlement_Mode", settmode);
                             cmd.Parameters.AddWithValue("@DayBook_Head", setttype);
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
                             // Only Pay_Amount is sent as zero here. The tender and balance
                             // amounts passed on insert are not part of this call.
                             cmd.Parameters.AddWithValue("@Pay_Amount", "0.00");
                             cmd.Parameters.AddWithValue("@Status", orderstatus);
                             cmd.Parameters.AddWithValue("@DPOS", cmbPOS.Text.Trim());
                             cmd.Parameters.AddWithValue("@CNNo", "");
                             cmd.Parameters.AddWithValue("@CNAmt", "0.00");
                             cmd.Parameters.AddWithValue("@Narration", txtOrderNo.Text.Trim());
                             cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                             cmd.Parameters.AddWithValue("@Location", defloc);
                             cmd.Parameters.AddWithValue("@Session", session);
                             cmd.Parameters.AddWithValue("@Firm", firm);
                             cmd.ExecuteNonQuery();
                         }
                         else
                         {
                             // Clearing the day-book box during a modify marks the receipt
                             // Cancelled rather than deleting it. The header's IsDB has already
                             // been set false above.
                             string supdate1 = "update APOS_DayBook_Management set Status=@Status where Narration=@Narration and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
                             cmd = new SqlCommand(supdate1, con, tran);
                             cmd.Parameters.AddWithValue("@Status", "Cancelled");
                             cmd.Parameters.AddWithValue("@Narration", txtOrderNo.Text.Trim());
                             cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                             cmd.Parameters.AddWithValue("@Location", defloc);
                             cmd.Parameters.AddWithValue("@Session", session);
                             cmd.Parameters.AddWithValue("@Firm", firm);
                             cmd.ExecuteNonQuery();
                         }

                         // Commit happens only after the header and day book are done. The log
                         // entry and success message come after it, outside the transaction. A
                         // failure in the log is therefore reported by the catch even though the
                         // change is saved.
                         tran.Commit();
                         con.Close();

                         //----OPERATIONAL LOG-----//
                         CAPTUREOPERATIONALLOG("MODIFY");

                         MessageBox.Show("Order Modified Sucessfully");
                         GETRESET();
                     }
                 }

                 // Cancel keeps all rows and only marks them. Line rows and the header get
                 // Order_Status "C", and day-book entries become "Cancelled".
                 if (type == "C")
                 {
                     // Cancel checks only the POS code and order number. It validates neither
                     // GSTIN nor dates and uses no transaction.
                     if (string.IsNullOrEmpty(getposcode))
                     {
                         tooltip.ToolTipTitle = "Empty";
                         tooltip.Show("Please Select POS Code", cmbPOS);
                         cmbPOS.Focus();
                     }
                     else if (string.IsNullOrEmpty(txtOrderNo.Text.Trim()))
                     {
                         tooltip.ToolTipTitle = "Empty";
                         tooltip.Show("Order/Estimate No. Should not Empty", txtOrderNo);
                         txtOrderNo.Focus();
                     }
                     else
                     {
                         // Stock and BOM are reversed only when stock was taken at booking time.
                         if (eqohonbook == "True")
                         {
                             // The test here is for exactly "True", so any other eqohonbook value
                             // skips the reversal. Booking and modify, by contrast, treat every
                             // value except "False" as stock-tracked. The three reversal calls are
                             // the same ones used when modifying with stock tracking.
                             cmd = new SqlCommand("SP_MANAGEOBBMQOH", con);
                             cmd.CommandType = CommandType.StoredProcedure;
                             cmd.Parameters.AddWithValue("@Action", "1");
                             cmd.Parameters.AddWithValue("@Order_No", txtOrderNo.Text.Trim());
                             cmd.Parameters.AddWithValue("@SameMRP", samemrp);
                             cmd.Parameters.AddWithValue("@MachName", mname);
                             cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                             cmd.Parameters.AddWithValue("@Location", defloc);
                             cmd.Parameters.AddWithValue("@Session", session);
                             cmd.Parameters.AddWithValue("@Firm", firm);
                             // Each statement opens con, runs and closes it on its own. If one
                             // fails, the ones before it stay applied, because tran is still null
                             // and the catch has nothing to roll back.
                             con.Open();
                             cmd.ExecuteNonQuery();
                             con.Close();

                             cmd = new SqlCommand("SP_MANAGEOBBMQOH", con);
                             cmd.CommandType = CommandType.StoredProcedure;
                             cmd.Parameters.AddWithValue("@Action", "2");
                             cmd.Parameters.AddWithValue("@Order_No", txtOrderNo.Text.Trim());
                             cmd.Parameters.AddWithValue("@SameMRP", samemrp);
                             cmd.Parameters.AddWithValue("@MachName", mname);
                             cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                             cmd.Parameters.AddWithValue("@Location", defloc);
                             cmd.Parameters.AddWithValue("@Session", session);
                             cmd.Parameters.AddWithValue("@Firm", firm);
                             con.Open();
                             cmd.ExecuteNonQuery();
                             con.Close();

                             cmd = new SqlCommand("SP_MANAGEOBBMBOM", con);
                             cmd.CommandType = CommandType.StoredProcedure;
                             cmd.Parameters.AddWithValue("@Action", "1");
                             cmd.Parameters.AddWithValue("@ItemType", "Billed");
                             cmd.Parameters.AddWithValue("@SameMRP", samemrp);
                             cmd.Parameters.AddWithValue("@MachName", mname);
                             cmd.Parameters.AddWithValue("@OrderNo", txtOrderNo.Text.Trim());
                             cmd.Parameters.AddWithValue("@POSCode", getposcode);
                             cmd.Parameters.AddWithValue("@Location", defloc);
                             cmd.Parameters.AddWithValue("@Firm", firm);
                             cmd.Parameters.AddWithValue("@Session", session);
                             con.Open();
                             cmd.ExecuteNonQuery();
                             con.Close();
                         }

                         // Line rows are marked, not deleted, so the order can still be read with
                         // status "C". The key is the same five-part key that modify uses.
                         string supdate = "update APOS_OrderBooking set Order_Status=@Order_Status where  Order_No=@Order_No and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
                         cmd = new SqlCommand(supdate, con);
                         cmd.Parameters.AddWithValue("@Order_Status", "C");
                         cmd.Parameters.AddWithValue("@Order_No", txtOrderNo.Text.Trim());
                         cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                         cmd.Parameters.AddWithValue("@Location", defloc);
                         cmd.Parameters.AddWithValue("@Session", session);
                         cmd.Parameters.AddWithValue("@Firm", firm);
                         con.Open();
                         cmd.ExecuteNonQuery();
                         // Each status update opens and closes con around its own ExecuteNonQuery,
                         // so each one takes effect as soon as it runs.
                         con.Close();

                         // The header gets the same "C" status as its line rows, keyed on the same
                         // five columns.
                         string supdate2 = "update APOS_OrderPrint set Order_Status=@Order_Status where Order_No=@Order_No and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
                         cmd = new SqlCommand(supdate2, con);
                         cmd.Parameters.AddWithValue("@Order_Status", "C");
                         cmd.Parameters.AddWithValue("@Order_No", txtOrderNo.Text.Trim());
                         cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                         cmd.Parameters.AddWithValue("@Location", defloc);
                         cmd.Parameters.AddWithValue("@Session", session);
                         cmd.Parameters.AddWithValue("@Firm", firm);
                         con.Open();
                         cmd.ExecuteNonQuery();
                         con.Close();

                         // Every day-book entry narrated with this order number is marked
                         // Cancelled, whether or not the order had its day-book flag set. If no
                         // entry exists, the update affects no rows.
                         string supdate1 = "update APOS_DayBook_Management set Status=@Status where Narration=@Narration and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
                         cmd = new SqlCommand(supdate1, con);
                         cmd.Parameters.AddWithValue("@Status", "Cancelled");
                         cmd.Parameters.AddWithValue("@Narration", txtOrderNo.Text.Trim());
                         cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                         cmd.Parameters.AddWithValue("@Location", defloc);
                         cmd.Parameters.AddWithValue("@Session", session);
                         cmd.Parameters.AddWithValue("@Firm", firm);
                         con.Open();
                         cmd.ExecuteNonQuery();
                         con.Close();
                         // Sets the status of the BOM consumption for this order number instead of
                         // deleting it.
                         cmd = new SqlCommand("SP_DELETECONSUMEBOM", con);
                         cmd.CommandType = CommandType.StoredProcedure;
                         // This action runs on every cancel, including orders booked without stock
                         // tracking, for which booking in this handler recorded no BOM
                         // consumption.
                         cmd.Parameters.AddWithValue("@Action", "CSTATUSBOMITEM");
                         cmd.Parameters.AddWithValue("@Bill_No", txtOrderNo.Text.Trim());
                         cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                         cmd.Parameters.AddWithValue("@Location", defloc);
                         cmd.Parameters.AddWithValue("@Session", session);
                         cmd.Parameters.AddWithValue("@Firm", firm);
                         con.Open();
                         cmd.ExecuteNonQuery();
                         con.Close();
                         //----OPERATIONAL LOG-----//
                         CAPTUREOPERATIONALLOG("CANCEL");

                         // The success message and the reset come after the CANCEL log entry, once
                         // all four status changes have been applied.
                         MessageBox.Show("Order Cancelled Successfully");
                         GETRESET();
                     }
                 }
             }
             catch (SqlException sqlexception)
             {
                 // Rollback runs only while the transaction is still valid. tran.Connection is
                 // null after Commit or once the transaction is no longer valid, so an error after
                 // commit, or on the cancel path, shows the message without a rollback.
                 if (tran != null && tran.Connection != null) tran.Rollback();
                 // Database errors show their message under the caption "Error 7023". The
                 // connection is then closed and the form reset.
                 MessageBox.Show(sqlexception.Message, "Error 7023", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                 // Close does nothing on an already closed connection, so repeating it in the
                 // finally block raises no error.
                 con.Close();
                 // GETRESET also runs after a database error, so after any failure here the order
                 // has to be entered or loaded again.
                 GETRESET();
             }
             catch (Exception exception)
             {
                 // SqlException must be caught before Exception, because in the reverse order the
                 // compiler rejects the specific clause. Other failures, such as a FormatException
                 // from parsing an amount or date, end here under "Error 7028", with the same
                 // rollback, close and reset.
                 if (tran != null && tran.Connection != null) tran.Rollback();
                 MessageBox.Show(exception.Message, "Error 7028", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                 con.Close();
                 GETRESET();
             }
             finally
             {
                 // Closes the connection if an exception was thrown while it was open.
                 con.Close();
             }
         }
     }
 }
