/*
 * Handles the bill-undo tab of the bill operation form, plus shared form events: keyboard
 * shortcuts, clearing the current tab, closing, picking a POS and picking a bill.
 * cmbPOS_SelectedIndexChanged sets the working date, getposcode and defloc, fills the pending bill
 * list and sets the settlement mode. Together with session and firm, those values filter every
 * later query in this file. cmbBillNo_TextChanged loads the amounts, voucher and customer code for
 * the typed bill and stores its settlement mode in custsett. btnUBOk_Click reads custsett and the
 * same POS, location, session and firm fields to set a cancelled bill back to Pending across
 * several tables and procedures, then reloads the cancelled bill list. Each command opens and
 * closes the shared connection con itself, while data adapters open and close it on their own
 * during Fill.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;
using System.Text.RegularExpressions;


namespace POS
{
    public partial class BillOperation : Form
    {
        #region Unbilled
        /// <summary>
        /// Does its work only when the undo tab (tabPage2) is selected; on any other tab it just
        /// resets the cursor. The undo is a chain of separate statements with no transaction around
        /// them. If one step throws, the steps before it stay applied, the error box is shown and
        /// the later steps are skipped.
        /// </summary>
        private void btnUBOk_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            if (tabControl1.SelectedTab == tabPage2)
            {
                // An empty or whitespace-only bill number stops here with a tooltip on the combo
                // and no database call.
                if (string.IsNullOrEmpty(cmbUBBillNo.Text.Trim()))
                {
                    tooltip.ToolTipTitle = "Select";
                    tooltip.Show("Please Select Bill No.", cmbUBBillNo);
                    cmbUBBillNo.Focus();
                }
                else
                {
                    try
                    {
                        // SP_MANAGEAUBCQOH runs twice with identical parameters, action 1 and then
                        // action 2, before the BOM step; only the action code differs between the
                        // two calls.
                        cmd = new SqlCommand("SP_MANAGEAUBCQOH", con);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@Action", "1");
                        cmd.Parameters.AddWithValue("@Bill_No", cmbUBBillNo.Text.Trim());
                        cmd.Parameters.AddWithValue("@SameMRP", samemrp);
                        cmd.Parameters.AddWithValue("@MachName", mname);
                        cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                        cmd.Parameters.AddWithValue("@Location", defloc);
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        // Each ExecuteNonQuery is bracketed by its own Open and Close, so con is
                        // closed between steps and the finally block only matters when a step
                        // throws.
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();

                        cmd = new SqlCommand("SP_MANAGEAUBCQOH", con);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@Action", "2");
                        cmd.Parameters.AddWithValue("@Bill_No", cmbUBBillNo.Text.Trim());
                        cmd.Parameters.AddWithValue("@SameMRP", samemrp);
                        cmd.Parameters.AddWithValue("@MachName", mname);
                        cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                        cmd.Parameters.AddWithValue("@Location", defloc);
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();

                        // SP_MANAGEAUBCBOM is called with ItemType 'Billed' for the same bill. Its
                        // parameter names (@BillNo, @POSCode) differ from the previous procedure's
                        // (@Bill_No, @POS_Code), so each call must keep its own spelling.
                        cmd = new SqlCommand("SP_MANAGEAUBCBOM", con);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@Action", "1");
                        cmd.Parameters.AddWithValue("@ItemType", "Billed");
                        cmd.Parameters.AddWithValue("@SameMRP", samemrp);
                        cmd.Parameters.AddWithValue("@MachName", mname);
                        cmd.Parameters.AddWithValue("@BillNo", cmbUBBillNo.Text.Trim());
                        cmd.Parameters.AddWithValue("@POSCode", getposcode);
                        cmd.Parameters.AddWithValue("@Location", defloc);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        cmd.Parameters.AddWithValue("@Session", session);
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();

                        // custsett holds the Sett_Mode that cmbBillNo_TextChanged read for the
                        // bill shown on the first tab. 'ACR', 'Credit' (in any letter case) or an
                        // empty value sends the undo through the customer settlement step; other
                        // settlement modes skip it.
                        if (custsett.Equals("ACR", StringComparison.InvariantCultureIgnoreCase) || custsett.Equals("Credit", StringComparison.InvariantCultureIgnoreCase) || string.IsNullOrEmpty(custsett))
                        {
                            con.Open();
                            // The settlement row is looked up with the bill number as
                            // AR_ReceiptNo. Only the HasRows result is kept, and it is read before
                            // the connection closes.
                            string update1 = "select AR_ReceiptNo from APOS_AR_CustSettlement where AR_ReceiptNo=@AR_ReceiptNo and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                            cmd = new SqlCommand(update1, con);
                            cmd.Parameters.AddWithValue("@AR_ReceiptNo", cmbUBBillNo.Text.Trim());
                            cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                            cmd.Parameters.AddWithValue("@Session", session);
                            cmd.Parameters.AddWithValue("@Firm", firm);
                            SqlDataReader sda4 = cmd.ExecuteReader();
                            bool a = sda4 != null && sda4.HasRows;
                            con.Close();
                            if (a == true)
                            {
                                // Only an existing settlement row is set back to Pending. A credit
                                // bill with no settlement record passes through here unchanged.
                                string update2 = "update APOS_AR_CustSettlement set Status=@Status where AR_ReceiptNo=@AR_ReceiptNo and POS_Code=@POS_Code and Session=@Session and Firm=@Firm";
                                cmd = new SqlCommand(update2, con);
                                cmd.Parameters.AddWithValue("@Status", "Pending");
                                cmd.Parameters.AddWithValue("@AR_ReceiptNo", cmbUBBillNo.Text.Trim());
                                cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                                cmd.Parameters.AddWithValue("@Session", session);
                                cmd.Parameters.AddWithValue("@Firm", firm);
                                con.Open();
                                cmd.ExecuteNonQuery();
                                con.Close();
                            }
                        }

                        // The billing header and its print copy are both set to Pending for the
                        // same bill, POS, location, session and firm. This removes the bill from
                        // the cancelled lists loaded below and lets it appear in the date-filtered
                        // pending list that cmbPOS_SelectedIndexChanged loads.
                        string updatebilling = "update APOS_Billing set Bill_Status=@Bill_Status where Bill_No=@Bill_No and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
                        cmd = new SqlCommand(updatebilling, con);
                        cmd.Parameters.AddWithValue("@Bill_Status", "Pending");
                        cmd.Parameters.AddWithValue("@Bill_No", cmbUBBillNo.Text.Trim());
                        cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                        cmd.Parameters.AddWithValue("@Location", defloc);
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();

                        string updateprint = "update APOS_BillPrint set Bill_Status=@Bill_Status where Bill_No=@Bill_No and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
                        cmd = new SqlCommand(updateprint, con);
                        cmd.Parameters.AddWithValue("@Bill_Status", "Pending");
                        cmd.Parameters.AddWithValue("@Bill_No", cmbUBBillNo.Text.Trim());
                        cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                        cmd.Parameters.AddWithValue("@Location", defloc);
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();

                        // SP_DELETECONSUMEBOM runs with the action UBCSTATUSBOMITEM for this bill,
                        // after the status updates above.
                        cmd = new SqlCommand("SP_DELETECONSUMEBOM", con);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@Action", "UBCSTATUSBOMITEM");
                        cmd.Parameters.AddWithValue("@Bill_No", cmbUBBillNo.Text.Trim());
                        cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                        cmd.Parameters.AddWithValue("@Location", defloc);
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();

                        // Day book rows are matched by a Narration equal to the bill number. Every
                        // entry narrated with that number under this POS, location, session and
                        // firm goes back to Pending; the status text is written into the SQL
                        // itself.
                        string updatedaybook = "update APOS_DayBook_Management set Status='Pending' where Narration=@Narration and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
                        cmd = new SqlCommand(updatedaybook, con);
                        cmd.Parameters.AddWithValue("@Status", "Pending");
                        cmd.Parameters.AddWithValue("@Narration", cmbUBBillNo.Text.Trim());
                        cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                        cmd.Parameters.AddWithValue("@Location", defloc);
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();

                        // The customer bill record takes the customer code, name and comment
                        // currently typed on the undo tab. Whatever those fields hold, blanks
                        // included, overwrites the stored values.
                        string updatecustbill = "update APOS_CustBill set Cust_Code=@Cust_Code,Cust_Name=@Cust_Name,Comments=@Comments where Bill_No=@Bill_No and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
                        cmd = new SqlCommand(updatecustbill, con);
                        cmd.Parameters.AddWithValue("@Cust_Code", txtUBCustId.Text.Trim());
                        cmd.Parameters.AddWithValue("@Cust_Name", txtUBCustName.Text.Trim());
                        cmd.Parameters.AddWithValue("@Comments", cmbUBComments.Text.Trim());
                        cmd.Parameters.AddWithValue("@Bill_No", cmbUBBillNo.Text.Trim());
                        cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                        cmd.Parameters.AddWithValue("@Location", defloc);
                        cmd.Parameters.AddWithValue("@Session", session);
                        cmd.Parameters.AddWithValue("@Firm", firm);
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();

                        // Users at level 'T' or 'Admin' get every cancelled bill from
                        // APOS_BillPrint for this POS, location, session and firm, with no date
                        // filter. Everyone else gets only the cancelled bills in APOS_Billing
                        // dated on the working date taken from the parent window title.
                        if (userlevel == "T" || userlevel == "Admin")
                        {
                            // The ORDER BY replaces the bill's Prefix with as many spaces, finds
                            // the first digit, then sorts by the text before that digit and by the
                            // rest as an integer. Example: Prefix 'INV' and Bill_No 'INV12' give '
                            // 12', so the first digit is at position 4 and the keys are 'INV' and
                            // 12. This puts INV2 before INV12, where plain text sorting would put
                            // it after.
                            string readbilling = "select Bill_No from APOS_BillPrint where POS_Code=@POS_Code and Sett_Type='Bill' and Bill_Status='Cancelled' and Location=@Location and Session=@Session and Firm=@Firm order by LEFT(Bill_No,PATINDEX('%[0-9]%',REPLACE(Bill_No,Prefix,SPACE(Len(Prefix))))-1), CONVERT(INT,SUBSTRING(Bill_No,PATINDEX('%[0-9]%',REPLACE(Bill_No,Prefix,SPACE(Len(Prefix)))),LEN(Bill_No)))";
                            da = new SqlDataAdapter(readbilling, con);
                            da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                            da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                            da.SelectCommand.Parameters.AddWithValue("@Session", session);
                            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                            ds = new DataSet();
                            da.Fill(ds, "APOS_BillPrint");
                            // With rows, the combo is rebound and shows no selection. When no
                            // cancelled bill is left, the combo keeps the data source it had
                            // before; its text is cleared below either way.
                            if (ds.Tables["APOS_BillPrint"].Rows.Count > 0)
                            {
                                cmbUBBillNo.DataSource = ds.Tables["APOS_BillPrint"];
                                cmbUBBillNo.DisplayMember = "Bill_No";
                                cmbUBBillNo.SelectedIndex = -1;
                            }
                        }
                        else
                        {
                            string readbilling = "select Bill_No from APOS_Billing where POS_Code=@POS_Code and Sett_Type='Bill' and Bill_Status='Cancelled' and Date=@Date and Location=@Location and Session=@Session and Firm=@Firm order by LEFT(Bill_No,PATINDEX('%[0-9]%',REPLACE(Bill_No,Prefix,SPACE(Len(Prefix))))-1), CONVERT(INT,SUBSTRING(Bill_No,PATINDEX('%[0-9]%',REPLACE(Bill_No,Prefix,SPACE(Len(Prefix)))),LEN(Bill_No)))";
                            da = new SqlDataAdapter(readbilling, con);
                            // date is the text that cmbPOS_SelectedIndexChanged pulled from the
                            // parent window title. Convert.ToDateTime throws if it holds no valid
                            // date, and that lands in the general catch after all the updates have
                            // already run.
                            da.SelectCommand.Parameters.AddWithValue("@Date", Convert.ToDateTime(date));
                            da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                            da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                            da.SelectCommand.Parameters.AddWithValue("@Session", session);
                            da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                            ds = new DataSet();
                            da.Fill(ds, "APOS_BillPrint");
                            if (ds.Tables["APOS_BillPrint"].Rows.Count > 0)
                            {
                                cmbUBBillNo.DataSource = ds.Tables["APOS_BillPrint"];
                                cmbUBBillNo.DisplayMember = "Bill_No";
                                cmbUBBillNo.SelectedIndex = -1;
                            }
                        }
                        // Reached only after every update and the list reload succeed; the bill
                        // number and amount are then cleared for the next undo.
                        MessageBox.Show("Bill Undo Successfully");
                        cmbUBBillNo.Text = "";
                        txtUBNAmt.Text = "";
                    }
                    catch (SqlException sqlex)
                    {
                        // The cursor is reset before the message box so the wait cursor does not
                        // stay up while the error is shown.
                        Cursor.Current = Cursors.Default;
                        MessageBox.Show(sqlex.Message.ToString(), "Error 2577", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    catch (Exception ex)
                    {
                        Cursor.Current = Cursors.Default;
                        MessageBox.Show(ex.Message.ToString(), "Error 2582", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    finally
                    {
                        // Closes con if an exception left it open between an Open and its matching
                        // Close.
                        con.Close();
                    }
                }
            }
            Cursor.Current = Cursors.Default;
        }

        #endregion

        /// <summary>
        /// Clears the input fields of whichever tab is showing. The four checks are independent, so
        /// only the current tab's controls change. Emptying cmbBillNo.Text when it held text raises
        /// cmbBillNo_TextChanged, which runs its lookup with an empty bill number and blanks the
        /// amount and customer fields again.
        /// </summary>
        private void toolStripNew_Click(object sender, EventArgs e)
        {
            if (tabControl1.SelectedTab == tabPage1)
            {
                cmbCCode.Text = "";
                txtCName.Text = "";
                chkMSMode.Checked = false;
                txtTSBAmt.Text = "";
                txtChequeNo.Text = "";
                cmbCBank.Text = "";
                txtTAmt.Text = "";
                cmbTBName.Text = "";
                txtRemark.Text = "";
                cmbBillNo.Text = "";
                txtGrossPay.Text = "";
                txtBalAmt.Text = "";
                dataGridView1.Rows.Clear();
            }
            if (tabControl1.SelectedTab == tabPage5)
            {
                cmbUBillNo.Text = "";
                txtNTotal.Text = "";
            }
            if (tabControl1.SelectedTab == tabPage3)
            {
                cmbBBillNo.Text = "";
                txtNAmt.Text = "";
            }
            if (tabControl1.SelectedTab == tabPage2)
            {
                cmbUBBillNo.Text = "";
                txtUBNAmt.Text = "";
            }
        }

        /// <summary>
        /// Asks for confirmation; Cancel leaves the form open.
        /// </summary>
        private void btnBClose_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
            {
                Close();
            }
        }
        /// <summary>
        /// Form-level shortcuts: Enter moves focus, F1 to F4 pick tabs, F5 opens a customer lookup
        /// and Escape asks to close. Each key is tested by its own if in turn.
        /// </summary>
        private void Bill_Operation_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // SuppressKeyPress keeps Enter from reaching the focused control. Focus then moves
                // forward in tab order, only to tab stops, into nested containers, and wrapping
                // after the last control.
                e.SuppressKeyPress = true;
                this.SelectNextControl(this.ActiveControl, true, true, true, true);
            }

            if (e.KeyCode == Keys.F1)
            {
                // F1 to F4 select tabs by position 0 to 3, so reordering the tab pages changes
                // which key opens which page.
                tabControl1.SelectedIndex = 0;
            }
            if (e.KeyCode == Keys.F2)
            {
                tabControl1.SelectedIndex = 1;
            }
            if (e.KeyCode == Keys.F3)
            {
                tabControl1.SelectedIndex = 2;
            }
            if (e.KeyCode == Keys.F4)
            {
                tabControl1.SelectedIndex = 3;
            }
            if (e.KeyCode == Keys.F5)
            {
                // F5 acts only on the first and third tab positions. The label string, cmbPOS,
                // firm and session are handed to ListofUser through a delegate bound to its
                // TXTData method before the window is shown.
                if (tabControl1.SelectedIndex == 0)
                {
                    str = "Customer Code for Bill Operation";
                    ListofUser f2 = new ListofUser(this);
                    delPassData del = f2.TXTData;
                    del(str, cmbPOS, firm, session);
                    // Owner is set before Show so the lookup window stays above this form.
                    f2.Owner = this;
                    f2.Show();
                }
                if (tabControl1.SelectedIndex == 2)
                {
                    // The third-tab lookup uses delPassData1 and a different label string, but it
                    // is bound to a method of the same name, TXTData.
                    str = "Customer Code for Bill Cancellation";
                    ListofUser f2 = new ListofUser(this);
                    delPassData1 del1 = f2.TXTData;
                    del1(str, cmbPOS, firm, session);
                    f2.Owner = this;
                    f2.Show();
                }
            }
            if (e.KeyCode == Keys.Escape)
            {
                if (MessageBox.Show("Do You want to Close ?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
                {
                    this.Close();
                }
                // Ends the handler whether or not the user confirmed the close.
                return;
            }
        }

        #region POS SelectedChange

        /// <summary>
        /// Runs when a POS is picked. It sets date, getposcode and defloc, which the bill lookups
        /// and the undo depend on, then refreshes the pending bill list and the settlement mode.
        /// </summary>
        private void cmbPOS_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The working date is the first match in the parent MDI window's title of three digit
            // groups separated by slashes, kept as text in date. If the title has none, date holds
            // no usable date and the later Convert.ToDateTime(date) calls throw.
            string sf = MdiParent.Text;
            Regex r = new Regex(@"(\d+)[/](\d+)[/](\d+)");
            Match m = r.Match(sf);
            date = m.Value;
            try
            {
                // With spd equal to the text 'True', the POS shown is the one whose MACHINENAME
                // matches mname. getposcode then comes from the POS flagged PDEFAULT='Y', falling
                // back to the shown POS only when no flagged row exists, so the two can differ.
                // Otherwise getposcode is the combo's trimmed text.
                if (spd == "True")
                {
                    string getposname = "select POSNAME from AUTO_CDPOS where MACHINENAME=@MACHINENAME and Firm=@Firm";
                    da = new SqlDataAdapter(getposname, con);
                    da.SelectCommand.Parameters.AddWithValue("@MACHINENAME", mname);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "AUTO_CDPOS");
                    if (ds.Tables["AUTO_CDPOS"].Rows.Count > 0)
                    {
                        cmbPOS.Text = ds.Tables["AUTO_CDPOS"].Rows[0]["POSNAME"].ToString();
                    }

                    string getprntpos = "select POSNAME from AUTO_CDPOS where PDEFAULT='Y' and Firm=@Firm";
                    da = new SqlDataAdapter(getprntpos, con);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "AUTO_CDPOS");
                    if (ds.Tables["AUTO_CDPOS"].Rows.Count > 0)
                    {
                        getposcode = ds.Tables["AUTO_CDPOS"].Rows[0]["POSNAME"].ToString();
                    }
                    else
                    {
                        getposcode = cmbPOS.Text.Trim();
                    }
                }
                else
                {
                    getposcode = cmbPOS.Text.Trim();
                }

                //*************Get Location*************
                if (dlcpos == "True")
                {

                    // Location is the first APOS_LocationAssign row for the POS code, with
                    // assignloc as the fallback when there is none. Both dlcpos branches run this
                    // same lookup.
                    string location = "select Location from APOS_LocationAssign where POS_Code=@POS_Code and Firm=@Firm";
                    da = new SqlDataAdapter(location, con);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_LocationAssign");
                    if (ds.Tables["APOS_LocationAssign"].Rows.Count > 0)
                    {
                        defloc = ds.Tables["APOS_LocationAssign"].Rows[0]["Location"].ToString();
                    }
                    else
                    {
                        defloc = assignloc;
                    }

                }
                else
                {
                    string location = "select Location from APOS_LocationAssign where POS_Code=@POS_Code and Firm=@Firm";
                    da = new SqlDataAdapter(location, con);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_LocationAssign");
                    if (ds.Tables["APOS_LocationAssign"].Rows.Count > 0)
                    {
                        defloc = ds.Tables["APOS_LocationAssign"].Rows[0]["Location"].ToString();
                    }
                    else
                    {
                        defloc = assignloc;
                    }
                }

                //&&&&&&&&&&&&&Bill No Combox&&&&&&&&&&&&&
                if (userlevel == "T" || userlevel == "Admin")
                {
                    // Admins and level 'T' filter pending bills by the date in dateTimePicker1,
                    // while other users in the branch below use the date from the window title.
                    // Only the first group can list another day's pending bills.
                    string readsql3 = "select Bill_No from APOS_BillPrint where POS_Code=@POS_Code and Sett_Type='Bill' and Bill_Status='Pending' and Date=@Date and Location=@Location and Session=@Session and Firm=@Firm order by LEFT(Bill_No,PATINDEX('%[0-9]%',REPLACE(Bill_No,Prefix,SPACE(Len(Prefix))))-1), CONVERT(INT,SUBSTRING(Bill_No,PATINDEX('%[0-9]%',REPLACE(Bill_No,Prefix,SPACE(Len(Prefix)))),LEN(Bill_No)))";
                    da = new SqlDataAdapter(readsql3, con);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                    da.SelectCommand.Parameters.AddWithValue("@Date", Convert.ToDateTime(dateTimePicker1.Text));
                    da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_BillPrint");
                    // With no pending bill the data source is cleared. With rows the combo shows
                    // no selection, so the user must pick a bill before cmbBillNo_TextChanged has
                    // one to load.
                    if (ds.Tables["APOS_BillPrint"].Rows.Count > 0)
                    {
                        cmbBillNo.DataSource = ds.Tables["APOS_BillPrint"];
                        cmbBillNo.DisplayMember = "Bill_No";
                        cmbBillNo.SelectedIndex = -1;
                    }
                    else
                    {
                        cmbBillNo.DataSource = null;
                    }
                    // Amount and customer fields are blanked so no values from the previously
                    // selected POS remain on screen.
                    txtGrossPay.Text = "";
                    txtBalAmt.Text = "";
                    txtSAmt.Text = "";
                    txtTSBAmt.Text = "";
                    txtTAmt.Text = "";
                    cmbCCode.Text = "";
                    txtCName.Text = "";
                }
                else
                {
                    string readsql3 = "select Bill_No from APOS_BillPrint where POS_Code=@POS_Code and Sett_Type ='Bill' and Bill_Status='Pending' and Date=@Date and Location=@Location and Session=@Session and Firm=@Firm order by LEFT(Bill_No,PATINDEX('%[0-9]%',REPLACE(Bill_No,Prefix,SPACE(Len(Prefix))))-1), CONVERT(INT,SUBSTRING(Bill_No,PATINDEX('%[0-9]%',REPLACE(Bill_No,Prefix,SPACE(Len(Prefix)))),LEN(Bill_No)))";
                    da = new SqlDataAdapter(readsql3, con);
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                    da.SelectCommand.Parameters.AddWithValue("@Date", Convert.ToDateTime(date));
                    da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_BillPrint");
                    if (ds.Tables["APOS_BillPrint"].Rows.Count > 0)
                    {
                        cmbBillNo.DataSource = ds.Tables["APOS_BillPrint"];
                        cmbBillNo.DisplayMember = "Bill_No";
                        cmbBillNo.SelectedIndex = -1;
                    }
                    else
                    {
                        cmbBillNo.DataSource = null;
                    }
                    txtGrossPay.Text = "";
                    txtBalAmt.Text = "";
                    txtSAmt.Text = "";
                    txtTSBAmt.Text = "";
                    txtTAmt.Text = "";
                    cmbCCode.Text = "";
                    txtCName.Text = "";
                }

                //~~~~~~~~~~~~~Sett Mode~~~~~~~~~~~~~~~
                string setmode = "select Default_SettlementMode from APOS_SaleInfo where POS_Code=@POS_Code and Firm=@Firm";
                // A configured default settlement mode for the POS is written as text into
                // cmbSMode. Otherwise the combo is bound to every description in
                // APOS_Settlement_Master with nothing selected, and it is left as it was when that
                // table is also empty.
                da = new SqlDataAdapter(setmode, con);
                da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                ds = new DataSet();
                da.Fill(ds, "APOS_SaleInfo");
                if (ds.Tables["APOS_SaleInfo"].Rows.Count > 0)
                {
                    cmbSMode.Text = ds.Tables["APOS_SaleInfo"].Rows[0]["Default_SettlementMode"].ToString();
                }
                else
                {
                    string setmode1 = "select Description from APOS_Settlement_Master";
                    da = new SqlDataAdapter(setmode1, con);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_Settlement_Master");
                    if (ds.Tables["APOS_Settlement_Master"].Rows.Count > 0)
                    {
                        cmbSMode.DataSource = ds.Tables["APOS_Settlement_Master"];
                        cmbSMode.DisplayMember = "Description";
                        cmbSMode.SelectedIndex = -1;
                    }
                }
            }
            catch (SqlException sqlex)
            {
                // Errors are turned into strings and discarded. A failed lookup leaves getposcode,
                // defloc and the combos with whatever was set before the failure, and nothing is
                // shown to the user.
                sqlex.ToString();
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
        #endregion

        #region Billing Combox Changed
        /// <summary>
        /// Fires on every change to cmbBillNo's text, including each keystroke and programmatic
        /// clears, so it queries the database each time. It confirms the bill exists in
        /// APOS_Billing, then loads amounts, voucher and settlement mode from APOS_BillPrint and
        /// the customer code from APOS_CustBill.
        /// </summary>
        private void cmbBillNo_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // The grid is emptied first so rows from the previous bill never stay beside the
                // new bill's totals.
                dataGridView1.Rows.Clear();

                con.Open();
                string check = "select Bill_No from APOS_Billing where Bill_No=@Bill_No and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
                cmd = new SqlCommand(check, con);
                cmd.Parameters.AddWithValue("@Bill_No", cmbBillNo.Text.Trim());
                cmd.Parameters.AddWithValue("@POS_Code", getposcode);
                cmd.Parameters.AddWithValue("@Location", defloc);
                cmd.Parameters.AddWithValue("@Session", session);
                cmd.Parameters.AddWithValue("@Firm", firm);
                SqlDataReader sda1 = null;
                sda1 = cmd.ExecuteReader();
                // Only the presence of a row is kept; the connection closes before any further
                // query.
                bool a = sda1 != null && sda1.HasRows;
                con.Close();
                if (a == true)
                {
                    //User Operation
                    string read = "Select Amount,Sett_Mode,Voucher_No from APOS_BillPrint where Bill_No=@Bill_No and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
                    da = new SqlDataAdapter(read, con);
                    da.SelectCommand.Parameters.AddWithValue("@Bill_No", cmbBillNo.Text.Trim());
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                    da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_BillPrint");
                    if (ds.Tables["APOS_BillPrint"].Rows.Count > 0)
                    {
                        // The bill Amount fills gross, balance, settled and txtTSBAmt alike, with
                        // the tendered amount set to 0.00. For example, a bill of 250.00 shows
                        // 250.00 in all four fields and 0.00 in txtTAmt.
                        txtGrossPay.Text = ds.Tables["APOS_BillPrint"].Rows[0]["Amount"].ToString();
                        txtBalAmt.Text = ds.Tables["APOS_BillPrint"].Rows[0]["Amount"].ToString();
                        txtSAmt.Text = ds.Tables["APOS_BillPrint"].Rows[0]["Amount"].ToString();
                        txtTSBAmt.Text = ds.Tables["APOS_BillPrint"].Rows[0]["Amount"].ToString();
                        txtVoucher.Text = ds.Tables["APOS_BillPrint"].Rows[0]["Voucher_No"].ToString();
                        txtTAmt.Text = "0.00";
                        // custsett keeps this bill's Sett_Mode for btnUBOk_Click, which uses it to
                        // decide whether to reset the customer settlement row.
                        custsett = ds.Tables["APOS_BillPrint"].Rows[0]["Sett_Mode"].ToString();
                    }
                    //Customer Operation
                    string readcust = "select Cust_Code from APOS_CustBill where Bill_No=@Bill_No and POS_Code=@POS_Code and Location=@Location and Session=@Session and Firm=@Firm";
                    da = new SqlDataAdapter(readcust, con);
                    da.SelectCommand.Parameters.AddWithValue("@Bill_No", cmbBillNo.Text.Trim());
                    da.SelectCommand.Parameters.AddWithValue("@POS_Code", getposcode);
                    da.SelectCommand.Parameters.AddWithValue("@Location", defloc);
                    da.SelectCommand.Parameters.AddWithValue("@Session", session);
                    da.SelectCommand.Parameters.AddWithValue("@Firm", firm);
                    ds = new DataSet();
                    da.Fill(ds, "APOS_CustBill");
                    if (ds.Tables["APOS_CustBill"].Rows.Count > 0)
                    {
                        // Only the customer code is set here; this method does not fill txtCName.
                        cmbCCode.Text = ds.Tables["APOS_CustBill"].Rows[0]["Cust_Code"].ToString();
                    }
                }
                // Display Empty
                if (a == false)
                {
                    // For an unknown or empty bill number, the customer and amount fields are
                    // cleared and txtTSBAmt shows 0.00. txtVoucher and txtTAmt keep their earlier
                    // values.
                    cmbCCode.Text = "";
                    txtCName.Text = "";
                    txtTSBAmt.Text = "0.00";
                    txtGrossPay.Text = "";
                    txtBalAmt.Text = "";
                    txtSAmt.Text = "";
                }
            }
            catch (SqlException sqlex)
            {
                // Fields filled before the error keep their values; the message box is the only
                // report.
                MessageBox.Show(sqlex.Message, "Error 2984", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error 2988", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Closes con if an exception came after Open and before the existence check's
                // Close.
                con.Close();
            }
        }
        #endregion
    }
}
