/*
 * Cancels a loaded bill and works out the point discount, rounding and point percentage that the
 * bill modify form shows. btnVOIDBILL_Click runs a chain of stored procedures and updates on the
 * shared connection con under one SqlTransaction. That chain reverses stock and BOM usage, marks
 * the settlement, billing, bill print, daybook and coupon rows as cancelled, and rewrites customer
 * and referrer point balances before it commits and sends an optional message. Point entry flows
 * from txtDPoint_Leave through RDPOINT, which rebuilds the net and payable amounts from the grid,
 * then to the point-discount percentage, then to the radio handlers that refill txtPoint. The
 * methods share form fields such as cmd, con, da and the point and amount variables, so each one
 * reads whatever earlier handlers left in them.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Management;
using System.Windows.Forms;
using POS.Class;
using Point = System.Drawing.Point;
using POS.Properties;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using ClosedXML.Excel;
using ExcelDataReader;
using System.Drawing.Printing;
using System.Drawing.Text;
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;
using System.Data.OleDb;
using CrystalDecisions.Windows.Forms;
using ZXing;

namespace POS
{
    public partial class BillModify : Form
    {
        /// <summary>
        /// Checks that a bill number and a cancellation reason were chosen, then cancels the bill.
        /// The check reads cmbBillNo, but every query matches on txtBillNo. Each step filters by
        /// POS_Code, Session and Firm, and most also by Location, so only rows for this counter,
        /// session and firm are changed. The log entry, the amount message and DTCHANGE run after
        /// the commit, outside the transaction.
        /// </summary>
        private void btnVOIDBILL_Click(object sender, EventArgs e)
        {
            // tran stays null until BeginTransaction succeeds, so if con.Open fails the catch has
            // nothing to roll back.
            SqlTransaction tran = null;
            try
            {
                if (String.IsNullOrEmpty(cmbBillNo.Text.Trim()))
                {
                    tooltip.ToolTipTitle = "Select";
                    tooltip.Show("BILL NO. SHOULDN'T EMPTY", cmbBillNo);
                    cmbBillNo.Focus();
                }
                else if (String.IsNullOrEmpty(cmbReason.Text.Trim()))
                {
                    tooltip.ToolTipTitle = "Empty";
                    tooltip.Show("Please Enter Reason for Bill Cancellation", cmbReason);
                    cmbReason.Focus();
                }
                else
                {
                    // The steps up to the customer's update run on the shared connection in one
                    // transaction, so an error part way leaves none of them applied.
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
                    // The transaction begins only after the open. Once a local transaction is
                    // pending, ADO.NET rejects any command on con that is not enlisted, so every
                    // later command sets cmd.Transaction = tran.
                    con.Open();
                    tran = con.BeginTransaction();
                    cmd.Transaction = tran;
                    cmd.ExecuteNonQuery();


                    // This second SP_MANAGEBBMQOH call has the same parameters as the first and
                    // differs only in @Action "2". Both run in this order, before the BOM call.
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


                    // The BOM procedure spells its parameters @BillNo and @POSCode, unlike the
                    // quantity procedure. @ItemType "Billed" is fixed here.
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

                    // The settlement lookup matches AR_ReceiptNo against the bill number, so a row
                    // is found only when a settlement was stored under that same number.
                    String upar1al = "select AR_ReceiptNo from APOS_AR_CustSettlement where AR_ReceiptNo=@AR_ReceiptNo and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                    cmd = new SqlCommand(upar1al, con);
                    cmd.Parameters.AddWithValue("@AR_ReceiptNo", txtBillNo.Text.Trim());
                    cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                    cmd.Parameters.AddWithValue("@Session", session);
                    cmd.Parameters.AddWithValue("@Firm", firm);
                    // The reader is never read; only HasRows is used, and it is closed before the
                    // next command runs on the same connection.
                    cmd.Transaction = tran;
                    SqlDataReader r = cmd.ExecuteReader();
                    bool exists = r != null && r.HasRows;
                    r.Close();
                    if (exists)
                    {
                        // Only an existing settlement row is marked Cancelled. When no row exists,
                        // nothing is inserted.
                        String ursal = "update APOS_AR_CustSettlement set Status=@Status where AR_ReceiptNo=@AR_ReceiptNo and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                        cmd = new SqlCommand(ursal, con);
                        cmd.Parameters.AddWithValue("@Status", "Cancelled");
                        cmd.Parameters.AddWithValue("@AR_ReceiptNo", txtBillNo.Text.Trim());
                        cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        cmd.Transaction = tran;
                        cmd.ExecuteNonQuery();
                    }

                    // Sets the billing header to Cancelled. The match includes Location, which the
                    // settlement steps above do not use.
                    String ur = "update APOS_Billing set Bill_Status=@Bill_Status where Bill_No=@Bill_No and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
                    cmd = new SqlCommand(ur, con);
                    cmd.Parameters.AddWithValue("@Bill_Status", "Cancelled");
                    cmd.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                    cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                    cmd.Parameters.AddWithValue("@Location", defloc);
                    cmd.Parameters.AddWithValue("@Session", session);
                    cmd.Parameters.AddWithValue("@Firm", firm);
                    cmd.Transaction = tran;
                    cmd.ExecuteNonQuery();
                    //**** POINT STATUS FOR CARD POINT

                    cmd = new SqlCommand("GETCUSTCODEPOINT", con);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Cust_Code", ocalpccode);
                    cmd.Parameters.Add("@CurrPoint", SqlDbType.VarChar, 30);
                    cmd.Parameters["@CurrPoint"].Direction = ParameterDirection.Output;
                    cmd.Transaction = tran;
                    cmd.ExecuteNonQuery();
                    if (String.IsNullOrEmpty(cmd.Parameters["@CurrPoint"].Value.ToString()))
                    {
                        calcurrpoint = 0;
                    }
                    else
                    {
                        calcurrpoint = Convert.ToDouble(cmd.Parameters["@CurrPoint"].Value.ToString());
                    }
                    //*** WHETHER APPLIED POINT DISCOUNT

                    if (String.IsNullOrEmpty(txtDPoint.Text.Trim()))
                    {
                        pdiscount = "0";
                        lesspoint = "0.00";
                    }
                    else
                    {
                        // pdiscount keeps the point text as typed. lesspoint holds the same number
                        // with two decimals, so "12" gives "12.00".
                        pdiscount = txtDPoint.Text.Trim();
                        if (damt == "0.00" || damt == "0" || damt == "00" || damt == "0.00")
                        {
                            calpoint = 0;
                        }
                        else
                        {
                            calpoint = Convert.ToDouble(upoint) / Convert.ToDouble(damt);
                        }
                        lesspoint = Convert.ToDouble(txtDPoint.Text.Trim()).ToString("0.00");
                    }
                    calpoint = 0;
                    point = "0.00";
                    if (String.IsNullOrEmpty(calcurrpoint.ToString()))
                    {
                        totalpoint = (Convert.ToDouble(caloldpointdisc) - Convert.ToDouble(caloldpoint)).ToString("0.00");
                    }
                    else
                    {
                        // New balance for the ocalpccode customer: the current balance minus
                        // caloldpoint plus caloldpointdisc. For example, current 100, caloldpoint
                        // 20 and caloldpointdisc 5 give "85.00", and 100 is sent as
                        // @PreviousPoint.
                        totalpoint = (calcurrpoint - Convert.ToDouble(caloldpoint) + Convert.ToDouble(caloldpointdisc)).ToString("0.00");
                    }

                    cmd = new SqlCommand("CUSTOMERRECORD", con);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Action", "PBREFCUSTUPDATE");
                    cmd.Parameters.AddWithValue("@Cust_Code", ocalpccode);
                    cmd.Parameters.AddWithValue("@Point", totalpoint);
                    cmd.Parameters.AddWithValue("@PreviousPoint", calcurrpoint);
                    cmd.Transaction = tran;
                    cmd.ExecuteNonQuery();

                    //**** POINT STATUS FOR YOUR CARD

                    cmd = new SqlCommand("GETCUSTCODEPOINT", con);
                    cmd.CommandType = CommandType.StoredProcedure;
                    // The second lookup reads the customer in txtCCode. It overwrites
                    // calcurrpoint, so the balance read for ocalpccode is no longer held after
                    // this.
                    cmd.Parameters.AddWithValue("@Cust_Code", txtCCode.Text.Trim());
                    cmd.Parameters.Add("@CurrPoint", SqlDbType.VarChar, 30);
                    cmd.Parameters["@CurrPoint"].Direction = ParameterDirection.Output;
                    cmd.Transaction = tran;
                    cmd.ExecuteNonQuery();

                    if (String.IsNullOrEmpty(cmd.Parameters["@CurrPoint"].Value.ToString()))
                    {
                        calcurrpoint = 0;
                    }
                    else
                    {
                        calcurrpoint = Convert.ToDouble(cmd.Parameters["@CurrPoint"].Value.ToString());
                    }


                    point = "0";
                    calpoint = 0;
                    // totalpoint now holds the txtCCode customer's balance unchanged and
                    // unformatted (85 rather than 85.00). The APOS_Customer update below writes
                    // this value as Point.
                    totalpoint = calcurrpoint.ToString();
                    // The referrer branch runs only when orefpccode is set. Otherwise
                    // refcurrpoint, refcalpoint and refpccode keep the values they already held,
                    // and those values still go into the bill print update.
                    if (!String.IsNullOrEmpty(orefpccode))
                    {
                        cmd = new SqlCommand("GETCUSTCODEPOINT", con);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@Cust_Code", orefpccode);
                        cmd.Parameters.Add("@CurrPoint", SqlDbType.VarChar, 30);
                        cmd.Parameters["@CurrPoint"].Direction = ParameterDirection.Output;
                        cmd.Transaction = tran;
                        cmd.ExecuteNonQuery();
                        if (String.IsNullOrEmpty(cmd.Parameters["@CurrPoint"].Value.ToString()))
                        {
                            refcurrpoint = 0;
                        }
                        else
                        {
                            refcurrpoint = Convert.ToDouble(cmd.Parameters["@CurrPoint"].Value.ToString());
                        }

                        refpdiscount = "0";
                        reflesspoint = "0.00";
                        refcalpoint = 0;
                        point = "0.00";
                        if (String.IsNullOrEmpty(orefppoint))
                        {
                            reftotalpoint = refcurrpoint.ToString("0.00");
                        }
                        else
                        {
                            // reflesspoint is "0.00" at this step, so the referrer loses only
                            // orefppoint. Current 50 and orefppoint 10 give "40.00". With
                            // orefppoint empty, the balance stays as it is, formatted to two
                            // decimals.
                            reftotalpoint = (refcurrpoint - Convert.ToDouble(orefppoint) - Convert.ToDouble(reflesspoint)).ToString("0.00");
                        }

                        cmd = new SqlCommand("CUSTOMERRECORD", con);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@Action", "PBREFCUSTUPDATE");
                        cmd.Parameters.AddWithValue("@Cust_Code", orefpccode);
                        cmd.Parameters.AddWithValue("@Point", reftotalpoint);
                        cmd.Parameters.AddWithValue("@PreviousPoint", refcurrpoint);
                        cmd.Transaction = tran;
                        cmd.ExecuteNonQuery();
                        refpccode = orefpccode;
                    }
                    //************************ UPDATE POINT RECORD IN APOS_BillPrint ****************************

                    String qrs = "update APOS_BillPrint set Point_Discount=@Point_Discount,PointAmt_Discount=@PointAmt_Discount,Point=@Point,RefOldPoint=@RefOldPoint,RefPoint=@RefPoint,Bill_Status=@Bill_Status,BillCancel_Date=@BCDATE,BillCancel_Time=@BCTIME where Bill_No=@Bill_No and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
                    cmd = new SqlCommand(qrs, con);
                    // The bill print row has its point-discount fields reset to zero. Point gets
                    // calpoint, which is 0 by now. RefOldPoint gets the referrer balance read
                    // before that balance was rewritten, and RefPoint gets refcalpoint.
                    cmd.Parameters.AddWithValue("@Point_Discount", "0");
                    cmd.Parameters.AddWithValue("@PointAmt_Discount", "0.00");
                    cmd.Parameters.AddWithValue("@Point", calpoint);
                    cmd.Parameters.AddWithValue("@RefOldPoint", refcurrpoint);
                    cmd.Parameters.AddWithValue("@RefPoint", refcalpoint);
                    cmd.Parameters.AddWithValue("@Bill_Status", "Cancelled");
                    // getdate must parse as a date or Convert.ToDateTime throws and the catch
                    // rolls back the earlier updates before it shows the error.
                    cmd.Parameters.AddWithValue("@BCDATE", Convert.ToDateTime(getdate));
                    // The cancel time comes from the local clock as 24-hour HH:mm, while the
                    // cancel date comes from getdate. The two can disagree if getdate holds
                    // another day.
                    cmd.Parameters.AddWithValue("@BCTIME", DateTime.Now.ToString("HH:mm"));
                    cmd.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                    cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                    cmd.Parameters.AddWithValue("@Location", defloc);
                    cmd.Parameters.AddWithValue("@Session", session);
                    cmd.Parameters.AddWithValue("@Firm", firm);
                    cmd.Transaction = tran;
                    cmd.ExecuteNonQuery();
                    //* DELETE CONSUME BOM
                    cmd = new SqlCommand("SP_DELETECONSUMEBOM", con);
                    cmd.CommandType = CommandType.StoredProcedure;
                    // Runs the consume-BOM procedure with action CSTATUSBOMITEM for this bill
                    // inside the same transaction, after the BOM reversal above.
                    cmd.Parameters.AddWithValue("@Action", "CSTATUSBOMITEM");
                    cmd.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                    cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                    cmd.Parameters.AddWithValue("@Location", defloc);
                    cmd.Parameters.AddWithValue("@Session", session);
                    cmd.Parameters.AddWithValue("@Firm", firm);
                    cmd.Transaction = tran;
                    cmd.ExecuteNonQuery();
                    // The coupon is released only when rcalcou is "Y". UPDATECOUSTATUS receives
                    // tran so its update joins this transaction.
                    if (rcalcou == "Y")
                    {
                        UPDATECOUSTATUS(tran);
                    }
                    // Daybook entries are matched by a Narration equal to the bill number. Every
                    // matching entry for this counter, location, session and firm is set to
                    // Cancelled.
                    String findt = "update APOS_DayBook_Management set Status=@Status where Narration=@Narration and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
                    cmd = new SqlCommand(findt, con);
                    cmd.Parameters.AddWithValue("@Status", "Cancelled");
                    cmd.Parameters.AddWithValue("@Narration", txtBillNo.Text.Trim());
                    cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                    cmd.Parameters.AddWithValue("@Location", defloc);
                    cmd.Parameters.AddWithValue("@Session", session);
                    cmd.Parameters.AddWithValue("@Firm", firm);
                    cmd.Transaction = tran;
                    cmd.ExecuteNonQuery();

                    String ur1ns = "update APOS_CustBill set Cust_Code=@Cust_Code,Cust_Name=@Cust_Name,Comments=@Comments where Bill_No=@Bill_No and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
                    cmd = new SqlCommand(ur1ns, con);

                    // The customer bill row takes the code and name now in the text boxes, and
                    // stores the chosen cancellation reason as Comments.
                    cmd.Parameters.AddWithValue("@Cust_Code", txtCCode.Text.Trim());
                    cmd.Parameters.AddWithValue("@Cust_Name", txtCName.Text.Trim());
                    cmd.Parameters.AddWithValue("@Comments", cmbReason.Text.Trim());
                    cmd.Parameters.AddWithValue("@Bill_No", txtBillNo.Text.Trim());
                    cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                    cmd.Parameters.AddWithValue("@Location", defloc);
                    cmd.Parameters.AddWithValue("@Session", session);
                    cmd.Parameters.AddWithValue("@Firm", firm);
                    cmd.Transaction = tran;
                    cmd.ExecuteNonQuery();

                    // With card value 150 and loyalty payment 25, loyalityvalue becomes "175".
                    // With lblCardValue empty, only the payment is used. No format is applied, so
                    // 175.5 stays "175.5".
                    if (String.IsNullOrEmpty(lblCardValue.Text.Trim()))
                    {
                        loyalityvalue = Convert.ToDouble(lblLoyaltyPayment.Text).ToString();
                    }
                    else
                    {
                        loyalityvalue = (Convert.ToDouble(lblCardValue.Text.Trim()) + Convert.ToDouble(lblLoyaltyPayment.Text)).ToString();
                    }
                    // This update matches on Cust_Code alone, with no POS code, session or firm
                    // filter. It writes the summed value and the txtCCode customer's point text.
                    String uployalty = "update APOS_Customer set Value=@Value,Point=@Point where Cust_Code=@Cust_Code";
                    cmd = new SqlCommand(uployalty, con);
                    cmd.Parameters.AddWithValue("@Value", loyalityvalue);
                    cmd.Parameters.AddWithValue("@Point", totalpoint);
                    cmd.Parameters.AddWithValue("@Cust_Code", txtCCode.Text.Trim());
                    cmd.Transaction = tran;
                    cmd.ExecuteNonQuery();
                    // Commit makes every step above permanent together. After it, tran.Connection
                    // is null, so an exception in the steps below is shown but not rolled back,
                    // and the bill stays cancelled.
                    tran.Commit();

                    CAPTUREOPERATIONALLOG("CANCEL");
                    admbillno = txtBillNo.Text.Trim();
                    // billnewamt is txtGAMT plus txtAdvAmt; 450 and 50 give "500.00". Text that is
                    // not numeric throws here, after the commit.
                    billnewamt = (Convert.ToDouble(txtGAMT.Text.Trim()) + Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00");
                    // A message goes out only when smsbcamt is "Y". Only the exact text "Whats App
                    // Automation" picks the WhatsApp route; any other defmsgtype goes to the SMS
                    // sender.
                    if (smsbcamt == "Y")
                    {
                        if (defmsgtype.Equals("Whats App Automation"))
                        {
                            WHATSAPPAUTOMATION.SendBCAmtAdminSms(txtCName, OPHNO, admbillno, billoldamt, billnewamt, defmsgtype, firm, session);
                        }
                        else
                        {
                            SENDSMSBCAMTADMIN.SendSms(txtCName, OPHNO, admbillno, billoldamt, billnewamt, defmsgtype, firm, session);
                        }
                    }
                    MessageBox.Show("Bill Cancelled Successfully");
                    DTCHANGE();
                }
            }
            catch (SqlException ex)
            {
                // Rollback happens only while the transaction is still pending, because both
                // Commit and Rollback clear tran.Connection.
                if (tran != null && tran.Connection != null) tran.Rollback();
                MessageBox.Show(ex.Message, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                if (tran != null && tran.Connection != null) tran.Rollback();
                MessageBox.Show(ex.Message, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Close runs on every path, including the validation paths where con was never
                // opened. SqlConnection.Close allows an already closed connection.
                con.Close();
            }
        }

        /// <summary>
        /// Releases the coupon in txtCOUCODE by setting GU to 'N' inside the caller's transaction,
        /// and does nothing when the code is empty. Errors are shown here and not rethrown, so
        /// btnVOIDBILL_Click carries on with its next steps.
        /// </summary>
        private void UPDATECOUSTATUS(SqlTransaction tran)
        {
            try
            {
                if (!String.IsNullOrEmpty(txtCOUCODE.Text.Trim()))
                {
                    String qu = "update AUTO_COUPON set GU='N' where CouponNo=@CouponNo and Session=@Session and Firm=@Firm";
                    cmd = new SqlCommand(qu, con);
                    cmd.Parameters.AddWithValue("@CouponNo", txtCOUCODE.Text.Trim());
                    cmd.Parameters.AddWithValue("@Session", session);
                    cmd.Parameters.AddWithValue("@Firm", firm);
                    cmd.Transaction = tran;
                    cmd.ExecuteNonQuery();
                }
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// An empty MRP becomes "0", so the field never holds empty text once the user leaves it.
        /// </summary>
        private void txtMRP_Leave(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(txtMRP.Text.Trim()))
            {
                txtMRP.Text = "0";
            }
        }

        /// <summary>
        /// Stops the form from closing while a bill number is loaded and the grid has no rows. With
        /// no bill number, the form closes freely.
        /// </summary>
        private void Bill_Modify_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!String.IsNullOrEmpty(txtBillNo.Text.Trim()) && dgvBILL.Rows.Count <= 0)
            {
                MessageBox.Show("MUST BE ONE ITEM IN A BILL", "EMPTY", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                e.Cancel = true;
            }
        }


        /// <summary>
        /// An empty rate takes the MRP text as it stands, which txtMRP_Leave may already have set
        /// to "0".
        /// </summary>
        private void txtRate_Leave(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(txtRate.Text.Trim()))
            {
                txtRate.Text = txtMRP.Text;
            }
        }

        /// <summary>
        /// Acts only when the box becomes checked; unchecking does nothing. The values are pushed
        /// through the MSMODE DATA delegate before the window is shown, with this form as owner.
        /// </summary>
        private void chkMSMode_CheckedChanged(object sender, EventArgs e)
        {
            if (chkMSMode.Checked == true)
            {
                if (String.IsNullOrEmpty(txtBillNo.Text.Trim()))
                {
                    MessageBox.Show("Bill No. Shouldn't Empty");
                }
                else
                {
                    bform = "BM";
                    if (String.IsNullOrEmpty(txtCNAMT.Text.Trim()))
                    {
                        cnamt = "0.00";
                    }
                    else
                    {
                        cnamt = txtCNAMT.Text.Trim();
                    }
                    MSMODE m = new MSMODE(this);
                    delPassMS d = m.DATA;
                    // The amount passed is net plus sframt plus schrgper minus the credit note.
                    // For example, 1000 + 20 + 50 − 100 gives "970.00". An empty credit note
                    // counts as "0.00".
                    d.Invoke(bform, txtBillNo, (Convert.ToDouble(txtNAmount.Text.Trim()) + sframt + schrgper - Convert.ToDouble(cnamt)).ToString("0.00"), txtCard, txtContactNo, lblCardValue, mstval, cdactivate, billqrdisplay, screenno, getposcode, defloc, session, firm, cnamt);
                    m.Owner = this;
                    m.Show();
                }
            }
        }

        /// <summary>
        /// An empty point field is refilled with fdamt, and focus returns with the whole text
        /// selected, so the next keystrokes replace it.
        /// </summary>
        private void txtPoint_Leave(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtPoint.Text.Trim()))
            {
                txtPoint.Text = fdamt;
                txtPoint.Focus();
                txtPoint.Select(0, txtPoint.Text.Trim().Length);
            }
        }
        /// <summary>
        /// Applies redeemed points to the bill totals. The first three branches only fill an empty
        /// card-point label, point-discount label or point field with zero, and skip the
        /// recalculation for that call. Any exception is discarded, so the totals stay as they were
        /// and CALBALAMOUNT is not reached.
        /// </summary>
        private void RDPOINT()
        {
            try
            {
                if (String.IsNullOrEmpty(lblCardPoint.Text.Trim()))
                {
                    lblCardPoint.Text = "0.00";
                }
                else if (String.IsNullOrEmpty(lblPointDisc.Text.Trim()))
                {
                    lblPointDisc.Text = "0.00";
                }
                else if (String.IsNullOrEmpty(txtDPoint.Text.Trim()))
                {
                    txtDPoint.Text = "0";
                }
                else if (Convert.ToDouble(txtDPoint.Text.Trim()) > (Convert.ToDouble(lblCardPoint.Text.Trim()) + Convert.ToDouble(lblPointDisc.Text.Trim())))
                {
                    txtDPoint.Text = "0";
                    calpointamt = 0;
                    Double daum = 0;
                    Double taum = 0;
                    for (int i = 0; i < dgvBILL.Rows.Count; i++)
                    {
                        daum += Convert.ToDouble(dgvBILL.Rows[i].Cells["Net_Amount"].Value);
                    }
                    // The invariant culture guarantees a '.' separator, so the split yields the
                    // whole part and a two-digit fraction. values therefore lies between 0 and 99.
                    String[] arr = daum.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Split('.');

                    values = Convert.ToDouble(arr[1]);
                    // Rounding rule with roundvalue 50: 123.45 gives 123.00 under Low or Both and
                    // stays 123.45 under High. 123.75 stays under Low and gives 124.00 under High
                    // or Both, with getroundvalue 0.25. getroundvalue is the signed change, e.g.
                    // −0.45.
                    if (values == 0)
                    {
                        taum = Convert.ToDouble(arr[0]);
                        getroundvalue = 0;
                    }
                    else if (valuetype == "Low")
                    {
                        if (values < roundvalue)
                        {
                            taum = Math.Floor(daum);
                            getroundvalue = -(values / 100);
                        }
                        else
                        {
                            taum = daum;
                            getroundvalue = 0;
                        }
                    }
                    else if (valuetype == "Both")
                    {
                        if (values < roundvalue)
                        {
                            taum = Math.Floor(daum);
                            getroundvalue = -(values / 100);
                        }
                        else
                        {
                            taum = Math.Ceiling(daum);
                            getroundvalue = ((100 - values) / 100);
                        }
                    }
                    else if (valuetype == "High")
                    {
                        if (values >= roundvalue)
                        {
                            taum = Math.Ceiling(daum);
                            getroundvalue = ((100 - values) / 100);
                        }
                        else
                        {
                            taum = daum;
                            getroundvalue = 0;
                        }
                    }
                    else
                    {
                        // Any valuetype other than Low, Both or High leaves the amount unrounded,
                        // with no adjustment.
                        taum = daum;
                        getroundvalue = 0;
                    }
                    txtNAmount.Text = taum.ToString("0.00");
                    // Payable is the rounded net minus the credit note minus the advance; 123.00 −
                    // 20 − 3 gives "100.00". Both fields must be numeric, or the exception is
                    // discarded after txtNAmount has already changed.
                    txtGAMT.Text = (taum - Convert.ToDouble(txtCNAMT.Text.Trim()) - Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00");
                }
                else
                {
                    if (damt == "0.00" || damt == "0" || damt == "00" || damt == "0.00")
                    {
                        calpointamt = 0;
                    }
                    else
                    {
                        // The point value is upoint times the points times damt. For example,
                        // upoint 1, 40 points and damt 0.25 give 10. Any of the listed zero
                        // spellings of damt gives 0.
                        calpointamt = Convert.ToDouble(upoint) * Convert.ToDouble(txtDPoint.Text.Trim()) * Convert.ToDouble(damt);
                    }
                    Double daum = 0;
                    Double taum = 0;
                    for (int i = 0; i < dgvBILL.Rows.Count; i++)
                    {
                        daum += Convert.ToDouble(dgvBILL.Rows[i].Cells["Net_Amount"].Value);
                    }
                    // The deduction comes before rounding, so rounding acts on the discounted
                    // amount. For example, 250.60 − 10 = 240.60, which under Both with roundvalue
                    // 50 becomes 241.00 with getroundvalue 0.40.
                    daum = daum - calpointamt;
                    String[] arr = daum.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Split('.');
                    values = Convert.ToDouble(arr[1]);
                    if (values == 0)
                    {
                        taum = Convert.ToDouble(arr[0]);
                        getroundvalue = 0;
                    }
                    else if (valuetype == "Low")
                    {
                        if (values < roundvalue)
                        {
                            taum = Math.Floor(daum);
                            getroundvalue = -(values / 100);
                        }
                        else
                        {
                            taum = daum;
                            getroundvalue = 0;
                        }
                    }
                    else if (valuetype == "Both")
                    {
                        if (values < roundvalue)
                        {
                            taum = Math.Floor(daum);
                            getroundvalue = -(values / 100);
                        }
                        else
                        {
                            taum = Math.Ceiling(daum);
                            getroundvalue = ((100 - values) / 100);
                        }
                    }
                    else if (valuetype == "High")
                    {
                        if (values >= roundvalue)
                        {
                            taum = Math.Ceiling(daum);
                            getroundvalue = ((100 - values) / 100);
                        }
                        else
                        {
                            taum = daum;
                            getroundvalue = 0;
                        }
                    }
                    else
                    {
                        taum = daum;
                        getroundvalue = 0;
                    }
                    txtNAmount.Text = taum.ToString("0.00");
                    txtGAMT.Text = (taum - Convert.ToDouble(txtCNAMT.Text.Trim()) - Convert.ToDouble(txtAdvAmt.Text.Trim())).ToString("0.00");
                }
                // CALBALAMOUNT runs after each branch of the chain above, including the
                // zero-filling branches, but not when an exception was discarded.
                CALBALAMOUNT();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// RDPOINT and BILLCALCULATE run first, so calpointamt and tbillamt are read after both
        /// calls. The percentage found goes into getpntdisc before addPNTDISC runs.
        /// </summary>
        private void txtDPoint_Leave(object sender, EventArgs e)
        {
            try
            {
                RDPOINT();
                BILLCALCULATE();
                Double taum, aum, getamt, hval;
                if (String.IsNullOrEmpty(txtDPoint.Text.Trim()))
                {
                    txtDPoint.Text = "0";
                    hval = calpointamt;
                    if (tbillamt > hval)
                    {
                        aum = tbillamt - hval;
                        // Example: tbillamt 200 and calpointamt 20 give aum 180, taum 90 and
                        // getamt 10. That 10 is formatted with dir decimals through the "N" format
                        // and parsed back. When the points cover the whole bill, the outer else
                        // gives 0.
                        taum = (aum / tbillamt) * 100;
                        getamt = 100 - taum;
                        if (getamt > 100)
                        {
                            getpntdisc = 0;
                        }
                        else if (aum == 0 || aum.ToString() == "0")
                        {
                            getpntdisc = 0;
                        }
                        else
                        {
                            getpntdisc = Convert.ToDouble(getamt.ToString("N" + dir));
                        }
                    }
                    else
                    {
                        getpntdisc = 0;
                    }
                    addPNTDISC();
                }
                else
                {
                    // The same percentage is worked out when points are entered. This branch also
                    // resets the field to "0" whenever no discount results.
                    hval = calpointamt;
                    if (tbillamt > hval)
                    {
                        aum = tbillamt - hval;
                        taum = (aum / tbillamt) * 100;
                        getamt = 100 - taum;
                        if (getamt > 100)
                        {
                            getpntdisc = 0;
                            txtDPoint.Text = "0";
                        }
                        else if (aum == 0 || aum.ToString() == "0")
                        {
                            getpntdisc = 0;
                            txtDPoint.Text = "0";
                        }
                        else
                        {
                            getpntdisc = Convert.ToDouble(getamt.ToString("N" + dir));
                        }
                    }
                    else
                    {
                        getpntdisc = 0;
                        txtDPoint.Text = "0";
                    }
                    addPNTDISC();
                }
                // Setting Checked raises CheckedChanged only when the value actually changes.
                // rbtnFixed's handler puts fdamt in txtPoint, and then rbtnpercent's handler may
                // replace it with the slab percentage.
                rbtnFixed.Checked = true;
                rbtnpercent.Checked = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Checking the fixed option always refills txtPoint with fdamt; unchecking leaves it as it
        /// is.
        /// </summary>
        private void rbtnFixed_CheckedChanged(object sender, EventArgs e)
        {
            if (rbtnFixed.Checked == true)
            {
                txtPoint.Text = fdamt;
            }
        }

        /// <summary>
        /// When dsblpntedt is "Y", every key is swallowed, Backspace included, so txtPoint can only
        /// be changed by code. Otherwise only digits, control keys and a single '.' are accepted.
        /// </summary>
        private void txtPoint_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (dsblpntedt == "Y")
            {
                e.Handled = true;
            }
            else
            {
                // only allow one decimal point
                if (e.KeyChar == '.')
                {
                    if (txtPoint.Text.Contains("."))
                    {
                        e.Handled = true;
                        return;
                    }
                }
                else if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && e.KeyChar != '.')
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Same key rule as txtPoint, without the lock: digits, control keys and one decimal point.
        /// </summary>
        private void txtDPoint_KeyPress(object sender, KeyPressEventArgs e)
        {
            // only allow one decimal point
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
            }
        }

        /// <summary>
        /// Fills txtPoint with the point percentage for the slab that the bill amount falls in. The
        /// result is 0 when there is neither a card nor a referrer card.
        /// </summary>
        private void rbtnpercent_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (rbtnpercent.Checked == true)
                {
                    if (String.IsNullOrEmpty(txtCard.Text.Trim()) && (String.IsNullOrEmpty(refpmemcard)))
                    {
                        txtPoint.Text = "0";
                    }
                    else
                    {
                        perpoint = "0.00";
                        txtPoint.Text = perpoint;
                        // All slabs are read. Each row whose min–max range holds txtGAMT plus
                        // txtAdvAmt triggers a second query for its Percentage. For example, 900 +
                        // 100 = 1000 matches a 500–1500 slab. If several ranges match, the last
                        // one read wins; if none match, perpoint stays "0.00".
                        String firnqty = "select Minimum_Value,Maximum_Value from APOS_PointCalculation";
                        da = new SqlDataAdapter(firnqty, con);
                        dt = new DataTable();
                        // Fill opens con when it is closed and closes it again, so no explicit
                        // Open is needed here.
                        da.Fill(dt);
                        foreach (DataRow dr in dt.AsEnumerable())
                        {
                            minvalue = (dr["Minimum_Value"]).ToString();
                            maxvalue = (dr["Maximum_Value"]).ToString();

                            if ((Convert.ToDouble(txtGAMT.Text.Trim()) + Convert.ToDouble(txtAdvAmt.Text.Trim())) >= Convert.ToDouble(minvalue) && (Convert.ToDouble(txtGAMT.Text.Trim()) + Convert.ToDouble(txtAdvAmt.Text.Trim())) <= Convert.ToDouble(maxvalue))
                            {
                                String getfirnqty = "select Percentage from APOS_PointCalculation where Minimum_Value=@Minimum_Value and Maximum_Value=@Maximum_Value";
                                da = new SqlDataAdapter(getfirnqty, con);
                                da.SelectCommand.Parameters.AddWithValue("@Minimum_Value", dr["Minimum_Value"].ToString());
                                da.SelectCommand.Parameters.AddWithValue("@Maximum_Value", dr["Maximum_Value"].ToString());
                                ds = new DataSet();
                                da.Fill(ds);
                                if (ds.Tables[0].Rows.Count > 0)
                                {
                                    perpoint = Convert.ToString(ds.Tables[0].Rows[0]["Percentage"]);
                                }
                                else
                                {
                                    perpoint = "0.00";
                                }
                            }
                        }

                        // The percentage is shown only when cardad or refpad is "1". Otherwise the
                        // field is set to 0 even though the lookup ran.
                        if (cardad == "1")
                        {
                            txtPoint.Text = perpoint;
                        }
                        else if (refpad == "1")
                        {
                            txtPoint.Text = perpoint;
                        }
                        else
                        {
                            txtPoint.Text = "0";
                        }
                    }
                }
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // Close runs even when no query was made, which SqlConnection.Close allows.
                con.Close();
            }
        }
    }
}
