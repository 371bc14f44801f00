/*
 * Cancels a bill, or reverses a bill's settlement, in SQL Server through the form's shared fields
 * con, cmd, da and ds. Nearly every statement is scoped by getposcode, defloc, session and firm.
 * Cancelling runs stock-related stored procedures, then marks the bill Cancelled in the billing,
 * print, day book and customer-settlement tables and saves customer details and a comment. Undoing
 * a settlement gives loyalty value back to the customer card, zeroes the payment columns and sets
 * the bill back to Pending. Each statement opens and closes con on its own with no transaction, so
 * when a step throws, the earlier steps stay applied. After either action the matching bill combo
 * box is reloaded and the inputs are cleared.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Linq;
namespace POS
{
    public partial class BillOperation : Form
    {
        /// <summary>
        /// Acts only when the selected tab's caption is exactly "Bill Cancellation"; on any other
        /// tab the handler only resets the cursor. The trimmed bill number is the key for every
        /// step: it is matched as Bill_No, as the AR receipt number and as the day book Narration.
        /// </summary>
        private void btrnBOk_Click(object sender, EventArgs e)
        {
            // The wait cursor stays on until one of the catch blocks or the last line of the
            // method resets it.
            Cursor.Current = Cursors.WaitCursor;
            if (tabControl1.SelectedTab.Text == "Bill Cancellation")
            {
                // An empty or whitespace-only selection shows a tooltip at the combo box and ends
                // the handler without touching the database.
                if (string.IsNullOrEmpty(cmbBBillNo.Text.Trim()))
                {
                    tooltip.ToolTipTitle = "Select"; tooltip.Show("Please Select Bill No.", cmbBBillNo);
                    cmbBBillNo.Focus();
                }
                else
                {
                    // The connection is closed after each statement, and the finally block closes
                    // it again in case a statement threw while it was open.
                    try
                    {
                        // SP_MANAGEBBMQOH runs twice with the same arguments, first with action 1
                        // and then with action 2, and this order is kept on every cancellation.
                        cmd = new SqlCommand("SP_MANAGEBBMQOH", con);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@Action", "1");
                        cmd.Parameters.AddWithValue("@Bill_No", cmbBBillNo.Text.Trim());
						cmd.Parameters.AddWithValue("@SameMRP", samemrp);
						cmd.Parameters.AddWithValue("@MachName", mname);
						cmd.Parameters.AddWithValue("@POS_Code", getposcode);
						cmd.Parameters.AddWithValue("@Location", defloc);						
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();
                        cmd = new SqlCommand("SP_MANAGEBBMQOH", con);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@Action", "2");
						cmd.Parameters.AddWithValue("@Bill_No", cmbBBillNo.Text.Trim());
						cmd.Parameters.AddWithValue("@SameMRP", samemrp);
						cmd.Parameters.AddWithValue("@MachName", mname);
						cmd.Parameters.AddWithValue("@POS_Code", getposcode);
						cmd.Parameters.AddWithValue("@Location", defloc);						
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();
						// This procedure takes @BillNo and @POSCode without underscores, unlike
						// SP_MANAGEBBMQOH; stored-procedure parameter names have to match the
						// procedure's own declarations.
						cmd = new SqlCommand("SP_MANAGEBBMBOM", con);
						cmd.CommandType = CommandType.StoredProcedure;
						cmd.Parameters.AddWithValue("@Action", "1");
						cmd.Parameters.AddWithValue("@ItemType", "Billed");
						cmd.Parameters.AddWithValue("@SameMRP", samemrp);
						cmd.Parameters.AddWithValue("@MachName", mname);
						cmd.Parameters.AddWithValue("@BillNo", cmbBBillNo.Text.Trim());
						cmd.Parameters.AddWithValue("@POSCode", getposcode);
						cmd.Parameters.AddWithValue("@Location", defloc);						
						cmd.Parameters.AddWithValue("@Firm", firm);
                        cmd.Parameters.AddWithValue("@Session", session);
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();
                        // The comparison ignores case, so "credit" or "ACR" enters this block, and
                        // so do a null or empty custsett, while a value such as "Cash" skips it.
                        if (custsett.Equals("ACR", StringComparison.InvariantCultureIgnoreCase) || custsett.Equals("Credit", StringComparison.InvariantCultureIgnoreCase) || string.IsNullOrEmpty(custsett))
                        {
                            // Only the settlement row's existence is checked here; this lookup and
                            // the update below filter by POS, session and firm but not by
                            // Location.
                            con.Open(); string query8 = "select AR_ReceiptNo from APOS_AR_CustSettlement where AR_ReceiptNo=@AR_ReceiptNo and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                            cmd = new SqlCommand(query8, con);
                            cmd.Parameters.AddWithValue("@AR_ReceiptNo", cmbBBillNo.Text.Trim());
                            cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                            cmd.Parameters.AddWithValue("@Session", session);
                            cmd.Parameters.AddWithValue("@Firm", firm);
                            // The reader is never read; HasRows is captured before con.Close(),
                            // which also closes the open reader so that the next command can run.
                            SqlDataReader dr5 = cmd.ExecuteReader();
                            bool hasrow12 = dr5.HasRows;
                            con.Close();
                            if (hasrow12)
                            {
                                string Updateact1 = "update APOS_AR_CustSettlement set Status='Cancelled' where AR_ReceiptNo=@AR_ReceiptNo and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                                cmd = new SqlCommand(Updateact1, con);
                                cmd.Parameters.AddWithValue("@AR_ReceiptNo", cmbBBillNo.Text.Trim());
                                cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                                cmd.Parameters.AddWithValue("@Session", session);
                                cmd.Parameters.AddWithValue("@Firm", firm);
                                con.Open();
                                cmd.ExecuteNonQuery();
                                con.Close();
                            }
                        }
                        // Marks the bill itself as Cancelled, scoped to the current location as
                        // well.
                        string query1 = "update APOS_Billing set Bill_Status=@Bill_Status where Bill_No=@Bill_No and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
                        cmd = new SqlCommand(query1, con);
                        cmd.Parameters.AddWithValue("@Bill_Status", "Cancelled");
                        cmd.Parameters.AddWithValue("@Bill_No", cmbBBillNo.Text.Trim());
                        cmd.Parameters.AddWithValue("@POS_Code", getposcode);
						cmd.Parameters.AddWithValue("@Location", defloc);						
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();
                        // Stamps the print record with the cancellation date and time, and this
                        // record is also the source of the pending-bill list that is reloaded
                        // below.
                        string query2 = "update APOS_BillPrint set Bill_Status=@Bill_Status,BillCancel_Date=@BCDATE,BillCancel_Time=@BCTIME where Bill_No=@Bill_No and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
                        cmd = new SqlCommand(query2, con);
                        cmd.Parameters.AddWithValue("@Bill_Status", "Cancelled");
                        // date is parsed with Convert.ToDateTime under the current culture; text
                        // that won't parse throws FormatException, which the general catch reports
                        // after the earlier updates have already been saved.
                        cmd.Parameters.AddWithValue("@BCDATE",Convert.ToDateTime(date));
                        // The time is stored as 24-hour text from the local clock, e.g. 2:05 pm
                        // becomes "14:05".
                        cmd.Parameters.AddWithValue("@BCTIME",(System.DateTime.Now.ToString("HH:mm")));
                        cmd.Parameters.AddWithValue("@Bill_No", cmbBBillNo.Text.Trim());
                        cmd.Parameters.AddWithValue("@POS_Code", getposcode);
						cmd.Parameters.AddWithValue("@Location", defloc);						
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();
                        // Calls SP_DELETECONSUMEBOM with the CSTATUSBOMITEM action for this bill.
                        cmd = new SqlCommand("SP_DELETECONSUMEBOM", con);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@Action", "CSTATUSBOMITEM");
                        cmd.Parameters.AddWithValue("@Bill_No", cmbBBillNo.Text.Trim());
                        cmd.Parameters.AddWithValue("@POS_Code", getposcode);
						cmd.Parameters.AddWithValue("@Location", defloc);						
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();
                        // Day book entries carry the bill number in Narration, and every entry
                        // with that narration for this POS and location is marked Cancelled.
                        string query3= "update APOS_DayBook_Management set Status='Cancelled' where Narration=@Narration and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
                        cmd = new SqlCommand(query3, con);
                        cmd.Parameters.AddWithValue("@Narration", cmbBBillNo.Text.Trim());
                        cmd.Parameters.AddWithValue("@POS_Code", getposcode);
						cmd.Parameters.AddWithValue("@Location", defloc);						
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();
                        // Overwrites the bill's customer code, name and comment with the cancel
                        // tab's text boxes; empty boxes store empty strings.
                        string query4 = "update APOS_CustBill set Cust_Code=@Cust_Code,Cust_Name=@Cust_Name,Comments=@Comments where Bill_No=@Bill_No and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
                        cmd = new SqlCommand(query4, con);
                        cmd.Parameters.AddWithValue("@Cust_Code", txtBCId.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_Name", txtBCustName.Text.Trim());
                        cmd.Parameters.AddWithValue("@Comments", txtComment.Text.Trim());
                        cmd.Parameters.AddWithValue("@Bill_No", cmbBBillNo.Text.Trim());
                        cmd.Parameters.AddWithValue("@POS_Code", getposcode);
						cmd.Parameters.AddWithValue("@Location", defloc);						
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();
                        // Users at level "T" or "Admin" get back every pending bill; any other
                        // level gets only the bills dated on the form's date.
                        if (userlevel == "T" || userlevel == "Admin")
                        {
                            // The ORDER BY sorts bills naturally: Prefix is replaced with spaces
                            // so that digits inside it are skipped, PATINDEX finds the first
                            // digit, LEFT takes the text before it and CONVERT(INT) takes the
                            // number from that digit onward. So "INV9" sorts before "INV10", where
                            // plain text order would put it after. Text after the first digit that
                            // is not all digits makes CONVERT fail, and the error surfaces as a
                            // SqlException.
                            string BillNo12 = "select Bill_No from APOS_BillPrint where POS_Code=@POS_Code and Bill_Status='Pending' and Sett_Type='Bill' and Location=@Location and Session=@Session and Firm=@Firm order by LEFT(Bill_No,PATINDEX('%[0-9]%',REPLACE(Bill_No,Prefix,SPACE(Len(Prefix))))-1), CONVERT(INT,SUBSTRING(Bill_No,PATINDEX('%[0-9]%',REPLACE(Bill_No,Prefix,SPACE(Len(Prefix)))),LEN(Bill_No)))";
                            da = new SqlDataAdapter(BillNo12, con);	
                            da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
							da.SelectCommand.Parameters.AddWithValue("@Location", defloc);							
                            da.SelectCommand.Parameters.AddWithValue("@Session", session);
                            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                            ds = new DataSet();
                            da.Fill(ds, "APOS_BillPrint");
                            // When no pending bills remain, the combo box keeps its previous data
                            // source; SelectedIndex -1 leaves nothing selected after a rebind.
                            if (ds.Tables["APOS_BillPrint"].Rows.Count > 0)
                            {
                                cmbBBillNo.DataSource = ds.Tables["APOS_BillPrint"];
                                cmbBBillNo.DisplayMember = "Bill_No";
                                cmbBBillNo.SelectedIndex = -1;
                            }
                        }
                        else
                        {
                            // Same query as above with an extra Date filter; the date is converted
                            // in C# and sent as a DateTime parameter.
                            string BillNo13 = "select Bill_No from APOS_BillPrint where POS_Code=@POS_Code and Bill_Status='Pending' and Sett_Type='Bill' and Date=@Date and Location=@Location and Session=@Session and Firm=@Firm order by LEFT(Bill_No,PATINDEX('%[0-9]%',REPLACE(Bill_No,Prefix,SPACE(Len(Prefix))))-1), CONVERT(INT,SUBSTRING(Bill_No,PATINDEX('%[0-9]%',REPLACE(Bill_No,Prefix,SPACE(Len(Prefix)))),LEN(Bill_No)))";
                            da = new SqlDataAdapter(BillNo13, con);
                            da.SelectCommand.Parameters.AddWithValue("@Date", Convert.ToDateTime(date));
                            da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
							da.SelectCommand.Parameters.AddWithValue("@Location", defloc);							
                            da.SelectCommand.Parameters.AddWithValue("@Session", session);
                            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                            ds = new DataSet();
                            da.Fill(ds, "APOS_BillPrint");
                            if (ds.Tables["APOS_BillPrint"].Rows.Count > 0)
                            {
                                cmbBBillNo.DataSource = ds.Tables["APOS_BillPrint"];
                                cmbBBillNo.DisplayMember = "Bill_No";
                                cmbBBillNo.SelectedIndex = -1;
                            }
                        }
                        // The success message comes after the list reload, so an error during the
                        // reload is reported instead of this message, even though the cancellation
                        // is already saved.
                        MessageBox.Show("Bill Cancelled Successfully");
                        txtBCId.Text = ""; txtBCustName.Text = ""; txtComment.Text = "";
                        cmbBBillNo.Text = ""; txtNAmt.Text = "";
                    }
                    catch (SqlException sq)
                    {
                        // The cursor is reset before the message box appears; the two captions
                        // tell a SQL error apart from any other exception.
                        Cursor.Current = Cursors.Default;
                        MessageBox.Show(sq.Message.ToString(), "Error 1969", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    catch (Exception ex)
                    {
                        Cursor.Current = Cursors.Default;
                        MessageBox.Show(ex.Message.ToString(), "Error 1974", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    finally { con.Close(); }
                }
            }
            // Runs on every path, including the wrong-tab case and the empty-selection case.
            Cursor.Current = Cursors.Default;
        }
        private void cmbBBillNo_MouseHover(object sender, EventArgs e)
        {
            // Clears the validation tooltip that the cancel handler shows on this combo box.
            tooltip.Hide(cmbBBillNo);
        }
        private void cmbUBBillNo_MouseHover(object sender, EventArgs e)
        {
            // Hides any tooltip shown on cmbUBBillNo.
            tooltip.Hide(cmbUBBillNo);
        }
        private void pictureBox3_Click(object sender, EventArgs e)
        {
            // str is a form field whose text is passed to the new window below.
            str = "Customer Code help for Undo Bill";
            ListofUser child = new ListofUser(this);
            // The delegate hands str, cmbPOS, firm and session to child.TXTData before the window
            // is shown; the child also receives this form through its constructor.
            delPassData2 del = new delPassData2(child.TXTData); del.Invoke(str, cmbPOS, firm, session);
            // Making this form the owner keeps the child window above it and minimizes or closes
            // it together with this form.
            child.Owner = this;
            child.Show();
        }
        private void cmbUBillNo_MouseHover(object sender, EventArgs e)
        {
            // Clears the validation tooltip that the undo handler shows on this combo box.
            tooltip.Hide(cmbUBillNo);
        }
        /// <summary>
        /// Reverses a bill's settlement. It needs a bill number and a comment and returns early,
        /// with a tooltip, when either is blank.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(cmbUBillNo.Text.Trim()))
            {
                tooltip.ToolTipTitle = "Empty"; tooltip.Show("Please Select Bill No", cmbUBillNo);
                cmbUBillNo.Focus(); return;
            }
            if (string.IsNullOrEmpty(cmbComment.Text.Trim()))
            {
                tooltip.ToolTipTitle = "Empty"; tooltip.Show("Please Enter Comment", cmbComment);
                cmbComment.Focus(); return;
            }
            try
            {
                // Reads the bill's payment details. bdate, getmemcard and getmemamt are form
                // fields, so when no row matches they keep whatever values they held before.
                string query = "select Cash,Date,Card_No,Loyality_Card from APOS_BillPrint where Bill_No=@Bill_No and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
                da = new SqlDataAdapter(query, con);
                da.SelectCommand.Parameters.AddWithValue("@Bill_No", cmbUBillNo.Text.Trim());
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                da.SelectCommand.Parameters.AddWithValue("@Session", session);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_BillPrint");
                if (ds.Tables["APOS_BillPrint"].Rows.Count > 0)
                {
                    string cas = ds.Tables["APOS_BillPrint"].Rows[0]["Cash"].ToString();
                    bdate = ds.Tables["APOS_BillPrint"].Rows[0]["Date"].ToString();
                    getmemcard = ds.Tables["APOS_BillPrint"].Rows[0]["Card_No"].ToString();
                    getmemamt = ds.Tables["APOS_BillPrint"].Rows[0]["Loyality_Card"].ToString();
                }
                // The loyalty refund runs only when the bill recorded a card number; it reads the
                // card before the APOS_BillPrint update further down blanks Card_No and
                // Loyality_Card, so the two steps must stay in this order.
                if (!string.IsNullOrEmpty(getmemcard))
                {
                    string query5 = "select Value from APOS_Customer where Cust_Identifier=@Cust_Identifier";
                    da = new SqlDataAdapter(query5, con);
                    da.SelectCommand.Parameters.AddWithValue("@Cust_Identifier", getmemcard);
                    ds = new DataSet();
                    da.Fill(ds);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // A card with no customer row counts as a balance of 0, so the refund then
                        // becomes the whole new balance.
                        getmemval = Convert.ToDouble(ds.Tables[0].Rows[0]["Value"].ToString());
                    }
                    else
                    {
                        getmemval = 0;
                    }
                    // The redeemed amount is added back: a Value of 120.5 plus a Loyality_Card of
                    // 30 gives 150.5, which is stored as "150.50". An empty or non-numeric
                    // getmemamt throws FormatException here, before any settlement is reversed.
                    setmemval = getmemval + Convert.ToDouble(getmemamt);
                    string query6 = "update APOS_Customer set Value=@Value where Cust_Identifier=@Cust_Identifier";
                    cmd = new SqlCommand(query6, con);
                    cmd.Parameters.AddWithValue("@Value", setmemval.ToString("0.00"));
                    cmd.Parameters.AddWithValue("@Cust_Identifier", getmemcard);
                    con.Open();
                    cmd.ExecuteNonQuery();
                    con.Close();
                }
                // Same existence check as in the cancel handler, keyed by the bill number as AR
                // receipt number; the reader is used only for HasRows and is closed together with
                // con.
                con.Open(); string query8 = "select AR_ReceiptNo from APOS_AR_CustSettlement where AR_ReceiptNo=@AR_ReceiptNo and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                cmd = new SqlCommand(query8, con);
                cmd.Parameters.AddWithValue("@AR_ReceiptNo", cmbUBillNo.Text.Trim());
                cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                cmd.Parameters.AddWithValue("@Session", session);
                cmd.Parameters.AddWithValue("@Firm", firm);
                SqlDataReader dr7 = cmd.ExecuteReader();
                bool hasrows10 = dr7.HasRows;
                con.Close();
                if (hasrows10)
                {
                    // Puts the settlement record back to Pending with every payment amount set to
                    // '0.00' and the cheque number set to a single space.
                    string query9 = "update APOS_AR_CustSettlement set Cash_Amt='0.00',CrCard_Amt='0.00',Cheque_Amt='0.00',Credit_Amt='0.00',Cheque_No=' ', Transfer_Amt='0.00',ACR='0.00',Loyality_Card='0.00',Status='Pending',DR='0.00',CR='0.00' where AR_ReceiptNo=@AR_ReceiptNo and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                    cmd = new SqlCommand(query9, con);
                    cmd.Parameters.AddWithValue("@AR_ReceiptNo", cmbUBillNo.Text.Trim());
                    cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                    cmd.Parameters.AddWithValue("@Session", session);
                    cmd.Parameters.AddWithValue("@Firm", firm);
                    con.Open();
                    cmd.ExecuteNonQuery();
                    con.Close();
                }
                // Returns the bill itself to Pending.
                string query12 = "update APOS_Billing set Bill_Status='Pending' where Bill_No=@Bill_No and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
                cmd = new SqlCommand(query12, con);
                cmd.Parameters.AddWithValue("@Bill_No", cmbUBillNo.Text.Trim());
                cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                cmd.Parameters.AddWithValue("@Location", defloc);
                cmd.Parameters.AddWithValue("@Session", session);
                cmd.Parameters.AddWithValue("@Firm", firm);
                con.Open();
                cmd.ExecuteNonQuery();
                con.Close();
                // Blanks the settlement mode and zeroes every amount on the bill's day book
                // entries, matched by Narration, and sets them back to Pending.
                string query13 = "update APOS_DayBook_Management set Settlement_Mode='',Cash='0.00',CBCard='0.00',Cheque='0.00',Credit='0.00',Transfer_Amt='0.00',ACR='0.00',Loyalty_Card='0.00',Wallet='0.00',Amount='0.00',Pay_Amount='0.00',Tender_Amt='0.00',Balance_Amt='0.00',Status='Pending' where Narration=@Narration and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
                cmd = new SqlCommand(query13, con);
                cmd.Parameters.AddWithValue("@Narration", cmbUBillNo.Text.Trim());
                cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                cmd.Parameters.AddWithValue("@Location", defloc);
                cmd.Parameters.AddWithValue("@Session", session);
                cmd.Parameters.AddWithValue("@Firm", firm);
                con.Open();
                cmd.ExecuteNonQuery();
                con.Close();
                // Clears all payment columns on the print record, including the loyalty card
                // number and amount, which leaves the bill as Pending with nothing tendered.
                string query10 = "update APOS_BillPrint set Bill_Status='Pending',Cash='0.00',Credit_Card='0.00',Cust_Credit='0.00',Cheque='0.00',Cheque_No=' ',CBank_Name=' ',Transfer_Amt='0.00',TBank_Name=' ',Sett_BillAmt='0.00',Sett_Mode='',ACR='0.00',Loyality_Card='0.00',Card_No='',Tender_Amt='0.00',Bal_Amt='0.00' where Bill_No=@Bill_No and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
                cmd = new SqlCommand(query10, con);
                cmd.Parameters.AddWithValue("@Bill_No", cmbUBillNo.Text.Trim());
                cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                cmd.Parameters.AddWithValue("@Location", defloc);
                cmd.Parameters.AddWithValue("@Session", session);
                cmd.Parameters.AddWithValue("@Firm", firm);
                con.Open();
                cmd.ExecuteNonQuery();
                con.Close();
                // Saves the undo tab's customer code, name and required comment on the bill.
                string query11 = "update APOS_CustBill set Cust_Code=@Cust_Code,Cust_Name=@Cust_Name,Comments=@Comments where Bill_No=@Bill_No and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
                cmd = new SqlCommand(query11, con);
                cmd.Parameters.AddWithValue("@Cust_Code", txtCCode.Text.Trim());
                cmd.Parameters.AddWithValue("@Cust_Name", txtUCName.Text.Trim());
                cmd.Parameters.AddWithValue("@Comments", cmbComment.Text.Trim());
                cmd.Parameters.AddWithValue("@Bill_No", cmbUBillNo.Text.Trim());
                cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                cmd.Parameters.AddWithValue("@Location", defloc);
                cmd.Parameters.AddWithValue("@Session", session);
                cmd.Parameters.AddWithValue("@Firm", firm);
                con.Open();
                cmd.ExecuteNonQuery();
                con.Close();
                // Shown before the list reload, so an error during the reload appears after this
                // success message.
                MessageBox.Show("Bill Unsettled Successfully");
                // Only level "T" sees paid bills from every date here; "Admin" is filtered by
                // date, unlike in the cancel handler.
                if (userlevel == "T")
                {
                    // Lists bills still marked Paid, so the bill just reversed drops out; this
                    // query has no ORDER BY.
                    string BillNo = "select Bill_No from APOS_BillPrint where POS_Code=@POS_Code and Sett_Type='Bill' and Bill_Status='Paid' and Location=@Location and Session=@Session and Firm=@Firm";
                    da = new SqlDataAdapter(BillNo, con);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                    da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_BillPrint");
                    if (ds.Tables["APOS_BillPrint"].Rows.Count > 0)
                    {
                        cmbUBillNo.DataSource = ds.Tables["APOS_BillPrint"];
                        cmbUBillNo.DisplayMember = "Bill_No";
                        cmbUBillNo.SelectedIndex = -1;
                    }
                }
                else
                {
                    // Here the date is sent as a string and SQL Server converts it with style 103,
                    // which reads it as day, then month, then year.
                    string BillNo = "select Bill_No from APOS_BillPrint where POS_Code=@POS_Code and Sett_Type='Bill' and Bill_Status='Paid' and Date=Convert(DateTime,@Date,103) and Location=@Location and Session=@Session and Firm=@Firm";
                    da = new SqlDataAdapter(BillNo, con);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                    da.SelectCommand.Parameters.AddWithValue("@Date", date);
                    da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_BillPrint");
                    if (ds.Tables["APOS_BillPrint"].Rows.Count > 0)
                    {
                        // As in the cancel handler, an empty result leaves the previous list in
                        // the combo box.
                        cmbUBillNo.DataSource = ds.Tables["APOS_BillPrint"];
                        cmbUBillNo.DisplayMember = "Bill_No";
                        cmbUBillNo.SelectedIndex = -1;
                    }
                }
                // Clears the bill grid and the undo tab inputs after a successful run.
                cmbUBillNo.Text = ""; dataGridView2.DataSource = null; cmbComment.Text = "";
                txtCCode.Text = ""; txtUCName.Text = ""; txtNTotal.Text = "";
            }
            catch (SqlException sq)
            {
                // This handler never shows a wait cursor, so unlike the cancel handler nothing
                // resets it here; the caption tells a SQL error apart from any other exception.
                MessageBox.Show(sq.Message.ToString(), "Error 2085", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(), "Error 2089", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally { con.Close(); }
        }
	}
}
